/*
 * Supplies atmospheric forcing values to the parameter framework, reading them from the model's
 * atmospheric module: a base class plus air pressure, air temperature and humidity variants.
 * Constructors set display metadata, one class, one layer and the view modes, and the subclasses
 * add units and valid ranges. Snapshot values come from AtmModule.GetComponents for this
 * parameter's ID. Time series walk the model's saved result times and pull either one chosen
 * atmospheric series or values for a list of cells. Air pressure also passes its snapshot through
 * the cyclone pressure field when cyclones are enabled.
 */
#region

using System;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

#endregion

namespace EVRALIX.EFDC.Parameter
{
    public class Atmospheric : Parameter
    {
        public Atmospheric(Model model, Parameters id) : base(model, id)
        {
            Name = "Atmospheric";
            Desc = "Atmospheric";
            Abbr = "";

            Group = Group.Atmospheric;

            m_NC = 1;
            m_NK = 1;

            m_3D = View3DType.SurfaceShade;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // The cell list is passed as null, and the returned array becomes the single class row
            // values[0], which matches m_NC of 1.
            float[] v = m_model.AtmModule.GetComponents(ID, time, null);
            var values = new float[1][];
            values[0] = v;
            return values;
        }

        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            float[][][] values = null;
            double[] times = m_model.Results.Times;
            // The end index is clamped to the last saved time and written back through ref, so the
            // caller learns the range actually used. T counts both ends: begin 5 and end 9 give 5
            // steps.
            timeIdxEnd = times == null ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1);
            int T = timeIdxEnd - timeIdxBegin + 1;
            // Without a cell list, one row is produced and it holds the selected atmospheric
            // series.
            int nc = cellIdx == null || cellIdx.Length < 1 ? 1 : cellIdx.Length;

            if (times == null)
            {
                return null;
            }

            int t, ti;
            float[] tVals;
            double time;
            double endTime = times[timeIdxEnd];

            // The array is shaped values[cell][time][0]; the last dimension of one matches the
            // single layer.
            ArrayResize.Resize3D(ref values, nc, T, 1);
           
            // An out-of-range ClassOption falls back to series 0; for example, ClassOption 3 with
            // two series reads ASER[0].
            int n = lyrOpts.ClassOption < 0 || lyrOpts.ClassOption >= m_model.AtmModule.ASER.Count ? 0 : lyrOpts.ClassOption;

            if (m_diag != null)
            {
                m_diag.Reset(T);
            }

            // The escape flag is cleared first so that a cancel from an earlier load does not stop
            // this one.
            Utilities.isEscape = false;

            // Begin iterating through time-interval
            for (t = 0; t < T; t++)
            {
                ti = timeIdxBegin + t;

                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // On cancel, T and the ref end index shrink to the steps already filled; for
                    // example, stopping at t = 3 from begin 5 reports an end of 7.
                    T = t;
                    timeIdxEnd = ti - 1;
                    break;
                }

                time = times[ti];

                if (cellIdx == null || cellIdx.Length == 0) // Use the selected atmospheric series
                {
                    values[0][t][0] = m_model.AtmModule.ASER[n].GetComponents(ID, time);
                }
                else // Select atmospheric data for specified modelcells.                 
                {
                    tVals = m_model.AtmModule.GetComponents(ID, time, cellIdx);

                    // A null result for the cell list abandons the whole series instead of
                    // returning rows that are only partly filled.
                    if (tVals == null) { return null; }

                    for (int i = 0; i < nc; i++)
                    {
                        // The i-th returned value goes into row i, so tVals must hold at least nc
                        // entries.
                        values[i][t][0] = tVals[i];
                    }
                }

                if (m_diag != null)
                {
                    m_diag.UpdateText(T, t, time, endTime);
                }
            }

            return values;
        }
    }

    public class AirPressure : Atmospheric
    {
        public AirPressure(Model model) : base(model, Parameters.AtmPressure)
        {
            Name = "Air Pressure";
            Desc = "Barometric Pressure";
            Abbr = "Pa";
            Group = Group.Atmospheric;

            m_NC = 1;
            m_NK = 1;

            m_units = new Units[2];
            m_units[0] = new UnitPressureMillibar();
            m_units[1] = new UnitPressureMilliMercury();
            m_ValidMin = 0f;

            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[] v = m_model.AtmModule.GetComponents(ID, time, null);

            // With cyclones enabled, a zero array of LC cells is created when the atmospheric
            // series gives no values, so CyclonePressureField always receives an array to work on
            // by ref.
            if (m_model.IsCycloneOn && m_model.Cyclone != null)
            {
                if (v == null)
                {
                    int LC = m_model.Grid.LC;
                    v = new float[LC];
                    Array.Clear(v, 0, LC);
                }

                m_model.Cyclone.CyclonePressureField(time, ref v);
            }

            var values = new float[1][];
            values[0] = v;
            return values;
        }
    }

    public class AirTemperature : Atmospheric
    {
        public AirTemperature(Model model) : base(model, Parameters.AtmTemp)
        {
            Name = "Air Temperature";
            Desc = "Dry Bulb Temperature";
            Abbr = "Ta";
            Group = Group.Atmospheric;

            m_NC = 1;
            m_NK = 1;

            m_units = new Units[2];
            m_units[0] = new UnitTemperatureCelsius();
            m_units[1] = new UnitTemperatureFahrenheit();
            // -273.15 °C is absolute zero, the lowest physically possible air temperature.
            m_ValidMin = -273.15f;

            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }
    }

    public class RelativeHumidity : Atmospheric
    {
        public RelativeHumidity(Model model) : base(model, Parameters.AtmHumidity)
        {
            Name = "Air Humidity";
            Desc = "Relative Humidity";
            Abbr = "RH";
            Group = Group.Atmospheric;

            m_NC = 1;
            m_NK = 1;

            // Both unit slots hold a fraction, so switching units leaves relative humidity on the
            // 0 to 1 scale set by the limits below.
            m_units = new Units[2];
            m_units[0] = new UnitFraction();
            m_units[1] = new UnitFraction();
            m_ValidMin = 0f;
            m_ValidMax = 1f;

            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }
    }
}
