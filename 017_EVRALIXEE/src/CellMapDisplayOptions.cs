/*
 * Holds one set of plan-view display settings for the cell map and moves them between three
 * places: the public fields, a CellMap layer and one section of an ini file. ApplyTo copies the
 * fill colours, the outline colour and width, the label font and flag, and the sub-domain ramp and
 * colouring rule onto a layer, then asks it to redraw. WriteIniFile emits every field as key=value
 * lines under a section header, and ReadIniFile reads the same keys back, so the key names in the
 * two methods must match. Pens are stored as a width and a colour, symbols as a colour and a size,
 * and the font as its name, size and four style flags.
 */
namespace EVRALIX.EE
{
    using System;
    using System.Drawing;
    using System.IO;

    using EVRALIX.Common.Graphics;
    using EVRALIX.Common.SystemHelpers;
    using EVRALIX.Common.ViewLayers;
    using EVRALIX.EFDC;
    using EVRALIX.Visualization.Input;
    using EVRALIX.Visualization.Styles;

    /// <summary>
    /// Per-layer appearance and visibility for the <see cref="CellMap"/> plan view: grid lines, the
    /// cell fills (active / inactive / sliver / showcell), cell outlines, block shading, sub-domain
    /// boundaries, the cut lines, the grip and seed markers and the labels. One instance is the
    /// application <see cref="Session"/> default. The whole object persists as one named section
    /// of the ini file (<see cref="WriteIniFile"/> / <see cref="ReadIniFile"/>). Values are applied
    /// to a <see cref="CellMap"/> with <see cref="ApplyTo"/>.
    /// </summary>
    internal sealed class CellMapDisplayOptions
    {
        /// <summary>
        /// The application default, persisted as one named ini section.
        /// </summary>
        public static CellMapDisplayOptions Session { get; } = new CellMapDisplayOptions();

        public bool ShowGridLines = true;
        public bool ShowCellOutlines = true;
        public bool ShowConnections = true;
        public bool ShowBlocks = true;
        /// <summary>
        /// Unlike the other visibility flags this one has no initializer, so it starts as false.
        /// </summary>
        public bool ShowSubDomains;
        public bool ShowLabels = true;

        /// <summary>
        /// The four fill colours start from the CellMap defaults and are replaced by ReadIniFile
        /// when the section supplies them.
        /// </summary>
        public Color ActiveFill = CellMap.DefaultActiveCell;
        public Color InactiveFill = CellMap.DefaultInactiveCell;
        public Color SliverFill = CellMap.DefaultSliverCell;
        public Color ShowCellFill = CellMap.DefaultShowCell;
        /// <summary>
        /// Only this pen's colour and width reach the layer in ApplyTo; its dash is neither applied
        /// nor persisted.
        /// </summary>
        public PenStyle CellOutline = new PenStyle(Color.Black, 1f, LineDash.Solid);

        /// <summary>The named sub-domain colour ramp; see <see cref="SubDomainPalette"/>.</summary>
        public string SubDomainRamp = "Sub-Domain Default";

        /// <summary>
        /// Each instance builds its own font at construction, and ReadIniFile replaces it with a
        /// new Font built from the stored name, size and style.
        /// </summary>
        public Font LabelFont = CellMapAxisLabels.CreateFont();

        /// <summary>The per-cell sub-domain colouring rule: how each sub-domain's colour
        /// is derived.</summary>
        public SubDomainColorBy SubDomainColorBy = default;

