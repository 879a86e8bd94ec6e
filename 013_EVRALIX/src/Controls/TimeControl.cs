/*
 * A Windows Forms tool strip for stepping through the timestamps of a TimeArray with a scroll bar,
 * first/last buttons, a text box for typing a time, and an animate/stop button. Every index change
 * goes through SetTimeIndex, which moves the TimeArray, refreshes the text box and raises
 * TimeScroll. Animation runs on the UI thread in btnPlay_Click: it walks the scroll range, and
 * between frames HoldFrame pumps messages while firing the static hold-tick handlers. Stop
 * requests set m_stop, m_play and Utilities.isEscape, and both loops check these after each
 * Application.DoEvents call. When "Use Global" is checked, UpdateGlobal turns off local
 * navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.TimeHelpers;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;

namespace EVRALIX.Controls
{
    #region Time Controller
    /// <summary>
    /// Tool strip for setting time and date. Contains labeles and button to move layers back and fourth in time.
    /// </summary>
    public class TimeControl : ToolStrip
    {
        /// <summary>
        /// Static, so it is shared by every TimeControl. ResolveHoldSeconds takes the largest value
        /// from these providers. The lock guards adds and removals that may come from other
        /// threads.
        /// </summary>
        private static readonly List<Func<double>> s_holdProviders =
            new List<Func<double>>();

        /// <summary>
        /// Static callbacks that HoldFrame runs about every 33 ms while it waits between animation
        /// frames.
        /// </summary>
        private static readonly List<Action> s_holdTickHandlers =
            new List<Action>();

        /// <summary>
        /// Null is ignored and duplicates are kept. List.Remove drops one occurrence at a time, so
        /// a provider added twice must be removed twice.
        /// </summary>
        public static void AddHoldProvider(Func<double> provider)
        {
            if (provider == null) return;
            lock (s_holdProviders) s_holdProviders.Add(provider);
        }
        public static void RemoveHoldProvider(Func<double> provider)
        {
            if (provider == null) return;
            lock (s_holdProviders) s_holdProviders.Remove(provider);
        }
        /// <summary>
        /// Calls each provider under the lock and keeps the largest result. Results at or below
        /// zero never win. For example, providers returning 0.5 and 2.0 give 2.0, and an empty list
        /// gives 0.
        /// </summary>
        public static double ResolveHoldSeconds()
        {
            double max = 0.0;
            lock (s_holdProviders)
            {
                for (int i = 0; i < s_holdProviders.Count; i++)
                {
                    double v = s_holdProviders[i]();
                    if (v > max) max = v;
                }
            }
            return max;
        }
        public static void AddHoldTickHandler(Action handler)
        {
            if (handler == null) return;
            lock (s_holdTickHandlers) s_holdTickHandlers.Add(handler);
        }
        public static void RemoveHoldTickHandler(Action handler)
        {
            if (handler == null) return;
            lock (s_holdTickHandlers) s_holdTickHandlers.Remove(handler);
        }
        /// <summary>
        /// Runs the tick handlers once, synchronously on the caller's thread, without needing an
        /// animation.
        /// </summary>
        public static void FireHoldTickForTest() => FireHoldTick();
        /// <summary>
        /// Handlers run in the order they were registered, and the lock is held while they run.
        /// </summary>
        private static void FireHoldTick()
        {
            lock (s_holdTickHandlers)
            {
                for (int i = 0; i < s_holdTickHandlers.Count; i++)
                {
                    try { s_holdTickHandlers[i](); }
                    catch (Exception) { /* handler errors must not break the hold loop */ }
                }
            }
        }
        /// <summary>
        /// Waits for target seconds, the larger of FrameDelay and ResolveHoldSeconds. For example,
        /// FrameDelay 0.2 and a provider asking for 1.5 give a 1.5 s hold. A target of zero or less
        /// returns at once.
        /// </summary>
        private void HoldFrame()
        {
            double target = Math.Max(TimeArray.FrameDelay, ResolveHoldSeconds());
            if (target <= 0) return;
            var sw = Stopwatch.StartNew();
            // Starting at zero makes the first loop pass fire the tick handlers right away.
            double nextTick = 0;
            int iter = 0;
            while (sw.Elapsed.TotalSeconds < target)
            {
                iter++;
                // Pumping messages keeps the UI painting and lets Stop or Escape set the flags
                // checked on the next line.
                Application.DoEvents();
                if (m_stop || !m_play || Utilities.isEscape) break;
                double elapsedMs = sw.Elapsed.TotalMilliseconds;
                if (elapsedMs >= nextTick)
                {
                    // Fire at ~30 Hz so preload, scroll queue, and paint can interleave.
                    nextTick = elapsedMs + 33.0;
                    FireHoldTick();
                }
                // Yield CPU instead of spinning.
                System.Threading.Thread.Sleep(5);
                // The while condition already ends the hold at target. So this cap trips only when
                // one pass, in DoEvents or the tick handlers, runs long enough to pass 3 × target
                // + 5 s. For a 1 s target, that is 8 s.
                if (sw.Elapsed.TotalSeconds > target * 3.0 + 5.0)
                {
                    System.Console.WriteLine(
                        $"Snapshot hold abandoned after {sw.Elapsed.TotalSeconds:F1}s " +
                        $"({iter} iterations); target was {target:F3}s.");
                    break;
                }
            }
        }

        /// <summary>
        /// Manager object passed in by SetTimeArray. It is still null when the constructor builds
        /// the first TimeArray.
        /// </summary>
        protected object m_parent;
        protected int m_skip = 1;

        /// <summary>
        /// The array all navigation reads and moves. The constructor creates it empty, and
        /// SetTimeArray replaces it only when given non-null times.
        /// </summary>
        protected TimeArray m_times;

        protected bool m_record;
        /// <summary>
        /// m_play and m_stop are polled by btnPlay_Click and HoldFrame after each DoEvents.
        /// Clearing m_play or setting m_stop ends the animation at the next check.
        /// </summary>
        protected bool m_play;
        protected bool m_stop;
        protected bool m_movable;
        protected bool m_tofile;
        /// <summary>
        /// Set while the mouse is over the text box, or after Ctrl+V in it. Cleared when the box
        /// loses focus, or when the mouse leaves an unfocused box.
        /// </summary>
        public bool IsKeyActive = false;

        /// <summary>
        /// Tracks which glyph the play button shows. It changes only in ShowPlayGlyph and
        /// ShowPauseGlyph, and btnPlay_Click uses it to choose between starting and stopping.
        /// </summary>
        private bool m_animating = false;
        /// <summary>
        /// Event indicating that time has changed.
        /// </summary>
        public event EventHandler TimeScroll;

        /// <summary>
        /// Each of these events is raised with a null sender and null arguments.
        /// </summary>
        public event EventHandler GlobalChecked;
        public event EventHandler TimeSelelectedLayer;
        public event EventHandler OnOption;

        
        protected string m_filename = "";
        #region Components
        private IContainer components;
        private ToolStripLabel lblTime;
        /// <summary>
        /// Its range is 0 to Length - 1, so the scroll value doubles as the time index.
        /// </summary>
        protected HScrollBar m_scroll = new HScrollBar();
        private ToolStripTextBox txtTime;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnFirst;
        private ToolStripButton btnLast;
        private ToolStripButton btnPlay;
        private ToolStripButton btnStop;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnReload;
        private ToolStripButton btnOptions;
        private ToolStripSeparator toolStripSeparator3;
        protected CheckBox m_savefile = new CheckBox();
        protected CheckBox m_global = new CheckBox();

        #endregion
        /// <summary>
        /// Measures the current time text and resizes the text box to fit. The strip grows or
        /// shrinks by the same difference so the other items keep their space. For example, with
        /// the strip at 458, the box at 110 and a measured width of 140, the strip becomes 488 and
        /// the box 140.
        /// </summary>
        private void UpdatetxtTimeSize()
        {
            var gf = this.CreateGraphics();
            SizeF nsf = gf.MeasureString(this.ToString(), txtTime.Font);
            this.Width = this.Width + (int)nsf.Width - this.txtTime.Width;
            this.txtTime.Width = (int)nsf.Width;
        }



        #region Properties
        /// <summary>
        /// Setting this to false while animating ends the frame loop at its next check.
        /// </summary>
        public bool Play
        {
            get { return m_play; }
            set { m_play = value; }
        }

        public DateTime BaseDate
        {
            get { return this.TimeArray.BaseDate; }
            set { this.TimeArray.BaseDate = value; }
        }
        /// <summary>
        /// Sets the base date and TBEGIN together on the current TimeArray.
        /// </summary>
        public void SetBaseDate(DateTime basedate, double tbegin)
        {
            TimeArray.BaseDate = basedate;
            TimeArray.TBEGIN = tbegin;
        }
        /// <summary>
        /// The setter also resizes the text box to fit the new text.
        /// </summary>
        public string Label
        {
            get { return txtTime.Text; }
            set
            {
                txtTime.Text = value;
                UpdatetxtTimeSize();
            }
        }

        public string FileName
        {
            get { return m_filename; }
            set { m_filename = value; }
        }

        public bool Movable
        {
            get { return m_movable; }
            set { m_movable = value; }
        }

        public DateTime Value
        {
            get { return m_times.Value; }
        }
        
      /// <summary>
      /// The setter loads the times into the existing array and resets to index 0. With index 0,
      /// First starts disabled, and Last is enabled only when there are at least two times. An
      /// empty array clears the text box and disables every navigation control.
      /// </summary>
      public DateTime[] Times
        {
            get
            {
                return m_times.Times;
            }
            set
            {
                m_times.SetTimes(value);
                
                m_scroll.Minimum = 0;
                int index = 0;
                if (m_times != null && m_times.Length > 0)
                {
                    m_scroll.Maximum = m_times.Length - 1;
                    m_scroll.Value = index;
                    m_scroll.Enabled = true;
                    SetTimeIndex(index);
                    this.txtTime.Enabled = true;
                    this.btnFirst.Enabled = index > 0;
                    this.btnLast.Enabled = (index < m_scroll.Maximum);
                    this.btnPlay.Enabled = true;
                    this.btnStop.Enabled = false;
                }
                else
                {
                    m_scroll.Maximum = 0;
                    m_scroll.Value = index;
                    m_scroll.Enabled = false;
                    this.txtTime.Text = string.Empty;
                    this.txtTime.Enabled = false;
                    this.btnFirst.Enabled = false;
                    this.btnLast.Enabled = false;
                    this.btnPlay.Enabled = false;
                    this.btnStop.Enabled = false;

                }
            }
        }
        
      
        /// <summary>
        /// A value above the scroll maximum falls back to index 0 in the TimeArray and leaves the
        /// scroll bar where it is.
        /// </summary>
        public int Index
        {
            get
            {
                if (m_times == null) return 0;
                return m_times.Index;
            }
            set
            {
                if (m_scroll != null)
                {
                    if (value <= m_scroll.Maximum)
                    {
                        m_scroll.Value = value;
                        SetTimeIndex(value);
                    }
                    else
                    {
                        SetTimeIndex(0);
                    }
                }
            }
        }


        /// <summary>
        /// The setter changes only the check box and its look. Button enabled states are refreshed
        /// by UpdateGlobal, not here.
        /// </summary>
        public bool UseGlobal
        {
            get { return m_global.Checked; }
            set
            {
                SetGlobal(value);
            }
        }

        /// <summary>
        /// Setting Checked raises CheckedChanged when the value changes. Turning this on therefore
        /// opens the AVI save dialog.
        /// </summary>
        public bool ToFile
        {
            get { return m_tofile; }
            set
            { 
                m_tofile = value;
                m_savefile.Checked = m_tofile;
            }
        }


        public bool ShowGlobal
        {
            get { return m_global.Visible; }
            set { m_global.Visible = value; }
        }
        public bool ShowSaveFile
        {
            get { return m_savefile.Visible; }
            set { m_savefile.Visible = value; }
        }
        public bool ShowReLoad
        {
            get { return btnReload.Visible; }
            set { 
                this.btnReload.Visible = false; 
            }
        }

        /// <summary>
        /// The label and transparent background are applied only while the check box is visible.
        /// </summary>
        private void SetGlobal(bool bvalue)
        {
            m_global.Checked = bvalue;
            if (m_global.Visible)
            {
                m_global.Text = "Use Global";
                m_global.BackColor = Color.Transparent;
            }
        }

        public TimeArray TimeArray
        {
            get { return m_times; }
        }

        #endregion
        /// <summary>
        /// The ImageScalingSize that icons were last refreshed for. It starts empty so the first
        /// layout pass binds icons at the actual size.
        /// </summary>
        private Size m_iconSize = Size.Empty;

        public TimeControl()
        {
            InitializeComponent();

            m_savefile.Visible = false;

            m_savefile.Text = "To File";
            m_savefile.Checked = m_tofile;

            // time string
            txtTime.AutoSize = false;
            // Starting widths are 110 px for the text box and 90 px for the scroll bar.
            // UpdatetxtTimeSize and UpdateSize adjust them later.
            txtTime.Width = 11 * 10;
            this.m_scroll.Width = 9 * 10;
            m_scroll.LargeChange = 1;
            {
                ToolStripControlHost host = new ToolStripControlHost(m_scroll);
                host.Padding = new Padding(3);
                // The scroll host goes in before m_global, so index 4 counts from the designer
                // order and lands between btnFirst and btnLast. The later insert at 2 then puts
                // the check box after the text box.
                Items.Insert(4, host);
            }

            Items.Insert(2, new ToolStripControlHost(m_global));

            // Bind icons to toolstrip buttons
            Icons.Bind(this,
                (btnFirst, "skip-start"),
                (btnLast, "skip-end"),
                (btnPlay, "play"),
                (btnStop, "stop"),
                (btnReload, "refresh"),
                (btnOptions, "time-settings"));

            // The TimeArray property reads m_times, which is still null here, so the starting
            // array is always non-Julian.
            m_times = new TimeArray(m_parent, (double[])null, DateTime.MinValue, 0, (TimeArray == null ? false : TimeArray.IsJulian));

            m_scroll.Scroll += new ScrollEventHandler(ScrollHandler);
            this.m_savefile.CheckedChanged += new EventHandler(SaveFile_CheckedChanged);
            this.m_global.Click += new EventHandler(UseGlobal_Click);
            // Setting Checked in code does not raise Click, so UseGlobal_Click does not run for
            // this starting value.
            m_global.Checked = true;
            txtTime.KeyDown += new KeyEventHandler(txtTime_KeyDown);
            txtTime.Leave += new EventHandler(txtTime_Leave);
            txtTime.MouseEnter += new EventHandler(txtTime_MouseEnter);
            txtTime.MouseLeave += new EventHandler(txtTime_MouseLeave);

            this.btnFirst.Click += new EventHandler(btnFirst_Click);
            this.btnLast.Click += new EventHandler(btnLast_Click);
            this.btnPlay.Click += new EventHandler(btnPlay_Click);
            this.btnStop.Click += new EventHandler(btnStop_Click);
            this.btnReload.Click += new EventHandler(btnReload_Click);
            this.btnOptions.Click += new EventHandler(btnOptions_Click);
            if (m_global.Visible) UpdateGlobal(m_global.Checked);

            // Both stay hidden, whatever the earlier steps set.
            this.btnReload.Visible = false;
            this.m_savefile.Visible = false;
          
        }

        /// <summary>
        /// Re-binds the toolbar icons whenever the image scaling size changes, for example after a
        /// DPI change.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (m_iconSize != this.ImageScalingSize)
            {
                m_iconSize = this.ImageScalingSize;
                Icons.Refresh(this);
            }
        }

        /// <summary>
        /// A null array, or one whose Times is null, keeps the current m_times but still resets the
        /// scroll range and text. The index is applied to the TimeArray first. The scroll bar
        /// follows only when the index is within range; otherwise it stays at 0. The final
        /// UpdateGlobal call overrides the enabled states set above.
        /// </summary>
        public void SetTimeArray(object manager, TimeArray times, int index = 0)
        {
            m_parent = manager;

            if (times != null && times.Times != null)
                m_times = times;

            bool enable = false;
            m_scroll.Minimum = 0;
            m_scroll.Maximum = 0;
            txtTime.Text = "";
            if (m_times != null && m_times.Times != null && m_times.Times.Length > 0)
            {
                m_times.Control = this;
                m_scroll.Minimum = 0;
                m_scroll.Maximum = m_times.Times.Length - 1;
                SetTimeIndex(index);

                if (index >= 0 && index <= m_scroll.Maximum)
                    m_scroll.Value = index;

                enable = true;
                if (m_global.Visible&&m_global.Checked)
                {
                    this.btnFirst.Enabled = false;
                    this.btnLast.Enabled = false;
                }
                else
                {
                    this.btnFirst.Enabled = (m_times.Index > 0);
                    this.btnLast.Enabled = (m_times.Index < m_times.Times.Length - 1);
                }
            }

            this.txtTime.Enabled = enable;
            m_scroll.Enabled = enable;
            this.btnPlay.Enabled = enable;
            this.btnStop.Enabled = enable;
            if (m_global.Visible)
                m_global.Enabled = enable;

            UpdateGlobal(m_global.Checked);
            
            // Removing before adding leaves exactly one subscription when this method is called
            // again with the same array.
            m_times.OnTimeChanged -= TimeChangedHandler;
            m_times.OnTimeChanged += TimeChangedHandler;
        }

        /// <summary>
        /// Builds a fresh TimeArray from the source's times. It takes IsJulian and BaseDate from
        /// the current array and Precision from the source. Detaching from the old array first
        /// stops its time changes from reaching this control after the swap.
        /// </summary>
        public void CloneTimeArray(object manager, TimeArray times, int index = 0)
        {

            if (m_times != null)
                m_times.OnTimeChanged -= TimeChangedHandler;
            DateTime[] dt = times.Times;
            TimeArray ndt = new TimeArray(manager, dt, TimeArray.IsJulian);
            ndt.BaseDate = this.BaseDate;
            ndt.Precision = times.Precision;
            ndt.SetTimes(dt);
            SetTimeArray(manager, ndt, index);
            
        }
        
        /// <summary>
        /// Passes this control as the source, so TimeChangedHandler ignores the change it causes.
        /// The text is compared with the unformatted string. The text box, buttons and TimeScroll
        /// are updated only when the two differ. Any exception is swallowed, leaving the control as
        /// it was.
        /// </summary>
        private void SetTimeIndex(int index)
        {
            try
            {
                if (m_times == null || m_times.Length < 1) return;

                m_times.SetTimeIndex(index, this);

                if (txtTime != null && txtTime.GetCurrentParent() != null)
                {
                    string msg = m_times.ToStringNoFormat();
                    if (txtTime.Text != msg)
                    {
                        this.txtTime.Text = m_times.ToString();

                        UpdatetxtTimeSize();

                        if (m_global.Visible&& m_global.Checked)
                        {
                            this.btnFirst.Enabled = false;
                            this.btnLast.Enabled = false;
                        }
                        else
                        {
                            this.btnFirst.Enabled = (m_times.Index > 0);
                            this.btnLast.Enabled = (m_times.Index < m_times.Length - 1);
                        }
                        if (TimeScroll != null)
                            TimeScroll(null, null);
                    }
                }
            }
            catch { }
        }
        
        /// <summary>
        /// The TimeArray picks the index for the given time. The scroll maximum grows if the array
        /// has become longer than the scroll range.
        /// </summary>
        public void SetTime(DateTime time)
        {
            if (m_times == null || m_times.Length == 0) return;
            int index = m_times.SetTimeValue(time,this);
            if (m_scroll.Maximum < m_times.Length - 1)
                m_scroll.Maximum = m_times.Length - 1;
            m_scroll.Value = index;           
            SetTimeIndex(index);
        }

        /// <summary>
        /// Returns fractional days from basedate to the current time. For example, 36 hours after
        /// basedate gives 1.5. An empty array gives 0.
        /// </summary>
        public double GetTime(DateTime basedate)
        {
            if (m_times == null || m_times.Length == 0) return 0;
            return m_times.Value.Subtract(basedate).TotalDays;
        }

        public double[] GetTimes(DateTime basedate)
        {
            if (m_times == null) return null;
            
            return m_times.GetTimes(basedate);

        }
        
        /// <summary>
        /// The text box is enabled only when there is data and global mode is off. The scroll bar,
        /// First, Last and Play need at least two times and global mode off. For example, one time
        /// with global off enables only the text box. When bval is false, m_times.Index is never
        /// read, which keeps a null m_times from being touched.
        /// </summary>
        public void UpdateGlobal(bool useGlobal)
        {

            bool bval = true;
            bool havedata = m_times != null && m_times.Length > 0;
            bool havemulti = m_times != null && m_times.Length > 1;
            if (!havedata || useGlobal)
                bval = false;

            this.txtTime.Enabled = bval;

            bval = true;
            if (!(havemulti && !useGlobal))
                bval = false;

            this.m_scroll.Enabled = bval;

            this.btnFirst.Enabled = bval && m_times.Index > 0;
            this.btnLast.Enabled = bval && m_times.Index < m_times.Length - 1;

            this.btnPlay.Enabled = bval;

            // Global mode also hides Stop. Turning it off does not show Stop again; btnPlay_Click
            // and PlayOrStop do that.
            this.btnStop.Enabled = !useGlobal;
            this.m_savefile.Enabled = !useGlobal;
            if (useGlobal)
                this.btnStop.Visible = false;
            SetGlobal(useGlobal);
        }

        public void GoFirst()
        {
            m_scroll.Value = m_scroll.Minimum;
            SetTimeIndex(m_scroll.Minimum);
        }

        public void GoLast()
        {
            m_scroll.Value = m_scroll.Maximum;
            SetTimeIndex(m_scroll.Maximum);
        }

        /// <summary>
        /// Clamps to the scroll range. For example, index 3 with steps -5 and minimum 0 lands on 0,
        /// and index 8 with steps +5 and maximum 10 lands on 10.
        /// </summary>
        public void Go(int steps)
        {
            int index = m_times.Index + steps;
            if (index < m_scroll.Minimum)
                index = m_scroll.Minimum;
            if (index > m_scroll.Maximum)
                index = m_scroll.Maximum;
            m_scroll.Value = index;
            SetTimeIndex(index);
        }
        /// <summary>
        /// Keeps the scroll bar and First/Last buttons in step when something other than this
        /// control moves the TimeArray. It does not refresh the text box or raise TimeScroll.
        /// Errors are swallowed.
        /// </summary>
        private void TimeChangedHandler(object sender, EventArgs e)
        {
            if (sender == this) return;

            if (m_times == null || m_times.Length < 1) return;

            try
            {
                
                int index = m_times.Index;
                double d = Math.Round(m_times.Value.Subtract(this.BaseDate).TotalDays, 6);
               
                m_scroll.Value = index;
                this.btnFirst.Enabled = index > 0;
                this.btnLast.Enabled = index < m_times.Length - 1;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// By the time Click runs, the check box has already toggled. GlobalChecked is raised
        /// before the controls are updated for the new state.
        /// </summary>
        private void UseGlobal_Click(object sender, EventArgs e)
        {
            if (GlobalChecked != null)
                GlobalChecked(null, null);

            UpdateGlobal(m_global.Checked);
        }

        /// <summary>
        /// The dialog opens only when the box is checked. If it is cancelled, the box stays checked
        /// and the previous file name is kept. On OK, the chosen folder is stored as the working
        /// folder.
        /// </summary>
        private void SaveFile_CheckedChanged(object sender, EventArgs e)
        {
            m_tofile = m_savefile.Checked;
            if (m_tofile)
            {
                try
                {
                    SaveFileDialog GetFiles = new SaveFileDialog();
                    GetFiles.Filter = "AVI Files (*.avi)|*.avi|All Files (*.*)|*.*";
                    if (!String.IsNullOrEmpty(m_filename))
                    {
                        GetFiles.InitialDirectory = System.IO.Path.GetDirectoryName(m_filename);
                        GetFiles.FileName = System.IO.Path.GetFileName(m_filename);
                    }
                    DialogResult getResult = GetFiles.ShowDialog();
                    if (getResult == DialogResult.OK)
                    {
                        m_filename = GetFiles.FileName;
                        FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(GetFiles.FileName));
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
            }
        }
        
        /// <summary>
        /// On Enter, text of up to 8 characters with a colon after the first character is read as a
        /// time of day on the date of the first timestamp. For example, "12:30" becomes that date
        /// followed by "12:30". The result is parsed against BaseDate and Format, and parse errors
        /// are ignored.
        /// </summary>
        private void txtTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                try
                {
                    string ss = txtTime.Text.Trim();
                    if (ss.Length <= 8 && ss.IndexOf(":")>0 && m_times.Times!=null&&m_times.Times.Length>0)
                        ss = string.Format("{0:d4}-{1:d2}-{2:d2} {3}", m_times.Times[0].Year,
                            m_times.Times[0].Month,m_times.Times[0].Day,ss);

                    DateTime dt = DateTimeHelpers.GetDateTime(ss, this.BaseDate, TimeArray.Format);

                    SetTime(dt);

                    if (TimeScroll != null)
                        TimeScroll(null, null);
                }
                catch { }
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                IsKeyActive = true;
            }
        }

        private void txtTime_Leave(object sender, EventArgs e)
        {
            IsKeyActive = false;
        }

        private void txtTime_MouseEnter(object sender, EventArgs e)
        {
            IsKeyActive = true;
        }

        private void txtTime_MouseLeave(object sender, EventArgs e)
        {
            if (!txtTime.Focused)
                IsKeyActive = false;
        }

        /// <summary>
        /// Also updates IsKeyActive to match the focus state of the text box.
        /// </summary>
        public bool txtTime_Forcused()
        {
            IsKeyActive = txtTime.Focused;
            return IsKeyActive;
            
        }

        /// <summary>
        /// The index is applied only when scrolling ends, so dragging the thumb does not load every
        /// frame in between. Jumping to the end with more than 100 steps sets the large change to
        /// 10, and jumping to the start resets it to 1.
        /// </summary>
        private void ScrollHandler(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.EndScroll)
            {
                SetTimeIndex(m_scroll.Value);
            }
            else if (e.Type == ScrollEventType.First)
                m_scroll.LargeChange = 1;
            else if (e.Type == ScrollEventType.Last)
                m_scroll.LargeChange = m_scroll.Maximum > 100 ? 10 : 1;
        }

        private void btnFirst_Click(object sender, EventArgs e)
        {
            GoFirst();
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            GoLast();
        }

        private void ShowPlayGlyph()
        {
            m_animating = false;
            Icons.Bind(this, (btnPlay, "play"));
            btnPlay.Text = "Animate";
        }

        private void ShowPauseGlyph()
        {
            m_animating = true;
            Icons.Bind(this, (btnPlay, "pause"));
            btnPlay.Text = "Pause";
        }

        /// <summary>
        /// Runs the whole animation inside this click handler. A second click arrives through
        /// DoEvents, finds m_animating set, and clears m_play, which breaks the outer loop. The
        /// loop starts at the current index if it is within the scroll range, and steps by
        /// SnapshotSkip. For example, start 2, skip 3 and maximum 10 show frames 2, 5 and 8. Flags,
        /// the glyph and the Stop button are reset once the loop ends.
        /// </summary>
        private void btnPlay_Click(object sender, EventArgs e)
        {
            m_stop = false;
            m_play = true;

            if (!m_animating)
            {
                btnStop.Visible = true;
                // Switch to pause icon
                ShowPauseGlyph();
                int iSteps = 0;
                Utilities.isEscape = false;
                Utilities.isAnimating = true;
                int start = m_times != null && m_times.Index >= 0 && m_times.Index <= m_scroll.Maximum ? m_times.Index : m_scroll.Value;
                if (m_scroll.Value != start) m_scroll.Value = start;
                for (int i = start; i <= m_scroll.Maximum; i += TimeArray.SnapshotSkip)
                {
                    m_scroll.Value = i;
                    SetTimeIndex(i);
                    // Letting the frame paint before the hold means the pause is measured from a
                    // drawn frame.
                    Application.DoEvents();
                    iSteps++;
                    if (m_stop || !m_play||Utilities.isEscape) break;
                    HoldFrame();
                    Application.DoEvents();
                    if (m_stop || !m_play || Utilities.isEscape) break;
                }
                Console.WriteLine("Animated " + iSteps.ToString() + " Frames");
                this.m_play = false;
                this.m_stop = false;
                Utilities.isEscape = false;
                Utilities.isAnimating = false;
                // Restore play icon
                ShowPlayGlyph();
                btnStop.Visible = false;
            }
            else
            {
                // was animating toolstrip button while GLUE said play
                // stop and reset
                ShowPlayGlyph();
                m_play = false;
            }
        }

        /// <summary>
        /// Updates the buttons for a play or stop state set from outside. With true, it only
        /// changes the visuals and does not start the frame loop. With false, it sets the same
        /// flags as Stop.
        /// </summary>
        public void PlayOrStop(bool isPlay)
        {
            if (isPlay)
            {
                btnStop.Visible = true;
                // Switch to pause icon immediately so the restored button state is visible
                ShowPauseGlyph();
            }
            else
            {
                // Force stop — the per-frame check at the top of HoldFrame
                // / btnPlay_Click will see m_stop=true and bail on the next
                // Application.DoEvents tick.
                m_stop = true;
                m_play = false;
                Utilities.isEscape = true;
                btnStop.Visible = false;
                // Restore play icon immediately so the user can tell the click registered.
                btnPlay.Tag = 0;
                ShowPlayGlyph();
            }
        }

        /// <summary>
        /// Only sets the flags. The running btnPlay_Click loop sees them after its next DoEvents
        /// and restores the buttons itself.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            m_stop = true;
            m_play = false;
            Utilities.isEscape = true;
        }

        /// <summary>
        /// After reloading, the previous scroll position is kept if it is still within the new
        /// range.
        /// </summary>
        private void btnReload_Click(object sender, EventArgs e)
        {
            int index = m_scroll.Value;
            m_times.Reload();
            if (m_times != null && m_times.Length > 0)
            {
                m_scroll.Minimum = 0;
                m_scroll.Maximum = m_times.Length - 1;
                SetTimeIndex(index);
                if (index <= m_scroll.Maximum)
                    m_scroll.Value = index;
            }
        }

        /// <summary>
        /// The second argument is true when the global check box is hidden. After OK, the time text
        /// is rebuilt. TimeSelelectedLayer is raised only when the check box is hidden and IsTimeWS
        /// changed in the dialog. OnOption is raised on every OK.
        /// </summary>
        private void btnOptions_Click(object sender, EventArgs e)
        {
            bool orwis = TimeArray.IsTimeWS;
            frmTimeOptions fTimeOptions = new frmTimeOptions(TimeArray,!m_global.Visible);
            fTimeOptions.StartPosition = FormStartPosition.CenterScreen;
            if (fTimeOptions.ShowDialog() == DialogResult.OK)
            {
                txtTime.Text = this.ToString();
                UpdatetxtTimeSize();
                if (!m_global.Visible && orwis != TimeArray.IsTimeWS && this.TimeSelelectedLayer != null)
                    this.TimeSelelectedLayer(null, null);
                if (OnOption != null)
                    this.OnOption(null, null);
            }
        }
        /// <summary>
        /// Copies format settings and times into the current array without resetting the scroll
        /// range or index.
        /// </summary>
        public void UpdateTimeArray(TimeArray timeArray)
        {
            this.m_times.IsJulian = timeArray.IsJulian;
            this.m_times.Format = timeArray.Format;
            this.m_times.Precision = timeArray.Precision;
            this.m_times.Times = timeArray.Times;
            this.txtTime.Text = this.ToString();
            UpdatetxtTimeSize();
        }
        public override string ToString()
        {
            return m_times.ToString();
        }

        public string GetTimeString(int timeIdx)
        {
            return m_times.GetTimeString(timeIdx);
        }
        /// <summary>
        /// Sizes the scroll bar to 35% of the strip. For example, a 600 px strip gives 210 px.
        /// </summary>
        public void UpdateSize()
        {
            this.m_scroll.Width = (int)(this.Width * 0.35);
        }

        #region Component Designer generated code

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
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
            this.btnFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new System.Drawing.Size(23, 25);
            this.btnFirst.Text = "First";
            // 
            // btnLast
            // 
            this.btnLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLast.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new System.Drawing.Size(23, 25);
            this.btnLast.Text = "Last";
            // 
            // btnPlay
            // 
            this.btnPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPlay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(23, 25);
            this.btnPlay.Text = "Animate";
            // 
            // btnStop
            // 
            this.btnStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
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
            this.btnReload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnReload.Name = "btnReload";
            this.btnReload.Size = new System.Drawing.Size(23, 25);
            this.btnReload.Text = "Re-load model outputs";
            // 
            // btnOptions
            // 
            this.btnOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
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
    #endregion
}
