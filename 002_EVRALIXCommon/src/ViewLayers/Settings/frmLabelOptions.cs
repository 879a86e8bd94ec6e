/*
 * Edits a working copy of a label list and, on OK, hands that copy back through Labels. The
 * constructor copies each TextLabel into m_list, binds it to lstLabels and selects the caller's
 * label by its X and Y position, or the first label. ShowValues copies the selected label into the
 * controls while m_IsLoading is set, so the change handlers, which see the flag and return, do not
 * write those values back. Each handler otherwise writes its control's value to every selected
 * label in m_list, leaving m_label on the last one it touched. The coordinate-system tab works
 * through the LabelLayer and keeps its result in _coordSys and _coordSysInfo until OK.
 */
using EVRALIX.Common.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using ProjNet.CoordinateSystems;
using System.Drawing;
using EVRALIX.Common.Graphics.Controls;

namespace EVRALIX.Common.ViewLayers.Settings
{
    public partial class frmLabelOptions : Form
    {
        #region Variables
        /// <summary>
        /// Working copy built in the constructor; stays null when the caller's list is null or
        /// empty, which is why the edit handlers check it before looping.
        /// </summary>
        protected LabelList m_list = null;
        /// <summary>
        /// Current label; the edit loops reassign it to each selected label in turn, so after a
        /// loop it holds the last selected one.
        /// </summary>
        protected TextLabel m_label = null;
        private string m_coordUnits = @"m";
        int prevSelectedIndex;
        /// <summary>
        /// Guard flag: while true, the selection and control handlers return at once, so
        /// programmatic updates of controls and bindings do not write back into labels.
        /// </summary>
        private bool m_IsLoading = false;
        private SymbolObject m_symbol = null;
        private Font prevSampleFont = null;
        private Font SampleFont = null;
        /// <summary>
        /// Set by the constructor from LayerOpt and afterwards mirrors chkAllLabels.
        /// </summary>
        private bool m_isAll = false;
        /// <summary>
        /// Result for the caller: holds the list passed in until OK replaces it with m_list.
        /// </summary>
        public LabelList Labels;
        /// <summary>
        /// 1 sets m_isAll outright; 2 sets it only above 100 labels and lets ShowScatterLayer show
        /// chkAllLabels below 100.
        /// </summary>
        int m_LayerOpt = 0;
        #endregion

        /// <summary>
        /// Pending coordinate system and its description text, shown on the second tab and written
        /// to the layer only by OK.
        /// </summary>
        private LabelLayer _layer;
        private CoordinateSystem _coordSys;
        private string _coordSysInfo;
        
