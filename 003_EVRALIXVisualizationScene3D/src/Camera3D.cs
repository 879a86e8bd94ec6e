using System;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Scene3D;

/// <summary>
/// A standard-view orbit direction for <see cref="Camera3D.SetStandardView"/> — one of the six
/// Top / Bottom / North / South / East / West views.
/// </summary>
public enum StandardView
{
    /// <summary>Looking down −Z from above.</summary>
    Top,

    /// <summary>Looking up +Z from below.</summary>
    Bottom,

    /// <summary>Looking along +Y; East = right on screen.</summary>
    North,

    /// <summary>Looking along −Y; West = right on screen.</summary>
    South,

    /// <summary>Looking along +X; South = right on screen.</summary>
    East,

    /// <summary>Looking along −X; North = right on screen.</summary>
    West,
}

/// <summary>
/// Orbit navigation camera in a world frame with Z up. The point of rotation is
/// <see cref="Target"/>; <see cref="Distance"/> is the orbit distance.
/// <para>
/// World positions are scaled per axis by <see cref="Exaggeration"/> about the world origin;
/// the eye orbits the exaggerated target.
/// </para>
/// Near/far: with <see cref="SceneBounds"/> set, the planes come from the depths of the eight
/// exaggerated box corners along the view direction, with near kept at or above
/// far / <see cref="MaxFarNearRatio"/>; otherwise they follow <see cref="Distance"/>.
/// </summary>
public sealed class Camera3D
{
    /// <summary>
    /// Pitch limit in degrees, kept short of 90° so the yaw basis stays defined and
    /// <see cref="Pan"/>/<see cref="Right"/> remain stable when looking straight down or up.
    /// </summary>
    public const double MaxPitchDegrees = 89.9;

    /// <summary>
    /// Far/near depth-precision cap for the near/far planes: the near plane is kept at least
    /// far divided by this ratio.
    /// </summary>
    public const double MaxFarNearRatio = 10000;

    /// <summary>
    /// Backing store for Pitch. Its only write is in the Pitch setter, so it always holds a value
    /// within ±MaxPitchDegrees.
    /// </summary>
    private double _pitchDegrees;

