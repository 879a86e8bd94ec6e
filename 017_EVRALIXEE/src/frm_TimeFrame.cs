/*
 * Lets the user pick boundary groups and wind or atmospheric stations from a tree, turn each into
 * a timing frame on a parent plot form, and edit each frame's times, scale, ATM parameter and
 * visibility in a grid. The constructor copies the model's lists into fields, builds tree nodes
 * whose tags encode a category and a list index, and fills one grid row per frame, keeping the
 * frame in the row's Tag. Add decodes the selected tags into new frames appended to the caller's
 * list. Remove asks the parent form to drop frames and deletes them from the list. OK rebuilds the
 * list from the grid rows and their edits, while Cancel restores the list's original entries. The
 * list belongs to the caller and is changed in place, so row index and list index must match
 * between rebinds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Controls;
using EVRALIX.EFDC;
namespace EVRALIX.EE
{
    public class frm_TimeFrame : frmBase
    {
        /// <summary>
        /// Parent plot form: new frames are parented to it and centred in its client area, Remove
        /// calls back into it, and OK checks frame positions against its client size.
        /// </summary>
        protected Form m_parent;
        protected Model m_model;
        /// <summary>
        /// The caller's own list. Add and Remove change it at once, OK clears it and refills it
        /// from the grid, and Cancel refills it from m_originalFrames.
        /// </summary>
        protected List<TimeFrame> m_frames;
        /// <summary>
        /// Snapshot of the list's entries taken in the constructor. It copies references, so Cancel
        /// restores which frames are listed but not property changes the grid handlers already
        /// wrote onto those frames.
        /// </summary>
        protected List<TimeFrame> m_originalFrames;
        /// <summary>
        /// Frame whose row BindGridViewFrames pre-selects, matched with Equals; may be null.
        /// </summary>
        protected TimeFrame m_selectedFrame;
        /// <summary>
        /// Like the other group and series lists below, this is either the model's own list or,
        /// with Sort by name checked, a sorted copy. Tree node tags index into whichever list was
        /// current when the tree was built, so these lists and the tree must always be rebuilt
        /// together.
        /// </summary>
        private List<EVRALIX.EFDC.BoundaryConditions.OpenBcGroup> BcGroupLevel;
        private List<EVRALIX.EFDC.BoundaryConditions.PointSourceBcGroup> BcGroupFlow;
        private List<EVRALIX.EFDC.BoundaryConditions.WithdrawalReturnBcGroup> BcGroupWR;
        private List<EVRALIX.EFDC.BoundaryConditions.JetPlumeBcGroup> BcGroupJet;
        private List<EVRALIX.EFDC.BoundaryConditions.StructureBcGroup> BcGroupStruct;
        private List<EVRALIX.EFDC.BoundaryConditions.AtmosphericDataSeries> atmSeries;
        private List<EVRALIX.EFDC.BoundaryConditions.WindDataSeries> windSeries;
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox1;
        private Button btnAdd;
        private Button btnRemove;

        private Button btnOK;
        private Button btnCancel;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;

        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        EVRALIX.Controls.GridViewCheckBoxColumn gridViewCheckBoxColumn1;
        private MultiSelectTreeview trvSources;
        private CheckBox chkSortByName;

        private Panel panel1;
        private Panel panel2;
        private GroupBox groupBox3;
        private DataGridView dgvFrames;

        /// <summary>
        /// Grid columns in the order AddRange adds them, which fixes the cell indices the handlers
        /// use: 0 ID, 1 Group, 2 Begin, 3 End, 4 Scale, 5 ATM parameter, 6 Show, 7 Model Time.
        /// </summary>
        private DataGridViewTextBoxColumn ColID;
        private DataGridViewTextBoxColumn ColGroup;
        private DataGridViewTextBoxColumn ColBegin;
        private DataGridViewTextBoxColumn ColEnd;
        private DataGridViewTextBoxColumn ColScale;

        /// <summary>
        /// Combo column whose items BindGridViewFrames builds from AtmParameters.Names, each item's
        /// value being its index.
        /// </summary>
        private DataGridViewComboBoxColumn colATPOpt;
        /// <summary>
        /// Show column; a check box overlaid on its header in frm_TimeFrame_Load sets every row at
        /// once.
        /// </summary>
        private DataGridViewCheckBoxColumn ColShow;
        /// <summary>
        /// Checking this column copies the model run's start and end times into the row's Begin and
        /// End cells.
        /// </summary>
        private DataGridViewCheckBoxColumn ColUseModelTime;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;

        public event DataGridViewColumnEventHandler ColumnWidthChanged;
        /// <summary>
        /// The calls must come in this order: AssignData fills the lists that
        /// BindTreeViewDataSource reads, and the grid binding needs m_frames and m_selectedFrame
        /// stored first. selectedFrame only chooses which row starts selected.
        /// </summary>
        public frm_TimeFrame(System.Windows.Forms.Form parent, Model model, List<TimeFrame> frames, TimeFrame selectedFrame = null)
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            m_parent = parent;
            m_model = model;
            m_frames = frames;
            m_originalFrames = new List<TimeFrame>(frames);
            m_selectedFrame = selectedFrame;

            AssignData();
            BindTreeViewDataSource();
            BindGridViewFrames();
        }
        /// <summary>
        /// Check box drawn over the Show column header. Clicking it sets every Show cell, and
        /// CellContentClick leaves it checked only while every Show cell is checked.
        /// </summary>
        CheckBox headerCheckBox = new CheckBox();

        /// <summary>
        /// With Sort by name off, the fields point at the model's own lists rather than copies.
        /// With it on, each is a new list ordered by Name; OrderBy keeps entries with equal names
        /// in their original order.
        /// </summary>
        private void AssignData()
        {
            BcGroupLevel = chkSortByName.Checked ?
                    m_model.BoundaryConditionRepository.BcGroupLevel.OrderBy(BC => BC.Name).ToList()
                    : m_model.BoundaryConditionRepository.BcGroupLevel;

            BcGroupFlow = chkSortByName.Checked ?
                   m_model.BoundaryConditionRepository.BcGroupPointSource.OrderBy(BC => BC.Name).ToList() :
                   m_model.BoundaryConditionRepository.BcGroupPointSource;
            BcGroupWR = chkSortByName.Checked ? m_model.BoundaryConditionRepository.BcGroupWR.OrderBy(BC => BC.Name).ToList() :
                 m_model.BoundaryConditionRepository.BcGroupWR;
            BcGroupJet = chkSortByName.Checked ? m_model.BoundaryConditionRepository.BcGroupJet.OrderBy(BC => BC.Name).ToList() :
                m_model.BoundaryConditionRepository.BcGroupJet;
            BcGroupStruct = chkSortByName.Checked ? m_model.BoundaryConditionRepository.BcGroupStruct.OrderBy(BC => BC.Name).ToList() :
                m_model.BoundaryConditionRepository.BcGroupStruct;
            atmSeries = chkSortByName.Checked ? m_model.AtmModule.ASER.OrderBy(series => series.Name).ToList() : m_model.AtmModule.ASER;
            windSeries = chkSortByName.Checked ? m_model.WindModule.WSER.OrderBy(series => series.Name).ToList() : m_model.WindModule.WSER;

        }
        /// <summary>
        /// Builds one root node per category with tag category*1000, and one child per entry with
        /// tag category*1000 + index + 1. For example, the third flow group (index 2) gets 2000 + 2
        /// + 1 = 2003, which btnAdd_Click decodes back to category 2, index 2. Boundary categories
        /// appear only when they have entries, while the wind and ATM roots appear whenever their
        /// module is enabled, even with no stations.
        /// </summary>
        public void BindTreeViewDataSource()
        {
            // Clearing first stops a rebuild after sorting from appending a second copy of every
            // category.
            trvSources.Nodes.Clear();
            if (m_model == null)
                return;

            EVRALIX.EFDC.BoundaryConditions.BoundaryGroupBase groupBase;
            TreeNode node, groupNode;
            int index, value;
            if (BcGroupLevel.Count > 0)
            {
                // Root tags are exact multiples of 1000, so they decode to index -1 and
                // btnAdd_Click skips them. Child tags stay inside their category's thousand only
                // while the category has at most 999 entries.
                value = 1000;
                node = new TreeNode("Open Boundary Groups");
                node.Tag = value;

                for (index = 0; index < BcGroupLevel.Count; index++)
                {
                    groupBase = BcGroupLevel[index];
                    groupNode = new TreeNode(groupBase.Name);
                    groupNode.Tag = value + index + 1;
                    node.Nodes.Add(groupNode);
                }
                trvSources.Nodes.Add(node);
            }
            if (BcGroupFlow.Count > 0)
            {
                value = 2000;
                node = new TreeNode("Flow Boundary Groups");
                node.Tag = value;

                for (index = 0; index < BcGroupFlow.Count; index++)
                {
                    groupBase = BcGroupFlow[index];
                    groupNode = new TreeNode(groupBase.Name);
                    groupNode.Tag = value + index + 1;
                    node.Nodes.Add(groupNode);
                }
                trvSources.Nodes.Add(node);
            }
            if (BcGroupWR.Count > 0)
            {
                value = 3000;
                node = new TreeNode("Withdrawal/Return Boundary Groups");
                node.Tag = value;

                for (index = 0; index < BcGroupWR.Count; index++)
                {
                    groupBase = BcGroupWR[index];
                    groupNode = new TreeNode(groupBase.Name);
                    groupNode.Tag = value + index + 1;
                    node.Nodes.Add(groupNode);
                }
                trvSources.Nodes.Add(node);
            }

            if (BcGroupJet.Count > 0)
            {
                value = 4000;
                node = new TreeNode("Jet/Plume Boundary Groups");
                node.Tag = value;

                for (index = 0; index < BcGroupJet.Count; index++)
                {
                    groupBase = BcGroupJet[index];
                    groupNode = new TreeNode(groupBase.Name);
                    groupNode.Tag = value + index + 1;
                    node.Nodes.Add(groupNode);
                }
                trvSources.Nodes.Add(node);
            }

            if (BcGroupStruct.Count > 0)
            {
                value = 5000;
                node = new TreeNode("Hydraulic Structure Boundary Groups");
                node.Tag = value;

                for (index = 0; index < BcGroupStruct.Count; index++)
                {
                    groupBase = BcGroupStruct[index];
                    groupNode = new TreeNode(groupBase.Name);
                    groupNode.Tag = value + index + 1;
                    node.Nodes.Add(groupNode);
                }
                trvSources.Nodes.Add(node);
            }

            if (m_model.WindModule.Enabled)
            {
                value = 6000;
                node = new TreeNode("Wind Stations");
                node.Tag = value;

                for (index = 0; index < windSeries.Count; index++)
                {
                    groupNode = new TreeNode(windSeries[index].Name);
                    groupNode.Tag = value + index + 1;
                    node.Nodes.Add(groupNode);
                }
                trvSources.Nodes.Add(node);
            }

            if (m_model.AtmModule.Enabled)
            {
                value = 7000;
                node = new TreeNode("ATM Stations");
                node.Tag = value;

                for (index = 0; index < atmSeries.Count; index++)
                {
                    groupNode = new TreeNode(atmSeries[index].Name);
                    groupNode.Tag = value + index + 1;
                    node.Nodes.Add(groupNode);
                }
                trvSources.Nodes.Add(node);
            }
        }
        /// <summary>
        /// Rebuilds every row from m_frames so that row i holds frame i in its Tag. OK, Remove and
        /// the cell handlers rely on that index match. The method returns early when there is no
        /// list.
        /// </summary>
        public void BindGridViewFrames()
        {
            if (m_frames == null)
                return;

            // Setting RowCount adds or drops rows to match the list, and each existing row is then
            // overwritten cell by cell.
            this.dgvFrames.RowCount = m_frames.Count;
            dgvFrames.ClearSelection();

            // Each item's value is its position in AtmParameters.Names, so a frame's ATM index
            // selects the matching name.
            List<ComboboxItem> items = new List<ComboboxItem>();
            for (int i = 0; i < EVRALIX.Controls.AtmParameters.Names.Length; i++)
                items.Add(new ComboboxItem(EVRALIX.Controls.AtmParameters.Names[i], i));
            this.colATPOpt.DataSource = items;
            this.colATPOpt.HeaderText = "ATM Parameter";
            this.colATPOpt.ValueMember = "Value";
            this.colATPOpt.DisplayMember = "Text";

            // Row headers show 1-based numbers. The width is the measured width of "10" plus 20
            // when that measure exceeds 30, else 45; for example, a measured 34 gives 54.
            SizeF size = TextRenderer.MeasureText("10", dgvFrames.Font);
            this.dgvFrames.RowHeadersWidth = size.Width > 30 ? (int)size.Width + 20 : 45;
            for (int i = 0; i < m_frames.Count; i++)
            {
                TimeFrame item = m_frames[i];
                DataGridViewRow row = dgvFrames.Rows[i];
                row.Tag = item;

                row.HeaderCell.Value = string.Format("{0}", i + 1);
                // Cell 0 shows the frame's ID, which OK copies back onto the frame.
                row.Cells[0].Value = item.ID;

                // Equals is called on the selected frame, so a null selection is skipped before
                // the call.
                if (m_selectedFrame != null && m_selectedFrame.Equals(item))
                {
                    row.Selected = true;
                }

                // EQC, OA and OCEAN frames take the Group name from a boundary group or a data
                // series, and WIND frames take it from their wind series. Any other type leaves
                // the Group cell empty.
                switch (item.Type)
                {
                    case FrameType.EQC:
                    case FrameType.OA:
                    case FrameType.OCEAN:
                        // Sources that are not boundary groups are cast to DataSeries; a null
                        // source casts to null and leaves the cell empty.
                        if (item.Source is EVRALIX.EFDC.BoundaryConditions.BoundaryGroupBase)
                        {
                            EVRALIX.EFDC.BoundaryConditions.BoundaryGroupBase heatGroupBase = (EVRALIX.EFDC.BoundaryConditions.BoundaryGroupBase)item.Source;

                            row.Cells["ColGroup"].Value = heatGroupBase.Name;
                        }
                        else
                        {
                            EVRALIX.EFDC.BoundaryConditions.DataSeries series = (EVRALIX.EFDC.BoundaryConditions.DataSeries)item.Source;
                            if (series != null)
                            {
                                row.Cells["ColGroup"].Value = series.Name;
                            }
                        }
                        break;
                    case FrameType.WIND:
                        EVRALIX.EFDC.BoundaryConditions.WindDataSeries windSeries = (EVRALIX.EFDC.BoundaryConditions.WindDataSeries)item.Source;
                        if (windSeries != null)
                        {
                            row.Cells["ColGroup"].Value = ((EVRALIX.EFDC.BoundaryConditions.DataSeries)windSeries).Name;
                        }
                        break;
                }

                row.Cells["ColBegin"].Value = item.Begin;
                row.Cells["ColEnd"].Value = item.End;
                row.Cells["ColScale"].Value = item.TScale;
                // The ATM parameter can be edited only for frames fed by an atmospheric series.
                // Other rows get a read-only cell and no value.
                if (item.Source is EVRALIX.EFDC.BoundaryConditions.AtmosphericDataSeries)
                {
                    row.Cells["colATPOpt"].Value = item.ATM;
                    row.Cells["colATPOpt"].ReadOnly = false;
                }
                else
                {
                    row.Cells["colATPOpt"].ReadOnly = true;
                }
                row.Cells["ColShow"].Value = item.Visible;
            }
        }

        /// <summary>
        /// For each selected tree node, tag / 1000 picks the category and tag % 1000 - 1 picks the
        /// index into that category's list; tag 3002 gives the withdrawal/return group at index 1.
        /// Each new frame is flagged as newly created and given ATM -1; its category case then sets
        /// the name, type, time scale, source and data. After the loop the grid is rebuilt and the
        /// tree selection cleared.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (TreeNode s in trvSources.SelectedNodes)
                {
                    int tag = Convert.ToInt32(s.Tag);
                    int j = tag % 1000 - 1;
                    if (j == -1)
                        continue;

                    TimeFrame frame = new EVRALIX.Controls.TimeFrame(m_model, 0);
                    // Integer halves of the parent's client size put the frame's top-left corner
                    // at the centre; a client 801 wide gives Left 400.
                    frame.Left = m_parent.ClientSize.Width / 2;
                    frame.Top = m_parent.ClientSize.Height / 2;
                    frame.Parent = m_parent;
                    frame.Anchor = AnchorStyles.None;
                    frame.IsNewlyCreated = true;

                    // Default for every category; only the ATM station case replaces it, with 0.
                    frame.ATM = -1;

                    int type = tag / 1000;
                    switch (type)
                    {
                        case 1:
                            EVRALIX.EFDC.BoundaryConditions.OpenBcGroup groupLevel = BcGroupLevel[j];
                            frame.ID = groupLevel.Name;
                            frame.Name = groupLevel.Name;
                            frame.Type = FrameType.OCEAN;
                            frame.TScale = 5;
                            frame.Source = groupLevel;

                            // link primary for level/wave only
                            if (groupLevel.PrimaryId > 0 && m_model.PSER != null &&
                                groupLevel.PrimaryId <= m_model.PSER.Count && m_model.PSER.Count > 0)
                            {
                                // PrimaryId is 1-based, so an id of 1 reads PSER[0]. An id of 0, a
                                // null PSER or an id beyond its count falls through to
                                // AssignData(null).
                                frame.AssignData(m_model.PSER[groupLevel.PrimaryId - 1]);
                            }
                            else frame.AssignData(null);
                            break;
                        case 2:
                            EVRALIX.EFDC.BoundaryConditions.PointSourceBcGroup flowGroup = BcGroupFlow[j];
                            frame.ID = flowGroup.Name;
                            frame.Name = flowGroup.Name;
                            frame.Type = FrameType.EQC;
                            frame.TScale = 5;
                            frame.Source = flowGroup;
                            // Flow frames get a fixed 120-pixel size here, as ATM frames do below
                            // (wind frames get 121); the other categories leave the size as
                            // constructed.
                            frame.Width = 120;
                            frame.Height = 120;

                            if (flowGroup.PrimaryId > 0 && m_model.QSER != null &&
                                flowGroup.PrimaryId <= m_model.QSER.Count && m_model.QSER.Count > 0)
                            {
                                frame.AssignData(m_model.QSER[flowGroup.PrimaryId - 1]);
                            }
                            else frame.AssignData(null);
                            break;
                        case 3:
                            EVRALIX.EFDC.BoundaryConditions.WithdrawalReturnBcGroup wrGroup = BcGroupWR[j];
                            frame.ID = wrGroup.Name;
                            frame.Name = wrGroup.Name;
                            frame.Type = FrameType.EQC;
                            frame.TScale = 5;
                            frame.Source = wrGroup;

                            if (wrGroup.PrimaryId > 0 && wrGroup.PrimaryId <= m_model.QWRSR.Count && m_model.QWRSR.Count > 0)
                            {
                                frame.AssignData(m_model.QWRSR[wrGroup.PrimaryId - 1]);
                            }
                            else frame.AssignData(null);
                            break;
                        case 4:
                            EVRALIX.EFDC.BoundaryConditions.JetPlumeBcGroup jetGroup = BcGroupJet[j];
                            frame.ID = jetGroup.Name;
                            frame.Name = jetGroup.Name;
                            frame.Type = FrameType.EQC;
                            frame.TScale = 5;
                            frame.Source = jetGroup;
                            // A jet/plume group prefers its withdrawal/return series, chosen by
                            // SecondaryId. Only when that id is 0 or out of range does it fall
                            // back to the flow series by PrimaryId, and then to null data.
                            if (jetGroup.SecondaryId > 0 && jetGroup.SecondaryId <= m_model.QWRSR.Count && m_model.QWRSR.Count > 0)
                            {
                                frame.AssignData(m_model.QWRSR[jetGroup.SecondaryId - 1]);
                            }
                            else if (jetGroup.PrimaryId > 0 && jetGroup.PrimaryId <= m_model.QSER.Count && m_model.QSER.Count > 0)
                            {
                                frame.AssignData(m_model.QSER[jetGroup.PrimaryId - 1]);
                            }
                            else frame.AssignData(null);
                            break;
                        case 5:
                            EVRALIX.EFDC.BoundaryConditions.StructureBcGroup structGroup = BcGroupStruct[j];
                            frame.ID = structGroup.Name;
                            frame.Name = structGroup.Name;
                            frame.Type = FrameType.EQC;
                            frame.TScale = 5;
                            frame.Source = structGroup;

                            // Structure groups read their data from FLOWTABLE, using the same
                            // 1-based PrimaryId rule.
                            if (structGroup.PrimaryId > 0 && structGroup.PrimaryId <= m_model.FLOWTABLE.Count && m_model.FLOWTABLE.Count > 0)
                            {
                                frame.AssignData(m_model.FLOWTABLE[structGroup.PrimaryId - 1]);
                            }
                            else frame.AssignData(null);
                            break;
                        case 6:
                            // this.windSeries is the field list; the local variable shadows that
                            // name only inside this case.
                            EVRALIX.EFDC.BoundaryConditions.WindDataSeries windSeries = this.windSeries[j];
                            frame.ID = windSeries.Name;
                            frame.Name = windSeries.Name;
                            frame.Type = FrameType.WIND;
                            // Wind frames use time scale 20 and a bordered 121-pixel square, while
                            // every other category uses scale 5.
                            frame.TScale = 20;
                            frame.Source = windSeries;
                            frame.AssignData(windSeries);
                            frame.Width = 121;
                            frame.Height = 121;
                            frame.IsShowBorder = true;
                            break;
                        case 7:
                            EVRALIX.EFDC.BoundaryConditions.AtmosphericDataSeries atmSeries = this.atmSeries[j];
                            frame.ID = atmSeries.Name;
                            frame.Name = atmSeries.Name;
                            frame.Type = FrameType.OA;
                            frame.TScale = 5;
                            // Index 0 selects the first entry of AtmParameters.Names in the grid's
                            // ATM combo.
                            frame.ATM = 0;
                            frame.Source = atmSeries;
                            frame.AssignData(atmSeries);
                            frame.Width = 120;
                            frame.Height = 120;
                            frame.IsShowBorder = true;
                            break;
                    }

                    // Frames are appended in tree selection order, so they take the next row
                    // numbers after the existing frames.
                    m_frames.Add(frame);
                }
                BindGridViewFrames();
                trvSources.SelectedNodes = null;
            }
            catch (Exception ex)
            {
                // A failure is logged and swallowed. Frames appended before it stay in m_frames,
                // but on this path the grid is not rebuilt and the tree selection is not cleared.
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: Add timing frame failed! " + ex.Message);
            }
        }

        /// <summary>
        /// Each selected row's frame is first removed from the parent plot through that form's
        /// RemoveTimingFrame, chosen by the parent's form type; a parent of any other type is left
        /// alone. The frames are then deleted from m_frames by row index, and the grid is rebuilt.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            Form plot = null;
            if (m_parent is frmView2D)
                plot = (frmView2D)m_parent;
            if (m_parent is frmPlot2DVView)
                plot = (frmPlot2DVView)m_parent;
            if (m_parent is frmPlotLP)
                plot = (frmPlotLP)m_parent;
            if (m_parent is frmPlotVP)
                plot = (frmPlotVP)m_parent;

            foreach (DataGridViewRow row in dgvFrames.SelectedRows)
            {
                if (m_parent is frmView2D)
                    ((frmView2D)plot).RemoveTimingFrame(m_frames[row.Index]);
                else if (m_parent is frmPlot2DVView plot2DV)
                    plot2DV.RemoveTimingFrame(m_frames[row.Index]);
                else if (m_parent is frmPlotLP plotLP)
                    plotLP.RemoveTimingFrame(m_frames[row.Index]);
                else if (m_parent is frmPlotVP plotVP)
                    plotVP.RemoveTimingFrame(m_frames[row.Index]);
            }

            // The count test skips the removal when nothing is selected or the list is empty, and
            // the bounds test skips any row index past the list's end.
            if (this.dgvFrames.SelectedRows.Count > 0 && m_frames.Count > 0)
            {
                // Removing from the highest index down keeps the smaller indices pointing at the
                // same frames. With rows 1 and 3 selected, index 3 goes first and then index 1;
                // ascending order would remove the frame that had been at index 4 as its second
                // step.
                List<int> selectedIndices = this.dgvFrames.SelectedRows.Cast<DataGridViewRow>()
                    .Select(selectedRow => selectedRow.Index).OrderByDescending(index => index).ToList();
                foreach (int index in selectedIndices)
                {
                    if (index >= 0 && index < m_frames.Count)
                        m_frames.RemoveAt(index);
                }
            }

            BindGridViewFrames();
        }


        /// <summary>
        /// Empties m_frames and refills it from the grid rows in order, taking each frame from its
        /// row Tag and copying the row's edits onto it. Rows without a TimeFrame tag are dropped
        /// from the list.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_frames == null)
                return;

            m_frames.Clear();

            // Read once, so every frame is checked against the same parent client size.
            int parentWidth = m_parent.ClientSize.Width;
            int parentHeight = m_parent.ClientSize.Height;
            int halfWidth = parentWidth / 2;
            int halfHeight = parentHeight / 2;

            for (int j = 0; j < dgvFrames.RowCount; j++)
            {
                DataGridViewRow row = dgvFrames.Rows[j];
                if (row.Tag is TimeFrame)
                {
                    TimeFrame frame = row.Tag as TimeFrame;

                    if (row.Cells.Count > 0 && row.Cells[0].Value != null)
                        frame.ID = (string)row.Cells[0].Value;


                    if (row.Cells.Count > 4 && row.Cells[4].Value != null)
                        frame.TScale = (float)Parse.ParseFltSafe(row.Cells[4].Value.ToString(), frame.TScale, "");


                    if (row.Cells.Count > 5 && row.Cells[5].Value != null)
                        frame.ATM = Parse.ParseInt(row.Cells[5].Value.ToString(), frame.ATM, "");

                    // TScale and ATM are already on the frame when CalculateDataRange and the
                    // atmospheric AssignData run. Begin and End are assigned after these calls, so
                    // the grid's times are the last values written.
                    frame.CalculateDataRange();
                    if (frame.Source is EVRALIX.EFDC.BoundaryConditions.AtmosphericDataSeries)
                    {
                        frame.AssignData((EVRALIX.EFDC.BoundaryConditions.AtmosphericDataSeries)frame.Source);

                    }

                    if (row.Cells.Count > 2 && row.Cells[2].Value != null)
                        frame.Begin = (double)Parse.ParseDblSafe(row.Cells[2].Value.ToString(), frame.Begin, "");

                    if (row.Cells.Count > 3 && row.Cells[3].Value != null)
                        frame.End = (double)Parse.ParseDblSafe(row.Cells[3].Value.ToString(), frame.End, "");

                    if (row.Cells.Count > 6 && row.Cells[6].Value != null)
                        frame.Visible = Parse.ParseBool(row.Cells[6].EditedFormattedValue.ToString(), frame.Visible, "");

                    // && binds tighter than ||, so a frame is recentred when it is within 20
                    // pixels of both the left and top edges, or when it runs past the right or
                    // bottom edge. In an 800x600 client, a 120-wide frame at Left 700 exceeds 680
                    // and moves to (400, 300).
                    if (frame.Left < 20 && frame.Top < 20 ||
                        frame.Left > parentWidth - frame.Width ||
                        frame.Top > parentHeight - frame.Height)
                    {
                        frame.Left = halfWidth;
                        frame.Top = halfHeight;
                    }

                    m_frames.Add(frame);
                }
            }
        }

        /// <summary>
        /// Puts back the list entries captured in the constructor, so added frames drop out and
        /// removed ones return to the list. This handler does not call back into the parent plot,
        /// and edits the grid handlers already wrote onto frame objects stay.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_frames.Clear();
            m_frames.AddRange(m_originalFrames);
        }

        private void dgvFrames_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            EVRALIX.Common.Graphics.CustomDraw.DataGridViewRowID(grid, e);

        }

        /// <summary>
        /// Writes the row's Scale and ATM cells straight onto the frame at the same index; a failed
        /// TryParse writes 0. The Model Time branch runs only when the ATM cell is null. It copies
        /// either the run's start and end times or the frame's stored Begin and End into cells 2
        /// and 3.
        /// </summary>
        private void dgvFrames_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != -1)
            {
                if (dgvFrames.Rows[e.RowIndex].Cells[4].Value != null)
                {
                    float valueFloat = 0f;
                    float.TryParse(this.dgvFrames.Rows[e.RowIndex].Cells[4].Value.ToString(), out valueFloat);
                    this.m_frames[e.RowIndex].TScale = valueFloat;
                }
                if (dgvFrames.Rows[e.RowIndex].Cells[5].Value != null)
                {
                    int valueInt = 0;
                    int.TryParse(this.dgvFrames.Rows[e.RowIndex].Cells[5].Value.ToString(), out valueInt);
                    this.m_frames[e.RowIndex].ATM = valueInt;
                }
                else if (e.ColumnIndex == 7 && e.RowIndex >= 0 && dgvFrames.Rows[e.RowIndex].Cells[7].EditedFormattedValue != null)
                {
                    if (Parse.ParseBool(dgvFrames.Rows[e.RowIndex].Cells[7].EditedFormattedValue.ToString(), false, ""))
                    {
                        this.dgvFrames.Rows[e.RowIndex].Cells[2].Value = m_model.JsonInputData.RunControl.Timing.StartTime;
                        this.dgvFrames.Rows[e.RowIndex].Cells[3].Value = m_model.JsonInputData.RunControl.Timing.EndTime;
                    }
                    else
                    {
                        this.dgvFrames.Rows[e.RowIndex].Cells[2].Value = m_frames[e.RowIndex].Begin;
                        this.dgvFrames.Rows[e.RowIndex].Cells[3].Value = m_frames[e.RowIndex].End;
                    }
                }
            }
        }

        private void dgvFrames_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // During a content click the cell's Value is not yet committed, so
            // EditedFormattedValue gives the new state, which is written onto the frame at once.
            if (e.ColumnIndex == 6)
            {
                if (e.RowIndex >= 0 && dgvFrames.Rows[e.RowIndex].Cells[6].EditedFormattedValue != null)
                {
                    this.m_frames[e.RowIndex].Visible = Convert.ToBoolean(dgvFrames.Rows[e.RowIndex].Cells[6].EditedFormattedValue);
                }
            }
            else if (e.ColumnIndex == 7 && e.RowIndex >= 0 && dgvFrames.Rows[e.RowIndex].Cells[7].EditedFormattedValue != null)
            {
                // Checked Model Time fills Begin and End from the model run's timing. Unchecked
                // puts back the frame's own Begin and End, which grid edits have not changed,
                // because within this form only OK copies those cells onto the frame.
                if (Parse.ParseBool(dgvFrames.Rows[e.RowIndex].Cells[7].EditedFormattedValue.ToString(), false, ""))
                {
                    this.dgvFrames.Rows[e.RowIndex].Cells[2].Value = m_model.JsonInputData.RunControl.Timing.StartTime;
                    this.dgvFrames.Rows[e.RowIndex].Cells[3].Value = m_model.JsonInputData.RunControl.Timing.EndTime;
                }
                else
                {
                    this.dgvFrames.Rows[e.RowIndex].Cells[2].Value = m_frames[e.RowIndex].Begin;
                    this.dgvFrames.Rows[e.RowIndex].Cells[3].Value = m_frames[e.RowIndex].End;
                }
            }

            // The header check box is recomputed after each Show click. A single unchecked, empty
            // or unparseable Show cell leaves it unchecked; for example, three rows with one
            // cleared give false.
            if (e.RowIndex >= 0 && e.ColumnIndex == 6)
            {
                bool everythingIsChecked = true;

                foreach (DataGridViewRow row in dgvFrames.Rows)
                {
                    if (row.Cells["ColShow"].EditedFormattedValue != null && !string.IsNullOrEmpty(row.Cells["ColShow"].EditedFormattedValue.ToString()))
                    {
                        bool isChecked = false;
                        bool.TryParse(row.Cells["ColShow"].EditedFormattedValue.ToString(), out isChecked);

                        if (!isChecked)
                        {
                            everythingIsChecked = false;
                            break;
                        }
                    }
                    else
                    {
                        // missing value
                        everythingIsChecked = false;
                        break;
                    }
                }
                headerCheckBox.Checked = everythingIsChecked;
            }
        }

        /// <summary>
        /// Hooks the combo box the grid shows for editing, so a selection made in it can reach cell
        /// 5.
        /// </summary>
        private void dgvFrames_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is ComboBox)
            {
                ComboBox combobox = (ComboBox)e.Control;
                combobox.SelectedIndexChanged += new EventHandler(combobox_onSelectedIndexChanged);
            }
        }

        /// <summary>
        /// Only a focused combo writes back, which ignores index changes made while it lacks focus.
        /// The selected index is stored directly as the cell value; this matches the item values
        /// because each item's value equals its index. The row is taken from the first selected
        /// cell.
        /// </summary>
        private void combobox_onSelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox combobox = (ComboBox)sender;
            int row = dgvFrames.SelectedCells[0].RowIndex;
            if (combobox.Focused)
            {
                dgvFrames.Rows[row].Cells[5].Value = combobox.SelectedIndex;
            }
        }

        /// <summary>
        /// Key handling goes to the shared grid helper with no backing DataTable.
        /// </summary>
        private void dgvFrames_KeyDown(object sender, KeyEventArgs e)
        {
            EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvFrames, (DataTable)null);
        }

        private void frm_TimeFrame_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        /// <summary>
        /// Setting Handled stops the help request from being passed on to parent controls once help
        /// is shown.
        /// </summary>
        private void frm_TimeFrame_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Rebuilds the lists, the tree and the grid together, because the tree tags index into the
        /// lists AssignData just replaced. The grid rows keep their frame order.
        /// </summary>
        private void chkSortByName_CheckedChanged(object sender, EventArgs e)
        {
            AssignData();
            BindTreeViewDataSource();
            BindGridViewFrames();
        }
        /// <summary>
        /// EndEdit first commits any Show cell still being edited, so it does not keep its pending
        /// value after the loop. Only the cell values change here; frame.Visible follows when OK
        /// reads column 6.
        /// </summary>
        private void HeaderCheckBox_Clicked(Object sender, EventArgs e)
        {
            dgvFrames.EndEdit();
            foreach (DataGridViewRow row in dgvFrames.Rows)
            {
                (row.Cells["ColShow"] as DataGridViewCheckBoxCell).Value = headerCheckBox.Checked;
            }
        }

        private void dgvFrames_CellClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Sizes the columns from measured header text when the form loads, then places the header
        /// check box over the Show header. Wherever a measured text height is 16 pixels or less, 18
        /// is used instead.
        /// </summary>
        private void frm_TimeFrame_Load(object sender, EventArgs e)
        {

            int size = 4;
            // Where a column's inherited style holds no font (Mono), the header text is measured in the grid's font.
            foreach (DataGridViewColumn column in dgvFrames.Columns)
            {
                if (column.Name == "ColShow")
                {
                    SizeF text = TextRenderer.MeasureText(
            "Show",
            column.HeaderCell.Style.Font ?? column.InheritedStyle.Font ?? dgvFrames.Font
            );
                    // Measuring "Show" at 40 by 20 gives size 20 and width 40 + 20 + 20 = 80,
                    // leaving room for the text and a 20-pixel check box.
                    size = (text.Height > 16 ? (int)text.Height : 18);
                    column.Width = (int)text.Width + size + size ;

                    column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

                    this.headerCheckBox.Size = new Size(size, size);
                    this.headerCheckBox.BackColor = Color.Transparent;

                }
                else
                {
                    column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    if (column.Name == "ColBegin")
                    {
                        SizeF text = TextRenderer.MeasureText(
                "Time Begin",
                column.HeaderCell.Style.Font ?? column.InheritedStyle.Font ?? dgvFrames.Font
                );
                        // Each time column takes its measured width plus half the text height,
                        // with a floor of 90 pixels. ColEnd measures the same "Time Begin" text,
                        // so both time columns get the same width.
                        size = (text.Height > 16 ? (int)text.Height : 18) / 2;
                        column.Width = text.Width > 90 ? (int)text.Width + size : 90;
                    }
                    else if (column.Name == "ColEnd")
                    {
                        SizeF text = TextRenderer.MeasureText(
            "Time Begin",
            column.HeaderCell.Style.Font ?? column.InheritedStyle.Font ?? dgvFrames.Font
            );
                        size = (text.Height > 16 ? (int)text.Height : 18) / 2;
                        column.Width = text.Width > 90 ? (int)text.Width + size : 90;
                    }
                    else if (column.Name == "ColScale")
                    {
                        SizeF text = TextRenderer.MeasureText(
            "Timing",
            column.HeaderCell.Style.Font ?? column.InheritedStyle.Font ?? dgvFrames.Font
            );
                        size = (text.Height > 16 ? (int)text.Height : 18) / 2;
                        // Floor of 50 pixels; the ATM column below uses the same rule with a floor
                        // of 110.
                        column.Width = text.Width > 50 ? (int)text.Width + size : 50;
                    }
                    else if (column.Name == "colATPOpt")
                    {
                        SizeF text = TextRenderer.MeasureText(
                        "ATM Parameters",
                        column.HeaderCell.Style.Font ?? column.InheritedStyle.Font ?? dgvFrames.Font
                        );
                        size = (text.Height > 16 ? (int)text.Height : 18) / 2;
                        column.Width = text.Width > 110 ? (int)text.Width + size : 110;
                    }
                    else if (column.Name == "ColUseModelTime")
                    {
                        SizeF text = TextRenderer.MeasureText(
                        "Model Time",
                        column.HeaderCell.Style.Font ?? column.InheritedStyle.Font ?? dgvFrames.Font
                        );
                        int ts = (text.Height > 16 ? (int)text.Height : 18);
                        size = ts / 2;
                        // Above 70 pixels, the width is half the text width plus one and a half
                        // text heights, so text of 100 by 20 gives 50 + 20 + 10 = 80. At or below
                        // 70 the width is 70.
                        column.Width = text.Width > 70 ? (int)text.Width/2 + ts + size : 70;
                    }
                }
            }
            // Column 6 at row -1 is the Show header cell; passing true returns only the visible
            // part of its rectangle.
            Rectangle rect = dgvFrames.GetCellDisplayRectangle(6, -1, true);
            
            // The box sits one and a half box widths left of the header's right edge and is
            // centred vertically. A header at X 500 with width 80 and height 40, holding a
            // 20-pixel box, gives (550, 10).
            this.headerCheckBox.Location = new Point(
                rect.X + rect.Width - this.headerCheckBox.Size.Width * 3 /2,
                rect.Y + rect.Height / 2 - this.headerCheckBox.Size.Height / 2);

            // The width changes made above raised their events before this subscription, so the
            // handler does not run for them and the position computed here is the starting one.
            dgvFrames.ColumnWidthChanged += new DataGridViewColumnEventHandler(dgvFrames_ColumnWidthChanged);

            ToolTip tt = new ToolTip();
            tt.SetToolTip(this.headerCheckBox, "Show/Hide All");

            this.headerCheckBox.Click += new EventHandler(HeaderCheckBox_Clicked);
            // Adding the box to the grid's own controls makes its location grid-relative, matching
            // the coordinates from GetCellDisplayRectangle.
            this.dgvFrames.Controls.Add(this.headerCheckBox);
        }


        /// <summary>
        /// Recomputes the header check box position after any column resize, because the Show
        /// header can move or change width. Invalidate repaints the grid around the moved box.
        /// </summary>
        private void dgvFrames_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            Rectangle rect = dgvFrames.GetCellDisplayRectangle(6, -1, true);

            this.headerCheckBox.Location = new Point(
                rect.X + rect.Width - this.headerCheckBox.Size.Width * 3 / 2,
                rect.Y + rect.Height / 2 - this.headerCheckBox.Size.Height / 2);
            this.dgvFrames.Invalidate();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Only the eight Col columns are added to dgvFrames. Within this method, the grid wires
        /// only CellClick and CellContentClick, and OK and Cancel carry DialogResult values. The
        /// tree's initial selection is loaded from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_TimeFrame));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            groupBox1 = new GroupBox();
            trvSources = new MultiSelectTreeview();
            btnAdd = new Button();
            btnRemove = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            chkSortByName = new CheckBox();
            panel1 = new Panel();
            panel2 = new Panel();
            groupBox3 = new GroupBox();
            dgvFrames = new DataGridView();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            dataGridViewComboBoxColumn1 = new DataGridViewComboBoxColumn();
            dataGridViewCheckBoxColumn1 = new DataGridViewCheckBoxColumn();
            dataGridViewCheckBoxColumn2 = new DataGridViewCheckBoxColumn();
            gridViewCheckBoxColumn1 = new EVRALIX.Controls.GridViewCheckBoxColumn();
            this.ColID = new DataGridViewTextBoxColumn();
            this.ColGroup = new DataGridViewTextBoxColumn();
            this.ColBegin = new DataGridViewTextBoxColumn();
            this.ColEnd = new DataGridViewTextBoxColumn();
            this.ColScale = new DataGridViewTextBoxColumn();
            this.colATPOpt = new DataGridViewComboBoxColumn();
            this.ColShow = new DataGridViewCheckBoxColumn();
            this.ColUseModelTime = new DataGridViewCheckBoxColumn();
            groupBox1.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvFrames).BeginInit();
            SuspendLayout();
            // 
            // groupBox1
            // 

            groupBox1.Controls.Add(trvSources);
            groupBox1.Location = new Point(4, 12);
            groupBox1.Margin = new Padding(4, 5, 4, 5);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(4, 5, 4, 5);
            groupBox1.Size = new Size(308, 435);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Available Boundary Groups";
            // 
            // trvSources
            // 
            trvSources.Dock = DockStyle.Fill;
            trvSources.Location = new Point(4, 24);
            trvSources.Margin = new Padding(4, 5, 4, 5);
            trvSources.Name = "trvSources";
            trvSources.SelectedNodes = (System.Collections.Generic.List<TreeNode>)resources.GetObject("trvSources.SelectedNodes");
            trvSources.Size = new Size(300, 406);
            trvSources.TabIndex = 5;
            // 
            // btnAdd
            // 
            btnAdd.Location = new Point(322, 123);
            btnAdd.Margin = new Padding(4, 5, 4, 5);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(86, 35);
            btnAdd.TabIndex = 4;
            btnAdd.Text = "Add";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += btnAdd_Click;
            // 
            // btnRemove
            // 
            btnRemove.Location = new Point(322, 206);
            btnRemove.Margin = new Padding(4, 5, 4, 5);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new Size(86, 35);
            btnRemove.TabIndex = 5;
            btnRemove.Text = "Remove";
            btnRemove.UseVisualStyleBackColor = true;
            btnRemove.Click += btnRemove_Click;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(1274, 5);
            btnOK.Margin = new Padding(4, 5, 4, 5);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(112, 35);
            btnOK.TabIndex = 98;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(1430, 5);
            btnCancel.Margin = new Padding(4, 5, 4, 5);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(112, 35);
            btnCancel.TabIndex = 99;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // chkSortByName
            // 
            chkSortByName.AutoSize = true;
            chkSortByName.Location = new Point(22, 5);
            chkSortByName.Margin = new Padding(4, 5, 4, 5);
            chkSortByName.Name = "chkSortByName";
            chkSortByName.Size = new Size(129, 24);
            chkSortByName.TabIndex = 100;
            chkSortByName.Text = "Sort by name";
            chkSortByName.UseVisualStyleBackColor = true;
            chkSortByName.CheckedChanged += chkSortByName_CheckedChanged;
            // 
            // panel1
            // 
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(chkSortByName);
            panel1.Controls.Add(btnOK);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(0, 453);
            panel1.Name = "panel1";
            panel1.Size = new Size(1566, 55);
            panel1.TabIndex = 101;
            // 
            // panel2
            // 
            panel2.Controls.Add(groupBox1);
            panel2.Controls.Add(btnRemove);
            panel2.Controls.Add(btnAdd);
            panel2.Dock = DockStyle.Left;
            panel2.Location = new Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new Size(422, 453);
            panel2.TabIndex = 1;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(dgvFrames);
            groupBox3.Dock = DockStyle.Fill;
            groupBox3.Location = new Point(422, 0);
            groupBox3.Margin = new Padding(4, 5, 4, 5);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new Padding(4, 5, 4, 5);
            groupBox3.Size = new Size(1144, 453);
            groupBox3.TabIndex = 102;
            groupBox3.TabStop = false;
            groupBox3.Text = "Show Timing Frames";
            // 
            // dgvFrames
            // 
            dgvFrames.AllowUserToAddRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dgvFrames.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvFrames.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvFrames.Columns.AddRange(new DataGridViewColumn[] { ColID, ColGroup, ColBegin, ColEnd, ColScale, colATPOpt, ColShow, ColUseModelTime });
            dgvFrames.Dock = DockStyle.Fill;
            dgvFrames.Location = new Point(4, 24);
            dgvFrames.Margin = new Padding(4, 5, 4, 5);
            dgvFrames.Name = "dgvFrames";
            dgvFrames.RowHeadersWidth = 45;
            dgvFrames.Size = new Size(1136, 424);
            dgvFrames.TabIndex = 0;
            dgvFrames.CellClick += dgvFrames_CellClick;
            dgvFrames.CellContentClick += dgvFrames_CellContentClick;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridViewTextBoxColumn1.HeaderText = "ID";
            dataGridViewTextBoxColumn1.MinimumWidth = 9;
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.Width = 40;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.HeaderText = "Group";
            dataGridViewTextBoxColumn2.MinimumWidth = 9;
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            dataGridViewTextBoxColumn2.Width = 180;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewTextBoxColumn3.FillWeight = 70F;
            dataGridViewTextBoxColumn3.HeaderText = "Scale";
            dataGridViewTextBoxColumn3.MinimumWidth = 9;
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.Width = 50;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewTextBoxColumn4.FillWeight = 70F;
            dataGridViewTextBoxColumn4.HeaderText = "Time End";
            dataGridViewTextBoxColumn4.MinimumWidth = 9;
            dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            dataGridViewTextBoxColumn4.Width = 77;
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle4;
            dataGridViewTextBoxColumn5.FillWeight = 50F;
            dataGridViewTextBoxColumn5.HeaderText = "Timming Scale";
            dataGridViewTextBoxColumn5.MinimumWidth = 9;
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.Width = 85;
            // 
            // dataGridViewComboBoxColumn1
            // 
            dataGridViewComboBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewComboBoxColumn1.HeaderText = "ATM Options";
            dataGridViewComboBoxColumn1.MinimumWidth = 9;
            dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            dataGridViewComboBoxColumn1.Width = 150;
            // 
            // dataGridViewCheckBoxColumn1
            // 
            dataGridViewCheckBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.NullValue = false;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;
            dataGridViewCheckBoxColumn1.DefaultCellStyle = dataGridViewCellStyle5;
            dataGridViewCheckBoxColumn1.HeaderText = "Show";
            dataGridViewCheckBoxColumn1.MinimumWidth = 50;
            dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            dataGridViewCheckBoxColumn1.Resizable = DataGridViewTriState.True;
            dataGridViewCheckBoxColumn1.ToolTipText = "Show";
            dataGridViewCheckBoxColumn1.Width = 50;
            // 
            // dataGridViewCheckBoxColumn2
            // 
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.NullValue = false;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            dataGridViewCheckBoxColumn2.DefaultCellStyle = dataGridViewCellStyle6;
            dataGridViewCheckBoxColumn2.FillWeight = 50F;
            dataGridViewCheckBoxColumn2.HeaderText = "Model Time";
            dataGridViewCheckBoxColumn2.MinimumWidth = 50;
            dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
            dataGridViewCheckBoxColumn2.Resizable = DataGridViewTriState.True;
            dataGridViewCheckBoxColumn2.SortMode = DataGridViewColumnSortMode.Automatic;
            dataGridViewCheckBoxColumn2.Width = 50;
            // 
            // gridViewCheckBoxColumn1
            // 
            gridViewCheckBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            gridViewCheckBoxColumn1.FlatStyle = FlatStyle.Flat;
            gridViewCheckBoxColumn1.HeaderText = "Show";
            gridViewCheckBoxColumn1.MinimumWidth = 9;
            gridViewCheckBoxColumn1.Name = "gridViewCheckBoxColumn1";
            // 
            // ColID
            // 
            this.ColID.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ColID.HeaderText = "ID";
            this.ColID.MinimumWidth = 9;
            this.ColID.Name = "ColID";
            // 
            // ColGroup
            // 
            this.ColGroup.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ColGroup.HeaderText = "Group";
            this.ColGroup.MinimumWidth = 9;
            this.ColGroup.Name = "ColGroup";
            this.ColGroup.ReadOnly = true;
            // 
            // ColBegin
            // 
            this.ColBegin.FillWeight = 70F;
            this.ColBegin.HeaderText = "Time Begin";
            this.ColBegin.MinimumWidth = 9;
            this.ColBegin.Name = "ColBegin";
            // 
            // ColEnd
            // 
            this.ColEnd.FillWeight = 70F;
            this.ColEnd.HeaderText = "Time End";
            this.ColEnd.MinimumWidth = 9;
            this.ColEnd.Name = "ColEnd";
            // 
            // ColScale
            // 
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.WrapMode = DataGridViewTriState.True;
            this.ColScale.DefaultCellStyle = dataGridViewCellStyle7;
            this.ColScale.FillWeight = 50F;
            this.ColScale.HeaderText = "Timing Scale";
            this.ColScale.MinimumWidth = 9;
            this.ColScale.Name = "ColScale";
            this.ColScale.Width = 85;
            // 
            // colATPOpt
            // 
            this.colATPOpt.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.colATPOpt.HeaderText = "ATM Options";
            this.colATPOpt.MinimumWidth = 100;
            this.colATPOpt.Name = "colATPOpt";
            this.colATPOpt.Width = 113;
            // 
            // ColShow
            // 
            this.ColShow.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle8.NullValue = false;
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.True;
            this.ColShow.DefaultCellStyle = dataGridViewCellStyle8;
            this.ColShow.HeaderText = "Show";
            this.ColShow.MinimumWidth = 50;
            this.ColShow.Name = "ColShow";
            this.ColShow.Resizable = DataGridViewTriState.True;
            this.ColShow.ToolTipText = "Show";
            this.ColShow.Width = 70;
            // 
            // ColUseModelTime
            // 
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.NullValue = false;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.ColUseModelTime.DefaultCellStyle = dataGridViewCellStyle3;
            this.ColUseModelTime.FillWeight = 50F;
            this.ColUseModelTime.HeaderText = "Model Time";
            this.ColUseModelTime.MinimumWidth = 50;
            this.ColUseModelTime.Name = "ColUseModelTime";
            this.ColUseModelTime.Resizable = DataGridViewTriState.True;
            this.ColUseModelTime.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ColUseModelTime.Width = 70;
            // 
            // frm_TimeFrame
            // 
            AutoScaleDimensions = new SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            ClientSize = new Size(1566, 508);
            Controls.Add(groupBox3);
            Controls.Add(panel2);
            Controls.Add(panel1);
            HelpButton = true;
            Margin = new Padding(9, 9, 9, 9);
            Name = "frm_TimeFrame";
            Tag = "246579951";
            Text = "Timing Frames";
            HelpButtonClicked += frm_TimeFrame_HelpButtonClicked;
            Load += frm_TimeFrame_Load;
            HelpRequested += frm_TimeFrame_HelpRequested;
            groupBox1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvFrames).EndInit();
            ResumeLayout(false);
        }
    }
}