        public frmLabelOptions(LabelList list, TextLabel label, LabelLayer layer, int LayerOpt = 0)
        {
            InitializeComponent();

            _layer = layer;
            
            // Raised before the list is bound so the SelectedIndexChanged raised by the DataSource
            // assignment returns early.
            m_IsLoading = true;
            m_label = label;
            Labels = list;
            // Stays disabled when the list is null or empty, because only the non-empty branch
            // enables it again.
            lstLabels.Enabled = false;

            if (layer != null)
            {
                _coordSys = layer.CoordSys;
                // Prefers the layer's own CoordSysInfo; if that is empty, falls back to the WKT of
                // its coordinate system, and to an empty string when there is none.
                _coordSysInfo = string.IsNullOrEmpty(_layer.CoordSysInfo) ? _coordSys?.WKT ?? "" : _layer.CoordSysInfo;
                txtCoordSys.Text = _coordSysInfo;
            }
            else
            {
                // Without a layer the coordinate tab is removed, since Define and Convert both
                // call methods on _layer.
                if (tabControl1.TabPages.Contains(tabPage2))
                {
                    tabControl1.Controls.Remove(tabPage2);
                }
            }

            // WGS84 is detected by comparing WKT strings; any other system, or none, gives "m". A
            // later CoordUnits assignment overwrites these captions.
            string xy = (_coordSys != null && _coordSys.WKT == GeographicCoordinateSystem.WGS84.WKT) ? "deg." : "m";
            lblX.Text = string.Format("X ({0}):", xy);
            lblY.Text = string.Format("Y ({0}):", xy);

            if (list != null && list.Count > 0)
            {
                // Each label is copied into a fresh TextLabel through UpdateProperties and the
                // style through GetStyle, so edits act on the copy and the caller's list is
                // untouched unless OK is pressed.
                m_list = new LabelList(list.ID);
                m_list.Style = list.Style.GetStyle();

                foreach (var item in list.Labels)
                {
                    var lb = new TextLabel();
                    lb.UpdateProperties(item, false);
                    m_list.Add(lb);
                }
                

                lstLabels.DataSource = new BindingSource(m_list, null);
                lstLabels.ClearSelected();
                // Cleared before selecting so that setting SelectedIndex runs the selection
                // handler, which fills the controls through ShowValues.
                m_IsLoading = false;

                if (m_label != null)
                {
                    for (int i = 0; i < lstLabels.Items.Count; i++)
                    {
                        var lbl = (TextLabel)lstLabels.Items[i];
                        // Matching uses exact equality of X and Y only; Z is ignored and the first
                        // match wins. With no match nothing is selected and m_label keeps the
                        // caller's object, which is not in m_list.
                        if (lbl != null && lbl.Position.X == m_label.Position.X && lbl.Position.Y == m_label.Position.Y)
                        {
                            m_label = lbl;
                            lstLabels.SelectedIndex = i;
                            prevSelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    // No label was passed, so the first copy becomes current.
                    m_label = m_list[0];
                    lstLabels.SelectedIndex = 0;
                }
                lstLabels.Enabled = true;
            }
            else
            {
                m_IsLoading = false;
            }

            m_LayerOpt = LayerOpt;
            // Example: LayerOpt 2 with 150 labels sets m_isAll; with exactly 100 it stays false,
            // since more than 100 are needed.
            if (m_LayerOpt == 1 || (m_LayerOpt == 2 && m_list != null && m_list.Count > 100))
                m_isAll = true;
        }

        /// <summary>
        /// The coordinate unit to display.
        /// </summary>
        public string CoordUnits
        {
            get { return m_coordUnits; }
            // A unit starting with "deg" switches the captions to longitude and latitude, so
            // "deg." gives "Lon. (deg.):"; any other unit, e.g. "ft", gives "X (ft):".
            set
            {
                m_coordUnits = value;
                if (m_coordUnits != null && m_coordUnits.StartsWith("deg"))
                {
                    lblX.Text = string.Format(@"Lon. ({0}):", m_coordUnits);
                    lblY.Text = string.Format(@"Lat. ({0}):", m_coordUnits);
                }
                else
                {
                    lblX.Text = string.Format(@"X ({0}):", m_coordUnits);
                    lblY.Text = string.Format(@"Y ({0}):", m_coordUnits);
                }
            }
        }


        /// <summary>
        /// Only for LayerOpt 2: the checkbox shows below 100 labels, so at exactly 100 it is hidden
        /// while the constructor still left m_isAll false.
        /// </summary>
        void ShowScatterLayer()
        {
            if (m_LayerOpt == 2)
            {
                chkAllLabels.Visible = (m_list.Count < 100 ? true : false);
            }
        }
        /// <summary>
        /// Fills the controls from the list's SelectedItem, or blanks most text boxes when there is
        /// none; the Z box is left as it was in that case.
        /// </summary>
        void ShowValues()
        {
            // Set here and cleared at the end, so on return the flag is false even if the caller
            // had set it.
            m_IsLoading = true;
            TextLabel item = null;
            if (lstLabels.Items.Count > 0)
            {
                if (lstLabels.SelectedItem is TextLabel)
                {
                    item = (TextLabel)lstLabels.SelectedItem;
                }
            }
            if (item != null)
            {
                ShowScatterLayer();
                txtLabelText.Text = item.Text;
                chkVisible.Checked = item.Visible;                
                chkShowSymbol.Checked = item.ShowSymbol;
                chkShowText.Checked = item.ShowText;
                m_symbol = item.Symbol;
                // Values are shown with two decimals, e.g. 12.345 appears as "12.35"; the stored
                // value is unchanged because the guard stops the TextChanged handlers.
                txtLabelX.Text = item.Position.X.ToString(@"F2");
                txtLabelY.Text = item.Position.Y.ToString(@"F2");
                txtLabelZ.Text = item.Position.Z.ToString(@"F2");
                txtLabelA.Text = item.Angle.ToString(@"F2");
                txtOffsetX.Text = item.Offset.X.ToString(@"F2");
                txtOffsetY.Text = item.Offset.Y.ToString(@"F2");
                // Gives the label a default style if it has none, so the assignments below can
                // read it; this changes the item itself.
                item.Style = item.Style ?? new LabelStyle();
                LabelStyle style = item.Style;
                if (style != null)
                {
                    cbxTextColor.Color = style.TextColor;
                    cbxBoxFill.Color = style.FillColor;
                    cbxTextOutline.Color = style.TextOutline;
                    cbxBoxOutline.Color = style.BoxOutline.Color;
                    lblSampleText.ForeColor = style.TextColor;

                    // An alignment value outside the three combo entries makes SelectedIndex
                    // throw; the empty catch leaves the combo showing its previous entry.
                    try
                    {
                        cbxHAlign.SelectedIndex = (int)style.HAlign;
                        cbxVAlign.SelectedIndex = (int)style.VAlign;
                    }
                    catch { };
                }
            }
            else
            {
                txtLabelText.Text = string.Empty;
                txtLabelX.Text = string.Empty;
                txtLabelY.Text = string.Empty;
                txtLabelA.Text = string.Empty;
                txtOffsetX.Text = string.Empty;
                txtOffsetY.Text = string.Empty;
            }
            m_IsLoading = false;
        }

        private void lstLabels_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            // Any index outside the list, including -1 when nothing is selected, falls back to 0.
            int index = (lstLabels.SelectedIndex >= 0 && lstLabels.SelectedIndex < m_list.Count
                ? lstLabels.SelectedIndex : 0);

            if (index < m_list.Count && m_list[index] != null)
            {
                m_IsLoading = true;
                ShowValues();
                m_IsLoading = false;
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (m_label != null)
            {
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                }
            }
        }

        /// <summary>
        /// The dialog opens on the current label's font; on OK the same Font object is given to
        /// every selected label and to the sample text.
        /// </summary>
        private void btnFont_Click(object sender, EventArgs e)
        {
            FontDialog fDialog = new FontDialog();
            if (m_label != null && m_label.Style != null)
                fDialog.Font = m_label.Style.Font;

            if (fDialog.ShowDialog(this) == DialogResult.OK)
            {
                if (m_list != null)
                {
                    for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                    {
                        m_label = m_list[lstLabels.SelectedIndices[i]];
                        if (m_label.Style == null)
                        {
                            m_label.Style = new LabelStyle();
                        }
                        LabelStyle style = m_label.Style;
                        style.Font = fDialog.Font;

                    }
                }

                // The sample label's previous font and the chosen one are kept in these fields.
                prevSampleFont = lblSampleText.Font;
                SampleFont = fDialog.Font;
                lblSampleText.Font = fDialog.Font;
            }
        }

        /// <summary>
        /// btnOK carries DialogResult.OK, so the form closes after this runs. Labels becomes
        /// m_list, which is null when the form was opened with an empty list.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_coordSys != null)
            {
                _layer.SetCoordSys(_coordSys, false);
                _layer.CoordSysInfo = _coordSysInfo;
            }

            Labels = m_list;
        }

