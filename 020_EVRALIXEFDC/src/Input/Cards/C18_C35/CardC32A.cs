/*
 * Reads and writes C32A lines, one per hydraulic structure equation, as counted by
 * PhysicEquations.NumberOfEquations. Read parses each line into a HydraulicStructure. It links the
 * structure to the first C32 group whose type and PrimaryId both match, and to those of that
 * group's cells whose table id matches. Every parsed structure is appended to model.HYDSTR, which
 * Write prints back. Read should therefore follow the reading of C32, because it searches the
 * groups that card created. Writing happens only when equations exist and the model is
 * EFDC_EVRALIX.
 */
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    /// <summary>
    /// Card C32A
    /// </summary>
    public class CardC32A : EfdcCard
    {
        public override string CardId { get { return "C32A"; } }

        /// <summary>
        /// The header text is produced under the same condition Write uses, so when nothing is
        /// written the header is an empty string too.
        /// </summary>
        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var sw = new StringWriter();

            if ((model.JsonInputData.boundary_conditions.structurebc.PhysicEquations.NumberOfEquations > 0) && model.IsEFDC_EVRALIX)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C32A  READ THE EQUATION PARAMETERS FOR EACH OF THE HYDRAULIC STRUCTURE EQUATIONS");
                sw.WriteLine("*");
                sw.WriteLine("* IHYD:       HYDRAULIC STRUCTURE EQUATION NUMBER");
                sw.WriteLine("* HS_TYPE:    HYDRAULIC STRUCTURE TYPE (SEE C32 FOR TYPES)");
                sw.WriteLine("* HS_REVERSE: REVERSE FLOW FLAG:  0-DON'T ALLOW REVERSE FLOW,  1-ALLOW REVERSE FLOW");
                sw.WriteLine("* HS_XSTYPE:  CROSS-SECTION TYPE (TYPE IMPACTS USE OF DIMENSIONS BELOW):");
                sw.WriteLine("*             1 - CIRCLE");
                sw.WriteLine("*             2 - HALF CIRCLE");
                sw.WriteLine("*             3 - ELLIPSE");
                sw.WriteLine("*             4 - HALF ELLIPSE");
                sw.WriteLine("*             5 - RECTANGLE");
                sw.WriteLine("*             6 - V NOTCH");
                sw.WriteLine("*             7 - TRAPEZOID");
                sw.WriteLine("*             8 - BROAD CRESTED");
                sw.WriteLine("* HS_WIDTH:   DIAMETER (CIRCLE) OR WIDTH (ELLIPSE AND RECTANGE)  (m)");
                sw.WriteLine("* HS_HEIGHT:  HEIGHT OF HYDRAULIC STURCTURE                      (m)");
                sw.WriteLine("* HS_LENGTH:  LENGTH OF CULVERT                                  (m)");
                sw.WriteLine("* HS_MANN:    MANNINGS ROUGHNESS FACTOR  (METRIC)");
                sw.WriteLine("* HS_ANGLE:   V NOTCH - ANGLE                                    (deg)");
                sw.WriteLine("* HS_USELEV:  UPSTREAM INVERT ELEVATION                          (m)");
                sw.WriteLine("* HS_COEFF1:  DISCHARGE COEFFICIENT 1: SUPER-CRITICAL WEIR FLOW (BASED ON NQCTYP) 1.45");
                sw.WriteLine("* HS_COEFF2:  DISCHARGE COEFFICIENT 2: SUB-CRITICAL WEIR FLOW   (BASED ON NQCTYP) 0.61");
                sw.WriteLine("* HS_COEFF3:  DISCHARGE COEFFICIENT 3: FREE SLUICE FLOW (SUPER) (BASED ON NQCTYP) 0.60");
                sw.WriteLine("* HS_COEFF4:  DISCHARGE COEFFICIENT 4: SUBMERGED ORIFICE FLOW   (BASED ON NQCTYP) 0.50");
                sw.WriteLine("*");
                sw.WriteLine("C32A   IHYD    TYPE REVERSE  XSTYPE   WIDTH  HEIGHT  LENGTH    MANN   ANGLE  USELEV  DSELEV  COEFF1  COEFF2  COEFF3  COEFF4");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Consumes one line per equation, moving ctx.Index forward one line each time. Lines that
        /// fail are logged with a 1-based line number, and the remaining lines are still read.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            int groupId;
            Model model = ctx.Model;

            string[] parts;
            string name = "";
            int entryCount;
            int errorCount = 0;
            int lines;

            // Only this title line is checked for the REVERSE column. The same line also supplies
            // the check-in key at the end.
            var lastLine = ctx.Lines[ctx.Index];

            // Read does not check IsEFDC_EVRALIX. It consumes NumberOfEquations lines whenever
            // that count is positive.
            if (model.JsonInputData.boundary_conditions.structurebc.PhysicEquations.NumberOfEquations > 0)
            {
                for (lines = 0; lines < model.JsonInputData.boundary_conditions.structurebc.PhysicEquations.NumberOfEquations; lines++)
                {
                    ///START: READING TBCSTRUCT
                    entryCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out parts, out name);

                    // Ten entries cover the base fields of the layout without REVERSE. With
                    // REVERSE present, a ten-entry line runs out of columns and is caught as a
                    // parse failure.
                    if (entryCount >= 10)
                    {
                        try
                        {
                            int pn = 0;
                            // The first column is both the new structure's id and the key matched
                            // against a group's PrimaryId and against the cells' TableControlId.
                            groupId = Parse.ParseInt(parts[pn++]);

                            var str = new HydraulicStructure(groupId);

                            str.ControlData.StructureType = Parse.ParseInt(parts[pn++], str.ControlData.StructureType);

                            // A match at position 0 does not count. When REVERSE is absent, every
                            // later column shifts left by one and BiDirectionalFlow keeps the
                            // value HydraulicStructure was constructed with.
                            if (lastLine.IndexOf("REVERSE") > 0)
                                str.ControlData.BiDirectionalFlow = Parse.ParseInt(parts[pn++], str.ControlData.BiDirectionalFlow);

                            str.ControlData.CrossSection.Type = Parse.ParseInt(parts[pn++], str.ControlData.CrossSection.Type);
                            str.ControlData.CrossSection.Width = Parse.ParseFltSafe(parts[pn++], str.ControlData.CrossSection.Width);
                            str.ControlData.CrossSection.Height = Parse.ParseFltSafe(parts[pn++], str.ControlData.CrossSection.Height);
                            str.ControlData.StructureParams.Length = Parse.ParseFltSafe(parts[pn++], str.ControlData.StructureParams.Length);
                            str.ControlData.StructureParams.ManningsRoughnessFactor = Parse.ParseFltSafe(parts[pn++], str.ControlData.StructureParams.ManningsRoughnessFactor);

                            str.ControlData.CrossSection.VNotchAngle = Parse.ParseFltSafe(parts[pn++], str.ControlData.CrossSection.VNotchAngle);
                            str.ControlData.StructureParams.UpstreamInvertElev = Parse.ParseFltSafe(parts[pn++], str.ControlData.StructureParams.UpstreamInvertElev);
                            str.ControlData.StructureParams.DownstreamInvertElev = Parse.ParseFltSafe(parts[pn++], str.ControlData.StructureParams.DownstreamInvertElev);

                            // pn now counts the base columns read (11 with REVERSE, 10 without), so
                            // pn + 4 entries means the base fields plus all four coefficients. Shorter
                            // lines keep the coefficients that HydraulicStructure starts with.
                            if (entryCount >= pn + 4)
                            {
                                str.ControlData.StructureParams.HydraulicCoefficient[0] = Parse.ParseFltSafe(parts[pn++], str.ControlData.StructureParams.HydraulicCoefficient[0]);
                                str.ControlData.StructureParams.HydraulicCoefficient[1] = Parse.ParseFltSafe(parts[pn++], str.ControlData.StructureParams.HydraulicCoefficient[1]);
                                str.ControlData.StructureParams.HydraulicCoefficient[2] = Parse.ParseFltSafe(parts[pn++], str.ControlData.StructureParams.HydraulicCoefficient[2]);
                                str.ControlData.StructureParams.HydraulicCoefficient[3] = Parse.ParseFltSafe(parts[pn++], str.ControlData.StructureParams.HydraulicCoefficient[3]);
                            }

                            // An empty name leaves the name set by the constructor.
                            if (!string.IsNullOrEmpty(name))
                            {
                                str.ControlData.Name = name;
                            }

                            // Only the first group with the same type and PrimaryId receives the
                            // structure. Other groups with the same pair get nothing.
                            var strGrp = model.BoundaryConditionRepository.BcGroupStruct
                                .Where(g => g.Options.Option == str.ControlData.StructureType && g.PrimaryId == groupId).FirstOrDefault();

                            if (strGrp != null)
                            {
                                strGrp.Structure = str;

                                // Each matching cell gets the same structure object. The group's
                                // initial width and height are copied from it once per match,
                                // always with the same values.
                                for (var i = 0; i < strGrp.Cells.Count; i++)
                                {
                                    var cell = strGrp.Cells[i];

                                    if ((strGrp.Options.Option == str.ControlData.StructureType) && (cell.Options.TableControlId == groupId))
                                    {
                                        cell.Structure = str;

                                        strGrp.Options.TimeControl.InitialConditions.Width = str.ControlData.CrossSection.Width;
                                        strGrp.Options.TimeControl.InitialConditions.Height = str.ControlData.CrossSection.Height;
                                    }
                                }
                            }

                            // The structure is kept even when no group matched, so Write still
                            // prints it.
                            model.HYDSTR.Add(str);
                        }
                        catch
                        {
                            errorCount++;
                            InputMaster.AddToErrorLog(ctx.CardId, lines + 1, 2); // Failed to Parse
                        }
                    }
                    else
                    {
                        errorCount++;
                        InputMaster.AddToErrorLog(ctx.CardId, lines + 1, 1); // Not Enough Columns
                    }
                }
            }

            // The check-in key is the first four characters of the title line, for example "C32A".
            if (errorCount == 0)
                InputMaster.AddToCheckin(lastLine.Substring(0, 4));
        }

        /// <summary>
        /// Writing is gated on both the equation count and IsEFDC_EVRALIX, so an EFDC model with
        /// equations writes nothing for this card.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            StreamWriter sw = ctx.Writer;
            Model model = ctx.Model;

            if ((model.JsonInputData.boundary_conditions.structurebc.PhysicEquations.NumberOfEquations > 0) && model.IsEFDC_EVRALIX)
            {
                int u = 7;
                string sI = MasterWrite.FormatInt(u);
                string sF = MasterWrite.FormatExpG(u);

                foreach (HydraulicStructure structure in model.HYDSTR)
                {
                    sw.Write(MasterWrite.formatIndent + sI, structure.ControlData.ID);
                    sw.Write(sI, structure.ControlData.StructureType);

                    // The REVERSE column is always written, so output from this method always has
                    // the layout with the REVERSE column.
                    sw.Write(sI, structure.ControlData.BiDirectionalFlow);

                    sw.Write(sI, structure.ControlData.CrossSection.Type);
                    sw.Write(sF, structure.ControlData.CrossSection.Width);
                    sw.Write(sF, structure.ControlData.CrossSection.Height);

                    sw.Write(sF, structure.ControlData.StructureParams.Length);
                    sw.Write(sF, structure.ControlData.StructureParams.ManningsRoughnessFactor);

                    sw.Write(sF, structure.ControlData.CrossSection.VNotchAngle);
                    sw.Write(sF, structure.ControlData.StructureParams.UpstreamInvertElev);
                    sw.Write(sF, structure.ControlData.StructureParams.DownstreamInvertElev);

                    sw.Write(sF, structure.ControlData.StructureParams.HydraulicCoefficient[0]);
                    sw.Write(sF, structure.ControlData.StructureParams.HydraulicCoefficient[1]);
                    sw.Write(sF, structure.ControlData.StructureParams.HydraulicCoefficient[2]);
                    // The last coefficient uses fixed-point format instead of the exponent format
                    // of the others, and the structure name follows "!".
                    sw.WriteLine(" {0,7:F} ! {1}", structure.ControlData.StructureParams.HydraulicCoefficient[3], structure.ControlData.Name);
                }
            }
        }
    }
}
