/*
 * Holds the settings of one group of drifters: its release window, seeding values, type flags, and
 * the pen and three symbols used to draw it. The constructor fills defaults from the model's
 * timing and fixed values, and Get copies another group into this one. Settings go to and from
 * files through WriteEEFile, WriteIniFile and ReadIniFile, which share key names. WriteIniFile
 * stores fewer keys than WriteEEFile. Several fields, among them WS, Density, Volume and BedFix,
 * appear in none of the three.
 */
using System.Drawing;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using System.Collections.Generic;

namespace EVRALIX.EFDC

{
    public class EEDrifterGroup
    {
        public string ID = "";
        public bool IsVisible;
        public bool ShowTrack = true;
        public bool ShowSymbol = true;
        public int iType;
        public bool OilSpill;
        public double DayStart;
        public double DayEnd;
        public float WS;
        public int NumDrifters;
        public bool IsDistributed;
        public double Volume;
        public double Density;
        public float Height;
        public float Area;
        public float GRAT;
        public float GTEM;
        public float GVAP;
        public float GVMO;
        public int SEEDH;
        public int SEEDV;
        public double SeedD;

        public bool BedFix = false;
        public bool UsePoly = false;
        public double DelX = 0;
        public double DelY = 0;
        public string PolyFile;

        /// <summary>
        /// Its color also seeds the outline pens of all three symbols in the constructor.
        /// </summary>
        public Pen DrifterTrace;
        //! Profile rendering
        private SymbolObject m_symbic;
        private SymbolObject m_symb;
        private SymbolObject m_symbexit;

        public SymbolObject Symbol
        {
            get
            {
                return m_symb;
            }
            set
            {
                m_symb = value;
            }
        }
        public SymbolObject SymbolIC
        {
            get
            {
                return m_symbic;
            }
            set
            {
                m_symbic = value;
            }
        }
        public SymbolObject SymbolExit
        {
            get
            {
                return m_symbexit;
            }
            set
            {
                m_symbexit = value;
            }
        }

        /// <summary>
        /// ID becomes "Group" followed by id, so id 3 gives "Group3". Each symbol gets its own new
        /// outline Pen built from the trace color. Color is a value type, so later changes to
        /// DrifterTrace do not reach the outlines.
        /// </summary>
        public EEDrifterGroup(Model model, int id)
        {

            ID = "Group" + id.ToString();
            IsVisible = true;
            DayStart = model.Timing.TBEGIN;
            DayEnd = model.Timing.TEND;

            WS = 0;
            Density = 780;
            Volume = 5000;
            BedFix = false;
            GRAT = 0.001f;
            GTEM = 10.0f;
            GVAP = 30.0f;
            GVMO = 0.018f;

            m_symbic = new SymbolObject(SymbolStyle.Circle, Color.Yellow);
            m_symbic.Size = 8;
            m_symb = new SymbolObject(SymbolStyle.Circle, Color.Red);
            m_symb.Size = 8;
            m_symbexit = new SymbolObject(SymbolStyle.Circle, Color.DarkGray);
            m_symbexit.Size = 8;

            DrifterTrace = new Pen(Color.Blue, 1);
            m_symbic.Outline = new Pen(DrifterTrace.Color, 1);
            m_symb.Outline = new Pen(DrifterTrace.Color, 1);
            m_symbexit.Outline = new Pen(DrifterTrace.Color, 1);
        }

        /// <summary>
        /// Symbols and the trace pen are copied into this group's existing objects through
        /// GetProperties and GetDrifterTraceStyle instead of taking grp's references, so each group
        /// keeps its own drawing object instances.
        /// </summary>
        public void Get(EEDrifterGroup grp)
        {
            ID = grp.ID;
            IsVisible = grp.IsVisible;
            iType = grp.iType;
            OilSpill = grp.OilSpill;
            NumDrifters = grp.NumDrifters;
            IsDistributed = grp.IsDistributed;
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
            DelX = grp.DelX;
            DelY = grp.DelY;

            SEEDH = grp.SEEDH;
            SEEDV = grp.SEEDV;
            SeedD = grp.SeedD;

            m_symbic.GetProperties(grp.SymbolIC);
            m_symb.GetProperties(grp.Symbol);
            m_symbexit.GetProperties(grp.SymbolExit);
            GetDrifterTraceStyle(grp.DrifterTrace);
        }

        /// <summary>
        /// Copies only color, dash style and width into the existing pen, so the DrifterTrace
        /// object this group holds stays the same instance.
        /// </summary>
        public void GetDrifterTraceStyle(Pen style)
        {
            DrifterTrace.Color = style.Color;
            DrifterTrace.DashStyle = style.DashStyle;
            DrifterTrace.Width = style.Width;
        }

        public override string ToString()
        {
            return ID;
        }

