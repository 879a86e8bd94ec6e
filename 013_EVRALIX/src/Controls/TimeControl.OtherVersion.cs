/*
 * Shows a time series from a TimeArray in a ToolStrip. A text box shows the current time, a scroll
 * bar maps to the array index, and buttons go to the first or last time, animate, stop, reload and
 * open options. SetTimeArray, CloneTimeArray or the Times setter load an array and size the scroll
 * bar. Later navigation from the scroll bar, buttons, Go, SetTime and the Enter key goes through
 * SetTimeIndex, which moves the array index, refreshes the text and the First/Last buttons, and
 * raises TimeScroll. A checked "Use Global" box disables local navigation through UpdateGlobal.
 * TimeChangedHandler keeps the scroll bar in step when the array's index changes elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.TimeHelpers;
using EVRALIX.Common.SystemHelpers;
using System.Threading;
using System.IO;


namespace EVRALIX.Controls
{
    /// <summary>
    /// This is a general TimeControl control to implement common time set functions.
    /// </summary>
    public class TimeControl : System.Windows.Forms.ToolStrip
    {

        #region "fields"
        /// <summary>
        /// Manager object stored by SetTimeArray. It is still null when the constructor builds the
        /// first TimeArray, because no assignment has run yet.
        /// </summary>
        protected object m_parent;
        /// <summary>
        /// Time array behind every read of the current index and value. SetTimeArray replaces it
        /// only when the new array has non-null Times; otherwise the previous array stays.
        /// </summary>
        protected TimeArray m_times;
        protected bool m_record;
        /// <summary>
        /// Polled by the animation loop after each frame. Clearing it ends the loop and leaves the
        /// current frame shown.
        /// </summary>
        protected bool m_play;
        /// <summary>
        /// Polled by the animation loop. When set, the loop jumps back to the first frame before it
        /// ends.
        /// </summary>
        protected bool m_stop;
        protected bool m_movable;
        /// <summary>
        /// Follows the "To File" checkbox. SaveFile_CheckedChanged copies the checked state here
        /// even when the save dialog is cancelled.
        /// </summary>
        protected bool m_tofile;

        /// <summary>
        /// Measures the TimeArray's formatted string, not the current text, in the text box font.
        /// It changes the whole strip's width by the same amount as the box. Example: a measured
        /// width of 140 with a 110-wide box makes the strip 30 pixels wider and the box 140 wide.
        /// </summary>
        private void UpdatetxtTimeSize()
        {
            Graphics g = this.CreateGraphics();
            SizeF txtsize = g.MeasureString(ToString(), txtTime.Font);
            this.Width += (int)txtsize.Width - txtTime.Width;
            txtTime.Width = (int)txtsize.Width;
        }
        protected int m_skip = 1;

        /// <summary>
        /// Determine whether the animation is playing.
        /// </summary>
        public bool Play
        {
            get 
            {
                return m_play;
            }
            // Only stores the flag. Setting it false makes a running animation loop stop after its
            // current frame. Setting it true does not start one.
            set
            {
                m_play = value;
            
            }
        
        }

        /// <summary>
        /// Determine the BaseDate the time will be set.
        /// </summary>
        public DateTime BaseDate
        {
            // Passes straight through to the TimeArray, so it needs an array to be set.
            get { return TimeArray.BaseDate; }
            set { TimeArray.BaseDate = value; }
        }
        /// <summary>
        /// Sets the base date and TBEGIN together on the same TimeArray.
        /// </summary>
        public void SetBaseDate(DateTime basedate, double tbegin)
        {
            TimeArray.BaseDate = basedate;
            TimeArray.TBEGIN = tbegin;
        }

        /// <summary>
        /// Get or set the text displayed in the time box.
        /// </summary>
        public string Label
        {
            get { return txtTime.Text; }
            set
            {
                // The width is measured from ToString() of the TimeArray, not from the value
                // assigned here. An assigned label longer than the formatted time can therefore be
                // clipped.
                txtTime.Text = value; 
                UpdatetxtTimeSize();
            }
        }

        /// <summary>
        /// Determine the file name when saving the files.
        /// </summary>
        public string FileName
        {
            // Also replaced by the file chosen in the save dialog. The stored value seeds that
            // dialog's folder and file name.
            get { return m_filename; }
            set { m_filename = value; }
        }

        /// <summary>
        /// Determine whether the control is movable.
        /// </summary>
        public bool Movable
        {
            // Only stored. No code here reads it for layout or dragging.
            get { return m_movable; }
            set { m_movable = value; }
        }

        /// <summary>
        /// Get the datetime of current time displayed.
        /// </summary>
        public DateTime Value
        {
            // The DateTime at the TimeArray's current index.
            get { return m_times.Value; }
        }

        /// <summary>
        /// Get and Set the datetimes of the TimeControl. These times allow users to access the datetimes in a large range
        /// order by orders hour/days/weeks/months.
        /// </summary>
        public DateTime[] Times
        {
            get { return m_times.Times; }
            set
            {
                // Loading new times always resets the position to index 0. For example, 5 times
                // give a scroll Maximum of 4, a disabled First button and an enabled Last button.
                // An empty array disables all navigation and clears the text.
                m_times.SetTimes(value);
                m_scroll.Minimum = 0;
                int index = 0;
                if (m_times !=null && m_times.Length > 0)
                {
                    m_scroll.Maximum = m_times.Length - 1;
                    m_scroll.Value = index;
                    m_scroll.Enabled = true;
                    SetTimeIndex(index);
                     
                    this.txtTime.Enabled = true;
                    this.btnFirst.Enabled = index > 0;
                    this.btnLast.Enabled = index < m_scroll.Maximum;
                    this.btnPlay.Enabled = true;
                    this.btnStop.Enabled = false;
                }
                else
                {
                    m_scroll.Maximum = 0;
                    m_scroll.Value = index;
                    m_scroll.Enabled = false;
                    txtTime.Text = string.Empty;
                    this.txtTime.Enabled = false;
                    this.btnFirst.Enabled = false;
                    this.btnLast.Enabled = false;
                    this.btnPlay.Enabled = false;
                    this.btnStop.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Get and Set the index of the times in TimeControl(index position in the array). 
        /// This index controls the slider in the TimeControl, and if the index is set, the time listed in 
        /// TimeControl will change to the correct datetime which is the one stands in the given index(position in the 
        /// array). 
        /// </summary>
        public int Index
        {
            // Returns 0 when there is no array, rather than throwing.
            get { return m_times == null ? 0 : m_times.Index; }
            set
            {
                if (this.m_scroll != null)
                {
                    // A value above the scroll bar's Maximum does not move the scroll bar; the
                    // array is set to index 0 instead. Values in range move both the scroll bar
                    // and the array.
                    if (value <= m_scroll.Maximum)
                    {
                        this.m_scroll.Value = value;
                        SetTimeIndex(value);
                    }
                    else
                        SetTimeIndex(0);
                }
            }
        }
        /// <summary>
        /// The bool value to detemine using the global time in TimeControl or not.
        /// </summary>
        public bool UseGlobal
        {
            // Setting this only changes the check and the label through SetGlobal. The enabled
            // states of the navigation items change only when UpdateGlobal runs.
            get { return this.m_global.Checked; }
            set { SetGlobal(value); }
        }
        /// <summary>
        /// If CheckboxSaveFile_CheckedChanged input is TRUE, continue saving files until 
        /// CheckboxSaveFile_CheckedChanged input is FALSE or error occuring.
        /// </summary>
        public bool ToFile
        {
            get { return m_tofile; }
            // Changing Checked raises CheckedChanged, so setting this to true from false opens the
            // save dialog.
            set { m_tofile = value; this.m_savefile.Checked = m_tofile; }
        }

        /// <summary>
        /// Determine whether to show UseGlobal button.
        /// </summary>
        public bool ShowGlobal
        {
            get { return this.m_global.Visible; }
            set { this.m_global.Visible = value; }
        }

        /// <summary>
        /// Determine whether to show checkbox to save files.
        /// </summary>
        public bool ShowSaveFile
        {
            get { return this.m_savefile.Visible; }
            set { this.m_savefile.Visible = value; }
        }

        /// <summary>
        /// Determine whether to show button "Reload".
        /// </summary>
        public bool ShowReLoad
        {
            get { return this.btnReload.Visible; }
            set { btnReload.Visible = false; }
        }

        /// <summary>
        /// Changes the check state. The label and transparent background are reset only while the
        /// checkbox is visible.
        /// </summary>
        private void SetGlobal(bool bvalue)
        {
            m_global.Checked = bvalue;
            if (this.m_global.Visible)
            {
                m_global.Text = "Use Global";
                m_global.BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Exposes the array object itself, so changes a caller makes to it affect this control
        /// directly.
        /// </summary>
        public TimeArray TimeArray
        {
            get
            {
                return m_times;
            }

        }
        #region "Added controls as part of time control"
        protected string m_filename = string.Empty;
        /// <summary>
        /// Placed inside the strip by the constructor through a ToolStripControlHost, since a plain
        /// control cannot be a ToolStrip item.
        /// </summary>
        protected HScrollBar m_scroll = new HScrollBar();
        protected CheckBox m_savefile = new CheckBox();
        protected CheckBox m_global = new CheckBox();
        #endregion
        #endregion // fields
        #region "public events"
        /// <summary>
        /// Raised with a null sender and null args when SetTimeIndex changes the displayed time,
        /// and again after the Enter key sets a typed time.
        /// </summary>
        public event EventHandler TimeScroll;
        /// <summary>
        /// Raised on a checkbox click before UpdateGlobal applies the new state.
        /// </summary>
        public event EventHandler GlobalChecked;
        /// <summary>
        /// Raised after the options dialog returns OK, but only when the global checkbox is hidden
        /// and the IsTimeWS setting changed.
        /// </summary>
        public event EventHandler TimeSelelectedLayer;
        /// <summary>
        /// Raised after every OK from the options dialog, after the TimeSelelectedLayer check.
        /// </summary>
        public event EventHandler OnOption;
        #endregion
        #region "constructors"
        public TimeControl()
        {
            // InitializeComponent must run first, because the inserts below rely on the item order
            // it creates.
            InitializeComponent();

            m_savefile.Visible = false;
            m_savefile.Text = "To File";
            this.m_savefile.Checked = m_tofile;

            // AutoSize is turned off so the explicit Width and later resizing in UpdatetxtTimeSize
            // take effect.
            txtTime.AutoSize = false;
            txtTime.Width = 110;
            this.m_scroll.Width = 90;
            // A LargeChange of 1 makes a click on the scroll track move one time step, the same as
            // an arrow click.
            m_scroll.LargeChange = 1;

            ToolStripControlHost host;
            host = new ToolStripControlHost(m_scroll);
            host.Padding = new Padding(3);
            // After the designer items, index 4 is between btnFirst and btnLast, so the scroll bar
            // goes there. The global checkbox is inserted next at index 2, just after the text
            // box, which shifts the scroll bar to index 5. Swapping the two inserts would put the
            // scroll bar after the separator instead.
            Items.Insert(4, host);
            Items.Insert(2, new ToolStripControlHost(this.m_global));

            // The indexes are positions in imageList1. btnPlay switches between 2 (idle) and 3
            // (playing), and btnPlay_Click uses ImageIndex 2 to decide whether to start or pause.
            this.ImageList = imageList1;
            btnFirst.ImageIndex = 0;
            btnLast.ImageIndex = 1;
            btnPlay.ImageIndex = 2;
            btnStop.ImageIndex = 4;
            btnReload.ImageIndex = 7;
            btnOptions.ImageIndex = 6;

            // m_times is still null here, so the IsJulian argument always comes out false. The
            // array starts with no times and a DateTime.MinValue base date.
            m_times = new TimeArray(m_parent, (double[])null, DateTime.MinValue, 0.0, this.TimeArray != null? this.TimeArray.IsJulian:false);

            m_scroll.Scroll += new ScrollEventHandler(ScrollHandler);
            m_savefile.CheckedChanged += new EventHandler(SaveFile_CheckedChanged);
            m_global.Click += new EventHandler(UseGlobal_Click);

            // Setting Checked in code does not raise Click, so UseGlobal_Click is not run by this
            // line.
            m_global.Checked = true;
            txtTime.KeyDown += new KeyEventHandler(txtTime_KeyDown);
            txtTime.Leave += new EventHandler(txtTime_Leave);
            txtTime.MouseEnter += new EventHandler(txtTime_MouseEnter);

            btnFirst.Click += new EventHandler(btnFirst_Click);
            btnLast.Click += new EventHandler(btnLast_Click);
            btnPlay.Click += new EventHandler(btnPlay_Click);
            btnStop.Click += new EventHandler(btnStop_Click);
            btnReload.Click += new EventHandler(btnReload_Click);
            btnOptions.Click += new EventHandler(btnOptions_Click);

            if (m_global.Visible)
            {
                UpdateGlobal(m_global.Checked);
            }
            // Reload and To File are hidden whatever the designer set. The ShowSaveFile property
            // can show the save-file box again.
            btnReload.Visible = false;
            m_savefile.Visible = false;
        }
        #endregion // constructors
        
        #region "methods"
        /// <summary>
        /// Set DatasetManager parent, time, index of the HScrollBar.
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="times"></param>
        /// <param name="index"></param>
        public void SetTimeArray(object manager, TimeArray times, int index = 0)
        {
            // The range and text are reset first, so an array without times leaves the control at
            // range 0 with everything disabled. SetTimeIndex runs before the scroll bar moves, and
            // an index outside 0..Maximum still goes to the array while the scroll bar keeps its
            // old value.
            m_parent = manager;
            if (times != null && times.Times != null)
            {
                m_times = times;
            }
            bool bEnabled = false;
            m_scroll.Minimum = 0;
            m_scroll.Maximum = 0;
            txtTime.Text = "";
            if (m_times != null && m_times.Times != null && m_times.Times.Length > 0)
            {
                // Gives the array a reference back to this control before the index is set.
                m_times.Control = this;
                m_scroll.Minimum = 0;
                m_scroll.Maximum = m_times.Times.Length - 1;
                SetTimeIndex(index);
                if (index >= 0 && index <= m_scroll.Maximum)
                {
                    m_scroll.Value = index;
                }

                bEnabled = true;

                // While global time is active, First and Last stay disabled whatever the index.
                if (m_global.Visible && m_global.Checked)
                {
                    btnFirst.Enabled = false;
                    btnLast.Enabled = false;
                }
                else
                {
                    btnFirst.Enabled = m_times.Index > 0;
                    btnLast.Enabled = m_times.Index < m_times.Times.Length - 1;
                }
            }
            txtTime.Enabled = bEnabled;
            m_scroll.Enabled = bEnabled;
            btnPlay.Enabled = bEnabled;
            btnStop.Enabled = bEnabled;
            if (m_global.Visible)
            {
                m_global.Enabled = bEnabled;
            }
            // Runs last so the global state has the final say. With global checked, the enables
            // computed above all end up false.
            UpdateGlobal(m_global.Checked);

            // External index changes now reach TimeChangedHandler. Changes raised with this
            // control as sender are ignored there.
            m_times.OnTimeChanged += new EventHandler<EventArgs>(TimeChangedHandler);

        }
        /// <summary>
        /// Builds a new TimeArray from the given array's times. It takes IsJulian and BaseDate from
        /// this control and Precision from the given array, then installs it through SetTimeArray.
        /// The control therefore does not hold the caller's array object.
        /// </summary>
        public void CloneTimeArray(object manager, TimeArray times, int index = 0)
        {
            if (m_times != null)
            {
                m_times.OnTimeChanged += new EventHandler<EventArgs>(TimeChangedHandler);
            }
            DateTime[] newTime = times.Times;
            TimeArray timeArray = new TimeArray(manager, newTime, this.TimeArray.IsJulian);
            timeArray.BaseDate = this.BaseDate;
            timeArray.Precision = times.Precision;
            timeArray.SetTimes(newTime);
            SetTimeArray(manager, timeArray, index);
        }
        /// <summary>
        /// All navigation passes through here. It passes itself as sender so TimeChangedHandler
        /// skips the echo. The text, buttons and TimeScroll are updated only while the box is on a
        /// strip and its text differs from the unformatted time string. The box then gets the
        /// formatted string, so when the two differ every call counts as a change. Exceptions are
        /// swallowed.
        /// </summary>
        private void SetTimeIndex(int index)
        {
            try
            {
                if (m_times == null || m_times.Length < 1)
                {
                    return;
                }
                m_times.SetTimeIndex(index, this);
                if (txtTime != null && txtTime.GetCurrentParent() != null)
                {
                    string str = m_times.ToStringNoFormat();
                    if (txtTime.Text != str)
                    {
                        txtTime.Text = this.ToString();
                        UpdatetxtTimeSize();
                        // The global state overrides the index-based First/Last enabling.
                        if (m_global.Visible && m_global.Checked)
                        {
                            btnFirst.Enabled = false;
                            btnLast.Enabled = false;
                        }
                        else
                        {
                            btnFirst.Enabled = m_times.Index > 0;
                            btnLast.Enabled = m_times.Index < m_times.Length - 1;
                        }

                        if (this.TimeScroll != null)
                        {
                            this.TimeScroll(null, null);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Set the T of TimeArray by the given datetime time to make the slider move to the
        /// position that the given datetime time stands in the array of all datetimes.
        /// </summary>
        /// <param name="time">The datetime to be set to T of TimeArray.</param>
        public void SetTime(DateTime time)
        {
            // SetTimeValue gives the index the array chose for the time. The scroll Maximum is
            // raised if the array has grown, but never lowered.
            if (m_times == null || m_times.Length == 0)
                return;
            int index = m_times.SetTimeValue(time, this);
            if (this.m_scroll.Maximum < m_times.Length - 1)
                this.m_scroll.Maximum = m_times.Length - 1;
            this.m_scroll.Value = index;
            SetTimeIndex(index);
        }

        /// <summary>
        /// Get the time in type "Double" from TimeArray's datetime. The time is counted till the
        /// input datetime.
        /// e.g. If the TimeArray's datetime is 2010/11/01 12:00:00,
        /// and the input datetime is 2010/10/25 00:00:00, the output would be 7.5.
        /// </summary>
        /// <param name="basedate">Datetime to be calculated till.</param>
        /// <returns>The counted time in type "double".</returns>
        public double GetTime(DateTime basedate)
        {
            if (m_times == null || m_times.Length == 0)
            {
                return 0;
            }
            // The result is negative when basedate is later. Example: a current value of
            // 2010-01-01 00:00 with a basedate of 2010-01-01 12:00 gives -0.5.
            return m_times.Value.Subtract(basedate).TotalDays;
        }

        /// <summary>
        /// Get the array of times in type "Double" from TimeArray's datetimes. The time is counted till the
        /// input datetime.
        /// e.g. If the TimeArray's datetimes are 2010/11/01 12:00:00,2010/10/25 00:00:00,
        /// and the input datetime is 2010/10/25 00:00:00, the output would be 7.5,0.
        /// </summary>
        /// <param name="basedate">Datetime to be calculated till.</param>
        /// <returns>The counted time array in type "double".</returns>
        public double[] GetTimes(DateTime basedate)
        {
            // Returns null when there is no array, otherwise the array's own conversion.
            if (m_times == null)
            {
                return null;
            }
            return m_times.GetTimes(basedate);
        }
        /// <summary>
        /// Determine whether to use Global functions or not.
        /// </summary>
        /// <param name="useGlobal">True to use Global functions, False to not use Global functions</param>
        public void UpdateGlobal(bool useGlobal)
        {
            // Every local navigation item is set to the opposite of useGlobal. Stop is hidden when
            // global is turned on but not shown again when it is turned off; btnPlay_Click and
            // PlayOrStop do that.
            txtTime.Enabled = !useGlobal;
            m_scroll.Enabled = !useGlobal;
            btnFirst.Enabled = !useGlobal;
            btnLast.Enabled = !useGlobal;
            btnPlay.Enabled = !useGlobal;
            btnStop.Enabled = !useGlobal;
            m_savefile.Enabled = !useGlobal;

            if (useGlobal)
            {
                btnStop.Visible = false;
            }

            SetGlobal(useGlobal);
        }
        public void GoFirst()
        {
            // The scroll bar moves even with an empty array, while SetTimeIndex then returns
            // early.
            m_scroll.Value = m_scroll.Minimum;
            SetTimeIndex(m_scroll.Minimum);
        }

        public void GoLast()
        {
            m_scroll.Value = m_scroll.Maximum;
            SetTimeIndex(m_scroll.Maximum);
        }

        /// <summary>
        /// Steps from the array's index and clamps to the scroll range. Example: index 3 with steps
        /// -5 gives -2, clamped to 0; index 8 with steps 5 and Maximum 9 gives 9.
        /// </summary>
        public void Go(int steps)
        {
            int index = this.m_times.Index + steps;
            if (index < m_scroll.Minimum)
                index = m_scroll.Minimum;
            if (index > m_scroll.Maximum)
                index = m_scroll.Maximum;
            m_scroll.Value = index;
            SetTimeIndex(index);
        }
        /// <summary>
        /// Syncs the scroll bar and the First/Last buttons with an index changed by another sender.
        /// It leaves the text and TimeScroll alone. Errors, such as an index outside the scroll
        /// range, are swallowed.
        /// </summary>
        private void TimeChangedHandler(object sender, EventArgs e)
        {
            if (sender == this)
            {
                return;
            }
            if (m_times == null || m_times.Length < 1)
            {
                return;
            }
            try
            {
                int index = m_times.Index;
                double newtime = Math.Round(m_times.Value.Subtract(this.BaseDate).TotalDays, 6);
                m_scroll.Value = index;
                btnFirst.Enabled = index > 0;
                btnLast.Enabled = index < m_times.Length - 1;
            }
            catch (Exception)
            {
                //may be disabled or no time
            }
        }
        /// <summary>
        /// A CheckBox click toggles Checked before Click handlers run, so UpdateGlobal gets the new
        /// state.
        /// </summary>
        private void UseGlobal_Click(object sender, EventArgs e)
        {
            if (GlobalChecked != null)
            {
                GlobalChecked(null, null);
            }
            UpdateGlobal(m_global.Checked);
        }
        /// <summary>
        /// The flag follows the checkbox even if the dialog is cancelled. Only OK replaces the file
        /// name and records its folder as the working folder. Unchecking only clears the flag.
        /// </summary>
        private void SaveFile_CheckedChanged(object sender, EventArgs e)
        {
            m_tofile = m_savefile.Checked;
            if (m_tofile)
            {
                try
                {
                    SaveFileDialog dlg = new SaveFileDialog();
                    dlg.Filter = "AVI Files (*.avi)|*.avi|All Files (*.*)|*.*";
                    if (!string.IsNullOrEmpty(m_filename))
                    {
                        dlg.InitialDirectory = Path.GetDirectoryName(m_filename);
                        dlg.FileName = Path.GetFileName(m_filename);
                    }
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        m_filename = dlg.FileName;
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));;
                    }
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// Enter parses the typed text. Other keys change nothing except Ctrl+V, which marks the
        /// box active.
        /// </summary>
        private void txtTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                try
                {
                    string timeText = txtTime.Text.Trim();
                    // Short text with a colon after its first character is taken as a time of day
                    // on the date of the first time. Example: "12:30" with a first time of
                    // 2010-10-25 becomes "2010-10-25 12:30".
                    if (timeText.Length <= 8 && timeText.IndexOf(":") > 0 &&
                        m_times.Times != null && m_times.Times.Length != 0)
                    {
                        timeText = string.Format("{0:d4}-{1:d2}-{2:d2} {3}", new object[]{ m_times.Times[0].Year, m_times.Times[0].Month, m_times.Times[0].Day, timeText }); 
                    }
                    // Text that cannot be parsed is dropped by the empty catch, leaving the index
                    // unchanged.
                    DateTime time = Utilities.GetDateTime(timeText, BaseDate, TimeArray.Format); 
                    SetTime(time);
                    if (TimeScroll != null)
                    {
                        TimeScroll(null, null);
                    }
                }
                catch
                {
                    //invalid time format
                }
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                IsKeyActive = true;
            }
        }

        /// <summary>
        /// Set true by mouse enter or Ctrl+V, false when the box loses focus, and to the box's
        /// focus state by txtTime_Forcused.
        /// </summary>
        public bool IsKeyActive = false;
        private void txtTime_Leave(object sender, EventArgs e)
        {
            IsKeyActive = false;
        }
        private void txtTime_MouseEnter(object sender, EventArgs e)
        {
            IsKeyActive = true;
        }
        /// <summary>
        /// Test whether the textbox of the datetime is forcused, and sign "IsKeyActive" as the result.
        /// </summary>
        /// <returns>"IsKeyActive".("true" represents yes, while "false" represents no.)</returns>
        public bool txtTime_Forcused()
        {
            IsKeyActive = txtTime.Focused;
            return IsKeyActive;
        }

        /// <summary>
        /// Provide method to handle the EndScroll event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">The ScrollEventArgs that contains the event data.</param>
        private void ScrollHandler(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.EndScroll)
            {
                SetTimeIndex(m_scroll.Value);
            }
            else if (e.Type == ScrollEventType.First)
            {
                m_scroll.LargeChange = 1;
            }
            else if (e.Type == ScrollEventType.Last)
            {
                m_scroll.LargeChange = m_scroll.Maximum > 100 ? 10 : 1;
            }
        }
        private void btnFirst_Click(object sender, EventArgs e)
        {
            GoFirst();
        }
        private void btnLast_Click(object sender, EventArgs e)
        {
            GoLast();
        }
        /// <summary>
        /// ImageIndex 2 starts an animation. Any other image means the loop is running, and the
        /// click only clears m_play and restores the idle look. Because the loop calls
        /// Application.DoEvents, that second click runs inside the loop and ends it after the
        /// current frame.
        /// </summary>
        private void btnPlay_Click(object sender, EventArgs e)
        {
            m_stop = false;
            m_play = true;
            int skip = Convert.ToInt16(btnPlay.Tag);
            // FrameDelay is in seconds and is converted to milliseconds for Thread.Sleep. For
            // example, 0.5 gives 500.
            int interval = (int)(TimeArray.FrameDelay * 1000);
            if (this.btnPlay.ImageIndex == 2)
            {
                this.btnStop.Visible = true;
                this.btnPlay.ImageIndex = 3;
                this.btnPlay.Text = "Pause";

                int n = 0;
                Utilities.isEscape = false;
                // Runs on the UI thread from the current position, stepping by SnapshotSkip.
                // Example: position 3, Maximum 10 and skip 3 show frames 3, 6 and 9.
                for (int i = this.m_scroll.Value; i <= m_scroll.Maximum; i+= TimeArray.SnapshotSkip)
                {
                    if (Utilities.AskToESC("Animation") || Utilities.isEscape)
                        break;
                    m_scroll.Value = i;
                    SetTimeIndex(i);
                    if (Utilities.isEscape)
                    {
                        // Escape pressed during SetTimeIndex steps back one frame, so the shown
                        // time is the last fully handled one; at the first frame it stays there.
                        int prev = Math.Max(i - 1, m_scroll.Minimum);
                        m_scroll.Value = prev;
                        this.SetTimeIndex(prev);
                        break;
                    }
                    // DoEvents lets Stop/Pause clicks and repaints run between frames, while Sleep
                    // blocks the thread for the frame delay.
                    Application.DoEvents();
                    Thread.Sleep(interval);
                    n++;
                    // Stop returns to the first frame, while a pause keeps the frame last shown.
                    if (m_stop)
                    {
                        GoFirst();
                        break;
                    }
                    if (!m_play)
                        break;
                }

                Console.WriteLine("Animated " + n.ToString() + " Frames");
                m_play = false;
                this.btnPlay.ImageIndex = 2;
                return;
            }

            // Pause branch. It restores the idle image and text without moving the index.
            this.btnStop.Visible = true;
            this.btnPlay.ImageIndex = 2;
            this.btnPlay.Text = "Animate";
            m_play = false;
            return;

        }


        /// <summary>
        /// kill or show from external environment
        /// </summary>
        /// <param name="isPlay"></param>
        public void PlayOrStop(bool isPlay)
        {
            // True changes only the button's look and does not start the loop. False sets the stop
            // flags, so a running loop returns to the first frame.
            if (isPlay)
            {
                this.btnStop.Visible = true;
                this.btnPlay.ImageIndex = 3;
                this.btnPlay.Text = "Pause";
            }
            else
            {
                m_stop = true;
                m_play = false;
                this.btnStop.Visible = false;
                this.btnPlay.ImageIndex = 2;
                this.btnPlay.Tag = 0;
                this.btnPlay.Text = "Animate";
            }
        }
        private void btnStop_Click(object sender, EventArgs e)
        {
            // Sets the escape flag that the loop checks, and sets m_stop so the loop's check after
            // the frame delay calls GoFirst before ending.
            Utilities.isEscape = true;
            m_stop = true;
            m_play = false;
            this.btnStop.Visible = false;
            this.btnPlay.ImageIndex = 2;
            this.btnPlay.Tag = 0;
        }
        private void btnReload_Click(object sender, EventArgs e)
        {
            // Keeps the current position across the reload. The scroll bar is moved back only if
            // that position still fits the new range.
            int index = m_scroll.Value;
            m_times.Reload();
            if (m_times != null && m_times.Length > 0)
            {
                m_scroll.Minimum = 0;
                m_scroll.Maximum = m_times.Length - 1;
                SetTimeIndex(index);
                if (index <= m_scroll.Maximum)
                {
                    m_scroll.Value = index;
                }
            }
        }
        private void btnOptions_Click(object sender, EventArgs e)
        {
            // Records IsTimeWS before the dialog edits the array, so a change can be detected
            // afterwards.
            bool isTimeWS = this.TimeArray.IsTimeWS;
            frmTimeOptions frm = new frmTimeOptions(this.TimeArray, !m_global.Visible);
            frm.StartPosition = FormStartPosition.CenterParent;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                txtTime.Text = ToString();
                UpdatetxtTimeSize();
                // The dialog can change the time format, so the text and width are refreshed
                // before the events are raised.
                if (!m_global.Visible && isTimeWS != this.TimeArray.IsTimeWS && this.TimeSelelectedLayer != null)
                {
                    TimeSelelectedLayer(null, null);
                }
                if (OnOption != null)
                {
                    OnOption(null, null);
                }
            }
        }
        /// <summary>
        /// Copies the settings and times into the existing array instead of replacing it, so the
        /// event subscription and the Control reference stay. The scroll range is not recomputed
        /// here.
        /// </summary>
        public void UpdateTimeArray(TimeArray timeArray)
        {
            m_times.IsJulian = timeArray.IsJulian;
            m_times.Format = timeArray.Format;
            m_times.Precision = timeArray.Precision;
            m_times.Times = timeArray.Times;
            txtTime.Text = this.ToString();
            UpdatetxtTimeSize();
        }
        /// <summary>
        /// Get a string that represent current TimeControl.
        /// </summary>
        /// <returns>A string that represent current TimeControl.</returns>
        public override string ToString()
        {
            // Uses the array's formatting. This string is what the text box shows and what
            // UpdatetxtTimeSize measures.
            return m_times.ToString();
        }
        public string GetTimeString(int timeIdx)
        {
            return m_times.GetTimeString(timeIdx);
        }
        public void UpdateSize()
        {
            // Example: a strip 458 pixels wide gives a 160-pixel scroll bar.
            m_scroll.Width = (int)(this.Width * 0.35);
        }
        #endregion

        #region "TimeControl Designer build"
        /// <summary>
        /// components owns imageList1 and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripLabel lblTime;
        private System.Windows.Forms.ToolStripTextBox txtTime;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnFirst;
        private System.Windows.Forms.ToolStripButton btnLast;
        private System.Windows.Forms.ToolStripButton btnPlay;
        private System.Windows.Forms.ToolStripButton btnStop;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnReload;
        private System.Windows.Forms.ToolStripButton btnOptions;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ImageList imageList1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The AddRange order below sets the indexes the constructor inserts at. Reordering these
        /// items changes where the scroll bar and global checkbox land. Stop starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeControl));
            this.lblTime = new System.Windows.Forms.ToolStripLabel();
            this.txtTime = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnFirst = new System.Windows.Forms.ToolStripButton();
            this.btnLast = new System.Windows.Forms.ToolStripButton();
            this.btnPlay = new System.Windows.Forms.ToolStripButton();
            this.btnStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnReload = new System.Windows.Forms.ToolStripButton();
            this.btnOptions = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // lblTime
            // 
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(36, 25);
            this.lblTime.Text = "Time:";
            // 
            // txtTime
            // 
            this.txtTime.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(160, 28);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 28);
            // 
            // btnFirst
            // 
            this.btnFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFirst.Image = ((System.Drawing.Image)(resources.GetObject("btnFirst.Image")));
            this.btnFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new System.Drawing.Size(23, 25);
            this.btnFirst.Text = "First";
            // 
            // btnLast
            // 
            this.btnLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLast.Image = ((System.Drawing.Image)(resources.GetObject("btnLast.Image")));
            this.btnLast.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new System.Drawing.Size(23, 25);
            this.btnLast.Text = "Last";
            // 
            // btnPlay
            // 
            this.btnPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPlay.Image = ((System.Drawing.Image)(resources.GetObject("btnPlay.Image")));
            this.btnPlay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(23, 25);
            this.btnPlay.Text = "Animate";
            // 
            // btnStop
            // 
            this.btnStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Image")));
            this.btnStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(23, 25);
            this.btnStop.Text = "Stop";
            this.btnStop.Visible = false;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 28);
            // 
            // btnReload
            // 
            this.btnReload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnReload.Image = ((System.Drawing.Image)(resources.GetObject("btnReload.Image")));
            this.btnReload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnReload.Name = "btnReload";
            this.btnReload.Size = new System.Drawing.Size(23, 25);
            this.btnReload.Text = "Re-load model outputs";
            // 
            // btnOptions
            // 
            this.btnOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnOptions.Image")));
            this.btnOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(23, 25);
            this.btnOptions.Text = "Time Control Setting";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 28);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "21.png");
            this.imageList1.Images.SetKeyName(1, "20.png");
            this.imageList1.Images.SetKeyName(2, "22.png");
            this.imageList1.Images.SetKeyName(3, "23.png");
            this.imageList1.Images.SetKeyName(4, "24.png");
            this.imageList1.Images.SetKeyName(5, "7.png");
            this.imageList1.Images.SetKeyName(6, "188.png");
            this.imageList1.Images.SetKeyName(7, "190.png");
            // 
            // TimeControl
            // 
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblTime,
            this.txtTime,
            this.toolStripSeparator1,
            this.btnFirst,
            this.btnLast,
            this.toolStripSeparator2,
            this.btnPlay,
            this.btnStop,
            this.toolStripSeparator3,
            this.btnReload,
            this.btnOptions});
            this.Size = new System.Drawing.Size(458, 28);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
