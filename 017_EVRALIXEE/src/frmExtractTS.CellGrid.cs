/*
 * Event handlers and helpers for the time series and vertical profile dialog, driving the cell
 * grid, the time window, help, data-file browsing and model-comparison layers. Grid handlers keep
 * the cell list, the row numbers and the dialog width in step. The time text boxes echo day
 * offsets as dates from the model's base date. The compare helpers wrap the chosen layer in a
 * composite whose secondary part reads from m_modelCompare, so a comparison model must be picked
 * before they run. The ice helpers share one condition that decides when the ice checkbox counts.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Linq;


namespace EVRALIX.EE
{
    //This form is used to create or change time series and vertical profile plots.
    //If a cell index is given, code within this class to create the layer. If an
    //existing layer is provided, code with this class will populate the form with
    //information from that layer.

    public partial class frmExtractTS
#pragma warning disable CA1067 // Override Object.Equals(object) when implementing IEquatable<T>
        : frmBase
#pragma warning restore CA1067 // Override Object.Equals(object) when implementing IEquatable<T>
    {
        #region Methods

        #region DataGridView event handlers

        /// <summary>
        /// Static so any grid can reuse it: Ctrl+C copies the selection, Ctrl+V pastes either
        /// through the shared grid helper or, when a SelCell table is passed, through
        /// PasteFromClipboard, and Delete clears cells. Errors in the Ctrl branch are caught and
        /// written to the console, so a failed copy or paste never reaches the caller.
        /// </summary>
        public static void dgvData_KeyDown(object sender, KeyEventArgs e, DataGridView dgv, List<SelCell> table = null)
        {
            //from http://msdn.microsoft.com/en-us/library/system.windows.forms.datagridviewcell.keydown.aspx

            try
            {
                //Ctrl+c Selected contents of the DataGridView to the clipboard
                if ((e.Modifiers == Keys.Control))
                {
                    //Ctrl+c
                    if ((e.KeyCode == Keys.C))
                    {
                        Common.SystemHelpers.DataGrid.CopyToClipboard(dgv);
                    }

                    //Ctrl+v
                    if ((e.KeyCode == Keys.V))
                    {
                        if (table == null)
                        {
                            Common.SystemHelpers.DataGrid.PasteClipboard(dgv);
                        }
                        else
                        {
                            PasteFromClipboard(dgv, table);
                        }

                    }

                    //Ctrl+delete
                    if (e.KeyCode == Keys.Delete)
                    {
                        // Ctrl+Delete blanks each selected cell with an empty string.
                        foreach (DataGridViewCell c in dgv.SelectedCells)
                        {
                            string s = "";
                            c.Value = s;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Copy/paste operation failed. " + ex.Message, @"Copy/Paste", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // KeyData includes modifiers, so this matches only a plain Delete with no Ctrl; that
            // case writes "0" instead of blanking, which keeps the two delete paths apart.
            if(e != null && e.KeyData == Keys.Delete)
            {
                foreach (DataGridViewCell c in dgv.SelectedCells)
                {
                    string s = "0";
                    c.Value = s;
                }
            }
        }

        private void mnuDeleteSelectedRows_Click(Object sender, EventArgs e)
        {
            int formWidthBuffer = 0;
            int formWidthEndBuffer = 0;
            // Any selected cell marks its whole row for removal; Distinct avoids removing a row
            // twice when several of its cells are selected.
            List<int> rowIndexes = dgvCells.SelectedCells.Cast<DataGridViewCell>()
                .Where(c => c.Selected && c.RowIndex >= 0)
                .Select(c => c.RowIndex).Distinct().OrderByDescending(i => i).ToList();
            // Rows are removed from the highest index down so each removal leaves the indexes
            // still waiting in the list pointing at the same rows; for rows 2 and 5, removing 2
            // first would shift row 5 to 4.
            foreach (int rowIndex in rowIndexes)
            {
                dgvCells.Rows.RemoveAt(rowIndex);
            }

            //redo the row numbers
            for (int i = 0; i < dgvCells.RowCount; i++)
            {
                // Column 0 holds a 1-based row number, so after deleting rows 2 and 5 from seven,
                // the five rows left are numbered 1 to 5 again.
                dgvCells.Rows[i].Cells[0].Value = (i + 1);
            }

            formWidthBuffer = 0;
            // The dialog is resized to the width of the visible columns plus 4 pixels, so deleting
            // rows never leaves the form wider or narrower than its grid.
            formWidthEndBuffer = dgvCells.Columns.GetColumnsWidth(DataGridViewElementStates.Visible);
            this.ClientSize = new Size(formWidthEndBuffer + formWidthBuffer + 4, this.ClientSize.Height);
        }

        private void dgvCells_SelectionChanged(Object sender, EventArgs e)
        {
            // When whole columns are selected, the cells of the last row are deselected so that
            // row is left out of the column selection.
            if (dgvCells.SelectedColumns.Count > 0)
            {
                //allow column selection
                foreach (DataGridViewCell c in dgvCells.Rows[dgvCells.RowCount - 1].Cells)
                {
                    c.Selected = false;
                }
            }
        }

        #endregion

        private void tbxTimeStart_TextChanged(Object sender, EventArgs e)
        {
            double dTime = 0;
            // The text is a day offset from the model's base date; unparsable text leaves 0, so
            // the date box then shows the base date itself, and 1.5 shows the base date plus one
            // day and twelve hours.
            double.TryParse(tbxTimeStart.Text, out dTime);
            tbxStartDate.Text = m_model.Timing.DateBase.AddDays(dTime).ToString(Common.SystemHelpers.StringConstants.FormatDateTime);
        }

        private void tbxTimeStop_TextChanged(Object sender, EventArgs e)
        {
            double dTime = 0;
            // Same conversion as the start box: a day offset added to DateBase and formatted with
            // the shared date-time format.
            double.TryParse(tbxTimeStop.Text, out dTime);
            tbxStopDate.Text = m_model.Timing.DateBase.AddDays(dTime).ToString(Common.SystemHelpers.StringConstants.FormatDateTime);
        }

        /// <summary>
        /// Whether the window left differs from the one the dialog opens with (the whole output,
        /// or the model's begin and end time when it has none): the main window then fits the
        /// plot's time axis again.
        /// </summary>
        public bool TimeRangeChanged
        {
            get
            {
                double[] times = m_model.Results.Times;
                bool hasTimes = times != null && times.Length > 0;
                // Exact comparison against the first and last output time: with times 0 to 10, a
                // window of 0 to 10 gives false, and any other start or end gives true.
                return TimeStart != (hasTimes ? times[0] : m_model.Timing.TBEGIN) || TimeEnd != (hasTimes ? times[times.Length - 1] : m_model.Timing.TEND);
            }
        }

        private void chkAddWS_BLEV_CheckedChanged(Object sender, EventArgs e)
        {
            // Checked maps to level 1 and unchecked to 0; the value reaches a layer only for
            // vertical profile plots that already have one.
            int level = chkAddWS_BLEV.Checked ? 1 : 0;
            if(this.isVPPlot)
            {
                if(this.m_layer != null)
                {
                    this.m_layer.Level = level;
                }

            }
        }

        private void SetHelpTag()
        {
            if(this.isVPPlot)
            {
                // The help tag differs between the vertical profile and time series modes, so it
                // is set again on each help request.
                this.Tag = "246579942";
            }
            else
            {
                this.Tag = "222986288";
            }
        }

        private void frmExtractTS_HelpButtonClicked(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            SetHelpTag();
            CommonLib.ShowHelp(this);
        }

        private void frmExtractTS_HelpRequested(Object sender, HelpEventArgs hlpevent)
        {
            SetHelpTag();

            // sender is cast but unused; help is always shown for the form itself.
            Control c = (Control)sender;
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true; 
        }

        private void dgvCells_DataError(Object sender, DataGridViewDataErrorEventArgs e)
        {
            int cnt = dgvCells.Rows.Count;
        }

        private void dgvCells_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            
        }

        private void dgvCells_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void dgvCells_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on a non-empty grid starts editing at once, so the user can type into a cell
            // without a second click.
            if (dgvCells.Rows.Count == 0) return;

            dgvCells.BeginEdit(true);
        }

        /// <summary>
        /// Grows or shrinks m_listCells to the count typed, then rebinds the grid and puts the
        /// cursor into the first row's second column for editing.
        /// </summary>
        private void txtCellCnt_Leave(object sender, EventArgs e)
        {
            int iCells = 0; //desired cell count;
            int iDiff = 0;
            int iCurrent = m_listCells != null ? m_listCells.Count : 0;
            List<Cell> oCells = new List<Cell>();

            int.TryParse(txtCellCnt.Text, out iCells);
            // A zero or unparsable count, or a count equal to the current one, leaves the list and
            // grid untouched.
            if (iCells == 0) return;
            if (m_listCells != null)
            {
                if (iCells == iCurrent) return;
            }

            if (iCells > iCurrent)
            {
                iDiff = iCells - iCurrent;

                if (m_listCells == null)
                {
                    m_listCells = new List<Cell>();
                }
                // New slots are null Cell entries; the grid binding shows them as rows still to be
                // filled in.
                for (int i = 0; i < iDiff; i++)
                {
                    Cell c = null;
                    m_listCells.Add(c);
                }

            }
            else
            {
                // Shrinking from 5 cells to 3 gives iDiff 2, and RemoveRange(3, 2) drops the
                // entries at indexes 3 and 4, keeping the first three.
                iDiff = m_listCells.Count - iCells; //iDiff is the number to delete back down to desired

                if (iDiff >= iCurrent)
                    iDiff = iCurrent;
                else
                    iDiff = iCurrent - iCells; 

                m_listCells.RemoveRange(iCells, iDiff);
            }

            BindCelGrid();

            // Needs at least one row after binding; the counts reaching this point are positive,
            // so row 0 exists.
            DataGridViewCell currentCell = dgvCells.Rows[0].Cells[1];
            dgvCells.CurrentCell = currentCell;
            dgvCells.CurrentCell.Selected = true;

            dgvCells.BeginEdit(true);
        }


        #region Compare Model and Layers


        private void cbxCompareModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_modelCompare = (Model)cbxCompareModel.SelectedItem;
        }

        private void chkCompareModel_CheckedChanged(object sender, EventArgs e)
        {
            cbxCompareModel.Enabled = chkCompareModel.Checked;
            cbxCompareOptions.Enabled = chkCompareModel.Checked;
            chkSameGrid.Enabled = chkCompareModel.Checked;
        }

        /// <summary>
        /// Builds a comparison layer from layer and adds it to m_layers only when IsValidLayer
        /// accepts it. The base copy (index 0) keeps the layer's own model, while the secondary
        /// copy (index 1) is pointed at m_modelCompare, and the name joins both run IDs. A null
        /// layer matches neither branch and adds nothing.
        /// </summary>
        private void AddCompareModels(int id, Parameters parId, EFDC_Layer layer)
        {
            if(layer != null && !(layer is EE_Vector2D))
            {
                EE_Surface bl = new EE_Surface(0);
                EE_Surface sl = new EE_Surface(1);

                CompositeLayer clNew = new CompositeLayer(id);
                clNew.IsUserChanged = true;

                bl.UpdateSetting(layer);
                sl.UpdateSetting(layer);
                sl.Model = m_modelCompare;
                clNew.UpdateSetting(layer);

                clNew.BaseLayer = bl;
                clNew.Type = Common.ViewLayers.LayerType.CompositeLayer;
                string s = this.GetLayerName(bl.Name, m_model.RunID, m_modelCompare.RunID);
                clNew.Name = s;
                clNew.IsSelectable = true; clNew.IsEditable = false;
                clNew.SameGrid = chkSameGrid.Checked;
                clNew.SecondaryLayer = sl;
                clNew.Kind = this.m_kind;
                clNew.Parameter = this.m_model.GetParameter(parId);
                clNew.Model = layer.Model;

                bool b = IsValidLayer(m_layers, clNew);
                if (b)
                {
                    m_layers.AddLayer(clNew, true, true);
                }
            }
            else if(layer is EE_Vector2D)
            {
                EE_Vector2D ev1 = new EE_Vector2D(0);
                EE_Vector2D ev2 = new EE_Vector2D(1);
                ev1.UpdateSetting(layer);
                ev2.UpdateSetting(layer);
                ev2.Model = m_modelCompare;

                CompositeVector cv = new CompositeVector(id);
                cv.UpdateSetting(layer);

                // UpdateSetting alone is not relied on for the vector options; level, class,
                // toxic, water-quality and DO cutoff settings are copied explicitly so the
                // composite draws like the source vector.
                cv.LayerOption = layer.LayerOption;
                cv.ClassOption = layer.ClassOption;
                cv.Level = layer.Level;
                cv.ToxicOption = layer.ToxicOption;
                cv.WQOption = layer.WQOption;
                cv.DOCutoff = layer.DOCutoff;
                cv.IsUserChanged = true;
                cv.BaseLayer = ev1;
                cv.Type = Common.ViewLayers.LayerType.CompositeVector;
                string s = this.GetLayerName(ev1.Name, m_model.RunID, m_modelCompare.RunID);
                cv.Name = s;
                cv.IsSelectable = true; cv.IsEditable = false;
                cv.SameGrid = chkSameGrid.Checked;
                cv.SecondaryLayer = ev2;
                cv.Kind = this.m_kind;
                cv.Parameter = this.m_model.GetParameter(parId);
                cv.Model = layer.Model;

                bool b = IsValidLayer(m_layers, cv);
                if (b)
                {
                    m_layers.AddLayer(cv, true, true);
                }

            }


        }

        /// <summary>
        /// Same composite build as AddCompareModels, but it replaces the caller's layer in place,
        /// keeps the source layer's ID and adds nothing to m_layers. A null layer is returned
        /// unchanged.
        /// </summary>
        private void GetCompareModels(Parameters parId, ref EFDC_Layer layer)
        {
            if (layer != null && !(layer is EE_Vector2D))
            {
                EE_Surface bl = new EE_Surface(0);
                EE_Surface sl = new EE_Surface(1);
                bl.UpdateSetting(layer);
                sl.UpdateSetting(layer);
                sl.Model = m_modelCompare;

                CompositeLayer clNew = new CompositeLayer(layer.ID);
                clNew.UpdateSetting(layer);
                clNew.IsUserChanged = true;

                clNew.BaseLayer = bl;
                clNew.Type = Common.ViewLayers.LayerType.CompositeLayer;
                string s = this.GetLayerName(bl.Name, m_model.RunID, m_modelCompare.RunID);
                clNew.Name = s;
                clNew.IsSelectable = true; clNew.IsEditable = false;
                clNew.SameGrid = chkSameGrid.Checked;
                clNew.SecondaryLayer = sl;
                clNew.SecondaryLayer.Model = m_modelCompare;
                clNew.Kind = this.m_kind;
                clNew.Parameter = this.m_model.GetParameter(parId);
                clNew.Model = layer.Model;
                layer = clNew;
            }
            else if(layer is EE_Vector2D)
            {
                EE_Vector2D ev1 = new EE_Vector2D(0);
                EE_Vector2D ev2 = new EE_Vector2D(1);
                ev1.UpdateSetting(layer);
                ev2.UpdateSetting(layer);
                ev2.Model = m_modelCompare;

                CompositeVector cv = new CompositeVector(layer.ID);
                cv.UpdateSetting(layer);

                cv.LayerOption = layer.LayerOption;
                cv.ClassOption = layer.ClassOption;
                cv.Level = layer.Level;
                cv.ToxicOption = layer.ToxicOption;
                cv.WQOption = layer.WQOption;
                cv.DOCutoff = layer.DOCutoff;
                cv.IsUserChanged = true;
                cv.BaseLayer = ev1;
                cv.Type = Common.ViewLayers.LayerType.CompositeVector;
                string s = this.GetLayerName(ev1.Name, m_model.RunID, m_modelCompare.RunID);
                cv.Name = s;
                cv.IsSelectable = true; cv.IsEditable = false;
                cv.SameGrid = chkSameGrid.Checked;
                cv.SecondaryLayer = ev2;
                cv.Kind = this.m_kind;
                cv.Parameter = this.m_model.GetParameter(parId);
                cv.Model = layer.Model;

                layer = cv;
            }

        }

        #endregion //Compare Model and Layers

        private void chkTolPhyto_CheckedChanged(object sender, EventArgs e)
        {
            // Choosing a total disables the single-class picker; the unit options are rebound with
            // 0 for the pc_h parameter and 1 for any other.
            cbxAlgClass.Enabled = !chkTolPhyto.Checked;
            bool isPch = m_par.ID == Parameters.pc_h;
            BindWQUnitOpt(isPch ? 0 : 1);
        }

        private void chkTolAttached_CheckedChanged(object sender, EventArgs e)
        {
            // Same handling as the phytoplankton total checkbox, applied to the attached total.
            cbxAlgClass.Enabled = !chkTolAttached.Checked;
            bool isPch = m_par.ID == Parameters.pc_h;
            BindWQUnitOpt(isPch ? 0 : 1);
        }

        private void chkTotalClasses_CheckedChanged(object sender, EventArgs e)
        {
            cbxClass.Enabled = !chkTotalClasses.Checked;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog fd = new OpenFileDialog();
                fd.Title = "Import Data File";
                fd.Filter = "Data Files (*.dat, *.out, *.txt, *.csv, *.wq)|*.dat;*.out;*.txt;*.csv;*.wq|All files|*.*";
                // Starts in the shared working folder, unless the current layer already names a
                // data file, whose folder is used instead.
                fd.InitialDirectory = FolderSettings.GetWorkingFolder();
                if(m_layer != null)
                {
                    if(m_layer.DataFile != "")
                    {
                        fd.InitialDirectory = Path.GetDirectoryName(m_layer.DataFile);
                    }
                }                
                if (fd.ShowDialog(this) == DialogResult.OK)
                {                    
                    // The path box is filled only for an existing file, but the working folder is
                    // updated from any confirmed choice.
                    if (File.Exists(fd.FileName))
                    {
                        txbPathName.Text = fd.FileName;
                    }

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(fd.FileName));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Warning: " + ex.Message);
            }

        }

        private void chkAvgCells_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Returns the ice checkbox state only when ice matters: ice is on in a vertical profile
        /// plot, or a time series plots surface or bottom-layer water elevation; in all other cases
        /// it returns false.
        /// </summary>
        private bool InclueIceInWS()
        {
            bool b = false;
            if(((m_model.IsIceOn && isVPPlot) || 
                (!isVPPlot &&
                (m_par.ID == Parameters.SurfaceWaterElevation || m_par.ID == Parameters.BottomLayerWaterElevation)))
                )
            {
                b = chkIncludeIce.Checked;
            }

            return b;
        }

        /// <summary>
        /// Loads the layer's ice setting into the checkbox under the same condition as the reading
        /// overload, so reading and writing stay symmetric.
        /// </summary>
        private void InclueIceInWS(EFDC_Layer layer)
        {
            if (((m_model.IsIceOn && isVPPlot) ||
                (!isVPPlot &&
                (m_par.ID == Parameters.SurfaceWaterElevation || m_par.ID == Parameters.BottomLayerWaterElevation)))
                )
            {
                chkIncludeIce.Checked = layer.UseIce;
            }
        }
        #endregion //Methods

        private void cbxAlgClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The parameter is refreshed first because the growth-factor options depend on whether
            // pb_s_ is selected.
            m_par = GetSelectedParameter();
            if(m_par.ID == Parameters.pb_s_)
            {
                if(this.cbxAlgClass.SelectedIndex >= 0)
                {
                    int i = this.cbxAlgClass.SelectedIndex;

                    // If the phytoplankton submodule or its class list is null, the lifted
                    // comparison is false and nothing is rebound; otherwise any index up to and
                    // including the class count passes.
                    if(i <= this.m_model.WQModule.SubModules.Phyto?.Classes?.Count)
                    {
                        this.BindWQBioGrowthFactorOptions();
                    }
                    
                }
            }
        }
        #region System.ComponentModel IContainer      

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit Dispose, then lets the base form
            // release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
