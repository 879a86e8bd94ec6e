using System.ComponentModel;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace EVRALIX.Common.Graphics;

/// <summary>
/// The app's "drawn in code" icon catalogue.
///
/// An icon is never a checked-in PNG. Instead, a short <b>key</b> is handed to the icon renderer,
/// and <b>the same key renders at whatever size the control needs</b> (16, 20, 24, 32 ...).
///
/// <para><b>The two entry points</b>:</para>
/// <list type="bullet">
///   <item><description>
///   <b>Bound icons</b> - <c>Icons.Bind</c>. Each bound control is measured, rendered at the largest
///   ladder size that fits, and re-rendered whenever its DPI changes.
///   </description></item>
///   <item><description>
///   <b>One-off images</b> - <c>Icons.Render</c>, for callers that need a finished <see cref="Bitmap"/>.
///   At design time a blank bitmap of the requested size is returned instead.
///   </description></item>
/// </list>
/// </summary>
public static class Icons
{
    private const string DialogIconResourceName = "EVRALIX.Common.Icons.app-dialog.ico";
    private const int CursorLogicalPx = 24;

    private static readonly int[] SizeLadder = [16, 20, 24, 32];
    /// <summary>
    /// If the resource is missing, the first read of DialogIcon throws. Lazy keeps that exception
    /// and rethrows it on later reads.
    /// </summary>
    private static readonly Lazy<Icon> LazyDialogIcon = new(LoadDialogIcon);
    private static readonly ConditionalWeakTable<Control, HostBindings> BoundHosts = new();
    private static readonly ConditionalWeakTable<Image, Bitmap> DisabledVariants = new();
    private static readonly ConditionalWeakTable<ToolStripDropDown, object> RelayoutHooked = new();
    private static readonly Dictionary<Type, PropertyInfo> ImageProperties = new();
    private static readonly Dictionary<CursorCacheKey, Cursor> CursorCache = new();

    // ------------------------------------------------------------------
    // Public API
    // ------------------------------------------------------------------

    /// <summary>Renders the icon at a logical size, scaled to the DPI of <paramref name="dpiSource"/>.</summary>
    public static Bitmap Render(string key, int logicalPx, Control dpiSource, Color? color = null)
    {
        if (dpiSource == null) throw new ArgumentNullException(nameof(dpiSource));
        var devicePx = ToDevicePx(logicalPx, DeviceDpi(dpiSource));
        return IsDesignTime ? new Bitmap(devicePx, devicePx) : IconRenderer.Render(key, devicePx, Resolve(color));
    }

    /// <summary>Renders the icon at a device-space size, for callers that measured the layout on their own. The smaller side is used.</summary>
    public static Bitmap Render(string key, Size devicePx, Color? color = null)
    {
        var side = Math.Min(devicePx.Width, devicePx.Height);
        return IsDesignTime ? new Bitmap(side, side) : IconRenderer.Render(key, side, Resolve(color));
    }

    /// <summary>
    /// <see cref="System.Windows.Forms.Cursor"/> drawn from the same catalogue: a black glyph on a white halo,
    /// cached per key, device size and hot spot.
    /// </summary>
    /// <param name="hotX">Hot-spot X as a fraction of the cursor image's width.</param>
    /// <param name="hotY">Hot-spot Y as a fraction of the cursor image's height.</param>
    public static Cursor RenderCursor(string key, Control dpiSource, float hotX, float hotY)
    {
        if (dpiSource == null) throw new ArgumentNullException(nameof(dpiSource));
        if (IsDesignTime)
        {
            return Cursors.Default;
        }
        var devicePx = ToDevicePx(CursorLogicalPx, DeviceDpi(dpiSource));
        // Device size is part of the key, so every DPI gets its own cursor. Nothing removes
        // entries, so each cached cursor lives as long as the process.
        var cacheKey = new CursorCacheKey(key, devicePx, hotX, hotY);
        // The lock makes concurrent callers with the same key share a single built cursor.
        lock (CursorCache)
        {
            if (CursorCache.TryGetValue(cacheKey, out var cached))
            {
                return cached;
            }
            var cursor = BuildCursor(cacheKey);
            CursorCache[cacheKey] = cursor;
            return cursor;
        }
    }

