/*
 * Writes a warm-start copy of a model's input files whose initial conditions come from saved
 * results at a later time, then puts the model back as it was. Generate drives the sequence.
 * BackupIC copies the grid depths and each enabled module's initial-condition arrays into the
 * fields. SetWarmStartIC then overwrites the model's initial conditions with result values at the
 * chosen time, and several start-up switches are forced before the model is saved as ASCII.
 * RestoreIC and the code after it put back the arrays, switches, title, timing and folder. The
 * backup fields are the state shared between these calls, so BackupIC must run before RestoreIC on
 * the same model with the same modules enabled.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Constants.Enums;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public class EFDC_Restart
    {
        /// <summary>
        /// Run title, model folder, begin time and run length are captured at the start of Generate
        /// and written back at its end, so the model keeps its own settings after the warm-start
        /// files are saved.
        /// </summary>
        private string m_title;
        private string m_folder;
        private double m_start;
        private double m_duration;

        // ============ Backup ======================
        private float[] m_bottom;
        /// <summary>
        /// Per-cell bottom elevation and depth, indexed like model.Grid.Cells; both are filled in
        /// BackupIC and written back to each cell in RestoreIC.
        /// </summary>
        private float[] m_depth;
        /// <summary>
        /// These backup arrays are deep clones of module initial conditions taken in BackupIC. They
        /// stay null for any module that was off at backup time, and RestoreIC assigns them back by
        /// reference.
        /// </summary>
        private float[][][] m_salt;
        private float[][][] m_temp;
        private float[] m_bedtemp;
        private float[] m_bedthickness;
        private float[] m_icethickness;
        private float[] m_icetemp;
        private float[][][] m_sfl;
        private float[][][] m_dye;

        // Water column.
        private float[][][] m_toxics;
        private float[][][] m_BedToxic;

        // Water column.
        private float[][][] m_sedwc;
        // bed.
        private float[][] m_bed_thick;
        private float[][] m_bed_dens;
        private float[][] m_bed_void;
        private float[][] m_bed_poros;
        private float[][][] m_bed_frac;
        private float[][][] m_bed_mass;
        /// <summary>
        /// Top-layer index per cell; SetWarmStartIC reads no result into it, but it is still backed
        /// up and restored with the other bed arrays.
        /// </summary>
        private int[] m_bed_top;

        // Chemical diagenesis
        // water column.
        private float[][] m_DOCW;
        /// <summary>
        /// The carbon arrays come from ToxicModule and are only backed up and restored;
        /// SetWarmStartIC reads nothing into them.
        /// </summary>
        private float[][] m_POCW;
        // bed.
        private float[][] m_DOCB;
        private float[][] m_POCB;
        private float[][][] m_FPOCW;
        private float[][][] m_FPOCB;
        private float[][][] m_FOCB;

        // water column
        private float[][][] m_WQIC;
        // Diagensis.
        private float[][][] m_SD;
        /// <summary>
        /// Five slots for the RPEM state: slot 0 holds IRPEM converted to float, and slots 1 to 4
        /// hold the shoot, root, epiphyte and detritus arrays. The outer array is created once, and
        /// its slots are replaced on each backup.
        /// </summary>
        private float[][] m_RPEM = new float[5][];

        // LPT drifters
        private List<DrifterPosition> m_drifters;


        /// <summary>
        /// Returns false without changing the model when the warm-start time is not after the
        /// model's current begin time. Otherwise it returns the result of SetWarmStartIC.
        /// </summary>
        public bool Generate(WarmStartOptions options, IODiagnostic diag)
        {
            bool ret = false;

            Model model = options.Model;
            double start = options.TimeStart;
            double duration = options.TimeDuration;
            string title = options.ModelTitle;
            string folder = options.ModelFolder;
            bool updateBathy = options.IsUpdateBathymetry;
            bool getRS = options.IsUpdateRestart;

            if (start <= model.Timing.TBEGIN)
            {
                return false;
            }

            int total = 0;

            // Settings are captured before anything is changed, and they are written back after
            // the save.
            m_folder = FolderSettings.ModelFolder;
            m_title = model.RunTitle;
            m_start = model.Timing.TBEGIN;
            m_duration = model.Timing.Length;

            // A null or empty title leaves the model's run title as it is in the saved files.
            if (!string.IsNullOrEmpty(title))
            {
                model.RunTitle = title;
            }

            int step = 0;
            // BackupIC adds one to step for each enabled module among salinity, temperature,
            // shellfish, dye, toxics, sediment and water quality, and that count sizes the
            // progress bar. Example: with only salinity and temperature on, step is 2, total is 5
            // and factor is 100 / 4 = 25.
            ret = BackupIC(model, start, getRS, ref step, diag);

            total = step + 3;
            float factor = 100.0f / (step + 2);
            // Progress restarts at 1. SetWarmStartIC advances once per enabled module, then the
            // save and RestoreIC advance once each; in the two-module example the calls are 1, 2,
            // 3 and 4 against a total of 5.
            step = 1;
            diag.Reset(total);
            // Modules that SetWarmStartIC filled before a null result are still put back, because
            // RestoreIC runs later whatever ret holds.
            ret = SetWarmStartIC(model, start, getRS, ref step, factor, diag);
            // The new begin time and length are set only after SetWarmStartIC, which compares the
            // requested time with the original begin time.
            model.Timing.TBEGIN = start;
            model.Timing.Length = duration;

            // Original switch values are pushed here in a fixed order and read back in the same
            // order after the save, so both blocks must test the same flags in the same sequence.
            // Count: one for ISRESTI, one each for salinity, dye and shellfish, two per toxic
            // class, three for sediment, and one or two for water quality. With all on, 3 toxic
            // classes and RPEM, that is 1 + 3 + 6 + 3 + 2 = 15 of the 100 slots.
            int[] restoreIdx = new int[100];
            // TEMO is a floating value, so it is saved in its own array with its own counter
            // instead of the integer one.
            float[] restoreTemp = new float[100];

            int resCount = 0;
            int tempCount = 0;
            // ISRESTI is always saved first and forced to 0; each module switch below is saved and
            // forced only when its module is on.
            restoreIdx[resCount++] = model.Restart.ISRESTI;
            model.Restart.ISRESTI = 0;
            if (model.IsSalinityOn)
            {
                restoreIdx[resCount++] = model.ISTOPT[1];
                model.ISTOPT[1] = 1;
            }
            if (model.IsTemperatureOn)
            {
                restoreTemp[tempCount++] = (float)model.TEMO;
                model.TEMO = -1;
            }
            if (model.IsDyeOn)
            {
                restoreIdx[resCount++] = model.ISTOPT[3];
                model.ISTOPT[3] = 1;
            }
            if (model.IsShellfishOn)
            {
                restoreIdx[resCount++] = model.ISTOPT[4];
                model.ISTOPT[4] = 1;
            }
            if (model.IsToxicsOn)
            {
                for (int i = 0; i < model.NTOX; i++)
                {
                    restoreIdx[resCount++] = model.ToxicModule.Classes[i].ICFLAG;
                    restoreIdx[resCount++] = model.ToxicModule.Classes[i].ITXBDUT;
                    model.ToxicModule.Classes[i].ICFLAG = 3;
                    model.ToxicModule.Classes[i].ITXBDUT = 1;
                }
            }
            if (model.IsSedimentOn)
            {
                restoreIdx[resCount++] = model.SedORG.ISEDINT;
                restoreIdx[resCount++] = model.SedORG.ISEDBINT;

                model.SedORG.ISEDINT = 3;
                model.SedORG.ISEDBINT = 1;
                    
                // Only one of IALSTUP and IHTSTRT is saved, chosen by IsSedZLJ. The restore block
                // makes the same choice, so IsSedZLJ must not change between the two.
                if (!model.SedimentModule.IsSedZLJ)
                {
                    restoreIdx[resCount++] = model.SedORG.IALSTUP;
                    model.SedORG.IALSTUP = 0;
                }
                else
                {
                    restoreIdx[resCount++] = model.SedZLJ.IHTSTRT;
                    model.SedZLJ.IHTSTRT = 0;
                }
            }
            if (model.IsWaterQualityOn)
            {
                restoreIdx[resCount++] = model.WQModule.IWQICI;
                model.WQModule.IWQICI = 2;

                // INITRPEM is saved when ISRPEM is positive, whereas the RPEM arrays are read,
                // backed up and restored only when ISRPEM equals 1.
                if (model.WQModule.ISRPEM > 0)
                {
                    restoreIdx[resCount++] = model.WQModule.RPEM.INITRPEM;
                    model.WQModule.RPEM.INITRPEM = 2;
                }
            }

            // gen the file.
            model.SaveASCII(folder, diag, null, null, InputFormat.EEMS10);
            // This progress step is for the save just made to options.ModelFolder in EEMS10
            // format.
            diag.MoveForward(step++);

            // The backed-up arrays and depths are put back before the scalar settings below.
            RestoreIC(model, start, getRS, ref step, factor, diag);


            diag.Done();

            // Title, timing and switches are restored from the values captured above. resCount and
            // tempCount restart at 0 so the reads follow the push order.
            model.RunTitle = m_title;
            model.Timing.TBEGIN = m_start;
            model.Timing.Length = m_duration;
            resCount = 0;
            tempCount = 0;
            model.Restart.ISRESTI = restoreIdx[resCount++];
            if (model.IsSalinityOn)
            {
                model.ISTOPT[1] = restoreIdx[resCount++];
            }
            if (model.IsTemperatureOn)
            {
                model.TEMO = restoreTemp[tempCount++];
            }
            if (model.IsDyeOn)
            {
                model.ISTOPT[3] = restoreIdx[resCount++];
            }
            if (model.IsShellfishOn)
            {
                model.ISTOPT[4] = restoreIdx[resCount++];
            }
            if (model.IsToxicsOn)
            {
                for (int i = 0; i < model.NTOX; i++)
                {
                    model.ToxicModule.Classes[i].ICFLAG = restoreIdx[resCount++];
                    model.ToxicModule.Classes[i].ITXBDUT = restoreIdx[resCount++];
                }
            }
            if (model.IsSedimentOn)
            {
                model.SedORG.ISEDINT = restoreIdx[resCount++];
                model.SedORG.ISEDBINT = restoreIdx[resCount++];
                if (!model.SedimentModule.IsSedZLJ)
                {
                    model.SedORG.IALSTUP = restoreIdx[resCount++];
                }
                else
                {
                    model.SedZLJ.IHTSTRT = restoreIdx[resCount++];
                }
            }
            if (model.IsWaterQualityOn)
            {
                model.WQModule.IWQICI = restoreIdx[resCount++];
                if (model.WQModule.ISRPEM > 0)
                {
                    model.WQModule.RPEM.INITRPEM = restoreIdx[resCount++];
                }
            }

            // The folder is restored from FolderSettings as read at the start, not from
            // options.ModelFolder, which was only the save target.
            FolderSettings.ModelFolder = m_folder;

            return ret;
        }

        /// <summary>
        /// Replaces the model's initial conditions with result values at timeValue, one enabled
        /// module at a time, and returns false as soon as any read yields null. Modules already
        /// filled at that point keep their new values. step advances once per enabled module, in
        /// the same order Generate counted them.
        /// </summary>
        public bool SetWarmStartIC(Model model, double timeValue, bool getRS,
            ref int step, float factor, IODiagnostic diag)
        {
            if (timeValue <= model.Timing.TBEGIN)
            {
                return false;
            }

            string[] progmsg = new string[2];
            int col = model.Grid.LC;
            int spc = model.Grid.KC;
            float[] pdepth, pelv;
            float[] lmax = null;
            float[][] prop2d = null;
            float[][][] prop3d = null;
            // The result time index is found once and shared by every result read below.
            int timeIdx = model.Results.TimeIndex(timeValue, -1);

            // update initial water depth IC
            progmsg[0] = "Extracting initial water surface elevation...";
            diag.Text = progmsg[0];
            pdepth = model.Results.GetWaterDepth(timeValue, timeIdx);
            if (pdepth == null) return false;
            pelv = model.Results.GetBottomElevation(timeValue, timeIdx);
            if (pelv == null) return false;
            // Surface elevation per cell is bottom plus depth. Depth is then recomputed from it
            // against the new bottom, and NaN or any value below HOFF is raised to HOFF. Example:
            // bottom 10.0, depth 0.005 and HOFF 0.01 give surface 10.005 and depth 0.005, which is
            // stored as 0.01.
            lmax = new float[col];
            for (int i = 0; i < col; i++)
            {
                Cell cell = model.Grid.Cells[i];
                lmax[i] = pelv[i] + pdepth[i];
                cell.BELV = pelv[i];
                cell.Depth = lmax[i] - cell.BELV;
                if (float.IsNaN((float)cell.Depth) || cell.Depth < model.HOFF)
                {
                    cell.Depth = (float)model.HOFF;
                }
            }

            if (model.IsSalinityOn)
            {
                progmsg[0] = "Extracting initial salinity...";
                diag.Text = progmsg[0];
                diag.MoveForward(step++);
                var prop = (Salinity)(model.GetParameter(Parameters.Salinity));
                prop3d = prop.GetValues(timeValue, timeIdx);
                if (prop3d == null) return false;
                model.SaltModule.IC = prop3d;
            }

            if (model.IsTemperatureOn)
            {
                progmsg[0] = "Extracting initial temperature...";
                diag.Text = progmsg[0];
                diag.MoveForward(step++);

                Temperature prop = (Temperature)(model.GetParameter(Parameters.Temperature));
                prop3d = prop.GetValues(timeValue, timeIdx);
                if (prop3d == null) return false;
                model.TempModule.IC = prop3d;

                // Bed temperature and thermal thickness are read only when an atmosphere module
                // exists with TEMBO above 0, the same condition BackupIC uses; only the value at
                // [0][i][0] is kept per cell.
                if (model.AtmModule != null && model.AtmModule.TEMBO > 0)
                {
                    BedTemperature prop2 = (BedTemperature)(model.GetParameter(Parameters.BedHeat));
                    prop3d = prop2.GetValues(timeValue, timeIdx);
                    if (prop3d == null) return false;
                    for (int i = 0; i < col; i++)
                    {
                        model.AtmModule.TBed[0][i] = prop3d[0][i][0];
                    }
                    ThermalThickness prop3 = (ThermalThickness)(model.GetParameter(Parameters.Thermal_Thick));
                    prop3d = prop3.GetValues(timeValue, timeIdx);
                    if (prop3d == null) return false;
                    for (int i = 0; i < col; i++)
                    {
                        model.AtmModule.TBedThk[i] = prop3d[0][i][0];
                    }
                }

                // Ice sits inside the temperature block, so it is read only when temperature is
                // also on; BackupIC nests it the same way.
                if (model.IsIceOn)
                {
                    var iceProp = (IceThickness)(model.GetParameter(Parameters.IceThickness));
                    prop3d = iceProp.GetValues(timeValue, timeIdx);
                    if (prop3d == null) return false;
                    for (int i = 0; i < col; i++)
                    {
                        model.IceModule.IceThickness[i] = prop3d[0][i][0];
                    }
                    var prop2 = (IceTemperature)(model.GetParameter(Parameters.IceTemp));
                    prop3d = prop2.GetValues(timeValue, timeIdx);
                    if (prop3d == null) return false;
                    for (int i = 0; i < col; i++)
                    {
                        model.IceModule.IceTemperature[i] = prop3d[0][i][0];
                    }
                }
            }

            if (model.IsShellfishOn)
            {
                progmsg[0] = "Extracting initial shell fish...";
                diag.Text = progmsg[0];
                diag.MoveForward(step++);

                // Shellfish is read straight from the results by time index rather than through a
                // parameter object.
                prop3d = model.Results.ReadWaterColumn(Parameters.SFL, timeIdx);
                if (prop3d == null)
                    return false;

                model.SFLModule.IC = prop3d;
            }

            if (model.IsDyeOn)
            {
                progmsg[0] = "Extracting initial dye...";
                diag.Text = progmsg[0];
                diag.MoveForward(step++);
                var prop = (Dye)(model.GetParameter(Parameters.Dye));
                prop3d = prop.GetValues(timeValue, timeIdx);
                if (prop3d == null) return false;
                model.DyeModule.IC = prop3d;
            }

            if (model.IsToxicsOn)
            {
                progmsg[0] = "Extracting initial contaminants...";
                diag.Text = progmsg[0];
                diag.MoveForward(step++);
                var prop = (ToxicWC)(model.GetParameter(Parameters.Toxics));
                prop3d = prop.GetValues(timeValue, timeIdx);
                if (prop3d == null) return false;
                model.ToxicModule.IC = prop3d;

                var prop2 = (ToxicBed)(model.GetParameter(Parameters.Bed_Toxics));
                // ToxOpt is set to -1 only for this bed read and set back to 0 after it.
                prop2.ToxOpt = -1;
                prop3d = prop2.GetValues(timeValue, timeIdx);
                if (prop3d == null) return false;
                model.ToxicModule.BedToxicIC = prop3d;
                prop2.ToxOpt = 0;
            }

            if (model.IsSedimentOn)
            {
                progmsg[0] = "Extracting initial sediment...";
                diag.Text = progmsg[0];
                diag.MoveForward(step++);
                SedimentBed bed = model.SedimentBed;
                SedimentModule sedModule = model.SedimentModule;

                var prop2 = (SuspendedSediment)(model.GetParameter(Parameters.TSS));
                prop3d = prop2.GetValues(timeValue, timeIdx);
                if (prop3d == null) return false;
                model.SedimentModule.IC = prop3d;

                var prop3 = (BedSedimentThickness)(model.GetParameter(Parameters.Bed_Thick));
                prop3d = prop3.GetValues(timeValue, timeIdx);
                if (prop3d == null) return false;
                // Bed thickness, wet density and porosity keep only slab 0 of the result as 2D
                // arrays, while fraction and mass keep all three dimensions. Void ratio and top
                // layer are not read from results.
                sedModule.ThicknessIC = prop3d[0];
                var prop4 = (BedSedimentDensity)(model.GetParameter(Parameters.Bed_WetDensity));
                prop3d = prop4.GetValues(timeValue, timeIdx);
                if (prop3d == null) return false;
                sedModule.WetDensityIC = prop3d[0];
                var prop5 = (BedSedimentPorosity)(model.GetParameter(Parameters.Bed_Porosity));
                prop3d = prop5.GetValues(timeValue, timeIdx);
                if (prop3d == null) return false;
                sedModule.PorosityIC = prop3d[0];
                var prop6 = (BedSedimentFraction)(model.GetParameter(Parameters.Bed_Frac));
                prop3d = prop6.GetValues(timeValue, timeIdx);
                if (prop3d == null) return false;
                sedModule.FractionIC = prop3d;
                var prop7 = (BedSedimentMass)(model.GetParameter(Parameters.Bed_Mass));
                prop3d = prop7.GetValues(timeValue, timeIdx);
                if (prop3d == null) return false;
                sedModule.MassIC = prop3d;
            }

            if (model.IsWaterQualityOn)
            {
                progmsg[0] = "Extracting initial water quality...";
                diag.Text = progmsg[0];
                diag.MoveForward(step++);
                var prop = (WaterQuality)(model.GetParameter(Parameters.WaterQuality));
                prop3d = prop.GetValues(timeValue, timeIdx);
                if (prop3d == null) return false;
                // BackupIC stored a deep clone, so this in-place copy into the model's current
                // array does not reach m_WQIC; the next line then makes prop3d itself the model's
                // IC.
                GenerateClassIC(model, ref model.WQModule.IC,  prop3d, prop3d.Length);
                model.WQModule.IC = prop3d;
                if (model.IsDiagenesisOn)
                {
                    progmsg[0] = "Extracting initial sediment diagenesis...";
                    diag.Text = progmsg[0];
                    // Diagenesis and RPEM initial states are filled by the results object itself
                    // rather than returned here, so no null check is made.
                    model.Results.UpdateDiagenesisIC(timeValue, timeIdx);
                }
                if (model.WQModule.ISRPEM == 1)
                {
                    progmsg[0] = "Extracting initial RPEM...";
                    diag.Text = progmsg[0];
                    model.Results.UpdateRPEMIC(timeValue, timeIdx);
                }
            }

            if (model.IsLPTOn)
            {
                progmsg[0] = "Extracting initial LPT...";
                diag.Text = progmsg[0];
                diag.MoveForward(step++);
                var prop = (ParticlePosition)(model.GetParameter(Parameters.LPT_LLA));
                // Drifter positions come from the first entry of the returned array and are
                // passed, with the module's current drifter list, to SetICDrifters.
                List<DrifterPosition>[] posArr = prop.GetData(timeValue, 0, 0.0f);
                if (posArr == null) return false;
                prop.SetICDrifters(posArr[0], model.LPTModule.Drifters);
            }


            // getRS only prints a message here; no hot start data is read.
            if (getRS)
            {
                Console.WriteLine("Extracting hot start data...");
            }
            return true;
        }

        /// <summary>
        /// Copies data into IC element by element for each class below both clsCnt and IC.Length,
        /// over LC cells and KC layers; extra classes in data are skipped. Example: clsCnt 22 with
        /// IC.Length 21 copies classes 0 to 20. Each data[i] and IC[i] must hold at least LC rows
        /// of KC values, or indexing throws.
        /// </summary>
        public void GenerateClassIC(Model model, ref float[][][] IC, float[][][] data, int clsCnt)
        {
            int col = model.Grid.LC;
            int spc = model.Grid.KC;
            for (int i = 0; i < clsCnt; i++)
            {
                if (i < IC.Length)
                {
                    for (int j = 0; j < col; j++)
                    {
                        for (int k = 0; k < spc; k++)
                        {
                            IC[i][j][k] = data[i][j][k];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the current bottom elevations, depths and each enabled module's initial-condition
        /// arrays into the fields, adding one to step per counted module. The ref step is how
        /// Generate learns the progress total, and the method always returns true.
        /// </summary>
        public bool BackupIC(Model model, double timeValue, bool getRS, ref int step, IODiagnostic diag)
        {
            string[] progmsg = new string[2];
            progmsg[0] = "Backing up model initial conditions...";
            diag.Text = progmsg[0];

            int col = model.Grid.LC;
            int spc = model.Grid.KC;
            m_bottom = new float[col];
            m_depth = new float[col];
            for (int i = 0; i < col; i++)
            {
                Cell cell = model.Grid.Cells[i];
                m_bottom[i] = cell.BELV;
                m_depth[i] = cell.Depth;
            }
            

            if (model.IsSalinityOn)
            {
                // Deep clones keep the backup independent of the model's arrays, which
                // SetWarmStartIC and GenerateClassIC replace or write into.
                m_salt = DeepCopyByExpressionTrees.DeepClone<float[][][]>(model.SaltModule.IC);
                step = step + 1;
            }

            if (model.IsTemperatureOn)
            {
                m_temp = DeepCopyByExpressionTrees.DeepClone<float[][][]>(model.TempModule.IC);
                step = step + 1;
                if (model.AtmModule != null && model.AtmModule.TEMBO > 0)
                {
                    m_bedtemp = DeepCopyByExpressionTrees.DeepClone<float[]>(model.AtmModule.TBed[0]);
                    m_bedthickness = DeepCopyByExpressionTrees.DeepClone<float[]>(model.AtmModule.TBedThk);
                }

                if (model.IsIceOn)
                {
                    m_icethickness = DeepCopyByExpressionTrees.DeepClone<float[]>(model.IceModule.IceThickness);
                    m_icetemp = DeepCopyByExpressionTrees.DeepClone<float[]>(model.IceModule.IceTemperature);
                }
            }

            if (model.IsShellfishOn)
            {
                m_sfl = DeepCopyByExpressionTrees.DeepClone<float[][][]>(model.SFLModule.IC);
                step = step + 1;
            }

            if (model.IsDyeOn)
            {
                m_dye = DeepCopyByExpressionTrees.DeepClone<float[][][]>(model.DyeModule.IC);
                step = step + 1;
            }

            if (model.IsToxicsOn)
            {
                m_toxics = DeepCopyByExpressionTrees.DeepClone<float[][][]>(model.ToxicModule.IC);
                m_BedToxic = DeepCopyByExpressionTrees.DeepClone<float[][][]>(model.ToxicModule.BedToxicIC);
                m_DOCW = DeepCopyByExpressionTrees.DeepClone<float[][]>(model.ToxicModule.DOCW);
                m_POCW = DeepCopyByExpressionTrees.DeepClone<float[][]>(model.ToxicModule.POCW);
                m_DOCB = DeepCopyByExpressionTrees.DeepClone<float[][]>(model.ToxicModule.DOCB);
                m_POCB = DeepCopyByExpressionTrees.DeepClone<float[][]>(model.ToxicModule.POCB);
                m_FPOCW = DeepCopyByExpressionTrees.DeepClone<float[][][]>(model.ToxicModule.FPOCW);
                m_FPOCB = DeepCopyByExpressionTrees.DeepClone<float[][][]>(model.ToxicModule.FPOCB);
                m_FOCB = DeepCopyByExpressionTrees.DeepClone<float[][][]>(model.ToxicModule.FOCB);
                // Toxics counts as one step although it backs up nine arrays.
                step = step + 1;
            }

            if (model.IsSedimentOn)
            {
                SedimentModule sedModule = model.SedimentModule;
                m_sedwc = DeepCopyByExpressionTrees.DeepClone<float[][][]>(model.SedimentModule.IC);
                m_bed_thick = DeepCopyByExpressionTrees.DeepClone<float[][]>(sedModule.ThicknessIC);
                m_bed_dens = DeepCopyByExpressionTrees.DeepClone<float[][]>(sedModule.WetDensityIC);
                m_bed_void = DeepCopyByExpressionTrees.DeepClone<float[][]>(sedModule.VoidRatioIC);
                m_bed_poros = DeepCopyByExpressionTrees.DeepClone<float[][]>(sedModule.PorosityIC);
                m_bed_frac = DeepCopyByExpressionTrees.DeepClone<float[][][]>(sedModule.FractionIC);
                m_bed_mass = DeepCopyByExpressionTrees.DeepClone<float[][][]>(sedModule.MassIC);
                m_bed_top = DeepCopyByExpressionTrees.DeepClone<int[]>(sedModule.TopLayerIC);
                step = step + 1;
            }

            // water quality
            if (model.IsWaterQualityOn)
            {
                m_WQIC = DeepCopyByExpressionTrees.DeepClone<float[][][]>(model.WQModule.IC);
                step = step + 1;
                if (model.IsDiagenesisOn)
                {
                    m_SD = DeepCopyByExpressionTrees.DeepClone<float[][][]>(model.WQModule.SD.SD);
                }
                if (model.WQModule.ISRPEM == 1)
                {
                    RPEMModule rpem = model.WQModule.RPEM;
                    // IRPEM is an int array, so it is stored as float to fit the float[][] slots
                    // and cast back in RestoreIC. That round trip is exact for whole values up to
                    // 16,777,216 in magnitude; for example, 3 becomes 3.0f and returns as 3.
                    m_RPEM[0] = Array.ConvertAll(rpem.IRPEM, x => (float)x);
                    m_RPEM[1] = DeepCopyByExpressionTrees.DeepClone<float[]>(rpem.RP_Shoot);
                    m_RPEM[2] = DeepCopyByExpressionTrees.DeepClone<float[]>(rpem.RP_Root);
                    m_RPEM[3] = DeepCopyByExpressionTrees.DeepClone<float[]>(rpem.RP_Epiphyte);
                    m_RPEM[4] = DeepCopyByExpressionTrees.DeepClone<float[]>(rpem.RP_Detritus);
                }

            }

            if (model.IsLPTOn)
            {
                // Unlike the other fields, this keeps a reference to the same list rather than a
                // clone, so RestoreIC hands that same list object back.
                m_drifters = model.LPTModule.Drifters;
            }

            return true;
        }

        /// <summary>
        /// Assigns the backup fields back to the model by reference, so the model then owns those
        /// clone arrays, and a later Generate must call BackupIC again. BackupIC must have run with
        /// the same modules enabled; a module turned on in between would receive a null array.
        /// </summary>
        public bool RestoreIC(Model model, double timeValue, bool getRS, ref int step,
            float factor, IODiagnostic diag)
        {
            string[] progmsg = new string[2];
            progmsg[0] = "Restoring model initial conditions...";
            diag.Text = progmsg[0];

            // The restore counts as one progress step, taken before any data is moved.
            diag.MoveForward(step++);
            int col = model.Grid.LC;
            int spc = model.Grid.KC;
            // m_bottom and m_depth were sized to LC during the backup, so the grid must not have
            // grown since.
            for (int i = 0; i < col; i++)
            {
                Cell cell = model.Grid.Cells[i];
                cell.BELV = m_bottom[i];
                cell.Depth = m_depth[i];
            }

            if (model.IsSalinityOn)
            {
                model.SaltModule.IC = m_salt;
            }

            if (model.IsTemperatureOn)
            {
                model.TempModule.IC = m_temp;
                if (model.AtmModule != null && model.AtmModule.TEMBO > 0)
                {
                    model.AtmModule.TBed[0] = m_bedtemp;
                    model.AtmModule.TBedThk = m_bedthickness;
                }
                if (model.IsIceOn)
                {
                    model.IceModule.IceTemperature = m_icetemp;
                    model.IceModule.IceThickness = m_icethickness;
                }

            }

            if (model.IsShellfishOn)
            {
                model.SFLModule.IC = m_sfl;
            }

            if (model.IsDyeOn)
            {
                model.DyeModule.IC = m_dye;
            }

            if (model.IsToxicsOn)
            {
                model.ToxicModule.IC = m_toxics;
                model.ToxicModule.BedToxicIC = m_BedToxic;
                model.ToxicModule.DOCW = m_DOCW;
                model.ToxicModule.POCW = m_POCW;
                model.ToxicModule.DOCB = m_DOCB;
                model.ToxicModule.POCB = m_POCB;
                model.ToxicModule.FPOCW = m_FPOCW;
                model.ToxicModule.FPOCB = m_FPOCB;
                model.ToxicModule.FOCB = m_FOCB;
            }

            if (model.IsSedimentOn)
            {
                SedimentModule sedModule = model.SedimentModule;
                model.SedimentModule.IC = m_sedwc;
                sedModule.ThicknessIC = m_bed_thick;
                sedModule.WetDensityIC = m_bed_dens;
                sedModule.VoidRatioIC = m_bed_void;
                sedModule.PorosityIC = m_bed_poros;
                sedModule.FractionIC = m_bed_frac;
                sedModule.MassIC = m_bed_mass;
                sedModule.TopLayerIC = m_bed_top;
            }

            if (model.IsWaterQualityOn)
            {
                model.WQModule.IC = m_WQIC;
                if (model.IsDiagenesisOn)
                {
                    model.WQModule.SD.SD = m_SD;
                }
                if (model.WQModule.ISRPEM == 1)
                {
                    RPEMModule rpem = model.WQModule.RPEM;
                    // Casts the float copy back to int, reversing the conversion made in BackupIC.
                    rpem.IRPEM = Array.ConvertAll(m_RPEM[0], x => (int)x);
                    rpem.RP_Shoot = m_RPEM[1];
                    rpem.RP_Root = m_RPEM[2];
                    rpem.RP_Epiphyte = m_RPEM[3];
                    rpem.RP_Detritus = m_RPEM[4];
                }

            }

            if (model.IsLPTOn)
            {
                model.LPTModule.Drifters = m_drifters;
            }

            return true;
        }
    }
}
