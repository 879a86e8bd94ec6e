/*
 * Shows a dialog that looks up each key in a dictionary of license keys and lists the ones that
 * resolve in a read-only grid, then hands back the key the user picks. The form's Load event
 * starts SetupGridAsync. That method builds rows through GetLicenseModels, which in turn uses
 * GetPolicy to turn policy names into a license type. btnSelect_Click reads the bound row and
 * stores its key in SelectedLicenseKey before closing with OK. Only the dictionary keys are used;
 * the values are never read.
 */
using PelriRio;
using KeyLib;

namespace PelriRio;
/// <summary>
/// Form for displaying and selecting licenses.
/// </summary>
public partial class frmLicensePicker : Form
{
    /// <summary>
    /// Gets the selected license key.
    /// </summary>
    public string SelectedLicenseKey { get; private set; }

    /// <summary>
    /// Constructor for the form.
    /// </summary>
    public frmLicensePicker(Dictionary<string, string> licenses)
    {
        InitializeComponent();
        // Grid setup waits for Load rather than running in the constructor, so the license lookups
        // start only once the form is being shown.
        Load += async (s, e) => await SetupGridAsync(licenses);
    }

    /// <summary>
    /// Sets up the grid with license details.
    /// </summary>
    private async Task SetupGridAsync(Dictionary<string, string> licenses)
    {
        try
        {
            // show wait cursor
            Cursor.Current = Cursors.WaitCursor;

            // setup grid
            var licenseModels = await GetLicenseModels(licenses);

            // The BindingSource wraps the model list, and the designer columns pick values from
            // each LicenseModel by matching their DataPropertyName strings.
            dgvLicenses.DataSource = new BindingSource(licenseModels, null!);

            dgvLicenses.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvLicenses.MultiSelect = false;
            dgvLicenses.ReadOnly = true;
            dgvLicenses.AllowUserToAddRows = false;
            dgvLicenses.RowHeadersVisible = false;
            dgvLicenses.EnableHeadersVisualStyles = false;
            dgvLicenses.ColumnHeadersDefaultCellStyle.Font = new Font(dgvLicenses.Font, FontStyle.Bold);
            dgvLicenses.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dgvLicenses.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            // Columns are found by Name, and the date format is only applied when a column named
            // ExpirationDate exists.
            if (dgvLicenses.Columns["ExpirationDate"] != null)
            {
                dgvLicenses.Columns["ExpirationDate"].DefaultCellStyle.Format = "yyyy-MM-dd";
            }
        }
        catch (Exception)
        {
        }
        finally 
        { 
            // restore cursor
            Cursor.Current = Cursors.Default;
        }
    }

