using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Common.TimeSeries {
/// <summary>
/// Accumulate statistics for error computations
/// </summary>
public class ErrorStat {
  /// <summary>
  /// Number of stats that are actually saved
  /// </summary>
  public const int NumStats = 46;
  /// <summary>
  /// Number of stats that are actually shown
  /// </summary>
  public const int ShowStats = 28;

  /// <summary>
  /// Raw stats data array
  /// </summary>
  protected double[] m_stats = new double[NumStats];

  /// <summary>
  /// Flag for whether a stat should be shown
  /// </summary>
  protected bool[] m_flags = new bool[ NumStats ];

  /// <summary>
  /// Array with observed values
  /// </summary>
  protected List<double> m_obs = new();

  /// <summary>
  /// Array with predicted values
  /// </summary>
  protected List<double> m_cmp = new();
  // Sums of x, y, x² and y² over the paired values only
  private double[ ] m_paired = new double[ 4 ];

  /// <summary>
  /// Retrieve stats by index
  /// </summary>
  /// <param name="idx">Stat array index</param>
  /// <returns>Stat value by index</returns>
  public double this[ int idx ] => (idx < 0 || idx >= NumStats) ? 0 : m_stats[ idx ];

  /// <summary>
  /// Flags for stats to be shown
  /// </summary>
  public bool[] Flags { get => m_flags; set => m_flags = value; }

  /// <summary>
  /// Time at the beginning of the evaluation period
  /// </summary>
  public double MinT => m_stats[ 0 ];

  /// <summary>
  /// Time at the end of the evaluation period
  /// </summary>
  public double MaxT => m_stats[ 1 ];

  /// <summary>
  /// Number of (observed, predicted) value pairs evaluated, should equal Obs.Count(), Cmp.Count()
  /// </summary>
  public double N => m_stats[ 2 ];

  /// <summary>
  /// Average of all observed values, usually computed by ComputeModel
  /// </summary>
  public double AvgX => m_stats[ 3 ];

  /// <summary>
  /// Average of all predicted values, usually computed by ComputeModel
  /// </summary>
  public double AvgY => m_stats[ 4 ];

  /// <summary>
  /// Minimum observed value
  /// </summary>
  public double MinX => m_stats[ 5 ];

  /// <summary>
  /// Minimum predicted value
  /// </summary>
  public double MinY => m_stats[ 6 ];

  /// <summary>
  /// Maximum observed value
  /// </summary>
  public double MaxX => m_stats[ 7 ];

  /// <summary>
  /// Maximum predicted value
  /// </summary>
  public double MaxY => m_stats[ 8 ];

  /// <summary>
  /// Standard deviation of observed values
  /// </summary>
  public double StdX => m_stats[ 9 ];

  /// <summary>
  /// Standard deviation of predicted values
  /// </summary>
  public double StdY => m_stats[ 10 ];

  /// <summary>
  /// Mean Error value
  /// </summary>
  public double ME => m_stats[ 11 ];

  /// <summary>
  /// Relative Mean Error value
  /// </summary>
  public double RME => m_stats[ 12 ];

  /// <summary>
  /// Mean Absolute Error
  /// </summary>
  public double MAE => m_stats[ 13 ];

  /// <summary>
  /// Maximum Absolute Error
  /// </summary>
  public double MaxAE => m_stats[ 14 ];

  /// <summary>
  /// Root Mean Squared Error
  /// </summary>
  public double RMSE => m_stats[ 15 ];

  /// <summary>
  /// Relative Root Mean Squared Error
  /// </summary>
  public double RRMSE => m_stats[ 16 ];

  /// <summary>
  /// Scaled Root Mean Squared Error
  /// </summary>
  public double SRMSE => m_stats[ 17 ];

  /// <summary>
  /// Centered Root Mean Squared Error
  /// </summary>
  public double CRMSE => m_stats[ 18 ];

  /// <summary>
  /// Nash-Sutcliffe Efficiency
  /// </summary>
  public double NSE => m_stats[ 19 ];

  /// <summary>
  /// RMSE Observable Standard Deviation Ratio
  /// </summary>
  public double RSR => m_stats[ 20 ];

  /// <summary>
  /// Kling-Gupta Efficiency
  /// </summary>
  public double KGE => m_stats[ 21 ];

  /// <summary>
  /// Coefficient of Efficiency
  /// </summary>
  public double COE => m_stats[ 22 ];

  /// <summary>
  /// Index of Agreement
  /// </summary>
  public double IOA => m_stats[ 23 ];

  /// <summary>
  /// Coefficient of Determination
  /// </summary>
  public double R2 => m_stats[ 24 ];

  /// <summary>
  /// Coefficient of Correlation
  /// </summary>
  public double R => m_stats[ 25 ];

  /// <summary>
  /// Regression Slope
  /// </summary>
  public double A => m_stats[ 26 ];

  /// <summary>
  /// Regression Intercept
  /// </summary>
  public double B => m_stats[ 27 ];

  /// <summary>
  /// Minimum error
  /// </summary>
  public double MinE => m_stats[ ShowStats ];

  /// <summary>
  /// Maximum error
  /// </summary>
  public double MaxE => m_stats[ ShowStats + 1 ];

  /// <summary>
  /// Minimum error observed value location
  /// </summary>
  public double MinEX => m_stats[ ShowStats + 2 ];

  /// <summary>
  /// Minimum error model value location
  /// </summary>
  public double MinEY => m_stats[ ShowStats + 3 ];

  /// <summary>
  /// Minimum error time
  /// </summary>
  public double MinET => m_stats[ ShowStats + 6 ];

  /// <summary>
  /// Maximum error observed value location
  /// </summary>
  public double MaxEX => m_stats[ ShowStats + 4 ];

  /// <summary>
  /// Maximum error model value location
  /// </summary>
  public double MaxEY => m_stats[ ShowStats + 5 ];

  /// <summary>
  /// Maximum error time
  /// </summary>
  public double MaxET => m_stats[ ShowStats + 7 ];

  /// <summary>
  /// Sum of observed values
  /// </summary>
  public double SumX => m_stats[ ShowStats + 8 ];

  /// <summary>
  /// Sum of predicted values
  /// </summary>
  public double SumY => m_stats[ ShowStats + 9 ];

  /// <summary>
  /// Sum of observed values squared
  /// </summary>
  public double SumX2 => m_stats[ ShowStats + 10 ];

  /// <summary>
  /// Sum of predicted values squared
  /// </summary>
  public double SumY2 => m_stats[ ShowStats + 11 ];

  /// <summary>
  /// Sum of observed values times predicted values
  /// </summary>
  public double SumXY => m_stats[ ShowStats + 12 ];

  /// <summary>
  /// Sum of error between predicted and observed values
  /// </summary>
  public double SumE => m_stats[ ShowStats + 13 ];

  /// <summary>
  /// Sum of square of error between predicted and observed values
  /// </summary>
  public double SumE2 => m_stats[ ShowStats + 14 ];

  /// <summary>
  /// Sum of absolute value of error between predicted and observed values
  /// </summary>
  public double SumAE => m_stats[ ShowStats + 15 ];

  /// <summary>
  /// Sum of difference of observed values from average
  /// </summary>
  public double SumDX => m_stats[ ShowStats + 16 ];

  /// <summary>
  /// Sum of difference of predicted values from average
  /// </summary>
  public double SumDY => m_stats[ ShowStats + 17 ];

  /// <summary>
  /// List of observed values
  /// </summary>
  public List<double> Obs => m_obs;

  /// <summary>
  /// List of predicted values
  /// </summary>
  public List<double> Cmp => m_cmp;

  /// <summary>
  /// Constructor
  /// </summary>
  public ErrorStat( ) {
    Clear( );
  }
  /// <summary>
  /// Clear out existing values, initializing so first values set min/max
  /// </summary>
  public void Clear( ) {
    // Accumulated sums start at zero; the min/max slots below are then seeded with opposite
    // extremes so the first added value always replaces them.
    Array.Clear( m_stats, 0, m_stats.Length );
    // Showing flags are reset on every clear, so any custom Flags must be set again after Clear.
    SetDefaultFlags( ref m_flags );
    m_obs.Clear( );
    m_cmp.Clear( );
    Array.Clear( m_paired, 0, m_paired.Length );
    m_stats[ 0 ] = double.MaxValue;
    m_stats[ 5 ] = double.MaxValue;
    m_stats[ 6 ] = double.MaxValue;
    m_stats[ ShowStats ] = double.MaxValue;
    m_stats[ 1 ] = double.MinValue;
    m_stats[ 7 ] = double.MinValue;
    m_stats[ 8 ] = double.MinValue;
    m_stats[ ShowStats + 1 ] = double.MinValue;
    m_stats[ ShowStats + 2 ] = double.MaxValue;
    m_stats[ ShowStats + 3 ] = double.MaxValue;
    m_stats[ ShowStats + 3 ] = double.MaxValue;
    m_stats[ ShowStats + 4 ] = double.MinValue;
    m_stats[ ShowStats + 5 ] = double.MinValue;
    m_stats[ ShowStats + 7 ] = double.MinValue;
  }

  /// <summary>
  /// Add a single predictor  value and time, collect stats
  /// </summary>
  /// <param name="cmp">Prediction value</param>
  /// <param name="time">Prediction Time</param>
  public void AddModel( double cmp, double time ) {
    // A NaN value is skipped but its time still widens the evaluation period.
    if( !double.IsNaN( cmp ) ) {
      m_stats[ ShowStats + 9 ] += cmp;
      m_stats[ ShowStats + 11 ] += cmp * cmp;
      if( m_stats[ 6 ] > cmp ) m_stats[ 6 ] = cmp;
      if( m_stats[ 8 ] < cmp ) m_stats[ 8 ] = cmp;
      m_cmp.Add( cmp );
    }
    if( !double.IsNaN( time ) ) {
      if( m_stats[ 0 ] > time ) m_stats[ 0 ] = time;
      if( m_stats[ 1 ] < time ) m_stats[ 1 ] = time;
    }
  }

  /// <summary>
  /// Add a single observation value and time, collect stats
  /// </summary>
  /// <param name="obs">Observation value</param>
  /// <param name="time">Observation Time</param>
  public void AddObserved( double obs, double time ) {
    if( !double.IsNaN( obs ) ) {
      m_stats[ ShowStats + 8 ] += obs;
      m_stats[ ShowStats + 10 ] += obs * obs;
      if( m_stats[ 5 ] > obs ) m_stats[ 5 ] = obs;
      if( m_stats[ 7 ] < obs ) m_stats[ 7 ] = obs;
      m_obs.Add( obs );
    }
    if( !double.IsNaN( time ) ) {
      if( m_stats[ 0 ] > time ) m_stats[ 0 ] = time;
      if( m_stats[ 1 ] < time ) m_stats[ 1 ] = time;
    }
  }

  /// <summary>
  /// Add a pair of observation and prediction value and time and indices, collect stats
  /// </summary>
  /// <param name="obs">Observation value</param>
  /// <param name="cmp">Prediction value</param>
  /// <param name="time">Comparison Time</param>
  /// <param name="obs_idx">Observation index</param>
  /// <param name="cmp_idx">Prediction index</param>
  public void Add( double obs, double cmp, double time, int obs_idx, int cmp_idx ) {
    // A pair counts only when both values are real numbers; a NaN on either side drops the whole
    // pair from every sum, extreme and list.
    if( !double.IsNaN( obs ) && !double.IsNaN( cmp ) ) {
      m_stats[ 2 ]++;
      // Error is signed as model minus observation, so a positive ME means the model reads high.
      double er = cmp - obs;
      double er2 = Math.Abs( er );
      m_stats[ ShowStats + 8 ] += obs;
      m_stats[ ShowStats + 9 ] += cmp;
      m_stats[ ShowStats + 13 ] += er;
      m_stats[ ShowStats + 11 ] += cmp * cmp;
      m_stats[ ShowStats + 10 ] += obs * obs;
      m_stats[ ShowStats + 12 ] += obs * cmp;
      m_paired[ 0 ] += obs; m_paired[ 1 ] += cmp; m_paired[ 2 ] += obs * obs; m_paired[ 3 ] += cmp * cmp;
      m_stats[ ShowStats + 14 ] += er * er;
      m_stats[ ShowStats + 15 ] += er2;
      if( m_stats[ 0 ] > time ) m_stats[ 0 ] = time;
      if( m_stats[ 1 ] < time ) m_stats[ 1 ] = time;
      if( m_stats[ 5 ] > obs ) m_stats[ 5 ] = obs;
      if( m_stats[ 7 ] < obs ) m_stats[ 7 ] = obs;
      if( m_stats[ 6 ] > cmp ) m_stats[ 6 ] = cmp;
      if( m_stats[ 8 ] < cmp ) m_stats[ 8 ] = cmp;
      // The observed and model indices and the time are only updated together with a new extreme,
      // so they always describe the same pair as the stored minimum or maximum error.
      if( m_stats[ ShowStats ] > er ) {
        m_stats[ ShowStats ] = er;
        m_stats[ ShowStats + 2 ] = obs_idx;
        m_stats[ ShowStats + 3 ] = cmp_idx;
        m_stats[ ShowStats + 6 ] = time;
      }
      if( m_stats[ ShowStats + 1 ] < er ) {
        m_stats[ ShowStats + 1 ] = er;
        m_stats[ ShowStats + 4 ] = obs_idx;
        m_stats[ ShowStats + 5 ] = cmp_idx;
        m_stats[ ShowStats + 7 ] = time;
      }
      if( m_stats[ 14 ] < er2 )
        m_stats[ 14 ] = er2;
      m_obs.Add( obs );
      m_cmp.Add( cmp );
    }
  }

  /// <summary>
  /// Compute errors by combining a collection of statistics, previously computed errors
  /// </summary>
  /// <param name="stats">Error statistics</param>
  public void ComputeErrorsVP( ErrorStat[ ] stats ) {
    // Per-stat values 11 to 27 are combined as an N-weighted average: each input adds value·N here
    // and the total is divided by the summed N afterwards.
    if( stats != null && stats.Length != 0 ) {
      for( int j = 0; j < stats.Length; j++ ) {  //sum up number of data, min, max values 
        ErrorStat stat = stats[ j ];
        m_stats[ 2 ] += stat[ 2 ];
        if( m_stats[ 0 ] > stat.MinT ) m_stats[ 0 ] = stat.MinT;
        if( m_stats[ 1 ] < stat.MaxT ) m_stats[ 1 ] = stat.MaxT;
        for( int k = 3; k < m_stats.Length; k++ ) {
          if( Utilities.IsBetween( k, 5, 8 ) || Utilities.IsBetween( k, 28, 35 ) || k == 14 ) {
            if( m_stats[ 5 ] > stat.MinX ) m_stats[ 5 ] = stat.MinX;
            if( m_stats[ 7 ] < stat.MaxX ) m_stats[ 7 ] = stat.MaxX;
            if( m_stats[ 6 ] > stat.MinY ) m_stats[ 6 ] = stat.MinY;
            if( m_stats[ 8 ] < stat.MaxY ) m_stats[ 8 ] = stat.MaxY;
            if( m_stats[ ShowStats ] > stat.MinE ) {
              m_stats[ ShowStats ] = stat.MinE;
              m_stats[ ShowStats + 2 ] = stat.MinEX;
              m_stats[ ShowStats + 3 ] = stat.MinEY;
              m_stats[ ShowStats + 6 ] = stat.MinET;
            }
            if( m_stats[ ShowStats + 1 ] < stat.MaxE ) {
              m_stats[ ShowStats + 1 ] = stat.MaxE;
              m_stats[ ShowStats + 4 ] = stat.MaxEX;
              m_stats[ ShowStats + 5 ] = stat.MaxEY;
              m_stats[ ShowStats + 7 ] = stat.MaxET;
            }
            if( m_stats[ 14 ] < stat.MaxAE ) m_stats[ 14 ] = stat.MaxAE;
          } else if( Utilities.IsBetween( k, 11, 27 ) ) {
            // Weighting by each input's pair count lets inputs of different sizes contribute in
            // proportion; two inputs with RMSE 1 over 10 pairs and 3 over 30 pairs give (10+90)/40
            // = 2.5.
            m_stats[ k ] += stats[ j ][ k ] * stats[ j ][ 2 ];
          }
        }
      }
      for( int i = 11; i <= 27; i++ ) {
        if( !Utilities.IsBetween( i, 5, 8 ) && !Utilities.IsBetween( i, 28, 35 ) && i != 14 )
          m_stats[ i ] = m_stats[ i ] / m_stats[ 2 ];
      }
    }
  }

  /// <summary>
  /// Add another Error Statistic to this one to create a combined statistic
  /// </summary>
  /// <param name="stats">Error statistic to add</param>
  public void AddModel( ErrorStat stats ) {
    // Only model-side sums, extremes and values are merged here; pair counts and error sums are
    // merged by Add.
    if( stats != null ) {
      m_stats[ ShowStats + 9 ] += stats.SumY;
      m_stats[ ShowStats + 11 ] += stats.SumY2;
      if( m_stats[ 6 ] > stats.MinY ) m_stats[ 6 ] = stats.MinY;
      if( m_stats[ 8 ] < stats.MaxY ) m_stats[ 8 ] = stats.MaxY;
      m_cmp.AddRange( stats.Cmp );
    }
  }

  /// <summary>
  /// Add another Error Statistic to this one to create a combined statistic
  /// </summary>
  /// <param name="stats">Error statistic to add</param>
  public void AddObserved( ErrorStat stats ) {
    if( stats != null ) {
      m_stats[ ShowStats + 8 ] += stats.SumX;
      m_stats[ ShowStats + 10 ] += stats.SumX2;
      if( m_stats[ 5 ] > stats.MinX ) m_stats[ 5 ] = stats.MinX;
      if( m_stats[ 7 ] < stats.MaxX ) m_stats[ 7 ] = stats.MaxX;
      m_obs.AddRange( stats.Obs );
    }
  }

  /// <summary>
  /// Add another Error Statistic to this one to create a combined statistic
  /// </summary>
  /// <param name="stats">Error statistic to add</param>
  public void Add( ErrorStat stats ) {
    // Both one-sided merges run first so the value lists and one-sided sums stay in step with the
    // paired sums merged below.
    AddModel( stats );
    AddObserved( stats );
    // Inputs with no pairs contribute only their one-sided values; their error extremes and time
    // bounds are not merged.
    if( stats != null && stats.N > 0 ) {
      m_stats[ 2 ] += stats.N;
      for( int k = 0; k < m_paired.Length; k++ ) m_paired[ k ] += stats.m_paired[ k ];
      m_stats[ ShowStats + 13 ] += stats.SumE;
      m_stats[ ShowStats + 12 ] += stats.SumXY;
      m_stats[ ShowStats + 14 ] += stats.SumE2;
      m_stats[ ShowStats + 15 ] += stats.SumAE;
      m_stats[ ShowStats + 16 ] += stats.SumDX;
      m_stats[ ShowStats + 17 ] += stats.SumDY;
      if( m_stats[ 0 ] > stats.MinT ) m_stats[ 0 ] = stats.MinT;
      if( m_stats[ 1 ] < stats.MaxT ) m_stats[ 1 ] = stats.MaxT;
      if( m_stats[ ShowStats ] > stats.MinE ) {
        m_stats[ ShowStats ] = stats.MinE;
        m_stats[ ShowStats + 2 ] = stats.MinEX;
        m_stats[ ShowStats + 3 ] = stats.MinEY;
        m_stats[ ShowStats + 6 ] = stats.MinET;
      }
      if( m_stats[ ShowStats + 1 ] < stats.MaxE ) {
        m_stats[ ShowStats + 1 ] = stats.MaxE;
        m_stats[ ShowStats + 4 ] = stats.MaxEX;
        m_stats[ ShowStats + 5 ] = stats.MaxEY;
        m_stats[ ShowStats + 7 ] = stats.MaxET;
      }
      if( m_stats[ 14 ] < stats.MaxAE ) m_stats[ 14 ] = stats.MaxAE;
    }
  }

  /// <summary>
  /// Compute values from comparison arrays
  /// </summary>
  /// <param name="timeBegin">Begin time</param>
  /// <param name="timeEnd">End time</param>
  public void ComputeModel( double timeBegin, double timeEnd ) {
    int n = m_cmp.Count;
    // With no values, the given period bounds replace the min/max time sentinels so the display
    // shows a sensible range.
    if( n < 1 ) { // no data ret len error
      m_stats[ 0 ] = timeBegin;
      m_stats[ 1 ] = timeEnd;
      return;
    }
    double sy = m_stats[ ShowStats + 9 ], sy2 = m_stats[ ShowStats + 11 ];
    // n·Σy² − (Σy)² equals n² times the population variance, so sqrt of it divided by n gives the
    // population standard deviation; for values 1,2,3: 3·14 − 36 = 6, sqrt(6)/3 ≈ 0.816.
    double nsinv = (n * sy2 - sy * sy), yavg = sy / n;
    // Rounding can make the spread term slightly negative when all values are equal; it is clamped
    // to zero before the square root.
    nsinv = (nsinv < 0) ? 0 : nsinv;
    double StdY = Math.Sqrt( nsinv ) / n;
    m_stats[ 4 ] = yavg;
    m_stats[ 10 ] = StdY;
  }

  /// <summary>
  /// Compute values from observation/data arrays
  /// </summary>
  /// <param name="timeBegin">Begin time</param>
  /// <param name="timeEnd">End time</param>
  public void ComputeObserved( double timeBegin, double timeEnd ) {
    int n = m_obs.Count;
    if( n < 1 ) { // no data ret len error
      m_stats[ 0 ] = timeBegin;
      m_stats[ 1 ] = timeEnd;
      return;
    }
    double sx = m_stats[ ShowStats + 8 ], sx2 = m_stats[ ShowStats + 10 ];
    double nsinv = (n * sx2 - sx * sx), xavg = sx / n;
    nsinv = (nsinv < 0) ? 0 : nsinv;
    double StdX = Math.Sqrt( nsinv ) / n;
    m_stats[ 3 ] = xavg;
    m_stats[ 9 ] = StdX;
  }

  /// <summary>
  /// Compute error statistics based on observational data, once all pairs added
  /// </summary>
  /// <param name="timeBegin">Begin time</param>
  /// <param name="timeEnd">End time</param>
  public void ComputeErrors( double timeBegin, double timeEnd ) {
    // Model and observed averages and spreads are computed first on their own, so they are
    // available even when no pairs exist.
    if( Cmp.Count > 0 ) ComputeModel( timeBegin, timeEnd );
    if( Obs.Count > 0 ) ComputeObserved( timeBegin, timeEnd );
    if( Cmp.Count > 0 && Obs.Count > 0 ) {
      // Lists may be filled by AddObserved/AddModel alone without any pair, so N can be zero even
      // when both lists hold values; then only the period bounds are set.
      if( N < 1 ) { // no data ret len error
        m_stats[ 0 ] = timeBegin;
        m_stats[ 1 ] = timeEnd;
        return;
      }
      double sx = m_paired[ 0 ], sy = m_paired[ 1 ],
        sx2 = m_paired[ 2 ], sy2 = m_paired[ 3 ], sxy = m_stats[ ShowStats + 12 ],
        se = m_stats[ ShowStats + 13 ], se2 = m_stats[ ShowStats + 14 ], sae = m_stats[ ShowStats + 15 ],
        minx = m_stats[ 5 ], maxx = m_stats[ 7 ];
      // The max(...,0) clamps guard against tiny negative results from floating-point cancellation
      // when all values are equal, so Math.Sqrt below never sees a negative argument; zero is the
      // outcome when every observed value is the same.
      double nsxinv = Math.Max( N * sx2 - sx * sx, 0 ),
        nsyinv = Math.Max( N * sy2 - sy * sy, 0 ),
        nsxy = (N * sxy - sx * sy);
      double xavg = sx / N, yavg = sy / N,
        bot2 = Math.Sqrt( nsxinv ) / N, top2 = Math.Sqrt( nsyinv ) / N, ME = se / N, MAE = sae / N;
      double RME = 100 * ME / xavg;
      // RRMSE is reported as 0 when the observed average is not positive, rather than dividing by
      // it.
      double RMSE = Math.Sqrt( se2 / N ), SRMSE = 100 * RMSE / (maxx - minx), RRMSE = (xavg > 0 ? 100 * RMSE / xavg : 0);
      // NSE compares squared error with the observed variance sum; with constant observations the
      // denominator is zero and NSE is reported as 0.
      double NSE = (sx2 - N * xavg * xavg) != 0 ? 1 - (se2 / (sx2 - N * xavg * xavg)) : 0;
      // r is the squared correlation, n·Sxy−Sx·Sy squared over the product of the two spread
      // terms; for pairs (1,2),(2,4),(3,6) this is 36/(6·24)… scaled, giving exactly 1.
      double r = nsxy * nsxy / (nsxinv * nsyinv);
      double A = nsxy / nsxinv, B = yavg - A * xavg;
      // With no spread in observed values the slope is undefined, so the regression falls back to
      // the identity line y = x.
      if( nsxinv <= 0 ) {
        A = 1;
        B = 0;
      }
      double AVG3X = 0, AVG3Y = 0;
      // The per-value deviation sums need the raw lists to line up one-to-one with the pairs; when
      // lists came from merged or separately added values and the counts differ, the previously
      // stored sums are reused instead.
      if( N > 0 && m_obs.Count == N && m_cmp.Count == N ) {
        for( int j = 0; j < N; j++ ) {
          AVG3X += Math.Abs( m_obs[ j ] - xavg );
          // Both deviation sums are measured from the observed average xavg, not from yavg; IOA
          // below divides by their total.
          AVG3Y += Math.Abs( m_cmp[ j ] - xavg );
        }
        m_stats[ ShowStats + 16 ] = AVG3X;
        m_stats[ ShowStats + 17 ] = AVG3Y;
      } else {
        AVG3X = m_stats[ ShowStats + 16 ];
        AVG3Y = m_stats[ ShowStats + 17 ];
      }
      double COE = 1 - sae / AVG3X;
      double IOA = 1 - sae / (AVG3X + AVG3Y);
      double R = nsxy < 0 ? -Math.Sqrt( r ) : Math.Sqrt( r );
      // Centered RMSE from the two standard deviations and R; for identical series the term under
      // the root is zero.
      double sigma = Math.Sqrt( bot2 * bot2 + top2 * top2 - 2 * R * bot2 * top2 );
      double RSR = RMSE / bot2;
      // KGE combines the correlation, the bias ratio of averages and the spread ratio; a perfect
      // match gives 1 − sqrt(0) = 1.
      double KGE = 1 - Math.Sqrt( Math.Pow( R - 1, 2 ) + Math.Pow( yavg / xavg - 1, 2 ) + Math.Pow( top2 / bot2 - 1, 2 ) );
      m_stats[ 3 ] = xavg;
      m_stats[ 4 ] = yavg;
      m_stats[ 11 ] = ME;
      m_stats[ 12 ] = RME;
      m_stats[ 13 ] = MAE;
      m_stats[ 15 ] = RMSE;
      m_stats[ 17 ] = SRMSE;
      m_stats[ 19 ] = NSE;
      m_stats[ 9 ] = bot2;
      m_stats[ 10 ] = top2;
      m_stats[ 16 ] = RRMSE;
      m_stats[ 18 ] = sigma;
      m_stats[ 20 ] = RSR;
      m_stats[ 21 ] = KGE;
      m_stats[ 22 ] = COE;
      m_stats[ 23 ] = IOA;
      m_stats[ 24 ] = r;
      m_stats[ 25 ] = R;
      m_stats[ 26 ] = A;
      m_stats[ 27 ] = B;
    }
  }

  /// <summary>
  /// Set the default statistics flags to be shown
  /// </summary>
  /// <param name="flags">Boolean array of stat flags</param>
  public static void SetDefaultFlags( ref bool[] flags ) {
    // A null array is replaced by one sized to the shown stats; an existing array keeps its
    // length, so it must hold at least 20 entries for the indices set below.
    flags = flags ?? new bool[ ShowStats ];
    Array.Clear( flags, 0, flags.Length );
    for( int k = 0; k < 5; k++ ) flags[ k ] = true;
    // By default the period, pair count, both averages, RMSE and NSE are shown.
    flags[ 15 ] = true; flags[ 19 ] = true;
  }

  /// <summary>
  /// Array of strings for display of stats
  /// </summary>
  /// <returns>String array of invariant stats</returns>
  public static string[ ] ErrorStats( ) {
    // Labels, headers and formats share the same index order as the stat array, so a stat index
    // selects matching text in all three.
    string[ ] stats = new string[ ShowStats ];
    stats[ 0 ] = "Starting Date/Time";
    stats[ 1 ] = "Ending Date/Time";
    stats[ 2 ] = "# Pairs";
    stats[ 3 ] = "Data average";
    stats[ 4 ] = "Model average";
    stats[ 5 ] = "Data minimum";
    stats[ 6 ] = "Model minmum";
    stats[ 7 ] = "Data maximum";
    stats[ 8 ] = "Model maximum";
    stats[ 9 ] = "Standard Deviation Observed";
    stats[ 10 ] = "Standard Deviation Predicted";
    stats[ 11 ] = "Mean Error (ME) or Mean Bias Error (MBE)";
    stats[ 12 ] = "Relative Mean Error (RME) or Percent Bias";
    stats[ 13 ] = "Mean Absolute Error (MAE)";
    stats[ 14 ] = "Maximum Absolute Error (MaxAE)";
    stats[ 15 ] = "Root Mean Square Error (RMSE)";
    stats[ 16 ] = "Relative Root Mean Square Error (RRMSE)";
    stats[ 17 ] = "Scaled Root Mean Square Error (SRMSE)";
    stats[ 18 ] = "Centered Root Mean Square Error (CRMSE)";
    stats[ 19 ] = "Nash-Sutcliffe Coefficient of Efficiency (NSE)";
    stats[ 20 ] = "RMSE-observations standard deviation ratio (RSR)";
    stats[ 21 ] = "Kling-Gupta Efficiency (KGE)";
    stats[ 22 ] = "Coefficient of Efficiency (COE)";
    stats[ 23 ] = "Index of Agreement (IOA)";
    stats[ 24 ] = "Coefficient of Determination (R²)";
    stats[ 25 ] = "Correlation Coefficient (R)";
    stats[ 26 ] = "Slope of Linear Regression (A)";
    stats[ 27 ] = "Intercept of Linear Regression (B)";
    return stats;
  }

  /// <summary>
  /// Array of strings containing display statistic headers
  /// </summary>
  /// <returns>A collection of 'column' headers</returns>
  public static string[ ] ErrorHeaders( ) {
    string[ ] stats = new string[ ShowStats ];
    stats[ 0 ] = "Starting<br/>Date/Time";
    stats[ 1 ] = "Ending<br/>Date/Time";
    stats[ 2 ] = "# Pairs";
    stats[ 3 ] = "Mean<br/>Observed";
    stats[ 4 ] = "Mean<br/>Predicted";
    stats[ 5 ] = "Min.<br/>Observed";
    stats[ 6 ] = "Min.<br/>Predicted";
    stats[ 7 ] = "Max.<br/>Observed";
    stats[ 8 ] = "Max.<br/>Predicted";
    stats[ 9 ] = "Std Dev.<br/>Observed";
    stats[ 10 ] = "Std Dev.<br/>Predicted";
    stats[ 11 ] = "Mean<br/>Error<br/>(ME)";
    stats[ 12 ] = "Relative<br/>Error (%)<br/>(RME)";
    stats[ 13 ] = "Mean<br/>Abs. Error<br/>(MAE)";
    stats[ 14 ] = "Maximum<br/>Abs. Error<br/>(MaxAE)";
    stats[ 15 ] = "RMS<br/>Error<br/>(RMSE)";
    stats[ 16 ] = "Relative-<br/>RMSE (%)<br/>(RRMSE)";
    stats[ 17 ] = "Scaled<br/>RMS Error (%)<br/>(SRMSE)";
    stats[ 18 ] = "Centered RMSE<br>(CRMSE)";
    stats[ 19 ] = "Nash-<br/>Sutcliffe<br/>(NSE)";
    stats[ 20 ] = "RMSE-Std Dev<br>Ratio (RSR)";
    stats[ 21 ] = "Kling-Gupta<br/>(KGE)";
    stats[ 22 ] = "Coefficient of<br/>Efficiency<br/>(COE)";
    stats[ 23 ] = "Index of<br/>Agreement<br/>(IOA)";
    stats[ 24 ] = "R-<br/>Squared";
    stats[ 25 ] = "R";
    stats[ 26 ] = "A";
    stats[ 27 ] = "B";
    return stats;
  }

  /// <summary>
  /// Array of strings of error stats for statistical output
  /// </summary>
  /// <returns>Error stat data array</returns>
  public static string[ ] ErrorFormat( ) {
    string[ ] stats = new string[ ShowStats ];
    // Formats with {1} expect a unit string as a second argument; percentages and dimensionless
    // coefficients take only the value.
    stats[ 0 ] = "Begin Day: {0:F3}";
    stats[ 1 ] = "End Day: {0:F3}";
    stats[ 2 ] = "Number of Data Pairs, N = {0}";
    stats[ 3 ] = "Data Average, X̅ = {0:F3} {1}";
    stats[ 4 ] = "Model Average, Y̅ = {0:F3} {1}";
    stats[ 5 ] = "Data Min., X̅ = {0:F3} {1}";
    stats[ 6 ] = "Model Min., Y̅ = {0:F3} {1}";
    stats[ 7 ] = "Data Max., X̅ = {0:F3} {1}";
    stats[ 8 ] = "Model Max., Y̅ = {0:F3} {1}";
    stats[ 9 ] = "Data Std Dev., SPO = {0:F3} {1}";
    stats[ 10 ] = "Model Std Dev., SPD = {0:F3} {1}";
    stats[ 11 ] = "Mean Error, ME = {0:F3} {1}";
    stats[ 12 ] = "Relative Error, RME = {0:F3} %";
    stats[ 13 ] = "Mean Absolute Error, MAE = {0:F3} {1}";
    stats[ 14 ] = "Maximum Absolute Error, MaxAE = {0:F3} {1}";
    stats[ 15 ] = "Root Mean Square Error, RMSE = {0:F3} {1}";
    stats[ 16 ] = "Relative Root Mean Square Error, RRMSE = {0:F3} %";
    stats[ 17 ] = "Scaled Root Mean Square Error, SRMSE = {0:F3} %";
    stats[ 18 ] = "Centered Root Mean Square Error, CRMSE = {0:F3}";
    stats[ 19 ] = "Nash-Sutcliffe Coefficient, NSE = {0:F3}";
    stats[ 20 ] = "RMSE-Std Dev Ratio, RSR = {0:F3}";
    stats[ 21 ] = "Kling-Gupta Efficiency, KGE = {0:F3}";
    stats[ 22 ] = "Coefficient of Efficiency, COE = {0:F3}";
    stats[ 23 ] = "Index of Agreement, IOA = {0:F3}";
    stats[ 24 ] = "Coefficient of Determination, R2 = {0:F3}";
    stats[ 25 ] = "Coefficient of Correlation, R = {0:F3}";
    stats[ 26 ] = "Regression Slope, A = {0:F3}";
    stats[ 27 ] = "Regression Intercept, B = {0:F3} {1}";
    return stats;
  }
}
}