        /// <summary>
        /// Every pen below is persisted as a Width key and a Color key under its field name, and
        /// ReadIniFile rebuilds each one as a solid pen, so a dash set here does not survive a save
        /// and reload.
        /// </summary>
        public PenStyle GridLine = new PenStyle(Color.Silver, 1f, LineDash.Solid);
        public PenStyle ConnectionNS = new PenStyle(Color.Blue, 1.5f, LineDash.Solid);
        public PenStyle ConnectionEW = new PenStyle(Color.Green, 1.5f, LineDash.Solid);
        public PenStyle Block = new PenStyle(Color.Magenta, 1f, LineDash.Solid);
        public PenStyle SelectedBlock = new PenStyle(Color.Red, 2f, LineDash.Solid);
        public PenStyle SubDomain = new PenStyle(Color.Black, 2f, LineDash.Solid);
        public PenStyle SelectedSubDomain = new PenStyle(Color.Red, 2f, LineDash.Solid);
        public PenStyle SelectedCell = new PenStyle(Color.Red, 2f, LineDash.Solid);
        /// <summary>
        /// Symbols persist only their colour and size; ReadIniFile copies the shape set here from
        /// the current value.
        /// </summary>
        public SymbolStyle Grip = new SymbolStyle(Color.Black, 6f, SymbolShape.Square);
        public PenStyle CutLine = new PenStyle(Color.Red, 2f, LineDash.Solid);
        public PenStyle SelectedCutLine = new PenStyle(Color.Cyan, 3f, LineDash.Solid);
        public SymbolStyle Seed = new SymbolStyle(Color.Black, 8f, SymbolShape.Cross);

        /// <summary>Push every setting into the <see cref="CellMap"/> layer, then redraw it.</summary>
        public void ApplyTo(CellMap layer)
        {
            // A null layer is ignored rather than raising an error.
            if (layer == null) { return; }

            layer.ActiveCell = ActiveFill;
            layer.InactiveCell = InactiveFill;
            layer.SliverCell = SliverFill;
            layer.ShowCell = ShowCellFill;
            // The layer's existing LineStyle is modified in place, so it keeps whatever dash it
            // already has.
            layer.LineStyle.Color = CellOutline.Color;
            layer.LineStyle.Width = CellOutline.Width;
            layer.LabelFont = LabelFont;
            layer.IsLabeled = ShowLabels;
            layer.SubDomainRamp = SubDomainRamp;
            layer.SubDomainColorBy = SubDomainColorBy;

            // Redrawing after all the assignments lets the layer paint once with the full new set
            // of values.
            layer.ReDraw();
        }

        // ---- ini persistence -------------------------------------------------
        // The whole object is one ini section.

        public void WriteIniFile(StreamWriter fo, string section)
        {
            // The header uses the caller's section name, which must be the same name later passed
            // to ReadIniFile.
            fo.WriteLine("[{0}]", section);
            // Booleans are formatted with bool.ToString, which gives True or False.
            fo.WriteLine("ShowGridLines={0}", ShowGridLines);
            fo.WriteLine("ShowCellOutlines={0}", ShowCellOutlines);
            fo.WriteLine("ShowConnections={0}", ShowConnections);
            fo.WriteLine("ShowBlocks={0}", ShowBlocks);
            fo.WriteLine("ShowSubDomains={0}", ShowSubDomains);
            fo.WriteLine("ShowLabels={0}", ShowLabels);

            IniWriter.WriteColor(fo, "ActiveFill", ActiveFill);
            IniWriter.WriteColor(fo, "InactiveFill", InactiveFill);
            IniWriter.WriteColor(fo, "SliverFill", SliverFill);
            IniWriter.WriteColor(fo, "ShowCellFill", ShowCellFill);
            WritePen(fo, "CellOutline", CellOutline);
            fo.WriteLine("SubDomainRamp={0}", SubDomainRamp);
            // The per-cell sub-domain colouring rule.
            fo.WriteLine("SubDomainColorBy={0}", SubDomainColorBy);

            WritePen(fo, "GridLine", GridLine);
            WritePen(fo, "ConnectionNS", ConnectionNS);
            WritePen(fo, "ConnectionEW", ConnectionEW);
            WritePen(fo, "Block", Block);
            WritePen(fo, "SelectedBlock", SelectedBlock);
            WritePen(fo, "SubDomain", SubDomain);
            WritePen(fo, "SelectedSubDomain", SelectedSubDomain);
            WritePen(fo, "SelectedCell", SelectedCell);

            WritePen(fo, "CutLine", CutLine);
            WritePen(fo, "SelectedCutLine", SelectedCutLine);

            // The symbol shape is not written; only colour and size are stored, under the Grip.
            // and Seed. prefixes.
            IniWriter.WriteColor(fo, "Grip.Color", Grip.Color);
            fo.WriteLine("Grip.Size={0}", Grip.SizePx);
            IniWriter.WriteColor(fo, "Seed.Color", Seed.Color);
            fo.WriteLine("Seed.Size={0}", Seed.SizePx);

            // A null label font writes no LabelFont keys at all, so a later read falls back to the
            // current font for each of them.
            WriteFont(fo, "LabelFont", LabelFont);

            // The blank line ends the section and separates it from whatever the caller writes
            // next.
            fo.WriteLine();
        }

