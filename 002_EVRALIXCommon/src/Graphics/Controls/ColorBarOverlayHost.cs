/*
 * Shows ColorBar controls as draggable image overlays on the main GL view instead of as child
 * controls. One Entry per bar ties it to its overlay, its last raster key, its tick handler and
 * its last color range. TryHost or Adopt registers a bar, and each bar tick only invalidates the
 * GL control. Sync and overlay resize requests go through SyncBar, which copies visibility,
 * refreshes tick marks when the ramp range changes, and re-renders the bitmap only when content
 * version or size changes. Unhost detaches a bar by dropping both its tick subscription and its
 * overlay.
 */
using System.Drawing;
using System.Drawing.Imaging;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Layers.Overlays;
using EVRALIX.Visualization.Overlays;
using OpenTK.Mathematics;

namespace EVRALIX.Common.Graphics.Controls;

/// <summary>
/// 把 ColorBar 挂到主视图 OverlayCollection 上。
/// overlay 的 UserData 指向 ColorBar，GL 的右键菜单和 frmWinCtrl 的覆盖物列表
/// 都经由 UserData 反查到它。
///
/// 与地图图层不同，彩条跟随 Tick 事件刷新：tick 包含渲染版本，
/// 因此旧 WinForms ColorBar 内部绘制内容也能自动刷新。
/// Raster 大小与显示大小始终同步：缩放时重新栅格化到新尺寸，
/// 避免图像按 viewport 像素被放大后变糊。
/// </summary>
public sealed class ColorBarOverlayHost : IColorBarHost
{
    /// <summary>
    /// 与 ColorBar.MIN_BAR_LENGTH 保持一致。
    /// </summary>
    private const int MIN_BAR_LENGTH = 100;

    private readonly Control _glControl;
    private readonly OverlayCollection _overlays;
    /// <summary>
    /// Keyed by bar instance, so a bar has at most one entry and one overlay; TryHost and Adopt
    /// both check this before adding.
    /// </summary>
    private readonly Dictionary<ColorBar, Entry> _bars = new();

    public ColorBarOverlayHost(Control glControl, OverlayCollection overlays)
    {
        _glControl = glControl;
        _overlays = overlays;
    }

    /// <summary>
    /// Clamped to at least 1 so a zero-sized control still gives a usable viewport for placement
    /// and for the resize upper bound.
    /// </summary>
    private int VpW => Math.Max(_glControl.ClientSize.Width, 1);

    private int VpH => Math.Max(_glControl.ClientSize.Height, 1);

    /// <summary>
    /// overlay 显示大小始终等于 ColorBar 的屏幕尺寸，
    /// 这样虚拟屏幕坐标与 WinForms 逻辑像素一致，放置逻辑保持简单。
    /// </summary>
    private static Vector2d ContentSize(ColorBar bar)
        => new(Math.Max(1, bar.Width), Math.Max(1, bar.Height));

    /// <summary>
    /// 把 bar 挂进主视图——它原本就以主视图 gl 控件为 Parent，这里仅登记并取代
    /// 原地图栅格层“正在使用的”bar 槽位，让地图工具栏的 toggle 走同一路径。
    /// </summary>
    public bool TryHost(ColorBar bar, Control parent)
    {
        // Only bars parented to this host's GL control are accepted; hosting the same bar again
        // reports success without adding a second overlay.
        if (bar is null || parent != _glControl) return false;
        if (_bars.ContainsKey(bar)) return true;

        // The overlay starts without an image; the first SyncBar renders one because Image is
        // still null.
        var overlay = new ImageOverlay
        {
            Draggable = true,
            Visible = bar.Visible,
            Placement = OverlayPlacement.At(OverlayAnchor.BottomRight, 10, 10),
            DisplaySize = ContentSize(bar)
        };
        var entry = new Entry { Overlay = overlay };
        overlay.ResizableEdges = ResizableEdges(bar);
        overlay.ResizeRequested += (_, e) => ResizeBar(bar, entry, e.Size);
        // The handler is stored in the entry so Unhost can unsubscribe the same delegate instance.
        bar.TickUpdate += entry.TickHandler = (_, _) => _glControl.Invalidate();

        _bars[bar] = entry;
        _overlays.Add(overlay);
        _glControl.Invalidate();
        return true;
    }

