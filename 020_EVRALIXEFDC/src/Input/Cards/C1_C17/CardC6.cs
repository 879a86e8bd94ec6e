/*
 * Reads and writes the C6 block, which has nine data rows of ten integer switches each: row 0 is
 * turbulence intensity and rows 1–8 are constituents. Read advances through the rows and copies
 * the fields into each constituent's control object and the model's ISCDCA array. It then sets the
 * global transport option, runs the C6 QC check and creates any missing module for an active
 * constituent. Write first derives ISCDCA from that global option and the hydrodynamic solution
 * method, then emits each row with a label and its index. GetHeader supplies the comment lines
 * that precede the rows.
 */
using EVRALIX.Common;
using EVRALIX.Data.Components;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    public class CardC6: EfdcCard
    {
        public override string CardId => "C6";

        /// <summary>
        /// Indexed by row number 0–8 and in the same order as the header mapping; each entry is
        /// appended after "!" on its written row.
        /// </summary>
        private static readonly string[] Comments = ["TURB", "SAL ", "TEM ", "DYE ", "SFL ", "TOX ", "SED ", "SND ", "CWQ "];

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C6 DISSOLVED AND SUSPENDED CONSTITUENT TRANSPORT SWITCHES");
            sw.WriteLine("*  TURB INTENSITY=0,SAL=1,TEM=2,DYE=3,SFL=4,TOX=5,SED=6,SND=7,CWQ=8");
            sw.WriteLine("*");
            sw.WriteLine("*  ISTRAN:  1 OR GREATER TO ACTIVATE TRANSPORT");
            sw.WriteLine("*  ISTOPT:    NONZERO FOR TRANSPORT OPTIONS, SEE USERS MANUAL");
            sw.WriteLine("*  ISCDCA:  Not Used");
            sw.WriteLine("*  ISADAC:  1 TO ACTIVATE ANTI-NUMERICAL DIFFUSION CORRECTION TO");
            sw.WriteLine("*             STANDARD DONOR CELL SCHEME");
            sw.WriteLine("*  ISFCT:   1 TO ADD FLUX LIMITING TO ANTI-NUMERICAL DIFFUSION CORRECTION");
            sw.WriteLine("*  ISPLIT:  Not used");
            sw.WriteLine("*  ISADAH:  Not used");
            sw.WriteLine("*  ISADAV:  Not used");
            sw.WriteLine("*  ISCI:    1 TO READ CONCENTRATION FROM FILE restart.inp");
            sw.WriteLine("*  ISCO:    1 TO WRITE CONCENTRATION TO FILE restart.out");
            sw.WriteLine("*");
            sw.WriteLine("C6   ISTRAN  ISTOPT  ISCDCA  ISADAC   ISFCT  ISPLIT  ISADAH  ISADAV    ISCI    ISCO");
            return sw.ToString();
        }

        /// <inheritdoc />
        public override void Read(CardReadContext ctx)
        {
            Model  model = ctx.Model;
            int errorCount = 0;
            string[] strVars;
            string comment;

            string card = ctx.Lines[ctx.Index];

            try
            {
                // Reset before the loop so the option becomes 1 only if a row read in this pass
                // has ISCDCA above zero and the project version is at least 12.4.
                model.JsonInputData!.Constituents!.GlobalTransport!.Option = 0;
                for (int i = 0; i <= 8; i++)
                {
                    // The pre-increment steps past the card line before each read, so a card at
                    // index 40 consumes rows 41–49 and leaves ctx.Index on the last row.
                    int numRead = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out strVars, out comment, true); 
                    // Ten fields are required because UpdateConstituentFromData reads data[0]
                    // through data[9]; a short row is logged, but the index has already advanced
                    // and the loop continues.
                    if (numRead >= 10)
                    {
                        // Declared dynamic so the generic UpdateConstituentFromData<T> binds to
                        // the control's runtime type.
                        dynamic control = model.GetConstituentControl(i);
                        if (control != null)
                        {
                            UpdateConstituentFromData(ref model, i, control, strVars);
                            // ISCDCA[i] here holds the value just parsed from this row.
                            if (model.ISCDCA[i] > 0 && model.ProjEEVer >= 12.4)
                            {
                                model.JsonInputData.Constituents.GlobalTransport.Option = 1;
                            }
                        }
                    }
                    else
                    {
                        errorCount++;
                        InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
                    }
                }

                // Perform checks and update model properties
                InputMaster.CheckQC_C6(model);

                // Update constituent modules based on JSON settings
                if (model.IsSalinityOn)
                {
                    // The ??= operator keeps an existing module and constructs one only when the
                    // property is null.
                    model.SaltModule ??= new SalinityModule(model);
                }

                if (model.IsTemperatureOn)
                {
                    model.TempModule ??= new TemperatureModule(model);
                }

                if (model.IsShellfishOn)
                {
                    model.SFLModule ??= new ShellfishModule(model);
                }

                if (model.IsWaterQualityOn)
                {
                    model.WQModule ??= new WaterQualityModule(model);
                }
            }
            catch
            {
                // Any exception, such as running past the end of ctx.Lines, skips the remaining
                // rows, the QC check and module creation, and is logged as error code 2.
                errorCount += 1;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
            }

        
        
            // The card is checked in only when no row was short and nothing threw.
            if (errorCount == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }
        
        /// <inheritdoc />
        public override void Write(CardWriteContext ctx)
        {
            StreamWriter s = ctx.Writer;
            Model model = ctx.Model;
            HydrodynamicModule hydroModule = model.HydroModule;
            const int intWidth = 7;
            string wrtform = MasterWrite.FormatInt(intWidth);
            string wrt = MasterWrite.formatIndent + wrtform;

            // Row 0 is skipped here, so the turbulence row writes whatever ISCDCA[0] already
            // holds.
            for (int nc = 1; nc <= 8; nc++)
            {
                
                model.ISCDCA[nc] = model.JsonInputData.Constituents.GlobalTransport.Option > 0  ? 1 : 0;
            }
            // A nonzero solution method overrides the global option and forces ISCDCA to 0 for
            // every constituent.
            if (hydroModule.ControlData.SolutionMethod.Option > 0)
            {
                for (int nc = 1; nc <= 8; nc++)
                {
                    model.ISCDCA[nc] = 0;
                }
            }

            for (int i = 0; i <= 8; i++)
            {
                int isOn, transportOption, antiDiffuse, fluxCorrect, inFlag, outFlag;
                // The turbulence row has no constituent control: its switches are fixed and its
                // transport option comes from the Mellor-Yamada stability function.
                if (i == 0)
                {
                    isOn = 0;
                    transportOption = hydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.StabilityFunction;
                    antiDiffuse = 0;
                    fluxCorrect = 0;
                    inFlag = 1;
                    outFlag = 1;
                }
                else
                {
                    dynamic constituentControl = model.GetConstituentControl(i);
                    isOn = (constituentControl.IsActive) ? 1 : 0;
                    transportOption = constituentControl.TransportOption;   
                    antiDiffuse = constituentControl.AntiDiffusion;
                    fluxCorrect = constituentControl.FluxCorrector;
                    // A constituent without restart options writes 0 for both restart flags.
                    inFlag = constituentControl.Restart?.InFlag ?? 0;
                    outFlag = constituentControl.Restart?.OutFlag ?? 0;
                }
                s.Write(wrt, isOn);
                s.Write(wrtform, transportOption);
                s.Write(wrtform, model.ISCDCA[i]);
                s.Write(wrtform, antiDiffuse);
                s.Write(wrtform, fluxCorrect);

                // The ISPLIT, ISADAH and ISADAV columns are always written as zero.
                s.Write(wrtform, 0);
                s.Write(wrtform, 0);
                s.Write(wrtform, 0);
                s.Write(wrtform, inFlag);
                s.Write(wrtform, outFlag);
                s.Write(" ! {0}", Comments[i]);
                s.WriteLine(wrtform, i);      
            }
        }
        /// <summary>
        /// Fields 0–4 map to the active flag, transport option, ISCDCA, anti-diffusion and flux
        /// corrector; fields 5–7 are ignored; fields 8–9 are the restart flags.
        /// </summary>
        internal static void UpdateConstituentFromData<T>(
            ref Model model, 
            int i,
            IConstituentControl<T> control, 
            string[] data) 
            where T : IConstituentClass, ICloneable
        {
            if (control == null) { return; }
            control.IsActive = Parse.ParseInt(data[0]) > 0;
            control.TransportOption = Parse.ParseInt(data[1]);
            // Unlike the other fields, this call passes the current ISCDCA[i] to ParseInt along
            // with the field.
            model.ISCDCA[i] = Parse.ParseInt(data[2], model.ISCDCA[i]);
            control.AntiDiffusion = Parse.ParseInt(data[3]);
            control.FluxCorrector = Parse.ParseInt(data[4]);
            // A new RestartOptions replaces the existing one only when one is already present; a
            // null Restart stays null, and the file's restart flags are dropped.
            if (control.Restart != null)
            {
                control.Restart = new EVRALIX.Data.InputDataModels.Restart.RestartOptions()
                {
                    InFlag = Parse.ParseInt(data[8]),
                    OutFlag = Parse.ParseInt(data[9])
                };
            }
        }

        
    }
}