        /// <summary>
        /// Overwrites each field from the named section, using the field's current value as the
        /// default for most keys, so reading into Session after construction layers the file over
        /// the built-in defaults.
        /// </summary>
        public void ReadIniFile(IniFile fi, string section)
        {
            // A null reader leaves every field unchanged.
            if (fi == null) { return; }

            // Any key missing from an older ini file keeps its current value.
            ShowGridLines = fi.ReadBoolean(section, "ShowGridLines", ShowGridLines);
            ShowCellOutlines = fi.ReadBoolean(section, "ShowCellOutlines", ShowCellOutlines);
            ShowConnections = fi.ReadBoolean(section, "ShowConnections", ShowConnections);
            ShowBlocks = fi.ReadBoolean(section, "ShowBlocks", ShowBlocks);
            ShowSubDomains = fi.ReadBoolean(section, "ShowSubDomains", ShowSubDomains);
            ShowLabels = fi.ReadBoolean(section, "ShowLabels", ShowLabels);

            ActiveFill = ReadColor(fi, section, "ActiveFill", ActiveFill);
            InactiveFill = ReadColor(fi, section, "InactiveFill", InactiveFill);
            SliverFill = ReadColor(fi, section, "SliverFill", SliverFill);
            ShowCellFill = ReadColor(fi, section, "ShowCellFill", ShowCellFill);
            CellOutline = ReadPen(fi, section, "CellOutline", CellOutline);
            // Unlike the other keys, a missing ramp name reads as an empty string and goes through
            // SubDomainPalette.NameOrDefault instead of keeping the current ramp.
            SubDomainRamp = SubDomainPalette.NameOrDefault(fi.ReadString(section, "SubDomainRamp", ""));

            // A missing, misspelt or out-of-range value resets the rule to its default instead of
            // keeping the current one, and matching ignores case. Enum.TryParse also accepts a
            // number such as 42, which IsDefined then rejects unless 42 is a declared value.
            if (!Enum.TryParse(fi.ReadString(section, "SubDomainColorBy", ""), true, out SubDomainColorBy rule)
                || !Enum.IsDefined(typeof(SubDomainColorBy), rule))
            {
                rule = default;
            }
            SubDomainColorBy = rule;

            GridLine = ReadPen(fi, section, "GridLine", GridLine);
            ConnectionNS = ReadPen(fi, section, "ConnectionNS", ConnectionNS);
            ConnectionEW = ReadPen(fi, section, "ConnectionEW", ConnectionEW);
            Block = ReadPen(fi, section, "Block", Block);
            SelectedBlock = ReadPen(fi, section, "SelectedBlock", SelectedBlock);
            SubDomain = ReadPen(fi, section, "SubDomain", SubDomain);
            SelectedSubDomain = ReadPen(fi, section, "SelectedSubDomain", SelectedSubDomain);
            SelectedCell = ReadPen(fi, section, "SelectedCell", SelectedCell);
            CutLine = ReadPen(fi, section, "CutLine", CutLine);
            SelectedCutLine = ReadPen(fi, section, "SelectedCutLine", SelectedCutLine);

            // The symbol is rebuilt from the stored colour and size, and its shape is copied from
            // the current Grip because the file holds none. The size is read as a double and
            // narrowed to float, with no range check.
            Grip = new SymbolStyle(
                ReadColor(fi, section, "Grip.Color", Grip.Color),
                (float)fi.ReadDouble(section, "Grip.Size", Grip.SizePx),
                Grip.Shape);
            Seed = new SymbolStyle(
                ReadColor(fi, section, "Seed.Color", Seed.Color),
                (float)fi.ReadDouble(section, "Seed.Size", Seed.SizePx),
                Seed.Shape);

            LabelFont = ReadFont(fi, section, "LabelFont", LabelFont);
        }

