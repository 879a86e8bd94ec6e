/*
 * Builds the text shown in the 2D viewer's cell-info label when the user picks a grid cell, a
 * point, a drifter or a ship object. GetCellInfo4Cell writes a header with the time, the location,
 * and the bottom elevation and depth. GetLayerInformation then walks m_layers and sends each
 * visible, selectable layer to GetLayerInfo, GetMHKInfo or GetVelocityInfo depending on its type.
 * Per-cell values come from flat arrays indexed by cell.ID - 1, so cell IDs are one-based.
 * Mouse-down and mouse-up on the label set and clear the flag and start coordinates used to drag
 * it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Controls;
using EVRALIX.Interfaces;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.EFDC;
using OpenTK.Windowing.Common;
using OpenTK.WinForms;
using OpenTK.Mathematics;
using OpenTK.Graphics;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.ViewLayers;
using EVRALIX.Data.InputDataModels.Propwash;
using Parameter = EVRALIX.EFDC.Parameter.Parameter;

namespace EVRALIX.EE
{
    /// <summary>
    /// 2D viewer form
    /// </summary>
    public partial class frmView2D : frmBase, IFormInputUpdater
    {
        /// <summary>
        /// Returns one newline-prefixed line for a layer's value at a cell, or an empty string when
        /// the layer has no data or is excluded; parameter IDs are checked in order and the first
        /// match returns.
        /// </summary>
        private string GetLayerInfo(EFDC_Layer lyr, Cell cell, float[] data, string precision)
        {
            Parameter parm = lyr.Parameter;

            // Particle counts come from the drifters whose L[1] equals the cell ID rather than
            // from data, so this case runs before the null-data check.
            if ((int)parm.Group == 1600 && parm.ID == Parameters.p1601)
            {
                int num = (lyr as LPTLayer).Drifters.Where(s => s.L[1] == cell.ID).ToList().Count;
                return $"\n # Particles: {num}";
            }

            if (data == null) return "";

            // For non-composite layers, bottom elevation (p1300) and depth (p302, unless ice is
            // used) are skipped, because the header from GetCellInfo4Cell already prints these
            // quantities.
            if (!(lyr is CompositeLayer) && !(lyr is CompositeVector))
                if (parm.ID == Parameters.p1300 || (parm.ID == Parameters.p302 && !lyr.UseIce))
            {
                return "";
            }

            // The incoming format is discarded, so every value below uses the default ToString
            // format.
            precision = "";

            // Wet/dry and wave-cell flags are printed as raw array values, without DisplayValue
            // unit conversion.
            if (parm.ID == Parameters.p303) return $"\n{"Wet (0)/Dry (1)"}: {data[cell.ID - 1].ToString()}";

            if (parm.ID == Parameters.p1510) return $"\n{"Wave Cells"}: {data[cell.ID - 1].ToString()}";

            // These two parameters are labelled with the parameter description instead of the
            // layer name.
            if (parm.ID == Parameters.p1766 || parm.ID == Parameters.p2243) return $"\n{parm.Desc}: {data[cell.ID - 1].ToString()}";

            if ((int)parm.Group == 1600 && parm.ID == Parameters.p1601)
                return $"\n{"Particles #:"}: {parm.DisplayValue(data[cell.ID - 1]).ToString(precision)}";

            // Dye units come from the dye class: composite layers use the first class, other
            // layers use ClassOption, which is one-based (ClassOption 1 reads Classes[0]).
            if (parm.ID == Parameters.p1003)
            {
                if (lyr is CompositeLayer)
                    return $"\n{lyr.Name} ({lyr.Model.DyeModule.Classes[0].Units.Abbr}): {parm.DisplayValue(data[cell.ID - 1]).ToString(precision)}";

                return $"\n{lyr.Name} ({lyr.Model.DyeModule.Classes[lyr.ClassOption - 1].Units.Abbr}): {parm.DisplayValue(data[cell.ID - 1]).ToString(precision)}";
            }


            // These parameters take their units from the layer's own LayerUnits instead of the
            // parameter's display units.
            if (parm.ID == Parameters.p1830)
                return $"\n{lyr.Name} ({lyr.LayerUnits}): {parm.DisplayValue(data[cell.ID - 1]).ToString(precision)}";

            if (parm.ID == Parameters.p1768)
                return $"\n{lyr.Name} ({lyr.LayerUnits}): {parm.DisplayValue(data[cell.ID - 1]).ToString(precision)}";

            // Units are shown only when the parameter has non-empty display units; otherwise the
            // final plain line is used.
            if (parm.DisplayUnits != null && parm.DisplayUnits.ToString() != "")
            {
                string units = parm.DisplayUnits.Abbr;

                // For toxic bed (p1317) and water-column toxic (p1009) layers, the helper receives
                // units by ref and may replace the abbreviation; the bed variant also takes the
                // layer level.
                if (parm.ID == Parameters.p1317)
                     ToxicBed.GetLayerName(m_model, lyr.ToxicOption, lyr.LayerOption, lyr.ClassOption, lyr.Level, ref units);
                else if (parm.ID == Parameters.p1009)
                    ToxicWC.GetLayerName(m_model, lyr.ToxicOption, lyr.LayerOption, lyr.ClassOption, ref units);

                return $"\n{lyr.Name} ({units}): {parm.DisplayValue(data[cell.ID - 1]).ToString(precision)}";
            }

            return $"\n{lyr.Name}: {parm.DisplayValue(data[cell.ID - 1]).ToString(precision)}";
        }


        /// <summary>
        /// Marks the start of a label drag and stores the pointer position in label coordinates as
        /// the reference point for the move.
        /// </summary>
        private void lblCellInfo_MouseDown(object sender, MouseEventArgs e)
        {
            m_MoveCellInfo = true;
            m_oldX = e.X;
            m_oldY = e.Y;
        }

        /// <summary>
        /// Clears the flag that marks a label drag in progress.
        /// </summary>
        private void lblCellInfo_MouseUp(object sender, MouseEventArgs e)
        {
            m_MoveCellInfo = false;
        }

        #region Input values
        /// <summary>
        /// Converts the selected date to elapsed days since the model base date (for example, 36
        /// hours after DateBase gives 1.5). That value is passed out as time and used to look up
        /// timeIdx.
        /// </summary>
        private double[] GetTimeIdx(DateTime timeValue, EFDC_Layer layer, out double time, out int timeIdx)
        {
            time = timeValue.Subtract(m_model.Timing.DateBase).TotalDays;

            return m_model.GetTimes(layer.Parameter.ID, time, out timeIdx);
        }

        /// <summary>
        /// Returns MHK device properties for a cell whose Veg value maps to a device, or an empty
        /// string otherwise.
        /// </summary>
        private string GetMHKInfo(EFDC_Layer layer, Cell cell)
        {
            string info = "";
            if (layer == null || cell == null)
            {
                return "";
            }
            // Veg codes map to devices by offset: Veg 91 is device 0 and Veg 92 is device 1. Any
            // value outside the device list gives no text.
            int deviceIdx = cell.Veg - 91;
            if (deviceIdx >= 0 && deviceIdx < m_model.MHK.Devices.Count)
            {
                MHKDevice device = m_model.MHK.Devices[deviceIdx];
                info = $"\nMHK {device.ID}: BOFFMHK={device.BOFFMHK}, BOFFSUB={device.BOFFSUP}, CDSUP={device.CDSUP:F1}, CTMHK={device.CTMHK:F1},DenMHK={device.DenMHK:F1}";
            }
            return info;
        }


        /// <summary>
        /// Shows vertically aggregated velocity components, direction and magnitude for the cell at
        /// the selected time; the text is empty for non-velocity parameters or when no velocity
        /// output file is found.
        /// </summary>
        private string GetVelocityInfo(EFDC_Layer layer, Cell cell)
        {
            string info = "";
            if (layer == null || cell == null)
            {
                return "";
            }
            Parameters id = layer.Parameter.ID;
            bool isVelocity;
            // Check for supported velocity parameters
            if (id == Parameters.p701 ||
                id == Parameters.p703 ||
                id == Parameters.p702 ||
                id == Parameters.p707 ||
                id == Parameters.p704 ||
                id == Parameters.p705 ||
                id == Parameters.p706 ||
                id == Parameters.p1314)
            {
                isVelocity = true;
            }
            else
            {
                isVelocity = false;
            }
            if (!isVelocity)
            {
                return "";
            }
            int timeIdx = 0;
            double nearestTime = 0;
            // Only the out values are used here: nearestTime is the selected time in days and
            // timeIdx the index used for every results read below.
            GetTimeIdx(timeControl1.Value, layer, out nearestTime, out timeIdx);
            string path = System.IO.Path.Combine(m_model.WorkPath, "#output\\EE_VEL.OUT");
            // Looks for the file in the #output subfolder first and then in the work path root;
            // path is reassigned inside the condition, so the later Open uses whichever file
            // exists. The p1314 branch also returns empty when neither file exists.
            if (!System.IO.File.Exists(path) && !System.IO.File.Exists(path = System.IO.Path.Combine(m_model.WorkPath, "EE_VEL.OUT")))
            {
                return "";
            }
            // A single-cell index list makes each results array below hold one element, read at
            // [0].
            int[] indices = new int[1] { cell.ID - 1 };
            float[] depths = null;
            depths = m_model.Results.GetWaterDepth(nearestTime, timeIdx, indices, toCenter: false, aggregate: false);
            float[] bottomElevations = null;
            // Bottom elevation is read from results only for LayerOption -3; otherwise the static
            // cell.BELV is used.
            if (layer.LayerOption == -3)
            {
                bottomElevations = m_model.Results.GetBottomElevation(nearestTime, timeIdx, indices);
            }
            // Falls back to the cell's static depth when the results return no depth.
            float layerDepth = (depths != null) ? depths[0] : cell.Depth;
            float layerBottomEl = (bottomElevations != null) ? bottomElevations[0] : cell.BELV;

            // For p1314 the parameter aggregates its own components through LayerOptions built
            // from the layer, so the file's velocity field is not read.
            if (id == Parameters.p1314)
            {
                Parameter parameter = m_model.GetParameter(Parameters.p1314);
                LayerOptions options = new LayerOptions(layer);
                float[][] aggregated = parameter.GetVerticallyAggregatedValues(nearestTime, timeIdx, options, indices);
                float vx = aggregated[0][0];
                float vy = aggregated[1][0];
                // 57.29577951308232 is 180/π, converting radians to degrees. Atan2(vx, vy)
                // measures from the y axis toward x: vx=3, vy=4 gives Ang≈36.9° and Mag=5.
                // Magnitude uses only the horizontal components.
                double angle = 57.29577951308232 * Math.Atan2(vx, vy);
                double magnitude = Math.Sqrt(vx * vx + vy * vy);
                info = $"\n{layer.Name}: Vx={parameter.DisplayValue(vx):F4} {parameter.DisplayUnits.AsPrefix()}, Vy={parameter.DisplayValue(vy):F4} {parameter.DisplayUnits.AsPrefix()},\nAng={angle:F1}Â°, Mag={parameter.DisplayValue(magnitude):F4} {parameter.DisplayUnits.AsPrefix()}";
            }
            else
            {
                // The shared OutputVel reader is opened on the chosen file for this one read and
                // closed right after.
                OutputVel outputVel = m_model.Results.OutputVel;
                outputVel.Open(path);
                float[][][] velocityField = outputVel.GetVelocityField(m_model.Grid, timeIdx, indices);
                outputVel.Close();
                if (velocityField == null)
                {
                    return "";
                }
                float[][] aggregated = new float[3][];
                // Each of the three components (x, y, z) for the single cell is aggregated over
                // the vertical using the layer option, depth, bottom elevation and level.
                for (int i = 0; i < 3; i++)
                {
                    aggregated[i] = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, layer.LayerOption, velocityField[i][0], layerDepth, layerBottomEl, layer.Level);
                }
                float vx = aggregated[0][0];
                float vy = aggregated[1][0];
                float vz = aggregated[2][0];
                double angle = 57.29577951308232 * Math.Atan2(vx, vy);
                double magnitude = Math.Sqrt(vx * vx + vy * vy);
                // All components are converted and labelled with p702's display units, whichever
                // velocity parameter the layer shows.
                Parameter parameter = m_model.GetParameter(Parameters.p702);
                info = $"\n{layer.Name}: Vx={parameter.DisplayValue(vx):F4} {parameter.DisplayUnits.AsPrefix()}, Vy={parameter.DisplayValue(vy):F4} {parameter.DisplayUnits.AsPrefix()}, Vz={parameter.DisplayValue(vz):F4} {parameter.DisplayUnits.AsPrefix()},\nAng={angle:F1}Â°, Mag={parameter.DisplayValue(magnitude):F4} {parameter.DisplayUnits.AsPrefix()}";
            }
            return info;
        }


        /// <summary>
        /// Objects[0] is either a track polyline or a ship; both casts are tried, and the one that
        /// does not match is null.
        /// </summary>
        private void GetCellInfo4Ship(SelectedObject sel)
        {
            // ship track polyline
            Polyline3D line = (sel.Objects as object[])[0] as Polyline3D;
            // ship
            ShipInfo ship = (sel.Objects as object[])[0] as ShipInfo;
            if (line == null && ship == null) return;

            // With no ship the builder starts empty, because a null initial string gives an empty
            // StringBuilder.
            StringBuilder sb = new StringBuilder(ship?.GetShipID());
            ShipTrack track = null;
            ShipTrackPoint p = null;
            int trackIdx = -1, trackPointIdx = -1;

            switch (sel.Type)
            {
                case ObjectType.PolyLine3D:
                    sb.Append(line.GetInfo());
                    break;

                case ObjectType.ShipInfo:
                case ObjectType.ShipTrack:
                    sb.Append(ship.GetInfo());
                    break;

                // For a track point, Objects[1] may be the track or the point itself; the point
                // index is taken from the Indices slot at the same position as the point.
                case ObjectType.ShipTrackPoint:
                    track = null;
                    p = null;
                    trackIdx = trackPointIdx = -1;

                    // gross info
                    sb.AppendFormat("\nGross Tonnage: {0}", ship.ShipInfoData.gross_tonnage);

                    // track
                    track = (sel.Objects as object[])[1] as ShipTrack;
                    if (track != null)
                    {
                        trackIdx = sel.Indices[1];
                        sb.AppendFormat("\nShip Track: {0} / {1}", trackIdx + 1, ship.Tracks.Count);

                        if ((sel.Objects as object[]).Length > 2 && (sel.Objects as object[])[2] is ShipTrackPoint)
                        {
                            trackPointIdx = sel.Indices[2];
                            p = (sel.Objects as object[])[2] as ShipTrackPoint;
                        }
                        else if (track.track.Count > 0)
                        {
                            trackPointIdx = 0;
                            p = track.track[0];
                        }
                    }
                    else
                    {
                        if ((sel.Objects as object[])[1] is ShipTrackPoint)
                        {
                            trackPointIdx = sel.Indices[1];
                            p = (sel.Objects as object[])[1] as ShipTrackPoint;
                        }
                        else if ((sel.Objects as object[]).Length > 2 && (sel.Objects as object[])[2] is ShipTrackPoint)
                        {
                            trackPointIdx = sel.Indices[2];
                            p = (sel.Objects as object[])[2] as ShipTrackPoint;
                        }
                    }

                    if (p != null)
                    {
                        // Without a track the total is 0, so the label reads like "3 / 0".
                        int count = track != null && track.track != null ? track.track.Count : 0;
                        sb.AppendFormat("\n" + p.GetInfo($"{trackPointIdx+1} / {count}"));
                    }

                    break;
            }

            lblCellInfo.Text = sb.ToString();
            lblCellInfo.Visible = true;
        }
        
        /// <summary>
        /// A selected prop-wash layer shows its value at the point; otherwise a BedCore shows its
        /// name and D50, and any other point shows only coordinates.
        /// </summary>
        private void GetCellInfo4Point(Point3D p)
        {
            StringBuilder sb = new StringBuilder();
            PropWashMeshLayer pwl = layerControl1.SelectedLayer as PropWashMeshLayer;
            if (pwl != null)
            {
                sb.Append($"{pwl.Name}: X={p.X:F6}, Y={p.Y:F6}, Value={p.Z:G6}");
            }
            else
            {
                BedCore bc = p as BedCore;
                if (bc != null)
                    sb.Append($"{bc.Name}\nX={p.X:F6}; Y={p.Y:F6}; Z={p.Z:G6} (m)\nD50={bc.D50} (μm)");
                else
                    sb.Append($"X={p.X:F6}; Y={p.Y:F6}; Z={p.Z:G6}");
            }
            lblCellInfo.Text = sb.ToString();
            lblCellInfo.Visible = true;
        }
        
        /// <summary>
        /// Drifters show only their particle ID, replacing any previous label text.
        /// </summary>
        private void GetCellInfo4Drifter(DrifterPosition p)
        {
            lblCellInfo.Text = $"Particle ID: {p.ID}";
            lblCellInfo.Visible = true;
        }

        /// <summary>
        /// Inactive cells return early, leaving the label as it was.
        /// </summary>
        private void GetCellInfo4Cell(Cell cell)
        {
            if (!cell.IsActive) return;

            StringBuilder sb = new StringBuilder();
            double time = timeControl1.GetTime(m_model.Timing.DateBase);
            int idx = timeControl1.Index;

            // Uses the time control's TimeArray text when it is non-empty, otherwise the manager's
            // time string.
            sb.Append(!string.IsNullOrEmpty(timeControl1.TimeArray.ToString()) ? $"Time: {timeControl1.TimeArray}" : m_manager?.TimeString("Time: ", ""));

            // include location info
            sb.Append($"{cell.CellInfo(_toUtm)}");

            // At time index 0 the static cell bottom elevation and depth are shown, both in
            // p1300's display units.
            if (idx == 0)
            {
                Parameter bel = m_model.GetParameter(Parameters.p1300);
                sb.AppendFormat("\nBot EL {0}: {1}", bel.DisplayUnits.AsPrefix(), bel.DisplayValue(cell.BELV));
                sb.AppendFormat("\nDepth {0}: {1}", bel.DisplayUnits.AsPrefix(), bel.DisplayValue(cell.Depth));
            }
            else
            {
                // handle the case where there are no results so Results.Times.Length is 0
                idx = (m_model.Results?.TimeIndex(time) ?? 0);
                int nmax = (m_model.Results?.Times != null ? m_model.Results.Times.Length - 1 : 0);
                idx = Math.Clamp(idx, 0, nmax);
                // Both arrays are null when there are no results, and the matching lines are then
                // omitted.
                float[] bottomEl = m_model.Results?.GetBottomElevation(time, idx);
                float[] depth = m_model.Results?.GetWaterDepth(time, idx);

                if (bottomEl != null)
                {
                    Parameter bel = m_model.GetParameter(Parameters.p1300);
                    sb.AppendFormat("\nBot EL {0}: {1:F3}", bel.DisplayUnits.AsPrefix(), bel.DisplayValue(bottomEl[cell.ID - 1]));
                }
                if (depth != null)
                {
                    Parameter bel = m_model.GetParameter(Parameters.p302);
                    sb.AppendFormat("\nDepth {0}: {1:F3}", bel.DisplayUnits.AsPrefix(), bel.DisplayValue(depth[cell.ID - 1]));
                }
            }

            // Layer values follow the header, and boundary-condition text for the cell is appended
            // last when there is any.
            sb.Append(GetLayerInformation(cell));
            string sbBc = EE_Boundary.ViewBcCell(m_manager.ActiveModel as EVRALIX.EFDC.Model, cell);
            if (!String.IsNullOrEmpty(sbBc))
                sb.Append(sbBc);

            lblCellInfo.Text = sb.ToString();
            lblCellInfo.Visible = true;
        }

        /// <summary>
        /// Iterate through <see cref="EFDCLayerManager"/><br />
        /// If available, get metadata and <see cref="Cell"/> values<br />
        /// For MHK velocities, get the device<br />
        /// Fallback is displaying the value gathered from the rawest data
        /// </summary>
        private string GetLayerInformation(Cell cell)
        {
            StringBuilder sb = new StringBuilder();

            // The switch takes the first matching case, so HabitatLayer must stay above the
            // general EE_Surface case or it would be handled by GetLayerInfo.
            foreach (var v in m_layers)
            {
                switch (v)
                {
                    case LPTLayer layer:
                        if (layer.IsVisible && layer.IsSelectable)
                            sb.Append(GetLayerInfo(layer, cell, layer.Data, layer.Format));
                        break;
                    // Habitat values are printed raw with the layer's format and skip
                    // GetLayerInfo's unit handling.
                    case EE_Surface e2D when e2D is HabitatLayer:
                        if (e2D.IsVisible && e2D.IsSelectable)
                            sb.AppendFormat("\n{0}: {1}", e2D.Name, e2D.Data[cell.ID - 1].ToString(e2D.Format));
                        break;
                    case MHKLayer mhk:
                        if (mhk.IsVisible && mhk.IsSelectable)
                            sb.Append(GetMHKInfo(mhk, cell));
                        break;
                    case EE_Surface e2D:
                        if (e2D.IsVisible && e2D.IsSelectable)
                            sb.Append(GetLayerInfo(e2D, cell, e2D.Data, e2D.Format));
                        break;

                    // Other EFDC layers contribute text only for the velocity parameters that
                    // GetVelocityInfo handles; anything else adds nothing.
                    case EFDC_Layer efdc:
                        if (efdc.IsVisible && efdc.IsSelectable && efdc.Parameter is not null &&
                            (efdc.Parameter.ID  is Parameters.p701  or Parameters.p702 or Parameters.p703 or Parameters.p704 or
                             Parameters.p705 or Parameters.p706 or Parameters.p707 or Parameters.p1314))
                            sb.Append(GetVelocityInfo(efdc, cell));
                        break;

                    default:
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Toggles the cell-editing control and reports its new visibility through result.
        /// </summary>
        public void ToggleObjectProperties(out bool result)
        {
            objEditCell.Visible = !objEditCell.Visible;
            result = objEditCell.Visible;
        }

        #endregion
    }
}