        /// <summary>
        /// The current label's Symbol is cloned into its MarkerSettings before the dialog opens, so
        /// the dialog starts from the label's present symbol.
        /// </summary>
        private void btnSymbol_Click(object sender, EventArgs e)
        {
            if (m_label == null)
            {
                return;
            }

            m_label.MarkerSymbol = m_label.MarkerSymbol ?? new EVRALIX.Common.Graphics.Controls.MarkerSettings();
            m_label.MarkerSymbol.Symbol = m_label.Symbol.Clone();
            
            EVRALIX.Common.Graphics.Controls.MarkerSettings marker = m_label.MarkerSymbol;
            EVRALIX.Common.Graphics.Settings.frmSymbolOptions dlgS = new EVRALIX.Common.Graphics.Settings.frmSymbolOptions(marker, false);

            Utilities.SetControlCenter(this, dlgS);

            if (dlgS.ShowDialog(this) == DialogResult.OK)
            {
                // On OK every selected label receives the same MarkerSettings instance returned by
                // the dialog, and its Symbol is taken from it.
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    m_label.MarkerSymbol = dlgS.MarkerSymbol;
                    m_label.Symbol = m_label.MarkerSymbol.Symbol;
                }

                m_symbol = dlgS.MarkerSymbol.Symbol;
            }

        }

