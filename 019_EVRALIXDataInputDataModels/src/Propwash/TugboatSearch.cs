using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Data.InputDataModels.Propwash
{
    /// <summary>
    /// One row of the tugboat information site's search results.
    /// </summary>
    public sealed record TugboatSearchRow(string Name, string Imo, string Href, string OfficialNumber = "");

    /// <summary>
    /// Finds the tugboat information pages that describe a ship.
    /// </summary>
    public static class TugboatSearch
    {
        public const int MaxCandidates = 4;

        /// <summary>Whether the ship may be a tug and so is worth a tugboat information search.</summary>
        public static bool IsCandidate(ShipInfoData ship)
        {
            var r = VesselGroupResolver.Resolve(ship.type, ship.length);
            // An unresolved CSV group is searched too, since the vessel might be a tug.
            return r.Group == PropwashVesselGroup.Tugboat || r.CsvGroup == "Not Available";
        }

        /// <summary>
        /// The hull's own identifier, payload for the site search (an IMO number first,
        /// then a USCG official number, then the vessel name) or <c>null</c> when none
        /// of the three is on the ship.
        /// </summary>
        public static string SearchKey(ShipInfoData ship)
        {
            // The pattern matches only a non-null string, so an IMO number always takes
            // precedence.
            if (ShipParticulars.Imo.ValueOf(ship) is string imo)
                return imo;
            if (ShipParticulars.Uscg.HasValue(ship))
                return ship.USCG.Trim();
            string name = ShipIdentity.Normalize(ship.name);
            // A name that normalizes to nothing gives no key.
            return ShipParticulars.Name.HasValue(ship) && name.Length > 0 ? name : null;
        }

        /// <summary>
        /// Rows worth fetching, chosen without fetching anything: the registry number
        /// is unique, a name is narrowed by the page's own names, and the result is
        /// capped at one row per hull and <see cref="MaxCandidates"/> rows.
        /// </summary>
        public static IReadOnlyList<TugboatSearchRow> Candidates(IEnumerable<TugboatSearchRow> rows, ShipInfoData ship)
        {
            List<TugboatSearchRow> list;
            if (ShipParticulars.Imo.ValueOf(ship) is string imo)
                list = NarrowByName(rows.Where(r => r.Imo.Trim() == imo).ToList(), ship);
            else if (ShipParticulars.Uscg.HasValue(ship))
            {
                string uscg = ship.USCG.Trim();
                list = NarrowByName(rows.Where(r => r.OfficialNumber.Trim() == uscg).ToList(), ship);
            }
            else if (ShipParticulars.Name.HasValue(ship))
            {
                var exact = rows.Where(r => ShipIdentity.SameName(r.Name, ship.name)).ToList();
                // When the ship's name carries a year and exact matches exist, only those are
                // kept. Otherwise any row with the same base name is taken.
                list = ShipIdentity.NameYear(ship.name).HasValue && exact.Count > 0
                    ? exact : rows.Where(r => ShipIdentity.SameBaseName(r.Name, ship.name)).ToList();
            }
            else
                list = [];

            // Duplicates are removed before the cap, so up to four distinct hulls are kept.
            return OnePerHull(list).Take(MaxCandidates).ToList();
        }

        // Rows with the same name and hull number collapse to the first. The hull number
        // is the official number, else the IMO number, else the row's link.
        private static IEnumerable<TugboatSearchRow> OnePerHull(IEnumerable<TugboatSearchRow> rows)
            => rows.GroupBy(r => (ShipIdentity.Normalize(r.Name), HullNumber(r))).Select(g => g.First());

        private static string HullNumber(TugboatSearchRow row)
        {
            // Only ASCII digits are kept, and zeros are trimmed from both ends, so "0012300" gives
            // "123".
            static string Digits(string s) => new string(s.Where(c => c is >= '0' and <= '9').ToArray()).Trim('0');
            string n = Digits(row.OfficialNumber);
            if (n.Length == 0)
                n = Digits(row.Imo);
            // A row with no number in either field is merged only with rows that share its link.
            return n.Length > 0 ? n : row.Href;
        }

        private static List<TugboatSearchRow> NarrowByName(List<TugboatSearchRow> list, ShipInfoData ship)
        {
            // An empty or single-row list, or a ship with no name, is returned unchanged.
            if (list.Count <= 1 || !ShipParticulars.Name.HasValue(ship))
                return list;
            var exact = list.Where(r => ShipIdentity.SameName(r.Name, ship.name)).ToList();
            if (exact.Count == 0)
                exact = list.Where(r => ShipIdentity.SameBaseName(r.Name, ship.name)).ToList();
            // Narrowing never turns a non-empty list into an empty one.
            return exact.Count > 0 ? exact : list;
        }

        /// <summary>
        /// The page that describes the ship: the one whose registration numbers the
        /// ship wears, else the only one the ship does not contradict; otherwise no
        /// guess and an explanation, since two tugs of one name are two hulls until a
        /// number says otherwise.
        /// </summary>
        /// <param name="ship">The hull being completed.</param>
        /// <param name="pages">The fetched pages, already deduplicated.</param>
        /// <param name="note">Set when nothing is returned.</param>
        public static ShipInfoData Choose(ShipInfoData ship, IReadOnlyList<ShipInfoData> pages, out string note)
        {
            note = null;
            if (pages.Count == 0)
                return null;

            // A registration match wins outright; the first such page in list order is taken.
            if (pages.FirstOrDefault(p => ShipIdentity.SameRegistration(ship, p)) is { } certain)
                return certain;

            var consistent = pages.Where(p => !ShipIdentity.Contradicts(ship, p)).ToList();
            // With an IMO or USCG number on the ship, the first consistent page is taken even if
            // several remain. Without one, only a single consistent page is accepted.
            if (ShipParticulars.Imo.HasValue(ship) || ShipParticulars.Uscg.HasValue(ship) || consistent.Count == 1)
            {
                if (consistent.Count == 0)
                    note = "Tugboat Information: the page for " + SearchKey(ship) + " does not match the ship";
                return consistent.FirstOrDefault();
            }

            // Without a number to tell two tugs of one name apart there is no page to use.
            string baseName = ShipIdentity.BaseName(ship.name);
            note = consistent.Count == 0
                ? "Tugboat Information: no tug named " + baseName + " matches the ship"
                : $"Tugboat Information: {consistent.Count} tugs are named {baseName}; enter the IMO or USCG number to pick one";
            return null;
        }

        /// <summary>
        /// Drops a page's hull depth when it is not less than the beam.
        /// </summary>
        public static void CleanPage(ShipInfoData page)
        {
            // -999 is the missing-value sentinel. A depth equal to the beam is dropped as well.
            if (ShipParticulars.HullDepth.HasValue(page) && ShipParticulars.Beam.HasValue(page) && page.hull_depth >= page.beam)
                page.hull_depth = -999;
        }
    }
}
