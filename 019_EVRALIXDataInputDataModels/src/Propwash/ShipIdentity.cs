using System;
using System.Text.RegularExpressions;

namespace EVRALIX.Data.InputDataModels.Propwash
{
    public static class ShipIdentity
    {
        /// <summary>
        /// Only a four-digit year in parentheses at the very end counts, so "EVER SUCCESS (05)" and
        /// "(2005) EVER SUCCESS" carry no year.
        /// </summary>
        private static readonly Regex s_yearSuffix = new Regex(@"\s*\((\d{4})\)\s*$", RegexOptions.Compiled);
        private static readonly Regex s_spaces = new Regex(@"\s+", RegexOptions.Compiled);

        /// <summary>
        /// How many times the other record's length a ship's length may be before the
        /// two are taken for different hulls. Tugs are exempt from this check.
        /// </summary>
        public const float MaxAisLengthOverRegistered = 3f;

        /// <summary>
        /// Identity form of a ship name: trimmed, internal whitespace collapsed, a
        /// dangling period dropped ("THEODORE TUGBOAT." == "THEODORE TUGBOAT") and
        /// uppercased, so "THEODORE TUGBOAT" and "theodore  tugboat." are the same ship.
        /// </summary>
        public static string Normalize(string name)
        {
            // Null is read as empty. Only one trailing period goes, so "A.." becomes "A.".
            string normalized = s_spaces.Replace(name ?? "", " ").Trim();
            if (normalized.EndsWith('.'))
                normalized = normalized[..^1].TrimEnd();
            return normalized.ToUpperInvariant();
        }

        /// <summary>The name with a trailing build year removed: "EVER SUCCESS (2005)" becomes "EVER SUCCESS".</summary>
        public static string BaseName(string name) => Normalize(s_yearSuffix.Replace(name ?? "", ""));

        /// <summary>The build year a name carries, "EVER SUCCESS (2005)" → 2005; null when it has none.</summary>
        public static int? NameYear(string name)
        {
            Match match = s_yearSuffix.Match(name ?? "");
            return match.Success
                ? int.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)
                : null;
        }

        /// <summary>Same vessel name, ignoring case and whitespace.</summary>
        public static bool SameName(string a, string b)
        {
            string na = Normalize(a);
            // An empty name never matches, not even another empty name, so two unnamed records are
            // never the same ship.
            return na.Length > 0 && na == Normalize(b);
        }

        /// <summary>Same base name once any build year is taken off, "EVER SUCCESS (2005)" vs "EVER SUCCESS".</summary>
        public static bool SameBaseName(string a, string b)
        {
            string na = BaseName(a);
            return na.Length > 0 && na == BaseName(b);
        }

        /// <summary>
        /// The reason a hull cannot be this ship: a different IMO, or a different
        /// build year; null when there is no such evidence.
        /// </summary>
        public static string Conflict(ShipInfoData ship, ShipInfoData source)
        {
            // A missing IMO on either side is no evidence. Both values are compared in their
            // normalised form.
            if (ShipParticulars.Imo.ValueOf(ship) is string ours
                && ShipParticulars.Imo.ValueOf(source) is string theirs
                && ours != theirs)
                return $"IMO {theirs} differs from the ship's IMO {ours}";

            // Our year comes only from the ship's name. The source's year comes from its
            // year_built first, then from its name.
            int? ourYear = NameYear(ship.name);
            int? theirYear = YearOf(source);
            if (ourYear.HasValue && theirYear.HasValue && ourYear != theirYear)
                return $"built in {theirYear}, but the ship name says {ourYear}";

            return null;
        }

        /// <summary>
        /// True when two records are the same hull: no IMO/year conflict, and some
        /// registration identifier, IMO, USCG or call sign, in common.
        /// </summary>
        public static bool SameRegistration(ShipInfoData ship, ShipInfoData other)
        {
            bool Same(ShipParticular p) => p.HasValue(ship) && p.HasValue(other)
                && string.Equals((string)p.ValueOf(ship), (string)p.ValueOf(other), StringComparison.OrdinalIgnoreCase);
            // A conflict overrides any shared identifier. Without one, a single matching call sign
            // is enough.
            return Conflict(ship, other) == null
                && (Same(ShipParticulars.Imo) || Same(ShipParticulars.Uscg) || Same(ShipParticulars.CallSign));
        }

        /// <summary>
        /// True when the candidate record describes a different ship: a different IMO
        /// or build year, or a length that differs past anything plausible. A name is
        /// no help here.
        /// </summary>
        public static bool Contradicts(ShipInfoData ship, ShipInfoData candidate)
        {
            if (Conflict(ship, candidate) != null)
                return true;

            // Conflict reads the ship's year only from its name. This also compares the ship's own
            // year_built.
            int? ourYear = YearOf(ship);
            int? theirYear = YearOf(candidate);
            if (ourYear.HasValue && theirYear.HasValue && ourYear != theirYear)
                return true;

            if (ShipParticulars.Length.HasValue(ship) && ShipParticulars.Length.HasValue(candidate))
            {
                float ours = ship.length.Value;
                float theirs = candidate.length.Value;
                // A length that has grown by more than 15% of the candidate's, and by at
                // least 3 m, belongs to another hull.
                float growth = Math.Max(3f, 0.15f * theirs);
                // The first test fires only when the candidate is the longer record. A 100 m
                // candidate allows max(3, 15) = 15 m, so a ship of 84 m contradicts it. A 10 m
                // candidate allows 3 m, so a ship under 7 m contradicts it. The second test fires
                // the other way: against a 20 m candidate, a ship over 60 m contradicts unless it
                // is a tug.
                if (theirs - ours > growth)
                    return true;

                // A length far beyond the candidate's is another hull unless the ship is a tug.
                if (ours > MaxAisLengthOverRegistered * theirs
                    && !ShipPlausibility.IsTug(ship.type, ship.length))
                    return true;
            }

            // With no length on one side or the other, only IMO or build year can contradict.
            return false;
        }

        private static int? YearOf(ShipInfoData ship)
        {
            // int.Parse throws unless the YearBuilt rule admits only integer text.
            if (ShipParticulars.YearBuilt.HasValue(ship))
                return int.Parse(ship.year_built.Trim(), System.Globalization.CultureInfo.InvariantCulture);

            return NameYear(ship.name);
        }
    }
}
