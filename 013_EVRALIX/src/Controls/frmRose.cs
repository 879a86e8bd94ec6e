/*
 * Windows Forms window that bins timed magnitude and direction samples into a wind, wave or
 * velocity rose and paints it. BindData stores the sample arrays and the time window.
 * CalculateStats then finds the value range, and ProcessData builds class breaks from that range.
 * ProcessData next runs InitData, AddData (which calls Add for each sample) and FinalizeData, in
 * that order, to fill m_pct with percentages per class and direction sector; the percentages are
 * stacked into cumulative radii. Draw lays the chart out and paints it onto the panel, an exported
 * bitmap or metafile, or a bitmap from GetRose. Settings go to and come from a sectioned key=value
 * .rose file, and the form size is kept through CommonLib settings.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Controls
{
    /// <summary>
    /// Summary description for frmRose.
    /// </summary>
    public partial class frmRose : Form, IRoseChart
    {
        #region Protected variables

        /// <summary>
        /// Selects the break scale, parameter name and units in CalculateBeaks, and is persisted as
        /// DataType.
        /// </summary>
        protected RoseType m_type = RoseType.Wind;
        /// <summary>
        /// The enum's integer value is used as the number of direction sectors by InitData, Add,
        /// FinalizeData and Draw.
        /// </summary>
        protected RoseDirection m_dir = RoseDirection.Sixteen;
        /// <summary>
        /// CalculateBeaks sets this to 1, 2 or 0 according to the rose type, and it is persisted as
        /// BreakType; no other code here reads it.
        /// </summary>
        protected int m_breaktype = 1;
        /// <summary>
        /// Draw picks one of these label sets by m_dir and falls back to the eight-point set for
        /// any value other than Four or Sixteen.
        /// </summary>
        protected string[] m_directions4 = { "North", "East", "South", "West" };
        protected string[] m_directions8 = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
        protected string[] m_directions16 = { "N", "NNE", "NE", "ENE", "E", "ESE", "SE", "SSE", "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW" };
        /// <summary>
        /// Degrees removed from each wedge's sweep in Draw, half on each side, so that neighbouring
        /// sectors are drawn apart.
        /// </summary>
        protected float m_gap = 10.0f;
        /// <summary>
        /// Percentage threshold used by FinalizeData when RemoveSmallPercen is set: a top class
        /// whose total over all sectors is at or below this is merged into the class beneath it.
        /// </summary>
        protected float m_small = 2.0f;
        /// <summary>
        /// Pixel margin kept around the chart, legend, info box and titles in Draw.
        /// </summary>
        protected float m_margin = 15.0f;
        /// <summary>
        /// Radius in pixels of the central calm circle; percentage rings and wedge lengths are
        /// measured outward from it.
        /// </summary>
        protected float m_calm_radius = 40.0f;
        protected Pen m_pen = new Pen( Color.Black, 1.0f );

        /// <summary>
        /// m_values, m_angles and m_times are parallel: index i in each describes one sample, and
        /// AddData reads the value/angle pair according to m_dirInpOpt.
        /// </summary>
        protected float[] m_values;
        protected float[] m_angles;
        protected List<Break> m_breaks;
        /// <summary>
        /// Sample times as fractional days after m_baseDate; AddData and CalculateStats keep only
        /// samples inside the window given by m_startTime and m_endTime.
        /// </summary>
        protected double[] m_times;
        protected DateTime m_baseDate;
        protected DateTime m_startTime;
        protected DateTime m_endTime;

        /// <summary>
        /// Number of samples that passed the time-window and NaN filters in the last AddData; shown
        /// in the info box.
        /// </summary>
        protected int m_records = 0;
        /// <summary>
        /// Number of classes in use. It is set from the break list, but FinalizeData can lower it,
        /// and Draw and the legend follow this count rather than m_breaks.Count.
        /// </summary>
        protected int m_count = 0;
        /// <summary>
        /// Value range from CalculateStats (or a loaded file); CalculateBeaks passes it to the
        /// break scale builders.
        /// </summary>
        protected float m_maxVal;
        protected float m_minVal;
        /// <summary>
        /// Weight of samples below the first break. It is a raw sum until FinalizeData turns it
        /// into a percentage of m_total.
        /// </summary>
        protected float m_calm = 0;
        protected float m_total = 0;

        /// <summary>
        /// Weights indexed [class, sector]. After FinalizeData each cell holds the cumulative
        /// percentage, calm share included, that sets the outer radius of that class's wedge.
        /// </summary>
        protected float[,] m_pct;
        /// <summary>
        /// Degrees per sector, e.g. 360 / 16 = 22.5; sector i is centred on i * m_delta.
        /// </summary>
        protected float m_delta = 0;
        /// <summary>
        /// Ring interval in percent (5 or 10); m_pctcnt is the number of rings needed to reach the
        /// largest cumulative percentage.
        /// </summary>
        protected float m_inc = 0;

        protected ColorRamp m_colors;
        protected int m_pctcnt = 0;
        protected string m_param;
        protected string m_units;
        /// <summary>
        /// Input code 0 means magnitude with a coming-from direction, 1 magnitude with a going-to
        /// direction, 2 U/V components; output code 0 means coming from, 1 going to, as AddData
        /// applies them.
        /// </summary>
        protected int m_dirOutOpt = 1;
        protected int m_dirInpOpt = 1;
        /// <summary>
        /// Compass bearing in degrees (clockwise from north) along which the percentage ring labels
        /// are placed.
        /// </summary>
        protected float m_label_angle = 225;

        /// <summary>
        /// Layout results recomputed by every Draw call: chart centre, rose radius outside the calm
        /// circle, legend swatch size and spacing.
        /// </summary>
        protected float m_xc = 0;
        protected float m_yc = 0;
        protected float m_radius = 0;
        protected float m_dx = 0;
        protected float m_dy = 0;
        protected float m_dh = 4;
        protected float m_dv = 2;

        protected TextLabel m_MainTitle = new TextLabel();
        protected TextLabel m_SubTitle = new TextLabel();

        /// <summary>
        /// Set by ProcessData; Paint and Draw draw nothing until the data has been binned at least
        /// once.
        /// </summary>
        protected bool m_ready = false;
        protected bool m_show_info = true;
        protected bool m_show_legend = true;
        protected bool m_show_directionlabels = true;
        /// <summary>
        /// When set, FinalizeData folds sparse top classes downward; see m_small.
        /// </summary>
        protected bool m_RemoveSmallPercen;

        public System.Drawing.Font FontCalm { get; set; } = new System.Drawing.Font(StringConstants.FontName, 9 );
        public System.Drawing.Font FontDirection { get; set; } = new System.Drawing.Font(StringConstants.FontName, 9 );
        public System.Drawing.Font FontLegend { get; set; } = new System.Drawing.Font(StringConstants.FontName, 10, System.Drawing.FontStyle.Bold );
        public System.Drawing.Font FontRange { get; set; } = new System.Drawing.Font(StringConstants.FontName, 9 );
        public System.Drawing.Font FontSector { get; set; } = new System.Drawing.Font(StringConstants.FontName, 10, System.Drawing.FontStyle.Bold );

        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem mnuSettings;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem mnuBitmap;
        private ToolStripMenuItem mnuMetafile;
        private ToolStrip toolStrip1;
        private StatusStrip statusStrip1;
        private Panel pnlRosePlot;
        private ToolStripButton btnLoad;
        private ToolStripButton btnSave;
        private ToolStripButton btnSettings;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnSaveBmp;
        private ToolStripButton btnSaveEmf;

        #endregion

        #region Properties
        public TextLabel MainTitle
        {
            get { return m_MainTitle; }
            set { m_MainTitle = value; }
        }

        public TextLabel SubTitle
        {
            get { return m_SubTitle; }
            set { m_SubTitle = value; }
        }

        public bool ShowDirectionLabels
        {
            get { return m_show_directionlabels; }
            set { m_show_directionlabels = value; }
        }

        public string Parameter
        {
            get { return m_param; }
            set { m_param = value; }
        }

        public string Units
        {
            get { return m_units; }
            set { m_units = value; }
        }

        public RoseType Type
        {
            get { return m_type; }
            set
            {
                // Setting the type rebuilds breaks, parameter name, units and colours from the
                // bound data and rebins it at once.
                m_type = value;
                ProcessData(true);
            }
        }

        public RoseDirection Direction
        {
            get { return m_dir; }
            set { m_dir = value; }
        }

        public float Gap
        {
            get { return m_gap; }
            set { m_gap = value; }
        }

        public DateTime StartTime
        {
            get { return m_startTime; }
            set { m_startTime = value; }
        }

        public DateTime EndTime
        {
            get { return m_endTime; }
            set { m_endTime = value; }
        }

        public List<Break> Breaks
        {
            get { return m_breaks; }
            set
            {
                // m_count follows the new list here, so the next ProcessData(false) sizes m_pct to
                // match it.
                m_breaks = value;
                m_count = m_breaks.Count;
            }
        }

        public int BreakType
        {
            get { return m_breaktype; }
            set { m_breaktype = value; }
        }

        public ColorRamp ColorRamp
        {
            get { return m_colors; }
            set { m_colors = value; }
        }

        public Pen LineStyle
        {
            get { return m_pen; }
            set { m_pen = value; }
        }

        public float MinVal
        {
            get { return m_minVal; }
            set { m_minVal = value; }
        }

        public float MaxVal
        {
            get { return m_maxVal; }
            set { m_maxVal = value; }
        }

        public float CalmRadius
        {
            get { return m_calm_radius; }
            set { m_calm_radius = value; }
        }

        public float LabelDirection
        {
            get { return m_label_angle; }
            set { m_label_angle = value; }
        }

        public int DirOpt
        {
            get { return m_dirOutOpt; }
            set { m_dirOutOpt = value; }
        }

        public bool ShowInfo
        {
            get { return m_show_info; }
            set { m_show_info = value; }
        }

        public bool ShowLegend
        {
            get { return m_show_legend; }
            set { m_show_legend = value; }
        }

        public bool RemoveSmallPercen
        {
            get { return m_RemoveSmallPercen; }
            set { m_RemoveSmallPercen = value; }
        }

        #endregion

        #region Constructor
        public frmRose()
        {
            // AddControls runs on Load rather than here, so the toolbar scaling and saved size are
            // applied once the form is being shown.
            InitializeComponent();
            this.Load += new EventHandler(frm_Load);
        }
        public void AddControls()
        {
            try
            {
                using ( Graphics g = CreateGraphics() )
                {
                    // Toolbar icon size is twice the form font height less the toolbar's vertical
                    // margin, so icons grow with the font; e.g. a 15 px font and 0 margin give 30
                    // px icons.
                    int size = FontHeight * 2 - toolStrip1.Margin.Vertical;

                    toolStrip1.ImageScalingSize = new Size( size, size );
                    toolStrip1.Height = size + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                    toolStrip1.AutoSize = true;
                }

                // Restores the last saved form size, using the current size when nothing usable
                // was saved.
                GetSettings( Width, Height );
            }
            catch(Exception ex) 
            {
                // Failures in this setup are reported through Sentry and do not stop the form from
                // opening.
                Sentry.SentrySdk.CaptureException( ex );
            }
        }
        private void frm_Load(object sender, EventArgs e)
        {
            AddControls();
        }

        public frmRose( int roseWid, int roseHei, bool show_maintitle, bool show_subtitle, bool show_info, bool show_legend, bool show_directionlabels   ) : this( )
        {
            // This constructor sizes the plot panel and sets which chart parts Draw renders before
            // the form is shown.
            pnlRosePlot.Width = roseWid;
            pnlRosePlot.Height = roseHei;
            m_MainTitle.Visible = show_maintitle;
            m_SubTitle.Visible = show_subtitle;
            m_show_info = show_info;
            m_show_legend = show_legend;
            m_show_directionlabels = show_directionlabels;
        }

        private void frmRose_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+W opens the dialog that sets the plot area size in inches.
            if ( e.KeyCode == Keys.W && e.Control )
            {
                SetWindow();
            }
        }

        public void SetWindow()
        {
            using ( Graphics g = CreateGraphics() )
            {
                // screen dpi
                float xdpi = g.DpiX;
                float ydpi = g.DpiY;

                // current window size
                SizeF clientSize = pnlRosePlot.ClientSize;
                // The difference between form size and panel client size is kept so that the new
                // form size makes the panel client area, not the whole window, match the entered
                // inches.
                float xdiff = Width - clientSize.Width;
                float ydiff = Height - clientSize.Height;
                // Pixels become inches through the screen DPI, e.g. 480 px at 96 dpi shows as
                // 5.00.
                float width = ( clientSize.Width ) / xdpi;
                float height = ( clientSize.Height ) / ydpi;

                // target runtsize
                string msg = "Enter new window size "
                            + " (width, height) in inches:\n";
                InputBoxResult result = InputBox.Show( msg, "Set Window Size",
                            String.Format( "{0:F2}, {1:F2}", width, height ) );

                if ( result.ReturnCode == DialogResult.OK )
                {
                    // write new runtime values
                    string[] sizes = result.Text.Split( new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries );
                    // Only an entry with exactly two numbers is applied; a part that fails
                    // TryParse becomes 0, which leaves only the border difference for that side.
                    if ( sizes.Length == 2 )
                    {
                        Single.TryParse( sizes[0], out width );
                        Single.TryParse( sizes[1], out height );

                        width *= xdpi;
                        height *= ydpi;

                        Size = new Size( Convert.ToInt32( width + xdiff ), Convert.ToInt32( height + ydiff ) );
                    }
                }
                // Brings the form back to the front after the input box closes.
                Activate();
            }
        }

        public void BindData( string title, double[] times, DateTime baseDate, float[] values, float[] angles, int dirOpt, RoseType type )
        {
            // The type is stored directly rather than through the Type property, so the data is
            // binned only once, at the end of this method.
            m_type = type;

            m_times = times;
            m_values = values;
            m_angles = angles;
            m_baseDate = baseDate;
            m_dirInpOpt = dirOpt;

            // The window defaults to the first and last sample times; later changes to StartTime
            // or EndTime take effect on the next ProcessData.
            if ( m_times != null && m_times.Length > 0 )
            {
                m_startTime = baseDate.AddDays( m_times[0] );
                m_endTime = baseDate.AddDays( m_times[m_times.Length - 1] );
            }

            m_MainTitle.Style.Font = new System.Drawing.Font( StringConstants.FontName, 12f );
            m_MainTitle.Text = title;

            m_SubTitle.Style.Font = new System.Drawing.Font( StringConstants.FontName, 10f );
            m_SubTitle.Text = String.Format( "From {0:yyyy-MM-dd} to {1:yyyy-MM-dd}", m_startTime, m_endTime );

            // Stats must run before ProcessData(true), because the break scales are built from the
            // min and max it finds.
            CalculateStats();
            ProcessData( true );
        }

        public void ProcessData( bool bInit )
        {
            // bInit true rebuilds breaks from the data range; false keeps the current breaks
            // (settings dialog edits or a loaded file) and only rebins.
            if ( bInit )
            {
                CalculateBeaks();
            }

            // Order matters: InitData sizes m_pct from m_count and m_dir, Add fills it, and
            // FinalizeData converts counts to cumulative percentages.
            InitData();
            AddData();
            FinalizeData();

            m_ready = true;
        }

        public void CalculateStats()
        {
            double start = m_startTime.Subtract( m_baseDate ).TotalDays;
            double end = m_endTime.Subtract( m_baseDate ).TotalDays;

            m_maxVal = float.MinValue;
            m_minVal = float.MaxValue;

            // Only samples inside the time window count. If none do, the extremes stay at
            // float.MaxValue and float.MinValue.
            for ( int i = 0; i < m_values.Length; i++ )
            {
                if ( m_times[i] >= start && m_times[i] <= end )
                {
                    if ( m_minVal > m_values[i] )
                    {
                        m_minVal = m_values[i];
                    }

                    if ( m_maxVal < m_values[i] )
                    {
                        m_maxVal = m_values[i];
                    }
                }
            }
        }

        public void CalculateBeaks()
        {
            // Initialize breaks based on type
            m_count = 0;
            switch ( m_type )
            {
                case RoseType.Velocity:
                    m_param = "Velocity";
                    m_units = "m/s";
                    m_breaktype = 1;
                    // Each scale builder gets the data range; the list it returns defines the
                    // class lower bounds, and the first value is the calm threshold used by Add.
                    m_breaks = Break.RegularScale( m_minVal, m_maxVal, 0 );
                    m_count = m_breaks.Count;
                    break;

                case RoseType.Wind:
                    m_param = "Wind Speed";
                    m_units = "m/s";
                    m_breaktype = 1;
                    m_breaks = Break.BeaufortScale( m_minVal, m_maxVal, 0 );
                    m_count = m_breaks.Count;
                    break;

                case RoseType.Wave:
                    m_param = "Wave Height";
                    m_units = "m";
                    m_breaktype = 2;
                    m_breaks = Break.DouglasScale( m_minVal, m_maxVal, 0 );
                    m_count = m_breaks.Count;
                    break;

                default:
                    m_breaktype = 0;
                    m_breaks = Break.RegularScale( m_minVal, m_maxVal, 0 );
                    m_count = m_breaks.Count;
                    break;
            }

            // Set colors based on number of breaks
            m_colors = new ColorRamp();
            // The ramp position spreads evenly from 0 to 1 across the breaks, e.g. 5 breaks get 0,
            // 0.25, 0.5, 0.75, 1; a single break gets 0.
            float factor = 0.5f;
            if ( m_count > 1 )
            {
                factor = 1.0f / ( m_count - 1 );
            }
            for ( int i = 0; i < m_count; i++ )
            {
                m_breaks[i].Color = m_colors.Interpolate( i * factor, false );
            }
        }

        public void AddData()
        {
            // from radians to degrees
            const double RADTODEG = 180.0 / Math.PI;

            float x, y;
            float value = 0.0f;
            float angle = 0.0f;

            double start = m_startTime.Subtract( m_baseDate ).TotalDays;
            double end = m_endTime.Subtract( m_baseDate ).TotalDays;

            // Add to rose  ( converts from compass radians to degrees )
            m_records = 0;
            // Samples outside the window, or with a NaN value or angle, are skipped and not
            // counted in m_records.
            for ( int i = 0; i < m_values.Length; i++ )
            {
                if ( m_times[i] >= start && m_times[i] <= end )
                {
                    if ( !( float.IsNaN( m_values[i] ) || float.IsNaN( m_angles[i] ) ) )
                    {

                        x = m_values[i];
                        y = m_angles[i];

                        switch ( m_dirInpOpt )
                        {
                            case 0:     // magnitude, direction, coming from
                                value = x;
                                angle = y;

                                if ( m_dirOutOpt == 1 )     // going to
                                {
                                    // Turning a coming-from bearing into going-to adds 180; Add
                                    // later wraps results over 360, e.g. 270 + 180 = 450 becomes
                                    // 90.
                                    angle = 180 + angle;
                                }
                                break;

                            case 1:     // magnitude, direction, going to
                                value = x;
                                angle = y;

                                if ( m_dirOutOpt == 0 )     // coming from
                                {
                                    angle = 180 + angle;
                                }
                                break;

                            case 2:     // U, V components
                                // U/V input: the magnitude is the vector length, and Atan2 gives
                                // the mathematical angle counter-clockwise from east.
                                value = (float)Math.Sqrt( x * x + y * y );
                                angle = (float)( RADTODEG * Math.Atan2( y, x ) );
                                if ( m_dirOutOpt == 1 )     // going to
                                {
                                    // 90 minus the mathematical angle gives a compass bearing
                                    // clockwise from north; e.g. u = 0, v = 1 gives 90° and so
                                    // bearing 0 (north) going to.
                                    angle = 90 - angle;
                                }
                                else
                                {
                                    // 270 minus the angle is the going-to bearing plus 180, so the
                                    // same u = 0, v = 1 sample becomes 180 (coming from south).
                                    angle = 270 - angle;         // coming from 
                                }
                                break;
                        }

                        // Every sample carries weight 1, so the final percentages are shares of
                        // the sample count.
                        Add( value, angle, 1.0f );
                        m_records++;
                    }
                }
            }
        }

        public void InitData()
        {
            int count = (int) m_dir;
            m_delta = 360f / count;
            // The grid is allocated fresh on each pass with m_count classes by sector count, so it
            // follows changes to breaks or directions.
            m_pct = new float[m_count, count];
            Array.Clear( m_pct, 0, m_count * count );

            m_calm = 0.0f;
            m_total = 0.0f;
        }

        public void Add( float value, float angle, float pct )
        {
            int iValue = 0;
            int iDir = 0;
            int dirCount = (int) m_dir;

            // Wraps the angle into [0, 360) by whole turns, e.g. -30 becomes 330 and 725 becomes
            // 5.
            for ( ; angle < 0; angle += 360 )
            {
            }

            for ( ; angle >= 360; angle -= 360 )
            {
            }

            // Values below the first break go to calm and still count towards the total, so calm
            // is a share of all used records.
            if ( m_breaks.Count > 0 && value < m_breaks[0].Value )
            {
                m_calm += pct;
                m_total += pct;
                return;
            }

            // Class i holds values from its break up to but excluding the next break; the last
            // class is open-ended. E.g. with breaks 0.5, 2, 4, the value 3 goes to class 1.
            for ( int i = 0; i < m_count; i++ )
            {
                if ( ( i == m_count - 1 && value >= m_breaks[i].Value ) ||
                     ( i < m_count - 1 && value >= m_breaks[i].Value && value < m_breaks[i + 1].Value ) )
                {
                    iValue = i;
                    break;
                }
            }

            // Sector i spans [(i - 0.5) * delta, (i + 0.5) * delta). Angles just below 360, e.g.
            // 350 with delta 22.5, match no sector and stay in sector 0, the north wedge that
            // spans the wrap.
            for ( int i = 0; i < dirCount; i++ )
            {
                if ( angle >= ( i - 0.5f ) * m_delta &&
                    angle < ( i + 0.5f ) * m_delta )
                {
                    iDir = i;
                    break;
                }
            }

            // Keeps the write inside m_pct when its dimensions do not match the current class or
            // sector counts.
            if ( iValue < m_pct.GetLength( 0 ) && iDir < m_pct.GetLength( 1 ) )
            {
                m_pct[iValue, iDir] += pct;
            }

            m_total += pct;
        }

        public void FinalizeData()
        {
            // With no classes there is nothing to scale, and m_pct, m_calm and the ring counts
            // keep their raw values.
            if ( m_count < 1 ) return;

            float dirCount = (float) m_dir;

            #region Calculate percentages

            // One multiplier turns all weights into percentages, e.g. 400 samples give 0.25 per
            // sample.
            float total = 100.0f / m_total;
            m_calm *= total;

            for ( int i = 0; i < m_count; i++ )
            {
                for ( int j = 0; j < dirCount; j++ )
                {
                    m_pct[i, j] *= total;
                }
            }
            #endregion

            #region Remove small percentages
            // Repeats from the top class down. E.g. with m_small 2, if the top class totals 1.5%
            // over all sectors, its cells are added to the class below and m_count drops by one.
            while ( m_RemoveSmallPercen )
            {
                float sum = 0.0f;
                for ( int i = 0; i < dirCount; i++ )
                {
                    sum += m_pct[m_count - 1, i];
                }
                if ( sum > m_small ) break;

                m_count--;
                for ( int i = 0; i < dirCount; i++ )
                {
                    m_pct[m_count - 1, i] += m_pct[m_count, i];
                }
            }
            #endregion

            #region Reset 0 percentages
            float[] first = new float[(int) dirCount];
            // The calm percentage is spread evenly as a base under every sector, e.g. 8% calm over
            // 16 sectors adds 0.5 to each.
            float calm = ( m_calm > 0 ) ? ( m_calm / dirCount ) : 0.0f;
            float highest = 0;

            for ( int i = 0; i < dirCount; ++i )
            {
                first[i] = calm;
                // Converts to running totals: with base 0.5 and class shares 2 and 3, cells become
                // 2.5 and 5.5. Each cell is then the outer radius of that class's wedge, and the
                // last is the sector's full length.
                for ( int j = 0; j < m_count; j++ )
                {
                    first[i] += m_pct[j, i];
                    m_pct[j, i] = first[i];
                }


                if ( highest < first[i] )
                {
                    highest = first[i];
                }
            }

            // Rings step by 5% below a 50% peak and by 10% otherwise. The count is the smallest
            // that reaches the peak, e.g. a peak of 23 gives 5 rings (up to 25%).
            m_inc = ( highest < 50 ) ? 5 : 10;
            m_pctcnt = 0;
            while ( m_pctcnt * m_inc < highest )
            {
                ++m_pctcnt;
            }

            #endregion
        }
        #endregion

        #region Events
        private void mnuSettings_Click( object sender, EventArgs e )
        {
            // The dialog receives this form so it can edit the chart's properties; on OK the data
            // is rebinned with the edited breaks kept, and the panel repainted.
            frmRoseSettings frm = new frmRoseSettings( this );
            Common.Utilities.SetControlCenter( this, frm );

            if ( ( frm.ShowDialog( this ) == DialogResult.OK ) )
            {
                ProcessData( false );
                pnlRosePlot.Invalidate();
            }
        }

        private void mnuBitmap_Click( object sender, EventArgs e )
        {
            // Exports go into an "#analysis" subfolder of the model folder, created first;
            // ImageLib calls Draw back to render the image.
            string path = Path.Combine( FolderSettings.ModelFolder, "#analysis\\" );
            CommonLib.CreateDirectory( path );
            ImageLib.ExportBitMap( pnlRosePlot, path, new DrawFunction( Draw ) );
        }

        public Bitmap GetRose()
        {
            // Renders the chart off-screen at the panel's current client size; the caller receives
            // the new Bitmap and is responsible for it.
            int width = pnlRosePlot.ClientSize.Width;
            int height = pnlRosePlot.ClientSize.Height;
            Rectangle rect = new Rectangle( 0, 0, width, height );

            Bitmap bm = new Bitmap( width, height );
            Graphics gr = Graphics.FromImage( bm );

            Draw( gr, rect );
            return bm;
        }

        private void mnuMetafile_Click( object sender, EventArgs e )
        {
            string path = Path.Combine( FolderSettings.ModelFolder, "#analysis\\" );
            CommonLib.CreateDirectory( path );
            ImageLib.ExportEMF( pnlRosePlot, path, new DrawFunction( Draw ) );
        }

        private void pnlRosePlot_Resize( object sender, EventArgs e )
        {
            // Repainting on resize keeps the layout, which Draw computes from the panel size, in
            // step with the window.
            pnlRosePlot.Invalidate();
        }

        private void btnSave_Click( object sender, EventArgs e )
        {
            try
            {
                SaveFileDialog dlgSave = new SaveFileDialog();
                dlgSave.InitialDirectory = FolderSettings.GetWorkingFolder( "" );
                dlgSave.Filter = "Rose settings|*.rose|All files|*.*";


                if ( dlgSave.ShowDialog() == DialogResult.OK )
                {
                    // The chosen folder becomes the working folder for later open and save
                    // dialogs.
                    FolderSettings.SetWorkingFolder( Path.GetDirectoryName( dlgSave.FileName ) );

                    WriteIniFile( dlgSave.FileName );
                }
            }
            catch ( Exception ex )
            {
                // Errors are shown in a message box instead of propagating out of the click
                // handler.
                DialogService.Show( ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        private void GetSettings( int width, int height )
        {
            int iValue;
            string sValue = CommonLib.GetSetting( "Rose.Width", "" );

            // A saved value that is missing, unparsable or zero falls back to the size passed in.
            Width = ( int.TryParse( sValue, out iValue ) && iValue != 0 ) ? iValue : width;

            sValue = CommonLib.GetSetting( "Rose.Height", "" );
            Height = ( int.TryParse( sValue, out iValue ) && iValue != 0 ) ? iValue : height;

        }

        /// <summary>
        /// Called when the form closes; stores the whole form size that GetSettings restores on the
        /// next load.
        /// </summary>
        private void SaveSettings()
        {
            // Form geometry
            CommonLib.SaveSetting( "Rose.Width", Width.ToString() );
            CommonLib.SaveSetting( "Rose.Height", Height.ToString() );


        }
        private void btnLoad_Click( object sender, EventArgs e )
        {
            try
            {
                OpenFileDialog dlgOpen = new OpenFileDialog();
                dlgOpen.Filter = "Rose settings|*.rose|All files|*.*";
                dlgOpen.InitialDirectory = FolderSettings.GetWorkingFolder( "" );

                if ( dlgOpen.ShowDialog() == DialogResult.OK )
                {
                    // ReadIniFile only restores fields, so the data is rebinned with the loaded
                    // breaks and repainted afterwards.
                    ReadIniFile( dlgOpen.FileName );
                    ProcessData( false );
                    pnlRosePlot.Invalidate();
                }
            }
            catch ( Exception ex )
            {
                DialogService.Show( ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        private void pnlRosePlot_Paint( object sender, PaintEventArgs e )
        {
            // Skips painting until ProcessData has run, since m_pct and the breaks do not exist
            // before then.
            if ( !m_ready ) return;
            Draw( e.Graphics, pnlRosePlot.ClientRectangle );
        }
        #endregion

        #region Other methods
        public void Draw( Graphics g, Rectangle rect )
        {
            // At least two classes are needed; the percentage and colour arithmetic below divides
            // by count - 1.
            if ( !m_ready || m_count < 2 ) return;

            // draw white background
            string[] directions = m_directions8;

            if ( m_dir == RoseDirection.Four )
            {
                directions = m_directions4;
            }
            else if ( m_dir == RoseDirection.Sixteen )
            {
                directions = m_directions16;
            }

            g.Clear( Color.White );

            int count = m_count;
            int dirCount = (int) m_dir;
            float maxheight = 0;
            float maxlabel = 0;
            string[] labels = new string[count];

            #region Calculate maximum label height
            // Only the first count - 1 break labels are measured; the last label comes from the
            // break's ToString.
            for ( int i = 0; i < count - 1; i++ )
            {
                labels[i] = m_breaks[i].Label;
                SizeF sizef = g.MeasureString( labels[i], FontRange );
                if ( maxlabel < sizef.Width )
                {
                    maxlabel = sizef.Width;
                }

                if ( maxheight < sizef.Height )
                {
                    maxheight = sizef.Height;
                }
            }
            labels[count - 1] = m_breaks[count - 1].ToString();





            // The legend title is measured as well, so the legend column is at least as wide as
            // it.
            string sTitle = string.Format( "{0} ({1})", Parameter, m_units );
            SizeF sizeTitle = g.MeasureString( sTitle, FontLegend );

            if ( maxlabel < sizeTitle.Width )
            {
                maxlabel = sizeTitle.Width;
            }
            #endregion

            #region Calculate legend space
            m_dh = 4.0f;                                // horizontal spacing
            m_dv = 2.0f;                                // vertical spacing
            m_dy = maxheight + 0;              // legend height
            m_dx = 2 * m_dy;                               // legend width
            maxheight = ( m_dy + m_dv ) * count;           // total height

            maxheight += sizeTitle.Height + m_dv;          // total height
            // The legend box is anchored to the bottom-right corner, inset by the margin, and
            // sized to its widest label and its stacked rows plus title.
            RectangleF legend = new RectangleF( rect.Right - m_margin - maxlabel,
                                                rect.Bottom - m_margin - maxheight,
                                                maxlabel, maxheight );
            #endregion

            #region Information box
            TextLabel textInfo = new TextLabel();
            textInfo.Style.Font = FontDirection;
            textInfo.Style.VAlign = VerticalAlignment.Bottom;
            textInfo.Style.HAlign = HorizontalAlignment.Left;
            // Info text shows the record count and a direction phrase chosen by m_dirOutOpt,
            // anchored bottom-left when drawn.
            textInfo.Text = String.Format( "{0} records used.\nDirection is {1}", m_records,
                                       ( m_dirOutOpt == 1 ) ? "coming from." : "going to." );
            #endregion

            #region Titles  - assume centered
            float totalHeight = 0;
            if ( m_MainTitle.Visible )
            {
                totalHeight += m_MainTitle.Size.Height + m_dv;
            }

            if ( m_SubTitle.Visible )
            {
                totalHeight += m_SubTitle.Size.Height + m_dv;
            }
            #endregion

            // The centre is half the width left of the legend column, and vertically the middle of
            // the space under the titles, raised by the margin.
            m_xc = ( rect.Width - legend.Width ) / 2.0f;
            m_yc = totalHeight + ( rect.Height - totalHeight ) / 2.0f - m_margin;
            // The rose radius is the smaller centre distance less the calm circle and two margins;
            // e.g. centre (200, 250), calm 40 and margin 15 give 200 - 40 - 30 = 130.
            m_radius = ( m_xc < m_yc ) ? m_xc : m_yc;
            m_radius += -m_calm_radius - 2 * m_margin;

            if ( m_show_legend )
            {
                m_radius -= sizeTitle.Height;
            }


            // check information box
            if ( m_show_info )
            {

                // Distance from the centre to the info box's top-right corner; the radius is
                // capped at that distance less two margins so the rose does not run into the box.
                float dx = rect.Left + m_margin + textInfo.Size.Width - m_xc;
                float dy = rect.Bottom - m_margin - textInfo.Size.Height - m_yc;
                float size = (float) Math.Sqrt( dx * dx + dy * dy );
                if ( m_radius > size - 2 * m_margin )
                {
                    m_radius = size - 2 * m_margin;
                }
            }

            // check legend
            if ( m_show_legend )
            {
                // Same cap against the legend's top-left corner.
                float dx = legend.Left - m_xc;
                float dy = legend.Top - m_yc;
                float size = (float) Math.Sqrt( dx * dx + dy * dy );
                if ( m_radius > size - 2 * m_margin )
                {
                    m_radius = size - 2 * m_margin;
                }
            }

            // Axes reach the outer edge, rose radius plus calm radius; black lines mark
            // north-south and east-west, and silver lines the 45° diagonals (factor is √2 / 2).
            float max = m_radius + m_calm_radius;
            g.DrawLine( Pens.Black, m_xc, m_yc - max, m_xc, m_yc + max );
            g.DrawLine( Pens.Black, m_xc - max, m_yc, m_xc + max, m_yc );

            float factor = 0.5f * (float) Math.Sqrt( 2.0f );
            float delta = factor * max;
            g.DrawLine( Pens.Silver, m_xc - delta, m_yc - delta, m_xc + delta, m_yc + delta );
            g.DrawLine( Pens.Silver, m_xc - delta, m_yc + delta, m_xc + delta, m_yc - delta );

            double dth = 2 * Math.PI / directions.Length;
            const double DEG2RAD = Math.PI / 180.0;
            const double RAD2DEG = 180.0 / Math.PI;

            float cx = 0;
            float cy = 0;
            float cr;
            double th;

            for ( int iDir = 0; iDir < directions.Length; iDir++ )
            {
                SizeF size = g.MeasureString( directions[iDir], FontSector );
                cr = max + 2 * m_dh + size.Height / 2.0f;
                // Screen y grows downward, so -90° points up (north) and increasing iDir goes
                // clockwise; labels sit a little outside the axes.
                th = -Math.PI / 2.0d + iDir * dth;

                cx = m_xc + (float) ( Math.Cos( th ) * cr );
                cy = m_yc + (float) ( Math.Sin( th ) * cr );
                g.TranslateTransform( cx, cy );

                // Rotations keep text readable. With eight directions, N, E, S and W stay
                // horizontal, NE and NW turn along the circle, and SE and SW are turned the other
                // way so they are not upside down.
                if ( iDir > 2 && iDir < 6 )
                {
                    g.RotateTransform( (float) ( th * RAD2DEG - 90.0f ) );
                }
                else if ( iDir == 2 )
                {
                    g.RotateTransform( (float) ( th * RAD2DEG - 0.0f ) );
                }
                else if ( iDir == 6 )
                {
                    g.RotateTransform( (float) ( th * RAD2DEG - 180.0f ) );
                }
                else
                {
                    g.RotateTransform( (float) ( th * RAD2DEG + 90.0f ) );
                }

                if ( m_show_directionlabels )
                {
                    g.DrawString( directions[iDir], FontSector, Brushes.Black, -0.5f * size.Width, -0.5f * size.Height );
                }
                g.ResetTransform();
            }

            // get percent factor
            factor = 1.0f / ( count - 1 );
            // Pixels per percent: e.g. radius 200 with 5 rings of 5% gives 8 px per percent, so
            // ring 1 is at calm radius + 40.
            delta = m_radius / ( m_pctcnt * m_inc );

            for ( int i = 1; i <= m_pctcnt; i++ )
            {
                max = m_calm_radius + delta * i * m_inc;
                g.DrawEllipse( Pens.Silver, m_xc - max, m_yc - max, 2 * max, 2 * max );
            }

            // The label bearing is clockwise from north, so 90 is subtracted to get the screen
            // angle from east.
            th = DEG2RAD * ( m_label_angle - 90 );
            float sin_th = (float) Math.Sin( th );
            float cos_th = (float) Math.Cos( th );
            for ( int i = 1; i <= m_pctcnt; i++ )
            {
                string label = String.Format( "{0}%", i * m_inc );
                SizeF size = g.MeasureString( label, FontCalm );

                max = m_calm_radius + delta * i * m_inc;
                cx = m_xc + cos_th * max;
                cy = m_yc + sin_th * max;

                g.TranslateTransform( cx, cy );
                // Text is turned across the ring and flipped by 180 for bearings of 180 or more so
                // it stays upright; e.g. 225 gives -135 + 180 = 45.
                g.RotateTransform( 90 - m_label_angle + ( m_label_angle >= 180 ? 180 : 0 ) );
                g.DrawString( label, FontCalm, System.Drawing.Brushes.Black,
                              -0.5f * size.Width, -0.5f * size.Height );
                g.ResetTransform();
            }


            float th1;
            for ( int iDir = 0; iDir < dirCount; iDir++ )
            {
                // GDI angles start at east and go clockwise, hence -90 for north. The start is
                // offset by half the gap and the sweep shortened by the gap, e.g. 16 sectors and
                // gap 10 give -96.25 to -83.75, centred on north.
                th1 = ( iDir - 0.5f ) * m_delta - 90 + m_gap / 2.0f;

                // Classes are drawn outermost first, because the cumulative radii grow with class
                // index; each shorter inner wedge is painted over the longer one.
                for ( int iPct = count - 1; iPct >= 0; iPct-- )
                {
                    if ( m_pct[iPct, iDir] > 0.0f )
                    {
                        max = m_calm_radius + delta * m_pct[iPct, iDir];

                        if ( max > 0.0f )
                        {
                            Color c = m_breaks[iPct].Color;
                            g.FillPie( new SolidBrush( c ),
                                       m_xc - max, m_yc - max, 2 * max, 2 * max,
                                       th1, m_delta - m_gap );
                            // The outline is drawn only for a visible pen: not a custom dash
                            // style, not zero width, not transparent.
                            if ( !( ( m_pen.DashStyle == DashStyle.Custom ) ||
                                    ( m_pen.Width <= 0 ) ||
                                    ( m_pen.Color == Color.Transparent ) ) )
                            {
                                g.DrawPie( m_pen,
                                           m_xc - max, m_yc - max, 2 * max, 2 * max,
                                           th1, m_delta - m_gap );
                            }
                        }
                    }
                }
            }

            // center circle for calm
            g.FillEllipse( Brushes.White, m_xc - m_calm_radius,
                           m_yc - m_calm_radius, 2 * m_calm_radius, 2 * m_calm_radius );
            // The white calm disc covers the inner ends of all wedges, and its label shows the
            // calm percentage.
            g.DrawEllipse( Pens.Black, m_xc - m_calm_radius,
                           m_yc - m_calm_radius, 2 * m_calm_radius, 2 * m_calm_radius );

            TextLabel calm_label = new TextLabel();
            calm_label.Style.Font = FontCalm;
            calm_label.Text = string.Format( "Calm\n{0:F2}%", m_calm );
            calm_label.Draw( g, new PointF( m_xc, m_yc ) );

            if ( m_show_legend )
            {
                cx = legend.Left;
                for ( int i = 0; i < count; i++ )
                {
                    // Legend rows stack upward from the box bottom, class 0 lowest, each with its
                    // colour swatch and range label.
                    cy = legend.Bottom - ( i + 1 ) * m_dy - i * m_dv;
                    g.FillRectangle( new SolidBrush( m_breaks[i].Color ), cx, cy, m_dx, m_dy );
                    g.DrawRectangle( m_pen, cx, cy, m_dx, m_dy );
                    g.DrawString( labels[i], FontRange, Brushes.Black, cx + m_dx + m_dh, cy + 1 );
                }

                SizeF size = g.MeasureString( sTitle, FontLegend );
                cx = legend.Left + ( legend.Width - size.Width ) / 2.0f;
                cy = legend.Top;
                g.DrawString( sTitle, FontLegend, Brushes.Black, cx, cy );
            }


            #region Display titles
            totalHeight = 0;
            if ( m_MainTitle.Visible )
            {
                // Titles are centred on the rose's centre line and stacked from the top, each
                // spaced by m_dv.
                m_MainTitle.Draw( g, new PointF( m_xc, ( m_MainTitle.Size.Height / 2.0f ) + m_dv ) );
                totalHeight += m_MainTitle.Size.Height + m_dv;
            }

            if ( m_SubTitle.Visible )
            {
                m_SubTitle.Draw( g, new PointF( m_xc, totalHeight + ( m_SubTitle.Size.Height / 2.0f ) + m_dv ) );
            }
            #endregion

            // display info
            if ( m_show_info )
            {
                // The info box is anchored at the bottom-left corner inside the margin, the point
                // used above to limit the radius.
                textInfo.Draw( g, new PointF( rect.Left + m_margin, rect.Bottom - m_margin ) );
            }

        }
        #endregion

        #region  Input/Output
        private void frmRose_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e) 
        { 
            CommonLib.ShowHelp(this); 
        }

        private void frmRose_HelpRequested( object sender, HelpEventArgs hlpevent )
        {
            Control ctl = (Control) sender;
            // Both help paths open the same help, and the request is marked handled so it is not
            // passed on.
            CommonLib.ShowHelp( this );
            hlpevent.Handled = true;
        }

        public void WriteIniFile( string fileName )
        {
            try
            {
                using ( StreamWriter w = new StreamWriter( fileName ) )
                {
                    string section = "RoseSettings";

                    // The file is one [RoseSettings] section of key=value lines, followed by
                    // entries written by the colour ramp, the form, the titles and the fonts.
                    w.WriteLine( "[{0}]", section );
                    w.WriteLine( "Version={0}", "1.0" );

                    w.WriteLine( "Parameter={0}", m_param );
                    w.WriteLine( "Units={0}", m_units );
                    w.WriteLine( "DataType={0}", (int) m_type );
                    w.WriteLine( "BreakType={0}", m_breaktype );
                    w.WriteLine( "Directions={0}", (int) m_dir );
                    w.WriteLine( "DirGap={0}", m_gap );
                    w.WriteLine( "InputDirection={0}", m_dirInpOpt );
                    w.WriteLine( "OutputDirection={0}", m_dirOutOpt );
                    w.WriteLine( "LabelAngle={0}", m_label_angle );

                    w.WriteLine( "Margin={0}", m_margin );
                    w.WriteLine( "HorizontalSpace={0}", m_dh );
                    w.WriteLine( "VerticalSpace={0}", m_dv );

                    w.WriteLine( "Max={0}", m_maxVal );
                    w.WriteLine( "Min={0}", m_minVal );
                    w.WriteLine( "Interval={0}", m_inc );

                    w.WriteLine( "CalmRadius={0}", m_calm_radius );
                    w.WriteLine( "Insignificant={0}", m_small );

                    w.WriteLine( "show_directionlabels={0}", m_show_directionlabels );
                    w.WriteLine( "show_info={0}", m_show_info );
                    w.WriteLine( "show_legend={0}", m_show_legend );

                    m_colors.WriteIniFile( w, "ColorRamp" );

                    // Breaks holds m_count, and ReadIniFile reads back only that many Break lines.
                    // Each line is value, ARGB colour in hex (at least six digits) and label,
                    // separated by commas.
                    w.WriteLine( "Breaks={0}", m_count );
                    for ( int i = 0; i < m_breaks.Count; i++ )
                    {
                        w.WriteLine( "Break{0}={1},{2:x6},{3}", i + 1,
                                     m_breaks[i].Value, m_breaks[i].Color.ToArgb(),
                                     m_breaks[i].Label );
                    }

                    IniWriter.WriteControl( w, "Form", this );
                    m_MainTitle.WriteIniFile( w, section, "MainTitle" );
                    m_SubTitle.WriteIniFile( w, section, "SubTitle" );
                    IniWriter.WriteFont( w, section + "FontCalm", FontCalm );
                    IniWriter.WriteFont( w, section + "FontDirection", FontDirection );
                    IniWriter.WriteFont( w, section + "FontLegend", FontLegend );
                    IniWriter.WriteFont( w, section + "FontRange", FontRange );
                    IniWriter.WriteFont( w, section + "FontSector", FontSector );
                }

            }
            catch ( Exception exc )
            {
                // Write failures are reported through the shared file-error dialog, not thrown to
                // the caller.
                CommonLib.ShowReadWriteFileError( fileName, exc, true );
            }
        }

        public virtual void ReadIniFile( string fileName )
        {
            string section = "RoseSettings";

            using ( IniFile fIni = new IniFile( fileName ) )
            {
                // Each current value is the default for its key, so keys missing from the file
                // leave the current settings as they are.
                m_param = fIni.ReadString( section, "Parameter", m_param );
                m_units = fIni.ReadString( section, "Units", m_units );
                m_type = (RoseType) fIni.ReadInteger( section, "DataType", (int) m_type );
                m_breaktype = fIni.ReadInteger( section, "BreakType", m_breaktype );
                m_dir = (RoseDirection) fIni.ReadInteger( section, "Directions", (int) m_dir );
                m_gap = (float) fIni.ReadDouble( section, "DirGap", m_gap );
                m_dirInpOpt = fIni.ReadInteger( section, "InputDirection", m_dirInpOpt );
                m_dirOutOpt = fIni.ReadInteger( section, "OutputDirection", m_dirOutOpt );
                m_label_angle = (float) fIni.ReadDouble( section, "LabelAngle", m_label_angle );

                m_margin = (float) fIni.ReadDouble( section, "Margin", m_margin );
                m_dh = (float) fIni.ReadDouble( section, "HorizontalSpace", m_dh );
                m_dv = (float) fIni.ReadDouble( section, "VerticalSpace", m_dv );
                m_maxVal = (float) fIni.ReadDouble( section, "Max", m_maxVal );
                m_minVal = (float) fIni.ReadDouble( section, "Min", m_minVal );
                m_inc = (float) fIni.ReadDouble( section, "Interval", m_inc );
                m_calm_radius = (float) fIni.ReadDouble( section, "CalmRadius", m_calm_radius );
                m_small = (float) fIni.ReadDouble( section, "Insignificant", m_small );

                m_show_directionlabels = fIni.ReadBoolean( section, "show_directionlabels", m_show_directionlabels );
                m_show_info = fIni.ReadBoolean( section, "show_info", m_show_info );
                m_show_legend = fIni.ReadBoolean( section, "show_legend", m_show_legend );

                m_colors.ReadIniFile( fIni, section, "ColorRamp" );

                // A missing Breaks key gives 0, which empties the break list.
                m_count = fIni.ReadInteger( section, "Breaks", 0 );
                m_breaks.Clear();

                for ( int i = 0; i < m_count; i++ )
                {
                    string value = fIni.ReadString( section, String.Format( "Break{0}", i + 1 ), "" );

                    // fix utf8 error
                    if ( value.IndexOf( "â‰¥" ) != -1 )
                    {
                        value = value.Replace( "â‰¥", "≥" );
                    }

                    // A break needs at least value and colour; without a third field the label is
                    // the value text, and a value that does not parse becomes 0.
                    string[] items = value.Split( ',' );
                    if ( items.Length > 1 )
                    {
                        float val = Utilities.ParseFltSafe( items[0], 0.0f );
                        string lbl = ( items.Length > 2 ) ? items[2] : items[0];

                        Break b = new Break( val, lbl );
                        b.Color = ColorRamp.HexToColor( items[1] );
                        m_breaks.Add( b );
                    }
                }

                // Form placement, titles and the five fonts are restored last; fonts are read
                // without a fallback to the current font.
                fIni.ReadControl( this, section, "Form.CTL", true, true );
                m_MainTitle.ReadIniFile( fIni, section, "MainTitle", false );
                m_SubTitle.ReadIniFile( fIni, section, "SubTitle", false );
                FontCalm = fIni.ReadFont( section, section + "FontCalm" );
                FontDirection = fIni.ReadFont( section, section + "FontDirection" );
                FontLegend = fIni.ReadFont( section, section + "FontLegend" );
                FontRange = fIni.ReadFont( section, section + "FontRange" );
                FontSector = fIni.ReadFont( section, section + "FontSector" );
            }
        }
        #endregion

        private void frmRose_FormClosed( object sender, FormClosedEventArgs e )
        {
            // Keeps the window size for the next time the form is opened.
            SaveSettings();
        }
    }
}
