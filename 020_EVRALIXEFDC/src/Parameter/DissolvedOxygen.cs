using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    ///<summary>
    /// Dissolved Oxygen
    /// </summary>
    public class DissolvedOxygen : WaterQuality
    {
        /// <summary>
        /// DO option: 0 - DO, 1 - DOSat, 2-AnoxicVol
        /// </summary>
        public int DOOpt;
        /// <summary>
        /// DO CUT OFF VALUE if DO option = 2 - Anoxic Vol (mg/L)
        /// </summary>
        public float DOCutOff;

        /// <summary>
        /// Initializer of the DO class
        /// </summary>
        /// <param name="model">The EFDC model that this layer is associated with</param>
        public DissolvedOxygen(Model model) : base(model, Parameters.WQ_DOX)
        {
            Name = "Dissolved Oxygen"; Desc = "Dissolved Oxygen (DOX)"; Abbr = "DOX";
            // Marked editable, unlike the biota temperature-effect layers.
            m_editable = true;
            m_NC = 1;
            m_units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
        }

        /// <summary>
        /// Calculate Oxygen saturation
        /// </summary>
        /// <param name="Temp">Temperature in degree Celsius (oC)</param>
        /// <param name="Salt">Salinity measured in Part per Thousand (ppt)</param>
        /// <param name="Elev">Water surface elevation.  Negative values are below sea level, positive values are above sea level</param>
        /// <returns>Saturated DO concentration (mg/L)</returns>
        public double O2_Sat(float Temp, float Salt, float Elev)
        {
            // The formulation, elevation adjustment and elevation offset all come from the
            // water-quality module settings.
            WaterQualityModule wqModule = m_model.WQModule;
            return DoSaturation.Compute(
                Temp,
                Salt,
                Elev,
                (DoSaturation.Formulation)wqModule.IDOSFRM,
                (DoSaturation.ElevationAdjustment)wqModule.IDOSELE,
                wqModule.DOELEV);
        }

        private float GetTemperature(float[] wcTemp, int L, int k)
        {
            // The order of sources is: water-column output, then the initial-condition field when
            // ISTOPT[2] is 1, then the constant TEMO.
            if (wcTemp != null)
                return wcTemp[k];
            if (m_model.ISTOPT[2] == 1)
                return m_model.TempModule.IC[0][L][k];
            return (float)m_model.TEMO;
        }

        private float GetSalinity(float[] wcSalt, int L, int k)
        {
            // With salinity off, the value is always 0 and no salt correction is applied.
            if (!m_model.IsSalinityOn)
                return 0;
            if (wcSalt != null)
                return wcSalt[k];
            if (m_model.ISTOPT[1] > 0)
            {
                // If the initial-condition field is absent, the value falls back to 0 instead of
                // throwing.
                if (m_model.SaltModule?.IC != null)
                    return m_model.SaltModule.IC[0][L][k];
            }
            return 0;
        }

        /// <summary>
        /// Return a portion of values corresponding to the grid cells of a model 
        /// </summary>
        /// <param name="time">Simulation time in seconds (time since the model start time)</param>
        /// <param name="timeIdx">Time index in a time series </param>
        /// <param name="cellList">A list of inner cell indices</param>
        /// <returns>null if some properties are uninitialized, otherwise returns values the size of [1][cellList.Length][m_NK]</returns>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            int maxcell = cellList == null ? m_model.Grid.LC : cellList.Length;

            float[][][] values = null, DOs = null;
            // DOs is preallocated and returned for options 1 and 2. Cells and layers that are
            // never written stay at their default.
            ArrayResize.Resize3D(ref values, 1, maxcell, m_NK);
            ArrayResize.Resize3D(ref DOs, 1, maxcell, m_NK);

            timeIdx = GetTimeIdx(time, timeIdx);

            // Index 0 reads the initial conditions instead of the output file.
            if (timeIdx > 0)
            {
                values = m_out.ReadData(ID, timeIdx, cellList);

            }
            else
                values = GetIC(cellList);

            if (values == null)
                return null;

            // Option 0 returns raw mg/L and resets the units, because an earlier call may have
            // left them set to percent.
            if (DOOpt == 0)
            {
                m_units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
                return values;
            }

            else if (DOOpt == 2)
            {
                m_units = new Units[] { new UnitPercent(), new UnitPercent() };
                for (int i = 0; i < maxcell; i++)
                {
                    float tvalue = 0;
                    int c = cellList == null ? i : cellList[i];
                    for (int j = m_model.Grid.Cells[c].KL - 1; j < m_NK; j++)
                    {
                        // Adds up the thickness fractions of the layers at or below the cutoff.
                        // For example, 3 of 10 equal layers gives 0.3, shown as 30 percent.
                        if (values[0][i][j] <= DOCutOff)
                        {
                            tvalue += m_model.Grid.DZCK(c, j);
                        }
                    }

                    for (int j = m_model.Grid.Cells[c].KL - 1; j < m_NK; j++)
                    {
                        // The same anoxic percentage is written to every active layer so that any
                        // layer choice shows it.
                        DOs[0][i][j] = tvalue * 100;
                    }
                }
            }

            else if (DOOpt == 1)
            {
                m_units = new Units[] { new UnitPercent(), new UnitPercent() };
                float[] WaterDepths = m_model.Results.GetWaterDepth(time, timeIdx, cellList);
                float[] bottomElevs = m_model.Results.GetBottomElevation(time, timeIdx, cellList);

                float[][][] tempZ = null, saltZ = null;
                if (m_model.Results.IsOutputWCReady)
                {
                    if (m_model.IsTemperatureOn)
                        tempZ = m_model.Results.ReadWaterColumn(Parameters.Temperature, timeIdx, cellList);

                    if (m_model.IsSalinityOn)
                        saltZ = m_model.Results.ReadWaterColumn(Parameters.Salinity, timeIdx, cellList);
                }

                for (int i = 0; i < maxcell; i++)
                {
                    int c = cellList == null ? i : cellList[i];

                    // The surface elevation is depth plus bottom elevation. This feeds the
                    // saturation elevation factor.
                    float Elev = WaterDepths[i] + bottomElevs[i];

                    float[] wcTemperature = tempZ == null || tempZ[0] == null ? null : tempZ[0][i];
                    float[] wcSalinity = saltZ == null || saltZ[0] == null ? null : saltZ[0][i];

                    for (int k = m_model.Grid.Cells[c].KL - 1; k < m_NK; k++)
                    {
                        // Temperature and salinity fall back per cell to initial conditions or
                        // constants when the water-column output is absent.
                        double DOSat = O2_Sat(GetTemperature(wcTemperature, c, k), GetSalinity(wcSalinity, c, k), Elev);
                        // For example, 7 mg/L against a saturation of 8.75 gives 80 percent.
                        // Saturation at or below 0 marks an out-of-range temperature and gives
                        // NaN.
                        DOs[0][i][k] = DOSat > 0 ? (float)(values[0][i][k] / DOSat * 100f) : float.NaN;
                    }
                }
            }
            // Any option other than 0, 1 or 2 returns the untouched preallocated array.
            return DOs;
        }

        /// <summary>
        /// Llook-up table H&F values for a given cell  
        /// </summary>
        /// <param name="time">Simulation time in seconds (time since the model start time).  If it is -1 then timeIdx needs to be provided.</param>
        /// <param name="timeIdx">Zero-based time index in a time series.  If it is -1 the time needs to be provided</param>
        /// <param name="isub">ID of the subdomain of a given cell</param>
        /// <param name="nPts">Number of distinct values in 'WDs,' 'WDDs,' 'MWDPPs,' 'WDMPs,' 'WDMs,' 'WPP2s,' 'WPPs,' 'WIPs' </param>
        /// <param name="iPt">Column index in the H and F table</param>
        /// <param name="outputHF">Reference to an OutputHF object (inside this method: outputHF.hasSubdomain is checked)</param>
        /// <param name="cell">Reference to a Cell</param>
        /// <returns>null if some properties are uninitialized, otherwise returns values the size of [1][KC] or more if outputHF.HasDimOLDVER</returns>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            float[][] values = null;
            // DOOpt must already be set by a build call, so the conversion matches the requested
            // option.
            values = base.GetValuesHF(time, timeIdx, isub, nPts, iPt, outputHF, cell);
            var iof_tmp = m_model.Results.OutputHFHYDs[isub];
            var iof_tmp1 = m_model.Results.OutputHFWCs[isub];

            if (values == null)
                return null;

            // Option 0 returns the base values unchanged, in mg/L.
            if (DOOpt != 0)
            {
                if (DOOpt == 2)
                {
                    float tvalue = 0;
                    for (int j = cell.KL - 1; j < m_NK; j++)
                    {
                        if (values[0][j] <= DOCutOff)
                        {
                            // The grid functions take zero-based cell indices, while cell.ID is
                            // one-based.
                            tvalue += m_model.Grid.DZCK(cell.ID - 1, j);
                        }
                    }

                    for (int j = cell.KL - 1; j < m_NK; j++)
                    {
                        // The result overwrites the DO values in place, so the raw concentrations
                        // are no longer available after this.
                        values[0][j] = tvalue * 100;
                    }
                }
                else if (DOOpt == 1)
                {
                    float TotalDepth = m_model.Results.GetWaterDepthHF(time, timeIdx, isub, nPts, iPt, iof_tmp, cell);
                    float bottomElevs = m_model.Results.GetBottomElevatioHF(time, timeIdx, isub, nPts, iPt, iof_tmp, cell);

                    float[][] tempZ = null, saltZ = null;
                    int cidx;
                    float Elev;
                    float[] temperatures, salinities;
                    
                    if (m_model.IsTemperatureOn)
                    {
                        Temperature Temp_layer = (Temperature)m_model.GetParameter(Parameters.Temperature);
                        tempZ = Temp_layer.GetValuesHF(time, timeIdx, isub, nPts, iPt, iof_tmp1, cell);
                    }

                    if (m_model.IsSalinityOn)
                    {
                        Salinity Salt_layer = (Salinity)m_model.GetParameter(Parameters.Salinity);
                        saltZ = Salt_layer.GetValuesHF(time, timeIdx, isub, nPts, iPt, iof_tmp1, cell);
                    }

                    cidx = cell.ID - 1;

                    Elev = TotalDepth + bottomElevs;

                    // Only the first row of each profile is used. A null profile falls back inside
                    // GetTemperature or GetSalinity.
                    temperatures = tempZ != null ? tempZ[0] : null;
                    salinities = saltZ != null ? saltZ[0] : null;

                    for (int k = cell.KL - 1; k < m_NK; k++)
                    {
                        double DOSat = O2_Sat(GetTemperature(temperatures, cidx, k), GetSalinity(salinities, cidx, k), Elev);

                        // A non-positive saturation is marked NaN instead of being divided by.
                        values[0][k] = DOSat > 0 ? (float)(values[0][k] / DOSat * 100f) : float.NaN;
                    }
                }

            }

            return values;
        }
        /// <summary>
        /// Build a 2D Horizontal layer for this parameter for a given model.
        /// This method also checks whether the layer option is given or not.
        /// </summary>
        /// <param name="layer">The layer to be built on sur et simple for other parameters</param>
        /// <param name="time">Simulation time in seconds (time since the model start time) </param>
        /// <param name="timeIdx">Time index in a time series (-1 for using the given time to compute the time index)</param>
        /// <param name="lyrOpts">A layer option for 2D Horizontal layers (WQOption, DOCutoff</param>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            // The option and cutoff are stored before the base build, because GetValues reads
            // these fields while the layer is built.
            DOOpt = lyrOpts.WQOption;

            DOCutOff = lyrOpts.DOCutoff;
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);

            // Applied after the build so the layer records the DO option and cutoff. The final
            // false is passed as given.
            UpdateLayer2DH(lyrOpts.LayerOption, lyrOpts.Level, lyrOpts.WQOption, lyrOpts.DOCutoff, ref layer, false);
        }

        /// <summary>
        /// Build a 3D layer for this parameter for a given model. This method overrides its based class
        /// </summary>
        /// <param name="viewer">An EVRALIX.Common.OpenGL's instance of the View3D for the EFDC_Viewer's form (not an instance of the OpenTK GLControl)</param>
        /// <param name="layer">An EFDC_Layer object for this method</param>
        /// <param name="time">Simulation time in seconds (time since the model start time)</param>
        /// <param name="timeIdx">Time index in a time series</param>
        /// <param name="lyrOpts">A layer option for 3D layers</param>
        /// <param name="cellList">Cell list in the inner cell indices</param>
        public override void BuildLayer3D(View3D viewer, ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellList = null)
        {
            // Set before the base 3D build for the same reason as the 2D build.
            DOOpt = lyrOpts.WQOption;

            DOCutOff = lyrOpts.DOCutoff;
            base.BuildLayer3D(viewer, ref layer, time, timeIdx, lyrOpts, cellList);

            // Same update as the 2D build, with the final flag true on the 3D path.
            UpdateLayer2DH(lyrOpts.LayerOption, lyrOpts.Level, lyrOpts.WQOption, lyrOpts.DOCutoff, ref layer, true);
        }

        /// <summary>
        /// Return the DO Option String
        /// </summary>
        /// <param name="DOOpt">DO Option index: 0 - DO in mg/l, 1 - DO Sat (%), 2 - Anoxic Vol</param>
        /// <param name="DOCutOff">DO cutoff value in mg/l if DO Option = 2</param>
        /// <param name="units">OUT parameter: two units</param>
        /// <returns>A DO Option string (e.g., Dissolved Oxygen, DO Saturation (%), or Anoxic Volume)</returns>
        public static string GetDoOpt(int DOOpt, float DOCutOff, out Units[] units)
        {
            string Lname = "Dissolved Oxygen";
            units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
            // Options outside 0 to 2 keep the mg/L units and the plain name.
            if (DOOpt != 0)
            {
                if (DOOpt == 1)
                {
                    units = new Units[] { new UnitPercent(), new UnitPercent() };
                    Lname = "DO Saturation (%)";
                }
                else if (DOOpt == 2)
                {
                    units = new Units[] { new UnitPercent(), new UnitPercent() };
                    // The cutoff appears in the name so that layers with different cutoffs can be
                    // told apart.
                    Lname = $"Anoxic Volume(%), Do Cutoff: {DOCutOff} (mg/L)";
                }
            }
            return Lname;
        }
    }
}