    private static Cursor BuildCursor(CursorCacheKey cacheKey)
    {
        var glyph = IconRenderer.Render(cacheKey.Key, cacheKey.DevicePx, Color.Black);
        var halo = IconRenderer.Render(cacheKey.Key, cacheKey.DevicePx, Color.White);
        // The canvas is two pixels wider and taller than the glyph, leaving one pixel of halo on
        // each side. A 36 px glyph gives a 38 px canvas.
        using var canvas = new Bitmap(glyph.Width + 2, glyph.Height + 2);
        using (var graphics = System.Drawing.Graphics.FromImage(canvas))
        {
            // The white glyph stamped at every one-pixel offset forms the halo; the black glyph sits centred on it.
            for (var dx = 0; dx <= 2; dx++)
            {
                for (var dy = 0; dy <= 2; dy++)
                {
                    graphics.DrawImageUnscaled(halo, dx, dy);
                }
            }
            graphics.DrawImageUnscaled(glyph, 1, 1);
        }
        // The hot spot is a fraction of the haloed canvas, not of the glyph. For example, hotX 0.5
        // on a 38 px canvas gives x = 19.
        return Utilities.CreateCursorNoResize(
            canvas,
            (int)Math.Round((double)(canvas.Width * cacheKey.HotX)),
            (int)Math.Round((double)(canvas.Height * cacheKey.HotY)));
    }

    /// <summary>
    /// Renders every bound icon for its own control, and renders it again whenever the control's
    /// DPI changes.
    /// </summary>
    /// <remarks>
    /// Targets are <see cref="Control"/>s and <see cref="ToolStripItem"/>s, given paired with their key.
    /// A control is rendered at the largest ladder size that fits its client area less its padding; a
    /// <see cref="ToolStripItem"/> is rendered at its root strip's <c>ImageScalingSize</c>.
    /// Binding a target again replaces its earlier binding. Passing no bindings is a no-op.
    /// </remarks>
    public static void Bind(Control host, params (Component Target, string Key, Color? Color)[] bindings)
    {
        if (host == null) throw new ArgumentNullException(nameof(host));
        if (bindings is null || bindings.Length == 0)
        {
            return;
        }
        // One HostBindings is created per host, so its DPI handlers are subscribed only once. The
        // table holds the host weakly.
        var state = BoundHosts.GetValue(host, CreateHostBindings);
        var ready = new List<(Component Target, string Key, Color Color)>(bindings.Length);
        foreach (var (target, key, color) in bindings)
        {
            // A null target throws after earlier entries of this call are stored in the host state
            // but before any of them is rendered.
            if (target is null)
            {
                throw new ArgumentException($"Null target bound to icon '{key}' on {host.GetType().Name}.", nameof(bindings));
            }
            var resolved = Resolve(color);
            state.Add(target, key, resolved);
            ready.Add((target, key, resolved));
        }
        // Only this call's bindings are rendered now. Earlier bindings keep their images until a
        // DPI change or Refresh.
        state.Apply(ready);
    }

    /// <summary>
    /// Binds every target with no tint override.
    /// </summary>
    public static void Bind(Control host, params (Component Target, string Key)[] bindings)
    {
        if (bindings is null)
        {
            return;
        }
        // A null colour resolves to IconPalette.Default.
        var all = new (Component Target, string Key, Color? Color)[bindings.Length];
        for (var i = 0; i < bindings.Length; i++)
        {
            all[i] = (bindings[i].Target, bindings[i].Key, null);
        }
        Bind(host, all);
    }

    /// <summary>
    /// Forces a full re-render of a host's bindings.
    /// </summary>
    public static void Refresh(Control host)
    {
        if (host is not null && BoundHosts.TryGetValue(host, out var state))
        {
            state.Apply();
        }
    }

    // ------------------------------------------------------------------
    // Dialog icon
    // ------------------------------------------------------------------

    /// <summary>
    /// The shared dialog icon (.ico), read once from the resource embedded in this assembly.
    /// </summary>
    public static Icon DialogIcon => LazyDialogIcon.Value;

    /// <summary>
    /// Assigns the shared dialog icon to a form. Every call hands out the same <see cref="Icon"/> instance.
    /// </summary>
    public static void ApplyDialogIcon(this Form form)
    {
        if (form == null) throw new ArgumentNullException(nameof(form));
        // The same instance is assigned to every form.
        form.Icon = DialogIcon;
    }

