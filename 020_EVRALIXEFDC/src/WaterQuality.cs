/*
 * Collects static helpers for water-quality post-processing: a catalogue of output parameters,
 * readers that pull station time series from water-column and water-quality output files, and two
 * routines that copy solar radiation from the atmospheric series into the water-quality module.
 * Both readers follow one pattern. They open the model's shared output object, read the snapshot
 * times once, and then extract values by time and layer for each station not already loaded, or
 * for every station when forced. The solar routines write into WQModule fields: SolarRad, or WQI0
 * and WQI1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public partial class WaterQuality
    {
        public static EEParameter[] GetParametersWQ(bool isAlgaeCls = false)
        {
            // Slots 0 to 7 hold the hydrodynamic and transport constituents and slot 8 holds the
            // water-quality group header, so the remaining constituents start at slot 9.
            int n1 = 8;
            // The algae-class layout drops the three fixed algae groups but still keeps a final
            // slot, so it needs four fewer entries: 28 against 32.
            int n = isAlgaeCls ? 28 : 32;
            EEParameter[] p = new EEParameter[n];

            // Water column Constituents (Hydrodynamic and Sediment Transport Submodels)

            p[0] = new EEParameter("FLOW", "Discharge", "Flow", "m³/s", double.MinValue, double.MaxValue);
            p[1] = new EEParameter("SALT", "Salinity", "Salt", "ppt", 0.0, 35.0);
            p[2] = new EEParameter("TEMP", "Temperature", "Temp", "°C", 0.0, 35.0);
            p[3] = new EEParameter("DYE", "Dye", "Dye", "mg/L", 0.0, double.MaxValue);
            p[4] = new EEParameter("SFL", "Shellfish", "SFL", "mg/L", 0.0, double.MaxValue);
            p[5] = new EEParameter("TOX", "Chemical Fate and Transport", "Tox", "μg/L", 0.0, double.MaxValue);
            p[6] = new EEParameter("SED", "Cohesives", "Sed", "mg/L", 0.0, double.MaxValue);
            p[7] = new EEParameter("SND", "Non-Cohesives", "Snd", "mg/L", 0.0, double.MaxValue);

            // Water Quality Constituents (Config water_quality.inp)

            p[n1] = new EEParameter("WQ", "Water Quality", "WQ", "mg/L", 0.0, double.MaxValue);
            int i = n1;

            if (!isAlgaeCls)
            {
                p[i + 1] = new EEParameter("CHC", "Cyanobacteria", "CBact", "mg C/L", 0.0, 1.0);
                p[i + 2] = new EEParameter("CHD", "Diatoms", "Alg-D", "mg C/L", 0.0, 1.0);
                p[i + 3] = new EEParameter("CHG", "Green Algae", "Alg-G", "mg C/L", 0.0, 1.0);
                // i tracks the last filled slot. With the fixed algae groups it moves from 8 to
                // 11, so RPOC lands in slot 12 instead of slot 9.
                i = i + 3;
            }

            p[i + 1] = new EEParameter("RPOC", "Refractory Particulate Organic Carbon", "Refractory POC", "mg/L", 0.0, 1.0);
            p[i + 2] = new EEParameter("LPOC", "Labile Particulate Organic Carbon", "Labile POC", "mg /L", 0.0, 2.0);
            p[i + 3] = new EEParameter("DOC", "Dissolved Organic Carbon", "Dissolved OC", "mg/L", 0.0, 1.0);
            p[i + 4] = new EEParameter("RPOP", "Refractory Particulate Organic Phosphorus", "Refractory POP", "mg/L", 0.0, 0.1);
            p[i + 5] = new EEParameter("LPOP", "Labile Particulate Organic Phosphorus", "Labile POP", "mg/L", 0.0, 0.1);
            p[i + 6] = new EEParameter("DOP", "Dissolved Organic Phosphorus", "Dissolved OP", "mg/L", 0.0, 0.1);
            p[i + 7] = new EEParameter("P4D", "Total Phosphate", "TPO4-P", "mg/L", 0.0, 0.5);
            p[i + 8] = new EEParameter("RPON", "Refractory Particulate Organic Nitrogen", "Refractory PON", "mg/L", 0.0, 1.0);
            p[i + 9] = new EEParameter("LPON", "Labile Particulate Organic Nitrogen", "Labile PON", "mg/L", 0.0, 1.0);
            p[i + 10] = new EEParameter("DON", "Dissolved Organic Nitrogen", "Dissolved ON", "mg/L", 0.0, 1.0);
            p[i + 11] = new EEParameter("NHX", "Ammonia Nitrogen", "NH₄-N", "mg/L", 0.0, 1.0);
            p[i + 12] = new EEParameter("NOX", "Nitrate Nitrogen", "NO3-N", "mg/L", 0.0, 5.0);
            p[i + 13] = new EEParameter("SUU", "Particulate Biogenic Silica", "PBioSi", "mg/L", 0.0, 1.0);
            p[i + 14] = new EEParameter("SAA", "Dissolved Available Silica", "AvailSi", "mg/L", 0.0, 1.0);
            p[i + 15] = new EEParameter("COD", "Chemical Oxygen Demand", "COD", "mg/L", 0.0, 5.0);
            p[i + 16] = new EEParameter("DOX", "Dissolved Oxygen", "DO", "mg/L", 0.0, 12.0);
            p[i + 17] = new EEParameter("TAM", "Total Active Metal", "TActM", "moles/L", 0.0, 1.0);
            p[i + 18] = new EEParameter("FCB", "Fecal Coliform", "FColi", "MPN/100mL", 0.0, 100);

            // The last constituent slot, i + 19, holds CO2 in the algae-class layout (slot 27 of
            // 28) and macrophytes otherwise (slot 30).
            if (isAlgaeCls)
            {
                p[i + 19] = new EEParameter("CO2", "Carbon Dioxide", "CO2", "mg/L", 0.0, 1.0);
            }
            else
            {
                p[i + 19] = new EEParameter("MAC", "Macrophytes", "MAC", "g C/m2", 0.0, 100.0);
            }

            return p;
        }

        /// <summary>
        /// Read required variables for calculating light extinction / TSS from time-varying water column .nc output
        /// </summary>
        public static void ReadWaterColumnTimeSeries(Model model, string fileName, List<Station> stations, out double[] times, out float[][,] temp, out float[][,] salt, out float[][,] TSS, IODiagnostic diag, bool forced = false)
        {
            // Each output array has one entry per station. An entry stays null when its station is
            // skipped or its parameter needs no such data, and times stays null if the file does
            // not open.
            int N = stations.Count;

            temp = new float[N][,];
            salt = new float[N][,];
            TSS = new float[N][,];
            times = null;

            OutputWC wc = model.Results.OutputWC;
            // The reader object is shared through model.Results; it is opened here and closed
            // after all stations have been read.
            wc.Open(fileName);

            if (!wc.IsOpened) return;

            int kc = wc.KC;
            int T = wc.SnapShots;
            // Times are read once and apply to every station; T snapshots and kc layers fix the
            // shape of each station's arrays.
            times = wc.ReadTimes(forced, diag);

            for (int i = 0; i < N; i++)
            {
                var sts = stations[i];

                // Stations whose model data is already loaded are skipped unless forced is set.
                if (sts.IsModelLoaded && !forced) continue;

                int x;

                // Extract data from file 

                if (sts.Parameter.ID == Parameters.WQ_TSS_io)
                {
                    // TSS sums every cohesive class at each time and layer; for example, two
                    // classes at 10 and 5 mg/L give 15. v is indexed [time][class][0][layer].
                    if (model.IsCohesiveOn && model.NSED > 0)
                    {
                        var v = wc.ReadTimeSeriesValues(Parameters.SED, sts.L, 0, T, out x);

                        TSS[i] = new float[T, kc];

                        for (int j = 0; j < T; j++)
                        {
                            for (int k = 0; k < kc; k++)
                            {
                                TSS[i][j, k] = 0;

                                for (int l = 0; l < model.NSED; l++)
                                {
                                    TSS[i][j, k] += (float)v[j][l][0][k];
                                }
                            }
                        }
                    }

                    if (model.IsNoncohesiveOn && model.NSND > 0)
                    {
                        var v = wc.ReadTimeSeriesValues(Parameters.SND, sts.L, 0, T, out x);

                        // If the cohesive classes already filled the array, the non-cohesive
                        // classes add onto those totals; otherwise a new zeroed array is made. NaN
                        // entries are reset to zero before adding.
                        TSS[i] = TSS[i] ?? new float[T, kc];

                        for (int j = 0; j < T; j++)
                        {
                            for (int k = 0; k < kc; k++)
                            {
                                if (float.IsNaN(TSS[i][j, k])) TSS[i][j, k] = 0;

                                for (int l = 0; l < model.NSND; l++)
                                {
                                    TSS[i][j, k] += (float)v[j][l][0][k];
                                }
                            }
                        }
                    }                 
                }

                // Temperature is read only when the model runs temperature and only for stations
                // whose parameter ID lies within the WQ_CBL_io to WQ_NOX_io range of the enum.
                if (sts.Parameter.ID >= Parameters.WQ_CBL_io && sts.Parameter.ID <= Parameters.WQ_NOX_io && model.IsTemperatureOn)
                {
                    var v = wc.ReadTimeSeriesValues(Parameters.Temperature, sts.L, 0, T, out x);

                    temp[i] = new float[T, kc];
                    
                    for (int j = 0; j < T; j++)
                    {
                        for (int k = 0; k < kc; k++)
                        {
                            // Temperature has a single class, so class index 0 is taken for every
                            // layer.
                            temp[i][j, k] = (float)v[j][0][0][k];
                        }
                    }
                }
            }

            wc.Close();
        }

        /// <summary>
        /// Read water quality constituent time series outputs for light extinction / CHL-a
        /// </summary>
        public static void ReadWaterQualityTimeSeries(Model model, string fileName, List<Station> stations, out double[] times, out float[][][,] WQ, IODiagnostic diag, bool forced = false)
        {
            // Both outputs are null if the file cannot be opened, so callers must check them
            // before indexing.
            times = null;
            WQ = null;

            diag.SetText(string.Format("Extracting water quality output for {0} locations", stations.Count));

            // Open water quality output 
            OutputWQ wq = model.Results.OutputWQ;
            wq.Open(fileName);

            if (!wq.IsOpened)
            {
                return;
            }

            int kc = wq.KC;
            int T = wq.SnapShots;
            times = wq.ReadTimes(forced, diag);

            // Skipped stations keep a null entry in WQ.
            WQ = new float[stations.Count][][,];

            for (int i = 0; i < stations.Count; i++)
            {
                Station sts = stations[i];

                if (sts.IsModelLoaded && !forced)
                {
                    continue;
                }

                diag.SetText("Extracting water quality for " + sts.Name);
                // Each station gets one [variable, layer] array per snapshot, indexed by the full
                // variable number.
                WQ[i] = new float[T][,];
                int x;
                
                // Extract water quality from TS netcdf file 
                var v = wq.ReadTimeSeriesValues(Parameters.WQ_MAC, sts.L, 0, T, out x);
                // v holds only the saved variables, indexed [time][saved position][0][layer]; the
                // progress counter advances once per snapshot.
                diag.Reset(T);

                for (int t = 0; t < T; t++)
                {
                    WQ[i][t] = new float[wq.NWQV, kc];

                    // iWQSaved turns a saved position q into the full variable index. Unsaved
                    // variables therefore keep zero, and saved ones become NaN when the read
                    // returned null.
                    for (int q = 0; q < wq.nWQSaved; q++)
                    {
                        int qIndex = wq.iWQSaved[q];

                        for (int l = 0; l < kc; l++)
                        {
                            WQ[i][t][qIndex, l] = v == null ? float.NaN : (float)v[t][q][0][l]; // qIndex, rIndex, cIndex, kIndex
                        }
                    }

                    diag.MoveForward();
                }
            }

            wq.Close();
        }

        // Retrieve corresponding solar radiation values from current model time
        public static void Set_SolarRad(Model model, double time)
        {
            long idxtc = 0;

            // This runs only when IWQSUN exceeds 1 and at least one atmospheric series exists;
            // otherwise SolarRad is left unchanged.
            if (model.WQModule.IWQSUN > 1 && model.NASER > 0 && model.AtmModule.ASER.Count > 0)
            {
                try
                {
                    var atm = model.AtmModule;
                    // A linear scan finds the first entry at or after time; for example, series
                    // times 0, 1, 2 with time 1.5 give index 2. A time past the last entry leaves
                    // the index at the length, and SolarRad is not set.
                    while (idxtc < atm.ASER[0].Times.Length && atm.ASER[0].Times[idxtc] < time)
                    {
                        idxtc++;
                        if (idxtc > atm.ASER[0].Times.Length)
                        {
                            idxtc--;
                            break;
                        }
                    }

                    if (idxtc < atm.ASER[0].Times.Length)
                    {
                        // Column 5 of the first atmospheric series is used, whichever series is
                        // selected elsewhere.
                        model.WQModule.SolarRad = atm.ASER[0].Values[idxtc, 5];
                    }
                }
                catch (Exception ex)
                {
                    // Errors are shown in a dialog and not rethrown, so SolarRad keeps its
                    // previous value.
                    DialogService.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }

        public static void Set_SolarRad2(Model model, double time)
        {
            // The parameter registered for AtmSolarRadiation must be a SolarRadiation instance, or
            // the cast throws.
            var parm = (Parameter.SolarRadiation)model.GetParameter(Parameters.AtmSolarRadiation);
            var vals = parm.GetVerticallyAggregatedValues(time, 0, new LayerOptions());

            bool cloud = false;

            // When the first cell's value exceeds .2 and atmospheric series exist, the domain
            // average replaces that single value.
            if (vals[0][0] > .2) cloud = true;

            float swv = cloud && model.NASER > 0 ? vals[0].Average() : vals[0][0]; // Average SWVB across domain to represent for synoptic meu

            var wqm = model.WQModule;
            wqm.WQI0 = wqm.PARadj * 2.065 * swv; // PARadj .45 = percent of SWVB that is .4 - .7[um]. 2.065 = umol_Q/m2-s at nm spacing between 400 - 700[nm]

            // The cast truncates toward zero, so time 3.4 gives the interval from 3 to 4.
            int Ti = (int)time;
            int Tf = Ti + 1;

            var atm = model.AtmModule;

            int t = 0;
            double sum = 0, l = 0, dt = 0;

            // Each qualifying entry is weighted by the gap back to the previous entry, and the
            // first entry gets no weight. Entries at or below .2 are left out, and the scan stops
            // once an entry passes Tf.
            for (; atm.ASER.Count > 0 && t < atm.ASER[0].Times.Length; t++)
            {
                if (atm.ASER[0].Times[t] >= Ti && atm.ASER[0].Times[t] < Tf && atm.ASER[0].Values[t, 5] > .2)
                {
                    l = t > 0 ? atm.ASER[0].Times[t] - atm.ASER[0].Times[t - 1] : 0;
                    sum += atm.ASER[0].Values[t, 5] * l;
                    dt += l;
                }
                else if (atm.ASER[0].Times[t] > Tf) { break; }
            }

            // Example: entries at 3.0, 3.25 and 3.5 with values 100, 200 and 300, after a prior
            // entry at 2.75, each weigh .25. The sum of 150 over a dt of .75 gives 200. With no
            // qualifying entry, WQI1 becomes zero.
            if (dt > 0) { sum /= dt; }

            wqm.WQI1 = sum; // Time-weighted average shortwave radiation over the current interval
        }
    }
}
