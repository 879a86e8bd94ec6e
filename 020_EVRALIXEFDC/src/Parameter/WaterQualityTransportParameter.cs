/*
 * Builds the water-quality parameters that the model displays. The simple classes only attach a
 * Parameters constant and labels to a stored species. Three derived classes compute their value by
 * adding stored species cell by cell and layer by layer. Their GetValues methods turn the time
 * into a record index with GetTimeIdx and read each component from m_out, or from initial
 * conditions through GetWQIC when the index is zero or below. They then add the components from
 * each cell's KL-1 layer up to m_NK. The GetValuesHF methods do the same for one cell through a
 * high-frequency Output reader, and Total Kjeldahl nitrogen uses a different set of components
 * depending on IsVer103.
 */
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter {
    /// <summary>
    /// The classes from here through FecalColiform share one pattern: the constructor passes a
    /// Parameters constant to the WaterQuality base, sets Name, Desc and Abbr, marks the parameter
    /// editable and sets m_NC to 1. None of them overrides a values method, so reading is left to
    /// the inherited WaterQuality code.
    /// </summary>
    public class RefPartOrgNitrogen : WaterQuality {
        /// <summary>
        /// WQ_RON is also one of the components that TotalKjeldahlNitrogen adds up in both of its
        /// component sets.
        /// </summary>
        public RefPartOrgNitrogen(Model model) : base(model, Parameters.WQ_RON) {
            Name = "Refractory Particulate Organic Nitrogen";
            Desc = "Refractory Particulate Organic Nitrogen (RPON)";
            Abbr = "RPON";
            m_editable = true;
            m_NC = 1;
        }
    }

    public class LabPartOrgNitrogen : WaterQuality {
        /// <summary>
        /// WQ_LON is a component of both Total Kjeldahl nitrogen sums, with RON, DON and NHX.
        /// </summary>
        public LabPartOrgNitrogen(Model model) : base(model, Parameters.WQ_LON) {
            Name = "Labile Particulate Organic Nitrogen";
            Desc = "Labile Particulate Organic Nitrogen (LPON)";
            Abbr = "LPON";
            m_editable = true;
            m_NC = 1;
        }
    }

    public class ParticulateSilica : WaterQuality {
        /// <summary>
        /// This species is registered under WQ_SUU while its abbreviation is SiP, so trace it by
        /// the constant rather than by the label.
        /// </summary>
        public ParticulateSilica(Model model) : base(model, Parameters.WQ_SUU) {
            Name = "Particulate Silica";
            Desc = "Particulate Biogenic Silica (SiP)";
            Abbr = "SiP";
            m_editable = true;
            m_NC = 1;
        }
    }

    public class DissolvedOrganicCarbon : WaterQuality {
        /// <summary>
        /// Stored species registered under WQ_DOC; none of the derived sums in this file reads it.
        /// </summary>
        public DissolvedOrganicCarbon(Model model) : base(model, Parameters.WQ_DOC) {
            Name = "Dissolved Organic Carbon";
            Desc = "Dissolved Organic Carbon (DOC)";
            Abbr = "DOC";
            m_editable = true;
            m_NC = 1;
        }
    }

    public class RefPartOrgPhosphorus : WaterQuality {
        /// <summary>
        /// Stored under WQ_ROP; none of the derived phosphorus sums in this file includes it.
        /// </summary>
        public RefPartOrgPhosphorus(Model model) : base(model, Parameters.WQ_ROP) {
            Name = "Refractory Particulate Organic Phosphorus";
            Desc = "Refractory Particulate Organic Phosphorus (RPOP)";
            Abbr = "RPOP";
            m_editable = true;
            m_NC = 1;
        }
    }

    public class LabPartOrgPhosphorus : WaterQuality {
        public LabPartOrgPhosphorus(Model model) : base(model, Parameters.WQ_LOP) {
            Name = "Labile Particulate Organic Phosphorus";
            Desc = "Labile Particulate Organic Phosphorus (LPOP)";
            Abbr = "LPOP";
            m_editable = true;
            m_NC = 1;
        }
    }

    public class DissolvedOrganicPhosphorus : WaterQuality {
        /// <summary>
        /// WQ_DOP is the first of the two components that TotalDissolvedPhosphorus adds.
        /// </summary>
        public DissolvedOrganicPhosphorus(Model model) : base(model, Parameters.WQ_DOP) {
            Name = "Dissolved Organic Phosphorus";
            Desc = "Dissolved Organic Phosphorus (DOP)";
            Abbr = "DOP";
            m_editable = true;
            m_NC = 1;
        }
    }

    public class Phosphate : WaterQuality {
        /// <summary>
        /// Registered under WQ_P4D, which TotalDissolvedPhosphorus adds to WQ_DOP; the Abbr matches
        /// the constant name rather than the PO4 shown in Desc.
        /// </summary>
        public Phosphate(Model model) : base(model, Parameters.WQ_P4D) {
            Name = "Total Phosphate";
            Desc = "Total Phosphate (PO4)";
            Abbr = "P4D";
            m_editable = true;
            m_NC = 1;
        }
    }

    public class DissolvedOrganicNitrogen : WaterQuality {
        /// <summary>
        /// WQ_DON is added, unscaled, into both Total Kjeldahl nitrogen sums.
        /// </summary>
        public DissolvedOrganicNitrogen(Model model) : base(model, Parameters.WQ_DON) {
            Name = "Dissolved Organic Nitrogen";
            Desc = "Dissolved Organic Nitrogen (DON)";
            Abbr = "DON";
            m_editable = true;
            m_NC = 1;
        }
    }

    public class Ammonia : WaterQuality {
        /// <summary>
        /// WQ_NHX is read by two derived classes: TotalInorganicNitrogen and TotalKjeldahlNitrogen.
        /// </summary>
        public Ammonia(Model model) : base(model, Parameters.WQ_NHX) {
            Name = "Ammonia Nitrogen";
            Desc = "Ammonia Nitrogen (NHX)";
            Abbr = "NHX";
            m_editable = true;
            m_NC = 1;
        }
    }

    public class Nitrate : WaterQuality {
        /// <summary>
        /// WQ_NOX is the second component of TotalInorganicNitrogen; Total Kjeldahl nitrogen does
        /// not include it.
        /// </summary>
        public Nitrate(Model model) : base(model, Parameters.WQ_NOX) {
            Name = "Nitrate Nitrogen";
            Desc = "Nitrate Nitrogen (NOX)";
            Abbr = "NOX";
            m_editable = true;
            m_NC = 1;
        }
    }

    public class DissolvedSilica : WaterQuality {
        /// <summary>
        /// Registered under WQ_SAA while its abbreviation is SiA.
        /// </summary>
        public DissolvedSilica(Model model) : base(model, Parameters.WQ_SAA) {
            Name = "Dissolved Silica";
            Desc = "Dissolved Available Silica (SiA)";
            Abbr = "SiA";
            m_editable = true;
            m_NC = 1;
        }
    }

    public class ChemicalOxygenDemand : WaterQuality {
        public ChemicalOxygenDemand(Model model) : base(model, Parameters.WQ_COD) {
            Name = "Chemical Oxygen Demand";
            Desc = "Chemical Oxygen Demand (COD)";
            Abbr = "COD";
            m_editable = true;
            m_NC = 1;
        }
    }

    public class TotalActiveMetal : WaterQuality {
        public TotalActiveMetal(Model model) : base(model, Parameters.WQ_TAM) {
            Name = "Total Active Metal";
            Desc = "Total Active Metal (TAM)";
            Abbr = "TAM";
            m_editable = true;
            // Unlike the classes above, this one replaces m_units with a two-entry array holding
            // UnitCarbonMilligramPerLiter twice, so any units set by the base are overwritten.
            m_units = new Units[] { new UnitCarbonMilligramPerLiter(), new UnitCarbonMilligramPerLiter() };
            m_NC = 1;
        }
    }

    public class FecalColiform : WaterQuality {
        public FecalColiform(Model model) : base(model, Parameters.WQ_FCB) {
            Name = "Fecal Coliform";
            Desc = "Fecal Coliform Bacteria (FCB)";
            Abbr = "FCB";
            m_editable = true;
            // m_units is replaced with two UnitMPNPer100ml entries, so this species reports counts
            // per 100 ml instead of whatever units the base assigns.
            m_units = new Units[] { new UnitMPNPer100ml(), new UnitMPNPer100ml() };
            m_NC = 1;
        }
    }


    /// <summary>
    /// Derived parameter: it is not marked editable, and neither override reads a WQ_TDP record;
    /// both rebuild the value as DOP plus P4D from their own sources.
    /// </summary>
    public class TotalDissolvedPhosphorus : WaterQuality {
        public TotalDissolvedPhosphorus(Model model) : base(model, Parameters.WQ_TDP) {
            // ID receives the same constant that was already passed to the base constructor.
            ID = Parameters.WQ_TDP;

            Name = "Total Dissolved Phosphorus";
            Desc = "Total Dissolved Phosphorus (TDP) (Derived)";
            Abbr = "TDP";
            m_NC = 1;
            // Both m_units entries are set to milligrams per litre, matching the units of the two
            // summed phosphorus species.
            m_units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
        }

        /**
         * Calculated by adding DOP and P4D values.
         * TDP = DOP + P4D
         **/
        override public float[][][] GetValues(double time, int timeIdx, int[] cellList = null) {
            // LC is the length of the result's cell dimension: the whole grid when cellList is
            // null, otherwise one entry per listed cell in list order.
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModule = m_model.WQModule;
            float[][][] values = null;
            float[][][] results = new float[2][][];

            // After GetTimeIdx, an index above zero reads saved output records, while zero or a
            // negative index takes the else branch and uses initial conditions.
            timeIdx = GetTimeIdx(time, timeIdx);

            if (timeIdx > 0) {
                // Get the value from the output
                values = m_out.ReadData(Parameters.WQ_DOP, timeIdx, cellList);
                if (values != null) {
                    results[0] = values[0];
                }
                values = m_out.ReadData(Parameters.WQ_P4D, timeIdx, cellList);
                if (values != null) {
                    results[1] = values[0];
                }
            } else {
                // Get the value from the IC time series
                values = GetWQIC(Parameters.WQ_DOP, cellList);
                if (values != null) {
                    results[0] = values[0];
                }
                values = GetWQIC(Parameters.WQ_P4D, cellList);
                if (values != null) {
                    results[1] = values[0];
                }
            }

            //      Add the value into the results
            values = ArrayResize.New<float>(1, LC, m_NK);
            for (int l = 0; l < LC; l++) {

                // ic maps the list position to a grid cell index only to look up that cell's KL;
                // the component arrays are indexed by the position l, not by ic.
                int ic = cellList == null ? l : cellList[l];
                // Only layers KL-1 through m_NK-1 are summed. For example, with KL 3 and m_NK 5,
                // layers 2, 3 and 4 get values; a layer holding DOP 0.02 and P4D 0.05 gets TDP
                // 0.07.
                for (int k = m_model.Grid.Cells[ic].KL - 1; k < m_NK; k++) {
                    for (int n = 0; n < 2; n++) {
                        if (results[n] != null)
                            values[0][l][k] += results[n][l][k];
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Single-cell counterpart of GetValues that returns a [1][m_NK] array. It reads through
        /// the outputHF reader exactly as passed, and cell must not be null because its KL and ID
        /// are dereferenced.
        /// </summary>
        override public float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null) {

            WaterQualityModule wqModule = m_model.WQModule;
            float[][] values = null;
            float[][] results = new float[2][];

            // Output is read when timeIdx is above zero, or when it is zero but time is past
            // Timing.TBEGIN. A zero index at or before TBEGIN, or a negative index, falls back to
            // initial conditions. Unlike GetValues, timeIdx is used as given, with no GetTimeIdx
            // call.
            if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0)) {
                // Get the value from the output
                values = outputHF.ReadDataHF(Parameters.WQ_DOP, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[0] = values[0];
                }
                values = outputHF.ReadDataHF(Parameters.WQ_P4D, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[1] = values[0];
                }
            } else {
                // Get the value from the IC time series
                int[] cellList = new int[1];
                // GetWQIC expects a list of cell indices, so a one-entry list is built with
                // cell.ID minus one as the index.
                cellList[0] = cell.ID - 1;

                float[][][] values2 = null;
                values2 = GetWQIC(Parameters.WQ_DOP, cellList);
                if (values2 != null) {
                    // values2[0][0] selects component 0 of the only listed cell, leaving a
                    // per-layer array of the same form ReadDataHF returns in values[0].
                    results[0] = values2[0][0];
                }
                values2 = GetWQIC(Parameters.WQ_P4D, cellList);
                if (values2 != null) {
                    results[1] = values2[0][0];
                }
            }

            // Add into single value for display
            values = ArrayResize.New<float>(1, m_NK);
            // The loop starts at this cell's KL-1 layer and adds into the [1][m_NK] array, so
            // lower layers stay as allocated.
            for (int k = cell.KL - 1; k < m_NK; k++) {
                for (int n = 0; n < 2; n++) {
                    if (results[n] != null)
                        values[0][k] += results[n][k];
                }
            }

            return values;
        }
    }

    /// <summary>
    /// Derived parameter that is not editable; both overrides compute it as NHX plus NOX instead of
    /// reading a WQ_TION record.
    /// </summary>
    public class TotalInorganicNitrogen : WaterQuality {
        public TotalInorganicNitrogen(Model model) : base(model, Parameters.WQ_TION) {
            Name = "Total Inorganic Nitrogen";
            Desc = "Total Inorganic Nitrogen (TION) (Derived)";
            Abbr = "TION";
            m_NC = 1;
            m_units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
        }

        /// <summary>
        /// Calculated by adding NHX and NOX values.
        /// TION = NHX + NOX
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeIdx"></param>
        /// <param name="cellList"></param>
        /// <returns></returns>
        override public float[][][] GetValues(double time, int timeIdx, int[] cellList = null) {
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModule = m_model.WQModule;
            float[][][] values = null;
            float[][][] results = new float[2][][];

            timeIdx = GetTimeIdx(time, timeIdx);

            // Index above zero means saved output; otherwise the initial conditions of the two
            // nitrogen species are used, as in the phosphorus sum.
            if (timeIdx > 0) {
                // Get the value from the output
                OutputWQ outputWQ = m_model.Results.OutputWQ;
                // NHX goes into results[0] and NOX into results[1]; since the two are only added,
                // the slot order does not change the result.
                values = m_out.ReadData(Parameters.WQ_NHX, timeIdx, cellList);
                if (values != null) {
                    results[0] = values[0];
                }
                values = m_out.ReadData(Parameters.WQ_NOX, timeIdx, cellList);
                if (values != null) {
                    results[1] = values[0];
                }
            } else {
                // Get the value from the IC time series
                values = GetWQIC(Parameters.WQ_NHX, cellList);
                if (values != null) {
                    results[0] = values[0];
                }
                values = GetWQIC(Parameters.WQ_NOX, cellList);
                if (values != null) {
                    results[1] = values[0];
                }
            }

            //      Add the value into the results
            values = ArrayResize.New<float>(1, LC, m_NK);
            for (int l = 0; l < LC; l++) {

                int ic = cellList == null ? l : cellList[l];
                // Per layer from KL-1 upward, each non-null component is added. For example, NHX
                // 0.3 and NOX 1.2 give TION 1.5, and with NOX missing the layer shows 0.3.
                for (int k = m_model.Grid.Cells[ic].KL - 1; k < m_NK; k++) {
                    for (int n = 0; n < 2; n++) {
                        if (results[n] != null)
                            values[0][l][k] += results[n][l][k];
                    }
                }
            }

            return values;
        }

        override public float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null) {

            WaterQualityModule wqModule = m_model.WQModule;
            float[][] values = null;
            float[][] results = new float[2][];
            float[][][] values2 = null;

            // Same choice as the phosphorus HF method: output for a positive index, or for index
            // zero after Timing.TBEGIN, and otherwise initial conditions for the cell.
            if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0)) {
                // Get the value from the output
                values = outputHF.ReadDataHF(Parameters.WQ_NHX, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[0] = values[0];
                }
                values = outputHF.ReadDataHF(Parameters.WQ_NOX, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[1] = values[0];
                }
            } else {
                // Get the value from the IC time series
                int[] cellList = new int[1];
                // The cell's ID minus one forms the single index passed to GetWQIC, whose result
                // is then reduced to component 0 of that one cell.
                cellList[0] = cell.ID - 1;
                values2 = GetWQIC(Parameters.WQ_NHX, cellList);
                if (values2 != null) {
                    results[0] = values2[0][0];
                }
                values2 = GetWQIC(Parameters.WQ_NOX, cellList);
                if (values2 != null) {
                    results[1] = values2[0][0];
                }
            }

            // Add into single value for display
            values = ArrayResize.New<float>(1, m_NK);
            // The two nitrogen layers are added from cell.KL-1 to m_NK-1 into the one-row display
            // array.
            for (int k = cell.KL - 1; k < m_NK; k++) {
                for (int n = 0; n < 2; n++) {
                    if (results[n] != null)
                        values[0][k] += results[n][k];
                }
            }

            return values;
        }
    }

    /// <summary>
    /// Derived parameter that is not editable; its sum has two forms, with GetValues and
    /// GetValuesHF both choosing between them through IsVer103.
    /// </summary>
    public class TotalKjeldahlNitrogen : WaterQuality {
        public TotalKjeldahlNitrogen(Model model) : base(model, Parameters.WQ_TKN) {
            Name = "Total Kjeldahl Nitrogen";
            Desc = "Total Kjeldahl Nitrogen (TKN) (Derived)";
            Abbr = "TKN";
            m_NC = 1;
            m_units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
        }

        /// <summary>
        /// Calculated by adding the organic nitrogen, ammonia and algal nitrogen values.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeIdx"></param>
        /// <param name="cellList"></param>
        /// <returns></returns>
        override public float[][][] GetValues(double time, int timeIdx, int[] cellList = null) {
            // When IsVer103 returns false the seven-component GetValues102 sum is used; otherwise
            // GetValues103 adds four nitrogen species plus nitrogen from the WQ_Bio classes.
            if (!IsVer103()) {
                return GetValues102(time, timeIdx, cellList);
            }

            return GetValues103(time, timeIdx, cellList);
        }

        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null) {
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModule = m_model.WQModule;
            float[][][] values = null;
            // Four slots hold RON, LON, DON and NHX; the WQ_Bio read goes into values2 instead,
            // because every class is kept rather than only component 0.
            float[][][] results = new float[4][][];
            float[][][] values2 = null;

            timeIdx = GetTimeIdx(time, timeIdx);

            if (timeIdx > 0) {
                // Get the value from the output
                values = m_out.ReadData(Parameters.WQ_RON, timeIdx, cellList);
                if (values != null) {
                    results[0] = values[0];
                }
                values = m_out.ReadData(Parameters.WQ_LON, timeIdx, cellList);
                if (values != null) {
                    results[1] = values[0];
                }
                values = m_out.ReadData(Parameters.WQ_DON, timeIdx, cellList);
                if (values != null) {
                    results[2] = values[0];
                }
                values = m_out.ReadData(Parameters.WQ_NHX, timeIdx, cellList);
                if (values != null) {
                    results[3] = values[0];
                }
                // values2 keeps the full WQ_Bio array indexed [class][cell][layer], so each algae
                // class can be weighted separately in the summing loop.
                values2 = m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList);
            } else {
                // Get the value from the IC time series
                values = GetWQIC(Parameters.WQ_RON, cellList);
                if (values != null) {
                    results[0] = values[0];
                }
                values = GetWQIC(Parameters.WQ_LON, cellList);
                if (values != null) {
                    results[1] = values[0];
                }
                values = GetWQIC(Parameters.WQ_DON, cellList);
                if (values != null) {
                    results[2] = values[0];
                }
                values = GetWQIC(Parameters.WQ_NHX, cellList);
                if (values != null) {
                    results[3] = values[0];
                }
                // The initial-condition branch reads the same five sources, so both branches feed
                // the loop identically shaped arrays.
                values2 = GetWQIC(Parameters.WQ_Bio, cellList);
            }

            //      Add the value into the results
            values = ArrayResize.New<float>(1, LC, m_NK);
            for (int l = 0; l < LC; l++) {

                int ic = cellList == null ? l : cellList[l];
                for (int k = m_model.Grid.Cells[ic].KL - 1; k < m_NK; k++) {
                    for (int n = 0; n < 4; n++) {
                        if (results[n] != null)
                            values[0][l][k] += results[n][l][k];
                    }

                    // If the WQ_Bio read returned null, the algae term is skipped and only the
                    // four species are summed.
                    if (values2 != null) {
                        for (int a = 0; a < m_model.NALGAE; a++) {
                            // Only classes with mobility_flag equal to 1 contribute, each scaled
                            // by its stoichiometry.nitrogen_to_carbon_ratio. The loop runs to
                            // NALGAE, so values2 must hold at least that many classes. For
                            // example, RON 0.1, LON 0.2, DON 0.3, NHX 0.05 and one mobile class at
                            // 2.0 with ratio 0.15 give 0.65 + 0.3 = 0.95.
                            if (m_model.PhytoModule.Classes[a].mobility_flag == 1) {
                                values[0][l][k] += values2[a][l][k] * (float)m_model.PhytoModule.Classes[a].stoichiometry.nitrogen_to_carbon_ratio;
                            }
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Sum used when IsVer103 is false: CHC, CHD and CHG are weighted by ANCc, ANCd and ANCg
        /// from the WaterQualityModule, and RON, LON, DON and NHX are added as read.
        /// </summary>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null) {
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModule = m_model.WQModule;
            float[][][] values = null;
            // Slot order matters here: the summing loop applies ANCc, ANCd and ANCg to slots 0, 1
            // and 2 by position, and adds slots 3 to 6 unscaled.
            float[][][] results = new float[7][][];

            timeIdx = GetTimeIdx(time, timeIdx);

            if (timeIdx > 0) {
                // Get the value from the output
                values = m_out.ReadData(Parameters.WQ_CHC, timeIdx, cellList);
                if (values != null) {
                    results[0] = values[0];
                }
                values = m_out.ReadData(Parameters.WQ_CHD, timeIdx, cellList);
                if (values != null) {
                    results[1] = values[0];
                }
                values = m_out.ReadData(Parameters.WQ_CHG, timeIdx, cellList);
                if (values != null) {
                    results[2] = values[0];
                }
                values = m_out.ReadData(Parameters.WQ_RON, timeIdx, cellList);
                if (values != null) {
                    results[3] = values[0];
                }
                values = m_out.ReadData(Parameters.WQ_LON, timeIdx, cellList);
                if (values != null) {
                    results[4] = values[0];
                }
                values = m_out.ReadData(Parameters.WQ_DON, timeIdx, cellList);
                if (values != null) {
                    results[5] = values[0];
                }
                values = m_out.ReadData(Parameters.WQ_NHX, timeIdx, cellList);
                if (values != null) {
                    results[6] = values[0];
                }
            } else {
                // Get the value from the IC time series
                values = GetWQIC(Parameters.WQ_CHC, cellList);
                if (values != null) {
                    results[0] = values[0];
                }
                values = GetWQIC(Parameters.WQ_CHD, cellList);
                if (values != null) {
                    results[1] = values[0];
                }
                values = GetWQIC(Parameters.WQ_CHG, cellList);
                if (values != null) {
                    results[2] = values[0];
                }
                values = GetWQIC(Parameters.WQ_RON, cellList);
                if (values != null) {
                    results[3] = values[0];
                }
                values = GetWQIC(Parameters.WQ_LON, cellList);
                if (values != null) {
                    results[4] = values[0];
                }
                values = GetWQIC(Parameters.WQ_DON, cellList);
                if (values != null) {
                    results[5] = values[0];
                }
                values = GetWQIC(Parameters.WQ_NHX, cellList);
                if (values != null) {
                    results[6] = values[0];
                }
            }

            //      Add the value into the results
            values = ArrayResize.New<float>(1, LC, m_NK);
            for (int l = 0; l < LC; l++) {

                int ic = cellList == null ? l : cellList[l];
                for (int k = m_model.Grid.Cells[ic].KL - 1; k < m_NK; k++) {
                    // Each weighting is cast from the module's value to float before multiplying.
                    // For example, CHC 1.0 with ANCc 0.2 adds 0.2, and adding RON 0.1 and NHX 0.05
                    // brings the layer to 0.35 if the others are null.
                    if (results[0] != null)
                        values[0][l][k] += results[0][l][k] * (float)wqModule.ANCc;
                    if (results[1] != null)
                        values[0][l][k] += results[1][l][k] * (float)wqModule.ANCd;
                    if (results[2] != null)
                        values[0][l][k] += results[2][l][k] * (float)wqModule.ANCg;
                    for (int n = 3; n < 7; n++) {
                        if (results[n] != null)
                            values[0][l][k] += results[n][l][k];
                    }
                }
            }

            return values;
        }

        override public float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null) {
            // If the high-frequency file for isub does not exist, null is returned before any
            // reader is created or opened.
            string fileName = GetFileNameHF(isub);
            if (!System.IO.File.Exists(fileName))
                return null;

            // When no reader is passed in, one is built according to m_prefixNameHF; each check
            // also requires outputHF to still be null, so at most one reader is created.
            if (outputHF == null && m_prefixNameHF == "HFRE_HYD_") {
                outputHF = new OutputHF_HYD(m_model, fileName);
            }

            if (outputHF == null && m_prefixNameHF == "HFRE_WC_") {
                outputHF = new OutputHF_WC(m_model, fileName);
            }

            if (outputHF == null && m_prefixNameHF == "HFRE_WQ_") {
                outputHF = new OutputHF_WQ(m_model, fileName);
            }

            // IsOpen records whether the reader was already open, so only a reader opened here is
            // closed afterwards and a caller's open reader stays open for further reads.
            bool IsOpen = outputHF.IsOpened;
            if (!IsOpen) {
                outputHF.Open(fileName, true);
            }

            // The same IsVer103 test as GetValues selects the four-species-plus-algae sum or the
            // seven-component sum, both reading through the reader prepared above.
            float[][] values = IsVer103() ? GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF, cell) : GetValuesHF102(time, timeIdx, nPts, iPt, outputHF, cell);

            if (!IsOpen) {
                outputHF.Close();
            }

            return values;
        }

        /// <summary>
        /// HF form of the four-species-plus-algae sum for one cell, producing a [1][m_NK] array;
        /// cell must be non-null because its KL and ID are read.
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null) {

            WaterQualityModule wqModule = m_model.WQModule;
            float[][] values = null;
            float[][] results = new float[4][];
            float[][] values2 = null;

            if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0)) {
                // Get the value from the output
                values = outputHF.ReadDataHF(Parameters.WQ_RON, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[0] = values[0];
                }
                values = outputHF.ReadDataHF(Parameters.WQ_LON, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[1] = values[0];
                }
                values = outputHF.ReadDataHF(Parameters.WQ_DON, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[2] = values[0];
                }
                values = outputHF.ReadDataHF(Parameters.WQ_NHX, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[3] = values[0];
                }
                // ReadDataHF for WQ_Bio yields one per-layer array per algae class, matching the
                // [class][layer] form the summing loop indexes.
                values2 = outputHF.ReadDataHF(Parameters.WQ_Bio, timeIdx, nPts, iPt, cell);
            } else {
                // Get the value from the IC time series
                int[] cellList = new int[1];
                cellList[0] = cell.ID - 1;

                float[][][] values3 = null;
                values3 = GetWQIC(Parameters.WQ_RON, cellList);
                if (values3 != null) {
                    results[0] = values3[0][0];
                }
                values3 = GetWQIC(Parameters.WQ_LON, cellList);
                if (values3 != null) {
                    results[1] = values3[0][0];
                }
                values3 = GetWQIC(Parameters.WQ_DON, cellList);
                if (values3 != null) {
                    results[2] = values3[0][0];
                }
                values3 = GetWQIC(Parameters.WQ_NHX, cellList);
                if (values3 != null) {
                    results[3] = values3[0][0];
                }
                // The Bio initial conditions are reduced to one cell by taking the cell index 0 of
                // each algae class.
                values3 = GetWQIC(Parameters.WQ_Bio, cellList);
                if (values3 != null) {
                    // Taking c[0] from each class gives a [class][layer] array, the same form the
                    // output branch produces for values2.
                    values2 = values3.Select(c => c[0]).ToArray();
                }
            }

            // Add into single value for display
            values = ArrayResize.New<float>(1, m_NK);
            // Layers KL-1 to m_NK-1 receive the four species plus every class with mobility_flag 1
            // times its nitrogen_to_carbon_ratio; a null values2 adds no algae term.
            for (int k = cell.KL - 1; k < m_NK; k++) {
                for (int n = 0; n < 4; n++) {
                    if (results[n] != null)
                        values[0][k] += results[n][k];
                }
                if (values2 != null) {
                    for (int a = 0; a < m_model.NALGAE; a++) {
                        if (m_model.PhytoModule.Classes[a].mobility_flag == 1) {
                            values[0][k] += values2[a][k] * (float)m_model.PhytoModule.Classes[a].stoichiometry.nitrogen_to_carbon_ratio;
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// HF form of the seven-component sum for one cell, using the same slot order as
        /// GetValues102 so that the ANCc, ANCd and ANCg weightings line up.
        /// </summary>
        public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null) {

            WaterQualityModule wqModule = m_model.WQModule;
            float[][] values = null;
            float[][] results = new float[7][];

            // Output is used for a positive index, or for index zero once time is past
            // Timing.TBEGIN; other cases read the cell's initial conditions.
            if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0)) {
                // Get the value from the output
                values = outputHF.ReadDataHF(Parameters.WQ_CHC, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[0] = values[0];
                }
                values = outputHF.ReadDataHF(Parameters.WQ_CHD, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[1] = values[0];
                }
                values = outputHF.ReadDataHF(Parameters.WQ_CHG, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[2] = values[0];
                }
                values = outputHF.ReadDataHF(Parameters.WQ_RON, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[3] = values[0];
                }
                values = outputHF.ReadDataHF(Parameters.WQ_LON, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[4] = values[0];
                }
                values = outputHF.ReadDataHF(Parameters.WQ_DON, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[5] = values[0];
                }
                values = outputHF.ReadDataHF(Parameters.WQ_NHX, timeIdx, nPts, iPt, cell);
                if (values != null) {
                    results[6] = values[0];
                }
            } else {
                // Get the value from the IC time series
                int[] cellList = new int[1];
                // The single-entry list built from cell.ID minus one lets GetWQIC return just this
                // cell, from which component 0 is taken for each slot.
                cellList[0] = cell.ID - 1;

                float[][][] values2 = null;
                values2 = GetWQIC(Parameters.WQ_CHC, cellList);
                if (values2 != null) {
                    results[0] = values2[0][0];
                }
                values2 = GetWQIC(Parameters.WQ_CHD, cellList);
                if (values2 != null) {
                    results[1] = values2[0][0];
                }
                values2 = GetWQIC(Parameters.WQ_CHG, cellList);
                if (values2 != null) {
                    results[2] = values2[0][0];
                }
                values2 = GetWQIC(Parameters.WQ_RON, cellList);
                if (values2 != null) {
                    results[3] = values2[0][0];
                }
                values2 = GetWQIC(Parameters.WQ_LON, cellList);
                if (values2 != null) {
                    results[4] = values2[0][0];
                }
                values2 = GetWQIC(Parameters.WQ_DON, cellList);
                if (values2 != null) {
                    results[5] = values2[0][0];
                }
                values2 = GetWQIC(Parameters.WQ_NHX, cellList);
                if (values2 != null) {
                    results[6] = values2[0][0];
                }
            }

            // Add into single value for display
            values = ArrayResize.New<float>(1, m_NK);
            // From the cell's KL-1 layer upward, slots 0 to 2 are added with their weightings and
            // slots 3 to 6 as read; any null slot contributes nothing.
            for (int k = cell.KL - 1; k < m_NK; k++) {
                if (results[0] != null)
                    values[0][k] += results[0][k] * (float)wqModule.ANCc;
                if (results[1] != null)
                    values[0][k] += results[1][k] * (float)wqModule.ANCd;
                if (results[2] != null)
                    values[0][k] += results[2][k] * (float)wqModule.ANCg;
                for (int n = 3; n < 7; n++) {
                    if (results[n] != null)
                        values[0][k] += results[n][k];
                }
            }

            return values;
        }
    }
}
