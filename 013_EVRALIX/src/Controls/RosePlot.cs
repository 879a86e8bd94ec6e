using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data;


namespace EVRALIX.Controls
{
	/// <summary>
	/// Sorts readings into a grid of value bands by direction sectors, as percentages of all
	/// readings in the time window, and draws them as a rose. BindData must run before drawing, and
	/// Draw does nothing until at least two breaks exist.
	/// </summary>
	public class RosePlot : IRoseChart
	{
		protected RoseType m_type = RoseType.Wind;
		protected RoseDirection m_dir = RoseDirection.Sixteen;
		protected int m_breaktype = 1;
		protected string[] m_directions4 = { "North", "East", "South", "West" };
		protected string[] m_directions8 = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
		protected string[] m_directions16 = { "N", "NNE", "NE", "ENE", "E", "ESE", "SE", "SSE", "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW" };
		protected float[] m_values;
		protected float[] m_angles;
		protected float m_gap = 10F;
		/// <summary>
		/// Percent threshold under which the outermost band is folded inward when RemoveSmallPercen
		/// is set.
		/// </summary>
		protected float m_small = 2F;
		protected float m_margin = 15F;
		protected float m_calm_radius = 40F;
		protected Pen m_pen = new Pen(Color.Black, 1);
		protected List<Break> m_breaks;
		protected int m_dirOutOpt = 1;
		protected float m_label_angle = 225; // South-West
		protected double[] m_times;
		protected DateTime m_baseDate;
		protected DateTime m_startTime;
		protected DateTime m_endTime;
		protected int m_records;
		protected int m_count;
		protected float m_maxVal;
		protected float m_minVal;
		protected float m_calm;
		protected float m_total;
		/// <summary>
		/// Indexed [band, direction]: raw counts while adding, cumulative percentages after
		/// FinalizeData.
		/// </summary>
		protected float[,] m_pct;
		protected float m_delta;
		protected float m_inc;
		protected float m_dh = 4f;
		protected float m_dv = 2f;
		private const float EdgePadding = 6f;
		protected ColorRamp m_colors;
		protected int m_pctcnt;
		protected string m_param;
		protected string m_units;
		protected int m_dirInpOpt;
		private bool m_bound = false;
		protected float m_xc;
		protected float m_yc;
		protected float m_radius;
		protected float m_dx;
		protected float m_dy;
		protected bool m_show_info = true;
		protected bool m_show_legend = true;
		protected bool m_show_directionlabels = true;
		protected bool m_show_border = false;
		protected bool m_ready = false;
		protected bool m_RemoveSmallPercen;
		
		public System.Drawing.RectangleF RoseBounds { get; private set; }
		public System.Drawing.RectangleF LegendBounds { get; private set; }
		public System.Drawing.RectangleF TitleBounds { get; private set; }
		public System.Drawing.RectangleF InfoBounds { get; private set; }

		/// Radial distance between two consecutive drawn percentage labels,
		/// in the same pixels as the plot: the size of one inc-percent ring
		/// scaled by the label step Draw chooses.  Zero until the rose is drawn.
		public float PercentLabelSpacing { get; private set; }

		/// Widest extent of a percentage label (for example "20%") along the
		/// line the percentage labels are spread along, in the same units as
		/// PercentLabelSpacing.  Zero until the rose is drawn.
		public float PercentLabelLength { get; private set; }
		public System.DateTime StartTime {
			get { return m_startTime; }
			set { m_startTime = value; }
		}
		public System.DateTime EndTime {
			get { return m_endTime; }
			set { m_endTime = value; }
		}

		public TextLabel MainTitle {
			get { return m_MainTitle; }
			set { m_MainTitle = value; }
		}

		public TextLabel SubTitle {
			get { return m_SubTitle; }
			set { m_SubTitle = value; }
		}
		protected TextLabel m_MainTitle = new TextLabel();
		protected TextLabel m_SubTitle = new TextLabel();
		///Sector Label Font
		public Font FontSector { get; set; } = new Font(StringConstants.FontName, 10, System.Drawing.FontStyle.Bold);

		///White Ring Label Font
		public Font FontCalm { get; set; } = new Font(StringConstants.FontName, 9);

		///Legend Title Font
		public Font FontLegend { get; set; } = new Font(StringConstants.FontName, 10, System.Drawing.FontStyle.Bold);

		///Color Legend Range Label Font
		public Font FontRange { get; set; } = new Font(StringConstants.FontName, 9);

		///Direction Legend Labels Font
		public Font FontDirection { get; set; } = new Font(StringConstants.FontName, 9);
		
		///Controls whether to display angular direction text.
		public bool ShowDirectionLabels
		{
			get { return m_show_directionlabels; }
			set { m_show_directionlabels = value; }
		}

		///Parameter Label
		public string Parameter
		{ 
			get { return m_param; }
			set { m_param = value; }
		}
		
		///Units of measure label
		public string Units
		{ 
			get { return m_units; }
			set { m_units = value; }
		}

		///Rose type: Wind, Current or Wave
		public RoseType Type
		{ 
			get { return m_type; }
			set
			{ 
				// Rebinning reads m_values, so data must already be bound.
				m_type=value;
				ProcessData(true);  // re-bin the data into the new type's color/break scale
			}
		}

    ///Number of directions. e.g. 4, 8, or 16
    public RoseDirection Direction
    { 
      get { return m_dir; } 
      set { m_dir = value; }
    }
    
    ///White space gap between each of the sectors
    public float Gap
		{
			get { return m_gap; }
			set { m_gap = value; }
		}

    ///List of ranges and color-codes to use
    public List<Break> Breaks
    {
      get { return m_breaks; }
      set
      {
        m_breaks = value;
        // m_count follows the new list, so the bins need ProcessData before the next Add.
        m_count = m_breaks.Count;
      }
    }
    
    ///Wind speed ranges used depending on type.  e.g. Beaufort
    public int BreakType
    {
      get { return m_breaktype; }
      set{ m_breaktype = value; }
    }