        private static void WriteFont(StreamWriter fo, string prefix, Font font)
        {
            // Writing nothing for a null font lets ReadFont fall back to its own values for all
            // six keys.
            if (font == null) { return; }
            fo.WriteLine("{0}.Name={1}", prefix, font.Name);
            fo.WriteLine("{0}.Size={1}", prefix, font.Size);
            fo.WriteLine("{0}.Bold={1}", prefix, font.Bold);
            fo.WriteLine("{0}.Italic={1}", prefix, font.Italic);
            fo.WriteLine("{0}.Underline={1}", prefix, font.Underline);
            fo.WriteLine("{0}.Strikeout={1}", prefix, font.Strikeout);
        }

        private static Font ReadFont(IniFile fi, string section, string prefix, Font fallback)
        {
            // A null fallback is replaced by a fresh default font, so the fallback.Name, Size and
            // flag reads below always have an object to read.
            if (fallback == null) { fallback = CellMapAxisLabels.CreateFont(); }
            string name = fi.ReadString(section, prefix + ".Name", fallback.Name);
            float size = (float)fi.ReadDouble(section, prefix + ".Size", fallback.Size);
            // The style starts as Regular, and each stored flag that reads true adds its bit; for
            // example, Bold=True and Italic=True give Bold | Italic.
            FontStyle style = FontStyle.Regular;
            if (fi.ReadBoolean(section, prefix + ".Bold", fallback.Bold)) { style |= FontStyle.Bold; }
            if (fi.ReadBoolean(section, prefix + ".Italic", fallback.Italic)) { style |= FontStyle.Italic; }
            if (fi.ReadBoolean(section, prefix + ".Underline", fallback.Underline)) { style |= FontStyle.Underline; }
            if (fi.ReadBoolean(section, prefix + ".Strikeout", fallback.Strikeout)) { style |= FontStyle.Strikeout; }
            // A stored size of zero or less, such as Size=0, is replaced by the fallback size
            // because the Font constructor rejects sizes that are not positive.
            if (size <= 0f) { size = fallback.Size; }
            return new Font(name, size, style);
        }

        private static void WritePen(StreamWriter fo, string prefix, PenStyle pen)
        {
            // Only width and colour are written here, so the pen's dash style is not persisted.
            fo.WriteLine("{0}.Width={1}", prefix, pen.Width);
            IniWriter.WriteColor(fo, prefix + ".Color", pen.Color);
        }

        private static PenStyle ReadPen(IniFile fi, string section, string prefix, PenStyle fallback)
        {
            // Every pen read back is solid, whatever the fallback's dash, while a missing colour
            // or width keeps the fallback's value.
            return new PenStyle(
                ReadColor(fi, section, prefix + ".Color", fallback.Color),
                (float)fi.ReadDouble(section, prefix + ".Width", fallback.Width),
                LineDash.Solid);
        }

        /// <summary>
        /// The current colour is passed through ColorRamp.HexConverter to serve as the default that
        /// IniFile.ReadColor returns when the key is absent.
        /// </summary>
        private static Color ReadColor(IniFile fi, string section, string key, Color fallback)
        {
            // The live colour is the fallback.
            return fi.ReadColor(section, key, ColorRamp.HexConverter(fallback));
        }
    }
}
