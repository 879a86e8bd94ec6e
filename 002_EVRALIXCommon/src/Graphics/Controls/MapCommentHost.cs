using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using OpenTK.Mathematics;

using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Layers.Overlays;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Styles;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;

namespace EVRALIX.Common.Graphics.Controls;

/// <summary>Map comment decoration owned by <see cref="MapDrawPanel"/>.
///
/// A live collection of <see cref="MapComment"/>s. Each comment has its own
/// <see cref="TextBoxOverlay"/> in the map panel's overlay stack.</summary>
public sealed class MapCommentHost : IDisposable
{
    const string SectionSuffix = ".Comments";

    readonly Control _surface;       // the map panel: point space + invalidation
    readonly IWin32Window _dialogOwner;
    readonly List<MapComment> _comments = new();
    readonly Dictionary<MapComment, TextBoxOverlay> _overlays = new();
    OverlayCollection? _stack;
    int _nextId;

    public MapCommentHost(Control surface, IWin32Window dialogOwner)
    {
        _surface = surface ?? throw new ArgumentNullException(nameof(surface));
        _dialogOwner = dialogOwner;
    }

    public IReadOnlyList<MapComment> Comments => _comments;

    // The overlay viewport is the panel's client area, at least 1x1.
    int VpW => Math.Max(_surface.ClientSize.Width, 1);
    /// <summary>
    /// The 1px floor keeps a zero-sized panel from giving a zero viewport to placement math.
    /// </summary>
    int VpH => Math.Max(_surface.ClientSize.Height, 1);

    /// <summary>Binds the panel's overlay stack and adds the comments loaded so far.</summary>
    public void Attach(OverlayCollection? overlays)
    {
        // Only the first non-null stack binds; later calls are ignored.
        if (_stack != null || overlays == null) return;
        _stack = overlays;
        foreach (var comment in _comments)
            _stack.Add(_overlays[comment]);
    }

    /// <summary>True if <paramref name="overlay"/> is one of this host's comment overlays.</summary>
    public bool Owns(Overlay overlay) => overlay is TextBoxOverlay t && _overlays.ContainsValue(t);

    MapComment? CommentOf(Overlay overlay)
        => _overlays.FirstOrDefault(p => p.Value == overlay).Key;

    void AddComment(MapComment comment, OverlayPlacement? placement)
    {
        // Ids only grow and are never reset by Clear, so a removed comment's id is never reused.
        comment.Id = ++_nextId;
        var overlay = new TextBoxOverlay
        {
            Draggable = true,
            Placement = placement ?? DefaultPlacement(_comments.Count)
        };
        _comments.Add(comment);
        _overlays[comment] = overlay;
        // Content and style are pushed before the overlay joins the stack, so it is never drawn
        // blank.
        Push(comment);
        _stack?.Add(overlay);
    }

    /// <summary>Comments loaded without saved control geometry go on a staircase
    /// from the panel's top-left, 24px per step over ten steps.</summary>
    internal static OverlayPlacement DefaultPlacement(int index)
    {
        // Index 12 gives 12 % 10 = 2, an inset of 48px; index 9 gives the deepest step, 216px.
        var inset = 24 * (index % 10);
        return OverlayPlacement.At(OverlayAnchor.TopLeft, inset, inset);
    }

    void RemoveComment(MapComment comment)
    {
        // A comment without an overlay is still dropped from the list.
        if (_overlays.TryGetValue(comment, out var overlay))
        {
            _stack?.Remove(overlay);
            _overlays.Remove(comment);
        }
        _comments.Remove(comment);
    }

    void Clear()
    {
        // Iterates a copy because RemoveComment shrinks _comments.
        foreach (var comment in _comments.ToList())
            RemoveComment(comment);
    }

    /// <summary>Pushes the comment's content and style onto its overlay; geometry is not
    /// touched, so a manually moved comment keeps its spot.</summary>
    void Push(MapComment comment)
    {
        var o = _overlays[comment];
        o.Text = comment.Text ?? "";
        o.Visible = comment.Visible;
        o.Style = ToTextStyle(comment);
    }

    /// <summary>The comment's style as the overlay's TextStyle: font + face color, the
    /// backdrop fill only when FillBG, a black box outline only when Border.</summary>
    public static TextStyle ToTextStyle(MapComment comment)
    {
        var style = MapLayerBridge.ToTextStyle(comment.Font, comment.TextColor);
        style = style with { Align = TextAlign.TopLeft };
        // The backdrop is always opaque whatever alpha BgColor carries; without FillBG the style
        // gets default(Color).
        style = style with { BackgroundColor = comment.FillBG ? Color.FromArgb(255, comment.BgColor) : default };
        style = style with { BoxPen = comment.Border ? new PenStyle(Color.Black, 1f) : null };
        return style;
    }

