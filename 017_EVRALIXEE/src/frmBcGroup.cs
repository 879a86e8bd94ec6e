/*
 * Lists every boundary-condition group of a Model in one list box. It shows per-kind group totals
 * and, for the selected group, details read from the group's first cell: its flow, head or
 * withdrawal/return table, time span, constituent series and edge factor. ShowData must run first,
 * because it is the only place m_model is set and every handler reads it. Edit and New open other
 * dialogs, then rebuild the list. The three delete commands remove the group from its model list;
 * two of them also remove the data series it references and shift the 1-based series ids held by
 * the remaining groups and cells, so every stored reference still points at the same series.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    /// <summary>
    /// Summary description for frmBcGroup.
    /// </summary>
    public class frmBcGroup : frmBase
    {
        /// <summary>
        /// Working list of all groups, gathered from the model's five group lists in the order
        /// flow, structure, level, withdrawal/return, jet/plume. ShowData and reloadData rebuild
        /// it, and the sort checkbox reads it. ShowData binds a sorted copy of it, while reloadData
        /// binds this list itself, unsorted.
        /// </summary>
        protected List<BoundaryGroup> m_BcGroups = new List<BoundaryGroup>();
        /// <summary>
        /// Owner window passed to every child dialog and used to center them. If it is a frmMain,
        /// its DrawWaterMark handler is attached to the charts built by the view commands.
        /// </summary>
        protected Form m_parent;
        /// <summary>
        /// Model shown and edited by this form. It is null until ShowData receives a non-null
        /// model, and only ShowData assigns it.
        /// </summary>
        protected Model m_model;

        /// <summary>
        /// Designer container. It owns the context menu and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtWaterQuality;
        private System.Windows.Forms.TextBox txtToxics;
        private System.Windows.Forms.TextBox txtNonCohesives;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtCohesives;
        private System.Windows.Forms.TextBox txtDye;
        private System.Windows.Forms.TextBox txtTemperature;
        private System.Windows.Forms.TextBox txtFirstCellFlowTable;
        private System.Windows.Forms.TextBox txtEnd;
        private System.Windows.Forms.TextBox txtBegin;
        private System.Windows.Forms.TextBox txtCellTotal;
        private System.Windows.Forms.TextBox txtSalinity;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label13;
        /// <summary>
        /// Despite its prefix, this is a Label, not a TextBox. It holds the type description of the
        /// selected group, and the loops that bold TextBoxes do not touch it.
        /// </summary>
        private System.Windows.Forms.Label txtFlowType;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtEdge;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtSouthTotal;
        private System.Windows.Forms.Button btnBatchDefine;
        private System.Windows.Forms.TextBox txtEastTotal;
        private System.Windows.Forms.TextBox txtWestTotal;
        private System.Windows.Forms.TextBox txtNorthTotal;
        private System.Windows.Forms.TextBox txtBCJetPlume;
        private System.Windows.Forms.TextBox txtBCStructureTotal;
        private System.Windows.Forms.TextBox txtBCWithRetTotal;
        private System.Windows.Forms.TextBox txtBCFlowTotal;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        /// <summary>
        /// Data-bound list of BoundaryGroup objects. Every handler casts its SelectedItem to
        /// BoundaryGroup, and the item is null when nothing is selected or the list is empty.
        /// </summary>
        private System.Windows.Forms.ListBox lbxBcGroups;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkSortBCGroupID;

        /// <summary>
        /// Default constructor used by the designer and chained from the model constructor.
        /// InitializeComponent must run first, because every other method reads controls it
        /// creates.
        /// </summary>
        public frmBcGroup()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The window icon is taken from the running executable's file, so it matches the
            // application icon.
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
        }

        /// <summary>
        /// Chains to the default constructor, so all controls exist before ShowData fills them from
        /// the model.
        /// </summary>
        public frmBcGroup(Form parent, Model model) : this()
        {
            m_parent = parent;

            ShowData(model);
        }

        /// <summary>
        /// Loads a model into the form. It rebuilds the combined group list, binds a name-sorted
        /// copy to the list box, fills the totals panel and then refreshes the detail panel. It is
        /// public so callers can refresh the form after the model changes.
        /// </summary>
        public void ShowData(Model model)
        {
            // A null model leaves the form unchanged: m_model, the list and all totals keep their
            // previous values.
            if (model == null)
                return;
            
            // Handlers and ShowBCInfo read this field from here on.
            m_model = model;

            // Clearing first keeps repeated calls from adding the same groups again.
            m_BcGroups.Clear();
            // Same five-list order as reloadData, so both build identical contents before sorting.
            m_BcGroups.AddRange(m_model.BcGroupFlow);
            m_BcGroups.AddRange(m_model.BcGroupStruct);
            m_BcGroups.AddRange(m_model.BcGroupLevel);
            m_BcGroups.AddRange(m_model.BcGroupWR);
            m_BcGroups.AddRange(m_model.BcGroupJet);
            // Sorted ascending by Name whatever the state of the sort checkbox. After a refresh
            // the list is ascending even if the box is checked, until the box is toggled.
            List<BoundaryGroup> _bcGroupsOrderedBy = (from x in m_BcGroups orderby x.Name ascending select x).ToList();

            

            // Clearing the binding before assigning the new list makes the list box drop its old
            // items and show the fresh copy.
            this.lbxBcGroups.DataSource = null;
            this.lbxBcGroups.DataSource = _bcGroupsOrderedBy;

            // Every TextBox in the totals panel gets a bold font. A new Font object is created on
            // each call.
            foreach (Control ctl in this.groupBox2.Controls)
            {
                if (ctl is System.Windows.Forms.TextBox)
                    ((System.Windows.Forms.TextBox) ctl).Font = new System.Drawing.Font(
                        ((System.Windows.Forms.TextBox) ctl).Font, System.Drawing.FontStyle.Bold);
            }

            // init display

            this.txtBCFlowTotal.Text = $"{m_model.BcGroupFlow.Count}";
            // The withdrawal/return, structure and jet/plume totals, like the flow total, are
            // simply the sizes of the model lists. Level groups are split by side below.
            this.txtBCWithRetTotal.Text = $"{m_model.BcGroupWR.Count}";
            this.txtBCStructureTotal.Text = $"{m_model.BcGroupStruct.Count}";
            this.txtBCJetPlume.Text = $"{m_model.BcGroupJet.Count}";
            // Level groups are counted by side from their Type. For example, three level groups
            // typed south, south and east give South 2, East 1, North 0 and West 0. A level group
            // with any other Type is not counted in any box.
            int nS = 0;
            int nN = 0;
            int nW = 0;
            int nE = 0;
            for (int i = 0; i < m_model.BcGroupLevel.Count; i++)
            {
                if (m_model.BcGroupLevel[i].Type == BoundaryType.Fixed_south)
                    nS++;
                if (m_model.BcGroupLevel[i].Type == BoundaryType.Fixed_east)
                    nE++;
                if (m_model.BcGroupLevel[i].Type == BoundaryType.Fixed_north)
                    nN++;
                if (m_model.BcGroupLevel[i].Type == BoundaryType.Fixed_west)
                    nW++;
            }
            txtSouthTotal.Text = $"{nS}";
            txtEastTotal.Text = $"{nE}";
            txtNorthTotal.Text = $"{nN}";
            txtWestTotal.Text = $"{nW}";

            // Refreshes the detail panel so it matches whatever the rebinding left selected.
            ShowBCInfo();
        }

        /// <summary>
        /// Fills the Current BC Information panel from the selected group. The table name and time
        /// range come from the group's PrimaryId or its first cell. The constituent boxes come from
        /// the first cell's ICSER slots, each a 1-based series id where 0 means none. It runs on
        /// every selection change and after ShowData.
        /// </summary>
        public void ShowBCInfo()
        {
            // Both times stay 0 when no series applies. The Begin and End boxes then show
            // Timing.DateBase itself.
            double beginT = 0;
            double endT = 0;
            // Zero-based index into the series list that the branch below uses.
            int ndx = 0;

            // Before ShowData has set a model there is nothing to show.
            if (m_model == null)
                return;

            // Null when the list is empty or nothing is selected.
            BoundaryGroup curBcGroup = (BoundaryGroup) this.lbxBcGroups.SelectedItem;
            for (int n = 0; n < this.groupBox2.Controls.Count; n++)
            {
                if (this.groupBox2.Controls[n] is System.Windows.Forms.TextBox)
                    this.groupBox2.Controls[n].Font = new System.Drawing.Font(this.groupBox2.Controls[n].Font,
                        System.Drawing.FontStyle.Bold);
            }

            // The panel is refreshed only for a selected group with at least one cell. Otherwise
            // every box keeps the text from the previous selection.
            if (curBcGroup != null && curBcGroup.Cells.Count > 0)
            {
                this.txtCellTotal.Font = new System.Drawing.Font(this.txtCellTotal.Font, System.Drawing.FontStyle.Bold);
                this.txtFlowType.Text = Utilities.GetDescription(curBcGroup.Type);
                this.txtCellTotal.Text = curBcGroup.Cells.Count.ToString();

                // PrimaryId is 1-based, with 0 meaning no series. PrimaryId 3 gives ndx 2, that is
                // QSER[2], and PrimaryId 0 gives ndx -1.
                ndx = curBcGroup.PrimaryId - 1;
                // The branch is chosen from the first cell's Type, not the group's Type. A group
                // whose first cell has another Type skips both branches and keeps the old table
                // text.
                switch (curBcGroup.Cells[0].Type)
                {
                    //Flow, structure, water delivery/removal and jet/plume boundary cells
                    case BoundaryType.Flow:
                    case BoundaryType.StructFlow:
                    case BoundaryType.WaterDelRem:
                    case BoundaryType.Jet_Plume:
                        // The whole flow branch, including the withdrawal/return case, is skipped
                        // when QSER is empty. The table box then keeps its previous text and both
                        // times stay 0.
                        if (m_model.QSER.Count > 0)
                        {
                            if (curBcGroup.Cells[0].Type == BoundaryType.WaterDelRem)
                            {
                                // For withdrawal/return cells, ndx is replaced by the first cell's
                                // 1-based NQW_RQ minus one when the cell's Type equals the enum
                                // default, and by -1 otherwise. NQW_RQ 2 gives index 1.
                                ndx = ((BoundaryCell)(BcWRCell)curBcGroup.Cells[0]).Type == default(BoundaryType) ? ((BcWRCell)curBcGroup.Cells[0]).NQW_RQ - 1 : -1;
                                this.label8.Text = "1 st Cell's W/R Table";

                                // The name is shown only when QWRSR has entries and the index is
                                // non-negative. Otherwise the box keeps its old text.
                                if (m_model.QWRSR.Count > 0 && ndx >= 0)
                                {
                                    this.txtFirstCellFlowTable.Text = ((EFDC_DataSeries)m_model.QWRSR[ndx]).Name;
                                }
                            }
                            else
                            {
                                this.label8.Text = "1 st Cell's Flow Table";
                                // A negative ndx means the group has no discharge series, so a
                                // constant with three decimals is shown, for example "Const Q=
                                // 12.500". Structure groups get no text in this case.
                                if (ndx < 0)
                                {
                                    if (curBcGroup.Cells[0].Type == BoundaryType.Jet_Plume)
                                    {
                                        this.txtFirstCellFlowTable.Text =
                                            "Const Q= " + ((BcJetPlumeCell) curBcGroup.Cells[0]).QQJP.ToString("F3");
                                    }
                                    else if (curBcGroup.Cells[0].Type != BoundaryType.StructFlow)
                                    {
                                        // Only plain flow cells reach this line, because
                                        // jet/plume, structure and withdrawal/return cells take
                                        // other branches.
                                        this.txtFirstCellFlowTable.Text =
                                            "Const Q= " + ((BcFlowCell) curBcGroup.Cells[0]).QSSE.ToString("F3");
                                    }
                                }
                                else if (ndx < m_model.QSER.Count)
                                {
                                    // The table name comes from the group's PrimaryId index, but
                                    // jet/plume groups first check their own NQSERJP value.
                                    if (curBcGroup.Cells[0].Type == BoundaryType.Jet_Plume)
                                    {
                                        // A jet/plume cell shows the named series only when
                                        // NQSERJP is strictly between 1 and the QSER count.
                                        // NQSERJP 1, or any value equal to or above the count,
                                        // falls back to the constant QQJP.
                                        if (((BcJetPlumeCell) curBcGroup.Cells[0]).NQSERJP > 1 &&
                                            ((BcJetPlumeCell) curBcGroup.Cells[0]).NQSERJP < m_model.QSER.Count)
                                        {
                                            this.txtFirstCellFlowTable.Text = ((EFDC_DataSeries) m_model.QSER[ndx]).Name;
                                        }
                                        else
                                        {
                                            this.txtFirstCellFlowTable.Text =
                                                "Const Q= " + ((BcJetPlumeCell) curBcGroup.Cells[0]).QQJP.ToString("F3");
                                        }
                                    }
                                    else
                                    {
                                        this.txtFirstCellFlowTable.Text = ((EFDC_DataSeries) m_model.QSER[ndx]).Name;
                                    }
                                }
                            }

                            // Any non-negative ndx reads a time span from QSER. An index past the
                            // end is clamped to the last series: ndx 5 with three series reads
                            // QSER[2].
                            if (ndx >= 0)
                            {
                                if (ndx >= m_model.QSER.Count)
                                    ndx = m_model.QSER.Count - 1;

                                // The first and last entries of Times give the span, so the chosen
                                // series needs at least one time entry.
                                beginT = ((EFDC_DataSeries) m_model.QSER[ndx]).Times[0];
                                endT = ((EFDC_DataSeries) m_model.QSER[ndx]).Times[
                                    ((EFDC_DataSeries) m_model.QSER[ndx]).Times.Length - 1];
                            }
                        }

                        break;
                    // BcType.PSERWS (Water Surface Elevation)
                    case BoundaryType.Fixed_south:
                    case BoundaryType.Fixed_east:
                    case BoundaryType.Fixed_north:
                    case BoundaryType.Fixed_west:
                        // Level groups read their head table from PSER, and ndx is clamped into
                        // range first. PrimaryId 0 gives ndx -1, which becomes 0, so PSER[0] is
                        // shown. An index past the end shows the last series.
                        if (m_model.PSER.Count > 0)
                        {
                            label8.Text = "1 st Cell's Head Table";
                            if (ndx < 0)
                                ndx = 0;
                            if (ndx >= m_model.PSER.Count)
                                ndx = m_model.PSER.Count - 1;
                            
                            this.txtFirstCellFlowTable.Text = ((EFDC_DataSeries) m_model.PSER[ndx]).Name;
                            beginT = ((EFDC_DataSeries) m_model.PSER[ndx]).Times[0];
                            endT = ((EFDC_DataSeries) m_model.PSER[ndx]).Times[
                                ((EFDC_DataSeries) m_model.PSER[ndx]).Times.Length - 1];
                        }

                        break;
                }

                // Bolded once per refresh so the series name stands out like the other values.
                this.txtFirstCellFlowTable.Font = new System.Drawing.Font(this.txtFirstCellFlowTable.Font,
                    System.Drawing.FontStyle.Bold);

                // Times are day offsets from Timing.DateBase. For example, beginT 1.5 shows the
                // base date plus 36 hours, formatted as year-month-day hour:minute.
                this.txtBegin.Text =
                    $"{m_model.Timing.DateBase.AddDays(beginT):yyyy-MM-dd HH:mm}";
                this.txtBegin.Font = new System.Drawing.Font(this.txtBegin.Font,
                    System.Drawing.FontStyle.Bold);
                // The tooltips show the raw day values behind the formatted dates. A new ToolTip
                // is created on every refresh.
                ToolTip _toolTip1 = new ToolTip();
                _toolTip1.SetToolTip(this.txtBegin, "Julian Day: " + beginT);
                this.txtEnd.Text =
                    $"{m_model.Timing.DateBase.AddDays(endT):yyyy-MM-dd HH:mm}";
                this.txtEnd.Font = new System.Drawing.Font(this.txtEnd.Font,
                    System.Drawing.FontStyle.Bold);
                _toolTip1.SetToolTip(this.txtEnd, "Julian Day: " + endT);

                this.txtSalinity.Font = new System.Drawing.Font(this.txtSalinity.Font,
                    System.Drawing.FontStyle.Bold);
                this.txtTemperature.Font = new System.Drawing.Font(this.txtTemperature.Font,
                    System.Drawing.FontStyle.Bold);
                this.txtDye.Font = new System.Drawing.Font(this.txtDye.Font,
                    System.Drawing.FontStyle.Bold);
                this.txtCohesives.Font = new System.Drawing.Font(this.txtCohesives.Font,
                    System.Drawing.FontStyle.Bold);
                this.txtNonCohesives.Font = new System.Drawing.Font(this.txtNonCohesives.Font,
                    System.Drawing.FontStyle.Bold);

                // Each constituent box follows the same rule. If the module is on and the first
                // cell's ICSER slot holds a series id, the box shows "{id} name", with the name
                // taken from list position id-1. Otherwise it shows a constant or "Not Used".
                // Salinity uses slot 1.
                if (m_model.IsSalinityOn)
                {
                    // ICSER[1] 2 shows "{2} " followed by the name of SSER[1]. With no series the
                    // constant in SAL[0] is shown instead.
                    if (m_model.SaltModule != null && m_model.SSER != null && m_model.SSER.Count > 0 &&  curBcGroup.Cells[0].ICSER[1] > 0)
                    {
                        this.txtSalinity.Text = "{" + curBcGroup.Cells[0].ICSER[1] + "} " +
                                                ((EFDC_DataSeries) m_model.SSER[curBcGroup.Cells[0].ICSER[1] - 1]).Name;
                    }
                    else
                    {
                        this.txtSalinity.Text = "Const:" + curBcGroup.Cells[0].SAL[0];
                    }
                }
                else
                {
                    this.txtSalinity.Text = "Not Used";
                }

                if (m_model.IsTemperatureOn)
                {
                    // Temperature uses slot 2 and, unlike salinity, also checks that the id does
                    // not exceed the TSER count. Any other value shows the constant in TEM[0].
                    if (m_model.TSER != null && m_model.TSER.Count > 0 && m_model.TSER.Count > 0 &&
                        curBcGroup.Cells[0].ICSER[2] > 0 && curBcGroup.Cells[0].ICSER[2] <= m_model.TSER.Count)
                    {
                        this.txtTemperature.Text = "{" + curBcGroup.Cells[0].ICSER[2] + "} " +
                                                   ((EFDC_DataSeries) m_model.TSER[curBcGroup.Cells[0].ICSER[2] - 1]).Name;
                    }
                    else
                    {
                        this.txtTemperature.Text = "Const:" + curBcGroup.Cells[0].TEM[0];
                    }
                }
                else
                {
                    this.txtTemperature.Text = "Not Used";
                }

                if (m_model.IsDyeOn)
                {
                    // Dye uses slot 3. Its constant comes from DYE[0, 0].
                    if (m_model.DSER != null && m_model.DSER.Count > 0 && curBcGroup.Cells[0].ICSER[3] > 0)
                    {
                        this.txtDye.Text = "{" + curBcGroup.Cells[0].ICSER[3] + "} " +
                                           ((EFDC_DataSeries) m_model.DSER[curBcGroup.Cells[0].ICSER[3] - 1]).Name;
                    }
                    else
                    {
                        this.txtDye.Text = "Const:" + curBcGroup.Cells[0].DYE[0, 0];
                    }
                }
                else
                {
                    this.txtDye.Text = "Not Used";
                }

                // One sediment switch controls both sediment boxes, and cohesives use slot 6. If
                // sediment is on but SDSER is empty, the box keeps the text from the previous
                // selection.
                if (m_model.IsSedimentOn)
                {
                    if (m_model.SDSER.Count > 0)
                    {
                        if (curBcGroup.Cells[0].ICSER[6] > 0)
                        {
                            this.txtCohesives.Text = "{" + curBcGroup.Cells[0].ICSER[6] + "} " +
                                                     ((EFDC_DataSeries) m_model.SDSER[curBcGroup.Cells[0].ICSER[6] - 1]).Name;
                        }
                        else
                        {
                            this.txtCohesives.Text = "Not Used";
                        }
                    }
                }
                else
                {
                    this.txtCohesives.Text = "Not Used";
                }

                // Non-cohesives use slot 7 and follow the same rule: an empty SNSER leaves the old
                // text in place.
                if (m_model.IsSedimentOn)
                {
                    if (m_model.SNSER.Count > 0)
                    {
                        if (curBcGroup.Cells[0].ICSER[7] > 0)
                            this.txtNonCohesives.Text = "{" + curBcGroup.Cells[0].ICSER[7] + "} " +
                                                        ((EFDC_DataSeries) m_model.SNSER[curBcGroup.Cells[0].ICSER[7] - 1]).Name;
                        else
                            this.txtNonCohesives.Text = "Not Used";
                    }
                }
                else
                {
                    this.txtNonCohesives.Text = "Not Used";
                }

                // Toxics use slot 5. An empty TXSER leaves the box unchanged.
                if (m_model.IsToxicsOn)
                {
                    if (m_model.TXSER.Count > 0)
                    {
                        if (curBcGroup.Cells[0].ICSER[5] > 0)
                            this.txtToxics.Text = "{" + curBcGroup.Cells[0].ICSER[5] + "} " +
                                                  ((EFDC_DataSeries) m_model.TXSER[curBcGroup.Cells[0].ICSER[5] - 1]).Name;
                        else
                            this.txtToxics.Text = "Not Used";
                    }
                }
                else
                {
                    this.txtToxics.Text = "Not Used";
                }

                // Water quality uses slot 8, and its series list lives in WQModule.CWQSR rather
                // than on the model itself.
                if (m_model.IsWaterQualityOn)
                {
                    if (m_model.WQModule.CWQSR.Count > 0)
                    {
                        if (curBcGroup.Cells[0].ICSER[8] > 0)
                            this.txtWaterQuality.Text = "{" + curBcGroup.Cells[0].ICSER[8] + "} " +
                                                        ((EFDC_DataSeries) m_model.WQModule.CWQSR[curBcGroup.Cells[0].ICSER[8] - 1]).Name;
                        else
                            this.txtWaterQuality.Text = "Not Used";
                    }
                }
                else
                {
                    this.txtWaterQuality.Text = "Not Used";
                }

                this.txtToxics.Font = new System.Drawing.Font(this.txtToxics.Font, System.Drawing.FontStyle.Bold);
                this.txtWaterQuality.Font = new System.Drawing.Font(this.txtWaterQuality.Font,
                    System.Drawing.FontStyle.Bold);
                // Edge factors outside the range 0 to 1 are shown as 1. For example, 1.5 shows
                // "1", while 0.5 shows "0.5".
                this.txtEdge.Text = m_model.HydroModule.BC_EDGEFACTOR > 1 || m_model.HydroModule.BC_EDGEFACTOR < 0
                    ? "1"
                    : m_model.HydroModule.BC_EDGEFACTOR.ToString();
            }
        }

        /// <summary>
        /// Rebinds the list sorted by Name, descending when checked and ascending when unchecked.
        /// It sorts a copy of m_BcGroups, so it also orders a list that reloadData left unsorted.
        /// </summary>
        private void chkSortBCGroupID_CheckedChanged(object sender, System.EventArgs e)
        {
            List<BoundaryGroup> _bcGroupsOrderedBy;
            if (this.chkSortBCGroupID.Checked)
            {
                _bcGroupsOrderedBy = (from x in this.m_BcGroups orderby x.Name descending select x).ToList();

                this.lbxBcGroups.DataSource = null;
                this.lbxBcGroups.DataSource = _bcGroupsOrderedBy;
            }
            else
            {
                _bcGroupsOrderedBy = (from x in this.m_BcGroups orderby x.Name ascending select x).ToList();

                this.lbxBcGroups.DataSource = null;
                this.lbxBcGroups.DataSource = _bcGroupsOrderedBy;
            }
        }

        private System.Windows.Forms.Button btnEdit;
        /// <summary>
        /// Menu items are reached by position elsewhere: index 1 is New and index 5 is Set Uniform
        /// Layer Flows. The item order in InitializeComponent must therefore stay as it is.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnu_Edit;
        private System.Windows.Forms.ToolStripMenuItem mnu_New;
        private System.Windows.Forms.ToolStripMenuItem mnu_Del;
        private System.Windows.Forms.ToolStripMenuItem mnu_View;
        private System.Windows.Forms.ToolStripMenuItem mnu_ViewTSS;
        /// <summary>
        /// Opens the edit dialog that matches the selected group's Type. Each dialog receives the
        /// parent, the model and the group. Groups with null or empty cell lists are ignored, and
        /// so are groups whose Type has no case here. After OK the list is rebuilt and ShowData
        /// runs again, so the totals and detail panel reflect the edit. Cancel changes nothing on
        /// this form.
        /// </summary>
        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            BoundaryGroup curBcGroup = (BoundaryGroup) this.lbxBcGroups.SelectedItem;


            if (curBcGroup != null && curBcGroup.Cells != null && curBcGroup.Cells.Count > 0)
            {
                switch (curBcGroup.Type)
                {
                    case BoundaryType.Flow:
                        // A flow group is edited in frmBcFlow, opened modally over the parent.
                        var _fl = new frmBcFlow(m_parent, m_model, curBcGroup,null, false);
                        Utilities.SetControlCenter(m_parent, _fl);
                        if (_fl.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            reloadData();
                            this.ShowData(m_model);
                        }

                        break;
                    case BoundaryType.StructFlow:
                        // Structure groups are edited in frmBcStructure, which receives only the
                        // parent, the model and the group.
                        var _sc = new frmBcStructure(m_parent, m_model, curBcGroup);
                        Utilities.SetControlCenter(m_parent, _sc);
                        if (_sc.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            reloadData();
                            this.ShowData(m_model);
                        }

                        break;
                    case BoundaryType.Fixed_east:
                        curBcGroup.Type = BoundaryType.Fixed_east;
                        // The four fixed-level sides share frmBcOpen, which receives the side as
                        // its boundary type.
                        var _open1 = new frmBcOpen(m_parent, m_model, curBcGroup, curBcGroup.Type);
                        Utilities.SetControlCenter(m_parent, _open1);
                        if (_open1.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            reloadData();
                            this.ShowData(m_model);
                        }

                        break;
                    case BoundaryType.Fixed_north:
                        curBcGroup.Type = BoundaryType.Fixed_north;
                        var _open2 = new frmBcOpen(m_parent, m_model, curBcGroup, curBcGroup.Type);
                        Utilities.SetControlCenter(m_parent, _open2);
                        if (_open2.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            reloadData();
                            this.ShowData(m_model);
                        }

                        break;
                    case BoundaryType.Fixed_south:
                        curBcGroup.Type = BoundaryType.Fixed_south;
                        var _open3 = new frmBcOpen(m_parent, m_model, curBcGroup, curBcGroup.Type);
                        Utilities.SetControlCenter(m_parent, _open3);
                        if (_open3.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            reloadData();
                            this.ShowData(m_model);
                        }

                        break;
                    case BoundaryType.Fixed_west:
                        curBcGroup.Type = BoundaryType.Fixed_west;
                        var _open4 = new frmBcOpen(m_parent, m_model, curBcGroup, curBcGroup.Type);
                        Utilities.SetControlCenter(m_parent, _open4);
                        if (_open4.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            reloadData();
                            this.ShowData(m_model);
                        }

                        break;
                    case BoundaryType.WaterDelRem:
                        // Withdrawal/return groups use frmBcWR, with the same trailing arguments
                        // as the flow dialog.
                        var _wr = new frmBcWR(m_parent, m_model, curBcGroup, null, false);
                        Utilities.SetControlCenter(m_parent, _wr);
                        if (_wr.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            reloadData();
                            this.ShowData(m_model);
                        }

                        break;
                    case BoundaryType.Jet_Plume:
					   // Jet/plume groups use frmBcJetPlume, with the same trailing arguments.
					   var _jp = new frmBcJetPlume(m_parent, m_model, curBcGroup, null, false);
                        Utilities.SetControlCenter(m_parent, _jp);
                        if (_jp.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            reloadData();
                            this.ShowData(m_model);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Closes without calling UpdateBC. The button's DialogResult is Cancel, so a modal caller
        /// sees Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Keeps the detail panel in step with the list selection, including the selection changes
        /// caused by rebinding.
        /// </summary>
        private void lbxBcGroups_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ShowBCInfo();
        }

        /// <summary>
        /// A right click adjusts item visibility and then shows the context menu at the click
        /// point. m_model must already be set, because the sediment check reads it.
        /// </summary>
        private void lbxBcGroups_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (lbxBcGroups.SelectedItem != null)
                {
                    BoundaryGroup curBcGroup = (BoundaryGroup)lbxBcGroups.SelectedItem;
                    // Set Uniform Layer Flows (item 5) is shown only for flow groups, the only
                    // type its handler works on.
                    this.contextMenuStrip1.Items[5].Visible = curBcGroup.Type == BoundaryType.Flow;
                    if ((curBcGroup.Type == BoundaryType.StructFlow) && (curBcGroup.FlowControlType == FlowControlType.Gate) && (curBcGroup.FlowControlType == FlowControlType.Pump) && (curBcGroup.FlowControlType == FlowControlType.Weir))
                    {
                        this.mnu_View.Visible = false; 
                        this.mnu_ViewTSS.Visible = false;
                    }
                }
                else
                {
                    // With nothing selected, every item from index 1 on is hidden and then New is
                    // shown again. Edit at index 0 keeps whatever visibility it had.
                    for (int i = 1; i<this.contextMenuStrip1.Items.Count; i++){
                        this.contextMenuStrip1.Items[i].Visible = false;
                    }
                    this.contextMenuStrip1.Items[1].Visible = true;
                }
                // The TSS view item is shown only when the sediment module is on. This overrides
                // any visibility set above.
                if (m_model.IsSedimentOn)
                    this.mnu_ViewTSS.Visible = true;
                else
                    this.mnu_ViewTSS.Visible = false;

                // The menu opens at the mouse position, relative to the list box.
                this.contextMenuStrip1.Show(this.lbxBcGroups, new System.Drawing.Point(e.X, e.Y));
            }
        }
        
        /// <summary>
        /// The New menu item. It creates a group through EE_Boundary with no cells and the north
        /// side as the initial type, then rebinds the list unsorted. The totals panel is not
        /// refreshed here.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, System.EventArgs e) // 'new' item
        {
            EE_Boundary.AddNewBcGroup(m_parent, m_model, null, null, null, BoundaryType.Fixed_north);
            reloadData();
        }

        /// <summary>
        /// Menu version of Edit. The extra reloadData leaves the list bound to the unsorted
        /// combined list, even after the edit's ShowData bound a sorted copy.
        /// </summary>
        private void mnu_Edit1_Click(object sender, System.EventArgs e)
        {
            btnEdit_Click(sender, e);
            reloadData();
        }

        /// <summary>
        /// The Delete menu item. After confirmation, it removes the selected group from the model
        /// list that matches its Type and leaves every data series untouched.
        /// </summary>
        private void toolStripMenuItem3_Click(object sender, System.EventArgs e) // 'delete' item
        {
            if (DialogService.Show("Are you sure you want to delete the selected BC Groups?", "Boundary Conditions", 
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                BoundaryGroup curBcGroup = (BoundaryGroup)lbxBcGroups.SelectedItem;
                
                if (curBcGroup != null)
                {
                    switch (curBcGroup.Type)
                    {
                        case BoundaryType.Flow:
                            // The group is found by ID. If no group in the list has that ID,
                            // FindIndex returns -1 and RemoveAt throws
                            // ArgumentOutOfRangeException.
                            m_model.BcGroupFlow.RemoveAt(m_model.BcGroupFlow.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            break;
                        case BoundaryType.StructFlow:
                            m_model.BcGroupStruct.RemoveAt(m_model.BcGroupStruct.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            break;
                        case BoundaryType.Fixed_east:
                        case BoundaryType.Fixed_north:
                        case BoundaryType.Fixed_south:
                        case BoundaryType.Fixed_west:
                            m_model.BcGroupLevel.RemoveAt(m_model.BcGroupLevel.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            break;
                        case BoundaryType.WaterDelRem:
                            m_model.BcGroupWR.RemoveAt(m_model.BcGroupWR.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            break;
                        case BoundaryType.Jet_Plume:
                            m_model.BcGroupJet.RemoveAt(m_model.BcGroupJet.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            break;
                    }
                    // Only the list is rebuilt; the per-kind totals keep their old values until
                    // ShowData runs.
                    reloadData();
                }
            }
        }

        /// <summary>
        /// Rebuilds the combined list from the model in the fixed five-list order and binds it
        /// directly, without sorting. Callers that want a sorted list and fresh totals use ShowData
        /// instead.
        /// </summary>
        private void reloadData()
        {
            m_BcGroups.Clear();
            m_BcGroups.AddRange(m_model.BcGroupFlow);
            m_BcGroups.AddRange(m_model.BcGroupStruct);
            m_BcGroups.AddRange(m_model.BcGroupLevel);
            m_BcGroups.AddRange(m_model.BcGroupWR);
            m_BcGroups.AddRange(m_model.BcGroupJet);

            this.lbxBcGroups.DataSource = null;
            this.lbxBcGroups.DataSource = m_BcGroups;
        }


        /// <summary>
        /// Plots the selected group through EE_Boundary.View_BCGroups with the last argument false.
        /// The TSS view passes true.
        /// </summary>
        private void mnu_View_Click(object sender, System.EventArgs e)
        {
            EFDCChart _theChart = new EFDCChart();
            if ((this.m_parent is frmMain))
            {
                _theChart.PrePaint += ((frmMain) this.m_parent).DrawWaterMark;
            }
            _theChart.BottomAxis.Title.Text = "Time";

            BoundaryGroup curBcGroup = (BoundaryGroup) this.lbxBcGroups.SelectedItem;

            if (curBcGroup != null)
            {
                EE_Boundary.View_BCGroups(this, m_model, curBcGroup, false);
            }
        }

        /// <summary>
        /// A double click behaves exactly like the Edit button.
        /// </summary>
        private void lbxBcGroups_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            btnEdit_Click(sender, e);
        }

        /// <summary>
        /// Batch Define builds one new group from an overlay file. Every grid cell that contains a
        /// vertex of any polyline in the file is collected. Only vertices are tested, so a cell
        /// that a line crosses without a vertex inside it is not picked. A cell is added once for
        /// each vertex it contains, so two vertices in the same cell put it in the array twice.
        /// Objects that are not Polyline3D are skipped.
        /// </summary>
        private void btnBatchDefine_Click(object sender, EventArgs e)
        {
            List<Cell> _polyCells = new List<Cell>();

            try
            {
                // Get the File Open dialog
                OpenFileDialog _ofd = new OpenFileDialog();

                // set title
                _ofd.Title = "Open Polygon File";
                // The same filter lists every overlay format, and OverlayLayer.ReadFromFile is
                // left to interpret the chosen file.
                _ofd.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                // The dialog starts in the shared working folder. That folder is updated below
                // only after the group has been created.
                _ofd.InitialDirectory = FolderSettings.GetWorkingFolder();

                if (_ofd.ShowDialog(this) == DialogResult.OK)
                {
                    // read boundary
                    OverlayLayer _overLayer = new OverlayLayer();
                    _overLayer.ReadFromFile(_ofd.FileName, true);

                    foreach (var _object in _overLayer.Objects)
                    {
                        if (_object is Polyline3D)
                        {
                            Point3D[] _points = (_object as Polyline3D).ToArray();
                            // Every grid cell is tested against every vertex, so the work grows
                            // with the cell count times the vertex count.
                            foreach (Cell _cell in this.m_model.Grid.Cells)
                            {
                                foreach (var _point in _points)
                                {
                                    if (_cell.Contains(_point.X, _point.Y))
                                    {
                                        _polyCells.Add(_cell);
                                    }
                                }
                            }
                        }
                    }

                    // The collected cells go to AddNewBcGroup with the north side as the initial
                    // type, even when no cell matched and the array is empty.
                    Cell[] _gCells = _polyCells.ToArray();
                    EVRALIX.EE.EE_Boundary.AddNewBcGroup(m_parent, m_model, _gCells, null, null, BoundaryType.Fixed_north);
                    // ShowData refreshes both the list and the totals, because a new group was
                    // added.
                    ShowData(m_model);

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(_ofd.FileName));
                }
            }
            catch (Exception _e)
            {
                // Any exception from reading the file, matching cells or creating the group is
                // shown as an error message, and the form stays open.
                DialogService.Show(_e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //--------------------------------------------------------
        // Function to all link UI value and current datatable
        //
        // 
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Passes the model to EE_BoundaryDataEdit.UpdateBC. The button's DialogResult is OK
            // and it is the form's AcceptButton, so pressing Enter also runs this.
            EE_BoundaryDataEdit.UpdateBC(m_model);
        }
        //--------------------------------------------------------
        // Function to adjust bc data series id after deletions
        //
        // 
        private void AdjustOtherBC(BoundaryType bcType, int seriesid, DataSeriesType seriesType)
        {
            // Called after the series at zero-based index seriesid has been removed from a list.
            // Every 1-based reference to that list is rewritten so it still names the same series:
            // a reference equal to seriesid+1 becomes 0 (none), and a larger one drops by one. For
            // example, removing index 2 turns 3 into 0, 5 into 4, and leaves 1 as 1.
            switch (bcType)
            {
                // Flow groups use discharge series in two places: the group's PrimaryId and each
                // cell's IQSERQ. Both are shifted.
                case BoundaryType.Flow:
                    foreach (var grp in m_model.BcGroupFlow)
                    {
                        if (seriesType == DataSeriesType.Discharge)
                        {
                            if (grp.PrimaryId == seriesid + 1)
                                grp.PrimaryId = 0;
                            else if (grp.PrimaryId > seriesid + 1)
                                grp.PrimaryId--;
                        }
                        foreach (var cell in grp.Cells)
                        {
                            if (seriesType == DataSeriesType.Discharge)
                            {
                                if (((BcFlowCell)cell).IQSERQ == seriesid + 1)
                                    ((BcFlowCell)cell).IQSERQ = 0;
                                else if (((BcFlowCell)cell).IQSERQ > seriesid + 1)
                                    ((BcFlowCell)cell).IQSERQ--;
                            }
                        }
                    }
                    break;

                // Every level side shares BcGroupLevel. Water-surface removals shift PrimaryId and
                // NPSER[0], plus NPSER[1] when NPFORT is positive. Harmonic removals shift
                // SecondaryId and each cell's NPFOR.
                case BoundaryType.Fixed_west:
                case BoundaryType.Fixed_north:
                case BoundaryType.Fixed_east:
                case BoundaryType.Fixed_south:
                    foreach (var grp in m_model.BcGroupLevel)
                    {
                        if (seriesType == DataSeriesType.WaterSurface)
                        {
                            if (grp.PrimaryId == seriesid + 1)
                                grp.PrimaryId = 0;
                            else if (grp.PrimaryId > seriesid + 1)
                                grp.PrimaryId--;
                        }
                        if (seriesType == DataSeriesType.HarmonicConstants)
                        {
                            if (grp.SecondaryId == seriesid + 1)
                                grp.SecondaryId = 0;
                            else if (grp.SecondaryId > seriesid + 1)
                                grp.SecondaryId--;
                        }
                        foreach (var cell in grp.Cells)
                        {
                            if (seriesType == DataSeriesType.WaterSurface)
                            {
                                if (((BcLevelCell)cell).NPSER[0] == seriesid + 1)
                                    ((BcLevelCell)cell).NPSER[0] = 0;
                                else if (((BcLevelCell)cell).NPSER[0] > seriesid + 1)
                                    ((BcLevelCell)cell).NPSER[0]--;

                                // The second pressure slot is rewritten only when NPFORT is
                                // positive, the same condition under which
                                // DeleteSecondLevelDataSeriesInGroup reads it.
                                if (m_model.NPFORT > 0)
                                {
                                    if (((BcLevelCell)cell).NPSER[1] == seriesid + 1)
                                        ((BcLevelCell)cell).NPSER[1] = 0;
                                    else if (((BcLevelCell)cell).NPSER[1] > seriesid + 1)
                                        ((BcLevelCell)cell).NPSER[1]--;
                                }
                            }
                            if (seriesType == DataSeriesType.HarmonicConstants)
                            {
                                if (((BcLevelCell)cell).NPFOR == seriesid + 1)
                                    ((BcLevelCell)cell).NPFOR = 0;
                                else if (((BcLevelCell)cell).NPFOR > seriesid + 1)
                                    ((BcLevelCell)cell).NPFOR--;
                            }
                        }
                    }
                    break;

                // Jet/plume groups use discharge series through PrimaryId and NQSERJP, and
                // WergeField series through SecondaryId and NQWRSERJP.
                case BoundaryType.Jet_Plume:
                    foreach (var grp in m_model.BcGroupJet)
                    {
                        if (seriesType == DataSeriesType.Discharge)
                        {
                            if (grp.PrimaryId == seriesid + 1)
                                grp.PrimaryId = 0;
                            else if (grp.PrimaryId > seriesid + 1)
                                grp.PrimaryId--;
                        }
                        if (seriesType == DataSeriesType.WergeField)
                        {
                            if (grp.SecondaryId == seriesid + 1)
                                grp.SecondaryId = 0;
                            else if (grp.SecondaryId > seriesid + 1)
                                grp.SecondaryId--;
                        }
                        foreach (var cell in grp.Cells)
                        {
                            if (seriesType == DataSeriesType.Discharge)
                            {
                                if (((BcJetPlumeCell)cell).NQSERJP == seriesid + 1)
                                    ((BcJetPlumeCell)cell).NQSERJP = 0;
                                else if (((BcJetPlumeCell)cell).NQSERJP > seriesid + 1)
                                    ((BcJetPlumeCell)cell).NQSERJP--;
                            }
                            if (seriesType == DataSeriesType.WergeField)
                            {
                                if (((BcJetPlumeCell)cell).NQWRSERJP == seriesid + 1)
                                    ((BcJetPlumeCell)cell).NQWRSERJP = 0;
                                else if (((BcJetPlumeCell)cell).NQWRSERJP > seriesid + 1)
                                    ((BcJetPlumeCell)cell).NQWRSERJP--;
                            }
                        }
                    }
                    break;

                // No references are rewritten for structure or withdrawal/return groups, whatever
                // the series type.
                case BoundaryType.StructFlow:
                case BoundaryType.WaterDelRem:
                default:
                    break;
            }
            return;
        }

        //--------------------------------------------------------
        // Function to delete flow data series
        //
        //
        private void DeleteFlowDataSeriesInBCFlow(BoundaryGroup curBcGroup)
        {
            // Removes every discharge series that any cell of this flow group references. Used ids
            // are flagged first, and the list is then walked from the highest index down, so each
            // removal leaves the lower flagged indices valid. Each removal rewrites references in
            // all flow and jet/plume groups, because both use QSER. The group is still in
            // BcGroupFlow at this point, so its own cells are rewritten too. An IQSERQ above NQSER
            // would index past the flag array.
            bool[] _bcFlagFlow = new bool[m_model.NQSER];
            foreach (var cell in curBcGroup.Cells)
            {
                if (((BcFlowCell)cell).IQSERQ > 0)
                {
                    _bcFlagFlow[((BcFlowCell)cell).IQSERQ - 1] = true;
                }
            }
            for (int i = m_model.NQSER - 1; i >= 0; i--)
            {
                if (_bcFlagFlow[i] == true)
                {
                    m_model.QSER.RemoveAt(i);
                    // Clears the group's own primary reference when it named the series just
                    // removed.
                    if (curBcGroup.PrimaryId == i + 1)
                    {
                        curBcGroup.PrimaryId = 0;
                    }
                    AdjustOtherBC(curBcGroup.Type, i, DataSeriesType.Discharge);
                    // Jet/plume groups also point into QSER, so their ids have to shift too.
                    AdjustOtherBC(BoundaryType.Jet_Plume, i, DataSeriesType.Discharge);     //adjust BC_JETPLUME
                }
            }
        }
        //--------------------------------------------------------
        // Function to delete jetplume flow data series
        //
        //
        private void DeleteFlowDataSeriesInBCJetPlume(BoundaryGroup curBcGroup)
        {
            // Jet/plume counterpart of the flow version. It flags the QSER entries named by
            // NQSERJP, removes them from the highest index down, and rewrites ids in jet/plume and
            // flow groups after each removal.
            bool[] _bcFlagFlow = new bool[m_model.NQSER];
            foreach (var cell in curBcGroup.Cells)
            {
                if (((BcJetPlumeCell)cell).NQSERJP > 0)
                {
                    _bcFlagFlow[((BcJetPlumeCell)cell).NQSERJP - 1] = true;
                }
            }

            for (int i = m_model.NQSER - 1; i >= 0; i--)
            {
                if (_bcFlagFlow[i] == true)
                {
                    m_model.QSER.RemoveAt(i);
                    if (curBcGroup.PrimaryId == i + 1)
                    {
                        curBcGroup.PrimaryId = 0;
                    }
                    AdjustOtherBC(curBcGroup.Type, i, DataSeriesType.Discharge);
                    AdjustOtherBC(BoundaryType.Flow, i, DataSeriesType.Discharge); //adjust BC_FLOW
                }
            }
        }
        //--------------------------------------------------------
        // Function to delete jetplume werge field data series
        //
        //
        private void DeleteWRSeriesInBCJetPlume(BoundaryGroup curBcGroup)
        {
            // Removes the QWRSR series named by this jet/plume group's NQWRSERJP values, from the
            // highest index down. After each removal, SecondaryId and NQWRSERJP are rewritten, but
            // only in jet/plume groups.
            bool[] _bcFlagFlow = new bool[m_model.QWRSR.Count];
            foreach (var cell in curBcGroup.Cells)
            {
                if (((BcJetPlumeCell)cell).NQWRSERJP > 0)
                {
                    _bcFlagFlow[((BcJetPlumeCell)cell).NQWRSERJP - 1] = true;
                }
            }
            for (int i = m_model.QWRSR.Count - 1; i >= 0; i--)
            {
                if (_bcFlagFlow[i] == true)
                {
                    if (curBcGroup.SecondaryId == i + 1)
                        curBcGroup.SecondaryId = 0;
                    m_model.QWRSR.RemoveAt(i);
                    AdjustOtherBC(curBcGroup.Type, i, DataSeriesType.WergeField);
                }
            }
        }

        //--------------------------------------------------------
        // Function to delete first bc pressure series of group
        //
        //
        private void DeleteFirstLevelDataSeriesInGroup(BoundaryGroup curBcGroup)
        {
            // Removes the PSER series named by the first pressure slot of this level group's
            // cells, from the highest index down, and rewrites water-surface references in every
            // level group after each removal.
            bool[] _bcFlagFlow = new bool[m_model.NPSER];
            foreach (var cell in curBcGroup.Cells)
            {
                if (((BcLevelCell)cell).NPSER[0] > 0)
                {
                    _bcFlagFlow[((BcLevelCell)cell).NPSER[0] - 1] = true;
                }
            }
            for (int i = m_model.NPSER - 1; i >= 0; i--)
            {
                if (_bcFlagFlow[i] == true)
                {
                    if (curBcGroup.PrimaryId == i + 1)
                        curBcGroup.PrimaryId = 0;
                    m_model.PSER.RemoveAt(i);
                    AdjustOtherBC(curBcGroup.Type, i, DataSeriesType.WaterSurface);
                }
            }
        }
        //--------------------------------------------------------
        // Function to delete second bc pressure series of group
        //
        //
        private void DeleteSecondLevelDataSeriesInGroup(BoundaryGroup curBcGroup)
        {
            // Removes the PSER series named by the second pressure slot, read only when NPFORT is
            // positive. It runs after the first-slot pass, which has already shifted these ids and
            // zeroed any that named a removed series. The values read here are therefore current.
            // For example, NPSER[1] 4 becomes 3 after series 2 is removed.
            bool[] _bcFlagFlow = new bool[m_model.NPSER];
            foreach (var cell in curBcGroup.Cells)
            {
                if ((m_model.NPFORT > 0) && (((BcLevelCell)cell).NPSER[1] > 0))
                {
                    _bcFlagFlow[((BcLevelCell)cell).NPSER[1] - 1] = true;
                }
            }
            for (int i = m_model.NPSER - 1; i >= 0; i--)
            {
                if (_bcFlagFlow[i] == true)
                {
                    if (curBcGroup.PrimaryId == i + 1)
                        curBcGroup.PrimaryId = 0;
                    m_model.PSER.RemoveAt(i);
                    AdjustOtherBC(curBcGroup.Type, i, DataSeriesType.WaterSurface);
                }
            }
        }
        //--------------------------------------------------------
        // Function to delete level harmonic data series
        //
        //
        private void DeleteHarmonicDataSeriesInGroup(BoundaryGroup curBcGroup)
        {
            // Removes the HARSER series named by each cell's NPFOR, from the highest index down,
            // and rewrites harmonic references in every level group after each removal.
            bool[] _bcFlagFlow = new bool[m_model.HARSER.Count];
            foreach (var cell in curBcGroup.Cells)
            {
                if (((BcLevelCell)cell).NPFOR > 0)
                {
                    _bcFlagFlow[((BcLevelCell)cell).NPFOR - 1] = true;
                }
            }
            for (int i = m_model.HARSER.Count - 1; i >= 0; i--)
            {
                if (_bcFlagFlow[i] == true)
                {
                    if (curBcGroup.SecondaryId == i + 1)
                        curBcGroup.SecondaryId = 0;
                    m_model.HARSER.RemoveAt(i);
                    AdjustOtherBC(curBcGroup.Type, i, DataSeriesType.HarmonicConstants);
                }
            }
        }

        /// <summary>
        /// Deletes the selected group together with the flow, pressure, harmonic or WergeField
        /// series it references. The series are deleted while the group is still in its model list,
        /// so its own references are rewritten along with all the others. Only then is the group
        /// removed. Structure and withdrawal/return groups lose only the group itself.
        /// </summary>
        private void mnu_DelFlowWRPressure_Click(object sender, EventArgs e)
        {
            if (DialogService.Show("Are you sure you want to delete the selected BC Groups and their flows/pressure/WR series?",
                "Boundary Conditions", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                BoundaryGroup curBcGroup = (BoundaryGroup)lbxBcGroups.SelectedItem;
                
                if (curBcGroup != null)
                {
                    switch (curBcGroup.Type)
                    {
                        case BoundaryType.Flow:
                            DeleteFlowDataSeriesInBCFlow(curBcGroup);

                            m_model.BcGroupFlow.RemoveAt(m_model.BcGroupFlow.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            break;
                        case BoundaryType.StructFlow:
                            m_model.BcGroupStruct.RemoveAt(m_model.BcGroupStruct.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            break;
                        case BoundaryType.Fixed_east:
                        case BoundaryType.Fixed_north:
                        case BoundaryType.Fixed_south:
                        case BoundaryType.Fixed_west:
                            // Order matters: the second-slot pass relies on the ids the first pass
                            // has already shifted, and harmonic series live in a separate list.
                            DeleteFirstLevelDataSeriesInGroup(curBcGroup);
                            DeleteSecondLevelDataSeriesInGroup(curBcGroup);
                            DeleteHarmonicDataSeriesInGroup(curBcGroup);

                            m_model.BcGroupLevel.RemoveAt(m_model.BcGroupLevel.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            break;
                        case BoundaryType.WaterDelRem:
                            m_model.BcGroupWR.RemoveAt(m_model.BcGroupWR.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            break;
                        case BoundaryType.Jet_Plume:
                            DeleteFlowDataSeriesInBCJetPlume(curBcGroup);
                            DeleteWRSeriesInBCJetPlume(curBcGroup);

                            m_model.BcGroupJet.RemoveAt(m_model.BcGroupJet.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            break;
                    }
                    // Only the list is rebuilt, so the totals panel shows the old counts until
                    // ShowData runs.
                    reloadData();
                }
            }
        }

        //--------------------------------------------------------
        // Function to delete concentration series in group
        // 
        //
        private void DeleteConcentrationSeriesByICSER(BoundaryCell cell)
        {
            // Removes, for one cell, each enabled constituent series named in its ICSER slots. The
            // slots are 1 salinity, 2 temperature, 3 dye, 4 shellfish, 5 toxics, 6 cohesives, 7
            // non-cohesives and 8 water quality. No other references are rewritten afterward.
            if ((m_model.IsSalinityOn) && (cell.ICSER[1] > 0))
            {
                m_model.SSER.RemoveAt(cell.ICSER[1] - 1);
            }
            if ((m_model.IsTemperatureOn) && (cell.ICSER[2] > 0))
            {
                m_model.TSER.RemoveAt(cell.ICSER[2] - 1);
            }
            if ((m_model.IsDyeOn) && (cell.ICSER[3] > 0))
            {
                m_model.DSER.RemoveAt(cell.ICSER[3] - 1);
            }
            if ((m_model.IsShellfishOn) && (cell.ICSER[4] > 0))
            {
                m_model.SFLSR.RemoveAt(cell.ICSER[4] - 1);
            }
            if ((m_model.IsToxicsOn) && (cell.ICSER[5] > 0))
            {
                m_model.TXSER.RemoveAt(cell.ICSER[5] - 1);
            }
            if ((m_model.IsCohesiveOn) && (cell.ICSER[6] > 0))
            {
                m_model.SDSER.RemoveAt(cell.ICSER[6] - 1);
            }
            if ((m_model.IsNoncohesiveOn) && (cell.ICSER[7] > 0))
            {
                m_model.SNSER.RemoveAt(cell.ICSER[7] - 1);
            }
            if ((m_model.IsWaterQualityOn) && (cell.ICSER[8] > 0))
            {
                m_model.WQModule.CWQSR.RemoveAt(cell.ICSER[8] - 1); 
            }
        }

        //--------------------------------------------------------
        // Function to DeleteEachSerieTypeInGroup in group 
        //
        private void DeleteEachSerieTypeInGroup(BoundaryGroup grp, ConstituentType type, int seriesid)
        {
            // The enum value is used directly as the ICSER slot, so each ConstituentType value
            // must equal the slot hard-coded for that constituent, for example salinity 1 and
            // water quality 8. Removing index 1 turns a reference of 2 into 0 and 4 into 3, and
            // leaves 1 as 1. Zero slots are left as they are.
            int _iseries = (int)type;
            foreach (var cell in grp.Cells)
            {
                if (cell.ICSER[_iseries] > 0)
                {
                    if (cell.ICSER[_iseries] == seriesid + 1)
                    {
                        cell.ICSER[_iseries] = 0;
                        continue;
                    }
                    else if (cell.ICSER[_iseries] > seriesid + 1)
                    {
                        cell.ICSER[_iseries]--;
                        continue;
                    }
                    else 
                    {
                        continue;
                    }
                }
            }
        }
        //--------------------------------------------------------
        // Function to AdjustBCAfterDeleteConcentrationSeries 
        //
        private void AdjustBCAfterDeleteConcentrationSeries(ConstituentType type, int seriesid)
        {
            // Rewrites one constituent's ICSER references after a series removal, but only when
            // that module is on. Flow, jet/plume and level groups are covered; structure and
            // withdrawal/return cells keep their ids.
            switch (type)
            {
                case ConstituentType.Salinity:
                    if (m_model.IsSalinityOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Salinity, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Salinity, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Salinity, seriesid);
                        }
                    }
                    break;
                case ConstituentType.Temperature:
                    if (m_model.IsTemperatureOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Temperature, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Temperature, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Temperature, seriesid);
                        }
                    }
                    break;
                case ConstituentType.Dye:
                    if (m_model.IsDyeOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Dye, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Dye, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Dye, seriesid);
                        }
                    }
                    break;
                case ConstituentType.Shellfish:
                    if (m_model.IsShellfishOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Shellfish, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Shellfish, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Shellfish, seriesid);
                        }
                    }
                    break;
                case ConstituentType.Toxics:
                    if (m_model.IsToxicsOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Toxics, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Toxics, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Toxics, seriesid);
                        }
                    }
                    break;
                case ConstituentType.Cohesives:
                    if (m_model.IsCohesiveOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Cohesives, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Cohesives, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Cohesives, seriesid);
                        }
                    }
                    break;
                case ConstituentType.Noncohesives:
                    if (m_model.IsNoncohesiveOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Noncohesives, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Noncohesives, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.Noncohesives, seriesid);
                        }
                    }
                    break;
                case ConstituentType.WaterQuality:
                    if (m_model.IsWaterQualityOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.WaterQuality, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.WaterQuality, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            DeleteEachSerieTypeInGroup(grp, ConstituentType.WaterQuality, seriesid);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Removes each enabled constituent series referenced by the group's first cell, then
        /// rewrites references in the remaining groups. The callers remove the group from its model
        /// list first, so this cell's own ICSER values are never rewritten here. The
        /// cell.ICSER[n]-1 passed after RemoveAt is therefore still the index that was removed.
        /// </summary>
        private void DeleteConcentrationSeriesInGroup(BoundaryGroup grp)
        {
            foreach (var cell in grp.Cells)
            {
                if ((m_model.IsSalinityOn) && (cell.ICSER[1] > 0))
                {
                    m_model.SSER.RemoveAt(cell.ICSER[1] - 1);
                    AdjustBCAfterDeleteConcentrationSeries(ConstituentType.Salinity, cell.ICSER[1] -1);
                }
                if ((m_model.IsTemperatureOn) && (cell.ICSER[2] > 0))
                {
                    m_model.TSER.RemoveAt(cell.ICSER[2] - 1);
                    AdjustBCAfterDeleteConcentrationSeries(ConstituentType.Temperature, cell.ICSER[2] - 1);
                }
                if ((m_model.IsDyeOn) && (cell.ICSER[3] > 0))
                {
                    m_model.DSER.RemoveAt(cell.ICSER[3] - 1);
                    AdjustBCAfterDeleteConcentrationSeries(ConstituentType.Dye, cell.ICSER[3] - 1);
                }
                if ((m_model.IsShellfishOn) && (cell.ICSER[4] > 0))
                {
                    m_model.SFLSR.RemoveAt(cell.ICSER[4] - 1);
                    AdjustBCAfterDeleteConcentrationSeries(ConstituentType.Shellfish, cell.ICSER[4] - 1);
                }
                if ((m_model.IsToxicsOn) && (cell.ICSER[5] > 0))
                {
                    m_model.TXSER.RemoveAt(cell.ICSER[5] - 1);
                    AdjustBCAfterDeleteConcentrationSeries(ConstituentType.Toxics, cell.ICSER[5] - 1);
                }
                if ((m_model.IsCohesiveOn) && (cell.ICSER[6] > 0))
                {
                    m_model.SDSER.RemoveAt(cell.ICSER[6] - 1);
                    AdjustBCAfterDeleteConcentrationSeries(ConstituentType.Cohesives, cell.ICSER[6] - 1);
                }
                if ((m_model.IsNoncohesiveOn) && (cell.ICSER[7] > 0))
                {
                    m_model.SNSER.RemoveAt(cell.ICSER[7] - 1);
                    AdjustBCAfterDeleteConcentrationSeries(ConstituentType.Noncohesives, cell.ICSER[7] - 1);
                }
                if ((m_model.IsWaterQualityOn) && (cell.ICSER[8] > 0))
                {
                    m_model.WQModule.CWQSR.RemoveAt(cell.ICSER[8] - 1);
                    AdjustBCAfterDeleteConcentrationSeries(ConstituentType.WaterQuality, cell.ICSER[8] - 1);
                }
                // Leaves the loop after the first cell, so series named only by later cells of the
                // group stay in the model.
                break;
            }// foreach
        }

        /// <summary>
        /// Same as View Group, but passes true to View_BCGroups for the TSS view. It is visible
        /// only when the sediment module is on.
        /// </summary>
        private void mnu_ViewTSS_Click(object sender, EventArgs e)
        {
            EFDCChart _theChart = new EFDCChart();
            if ((this.m_parent is frmMain))
            {
                _theChart.PrePaint += ((frmMain)this.m_parent).DrawWaterMark;
            }
            _theChart.BottomAxis.Title.Text = "Time";

            BoundaryGroup curBcGroup = (BoundaryGroup)this.lbxBcGroups.SelectedItem;

            if (curBcGroup != null)
            {
                EE_Boundary.View_BCGroups(this, m_model, curBcGroup, true);
            }
        }

        /// <summary>
        /// Deletes the selected group, its flow, pressure or WergeField series, and its constituent
        /// series. The flow-type series are removed while the group is still listed, so its own ids
        /// shift with the rest. The group is then removed, and only after that are its constituent
        /// series removed, so the ids read from its first cell stay unchanged. Structure and
        /// withdrawal/return groups lose only the group.
        /// </summary>
        private void mnu_DelAllSeries_Click(object sender, EventArgs e)
        {
            if (DialogService.Show("Are you sure you want to delete the selected BC Groups and ALL their concentration series?",
                "Boundary Conditions", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                BoundaryGroup curBcGroup = (BoundaryGroup)lbxBcGroups.SelectedItem;

                if (curBcGroup != null)
                {
                    switch (curBcGroup.Type)
                    {
                        case BoundaryType.Flow:
                            DeleteFlowDataSeriesInBCFlow(curBcGroup);
                            m_model.BcGroupFlow.RemoveAt(m_model.BcGroupFlow.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            DeleteConcentrationSeriesInGroup(curBcGroup);
                            break;
                        case BoundaryType.StructFlow:
                            m_model.BcGroupStruct.RemoveAt(m_model.BcGroupStruct.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            break;
                        case BoundaryType.Fixed_east:
                        case BoundaryType.Fixed_north:
                        case BoundaryType.Fixed_south:
                        case BoundaryType.Fixed_west:
                            DeleteFirstLevelDataSeriesInGroup(curBcGroup);
                            DeleteSecondLevelDataSeriesInGroup(curBcGroup);
                            DeleteHarmonicDataSeriesInGroup(curBcGroup);

                            m_model.BcGroupLevel.RemoveAt(m_model.BcGroupLevel.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            DeleteConcentrationSeriesInGroup(curBcGroup);
                            break;
                        case BoundaryType.WaterDelRem:
                            m_model.BcGroupWR.RemoveAt(m_model.BcGroupWR.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            break;
                        case BoundaryType.Jet_Plume:
                            DeleteFlowDataSeriesInBCJetPlume(curBcGroup);
                            DeleteWRSeriesInBCJetPlume(curBcGroup);

                            m_model.BcGroupJet.RemoveAt(m_model.BcGroupJet.FindIndex(item => item.ID.Equals(curBcGroup.ID)));
                            DeleteConcentrationSeriesInGroup(curBcGroup);
                            break;
                    }
                    reloadData();
                }
            }
        }

        //--------------------------------------------------------
        // Function to redistribute bc flows to uniform flow by layer
        //
        //
        private void menu_SetUniformLayerFlows_Click(object sender, EventArgs e)
        {
            // Spreads each row of one discharge series over the layers of a chosen grid cell. Each
            // row's total is split in proportion to DZCK for every layer from that cell's KL up to
            // KC-1.
            int _iks = 0, _jlarge = 0;
            int _ikinc;
            float _uv = 0.0f;
            
            if (DialogService.Show("Are you sure you want to redistribute the flows to uniform flow by layer for the selected BC Groups?", "Boundary Conditions", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                BoundaryGroup curBcGroup = (BoundaryGroup)lbxBcGroups.SelectedItem;
                // Only a flow group whose first cell has a discharge series is handled. Any other
                // selection reports zero series converted.
                if (curBcGroup != null && curBcGroup.Type == BoundaryType.Flow && ((BcFlowCell)curBcGroup.Cells[0]).IQSERQ > 0)
                {
                    // Zero-based index into QSER of the series to rewrite. IQSERQ 3 gives QSER[2].
                    int _nQSERQ = ((BcFlowCell)curBcGroup.Cells[0]).IQSERQ - 1;

                    // _ikinc starts at KC and falls to the lowest KL among the grid cells that
                    // carry this series. _iks records that cell's ID.
                    _ikinc = m_model.Grid.KC;
                    foreach (var grpflow in m_model.BcGroupFlow)
                    {
                        foreach (var cell in grpflow.Cells)
                        {
                            if (((BcFlowCell)cell).IQSERQ == _nQSERQ + 1 && cell!= null)
                            {
                                Cell _grid = m_model.Grid.Cell(((BcFlowCell)cell).IPS, ((BcFlowCell)cell).JPS);
                                // The comparison is >=, so when two cells share the lowest KL, the
                                // one visited later sets _iks.
                                if (_grid != null && _ikinc >= _grid.KL)
                                {
                                    _ikinc = _grid.KL;
                                    _iks = _grid.ID;
                                }
                            }
                        }
                    }
                    //new the found BC at the layer least
                    if (_ikinc < 1 || _ikinc > m_model.Grid.KC || _iks < 2)
                    {
                        // Fallback when no usable cell was found (layer out of range or ID below
                        // 2): layer 1 and grid LC are used instead.
                        _ikinc = 1;
                        _iks = m_model.Grid.LC;
                    }

                    // Each time row is redistributed on its own, so the row totals stay the same
                    // when the DZCK values of the filled layers sum to 1.
                    for (int i = 0; i < ((EFDC_DataSeries)m_model.QSER[_nQSERQ]).RowCnt; i++)
                    {
                        _uv = 0.0f;
                        // _uv is the row total over all KC layers. For example, layer values 2, 3
                        // and 5 give 10.
                        for (int k = 0; k < m_model.Grid.KC; k++)
                            _uv += ((EFDC_DataSeries)m_model.QSER[_nQSERQ]).Values[i, k];
                        // _jlarge is never changed from 0 here, so every layer of the row is
                        // zeroed before the refill.
                        for (int k = _jlarge; k < m_model.Grid.KC; k++)
                        {
                            ((EFDC_DataSeries)m_model.QSER[_nQSERQ]).Values[i, k] = 0;
                        }
                        // Layers from the chosen cell's KL up get the total times that layer's
                        // DZCK. With KL 0 and DZCK 0.2, 0.3 and 0.5, a total of 10 becomes 2, 3
                        // and 5.
                        for (int k = m_model.Grid.Cells[_iks].KL; k < m_model.Grid.KC; k++)
                        {
                            ((EFDC_DataSeries)m_model.QSER[_nQSERQ]).Values[i, k] = _uv * m_model.Grid.DZCK(_iks, k);
                        }
                    }
                    // At most one series is handled per call, so the count in the message is
                    // fixed.
                    DialogService.Show("Converted 1 flow series to uniform flow by layer", EE_Config.ApplicationName());
                }
                else
                {
                    DialogService.Show("Converted 0 flow series to uniform flow by layer", EE_Config.ApplicationName());
                }

            }
        }

        private ToolStripMenuItem mnu_DelFlowWRPressure;
        private ToolStripMenuItem mnu_DelAllSeries;
        private ToolStripMenuItem menu_SetUniformLayerFlows;

        /// <summary>
        /// Disposes the designer container, which also disposes the context menu it owns, before
        /// the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring. The list box raises SelectedIndexChanged, MouseDown
        /// and MouseDoubleClick, and each button and menu item is wired to its handler here. btnOK
        /// and btnCancel carry the OK and Cancel dialog results, and btnOK is the AcceptButton. The
        /// context menu items are added in the order that MouseDown relies on when it reaches items
        /// by index.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtWaterQuality = new System.Windows.Forms.TextBox();
            this.txtToxics = new System.Windows.Forms.TextBox();
            this.txtNonCohesives = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txtCohesives = new System.Windows.Forms.TextBox();
            this.txtDye = new System.Windows.Forms.TextBox();
            this.txtTemperature = new System.Windows.Forms.TextBox();
            this.txtFirstCellFlowTable = new System.Windows.Forms.TextBox();
            this.txtEnd = new System.Windows.Forms.TextBox();
            this.txtBegin = new System.Windows.Forms.TextBox();
            this.txtCellTotal = new System.Windows.Forms.TextBox();
            this.txtSalinity = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.txtFlowType = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtEdge = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnEdit = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtSouthTotal = new System.Windows.Forms.TextBox();
            this.btnBatchDefine = new System.Windows.Forms.Button();
            this.txtEastTotal = new System.Windows.Forms.TextBox();
            this.txtWestTotal = new System.Windows.Forms.TextBox();
            this.txtNorthTotal = new System.Windows.Forms.TextBox();
            this.txtBCJetPlume = new System.Windows.Forms.TextBox();
            this.txtBCStructureTotal = new System.Windows.Forms.TextBox();
            this.txtBCWithRetTotal = new System.Windows.Forms.TextBox();
            this.txtBCFlowTotal = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.lbxBcGroups = new System.Windows.Forms.ListBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkSortBCGroupID = new System.Windows.Forms.CheckBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnu_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_New = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_Del = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_DelFlowWRPressure = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_DelAllSeries = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_SetUniformLayerFlows = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_View = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_ViewTSS = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtWaterQuality
            // 
            this.txtWaterQuality.Location = new System.Drawing.Point(411, 280);
            this.txtWaterQuality.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtWaterQuality.Name = "txtWaterQuality";
            this.txtWaterQuality.ReadOnly = true;
            this.txtWaterQuality.Size = new System.Drawing.Size(220, 26);
            this.txtWaterQuality.TabIndex = 44;
            // 
            // txtToxics
            // 
            this.txtToxics.Location = new System.Drawing.Point(411, 237);
            this.txtToxics.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtToxics.Name = "txtToxics";
            this.txtToxics.ReadOnly = true;
            this.txtToxics.Size = new System.Drawing.Size(220, 26);
            this.txtToxics.TabIndex = 42;
            // 
            // txtNonCohesives
            // 
            this.txtNonCohesives.Location = new System.Drawing.Point(411, 195);
            this.txtNonCohesives.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtNonCohesives.Name = "txtNonCohesives";
            this.txtNonCohesives.ReadOnly = true;
            this.txtNonCohesives.Size = new System.Drawing.Size(220, 26);
            this.txtNonCohesives.TabIndex = 40;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(298, 283);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(108, 20);
            this.label9.TabIndex = 43;
            this.label9.Text = "Water Quality:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(348, 242);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(218, 20);
            this.label10.TabIndex = 41;
            this.label10.Text = "Chemical Fate and Transport:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(286, 198);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(120, 20);
            this.label11.TabIndex = 39;
            this.label11.Text = "Non-Cohesives:";
            // 
            // txtCohesives
            // 
            this.txtCohesives.Location = new System.Drawing.Point(411, 152);
            this.txtCohesives.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtCohesives.Name = "txtCohesives";
            this.txtCohesives.ReadOnly = true;
            this.txtCohesives.Size = new System.Drawing.Size(220, 26);
            this.txtCohesives.TabIndex = 38;
            // 
            // txtDye
            // 
            this.txtDye.Location = new System.Drawing.Point(411, 111);
            this.txtDye.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtDye.Name = "txtDye";
            this.txtDye.ReadOnly = true;
            this.txtDye.Size = new System.Drawing.Size(220, 26);
            this.txtDye.TabIndex = 36;
            // 
            // txtTemperature
            // 
            this.txtTemperature.Location = new System.Drawing.Point(411, 68);
            this.txtTemperature.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtTemperature.Name = "txtTemperature";
            this.txtTemperature.ReadOnly = true;
            this.txtTemperature.Size = new System.Drawing.Size(220, 26);
            this.txtTemperature.TabIndex = 34;
            // 
            // txtFirstCellFlowTable
            // 
            this.txtFirstCellFlowTable.Location = new System.Drawing.Point(16, 132);
            this.txtFirstCellFlowTable.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtFirstCellFlowTable.Name = "txtFirstCellFlowTable";
            this.txtFirstCellFlowTable.ReadOnly = true;
            this.txtFirstCellFlowTable.Size = new System.Drawing.Size(224, 26);
            this.txtFirstCellFlowTable.TabIndex = 25;
            // 
            // txtEnd
            // 
            this.txtEnd.Location = new System.Drawing.Point(76, 220);
            this.txtEnd.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtEnd.Name = "txtEnd";
            this.txtEnd.ReadOnly = true;
            this.txtEnd.Size = new System.Drawing.Size(164, 26);
            this.txtEnd.TabIndex = 29;
            // 
            // txtBegin
            // 
            this.txtBegin.Location = new System.Drawing.Point(76, 180);
            this.txtBegin.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtBegin.Name = "txtBegin";
            this.txtBegin.ReadOnly = true;
            this.txtBegin.Size = new System.Drawing.Size(164, 26);
            this.txtBegin.TabIndex = 27;
            // 
            // txtCellTotal
            // 
            this.txtCellTotal.Location = new System.Drawing.Point(144, 66);
            this.txtCellTotal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtCellTotal.Name = "txtCellTotal";
            this.txtCellTotal.ReadOnly = true;
            this.txtCellTotal.Size = new System.Drawing.Size(97, 26);
            this.txtCellTotal.TabIndex = 23;
            // 
            // txtSalinity
            // 
            this.txtSalinity.Location = new System.Drawing.Point(411, 25);
            this.txtSalinity.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtSalinity.Name = "txtSalinity";
            this.txtSalinity.ReadOnly = true;
            this.txtSalinity.Size = new System.Drawing.Size(220, 26);
            this.txtSalinity.TabIndex = 32;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(321, 157);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(86, 20);
            this.label7.TabIndex = 37;
            this.label7.Text = "Cohesives:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(366, 114);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 20);
            this.label6.TabIndex = 35;
            this.label6.Text = "Dye:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(304, 71);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(104, 20);
            this.label5.TabIndex = 33;
            this.label5.Text = "Temperature:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(345, 29);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(63, 20);
            this.label4.TabIndex = 31;
            this.label4.Text = "Salinity:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(32, 225);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(42, 20);
            this.label13.TabIndex = 28;
            this.label13.Text = "End:";
            // 
            // txtFlowType
            // 
            this.txtFlowType.AutoSize = true;
            this.txtFlowType.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFlowType.Location = new System.Drawing.Point(142, 29);
            this.txtFlowType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.txtFlowType.Name = "txtFlowType";
            this.txtFlowType.Size = new System.Drawing.Size(46, 19);
            this.txtFlowType.TabIndex = 21;
            this.txtFlowType.Text = "Flow";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(20, 185);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(54, 20);
            this.label12.TabIndex = 26;
            this.label12.Text = "Begin:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(9, 108);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(156, 20);
            this.label8.TabIndex = 24;
            this.label8.Text = "1 st Cell's Flow Table";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(70, 71);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 20);
            this.label3.TabIndex = 22;
            this.label3.Text = "# Cells:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 29);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 20);
            this.label1.TabIndex = 20;
            this.label1.Text = "Boundary Type:";
            // 
            // txtEdge
            // 
            this.txtEdge.BackColor = System.Drawing.SystemColors.Window;
            this.txtEdge.Location = new System.Drawing.Point(849, 526);
            this.txtEdge.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtEdge.Name = "txtEdge";
            this.txtEdge.ReadOnly = true;
            this.txtEdge.Size = new System.Drawing.Size(70, 26);
            this.txtEdge.TabIndex = 47;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtWaterQuality);
            this.groupBox1.Controls.Add(this.btnEdit);
            this.groupBox1.Controls.Add(this.txtToxics);
            this.groupBox1.Controls.Add(this.txtNonCohesives);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.txtCohesives);
            this.groupBox1.Controls.Add(this.txtDye);
            this.groupBox1.Controls.Add(this.txtTemperature);
            this.groupBox1.Controls.Add(this.txtFirstCellFlowTable);
            this.groupBox1.Controls.Add(this.txtEnd);
            this.groupBox1.Controls.Add(this.txtBegin);
            this.groupBox1.Controls.Add(this.txtCellTotal);
            this.groupBox1.Controls.Add(this.txtSalinity);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.txtFlowType);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(288, 182);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(651, 335);
            this.groupBox1.TabIndex = 19;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Current BC Information";
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(24, 280);
            this.btnEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(219, 35);
            this.btnEdit.TabIndex = 30;
            this.btnEdit.Text = "&Edit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(430, 529);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(418, 20);
            this.label14.TabIndex = 46;
            this.label14.Text = "Momentum Corrector fo BC Cells Located on Model Edge:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtSouthTotal);
            this.groupBox2.Controls.Add(this.btnBatchDefine);
            this.groupBox2.Controls.Add(this.txtEastTotal);
            this.groupBox2.Controls.Add(this.txtWestTotal);
            this.groupBox2.Controls.Add(this.txtNorthTotal);
            this.groupBox2.Controls.Add(this.txtBCJetPlume);
            this.groupBox2.Controls.Add(this.txtBCStructureTotal);
            this.groupBox2.Controls.Add(this.txtBCWithRetTotal);
            this.groupBox2.Controls.Add(this.txtBCFlowTotal);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.label21);
            this.groupBox2.Location = new System.Drawing.Point(18, 18);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox2.Size = new System.Drawing.Size(921, 154);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Number of Boundary Groups";
            // 
            // txtSouthTotal
            // 
            this.txtSouthTotal.Location = new System.Drawing.Point(633, 106);
            this.txtSouthTotal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtSouthTotal.Name = "txtSouthTotal";
            this.txtSouthTotal.ReadOnly = true;
            this.txtSouthTotal.Size = new System.Drawing.Size(44, 26);
            this.txtSouthTotal.TabIndex = 16;
            // 
            // btnBatchDefine
            // 
            this.btnBatchDefine.Location = new System.Drawing.Point(782, 66);
            this.btnBatchDefine.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnBatchDefine.Name = "btnBatchDefine";
            this.btnBatchDefine.Size = new System.Drawing.Size(122, 35);
            this.btnBatchDefine.TabIndex = 17;
            this.btnBatchDefine.Text = "&Batch Define";
            this.btnBatchDefine.UseVisualStyleBackColor = true;
            this.btnBatchDefine.Click += new System.EventHandler(this.btnBatchDefine_Click);
            // 
            // txtEastTotal
            // 
            this.txtEastTotal.Location = new System.Drawing.Point(712, 69);
            this.txtEastTotal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtEastTotal.Name = "txtEastTotal";
            this.txtEastTotal.ReadOnly = true;
            this.txtEastTotal.Size = new System.Drawing.Size(44, 26);
            this.txtEastTotal.TabIndex = 14;
            // 
            // txtWestTotal
            // 
            this.txtWestTotal.Location = new System.Drawing.Point(556, 69);
            this.txtWestTotal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtWestTotal.Name = "txtWestTotal";
            this.txtWestTotal.ReadOnly = true;
            this.txtWestTotal.Size = new System.Drawing.Size(44, 26);
            this.txtWestTotal.TabIndex = 12;
            // 
            // txtNorthTotal
            // 
            this.txtNorthTotal.Location = new System.Drawing.Point(633, 25);
            this.txtNorthTotal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtNorthTotal.Name = "txtNorthTotal";
            this.txtNorthTotal.ReadOnly = true;
            this.txtNorthTotal.Size = new System.Drawing.Size(44, 26);
            this.txtNorthTotal.TabIndex = 10;
            // 
            // txtBCJetPlume
            // 
            this.txtBCJetPlume.Location = new System.Drawing.Point(282, 77);
            this.txtBCJetPlume.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtBCJetPlume.Name = "txtBCJetPlume";
            this.txtBCJetPlume.ReadOnly = true;
            this.txtBCJetPlume.Size = new System.Drawing.Size(60, 26);
            this.txtBCJetPlume.TabIndex = 8;
            // 
            // txtBCStructureTotal
            // 
            this.txtBCStructureTotal.Location = new System.Drawing.Point(282, 29);
            this.txtBCStructureTotal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtBCStructureTotal.Name = "txtBCStructureTotal";
            this.txtBCStructureTotal.ReadOnly = true;
            this.txtBCStructureTotal.Size = new System.Drawing.Size(60, 26);
            this.txtBCStructureTotal.TabIndex = 4;
            // 
            // txtBCWithRetTotal
            // 
            this.txtBCWithRetTotal.Location = new System.Drawing.Point(112, 77);
            this.txtBCWithRetTotal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtBCWithRetTotal.Name = "txtBCWithRetTotal";
            this.txtBCWithRetTotal.ReadOnly = true;
            this.txtBCWithRetTotal.Size = new System.Drawing.Size(60, 26);
            this.txtBCWithRetTotal.TabIndex = 6;
            // 
            // txtBCFlowTotal
            // 
            this.txtBCFlowTotal.Location = new System.Drawing.Point(112, 29);
            this.txtBCFlowTotal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtBCFlowTotal.Name = "txtBCFlowTotal";
            this.txtBCFlowTotal.ReadOnly = true;
            this.txtBCFlowTotal.Size = new System.Drawing.Size(60, 26);
            this.txtBCFlowTotal.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(201, 32);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = "Structure:";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(194, 80);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(83, 20);
            this.label15.TabIndex = 7;
            this.label15.Text = "Jet/Plume:";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(30, 80);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(75, 20);
            this.label16.TabIndex = 5;
            this.label16.Text = "With/Ret:";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(578, 111);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(56, 20);
            this.label17.TabIndex = 15;
            this.label17.Text = "South:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(663, 72);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(46, 20);
            this.label18.TabIndex = 13;
            this.label18.Text = "East:";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(504, 72);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(50, 20);
            this.label19.TabIndex = 11;
            this.label19.Text = "West:";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(579, 29);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(52, 20);
            this.label20.TabIndex = 9;
            this.label20.Text = "North:";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(63, 32);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(46, 20);
            this.label21.TabIndex = 1;
            this.label21.Text = "Flow:";
            // 
            // lbxBcGroups
            // 
            this.lbxBcGroups.FormattingEnabled = true;
            this.lbxBcGroups.ItemHeight = 20;
            this.lbxBcGroups.Location = new System.Drawing.Point(18, 191);
            this.lbxBcGroups.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lbxBcGroups.Name = "lbxBcGroups";
            this.lbxBcGroups.Size = new System.Drawing.Size(240, 324);
            this.lbxBcGroups.TabIndex = 18;
            this.lbxBcGroups.SelectedIndexChanged += new System.EventHandler(this.lbxBcGroups_SelectedIndexChanged);
            this.lbxBcGroups.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbxBcGroups_MouseDoubleClick);
            this.lbxBcGroups.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbxBcGroups_MouseDown);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(808, 586);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 35);
            this.btnCancel.TabIndex = 49;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(658, 586);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(117, 35);
            this.btnOK.TabIndex = 48;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkSortBCGroupID
            // 
            this.chkSortBCGroupID.AutoSize = true;
            this.chkSortBCGroupID.Location = new System.Drawing.Point(18, 529);
            this.chkSortBCGroupID.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkSortBCGroupID.Name = "chkSortBCGroupID";
            this.chkSortBCGroupID.Size = new System.Drawing.Size(249, 24);
            this.chkSortBCGroupID.TabIndex = 45;
            this.chkSortBCGroupID.Text = "Sort Boundary Condition by ID";
            this.chkSortBCGroupID.UseVisualStyleBackColor = true;
            this.chkSortBCGroupID.CheckedChanged += new System.EventHandler(this.chkSortBCGroupID_CheckedChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu_Edit,
            this.mnu_New,
            this.mnu_Del,
            this.mnu_DelFlowWRPressure,
            this.mnu_DelAllSeries,
            this.menu_SetUniformLayerFlows,
            this.mnu_View,
            this.mnu_ViewTSS});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(504, 260);
            // 
            // mnu_Edit
            // 
            this.mnu_Edit.Name = "mnu_Edit";
            this.mnu_Edit.Size = new System.Drawing.Size(503, 32);
            this.mnu_Edit.Text = "Edit";
            this.mnu_Edit.Click += new System.EventHandler(this.mnu_Edit1_Click);
            // 
            // mnu_New
            // 
            this.mnu_New.Name = "mnu_New";
            this.mnu_New.Size = new System.Drawing.Size(503, 32);
            this.mnu_New.Text = "New";
            this.mnu_New.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // mnu_Del
            // 
            this.mnu_Del.Name = "mnu_Del";
            this.mnu_Del.Size = new System.Drawing.Size(503, 32);
            this.mnu_Del.Text = "Delete";
            this.mnu_Del.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
            // 
            // mnu_DelFlowWRPressure
            // 
            this.mnu_DelFlowWRPressure.Name = "mnu_DelFlowWRPressure";
            this.mnu_DelFlowWRPressure.Size = new System.Drawing.Size(503, 32);
            this.mnu_DelFlowWRPressure.Text = "Delete BC Groups and their flows/pressure/WR series";
            this.mnu_DelFlowWRPressure.Click += new System.EventHandler(this.mnu_DelFlowWRPressure_Click);
            // 
            // mnu_DelAllSeries
            // 
            this.mnu_DelAllSeries.Name = "mnu_DelAllSeries";
            this.mnu_DelAllSeries.Size = new System.Drawing.Size(503, 32);
            this.mnu_DelAllSeries.Text = "Delete BC Groups and ALL their associated series";
            this.mnu_DelAllSeries.Click += new System.EventHandler(this.mnu_DelAllSeries_Click);
            // 
            // menu_SetUniformLayerFlows
            // 
            this.menu_SetUniformLayerFlows.Name = "menu_SetUniformLayerFlows";
            this.menu_SetUniformLayerFlows.Size = new System.Drawing.Size(503, 32);
            this.menu_SetUniformLayerFlows.Text = "Set Uniform Layer Flows";
            this.menu_SetUniformLayerFlows.Click += new System.EventHandler(this.menu_SetUniformLayerFlows_Click);
            // 
            // mnu_View
            // 
            this.mnu_View.Name = "mnu_View";
            this.mnu_View.Size = new System.Drawing.Size(503, 32);
            this.mnu_View.Text = "View Group";
            this.mnu_View.Click += new System.EventHandler(this.mnu_View_Click);
            // 
            // mnu_ViewTSS
            // 
            this.mnu_ViewTSS.Name = "mnu_ViewTSS";
            this.mnu_ViewTSS.Size = new System.Drawing.Size(503, 32);
            this.mnu_ViewTSS.Text = "View Group TSS";
            this.mnu_ViewTSS.Click += new System.EventHandler(this.mnu_ViewTSS_Click);
            // 
            // frmBcGroup
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(963, 648);
            this.Controls.Add(this.chkSortBCGroupID);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lbxBcGroups);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.txtEdge);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label14);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBcGroup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Boundary Condition Definitions/Groups";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