    ///Color ramp from which to chose default colors
    public ColorRamp ColorRamp
    {
      get { return m_colors; }
      set{ m_colors=value; }
    }
    
		///Pen used to outline each sector
    public Pen LineStyle
    {
      get { return m_pen; }
      set{ m_pen=value; }
    }

    ///Minimum size of the radial direction from the calm area
    public float MinVal
    {
      get { return m_minVal; }
      set{ m_minVal=value; }
    }
    
		///Maximum size of the radial direction from the calm area
    public float MaxVal
    {
      get { return m_maxVal; }
      set { m_maxVal = value; }
    }
    
    ///Radious of calm area
    public float CalmRadius
    {
      get { return m_calm_radius; }
      set { m_calm_radius = value; }
    }

    ///Where to place a set of labels showing the percentage of the rose 
    public float LabelDirection
    {
      get { return m_label_angle; }
      set { m_label_angle=value; }
    }
    
    ///The direction the wind blows toward, etc.
    public int DirOpt
    {
      get { return m_dirOutOpt; }
      set { m_dirOutOpt=value; }
    }
    
    ///Display an info box in the lower left corner
    public bool ShowInfo
    {
      get { return m_show_info; }
      set { m_show_info = value; }
    }
    
    ///Display an informational legend box
    public bool ShowLegend
    {
      get { return m_show_legend; }
      set { m_show_legend = value; }
    }

    ///Draw a black border around the rose extents
    public bool ShowBorder
    {
      get { return m_show_border; }
      set { m_show_border = value; }
    }

		/// <summary>
		/// Get the number of records used to create the rose.
		/// </summary>
		/// <value></value>
		public int Records 
    { 
      get{ return m_records; } 
    }

    ///Percent of time that values are zero.  Assumed to be the calm variable
    public float Calm 
    { 
      get{ return m_calm; } 
    }
    
    ///Remove the outer ring if it is below a threshold
    public bool RemoveSmallPercen
    {
      get { return m_RemoveSmallPercen; }
      set { m_RemoveSmallPercen = value; }
    }
    
    public bool CanDraw 
    {
      // Draw and the legend handle the last break apart from the others, so at least two are
      // required.
      get { return (this.m_ready && this.m_count >= 2); } 
    }

    ///Used to store the data, before processing.
    public void BindData(string title, double[] times, DateTime baseDate, float[] values, float[] angles, int dirOpt, RoseType type)
    {
      // The output direction default is chosen from the type only on the first bind, so a DirOpt
      // set afterwards survives later binds.
      if (!m_bound)
      {
        m_dirOutOpt = type == RoseType.Velocity || type == RoseType.Current ? 0 : 1;
        m_bound = true;
      }
      
      m_type = type;
      
      m_times = times;
      m_values = values;
      m_angles = angles;
      m_baseDate = baseDate;
      m_dirInpOpt = dirOpt; // 0=Waves,1=Wind,2=Currents

      // Start and end come from the first and last time entries, in days from baseDate. With no
      // times the previous window is kept.
      if(this.m_times!=null && this.m_times.Length>0)
      {
				m_startTime = baseDate.AddDays(this.m_times[0]);
				m_endTime = baseDate.AddDays(this.m_times[this.m_times.Length-1]);
      }

      m_MainTitle.Style.Font = new System.Drawing.Font(StringConstants.FontName, 12);
      m_MainTitle.Text = title;

      m_SubTitle.Style.Font = new System.Drawing.Font(StringConstants.FontName, 10);
      m_SubTitle.Text = string.Format("From {0:yyyy-MM-dd} to {1:yyyy-MM-dd}", m_startTime, m_endTime);
      
      // Stats must come first, because the breaks built in ProcessData are scaled to the minimum
      // and maximum found here.
      CalculateStats();
      
      ProcessData(true);
      
    }

    /// <summary>
    /// Order matters. The breaks fix m_count, which InitData uses to size m_pct; AddData fills raw
    /// counts; FinalizeData turns them into cumulative percentages, so adding after it would mix
    /// units.
    /// </summary>
    public void ProcessData(bool bInit)
    {
      // Full reinitialisation whenever the bins are recalculated (binding the
      // data, or a change of Type); otherwise only the bins are refilled,
      // e.g. after a change of the time window.
      if (bInit)
        CalculateBeaks();
      InitData();
      AddData();
      FinalizeData();

      m_ready = true;
    }

    #region Calculation routines
    // The record's time may fall just outside the window by floating-point round
    // off of the time series parsing; accept it within a time span fraction of a
    // day so the samples exactly at the window endpoints are not lost.
    private const double WindowToleranceDays = 1e-7;

		private bool InWindow(double time, double begin, double end)
		{
			// The tolerance of 1e-7 days is about 8.6 milliseconds.
			return (time >= begin - WindowToleranceDays && time <= end + WindowToleranceDays);
		}

		public void CalculateStats()
		{
			double begin = this.m_startTime.Subtract(m_baseDate).TotalDays;
			double end = this.m_endTime.Subtract(m_baseDate).TotalDays;

			// If no reading falls in the window, the extremes stay at these sentinels. NaN values
			// never replace them, since every comparison with NaN is false. m_times needs an entry
			// for every value.
			this.m_maxVal = float.MinValue;
			this.m_minVal = float.MaxValue;
			for(int i=0; i<this.m_values.Length; i++)
				if (InWindow(this.m_times[i], begin, end))
				{
					if (this.m_minVal > this.m_values[i]) 
						this.m_minVal = this.m_values[i];
					if (this.m_maxVal < this.m_values[i]) 
						this.m_maxVal = this.m_values[i];
				}
		}

