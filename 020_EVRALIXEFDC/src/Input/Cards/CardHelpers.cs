/*
 * Parses the open-boundary cards of an EFDC input file into the model's level boundary groups and
 * their cells, and provides lookups for jet/plume, structure and withdrawal/return groups and
 * cells. Each reader reads Length data lines that follow the header line at the passed index, and
 * advances that index by reference. ReadOpenBoundary and ReadOpenBoundaryConditions find or create
 * a group by name and face and a cell by column and row, then fill them from the line's tokens.
 * ReadOpenBoundaryTransports and ReadOpenBoundarySediments only update groups found through a cell
 * searched by i + Offset + 1, the same value ReadOpenBoundaryConditions stores as a cell's ID.
 * Every reader records per-line errors and checks the card in only when its error count stays at
 * zero.
 */
using System;
using System.Collections.Generic;

using EVRALIX.Common.Enums;
using static EVRALIX.Common.Parse;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Common.SystemHelpers;
using System.Linq;

namespace EVRALIX.EFDC.Input.Cards
{
    /// <summary>
    /// Static utility methods for parsing EFDC input cards into boundary condition groups and cells.
    /// </summary>
    public static class CardHelpers
    {
        /// <summary>Indicates whether a lower-chord boundary has been encountered during parsing.</summary>
        public static bool hasLowerChord = false;

        /// <summary>Indicates whether the NQCMINS data element is present.</summary>
        public static bool hasNQCMINS = false;

        /// <summary>Indicates whether the current parsing session uses the new EFDC input format.</summary>
        public static bool isNew = false;