        /// <summary>
        /// Writes a drifters input data to the .ee file
        /// </summary>
        /// <param name="fo">A StreamWriter initialized with a path to an EEMS85 formated input file</param>
        public void WriteEEFile(StreamWriter fo)
        {
            // Each value is written as key=value through composite formatting, so doubles follow
            // the current culture and booleans come out as True or False.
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
            IniFile.WriteSymbol(fo, "DrifterSymbol", Symbol);
            IniFile.WriteSymbol(fo, "DrifterSymbol0", SymbolIC);
            IniFile.WriteSymbol(fo, "DrifterSymbol2", SymbolExit);
            // The NoStyle flag of each symbol is written as its own key after the symbol blocks.
            fo.WriteLine("DrifterSymbol_NoStyle={0}", Symbol.NoStyle);
            fo.WriteLine("DrifterSymbol0_NoStyle={0}", SymbolIC.NoStyle);
            fo.WriteLine("DrifterSymbol2_NoStyle={0}", SymbolExit.NoStyle);
            IniFile.WritePen(fo, "DrifterTrace", DrifterTrace);
        }

        public void WriteIniFile(string fileName, string Section)
        {
            // The using block disposes the IniFile once the writes finish. Only the time window,
            // seeding values, symbols and trace pen are stored here; the type, distribution,
            // oil-spill and polygon keys are written only by WriteEEFile.
            using (IniFile ini = new IniFile(fileName))
            {
                ini.WriteDouble(Section, "dSrt", DayStart);
                ini.WriteDouble(Section, "dEnd", DayEnd);
                ini.WriteInteger(Section, "iSeedH", SEEDH);
                ini.WriteInteger(Section, "iSeedV", SEEDV);
                ini.WriteDouble(Section, "SeedD", SeedD);
                ini.WriteSymbol(Section, "DrifterSymbol", Symbol);
                ini.WriteSymbol(Section, "DrifterSymbol0", SymbolIC);
                ini.WriteSymbol(Section, "DrifterSymbol2", SymbolExit);
                ini.WritePen(Section, "DrifterTrace", DrifterTrace);
            }

        }

        /// <summary>
        /// An empty or missing section leaves the group unchanged. With isLayout set, only the
        /// symbols, their NoStyle flags and the trace pen are read, so the time window and seeding
        /// values stay as they were.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, bool isLayout = false)
        {
            Dictionary<string, string> sList = new Dictionary<string, string>();
            sList = fi.ReadSection(Section);
            if (sList.Count > 0)
            {
                // The name is taken from Name, then from ID, only while ID is empty or whitespace;
                // a group built by the constructor already holds "GroupN", so its ID is kept.
                if (string.IsNullOrEmpty(ID) || string.IsNullOrWhiteSpace(ID))
                {
                    ID = fi.ReadString(Section, "Name", ID.ToString());
                }
                if (string.IsNullOrEmpty(ID) || string.IsNullOrWhiteSpace(ID))
                {
                    ID = fi.ReadString(Section, "ID", ID.ToString());
                }
                if (!isLayout)
                {
                    DayStart = fi.ReadDouble(Section, "dSrt", DayStart);
                    DayEnd = fi.ReadDouble(Section, "dEnd", DayEnd);
                    SEEDH = fi.ReadInteger(Section, "iSeedH", SEEDH);
                    SEEDV = fi.ReadInteger(Section, "iSeedV", SEEDV);
                    SeedD = fi.ReadDouble(Section, "SeedD", SeedD);
                    // Unlike the neighbouring keys, a missing iType or PolyFile resets the field
                    // to 0 or an empty string instead of keeping its current value.
                    iType = fi.ReadInteger(Section, "iType", 0);
                    IsDistributed = fi.ReadBoolean(Section, "bDistributed", IsDistributed);
                    OilSpill = fi.ReadBoolean(Section, "OilSpill", OilSpill);
                    PolyFile = fi.ReadString(Section, "PolyFile", "");
                }
                // The three symbols are replaced by the objects ReadSymbol returns instead of
                // being copied into the existing ones. Their NoStyle flags default to true when
                // the keys are absent, and DrifterTrace keeps its current pen when its key is
                // missing.
                Symbol = fi.ReadSymbol(Section, "DrifterSymbol");
                SymbolIC = fi.ReadSymbol(Section, "DrifterSymbol0");
                SymbolExit = fi.ReadSymbol(Section, "DrifterSymbol2");
                Symbol.NoStyle = fi.ReadBoolean(Section, "DrifterSymbol_NoStyle", true);
                SymbolIC.NoStyle = fi.ReadBoolean(Section, "DrifterSymbol0_NoStyle", true);
                SymbolExit.NoStyle = fi.ReadBoolean(Section, "DrifterSymbol2_NoStyle", true);
                DrifterTrace = fi.ReadPen(Section, "DrifterTrace", DrifterTrace);
            }
        }

    }
}
