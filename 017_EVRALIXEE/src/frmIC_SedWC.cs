/*
 * A dialog for editing per-class initial conditions of water-column sediments. SetControls binds
 * the model's sediment classes to the combo box, deep-clones the model's IC array into m_values
 * and shows the first class's water-column average. Modify sends m_values to an interpolation
 * dialog, takes its results, shows the new average and runs SedWCIC_QAQCCheck, which updates class
 * flags and may turn off restart options. OK writes m_values back into the model and raises the
 * refresh callback. SetControls must run before any event handler, since they all dereference
 * m_model.
 */
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public class frmIC_SedWC : frmBase
    {
        #region "Class variables"
   
        private Model m_model;
        /// <summary>
        /// Working copy of the per-class IC arrays; the first index selects the sediment class
        /// passed to WCAverage.
        /// </summary>
        private float[][][] m_values;

        /// <summary>
        /// Baseline average for the shown class, compared in SedWCIC_QAQCCheck with the average
        /// after a modification.
        /// </summary>
        private float OriginalSedWCIC;

        #endregion

        #region "Members"

        /// <summary>
        /// Caller-supplied callback, raised only from the OK handler after the model has been
        /// updated.
        /// </summary>
        EventHandler OnRefreshData = null;

        #endregion

        #region "Designer variables"

        private IContainer components = null;
        private GroupBox groupBox3;
        private Label label11;
        private CheckBox cbxUseIC;
        private ComboBox cbxClass;
        private Button btnModifyIC;
        private TextBox txtAverageValue;
        private Label label3;
        private Button btnCancel;
        private Button btnOK;

        #endregion

        #region "Constructors"

        public frmIC_SedWC()
            : base()
        {
            InitializeComponent();
        }

        public frmIC_SedWC(Model model, EventHandler OnRefreshEventHandler)
            : this()
        {
            SetControls(model);
            OnRefreshData = OnRefreshEventHandler;
        }

        #endregion

        #region "Methods"

        public void SetControls(Model model)
        {
            if (model == null) return;
            m_model = model;

            // Clearing the data source first forces the combo box to rebind when SetControls is
            // called again.
            cbxClass.DataSource = null;
            cbxClass.DataSource = m_model.SedimentModule.Classes;
            // The first class is selected to match m_values[0], which is averaged below.
            cbxClass.SelectedIndex = 0;

            int numI = m_model.Grid.LC;
            int numK = m_model.NSXD;
            int numJ = m_model.Grid.KC;
            ArrayResize.Resize3D(ref m_values, numK, numI, numJ);
            // The clone is what gets edited, so the model's own array is replaced only when
            // GetControls assigns it back.
            m_values = DeepCopyByExpressionTrees.DeepClone<float[][][]>(
                m_model.SedimentModule.IC);

            if (m_values != null)
            {
                float[] result = m_model.SedimentModule.WCAverage(m_values[0], -1, null, null, false);
                txtAverageValue.Text = string.Format("{0:F3}", result[0]);
                OriginalSedWCIC = result[0];
            }
        }


        public void GetControls()
        {
            if (m_model != null)
            {
                // Stores the reference itself; later edits to m_values would reach the model.
                m_model.SedimentModule.IC = m_values;
            }
        }

        #endregion

        #region "Events"

        /// <summary>
        /// btnOK carries DialogResult.OK, so the form closes after this handler returns.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetControls();
            if (OnRefreshData != null)
            {
                OnRefreshData(sender, null);
            }
        }

        private void btnModifyIC_Click(object sender, EventArgs e)
        {
            int iClass = cbxClass.SelectedIndex;

            frmInterpClass<SedimentBase> mapDlg = new frmInterpClass<SedimentBase>(m_model.Grid, m_values, m_model.SedimentModule.Classes, iClass, 6);
            mapDlg.Text = string.Format("{0}: {1}", Constants.InterpolationFormTitle, "Sediments");

            Utilities.SetControlCenter(this, mapDlg);
            if (mapDlg.ShowDialog(this) == DialogResult.OK)
            {
                m_values = mapDlg.Results;

                // to display the synchronized SedimaentClass value
                float[] result = m_model.SedimentModule.WCAverage(m_values[iClass], -1, null, null, false);

                txtAverageValue.Text = string.Format("{0:F3}", result[0]);

                // The baseline is the average from load time or from the last user change of
                // class, not necessarily the value before this edit.
                SedWCIC_QAQCCheck(result[0]);

                //increment changes
                // (ISEDINT is no longer stored: the model writes it from the classes' water/bed
                // Icflag, which SedWCIC_QAQCCheck below turns on.)
            }
        }

        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only user-driven changes are handled, so setting SelectedIndex in SetControls,
            // before m_values is filled, does not run this code.
            if (cbxClass.Focused == true)
            {
                // to display the synchronized SedimaentClass value
                float[] result = m_model.SedimentModule.WCAverage(m_values[cbxClass.SelectedIndex], -1, null, null, false);

                txtAverageValue.Text = string.Format("{0:F3}", result[0]);

                OriginalSedWCIC = result[0];
            }
        }

        #endregion

        #region "IC_QC"

        /// <summary>
        /// Class 0's water Icflag drives every class: 0 becomes 1, 2 becomes 3, and 1 or 3 stay as
        /// they are. Example: flags [2, 0, 1] end as [3, 3, 3].
        /// </summary>
        void SedWCIC_QAQCCheck(double AvgSedWCIC)
        {
            List<SedimentBase> Classes = m_model.SedimentModule.Classes;

            if (Classes[0].InitialConditionsWater.Icflag == 0)
            {
                Classes[0].InitialConditionsWater.Icflag = 1;
            }
            else if (Classes[0].InitialConditionsWater.Icflag == 2)
            {
                Classes[0].InitialConditionsWater.Icflag = 3;
            }

            //check if other Classes using spatial varying initial condition
            for (int i = 1; i < Classes.Count; i++)
            {
                Classes[i].InitialConditionsWater.Icflag = Classes[0].InitialConditionsWater.Icflag;
            }

            //check if water column IC has changed, if so disable the restart and restart options
            if (m_model.JsonInputData.RunControl.RestartOptions.Read && (m_model.SedimentModule.ControlData.Restart.InFlag > 0) && Math.Abs(AvgSedWCIC - OriginalSedWCIC) > 0.0001)
            {
                DialogService.Show(
                    "You have changed the sediments but the model uses a restart file. Disabling Restart", EE_Config.ApplicationName());
                m_model.JsonInputData.RunControl.RestartOptions.Read = false;
                m_model.JsonInputData.RunControl.RestartOptions.BathyOverwrite = false;
                m_model.JsonInputData.RunControl.RestartOptions.Continuation = false;
            }

        }

        #endregion

        #region "HelpButton"

        private void frmIC_SedWC_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmIC_SedWC_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            var z = sender as Control;
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        #endregion

        #region "Designer"

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// txtAverageValue is disabled, so it only displays values, and cbxUseIC is hidden. Cancel
        /// closes through its DialogResult without calling GetControls, which leaves the model
        /// unchanged.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmIC_SedWC));
            this.groupBox3 = new GroupBox();
            this.label11 = new Label();
            this.cbxUseIC = new CheckBox();
            this.cbxClass = new ComboBox();
            this.btnModifyIC = new Button();
            this.txtAverageValue = new TextBox();
            this.label3 = new Label();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.cbxUseIC);
            this.groupBox3.Controls.Add(this.cbxClass);
            this.groupBox3.Controls.Add(this.btnModifyIC);
            this.groupBox3.Controls.Add(this.txtAverageValue);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Location = new System.Drawing.Point(14, 13);
            this.groupBox3.Margin = new Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(432, 123);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(12, 44);
            this.label11.Margin = new Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(189, 23);
            this.label11.TabIndex = 2;
            this.label11.Text = "Sediment Class:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxUseIC
            // 
            this.cbxUseIC.AutoSize = true;
            this.cbxUseIC.Checked = true;
            this.cbxUseIC.CheckState = CheckState.Checked;
            this.cbxUseIC.Location = new System.Drawing.Point(7, 16);
            this.cbxUseIC.Margin = new Padding(4, 3, 4, 3);
            this.cbxUseIC.Name = "cbxUseIC";
            this.cbxUseIC.Size = new System.Drawing.Size(227, 19);
            this.cbxUseIC.TabIndex = 1;
            this.cbxUseIC.Text = "Use Spatially Varying Initial Conditions";
            this.cbxUseIC.UseVisualStyleBackColor = true;
            this.cbxUseIC.Visible = false;
            // 
            // cbxClass
            // 
            this.cbxClass.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new System.Drawing.Point(204, 43);
            this.cbxClass.Margin = new Padding(4, 3, 4, 3);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(220, 23);
            this.cbxClass.TabIndex = 3;
            this.cbxClass.SelectedIndexChanged += new EventHandler(this.cbxClass_SelectedIndexChanged);
            // 
            // btnModifyIC
            // 
            this.btnModifyIC.Location = new System.Drawing.Point(337, 75);
            this.btnModifyIC.Margin = new Padding(4, 3, 4, 3);
            this.btnModifyIC.Name = "btnModifyIC";
            this.btnModifyIC.Size = new System.Drawing.Size(88, 27);
            this.btnModifyIC.TabIndex = 6;
            this.btnModifyIC.Text = "Modify";
            this.btnModifyIC.UseVisualStyleBackColor = true;
            this.btnModifyIC.Click += new EventHandler(this.btnModifyIC_Click);
            // 
            // txtAverageValue
            // 
            this.txtAverageValue.Enabled = false;
            this.txtAverageValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAverageValue.Location = new System.Drawing.Point(204, 78);
            this.txtAverageValue.Margin = new Padding(4, 3, 4, 3);
            this.txtAverageValue.Name = "txtAverageValue";
            this.txtAverageValue.Size = new System.Drawing.Size(67, 23);
            this.txtAverageValue.TabIndex = 5;
            this.txtAverageValue.Text = "0";
            this.txtAverageValue.TextAlign = HorizontalAlignment.Center;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(7, 77);
            this.label3.Margin = new Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(194, 23);
            this.label3.TabIndex = 4;
            this.label3.Text = "Average Value (mg/L):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(358, 143);
            this.btnCancel.Margin = new Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(264, 143);
            this.btnOK.Margin = new Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // frmIC_SedWC
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(460, 182);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Margin = new Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmIC_SedWC";
            this.Tag = "240419041";
            this.Text = "Initial Conditions for Water Column Sediments";
            this.HelpButtonClicked += new CancelEventHandler(this.frmIC_SedWC_HelpButtonClicked);
            this.HelpRequested += new HelpEventHandler(this.frmIC_SedWC_HelpRequested);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
