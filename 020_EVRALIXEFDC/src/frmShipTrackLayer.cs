/*
 * Implements a WinForms dialog that edits a ShipTrackLayer. The constructor copies the layer's
 * values into the controls. btnPreview_Click writes them back, asks the layer's PropWash_ShipTrack
 * parameter to rebuild the display, redraws, and raises ApplyCompleted. The ship list is the
 * model's ships with a positive active_flag, sorted by their string form, and the layer's
 * ClassOption indexes into that list. Changing the ship, the track or the show-selected checkboxes
 * rewrites the layer name at once and flags the active track as changed. The ship selection must
 * be set before the track number, because the ship handler sets the track selector's maximum.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.ViewLayers.Settings;
using EVRALIX.EFDC.Parameter;
using System;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Form for handling the settings of a ship track layer.
    /// </summary>
    public class frmShipTrackLayer : Form
    {
        #region - Constructors -

        /// <summary>
        /// Default constructor.
        /// </summary>
        public frmShipTrackLayer()
        {
            // Creates every control, so it must run before the layer constructor touches any of
            // them.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor with the ship track layer.
        /// </summary>
        /// <param name="layer">The ship track layer.</param>
        public frmShipTrackLayer(ShipTrackLayer layer) : this()
        {
            // Set the layer up with the values from the layer.
            m_layer = layer;

            // make sure we have a ship layer to work with
            if (m_layer != null)
            {
                // update the form
                txtName.Text = m_layer.Name; // name
                chkShowAnyTime.Checked = m_layer.ShowAnyTime; // any time
                // Called directly because setting Checked raises CheckedChanged only when the
                // value changes, so the duration fields' visibility would stay stale when
                // ShowAnyTime matches the default.
                chkShowAnyTime_CheckedChanged(null, null);
                chkVisible.Checked = m_layer.IsVisible; // visible
                chkShowLegend.Checked = m_layer.IsLegendOn; // legend
                chkShowShip.Checked = m_layer.ShowVessel; // ship
                chkShowName.Checked = m_layer.IsLabeled; // labeled
                // Shown with the shared date format; the box is read-only and only
                // btnBaseDate_Click changes it.
                txtBaseDate.Text = m_layer.BaseDate.ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDate); // base date
                txtPastDuration.Text = m_layer.PastDays.ToString(); // past duration
                txtFutureDuration.Text = m_layer.FutureDays.ToString(); // future duration
                txtGap.Text = m_layer.Gap.ToString(); // gap duration
                lineSettings1.Style = m_layer.StylePast; // past line style
                lineSettings2.Style = m_layer.StyleFuture; // future line style
                var labels = m_layer.Labels;
                
                // Only ships with active_flag above zero are offered, ordered by their string
                // form, so ClassOption is an index into this filtered, sorted list rather than
                // into PropWash.Ships.
                var availShips = m_layer.Model.PropWash.Ships.Where(s => s.active_flag > 0).OrderBy(s => s.ToString()).ToList();
                // Binding the list can raise SelectedIndexChanged, which resets the track selector
                // and rewrites the layer name and txtName from the selected ship.
                cbxShip.DataSource = availShips;


                if (m_layer.Model.PropWash.Ships != null &&
                    availShips != null &&
                    Utilities.IsBetween(m_layer.ClassOption, 0, availShips.Count - 1))
                {
                    // Restoring the stored index runs cbxShip_SelectedIndexChanged, which sets
                    // nudTrack.Maximum to that ship's track count before the track value is
                    // restored below.
                    cbxShip.SelectedIndex = m_layer.ClassOption;
                }
                else if (m_layer.ClassOption < 0 && availShips.Count > 0)
                {
                    // A negative ClassOption means all ships. The first ship is still selected so
                    // the combo and the track count show a valid ship if the user turns the filter
                    // on.
                    cbxShip.SelectedIndex = 0;
                }

                // set the ckecked to act as changing it will reset the ship layer display
                chkShowSelectedShip.Checked = true;
                // Setting true first and then the real value ensures chkHide_CheckedChanged runs
                // at least once, so the enabled states and the layer name follow the stored option
                // even when it matches the default.
                chkShowSelectedShip.Checked = m_layer.ClassOption >= 0;

                // set the ckecked to act as changing it will reset the ship layer display
                chkShowSelectedTrack.Checked = true;
                // Same true-then-actual toggle, so chkHideTrack_CheckedChanged syncs
                // nudTrack.Enabled.
                chkShowSelectedTrack.Checked = m_layer.LayerOption >= 0;

                // LayerOption is zero based and the selector one based. For example, LayerOption 2
                // with Maximum 5 shows track 3.
                if (Utilities.IsBetween(m_layer.LayerOption, 0, (int)nudTrack.Maximum - 1))
                {
                    nudTrack.Value = m_layer.LayerOption + 1;
                }
                else if (nudTrack.Maximum > 0)
                {
                    nudTrack.Value = 1;
                }
                else
                {
                    nudTrack.Value = 0;
                }
            }
        }

        #endregion - Constructors -

        #region - Events -

        /// <summary>
        /// Event handler to catch events after the form applies its changes.
        /// </summary>
        public EventHandler<EventArgs> ApplyCompleted;

        #endregion - Events -

        #region - Properties -

        /// <summary>
        /// The ship layer.
        /// </summary>
        private ShipTrackLayer m_layer;

        /// <summary>
        /// Whether only the selected track is shown.
        /// </summary>
        public bool ShowActiveTrackOnly => chkShowSelectedTrack.Checked;

        /// <summary>
        /// The zero based index of the selected track.
        /// </summary>
        public int ActiveTrack => (int)nudTrack.Value - 1;

        #endregion - Properties -

        #region - Methods -

        /// <summary>
        /// Event handler for when the ship selection is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxShip_SelectedIndexChanged(object sender, EventArgs e)
        {
            var ship = (ShipInfo)cbxShip.SelectedItem;
            if (ship != null)
            {
                // get the number of tracks
                int numTracks = ship.Tracks.Count;

                // update the form
                lblNumberTracks.Text = numTracks.ToString();

                // set the current track
                if (numTracks > 0)
                {
                    // Capping the maximum at the track count keeps the one-based value within
                    // 1..count. For example, a ship with 4 tracks allows 1 to 4 and starts at 1.
                    nudTrack.Maximum = numTracks;
                    nudTrack.Value = 1;
                    nudTrack.Enabled = true;
                }
                else
                {
                    // With no tracks the selector goes to its minimum and is disabled.
                    nudTrack.Value = nudTrack.Minimum;
                    nudTrack.Enabled = false;
                }

                // reset the flag so that the display gets recalculated
                m_layer.IsActiveTrackChanged = true;

                // set the name
                if (chkShowSelectedShip.Checked)
                    m_layer.Name = GetLayerName(false, ship);
                else
                    m_layer.Name = GetLayerName(true);

                // The generated name replaces any text typed into txtName, and btnPreview_Click
                // later writes txtName back to the layer.
                txtName.Text = m_layer.Name;
            }
        }

        /// <summary>
        /// Builds the default layer name. For a single ship it uses the ship's name, or its mmsi
        /// when the name is blank, so ship must be non-null when allShip is false.
        /// </summary>
        private string GetLayerName(bool allShip, ShipInfo ship = null)
        {
            if (allShip == false)
                return $"Ship Track ({(string.IsNullOrWhiteSpace(ship.name) ? ship.mmsi : ship.name)})";
            else return $"Ship Track (All Ships)";

        }
        /// <summary>
        /// Event handler when the value of the track selector changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nudTrack_ValueChanged(object sender, EventArgs e)
        {
            // reset the flag so that the display gets recalculated
            m_layer.IsActiveTrackChanged = true;
        }

        /// <summary>
        /// Event handler for when the OK button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // OK applies the same values as Preview. The button's DialogResult of OK, set in the
            // designer, then closes the dialog.
            btnPreview_Click(sender, e);
        }

        /// <summary>
        /// Event handler for when the base date change button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBaseDate_Click(object sender, EventArgs e)
        {
            // make sure we have a ship layer to work with
            if (m_layer != null)
            {
                // get a date from the user
                var inputBox = EVRALIX.Common.SystemHelpers.InputBox.Show("Enter base date", "Base Date", m_layer.BaseDate.ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDate));

                // make sure values was entered
                if (inputBox.ReturnCode == DialogResult.OK)
                {
                    // The current base date is passed as the fallback value for the text the user
                    // entered.
                    var newBase = Utilities.GetDateTime(inputBox.Text, m_layer.BaseDate);

                    // The date goes through SetBaseDate rather than a plain assignment, and the
                    // text box is then filled from the layer's BaseDate, so it shows what the
                    // layer actually stored.
                    m_layer.SetBaseDate(newBase);

                    txtBaseDate.Text = m_layer.BaseDate.ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDate);
                }
            }
        }

        /// <summary>
        /// Event handler for when the hide option is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkHide_CheckedChanged(object sender, EventArgs e)
        {
            // update the form
            bool state = chkShowSelectedShip.Checked;
            // Ship-specific controls are usable only while the show-selected-ship filter is on.
            cbxShip.Enabled = state;
            chkShowSelectedTrack.Enabled = state;
            lblNumberTracks.Enabled = state;
            lblTracks.Enabled = state;
            lblCurrentTrack.Enabled = state;
            // The track selector needs both filters on. Turning the ship filter back on re-enables
            // it only if the track filter is still checked.
            nudTrack.Enabled = (state && chkShowSelectedTrack.Checked);

            // reset the name
            
            var layerName = state && cbxShip.SelectedItem is ShipInfo ship ? GetLayerName(false, ship) : GetLayerName(true);
            // The name follows the filter: the selected ship's name when filtering by ship,
            // otherwise the all-ships name.
            m_layer.Name = layerName;
            txtName.Text = m_layer.Name;

        }

        /// <summary>
        /// Event handler for when the hide track option is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkHideTrack_CheckedChanged(object sender, EventArgs e)
        {
            // update the form
            nudTrack.Enabled = chkShowSelectedTrack.Checked;
        }

        /// <summary>
        /// Event handler for when the object cancel button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // do nothing
        }

        /// <summary>
        /// Event handler for when the object preview button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPreview_Click(object sender, EventArgs e)
        {
            // make sure we have a ship layer to work with
            if (m_layer != null)
            {
                // get the values from the form
                m_layer.Name = txtName.Text; // name
                // The duration fields may be hidden by this option, but they are still parsed and
                // stored below.
                m_layer.ShowAnyTime = chkShowAnyTime.Checked; // any time
                m_layer.IsLegendOn = chkShowLegend.Checked; // legend
                m_layer.ShowVessel = chkShowShip.Checked; // ship
                m_layer.IsLabeled = chkShowName.Checked; // labeled
                float val = 0;
                // Text that does not parse as a float leaves the layer's previous value unchanged.
                // val is reused for all three fields.
                if (float.TryParse(txtPastDuration.Text, out val)) m_layer.PastDays = val;
                if (float.TryParse(txtFutureDuration.Text, out val)) m_layer.FutureDays = val;
                if (float.TryParse(txtGap.Text, out val)) m_layer.Gap = val;
                m_layer.StylePast = lineSettings1.Style; // past line style
                m_layer.StyleFuture = lineSettings2.Style; // future line style
                // -1 means all ships. Otherwise the index refers to the filtered, sorted combo
                // list.
                if (chkShowSelectedShip.Checked)
                    m_layer.ClassOption = cbxShip.SelectedIndex;
                else
                    m_layer.ClassOption = -1;
                // Converts the one-based selector to a zero-based index, for example track 3 to
                // LayerOption 2, and -1 means all tracks.
                if (chkShowSelectedTrack.Checked)
                    m_layer.LayerOption = (int)nudTrack.Value - 1;
                else
                    m_layer.LayerOption = -1;

                // make sure the vectors are rebuilt
                m_layer.IsUserChanged = true;
                // Visibility is assigned after IsUserChanged is set, and FixedLayer is cleared
                // afterwards, so the next draw rebuilds from the edited values.
                m_layer.IsVisible = chkVisible.Checked; // visible
                // just incase the fixed layer check box was checked and
                // invalidated this because someone may have edited the layer.
                m_layer.FixedLayer = false;

                // update the ship layer
                var wind = m_layer.Parameter as PropWash_ShipTrack;
                // Runs only when the layer's Parameter is a PropWash_ShipTrack. It receives the
                // ClassOption that has just been written, so every setting must be copied to the
                // layer before this call.
                if (wind != null) wind.UpdateShipLayerDisplay(m_layer, m_layer.ClassOption);

                // ReDraw runs after the display update so the redraw uses the rebuilt ship layer.
                // ApplyCompleted is raised last, once the layer is up to date.
                m_layer.ReDraw();

                // report any updates
                ApplyCompleted?.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Event handler for when the object label settings button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLabelSettings_Click(object sender, EventArgs e)
        {
            // The label dialog edits a copy only as far as frmLabelOptions does. The result is
            // assigned straight to the layer on OK, without waiting for Preview or OK on this
            // form.
            try
            {
                // make sure we have a ship layer to work with
                if (m_layer.Labels != null)
                {
                    // create the settings form
                    var v = new frmLabelOptions(m_layer.Labels, null, null);

                    // show the dialog
                    if (v.ShowDialog(this) == DialogResult.OK)
                    {
                        m_layer.Labels = v.Labels;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception thrown here leaves the layer's labels unchanged.
                var message = ex.Message;
            }
        }

        /// <summary>
        /// Event handler for when the show label setting is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkShowName_CheckedChanged(object sender, EventArgs e)
        {
            // update the label button
            if (chkShowName.Checked)
                btnLabelSettings.Enabled = ((m_layer.Labels != null) && (m_layer.Labels.Count > 0));
            else
                btnLabelSettings.Enabled = false;


        }

        /// <summary>
        /// Event handler for when the jump to button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnJumpTo_Click(object sender, EventArgs e)
        {
            // do nothing
        }

        /// <summary>
        /// Hides the past and future duration inputs while ships and tracks are shown at any time,
        /// since those windows apply only when the option is off.
        /// </summary>
        private void chkShowAnyTime_CheckedChanged(object sender, EventArgs e)
        {
            // update the form
            bool state = !chkShowAnyTime.Checked;
            label3.Visible = state;
            txtPastDuration.Visible = state;
            label4.Visible = state;
            txtFutureDuration.Visible = state;
        }

        #endregion - Methods -


        #region " Windows Form Designer generated code "

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which owns the tooltip, only on
            // explicit disposal and not from the finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base Form disposal releases the child controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmShipTrackLayer));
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
            this.nudTrack.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTrack.Name = "nudTrack";
            this.nudTrack.Size = new System.Drawing.Size(62, 23);
            this.nudTrack.TabIndex = 30;
            this.toolTip1.SetToolTip(this.nudTrack, "Active Track to show");
            this.nudTrack.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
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
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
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
        /// <summary>
        /// Container for non-control components such as toolTip1, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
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
        /// <summary>
        /// The future-track line style, read and written as StyleFuture.
        /// </summary>
        private EVRALIX.Common.Graphics.Controls.LineSettings lineSettings2;
        /// <summary>
        /// The past-track line style, read and written as StylePast.
        /// </summary>
        private EVRALIX.Common.Graphics.Controls.LineSettings lineSettings1;
        private Label label5;
        private TextBox txtBaseDate;
        private ComboBox cbxShip;
        private Label label6;
        private Label lblCurrentTrack;
        /// <summary>
        /// One-based track selector. The designer sets its minimum and initial value to 1, and
        /// ActiveTrack subtracts one to give the zero-based index.
        /// </summary>
        private NumericUpDown nudTrack;
        /// <summary>
        /// Checked means only the ship in cbxShip is drawn. Unchecked stores ClassOption -1.
        /// </summary>
        private CheckBox chkShowSelectedShip;
        private Label lblNumberTracks;
        private Label lblTracks;
        /// <summary>
        /// Checked means only the track in nudTrack is drawn. Unchecked stores LayerOption -1.
        /// </summary>
        private CheckBox chkShowSelectedTrack;
        private TextBox txtPastDuration;
        private Label label3;
        private TextBox txtFutureDuration;
        private Label label4;
        private ToolTip toolTip1;
        private Button btnBaseDate;
        /// <summary>
        /// Carries DialogResult OK, so clicking it applies the settings through btnOK_Click and
        /// then closes the modal dialog.
        /// </summary>
        private Button btnOK;
        /// <summary>
        /// Checked hides the past and future duration inputs, and its state is stored as
        /// ShowAnyTime.
        /// </summary>
        private CheckBox chkShowAnyTime;

        #endregion " Windows Form Designer generated code "
    }
}
