/*
 * Holds a withdrawal/return forcing series whose columns follow the model's active modules: flow,
 * salinity, temperature, tracers, SFL, toxics, sediments and sands, then water-quality,
 * phytoplankton and zooplankton classes. ResizeArrays builds this column layout from the model,
 * and WriteToFile walks it again in the same order, so the two must change together. The model
 * given to the constructor is kept and read again at write time, so writing uses the model's
 * counts at that moment, not those at creation.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using static EVRALIX.Common.Parse;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.EFDC.Modules;
using System.IO;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.EFDC.Parameter.WaterQuality;
using EVRALIX.Data.InputDataModels;

namespace EVRALIX.EFDC.BoundaryConditions
{
    [Serializable]
    public class WithdrawlReturnDataSeries : DataSeries
    {
        /// <summary>
        /// Kept so that Clone and WriteToFile can rebuild and walk the column layout.
        /// </summary>
        private Model m_model;
        public WithdrawlReturnDataSeries(Model model, int idx) : base(idx)
        {
            ID = idx;
            Type = DataSeriesType.WQForcing;
            m_model = model;
            // isInit makes every column count as new, so all names, units and formats get set.
            ResizeArrays(model, true);
        }

        public void ResizeArrays(Model model, bool isInit = false)
        {
            // At least one tracer column is reserved even when no tracer classes exist.
            int TrCnt = model.TracerModule.ClassCount > 0 ? model.TracerModule.ClassCount : 1;
            // The 4 covers Flow, Salinity, Temp. and SFL. Example: one tracer class, NSXD 2 and
            // one toxic class give 4 + 1 + 2 + 1 = 8 columns before water quality.
            int ColCntNew = 4 + TrCnt + model.NSXD + model.ChemFate.ClassCount;
            WaterQualityModule wqm = model.WQModule;

            if (model.IsWaterQualityOn)
            {
                ColCntNew += wqm.NWQV;
            }

            // On a resize, columns that already existed keep their labels, and only indices at or
            // beyond the old count are labelled below.
            int OldColCnt = isInit ? 0 : this.Columns.Length;
            ColCnt = ColCntNew;
            ArrayResize.Resize1D<string>(ref this.Columns, ColCntNew);
            ArrayResize.Resize1D<string>(ref this.Units, ColCntNew);
            ArrayResize.Resize1D<string>(ref this.Formats, ColCntNew);
            ArrayResize.Resize2D<float>(ref this.Values, m_RowCnt, m_ColCnt);

            int NTR = 0;
            if (OldColCnt < 1)
            {
                Columns[NTR] = "Flow";
                Units[NTR] = "m³/s";
                Formats[NTR] = "0.000000e-0";
            }

            NTR++;
            if (OldColCnt < 2)
            {
                Columns[NTR] = "Salinity";
                Units[NTR] = "ppt";
                Formats[NTR] = "F3";
            }

            NTR++;
            if (OldColCnt < 3)
            {
                Columns[NTR] = "Temp.";
                Units[NTR] = "°C";
                Formats[NTR] = "F2";
            }

            // Tracer names are numbered from 1 with two digits, e.g. Tracer01.
            for (int i = 1; i <= TrCnt; i++)
            {
                NTR++;
                if (OldColCnt < NTR + 1)
                {
                    Columns[NTR] = "Tracer" + string.Format("{0:D2}", i);
                    Units[NTR] = "mg/L";
                    Formats[NTR] = "0.000000e-0";
                }
            }
            NTR++;
            if (OldColCnt < NTR + 1)
            {
                Columns[NTR] = "SFL.";
                Units[NTR] = "#/L";
                Formats[NTR] = "F3";
            }

            for (int i = 1; i <= model.ChemFate.ClassCount; i++)
            {
                NTR++;
                if (OldColCnt < NTR + 1)
                {
                    Columns[NTR] = "TOX" + string.Format("{0:D2}", i);
                    Units[NTR] = "μg/L";
                    Formats[NTR] = "0.000000e-0";
                }
            }

            for (int i = 1; i <= model.NSED; i++)
            {
                NTR++;
                if (OldColCnt < NTR + 1)
                {
                    Columns[NTR] = "SED" + string.Format("{0:D2}", i);
                    Units[NTR] = "mg/L";
                    Formats[NTR] = "F3";
                }
            }

            for (int i = 1; i <= model.NSND; i++)
            {
                NTR++;
                if (OldColCnt < NTR + 1)
                {
                    Columns[NTR] = "SND" + string.Format("{0:D2}", i);
                    Units[NTR] = "mg/L";
                    Formats[NTR] = "F3";
                }
            }

            if (model.IsWaterQualityOn)
            {
                var parms = WqParamHelpers.GetParametersWQ(!wqm.IsWQ102, false);

                // The index into parms is the class parameter counted from DOS, plus 3 unless
                // IsWQ102.
                // DOS stands 9 codes below WQ_CHC, so WQ_CHC lands on the first entry after the WQ
                // header; without the three algae entries the list is 3 shorter (as
                // WaterQualityModule.SetClassesIcConstant maps classes to the same list).
                int offset = wqm.IsWQ102 ? 0 : -3;
                foreach (WaterQualityClass item in wqm.Classes)
                {
                    // Example: a class whose ParID is WQ_CHC gives parmIdx 9, which reads parms[9]
                    // when IsWQ102 and parms[6] otherwise.
                    int parmIdx = (int)item.ParID - ((int)Parameters.WQ_CHC - 9);
                    //fix issue with DOCS being between DOCR and DOCC
                    // (in the current codes WQ_MAC stands between WQ_FCB and WQ_CO2)
                    if (item.ParID == Parameters.WQ_CO2)
                    {
                        parmIdx -= 1;
                    }
                    NTR++;
                    // The Columns.Length check skips class columns beyond those reserved by NWQV
                    // instead of indexing past the array.
                    if (OldColCnt < NTR + 1 && NTR < Columns.Length)
                    {
                        Columns[NTR] = parms[parmIdx + offset].Name;
                        Formats[NTR] = "F3";
                        Units[NTR] = parms[parmIdx + offset].Units;
                    }
                }

                PhytoplanktonModule phyto = model.WQModule.SubModules.Phyto;
                ZooplanktonModule zoop = model.WQModule.SubModules.Zoop;
                // Phytoplankton columns are added only when IsWQ102 is off.
                if (phyto != null && !model.WQModule.IsWQ102)
                {
                    for (int i = 0; i < phyto.Classes.Count; i++)
                    {
                        NTR++;
                        if (OldColCnt < NTR + 1 && NTR < Columns.Length)
                        {
                            Columns[NTR] = phyto.Classes[i].Name;
                            Formats[NTR] = "F3";
                            Units[NTR] = phyto.Classes[i].Unit.Abbr;
                        }
                    }
                }
                if (model != null && model.WQModule.SubModules.Zoop != null)
                {
                    for (int i = 0; i < zoop.Classes.Count; i++)
                    {
                        NTR++;
                        if (OldColCnt < NTR + 1 && NTR < Columns.Length)
                        {
                            Columns[NTR] = zoop.Classes[i].Name;
                            Formats[NTR] = "F3";
                            Units[NTR] = zoop.Classes[i].Unit.Abbr;
                        }
                    }
                }
            }
        }

        public void ReadSeriesHeader(StreamReader fi, string strData)
        {
            string[] sa;
            string tmpName;

            int length = InputUtilities.ParseDataLine(strData, out sa, out tmpName);

            if (!string.IsNullOrWhiteSpace(tmpName) || !string.IsNullOrEmpty(tmpName))
            {
                this.Name = tmpName;
            }

            // All six numeric fields are needed. With fewer, the header is logged and every field
            // keeps its value.
            if (length > 5)
            {
                this.InType = Parse.ParseInt(sa[0], this.InType);
                this.RowCnt = Parse.ParseInt(sa[1], this.RowCnt);
                this.TimeScale = Parse.ParseDblSafe(sa[2], this.TimeScale);
                this.TimeOffset = Parse.ParseDblSafe(sa[3], this.TimeOffset);
                this.ValueScale = Parse.ParseFltSafe(sa[4], this.ValueScale);
                this.ValueOffset = Parse.ParseFltSafe(sa[5], this.ValueOffset);
                this.IsWeighting = false;
            }
            else
            {
                LimitedLogger.Log("Error parsing series header: {0}", strData);
            }
        }

        public override object Clone()
        {
            // Building through the constructor sizes the columns from the current model, and
            // CopyBaseTo then copies the base-class data onto it.
            WithdrawlReturnDataSeries ds = new WithdrawlReturnDataSeries(m_model, this.ID);
            this.CopyBaseTo(ds);

            return ds;
        }

        public override void WriteToFile(StreamWriter fo)
        {
            if (TimeScale < Constants.EPSILON9) TimeScale = 86400.0;
            if (ValueScale < Constants.EPSILON9) ValueScale = 1.0f;
            string tfmt = JulianTimeFormat();

            // The first field is always written as 1, whatever InType holds.
            fo.WriteLine("{0,4:D} {1,9:D} {2,9:F3} {3,9:F3} {4,9:F3} {5,9:F3} ! {6}", 1, this.RowCnt, TimeScale, TimeOffset,ValueScale, ValueOffset, Name);

            for (int i = 0; i < m_RowCnt; i++)
            {
                fo.Write(tfmt, Times[i]);
                // In weighting mode, each row carries only the first column divided by that row's
                // weight.
                if (IsWeighting)
                {
                    fo.WriteLine(" {0,9:" + Formats[0] + "}", (Values[i, 0] / Weights[i]));
                }
                else
                {
                    // j walks the columns in the order ResizeArrays laid them out, so these blocks
                    // must follow that order.
                    int j = 0;
                    for (int k = 0; k < 3; k++)
                    {
                        fo.Write(" {0,9:" + Formats[j] + "}", Values[i, j]);
                        j++;
                    }

                    int TrCnt = m_model.TracerModule.ClassCount > 0 ? m_model.TracerModule.ClassCount : 1;
                    for (int k = 0; k < TrCnt; k++)
                    {
                        fo.Write(" {0,9:" + Formats[j] + "}", Values[i, j]);
                        j++;
                    }

                    fo.Write(" {0,9:" + Formats[j] + "}", Values[i, j]);
                    j++;

                    for (int k = 0; k < m_model.ChemFate.ClassCount; k++)
                    {
                        fo.Write(" {0,9:" + Formats[j] + "}", Values[i, j]);
                        j++;
                    }

                    for (int k = 0; k < m_model.NSED; k++)
                    {
                        fo.Write(" {0,9:" + Formats[j] + "}", Values[i, j]);
                        j++;
                    }

                    for (int k = 0; k < m_model.NSND; k++)
                    {
                        fo.Write(" {0,9:" + Formats[j] + "}", Values[i, j]);
                        j++;
                    }

                    if (m_model.IsWaterQualityOn)
                    {
                        // One column per water-quality class, within the columns reserved by ResizeArrays.
                        foreach (WaterQualityClass item in m_model.WQModule.Classes)
                        {
                            if (j < Columns.Length)
                            {
                                fo.Write(" {0,9:" + Formats[j] + "}", Values[i, j]);
                            }
                            j++;
                        }

                        PhytoplanktonModule phyto = m_model.WQModule.SubModules.Phyto;
                        ZooplanktonModule zoop = m_model.WQModule.SubModules.Zoop;

                        if (phyto != null && !m_model.WQModule.IsWQ102)
                        {
                            for (int k = 0; k < phyto.Classes.Count; k++)
                            {
                                // Inactive phytoplankton classes are not written, but j still
                                // advances so later columns stay aligned.
                                if (phyto.Classes[k].IsActive && j < Columns.Length)
                                {
                                    fo.Write(" {0,9:" + Formats[j] + "}", Values[i, j]);
                                }
                                j++;
                            }
                        }
                        if (m_model != null && m_model.WQModule.SubModules.Zoop != null)
                        {
                            for (int k = 0; k < zoop.Classes.Count; k++)
                            {
                                if (j < Columns.Length)
                                {
                                    fo.Write(" {0,9:" + Formats[j] + "}", Values[i, j]);
                                }
                                j++;
                            }
                        }
                    }
                    fo.WriteLine();
                }
            }
        }

    }
}