        /// <summary>
        /// Shared by Show Text and Show Symbol; each change writes both checkbox states to every
        /// selected label.
        /// </summary>
        private void chkSymbol_CheckedChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            if (m_list != null)
            {
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    m_label.ShowSymbol = chkShowSymbol.Checked;
                    m_label.ShowText = chkShowText.Checked;
                }

            }
        }

        private void chkVisible_CheckedChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            if (m_list != null)
            {
                // Writes through SelectedItems and then also to m_label, which can be outside the
                // selection when the constructor found no match.
                foreach (var item in lstLabels.SelectedItems)
                {
                    var lb = (TextLabel)item;
                    lb.Visible = chkVisible.Checked;
                }
            }
            if (m_label != null)
            {
                m_label.Visible = chkVisible.Checked;
            }

            // Show Symbol and Show Text are usable only while Visible is ticked; ShowValues does
            // not run this, since the handler returns while loading.
            chkShowSymbol.Enabled = chkVisible.Checked;
            chkShowText.Enabled = chkVisible.Checked;
        }

        private void cbxTextColor_ColorChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }            

            // The chosen color goes to every selected label's style, creating a style where
            // missing, and to the sample text.
            Color cl = cbxTextColor.Color;
            if (m_list != null)
            {
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    if (m_label.Style == null)
                    {
                        m_label.Style = new LabelStyle();
                    }
                    LabelStyle style = m_label.Style;
                    style.TextColor = cl;

                }
            }

            lblSampleText.ForeColor = cl;
        }

        private void cbxBoxFill_ColorChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            Color cl = cbxBoxFill.Color;

            if (m_list != null)
            {
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    if (m_label.Style == null)
                    {
                        m_label.Style = new LabelStyle();
                    }
                    LabelStyle style = m_label.Style;
                    style.FillColor = cl;
                    // Fill is switched off only for Color.Transparent itself; since Color equality
                    // also compares the name, a color built from ARGB with zero alpha still counts
                    // as filled.
                    style.IsBgFilled = cl != Color.Transparent ? true : false;

                }
            }

            lblSampleText.BackColor = cl;
        }

        private void cbxTextOutline_ColorChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            // Outlining is turned on for any color other than Color.Transparent; the sample text
            // does not show the outline.
            Color cl = cbxTextOutline.Color;

            if (m_list != null)
            {
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    if (m_label.Style == null)
                    {
                        m_label.Style = new LabelStyle();
                    }
                    LabelStyle style = m_label.Style;
                    style.TextOutline = cl;

                    style.IsOutlined = cl != Color.Transparent ? true : false;
                }
            }

        }

        private void cbxBoxOutline_ColorChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            Color cl = cbxBoxOutline.Color;

            if (m_list != null)
            {
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    if (m_label.Style == null)
                    {
                        m_label.Style = new LabelStyle();
                    }
                    LabelStyle style = m_label.Style;
                    // Assumes the style's BoxOutline object exists; a color other than Transparent
                    // also makes the box visible.
                    style.BoxOutline.Color = cl;

                    style.IsBoxVisible = cl != Color.Transparent ? true : false;
                }
            }

        }

        private void cbxHAlign_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            // The combo position is cast straight to HorizontalAlignment, so item order must
            // follow the enum values; -1 and indices of 3 or more are ignored.
            int index = cbxHAlign.SelectedIndex;

            if (m_list != null)
            {
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    if (m_label.Style == null)
                    {
                        m_label.Style = new LabelStyle();
                    }
                    LabelStyle style = m_label.Style;
                    if (index >= 0 && index < 3)
                    {
                        style.HAlign = (HorizontalAlignment)index;
                    }
                }
            }
        }

        private void cbxVAlign_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            // The position is cast to VisualStyles.VerticalAlignment, whose values 0, 1 and 2 are
            // Top, Center and Bottom, matching the combo items.
            int index = cbxVAlign.SelectedIndex;
            if (m_list != null)
            {
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    if (m_label.Style == null)
                    {
                        m_label.Style = new LabelStyle();
                    }
                    LabelStyle style = m_label.Style;
                    if (index >= 0 && index < 3)
                    {
                        style.VAlign = (System.Windows.Forms.VisualStyles.VerticalAlignment)index;
                    }
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            if (m_list == null)
            {
                return;
            }

            // Positions of the selected items are collected first, so removal does not depend on
            // the selection while the list changes.
            var inds = new List<int>();
            foreach (var item in lstLabels.SelectedItems)
            {
                inds.Add(lstLabels.Items.IndexOf(item));
            }

            // Removing from the end keeps the remaining positions valid; with positions 1 and 3
            // selected, 3 goes before 1.
            for (int i = m_list.Count - 1; i >= 0; i--)
            {
                if (inds.Contains(i))
                {
                    m_list.RemoveAt(i);
                }
            }

            if (m_list != null && m_list.Count > 0)
            {
                // Rebinding refreshes the list; ClearSelected then runs the selection handler with
                // no guard, which ends in ShowValues.
                lstLabels.DataSource = new BindingSource(m_list, null);
                lstLabels.ClearSelected();
            }
            else
            {
                // An emptied list is unbound rather than bound to an empty source.
                lstLabels.DataSource = null;
            }
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // removes selected nodes from list box.
            foreach (var index in lstLabels.SelectedIndices.Cast<int>().Select(x => x).Reverse())
            {
                m_list.RemoveAt(index);
            }

            // The rebinding runs under the guard and ShowValues is called directly to refresh the
            // controls.
            m_IsLoading = true;
            lstLabels.DataSource = new BindingSource(m_list, null);           
            ShowValues();
            m_IsLoading = false;

            // Once no labels remain, the Apply button is hidden.
            if (m_list.Count < 1)
            {
                btnApply.Visible = false;
            }
        }

        private void removeAllItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            m_IsLoading = true;
            m_list.Clear();
            lstLabels.DataSource = null;
            // With nothing bound, ShowValues blanks the text boxes.
            ShowValues();
            m_IsLoading = false;
        }

        /// <summary>
        /// Handles Select All Labels: selects each item under the guard, so the controls are not
        /// refreshed while the loop runs.
        /// </summary>
        private void moveUpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_IsLoading = true;
            for (int i = 0; i < lstLabels.Items.Count; i++)
            {
                lstLabels.SelectedIndex = i;
            }
            m_IsLoading = false;
        }

        private void mnuNoneSelect_Click(object sender, EventArgs e)
        {
            // Not guarded: the selection handler runs, falls back to index 0 and calls ShowValues,
            // which finds no SelectedItem and blanks the text boxes.
            lstLabels.ClearSelected();
        }

        private void lstLabels_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The context menu opens at the mouse position over the list on a right click.
                contextMenuStrip1.Show(lstLabels, e.Location);
            }
        }
        private void chkAllLabels_CheckedChanged(object sender, EventArgs e)
        {
            if (chkAllLabels.Checked == true)
            {
                m_isAll = true;
            }
            else
            {
                m_isAll = false;
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Runs on every keystroke. A failed TryParse gives 0, so typing "-" first sets X to 0 for
        /// each selected label; Y and Z keep each label's own values.
        /// </summary>
        private void txtLabelX_TextChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            if (m_list != null)
            {
                double d1, d2, d3;
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    d2 = m_label.Position.Y;
                    d3 = m_label.Position.Z;
                    double.TryParse(txtLabelX.Text, out d1);
                    m_label.Position = new Point3D(d1, d2, d3);                    
                }
            }            
        }

        /// <summary>
        /// Same as the X handler, for Y; X and Z come from each label.
        /// </summary>
        private void txtLabelY_TextChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            if (m_list != null)
            {
                double d1, d2, d3;
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    d1 = m_label.Position.X;
                    d3 = m_label.Position.Z;
                    double.TryParse(txtLabelY.Text, out d2);
                    m_label.Position = new Point3D(d1, d2, d3);
                }
            }            
        }

        /// <summary>
        /// Same as the X handler, for Z; X and Y come from each label.
        /// </summary>
        private void txtLabelZ_TextChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            if (m_list != null)
            {
                double d1, d2, d3;
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    d1 = m_label.Position.X;
                    d2 = m_label.Position.Y;
                    double.TryParse(txtLabelZ.Text, out d3);
                    m_label.Position = new Point3D(d1, d2, d3);
                }
            }
        }

        /// <summary>
        /// Offsets are floats; a text that does not parse sets X to 0 and each label keeps its own
        /// Y offset.
        /// </summary>
        private void txtOffsetX_TextChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            if (m_list != null)
            {
                float f1, f2;
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    f2 = m_label.Offset.Y;
                    float.TryParse(txtOffsetX.Text, out f1);
                    m_label.Offset = new PointF(f1, f2);
                }
            }
            
        }

        /// <summary>
        /// Same as the X offset, for Y; each label keeps its own X offset.
        /// </summary>
        private void txtOffsetY_TextChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            if (m_list != null)
            {
                float f1, f2;
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    f1 = m_label.Offset.X;
                    float.TryParse(txtOffsetY.Text, out f2);
                    m_label.Offset = new PointF(f1, f2);
                }
            }
            
        }

        /// <summary>
        /// The angle is parsed once per selected label; text that does not parse gives an angle of
        /// 0.
        /// </summary>
        private void txtLabelA_TextChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            if (m_list != null)
            {
                float f1;
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    m_label = m_list[lstLabels.SelectedIndices[i]];
                    float.TryParse(txtLabelA.Text, out f1);
                    m_label.Angle = f1;
                }
            }
        }

        private void cbxTextColor_Load(object sender, EventArgs e)
        {

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Every selected label gets the new text; the list is then rebound so the items show the
        /// new text.
        /// </summary>
        private void txtLabelText_TextChanged(object sender, EventArgs e)
        {
            if (m_IsLoading)
            {
                return;
            }

            if (m_list != null)
            {
                // Selected positions are saved here because rebinding drops the selection.
                int[] indicies = new int[lstLabels.SelectedIndices.Count];
                for (int i = 0; i < lstLabels.SelectedIndices.Count; i++)
                {
                    indicies[i] = lstLabels.SelectedIndices[i];

                    m_label = m_list[indicies[i]];
                    m_label.Text = txtLabelText.Text;
                }


                // Rebinding and restoring the selection run under the guard, so ShowValues does
                // not overwrite the text box being typed in.
                m_IsLoading = true;
                lstLabels.DataSource = null;
                lstLabels.DataSource = new BindingSource(m_list, null);
                lstLabels.ClearSelected();
                for (int i = 0; i < indicies.Length; i++)
                {
                    lstLabels.SelectedIndex = indicies[i];
                }
                m_IsLoading = false;
            }
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            // The layer method changes the layer's coordinate system itself; on success the form
            // copies the result for display and for OK.
            if (_layer.DefineCoordinateSystemClick())
            {
                _coordSys = _layer.CoordSys;
                _coordSysInfo = _layer.CoordSysInfo;
                txtCoordSys.Text = _coordSysInfo;
            }
        }

        private void btnConvertTo_Click(object sender, EventArgs e)
        {
            // Same flow as Define, using the layer's conversion method.
            if (_layer.ConvertCoordinatesClick())
            {
                _coordSys = _layer.CoordSys;
                _coordSysInfo = _layer.CoordSysInfo;
                txtCoordSys.Text = _coordSysInfo;
            }
        }

        private void AddNewMenuItem_Click(object sender, EventArgs e)
        {
            // The new label sits at the origin with a default caption, is appended, and then
            // becomes selected and current.
            TextLabel lb = new TextLabel(0d, 0d, 0d, "New Label");
            m_list.Add(lb);

            // Rebinding and selecting run under the guard; ShowValues is then called directly to
            // show the new label.
            m_IsLoading = true;
            lstLabels.DataSource = null;
            lstLabels.DataSource = new BindingSource(m_list, null);
            lstLabels.ClearSelected();
            int index = m_list.Count - 1;
            lstLabels.SelectedIndex = index;
            m_label = m_list[index];
            ShowValues();
            m_IsLoading = false;
        }
    }
}
