/*
 * Exposes the computational time step as a single time series read from OutputWS, which the
 * constructor assigns to m_out. GetTimeSeriesValues opens that output if needed and reads one step
 * per time index, or uses the fixed model step when the variable-step flags are off. It closes the
 * output again only if it opened it.
 */
using EVRALIX.Common;
using EVRALIX.Common.Plotting;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class TimeStep : Parameter
    {
        public TimeStep ( Model model ) : base( model, Parameters.TimeStep )
        {
            Name  = "Time Step" ;
            Desc  = "Computational Time Step" ;
            Abbr  = "Δt" ;
            Group = Group.ModelMetrics ;
            m_NC = 1 ;
            m_NK = 1 ;
            m_units = new[] { new UnitConversion.UnitTimeSecond(), new UnitConversion.UnitTimeSecond(), } ;
            m_out   = model.Results.OutputWS ;
            m_3D    = View3DType.None ;
            ViewOpt = VIEW_TS ;
        }

        public override float[][][] GetTimeSeriesValues ( int timeIdxBegin , ref int timeIdxEnd , LayerOptions lyrOpts , int[] cellIdx , IODiagnostic m_diag = null )
        {
            float[][][] results = null ;

            int i, nTimeWork ;
            float deltaT ;
            i = 0 ;

            var times = m_model.Results.GetTimes(m_out, false, null) ;
            
            // Clamps to the stored times. For example, begin 5 and end 100 with 50 stored times
            // give an end of 49 and an nTimeWork of 45.
            timeIdxEnd = System.Math.Min(timeIdxEnd, times.Length - 1) ;
            
            nTimeWork = timeIdxEnd - timeIdxBegin + 1 ;
            nTimeWork = System.Math.Min(nTimeWork, times.Length) ;

            // The step is model-wide, so a single series is built whatever cellIdx holds: results
            // is 1 × nTimeWork × 1.
            ArrayResize.Resize3D(ref results, 1, nTimeWork, 1) ;
            
            bool isOpened = m_out != null && m_out.IsOpened ;
            if (m_out != null && isOpened == false)
            {
                m_out.Open(false);
            }
            
            if (m_diag != null)
                m_diag.Reset(nTimeWork) ;
            
            Utilities.isEscape = false ;
            
            for (int t = 0; t < nTimeWork; t++)
            {
                i = timeIdxBegin + t ;
                
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // Escape shortens the series and reports the last loaded index back through
                    // the ref timeIdxEnd.
                    nTimeWork  = t ;
                    timeIdxEnd = i - 1 ;
                    break ;
                }

                if ((m_model.HydroModule.IS2TIM > 0 && m_model.Timing.DTSSFAC > 0) || (m_model.HydroModule.IS2TIM == 0 && m_model.Timing.VARYTHRESH > 0))
                {
                    // The cast relies on m_out being the OutputWS assigned in the constructor.
                    deltaT = ((OutputWS)m_out).GetTimeStep(i) ;
                }
                else
                {
                    deltaT = (float) m_model.Timing.TimeStep ;
                }

                results[0][t][0] = deltaT ;
                
                if (m_diag != null)
                    m_diag.UpdateText(nTimeWork, t, times[i], times[timeIdxEnd], true) ;
            }

            if (m_out != null && isOpened == false)
            {
                m_out.Close();
            }

            return results ;
        }
    }
}
