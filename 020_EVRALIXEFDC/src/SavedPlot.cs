using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// This class contains a name and abase64 encoded string that
    /// holds the saved plot data.
    /// The encoded string contains all the data needed to restore the plot.
    /// </summary>
    public class SavedPlot
    {
        protected Model m_model;

        [Category("Definition"), Description("The plot type."), DisplayName("A.Type")]
        public SavedPlotType Type { get; set; }

        /// <summary>
        /// Identifies an index number.
        /// </summary>
        [Category("General"), Description("Identifies the plot index number."), DisplayName("A.Index ID")]
        public int ID { get; set; }

        /// <summary>
        /// A name that identifies the saved plot in the context menu that restores plots.
        /// </summary>
        [Category("Definition"), Description("The unique saved plot name."), DisplayName("B.Definition")]
        public string Name { get; set; }

        /// <summary>
        /// Identifies the plot as being used.
        /// </summary>
        [Category("Definition"), Description("Off:Unused, On:Saved Plot."), DisplayName("C.In Use")]
        public bool IsUsed { get; set; }

        /// <summary>
        /// A Base64 encoded array of characters that contain all the data needed to restore a saved model plot.
        /// The data is translated from a simple string of comma delimited numbers and special characters.
        /// DO NOT DELETE THIS DATA SET
        /// </summary>
        [Category("Definition"), Description("The Base64 encoded save model plot data."), DisplayName("Z.Save Plot Data")]
        public string FileData { get; set; }

        /// <summary>
        /// Prefix string, no longer used.
        /// </summary>
        public string Prefix = "";

        /// <summary>
        /// A file name for the bitmap image of the plot.  Not yet implimented.
        /// </summary>
        [Category("Definition"), Description("A file name for the bitmap image of the plot.  Not yet implimented."), DisplayName("A1. Image File")]
        public string FileImage { get; set; } = "";

        /// <summary>
        /// A file name for the plot data file export, similar to export user interface export.  Not yet implimented.
        /// </summary>
        [Category("Definition"), Description("A file name for the plot data file export, similar to export.  Not yet implimented."), DisplayName("A2. Export File")]
        public string FileExport { get; set; } = "";

        /// <summary>
        /// A time series point that may be used to synchronize saved plots without synching by dates.
        /// </summary>
        [Category("Definition"), Description("A time series point that may be used to synchronize saved plots without synching by dates."), DisplayName("Time")]
        public double Time { get; set; }

        /// <summary>
        /// new SavedPlot() binds to this overload rather than the optional-id one, so Name stays
        /// null and ID stays 0 until something sets them.
        /// </summary>
        public SavedPlot()
        {
        }

        /// <summary>
        /// Constructor that initializes a saved plot with an id, naming it "Plot_" + (id + 1).ToString().
        /// </summary>
        /// <param name="id">The index of the saved plot.</param>
        public SavedPlot(int id = 0)
        {
            ID = id;
            // The name is one-based while ID is zero-based. For example, id 0 gives "Plot_1" and
            // id 4 gives "Plot_5".
            Name = "Plot_" + (id + 1).ToString();
        }
        
        /// <summary>
        /// m_model and Prefix are not copied, so the new plot keeps their defaults.
        /// </summary>
        public SavedPlot(SavedPlot plot)
        {
            this.ID = plot.ID;
            this.Name = plot.Name;
            this.FileData = plot.FileData;
            this.IsUsed = plot.IsUsed;
            this.Time = plot.Time;
            this.FileImage = plot.FileImage;
            this.FileExport = plot.FileExport;
            this.Type = plot.Type;
        }

        /// <summary>
        /// Reads a saved plot array from an ini file into the model saved plot structure.
        /// </summary>
        /// <param name="model">The current model in use.</param>
        /// <param name="fi">An existing INI file.</param>
        /// <param name="Section">A section within the INI file.</param>
        /// <param name="index">The index number of the saved plot data in the ini file.</param>
        public void ReadSavePlot(Model model, IniFile fi, string Section, int index)
        {
            string strValue;
            Dictionary<string,string> dict = new Dictionary<string, string>();
            // The section name is Section plus "_" plus index. For example, "SavedPlot" and 3 give
            // "SavedPlot_3".
            dict = fi.ReadSection(Section + "_" + index.ToString());
            // A missing or empty section leaves every field, ID included, unchanged.
            if (dict.Count > 0)
            {
                this.ID = index;
                // The display name is stored under the "ID" key, while ID itself always comes from
                // index. Each key is optional, and a missing key leaves that field as it was.
                dict.TryGetValue("ID", out strValue);
                if (strValue != null)
                    this.Name = strValue;

                dict.TryGetValue("FileData", out strValue);
                if (strValue != null)
                    this.FileData = strValue;

                // Type falls back to 0, while Time and IsUsed pass their current values as the
                // fallback.
                dict.TryGetValue("Type", out strValue);
                if (strValue != null)
                    this.Type = (SavedPlotType)EVRALIX.Common.Parse.ParseInt(dict["Type"], 0, "");

                dict.TryGetValue("Time", out strValue);
                if (strValue != null)
                    this.Time = EVRALIX.Common.Parse.ParseDblSafe(dict["Time"], this.Time, "");

                dict.TryGetValue("IsUsed", out strValue);
                if (strValue != null)
                    this.IsUsed = EVRALIX.Common.Parse.ParseBool(dict["IsUsed"], this.IsUsed, "");

            }
            dict = null;
            fi = null;
        }

        /// <summary>
        /// The plot is listed by its name, which can be null after the parameterless constructor.
        /// </summary>
        public override string ToString()
        {
            string ret = @Name;
            return ret;
        }
    }
}
