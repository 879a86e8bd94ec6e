/*
 * Converts section C12A between text and nine turbulence closure and horizontal momentum settings,
 * held on the model's Mellor-Yamada, max-value, horizontal turbulence and Explorer arrays objects.
 * Read consumes the section only for GVC and GenEVRALIX 3 models, whose C12 line carries no flag
 * columns. Write emits the same nine fields in the order Read takes them. The enable flag and the
 * arrays flag appear as 1 and 2 in the text and as booleans in the model.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Constants = EVRALIX.EFDC.Constants;
using EVRALIX.Common;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    /// <summary>
    /// Section C12A, the turbulence closure options. Only GVC and GenEVRALIX 3 models carry this
    /// section.
    /// </summary>
    public class CardC12A : EfdcCard
    {
        public override string CardId => "C12A";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(strSeparator);
            sw.WriteLine("C12A TURBULENCE CLOSURE OPTIONS");
            sw.WriteLine("*");

            // GVC Only
            sw.WriteLine("*      ISSTAB:   0 FOR GALPERIN et al. STABILITY FUNCTIONS IN CALAVBOLD");
            sw.WriteLine("*                1 FOR GALPERIN et al. STABILITY FUNCTIONS");
            sw.WriteLine("*                2 FOR KANTHA AND CLAYSON (1994) STABILITY FUNCTIONS");
            sw.WriteLine("*                3 FOR KANTHA (2003) STABILITY FUNCTIONS");
            sw.WriteLine("*                  (NOTE: OPTION SELECTED HERE OVERRIDES ISTOPT(0) ON C6)");
            sw.WriteLine("*                4 VINCON-LEITE, ET.AL. (2014) APPROACH");
            // GVC Only
            sw.WriteLine("*      ISSQL:    0 SETS QQ AND QQL STABILITY FUNCTIONS PROPORTIONAL TO");
            sw.WriteLine("*                  MOMENTUM STABILITY FUNCTIONS (EXCEPT FOR ISSTAB=3)");
            sw.WriteLine("*                1 SETS QQ AND QQL STABILITY FUNCTIONS TO CONSTANTS");
            sw.WriteLine("*                    (FOR ISSTAB = 0,1,2) THIS OPTION NOT ACTIVE");
            // GVC Only
            sw.WriteLine("*      ISAVBMX:  SET TO 1 TO ACTIVATE MAX VISCOSITY AND DIFFUSIVITY OF AVMX AND ABMX");

            sw.WriteLine("*      ISFAVB:   SET TO 1 OR 2 TO AVG OR SQRT FILTER AVO AND AVB");
            sw.WriteLine("*      ISINWV:   SET TO 2 TO WRITE EE_ARRAYS.OUT");

            sw.WriteLine("*      ISLLIM:   0 FOR NO LENGTH SCALE AND RIQMAX LIMITATIONS");
            sw.WriteLine("*                1 LIMIT RIQMAX IN STABILITY FUNCTION ONLY");
            sw.WriteLine("*                2 DIRECTLY LIMIT LENGTH SCALE AND LIMIT RIQMAX IN STABILITY FUNCTION");

            sw.WriteLine("*      IFPROX:   0 FOR NO WALL PROXIMITY FUNCTION");
            sw.WriteLine("*                1 FOR PARABOLIC OVER DEPTH WALL PROXIMITY FUNCTION");
            sw.WriteLine("*                2 FOR OPEN CHANNEL WALL PROXIMITY FUNCTION");

            sw.WriteLine("*      XYRATIO:  LARGE ASPECT RATIOS, IF XYRATIO>1.1 AND >DX:DY THEN ZERO XY TERMS FMDUY AND FMDVX (EFDC+)");

            sw.WriteLine("* BC_EDGEFACTOR: BOUNDARY CELLS MOMENTUM CORRECTION FACTOR (0 TO 1)");
            sw.WriteLine("*");

            // Read sets XY ratio to 0 unless the title line it is given names XYRATIO, so that
            // name must stay in this title.
            sw.WriteLine("C12A ISSTAB   ISSQL ISAVBMX  ISFAVB  ISINWV  ISLLIM  IFPROX XYRATIO BC_EDGEFACTOR");

            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;

            // For any other model Read returns at once: ctx.Index is not advanced, nothing is
            // logged and the section is not checked in.
            if (model.IsEFDC_GVC || (model.GenEVRALIX == 3))
            {
                string[] pLines;
                string errorMessage = "";

                string line = ctx.Lines[ctx.Index];
                // As in C12, the title line is the one at ctx.Index and the data line is the next
                // one, which is left as the current index.
                int pCnt = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out pLines, out errorMessage);
                int hitCount = 0;

                // Nine fields are required. Fewer logs code 1 and a parse exception logs code 2;
                // either one skips the check-in.
                if (pCnt >= 9)
                {
                    try
                    {
                        if (model.IsEFDC_GVC || (model.GenEVRALIX == 3))
                        {
                            // Field order: stability function, QQ stability, max-value enable
                            // (only 1 turns it on), AVO/AVB filter, arrays flag (only 2 turns it
                            // on), length scale limit, wall proximity, XY ratio, edge factor.
                            model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.StabilityFunction = Parse.ParseInt(pLines[0], model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.StabilityFunction);
                            // C12 resets QqStability and LengthScaleLimit only for other models,
                            // so for these models the two values come from these fields.
                            model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.QqStability = Parse.ParseInt(pLines[1], model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.QqStability);
                            model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Enabled = (Parse.ParseInt(pLines[2], 0) == 1);
                            model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.FilterAvoAvb = Parse.ParseInt(pLines[3], model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.FilterAvoAvb);
                            model.JsonInputData.Linkages.Explorer.Arrays.Enable = (Parse.ParseInt(pLines[4]) == 2);

                            model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.LengthScaleLimit = Parse.ParseInt(pLines[5], model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.LengthScaleLimit);
                            model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.WallProximity = Parse.ParseInt(pLines[6], model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.WallProximity);
                            model.HydroModule.ControlData.Turbulence.Horizontal.XyRatio = (line.Contains("XYRATIO")) ? Parse.ParseFlt(pLines[7], model.HydroModule.ControlData.Turbulence.Horizontal.XyRatio) : 0;
                            // The edge factor is not range-checked here; C12 Read replaces values
                            // outside 0 to 1 with 1.0.
                            model.HydroModule.ControlData.Turbulence.Horizontal.EdgeFactor =  Parse.ParseDbl(pLines[8], model.HydroModule.ControlData.Turbulence.Horizontal.EdgeFactor);
                        }
                    }
                    catch (Exception eX)
                    {
                        hitCount++;
                        InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
                    }
                }
                else
                {
                    hitCount++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
                }

                if (hitCount == 0)
                {
                    InputMaster.AddToCheckin(ctx.CardId);
                }
            }
        }

        public override void Write(CardWriteContext ctx)
        {
            // Unlike Read, Write does not test the model type and always emits all nine fields.
            StreamWriter writer = ctx.Writer;
            Model model = ctx.Model;
            HydrodynamicModule hydroModule = model.HydroModule;

            // Seven-character columns: seven integers, then XY ratio and edge factor in the
            // exponential/G format. The booleans are written as 1 or 0 and as 2 or 0, matching the
            // tests in Read.
            int iLen = 7;

            string fmtInt = MasterWrite.FormatInt(iLen);
            string fmtExpG = MasterWrite.FormatExpG(iLen);

            writer.Write(MasterWrite.formatIndent + fmtInt, hydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.StabilityFunction);
            writer.Write(fmtInt, hydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.QqStability);
            writer.Write(fmtInt, (hydroModule.ControlData.Turbulence.Vertical.MaxValue.Enabled ? 1 : 0));
            writer.Write(fmtInt, hydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.FilterAvoAvb);
            writer.Write(fmtInt, (model.JsonInputData.Linkages.Explorer.Arrays.Enable ? 2 : 0));


            writer.Write(fmtInt, hydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.LengthScaleLimit);
            writer.Write(fmtInt, hydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.WallProximity);
            writer.Write(fmtExpG, hydroModule.ControlData.Turbulence.Horizontal.XyRatio);
            writer.Write(fmtExpG, hydroModule.ControlData.Turbulence.Horizontal.EdgeFactor);

            writer.WriteLine();
        }
    }
}
