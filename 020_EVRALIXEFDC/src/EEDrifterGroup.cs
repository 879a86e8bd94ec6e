/*
 * Holds the settings of one group of drifting particles: release window, seeding values, oil-spill
 * parameters, and the three map symbols and track pen used to draw the group. The constructor
 * fills defaults, taking the time window from the model's run timing. Get copies another group's
 * values into this instance, handing the symbols and pen to this group's existing objects rather
 * than taking grp's instances. WriteEEFile, WriteIniFile and ReadIniFile each save or load their
 * own subset of keys, and ReadIniFile loads the simulation keys only when not reading a layout.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// class for storing drifter group settings
    /// </summary>
    public class EEDrifterGroup
	{
        /// <summary>
        /// Starts empty; ReadIniFile fills it from the file only while it is still blank, and the
        /// constructor sets it to "Group" plus the id.
        /// </summary>
        public string ID = "";
        public bool IsVisible;
        public int iType;
        public bool OilSpill;
		public double DayStart;
		public double DayEnd;
        public float WS;
        /// <summary>
        /// Copied by Get but not written or read by any of the file methods here.
        /// </summary>
        public int NumDrifters;             // number of particle
		public bool IsDistributed;
		public double Volume;
		public double Density;
		public float Height;
		public float Area;
        public float GRAT;
        public float GTEM;
        public float GVAP;
        public float GVMO;
        /// <summary>
        /// Saved as iSeedH and iSeedV by both writers and read back from the same keys.
        /// </summary>
        public int SEEDH, SEEDV;
        public double SeedD;
        public bool BedFix;
        public bool UsePoly;
        public double DelX, DelY;
        public string PolyFile;

        /// <summary>
        /// Get and GetDrifterTraceStyle change this pen in place, while ReadIniFile may replace it
        /// with another Pen object.
        /// </summary>
        public Pen DrifterTrace;

        public bool ShowTrack = true;
        public bool ShowSymbol = true;

        /// <summary>
        /// Backing fields for SymbolIC, Symbol and SymbolExit, whose constructor defaults are
        /// yellow, red and dark grey circles.
        /// </summary>
        private SymbolObject m_symbic, m_symb, m_symbexit;

        /// <summary>
        /// symbol's property
        /// </summary>
        public SymbolObject Symbol
        {
            get { return m_symb; }
            set { m_symb = value; }
        }

        /// <summary>
        /// symbol's property
        /// </summary>
        public SymbolObject SymbolIC
        {
            get { return m_symbic; }
            set { m_symbic = value; }
        }

        /// <summary>
        /// Saved under the DrifterSymbol2 key, next to DrifterSymbol for Symbol and DrifterSymbol0
        /// for SymbolIC.
        /// </summary>
        public SymbolObject SymbolExit
        {
            get { return m_symbexit; }
            set { m_symbexit = value; }
        }


        /// <summary>
        /// default constructor for new drifter group
        /// </summary>
        public EEDrifterGroup(Model model, int id)
        {
            ID = "Group" + id.ToString();
            IsVisible = true;
            // The new group's release window spans the model's whole run until the user narrows
            // it.
            DayStart = model.JsonInputData.RunControl.Timing.StartTime;
            DayEnd = model.JsonInputData.RunControl.Timing.EndTime;
            WS = 0;
            // Default oil and weathering values, which the file methods here neither write nor
            // read.
            Density = 780;
            Volume = 5000;
            BedFix = false;
            GRAT = 0.001f;
            GTEM = 10;
            GVAP = 30;
            GVMO = 0.018f;

            m_symbic = new SymbolObject(SymbolStyle.Circle, Color.Yellow);
            m_symbic.Size = 8;

            m_symb = new SymbolObject(SymbolStyle.Circle, Color.Red);
            m_symb.Size = 8;

            m_symbexit = new SymbolObject(SymbolStyle.Circle, Color.DarkGray);
            m_symbexit.Size = 8;

            DrifterTrace = new Pen(Color.Blue, 1);

            // Each outline is its own Pen built from the trace colour at this moment, so a later
            // change to DrifterTrace leaves the outlines as they are.
            m_symbic.Outline = new Pen(DrifterTrace.Color, 1);
            m_symb.Outline = new Pen(DrifterTrace.Color, 1);
            m_symbexit.Outline = new Pen(DrifterTrace.Color, 1);
        }

        /// <summary>
        /// Copy the settings of another drifter group into this one.
        /// </summary>
        /// <param name="grp"></param>
        public void Get(EEDrifterGroup grp)
        {
            // Scalar settings are assigned directly. Height, Area, ShowTrack and ShowSymbol are
            // not among them and keep their current values.
            ID = grp.ID;
            IsVisible = grp.IsVisible;
            iType= grp.iType;
            OilSpill= grp.OilSpill;
            NumDrifters= grp.NumDrifters;
            IsDistributed= grp.IsDistributed;
            DayStart = grp.DayStart;
            DayEnd = grp.DayEnd;
            WS = grp.WS;
            Density = grp.Density;
            Volume = grp.Volume;
            BedFix = grp.BedFix;
            GRAT = grp.GRAT;
            GTEM = grp.GTEM;
            GVAP = grp.GVAP;
            GVMO = grp.GVMO;
            UsePoly = grp.UsePoly;
            PolyFile = grp.PolyFile;
            DelX = grp.DelX; DelY = grp.DelY;
            SEEDH = grp.SEEDH; SEEDV = grp.SEEDV; SeedD = grp.SeedD;

            // grp's symbols are passed to GetProperties on this group's own symbol objects, so the
            // two groups keep separate instances.
            m_symbic.GetProperties(grp.SymbolIC);
            m_symb.GetProperties(grp.Symbol);
            m_symbexit.GetProperties(grp.SymbolExit);
            GetDrifterTraceStyle(grp.DrifterTrace);
        }

        /// <summary>
        /// Set drifter track line style from a pen.
        /// </summary>
        public void GetDrifterTraceStyle(Pen style)
        {
            // Only colour, dash style and width are taken; any other pen setting on DrifterTrace
            // stays unchanged.
            DrifterTrace.Color = style.Color;
            DrifterTrace.DashStyle = style.DashStyle;
            DrifterTrace.Width = style.Width;
        }

        /// <summary>
        /// Return group ID.
        /// </summary>
        public override string ToString()
        {
            // For example, a group built with id 3 and never renamed displays as "Group3".
            return (ID);
        }

        #region ===========FILE SAVING AND READING FUNCTIONS===============

        /// <summary>
        /// Write drifter group settings to a file.
        /// </summary>
        /// <param name="fo"></param>
        public void WriteEEFile(StreamWriter fo)
        {
            // Writes one key=value line per setting; booleans appear as True or False through
            // their default ToString.
            fo.WriteLine("dSrt={0}", DayStart);
            fo.WriteLine("dEnd={0}", DayEnd);
            fo.WriteLine("iSeedH={0}", SEEDH);
            fo.WriteLine("iSeedV={0}", SEEDV);
            fo.WriteLine("SeedD={0}", SeedD);
            fo.WriteLine("iType={0}", iType);
            fo.WriteLine("bDistributed={0}", IsDistributed);
            fo.WriteLine("bUsePoly={0}", UsePoly);
            fo.WriteLine("OilSpill={0}", OilSpill);
            fo.WriteLine("PolyFile={0}", PolyFile);            

            // StreamWriter has no WriteSymbol or WritePen of its own, so these are extension
            // helpers. The NoStyle flags follow as separate lines.
            fo.WriteSymbol("DrifterSymbol", Symbol);
            fo.WriteSymbol("DrifterSymbol0", SymbolIC);
            fo.WriteSymbol("DrifterSymbol2", SymbolExit);
            fo.WriteLine("DrifterSymbol_NoStyle={0}", Symbol.NoStyle);
            fo.WriteLine("DrifterSymbol0_NoStyle={0}", SymbolIC.NoStyle);
            fo.WriteLine("DrifterSymbol2_NoStyle={0}", SymbolExit.NoStyle);
            fo.WritePen("DrifterTrace", DrifterTrace);
        }

        /// <summary>
        /// Write the drifter group settings to a ini file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="Section"></param>
        public void WriteIniFile(string fileName, string Section)
        {
            // The using block disposes the IniFile when done. Only the time window, seed values,
            // symbols and pen are written here.
            using (var fi = new IniFile(fileName))
            {
                fi.WriteDouble(Section, "dSrt", DayStart);
                fi.WriteDouble(Section, "dEnd", DayEnd);
                fi.WriteInteger(Section, "iSeedH", SEEDH);
                fi.WriteInteger(Section, "iSeedV", SEEDV);
                fi.WriteDouble(Section, "SeedD", SeedD);
                fi.WriteSymbol(Section, "DrifterSymbol", Symbol);
                fi.WriteSymbol(Section, "DrifterSymbol0", SymbolIC);
                fi.WriteSymbol(Section, "DrifterSymbol2", SymbolExit);
                fi.WritePen(Section, "DrifterTrace", DrifterTrace);
            }
        }

        /// <summary>
        /// Read the drifter group settings from an ini file.
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Section"></param>
        public void ReadIniFile(IniFile fi, string Section, bool isLayout = false)
        {
            Dictionary<string, string> dctSection = new Dictionary<string, string>();
            dctSection = fi.ReadSection(Section);
            // A missing or empty section leaves every field as it was.
            if (dctSection.Count > 0)
            {
                //next parts used for read old code structure
                if (string.IsNullOrEmpty(ID) || string.IsNullOrWhiteSpace(ID))
                {
                    ID = fi.ReadString(Section, "Name", ID.ToString());
                }

                if (string.IsNullOrEmpty(ID) || string.IsNullOrWhiteSpace(ID))
                {
                    ID = fi.ReadString(Section, "ID", ID.ToString());
                }

                // Layout reads skip the simulation settings and load only the symbols and pen.
                if (!isLayout)
                {
                    DayStart = fi.ReadDouble(Section, "dSrt", DayStart);
                    DayEnd = fi.ReadDouble(Section, "dEnd", DayEnd);
                    SEEDH = fi.ReadInteger(Section, "iSeedH", SEEDH);
                    SEEDV = fi.ReadInteger(Section, "iSeedV", SEEDV);
                    SeedD = fi.ReadDouble(Section, "SeedD", SeedD);
                    // Unlike the neighbouring fields, iType falls back to 0 and PolyFile to ""
                    // when their keys are absent, rather than keeping the current value.
                    iType = fi.ReadInteger(Section, "iType", 0);
                    IsDistributed = fi.ReadBoolean(Section, "bDistributed", IsDistributed);
                    OilSpill = fi.ReadBoolean(Section, "OilSpill", OilSpill);
                    PolyFile = fi.ReadString(Section, "PolyFile", "");
                }

                // The symbols are replaced by the objects ReadSymbol returns. NoStyle then
                // defaults to true when its key is absent.
                Symbol = fi.ReadSymbol(Section, "DrifterSymbol");
                SymbolIC = fi.ReadSymbol(Section, "DrifterSymbol0");
                SymbolExit = fi.ReadSymbol(Section, "DrifterSymbol2");
                Symbol.NoStyle = fi.ReadBoolean(Section, "DrifterSymbol_NoStyle", true);
                SymbolIC.NoStyle = fi.ReadBoolean(Section, "DrifterSymbol0_NoStyle", true);
                SymbolExit.NoStyle = fi.ReadBoolean(Section, "DrifterSymbol2_NoStyle", true);
                // Passing the current pen as the default lets a missing key keep the existing
                // trace style.
                DrifterTrace = fi.ReadPen(Section, "DrifterTrace", DrifterTrace);
            }
        }

		#endregion

	}
}
