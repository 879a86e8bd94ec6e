/*
 * Reads and writes card C27, the jet/plume source rows that give cell indices, diffuser port
 * geometry and entrainment parameters. Read builds a new jet/plume cell for each well-formed row
 * out of NQJPIJ. It attaches the cell either to the group found through an optional GRPID column
 * or to a newly created group, and it stores ICAL and the entrainment settings on that group.
 * Write walks the groups and their cells and emits the same 14 columns plus GRPID, taking the
 * group-level values from the group and the geometry from the cell.
 */
using System;
using System.IO;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using static EVRALIX.Data.InputDataModels.BoundaryConditions.NavigationLock;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    public class CardC27 : EfdcCard
    {
        public override string CardId => "C27";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter eols = new StringWriter();
            eols.WriteLine(strSeparator);
            eols.WriteLine("C27 JET/PLUME SOURCE LOCATIONS, GEOMETRY AND ENTRAINMENT PARAMETERS");
            eols.WriteLine("*");
            eols.WriteLine("*    ID: ID COUNTER FOR JET/PLUME");
            eols.WriteLine("*  ICAL: 0 BYPASS,  1 ACTIVE (NORMAL - TOTAL LAYER FLOW AT DIFFUSER),  2 - W/R (USE W/R SERIES)");
            eols.WriteLine("*  IQJP: I CELL INDEX OF JET/PLUME");
            eols.WriteLine("*  JQJP: J CELL INDEX OF JET/PLUME");
            eols.WriteLine("*  KQJP: K CELL INDEX OF JET/PLUME (DEFAULT, QJET=0 OR JET COMP DIVERGES)");
            eols.WriteLine("* NPORT: NUMBER OF IDENTICAL PORTS IN THIS CELL");
            eols.WriteLine("*  XJET: LOCAL EAST JET LOCATION RELATIVE TO DISCHARGE CELL CENTER (m) (NOT USED)");
            eols.WriteLine("*  YJET: LOCAL NORTH JET LOCATION RELATIVE TO DISCHARGE CELL CENTER (m)(NOT USED)");
            eols.WriteLine("*  ZJET: ELEVATION OF DISCHARGE (m)");
            eols.WriteLine("* PHJET: VERTICAL JET ANGLE POSITIVE FROM HORIZONTAL (DEGREES)");
            eols.WriteLine("* THJET: HORIZONTAL JET ANGLE POS COUNTER CLOCKWISE FROM EAST (DEGREES)");
            eols.WriteLine("*  DJET: DIAMETER OF DISCHARGE PORT (m)");
            eols.WriteLine("*  CFRD: ADJUSTMENT FACTOR FOR FROUDE NUMBER");
            eols.WriteLine("* DJPER: ENTRAINMENT ERROR CRITERIA");
            eols.WriteLine("* GRPID: ID NUMBER OF BOUNDARY GROUP");
            eols.WriteLine("*");
            eols.WriteLine("C27      ID    ICAL    IQJP    JQJP    KQJP   NPORT    XJET    YJET    ZJET   PHJET   THJET    DJET    CFRD   DJPER     GRPID ! ID");
            return eols.ToString();
        }

        #region INPUT Section
        /** Read CardC27. JET/PLUME SOURCE LOCATIONS, GEOMETRY AND ENTRAINMENT PARAMETERS from EFDC Input File.
         * \n Read section 'CardC27' from EFDC.INP file and populate data fields in the 
         * 'BoundaryCondition.BCQJPij' data structure. 
        **/
        public override void Read(CardReadContext ctx)
        {
            Model pThis = ctx.Model;
            #region CardC27 Variables
            string[] tokens;
            string comment = "";
            int values, nqjp;
            int errorCount = 0;
            int groupID;
            int column_dsd;
            int row_dsd;
            int fourPhi_con;
            int envelopby_pas;

            string line = ctx.Lines[ctx.Index];
            #endregion

            // With NQJPIJ of zero or less nothing is read, errorCount stays zero and the card
            // checks in.
            if (pThis.LegacyData.NQJPIJ > 0)
            {
                for (nqjp = 0; nqjp < pThis.LegacyData.NQJPIJ; nqjp++)
                {
                    // read an input data line and return the value count
                    values = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out tokens, out comment, true);
                    // A row needs the 14 columns from ID through DJPER; GRPID is an optional 15th
                    // column.
                    if (values >= 14)
                    {
                        try
                        {
                            #region Read Card C27
                            // Token 0 (ID) is never parsed, because the cell ID comes from the row
                            // position below; tokens 2, 3 and 4 are the I, J and K cell indices,
                            // and token 1 is ICAL.
                            column_dsd = Common.Parse.ParseInt(tokens[2]);
                            row_dsd = Common.Parse.ParseInt(tokens[3]);
                            fourPhi_con = Common.Parse.ParseInt(tokens[4]);
                            envelopby_pas = Common.Parse.ParseInt(tokens[1]);

                            // pBC starts as null, so each row gets a new cell and its group can
                            // only come from the GRPID lookup.
                            BcJetPlumeCell pBC = null;

                            JetPlumeBcGroup pBCGroup = pBC?.Group;
                            // The group is looked up only when a 15th token exists;
                            // FindBcGroupByIDOrName receives that ID, the row's trailing comment
                            // and -1, and the result is kept only if it is a JetPlumeBcGroup.
                            if (pBCGroup == null && values > 14)
                            {
                                groupID = Common.Parse.ParseInt(tokens[14]);
                                pBCGroup = CardHelpers.FindBcGroupByIDOrName(pThis.BoundaryConditionRepository.BcGroupJet, groupID, comment, -1) as JetPlumeBcGroup;
                            }

                            bool existed = pBC != null;
                            if (!existed) { 
                                pBC = new BcJetPlumeCell(pThis); 
                            }
                            
                            // Index is zero-based and ID is one-based, both taken from the row
                            // position, so the third row becomes Index 2 and ID 3 whatever its ID
                            // column says.
                            pBC.Index = nqjp;
                            pBC.ID = nqjp + 1;
                            pBC.Group = pBCGroup;
                            pBC.Type = EVRALIX.EFDC.BoundaryConditions.BoundaryType.JetPlume;

                            pBC.SetDownstreamCellIndices(column_dsd, row_dsd);
                            (pBC.Options.layer_idx) = fourPhi_con;

                            // Tokens 5 to 11 supply NPORT, XJET, YJET, ZJET, PHJET, THJET and
                            // DJET, and each parse receives the field's current value as its
                            // default.
                            pBC.Options.DiffuserPort.NumberofPort = Common.Parse.ParseInt(tokens[5], pBC.Options.DiffuserPort.NumberofPort);
                            pBC.Options.DiffuserPort.Location.X = Common.Parse.ParseFltSafe(tokens[6], pBC.Options.DiffuserPort.Location.X);
                            pBC.Options.DiffuserPort.Location.Y = Common.Parse.ParseFltSafe(tokens[7], pBC.Options.DiffuserPort.Location.Y);
                            pBC.Options.DiffuserPort.Location.Elevation = Common.Parse.ParseFltSafe(tokens[8], pBC.Options.DiffuserPort.Location.Elevation);
                            pBC.Options.DiffuserPort.VerticalAngle = Common.Parse.ParseFltSafe(tokens[9], pBC.Options.DiffuserPort.VerticalAngle);
                            pBC.Options.DiffuserPort.HorizontalAngle = Common.Parse.ParseFltSafe(tokens[10], pBC.Options.DiffuserPort.HorizontalAngle);
                            pBC.Options.DiffuserPort.Diameter = Common.Parse.ParseFltSafe(tokens[11], pBC.Options.DiffuserPort.Diameter);

                            if(pBCGroup == null) // Create a new group for the JET/PLUME Object
                            {
                                // The new group's ID is one more than the number of groups already
                                // held, so with two jet groups loaded it becomes 3.
                                int newGroupID = pThis.BoundaryConditionRepository.BcGroupJet.Count + 1;
                                pBCGroup = new JetPlumeBcGroup(pThis, newGroupID);
                                // ICAL (token 1), CFRD (token 12) and DJPER (token 13) are group
                                // options, not cell options.
                                pBCGroup.Options.Type = Common.Parse.ParseInt(tokens[1], pBCGroup.Options.Type);
                                pBCGroup.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor = Common.Parse.ParseFltSafe(tokens[12], pBCGroup.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor);
                                pBCGroup.Options.EntrainmentCriteria.ConvergenceCriteria = Common.Parse.ParseFltSafe(tokens[13], pBCGroup.Options.EntrainmentCriteria.ConvergenceCriteria);

                                pBC.Group = pBCGroup;
                                pBCGroup.Type = pBC.Type;
                                pBCGroup.Cells.Add(pBC);

                                // A null or blank trailing comment gives a default name such as
                                // "Jetplume_3"; otherwise the comment is used as the name exactly
                                // as it stands.
                                pBCGroup.Options.Name = comment == null || comment.Trim() == "" ? "Jetplume_" + newGroupID.ToString() : comment;
                                // The group is added to the repository only after its first cell
                                // and its name are set, so the next new group computes its ID from
                                // the larger count.
                                pThis.BoundaryConditionRepository.BcGroupJet.Add(pBCGroup);
                            } 
                            else
                            {
                                // For an existing group every row rewrites ICAL, CFRD and DJPER,
                                // so when several cells share a group the last row's values are
                                // the ones kept and later written back.
                                pBCGroup.Model = pThis;
                                pBCGroup.Options.Type = Common.Parse.ParseInt(tokens[1], pBCGroup.Options.Type);
                                pBCGroup.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor = Common.Parse.ParseFltSafe(tokens[12], pBCGroup.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor);
                                pBCGroup.Options.EntrainmentCriteria.ConvergenceCriteria = Common.Parse.ParseFltSafe(tokens[13], pBCGroup.Options.EntrainmentCriteria.ConvergenceCriteria);
                                pBC.Group = pBCGroup;
                                if (existed)
                                {
                                    errorCount++;
                                    InputMaster.AddToErrorLog(ctx.CardId, (nqjp + 1), 3, "efdc.inp"); // Duplicate jet plume cell
                                }
                                // Cells are appended in row order, which is the order in which
                                // Write emits them.
                                pBCGroup.Cells.Add(pBC);
                            }
                            #endregion
                        }
                        catch
                        {
                            // Any exception in the row logs a format error (code 2), and the loop
                            // continues with the next row.
                            ++errorCount;
                            InputMaster.AddToErrorLog(ctx.CardId, (nqjp + 1), 2, "efdc.inp"); // Expect Format Error
                        }
                    }
                    else
                    {
                        errorCount++;
                        // Rows with fewer than 14 values log missing data (code 1).
                        InputMaster.AddToErrorLog(ctx.CardId, (nqjp + 1), 1, "efdc.inp"); // Missing Data Error
                    }
                }
            }
            // Send complete if no errors are found
            if (errorCount == 0) InputMaster.AddToCheckin(ctx.CardId);
        }
        #endregion

        #region OUTPUT Section
        /** Write CardC27. Jet/Plume source locations, geometry and entrainment parameters to EFDC Input File.
        * \n Write section 'CardC27' to EFDC.INP file from data fields in the 
        * 'BoundaryCondition' array. 
        **/
        public override void Write(CardWriteContext ctx)
        {
            StreamWriter sw = ctx.Writer;
            Model pThis = ctx.Model;

            int dblWidth = 7;
            // Integer columns use a width-7 integer format and real columns a width-7 general
            // exponent format, both built by MasterWrite.
            string tdt = MasterWrite.FormatInt(dblWidth);
            string ts = MasterWrite.FormatExpG(dblWidth);

            foreach (JetPlumeBcGroup pBC in pThis.BoundaryConditionRepository.BcGroupJet)
            {
                foreach (BcJetPlumeCell pCell in pBC.Cells)
                {
                    // The ID column gets the cell's stored ID, not its position in the output,
                    // while ICAL comes from the group.
                    sw.Write(MasterWrite.formatIndent + tdt, pCell.ID);
                    sw.Write(tdt, pBC.Options.Type);
                    // I, J and K are written from the cell's column_idx, row_idx and layer_idx
                    // options.
                    sw.Write(tdt, pCell.Options.column_idx);
                    sw.Write(tdt, pCell.Options.row_idx);
                    sw.Write(tdt, pCell.Options.layer_idx);
                    sw.Write(tdt, pCell.Options.DiffuserPort.NumberofPort);
                    sw.Write(ts, pCell.Options.DiffuserPort.Location.X);
                    sw.Write(ts, pCell.Options.DiffuserPort.Location.Y);
                    sw.Write(ts, pCell.Options.DiffuserPort.Location.Elevation);
                    sw.Write(ts, pCell.Options.DiffuserPort.VerticalAngle);
                    sw.Write(ts, pCell.Options.DiffuserPort.HorizontalAngle);
                    sw.Write(ts, pCell.Options.DiffuserPort.Diameter);

                    // CFRD and DJPER are group settings and are repeated on every cell row of that
                    // group.
                    sw.Write(ts, pBC.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor);
                    sw.Write(ts, pBC.Options.EntrainmentCriteria.ConvergenceCriteria);

                    // GRPID is the group's Index in a 9-wide field, followed by the group's Name
                    // as a "!" comment; on reading, that comment feeds the group lookup and, for a
                    // new group, becomes its name.
                    sw.WriteLine(" {0,9:D} ! {1}",
                           pBC.Index,
                           pBC.Name);
                }
            }
        }
        #endregion
    }
}
