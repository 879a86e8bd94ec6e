/*
 * Edits the MPI domain decomposition of the model's grid. The constructor takes the grid's Decomp
 * object and copies its counts and width/height lists into the controls. The automatic button runs
 * a LORP decomposition inside a "#mpi" folder under the work path and lists the resulting layouts
 * in the combo box; picking one writes it straight into the decomposition and the controls. Apply
 * copies the controls back, validates them against the domain count and grid size, then either
 * updates the grid or restores the earlier values, and raises OnRefreshData in both cases.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using Sentry;

namespace EVRALIX.EE
{
    public partial class frmDecomp : Form
    {
        private Model m_model;
        /// <summary>
        /// Taken from the grid at construction and may be null; most methods then return without
        /// doing anything.
        /// </summary>
        private Decomposition m_decomp;

        /// <summary>
        /// Raised by GetDecomp after every Apply, with null sender and arguments.
        /// </summary>
        public EventHandler OnRefreshData;

        public frmDecomp(Model model)
        {
            InitializeComponent();

            m_model = model;
            m_decomp = m_model.Grid.Decomp;

            ShowValues();
        }

        private void ShowValues()
        {
            if (m_decomp == null)
                return;

            // The total shown is the stored active-domain count ND.
            var domains = m_decomp.ND;
            this.nudDomains.Value = domains;

            this.nudNX.Value = m_decomp.NH;
            this.nudNY.Value = m_decomp.NV;

            this.txtSubI.Text = m_decomp.WidthList;
            this.txtSubJ.Text = m_decomp.HeightList;

            // The values above are set while the designer maxima (100000 and 10000) still apply,
            // so they do not throw; lowering Maximum afterwards clamps them, e.g. LC = 10 gives 10
            // / 4 = 2, so a stored ND of 5 shows as 2.
            this.nudDomains.Maximum = Math.Max(1, m_model.Grid.LC / 4);
            // Math.Max keeps the limit at least 1 on tiny grids, e.g. IC = 1 gives 1 / 2 = 0,
            // raised to 1.
            this.nudNX.Maximum = Math.Max(1, m_model.Grid.IC / 2);
            this.nudNY.Maximum = Math.Max(1, m_model.Grid.JC / 2);

            this.txtMaxOMP.Text = $"{this.GetNumberOfCores()}";
        }

        /// <summary>
        /// A positive saved "NumberOfCores" setting is returned as it is; otherwise NumberOfCores
        /// is summed over each Win32_Processor instance, e.g. two processors of 8 give 16.
        /// </summary>
        private int GetNumberOfCores()
        {
            var numOfCores = 0;
            var numberOfCores = "NumberOfCores";

            try
            {
                // Try to read if number of cores has been overriden and saved in settings file
                if (int.TryParse(CommonLib.GetSetting(numberOfCores, "0"), out numOfCores) && numOfCores > 0)
                {
                    return numOfCores;
                }

                var procSearcher = new ManagementObjectSearcher("Select * from Win32_Processor");

                foreach (var item in procSearcher.Get())
                {
                    numOfCores += Utilities.ParseInt(item[numberOfCores].ToString(), 0, "");
                }
            }
            catch (Exception ex)
            {
                // On a WMI failure the logical processor count is used instead, and the box
                // becomes editable so the user can correct it.
                this.txtMaxOMP.ReadOnly = false;
                numOfCores = Environment.ProcessorCount;
                SentrySdk.CaptureException(ex);
                DialogService.Show("An error occurred while querying for WMI data: " + ex.Message);
            }

            // Saving the result means a later call finds a positive setting and skips the WMI
            // query.
            CommonLib.SaveSetting(numberOfCores, numOfCores.ToString());

            return numOfCores;
        }

        /// <summary>
        /// Copies the controls into m_decomp without checks; GetDecomp validates afterwards.
        /// </summary>
        private void GetDecompValues()
        {
            if (m_decomp == null)
                return;

            m_decomp.ND = (int)this.nudDomains.Value;
            m_decomp.NH = (int)this.nudNX.Value;
            m_decomp.NV = (int)this.nudNY.Value;

            m_decomp.WidthList = this.txtSubI.Text;
            m_decomp.HeightList = this.txtSubJ.Text;
        }

        private bool GetDecomp()
        {
            var valid = true;

            var domains = (int)this.nudDomains.Value;
            // The decomposition held before Apply, put back when the values typed are invalid.
            var old = m_decomp == null ? null : new { m_decomp.ND, m_decomp.NH, m_decomp.NV, m_decomp.Widths, m_decomp.Heights };

            this.GetDecompValues();

            if (m_decomp != null)
            {
                // The decomposition must fit both the requested domain count and the grid's IC by
                // JC size.
                valid = m_decomp.IsValid(domains) && m_decomp.IsValid(m_model.Grid.IC, m_model.Grid.JC);
            }

            if (valid)
            {
                m_decomp?.UpdateGrid();
            }
            else
            {
                DialogService.Show("Domain Decomposition is selected\nbut the Subdomain Specifications are invalid!\nPlease check.", "Invalid Subdomain Specifications", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Widths and Heights get back the list references captured before GetDecompValues
                // ran.
                if (old != null) { m_decomp.ND = old.ND; m_decomp.NH = old.NH; m_decomp.NV = old.NV; m_decomp.Widths = old.Widths; m_decomp.Heights = old.Heights; }
            }

            // Raised whether or not the values were valid.
            OnRefreshData?.Invoke(null, null);

            return valid;
        }

        /// <summary>
        /// decomp.jnp in the work path is preferred, with decomp.inp as the fallback; the controls
        /// refresh only when LoadJSON reports success.
        /// </summary>
        private void LoadDecompFile()
        {
            var filename = Path.Combine(m_model.WorkPath, "decomp.jnp");
            if (!File.Exists(filename))
            {
                filename = Path.Combine(m_model.WorkPath, "decomp.inp");
            }

            if (File.Exists(filename) && m_decomp != null)
            {
                if (m_decomp != null && m_decomp.LoadJSON(filename))
                {
                    this.ShowValues();
                }
            }
        }

        #region Event Handlers ------------------------------------

        /// <summary>
        /// The chosen layout is written into m_decomp immediately, not on Apply.
        /// </summary>
        private void cbxDecomp_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = (MPI_Layout)this.cbxDecomp.SelectedItem;
            if (item == null || m_decomp == null)
                return;

            m_decomp.NH = item.NHCuts;
            m_decomp.NV = item.NVCuts;

            m_decomp.ND = item.NActivePartitions;

            // New lists are built so that later edits to the decomposition leave the layout item's
            // cut lists unchanged.
            m_decomp.Widths = new List<int>(item.HCuts);
            m_decomp.Heights = new List<int>(item.VCuts);

            // Value above Maximum throws; the empty catch keeps the control's old value while
            // m_decomp keeps the layout's.
            try
            {
                this.nudNX.Value = m_decomp.NH;
            }
            catch
            {
            }

            try
            {
                this.nudNY.Value = m_decomp.NV;
            }
            catch
            {
            }

            this.txtSubI.Text = m_decomp.WidthList;
            this.txtSubJ.Text = m_decomp.HeightList;
        }

        private void btnLORP_Click(object sender, EventArgs e)
        {
            var domains = (int)this.nudDomains.Value;

            if (domains < 1)
            {
                DialogService.Show("The number of subdomains should be greater than zero!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.Cursor = Cursors.WaitCursor;

            var curDir = Directory.GetCurrentDirectory();
            var decompDir = Path.Combine(m_model.WorkPath, "#mpi");
            CommonLib.CreateDirectory(decompDir);
            // DecomposeLORP runs with "#mpi" as the current directory, which is restored
            // afterwards.
            Directory.SetCurrentDirectory(decompDir);

            var gorp = new MPI_Gorp();
            var options = gorp.DecomposeLORP(m_model.Grid, domains);

            // Binding replaces any earlier list; when options exist it can select the first layout
            // and raise SelectedIndexChanged.
            this.cbxDecomp.DataSource = new BindingSource(options, null);
            this.cbxDecomp.Enabled = options != null && options.Count > 0;

            Directory.SetCurrentDirectory(curDir);

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The button's DialogResult is OK, so the dialog closes after this handler unless it is
        /// reset.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // Invalid values keep the dialog open, so they can be corrected.
            if (!this.GetDecomp()) this.DialogResult = DialogResult.None;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
