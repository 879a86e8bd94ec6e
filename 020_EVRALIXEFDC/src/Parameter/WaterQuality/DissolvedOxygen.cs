/*
 * Serves dissolved oxygen in one of three forms chosen by DOOpt: concentration in mg/L, percent of
 * saturation, or percent anoxic volume below DOCutOff. ApplyRequest copies DOOpt and DOCutOff from
 * the request, so it must run before GetValues or GetValuesHF for the chosen form to apply.
 * Saturation uses O2_Sat, which passes the module's formulation, elevation adjustment and
 * elevation offset to DoSaturation.Compute. Per-layer temperature and salinity come from water
 * column output when available, otherwise from the modules' initial conditions. GetValues also
 * swaps m_units to match the chosen form, so display units follow the last call.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter.WaterQuality;

// ReSharper disable CommentTypo
// ReSharper disable once CheckNamespace

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class DissolvedOxygen : WaterQuality
    {
        // ReSharper disable once InconsistentNaming
        public int DOOpt;
        /// <summary>
        /// DOOpt selects the output form (0 concentration, 1 saturation percent, 2 anoxic volume
        /// percent), and DOCutOff is the concentration at or below which a layer counts as anoxic;
        /// ApplyRequest sets both.
        /// </summary>
        public float DOCutOff;

        public DissolvedOxygen(Model model) : base(model, Parameters.LDO)
        {
            Name = "Dissolved Oxygen";
            Desc = "Dissolved Oxygen (DOX)";
            Abbr = "DOX";
            m_editable = true;
            m_NC = 1;
            m_units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
        }

        /// <summary>
        /// Converts the module's IDOSFRM and IDOSELE integers to the DoSaturation enums and passes
        /// DOELEV as the elevation offset.
        /// </summary>
        public double O2_Sat(float Temp, float Salt, float Elev)
        {
            var wqmodule = m_model.WQModule;
            var formulation = (DoSaturation.Formulation)wqmodule.IDOSFRM;
            var adjustment = (DoSaturation.ElevationAdjustment)wqmodule.IDOSELE;
            return DoSaturation.Compute(Temp, Salt, Elev, formulation, adjustment, wqmodule.DOELEV);
        }

        /// <summary>
        /// when were in the WC output period, water column is read.
        /// read the ini data to avoid prompt to open output wc file.
        /// </summary>
        /// <param name="wcTemp"></param>
        /// <param name="L"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        // ReSharper disable once InconsistentNaming
        private float GetTemperature(float[]? wcTemp, int L, int k)
        {
            // Uses the water column value when one was read; otherwise it takes the spatial
            // initial condition when TransportOption is 1, or the constant initial temperature.
            if (wcTemp != null)
            {
                return wcTemp[k];
            }
            else if (m_model.TempModule.ControlData.TransportOption == 1)
            {
                return m_model.TempModule.IC[0][L][k];
            }
            else
            {
                return m_model.TempModule.ControlData.InitialConditions.IcConstant;
            }
        }
        /// <summary>
        /// when were in the WC output period, water column is read.
        /// read the ini data to avoid prompt to open output wc file.
        /// </summary>
        /// <param name="wcSalt"></param>
        /// <param name="L"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        // ReSharper disable once InconsistentNaming
        private float GetSalinity(float[]? wcSalt, int L, int k)
        {
            // Salinity is 0 when salinity is off; otherwise the water column, then the spatial
            // initial condition when TransportOption is 1 and IC exists, then the constant.
            if (!m_model.IsSalinityOn)
                return 0.0f;
            else if (wcSalt != null)
            {
                return wcSalt[k];
            }
            else if (m_model.SaltModule.ControlData.TransportOption == 1 && m_model.SaltModule.IC != null)
            {
                return m_model.SaltModule.IC[0][L][k];
            }
            else
            {
                return m_model.SaltModule.ControlData.InitialConditions.IcConstant;
            }
        }

        public override float[][][] GetValues(double time, int timeIdx, int[]? cellList = null)
        {
            // return the correct number of cells if requested subset
            int nC = cellList == null ? m_model.Grid.LC : cellList.Length;
            float[][][]? testval = null;
            ArrayResize.Resize3D(ref testval, 1, nC, m_NK);
            float[][][]? values = null;
            ArrayResize.Resize3D(ref values, 1, nC, m_NK);


            timeIdx = GetTimeIdx(time, timeIdx);
            // Step 0 and below use initial conditions instead of reading the output file.
            if (timeIdx > 0)
            {
                testval = m_out!.ReadData(ID, timeIdx, cellList);
            }
            else
            {
                testval = GetIC(cellList);
            }

            // A missing read returns null whatever DOOpt is.
            if (testval == null)
                return null;


            if (DOOpt == 0)
            {
                // Concentration mode returns the raw read unchanged and resets the units to mg/L.
                m_units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
                return testval;
            }
            else if (DOOpt == 2)
            {
                m_units = new Units[] { new UnitPercent(), new UnitPercent() };
                for (var c = 0; c < nC; c++)
                {
                    var cellanx = 0.0f;
                    var lc = cellList == null ? c : cellList[c];
                    for (var k = m_model.Grid.Cells[lc].KL - 1; k < m_NK; k++)
                    {
                        // Sums Grid.DZCK over the cell's active layers whose DO is at or below
                        // DOCutOff.
                        if (testval[0][c][k] <= DOCutOff)
                            cellanx += m_model.Grid.DZCK(lc, k);
                    }
                    // percent specific to cell layering
                    for (var k = m_model.Grid.Cells[lc].KL - 1; k < m_NK; k++)
                    {
                        // Every active layer receives the same cell total times 100: three layers
                        // with DZCK 0.1 each at or below the cutoff give 30.
                        values[0][c][k] = cellanx * 100;
                    }
                }
            }
            else if (DOOpt == 1)
            {
                m_units = new Units[] { new UnitPercent(), new UnitPercent() };

                // The surface elevation passed to O2_Sat is water depth plus bottom elevation for
                // the cell.
                var wdelv = m_model.Results.GetWaterDepth(time, timeIdx, cellList);
                var bot = m_model.Results.GetBottomElevation(time, timeIdx, cellList);
                float[][][]? ts = null;
                float[][][]? ss = null;
                // Temperature and salinity columns are read only when water column output is
                // ready; otherwise GetTemperature and GetSalinity fall back to initial conditions.
                if (m_model.Results.IsOutputWCReady)
                {
                    if (m_model.IsTemperatureOn)
                    {
                        ts = (m_model.Results.ReadWaterColumn(Parameters.TW, timeIdx, cellList));
                    }
                    if (m_model.IsSalinityOn)
                    {
                        ss = (m_model.Results.ReadWaterColumn(Parameters.SAL, timeIdx, cellList));
                    }
                }

                for (var c = 0; c < nC; c++)
                {
                    var lc = cellList == null ? c : cellList[c];
                    // ReSharper disable once InconsistentNaming
                    var elms = wdelv[c] + bot[c];
                    var tscell = ts?[0]?[c];
                    var sscell = ss?[0]?[c];
                    for (var k = m_model.Grid.Cells[lc].KL - 1; k < m_NK; k++)
                    {
                        var val = O2_Sat(GetTemperature(tscell, lc, k), GetSalinity(sscell, lc, k), elms);
                        // Example: DO 7 mg/L with saturation 9.08 gives 77.1; a saturation of 0,
                        // which Compute returns for out-of-range temperatures, gives NaN.
                        values[0][c][k] = val > 0 ? (float)(testval[0][c][k] / val * 100) : float.NaN;
                    }
                }
            }
            return values;
        }

        public override float[][]? GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell? cell = null)
        {
            float[][]? rt = null;
            // Starts from the base high-frequency values for the single cell and transforms them
            // in place for DOOpt 1 or 2; DOOpt 0 returns them as read, without changing m_units.
            rt = base.GetValuesHF(time, timeIdx, isub, nPts, iPt, outputHF, cell);
            var hydHF = m_model.Results.OutputHFHYDs[isub];
            var wcHF = m_model.Results.OutputHFWCs[isub];

            if (rt == null)
                return null;

            // Same anoxic sum as GetValues, but for one cell; cell.ID − 1 is its zero-based grid
            // index.
            if (DOOpt == 2)
            {
                var cellanx = 0.0f;
                for (var k = cell.KL - 1; k < m_NK; k++)
                {
                    if (rt[0][k] <= DOCutOff)
                        cellanx += m_model.Grid.DZCK(cell.ID - 1, k);
                }
                for (var k = cell.KL - 1; k < m_NK; k++)
                {
                    rt[0][k] = cellanx * 100;
                }
            }
            else if (DOOpt == 1)
            {
                // Depth and bottom elevation come from the high-frequency hydrodynamic output for
                // this subset and point.
                var wdelv = m_model.Results.GetWaterDepthHF(time, timeIdx, isub, nPts, iPt, hydHF, cell);
                var bot = m_model.Results.GetBottomElevatioHF(time, timeIdx, isub, nPts, iPt, hydHF, cell);
                float[][]? ts = null;
                float[][]? ss = null;
                if (m_model.IsTemperatureOn)
                {
                    // Temperature and salinity are fetched through their own parameters from the
                    // high-frequency water column output, if those modules are on.
                    var temp = (Temperature)m_model.GetParameter(Parameters.TW);
                    ts = (temp.GetValuesHF(time, timeIdx, isub, nPts, iPt, wcHF, cell));
                }
                if (m_model.IsSalinityOn)
                {
                    var sal = (Salinity)m_model.GetParameter(Parameters.SAL);
                    ss = (sal.GetValuesHF(time, timeIdx, isub, nPts, iPt, wcHF, cell));
                }

                // ReSharper disable once InconsistentNaming
                var l = cell.ID - 1;
                var elms = wdelv + bot;
                var tscell = ts == null ? null : ts[0];
                var sscell = ss == null ? null : ss[0];
                for (var k = cell.KL - 1; k < m_NK; k++)
                {
                    var val = O2_Sat(GetTemperature(tscell, l, k), GetSalinity(sscell, l, k), elms);
                    // Converts to percent saturation as in GetValues, writing NaN where saturation
                    // is not positive.
                    rt[0][k] = val > 0 ? (float)(rt[0][k] / val * 100) : float.NaN;
                }
            }
            return rt;
        }

        protected internal override FieldRequest ApplyRequest(FieldRequest request)
        {
            var rt = base.ApplyRequest(request);
            // Copies WQOption and DOCutoff into the fields that GetValues and GetValuesHF branch
            // on.
            DOOpt = request.WQOption;
            DOCutOff = request.DOCutoff;
            return rt;
        }

        public override FieldDescription Describe(FieldRequest request)
        {
            // Units text follows DisplayUnits, which reflects the m_units last set by GetValues.
            return base.Describe(request) with { Units = DisplayUnits?.Abbr ?? "" };

        }
        public override FieldDescription Describe3D(FieldRequest request)
        {
            // The 3D description passes the DO option and cutoff so its label matches the selected
            // form.
            return DescribeWQ(request.LegacyLayerOption(), request.LegacyLevel(), request.WQOption, request.DOCutoff, true) with { Units = DisplayUnits?.Abbr ?? "" };
        }


        public static string GetDoOpt(int DOOpt, float DOCutOff, out Units[] units)
        {
            var saturat = "Dissolved Oxygen";
            units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
            // Returns the label and units for an option without touching instance state: 0 or an
            // unlisted option gives mg/L, 1 gives saturation percent, and 2 with cutoff 2 gives
            // "Anoxic Volume(%), Do Cutoff: 2 (mg/L)".
            if (DOOpt != 0)
            {
                if (DOOpt == 1)
                {
                    units = new Units[] { new UnitPercent(), new UnitPercent() };
                    saturat = "DO Saturation (%)";
                }
                else if (DOOpt == 2)
                {
                    units = new Units[] { new UnitPercent(), new UnitPercent() };
                    saturat = $"Anoxic Volume(%), Do Cutoff: {DOCutOff} (mg/L)";
                }
            }
            return saturat;
        }
    }
}