		public void CalculateBeaks()
		{
			this.m_count = 0;
			switch(this.m_type)
			{
				case RoseType.Velocity:
					m_param = "Velocity";
					m_units = "m/s";
					this.m_breaktype = 1;
					this.m_breaks = Break.RegularScale(this.m_minVal,this.m_maxVal,0);
          this.m_count = this.m_breaks.Count; 
					break;
				case RoseType.Wind:
					m_param = "Wind Speed";
					m_units = "m/s";
					this.m_breaktype = 1;
					this.m_breaks = Break.BeaufortScale(this.m_minVal,this.m_maxVal,0);
          this.m_count = this.m_breaks.Count; 
					break;
				case RoseType.Wave:
					m_param = "Wave Height";
					m_units = "m";
					this.m_breaktype = 2;
					this.m_breaks = Break.DouglasScale(this.m_minVal,this.m_maxVal,0);
          this.m_count = this.m_breaks.Count; 
					break;

				default: 
					this.m_breaktype = 0;
					this.m_breaks = Break.RegularScale(this.m_minVal,this.m_maxVal,0);
          this.m_count = this.m_breaks.Count; 
					break;
			}					
			
			// A fresh ramp replaces any set through ColorRamp. Break colours are spread evenly
			// along it at i/(count-1), so five breaks take positions 0, 0.25, 0.5, 0.75 and 1.
			m_colors = new ColorRamp();
      float inc = 0.5F;
      if (m_count>1) 
        inc = 1.0F/(m_count-1);
			for(int i=0; i<m_count; i++)
			  {
          m_breaks[i].Color = m_colors.Interpolate((float)(i*inc),false);
				}
		}
    
		public void AddData()
		{
			double angleconv = 180/Math.PI;
			double begin = this.m_startTime.Subtract(m_baseDate).TotalDays;
			double end = this.m_endTime.Subtract(m_baseDate).TotalDays;
			m_records = 0;

			for(int i=0; i<this.m_values.Length; i++)
			{
				if (InWindow(this.m_times[i], begin, end))
				{
				  // Readings with a missing value or direction are skipped and not counted in
				  // m_records.
				  if(!float.IsNaN(m_values[i]) && !float.IsNaN(m_angles[i]))
				  {
				    float val = m_values[i]; //wind value
				    float dir = m_angles[i]; //wind direction
				    float value = 0;
				    float angle = 0;
				    
				    switch(this.m_dirInpOpt)
				    {
				      case 0: //Waves
				        value = val;
				        angle = dir;
				        // Wave directions are flipped for output option 1 and wind directions for
				        // option 0. Add wraps the result back into 0 to 360.
				        if (this.m_dirOutOpt == 1) 
				          angle = 180 + angle;
				        break;
				         
				      case 1: //Wind
				        value = val;
				        angle = dir;
				        if( this.m_dirOutOpt == 0) 
				          angle = 180 + angle;
				        break;
				         
				      case 2: //Currents : X=atan2(X,Y)
				        // atan2(dir, val) takes val as the east and dir as the north component. So
				        // val 0, dir 1 gives 90 degrees, which becomes 0 for option 1 and 180 for
				        // option 0.
				        value = (float)Math.Sqrt(val*val+dir*dir);
				        angle = (float)(angleconv*Math.Atan2(dir,val)); // Angle wrt East-positive 0-Circle
				        if( this.m_dirOutOpt == 1) 
				          angle = 90-angle; //Compass
				        else
				          angle = 270-angle; //Destination
				        break;
				    }
				    this.Add(value,angle,1.0F);
					  m_records++;
				  }
				}
			}
		}
		
		public void InitData()
		{
		  int dirs = (int)this.m_dir;
		  // Sector width in degrees, 45 for eight directions.
		  this.m_delta = 360f/dirs;
			this.m_pct = new float[this.m_count,dirs];
			Array.Clear(this.m_pct,0,this.m_count*dirs);
			m_calm = 0;		
			m_total = 0;
		}

		public void Add(float value, float angle, float pct)
		{
			// The angle is wrapped into 0 to 360 first, so -10 becomes 350.
			int rg=0, dir=0,i;
			int ang_cnt = (int)this.m_dir;
			
			while (angle<0) angle+= 360;
			while (angle>=360) angle-= 360;

			// Values below the lowest break count as calm: they raise the total but land in no
			// direction.
			if ((m_breaks.Count > 0) && (value < m_breaks[0].Value))
			{
				m_calm += pct;
				m_total += pct;
				return;
			}
			
			for(i=0; i<this.m_count; i++)
			{
				// The last band is open-ended and takes every value at or above its break.
				if ((i==this.m_count-1 && value >= this.m_breaks[i].Value) ||
					(i<this.m_count-1 && value >= this.m_breaks[i].Value && value < this.m_breaks[i+1].Value))
				{
					rg = i;
					break;
				}
			}
			
			for(i=0; i<ang_cnt; i++)
			{
				// Sector i spans half a sector either side of i times m_delta. Angles in the last
				// half sector below 360 match no i and keep dir 0, so they count as North. With 8
				// directions, 340 degrees falls in sector 0.
				if (angle >= ((i-0.5F)*this.m_delta) && angle < ((i+0.5F)*this.m_delta))
				{
					dir = i;
				  break;
				}
			}
			
			if ((rg<m_pct.GetLength(0))&&(dir<m_pct.GetLength(1)))
				this.m_pct[rg,dir] += pct;
			this.m_total += pct;
		}

