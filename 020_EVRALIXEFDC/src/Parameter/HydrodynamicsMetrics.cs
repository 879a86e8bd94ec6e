/*
 * Defines model-metric parameters that derive dimensionless numbers, time steps and wave celerity
 * per cell from stored results. Each GetVerticallyAggregatedValues call fetches water depth for
 * the requested time and index. Where the metric needs them, it also fetches a time step or
 * velocity from the VelVec parameter, then hands these to the matching HydrodynamicModule routine
 * and wraps the single returned array in a one-element result. Froude, Richardson, density Froude
 * and Reynolds show a warning dialog and return null when velocity output is not ready, and every
 * velocity-based metric returns null if VelVec is absent. ReynoldsNumber also builds a per-cell
 * time series by calling its own aggregated method once per time index.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class CourantNumber : Parameter
    {
        public CourantNumber ( Model model ) : base( model, Parameters.Courant )
        {
            Name  = "Courant Number" ;
            Desc  = "Courant Number" ;
            Abbr  = "" ;
            Group = Group.ModelMetrics ;
            m_NC = 1 ;
            m_NK = 1 ;
            // Each metric supplies two unit entries. Celerity pairs meters per second with feet
            // per second, while the dimensionless metrics repeat the same unit twice.
            m_units = new[] { new UnitConversion.UnitDimensionless(), new UnitConversion.UnitDimensionless(), } ;
            m_3D      = View3DType.SurfaceGradient ;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D ;
        }

        public override float[][] GetVerticallyAggregatedValues ( double time , int timeIdx , LayerOptions lyrOpts , int[] cellIdx = null )
        {
            var deltaT = 0.0 ;

            // The first output index uses a fixed step of 2.0 instead of reading one. Later
            // indices take the step stored in OutputWS when that output exists, and otherwise the
            // configured model TimeStep.
            if (timeIdx == 0)
            {
                deltaT = 2.0 ;
            }
            else if (m_model.Results.OutputWS != null)
            {
                deltaT = m_model.Results.OutputWS.GetTimeStep(timeIdx) ;
            }
            else
            {
                deltaT = m_model.Timing.TimeStep ;
            }

            var depth = m_model.Results.GetWaterDepth(time , timeIdx , cellIdx , false , false) ;

            var cr = HydrodynamicModule.Courant(m_model , depth , deltaT , cellIdx) ;

            return new[] { cr, } ;
        }
    }

    public class FroudeNumber : Parameter
    {
        public FroudeNumber ( Model model ) : base(model, Parameters.Froude )
        {
            Name  = "Froude Number" ;
            Desc  = "Froude Number" ;
            Abbr  = "" ;
            Group = Group.ModelMetrics ;
            m_NC      = 1 ;
            m_NK      = model.Grid.KC ;
            m_units   = new[] { new UnitConversion.UnitDimensionless(), new UnitConversion.UnitDimensionless(), } ;
            m_3D      = View3DType.SurfaceGradient ;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D ;
        }

        public override float[][] GetVerticallyAggregatedValues ( double time , int timeIdx , LayerOptions lyrOpts , int[] cellIdx = null )
        {
            // Without velocity output the user sees a warning and null is returned, so every
            // caller must handle a null result.
            if (!m_model.Results.IsOutputVelReady)
            {
                DialogService.Show("There is no velocity output", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null ;
            }

            var depth = m_model.Results.GetWaterDepth(time , timeIdx , cellIdx , false , false) ;

            var       velParm = m_model.GetParameter(Parameters.VelVec) ;

            if (velParm == null)
                return null ;

            // Only the first two components of the vertically aggregated velocity are passed to
            // Froude.
            var vel  = velParm.GetVerticallyAggregatedValues(time , timeIdx , lyrOpts , cellIdx) ;
            var froude = HydrodynamicModule.Froude(m_model , depth , vel[0] , vel[1] , null) ;

            return new[] { froude, } ;
        }
    }

    public class RichardsonNumber : Parameter
    {
        public RichardsonNumber ( Model model ) : base( model, Parameters.Richardson )
        {
            Name  = "Richardson" ;
            Desc  = "Richardson Number" ;
            Abbr  = "" ;
            Group = Group.ModelMetrics ;
            m_NC = 1 ;
            m_NK = model.Grid.KC ;
            m_units = new[] { new UnitConversion.UnitDimensionless(), new UnitConversion.UnitDimensionless(), } ;
            m_3D      = View3DType.SurfaceGradient ;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D ;
        }

        public override float[][] GetVerticallyAggregatedValues ( double time , int timeIdx , LayerOptions lyrOpts , int[] cellIdx = null )
        {
            if (!m_model.Results.IsOutputVelReady)
            {
                DialogService.Show("There is no velocity output", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null ;
            }

            // The times come from the velocity output and are indexed by timeIdx below, so timeIdx
            // must lie within that output's time list.
            var times = m_model.Results.GetTimes(m_model.Results.OutputVel, false, null) ;

            var        depth   = m_model.Results.GetWaterDepth(time , timeIdx , cellIdx , false , false) ;
            var        velParm = m_model.GetParameter(Parameters.VelVec) ;

            if (velParm == null)
                return null ;
            
            // Unlike Froude, Richardson takes the values from GetValues rather than the vertically
            // aggregated ones, together with the time from the velocity output and
            // lyrOpts.LayerOption.
            var        vel     = velParm.GetValues(time , timeIdx , cellIdx) ;
            var        richN = HydrodynamicModule.Richardson(m_model , times[timeIdx] , timeIdx , depth , vel , lyrOpts.LayerOption , null) ;

            return new[] { richN, } ;
        }
    }

    public class TimeStepCFL : Parameter
    {
        public TimeStepCFL ( Model model ) : base(model, Parameters.CFLDeltaT )
        {
            Name  = "Courant-Friedrichs-Lewy Time Step" ;
            Desc  = "Courant-Friedrichs-Lewy Time Step" ;
            Abbr  = "" ;
            Group = Group.ModelMetrics ;
            m_NC = 1 ;
            m_NK = 1 ;
            m_units = new[] { new UnitConversion.UnitTimeSecond(), new UnitConversion.UnitTimeSecond(), } ;
            m_3D      = View3DType.SurfaceGradient ;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D ;
        }

        public override float[][] GetVerticallyAggregatedValues ( double time , int timeIdx , LayerOptions lyrOpts , int[] cellIdx = null )
        {
            var depth = m_model.Results.GetWaterDepth(time , timeIdx , cellIdx , false , false) ;

            // When velocity output is missing, CFL is still computed, using two zero-filled
            // velocity arrays of LC cells, rather than returning null as the other velocity
            // metrics do.
            if (!m_model.Results.IsOutputVelReady)
            {
                float[][] uc = null ;

                ArrayResize.Resize2D(ref uc, 2, m_model.Grid.LC) ;

                var results = HydrodynamicModule.CFLDeltaT(m_model , depth , uc[0] , uc[1] , null) ;

                return new[] { results, } ;
            }
            var velParm = m_model.GetParameter(Parameters.VelVec) ;
            if (velParm == null)
                return null ;
            var vel     = velParm.GetVerticallyAggregatedValues(time , timeIdx , lyrOpts , cellIdx) ;
            var cfl     = HydrodynamicModule.CFLDeltaT(m_model , depth , vel[0] , vel[1] , null) ;

            return new[] { cfl, } ;
        }
    }

    public class Celerity : Parameter
    {
        public Celerity ( Model model ) : base( model, Parameters.Celerity )
        {
            Name  = "Celerity" ;
            Desc  = "Wave Celerity" ;
            Abbr  = "" ;
            Group = Group.ModelMetrics ;
            m_NC = 1 ;
            m_NK = 1 ;
            m_units = new[] { new UnitConversion.UnitSpeedMeterPerSecond(), new UnitConversion.UnitSpeedFootPerSecond(), } ;
            m_3D      = View3DType.SurfaceGradient ;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D ;
        }

        public override float[][] GetVerticallyAggregatedValues ( double time , int timeIdx , LayerOptions lyrOpts , int[] cellIdx = null )
        {
            var dtWork = 0.0 ;

            // The stored per-output step is read only when IS2TIM is positive with a positive
            // DTSSFAC, or IS2TIM is zero with a positive VARYTHRESH. For example, IS2TIM 0 with
            // VARYTHRESH 0 falls through to Timing.TimeStep. TimeStep.GetTimeSeriesValues applies
            // the same test.
            if ((m_model.HydroModule.IS2TIM > 0 && m_model.Timing.DTSSFAC > 0) || (m_model.HydroModule.IS2TIM == 0 && m_model.Timing.VARYTHRESH > 0))
            {
                dtWork = m_model.Results.OutputWS.GetTimeStep(timeIdx) ;
            }
            else
            {
                dtWork = m_model.Timing.TimeStep ;
            }

            var waterDepth = m_model.Results.GetWaterDepth(time , timeIdx , cellIdx , false , false) ;
            var results = HydrodynamicModule.Celerity(m_model , waterDepth , dtWork , cellIdx) ;

            return new[] { results, } ;
        }
    }

    public class FroudeDensity : Parameter
    {
        public FroudeDensity ( Model model ) : base(model, Parameters.Density )
        {
            Name  = "Froude Density" ;
            Desc  = "Froude Density" ;
            Abbr  = "" ;
            Group = Group.ModelMetrics ;
            m_NC = 1 ;
            m_NK = model.Grid.KC ;
            m_units = new[] { new UnitConversion.UnitDensityKilogramPerCubicMeter(), new UnitConversion.UnitDensityKilogramPerCubicMeter() } ;
            m_3D      = View3DType.SurfaceGradient ;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D ;
        }

        public override float[][] GetVerticallyAggregatedValues ( double time , int timeIdx , LayerOptions lyrOpts , int[] cellIdx = null )
        {
            if (!m_model.Results.IsOutputVelReady)
            {
                DialogService.Show("There is no velocity output", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null ;
            }

            var times = m_model.Results.GetTimes(m_model.Results.OutputVel, false, null);
            var depth = m_model.Results.GetWaterDepth(time , timeIdx , cellIdx , false , false) ;
            var       velParm = m_model.GetParameter(Parameters.VelVec) ;

            if (velParm == null)
                return null ;
            
            // Takes the same inputs as RichardsonNumber (GetValues velocity, the velocity-output
            // time and the layer option) and passes them to HydrodynamicModule.Densimetric.
            var vel     = velParm.GetValues(time , timeIdx , cellIdx) ;
            var froude = HydrodynamicModule.Densimetric(m_model , times[timeIdx] , timeIdx , depth , vel , lyrOpts.LayerOption , null) ;

            return new[] { froude, } ;
        }
    }

    /// <summary>
    /// Reynolds number per cell; the time series form below fills values only for wet cells.
    /// </summary>
    public class ReynoldsNumber : Parameter
    {
        public ReynoldsNumber ( Model model ) : base( model, Parameters.ReynoldsNumber )
        {
            Name  = "Reynolds Number" ;
            Desc  = "Reynolds Number" ;
            Abbr  = "" ;
            Group = Group.ModelMetrics ;
            m_NC = 1 ;
            m_NK = model.Grid.KC ;
            m_3D      = View3DType.SurfaceGradient ;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D ;
        }

        public override float[][] GetVerticallyAggregatedValues ( double time , int timeIdx , LayerOptions lyrOpts , int[] cellIdx = null )
        {
            if (!m_model.Results.IsOutputVelReady)
            {
                DialogService.Show("There is no velocity output", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null ;
            }

            var times = m_model.Results.GetTimes(m_model.Results.OutputVel, false, null);
            var depth = m_model.Results.GetWaterDepth(time , timeIdx , cellIdx , false , false) ;
            var       velParm = m_model.GetParameter(Parameters.VelVec) ;

            if (velParm == null)
                return null ;
            
            var vel     = velParm.GetValues(time , timeIdx , cellIdx) ;
            var re = HydrodynamicModule.ReynoldsNumber(m_model , times[timeIdx] , timeIdx , depth , vel , lyrOpts.LayerOption , null) ;

            return new[] { re, } ;
        }

        /// <summary>
        /// Builds a cells × times × 3 array. For each time index it loads depth and this
        /// parameter's aggregated Reynolds number, and writes that value into all three slots of a
        /// cell. cellIdx must be non-null, because its Length sizes the result.
        /// </summary>
        public override float[][][] GetTimeSeriesValues ( int timeIdxBegin , ref int timeIdxEnd , LayerOptions lyrOpts , int[] cellIdx , IODiagnostic m_diag = null )
        {
            float[][][] results = null ;
            var         nc      = cellIdx.Length ;

            float waterDepth ;
            float[] depth = null ;

            int     ic, t, nl, nTimeWork ;
            float[][] s2;

            // Each output file is opened only if it was closed, and these flags remember that, so
            // only files opened here are closed at the end.
            var storedOutWS = m_out != null && m_out.IsOpened ;
            if (m_out != null && storedOutWS == false)
            {
                m_out.Open(false);
            }

            var outWS = m_model.Results.OutputWS ;
            var storedHydroWS = outWS!= null && outWS.IsOpened ;
            if (outWS != null && storedHydroWS == false)
            {
                outWS.Open(false);
            }

            var times = m_model.GetTimes(ID, false, null, -1);

            // Clamps the end index to the last stored time. For example, a requested end of 120
            // with 100 stored times becomes 99.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd ;

            // With no stored times, the model's TBEGIN and TEND are used instead, and every step
            // in the loop is requested at TBEGIN.
            var tBegin = times == null ? m_model.Timing.TBEGIN : times[timeIdxBegin] ;
            var tEnd   = times == null ? m_model.Timing.TEND : times[timeIdxEnd] ;


            nTimeWork = timeIdxEnd - timeIdxBegin + 1 ;
            ArrayResize.Resize3D(ref results, nc, nTimeWork, 3) ;
            
            if (m_diag != null)
                m_diag.Reset(nTimeWork) ;

            Utilities.isEscape = false ;
            
            for (t = 0; t < nTimeWork; t++)
            {
                nl = timeIdxBegin + t ;
                
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // On Escape, or when a step yields null, nTimeWork and the ref timeIdxEnd are
                    // cut back to the last completed index. For example, begin 10, end 20 and an
                    // escape at t = 3 leave timeIdxEnd at 12, while rows from t = 3 onward of the
                    // already sized array stay zero.
                    nTimeWork  = t ;
                    timeIdxEnd = nl - 1 ;
                    break ;
                }
                // tBegin is reused as the time of the current step, while tEnd keeps the range end
                // for the progress text.
                tBegin = times == null ? m_model.Timing.TBEGIN : times[nl];
            

                depth = m_model.Results.GetWaterDepth(tBegin , nl , cellIdx , false , false) ;

                s2    = GetVerticallyAggregatedValues(tBegin , nl , lyrOpts , cellIdx) ;

                if (s2 == null)
                {
                    nTimeWork  = t ;
                    timeIdxEnd = nl - 1 ;
                    break ;
                }

                for (ic = 0; ic < nc; ic++)
                {
                    var c = cellIdx == null ? ic : cellIdx[ic] ;
                    var lc    = m_model.Grid.Cells[c] ;

                    // Depth from results is preferred; the cell's own Depth is the fallback when
                    // no depth array is returned.
                    waterDepth = depth != null ? depth[ic] : lc.Depth ;

                    for (var il = 0; il < results[ic][t].Length; il++)
                    {
                        // Only cells above the dry depth HOFF are written; drier cells keep
                        // zero.
                        if (waterDepth > m_model.HOFF)
                        {
                            results[ic][t][il] = s2[0][ic] ;
                        }
                    }
                }

                if (m_diag != null)
                    m_diag.UpdateText(nTimeWork, t, tBegin, tEnd, true) ;
            }

            if (m_out != null && storedOutWS == false)
            {
                m_out.Close();
            }

            if (outWS != null && storedHydroWS == false)
            {
                outWS.Close();
            }

            return results ;
        }
    }

    public class ChanelIndex : Parameter
    {
        /// <summary>
        /// Only metadata is set here, since no value method is overridden.
        /// </summary>
        public ChanelIndex ( Model model ) : base(model , Parameters.ChanelIndex )
        {
            Name    = "Chanel Index" ;
            Desc    = "Chanel Index" ;
            Abbr    = "" ;
            Group   = Group.ModelMetrics ;
            m_NC    = 1 ;
            m_NK    = 1 ;
            m_units = new[] { new UnitConversion.UnitDimensionless(), new UnitConversion.UnitDimensionless() } ;
            m_3D    = View3DType.SurfaceShade ;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D ;
        }
    }
}
