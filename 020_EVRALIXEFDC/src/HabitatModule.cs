using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Numerics;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Holds habitat settings for two kinds of analysis: pass/fail range criteria in
    /// HabitatCriteria and suitability curves in HabHSC. Both are read from INI-style files with
    /// Crit_1 to Crit_5, Habitat and TVSQ sections.
    /// </summary>
    public class HabitatModule
    {
        public HabitatType[] HabitatCriteria;
        public string HabitatRun = "HabitatRun_01";
        public string HabitatSubDomainFile;
        public double HabStart = 0.0;
        public double HabEnd = 0.0;
        public float HabRAvg = 0.0f;
        public long HabCellView = 0;
        public int HabAvg;
        public int nHab = 0;
        public bool HabCells = false;
        public int HabitatAnalysis = 0;
        public HSCType[] HabHSC;
        public string HSCSettings = "HSC_Settings.hsc";
        public string HCLSettings = "HCL_Settings.hcl";
        public string HSCIndexFile;
        public string HSCRawIndexFile;
        public TimeSeriesData TVSQ;

        private Model m_model;

        public HabitatModule(Model model)
        {
            m_model = model;
        }

        public virtual void UpdateCellIndices()
        { }

        ///<summary>
        ///
        ///Because not all parameters are valid for all specifications, this subroutine will check if the parameter is "on" or not.
        ///
        ///</summary>
        public bool CheckParameter(int Param)
        {
            // Codes not listed here, such as depth 0, shear 106, channels 1000 and the negative
            // codes, are always treated as on.
            switch (Param)
            {
                case 2:      //Salinity
                    return m_model.IsSalinityOn;
                case 3:   //Temperature
                    return  m_model.IsTemperatureOn;
                case 4:    //Tracer
                    return  m_model.TracerModule.Enabled;
                case 5:    //Toxics
                    return m_model.ChemFate.Enabled;
                case 6:    //Cohesive
                    return m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled;
                case 7:    //Non-Cohesive
                    return m_model.SedimentModule.SedOrg.NonCohesives.Enabled;
                case 8:    //WQ         
                    return m_model.IsWaterQualityOn;
            }
            return true;

        }

        ///<summary>
        ///
        ///Read in the HSC escription file which contains criteria and weights
        /// 
        //// Read in HSC settings file to figure out what criterias are need to be read in
        ///
        ///</summary> 
        public bool ReadHabitatSFile(string strFileName)
        {
            // Defaults and parameters come from the model, so nothing is read without one.
            if (m_model == null)
            {
                return false;
            }

            using (IniFile fi = new IniFile(strFileName))
            {
                // The Habitat section is read first; a failed criterion returns false before TVSQ
                // is read, so TVSQ keeps its previous value.
                ReadSHabitat(fi, "Habitat");
                if (!ReadHabitatSCriteria(fi)) return false;
                ReadTVSQ(fi, "TVSQ");
            } 
            return true;       
        }

        public bool ReadCriteriaFile(string strFileName)
        {
            if (m_model == null)
            {
                return false;
            }

            using (IniFile fi = new IniFile(strFileName))
            {
                // The Habitat section is read first; a failed criterion returns false before TVSQ
                // is read, so TVSQ keeps its previous value.
                ReadHabitat(fi, "Habitat");
                if (!ReadHabitatCriteria(fi)) return false;
                ReadTVSQ(fi, "TVSQ");
            }
            return true;
        }

        /// <summary>
        ///
        /// Read the habitat section of the criteria file
        ///
        /// attributes of input file:
        ///     [Habitat]
        ///     HabitatRun = Run char string
        ///     iHabitatAnalysis = calculate for Habitat Analysis or Generalized Habitat Assessment
        ///     HabitatSubDomainFile = name of file just like Bathymetry.inp
        ///     HabStart = hab calcs start time (days from baseline)
        ///     HabEnd = hab calcs end time (days from baseline)
        ///     iHabAvg = 0/1/2/3/-1 for None (instantaneous)/Day/Week/Month/Annual
        ///     bHabCells = Cell (true) or Grid (false) calculations
        ///     nHab = number of criteria (up to 5)
        ///
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Section"></param>
        /// <remarks></remarks>
        private void ReadHabitat(IniFile fi, string Section)
        {
            //  nHab (variable name not attribute of input file) indicates how many paramters to read based on nHabPar
            HabitatRun = fi.ReadString(Section, "HabitatRun", "HCL_Run_01");
            HabitatAnalysis = fi.ReadInteger(Section, "iHabitatAnalysis", 0);
            HabitatSubDomainFile = fi.ReadString(Section, "HabitatSubDomainFile", "");
            HSCIndexFile = fi.ReadString(Section, "HSCIndexFile", "");
            // Missing start and end times fall back to the run's own start and end times.
            HabStart = fi.ReadDouble(Section, "HabStart", m_model.JsonInputData.RunControl.Timing.StartTime);
            HabEnd = fi.ReadDouble(Section, "HabEnd", m_model.JsonInputData.RunControl.Timing.EndTime);
            // A missing iHabAvg defaults to -1, the annual setting in the list above.
            HabAvg = fi.ReadInteger(Section, "iHabAvg", -1);
            HabCells = fi.ReadBoolean(Section, "bHabCells", false);
            nHab = fi.ReadInteger(Section, "nHab", 0);

            // Only this reader caps nHab at 5; ReadSHabitat takes nHab as written.
            if (nHab > 5) nHab = 5;    // FQ limit per UI design
        }

        ///<summary>
        ///
        ///Read the HSC file
        ///
        ///</summary>
        private void ReadSHabitat(IniFile fi, string Section)
        {
            HabitatRun = fi.ReadString(Section, "HabitatRun", "HSC_Run_01");
            HabitatAnalysis = fi.ReadInteger(Section, "iHabitatAnalysis", 0);
            HabitatSubDomainFile = fi.ReadString(Section, "HabitatSubDomainFile", "");
            HSCIndexFile = fi.ReadString(Section, "HSCIndexFile", "");
            HSCRawIndexFile = fi.ReadString(Section, "HSCRawIndexFile", "");

            HabStart = fi.ReadDouble(Section, "HabStart", m_model.JsonInputData.RunControl.Timing.StartTime);
            HabEnd = fi.ReadDouble(Section, "HabEnd", m_model.JsonInputData.RunControl.Timing.EndTime);
            HabAvg = fi.ReadInteger(Section, "iHabAvg", -1);
            HabCells = fi.ReadBoolean(Section, "bHabCells", false);
            nHab = fi.ReadInteger(Section, "nHab", 0);
        }

        ///<summary>
        ///
        ///Oversee the reading of the necessary HSC values, including the HSC Section
        ///
        ///</summary>
        private bool ReadHabitatSCriteria(IniFile fi)
        {
            //------------------------------------------------------------------------
            // Determine the number of criteria set.  Seek to a certain number.
            // If a criteria is missing, we can not use it and the number of criteria
            // will be reduced by that missing criteria
            //------------------------------------------------------------------------
            int numCritSet = 0;
            // Counting stops at the first Crit_n section without a Desc, so Crit_4 is ignored when
            // Crit_3 is missing; at most five are read.
            for (int iHabCrit = 0; iHabCrit < 5; iHabCrit++)
            {
                string HabCrit = string.Format("Crit_{0}", iHabCrit + 1);
                string sDesc = fi.ReadString(HabCrit, "Desc", string.Empty);
                if (sDesc.Equals(string.Empty))
                {
                    break;
                }
                numCritSet++;
            }

            // The length follows the sections found; nHab is read separately from the Habitat
            // section.
            HabHSC = new HSCType[numCritSet];
            if (nHab > numCritSet) nHab = numCritSet;
            for(int iHabCrit = 0; iHabCrit < numCritSet; iHabCrit++)
            {
                string HabCrit = string.Format("Crit_{0}", iHabCrit + 1);

                // Reading stops at the first criterion whose parameter is off: earlier entries
                // stay filled, later ones stay null, and the caller returns before TVSQ is read.
                if (!ReadHabitatSCriteria(fi, HabCrit, iHabCrit))
                {
                    return false;
                }

            }

            return true;
        }

        ///<summary>
        ///
        ///Read the HSC Section
        ///
        ///</summary>
        private bool ReadHabitatSCriteria(IniFile fi, string Section, int idx)
        {
            // The curve file has no vMin or vMax; the curve points take their place.
            HSCType HSC = new HSCType {
                Desc = fi.ReadString(Section, "Desc", string.Empty),
                ShowValues = fi.ReadBoolean(Section, "bValues", false),
                iParam = fi.ReadInteger(Section, "iParam", 0),
                Class = fi.ReadInteger(Section, "iClass", 0),
                KMin = fi.ReadInteger(Section, "KMin", 0),
                KMax = fi.ReadInteger(Section, "KMax", 0),
                Layer = fi.ReadInteger(Section, "Layer", 0)
            };

            // nPoints is read before the parameter check; when the parameter is off, nothing is
            // stored at idx.
            int nPoints = fi.ReadInteger(Section, "nPoints", 0);
            // Only read in values of parameters that are on
            if (!CheckParameter(HSC.iParam))
                return false;
            // initialize time series
            HSC.HSC = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);
            // read and populate points in time series
            for (int j = 0; j < nPoints; j++)
            {
                string keyX = string.Format("HSC_X_{0}", j + 1);
                // Points are narrowed to float before storage, so they keep only single precision;
                // a missing key reads as 0.
                float X = (float)fi.ReadDouble(Section, keyX, 0);
                string keyY = string.Format("HSC_Y_{0}", j + 1);
                float Y = (float)fi.ReadDouble(Section, keyY, 0);
                // populate series
                HSC.HSC.AddPoint((double)X, (double)Y);
            }
            // set array value
            HabHSC[idx] = HSC;

            UpdateParam(HSC);
            return true;
        }

        public void LoadChanelIdx(string fileName, ref float[] ChanelIdx)
        {
            // ChanelIdx is cleared first and set only after a full read, so a missing, empty or
            // unreadable file leaves it null.
            ChanelIdx = null;

            if (string.IsNullOrWhiteSpace(fileName))
                return;

            if (!File.Exists(fileName))
                return;

            try
            {
                // FileShare.ReadWrite lets the file be read while another process holds it open
                // for writing.
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    string value = "";
                    string s = "";
                    string[] data;
                    int i = 0, j = 0;
                    // Values are kept by cell (ID - 1); a cell the file does not list keeps 1.
                    float[] lstVal = Enumerable.Repeat(1f, m_model.Grid.LC).ToArray();
                    float val = 0f;
                    do
                    {
                        // On an empty file ReadLine returns null, which throws and lands in the
                        // catch below.
                        value = sr.ReadLine().Trim().ToUpper();
                        // Lines starting with a comment character are skipped, and a blank line
                        // ends the loop through the while condition.
                        if(value.Length > 0 && !Parse.Comments.Contains(value[0]))
                        {
                            // Each row holds I, J and a value separated by spaces or commas;
                            // unparsable numbers become 0, and a row with fewer than three fields
                            // throws.
                            data = System.Text.RegularExpressions.Regex.Split(value, @"[\s,]+");
                            int.TryParse(data[0], out i);
                            int.TryParse(data[1], out j);

                            Cell cell = m_model.Grid.Cell(i, j);
                            if (cell != null)
                            {
                                float.TryParse(data[2], out val);
                                lstVal[cell.ID - 1] = val;
                            }
                        }
                    } while (!sr.EndOfStream && !string.IsNullOrEmpty(value));

                    ChanelIdx = lstVal;
                }
            }
            catch (Exception e)
            {
                // On any read error the error is shown, and ChanelIdx stays null.
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        ///<summary>
        ///
        ///Set the model parameter of a criterion from its parameter choice.
        ///
        ///</summary>
        public void UpdateParam(HabitatType hscType)
        {
            int iParam = hscType.iParam;
            switch (iParam)
            {
               case -3:
                   hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.BottomElevation);
                    break;
               case -4:
                   hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.D50);
                    break;
               case 0:
                   hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WaterDepth);
                    break;
               case -10:
                   hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.VelocityU);
                    break;
               case 106:    //Shear
                   hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.BedShear);
                    break;
               case -6:
                   hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.Phie);
                    break;
               case 1:
                   hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.VelocityV);
                    break;
               case 2:    //Salinity
                    hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.Salinity);
                    break;
               case 3:    //Temperature
                   hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.Temperature);
                    break;
               case 4:    //Tracer
                   hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.Tracer);
                    break;
               case 5:    //Toxics
                   hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.Toxic);
                    break;
               case 6:    //Cohesive
                   hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.Cohesive);
                    break;
               case 7:    //Non-Cohesive
                   hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.NonCohesive);
                    break;
               case 8:    //WQ
                   // With water quality off, Par is left as it was, and both series methods skip a
                   // criterion whose Par is null.
                   if (m_model.IsWaterQualityOn == true)
                   {
                        EVRALIX.Common.Enums.Parameters m_Par = default(EVRALIX.Common.Enums.Parameters);

                        if (hscType.Class >= 0 && hscType.Class < 58)
                        {
                            if ((hscType.Class > 22 && hscType.Class < 58))
                            {
                                // Classes 0 to 22 map to enum value Class + 1704 and classes 23 to
                                // 57 to Class + 1705, so 1727 is never produced: Class 22 gives
                                // 1726 and Class 23 gives 1728.
                                m_Par = (EVRALIX.Common.Enums.Parameters)(hscType.Class + 1704 + 1);
                            }
                            else
                            {
                                m_Par = (EVRALIX.Common.Enums.Parameters)(hscType.Class + 1704);
                            }
                        }
                        else if (hscType.Class >= 96 && hscType.Class <= 99)
                        {
                            // Classes 96 to 99 map to 1764 to 1767 (97 + 1704 - 36 = 1765); any
                            // other class leaves m_Par at its default value.
                            m_Par = (EVRALIX.Common.Enums.Parameters)(hscType.Class + 1704 - 36);
                        }

                        hscType.Par = m_model.GetParameter(m_Par);
                        // The UI class moves to ClassWQ and Class becomes 0, so field requests use
                        // class 0, while the writers save ClassWQ back as iClass whenever it is
                        // not -1.
                        hscType.ClassWQ = hscType.Class;
                        hscType.Class = 0;
                    }
                    break;
               case 1000:    //Selected Channels
                   hscType.Par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.Channel);
                    break;
            }
        }

        /// <summary>
        ///
        /// Calculate the habitat suitability indices for each grid cell using binary criteria
        ///
        /// </summary>
        /// <remarks>
        ///     1) loop over all cells
        ///     2) check criteria for every array (1D, 2D, or 3D already read from FD)
        ///         if not in criteria range, zero the array, and go to next parameter
        ///     3) combine criteria values
        ///     4) set habitat index for that grid cell
        /// </remarks>
        public float[][] HabitatCriteria_Series(double time, int timeIdx, float[] Depth, ref double[] HabIdx, ref double[] saveVal, ref int SaveHsc, ref float[] thicks, int[] cellIdx = null)
        {
            // Without cellIdx the cell count comes from the grid's LC.
            int nCell = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float thickness = 0f;
            double valIdx = 0d;
            int[] count = new int[nCell];

            float[][] HSCTs = new float[m_model.HabitatModule.nHab][];
            float[][] BinaryTs = new float[m_model.HabitatModule.nHab][];
            HabIdx = new double[nCell];
            // Every BinaryTs row starts at zero, so a criterion with a null Par keeps 0 for all
            // cells and adds nothing to count.
            ArrayResize.Resize2D<float>(ref BinaryTs, m_model.HabitatModule.nHab, nCell);
            for (int i = 0; i < nCell; i++)
            {
                HabIdx[i] = 1.0;
                count[i] = 0;
            }

            for (int ncrit = 0; ncrit < m_model.HabitatModule.nHab; ncrit++)
            {      //  we loop over all criteria ncrit (normally 3 or 5 for 2D, will be 3 for 3D)
                // HabitatCriteria must hold at least nHab entries; a null entry is skipped.
                HabitatType criteria = m_model.HabitatModule.HabitatCriteria[ncrit];
                FieldData.FieldRequest fieldRequest = new FieldData.FieldRequest();

                if (criteria != null && criteria.Par != null)
                {
                    fieldRequest = new FieldData.FieldRequest()
                    {
                        ParameterId = criteria.Par.ID,
                        ClassOption = criteria.Class,
                        Vertical = FieldData.VerticalMode.FromLegacyLayerOption(criteria.Layer, FieldData.VerticalMode.DomainFor(criteria.Par))
                    };

                    HSCTs[ncrit] = new float[nCell];
                    int Idx = 0;
                    
                    if (criteria.iParam == 106)  //shear
                    {
                        var vals = criteria.Par.GetVerticallyAggregatedValues(time, timeIdx, fieldRequest, cellIdx);
                        for (int i = 0; i < nCell; i++)
                        {
                            // Shear values are looked up by grid cell number cellIdx[i], not by
                            // position i, so this branch needs a non-null cellIdx.
                            HSCTs[ncrit][i] = vals[0][cellIdx[i]];
                            BinaryTs[ncrit][i] = HSCTs[ncrit][i];
                            // Criterion 0 always saves its value; a later criterion with
                            // ShowValues overwrites saveVal, and SaveHsc ends as the last index
                            // that saved.
                            if (criteria.ShowValues || ncrit == 0)
                            {
                                SaveHsc = ncrit;
                                saveVal[i] = HSCTs[ncrit][i];
                            }
                            // The raw shear value goes into BinaryTs instead of 1 or 0, so it
                            // scales the cell's product; it counts as met only when above zero.
                            if (BinaryTs[ncrit][i] > 0.0f)
                            {
                                count[i]++;
                            }
                        }
                        continue;
                    }

                    if (criteria.Layer >= 0)
                    {    // layer specific criteria, including Phie based on ncrit      vMax <> vMin (range is good)
                        float[][] TFACT = null;

                        if (criteria.iParam != 0)   //not PHIE
                        {
                            TFACT = criteria.Par.GetVerticallyAggregatedValues(time, timeIdx, fieldRequest, cellIdx);
                        }
                        else
                        {
                            ArrayResize.Resize2D<float>(ref TFACT, 1, nCell);
                            for (int i = 0; i < nCell; i++)
                            {
                                // iParam 0 takes the Depth argument instead of querying the field.
                                TFACT[0][i] = Depth[i];
                            }
                        }

                        for (int i = 0; i < nCell; i++)
                        {
                            HSCTs[ncrit][i] = TFACT[0][i];
                            if (MathHelpers.IsBetween(HSCTs[ncrit][i], criteria.vMin, criteria.vMax))
                            {
                                count[i]++;
                                BinaryTs[ncrit][i] = 1.0f;
                                if (criteria.ShowValues || ncrit == 0)
                                {
                                    SaveHsc = ncrit;
                                    saveVal[i] = HSCTs[ncrit][i];
                                }
                            }
                            else
                            {
                                BinaryTs[ncrit][i] = 0.0f;
                            }
                            if (criteria.Layer == 0)
                            {
                                thicks[i] = 1f;
                            }
                            else if (criteria.Layer > 0)
                            {
                                // Layer counts from 1 here, so layer L uses the DZCK of index L -
                                // 1; Layer 0 uses a thickness of 1.
                                thicks[i] = m_model.Grid.DZCK(cellIdx == null ? i : cellIdx[i], criteria.Layer - 1, 1f);
                            }
                        }
                        continue;
                    }

                    // vertical sum =====================================================
                    if (criteria.Layer == -1)
                    {
                        float[][] TFACT = null;
                        TFACT = criteria.Par.GetLayeredValues(time, timeIdx, fieldRequest, cellIdx);

                        // Loop through each cell and add the values in each row.  Some rows start from row 1, so that needs to be considered
                        for (int i = 0; i < cellIdx.Length; i++)
                        {
                            Cell cell = m_model.Grid.Cells[cellIdx[i]];
                            // The layer range starts at the larger of KMin and the cell's KL.
                            int LL = criteria.KMin < cell.KL ? cell.KL : criteria.KMin;
                            int UL = criteria.KMax < cell.KL ? cell.KL : criteria.KMax;
                            // UL ends as KMax capped at KC, and the loop stops before it: KMin 0,
                            // KL 1, KMax 10 and KC 8 run layers 1 to 7.
                            UL = criteria.KMax > m_model.Grid.KC ? m_model.Grid.KC : criteria.KMax;
                            HSCTs[ncrit][i] = 0f;
                            float sumThick = 0f;

                            // This is a thickness-weighted mean: values 10 and 20 on thicknesses
                            // 0.25 and 0.75 give (2.5 + 15) / 1.0 = 17.5; with no layers in range
                            // the value stays 0.
                            for (int k = LL; k < UL; k++)
                            {
                                sumThick += m_model.Grid.DZCK(cellIdx[i], k, 1f);
                                HSCTs[ncrit][i] += TFACT[i][k] * m_model.Grid.DZCK(cellIdx[i], k, 1f);
                            }

                            // Get the average based on weighted thickness
                            if (sumThick > 0)
                                HSCTs[ncrit][i] /= sumThick;


                            // Now check if value is within range
                            if (MathHelpers.IsBetween(HSCTs[ncrit][i], criteria.vMin, criteria.vMax))
                            {
                                count[i]++;
                                BinaryTs[ncrit][i] = 1.0f;
                                if (criteria.ShowValues || ncrit == 0)
                                {
                                    SaveHsc = ncrit;
                                    saveVal[i] = HSCTs[ncrit][i];
                                }
                            }
                            else
                            {
                                BinaryTs[ncrit][i] = 0.0f;
                            }

                            // thicks keeps the value from the last criterion processed; the shear
                            // branch does not write it.
                            thicks[i] = sumThick;
                        }
                        continue;
                    }

                    // vertical average with threshold =====================================================
                    if (criteria.Layer == -2)
                    {
                        float[][] TFACT = null;
                        TFACT = criteria.Par.GetLayeredValues(time, timeIdx, fieldRequest, cellIdx);

                        // Loop through each cell and add the values in each row.  Some rows start from row 1, so that needs to be considered
                        for (int i = 0; i < cellIdx.Length; i++)
                        {
                            Cell cell = m_model.Grid.Cells[cellIdx[i]];
                            // Same layer range as the vertical sum: from the larger of KMin and KL
                            // up to, but not including, KMax capped at KC.
                            int LL = criteria.KMin < cell.KL ? cell.KL : criteria.KMin;
                            int UL = criteria.KMax < cell.KL ? cell.KL : criteria.KMax;
                            UL = criteria.KMax > m_model.Grid.KC ? m_model.Grid.KC : criteria.KMax;
                            HSCTs[ncrit][i] = 0f;
                            float SumDZC = 0f;
                            float SumCrit = 0f; ;

                            for (int k = LL; k < UL; k++)
                            {    //  Run through layers

                                SumDZC += m_model.Grid.DZCK(cellIdx[i], k, 1f);

                                // Check if value is within range
                                if (MathHelpers.IsBetween(TFACT[i][k], criteria.vMin, criteria.vMax))
                                {
                                    // count rises once for every in-range layer here, not once per
                                    // criterion.
                                    count[i]++;
                                    BinaryTs[ncrit][i] += m_model.Grid.DZCK(cellIdx[i], k, 1f);

                                    if (SumCrit == 0f)
                                    {
                                        if (criteria.ShowValues || ncrit == 0)
                                        {
                                            SaveHsc = ncrit;
                                            saveVal[i] = HSCTs[ncrit][i];
                                        }
                                    }

                                    SumCrit += m_model.Grid.DZCK(cellIdx[i], k, 1f);
                                }
                            }

                            if (SumDZC > 0)
                                BinaryTs[ncrit][i] = SumCrit / SumDZC;
                            else
                                BinaryTs[ncrit][i] = 0f;

                            // Only the thickness of the in-range layers goes into thicks.
                            thicks[i] = SumCrit;
                        }

                        continue;
                    }
                }
            }

            // check if all criteria are met (value of 1.0)
            // four 2D criteria = 1.0 x 1.0 x 1.0 x 1.0 = 1.0, anything less and it fails
            // two 2D, two 3D criteria = 1.0 x 1.0 x pX x pY

            for (int i = 0; i < nCell; i++)
            {
                // A cell scores only when count equals nHab; its score is then the product of the
                // criterion values, e.g. 1 x 1 x 0.5 = 0.5, and otherwise it is 0.
                if (count[i] == m_model.HabitatModule.nHab)
                {
                    HabIdx[i] = 1f;
                    for (int ncrit = 0; ncrit < m_model.HabitatModule.nHab; ncrit++)
                    {
                        HabIdx[i] *= BinaryTs[ncrit][i];
                    }// ncrit
                }
                else
                {
                    HabIdx[i] = 0d;
                }
            }// ncel

            return HSCTs;
        }

        /// <summary>
        ///
        /// Calculate the habitat suitability indices for each grid cell using HSC
        ///
        /// </summary>
        /// <remarks>
        ///     1) for channels = interpolate the channel index of each cell
        ///     2) for shear = weight the values with the curve
        ///     3) for a single layer = interpolate array in each cell based on control points
        ///     4) for vertical sum and vertical average = interpolate array in each cell,
        ///           depth weighted cell average for each layer in layer range
        /// </remarks>
        public float[][] HSC_Series(double time, int timeIdx, float[] Depth, ref double[] HabIdx, ref float[] ChanelIdx, ref double[] saveVal, ref int SaveHsc, int[] cellIdx = null)
        {
            int nCell = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float Tbot, Tsrf = 0f, TFact, thickness;
            double x, y;

            // Rows of criteria that are skipped stay null in the returned array.
            float[][] FSSTS = new float[m_model.HabitatModule.nHab][];
            float[][] HSCTs = new float[m_model.HabitatModule.nHab][];
            HabIdx = new double[nCell];
            ArrayResize.Resize2D<float>(ref HSCTs, m_model.HabitatModule.nHab, nCell);

            // Read in the criteria points as two Arrays, x and y axis
            for (int ncrit = 0; ncrit < m_model.HabitatModule.nHab; ncrit++)
            {      //  we loop over all criteria ncrit (normally 3 or 5 for 2D, will be 3 for 3D)
                HSCType criteria = m_model.HabitatModule.HabHSC[ncrit];

                if (criteria != null)
                {
                    // Channel criteria run without a Par, and their request uses ParameterId 0;
                    // every other criterion needs a Par.
                    if ((criteria.iParam != 1000) && (criteria.Par == null)) {
                        continue;
                    }
                    FieldData.FieldRequest fieldRequest = new FieldData.FieldRequest()
                    {
                        ParameterId = criteria.Par != null ? criteria.Par.ID : 0,
                        ClassOption = criteria.Class,
                        Vertical = FieldData.VerticalMode.FromLegacyLayerOption(criteria.Layer, FieldData.VerticalMode.DomainFor(criteria.Par))
                    };
                    FSSTS[ncrit] = new float[nCell];
                    int Idx = 0;

                    // Idx is passed by ref and shared by all cells of one criterion.
                    double[] HSCx = new double[criteria.HSC.Data.Count];
                    double[] HSCy = new double[criteria.HSC.Data.Count];

                    for (int i = 0; i < criteria.HSC.Data.Count; i++)
                    {
                        HSCx[i] = criteria.HSC.Data[i].X;
                        HSCy[i] = criteria.HSC.Data[i].Y;
                    }

                    if (criteria.iParam == 1000)  //chanel (need to make this an optional list)
                    {
                        for (int i = 0; i < nCell; i++)
                        {
                            // A null ChanelIdx, or a cell past its end, counts as fully
                            // suitable with a value of 1; ChanelIdx is indexed by grid cell.
                            int c = cellIdx == null ? i : cellIdx[i];
                            if (ChanelIdx != null && c < ChanelIdx.Length)
                            {
                                x = ChanelIdx[c];
                                if (!double.IsNaN(x))
                                {
                                    // A NaN channel index leaves the suitability at 0.
                                    FSSTS[ncrit][i] = (float)Interpolation2D.Interpolate_Array_S(x, HSCx, HSCy, criteria.HSC.Data.Count, ref Idx, true);
                                }
                            }
                            else
                            {
                                FSSTS[ncrit][i] = 1f;
                                x = 1d;
                            }
                            if (criteria.ShowValues || ncrit == 0)
                            {
                                SaveHsc = ncrit;
                                saveVal[i] = x;
                            }
                        }
                        continue;
                    }

                    //shear
                    if (criteria.iParam == 106)
                    {
                        var vel = criteria.Par.GetVerticallyAggregatedValues(time, timeIdx, fieldRequest, cellIdx);
                        for (int i = 0; i < nCell; i++)
                        {
                            x = 0;
                            for (int j = 0; j < criteria.HSC.Data.Count; j++)
                            {
                                Tbot = vel[0][cellIdx[i]];
                                x += (Tbot - Tsrf) * (double)criteria.HSC.Data[j].Y;
                                Tsrf = Tbot;
                            }
                            FSSTS[ncrit][i] = (float)(x / (double)Depth[i]);
                            if (criteria.ShowValues || ncrit == 0)
                            {
                                SaveHsc = ncrit;
                                saveVal[i] = FSSTS[ncrit][i];
                            }
                        }
                        continue;
                    }


                    if (criteria.Layer >= 0)
                    {    // layer specific criteria, including Phie based on ncrit      vMax <> vMin (range is good)
                        float[][] TFACT = null;

                        if (criteria.iParam != 0)   //not PHIE
                        {
                            TFACT = criteria.Par.GetVerticallyAggregatedValues(time, timeIdx, fieldRequest, cellIdx);
                        }
                        else
                        {
                            ArrayResize.Resize2D<float>(ref TFACT, 1, nCell);
                            for (int i = 0; i < nCell; i++)
                            {
                                // A depth at or below HOFF becomes NaN, so the interpolation below
                                // is skipped, the cell keeps suitability 0 and no value is saved.
                                TFACT[0][i] = Depth[i] > m_model.HOFF ? Depth[i] : float.NaN;    // if DEPTHB <= HMIN then contribution is false -9999 else contribution is true
                            }
                        }

                        for (int i = 0; i < nCell; i++)
                        {
                            x = TFACT[0][i];
                            if (!double.IsNaN(x))
                            {
                                FSSTS[ncrit][i] = (float)Interpolation2D.Interpolate_Array_S(x, HSCx, HSCy, criteria.HSC.Data.Count, ref Idx, true);

                                if (criteria.ShowValues || ncrit == 0)
                                {
                                    SaveHsc = ncrit;
                                    saveVal[i] = x;
                                }
                            }
                            if (criteria.Layer == 0)
                            {
                                thickness = 1f;
                            }
                            else
                            {
                                thickness = m_model.Grid.DZCK(cellIdx[i], criteria.Layer - 1, 1f);
                            }
                        }
                        continue;
                    }

                    // vertical sum =====================================================
                    if (criteria.Layer == -1)
                    {
                        float[][] TFACT = null;
                        TFACT = criteria.Par.GetLayeredValues(time, timeIdx, fieldRequest, cellIdx);

                        // Loop through each cell and add the values in each row.  Some rows start from row 1, so that needs to be considered
                        for (int i = 0; i < cellIdx.Length; i++)
                        {
                            Cell cell = m_model.Grid.Cells[cellIdx[i]];
                            // Same layer range as the binary method: from the larger of KMin and
                            // KL up to, but not including, KMax capped at KC.
                            int LL = criteria.KMin < cell.KL ? cell.KL : criteria.KMin;
                            int UL = criteria.KMax < cell.KL ? cell.KL : criteria.KMax;
                            UL = criteria.KMax > m_model.Grid.KC ? m_model.Grid.KC : criteria.KMax;
                            x = 0.0;
                            thickness = 0f;

                            // First get all the values in water column based on ranges
                            for (int k = LL; k < UL; k++)
                            {
                                thickness += m_model.Grid.DZCK(cellIdx[i], k, 1f);
                                // Once the sum is NaN, later layers are not added and the
                                // interpolation is skipped, so the cell keeps suitability 0.
                                if (!double.IsNaN(x))
                                    x += TFACT[i][k] * m_model.Grid.DZCK(cellIdx[i], k, 1f);
                            }

                            // Get the average based on weighted thickness
                            if (thickness > 0)
                                x /= thickness;

                            // Interpolate for HSC
                            if (!double.IsNaN(x))
                            {
                                FSSTS[ncrit][i] = (float)Interpolation2D.Interpolate_Array_S(x, HSCx, HSCy, criteria.HSC.Data.Count, ref Idx, true);

                                if (criteria.ShowValues || ncrit == 0)
                                {
                                    SaveHsc = ncrit;
                                    saveVal[i] = x;
                                }
                            }
                        }
                        continue;
                    }

                    // vertical average with threshold =====================================================
                    if (criteria.Layer == -2)
                    {
                        float[][] TFACT = null;
                        TFACT = criteria.Par.GetLayeredValues(time, timeIdx, fieldRequest, cellIdx);

                        // Loop through each cell and add the values in each row.  Some rows start from row 1, so that needs to be considered
                        for (int i = 0; i < cellIdx.Length; i++)
                        {
                            Cell cell = m_model.Grid.Cells[cellIdx[i]];
                            // Same layer range as the vertical sum above.
                            int LL = criteria.KMin < cell.KL ? cell.KL : criteria.KMin;
                            int UL = criteria.KMax < cell.KL ? cell.KL : criteria.KMax;
                            UL = criteria.KMax > m_model.Grid.KC ? m_model.Grid.KC : criteria.KMax;
                            x = 0.0;
                            thickness = 0f;
                            y = x;
                            saveVal[i] = 0.0;

                            for (int k = LL; k < UL; k++)
                            {    //  Run through layers
                                x = TFACT[i][k];
                                if (!double.IsNaN(x))
                                {
                                    y = (float)Interpolation2D.Interpolate_Array_S(TFACT[i][k], HSCx, HSCy, criteria.HSC.Data.Count, ref Idx, true);
                                    // Suitability is summed per layer, weighted by thickness, and
                                    // not divided by the total, unlike saveVal: 1.0 on 0.4 plus
                                    // 0.5 on 0.6 gives 0.7.
                                    FSSTS[ncrit][i] += ((float)y * m_model.Grid.DZCK(cellIdx[i], k, 1f));

                                    if (criteria.ShowValues || ncrit == 0)
                                    {
                                        SaveHsc = ncrit;
                                        saveVal[i] += x * m_model.Grid.DZCK(cellIdx[i], k, 1f);
                                    }
                                }
                                thickness += m_model.Grid.DZCK(cellIdx[i], k, 1f);
                            }
                            if (thickness > 0f)
                                saveVal[i] = saveVal[i] / thickness;
                            else
                                saveVal[i] = -999d;
                        }
                        continue;
                    }

                }
            } // ncrit

            return FSSTS;
        }

        /// <summary>
        ///
        /// Read in the criteria sections of the .hci file
        ///
        /// attributes of input file:
        ///      [Crit_#] where # is from 1 to 5
        ///     Desc = description of parameter
        ///     bValues = show the values of this criterion
        ///     iParam = UI param choice
        ///     iClass = class for parameter (ie salinity = 0; toxicA = 2; etc)
        ///     Layer = 0-KCM = layer number; -1 = Vertical sum; -2 = Vertical average
        ///     vMin = minimum value for parameter
        ///     vMax = maximum value for parameter
        ///     KMin = bottom layer for Vertical sum or average
        ///     KMax = top layer for Vertical sum or average
        ///
        /// </summary>
        /// <remarks>   </remarks>
        private bool ReadHabitatCriteria(IniFile fi)
        {
            //------------------------------------------------------------------------
            // Determine the number of habitats set.  Seek to a certain number.
            // If a habitat is missing, we can not use it and the number of habitats
            // will be reduced by that missing habitat
            //------------------------------------------------------------------------
            int numHabitats = 0;
            // Counting stops at the first Crit_n section without a Desc, so later sections are
            // ignored after a gap; at most five are read.
            for (int iHab = 0; iHab < 5; iHab++)
            {
                string HabCrit = string.Format("Crit_{0}", iHab + 1);
                string sDesc = fi.ReadString(HabCrit, "Desc", string.Empty);
                if (sDesc.Equals(string.Empty))
                {
                    break;
                }
                numHabitats++;
            }

            HabitatCriteria = new HabitatType[numHabitats];
            if (nHab > numHabitats) nHab = numHabitats;
            for (int iHab = 0; iHab < numHabitats; iHab++)
            {
                string HabCrit = string.Format("Crit_{0}", iHab + 1);
                // A criterion whose parameter is off stops the read; later entries stay null.
                if (!ReadHabitatCriteria(fi, HabCrit, iHab))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///
        /// Read one criteria section
        ///
        /// </summary>
        /// <remarks>   ClassWQ generalizes the WQ index numbers while keeping
        ///             the UI class the same so that it can be saved as the same
        ///             index within this .haf file.</remarks>
        private bool ReadHabitatCriteria(IniFile fi, string Section, int idx)
        {
            HabitatType criteria = new HabitatType {
                Desc = fi.ReadString(Section, "Desc", string.Empty),
                ShowValues = fi.ReadBoolean(Section, "bValues", false),
                iParam = fi.ReadInteger(Section, "iParam", 0)
            };
            // Only read in values of parameters that are on
            if (!CheckParameter(criteria.iParam))
                return false;
            // These keys are read only after the parameter check, so an off parameter leaves
            // HabitatCriteria[idx] null.
            criteria.Class = fi.ReadInteger(Section, "iClass", 0);
            criteria.KMin = fi.ReadInteger(Section, "KMin", 0);
            criteria.KMax = fi.ReadInteger(Section, "KMax", 0);
            // Missing limits default to 0.
            criteria.vMin = fi.ReadDouble(Section, "vMin", 0.0);
            criteria.vMax = fi.ReadDouble(Section, "vMax", 0.0);
            criteria.Layer = fi.ReadInteger(Section, "Layer", 0);

            HabitatCriteria[idx] = criteria;
            UpdateParam(criteria);
            return true;
        }

        private void ReadTVSQ(IniFile fi, string Section)
        {
            // Missing T or Q keys read as 0.
            int TQ_Count = fi.ReadInteger(Section, "nPoints", 0);
            // initialize time series
            TVSQ = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);
            // read and populate points in time series
            for (int j = 0; j < TQ_Count; j++)
            {
                string keyT = string.Format("T_{0}", j + 1);
                double T = fi.ReadDouble(Section, keyT, 0);
                string keyQ = string.Format("Q_{0}", j + 1);
                double Q = fi.ReadDouble(Section, keyQ, 0.0);
                // populate series
                TVSQ.AddPoint(T, Q);
            }
        }

        /// <summary>
        ///
        /// Format the curve points as "x,y" pairs separated by semicolons
        ///
        /// </summary>
        public string Curve(TimeSeriesData HSC)
        {
            // A null curve gives an empty string, and so does a curve with no points.
            if (HSC == null)
                return string.Empty;

            string result = string.Empty;
            if (HSC.Data.Count > 1)
            {
                // Every point but the last gets a trailing ";": (0, 0) and (1.5, 1) give
                // "0.00,0.00;1.50,1.00".
                for (int t = 0; t < HSC.Data.Count - 1; t++)
                {
                    string vTime = $"{HSC.Data[t].X:F2},{HSC.Data[t].Y:F2}";
                    result += vTime + ";";
                }
                result += $"{HSC.Data[HSC.Data.Count - 1].X:F2},{HSC.Data[HSC.Data.Count - 1].Y:F2}";
            }
            else if (HSC.Data.Count == 1)
            {
                result = $"{HSC.Data[0].X:F2},{HSC.Data[0].Y:F2}";
            }

            return result;
        }

        public void WriteHabitatSCriteria(StreamWriter fo)
        {
            string section = string.Empty;
            for (int iHab = 0; iHab < HabHSC.Length; iHab++)
            {
                HSCType criteria = HabHSC[iHab];

                section = string.Format("Crit_{0}", iHab + 1);
                fo.WriteLine("[{0}]", section);
                fo.WriteLine("Desc={0}", criteria.Desc);
                fo.WriteLine("bValues={0}", criteria.ShowValues);
                fo.WriteLine("iParam={0}", criteria.iParam);
                fo.WriteLine("iClass={0}", criteria.ClassWQ == -1 ? criteria.Class : criteria.ClassWQ); // WQ UI uses iClass, and there is limited HCL options in what values are selected so the ClassWQ is saved when this attribute is used.
                fo.WriteLine("KMin={0}", criteria.KMin);
                fo.WriteLine("KMax={0}", criteria.KMax);
                fo.WriteLine("Layer={0}", criteria.Layer);
                // nPoints matches the HSC_X_n and HSC_Y_n keys below, numbered from 1 as
                // ReadHabitatSCriteria expects.
                fo.WriteLine("nPoints={0}", criteria.HSC.Data.Count);

                for (int j = 0; j < criteria.HSC.Data.Count; j++)
                {
                    fo.WriteLine("HSC_X_{0}={1}", j + 1, criteria.HSC.Data[j].X);
                    fo.WriteLine("HSC_Y_{0}={1}", j + 1, criteria.HSC.Data[j].Y);
                }
            }

            section = "Habitat";
            fo.WriteLine("[{0}]", section);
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

            section = "TVSQ";
            fo.WriteLine("[{0}]", section);
            // With no TVSQ only the header is written; ReadTVSQ then finds no nPoints and reads
            // zero points.
            if (TVSQ != null)
            {
                fo.WriteLine("nPoints={0}", TVSQ.Data.Count);
                for (int j = 0; j < TVSQ.Data.Count; j++)
                {
                    fo.WriteLine("T_{0}={1}", j + 1, TVSQ.Data[j].X);
                    fo.WriteLine("Q_{0}={1}", j + 1, TVSQ.Data[j].Y);
                }
            }
        }

        public void WriteHabitatCriteria(StreamWriter fo)
        {
            string section = string.Empty;
            for (int iHab = 0; iHab < HabitatCriteria.Length; iHab++)
            {
                HabitatType criteria = HabitatCriteria[iHab];
                
                section = string.Format("Crit_{0}", iHab + 1);
                fo.WriteLine("[{0}]", section);
                fo.WriteLine("Desc={0}", criteria.Desc);
                fo.WriteLine("bValues={0}", criteria.ShowValues);
                fo.WriteLine("iParam={0}", criteria.iParam);
                fo.WriteLine("iClass={0}", criteria.ClassWQ == -1 ? criteria.Class : criteria.ClassWQ); // WQ UI uses iClass, and there is limited HCL options in what values are selected so the ClassWQ is saved when this attribute is used.
                fo.WriteLine("KMin={0}", criteria.KMin);
                fo.WriteLine("KMax={0}", criteria.KMax);
                fo.WriteLine("Layer={0}", criteria.Layer);
                fo.WriteLine("vMin={0}", criteria.vMin);
                fo.WriteLine("VMax={0}", criteria.vMax);
            }

            section = "Habitat";
            fo.WriteLine("[{0}]", section);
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