    /// <summary>
    /// 把原地图栅格层的 bar 挂到主视图上（取代它）。
    /// </summary>
    public bool Adopt(ColorBar bar)
    {
        if (bar is null || _bars.ContainsKey(bar)) return false;
        if (bar.Parent != _glControl) return false;

        // Position and size are read before TryHost runs and before Parent is cleared, so the
        // overlay starts where the control was; FromRect turns them into a placement relative to
        // the current viewport.
        var topLeft = new Vector2d(bar.Left, bar.Top);
        var size = ContentSize(bar);

        if (!TryHost(bar, bar.Parent)) return false;
        _bars[bar].Overlay.Placement = OverlayPlacement.FromRect(VpW, VpH, topLeft, size);
        // With the control detached, the overlay is what shows the bar from now on.
        bar.Parent = null;
        return true;
    }

    /// <summary>
    /// 释放主视图托管，连同 overlay 一起从集合中移除。
    /// </summary>
    public void Unhost(ColorBar bar)
    {
        if (bar is null || !_bars.TryGetValue(bar, out var entry)) return;
        bar.TickUpdate -= entry.TickHandler;
        _overlays.Remove(entry.Overlay);
        _bars.Remove(bar);
        _glControl.Invalidate();
    }

    /// <summary>
    /// overlays.Enabled 切换时上层调用，让控件显隐与 overlay 同步一次。
    /// </summary>
    public void Sync()
    {
        if (_bars.Count == 0) return;
        foreach (var (bar, entry) in _bars)
            SyncBar(bar, entry);
    }

    private static void SyncBar(ColorBar bar, Entry entry)
    {
        var overlay = entry.Overlay;
        overlay.Visible = bar.Visible;
        overlay.ResizableEdges = ResizableEdges(bar);

        // A hidden bar keeps its old image and key, so it re-renders when shown only if content or
        // size changed meanwhile.
        if (!bar.Visible) return;

        // 色标范围变化时通知 ColorBar 按新范围更新刻度。
        var limits = bar.ColorRamp is { } ramp ? ((float, float)?)(ramp.MinValue, ramp.MaxValue) : null;
        // Nothing happens on the first sync or while the ramp is missing: both ranges must exist
        // and differ, e.g. (0, 10) followed by (0, 20) triggers an update.
        if (limits is { } cur && entry.Limits is { } prev && prev != cur)
            bar.UpdateColorBar(false);
        entry.Limits = limits;

        var key = new ColorBarRasterKey(
            bar.ContentVersion,
            bar.Width,
            bar.Height);

        // Rendering is skipped when an image exists and version, width and height all equal the
        // last rendered key.
        if (overlay.Image is not null
            && !ColorBarRaster.ShouldRerasterize(entry.Key, key))
            return;

        entry.Key = key;
        // The using disposes the GDI bitmap when the method ends, after conversion to the
        // overlay's buffer.
        using var bitmap = ColorBarRaster.Render(bar);
        overlay.Image = MapLayerBridge.ToImageBuffer(bitmap);
        // 显示大小跟随 ColorBar 自身的尺寸。
        overlay.DisplaySize = ContentSize(bar);
    }

    /// <summary>
    /// 映射 ColorBarStyle：Horizontal 长度沿 X，其它沿 Y。
    /// </summary>
    private static OverlayResizeEdges ResizableEdges(ColorBar bar)
        => bar.Style == ColorBarStyle.Horizontal
            ? OverlayResizeEdges.Right
            : OverlayResizeEdges.Bottom;