    /// <summary>Reconciles the collection with the dialog's list, matching by
    /// <see cref="MapComment.Id"/> so each comment keeps its position across rebuilds.
    /// New comments (Id 0) get a fresh id and land on the default staircase.</summary>
    void Apply(IReadOnlyList<MapComment> edited)
    {
        // Ids not in the edited list belong to comments deleted in the dialog; they lose their
        // overlays before the list is rebuilt.
        var keep = new HashSet<int>(edited.Where(c => c.Id != 0).Select(c => c.Id));
        foreach (var comment in _comments.Where(c => !keep.Contains(c.Id)).ToList())
            RemoveComment(comment);

        var next = new List<MapComment>();
        foreach (var c in edited)
        {
            // Id 0 never matches because assigned ids start at 1, so a zero always takes the fresh
            // branch.
            var existing = c.Id == 0 ? null : _comments.FirstOrDefault(x => x.Id == c.Id);
            if (existing == null)
            {
                var fresh = c.Clone();
                AddComment(fresh, null);
                // Writing the id back is what makes a second Apply of the same list (Apply button,
                // then OK) update this comment instead of adding a duplicate.
                c.Id = fresh.Id;        // the dialog's copy now matches the collection
                next.Add(fresh);
                continue;
            }

            existing.Title = c.Title;
            existing.Text = c.Text;
            existing.Font = c.Font;
            existing.TextColor = c.TextColor;
            existing.BgColor = c.BgColor;
            existing.FillBG = c.FillBG;
            existing.Border = c.Border;
            existing.Visible = c.Visible;
            Push(existing);
            next.Add(existing);
        }

        _comments.Clear();
        _comments.AddRange(next);

        // Re-stack so the overlay order matches the list order (removed comments
        // drop their overlays entirely, so only these survive).
        if (_stack != null)
            foreach (var comment in next)
            {
                // Removing and re-adding moves each overlay to the end, so after the loop the
                // stack's tail follows list order.
                _stack.Remove(_overlays[comment]);
                _stack.Add(_overlays[comment]);
            }

        _surface.Invalidate();
    }

    public void ShowDialog(MapComment? select = null)
    {
        // The dialog edits clones, so live comments change only through Apply.
        using var dlg = new frmMapComments(
            _comments.Select(c => c.Clone()).ToList(), select?.Id ?? 0);
        dlg.Applied += (_, _) => Apply(dlg.Comments);      // Apply: rebuild overlays now
        if (dlg.ShowDialog(_dialogOwner) == DialogResult.OK)
            Apply(dlg.Comments);
    }

    /// <summary>Tools+Comment: drops a new comment at the clicked point, selected
    /// in the dialog. Cancel restores the pre-add list so neither a blank nor a rejected
    /// edit lands; Apply builds its overlay immediately.</summary>
    public void AddAt(Point surfacePoint)
    {
        // The comment is added before the dialog opens so the dialog's list includes it and can
        // preselect it by id.
        var comment = new MapComment { Title = NextTitle() };
        comment.Text = comment.Title;
        AddComment(comment, OverlayPlacement.At(OverlayAnchor.TopLeft, surfacePoint.X, surfacePoint.Y));
        _surface.Invalidate();
        using var dlg = new frmMapComments(
            _comments.Select(c => c.Clone()).ToList(), comment.Id);
        // Once Apply has run, the new comment belongs to the collection; a later Cancel must not
        // remove it.
        bool applied = false;
        dlg.Applied += (_, _) => { Apply(dlg.Comments); applied = true; };  // Apply: rebuild overlays now
        if (dlg.ShowDialog(_dialogOwner) == DialogResult.OK)
            Apply(dlg.Comments);
        else if (!applied)
        {
            RemoveComment(comment);
            _surface.Invalidate();
        }
    }

    string NextTitle()
    {
        // With three comments and Comment_4 taken, this returns Comment_5.
        int n = _comments.Count + 1;
        while (true)
        {
            var title = $"Comment_{n}";
            if (!_comments.Exists(c => c.Title == title)) return title;
            n++;
        }
    }