		public void FinalizeData()
		{
			int i,j;
      float factor;
      int ang_cnt = (int)this.m_dir;
			float insig;
			float [] rowtot;
			float max=0;
			
			if (m_count<1) return;
			 
			// m_total includes the calm readings, so after scaling, calm plus all bins add up to
			// 100.
			factor = 100F/m_total;
			m_calm *= factor;
			for(i=0; i<m_count; i++)
				for(j=0; j<ang_cnt; j++)
					this.m_pct[i,j] *= factor;
			
			// While the outermost band holds no more than m_small percent in total, it is folded
			// into the band below and dropped from the count. At least one band always remains.
			while (m_RemoveSmallPercen && m_count > 1)
			{
				insig = 0;
				for(i=0; i<ang_cnt; i++)
					insig += m_pct[m_count-1,i];
				if (insig > m_small/*Minimun % of rose*/)
					break;
				m_count--;
				for(i=0; i<ang_cnt; i++)
					m_pct[m_count-1,i] += m_pct[m_count,i];
			}
			
			rowtot = new float[ang_cnt];
			// The calm share is spread evenly over the directions so every wedge starts from the
			// same base. Zero calm adds nothing.
			factor = m_calm > 0 ? m_calm / (ang_cnt) : 0;
			max=0;
			for(j=0; j<ang_cnt; j++)
			{
				rowtot[j]=factor;
				for(i=0; i<m_count; i++)
				{
					rowtot[j] += m_pct[i,j];
					// After this loop each entry holds the running total from the calm share up
					// through band i. It is therefore the outer radius, in percent, of that band's
					// wedge, not the band's own share. With 8% calm over 8 directions and bands of
					// 3% and 2%, the entries become 4% and 6%.
					m_pct[i,j] = rowtot[j];
				}
				if (max < rowtot[j]) 
					max = rowtot[j];
			}
			// The ring step is 5% when the longest wedge is under 50%, otherwise 10%. m_pctcnt is
			// the fewest rings whose outermost reaches that wedge. A longest wedge of 23% gives 5%
			// steps and 5 rings, ending at 25%.
			this.m_inc = (max<50) ? 5F : 10F;
			this.m_pctcnt = 0; 
			while (this.m_pctcnt*this.m_inc < max)
				this.m_pctcnt++;
		}
		#endregion

    #region Drawing routines
    
