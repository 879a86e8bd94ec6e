/*
 * Rearranges the classes of water quality concentration series so that algae come after a fixed
 * block of 19 classes, and converts point-source series between mass-loading and concentration
 * form. Conversion runs from Convert_Mass_Loading to ConvertWQMassLoadingsDataSeriesBC, which
 * builds one output series per input. From there it goes to ProcessWQMLConverting, which finds the
 * point-source groups tied to that series, and then to ComputeMLData. ComputeMLData steps through
 * the flow series in WQPSL_Int windows, averages the loading of each window with GetWQMassLoading
 * and scales it by flow, window length, unit factor and point count. The result is deep-copied
 * into the module's CWQSR list and PSLSR is emptied. The UpdateAlgaeDataSeries methods change
 * values and ClassCnt in place, so running one twice on the same series shifts the classes again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using OpenTK.Mathematics;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Holds no state apart from a constant; every method reads or writes series and counts on the
    /// Model or WaterQualityModule it is given.
    /// </summary>
    public static class WaterQualityData
    {
        /// <summary>
        /// Fecal coliform are scaled from via 1/10,000 into MPN/100ml
        /// </summary>
        internal const double FcbMpnPer100mLFactor = 0.0001;

        /// <summary>
        /// Applies the same in-place remap to every series in CWQSR, PSLSRC and PSLSR. First the
        /// qualifying algae slices among classes 0 to 2 (and class 21) are packed into a clone.
        /// Then classes 3 and up shift down by three, class 18 is zeroed, and the packed algae are
        /// written back from class 19.
        /// </summary>
        public static void UpdateAlgaeDataSeries(Model model)
        {
            var wqModule = model.WQModule;
            int i = 0;
            int newalgacnt = model.NALGAE;
            ConcentrationDataSeries tempser = null;
            int potsize = 0;
            foreach (ConcentrationDataSeries wqser in wqModule.CWQSR)
            {
                int colcnt = wqser.ColCnt;
                int numclasses = wqser.ClassCnt;

                //make temp copy of series for algae
                tempser = wqser.Clone() as ConcentrationDataSeries;
                tempser.ClassCnt = newalgacnt;
                int j = 0;

                // potsize stays 0, so this checks classes 0 to 2. Each class that has ISTRWQ above
                // zero under IsWQ102 is packed into the next tempser slot in class order. For
                // example, if classes 0 and 2 qualify, they land in slots 0 and 1.
                for (int index = potsize; index < potsize + 3; index++)
                {
                    if (wqModule.IsWQ102 && wqModule.Classes[index].ISTRWQ > 0)
                    {
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                tempser.Values[j, r, c] = wqser.Values[index, r, c];
                            }
                        }
                        j++;
                    }
                }
                //add River Algae 3
                if (wqModule.IDNOTRVA > 0 && numclasses > 21)
                {
                    // Class 21 is appended as the next packed slot only when IDNOTRVA is positive
                    // and the series has at least 22 classes.
                    for (int r = 0; r < wqser.RowCnt; r++)
                    {
                        for (int c = 0; c < colcnt; c++)
                        {
                            tempser.Values[j, r, c] = wqser.Values[21, r, c];
                        }
                    }
                    j++;
                }

                // The packing above has to run first, because this shift overwrites classes 0 to
                // 2, which the packing reads. Example with 22 classes and NALGAE of 3: indexes 0
                // to 17 take classes 3 to 20, index 18 is zeroed, and indexes 19 to 21 take packed
                // slots 0 to 2.
                for (int index = 0; index < 19 + newalgacnt; index++)
                {
                    if (index < 18 && index + 3 < numclasses)
                    {
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                wqser.Values[index, r, c] = wqser.Values[index + 3, r, c];
                            }
                        }
                    }
                    else if (index == 18)
                    {
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                //kth class CMNF
                                wqser.Values[index, r, c] = 0.0f;
                            }
                        }
                    }
                    else if (index < numclasses)
                    {
                        //set the algae
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                // Output class 19 reads packed slot 0, class 20 reads slot 1, and
                                // so on.
                                wqser.Values[index, r, c] = tempser.Values[index - 19, r, c];
                            }
                        }
                    }
                }
                // The count now covers the 19 fixed classes plus algae and zooplankton, whatever
                // numclasses was on entry.
                wqser.ClassCnt = 19 + model.NALGAE + model.NZOOP;

                i++;
            }

            //point sources 
            i = 0;

            // Point-source series get the same pack, shift, zero and write-back sequence as CWQSR.
            foreach (ConcentrationDataSeries wqser in wqModule.PSLSRC)
            {
                int colcnt = wqser.ColCnt;
                int numclasses = wqser.ClassCnt;

                //make temp copy of series for algae
                tempser = new ConcentrationDataSeries(Common.Enums.DataSeriesType.WQPSL, colcnt, numclasses, i, wqModule.IWQPSL == 1);
                tempser = wqser.Clone() as ConcentrationDataSeries;
                tempser.ClassCnt = newalgacnt;
                int j = 0;
                for (int index = potsize; index < potsize + 3; index++)
                {
                    if (wqModule.IsWQ102 && wqModule.Classes[index].ISTRWQ > 0)
                    {
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                tempser.Values[j, r, c] = wqser.Values[index, r, c];
                            }
                        }
                        j++;
                    }

                }
                if (wqModule.IDNOTRVA > 0 && numclasses > 21)
                {
                    for (int r = 0; r < wqser.RowCnt; r++)
                    {
                        for (int c = 0; c < colcnt; c++)
                        {
                            tempser.Values[j, r, c] = wqser.Values[21, r, c];
                        }
                    }
                    j++;
                }

                for (int index = 0; index < 19 + newalgacnt; index++)
                {
                    if (index < 18 && index + 3 < numclasses)
                    {
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                wqser.Values[index, r, c] = wqser.Values[index + 3, r, c];
                            }
                        }
                    }
                    else if (index == 18)
                    {
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                wqser.Values[index, r, c] = 0.0f;
                            }
                        }
                    }
                    else if (index < numclasses)
                    {
                        //set the algae
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                wqser.Values[index, r, c] = tempser.Values[index - 19, r, c];
                            }
                        }
                    }
                }
                i++;
                wqser.ClassCnt = 19 + model.NALGAE + model.NZOOP;
            }

            // dynamic source to sink (point and nonpoint)
            i = 0;
            // The dynamic source-to-sink series go through the identical remap.
            foreach (ConcentrationDataSeries wqser in wqModule.PSLSR)
            {
                int colcnt = wqser.ColCnt;
                int numclasses = wqser.ClassCnt;

                //make temp copy of series for algae
                tempser = new ConcentrationDataSeries(Common.Enums.DataSeriesType.WQPSL, colcnt, numclasses, i, wqModule.IWQPSL == 1);
                tempser = wqser.Clone() as ConcentrationDataSeries;
                tempser.ClassCnt = newalgacnt;
                int j = 0;
                for (int index = potsize; index < potsize + 3; index++)
                {
                    if (wqModule.IsWQ102 && wqModule.Classes[index].ISTRWQ > 0)
                    {
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                tempser.Values[j, r, c] = wqser.Values[index, r, c];
                            }
                        }
                        j++;
                    }
                }

                if (wqModule.IDNOTRVA > 0 && numclasses > 21)
                {
                    for (int r = 0; r < wqser.RowCnt; r++)
                    {
                        for (int c = 0; c < colcnt; c++)
                        {
                            tempser.Values[j, r, c] = wqser.Values[21, r, c];
                        }
                    }
                    j++;
                }

                for (int index = 0; index < 19 + newalgacnt; index++)
                {
                    if (index < 18 && index + 3 < numclasses)
                    {
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                wqser.Values[index, r, c] = wqser.Values[index + 3, r, c];
                            }
                        }
                    }
                    else if (index == 18)
                    {
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                wqser.Values[index, r, c] = 0.0f;
                            }
                        }
                    }
                    else if (index < numclasses)
                    {
                        //set the algae values
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                wqser.Values[index, r, c] = tempser.Values[index - 19, r, c];
                            }
                        }
                    }
                }
                i++;
                wqser.ClassCnt = 19 + model.NALGAE + model.NZOOP;
            }
        }
        /// <summary>
        /// Remaps a given list instead of the module lists. Algae are picked by Phyto group_index
        /// rather than by ISTRWQ, and the shift, zeroing and write-back match the single-argument
        /// overload.
        /// </summary>
        public static void UpdateAlgaeDataSeries(Model model, List<ConcentrationDataSeries> tCWQSR)
        {
            var wqModule = model.WQModule;
            int i = 0;
            int newalgacnt = model.NALGAE;
            ConcentrationDataSeries tempser = null;
            foreach (ConcentrationDataSeries wqser in tCWQSR)
            {
                int colcnt = wqser.ColCnt;
                int numclasses = wqser.ClassCnt;

                //make temp copy of series for algae
                tempser = wqser.Clone() as ConcentrationDataSeries;
                tempser.ClassCnt = newalgacnt;
                int j = 0;

                foreach (var phyto in wqModule.SubModules.Phyto.Classes)
                {
                    // A group_index of 1 to 3 selects class group_index minus 1. Slots fill in the
                    // order of Phyto.Classes, so two classes with the same group_index pack the
                    // same source class twice.
                    if (wqModule.IsWQ102 && phyto.group_index > 0 && phyto.group_index < 4)
                    {
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            // Once j reaches NALGAE the column copy stops, but j still counts up,
                            // so extra qualifying classes are skipped rather than written past the
                            // packed slots.
                            for (int c = 0; c < colcnt && j < tempser.ClassCnt; c++)
                            {
                                tempser.Values[j, r, c] = wqser.Values[phyto.group_index - 1, r, c];
                            }
                        }
                        j++;
                    }
                }
                //add River Algae 3
                if (wqModule.IDNOTRVA > 0 && numclasses > 21)
                {
                    for (int r = 0; r < wqser.RowCnt; r++)
                    {
                        for (int c = 0; c < colcnt && j < tempser.ClassCnt; c++)
                        {
                            tempser.Values[j, r, c] = wqser.Values[21, r, c];
                        }
                    }
                    j++;
                }

                for (int index = 0; index < 19 + newalgacnt; index++)
                {
                    if (index < 18 && index + 3 < numclasses)
                    {
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                wqser.Values[index, r, c] = wqser.Values[index + 3, r, c];
                            }
                        }
                    }
                    else if (index == 18)
                    {
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                wqser.Values[index, r, c] = 0.0f;
                            }
                        }
                    }
                    else if (index < numclasses)
                    {
                        //set the algae
                        for (int r = 0; r < wqser.RowCnt; r++)
                        {
                            for (int c = 0; c < colcnt; c++)
                            {
                                wqser.Values[index, r, c] = tempser.Values[index - 19, r, c];
                            }
                        }
                    }
                }
                wqser.ClassCnt = 19 + model.NALGAE + model.NZOOP;

                i++;
            }
        }
        /// <summary>
        /// Replaces the caller's list with a new one holding one entry per source series, in the
        /// same order.
        /// </summary>
        public static void CopyData<T>(List<T> source, ref List<ConcentrationDataSeries> dest) where T : ConcentrationDataSeries
        {
            dest = new List<ConcentrationDataSeries>();
            foreach (T wqser in source)
            {
                ConcentrationDataSeries dest1 = null;
                try
                {
                    dest1 = wqser.DeepClone() as ConcentrationDataSeries;
                }
                catch
                {
                    // If DeepClone throws, the source object itself goes into the list, so that
                    // entry is shared with the source list.
                    dest1 = wqser as ConcentrationDataSeries;
                }
                dest.Add(dest1);
            }
        }
        /// <summary>
        /// Returns, through WQAvg, one value per water quality variable: the sum across all
        /// columns, averaged over the rows found between Time1 and Time2. A start row at or past
        /// RowCnt leaves every value at zero.
        /// </summary>
        private static void GetWQMassLoading(WaterQualityModule wqModule, ConcentrationDataSeries wqser, ref float[] WQAvg,
                                           int startpoint, double Time1, double Time2)
        {
            int nex1 = 0;
            int nex2 = 0;
            int nexmax = 0;
            WQAvg = new float[wqModule.NWQV];
            if (startpoint < wqser.RowCnt)
            {
                nex1 = wqser.FindSeriesIndex(startpoint, Time1);
                nex2 = wqser.FindSeriesIndex(nex1, Time2);
                nexmax = nex2 - nex1;
                // Example: rows 4 to 6 give column sums of 3, 6 and 9 for a variable, so its
                // result is 18 divided by 3, which is 6.
                if (nexmax > 0)
                {
                    for (int i = nex1; i < nex2; i++)
                    {
                        for (int v = 0; v < wqModule.NWQV; v++)
                        {
                            for (int cell = 0; cell < wqser.ColCnt; cell++)
                            {
                                WQAvg[v] = WQAvg[v] + wqser.Values[v, i, cell];
                            }
                        }
                    }
                    for (int v = 0; v < wqModule.NWQV; v++)
                    {
                        WQAvg[v] /= nexmax;
                    }
                }
                else if (MathHelpers.IsBetween(nex1, 0, wqser.RowCnt - 1))
                {
                    // With no rows in the window, the column sum at the single row nex1 is used
                    // without any averaging.
                    for (int v = 0; v < wqModule.NWQV; v++)
                    {
                        for (int i = 0; i < wqser.ColCnt; i++)
                        {
                            WQAvg[v] = WQAvg[v] + wqser.Values[v, nex1, i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first flow time at or after the first concentration time, with its row in i.
        /// If no flow time qualifies, it returns the last flow time. Example: with flow times 0,
        /// 3600 and 7200 and a concentration start of 5000, i is 2 and the result is 7200.
        /// </summary>
        private static double GetFirstTime(DataSeries qser, DataSeries wqser, out int i)
        {
            //get the start time
            double ptime = qser.Times[0];

            i = 0;
            while (ptime < wqser.Times[0] && i < qser.RowCnt - 1)
            {
                i++;
                ptime = qser.Times[i];
            }

            return ptime;
        }

        /// <summary>
        /// Walks the flow series from its first time that overlaps the concentration series to its
        /// last time, in WQPSL_Int steps. For each window it turns the averaged loading into
        /// concentration or back, depending on isConvertToML, and adds the result into wqseriesConc
        /// at every column.
        /// </summary>
        public static void ComputeMLData(Model model, PointSourceBcGroup bc, bool isConvertToML,
                                                   ConcentrationDataSeries wqseries,
                                                   double[][] flowvalue, Profile_Construction psinfo,
                                                   ref ConcentrationDataSeries wqseriesConc)
        {
            //DS Flow File
            //Convert the ML to Conc
            var wqModule = model.WQModule;
            float wqsertimeinc = wqModule.WQPSL_Int;

            // used for interpolation of flow data
            double t1 = 0.0d, t2 = 0.0d, Time = 0.0d;
            double T1 = 0.0d, T2 = 0.0d;
            float[][] WQAvg = new float[wqModule.NWQV][];
            int fecalcoliformindex = wqModule.FecalColiformIndex;

            float[] WQLoadingC = null;
            // FlowSeriesIdx counts from 1, so a value of 0 or less leaves iflow negative and the
            // loop below is skipped.
            int iflow = psinfo.FlowSeriesIdx - 1;
            int npts = psinfo.nseries;

            //number of seconds in 1 day
            float secsin1day = 86400.0f;
            float mgtong = 1000.0f;

            string ds_file = "";

            // Falls back to EFDC.DS in the model work path. Whether that file exists is passed to
            // GetFlow as isDynamicFlowFound.
            if (!File.Exists(ds_file))
            {
                ds_file = Path.Combine(model.WorkPath, "EFDC.DS");
            }

            bool isDynamicFlowFound = File.Exists(ds_file);

            if (wqseries.RowCnt > 0)
            {
                t1 = wqseries.Times[0];
                // If QSER is null, the lifted comparison with a null count is false, so nothing is
                // computed.
                if (iflow >= 0 && iflow < model.QSER?.Count)
                {
                    //get the initial time
                    int t0;
                    t1 = GetFirstTime(model.QSER[iflow], wqseries, out t0);

                    // time that the next set of data must run until
                    t2 = t1 + wqsertimeinc;
                    T1 = t1;
                    T2 = model.QSER[iflow].Times[model.QSER[iflow].RowCnt - 1];

                    int i = 0;
                    // The loop below runs one more time than this count (t1 0, T2 10 and step 5
                    // give rows at 0, 5 and 10), which is why RowCnt is also grown inside the
                    // loop.
                    int potmaxrows = (int)((T2 - t1) / wqsertimeinc);
                    ArrayResize.Resize2D<float>(ref WQAvg, wqModule.NWQV, potmaxrows);

                    if (potmaxrows > wqseriesConc.RowCnt)
                        wqseriesConc.RowCnt = potmaxrows;

                    // The output row starts where the concentration series holds T1, not at zero.
                    i = wqseries.FindTime(T1);

                    while (T1 <= T2)
                    {
                        if (i >= wqseriesConc.RowCnt)
                            wqseriesConc.RowCnt = i + 1;

                        GetWQMassLoading(wqModule, wqseries, ref WQLoadingC, i, t1, t2);

                        // The flow for the window is scaled by seconds per day before it is used
                        // as a multiplier or divisor.
                        double Q1 = bc.GetFlow(model.QSER[iflow], flowvalue, isDynamicFlowFound, t1, t2);
                        Q1 *= secsin1day;

                        Time = t2 - t1;
                        // A zero-length window would divide by zero in the conversion, so it
                        // counts as one second.
                        if (Time == 0.0d) Time = 1.0d; //one second

                        wqseriesConc.Times[i] = T1;

                        for (int v = 0; v < wqModule.NWQV; v++)
                        {
                            if (WQLoadingC != null)
                            {
                                // Fecal coliform uses the MPN factor and every other variable uses
                                // 1000.
                                double wqunits = v == fecalcoliformindex? FcbMpnPer100mLFactor : mgtong;

                                // Example: going to concentration with a loading of 2, one point,
                                // factor 1000 and a window of 3600 gives 7,200,000. A flow of 0.5
                                // scaled to 43,200 then gives about 166.67.
                                double val = isConvertToML ? WQLoadingC[v]/(npts*wqunits*Time ) : WQLoadingC[v]*npts*wqunits*Time;

                                // A zero or NaN flow leaves the value unscaled instead of dividing
                                // by it.
                                if (iflow >= 0 && Q1 != 0.0d && !double.IsNaN(Q1))
                                {
                                    val = isConvertToML ?  val * Q1 : val / Q1;
                                }

                                for (int kcell = 0; kcell < wqseries.ColCnt; kcell++)
                                {
                                    // Values are added, not assigned, so each point-source group
                                    // that maps to the same series adds its share into the same
                                    // rows.
                                    wqseriesConc.Values[v, i, kcell] += (float)val;
                                }
                            }
                        }
                        // t1, t2 and T1 all advance by the same step, and T1 decides when the loop
                        // ends.
                        t1 = t2;
                        t2 += wqsertimeinc;
                        T1 += wqsertimeinc;
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Every point-source group whose FindWQSeriesIndex matches serIdx adds its converted share
        /// into wqseries. The result is true if any group converted. The psinfo argument is
        /// replaced by each match's out value.
        /// </summary>
        private static bool ProcessWQMLConverting(Model model, WaterQualityModule wqModule, 
                                                ref ConcentrationDataSeries wqseries,
                                                bool isconverttoML,
                                                Profile_Construction psinfo, List<ConcentrationDataSeries> SeriesML, int serIdx)
        {
            bool isconverted = false;
            //map profiles to obcprofile
            foreach (PointSourceBcGroup bc in model.BoundaryConditionRepository.BcGroupPointSource)
            {
                if (bc.FindWQSeriesIndex(model, serIdx, out psinfo))
                {
                    if (SeriesML[serIdx].MassLoading != isconverttoML)
                    {
                        // Flow data is fetched per group so that each group's contribution is
                        // scaled by its own flow.
                        var flowvalue =
                            bc.GetFlowData(model);
                        //update the concentration series with the stuff from the parent series
                        ComputeMLData(model,bc, isconverttoML, SeriesML[serIdx], flowvalue, psinfo, ref wqseries);

                        isconverted = true;
                    }
                }
            }


            return isconverted;
        }

        /// <summary>
        /// Builds SeriesConc with exactly one entry per SeriesML entry, in the same order. A series
        /// already in the target form, or one that no point-source group matched, is added as the
        /// same object. An empty SeriesML returns false and leaves SeriesConc as it was, and any
        /// exception is reported and returns false.
        /// </summary>
        public static bool ConvertWQMassLoadingsDataSeriesBC(Model model, WaterQualityModule wqModule, bool isconverttoML,
                                                           ref List<ConcentrationDataSeries> SeriesConc,
                                                           List<ConcentrationDataSeries> SeriesML)
        {
            int serIdx;
            try
            {
                if (SeriesML.Count < 1)
                {
                    return false;
                }

                SeriesConc = new List<ConcentrationDataSeries>();

                int naccw;
                float[] WQAvg = new float[0];
                int maxlays = model.Grid.KC;


                //Re-sample Profiles from the flow file
                Profile_Construction psinfo = new Profile_Construction();

                //find out which discharge the WQ ser correspond
                serIdx = 0;

                bool isconverted = false;
                for (int i = 0; i < SeriesML.Count; i++)
                {
                    serIdx = i;

                    if (SeriesML[serIdx].MassLoading != isconverttoML)
                    {
                        // Columns are sized to the grid layer count KC and classes to NWQV,
                        // whatever size the source series has.
                        var newser = new ConcentrationDataSeries(Common.Enums.DataSeriesType.WQPSL, maxlays, wqModule.NWQV, serIdx, isconverttoML);
                        naccw = 0;
                        ConcentrationDataSeries ser0 = SeriesML[serIdx];
                        if (ser0.Times != null && ser0.Times.Length > 0)
                        {
                            // Example: times from 0 to 86400 with WQPSL_Int of 3600 give 24 rows.
                            // ComputeMLData may grow this further.
                            double tmax = ser0.Times[ser0.Times.Length - 1] - ser0.Times[0];
                            //number of time values generated
                            naccw = (int)(tmax/wqModule.WQPSL_Int);
                        }

                        //resize the series
                        newser.RowCnt = naccw;
                        isconverted = ProcessWQMLConverting(model, wqModule, ref newser, isconverttoML, psinfo, SeriesML, serIdx);

                        if (isconverted && MathHelpers.IsBetween(serIdx, 0, SeriesML.Count - 1))
                        {
                            IODiagnostic.Instance.SetText("Converting " + SeriesML[serIdx].Name + "...", true);
                            // The name is copied only if no series already in SeriesConc has it,
                            // so a repeated name leaves the later series with its default name.
                            if (SeriesConc.Where(s => s.Name == SeriesML[serIdx].Name).Count() < 1)
                            {
                                newser.Name = SeriesML[serIdx].Name;
                            }

                            //scale and offset saved for restore later
                            newser.ValueScale[0] = 1.0f;
                            newser.ValueOffset[0] = 0.0f;
                            // Scale 1 and offset 0 mean the values are stored as computed, with
                            // times counted in days.
                            newser.TimeScale = 86400;
                            newser.TimeOffset = 0.0f;
                            SeriesConc.Add(newser);
                        }
                        else if(!isconverted)
                        {
                            SeriesConc.Add(SeriesML[serIdx]);
                        }
                    }
                    else
                    {
                        // Series already in the target form are passed through unchanged.
                        SeriesConc.Add(SeriesML[serIdx]);
                    }
                }

                IODiagnostic.Instance.SetText("", true);
                return true;
            }
            catch (System.Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
                return false;
            }
        }

        /// <summary>
        /// Recompute the concentration assuming it is currently mass loding
        /// </summary>
        /// <param name="toML"></param>
        public static void Convert_Mass_Loading(Model model, bool toML)
        {
            // Converts the PSLSR series, replaces CWQSR with deep copies of the result, empties
            // PSLSR and sets NPSTMSR to the new count. Exceptions are logged and not rethrown.
            try
            {
                LimitedLogger.Log("Calculating Concentrations from Mass Loading");

                WaterQualityModule wqModule = model.WQModule;
                
                //make sure not using a reference to the original series
                List<ConcentrationDataSeries> tempWQSERSource = new List<ConcentrationDataSeries>();

                // A failed conversion leaves the module untouched only when PSLSR has entries.
                // With PSLSR empty, the method carries on, so CWQSR becomes an empty list and
                // NPSTMSR becomes zero.
                if (!ConvertWQMassLoadingsDataSeriesBC(model, wqModule, toML, ref tempWQSERSource, wqModule.PSLSR) && wqModule.PSLSR.Count > 0)
                    return;
                // The temporary list is deep-copied so that CWQSR does not share a list with the
                // converted results.
                CopyData(tempWQSERSource, ref wqModule.CWQSR);
                // Clearing must come after the copy, because the unconverted entries in the
                // temporary list are the PSLSR objects themselves.
                wqModule.PSLSR.Clear();
                wqModule.NPSTMSR = tempWQSERSource.Count;
            }
            catch (System.Exception exc)
            {
                LimitedLogger.Log("Error: Convert Mass Loadding failed because " + exc.Message + ".");
            }
        }
        /// <summary>
        /// Looks through the water-level boundary groups on the same face as wqbc for the cell at
        /// column IWQCB and row JWQCB.
        /// </summary>
        public static void GetL_BCOpen(Model model, WaterQuality.WQ_OBC wqbc)
        {
            var openbcgrp = model.BoundaryConditionRepository.BcGroupLevel;
            foreach (var obcgrp in openbcgrp)
            {
                if (obcgrp != null && obcgrp.Options.Face == wqbc.Face)
                {
                    for (int i = 0; i < obcgrp.Cells.Count; i++)
                    {
                        var obccell = obcgrp.Cells[i];
                        // Cell options are cast to BoundaryCell to read their column and row
                        // indexes; a cell whose options are of another type throws here.
                        if (((EVRALIX.Data.InputDataModels.BoundaryConditions.BoundaryCell)obccell.Options).column_idx == wqbc.IWQCB &&
                                      ((EVRALIX.Data.InputDataModels.BoundaryConditions.BoundaryCell)obccell.Options).row_idx == wqbc.JWQCB)
                        {
                            break;
                        }
                    }

                    // After the group's cells are scanned, a positive wqbc.L stops the search over
                    // the remaining groups.
                    if (wqbc.L > 0)
                    {
                        break;
                    }
                }
            }
        }
    }
}
