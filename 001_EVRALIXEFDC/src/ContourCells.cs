using EVRALIX.Visualization.Contouring;
using OpenTK.Mathematics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Adapts an EFDC <see cref="Model"/>'s grid cells into the layer-neutral 
    /// <see cref="ContourCell"/> quadrilaterals that <see cref="EE_Contour"/> consumes.
    /// </summary>
    public static class ContourCells
    {
        /// <summary>
        /// Convert the model's cells into <see cref="ContourCell"/>s, computing the 
        /// wet/dry flags and the min/max of the contoured layer over the wet cells.
        /// The corner coordinates come from each cell's <see cref="Cell.Nodes"/> 
        /// and the corner values from <paramref name="zdata"/>.
        /// </summary>
        public static ContourCell[] FromModel(Model model, int timeIdx, float[] z, float[][] zdata,
                                              bool includeDryCells, bool useIce, out float zMin, out float zMax)
        {
            List<Cell> cells = model.Grid.Cells;

            // water depth at the requested time, used to flag dry cells
            float[] depth = null;
            // Depth is needed only to flag dry cells, so when dry cells are included it stays null
            // and every cell counts as wet.
            if (!includeDryCells)
            {
                double t = 0.0;
                // Keep the time index within the results. Without a times array only the lower
                // bound applies, and the depth is read at time 0.
                if (timeIdx < 0)
                    timeIdx = 0;
                else if (model.Results.Times is not null && timeIdx >= model.Results.Times.Length)
                    timeIdx = model.Results.Times.Length - 1;

                if (model.Results.Times is not null)
                    t = model.Results.Times[timeIdx];

                depth = model.Results.GetWaterDepth(t, timeIdx, (int[])null, false, useIce);
            }

            bool[] dry = new bool[cells.Count];
            zMin = float.MaxValue;
            zMax = float.MinValue;

            for (int i = 0; i < cells.Count; i++)
            {
                // A cell is dry when its depth is at or below HOFF. Cells past the end of the
                // depth array count as wet.
                dry[i] = depth is not null && i < depth.Length && depth[i] <= model.HOFF;

                // Only active, wet cells with a real value count toward the range. The range comes
                // from the per-cell z, while the quads take their corner values from zdata.
                if (cells[i].IsActive && !dry[i] && z is not null && i < z.Length && !float.IsNaN(z[i]))
                {
                    if (zMin > z[i]) zMin = z[i];
                    if (zMax < z[i]) zMax = z[i];
                }
            }
            // If no cell qualified, both limits are still at their starting extremes. In that case
            // both become NaN, so callers must test for NaN rather than compare.
            if (zMin > zMax)
            {
                zMin = float.NaN;
                zMax = float.NaN;
            }

            // The range out-parameters are already set, so callers get a valid range even when no
            // quads come back.
            if (zdata is null)
                return Array.Empty<ContourCell>();

            // zdata needs one entry per cell in the same order. A null entry gives a quad with
            // all-zero corner values.
            ContourCell[] cellsOut = new ContourCell[cells.Count];
            for (int i = 0; i < cells.Count; i++)
                cellsOut[i] = ToQuad(cells[i], zdata[i], dry[i]);

            return cellsOut;
        }

        /// <summary>
        /// Convert already-built EFDC cells into contour quads, sourcing each cell's 
        /// coordinates and values directly from the cell object. This is the 
        /// <see cref="IList{T}"/>-of-cells counterpart to <see cref="FromModel"/>.
        /// The values are the already-extracted per-cell data carried in <c>Cell.Zn</c>.
        /// </summary>
        public static ContourCell[] FromCells(IReadOnlyList<Cell> cells)
        {
            // A null list gives an empty array rather than an exception.
            if (cells is null)
                return Array.Empty<ContourCell>();

            ContourCell[] quads = new ContourCell[cells.Count];
            for (int i = 0; i < cells.Count; i++)
                quads[i] = ToQuad(cells[i], cells[i].Zn, cells[i].IsDry);

            return quads;
        }

        /// <summary>
        /// Each cell needs at least four nodes, in the corner order the contourer expects. Corners
        /// with no matching value stay at 0.
        /// </summary>
        private static ContourCell ToQuad(Cell cell, float[] values, bool isDry)
        {
            Vector4 x = default, y = default, z = default;
            for (int n = 0; n < 4; n++)
            {
                x[n] = (float)cell.Nodes[n].Item1;
                y[n] = (float)cell.Nodes[n].Item2;
                if (values is not null && n < values.Length)
                    z[n] = values[n];
            }

            // Inactive cells still produce a quad and carry the flag, so the output index always
            // matches the cell index.
            return new ContourCell(x, y, z, cell.IsActive, isDry);
        }
    }

    public static class ContourIniSerializer
    {

        public static void WriteIniFile(System.IO.StreamWriter fo, string section, EE_Contour contour,
                                        ContourStyle style)
        {
            // cannot use IniFile here because we are called with an open StreamWriter fo
            // so we need to write each item with the following format:
            fo.WriteLine($"[{section}]");

            // the contour settings
            fo.WriteLine("AutoRange={0}", contour.AutoRange);
            fo.WriteLine("ClipRange={0}", contour.ClipRange);
            fo.WriteLine("Zmin={0}", contour.Zmin);
            fo.WriteLine("Zmax={0}", contour.Zmax);
            fo.WriteLine("CMajorInc={0}", contour.MajorInc);
            fo.WriteLine("CMinorInc={0}", contour.MinorInc);
            // Levels are written only when present. A section without them is read back through
            // ReadFloatArray's own handling of a missing key.
            if (contour.Levels is not null)
                EVRALIX.Common.SystemHelpers.IniWriter.WriteFloatArray(fo, "Levels", contour.Levels);
            fo.WriteLine($"FillColor={contour.FillColor}");
            fo.WriteLine($"IsReverse={contour.IsReverse}");
            fo.WriteLine($"ShowLines={contour.ShowLines}");
            fo.WriteLine("LinesUseColorRamp={0}", contour.LinesUseColorRamp);
            fo.WriteLine("RemoveSpikes={0}", contour.RemoveContourSpikes);
            fo.WriteLine("SpikeWindow={0}", contour.SpikeWindow);
            fo.WriteLine("SpikeRatio={0}", contour.SpikeRatio);
            fo.WriteLine("SpikeChordMax={0}", contour.SpikeChordMaxPx);
            fo.WriteLine("SpikeMinPath={0}", contour.SpikeMinPathPx);
            fo.WriteLine("LabelWithMajor={0}", contour.LabelWithMajor);
            fo.WriteLine("LabelWithMinor={0}", contour.LabelWithMinor);
            fo.WriteLine("LabelSpacing={0}", contour.LabelSpacing);
            fo.WriteLine("LabelFixed={0}", contour.LabelFixed);
            // write the font data
            EVRALIX.Common.SystemHelpers.IniWriter.WriteFont(fo, "LabelFont", style.LabelFont);

            fo.WriteLine("LabelPrec={0}", contour.LabelPrec);
            EVRALIX.Common.SystemHelpers.IniWriter.WritePen(fo, "MajorLines", style.MajorLines);
            EVRALIX.Common.SystemHelpers.IniWriter.WritePen(fo, "MinorLines", style.MinorLines);

            // The alignment is stored as the enum's integer. Renumbering TextAlign changes the
            // meaning of saved files.
            fo.WriteLine("LabelAlign={0}", (int)style.LabelAlign);
        }

        public static void WriteIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string section, EE_Contour contour,
                                        ContourStyle style)
        {
            // the contour settings
            fi.WriteBoolean(section, "AutoRange", contour.AutoRange);
            fi.WriteBoolean(section, "ClipRange", contour.ClipRange);
            fi.WriteDouble(section, "Zmin", contour.Zmin);
            fi.WriteDouble(section, "Zmax", contour.Zmax);
            fi.WriteDouble(section, "CMajorInc", contour.MajorInc);
            fi.WriteDouble(section, "CMinorInc", contour.MinorInc);
            fi.WriteFloatArray(section, "Levels", contour.Levels);
            fi.WriteBoolean(section, "FillColor", contour.FillColor);
            fi.WriteBoolean(section, "IsReverse", contour.IsReverse);
            fi.WriteBoolean(section, "ShowLines", contour.ShowLines);
            fi.WriteBoolean(section, "LinesUseColorRamp", contour.LinesUseColorRamp);
            fi.WriteBoolean(section, "RemoveSpikes", contour.RemoveContourSpikes);
            fi.WriteInteger(section, "SpikeWindow", contour.SpikeWindow);
            fi.WriteDouble(section, "SpikeRatio", contour.SpikeRatio);
            fi.WriteDouble(section, "SpikeChordMax", contour.SpikeChordMaxPx);
            fi.WriteDouble(section, "SpikeMinPath", contour.SpikeMinPathPx);
            fi.WriteBoolean(section, "LabelWithMajor", contour.LabelWithMajor);
            fi.WriteBoolean(section, "LabelWithMinor", contour.LabelWithMinor);
            fi.WriteDouble(section, "LabelSpacing", contour.LabelSpacing);
            fi.WriteBoolean(section, "LabelFixed", contour.LabelFixed);
            fi.WriteInteger(section, "LabelPrec", contour.LabelPrec);

            // write the font data
            EVRALIX.Common.SystemHelpers.IniFileExtensions.WriteFont(fi, section, "LabelFont", style.LabelFont);

            // the line pens
            EVRALIX.Common.SystemHelpers.IniFileExtensions.WritePen(fi, section, "MajorLines", style.MajorLines);
            EVRALIX.Common.SystemHelpers.IniFileExtensions.WritePen(fi, section, "MinorLines", style.MinorLines);
           // write the label alignment 
            fi.WriteInteger(section, "LabelAlign", (int)style.LabelAlign);
        }

        public static void ReadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string section, EE_Contour contour,
                                       ContourStyle style)
        {
            contour.AutoRange = fi.ReadBoolean(section, "AutoRange", true);
            contour.ClipRange = fi.ReadBoolean(section, "ClipRange", true);
            // Both limits are read before either is applied, because SetDataRange takes them as a
            // pair.
            double zmin = fi.ReadDouble(section, "Zmin", 0);
            double zmax = fi.ReadDouble(section, "Zmax", 0);
            contour.SetDataRange((float)zmin, (float)zmax);
            contour.MajorInc = (float)fi.ReadDouble(section, "CMajorInc", 0);
            contour.MinorInc = (float)fi.ReadDouble(section, "CMinorInc", 0);
            contour.Levels = fi.ReadFloatArray(section, "Levels");
            contour.FillColor = fi.ReadBoolean(section, "FillColor", true);
            contour.IsReverse = fi.ReadBoolean(section, "IsReverse", true);
            contour.ShowLines = fi.ReadBoolean(section, "ShowLines", true);
            contour.LinesUseColorRamp = fi.ReadBoolean(section, "LinesUseColorRamp", false);
            contour.RemoveContourSpikes = fi.ReadBoolean(section, "RemoveSpikes", false);
            contour.SpikeWindow = fi.ReadInteger(section, "SpikeWindow", 80);
            contour.SpikeRatio = (float)fi.ReadDouble(section, "SpikeRatio", 2.0);
            contour.SpikeChordMaxPx = (float)fi.ReadDouble(section, "SpikeChordMax", 20.0);
            contour.SpikeMinPathPx = (float)fi.ReadDouble(section, "SpikeMinPath", 10.0);
            contour.LabelWithMajor = fi.ReadBoolean(section, "LabelWithMajor", true);
            contour.LabelWithMinor = fi.ReadBoolean(section, "LabelWithMinor", true);
            contour.LabelSpacing = (float)fi.ReadDouble(section, "LabelSpacing", 1.5);
            contour.LabelFixed = fi.ReadBoolean(section, "LabelFixed", true);
            style.LabelFont = EVRALIX.Common.SystemHelpers.IniFileExtensions.ReadFont(fi, section, "LabelFont");
            contour.LabelPrec = fi.ReadInteger(section, "LabelPrec", 2);
            // Missing pens and a missing alignment keep the style's current values, unlike the
            // other keys, which take the literal defaults here.
            style.MajorLines = EVRALIX.Common.SystemHelpers.IniFileExtensions.ReadPen(fi, section, "MajorLines", style.MajorLines);
            style.MinorLines = EVRALIX.Common.SystemHelpers.IniFileExtensions.ReadPen(fi, section, "MinorLines", style.MinorLines);
            style.LabelAlign = (EVRALIX.Common.Geometry.TextAlign)fi.ReadInteger(section, "LabelAlign", (int)style.LabelAlign);
        }

        /// <summary>
        /// Does this ini section hold a previously-written contour (as opposed to a 
        /// section that was never serialized)? New sections written by 
        /// <see cref="WriteIniFile(EVRALIX.Common.SystemHelpers.IniFile, string, EE_Contour, ContourStyle)"/> always write AutoRange first, so it serves as 
        /// the presence marker - letting the caller keep its construction-time defaults 
        /// when nothing was saved rather than overwriting them with the reader's own defaults.
        /// </summary>
        public static bool HasSection(EVRALIX.Common.SystemHelpers.IniFile fi, string section)
        {
            // A key that is present but blank counts as no saved contour.
            return !string.IsNullOrEmpty(fi.ReadString(section, "AutoRange", ""));
        }
    }

}
