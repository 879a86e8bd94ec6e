/*
 * Lets the user pick a boundary condition kind, then reads an overlay file and turns each polyline
 * in it into a new boundary group of that kind on the model. The constructor fills the kind list
 * and, depending on the menu item the dialog was opened from, preselects an entry and may lock the
 * list. btnOK_Click asks for the file, gathers the active grid cells that hold any of a polyline's
 * vertices, and builds one group with one boundary cell per gathered cell. Each group is added
 * straight to the model's boundary condition repository as soon as it is built. The selected list
 * position drives both the Type property and the kind btnOK_Click makes.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public class frmBcAddBatchGroup : frmBase
    {
        /// <summary>
        /// Model whose grid is searched and whose repository receives the new groups; when it is
        /// null the OK handler returns without doing anything.
        /// </summary>
        protected Model m_model;
        protected Cell[] m_cells;
        protected BoundaryCell m_bccell;
        protected BoundaryLayer m_layer;
        protected BoundaryType m_type;

        #region COMPONENT DESIGNER VARIABLES
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private ComboBox cbxBoundaryType;
        private Label label16;
        private Button btnOK;
        private Button btnCancel;
        private Label label1;
        #endregion

        public frmBcAddBatchGroup(Model model, MainMenuItems selectedItem)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            m_model = model;
            // The list stays editable only when opened without a specific item, from Boundaries or
            // from LevelBC; for the other boundary items the kind is fixed to the entry
            // SetBoundaryType picks.
            cbxBoundaryType.Enabled = selectedItem == MainMenuItems.None || selectedItem == MainMenuItems.Boundaries || selectedItem == MainMenuItems.LevelBC;
            // The shown list holds the kinds btnOK_Click makes, at the positions it switches on
            // (0 flow, 1 structure, 2 open (the type of value 3), 3 withdrawal/return, 4 jet/plume).
            cbxBoundaryType.DataSource = new[] { BoundaryType.Flow, BoundaryType.Struct, BoundaryType.South, BoundaryType.WR, BoundaryType.JetPlume }
                .Select(t => t.GetDescription()).ToList();
            // Runs after DataSource is set because the indices it picks are positions in that
            // list.
            SetBoundaryType(selectedItem);
        }

        /// <summary>
        /// Maps the calling menu item to a list position, for example JetPlumeBC to 4, and None to
        /// 0.
        /// </summary>
        private void SetBoundaryType(MainMenuItems selectedItem)
        {
            if (selectedItem != MainMenuItems.None)
            {
                switch (selectedItem)
                {
                    case MainMenuItems.PointSourceBC:
                        cbxBoundaryType.SelectedIndex = 0;
                        break;
                    case MainMenuItems.StructureBC:
                        cbxBoundaryType.SelectedIndex = 1;
                        break;
                    case MainMenuItems.LevelBC:
                        cbxBoundaryType.SelectedIndex = 2;
                        break;
                    case MainMenuItems.WithdrawalReturnBC:
                        cbxBoundaryType.SelectedIndex = 3;
                        break;
                    case MainMenuItems.JetPlumeBC:
                        cbxBoundaryType.SelectedIndex = 4;
                        break;
                    // Any other menu item leaves the selection as it already is.
                    default:
                        break;
                }
            }
            else cbxBoundaryType.SelectedIndex = 0;
        }

        /// <summary>
        /// Chaining with None leaves the list enabled with the first entry, flow, selected.
        /// </summary>
        public frmBcAddBatchGroup(Model model, Cell[] cells, BoundaryLayer lyr, BoundaryType type)
            : this(model, MainMenuItems.None)
        {
            m_model = model;
            m_cells = cells;
            m_type = type;
            m_layer = lyr;
        }

        /// <summary>
        /// Turns the list position into an enum value one higher, for example position 2 gives
        /// value 3 and position 0 gives value 1.
        /// </summary>
        public BoundaryType Type
        {
            get
            {
                return (BoundaryType)cbxBoundaryType.SelectedIndex + 1; // it starts with 1, not 0
            }
        }

        public BoundaryCell BcCell
        {
            get { return m_bccell; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_model == null)
            {
                return;
            }

            // Recomputed for each polyline from the current group count of the chosen kind.
            int groupID = 0;
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                {
                    dlg.Title = "Open Polygon File";
                    dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                    dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
                };
                // If the file dialog is cancelled, nothing is added and the working folder is
                // kept.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    var Overlay = new OverlayLayer();
                    // Read errors land in the catch below and are shown in an error dialog.
                    Overlay.ReadFromFile(dlg.FileName, true);
                    // Only Polyline3D objects make groups; any other overlay object is skipped.
                    // Each polyline gives its own group.
                    foreach (var _item in Overlay.Objects)
                    {
                        if (_item as Polyline3D != null)
                        {
                            var cellMatch = new List<Cell>();
                            var coll = (_item as Polyline3D).ToArray();
                            // Every cell is tested against every vertex, so the work grows with
                            // cells times vertices, plus the linear duplicate check in cellMatch.
                            foreach (Cell cell in m_model.Grid.Cells)
                            {
                                foreach (Point3D point in coll)
                                {
                                    // Only the vertices are tested, so a cell the line crosses
                                    // without a vertex inside it is left out. A cell is added once
                                    // however many of the vertices it holds.
                                    if (cell.Contains(point.X, point.Y, false) && cell.IsActive && !cellMatch.Contains(cell))
                                    {
                                        cellMatch.Add(cell);
                                    }
                                }
                            }
                            // add group and cells
                            switch (cbxBoundaryType.SelectedIndex)
                            {
                                // A polyline that matched no active cell still yields a group,
                                // with no cells in it.
                                case 0: // flow
                                    // The new ID is one past the existing count, for example 3
                                    // point source groups give ID 4; because the group is added
                                    // before the next polyline, a file with two polylines yields
                                    // IDs 4 and 5.
                                    groupID = m_model.BoundaryConditionRepository.BcGroupPointSource.Count + 1;
                                    var group = new PointSourceBcGroup(m_model, groupID);
                                    group.Type = BoundaryType.PointSource;
                                    // The group name comes from the overlay object's ToString.
                                    group.Options.Name = _item.ToString();
                                    foreach (Cell cell in cellMatch)
                                    {
                                        var pt = new BcPtSrcCell(m_model);
                                        pt.Type = BoundaryType.PointSource;
                                        pt.Group = group;
                                        pt.SetCellIndices(m_model, cell.Col, cell.Row);

                                        // Each matched cell gets the full flow fraction of 1.0.
                                        pt.Options.FlowFraction = 1.0f;
                                        group.Cells.Add(pt);
                                    }
                                    m_model.BoundaryConditionRepository.BcGroupPointSource.Add(group);
                                    break;
                                case 1: // structure
                                    groupID = m_model.BoundaryConditionRepository.BcGroupStruct.Count + 1;
                                    var sgroup = new StructureBcGroup(m_model, groupID);
                                    sgroup.Type = BoundaryType.Structure;
                                    sgroup.Options.Name = _item.ToString();
                                    foreach (Cell cell in cellMatch)
                                    {
                                        var pt = new BcStructCell(m_model);
                                        pt.Type = BoundaryType.Structure;
                                        pt.Group = sgroup;
                                        // Structure cells take the matched cell as their upstream
                                        // cell only.
                                        pt.SetUpstreamCellIndices(cell.Col, cell.Row);

                                        sgroup.Cells.Add(pt);
                                    }
                                    m_model.BoundaryConditionRepository.BcGroupStruct.Add(sgroup);
                                    break;
                                case 2:
                                    groupID = m_model.BoundaryConditionRepository.BcGroupLevel.Count + 1;
                                    var ogroup = new OpenBcGroup(m_model, groupID);
                                    // SelectedIndex is 2 in this case, so ii is 3, the same value
                                    // Type returns; the group and each of its cells get that type.
                                    int ii = cbxBoundaryType.SelectedIndex + 1;
                                    ogroup.Type = (BoundaryType)ii;
                                    ogroup.Options.Name = _item.ToString();
                                    foreach (Cell cell in cellMatch)
                                    {
                                        var pt = new BcLevelCell(m_model);
                                        pt.Type = (BoundaryType)ii;
                                        pt.Group = ogroup;
                                        pt.SetCellIndices(m_model, cell.Col, cell.Row);

                                        ogroup.Cells.Add(pt);
                                    }
                                    m_model.BoundaryConditionRepository.BcGroupLevel.Add(ogroup);
                                    break;
                                case 3:
                                    groupID = m_model.BoundaryConditionRepository.BcGroupWR.Count + 1;
                                    var wrgroup = new WithdrawalReturnBcGroup(m_model, groupID);
                                    wrgroup.Type = BoundaryType.WithdrawalReturn;
                                    wrgroup.Options.Name = _item.ToString();
                                    foreach (Cell cell in cellMatch)
                                    {
                                        var pt = new BcWRPair(m_model);
                                        pt.Type = BoundaryType.WithdrawalReturn;
                                        pt.Group = wrgroup;
                                        // Each withdrawal/return pair takes the matched cell as
                                        // its upstream cell only.
                                        pt.SetUpstreamCellIndices(cell.Col, cell.Row);
                                        wrgroup.Cells.Add(pt);
                                    }
                                    m_model.BoundaryConditionRepository.BcGroupWR.Add(wrgroup);
                                    break;
                                case 4:
                                    groupID = m_model.BoundaryConditionRepository.BcGroupJet.Count + 1;
                                    var jetgroup = new JetPlumeBcGroup(m_model, groupID);
                                    jetgroup.Type = BoundaryType.JetPlume;
                                    jetgroup.Options.Name = _item.ToString();
                                    foreach (Cell cell in cellMatch)
                                    {
                                        var pt = new BcJetPlumeCell(m_model);
                                        pt.Type = BoundaryType.JetPlume;
                                        pt.Group = jetgroup;
                                        // Jet/plume cells take the matched cell as their
                                        // downstream cell.
                                        pt.SetDownstreamCellIndices(cell.Col, cell.Row);
                                        jetgroup.Cells.Add(pt);
                                    }
                                    m_model.BoundaryConditionRepository.BcGroupJet.Add(jetgroup);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // The folder of the chosen file becomes the working folder, but only when
                    // every polyline was processed without an exception.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (Exception ex)
            {
                // Groups added for polylines before the failing point stay in the repository,
                // since nothing added earlier is removed here.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when called from Dispose, not from the
            // finalizer, then lets the base form clean up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls; btnOK closes the dialog with an OK result after its click handler
        /// runs, and Enter triggers it as the accept button.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbxBoundaryType = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbxBoundaryType
            // 
            this.cbxBoundaryType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBoundaryType.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.cbxBoundaryType.FormattingEnabled = true;
            this.cbxBoundaryType.Items.AddRange(new object[] {
            "1: Flow",
            "2: Hydraulic Structure/Rating Curves",
            "3: South Open Boundary",
            "4: East Open Boundary",
            "5: North Open Boundary",
            "6: West Open Boundary",
            "7: Withdrawal/Return",
            "8: Jet/Plume"});
            this.cbxBoundaryType.Location = new System.Drawing.Point(276, 14);
            this.cbxBoundaryType.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbxBoundaryType.Name = "cbxBoundaryType";
            this.cbxBoundaryType.Size = new System.Drawing.Size(295, 27);
            this.cbxBoundaryType.TabIndex = 4;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(2, 15);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(266, 31);
            this.label16.TabIndex = 3;
            this.label16.Text = "Boundary Group Type:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(333, 172);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(112, 35);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(454, 172);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 35);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(20, 75);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(550, 71);
            this.label1.TabIndex = 7;
            this.label1.Text = "After selecting the boundary type, you will be asked for a file containing the po" +
    "lygons/polylines needed to locate the boundary cells. Each polygons/polyline wil" +
    "l be a separate group.";
            // 
            // frmBcAddBatchGroup
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(588, 227);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cbxBoundaryType);
            this.Controls.Add(this.label16);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBcAddBatchGroup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Multiple Groups";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