    /// <summary>
    /// 把 overlay 尺寸反馈给 Bar：沿长度方向设 Bar.Width/Height（带最小长度约束），
    /// 再走 SyncBar 重新栅格化，并使 DisplaySize 与 Bar 尺寸一致。
    /// </summary>
    private void ResizeBar(ColorBar bar, Entry entry, Vector2d size)
    {
        // Only the length axis follows the drag. The upper bound is raised to MIN_BAR_LENGTH so
        // Clamp never gets min above max: in an 800-pixel viewport, 50.4 gives 100 and 1200 gives
        // 800, and a 60-pixel viewport always gives 100.
        if (bar.Style == ColorBarStyle.Horizontal)
            bar.Width = Math.Clamp((int)Math.Round(size.X), MIN_BAR_LENGTH, Math.Max(VpW, MIN_BAR_LENGTH));
        else
            bar.Height = Math.Clamp((int)Math.Round(size.Y), MIN_BAR_LENGTH, Math.Max(VpH, MIN_BAR_LENGTH));
        SyncBar(bar, entry);
    }

    /// <summary>
    /// GL 右键菜单命中时调用；overlay 不归本 host 管返回 false 交给下一个。
    /// </summary>
    public bool TryShowMenu(Overlay overlay, Point screenLocation)
    {
        // Overlays are matched by reference, and the menu is shown for the first match only.
        foreach (var (bar, entry) in _bars)
        {
            if (entry.Overlay == overlay)
            {
                bar.ShowContextMenuAt(screenLocation);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// frmWinCtrl 覆盖物区块的数据源，每项显示 bar 的 Text 名称。
    /// </summary>
    public IEnumerable<frmWinCtrl.OverlayRow> GetOverlayRows()
    {
        foreach (var (bar, entry) in _bars)
        {
            string name = string.IsNullOrEmpty(bar.Text) ? "Color Bar" : $"Color Bar - {bar.Text}";
            // Rows are produced lazily. Each setter updates bar and overlay visibility together
            // and repaints, so the two stay in step.
            yield return new frmWinCtrl.OverlayRow(
                name,
                () => entry.Overlay.Visible,
                v => { bar.Visible = v; entry.Overlay.Visible = v; _glControl.Invalidate(); });
        }
    }

    /// <summary>
    /// 把 overlay 的显隐与位置写入设置文件。
    /// </summary>
    public bool TryWriteControl(StreamWriter fo, string prefix, ColorBar bar)
    {
        // Returns false for a bar this host does not manage, so the caller knows nothing was
        // written.
        if (!_bars.TryGetValue(bar, out var entry)) return false;
        OverlayIniSerializer.WriteControl(fo, prefix, entry.Overlay, VpW, VpH, ContentSize(bar));
        return true;
    }

    public bool TryWriteControl(IniFile fi, string section, string key, ColorBar bar)
    {
        if (!_bars.TryGetValue(bar, out var entry)) return false;
        OverlayIniSerializer.WriteControl(fi, section, key, entry.Overlay, VpW, VpH, ContentSize(bar));
        return true;
    }

    public bool TryReadControl(IniFile fi, ColorBar bar, string section, string key)
    {
        if (!_bars.TryGetValue(bar, out var entry)) return false;
        // Returns true for any hosted bar even when no saved values were read, leaving visibility
        // and placement unchanged.
        if (OverlayIniSerializer.TryReadControl(fi, section, key, VpW, VpH,
                                                out bool visible,
                                                out var placement,
                                                out _))
        {
            entry.Overlay.Visible = visible;
            entry.Overlay.Placement = placement;
            bar.Visible = visible;
            // Clearing the key makes the next SyncBar render again.
            entry.Key = null;
        }
        return true;
    }

    /// <summary>
    /// Overlay and TickHandler are set in TryHost right after creation; Key stays null until the
    /// first render.
    /// </summary>
    private sealed class Entry
    {
        public ImageOverlay Overlay = null!;
        public ColorBarRasterKey? Key;
        public EventHandler TickHandler = null!;
        public (float min, float max)? Limits; // 上次的色标范围，用于检测变化
    }
}
