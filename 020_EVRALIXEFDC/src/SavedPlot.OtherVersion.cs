/*
 * Holds one saved plot's name, data file, type, time and used flag, and fills them from an INI
 * section. A plot gets a default name, a copy of another plot, or values from ReadSavePlot, which
 * overwrites only keys it finds.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using OpenTK.Mathematics;
using OpenTK.WinForms;

namespace EVRALIX.EFDC
{
    public class SavedPlot
    {
        protected Model m_model;
        public SavedPlotType Type;
        public int ID { get; set; }
        public string Name { get; set; }
        public bool IsUsed { get; set; }
        public string FileData { get; set; }
        public double Time { get; set; }

        public string FileImage = "";
        public string FileExport = "";

        public string Prefix = "";

        public SavedPlot()
        {
        }

        /// <summary>
        /// Name is one-based while ID is zero-based: id 0 gives "Plot_1". A call with no arguments
        /// binds to the parameterless constructor instead, leaving Name null.
        /// </summary>
        public SavedPlot(int id = 0)
        {
            ID = id;
            Name = "Plot_" + (id + 1).ToString();
        }

        /// <summary>
        /// Prefix and m_model are not copied and keep their defaults.
        /// </summary>
        public SavedPlot(SavedPlot plot)
        {
            ID = plot.ID;
            Name = plot.Name;
            FileData = plot.FileData;
            IsUsed = plot.IsUsed;
            Time = plot.Time;
            FileImage = plot.FileImage;
            FileExport = plot.FileExport;
            Type = plot.Type;
        }

        public void ReadSavePlot(Model model, IniFile fi, string Section, int index)
        {
            string s;
            var t = new System.Collections.Generic.Dictionary<string, string>();
            // Section "Plot" with index 2 reads "Plot_2"; a section with no entries leaves the
            // object unchanged.
            t = fi.ReadSection(Section + "_" + index.ToString());
            if (t.Count > 0)
            {
                ID = index;

                // The "ID" key holds the display name; the numeric ID comes from index.
                t.TryGetValue("ID", out s);
                if (s != null) Name = s;

                t.TryGetValue("FileData", out s);
                if (s != null) FileData = s;

                t.TryGetValue("Type", out s);
                if (s != null) Type = (SavedPlotType)Utilities.ParseInt(t["Type"], 0, "");

                t.TryGetValue("Time", out s);
                // The current value is passed as the parse default.
                if (s != null) Time = Utilities.ParseDblSafe(t["Time"], Time, "");

                t.TryGetValue("IsUsed", out s);
                if (s != null) IsUsed = Utilities.ParseBool(t["IsUsed"], IsUsed, "");


            }
            t = null;
            fi = null;
        }

        public override string ToString()
        {
            var name = Name;
            return name;
        }
    }
}