    public void Draw(Graphics g, Rectangle rect)
    {
      if (!this.CanDraw) 
        return;

      string[] sec_lab = Directions();

      g.Clear(Color.White);

      SizeF sz; //Size
      int brk_cnt = m_count;
      int sec_cnt = (int)m_dir;
      string[] rng_lab = new string[brk_cnt]; //Legend Labels

      for(int i=0; i<brk_cnt-1; i++)
      {
        rng_lab[i] = m_breaks[i].Label;
      }
      // The top band's legend text comes from ToString rather than Label, and MeasureLegend does
      // not measure it.
      rng_lab[brk_cnt-1] = m_breaks[brk_cnt-1].ToString();
      
      string leg_title = LegendTitle;
      TextLabel info_lab = InfoLabel();

      // Place the plot using the layout from ComputeLayout: the rose is centred
      // and as large as fits, and the legend and info box are kept inside the
      // panel and clear of the rose.
      RoseLayout layout = ComputeLayout(g, rect);
      this.m_xc = layout.Centre.X;
      this.m_yc = layout.Centre.Y;
      this.m_radius = layout.Rings;
      // The m_dx, m_dy, m_dh and m_dv used below are set by MeasureLegend during ComputeLayout.
      RectangleF legendBox = layout.Legend;
      this.RoseBounds = layout.Rose;
      this.LegendBounds = layout.Legend;
      this.TitleBounds = layout.Title;
      this.InfoBounds = layout.Info;

      float radius = this.m_radius + m_calm_radius; //Total radius of Rose plot

      //Draw Vertical and Horizontal Directional Arms
      g.DrawLine(Pens.Black, m_xc, m_yc-radius, m_xc, m_yc+radius);
      g.DrawLine(Pens.Black, m_xc-radius, m_yc, m_xc+radius, m_yc);

      //Draw Diagonal Directional Arms
      float dir_factor = 0.5f*(float)Math.Sqrt(2);
      float temp = dir_factor*radius;
      g.DrawLine(Pens.Silver, m_xc-temp, m_yc-temp, m_xc+temp, m_yc+temp);
      g.DrawLine(Pens.Silver, m_xc-temp, m_yc+temp, m_xc+temp, m_yc-temp);

      double TWO_PI = 2*Math.PI;
      double dir_delta = TWO_PI/sec_lab.Length;
      double DEG2RAD = Math.PI/180;
      double RAD2DEG = 180/Math.PI;
      float centR = 0;

      //Print the Sector Labels
      for(int i=0; i<sec_lab.Length; i++)
      {
        //shift from North to get 90 degrees shift
        double angrad = 1.5*Math.PI + i*dir_delta;
 
        // Screen y grows downward, so 1.5π points up (North) and increasing angles go clockwise.
        sz = g.MeasureString(sec_lab[i], FontSector);

        // Place the label a fixed gap outside the rings.
        centR = radius + 2*m_dh + sz.Height/2;

        float txt_x = m_xc + (float)Math.Cos(angrad)*centR;
        float txt_y = m_yc + (float)Math.Sin(angrad)*centR;

        g.TranslateTransform(txt_x, txt_y);

        // The turn is chosen by label index, not angle, so an index gets the same turn whatever
        // the number of directions.
        if(i>2 && i<6)
          g.RotateTransform((float)(angrad*RAD2DEG-90));
        else if(i==2)
          g.RotateTransform((float)(angrad*RAD2DEG));
        else if(i==6)
          g.RotateTransform((float)(angrad*RAD2DEG-180));
        else
          g.RotateTransform((float)(angrad*RAD2DEG+90));

        if(this.m_show_directionlabels)
        g.DrawString(sec_lab[i], this.FontSector, Brushes.Black,
            -sz.Width / 2.0F, -sz.Height / 2.0F);


        g.ResetTransform();
      }

      
      //Painting the white Concentric Rings
      float dR = m_radius / (m_pctcnt*m_inc); //Inc of branches don't include calm area
      // Pixels per percent outside the calm circle; the outermost ring, at m_pctcnt times m_inc
      // percent, lands exactly at m_radius.
      float r;
      
      for(int i=1; i<=m_pctcnt; i++)
      {
        r = m_calm_radius + dR*i*m_inc;
        g.DrawEllipse(Pens.Silver, m_xc-r, m_yc-r, 2*r, 2*r);
      }

      //------------------- White Concentric Ring labels START ----------------------//
      float angrad2 = (float)(DEG2RAD*(m_label_angle-90));

      // The label angle is a compass bearing; minus 90 degrees it becomes a screen angle. The
      // default 225 therefore gives 135 degrees, down and to the left.
      float sin_angrad = (float)Math.Sin(angrad2);
      float cos_angrad = (float)Math.Cos(angrad2);
      
      // For the default 225 the labels turn 45 degrees; bearings of 180 and above get an extra
      // half turn.
      float rot_ang = 90-m_label_angle + ((m_label_angle >= 180) ? 180:0);
      // The spreading line's angle in the labels' rotated frame; projecting width and height onto
      // it gives each label's extent along that line.
      double orth_angle = DEG2RAD*(m_label_angle-90-rot_ang);

      // Find the widest percentage label, measured along the line between two
      // percentage labels, which is the direction the labels are spread along.
      float maxlabw = 0;
      for(int i=1; i<=m_pctcnt; i++)
      {
        sz = g.MeasureString(i*m_inc + "%", this.FontCalm);
        maxlabw = Math.Max(maxlabw, (float)(Math.Abs(sz.Width*Math.Cos(orth_angle))
                                          + Math.Abs(sz.Height*Math.Sin(orth_angle))));
      }

      // One ring is the gap between two consecutive percentage labels; report it,
      // and the width it has to fit, for the plot panel to show.
      float ringgap = dR*m_inc;

      // Label every stepskip-th ring so that neighbouring labels do not overlap.
      int stepskip = ringgap > 0 ? Math.Max(1, (int)Math.Ceiling((maxlabw + 2*m_dv) / ringgap)) : 1;
      // With rings 12 pixels apart, labels 20 wide and m_dv of 2, stepskip is ceil(24/12) = 2, so
      // every second ring is labelled.
      this.PercentLabelSpacing = stepskip * ringgap;
      this.PercentLabelLength = maxlabw;

      for(int i=stepskip; i<=m_pctcnt; i+=stepskip)
      {
        string percentlabel = (i*m_inc) + "%";
        sz = g.MeasureString(percentlabel, FontCalm);

        r = m_calm_radius + dR*i*m_inc;
        float txt_x = m_xc + cos_angrad*r;
        float txt_y = m_yc + sin_angrad*r;

        g.TranslateTransform(txt_x, txt_y);
        g.RotateTransform(rot_ang);

        g.DrawString(percentlabel, FontCalm, Brushes.Black,
          -sz.Width / 2.0F, -sz.Height / 2.0F);

        g.ResetTransform();
      }
      //------------------- White Concentric Ring labels END ----------------------//
      
      //Print circles segments
      for(int dir=0; dir<sec_cnt; dir++)
      {
        // GDI+ pie angles run clockwise from the positive x axis, so subtracting 90 puts direction
        // 0 at the top. The half-sector offset centres each wedge on its direction. Half a gap on
        // each side, with a sweep of m_delta minus m_gap, leaves m_gap degrees between wedges.
        // With 8 directions and a 10 degree gap, direction 0 starts at -107.5 and sweeps 35
        // degrees.
        float start_ang = (dir-0.5F)*m_delta-90f + m_gap/2f; //-90+45
        for(int i=brk_cnt-1; i>=0; i--)  // from bigger to smaller for pens to work
        {
          if (m_pct[i,dir]<=0) continue;

          // Radii are cumulative, so each outer band is painted first as the longest pie and each
          // inner band's shorter pie is painted over it. This leaves a visible arc of every
          // colour.
          r = m_calm_radius + dR*m_pct[i,dir];

          if(r>0)
          {
            using(SolidBrush brush = new SolidBrush(m_breaks[i].Color))
            {
              g.FillPie(brush, m_xc-r, m_yc-r, 2*r, 2*r, start_ang, m_delta-m_gap);
            }

            if(m_pen.DashStyle != System.Drawing.Drawing2D.DashStyle.Custom &&
               m_pen.Width > 0 && m_pen.Color != Color.Transparent){
            g.DrawPie(m_pen, m_xc-r, m_yc-r, 2*r, 2*r, start_ang, m_delta-m_gap);
            }
          }
        }
      }
      
      //Print the calm label area
      g.FillEllipse(Brushes.White, m_xc-m_calm_radius, m_yc-m_calm_radius, 2*m_calm_radius, 2*m_calm_radius);
      // The white disk filled just above covers the inner part of every pie, so wedges show only
      // outside the calm radius, where the ring radii start.
      g.DrawEllipse(Pens.Black, m_xc-m_calm_radius, m_yc-m_calm_radius, 2*m_calm_radius, 2*m_calm_radius);
      TextLabel calmLabel = new TextLabel();
      calmLabel.Style.Font = FontCalm;
      calmLabel.Text = string.Format("Calm\n{0:F2}%", this.m_calm);

      //Drawing Calm label
      calmLabel.Draw(g,new PointF(m_xc,m_yc));
      
      //Print Legend Box
      if(this.m_show_legend)
      {
        float x,y;
        x = legendBox.Left;
        for(int i=0; i<brk_cnt; i++)
        {
          // Bands stack upward from the bottom of the legend box, band 0 lowest, each row m_dy
          // tall with m_dv between rows. The title sits at the box top.
          y = legendBox.Bottom - (i+1)*m_dy - i*m_dv;
          using(SolidBrush lbrush = new SolidBrush(m_breaks[i].Color))
          {
            g.FillRectangle(lbrush, x, y, m_dx, m_dy);
          }

          g.DrawRectangle(m_pen, x, y, m_dx, m_dy);
          g.DrawString(rng_lab[i], FontRange, Brushes.Black, x+m_dx+m_dh, y+1);
        }
        
        //Print Legend title
        sz = g.MeasureString(leg_title, FontLegend);
        x = legendBox.Left + (legendBox.Width-sz.Width)/2;
        y = legendBox.Top;
        g.DrawString(leg_title, FontLegend, Brushes.Black, x, y);
      }
      //Place Title
      float txt_cny = layout.Title.Top;
      if(m_MainTitle.Visible)
      {
        m_MainTitle.Draw(g, new PointF(m_xc,txt_cny+m_MainTitle.Size.Height/2));
        // The same m_dv gap that ComputeLayout adds between the two titles.
        txt_cny += m_MainTitle.Size.Height + m_dv;
      }
      if(m_SubTitle.Visible)
      {
        m_SubTitle.Draw(g, new PointF(m_xc,txt_cny+m_SubTitle.Size.Height/2));
      }
      
      //Display info box about the time plotted
      if (m_show_info)
      {
        // Bottom left corner
        info_lab.Draw(g, new PointF(layout.Info.Left, layout.Info.Bottom));
      }
      
      if (m_show_border)
      {
        g.DrawRectangle(Pens.Black, rect.Left, rect.Top, rect.Width-1, rect.Height-1);      
      }
    }

