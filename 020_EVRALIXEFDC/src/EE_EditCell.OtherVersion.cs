/*
 * Shows one grid cell's properties in a two-column name/value DataGridView and writes edits from
 * that table back into the model's arrays. BindCell clears the table, adds fixed rows for the
 * cell's basic properties, then adds rows for the active layer's parameter, one per layer and
 * class. It stores the index of each basic row, and of the last basic row, in instance fields. The
 * UpdateCell overloads later read values back by those same indices, so BindCell must run on the
 * same instance and table first, and the parameter rows must keep the order BindCell gave them.
 * UpdateCellValue applies a scale and offset to one value without the table, and IsEditable
 * decides which layers allow editing at all.
 */
using EVRALIX.Common;
using EVRALIX.EFDC.Parameter;
using System;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// It is used to view/edit the parameters of a cell.
    /// </summary>
    public class EE_EditCell
    {
        #region Private Fields

        /// <summary>
        /// Row indices returned by Rows.Add for each basic property row. A value of -1 means that
        /// row was not added, and UpdateCell then skips that property. The fields keep their value
        /// between calls unless BindCell assigns them again.
        /// </summary>
        private int m_Elev = -1, m_DX = -1, m_DY = -1 ;
        private int m_Depth = -1, m_Roughtness = -1;
        private int m_Xc = -1, m_Yc = -1, m_Angle = -1, m_Code = -1, m_Wsel = -1, m_VegClass = -1;
        /// <summary>
        /// Index of the last basic row, either Cell Type or Vegetation Class. Every per-parameter
        /// row that BindCell adds starts at m_LastRow + 1, and the UpdateRows*, UpdateFlux and
        /// UpdateWave helpers count from that offset.
        /// </summary>
        private int m_LastRow = -1;
        /// <summary>
        /// Copy of the sediment module's IsSedZLJ flag, taken during BindCell. It sets whether bed
        /// layers are listed bottom-up (layer 1 first) or top-down, both when rows are built and
        /// when they are read back.
        /// </summary>
        private bool sedflume;
        #endregion

        #region Public Methods

        /// <summary>
        /// Bind the cell's data for viewing/editing, if the cell is null, do nothing.
        /// </summary>
        /// <param name="table">table for viewing/editing</param>
        /// <param name="cell">selected cell</param>
        /// <param name="layer">current layer</param>
        /// <param name="model">active model</param>
        /// <param name="data">current layer data</param>
        public void BindCell(DataGridView table, Cell cell, EFDC_Layer layer, Model model, float[] data)
        {
            // A null cell returns before the table is cleared, so any rows from the previous cell
            // stay on screen.
            if (cell == null) return;

            // Model arrays are zero-based while cell IDs start at 1, so a cell with ID 1 reads
            // element 0 of every per-cell array below.
            int idx = cell.ID - 1;

            // basic cell information
            table.MultiSelect = true;
            table.Rows.Clear();
            // Row 0 is an identification row with no index field. It is made read-only, and
            // UpdateCell never reads it.
            table.Rows.Add(new object[2] { "L - I - J", string.Format("{0} - {1} - {2}", cell.ID + 1, cell.Col, cell.Row) });
            table.Rows[0].ReadOnly = true;

            // Set the first value blue
            table[1, 0].Style.BackColor = System.Drawing.Color.LightBlue;

            // Rows.Add returns the new row's index. That index is kept so UpdateCell can find the
            // edited value without searching for labels. The F3/F4/F5 formats fix how many
            // decimals the user sees and edits.
            m_Elev = table.Rows.Add(new object[2] { "Bottom Elevation", cell.BELV.ToString("F3") });
            m_DX = table.Rows.Add(new object[2] { "Delta X", cell.DX.ToString("F4") });
            m_DY = table.Rows.Add(new object[2] { "Delta Y", cell.DY.ToString("F4") });
            // For a water-elevation layer the depth row is replaced by a water-surface row.
            // Exactly one of m_Depth and m_Wsel is set and the other becomes -1. For example, BELV
            // 2.5 and Depth 1.2 show "3.700".
            if (layer != null && layer.Parameter.ID == Parameters.WaterElevation)
            {
                m_Depth = -1;
                m_Wsel = table.Rows.Add(new object[2] { "Water Surface", (cell.BELV + cell.Depth).ToString("F3") });
            }
            else
            {
                m_Wsel = -1;
                m_Depth = table.Rows.Add(new object[2] { "Water Depth", cell.Depth.ToString("F3") });
            }

            // Roughness uses five decimals, one more than the other basic rows.
            m_Roughtness = table.Rows.Add(new object[2] { "Roughness", cell.Rough.ToString("F5") });
            m_Angle = table.Rows.Add(new object[2] { "Angle", cell.Angle.ToString("F3") });
            // The cell code is added as the raw value rather than a formatted string. UpdateCell
            // parses it back with ParseInt.
            m_Code = table.Rows.Add(new object[2] { "Cell Type", cell.Code });
            // RowCount - 1 is the Cell Type row just added, so the tooltip goes on its value
            // column.
            table.Rows[table.RowCount - 1].Cells[1].ToolTipText =
                "1: North East, 2: South East, 3: South West, 4: North West, 5: Quadrilateral";

            // Without vegetation the Cell Type row is the last basic row. With vegetation on, the
            // vegetation row is appended and takes that role.
            m_LastRow = m_Code;
            if (model.IsVegetationOn)
            {
                m_VegClass = table.Rows.Add(new object[2] { "Vegetation Class", cell.Veg });
                m_LastRow = m_VegClass;
            }

            // EE_Layers
            if (cell.Depth <= model.HOFF) return;

            // const 
            int KC = model.Grid.KC;
            int KB = model.KB;
            int NSXD = model.NSXD;
            int NTOX = model.NTOX;
            // This line is reached only for cells deeper than HOFF. For a dry cell the method
            // returns earlier, adds no parameter rows, and sedflume keeps the value from the last
            // wet cell that was bound.
            sedflume = model.SedimentModule.IsSedZLJ;

            // Per-parameter rows are added only when a layer is given. With no layer, only the
            // basic rows are shown.
            if (layer != null && model != null)
            {

                WaterQualityModule wqModel = model.WQModule;
                WaveModule waveModule = model.WaveModule;
                SedimentModule sedimentModel = model.SedimentModule;
                SedimentBed sedimentBed = model.SedimentBed;

                // The layer's parameter picks which model array is listed. Parameters with no case
                // here get no extra rows.
                Parameter.Parameter par = layer.Parameter;

                // First section is the WC parameters
                switch (par.ID)
                {
                    // WC
                    case Parameters.Salinity:
                        // GetIC returns a jagged array, and nClass 1 makes AddRows list only its
                        // first element as KC layer rows.
                        AddRows(table, par, model.SaltModule.GetIC(idx), KC, 1); // array of array
                        break;
                    case Parameters.Temperature:
                        AddRows(table, par, model.TempModule.GetIC(idx), KC, 1); // array of array
                        break;
                    case Parameters.Dye:
                        // ClassOption 0 lists every dye. Otherwise it is the 1-based dye to show.
                        AddRowsDye(table, idx, layer.ClassOption, model);
                        break;
                    case Parameters.Bed_Map:
                        // Bed_Map shows one row taken from the layer's data array rather than from
                        // a model array. UpdateCell reads it back from m_LastRow + 1.
                        table.Rows.Add(new object[2] { par.Name, data[idx] });
                        break;
                    case Parameters.Bed_Thick:
                        AddRowsBed(table, par, sedimentModel.ThicknessIC[idx], KB);
                        break;
                    case Parameters.Bed_WetDensity:
                        AddRowsBed(table, par, sedimentModel.WetDensityIC[idx], KB);
                        break;

                    // BED: unit kg
                    case Parameters.Bed_Mass:
                        // ClassOption 0 lists all NSXD fractions. Otherwise it selects fraction
                        // ClassOption - 1. The 0.001 ratio divides stored mass for display, for
                        // example 2500 shows as "2.5000"; UpdateRowsBedMass multiplies by 1000 on
                        // the way back.
                        if (layer.ClassOption == 0) // show all fraction's layer
                            AddRowsBed(table, par, sedimentBed.MassByCell(idx), KB, NSXD, 0.001f);
                        else
                            AddRowsBed(table, par, sedimentModel.MassIC[layer.ClassOption - 1][idx], KB, 0.001f);
                        break;

                    // BED: dimensionless
                    case Parameters.Bed_Frac:
                        // Fractions are dimensionless, so the ratio stays at its default of 1.
                        if (layer.ClassOption == 0) // show all fraction's layer
                            AddRowsBed(table, par, sedimentBed.FracByCell(idx), KB, NSXD);
                        else
                            AddRowsBed(table, par, sedimentModel.FractionIC[layer.ClassOption - 1][idx], KB);
                        break;
                    case Parameters.Bed_Porosity:
                        AddRowsBed(table, par, sedimentModel.PorosityIC[idx], KB);
                        break;

                    // Toxics BED: unit kg/m2
                    case Parameters.Bed_Toxics:
                        // For all toxics, each toxic's per-cell layer array is picked out of
                        // BedToxicIC, giving an NTOX-by-layer array for the class-by-class
                        // overload.
                        if (layer.ClassOption == 0) // show all toxics' layer
                            AddRowsBed(table, par, Enumerable.Range(0, NTOX).Select(n => model.ToxicModule.BedToxicIC[n][idx]).ToArray(), KB, NTOX);
                        else
                            AddRowsBed(table, par, model.ToxicModule.BedToxicIC[layer.ClassOption - 1][idx], KB);
                        break;

                    // WC:
                    case Parameters.Toxics:
                        // ToxWCByCell groups all toxics for this cell, while the single-class
                        // branch indexes ToxWC by toxic and then by cell.
                        if (layer.ClassOption == 0) // show all toxics' layer
                            AddRows(table, par, model.ToxicModule.ToxWCByCell(idx), KC, NTOX);
                        else
                            AddRows(table, par, model.ToxicModule.ToxWC[layer.ClassOption - 1][idx], KC);
                        break;

                    //
                    case Parameters.SED:
                    case Parameters.SND:
                        // Sediment and sand classes share one IC array with sediment classes
                        // first. A sand class is therefore offset by NSED; with NSED 2, SND class
                        // 1 reads IC[2].
                        if (layer.ClassOption == 0)
                            AddRows(table, par, sedimentModel.GetIC(idx), KC, NSXD);
                        else
                            AddRows(table, par, sedimentModel.IC[(par.ID == Parameters.SND ? model.NSED : 0) + layer.ClassOption - 1][idx], KC);
                        break;

                    // All three flux parameters show the same three rows, and UpdateFlux reads
                    // them back in that order.
                    case Parameters.SF_Mud:
                    case Parameters.SF_Sand:
                    case Parameters.SF_PercentMud:
                        AddRowsFlux(table, idx, model);
                        break;

                    case Parameters.Bed_CoreZone:
                        // Core zone shows the cell's core number from LCORENO as a single row.
                        table.Rows.Add(new object[2] { par.Name, model.SedZLJ.LCORENO[idx] });
                        break;
                    //
                    case Parameters.WQ_CHC:
                        // Each water-quality variable is one column of GetWQIC, selected by a
                        // fixed index from 0 to 20, and listed as KC layer rows.
                        AddRows(table, par, wqModel.GetWQIC(idx, 0), KC);
                        break;
                    case Parameters.WQ_CHD:
                        AddRows(table, par, wqModel.GetWQIC(idx, 1), KC);
                        break;
                    case Parameters.WQ_CHG:
                        AddRows(table, par, wqModel.GetWQIC(idx, 2), KC);
                        break;
                    case Parameters.WQ_ROC:
                        AddRows(table, par, wqModel.GetWQIC(idx, 3), KC);
                        break;
                    case Parameters.WQ_LOC:
                        AddRows(table, par, wqModel.GetWQIC(idx, 4), KC);
                        break;
                    case Parameters.WQ_DOC:
                        AddRows(table, par, wqModel.GetWQIC(idx, 5), KC);
                        break;
                    case Parameters.WQ_ROP:
                        AddRows(table, par, wqModel.GetWQIC(idx, 6), KC);
                        break;
                    case Parameters.WQ_LOP:
                        AddRows(table, par, wqModel.GetWQIC(idx, 7), KC);
                        break;
                    case Parameters.WQ_DOP:
                        AddRows(table, par, wqModel.GetWQIC(idx, 8), KC);
                        break;
                    case Parameters.WQ_P4D:
                        AddRows(table, par, wqModel.GetWQIC(idx, 9), KC);
                        break;
                    case Parameters.WQ_RON:
                        AddRows(table, par, wqModel.GetWQIC(idx, 10), KC);
                        break;
                    case Parameters.WQ_LON:
                        AddRows(table, par, wqModel.GetWQIC(idx, 11), KC);
                        break;
                    case Parameters.WQ_DON:
                        AddRows(table, par, wqModel.GetWQIC(idx, 12), KC);
                        break;
                    case Parameters.WQ_NHX:
                        AddRows(table, par, wqModel.GetWQIC(idx, 13), KC);
                        break;
                    case Parameters.WQ_NOX:
                        AddRows(table, par, wqModel.GetWQIC(idx, 14), KC);
                        break;
                    case Parameters.WQ_SUU:
                        AddRows(table, par, wqModel.GetWQIC(idx, 15), KC);
                        break;
                    case Parameters.WQ_SAA:
                        AddRows(table, par, wqModel.GetWQIC(idx, 16), KC);
                        break;
                    case Parameters.WQ_COD:
                        AddRows(table, par, wqModel.GetWQIC(idx, 17), KC);
                        break;
                    case Parameters.WQ_DOX:
                        AddRows(table, par, wqModel.GetWQIC(idx, 18), KC);
                        break;
                    case Parameters.WQ_TAM:
                        AddRows(table, par, wqModel.GetWQIC(idx, 19), KC);
                        break;
                    case Parameters.WQ_FCB:
                        AddRows(table, par, wqModel.GetWQIC(idx, 20), KC);
                        break;
                    case Parameters.WQ_Zone:
                        // The zone map holds integers, so they are converted to float arrays to
                        // reuse the float display path.
                        AddRows(table, par, Array.ConvertAll(wqModel.WQZone[idx], Convert.ToSingle), KC);
                        break;

                    //
                    case Parameters.WaveHeight:
                    case Parameters.WavePeriod:
                    case Parameters.WaveDirection:
                    case Parameters.WaveLength:
                    case Parameters.WaveVector:
                    case Parameters.WaveDiss:
                    case Parameters.WaveSxx:
                    case Parameters.WaveSyy:
                    case Parameters.WaveSxy:
                    case Parameters.WaveCell:
                        // Every wave parameter shows the same six rows. UpdateWave reads them back
                        // by position, so their order matters.
                        AddRowsWave(table, par, waveModule.GetWaveIC(idx));
                        break;
                }
            }

            // Update the visibility of the property panel
            table.Parent.Visible = true;
        }

        /// <summary>
        /// Lists one value per layer, from the top layer kl down to layer 1. For kl = 3 the rows
        /// are Lyr3, Lyr2, Lyr1. UpdateRowsWC reads rows in this same descending order. Units are
        /// added to the label only when the parameter has DisplayUnits.
        /// </summary>
        private void AddRows(DataGridView table, Parameter.Parameter par, float[] data, int kl)
        {
            if (data == null) return;

            for (int k = kl - 1; k >= 0; k--)
            {
                if (par.DisplayUnits == null)
                    table.Rows.Add(new object[2] { $"{par.Name} Lyr{k + 1}", data[k].ToString("F4") });
                else
                    table.Rows.Add(new object[2] { $"{par.Name} ({par.DisplayUnits.Abbr}) Lyr{k + 1}", data[k].ToString("F4") });
            }
        }

        /// <summary>
        /// With one class this delegates to the single-array overload. Otherwise rows are grouped
        /// by class, each class listed top to bottom, giving nClass × kl rows. This path reads
        /// par.DisplayUnits.Abbr directly, so the parameter needs DisplayUnits set.
        /// </summary>
        private void AddRows(DataGridView table, Parameter.Parameter par, float[][] data, int kl, int nClass)
        {
            if (data == null) return;

            if (nClass == 1)
            {
                AddRows(table, par, data[0], kl);
                return;
            }

            // each fraction
            for (int n = 0; n < nClass; n++)
            {
                // each layer
                for (int k = kl - 1; k >= 0; k--)
                    table.Rows.Add(new object[2] { $"{par.Name} ({par.DisplayUnits.Abbr}) Cls{n + 1}-Lyr{k + 1}",
                                                           data[n][k].ToString("F4") });
            }
        }

        /// <summary>
        /// Shows six values at fixed positions 0 to 5 of the wave array, with units written into
        /// the labels. A null array adds nothing.
        /// </summary>
        private void AddRowsWave(DataGridView table, Parameter.Parameter par, float[] data)
        {
            if (data == null) return;

            table.Rows.Add(new object[2] { "Wave Height (m)", data[0].ToString("F4") });
            table.Rows.Add(new object[2] { "Wave Sxx (kg/s²)", data[1].ToString("F4") });
            table.Rows.Add(new object[2] { "Wave Syy (kg/s²)", data[2].ToString("F4") });
            table.Rows.Add(new object[2] { "Wave Sxy (kg/s²)", data[3].ToString("F4") });
            table.Rows.Add(new object[2] { "Wave Dissip (m/s³)", data[4].ToString("F4") });
            table.Rows.Add(new object[2] { "Wave Angle (deg)", data[5].ToString("F4") });
        }


        /// <summary>
        /// Bed values are multiplied by ratio before display. In sediment-flume mode layers are
        /// listed from layer 1 upward; otherwise from layer kb down. The update helpers rely on
        /// whichever order was used here.
        /// </summary>
        private void AddRowsBed(DataGridView table, Parameter.Parameter par, float[] data, int kb, float ratio = 1)
        {
            if (data == null) return;

            // SFKTL < KB 
            if (sedflume)
            {
                // Sediment flume model options
                // bottom of the core to the surface
                for (int kk = 0; kk < kb; kk++)
                    table.Rows.Add(new object[2] { $"{par.Name} ({par.DisplayUnits.Abbr}) Lyr{kk + 1}", (ratio * data[kk]).ToString("F4") });

                // The flume listing is complete at this point, so the top-down loop must not add
                // the layers a second time.
                return;
            }

            // layers: from surface to bottom
            for (int k = kb - 1; k >= 0; k--)
                table.Rows.Add(new object[2] { $"{par.Name} ({par.DisplayUnits.Abbr}) Lyr{k + 1}", (ratio * data[k]).ToString("F4") });
        }

        /// <summary>
        /// Rows are grouped by class. Inside each class the layer order follows sedflume, the same
        /// as the single-array overload, which is used directly when nClass is 1.
        /// </summary>
        private void AddRowsBed(DataGridView table, Parameter.Parameter par, float[][] data, int kb, int nClass, float ratio = 1)
        {
            if (data == null) return;

            if (nClass == 1)
            {
                AddRowsBed(table, par, data[0], kb, ratio);
                return;
            }

            // each fraction
            for (int n = 0; n < nClass; n++)
            {
                if (sedflume)
                {
                    // Sediment flume model options
                    // bottom of the core to the surface
                    for (int kk = 0; kk < kb; kk++)
                        table.Rows.Add(new object[2] { $"{par.Name} ({par.DisplayUnits.Abbr}) Cls{n + 1}-Lyr{kk + 1}",
                                                       (data[n][kk] * ratio).ToString("F4") });

                    // Moves on to the next class so that class's layers are not listed again in
                    // top-down order.
                    continue;
                }

                // layers: from surface to bottom
                for (int k = kb - 1; k >= 0; k--)
                    table.Rows.Add(new object[2] { $"{par.Name} ({par.DisplayUnits.Abbr}) Cls{n + 1}-Lyr{k + 1}",
                                                           (data[n][k]* ratio).ToString("F4") });
            }
        }


        /// <summary>
        /// With clsIdx 0, all NDYE dyes are listed, each from layer KC down to 1, and labelled with
        /// the dye's name and ID. Otherwise only dye clsIdx - 1 is shown. In both cases rows follow
        /// the order UpdateRowsWC reads.
        /// </summary>
        private void AddRowsDye(DataGridView table, int cellIdx, int clsIdx, Model model)
        {
            // All classes
            if (clsIdx == 0)
            {
                var ics = model.DyeModule.GetIC(cellIdx);
                for (int i = 0; i < model.NDYE; i++)
                {
                    for (int k = model.Grid.KC - 1; k >= 0; k--)
                    {
                        table.Rows.Add(new object[2] { $"{model.DyeModule.Classes[i].NameWithID()} - Lyr{k + 1}", ics[i][k].ToString("F4") });
                    }
                }

                return;
            }

            // Single Class
            var ic = model.DyeModule.IC[clsIdx - 1][cellIdx];
            for (int k = model.Grid.KC - 1; k >= 0; k--)
            {
                table.Rows.Add(new object[2] { $"{model.DyeModule.Classes[clsIdx - 1].NameWithID()} - Lyr{k + 1}", ic[k].ToString("F4") });
            }
        }

        /// <summary>
        /// Flux rows appear only when the water-quality module and its diagenesis module exist and
        /// IWQBEN is 2. UpdateFlux applies the same checks before reading the rows back.
        /// </summary>
        private void AddRowsFlux(DataGridView table, int cellIdx, Model model)
        {
            WaterQualityModule wqModel = model.WQModule;
            if (wqModel == null) return;

            SedimentDiagenesisModule sd = wqModel.SD;
            if (sd == null) return;
            if (wqModel.IWQBEN != 2) return;

            // The two zone maps are shown without a format. XBENMUD uses four decimals.
            table.Rows.Add(new object[2] { "Flux Zone: Mud", sd.IBENMAP[0][cellIdx].ToString() });
            table.Rows.Add(new object[2] { "Flux Zone: Sand", sd.IBENMAP[1][cellIdx].ToString() });
            table.Rows.Add(new object[2] { "% Mud", sd.XBENMUD[cellIdx].ToString("F4") });
        }

        /// <summary>
        /// Update the basic properties of a single cell
        /// </summary>
        /// <param name="table">table for viewing/editing</param>
        /// <param name="cell">selected cell</param>
        /// <param name="model">active model</param>
        public void UpdateCell(DataGridView table, Cell cell, Model model)
        {
            // Bottom elevation and water depth are first collected into locals and then applied
            // together through UpdateBottomDepth. This lets the water-surface row use the edited
            // elevation.
            float bottomElevation = cell.BELV;
            float waterDepth = cell.Depth;
            int i = cell.ID - 1;

            // Each row is read only if BindCell created it. ParseFltSafe falls back to the current
            // value, so text that cannot be parsed leaves the property unchanged.
            if (m_Elev != -1) bottomElevation = Utilities.ParseFltSafe(table.Rows[m_Elev].Cells[1].Value.ToString(), bottomElevation);
            if (m_DX != -1) cell.DX = Utilities.ParseFltSafe(table.Rows[m_DX].Cells[1].Value.ToString(), cell.DX);
            if (m_DY != -1) cell.DY = Utilities.ParseFltSafe(table.Rows[m_DY].Cells[1].Value.ToString(), cell.DY);
            if (m_Depth != -1) waterDepth = Utilities.ParseFltSafe(table.Rows[m_Depth].Cells[1].Value.ToString(), waterDepth);
            if (m_Roughtness != -1) cell.Rough = Utilities.ParseFltSafe(table.Rows[m_Roughtness].Cells[1].Value.ToString(), cell.Rough);
            if (m_Xc != -1) cell.Xc = Utilities.ParseDblSafe(table.Rows[m_Xc].Cells[1].Value.ToString(), cell.Xc);
            if (m_Yc != -1) cell.Yc = Utilities.ParseDblSafe(table.Rows[m_Yc].Cells[1].Value.ToString(), cell.Yc);
            if (m_Angle != -1) cell.Angle = Utilities.ParseDblSafe(table.Rows[m_Angle].Cells[1].Value.ToString(), cell.Angle);
            // Cell type and vegetation class are parsed as integers, with the current value as the
            // fallback.
            if (m_Code != -1) cell.Code = Utilities.ParseInt(table.Rows[m_Code].Cells[1].Value.ToString(), cell.Code);

            // When a water-surface row was shown, depth is taken as surface minus the (possibly
            // edited) bottom. For example, surface 3.7 and bottom 2.5 give depth 1.2. The fallback
            // here is 0, not the current surface.
            if (m_Wsel != -1)
            {
                var wsel = Utilities.ParseFltSafe(table.Rows[m_Wsel].Cells[1].Value.ToString(), 0);
                waterDepth = wsel - bottomElevation;
            }

            if (m_VegClass != -1) cell.Veg = Utilities.ParseInt(table.Rows[m_VegClass].Cells[1].Value.ToString(), cell.Veg);

            // Elevation and depth are committed in one call, which also receives HOFF.
            cell.UpdateBottomDepth(bottomElevation, waterDepth, model.HOFF);
        }

        /// <summary>
        /// Update a single cell and redraw the layer if needed
        /// </summary>
        /// <param name="table">table for viewing/editing</param>
        /// <param name="cell">selected cell</param>
        /// <param name="parId">parameter ID</param>
        /// <param name="model">active model</param>
        /// <param name="layer">current layer</param>
        public void UpdateCell(DataGridView table, Cell cell, Parameters parId, Model model, EFDC_Layer layer)
        {
            // A null table or cell does nothing. Otherwise the basic rows are applied, and only
            // the mask, connection and boundary layers are redrawn.
            if (table == null || cell == null) return;

            int i = cell.ID - 1;

            try
            {
                // update depth ....
                UpdateCell(table, cell, model);
                float[] data = new float[model.Grid.KC];

                // redisplay
                if (model != null)
                {
                    switch (parId)
                    {
                        case Parameters.GridMask:
                        case Parameters.GridConnection:
                        case Parameters.Boundaries:
                            layer.ReDraw();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from parsing or updating is shown in an error dialog instead of
                // being passed to the caller.
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Update a single cell, WC-layer/BED-layer/
        /// </summary>
        /// <param name="table">table for viewing/editing</param>
        /// <param name="cell">selected cell</param>
        /// <param name="parId">parameter ID</param>
        /// <param name="model">active model</param>
        /// <param name="data">current layer data</param>
        /// <param name="layer">current layer</param>
        public void UpdateCell(DataGridView table, Cell cell, Parameters parId, Model model, float[] data, EE_Surface layer)
        {
            // Applies the basic rows, then reads back the parameter rows BindCell added for this
            // parameter and writes the layer's displayed value into data[i]. The table must still
            // hold the rows from the BindCell call for this cell.
            if (table == null || cell == null) return;

            int i = cell.ID - 1;

            int KC = model.Grid.KC;
            int KB = model.KB;
            // The class counts become 0 when their module is off, so the class loops in the
            // helpers then read no rows.
            int NSXD = model.IsSedimentOn ? model.NSXD : 0;
            int NTOX = model.IsToxicsOn ? model.NTOX : 0;
            int NDYE = model.IsDyeOn ? model.DyeModule.NDYE : 0;

            try
            {
                // update depth ....
                UpdateCell(table, cell, model);

                // redisplay
                if (model != null)
                {
                    WaterQualityModule wqModel = model.WQModule;
                    SedimentModule sedimentModel = model.SedimentModule;
                    SedimentBed sedimentBed = model.SedimentBed;

                    switch (parId)
                    {
                        case Parameters.GridMask:
                        case Parameters.GridConnection:
                        case Parameters.Boundaries:
                            layer.ReDraw();
                            break;

                        // These basic layers only refresh data[i] from the cell, which UpdateCell
                        // has already updated.
                        case Parameters.Bottom_Elevation:
                            if (data == null) break;
                            data[i] = cell.BELV;
                            break;
                        case Parameters.WaterDepth:
                            if (data == null) break;
                            data[i] = cell.Depth;
                            break;
                        case Parameters.WaterElevation:
                            if (data == null) break;
                            data[i] = cell.BELV + cell.Depth;
                            break;
                        // A null data array returns here instead of breaking. The roughness is
                        // also copied into the grid's cell list at the same index.
                        case Parameters.BotRough:
                            if (data == null) return;
                            data[i] = cell.Rough;
                            model.Grid.Cells[i].Rough = cell.Rough;
                            break;

                        // WC
                        case Parameters.Salinity:
                            UpdateRowsWC(model, layer, cell, table, 1, KC, model.SaltModule.IC, data);
                            break;
                        case Parameters.Temperature:
                            UpdateRowsWC(model, layer, cell, table, 1, KC, model.TempModule.IC, data);
                            break;
                        case Parameters.Dye:
                            UpdateRowsWC(model, layer, cell, table, NDYE, KC, model.DyeModule.IC, data);
                            break;
                        case Parameters.Toxics:
                            UpdateRowsWC(model, layer, cell, table, NTOX, KC, model.ToxicModule.ToxWC, data);
                            break;

                        // BED
                        case Parameters.Bed_Map:
                            // Returns without change if no row follows the basic rows. The map ID
                            // is clamped to the parameter's range and truncated to an integer
                            // before it is stored and shown.
                            if (table.Rows.Count <= m_LastRow + 1) break;

                            float mapid = Convert.ToSingle(table.Rows[m_LastRow + 1].Cells[1].Value);
                            model.SedimentBed.BedMap[i] = (int)layer.Parameter.ValueInRange(mapid);
                            data[i] = model.SedimentBed.BedMap[i];
                            break;

                        // After the new thicknesses are read, each class's initial mass in every
                        // layer is recalculated from SetBedMass, so mass stays consistent with
                        // thickness. Only the first NSXD entries of the returned array are used.
                        case Parameters.Bed_Thick:
                            UpdateRowsBed(model, layer, cell, table, KB, sedimentModel.ThicknessIC, data);
                            for (int k = KB - 1; k >= 0; k--)
                            {
                                float[] vals = sedimentBed.SetBedMass(0, i, k, sedimentModel.ThicknessIC[i][k]);
                                for (int n = 0; n < NSXD; n++)
                                {
                                    sedimentModel.MassIC[n][i][k] = vals[n];
                                }
                            }
                            break;

                        case Parameters.Bed_WetDensity:
                            UpdateRowsBed(model, layer, cell, table, KB, sedimentModel.WetDensityIC, data);
                            break;

                        //
                        case Parameters.Bed_Mass:
                            // After the masses are read, each layer's thickness is recalculated
                            // from the total mass over all classes together with that layer's wet
                            // density and porosity. This is the reverse of the Bed_Thick case.
                            UpdateRowsBedMass(model, layer, cell, table, KB, sedimentModel.MassIC, data);
                            for (int k = 0; k < KB; k++)
                            {
                                float totmass = 0f;
                                for (int n = 0; n < NSXD; n++)
                                    totmass += sedimentModel.MassIC[n][i][k];

                                sedimentModel.ThicknessIC[i][k] = sedimentBed.SetBedThickness
                                    (totmass, sedimentModel.WetDensityIC[i][k], sedimentModel.PorosityIC[i][k]);
                            }
                            break;

                        case Parameters.Bed_Frac:
                            // Fractions and bed toxics are read class by class with the bed layer
                            // order, then aggregated for display.
                            UpdateRowsBEDClass(model, layer, cell, table, NSXD, KB, sedimentModel.FractionIC, data);
                            break;

                        case Parameters.Bed_Porosity:
                            UpdateRowsBed(model, layer, cell, table, KB, sedimentModel.PorosityIC, data);
                            break;

                        case Parameters.Bed_Toxics:
                            UpdateRowsBEDClass(model, layer, cell, table, NTOX, KB, model.ToxicModule.BedToxicIC, data);
                            break;

                        case Parameters.SED:
                        case Parameters.SND:
                            // Sediment and sand share the sediment IC array. UpdateRowsWC offsets
                            // the sand class by NSED.
                            UpdateRowsWC(model, layer, cell, table, NSXD, KC, sedimentModel.IC, data);
                            break;

                        case Parameters.SF_Mud:
                        case Parameters.SF_Sand:
                        case Parameters.SF_PercentMud:
                            // The flux rows update the diagenesis maps. data[i] is set from
                            // whichever map the layer shows.
                            UpdateFlux(i, model, table, data, layer);
                            break;

                        // WQ
                        case Parameters.WQ_CHC:
                            // Each water-quality variable maps to IC[1] to IC[21], so the reads
                            // here start one index higher than the GetWQIC columns used in
                            // BindCell.
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[1], data);
                            break;
                        case Parameters.WQ_CHD:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[2], data);
                            break;
                        case Parameters.WQ_CHG:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[3], data);
                            break;
                        case Parameters.WQ_ROC:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[4], data);
                            break;
                        case Parameters.WQ_LOC:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[5], data);
                            break;
                        case Parameters.WQ_DOC:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[6], data);
                            break;
                        case Parameters.WQ_ROP:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[7], data);
                            break;
                        case Parameters.WQ_LOP:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[8], data);
                            break;
                        case Parameters.WQ_DOP:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[9], data);
                            break;
                        case Parameters.WQ_P4D:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[10], data);
                            break;
                        case Parameters.WQ_RON:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[11], data);
                            break;
                        case Parameters.WQ_LON:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[12], data);
                            break;
                        case Parameters.WQ_DON:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[13], data);
                            break;
                        case Parameters.WQ_NHX:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[14], data);
                            break;
                        case Parameters.WQ_NOX:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[15], data);
                            break;
                        case Parameters.WQ_SUU:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[16], data);
                            break;
                        case Parameters.WQ_SAA:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[17], data);
                            break;
                        case Parameters.WQ_COD:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[18], data);
                            break;
                        case Parameters.WQ_DOX:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[19], data);
                            break;
                        case Parameters.WQ_TAM:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[20], data);
                            break;
                        case Parameters.WQ_FCB:
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.IC[21], data);
                            break;
                        case Parameters.WQ_Zone:
                            // Zones are integers, which selects the int[][] overload of
                            // UpdateRowsWC.
                            UpdateRowsWC(model, layer, cell, table, KC, wqModel.WQZone, data);
                            break;

                        case Parameters.WaveHeight:
                        case Parameters.WavePeriod:
                        case Parameters.WaveDirection:
                        case Parameters.WaveLength:
                        case Parameters.WaveVector:
                        case Parameters.WaveDiss:
                        case Parameters.WaveSxx:
                        case Parameters.WaveSyy:
                        case Parameters.WaveSxy:
                        case Parameters.WaveCell:
                            // Dry cells get no wave rows from BindCell, so they are skipped here
                            // as well. This return also leaves the try block early.
                            if (data == null || cell.Depth <= model.HOFF) return;
                            UpdateWave(i, model, table, data, layer);
                            break;


                        // cell.Veg has already been set from the table by UpdateCell. A class
                        // outside 0 to VegClasses.Count is undone by restoring the value still
                        // held in data[i]. For example, with 3 classes the value 4 is rejected.
                        case Parameters.VegClass:
                            int vegClass = cell.Veg;

                            if (vegClass < 0 || vegClass > model.HydroModule.VegClasses.Count)
                            {
                                cell.Veg = (int)data[i];
                                SystemHelpers.DialogService.Show("Vegetation class out of range!");
                                return;
                            }

                            data[i] = vegClass;
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Determine if the layer allows modifying cell or copying to region
        /// </summary>
        /// <param name="layer">object is viewed/edited</param>
        /// <param name="isCopyCell"> if it is for copying cell</param>
        /// <returns></returns>
        public static bool IsEditable(EE_Surface layer, bool isCopyCell)
        {
            // Returns true for layers whose values the user may edit. When isCopyCell is true,
            // layered parameters also require a specific layer (LayerOption >= 0) and enough
            // layers. Any parameter not listed returns false.
            Model activeModel = layer.Model;
            Parameters parId = layer.Parameter.ID;

            switch (parId)
            {
                // BASIC
                case Parameters.WaterElevation:
                case Parameters.WaterDepth:
                case Parameters.BotRough:
                case Parameters.Bottom_Elevation:
                    return true;

                // Shading, Sheltering
                case Parameters.AtmShading:
                case Parameters.WindShelter:
                    return true;

                //
                case Parameters.VegClass:
                case Parameters.Roughness:
                    return true;

                // Viscosity, diffusivity
                case Parameters.AHO:
                case Parameters.AHD:
                case Parameters.AVO:
                case Parameters.ABO:
                    return true;

                // solids, bottom
                case Parameters.Salinity:
                case Parameters.Temperature:
                case Parameters.Dye:
                case Parameters.SFL:
                case Parameters.SED:
                case Parameters.SND:
                case Parameters.Toxics:
                    // limit at the last layer
                    if (!isCopyCell) return true;
                    // Water-column parameters can always be edited. Copying to a region also needs
                    // at least one water layer and a non-negative layer option.
                    return (activeModel.Grid.KC >= 1 && layer.LayerOption >= 0);

                // Bed Properties:Concentration, 
                case Parameters.Bed_WetDensity:
                case Parameters.Bed_Porosity:
                case Parameters.Bed_Thick:
                case Parameters.Bed_Mass:
                case Parameters.Bed_Frac:
                case Parameters.Bed_Toxics:
                case Parameters.Bed_Map:
                    // limit at the last layer
                    if (!isCopyCell) return true;
                    // Bed properties can be copied only when there is more than one bed layer and
                    // a layer is selected.
                    return (activeModel.KB > 1 && layer.LayerOption >= 0);

                // Others: bed rate, loading rate, etc.
                case Parameters.Bed_LoadVector:
                case Parameters.Bed_NetRate:
                case Parameters.Bed_ErosionRate:
                case Parameters.Bed_DepositionRate:
                case Parameters.Bed_ToxicLoad:
                case Parameters.Bed_TAU:
                case Parameters.Bed_LoadMass:
                case Parameters.Bed_LoadFlux:
                case Parameters.Bed_D50Active:
                    // These bed-rate layers use the same test whether or not isCopyCell is set.
                    return activeModel.KB > 1 && layer.LayerOption >= 0;

                case Parameters.Bed_CoreZone:
                    return true;

                // Solar SGZBottom
                case Parameters.Thermal_Thick:
                case Parameters.SGZBottom:
                    return true;

                //Waves
                case Parameters.WaveHeight:
                case Parameters.WavePeriod:
                case Parameters.WaveDirection:
                case Parameters.WaveLength:
                case Parameters.WaveDiss:
                case Parameters.WaveSxx:
                case Parameters.WaveSyy:
                case Parameters.WaveSxy:
                case Parameters.WaveCell:
                    return true;

                // WQ
                case Parameters.WQ_CHC:
                case Parameters.WQ_CHD:
                case Parameters.WQ_CHG:
                case Parameters.WQ_ROC:
                case Parameters.WQ_LOC:
                case Parameters.WQ_DOC:
                case Parameters.WQ_ROP:
                case Parameters.WQ_LOP:
                case Parameters.WQ_DOP:
                case Parameters.WQ_P4D:
                case Parameters.WQ_RON:
                case Parameters.WQ_LON:
                case Parameters.WQ_DON:
                case Parameters.WQ_NHX:
                case Parameters.WQ_NOX:
                case Parameters.WQ_SUU:
                case Parameters.WQ_SAA:
                case Parameters.WQ_COD:
                case Parameters.WQ_DOX:
                case Parameters.WQ_TAM:
                case Parameters.WQ_FCB:
                    return true;

                // Rooted plants
                case Parameters.RP_Shoot:
                case Parameters.RP_Root:
                case Parameters.RP_Epiphyte:
                case Parameters.RP_Detritus:
                    return true;

                case Parameters.SD_SMPON:
                case Parameters.SD_SMPOP:
                case Parameters.SD_SMPOC:
                case Parameters.SD_SMDFN:
                case Parameters.SD_SMDFP:
                case Parameters.SD_SMDFC:
                case Parameters.SD_SM_NH4:
                case Parameters.SD_SM_NO3:
                case Parameters.SD_SM_PO4:
                case Parameters.SD_SM_H2S:
                case Parameters.SD_SM_SI:
                case Parameters.SD_SM_SOD:
                case Parameters.SD_SMBST:
                case Parameters.SD_SMT:
                case Parameters.SD_WQBFNH4:
                case Parameters.SD_WQBFNO3:
                case Parameters.SD_WQBFO2:
                case Parameters.SD_WQBFCOD:
                case Parameters.SD_WQBFPO4D:
                case Parameters.SD_WQBFSAD:
                case Parameters.SD_Zone:
                    return true;

                case Parameters.SF_PO4:
                case Parameters.SF_NH4:
                case Parameters.SF_NO3:
                case Parameters.SF_SAD:
                case Parameters.SF_COD:
                case Parameters.SF_SOD:
                    // The flux parameters can always be edited directly. Copying requires more
                    // than one water layer and a selected layer.
                    if (isCopyCell) return activeModel.Grid.KC > 1 && layer.LayerOption >= 0;
                    return true;

                // no changes, without editing
                default:
                    return false;
            }
        }

        /// <summary>
        /// Update the cell with scale and offset change
        /// </summary>
        /// <param name="cell">cell is viewed/edited</param>
        /// <param name="scale">Value scale</param>
        /// <param name="offset">Value offset</param>
        /// <param name="parId">Parameter ID</param>
        /// <param name="model">Model</param>
        /// <param name="layer">object is viewed/edited</param>
        /// <param name="data">data is viewed/edited</param>
        public void UpdateCellValue(Cell cell, float scale, float offset, Parameters parId, Model model, EE_Surface layer, float[] data)
        {
            // Replaces a single cell value with value × scale + offset in the model array for
            // parId, then mirrors the result into data[i]. A null cell, model or data array does
            // nothing. Parameters without a case are ignored.
            if (cell == null || model == null || data == null) return;

            int i = cell.ID - 1;

            int KC = model.Grid.KC;
            int KB = model.KB;
            int NSXD = model.IsSedimentOn ? model.NSXD : 0;
            int NTOX = model.IsToxicsOn ? model.NTOX : 0;
            int NDYE = model.IsDyeOn ? model.DyeModule.NDYE : 0;

            WaterQualityModule wqModel = model.WQModule;
            WaveModule waveModule = model.WaveModule;
            SedimentModule sedimentModel = model.SedimentModule;

            switch (parId)
            {
                case Parameters.SGZBottom:
                    // Scale and offset are truncated to integers before use. For example, KL 3
                    // with scale 1.5 and offset 2.7 becomes 3 × 1 + 2 = 5.
                    cell.KL = cell.KL * (int)scale + (int)offset;
                    data[i] = cell.KL;
                    break;
                case Parameters.BotRough:
                    cell.Rough = cell.Rough * scale + offset;
                    data[i] = cell.Rough;
                    break;
                case Parameters.Bottom_Elevation:
                    // Only the bottom changes and depth is kept, so the water surface moves by the
                    // same amount as the bed.
                    cell.UpdateBottomDepth(cell.BELV * scale + offset, cell.Depth, model.HOFF);
                    data[i] = cell.BELV;
                    break;
                case Parameters.WaterDepth:
                    // The new depth is set directly and then passed with the unchanged bottom
                    // through UpdateBottomDepth along with HOFF.
                    cell.Depth = cell.Depth * scale + offset;
                    cell.UpdateBottomDepth(cell.BELV, cell.Depth, model.HOFF);
                    data[i] = cell.Depth;
                    break;
                case Parameters.WaterElevation:
                    // The surface is scaled and the depth is derived back from it. For example,
                    // BELV 2, depth 1, scale 1 and offset 0.5 give surface 3.5 and depth 1.5.
                    // data[i] holds the surface, not the depth.
                    float wsel = cell.BELV + cell.Depth;
                    wsel = wsel * scale + offset;
                    cell.UpdateBottomDepth(cell.BELV, wsel - cell.BELV, model.HOFF);

                    data[i] = wsel;
                    break;
                case Parameters.VegClass:
                    // The scaled class is truncated to an integer. Values outside 0 to
                    // VegClasses.Count leave the cell unchanged and show a message.
                    int vegClass = (int)(cell.Veg * scale + offset);

                    if (vegClass < 0 || vegClass > model.HydroModule.VegClasses.Count)
                    {
                        SystemHelpers.DialogService.Show("Vegetation class out of range!");
                        return;
                    }

                    cell.Veg = vegClass;
                    data[i] = vegClass;
                    break;

                case Parameters.AHO:
                    // If the edit changes this cell's map value, HydroModule.AHD is set to minus
                    // its absolute value. It stays negative however many edits follow.
                    float aho = model.HydroModule.MapAHO[i];
                    UpdateCellValue(cell, scale, offset, layer, model.HydroModule.MapAHO, data);
                    if (aho != model.HydroModule.MapAHO[i])
                        model.HydroModule.AHD = -Math.Abs(model.HydroModule.AHD);
                    break;
                case Parameters.AHD:
                    float ahd = model.HydroModule.MapAHD[i];
                    UpdateCellValue(cell, scale, offset, layer, model.HydroModule.MapAHD, data);
                    if (ahd != model.HydroModule.MapAHD[i])
                        model.HydroModule.AHD = -Math.Abs(model.HydroModule.AHD);
                    break;

                case Parameters.Salinity:
                    // Salinity and temperature use the per-cell layer overload, which edits the
                    // layer picked by LayerOption.
                    UpdateCellValue(cell, scale, offset, layer, model.SaltModule.IC, data);
                    break;
                case Parameters.Temperature:
                    UpdateCellValue(cell, scale, offset, layer, model.TempModule.IC, data);
                    break;
                case Parameters.Dye:
                    // Dye, toxic, SFL and sediment arrays are indexed by class, then cell, then
                    // layer, which selects the three-level overload.
                    UpdateCellValue(cell, scale, offset, layer, model.DyeModule.IC, data);
                    break;

                case Parameters.Toxics:
                    UpdateCellValue(cell, scale, offset, layer, model.ToxicModule.ToxWC, data);
                    break;

                case Parameters.SFL:
                    UpdateCellValue(cell, scale, offset, layer, model.SFLModule.IC, data);
                    break;

                case Parameters.SED:
                case Parameters.SND:
                    UpdateCellValue(cell, scale, offset, layer, sedimentModel.IC, data);
                    break;

                case Parameters.RP_Detritus:
                    // Rooted-plant arrays exist only when RPEM is present; otherwise the edit is
                    // skipped.
                    if (model.WQModule.RPEM == null) return;
                    UpdateCellValue(cell, scale, offset, layer, model.WQModule.RPEM.RP_Detritus, data);
                    break;
                case Parameters.RP_Epiphyte:
                    if (model.WQModule.RPEM == null) return;
                    UpdateCellValue(cell, scale, offset, layer, model.WQModule.RPEM.RP_Epiphyte, data);
                    break;
                case Parameters.RP_Root:
                    if (model.WQModule.RPEM == null) return;
                    UpdateCellValue(cell, scale, offset, layer, model.WQModule.RPEM.RP_Root, data);
                    break;
                case Parameters.RP_Shoot:
                    if (model.WQModule.RPEM == null) return;
                    UpdateCellValue(cell, scale, offset, layer, model.WQModule.RPEM.RP_Shoot, data);
                    break;

                case Parameters.Bed_Thick:
                    // Thickness, wet density and porosity are per-cell layer arrays. Mass,
                    // fraction and bed toxics carry a class index as well.
                    UpdateCellValue(cell, scale, offset, layer, sedimentModel.ThicknessIC, data);
                    break;
                case Parameters.Bed_WetDensity:
                    UpdateCellValue(cell, scale, offset, layer, sedimentModel.WetDensityIC, data);
                    break;
                case Parameters.Bed_Mass:
                    UpdateCellValue(cell, scale, offset, layer, sedimentModel.MassIC, data);
                    break;
                case Parameters.Bed_Frac:
                    UpdateCellValue(cell, scale, offset, layer, sedimentModel.FractionIC, data);
                    break;
                case Parameters.Bed_Porosity:
                    UpdateCellValue(cell, scale, offset, layer, sedimentModel.PorosityIC, data);
                    break;
                case Parameters.Bed_Toxics:
                    UpdateCellValue(cell, scale, offset, layer, model.ToxicModule.BedToxicIC, data);
                    break;

                case Parameters.Bed_CoreZone:
                    // The new core number must lie between 0 and the number of cores, inclusive. A
                    // value outside that range leaves LCORENO unchanged.
                    int coreId = (int)(model.SedZLJ.LCORENO[i] * scale + offset);
                    if (coreId < 0 || coreId > model.SedZLJ.Cores.Length)
                    {
                        SystemHelpers.DialogService.Show("Core ID out of range!");
                        return;
                    }

                    model.SedZLJ.LCORENO[i] = coreId;
                    data[i] = coreId;
                    break;

                case Parameters.Thermal_Thick:
                    // The thermal bed thickness is edited only when its array exists.
                    if (model.AtmModule.TBedThk == null) return;
                    model.AtmModule.TBedThk[i] = model.AtmModule.TBedThk[i] * scale + offset;
                    data[i] = model.AtmModule.TBedThk[i];
                    break;

                //
                case Parameters.WQ_CHC:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[1], data);
                    break;
                case Parameters.WQ_CHD:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[2], data);
                    break;
                case Parameters.WQ_CHG:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[3], data);
                    break;
                case Parameters.WQ_ROC:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[4], data);
                    break;
                case Parameters.WQ_LOC:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[5], data);
                    break;
                case Parameters.WQ_DOC:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[6], data);
                    break;
                case Parameters.WQ_ROP:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[7], data);
                    break;
                case Parameters.WQ_LOP:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[8], data);
                    break;
                case Parameters.WQ_DOP:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[9], data);
                    break;
                case Parameters.WQ_P4D:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[10], data);
                    break;
                case Parameters.WQ_RON:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[11], data);
                    break;
                case Parameters.WQ_LON:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[12], data);
                    break;
                case Parameters.WQ_DON:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[13], data);
                    break;
                case Parameters.WQ_NHX:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[14], data);
                    break;
                case Parameters.WQ_NOX:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[15], data);
                    break;
                case Parameters.WQ_SUU:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[16], data);
                    break;
                case Parameters.WQ_SAA:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[17], data);
                    break;
                case Parameters.WQ_COD:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[18], data);
                    break;
                case Parameters.WQ_DOX:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[19], data);
                    break;
                case Parameters.WQ_TAM:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[20], data);
                    break;
                case Parameters.WQ_FCB:
                    UpdateCellValue(cell, scale, offset, layer, wqModel.IC[21], data);
                    break;

                case Parameters.WaveDirection:
                    // Wave arrays are read and written at row 0 of their first index only.
                    waveModule.Direction[0][i] = waveModule.Direction[0][i] * scale + offset;
                    data[i] = waveModule.Direction[0][i];
                    break;
                case Parameters.WaveDiss:
                    waveModule.Dissipation[0][i] = waveModule.Dissipation[0][i] * scale + offset;
                    data[i] = waveModule.Dissipation[0][i];
                    break;
                case Parameters.WaveHeight:
                    waveModule.Height[0][i] = waveModule.Height[0][i] * scale + offset;
                    data[i] = waveModule.Height[0][i];
                    break;
                case Parameters.WaveSxx:
                    waveModule.Sxx[0][i] = waveModule.Sxx[0][i] * scale + offset;
                    data[i] = waveModule.Sxx[0][i];
                    break;
                case Parameters.WaveSxy:
                    waveModule.Sxy[0][i] = waveModule.Sxy[0][i] * scale + offset;
                    data[i] = waveModule.Sxy[0][i];
                    break;
                case Parameters.WaveSyy:
                    waveModule.Syy[0][i] = waveModule.Syy[0][i] * scale + offset;
                    data[i] = waveModule.Syy[0][i];
                    break;
                case Parameters.WaveLength:
                    waveModule.Length[0][i] = waveModule.Length[0][i] * scale + offset;
                    data[i] = waveModule.Length[0][i];
                    break;
                case Parameters.WavePeriod:
                    waveModule.Period[0][i] = waveModule.Period[0][i] * scale + offset;
                    data[i] = waveModule.Period[0][i];
                    break;
                case Parameters.WaveCell:
                    if (model.WaveModule.WaveCells == null) return;
                    // Scale is ignored here. A positive offset marks the cell as a wave cell and
                    // anything else clears it; data shows 1 or 0.
                    model.WaveModule.WaveCells[i] = offset > 0 ? true : false;
                    data[i] = model.WaveModule.WaveCells[i] ? 1 : 0;
                    break;

                // SD QDMARK = 2
                case Parameters.SD_SMPON:
                    // Each diagenesis parameter passes a base position. UpdateCellValue4SD adds
                    // the class and layer options to that base to pick the array.
                    UpdateCellValue4SD(cell, scale, offset, 0, layer, data); break;
                case Parameters.SD_SMPOP:
                    UpdateCellValue4SD(cell, scale, offset, 3, layer, data); break;
                case Parameters.SD_SMPOC:
                    UpdateCellValue4SD(cell, scale, offset, 6, layer, data); break;
                case Parameters.SD_SMDFN:
                    UpdateCellValue4SD(cell, scale, offset, 9, layer, data); break;
                case Parameters.SD_SMDFP:
                    UpdateCellValue4SD(cell, scale, offset, 12, layer, data); break;
                case Parameters.SD_SMDFC:
                    UpdateCellValue4SD(cell, scale, offset, 15, layer, data); break;
                case Parameters.SD_SM_NH4:
                    UpdateCellValue4SD(cell, scale, offset, 18, layer, data); break;
                case Parameters.SD_SM_NO3:
                    UpdateCellValue4SD(cell, scale, offset, 20, layer, data); break;
                case Parameters.SD_SM_PO4:
                    UpdateCellValue4SD(cell, scale, offset, 22, layer, data); break;
                case Parameters.SD_SM_H2S:
                    UpdateCellValue4SD(cell, scale, offset, 24, layer, data); break;
                case Parameters.SD_SM_SI:
                    UpdateCellValue4SD(cell, scale, offset, 26, layer, data); break;
                case Parameters.SD_SM_SOD:
                    UpdateCellValue4SD(cell, scale, offset, 31, layer, data); break;
                case Parameters.SD_SMBST:
                    UpdateCellValue4SD(cell, scale, offset, 29, layer, data); break;
                case Parameters.SD_SMT:
                    UpdateCellValue4SD(cell, scale, offset, 30, layer, data); break;

                // QDMARK=1,
                case Parameters.SD_WQBFNH4:
                    // These parameters pass their own base positions, and UpdateCellValue4SD still
                    // adds the class and layer options to them.
                    UpdateCellValue4SD(cell, scale, offset, 33, layer, data); break;
                case Parameters.SD_WQBFNO3:
                    UpdateCellValue4SD(cell, scale, offset, 34, layer, data); break;
                case Parameters.SD_WQBFO2:
                    UpdateCellValue4SD(cell, scale, offset, 35, layer, data); break;
                case Parameters.SD_WQBFCOD:
                    UpdateCellValue4SD(cell, scale, offset, 36, layer, data); break;
                case Parameters.SD_WQBFPO4D:
                    UpdateCellValue4SD(cell, scale, offset, 37, layer, data); break;
                case Parameters.SD_WQBFSAD:
                    UpdateCellValue4SD(cell, scale, offset, 38, layer, data); break;
                case Parameters.SD_Zone:
                    // The zone map is edited only when it exists. It goes through the integer
                    // overload, which clamps and truncates.
                    if (model.WQModule.SD.WQSedZn == null) return;
                    UpdateCellValue(cell, scale, offset, layer, model.WQModule.SD.WQSedZn, data); break;


                // Each flux parameter selects one slot of WQC47 by position.
                case Parameters.SF_PO4: UpdateCellValue4SF(cell, scale, offset, 0, model, data); break;
                case Parameters.SF_NH4: UpdateCellValue4SF(cell, scale, offset, 1, model, data); break;
                case Parameters.SF_NO3: UpdateCellValue4SF(cell, scale, offset, 2, model, data); break;
                case Parameters.SF_SAD: UpdateCellValue4SF(cell, scale, offset, 3, model, data); break;
                case Parameters.SF_COD: UpdateCellValue4SF(cell, scale, offset, 4, model, data); break;
                case Parameters.SF_SOD: UpdateCellValue4SF(cell, scale, offset, 5, model, data); break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The scaled value is clamped to the parameter's range and then truncated. For example, 2
        /// × 1.5 + 0.4 = 3.4 is stored as 3.
        /// </summary>
        private void UpdateCellValue(Cell cell, float scale, float offset, EE_Surface layer, int[] IC, float[] data)
        {
            int i = cell.ID - 1;

            float val = IC[i] * scale + offset;
            IC[i] = (int)(layer.Parameter.ValueInRange(val));
            data[i] = IC[i];
        }

        /// <summary>
        /// The scaled value is clamped to the parameter's range before it is stored and shown.
        /// </summary>
        private void UpdateCellValue(Cell cell, float scale, float offset, EE_Surface layer, float[] IC, float[] data)
        {
            int i = cell.ID - 1;

            float val = IC[i] * scale + offset;
            IC[i] = layer.Parameter.ValueInRange(val);
            data[i] = IC[i];
        }

        /// <summary>
        /// LayerOption is 1-based, and anything at or below 0 edits layer index 0. For example,
        /// LayerOption 3 edits IC[i][2].
        /// </summary>
        private void UpdateCellValue(Cell cell, float scale, float offset, EE_Surface layer, float[][] IC, float[] data)
        {
            int i = cell.ID - 1;
            int k = layer.LayerOption > 0 ? layer.LayerOption - 1 : 0;

            float val = IC[i][k] * scale + offset;
            IC[i][k] = layer.Parameter.ValueInRange(val);
            data[i] = IC[i][k];
        }

        /// <summary>
        /// Does nothing if the diagenesis array is missing. The array index is pos plus the
        /// zero-based class and layer options; for example, pos 9 with class 2 and layer 1 gives
        /// 10. Only the first element of the innermost dimension is edited.
        /// </summary>
        private void UpdateCellValue4SD(Cell cell, float scale, float offset, int pos, EE_Surface layer, float[] data)
        {
            if (layer.Model.WQModule.SD.SD == null) return;
            var IC = layer.Model.WQModule.SD.SD;

            int c = layer.ClassOption > 0 ? layer.ClassOption - 1 : 0;
            int k = layer.LayerOption > 0 ? layer.LayerOption - 1 : 0;

            int i = cell.ID - 1;
            int ic = pos + c + k;

            float val = IC[ic][i][0] * scale + offset;
            IC[ic][i][0] = layer.Parameter.ValueInRange(val);
            data[i] = IC[ic][i][0];
        }


        /// <summary>
        /// Runs only when the diagenesis array exists and IWQBEN is 0. WQC47 is not indexed by
        /// cell, so every cell edited this way changes the same [pos, 0, 0] entry, and data[i]
        /// shows it.
        /// </summary>
        private void UpdateCellValue4SF(Cell cell, float scale, float offset, int pos, Model model, float[] data)
        {
            if (model.WQModule.SD.SD == null) return;

            if (model.WQModule.IWQBEN != 0) return;

            int i = cell.ID - 1;
            model.WQModule.SD.WQC47[pos, 0, 0] = model.WQModule.SD.WQC47[pos, 0, 0] * scale + offset;
            data[i] = model.WQModule.SD.WQC47[pos, 0, 0];
        }


        /// <summary>
        /// The class index is offset by NSED for sand, as in BindCell. With LayerOption 0 the value
        /// computed from layer 0 is written to every layer without range clamping; for example, 4 ×
        /// 2 + 1 gives 9 in all layers. Otherwise only the selected layer is clamped and stored.
        /// </summary>
        private void UpdateCellValue(Cell cell, float scale, float offset, EE_Surface layer, float[][][] IC, float[] data)
        {
            int i = cell.ID - 1;
            int c = layer.ClassOption > 0 ? layer.ClassOption - 1 : 0;

            if (layer.Parameter.ID == Parameters.SND) c = layer.Model.NSED + c;
            int k = layer.LayerOption > 0 ? layer.LayerOption - 1 : 0;

            float val = IC[c][i][k] * scale + offset;

            if (layer.LayerOption == 0)
            {
                // The layer count is taken from the first class's first cell, so every cell is
                // assumed to have the same number of layers.
                int KC = IC[0][0].Length;
                // Replace all
                for (int kk = 0; kk < KC; kk++)
                {
                    IC[c][i][kk] = val;
                }
            }
            else
            {
                IC[c][i][k] = layer.Parameter.ValueInRange(val);
            }
            //
            data[i] = IC[c][i][k];
        }

        private void UpdateRowsBed(Model model, EE_Surface layer, Cell cell, DataGridView table, int kb, float[][] IC, float[] data)
        {
            // Returns if no row follows the basic rows, meaning BindCell added no bed rows. Each
            // later row is read strictly in the order BindCell listed it.
            if (table.Rows.Count <= m_LastRow + 1) return;

            int idx = cell.ID - 1;
            int row = 0;
            float val;

            // In sediment-flume mode BindCell lists layers from the bottom up (layer 1 first), so
            // this loop reads from layer 1 upward. The non-flume loop below reads in
            // descending layer order.
            if (sedflume)
            {
                // Bottom to top
                for (int kk = 0; kk < kb; kk++)
                {
                    // Each parsed value is clamped to the parameter's range before it is stored
                    // for layer kk.
                    val = Utilities.ParseFltSafe(table.Rows[m_LastRow + row + 1].Cells[1].Value.ToString());
                    IC[idx][kk] = layer.Parameter.ValueInRange(val);
                    row++;
                }

                // 
                float agg = VerticalAggregation.AggregationBedCell(idx, layer.LayerOption, model.SedimentModule.TopLayerIC, kb,
                    model.SedimentModule.ThicknessIC, IC);

                // The layer's displayed value is rebuilt from all layers through
                // AggregationBedCell, using the layer option, the top-layer indices and the
                // thicknesses.
                data[idx] = agg;
                return;
            }

            // Rows are read here from layer KB down to 1, the same order in which BindCell shows
            // non-flume bed layers.
            for (int k = kb - 1; k >= 0; k--)
            {
                // row advances in step with k, so row 0 is layer kb and the last row is layer 1.
                val = Utilities.ParseFltSafe(table.Rows[m_LastRow + row + 1].Cells[1].Value.ToString());
                IC[idx][k] = layer.Parameter.ValueInRange(val);
                row++;
            }

            float agg2 = VerticalAggregation.AggregationBedCell(idx, layer.LayerOption, model.SedimentModule.TopLayerIC, kb,
                model.SedimentModule.ThicknessIC, IC);

            data[idx] = agg2;
        }

        /// <summary>
        /// Reads class-by-layer bed values back and sums them across classes per layer for display.
        /// The ClassOption 0 branch needs nClass × kb rows after the basic rows; the single-class
        /// branch needs kb rows.
        /// </summary>
        private void UpdateRowsBEDClass(Model model, EE_Surface layer, Cell cell, DataGridView table, int nClass, int kb, float[][][] IC, float[] data)
        {
            if (data == null) return;
            if (table.Rows.Count <= m_LastRow + 1) return;

            // The class sums are kept in results.
            float[] results = new float[kb];
            int idx = cell.ID - 1;
            int row = 0;
            int cIdx = layer.ClassOption - 1;
            float val;

            // All 
            if (layer.ClassOption == 0)
            {
                for (int n = 0; n < nClass; n++)
                {
                    for (int kk = kb - 1; kk >= 0; kk--)
                    {
                        val = Utilities.ParseFltSafe(table.Rows[m_LastRow + row + 1].Cells[1].Value.ToString());
                        // In flume mode the first row shown is layer 1, so the descending counter
                        // is mirrored. With kb = 3, kk = 2, 1, 0 maps to indices 0, 1, 2;
                        // otherwise to 2, 1, 0.
                        IC[n][idx][sedflume ? kb - 1 - kk : kk] = layer.Parameter.ValueInRange(val);
                        row++;
                    }
                }

                // sum at class
                for (int kk = kb - 1; kk >= 0; kk--)
                {
                    // Each layer's display value is the sum over every class in that layer.
                    results[kk] = 0;
                    // All fractions have a value at each layer
                    for (int n = 0; n < nClass; n++)
                    {
                        results[kk] += IC[n][idx][kk];
                    }
                }
                // The sums are wrapped as a one-cell array set at index 0, so the aggregation sees
                // this cell's top layer and thickness paired with the summed values.
                data[idx] = VerticalAggregation.AggregationBedCell(0, layer.LayerOption, new[] { model.SedimentModule.TopLayerIC[idx] }, kb,
                    new[] { model.SedimentModule.ThicknessIC[idx] }, new[] { results });
                return;
            }

            // Single Class
            for (int kk = kb - 1; kk >= 0; kk--)
            {
                // The single class uses the same mirrored layer order as the all-class branch.
                int k = sedflume ? kb - 1 - kk : kk;
                val = Utilities.ParseFltSafe(table.Rows[m_LastRow + row + 1].Cells[1].Value.ToString());
                IC[layer.ClassOption - 1][idx][k] = layer.Parameter.ValueInRange(val);
                results[k] = IC[layer.ClassOption - 1][idx][k];
                row++;
            }
            // results is filled here, but the aggregation reads the class's own per-cell array,
            // which now holds the same values.
            data[idx] = VerticalAggregation.AggregationBedCell(idx, layer.LayerOption, model.SedimentModule.TopLayerIC, kb,
                model.SedimentModule.ThicknessIC, IC[cIdx]);
        }

        private void UpdateRowsBedMass(Model model, EE_Surface layer, Cell cell, DataGridView table, int kb, float[][][] IC, float[] data)
        {
            if (table.Rows.Count <= m_LastRow + 1) return;

            int idx = cell.ID - 1;
            int row = 0;
            float val;

            // Uses model.NSXD rather than the sediment-on count the caller passes elsewhere. The
            // flume branch reads layers bottom-up, the other top-down.
            int nFirst = layer.ClassOption > 0 ? layer.ClassOption - 1 : 0;
            // ClassOption 2 reads class index 1 only. ClassOption 0 reads classes 0 to NSXD - 1,
            // each in its own block of kb rows.
            int nLast = layer.ClassOption > 0 ? layer.ClassOption : model.NSXD;
            for (int n = nFirst; n < nLast; n++)
            {
                if (sedflume)
                {
                    // mass unit: kg
                    for (int kk = 0; kk < kb; kk++)
                    {
                        val = Utilities.ParseFltSafe(table.Rows[m_LastRow + row + 1].Cells[1].Value.ToString());
                        // Displayed mass is multiplied by 1000 to undo the 0.001 used in BindCell,
                        // then clamped. For example, 2.5 is stored as 2500.
                        IC[n][idx][kk] = layer.Parameter.ValueInRange(val * 1000f);
                        row++;
                    }

                    continue;
                }

                // mass unit: kg
                for (int kk = kb - 1; kk >= 0; kk--)
                {
                    val = Utilities.ParseFltSafe(table.Rows[m_LastRow + row + 1].Cells[1].Value.ToString());
                    IC[n][idx][kk] = layer.Parameter.ValueInRange(val * 1000f);
                    row++;
                }
            }

            // Update Data array
            float res = VerticalAggregation.AggregationBedCell(model, idx, 1, model.NSXDValid, layer.LayerOption,
                model.SedimentModule.TopLayerIC, kb, model.SedimentModule.ThicknessIC, IC);

            // The aggregated stored mass is scaled by 0.001 back to display units for data[idx].
            data[idx] = res * 0.001f;
        }

        /// <summary>
        /// Reads kl layer rows from the top layer down into the cell's array, clamping each one.
        /// The vertical aggregation for the layer's option and level, given the cell's depth and
        /// bottom, then sets data[idx] from its first element.
        /// </summary>
        private void UpdateRowsWC(Model model, EE_Surface layer, Cell cell, DataGridView table, int kl, float[][] IC, float[] data)
        {
            if (data == null) return;
            if (table.Rows.Count <= m_LastRow + 1) return;

            float[] results = new float[kl];
            int idx = cell.ID - 1;
            int row = 0;
            float val;

            for (int k = kl - 1; k >= 0; k--)
            {
                // row counts up while k counts down, matching the order in which AddRows listed
                // the layers.
                val = Utilities.ParseFltSafe(table.Rows[m_LastRow + row + 1].Cells[1].Value.ToString());
                IC[idx][k] = layer.Parameter.ValueInRange(val);
                results[k] = IC[idx][k];
                row++;
            }

            // 
            float[] agg = VerticalAggregation.ComputeVerticalAggregationByCell(model,
                    cell, layer.LayerOption, results, cell.Depth, cell.BELV, layer.Level);

            data[idx] = agg[0];
        }
        /// <summary>
        /// Integer version of the water-column readback, used for zone maps. Rows are read top-down
        /// and the aggregation is done on float copies.
        /// </summary>
        private void UpdateRowsWC(Model model, EE_Surface layer, Cell cell, DataGridView table, int kl, int[][] IC, float[] data)
        {
            if (data == null) return;
            if (table.Rows.Count <= m_LastRow + 1) return;

            float[] results = new float[kl];
            int idx = cell.ID - 1;
            int row = 0;
            int val;

            for (int k = kl - 1; k >= 0; k--)
            {
                // The text is parsed as a float and truncated; unparsable input keeps the old value.
                val = (int)Utilities.ParseFltSafe(table.Rows[m_LastRow + row + 1].Cells[1].Value.ToString(), IC[idx][k]);
                // The truncated value is clamped and truncated again, so only integers are stored.
                IC[idx][k] = (int)layer.Parameter.ValueInRange(val);
                results[k] = IC[idx][k];
                row++;
            }

            // 
            float[] agg = VerticalAggregation.ComputeVerticalAggregationByCell(model,
                    cell, layer.LayerOption, results, cell.Depth, cell.BELV, layer.Level);

            data[idx] = agg[0];
        }

        /// <summary>
        /// Reads class-by-layer water-column rows. With ClassOption 0, all nClass blocks of kl rows
        /// are read and summed per layer for display. Otherwise one block for class cIdx is read.
        /// </summary>
        private void UpdateRowsWC(Model model, EE_Surface layer, Cell cell, DataGridView table, int nClass, int kl, float[][][] IC, float[] data)
        {
            if (data == null) return;
            if (table.Rows.Count <= m_LastRow + 1) return;

            float[] results = new float[kl];
            int idx = cell.ID - 1;
            int row = 0;
            int cIdx = layer.ClassOption - 1;
            // For SND, cIdx carries the NSED offset used by the single-class branch below.
            if (layer.Parameter.ID == Parameters.SND) cIdx = model.NSED + layer.ClassOption - 1;

            float val;

            // All 
            if (layer.ClassOption == 0)
            {
                for (int n = 0; n < nClass; n++)
                {
                    for (int k = kl - 1; k >= 0; k--)
                    {
                        // The rows are grouped by class, each class from layer kl down to 1,
                        // matching the grouping produced in BindCell.
                        val = Utilities.ParseFltSafe(table.Rows[m_LastRow + row + 1].Cells[1].Value.ToString());
                        IC[n][idx][k] = layer.Parameter.ValueInRange(val);
                        row++;
                    }
                }

                // sum at class
                for (int k = kl - 1; k >= 0; k--)
                {
                    // The displayed profile is the sum of all classes in each layer, then
                    // aggregated vertically.
                    results[k] = 0;
                    // All fractions have a value at each layer
                    for (int n = 0; n < nClass; n++)
                    {
                        results[k] += IC[n][idx][k];
                    }
                }
            }
            else // Single Class
            {
                for (int k = kl - 1; k >= 0; k--)
                {
                    val = Utilities.ParseFltSafe(table.Rows[m_LastRow + row + 1].Cells[1].Value.ToString());
                    // The single-class branch uses cIdx, so for sand the NSED offset applies. For
                    // example, with NSED 2, class 1 is written to IC[2].
                    IC[cIdx][idx][k] = layer.Parameter.ValueInRange(val);
                    results[k] = IC[cIdx][idx][k];
                    row++;
                }
            }

            // 
            float[] agg = VerticalAggregation.ComputeVerticalAggregationByCell(model,
                    cell, layer.LayerOption, results, cell.Depth, cell.BELV, layer.Level);

            // Only the first value of the aggregation result is shown for the cell.
            data[idx] = agg[0];
        }


        /// <summary>
        /// Reads the three flux rows in BindCell's order: mud zone, sand zone, then percent mud. It
        /// uses the same module and IWQBEN == 2 checks as AddRowsFlux, so it does not read rows
        /// that were never added.
        /// </summary>
        private void UpdateFlux(int cellIdx, Model model, DataGridView table, float[] data, EE_Surface layer)
        {
            WaterQualityModule wqModel = model.WQModule;
            if (wqModel == null) return;

            SedimentDiagenesisModule sd = wqModel.SD;
            if (sd == null) return;
            if (wqModel.IWQBEN != 2) return;

            // Zones are parsed as integers and the mud fraction as a float. Text that cannot be
            // parsed keeps the current value.
            sd.IBENMAP[0][cellIdx] = Utilities.ParseInt(table.Rows[m_LastRow + 1].Cells[1].Value.ToString(), sd.IBENMAP[0][cellIdx]);
            sd.IBENMAP[1][cellIdx] = Utilities.ParseInt(table.Rows[m_LastRow + 2].Cells[1].Value.ToString(), sd.IBENMAP[1][cellIdx]);
            sd.XBENMUD[cellIdx] = Utilities.ParseFltSafe(table.Rows[m_LastRow + 3].Cells[1].Value.ToString(), sd.XBENMUD[cellIdx]);

            // data[cellIdx] is set from the map that matches the layer's parameter.
            if (layer.Parameter.ID == Parameters.SF_Mud) data[cellIdx] = sd.IBENMAP[0][cellIdx];
            else if (layer.Parameter.ID == Parameters.SF_Sand) data[cellIdx] = sd.IBENMAP[1][cellIdx];
            else if (layer.Parameter.ID == Parameters.SF_PercentMud) data[cellIdx] = sd.XBENMUD[cellIdx];
        }

        /// <summary>
        /// Reads the six wave rows by position in the order AddRowsWave wrote them: height, Sxx,
        /// Syy, Sxy, dissipation, then the angle, which is stored as Direction. Each value falls
        /// back to its current value when the text cannot be parsed.
        /// </summary>
        private void UpdateWave(int cellIdx, Model model, DataGridView table, float[] data, EE_Surface layer)
        {
            WaveModule wavModel = model.WaveModule;
            wavModel.Height[0][cellIdx] = Utilities.ParseFltSafe(table.Rows[m_LastRow + 1].Cells[1].Value.ToString(), wavModel.Height[0][cellIdx]);
            wavModel.Sxx[0][cellIdx] = Utilities.ParseFltSafe(table.Rows[m_LastRow + 2].Cells[1].Value.ToString(), wavModel.Sxx[0][cellIdx]);
            wavModel.Syy[0][cellIdx] = Utilities.ParseFltSafe(table.Rows[m_LastRow + 3].Cells[1].Value.ToString(), wavModel.Syy[0][cellIdx]);
            wavModel.Sxy[0][cellIdx] = Utilities.ParseFltSafe(table.Rows[m_LastRow + 4].Cells[1].Value.ToString(), wavModel.Sxy[0][cellIdx]);
            wavModel.Dissipation[0][cellIdx] = Utilities.ParseFltSafe(table.Rows[m_LastRow + 5].Cells[1].Value.ToString(), wavModel.Dissipation[0][cellIdx]);
            wavModel.Direction[0][cellIdx] = Utilities.ParseFltSafe(table.Rows[m_LastRow + 6].Cells[1].Value.ToString(), wavModel.Direction[0][cellIdx]);

            // Only these six parameters refresh data[cellIdx]. Other wave layers, such as period
            // or length, keep their displayed value.
            if (layer.Parameter.ID == Parameters.WaveHeight) data[cellIdx] = wavModel.Height[0][cellIdx];
            else if (layer.Parameter.ID == Parameters.WaveSxx) data[cellIdx] = wavModel.Sxx[0][cellIdx];
            else if (layer.Parameter.ID == Parameters.WaveSyy) data[cellIdx] = wavModel.Syy[0][cellIdx];
            else if (layer.Parameter.ID == Parameters.WaveSxy) data[cellIdx] = wavModel.Sxy[0][cellIdx];
            else if (layer.Parameter.ID == Parameters.WaveDiss) data[cellIdx] = wavModel.Dissipation[0][cellIdx];
            else if (layer.Parameter.ID == Parameters.WaveDirection) data[cellIdx] = wavModel.Direction[0][cellIdx];
        }


        #endregion
    }
}
