/*
 * Computes per-class sediment properties from grain sizes and densities, moves core data between
 * the core grids and SedzljCore objects, and rebuilds sediment class tables when the class count
 * changes. Switching cores in cbxCore first writes the grids into the current m_core through
 * GetCore, then loads the newly selected core into the grids through SetCore. GetCore reads either
 * a shear-stress and erosion-rate table or per-layer equation parameters, depending on
 * m_NSEDFLUME. Grid key handlers read their grid back and rebind the dependent grids. The
 * isloading flag suppresses the selection handler while controls are set from code.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;
using EVRALIX.Controls;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmSEDZLJInput : frmBase
    {

        /// <summary>
        /// Computes and displays sediment bed erosion parameters based on current temperature,
        /// salinity, and sediment grain size distributions.
        /// </summary>
        private void cmdSedParams0_Click(object sender, EventArgs e)
        {
            // Samples initial conditions at layer index KC - 1, using the value at indices
            // [0][0][il] of each module's IC array.
            int il = m_model.Grid.KC - 1;
            int icore = cbxCore.SelectedIndex;

            bool freshwater = true;
            // With no temperature initial conditions, 20 is used as the temperature.
            float tmpval = m_model.TempModule?.IC == null ? 20f : m_model.TempModule.IC[0][0][il];

            float salinity = 0f;
            float totsed = 0f;

            // salinity
            if (m_model.IsSalinityOn && m_model.SaltModule?.IC != null) {
                // Salinity is read only when salinity is on and has initial conditions; otherwise
                // it stays 0 and the flag keeps its starting value of true.
                freshwater = m_model.SaltModule.IC[0][0][il] > 2;
                salinity = m_model.SaltModule.IC[0][0][il];
            }
            // total sed
            if (m_model.IsSedimentOn && m_model.SedimentModule?.IC != null) {
                // Suspended sediment is summed over all NSXD classes at the same indices and
                // passed to the density calculation.
                for (int n = 0; n < m_model.NSXD; n++) {
                    totsed += m_model.SedimentModule.IC[n][0][il];
                }
            }

            float wdens = WaterScience.WaterDensity(tmpval, salinity, totsed, freshwater);
            float diam = 0, wadens = 0;     //w-water density,d-sediment diameter,a-sdement density

            float z, D, w_s;
            var sw = new StringWriter();
            Report.WriteReportHeader(sw, "Sediment Characteristics", true);
            for (int i = 0; i < dgvSed.Rows.Count; i++) {
                // A cell that does not parse leaves diam at 0, which falls into the invalid-input
                // branch below.
                float.TryParse(dgvSed.Rows[i].Cells[1].Value.ToString(), out diam);
                sw.WriteLine("<h3><b>Sediment Class: {0} &nbsp;| Diameter: {1}</b> (μm)</h3>", i + 1, diam);
                sw.WriteLine("<ul>");
                if (diam > 0) {
                    // For core index 0 the grain density is fixed at 2.65. For other cores the
                    // text box value is used if it lies between 0.5 and 4; otherwise it falls back
                    // to 2.65.
                    if (icore > 0) {
                        float.TryParse(txtCore_BedDensity.Text, out wadens);
                        if (wadens is < 0.5f or > 4f) {
                            wadens = 2.65f;
                        }
                    } else {
                        wadens = 2.65f;
                    }
                    // Writes the chosen density back, so an out-of-range entry is replaced in the
                    // text box.
                    txtCore_BedDensity.Text = wadens.ToString("g7");

                    // For example, 200 µm becomes 0.0002 m before the call.
                    diam = diam / 1e6f;     // Convert um to m
                    // Passes the constant 1e-6 as the third argument; the results are in SI units
                    // and are scaled only for display.
                    var csp = SedimentCalculator.Compute(diam, wadens, 1e-6);
                    sw.WriteLine("<li>Critical Stress: <b>{0:F4}</b> (m²/s²), <b>{1:F4} </b>(N/m²)</li>", csp.CriticalShear, csp.CriticalShear * 1000);
                    sw.WriteLine("<li>Critical Stress for suspension: <b>{0:F4}</b> (m²/s²), <b>{1:F4} </b>(N/m²) (van Rijn 1994)</li>", csp.SuspensionStress, csp.SuspensionStress * 1000);
                    sw.WriteLine("<li>Critical Velocity: <b>{0:F4} </b>(m/s)</li>", csp.CriticalVelocity);
                    // m/s times 100 gives cm/s, and times 86400 seconds gives m/d.
                    sw.WriteLine("<li>Settling Velocity: <b>{0:F4} </b>(cm/s), <b>{1:F4}</b> (m/d) (van Rijn 1994)</li>", csp.SettlingVelocity * 100, csp.SettlingVelocity * 86400);
                    // Restores diam to micrometres because the formulas below divide by 10000 to
                    // work in centimetres.
                    diam *= 1e6f;
                    // Dimensionless grain diameter in cgs units: d(cm) times the cube root of
                    // (density ratio - 1) × 980 / 0.01². The ratio uses wadens × 1000 against
                    // wdens. For example, d = 100 µm with a ratio of 2.65 gives 0.01 × (1617 /
                    // 1e-4)^(1/3) ≈ 2.53.
                    D = (float)(diam / 10000 * Math.Pow((wadens * 1000 / wdens - 1) * 980 / Math.Pow(0.01, 2), 1.0f / 3));
                    // Settling speed from the dimensionless diameter: 0.01/d(cm) × (√(25 + 1.2D²)
                    // − 5)^1.5. With D ≈ 2.53 and d = 0.01 cm this gives about 0.607 cm/s.
                    z = (float)(0.01 / (diam * 0.0001) * Math.Pow(Math.Sqrt(25 + 1.2 * Math.Pow(D, 2)) - 5, 1.5));
                    w_s = z;
                    // cm/s times 864 gives m/d, because 0.01 m × 86400 s = 864. So 0.607 cm/s is
                    // about 524 m/d.
                    sw.WriteLine("<li>Settling Velocity: <b>{0:F4}</b> (cm/s), <b>{1:F4}</b> (m/d) (Cheng 1998)</li>", w_s, w_s * 864);
                } else {
                    sw.WriteLine("<li><b>Invalid Inputs</b></li>");
                }
                sw.WriteLine("</ul>");
            }
            Report.WriteReportFooter(sw);

            // Create and show report
            var frmrpt = new frmReport("EFDC+ Explorer: Sediment Characteristics", sw.ToString(), "");
            // Centering is applied first and then overridden by Left and Top, which place the
            // report beside the right edge of this form.
            Utilities.SetControlCenter(this, frmrpt);
            frmrpt.TopMost = true;
            frmrpt.Left = Left + Width;
            frmrpt.Top = Top;
            frmrpt.Width = 500;
            frmrpt.Height = 720;
            frmrpt.Show();
            Cursor = Cursors.Default;
        }


        /// <summary>
        /// Populates the critical shear, suspension shear, and settling velocity for each sediment
        /// size class in the table above.
        /// </summary>
        private void cmdSedParams1_Click(object sender, EventArgs e)
        {
            int il = m_model.Grid.KC - 1;
            int icore = cbxCore.SelectedIndex;
            bool freshwater = true;

            // Stops before the loop when the grain size table is empty.
            if (dgvSed.Rows.Count < 1) {
                DialogService.Show("Please enter the grain size option.");
                return;
            }

            float diam = 0, wadens = 0;     //w-water density,d-sediment diameter,a-sdement density
            float tmpval = m_model.TempModule?.IC == null ? 20 : m_model.TempModule.IC[0][0][il];

            float salinity = 0, totsed = 0;

            // salinity
            if (m_model.IsSalinityOn && m_model.SaltModule?.IC != null) {
                freshwater = m_model.SaltModule.IC[0][0][il] > 2;
                salinity = m_model.SaltModule.IC[0][0][il];
            }
            // total sed
            if (m_model.IsSedimentOn && m_model.SedimentModule?.IC != null) {
                for (int n = 0; n < m_model.NSXD; n++) {
                    totsed += m_model.SedimentModule.IC[n][0][il];
                }
            }

            float wdens = WaterScience.WaterDensity(tmpval, salinity, totsed, freshwater);
            // Rows are indexed by class position, so dgvSed needs at least as many rows as
            // m_SedClasses has classes.
            for (int m = 0; m < m_SedClasses.Count; m++) {
                float.TryParse(dgvSed.Rows[m].Cells[1].Value.ToString(), out diam);
                // Only negative sizes are rejected. A zero or unparsed size (0) still goes to the
                // calculator.
                if (diam < 0) {
                    DialogService.Show($"Invalid input grain size at row {(m + 1)}");
                    return;
                }
                if (icore > 0) {
                    float.TryParse(txtCore_BedDensity.Text, out wadens);
                    if (wadens is < 0.5f or > 4f) {
                        wadens = 2.65f;
                    }
                } else {
                    wadens = 2.65f;
                }
                txtCore_BedDensity.Text = wadens.ToString("g7");

                diam = diam / 1e6f;     // Convert um to m
                var csp = SedimentCalculator.Compute(diam, wadens, 1e-6);
                // Results are written as text with 3 significant digits. Both stresses are
                // multiplied by 1e4 and the settling velocity by 1e2 from the calculator's SI
                // values.
                dgvSed.Rows[m].Cells[2].Value = $"{csp.CriticalShear * 1e4:G3}";
                dgvSed.Rows[m].Cells[3].Value = $"{csp.SuspensionStress * 1e4:G3}";
                dgvSed.Rows[m].Cells[4].Value = $"{csp.SettlingVelocity * 1e2:G3}";
            }
        }

        /// <summary>
        /// Gets the array of applied shear stresses from the data
        /// entry table for the SEDFlume option.
        /// </summary>
        private float[] GetCoreTau()
        {
            // Returns all zeros unless the SEDFlume option is active.
            var tau = new float[m_ITBM];
            if (m_NSEDFLUME == 1) {
                for (int n = 0; n < m_ITBM; n++) {
                    // Shear stresses come from row 0 of dgvCore1, starting at column 1. Entries
                    // beyond the grid's column count stay 0.
                    if (n + 1 < dgvCore1.ColumnCount) {
                        float.TryParse(dgvCore1.Rows[0].Cells[n + 1].Value.ToString(), out tau[n]);
                    }
                }
            }
            return tau;
        }

        /// <summary>
        /// Gets the erosion parameters, bed type, and water density from
        /// the data table into the class.
        /// </summary>
        private void GetCore(SedzljCore core, int igrd)
        {
            float erate;
            string msg = "";

            // An unparsed text leaves 0, which the range checks below replace with defaults.
            float.TryParse(txtCore_WCDensity.Text, out float waterdens);
            float.TryParse(txtCore_BedDensity.Text, out float graindens);
            core.X = txtEasting.Text.ParseTo(0D);
            core.Y = txtNorthing.Text.ParseTo(0D);
            core.WaterDens = waterdens;
            core.AvgGrainDensity = graindens;
            // Water density outside 0.7–1.5 becomes 1, and grain density outside 1–4 becomes 2.65.
            // Values kept here can still trigger the narrower warnings further down.
            if (core.WaterDens < 0.7 || core.WaterDens > 1.5) {
                core.WaterDens = 1;
            }
            if (core.AvgGrainDensity is < 1 or > 4) {
                core.AvgGrainDensity = 2.65f;
            }

            // Transfer data from the datagridview to m_cores
            if (dgvCore0.Rows.Count < m_KB) {
                return;
            }
            for (int k = 0; k < m_KB; k++) {
                float.TryParse(dgvCore0.Rows[k].Cells[1].Value.ToString(), out float taucrit);
                float.TryParse(dgvCore0.Rows[k].Cells[2].Value.ToString(), out float drydens);
                float.TryParse(dgvCore0.Rows[k].Cells[3].Value.ToString(), out float thickness);
                core.Layers[k].TauCritical = taucrit;
                core.Layers[k].DryDensity = drydens;
                core.Layers[k].Thickness = thickness;
                for (int i = 0; i < m_NSXD; i++) {
                    float.TryParse(dgvCore0.Rows[k].Cells[i + 4].Value.ToString(), out erate);
                }
                for (int i = 0; i < m_NSXD; i++) {
                    // Size fractions come from columns 4 onward, one column per class.
                    core.Layers[k].SizeDistribution[i] = double.Parse(dgvCore0.Rows[k].Cells[i + 4].Value.ToString());
                }
            }

            // Recompute wet densities
            for (int k = 0; k < m_KB; k++) {
                var layer = core.Layers[k];
                // Porosity is 1 − dry/grain density, and wet density is dry + porosity × water.
                // For example, dry 1.3, grain 2.65 and water 1 give porosity 0.509 and wet density
                // 1.809.
                var poro = 1.0 - layer.DryDensity / core.AvgGrainDensity;
                layer.WetDensity = layer.DryDensity + poro * core.WaterDens;
            }

            if (m_NSEDFLUME == 1) {
                // SEDFLUME method
                var tau = GetCoreTau();
                // Stores the applied shear stresses as doubles in the shared control data. The
                // ordering checks below read them from there.
                m_zlj.ControlData.ShearStressApplied = tau.Select(t => (double)t).ToList();
                // Reallocated on each call. ERate keeps the grid's row order, unlike the core
                // layers.
                ERate = new float[m_KB, m_ITBM];
                for (int k = 0; k < m_KB; k++) {
                    for (int i = 0; i < m_ITBM; i++) {
                        erate = 0;
                        // Row k + 1 is used because row 0 holds the shear stresses. Column i + 1
                        // skips the label column.
                        float.TryParse(dgvCore1.Rows[k + 1].Cells[i + 1].Value.ToString(), out erate);

                        // Erosion layers are in reverse order
                        int nill = m_KB - k - 1;

                        core.Layers[nill].ErosionRates.ErosionRate[i] = erate;

                        ERate[k, i] = erate;
                    }
                }

            }
            else {
                // The equation option reads the multiplier, exponent and maximum rate from columns
                // 1–3, in the same layer order as the grid.
                for (int k = 0; k < m_KB; k++) {
                    float.TryParse(dgvCore1.Rows[k].Cells[1].Value.ToString(), out float expmult);
                    float.TryParse(dgvCore1.Rows[k].Cells[2].Value.ToString(), out float expvalue);
                    float.TryParse(dgvCore1.Rows[k].Cells[3].Value.ToString(), out float max_eros);
                    core.Layers[k].ErosionRates.ExpMultiplier = expmult;
                    core.Layers[k].ErosionRates.ExpExponent = expvalue;
                    core.Layers[k].ErosionRates.MaxErosionRate = max_eros;
                }
            }

            // Check for valid inputs
            if (core.WaterDens is < 0.8f or > 1.2f) {
                msg += $"Water Density is out of normal range\n";
            }
            if (core.AvgGrainDensity is < 1 or > 3) {
                msg += $"Sediment Density is out of normal range\n";
            }

            //  Check if Sediment Distribution add up to 100% only when grid type is IGRIDTYPE=0
            if (igrd == 0) {
                float tot = 0;
                for (int k = 0; k < m_KB; k++) {
                    tot = 0;
                    // Layers of 1e-6 thickness or less are not checked.
                    if (core.Layers[k].Thickness > 0.000001) {
                        for (int i = 0; i < m_NSED; i++) {
                            tot += (float)core.Layers[k].SizeDistribution[i];
                        }
                        // A sum within 0.99–1.01 is taken as fractions and scaled to percent; for
                        // example, 0.4 and 0.6 become 40 and 60. Any other sum outside 99–101,
                        // such as 50, is reported.
                        if (tot is >= 0.99f and <= 1.01f) {
                            for (int i = 0; i < m_NSED; i++) {
                                core.Layers[k].SizeDistribution[i] *= 100;
                            }
                        } else if (tot is < 99 or > 101) {
                            msg = $"{msg}  Mass Fractions for Layer {k} do not add up to 100%\n";
                        }
                    }
                }
            }

            // Check if SEDFlume Option
            if (m_NSEDFLUME == 1) {
                for (int i = 1; i < m_ITBM; i++) {
                    if (m_zlj.ControlData.ShearStressApplied[i - 1] > m_zlj.ControlData.ShearStressApplied[i]) {
                        break;
                    }
                }
                for (int k = 0; k < m_KB; k++) {
                    for (int i = 1; i < m_ITBM; i++) {
                        if (core.Layers[k].ErosionRates.ErosionRate[i - 1] > core.Layers[k].ErosionRates.ErosionRate[i]) {
                            break;
                        }
                    }
                }

                // Regular SEDZLJ and BEDLC Method - Eroso Rate can be in descending order
            } else {
                for (int k = 0; k < m_KB; k++) {
                    if (core.Layers[k].ErosionRates.ExpMultiplier < 0 || core.Layers[k].ErosionRates.ExpExponent < 0) {
                        // Layers are reported as m_KB − k. For example, k = 0 with m_KB = 3 is
                        // shown as Layer 3.
                        msg = $"{msg}  Erosion rate equation parameters for Layer {m_KB - k} are negative.\n";
                    }
                }
                for (int k = 0; k < m_KB; k++) {
                    if (core.Layers[k].ErosionRates.MaxErosionRate < 0) {
                        msg = $"{msg}  Maximum erosion rate for Layer {m_KB - k} is negative.\n";
                    }
                }
            }

            // All warnings are shown together in one dialog. The values have already been stored
            // in the core either way.
            if (msg.Length > 0) {
                DialogService.Show(msg);
            }

        }

        /// <summary>
        /// Binds the controls with the information of the core.
        /// </summary>
        private void SetCore(SedzljCore core)
        {
            // A null core leaves the controls unchanged.
            if (core == null) {
                return;
            }
            txtCore_BedDensity.Text = core.AvgGrainDensity.ToString("g7");
            txtCore_WCDensity.Text = core.WaterDens.ToString("g7");
            txtEasting.Text = core.X.ToString("g9");
            txtNorthing.Text = core.Y.ToString("g9");
            BindDgvCore0(core, m_SedClasses.ClassList);
            BindDgvCore1(core);
        }

        private void cbxCore_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while controls are being set from code.
            if (isloading) {
                return;
            }
            var loading = isloading;

            // icore is the previously selected index and is checked before it is replaced.
            if (cbxCore.SelectedIndex < 0 || icore < 0) {
                return;
            }

            if (cbxCore.Items.Count < 1) {
                return;
            }

            // Save the current core
            if (m_core != null) {
                // Saves the grids into the core being left before m_core is switched. Passing 0
                // enables the mass-fraction check.
                GetCore(m_core, 0);
                BindDvgErosions();
            }
            icore = cbxCore.SelectedIndex;
            // isloading is held true while nudCoreIdx is set, so this handler returns early if it
            // is re-entered. The prior value is restored afterwards.
            isloading = true;
            // The spinner is updated only when icore + 1 is below its maximum.
            if ((decimal)(icore + 1) < nudCoreIdx.Maximum) {
                nudCoreIdx.Value = icore + 1;
            }
            isloading = loading;

            // Select Core
            if (m_Cores == null || icore >= m_Cores.Count) {
                return;
            }
            m_core = m_Cores[icore];
            SetCore(m_core);
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try {
                var sfd = new SaveFileDialog {
                    Title = @"Export SEDFlume Labels",
                    InitialDirectory = FolderSettings.GetWorkingFolder(),
                    Filter = @"Data Files|*.dat;*.txt|All Files (*.*)|*.*"
                };
                // Calls the selection handler so the edits shown in the grids are saved into the
                // current core before the cores are written.
                cbxCore_SelectedIndexChanged(sender, e);
                if (sfd.ShowDialog(this) == DialogResult.OK) {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sfd.FileName));
                    try {
                        using (var sw = new StreamWriter(sfd.FileName)) {
                            foreach (var core in m_Cores) {
                                // One line per core: X right-aligned in 12 characters and Y in 11,
                                // both with 3 decimals, followed by the ID.
                                sw.WriteLine($"{core.X,12:F3} {core.Y,11:F3} {core.ID}");
                            }
                        }
                    } catch (Exception ex) {
                        // File write errors are reported here. Any other error is caught by the
                        // outer handler.
                        CommonLib.ShowReadWriteFileError(sfd.FileName, ex);
                    }
                }

            } catch (Exception ex) {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void dgvSed_KeyDown(object sender, KeyEventArgs e)
        {
            // A new, empty DataTable is passed to the shared key handler on each key press.
            var dt = new DataTable();
            DataGrid.dgvData_KeyDown(sender, e, dgvSed, dt);
            // Reads the edited grid back into the sediment classes before the core
            // size-distribution columns are rebuilt from the class list.
            GetDgvSed();

            // Resets the size distributions to use the new size definitions.
            BindDgvCore0(m_core, m_SedClasses.ClassList);
            BindClassMax();
        }

        private void dgvSed1_KeyDown(object sender, KeyEventArgs e)
        {
            var dt = new DataTable();
            DataGrid.dgvData_KeyDown(sender, e, dgvSed1, dt);
            // Reads the grid first, so the erosion and core tables are rebuilt from the updated
            // values.
            GetDgvSed1();

            // Refreshes the erosion rate table to match the bed option
            // Refreshes the core dataset to match the shear stress array (if SEDFLUME rates are used)
            BindDvgErosions();
            BindDgvCore1(m_core);
        }

        /// <summary>
        /// Causes the dgvcore0 grid to redraw after the scroll event.
        /// </summary>
        private void dgvCore0_Scroll(object sender, ScrollEventArgs e)
        {
            // Limits the invalidated area to the upper half of the column headers.
            var rect = dgvCore0.DisplayRectangle;
            rect.Height = dgvCore0.ColumnHeadersHeight / 2;
            for (int k = 0; k < m_NSXD; k++) {
                rect.Width = dgvCore0.Columns[k + 4].Width / 2;
            }
            dgvCore0.Invalidate(rect);
        }

        private void dgvErosion_KeyDown(object sender, KeyEventArgs e)
        {
            var reset = new DataTable();

            // The key is handled before the isloading check, so grid edits go through even while
            // loading. Only the QC step is skipped.
            DataGrid.dgvData_KeyDown(sender, e, dgvErosion, reset);
            if (isloading) {
                return;
            }
            // Quality checks run only for SEDFlume rates, on the cell that is current after the
            // key press.
            if (m_NSEDFLUME == 1) {
                var row = dgvErosion.CurrentCell.RowIndex;
                var col = dgvErosion.CurrentCell.ColumnIndex;
                ErosionRates_QC(row, col, true);
            }
        }

        private void dgvCore1_KeyDown(object sender, KeyEventArgs e)
        {
            var reset = new DataTable();
            DataGrid.dgvData_KeyDown(sender, e, dgvCore1, reset);

            // Refreshes the datagridview
            GetCore(m_core, 1);
            BindDvgErosions();
        }

        private void txtNSXD_KeyDown(object sender, KeyEventArgs e)
        {
            // The count is applied only when Enter is pressed.
            if (e.KeyCode != Keys.Enter) {
                return;
            }
            ChangeNSXD();
        }

        private void ChangeNSXD()
        {
            // Accepts whole numbers from 0 to 99; otherwise validation shows an error and nothing
            // changes.
            if (!DataValid.NumericTextValid(errSed, txtNSXD, $"the number of sediments is invalid.", null, -1, 0, 99)) {
                return;
            }

            int.TryParse(txtNSXD.Text, out int nsxd);
            // An unchanged count does nothing.
            if (nsxd == m_NSED) {
                return;
            }
            // The resize runs only after the user confirms. Answering No leaves every array and
            // the table unchanged.
            if (nsxd != m_model.NSED) {
                if (DialogService.Show("You have made a change in the number of sediments. " +
                    "This will require EE to resize sediment boundary conditions and " +
                    "reset initial conditions!  Continue?",
                    EE_Config.ApplicationName(),
                    MessageBoxButtons.YesNo) == DialogResult.No) {
                    return;
                }

                // When IHTSTRT is above 0, sediment data is reloaded from the files in the work
                // path before resizing.
                if (m_zlj.IHTSTRT > 0) {
                    m_model.SedimentModule.ReadFromFiles(m_model, m_model.WorkPath);
                }

                // The new count is taken as all NSED classes, with NSND reset to 0.
                m_NSED = nsxd;
                m_NSND = 0;
                ArrayResize.Resize1D<float>(ref m_ClassMax, m_NSXD);

                // Resize Core Data
                SedZLJModule.ResizeDataCores(m_Cores, m_INCORE, m_KB, m_NSXD, m_ITBM);

                // Sediment dimensions.
                m_model.NSED = m_NSED;
                m_model.NSND = m_NSND;
                m_model.KB = m_KB;

                // The sediment module arrays are resized with the grid cell count LC, KB layers,
                // the new class counts and the bedload size cutoff.
                m_sed.ResizeArrays((int)m_model.Grid.LC, m_model.KB, m_NSED, m_model.NSND, m_model.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff);
                m_model.NSED2 = m_NSED;

                if (m_bed != null) {
                    m_bed.ResizeArrays((int)m_model.Grid.LC, m_model.KB, m_model.NSXD);
                }

                if (m_zlj != null) {
                    m_zlj.ResizeArray();
                }

                // Action to resize the toxics arrays after changing the sediment solver
                // NSED2 should be the sum of sands and cohesives, uses NSED2 for maneuvering between solvers
                // Callback to Model.cs
                m_model.ResizeModuleArrays(m_model.TracerModule.ClassCount, m_model.NSED, m_model.NSND, m_model.ChemFate.ClassCount, m_model.WQModule.NWQV);

                // Resize the sediment classes
                SedZLJModule.ResizeClasses(m_model, m_SedClasses, m_NSED+m_NSND, m_zlj.ControlData.Bedload.SizeCutoff);
                // The handler is detached while the rows are repopulated, so adding rows does not
                // raise cell-change processing. It is reattached afterwards.
                dgvSed.CellValueChanged -= dgvSed_CellValueChanged;
                dgvSed.Rows.Clear();
                int row = 1;
                foreach (var item in m_SedClasses) {
                    dgvSed.Rows.Add(new object[] {
                        row++,
                        item.EffectiveDiameter.ToString("g7"),
                        item.Shears.TauCritical.ToString("F2"),
                        item.Shears.TauCriticalResusp.ToString("F2"),
                        item.SettlingSpeed.ToString("g7"),
                        item.WCLimit.ToString("g7")
                    });
                }
                dgvSed.CellValueChanged += dgvSed_CellValueChanged;
                dgvSed.Columns[0].ReadOnly = true;
                dgvSed.RowHeadersVisible = false;
                BindDgvCore0(m_core, m_SedClasses.ClassList);
                BindClassMax();

                // Set the sediment initial conditons to a cold start
                m_model.JsonInputData.RunControl.RestartOptions.Read = false;
                m_model.JsonInputData.RunControl.RestartOptions.BathyOverwrite = false;
                m_model.JsonInputData.RunControl.RestartOptions.Continuation = false;
                m_model.SedimentModule.SedZLJ.IHTSTRT = 0;
            }
        }

        private void ChangeNSED()
        {
            // Uses the same 0–99 validation as ChangeNSXD but asks for no confirmation. It updates
            // only the form's class arrays, core data and table, not the model's counts or module
            // arrays.
            if (!DataValid.NumericTextValid(errSed, txtNSXD, $"NSED is invalid.", null, -1, 0, 99)) {
                return;
            }

            int nsed = txtNSXD.Text.ParseTo(0);
            if (nsed == m_NSED) {
                return;
            }
            m_NSED = nsed;
            // Resized to the total class count NSED + NSND.
            ArrayResize.Resize1D<float>(ref m_ClassMax, m_NSED + m_NSND);

            // Resize the sediment classes
            SedZLJModule.ResizeClasses(m_model, m_SedClasses, m_NSED + m_NSND, m_zlj.ControlData.Bedload.SizeCutoff);

            // Resize Core Data
            SedZLJModule.ResizeDataCores(m_Cores, m_INCORE, m_KB, m_NSXD, m_ITBM);

            // Rebind sediment grid
            dgvSed.Rows.Clear();
            int row = 1;
            foreach (var item in m_SedClasses) {
                dgvSed.Rows.Add(new object[] {
                    row++,
                    item.EffectiveDiameter.ToString("g7"),
                    item.Shears.TauCritical.ToString("F2"),
                    item.Shears.TauCriticalResusp.ToString("F2"),
                    item.SettlingSpeed.ToString("g7"),
                    item.WCLimit.ToString("g7")
                });
            }
            dgvSed.Columns[0].ReadOnly = true;
            dgvSed.RowHeadersVisible = false;
            BindDgvCore0(m_core, m_SedClasses.ClassList);
            BindClassMax();
        }

    }
}
