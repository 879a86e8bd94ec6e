/*
 * Loads, evaluates and saves habitat criteria for the hydrodynamic model. Two input formats are
 * handled. ReadCriteriaFile fills HabitatCriteria with range criteria that test a value against
 * vMin..vMax. ReadHabitatSFile fills HabHSC with suitability curves given as X/Y points. Both
 * formats read a Habitat section, consecutive Crit_N sections and a TVSQ section, and bind each
 * criterion to a model parameter through UpdateParam. HabitatCriteria_Series and HSC_Series then
 * evaluate those parameters per cell at a given time, reading nHab and the criteria arrays through
 * m_model.HabitatModule rather than through this instance directly. The two Write methods emit the
 * same section layout back to a stream.
 */
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common.Numerical;
using EVRALIX.EFDC.Hydrodynamic;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Holds the habitat settings and criteria for one Model. That model's timing, grid, on/off
    /// switches and parameter lookup are used by every read and calculation method, so the
    /// constructor's model is needed before any file is read.
    /// </summary>
    public class HabitatModule 
    {

        /// <summary>
        /// Overwritten on every read: ReadHabitat defaults it to "HCL_Run_01" and ReadSHabitat
        /// defaults it to "HSC_Run_01" when the key is absent.
        /// </summary>
        public string HabitatRun = "HabitatRun_01";
        /// <summary>
        /// Sized by ReadHabitatCriteria to the number of consecutive Crit_N sections found, from 0
        /// to 5. A slot stays null if reading that criterion fails.
        /// </summary>
        public HabitatType[] HabitatCriteria;
        public string HabitatSubDomainFile;
        /// <summary>
        /// Both HabStart and HabEnd fall back to the model's TBEGIN and TEND when the keys are
        /// missing from the file.
        /// </summary>
        public double HabStart;                     //Time of simulation to begin calculation of HSI or HCI.
        public double HabEnd;                       //Time of simulation to end the calculation of HSI or HCI.
        public float HabRAvg;
        public long HabCellView;
        /// <summary>
        /// Read from key iHabAvg with default -1 and written back unchanged.
        /// </summary>
        public int HabAvg;                         //Flag to average values in layers.Currently, -1 and 0 for no averaging,
        /// <summary>
        /// Number of criteria the series methods loop over. It can exceed the number of criteria
        /// actually read; the extra indices are then treated as absent criteria. ReadHabitat clamps
        /// values above 5 down to 5.
        /// </summary>
        public int nHab;
        public bool HabCells;

        /// <summary>
        /// Read from iHabitatAnalysis with default 0; this class only stores and rewrites it.
        /// </summary>
        public int HabitatAnalysis;
        //HSC Portion
        public HSCType[] HabHSC;
        /// <summary>
        /// Index file names are stored as read, with an empty default, and written back by the
        /// Write methods.
        /// </summary>
        public string HSCIndexFile;
        public string HSCRawIndexFile;

        public string HSCSettings = "HSC_Settings.hsc";
        public string HCLSettings = "HCL_Settings.hcl";

        /// <summary>
        /// Series of T_i/Q_i pairs from the TVSQ section. It stays null until one of the read
        /// methods runs, and each read replaces it with a new series.
        /// </summary>
        public TimeSeriesData TVSQ;

        /// <summary>
        /// Model that supplies grid geometry, timing defaults, component switches and parameter
        /// objects.
        /// </summary>
        Model m_model;

        /// <summary>
        /// The model reference is kept as given. ReadHabitatSFile and ReadCriteriaFile return false
        /// if it is null.
        /// </summary>
        public HabitatModule(Model model)
        {
            m_model = model;
        }

        /// <summary>
        /// Overridable hook; the base implementation does nothing.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
        }

        /// <summary>
        /// Returns whether the model component that a parameter code depends on is switched on. A
        /// criterion whose code fails this check is rejected by both criterion readers.
        /// </summary>
        public bool CheckParameter(int Param)
        {
            // Codes 2 to 8 each map to one model switch, for example code 4 returns IsDyeOn. Any
            // other code, such as 0, 1, 106, 1000 or a negative value, has no switch and falls
            // through to true.
            switch (Param)
            {
                case 2:
                        return m_model.IsSalinityOn;
                case 3:
                        return m_model.IsTemperatureOn;
                case 4:
                        return m_model.IsDyeOn;
                case 5:
                        return m_model.IsToxicsOn;
                case 6:
                        return m_model.IsCohesiveOn;
                case 7:
                        return m_model.IsNoncohesiveOn;
                case 8:
                        return m_model.IsWaterQualityOn;
            };
            return true;
        }

        /// <summary>
        /// Reads S0.HSC
        /// </summary>
        ///<param name="strFileName"></param>
        public bool ReadHabitatSFile(string strFileName)
        {
            // The model is required for the timing defaults and the parameter binding below, so
            // the read is refused without it.
            if (m_model == null)
            {
                return false;
            }
            // The IniFile is disposed by the using block whether the method returns early or not.
            using (IniFile fi = new IniFile(strFileName))
            {
                ReadSHabitat(fi, "Habitat");
                // A criterion that fails its parameter check aborts the read before TVSQ is
                // loaded. The Habitat settings and any earlier criteria have already been stored
                // by then.
                if (!ReadHabitatSCriteria(fi))
                {
                    return false;
                }
                ReadTVSQ(fi, "TVSQ");
            }
            return true;
        }

       /// <summary>
        /// Reads His/Hct files
        /// </summary>
        ///<param name="strFileName"></param>
        public bool ReadCriteriaFile(string strFileName)
        {
            // Same guard as the suitability reader: the model is needed for defaults and parameter
            // binding.
            if (m_model == null)
            {
                return false;
            }

            using (IniFile fi = new IniFile(strFileName))
            {
                // The Habitat section is read first, so HabStart and HabEnd defaults come from the
                // model timing before any criterion is processed.
                ReadHabitat(fi, "Habitat");
                if (!ReadHabitatCriteria(fi))
                {
                    // On failure TVSQ keeps whatever value it had before this call.
                    return false;
                }
               
                ReadTVSQ(fi, "TVSQ");
            }
            return true;
        }

        /// <summary>
        /// This method reads the habitat settings from Section
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Section"></param>
        private void ReadHabitat(IniFile fi, string Section)
        {
            // Unlike ReadSHabitat, this variant does not read HSCRawIndexFile.
            HabitatRun = fi.ReadString(Section, "HabitatRun", "HCL_Run_01");
            HabitatAnalysis = fi.ReadInteger(Section, "iHabitatAnalysis", 0);
            HabitatSubDomainFile = fi.ReadString(Section, "HabitatSubDomainFile", "");
            HSCIndexFile = fi.ReadString(Section, "HSCIndexFile", "");
            HabStart = fi.ReadDouble(Section, "HabStart", m_model.Timing.TBEGIN);
            HabEnd = fi.ReadDouble(Section, "HabEnd", m_model.Timing.TEND);
            HabAvg = fi.ReadInteger(Section, "iHabAvg", -1);
            HabCells = fi.ReadBoolean(Section, "bHabCells", false);
            // nHab is limited to 5 to match the maximum number of Crit_N sections the criterion
            // readers scan.
            nHab = fi.ReadInteger(Section, "nHab", 0);
            if (nHab > 5)
            {
                nHab = 5;
            }
        }

        /// <summary>
        /// This method reads the habitat suitability settings from Section
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Section"></param>
        private void ReadSHabitat(IniFile fi, string Section)
        {
            // Reads the same keys as ReadHabitat plus HSCRawIndexFile, with its own run-name
            // default.
            HabitatRun = fi.ReadString(Section, "HabitatRun", "HSC_Run_01");
            HabitatAnalysis = fi.ReadInteger(Section, "iHabitatAnalysis", 0);
            HabitatSubDomainFile = fi.ReadString(Section, "HabitatSubDomainFile", "");
            HSCIndexFile = fi.ReadString(Section, "HSCIndexFile", "");
            HSCRawIndexFile = fi.ReadString(Section, "HSCRawIndexFile", "");
            HabStart = fi.ReadDouble(Section, "HabStart", m_model.Timing.TBEGIN);
            HabEnd = fi.ReadDouble(Section, "HabEnd", m_model.Timing.TEND);
            HabAvg = fi.ReadInteger(Section, "iHabAvg", -1);
            HabCells = fi.ReadBoolean(Section, "bHabCells", false);
            nHab = fi.ReadInteger(Section, "nHab", 0);
        }

        /// <summary>
        /// This method reads habitat criteria from Section.
        /// </summary>
        /// <param name="fi"></param>
        private bool ReadHabitatSCriteria(IniFile fi)
        {
            //count the number of criteria to be read
            int CriteriaCount = 0;
            // Counting stops at the first Crit_N with an empty or missing Desc, so sections after
            // a gap are ignored. For example, Crit_1, Crit_2 and Crit_4 present gives a count of
            // 2.
            for (int i = 0; i < 5; i++)
            {
                string Section = string.Format("Crit_{0}", i + 1);
                string strTag = fi.ReadString(Section, "Desc", string.Empty);
                if (strTag.Equals(string.Empty))
                {
                    break;
                }
                CriteriaCount++;
            }
            // A fresh array replaces any previously loaded curves, even when the count is 0.
            HabHSC = new HSCType[CriteriaCount];
            for (int i = 0; i < CriteriaCount; i++)
            {
                string Section = string.Format("Crit_{0}", i + 1);
                // The first criterion that fails its parameter check stops the loop. Its slot and
                // all later ones stay null.
                if (!ReadHabitatSCriteria(fi, Section, i))
                {
                    return false;
                }                
            }
            return true;
        }

        /// <summary>
        /// This method reads one habitat suitability criterion from Section.
        /// </summary>
        /// <param name="fi"></param>
        private bool ReadHabitatSCriteria(IniFile fi, string Section, int idx)
        {
            // Keys absent from the section default to empty, false or 0.
            HSCType hscType = new HSCType();
            hscType.Desc = fi.ReadString(Section, "Desc", string.Empty);
            hscType.ShowValues = fi.ReadBoolean(Section, "bValues", false);
            hscType.iParam = fi.ReadInteger(Section, "iParam", 0);
            hscType.Class= fi.ReadInteger(Section, "iClass", 0);
            hscType.KMin= fi.ReadInteger(Section, "KMin", 0);
            hscType.KMax= fi.ReadInteger(Section, "KMax", 0);
            hscType.Layer = fi.ReadInteger(Section, "Layer", 0);

            // Number of HSC_X_i/HSC_Y_i pairs to read, numbered from 1.
            int nPoints = fi.ReadInteger(Section, "nPoints", 0);

            // The parameter check runs after the keys are read, but a rejected criterion is never
            // stored in HabHSC.
            if (!CheckParameter(hscType.iParam))
            {
                return false;
            }

            // The curve is kept as a TimeSeriesData built on the model's date base. The X values
            // are the parameter values and the Y values are the suitabilities used by HSC_Series.
            hscType.HSC = new TimeSeriesData(m_model.Timing.DateBase);

            for (int i = 0; i < nPoints; i++)
            {
                string strX = string.Format("HSC_X_{0}", i + 1);
                // Missing point keys read as 0, so a short section adds (0,0) points up to
                // nPoints.
                float x = (float)fi.ReadDouble(Section, strX, 0);
                string strY = string.Format("HSC_Y_{0}", i + 1);
                float y = (float)fi.ReadDouble(Section, strY, 0);
                hscType.HSC.AddPoint(x, y);
            }

            // The criterion is stored before UpdateParam, which sets Par and may rewrite Class and
            // ClassWQ on the same object.
            HabHSC[idx] = hscType;           
            UpdateParam(hscType);
            return true;
        }

        /// <summary>
        /// Reads per-cell values from a text file whose lines hold I, J and a value. A value is
        /// kept only when the grid has a cell at (I,J), so the result follows file line order
        /// rather than grid order. HSC_Series reads these values by position for parameter code
        /// 1000.
        /// </summary>
        public void LoadChanelIdx(string fileName, ref float[] ChanelIdx)
        {
            // Reset first, so callers get null for a blank name, a missing file or a read error.
            ChanelIdx = null;
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }

            if (!System.IO.File.Exists(fileName))
            {
                return;
            }
            try
            {
                // The file is opened with FileShare.ReadWrite so it can be read while another
                // process has it open for writing.
                using (System.IO.StreamReader sr = new System.IO.StreamReader(new
                    System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)))
                {
                    string line = "";
                    string s = ""; 
                    string[] data;
                    int I = 0; 
                    int J = 0;
                    List<float> valIdx = new List<float>();
                    float fVal = 0;
                    do
                    {
                        // Each line is trimmed and upper-cased. Lines starting with a character
                        // from Utilities.Comments are skipped.
                        line = sr.ReadLine().Trim().ToUpper();
                        if (line.Length > 0 && !EVRALIX.Common.Utilities.Comments.Contains( line[0]))
                        {
                            // The line is split on runs of whitespace or commas; for example, "12,
                            // 34  0.75" gives "12", "34" and "0.75".
                            data = Regex.Split(line, @"[\s,]+");
                            int.TryParse(data[0], out I);
                            int.TryParse(data[1], out J);
                            Cell cell = m_model.Grid.Cell(I, J);
                            if (cell != null)
                            {
                                float.TryParse(data[2], out fVal);
                                valIdx.Add(fVal);
                            }
                        }
                    } while (!sr.EndOfStream && string.IsNullOrEmpty(line) == false);
                    // The array is assigned only after the whole loop completes.
                    ChanelIdx = valIdx.ToArray();
                }
            }
            catch (Exception ex)
            {
                // Read errors are reported through CommonLib, and ChanelIdx is left null.
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Binds a criterion to the model parameter selected by its iParam code, for example 0 to
        /// WaterDepth, -10 to VelMag and 1000 to ChanelIndex. Codes not listed leave Par unchanged,
        /// and the series methods then skip the criterion if Par is null.
        /// </summary>
        public void UpdateParam(HabitatType hscType)
        {
            switch (hscType.iParam)
            {
                case -3:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.Bottom_Elevation);
                        break;
                    }
                case -4:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.ShearTot);
                        break;
                    }
                case 0:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.WaterDepth);
                        break;
                    }
                case -10:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.VelMag);
                        break;
                    }
                case 106:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.ExtinctionCoeff);
                        break;
                    }
                case -6:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.TSS);
                        break;
                    }
                case 1:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.VelFlow);
                        break;
                    }
                case 2:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.Salinity);
                        break;
                    }
                case 3:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.Temperature);
                        break;
                    }
                case 4:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.Dye);
                        break;
                    }
                case 5:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.Toxics);
                        break;
                    }
                case 6:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.SED);
                        break;
                    }
                case 7:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.SND);
                        break;
                    }
                case 8:
                    {
                        // With water quality off, Par and Class are left untouched.
                        if (!m_model.IsWaterQualityOn)
                        {
                            return;
                        }
                        Parameters dt = Parameters.None;
                        // Class is mapped onto a Parameters value by offset. For example, Class 10
                        // gives 1714, Class 30 gives 1735 (classes above 22 add one more), and
                        // Class 97 gives 1765. Classes 58 to 95, and those below 0 or above 99,
                        // stay at Parameters.None.
                        if (hscType.Class >= 0 && hscType.Class < 58)
                        {
                            if (hscType.Class > 22 && hscType.Class < 58)
                            {
                                dt = (Parameters)(hscType.Class + 1704 + 1);
                            }
                            else
                            {
                                dt = (Parameters)(hscType.Class + 1704);
                            }
                        }
                        else if (hscType.Class >= 96 && hscType.Class <= 99)
                        {
                            dt = (Parameters)(hscType.Class + 1704 - 36);
                        }
                        hscType.Par = m_model.GetParameter(dt);
                        // The original class is kept in ClassWQ and Class is zeroed. Later
                        // LayerOptions get ClassOption 0, and the Write methods output ClassWQ
                        // instead of Class whenever ClassWQ is not -1.
                        hscType.ClassWQ = hscType.Class;
                        hscType.Class = 0;
                        break;
                    }
                case 1000:
                    {
                        hscType.Par = m_model.GetParameter(Parameters.ChanelIndex);
                        break;
                    }
            }
        }

        /// <summary>
        /// This method calculates habitat time series data from habitat criteria.
        /// </summary>
        public float[][] HabitatCriteria_Series(double time, int timeIdx, float[] Depth, ref double[] HabIdx, ref double[] saveVal, ref int SaveHsc,ref float[] thicks ,int[] cellIdx = null)
        {
            // With no cellIdx, all Grid.LC cells are evaluated and cells maps position k to grid
            // index k. Otherwise position k refers to grid cell cellIdx[k].
            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int[] cells = cellIdx ?? Enumerable.Range(0, lc).ToArray();
            float fVal = 0;
            double dVal = 0;
            // Counts, per cell, how many criteria the cell met. The final loop compares it with
            // nHab.
            int[] iFlag = new int[lc];
            // Rows for criteria that are skipped stay null in the returned matrix.
            float[][] valueMatrix = new float[m_model.HabitatModule.nHab][];
            float[][] HElem = new float[m_model.HabitatModule.nHab][];
            HabIdx = new double[lc];
            ArrayResize.Resize2D<float>(ref HElem, m_model.HabitatModule.nHab, lc);
            for (int k = 0; k < lc; k++)
            {
                HabIdx[k] = 1;
                iFlag[k] = 0;
            }
            for (int n = 0; n < m_model.HabitatModule.nHab; n++)
            {
                // A missing or unbound criterion is skipped without counting. If nHab is 3 but
                // only 2 criteria exist, no cell reaches iFlag 3 and every HabIdx ends at 0.
                HabitatType hab = n < m_model.HabitatModule.HabitatCriteria.Length ? m_model.HabitatModule.HabitatCriteria[n] : null;
                LayerOptions lo = new LayerOptions();
                if (hab == null || hab.Par == null)
                    continue;

                lo.ClassOption = hab.Class;
                lo.LayerOption = hab.Layer;

                valueMatrix[n] = new float[lc];
                int iW = 0;
                // For code 106 the raw aggregated value is taken by grid index and used directly
                // as the element. The cell counts as meeting the criterion when the value is
                // positive; vMin and vMax are not consulted.
                if (hab.iParam == 106)
                {
                    float[][] vals = hab.Par.GetVerticallyAggregatedValues(time, timeIdx, lo, cellIdx);
                    for (int k = 0; k < lc; k++)
                    {
                        valueMatrix[n][k] = vals[0][cells[k]];
                        HElem[n][k] = valueMatrix[n][k];
                        // saveVal takes the value from the last criterion with ShowValues set, or
                        // from the first criterion, and SaveHsc records that criterion's index.
                        if (hab.ShowValues || n == 0)
                        {
                            SaveHsc = n;
                            saveVal[k] = valueMatrix[n][k];
                        }
                        if (HElem[n][k] > 0)
                        {
                            iFlag[k]++;
                        }
                    }
                    continue;
                }
                else if (hab.Layer >= 0)
                {
                    float[][] vals = null;
                    if (hab.iParam != 0)
                    {
                        vals = hab.Par.GetVerticallyAggregatedValues(time, timeIdx, lo, cellIdx);
                    }
                    else
                    {
                        ArrayResize.Resize2D<float>(ref vals, 1, lc);
                        for (int i = 0; i < lc; i++)
                        {
                            vals[0][i] = Depth[i];
                        }
                    }
                    for (int k = 0; k < lc; k++)
                    {
                        // Here vals is indexed by position k, whereas the 106 branch indexes it by
                        // grid index.
                        valueMatrix[n][k] = vals[0][k];
                        // A value inside vMin..vMax, as judged by IsBetween, sets the element to 1
                        // and counts the criterion; otherwise the element is 0.
                        if (valueMatrix[n][k].IsBetween(hab.vMin, hab.vMax))
                        {
                            iFlag[k]++;
                            HElem[n][k] = 1;
                            if (hab.ShowValues || n == 0)
                            {
                                SaveHsc = n;
                                saveVal[k] = valueMatrix[n][k];
                            }
                        }
                        else
                        {
                            HElem[n][k] = 0;
                        }

                        // Layer 0 records 1. A positive layer L records the cell's DZCK for layer
                        // L-1; for example, Layer 2 uses DZCK(cell, 1).
                        if (hab.Layer == 0)
                        {
                            thicks[k] = 1f;
                        }
                        else if (hab.Layer > 0)
                        {
                            thicks[k] = m_model.Grid.DZCK(cells[k], hab.Layer - 1);
                        }
                    }
                    continue;
                }
                else if (hab.Layer == -1)
                {

                    float[][] vals = null;
                    vals = hab.Par.GetLayeredValues(time, timeIdx, lo, cellIdx);
                    for (int k = 0; k < lc; ++k)
                    {
                        Cell c = m_model.Grid.Cells[cells[k]];
                        int KM, KX;
                        // KMin is raised to the cell's KL when it lies below it.
                        KM = hab.KMin < c.KL ? c.KL : hab.KMin;
                        KX = hab.KMax < c.KL ? c.KL : hab.KMax;
                        KX = hab.KMax > m_model.Grid.KC ? m_model.Grid.KC : hab.KMax;
                        valueMatrix[n][k] = 0;
                        float fsum = 0;
                        for (int kk = KM; kk < KX; ++kk)
                        {
                            fsum += m_model.Grid.DZCK(cells[k], kk);
                            valueMatrix[n][k] += vals[k][kk] * m_model.Grid.DZCK(cells[k], kk);
                        }
                        // When no layer falls in the range, fsum is 0 and the value stays 0.
                        if (fsum > 0)
                        {
                            valueMatrix[n][k] = valueMatrix[n][k] / fsum;
                        }
                        if (valueMatrix[n][k].IsBetween(hab.vMin, hab.vMax))
                        {
                            iFlag[k]++;
                            HElem[n][k] = 1;
                            if (hab.ShowValues || n == 0)
                            {
                                SaveHsc = n;
                                saveVal[k] = valueMatrix[n][k];
                            }
                        }
                        else
                        {
                            HElem[n][k] = 0;
                        }
                        // The summed DZCK weight of the averaged layers is returned through
                        // thicks.
                        thicks[k] = fsum;
                    }
                    continue;
                }
                else if (hab.Layer == -2)
                {
                    float[][] vals = null;
                    vals = hab.Par.GetLayeredValues(time, timeIdx, lo, cellIdx);
                    for (int k = 0; k < lc; ++k)
                    {
                        Cell c = m_model.Grid.Cells[cells[k]];

                        int KM, KX;
                        KM = hab.KMin < c.KL ? c.KL : hab.KMin;
                        KX = hab.KMax < c.KL ? c.KL : hab.KMax;
                        KX = hab.KMax > m_model.Grid.KC ? m_model.Grid.KC : hab.KMax;
                        valueMatrix[n][k] = 0;
                        float fsum = 0f;
                        float fsum2 = 0f;
                        for (int kk = KM; kk < KX; ++kk)
                        {
                            fsum2 += m_model.Grid.DZCK(cells[k], kk);
                            if (vals[k][kk].IsBetween(hab.vMin, hab.vMax))
                            {
                                valueMatrix[n][k] += m_model.Grid.DZCK(cells[k], kk);
                                // fsum is still 0 only at the first in-range layer, so the
                                // criterion is counted once per cell. saveVal there gets the
                                // weight of that first layer.
                                if (fsum == 0)
                                {
                                    iFlag[k]++;
                                    if (hab.ShowValues || n == 0)
                                    {
                                        SaveHsc = n;
                                        saveVal[k] = valueMatrix[n][k];
                                    }
                                }
                                fsum += m_model.Grid.DZCK(cells[k], kk);
                            }
                        }
                        if (fsum2 > 0f)
                        {
                            // The element is a fraction from 0 to 1, not a 0/1 flag, so it scales
                            // the product in the final loop.
                            HElem[n][k] = fsum / fsum2;
                        }
                        else
                        {
                            HElem[n][k] = 0;
                        }

                        thicks[k] = fsum;

                    }
                }
            }

            // A cell meeting all nHab criteria gets the product of its elements, for example 1 × 1
            // × 0.5 = 0.5. A cell meeting only 2 of 3 criteria gets 0.
            for (int k = 0; k < lc; k++)
            {
                if (iFlag[k] == m_model.HabitatModule.nHab)
                {
                    HabIdx[k] = 1;
                    for (int n = 0; n < m_model.HabitatModule.nHab; n++)
                    {
                        HabIdx[k] *= HElem[n][k];
                    }
                }
                else
                {
                    HabIdx[k] = 0;
                }
            }
            return valueMatrix;
        }

        /// <summary>
        /// This method calculates habitat suitability index.
        /// </summary>
        public float[][] HSC_Series(double time, int timeIdx, float[] Depth, ref double[] HabIdx, ref float[] ChanelIdx, ref double[] saveVal, ref int SaveHsc,int[] cellIdx = null)
        {
            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float fValue;
            float height = 0;
            double localValue = 0;
            double sval = 0;
            float thick = 0;
            float[][] valueMatrix = new float[m_model.HabitatModule.nHab][];
            float[][] HElem = new float[m_model.HabitatModule.nHab][];
            HabIdx = new double[lc];
            ArrayResize.Resize2D<float>(ref HElem, m_model.HabitatModule.nHab, lc);

            for (int n = 0; n < m_model.HabitatModule.nHab; n++)
            {
                // Code 1000 draws on ChanelIdx rather than a model parameter, so only that code
                // may have a null Par.
                HSCType hab = n < m_model.HabitatModule.HabHSC.Length ? m_model.HabitatModule.HabHSC[n] : null;

                if (hab == null || (hab.iParam != 1000 && hab.Par == null))
                    continue;

                LayerOptions lo = new LayerOptions();
                lo.ClassOption = hab.Class;
                lo.LayerOption = hab.Layer;

                valueMatrix[n] = new float[lc];
                int iW = 0;
                // The curve points are copied into plain arrays for Interpolate_Array_S. iW is
                // passed by reference to every interpolation call within one criterion.
                double[] x = new double[hab.HSC.Data.Count];
                double[] y = new double[hab.HSC.Data.Count];
                for (int k = 0; k < hab.HSC.Data.Count; k++)
                {
                    x[k] = hab.HSC.Data[k].X;
                    y[k] = hab.HSC.Data[k].Y;
                }
                           
                // Code 1000 reads ChanelIdx by position k. A NaN entry leaves the suitability at
                // 0. Positions past the end of ChanelIdx, or all positions when it is null, get 1;
                // for example, with 100 entries and lc 120, positions 100 to 119 get 1.
                if (hab.iParam == 1000)
                {
                    for (int k = 0; k < lc; k++)
                    {
                        if (ChanelIdx != null && k < ChanelIdx.Length)
                        {
                            localValue = ChanelIdx[k];
                            if (!double.IsNaN(localValue))
                            {
                                valueMatrix[n][k] =(float)  Interpolation2D.Interpolate_Array_S(localValue, x, y, hab.HSC.Data.Count, ref iW, true);
                                ;
                            }
                        }
                        else
                        {
                            valueMatrix[n][k] = 1;
                            localValue = 1;
                        }

                        if (hab.ShowValues || n == 0)
                        {
                            SaveHsc = n;
                            saveVal[k] = localValue;
                        }
                    }
                }
                else if (hab.iParam == 106)
                {
                    float[][] vals = hab.Par.GetVerticallyAggregatedValues(time, timeIdx, lo, cellIdx);
                    for (int k = 0; k < lc; k++)
                    {
                        localValue = 0;
                        for (int kk = 0; kk < hab.HSC.Data.Count; kk++)
                        {
                            fValue = vals[0][cellIdx[k]];   //cell bottom to top
                            localValue += (fValue - height)* hab.HSC.Data[kk].Y;
                            height = fValue;
                        }
                        // The accumulated sum is divided by the cell's entry in Depth.
                        valueMatrix[n][k] =(float) (localValue/Depth[k]);
                        if (hab.ShowValues || n == 0)
                        {
                            SaveHsc = n;
                            saveVal[k] = valueMatrix[n][k];
                        }
                    }
                }
                else if (hab.Layer >= 0)
                {
                    float[][] vals = null;
                    if (hab.iParam != 0)
                    {
                        vals = hab.Par.GetVerticallyAggregatedValues(time, timeIdx, lo, cellIdx);
                    }
                    else
                    {
                       ArrayResize.Resize2D<float>(ref vals, 1, lc);
                       for (int i = 0; i < lc; i++)
                       {
                           // Depths at or below the model's HOFF become NaN. Such cells keep a
                           // suitability of 0, and their saveVal entry is not written.
                           vals[0][i] = Depth[i] > m_model.HOFF ? Depth[i] : float.NaN;
                       }
                    }
                    for (int k = 0; k < lc; k++)
                    {
                     
                        // The value is taken by position k and interpolated only when it is not
                        // NaN.
                        localValue = vals[0][k];
                        if (!double.IsNaN(localValue))
                        {
                            valueMatrix[n][k] =(float) Interpolation2D.Interpolate_Array_S(localValue, x, y, hab.HSC.Data.Count, ref iW, true);
                            if (hab.ShowValues || n == 0)
                            {
                                SaveHsc = n;
                                saveVal[k] = localValue;
                            }
                        }

                        if (hab.Layer == 0)
                        {
                            thick = 1;
                        }
                        else
                        {
                            thick = m_model.Grid.DZCK(cellIdx[k], hab.Layer - 1);
                        }
                    }
                    continue;
                }
                else if (hab.Layer == -1)
                {

                    float[][] vals = null;
                    vals = hab.Par.GetLayeredValues(time, timeIdx, lo, cellIdx);
                    for (int k = 0; k < cellIdx.Length; ++k)
                    {
                        Cell c = m_model.Grid.Cells[cellIdx[k]];
                        int KM, KX;
                        KM = hab.KMin < c.KL ? c.KL : hab.KMin;
                        KX = hab.KMax < c.KL ? c.KL : hab.KMax;
                        KX = hab.KMax > m_model.Grid.KC ? m_model.Grid.KC : hab.KMax;
                        localValue = 0;
                        thick = 0;
                        for (int kk = KM; kk < KX; ++kk)
                        {
                            thick += m_model.Grid.DZCK(cellIdx[k], kk);
                            if (!double.IsNaN(localValue))
                            {
                                localValue += vals[k][kk] * m_model.Grid.DZCK(cellIdx[k], kk);
                            }
                        }
                        if (thick > 0)
                        {
                            // With no layers in range the sum stays 0 and is interpolated as 0.
                            localValue /= thick;
                        }
                        if (!double.IsNaN(localValue))
                        {
                            valueMatrix[n][k] =(float) Interpolation2D.Interpolate_Array_S(localValue, x, y, hab.HSC.Data.Count, ref iW, true);
                            if (hab.ShowValues || n == 0)
                            {
                                SaveHsc = n;
                                saveVal[k] = localValue;
                            }
                        }
                    }
                    continue;
                }
                else if (hab.Layer == -2)
                {
                    float[][] vals = null;
                    vals = hab.Par.GetLayeredValues(time, timeIdx, lo, cellIdx);
                    for (int k = 0; k < cellIdx.Length; ++k)
                    {
                        Cell c = m_model.Grid.Cells[cellIdx[k]];

                        int KM, KX;
                        KM = hab.KMin < c.KL ? c.KL : hab.KMin;
                        KX = hab.KMax < c.KL ? c.KL : hab.KMax;
                        KX = hab.KMax > m_model.Grid.KC ? m_model.Grid.KC : hab.KMax;
                        localValue = 0;
                        thick = 0;
                        sval = 0;
                        // saveVal is reset for every cell in this branch, even when this criterion
                        // does not display values.
                        saveVal[k] = 0;
                        for (int kk = KM; kk < KX; ++kk)
                        {
                            localValue = vals[k][kk];
                            if (!double.IsNaN(localValue))
                            {
                                sval = (float)Interpolation2D.Interpolate_Array_S(vals[k][kk], x, y, hab.HSC.Data.Count, ref iW, true);
                                valueMatrix[n][k] += (float)sval * m_model.Grid.DZCK(cellIdx[k], kk);
                                if (hab.ShowValues || n == 0)
                                {
                                    SaveHsc = n;
                                    saveVal[k] += localValue * m_model.Grid.DZCK(cellIdx[k], kk);
                                }
                            }
                            thick += m_model.Grid.DZCK(cellIdx[k], kk);
                        }
                        if (thick > 0)
                        {
                            // saveVal ends as the DZCK-weighted average of the raw layer values.
                            // It is -999 when no layer falls between KM and KX.
                            saveVal[k] = saveVal[k] / thick;
                        }
                        else
                        {
                            saveVal[k] = -999;
                        }
                        
                    }
                }
            }

            return valueMatrix;
        }

        /// <summary>
        /// This method reads habitat criteria from Section.
        /// </summary>
        /// <param name="fi"></param>
        private bool ReadHabitatCriteria(IniFile fi)
        {
            //count the number of criteria to be read
            int CriteriaCount = 0;
            // Uses the same counting rule as the suitability reader: it stops at the first Crit_N
            // without a Desc.
            for (int i = 0; i < 5; i++)
            {
                string Section = string.Format("Crit_{0}", i + 1);
                string strTag = fi.ReadString(Section, "Desc", string.Empty);
                if (strTag.Equals(string.Empty))
                {
                    break;
                }
                CriteriaCount++;
            }
            // Replaces any earlier range criteria, even when the count is 0.
            HabitatCriteria = new HabitatType[CriteriaCount];
            for (int i = 0; i < CriteriaCount; i++)
            {
                string Section = string.Format("Crit_{0}", i + 1);
                if (!ReadHabitatCriteria(fi, Section,i))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// This method reads one habitat criterion from Section.
        /// </summary>
        /// <param name="fi"></param>
        private bool ReadHabitatCriteria(IniFile fi, string Section, int idx)
        {
            HabitatType hab = new HabitatType();
            hab.Desc = fi.ReadString(Section, "Desc", string.Empty);
            hab.ShowValues = fi.ReadBoolean(Section, "bValues", false);
            hab.iParam = fi.ReadInteger(Section, "iParam", 0);
            // The parameter check runs before the remaining keys are read. A rejected criterion
            // leaves its slot null and stops the caller's loop.
            if (!CheckParameter(hab.iParam))
            {
                return false;
            }

            hab.Class = fi.ReadInteger(Section, "iClass", 0);
            hab.KMin = fi.ReadInteger(Section, "KMin", 0);
            hab.KMax= fi.ReadInteger(Section, "KMax", 0);
            // Missing bounds default to 0, giving the range 0..0.
            hab.vMin= fi.ReadDouble(Section, "vMin", 0);
            hab.vMax= fi.ReadDouble(Section, "vMax", 0);
            hab.Layer = fi.ReadInteger(Section, "Layer", 0);
            HabitatCriteria[idx] = hab;

            // UpdateParam may rewrite Class into ClassWQ for water-quality criteria after the
            // object is stored.
            UpdateParam(hab);

            return true;
        }

        /// <summary>
        /// Builds a new series from T_i/Q_i pairs numbered from 1. With nPoints absent or 0, the
        /// series is empty rather than null.
        /// </summary>
        private void ReadTVSQ(IniFile fi, string Section)
        {
            int nPoints = fi.ReadInteger(Section, "nPoints", 0);

            TVSQ = new TimeSeriesData(m_model.Timing.DateBase);

            for (int i = 0; i < nPoints; i++)
            {
                string strT = string.Format("T_{0}", i + 1);
                double T = fi.ReadDouble(Section, strT, 0);
                string strQ = string.Format("Q_{0}", i + 1);
                double Q = fi.ReadDouble(Section, strQ, 0);
                TVSQ.AddPoint(T, Q);
            }

        }
        /// <summary>
        /// Formats curve points as "x,y" pairs with two decimals, separated by semicolons and with
        /// no trailing separator. For example, points (0,0) and (1.5,0.8) give
        /// "0.00,0.00;1.50,0.80". A null series or one with no points gives an empty string.
        /// </summary>
        public string Curve(TimeSeriesData HSC)
        {
            if (HSC == null)
            {
                return string.Empty;
            }
            string cv = string.Empty;
            if (HSC.Data.Count > 1)
            {
                for (int i = 0; i < HSC.Data.Count - 1; i++)
                {
                    string s = string.Format("{0:F2},{1:F2}", HSC.Data[i].X, HSC.Data[i].Y);
                    cv += s + ";";
                }                
                cv += string.Format("{0:F2},{1:F2}", HSC.Data[HSC.Data.Count - 1].X, HSC.Data[HSC.Data.Count - 1].Y);
            }
            else if (HSC.Data.Count == 1)
            {
                cv = string.Format("{0:F2},{1:F2}", HSC.Data[0].X, HSC.Data[0].Y);
            }
            return cv;
        }

        /// <summary>
        /// Writes the Crit_N, Habitat and TVSQ sections with the keys ReadHabitatFile reads, so
        /// HabHSC must already be loaded. Each criterion's HSC curve is written in full.
        /// </summary>
        public void WriteHabitatSCriteria(System.IO.StreamWriter fo)
        {
            string strSection = "";
            for (int i = 0; i < HabHSC.Length; i++)
            {
                HSCType e = HabHSC[i];
              
                strSection = string.Format("Crit_{0}", i + 1);
                fo.WriteLine("[{0}]", strSection);
                fo.WriteLine("Desc={0}", e.Desc);
                fo.WriteLine("bValues={0}", e.ShowValues);
                fo.WriteLine("iParam={0}", e.iParam);
                // Water-quality criteria had Class zeroed by UpdateParam, so the original class is
                // recovered from ClassWQ.
                fo.WriteLine("iClass={0}", e.ClassWQ == -1 ? e.Class: e.ClassWQ);
                fo.WriteLine("KMin={0}", e.KMin);
                fo.WriteLine("KMax={0}", e.KMax);
                fo.WriteLine("Layer={0}", e.Layer);
                fo.WriteLine("nPoints={0}", e.HSC.Data.Count);
                for (int k = 0; k < e.HSC.Data.Count; k++)
                {
                    fo.WriteLine("HSC_X_{0}={1}", k + 1, e.HSC.Data[k].X);
                    fo.WriteLine("HSC_Y_{0}={1}", k + 1, e.HSC.Data[k].Y);
                }
            }
            strSection = "Habitat";
            fo.WriteLine("[{0}]", strSection);
            fo.WriteLine("HabitatRun={0}", HabitatRun);
            fo.WriteLine("iHabitatAnalysis={0}", HabitatAnalysis);
            fo.WriteLine("HabitatSubDomainFile={0}", HabitatSubDomainFile);
            fo.WriteLine("HSCIndexFile={0}", HSCIndexFile);
            fo.WriteLine("HSCRawIndexFile={0}", HSCRawIndexFile);
            fo.WriteLine("HabStart={0}", HabStart);
            fo.WriteLine("HabEnd={0}", HabEnd);
            fo.WriteLine("iHabAvg={0}", HabAvg);
            fo.WriteLine("bHabCells={0}", HabCells);
            fo.WriteLine("nHab={0}", nHab);

            strSection = "TVSQ";
            fo.WriteLine("[{0}]", strSection);
            // The TVSQ header is written even when TVSQ is null. Reading such a file then gives
            // nPoints 0 and an empty series.
            if (TVSQ != null)
            {
                fo.WriteLine("nPoints={0}", TVSQ.Data.Count);
                for (int k = 0; k < TVSQ.Data.Count; k++)
                {
                    fo.WriteLine("T_{0}={1}", k + 1, TVSQ.Data[k].X);
                    fo.WriteLine("Q_{0}={1}", k + 1, TVSQ.Data[k].Y);
                }               
            }
        }

        /// <summary>
        /// Writes the range-criteria layout: Crit_N sections with bounds and then the Habitat
        /// section. No TVSQ section or HSCRawIndexFile key is written.
        /// </summary>
        public void WriteHabitatCriteria(System.IO.StreamWriter fo)
        {
            string strSection = "";
            for (int i = 0; i < HabitatCriteria.Length; i++)
            {
                HabitatType e = HabitatCriteria[i];

                strSection = string.Format("Crit_{0}", i + 1);
                fo.WriteLine("[{0}]", strSection);
                fo.WriteLine("Desc={0}", e.Desc);
                fo.WriteLine("bValues={0}", e.ShowValues);
                fo.WriteLine("iParam={0}", e.iParam);
                // The same class recovery as the suitability writer is applied to water-quality
                // criteria.
                fo.WriteLine("iClass={0}", e.ClassWQ == -1 ? e.Class : e.ClassWQ);
                fo.WriteLine("KMin={0}", e.KMin);
                fo.WriteLine("KMax={0}", e.KMax);
                fo.WriteLine("Layer={0}", e.Layer);
                fo.WriteLine("vMin={0}", e.vMin);
                fo.WriteLine("VMax={0}", e.vMax);
            }
            strSection = "Habitat";
            fo.WriteLine("[{0}]", strSection);
            fo.WriteLine("HabitatRun={0}", HabitatRun);
            fo.WriteLine("iHabitatAnalysis={0}", HabitatAnalysis);
            fo.WriteLine("HabitatSubDomainFile={0}", HabitatSubDomainFile);
            fo.WriteLine("HSCIndexFile={0}", HSCIndexFile);
            fo.WriteLine("HabStart={0}", HabStart);
            fo.WriteLine("HabEnd={0}", HabEnd);
            fo.WriteLine("iHabAvg={0}", HabAvg);
            fo.WriteLine("bHabCells={0}", HabCells);
            fo.WriteLine("nHab={0}", nHab);
        }
    }
}
