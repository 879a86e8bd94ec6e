using System;
using System.IO;
using System.Linq;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.TimeHelpers
{
    /// <summary>
    /// A list of time steps with one current position. Moving the position through SetTimeIndex or
    /// SetTimeValue raises OnTimeChanged with the caller as sender. Other writes to m_index raise
    /// nothing.
    /// </summary>
    public class TimeArray
    {

        protected object m_parent;
        protected object m_control;
        protected int m_precision = 4;             // Defines precision of the value (decimals)
        protected string m_format = "yyyy-MM-dd HH:mm";
        protected DateTime[] m_times;                      // Time Values for Transient Data
        protected int m_index;                              // Index for the current value
        protected bool m_julian;                      // Julian or Format DateTime
        protected DateTime m_base = DateTime.MinValue;    // Base Date for Julian computations
        protected double m_TBEGIN;                          // base time: julian with respect to the BaseDate
        protected int m_snapshot_skip = 1;                  // Total number of data = SnapShot time points /( skip+1)
        protected bool m_isTimeWS = true;                   // is Time Window Scroll In Process?
        protected double m_tolerance = 1; //minutes tolerance 
        protected double m_frame_delay;
        public event System.EventHandler ReScanTimes;

        public event EventHandler<EventArgs> OnTimeChanged;

        public int SnapshotSkip { get { return m_snapshot_skip; } set { m_snapshot_skip = value; } }
        public double FrameDelay { get { return m_frame_delay; } set { m_frame_delay = value; } }
        public DateTime[] Times { get { return m_times; } set { m_times = value; } }
        /// <summary>
        /// Total Available Times in the Array
        /// </summary>
        public int Length
        {
            get { if (m_times == null) { return 0; } return m_times.Length; }
        }
        /// <summary>
        /// Current Time Index
        /// </summary>
        public int Index { get { return m_index; } }
        /// <summary>
        /// Current Time value from the Time Array
        /// </summary>
        public DateTime Value
        {
            get
            {
                if (m_times == null) return DateTime.MinValue;
                // An index past the end reads as DateTime.MinValue instead of throwing.
                if (m_index >= m_times.Count()) return DateTime.MinValue;
                return m_times[m_index];
            }
            // Writes into the stored array itself, so a caller holding the array from Times sees
            // the change.
            set { m_times[m_index] = value; }
        }
        /// <summary>
        /// Base Date for julian Time
        /// </summary>
        public DateTime BaseDate { get { return m_base; } set { m_base = value; } }

        /// <summary>
        /// We define the TBEGIN coming from the INI file.
        /// Note: This is not the TBEGIN of the times list, rather the julian used for BCFlow time computations.
        /// </summary>
        public double TBEGIN { set { m_TBEGIN = value; } }
        /// <summary>
        /// Owner of the Time Array.
        /// </summary>
        public object Parent { get { return m_parent; } set { m_parent = value; } }
        /// <summary>
        /// Calling Control of the Time Array
        /// </summary>
        public object Control { get { return m_control; } set { m_control = value; } }
        /// <summary>
        /// Defines if Time is Julian or DateTime
        /// </summary>
        public bool IsJulian { get { return m_julian; } set { m_julian = value; } }
        /// <summary>
        /// Precision of the Value when Displayed as Julian
        /// </summary>
        public int Precision { get { return m_precision; } set { m_precision = value; } }
        /// <summary>
        /// Format of Time as string
        /// </summary>
        public string Format { get { return m_format; } set { m_format = value; } }
        /// <summary>
        /// Defines if Time Window Scroll is going on ((true->Calling InitializeView() is ommitted))
        /// </summary>
        public bool IsTimeWS { get { return m_isTimeWS; } set { m_isTimeWS = value; } }
        /// <summary>
        /// When merging time, two times with in the tolerance are regarded as the same.
        /// </summary>
        public double Tolerance { get { return m_tolerance; } set { m_tolerance = (value < 0 ? 1.0 : value); } }

        /// <summary>
        /// Logs the Time Array from Existing Data either has been passed as Julian-Double or with Dates.
        /// </summary>
        public TimeArray(object parent, double[] times, DateTime basedate, double TBEGIN, bool julian = false)
        {
            m_parent = parent;
            m_julian = julian;
            // The conversion uses the basedate argument, so assigning m_base afterwards does not
            // change the stored times. No OnTimeChanged is raised here, because the index is
            // already 0.
            SetTimes(times, basedate);
            m_base = basedate;
            m_TBEGIN = TBEGIN;
        }
        public TimeArray(object parent, DateTime[] times, bool julian = false)
        {
            m_parent = parent;
            m_julian = julian;
            SetTimes(times);
        }

        /// <summary>
        /// Resets the Time Array
        /// </summary>
        public void Reset()
        {
            m_times = null;
            m_index = 0;
        }

        /// <summary>
        /// Returns time at the index (nullified)
        /// </summary>
        public DateTime GetTime(int index = -1)
        {
            // With the default index of -1 this always returns DateTime.MinValue. A null array or
            // an out-of-range index returns the same.
            if (m_times == null || index < 0 || index >= m_times.Length) return DateTime.MinValue;
            return m_times[index];
        }

        /// <summary>
        /// Returns time at the index as Julian
        /// </summary>
        public double GetTime(DateTime basedate, int index = -1)
        {
            // Days after basedate, rounded to 6 decimals (about 0.09 s). For example, 36 hours
            // after basedate gives 1.5. An invalid index measures from DateTime.MinValue and gives
            // a large negative value.
            return Math.Round(GetTime(index).Subtract(basedate).TotalDays, 6);
        }

        /// <summary>
        /// Sets the Current index
        /// </summary>
        public void SetTimeIndex(int index, object caller)
        {
            // A null array, an out-of-range index or the current index leaves m_index unchanged
            // and raises no event.
            if (!(m_times == null || index < 0 || index >= m_times.Length) && (m_index != index))
            {
                m_index = index;
                TimeChanged(caller, null);
            }
        }
        /// <summary>
        /// Setst the current index by searching for the supplied date
        /// </summary>
        /// <returns></returns>
        public int SetTimeValue(DateTime time, object caller)
        {
            // Null or empty times select index 0.
            int selected = SearchByTime(time);
            if (m_index != selected)
            {
                m_index = selected;
                TimeChanged(caller, null);
            }
            return m_index;
        }

        /// <summary>
        /// Returns the Times as Julian
        /// </summary>
        public double[] GetTimes(DateTime basedate)
        {
            if (m_times == null) return null;
            int cnt = m_times.Length;
            double[] julians = new double[cnt];
            for (int i = 0; i < cnt; i++)
            {
                // Unlike GetTime(basedate, index), these values are not rounded.
                julians[i] = m_times[i].Subtract(basedate).TotalDays;
            }
            return julians;
        }

        /// <summary>
        /// Sets the time array and rewinds the time index to zero
        /// </summary>
        public void SetTimes(DateTime[] times)
        {
            // The array is stored as given, without copying or sorting. The event fires only when
            // the old index was not 0 and the new array is non-empty. A null or empty array leaves
            // m_index as it was.
            m_times = times;
            SetTimeIndex(0, null);
        }

        /// <summary>
        /// Sets the Time Array and rewind the time index to zero
        /// </summary>
        public void SetTimes(double[] times, DateTime basedate)
        {
            m_times = ToDateTime(times, basedate);
            SetTimeIndex(0, null);
        }

        /// <summary>
        /// Each value is days after basedate, so 0.25 adds 6 hours. Null or empty input gives null.
        /// One value that takes a date out of DateTime range makes the whole result null.
        /// </summary>
        public static DateTime[] ToDateTime(double[] times, DateTime basedate)
        {
            if (times == null) return null;
            int cnt = times.Length;
            if (cnt == 0) return null;
            DateTime[] dates = new DateTime[cnt];
            try
            {
                for (int i = 0; i < cnt; i++)
                {
                    dates[i] = basedate.AddDays(times[i]);
                }
                return dates;
            }
            catch { return null; }
        }

        /// <summary>
        /// Request Loader to Rescan the Times First
        /// </summary>
        public void Reload()
        {
            // Only raises ReScanTimes; the handlers do the rescanning.
            if (ReScanTimes != null) ReScanTimes(this, null);
        }

        public void MergeTimes(double[] times, DateTime basedate)
        {
            if (times == null) return;
            int cnt = times.Length;
            if (cnt == 0) return;

            // With no current times, the new ones are taken as given and stay unsorted.
            if (m_times == null || m_times.Length == 0)
            {
                SetTimes(times, basedate);
                return;
            }

            DateTime[] dates = ToDateTime(times, basedate);

            // Union lists the existing times first, then the new ones it does not treat as
            // duplicates. The sort restores ascending order. m_index is not moved, so it may now
            // point at a different time.
            m_times = m_times.Union(dates, new TimeComparer()).ToArray();
            Array.Sort(m_times);
        }

        /// <summary>
        /// Finds the Closest Time Index Matching to the Supplied Value
        /// </summary>
        private int SearchByTime(double value, DateTime basedate)
        {
            int selected = 0;
            DateTime date = basedate.AddDays(value);

            if (!(m_times == null || m_times.Length == 0))
            {
                int total = m_times.Length;
                if (date < m_times[0])
                {
                    selected = 0;
                }
                else if (date > m_times[total - 1])
                {
                    selected = total - 1;
                }
                else
                {
                    double dist;
                    double mindist = double.MaxValue;
                    for (int i = 0; i < total; i++)
                    {
                        dist = Math.Abs(m_times[i].Subtract(date).TotalDays);
                        if (mindist > dist)
                        {
                            mindist = dist;
                            selected = i; //that is the index:
                        }
                    }
                }
            }
            return selected;
        }

        /// <summary>
        /// Finds the Closest Time Index Matching to the Supplied Value
        /// </summary>
        private int SearchByTime(DateTime time)
        {
            int selected = 0;

            if (!(m_times == null || m_times.Length == 0))
            {
                int total = m_times.Length;
                if (time < m_times[0])
                {
                    selected = 0;
                }
                else if (time > m_times[total - 1])
                {
                    selected = total - 1;
                }
                else
                {
                    double dist;
                    double mindist = double.MaxValue;
                    for (int i = 0; i < total; i++)
                    {
                        dist = Math.Abs(m_times[i].Subtract(time).TotalDays);
                        if (mindist > dist)
                        {
                            mindist = dist;
                            selected = i; //that is the index
                        }
                    }
                }
            }
            return selected;
        }

        /// <summary>
        /// Request Trigger for All to update
        /// </summary>
        public void TimeChanged(object sender, EventArgs e)
        {
            if (OnTimeChanged != null) OnTimeChanged(sender, e);
        }

        public override string ToString()
        {
            if (m_times == null || m_times.Length == 0)
            {
                // With no times, this shows BaseDate plus TBEGIN as text in Format. When IsJulian,
                // it shows TBEGIN rounded to 6 decimals instead.
                if (!IsJulian) return m_base.AddDays(m_TBEGIN).ToString(Format);
                return Math.Round(m_TBEGIN, 6).ToString();
            }

            // Pulls an out-of-range index back to the last time without raising OnTimeChanged.
            if (m_index >= m_times.Count()) m_index = m_times.Count() - 1;
            if (m_julian)
            {
                double t = m_times[m_index].Subtract(m_base).TotalDays;
                // Precision 4 gives the format F4, so 1.25 days shows as "1.2500".
                string f = string.Format("F{0}", m_precision);
                return t.ToString(f);
            }
            return m_times[m_index].ToString(m_format);
        }

        public string ToStringNoFormat()
        {
            if (m_times == null || m_times.Length == 0) return "";
            if (m_julian)
            {
                double t = m_times[m_index].Subtract(m_base).TotalDays;
                // Uses default double and DateTime formatting; Precision and Format are not
                // applied.
                return t.ToString();
            }
            return m_times[m_index].ToString();
        }
        public string GetTimeString(int timeIdx)
        {
            if (m_times == null) return "";
            if (m_julian)
            {
                double t = m_times[timeIdx].Subtract(m_base).TotalDays;
                string f = string.Format("F{0}", m_precision);
                return t.ToString(f);
            }
            return m_times[timeIdx].ToString(m_format);
        }
        #region File I/O

        public void WriteIniFile(StreamWriter fo, string Section)
        {
            fo.WriteLine("[{0}]", Section);
            fo.WriteLine("IsJulian={0}", m_julian);
            fo.WriteLine("Precision={0}", m_precision);
            fo.WriteLine("Format={0}", m_format);
        }
        /// <summary>
        /// Reads the keys WriteIniFile writes. Missing keys give IsJulian true and Precision 3,
        /// which differ from the field initial values false and 4.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, string Prefix = "")
        {
            m_julian = fi.ReadBoolean(Section, "IsJulian", true);
            m_precision = fi.ReadInteger(Section, "Precision", 3);
            m_format = fi.ReadString(Section, "Format", StringConstants.FormatDate);
        }
    
        #endregion
    }
}
