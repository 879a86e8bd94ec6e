/*
 * Reads and writes the C9 card of efdc.inp, which holds grid size, cell count, domain
 * decomposition, and mask and connection settings. Read inspects the header line to choose between
 * three column layouts: one starting with a KC layer count, one with a blocked-cell column after
 * ISMASK, and one with neither. The LC column counts active cells plus 2, so Read subtracts 2 and
 * Write adds 2. Write always produces the layout without KC and with the blocked column,
 * recomputing cell counts from the grid and writing zeros for the smoothing settings.
 */
using System;
using System.Windows.Forms;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.EFDC.Input;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    public class CardC9: EfdcCard
    {
        public override string CardId => "C9";

        #region Methods

        /// <summary>
        /// The label row ends with NBLCKED and CONNECT and has no KC column; Read recognises the
        /// NBLCKED spelling for the blocked column.
        /// </summary>
        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine("C9 SPACE-RELATED AND SMOOTHING  PARAMETERS");
            sb.WriteLine(@"*");
            sb.WriteLine(@"*  IC:        NUMBER OF CELLS IN I DIRECTION");
            sb.WriteLine(@"*  JC:        NUMBER OF CELLS IN J DIRECTION");
            sb.WriteLine(@"*  LC:        NUMBER OF ACTIVE CELLS IN HORIZONTAL + 2");
            sb.WriteLine(@"*  LVC:       NUMBER OF VARIABLE SIZE HORIZONTAL CELLS");
            sb.WriteLine(@"*  ISCO:      1 FOR CURVILINEAR-ORTHOGONAL GRID (LVC=LC-2)");
            sb.WriteLine(@"*  NDM:       NUMBER OF DOMAINS FOR HORIZONTAL DOMAIN DECOMPOSITION");
            sb.WriteLine(@"*             ( NDM=1, FOR MODEL EXECUTION ON A SINGLE PROCESSOR SYSTEM OR");
            sb.WriteLine(@"*               NDM=MM*NCPUS, WHERE MM IS AN INTEGER AND NCPUS IS THE NUMBER");
            sb.WriteLine(@"*               OF AVAILABLE CPU'S FOR MODEL EXECUTION ON A PARALLEL MULTIPLE PROCESSOR SYSTEM )");
            sb.WriteLine(@"*  LDM:       NUMBER OF WATER CELLS PER DOMAIN (LDM=(LC-2)/NDM, FOR MULTIPLE VECTOR PROCESSORS,");
            sb.WriteLine(@"*               LDM MUST BE AN INTEGER MULTIPLE OF THE VECTOR LENGTH OR");
            sb.WriteLine(@"*               STRIDE NVEC THUS CONSTRAINING LC-2 TO BE AN INTEGER MULTIPLE OF NVEC )");
            sb.WriteLine(@"*  ISMASK:    1 FOR MASKING WATER CELL TO LAND OR ADDING THIN BARRIERS");
            sb.WriteLine(@"*               USING INFORMATION IN FILE MASK.INP");
            sb.WriteLine(@"*  NBLOCKED:  0 TO DISABLE, > 0 TO SPECIFIY THE NUMBER OF CELLS WHOSE U AND/OR V FACES ARE");
            sb.WriteLine(@"*               PARTIALLY BLOCKED.  SILL HEIGHTS AND/OR DRAFT DEPTHS ARE SPECIFIED IN LAYERMASK.INP");
            sb.WriteLine(@"*  ISCONNECT: 1 FOR USER DEFINED N-S CONNECTION OF CELLS USING INFO IN FILE MAPPGNS.INP");
            sb.WriteLine(@"*             2 FOR USER DEFINED E-W CONNECTION OF CELLS USING INFO IN FILE MAPPGEW.INP");
            sb.WriteLine(@"*             3 FOR BOTH E-W AND N-S CONNECTIONS");
            sb.WriteLine(@"*  NSHMAX:    NUMBER OF DEPTH SMOOTHING PASSES");
            sb.WriteLine(@"*  NSBMAX:  NUMBER OF INITIAL SALINITY FIELD SMOOTHING PASSES");
            sb.WriteLine(@"*  WSMH:    DEPTH SMOOTHING WEIGHT");
            sb.WriteLine(@"*  WSMB:    SALINITY SMOOTHING WEIGHT");
            sb.WriteLine(@"*");
            sb.WriteLine(@"*");
            sb.WriteLine(@"*");
            sb.WriteLine(@"C9       IC      JC      LC     LVC    ISCO     NDM     LDM  ISMASK NBLCKED CONNECT  NSHMAX  NSBMAX    WSMH    WSMB");
            return sb.ToString();
        }
        public override void Read(CardReadContext ctx)
        {
            var m = ctx.Model;
            // The header line decides the column layout, so it is captured before ctx.Index is
            // advanced to the data row.
            var line = ctx.Lines[ctx.Index];

            int loffset = 0;

            var lcnt = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out var strArr, out var tlcnt);
            int errcnt = 0;

            // " KC" with a leading space marks the layout that starts with the layer count, and
            // the blocked column is recognised by either spelling. ctx.Flag records that KC was
            // absent.
            bool kcUse = line.IndexOf(" KC") >= 0;
            bool blockUse = line.IndexOf("NBLOCKED") >= 0 || line.IndexOf("NBLCKED") >= 0;
            ctx.Flag = !kcUse;

            // Ten tokens are needed when KC or the blocked column pushes CONNECT to index 9, and
            // nine when CONNECT sits at index 8.
            int minCount = (kcUse | blockUse) ? 10 : 9;

            if (lcnt >= minCount)
            {
                try
                {
                    if (kcUse)
                    {
                        // In the KC layout, the layer count comes first and all layers are set to
                        // uniform thickness before the horizontal values are read.
                        m.Grid.KC = strArr[0].ParseInt(m.Grid.KC);
                        m.Grid.SetUniformDZC(m.Grid.KC);
                        m.Grid.IC = strArr[1].ParseInt(m.Grid.IC);
                        m.Grid.JC = strArr[2].ParseInt(m.Grid.JC);
                        // LC includes two extra cells, e.g. 1502 becomes 1500 active cells.
                        m.Grid.ControlData.GridHorizontal.ActiveCellsCount = strArr[3].ParseInt(0) - 2;
                        m.Grid.LVC = strArr[4].ParseInt(m.Grid.LVC);
                        m.Grid.ISCO = strArr[5].ParseInt(m.Grid.ISCO);
                        m.Grid.NDM = strArr[6].ParseInt(m.Grid.NDM);
                        m.Grid.LDM = strArr[7].ParseInt(m.Grid.LDM);
                        // Only a value of exactly 1 enables thin masks; 0 or 2 leave them off.
                        m.Grid.ControlData.ThinMasksEnabled = strArr[8].ParseInt(0) == 1;
                        // This layout has no blocked column, so PartialMasksEnabled keeps its
                        // previous value.
                        m.Grid.ControlData.CellConnections = strArr[9].ParseInt(m.Grid.ControlData.CellConnections);

                        m.HydroModule.KSIG = m.Grid.KC; // DelftMapper compatibility
                    }
                    else
                    {
                        m.Grid.IC = strArr[0].ParseInt(m.Grid.IC);
                        m.Grid.JC = strArr[1].ParseInt(m.Grid.JC);
                        m.Grid.ControlData.GridHorizontal.ActiveCellsCount = strArr[2].ParseInt(0) - 2;
                        m.Grid.LVC = strArr[3].ParseInt(m.Grid.LVC);
                        m.Grid.ISCO = strArr[4].ParseInt(m.Grid.ISCO);
                        m.Grid.NDM = strArr[5].ParseInt(m.Grid.NDM);
                        m.Grid.LDM = strArr[6].ParseInt(m.Grid.LDM);
                        m.Grid.ControlData.ThinMasksEnabled = strArr[7].ParseInt(0) == 1;
                        if (blockUse)
                        {
                            // Any positive blocked-cell count enables partial masks; the count
                            // itself is not stored here.
                            m.Grid.ControlData.PartialMasksEnabled = strArr[8].ParseInt(0) > 0;
                            loffset = 8;
                        }
                        else loffset = 7;

                        // CONNECT follows ISMASK at index 8, or follows the blocked column at
                        // index 9.
                        m.Grid.ControlData.CellConnections = strArr[loffset + 1].ParseInt(m.Grid.ControlData.CellConnections);
                    }
                }
                catch
                {
                    errcnt++;
                    // Parse or index failures inside the block are logged as missing data.
                    InputMaster.AddToErrorLog(ctx.CardId, 1, (int)InputCategory.MissingDataErrorsC00, "efdc.inp");
                }
            }
            else
            {
                errcnt++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, (int)InputCategory.MissingLinesErrorsC01, "efdc.inp");
            }


            // Only an error-free read is registered as checked in.
            if (errcnt == 0) InputMaster.AddToCheckin(ctx.CardId);
        }
        //================================================================================================
        public override void Write(CardWriteContext ctx)
        {
            var writer = ctx.Writer;
            var m = ctx.Model;
            var grid = m.Grid;
            var hyd = m.HydroModule;

            const int fSize = 7;

            string format0 = MasterWrite.FormatInt(fSize);
            string format1 = MasterWrite.FormatExpG(fSize);

            writer.Write(MasterWrite.formatIndent + format0, grid.IC);
            writer.Write(format0, grid.JC);

            // GetCellCnt supplies the current cell count, and LC is written as that count plus 2,
            // e.g. 1500 cells give 1502.
            int idx = grid.GetCellCnt();
            writer.Write(format0, idx + 2);
            // Write overwrites LVC and LDM on the grid with the cell count before writing them, so
            // both columns always equal LC-2.
            grid.LVC = idx;
            grid.LDM = idx; // clean out old mask and dwdis
            writer.Write(format0, grid.LVC);
            writer.Write(format0, grid.ISCO);
            writer.Write(format0, grid.NDM);
            writer.Write(format0, grid.LDM);
            writer.Write(format0, grid.ControlData.ThinMasksEnabled ? 1 : 0);
            // The blocked column carries the grid's BlockCount, which Read turns back into the
            // PartialMasksEnabled flag.
            writer.Write(format0, grid.BlockCount);

            writer.Write(format0, grid.ControlData.CellConnections);
            // Smoothing passes and weights are always written as zero, and Read never parses these
            // four columns.
            writer.Write(format0, 0); // NSHMAX
            writer.Write(format0, 0); // NSBMAX
            writer.Write(format1, 0.0); // WSMH
            // WriteLine writes the last value and ends the row.
            writer.WriteLine(format1, 0.0); // WSMB
        }
        #endregion


    }
}
