using System;

namespace EVRALIX.EFDC
{
  /// <summary>
  /// Run time settings. The duration is stored as NTC periods of TREF seconds, and TBEGIN is in
  /// TCON units after the base date.
  /// </summary>
  public class Timing
  {
    private readonly Func<EVRALIX.Data.InputDataModels.RunControl.Timing> m_run;  // the run's timing (the cards and the Timing editor fill it)
    private DateTime m_basedate { get => m_run().BaseDate; set => m_run().BaseDate = value; }
    public int NLTC;    // Number of loops in calibration (2=>DO Optimization)
    public int NTTC;    // Number of time steps for current model computation
    public int NTCNB;      //NTCNB - Number of time steps between the printout of miscellaneous information to the run status window
    public int NTCVB;      //NTCVB - Flag controlling the printout verbosity to the run status window.
    public int NTSMMT;     //NTSMMT - Number of time steps over which time step history variables calculated using compute_variable time-averaging are tabulated.
    public int NTC { get => m_run().NumberRefPeriods; set => m_run().NumberRefPeriods = value; }     // Time Loop Count - Timing.Length * 86400 / Timing.TREF
    public int NTSPTC { get => m_run().NTSPTC; set => m_run().NTSPTC = value; } // Time Steps required per Time Constant (TREF)
    public int NTCPP = 10;  // Time Constants (TREF) per Plot
    public int NTSTBC = 4;  // Time Steps between TIMESERIES and REPORTS
    public int NFLTMT = 1;  // Forward Lagged Time Step [Yes=1, No=0]
    public int NDRYSTP;     //NDRYSTP - Flag controlling when the hydrodynamic model equations should be modified at wet/dry boundaries.
    public int NRAMPUP = 1000;     // Number of Steps for Ramping until full time step
    public int NUPSTEP = 2;        // Number of Steps between Ramping Updates
    public double TBEGIN { get => m_run().StartTime; set => m_run().StartTime = value; }    // Starting time from .baseDate in TCON (days, hours, minutes, seconds)
    public double TCON { get => m_run().TimeConversion; set => m_run().TimeConversion = value; }   // Number of Seconds in Time Constant - e.g. Input in Days
    public double TREF { get => m_run().RefTimePeriod; set => m_run().RefTimePeriod = value; }   // Computational Time Step in Seconds
    public double DTSSFAC;      //Stability Factor for internal/external mode DTSSFAC - Ratio of internal to external time steps.
    public double DTSSDHDT = 0.3; // Stability Factor used to determine when model decreases/increases time steps
    public double VARYTHRESH;    // VARYTHRESH - Threshold criteria for predictor-corrector convergence
    public double DTMAX = 30;       // Maximum External Time Step
    public double VARYINC;       // VARYINC - Amount by which the threshold criteria is varied with each iteration of the prediction corrector algorithm.
    public double[][] TimeArrays;
    public string BASETIME = "00:00:00"; // Enforced By EFDC V66.15
    public double Length
    {
      // Length is in days; NTC 48 with TREF 3600 gives 2.
      get => NTC * TREF / 86400d;
      // The setter truncates: 1.5 days with TREF 86400 gives NTC 1.
      set => NTC = (int)(value * 86400.0 / TREF);
    }
    public string BASEDATE   // In 'yyyy/MM/dd' form
    {
      get => m_basedate.ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDate);
      // An unparsable string sets the base date to DateTime.MinValue.
      set { DateTime.TryParse(value, out var d); m_basedate = d; }
    }
    public double TEND  // End calculated from Begin in TCON
    {
      // TBEGIN is converted from TCON units to days, then Length is added.
      get => TBEGIN * TCON / 86400.0 + Length;
    }
    public double TimeStep
    {
      // Seconds per step; TREF 86400 with NTSPTC 24 gives 3600. NTSPTC 0 gives infinity.
      get => TREF / NTSPTC;
    }
    public DateTime DateBase
    {
      get => m_basedate;
      set => m_basedate = value;
    }
    public DateTime DateBegin => m_basedate.AddSeconds(TBEGIN * TCON);
    public DateTime DateEnd => m_basedate.AddSeconds(TBEGIN * TCON + Length * 86400.0);

    public string TimeSpan
    {
      get { return String.Format("{0:G}", DateEnd.Subtract(DateBegin)); }
    }

    public string TimeUnits
    {
      get
      {
        // This is exact floating-point comparison, so any other TREF reports unknown.
        if (TREF == 604800) return "weeks";
        if (TREF == 86400) return "days";
        if (TREF == 3600) return "hours";
        if (TREF == 1800) return "half hours";
        if (TREF == 900) return "15 minutes";
        if (TREF == 60) return "minutes";
        if (TREF == 1.0) return "seconds";
        return "(Unknown TREF)";
      }
    }
    public Timing(Func<EVRALIX.Data.InputDataModels.RunControl.Timing> run)
    {
      m_run = run;
      // The base date defaults to 1 January of the current year.
      m_basedate = new DateTime(DateTime.Now.Year, 1, 1);
      NFLTMT = 1;          // Forward Variables are Updated upon R0S calls
      TREF = 86400;          // Time Reference Seconds
      TBEGIN = 0;          // 00:00, 1 st January in Year
      NTC = 1;              // Number of Time Steps of TREF
      BASETIME = "00:00:00";   // Enforced By EFDC V66.15
    }
    public void SetDuration(DateTime timeBegin, DateTime timeEnd)
    {
      TBEGIN = timeBegin.Subtract(m_basedate).TotalSeconds / TCON;
      var sec = timeEnd.Subtract(timeBegin).TotalSeconds;
      // Truncation drops any partial TREF period; 36 hours with TREF 86400 gives NTC 1.
      NTC = (int)(sec / TREF);
    }
  }
}