    private static Icon LoadDialogIcon()
    {
        using var stream = typeof(Icons).Assembly.GetManifestResourceStream(DialogIconResourceName);
        return stream is null
            ? throw new InvalidOperationException(
                $"The shared dialog icon '{DialogIconResourceName}' is not embedded in {typeof(Icons).Assembly.GetName().Name}. Restore the EmbeddedResource item for " +
                $"Common/Icons/app-dialog.ico in Common.csproj; Tools/Icons/build-dialog-ico.ps1 " +
                $"regenerates the file itself.")
            : new Icon(stream);
    }

    // ------------------------------------------------------------------
    // Disabled rendering
    // ------------------------------------------------------------------

    /// <summary>The disabled-coloured variant of a bound image, for renderers that draw one outside an <see cref="IconToolStripRenderer"/>.</summary>
    /// <returns>The variant, or <c>null</c> when the image has none.</returns>
    public static Image DisabledImageFor(Image image)
    {
        return image is not null && DisabledVariants.TryGetValue(image, out var disabled) ? disabled : null;
    }

    /// <summary>
    /// Installs <see cref="IconToolStripRenderer"/> as the global ToolStrip renderer while the
    /// professional render mode is in use.
    /// </summary>
    public static void EnsureToolStripRenderer()
    {
        // An installed IconToolStripRenderer is never replaced. In any other render mode nothing
        // is installed, and disabled items keep the stock grayed image.
        if (ToolStripManager.Renderer is IconToolStripRenderer)
        {
            return;
        }
        if (ToolStripManager.RenderMode == ToolStripManagerRenderMode.Professional)
        {
            ToolStripManager.Renderer = new IconToolStripRenderer();
        }
    }

    // ------------------------------------------------------------------
    // Plumbing
    // ------------------------------------------------------------------

    private static Color Resolve(Color? color) => color ?? IconPalette.Default;

    private static bool IsDesignTime => LicenseManager.UsageMode == LicenseUsageMode.Designtime;

    // Mono's WinForms has no Control.DeviceDpi: the DPI is the screen's.
    private static int DeviceDpi(Control control)
    {
        using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            return (int)Math.Round(g.DpiX);
    }

    private static int ToDevicePx(int logicalPx, int deviceDpi)
    {
        // This rounds half away from zero and never returns less than 1. For example, 24 logical
        // px at 144 dpi gives 36, 20 at 120 dpi gives 25, and 0 gives 1.
        return Math.Max(1, (int)Math.Round(logicalPx * deviceDpi / 96d, MidpointRounding.AwayFromZero));
    }

    private static HostBindings CreateHostBindings(Control host)
    {
        return new HostBindings(host);
    }

    // The largest ladder size that fits; the smallest one when none does.
    private static int LadderSize(int logicalAvailable)
    {
        // The smallest rung is the default, so anything under 16 still gets 16. Given 22 the
        // result is 20, and given 40 it is 32.
        var size = SizeLadder[0];
        foreach (var rung in SizeLadder)
        {
            if (rung <= logicalAvailable)
            {
                size = rung;
            }
        }
        return size;
    }

    /// <summary>
    /// Assigns the image through the known control types, falling back to a public settable
    /// <c>Image</c> property found by reflection.
    /// </summary>
    private static void SetImage(Component target, Bitmap image)
    {
        if (target is ToolStripItem strip)
        {
            // An empty transparent colour stops any colour of the rendered bitmap from being keyed
            // out.
            strip.ImageTransparentColor = Color.Empty;
            strip.Image = image;
            return;
        }
        if (target is ButtonBase button)
        {
            button.Image = image;
            return;
        }
        if (target is PictureBox picture)
        {
            picture.Image = image;
            return;
        }
        if (target is Label label)
        {
            label.Image = image;
            return;
        }
        var type = target.GetType();
        PropertyInfo property;
        // The lock is needed because the type cache is a plain Dictionary shared by all callers. A
        // null lookup result is cached as well.
        lock (ImageProperties)
        {
            if (!ImageProperties.TryGetValue(type, out property))
            {
                property = type.GetProperty(
                    "Image", BindingFlags.Instance | BindingFlags.Public);
                ImageProperties[type] = property;
            }
        }
        // The property type must accept an Image, for example Image itself or object.
        if (property == null || !property.CanWrite || !property.PropertyType.IsAssignableFrom(typeof(Image)))
        {
            throw new ArgumentException(type.FullName + " cannot take an icon: it exposes no settable Image property. " + "Bind supports Control and ToolStripItem targets.", nameof(target));
        }
        property.SetValue(target, image);
    }

    private readonly record struct CursorCacheKey(string Key, int DevicePx, float HotX, float HotY);

