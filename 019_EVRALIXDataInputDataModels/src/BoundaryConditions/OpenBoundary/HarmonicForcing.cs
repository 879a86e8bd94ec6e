/*
 * Holds one set of harmonic forcing values as parallel lists of amplitudes, phases and pfx values,
 * one entry per harmonic series. The get and set helpers take a 1-based series ID and map it to a
 * list index. They return 0.0 or do nothing when the ID is out of range, so they never grow the
 * lists. Clone copies all three lists and the private Pfxs flag, so changes to the copy do not
 * reach the original.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using FluentValidation;
using EVRALIX.Common.Enums;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary
{
    public class HarmonicForcing
    {
        [JsonProperty("amplitude")]
        public List<double> Amplitudes { get; set; } = new List<double>();

        [JsonProperty("phase")]
        public List<double> Phases { get; set; } = new List<double>();

        /// <summary>
        /// Backs ShouldSerializePfxs. It is set only through SetShouldSerializePfxs and is carried
        /// across by Clone.
        /// </summary>
        private bool _shouldSerializePfxs;

        [JsonProperty("pfx"), JsonIgnore]
        public List<double> Pfxs { get; set; } = new List<double>();

        public HarmonicForcing() { }

        public void Clear()
        {
            Amplitudes.Clear();
            Phases.Clear();
            Pfxs.Clear();
        }

        public HarmonicForcing Clone()
        {
            var result = new HarmonicForcing()
            {
                Amplitudes = new List<double>(Amplitudes),
                Phases = new List<double>(Phases),
                Pfxs = new List<double>(Pfxs)
            };
            result.SetShouldSerializePfxs(ShouldSerializePfxs());
            return result;
        }

        public bool ShouldSerializePfxs()
        {
            return _shouldSerializePfxs;
        }

        public void SetShouldSerializePfxs(bool shouldSerialize)
        {
            _shouldSerializePfxs = shouldSerialize;
        }

        public double GetAmplitude(int seriesID)
        {
            // Series IDs start at 1, so seriesID 1 reads Amplitudes[0]. A seriesID of 0, or one
            // past Count, returns 0.0 instead of throwing.
            int idx = seriesID - 1;
            if (Amplitudes == null || idx < 0 || idx >= Amplitudes.Count)
            {
                return 0.0;
            }
            return Amplitudes[idx];
        }

        public void SetAmplitude(int seriesID, double value)
        {
            int idx = seriesID - 1;
            // A null list is replaced with an empty one, after which every index is out of range
            // and the value is dropped.
            if (Amplitudes == null)
            {
                Amplitudes = new List<double>();
            }
            // Writes only inside the current range. With three amplitudes, SetAmplitude(4, x) is
            // silently ignored, so callers must size the list first.
            if (idx >= 0 && idx < Amplitudes.Count)
            {
                Amplitudes[idx] = value;
            }
        }

        public double GetPhase(int seriesID)
        {
            int idx = seriesID - 1;
            if (Phases == null || idx < 0 || idx >= Phases.Count)
            {
                return 0.0;
            }
            return Phases[idx];
        }

        public void SetPhase(int seriesID, double value)
        {
            // Uses the same 1-based mapping as SetAmplitude, with the same silent drop for
            // out-of-range IDs.
            int idx = seriesID - 1;
            if (Phases == null)
            {
                Phases = new List<double>();
            }
            if (idx >= 0 && idx < Phases.Count)
            {
                Phases[idx] = value;
            }
        }
        public bool Validate()
        {
            var validator = new HarmonicForcingValidator();
            var result = validator.Validate(this);
            if (!result.IsValid)
            {
                foreach (var failure in result.Errors)
                {
                    Console.WriteLine($"{nameof(HarmonicForcing)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return result.IsValid;
        }
    }
    /// <summary>
    /// No rules are defined, so Validate on a HarmonicForcing returns true and prints nothing.
    /// </summary>
    public class HarmonicForcingValidator : AbstractValidator<HarmonicForcing>
    {
        public HarmonicForcingValidator()
        {
        }
    }
}
