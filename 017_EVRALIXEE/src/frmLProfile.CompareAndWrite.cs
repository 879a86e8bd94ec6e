/*
 * Backs the profile-setup form: it loads the chosen profile's settings into the controls, checks
 * and applies the profile line, reorders and removes profiles, and saves or loads layouts.
 * m_profiles is the list bound to lstParam, so list index and profile index are the same number
 * everywhere here. BindlistParams rebinds the list with the bloading flag set, so the selection
 * handler skips the rebinding and only loads state once a real selection is made. btnOK_Click
 * builds one cell profile from the chosen line and copies it into every profile. The layout
 * handlers move m_LPOpt, m_IJin and m_drapefile between the chart and the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.IO;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {
        /// <summary>
        /// Turns the binding into a comparison of m_model against m_modelCompare, using the current
        /// form settings. The final renaming reads ShortRunID from both models, so both must be set
        /// before this is called.
        /// </summary>
        private void ApplyCompareModel(EEChart.ChartFieldBinding binding)
        {
            binding.CompareModel = m_modelCompare;
            // m_kind is an EFDC.ComposeType cast straight to ChartCompareOp; KindOf casts back the
            // other way, so the two enums are used as one numbering.
            binding.CompareOp = (EEChart.ChartCompareOp)m_kind;
            binding.CompareSameGrid = chkSameGrid.Checked;
            binding.BaseModelPath = m_model != null ? m_model.WorkPath : "";
            binding.CompareModelPath = m_modelCompare != null ? m_modelCompare.WorkPath : "";
            // The legacy layer type depends only on whether the bound field is a vector field.
            binding.LegacyLayerType = binding.IsVectorField ? Common.ViewLayers.LayerType.LP_Vector : Common.ViewLayers.LayerType.LP_Scalar;
            binding.IsSelectable = true;
            binding.IsEditable = false;
            binding.IsUserChanged = true;
            binding.Name = GetLayerName(binding.Name, m_model.ShortRunID, m_modelCompare.ShortRunID);
        }

        /// <summary>
        /// Thin wrapper so callers here can ask for a parameter's vertical domain without the full
        /// namespace.
        /// </summary>
        static EFDC.FieldData.VerticalDomain DomainFor(EFDC.Parameter.Parameter par)
        {
            return EFDC.FieldData.VerticalMode.DomainFor(par);
        }

        /// <summary>
        /// Reads the particle-track time option from the controls. The codes are 0 for current
        /// position only, 1 for a recent window of lentime, 2 for the track, and 3 for the entire
        /// track up to the current time. Both values are ref, so if no radio button is checked the
        /// caller's values stay as they were. If the length text does not parse, the old lentime is
        /// kept, because it is passed as ParseFlt's default.
        /// </summary>
        void GetHisTimeOpts(ref int histimeopt, ref float lentime)
        {
            if (!chkTimeCurrentPos.Checked)
            {
                if (rdbTimeRecent.Checked)
                {
                    histimeopt = 1;
                    // Example: with "2.5" typed, histimeopt becomes 1 and lentime becomes 2.5.
                    lentime = Common.Parse.ParseFlt(txtTimeLength.Text, lentime);
                }
                else if (rdbTimeTrack.Checked)
                    histimeopt = 2;
                else if (rdbTimeEntireTracktoCurrent.Checked)
                    histimeopt = 3;
            }
            else
            {
                histimeopt = 0;
            }
        }

        /// <summary>
        /// Inverse of GetHisTimeOpts. The radio buttons are enabled only for a non-zero option, and
        /// the duration box is enabled only for option 1. A code outside 0–3 changes only the
        /// enabled states.
        /// </summary>
        void SetHisTimeOpts(int histimeopt, float lentime)
        {
            grpLPTTime.Enabled = true;
            lblDuration.Enabled = false;
            txtTimeLength.Enabled = false;
            bool hasTime = histimeopt != 0;
            rdbTimeTrack.Enabled = hasTime;
            rdbTimeEntireTracktoCurrent.Enabled = hasTime;
            rdbTimeRecent.Enabled = hasTime;
            rdbTimeTrack.Enabled = hasTime;
            chkTimeCurrentPos.Checked = !hasTime;
            switch (histimeopt)
            {
                case 1:
                    lblDuration.Enabled = true;
                    txtTimeLength.Enabled = true;
                    // Shown with three decimals, so 2.5 appears as "2.500".
                    txtTimeLength.Text = lentime.ToString("F3");
                    rdbTimeRecent.Checked = true;
                    break;
                case 2:
                    rdbTimeTrack.Checked = true;
                    break;
                case 3:
                    rdbTimeEntireTracktoCurrent.Checked = true;
                    break;
                case 0:
                    chkTimeCurrentPos.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// A comparison profile keeps its own operation in its binding, cast back to ComposeType.
        /// Any other profile, including one with a null binding, falls back to the form's current
        /// m_kind.
        /// </summary>
        EFDC.ComposeType KindOf(ChartProfile profile) =>
            profile.Binding?.Kind == EEChart.ChartFieldKind.Comparison
                ? (EFDC.ComposeType)profile.Binding.CompareOp : m_kind;

        /// <summary>
        /// Loads the clicked profile's settings into the controls. It returns while BindlistParams
        /// is rebinding, so replacing the DataSource does not push half-bound state into the form.
        /// </summary>
        private void lstParam_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (bloading)
                return;
            if (m_model == null || lstParam.SelectedItem == null)
                return;

            // This works because lstParam is bound to m_profiles, so the selected index picks the
            // matching profile.
            if (lstParam.SelectedIndex < m_profiles.Count)
                m_profile = m_profiles[lstParam.SelectedIndex];

            if (m_profile != null && m_profile.Binding != null && m_profile.Binding.Parameter != null)
            {
                m_binding = m_profile.Binding;
                chkCompareModel.Checked = m_binding.Kind == EEChart.ChartFieldKind.Comparison;
                // Builds every model except the base model. The compare model's position in this
                // list is used as the combo index, so the combo is expected to hold models in this
                // order. IndexOf gives -1 when the model is absent, which clears the combo
                // selection.
                var CompareModels = new List<object>();
                foreach (EFDC.Model m in m_manager.Models)
                    if (m != m_model) CompareModels.Add(m);
                if (m_binding.CompareModel != null)
                    cbxCompareModel.SelectedIndex = CompareModels.IndexOf(m_binding.CompareModel);
                if (m_binding.Kind == EEChart.ChartFieldKind.Comparison)
                {
                    m_kind = KindOf(m_profile);
                    // The guard keeps a stored operation that the combo does not list from
                    // throwing.
                    if ((int)m_kind < cbxCompareOptions.Items.Count) cbxCompareOptions.SelectedIndex = (int)m_kind;
                    chkSameGrid.Checked = m_binding.CompareSameGrid;
                }
                cbxGroups.SelectedValue = m_binding.Parameter.Group;
                cbxParameters.SelectedItem = m_binding.Parameter;
                DisplayViewOption(m_binding.Parameter.ID);
                SetClassIdx(m_binding);
                // The layer index applies only to the longitudinal-profile view, not to the 2DV
                // plot.
                if (!is2DVPlot)
                    SetLayerIdx(m_binding);
                if (m_binding.Parameter.Group == EVRALIX.Common.Enums.Group.LPT)
                    SetHisTimeOpts(m_binding.Request.TimeOption, m_binding.Request.TimeLen);
                BindWQOpt(m_binding);

                btnUpdate.Visible = true;
                ucParamOpts.LoadIceOption(m_binding.Parameter.ID, m_binding.Request.UseIce);
                btnProperties.Visible = is2DVPlot;
            }

            // Remembered so that BindlistParams can restore this selection after a rebind.
            SelPrf = lstParam.SelectedIndex;
        }

        /// <summary>
        /// Maps the radio buttons to the line-option code used across the form: 0 drape file, 2
        /// rdbUseJ, 3 selected cells, and 1 otherwise, which includes rdbUseI. Update2Form maps the
        /// same codes back.
        /// </summary>
        private int SelectedLPOpt()
        {
            if (rdbFile.Checked) return 0;
            if (rdbUseJ.Checked) return 2;   // along I line
            if (rdbSelectedCells.Checked) return 3;
            return 1;                        // along J line
        }

        /// <summary>
        /// Compares the requested line with the one last shown. For selected cells it compares the
        /// cell ID sequences, so the same cells in another order count as changed. For options 1
        /// and 2 only the I/J number is compared.
        /// </summary>
        private bool CheckChangedProfile(int lpOpt, int ijIn, string drapefile, List<EFDC.Cell> cells)
        {
            if (lpOpt != m_shownLPOpt) return true;
            switch (lpOpt)
            {
                case 0: return drapefile != m_shownDrapefile;
                case 3: return !cells.Select(c => c.ID).SequenceEqual(m_shownCells.Select(c => c.ID));
                default: return ijIn != m_shownIJin;
            }
        }

        /// <summary>
        /// Option 3 gives two messages: one when nothing is selected, and one when cells are
        /// selected but no usable profile comes of them.
        /// </summary>
        private static string ProfileLineError(int lpOpt, int cellCount)
        {
            switch (lpOpt)
            {
                case 0: return "No profile could be built from the drape line file. Check that the file exists and crosses the active grid.";
                case 3: return cellCount == 0
                    ? "There is no selected cells to plot. Please check the selected cell first."
                    : "At least two different selected cells are needed to plot a profile.";
                default: return "The specified I/J line has fewer than two active cells to plot.";
            }
        }

        /// <summary>
        /// Applies the profile line. The chart gets the new I/J and option before the profile is
        /// built, because the builders receive m_chart. If the result is empty, the old chart
        /// values are put back and the dialog stays open.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            int lpOpt = SelectedLPOpt();
            int ijIn = (int)nudIJ.Value;
            string drapefile = txtDrape.Text;
            List<EFDC.Cell> cells = GetCells();
            // Receives the greatest distance along the profile. A value that is not positive means
            // the line has no length to plot.
            double maxRM = 0.0;

            int oldIJin = m_chart.IJin;
            int oldLPOpt = m_chart.LPOpt;
            m_chart.UpdateProfile(ijIn, lpOpt);

            ChartProfile profile_model;
            if (lpOpt == 3)
                profile_model = ChartProfile.Get_RMFromCells(m_model, m_chart, ref maxRM, cells);
            else
                profile_model = ChartProfile.Get_RM(this, m_model, m_chart, drapefile, ref maxRM, ref cells, false);

            if (cells.Count == 0 || profile_model == null || profile_model.CellProfiles.Count == 0 || maxRM <= 0)
            {
                m_chart.UpdateProfile(oldIJin, oldLPOpt);
                Common.SystemHelpers.DialogService.Show(ProfileLineError(lpOpt, cells.Count));
                // Setting DialogResult to None stops the form from closing on OK, so the user can
                // correct the line.
                this.DialogResult = DialogResult.None;
                return;
            }
            // Computed before the shown-state fields change elsewhere, so it compares the accepted
            // line with the one currently drawn.
            IsChangedProfile = CheckChangedProfile(lpOpt, ijIn, drapefile, cells);

            m_drapefile = drapefile;
            m_IJin = ijIn;
            m_LPOpt = lpOpt;
            m_listCells = cells;
            m_model.DrapeFile = m_drapefile;
            m_model.IJin = m_IJin;
            m_model.LPOpt = m_LPOpt;

            // Each profile gets its own copies of the cells, so a later change to one profile's
            // cell data does not touch the others or profile_model.
            List<CellProfile> listCP = new List<CellProfile>();
            foreach (CellProfile cp in profile_model.CellProfiles)
                listCP.Add(new CellProfile(cp));
            for (int iprf = 0; iprf < m_profiles.Count; iprf++)
            {
                m_profiles[iprf].CellProfiles.Clear();
                foreach (CellProfile cp in listCP)
                    m_profiles[iprf].CellProfiles.Add(new CellProfile(cp));
                m_profiles[iprf].Drapedata = profile_model.Drapedata;
                m_profiles[iprf].IJin = IJin;
                m_profiles[iprf].LPOpt = m_LPOpt;
                // The binding is given the profile's own color ramp so the two stay in step after
                // the rebuild.
                m_profiles[iprf].Binding.ColorRamp = m_profiles[iprf].ColorRamp;
            }
        }

        public void WriteFileProfileP2D(string strFileName, ChartProfile profile)
        {
            Common.SystemHelpers.FileHelpers.DeleteFile(strFileName);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(strFileName);
            try
            {
                if (rdbUseI.Checked)
                    sw.WriteLine("Fixed I = {0}", (int)nudIJ.Value);
                else
                    sw.WriteLine("Fixed J = {0}", (int)nudIJ.Value);
                for (int i = 0; i < profile.CellProfiles.Count; i++)
                {
                    CellProfile cp = (CellProfile)(profile.CellProfiles[i]);
                    sw.WriteLine(" {0,14:F3} {1,14:F3} {2,12:F3} {3,14:F3} {4,5} {5,5} {6,5} ",
                        cp.x, cp.y, cp.Elev, cp.RM, cp.i, cp.j, cp.L);
                }
            }
            finally
            {
                sw.Close();
            }
        }

        /// <summary>
        /// Same rows as the P2D writer, but the header line starts with '*' and a column-title line
        /// follows it.
        /// </summary>
        public void WriteFileProfileDat(string strFileName, ChartProfile profile)
        {
            Common.SystemHelpers.FileHelpers.DeleteFile(strFileName);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(strFileName);
            try
            {
                if (rdbUseI.Checked)
                    sw.WriteLine("*Fixed I = {0}", (int)nudIJ.Value);
                else
                    sw.WriteLine("*Fixed J = {0}", (int)nudIJ.Value);
                sw.WriteLine(" {0,14} {1,16} {2,12} {3,14} {4,5} {5,5} {6,5}", "X", "Y", "BotEl", "Dist", "i", "j", "L");
                for (int i = 0; i < profile.CellProfiles.Count; i++)
                {
                    CellProfile cp = (CellProfile)(profile.CellProfiles[i]);
                    sw.WriteLine(" {0,14:F3} {1,14:F3} {2,10:F3} {3,14:F3} {4,5} {5,5} {6,5} ",
                        cp.x, cp.y, cp.Elev, cp.RM, cp.i, cp.j, cp.L);
                }
            }
            finally
            {
                sw.Close();
            }
        }

        #region Private Messages

        /// <summary>
        /// Opens the file chooser in the working folder taken from the model's analysis path. On OK
        /// it stores the chosen file and makes its folder the new working folder. Any error is
        /// shown in a message box, not thrown.
        /// </summary>
        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = "Open Drape Line File";
                openFileDialog.Filter =
                    "Drape Line Files (*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.kmz;*.bln;*.bln;*.eel)|*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.bln;*.eel|All files|*.*";
                openFileDialog.FilterIndex = 1;
                openFileDialog.InitialDirectory = Common.SystemHelpers.FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);
                if (openFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    txtDrape.Text = openFileDialog.FileName;
                    Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog.FileName));
                }
            }
            catch (Exception ex)
            {
                Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Example: with indices 1 and 3 selected, index 3 is removed first, so index 1 still
        /// points at the same profile when it is removed next. isLoadLayout is reset because the
        /// list no longer matches a loaded layout.
        /// </summary>
        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Iterate from the highest to lowest index.
            foreach (int index in lstParam.SelectedIndices.Cast<int>().Select(x => x).Reverse())
            {
                if (m_profiles != null && m_profiles.Count > 0)
                {
                    if (index < m_profiles.Count)
                        m_profiles.RemoveAt(index);
                }
            }
            BindlistParams();
            isLoadLayout = false;
        }

        /// <summary>
        /// Removes every profile and rebinds, which leaves lstParam with no data source.
        /// </summary>
        private void removeAllItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_profiles.Clear();
            BindlistParams();
            isLoadLayout = false;
        }

        private void moveUpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MoveSelectedProfiles(-1);
        }

        private void moveDownToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MoveSelectedProfiles(+1);
        }

        /// <summary>
        /// Moves the selected profiles one place; step is -1 for up and +1 for down. A single item
        /// wraps around the ends. Example: with 4 items, moving index 0 up gives (0 - 1 + 4) % 4 =
        /// 3, the last place.
        /// </summary>
        private void MoveSelectedProfiles(int step)
        {
            int nItems = m_profiles.Count;

            // Indices past the profile count are dropped, and the rest are sorted ascending.
            List<int> indices = lstParam.SelectedIndices.Cast<int>().Where(i => i < nItems).OrderBy(i => i).ToList();

            if (indices.Count == 0)
                return;
            // Moving down handles the lowest item first, so each swap moves into a slot the next
            // item has not yet taken.
            if (step > 0)
                indices.Reverse();

            if (indices.Count == 1) // Only one selected item
            {
                int item_idx = indices[0];        
                int new_idx = (item_idx + step + nItems) % nItems;
                ChartProfile item = m_profiles[item_idx];
                m_profiles.RemoveAt(item_idx);
                m_profiles.Insert(new_idx, item);
                indices[0] = new_idx;
            }
            else // Multiple selected items
            {
                // Prevent selected item to move out of bound
                int limit = step < 0 ? 0 : nItems - 1;

                // An item already at the bound stays put, and the bound moves one step inward, so
                // a block packed at the edge keeps its order. Example: 5 items, {0,1,3} moved up:
                // 0 and 1 stay and the bound becomes 2, then 3 swaps with 2, giving {0,1,2}.
                for (int item_idx = 0; item_idx < indices.Count; item_idx++)
                {
                    int next_idx = indices[item_idx];
                    if (next_idx == limit)
                    {
                        limit = limit - step; // outermost bound changes
                        continue;
                    }

                    (m_profiles[next_idx], m_profiles[next_idx + step]) = (m_profiles[next_idx + step], m_profiles[next_idx]);
                    indices[item_idx] += step;
                }
            }

            // rebind the items
            BindlistParams();

            // reselect the original selected Items
            lstParam.ClearSelected();
            // Multi-select mode is set so that all the moved indices can be selected again.
            lstParam.SelectionMode = SelectionMode.MultiExtended;
            foreach (int i in indices)
                lstParam.SelectedIndices.Add(i);
        }

        private void btnProperties_Click(object sender, EventArgs e)
        {
            propertiesToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Opens the settings dialog that fits the first selected profile's binding: a mask dialog,
        /// vector, grid, particle-track, or the general 2DV properties. The list is rebound only
        /// when the dialog is accepted.
        /// </summary>
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lstParam.SelectedItems.Count > 0)
            {
                // Only the first selected index is edited, even when several are selected.
                if (m_profiles.Count > 0)
                    m_profile = m_profiles[lstParam.SelectedIndices[0]];
                EEChart.ChartFieldBinding b = m_profile.Binding;
                if ((b == null) || (b.Parameter == null)) return;
                if (b.Kind == EEChart.ChartFieldKind.Mask)
                {
                    if (ChartProfileSettingsDialogs.ShowMaskOptions(m_profile, this))
                        BindlistParams();
                }
                else if (b.Parameter.ID == Parameters.VelVec)
                {
                    if (ChartProfileSettingsDialogs.ShowVectorOptions(m_profile, this))
                        BindlistParams();
                }
                else if (b.Parameter.ID == Parameters.Grid)
                {
                    var contourDialog = new frmGridOptions_2DV(m_profile);
                    EVRALIX.Common.Utilities.SetControlCenter(this, contourDialog);
                    if (contourDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        BindlistParams();
                    }
                }
                else if (b.Parameter.ID == Parameters.LPT)
                {
                    if (ChartProfileSettingsDialogs.ShowLptOptions(m_profile, true, this, out bool showGrid))
                    {
                        m_profile.ShowGrid = showGrid;
                        BindlistParams();
                    }
                }
                else
                {
                    var propDlg = new EFDC.frm2DVViewPropeties(m_profile);
                    // For sediment-bed fields, the layer spinner is seeded with the model's bed
                    // layer count (KB) and the request's current legacy layer option.
                    if (DomainFor(b.Parameter) == VerticalDomain.SedimentBed)
                    {
                        propDlg.SetnudSedLayer(m_model.KB, b.Request.LegacyLayerOption());
                    }
                    EVRALIX.Common.Utilities.SetControlCenter(this, propDlg);
                    if (propDlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        if (b.Parameter.Group == EVRALIX.Common.Enums.Group.SedimentBed)
                        {
                            // The record 'with' builds a new request that changes only Vertical,
                            // turning the spinner's legacy layer option back into a vertical mode
                            // while keeping the old Level.
                            b.Request = b.Request with
                            {
                                Vertical = EVRALIX.EFDC.FieldData.VerticalMode.FromLegacyLayerOption(
                                    propDlg.GetnudSedLayer(), VerticalDomain.SedimentBed, b.Request.Vertical.Level)
                            };
                        }
                        BindlistParams();
                        m_parent?.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Loads a saved layout. The loader needs a chart form, so it uses the parent if it is the
        /// right plot type, or else makes a hidden one. On OK the loaded chart, profiles and line
        /// settings are taken back into this form.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string Filter = is2DVPlot ?
                "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*" :
                "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*";

            // The selected cells are refreshed before the load, so the layout can use the current
            // cell selection.
            m_listCells = GetCells();
            if (is2DVPlot)
            {
                frmPlot2DVView frmTarget = null;
                if (m_parent is frmPlot2DVView)
                    frmTarget = m_parent as frmPlot2DVView;
                else
                {
                    frmTarget = new frmPlot2DVView(this, m_model, m_manager, -1);
                    frmTarget.Visible = false;
                }
                // The target chart is handed this form's profiles, so the loader starts from the
                // current list.
                frmTarget.EFDC_Chart.Profiles = m_profiles;
                var loadDialog2DV = new LoadLayoutDialog(frmTarget, m_model, Filter, true);
                EVRALIX.Common.Utilities.SetControlCenter(this, loadDialog2DV);
                if (loadDialog2DV.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    m_chart = frmTarget.EFDC_Chart;
                    m_profiles = frmTarget.EFDC_Chart.Profiles;
                    m_LPOpt = m_chart.LPOpt;
                    m_drapefile = m_chart.DrapeFile;
                    m_IJin = m_chart.IJin;
                    Update2Form(m_profiles);
                    isLoadLayout = true;
                }
            }
            else
            {
                frmPlotLP frmPLT = null;
                if (m_parent is frmPlotLP)
                    frmPLT = m_parent as frmPlotLP;
                else
                {
                    frmPLT = new frmPlotLP(this, m_model, m_manager);
                    frmPLT.Visible = false;
                }
                frmPLT.EFDC_Chart.Profiles = m_profiles;
                var loadDialog = new LoadLayoutDialog(frmPLT, m_model, Filter, true);
                EVRALIX.Common.Utilities.SetControlCenter(this, loadDialog);
                if (loadDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    m_chart = frmPLT.EFDC_Chart;
                    m_profiles = frmPLT.EFDC_Chart.Profiles;
                    m_LPOpt = m_chart.LPOpt;
                    m_drapefile = m_chart.DrapeFile;
                    m_IJin = m_chart.IJin;
                    Update2Form(m_profiles);
                    isLoadLayout = true;
                }
            }
        }

        /// <summary>
        /// Writes a section header, the line settings and the profile count, then one sub-section
        /// per profile named Section.Layer_NN. Example: the third profile in section "LP" goes to
        /// "LP.Layer_03". Errors are reported through ShowReadWriteFileError and not thrown.
        /// </summary>
        public void WriteToFile(string fileName, string Section)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    sw.WriteLine("[" + Section + "]");
                    // True only for the drape-file option.
                    sw.WriteLine("UserLine={0}", m_LPOpt == 0);
                    sw.WriteLine("Polyline={0}", m_drapefile);
                    sw.WriteLine("RC={0}", nudIJ.Value);
                    // "I" only for option 1; every other option, file and cells included, writes
                    // "J".
                    sw.WriteLine("IJ={0}", m_LPOpt == 1 ? "I" : "J");
                    sw.WriteLine("Layers={0}", m_profiles.Count);

                    int ip = 0;
                    foreach (ChartProfile profile in m_profiles)
                    {
                        profile.WriteIniFile(sw, Section + ".Layer_" + (ip + 1).ToString("D2"));
                        ip++;
                    }
                }
            }
            catch (Exception e)
            {
                Common.CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        /// <summary>
        /// Reads the section into the form's state, refreshes the controls, and makes the file's
        /// folder the working folder. Errors are not caught here.
        /// </summary>
        public void ReadFromFile(string fileName, string Section)
        {
            using (Common.SystemHelpers.IniFile ini = new Common.SystemHelpers.IniFile(fileName))
            {
                ReadIniFile(ini, Section);
                Update2Form(m_profiles);  // Decribe the profile
                Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(fileName));
            }
        }

        /// <summary>
        /// Rebinds lstParam to m_profiles with bloading set, so the SelectedIndexChanged calls
        /// caused by the rebind return at once. A new BindingSource is made each time so the list
        /// shows the current contents. Once the flag is cleared, setting SelectedIndex runs the
        /// handler for real, restoring SelPrf if it is in range and using 0 otherwise.
        /// </summary>
        private void BindlistParams()
        {
            bloading = true;
            if (m_profiles != null && m_profiles.Count > 0)
                lstParam.DataSource = new BindingSource(m_profiles, null);
            else
                lstParam.DataSource = null;

            lstParam.ClearSelected();
            bloading = false;
            if (lstParam.Items.Count > 0)
                lstParam.SelectedIndex = SelPrf < lstParam.Items.Count && SelPrf > 0 ? SelPrf : 0;
        }

        /// <summary>
        /// Sets the line-option radio buttons from m_LPOpt, using the codes from SelectedLPOpt. The
        /// drape-file text is set only for option 0, and the I/J control only for the other
        /// options. It then rebinds the list.
        /// </summary>
        private void Update2Form(List<ChartProfile> m_profiles)
        {
            if (m_LPOpt == 0)
            {
                rdbFile.Checked = true;
                txtDrape.Text = m_drapefile;
            }
            else
            {
                rdbFile.Checked = false;
                if (m_LPOpt == 1)
                    rdbUseI.Checked = true;
                else if (m_LPOpt == 2)
                    rdbUseJ.Checked = true;
                else if (m_LPOpt == 3)
                    rdbSelectedCells.Checked = true;
                SetIJControl(m_IJin);
            }
            BindlistParams();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string Filter = is2DVPlot ?
                "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*" :
                "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*";
            // The save dialog gets this form and the layout filter for the current plot type.
            var saveDialog = new SaveLayoutDialog(this, m_model, Filter);
            EVRALIX.Common.Utilities.SetControlCenter(this, saveDialog);
            saveDialog.ShowDialog(this);
        }


        # endregion  // Private Messages

        /// <summary>
        /// The time box and the scrollbar can be used only while a fixed time is chosen.
        /// </summary>
        private void chkFixedTime_CheckedChanged(object sender, EventArgs e)
        {
            txtTime.Enabled = chkFixedTime.Checked;
            scrollbarTime.Enabled = chkFixedTime.Checked;
        }

        private void scrollbarTime_ValueChanged(object sender, EventArgs e)
        {
            // The scrollbar value is used as an index into m_Times, so its range must match the
            // array length.
            int val = scrollbarTime.Value;
            if (m_model != null && m_Times != null)
                txtTime.Text = m_Times[val].ToString("F4");
        }

        /// <summary>
        /// On Enter, snaps the typed time down to the nearest stored time at or before it, and
        /// clamps it to the first and last times. Example: with times {0, 0.5, 1.0}, typing 0.7
        /// gives 0.5 at index 1, and typing 5 gives 1.0 at index 2. Text that does not parse
        /// becomes 0.0 and clamps like any other value.
        /// </summary>
        private void txtTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                try
                {
                    double val = Common.Parse.ParseDbl(txtTime.Text, 0.0);

                    int iterm = 0;
                    if (val <= m_Times[0])
                    {
                        val = m_Times[0];
                        iterm = 0;
                    }
                    else if (val >= m_Times[m_Times.Length - 1])
                    {
                        val = m_Times[m_Times.Length - 1];
                        iterm = m_Times.Length - 1;
                    }
                    else
                    {
                        // iT - 1 cannot go below zero here, because this branch is reached only
                        // when val is above m_Times[0].
                        for (int iT = 0; iT < m_Times.Length; iT++)
                        {
                            if (val < m_Times[iT])
                            {
                                val = m_Times[iT - 1];
                                iterm = iT - 1;
                                break;
                            }
                        }
                    }
                    txtTime.Text = val.ToString("F4");
                    scrollbarTime.Value = iterm;
                }
                catch
                {
                    // Any failure, such as m_Times not being set, resets the box to the first
                    // time, or leaves it as is if there are no times, and resets the scrollbar to
                    // 0.
                    if (m_Times != null && m_Times.Length > 0)
                        txtTime.Text = m_Times[0].ToString("F4");
                    scrollbarTime.Value = 0;
                }
            }
        }

        /// <summary>
        /// Both outputs default to 0 and change only for the matching water-quality parameters. DO
        /// gives the DO option and a cutoff, while the bio parameters and the growth factor give
        /// only a unit or option code. The DO check uses GetSelectedParameter, and the others read
        /// m_par.
        /// </summary>
        void GetWQOpt(out int wqOpt, out float DoCutOff)
        {
            wqOpt = 0;
            DoCutOff = 0.0f;

            if (GetSelectedParameter().ID == Parameters.WQ_DOX)
                ucParamOpts.GetWQDOOption(out wqOpt, out DoCutOff);
            if (m_par.ID == Parameters.WQ_Bio || m_par.ID == Parameters.WQ_Bio_Density)
            {
                wqOpt = (int)ucParamOpts.GetWQUnitOption();
            }
            else if (m_par.ID == Parameters.WQ_Growth_Factor)
                wqOpt = (int)ucParamOpts.GetWQBioGrowthFactorOption();
        }
    }
}