    private sealed class HostBindings
    {
        private readonly Control _host;
        private readonly List<(Component Target, string Key, Color Color)> _bindings = [];

        internal HostBindings(Control host)
        {
            _host = host;
            // Mono's WinForms raises no DPI change events (DpiChangedAfterParent, Form.DpiChanged),
            // so icons are rendered at the screen DPI once and on Refresh.
        }

        internal void Add(Component target, string key, Color color)
        {
            for (var i = 0; i < _bindings.Count; i++)
            {
                // Targets match by reference. A re-bound target keeps its position and takes the
                // new key and colour.
                if (ReferenceEquals(_bindings[i].Target, target))
                {
                    _bindings[i] = (target, key, color);
                    return;
                }
            }
            _bindings.Add((target, key, color));
        }

        internal void Apply()
        {
            Apply(_bindings);
        }

        internal void Apply(IReadOnlyList<(Component Target, string Key, Color Color)> bindings)
        {
            foreach (var (target, key, color) in bindings)
            {
                // The size is measured at apply time. Later resizes are not followed until the
                // next DPI change or Refresh.
                var devicePx = DevicePxFor(target);
                var image = IconRenderer.Render(key, devicePx, color);
                if (target is ToolStripItem menuItem)
                {
                    // The variant is keyed by this exact image instance, which is the one
                    // IconToolStripRenderer later receives as e.Image. Once a replaced image is
                    // collected, its entry goes with it.
                    DisabledVariants.AddOrUpdate(image, IconRenderer.Render(key, devicePx, IconPalette.Disabled));
                    EnsureToolStripRenderer();
                    if (menuItem.Owner is ToolStripDropDown dropDown)
                    {
                        // Laying out again on Opening means the drop-down measures its items with
                        // their current images before it shows.
                        RelayoutOnOpening(dropDown);
                    }
                }
                SetImage(target, image);
            }
        }

        // ------------------------------------------------------------------

        private static void RelayoutOnOpening(ToolStripDropDown dropDown)
        {
            if (RelayoutHooked.TryGetValue(dropDown, out _))
            {
                return;
            }
            // The table is used as a set. The stored value is only a marker.
            RelayoutHooked.Add(dropDown, string.Empty);
            dropDown.Opening += (sender, _) => ((ToolStripDropDown)sender).PerformLayout();
        }

        // Walks from a drop-down up through its owner items to the strip at the top.
        private static ToolStrip RootStrip(ToolStrip owner)
        {
            // The walk stops at a strip that is not a drop-down, or at a drop-down with no owner
            // item.
            while (owner is ToolStripDropDown dropDown && dropDown.OwnerItem?.Owner is { } parent)
            {
                owner = parent;
            }
            return owner;
        }

        private void OnDpiChanged(object sender, EventArgs e)
        {
            Apply();
        }

        // ------------------------------------------------------------------
        // Events
        // ------------------------------------------------------------------

        /// <summary>
        /// The device-pixel size to render the icon of <paramref name="target"/> at.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// The target is neither a <see cref="Control"/> nor a <see cref="ToolStripItem"/>.
        /// </exception>
        private int DevicePxFor(Component target)
        {
            if (target is ToolStripItem item)
            {
                // ImageScalingSize is already device px.
                var strip = RootStrip(item.Owner);
                // An item with no owning strip falls back to 16 x 16 device px.
                var sizeOfOneDevicePx = strip?.ImageScalingSize ?? new Size(16, 16);
                return Math.Max(1, Math.Min(sizeOfOneDevicePx.Width, sizeOfOneDevicePx.Height));
            }
            if (target is Control control)
            {
                // One Math.Min on DEVICE px before converting to logical px.
                var client = control.ClientSize;
                var padding = control.Padding;
                // Padding larger than the client area makes this negative, which also lands on the
                // smallest rung.
                var availableDevicePx = Math.Min(client.Width - padding.Horizontal, client.Height - padding.Vertical);
                var dpi = DeviceDpi(control);
                // The control's own Padding is the only margin. A transient 0x0 layout lands on the smallest ladder size.
                var availableLogicalPx = (int)Math.Floor(availableDevicePx * 96.0 / dpi);
                return ToDevicePx(LadderSize(availableLogicalPx), dpi);
            }
            throw new ArgumentException(target.GetType().FullName + " is neither a Control nor a ToolStripItem, so Bind cannot work out what size to render its icon at.", nameof(target));
        }
    }
}
