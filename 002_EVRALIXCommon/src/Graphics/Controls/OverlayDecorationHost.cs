/*
 * Manages the scale bar, north arrow and legend overlays drawn over a GL canvas, along with their
 * right-click menus, visibility checkbox rows and ini persistence. State lives in fields first and
 * is copied onto overlay objects once Attach registers them with a ViewController, so ini reads
 * and visibility changes made before attachment still take effect. UpdateScaleBar measures the
 * scale bar from the viewer's projection around the view center. A typed value pins the label
 * until the measured ground distance changes. The north arrow is rasterized through a seam
 * callback and rendered again only when its style, size or angle key changes, and ini output uses
 * OverlayIniSerializer for placements plus plain key lines that ReadIni and ReadChromeIni read
 * back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Layers.Overlays;
using EVRALIX.Visualization.Overlays;
using Overlay = EVRALIX.Visualization.Overlays.Overlay;
using OverlayRow = EVRALIX.Common.SystemHelpers.Controls.frmWinCtrl.OverlayRow;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// Owns the overlay chrome an embedding client draws over a <see cref="Viewer"/>: the scale
    /// bar, the north arrow and the data legend. The overlays are created when the host is
    /// <see cref="Attach">attached</see> to a <see cref="ViewController"/>.
    ///
    /// <para>
    /// Each piece has a visibility flag driven through <see cref="OverlayRows"/> by the
    /// <c>frmWinCtrl</c> overlay checkboxes. The host owns the <c>.CTL</c>/<c>.Font</c>
    /// persistence and the right-click menus.
    /// </para>
    ///
    /// <para>
    /// Hosts wire outcomes through <see cref="OverlayDecorationSeams"/>.
    /// </para>
    /// </summary>
    public sealed class OverlayDecorationHost : IDisposable
    {
        /// <summary>
        /// Scale-bar drawing constants in pixels: margin and thickness go into every pushed
        /// ScaleBarContent, and 50 is the narrowest nominal width a drag may produce.
        /// </summary>
        private const int SB_MARGIN = 10;
        private const int SB_THICK = 6;
        private const int SB_MIN_WIDTH = 50;

        /// <summary>
        /// Default north-arrow box, which is also the 100% base for the Size submenu;
        /// NA_DEFAULT_HEIGHT is the divisor in ScaleNorthArrow.
        /// </summary>
        private const int NA_DEFAULT_WIDTH = 80;
        private const int NA_DEFAULT_HEIGHT = 100;
        /// <summary>
        /// Percent choices listed in the north arrow's Size submenu, each stored as its item's Tag.
        /// </summary>
        private readonly static int[] NA_SIZE_PERCENTS = { 50, 75, 100, 125, 150, 200 };
        /// <summary>
        /// Smallest north-arrow side in pixels; the scale-bar code also subtracts or adds it as the
        /// panel's horizontal padding.
        /// </summary>
        private const int NA_MIN_SIZE = 20;

        private readonly Control _gl;
        private readonly Viewer _viewer;
        private readonly OverlayDecorationSeams _seams;

        /// <summary>
        /// Null until Attach; IsAttached and Dispose test it.
        /// </summary>
        private ViewController _controller;
        private ScaleBarOverlay _scaleBarOverlay;
        private ContextMenuStrip _scaleBarMenu;
        /// <summary>
        /// Unit key and factor from the ScaleBarMath catalog; meters with factor 1 is the first-run
        /// pair that ResetChromeSettings restores.
        /// </summary>
        private string _scaleBarUnits = "meters";
        private float _scaleBarScale = 1f;
        /// <summary>
        /// Nominal width captured when a resize drag starts, so each drag event applies to the
        /// width at drag start instead of compounding on the last event.
        /// </summary>
        private int _scaleBarResizeEntryWidth;
        private int _scaleBarBarLength;
        private SizeF _scaleBarTextSize;
        /// <summary>
        /// Last distance Viewer.Distance returned over the offered length; UpdateScaleBar,
        /// SetScaleBarValue and ScaleBarViewRescale each overwrite it.
        /// </summary>
        private double _scaleBarDistance = 1f;
        /// <summary>
        /// The nominal width is the width the user asked for and the basis of the offered ruler
        /// length; _scaleBarWidth and _scaleBarHeight are the panel size LayoutScaleBarPanel
        /// derives from the bar and label.
        /// </summary>
        private int _scaleBarNominalWidth = 180;
        private int _scaleBarWidth = 180;
        private int _scaleBarHeight = 40;
        /// <summary>
        /// True while the label is a user-typed value; _scaleBarPinnedCheck holds the distance
        /// measured at pin time, and unit, font, size and resize changes clear the pin.
        /// </summary>
        private bool _scaleBarPinned;
        /// <summary>
        /// Rebuilt at the view center before each measurement; ScaleBarViewRescale uses both
        /// directions to scale bounds in the transformed space and map them back.
        /// </summary>
        private ICoordinateTransformation _sbFromViewer;
        private ICoordinateTransformation _sbToViewer;
        private string _scaleBarText = "";
        private bool _scaleBarVisible;
        private Font _scaleBarFont = new Font(StringConstants.FontName, 10);
        /// <summary>
        /// Increment per unit key, written as Prec_ lines and read back with each unit's catalog
        /// default.
        /// </summary>
        private Dictionary<string, double> _scaleBarIncrements = ScaleBarMath.DefaultIncrements();
        private double _scaleBarPinnedCheck = double.NaN;
        /// <summary>
        /// Placement read from ini, before or after attach; the Set flag tells Attach to use it
        /// instead of the computed default. The north-arrow and legend pairs below work the same
        /// way.
        /// </summary>
        private OverlayPlacement _scaleBarPlacement;
        private bool _scaleBarPlacementSet;
        private ImageOverlay _northArrowOverlay;
        private ContextMenuStrip _northArrowMenu;
        private int _northArrowStyle;
        private int _northArrowWidth = NA_DEFAULT_WIDTH;
        private int _northArrowHeight = NA_DEFAULT_HEIGHT;
        private bool _northArrowVisible;
        private OverlayPlacement _northArrowPlacement;
        private bool _northArrowPlacementSet;
        /// <summary>
        /// Key of the last rasterized compass image; null means no previous raster is recorded for
        /// SyncNorthArrow to compare against.
        /// </summary>
        private NorthArrowRasterKey? _northArrowRasterKey;
        private LegendOverlay _legendOverlay;
        private OverlayPlacement _legendPlacement;
        private bool _legendPlacementSet;
        private ColorBarOverlayHost _colorBarHost;

        public OverlayDecorationHost(Control glControl, Viewer viewer, OverlayDecorationSeams seams)
        {
            // Only the control is required; a null viewer is accepted and the measuring paths
            // return early on it, and null seams fall back to a default instance.
            _gl = glControl ?? throw new ArgumentNullException(nameof(glControl));
            _viewer = viewer;
            _seams = seams ?? new OverlayDecorationSeams();
            _scaleBarVisible = _seams.ScaleBarInitiallyVisible;
            // Menus are built once here, before any attach, and reused for every right-click.
            _scaleBarMenu = BuildScaleBarMenu();
            _northArrowMenu = BuildNorthArrowMenu();
        }

        /// <summary>
        /// May be null when the seams supply no legend; the legend paths check for that.
        /// </summary>
        private IOverlayLegend Legend => _seams.Legend;

        public bool IsAttached => _controller != null;

        /// <summary>
        /// Registers the chrome overlays on <paramref name="controller"/> and wires
        /// context-menu requests. Idempotent while attached.
        /// </summary>
        public void Attach(ViewController controller)
        {
            // A null controller, or a second call while attached, returns without creating a
            // second set of overlays.
            if (controller == null || _controller != null)
                return;

            _controller = controller;
            // The scale bar resizes only from its right edge; the drag changes the nominal width
            // in OnScaleBarResizeRequested.
            _scaleBarOverlay = new ScaleBarOverlay { Visible = _scaleBarVisible, ResizableEdges = OverlayResizeEdges.Right };
            _scaleBarOverlay.ResizeRequested += OnScaleBarResizeRequested;
            _scaleBarOverlay.Placement = _scaleBarPlacementSet
                ? _scaleBarPlacement
                : DefaultScaleBarPlacement();
            _controller.Overlays.Add(_scaleBarOverlay);
            _controller.OverlayContextRequested += OnOverlayContextRequested;
            // Measures now that the overlay exists, since UpdateScaleBar does nothing while
            // _scaleBarOverlay is null.
            UpdateScaleBar();

            _northArrowOverlay = new ImageOverlay
            {
                Draggable = true,
                Visible = _northArrowVisible,
                ResizableEdges = OverlayResizeEdges.Right | OverlayResizeEdges.Bottom
            };
            _northArrowOverlay.ResizeRequested += (s, e) =>
            {
                // Sizes arrive as doubles and are rounded; SetNorthArrowSize then clamps them to
                // the canvas and rasterizes again.
                SetNorthArrowSize((int)Math.Round(e.Size.X), (int)Math.Round(e.Size.Y));
            };
            _northArrowOverlay.Placement = _northArrowPlacementSet
                ? _northArrowPlacement
                : DefaultNorthArrowPlacement();
            // Display size is set before SyncNorthArrow so the overlay has a size even when the
            // arrow is hidden or no RenderCompass seam is set.
            _northArrowOverlay.DisplaySize = new Vector2d(_northArrowWidth, _northArrowHeight);
            _controller.Overlays.Add(_northArrowOverlay);
            SyncNorthArrow();

            // The legend overlay exists only when the seams provide a legend; otherwise
            // _legendOverlay stays null and the legend paths skip it.
            if (Legend != null)
            {
                _legendOverlay = new LegendOverlay
                {
                    Draggable = true,
                    Visible = Legend.Visible,
                    TextMeasurer = MapLayerBridge.TextRasterizer
                };
                // Placement priority: the value read from ini, then the seam's default factory,
                // then 10 px in from the top-left.
                _legendOverlay.Placement = _legendPlacementSet
                    ? _legendPlacement
                    : _seams.DefaultLegendPlacement != null
                        ? _seams.DefaultLegendPlacement()
                        : OverlayPlacement.At(OverlayAnchor.TopLeft, 10, 10);
                _controller.Overlays.Add(_legendOverlay);
                SyncLegend();
            }

            // The color-bar host shares the controller's overlay collection and is added to the
            // static ColorBarHost registry; Dispose removes it.
            _colorBarHost = new ColorBarOverlayHost(_gl, _controller.Overlays);
            ColorBarHost.Register(_colorBarHost);
        }

        // -------- canvas helpers --------
        /// <summary>Canvas width; at least 1 to avoid divide-by-zero on unrealized controls.</summary>
        private int VpW => Math.Max(_gl.ClientSize.Width, 1);
        /// <summary>Canvas height; at least 1 to avoid divide-by-zero on unrealized controls.</summary>
        private int VpH => Math.Max(_gl.ClientSize.Height, 1);

        /// <summary>
        /// Centers the panel horizontally with its top NA_DEFAULT_HEIGHT pixels above the bottom
        /// edge; on an 800×600 canvas with width 180, left = 310 and top = 500.
        /// </summary>
        private OverlayPlacement DefaultScaleBarPlacement()
        {
            int vpW = VpW;
            int vpH = VpH;
            int left = (vpW - _scaleBarWidth) / 2;
            int top = vpH - NA_DEFAULT_HEIGHT;
            return OverlayPlacement.FromRect(vpW, vpH, new Vector2d(left, top),
                new Vector2d(_scaleBarWidth, _scaleBarHeight));
        }

        // -------- scale bar --------

        public bool IsScaleBarVisible => _scaleBarOverlay?.Visible ?? _scaleBarVisible;

        /// <summary>
        /// Writes the field as well as the overlay, so a value set before Attach becomes the
        /// overlay's initial visibility.
        /// </summary>
        public void SetScaleBarVisible(bool visible)
        {
            _scaleBarVisible = visible;
            if (_scaleBarOverlay != null)
                _scaleBarOverlay.Visible = visible;
        }

        /// <summary>
        /// Recomputes the scale-bar length for the current zoom and pushes the panel content.
        /// </summary>
        public void UpdateScaleBar()
        {
            // Hidden bars are not measured; turning one back on must call this again, as the
            // overlay row does.
            if (_scaleBarOverlay == null || !_scaleBarOverlay.Visible)
                return;

            // Nothing to measure without a viewer.
            if (_viewer == null)
            {
                return;
            }

            // While the label is a value the user typed (SetScaleBarValue), it is kept as long
            // as the ground distance under the bar is unchanged.
            var center = _viewer.Bounds.Center;
            // Transforms are built at the current view center so the distance reflects the
            // projection where the user is looking.
            ScaleBarMath.CreateTransforms(_viewer.CoordSys, center.X, center.Y, out _sbFromViewer, out _sbToViewer);
            int offered = ScaleBarOfferedLength();
            _scaleBarDistance = _viewer.Distance(offered, _sbFromViewer);
            if (_scaleBarPinned)
            {
                // Any projection change (zoom/recenter/resize) drops the typed value and the
                // bar is measured again.
                if (Math.Abs(_scaleBarDistance - _scaleBarPinnedCheck)
                    <= Math.Abs(_scaleBarPinnedCheck) * 1e-9)
                {
                    // Within a relative tolerance of 1e-9 of the pinned distance, the typed label
                    // and bar are pushed again unchanged.
                    PushScaleBarContent();
                    return;
                }

                // Beyond the tolerance the pin drops and the code falls through to a normal
                // measurement.
                _scaleBarPinned = false;
            }
            // Written as !(x > 0) so NaN as well as zero and negative distances skip measuring;
            // the previous label and bar are pushed again.
            if (!(_scaleBarDistance > 0))
            {
                PushScaleBarContent();
                return;
            }

            // Measure returns the label plus barRatio, the fraction of the offered length the bar
            // takes; e.g. 160 px × 0.625 gives a 100 px bar, and the bar is never below 1 px.
            _scaleBarText = ScaleBarMath.Measure(
                _scaleBarDistance, _scaleBarUnits, _scaleBarScale,
                _viewer.Scale.X, _viewer.Scale.Y,
                out double _, out double barRatio);
            _scaleBarBarLength = Math.Max(1, (int)Math.Round(offered * barRatio));
            // Measured with TextRenderer in the current font so LayoutScaleBarPanel can fit the
            // panel around the label.
            _scaleBarTextSize = TextRenderer.MeasureText(_scaleBarText, _scaleBarFont);
            LayoutScaleBarPanel();
            PushScaleBarContent();
        }

        private void OnScaleBarResizeRequested(object sender, OverlayResizeEventArgs e)
        {
            // Drag events carry the overlay size at drag start (EntrySize) and now (Size); only
            // their difference is added to the nominal width saved on the start event. Example:
            // nominal 180 dragged 40 px right gives 220.
            if (e.IsStart)
                _scaleBarResizeEntryWidth = _scaleBarNominalWidth;
            int entryWidth = _scaleBarResizeEntryWidth
                + (int)Math.Round(e.Size.X - e.EntrySize.X);
            // Clamped from 50 to the canvas width; Math.Max keeps the upper bound valid on a
            // canvas narrower than 50.
            int width = Math.Clamp(entryWidth, SB_MIN_WIDTH, Math.Max(VpW, SB_MIN_WIDTH));
            // An unchanged clamped width returns early, so dragging past a bound neither
            // remeasures nor unpins.
            if (width == _scaleBarNominalWidth)
                return;
            _scaleBarNominalWidth = width;
            _scaleBarPinned = false;
            UpdateScaleBar();
        }

        /// <summary>
        /// The ruler length, in pixels, the ground distance is measured over: the nominal
        /// width less the panel's side padding, and at least 1.
        /// </summary>
        private int ScaleBarOfferedLength() => Math.Max(1,
            _scaleBarNominalWidth - NA_MIN_SIZE);

        /// <summary>
        /// The panel refit to the bar: wide enough for the bar or its label, whichever is longer,
        /// and tall enough for both the bar and one line of label text.
        /// </summary>
        private void LayoutScaleBarPanel()
        {
            // Example: a 100 px bar with a label measured at 63 × 17 px gives width max(100, 63) +
            // 20 = 120 and height 26 + 17 = 43.
            _scaleBarWidth = Math.Max(_scaleBarBarLength, (int)Math.Ceiling(_scaleBarTextSize.Width))
                + NA_MIN_SIZE;
            _scaleBarHeight = (int)(26 + _scaleBarTextSize.Height);
        }

        /// <summary>
        /// Hands the overlay the content of the current state and repaints the canvas.
        /// </summary>
        private void PushScaleBarContent()
        {
            // A new content object is handed over on each push; the label is never null.
            _scaleBarOverlay.Content = new ScaleBarContent
            {
                PanelWidthPx = _scaleBarWidth,
                PanelHeightPx = _scaleBarHeight,
                BarLengthPx = _scaleBarBarLength,
                ThicknessPx = SB_THICK,
                MarginPx = SB_MARGIN,
                Label = _scaleBarText ?? "",
                TextWidthPx = _scaleBarTextSize.Width,
                TextStyle = MapLayerBridge.ToTextStyle(_scaleBarFont, Color.Black)
            };
            _gl.Invalidate();
        }

        /// <summary>
        /// Restores the 180 × 40 first-run size and drops any pinned value before remeasuring.
        /// </summary>
        public void ResetScaleBarSize()
        {
            _scaleBarNominalWidth = 180;
            _scaleBarWidth = 180;
            _scaleBarHeight = 40;
            _scaleBarPinned = false;
            UpdateScaleBar();
        }

        public void IncreaseScaleBarFont()
        {
            // Font size steps by one point; name and style are kept.
            _scaleBarFont = new Font(_scaleBarFont.Name, _scaleBarFont.Size + 1, _scaleBarFont.Style, GraphicsUnit.Point);
            _scaleBarPinned = false;
            UpdateScaleBar();
        }

        public void DecreaseScaleBarFont()
        {
            // Stops at 1 point so the size never reaches zero.
            if (_scaleBarFont.Size <= 1)
                return;
            _scaleBarFont = new Font(_scaleBarFont.Name, _scaleBarFont.Size - 1, _scaleBarFont.Style, GraphicsUnit.Point);
            _scaleBarPinned = false;
            UpdateScaleBar();
        }

        private ContextMenuStrip BuildScaleBarMenu()
        {
            var menu = new ContextMenuStrip();
            // Tags are the numbers ScaleBarMenuClick switches on: 2–8 units, 9 hide, 10 font, 12
            // set value.
            AddScaleBarMenuItem(menu, 2, "Distance in Kilometers");
            AddScaleBarMenuItem(menu, 3, "Distance in Nautical Miles");
            AddScaleBarMenuItem(menu, 4, "Distance in Miles");
            AddScaleBarMenuItem(menu, 5, "Distance in Meters");
            AddScaleBarMenuItem(menu, 6, "Distance in Feet");
            AddScaleBarMenuItem(menu, 7, "Distance in Inches");
            AddScaleBarMenuItem(menu, 8, "Distance in Centimeters");
            AddScaleBarMenuItem(menu, 12, "Set Value...");
            AddScaleBarMenuItem(menu, 9, "Hide");
            AddScaleBarMenuItem(menu, 10, "Font settings");
            return menu;
        }

        private void AddScaleBarMenuItem(ContextMenuStrip menu, int tag, string text)
        {
            var item = new ToolStripMenuItem(text, null, ScaleBarMenuClick) { Tag = tag };
            menu.Items.Add(item);
        }

        private void OnOverlayContextRequested(object sender, OverlayContextRequest e)
        {
            // The request point is truncated to integers and mapped from the GL control's client
            // coordinates to the screen for the menu position.
            var point = new Point((int)e.ScreenPoint.X, (int)e.ScreenPoint.Y);
            // Hit tests run scale bar, north arrow, legend, then color bars; the first matching
            // overlay wins.
            if (ReferenceEquals(e.Hit.Overlay, _scaleBarOverlay))
            {
                _scaleBarMenu.Show(_gl.PointToScreen(point));
                return;
            }

            if (ReferenceEquals(e.Hit.Overlay, _northArrowOverlay))
            {
                _northArrowMenu.Show(_gl.PointToScreen(point));
                return;
            }

            // The legend menu is the seam's to show; a repaint afterwards picks up whatever it
            // changed.
            if (_seams.OpenLegendMenu != null && ReferenceEquals(e.Hit.Overlay, _legendOverlay))
            {
                _seams.OpenLegendMenu();
                MarkLegendDirty();
                return;
            }

            // Any other hit, including an empty one, is offered to the color-bar host, which
            // decides whether it owns the overlay.
            _colorBarHost?.TryShowMenu(e.Hit.Overlay, _gl.PointToScreen(point));
        }

        private void ScaleBarMenuClick(object sender, EventArgs e)
        {
            int tag = Convert.ToInt32(((ToolStripMenuItem)sender).Tag);
            switch (tag)
            {
                // Each key is looked up in the ScaleBarMath unit catalog; ApplyScaleBarUnit
                // ignores keys it lacks.
                case 2: ApplyScaleBarUnit("km"); break;
                case 3: ApplyScaleBarUnit("NM"); break;
                case 4: ApplyScaleBarUnit("miles"); break;
                case 5: ApplyScaleBarUnit("meters"); break;
                case 6: ApplyScaleBarUnit("feet"); break;
                case 7: ApplyScaleBarUnit("inches"); break;
                case 8: ApplyScaleBarUnit("cm"); break;
                case 9:
                    SetScaleBarVisible(false);
                    _gl.Invalidate();
                    break;
                case 12: SetScaleBarValue(); break;
                case 10:
                    // The dialog opens on the current font; cancelling leaves font and pin
                    // unchanged.
                    using (var dg = new FontDialog { Font = _scaleBarFont })
                    {
                        if (dg.ShowDialog(_seams.DialogOwner) == DialogResult.OK)
                        {
                            _scaleBarFont = dg.Font;
                            _scaleBarPinned = false;
                            UpdateScaleBar();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Selects a scale-bar unit by its key through the static unit catalog, which supplies
        /// the key and the scale factor.
        /// </summary>
        private void ApplyScaleBarUnit(string key)
        {
            // An unknown key returns with units, scale and pin untouched.
            var unit = ScaleBarMath.UnitByKey(key);
            if (unit == null)
                return;

            _scaleBarUnits = unit.Key;
            _scaleBarScale = unit.ScaleFactor;
            _scaleBarPinned = false;
            UpdateScaleBar();
        }

        /// <summary>
        /// Asks the user for the distance the scale bar should show, in the current units, and
        /// sizes the bar to that distance at the current view scale. The typed value is kept
        /// until the ground scale changes.
        /// </summary>
        private void SetScaleBarValue()
        {
            // Same guards as UpdateScaleBar: only a visible, attached bar with a viewer takes a
            // typed value.
            if (_scaleBarOverlay == null || !_scaleBarOverlay.Visible)
                return;

            if (_viewer == null)
                return;

            var viewCenter = _viewer.Bounds.Center;
            // The offered length is measured afresh so the suggested value and the scaling below
            // use the live projection.
            ScaleBarMath.CreateTransforms(_viewer.CoordSys, viewCenter.X, viewCenter.Y, out _sbFromViewer, out _sbToViewer);
            int offered = ScaleBarOfferedLength();
            _scaleBarDistance = _viewer.Distance(offered, _sbFromViewer);
            if (_scaleBarDistance <= 0)
                return;

            // Only distanceInMeters is kept, offered in the prompt rounded to 4 places; label and
            // bar ratio are discarded.
            ScaleBarMath.Measure(_scaleBarDistance, _scaleBarUnits, _scaleBarScale,
                _viewer.Scale.X, _viewer.Scale.Y, out double distanceInMeters, out _);
            string message = string.Format("Enter the distance ({0}):", _scaleBarUnits);
            string title = "Set Scale Bar Value";
            InputBoxResult result = InputBox.Show(message, title, Math.Round(distanceInMeters, 4).ToString());
            if (result.ReturnCode != DialogResult.OK)
                return;

            // Unparseable, zero or negative input leaves the bar as it was.
            if (!double.TryParse(result.Text, out double demandMeters) || demandMeters <= 0)
                return;

            // Values of 1 and above round to whole numbers, e.g. 2.6 becomes 3; smaller values
            // such as 0.25 stay as typed.
            if (demandMeters >= 1.0)
                demandMeters = Math.Round(demandMeters);

            // Convert the demand to the distance unit and scale the offered length by it.
            double demandNative = demandMeters / _scaleBarScale;
            // Bar length is the offered length scaled by typed over measured distance. Example:
            // offered 160 px, scale 0.001 and typed 3 give demandNative 3000; with a measured
            // distance of 2000 the bar is 160 × 3000 / 2000 = 240 px.
            int barLength = Math.Max(1, (int)Math.Round(offered * demandNative / _scaleBarDistance));
            // Nominal width is the bar plus 20 px padding, so ScaleBarOfferedLength now equals
            // barLength.
            _scaleBarNominalWidth = barLength + NA_MIN_SIZE;
            _scaleBarBarLength = barLength;
            _scaleBarText = ScaleBarMath.FormatLabel(demandMeters,
                _scaleBarUnits, _viewer.Scale.X, _viewer.Scale.Y);
            _scaleBarTextSize = TextRenderer.MeasureText(_scaleBarText, _scaleBarFont);
            LayoutScaleBarPanel();
            _scaleBarPinned = true;
            // The pin reference is measured over the new offered length; UpdateScaleBar keeps the
            // typed label only while a remeasure over that length matches it.
            _scaleBarPinnedCheck = _viewer.Distance(ScaleBarOfferedLength(), _sbFromViewer);
            PushScaleBarContent();
        }

        public void UpdateScaleBarValue()
        {
            if (_viewer == null)
                return;

            // Bounds are rescaled first, SetView then applies them to the client rectangle, and
            // UpdateScaleBar runs last so it measures the new view.
            ScaleBarViewRescale();
            _viewer.SetView(_gl.ClientRectangle, false);
            UpdateScaleBar();
            _gl.Invalidate();
        }

        /// <summary>
        /// While the scale-bar overlay is up, asks for a horizontal scale and rescales the
        /// viewer's bounds isometrically about the view center so the bar spans that distance.
        /// </summary>
        private void ScaleBarViewRescale()
        {
            if (_scaleBarOverlay == null || !_scaleBarOverlay.Visible)
                return;

            var center = _viewer.Bounds.Center;
            ScaleBarMath.CreateTransforms(_viewer.CoordSys, center.X, center.Y, out _sbFromViewer, out _sbToViewer);
            // The bar is reset to the full offered length, and the current ground width is
            // measured over it.
            _scaleBarBarLength = ScaleBarOfferedLength();
            _scaleBarDistance = _viewer.Distance(_scaleBarBarLength, _sbFromViewer);
            double oldGroundWidth = _scaleBarDistance;

            // The prompt suggests the width rounded to whole units; this rounded value is also the
            // ratio's base.
            float groundWidth = (float)MathHelpers.Round(oldGroundWidth, 0);
            float roundedGroundWidth = groundWidth;
            var result = InputBox.Show("Enter the Horizontal Scale (meters):",
                "Viewing Options", groundWidth.ToString());
            // On cancel groundWidth keeps the suggestion, so the ratio below is 1 and only the
            // label is rewritten.
            if (result.ReturnCode == DialogResult.OK)
                groundWidth = result.Text.ParseTo(0f);
            // Rejects non-positive or NaN input, infinite input, and a measured width that rounded
            // to 0, which would make the ratio divide by zero.
            if (!(groundWidth > 0) || !(roundedGroundWidth > 0) || float.IsInfinity(groundWidth))
                return;

            _scaleBarText = string.Format("{0} {1}", groundWidth, _scaleBarUnits);
            _scaleBarTextSize = TextRenderer.MeasureText(_scaleBarText, _scaleBarFont);
            LayoutScaleBarPanel();

            // A ratio above 1 widens the bounds, so the same bar spans more ground; e.g. measured
            // 500 and typed 1000 give 2.
            double ratio = groundWidth / roundedGroundWidth;
            var screenCenter = new Point(_viewer.Viewport.Width / 2, _viewer.Viewport.Height / 2);
            var sceneCenter = _viewer.ScreenToWorld(screenCenter, _sbFromViewer, 0f);
            var viewableBounds = _viewer.Bounds.Transform(_sbFromViewer);

            // Scale around the view center (valid because viewable bounds should be
            // centered about the scene center)
            double minX = (double)ratio * viewableBounds.Min.X + (1.0 - ratio) * sceneCenter.X;
            double minY = (double)ratio * viewableBounds.Min.Y + (1.0 - ratio) * sceneCenter.Y;
            double maxX = (double)ratio * viewableBounds.Max.X + (1.0 - ratio) * sceneCenter.X;
            double maxY = (double)ratio * viewableBounds.Max.Y + (1.0 - ratio) * sceneCenter.Y;
            // Each bound moves to ratio × bound + (1 − ratio) × center: x from 0 to 500 with
            // center 250 and ratio 2 becomes −250 to 750. Z is set to −1 on both corners.
            viewableBounds.Min.Assign(minX, minY, -1.0);
            viewableBounds.Max.Assign(maxX, maxY, -1.0);

            // Bounds were scaled in the scale-bar transform's space and are mapped back to viewer
            // coordinates before assignment.
            _viewer.Bounds.Assign(viewableBounds.Transform(_sbToViewer));
        }

        // -------- north arrow --------
        private OverlayPlacement DefaultNorthArrowPlacement()
        {
            int vpW = VpW;
            int vpH = VpH;
            // Top-right, SB_MARGIN in from the right edge and 5 px down; on an 800-wide canvas the
            // default arrow's left is 800 − 80 − 10 = 710.
            int left = vpW - _northArrowWidth - SB_MARGIN;
            int top = 5;
            return OverlayPlacement.FromRect(vpW, vpH, new Vector2d(left, top),
                new Vector2d(_northArrowWidth, _northArrowHeight));
        }

        public bool IsNorthArrowVisible => _northArrowOverlay?.Visible ?? _northArrowVisible;

        public void SetNorthArrowVisible(bool visible)
        {
            _northArrowVisible = visible;
            if (_northArrowOverlay != null)
                _northArrowOverlay.Visible = visible;
        }

        public int NorthArrowWidth => _northArrowWidth;

        public int NorthArrowHeight => _northArrowHeight;

        public void SetNorthArrowSize(int width, int height)
        {
            // Each side is clamped from 20 to the canvas size, with Math.Max keeping the range
            // valid on tiny canvases; an unchanged result returns without rasterizing.
            width = Math.Clamp(width, NA_MIN_SIZE, Math.Max(VpW, NA_MIN_SIZE));
            height = Math.Clamp(height, NA_MIN_SIZE, Math.Max(VpH, NA_MIN_SIZE));

            if (width == _northArrowWidth && height == _northArrowHeight)
                return;

            _northArrowWidth = width;
            _northArrowHeight = height;
            // Before Attach only the fields change; Attach copies them to the new overlay.
            if (_northArrowOverlay != null)
                _northArrowOverlay.DisplaySize = new Vector2d(width, height);
            SyncNorthArrow();
            _gl.Invalidate();
        }

        private void SyncNorthArrow()
        {
            // Rendering is skipped for a hidden arrow or when no RenderCompass seam is set.
            if (_northArrowOverlay == null || !_northArrowOverlay.Visible)
                return;

            if (_seams.RenderCompass == null)
                return;

            // The raster angle is the negated viewer angle, or 0 without a viewer.
            float angle = _viewer != null ? -_viewer.Angle : 0f;
            var key = new NorthArrowRasterKey(_northArrowStyle, _northArrowWidth, _northArrowHeight, angle);
            // The key is passed by ref, so the size used below is whatever ShouldRerasterize
            // leaves in it; when it reports no change the current image stays.
            if (!NorthArrowRaster.ShouldRerasterize(_northArrowRasterKey, ref key))
                return;

            _northArrowRasterKey = key;
            // The seam's bitmap is disposed once it has been converted into the overlay's image
            // buffer.
            using (var bitmap = _seams.RenderCompass(key))
            {
                _northArrowOverlay.Image = MapLayerBridge.ToImageBuffer(bitmap);
                _northArrowOverlay.DisplaySize = new Vector2d(key.Width, key.Height);
            }
        }

        private ContextMenuStrip BuildNorthArrowMenu()
        {
            var menu = new ContextMenuStrip();
            // Thirteen style items with tags 1–13, which NorthArrowMenuClick maps to styles 0–12.
            for (int i = 0; i <= 12; i++)
                AddNorthArrowMenuItem(menu, i + 1, $"Style {i + 1}");
            menu.Items.Add(BuildNorthArrowSizeMenu());
            menu.Items.Add("Hide", null, NorthArrowHideClick);
            return menu;
        }

        private void AddNorthArrowMenuItem(ContextMenuStrip menu, int tag, string text)
        {
            var item = new ToolStripMenuItem(text, null, NorthArrowMenuClick) { Tag = tag };
            menu.Items.Add(item);
        }

        private void NorthArrowMenuClick(object sender, EventArgs e)
        {
            int tag = Convert.ToInt32(((ToolStripMenuItem)sender).Tag);
            // Tags outside 1–13 are ignored.
            if (tag > 0 && tag <= 13)
            {
                _northArrowStyle = tag - 1;
                _gl.Invalidate();
            }
        }

        private ToolStripMenuItem BuildNorthArrowSizeMenu()
        {
            var root = new ToolStripMenuItem("Size");
            foreach (int pct in NA_SIZE_PERCENTS)
            {
                // The Tag holds the percent itself.
                var item = new ToolStripMenuItem(pct + "%", null, NorthArrowSizeClick) { Tag = pct };
                root.DropDownItems.Add(item);
            }

            // Check marks are recomputed each time the submenu opens, so a size set by dragging
            // shows a check only when it matches a percent exactly.
            root.DropDownOpening += (s, e) => CheckNorthArrowSizeItems(root);
            return root;
        }

        private void CheckNorthArrowSizeItems(ToolStripMenuItem root)
        {
            foreach (ToolStripMenuItem item in root.DropDownItems)
            {
                int pct = Convert.ToInt32(item.Tag);
                item.Checked = _northArrowWidth == ScaleNorthArrow(NA_DEFAULT_WIDTH, pct)
                    && _northArrowHeight == ScaleNorthArrow(NA_DEFAULT_HEIGHT, pct);
            }
        }

        /// <summary>
        /// Percent of the value with integer truncation, dividing by the constant 100: 75% gives 80
        /// × 75 / 100 = 60 by 75, and 125% gives 100 by 125.
        /// </summary>
        private static int ScaleNorthArrow(int value, int percent) => value * percent / NA_DEFAULT_HEIGHT;

        private void NorthArrowSizeClick(object sender, EventArgs e)
        {
            int pct = Convert.ToInt32(((ToolStripMenuItem)sender).Tag);
            SetNorthArrowSize(ScaleNorthArrow(NA_DEFAULT_WIDTH, pct),
                              ScaleNorthArrow(NA_DEFAULT_HEIGHT, pct));
        }

        private void NorthArrowHideClick(object sender, EventArgs e)
        {
            SetNorthArrowVisible(false);
            _gl.Invalidate();
        }

        // -------- legend --------
        private void SyncLegend()
        {
            var legend = Legend;
            // Nothing is synced without an attached overlay and an available legend.
            if (_legendOverlay == null || legend == null || !legend.IsAvailable)
                return;

            // Visibility follows the legend model; a hidden legend is neither refreshed nor
            // rebuilt.
            _legendOverlay.Visible = legend.Visible;
            if (!_legendOverlay.Visible)
                return;

            legend.Refresh();
            _legendOverlay.Content = legend.BuildPanelContent();
        }

        public void MarkLegendDirty()
        {
            // Only repaints; panel content is rebuilt by Sync.
            _gl.Invalidate();
        }

        /// <summary>Full overlay synchronization, for client entry points that push many seam
        /// changes at once: re-rasterizes the compass, rebuilds the legend panel and syncs the
        /// color bars.</summary>
        public void Sync()
        {
            SyncNorthArrow();
            SyncLegend();
            _colorBarHost?.Sync();
        }

        /// <summary>
        /// Overlay rows for the visibility checkboxes: scale bar and north arrow, then the
        /// legend, then the color bars.
        /// </summary>
        public IEnumerable<OverlayRow> OverlayRows()
        {
            // Rows are produced lazily; each reads its state through the getter and applies
            // changes through the setter.
            yield return new OverlayRow(_seams.ScaleBarRowName,
                () => IsScaleBarVisible,
                v =>
                {
                    SetScaleBarVisible(v);
                    // Remeasures when shown, since UpdateScaleBar skipped every update while the
                    // bar was hidden.
                    if (v)
                        UpdateScaleBar();
                    _gl.Invalidate();
                });
            yield return new OverlayRow("North Arrow",
                () => IsNorthArrowVisible,
                v =>
                {
                    SetNorthArrowVisible(v);
                    _gl.Invalidate();
                });
            yield return new OverlayRow("Legend",
                () => Legend != null && Legend.IsAvailable && Legend.Visible,
                v =>
                {
                    // The seam callback runs before the legend model and overlay change.
                    _seams.LegendVisibleChanged?.Invoke(v);
                    if (Legend != null)
                        Legend.Visible = v;
                    if (_legendOverlay != null)
                        _legendOverlay.Visible = v;
                    MarkLegendDirty();
                });
            // Color-bar rows exist only after Attach has created the color-bar host.
            if (_colorBarHost != null)
            {
                foreach (var row in _colorBarHost.GetOverlayRows())
                    yield return row;
            }
        }

        // -------- ini round trip --------

        /// <summary>
        /// The legend's <c>.CTL</c> section. Nothing is written for a legend that is not
        /// available.
        /// </summary>
        public void WriteLegendCtl(StreamWriter fo)
        {
            var legend = Legend;
            if (legend == null || !legend.IsAvailable)
                return;

            if (_legendOverlay == null)
            {
                // Legends that have not been attached to a controller yet keep the legacy fields.
                legend.WriteLegacyCtl(fo);
                return;
            }

            // Overlay visibility is refreshed from the model first so the written control carries
            // the current state.
            _legendOverlay.Visible = legend.Visible;
            var measured = _legendOverlay.MeasuredSize;
            // Before the overlay has measured itself (zero size), the legend's own width and
            // height, each at least 1 px, are used instead.
            var panelSize = measured.X > 0 && measured.Y > 0
                ? measured
                : new Vector2d(Math.Max(legend.Width, 1), Math.Max(legend.Height, 1));
            OverlayIniSerializer.WriteControl(fo, "Legend", _legendOverlay,
                VpW, VpH, panelSize);
        }

        /// <summary>Writes the north arrow's placement control.</summary>
        public void WriteNorthArrowCtl(StreamWriter fo)
        {
            if (_northArrowOverlay == null)
                return;
            // Writes the field size rather than reading the overlay's display size.
            OverlayIniSerializer.WriteControl(fo, "Compass", _northArrowOverlay,
                VpW, VpH,
                new Vector2d(_northArrowWidth, _northArrowHeight));
        }

        /// <summary>Writes the scale bar's placement control.</summary>
        public void WriteScaleBarCtl(StreamWriter fo)
        {
            if (_scaleBarOverlay == null)
                return;
            // Writes the nominal width, which ReadScaleBarIni restores into _scaleBarNominalWidth,
            // so the round trip keeps the user's ruler width rather than the fitted panel width.
            OverlayIniSerializer.WriteControl(fo, "ScaleBar", _scaleBarOverlay,
                VpW, VpH,
                new Vector2d(_scaleBarNominalWidth, _scaleBarHeight));
        }

        /// <summary>Styles, units, default increments — and the angle the image was rendered at.</summary>
        public void WriteContentSections(StreamWriter fo, string section)
        {
            WriteNorthArrowContent(fo, section + ".Compass");
            WriteScaleBarContent(fo, section + ".ScaleBar");
        }

        private void WriteNorthArrowContent(StreamWriter fo, string sectionCompass)
        {
            if (_northArrowOverlay == null)
                return;

            // Placement is resolved to pixels on the current canvas so Left and Top are written as
            // absolute values.
            var rect = _northArrowOverlay.Placement.Resolve(VpW, VpH,
                new Vector2d(_northArrowWidth, _northArrowHeight));

            float angle = _viewer != null ? -_viewer.Angle : 0f;

            fo.WriteLine("[{0}]", sectionCompass);
            fo.WriteLine("Style={0}", _northArrowStyle);
            fo.WriteLine("Angle={0}", angle);
            fo.WriteLine("Left={0}", (int)Math.Round(rect.X));
            fo.WriteLine("Top={0}", (int)Math.Round(rect.Y));
            fo.WriteLine("Visible={0}", _northArrowOverlay.Visible.ToString());
        }

        private void WriteScaleBarContent(StreamWriter fo, string sectionScaleBar)
        {
            fo.WriteLine("[{0}]", sectionScaleBar);
            fo.WriteLine("Units={0}", _scaleBarUnits);
            fo.WriteLine("Scale={0}", _scaleBarScale);
            IniWriter.WriteFont(fo, "font", _scaleBarFont);

            // Every catalog unit needs an increment entry, or the dictionary indexer throws
            // KeyNotFoundException.
            foreach (ScaleBarUnit unit in ScaleBarMath.Units)
                fo.WriteLine("Prec_{0}={1}", unit.Key, _scaleBarIncrements[unit.Key]);
        }

        public void ReadIni(IniFile fi, string section)
        {
            // Read order: legend, then north arrow, then scale bar.
            ReadLegendIni(fi, section);
            ReadNorthArrowIni(fi, section);
            ReadScaleBarIni(fi, section);
        }

        /// <summary>
        /// Returns the north arrow and scale bar to their first-run defaults before a project
        /// document reads its ini.
        /// </summary>
        public void ResetChromeSettings()
        {
            // Legend settings and overlay visibility are left untouched.
            _northArrowStyle = 0;
            _northArrowWidth = NA_DEFAULT_WIDTH;
            _northArrowHeight = NA_DEFAULT_HEIGHT;
            _northArrowPlacementSet = false;
            if (_northArrowOverlay != null)
            {
                _northArrowOverlay.Placement = DefaultNorthArrowPlacement();
                _northArrowOverlay.DisplaySize = new Vector2d(_northArrowWidth, _northArrowHeight);
            }
            // Drops the record of the last raster before SyncNorthArrow runs on the reset values.
            _northArrowRasterKey = null;

            _scaleBarUnits = "meters";
            _scaleBarScale = 1f;
            _scaleBarFont = new Font(StringConstants.FontName, 10);
            _scaleBarIncrements = ScaleBarMath.DefaultIncrements();
            _scaleBarNominalWidth = 180;
            _scaleBarHeight = 40;
            _scaleBarPlacementSet = false;
            if (_scaleBarOverlay != null)
                _scaleBarOverlay.Placement = DefaultScaleBarPlacement();
            _scaleBarPinned = false;

            SyncNorthArrow();
            UpdateScaleBar();
            _gl.Invalidate();
        }

        /// <summary>
        /// North arrow and scale bar as one ini text body: the <c>[section]</c> header, the
        /// placement controls, then the content sections under <paramref name="section"/>.
        /// </summary>
        public string WriteChromeIni(string section)
        {
            using (var stream = new MemoryStream())
            {
                // UTF-8 without BOM; leaveOpen keeps the memory stream usable after the writer's
                // disposal flushes the buffered text.
                using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, leaveOpen: true))
                {
                    writer.WriteLine("[{0}]", section);
                    WriteNorthArrowCtl(writer);
                    WriteScaleBarCtl(writer);
                    WriteContentSections(writer, section);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>Unpacks the chrome ini text through the ordinary reader keys.</summary>
        public void ReadChromeIni(string text, string section)
        {
            if (string.IsNullOrWhiteSpace(text))
                return;

            // IniFile reads from a path, so the text goes to a uniquely named temp file that the
            // finally block deletes, ignoring an IOException on delete.
            string path = Path.Combine(Path.GetTempPath(),
                "eems_chrome_" + Guid.NewGuid().ToString("N") + ".ini");
            try
            {
                File.WriteAllText(path, text, new UTF8Encoding(false));
                using (var fi = new IniFile(path))
                {
                    // Only the north arrow and scale bar are read; the legend is not part of the
                    // chrome text.
                    ReadNorthArrowIni(fi, section);
                    ReadScaleBarIni(fi, section);
                }
            }
            finally
            {
                try { File.Delete(path); }
                catch (IOException) { }
            }
        }

        private void ReadLegendIni(IniFile fi, string section)
        {
            var legend = Legend;
            if (legend == null || !legend.IsAvailable)
                return;

            // A file carrying no placement leaves the legend on its overlay default.
            if (OverlayIniSerializer.TryReadControl(fi, section, "Legend.CTL",
                VpW, VpH, out bool visible, out var placement, out _))
            {
                legend.Visible = visible;
                _legendPlacement = placement;
                _legendPlacementSet = true;
                if (_legendOverlay != null)
                {
                    _legendOverlay.Visible = visible;
                    _legendOverlay.Placement = placement;
                }
            }

            // Content is read whether or not a placement control was found.
            legend.ReadIniContent(fi, section);
            MarkLegendDirty();
        }

        private void ReadNorthArrowIni(IniFile fi, string section)
        {
            string sectionCompass = section + ".Compass";

            // The placement control and the legacy Left/Top/Visible keys are both read;
            // ResolvePersisted picks the result from them, with 80 × 100 as the default size.
            bool hasModern = OverlayIniSerializer.TryReadControl(fi, section, "Compass.CTL",
                out bool modernVisible, out var modernRect);

            _northArrowStyle = fi.ReadInteger(sectionCompass, "Style", 0);
            fi.ReadDouble(sectionCompass, "Angle", 0d);
            int legacyLeft = fi.ReadInteger(sectionCompass, "Left", 0);
            int legacyTop = fi.ReadInteger(sectionCompass, "Top", 0);
            // A missing legacy Visible key reads as true.
            bool legacyVisible = fi.ReadBoolean(sectionCompass, "Visible", true);

            var placementResult = NorthArrowRaster.ResolvePersisted(
                hasModern, modernVisible,
                modernRect.Left, modernRect.Top, modernRect.Width, modernRect.Height,
                legacyVisible, legacyLeft, legacyTop,
                NA_DEFAULT_WIDTH, NA_DEFAULT_HEIGHT);

            _northArrowWidth = placementResult.Width;
            _northArrowHeight = placementResult.Height;
            _northArrowVisible = placementResult.Visible;
            _northArrowPlacement = OverlayPlacement.FromRect(VpW, VpH,
                new Vector2d(placementResult.Left, placementResult.Top),
                new Vector2d(placementResult.Width, placementResult.Height));
            // Marked as set even when the file held nothing, so Attach uses the resolved result
            // rather than its own default.
            _northArrowPlacementSet = true;

            if (_northArrowOverlay != null)
            {
                _northArrowOverlay.Visible = placementResult.Visible;
                _northArrowOverlay.Placement = _northArrowPlacement;
                _northArrowOverlay.DisplaySize = new Vector2d(placementResult.Width, placementResult.Height);
            }

            _northArrowRasterKey = null;
            SyncNorthArrow();
            _gl.Invalidate();
        }

        private void ReadScaleBarIni(IniFile fi, string section)
        {
            string sectionScaleBar = section + ".ScaleBar";

            // Missing keys fall back to km with scale 0.001, unlike the meters and 1 first-run
            // defaults.
            _scaleBarUnits = fi.ReadString(sectionScaleBar, "Units", "km");
            _scaleBarScale = (float)fi.ReadDouble(sectionScaleBar, "Scale", 0.001f);
            _scaleBarFont = fi.ReadFont(sectionScaleBar, "font");

            if (_scaleBarIncrements == null)
                _scaleBarIncrements = ScaleBarMath.DefaultIncrements();

            // Each unit's increment is read with its catalog default and floored at 0.
            foreach (ScaleBarUnit unit in ScaleBarMath.Units)
                _scaleBarIncrements[unit.Key] = Math.Max(fi.ReadDouble(sectionScaleBar, "Prec_" + unit.Key, unit.DefaultIncrement), 0);

            if (OverlayIniSerializer.TryReadControl(fi, section, "ScaleBar.CTL",
                VpW, VpH, out bool visible, out var placement, out var rect))
            {
                _scaleBarVisible = visible;
                _scaleBarPlacement = placement;
                _scaleBarPlacementSet = true;
                // Only positive stored sizes replace the current nominal width and height.
                if (rect.Width > 0) _scaleBarNominalWidth = rect.Width;
                if (rect.Height > 0) _scaleBarHeight = rect.Height;
                if (_scaleBarOverlay != null)
                {
                    _scaleBarOverlay.Visible = visible;
                    _scaleBarOverlay.Placement = placement;
                }
            }

            // Any pinned value is dropped so the bar is remeasured with the loaded units and font.
            _scaleBarPinned = false;
            UpdateScaleBar();
            _gl.Invalidate();
        }

        public void Dispose()
        {
            // Removes the color-bar host from the registry and unhooks the context handler;
            // afterwards IsAttached is false.
            if (_colorBarHost != null)
            {
                ColorBarHost.Unregister(_colorBarHost);
                _colorBarHost = null;
            }

            if (_controller != null)
            {
                _controller.OverlayContextRequested -= OnOverlayContextRequested;
                _controller = null;
            }

            // Menus are disposed and nulled, so a second Dispose finds nothing left to dispose.
            _scaleBarMenu?.Dispose();
            _scaleBarMenu = null;
            _northArrowMenu?.Dispose();
            _northArrowMenu = null;
        }
    }
}