    private async Task<List<LicenseModel>> GetLicenseModels(Dictionary<string, string> licenses)
    {
        try
        {
            var keygen = new KeygenWrapper(30);
            var licenseModels = new List<LicenseModel>();

            // loop through licenses
            foreach (var item in licenses)
            {
                // Keys are looked up one at a time in dictionary order. A key whose lookup returns
                // null or a non-empty Error is skipped and gets no row.
                var li = await keygen.GetLicenseInfoAsync(item.Key, null);

                if (li != null && string.IsNullOrEmpty(li.Error))
                {
                    // An empty Expiry leaves the date null and the cell blank. Available seats are
                    // total minus used, so 10 machines with 3 used shows 7.
                    licenseModels.Add(new LicenseModel
                    {
                        LicenseKey = item.Key,
                        Status = li.License.Status,
                        LicenseType = GetPolicy(li.Policy.Name.ToLower()),
                        ExpirationDate = string.IsNullOrEmpty(li.License.Expiry) ? (DateTime?)null : DateTime.Parse(li.License.Expiry),
                        TotalSeats = li.License.TotalMachines!.Value,
                        AvailableSeats = li.License.TotalMachines!.Value - li.License.UsedMachines!.Value
                    });
                }
            }

            return licenseModels;
        }
        catch (Exception ex)
        {
            // Any exception while building a row throws away every row built so far, so the grid
            // shows an empty list after this message.
            MessageBox.Show($"Error processing licenses: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return new List<LicenseModel>();
        }
    }

    /// <summary>
    /// Expects an already lowercased name. The perpetual test runs first, so "per_basic" and even
    /// "sub_perpetual" map to perpetual, "sub_annual" or "monthly_rental" map to subscription, and
    /// anything else becomes "N/A".
    /// </summary>
    private string GetPolicy(string policy)
    {
        var ret = string.Empty;

        // determine license type
        if (policy.StartsWith("per_") || policy.Contains("perpetual"))
            ret = LicSetting.PolicyPerpetual;
        else if (policy.StartsWith("sub_") || policy.Contains("rental"))
            ret = LicSetting.PolicySubscription;
        else
            ret = "N/A";

        return ret;
    }

    /// <summary>
    /// Handles the click event of the Select button.
    /// </summary>
    private void btnSelect_Click(object sender, EventArgs e)
    {
        // SelectedLicenseKey and the OK result are only set when the current row is bound to a
        // LicenseModel.
        if (dgvLicenses.CurrentRow?.DataBoundItem is LicenseModel selectedItem)
        {
            SelectedLicenseKey = selectedItem.LicenseKey;
            DialogResult = DialogResult.OK;
            Close();
        }
    }

    #region WinForms Designer Defined Methods
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
            dgvLicenses = new DataGridView();
            LicenseKey = new DataGridViewTextBoxColumn();
            Status = new DataGridViewTextBoxColumn();
            LicenseType = new DataGridViewTextBoxColumn();
            ExpirationDate = new DataGridViewTextBoxColumn();
            TotalSeats = new DataGridViewTextBoxColumn();
            AvailableSeats = new DataGridViewTextBoxColumn();
            btnSelect = new Button();
            ((System.ComponentModel.ISupportInitialize)dgvLicenses).BeginInit();
            SuspendLayout();
            // 
            // dgvLicenses
            // 
            dgvLicenses.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvLicenses.Columns.AddRange(new DataGridViewColumn[] { LicenseKey, Status, LicenseType, ExpirationDate, TotalSeats, AvailableSeats });
            dgvLicenses.Location = new Point(12, 12);
            dgvLicenses.Name = "dgvLicenses";
            dgvLicenses.ReadOnly = true;
            dgvLicenses.RowHeadersVisible = false;
            dgvLicenses.Size = new Size(774, 201);
            dgvLicenses.TabIndex = 0;
            // 
            // LicenseKey
            // 
            LicenseKey.DataPropertyName = "LicenseKey";
            LicenseKey.HeaderText = "License Key";
            LicenseKey.Name = "LicenseKey";
            LicenseKey.ReadOnly = true;
            LicenseKey.Width = 310;
            // 
            // Status
            // 
            Status.DataPropertyName = "Status";
            Status.HeaderText = "Status";
            Status.Name = "Status";
            Status.ReadOnly = true;
            Status.Width = 60;
            // 
            // LicenseType
            // 
            LicenseType.DataPropertyName = "LicenseType";
            LicenseType.HeaderText = "License Type";
            LicenseType.Name = "LicenseType";
            LicenseType.ReadOnly = true;
            // 
            // ExpirationDate
            // 
            ExpirationDate.DataPropertyName = "ExpirationDate";
            ExpirationDate.HeaderText = "Expiration / Maintenance Date";
            ExpirationDate.Name = "ExpirationDate";
            ExpirationDate.ReadOnly = true;
            ExpirationDate.Width = 160;
            // 
            // TotalSeats
            // 
            TotalSeats.DataPropertyName = "TotalSeats";
            TotalSeats.HeaderText = "Total Seats";
            TotalSeats.Name = "TotalSeats";
            TotalSeats.ReadOnly = true;
            TotalSeats.Width = 50;
            // 
            // AvailableSeats
            // 
            AvailableSeats.DataPropertyName = "AvailableSeats";
            AvailableSeats.HeaderText = "Available Seats";
            AvailableSeats.Name = "AvailableSeats";
            AvailableSeats.ReadOnly = true;
            AvailableSeats.Width = 70;
            // 
            // btnSelect
            // 
            btnSelect.DialogResult = DialogResult.OK;
            btnSelect.Location = new Point(701, 219);
            btnSelect.Margin = new Padding(4, 3, 4, 3);
            btnSelect.Name = "btnSelect";
            btnSelect.Size = new Size(85, 28);
            btnSelect.TabIndex = 17;
            btnSelect.Text = "&Select";
            btnSelect.UseVisualStyleBackColor = true;
            btnSelect.Click += btnSelect_Click;
            // 
            // frmLicensePicker
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(798, 253);
            Controls.Add(btnSelect);
            Controls.Add(dgvLicenses);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "frmLicensePicker";
            StartPosition = FormStartPosition.CenterParent;
            Text = "License Picker";
            ((System.ComponentModel.ISupportInitialize)dgvLicenses).EndInit();
            ResumeLayout(false);
        }
    private System.ComponentModel.IContainer components;
    private DataGridView dgvLicenses;
    private Button btnSelect;
    #endregion WinForms Designer Defined Methods

    #region NestedClasses
    /// <summary>
    /// Holds one grid row. Its property names must stay identical to the DataPropertyName values
    /// set in InitializeComponent.
    /// </summary>
    private class LicenseModel
    {
        public string LicenseKey { get; set; }
        public string Status { get; set; }
        public string LicenseType { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public int TotalSeats { get; set; }
        public int AvailableSeats { get; set; }
    }


    /// <summary>
    /// These column fields share their names with the LicenseModel properties, and the
    /// Columns["ExpirationDate"] lookup depends on the Name given to that column.
    /// </summary>
    private DataGridViewTextBoxColumn LicenseKey;
    private DataGridViewTextBoxColumn Status;
    private DataGridViewTextBoxColumn LicenseType;
    private DataGridViewTextBoxColumn ExpirationDate;
    private DataGridViewTextBoxColumn TotalSeats;
    private DataGridViewTextBoxColumn AvailableSeats;
    #endregion NestedClasses
}
