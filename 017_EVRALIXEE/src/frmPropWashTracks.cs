/*
 * Edits the point lists of ship tracks and plots one parameter of them against time. The ship list
 * passed in is edited in place. A snapshot is taken at construction and restored when the form
 * closes without OK. On OK, the grid rows are written into the current track and ships emptied by
 * deletion are dropped. The ship combobox and the 1-based track number control decide which track
 * list the grid is bound to, and the bloading flag keeps the number control's change handler quiet
 * while its range is reset. The plot buttons build a time series from the track points: recorded
 * speed, course, heading or power factor, or an acceleration differenced from speed after working
 * out how the recorded speeds are timed. The series is then opened in a chart window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// Works on the ShipInfo objects of the list given to the constructor directly, so every change
    /// shows through that list while the form is open.
    /// </summary>
    public class frmPropWashTracks : frmBase
    {
        protected ShipInfo m_ship;
        /// <summary>
        /// This is the caller's list, not a copy, and OnFormClosed may remove ships from it.
        /// </summary>
        protected List<ShipInfo> m_ships;
        /// <summary>
        /// Set while code changes nudShipTrack's range or value, so that nudShipTrack_ValueChanged
        /// returns without rebinding the grid in the middle of the update.
        /// </summary>
        protected bool bloading;
        /// <summary>
        /// Index of the ship to select first; after construction only the combobox selection
        /// counts.
        /// </summary>
        private int m_idxShip;
        /// <summary>
        /// 1-based number of the track to show first; an out-of-range value leaves track 1 shown.
        /// </summary>
        private int m_idxTrack;
        /// <summary>
        /// Taken before any control is bound, so a Restore on a non-OK close goes back to the state
        /// the form opened with.
        /// </summary>
        private ShipTracksSnapshot m_snapshot;
        /// <summary>
        /// Ships whose last track the user confirmed deleting. They leave m_ships only on an OK
        /// close, and only if they are still empty then.
        /// </summary>
        private readonly HashSet<ShipInfo> m_emptiedShips = new HashSet<ShipInfo>();

        /// <summary>
        /// Selecting the ship in SetValues fires cbxShip_SelectedIndexChanged, which shows track 1.
        /// BindShipCombobox then sets the requested track number, and that ValueChanged rebinds the
        /// grid. Example: idxShip 2 and idxTrack 3 on a ship with 4 tracks shows the third track of
        /// the third ship.
        /// </summary>
        public frmPropWashTracks(int idxShip, int idxTrack, List<ShipInfo> ships, Model model)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            m_model = model;
            m_ships = ships;
            m_snapshot = new ShipTracksSnapshot(ships);
            m_idxShip = idxShip;
            m_idxTrack = idxTrack;
            // With auto generation off, binding a track list adds no columns beyond the ten set up
            // in the designer.
            dgvTrack.AutoGenerateColumns = false;
            SetValues();
        }

        /// <summary>
        /// Both branches depend on the DialogResult carried by the designer's OK and Cancel
        /// buttons. A close from the title bar also leaves the result other than OK.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            //discard the edits unless the dialog was confirmed
            if (DialogResult != DialogResult.OK)
                m_snapshot?.Restore();
            else
                //ships whose only track was deleted are removed on OK
                m_ships.RemoveAll(s => m_emptiedShips.Contains(s) && s.Tracks.Count == 0);
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Read here only by ShowPlot, which hands it to the plot window.
        /// </summary>
        protected EVRALIX.EFDC.Model m_model;
        #region Setting Values

        private void DisplayTotalTracksAndPoints()
        {
            int segments = 0;
            int nShipTracks = 0;
            foreach (ShipInfo ship in m_ships)
            {
                nShipTracks += ship.Tracks.Count;
                foreach (ShipTrack track1 in ship.Tracks)
                {
                    segments += track1.track.Count;
                }
            }
        } 

        /// <summary>
        /// Column 3 (status) keeps its designer caption. The other columns get captions broken with
        /// new lines, which wrap because the header style has WrapMode true and the header height
        /// auto-sizes.
        /// </summary>
        private void SetValues()
        {
            #region Ship specific sheet

            BindShipCombobox();

            BindPlotParameterCombobox();

            DisplayTotalTracksAndPoints();

            dgvTrack.AutoGenerateColumns = false;
            dgvTrack.TopLeftHeaderCell.Value = "Track Point";
            dgvTrack.Columns[0].HeaderText = "Time" + Environment.NewLine + "(days)";       //Time (Julian days since base date)
            dgvTrack.Columns[1].HeaderText = "X" + Environment.NewLine + "(m)";             //x (m)
            dgvTrack.Columns[2].HeaderText = "Y" + Environment.NewLine + "(m)";             //y (m)
            dgvTrack.Columns[4].HeaderText = "Ship" + Environment.NewLine + "Speed" + Environment.NewLine + "(m/s)";    //Vessel speed in m/sec
            dgvTrack.Columns[5].HeaderText = "Course" + Environment.NewLine + "(degree)";   //Course(°)
            dgvTrack.Columns[6].HeaderText = "Heading" + Environment.NewLine + "(degree)";  //Heading(°)
            dgvTrack.Columns[7].HeaderText = "Applied" + Environment.NewLine + "Power" + Environment.NewLine + "Factor";   //Applied Power factor
            dgvTrack.Columns[8].HeaderText = "Draft" + Environment.NewLine + "(m)";         //Draft in meters
            dgvTrack.Columns[9].HeaderText = "Output" + Environment.NewLine + "Frequency" + Environment.NewLine + "(minutes)";    //Track-specific output frequency (minutes)

            #endregion
        } 
        #endregion

        #region Events

        #region Ship Sheet

        /// <summary>
        /// The starting track is applied only when it lies within 1..Count of the selected ship.
        /// Example: starting ship 1 with 2 tracks and m_idxTrack 5 fails the check, so track 1,
        /// loaded by the selection handler, stays shown.
        /// </summary>
        private void BindShipCombobox()
        {
            // Nulling first turns the assignment into a real rebind even when the same list is
            // bound again.
            cbxShip.DataSource = null;
            cbxShip.DataSource = new BindingSource(m_ships, null);
            if (m_ships != null && m_idxShip >= 0 && m_idxShip < m_ships.Count)
                cbxShip.SelectedIndex = m_idxShip;
            //the starting track is shown only when the starting ship is the one selected and the track is within range
            int idxSelected = cbxShip.SelectedIndex;
            if (idxSelected == m_idxShip && idxSelected >= 0 && m_idxTrack >= 1 && m_idxTrack <= m_ships[idxSelected].Tracks.Count)
                nudShipTrack.Value = m_idxTrack;
        }

        /// <summary>
        /// Shows track 1 of the newly selected ship, and a cleared selection (-1) falls back to
        /// ship 0. The number control's range and value are set under bloading so ValueChanged does
        /// not bind; the grid is then bound to Tracks[0] directly. With zero tracks, Minimum is
        /// left as it was and the grid is emptied.
        /// </summary>
        private void cbxShip_SelectedIndexChanged(object sender, EventArgs e)
        {
            var idxShip = cbxShip.SelectedIndex;

            if (idxShip < 0)
                idxShip = 0;

            if (idxShip < m_ships.Count)
            {
                // The wait cursor is put back in the finally block, so an exception while
                // rebinding cannot leave it set.
                Cursor = Cursors.WaitCursor;
                try
                {
                    txtTrackTotal.Text = m_ships[idxShip].Tracks.Count.ToString();
                    bloading = true;
                    try
                    {
                        // The range is set before Value because NumericUpDown rejects a Value
                        // outside Minimum..Maximum.
                        nudShipTrack.Maximum = m_ships[idxShip].Tracks.Count;
                        if (m_ships[idxShip].Tracks.Count > 0)
                        {
                            nudShipTrack.Minimum = 1;
                            nudShipTrack.Value = 1;
                        }
                    }
                    finally
                    {
                        bloading = false;
                    }
                    if (m_ships[idxShip].Tracks.Count > 0)
                    {
                        // Unbinding first makes the grid drop the previous track's rows before the
                        // new list is bound.
                        dgvTrack.DataSource = null;
                        dgvTrack.DataSource = new BindingSource(m_ships[idxShip].Tracks[0].track, null);
                        txtTrackPoints.Text = m_ships[idxShip].Tracks[0].track.Count.ToString();
                    }
                    else
                    {
                        dgvTrack.DataSource = null;
                        txtTrackPoints.Text = "0";
                    }
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Rebinds the grid to the track whose 1-based number is in the control; for example, value
        /// 3 binds Tracks[2]. It also refreshes the total and the range, because it is reached
        /// after adds and deletes as well as after user clicks. It returns at once under bloading
        /// or without a valid ship, and with zero tracks it binds nothing.
        /// </summary>
        private void nudShipTrack_ValueChanged(object sender, EventArgs e)
        {
            if (bloading)
                return;

            var idxShip = cbxShip.SelectedIndex;

            if (idxShip < 0 || idxShip >= m_ships.Count)
                return;

            Cursor = Cursors.WaitCursor;
            try
            {
                txtTrackTotal.Text = m_ships[idxShip].Tracks.Count.ToString();
                nudShipTrack.Maximum = m_ships[idxShip].Tracks.Count;
                if (m_ships[idxShip].Tracks.Count > 0)
                {
                    nudShipTrack.Minimum = 1;
                    //refill only after at least one track exists, guarding against an out-of-range track index
                    if (m_ships[idxShip].Tracks.Count > 0)
                    {
                        var idxTrack = (int)nudShipTrack.Value;
                        dgvTrack.DataSource = null;
                        dgvTrack.DataSource = new BindingSource(m_ships[idxShip].Tracks[idxTrack - 1].track, null);
                        txtTrackPoints.Text = m_ships[idxShip].Tracks[idxTrack - 1].track.Count.ToString();
                    }
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Appends an empty track and moves the number control to it. Setting Value raises
        /// ValueChanged with bloading clear, and that handler binds the grid to the new empty list.
        /// Example: 2 tracks become 3, Maximum becomes 3, Value becomes 3, and the grid shows
        /// Tracks[2].
        /// </summary>
        private void btnAddNewTrack_Click(object sender, EventArgs e)
        {
            // Unbound before the list changes; if no ship index is valid, the grid stays empty.
            dgvTrack.DataSource = null;
            ShipTrack t = new ShipTrack();
            int idxShip = cbxShip.SelectedIndex;
            if (idxShip < 0)
                idxShip = 0;
            if (idxShip < m_ships.Count)
            {
                m_ships[idxShip].Tracks.Add(t);
                txtTrackTotal.Text = m_ships[idxShip].Tracks.Count.ToString();
                txtTrackPoints.Text = "0";
                // Maximum is raised first because a Value above Maximum would be rejected.
                nudShipTrack.Maximum = m_ships[idxShip].Tracks.Count;
                nudShipTrack.Value = nudShipTrack.Maximum;
            }
        }

        /// <summary>
        /// Removes the shown track from the selected ship. Deleting a ship's only track needs a Yes
        /// and marks the ship for removal on OK; answering No leaves everything unchanged.
        /// </summary>
        private void btnDeleteCurrentTrack_Click(object sender, EventArgs e)
        {
            int idxShip = cbxShip.SelectedIndex;
            if (idxShip < 0 || idxShip >= m_ships.Count)
                return;

            int idxTrack = (int)nudShipTrack.Value;   //1-based track number shown in the numeric control
            if (idxTrack - 1 < 0 || idxTrack - 1 >= m_ships[idxShip].Tracks.Count)
                return;

            var currentShip = m_ships[idxShip];
            if (currentShip.Tracks.Count == 1)
            {
                var msg = string.Format("Track #{0} is the only track of ship \"{1}\".\nDeleting it will also delete the ship when you click OK. Do you want to continue?",
                                        idxTrack, currentShip);
                DialogResult dr = DialogService.Show(msg, EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
                if (DialogResult.Yes != dr)
                    return;

                //the ship itself is removed when the dialog closes with OK
                m_emptiedShips.Add(currentShip);
            }

            Cursor = Cursors.WaitCursor;
            try
            {
                currentShip.Tracks.RemoveAt(idxTrack - 1);
                if (currentShip.Tracks.Count > 0)
                {
                    txtTrackTotal.Text = currentShip.Tracks.Count.ToString();

                    // Value is moved down before Maximum shrinks, so it already lies in the new
                    // range. bloading stops ValueChanged from binding in between, and the grid is
                    // bound once below. Example: with 3 tracks, deleting #3 gives Value 2 and
                    // Maximum 2 with the grid on Tracks[1]; deleting #1 gives Value 1 with the
                    // grid on the former second track.
                    bloading = true;
                    try
                    {
                        nudShipTrack.Value = idxTrack > 1 ? idxTrack - 1 : 1;
                        nudShipTrack.Maximum = currentShip.Tracks.Count;
                    }
                    finally
                    {
                        bloading = false;
                    }

                    // Show the track now at the current position, or the next one down if the last was deleted.
                    var visibleTrack = (int)nudShipTrack.Value - 1;
                    txtTrackPoints.Text = currentShip.Tracks[visibleTrack].track.Count.ToString();
                    dgvTrack.DataSource = null;
                    dgvTrack.DataSource = new BindingSource(currentShip.Tracks[visibleTrack].track, null);
                }
                else
                {
                    // With no tracks left the control's range collapses to 0..0. These assignments
                    // run with bloading clear, and ValueChanged then finds no track and changes no
                    // binding.
                    txtTrackTotal.Text = currentShip.Tracks.Count.ToString();
                    nudShipTrack.Minimum = 0;
                    nudShipTrack.Maximum = 0;
                    nudShipTrack.Value = 0;
                    txtTrackPoints.Text = "0";
                    dgvTrack.DataSource = null;
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        //Resize the supplied list to the specified size by adding or removing elements
        private void listResize<T>(List<T> list, Int32 size)
        {
            // Example: a list of 5 resized to 3 loses its last two entries, and a list of 2
            // resized to 4 gains two default(T) entries, which are null for a reference T. Equal
            // sizes change nothing.
            if (size > list.Count)
            {
                while (size - list.Count > 0)
                {
                    list.Add(default(T));
                }
            }
            else if (size < list.Count)
            {
                while (list.Count - size > 0)
                {
                    list.RemoveAt(list.Count - 1);
                }
            }
        }

        /// <summary>
        /// Copies every committed grid row into the current track before the OK button's
        /// DialogResult closes the form. The track is first resized to the row count, then each row
        /// overwrites its point field by field, and a null slot (one just added by listResize) gets
        /// a new point. When no valid ship or track is shown nothing is copied, but the form still
        /// closes with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            var idxShip = cbxShip.SelectedIndex;
            // Value 0, for a ship without tracks, maps to index 0, which then fails the track
            // count check below and returns.
            var idxTrack = (int)nudShipTrack.Value > 0 ? (int)nudShipTrack.Value - 1 : 0;

            if (idxShip < 0 || idxShip >= m_ships.Count || idxTrack >= m_ships[idxShip].Tracks.Count)
                return;

            Cursor = Cursors.WaitCursor;
            try
            {
                //RowCount includes the blank entry row the user can type into
                listResize(m_ships[idxShip].Tracks[idxTrack].track, dgvTrack.RowCount - 1);

                // Cell text is parsed with the current culture's number rules, and a null cell
                // value becomes 0. Text that does not parse throws out of the handler, and the
                // finally block still restores the cursor.
                for (var idxRow = 0; idxRow < dgvTrack.RowCount - 1; idxRow++)
                {
                    // Using .Value.ToString() instead of a straight cast, because if the user is typing into the grid the value will be a string until the control loses focus
                    var pt = m_ships[idxShip].Tracks[idxTrack].track[idxRow] ?? new ShipTrackPoint();
                    pt.t = dgvTrack.Rows[idxRow].Cells[0].Value != null ? double.Parse(dgvTrack.Rows[idxRow].Cells[0].Value.ToString()) : 0.0;
                    pt.x = dgvTrack.Rows[idxRow].Cells[1].Value != null ? double.Parse(dgvTrack.Rows[idxRow].Cells[1].Value.ToString()) : 0.0;
                    pt.y = dgvTrack.Rows[idxRow].Cells[2].Value != null ? double.Parse(dgvTrack.Rows[idxRow].Cells[2].Value.ToString()) : 0.0;
                    // Column 3 is parsed as an int, so status text with a decimal point fails to
                    // parse.
                    pt.n = dgvTrack.Rows[idxRow].Cells[3].Value != null ? int.Parse(dgvTrack.Rows[idxRow].Cells[3].Value.ToString()) : 0;

                    pt.s = dgvTrack.Rows[idxRow].Cells[4].Value != null ? float.Parse(dgvTrack.Rows[idxRow].Cells[4].Value.ToString()) : 0.0f;
                    pt.c = dgvTrack.Rows[idxRow].Cells[5].Value != null ? float.Parse(dgvTrack.Rows[idxRow].Cells[5].Value.ToString()) : 0.0f;
                    pt.h = dgvTrack.Rows[idxRow].Cells[6].Value != null ? float.Parse(dgvTrack.Rows[idxRow].Cells[6].Value.ToString()) : 0.0f;
                    pt.p = dgvTrack.Rows[idxRow].Cells[7].Value != null ? float.Parse(dgvTrack.Rows[idxRow].Cells[7].Value.ToString()) : 0.0f;
                    pt.d = dgvTrack.Rows[idxRow].Cells[8].Value != null ? float.Parse(dgvTrack.Rows[idxRow].Cells[8].Value.ToString()) : 0.0f;
                    pt.o = dgvTrack.Rows[idxRow].Cells[9].Value != null ? float.Parse(dgvTrack.Rows[idxRow].Cells[9].Value.ToString()) : 0.0f;

                    // Stores the point back so a newly created point fills the null slot; for an
                    // existing point this puts back the same object.
                    m_ships[idxShip].Tracks[idxTrack].track[idxRow] = pt;
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void dgvTrack_KeyDown(object sender, KeyEventArgs e)
        {
            EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvTrack, null);
        }

        private void dgvTrack_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }
        #endregion

        #region File Menu Actions
        private void btnConvertXY_Click(object sender, EventArgs e)
        {
        }
        #endregion        
        #endregion

        #region Ship Track Plotting

        //the parameters the track grid holds that the plot toolbar can show against time
        private enum TrackPlotParameter
        {
            Speed,
            Course,
            Heading,
            AppliedPower,
            Acceleration
        }

        //when the recorded speed of a track sits in time - at its own vertex, or as a chord speed
        //over the interval ahead of or behind that vertex
        private enum SpeedTiming
        {
            Instantaneous,
            /// <summary>
            /// The speed of vertex i is the chord speed from i to i+1 and is placed at the mid time
            /// of that interval. IntervalBehind mirrors this using the interval from i-1 to i.
            /// </summary>
            IntervalAhead,
            IntervalBehind
        }

        //one plotted series as parallel arrays, time being in Julian days since the model base date like the grid
        private sealed class PlotCurve
        {
            /// <summary>
            /// Times and Values are index-aligned. NaN values are gaps, and in a combined curve a
            /// -999 pair marks the break between tracks.
            /// </summary>
            public readonly double[] Times;
            public readonly double[] Values;

            public PlotCurve(double[] times, double[] values)
            {
                Times = times;
                Values = values;
            }
        }

        //a recorded speed with the time it belongs at
        private struct SpeedSample
        {
            public double Time;
            public double Value;
        }

        /// <summary>
        /// Track times are in days, so day differences are multiplied by this to give speeds in m/s
        /// and accelerations in m/s².
        /// </summary>
        private const double SecondsPerDay = 86400.0;
        //-999 marks a missing value
        private const double MissingValue = -999.0;
        //relative difference between a recorded speed and the chord speed that still counts as a match
        private const double ChordMatchTolerance = 0.00001;
        //share of the checked intervals a timing has to explain before that is the timing used
        private const double ChordMatchFraction = 0.9;
        //too few checkable intervals cannot establish which timing a track carries
        private const int MinIntervalsForTimingTest = 8;
        //intervals whose speed changes by less than this fraction of the chord speed cannot tell the timings apart
        private const double MinSpeedChangeFraction = 0.001;

        /// <summary>
        /// Shown by both plot buttons whenever no value of the chosen parameter can be drawn.
        /// </summary>
        private const string NoValuesMessage = "There are no values for this parameter. A derived acceleration needs at least two points carrying a valid time and speed.";

        /// <summary>
        /// The items are key/value pairs, so SelectedValue returns the enum itself, which
        /// SelectedPlotParameter casts. Index 0 makes Speed the default.
        /// </summary>
        private void BindPlotParameterCombobox()
        {
            var parameters = new List<KeyValuePair<TrackPlotParameter, string>>
            {
                new KeyValuePair<TrackPlotParameter, string>(TrackPlotParameter.Speed, "Ship Speed"),
                new KeyValuePair<TrackPlotParameter, string>(TrackPlotParameter.Course, "Course"),
                new KeyValuePair<TrackPlotParameter, string>(TrackPlotParameter.Heading, "Heading"),
                new KeyValuePair<TrackPlotParameter, string>(TrackPlotParameter.AppliedPower, "Applied Power Factor"),
                new KeyValuePair<TrackPlotParameter, string>(TrackPlotParameter.Acceleration, "Acceleration")
            };

            cbxPlotParam.DisplayMember = "Value";
            cbxPlotParam.ValueMember = "Key";
            cbxPlotParam.DataSource = parameters;
            cbxPlotParam.SelectedIndex = 0;
        }

        //the points of the track shown in the grid
        private List<ShipTrackPoint> CurrentTrackPoints()
        {
            var idxShip = cbxShip.SelectedIndex;
            var idxTrack = (int)nudShipTrack.Value - 1;

            if (idxShip < 0 || idxShip >= m_ships.Count || idxTrack < 0 || idxTrack >= m_ships[idxShip].Tracks.Count)
                return null;

            return m_ships[idxShip].Tracks[idxTrack].track;
        }

        /// <summary>
        /// Also used as the series title in ShowPlot.
        /// </summary>
        private static string AxisTitle(TrackPlotParameter parameter)
        {
            switch (parameter)
            {
                case TrackPlotParameter.Speed:
                    return "Ship Speed";
                case TrackPlotParameter.Course:
                    return "Course";
                case TrackPlotParameter.Heading:
                    return "Heading";
                case TrackPlotParameter.AppliedPower:
                    return "Applied Power Factor";
                case TrackPlotParameter.Acceleration:
                    return "Acceleration";
                default:
                    return string.Empty;
            }
        }

        //the metric and imperial units of each parameter's axis
        private static EVRALIX.Common.UnitConversion.Units[] ParameterUnits(TrackPlotParameter parameter)
        {
            switch (parameter)
            {
                case TrackPlotParameter.Speed:
                    return new EVRALIX.Common.UnitConversion.Units[] { new EVRALIX.Common.UnitConversion.UnitSpeedMeterPerSecond(), new EVRALIX.Common.UnitConversion.UnitSpeedFootPerSecond() };
                case TrackPlotParameter.Course:
                case TrackPlotParameter.Heading:
                    return new EVRALIX.Common.UnitConversion.Units[] { new EVRALIX.Common.UnitConversion.UnitArcDegree(), new EVRALIX.Common.UnitConversion.UnitArcDegree() };
                case TrackPlotParameter.Acceleration:
                    return new EVRALIX.Common.UnitConversion.Units[] { AccelerationUnit(), AccelerationUnit() };
                default:
                    return new EVRALIX.Common.UnitConversion.Units[] { new EVRALIX.Common.UnitConversion.UnitDimensionless(), new EVRALIX.Common.UnitConversion.UnitDimensionless() };
            }
        }

        //meters per second squared, used for both unit systems
        private static EVRALIX.Common.UnitConversion.Units AccelerationUnit()
        {
            return new EVRALIX.Common.UnitConversion.UnitDimensionless(0, "meter per second squared", "m/s²", 1.0, 0.0);
        }

        //only the two speed based parameters have a speed behind them, so only they carry the speed timing question
        private static bool UsesRecordedSpeed(TrackPlotParameter parameter)
        {
            return parameter == TrackPlotParameter.Speed || parameter == TrackPlotParameter.Acceleration;
        }

        //inferred from the track by comparing the recorded speeds with the chord speeds between the vertices
        private static SpeedTiming DetectSpeedTiming(List<ShipTrackPoint> points)
        {
            // An interval counts only when its time step is positive, both ends are valid with
            // speeds present, the chord speed is positive, and the speed changes enough to tell
            // the two timings apart. Each counted interval can match the speed at its start
            // (ahead), at its end (behind), both or neither, within a relative difference of
            // 0.00001.
            var intervals = 0;
            var matchesVertexAhead = 0;
            var matchesVertexBehind = 0;

            for (var i = 0; i < points.Count - 1; i++)
            {
                var dtSeconds = (points[i + 1].t - points[i].t) * SecondsPerDay;
                if (dtSeconds <= 0.0)
                    continue;
                if (points[i].IsInvalid() || points[i + 1].IsInvalid())
                    continue;
                //an interval with a missing speed at either end cannot be checked
                if (IsSpeedMissing(points[i]) || IsSpeedMissing(points[i + 1]))
                    continue;

                var chordSpeed = points[i + 1].Distance(points[i].x, points[i].y) / dtSeconds;
                if (chordSpeed <= 0.0)
                    continue;
                // Example: a chord speed of 2.0 m/s with end speeds 5.0 and 5.001 gives a change
                // of 0.001/2 = 0.0005, which is below 0.001, so the interval is skipped. End
                // speeds that close would match or miss the chord together.
                if (Math.Abs(points[i + 1].s - points[i].s) / chordSpeed < MinSpeedChangeFraction)
                    continue;

                intervals += 1;
                if (Math.Abs(chordSpeed - points[i].s) / chordSpeed < ChordMatchTolerance)
                    matchesVertexAhead += 1;
                if (Math.Abs(chordSpeed - points[i + 1].s) / chordSpeed < ChordMatchTolerance)
                    matchesVertexBehind += 1;
            }

            if (intervals < MinIntervalsForTimingTest)
                return SpeedTiming.Instantaneous;

            // Example with 10 counted intervals, which need 9 matches: 9 ahead and 2 behind gives
            // IntervalAhead; 9 and 9 also gives IntervalAhead, because ties go ahead; 7 ahead
            // gives Instantaneous. Fewer than 8 counted intervals always gives Instantaneous.
            var decisiveCount = ChordMatchFraction * intervals;
            if (matchesVertexAhead >= matchesVertexBehind && matchesVertexAhead >= decisiveCount)
                return SpeedTiming.IntervalAhead;
            if (matchesVertexBehind > matchesVertexAhead && matchesVertexBehind >= decisiveCount)
                return SpeedTiming.IntervalBehind;
            return SpeedTiming.Instantaneous;
        }

        //the time a speed value belongs at, NaN where the value has nowhere to go - the last vertex under IntervalAhead
        //and the first under IntervalBehind - so acceleration over the adjacent pair drops instead of being invented
        private static double SpeedTime(List<ShipTrackPoint> points, int index, SpeedTiming timing)
        {
            // Example: under IntervalAhead, index 2 with t 1.0 and a next t of 1.2 gives 1.1.
            // Under IntervalBehind, the speed at index 3 takes the mid time of indices 2 and 3.
            switch (timing)
            {
                case SpeedTiming.IntervalAhead:
                    return index < points.Count - 1 ? 0.5 * (points[index].t + points[index + 1].t) : double.NaN;
                case SpeedTiming.IntervalBehind:
                    return index > 0 ? 0.5 * (points[index - 1].t + points[index].t) : double.NaN;
                default:
                    return points[index].t;
            }
        }

        //the speed samples of a track, missing speeds offering nothing to difference
        private static List<SpeedSample> RecordedSpeedSamples(List<ShipTrackPoint> points, SpeedTiming timing)
        {
            // Samples keep track order, so their times are non-decreasing whenever the vertex
            // times are, and AccelerationCurve depends on that order.
            var samples = new List<SpeedSample>();
            for (var i = 0; i < points.Count; i++)
            {
                if (IsSpeedMissing(points[i]))
                    continue;

                var t = SpeedTime(points, i, timing);
                if (double.IsNaN(t))
                    continue;

                samples.Add(new SpeedSample { Time = t, Value = points[i].s });
            }
            return samples;
        }

        //acceleration at each vertex from the finite difference of the straddling pair of recorded speed samples,
        //each pairing labelled with the mid point of its own two speed times - NaN where no pair straddles the vertex
        private static PlotCurve AccelerationCurve(List<ShipTrackPoint> points, SpeedTiming timing)
        {
            // Example with Instantaneous timing, vertex times 0, 1 and 2 days, and speeds 1, 2 and
            // 4 m/s. At vertex 1 the pair is samples 0 and 1, giving (2-1)/86400 m/s² plotted at
            // time 0.5. At vertex 2 the pair is samples 1 and 2, giving 2/86400 at time 1.5.
            // Vertex 0 keeps its own time with a NaN value.
            var samples = RecordedSpeedSamples(points, timing);
            var times = new double[points.Count];
            var values = new double[points.Count];
            for (var i = 0; i < points.Count; i++)
            {
                times[i] = points[i].t;
                values[i] = double.NaN;
            }

            //both indices only ever move forward along the vertices, since the speed times are non-decreasing down the track
            var before = 0;
            var after = 0;
            // Vertex 0 never gets a value, and a step whose time does not increase is skipped.
            for (var i = 1; i < points.Count; i++)
            {
                var tPrev = points[i - 1].t;
                var tCurr = points[i].t;
                if (tCurr <= tPrev)
                    continue;

                //the last speed sample on or before the earlier vertex
                while (before + 1 < samples.Count && samples[before + 1].Time <= tPrev)
                    before += 1;
                //the first speed sample at or after the later vertex
                if (after < before)
                    after = before;
                while (after < samples.Count && samples[after].Time < tCurr)
                    after += 1;
                // If no speed sample lies at or after this vertex, none lies after any later
                // vertex either when times are in order, so every remaining value stays NaN.
                if (after >= samples.Count)
                    break;
                // No sample lies at or before the earlier vertex, as at the start of a track under
                // IntervalBehind, where the first speed has no time; this pair gets no value.
                if (before >= samples.Count || samples[before].Time > tPrev)
                    continue;

                var dtSeconds = (samples[after].Time - samples[before].Time) * SecondsPerDay;
                if (dtSeconds <= 0.0)
                    continue;

                values[i] = (samples[after].Value - samples[before].Value) / dtSeconds;
                // The plotted time becomes the mid time of the two samples, so an acceleration
                // point sits between the speeds it came from rather than at the vertex.
                times[i] = 0.5 * (samples[before].Time + samples[after].Time);
            }

            return new PlotCurve(times, values);
        }

        /// <summary>
        /// Acceleration has no case here and would come out as all NaN; CurveFor sends it to
        /// AccelerationCurve instead.
        /// </summary>
        private static PlotCurve RecordedCurve(List<ShipTrackPoint> points, TrackPlotParameter parameter)
        {
            var times = new double[points.Count];
            var values = new double[points.Count];
            for (var i = 0; i < points.Count; i++)
            {
                times[i] = points[i].t;
                double value = double.NaN;
                switch (parameter)
                {
                    case TrackPlotParameter.Speed:
                        value = points[i].s;
                        break;
                    case TrackPlotParameter.Course:
                        value = points[i].c;
                        break;
                    case TrackPlotParameter.Heading:
                        value = points[i].h;
                        break;
                    case TrackPlotParameter.AppliedPower:
                        value = points[i].p;
                        break;
                }
                //a missing value becomes a gap like any other NaN
                values[i] = value == MissingValue ? double.NaN : value;
            }
            return new PlotCurve(times, values);
        }

        //a speed is missing when it is NaN or carries the -999 flag
        private static bool IsSpeedMissing(ShipTrackPoint point)
        {
            return float.IsNaN(point.s) || point.s == MissingValue;
        }

        //a series that is all gaps draws nothing, which is what a parameter with no values has to say
        private static bool HasPlottableValue(PlotCurve curve)
        {
            for (var i = 0; i < curve.Values.Length; i++)
            {
                if (!double.IsNaN(curve.Values[i]) && curve.Values[i] != MissingValue)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Casts SelectedValue, which holds the enum key set by BindPlotParameterCombobox.
        /// </summary>
        private TrackPlotParameter SelectedPlotParameter()
        {
            return (TrackPlotParameter)cbxPlotParam.SelectedValue;
        }

        //one track's curve plus the speed timing behind it, so the subtitle can say which an acceleration shows
        private static PlotCurve CurveFor(List<ShipTrackPoint> points, TrackPlotParameter parameter,
                                          out SpeedTiming timing)
        {
            // Timing is detected only for Speed and Acceleration. For Speed the values are
            // unaffected, because RecordedCurve ignores timing, but the timing is passed on for
            // the subtitle.
            timing = UsesRecordedSpeed(parameter) ? DetectSpeedTiming(points) : SpeedTiming.Instantaneous;
            if (parameter == TrackPlotParameter.Acceleration)
                return AccelerationCurve(points, timing);
            return RecordedCurve(points, parameter);
        }

        //non-empty tracks ordered by their first time
        private static List<ShipTrack> TracksInTimeOrder(List<ShipTrack> tracks)
        {
            // Leaves out tracks that are null, have a null point list or have no points, and does
            // not reorder the caller's list. List.Sort is not stable, so tracks starting at the
            // same time can appear in either order.
            var ordered = new List<ShipTrack>();
            foreach (var track in tracks)
            {
                if (track != null && track.track != null && track.track.Count > 0)
                    ordered.Add(track);
            }
            ordered.Sort((a, b) => a.track[0].t.CompareTo(b.track[0].t));
            return ordered;
        }

        //all tracks of a ship in time order as one series: the speed timing is detected per track and a
        //missing-value point breaks the line between two tracks. The common timing is null when it varies
        private static PlotCurve CombinedCurve(List<ShipTrack> tracks, TrackPlotParameter parameter,
                                               out SpeedTiming? commonTiming, out int plotted)
        {
            var times = new List<double>();
            var values = new List<double>();
            commonTiming = null;
            plotted = 0;
            var timingsVaried = false;

            // Example: three plottable tracks timed IntervalAhead, IntervalAhead and Instantaneous
            // give plotted 3, with a -999 pair between each track's points, and commonTiming ends
            // null because the third timing differs. A track with nothing plottable is neither
            // counted nor given a break.
            foreach (var track in TracksInTimeOrder(tracks))
            {
                SpeedTiming timing;
                var curve = CurveFor(track.track, parameter, out timing);
                if (!HasPlottableValue(curve))
                    continue;

                if (plotted == 0)
                    commonTiming = timing;
                else if (commonTiming != timing)
                    timingsVaried = true;
                plotted += 1;

                if (times.Count > 0)
                {
                    times.Add(MissingValue);
                    values.Add(MissingValue);
                }
                for (var i = 0; i < curve.Values.Length; i++)
                {
                    times.Add(curve.Times[i]);
                    values.Add(curve.Values[i]);
                }
            }

            if (timingsVaried)
                commonTiming = null;

            return new PlotCurve(times.ToArray(), values.ToArray());
        }

        private void btnPlotTrack_Click(object sender, EventArgs e)
        {
            // Commits the cell being edited so its value reaches the bound track list before the
            // points are read.
            dgvTrack.EndEdit();

            var points = CurrentTrackPoints();
            if (points == null || points.Count == 0)
            {
                MessageBox.Show("The selected track has no points to plot.", "Plot Track", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var parameter = SelectedPlotParameter();
            Cursor = Cursors.WaitCursor;
            // hasValues is tested after the finally block so the message box appears with the
            // normal cursor.
            bool hasValues;
            try
            {
                SpeedTiming timing;
                var curve = CurveFor(points, parameter, out timing);
                hasValues = HasPlottableValue(curve);
                if (hasValues)
                {
                    // The lead names the 1-based track number, for example "Track 2".
                    ShowPlot(parameter, curve, "Track " + ((int)nudShipTrack.Value).ToString(), timing);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            if (!hasValues)
                MessageBox.Show(NoValuesMessage, "Plot Track", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnPlotAllTracks_Click(object sender, EventArgs e)
        {
            dgvTrack.EndEdit();

            var idxShip = cbxShip.SelectedIndex;
            if (idxShip < 0 || idxShip >= m_ships.Count)
                return;

            var shipTracks = m_ships[idxShip].Tracks;
            if (shipTracks == null || shipTracks.Count == 0)
            {
                MessageBox.Show("The selected ship has no tracks to plot.", "Plot All Tracks", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var parameter = SelectedPlotParameter();
            Cursor = Cursors.WaitCursor;
            int plotted;
            try
            {
                SpeedTiming? timing;
                var curve = CombinedCurve(shipTracks, parameter, out timing, out plotted);
                if (plotted > 0)
                {
                    // Example: 2 of 3 tracks plottable gives the lead "2 tracks of 3", and 1 of 1
                    // gives "1 track".
                    var lead = plotted == 1 ? "1 track" : plotted.ToString() + " tracks";
                    if (plotted < shipTracks.Count)
                        lead += " of " + shipTracks.Count.ToString();
                    ShowPlot(parameter, curve, lead, timing);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            if (plotted == 0)
                MessageBox.Show(NoValuesMessage, "Plot All Tracks", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void ShowPlot(TrackPlotParameter parameter, PlotCurve curve, string lead, SpeedTiming? timing)
        {
            // A new non-modal chart window opens on every call, so several plots can stay open
            // beside this form.
            var fPlot = new frmPlotTS(null, m_model);
            var efdcChart = fPlot.EFDC_Chart;

            var series = new EFDCSeries(efdcChart);
            // Time in days goes on the bottom axis, and the parameter with its metric and imperial
            // units goes on the left axis.
            series.XAxis = new EVRALIX.ChartAxis(efdcChart, DockStyle.Bottom, true, "Time",
                new EVRALIX.Common.UnitConversion.Units[] { new EVRALIX.Common.UnitConversion.UnitTimeDay(), new EVRALIX.Common.UnitConversion.UnitTimeDay() });
            series.YAxis = new EVRALIX.ChartAxis(efdcChart, DockStyle.Left, true, AxisTitle(parameter), ParameterUnits(parameter));
            series.Title = AxisTitle(parameter);
            // Every curve point is added in order, NaN gaps and -999 break pairs included.
            for (var i = 0; i < curve.Values.Length; i++)
            {
                series.Add(curve.Times[i], curve.Values[i]);
            }
            efdcChart.Add(series);

            fPlot.UpdateAxis(true);
            // The combobox text of the selected ship becomes the main title.
            fPlot.MainTitle = cbxShip.Text;
            fPlot.SubTitle = SubTitleFor(parameter, lead, timing);
            fPlot.Show();
        }

        //the subtitle names the speed timing behind a speed based plot, or says that it varies between tracks
        private static string SubTitleFor(TrackPlotParameter parameter, string lead, SpeedTiming? timing)
        {
            // Example: Speed over one track inferred as IntervalAhead gives "Track 2   (recorded
            // speed is a chord speed over the following interval)". Course gives just "Track 2".
            // An all-tracks Acceleration with mixed timings gets the note that the timing varies.
            if (!UsesRecordedSpeed(parameter))
                return lead;
            if (timing == null)
                return lead + "   (recorded speed timing varies between tracks)";
            if (timing == SpeedTiming.Instantaneous)
                return lead;
            return lead + (timing == SpeedTiming.IntervalAhead
                ? "   (recorded speed is a chord speed over the following interval)"
                : "   (recorded speed is a chord speed over the preceding interval)");
        }
        #endregion        

        #region Designer    

        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Panel panel2;
        private Button btnCancel;
        private Button btnOK;
        private ToolTip toolTip1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem removeToolStripMenuItem;
        private ToolStripMenuItem removeAllItemsToolStripMenuItem;
        private ToolStripMenuItem moveUpToolStripMenuItem;
        private ToolStripMenuItem moveDownToolStripMenuItem;
        private ToolStripMenuItem addNewShipToolStripMenuItem;
        private ToolStripMenuItem orderNameByAcessingToolStripMenuItem;
        private ToolStripMenuItem orderNameByDescendingToolStripMenuItem;
        private ErrorProvider errorProvider1;
        private ToolTip toolTip2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private ComboBox cbxShip;
        private Label label74;
        private TextBox txtTrackPoints;
        private Label label76;
        private Label label77;
        private Label label75;
        /// <summary>
        /// Holds the 1-based number of the shown track, or 0 once a ship has no tracks.
        /// </summary>
        private NumericUpDown nudShipTrack;
        private TextBox txtTrackTotal;
        private DataGridView dgvTrack;
        /// <summary>
        /// The grid's ten columns bind by DataPropertyName to t, x, y, n, s, c, h, p, d and o in
        /// that order. btnOK_Click reads cells by these same indices, 0 to 9.
        /// </summary>
        private DataGridViewTextBoxColumn colTime;
        private DataGridViewTextBoxColumn colUtmX;
        private DataGridViewTextBoxColumn colUtmY;
        private DataGridViewTextBoxColumn colStatus;
        private DataGridViewTextBoxColumn colSpeed;
        private DataGridViewTextBoxColumn colCourse;
        private DataGridViewTextBoxColumn colHeading;
        private DataGridViewTextBoxColumn colPowerFactor;
        private DataGridViewTextBoxColumn colDraft;
        private DataGridViewTextBoxColumn colOutputFrequency;
        private Panel panel4;
        private Panel panel3;
        private Button btnAddNewTrack;
        private Button btnDeleteCurrentTrack;
        private Button btnConvertXY;
        private Label label78;
        private ComboBox cbxPlotParam;
        private Button btnPlotTrack;
        private Button btnPlotAllTracks;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnOK carries DialogResult OK plus btnOK_Click, while btnCancel carries only
        /// DialogResult Cancel, which is the value OnFormClosed tests. The handlers for the
        /// combobox, the number control, the buttons and the grid are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new DataGridViewCellStyle();
            var dataGridViewCellStyle4 = new DataGridViewCellStyle();
            var dataGridViewCellStyle5 = new DataGridViewCellStyle();
            var dataGridViewCellStyle6 = new DataGridViewCellStyle();
            var dataGridViewCellStyle7 = new DataGridViewCellStyle();
            var dataGridViewCellStyle8 = new DataGridViewCellStyle();
            var dataGridViewCellStyle9 = new DataGridViewCellStyle();
            var dataGridViewCellStyle10 = new DataGridViewCellStyle();
            var dataGridViewCellStyle11 = new DataGridViewCellStyle();
            var dataGridViewCellStyle12 = new DataGridViewCellStyle();
            var dataGridViewCellStyle13 = new DataGridViewCellStyle();
            var dataGridViewCellStyle14 = new DataGridViewCellStyle();
            var dataGridViewCellStyle15 = new DataGridViewCellStyle();
            var dataGridViewCellStyle16 = new DataGridViewCellStyle();
            var dataGridViewCellStyle17 = new DataGridViewCellStyle();
            var dataGridViewCellStyle18 = new DataGridViewCellStyle();
            var dataGridViewCellStyle19 = new DataGridViewCellStyle();
            var dataGridViewCellStyle20 = new DataGridViewCellStyle();
            var dataGridViewCellStyle21 = new DataGridViewCellStyle();
            var dataGridViewCellStyle22 = new DataGridViewCellStyle();
            var dataGridViewCellStyle23 = new DataGridViewCellStyle();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.txtTrackTotal = new TextBox();
            this.btnAddNewTrack = new Button();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.removeToolStripMenuItem = new ToolStripMenuItem();
            this.removeAllItemsToolStripMenuItem = new ToolStripMenuItem();
            this.moveUpToolStripMenuItem = new ToolStripMenuItem();
            this.moveDownToolStripMenuItem = new ToolStripMenuItem();
            this.orderNameByAcessingToolStripMenuItem = new ToolStripMenuItem();
            this.orderNameByDescendingToolStripMenuItem = new ToolStripMenuItem();
            this.addNewShipToolStripMenuItem = new ToolStripMenuItem();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.toolTip2 = new ToolTip(this.components);
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new DataGridViewTextBoxColumn();
            this.cbxShip = new ComboBox();
            this.label74 = new Label();
            this.txtTrackPoints = new TextBox();
            this.label76 = new Label();
            this.label77 = new Label();
            this.label75 = new Label();
            this.nudShipTrack = new NumericUpDown();
            this.dgvTrack = new DataGridView();
            this.colTime = new DataGridViewTextBoxColumn();
            this.colUtmX = new DataGridViewTextBoxColumn();
            this.colUtmY = new DataGridViewTextBoxColumn();
            this.colStatus = new DataGridViewTextBoxColumn();
            this.colSpeed = new DataGridViewTextBoxColumn();
            this.colCourse = new DataGridViewTextBoxColumn();
            this.colHeading = new DataGridViewTextBoxColumn();
            this.colPowerFactor = new DataGridViewTextBoxColumn();
            this.colDraft = new DataGridViewTextBoxColumn();
            this.colOutputFrequency = new DataGridViewTextBoxColumn();
            this.panel3 = new Panel();
            this.btnDeleteCurrentTrack = new Button();
            this.panel4 = new Panel();
            this.btnConvertXY = new Button();
            this.btnPlotAllTracks = new Button();
            this.label78 = new Label();
            this.cbxPlotParam = new ComboBox();
            this.btnPlotTrack = new Button();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudShipTrack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTrack)).BeginInit();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(4, 556);
            this.panel1.Margin = new Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1464, 36);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Dock = DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(672, 0);
            this.panel2.Margin = new Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(792, 36);
            this.panel2.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(669, 6);
            this.btnCancel.Margin = new Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(110, 26);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.toolTip1.SetToolTip(this.btnCancel, "Close and discard every change made in this window");
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(530, 6);
            this.btnOK.Margin = new Padding(2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(110, 26);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.toolTip1.SetToolTip(this.btnOK, "Write the grid rows into the current track (empty cells become 0) and close");
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += this.btnOK_Click;
            // 
            // txtTrackTotal
            // 
            this.txtTrackTotal.Location = new System.Drawing.Point(361, 20);
            this.txtTrackTotal.Margin = new Padding(2);
            this.txtTrackTotal.Name = "txtTrackTotal";
            this.txtTrackTotal.ReadOnly = true;
            this.txtTrackTotal.Size = new System.Drawing.Size(53, 23);
            this.txtTrackTotal.TabIndex = 30;
            this.txtTrackTotal.Text = "0";
            this.toolTip1.SetToolTip(this.txtTrackTotal, "Number of tracks recorded for the selected ship");
            // 
            // btnAddNewTrack
            // 
            this.btnAddNewTrack.Location = new System.Drawing.Point(813, 18);
            this.btnAddNewTrack.Margin = new Padding(2, 4, 2, 4);
            this.btnAddNewTrack.Name = "btnAddNewTrack";
            this.btnAddNewTrack.Size = new System.Drawing.Size(138, 26);
            this.btnAddNewTrack.TabIndex = 121;
            this.btnAddNewTrack.Text = "Add New Track";
            this.toolTip1.SetToolTip(this.btnAddNewTrack, "Append an empty track to the selected ship and show it");
            this.btnAddNewTrack.UseVisualStyleBackColor = true;
            this.btnAddNewTrack.Click += this.btnAddNewTrack_Click;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.removeToolStripMenuItem,
            this.removeAllItemsToolStripMenuItem,
            this.moveUpToolStripMenuItem,
            this.moveDownToolStripMenuItem,
            this.orderNameByAcessingToolStripMenuItem,
            this.orderNameByDescendingToolStripMenuItem,
            this.addNewShipToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(273, 158);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.removeToolStripMenuItem.Text = "Remove Selected Ship(s)";
            // 
            // removeAllItemsToolStripMenuItem
            // 
            this.removeAllItemsToolStripMenuItem.Name = "removeAllItemsToolStripMenuItem";
            this.removeAllItemsToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.removeAllItemsToolStripMenuItem.Text = "Remove All Ships";
            // 
            // moveUpToolStripMenuItem
            // 
            this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            this.moveUpToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.moveUpToolStripMenuItem.Text = "Move Up";
            // 
            // moveDownToolStripMenuItem
            // 
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            this.moveDownToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.moveDownToolStripMenuItem.Text = "Move Down";
            // 
            // orderNameByAcessingToolStripMenuItem
            // 
            this.orderNameByAcessingToolStripMenuItem.Name = "orderNameByAcessingToolStripMenuItem";
            this.orderNameByAcessingToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.orderNameByAcessingToolStripMenuItem.Text = "Sort Ship Names in Ascending Order";
            // 
            // orderNameByDescendingToolStripMenuItem
            // 
            this.orderNameByDescendingToolStripMenuItem.Name = "orderNameByDescendingToolStripMenuItem";
            this.orderNameByDescendingToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.orderNameByDescendingToolStripMenuItem.Text = "Sort Ship Names in Descending Order";
            // 
            // addNewShipToolStripMenuItem
            // 
            this.addNewShipToolStripMenuItem.Name = "addNewShipToolStripMenuItem";
            this.addNewShipToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.addNewShipToolStripMenuItem.Text = "Add New Ship";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "t";
            dataGridViewCellStyle1.Format = "N4";
            dataGridViewCellStyle1.NullValue = null;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTextBoxColumn1.HeaderText = "Time (days)";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 80;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ToolTipText = "Time in Julian days since the model base date";
            this.dataGridViewTextBoxColumn1.Width = 80;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "x";
            dataGridViewCellStyle2.Format = "F3";
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewTextBoxColumn2.HeaderText = "X (m)";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 80;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ToolTipText = "Easting in model coordinates (m)";
            this.dataGridViewTextBoxColumn2.Width = 80;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "y";
            dataGridViewCellStyle3.Format = "F3";
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewTextBoxColumn3.HeaderText = "Y (m)";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 80;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ToolTipText = "Northing in model coordinates (m)";
            this.dataGridViewTextBoxColumn3.Width = 80;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "n";
            dataGridViewCellStyle4.Format = "N0";
            dataGridViewCellStyle4.NullValue = null;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewTextBoxColumn4.HeaderText = "Status";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 50;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ToolTipText = "Status";
            this.dataGridViewTextBoxColumn4.Width = 50;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "s";
            dataGridViewCellStyle5.Format = "N4";
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewTextBoxColumn5.HeaderText = "Vessel speed (m/s)";
            this.dataGridViewTextBoxColumn5.MinimumWidth = 60;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ToolTipText = "Vessel speed in m/s";
            this.dataGridViewTextBoxColumn5.Width = 60;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "c";
            dataGridViewCellStyle6.Format = "F2";
            this.dataGridViewTextBoxColumn6.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewTextBoxColumn6.HeaderText = "Course (deg)";
            this.dataGridViewTextBoxColumn6.MinimumWidth = 60;
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ToolTipText = "Course in degrees";
            this.dataGridViewTextBoxColumn6.Width = 60;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.DataPropertyName = "h";
            dataGridViewCellStyle7.Format = "F2";
            this.dataGridViewTextBoxColumn7.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewTextBoxColumn7.HeaderText = "Heading (deg)";
            this.dataGridViewTextBoxColumn7.MinimumWidth = 60;
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ToolTipText = "Heading in degrees";
            this.dataGridViewTextBoxColumn7.Width = 60;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.DataPropertyName = "p";
            dataGridViewCellStyle8.Format = "F2";
            this.dataGridViewTextBoxColumn8.DefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewTextBoxColumn8.HeaderText = "Applied Power Factor";
            this.dataGridViewTextBoxColumn8.MinimumWidth = 60;
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ToolTipText = "Applied power factor";
            this.dataGridViewTextBoxColumn8.Width = 60;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.DataPropertyName = "d";
            dataGridViewCellStyle9.Format = "F2";
            this.dataGridViewTextBoxColumn9.DefaultCellStyle = dataGridViewCellStyle9;
            this.dataGridViewTextBoxColumn9.HeaderText = "Draft (m)";
            this.dataGridViewTextBoxColumn9.MinimumWidth = 60;
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.ToolTipText = "Draft in meters";
            this.dataGridViewTextBoxColumn9.Width = 60;
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.DataPropertyName = "o";
            dataGridViewCellStyle10.Format = "F2";
            this.dataGridViewTextBoxColumn10.DefaultCellStyle = dataGridViewCellStyle10;
            this.dataGridViewTextBoxColumn10.HeaderText = "Output frequency (minutes)";
            this.dataGridViewTextBoxColumn10.MinimumWidth = 60;
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.ToolTipText = "Track-specific PW_MESH output frequency, overriding the value in ships.inp (minutes)";
            this.dataGridViewTextBoxColumn10.Width = 60;
            // 
            // cbxShip
            // 
            this.cbxShip.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxShip.FormattingEnabled = true;
            this.cbxShip.Location = new System.Drawing.Point(48, 20);
            this.cbxShip.Margin = new Padding(2, 4, 2, 4);
            this.cbxShip.Name = "cbxShip";
            this.cbxShip.Size = new System.Drawing.Size(175, 23);
            this.cbxShip.TabIndex = 26;
            this.toolTip1.SetToolTip(this.cbxShip, "Ship whose tracks are listed and edited");
            this.cbxShip.SelectedIndexChanged += this.cbxShip_SelectedIndexChanged;
            // 
            // label74
            // 
            this.label74.AutoSize = true;
            this.label74.Location = new System.Drawing.Point(11, 23);
            this.label74.Margin = new Padding(2, 0, 2, 0);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(33, 15);
            this.label74.TabIndex = 25;
            this.label74.Text = "Ship:";
            // 
            // txtTrackPoints
            // 
            this.txtTrackPoints.Location = new System.Drawing.Point(706, 20);
            this.txtTrackPoints.Margin = new Padding(2, 4, 2, 4);
            this.txtTrackPoints.Name = "txtTrackPoints";
            this.txtTrackPoints.ReadOnly = true;
            this.txtTrackPoints.Size = new System.Drawing.Size(90, 23);
            this.txtTrackPoints.TabIndex = 33;
            this.toolTip1.SetToolTip(this.txtTrackPoints, "Number of points in the current track");
            // 
            // label76
            // 
            this.label76.Location = new System.Drawing.Point(244, 20);
            this.label76.Margin = new Padding(2, 0, 2, 0);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(112, 23);
            this.label76.TabIndex = 28;
            this.label76.Text = "Number of Tracks:";
            this.label76.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label77
            // 
            this.label77.AutoSize = true;
            this.label77.Location = new System.Drawing.Point(597, 22);
            this.label77.Margin = new Padding(2, 0, 2, 0);
            this.label77.Name = "label77";
            this.label77.Size = new System.Drawing.Size(104, 15);
            this.label77.TabIndex = 32;
            this.label77.Text = "Number of Points:";
            // 
            // label75
            // 
            this.label75.Location = new System.Drawing.Point(418, 20);
            this.label75.Margin = new Padding(2, 0, 2, 0);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(95, 23);
            this.label75.TabIndex = 29;
            this.label75.Text = "Current Track:";
            this.label75.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudShipTrack
            // 
            this.nudShipTrack.Location = new System.Drawing.Point(518, 20);
            this.nudShipTrack.Margin = new Padding(2);
            this.nudShipTrack.Name = "nudShipTrack";
            this.nudShipTrack.Size = new System.Drawing.Size(60, 23);
            this.nudShipTrack.TabIndex = 31;
            this.toolTip1.SetToolTip(this.nudShipTrack, "Track of the selected ship shown in the table");
            this.nudShipTrack.ValueChanged += this.nudShipTrack_ValueChanged;
            // 
            // dgvTrack
            // 
            this.dgvTrack.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle11.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = DataGridViewTriState.True;
            this.dgvTrack.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle11;
            this.dgvTrack.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTrack.Columns.AddRange(new DataGridViewColumn[] {
            this.colTime,
            this.colUtmX,
            this.colUtmY,
            this.colStatus,
            this.colSpeed,
            this.colCourse,
            this.colHeading,
            this.colPowerFactor,
            this.colDraft,
            this.colOutputFrequency});
            dataGridViewCellStyle12.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle12.WrapMode = DataGridViewTriState.False;
            this.dgvTrack.DefaultCellStyle = dataGridViewCellStyle12;
            this.dgvTrack.Dock = DockStyle.Fill;
            this.dgvTrack.Location = new System.Drawing.Point(0, 0);
            this.dgvTrack.Margin = new Padding(2, 4, 2, 4);
            this.dgvTrack.Name = "dgvTrack";
            dataGridViewCellStyle13.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle13.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle13.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle13.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle13.WrapMode = DataGridViewTriState.True;
            this.dgvTrack.RowHeadersDefaultCellStyle = dataGridViewCellStyle13;
            this.dgvTrack.RowHeadersWidth = 51;
            this.dgvTrack.Size = new System.Drawing.Size(1464, 481);
            this.dgvTrack.TabIndex = 27;
            this.dgvTrack.RowPostPaint += this.dgvTrack_RowPostPaint;
            this.dgvTrack.KeyDown += this.dgvTrack_KeyDown;
            // 
            // colTime
            // 
            this.colTime.DataPropertyName = "t";
            dataGridViewCellStyle14.Format = "N4";
            dataGridViewCellStyle14.NullValue = null;
            this.colTime.DefaultCellStyle = dataGridViewCellStyle14;
            this.colTime.HeaderText = "Time (days)";
            this.colTime.MinimumWidth = 80;
            this.colTime.Name = "colTime";
            this.colTime.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colTime.ToolTipText = "Time in Julian days since the model base date";
            // 
            // colUtmX
            // 
            this.colUtmX.DataPropertyName = "x";
            dataGridViewCellStyle15.Format = "F3";
            this.colUtmX.DefaultCellStyle = dataGridViewCellStyle15;
            this.colUtmX.HeaderText = "X (m)";
            this.colUtmX.MinimumWidth = 80;
            this.colUtmX.Name = "colUtmX";
            this.colUtmX.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colUtmX.ToolTipText = "Easting in model coordinates (m)";
            // 
            // colUtmY
            // 
            this.colUtmY.DataPropertyName = "y";
            dataGridViewCellStyle16.Format = "F3";
            this.colUtmY.DefaultCellStyle = dataGridViewCellStyle16;
            this.colUtmY.HeaderText = "Y (m)";
            this.colUtmY.MinimumWidth = 80;
            this.colUtmY.Name = "colUtmY";
            this.colUtmY.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colUtmY.ToolTipText = "Northing in model coordinates (m)";
            // 
            // colStatus
            // 
            this.colStatus.DataPropertyName = "n";
            dataGridViewCellStyle17.Format = "N0";
            dataGridViewCellStyle17.NullValue = null;
            this.colStatus.DefaultCellStyle = dataGridViewCellStyle17;
            this.colStatus.HeaderText = "Status";
            this.colStatus.MinimumWidth = 50;
            this.colStatus.Name = "colStatus";
            this.colStatus.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colStatus.ToolTipText = "Status";
            // 
            // colSpeed
            // 
            this.colSpeed.DataPropertyName = "s";
            dataGridViewCellStyle18.Format = "N4";
            this.colSpeed.DefaultCellStyle = dataGridViewCellStyle18;
            this.colSpeed.HeaderText = "Vessel speed (m/s)";
            this.colSpeed.MinimumWidth = 60;
            this.colSpeed.Name = "colSpeed";
            this.colSpeed.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colSpeed.ToolTipText = "Vessel speed in m/s";
            // 
            // colCourse
            // 
            this.colCourse.DataPropertyName = "c";
            dataGridViewCellStyle19.Format = "F2";
            this.colCourse.DefaultCellStyle = dataGridViewCellStyle19;
            this.colCourse.HeaderText = "Course (deg)";
            this.colCourse.MinimumWidth = 60;
            this.colCourse.Name = "colCourse";
            this.colCourse.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colCourse.ToolTipText = "Course in degrees";
            // 
            // colHeading
            // 
            this.colHeading.DataPropertyName = "h";
            dataGridViewCellStyle20.Format = "F2";
            this.colHeading.DefaultCellStyle = dataGridViewCellStyle20;
            this.colHeading.HeaderText = "Heading (deg)";
            this.colHeading.MinimumWidth = 60;
            this.colHeading.Name = "colHeading";
            this.colHeading.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colHeading.ToolTipText = "Heading in degrees";
            // 
            // colPowerFactor
            // 
            this.colPowerFactor.DataPropertyName = "p";
            dataGridViewCellStyle21.Format = "F2";
            this.colPowerFactor.DefaultCellStyle = dataGridViewCellStyle21;
            this.colPowerFactor.HeaderText = "Applied Power Factor";
            this.colPowerFactor.MinimumWidth = 60;
            this.colPowerFactor.Name = "colPowerFactor";
            this.colPowerFactor.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colPowerFactor.ToolTipText = "Applied power factor";
            // 
            // colDraft
            // 
            this.colDraft.DataPropertyName = "d";
            dataGridViewCellStyle22.Format = "F2";
            this.colDraft.DefaultCellStyle = dataGridViewCellStyle22;
            this.colDraft.HeaderText = "Draft (m)";
            this.colDraft.MinimumWidth = 60;
            this.colDraft.Name = "colDraft";
            this.colDraft.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colDraft.ToolTipText = "Draft in meters";
            // 
            // colOutputFrequency
            // 
            this.colOutputFrequency.DataPropertyName = "o";
            dataGridViewCellStyle23.Format = "F2";
            this.colOutputFrequency.DefaultCellStyle = dataGridViewCellStyle23;
            this.colOutputFrequency.HeaderText = "Output frequency (minutes)";
            this.colOutputFrequency.MinimumWidth = 60;
            this.colOutputFrequency.Name = "colOutputFrequency";
            this.colOutputFrequency.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colOutputFrequency.ToolTipText = "Track-specific PW_MESH output frequency, overriding the value in ships.inp (minutes)";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnPlotAllTracks);
            this.panel3.Controls.Add(this.btnPlotTrack);
            this.panel3.Controls.Add(this.cbxPlotParam);
            this.panel3.Controls.Add(this.label78);
            this.panel3.Controls.Add(this.btnConvertXY);
            this.panel3.Controls.Add(this.btnDeleteCurrentTrack);
            this.panel3.Controls.Add(this.btnAddNewTrack);
            this.panel3.Controls.Add(this.cbxShip);
            this.panel3.Controls.Add(this.txtTrackTotal);
            this.panel3.Controls.Add(this.nudShipTrack);
            this.panel3.Controls.Add(this.label75);
            this.panel3.Controls.Add(this.label74);
            this.panel3.Controls.Add(this.label77);
            this.panel3.Controls.Add(this.txtTrackPoints);
            this.panel3.Controls.Add(this.label76);
            this.panel3.Dock = DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(4, 4);
            this.panel3.Margin = new Padding(3, 4, 3, 4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1464, 90);
            this.panel3.TabIndex = 34;
            // 
            // btnDeleteCurrentTrack
            // 
            this.btnDeleteCurrentTrack.Location = new System.Drawing.Point(976, 18);
            this.btnDeleteCurrentTrack.Margin = new Padding(2, 4, 2, 4);
            this.btnDeleteCurrentTrack.Name = "btnDeleteCurrentTrack";
            this.btnDeleteCurrentTrack.Size = new System.Drawing.Size(138, 26);
            this.btnDeleteCurrentTrack.TabIndex = 121;
            this.btnDeleteCurrentTrack.Text = "Delete Current Track";
            this.toolTip1.SetToolTip(this.btnDeleteCurrentTrack, "Remove the current track and all its points from the selected ship");
            this.btnDeleteCurrentTrack.UseVisualStyleBackColor = true;
            this.btnDeleteCurrentTrack.Click += this.btnDeleteCurrentTrack_Click;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.dgvTrack);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(4, 75);
            this.panel4.Margin = new Padding(3, 4, 3, 4);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(1464, 481);
            this.panel4.TabIndex = 34;
            // 
            // btnConvertXY
            // 
            this.btnConvertXY.Location = new System.Drawing.Point(1135, 18);
            this.btnConvertXY.Margin = new Padding(2, 4, 2, 4);
            this.btnConvertXY.Name = "btnConvertXY";
            this.btnConvertXY.Size = new System.Drawing.Size(198, 26);
            this.btnConvertXY.TabIndex = 122;
            this.btnConvertXY.Text = "Convert Horizontal Coordinates";
            this.btnConvertXY.UseVisualStyleBackColor = true;
            this.btnConvertXY.Visible = false;
            this.btnConvertXY.Click += this.btnConvertXY_Click;
            // 
            // label78
            // 
            this.label78.AutoSize = true;
            this.label78.Location = new System.Drawing.Point(11, 55);
            this.label78.Margin = new Padding(2, 0, 2, 0);
            this.label78.Name = "label78";
            this.label78.Size = new System.Drawing.Size(69, 15);
            this.label78.TabIndex = 123;
            this.label78.Text = "Plot Y Axis:";
            // 
            // cbxPlotParam
            // 
            this.cbxPlotParam.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxPlotParam.FormattingEnabled = true;
            this.cbxPlotParam.Location = new System.Drawing.Point(100, 52);
            this.cbxPlotParam.Margin = new Padding(2, 4, 2, 4);
            this.cbxPlotParam.Name = "cbxPlotParam";
            this.cbxPlotParam.Size = new System.Drawing.Size(175, 23);
            this.cbxPlotParam.TabIndex = 124;
            this.toolTip1.SetToolTip(this.cbxPlotParam, "Track parameter plotted against time. Acceleration is derived from the recorded speed");
            // 
            // btnPlotTrack
            // 
            this.btnPlotTrack.Location = new System.Drawing.Point(285, 50);
            this.btnPlotTrack.Margin = new Padding(2, 4, 2, 4);
            this.btnPlotTrack.Name = "btnPlotTrack";
            this.btnPlotTrack.Size = new System.Drawing.Size(138, 26);
            this.btnPlotTrack.TabIndex = 125;
            this.btnPlotTrack.Text = "Plot Track";
            this.toolTip1.SetToolTip(this.btnPlotTrack, "Time series plot of the selected parameter for the current track");
            this.btnPlotTrack.UseVisualStyleBackColor = true;
            this.btnPlotTrack.Click += this.btnPlotTrack_Click;
            // 
            // btnPlotAllTracks
            // 
            this.btnPlotAllTracks.Location = new System.Drawing.Point(431, 50);
            this.btnPlotAllTracks.Margin = new Padding(2, 4, 2, 4);
            this.btnPlotAllTracks.Name = "btnPlotAllTracks";
            this.btnPlotAllTracks.Size = new System.Drawing.Size(138, 26);
            this.btnPlotAllTracks.TabIndex = 126;
            this.btnPlotAllTracks.Text = "Plot All Tracks";
            this.toolTip1.SetToolTip(this.btnPlotAllTracks, "Time series plot of the selected parameter for every track of this ship, with a break between tracks");
            this.btnPlotAllTracks.UseVisualStyleBackColor = true;
            this.btnPlotAllTracks.Click += this.btnPlotAllTracks_Click;
            // 
            // frmPropWashTracks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1472, 615);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.HelpButton = true;
            this.Margin = new Padding(2);
            this.MinimizeBox = false;
            this.Name = "frmPropWashTracks";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Tag = "4223926273";
            this.Text = "Edit/Modify Individual Ship Tracks";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudShipTrack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTrack)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
