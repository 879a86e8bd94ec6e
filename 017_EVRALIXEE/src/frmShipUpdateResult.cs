using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Graphics;
using EVRALIX.EFDC;

namespace EVRALIX.EE;

/// <summary>
/// The review dialog shown after an Update Ship Data run: a check-box list of every
/// ship that was processed, the particulars that were filled from the ship database, and a
/// button to search the checked ships online for the particulars the database did not have.
/// </summary>
public partial class frmShipUpdateResult : frmBase
{
    private const string ColCheck = "Check";
    private const string ColShip = "Ship";
    private const string ColMmsi = "Mmsi";
    private const string ColResult = "Result";
    private const string ColFilled = "Filled";
    private const string ColMissing = "Missing";
    private const string ColDatabase = "Database";
    private const string ColDifferences = "Differences";
    private const string ColNotes = "Notes";

    /// <summary>What the user chose.</summary>
    public ShipUpdateResultAction Action { get; private set; }

    /// <summary>The ships the user checked, in list order.</summary>
    public IReadOnlyList<ShipInfo> CheckedShips =>
        dgvShips.Rows.Cast<DataGridViewRow>()
        .Where(IsChecked)
        .Select(r => ((ShipUpdateResult) r.Tag!).Ship)
        .ToList();

    public frmShipUpdateResult(IReadOnlyList<ShipUpdateResult> results, string summary, bool canSearchOnline, bool showDatabase)
    {
        InitializeComponent();
        Icons.ApplyDialogIcon(this);

        btnSearchOnline.Visible = canSearchOnline;
        // Enter starts the online search only when that button is shown and some ship still needs
        // data; otherwise Enter closes.
        AcceptButton = canSearchOnline && results.Any(r => r.NeedsData) ? btnSearchOnline : btnClose;

        lblSummary.Text = summary;
        // The summary can span more than one line - grow the label to fit what it was given.
        lblSummary.Height = TextRenderer.MeasureText(summary, lblSummary.Font,
            new Size(lblSummary.Width, 0), TextFormatFlags.WordBreak).Height + 8;

        // The columns must exist before the visibility lines below look them up by name.
        SetupGrid();

        dgvShips.Columns[ColDatabase].Visible = showDatabase;

        // The remaining columns are shown only when some row has values for them.
        dgvShips.Columns[ColDifferences].Visible = results.Any(r => r.Differences.Length > 0);
        dgvShips.Columns[ColNotes].Visible = results.Any(r => r.Notes.Length > 0);

        foreach (var result in results)
        {
            // Rows follow the order of results, and CheckedShips keeps that order.
            var rowIndex = dgvShips.Rows.Add();
            var row = dgvShips.Rows[rowIndex];
            row.Tag = result;
            row.Cells[ColCheck].Value = result.NeedsData; // ships that still need data start checked
            row.Cells[ColShip].Value = result.Ship.ShipInfoData.name;
            row.Cells[ColMmsi].Value = result.Ship.ShipInfoData.mmsi;
            row.Cells[ColResult].Value = StatusText(result.Status);
            row.Cells[ColFilled].Value = result.Filled;
            row.Cells[ColMissing].Value = string.Join(", ", result.Missing);
            row.Cells[ColDatabase].Value = result.Database;
            row.Cells[ColDifferences].Value = result.Differences;
            row.Cells[ColNotes].Value = result.Notes;

            if (result.Differences.Length > 0) row.Cells[ColDifferences].Style.ForeColor = Color.Firebrick;
            if (result.NeedsData) row.Cells[ColResult].Style.ForeColor = Color.DarkOrange;
        }

        UpdateButtons();
    }

