/*
 * Reads and writes the C32 records that place flow-control structure cells on the grid and bind
 * each one to a structure group. Read consumes one line per structure, counted by
 * LegacyData.NQCTL. For each line it finds or creates a StructureBcGroup, builds a new
 * BcStructCell, and fills its options. The column layout is chosen from CardHelpers flags and from
 * keywords in the line at the starting index. Groups created while reading are appended to
 * BoundaryConditionRepository.BcGroupStruct, which Write walks group by group and cell by cell to
 * emit one line per cell.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using EVRALIX.EFDC.BoundaryConditions;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    /// <summary>
    /// Card C32
    /// * READ INDICIES OF CONTROL CELL
    /// * CONTROL STRUCTURE I/IU/IPROTECTDATAOLD(K),
    /// * CONTROL STRUCTURE J/JU/IPROTECTDATAOLD(K),
    /// * CONTROL STRUCTURE ID/ICTLDSAVE(K)
    /// * CONTROL STRUCTURE JD/JCTLDSAVE(K)
    /// * READ CONTROL TYPE AND INFORMATION NEEDED FOR FLOW RATING
    /// * FUNCTION OR TABLE LOOKUP
    /// * STRUCTURE CONTROL FLAG
    /// * STRUCTURE CONTROL TABLE
    /// * TABLE FLOW MULTIPLIER/UNITS
    /// * HEAD_OFFSET,READ(LCTLTEMP(IQCTL(N)+3))
    /// * TABLE FLOW SPLIT
    /// * LOWER CHORD ELEVATION READ(IQCTL(N)+5),*
    /// </summary>
    public class CardC32 : EfdcCard
    {
        /// <summary>
        /// The card id is the key passed to InputMaster for both the error log and the check-in.
        /// </summary>
        public override string CardId { get { return "C32"; } }

        /// <summary>
        /// Returns fixed text that ignores model and fileFormat: a separator, the field glossary
        /// and a column-title line.
        /// </summary>
        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C32 SURFACE ELEV OR PRESSURE DEPENDENT FLOW INFORMATION");
            sw.WriteLine("*");
            sw.WriteLine("*  IQCTLU:  I INDEX OF UPSTREAM OR WITHDRAWAL CELL");
            sw.WriteLine("*  JQCTLU:  J INDEX OF UPSTREAM OR WITHDRAWAL CELL");
            sw.WriteLine("*  IQCTLD:  I INDEX OF DOWNSTREAM OR RETURN CELL");
            sw.WriteLine("*  JQCTLD:  J INDEX OF DOWNSTREAM OR RETURN CELL");
            sw.WriteLine("*  NQCTYP:  FLOW CONTROL TYPE");
            sw.WriteLine("*           = -2 FLOW AS FUNCTION OF UPSTREAM ELEVATION RATING CURVE OF A GROUP OF CELLS");
            sw.WriteLine("*           = -1 FLOW AS FUNCTION OF UPSTREAM DEPTH (STAGE RATING CURVE)");
            sw.WriteLine("*           = 0  FLOW AS FUNCTION OF ELEVATION OR PRESSURE DIFFERENCE TABLE");
            sw.WriteLine("*           = 1  SAME AS 0 WITH ACCELERATING FLOW (E.G. TIDAL INLET)");
            sw.WriteLine("*           = 2  FLOW DERIVED FROM UPSTREAM AND DOWNSTREAM WS ELEVATIONS");
            sw.WriteLine("*           = 3  LOWER CHORD OPTION USING UPSTREAM DEPTH       WHEN WSEL > BQCLCE");
            sw.WriteLine("*           = 4  LOWER CHORD OPTION USING ELEVATION DIFFERENCE WHEN WSEL > BQCLCE");
            sw.WriteLine("*           = 5  CULVERT");
            sw.WriteLine("*           = 6  SLUICE GATE");
            sw.WriteLine("*           = 7  WEIR");
            sw.WriteLine("*           = 8  ORIFICE");
            sw.WriteLine("*           = 9  NAVIGATION LOCK");
            sw.WriteLine("*           = 10 FLOATING SKIMMER WALL (NOT AVAILABLE)");
            sw.WriteLine("*           = 11 SUBMERGED WEIR (NOT AVAILABLE)");
            sw.WriteLine("*  NQCTLQ:  ID NUMBER OF CONTROL CHARACTERIZATION TABLE");
            sw.WriteLine("*  NQCMUL:  MULTIPLIER SWITCH FOR FLOWS FROM UPSTREAM CELL");
            sw.WriteLine("*           = 0  MULT BY 1. FOR CONTROL TABLE IN (L*L*L/T)");
            sw.WriteLine("*           = 1  MULT BY DY FOR CONTROL TABLE IN (L*L/T) ON U FACE");
            sw.WriteLine("*           = 2  MULT BY DX FOR CONTROL TABLE IN (L*L/T) ON V FACE");
            sw.WriteLine("*           = 3  MULT BY DX+DY FOR CONTROL TABLE IN (L*L/T) ON U&V FACES");
            sw.WriteLine("*  HQCTLU:  OFFSET FOR UPSTREAM HEAD (m)");
            sw.WriteLine("*           SET TO CELL'S BOTTOM ELEVATION TO USE ELEVATION INSTEAD OF DEPTH FOR NQCTYP = -1 or 3");
            sw.WriteLine("*  HQCTLD:  OFFSET FOR DOWNSTREAM HEAD (m)");
            sw.WriteLine("*  QTCLMU:  MULTIPLIER TO SPLIT THE TOTAL QCTL RATING TABLE INTO CELL SPECIFIC FLOWS  [NQCTYP = -2]");
            sw.WriteLine("*  BQCLCE:  LOWER CHORD ELEVATION (m)                                                 [NQCTYP = 3 OR 4]");
            sw.WriteLine("*  NQCMINS: MINIMUM NUMBER OF STEPS REQUIRED ABOVE LOWER CHORD                        [NQCTYP = 3 OR 4]");
            sw.WriteLine("*");
            sw.WriteLine("*           *** LOOKUP TABLE HEAD DETERMINATION (HUP & HDW) FOR LOW CHORD");
            sw.WriteLine("*           *** NQCTYP = 3:  HUP = HP(LU) + HCTLUA(NCTLT) + HQCTLU(NCTL)");
            sw.WriteLine("*           *** NQCTYP = 4:  HUP = HP(LU) + BELV(LU) + HCTLUA(NCTLT) + HQCTLU(NCTL)");
            sw.WriteLine("*           *** NQCTYP = 4:  HDW = HP(LD) + BELV(LD) + HCTLDA(NCTLT) + HQCTLD(NCTL)");
            sw.WriteLine("*");
            sw.WriteLine("*  FACTOR:  DISCHARGE DISTRIBUTION FACTOR  (ONLY USED FOR NQCTYP>4)");
            sw.WriteLine("*  MMASKS:  1 - SET FLOW CONTROL MASKS MANUALLY USING MASKS.INP");
            sw.WriteLine("*           0 - LET EFDC+ SETBCS CONTROL MASKS FOR THIS STRUCTURE (DEFAULT)");
            sw.WriteLine("*  TRANSIT: TIME TO FILL/DRAIN LOCK (s)");
            sw.WriteLine("*  QTCLGRP: NUMBER IDENTIFIER TO ASSOCIATE PHYSICALLY BASED FLOW GROUPS");
            sw.WriteLine("*");
            sw.WriteLine("C32  IQCTLU  JQCTLU  IQCTLD  JQCTLD  NQCTYP  NQCTLQ  NQCMUL  HQCTLU  HQCTLD  QTCLMU BQCLCE NQCMINS  FACTOR  MMASKS  TRANSIT   GRPID ! ID");

            return sw.ToString();
        }

        /// <summary>
        /// Reading starts with ctx.Index on the card's title line and advances it once per
        /// structure, so afterwards it rests on the last line consumed. Each line fails on its own:
        /// errors are logged against a 1-based line number and the loop moves on to the next
        /// structure.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;

            int entryCount;
            string[] parts;

            string name = "";

            int errorCount = 0;

            int ib, jb, id, jd, groupIndex, grouptype, line;

            // This line is captured before any data line is consumed. The MMASKS, QTCLGRP, TRANSIT
            // and HS_FACTOR checks below search it to decide how the columns are laid out.
            var lastLine = ctx.Lines[ctx.Index];

            if (model.LegacyData.NQCTL > 0)
            {
                for (line = 0; line < model.LegacyData.NQCTL; line++)
                {
                    //Start: Read TbcStruct
                    entryCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out parts, out name);

                    // Ten entries are the least any layout below reads. Shorter lines are logged
                    // with code 1 and produce no cell.
                    if (entryCount >= 10)
                    {
                        try
                        {
                            ib = Parse.ParseInt(parts[0]);
                            jb = Parse.ParseInt(parts[1]);
                            id = Parse.ParseInt(parts[2]);
                            jd = Parse.ParseInt(parts[3]);
                            // Column 5 is read here as the group type for the lookup and again
                            // later as the cell's TableControlId.
                            grouptype = Parse.ParseInt(parts[5]);

                            // The cell found here only supplies its group, and only when that
                            // group's name equals the name parsed from the line. A new cell object
                            // is still built further down.
                            var structb = CardHelpers.FindBcCellStructure(model, ib, jb, id, jd);
                            bool newGroup = false;
                            StructureBcGroup bcgrpStruct = null;

                            // If we find a bcstruct entry and it matches the group name, use it
                            if (structb != null && structb.Group.Options.Name.Equals(name))
                                bcgrpStruct = structb.Group;

                            // Otherwise, search by ID  
                            if (bcgrpStruct == null)
                            {
                                groupIndex = -1;
                                // The last entry is taken as a group id, which is where Write puts
                                // group.Index. If the text is not an integer, int.TryParse leaves
                                // groupIndex at 0.
                                int.TryParse(parts[entryCount - 1], out groupIndex);

                                bcgrpStruct = CardHelpers.FindBcGroupByIDOrName(model.BoundaryConditionRepository.BcGroupStruct, groupIndex, name, grouptype);
                            }

                            // Every cell gets its own ControlStructure. Its name and initial state
                            // are set here for a new group and set again below for every group.
                            var control = new ControlStructure();

                            if (bcgrpStruct == null)
                            {
                                // A new group is numbered one past the current repository count.
                                // It is appended only after its line succeeds, so with 2 groups
                                // registered the next new group gets 3, and a failed line does not
                                // use up a number.
                                var newIndex = model.BoundaryConditionRepository.BcGroupStruct.Count + 1;
                                bcgrpStruct = new StructureBcGroup(model, newIndex);

                                // This setting is only a starting value. Layouts that read the
                                // MMASKS column replace it.
                                if (lastLine.Contains("MMASKS"))
                                    bcgrpStruct.Options.AutoMaskControl = 1;

                                // A blank or whitespace-only name becomes "Struct_" plus the
                                // index, for example "Struct_3". Otherwise the name is kept
                                // untrimmed.
                                bcgrpStruct.Options.Name = name.Trim() == "" ? "Struct_" + newIndex : name;

                                control.Name = bcgrpStruct.Options.Name;
                                control.Init.State = 1;
                                control.Init.Units = 1;

                                newGroup = true;
                            }

                            // The cell index is 1-based from the line counter, so the third data
                            // line gives index 3.
                            structb = new BcStructCell(model, bcgrpStruct, line + 1, ib, jb, id, jd);
                            structb.Index = line + 1;
                            structb.Control = control;

                            structb.Group = bcgrpStruct;

                            // Each field is parsed with the current option value passed as the
                            // second argument. The flow-control type is stored on the group, so
                            // later lines that share the group overwrite it.
                            bcgrpStruct.Options.Option = Parse.ParseInt(parts[4], bcgrpStruct.Options.Option);
                            structb.Options.TableControlId = Parse.ParseInt(parts[5], structb.Options.TableControlId);
                            bcgrpStruct.Options.FlowMultiplier = Parse.ParseInt(parts[6], bcgrpStruct.Options.FlowMultiplier);

                            // FlowSplit starts at 1 so that layouts which never read the QTCLMU
                            // column, or skip the optional columns, still carry a split of 1.
                            structb.Options.FlowSplit = 1;

                            // Two CardHelpers flags choose among the column layouts. If
                            // hasLowerChord is set but no branch's column count is met, only
                            // columns 0 to 6 are applied.
                            if (CardHelpers.hasLowerChord)
                            {
                                if (CardHelpers.hasNQCMINS)
                                {
                                    if (lastLine.Contains("QTCLGRP") && parts.Length > 16)   // Qctl Groupping introduced.  Requires more than 16 columns.
                                    {
                                        // In the QTCLGRP layout, columns 7 to 9 are the head
                                        // offsets and split, 11 and 12 the lower chord, 13 the
                                        // factor, 14 MMASKS and 16 the flow group id. Columns 10
                                        // and 15 are not read.
                                        structb.Options.Upstream.OffsetHead = Parse.ParseFltSafe(parts[7], structb.Options.Upstream.OffsetHead);
                                        structb.Options.Downstream.OffsetHead = Parse.ParseFltSafe(parts[8], structb.Options.Downstream.OffsetHead);
                                        structb.Options.FlowSplit = Parse.ParseFltSafe(parts[9], structb.Options.FlowSplit);
                                        structb.Options.LowChord.Elevation = Parse.ParseFltSafe(parts[11], structb.Options.LowChord.Elevation);
                                        structb.Options.LowChord.MinNumberTimestepAbove = Parse.ParseInt(parts[12], structb.Options.LowChord.MinNumberTimestepAbove);

                                        structb.Options.DischargeDistributionFactor = Parse.ParseFltSafe(parts[13], structb.Options.DischargeDistributionFactor);
                                        bcgrpStruct.Options.AutoMaskControl = Parse.ParseInt(parts[14], bcgrpStruct.Options.AutoMaskControl);
                                        structb.Options.FlowGroupId = Parse.ParseInt(parts[16], structb.Options.FlowGroupId);
                                        // This layout reads no TRANSIT value, so the lock
                                        // transition time is forced to 0 on the whole group.
                                        bcgrpStruct.Options.NavigationLock.TransitionTime = 0;

                                        // A flow group id that fails the IsBetween check against 0
                                        // and NQCTL is reset to group 1.
                                        if (!MathHelpers.IsBetween(structb.Options.FlowGroupId, 0, model.LegacyData.NQCTL))
                                            structb.Options.FlowGroupId = 1;

                                        // A discharge factor of 0 is turned into 1, so FACTOR = 0
                                        // acts as "no scaling".
                                        if (structb.Options.DischargeDistributionFactor == 0)
                                            structb.Options.DischargeDistributionFactor = 1;
                                    }
                                    else if (lastLine.Contains("TRANSIT") && parts.Length > 15)     // For Lock support.  Requires more than 15 columns.
                                    {
                                        // The TRANSIT layout is 7 to 9 head offsets and split, 10
                                        // and 11 lower chord, 12 factor, 13 MMASKS, 14 transit
                                        // time and 15 flow group id. This is the same order Write
                                        // emits.
                                        structb.Options.Upstream.OffsetHead = Parse.ParseFltSafe(parts[7], structb.Options.Upstream.OffsetHead);
                                        structb.Options.Downstream.OffsetHead = Parse.ParseFltSafe(parts[8], structb.Options.Downstream.OffsetHead);
                                        structb.Options.FlowSplit = Parse.ParseFltSafe(parts[9], structb.Options.FlowSplit);
                                        structb.Options.LowChord.Elevation = Parse.ParseFltSafe(parts[10], structb.Options.LowChord.Elevation);
                                        structb.Options.LowChord.MinNumberTimestepAbove = Parse.ParseInt(parts[11], structb.Options.LowChord.MinNumberTimestepAbove);
                                        structb.Options.DischargeDistributionFactor = Parse.ParseFltSafe(parts[12], structb.Options.DischargeDistributionFactor);
                                        bcgrpStruct.Options.AutoMaskControl = Parse.ParseInt(parts[13], bcgrpStruct.Options.AutoMaskControl);
                                        bcgrpStruct.Options.NavigationLock.TransitionTime = Parse.ParseFltSafe(parts[14], bcgrpStruct.Options.NavigationLock.TransitionTime);
                                        structb.Options.FlowGroupId = Parse.ParseInt(parts[15], structb.Options.FlowGroupId);

                                        if (!MathHelpers.IsBetween(structb.Options.FlowGroupId, 0, model.LegacyData.NQCTL))
                                            structb.Options.FlowGroupId = 1;

                                        // Only this layout replaces a zero flow split with 1.
                                        if (structb.Options.FlowSplit == 0)
                                            structb.Options.FlowSplit = 1;
                                    }
                                    else if (lastLine.Contains("HS_FACTOR") && parts.Length > 13)     // For Barrier Support.  Requires more than 13 columns.
                                    {
                                        // The HS_FACTOR layout places the flow group id at column
                                        // 10, before the lower chord at 11 and 12 and the factor
                                        // at 13. It reads no MMASKS or TRANSIT column.
                                        structb.Options.Upstream.OffsetHead = Parse.ParseFltSafe(parts[7], structb.Options.Upstream.OffsetHead);
                                        structb.Options.Downstream.OffsetHead = Parse.ParseFltSafe(parts[8], structb.Options.Downstream.OffsetHead);
                                        structb.Options.FlowSplit = Parse.ParseFltSafe(parts[9], structb.Options.FlowSplit);
                                        structb.Options.FlowGroupId = Parse.ParseInt(parts[10], structb.Options.FlowGroupId);
                                        structb.Options.LowChord.Elevation = Parse.ParseFltSafe(parts[11], structb.Options.LowChord.Elevation);
                                        structb.Options.LowChord.MinNumberTimestepAbove = Parse.ParseInt(parts[12], structb.Options.LowChord.MinNumberTimestepAbove);
                                        structb.Options.DischargeDistributionFactor = Parse.ParseFltSafe(parts[13], structb.Options.DischargeDistributionFactor);

                                        if (structb.Options.DischargeDistributionFactor == 0)
                                            structb.Options.DischargeDistributionFactor = 1;
                                    }
                                    else if (parts.Length > 12)
                                    {
                                        // This layout is the HS_FACTOR column order without the
                                        // factor column, so the discharge factor keeps its
                                        // existing value.
                                        structb.Options.Upstream.OffsetHead = Parse.ParseFltSafe(parts[7], structb.Options.Upstream.OffsetHead);
                                        structb.Options.Downstream.OffsetHead = Parse.ParseFltSafe(parts[8], structb.Options.Downstream.OffsetHead);
                                        structb.Options.FlowSplit = Parse.ParseFltSafe(parts[9], structb.Options.FlowSplit);
                                        structb.Options.FlowGroupId = Parse.ParseInt(parts[10], structb.Options.FlowGroupId);
                                        structb.Options.LowChord.Elevation = Parse.ParseFltSafe(parts[11], structb.Options.LowChord.Elevation);
                                        structb.Options.LowChord.MinNumberTimestepAbove = Parse.ParseInt(parts[12], structb.Options.LowChord.MinNumberTimestepAbove);
                                    }
                                }
                                else if (parts.Length > 12)
                                {
                                    // To handle the case where NQCTYP=3 but NQCMINS is not present
                                    structb.Options.LowChord.MinNumberTimestepAbove = 0;
                                    structb.Options.FlowSplit = Parse.ParseFltSafe(parts[8], structb.Options.FlowSplit);
                                    structb.Options.LowChord.Elevation = Parse.ParseFltSafe(parts[9], structb.Options.LowChord.Elevation);
                                    structb.Options.FlowGroupId = Parse.ParseInt(parts[10], structb.Options.FlowGroupId);
                                    structb.Options.Upstream.OffsetHead = Parse.ParseFltSafe(parts[11], structb.Options.Upstream.OffsetHead);
                                    structb.Options.Downstream.OffsetHead = Parse.ParseFltSafe(parts[12], structb.Options.Downstream.OffsetHead);
                                }
                            }
                            else
                            {
                                // Without a lower chord, column 7 holds the minimum step count.
                                // Columns 8 and 9 hold the split and the chord elevation, and the
                                // head offsets are not read.
                                structb.Options.LowChord.MinNumberTimestepAbove = Parse.ParseInt(parts[7], structb.Options.LowChord.MinNumberTimestepAbove);
                                structb.Options.FlowSplit = Parse.ParseFltSafe(parts[8], structb.Options.FlowSplit);
                                structb.Options.LowChord.Elevation = Parse.ParseFltSafe(parts[9], structb.Options.LowChord.Elevation);

                                //To handle the case where QTCLGRID is specified but no other parameter is present.
                                if (parts.Length > 10)
                                    structb.Options.FlowGroupId = Parse.ParseInt(parts[10], structb.Options.FlowGroupId);
                            }

                            // The group is non-null by this point because a missing group was
                            // created above, so every parsed cell is attached here.
                            if (bcgrpStruct != null)
                            {
                                bcgrpStruct.Model = model;
                                structb.Group = bcgrpStruct;

                                control.Name = bcgrpStruct.Options.Name;
                                control.Init.State = 1;
                                control.Init.Units = 1;
                                // Every group that receives a cell starts in state 1.
                                bcgrpStruct.Options.TimeControl.InitialConditions.State = 1;

                                // A cell the list already counts as present is logged with code 3
                                // but is still added, so it appears twice in Cells and is written
                                // twice.
                                if (bcgrpStruct.Cells.Contains(structb))
                                {
                                    errorCount++;
                                    InputMaster.AddToErrorLog(ctx.CardId, line + 1, 3); // Duplicate Structure Cell 
                                }

                                if (structb != null)
                                    bcgrpStruct.Cells.Add(structb);
                            }

                            // If the user has set the option to read from tables (-1 or 0) then BqcWrite = 0.  And yet, there's no table associated.
                            if ((bcgrpStruct.Options.Option < 5) && ((structb.Options.TableControlId < 0) | (structb.Options.TableControlId > model.JsonInputData.boundary_conditions.structurebc.RatingTables.NumberOfTables)) && (structb.Group != null))
                            {
                                structb.Options.TableControlId = model.JsonInputData.boundary_conditions.structurebc.RatingTables.NumberOfTables;

                                SystemHelpers.LimitedLogger.Log(" C32: Bad Head Control Table @ cell: " + structb.Group.Index + ".  Setting the table ID to # of Tables.");
                            }

                            // Registration comes last, so a line that throws before this point
                            // leaves its new group out of the repository.
                            if (newGroup)
                                model.BoundaryConditionRepository.BcGroupStruct.Add(bcgrpStruct);
                        }
                        catch
                        {
                            // Any exception from parsing or lookups ends up here and is logged as
                            // code 2. Cells already added to an existing group stay in it.
                            errorCount++;
                            InputMaster.AddToErrorLog(ctx.CardId, line + 1, 2); // Failed to Parse
                        }
                    }
                    else
                    {
                        errorCount++;
                        InputMaster.AddToErrorLog(ctx.CardId, line + 1, 1); // Not Enough Columns
                    }
                }
            }

            // The card is checked in only when no line produced an error.
            if (errorCount == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }

        /// <summary>
        /// Emits one line per cell, group by group. Group-level values such as the type,
        /// multiplier, MMASKS and transit time are repeated on every cell line of the group.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            StreamWriter sw = ctx.Writer;
            Model model = ctx.Model;

            // All columns are 7 wide: integers use the FormatInt pattern and reals use the
            // FormatExpG pattern.
            int u = 7;
            string sI = MasterWrite.FormatInt(u);
            string sF = MasterWrite.FormatExpG(u);

            foreach (StructureBcGroup group in model.BoundaryConditionRepository.BcGroupStruct)
            {
                foreach (BcStructCell cell in group.Cells)
                {
                    // The columns come out in the order the TRANSIT layout of Read expects.
                    sw.Write(MasterWrite.formatIndent + sI, cell.Options.column_idx);
                    sw.Write(sI, cell.Options.row_idx);
                    sw.Write(sI, cell.Options.Downstream.Column);
                    sw.Write(sI, cell.Options.Downstream.Row);
                    sw.Write(sI, group.Options.Option);
                    sw.Write(sI, cell.Options.TableControlId);
                    sw.Write(sI, group.Options.FlowMultiplier);

                    sw.Write(sF, cell.Options.Upstream.OffsetHead);
                    sw.Write(sF, cell.Options.Downstream.OffsetHead);
                    sw.Write(sF, cell.Options.FlowSplit);
                    sw.Write(sF, cell.Options.LowChord.Elevation);

                    sw.Write(sI, cell.Options.LowChord.MinNumberTimestepAbove); //NOCTMIN
                    sw.Write(sF, cell.Options.DischargeDistributionFactor);     //FACTOR
                
                    // AutoMaskControl is an integer option but is written with the real-number
                    // format.
                    sw.Write(sF, group.Options.AutoMaskControl);                //MMASKS
                    sw.Write(sF, group.Options.NavigationLock.TransitionTime);  //TRANSIT

                    sw.Write(sI, cell.Options.FlowGroupId);

                    // The group index goes last, where Read takes it as the group id, followed by
                    // the group name after "!".
                    sw.WriteLine(" {0,8:D} ! {1}", group.Index, group.Options.Name);
                }
            }
        }
    }
}
