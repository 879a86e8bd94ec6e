/*
 * Pairs a harmonic constituent with a HarmonicsCalculator and a series index that picks one slot
 * in the amplitude, phase and Pfx lists of its three HarmonicForcing objects. The indexed
 * properties read 0 when a slot is missing and pad with zeros on write. Amplitude1/Phase1 map to
 * HarmonicForcing0, Amplitude2/Phase2 to HarmonicForcing1, and Amplitude3/Phase3/Pfx to
 * HarmonicForcing2. Prediction checks the forcing's first amplitude and phase and then hands off
 * to Calculator, which must already hold its speed and arguments.
 */
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions.Open;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace EVRALIX.EFDC.Calculators
{
    public class CalculatedHarmonicConstituent : HarmonicConstituent, ICloneable
    {
        /// <summary>
        /// Shared by all seven indexed properties; 0 until SetSeriesIndex changes it, and it is not
        /// range-checked.
        /// </summary>
        [JsonIgnore] private int _harmonicSeriesIdx;
        /// <summary>
        /// The parameterless and (id, name) constructors leave this null, so it must be assigned
        /// before Prediction is called.
        /// </summary>
        [JsonIgnore] public HarmonicsCalculator Calculator { get; set; }

        /// <summary>
        /// The getter falls back to 0 when the forcing, the list or the slot is absent. The setter
        /// has no null guard and pads with zeros first: at index 2 with a one-item list it appends
        /// two zeros (count 3), then writes slot 2.
        /// </summary>
        [JsonIgnore] public double Amplitude1
        {
            get => HarmonicForcing0?.Amplitudes?.ElementAtOrDefault(_harmonicSeriesIdx) ?? 0;
            set
            {
                while (HarmonicForcing0.Amplitudes.Count <= _harmonicSeriesIdx)
                {
                    HarmonicForcing0.Amplitudes.Add(0);
                }

                HarmonicForcing0.Amplitudes[_harmonicSeriesIdx] = value;
            }
        }

        [JsonIgnore] public double Phase1
        {
            get => HarmonicForcing0?.Phases?.ElementAtOrDefault(_harmonicSeriesIdx) ?? 0;
            set
            {
                while (HarmonicForcing0.Phases.Count <= _harmonicSeriesIdx)
                {
                    HarmonicForcing0.Phases.Add(0);
                }

                HarmonicForcing0.Phases[_harmonicSeriesIdx] = value;
            }
        }

        /// <summary>
        /// Same pad-then-write pattern as Amplitude1, against HarmonicForcing1.
        /// </summary>
        [JsonIgnore] public double Amplitude2
        {
            get => HarmonicForcing1?.Amplitudes?.ElementAtOrDefault(_harmonicSeriesIdx) ?? 0;
            set
            {
                while (HarmonicForcing1.Amplitudes.Count <= _harmonicSeriesIdx)
                {
                    HarmonicForcing1.Amplitudes.Add(0);
                }

                HarmonicForcing1.Amplitudes[_harmonicSeriesIdx] = value;
            }
        }

        [JsonIgnore] public double Phase2
        {
            get => HarmonicForcing1?.Phases?.ElementAtOrDefault(_harmonicSeriesIdx) ?? 0;
            set
            {
                while (HarmonicForcing1.Phases.Count <= _harmonicSeriesIdx)
                {
                    HarmonicForcing1.Phases.Add(0);
                }

                HarmonicForcing1.Phases[_harmonicSeriesIdx] = value;
            }
        }

        /// <summary>
        /// Same pattern again, against HarmonicForcing2.
        /// </summary>
        [JsonIgnore] public double Amplitude3
        {
            get => HarmonicForcing2?.Amplitudes?.ElementAtOrDefault(_harmonicSeriesIdx) ?? 0;
            set
            {
                while (HarmonicForcing2.Amplitudes.Count <= _harmonicSeriesIdx)
                {
                    HarmonicForcing2.Amplitudes.Add(0);
                }

                HarmonicForcing2.Amplitudes[_harmonicSeriesIdx] = value;
            }
        }

        [JsonIgnore] public double Phase3
        {
            get => HarmonicForcing2?.Phases?.ElementAtOrDefault(_harmonicSeriesIdx) ?? 0;
            set
            {
                while (HarmonicForcing2.Phases.Count <= _harmonicSeriesIdx)
                {
                    HarmonicForcing2.Phases.Add(0);
                }

                HarmonicForcing2.Phases[_harmonicSeriesIdx] = value;
            }
        }


        /// <summary>
        /// Stored in HarmonicForcing2 next to the Amplitude3/Phase3 lists and indexed by the same
        /// slot.
        /// </summary>
        [JsonIgnore] public double Pfx
        {
            get => HarmonicForcing2?.Pfxs?.ElementAtOrDefault(_harmonicSeriesIdx) ?? 0;
            set
            {
                while (HarmonicForcing2.Pfxs.Count <= _harmonicSeriesIdx)
                {
                    HarmonicForcing2.Pfxs.Add(0);
                }

                HarmonicForcing2.Pfxs[_harmonicSeriesIdx] = value;
            }
        }

        public CalculatedHarmonicConstituent()
        {
            HarmonicForcing0 = new HarmonicForcing();
            HarmonicForcing1 = new HarmonicForcing();
            HarmonicForcing2 = new HarmonicForcing();
        }

        /// <summary>
        /// The forcing objects are shared by reference with the source, so indexed writes change it
        /// too. Speed uses the first of: a positive given speed, the TideConstants entry for an
        /// in-range ID, 3600*360/Period, or 0. For example, speed 0, an out-of-range ID and Period
        /// 43200 give 30. Calculator stays null.
        /// </summary>
        public CalculatedHarmonicConstituent(HarmonicConstituent harmonicConstituent)
        {
            ID = harmonicConstituent.ID;
            Name = harmonicConstituent.Name;
            Period = harmonicConstituent.Period;

            Speed = (harmonicConstituent.Speed > 0)
                ? harmonicConstituent.Speed
                : (ID >= 0 && ID < TideConstants.Count)
                    ? TideConstants.Tides[ID].Speed
                    :
                    (harmonicConstituent.Period > 0)
                        ? 3600 * 360 / harmonicConstituent.Period
                        : 0.0;

            HarmonicForcing0 = harmonicConstituent.HarmonicForcing0;
            HarmonicForcing1 = harmonicConstituent.HarmonicForcing1;
            HarmonicForcing2 = harmonicConstituent.HarmonicForcing2;
        }

        /// <summary>
        /// Speed keeps its default and Calculator stays null.
        /// </summary>
        public CalculatedHarmonicConstituent(int id, string name)
        {
            ID = id;
            Name = name;
            HarmonicForcing0 = new HarmonicForcing();
            HarmonicForcing1 = new HarmonicForcing();
            HarmonicForcing2 = new HarmonicForcing();
        }

        /// <summary>
        /// Trailing whitespace is removed from the name. ComputeSpeed also caches the speed inside
        /// the calculator, and Prediction later relies on that cache.
        /// </summary>
        public CalculatedHarmonicConstituent(int id, string name, HarmonicsCalculator calculator)
        {
            ID = id;
            Name = name.TrimEnd();
            HarmonicForcing0 = new HarmonicForcing();
            HarmonicForcing1 = new HarmonicForcing();
            HarmonicForcing2 = new HarmonicForcing();
            Calculator = calculator;
            Speed = calculator.ComputeSpeed();
        }

        /// <summary>
        /// Redirects every indexed property to another slot without touching the stored lists.
        /// </summary>
        public void SetSeriesIndex(int seriesIdx)
        {
            _harmonicSeriesIdx = seriesIdx;
        }

        /// <summary>
        /// The format comes from the global TideConstants.LabelID: 1 shows the speed to six
        /// decimals, 2–5 show the period in days, hours, minutes or seconds, and any other value
        /// shows the name only.
        /// </summary>
        public string GetLabel()
        {
            if (TideConstants.LabelID == 1)
            {
                return string.Format("{0} {1:F6} °/hr", Name, Speed);
            }
            if (TideConstants.LabelID == 2)
            {
                return string.Format("{0} {1:F3} days", Name, Days);
            }
            if (TideConstants.LabelID == 3)
            {
                return string.Format("{0} {1:F3} hrs", Name, Hours);
            }
            if (TideConstants.LabelID == 4)
            {
                return string.Format("{0} {1:F3} min", Name, Minutes);
            }
            if (TideConstants.LabelID == 5)
            {
                return string.Format("{0} {1:F3} sec", Name, Seconds);
            }
            return Name;
        }

        /// <summary>
        /// Only the first amplitude and phase are read here, not the series slot. NaN comes back
        /// when the forcing or a list is null or its first value is NaN. An empty list yields 0, so
        /// it still reaches the calculator.
        /// </summary>
        public double Prediction(double time, HarmonicForcing harmonicForcing = null)
        {
            harmonicForcing = harmonicForcing ?? HarmonicForcing0;

            var amp = harmonicForcing?.Amplitudes?.FirstOrDefault() ?? double.NaN;
            var peh = harmonicForcing?.Phases?.FirstOrDefault() ?? double.NaN;

            if (double.IsNaN(amp) || double.IsNaN(peh))
                return double.NaN;

            return Calculator.Prediction(time, harmonicForcing);
        }

        /// <summary>
        /// MemberwiseClone copies the scalars and the series index. The forcings and the calculator
        /// are then replaced by their own Clone results, so they are not shared with the original.
        /// </summary>
        public object Clone()
        {
            var clone = (CalculatedHarmonicConstituent)this.MemberwiseClone();
            clone.HarmonicForcing0 = this.HarmonicForcing0?.Clone();
            clone.HarmonicForcing1 = this.HarmonicForcing1?.Clone();
            clone.HarmonicForcing2 = this.HarmonicForcing2?.Clone();
            clone.Calculator = this.Calculator?.Clone();

            return clone;
        }
    }
}
