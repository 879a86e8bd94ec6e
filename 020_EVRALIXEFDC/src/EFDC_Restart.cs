/*
 * Produces warm-start input files by temporarily replacing each enabled module's initial
 * conditions with values read from existing results at a chosen time, writing the model input, and
 * then putting the prior state back. Generate drives the sequence. BackupIC deep-clones the
 * current bathymetry, depths and module initial conditions into this object's fields, and
 * SetWarmStartIC overwrites the live values from the results. A set of module options is then
 * switched to fixed values for the write, after which RestoreIC and a replay of the saved options
 * return the model to its earlier state. BackupIC must run before SetWarmStartIC or RestoreIC,
 * because RestoreIC reads only the fields that BackupIC fills.
 */
using static EVRALIX.EFDC.Constants.Enums;
using System;
using System.Collections.Generic;
using Constants = EVRALIX.EFDC.Constants;
using RASVector = OpenTK.Mathematics.Vector3d;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels.WaterQuality;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common;
using EVRALIX.Data;
using System.Linq;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Sediment;
using Force.DeepCloner;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Holds one snapshot of a model's initial conditions between BackupIC and RestoreIC; each
    /// Generate call replaces the snapshot, so one instance serves one warm start at a time.
    /// </summary>
    public class EFDC_Restart
    {

        /// <summary>
        /// Run title read at the start of Generate and put back on the model on both the success
        /// and the failure path.
        /// </summary>
        private string m_title;
        /// <summary>
        /// Global model folder read at the start of Generate and written back to FolderSettings
        /// before Generate returns on either path after the time check.
        /// </summary>
        private string m_folder;
        /// <summary>
        /// Run start time and length before the warm start; Generate sets the warm-start timing
        /// only around the write and restores these values afterwards.
        /// </summary>
        private double m_start;
        private double m_duration;
        /// <summary>
        /// Per-cell bottom elevation and depth, indexed 0 to LC-1, captured by BackupIC and written
        /// back into the cells by RestoreIC.
        /// </summary>
        private float[] m_bottom;
        private float[] m_depth;
        /// <summary>
        /// Deep clones of module initial-condition arrays; each is filled only when its module is
        /// enabled during BackupIC and is handed back by reference in RestoreIC.
        /// </summary>
        private float[][][] m_salt;
        private float[][][] m_temp;
        private float[] m_bedtemp;
        private float[] m_bedthickness;
        private float[] m_icethickness;
        private float[] m_icetemp;
        private float[][][] m_sfl;
        private float[][][] m_dye;
        private float[][][] m_toxics;
        private float[][][] m_BedToxic;
        private float[][][] m_sedwc;
        /// <summary>
        /// Sediment bed initial conditions; the void ratio and top-layer arrays are captured and
        /// restored even though SetWarmStartIC does not overwrite them.
        /// </summary>
        private float[][] m_bed_thick;
        private float[][] m_bed_dens;
        private float[][] m_bed_void;
        private float[][] m_bed_poros;
        private float[][][] m_bed_frac;
        private float[][][] m_bed_mass;
        private int[] m_bed_top;
        /// <summary>
        /// Organic-carbon initial data copied with CopyArray; a field stays null when the source
        /// Data is null.
        /// </summary>
        private float[][] m_DOCW;
        private float[][] m_POCW;
        private float[][] m_DOCB;
        private float[][] m_POCB;
        /// <summary>
        /// Spatial fractional POC arrays, taken by assignment from the IC property rather than
        /// through DeepClone.
        /// </summary>
        private float[][][] m_FPOCW;
        private float[][][] m_FPOCB;
        private float[][][] m_WQIC;
        private float[][][] m_SD;
        /// <summary>
        /// Five RPEM slots: slot 0 holds IRPEM converted to float so the integer array fits the
        /// jagged float layout, and slots 1 to 4 hold the shoot, root, epiphyte and detritus
        /// arrays.
        /// </summary>
        private float[][] m_RPEM = new float[5][];
        /// <summary>
        /// Drifter list cloned by BackupIC and reassigned to the LPT module by RestoreIC.
        /// </summary>
        private List<DrifterPosition> m_drifters;

        /// <summary>
        /// Writes a warmstart input files based on the preference settings.  Includes all the
        /// permutations making sure to preserve this objects existing states.
        /// </summary>
        /// <param name="options">The warm start settings, including the model and the time to start the warmstart.</param>
        /// <returns>true, if succeeded; otherwise, false</returns>
        public bool Generate(WarmStartOptions options)
        {
            bool result = false;
            Model model = options.Model;
            double timeValue = options.TimeStart;
            double durationValue = options.TimeDuration;
            string title = options.ModelTitle;
            string folder = options.ModelFolder;
            bool getRS = options.IsUpdateBathymetry;
            bool warmstart = options.IsUpdateRestart;

            // A warm start must begin after the run's configured start, so an equal or earlier
            // time returns false before any state is touched or progress is reset.
            if (timeValue <= model.JsonInputData.RunControl.Timing.StartTime)
                return false;

            int numOfSteps = 0;
            // Title, folder, start and length are saved before anything changes, so both exit
            // paths can put them back.
            this.m_folder = EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder;
            this.m_title = model.RunTitle;
            this.m_start = model.JsonInputData.RunControl.Timing.StartTime;
            this.m_duration = model.JsonInputData.RunControl.Timing.Length;  // save
            // A null or empty title leaves the current run title in place for the write.
            if (!string.IsNullOrEmpty(title))
                model.RunTitle = title;

            int i = 0;

            // BackupIC adds one step for each enabled module among salinity, temperature,
            // shellfish, tracer, chemical fate, sediment and water quality. Example: with only
            // salinity and temperature on, numOfSteps becomes 2 + 3 = 5 and factor becomes 100 / 4
            // = 25. The index i starts at 1, SetWarmStartIC advances it to 3, the save step moves
            // it to 4, and RestoreIC moves it to 5.
            BackupIC(model, timeValue, warmstart, ref numOfSteps);
            numOfSteps += 3;
            IODiagnostic.Instance.Reset(numOfSteps);
            i = 1;

            var factor = 100.0f / (numOfSteps - 1);
            // SetWarmStartIC overwrites the live model initial conditions from the results. A
            // false return can leave earlier modules already overwritten, which is why the failure
            // path restores the whole backup.
            result = SetWarmStartIC(model, timeValue, warmstart, ref i, factor);
            if (!result)
            {
                // Start time, length and module options are not yet altered on this path, so only
                // the initial conditions, the title and the folder need restoring.
                RestoreIC(model, timeValue, warmstart, ref i, factor);
                EVRALIX.Common.IODiagnostic.Instance.Done();

                model.RunTitle = this.m_title;
                EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder = this.m_folder;
                return false;
            }

            // The warm-start time and length are set on the model only so the written files carry
            // them; both revert to m_start and m_duration after SaveASCII.
            model.JsonInputData.RunControl.Timing.StartTime = timeValue;
            model.JsonInputData.RunControl.Timing.Length = durationValue;



            // Stack-like record of original option values. Each switched option pushes its old
            // value in the order below, and the replay after the write reads them back with the
            // same counter, so both blocks must test the same module conditions in the same order
            // or values land in the wrong options. The total must fit in 100 entries or a write
            // throws IndexOutOfRangeException.
            int[] data = new int[100];
            int count = 0;
            bool read = model.JsonInputData.RunControl.RestartOptions.Read;
            bool bathyOVR = model.JsonInputData.RunControl.RestartOptions.BathyOverwrite;
            // Restart reading and bathymetry overwrite are turned off for the written files; the
            // values saved in read and bathyOVR go back after the write.
            model.JsonInputData.RunControl.RestartOptions.Read = false;
            model.JsonInputData.RunControl.RestartOptions.BathyOverwrite = false;
            if (model.IsSalinityOn)
            {
                data[count++] = model.SaltModule.ControlData.TransportOption;
                model.SaltModule.ControlData.TransportOption = 1;
            }
            // The constant temperature and its flag are saved in locals instead of in data; only
            // Icflag is switched, but both are restored.
            float tempIC = model.TempModule.ControlData.InitialConditions.IcConstant;
            int icFlag = model.TempModule.ControlData.InitialConditions.Icflag;

            if (model.IsTemperatureOn)
            {
                model.TempModule.ControlData.InitialConditions.Icflag = 1;
            }

            if (model.TracerModule.Enabled)
            {
                data[count++] = model.TracerModule.ControlData.TransportOption;
                model.TracerModule.ControlData.TransportOption = 1;
            }
            if (model.IsShellfishOn)
            {
                data[count++] = model.SFLModule.ControlData.TransportOption;
                model.SFLModule.ControlData.TransportOption = 1;
            }
            if (model.ChemFate.Enabled)
            {
                data[count++] = model.ChemFate.ControlData.BedInputUnits;
                // Chemical fate pushes BedInputUnits first and then one pair per class, so it uses
                // 1 + 2 × ClassCount entries; three classes take 7.
                for (int idx = 0,mx = model.ChemFate.ClassCount; idx < mx; idx++)
                {
                    // Each pair is the water flag then the bed flag, recorded before both are
                    // switched to 1; the replay reads them back in the same pair order.
                    data[count++] = ((BedWaterColumnClass)model.ChemFate.Classes[idx]).InitialConditionsWater.Icflag;
                    data[count++] = ((BedWaterColumnClass)model.ChemFate.Classes[idx]).InitialConditionsBed.Icflag;
                    ((BedWaterColumnClass)model.ChemFate.Classes[idx]).InitialConditionsWater.Icflag = 1;
                    ((BedWaterColumnClass)model.ChemFate.Classes[idx]).InitialConditionsBed.Icflag = 1;
                }
                model.ChemFate.ControlData.BedInputUnits = 1;
            }
            if (model.IsSedimentOn)
            {
                data[count++] = model.SedimentModule.ControlData.BedInputUnits;
                foreach (SedimentBase sed in model.SedimentModule.Classes)
                {
                    data[count++] = ((BedWaterColumnClass)sed).InitialConditionsWater.Icflag;
                    data[count++] = ((BedWaterColumnClass)sed).InitialConditionsBed.Icflag;
                    ((BedWaterColumnClass)sed).InitialConditionsWater.Icflag = 1;
                    ((BedWaterColumnClass)sed).InitialConditionsBed.Icflag = 1;
                }
                model.SedimentModule.ControlData.BedInputUnits = 1;
                // Exactly one entry, for either the armoring start option or the ZLJ start option,
                // is saved depending on IsSedZLJ, and the replay takes the same branch.
                if (!model.SedimentModule.IsSedZLJ)
                {
                    data[count++] = model.SedimentModule.ControlData.SedOrg.Armoring.IAlStup;
                    model.SedimentModule.ControlData.SedOrg.Armoring.IAlStup = 0;
                }
                else
                {
                    data[count++] = model.SedimentModule.SedZLJ.IHTSTRT;
                    model.SedimentModule.SedZLJ.IHTSTRT = 0;
                }
            }
            if (model.IsWaterQualityOn)
            {
                // The water-quality IC option is set to 2 and, when ISRPEM is above zero, the RPEM
                // init option is also set to 2; this uses one or two entries.
                data[count++] = model.WQModule.IWQICI;
                model.WQModule.IWQICI = 2;
                if (model.WQModule.ISRPEM > 0)
                {
                    data[count++] = model.WQModule.SubModules.RPEM.INITRPEM;
                    model.WQModule.SubModules.RPEM.INITRPEM = 2;
                }
            }

            // Writes the full input set to the requested folder in EEMS10 format while the
            // warm-start initial conditions, timing and switched options are live on the model.
            model.SaveASCII(folder, null, null, EVRALIX.EFDC.Constants.Enums.InputFormat.EEMS10);

            IODiagnostic.Instance.MoveForward(i++);

            // The initial conditions return to the backup before the option replay; the replay
            // then reads data again from index 0.
            RestoreIC(model, timeValue, warmstart, ref i, factor);
            EVRALIX.Common.IODiagnostic.Instance.Done();

            model.RunTitle = this.m_title;
            model.JsonInputData.RunControl.Timing.StartTime = m_start;
            model.JsonInputData.RunControl.Timing.Length = m_duration;

            // Reset so the replay reads the entries in the order they were pushed.
            count = 0;
            model.JsonInputData.RunControl.RestartOptions.Read = read;
            model.JsonInputData.RunControl.RestartOptions.BathyOverwrite = bathyOVR;
            if (model.IsSalinityOn)
            {
                model.SaltModule.ControlData.TransportOption = data[count++];
            }
            if (model.IsTemperatureOn)
            {
                model.TempModule.ControlData.InitialConditions.IcConstant = tempIC;
                model.TempModule.ControlData.InitialConditions.Icflag = icFlag;
            }

            if (model.TracerModule.Enabled)
            {
                model.TracerModule.ControlData.TransportOption = data[count++];
            }
            if (model.IsShellfishOn)
            {
                model.SFLModule.ControlData.TransportOption = data[count++];
            }
            if (model.ChemFate.Enabled)
            {
                model.ChemFate.ControlData.BedInputUnits = data[count++];
                for (int idx = 0,mx = model.ChemFate.ClassCount; idx < mx; idx++)
                {
                    ((BedWaterColumnClass)model.ChemFate.Classes[idx]).InitialConditionsWater.Icflag = data[count++];
                    ((BedWaterColumnClass)model.ChemFate.Classes[idx]).InitialConditionsBed.Icflag = data[count++];
                }
            }
            if (model.IsSedimentOn)
            {
                model.SedimentModule.ControlData.BedInputUnits = data[count++];
                foreach (SedimentBase sed in model.SedimentModule.Classes)
                {
                    ((BedWaterColumnClass)sed).InitialConditionsWater.Icflag = data[count++];
                    ((BedWaterColumnClass)sed).InitialConditionsBed.Icflag = data[count++];
                }
                if (!model.SedimentModule.IsSedZLJ)
                {
                    model.SedimentModule.ControlData.SedOrg.Armoring.IAlStup = data[count++];
                }
                else
                {
                    model.SedimentModule.SedZLJ.IHTSTRT = data[count++];
                }
            }
            if (model.IsWaterQualityOn)
            {
                model.WQModule.IWQICI = data[count++];
                if (model.WQModule.ISRPEM>0)
                {
                    model.WQModule.SubModules.RPEM.INITRPEM = data[count++];
                }
            }

            // The folder is restored last; this path returns the value of SetWarmStartIC, which is
            // true here.
            EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder = this.m_folder;

            return result;
        }

        /// <summary>
        /// Sets the initial conditions for all parameters grabed from the results based
        /// on the given time value.
        /// </summary>
        /// <param name="model">The model to use as a source.</param>
        /// <param name="step">The zero based step count for progress or 0, if not to be used.</param>
        /// <param name="getRS">True, to export the restart values; otherwise, false.</param>
        /// <returns>True, if succeeded; otherwise, false.</returns>
        public bool SetWarmStartIC(Model model, double timeValue, bool getRS,
            ref int step, float factor)
        {
            // Same start-time guard as Generate, so a direct caller also gets false for a time at
            // or before the configured start.
            if (timeValue <= model.JsonInputData.RunControl.Timing.StartTime)
                return false;

            string[] status = new string[2];
            int LC = model.Grid.LC;
            int KC = model.Grid.KC;
            float[] wd;
            float[] be;
            float[] tmpwd = null;
            float[][] tmp2d = null;
            float[][][] tmp = null;
            // One time index is looked up here and passed, together with the time value, to every
            // parameter read below.
            int timeIndex = model.Results.TimeIndex(timeValue);

            status[0] = "Extracting initial water surface elevation...";
            EVRALIX.Common.IODiagnostic.Instance.SetText(status[0],true);

            // A null depth or bottom elevation aborts before any cell is changed.
            wd = model.Results.GetWaterDepth(timeValue, timeIndex);
            if (wd == null)
                return false;
            be = model.Results.GetBottomElevation(timeValue, timeIndex);
            if (be == null)
                return false;
            tmpwd = new float[LC];
            // The surface is bottom plus depth, and the stored depth is that surface minus the new
            // bottom, floored at HOFF. Example: bottom 10.00 and depth 0.02 with HOFF 0.05 give
            // 0.02, which is below the floor, so the depth becomes 0.05; a NaN depth also becomes
            // HOFF.
            for (int c = 0; c < LC; c++)
            {
                Cell cell = model.Grid.Cells[c];
                tmpwd[c] = be[c] + wd[c];
                cell.BELV = be[c];
                cell.Depth = tmpwd[c] - cell.BELV;
                if (float.IsNaN(cell.Depth) || cell.Depth < model.HOFF)
                    cell.Depth = (float)model.HOFF;
            }

            if (model.IsSalinityOn)
            {
                status[0] = "Extracting initial salinity...";
                EVRALIX.Common.IODiagnostic.Instance.SetText(status[0],true);
                // Each module that BackupIC counted advances progress once here and increments
                // step, so Generate continues numbering from the value left in step.
                EVRALIX.Common.IODiagnostic.Instance.MoveForward(step++);
                Parameter.Salinity sal = (Parameter.Salinity)model.GetParameter((EVRALIX.Common.Enums.Parameters.Sal));
                tmp = sal.GetValues(timeValue, timeIndex);
                // A null result stops the method; modules earlier in the sequence keep their new
                // values until RestoreIC runs.
                if (tmp == null)
                    return false;
                model.SaltModule.IC = tmp;
            }
            
            if (model.IsTemperatureOn)
            {
                status[0] = "Extracting initial temperature...";
                EVRALIX.Common.IODiagnostic.Instance.SetText(status[0],true);
                EVRALIX.Common.IODiagnostic.Instance.MoveForward(step++);
                Temperature temp = (Temperature)model.GetParameter((EVRALIX.Common.Enums.Parameters.Temp));
                tmp = temp.GetValues(timeValue, timeIndex);
                if (tmp == null)
                    return false;
                model.TempModule.IC = tmp;

                // Bed temperature and thermal thickness are read only when an atmospheric module
                // exists and bed heat may vary, the same condition under which BackupIC saved
                // them. Only the first outer index and the first inner entry are used for each
                // cell.
                if (model.AtmModule is not null && model.TempModule.ControlData.BedHeat.AllowToVary)
                {
                    BedTemperature bottom = (BedTemperature)model.GetParameter((EVRALIX.Common.Enums.Parameters.ResultSedTemp));
                    tmp = bottom.GetValues(timeValue, timeIndex);
                    if (tmp == null)
                        return false;
                    for (int idx = 0; idx < LC; idx++)
                    {
                        model.AtmModule.TBed[0][idx] = tmp[0][idx][0];
                    }

                    ThermalThickness thickness = (ThermalThickness)model.GetParameter((EVRALIX.Common.Enums.Parameters.ThermalSedThickness));
                    tmp = thickness.GetValues(timeValue, timeIndex);
                    if (tmp == null)
                        return false;
                    for (int idx = 0; idx < LC; idx++)
                    {
                        model.AtmModule.TBedThk[idx] = tmp[0][idx][0];
                    }
                }
                // Ice values are read only inside the temperature branch, so ice initial
                // conditions change only when temperature is on, as in BackupIC.
                if (model.IsIceOn)
                {
                    IceThickness iceTh = (IceThickness)model.GetParameter((EVRALIX.Common.Enums.Parameters.IceThick));
                    tmp = iceTh.GetValues(timeValue, timeIndex);
                    if (tmp == null)
                        return false;
                    for (int idx = 0; idx < LC; idx++)
                    {
                        model.IceModule.IceThickness[idx] = tmp[0][idx][0];
                    }

                    IceTemperature iceTp = (IceTemperature)model.GetParameter((EVRALIX.Common.Enums.Parameters.Iceemp));
                    tmp = iceTp.GetValues(timeValue, timeIndex);
                    if (tmp == null)
                        return false;
                    for (int idx = 0; idx < LC; idx++)
                    {
                        model.IceModule.IceTemperature[idx] = tmp[0][idx][0];
                    }
                }
            }


            if (model.IsShellfishOn)
            {
                status[0] = "Extracting initial shell fish...";
                EVRALIX.Common.IODiagnostic.Instance.SetText(status[0],true);
                EVRALIX.Common.IODiagnostic.Instance.MoveForward(step++);
                // Shellfish values come straight from the results reader instead of through a
                // parameter object.
                tmp = model.Results.ReadWaterColumn(EVRALIX.Common.Enums.Parameters.SFL, timeIndex);
                if (tmp == null)
                    return false;
                model.SFLModule.IC = tmp;
            }

            if (model.TracerModule.Enabled)
            {
                status[0] = "Extracting initial dye...";
                EVRALIX.Common.IODiagnostic.Instance.SetText(status[0],true);
                EVRALIX.Common.IODiagnostic.Instance.MoveForward(step++);
                Dye temp = (Dye)model.GetParameter((EVRALIX.Common.Enums.Parameters.Dye));
                tmp = temp.GetValues(timeValue,timeIndex);
                if (tmp == null)
                    return false;
                model.TracerModule.SetInitialConditions(tmp);
            }

            if (model.ChemFate.Enabled)
            {
                status[0] = "Extracting initial contaminants...";
                EVRALIX.Common.IODiagnostic.Instance.SetText(status[0],true);
                EVRALIX.Common.IODiagnostic.Instance.MoveForward(step++);
                ToxicWC temp = (ToxicWC)model.GetParameter((EVRALIX.Common.Enums.Parameters.ToxicWC));
                tmp = temp.GetValues(timeValue, timeIndex);
                if (tmp == null)
                    return false;
                model.ChemFate.SetWaterInitialConditions(tmp);
                ToxicBed tox = (ToxicBed)(model.GetParameter((EVRALIX.Common.Enums.Parameters.ToxicBed)));
                // When the bed toxic parameter is absent, the bed conditions keep their current
                // values and only the water-column toxics are replaced.
                if (tox != null)
                {
                    var opt = tox.ToxOpt;
                    // ToxOpt is set to -1 only for this read and reset in finally, so the
                    // parameter's own option survives even if GetValues throws.
                    tox.ToxOpt = -1;
                    try
                    {
                        tmp = tox.GetValues(timeValue, timeIndex);
                    }
                    finally
                    {
                        tox.ToxOpt = opt;
                    }
                    if (tmp == null)
                        return false;
                    model.ChemFate.SetBedInitialConditions(tmp);
                }
            }

            if (model.IsSedimentOn)
            {
                status[0] = "Extracting initial sediment...";
                EVRALIX.Common.IODiagnostic.Instance.SetText(status[0],true);
                EVRALIX.Common.IODiagnostic.Instance.MoveForward(step++);
                SedimentBed sedbed = model.SedimentBed;
                SedimentModule sed = model.SedimentModule;

                SuspendedSediment suspendedSediment = (SuspendedSediment)model.GetParameter((EVRALIX.Common.Enums.Parameters.SedimentConc));
                tmp = suspendedSediment.GetValues(timeValue, timeIndex);
                if (tmp == null)
                    return false;
                model.SedimentModule.IC = tmp;
                BedSedimentThickness bedSedimentThickness = (BedSedimentThickness)model.GetParameter((EVRALIX.Common.Enums.Parameters.BedThick));
                tmp = bedSedimentThickness.GetValues(timeValue, timeIndex);
                if (tmp == null)
                    return false;
                // Thickness, density and porosity keep only the first outer slice of the 3D
                // result, matching the 2D bed arrays; fraction and mass keep the full result.
                sed.ThicknessIC = tmp[0];

                BedSedimentDensity bedSedimentDensity = (BedSedimentDensity)(model.GetParameter((EVRALIX.Common.Enums.Parameters.BedDensity)));
                tmp = bedSedimentDensity.GetValues(timeValue, timeIndex);
                if (tmp == null)
                    return false;
                sed.WetDensityIC = tmp[0];
                
                BedSedimentPorosity bedSedimentPorosity = (BedSedimentPorosity)(model.GetParameter((EVRALIX.Common.Enums.Parameters.BedPorosity)));
                tmp = bedSedimentPorosity.GetValues(timeValue, timeIndex);
                if (tmp == null)
                    return false;
                sed.PorosityIC = tmp[0];

                BedSedimentFraction bedSedimentFraction = (BedSedimentFraction)(model.GetParameter((EVRALIX.Common.Enums.Parameters.BedFractions)));
                tmp = bedSedimentFraction.GetValues(timeValue, timeIndex);
                if (tmp == null)
                    return false;
                sed.FractionIC = tmp;

                BedSedimentMass bedSedimentMass = (BedSedimentMass)(model.GetParameter((EVRALIX.Common.Enums.Parameters.BedMass)));
                tmp = bedSedimentMass.GetValues(timeValue, timeIndex);
                if (tmp == null)
                    return false;
                sed.MassIC = tmp;
            }
            if (model.IsWaterQualityOn)
            {
                status[0] = "Extracting initial water quality...";
                EVRALIX.Common.IODiagnostic.Instance.SetText(status[0],true);
                EVRALIX.Common.IODiagnostic.Instance.MoveForward(step++);
                EVRALIX.EFDC.Parameter.WaterQuality.WaterQuality wq = (EVRALIX.EFDC.Parameter.WaterQuality.WaterQuality)(model.GetParameter((EVRALIX.Common.Enums.Parameters.WQStateVars)));
                tmp = wq.GetValues(timeValue, timeIndex);
                if (tmp == null)
                    return false;
                // The first tmp.Length classes are copied into the arrays the module currently
                // holds, and then the module's reference is replaced by tmp itself. BackupIC kept
                // a deep clone, so writing into the live arrays leaves the backup intact.
                GenerateClassIC(model, ref model.WQModule.IC, tmp, tmp.Length);
                model.WQModule.IC = tmp;

                if (model.IsDiagenesisOn)
                {
                    // Diagenesis and RPEM are updated by the results object itself and add no
                    // progress step, which matches BackupIC counting neither.
                    status[0] = "Extracting initial sediment diagenesis...";
                    EVRALIX.Common.IODiagnostic.Instance.SetText(status[0],true);
                    model.Results.UpdateDiagenesisIC(timeValue, timeIndex);
                }

                if (model.WQModule.ISRPEM == 1)
                {
                    status[0] = "Extracting initial RPEM...";
                    EVRALIX.Common.IODiagnostic.Instance.SetText(status[0],true);
                    model.Results.UpdateRPEMIC(timeValue, timeIndex);
                }
            }

            if (model.IsLPTOn)
            {
                status[0] = "Extracting initial LPT...";
                EVRALIX.Common.IODiagnostic.Instance.SetText(status[0], true);
                EVRALIX.Common.IODiagnostic.Instance.MoveForward(step++);
                ParticlePosition part = (ParticlePosition ) model.GetParameter(Parameters.LPTPos);
                // Positions for the given time are applied to the existing drifters in place.
                var values = part.GetData(timeValue,0,0);
                if (values == null)
                    return false;
                part.SetICDrifters(values[0], model.LPTModule.Drifters);
            }

            // getRS only writes a log line here; this method extracts no hot-start values.
            if (getRS)
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Extracting hot start data...");
            }
            return true;
        }

        /// <summary>
        /// Copies data into IC element by element for classes 0 to clsCnt-1 and skips any class
        /// index that IC lacks; each copied class needs at least LC cells by KC layers in both
        /// arrays. Example: with 3 classes in IC and clsCnt 5, classes 0 to 2 are copied and 3 and
        /// 4 are ignored. The existing IC arrays are written in place.
        /// </summary>
        public void GenerateClassIC(Model model, ref float[][][] IC, float[][][] data, int clsCnt)
        {
            int LC = model.Grid.LC;
            int KC = model.Grid.KC;
            for (int c = 0; c < clsCnt; c++)
            {
                if (c < IC.Length)
                {
                    for (int l = 0; l < LC; l++)
                        for (int k = 0; k < KC; k++)
                        {
                            IC[c][l][k] = data[c][l][k];
                        }
                }
            }
        }

        /// <summary>
        /// Performs a backup of all applicable Initial Conditions in the model.
        /// </summary>
        /// <param name="step">The initial index to start the step bar.</param>
        public bool BackupIC(Model model, double timeValue, bool getRS, ref int step)
        {
            // Each enabled module adds one to step, and Generate uses that total to size the
            // progress bar; bed heat, ice, diagenesis, RPEM and LPT add nothing. Always returns
            // true.
            string[] status = new string[2];

            status[0] = "Backing up model initial conditions...";
            EVRALIX.Common.IODiagnostic.Instance.SetText(status[0],true);

            int LC = model.Grid.LC;
            int KC = model.Grid.KC;


            // Bottom elevation and depth are copied per cell into new arrays, because
            // SetWarmStartIC writes new values into the same Cell objects.
            this.m_bottom = new float[LC];
            this.m_depth = new float[LC];
            for (int c = 0; c < LC; c++)
            {
                Cell cell = (Cell)model.Grid.Cells[c];
                this.m_bottom[c] = cell.BELV;
                this.m_depth[c] = cell.Depth;
            }

            if (model.IsSalinityOn)
            {
                // DeepClone gives arrays that are independent of the live ones, so later in-place
                // writes into the module arrays do not reach the backup.
                this.m_salt = model.SaltModule.IC.DeepClone();
                step += 1;
            }
            if (model.IsTemperatureOn)
            {
                this.m_temp = model.TempModule.IC.DeepClone();
                step += 1;

                // Saved under the same condition that SetWarmStartIC and RestoreIC test; RestoreIC
                // assigns whatever these fields hold when that condition is true at restore time.
                if (model.AtmModule is not null && model.TempModule.ControlData.BedHeat.AllowToVary)
                {
                    this.m_bedtemp = model.AtmModule.TBed[0].DeepClone();
                    this.m_bedthickness = model.AtmModule.TBedThk.DeepClone();
                }

                if (model.IsIceOn)
                {
                    this.m_icethickness = model.IceModule.IceThickness.DeepClone();
                    this.m_icetemp = model.IceModule.IceTemperature.DeepClone();
                }
            }
            if (model.IsShellfishOn)
            {
                this.m_sfl = model.SFLModule.IC.DeepClone();
                step += 1;
            }
            if (model.TracerModule.Enabled)
            {
                this.m_dye = model.TracerModule.IC.DeepClone();
                step += 1;
            }
            if (model.ChemFate.Enabled)
            {
                this.m_toxics = model.ChemFate.ICWater.DeepClone();
                this.m_BedToxic = model.ChemFate.ICBed.DeepClone();


                // The null-conditional operator leaves a field null when the source Data is null.
                this.m_DOCW = model.ChemFate.ControlData.OrganicCarbonOptions.DocWater.Data?.CopyArray();
                this.m_POCW = ((InitialConditionsBase)model.ChemFate.ControlData.OrganicCarbonOptions.PocWater).Data?.CopyArray();
                this.m_DOCB = model.ChemFate.ControlData.OrganicCarbonOptions.DocBed.Data?.CopyArray();
                this.m_POCB = ((InitialConditionsBase)model.ChemFate.ControlData.OrganicCarbonOptions.PocBed).Data?.CopyArray();
                // These two are taken by assignment from the IC property, not deep-cloned.
                this.m_FPOCW = model.ChemFate.ControlData.OrganicCarbonOptions.SpatialFractionalPOCWater.IC;
                this.m_FPOCB = model.ChemFate.ControlData.OrganicCarbonOptions.SpatialFractionalPOCBed.IC;

                step += 1;
            }
            if (model.IsSedimentOn)
            {
                SedimentModule sed = model.SedimentModule;
                this.m_sedwc = model.SedimentModule.IC.DeepClone();
                this.m_bed_thick = sed.ThicknessIC.DeepClone();
                this.m_bed_dens = sed.WetDensityIC.DeepClone();
                this.m_bed_void = sed.VoidRatioIC.DeepClone();
                this.m_bed_poros = sed.PorosityIC.DeepClone();
                this.m_bed_frac = sed.FractionIC.DeepClone();
                this.m_bed_mass = sed.MassIC.DeepClone();
                this.m_bed_top = sed.TopLayerIC.DeepClone();
                step += 1;
            }
            if (model.IsWaterQualityOn)
            {
                this.m_WQIC = model.WQModule.IC.DeepClone();
                step += 1;
                if (model.IsDiagenesisOn)
                {
                    this.m_SD = model.WQModule.SubModules.SD.SD.DeepClone();
                }
                if (model.WQModule.ISRPEM == 1)
                {
                    RPEMModule module = model.WQModule.SubModules.RPEM;

                    // IRPEM integers are stored as floats in slot 0; integers up to 16,777,216 in
                    // magnitude convert exactly, and RestoreIC casts them back to int.
                    this.m_RPEM[0] = Array.ConvertAll(module.IRPEM, delegate (int x) { return (float)x; });
                    this.m_RPEM[1] = module.RP_Shoot.DeepClone();
                    this.m_RPEM[2] = module.RP_Root.DeepClone();
                    this.m_RPEM[3] = module.RP_Epiphyte.DeepClone();
                    this.m_RPEM[4] = module.RP_Detritus.DeepClone(); ;
                }
            }
            if(model.IsLPTOn)
            {
                // The drifters are deep-cloned, as SetICDrifters moves them in place.
                this.m_drifters = model.LPTModule.Drifters.DeepClone();
            }
            return true;
        }

        /// <summary>
        /// Restores all the backup values made prior to changing to the new reality.
        /// </summary>
        public bool RestoreIC(Model model, double timeValue, bool getRS, ref int step,
            float factor)
        {
            // Needs BackupIC to have run on this instance with the same module switches, because
            // every value comes from its fields; a null m_bottom makes the cell loop throw
            // NullReferenceException. Always returns true.
            string[] status = new string[2];

            status[0] = "Restoring model initial conditions...";
            EVRALIX.Common.IODiagnostic.Instance.SetText(status[0],true);
            // The whole restore counts as one progress step.
            EVRALIX.Common.IODiagnostic.Instance.MoveForward(step++);
            int LC = model.Grid.LC;
            int KC = model.Grid.KC;

            for (int c = 0; c < LC; c++)
            {
                Cell cell = (Cell)model.Grid.Cells[c];
                cell.BELV = this.m_bottom[c];
                cell.Depth = this.m_depth[c];
            }

            if (model.IsSalinityOn)
            {
                // The backed-up arrays are handed back by reference, so the model and this object
                // share them afterwards; a later BackupIC replaces the fields with fresh clones.
                model.SaltModule.IC = this.m_salt;
            }
            if (model.IsTemperatureOn)
            {
                model.TempModule.IC = this.m_temp;

                if (model.AtmModule is not null && model.TempModule.ControlData.BedHeat.AllowToVary)
                {
                    model.AtmModule.TBed[0] = this.m_bedtemp;
                    model.AtmModule.TBedThk = this.m_bedthickness;
                }

                if (model.IsIceOn)
                {
                    model.IceModule.IceTemperature = this.m_icetemp;
                    model.IceModule.IceThickness = this.m_icethickness;
                }

            }
            if (model.IsShellfishOn)
            {
                model.SFLModule.IC = this.m_sfl;
            }
            if (model.TracerModule.Enabled)
            {
                // Tracer and chemical fate values go through setter methods instead of direct
                // assignment, as in SetWarmStartIC.
                model.TracerModule.SetInitialConditions(this.m_dye);
            }
            if (model.ChemFate.Enabled)
            {
                model.ChemFate.SetWaterInitialConditions(this.m_toxics);
                model.ChemFate.SetBedInitialConditions(this.m_BedToxic);

                OrganicCarbonOptions opts = model.ChemFate.ControlData.OrganicCarbonOptions;

                // Organic-carbon data are restored with ReplaceValues on the existing objects
                // instead of by reassignment.
                opts.DocWater.Data.ReplaceValues(this.m_DOCW);
                ((InitialConditionsBase)opts.PocWater).Data.ReplaceValues(this.m_POCW);
                opts.DocBed.Data.ReplaceValues(this.m_DOCB);
                ((InitialConditionsBase)opts.PocBed).Data.ReplaceValues(this.m_POCB);

                
                opts.SpatialFractionalPOCWater.ReplaceValues(this.m_FPOCW);
                opts.SpatialFractionalPOCBed.ReplaceValues(this.m_FPOCB);
            }
            if (model.IsSedimentOn)
            {
                SedimentModule sed = model.SedimentModule;
                model.SedimentModule.IC = this.m_sedwc;
                sed.ThicknessIC = this.m_bed_thick;
                sed.WetDensityIC = this.m_bed_dens;
                sed.VoidRatioIC = this.m_bed_void;
                sed.PorosityIC = this.m_bed_poros;
                sed.FractionIC = this.m_bed_frac;
                sed.MassIC = this.m_bed_mass;
                sed.TopLayerIC = this.m_bed_top;
            }
            if (model.IsWaterQualityOn)
            {
                model.WQModule.IC = this.m_WQIC;
                if (model.IsDiagenesisOn)
                {
                    model.WQModule.SubModules.SD.SD = this.m_SD;
                }
                if (model.WQModule.ISRPEM == 1)
                {
                    RPEMModule module = model.WQModule.SubModules.RPEM;

                    // The floats in slot 0 are cast back to int, which reverses the conversion
                    // made in BackupIC.
                    module.IRPEM = Array.ConvertAll(this.m_RPEM[0], delegate (float x) { return (int)x; });
                    module.RP_Shoot = this.m_RPEM[1];
                    module.RP_Root = this.m_RPEM[2];
                    module.RP_Epiphyte = this.m_RPEM[3];
                    module.RP_Detritus = this.m_RPEM[4];
                }
            }
            if(model.IsLPTOn)
            {
                // Reassigns the cloned list, so the drifters that SetICDrifters moved in place are
                // dropped from the module.
                model.LPTModule.Drifters= this.m_drifters;
            }
            return true;
        }
    }
}
