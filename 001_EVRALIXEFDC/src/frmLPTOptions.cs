/*
 * Edits the display options of a particle-track layer in a modal dialog with OK and Cancel. The
 * constructor builds a working list of groups from the layer's DrifterGroup list, and ShowValues
 * fills the controls from the layer and from the group at igrp. Per-group handlers write symbol,
 * line and visibility edits into the working groups for every selected list item. The initial,
 * current or exit symbol is chosen by which position radio is checked. The bloading flag and
 * Focused checks stop programmatic control updates from being written back. On OK, GetValues
 * copies the controls into the layer and redraws it; Cancel restores only LayerOption.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    public partial class frmLPTOptions : Form
    {
        /// <summary>
        /// The layer is read in ShowValues and written in GetValues. A few handlers write to it at
        /// once: the outline settings handlers and cbxColorBy_SelectedIndexChanged.
        /// </summary>
        LPTLayer m_layer;       // DrifterLayer being edited
        /// <summary>
        /// Holds the symbol most recently loaded into the controls. The pixel, meter and
        /// simple-symbol handlers repoint it to a selected group's own symbol, and
        /// chkOpenGLPoint_CheckedChanged later reads its Style.
        /// </summary>
        SymbolObject m_symbol = null;   // current symbol being setup.

        /// <summary>
        /// While true, handlers that write into groups return early, so values set in code are not
        /// copied to the selection. It starts true so events raised during construction are
        /// ignored; the Symbol setter clears it.
        /// </summary>
        bool bloading = true;   // flag
        /// <summary>
        /// Working copies edited by the dialog. They are bound to lbxGroups, and GetValues hands
        /// them to the layer.
        /// </summary>
        List<EEDrifterGroup> m_groups;
        /// <summary>
        /// Starts as the layer's own list; GetValues repoints it to m_groups.
        /// </summary>
        List<EEDrifterGroup> m_groupsOrg;
        /// <summary>
        /// Index of the group whose values are currently shown in the group controls. It starts at
        /// 0 and follows lbxGroups.SelectedIndex.
        /// </summary>
        int igrp = 0;
        /// <summary>
        /// Used only as the loop variable in colorboxFill_Click.
        /// </summary>
        EEDrifterGroup m_group;
        /// <summary>
        /// After SetValuesGroup this refers to the displayed group's own pen, because the
        /// DrifterTrace setter stores the pen it is given.
        /// </summary>
        Pen driftertrace = new Pen(Color.White, 1);
        /// <summary>
        /// Chosen by the caller. When true, the grid checkbox is shown, and the opacity checkbox,
        /// the opacity slider and its label are hidden.
        /// </summary>
        public bool isView2DV;
        /// <summary>
        /// Seeds chkShowGrid. GetValues writes the checkbox back here so the caller can read it
        /// after OK.
        /// </summary>
        public bool isGrid;
        /// <summary>
        /// Set by a rename or a reorder. GetValues then also replaces the LPT module's group list.
        /// </summary>
        private bool isChanged = false;
        /// <summary>
        /// LayerOption as it was on entry. btnCancel_Click restores it because the Colored By combo
        /// changes it while the dialog is open.
        /// </summary>
        private int lyrOpt;

        public frmLPTOptions(LPTLayer layer, bool is2DV = false, bool isgrid = false)
        {
            // The controls must exist before GroupStyleSettings fills the style lists and before
            // ShowValues sets them.
            InitializeComponent();
            // Saved before anything can change it, so Cancel can undo live edits made through the
            // Colored By combo.
            lyrOpt = layer.LayerOption;
            m_layer = layer;
            isView2DV = is2DV;
            isGrid = isgrid;

            // The style combos must hold their items before SetValuesGroup sets their
            // SelectedIndex.
            GroupStyleSettings();

            // create a original group list
            m_groupsOrg = layer.DrifterGroup;

            // create a list of groups for editing
            m_groups = new List<EEDrifterGroup>();
            // Each new group gets its position in the original list. It is then filled from the
            // original through Get, so edits go to m_groups and not to the layer's list until OK.
            int i = 0;
            foreach(EEDrifterGroup dr in m_groupsOrg)
            {
                EEDrifterGroup drnew = new EEDrifterGroup(m_layer.Model, i);
                drnew.Get(dr);
                m_groups.Add(drnew);
                i++;
            }

            // init the controls
            ShowValues();

            SetToolTips();
        }

        private void SetToolTips()
        {
            // These tooltips are set after the designer's own, so for btnSameColor they replace
            // the designer text. The position radio handlers later replace it again.
            ToolTip tooltip = toolTip1;
            tooltip.SetToolTip(btnSameColor, "Make symbol fill color the same as the Initial Position symbol for selected group(s).");
            tooltip.SetToolTip(rdbSymbol, "Display history particle symbol.");

            tooltip.SetToolTip(chkShowIP, "Show the Initial Position of the tracks.");
            tooltip.SetToolTip(chkShowExit, "Show all particles at the last valid position (at exit point for animations).");

            tooltip.SetToolTip(colorboxBGColor, "Background color of model domain.");

            tooltip.SetToolTip(rdbMeters, "Show symbol size in meters.");
            tooltip.SetToolTip(rdbPixels, "Show symbol size in pixels.");
            tooltip.SetToolTip(txtPrecision, "Format for displaying min./max. values in the legend. Double click to change the format");
        }

        /// <summary>
        /// Load in controls from the object
        /// </summary>
        public void ShowValues()
        {
            // With no layer, the controls keep their designer defaults.
            if (m_layer != null)
            {
                txtName.Text = m_layer.Name;
                chkVisible.Checked = m_layer.IsVisible;

                // The grid checkbox applies only to the 2DV view, but its checked state is still
                // copied back to isGrid on OK.
                chkShowGrid.Visible = isView2DV; // Visible only in Grid
                chkShowGrid.Checked = isGrid;

                chkShowLegend.Checked = m_layer.IsLegendOn;
                chkShowExit.Checked = m_layer.ShowExit;
                chkShowIP.Checked = m_layer.ShowIP;
                // Binding while bloading is still true makes the SelectedIndexChanged this raises
                // return early, before it can save or load group values.
                lbxGroups.DataSource = new BindingSource(m_groups, null);

                // Setting this checks the Use Symbol radio, which is wired to
                // rdbCurPos_CheckedChanged. That handler acts only when the Current Position radio
                // is checked.
                rdbSymbol.Checked = m_layer.UseSymbTrack;
                chkOpacity.Visible = !isView2DV;
                chkOpacity.Checked = m_layer.UseOpacity;
                rdbTimeRelease.Checked = m_layer.UseTimeRelease;

                // Only 0 to 5 are valid indexes into the six Colored By items (None, Elevation,
                // Depth, Layer, Time, Group). Anything else falls back to 0, so LayerOption 7
                // shows "None". Setting the index raises cbxColorBy_SelectedIndexChanged, which
                // writes LayerOption and calls Update2DH.
                cbxColorBy.SelectedIndex = m_layer.LayerOption >= 0 && m_layer.LayerOption < 6 ? m_layer.LayerOption : 0;

                // The ramp settings apply only when color comes from data: 0 (None) and 5 (Group)
                // use symbol fill colors instead.
                grpColorRamp.Enabled = cbxColorBy.SelectedIndex != 0 && cbxColorBy.SelectedIndex != 5 ? true : false;

                chkShowOutLine.Checked = m_layer.IsDomain_Outline;
                // The outline editor is usable only while the outline is shown.
                // chkShowOutLine_CheckedChanged keeps this in step afterwards.
                outlineSettings.Enabled = chkShowOutLine.Checked;
                outlineSettings.Style = m_layer.DomainOutLine;
                outlineSettings.ColorBox.BackColor = m_layer.DomainOutLine.Color;
                outlineSettings.Invalidate();

                chkReverse.Checked = m_layer.ColorRamp.IsReverse;
                // This overwrites the min and max text that the Colored By handler wrote a moment
                // ago, using the layer's current ramp. It shows four decimals, so 2.5 is shown as
                // "2.5000".
                txtMinVal.Text = m_layer.ColorRamp.MinValue.ToString("F4");
                txtMaxVal.Text = m_layer.ColorRamp.MaxValue.ToString("F4");
                txtPrecision.Text = m_layer.Format;

                chkAutoScaleView.Checked = m_layer.IsAutoScaleView;
                chkClipRanges.Checked = m_layer.IsClipRange;

                // Setting the ramp lets the combo show the layer's ramp. GetValues later takes
                // whatever item is selected.
                cbxColorRamp.ColorRamp = m_layer.ColorRamp;
                // Checking this raises chkAutoRange_CheckedChanged, which enables or disables the
                // manual range controls. When checked, it also refills the min and max text from
                // MinVal and MaxVal.
                chkAutoRange.Checked = m_layer.ColorRamp.IsAuto;

                colorboxBGColor.Color = m_layer.BGColor;
                // If this changes the check state, chkOpenGLPoint_CheckedChanged runs now, before
                // any group symbol is loaded. When checked, it forces style index 1 and pixel
                // units.
                chkOpenGLPoint.Checked = m_layer.NoSymStyle;
                // Opacity is read as a byte elsewhere, so it fits the slider's 0 to 255 range.
                // GetValues casts it back with (byte).
                trackBarOpacity.Value = (int)m_layer.ColorRamp.Opacity;
                trackBarOpacity.Visible = !isView2DV;
                label11.Visible = !isView2DV;
                
                colorbxUnder.Color = m_layer.ColorRamp.UnderColor;
                colorbxOver.Color = m_layer.ColorRamp.OverColor;
                // When the LPT module reports no symbol style, the simple point drawing is forced
                // and the user cannot clear it.
                if (m_layer.Model.LPTModule.NoSymbolStyle())
                {
                    chkOpenGLPoint.Checked = true;
                    chkOpenGLPoint.Enabled = false;
                }
                else
                    chkOpenGLPoint.Enabled = true;

                // m_groups needs at least one group here, because igrp is 0 and is used as an
                // index.
                SetValuesGroup(m_groups[igrp]);

                // Track options apply only when the layer's TimeOption is non-zero.
                grpTrackOptions.Visible = m_layer.TimeOption != 0;
                // Passes false in a 3D view, which hides clipping, background domain, simple
                // symbol, size and unit controls.
                ShowControl3D(!m_layer.IsView3D);
            }
        }

        /// <summary>
        /// Only changes visibility. Hidden controls keep their values, and GetValues still reads
        /// them.
        /// </summary>
        private void ShowControl3D(bool show)
        {
            chkClipRanges.Visible = show;
            grpBackgroundDomain.Visible = show;

            chkOpenGLPoint.Visible = show;
            nudSize.Visible = show;
            label16.Visible = show;
            rdbPixels.Visible = show;
            rdbMeters.Visible = show;
        }

        private void SetValuesGroup(EEDrifterGroup dgrp)
        {
            //show visibility of group
            chkShowGrp.Checked = dgrp.IsVisible;
            // Reads m_groups[igrp] rather than dgrp. The two are the same object because every
            // caller passes m_groups[igrp].
            txtGroupName.Text = m_groups[igrp].ID;
            // The setter loads the group's pen into the line color, style and width controls.
            // Those controls' handlers ignore the change because the controls are not focused.
            DrifterTrace = dgrp.DrifterTrace;
            // Loads whichever of the three symbols the checked position radio selects. If none is
            // checked, the controls keep their previous symbol.
            if (rdbInitPos.Checked)
                Symbol = dgrp.SymbolIC;
            else if (rdbCurPos.Checked)
                Symbol = dgrp.Symbol;
            else if (rdbExitPos.Checked)
                Symbol = dgrp.SymbolExit;

            // Guarantees a symbol for the colorbox Load handlers and for
            // chkOpenGLPoint_CheckedChanged, which read m_symbol without a null check.
            if (m_symbol == null) m_symbol = new SymbolObject(SymbolStyle.Circle, Color.Yellow);

            // Fill and line color controls matter only when colors do not come from the ramp. That
            // means the exit position, or Colored By None (0) or Group (5). For example, Depth (2)
            // with Current Position hides them.
            bool vis = rdbExitPos.Checked || (m_layer.LayerOption == 0 || m_layer.LayerOption == 5);
            label17.Visible = vis;
            colorboxFill.Visible = vis;
            btnSameColor.Visible = vis;
            colorbxLineColor.Visible = vis;
            label10.Visible = vis;
        }

        /// <summary>
        /// Stores the symbol built from the controls into the displayed group's active slot.
        /// lbxGroups_SelectedIndexChanged calls it before igrp moves to another group, so unsaved
        /// edits are kept.
        /// </summary>
        private void GetValuesGroup()
        {
            if (rdbInitPos.Checked)
                m_groups[igrp].SymbolIC = this.Symbol;
            else if (rdbCurPos.Checked)
                m_groups[igrp].Symbol = this.Symbol;
            else if (rdbExitPos.Checked)
                m_groups[igrp].SymbolExit = this.Symbol;
        }

        /// <summary>
        /// Transfer the values from the controls back to the object
        /// </summary>
        private void GetValues()
        {
            if (m_layer != null)
            {
                // This flag is set again further down, after all the ramp fields are written.
                m_layer.IsUserChanged = true;
                m_layer.Name = txtName.Text;
                m_layer.IsVisible = chkVisible.Checked;
                m_layer.IsLegendOn = chkShowLegend.Checked;
                m_layer.ShowExit = chkShowExit.Checked;
                m_layer.ShowIP = chkShowIP.Checked;

                isGrid = chkShowGrid.Checked;
                m_layer.UseSymbTrack = rdbSymbol.Checked;
                m_layer.UseOpacity = chkOpacity.Checked;
                m_layer.NoSymStyle = chkOpenGLPoint.Checked;
                m_layer.LayerOption = cbxColorBy.SelectedIndex;
                m_layer.UseTimeRelease = rdbTimeRelease.Checked;

                EEDrifterGroup dgrp = null;
                // Every selected group receives the symbol built from the controls for the active
                // position. Each read of Symbol creates a new SymbolObject, so the groups do not
                // share one instance.
                for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
                {
                    dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                    if (dgrp != null)
                    {
                        if (this.rdbInitPos.Checked)
                        {
                            dgrp.SymbolIC = this.Symbol;
                        }
                        else if (this.rdbCurPos.Checked)
                        {
                            dgrp.Symbol = this.Symbol;
                        }
                        else if (rdbExitPos.Checked)
                            dgrp.SymbolExit = this.Symbol;
                        // Copies the NoStyle value back from a new Symbol built from the same
                        // checkbox, so the checkbox keeps the same state.
                        chkOpenGLPoint.Checked = Symbol.NoStyle;
                    }
                }

                // save the list
                m_groupsOrg = m_groups;

                // transfer to the drifter layer
                m_layer.DrifterGroup = this.m_groupsOrg;
                // Only a rename or a reorder also replaces the LPT module's own group list.
                if(isChanged)
                    m_layer.Model.LPTModule.DrifterGroup = this.m_groupsOrg;

                // The ramp must be replaced before the flags below are set, because they are set
                // on this newly selected ramp object.
                m_layer.ColorRamp = (ColorRamp)cbxColorRamp.SelectedItem;
                m_layer.ColorRamp.IsAuto = chkAutoRange.Checked;

                m_layer.ColorRamp.IsReverse = chkReverse.Checked;
                m_layer.Format = txtPrecision.Text;
                m_layer.BGColor = colorboxBGColor.Color;
                m_layer.IsDomain_Outline = chkShowOutLine.Checked;
                m_layer.DomainOutLine = outlineSettings.Style;

                m_layer.IsClipRange = chkClipRanges.Checked;
                m_layer.ColorRamp.UnderColor = colorbxUnder.Color;
                m_layer.ColorRamp.OverColor = colorbxOver.Color;
                // The slider's 0 to 255 range fits a byte, so the cast never truncates.
                m_layer.ColorRamp.Opacity = (byte)trackBarOpacity.Value;

                m_layer.IsAutoScaleView = chkAutoScaleView.Checked;

                m_layer.IsUserChanged = true;

                // Auto range lets the layer choose limits. Otherwise the typed texts are parsed,
                // with the layer's Min and Max passed as fallback values. For example, min "0.5"
                // and max "12" give limits 0.5 to 12.
                if (chkAutoRange.Checked)
                {
                    m_layer.SetAutoColorRange();
                }
                else
                {
                    float min = Parse.ParseFltSafe(txtMinVal.Text, m_layer.Min, "");
                    float max = Parse.ParseFltSafe(txtMaxVal.Text, m_layer.Max, "");
                    m_layer.ColorRamp.SetLimits(min, max);
                }

                // update drawing
                m_layer.ReDraw();
            }
        }

        /// <summary>
        /// Transfer Stuff
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // btnOK has DialogResult OK, so the form closes after the values are transferred.
            GetValues();
        }

        /// <summary>
        /// Deal with Different Group Types
        /// Changing Visibiltity
        /// </summary>
        private void rdbInitPos_CheckedChanged(object sender, EventArgs e)
        {
            // This also runs for the Use Line and Time Since Release radios wired to it. It acts
            // only while the Initial Position radio is checked, and does nothing on the uncheck
            // event.
            if (rdbInitPos.Checked)
            {
                // If making the fill box visible raises its Load handler, the color it sets passes
                // through colorboxFill_ColorChanged into colorboxFill_Click. That method returns
                // while bloading is true, so the selected groups are not changed.
                bloading = true; // keeps the Fill Color of the Current & Exit position unchanged

                // Unlike SetValuesGroup, this checks only the Colored By option, because the exit
                // position is not active here.
                bool vis = m_layer.LayerOption == 0 || m_layer.LayerOption == 5;

                if (!vis)
                {
                    label17.Visible = false;
                    colorboxFill.Visible = false;
                    btnSameColor.Visible = false;
                    
                }
                else
                {
                    label17.Visible = true;
                    colorboxFill.Visible = true;
                    btnSameColor.Visible = true;
                }
                bloading = false;

                // Loading the symbol comes after bloading is cleared, because the Symbol setter
                // manages the flag itself.
                Symbol = m_groups[igrp].SymbolIC;
                toolTip1.SetToolTip(btnSameColor, "Make symbol fill color the same as the Current Position symbol for selected group(s).");
            }
        }

        /// <summary>
        /// Set Visibility
        /// </summary>
        private void rdbCurPos_CheckedChanged(object sender, EventArgs e)
        {
            // This also runs for Use Symbol and Release Time, but acts only while the Current
            // Position radio is checked.
            if (rdbCurPos.Checked)
            {
                bloading = true; // keeps the Fill Color of the Initial & Exit position unchanged
                bool vis = m_layer.LayerOption == 0 || m_layer.LayerOption == 5;

                if (!vis)
                {
                    label17.Visible = false;
                    colorboxFill.Visible = false;
                    btnSameColor.Visible = false;
                }
                else
                {
                    label17.Visible = true;
                    colorboxFill.Visible = true;
                    btnSameColor.Visible = true;
                }
                bloading = false;
                // Shows the current-position symbol of the displayed group.
                Symbol = m_groups[igrp].Symbol;
                toolTip1.SetToolTip(btnSameColor, "Make symbol fill color the same as the Initial Position symbol for selected group(s).");
            }
        }

        private void lbxGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Random coloring is offered only when more than one group is selected.
            btnRanColor.Visible = lbxGroups.SelectedItems.Count > 1;

            // Selection changes caused by rebinding or restoring selections in code are ignored
            // here.
            if (bloading) return;

            // see if group changed
            if (igrp != lbxGroups.SelectedIndex)
            {
                // Saves the old group only if igrp is a valid index. After a reorder, igrp may
                // point to a different group than the one shown.
                if (igrp >= 0 && igrp < m_groups.Count && m_groups[igrp] != null)
                    GetValuesGroup();
            }

            // With several items selected, SelectedIndex gives a single index. It is −1 when
            // nothing is selected, which the check below excludes.
            igrp = lbxGroups.SelectedIndex;
            if (igrp >= 0 && igrp < m_groups.Count && m_groups[igrp] != null)
            {
                // Loading a group sets many controls. The flag stops their handlers from copying
                // those values into the selected groups.
                bloading = true;
                SetValuesGroup(m_groups[igrp]);
                bloading = false;
            }
        }

        private void outlineSettings_StyleChanged(object sender, EventArgs e)
        {
            // Outline edits are written to the layer at once, not on OK. They apply only while the
            // layer's own outline flag is on.
            if (bloading || m_layer == null) return;

            if (m_layer.IsDomain_Outline)
                m_layer.DomainOutLine = outlineSettings.Style;
        }

        private void outlineSettings_SizeChanged(object sender, EventArgs e)
        {
            if (bloading || m_layer == null) return;

            if (m_layer.IsDomain_Outline)
                m_layer.DomainOutLine.Width = (float)outlineSettings.Width;
        }

        private void outlineSettings_SystemColorsChanged(object sender, EventArgs e)
        {
            if (bloading || m_layer == null) return;

            if (m_layer.IsDomain_Outline)
                m_layer.DomainOutLine.Color = outlineSettings.Style.Color;
        }

        #region "Track Type"
        private void chkShowTrack_CheckedChanged(object sender, EventArgs e)
        {
            if (bloading) return;

            //Don't use this for the moment.
            for (int i = 0; i < this.lbxGroups.SelectedItems.Count; i++)
            {
                EEDrifterGroup dgrp = m_groups[igrp];
            }
        }

        #endregion

        #region "Color Fill"

        private void cbxColorBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 (None) and 5 (Group) color by symbol, so the ramp settings are disabled for
            // them.
            if (cbxColorBy.SelectedIndex == 0 || cbxColorBy.SelectedIndex == 5)
            {
                grpColorRamp.Enabled = false;
            }
            else
                grpColorRamp.Enabled = true;

            // Time coloring (index 4) offers release time or time since release.
            rdbTimeGlobal.Visible = cbxColorBy.SelectedIndex == 4;
            rdbTimeRelease.Visible = cbxColorBy.SelectedIndex == 4;
            // The new option is written to the layer at once, so Update2DH and the fill visibility
            // check below can use it. Cancel puts back the saved lyrOpt.
            m_layer.LayerOption = cbxColorBy.SelectedIndex;
            bool vis = rdbExitPos.Checked || (m_layer.LayerOption == 0 || m_layer.LayerOption == 5);
            label17.Visible = vis;
            colorboxFill.Visible = vis;
            btnSameColor.Visible = vis;
            colorbxLineColor.Visible = vis;
            label10.Visible = vis;
            // Refreshes the layer for the new option, then shows the resulting ramp limits with
            // four decimals.
            m_layer.Update2DH();
            txtMinVal.Text = m_layer.ColorRamp.MinValue.ToString("F4");
            txtMaxVal.Text = m_layer.ColorRamp.MaxValue.ToString("F4");
        }

        private void chkAutoRange_CheckedChanged(object sender, EventArgs e)
        {
            // Manual limits, clipping and out-of-range colors apply only without automatic range.
            txtMinVal.Enabled = !chkAutoRange.Checked;
            txtMaxVal.Enabled = !chkAutoRange.Checked;
            chkClipRanges.Enabled = !chkAutoRange.Checked;
            colorbxUnder.Enabled = !chkAutoRange.Checked;
            colorbxOver.Enabled = !chkAutoRange.Checked;

            if (chkAutoRange.Checked == true)
            {
                // Shows the layer's MinVal and MaxVal without a fixed format. This differs from
                // the F4 ramp limits shown elsewhere.
                txtMinVal.Text = m_layer.MinVal.ToString();
                txtMaxVal.Text = m_layer.MaxVal.ToString();
                chkAutoScaleView.Enabled = true;
            }
            else
            {
                // Auto-scaling with the view needs automatic range. Turning auto range off
                // therefore clears and locks auto-scale, which is the reverse of the lock set in
                // chkAutoScaleView_CheckedChanged.
                chkAutoScaleView.Checked = false;
                chkAutoScaleView.Enabled = false;
            }
        }
        #endregion

        private void tbxGroupName_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter renames the displayed group at once, without the confirmation asked on Leave.
            // Since the ID then matches the text, a later Leave does not ask again.
            if (e.KeyCode == Keys.Return && igrp >= 0 && igrp < m_groups.Count)
            {
                m_groups[igrp].ID = txtGroupName.Text;
                //need to record selection
                int[] sl = new int[lbxGroups.SelectedIndices.Count];
                // Rebinding drops the selection, so the indices are saved first and restored
                // afterwards.
                for (int i = 0; i < sl.Length; i++)
                    sl[i] = lbxGroups.SelectedIndices[i];
                // Keeps the selection events raised by rebinding from saving or loading group
                // values.
                bloading = true;
                lbxGroups.DataSource = new BindingSource(m_groups, null);
                lbxGroups.ClearSelected();
                lbxGroups.SelectionMode = SelectionMode.MultiExtended;
                for (int i = 0; i < sl.Length; i++)
                    lbxGroups.SelectedIndices.Add(sl[i]);

                bloading = false;
                // A rename makes OK also replace the LPT module's group list.
                isChanged = true;
            }
        }

        private void colorboxBGColor_Load(object sender, EventArgs e)
        {
            // Ignored while loading. Afterwards it resets the box to the layer's background color.
            if (bloading || m_layer == null) return;

            colorboxBGColor.Color = m_layer.BGColor;
        }

        #region Init_Linesettings

        private void chkShowOutLine_CheckedChanged(object sender, EventArgs e)
        {
            outlineSettings.Enabled = chkShowOutLine.Checked;
        }
        /// <summary>
        /// Item order sets the dash style: index 0 "None" maps to DashStyle.Custom, and index k ≥ 1
        /// maps to (DashStyle)(k − 1). So "Dot" at index 3 maps to DashStyle.Dot (2).
        /// </summary>
        private void Init_Linesettings()
        {
            // initializing cbxLineStyle
            cbxLineStyle.Items.Clear();
            cbxLineStyle.Items.Add("None");
            cbxLineStyle.Items.Add("Solid");
            cbxLineStyle.Items.Add("Dash");
            cbxLineStyle.Items.Add("Dot");
            cbxLineStyle.Items.Add("Dash Dot");
            cbxLineStyle.Items.Add("Dash Dot Dot");
            // The line color handler is attached here in code, not in the designer.
            colorbxLineColor.ColorChanged += new System.EventHandler(cbxLineColor_ColorChanged);

            // The Symbol property casts the selected index straight to SymbolStyle, so this list
            // must follow the enum's value order.
            cbxType.DataSource = Utilities.GetDescriptionOfType(typeof(SymbolStyle));
        }

        private void chkSkipSymb_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void nudSkipSymb_ValueChanged(object sender, EventArgs e)
        {
        }
        #endregion

        private void colorboxFill_ColorChanged(object sender, EventArgs e)
        {
            // Color changes and clicks share one handler, so a new fill color reaches every
            // selected group.
            colorboxFill_Click(sender, e);
        }

        private void colorboxOutline_ColorChanged(object sender, EventArgs e)
        {
            colorboxOutline_Click(sender, e);
        }

        private void cbxLineColor_ColorChanged(object sender, EventArgs e)
        {
            // Only a color the user picks is applied. Colors set in code by the DrifterTrace
            // setter arrive while the box is not focused.
            if (bloading || !colorbxLineColor.Focused) return;

            EEDrifterGroup dgrp = null;
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null)
                {
                    // Both branches set the same trace color, so the trace color does not depend
                    // on the position radio.
                    if (this.rdbInitPos.Checked)
                    {
                        dgrp.DrifterTrace.Color = colorbxLineColor.Color;
                    }
                    else
                    {
                        dgrp.DrifterTrace.Color = colorbxLineColor.Color;
                    }
                }
            }

            // Redraws the style previews, which are drawn with the current color.
            cbxLineStyle.Invalidate();
        }

        private void nudLineWidth_ValueChanged(object sender, EventArgs e)
        {
            // The focus check skips values set by the DrifterTrace setter when switching groups.
            if (bloading || !nudLineWidth.Focused) return;
            
            cbxLineStyle.Invalidate();
            EEDrifterGroup dgrp = null;
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null)
                {
                    if (this.rdbInitPos.Checked)
                    {
                        dgrp.DrifterTrace.Width = (float)nudLineWidth.Value;
                    }
                    else
                    {
                        dgrp.DrifterTrace.Width = (float)nudLineWidth.Value;
                    }
                }
            }
        }

        private void cbxLineStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bloading || !cbxLineStyle.Focused) return;

            cbxLineStyle.Invalidate();
            // Subtracting 1 skips "None". For example, "Dash" at index 2 gives DashStyle.Dash (1),
            // and "None" gives −1 and maps to Custom.
            int j = cbxLineStyle.SelectedIndex - 1;
            EEDrifterGroup dgrp = null;
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null && j >= 0)
                {
                    dgrp.DrifterTrace.DashStyle = (DashStyle)cbxLineStyle.SelectedIndex - 1;
                }
                else if (j < 0)
                    dgrp.DrifterTrace.DashStyle = DashStyle.Custom;
            }
        }

        /// <summary>
        /// Fills the symbol style list, then the line styles and the line color handler. The
        /// constructor runs this before ShowValues.
        /// </summary>
        public void GroupStyleSettings()
        {
            this.cbxType.DataSource = Utilities.GetDescriptionOfType(typeof(SymbolStyle));
            Init_Linesettings();
        }

        /// <summary>
        /// Builds and loads the symbol shown by the Symbol Settings controls.
        /// </summary>
        public SymbolObject Symbol
        {
            // Every read builds a new SymbolObject from the controls and stores it in m_symbol.
            // Callers storing the result into groups therefore each get their own object.
            get
            {
                // load this at destinatin time
                m_symbol = new SymbolObject();
                m_symbol.FillColor = colorboxFill.Color;
                m_symbol.Outline.Color = colorboxOutline.Color;
                m_symbol.Outline.Width = (float)nudOutline.Value;
                m_symbol.Size = (float)nudSize.Value;
                // The combo index is cast to SymbolStyle, which depends on the list order set in
                // GroupStyleSettings.
                m_symbol.Style = (SymbolStyle)this.cbxType.SelectedIndex;
                m_symbol.IsPixels = rdbPixels.Checked;
                m_symbol.NoStyle = chkOpenGLPoint.Checked;

                return m_symbol;
            }
            // Loads a symbol into the controls. NumericUpDown rejects values outside its range, so
            // sizes and outline widths must lie within 0 to 100, the designer's default limits for
            // these two boxes.
            set
            {
                m_symbol = new SymbolObject();
                m_symbol.Style = value.Style;
                m_symbol.Size = value.Size;
                m_symbol.Outline = value.Outline;
                m_symbol.FillColor = value.FillColor;
                m_symbol.IsPixels = value.IsPixels;
                m_symbol.NoStyle = value.NoStyle;
                // These two are set before bloading is raised. Their ValueChanged handlers still
                // ignore the change because the boxes are not focused.
                nudSize.Value = (decimal)value.Size;
                nudOutline.Value = (decimal)value.Outline.Width;

                // Setting the colors, style and units would otherwise reach colorboxFill_Click,
                // colorboxOutline_Click and the unit handlers, which write into every selected
                // group.
                bloading = true;

                colorboxFill.Color = value.FillColor;
                colorboxOutline.Color = value.Outline.Color;
                this.cbxType.SelectedIndex = (int)value.Style;
                rdbPixels.Checked = m_symbol.IsPixels;
                rdbMeters.Checked = !m_symbol.IsPixels;

                bloading = false;
                // Redraws the style previews, which use the new fill, outline and size.
                cbxType.Invalidate();
            }   
        }

        /// <summary>
        /// Maps between a Pen and the Line Settings controls, with Custom standing for the "None"
        /// entry.
        /// </summary>
        public Pen DrifterTrace
        {
            // Writes the control values into the stored pen. After SetValuesGroup that pen belongs
            // to the displayed group.
            get
            {
                driftertrace.Color = colorbxLineColor.Color;
                if (cbxLineStyle.SelectedIndex == 0)
                    driftertrace.DashStyle = DashStyle.Custom;
                else
                    driftertrace.DashStyle = (DashStyle)cbxLineStyle.SelectedIndex - 1;
                driftertrace.Width = (float)nudLineWidth.Value;
                return driftertrace;
            }
            // A null pen leaves the controls unchanged. The line width must be within 0 to 10, the
            // width box's limits.
            set
            {
                if (value != null)
                {
                    driftertrace = value;
                    colorbxLineColor.Color = driftertrace.Color;
                    // Custom selects "None"; any other style selects its value plus one. For
                    // example, DashDot (3) selects index 4.
                    if (driftertrace.DashStyle == DashStyle.Custom)
                        cbxLineStyle.SelectedIndex = 0;
                    else
                        cbxLineStyle.SelectedIndex = (int)(driftertrace.DashStyle) + 1;
                    nudLineWidth.Value = (decimal)driftertrace.Width;
                }
            }
        }

        #region Symbol Setting
        /// <summary>
        /// Only a user choice is applied. For each selected group this writes the current size into
        /// the active symbol; the chosen style itself reaches the groups only through Symbol in
        /// GetValuesGroup and GetValues.
        /// </summary>
        private void cboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Check to see if it has the focus itself to allow you to be able to change the other symbols without feedback glitch
            if (bloading || !cbxType.Focused) return;

            EEDrifterGroup dgrp = null;
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null)
                {
                    if (this.rdbInitPos.Checked)
                    {
                        dgrp.SymbolIC.Size = (float)this.nudSize.Value;
                    }
                    else if (this.rdbCurPos.Checked)
                    {
                        dgrp.Symbol.Size = (float)this.nudSize.Value;
                    }
                    else if (rdbExitPos.Checked)
                        dgrp.SymbolExit.Size = (float)this.nudSize.Value;
                }
            }
        }

        private void nudSize_ValueChanged(object sender, EventArgs e)
        {
            // The focus check leaves out values set by the Symbol setter. nudSize_Leave repeats
            // the same write when the box loses focus.
            if (bloading || !nudSize.Focused) return;

            // Redraws the style previews at the new size.
            cbxType.Invalidate();
            EEDrifterGroup dgrp = null;
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null)
                {
                    if (this.rdbInitPos.Checked)
                    {
                        dgrp.SymbolIC.Size = (float)this.nudSize.Value;
                    }
                    else if (this.rdbCurPos.Checked)
                    {
                        dgrp.Symbol.Size = (float)this.nudSize.Value;
                    }
                    else if (rdbExitPos.Checked)
                        dgrp.SymbolExit.Size = (float)this.nudSize.Value;
                }
            }
        }

        private void nudOutline_ValueChanged(object sender, EventArgs e)
        {
            if (bloading || !nudOutline.Focused) return;

            // Previews use the outline width, so they are redrawn.
            cbxType.Invalidate();
            EEDrifterGroup dgrp = null;
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null)
                {
                    if (this.rdbInitPos.Checked)
                    {
                        dgrp.SymbolIC.Outline.Width = (float)this.nudOutline.Value;
                    }
                    else if (this.rdbCurPos.Checked)
                    {
                        dgrp.Symbol.Outline.Width = (float)this.nudOutline.Value;
                    }
                    else if (rdbExitPos.Checked)
                        dgrp.SymbolExit.Outline.Width = (float)this.nudOutline.Value;
                }
            }
        }

        /// <summary>
        /// Draws each style entry as a filled shape preview followed by its name.
        /// </summary>
        private void cboType_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of −1 means there is no item to draw.
            if (e.Index < 0) return;
            e.DrawBackground();

            Rectangle rec = e.Bounds;
            float size = (float)nudSize.Value;
            // Previews are capped at 20 pixels and 5-pixel outlines so they fit the row. With size
            // 9, the shape is centered 4.5 pixels in from the row's top-left corner, and the text
            // starts at Left + 2 × (9 + 1) = Left + 20.
            if (size > 20) size = 20;

            float wid = nudOutline.Value > 5 ? 5 : (float)nudOutline.Value;

            SolidBrush fillBrush = new SolidBrush(colorboxFill.Color);
            // The item index is passed as the shape to draw, matching the cast to SymbolStyle in
            // Symbol.
            SymbolShape.DrawShape(e.Graphics, new Pen(colorboxOutline.Color, wid), fillBrush,
                e.Index, rec.Left + size / 2, rec.Top + size / 2, size);

            ComboBox cbo = (ComboBox)sender;
            e.Graphics.DrawString(cbo.Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor), e.Bounds.Left + 2 * ((int)size + 1), e.Bounds.Top + 2);
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Draws each line style entry as a sample line in the left half of the row and its name in
        /// the right half.
        /// </summary>
        private void cbxLineStyle_DrawItem(object sender, DrawItemEventArgs e)
        {
            int index = e.Index;
            if (index < 0) return;
            Rectangle rec = e.Bounds;

            // Make line sample half the width of the combo box
            int w = e.Bounds.Width / 2;

            int y = rec.Top + rec.Height / 2;

            rec.Width = w;

            ComboBox cbo = (ComboBox)sender;

            e.DrawBackground();

            // Entry 0 is "None", so it gets no sample line. Entry k is drawn with DashStyle k − 1,
            // using the current color and width.
            if (index > 0)
            {
                Pen pen = new Pen(colorbxLineColor.Color, 1);
                pen.Width = (float)nudLineWidth.Value;
                pen.DashStyle = (DashStyle)(index - 1);
                e.Graphics.DrawLine(pen, rec.Left + 2, y, w, y);
            }
            // Moves the text box to the row's right half. For example, a 240-pixel row puts the
            // text at x = 120.
            rec.Offset(w, 0);
            e.Graphics.DrawString(cbo.Items[index].ToString(), cbo.Font, Brushes.Black, rec);

            e.DrawFocusRectangle();
        }

        #endregion

        private void rdbPixels_CheckedChanged(object sender, EventArgs e)
        {
            // Only a user click is applied. When chkOpenGLPoint forces pixels, this handler
            // returns, and the groups receive the units later through Symbol in GetValues or
            // GetValuesGroup.
            if (bloading || !rdbPixels.Focused) return;

            EEDrifterGroup dgrp = null;
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null)
                {
                    if (this.rdbInitPos.Checked)
                    {
                        // m_symbol is repointed to the group's own symbol, so setting IsPixels
                        // changes that group directly.
                        m_symbol = dgrp.SymbolIC;
                    }
                    else if (this.rdbCurPos.Checked)
                    {
                        m_symbol = dgrp.Symbol;
                    }
                    else if (rdbExitPos.Checked)
                        m_symbol = dgrp.SymbolExit;

                    m_symbol.IsPixels = true;
                }
            }
        }

        private void rdbMeters_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors rdbPixels_CheckedChanged, setting meters for each selected group's active
            // symbol.
            if (bloading || !rdbMeters.Focused) return;
            EEDrifterGroup dgrp = null;
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null)
                {
                    if (this.rdbInitPos.Checked)
                    {
                        m_symbol = dgrp.SymbolIC;
                    }
                    else if (this.rdbCurPos.Checked)
                    {
                        m_symbol = dgrp.Symbol;
                    }
                    else if (rdbExitPos.Checked)
                        m_symbol = dgrp.SymbolExit;

                    m_symbol.IsPixels = false;
                }
            }
        }

        /// <summary>
        /// This runs without the bloading guard, including during ShowValues. When checked, it
        /// forces style index 1, locks the style, and hides the outline controls.
        /// </summary>
        private void chkOpenGLPoint_CheckedChanged(object sender, EventArgs e)
        {
            bool bCheck = chkOpenGLPoint.Checked;
            if (bCheck)
                cbxType.SelectedIndex = 1;
            else
                cbxType.SelectedIndex = (int)m_symbol.Style;

            cbxType.Enabled = !bCheck;
            label13.Visible = !bCheck;
            label18.Visible = !bCheck;
            colorboxOutline.Visible = !bCheck;
            nudOutline.Visible = !bCheck;

            cbxType.Invalidate();

            EEDrifterGroup dgrp = null;
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null)
                {
                    if (this.rdbInitPos.Checked)
                    {
                        m_symbol = dgrp.SymbolIC;
                    }
                    else if (this.rdbCurPos.Checked)
                    {
                        m_symbol = dgrp.Symbol;
                    }
                    else if (rdbExitPos.Checked)
                        m_symbol = dgrp.SymbolExit;

                    // Each selected group's active symbol gets the new NoStyle value directly.
                    m_symbol.NoStyle = chkOpenGLPoint.Checked;
                }
            }

            // Simple points have no meter sizing, so only pixels can be chosen while this is
            // checked.
            rdbMeters.Enabled = !bCheck;

            if (bCheck)
            {
                rdbMeters.Checked = false;
                rdbPixels.Checked = true;
            }
        }

        private void frmLPTOptions_Load(object sender, EventArgs e)
        {

        }

        private void colorboxFill_Load(object sender, EventArgs e)
        {
            // Relies on m_symbol being non-null. SetValuesGroup ensures that during construction.
            colorboxFill.Color = m_symbol.FillColor;
        }

        private void colorboxOutline_Load(object sender, EventArgs e)
        {
            colorboxOutline.Color = m_symbol.Outline.Color;
        }

        private void colorbxLineColor_Load(object sender, EventArgs e)
        {
            // Shows the trace color of the group at igrp.
            colorbxLineColor.Color = m_groups[igrp].DrifterTrace.Color;
        }

        #region Buttons
        /// <summary>
        /// Also reached from colorboxFill_ColorChanged. It writes the fill color into the active
        /// symbol of every selected group.
        /// </summary>
        private void colorboxFill_Click(object sender, EventArgs e)
        {
            if (bloading) return;

            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                m_group = m_groups[lbxGroups.SelectedIndices[i]];
                if (m_group != null)
                {
                    if (rdbInitPos.Checked)
                        m_group.SymbolIC.FillColor = colorboxFill.Color;
                    else if (rdbCurPos.Checked)
                        m_group.Symbol.FillColor = colorboxFill.Color;
                    else if (rdbExitPos.Checked)
                        m_group.SymbolExit.FillColor = colorboxFill.Color;
                }
            }

            cbxType.Invalidate();
        }

        private void colorboxOutline_Click(object sender, EventArgs e)
        {
            // Also reached from colorboxOutline_ColorChanged. It writes the outline color into the
            // active symbol of every selected group.
            if (bloading) return;

            EEDrifterGroup dgrp = null;
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null)
                {
                    if (rdbInitPos.Checked)
                        dgrp.SymbolIC.Outline.Color = colorboxOutline.Color;
                    else if (rdbCurPos.Checked)
                        dgrp.Symbol.Outline.Color = colorboxOutline.Color;
                    else if (rdbExitPos.Checked)
                        dgrp.SymbolExit.Outline.Color = colorboxOutline.Color;
                }
            }

            cbxType.Invalidate();
        }

        private void btnRanColor_Click(object sender, EventArgs e)
        {
            EEDrifterGroup dgrp = null;
            // One chart per click, so the selected groups get consecutive colors from it in
            // selection order.
            ColorChart colorchart = new ColorChart(false);
            
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null)
                {
                    if (rdbInitPos.Checked)
                        dgrp.SymbolIC.FillColor = colorchart.NextColor();
                    else if (rdbCurPos.Checked)
                        dgrp.Symbol.FillColor = colorchart.NextColor();
                    else if (rdbExitPos.Checked)
                        dgrp.SymbolExit.FillColor = colorchart.NextColor(); ;
                }
            }

            cbxType.Invalidate();
        }

        /// <summary>
        /// With Initial Position checked, the current symbol takes the initial fill. With Current
        /// or Exit checked, the initial symbol takes that position's fill.
        /// </summary>
        private void btnSameColor_Click(object sender, EventArgs e)
        {
            EEDrifterGroup dgrp = null;
            
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null)
                {
                    if (rdbInitPos.Checked)
                        dgrp.Symbol.FillColor = dgrp.SymbolIC.FillColor;
                    else if (rdbCurPos.Checked)
                        dgrp.SymbolIC.FillColor = dgrp.Symbol.FillColor;
                    else if (rdbExitPos.Checked)
                        dgrp.SymbolIC.FillColor = dgrp.SymbolExit.FillColor;
                }
            }

            cbxType.Invalidate();
        }

        private void rdbExitPos_CheckedChanged(object sender, EventArgs e)
        {
            // The exit fill color is always editable, whatever the Colored By option.
            if (rdbExitPos.Checked)
            {
                label17.Visible = true;
                // keeps the Fill Color of the Current & Initial position unchanged
                bloading = true;
                colorboxFill.Visible = true;
                bloading = false;
                btnSameColor.Visible = true;
                // Loads the exit symbol of the displayed group into the controls.
                Symbol = m_groups[igrp].SymbolExit;
                toolTip1.SetToolTip(btnSameColor, "Make symbol fill color the same as the Initial Position symbol for selected group(s).");
            }
        }

        private void chkAutoScaleView_CheckedChanged(object sender, EventArgs e)
        {
            // Auto-scale requires automatic range, so checking it forces and locks Automatic
            // Range.
            bool check = chkAutoScaleView.Checked;

            chkAutoRange.Enabled = !check;

            if (check)
                chkAutoRange.Checked = true;
        }

        #endregion

        /// <summary>
        /// Moves each selected group up by one, working through indices in ascending order. For
        /// example, selected [1, 3] of five become [0, 2]. A group at index 0 is removed, sl
        /// becomes the new count plus one, and it is inserted at the end.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            int[] sl = new int[lbxGroups.SelectedIndices.Count];
            for (int i = 0; i < sl.Length; i++)
                sl[i] = lbxGroups.SelectedIndices[i];
            for (int i = 0; i < sl.Length; i++)
            {
                //move the item
                EEDrifterGroup gg = m_groups[sl[i]];
                m_groups.RemoveAt(sl[i]);
                if (sl[i] < 1) sl[i]=m_groups.Count+1;
                m_groups.Insert(sl[i] - 1, gg);
                sl[i]=sl[i] - 1;
            }
            // Rebinding shows the new order. The moved selection is restored while selection
            // events are suppressed.
            bloading = true;
            lbxGroups.DataSource = new BindingSource(m_groups, null);
            lbxGroups.ClearSelected();
            lbxGroups.SelectionMode = SelectionMode.MultiExtended;
            for (int i = 0; i < sl.Length; i++)
                lbxGroups.SelectedIndices.Add(sl[i]);
            bloading = false;
            isChanged = true;

        }

        /// <summary>
        /// Moves each selected group down by one, working from the last selected index. For
        /// example, selected [1, 3] of five become [2, 4]. A group at the last index is removed, sl
        /// becomes −1, and it is inserted at index 0.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            int[] sl = new int[lbxGroups.SelectedIndices.Count];
            for (int i = 0; i < sl.Length; i++)
                sl[i] = lbxGroups.SelectedIndices[i];
            for (int i = sl.Length - 1; i >= 0; i--)
            {
                //move the item
                EEDrifterGroup gg = m_groups[sl[i]];
                m_groups.RemoveAt(sl[i]);
                if (sl[i] >= m_groups.Count) sl[i] = -1;
                m_groups.Insert(sl[i] + 1, gg);
                sl[i] = sl[i] + 1;
            }
            bloading = true;
            lbxGroups.DataSource = new BindingSource(m_groups, null);
            lbxGroups.ClearSelected();
            lbxGroups.SelectionMode = SelectionMode.MultiExtended;
            for (int i = 0; i < sl.Length; i++)
                lbxGroups.SelectedIndices.Add(sl[i]);
            bloading = false;
            // A reorder makes OK also replace the LPT module's group list.
            isChanged = true;

        }

        private void txtGroupName_Leave(object sender, EventArgs e)
        {
            // Asks only when the text differs from the displayed group's ID. Answering Yes does
            // the same as pressing Enter.
            if (igrp >= 0 && igrp < m_groups.Count && m_groups[igrp].ID != txtGroupName.Text)
            {
                DialogResult ret = DialogService.Show("Do you want to change group name?","", MessageBoxButtons.YesNo);
                if (ret == DialogResult.Yes)
                {
                    m_groups[igrp].ID = txtGroupName.Text;
                    //need to record selection
                    int[] sl = new int[lbxGroups.SelectedIndices.Count];
                    for (int i = 0; i < sl.Length; i++)
                        sl[i] = lbxGroups.SelectedIndices[i];
                    bloading = true;
                    lbxGroups.DataSource = new BindingSource(m_groups, null);
                    lbxGroups.ClearSelected();
                    lbxGroups.SelectionMode = SelectionMode.MultiExtended;
                    for (int i = 0; i < sl.Length; i++)
                        lbxGroups.SelectedIndices.Add(sl[i]);

                    bloading = false;
                    isChanged = true;
                }
            }
        }

        private void btnOptFormat_Click(object sender, EventArgs e)
        {
            // The precision box is read-only, so this dialog is the only way to change the legend
            // format. A double-click on the box also opens it.
            frmNumFormat frm = new frmNumFormat(txtPrecision.Text);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
                txtPrecision.Text = frm.Format;
        }

        private void cbxColorRamp_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Restores LayerOption, which the Colored By combo wrote to the layer while the dialog
            // was open.
            m_layer.LayerOption = lyrOpt;
        }

        /// <summary>
        /// Writes the size into every selected group's active symbol when the box loses focus,
        /// without the bloading or focus checks used in nudSize_ValueChanged.
        /// </summary>
        private void nudSize_Leave(object sender, EventArgs e)
        {
            cbxType.Invalidate();
            EEDrifterGroup dgrp = null;
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null)
                {
                    if (this.rdbInitPos.Checked)
                    {
                        dgrp.SymbolIC.Size = (float)this.nudSize.Value;
                    }
                    else if (this.rdbCurPos.Checked)
                    {
                        dgrp.Symbol.Size = (float)this.nudSize.Value;
                    }
                    else if (rdbExitPos.Checked)
                        dgrp.SymbolExit.Size = (float)this.nudSize.Value;
                }
            }
        }

        /// <summary>
        /// This has no bloading guard. When SetValuesGroup loads a group's visibility, the value is
        /// also written to every selected group.
        /// </summary>
        private void chkShowGrp_CheckedChanged(object sender, EventArgs e)
        {
            EEDrifterGroup dgrp = null;
            for (int i = 0; i < this.lbxGroups.SelectedIndices.Count; i++)
            {
                dgrp = m_groups[lbxGroups.SelectedIndices[i]];
                if (dgrp != null)
                {
                    dgrp.IsVisible = chkShowGrp.Checked;
                }
            }
        }
    }
}
