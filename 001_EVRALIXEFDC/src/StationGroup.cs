using System;
using System.Collections.Generic;
using System.Drawing.Design;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Combine a collection of stations into a group of stations.
    /// We use this class so that we can add functionality to derived classes.
    /// </summary>
    public class StationGroup
    {
        /// <summary>
        /// A human readable name.  Named individually to facilatate editing properties and subsequently updating the list.
        /// </summary>
        public string Name;

        /// <summary>
        /// A unique digit for each station.  (Basically its list index)
        /// </summary>
        public int Index;

        /// <summary>
        /// List of all stations in this group
        /// </summary>
        public List<Station> Stations;

        /// <summary>
        /// Protected X value for summing all station x values.
        /// </summary>
        protected double m_X;

        /// <summary>
        /// Protected Y value for summing all station y values.
        /// </summary>
        protected double m_Y;

        /// <summary>
        /// This is the average monitoring point X position for all station in the group.
        /// </summary>
        public double X { get { return Stations != null && Stations.Count > 0  ? m_X / Stations.Count : double.NaN; } }

        /// <summary>
        /// This is the average monitoring point Y position for all station in the group.
        /// </summary>
        public double Y { get { return Stations != null && Stations.Count > 0 ? m_Y / Stations.Count : double.NaN; } }


        /// <summary>
        /// Base Constructor
        /// </summary>
        public StationGroup()
        {
            // An empty name lets the first Add supply one. X and Y read NaN until a station is
            // added.
            this.Name = "";
            m_X =m_Y = 0;
            this.Stations = new List<Station>();
        }

        /// <summary>
        /// Add new staion to this group.
        /// Make sure it has a name.
        /// </summary>
        /// <param name="stn"></param>
        public void Add(Station stn)
        {
            // Totals are kept as sums and divided by Stations.Count when read, so both must stay
            // in step. Stations added straight to the list skip these totals. Example: stations at
            // X=2 and X=6 give m_X=8 and X=4.
            m_X += stn.X;
            m_Y += stn.Y;
            this.Stations.Add(stn);
            // While the name is still empty, each added station offers its own name, so the first
            // station with a non-empty name sets it.
            if (string.IsNullOrEmpty(this.Name))
                this.Name = stn.Name;
            if (string.IsNullOrEmpty(this.Name) && this.Stations.Count > 0)
                this.Name = this.Stations[0].Name;

        }

    }
}
