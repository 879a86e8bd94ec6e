/*
 * Turns each polyline in a user-chosen overlay file into a new boundary group of the type picked
 * in the combo box, and appends it to the matching group list of the model. The constructors fill
 * the combo box and preselect a type from the menu item the form was opened from. The Type
 * property and the click handler convert between combo index and BoundaryType by the same
 * plus-or-minus-one offset. All model changes happen inside btnOK_Click, before the form closes
 * with the OK result that btnOK carries.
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

namespace EVRALIX.EE
{
    public partial class frmBcAddBatchGroup : frmBase
    {
#region Class Data Members
        #region Protected Data
        /// <summary>
        /// Model the new groups are appended to; btnOK_Click does nothing while it is null.
        /// </summary>
        protected Model m_model;
        protected Cell[] m_cells;
        protected BoundaryCell m_bccell;
        protected BoundaryLayer m_layer;
        protected BoundaryType m_type;
        #endregion
        #endregion

        #region Class Constructors and Initialization
        /// <summary>
        /// Builds the form for a given menu context: the combo box lists the BoundaryType
        /// descriptions and starts on a type chosen from selectedItem.
        /// </summary>
        public frmBcAddBatchGroup(Model model, MainMenuItems selectedItem)
        {
            InitializeComponent();
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            m_model = model;
            // The user may change the type only when opened from Boundaries, LevelBC or no menu
            // item; for FlowBC, StructureBC, WithdrawalReturnBC and JetPlumeBC the preselected
            // type is fixed.
            cbxBoundaryType.Enabled = (selectedItem == MainMenuItems.Boundaries || selectedItem == MainMenuItems.None || selectedItem == MainMenuItems.LevelBC ? true : false);

            // The DataSource must be assigned before SetBoundaryType, because setting
            // SelectedIndex needs the items to be present.
            cbxBoundaryType.DataSource = Utilities.GetDescriptionOfType(typeof(BoundaryType)).ToList();
            SetBoundaryType(selectedItem);
        }

        /// <summary>
        /// Maps the menu item to a combo index as the enum value minus one, so the list order must
        /// follow the BoundaryType values starting at one. Menu items with no case, such as
        /// Boundaries, leave the selection unchanged.
        /// </summary>
        private void SetBoundaryType(MainMenuItems selectedItem)
        {
            if (selectedItem != MainMenuItems.None)
                switch (selectedItem)
                {
                    case MainMenuItems.FlowBC: 
                        cbxBoundaryType.SelectedIndex = (int)BoundaryType.Flow - 1; 
                        break;
                    case MainMenuItems.StructureBC: 
                        cbxBoundaryType.SelectedIndex = (int)BoundaryType.HydStructure - 1; 
                        break;
                    case MainMenuItems.LevelBC: 
                        // Level boundaries start on the south direction; the combo box stays
                        // enabled for LevelBC, so east, north or west can still be chosen.
                        cbxBoundaryType.SelectedIndex = (int)BoundaryType.SouthH - 1; 
                        break;
                    case MainMenuItems.WithdrawalReturnBC: 
                        cbxBoundaryType.SelectedIndex = (int)BoundaryType.WithdrawReturn - 1; 
                        break;
                    case MainMenuItems.JetPlumeBC: 
                        cbxBoundaryType.SelectedIndex = (int)BoundaryType.JetPlume - 1; 
                        break;
                }
            else
                cbxBoundaryType.SelectedIndex = (int)BoundaryType.Flow - 1;
        }

        /// <summary>
        /// Chains to the first constructor with MainMenuItems.None, so the combo box is enabled and
        /// starts on Flow, then stores the given cells, layer and type.
        /// </summary>
        public frmBcAddBatchGroup(Model model, Cell[] cells, BoundaryLayer lyr, EVRALIX.EFDC.BoundaryConditions.BoundaryType type) : this(model, MainMenuItems.None)
        {
            m_model = model;
            m_cells = cells;
            m_type = type;
            m_layer = lyr;
        }


        #endregion
        #region Class Properties
        /// <summary>
        /// Gets the description/index of the EVRALIX.EFDC.BoundaryConditions.BoundaryType.
        /// The index is based off the EFDC parameter not the combo box,
        /// which is why the index is increased by one from the combo box selected index.
        /// </summary>
        public BoundaryType Type
        {
            // Inverse of the mapping in SetBoundaryType: a selected index of 3 yields
            // (BoundaryType)4.
            get { return (BoundaryType)(cbxBoundaryType.SelectedIndex + 1); }
        }

        /// <summary>
        /// Gets the created <see cref="EVRALIX.EFDC.BoundaryConditions.BoundaryCell"/>
        /// if one was created.
        /// </summary>
        public BoundaryCell BcCell
        {
            get { return m_bccell; }
        }

        #endregion

        /// <summary>
        /// Asks for an overlay file and, for each polyline in it, builds one group of boundary
        /// cells from the active grid cells its vertices fall in. Every group is added to the model
        /// as soon as it is built.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // btnOK has DialogResult.OK, so the form still closes with OK after this early return,
            // with no groups added.
            if (m_model == null)
                return;

            // Number given to the next new group: one past the current count of the target list.
            int iBC = 0;

            try
            {
                OpenFileDialog ioFileDlg = new OpenFileDialog();

                ioFileDlg.Title = "Open Polygon File";
                ioFileDlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                ioFileDlg.InitialDirectory = FolderSettings.GetWorkingFolder("");

                // SPECIFY DIRECTORY AND FILE

                if (ioFileDlg.ShowDialog(this) == DialogResult.OK)
                {
                    OverlayLayer lyr = new OverlayLayer();
                    lyr.ReadFromFile(ioFileDlg.FileName, true);
                    // Objects in the file that are not Polyline3D are skipped; each polyline
                    // becomes its own group.
                    foreach (object o in lyr.Objects)
                    {
                        if (o is Polyline3D)
                        {
                            List<Cell> cells = new List<Cell>();
                            Point3D[] pnts = (o as Polyline3D).ToArray();
                            // A cell is added once if any vertex falls inside it, however many
                            // vertices it holds.
                            // Inactive cells are never added. A line that crosses cells between
                            // its vertices, without a vertex inside them, does not pick those
                            // cells up.
                            foreach (Cell cell in m_model.Grid.Cells)
                                foreach (Point3D pnt in pnts)
                                    if (cell.Contains(pnt.X, pnt.Y, false) && cell.IsActive && !cells.Contains(cell)) 
                                        cells.Add(cell);
                            
                            // Dispatches on the combo index; each case builds the cell class for
                            // its type and appends the group to its own list on the model.
                            switch (cbxBoundaryType.SelectedIndex)
                            {
                                case (int)BoundaryType.Flow - 1:
                                    // The count grows as each group is added, so with two existing
                                    // flow groups a file of three polylines gives groups numbered
                                    // 3, 4 and 5.
                                    iBC = m_model.BcGroupFlow.Count + 1;
                                    var fbg = new EVRALIX.EFDC.BoundaryConditions.BoundaryGroup(m_model, iBC);
                                    fbg.Type = EVRALIX.EFDC.BoundaryConditions.BoundaryType.Flow;
                                    // The group takes the overlay object's string form as its
                                    // name.
                                    fbg.Name = o.ToString();

                                    foreach (var cell in cells)
                                    {
                                        var bcFlowCell = new EVRALIX.EFDC.BoundaryConditions.BcFlowCell(m_model);
                                        bcFlowCell.Type = EVRALIX.EFDC.BoundaryConditions.BoundaryType.Flow;
                                        bcFlowCell.Group = fbg;
                                        bcFlowCell.SetCellIndices(m_model, cell.Col, cell.Row);
                                        bcFlowCell.QSFACTOR = 1;
                                        fbg.Cells.Add(bcFlowCell);
                                    }

                                    // The group is added even when no active cell matched its
                                    // polyline, leaving a group with no cells.
                                    m_model.BcGroupFlow.Add(fbg);
                                    break;

                                case (int)BoundaryType.HydStructure - 1:
                                    iBC = m_model.BcGroupStruct.Count + 1;
                                    var sbg = new EVRALIX.EFDC.BoundaryConditions.BoundaryGroup(m_model, iBC);
                                    sbg.Type = EVRALIX.EFDC.BoundaryConditions.BoundaryType.HydStructure;
                                    sbg.Name = o.ToString();

                                    foreach (var cell in cells)
                                    {
                                        var bcStructCell = new EVRALIX.EFDC.BoundaryConditions.BcStructCell(m_model);
                                        bcStructCell.Type = EVRALIX.EFDC.BoundaryConditions.BoundaryType.HydStructure;
                                        bcStructCell.Group = sbg;
                                        // Structure, withdrawal/return and jet/plume cells place
                                        // the picked cell through SetUpstreamCellIndices, while
                                        // flow and level cells use SetCellIndices.
                                        bcStructCell.SetUpstreamCellIndices(m_model, cell.Col, cell.Row);
                                        sbg.Cells.Add(bcStructCell);
                                    }

                                    m_model.BcGroupStruct.Add(sbg);
                                    break;

                                // Grid BC Group
                                case (int)BoundaryType.SouthH - 1:
                                // All four open-boundary directions share the BcGroupLevel list
                                // and its numbering.
                                case (int)BoundaryType.EastH - 1:
                                case (int)BoundaryType.NorthH - 1:
                                case (int)BoundaryType.WestH - 1:
                                    iBC = m_model.BcGroupLevel.Count + 1;
                                    var gbg = new EVRALIX.EFDC.BoundaryConditions.BoundaryGroup(m_model, iBC);
                                    // The type is taken from the selection rather than a fixed
                                    // value, so each group and its cells keep the chosen
                                    // direction.
                                    int type = (cbxBoundaryType.SelectedIndex + 1);
                                    gbg.Type = (EVRALIX.EFDC.BoundaryConditions.BoundaryType)type;
                                    gbg.Name = o.ToString();

                                    foreach (var cell in cells)
                                    {
                                        var bcLevelCell = new EVRALIX.EFDC.BoundaryConditions.BcLevelCell(m_model);
                                        bcLevelCell.Type = (EVRALIX.EFDC.BoundaryConditions.BoundaryType)type;
                                        bcLevelCell.Group = gbg;
                                        bcLevelCell.SetCellIndices(m_model, cell.Col, cell.Row);
                                        gbg.Cells.Add(bcLevelCell);
                                    }

                                    m_model.BcGroupLevel.Add(gbg);
                                    break;

                                case (int)BoundaryType.WithdrawReturn - 1:
                                    iBC = m_model.BcGroupWR.Count + 1;
                                    var wrbg = new EVRALIX.EFDC.BoundaryConditions.BoundaryGroup(m_model, iBC);
                                    wrbg.Type = EVRALIX.EFDC.BoundaryConditions.BoundaryType.WithdrawReturn;
                                    wrbg.Name = o.ToString();

                                    foreach (var cell in cells)
                                    {
                                        var bcWRCell = new EVRALIX.EFDC.BoundaryConditions.BcWRCell(m_model);
                                        bcWRCell.Type = EVRALIX.EFDC.BoundaryConditions.BoundaryType.WithdrawReturn;
                                        bcWRCell.Group = wrbg;
                                        bcWRCell.SetUpstreamCellIndices(m_model, cell.Col, cell.Row);
                                        wrbg.Cells.Add(bcWRCell);
                                    }

                                    m_model.BcGroupWR.Add(wrbg);
                                    break;

                                case (int)BoundaryType.JetPlume - 1:
                                    iBC = m_model.BcGroupJet.Count + 1;
                                    var jbg = new EVRALIX.EFDC.BoundaryConditions.BoundaryGroup(m_model, iBC);
                                    jbg.Type = EVRALIX.EFDC.BoundaryConditions.BoundaryType.JetPlume;
                                    jbg.Name = o.ToString();

                                    foreach (var cell in cells)
                                    {
                                        var bcJetPlumeCell = new EVRALIX.EFDC.BoundaryConditions.BcJetPlumeCell(m_model);
                                        bcJetPlumeCell.Type = EVRALIX.EFDC.BoundaryConditions.BoundaryType.JetPlume;
                                        bcJetPlumeCell.Group = jbg;
                                        bcJetPlumeCell.SetUpstreamCellIndices(m_model, cell.Col, cell.Row);
                                        jbg.Cells.Add(bcJetPlumeCell);
                                    }

                                    m_model.BcGroupJet.Add(jbg);
                                    break;
                            }
                        }
                    }

                    // The working folder is remembered only after the whole file has been
                    // processed without an exception.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(ioFileDlg.FileName));
                }
            }
            catch (Exception error)
            {
                // Groups added before the failure stay in the model; processing stops at the
                // polyline that threw.
                DialogService.Show(error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
