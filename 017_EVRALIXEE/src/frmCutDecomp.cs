/*
 * Edits the cut-line decomposition that hangs off the model's grid, and edits it in place. Cut
 * segments and sub-domains appear in two grids, and each accepted edit goes straight into the
 * shared specification. The seals, per-sub-domain statistics and checks of the last computation
 * are laid over the grids once a result arrives through ShowResult. The m_loading flag separates
 * the form's own refills from user edits, so the change handlers write back only what the user
 * changed. Balance copies the specification, runs the planner on a BackgroundWorker, and adopts
 * the layout only when the plan was accepted and the copy can still be adopted. Apply and Write
 * leave the form only through the Changed event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// Modeless review and editing window for the cut-line decomposition.
    /// </summary>
    public class frmCutDecomp : Form
    {
        /// <summary>
        /// The model whose Grid carries the decomposition; the grid's IC and JC bound every face,
        /// run and seed check on this form.
        /// </summary>
        private readonly EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// The same CutDecomposition object that the grid's Decomp holds, not a copy, so every
        /// accepted edit changes the model at once; only Balance works on a copy.
        /// </summary>
        private readonly EVRALIX.Data.InputDataModels.Decomposition.CutDecomposition m_spec;

        /// <summary>
        /// True from the Balance click until BalanceCompleted. While it is set, LoadChecks leaves
        /// the summary label to the progress messages and the Balance button means Stop.
        /// </summary>
        private bool m_computing;
        /// <summary>
        /// Set once Stop is pressed, so later progress reports no longer overwrite the stopping
        /// message; SetComputing(false) clears it.
        /// </summary>
        private bool m_stopping;
        /// <summary>
        /// The diagnostics last passed to ShowResult, or null before any. SealOf, StatOf,
        /// LoadChecks and DomainProblem all read it, so they describe that run even after later
        /// edits.
        /// </summary>
        private EVRALIX.EFDC.CutDecompositionResult m_result;
        /// <summary>
        /// Raised while the form fills controls itself, so the change handlers those fills trigger
        /// do not write the shown values back into the specification.
        /// </summary>
        private bool m_loading;

        private IContainer components;
        private TableLayoutPanel tlpMain;
        private GroupBox grpOptions;
        private Label lblOrphanPolicy;
        private ComboBox cbxOrphanPolicy;
        private Label lblOrphanMin;
        private NumericUpDown nudOrphanMin;
        private GroupBox grpBalance;
        private Label lblBalance;
        private ComboBox cbxBalance;
        private Label lblRanks;
        private NumericUpDown nudRanks;
        private Label lblRanksHint;
        private Label lblTolerance;
        private TrackBar tbrTolerance;
        private Label lblToleranceEven;
        private Label lblToleranceValue;
        private Label lblToleranceShort;
        private CheckBox chkKeepCuts;
        private Label lblKeepCutsHint;
        private Button btnBalance;
        private GroupBox grpCuts;
        private DataGridView dgvCuts;
        private DataGridViewCheckBoxColumn colCutActive;
        private DataGridViewTextBoxColumn colCutId;
        private DataGridViewTextBoxColumn colCutName;
        private DataGridViewComboBoxColumn colCutOrientation;
        private DataGridViewTextBoxColumn colCutFace;
        private DataGridViewTextBoxColumn colCutStart;
        private DataGridViewTextBoxColumn colCutEnd;
        private DataGridViewTextBoxColumn colCutSeals;
        private DataGridViewTextBoxColumn colCutDescription;
        private Panel pnlCutTools;
        private Button btnCutAdd;
        private Button btnCutRemove;
        private Button btnCutUp;
        private Button btnCutDown;
        private GroupBox grpDomains;
        private DataGridView dgvDomains;
        private DataGridViewTextBoxColumn colSubId;
        private DataGridViewTextBoxColumn colSubName;
        private DataGridViewCheckBoxColumn colSubActive;
        private DataGridViewTextBoxColumn colSubRank;
        private DataGridViewTextBoxColumn colSubSeedI;
        private DataGridViewTextBoxColumn colSubSeedJ;
        private DataGridViewTextBoxColumn colSubSeeds;
        private DataGridViewTextBoxColumn colSubCells;
        private DataGridViewTextBoxColumn colSubBoxFill;
        private DataGridViewTextBoxColumn colSubLoad;
        private DataGridViewTextBoxColumn colSubHalo;
        private DataGridViewTextBoxColumn colSubPieces;
        private Panel pnlDomainTools;
        private Button btnSubRemove;
        private Button btnSubUp;
        private Button btnSubDown;
        private GroupBox grpChecks;
        private ListView lvChecks;
        private ColumnHeader colCheckSeverity;
        private ColumnHeader colCheckText;
        private Panel pnlSummary;
        private Label lblSummary;
        private ProgressBar pgbBalance;
        private FlowLayoutPanel flpButtons;
        private Button btnClose;
        private Button btnWrite;
        private Button btnApply;
        private Button btnPreview;
        private ToolTip toolTipBalance;

        /// <summary>
        /// Row context menu items; their Enabled state is worked out again in CutRowMenuOpening
        /// each time the menu opens.
        /// </summary>
        private readonly ToolStripMenuItem m_addSegment = new("Add segment");
        private readonly ToolStripMenuItem m_removeSegment = new("Remove segment");

        /// <summary>
        /// Runs BalanceWork off the UI thread; because it is started from the UI thread,
        /// ProgressChanged and RunWorkerCompleted come back on it, so those handlers may touch
        /// controls.
        /// </summary>
        private readonly BackgroundWorker m_bgw = new();

        public frmCutDecomp(EVRALIX.EFDC.Model model)
        {
            InitializeComponent();

            m_model = model;
            var grid = m_model.Grid;
            // A grid with no decomposition, or no cut specification, gets empty ones here so that
            // all the code below can read m_spec without null checks; opening the form therefore
            // changes the model even when nothing is edited.
            if (grid.Decomp == null) grid.Decomp = new EVRALIX.EFDC.Decomposition(grid);
            if (grid.Decomp.Cut == null) grid.Decomp.Cut = new EVRALIX.Data.InputDataModels.Decomposition.CutDecomposition();
            m_spec = grid.Decomp.Cut;

            // The combo items are the written names from NameOf, the same strings FillCutRow puts
            // into the cell; a value not in this list would raise the grid's DataError.
            colCutOrientation.Items.AddRange(
                [ NameOf(EVRALIX.Data.InputDataModels.Decomposition.FaceOrientation.IFace),
                    NameOf(EVRALIX.Data.InputDataModels.Decomposition.FaceOrientation.JFace) ]);
            // The item order matters: LoadOptions selects index 0 for Error and index 1 for
            // AssignToNearest, so this list must keep that order.
            cbxOrphanPolicy.Items.AddRange(
                [ new Choice<EVRALIX.Data.InputDataModels.Decomposition.OrphanPolicy>("Error - refuse the layout", EVRALIX.Data.InputDataModels.Decomposition.OrphanPolicy.Error),
                    new Choice<EVRALIX.Data.InputDataModels.Decomposition.OrphanPolicy>("Assign nearest sub-domain", EVRALIX.Data.InputDataModels.Decomposition.OrphanPolicy.AssignToNearest) ]);
            // Index 0 is ActiveCells and index 1 is Work, matching LoadOptions; the Choice text is
            // also the metric name WithNotes quotes.
            cbxBalance.Items.AddRange(
                [ new Choice<EVRALIX.Data.InputDataModels.Decomposition.BalanceMetric>("Active cells", EVRALIX.Data.InputDataModels.Decomposition.BalanceMetric.ActiveCells),
                    new Choice<EVRALIX.Data.InputDataModels.Decomposition.BalanceMetric>("Work (layers and bed)", EVRALIX.Data.InputDataModels.Decomposition.BalanceMetric.Work) ]);

            // Cancellation has to be enabled for the Stop path, which calls CancelAsync, and
            // progress has to be enabled for BalanceProgress to receive reports.
            m_bgw.WorkerReportsProgress = true;
            m_bgw.WorkerSupportsCancellation = true;
            m_bgw.DoWork += BalanceWork;
            m_bgw.ProgressChanged += BalanceProgress;
            m_bgw.RunWorkerCompleted += BalanceCompleted;

            // The row menu is built here rather than in InitializeComponent. A right click first
            // moves the current row through CellMouseDown, so the menu acts on the clicked cut.
            m_addSegment.Click += AddSegmentClick;
            m_removeSegment.Click += RemoveSegmentClick;
            ContextMenuStrip rowMenu = new();
            rowMenu.Items.Add(m_addSegment);
            rowMenu.Items.Add(m_removeSegment);
            rowMenu.Opening += CutRowMenuOpening;
            dgvCuts.ContextMenuStrip = rowMenu;
            dgvCuts.CellMouseDown += dgvCuts_CellMouseDown;

            // The suggested rank count is clamped into the spinner's 1..4096 range before it is
            // assigned, since an out-of-range Value would throw; for example 0 becomes 1 and 5000
            // becomes 4096.
            int defaultRanks = CutPlanning.DefaultRanks(m_spec);
            nudRanks.Value = Math.Min(Math.Max(defaultRanks, (int)nudRanks.Minimum), (int)nudRanks.Maximum);
            // Keep existing cuts starts ticked only when the specification already has at least
            // one cut line.
            chkKeepCuts.Checked = m_spec.CutLines != null && m_spec.CutLines.Count > 0;
            // The tolerance label is filled once here, because InitializeComponent sets the
            // tracker's value before it attaches the ValueChanged handler.
            ShowTolerance();

            // Options load first under m_loading, then the grids. LoadAll runs with no result yet,
            // so the statistics and seal columns start blank.
            LoadOptions();
            LoadAll();
        }

        /// <summary>
        /// Raised when the decomposition should be applied or written. The recipient may pass
        /// the computed diagnostics back through ShowResult.
        /// </summary>
        public event EventHandler<CutDecompChangedEventArgs> Changed;

        /// <summary>
        /// Show the diagnostics of a computation.
        /// </summary>
        public void ShowResult(EVRALIX.EFDC.CutDecompositionResult result)
        {
            // The result is kept and every panel is redrawn from it; a grid with a cell in edit
            // mode skips its redraw until the edit ends.
            m_result = result;
            LoadAll();
        }

        private void LoadAll()
        {
            // UpdateButtons comes last because rebuilding the grids can move or clear the current
            // row that the button states depend on.
            LoadCuts();
            LoadDomains();
            LoadChecks();
            UpdateButtons();
        }

        private void LoadOptions()
        {
            // m_loading mutes the three option handlers while the controls are set; without it
            // they would write the same values straight back.
            m_loading = true;
            try
            {
                var opts = m_spec.Options;
                // Any policy other than AssignToNearest shows as Error, and any metric other than
                // Work shows as Active cells.
                cbxOrphanPolicy.SelectedIndex = opts.OrphanPolicy == EVRALIX.Data.InputDataModels.Decomposition.OrphanPolicy.AssignToNearest ? 1 : 0;
                // Clamped into the spinner's 1..100000 range, so an OrphanMinCells of 0 shows as
                // 1; because m_loading is set, the spec keeps 0 until the user changes the
                // spinner.
                nudOrphanMin.Value = Math.Min(Math.Max(opts.OrphanMinCells, (int)nudOrphanMin.Minimum), (int)nudOrphanMin.Maximum);
                cbxBalance.SelectedIndex = opts.BalanceMetric == EVRALIX.Data.InputDataModels.Decomposition.BalanceMetric.Work ? 1 : 0;
            }
            finally { m_loading = false; }
        }

        private void LoadCuts()
        {
            // A reload while a cell is being edited would throw the edit away, so it is
            // held until the edit ends.
            if (dgvCuts.IsCurrentCellInEditMode) return;
            RefreshCutRows();
        }

        private void LoadDomains()
        {
            // Held back during a cell edit for the same reason as LoadCuts.
            if (dgvDomains.IsCurrentCellInEditMode) return;
            RefreshDomainRows();
        }

        /// <summary>
        /// Show the cuts: one row per segment. Rebuild the grid only when its rows do not
        /// already match, so an edit skips the rebuild - typing into a reloaded row would
        /// otherwise lose the change.
        /// </summary>
        private void RefreshCutRows()
        {
            m_loading = true;
            try
            {
                // Fresh CutRow records are built on every call. Records compare by their cut,
                // segment and index, so RowsMatch finds an unchanged layout equal and the existing
                // rows are kept.
                var rows = CutRows();
                if (!RowsMatch(dgvCuts, rows))
                {
                    // Only a changed layout clears and rebuilds. Each new row carries its CutRow
                    // in Tag, which every handler uses to find what the row edits.
                    dgvCuts.Rows.Clear();
                    foreach (var entry in rows)
                    {
                        var gridRow = dgvCuts.Rows[dgvCuts.Rows.Add()];
                        gridRow.Tag = entry;
                    }
                }
                // Values are refilled on every row, rebuilt or not, so the seal text and error
                // text follow the latest result.
                foreach (DataGridViewRow gridRow in dgvCuts.Rows) FillCutRow(gridRow);
            }
            finally { m_loading = false; }
        }

        /// <summary>
        /// One row per segment; a cut with no segments still takes a row, for the one that
        /// blocks nothing.
        /// </summary>
        private List<CutRow> CutRows()
        {
            List<CutRow> rows = [];
            foreach (var cut in m_spec.CutLines)
            {
                if (cut == null) continue;
                // A null segment list is replaced with an empty one in the spec itself, so later
                // code can add to it without checking.
                cut.Segments ??= [];
                // Example: a cut with three segments gives rows with indexes 0, 1 and 2; a cut
                // with none gives one row with a null segment and index 0. Null cuts get no row.
                if (cut.Segments.Count == 0)
                    rows.Add(new CutRow(cut, null, 0));
                else
                {
                    for (int i = 0; i < cut.Segments.Count; i++)
                        rows.Add(new CutRow(cut, cut.Segments[i], i));
                }
            }
            return rows;
        }

        /// <summary>
        /// The grid has no source of its own to refresh from, and the rank column is numbered over
        /// the active sub-domains, so those are numbered first.
        /// </summary>
        private void RefreshDomainRows()
        {
            // NumberRanks runs before the fill, so the rank column matches the current list order
            // and Active flags.
            EVRALIX.EFDC.MPI_CutDecomposer.NumberRanks(m_spec);

            m_loading = true;
            try
            {
                // Rows are tied to the CutSubDomain objects themselves through Tag, and edits
                // reach them that way.
                if (!RowsMatch(dgvDomains, m_spec.Subdomains))
                {
                    dgvDomains.Rows.Clear();
                    foreach (var item in m_spec.Subdomains)
                    {
                        var gridRow = dgvDomains.Rows[dgvDomains.Rows.Add()];
                        gridRow.Tag = item;
                    }
                }
                foreach (DataGridViewRow gridRow in dgvDomains.Rows) FillDomainRow(gridRow);
            }
            finally { m_loading = false; }
        }

        /// <summary>
        /// True when the grid already shows these items, in this order, so a refresh can keep
        /// the grid - and any edit in progress - rather than rebuild it.
        /// </summary>
        private static bool RowsMatch<T>(DataGridView grid, IList<T> items) where T : class
        {
            // The tags are compared with object.Equals, which uses each item's own equality: value
            // equality for the CutRow records, and whatever CutSubDomain defines for sub-domains.
            // A count change or any single mismatch forces a rebuild.
            if (grid.Rows.Count != items.Count) return false;
            for (int i = 0; i < items.Count; i++)
            {
                if (!Equals(grid.Rows[i].Tag, items[i])) return false;
            }
            return true;
        }

        /// <summary>
        /// One line of the cut grid - one segment, since the cut's name applies to all of them.
        /// The values go back through <see cref="ApplyCutEdit"/>, after which only the row is
        /// refilled rather than the grid reloaded, so an edit does not lose its place.
        /// </summary>
        private void FillCutRow(DataGridViewRow row)
        {
            if (row.Tag is not CutRow entry) return;
            var cut = entry.Cut;
            var segment = entry.Segment;

            if (segment != null)
            {
                // A segment missing an end point gets a default IJ written into the spec, so
                // AxisOf and CutProblem always have both ends to read.
                segment.Start ??= new EVRALIX.Data.InputDataModels.Decomposition.IJ();
                segment.End ??= new EVRALIX.Data.InputDataModels.Decomposition.IJ();
            }

            // Index 0 marks the row that carries the cut's own fields; a cut with no segments has
            // only that row.
            bool first = entry.Index == 0;

            // Only the cut's first row shows a checkbox, so the cell is swapped for the
            // matching type before the row is refilled.
            if (first != (row.Cells[colCutActive.Index] is DataGridViewCheckBoxCell))
            {
                row.Cells[colCutActive.Index] = first
                    ? new DataGridViewCheckBoxCell()
                    : new DataGridViewTextBoxCell();
            }
            // The cut's fields and seal text are blank on its later rows, so the cut reads as one
            // block of rows.
            row.Cells[colCutActive.Index].Value = first ? cut.Active : null;
            row.Cells[colCutId.Index].Value = first ? cut.Id : null;
            row.Cells[colCutName.Index].Value = first ? cut.Name : null;
            // The seal diagnostic handed to SealText is null until a result exists.
            row.Cells[colCutSeals.Index].Value = first ? CutDecompRows.SealText(cut, SealOf(cut.Id)) : "";
            row.Cells[colCutDescription.Index].Value = first ? cut.Description : null;
            // The cut-level cells are locked on later rows, so an edit cannot land in a cell whose
            // shown value is blank.
            row.Cells[colCutActive.Index].ReadOnly = !first;
            row.Cells[colCutName.Index].ReadOnly = !first;
            row.Cells[colCutDescription.Index].ReadOnly = !first;

            // Orientation, face, start and end come from this row's segment. For a cut with no
            // segments they are blank and read-only, which leaves the row menu's Add segment as
            // the way to give it one.
            row.Cells[colCutOrientation.Index].Value = segment == null ? null : NameOf(segment.Orientation);
            row.Cells[colCutFace.Index].Value = segment == null ? null : (int?)CutDecompRows.FaceOf(segment);
            row.Cells[colCutStart.Index].Value = segment == null ? null : (int?)CutLineEditing.AxisOf(segment, CutEnd.Start);
            row.Cells[colCutEnd.Index].Value = segment == null ? null : (int?)CutLineEditing.AxisOf(segment, CutEnd.End);
            bool addsSegment = segment != null;
            row.Cells[colCutOrientation.Index].ReadOnly = !addsSegment;
            row.Cells[colCutFace.Index].ReadOnly = !addsSegment;
            row.Cells[colCutStart.Index].ReadOnly = !addsSegment;
            row.Cells[colCutEnd.Index].ReadOnly = !addsSegment;

            // The first problem CutProblem finds becomes the row's error icon; an empty string
            // clears it.
            row.ErrorText = CutProblem(entry);
        }

        /// <summary>
        /// One line of the sub-domain grid; its statistics come from the last computation and are
        /// blank until there is one.
        /// </summary>
        private void FillDomainRow(DataGridViewRow row)
        {
            if (row.Tag is not EVRALIX.Data.InputDataModels.Decomposition.CutSubDomain domain) return;
            if (domain.SeedCells.Count == 0) domain.SeedCells.Add(new EVRALIX.Data.InputDataModels.Decomposition.IJ());
            var seed = domain.SeedCells[0];
            // Statistics are looked up by Id in the last result; a null lookup leaves the five
            // statistic cells blank.
            var stats = StatOf(domain.Id);

            row.Cells[colSubId.Index].Value = domain.Id;
            row.Cells[colSubName.Index].Value = domain.Name;
            row.Cells[colSubActive.Index].Value = domain.Active;
            // An inactive sub-domain shows rank -1 whatever its MpiRank holds.
            row.Cells[colSubRank.Index].Value = domain.Active ? domain.MpiRank : -1;
            row.Cells[colSubSeedI.Index].Value = seed.I;
            row.Cells[colSubSeedJ.Index].Value = seed.J;
            row.Cells[colSubSeeds.Index].Value = domain.SeedCells.Count;
            row.Cells[colSubCells.Index].Value = stats == null ? "" : stats.CellCount.ToString("N0");
            // Box fill and load are fractions shown as percentages with at most one decimal, so
            // 0.4567 shows as 45.7% and 0.5 as 50%. Counts use the current culture's group
            // separators.
            row.Cells[colSubBoxFill.Index].Value = stats == null ? "" : stats.BoxFill.ToString("0.#%");
            row.Cells[colSubLoad.Index].Value = stats == null ? "" : stats.LoadShare.ToString("0.#%");
            row.Cells[colSubHalo.Index].Value = stats == null ? "" : stats.HaloCells.ToString("N0");
            row.Cells[colSubPieces.Index].Value = stats == null ? "" : stats.Pieces.ToString();
            row.ErrorText = DomainProblem(domain);
        }

        private void LoadChecks()
        {
            // BeginUpdate holds painting while the list is cleared and refilled; the finally makes
            // sure EndUpdate runs even if adding an item throws.
            lvChecks.BeginUpdate();
            try
            {
                lvChecks.Items.Clear();
                // With no result the list stays empty.
                if (m_result != null)
                {
                    foreach (var check in m_result.Checks)
                    {
                        var item = new ListViewItem(check.Severity.ToString());
                        item.SubItems.Add(check.Text);
                        item.ForeColor = SeverityColor(check.Severity);
                        lvChecks.Items.Add(item);
                    }
                }
            }
            finally { lvChecks.EndUpdate(); }

            FitCheckColumns();

            // While a search runs, the summary label belongs to the progress messages and is not
            // replaced here. BalanceCompleted clears computing before it calls this again.
            if (m_computing) return;
            lblSummary.Text = CutDecompRows.SummaryText(m_spec, m_result);
            // The summary turns red when the result holds at least one Error check.
            lblSummary.ForeColor = CutDecompRows.Count(m_result, EVRALIX.EFDC.CheckSeverity.Error) > 0
                ? Color.Firebrick : SystemColors.ControlText;
        }

        private static Color SeverityColor(EVRALIX.EFDC.CheckSeverity severity)
        {
            // Info, and any other severity, uses the normal text colour.
            return severity switch
            {
                EVRALIX.EFDC.CheckSeverity.Warning => Color.DarkOrange,
                EVRALIX.EFDC.CheckSeverity.Error => Color.Firebrick,
                _ => SystemColors.ControlText
            };
        }

        /// <summary>
        /// The seal diagnostic of the last result for a cut, or null before there is a result.
        /// </summary>
        private EVRALIX.EFDC.CutSealDiagnostic SealOf(int cutId)
        {
            // A linear search that returns the first seal whose CutId matches.
            if (m_result == null) return null;
            foreach (var seal in m_result.Seals)
            {
                if (seal.CutId == cutId) return seal;
            }
            return null;
        }

        /// <summary>
        /// The computed statistics for a sub-domain, or null before there is a result - or for a
        /// sub-domain the last computation did not measure.
        /// </summary>
        private EVRALIX.EFDC.CutSubDomainStats StatOf(int id)
        {
            // The first match by Id is returned; a sub-domain added or renumbered after the last
            // run gets null and blank statistics.
            if (m_result == null) return null;
            foreach (var stats in m_result.Subdomains)
            {
                if (stats.Id == id) return stats;
            }
            return null;
        }

        /// <summary>
        /// Keep the controls that act on the selected row in step with it.
        /// </summary>
        private void UpdateButtons()
        {
            // The cut buttons act on whole cuts, so they use the cut's position in CutLines rather
            // than the grid row. With three cuts and the third one selected, Up is enabled and
            // Down is not, whichever of its segment rows is current.
            var selectedCut = SelectedCutRow();
            int cutIndex = selectedCut == null ? -1 : m_spec.CutLines.IndexOf(selectedCut.Cut);
            btnCutRemove.Enabled = selectedCut != null;
            btnCutUp.Enabled = cutIndex > 0;
            btnCutDown.Enabled = cutIndex >= 0 && cutIndex < m_spec.CutLines.Count - 1;

            var selected = dgvDomains.CurrentRow;
            // The sub-domain grid has one row per sub-domain, so its row index is also the list
            // index.
            btnSubRemove.Enabled = selected != null;
            btnSubUp.Enabled = selected != null && selected.Index > 0;
            btnSubDown.Enabled = selected != null && selected.Index < dgvDomains.Rows.Count - 1;
        }

        /// <summary>
        /// Hold the message column to the width of the list and let it grow with the form.
        /// </summary>
        private void FitCheckColumns()
        {
            // Example: a list 950 pixels wide, with an 80-pixel severity column and a 17-pixel
            // scroll bar, gives the message column 853 pixels.
            int fixedWidth = colCheckSeverity.Width;
            int width = lvChecks.ClientSize.Width - fixedWidth - SystemInformation.VerticalScrollBarWidth;
            // A computed width of 40 or less is ignored, so a list shrunk almost to nothing keeps
            // its last message width.
            if (width > 40) colCheckText.Width = width;
        }

        private void lvChecks_Resize(object sender, EventArgs e) => FitCheckColumns();

        /// <summary>
        /// The reason a segment row cannot run as it stands, or an empty string.
        /// </summary>
        private string CutProblem(CutRow entry)
        {
            var grid = m_model.Grid;
            var cut = entry.Cut;
            // The name is checked only on the cut's first row, since the other rows do not show
            // it. The checks stop at the first failure, in the order written.
            if (entry.Index == 0 && string.IsNullOrWhiteSpace(cut.Name))
                return "A cut line needs a name; it is what the checks quote.";

            var segment = entry.Segment;
            if (segment == null) return "This cut has no segments, so it blocks nothing. Add one from the row menu.";
            // Alignment is tested before the ranges, because a misaligned segment has no single
            // face index to test.
            if (!segment.IsAligned)
            {
                return segment.Orientation == EVRALIX.Data.InputDataModels.Decomposition.FaceOrientation.JFace
                    ? "A j_face segment runs along one j, but its two ends name different ones."
                    : "An i_face segment runs along one i, but its two ends name different ones.";
            }
            bool jFace = segment.Orientation == EVRALIX.Data.InputDataModels.Decomposition.FaceOrientation.JFace;
            // For a j_face the face is a j in 1..JC and the run goes along i in 1..IC; an i_face
            // swaps the two. Example: with IC 40 and JC 60, a j_face at 61 is off the grid, and a
            // j_face run of 5..41 leaves 1..40.
            int faceMax = jFace ? grid.JC : grid.IC;
            int face = CutDecompRows.FaceOf(segment);
            if (face < 1 || face > faceMax)
                return $"Face {face} is off the grid, which runs 1..{faceMax}.";
            int runMax = jFace ? grid.IC : grid.JC;
            int start = CutLineEditing.AxisOf(segment, CutEnd.Start);
            int end = CutLineEditing.AxisOf(segment, CutEnd.End);
            // Each end is tested on its own, so a reversed run such as 30..10 passes as long as
            // both ends are in range.
            if (start < 1 || start > runMax || end < 1 || end > runMax)
                return $"The run has to stay inside 1..{runMax}.";
            return "";
        }

        /// <summary>
        /// The reason a sub-domain row cannot run as it stands, or an empty string.
        /// </summary>
        private string DomainProblem(EVRALIX.Data.InputDataModels.Decomposition.CutSubDomain domain)
        {
            // The checks run from the basic ones to those that need a result, and only the first
            // reason found is returned.
            if (string.IsNullOrWhiteSpace(domain.Name))
                return "A sub-domain needs a name; it is its legend row.";
            if (domain.SeedCells.Count == 0)
                return "A sub-domain needs a seed cell; it is the water it owns.";
            var seed = domain.SeedCells[0];
            // Only the first seed is tested against the grid. Grid.Cell returning null is reported
            // as off the grid, and an inactive cell is reported as land.
            var cell = m_model.Grid.Cell(seed.I, seed.J);
            if (cell == null)
                return $"Cell ({seed.I}, {seed.J}) is off the grid, so this sub-domain claims no water and a read would drop it.";
            if (!cell.IsActive)
                return $"Cell ({seed.I}, {seed.J}) is land, so a fill cannot start there and a read would drop this sub-domain.";
            var stats = StatOf(domain.Id);
            // The last two checks need a result and apply only to active sub-domains; a cell count
            // of zero means this sub-domain's fill reached no water of its own.
            if (domain.Active && stats != null && stats.CellCount == 0)
                return "This seed reached no water -- another sub-domain already owns the region it is in -- so Apply will drop it. Move it into water no other seed reaches, or draw a cut that divides the region.";
            // Example: 2 idle seeds out of 3 reads "2 of this sub-domain's 3 seeds ... drop them";
            // with 1 idle seed the pronouns become "it".
            if (domain.Active && stats != null && stats.IdleSeeds.Count > 0)
                return $"{stats.IdleSeeds.Count} of this sub-domain's {domain.SeedCells.Count} seeds reached no water it does not already own, so Apply will drop {(stats.IdleSeeds.Count == 1 ? "it" : "them")}. Move {(stats.IdleSeeds.Count == 1 ? "it" : "them")} into a piece no seed reaches, or leave {(stats.IdleSeeds.Count == 1 ? "it" : "them")} to go.";
            return "";
        }

        // -- Options ------------------------------------------------------------

        private void cbxOrphanPolicy_SelectedIndexChanged(object sender, EventArgs e)
        {
            // m_loading keeps LoadOptions' own selection from echoing back. The selected Choice
            // carries the enum value written to the options.
            if (m_loading) return;
            if (cbxOrphanPolicy.SelectedItem is Choice<EVRALIX.Data.InputDataModels.Decomposition.OrphanPolicy> choice)
                m_spec.Options.OrphanPolicy = choice.Value;
        }

        private void nudOrphanMin_ValueChanged(object sender, EventArgs e)
        {
            if (m_loading) return;
            // The spinner's 1..100000 range bounds what can be written here.
            m_spec.Options.OrphanMinCells = (int)nudOrphanMin.Value;
        }

        private void cbxBalance_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_loading) return;
            if (cbxBalance.SelectedItem is Choice<EVRALIX.Data.InputDataModels.Decomposition.BalanceMetric> choice)
                m_spec.Options.BalanceMetric = choice.Value;
        }

        /// <summary>
        /// The tolerance is not stored in the specification; Balance reads it from the tracker and
        /// divides it by 100, so 5 becomes 0.05.
        /// </summary>
        private void tbrTolerance_ValueChanged(object sender, EventArgs e) => ShowTolerance();

        private void ShowTolerance()
        {
            // Shows the tracker's whole-percent value in 0..50; for example 5 reads "5% imbalance
            // allowed".
            lblToleranceValue.Text = $"{tbrTolerance.Value}% imbalance allowed";
        }

        // -- Grid handling -------------------------------------------------------

        private void Grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            var grid = (DataGridView)sender;
            // Shared by both grids; only a cell that has just become dirty matters.
            if (!grid.IsCurrentCellDirty) return;
            // A check box and a combo box report a change the moment they are used; committing
            // then lets the change happen without waiting for the cell to be left.
            if (grid.CurrentCell is DataGridViewCheckBoxCell || grid.CurrentCell is DataGridViewComboBoxCell)
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void Grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            var grid = (DataGridView)sender;
            // The conversion error becomes the row's error text; a header row or an out-of-range
            // index is skipped.
            if (e.RowIndex >= 0 && e.RowIndex < grid.Rows.Count)
            {
                grid.Rows[e.RowIndex].ErrorText = e.Exception != null
                    ? e.Exception.Message : "That value cannot be shown here.";
            }
            // Setting ThrowException to false stops the grid from showing its default error
            // dialog.
            e.ThrowException = false;
        }

        private void dgvCuts_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Programmatic fills run under m_loading and are ignored, as are header-row events.
            if (m_loading || e.RowIndex < 0) return;
            var row = dgvCuts.Rows[e.RowIndex];
            if (row.Tag is not CutRow entry) return;
            // The row is refilled from the spec; a refused value's reason replaces the row's own problem.
            string problem = ApplyCutEdit(entry, e.ColumnIndex, row.Cells[e.ColumnIndex].Value);
            // FillCutRow writes cell values, and without the flag each write would call this
            // handler again.
            m_loading = true;
            try
            {
                FillCutRow(row);
                // A refusal message replaces the problem FillCutRow just set, so the user sees why
                // the typed value went back.
                if (problem.Length > 0) row.ErrorText = problem;
            }
            finally { m_loading = false; }
        }

        /// <summary>
        /// Put one edited cell into the specification. Returns the reason the value is refused, or
        /// an empty string; a refused value is not applied, so the spec is left as it was and the
        /// row redraws to match it.
        /// </summary>
        private string ApplyCutEdit(CutRow entry, int column, object value)
        {
            var grid = m_model.Grid;
            var cut = entry.Cut;
            if (column == colCutActive.Index)
            {
                // Any value other than a boxed true, null included, makes the cut inactive.
                bool active = value is bool b && b;
                cut.Active = active;
                return "";
            }
            if (column == colCutName.Index)
            {
                // Names are stored trimmed and may end up empty, in which case CutProblem flags
                // the row.
                cut.Name = Trimmed(value);
                return "";
            }
            if (column == colCutDescription.Index)
            {
                string text = Trimmed(value);
                // A blank description is stored as null rather than as an empty string.
                cut.Description = text.Length == 0 ? null : text;
                return "";
            }
            var segment = entry.Segment;
            // The segment columns of a segment-less row are read-only, so this guard only catches
            // a stray value.
            if (segment == null) return "";
            if (column == colCutOrientation.Index)
            {
                // Choosing the other orientation flips the segment.
                var orientation = ParseOrientation(Trimmed(value), segment.Orientation);
                if (orientation != segment.Orientation)
                    CutLineEditing.Flip(segment, grid.IC, grid.JC);
            }
            else if (column == colCutFace.Index)
            {
                bool jFace = segment.Orientation == EVRALIX.Data.InputDataModels.Decomposition.FaceOrientation.JFace;
                // Number fails on anything that is not a whole number. A false return from SetFace
                // is reported as out of range, and the refill then shows the spec's unchanged
                // value.
                if (!Number(value, out int index) || !CutDecompRows.SetFace(segment, index, grid.IC, grid.JC))
                    return $"The face index has to be a whole number inside 1..{(jFace ? grid.JC : grid.IC)}.";
            }
            else if (column == colCutStart.Index || column == colCutEnd.Index)
            {
                bool jFace = segment.Orientation == EVRALIX.Data.InputDataModels.Decomposition.FaceOrientation.JFace;
                // Start and End share one path, chosen by column. The quoted range is the run
                // axis: IC for a j_face and JC for an i_face.
                CutEnd end = column == colCutStart.Index ? CutEnd.Start : CutEnd.End;
                if (!Number(value, out int axis) || !CutDecompRows.SetRun(segment, end, axis, grid.IC, grid.JC))
                    return $"The run has to be a whole number inside 1..{(jFace ? grid.IC : grid.JC)}.";
            }
            // Accepted edits, and columns this method does not handle, both return no problem.
            return "";
        }

        private void dgvDomains_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Same guard as the cut grid: programmatic fills and header rows are ignored.
            if (m_loading || e.RowIndex < 0) return;
            var row = dgvDomains.Rows[e.RowIndex];
            if (row.Tag is not EVRALIX.Data.InputDataModels.Decomposition.CutSubDomain item) return;
            var value = row.Cells[e.ColumnIndex].Value;
            string problem = "";
            if (e.ColumnIndex == colSubActive.Index)
            {
                // The pattern "is true" treats null and false alike as inactive.
                item.Active = value is true;
                // Ranks are numbered over the active sub-domains, so every row is refreshed.
                RefreshDomainRows();
                // Returning here skips the single-row refill below, because the full refresh has
                // already refilled every row.
                return;
            }
            if (e.ColumnIndex == colSubName.Index)
                item.Name = Trimmed(value);
            else if (e.ColumnIndex == colSubSeedI.Index || e.ColumnIndex == colSubSeedJ.Index)
            {
                // Only a lower bound is checked here. A seed beyond the grid is accepted, and
                // DomainProblem reports it during the refill.
                if (!Number(value, out int index) || index < 1)
                    problem = "A seed cell index has to be a whole number of 1 or more.";
                else
                {
                    if (item.SeedCells.Count == 0) item.SeedCells.Add(new EVRALIX.Data.InputDataModels.Decomposition.IJ());
                    var seed = item.SeedCells[0];
                    // Only the first seed is edited: a new IJ replaces it and keeps the other
                    // coordinate. Example: seed (10, 20) with Seed J set to 25 becomes (10, 25).
                    item.SeedCells[0] = e.ColumnIndex == colSubSeedI.Index
                        ? new EVRALIX.Data.InputDataModels.Decomposition.IJ(index, seed.J)
                        : new EVRALIX.Data.InputDataModels.Decomposition.IJ(seed.I, index);
                }
            }
            // The refill writes cells under m_loading, and a seed refusal replaces the row's own
            // problem text.
            m_loading = true;
            try
            {
                FillDomainRow(row);
                if (problem.Length > 0) row.ErrorText = problem;
            }
            finally { m_loading = false; }
        }

        private void dgvCuts_SelectionChanged(object sender, EventArgs e) => UpdateButtons();

        private void dgvDomains_SelectionChanged(object sender, EventArgs e) => UpdateButtons();

        // -- List editing ----------------------------------------------------------

        /// <summary>
        /// Add a new cut: one leg on the south face of the middle of the grid.
        /// </summary>
        private void btnCutAdd_Click(object sender, EventArgs e)
        {
            var grid = m_model.Grid;
            // Integer division picks the middle cell, with a floor of 1: IC 7 and JC 10 give (3,
            // 5), and a grid one cell wide gives 1 rather than 0.
            var cut = CutLineEditing.SouthFaceCut(Math.Max(1, grid.IC / 2), Math.Max(1, grid.JC / 2));
            // NextCutId supplies the Id, and the default name is built from it, for example cut_4.
            cut.Id = EVRALIX.EFDC.CutSeeding.NextCutId(m_spec);
            cut.Name = $"cut_{cut.Id}";
            m_spec.CutLines.Add(cut);
            RefreshCutRows();
            // The new cut is appended to the list, so its row is the last one.
            SelectRow(dgvCuts, dgvCuts.Rows.Count - 1);
        }

        private void btnCutRemove_Click(object sender, EventArgs e)
        {
            var entry = SelectedCutRow();
            if (entry == null) return;
            // The row index is kept so the selection can return to the same place, clamped when
            // the list gets shorter.
            int index = dgvCuts.CurrentRow.Index;
            // The whole cut is removed, whichever of its segment rows was selected.
            m_spec.CutLines.Remove(entry.Cut);
            RefreshCutRows();
            SelectRow(dgvCuts, Math.Min(index, dgvCuts.Rows.Count - 1));
        }

        /// <summary>
        /// Add the next leg to the selected cut and select its row.
        /// </summary>
        private void AddSegmentClick(object sender, EventArgs e)
        {
            var entry = SelectedCutRow();
            if (entry == null) return;
            var cut = entry.Cut;
            var grid = m_model.Grid;
            // NextLeg builds the added segment from the cut and the grid size.
            cut.Segments.Add(CutLineEditing.NextLeg(cut, grid.IC, grid.JC));
            RefreshCutRows();
            // The new segment is the last of the cut, so its row is found by that index.
            SelectRow(dgvCuts, RowOf(cut, cut.Segments.Count - 1));
        }

        /// <summary>
        /// Remove the selected leg from its cut. A cut keeps at least one leg - a cut with none
        /// blocks nothing, so a last one can only go by deleting the cut.
        /// </summary>
        private void RemoveSegmentClick(object sender, EventArgs e)
        {
            var entry = SelectedCutRow();
            if (entry == null) return;
            var cut = entry.Cut;
            // Matches the menu's Enabled rule: a segment-less row, or a cut's last segment, is
            // left alone.
            if (entry.Segment == null || cut.Segments.Count <= 1) return;
            int index = entry.Index;
            cut.Segments.RemoveAt(index);
            RefreshCutRows();
            // Example: removing segment 2 of three selects segment 1 of the two that remain.
            SelectRow(dgvCuts, RowOf(cut, Math.Min(index, cut.Segments.Count - 1)));
        }

        /// <summary>
        /// The row of a cut's segment, or the last row when the wanted one is gone.
        /// </summary>
        private int RowOf(EVRALIX.Data.InputDataModels.Decomposition.CutLine cut, int segment)
        {
            // A segment-less cut matches on its only row, whatever index is asked for.
            for (int i = 0; i < dgvCuts.Rows.Count; i++)
            {
                if (dgvCuts.Rows[i].Tag is CutRow entry && ReferenceEquals(entry.Cut, cut)
                    && (entry.Segment == null || entry.Index == segment))
                    return i;
            }
            // Falling back to the last row keeps SelectRow from receiving -1 while any rows exist.
            return dgvCuts.Rows.Count - 1;
        }

        private CutRow SelectedCutRow() => dgvCuts.CurrentRow?.Tag as CutRow;

        /// <summary>
        /// The row under the pointer, chosen before the menu reads it: the grid moves its
        /// current cell only when the left button goes down, so without this the menu's
        /// Add Segment and Remove Segment would work on whatever cut happened to be selected
        /// last rather than the one clicked on.
        /// </summary>
        private void dgvCuts_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header clicks have a RowIndex of -1 and are ignored; left clicks are left to the
            // grid.
            if (e.Button != MouseButtons.Right || e.RowIndex < 0) return;
            SelectRow(dgvCuts, e.RowIndex);
        }

        private void CutRowMenuOpening(object sender, CancelEventArgs e)
        {
            var entry = SelectedCutRow();
            // With no current row, the menu does not open at all.
            e.Cancel = entry == null;
            if (entry == null) return;
            // A cut's last segment is not removed; removing the cut is for that.
            m_removeSegment.Enabled = entry.Segment != null && entry.Cut.Segments.Count > 1;
            // A cut that already separates regions needs no further leg.
            m_addSegment.Enabled = !CutDecompRows.SeparatesRegions(SealOf(entry.Cut.Id));
        }

        private void btnCutUp_Click(object sender, EventArgs e) => MoveCut(-1);

        private void btnCutDown_Click(object sender, EventArgs e) => MoveCut(1);

        /// <summary>
        /// Move the selected cut one place in the list.
        /// </summary>
        private void MoveCut(int delta)
        {
            var selected = SelectedCutRow();
            if (selected == null) return;
            // Move shifts the cut within CutLines. Its return value is not needed, because the cut
            // is found again by reference.
            CutDecompRows.Move(m_spec.CutLines, m_spec.CutLines.IndexOf(selected.Cut), delta);
            RefreshCutRows();
            // The same segment index of the moved cut is selected again, so the selection follows
            // the cut.
            SelectRow(dgvCuts, RowOf(selected.Cut, selected.Index));
        }

        private void btnSubRemove_Click(object sender, EventArgs e)
        {
            var selected = dgvDomains.CurrentRow;
            if (selected == null || selected.Tag is not EVRALIX.Data.InputDataModels.Decomposition.CutSubDomain item) return;
            // Removing the last sub-domain leaves Count - 1 at -1, which SelectRow ignores.
            int index = selected.Index;
            m_spec.Subdomains.Remove(item);
            RefreshDomainRows();
            SelectRow(dgvDomains, Math.Min(index, m_spec.Subdomains.Count - 1));
        }

        private void btnSubUp_Click(object sender, EventArgs e) => MoveDomain(-1);

        private void btnSubDown_Click(object sender, EventArgs e) => MoveDomain(1);

        /// <summary>
        /// Move the selected sub-domain one place. The rank follows the order over the active ones,
        /// so this is the way to change it.
        /// </summary>
        private void MoveDomain(int delta)
        {
            if (dgvDomains.CurrentRow == null) return;
            // Move returns the item's new index, which becomes the selected row after the refresh
            // renumbers the ranks.
            int index = CutDecompRows.Move(m_spec.Subdomains, dgvDomains.CurrentRow.Index, delta);
            RefreshDomainRows();
            SelectRow(dgvDomains, index);
        }

        private static void SelectRow(DataGridView grid, int index)
        {
            if (index < 0 || index >= grid.Rows.Count) return;
            // The current column is kept so the cursor does not jump sideways; Math.Min guards a
            // grid with fewer columns.
            int column = grid.CurrentCell != null ? grid.CurrentCell.ColumnIndex : 0;
            grid.CurrentCell = grid.Rows[index].Cells[Math.Min(column, grid.Columns.Count - 1)];
        }

        // -- Balancing ---------------------------------------------------------------

        /// <summary>
        /// Work out the automatic layout off the UI thread. The specification is copied first so
        /// the worker never reads a list being edited, and the result is only adopted once
        /// it is known to have run - a plan that could not is shown, not written.
        /// </summary>
        private void btnBalance_Click(object sender, EventArgs e)
        {
            if (m_computing)
            {
                // Balance is also Stop while a search is running. Cancelling keeps the best
                // layout found so far rather than losing it.
                m_stopping = true;
                // The button stays disabled until the worker completes, so a second click cannot
                // ask to stop again; SetComputing enables it again.
                btnBalance.Enabled = false;
                btnBalance.Text = "Stopping...";
                lblSummary.Text = "Stopping - the best layout found so far will be kept.";
                m_bgw.CancelAsync();
                return;
            }
            // Guards against a new start while a previous worker has not yet reported completion.
            if (m_bgw.IsBusy) return;

            // The worker has its own copy of the specification.
            var job = new BalanceJob(m_model.Grid, CutPlanning.Copy(m_spec),
                (int)nudRanks.Value, CutPlanning.WeightFor(m_spec.Options.BalanceMetric, m_model),
                chkKeepCuts.Checked, new EVRALIX.EFDC.CutPlannerOptions { Tolerance = tbrTolerance.Value / 100.0 });

            // The controls are locked before the worker starts, so the options read into the job
            // cannot be changed from this form mid-run. The tolerance went into the job as a
            // fraction, 5% as 0.05.
            SetComputing(true);
            lblSummary.Text = "Balancing...";
            // The job handed to RunWorkerAsync arrives in BalanceWork as e.Argument.
            m_bgw.RunWorkerAsync(job);
        }

        /// <summary>
        /// The worker does not touch the form; it balances the copied specification and reports
        /// its progress.
        /// </summary>
        private static void BalanceWork(object sender, DoWorkEventArgs e)
        {
            // The worker reads only the job record; it touches neither controls nor m_spec.
            var job = (BalanceJob)e.Argument;
            // The reporter is built over this worker, and its IsCancelled state decides below
            // whether the run is finished off.
            var progress = new EVRALIX.Common.ProgressReporter((BackgroundWorker)sender, null);
            // Run gets the copy's specification and a delegate that balances it with the job's
            // grid, rank count, weight, keep-cuts flag and options.
            var outcome = CutPlanning.Run(job.Spec.Spec,
                spec => CutRebalancer.Balance(job.Grid, spec, job.Ranks, job.Weight,
                    job.KeepCuts, job.Options, 150, progress));
            if (!progress.IsCancelled) progress.Finish(null);
            // e.Cancel is never set, so a stopped search still hands its outcome back in e.Result,
            // and BalanceCompleted treats it like a finished one.
            e.Result = new BalanceOutcome(outcome, job.Spec);
        }

        /// <summary>
        /// Show the search's progress and latest summary, so a long search can be watched
        /// while going rather than only reported at the end.
        /// </summary>
        private void BalanceProgress(object sender, ProgressChangedEventArgs e)
        {
            // A report that arrives after the form has closed, or after computing has ended, is
            // dropped.
            if (IsDisposed || Disposing || !m_computing) return;
            // The percentage is clamped to the bar's 0..100 range, since an out-of-range Value
            // throws.
            pgbBalance.Value = Math.Min(100, Math.Max(0, e.ProgressPercentage));
            // After Stop the bar keeps moving, but the stopping message stays.
            if (m_stopping) return;
            if (e.UserState is string summary)
                lblSummary.Text = summary;
        }

        private void BalanceCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker that finishes after the form has closed finds it disposed and does nothing.
            if (IsDisposed || Disposing) return;
            // Computing is cleared first so that the LoadChecks calls below may write the summary
            // again.
            SetComputing(false);
            if (e.Error != null)
            {
                LoadChecks();
                DialogService.Show("The automatic layout could not be worked out:\n\n" + e.Error.Message, "Balance", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // A missing or unexpected result only restores the summary label.
            if (e.Cancelled || e.Result is not BalanceOutcome outcome)
            {
                LoadChecks();
                return;
            }
            // A refused plan is shown for inspection but not adopted, so m_spec stays as it was.
            if (!outcome.Outcome.Accepted)
            {
                ShowResult(WithNotes(outcome.Outcome.Plan));
                DialogService.Show("The automatic layout could not be run as it stands:\n\n" + CutDecompRows.PlanRefusalText(outcome.Outcome.Plan), "Balance", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A false return from Adopt means the worked-out layout was not copied into m_spec,
            // and no Apply is raised.
            if (!CutPlanning.Adopt(m_spec, outcome.Spec))
            {
                LoadChecks();
                DialogService.Show("The cuts changed while Balance was running, so the layout it worked out was discarded rather than overwrite that edit.\n\nPress Balance again to level the layout as it now stands.", "Balance", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The adopted layout is applied at once, so the grid agrees with the specification.
            Raise(CutDecompAction.Apply);
            // The plan's result, with the added notes, becomes m_result and redraws both grids and
            // the checks.
            ShowResult(WithNotes(outcome.Outcome.Plan));
        }
        /// <summary>
        /// Closing is not held up for the worker; BalanceCompleted later finds the form disposed
        /// and returns.
        /// </summary>
        private void frmCutDecomp_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A running search is asked to cancel rather than left running for a closed form.
            if (m_bgw.IsBusy) m_bgw.CancelAsync();
        }

        private void SetComputing(bool computing)
        {
            // Leaving computing mode also ends any pending stop request.
            m_computing = computing;
            if (!computing) m_stopping = false;
            bool idle = !computing;
            // Everything that could change the specification or the balance options is disabled
            // during a run.
            grpOptions.Enabled = idle;
            grpCuts.Enabled = idle;
            grpDomains.Enabled = idle;
            cbxBalance.Enabled = idle;
            nudRanks.Enabled = idle;
            tbrTolerance.Enabled = idle;
            chkKeepCuts.Enabled = idle;
            btnPreview.Enabled = idle;
            btnApply.Enabled = idle;
            btnWrite.Enabled = idle;
            // Show the bar while a search runs, so it is clear one is in progress.
            if (computing) pgbBalance.Value = 0;
            pgbBalance.Visible = computing;
            // Balance stays usable while it runs - it is how the search is stopped.
            btnBalance.Text = computing ? "&Stop" : "&Balance";
            // Enabled again in both modes, which undoes the disable from the Stop click.
            btnBalance.Enabled = true;
            toolTipBalance.SetToolTip(btnBalance, computing ? "Stop searching and keep the best layout found so far" : "Place cuts automatically for the rank count above");
        }

        /// <summary>
        /// Add the search's own findings to the checks it produced - the balance achieved, the
        /// communication boundary and its notes.
        /// </summary>
        private EVRALIX.EFDC.CutDecompositionResult WithNotes(EVRALIX.EFDC.CutPlan plan)
        {
            // The plan's checks are copied into a new list, so the added notes leave the plan's
            // own list unchanged.
            var checks = new List<EVRALIX.EFDC.DecompCheck>(plan.Result.Checks);
            // The metric name is the selected Choice's text in lower case, for example "active
            // cells"; with no selection the enum name is used instead.
            string metric = cbxBalance.SelectedItem?.ToString() ?? m_spec.Options.BalanceMetric.ToString();
            // The imbalance uses percent format with one decimal, so 0.083 reads as about 8.3%,
            // depending on culture.
            checks.Add(new EVRALIX.EFDC.DecompCheck(EVRALIX.EFDC.CheckSeverity.Info,
                $"balanced on {metric.ToLowerInvariant()}: largest sub-domain {plan.Imbalance:P1} above the mean"));
            checks.Add(new EVRALIX.EFDC.DecompCheck(EVRALIX.EFDC.CheckSeverity.Info,
                $"communication boundary: {plan.HaloCells:N0} halo cells"));
            foreach (string note in plan.Notes) checks.Add(new EVRALIX.EFDC.DecompCheck(EVRALIX.EFDC.CheckSeverity.Info, note));
            // Every other field of the plan's result is carried over unchanged; only Checks
            // differs.
            return new EVRALIX.EFDC.CutDecompositionResult
            {
                DomainOfCell = plan.Result.DomainOfCell,
                SeedOfCell = plan.Result.SeedOfCell,
                Seals = plan.Result.Seals,
                Subdomains = plan.Result.Subdomains,
                Orphans = plan.Result.Orphans,
                OpenedFaces = plan.Result.OpenedFaces,
                Adjacency = plan.Result.Adjacency,
                Exchanges = plan.Result.Exchanges,
                Checks = checks,
                LabelledCells = plan.Result.LabelledCells,
                Imbalance = plan.Result.Imbalance,
                HaloCells = plan.Result.HaloCells
            };
        }

        // -- Output ----------------------------------------------------------------

        private void btnPreview_Click(object sender, EventArgs e)
        {
            // Apply is raised before grid.Decomp is read, so any handler that applies the edits
            // runs before the preview text is built.
            Raise(CutDecompAction.Apply);
            var grid = m_model.Grid;
            frmTextReport report = new(DecompInput.ToJson(grid.Decomp, grid.MpiGraph))
            {
                Text = "decomp.jnp preview"
            };
            report.ShowAsFile();
            // The report is shown modeless and owned by this form.
            report.Show(this);
        }

        private void btnApply_Click(object sender, EventArgs e) => Raise(CutDecompAction.Apply);

        private void btnWrite_Click(object sender, EventArgs e) => Raise(CutDecompAction.Write);

        private void btnClose_Click(object sender, EventArgs e) => Close();

        private void Raise(CutDecompAction action)
        {
            // With no subscriber, raising the event does nothing.
            Changed?.Invoke(this, new CutDecompChangedEventArgs(action));
        }

        /// <summary>
        /// A cut row: the cut, and the one of its segments to edit with its position, which is
        /// null for a cut with none - so such a cut still shows and can be given a new segment.
        /// </summary>
        private sealed record CutRow(EVRALIX.Data.InputDataModels.Decomposition.CutLine Cut, EVRALIX.Data.InputDataModels.Decomposition.CutSegment Segment, int Index);

        /// <summary>
        /// A balance run waiting for the worker thread, with everything it reads copied off the
        /// UI thread first.
        /// </summary>
        private sealed record BalanceJob(EVRALIX.EFDC.Grid Grid, CutPlanning.SpecCopy Spec,
            int Ranks, System.Func<EVRALIX.EFDC.Cell, double> Weight, bool KeepCuts, EVRALIX.EFDC.CutPlannerOptions Options);

        /// <summary>
        /// The result of a balance run - the plan and the specification copy it was worked out from.
        /// </summary>
        private sealed record BalanceOutcome(CutPlanning.PlanOutcome Outcome, CutPlanning.SpecCopy Spec);

        /// <summary>
        /// One line of a drop-down box: the name to show and the value it stands for.
        /// </summary>
        private sealed class Choice<T>
        {
            private readonly string m_text;
            /// <summary>
            /// ToString returns the display text, which is what the combo box shows and what
            /// WithNotes quotes.
            /// </summary>
            public Choice(string text, T value) { m_text = text; Value = value; }
            public T Value { get; }
            public override string ToString() => m_text;
        }

        // -- Conversions ------------------------------------------------------------

        /// <summary>
        /// The name an orientation is written as - its EnumMember value, or its member name
        /// where it has none.
        /// </summary>
        private static string NameOf(EVRALIX.Data.InputDataModels.Decomposition.FaceOrientation orientation)
        {
            // A value that is not a named member has no field, so GetField gives null and the
            // plain ToString is used.
            var field = typeof(EVRALIX.Data.InputDataModels.Decomposition.FaceOrientation).GetField(orientation.ToString());
            var attr = field?.GetCustomAttribute<EnumMemberAttribute>();
            return attr?.Value ?? orientation.ToString();
        }

        /// <summary>
        /// The orientation whose written name matches the text, or the fallback.
        /// </summary>
        private static EVRALIX.Data.InputDataModels.Decomposition.FaceOrientation ParseOrientation(string text, EVRALIX.Data.InputDataModels.Decomposition.FaceOrientation fallback)
        {
            foreach (var candidate in new[] { EVRALIX.Data.InputDataModels.Decomposition.FaceOrientation.IFace, EVRALIX.Data.InputDataModels.Decomposition.FaceOrientation.JFace })
            {
                // The comparison ignores case, so text in another case still matches.
                if (string.Equals(NameOf(candidate), text, StringComparison.OrdinalIgnoreCase))
                    return candidate;
            }
            return fallback;
        }

        /// <summary>
        /// Null becomes an empty string; anything else becomes its trimmed ToString.
        /// </summary>
        private static string Trimmed(object value) => value == null ? "" : value.ToString().Trim();

        /// <summary>
        /// Text read as an integer, which is false for anything that is not one.
        /// </summary>
        private static bool Number(object value, out int number) => int.TryParse(Trimmed(value), out number);

        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it releases the tooltip too.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: six table rows, the first two fixed at 60 and 150 pixels, the cut
        /// grid, sub-domain grid and checks sharing the remaining height 36:34:30, and a 42-pixel
        /// button row. The spinner ranges set here (1..4096 and 1..100000) and the tracker's 0..50
        /// are the bounds the clamps elsewhere rely on. Most grid and button handlers are wired
        /// here; the row menu and worker events are wired in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            tlpMain = new TableLayoutPanel();
            grpOptions = new GroupBox();
            nudOrphanMin = new NumericUpDown();
            lblOrphanMin = new Label();
            cbxOrphanPolicy = new ComboBox();
            lblOrphanPolicy = new Label();
            grpBalance = new GroupBox();
            btnBalance = new Button();
            lblKeepCutsHint = new Label();
            chkKeepCuts = new CheckBox();
            lblToleranceShort = new Label();
            lblToleranceValue = new Label();
            lblToleranceEven = new Label();
            tbrTolerance = new TrackBar();
            lblTolerance = new Label();
            lblRanksHint = new Label();
            nudRanks = new NumericUpDown();
            lblRanks = new Label();
            cbxBalance = new ComboBox();
            lblBalance = new Label();
            grpCuts = new GroupBox();
            dgvCuts = new DataGridView();
            colCutActive = new DataGridViewCheckBoxColumn();
            colCutId = new DataGridViewTextBoxColumn();
            colCutName = new DataGridViewTextBoxColumn();
            colCutOrientation = new DataGridViewComboBoxColumn();
            colCutFace = new DataGridViewTextBoxColumn();
            colCutStart = new DataGridViewTextBoxColumn();
            colCutEnd = new DataGridViewTextBoxColumn();
            colCutSeals = new DataGridViewTextBoxColumn();
            colCutDescription = new DataGridViewTextBoxColumn();
            pnlCutTools = new Panel();
            btnCutAdd = new Button();
            btnCutRemove = new Button();
            btnCutUp = new Button();
            btnCutDown = new Button();
            grpDomains = new GroupBox();
            dgvDomains = new DataGridView();
            colSubId = new DataGridViewTextBoxColumn();
            colSubName = new DataGridViewTextBoxColumn();
            colSubActive = new DataGridViewCheckBoxColumn();
            colSubRank = new DataGridViewTextBoxColumn();
            colSubSeedI = new DataGridViewTextBoxColumn();
            colSubSeedJ = new DataGridViewTextBoxColumn();
            colSubSeeds = new DataGridViewTextBoxColumn();
            colSubCells = new DataGridViewTextBoxColumn();
            colSubBoxFill = new DataGridViewTextBoxColumn();
            colSubLoad = new DataGridViewTextBoxColumn();
            colSubHalo = new DataGridViewTextBoxColumn();
            colSubPieces = new DataGridViewTextBoxColumn();
            pnlDomainTools = new Panel();
            btnSubRemove = new Button();
            btnSubUp = new Button();
            btnSubDown = new Button();
            grpChecks = new GroupBox();
            lvChecks = new ListView();
            colCheckSeverity = new ColumnHeader();
            colCheckText = new ColumnHeader();
            pnlSummary = new Panel();
            lblSummary = new Label();
            pgbBalance = new ProgressBar();
            flpButtons = new FlowLayoutPanel();
            btnClose = new Button();
            btnWrite = new Button();
            btnApply = new Button();
            btnPreview = new Button();
            toolTipBalance = new ToolTip(components);
            tlpMain.SuspendLayout();
            grpOptions.SuspendLayout();
            ((ISupportInitialize)nudOrphanMin).BeginInit();
            grpBalance.SuspendLayout();
            ((ISupportInitialize)tbrTolerance).BeginInit();
            ((ISupportInitialize)nudRanks).BeginInit();
            grpCuts.SuspendLayout();
            ((ISupportInitialize)dgvCuts).BeginInit();
            pnlCutTools.SuspendLayout();
            grpDomains.SuspendLayout();
            ((ISupportInitialize)dgvDomains).BeginInit();
            pnlDomainTools.SuspendLayout();
            grpChecks.SuspendLayout();
            pnlSummary.SuspendLayout();
            flpButtons.SuspendLayout();
            SuspendLayout();

            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpMain.Controls.Add(grpOptions, 0, 0);
            tlpMain.Controls.Add(grpBalance, 0, 1);
            tlpMain.Controls.Add(grpCuts, 0, 2);
            tlpMain.Controls.Add(grpDomains, 0, 3);
            tlpMain.Controls.Add(grpChecks, 0, 4);
            tlpMain.Controls.Add(flpButtons, 0, 5);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.Location = new Point(4, 4);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 6;
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 150F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 36F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 34F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            tlpMain.Size = new Size(972, 816);
            tlpMain.TabIndex = 0;

            grpOptions.Controls.Add(nudOrphanMin);
            grpOptions.Controls.Add(lblOrphanMin);
            grpOptions.Controls.Add(cbxOrphanPolicy);
            grpOptions.Controls.Add(lblOrphanPolicy);
            grpOptions.Dock = DockStyle.Fill;
            grpOptions.Location = new Point(3, 3);
            grpOptions.Name = "grpOptions";
            grpOptions.Size = new Size(966, 54);
            grpOptions.TabIndex = 0;
            grpOptions.TabStop = false;
            grpOptions.Text = "Options";

            nudOrphanMin.Location = new Point(556, 24);
            nudOrphanMin.Maximum = 100000;
            nudOrphanMin.Minimum = 1;
            nudOrphanMin.Name = "nudOrphanMin";
            nudOrphanMin.Size = new Size(78, 23);
            nudOrphanMin.TabIndex = 3;
            nudOrphanMin.Value = 1;
            nudOrphanMin.ValueChanged += nudOrphanMin_ValueChanged;

            lblOrphanMin.Location = new Point(376, 24);
            lblOrphanMin.Name = "lblOrphanMin";
            lblOrphanMin.Size = new Size(174, 23);
            lblOrphanMin.TabIndex = 2;
            lblOrphanMin.Text = "Always absorb below (cells):";
            lblOrphanMin.TextAlign = ContentAlignment.MiddleRight;

            cbxOrphanPolicy.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxOrphanPolicy.Location = new Point(160, 24);
            cbxOrphanPolicy.Name = "cbxOrphanPolicy";
            cbxOrphanPolicy.Size = new Size(200, 23);
            cbxOrphanPolicy.TabIndex = 1;
            cbxOrphanPolicy.SelectedIndexChanged += cbxOrphanPolicy_SelectedIndexChanged;

            lblOrphanPolicy.Location = new Point(8, 24);
            lblOrphanPolicy.Name = "lblOrphanPolicy";
            lblOrphanPolicy.Size = new Size(146, 23);
            lblOrphanPolicy.TabIndex = 0;
            lblOrphanPolicy.Text = "Unseeded water:";
            lblOrphanPolicy.TextAlign = ContentAlignment.MiddleRight;

            grpBalance.Controls.Add(btnBalance);
            grpBalance.Controls.Add(lblKeepCutsHint);
            grpBalance.Controls.Add(chkKeepCuts);
            grpBalance.Controls.Add(lblToleranceShort);
            grpBalance.Controls.Add(lblToleranceValue);
            grpBalance.Controls.Add(lblToleranceEven);
            grpBalance.Controls.Add(tbrTolerance);
            grpBalance.Controls.Add(lblTolerance);
            grpBalance.Controls.Add(lblRanksHint);
            grpBalance.Controls.Add(nudRanks);
            grpBalance.Controls.Add(lblRanks);
            grpBalance.Controls.Add(cbxBalance);
            grpBalance.Controls.Add(lblBalance);
            grpBalance.Dock = DockStyle.Fill;
            grpBalance.Location = new Point(3, 63);
            grpBalance.Name = "grpBalance";
            grpBalance.Size = new Size(966, 144);
            grpBalance.TabIndex = 1;
            grpBalance.TabStop = false;
            grpBalance.Text = "Balance";

            btnBalance.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnBalance.Location = new Point(716, 110);
            btnBalance.Name = "btnBalance";
            btnBalance.Size = new Size(226, 28);
            btnBalance.TabIndex = 12;
            btnBalance.Text = "&Balance / Generate";
            toolTipBalance.SetToolTip(btnBalance, "Place cuts automatically for the rank count above");
            btnBalance.UseVisualStyleBackColor = true;
            btnBalance.Click += btnBalance_Click;

            lblKeepCutsHint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblKeepCutsHint.ForeColor = Color.FromArgb(178, 104, 26);
            lblKeepCutsHint.Location = new Point(716, 49);
            lblKeepCutsHint.Name = "lblKeepCutsHint";
            lblKeepCutsHint.Size = new Size(226, 54);
            lblKeepCutsHint.TabIndex = 11;
            lblKeepCutsHint.Text = "Splits the cuts already drawn further, rather than clearing them and starting over from one seed.";

            chkKeepCuts.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkKeepCuts.Location = new Point(716, 24);
            chkKeepCuts.Name = "chkKeepCuts";
            chkKeepCuts.Size = new Size(226, 19);
            chkKeepCuts.TabIndex = 10;
            chkKeepCuts.Text = "Keep existing cuts";
            chkKeepCuts.UseVisualStyleBackColor = true;

            lblToleranceShort.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblToleranceShort.ForeColor = Color.FromArgb(178, 104, 26);
            lblToleranceShort.Location = new Point(540, 112);
            lblToleranceShort.Name = "lblToleranceShort";
            lblToleranceShort.Size = new Size(150, 16);
            lblToleranceShort.TabIndex = 9;
            lblToleranceShort.Text = "Shorter boundary";
            lblToleranceShort.TextAlign = ContentAlignment.TopRight;

            lblToleranceValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblToleranceValue.ForeColor = Color.FromArgb(178, 104, 26);
            lblToleranceValue.Location = new Point(312, 112);
            lblToleranceValue.Name = "lblToleranceValue";
            lblToleranceValue.Size = new Size(224, 16);
            lblToleranceValue.TabIndex = 8;
            lblToleranceValue.Text = "5% imbalance allowed";
            lblToleranceValue.TextAlign = ContentAlignment.TopCenter;

            lblToleranceEven.ForeColor = Color.FromArgb(178, 104, 26);
            lblToleranceEven.Location = new Point(160, 112);
            lblToleranceEven.Name = "lblToleranceEven";
            lblToleranceEven.Size = new Size(150, 16);
            lblToleranceEven.TabIndex = 7;
            lblToleranceEven.Text = "Even load";

            tbrTolerance.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbrTolerance.AutoSize = false;
            tbrTolerance.Location = new Point(158, 84);
            tbrTolerance.Maximum = 50;
            tbrTolerance.Name = "tbrTolerance";
            tbrTolerance.Size = new Size(532, 26);
            tbrTolerance.TabIndex = 6;
            tbrTolerance.TickStyle = TickStyle.None;
            toolTipBalance.SetToolTip(tbrTolerance, "Within this imbalance the planner prefers the cut with the shortest communication boundary");
            tbrTolerance.Value = 5;
            tbrTolerance.ValueChanged += tbrTolerance_ValueChanged;

            lblTolerance.Location = new Point(8, 85);
            lblTolerance.Name = "lblTolerance";
            lblTolerance.Size = new Size(146, 23);
            lblTolerance.TabIndex = 5;
            lblTolerance.Text = "Tolerance:";
            lblTolerance.TextAlign = ContentAlignment.MiddleRight;

            lblRanksHint.ForeColor = Color.FromArgb(178, 104, 26);
            lblRanksHint.Location = new Point(246, 53);
            lblRanksHint.Name = "lblRanksHint";
            lblRanksHint.Size = new Size(220, 23);
            lblRanksHint.TabIndex = 4;
            lblRanksHint.Text = "Number of MPI subdomains/ranks";
            lblRanksHint.TextAlign = ContentAlignment.MiddleLeft;

            nudRanks.Location = new Point(160, 53);
            nudRanks.Maximum = 4096;
            nudRanks.Minimum = 1;
            nudRanks.Name = "nudRanks";
            nudRanks.Size = new Size(78, 23);
            nudRanks.TabIndex = 3;
            toolTipBalance.SetToolTip(nudRanks, "How many MPI subdomains/ranks to lay the water out for");
            nudRanks.Value = 1;

            lblRanks.Location = new Point(8, 53);
            lblRanks.Name = "lblRanks";
            lblRanks.Size = new Size(146, 23);
            lblRanks.TabIndex = 2;
            lblRanks.Text = "Subdomains:";
            lblRanks.TextAlign = ContentAlignment.MiddleRight;

            cbxBalance.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxBalance.Location = new Point(160, 22);
            cbxBalance.Name = "cbxBalance";
            cbxBalance.Size = new Size(200, 23);
            cbxBalance.TabIndex = 1;
            cbxBalance.SelectedIndexChanged += cbxBalance_SelectedIndexChanged;

            lblBalance.Location = new Point(8, 22);
            lblBalance.Name = "lblBalance";
            lblBalance.Size = new Size(146, 23);
            lblBalance.TabIndex = 0;
            lblBalance.Text = "Balance metric:";
            lblBalance.TextAlign = ContentAlignment.MiddleRight;

            grpCuts.Controls.Add(dgvCuts);
            grpCuts.Controls.Add(pnlCutTools);
            grpCuts.Dock = DockStyle.Fill;
            grpCuts.Location = new Point(3, 213);
            grpCuts.Name = "grpCuts";
            grpCuts.Padding = new Padding(8, 4, 8, 8);
            grpCuts.Size = new Size(966, 197);
            grpCuts.TabIndex = 2;
            grpCuts.TabStop = false;
            grpCuts.Text = "Cut lines";

            dgvCuts.AllowUserToAddRows = false;
            dgvCuts.AllowUserToDeleteRows = false;
            dgvCuts.AllowUserToResizeRows = false;
            dgvCuts.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvCuts.Columns.AddRange(new DataGridViewColumn[] { colCutActive, colCutId, colCutName, colCutOrientation, colCutFace, colCutStart, colCutEnd, colCutSeals, colCutDescription });
            dgvCuts.Dock = DockStyle.Fill;
            dgvCuts.Location = new Point(8, 20);
            dgvCuts.MultiSelect = false;
            dgvCuts.Name = "dgvCuts";
            dgvCuts.RowHeadersWidth = 26;
            dgvCuts.Size = new Size(844, 169);
            dgvCuts.TabIndex = 0;
            dgvCuts.CellValueChanged += dgvCuts_CellValueChanged;
            dgvCuts.CurrentCellDirtyStateChanged += Grid_CurrentCellDirtyStateChanged;
            dgvCuts.DataError += Grid_DataError;
            dgvCuts.SelectionChanged += dgvCuts_SelectionChanged;

            colCutActive.HeaderText = "Active";
            colCutActive.Name = "colCutActive";
            colCutActive.ToolTipText = "A parked cut stays in the file but blocks nothing";
            colCutActive.Width = 55;

            colCutId.HeaderText = "Id";
            colCutId.Name = "colCutId";
            colCutId.ReadOnly = true;
            colCutId.ToolTipText = "One row per segment of the cut; the cut's own cells are on its first row";
            colCutId.Width = 44;

            colCutName.HeaderText = "Name";
            colCutName.Name = "colCutName";
            colCutName.ToolTipText = "The cut's name, shown once per cut rather than on every segment row";
            colCutName.Width = 120;

            colCutOrientation.HeaderText = "Orientation";
            colCutOrientation.Name = "colCutOrientation";
            colCutOrientation.ToolTipText = "Which way this segment runs: i_face north-south, j_face east-west. One cut can mix the two";
            colCutOrientation.Width = 96;

            colCutFace.HeaderText = "Face";
            colCutFace.Name = "colCutFace";
            colCutFace.ToolTipText = "The index this segment is constant along: j for a j_face, i for an i_face";
            colCutFace.Width = 52;

            colCutStart.HeaderText = "Start";
            colCutStart.Name = "colCutStart";
            colCutStart.ToolTipText = "First cell of this segment's run, inclusive";
            colCutStart.Width = 52;

            colCutEnd.HeaderText = "End";
            colCutEnd.Name = "colCutEnd";
            colCutEnd.ToolTipText = "Last cell of this segment's run, inclusive";
            colCutEnd.Width = 52;

            colCutSeals.HeaderText = "Seals";
            colCutSeals.Name = "colCutSeals";
            colCutSeals.ReadOnly = true;
            colCutSeals.ToolTipText = "Whether the cut's segments together close the water it was drawn across, and what would close it";
            colCutSeals.Width = 210;

            colCutDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colCutDescription.HeaderText = "Description";
            colCutDescription.MinimumWidth = 120;
            colCutDescription.Name = "colCutDescription";
            colCutDescription.Width = 135;

            pnlCutTools.Controls.Add(btnCutAdd);
            pnlCutTools.Controls.Add(btnCutRemove);
            pnlCutTools.Controls.Add(btnCutUp);
            pnlCutTools.Controls.Add(btnCutDown);
            pnlCutTools.Dock = DockStyle.Right;
            pnlCutTools.Location = new Point(852, 20);
            pnlCutTools.Name = "pnlCutTools";
            pnlCutTools.Size = new Size(106, 169);
            pnlCutTools.TabIndex = 1;

            btnCutAdd.Location = new Point(6, 0);
            btnCutAdd.Name = "btnCutAdd";
            btnCutAdd.Size = new Size(100, 26);
            btnCutAdd.TabIndex = 0;
            btnCutAdd.Text = "&Add";
            btnCutAdd.UseVisualStyleBackColor = true;
            btnCutAdd.Click += btnCutAdd_Click;

            btnCutRemove.Location = new Point(6, 32);
            btnCutRemove.Name = "btnCutRemove";
            btnCutRemove.Size = new Size(100, 26);
            btnCutRemove.TabIndex = 1;
            btnCutRemove.Text = "&Remove";
            btnCutRemove.UseVisualStyleBackColor = true;
            btnCutRemove.Click += btnCutRemove_Click;

            btnCutUp.Location = new Point(6, 64);
            btnCutUp.Name = "btnCutUp";
            btnCutUp.Size = new Size(100, 26);
            btnCutUp.TabIndex = 2;
            btnCutUp.Text = "Move Up";
            btnCutUp.UseVisualStyleBackColor = true;
            btnCutUp.Click += btnCutUp_Click;

            btnCutDown.Location = new Point(6, 96);
            btnCutDown.Name = "btnCutDown";
            btnCutDown.Size = new Size(100, 26);
            btnCutDown.TabIndex = 3;
            btnCutDown.Text = "Move Down";
            btnCutDown.UseVisualStyleBackColor = true;
            btnCutDown.Click += btnCutDown_Click;

            grpDomains.Controls.Add(dgvDomains);
            grpDomains.Controls.Add(pnlDomainTools);
            grpDomains.Dock = DockStyle.Fill;
            grpDomains.Location = new Point(3, 416);
            grpDomains.Name = "grpDomains";
            grpDomains.Padding = new Padding(8, 4, 8, 8);
            grpDomains.Size = new Size(966, 185);
            grpDomains.TabIndex = 3;
            grpDomains.TabStop = false;
            grpDomains.Text = "Sub-domains (derived from the cuts)";

            dgvDomains.AllowUserToAddRows = false;
            dgvDomains.AllowUserToDeleteRows = false;
            dgvDomains.AllowUserToResizeRows = false;
            dgvDomains.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvDomains.Columns.AddRange(new DataGridViewColumn[] { colSubId, colSubName, colSubActive, colSubRank, colSubSeedI, colSubSeedJ, colSubSeeds, colSubCells, colSubBoxFill, colSubLoad, colSubHalo, colSubPieces });
            dgvDomains.Dock = DockStyle.Fill;
            dgvDomains.Location = new Point(8, 20);
            dgvDomains.MultiSelect = false;
            dgvDomains.Name = "dgvDomains";
            dgvDomains.RowHeadersWidth = 26;
            dgvDomains.Size = new Size(844, 157);
            dgvDomains.TabIndex = 0;
            dgvDomains.CellValueChanged += dgvDomains_CellValueChanged;
            dgvDomains.CurrentCellDirtyStateChanged += Grid_CurrentCellDirtyStateChanged;
            dgvDomains.DataError += Grid_DataError;
            dgvDomains.SelectionChanged += dgvDomains_SelectionChanged;

            colSubId.HeaderText = "Id";
            colSubId.Name = "colSubId";
            colSubId.ReadOnly = true;
            colSubId.Width = 44;

            colSubName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colSubName.HeaderText = "Name";
            colSubName.MinimumWidth = 120;
            colSubName.Name = "colSubName";
            colSubName.Width = 120;

            colSubActive.HeaderText = "Active";
            colSubActive.Name = "colSubActive";
            colSubActive.ToolTipText = "A parked sub-domain keeps its seed but takes no rank";
            colSubActive.Width = 55;

            colSubRank.HeaderText = "Rank";
            colSubRank.Name = "colSubRank";
            colSubRank.ReadOnly = true;
            colSubRank.ToolTipText = "Numbered over the active sub-domains in list order - use Move Up and Move Down";
            colSubRank.Width = 54;

            colSubSeedI.HeaderText = "Seed I";
            colSubSeedI.Name = "colSubSeedI";
            colSubSeedI.ToolTipText = "The cell the region's fill starts from - move it into another region to change which sub-domain owns that water";
            colSubSeedI.Width = 58;

            colSubSeedJ.HeaderText = "Seed J";
            colSubSeedJ.Name = "colSubSeedJ";
            colSubSeedJ.ToolTipText = "The cell the region's fill starts from - move it into another region to change which sub-domain owns that water";
            colSubSeedJ.Width = 58;

            colSubSeeds.HeaderText = "Seeds";
            colSubSeeds.Name = "colSubSeeds";
            colSubSeeds.ReadOnly = true;
            colSubSeeds.ToolTipText = "Seed cells this sub-domain has, one per piece of water it owns - Seed I and Seed J are the first of them, and the others are moved on the map";
            colSubSeeds.Width = 54;

            colSubCells.HeaderText = "Cells";
            colSubCells.Name = "colSubCells";
            colSubCells.ReadOnly = true;
            colSubCells.ToolTipText = "Active cells the seed's fill reached - zero means a read drops this sub-domain";
            colSubCells.Width = 74;

            colSubBoxFill.HeaderText = "Box fill";
            colSubBoxFill.Name = "colSubBoxFill";
            colSubBoxFill.ReadOnly = true;
            colSubBoxFill.ToolTipText = "Cells over bounding-box area: how compact the region is";
            colSubBoxFill.Width = 90;

            colSubLoad.HeaderText = "Load";
            colSubLoad.Name = "colSubLoad";
            colSubLoad.ReadOnly = true;
            colSubLoad.ToolTipText = "Share of all the cells the decomposition labelled";
            colSubLoad.Width = 70;

            colSubHalo.HeaderText = "Halo cells";
            colSubHalo.Name = "colSubHalo";
            colSubHalo.ReadOnly = true;
            colSubHalo.ToolTipText = "Cells this sub-domain sends and receives every timestep, over all its neighbours";
            colSubHalo.Width = 110;

            colSubPieces.HeaderText = "Pieces";
            colSubPieces.Name = "colSubPieces";
            colSubPieces.ReadOnly = true;
            colSubPieces.ToolTipText = "Above one when the region is not connected";
            colSubPieces.Width = 60;

            pnlDomainTools.Controls.Add(btnSubRemove);
            pnlDomainTools.Controls.Add(btnSubUp);
            pnlDomainTools.Controls.Add(btnSubDown);
            pnlDomainTools.Dock = DockStyle.Right;
            pnlDomainTools.Location = new Point(852, 20);
            pnlDomainTools.Name = "pnlDomainTools";
            pnlDomainTools.Size = new Size(106, 157);
            pnlDomainTools.TabIndex = 1;

            btnSubRemove.Location = new Point(6, 0);
            btnSubRemove.Name = "btnSubRemove";
            btnSubRemove.Size = new Size(100, 26);
            btnSubRemove.TabIndex = 0;
            btnSubRemove.Text = "Remove";
            btnSubRemove.UseVisualStyleBackColor = true;
            btnSubRemove.Click += btnSubRemove_Click;

            btnSubUp.Location = new Point(6, 32);
            btnSubUp.Name = "btnSubUp";
            btnSubUp.Size = new Size(100, 26);
            btnSubUp.TabIndex = 1;
            btnSubUp.Text = "Move Up";
            btnSubUp.UseVisualStyleBackColor = true;
            btnSubUp.Click += btnSubUp_Click;

            btnSubDown.Location = new Point(6, 64);
            btnSubDown.Name = "btnSubDown";
            btnSubDown.Size = new Size(100, 26);
            btnSubDown.TabIndex = 2;
            btnSubDown.Text = "Move Down";
            btnSubDown.UseVisualStyleBackColor = true;
            btnSubDown.Click += btnSubDown_Click;

            grpChecks.Controls.Add(lvChecks);
            grpChecks.Controls.Add(pnlSummary);
            grpChecks.Dock = DockStyle.Fill;
            grpChecks.Location = new Point(3, 607);
            grpChecks.Name = "grpChecks";
            grpChecks.Padding = new Padding(8, 4, 8, 8);
            grpChecks.Size = new Size(966, 163);
            grpChecks.TabIndex = 4;
            grpChecks.TabStop = false;
            grpChecks.Text = "Checks";

            lvChecks.Columns.AddRange(new ColumnHeader[] { colCheckSeverity, colCheckText });
            lvChecks.Dock = DockStyle.Fill;
            lvChecks.FullRowSelect = true;
            lvChecks.Location = new Point(8, 44);
            lvChecks.MultiSelect = false;
            lvChecks.Name = "lvChecks";
            lvChecks.Size = new Size(950, 111);
            lvChecks.TabIndex = 1;
            lvChecks.UseCompatibleStateImageBehavior = false;
            lvChecks.View = View.Details;
            lvChecks.Resize += lvChecks_Resize;

            colCheckSeverity.Name = "colCheckSeverity";
            colCheckSeverity.Text = "Severity";
            colCheckSeverity.Width = 80;

            colCheckText.Name = "colCheckText";
            colCheckText.Text = "Message";
            colCheckText.Width = 300;

            pnlSummary.Controls.Add(lblSummary);
            pnlSummary.Controls.Add(pgbBalance);
            pnlSummary.Dock = DockStyle.Top;
            pnlSummary.Location = new Point(8, 20);
            pnlSummary.Margin = new Padding(0, 0, 0, 6);
            pnlSummary.Name = "pnlSummary";
            pnlSummary.Size = new Size(950, 24);
            pnlSummary.TabIndex = 0;

            lblSummary.Dock = DockStyle.Fill;
            lblSummary.Location = new Point(0, 0);
            lblSummary.Name = "lblSummary";
            lblSummary.Size = new Size(770, 24);
            lblSummary.TabIndex = 0;
            lblSummary.TextAlign = ContentAlignment.MiddleLeft;

            pgbBalance.Dock = DockStyle.Right;
            pgbBalance.Location = new Point(770, 0);
            pgbBalance.Name = "pgbBalance";
            pgbBalance.Size = new Size(180, 24);
            pgbBalance.Style = ProgressBarStyle.Continuous;
            pgbBalance.TabIndex = 1;
            pgbBalance.TabStop = false;
            pgbBalance.Visible = false;

            flpButtons.Controls.Add(btnClose);
            flpButtons.Controls.Add(btnWrite);
            flpButtons.Controls.Add(btnApply);
            flpButtons.Controls.Add(btnPreview);
            flpButtons.Dock = DockStyle.Fill;
            flpButtons.FlowDirection = FlowDirection.RightToLeft;
            flpButtons.Location = new Point(0, 773);
            flpButtons.Margin = new Padding(0);
            flpButtons.Name = "flpButtons";
            flpButtons.Padding = new Padding(0, 8, 0, 0);
            flpButtons.Size = new Size(972, 43);
            flpButtons.TabIndex = 5;
            flpButtons.WrapContents = false;

            btnClose.Location = new Point(849, 11);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(120, 26);
            btnClose.TabIndex = 4;
            btnClose.Text = "&Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;

            btnWrite.Location = new Point(685, 11);
            btnWrite.Name = "btnWrite";
            btnWrite.Size = new Size(158, 26);
            btnWrite.TabIndex = 3;
            btnWrite.Text = "&Write decomposition";
            btnWrite.UseVisualStyleBackColor = true;
            btnWrite.Click += btnWrite_Click;

            btnApply.Location = new Point(559, 11);
            btnApply.Name = "btnApply";
            btnApply.Size = new Size(120, 26);
            btnApply.TabIndex = 2;
            btnApply.Text = "&Apply";
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += btnApply_Click;

            btnPreview.Location = new Point(433, 11);
            btnPreview.Name = "btnPreview";
            btnPreview.Size = new Size(120, 26);
            btnPreview.TabIndex = 1;
            btnPreview.Text = "&Preview file...";
            btnPreview.UseVisualStyleBackColor = true;
            btnPreview.Click += btnPreview_Click;

            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(980, 824);
            Controls.Add(tlpMain);
            MinimizeBox = false;
            MinimumSize = new Size(760, 744);
            Padding = new Padding(4);
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Cut-Line Decomposition";
            FormClosing += frmCutDecomp_FormClosing;
            tlpMain.ResumeLayout(false);
            grpOptions.ResumeLayout(false);
            ((ISupportInitialize)nudOrphanMin).EndInit();
            grpBalance.ResumeLayout(false);
            ((ISupportInitialize)tbrTolerance).EndInit();
            ((ISupportInitialize)nudRanks).EndInit();
            grpCuts.ResumeLayout(false);
            ((ISupportInitialize)dgvCuts).EndInit();
            pnlCutTools.ResumeLayout(false);
            grpDomains.ResumeLayout(false);
            ((ISupportInitialize)dgvDomains).EndInit();
            pnlDomainTools.ResumeLayout(false);
            grpChecks.ResumeLayout(false);
            pnlSummary.ResumeLayout(false);
            flpButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