    /// <summary>Right-click on a comment: Edit / Hide / Delete. Returns false if the
    /// point is not on this host's comment overlay.</summary>
    public bool TryShowMenu(Overlay overlay, Point surfacePoint)
    {
        var comment = CommentOf(overlay);
        if (comment == null) return false;

        var menu = new ContextMenuStrip();
        menu.Items.Add(new ToolStripMenuItem("Edit Comment...", null, (_, _) => ShowDialog(comment)));
        menu.Items.Add(new ToolStripMenuItem("Hide Comment", null, (_, _) =>
        {
            comment.Visible = false;
            Push(comment);
            _surface.Invalidate();
        })
        {
            ToolTipText = "Show it again from Window Controls or the Comments dialog."
        });
        menu.Items.Add(new ToolStripMenuItem("Delete Comment", null, (_, _) =>
        {
            RemoveComment(comment);
            _surface.Invalidate();
        }));
        // ContextMenuStrip.Dispose disposes the items(!), and the Closed handler is still
        // on its stack while it runs—so dispose on the idle loop, after the handler
        // unwinds.
        menu.Closed += (_, _) => _surface.BeginInvoke((Action)menu.Dispose);
        menu.Show(_surface.PointToScreen(surfacePoint));
        return true;
    }

    /// <summary>One checkbox row per comment, labeled by its title. Checking a box
    /// restores a hidden comment; the dialog (Edit) can show it directly too.</summary>
    public IEnumerable<frmWinCtrl.OverlayRow> OverlayRows()
    {
        // Rows hold a snapshot; a comment deleted later still has a row, so the setter checks for
        // its overlay before pushing.
        foreach (var comment in _comments.ToList())
        {
            yield return new frmWinCtrl.OverlayRow(
                $"Comment: {comment.Title}",
                () => comment.Visible,
                v =>
                {
                    comment.Visible = v;
                    if (_overlays.ContainsKey(comment))
                        Push(comment);
                    _surface.Invalidate();
                });
        }
    }

    /// <summary>MainIni section "{section}.Comments": Count plus, per comment,
    /// its fields and its control geometry under the key Comment_N.</summary>
    public void WriteIniFile(StreamWriter fo, string section)
    {
        fo.WriteLine("[{0}]", section + SectionSuffix);
        fo.WriteLine("Count={0}", _comments.Count);
        // Keys number the list order from 1, matching the 1..Count loop in ReadIniFile.
        for (int i = 0; i < _comments.Count; i++)
        {
            var comment = _comments[i];
            var key = string.Format("Comment_{0}", i + 1);
            comment.WriteIniFile(fo, key);
            var o = _overlays[comment];
            // Geometry is saved relative to the current viewport size.
            OverlayIniSerializer.WriteControl(fo, key, o, VpW, VpH, o.MeasuredSize);
        }
    }

    /// <summary>Restores comments from this host's section. Without a saved Count,
    /// Add leaves the collection untouched (<paramref name="replace"/> false);
    /// otherwise the collection is cleared and replaced.</summary>
    public void ReadIniFile(IniFile fi, string section, bool replace)
    {
        var sect = section + SectionSuffix;
        // -1 marks a missing Count; with replace set, Clear still runs and the loop is skipped,
        // leaving no comments.
        int count = fi.ReadInteger(sect, "Count", -1);
        if (count < 0 && !replace) return;
        Clear();
        for (int index = 1; index <= count; index++)
        {
            var key = string.Format("Comment_{0}", index);
            var comment = MapComment.ReadIniFile(fi, sect, key);
            OverlayPlacement? placement = null;
            // Without saved geometry the placement stays null and the comment goes on the
            // staircase.
            if (OverlayIniSerializer.TryReadControl(fi, sect, key + ".CTL", out _, out var rect))
                placement = OverlayPlacement.FromRect(VpW, VpH, new Vector2d(rect.Left, rect.Top),
                                                      new Vector2d(Math.Max(rect.Width, 1), Math.Max(rect.Height, 1)));
            AddComment(comment, placement);
        }
        _surface.Invalidate();
    }

    public void Dispose()
    {
        if (_stack != null)
            foreach (var overlay in _overlays.Values)
                _stack.Remove(overlay);
        // With the stack cleared, later adds and removes no longer reach the panel.
        _stack = null;
    }
}

/// <summary>
/// Init-only inputs for overlay decorations; ScaleBarRowName is the only one with a default.
/// </summary>
public sealed class OverlayDecorationSeams
{
    public System.Windows.Forms.IWin32Window? DialogOwner { get; init; }
    public IOverlayLegend? Legend { get; init; }
    public System.Action? OpenLegendMenu { get; init; }
    /// <summary>Bottom-left strip room; only consumed when <see cref="Legend"/> is set.</summary>
    public System.Func<OverlayPlacement>? DefaultLegendPlacement { get; init; }
    public System.Func<NorthArrowRasterKey, System.Drawing.Bitmap>? RenderCompass { get; init; }
    public bool ScaleBarInitiallyVisible { get; init; }
    public System.Action<bool>? LegendVisibleChanged { get; init; }
    public string ScaleBarRowName { get; init; } = "Scale Bar";
}