        /// <summary>
        /// Reads open boundary cell data from the specified input card lines and populates
        /// the corresponding open boundary condition groups and cells in the model.
        /// </summary>
        /// <param name="model">The EFDC model to update with parsed boundary data.</param>
        /// <param name="idx">The current line index; advanced past each parsed cell line.</param>
        /// <param name="strLines">The full list of input file lines.</param>
        /// <param name="Length">The number of open boundary cell entries to parse.</param>
        /// <param name="face">The cardinal face (north, south, east, or west) these cells belong to.</param>
        /// <param name="CardNo">The card number string used for error logging.</param>
        public static void ReadOpenBoundary(ref Model model, ref int idx, List<string> strLines, int Length, FaceType face, string CardNo)
        {
            string[] strValues;
            string strName = "";
            int tokens;
            int i;

            int nErrorCount = 0;
            int row_idx, col_idx;
            double HarPeriodSeconds;
            double waterSurfaceAmplitude;
            // Captured before the loop advances idx, so it holds the card's header line; the ISPR
            // and TPCOORD checks below inspect this header, not the data line.
            string strLine = strLines[idx];
            // Set after the first bad series index, so the warning is logged at most once per call
            // while every later bad index is still reset.
            bool isBreak = false;

            if (Length > 0)
            {
                for (i = 0; i < Length; i++)
                {

                    // The pre-increment reads the line after the current one, so on return idx
                    // points at the last data line consumed; ParseDataLine also returns the line's
                    // name in strName.
                    tokens = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out strName, true);
                    // A line needs at least column, row, flow multiplier and two series ids;
                    // shorter lines are logged with error code 1 and skipped.
                    if (tokens >= 5)
                    {
                        try
                        {
                            OpenBcGroup existGroup = null;
                            BcLevelCell existCell = null;
                            bool isExist = false;
                            bool setExistingCell = false;
                            bool isSeriesIndexes = false;

                            col_idx = ParseInt(strValues[0], 0);
                            row_idx = ParseInt(strValues[1], 0);

                            //loop through existing boundaries. If the provided NAME matches the boundary name and the provided
                            // direction matches the boundary face it is assigned to this boundary cell
                            foreach (OpenBcGroup b in model.BoundaryConditionRepository.BcGroupLevel)
                            {
                                // Loops over groups with the same name on this face; if the cell
                                // is not found, the search continues, so existGroup ends as the
                                // group holding the cell or the last matching group.
                                if (b.Options.Name.Equals(strName) && b.Options.Face == face)
                                {
                                    existGroup = b;

                                    foreach (var c in b.Cells)
                                    {
                                        if (c.Options != null && c.Options.column_idx == col_idx && c.Options.row_idx == row_idx)
                                        {
                                            isExist = true;
                                            existCell = c;
                                            setExistingCell = true;
                                            break;
                                        }
                                    }
                                    if (setExistingCell) break;
                                }
                            }

                            //if not set an open boundary condition
                            if (existGroup == null)
                            {
                                // New groups are numbered one past the current count, so with 3
                                // groups the new one gets number 4.
                                int number = model.BoundaryConditionRepository.BcGroupLevel.Count + 1;

                                existGroup = new OpenBcGroup(model, number);
                                if (!string.IsNullOrEmpty(strName))
                                {
                                    existGroup.Options.Name = strName;
                                }

                                // Marks the group as new so it is appended to BcGroupLevel at the
                                // end, unless the unnamed-line matching below swaps it for an
                                // existing group.
                                isSeriesIndexes = true;
                            }

                            //set open boundary condition parameter values
                            //Type = 3 refers to the EFDC type number when reading in an input file
                            OpenBoundaryGroup grp = existGroup.Options;



                            // The face is taken from the card only when the legacy count of
                            // boundary cells for that face is positive; otherwise the group keeps
                            // the face it already had.
                            grp.Face = face switch
                            {
                                FaceType.South when model.LegacyData.NPBS > 0 => FaceType.South,
                                FaceType.West when model.LegacyData.NPBW > 0 => FaceType.West,
                                FaceType.East when model.LegacyData.NPBE > 0 => FaceType.East,
                                FaceType.North when model.LegacyData.NPBN > 0 => FaceType.North,
                                _ => existGroup.Options.Face
                            };

                            // A cell found at the same column and row is reused, so its earlier
                            // series ids serve as fallbacks when the new values do not parse.
                            existCell = existCell ?? new BcLevelCell(model);
                            existCell.Type = EVRALIX.EFDC.BoundaryConditions.BoundaryType.OpenBC;
                            // Index is the zero-based position of the line within this card, not
                            // an ID.
                            existCell.Index = i;
                            existCell.SetCellIndices(model, ParseInt(strValues[0], 0), ParseInt(strValues[1], 0)); //cells can be bridges

                            // Options are created only when missing, so existing ids and
                            // coordinates on a reused cell survive.
                            existCell.Options = existCell.Options ?? new OpenBoundaryCell(ParseInt(strValues[0], 0), ParseInt(strValues[1], 0));
                            existGroup.Options.FlowMultiplier = ParseInt(strValues[2], 0);

                            // Without ISPR in the header, the ids start at column 3; with it,
                            // column 3 holds the residual flow method and the ids start at column
                            // 4.
                            if (strLine.IndexOf("ISPR") < 1)
                            {
                                tokens = 2;
                            }
                            else
                            {
                                existGroup.Options.ResidualFlowMethod = ParseInt(strValues[3], 0);
                                tokens = 3;
                            }

                            // The pre-increments walk the columns: with tokens = 2, SecondaryId
                            // comes from column 3 and PrimaryId from column 4; with tokens = 3,
                            // they come from columns 4 and 5. If a column is missing, the
                            // exception is caught below and logged with code 2.
                            existCell.Options.SecondaryId = ParseInt(strValues[++tokens], existCell.Options.SecondaryId);
                            existCell.Options.PrimaryId = ParseInt(strValues[++tokens], existCell.Options.PrimaryId);
                            existCell.Options.TangentialFactor = 0;


                            // For these formats, two more values (tertiary id and tangential
                            // factor) are read only when both exist; with tokens = 4 the check
                            // needs at least 7 values, so columns 5 and 6 are present.
                            if (model.IsEFDC_GVC || model.IsEFDC_EVRALIX || model.GenEVRALIX == 3)
                            {
                                if (tokens + 2 < strValues.Length)
                                {
                                    existCell.Options.TertiaryId = ParseInt(strValues[++tokens], existCell.Options.TertiaryId);
                                    existCell.Options.TangentialFactor = ParseFltSafe(strValues[++tokens], existCell.Options.TangentialFactor);
                                }
                            }


                            else if (strLine.IndexOf("TPCOORD") > 0)
                            {
                                float tangentialFactor = 0.0f;
                                // TryParse leaves tangentialFactor at 0 when the column does not
                                // parse, so a bad value yields a factor of 0.
                                Single.TryParse(strValues[++tokens], out tangentialFactor);

                                existCell.Options.TangentialFactor = tangentialFactor;
                            }
                            else
                            {

                                existCell.Options.TangentialFactor = 0;
                            }

                            // A harmonic series id above the configured count is reset to 0;
                            // PrimaryId is checked against the time series count only when
                            // SecondaryId passed.
                            if (existCell.Options.SecondaryId > model.JsonInputData.boundary_conditions.openbc.HarmonicSeries.NumHarmonicSeries)
                            {
                                if (!isBreak)
                                {
                                    LimitedLogger.Log(string.Format(Constants.IgnoringBadSeries, face.GetDescription()));
                                }

                                isBreak = true;
                                existCell.Options.SecondaryId = 0;
                            }
                            else if (existCell.Options.PrimaryId > model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries)
                            {
                                if (!isBreak)
                                {
                                    LimitedLogger.Log(string.Format(Constants.IgnoringBadSeries, face.GetDescription()));
                                }

                                isBreak = true;
                                existCell.Options.PrimaryId = 0;
                            }

                            //Compile tidal arrays for diagnostic reporting purposes
                            existCell.PCB = new float[model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];
                            existCell.PSB = new float[model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];

                            // Converts the one-based series id to a zero-based index; an id of 0
                            // also maps to 0.
                            int j = existCell.Options.SecondaryId >= 1 ? (existCell.Options.SecondaryId - 1) : 0;
                            if (model.HARSER.Count > 0)
                            {
                                for (int k = 0; k < model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents; k++)
                                {
                                    HarPeriodSeconds = 0.0 / model.BoundaryConditionRepository.Tides[k].Period;
                                    waterSurfaceAmplitude = model.HARSER[j].Tides[k].HarmonicForcing0.Amplitudes[j];
                                    existCell.PCB[k] = (float)(waterSurfaceAmplitude * Math.Cos(HarPeriodSeconds));
                                    existCell.PSB[k] = (float)(waterSurfaceAmplitude * Math.Sin(HarPeriodSeconds));
                                }
                            }

                            // An unnamed line joins an existing group on the same face whose first
                            // cell uses the same PrimaryId; the group created above is then
                            // dropped and not appended.
                            if (string.IsNullOrEmpty(strName) == true)
                            {
                                for (int k = 0; k < model.BoundaryConditionRepository.BcGroupLevel.Count; k++)
                                {
                                    OpenBcGroup bdry = model.BoundaryConditionRepository.BcGroupLevel[k];
                                    if (bdry.Cells.Count > 0 && bdry.Cells[0].Options.PrimaryId == existCell.Options.PrimaryId)
                                    {
                                        if (bdry.Options.Face == face)
                                        {
                                            //map set btw. north & south face (compared by time series index)
                                            existGroup = bdry;
                                            isSeriesIndexes = false;
                                            break;
                                        }
                                    }
                                }
                            }

                            // The group link is set before the cell is added, so the group's cell
                            // list and the cell's back-reference agree.
                            existCell.Group = existGroup;

                            //cell is created so can add to grp
                            existGroup.Cells.Add(existCell);

                            // Only a newly created group that was not replaced by the unnamed-line
                            // match is appended, which keeps each group in the list once.
                            if (isSeriesIndexes) model.BoundaryConditionRepository.BcGroupLevel.Add(existGroup);

                            // A line whose cell already existed at the same column and row counts
                            // as an error with code 3, so the card is not checked in.
                            if (isExist)
                            {
                                nErrorCount++;
                                InputMaster.AddToErrorLog(CardNo, i + 1, 3);
                            }

                        }
                        catch
                        {

                            nErrorCount++;
                            // Any exception while handling the line, such as a missing column or a
                            // failed lookup, is recorded with code 2 and parsing moves to the next
                            // line.
                            InputMaster.AddToErrorLog(CardNo, i + 1, 2);
                        }
                    }
                    else
                    {
                        nErrorCount++;
                        InputMaster.AddToErrorLog(CardNo, i + 1, 1);
                    }
                }
            }
            // The card is checked in only when every line parsed without an error.
            if (nErrorCount == 0)
            {
                InputMaster.AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads open boundary condition cell timeseries index data from the input card lines
        /// and populates the corresponding boundary condition cells in the model.
        /// </summary>
        /// <param name="model">The EFDC model to update with parsed boundary condition indices.</param>
        /// <param name="idx">The current line index; advanced past each parsed cell line.</param>
        /// <param name="strLines">The full list of input file lines.</param>
        /// <param name="Length">The number of boundary condition cell entries to parse.</param>
        /// <param name="Offset">The offset added to each cell ID during parsing.</param>
        /// <param name="face">The cardinal face these cells belong to.</param>
        /// <param name="CardNo">The card number string used for error logging.</param>
        public static void ReadOpenBoundaryConditions(ref Model model, ref int idx, List<string> strLines, int Length, int Offset, FaceType face, string CardNo)
        {
            string[] strValues; string strName = ""; int tokens;
            int i;
            int nErrorCount = 0;
            // Holds the header line at the starting index; the loop below advances idx before each
            // read.
            string strLine = strLines[idx];
            string tableType = "";

            if (Length > 0)
            {
                for (i = 0; i < Length; i++)
                {

                    tokens = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out strName, true); ;
                    // Ten values are required: column, row, smooth transition steps and seven
                    // series indices.
                    if (tokens >= 10)
                    {
                        try
                        {
                            int col_idx = ParseInt(strValues[0], 0);
                            int row_idx = ParseInt(strValues[1], 0);

                            OpenBcGroup existGroup = null;
                            BcLevelCell existCell = null;

                            // Find the matching BC cell or create a new one
                            bool isExist = false;
                            foreach (OpenBcGroup bc in model.BoundaryConditionRepository.BcGroupLevel)
                            {
                                // An unnamed line matches any group on this face; a named line
                                // matches only a group with that name.
                                var isNameMatch_OR_Unnamed = string.IsNullOrEmpty(strName) || bc.Options.Name.Equals(strName);

                                // Check if this group has a cell at the specified column and row
                                if (isNameMatch_OR_Unnamed && bc.Options.Face == face)
                                {
                                    // Overwritten by each matching group, so without a cell match
                                    // existGroup ends as the last group on this face that passed
                                    // the name check.
                                    existGroup = bc;

                                    foreach (var cell in bc.Cells)
                                    {
                                        if (cell.Options != null && cell.Options.column_idx == col_idx && cell.Options.row_idx == row_idx)
                                        {
                                            existCell = cell;
                                            isExist = true;
                                            break;
                                        }
                                    }
                                    if (isExist) break;
                                }
                            }

                            // Remembered so the new group is appended to BcGroupLevel only once,
                            // after its cell has been filled.
                            bool isNull = existGroup is null;
                            // If no existing group was found, create a new one
                            if (isNull)
                            {
                                int groupIndex = model.BoundaryConditionRepository.BcGroupLevel.Count + 1;
                                // An unnamed new group is named from its number: with 3 groups, it
                                // becomes BcGroupLevel_4.
                                existGroup = new OpenBcGroup(model, groupIndex) { Options = { Face = face } };
                                existGroup.Options.Name = string.IsNullOrEmpty(strName) ? "BcGroupLevel_" + groupIndex : strName;

                                existGroup.Model = model;
                            }

                            // If no existing cell was found, create a new one
                            existCell = existCell ?? new BcLevelCell(model);

                            // The ID is the card position plus Offset, one-based: with Offset 5,
                            // the first line gets ID 6. The transport and sediment readers search
                            // by the same expression.
                            existCell.ID = i + Offset + 1;

                            // Set the cell's column and row indices
                            existCell.SetCellIndices(model, col_idx, row_idx);
                            existCell.Group = existGroup;
                            // Set the smooth transition steps for the group
                            existGroup.Options.SmoothTransitionSteps = ParseInt(strValues[2], existGroup.Options.SmoothTransitionSteps);

                            // The series indices belong to the group, so every cell in a group
                            // shares them and the last line read for that group sets the final
                            // values.
                            var indicies = existCell.Group.Options.SeriesIndices;

                            // Set the boundary type indices for the cell
                            indicies[SeriesKey.Salinity] = ParseInt(strValues[3], indicies[SeriesKey.Salinity]);
                            indicies[SeriesKey.Temperature] = ParseInt(strValues[4], indicies[SeriesKey.Temperature]);
                            indicies[SeriesKey.Tracer] = ParseInt(strValues[5], indicies[SeriesKey.Tracer]);
                            indicies[SeriesKey.Shellfish] = ParseInt(strValues[6], indicies[SeriesKey.Shellfish]);
                            indicies[SeriesKey.Toxic] = ParseInt(strValues[7], indicies[SeriesKey.Toxic]);
                            indicies[SeriesKey.Cohesive] = ParseInt(strValues[8], indicies[SeriesKey.Cohesive]);
                            indicies[SeriesKey.NonCohesive] = ParseInt(strValues[9], indicies[SeriesKey.NonCohesive]);

                            // Builds the face label used in the warning text below, for example
                            // "West Concentration Table @ cell: ".
                            if (existGroup.Options.Face == FaceType.South) tableType = "South ";
                            else if (existGroup.Options.Face == FaceType.West) tableType = "West ";
                            else if (existGroup.Options.Face == FaceType.East) tableType = "East ";
                            else if (existGroup.Options.Face == FaceType.North) tableType = "North ";

                            tableType += "Concentration Table @ cell: ";

                            // Check for Warnings: Bad Series Indices
                            int enumInt = 1;
                            // enumInt counts entries in enumeration order, so the Nth entry is
                            // checked against GetNumberOfTimeSeries key N and named by SeriesKey
                            // value N-1.
                            foreach (var index in indicies)
                            {
                                int typeMaxValue = GetNumberOfTimeSeries(model, enumInt);

                                // Negative indices and indices above the series count are both
                                // clamped to the count. For example, a salinity index of 5 with 3
                                // salinity series becomes 3.
                                if (indicies[index.Key] < 0 || indicies[index.Key] > typeMaxValue)
                                {
                                    LimitedLogger.Log("Warning: " + CardNo + tableType + (i + 1) + " for " + ((SeriesKey)(enumInt - 1)).GetDescription() +
                                        ".  Setting the table ID to # of Tables.");

                                    indicies[index.Key] = typeMaxValue;
                                }
                                enumInt++;
                            }

                            // Copies the water-level series ids from the last cell at the same
                            // coordinates in any level group, or sets them to 0 when none exists.
                            FindBcCellTide(model, existCell.Options.column_idx, existCell.Options.row_idx, out int iSer1, out int iSer2);
                            existCell.Options.PrimaryId = iSer1;
                            existCell.Options.SecondaryId = iSer2;

                            existCell.Group = existGroup;
                            // Only new cells are appended, so a reused cell is not listed twice in
                            // its group.
                            if (!isExist) existGroup.Cells.Add(existCell);
                            if (isNull) model.BoundaryConditionRepository.BcGroupLevel.Add(existGroup);
                        }
                        catch
                        {
                            nErrorCount++;
                            InputMaster.AddToErrorLog(CardNo, i + 1, 2);
                        }
                    }
                    else
                    {
                        nErrorCount++;
                        InputMaster.AddToErrorLog(CardNo, i + 1, 1);
                    }
                }
            }
            if (nErrorCount == 0) InputMaster.AddToCheckin(CardNo);
        }
        /// <summary>
        /// Fills the concentration values of a boundary group from one line per cell. Argument
        /// index is the line pointer and idx selects the target: 0 updates the constant
        /// concentrations, and any other value updates the bottom concentrations.
        /// </summary>
        public static void ReadOpenBoundaryTransports(ref Model model, ref int index, List<string> strLines, int idx, int Length, int Offset, FaceType face, string CardNo)
        {
            string[] strValues; string strName = ""; int tokens;
            int i;
            int nErrorCount = 0;
            // The header line at the starting index; the loop below pre-increments index before
            // each read.
            string strLine = strLines[index];

            if (Length > 0)
            {
                for (i = 0; i < Length; i++)
                {

                    // On return, index points at the last data line consumed.
                    tokens = InputUtilities.ParseDataLine(strLines[++index], out strValues, out strName, true);

                    // Lines with fewer values than the minimum for the tracer and chemfate class
                    // counts are logged with code 1 and skipped.
                    if (tokens >= 3 + model.TracerModule.ClassCount + model.ChemFate.ClassCount)
                    {
                        try
                        {
                            //Update Tracers
                            var cell = BoundaryConditionHelpers.FindBcCellByFace(
                                 model.BoundaryConditionRepository.BcGroupLevel, face, (i + Offset) + 1);

                            if (cell != null)
                            {
                                // Column order is salinity, temperature, tracers, shellfish
                                // larvae, then chemfate, and col walks the columns in that
                                // order. Each value falls back to the current one when it does not
                                // parse.
                                int col = 0;

                                // At least one tracer column is read, even when the tracer class
                                // count is 0.
                                int enumInt = (model.TracerModule.ClassCount > 0 ? model.TracerModule.ClassCount : 1);

                                // Both concentration sets are options of the group, so a line
                                // changes the values for every cell in that group.
                                TimeConstantConcentrations concentrations =
                                    (idx == 0) ? cell.Group.Options.ConstantConcentration
                                               : cell.Group.Options.BottomConcentration;


                                //SAL/TEMP
                                concentrations.Salinity = ParseFltSafe(strValues[col++], concentrations.Salinity);
                                concentrations.Temperature = ParseFltSafe(strValues[col++], concentrations.Temperature);

                                //TRACER GROUPS
                                for (int j = 0; j < enumInt; j++)
                                {
                                    // For example, with 2 tracers and 1 chemfate class, columns 0
                                    // and 1 are salinity and temperature, 2 and 3 are tracers, 4
                                    // is shellfish larvae, and 5 is chemfate.
                                    concentrations.Tracers[j] = ParseFltSafe(strValues[col++], concentrations.Tracers[j]);
                                }

                                //SFL
                                concentrations.ShellfishLarvae = ParseFltSafe(strValues[col++], concentrations.ShellfishLarvae);

                                //CHEMFATE
                                for (int j = 0; j < model.ChemFate.ClassCount; j++)
                                {
                                    concentrations.Chemfate[j] = ParseFltSafe(strValues[col++], concentrations.Chemfate[j]);
                                }
                            }
                            else
                            {
                                // A line whose cell ID is not found counts as an error without a
                                // log entry, which still blocks the check-in.
                                nErrorCount++;
                            }
                        }
                        catch
                        {

                            nErrorCount++;
                            InputMaster.AddToErrorLog(CardNo, i + 1, 2);
                        }
                    }
                    else
                    {
                        nErrorCount++;
                        InputMaster.AddToErrorLog(CardNo, i + 1, 1);
                    }
                }
            }
            if (nErrorCount == 0)
            {
                InputMaster.AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Fills the cohesive and non-cohesive sediment concentrations of the groups whose cells
        /// carry IDs i + Offset + 1. Argument idx chooses constant (0) or bottom concentrations,
        /// and index is advanced past each line read.
        /// </summary>
        public static void ReadOpenBoundarySediments(ref Model model, ref int index, List<string> strLines, int idx, int Length, int Offset, FaceType face, string CardNo)
        {

            string[] strValues; string strName = ""; int tokens;
            int i;
            int nErrorCount = 0;
            string strLine = strLines[index];

            // When sediment is off or Length is 0, no line is read, index stays on the header, and
            // the card is still checked in because no error was counted.
            if (Length > 0 && model.IsSedimentOn)
            {

                for (i = 0; i < Length; i++)
                {

                    tokens = InputUtilities.ParseDataLine(strLines[++index], out strValues, out strName, true);

                    // Lines with fewer than NSXD values are logged with code 1 and skipped.
                    if (tokens >= model.NSXD)
                    {
                        try
                        {
                            //Update Sediments
                            var cell = BoundaryConditionHelpers.FindBcCellByFace(
                                 model.BoundaryConditionRepository.BcGroupLevel, face, (i + Offset) + 1);

                            if (cell != null)
                            {
                                var concentrations =
                                    (idx == 0) ? cell.Group.Options.ConstantConcentration
                                               : cell.Group.Options.BottomConcentration;

                                // Cohesive classes occupy the first NSED columns and non-cohesive
                                // classes follow: with NSED 2 and NSND 3, cohesive values come
                                // from columns 0 and 1 and non-cohesive values from columns 2 to
                                // 4.
                                for (var j = 0; j < model.NSED; j++)
                                    concentrations.CohesiveSediment[j] = ParseFltSafe(strValues[j], concentrations.CohesiveSediment[j]);

                                for (var j = 0; j < model.NSND; j++)
                                    concentrations.NonCohesiveSediment[j] = ParseFltSafe(strValues[j + model.NSED], concentrations.NonCohesiveSediment[j]);
                            }
                            else
                            {
                                nErrorCount++;
                            }
                        }
                        catch
                        {

                            nErrorCount++;
                            InputMaster.AddToErrorLog(CardNo, i + 1, 2);
                        }
                    }
                    else
                    {
                        nErrorCount++;
                        InputMaster.AddToErrorLog(CardNo, i + 1, 1);
                    }

                    // Reading stops early when the next line contains C52 past its first
                    // character, which leaves index on the last data line read even if fewer than
                    // Length lines were consumed.
                    if (strLines[index + 1].IndexOf("C52") > 0) break;

                }

            }

            if (nErrorCount == 0)
            {
                InputMaster.AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Finds a jet/plume boundary condition group by its index or name.
        /// </summary>
        public static JetPlumeBcGroup FindBcGroupByIDOrName(List<JetPlumeBcGroup> boundaries, int groupId, string groupName = "", int NQCTLQ = -1)
        {
            // Returns the first group in list order whose index or name matches. Each group is
            // tested by index before name, so an earlier group matching by name wins over a later
            // one matching by index.
            foreach (JetPlumeBcGroup b in boundaries)
            {
                if (b.Index == groupId) return b;
                if (b.Options.Name.Equals(groupName)) return b;
            }

            return null;
        }

        /// <summary>
        /// Finds a structure boundary condition group by its index or name.
        /// </summary>
        public static StructureBcGroup FindBcGroupByIDOrName(List<StructureBcGroup> boundaries, int groupId, string groupName = "", int NQCTLQ = -1)
        {
            // Returns the first structure group in list order that matches by index or by name,
            // testing the index first for each group.
            foreach (StructureBcGroup b in boundaries)
            {
                if (b.Index == groupId) return b;
                if (b.Options.Name.Equals(groupName)) return b;
            }

            return null;
        }

        /// <summary>
        /// Finds a withdrawal/return boundary condition group by its index or name.
        /// </summary>
        public static WithdrawalReturnBcGroup FindBcGroupByIDOrName(List<WithdrawalReturnBcGroup> boundaries, int groupId, string groupName = "", int NQCTLQ = -1)
        {
            // Returns the first withdrawal/return group in list order that matches by index or by
            // name, testing the index first for each group.
            foreach (WithdrawalReturnBcGroup b in boundaries)
            {
                if (b.Index == groupId) return b;
                if (b.Options.Name.Equals(groupName)) return b;
            }

            return null;
        }

        /// <summary>
        /// Finds the structure boundary condition cell matching the specified upstream and downstream cell coordinates.
        /// </summary>
        /// <param name="model">The EFDC model containing structure boundary groups.</param>
        /// <param name="IQCTLU">Upstream column index.</param>
        /// <param name="JQCTLU">Upstream row index.</param>
        /// <param name="IQCTLD">Downstream column index.</param>
        /// <param name="JQCTLD">Downstream row index.</param>
        /// <returns>The matching structure boundary cell, or <c>null</c> if not found.</returns>
        public static BcStructCell FindBcCellStructure(Model model, int IQCTLU, int JQCTLU, int IQCTLD, int JQCTLD)
        {
            // Scans groups and their cells in list order and returns the first cell whose
            // CheckCell accepts the upstream and downstream coordinates.
            foreach (StructureBcGroup bdry in model.BoundaryConditionRepository.BcGroupStruct)
            {
                for (int i = 0; i < bdry.Cells.Count; i++)
                {
                    BcStructCell cell = bdry.Cells[i];

                    if (cell.CheckCell(IQCTLU, JQCTLU, IQCTLD, JQCTLD)) return cell;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the withdrawal/return boundary condition pair matching the specified withdrawal, return, and flow series coordinates.
        /// </summary>
        /// <param name="model">The EFDC model containing withdrawal/return boundary groups.</param>
        /// <param name="iwru">Withdrawal upstream column index.</param>
        /// <param name="jwru">Withdrawal upstream row index.</param>
        /// <param name="kwru">Withdrawal upstream layer index.</param>
        /// <param name="iwrd">Return downstream column index.</param>
        /// <param name="jwrd">Return downstream row index.</param>
        /// <param name="kwrd">Return downstream layer index.</param>
        /// <param name="iQSer">Flow series identifier.</param>
        /// <returns>The matching withdrawal/return cell pair, or <c>null</c> if not found.</returns>
        public static BcWRPair FindBcCellWR(Model model, int iwru, int jwru, int kwru, int iwrd, int jwrd, int kwrd, int iQSer)
        {
            foreach (WithdrawalReturnBcGroup bdry in model.BoundaryConditionRepository.BcGroupWR)
            {
                for (int i = 0; i < bdry.Cells.Count; i++)
                {
                    BcWRPair cell = bdry.Cells[i];

                    // A pair matches only when the column, row and layer of both the withdrawal
                    // and the return cell and the flow series id all agree.
                    if ((cell.Options.Withdrawal.column_idx == iwru &&
                        cell.Options.Withdrawal.row_idx == jwru &&
                        cell.Options.Withdrawal.Layer == kwru &&
                        cell.Options.Return.column_idx == iwrd &&
                        cell.Options.Return.row_idx == jwrd &&
                        cell.Options.Return.Layer == kwrd &&
                        cell.Options.FlowSeriesId == iQSer)) return cell;

                }
            }
            return null;
        }

        /// <summary>Returns the number of time series for the specified boundary condition type key.</summary>
        private static int GetNumberOfTimeSeries(Model model, int key)
        {
            int enumInt;
            // Keys 1 to 8 select the series count of a module. Any other key returns 0, so an
            // index checked against it is clamped to 0.
            switch (key)
            {
                case 1:
                    enumInt = model.SaltModule.ControlData.NumberOfTimeSeries;
                    break;
                case 2:
                    enumInt = model.TempModule.ControlData.NumberOfTimeSeries;
                    break;
                case 3:
                    enumInt = model.TracerModule.ControlData.NumberOfTimeSeries;
                    break;
                case 4:
                    enumInt = model.SFLModule.ControlData.NumberOfTimeSeries;
                    break;
                case 5:
                    enumInt = model.ChemFate.ControlData.NumberOfTimeSeries;
                    break;
                case 6:
                    enumInt = model.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries;
                    break;
                case 7:
                    enumInt = model.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries;
                    break;
                case 8:
                    enumInt = model.WQModule.ControlData.NumberOfTimeSeries;
                    break;
                default:
                    enumInt = 0;
                    break;
            }
            return enumInt;
        }

        private static void FindBcCellTide(Model model, int IBC, int JBC, out int iSer1, out int iSer2)
        {
            // Both ids default to 0, so a position with no level cell yields 0 for both.
            iSer1 = 0;
            iSer2 = 0;

            // No early exit: when several cells share the coordinates, the last one in group and
            // cell order supplies the ids.
            foreach (OpenBcGroup bdry in model.BoundaryConditionRepository.BcGroupLevel)
            {
                foreach (BcLevelCell cell in bdry.Cells)
                {
                    if ((cell.Options.column_idx == IBC && cell.Options.row_idx == JBC))
                    {
                        iSer1 = cell.Options.PrimaryId;
                        iSer2 = cell.Options.SecondaryId;
                    }
                }
            }
        }
    }
}