    /// <summary>Initializes a camera for a viewport of the given pixel size.</summary>
    /// <param name="widthPx">Viewport width in pixels.</param>
    /// <param name="heightPx">Viewport height in pixels.</param>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="widthPx"/> or <paramref name="heightPx"/> is not positive.</exception>
    public Camera3D(int widthPx, int heightPx)
    {
        // Both sizes must be positive: Aspect divides by HeightPx, and the pixel mappings divide
        // by both sizes.
        if (widthPx <= 0 || heightPx <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(widthPx), "Viewport pixel size must be positive.");
        }
        WidthPx = widthPx;
        HeightPx = heightPx;
    }

    /// <summary>Viewport width in pixels.</summary>
    public int WidthPx { get; private set; }

    /// <summary>Viewport height in pixels.</summary>
    public int HeightPx { get; private set; }

    /// <summary>Width / height aspect ratio.</summary>
    public double Aspect => (double)WidthPx / HeightPx;

    /// <summary>
    /// Updates the viewport size in place without touching yaw, pitch, target or FOV — a
    /// tiled layout resizes its panes on every layout pass, which must not clobber the user's
    /// orbit. Non-positive values are ignored (transient minimised pane).
    /// </summary>
    /// <param name="widthPx">New viewport width in pixels.</param>
    /// <param name="heightPx">New viewport height in pixels.</param>
    public void Resize(int widthPx, int heightPx)
    {
        // Ignoring a zero-size pane keeps the last valid size, so Aspect and the pixel mappings
        // stay finite.
        if (widthPx <= 0 || heightPx <= 0)
        {
            return;
        }
        WidthPx = widthPx;
        HeightPx = heightPx;
    }

    /// <summary>Orbit centre in unexaggerated world coordinates; eye and view ray derive from it.</summary>
    public Vector3d Target { get; set; }

    /// <summary>Orbit yaw in degrees; yaw 0 puts the eye on the +X side of the target, looking along −X.</summary>
    public double Yaw { get; set; }

    /// <summary>
    /// Orbit pitch in degrees, clamped to ±<see cref="MaxPitchDegrees"/> in both directions
    /// (−89.9..+89.9).
    /// </summary>
    public double Pitch
    {
        get => _pitchDegrees;
        // For example, 95 becomes 89.9 and −120 becomes −89.9.
        set => _pitchDegrees = Math.Clamp(value, -MaxPitchDegrees, MaxPitchDegrees);
    }

    /// <summary>
    /// Per-axis exaggeration (<c>EX</c>,<c>EY</c>,<c>EZ</c>) applied to world positions;
    /// initialized <c>(1, 1, 10)</c>. Every axis must be positive and finite. Use
    /// <see cref="SetExaggeration"/> to change it while also rescaling <see cref="Distance"/>.
    /// </summary>
    public Vector3d Exaggeration
    {
        get => _exaggeration;
        set => _exaggeration = Validated(value);
    }

    private Vector3d _exaggeration = new(1, 1, 10);

    private static Vector3d Validated(Vector3d exaggeration)
    {
        // IsUsable rejects zero, negative and infinite factors. Pan and Fly divide Target by
        // Exaggeration, so a zero axis would turn Target infinite.
        if (!IsUsable(exaggeration.X) || !IsUsable(exaggeration.Y) || !IsUsable(exaggeration.Z))
        {
            throw new ArgumentOutOfRangeException(nameof(Exaggeration), exaggeration, "Exaggeration must be positive and finite on every axis.");
        }
        return exaggeration;
    }

    /// <summary>Orbit distance from the target; <c>1</c> until set.</summary>
    public double Distance { get; set; } = 1;

    /// <summary>Vertical field of view in degrees; initialized 45.</summary>
    public double FieldOfViewDegrees { get; set; } = 45;

    /// <summary>
    /// Caller-set scene AABB for the near/far planes; <c>null</c> falls back to
    /// <c>[Distance·0.5, Distance·1.5]</c>.
    /// </summary>
    public Bounds3d? SceneBounds { get; set; }

    private double YawRad => Yaw * Math.PI / 180.0;

    private double PitchRad => _pitchDegrees * Math.PI / 180.0;

    // Unit vector from the target (orbit centre) toward the eye.
    private Vector3d OffsetDir
    {
        get
        {
            // At yaw 0 and pitch 0 this is (1, 0, 0), and at yaw 90 it is (0, 1, 0). The length is
            // always 1, because cos²p·(cos²y + sin²y) + sin²p = 1.
            double cosPitch = Math.Cos(PitchRad);
            double sinPitch = Math.Sin(PitchRad);
            return new Vector3d(cosPitch * Math.Cos(YawRad), cosPitch * Math.Sin(YawRad), sinPitch);
        }
    }

    /// <summary>
    /// The exaggerated look-at point the eye orbits:
    /// Target * <see cref="Exaggeration"/>.
    /// </summary>
    public Vector3d TargetExaggerated => Target * Exaggeration;

    /// <summary>
    /// Exaggerated-space position of the eye:
    /// <c>TargetExaggerated + (cos(pitch)cos(yaw), cos(pitch)sin(yaw), sin(pitch)) * Distance</c>.
    /// Orbiting keeps <see cref="Target"/> fixed and rotates the eye around it.
    /// </summary>
    public Vector3d Eye => TargetExaggerated + (OffsetDir * Distance);

    /// <summary>
    /// Normalized view direction, <c>-OffsetDir</c>.
    /// </summary>
    public Vector3d Forward => -OffsetDir;

    /// <summary>
    /// Camera screen-right basis, <c>normalize(Forward × worldUp)</c>.
    /// </summary>
    public Vector3d Right => Vector3d.Normalize(Vector3d.Cross(Forward, WorldUp));

    /// <summary>Camera screen-up basis, <c>normalize(Right × Forward)</c>.</summary>
    public Vector3d Up => Vector3d.Normalize(Vector3d.Cross(Right, Forward));

    /// <summary>
    /// diag(Ex, Ey, Ez) per-axis exaggeration about the world origin; applied before
    /// <see cref="ViewMatrix"/> in <see cref="WorldViewProjection"/>.
    /// </summary>
    public Matrix4d ExaggerationMatrix => Matrix4d.CreateScale(Exaggeration.X, Exaggeration.Y, Exaggeration.Z);

    /// <summary>
    /// Exaggerated space → view: <c>lookAt(Eye, TargetExaggerated, +Z)</c>.
    /// </summary>
    public Matrix4d ViewMatrix
        => Matrix4d.LookAt(Eye, TargetExaggerated, WorldUp);

    /// <summary>
    /// Perspective projection from the vertical FOV, <see cref="Aspect"/> and the current
    /// near/far planes.
    /// </summary>
    public Matrix4d ProjectionMatrix
    {
        get
        {
            (double near, double far) = NearFar();
            // OpenTK expects the field of view in radians; 45° is about 0.785.
            return Matrix4d.CreatePerspectiveFieldOfView(FieldOfViewDegrees * Math.PI / 180.0, Aspect, near, far);
        }
    }

    /// <summary>
    /// <c>ExaggerationMatrix * ViewMatrix * ProjectionMatrix</c> (row-vector convention):
    /// world → clip.
    /// </summary>
    public Matrix4d WorldViewProjection => ExaggerationMatrix * ViewMatrix * ProjectionMatrix;

    /// <summary>
    /// Model-view for points relative to a <see cref="WorldAnchor"/>:
    /// <c>Translation(anchor.Origin) * ExaggerationMatrix * ViewMatrix</c>, so anchor-local
    /// points from <see cref="WorldAnchor.ToLocal"/> map to view space. Multiply with
    /// <see cref="ProjectionMatrix"/> for clip space. <see cref="Ray3d"/> stays in absolute
    /// world coordinates (see <see cref="WorldAnchor"/>).
    /// </summary>
    public Matrix4d AnchorModelView(WorldAnchor anchor)
        => Matrix4d.CreateTranslation(anchor.Origin) * ExaggerationMatrix * ViewMatrix;

    /// <summary>
    /// Orbit motion: <c>Yaw += dYawDegrees</c>, <c>Pitch += dPitchDegrees</c> (clamped).
    /// The orbit point (<see cref="Target"/>) is unchanged.
    /// </summary>
    /// <param name="dYawDegrees">Yaw change in degrees.</param>
    /// <param name="dPitchDegrees">Pitch change in degrees (clamped to ±<see cref="MaxPitchDegrees"/>).</param>
    public void Orbit(double dYawDegrees, double dPitchDegrees)
    {
        // Yaw is not wrapped and may grow past ±360; the trigonometry in OffsetDir accepts any
        // angle.
        Yaw += dYawDegrees;
        // Assigning through the setter clamps the sum, not just the delta. For example, pitch 89
        // plus 5 gives 89.9.
        Pitch = _pitchDegrees + dPitchDegrees;
    }

    /// <summary>
    /// Moves the orbit point to <paramref name="newRawTarget"/> while the eye stays where it
    /// is: <see cref="Distance"/>, <see cref="Yaw"/> and <see cref="Pitch"/> are re-derived
    /// from the eye's offset to the exaggerated new target. If the eye coincides with it, only
    /// <see cref="Target"/> changes.
    /// </summary>
    /// <param name="newRawTarget">New orbit point, in world coordinates (unexaggerated).</param>
    public void RetargetKeepingEye(Vector3d newRawTarget)
    {
        // Eye derives from Target, so it must be captured before Target is reassigned.
        Vector3d eye = Eye;
        Vector3d newTargetExaggerated = newRawTarget * Exaggeration;
        Vector3d toEye = eye - newTargetExaggerated;
        // Target is set before the early return, so the coincident case still moves the orbit
        // point.
        Target = newRawTarget;
        double distance = toEye.Length;
        // A zero-length offset has no direction, so the previous Distance, Yaw and Pitch are kept.
        if (distance <= double.Epsilon)
        {
            return;
        }

        Distance = distance;
        Vector3d offsetDir = toEye / distance;
        // This inverts OffsetDir. An eye directly on the +Y side of the target gives yaw 90, and
        // atan2 keeps the result within −180..180.
        Yaw = Math.Atan2(offsetDir.Y, offsetDir.X) * 180.0 / Math.PI;
        // The clamp keeps Asin from returning NaN when rounding pushes Z just past ±1. The Pitch
        // setter then limits the result to ±89.9, so a straight-down offset becomes 89.9.
        Pitch = Math.Asin(Math.Clamp(offsetDir.Z, -1.0, 1.0)) * 180.0 / Math.PI;
    }

    /// <summary>
    /// Screen pan: translates the exaggerated target by <c>Right * dRight + Up * dUp</c>; yaw,
    /// pitch and distance are unchanged, so the eye moves with it.
    /// </summary>
    /// <param name="dRight">Translate along screen-right, exaggerated world units.</param>
    /// <param name="dUp">Translate along screen-up, exaggerated world units.</param>
    public void Pan(double dRight, double dUp)
    {
        // Right and Up are exaggerated-space bases, so the move happens there and is divided back
        // into raw coordinates. With EZ 10, a vertical move of 10 exaggerated units changes
        // Target.Z by 1.
        Vector3d targetExagTranslated = TargetExaggerated + (Right * dRight) + (Up * dUp);
        Target = targetExagTranslated / Exaggeration;
    }

    /// <summary>
    /// Dolly = pure <see cref="Distance"/> change along the current look ray.
    /// <paramref name="factor"/> multiplies the distance; &gt;1 moves away, &lt;1 closer;
    /// target and orientation are unchanged. Non-positive factors are ignored. With
    /// <see cref="SceneBounds"/> set, the result is clamped to 1e-3..1e3 times the exaggerated
    /// <see cref="Scene3D.Bounds3d.Radius"/>; it is always kept positive.
    /// </summary>
    /// <param name="factor">Distance multiplier; &gt;1 moves away, &lt;1 toward the target.</param>
    public void Dolly(double factor)
    {
        // A zero factor would collapse the distance, and a negative one would put the eye on the
        // opposite side of the target.
        if (factor <= 0)
        {
            return;
        }

        double dollied = Distance * factor;
        if (SceneBounds is Bounds3d bounds)
        {
            // For example, an exaggerated radius of 500 limits the distance to 0.5..500000.
            double exaggeratedRadius = bounds.Scaled(Exaggeration).Radius;
            // A zero-radius box would make both limits zero, so the clamp is skipped.
            if (exaggeratedRadius > 0)
            {
                dollied = Math.Clamp(dollied, exaggeratedRadius * 1e-3, exaggeratedRadius * 1e3);
            }
        }
        // This keeps Distance strictly positive even when the product underflows to zero.
        Distance = Math.Max(dollied, double.Epsilon);
    }

    /// <summary>
    /// Fly/strafe: translates the exaggerated target along the current screen-right, screen-up
    /// and forward basis in one step; orientation and distance are unchanged, so the eye moves
    /// with it and the view translates without rotating.
    /// </summary>
    public void Fly(double dRight, double dUp, double dForward)
    {
        // Positive dForward moves the target along the view direction, so the eye follows at the
        // same distance.
        Vector3d targetExagTranslated = TargetExaggerated + (Right * dRight) + (Up * dUp) + (Forward * dForward);
        Target = targetExagTranslated / Exaggeration;
    }

    /// <summary>
    /// Changes the exaggeration. With <see cref="SceneBounds"/> set, <see cref="Distance"/> is
    /// rescaled by the ratio of the new to the old exaggerated bounding-sphere radii (when both
    /// are positive). Equal exaggerations are a no-op; zero, negative or infinite factors
    /// throw <see cref="ArgumentOutOfRangeException"/>.
    /// </summary>
    /// <param name="newExaggeration">New per-axis exaggeration; must be positive and finite.</param>
    public void SetExaggeration(Vector3d newExaggeration)
    {
        // This is an exact vector comparison; a nearly equal vector still rescales, with a ratio
        // close to 1.
        if (newExaggeration == Exaggeration)
        {
            return;
        }

        if (SceneBounds is Bounds3d bounds)
        {
            // Both radii are taken before Exaggeration changes below, because Scaled reads the
            // value passed to it.
            double oldRadius = bounds.Scaled(Exaggeration).Radius;
            double newRadius = bounds.Scaled(newExaggeration).Radius;
            if (oldRadius > 0 && newRadius > 0)
            {
                // For example, if the new exaggerated radius is twice the old one, Distance
                // doubles and the scene fills the view in the same proportion.
                Distance *= newRadius / oldRadius;
            }
        }

        Exaggeration = newExaggeration;
    }

    /// <summary>
    /// Frames <paramref name="bounds"/>: <see cref="Target"/> = box center; <see cref="Distance"/>
    /// = exaggerated bounding-sphere radius / sin(limiting half FOV) * <paramref name="marginFactor"/>,
    /// where the limiting half FOV is the smaller of the vertical and horizontal ones.
    /// Stores <paramref name="bounds"/> as <see cref="SceneBounds"/>. Degenerate bounds
    /// (radius ≤ 0) keep the current distance.
    /// </summary>
    public void FitToBounds(Bounds3d bounds, double marginFactor = 1.1)
    {
        // The bounds are stored first, so near/far and the Dolly clamp use this box even on the
        // degenerate return.
        SceneBounds = bounds;
        Target = bounds.Center;
        Bounds3d exaggeratedBounds = bounds.Scaled(Exaggeration);
        double radius = exaggeratedBounds.Radius;
        // A zero-size box (Min == Max) has no framing radius, so the current distance is kept,
        // floored at double.Epsilon.
        if (radius <= 0)
        {
            Distance = Math.Max(Distance, double.Epsilon);
            return;
        }
        double halfFovRad = (FieldOfViewDegrees * Math.PI / 180.0) / 2.0;
        // The horizontal half-angle comes from the vertical one through tan·Aspect. At 45° and
        // aspect 2 it is about 39.6°, so the vertical angle limits; at aspect 0.5 it is about
        // 11.7°, so the horizontal one does.
        double halfHorizontal = Math.Atan(Math.Tan(halfFovRad) * Aspect);
        double halfLimiting = Math.Min(halfFovRad, halfHorizontal);
        // At radius / sin(half angle) the bounding sphere just touches the frustum sides. Radius
        // 100 at 22.5° gives about 261.3, and the 1.1 margin makes it about 287.4.
        Distance = (radius / Math.Sin(halfLimiting)) * marginFactor;
    }

    /// <summary>
    /// Sets the yaw/pitch for <paramref name="view"/>, looking along a world axis.
    /// <c>Top</c>/<c>Bottom</c> look along ∓Z (pitch at ±<see cref="MaxPitchDegrees"/>);
    /// <c>North</c>/<c>South</c> look along ±Y and <c>East</c>/<c>West</c> along ±X. Target and
    /// distance are unchanged.
    /// </summary>
    /// <param name="view">The standard view to frame.</param>
    public void SetStandardView(StandardView view)
    {
        // There is no default case, so an undefined enum value leaves yaw and pitch unchanged.
        switch (view)
        {
            case StandardView.Top:
                // Pitch stays at 89.9 rather than 90 so the Right basis stays defined. With yaw 0,
                // Right works out to about +Y, for Bottom as well.
                Yaw = 0;
                Pitch = MaxPitchDegrees;
                break;
            case StandardView.Bottom:
                Yaw = 0;
                Pitch = -MaxPitchDegrees;
                break;
            case StandardView.North:
                // Yaw is the direction from the target to the eye. Looking along +Y therefore puts
                // the eye on the −Y side, at yaw −90, which gives Right = +X.
                Yaw = -90;
                Pitch = 0;
                break;
            case StandardView.South:
                Yaw = 90;
                Pitch = 0;
                break;
            case StandardView.East:
                Yaw = 180;
                Pitch = 0;
                break;
            case StandardView.West:
                Yaw = 0;
                Pitch = 0;
                break;
        }
    }

    /// <summary>
    /// Near/far planes for <paramref name="sceneBounds"/> under the exaggerated view: the
    /// eight exaggerated box corners are measured along <see cref="Forward"/> from the eye.
    /// Far is the deepest corner plus 2 % of max(deepest, depth range); near is
    /// min(<see cref="Distance"/> − exaggerated radius, nearest corner depth), kept at least
    /// far / <see cref="MaxFarNearRatio"/>. When no corner lies in front of the eye, the
    /// planes fall back to <c>Distance·0.5</c> and <c>Distance·1.5</c>.
    /// </summary>
    public (double NearPlane, double FarPlane) ComputeNearFar(Bounds3d sceneBounds)
    {
        // The corners are scaled to match Eye, which lives in exaggerated space.
        Bounds3d exaggeratedBounds = sceneBounds.Scaled(Exaggeration);
        Vector3d eye = Eye;
        Vector3d forward = Forward;
        // These are sentinels; all eight corners are always visited, so both are replaced.
        double nearest = double.MaxValue;
        double farthest = double.MinValue;
        for (int corner = 0; corner < 8; corner++)
        {
            // Dotting with the unit Forward gives the signed distance in front of the eye; a
            // negative value is behind it.
            double viewDepth = Vector3d.Dot(exaggeratedBounds.Corner(corner) - eye, forward);
            if (viewDepth < nearest)
            {
                nearest = viewDepth;
            }
            if (viewDepth > farthest)
            {
                farthest = viewDepth;
            }
        }

        // Whole scene at or behind the eye: fall back to the distance-based pair.
        if (farthest <= 0)
        {
            // The epsilon floor keeps both planes positive even when Distance is zero or negative.
            return (Math.Max(Distance * 0.5, double.Epsilon), Math.Max(Distance * 1.5, double.Epsilon));
        }

        // Padding far keeps the deepest corner off the far plane. For nearest 50 and farthest 150,
        // far = 150 + 0.02·150 = 153. With the eye inside the box, say nearest −20 and farthest
        // 80, the range of 100 is used, giving 82.
        double far = farthest + (0.02 * Math.Max(farthest, farthest - nearest));
        // This is the distance to the bounding sphere's surface, capped at the nearest corner depth,
        // so no corner in front of the eye lies before near. When the eye is inside the sphere it
        // goes negative, and the floor below takes over.
        double near = Math.Min(Distance - exaggeratedBounds.Radius, nearest);
        // Since far > 0 here, the floor keeps near positive and far/near ≤ 10000. For example, far
        // 10000 gives a minimum near of 1.
        double floor = far / MaxFarNearRatio;
        if (near < floor)
        {
            near = floor;
        }

        return (near, far);
    }

    // Scene bounds set: the corner-based planes; otherwise half and one-and-a-half times the
    // orbit distance, with far falling back to 1 when not positive.
    private (double NearPlane, double FarPlane) NearFar()
    {
        if (SceneBounds is Bounds3d bounds)
        {
            return ComputeNearFar(bounds);
        }

        double far = Distance * 1.5;
        // For example, Distance 200 gives planes 100 and 300.
        return (Distance * 0.5, far <= 0 ? 1 : far);
    }

    /// <summary>
    /// The world-space ray under a viewport pixel, for picking. The pixel maps to
    /// <c>[-1, 1]</c> as <c>2 * screenPt / size − 1</c> with Y flipped
    /// (<c>1 − 2 * screenPt.Y / HeightPx</c>, pixel y grows downward); it is unprojected at
    /// depths −1 and 1 through the inverse of <see cref="WorldViewProjection"/> with
    /// OpenTK.Mathematics.Vector4d.TransformRow and divided by W. The ray starts at the near
    /// point and points toward the far point. <see cref="Ray3d"/> is absolute world
    /// coordinates (under <see cref="WorldAnchor"/> a consumer re-homes the origin before
    /// intersecting).
    /// </summary>
    public Ray3d ScreenRay(Vector2d screenPt)
    {
        Matrix4d worldViewProjection = WorldViewProjection;
        // The inverse also undoes ExaggerationMatrix, so the points below come out in raw,
        // unexaggerated world coordinates.
        Matrix4d inverse = Matrix4d.Invert(worldViewProjection);
        // On an 800-pixel-wide view, pixel 0 maps to −1 and pixel 400 to 0. On Y, pixel 0 maps to
        // +1, the top edge.
        double spanX = (2 * screenPt.X / WidthPx) - 1;
        double spanY = 1 - (2 * screenPt.Y / HeightPx);
        // Depth −1 and 1 are the near and far planes of the OpenGL-style clip range that
        // CreatePerspectiveFieldOfView produces. Row-vector transforms match the multiplication
        // order of WorldViewProjection.
        Vector4d unprojectedNear = Vector4d.TransformRow(new Vector4d(spanX, spanY, -1, 1), inverse);
        Vector4d unprojectedFar = Vector4d.TransformRow(new Vector4d(spanX, spanY, 1, 1), inverse);
        // The two points have different W, so each is divided by its own.
        Vector3d nearPoint = unprojectedNear.Xyz / unprojectedNear.W;
        Vector3d farPoint = unprojectedFar.Xyz / unprojectedFar.W;
        // The ray starts on the near plane rather than at the eye, and the constructor normalizes
        // the direction.
        return new Ray3d(nearPoint, farPoint - nearPoint);
    }

    /// <summary>
    /// World point → the same viewport pixel space <see cref="ScreenRay"/> unprojects
    /// (<c>clip = [p, 1] * WorldViewProjection</c> via OpenTK.Mathematics.Vector4d.TransformRow;
    /// W-divide;
    /// <c>screenPt.X = (ndc.X + 1) / 2 * WidthPx</c>, and
    /// <c>screenPt.Y = (1 − ndc.Y) / 2 * HeightPx</c>).
    /// </summary>
    public Vector2d WorldToScreen(Vector3d worldPt)
    {
        // The point is passed unexaggerated, because WorldViewProjection applies the exaggeration
        // itself.
        Vector4d clip = Vector4d.TransformRow(new Vector4d(worldPt, 1), WorldViewProjection);
        Vector3d ndc = clip.Xyz / clip.W;
        return new Vector2d(
            ((ndc.X + 1) / 2) * WidthPx,
            ((1 - ndc.Y) / 2) * HeightPx);
    }

    /// <summary>
    /// <see cref="WorldToScreen"/> without the divide blow-up: <c>false</c> instead of an inf/NaN
    /// projection when the clip W is at or below 1e-9 (point at or behind the eye).
    /// </summary>
    public bool TryWorldToScreen(Vector3d worldPt, out Vector2d screen)
    {
        Vector4d clip = Vector4d.TransformRow(new Vector4d(worldPt, 1), WorldViewProjection);
        // For this projection, clip W equals the depth in front of the eye. A point at depth 5 has
        // W 5, while points on or behind the eye plane have W ≤ 0.
        if (clip.W <= 1e-9)
        {
            // The returned (0, 0) carries no meaning when the result is false.
            screen = default;
            return false;
        }
        Vector3d ndc = clip.Xyz / clip.W;
        screen = new Vector2d(((ndc.X + 1) / 2) * WidthPx, ((1 - ndc.Y) / 2) * HeightPx);
        return true;
    }

    /// <summary>
    /// World-space size of one viewport pixel at a view <paramref name="depth"/> — the
    /// perspective frustum height <c>2 * depth * tan(FOV / 2)</c> across the
    /// <see cref="HeightPx"/> pixels (the FOV is the vertical one).
    /// </summary>
    public double WorldPerPixelAt(double depth)
    {
        // For example, a 45° FOV at depth 1000 gives a half height of about 414.2; across 1080
        // pixels that is about 0.767 world units per pixel.
        double halfHeight = depth * Math.Tan(FieldOfViewDegrees * Math.PI / 180.0 / 2.0);
        return 2 * halfHeight / HeightPx;
    }

    /// <summary>
    /// <see cref="WorldPerPixelAt"/> at the orbit <see cref="Distance"/> — the scale drags
    /// apply to their pixel deltas at the target.
    /// </summary>
    public double WorldPerPixelAtTarget() => WorldPerPixelAt(Distance);

    /// <summary>Z is world up.</summary>
    private static readonly Vector3d WorldUp = new(0, 0, 1);

    /// <summary>
    /// NaN fails factor &gt; 0, so it is rejected along with zero, negatives and infinities.
    /// </summary>
    private static bool IsUsable(double factor) => factor > 0 && !double.IsInfinity(factor);
}
