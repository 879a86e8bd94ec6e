/*
 * Edits a ship track view layer in a Windows Forms dialog. The constructor copies the layer's
 * settings into the controls, lists the active ships sorted by their display text, and restores
 * the saved ship and track. Checkbox handlers enable or hide the controls that depend on them.
 * Preview writes every control back into the layer, binds the track parameter's field data in 2D
 * or 3D, redraws, and raises ApplyCompleted; OK runs that same path before the form closes. Every
 * handler that uses the layer field does nothing when the layer is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.ViewLayers.Settings;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using Sentry;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Built with the layer constructor for real use; the parameterless constructor leaves the
    /// layer null, so the controls keep their designer defaults and Preview and OK change nothing.
    /// </summary>
    public class frmShipTrackLayer : System.Windows.Forms.Form
    {
        /// <summary>
        /// The layer being edited; Preview and OK write straight into it, and the empty Cancel
        /// handler does not restore values a Preview has already written.
        /// </summary>
        private ViewLayers.ShipTrackLayer m_layer;
        /// <summary>
        /// Raised at the end of each apply with the clicking button's sender and arguments; an
        /// exception thrown by a subscriber is sent to Sentry and not shown to the user.
        /// </summary>
        public EventHandler<EventArgs> ApplyCompleted;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkShowLegend;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkShowShip;
        private System.Windows.Forms.CheckBox chkShowName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtGap;
        private System.Windows.Forms.Button btnLabelSettings;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.Button btnCancel;
        private EVRALIX.Common.Graphics.Controls.LineSettings lineSettings2;
        private EVRALIX.Common.Graphics.Controls.LineSettings lineSettings1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtBaseDate;
        private System.Windows.Forms.ComboBox cbxShip;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblCurrentTrack;
        private System.Windows.Forms.NumericUpDown nudTrack;
        private System.Windows.Forms.CheckBox chkShowSelectedShip;
        private System.Windows.Forms.Label lblNumberTracks;
        private System.Windows.Forms.Label lblTracks;
        private System.Windows.Forms.CheckBox chkShowSelectedTrack;
        private System.Windows.Forms.TextBox txtPastDuration;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtFutureDuration;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnBaseDate;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkShowAnyTime;

        /// <summary>
        /// Constructor to create the dialog.
        /// </summary>
        public frmShipTrackLayer()
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
        }

        /// <summary>
        /// Constructor to create the dialog.
        /// </summary>
        public frmShipTrackLayer(ViewLayers.ShipTrackLayer layer) : this()
        {
            m_layer = layer;

            if (m_layer == null)
            {
                return;
            }

            try
            {
                // Seeding the generated name from the layer's AutoName lets UpdateAutoName treat a
                // saved name equal to it as generated and still replace it.
                m_generatedName = m_layer.AutoName;
                txtName.Text = m_layer.Name;

                chkShowAnyTime.Checked = m_layer.ShowAnyTime;
                // Called directly because setting Checked raises CheckedChanged only when the
                // value changes, and the duration fields' visibility must match either way.
                chkShowAnyTime_CheckedChanged(null, null);

                chkVisible.Checked = m_layer.IsVisible;
                chkShowLegend.Checked = m_layer.IsLegendOn;

                chkShowShip.Checked = m_layer.ShowVessel;
                chkShowName.Checked = m_layer.IsLabeled;

                // Show the base date
                txtBaseDate.Text = m_layer.BaseDate.ToString(StringConstants.FormatDate);

                // Show the past duration
                txtPastDuration.Text = m_layer.PastDays.ToString();

                // Show the future duration
                txtFutureDuration.Text = m_layer.FutureDays.ToString();

                // Show the gap
                txtGap.Text = m_layer.Gap.ToString();

                // Past track settings
                this.lineSettings1.Style = m_layer.StylePast;

                // Future track settings
                this.lineSettings2.Style = m_layer.StyleFuture;

                // Labels
                LabelList labels = m_layer.Labels;

                // Collect the ships
                List<ShipInfo> ships = new List<ShipInfo>();
                // If the model, its PropWash data or its ship list is missing, the list stays
                // empty and the combo box shows nothing.
                if (m_layer.Model?.PropWash?.Ships != null)
                {
                    // Only ships whose active flag is positive are kept, sorted by their text, so
                    // ClassOption and the combo index refer to positions in this filtered list and
                    // not in the model's full ship list.
                    ships = m_layer.Model.PropWash.Ships.Where(s => s.ShipInfoData.active_flag > 0).OrderBy(s => s.ToString()).ToList();
                }

                // Show them
                cbxShip.DataSource = ships;

                // Binding the data source can fire cbxShip_SelectedIndexChanged, which resets the
                // track spinner to 1, so the saved track is restored further down, after the ship.
                if (ships.Count > 0)
                {
                    // A ClassOption of -1 (all ships) or one past the list's end falls back to the
                    // first ship, so the track count label always reflects some ship.
                    if (MathHelpers.IsBetween(m_layer.ClassOption, 0, ships.Count - 1))
                    {
                        cbxShip.SelectedIndex = m_layer.ClassOption;
                    }
                    else
                    {
                        cbxShip.SelectedIndex = 0;
                    }
                }

                // Setting true before the real value makes sure a CheckedChanged fires when the
                // stored value is false, so chkHide_CheckedChanged runs and sets the ship
                // controls' enabled state.
                chkShowSelectedShip.Checked = true;
                chkShowSelectedShip.Checked = (m_layer.ClassOption >= 0);

                // Same pattern for the track checkbox, so chkHideTrack_CheckedChanged sets the
                // spinner's enabled state.
                chkShowSelectedTrack.Checked = true;
                chkShowSelectedTrack.Checked = (m_layer.LayerOption >= 0);

                // Set the track
                if (MathHelpers.IsBetween(m_layer.LayerOption + 1, (int)nudTrack.Minimum, (int)nudTrack.Maximum))
                {
                    // LayerOption is zero-based and the spinner is one-based; for example, a
                    // LayerOption of 2 shows as track 3 when the ship has at least three tracks.
                    nudTrack.Value = m_layer.LayerOption + 1;
                }
                else if (nudTrack.Maximum > 0)
                {
                    // An out-of-range or -1 LayerOption shows the first track when the selected
                    // ship has any.
                    nudTrack.Value = 1;
                }
                else
                {
                    // The range must drop to 0..0 before the value is set to 0, because the
                    // designer minimum is 1 and a Value below Minimum throws.
                    SetTrackRange(0);
                    nudTrack.Value = 0;
                }
            }
            catch (Exception ex)
            {
                // The error goes to Sentry and a message box, and the dialog still opens, with
                // whatever fields were filled before the failure.
                SentrySdk.CaptureException(ex);
                DialogService.Show("Error initializing Ship Track Layer settings: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns whether the option to show only the active tracks is on or not.
        /// </summary>
        public bool ShowActiveTrackOnly
        {
            get { return chkShowSelectedTrack.Checked; }
        }

        /// <summary>
        /// Returns the zero-based active track currently showing.  Minus one if nothing showing.
        /// </summary>
        public int ActiveTrack
        {
            // A spinner value of 0 (no tracks) gives -1, and 3 gives 2, which matches how Preview
            // stores LayerOption.
            get { return (int)nudTrack.Value - 1; }
        }

        private void cbxShip_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_layer == null)
            {
                return;
            }

            // The type pattern also skips a null selection, such as when the list is empty.
            if (cbxShip.SelectedItem is ShipInfo ship)
            {
                int trackCount = ship.Tracks.Count;
                lblNumberTracks.Text = trackCount.ToString();
                // The range is set before the value because a Value outside Minimum..Maximum
                // throws; 5 tracks give a range of 1..5 and value 1, and 0 tracks give 0..0 and
                // value 0.
                SetTrackRange(trackCount);
                nudTrack.Value = trackCount > 0 ? 1 : 0;
                // The flag is set on the layer here, before Preview, when a new ship resets the
                // chosen track.
                m_layer.IsActiveTrackChanged = true;
                UpdateAutoName();
            }
        }

        /// <summary>
        /// The last name this dialog generated, used to tell a name the user typed from one the
        /// code filled in.
        /// </summary>
        private string m_generatedName = "";

        private void UpdateAutoName()
        {
            // Names are generated only for PropWash_ShipTrack parameters; other layers keep
            // whatever name is typed.
            if (m_layer?.Parameter is not EVRALIX.EFDC.Parameter.PropWash_ShipTrack param) return;
            // A name the user typed is left alone; only empty text or text equal to the last
            // generated name is replaced.
            if (!string.IsNullOrEmpty(txtName.Text) && txtName.Text != m_generatedName) return;
            // Passes -1 when all ships are shown, otherwise the index into the filtered, sorted
            // combo list.
            m_generatedName = param.GetLayerName(chkShowSelectedShip.Checked ? cbxShip.SelectedIndex : -1);
            txtName.Text = m_generatedName;
        }

        /// <summary>
        /// Sets the track range based on the current total.
        /// </summary>
        /// <param name="count">The total.</param>
        private void SetTrackRange(int count)
        {
            // A count of zero or less collapses the range to 0..0 so the spinner can hold the
            // value 0.
            if (count > 0)
            {
                nudTrack.Minimum = 1;
                nudTrack.Maximum = count;
            }
            else
            {
                nudTrack.Minimum = 0;
                nudTrack.Maximum = 0;
            }

            nudTrack.Enabled = count > 0;
        }

        private void nudTrack_ValueChanged(object sender, EventArgs e)
        {
            if (m_layer == null)
            {
                return;
            }

            // Any value change, including one set by code during loading or a ship change, marks
            // the active track as changed.
            m_layer.IsActiveTrackChanged = true;
        }

        /// <summary>
        /// Applies through the Preview path; the button's DialogResult of OK then closes the form.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Apply first
            btnPreview_Click(sender, e);
        }

        private void btnBaseDate_Click(object sender, EventArgs e)
        {
            if (m_layer != null)
            {
                // The prompt is prefilled with the current base date in the same format as the
                // text box.
                InputBoxResult input = InputBox.Show("Enter base date", "Base Date",
                                                     m_layer.BaseDate.ToString(StringConstants.FormatDate));

                if (input.ReturnCode == DialogResult.OK)
                {
                    // The base date is applied to the layer at once rather than on Preview, and
                    // the text box is reread from the layer to show the value the layer kept.
                    DateTime newDate = DateTimeHelpers.GetDateTime(input.Text, m_layer.BaseDate, "");
                    m_layer.SetBaseDate(newDate);
                    txtBaseDate.Text = m_layer.BaseDate.ToString(StringConstants.FormatDate);
                }
            }
        }

        /// <summary>
        /// Handles the "Show Only the Selected Ship" checkbox; the track spinner is enabled only
        /// when both the ship and track checkboxes are checked.
        /// </summary>
        private void chkHide_CheckedChanged(object sender, EventArgs e)
        {
            if (m_layer == null)
            {
                return;
            }

            bool showShip = chkShowSelectedShip.Checked;
            cbxShip.Enabled = showShip;
            chkShowSelectedTrack.Enabled = showShip;
            lblNumberTracks.Enabled = showShip;
            lblTracks.Enabled = showShip;
            lblCurrentTrack.Enabled = showShip;
            nudTrack.Enabled = showShip && chkShowSelectedTrack.Checked;
            UpdateAutoName();
        }

        private void chkHideTrack_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the spinner from this checkbox alone.
            nudTrack.Enabled = chkShowSelectedTrack.Checked;
        }

        /// <summary>
        /// The designer sets DialogResult to Cancel on this button, which closes the form without
        /// this handler doing anything.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {

        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            if (m_layer != null)
            {
                m_layer.Name = txtName.Text;
                // AutoName is updated only while the name is still the generated one, so a custom
                // name does not become the layer's auto name.
                if (txtName.Text == m_generatedName)
                {
                    m_layer.AutoName = m_generatedName;
                }

                m_layer.ShowAnyTime = chkShowAnyTime.Checked;
                m_layer.IsLegendOn = chkShowLegend.Checked;

                m_layer.ShowVessel = chkShowShip.Checked;
                m_layer.IsLabeled = chkShowName.Checked;

                float duration;

                // Text that does not parse as a float under the current culture leaves the layer's
                // previous value in place; for example, "abc" keeps the old PastDays.
                if (float.TryParse(txtPastDuration.Text, out duration))
                {
                    m_layer.PastDays = duration;
                }

                if (float.TryParse(txtFutureDuration.Text, out duration))
                {
                    m_layer.FutureDays = duration;
                }

                if (float.TryParse(txtGap.Text, out duration))
                {
                    m_layer.Gap = duration;
                }

                // Past track settings
                m_layer.StylePast = this.lineSettings1.Style;

                // Future track settings
                m_layer.StyleFuture = this.lineSettings2.Style;

                if (chkShowSelectedShip.Checked)
                {
                    // Stores the index into the filtered, sorted ship list, the same index the
                    // constructor reads back.
                    m_layer.ClassOption = cbxShip.SelectedIndex;
                }
                else
                {
                    m_layer.ClassOption = -1;
                }

                if (chkShowSelectedTrack.Checked)
                {
                    // A spinner value of 3 stores 2; a value of 0 (ship without tracks) stores -1,
                    // the same value as showing all tracks.
                    m_layer.LayerOption = (int)nudTrack.Value - 1;
                }
                else
                {
                    m_layer.LayerOption = -1;
                }

                m_layer.IsUserChanged = true;
                m_layer.IsVisible = chkVisible.Checked;
                // These three writes run on every apply.
                m_layer.FixedLayer = false;

                // Bind the track parameter's field data to the layer.
                if (m_layer.Parameter is EVRALIX.EFDC.Parameter.PropWash_ShipTrack trackParam
                    && m_layer.Model != null)
                {
                    // The request is built from the layer, and the with expression copies it with
                    // ClassOption set to the layer's ClassOption just assigned above.
                    var req = FieldRequest.FromLayer(m_layer, trackParam.ID,
                                                     VerticalMode.DomainFor(trackParam))
                                  with { ClassOption = m_layer.ClassOption };
                    var tref = new TimeRef(m_layer.Time, m_layer.TimeIdx);
                    // 3D binding also takes the layer's viewer; 2D horizontal binding needs only
                    // the model, request, time and layer.
                    if (m_layer.IsView3D)
                        ViewLayerBinding.Bind3D(m_layer.Model, req, tref,
                                                m_layer, m_layer.Viewer);
                    else
                        ViewLayerBinding.Bind2DH(m_layer.Model, req, tref, m_layer);
                }

                // Redraw the map
                try
                {
                    // A redraw failure shows a warning, but ApplyCompleted below is still raised.
                    m_layer.ReDraw();
                }
                catch (Exception ex)
                {
                    SentrySdk.CaptureException(ex);
                    DialogService.Show("Error redrawing layer: " + ex.Message, "Render Error",
                                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // Notify caller that Apply completed successfully
                try
                {
                    ApplyCompleted?.Invoke(sender, e);
                }
                catch (Exception ex)
                {
                    SentrySdk.CaptureException(ex);
                }
            }
        }

        private void btnLabelSettings_Click(object sender, EventArgs e)
        {
            if (m_layer == null)
            {
                return;
            }

            try
            {
                // Get the labels
                LabelList labels = m_layer.Labels;

                if (labels != null)
                {
                    // The label dialog edits the list, and its result replaces the layer's labels
                    // only when it returns OK.
                    frmLabelOptions dlg = new frmLabelOptions(labels, null, null);

                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // Set the labels
                        m_layer.Labels = dlg.Labels;
                    }
                }
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                DialogService.Show("Error opening label settings: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enables the Format button only when vessel names are shown and the layer has at least
        /// one label.
        /// </summary>
        private void chkShowName_CheckedChanged(object sender, EventArgs e)
        {
            if (m_layer == null)
            {
                return;
            }

            // Enable or disable the format
            btnLabelSettings.Enabled = chkShowName.Checked && m_layer.Labels != null && m_layer.Labels.Count > 0;
        }

        private void btnJumpTo_Click(object sender, EventArgs e)
        {

        }

        private void chkShowAnyTime_CheckedChanged(object sender, EventArgs e)
        {
            // Hides the duration fields when ships show at any time; Preview still parses and
            // writes their values.
            bool showDurations = !chkShowAnyTime.Checked;
            label3.Visible = showDurations;
            txtPastDuration.Visible = showDurations;
            label4.Visible = showDurations;
            txtFutureDuration.Visible = showDurations;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls and wires their events; the track spinner starts at a minimum and
        /// value of 1, which SetTrackRange later adjusts.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chkShowLegend = new System.Windows.Forms.CheckBox();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkShowShip = new System.Windows.Forms.CheckBox();
            this.chkShowName = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtGap = new System.Windows.Forms.TextBox();
            this.btnLabelSettings = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.txtBaseDate = new System.Windows.Forms.TextBox();
            this.cbxShip = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.lblCurrentTrack = new System.Windows.Forms.Label();
            this.nudTrack = new System.Windows.Forms.NumericUpDown();
            this.chkShowSelectedShip = new System.Windows.Forms.CheckBox();
            this.lblNumberTracks = new System.Windows.Forms.Label();
            this.lblTracks = new System.Windows.Forms.Label();
            this.chkShowSelectedTrack = new System.Windows.Forms.CheckBox();
            this.txtPastDuration = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtFutureDuration = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnBaseDate = new System.Windows.Forms.Button();
            this.lineSettings2 = new EVRALIX.Common.Graphics.Controls.LineSettings();
            this.lineSettings1 = new EVRALIX.Common.Graphics.Controls.LineSettings();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkShowAnyTime = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrack)).BeginInit();
            this.SuspendLayout();
            // 
            // chkShowLegend
            // 
            this.chkShowLegend.Location = new System.Drawing.Point(152, 44);
            this.chkShowLegend.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowLegend.Size = new System.Drawing.Size(209, 20);
            this.chkShowLegend.TabIndex = 24;
            this.chkShowLegend.Text = "Show in Legend";
            this.chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // chkVisible
            // 
            this.chkVisible.Location = new System.Drawing.Point(18, 44);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVisible.Size = new System.Drawing.Size(133, 20);
            this.chkVisible.TabIndex = 23;
            this.chkVisible.Text = "Layer Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(135, 15);
            this.txtName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(226, 23);
            this.txtName.TabIndex = 22;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 14);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(118, 23);
            this.label1.TabIndex = 21;
            this.label1.Text = "Layer Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkShowShip
            // 
            this.chkShowShip.Location = new System.Drawing.Point(1, 533);
            this.chkShowShip.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowShip.Name = "chkShowShip";
            this.chkShowShip.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowShip.Size = new System.Drawing.Size(144, 20);
            this.chkShowShip.TabIndex = 23;
            this.chkShowShip.Text = "Show Vessel";
            this.toolTip1.SetToolTip(this.chkShowShip, "Will plot the vessel if it is active at the time of the display.");
            this.chkShowShip.UseVisualStyleBackColor = true;
            // 
            // chkShowName
            // 
            this.chkShowName.Location = new System.Drawing.Point(152, 533);
            this.chkShowName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowName.Name = "chkShowName";
            this.chkShowName.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowName.Size = new System.Drawing.Size(209, 20);
            this.chkShowName.TabIndex = 23;
            this.chkShowName.Text = "Show Vessel Name";
            this.chkShowName.UseVisualStyleBackColor = true;
            this.chkShowName.CheckedChanged += new System.EventHandler(this.chkShowName_CheckedChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(30, 67);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 23);
            this.label2.TabIndex = 21;
            this.label2.Text = "Track Gap (min.):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtGap
            // 
            this.txtGap.Location = new System.Drawing.Point(135, 68);
            this.txtGap.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGap.Name = "txtGap";
            this.txtGap.Size = new System.Drawing.Size(66, 23);
            this.txtGap.TabIndex = 22;
            // 
            // btnLabelSettings
            // 
            this.btnLabelSettings.Location = new System.Drawing.Point(296, 65);
            this.btnLabelSettings.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLabelSettings.Name = "btnLabelSettings";
            this.btnLabelSettings.Size = new System.Drawing.Size(65, 27);
            this.btnLabelSettings.TabIndex = 27;
            this.btnLabelSettings.Text = "Format";
            this.btnLabelSettings.UseVisualStyleBackColor = true;
            this.btnLabelSettings.Click += new System.EventHandler(this.btnLabelSettings_Click);
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(20, 560);
            this.btnPreview.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(70, 25);
            this.btnPreview.TabIndex = 25;
            this.btnPreview.Text = "Preview";
            this.btnPreview.UseVisualStyleBackColor = true;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(294, 560);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 25);
            this.btnCancel.TabIndex = 26;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(40, 100);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(92, 23);
            this.label5.TabIndex = 21;
            this.label5.Text = "Base Date:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBaseDate
            // 
            this.txtBaseDate.Location = new System.Drawing.Point(135, 102);
            this.txtBaseDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtBaseDate.Name = "txtBaseDate";
            this.txtBaseDate.ReadOnly = true;
            this.txtBaseDate.Size = new System.Drawing.Size(135, 23);
            this.txtBaseDate.TabIndex = 22;
            // 
            // cbxShip
            // 
            this.cbxShip.FormattingEnabled = true;
            this.cbxShip.Location = new System.Drawing.Point(135, 424);
            this.cbxShip.Margin = new System.Windows.Forms.Padding(2);
            this.cbxShip.Name = "cbxShip";
            this.cbxShip.Size = new System.Drawing.Size(226, 23);
            this.cbxShip.TabIndex = 29;
            this.cbxShip.SelectedIndexChanged += new System.EventHandler(this.cbxShip_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(92, 425);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 21);
            this.label6.TabIndex = 21;
            this.label6.Text = "Ship:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCurrentTrack
            // 
            this.lblCurrentTrack.Location = new System.Drawing.Point(184, 504);
            this.lblCurrentTrack.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCurrentTrack.Name = "lblCurrentTrack";
            this.lblCurrentTrack.Size = new System.Drawing.Size(112, 21);
            this.lblCurrentTrack.TabIndex = 21;
            this.lblCurrentTrack.Text = "Track:";
            this.lblCurrentTrack.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudTrack
            // 
            this.nudTrack.Location = new System.Drawing.Point(299, 503);
            this.nudTrack.Margin = new System.Windows.Forms.Padding(2);
            this.nudTrack.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudTrack.Name = "nudTrack";
            this.nudTrack.Size = new System.Drawing.Size(62, 23);
            this.nudTrack.TabIndex = 30;
            this.toolTip1.SetToolTip(this.nudTrack, "Active Track to show");
            this.nudTrack.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudTrack.ValueChanged += new System.EventHandler(this.nudTrack_ValueChanged);
            // 
            // chkShowSelectedShip
            // 
            this.chkShowSelectedShip.Location = new System.Drawing.Point(139, 397);
            this.chkShowSelectedShip.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowSelectedShip.Name = "chkShowSelectedShip";
            this.chkShowSelectedShip.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowSelectedShip.Size = new System.Drawing.Size(222, 20);
            this.chkShowSelectedShip.TabIndex = 23;
            this.chkShowSelectedShip.Text = "Show Only the Selected Ship";
            this.chkShowSelectedShip.UseVisualStyleBackColor = true;
            this.chkShowSelectedShip.CheckedChanged += new System.EventHandler(this.chkHide_CheckedChanged);
            // 
            // lblNumberTracks
            // 
            this.lblNumberTracks.AutoSize = true;
            this.lblNumberTracks.Location = new System.Drawing.Point(329, 454);
            this.lblNumberTracks.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblNumberTracks.Name = "lblNumberTracks";
            this.lblNumberTracks.Size = new System.Drawing.Size(32, 15);
            this.lblNumberTracks.TabIndex = 31;
            this.lblNumberTracks.Text = "Total";
            // 
            // lblTracks
            // 
            this.lblTracks.AutoSize = true;
            this.lblTracks.Location = new System.Drawing.Point(112, 454);
            this.lblTracks.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblTracks.Name = "lblTracks";
            this.lblTracks.Size = new System.Drawing.Size(194, 15);
            this.lblTracks.TabIndex = 31;
            this.lblTracks.Text = "Number of Tracks for Selected Ship:";
            // 
            // chkShowSelectedTrack
            // 
            this.chkShowSelectedTrack.Location = new System.Drawing.Point(114, 476);
            this.chkShowSelectedTrack.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowSelectedTrack.Name = "chkShowSelectedTrack";
            this.chkShowSelectedTrack.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowSelectedTrack.Size = new System.Drawing.Size(247, 20);
            this.chkShowSelectedTrack.TabIndex = 23;
            this.chkShowSelectedTrack.Text = "Show Only the Selected Track";
            this.chkShowSelectedTrack.UseVisualStyleBackColor = true;
            this.chkShowSelectedTrack.CheckedChanged += new System.EventHandler(this.chkHideTrack_CheckedChanged);
            // 
            // txtPastDuration
            // 
            this.txtPastDuration.Location = new System.Drawing.Point(246, 218);
            this.txtPastDuration.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPastDuration.Name = "txtPastDuration";
            this.txtPastDuration.Size = new System.Drawing.Size(65, 23);
            this.txtPastDuration.TabIndex = 35;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(18, 216);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(226, 23);
            this.label3.TabIndex = 34;
            this.label3.Text = "Show Past Track Duration (days):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFutureDuration
            // 
            this.txtFutureDuration.Location = new System.Drawing.Point(246, 333);
            this.txtFutureDuration.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFutureDuration.Name = "txtFutureDuration";
            this.txtFutureDuration.Size = new System.Drawing.Size(65, 23);
            this.txtFutureDuration.TabIndex = 37;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(18, 333);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(226, 23);
            this.label4.TabIndex = 36;
            this.label4.Text = "Show Future Track Duration (days):";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnBaseDate
            // 
            this.btnBaseDate.Location = new System.Drawing.Point(295, 100);
            this.btnBaseDate.Margin = new System.Windows.Forms.Padding(2);
            this.btnBaseDate.Name = "btnBaseDate";
            this.btnBaseDate.Size = new System.Drawing.Size(66, 27);
            this.btnBaseDate.TabIndex = 43;
            this.btnBaseDate.Text = "Change";
            this.btnBaseDate.UseVisualStyleBackColor = true;
            this.btnBaseDate.Click += new System.EventHandler(this.btnBaseDate_Click);
            // 
            // lineSettings2
            // 
            this.lineSettings2.Caption = "Future Track Settings";
            this.lineSettings2.Location = new System.Drawing.Point(15, 252);
            this.lineSettings2.Margin = new System.Windows.Forms.Padding(5);
            this.lineSettings2.Name = "lineSettings2";
            this.lineSettings2.SelectedIndex = -1;
            this.lineSettings2.Size = new System.Drawing.Size(346, 110);
            this.lineSettings2.TabIndex = 10;
            // 
            // lineSettings1
            // 
            this.lineSettings1.Caption = "Past Track Settings";
            this.lineSettings1.Location = new System.Drawing.Point(15, 137);
            this.lineSettings1.Margin = new System.Windows.Forms.Padding(5);
            this.lineSettings1.Name = "lineSettings1";
            this.lineSettings1.SelectedIndex = -1;
            this.lineSettings1.Size = new System.Drawing.Size(346, 114);
            this.lineSettings1.TabIndex = 10;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(204, 560);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(70, 25);
            this.btnOK.TabIndex = 44;
            this.btnOK.Text = "Ok";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkShowAnyTime
            // 
            this.chkShowAnyTime.Location = new System.Drawing.Point(139, 370);
            this.chkShowAnyTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowAnyTime.Name = "chkShowAnyTime";
            this.chkShowAnyTime.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowAnyTime.Size = new System.Drawing.Size(222, 20);
            this.chkShowAnyTime.TabIndex = 45;
            this.chkShowAnyTime.Text = "Show Ships and Tracks at Any Time";
            this.chkShowAnyTime.UseVisualStyleBackColor = true;
            this.chkShowAnyTime.CheckedChanged += new System.EventHandler(this.chkShowAnyTime_CheckedChanged);
            // 
            // frmShipTrackLayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(377, 594);
            this.Controls.Add(this.chkShowAnyTime);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnBaseDate);
            this.Controls.Add(this.txtFutureDuration);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtPastDuration);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblTracks);
            this.Controls.Add(this.lblNumberTracks);
            this.Controls.Add(this.nudTrack);
            this.Controls.Add(this.cbxShip);
            this.Controls.Add(this.lineSettings2);
            this.Controls.Add(this.lineSettings1);
            this.Controls.Add(this.btnLabelSettings);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.chkShowLegend);
            this.Controls.Add(this.chkShowSelectedTrack);
            this.Controls.Add(this.chkShowSelectedShip);
            this.Controls.Add(this.chkShowName);
            this.Controls.Add(this.chkShowShip);
            this.Controls.Add(this.chkVisible);
            this.Controls.Add(this.txtGap);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtBaseDate);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblCurrentTrack);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmShipTrackLayer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ship Track Layer";
            ((System.ComponentModel.ISupportInitialize)(this.nudTrack)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
