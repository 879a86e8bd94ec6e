using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics
{
  // Color selection component built on the native ColorDialog: the current color is preselected, the dialog
  // opens expanded, its custom-color row offers recently picked colors and a grey ramp, and recently picked
  // colors persist through the shared Common setting store.
  public static class ColorPicker
  {
    // Recent colors persist across dialogs and applications via the shared Common setting store.
    private const int RecentSlots = 8;
    /// <summary>
    /// Changing this key orphans every stored recent list. LoadRecent reads the value and every
    /// confirmed pick rewrites it.
    /// </summary>
    private const string RecentSettingKey = "ColorPicker_Recent";
    /// <summary>
    /// Null until the first read through Recent loads it. All callers of this static class share
    /// it.
    /// </summary>
    private static List<Color> t_recent;

    // Prompts for a color, preselecting <paramref name="current"/>. Applications call this wherever they let
    // the user change a color; the swatch overload below uses it as well, so every color entry point
    // behaves identically.
    public static bool TryPick( IWin32Window owner, Color current, out Color picked )
    {
      // An out parameter must be set on every path. On cancel it stays the caller's current color.
      picked = current;
      using (ColorDialog dialog = new ColorDialog())
      {
        dialog.Color = current;
        dialog.AnyColor = true;
        dialog.FullOpen = true; // start expanded so the custom-color palette and Define custom are visible
        dialog.CustomColors = BuildCustomColors();
        bool ok = (owner != null) ? dialog.ShowDialog(owner) == DialogResult.OK : dialog.ShowDialog() == DialogResult.OK;
        if (!ok)
          return false;
        picked = dialog.Color;
      }
      // Only a confirmed pick is remembered, and only after the dialog has been disposed.
      Remember(picked);
      return true;
    }

    // Control-first entry point for the common swatch UI: the control's BackColor is the current color and
    // receives the picked one. Greys and recent colors live in the dialog's custom-color row.
    public static bool TryPick( IWin32Window owner, Control swatch )
    {
      if (swatch == null)
        throw new ArgumentNullException(nameof(swatch));
      if (!TryPick(owner, swatch.BackColor, out Color picked))
        return false;
      swatch.BackColor = picked;
      return true;
    }

    // The dialog's custom-color row doubles as the palette strip: recently used colors first (white fills
    // unused slots), then a neutral grey ramp.
    private static readonly int[] GreyLevels = { 32, 64, 96, 128, 160, 192, 216, 240 };

    private static int[] BuildCustomColors()
    {
      // RecentSlots * 2 = 16 slots. The grey loop writes from index RecentSlots, so GreyLevels
      // must not hold more than RecentSlots entries.
      int[] slots = new int[RecentSlots * 2];
      List<Color> recent = Recent;
      for (int i = 0; i < RecentSlots; i++)
        slots[i] = (i < recent.Count) ? ToColorRef(recent[i]) : ToColorRef(Color.White);
      for (int i = 0; i < GreyLevels.Length; i++)
      {
        int level = GreyLevels[i];
        // Equal R, G and B in COLORREF order, e.g. level 128 gives 0x808080.
        slots[RecentSlots + i] = level | (level << 8) | (level << 16);
      }
      return slots;
    }

    private static List<Color> Recent
    {
      get { return t_recent ?? (t_recent = LoadRecent()); }
    }

    // Recent colors are persisted rather than kept as transient UI state, so the list is shared by every
    // application and survives restarts. Format: "RRGGBB" tokens joined by commas, most recent first.

    private static void Remember( Color color )
    {
      // Alpha is forced to 255 so a translucent pick and its opaque form count as one entry. The
      // saved "RRGGBB" format has no alpha.
      Color opaque = Color.FromArgb(255, color);
      List<Color> recent = Recent;
      // Removing before inserting moves a re-picked color to the front instead of duplicating it.
      recent.RemoveAll(c => c.ToArgb() == opaque.ToArgb());
      recent.Insert(0, opaque);
      // Keeps at most RecentSlots entries, so a ninth distinct color drops the oldest.
      if (recent.Count > RecentSlots)
        recent.RemoveRange(RecentSlots, recent.Count - RecentSlots);
      SaveRecent(recent);
    }

    private static List<Color> LoadRecent()
    {
      List<Color> recent = new List<Color>();
      string value = CommonLib.GetSetting(RecentSettingKey, string.Empty);
      if (string.IsNullOrWhiteSpace(value))
        return recent;
      foreach (string token in value.Split(','))
      {
        string hex = token.Trim();
        // A malformed token is skipped instead of discarding the whole list. Exactly six hex
        // digits are accepted, so an eight-digit ARGB token is rejected.
        if (hex.Length != 6 || !int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int rgb))
          continue;
        recent.Add(Color.FromArgb(255, (rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF));
        // A stored list longer than RecentSlots is truncated on load.
        if (recent.Count >= RecentSlots)
          break;
      }
      return recent;
    }

    private static void SaveRecent( List<Color> recent )
    {
      string[] tokens = new string[recent.Count];
      for (int i = 0; i < recent.Count; i++)
        tokens[i] = string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}", recent[i].R, recent[i].G, recent[i].B);
      CommonLib.SaveSetting(RecentSettingKey, string.Join(",", tokens));
    }

    // COLORREF integers are 0x00BBGGRR.
    private static int ToColorRef( Color color )
    {
      // E.g. R=0x12, G=0x34, B=0x56 gives 0x563412.
      return color.R | (color.G << 8) | (color.B << 16);
    }
  }
}
