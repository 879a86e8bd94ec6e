/*
 * Reads an efdc.inp deck into a Model and turns its open-boundary tables into level groups and
 * cells. ReadFromFile makes two passes over the lines. The first pass tracks section separators,
 * reads the project title, Explorer version and release stamp from header lines, lets each
 * registered card pre-scan its header, and queues the data lines. The second pass sends each
 * queued card ID to its CardRegistry reader, passing along a shared index so that each reader
 * consumes its own lines. The ReadOpenBoundary helpers advance a ref index one line per record and
 * build or update OpenBcGroup and BcLevelCell objects, which the later tables look up by position
 * or by column and row. Static flags such as FuncCancel, hasLowerChord and hasNQCMINS carry state
 * across these calls.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public class InputMaster : IDisposable
    {
        #region strings
        /// <summary>
        /// ReadFromFile recognizes a separator line only by its first five dashes or asterisks, so
        /// separators of any length qualify; these constants hold the two forms at full width.
        /// </summary>
        public const string strSeparator = "------------------------------------------------------------------------------";

        public const string strAsterisks = "******************************************************************************";

        #endregion

        #region field data
        /// <summary>
        /// A static cancellation flag. ReadFromFile resets it to false at the start of every read
        /// and checks it after each card dispatch; once it is true, reading stops and the method
        /// returns false.
        /// </summary>
        public static bool FuncCancel = false;
        /// <summary>
        /// This flag and hasNQCMINS are set during the pre-scan when a header line contains LOWER
        /// CHORD or NQCMINS, and both are copied into CardHelpers so that card readers see the same
        /// values. ReadFromFile resets both at the start of each call; as statics they would
        /// otherwise carry over from the previous deck.
        /// </summary>
        public static bool hasLowerChord = false;
        public static bool hasNQCMINS = false;
        public static bool isNew;
        public static bool isMultiDye;

        #endregion

        #region public static members

        /// <summary>
        /// Check-in hook for a card that was read without errors; currently does nothing.
        /// </summary>
        /// <param name="CardNo"></param>
        public static void AddToCheckin(string CardNo)
        {
        }

        /// <summary>
        /// Build up a event log individual record.
        /// </summary>
        /// <param name="CardNo"></param>
        /// <param name="line"></param>
        /// <param name="code">1: not enough data; 2: parse error; 3: duplicate cells; 9: JNP parse error; other: read error</param>
        public static void AddToErrorLog(string CardNo, int line, int code, string fileName = "efdc.inp")
        {
            string errorMsg;
            switch (code)
            {
                case 1:
                    errorMsg = string.Format("Warning: Not enough data in Card {0}, line {1} while reading {2}!",
                        CardNo, line, fileName);
                    LimitedLogger.Log(errorMsg);
                    break;

                case 2:
                    errorMsg = string.Format("Error parsing card {0}, line {1} in {2}!", CardNo, line,
                        fileName);
                    IODiagnostic.Instance.AddError(errorMsg);
                    LimitedLogger.Log(errorMsg);
                    break;

                case 3:
                    errorMsg = string.Format(
                        "Warning: Duplicate BC cells in Card {0}, line {1} while reading {2}!", CardNo, line,
                        fileName);
                    LimitedLogger.Log(errorMsg);
                    break;
                case 9:
                    errorMsg = string.Format("Error parsing JNP file {0}!", CardNo);
                    IODiagnostic.Instance.AddError(errorMsg);
                    LimitedLogger.Log(errorMsg);
                    break;
                default:
                    errorMsg = string.Format("Error reading card {0}, line {1} in {2}!", CardNo, line,
                        fileName);
                    IODiagnostic.Instance.AddError(errorMsg);
                    LimitedLogger.Log(errorMsg);
                    break;
            }

            ;
        }

        /// <summary>
        /// Converts the temperature transport and solar-radiation options of older decks in place.
        /// ReadFromFile calls it once, after every card has been read.
        /// </summary>
        private static void UpdateHeatExChange(Model model)
            {
            // Applies only when the Explorer version is below 12.1, or when it is 12.1 or later
            // but the release stamp is earlier than V20240108; other decks are left as read.
            if (model.ProjEEVer < 12.1 || (model.ProjVersion < Versions.V20240108 && model.ProjEEVer >= 12.1))
                {
                AtmosphericModule atm = model.AtmModule;
                // Each value is remapped once from the TransportOption read at entry. 0 clears the
                // radiation option. 1 keeps radiation option 1 and otherwise sets 2. 2 and 3
                // become 4 with radiation 0. 4 becomes 3 with radiation 3, copying FractionFast
                // into MinFractionTop and the atmospheric Keb into ExtinctionFast. 5 becomes 1
                // with radiation 3 and ExtinctionFast from Keb. Any other value is left unchanged.
                // Because 3 and 4 map onto each other, a second call would change the options
                // again.
                switch (model.TempModule.ControlData.TransportOption)
                    {
                    case 0:
                        model.TempModule.ControlData.SolarRadiation.Option = 0;
                        break;
                    case 1:
                        if (model.TempModule.ControlData.SolarRadiation.Option != 1)
                            model.TempModule.ControlData.SolarRadiation.Option = 2;
                        break;
                    case 2:
                    case 3:
                        model.TempModule.ControlData.TransportOption = 4;
                        model.TempModule.ControlData.SolarRadiation.Option = 0;
                        break;
                    case 4:
                        model.TempModule.ControlData.TransportOption = 3;
                        model.TempModule.ControlData.SolarRadiation.Option = 3;
                        model.TempModule.ControlData.SolarRadiation.MinFractionTop = model.TempModule.ControlData.SolarRadiation.FractionFast;
                        model.TempModule.ControlData.SolarRadiation.ExtinctionFast = atm.Keb;
                        break;
                    case 5:
                        model.TempModule.ControlData.TransportOption = 1;
                        model.TempModule.ControlData.SolarRadiation.Option = 3;
                        model.TempModule.ControlData.SolarRadiation.ExtinctionFast = atm.Keb;
                        break;
                    }

                }

            }
        /// <summary>
        /// Read Open Boundary source data in to Model parameters and arrays.
        /// </summary>
        /// <param name="model">efdc.inp model</param>
        /// <param name="idx">line number to start parsing</param>
        /// <param name="strLines">array of strings</param>
        /// <param name="Length">number of lines to be read</param>
        /// <param name="face">the face of the open boundary</param>
        /// <param name="CardNo"></param>
        public static void ReadOpenBoundary(ref Model model, ref int idx, List<string> strLines, int Length,
             EVRALIX.Common.Enums.FaceType face, string CardNo)
        {


            string[] strA;
            string strID = "";
            int nCnt;
            int errorCount = 0;
            double phase, amp;

            // wval is the card's title line at the entry index, and its column names decide below
            // which optional columns are present. Data records start on the following line.
            string wval = strLines[idx];
            bool IsCellDuplicate = false, hasBadSeriesIndex = false;
            // With no records the index is left unchanged. Otherwise idx advances once per record,
            // so on return it points at the last data line consumed.
            if (Length <= 0) return;

            for (int i = 0; i < Length; i++)
            {
                nCnt = InputUtilities.ParseDataLine(strLines[++idx], out strA, out strID, true);
                // Short lines are logged as warning code 1 and skipped. Any warning or error in
                // the card prevents the final check-in call.
                if (nCnt < 5) //column_num, row_num, mult_factor, [flow_ref_res OR surface_elevation_ref_res], open_bdy_group_name
                {
                    errorCount++;
                    AddToErrorLog(CardNo, i + 1, 1);
                    continue;
                }

                try
                {
                    EVRALIX.EFDC.BoundaryConditions.OpenBcGroup group = null;
                    EVRALIX.EFDC.BoundaryConditions.BcLevelCell cell = null;
                    bool isIDorName = false;
                    bool IsCellFound = false;
                    // Looks for a group with the record's name on the same face and, inside it,
                    // for a cell at the same column and row. The outer loop stops only when the
                    // cell is found. If several groups share the name and face and none holds the
                    // cell, group ends up as the last of them.
                    foreach (EVRALIX.EFDC.BoundaryConditions.OpenBcGroup g in model.BoundaryConditionRepository.BcGroupLevel)
                    {
                        if (g.Options.Name.Equals(strID) && g.Options.Face == face)
                        {
                            group = g;
                            foreach (EVRALIX.EFDC.BoundaryConditions.BcLevelCell c in g.Cells)
                            {
                                if (c.Options != null && c.Options.column_idx == Parse.ParseInt(strA[0]) &&
                                    c.Options.row_idx == Parse.ParseInt(strA[1]))
                                {
                                    IsCellFound = true;
                                    cell = c;
                                    break;
                                }
                            }
                            if (IsCellFound)
                                break;
                        }
                    }
                    // When no group with this name exists on this face, a new one is numbered
                    // Count + 1 (three existing groups give id 4). It is flagged for adding to the
                    // repository once its cell is attached. An empty name is left as the
                    // constructor set it.
                    if (group == null)
                    {
                        int idmax = model.BoundaryConditionRepository.BcGroupLevel.Count + 1;
                        group = new EVRALIX.EFDC.BoundaryConditions.OpenBcGroup(model, idmax);
                        if (!string.IsNullOrEmpty(strID)) group.Options.Name = strID;
                        isIDorName = true;
                    }
                    // The face is written only when the legacy count for that face (NPBS, NPBW,
                    // NPBE or NPBN) is positive; otherwise the group keeps the Face it already
                    // had. Example: face West with NPBW equal to 0 leaves group.Options.Face
                    // unchanged.
                    group.Options.Face = face == EVRALIX.Common.Enums.FaceType.South && model.LegacyData.NPBS > 0
                        ? EVRALIX.Common.Enums.FaceType.South
                        : face == EVRALIX.Common.Enums.FaceType.West && model.LegacyData.NPBW > 0
                            ? EVRALIX.Common.Enums.FaceType.West
                            : face == EVRALIX.Common.Enums.FaceType.East && model.LegacyData.NPBE > 0
                                ? EVRALIX.Common.Enums.FaceType.East
                                : face == EVRALIX.Common.Enums.FaceType.North && model.LegacyData.NPBN > 0
                                    ? EVRALIX.Common.Enums.FaceType.North
                                    : group.Options.Face;
                    // An existing cell at this column and row is reused and overwritten in place;
                    // otherwise a new one is created. Index is the record's 0-based position
                    // within this card.
                    cell = cell ?? new EVRALIX.EFDC.BoundaryConditions.BcLevelCell(model);
                    cell.Type = EVRALIX.EFDC.BoundaryConditions.BoundaryType.OpenBc;
                    cell.Index = i;
                    cell.SetCellIndices(model, Parse.ParseInt(strA[0]), Parse.ParseInt(strA[1]));
                    // Options is created only for a new cell. A reused cell's existing ids are
                    // therefore what the two-argument parses below receive as their second
                    // argument.
                    if (cell.Options == null)
                        cell.Options = new EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary.OpenBoundaryCell(Parse.ParseInt(strA[0]), Parse.ParseInt(strA[1]));
                    // The multiplier is stored on the group, so the last record of a group sets it
                    // for every cell in that group.
                    group.Options.FlowMultiplier = Parse.ParseInt(strA[2]);
                    // IndexOf returns -1 when ISPR is absent and 0 when the title starts with it;
                    // both count as no residual-flow column. Without ISPR the ids are strA[3]
                    // (secondary) and strA[4] (primary). With ISPR, strA[3] is the residual method
                    // and the ids are strA[4] and strA[5].
                    if (wval.IndexOf("ISPR") < 1)
                    {
                        nCnt = 2;
                    }
                    else
                    {
                        group.Options.ResidualFlowMethod = Parse.ParseInt(strA[3]);
                        nCnt = 3;
                    }

                    cell.Options.SecondaryId = Parse.ParseInt(strA[++nCnt], cell.Options.SecondaryId);
                    cell.Options.PrimaryId = Parse.ParseInt(strA[++nCnt], cell.Options.PrimaryId);

                    cell.Options.TangentialFactor = 0;
                    // EFDC+, GVC and generation-3 decks read a tertiary id and a tangential factor
                    // only when nCnt + 3 is still inside strA. Trace without ISPR: nCnt is 4 after
                    // the primary id, so strA needs at least 8 entries, and then strA[5] and
                    // strA[6] are read. Otherwise the factor stays 0.
                    if (model.IsEFDC_GVC || model.IsEFDC_EVRALIX || model.GenEVRALIX == 3)
                    {
                        if ((nCnt + 3 < strA.Length))
                        {
                            cell.Options.TertiaryId = Parse.ParseInt(strA[++nCnt], cell.Options.TertiaryId);
                            cell.Options.TangentialFactor = Parse.ParseFltSafe(strA[++nCnt], cell.Options.TangentialFactor);
                        }
                    }
                    else if (wval.IndexOf("TPCOORD") > 0)
                    {
                        float val = 0.0f;
                        float.TryParse(strA[++nCnt], out val);
                        cell.Options.TangentialFactor = val;
                    }
                    else
                    {
                        cell.Options.TangentialFactor = 0;
                    }

                    // Ids beyond the configured count are reset to 0, and the warning is logged at
                    // most once per call. The primary id is checked only when the secondary id
                    // passed. Example: with NumHarmonicSeries 2, SecondaryId 3 becomes 0.
                    if (cell.Options.SecondaryId > model.JsonInputData.boundary_conditions.openbc.HarmonicSeries
                            .NumHarmonicSeries)
                    {
                        if (!hasBadSeriesIndex)
                        {
                            LimitedLogger.Log(string.Format(Constants.IgnoringBadSeries, EnumHelper.GetDescription(face)));

                        }
                        hasBadSeriesIndex = true;
                        cell.Options.SecondaryId = 0;
                    }
                    else if (cell.Options.PrimaryId > model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries)
                    {
                        if (!hasBadSeriesIndex)
                        {
                            LimitedLogger.Log(string.Format(Constants.IgnoringBadSeries, EnumHelper.GetDescription(face)));

                        }
                        hasBadSeriesIndex = true;
                        cell.Options.PrimaryId = 0;
                    }

                    // PCB and PSB are allocated anew for each record, sized by the harmonic
                    // constituent count, and stay all zeros when HARSER is empty. SecondaryId is
                    // 1-based: id 2 selects HARSER[1], and id 0 falls back to entry 0.
                    cell.PCB = new float[model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];
                    cell.PSB = new float[model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];
                    var series = cell.Options.SecondaryId >= 1 ? cell.Options.SecondaryId - 1 : 0;
                    if (model.HARSER.Count > 0)
                        for (int k = 0; k < model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents; k++)
                        {
                            phase = 0 / model.BoundaryConditionRepository.Tides[k].Period;
                            amp = model.HARSER[series].Tides[k].HarmonicForcing0.Amplitudes[series];
                            cell.PCB[k] = (float)(amp * Math.Cos(phase));
                            cell.PSB[k] = (float)(amp * Math.Sin(phase));
                        }
                    if (!string.IsNullOrEmpty(strID) && group == null)
                    {
                        for (int j = 0; j < model.BoundaryConditionRepository.BcGroupLevel.Count; j++)
                        {
                            if (model.BoundaryConditionRepository.BcGroupLevel[j].Options.Name == strID)
                            {
                                group = model.BoundaryConditionRepository.BcGroupLevel[j];
                                break;
                            }
                        }
                    }
                    else
                    {
                        // This search runs only when the record has a name, and it looks at
                        // same-face groups that already hold cells. A group whose Name equals the
                        // record's name is taken. Failing that, a group whose first cell has this
                        // cell's PrimaryId is adopted and gets the record's name if its own is
                        // empty. Adopting it clears isIDorName, so a group created above is not
                        // added. The first match in list order wins.
                        for (int j = 0; j < model.BoundaryConditionRepository.BcGroupLevel.Count; j++)
                        {
                            if ((model.BoundaryConditionRepository.BcGroupLevel[j].Cells.Count > 0) &&
                                (model.BoundaryConditionRepository.BcGroupLevel[j].Options.Face == face) &&
                                (strID.Length > 0))
                            {
                                if (model.BoundaryConditionRepository.BcGroupLevel[j].Name == strID)
                                {
                                    group = model.BoundaryConditionRepository.BcGroupLevel[j];
                                    break;
                                }
                                else if (model.BoundaryConditionRepository.BcGroupLevel[j].Cells[0].Options.PrimaryId ==
                                         cell.Options.PrimaryId)
                                {
                                    //in EFDC+ data, group name maybe missing, then we can't rely on group name
                                    if (model.BoundaryConditionRepository.BcGroupLevel[j].Options.Name.Length == 0)
                                        model.BoundaryConditionRepository.BcGroupLevel[j].Options.Name = strID;
                                    group = model.BoundaryConditionRepository.BcGroupLevel[j];
                                    isIDorName = false;
                                    break;
                                }

                            }
                        }
                    }

                    // The cell joins whichever group was settled on. A newly created group enters
                    // the repository only here, after its first cell, and only if no existing
                    // group was adopted.
                    cell.Group = group;
                    group.Cells.Add(cell);

                    if (isIDorName) { model.BoundaryConditionRepository.BcGroupLevel.Add(group); }

                    // A record whose column and row already existed in the group is reported with
                    // code 3 (duplicate cells) and counts as an error for check-in.
                    if (IsCellFound)
                    {
                        errorCount++;
                        AddToErrorLog(CardNo, i + 1, 3);
                    }
                }
                catch
                {
                    // Any exception while handling the record, such as an index past the end of
                    // strA, is logged as a parse error (code 2), and the loop moves on to the next
                    // record.
                    errorCount++;
                    AddToErrorLog(CardNo, i + 1, 2);
                }
            }

            // Check-in happens only when every record was read without a warning or an error.
            if (errorCount == 0)
                AddToCheckin(CardNo);
        }

        /// <summary>
        /// Time Series Counts for efdc.inp parser
        /// </summary>
        /// <param name="model"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        static int GetNumberOfTimeSeries(Model model, int key)
        {
            int nSeries;
            // Keys 1 to 8 select the table counts of SaltModule, TempModule, TracerModule,
            // SFLModule, ChemFate, cohesive sediment, non-cohesive sediment and WQModule, in that
            // order; any other key gives 0. ReadOpenBoundaryConditions passes a running 1-based
            // counter that follows the order of its series indices.
            switch (key)
            {
                case 1:
                    nSeries = model.SaltModule.ControlData.NumberOfTimeSeries;
                    break;
                case 2:
                    nSeries = model.TempModule.ControlData.NumberOfTimeSeries;
                    break;
                case 3:
                    nSeries = model.TracerModule.ControlData.NumberOfTimeSeries;
                    break;
                case 4:
                    nSeries = model.SFLModule.ControlData.NumberOfTimeSeries;
                    break;
                case 5:
                    nSeries = model.ChemFate.ControlData.NumberOfTimeSeries;
                    break;
                case 6:
                    nSeries = model.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries;
                    break;
                case 7:
                    nSeries = model.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries;
                    break;
                case 8:
                    nSeries = model.WQModule.ControlData.NumberOfTimeSeries;
                    break;
                default:
                    nSeries = 0;
                    break;
            }

            return nSeries;
        }

        /// <summary>
        /// Matches JetPlume group in an EFDC Model to the input.
        /// </summary>
        /// <param name="boundaries">Input</param>
        /// <param name="groupId"></param>
        /// <param name="groupName"></param>
        /// <param name="NQCTLQ"></param>
        /// <returns></returns>
        public static JetPlumeBcGroup FindBcGroupByIDOrName(List<JetPlumeBcGroup> boundaries, int groupId, string groupName = "", int NQCTLQ = -1)
        {
            // Returns the first group in list order whose Index equals groupId or whose name
            // equals groupName. Both tests run on each element, so an earlier name match wins over
            // a later id match. With the default empty groupName, a group with an empty name also
            // matches. Null is returned when nothing matches.
            foreach (EVRALIX.EFDC.BoundaryConditions.JetPlumeBcGroup b in boundaries)
            {
                if (b.Index == groupId) return b;
                if (b.Options.Name.Equals(groupName)) return b;
            }
            return null;
        }

        /// <summary>
        /// Same for structure group in an EFDC Model.
        /// </summary>
        /// <param name="boundaries"></param>
        /// <param name="groupId"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static StructureBcGroup FindBcGroupByIDOrName(List<StructureBcGroup> boundaries, int groupId, string groupName = "", int NQCTLQ = -1)

        {
            // Uses the same first-match rule as the jet-plume overload: id or name, checked on
            // each element in list order, and null when neither matches.
            foreach (EVRALIX.EFDC.BoundaryConditions.StructureBcGroup b in boundaries)
            {
                if (b.Index == groupId) return b;
                if (b.Options.Name.Equals(groupName)) return b;
            }
            return null;
        }

        /// <summary>
        /// Or for Withdrawal/Return
        /// </summary>
        /// <param name="boundaries"></param>
        /// <param name="NQCTLQ"></param>
        /// <returns></returns>
        public static WithdrawalReturnBcGroup FindBcGroupByIDOrName(List<WithdrawalReturnBcGroup> boundaries, int groupId, string groupName = "", int NQCTLQ = -1)
        {
            // Uses the same first-match rule by id or name, in list order.
            foreach (EVRALIX.EFDC.BoundaryConditions.WithdrawalReturnBcGroup b in boundaries)
            {
                if (b.Index == groupId) return b;
                if (b.Options.Name.Equals(groupName)) return b;
            }
            return null;
        }

        /// <summary>
        /// Find the cell for the different boundary types.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="IQCTLU"></param>
        /// <param name="JQCTLU"></param>
        /// <param name="IQCTLD"></param>
        /// <param name="JQCTLD"></param>
        /// <returns></returns>
        public static BcStructCell FindBcCellStructure(Model model, int IQCTLU, int JQCTLU, int IQCTLD, int JQCTLD)
        {
            // Scans structure groups and their cells in repository order. Returns the first cell
            // whose CheckCell accepts the upstream and downstream column/row pairs, or null.
            foreach (EVRALIX.EFDC.BoundaryConditions.StructureBcGroup g in model.BoundaryConditionRepository.BcGroupStruct)
            {
                for (int j = 0; j < g.Cells.Count; j++)
                {
                    var c = g.Cells[j];
                    if (c.CheckCell(IQCTLU, JQCTLU, IQCTLD, JQCTLD)) return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first withdrawal/return pair whose withdrawal column, row and layer, return
        /// column, row and layer, and flow series id all equal the arguments. A difference in any
        /// one of the seven values skips the pair. Null when none matches.
        /// </summary>
        public static BcWRPair FindBcCellWR(Model model, int iwru, int jwru, int kwru,
                                                        int iwrd, int jwrd, int kwrd, int iQSer)
        {
            foreach (WithdrawalReturnBcGroup gwr in model.BoundaryConditionRepository.BcGroupWR)
            {
                for (int j = 0; j < gwr.Cells.Count; j++)
                {
                    var c = gwr.Cells[j];
                    if ((c.Options.Withdrawal.column_idx == iwru) &&
                        (c.Options.Withdrawal.row_idx == jwru) &&
                        (c.Options.Withdrawal.Layer == kwru) &&
                        (c.Options.Return.column_idx == iwrd) &&
                        (c.Options.Return.row_idx == jwrd) &&
                        (c.Options.Return.Layer == kwrd) &&
                        (c.Options.FlowSeriesId == iQSer))
                        return c;

                }

            }

            return null;
        }

        /// <summary>
        /// Also for Level boundaries: returns the series ids of the cell.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="IBC"></param>
        /// <param name="JBC"></param>
        /// <param name="iSer1"></param>
        /// <param name="iSer2"></param>
        public static void FindBcCellTide(Model model, int IBC, int JBC, ref int iSer1, ref int iSer2)
        {
            // There is no break, so if several level cells share the column and row, the last one
            // in group order supplies the ids. When no cell matches, iSer1 and iSer2 keep the
            // values the caller passed in, which is why ReadOpenBoundaryConditions sets both to 0
            // first.
            foreach (EVRALIX.EFDC.BoundaryConditions.OpenBcGroup g in model.BoundaryConditionRepository.BcGroupLevel)
            {
                foreach (EVRALIX.EFDC.BoundaryConditions.BcLevelCell c in g.Cells)
                {
                    if (c.Options.column_idx == IBC && c.Options.row_idx == JBC)
                    {
                        iSer1 = c.Options.PrimaryId;
                        iSer2 = c.Options.SecondaryId;
                    }
                }
            }
        }

      
        /// <summary>
        /// Reads reference concentration tables for OpenBcGroups and their cells used by C6, C7, C8, C9 readers.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="Length"></param>
        /// <param name="Offset"></param>
        /// <param name="face"></param>
        /// <param name="CardNo"></param>
        public static void ReadOpenBoundaryConditions(ref Model model, ref int idx, List<string> strLines, int Length, int Offset,
            EVRALIX.Common.Enums.FaceType face, string CardNo)
        {
            string[] strA;
            string strID = "";
            int nCnt;
            int errorCount = 0;
            string val = strLines[idx];
            string FaceDescription = "";

            // Records start after the entry line. idx advances one line per record and is left on
            // the last line consumed.
            if (Length <= 0)
                return;
            for (int i = 0; i < Length; i++)
            {
                nCnt = InputUtilities.ParseDataLine(strLines[++idx], out strA, out strID, true);
                // Lines with fewer than ten fields are warned with code 1 and skipped.
                if (nCnt < 10)   // cell column, cell row, SMH, SM, SM, SM, SM, SM, SM, SM 
                {
                    errorCount++;
                    AddToErrorLog(CardNo, i + 1, 1);
                    continue;
                }

                try
                {
                    int col = Parse.ParseInt(strA[0]);
                    int row = Parse.ParseInt(strA[1]);
                    EVRALIX.EFDC.BoundaryConditions.OpenBcGroup group = null;
                    EVRALIX.EFDC.BoundaryConditions.BcLevelCell cell = null;
                    bool isIDorName = false;
                    bool IsCellFound = false;
                    foreach (EVRALIX.EFDC.BoundaryConditions.OpenBcGroup g in model.BoundaryConditionRepository
                        .BcGroupLevel)
                    {
                        // A record with no name matches every group on the requested face. It
                        // therefore lands in the group that holds its column and row, or in the
                        // last same-face group when none does.
                        isIDorName = string.IsNullOrEmpty(strID) || g.Options.Name.Equals(strID);

                        if (isIDorName && g.Options.Face == face)
                        {
                            group = g;
                            isIDorName = true;
                            foreach (EVRALIX.EFDC.BoundaryConditions.BcLevelCell c in g.Cells)
                            { 
                                if (c.Options != null && c.Options.column_idx == col && c.Options.row_idx == row)
                                {
                                    IsCellFound = true;
                                    cell = c;
                                    break;
                                }
                            }
                            if (IsCellFound)
                                break;
                        }
                    }

                    // A new group gets id Count + 1. When the record has no name, the group is
                    // named BcGroupLevel_ followed by that id; with 2 existing groups, an unnamed
                    // record yields BcGroupLevel_3.
                    if (group == null)
                    {
                        int idmax = model.BoundaryConditionRepository.BcGroupLevel.Count + 1;
                        group = new EVRALIX.EFDC.BoundaryConditions.OpenBcGroup(model, idmax);
                        group.Options.Face = face;
                        group.Options.Name = strID == null || strID.Trim() == "" ? "BcGroupLevel_" + idmax : strID.ToString();
                        group.Model = model;
                    }
                    cell = cell ?? new EVRALIX.EFDC.BoundaryConditions.BcLevelCell(model);
                    // The ID is 1-based and continues across tables: with Offset 10, the first
                    // record here gets ID 11.
                    cell.ID = i + Offset + 1;
                    cell.SetCellIndices(model, col, row);
                    cell.Group = group;
                    // The smoothing-step count and the seven series indices belong to the group,
                    // so each record of a group overwrites the values set by the previous one.
                    // indices is reached through cell.Group, which was just set to group.
                    group.Options.SmoothTransitionSteps = Parse.ParseInt(strA[2]);
                    var indices = cell.Group?.Options.SeriesIndices;
                    indices[Common.Enums.SeriesKey.Salinity] = Parse.ParseInt(strA[3], indices[Common.Enums.SeriesKey.Salinity]);
                    indices[Common.Enums.SeriesKey.Temperature] = Parse.ParseInt(strA[4], indices[Common.Enums.SeriesKey.Temperature]);
                    indices[Common.Enums.SeriesKey.Tracer] = Parse.ParseInt(strA[5], indices[Common.Enums.SeriesKey.Tracer]);
                    indices[Common.Enums.SeriesKey.Shellfish] = Parse.ParseInt(strA[6], indices[Common.Enums.SeriesKey.Shellfish]);
                    indices[Common.Enums.SeriesKey.Toxic] = Parse.ParseInt(strA[7], indices[Common.Enums.SeriesKey.Toxic]);
                    indices[Common.Enums.SeriesKey.Cohesive] = Parse.ParseInt(strA[8], indices[Common.Enums.SeriesKey.Cohesive]);
                    indices[Common.Enums.SeriesKey.NonCohesive] = Parse.ParseInt(strA[9], indices[Common.Enums.SeriesKey.NonCohesive]);

                    if (face == EVRALIX.Common.Enums.FaceType.South) FaceDescription = "South ";
                    else if (face == EVRALIX.Common.Enums.FaceType.West) FaceDescription = "West ";
                    else if (face == EVRALIX.Common.Enums.FaceType.East) FaceDescription = "East ";
                    else if (face == EVRALIX.Common.Enums.FaceType.North) FaceDescription = "North ";

                    FaceDescription += "Concentration Table @ cell: ";

                    // c0 runs from 1 alongside the entries of indices. The n-th entry is checked
                    // against GetNumberOfTimeSeries key n and named by SeriesKey value n - 1,
                    // which relies on indices enumerating in that order. An index below 0 or above
                    // the table count is set to the count: 5 with 3 tables becomes 3.
                    int c0 = 1;
                    foreach (var k in indices)
                    {
                        int numTS = GetNumberOfTimeSeries(model, c0);
                        if (indices[k.Key] < 0 || indices[k.Key] > numTS)
                        {
                            LimitedLogger.Log("Warning: " + CardNo + " " + FaceDescription + (i + 1) + " for " + EVRALIX.Common.SystemHelpers.EnumHelper.GetDescription((EVRALIX.Common.Enums.SeriesKey)(c0 - 1)) + ".  Setting the table ID to # of Tables.");

                            indices[k.Key] = numTS;
                        }
                        c0++;
                    }

                    int iSer1;
                    int iSer2;

                    iSer1 = 0;
                    iSer2 = 0;

                    // The series ids are copied from the level cell at the same column and row
                    // anywhere in the repository, which may be this cell itself. When none is
                    // found, both are 0.
                    FindBcCellTide(model, cell.Options.column_idx, cell.Options.row_idx, ref iSer1, ref iSer2);

                    cell.Options.PrimaryId = iSer1;
                    cell.Options.SecondaryId = iSer2;
                    cell.Group = group;
                    // The cell and its group are appended to the repository only when isIDorName
                    // is false after the search. isIDorName holds the value from the last group
                    // examined.
                    if (!isIDorName)
                    {
                        group.Cells.Add(cell);
                        model.BoundaryConditionRepository.BcGroupLevel.Add(group);
                    }


                }
                catch
                {
                    // An exception on a record is logged as a parse error (code 2) and the next
                    // record is read.
                    errorCount++;
                    AddToErrorLog(CardNo, i + 1, 2);
                }
            }

            if (errorCount == 0)
                AddToCheckin(CardNo);
        }

        /// <summary>
        /// Read in the defaults to be used for C6 and C7
        /// </summary>
        public static void ReadOpenBoundaryTransports(ref Model model, ref int index, List<string> strLines, int idx, int Length,
            int Offset, EVRALIX.Common.Enums.FaceType face, string CardNo)
        {
            string[] strA;
            string strID = "";
            int nCnt;
            int errorCount = 0;
            string val = strLines[index];

            // index is the entry line; each record is read from the next line, and index ends on
            // the last line consumed. idx is not a line index: 0 selects the group's
            // ConstantConcentration, and any other value selects its BottomConcentration.
            if (Length <= 0)
                return;
            for (int i = 0; i < Length; i++)
            {
                nCnt = InputUtilities.ParseDataLine(strLines[++index], out strA, out strID, true);
                // The minimum field count is three plus the tracer and ChemFate class counts.
                // Column layout: salinity, temperature, the tracers (at least one column even with
                // no tracer class), shellfish larvae, then the ChemFate classes. With 2 tracers
                // and 1 ChemFate class that is columns 0 to 5, against a minimum of 6 fields.
                if (nCnt < 3 + model.TracerModule.ClassCount + model.ChemFate.ClassCount)
                {
                    errorCount++;
                    AddToErrorLog(CardNo, i + 1, 1);
                    continue;
                }

                try
                {
                    // The lookup uses the same i + Offset + 1 numbering that
                    // ReadOpenBoundaryConditions stores in cell.ID. A cell that is not found
                    // counts as an error without a log entry and blocks check-in.
                    BcLevelCell cell = BoundaryConditionHelpers.FindBcCellByFace(model.BoundaryConditionRepository.BcGroupLevel, face,
                        i + Offset + 1);
                    if (cell != null)
                    {
                        int idx1 = 0;
                        int i1 = model.TracerModule.ClassCount > 0 ? model.TracerModule.ClassCount : 1;
                        // The values go into the group's concentration set, so all cells of a
                        // group share them and the last record for the group wins.
                        var constantConcentration = idx == 0
                            ? cell.Group.Options.ConstantConcentration
                            : cell.Group.Options.BottomConcentration;
                        constantConcentration.Salinity = Parse.ParseFltSafe(strA[idx1++], constantConcentration.Salinity);
                        constantConcentration.Temperature = Parse.ParseFltSafe(strA[idx1++], constantConcentration.Temperature);
                        for (int j = 0; j < i1; j++)
                        {
                            constantConcentration.Tracers[j] = Parse.ParseFltSafe(strA[idx1++], constantConcentration.Tracers[j]);
                        }
                        constantConcentration.ShellfishLarvae = Parse.ParseFltSafe(strA[idx1++], constantConcentration.ShellfishLarvae);
                        for (int j = 0; j < model.ChemFate.ClassCount; j++)
                        {
                            constantConcentration.Chemfate[j] = Parse.ParseFltSafe(strA[idx1++], constantConcentration.Chemfate[j]);
                        }
                    }
                    else
                        errorCount++;
                }
                catch
                {
                    errorCount++;
                    AddToErrorLog(CardNo, i + 1, 2);
                }
            }

            if (errorCount == 0)
                AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads sediment boundary concentrations for each record into the group of the level cell
        /// at position i + Offset + 1 on the given face. idx 0 targets ConstantConcentration and
        /// any other value BottomConcentration. Nothing is read when Length is not positive or
        /// sediments are off.
        /// </summary>
        public static void ReadOpenBoundarySediments(ref Model model, ref int index, List<string> strLines, int idx, int Length,
            int Offset, EVRALIX.Common.Enums.FaceType face, string CardNo)
        {
            string[] strA;
            string strID = "";
            int nCnt;
            int errorCount = 0;
            string val = strLines[index];

            if (Length <= 0 || !model.IsSedimentOn)
                return;

            for (int i = 0; i < Length; i++)
            {
                nCnt = InputUtilities.ParseDataLine(strLines[++index], out strA, out strID, true);
                // Each record needs at least NSXD fields. The first NSED values are the cohesive
                // classes and the next NSND the non-cohesive ones: NSED 2 and NSND 3 read
                // strA[0..1] and then strA[2..4].
                if (nCnt < model.NSXD)
                {
                    errorCount++;
                    AddToErrorLog(CardNo, i + 1, 1);
                    continue;

                }

                try
                {
                    BcLevelCell cell = BoundaryConditionHelpers.FindBcCellByFace(model.BoundaryConditionRepository.BcGroupLevel, face,
                        i + Offset + 1);
                    if (cell != null)
                    {
                        var constantConcentration = idx == 0
                            ? cell.Group.Options.ConstantConcentration
                            : cell.Group.Options.BottomConcentration;

                        for (int j = 0; j < model.NSED; j++)
                            constantConcentration.CohesiveSediment[j] = Parse.ParseFltSafe(strA[j], constantConcentration.CohesiveSediment[j]);
                        for (int j = 0; j < model.NSND; j++)
                            constantConcentration.NonCohesiveSediment[j] = Parse.ParseFltSafe(strA[j + model.NSED], constantConcentration.NonCohesiveSediment[j]);
                    }
                    else
                        errorCount++;
                }
                catch
                {
                    errorCount++;
                    AddToErrorLog(CardNo, i + 1, 2);
                }
                // Reading stops early when the next line contains C52 after its first character.
                // index is then left on the last sediment record, so the caller continues at that
                // card. The check runs after every record, including ones that failed.
                if (strLines[index + 1].IndexOf("C52") > 0)
                {
                    nCnt = 0;
                    break;
                }
            }

            if (errorCount == 0)
                AddToCheckin(CardNo);
        }

        internal static void CheckQC_C6(Model model)
        {

            int AntiO = 0;
            int Active = 0;
            int ncMax = 0;
            // Clamp the scheme options of each constituent and remember the last active one
            for (int ic = 1; ic <= 8; ic++)
            {
                // GetConstituentControl returns a dynamic object, so AntiDiffusion, FluxCorrector
                // and IsActive are bound at run time. Constituents 1 to 8 without a control are
                // skipped. AntiDiffusion outside 0 to 2 and FluxCorrector outside 0 to 1 are reset
                // to 0, and ncMax ends as the highest active constituent number.
                dynamic c = model.GetConstituentControl(ic);
                if (c != null)
                {
                    if (c.AntiDiffusion < 0 || c.AntiDiffusion > 2)
                        c.AntiDiffusion = 0;
                    if (c.AntiDiffusion > 0 && c.IsActive)
                        AntiO = c.AntiDiffusion;
                    if (c.FluxCorrector < 0 || c.FluxCorrector > 1)
                        c.FluxCorrector = 0;
                    if (c.FluxCorrector > 0 && c.IsActive)
                        Active = c.FluxCorrector;
                    if (c.IsActive)
                        ncMax = ic;
                }
            }
            // Checking the model control settings        
            if (model.ISCDCA[1] == 1 && model.HydroModule.ControlData.SolutionMethod.Option == 0)
            {
                AntiO = 0;
                Active = 0;
            }
            // When no constituent is active, each constituent that has a control gets
            // AntiDiffusion 1 and FluxCorrector 1.
            if (ncMax == 0)
            {
                AntiO = 1;
                Active = 1;
                for (int ic = 1; ic <= 8; ic++)
                {
                    dynamic c = model.GetConstituentControl(ic);
                    if (c != null)
                    {
                        c.AntiDiffusion = AntiO;
                        c.FluxCorrector = Active;
                    }
                }
            }

        }

        /// <summary>
        /// Additional reading after card 46 (C46) to refine settings.
        /// </summary>
        /// <param name="model"></param>
        public static void Read_EFDC_WrapUp(ref Model model )
        {
            double val;
            // The start time is re-expressed with a conversion factor of 86400: its value times
            // the old factor is divided by 86400. Example: StartTime 2 with TimeConversion 3600
            // gives 7200 / 86400, about 0.0833.
            double cnvrt = (model.JsonInputData.RunControl.Timing.StartTime * model.JsonInputData.RunControl.Timing.TimeConversion);
            model.JsonInputData.RunControl.Timing.TimeConversion = 86400;
            model.JsonInputData.RunControl.Timing.StartTime = cnvrt / model.JsonInputData.RunControl.Timing.TimeConversion;

            //do a check...
            if ((model.HydroModule.ControlData.SolutionMethod.ExternalMode.Solver != 9) && (model.HydroModule.ControlData.WettingDrying.Option != 0))
            {
                // A modal Yes/No dialog pauses the read whenever the external solver is not 9 and
                // wetting/drying is on. Yes sets solver 9; No keeps the deck's solver.
                DialogResult result = DialogService.Show("Conjugate Gradient Solver with Wetting and Drying not selected (preferred option) is not selected.  Activate?", "EEMS", MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                    model.HydroModule.ControlData.SolutionMethod.ExternalMode.Solver = 9;
            }                            
            if (model.JsonInputData.RunControl.Timing.NTSPTC > 0)
            {
                // val is RefTimePeriod × NFLTMT / NTSPTC, and a maximum dynamic step below twice
                // that value is raised to 3600. Example: 86400 × 1 / 8640 = 10, so a maximum of 15
                // is replaced by 3600 and one of 25 is kept. When NTSPTC is zero or negative, the
                // division is skipped and the safety factor is set to 0.2 instead.
                val = model.JsonInputData.RunControl.Timing.RefTimePeriod * model.Timing.NFLTMT / (double)model.JsonInputData.RunControl.Timing.NTSPTC;
                if (model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.MaxTimeStepSeconds < (val * 2)) 
                    model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.MaxTimeStepSeconds = 3600;
            }
            else
            {
                model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.SafetyFactor = 0.2; 
            }
            if ((model.SedimentModule.SedOrg.Cohesives.ControlData.IsActive) || ((model.SedimentModule.SedOrg.NonCohesives.ControlData.IsActive) && model.KB > 0))
            {
                // The bed porosity is reset to 0.4 only when sediments are on and the value is
                // zero or negative. Each sediment group is switched off when its class count
                // (NSED for cohesive, NSND for non-cohesive) is below 1.
                if(model.IsSedimentOn && model.SedimentModule.ControlData.BedPorosity <= 0) 
                {
                    LimitedLogger.Log("Bad default bed porosity!  Setting to 0.4");
                    model.SedimentModule.ControlData.BedPorosity = 0.4;
                    if (model.SedimentModule.ControlData.IsActive && (model.NSED < 1))  
                        model.SedimentModule.SedOrg.Cohesives.ControlData.IsActive = false;
                    if (model.SedimentModule.ControlData.IsActive && (model.NSND < 1))
                        model.SedimentModule.SedOrg.NonCohesives.ControlData.IsActive = false;                   
                }
            }
            // An active ChemFate module with fewer than one class is switched off.
            if (model.ChemFate.ControlData.IsActive)
                if (model.ChemFate.ClassCount < 1)
                    model.ChemFate.ControlData.IsActive = false;

        }
        #region getMD5Hash(string filename) -> string
        /// <summary>
        /// Converts the filename into an MD5 hash for storage and later comparison.
        /// </summary>
        /// <param name="filename">The full path name to the file</param>
        /// <returns>A string representation of the MD5 hash</returns>
        private static string getMD5Hash(string filename)
        {
            // BitConverter formats the digest as dash-separated byte pairs. Removing the dashes
            // and lowering the case gives a 32-character lowercase hex string. File.OpenRead
            // throws if the file cannot be opened.
            using (var md5 = MD5.Create())
            {
                    using (var stream = File.OpenRead(filename))
                    {
                        var v = md5.ComputeHash(Encoding.UTF8.GetBytes(filename));
                        return BitConverter.ToString(v).Replace("-", "").ToLower();
                    }

            }
        }
        #endregion
        #region ReadFromFile(Model model) -> bool
        /// <summary>
        /// Reads the efdc.inp file in the model's work path into the model.
        /// </summary>
        /// <param name="model"></param>
        /// <returns>false if the file is missing or reading was cancelled</returns>
        public static bool ReadFromFile(Model model)
        {
            // The deck is always efdc.inp in WorkPath. A missing file is reported to IODiagnostic
            // and the log, and false is returned before the model is changed.
            string fpath = Path.Combine(model.WorkPath, "efdc.inp");
            EVRALIX.Common.IODiagnostic.Instance.WorkingFile = "efdc.inp";
            EVRALIX.Common.IODiagnostic.Instance.SetText("Reading EVRALIX's efdc.inp",true);

            float ee_val = 0.0f;

            FuncCancel = false;

            if (File.Exists(fpath) == false)
            {
                string errorMsg = "Error reading " + fpath + "! File doesn't exist. Abort loading model.";
                IODiagnostic.Instance.AddError(errorMsg);
                LimitedLogger.Log(errorMsg);
                return false;
            }

            // The hash is set before any parsing, so it is present even if reading stops later.
            model.Hash = getMD5Hash(fpath);
            string[] strLines = File.ReadAllLines(fpath);

            int Count = strLines.Length;
            // EFDCVer is a sentinel. The release-stamp search in the pre-scan runs only while
            // ProjVersion still equals it, so the first stamp found wins.
            DateTime EFDCVer = Versions.V19900101;

            model.ProjectTitle = "";
            model.ProjVersion = EFDCVer;
            // Each deck starts as a TT deck with generation 0. The pre-scan switches to EFDC+ when
            // a header line identifies it.
            model.IsEFDC_TT = true;
            model.IsEFDC_EVRALIX = false;
            model.IsEFDC_GVC = false;
            model.GenEVRALIX = 0;
            bool firstLine = true;
            bool noKcColumn = false;

            List<string> otherFuture = new List<string>();
            hasLowerChord = false;
            hasNQCMINS = false;
            EVRALIX.EFDC.Input.Cards.CardHelpers.hasLowerChord = false;
            EVRALIX.EFDC.Input.Cards.CardHelpers.hasNQCMINS = false;

            // Pre-scan pass. It walks every line, using firstLine to track whether the current
            // line is read as a header. It reads the title, Explorer version and release stamp
            // from headers and lets each registered card pre-scan its header line. Data lines, and
            // headers whose data follows inline, are queued in otherFuture for the second pass.
            var preScanCtx = new EVRALIX.EFDC.Input.Cards.PreScanContext { Model = model, Lines = strLines };
            int idx, count = 0;
            for (idx = 0; idx < Count; idx++)
            {
                string wline = strLines[idx].Trim();
                // A run of dashes or asterisks marks a new section, and the header normally sits
                // two lines below it. When the title is still unknown and the very next line holds
                // PROJECT NAME, only one line is skipped. The line reached becomes a header line.
                if (wline.StartsWith("-----") || wline.StartsWith("*****"))
                {
                    if (idx < (Count - 1) && string.IsNullOrEmpty(model.ProjectTitle) && strLines[idx + 1].Contains("PROJECT NAME"))
                    {
                        idx++; // if the two lines are pasted together in certain text editors.
                    }
                    else
                    {
                        idx += 2;
                    }
                    
                    if (idx >= Count) break;                    
                    wline = strLines[idx];
                    if (string.IsNullOrEmpty(model.ProjectTitle))
                    {
                        // IndexOf must be above 0, so the label cannot start the line. The title
                        // is the text after the 13 characters of "PROJECT NAME:".
                        var index = wline.IndexOf("PROJECT NAME:");
                        if (index > 0)
                        {
                            model.ProjectTitle = wline.Substring(index + 13).Trim(); 
                        }
                    }
                    firstLine = true;
                }

                if (firstLine)
                {
                    wline = strLines[idx].ToUpper();
                    // #C1 marks a vEFDC deck. count records how many were seen, which drives the
                    // conversion to EFDC+ after the read; the log message is written only once.
                    // The # is then removed so the rest of the header code sees a plain C1 label.
                    if (wline.StartsWith("#C1"))
                    {
                        count++;
                        if (count == 1)
                        {
                            LimitedLogger.Log("Importing vEFDC and converting to EFDC+");
                            // Controls the warning statement, but its not important enough to report multiple times so modifying for printing only once per model import.
                        }
                        wline = wline.Substring(1);
                    }
                    if (!hasLowerChord)
                        hasLowerChord = wline.Contains("LOWER CHORD");
                    EVRALIX.EFDC.Input.Cards.CardHelpers.hasLowerChord = hasLowerChord;
                    EVRALIX.EFDC.Input.Cards.CardHelpers.hasNQCMINS = hasNQCMINS;
                    int j;
                    // The Explorer version is searched for only until one is found. The first
                    // number anywhere in a header that names EFDC+ EXPLORER or EFDC_EXPLORER after
                    // its first character is taken; a header reading EFDC+ EXPLORER 12.1 gives
                    // ProjEEVer 12.1. While ee_val is still 0, headers without either name reset
                    // ProjEEVer to 0.
                    if (ee_val == 0.0f)
                    {
                        j = wline.IndexOf("EFDC+ EXPLORER");
                        if (j == -1)        // check for vEFDC
                        {
                            j = wline.IndexOf("EFDC_EXPLORER");
                        }
                        if (j > 0)
                        {
                            Match match = Regex.Match(wline, @"(\d+\.?\d*)");
                            if (match.Success)
                            {
                                float.TryParse(match.Value, out ee_val);
                            }
                            model.ProjEEVer = ee_val;
                        }

                        else
                        {
                            model.ProjEEVer = 0;
                        }
                    }
                    if (wline.IndexOf("DYNAMIC SOLUTION") > 0 || wline.IndexOf("EVRALIX'S") > 0)
                    {
                        if (wline.IndexOf("EXPLORER") > 0)
                        {
                            model.IsEFDC_EVRALIX = true;
                            model.IsEFDC_TT = false;
                            model.IsEFDC_GVC = false;
                        }
                    }
                    // The release stamp follows REL or VER and a space, and must itself be
                    // followed by whitespace. The forms are tried in turn: an eight-digit yyyymmdd
                    // token beginning with 20, then six-digit yymmdd tokens prefixed with 20, then
                    // a five-digit token whose single month digit gets a leading 0. Each becomes a
                    // yyyy-mm-dd string for Parse.ParseTime.
                    if (model.ProjVersion == EFDCVer)
                    {
                        // Actual rel+time indication for version number
                        Match m1 = Regex.Match(wline, @"(?:REL|VER)\s([2][0][0-2][0-9][0,1][0-9][0-3][0-9])\s");
                        DateTime ModVer;                        
                        if (m1.Success == true)
                        {
                            String s2 = m1.Groups[1].Value;
                            ModVer = Parse.ParseTime(s2.Substring(0, 4) + "-" + s2.Substring(4, 2) + "-" +
                                s2.Substring(6, 2), DateTime.Now);
                            model.ProjVersion = ModVer;
                        }
                        else
                        {
                            // Chicken scratch alternaltes
                            m1 = Regex.Match(wline, @"(?:REL|VER)\s([0,1][0-9][0,1][0-9][0-3][0-9])\s");
                           
                            if (m1.Success == true)
                            {
                                String s2 = m1.Groups[1].Value;
                                ModVer = Parse.ParseTime("20" + s2.Substring(0, 2) + "-" + s2.Substring(2, 2) + "-" + s2.Substring(4, 2), DateTime.Now);
                                model.ProjVersion = ModVer;
                            }
                            else
                            {
                                m1 = Regex.Match(wline, @"(?:REL|VER)\s([0-9][0-9][0,1][0-9][0-3][0-9])\s");
                                if (m1.Success == true)
                                {
                                    String s2 = m1.Groups[1].Value;
                                    ModVer = Parse.ParseTime("20" + s2.Substring(0, 2) + "-" + s2.Substring(2, 2) + "-" + s2.Substring(4, 2),
                                        DateTime.Now);
                                    model.ProjVersion = ModVer;
                                }
                                else
                                {
                                    m1 = Regex.Match(wline, @"(?:REL|VER)\s([01][0-9][\01]?[0-9][0-3][0-9])\s");
                                    if (m1.Success == true)
                                    {
                                        string s2 = m1.Groups[1].Value;
                                        if (s2.Length == 5)  // missing a leading 0
                                        {
                                            ModVer = Parse.ParseTime("20" + s2.Substring(0, 2) + "-0" + s2.Substring(2, 1) + "-" + s2.Substring(3, 2),
                                                DateTime.Now);
                                            model.ProjVersion = ModVer;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // A line that starts with a card label followed by whitespace is passed, with
                    // its index, to that card's PreScan, which can record header settings in
                    // preScanCtx before the second pass.
                    Match cardMatch = Regex.Match(wline.Trim(), @"^(C[1-9][0-9A-Z]*)\s+");
                    if (cardMatch.Success && EVRALIX.EFDC.Input.Cards.CardRegistry.TryGet(cardMatch.Groups[1].Value, out var preCard))
                        {
                        preScanCtx.CurrentIndex = idx;
                        preCard.PreScan(wline, preScanCtx); 
                    }

                    // Any header naming DYNAMIC SOLUTIONS or EVRALIX marks the deck as EFDC+
                    // unless it is GVC. Unlike the earlier check, this one leaves the other type
                    // flags as they are.
                    if (!model.IsEFDC_GVC)
                    {
                        if (wline.Contains("DYNAMIC SOLUTIONS") || wline.Contains("EVRALIX"))
                            model.IsEFDC_EVRALIX = true;
                    }
                    // The VisMud flag is later passed to the C12 to C17 readers.
                    if (wline.IndexOf("VISMUD:") > 0)
                    {
                        preScanCtx.IsVisMud = true;
                    }
                    j = wline.IndexOf("LOWER CHORD");
                    if (j >= 0)
                    {
                        EVRALIX.EFDC.Input.Cards.CardHelpers.hasLowerChord = hasLowerChord = true;
                    }
                    j = wline.IndexOf("NQCMINS");
                    if(j>=0)
                    {
                        EVRALIX.EFDC.Input.Cards.CardHelpers.hasNQCMINS = hasNQCMINS = true;
                    }
                    Match labelMatch = Regex.Match(wline.Trim(), @"^(C[1-9][0-9A-Z]*)\s+");
                    Match hashLabelMatch = Regex.Match(wline.Trim(), @"^(#C[1-9][0-9A-Z]*)\s+");
                    Match prevLabelMatch = null;
                    if (idx > 0)
                        prevLabelMatch = Regex.Match(strLines[idx - 1].Trim(), @"^(C[1-9][0-9A-Z]*)\s+");
                    // A labelled header whose previous line has no label is the first labelled
                    // line after a section break. When the next line is not a separator, the data
                    // follows directly: firstLine is cleared and the header itself is queued, so
                    // the second pass can find its card ID. When a separator follows, or on the
                    // last line, idx moves ahead two lines plus the loop's own step, and firstLine
                    // stays true.
                    if ((labelMatch.Success || hashLabelMatch.Success) && prevLabelMatch != null && prevLabelMatch.Success == false)
                    {
                        if (idx < (Count - 1))   
                        {
                            if (strLines[idx + 1].Contains("-----") == false)
                            {
                                // correct for builds of efdc.inp in Python
                                firstLine = false;
                                otherFuture.Add(wline);
                            }
                            else
                            {
                                idx = idx + 2;
                            }
                        }
                        else
                        {
                            idx = idx + 2;
                        }
                    }
                }
                else
                {
                    // Once firstLine is false, every line is queued, trimmed but not upper-cased,
                    // until the next separator line turns header mode back on.
                    otherFuture.Add(wline);
                }
            }
            // Called after the pre-scan and before any card is read.
            preScanCtx.ApplyToModel();
            if (model.HydroModule != null)
            {
                // The solution method option is set to 1 for every deck with a hydro module. An
                // edge factor outside 0 to 1 is then reset to 1.
                model.HydroModule.ControlData.SolutionMethod.Option = 1;
            }               

                if (model.HydroModule.ControlData.Turbulence.Horizontal.EdgeFactor < 0 ||
                    model.HydroModule.ControlData.Turbulence.Horizontal.EdgeFactor > 1)
                    model.HydroModule.ControlData.Turbulence.Horizontal.EdgeFactor = 1;

            if (model.IsEFDC_EVRALIX == true)
                model.JsonInputData.RunControl.RuntimeStatus.Enabled = true;

            // The trailing backslash is trimmed so that Path.GetFileName returns the last folder
            // name as RunID; a path ending in \case1\ gives case1. With the backslash left on,
            // GetFileName would return an empty string.
            if (model.WorkPath != null) 
                model.WorkPath = model.WorkPath.TrimEnd('\\');
            model.RunID = Path.GetFileName(model.WorkPath);
            // Now parse the two variable records
            for (int nwavnt = 0; nwavnt < otherFuture.Count; nwavnt++)
            {
                // Second pass over the queued lines. The first card label followed by whitespace
                // anywhere in the line gives cardId, and its registered reader runs with the
                // shared Index. Each reader leaves Index on the last line it consumed, so the loop
                // step resumes at the next unread line. Lines without a registered card are passed
                // over.
                string wline = otherFuture[nwavnt].Trim();
                Match matched = Regex.Match(wline, @"(C[0-9]+[0-9A-Z]*)\s+");
                string cardId = matched.Success ? matched.Value.Trim() : string.Empty;

                if (cardId == "C1" || cardId == "C2" || cardId == "C2A" || cardId == "C3" || cardId == "C4" || cardId == "C5" || cardId == "C7" || cardId == "C8" || cardId == "C10" || cardId == "C11" || cardId == "C11A")
                {
                    if (EVRALIX.EFDC.Input.Cards.CardRegistry.TryGet(cardId, out var card))
                    {
                        var readCtx = new EVRALIX.EFDC.Input.Cards.CardReadContext
                        {
                            Model = model,
                            Lines = otherFuture,
                            Index = nwavnt,
                            CardId = cardId
                        };
                        card.Read(readCtx);
                        nwavnt = readCtx.Index;
                    }
                }
                else if (cardId == "C1A")
                {
                    // C1A is read only for GVC decks, GenEVRALIX 3, or TT decks that the pre-scan
                    // marked as new.
                    if ((model.IsEFDC_GVC || model.GenEVRALIX == 3 || model.IsEFDC_TT && preScanCtx.IsNewEFDC_TT) && EVRALIX.EFDC.Input.Cards.CardRegistry.TryGet(cardId, out var card))
                        {
                        var readCtx = new EVRALIX.EFDC.Input.Cards.CardReadContext
                        {
                            Model = model,
                            Lines = otherFuture,
                            Index = nwavnt,
                            CardId = cardId
                        };
                        card.Read(readCtx);
                        nwavnt = readCtx.Index;
                    }
                }
                else if (cardId == "C6" || cardId == "C6ISTRAN")
                {
                    // A C6ISTRAN header is read by the C6 reader, while CardId still carries
                    // C6ISTRAN.
                    if (EVRALIX.EFDC.Input.Cards.CardRegistry.TryGet(cardId == "C6ISTRAN" ? "C6" : cardId, out var card))
                    {
                        var readCtx = new EVRALIX.EFDC.Input.Cards.CardReadContext
                        {
                            Model = model,
                            Lines = otherFuture,
                            Index = nwavnt,
                            CardId = cardId
                        };
                        card.Read(readCtx);
                        nwavnt = readCtx.Index;
                    }
                }
                else if (cardId == "C9" || cardId == "C9A")
                {
                    if (EVRALIX.EFDC.Input.Cards.CardRegistry.TryGet(cardId, out var card))
                    {
                        // Flag carries noKcColumn from one read to the next, so what the C9 reader
                        // records is handed to the C9A reader and to any later C9 card.
                        var readCtx = new EVRALIX.EFDC.Input.Cards.CardReadContext
                        {
                            Model = model,
                            Lines = otherFuture,
                            Index = nwavnt,
                            CardId = cardId,
                            Flag = noKcColumn
                        };
                        card.Read(readCtx);
                        nwavnt = readCtx.Index;
                        noKcColumn = readCtx.Flag;
                    }
                }
                else if (cardId == "C11B")
                {
                    // A C11B header that lists both ISCORTBCD and FSCORTBC clears IsNewEFDC_TT
                    // before the card is read, so later reads that consult it see false.
                    if (preScanCtx.IsNewEFDC_TT && wline.StartsWith("C11B") && wline.IndexOf("ISCORTBCD") > 0 && wline.IndexOf("FSCORTBC") > 0)
                        preScanCtx.IsNewEFDC_TT = false;
                    if (EVRALIX.EFDC.Input.Cards.CardRegistry.TryGet(cardId, out var card))
                    {
                        var readCtx = new EVRALIX.EFDC.Input.Cards.CardReadContext
                        {
                            Model = model,
                            Lines = otherFuture,
                            Index = nwavnt,
                            CardId = cardId
                        };
                        card.Read(readCtx);
                        nwavnt = readCtx.Index;
                    }
                }
                else if (cardId == "C12" || cardId == "C12A" || cardId == "C12B" || cardId == "C13" ||
                         cardId == "C14" || cardId == "C14A" || cardId == "C14B" || cardId == "C14C" || cardId == "C14D" ||
                         cardId == "C15" || cardId == "C16" || cardId == "C17")
                {
                    if (EVRALIX.EFDC.Input.Cards.CardRegistry.TryGet(cardId, out var card))
                    {
                        // Cards C12 to C17 also receive the pre-scan's new-format and VisMud
                        // flags.
                        var readCtx = new EVRALIX.EFDC.Input.Cards.CardReadContext
                        {
                            Model = model,
                            Lines = otherFuture,
                            Index = nwavnt,
                            CardId = cardId,
                            IsNewFormat = preScanCtx.IsNewEFDC_EVRALIX,
                            IsVisMud = preScanCtx.IsVisMud
                        };
                        card.Read(readCtx);
                        nwavnt = readCtx.Index;
                    }
                }
                else if (cardId == "C18" || cardId == "C19" || cardId == "C20" || cardId == "C21" || cardId == "C21A" ||
                         cardId == "C21B" || cardId == "C21C" || cardId == "C22" || cardId == "C22B" || cardId == "C23" || cardId == "C24" || cardId == "C25" ||
                         cardId == "C26" || cardId == "C27" || cardId == "C28" || cardId == "C29" || cardId == "C30" || cardId == "C31" || cardId == "C32" || cardId == "C32A" || cardId == "C32B" ||
                         cardId == "C33" || cardId == "C33A" || cardId == "C34" || cardId == "C35")
                {
                    if (EVRALIX.EFDC.Input.Cards.CardRegistry.TryGet(cardId, out var card))
                    {
                        var readCtx = new EVRALIX.EFDC.Input.Cards.CardReadContext
                        {
                            Model = model,
                            Lines = otherFuture,
                            Index = nwavnt,
                            CardId = cardId
                        };
                        card.Read(readCtx);
                        nwavnt = readCtx.Index;
                    }

                    if (cardId == "C35")
                    {
                        // After C35, NQWR is set to the total number of withdrawal/return cells
                        // across all groups; groups with 2 and 3 cells give 5.
                        int c = 0;
                        foreach (BoundaryConditions.WithdrawalReturnBcGroup g in model.BoundaryConditionRepository.BcGroupWR)
                        {
                            c += g.Cells.Count;
                        }
                        model.LegacyData.NQWR = c;
                    }
                }
                else
                {
                    if (EVRALIX.EFDC.Input.Cards.CardRegistry.TryGet(cardId, out var card))
                    {
                        var readCtx = new EVRALIX.EFDC.Input.Cards.CardReadContext
                        {
                            Model = model,
                            Lines = otherFuture,
                            Index = nwavnt,
                            CardId = cardId
                        };
                        // The remaining cards are read only when their ShouldRead accepts the
                        // context. C46 triggers Read_EFDC_WrapUp whenever its reader is
                        // registered, even if the read itself was skipped.
                        if (card.ShouldRead(readCtx))
                        {
                            card.Read(readCtx);
                            nwavnt = readCtx.Index;
                        }

                        if (cardId == "C46")
                            Read_EFDC_WrapUp(ref model);
                    }
                }

                // This is a way to skip bad reading the rest of the cards
                if (FuncCancel == true)
                {
                    string ErrorStg;
                    // The card at which reading stopped is reported to IODiagnostic and the log.
                    // False is returned without running the latitude, heat-exchange and vEFDC
                    // conversion steps below.
                    ErrorStg = "Reading efdc.inp stopped at card " + cardId +
                                    ": the deck does not describe a usable model (see the log). The cards after it were not read.";
                    IODiagnostic.Instance.AddError(ErrorStg);
                    LimitedLogger.Log(ErrorStg);
                    // bad error with the Card reader
                    return false;
                }

            }
            // The latitude comes from the Coriolis parameter f = 2Ω sin(latitude) with Ω =
            // 7.291E-05 rad/s: f = 1E-04 gives asin(0.686), about 43.3 degrees. An f larger in
            // size than 2Ω makes Math.Asin return NaN.
            if (model.AtmModule.ControlData.Latitude == 0 && model.JsonInputData.CoordinateSystems.Horizontal.UtmZone != 0) // otherWise, it has been read in from card C19
                model.AtmModule.ControlData.Latitude = Math.Asin(model.HydroModule.ControlData.Coriolis.Constant
                    / (2 * 7.291E-05)) * 180 / Math.PI;
 
            // Runs once, after every card has been read, because the remap depends on the final
            // ProjEEVer, ProjVersion and TransportOption, and a second run would change the
            // options again.
            UpdateHeatExChange(model);           

            // Convert imported vEFDC settings to EFDC+
            if (count > 0)
            {
                // When any #C1 header was seen, the deck is switched to EFDC+, SetEFDC_Type
                // refreshes the type-dependent settings, and fixed linkage and output settings are
                // applied. The per-index settings are written for indices 0 to 6.
                model.IsEFDC_EVRALIX = true;
                model.IsEFDC_TT = false;
                model.IsEFDC_GVC = false;
                model.SetEFDC_Type();
                model.JsonInputData.Linkages.Explorer.Interval = 60;
                model.Linkage.ISPPH = 1;
                model.Linkage.IPPHXY = 3;
                model.Dummy.NPVPH = model.Linkage.GetNPPPH();
                model.Dummy.ISVPH = 1;
                model.Dummy.IVPHXY = 3;
                for (int i = 0; i < 7; i++)
                {
                    model.Dummy.ISSPH[i] = 1;
                    model.Dummy.NPSPH[i] = model.Linkage.GetNPPPH();
                    model.JsonInputData.Linkages.ResidualTransport.ScalarContours.At(i).Format= 3;
                }
            }
            return true;

        }
        /// <summary>
        /// Nothing to release; every other member of the class is static.
        /// </summary>
        public void Dispose()
        {

        }
        #endregion

        #endregion
    }
}
