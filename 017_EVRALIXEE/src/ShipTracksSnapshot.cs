/*
 * Captures a ship list's members and each ship's track list plus a clone of its contents, so
 * Restore can put them back into the same list objects.
 */
using System.Collections.Generic;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    internal sealed class ShipTracksSnapshot
    {
        private readonly List<ShipInfo> m_list;
        private readonly List<ShipInfo> m_ships;
        private readonly List<List<ShipTrack>> m_trackLists = new();
        private readonly List<List<ShipTrack>> m_trackCopies = new();

        public ShipTracksSnapshot(List<ShipInfo> ships)
        {
            m_list = ships;
            // Copies the membership, because m_list itself is cleared and refilled on restore.
            m_ships = new List<ShipInfo>(ships);

            foreach (var ship in m_ships)
            {
                // Index i matches m_ships[i].
                m_trackLists.Add(ship.Tracks);
                m_trackCopies.Add(ship.Tracks?.DeepClone());
            }
        }

        public void Restore()
        {
            m_list.Clear();
            m_list.AddRange(m_ships);

            for (var i = 0; i < m_ships.Count; ++i)
            {
                var originalList = m_trackLists[i];

                if (originalList == null)
                {
                    // A ship with no track list at capture gets null back, even if one was
                    // assigned since.
                    m_ships[i].Tracks = null;
                }
                else
                {
                    // Refilling the original list keeps other holders of it in sync.
                    originalList.Clear();
                    originalList.AddRange(m_trackCopies[i]);
                    m_ships[i].Tracks = originalList;
                }
            }
        }
    }
}