    private void SetupGrid()
    {
        dgvShips.AutoGenerateColumns = false;
        dgvShips.Columns.Add(new DataGridViewCheckBoxColumn
        {
            Name = ColCheck, HeaderText = "", Width = 30
        });
        dgvShips.Columns.Add(TextColumn(ColShip, "Ship", 170));
        dgvShips.Columns.Add(TextColumn(ColMmsi, "MMSI", 85));
        dgvShips.Columns.Add(TextColumn(ColResult, "Result", 105));
        dgvShips.Columns.Add(TextColumn(ColFilled, "Filled", 280));
        var missing = TextColumn(ColMissing, "Still missing", 180);
        // Takes whatever width the fixed-width columns leave.
        missing.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        dgvShips.Columns.Add(missing);
        dgvShips.Columns.Add(TextColumn(ColDatabase, "EEMS Ship Database", 230));
        dgvShips.Columns.Add(TextColumn(ColDifferences, "Differs from Database", 300));
        dgvShips.Columns.Add(TextColumn(ColNotes, "Notes", 300));
    }

    private static DataGridViewTextBoxColumn TextColumn(string name, string header, int width) => new()
    {
        Name = name, HeaderText = header, Width = width, ReadOnly = true
    };

    /// <summary>
    /// Any other status, including StillMissing, reads "Still missing".
    /// </summary>
    private static string StatusText(ShipUpdateStatus status) => status switch
    {
        ShipUpdateStatus.Updated => "Updated",
        ShipUpdateStatus.Complete => "Complete",
        ShipUpdateStatus.NotInDatabase => "Not in database",
        _ => "Still missing"
    };

    /// <summary>
    /// A cell with no value yet counts as unchecked.
    /// </summary>
    private static bool IsChecked(DataGridViewRow row) => row.Cells[ColCheck].Value is true;

    private void UpdateButtons()
    {
        // Checked rows hidden by the filter are counted too, so the buttons act on ships that may
        // not be shown.
        var count = CheckedShips.Count;
        btnSearchOnline.Text = $"Search Online for {count} Ship{(count == 1 ? "" : "s")}";
        btnSearchOnline.Enabled = count > 0;
        btnSelectInList.Enabled = count > 0;
    }

    private void SetChecks(Func<ShipUpdateResult, bool> check)
    {
        // Ends any pending check box edit first, so the edited value does not override the values
        // set below.
        dgvShips.EndEdit();
        foreach (DataGridViewRow row in dgvShips.Rows)
            row.Cells[ColCheck].Value = check((ShipUpdateResult) row.Tag!);
        UpdateButtons();
    }

    private void rbFilter_CheckedChanged(object? sender, EventArgs e)
    {
        // Switching filters raises CheckedChanged on the button turned off and on the one turned
        // on; only the latter refilters.
        if (sender is RadioButton rb && !rb.Checked) return;

        // Hiding the current row would leave the grid with a current cell nobody can see and
        // nobody can navigate away from - clear it before the rows go away.
        dgvShips.CurrentCell = null;

        foreach (DataGridViewRow row in dgvShips.Rows)
        {
            var result = (ShipUpdateResult) row.Tag!;
            row.Visible = rbAll.Checked
                || (rbComplete.Checked && !result.NeedsData)
                || (rbNeedData.Checked && result.NeedsData);
        }
    }

    // Commit check box edits at once so the buttons follow every click.
    private void dgvShips_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
    {
        if (dgvShips.IsCurrentCellDirty && dgvShips.CurrentCell?.OwningColumn.Name == ColCheck)
            dgvShips.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    private void dgvShips_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        // Row index -1 is the header row, whose changes do not affect the checks.
        if (e.RowIndex >= 0 && dgvShips.Columns[e.ColumnIndex].Name == ColCheck)
            UpdateButtons();
    }

    private void btnCheckNeeded_Click(object? sender, EventArgs e) => SetChecks(r => r.NeedsData);
    private void btnUncheckAll_Click(object? sender, EventArgs e) => SetChecks(_ => false);

    private void btnSearchOnline_Click(object? sender, EventArgs e) => Finish(ShipUpdateResultAction.SearchOnline);
    private void btnSelectInList_Click(object? sender, EventArgs e) => Finish(ShipUpdateResultAction.SelectInList);

    private void Finish(ShipUpdateResultAction action)
    {
        // Commits a check box still being edited so it is counted; with nothing checked the dialog
        // stays open and Action is unchanged.
        dgvShips.EndEdit();
        if (CheckedShips.Count == 0) return;

        Action = action;
        // Setting DialogResult closes the dialog when it is shown modally.
        DialogResult = DialogResult.OK;
    }
}
