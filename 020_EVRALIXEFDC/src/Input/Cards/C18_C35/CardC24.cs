/*
 * Reads and writes the C24 card, the volumetric source/sink cells, and stores them as cells of
 * point-source boundary groups. Read starts at the card's column line and uses it to choose the
 * column layout. It then parses up to NQSIJ data rows and gives each cell a group: first by name,
 * then by group ID, then by matching values, or else a new group. Cell values come from each row,
 * but the multiplier and the concentration series IDs sit on the group, so every row of a group
 * overwrites them. Write emits one row per cell in the column order that GetHeader announces.
 */
using System;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    /// <summary>
    /// Card handler for C24; the base class supplies the separator and the dispatch through CardId.
    /// </summary>
    public class CardC24 : EfdcCard
    {
        public override string CardId => "C24";

        // The static order of the ICSER parameters, mapped to their internal SeriesKeys
        private static readonly SeriesKey[] IcserOrder = new[]
        {
            SeriesKey.Salinity, SeriesKey.Temperature, SeriesKey.Tracer, SeriesKey.Shellfish,
            SeriesKey.Toxic, SeriesKey.Cohesive, SeriesKey.NonCohesive
        };

        /// <summary>
        /// The final column line differs by mode. GVC models omit QWIDTH, and Write leaves out the
        /// same column, so a written file matches its own header.
        /// </summary>
        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var outp = new StringWriter();

            outp.WriteLine(strSeparator);
            outp.WriteLine("C24 VOLUMETRIC SOURCE/SINK LOCATIONS, MAGNITUDES, AND CONCENTRATION SERIES");
            outp.WriteLine("*");
            outp.WriteLine("*  IQS:      I CELL INDEX OF VOLUME SOURCE/SINK");
            outp.WriteLine("*  JQS:      J CELL INDEX OF VOLUME SOURCE/SINK");
            outp.WriteLine("*  QSSE:     CONSTANT INFLOW/OUTFLOW RATE IN (m^3/s)");
            outp.WriteLine("*  NQSMUL:   MULTIPLIER SWITCH FOR CONSTANT AND TIME SERIES VOL S/S");
            outp.WriteLine("*            = 0  MULT BY 1. FOR NORMAL IN/OUTFLOW (L*L*L/T)");
            outp.WriteLine("*            = 1  MULT BY DY FOR LATERAL IN/OUTFLOW (L*L/T) ON U FACE");
            outp.WriteLine("*            = 2  MULT BY DX FOR LATERAL IN/OUTFLOW (L*L/T) ON V FACE");
            outp.WriteLine("*            = 3  MULT BY DX+DY FOR LATERAL IN/OUTFLOW (L*L/T) ON U&V FACES");
            outp.WriteLine("*            = 4  MULT BY DX*DY FOR AREAL SEEPAGE VELOCITY IN/OUTFLOW (L/T)");
            outp.WriteLine("*            = 5  NQSMUL=0 BUT WITH DRY CELL REDISTRIBUTION TO OTHER WET CELLS IN BC GROUP");
            outp.WriteLine("*            = 6  NQSMUL=0 WITH VOLUME REDISTRIBUTION FOR ALL WET CELLS IN BC GROUP");
            outp.WriteLine("*  NQSMF:   MOMENTUM FLUX OPTIONS.  IF 1 TO 4 THEN ACCOUNT FOR NON-ZERO INFLOWS/OUTFLOWS (NEGATIVE VALUES REVERSE FLOW DIRECTION)");
            outp.WriteLine("*            = 1  MOMENTUM FLUX ON WEST U FACE");
            outp.WriteLine("*            = 2  MOMENTUM FLUX ON SOUTH V FACE");
            outp.WriteLine("*            = 3  MOMENTUM FLUX ON EAST U FACE");
            outp.WriteLine("*            = 4  MOMENTUM FLUX ON NORTH V FACE");
            outp.WriteLine("*            = 5  DISABLE MOMENTUM FLUX ON ALL FACES");
            outp.WriteLine("*  IQSERQ:   ID NUMBER OF ASSOCIATED VOLUME FLOW TIME SERIES");
            outp.WriteLine("*  ICSER1:   ID NUMBER OF ASSOCIATED SALINITY TIME SERIES");
            outp.WriteLine("*  ICSER2:   ID NUMBER OF ASSOCIATED TEMPERATURE TIME SERIES");
            outp.WriteLine("*  ICSER3:   ID NUMBER OF ASSOCIATED DYE CONC TIME SERIES");
            outp.WriteLine("*  ICSER4:   ID NUMBER OF ASSOCIATED SHELL FISH LARVAE RELEASE TIME SERIES");
            outp.WriteLine("*  ICSER5:   ID NUMBER OF ASSOCIATED TOXIC CONTAMINANT CONC TIME SERIES");
            outp.WriteLine("*  ICSER6:   ID NUMBER OF ASSOCIATED COHESIVE SEDIMENT CONC TIME SERIES");
            outp.WriteLine("*  ICSER7:   ID NUMBER OF ASSOCIATED NON-COHESIVE SED CONC TIME SERIES");
            outp.WriteLine("*  QWIDTH:   WIDTH OF THE DISCHARGE FOR FOR MOMENTUM FLUX (M)(NQSMF /= 0)");
            outp.WriteLine("*  QSFACTOR: FRACTION OF TIME SERIES FLOW NQSERQ ASSIGNED TO THIS CELL");
            outp.WriteLine("*  GRPID:    ID NUMBER OF BOUNDARY GROUP");
            outp.WriteLine("*");
            // Because the GVC line lacks QWIDTH, Read sets hasMomentumFlux false when reading this
            // file back, and the flow fraction is then read from column 13.
            if (model.IsEFDC_GVC)
                outp.WriteLine("C24     IQS     JQS        QSSE  NQSMUL   NQSMF  IQSERQ  ICSER1  ICSER2  ICSER3  ICSER4  ICSER5  ICSER6  ICSER7    QSFACTOR    GRPID ! ID");
            else
                outp.WriteLine("C24     IQS     JQS        QSSE  NQSMUL   NQSMF  IQSERQ  ICSER1  ICSER2  ICSER3  ICSER4  ICSER5  ICSER6  ICSER7   QWIDTH    QSFACTOR    GRPID ! ID");

            return outp.ToString();
        }

        /// <summary>
        /// Expects ctx.Index on the card's column line and leaves it on the last line consumed, or
        /// one line before the next card's header.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            Model m_DataModel = ctx.Model;
            int pos;
            string[] buff;
            string remark = "";
            int localIndex, i, k;
            int errorCount = 0;

            string currentLine = ctx.Lines[ctx.Index];
            // With QWIDTH present, column 13 holds the discharge width and column 14 the flow
            // fraction; without it, the flow fraction is column 13.
            bool hasMomentumFlux = currentLine.Contains("QWIDTH");
            // Only a header naming GRPID enables the group-ID lookup in step 2.
            bool hasGroupId = currentLine.Contains("GRPID");

            // NQSIJ is the number of data rows to expect; at zero nothing is parsed, but the count
            // is still rebuilt at the end.
            if (m_DataModel.LegacyData.NQSIJ > 0)
            {
                int n = 0;
                // n counts handled rows, including those logged as errors, but not blank or
                // comment lines. The Count - 1 bound keeps the pre-increment below inside the
                // list.
                while (n < m_DataModel.LegacyData.NQSIJ && ctx.Index < ctx.Lines.Count - 1)
                {
                    // pos is used as the field count of the row, for example in the column check
                    // and in buff[pos - 1] as the last field.
                    pos = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out buff, out remark, true);

                    if (buff == null)
                    {
                        // A line such as "C25 ..." or "#C25 ..." starts the next card, so reading
                        // stops even if fewer than NQSIJ rows were found.
                        if (Regex.IsMatch(ctx.Lines[ctx.Index].TrimStart(), @"^#?C\d"))
                        {
                            ctx.Index--; // Back up to process the next card
                            break;
                        }
                        continue; // Skip empty lines or comments
                    }

                    // Fix mangled remarks
                    if (string.IsNullOrEmpty(remark) && buff.Length > 14)
                    {
                        for (localIndex = hasMomentumFlux ? 15 : 14; localIndex < buff.Length; localIndex++)
                        {
                            remark += " " + buff[localIndex];
                        }
                    }

                    // A valid row needs 14 fields: IQS through ICSER7 (13 fields) plus the flow
                    // fraction. Shorter rows log code 1 and create no cell, but still use up one
                    // of the NQSIJ slots.
                    if (pos <= 13)
                    {
                        errorCount++;
                        InputMaster.AddToErrorLog(ctx.CardId, n + 1, 1); // Column error
                        n++;
                    }
                    else
                    {
                        try
                        {
                            // IQS is stored as the column index and JQS as the row index, and both
                            // are compared that way in the name lookup.
                            int iql = Parse.ParseInt(buff[0]);
                            int jql = Parse.ParseInt(buff[1]);

                            PointSourceBcGroup group = null;
                            BcPtSrcCell psrc = null;
                            bool groupFound = false;

                            // 1. Find by Name
                            foreach (var grp in m_DataModel.BoundaryConditionRepository.BcGroupPointSource)
                            {
                                if (grp.Options.Name.Equals(remark))
                                {
                                    group = grp;
                                    groupFound = true;
                                    foreach (var cell in grp.Cells)
                                    {
                                        if (cell.Options.column_idx == iql && cell.Options.row_idx == jql)
                                        {
                                            psrc = cell;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }

                            // A new cell takes the row position as Index and that position plus
                            // one as ID; the third row (n = 2) gets ID 3.
                            if (psrc == null)
                            {
                                psrc = new BcPtSrcCell(m_DataModel) { Index = n, ID = n + 1, Type = EVRALIX.EFDC.BoundaryConditions.BoundaryType.Flow };
                            }

                            psrc.SetCellIndices(m_DataModel, iql, jql);

                            // 2. Find by GroupId column
                            if (group == null && hasGroupId && pos > 14 && int.TryParse(buff[pos - 1], out int groupId))
                            {
                                group = m_DataModel.BoundaryConditionRepository.BcGroupPointSource.FirstOrDefault(g => g.Index == groupId);
                                groupFound = group != null;
                            }
                            // 3. Find by Identical Parameters
                            else if (group == null)
                            {
                                // Step 3 compares the row's values, with the cell's current values
                                // as fallbacks, against each existing cell using exact float
                                // equality.
                                var rowFlowRate = Parse.ParseFltSafe(buff[2], psrc.Options.ConstantFlowRate);
                                var rowMomentumOption = Parse.ParseInt(buff[4], psrc.Options.MomentumFluxOption);
                                var rowMomentumFlux = hasMomentumFlux ? Parse.ParseFltSafe(buff[13], psrc.Options.MomentumFlux) : psrc.Options.MomentumFlux;
                                var rowFlowFraction = Parse.ParseFltSafe(buff[hasMomentumFlux ? 14 : 13], psrc.Options.FlowFraction);
                                foreach (var grp in m_DataModel.BoundaryConditionRepository.BcGroupPointSource)
                                {
                                    // Reset per group, so after the loop the flag is true only if
                                    // some group matched.
                                    groupFound = false;
                                    foreach (var bcFlowCell in grp.Cells)
                                    {
                                        // CheckBcFlowCell rejects candidates whose five values are
                                        // all zero, and SeriesMatch also requires the same
                                        // concentration series IDs as the candidate's group.
                                        if (bcFlowCell.Options.ConstantFlowRate == rowFlowRate &&
                                            bcFlowCell.Options.MomentumFluxOption == rowMomentumOption &&
                                            bcFlowCell.Options.MomentumFlux == rowMomentumFlux &&
                                            bcFlowCell.Options.FlowFraction == rowFlowFraction &&
                                            CheckBcFlowCell(bcFlowCell) &&
                                            SeriesMatch(m_DataModel, grp, buff))
                                        {
                                            groupFound = true;
                                            group = grp;
                                            break;
                                        }
                                    }
                                    if (groupFound) break;
                                }
                            }

                            // 4. Create new Group if not found
                            if (group == null)
                            {
                                // A new group gets Index = group count + 1; with 3 groups it is 4,
                                // and with no remark its name is "Flow_4".
                                int groupIndex = m_DataModel.BoundaryConditionRepository.BcGroupPointSource.Count + 1;
                                group = new PointSourceBcGroup(m_DataModel, groupIndex) { Type = EVRALIX.EFDC.BoundaryConditions.BoundaryType.Flow };

                                if (group.Cells.Contains(psrc))
                                {
                                    errorCount++;
                                    InputMaster.AddToErrorLog(ctx.CardId, n + 1, 3);
                                }
                                group.Options.Name = string.IsNullOrWhiteSpace(remark) ? $"Flow_{groupIndex}" : remark;
                            }

                            // 5. Read core parameters
                            psrc.Options.ConstantFlowRate = Parse.ParseFltSafe(buff[2], psrc.Options.ConstantFlowRate);
                            // NQSMUL is kept on the group, so the last row read for a group sets
                            // it for all of its cells.
                            group.Options.FlowMultiplier = Parse.ParseInt(buff[3], group.Options.FlowMultiplier);
                            psrc.Options.MomentumFluxOption = Parse.ParseInt(buff[4], psrc.Options.MomentumFluxOption);
                            psrc.Options.FlowSeriesId = Parse.ParseInt(buff[5], psrc.Options.FlowSeriesId);

                            // Initialize QSS arrays
                            psrc.QSS = new float[m_DataModel.Grid.KC];
                            for (k = 0; k < m_DataModel.Grid.KC; k++)
                            {
                                psrc.QSS[k] = psrc.Options.ConstantFlowRate * m_DataModel.Grid.ControlData.GridVertical.GlobalDzc[k];
                            }

                            // 6. Read discharge width and flow fraction
                            int currentPos = 13;

                            if (hasMomentumFlux && pos > currentPos)
                            {
                                psrc.Options.MomentumFlux = Parse.ParseFltSafe(buff[currentPos], psrc.Options.MomentumFlux);
                                currentPos++; // Advance because MomentumFlux occupies its own column
                                psrc.Options.FlowFraction = Parse.ParseFltSafe(buff[currentPos], psrc.Options.FlowFraction);
                            }
                            else
                            {
                                psrc.Options.FlowFraction = Parse.ParseFltSafe(buff[currentPos], psrc.Options.FlowFraction);
                            }

                            // Series ID 0 means no series; valid IDs run from 1 to the number of
                            // point-source flow series.
                            if (psrc.Options.FlowSeriesId < 0 || psrc.Options.FlowSeriesId > m_DataModel.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries)
                            {
                                LimitedLogger.Log($"Warning: C24: Invalid Flow Series for BC: {n + 1}.  Setting it to 0 (no series).");
                                psrc.Options.FlowSeriesId = 0;
                            }

                            // Reset flow multipliers not supported by the project version
                            if (ctx.Model.IsEFDC_GVC)
                            {
                                // Allowed multipliers depend on the target: GVC 0 to 3, projects
                                // before V20190611 0 to 4, and before V20190628 0 to 6. Later
                                // projects keep any value, and out-of-range values become 0.
                                if (group.Options.FlowMultiplier > 3 || group.Options.FlowMultiplier < 0)
                                    group.Options.FlowMultiplier = 0;
                            }
                            else if (ctx.Model.ProjVersion < Versions.V20190611)
                            {
                                if (group.Options.FlowMultiplier > 4 || group.Options.FlowMultiplier < 0)
                                    group.Options.FlowMultiplier = 0;
                            }
                            else if (ctx.Model.ProjVersion < Versions.V20190628)
                            {
                                if (group.Options.FlowMultiplier > 6 || group.Options.FlowMultiplier < 0)
                                    group.Options.FlowMultiplier = 0;
                            }

                            // Multiplier 6 redistributes the volume over the group's wet cells, so
                            // any fraction read from the file is replaced by 1.
                            if (group.Options.FlowMultiplier == 6)
                            {
                                psrc.Options.FlowFraction = 1;
                            }

                            if (group != null)
                            {
                                group.Model = m_DataModel;
                                psrc.Group = group;
                                // Error code 3 marks a cell that is already in this group; it is
                                // not added again.
                                if (group.Cells.Contains(psrc))
                                {
                                    errorCount++;
                                    InputMaster.AddToErrorLog(ctx.CardId, n + 1, 3);
                                }
                            }

                            // 7. Add to model data
                            if (!group.Cells.Contains(psrc))
                                group.Cells.Add(psrc);
                            // Only a group created in step 4, or one that step 2 failed to find,
                            // is added to the repository; groups that were found are already
                            // there.
                            if (!groupFound)
                            {
                                m_DataModel.BoundaryConditionRepository.BcGroupPointSource.Add(group);
                            }

                            // 8. Read time series IDs in ICSER order
                            var seriesDict = psrc.Group.Options.SeriesIndices;
                            for (i = 0; i < IcserOrder.Length; i++)
                            {
                                SeriesKey key = IcserOrder[i];
                                seriesDict.TryGetValue(key, out int existingVal); // default if parameter missing

                                // Uses the group's existing ID, or 0 when the key is absent, if
                                // the field does not parse.
                                int tempInt = Parse.ParseInt(buff[6 + i], existingVal);

                                // Each ID is checked against its own constituent's series count.
                                // If salinity has 2 series, ICSER1 = 3 logs a warning and stores
                                // 0.
                                if (tempInt < 0 || tempInt > GetNumberOfTimeSeries(m_DataModel, key))
                                {
                                    LimitedLogger.Log($"Warning: C24: Invalid Parameter Series for Flow BC: {n + 1} for {key}. Setting the table ID to 0 (no series).");
                                    tempInt = 0;
                                }

                                seriesDict[key] = tempInt;
                            }
                        }
                        catch
                        {
                            // Any exception in the row, such as a bad parse or a field index
                            // beyond the row, logs code 2. The row still counts toward n, so
                            // reading moves on to the next line.
                            errorCount++;
                            InputMaster.AddToErrorLog(ctx.CardId, n + 1, 2);
                        }
                        n++;
                    }
                }
            }

            if (errorCount == 0)
            {
                // The card is checked in only when no row logged an error.
                InputMaster.AddToCheckin(ctx.CardId);
            }

            // Recalculate total number of cells
            int totalCells = 0;
            // NQSIJ becomes the real number of cells in all groups, including pre-existing ones.
            // It can differ from the file's count when rows fail or update a cell that is already
            // stored.
            foreach (var grp in m_DataModel.BoundaryConditionRepository.BcGroupPointSource)
            {
                totalCells += grp.Cells.Count;
            }
            m_DataModel.LegacyData.NQSIJ = totalCells;
        }

        /// <summary>
        /// Writes only the data rows, with groups in repository order and each group's cells in
        /// list order. The group-level fields (multiplier, series IDs, GRPID and name) are repeated
        /// on every cell's row.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            StreamWriter outp = ctx.Writer;
            Model m_DataModel = ctx.Model;
            var fileFormat = ctx.FileFormat;
            int ind = 7;
            string ifmt = MasterWrite.FormatInt(ind);
            // Only the first column carries formatIndent in front of the integer format.
            string ifmt2 = MasterWrite.formatIndent + ifmt;

            foreach (var bc in m_DataModel.BoundaryConditionRepository.BcGroupPointSource)
            {
                foreach (var psrc in bc.Cells)
                {
                    outp.Write(ifmt2, psrc.Options.column_idx);
                    outp.Write(ifmt, psrc.Options.row_idx);
                    // Written in scientific notation with 6 decimals; 1.5 is written as
                    // "1.500000E+0".
                    outp.Write(" {0,11:0.000000E+0}", psrc.Options.ConstantFlowRate);

                    outp.Write(ifmt, bc.Options.FlowMultiplier);
                    outp.Write(ifmt, psrc.Options.MomentumFluxOption);
                    outp.Write(ifmt, psrc.Options.FlowSeriesId);

                    // Write the series IDs in ICSER order
                    foreach (var key in IcserOrder)
                    {
                        // A series key missing from the group writes 0, meaning no series.
                        bc.Options.SeriesIndices.TryGetValue(key, out int index);
                        outp.Write(ifmt, index);
                    }

                    if (!m_DataModel.IsEFDC_GVC)
                    {
                        // QWIDTH has four decimals and appears only for non-GVC models, matching
                        // GetHeader.
                        outp.Write(" {0,8:F4}", psrc.Options.MomentumFlux);
                    }

                    // Write fractions and group identifiers
                    outp.WriteLine(" {0,11:0.000000E+0} {1,8:D} ! {2}", psrc.Options.FlowFraction, bc.Index, bc.Options.Name);
                }
            }
        }

        // True when the row's ICSER IDs equal the group's series IDs
        private static bool SeriesMatch(Model model, PointSourceBcGroup grp, string[] buff)
        {
            // The row's IDs are cleaned as in Read step 8, except that unparsable or out-of-range
            // IDs become 0 and a key missing from the group counts as 0. So a row with an invalid
            // ID matches a group with no series.
            for (int i = 0; i < IcserOrder.Length; i++)
            {
                int existing = 0;
                grp.Options?.SeriesIndices?.TryGetValue(IcserOrder[i], out existing);
                int val = Parse.ParseInt(buff[6 + i], 0);
                if (val < 0 || val > GetNumberOfTimeSeries(model, IcserOrder[i])) val = 0;
                if (val != existing) return false;
            }
            return true;
        }

        // Number of time series defined for the given constituent
        private static int GetNumberOfTimeSeries(Model model, SeriesKey key)
        {
            // The default of 0 means any key without a case accepts only ID 0.
            switch (key)
            {
                case SeriesKey.Salinity: return model.SaltModule.ControlData.NumberOfTimeSeries;
                case SeriesKey.Temperature: return model.TempModule.ControlData.NumberOfTimeSeries;
                case SeriesKey.Tracer: return model.TracerModule.ControlData.NumberOfTimeSeries;
                case SeriesKey.Shellfish: return model.SFLModule.ControlData.NumberOfTimeSeries;
                case SeriesKey.Toxic: return model.ChemFate.ControlData.NumberOfTimeSeries;
                case SeriesKey.Cohesive: return model.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries;
                case SeriesKey.NonCohesive: return model.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries;
                case SeriesKey.Eutrophication: return model.WQModule.ControlData.NumberOfTimeSeries;
                default: return 0;
            }
        }

        /// <summary>
        /// Returns false only when all five values are zero; a cell whose only non-zero value is a
        /// FlowFraction of 0.5 still passes.
        /// </summary>
        private static bool CheckBcFlowCell(BcPtSrcCell item)
        {
            if (item.Options.ConstantFlowRate == 0f &&
                item.Options.MomentumFluxOption == 0 &&
                item.Options.MomentumFlux == 0f &&
                item.Options.FlowSeriesId == 0 &&
                item.Options.FlowFraction == 0f)
            {
                return false;
            }
            return true;
        }
    }
}
