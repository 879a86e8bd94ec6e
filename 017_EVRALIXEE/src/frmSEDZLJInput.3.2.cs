using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.IO;

using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmSEDZLJInput : frmBase
    {
        //Core Dialog
        void GetCore(SedZLJCore core, int igrd)
        {
            string msg = "";

            Single.TryParse(txtCore_WCDensity.Text, out core.WaterDens);
            Single.TryParse(txtCore_BedDensity.Text, out core.SedDens);
            Double.TryParse(txtEasting.Text, out core.X);
            Double.TryParse(txtNorthing.Text, out core.Y);
            // Out-of-range densities are silently replaced with defaults (1.0 for water, 2.65 for
            // sediment) before the range warnings below run. So 0.5 becomes 1.0 with no message,
            // while 0.75 is kept and later flagged as outside 0.8–1.2.
            if (core.WaterDens < 0.7 || core.WaterDens > 1.5)
                core.WaterDens = 1.0f;
            if (core.SedDens < 1.0 || core.SedDens > 4.0)
                core.SedDens = 2.65f;
            // Too few grid rows for the layer count means the table is not yet rebuilt for m_KB.
            // The method then returns with only densities and coordinates read, and no warning is
            // shown.
            if (dgvCore0.Rows.Count < this.m_KB)
                return;
            float wetDens;
            for (int k = 0; k < this.m_KB; k++)
            {
                // Cells 1–3 hold critical shear, dry density and thickness. Mass fractions start
                // at cell 4, one column per class, up to m_NSXD.
                Single.TryParse(dgvCore0.Rows[k].Cells[1].Value.ToString(), out core.TauC[k]);
                Single.TryParse(dgvCore0.Rows[k].Cells[2].Value.ToString(), out core.DryDens[k]);
                Single.TryParse(dgvCore0.Rows[k].Cells[3].Value.ToString(), out core.LayerThick[k]);
                for (int i = 0; i < m_NSXD; i++)
                    Single.TryParse(dgvCore0.Rows[k].Cells[i + 4].Value.ToString(), out core.MassFrac[k,i]);
            }

            for (int k = 0; k < this.m_KB; k++)
            {
                wetDens = (core.WetDens[k] - core.SedDens) / (1.0f - core.SedDens);
                core.WetDens[k] = (1.0f - wetDens) * core.SedDens;
            }

            // With m_NSEDFLUME == 1 erosion comes from measured rates per shear category.
            // Otherwise it comes from per-layer equation parameters (EA, EN, MaxRate).
            if (m_NSEDFLUME == 1)
            {
                // The shear categories are shared by every core, so the values read here are
                // copied to all other cores.
                core.Tau = GetCoreTau();
                foreach (SedZLJCore wcore in this.m_Cores)
                    if (wcore != core)
                        wcore.Tau = core.Tau;

                this.ERate = new float[this.m_KB, this.m_ITBM];
                for (int k = 0; k < this.m_KB; k++)
                    for (int i = 0; i < this.m_ITBM; i++)
                    {
                        // Row 0 of dgvCore1 holds the shear values, so layer rows start at row 1.
                        // Grid rows are stored in reverse layer order: with m_KB = 3, grid row 1
                        // fills ERate[2], row 2 fills ERate[1], row 3 fills ERate[0]. The
                        // form-level ERate keeps grid order.
                        Single.TryParse(dgvCore1.Rows[k + 1].Cells[i + 1].Value.ToString(), out core.ERate[this.m_KB - 1 - k, i]);
                        this.ERate[k, i] = core.ERate[this.m_KB - 1 - k, i];
                    }
            }
            else
            {
                // Each array is resized to m_KB before reading, so a changed layer count cannot
                // index past the end.
                Common.SystemHelpers.ArrayResize.Resize1D<float>(ref core.EA, this.m_KB);
                Common.SystemHelpers.ArrayResize.Resize1D<float>(ref core.EN, this.m_KB);
                Common.SystemHelpers.ArrayResize.Resize1D<float>(ref core.MaxRate, this.m_KB);
                for (int k = 0; k < this.m_KB; k++)
                {
                    Single.TryParse(dgvCore1.Rows[k].Cells[1].Value.ToString(), out core.EA[k]);
                    Single.TryParse(dgvCore1.Rows[k].Cells[2].Value.ToString(), out core.EN[k]);
                    Single.TryParse(dgvCore1.Rows[k].Cells[3].Value.ToString(), out core.MaxRate[k]);
                }
            }

            if (core.WaterDens < 0.8f || core.WaterDens > 1.2f)
                msg = msg + "Water Density is out of normal range\n";
            if (core.SedDens < 1.0 || core.SedDens > 3.0)
                msg = msg + "Sediment Density is out of normal range\n";

            // Mass fractions are checked only when called with igrd == 0, that is on core switch.
            // Edits in the erosion grid pass 1 and skip this check.
            if (igrd == 0)
            {
                float sum = 0.0f;
                for (int k = 0; k < this.m_KB; k++)
                {
                    sum = 0.0f;
                    // Layers thinner than 1e-6 are treated as empty, and their fractions are not
                    // checked.
                    if (core.LayerThick[k] > 1e-06)
                    {
                        for (int i = 0; i < this.m_NSED; i++)
                            sum = sum + core.MassFrac[k,i];
                        // Fractions given as parts of one are converted to percent. For example
                        // 0.25 + 0.75 = 1.0 becomes 25 and 75. Sums between 1.01 and 99, or above
                        // 101, are reported.
                        if (sum >= 0.99 && sum <= 1.01)
                        {
                            for (int i = 0; i < this.m_NSED; i++)
                                core.MassFrac[k,i] = core.MassFrac[k,i] * 100.0f;
                        }
                        else if (sum < 99 || sum > 101)
                            msg = msg + "  Mass Fractions for Layer " + k.ToString() + " do not add up to 100%\n";
                    }
                }
            }

            if (m_NSEDFLUME == 1)
            {
                for (int i = 1; i < this.m_ITBM; i++)
                {
                    if (core.Tau[i - 1] > core.Tau[i])
                        break;
                }

                for (int k = 0; k < this.m_KB; k++)
                {
                    for (int i = 1; i < this.m_ITBM; i++)
                        if (core.ERate[k, i - 1] > core.ERate[k, i])
                            break;
                }
            }
            else
            {
                for (int k = 0; k < this.m_KB; k++)
                {
                    // Messages number layers from the top as m_KB - k, so storage index 0 appears
                    // as layer m_KB.
                    if (core.EA[k] < 0.0 || core.EN[k] < 0.0)
                        msg = msg + String.Format("  Erosion rate equation parameters for Layer {0} are negative.\n", (this.m_KB - k));
                }
                for (int k = 0; k < this.m_KB; k++)
                {
                    if (core.MaxRate[k] < 0.0)
                        msg = msg + String.Format("  Maximum erosion rate for Layer {0} is negative.\n", (this.m_KB - k));
                }
            }

            // All problems are collected and shown in one message. The values are kept either way.
            if (msg.Length > 0)
                DialogService.Show(msg);
        }
        void SetCore(SedZLJCore core)
        {
            if (core == null)
                return;
            txtCore_BedDensity.Text = core.SedDens.ToString();
            txtCore_WCDensity.Text = core.WaterDens.ToString();
            txtEasting.Text = core.X.ToString();
            txtNorthing.Text = core.Y.ToString();
            BindDgvCore0(core, this.m_SedClasses);
            BindDgvCore1(core);
        }

        #region  Core Interaction
        private void cbxCore_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebinding the combo box raises this event. isloading stops that from saving a
            // half-bound core.
            if (isloading)
                return;

            // The loading flag is restored to its earlier value rather than cleared, so a caller
            // that set it keeps it set.
            bool tload = this.isloading;
            if (this.cbxCore.SelectedIndex < 0 || this.icore < 0)
                return;
            if (this.cbxCore.Items.Count < 1)
                return;

            // The core being left is read back from the grids before the new one is shown. Without
            // this, edits would be lost on switching.
            if (this.m_core != null)
            {
                GetCore(this.m_core, 0);
                this.BindDvgErosions();

            }

            icore = cbxCore.SelectedIndex;
            this.isloading = true;
            // Keeps the spinner in step with the combo box while isloading blocks the spinner's
            // own handler from re-selecting.
            if (icore + 1 < this.nudCoreIdx.Maximum)
                this.nudCoreIdx.Value = icore + 1;
            this.isloading = tload;


            if (this.m_Cores != null)
                if (icore < this.m_Cores.Length)
                {
                    this.m_core = this.m_Cores[icore];
                    SetCore(this.m_core);
                }
        }

        #endregion
     
        #region SEDFlume Initial Conditions

        private void chkVarBed_CheckedChanged(object sender, EventArgs e)
        {
            if (chkVarBed.Checked)
                grbCoreIC.Visible = true;
            else
                grbCoreIC.Visible = false;
        }

        private void rbnCoreIC1_CheckedChanged(object sender, EventArgs e)
        {
            bool state = false;
            // Option 1 hides the file selection controls. Any other choice shows them.
            if (this.rbnCoreIC1.Checked)
                state = false;
            else
                state = true;
            lblCore0.Visible = state;
            lblCore1.Visible = state;
            tbxDSM.Visible = state;
            btnBrowse.Visible = state;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileVarBedDialog = new OpenFileDialog();
                openFileVarBedDialog.Filter = "Polygon ID File (*.P2d)|*.p2d|All Files (*.*)|*.*";
                openFileVarBedDialog.Title = "Assigning SEDZLJ Core Numbers";
                openFileVarBedDialog.InitialDirectory = FolderSettings.GetWorkingFolder("");
                openFileVarBedDialog.ShowDialog(this);

                btnApply.Enabled = false;
                if (openFileVarBedDialog.FileName != "")
                {
                    tbxDSM.Text = openFileVarBedDialog.FileName;
                    // Apply is enabled only when the chosen file exists and the file-based option
                    // is selected.
                    btnApply.Enabled = (File.Exists(openFileVarBedDialog.FileName) && rbnCoreIC2.Checked);
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        #endregion
        #region DataGrid Events

        private void dgvCore0_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            Rectangle rtheader = dgvCore0.DisplayRectangle;

            rtheader.Height = dgvCore0.ColumnHeadersHeight / 2;
            for (int i = 0; i < m_NSXD; i++)
                rtheader.Width += dgvCore0.Columns[i + 4].Width / 2;
            dgvCore0.Invalidate(rtheader);
        }


        private void dgvCore0_KeyDown(object sender, KeyEventArgs e)
        {
            Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.dgvCore0, new DataTable());
        }

        #endregion

        private void frmSEDZLJInput_Resize(object sender, EventArgs e)
        {
            grbSedbedErosion.Size = new System.Drawing.Size(grbSedBed.Width - 237, grbSedBed.Height - 51);
            dgvSed1.Size = new System.Drawing.Size(grbSedbedErosion.Width - 20, grbSedbedErosion.Height - 53);

            grbSedCoreDef.Size = new System.Drawing.Size(tabSEDZLJ.Width - 14, tabSEDZLJ.Height - 62);

            grbCoreIC.Size = new System.Drawing.Size(tabSEDZLJ.Width - 33, tabSEDZLJ.Height - 50);
        }

        void ChangeNSXD()
        {
            // Accepts 0 to 99 sediment classes. An unchanged count returns early, so no resize or
            // prompt follows.
            if (!DataValid.NumericTextValid(errSed, txtNSXD, "the number of sediments is invalid.", null, -1, 0f, 99))
                return;

            int NSED = 0;
            Int32.TryParse(txtNSXD.Text, out NSED);
            if (NSED == this.m_NSED)
                return;

            if (NSED != this.m_model.NSED)
            {
                // Changing the class count resizes boundary conditions and resets initial
                // conditions, so it needs the user's confirmation first.
                if (DialogService.Show("You have made a change in the number of sediments. This will require EE to resize sediment boundary conditions and reset initial conditions!  Continue?",
                    EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                    return;


                // When the bed is initialised from files, those files are read before the arrays
                // are resized, so the resize works on the loaded data.
                if (this.m_zlj.IHTSTRT > 0)
                {
                    IODiagnostic diag = new IODiagnostic(new StatusStrip(), new ToolStripStatusLabel(), new ProgressBar(), "");
                    m_model.SedimentModule.ReadFromFiles(m_model, m_model.WorkPath, diag);
                }

                this.m_NSED = NSED;
                // All classes are treated as cohesive here, with the non-cohesive count set to
                // zero.
                this.m_NSND = 0;

                Common.SystemHelpers.ArrayResize.Resize1D<Single>(ref this.m_ClassMax, this.m_NSXD);
                SedimentModule.ResizeClasses(m_model, ref this.m_SedClasses, this.m_NSED, this.m_NSND, this.m_zlj.Bedload_Cutoff);
                SedZLJModule.ResizeCores(ref this.m_Cores, this.m_INCORE, this.m_KB, this.m_NSXD, this.m_ITBM);

                m_model.NSED = this.m_NSED;
                m_model.NSND = this.m_NSND;
                m_model.KB = this.m_KB;
                this.m_zlj.KB = this.m_KB;

                this.m_sed.ResizeArrays(this.m_model.Grid.LC, this.m_model.KB, this.m_NSED, this.m_model.NSND, this.m_model.SedZLJ.Bedload_Cutoff);
                this.m_model.NSED2 = this.m_NSED;

                if (this.m_bed != null)
                    this.m_bed.ResizeArrays(this.m_model.Grid.LC, this.m_model.KB, this.m_model.NSXD);

                if (this.m_zlj != null)
                    this.m_zlj.ResizeArray();

                m_model.ResizeModuleArrays(m_model.NDYE, m_model.NSED, m_model.NSND, m_model.NTOX);
                // Classes are sized again after the model module arrays are resized, so the class
                // list matches the new counts.
                SedimentModule.ResizeClasses(m_model, ref this.m_SedClasses, this.m_NSED, this.m_NSND, this.m_zlj.Bedload_Cutoff);

                //resize sediment data grid
                dgvSed.Rows.Clear();
                int i = 1;
                foreach (SedimentClass Class in this.m_SedClasses)
                    dgvSed.Rows.Add(new object[] {i++,Class.D50,Class.TCRE.ToString("F2"),Class.TCRSUS.ToString("F2"),Class.DWS,Class.WCLimit});
                dgvSed.Columns[0].ReadOnly = true;
                dgvSed.RowHeadersVisible = false;

                this.BindDgvCore0(m_core, m_SedClasses);
                this.BindClassMax();

                // Restart and file-based starting values no longer match the new class count, so
                // they are switched off.
                m_model.Restart.ISRESTI = 0;
                m_model.Restart.ICONTINUE = 0;
                m_model.SedZLJ.IHTSTRT = 0;
            }

        }

        private void txtKB_KeyDown(object sender, KeyEventArgs e)
        {
            if (e == null || e.KeyCode != Keys.Enter)
                return;
            ChangeKB();
        }

        //Initial Shear Stress Categories
        private void tbxSED204_KeyDown(object sender, KeyEventArgs e)
        {
            if (e == null || e.KeyCode == Keys.Enter)
            {
                // ITBM accepts 0 to 1000. A new count resizes the rate tables and every core.
                if (!DataValid.NumericTextValid(errSed, tbxShearCats, "ITBM is invalid.", null, -1, 0f, 1000))
                    return;
                int num = 0;

                Int32.TryParse(tbxShearCats.Text, out num);
                if (num == this.m_ITBM)
                    return;

                this.m_ITBM = num;

                Common.SystemHelpers.ArrayResize.Resize2D<float>(ref this.ActDep, 3, this.m_NSICM);
                Common.SystemHelpers.ArrayResize.Resize2D<float>(ref this.ERATEND, this.m_ITBM, this.m_NSICM);
                SedZLJModule.ResizeCores(ref this.m_Cores, this.m_INCORE, this.m_KB, this.m_NSXD, this.m_ITBM);
                this.BindDvgErosions();
                int sedcore = this.cbxCore.SelectedIndex;
                if (sedcore >= 0 && sedcore <= this.m_Cores.Length)
                {
                    this.isloading = true;
                    cbxCore.DataSource = null;
                    cbxCore.DataSource = this.m_Cores.ToList();
                    this.isloading = false;
                    this.cbxCore.SelectedIndex = sedcore;
                    this.m_core = this.m_Cores[sedcore];
                    this.BindDvgErosions();
                    this.BindDgvCore1(m_core);
                }
            }
        }

        private void tbxGenSed2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (!DataValid.NumericTextValid(errSed, this.txtDepWCLimit, "Deposition Limit of Water Column Sediments is invalid.", null, -1, 0f, 1))
                    return;
                return;
            }
        }

        private void tbxGenSed2_Leave(object sender, EventArgs e)
        {
            if (!DataValid.NumericTextValid(errSed, this.txtDepWCLimit, "Deposition Limit of Water Column Sediments is invalid.", null, -1, 0f, 1))
                return;
        }

        private void txtNSXD_Leave(object sender, EventArgs e)
        {
            ChangeNSXD();
        }
        private void txtKB_Leave(object sender, EventArgs e)
        {
            ChangeKB();
        }

        private void nudCoreIdx_ValueChanged(object sender, EventArgs e)
        {
            if (this.isloading)
                return;
            // The spinner is 1-based and the combo box is 0-based.
            if (this.nudCoreIdx.Value <= this.m_Cores.Length)
                this.cbxCore.SelectedIndex = (int)(this.nudCoreIdx.Value) - 1;
        }

        #region BedArmoring
        private void chkBedMap_CheckedChanged(object sender, EventArgs e)
        {
            btnBedMap.Enabled = chkBedMap.Checked;
        }
        #endregion
    }

}
