/*
 * Converts section C12, the turbulent diffusion parameters, between text and the model, mapping
 * four signed values (AHO, AHD, AVO, ABO) onto separate horizontal and vertical settings objects
 * and back. Read picks one of three field layouts from the model type and the read context's
 * flags. It stores the four signed values through the two Set helpers, then repairs the horizontal
 * edge factor, option and wall roughness. Write always emits the nine-field layout and rebuilds
 * the signed values through the two Get helpers, so each Set and its Get must keep the same sign
 * convention.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Constants = EVRALIX.EFDC.Constants;
using EVRALIX.Common;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    public class CardC12 : EfdcCard
    {
        public override string CardId => "C12";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(strSeparator);
            sw.WriteLine("C12 TURBULENT DIFFUSION PARAMETERS");
            sw.WriteLine("*");

            sw.WriteLine("*  AHO:      CONSTANT HORIZONTAL MOMENTUM AND MASS DIFFUSIVITY m*m/s");
            sw.WriteLine("*  AHD:      DIMESIONLESS HORIZONTAL MOMENTUM DIFFUSIVITY (ONLY FOR ISHDMF>0). AHO and AHD are spatially varying if AHD < 0");
            sw.WriteLine("*  AVO:      BACKGROUND, CONSTANT OR EDDY (KINEMATIC) VISCOSITY m*m/s");
            sw.WriteLine("*  ABO:      BACKGROUND, CONSTANT OR MOLECULAR DIFFUSIVITY m*m/s");

            sw.WriteLine("*  AVMX:     MAXIMUM KINEMATIC EDDY VISCOSITY m*m/s (DS-INTL)");
            sw.WriteLine("*  ABMX:     MAXIMUM EDDY DIFFUSIVITY m*m/s (DS-INTL)");
            sw.WriteLine("*  VISMUD:   CONSTANT FLUID MUD VISCOSITY m*m/s");
            sw.WriteLine("*  AVCON:    EQUALS ZERO FOR CONSTANT VERTICAL VISCOSITY AND DIFFUSIVITY");
            sw.WriteLine("*              WHICH ARE SET EQUAL TO AVO AND ABO, OTHERWISE SET TO 1.0");

            sw.WriteLine("*  ZBRWALL:  SIDE WALL LOG LAW ROUGHNESS HEIGHT. USED WHEN HORIZONTAL");
            sw.WriteLine("*              MOMENTUM DIFFUSION IS ACTIVE AND AHO OR AHD ARE NONZERO");
            sw.WriteLine("*");


            sw.WriteLine("C12       AHO       AHD       AVO       ABO      AVMX      ABMX    VISMUD     AVCON   ZBRWALL");

            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            // These context flags choose between the twelve-field layout and the older
            // eleven-field layout for models that are neither GVC nor GenEVRALIX 3.
            bool isNewFormat = ctx.IsNewFormat;
            bool isVisMud = ctx.IsVisMud;

            string[] pLines;
            string errorMessage = "";

            string line = ctx.Lines[ctx.Index];
            int pCnt = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out pLines, out errorMessage);
            int hitCount = 0;


            // The four values stay local because their signs carry meaning; they reach the model
            // only through SetLegacyAHO_AHD and SetLegacyAVO_ABO after the layout branch.
            float aho = 0;
            float ahd = 0;
            float avo = 0;
            float abo = 0;


            // Every layout needs at least nine fields. Fewer logs code 1, any exception inside the
            // try logs code 2, and either one skips the check-in.
            if (pCnt >= 9)
            {
                try
                {
                    // GVC and GenEVRALIX 3 models use the nine-field layout, with the closure
                    // flags in section C12A.
                    if (model.IsEFDC_GVC || (model.GenEVRALIX == 3))
                    {
                        aho = Parse.ParseFltSafe(pLines[0], aho);
                        ahd = Parse.ParseFltSafe(pLines[1], ahd);
                        avo = Parse.ParseFltSafe(pLines[2], avo);
                        abo = Parse.ParseFltSafe(pLines[3], abo);

                        model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Viscosity = Parse.ParseDblSafe(pLines[4], model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Viscosity);
                        model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Diffusivity = Parse.ParseDblSafe(pLines[5], model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Diffusivity);
                        model.HydroModule.ControlData.Waves.FluidMudViscosity = Parse.ParseDblSafe(pLines[6], model.HydroModule.ControlData.Waves.FluidMudViscosity);
                        model.HydroModule.ControlData.Turbulence.Vertical.ConstantAV = Parse.ParseDblSafe(pLines[7], model.HydroModule.ControlData.Turbulence.Vertical.ConstantAV);
                        model.HydroModule.ControlData.Turbulence.Horizontal.WallRoughness = Parse.ParseDblSafe(pLines[8], model.HydroModule.ControlData.Turbulence.Horizontal.WallRoughness);
                    }
                    else
                    {
                        // These are defaults for the two closure values and the fluid mud
                        // viscosity. The twelve-field branch overwrites the viscosity from field
                        // 6, while the older layout has no such column and keeps zero.
                        model.HydroModule.ControlData.Waves.FluidMudViscosity = 0.0;
                        model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.QqStability = 0;
                        model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.LengthScaleLimit = 2;

                        if ((isNewFormat) || (isVisMud)) // Vis, Diff,Max Vis, Max Diff, FluidMud, Vertical, Horizontal, Veritcal Enable, Filter/Arrays, BC Edge Factor
                        {
                            // Twelve-field layout, indexes 0 to 11: the nine C12 columns, then the
                            // max-value enable flag (only 1 turns it on), the AVO/AVB filter
                            // option, and the arrays flag (only 2 turns it on).
                            aho = Parse.ParseFltSafe(pLines[0], aho);
                            ahd = Parse.ParseFltSafe(pLines[1], ahd);
                            avo = Parse.ParseFltSafe(pLines[2], avo);
                            abo = Parse.ParseFltSafe(pLines[3], abo);

                            model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Viscosity = Parse.ParseDblSafe(pLines[4], model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Viscosity);
                            model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Diffusivity = Parse.ParseDblSafe(pLines[5], model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Diffusivity);
                            model.HydroModule.ControlData.Waves.FluidMudViscosity = Parse.ParseDblSafe(pLines[6], model.HydroModule.ControlData.Waves.FluidMudViscosity);
                            model.HydroModule.ControlData.Turbulence.Vertical.ConstantAV = Parse.ParseDblSafe(pLines[7], model.HydroModule.ControlData.Turbulence.Vertical.ConstantAV);
                            model.HydroModule.ControlData.Turbulence.Horizontal.WallRoughness = Parse.ParseDblSafe(pLines[8], model.HydroModule.ControlData.Turbulence.Horizontal.WallRoughness);
                            model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Enabled = (Parse.ParseInt(pLines[9]) == 1);

                            model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.FilterAvoAvb = Parse.ParseInt(pLines[10], model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.FilterAvoAvb);
                            model.JsonInputData.Linkages.Explorer.Arrays.Enable = (Parse.ParseInt(pLines[11]) == 2);
                        }
                        else  // Vis, Diff, Max Vis, Max Diff, Vertical, Horizontal, Veritcal Enable, Filter/Arrays 
                        {
                            // Older layout with no VISMUD column: AVCON, wall roughness, the
                            // enable flag and the filter option sit one index earlier than in the
                            // twelve-field layout.
                            aho = Parse.ParseFltSafe(pLines[0], aho);
                            ahd = Parse.ParseFltSafe(pLines[1], ahd);
                            avo = Parse.ParseFltSafe(pLines[2], avo);
                            abo = Parse.ParseFltSafe(pLines[3], abo);

                            model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Viscosity = Parse.ParseDblSafe(pLines[4], model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Viscosity);
                            model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Diffusivity = Parse.ParseDblSafe(pLines[5], model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Diffusivity);
                            model.HydroModule.ControlData.Turbulence.Vertical.ConstantAV = Parse.ParseDblSafe(pLines[6], model.HydroModule.ControlData.Turbulence.Vertical.ConstantAV);
                            model.HydroModule.ControlData.Turbulence.Horizontal.WallRoughness = Parse.ParseDblSafe(pLines[7], model.HydroModule.ControlData.Turbulence.Horizontal.WallRoughness);
                            model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Enabled = (Parse.ParseInt(pLines[8]) == 1);

                            model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.FilterAvoAvb = Parse.ParseInt(pLines[9], model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.FilterAvoAvb);

                            // A blank eleventh field means the flags sit one column further left:
                            // field 7 held the enable flag, field 8 the filter option and field 9
                            // the arrays flag, so the values just parsed are moved to their real
                            // places. The order matters, since each line reads a value that the
                            // next line overwrites. Example, fields 7 to 9 as 1, 1, 2: arrays on,
                            // filter 1 (taken from the enable flag set by field 8), enable on,
                            // wall roughness 0.002. A field 8 of 2 would give filter 0.
                            if (pLines[10].Trim() == "")
                            {
                                model.JsonInputData.Linkages.Explorer.Arrays.Enable = model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.FilterAvoAvb == 2;
                                model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.FilterAvoAvb = (model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Enabled ? 1 : 0);

                                // The cast truncates, so a field 7 of 1.0 or 1.5 turns the flag
                                // on.
                                model.HydroModule.ControlData.Turbulence.Vertical.MaxValue.Enabled = ((int)model.HydroModule.ControlData.Turbulence.Horizontal.WallRoughness == 1); // Confusing, but correct!
                                model.HydroModule.ControlData.Turbulence.Horizontal.WallRoughness = 0.002;
                            }
                            else
                            {
                                model.JsonInputData.Linkages.Explorer.Arrays.Enable = (Parse.ParseInt(pLines[10]) == 2);
                            }
                        }
                    }

                    // Both Set helpers run for every layout and decode the signs of the four
                    // values.
                    SetLegacyAHO_AHD(aho, ahd, ctx);
                    SetLegacyAVO_ABO(avo, abo, ctx);

                    // An edge factor outside the range 0 to 1, such as -0.2 or 1.5, is replaced by
                    // 1.0.
                    if (model.HydroModule.ControlData.Turbulence.Horizontal.EdgeFactor < 0.0d || model.HydroModule.ControlData.Turbulence.Horizontal.EdgeFactor > 1.0d)
                    {
                        model.HydroModule.ControlData.Turbulence.Horizontal.EdgeFactor = 1.0d;
                    }
                    model.HydroModule.ControlData.Turbulence.Horizontal.NormalizeOption();
                    // GVC models and projects older than V20190611 remap the horizontal option: 2
                    // becomes 4, with a non-positive wall roughness replaced by 0.002, and any
                    // other non-zero value becomes 1, so 3 reads as 1. Newer projects keep the
                    // option and only need a positive roughness when the option is above 2.
                    if (model.IsEFDC_GVC || (model.ProjVersion < Versions.V20190611))
                    {
                        if (model.HydroModule.ControlData.Turbulence.Horizontal.Option == 2)
                        {
                            if (model.HydroModule.ControlData.Turbulence.Horizontal.WallRoughness <= 0.0d)
                            {
                                model.HydroModule.ControlData.Turbulence.Horizontal.WallRoughness = 0.002d;
                            }
                            model.HydroModule.ControlData.Turbulence.Horizontal.Option = 4;
                        }
                        else if (model.HydroModule.ControlData.Turbulence.Horizontal.Option != 0)
                        {
                            model.HydroModule.ControlData.Turbulence.Horizontal.Option = 1;
                        }
                    }
                    else if (model.HydroModule.ControlData.Turbulence.Horizontal.Option > 2)
                    {
                        if (model.HydroModule.ControlData.Turbulence.Horizontal.WallRoughness <= 0.0d)
                        {
                            model.HydroModule.ControlData.Turbulence.Horizontal.WallRoughness = 0.002d;
                        }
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

        public override void Write(CardWriteContext ctx)
        {
            StreamWriter writer = ctx.Writer;
            // The signed AHO, AHD, AVO and ABO come from the Get helpers, because the model stores
            // only magnitudes and flags.
            HydrodynamicModule hystroModule = ctx.Model.HydroModule;

            (float aho, float ahd) legacyAHO_AHD = this.GetLegacyAHO_AHD(ctx);
            float aho = legacyAHO_AHD.aho;
            float ahd = legacyAHO_AHD.ahd;

            (float avo, float abo) legacyAVO_ABO = this.GetLegacyAVO_ABO(ctx);
            float avo = legacyAVO_ABO.avo;
            float abo = legacyAVO_ABO.abo;

            // All nine fields use a nine-character exponential/G format; the enable, filter and
            // arrays flags are written by section C12A instead.
            int iLen = 9;
            string fmtExpG = MasterWrite.FormatExpG(iLen);

            writer.Write(MasterWrite.formatIndent + fmtExpG, aho);
            writer.Write(fmtExpG, ahd);

            writer.Write(fmtExpG, avo);
            writer.Write(fmtExpG, abo);

            writer.Write(fmtExpG, hystroModule.ControlData.Turbulence.Vertical.MaxValue.Viscosity);
            writer.Write(fmtExpG, hystroModule.ControlData.Turbulence.Vertical.MaxValue.Diffusivity);

            writer.Write(fmtExpG, hystroModule.ControlData.Waves.FluidMudViscosity);
            writer.Write(fmtExpG, hystroModule.ControlData.Turbulence.Vertical.ConstantAV);
            writer.Write(fmtExpG, hystroModule.ControlData.Turbulence.Horizontal.WallRoughness);
            writer.WriteLine();
        }


        /// <summary>
        /// Decodes the signs. A negative AHD makes both the Smagorinsky and background terms
        /// spatially varying and ignores AHO. Otherwise a negative AHO becomes a background
        /// multiplier of its magnitude, and otherwise AHO is a plain background constant. The
        /// Smagorinsky constant is |AHD| in every case. Example: AHO -0.5, AHD 0.2 gives multiplier
        /// 0.5, background constant 0 and Smagorinsky 0.2.
        /// </summary>
        public void SetLegacyAHO_AHD(float aho, float ahd, CardReadContext ctx)
        {
            var horizontal = ctx.Model.HydroModule.ControlData.Turbulence.Horizontal;
            if (ahd < 0.0f)
            {
                horizontal.Smagorinsky.SpatiallyVary = 1;
                horizontal.Smagorinsky.Constant = Math.Abs(ahd);

                horizontal.Background.SpatiallyVary = 1;
                horizontal.Background.Multiplier = 0.0f;
                horizontal.Background.Constant = 0.0f;
                return;
            }

            if (aho < 0.0f)
            {
                horizontal.Smagorinsky.SpatiallyVary = 0;
                horizontal.Smagorinsky.Constant = Math.Abs(ahd);

                horizontal.Background.SpatiallyVary = 0;
                horizontal.Background.Multiplier = Math.Abs(aho);
                horizontal.Background.Constant = 0.0f;
                return;
            }

            horizontal.Smagorinsky.SpatiallyVary = 0;
            horizontal.Smagorinsky.Constant = Math.Abs(ahd);

            horizontal.Background.SpatiallyVary = 0;
            horizontal.Background.Multiplier = 0.0f;
            horizontal.Background.Constant = Math.Abs(aho);
        }

        /// <summary>
        /// Inverse of SetLegacyAVO_ABO: the spatially varying flag comes back as a negative AVO,
        /// while ABO is returned non-negative in that case. Example: stored 1e-6 and 2e-7 with the
        /// flag set give -1e-6 and 2e-7.
        /// </summary>
        public (float avo, float abo) GetLegacyAVO_ABO(CardWriteContext ctx)
        {
            var background = ctx.Model.HydroModule.ControlData.Turbulence.Vertical.Background;
            if (background.SpatiallyVary == 1)
            {
                return (-Math.Abs(background.ConstantViscosity), Math.Abs(background.ConstantDiffusivity));
            }

            return (background.ConstantViscosity, background.ConstantDiffusivity);
        }

        /// <summary>
        /// Only the sign of AVO sets the flag; both values are stored as magnitudes, so a negative
        /// ABO loses its sign.
        /// </summary>
        public void SetLegacyAVO_ABO(float avo, float abo, CardReadContext ctx)
        {
            var background = ctx.Model.HydroModule.ControlData.Turbulence.Vertical.Background;

            background.SpatiallyVary = avo < 0.0 ? 1 : 0;
            background.ConstantViscosity = Math.Abs(avo);
            background.ConstantDiffusivity = Math.Abs(abo);
        }


        /// <summary>
        /// Rebuilds the signed pair from the Smagorinsky flag first, then from a positive
        /// background multiplier. Round trip: AHO -0.5, AHD 0.2 comes back unchanged. AHO 0.3, AHD
        /// -0.1 comes back as 0 and -0.1, because a negative AHD stores no background value.
        /// </summary>
        public (float aho, float ahd) GetLegacyAHO_AHD(CardWriteContext ctx)
        {
            var background = ctx.Model.HydroModule.ControlData.Turbulence.Horizontal.Background;
            var smag = ctx.Model.HydroModule.ControlData.Turbulence.Horizontal.Smagorinsky;

            float ahd;
            float aho;

            if (smag.SpatiallyVary == 1)
            {
                ahd = -Math.Abs(smag.Constant);
                aho = 0.0f;
            }
            else
            {
                if (background.Multiplier > 0.0f)
                {
                    ahd = smag.Constant;
                    aho = -Math.Abs(background.Multiplier);
                }
                else
                {
                    ahd = smag.Constant;
                    aho = background.Constant;
                }
            }

            return (aho, ahd);
        }
    }
}