		/// <summary>
		/// Preferred size of the whole plot for the current settings: the extents of
		/// the rose, legend, title and information box plus the padding at each edge.
		/// </summary>
		public Size GetPreferredSize(Graphics g, Size current)
		{
			if (!this.CanDraw)
				return current;

			// Measured at the current size: the bisection's upper bound and the title clamp depend
			// on it, so the result can change with the size passed in.
			RoseLayout required = ComputeLayout(g, new Rectangle(Point.Empty, current));
			return new Size((int)System.Math.Ceiling(required.Bounds.Width + 2 * EdgePadding),
			                (int)System.Math.Ceiling(required.Bounds.Height + 2 * EdgePadding));
		}

		private string[] Directions()
		{
			switch(this.m_dir)
			{
				case RoseDirection.Four:
					return this.m_directions4;
				case RoseDirection.Sixteen:
					return this.m_directions16;
				default:
					return this.m_directions8;
			}
		}

		private string LegendTitle {
			get{
        return string.Format("{0} ({1})", this.m_param, this.m_units);
			}
		}

		private TextLabel InfoLabel()
		{
			TextLabel info_lab = new TextLabel();
			info_lab.Style.Font = FontDirection;
			info_lab.Style.VAlign = System.Windows.Forms.VisualStyles.VerticalAlignment.Bottom;
			info_lab.Style.HAlign = HorizontalAlignment.Left;
			info_lab.Text = string.Format("{0} records used.\nDirection is {1}",
				this.m_records, (this.m_dirOutOpt == 1)? "coming from.":"going to.");

			return info_lab;
		}

		/// <summary>
		/// Size of the colour legend - the bands and their labels, setting the band
		/// sizes m_dx, m_dy and the spacings m_dv, m_dh.
		/// </summary>
		private SizeF MeasureLegend(Graphics g)
		{
			float maxwid = 0, maxhgt = 0;
			for(int i=0; i<m_count-1; i++)
			{
				SizeF sz = g.MeasureString(m_breaks[i].Label, FontRange);
				if(maxwid < sz.Width) maxwid = sz.Width;
				if(maxhgt < sz.Height) maxhgt = sz.Height;
			}

			SizeF txtsz = g.MeasureString(LegendTitle, FontLegend);
			// The spacings are reset to 4 and 2 on every layout, replacing values read from the
			// INI file.
			m_dh = 4;
			m_dv = 2;
			m_dy = maxhgt;
			// Colour swatches are twice as wide as a label row is tall.
			m_dx = 2*m_dy;

			return new SizeF(System.Math.Max(txtsz.Width, (m_dx + m_dh + maxwid)),
			                 ((m_dy+m_dv)*m_count) + txtsz.Height + m_dv);
		}

