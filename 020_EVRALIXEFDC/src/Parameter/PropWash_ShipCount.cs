/*
 * Counts, for each grid cell, how many ship tracks cross it, optionally limited to track segments
 * that meet up to three criteria on ship parameters. GetVerticallyAggregatedValues unpacks the
 * ship choice and three criterion slots from the request, calls GetShipCount to fill m_values,
 * then builds layerName, which Describe later shows as the layer title. GetShips picks either the
 * whole ship list or one active ship by its position in a sorted list. Each cell gets one value,
 * and NaN marks cells that no counted segment touched.
 */
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter
{
    public class PropWash_ShipCount : Parameter
    {
        /// <summary>
        /// Per-cell counts from the latest GetShipCount call, sized to the requested cells and
        /// returned as the only row of the aggregated result.
        /// </summary>
        protected float[] m_values;
        /// <summary>
        /// Title built by the latest GetVerticallyAggregatedValues call; Describe reads it, so the
        /// title matches whichever request ran last.
        /// </summary>
        protected string layerName = "";

        public PropWash_ShipCount(Model model)
          : base(model, Common.Enums.Parameters.SHIP_COUNT)
        {
            Name = "Ship Position Count";
            Desc = "Ship Position Count";
            Abbr = "";
            // One class and one layer, since a count is a single value per cell.
            m_NC = 1;
            m_NK = 1;
            Group = Common.Enums.Group.SHIP;
            m_units = [new UnitDimensionless(), new UnitDimensionless()];
            m_3D = View3DType.SurfaceShade;
            ViewOpt = VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// F0 shows the values as whole numbers, since each cell holds a hit count.
        /// </summary>
        public override FieldData.FieldDescription Describe(FieldData.FieldRequest request) => base.Describe(request) with { Name = layerName, Format = "F0" };

        /// <summary>
        /// Maps a criterion slot's parameter code (1 to 11) to the label and unit used in the layer
        /// title; for any other code, name and unit keep the values passed in.
        /// </summary>
        private void GetParamName(int param, ref string name, ref string unit)
        {
            switch (param)
            {
                case 1:
                    name = "Speed";
                    unit = "m/s";
                    break;
                case 2:
                    name = "Absolute Speed Difference";
                    unit = "m/s";
                    break;
                case 3:
                    name = "Relative Speed Difference";
                    unit = "%/min";
                    break;
                case 4:
                    name = "Draft";
                    unit = "m";
                    break;
                case 5:
                    name = "Heading";
                    unit = "deg.";
                    break;
                case 6:
                    name = "Heading Difference";
                    unit = "deg.";
                    break;
                case 7:
                    name = "Course";
                    unit = "deg.";
                    break;
                case 8:
                    name = "Course Difference";
                    unit = "deg.";
                    break;
                case 9:
                    name = "Output frequency";
                    unit = "min";
                    break;
                case 10:
                    name = "Applied power factor";
                    unit = "fraction";
                    break;
                case 11:
                    name = "Acceleration";
                    unit = "m/s^2";
                    break;
            }
        }

        private string GetOperator(int opt)
        {
            switch (opt)
            {
                case 0:
                    return "=";
                case 1:
                    return "<";
                case 2:
                    return ">";
                case 3:
                    return "<=";
                case 4:
                    return ">=";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns data itself when the comparison with value holds for operator code opt (0 =, 1
        /// &lt;, 2 &gt;, 3 &lt;=, 4 &gt;=), and NaN otherwise or for an unknown code; for example
        /// data 3, value 5 and opt 1 give 3.
        /// </summary>
        private float GetValue(float data, float value, int opt)
        {
            switch (opt)
            {
                case 0:
                    return data == value ? data : float.NaN;
                case 1:
                    return (double)data < value ? data : float.NaN;
                case 2:
                    return (double)data > value ? data : float.NaN;
                case 3:
                    return (double)data <= value ? data : float.NaN;
                case 4:
                    return (double)data >= value ? data : float.NaN;
                default:
                    return float.NaN;
            }
        }

        /// <summary>
        /// Boolean form of the same operator codes as GetValue; an unknown code yields false.
        /// </summary>
        private bool CheckValue(float data, float value, int opt)
        {
            switch (opt)
            {
                case 0:
                    return (double)data == value;
                case 1:
                    return (double)data < value;
                case 2:
                    return (double)data > value;
                case 3:
                    return (double)data <= value;
                case 4:
                    return (double)data >= value;
                default:
                    return false;
            }
        }

        /// <summary>
        /// shipIdx -1 returns the model's full ship list unchanged. Any other index selects among
        /// active ships only (active_flag above zero), sorted by ToString, and an index outside 0
        /// to Count-1 gives null. Example: active ships sorted A, B, C and shipIdx 1 return a
        /// one-item list holding B.
        /// </summary>
        private List<ShipInfo>? GetShips(int shipIdx)
        {
            if (shipIdx != -1)
            {
                List<ShipInfo> list = m_model.PropWash.Ships.Where(s => s.ShipInfoData.active_flag > 0).OrderBy(s => s.ToString()).ToList();
                int num = 0;
                foreach (ShipInfo shipInfo in list)
                {
                    if (EVRALIX.Common.Numerics.MathHelpers.IsBetween(shipIdx, 0.0, list.Count - 1) && num == shipIdx)
                    {
                        return [shipInfo];
                    }
                    ++num;
                }
                return null;
            }
            return m_model.PropWash.Ships;
        }

        /// <summary>
        /// Each ship's tracks are walked as segments between consecutive points, and a segment
        /// counts only when all three criteria pass PropWashModule.CheckCriteria given the current
        /// and previous point. Each cell's four edges are tested against a passing segment, and a
        /// cell gains at most one count per track. Example: one track crossing a cell in two
        /// segments plus a second track crossing it once gives that cell 2.
        /// </summary>
        private void GetShipCount(int shipIdx, int param1, int opt1, float criteria1,
                                 int param2, int opt2, float criteria2,
                                 int param3, int opt3, float criteria3, int[]? cellIdx = null)
        {
            double X11 = 0.0, Y11 = 0.0, X12 = 0.0, Y12 = 0.0;
            int cellID;
            // When cellIdx is given it lists grid cell indices, and results are stored by position
            // in cellIdx, not by cell index.
            int cellNum = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            m_values = new float[cellNum];
            Array.Clear(m_values, 0, cellNum);
            int[] cellHit = new int[cellNum];
            Array.Clear(cellHit, 0, cellNum);
            bool check1 = true;
            bool check2 = true;
            bool check3 = true;
            // A null from GetShips, such as an index with no matching active ship, leaves every
            // cell without hits, so every value ends as NaN.
            List<ShipInfo> list = GetShips(shipIdx) ?? new List<ShipInfo>();
            foreach (ShipInfo shipInfo in list)
            {
                foreach (EVRALIX.Data.InputDataModels.Propwash.ShipTrack track in shipInfo.Tracks)
                {
                    // Reset for each track so a cell is counted once per track, while cellHit
                    // accumulates across all tracks and ships.
                    int[] hit = new int[cellNum];
                    for (int k = 0; k < cellNum; k++)
                    {
                        hit[k] = 0;
                    }
                    int count = track.track.Count;
                    if (count >= 2)
                    {
                        EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint? preditem = null;
                        for (int j = 0; j < count; ++j)
                        {
                            EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint shipTrackPoint = track.track[j];
                            if (preditem != null)
                            {
                                // get the ship paramemters of the current line
                                check1 = PropWashModule.CheckCriteria(shipTrackPoint, preditem, param1, criteria1, opt1);
                                check2 = PropWashModule.CheckCriteria(shipTrackPoint, preditem, param2, criteria2, opt2);
                                check3 = PropWashModule.CheckCriteria(shipTrackPoint, preditem, param3, criteria3, opt3);
                                if (check1 && check2 && check3)
                                {
                                    // Every cell is tested against every passing segment, so the
                                    // cost grows with segments times cells.
                                    for (int i = 0; i < cellNum; ++i)
                                    {
                                        cellID = cellIdx == null ? i : cellIdx[i];
                                        Cell cell = m_model.Grid.Cells[cellID];
                                        //get the rectangles of the cell
                                        for (int k = 0; k < 4; ++k)
                                        {
                                            // Pairs node k with the next node, wrapping 3 back to
                                            // 0, to walk the cell's four edges.
                                            int m = (k + 1) % 4;
                                            Common.Geometry.Geometry.Intersect(shipTrackPoint.x, shipTrackPoint.y, preditem.x, preditem.y, cell.Nodes[k].Item1, cell.Nodes[k].Item2, cell.Nodes[m].Item1, cell.Nodes[m].Item2, out X11, out Y11, out X12, out Y12);
                                            // The hit test needs both X12 and Y12 within 0 to 1,
                                            // and hit[i] stops another edge or segment of the same
                                            // track from counting again.
                                            if (X12 >= 0.0 && X12 <= 1.0 && Y12 >= 0.0 && Y12 <= 1.0 && hit[i] == 0)
                                            {
                                                ++cellHit[i];
                                                hit[i] = 1;
                                            }
                                        }
                                    }
                                }
                            }
                            // Kept as the start of the next segment; the first point only seeds
                            // it.
                            preditem = shipTrackPoint;
                        }
                    }
                }
            }
            for (int k = 0; k < cellNum; k++)
            {
                // Cells with no hits get NaN instead of 0 so they read as having no value.
                m_values[k] = cellHit[k] > 0 ? cellHit[k] : float.NaN;
            }
        }

        public override float[][]? GetVerticallyAggregatedValues(double time, int timeIdx, FieldData.FieldRequest lyrOpts, int[]? cellIdx = null)
        {
            if (m_model.PropWash.Ships == null)
            {
                return null;
            }
            // Request fields are reused as the three criterion slots: layer option, ClassOption
            // and level for slot 1; ToxicOption, WQOption and DOCutoff for slot 2; BlockTimeId,
            // TimeOption and TimeLen for slot 3. Each slot holds a parameter code, an operator
            // code and a threshold.
            int shipOpt = lyrOpts.StationId;
            int crOpt1 = lyrOpts.LegacyLayerOption();
            int op1 = lyrOpts.ClassOption;
            // The level goes through text so that a failed parse falls back to 0.
            float cr1 = EVRALIX.Common.Parse.ParseFltSafe(lyrOpts.LegacyLevel().ToString(), 0.0f);
            int crOpt2 = lyrOpts.ToxicOption;
            int op2 = lyrOpts.WQOption;
            float cr2 = lyrOpts.DOCutoff;
            int crOpt3 = lyrOpts.BlockTimeId;
            int op3 = lyrOpts.TimeOption;
            float cr3 = lyrOpts.TimeLen;
            string param = "";
            string unit = "";
            GetShipCount(shipOpt, crOpt1, op1, cr1, crOpt2, op2, cr2, crOpt3, op3, cr3, cellIdx);
            if (shipOpt == -1)
            {
                layerName = "Ship Position Count";
            }
            else
            {
                // GetShips runs again only to fetch the selected ship's name; if it returns null
                // the title ends with an empty name.
                List<ShipInfo> list = GetShips(shipOpt);
                layerName = string.Format("Ship Position Count of {0}", list?[0].ShipInfoData.name);
            }
            // A slot with parameter code 0 adds nothing to the title; the first nonzero slot is
            // joined with "by" and later ones with "and". Example: slot 1 with code 1, operator 2
            // and threshold 5 gives "Ship Position Count by Speed > 5 m/s".
            if (crOpt1 != 0)
            {
                GetParamName(crOpt1, ref param, ref unit);
                layerName += string.Format(" by {0} {1} {2} {3}", param, GetOperator(op1), cr1, unit);
            }
            if (crOpt2 != 0)
            {
                GetParamName(crOpt2, ref param, ref unit);
                if (crOpt1 != 0)
                    layerName += string.Format(" and {0} {1} {2} {3}", param, GetOperator(op2), cr2, unit);
                else
                    layerName += string.Format(" by {0} {1} {2} {3}", param, GetOperator(op2), cr2, unit);
            }
            if (crOpt3 != 0)
            {
                GetParamName(crOpt3, ref param, ref unit);
                if (crOpt1 == 0 && crOpt2 == 0)
                    layerName += string.Format(" by {0} {1} {2} {3}", param, GetOperator(op3), cr3, unit);
                else
                    layerName += string.Format(" and {0} {1} {2} {3}", param, GetOperator(op3), cr3, unit);
            }
            return [m_values];
        }
    }
}