		/// <summary>
		/// Work out the whole plot for a panel of the given size: every placement of
		/// the legend and information box is tried, the rose made as large as fits for
		/// each, and the placement giving the largest rose (then the smallest extents)
		/// is kept and centred in the panel.
		/// </summary>
		private RoseLayout ComputeLayout(Graphics g, Rectangle rect)
		{
			float ox, oy;
			SizeF legendSize = MeasureLegend(g);
			SizeF infoSize = m_show_info ? InfoLabel().Size : SizeF.Empty;

			var labelSizes = new List<SizeF>();
			float labelHeight = 0;
			if(m_show_directionlabels)
				foreach(string label in Directions())
				{
					SizeF sz = g.MeasureString(label, FontSector);
					labelSizes.Add(sz);
					labelHeight = Math.Max(labelHeight, sz.Height);
				}

			float roomW = rect.Width - 2 * EdgePadding;
			float roomH = rect.Height - 2 * EdgePadding;
			float titleWidth = 0, titleHeight = 0;

			// Lay the plot out around a rose centred on the origin.  legendSpot and
			// infoSpot pick the corner placement of the legend (right) and the info
			// box (left); infoSpot 3 stacks the info box below the legend instead.
			RoseLayout Place(float rings, int legendSpot, int infoSpot)
			{
				// outer is the radius to the outer edge of the direction labels. reachOut also
				// covers label corners, which stick out by half the label width: a label ending at
				// 100 and 30 wide reaches sqrt(100² + 15²), about 101.1.
				float ringOuter = m_calm_radius + rings;
				float outer = ringOuter + (labelSizes.Count > 0 ? 2 * m_dh + labelHeight : 0);
				float reachOut = outer;
				foreach(SizeF sz in labelSizes)
				{
					float rclear = ringOuter + 2 * m_dh + sz.Height;
					reachOut = Math.Max(reachOut, (float)Math.Sqrt(rclear * rclear + sz.Width * sz.Width / 4f));
				}
				// Legend, info box and title are kept outside a circle of this radius.
				float clear = reachOut + m_margin;
				float diagonal = clear / (float)Math.Sqrt(2);

				// Distance from the centre along one axis at which a block is clear of
				// the rose, given its offset along the other axis.
				float Reach(float offset)
				{
					// An offset at or below zero, at or beyond clear, or NaN gives the full clear
					// distance. With clear 100, an offset of 60 gives 80.
					if(!(offset > 0) || !(offset < clear))
						return clear;
					return (float)Math.Sqrt(clear * clear - offset * offset);
				}

				RectangleF Corner(SizeF box, int spot, bool right)
				{
					float dx, dy;
					switch(spot)
					{
						// Spot 1 aligns the box's outer side with the rose's edge and moves it
						// down until clear. Spot 2 aligns its bottom with the rose's bottom and
						// moves it sideways. Otherwise its inner corner sits on the 45 degree line
						// at distance clear. Positive y is downward, so every corner placement
						// lies below the centre.
						case 1:
							dx = outer - box.Width;
							dy = Reach(dx);
							break;
						case 2:
							dy = outer - box.Height;
							dx = Reach(dy);
							break;
						default:
							dx = diagonal;
							dy = diagonal;
							break;
					}
					return new RectangleF(right ? dx : -dx - box.Width, dy, box.Width, box.Height);
				}

				RectangleF rose = new RectangleF(-outer, -outer, 2 * outer, 2 * outer);
				RectangleF legend = m_show_legend ? Corner(legendSize, legendSpot, true) : RectangleF.Empty;
				RectangleF info = RectangleF.Empty;
				if(m_show_info)
				{
					// Spot 3 puts the info box at the rose's left edge, below the clear circle
					// and, with an m_dv gap, below the legend.
					info = infoSpot == 3
						? new RectangleF(-outer, Math.Max(clear, legend.IsEmpty ? clear : legend.Bottom + m_dv), infoSize.Width, infoSize.Height)
						: Corner(infoSize, infoSpot, false);
				}
				// The title is centred above the rose, m_dv above its outer edge.
				RectangleF title = titleHeight > 0
					? new RectangleF(-titleWidth / 2, -outer - m_dv - titleHeight, titleWidth, titleHeight)
					: RectangleF.Empty;

				RectangleF bounds = rose;
				foreach(RectangleF part in new RectangleF[] { legend, info, title })
				{
					if(!part.IsEmpty)
						bounds = RectangleF.Union(bounds, part);
				}
				return new RoseLayout(PointF.Empty, rings, rose, legend, title, info, bounds);
			}

			bool Fits(RoseLayout layout)
			{
				if(layout.Bounds.Width <= roomW && layout.Bounds.Height <= roomH)
				{
					if(!layout.Legend.IsEmpty && !layout.Info.IsEmpty)
						return !layout.Legend.IntersectsWith(layout.Info);
					return true;
				}
				return false;
			}

			RectangleF Shift(RectangleF box)
			{
				if(!box.IsEmpty)
					return new RectangleF(box.X + ox, box.Y + oy, box.Width, box.Height);
				return box;
			}

			if(m_MainTitle.Visible)
			{
				titleWidth = m_MainTitle.Size.Width;
				titleHeight = m_MainTitle.Size.Height;
			}
			if(m_SubTitle.Visible)
			{
				titleWidth = Math.Max(titleWidth, m_SubTitle.Size.Width);
				titleHeight += (titleHeight > 0 ? m_dv : 0) + m_SubTitle.Size.Height;
			}
			// Clamped so a long title alone cannot stop every placement from fitting.
			titleWidth = Math.Min(titleWidth, roomW);

			RoseLayout best = default(RoseLayout);
			bool found = false;
			for(int legendSpot = 0; legendSpot < 3; legendSpot++)
			{
				for(int infoSpot = 0; infoSpot < 4; infoSpot++)
				{
					// Bisect for the largest ring radius that still fits.
					float low = 1;
					float high = Math.Max(rect.Width, rect.Height);
					for(int step = 0; step < 30; step++)
					{
						float mid = (low + high) / 2;
						if(Fits(Place(mid, legendSpot, infoSpot)))
							low = mid;
						else
							high = mid;
					}

					RoseLayout candidate = Place(low, legendSpot, infoSpot);
					if(candidate.Legend.IntersectsWith(candidate.Info) && !candidate.Legend.IsEmpty && !candidate.Info.IsEmpty)
						continue;

					// A ring radius larger by more than 0.01 wins. Within 0.01 the smaller
					// bounding area wins; otherwise the earlier candidate is kept.
					if(found && !(candidate.Rings > best.Rings + 0.01f))
					{
						if(!(Math.Abs(candidate.Rings - best.Rings) <= 0.01f))
							continue;
						if(!(candidate.Bounds.Width * candidate.Bounds.Height < best.Bounds.Width * best.Bounds.Height))
							continue;
					}
					best = candidate;
					found = true;
				}
			}

			// The chosen layout, built around the origin, is shifted so its bounds are centred in
			// the panel.
			ox = rect.Left + (rect.Width - best.Bounds.Width) / 2 - best.Bounds.Left;
			oy = rect.Top + (rect.Height - best.Bounds.Height) / 2 - best.Bounds.Top;
			return new RoseLayout(new PointF(ox, oy), best.Rings, Shift(best.Rose), Shift(best.Legend),
			                      Shift(best.Title), Shift(best.Info), Shift(best.Bounds));
		}
    #endregion

    #region Settings
		public void WriteIniFile(StreamWriter fo, Control host)
		{
			string section = "RoseSettings";
			fo.WriteLine("[{0}]", section);
			fo.WriteLine("Version={0}", "1.0");
			fo.WriteLine("Parameter={0}", m_param);
			fo.WriteLine("Units={0}", m_units);
			fo.WriteLine("DataType={0}", (int)m_type);
			fo.WriteLine("BreakType={0}", m_breaktype);
			fo.WriteLine("Directions={0}", (int)m_dir);
			fo.WriteLine("DirGap={0}", m_gap);
			fo.WriteLine("InputDirection={0}", m_dirInpOpt);
			fo.WriteLine("OutputDirection={0}", m_dirOutOpt);
			fo.WriteLine("LabelAngle={0}", m_label_angle);
			fo.WriteLine("Margin={0}", m_margin);
			fo.WriteLine("HorizontalSpace={0}", m_dh);
			fo.WriteLine("VerticalSpace={0}", m_dv);
			fo.WriteLine("Max={0}", m_maxVal);
			fo.WriteLine("Min={0}", m_minVal);
			fo.WriteLine("Interval={0}", m_inc);
			fo.WriteLine("CalmRadius={0}", m_calm_radius);
			fo.WriteLine("Insignificant={0}", m_small);
			fo.WriteLine("show_directionlabels={0}", m_show_directionlabels);
			fo.WriteLine("show_info={0}", m_show_info);
			fo.WriteLine("show_legend={0}", m_show_legend);
			fo.WriteLine("show_border={0}", m_show_border);
			m_colors.WriteIniFile(fo, "ColorRamp");
			fo.WriteLine("Breaks={0}", m_count);
			for(int i = 0; i < m_breaks.Count; i++)
			{
				// Each break is written as value, colour in hex of its ARGB value, then label, the
				// order ReadIniFile splits on commas.
				fo.WriteLine("Break{0}={1},{2:x6},{3}", i + 1, m_breaks[i].Value, m_breaks[i].Color.ToArgb(), m_breaks[i].Label);
			}
			if(host != null)
				IniWriter.WriteControl(fo, "Form", host);
			m_MainTitle.WriteIniFile(fo, section, "MainTitle");
			m_SubTitle.WriteIniFile(fo, section, "SubTitle");
			IniWriter.WriteFont(fo, section + "FontCalm", FontCalm);
			IniWriter.WriteFont(fo, section + "FontDirection", FontDirection);
			IniWriter.WriteFont(fo, section + "FontLegend", FontLegend);
			IniWriter.WriteFont(fo, section + "FontRange", FontRange);
			IniWriter.WriteFont(fo, section + "FontSector", FontSector);
		}

		public void ReadIniFile(IniFile fi, Control host)
		{
			string section = "RoseSettings";
			m_param = fi.ReadString(section, "Parameter", m_param);
			m_units = fi.ReadString(section, "Units", m_units);
			// Settings go straight into the fields; the bins are not recomputed here.
			m_type = (RoseType)fi.ReadInteger(section, "DataType", (int)m_type);
			m_breaktype = fi.ReadInteger(section, "BreakType", m_breaktype);
			m_dir = (RoseDirection)fi.ReadInteger(section, "Directions", (int)m_dir);
			m_gap = (float)fi.ReadDouble(section, "DirGap", m_gap);
			m_dirInpOpt = fi.ReadInteger(section, "InputDirection", m_dirInpOpt);
			m_dirOutOpt = fi.ReadInteger(section, "OutputDirection", m_dirOutOpt);
			m_label_angle = (float)fi.ReadDouble(section, "LabelAngle", m_label_angle);
			m_margin = (float)fi.ReadDouble(section, "Margin", m_margin);
			m_dh = (float)fi.ReadDouble(section, "HorizontalSpace", m_dh);
			m_dv = (float)fi.ReadDouble(section, "VerticalSpace", m_dv);
			m_maxVal = (float)fi.ReadDouble(section, "Max", m_maxVal);
			m_minVal = (float)fi.ReadDouble(section, "Min", m_minVal);
			m_inc = (float)fi.ReadDouble(section, "Interval", m_inc);
			m_calm_radius = (float)fi.ReadDouble(section, "CalmRadius", m_calm_radius);
			m_small = (float)fi.ReadDouble(section, "Insignificant", m_small);
			m_show_directionlabels = fi.ReadBoolean(section, "show_directionlabels", m_show_directionlabels);
			m_show_info = fi.ReadBoolean(section, "show_info", m_show_info);
			m_show_legend = fi.ReadBoolean(section, "show_legend", m_show_legend);
			m_show_border = fi.ReadBoolean(section, "show_border", m_show_border);
			m_colors.ReadIniFile(fi, section, "ColorRamp");
			m_count = fi.ReadInteger(section, "Breaks", 0);
			// m_breaks and m_colors must already exist, as after a bind or after setting Breaks
			// and ColorRamp.
			m_breaks.Clear();
			for(int i = 0; i < m_count; i++)
			{
				string line = fi.ReadString(section, string.Format("Break{0}", i + 1), "");
				// Repair a "≥" that was stored with the wrong encoding.
				if(line.IndexOf("â‰¥") != -1)
					line = line.Replace("â‰¥", "≥");
				// Each entry is value, colour, label. Entries with fewer than two fields are
				// skipped, a missing label falls back to the value text, and anything after a
				// third comma is dropped.
				string[] parts = line.Split(',', StringSplitOptions.None);
				if(parts.Length > 1)
				{
					float value = Parse.ParseFltSafe(parts[0], 0f, "");
					string label = parts.Length > 2 ? parts[2] : parts[0];
					Break brk = new Break(value, label);
					brk.Color = ColorRamp.HexToColor(parts[1]);
					m_breaks.Add(brk);
				}
			}
			if(host != null)
				IniFileExtensions.ReadControl(fi, host, section, "Form.CTL", true, true);
			m_MainTitle.ReadIniFile(fi, section, "MainTitle", false);
			m_SubTitle.ReadIniFile(fi, section, "SubTitle", false);
			FontCalm = IniFileExtensions.ReadFont(fi, section, section + "FontCalm");
			FontDirection = IniFileExtensions.ReadFont(fi, section, section + "FontDirection");
			FontLegend = IniFileExtensions.ReadFont(fi, section, section + "FontLegend");
			FontRange = IniFileExtensions.ReadFont(fi, section, section + "FontRange");
			FontSector = IniFileExtensions.ReadFont(fi, section, section + "FontSector");
		}
    #endregion

		/// <summary>
		/// One candidate placement. Rings is the ring radius outside the calm circle, and Centre is
		/// in the same coordinates as the rectangles.
		/// </summary>
		private readonly struct RoseLayout
		{
			public RoseLayout(PointF centre, float rings, RectangleF rose, RectangleF legend, RectangleF title, RectangleF info, RectangleF bounds)
			{
				Centre = centre;
				Rings = rings;
				Rose = rose;
				Legend = legend;
				Title = title;
				Info = info;
				Bounds = bounds;
			}

			public PointF Centre { get; }
			public float Rings { get; }
			public RectangleF Rose { get; }
			public RectangleF Legend { get; }
			public RectangleF Title { get; }
			public RectangleF Info { get; }
			public RectangleF Bounds { get; }
		}
	}
}
