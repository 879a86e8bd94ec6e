/*
 * Supplies opaque colours and sets of colour ramps for drawing. ColorChart hands out one colour
 * per call from a fixed ten-entry table, either in table order or in a fixed permuted order, and
 * wraps after ten calls. ColorPalettes holds a list of ColorRamp objects, fills it from defaults
 * when built, and can save it to or replace it from an INI or XML file. Each load renumbers the
 * ramps' ID values, which FindByID then searches.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using System.Xml;
using EVRALIX.Common.SystemHelpers;

namespace  EVRALIX.Common.Graphics
{
    public class ColorChart
    {
        /// <summary>
        /// Running counter. Each NextColor call uses it and then increments it, so setting IDx
        /// restarts or skips the sequence. It must stay non-negative, since a negative remainder
        /// would index outside the tables.
        /// </summary>
        protected int m_idx;
        protected bool m_shade;
        /// <summary>
        /// Ten 24-bit RGB values with no alpha byte; NextColor adds full alpha.
        /// </summary>
        protected int[] m_colors = { 0xFF0000, 0xFF8000, 0xFFFF00, 0x00FF00, 0x00FFC0, 0x00FFFF, 0x0080FF, 0x0000FF, 0x8000FF, 0xFF00FF };
        /// <summary>
        /// A permutation of 0..9 that sets the visiting order into m_colors when shading is off.
        /// </summary>
        protected int[] m_index = { 0, 7, 3, 9, 5, 1, 6, 4, 8, 2 };

        public ColorChart(bool shade = false)
        {
            m_shade = shade;
        }

        public int IDx 
        { 
            get { return m_idx; } 
            set { m_idx = value; } 
        }

        public Color NextColor()
        {
            // With shading, counters 0, 1, 2 pick entries 0, 1, 2. Without it, they pick entries
            // 0, 7, 3 through m_index.
            int idx = m_shade ? m_idx++ % m_colors.Length : m_index[m_idx++ % m_index.Length];
            // OR with 0xFF000000 sets alpha to 255; unchecked is needed because that constant
            // exceeds the int range.
            return Color.FromArgb(unchecked((int)0xFF000000) | m_colors[idx]);
        }
    }
    public class ColorPalettes
    {
        public List<ColorRamp> ColorRamps { get => m_colorramps; set => m_colorramps = value; }
        protected List<ColorRamp> m_colorramps = new List<ColorRamp>();

        public ColorPalettes()
        {
            LoadDefault();
        }

        public ColorRamp FindByID(int id)
        {
            // Returns the first ramp with that ID, or null when none matches. IDs are assigned by
            // the load methods, not kept from the file.
            return m_colorramps.Where(r => r.ID == id).FirstOrDefault();
        }

        public ColorRamp FindByName(string name)
        {
            return m_colorramps.Where(r => r.Name == name).FirstOrDefault();
        }

        public void SaveToFile(string filename)
        {
            try
            {
                string SectName = "General";
                string Key = "";
                using (IniFile inifile = new IniFile(filename))
                {
                    // The count is written first under General so LoadFromFile knows how many
                    // numbered sections to read back.
                    inifile.WriteInteger(SectName, "ColorRampCount", m_colorramps.Count);
                    for (int i = 0; i < m_colorramps.Count; i++)
                    {
                        // Sections are numbered from 1 while the list index starts at 0.
                        SectName = $"ColorRamp_{i + 1}";
                        m_colorramps[i].WriteIniFile(inifile, SectName, Key);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including one part-way through the ramps, is reported through
                // CommonLib rather than thrown.
                CommonLib.ShowReadWriteFileError(filename, e, true);
            }
        }

        public void LoadFromFile(string filename)
        {
            try
            {
                string SectName = "General";
                string Key = "";
                using (IniFile inifile = new IniFile(filename))
                {
                    int ncolor = inifile.ReadInteger(SectName, "ColorRampCount", 0);
                    // A missing or zero count leaves the current ramps untouched; the list is
                    // cleared only once a positive count has been read.
                    if (ncolor < 1) return;
                    m_colorramps.Clear();
                    for (int i = 0; i < ncolor; i++)
                    {
                        SectName = $"ColorRamp_{i + 1}";
                        ColorRamp cramp = new ColorRamp();
                        cramp.ReadIniFile(inifile, SectName, Key);
                        // INI-loaded ramps get IDs 9001, 9002 and so on in section order.
                        cramp.ID = 9001 + i;
                        m_colorramps.Add(cramp);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only printed. If one occurs inside the loop, the list keeps just the
                // ramps read before it.
                Console.WriteLine(StringConstants.ErrorPrefix + e.Message);
            }
        }

        public void SaveToFileXml(string filename)
        {
            try
            {
                using (StreamWriter fout = new StreamWriter(filename))
                {
                    // The root element is written by hand; each ramp writes its own element
                    // between the opening and closing tags.
                    fout.WriteLine("<?xml version=\"1.0\"?>");
                    fout.WriteLine("<palettes>");
                    foreach (ColorRamp crp in m_colorramps)
                    {
                        crp.WriteXmlFile(fout);
                    }
                    fout.WriteLine("</palettes>");
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(filename, e, true);
            }
        }

        public void LoadFromFileXml(string filename)
        {
            // This method has no try block, so load or parse errors reach the caller; they occur
            // before Clear, so the list is left intact.
            XmlDocument xmlTreeIn = new XmlDocument();
            xmlTreeIn.Load(filename);
            XmlNode rootIn = xmlTreeIn.DocumentElement;
            int id = 0;
            m_colorramps.Clear();
            foreach (XmlNode node in rootIn.ChildNodes)
            {
                // Only direct children named palette become ramps, and their IDs count from 0 in
                // document order.
                if (node.Name == "palette")
                {
                    ColorRamp crp = new ColorRamp();
                    crp.ReadXml(node);
                    crp.ID = id++; 
                    m_colorramps.Add(crp);
                }
            }
        }
        public void LoadDefault()
        {
            // Defaults come from Utilities.GetEnumerableOfType and are numbered from 0 in the
            // order returned, replacing any ramps already held.
            List<ColorRamp> list = Utilities.GetEnumerableOfType<ColorRamp>().ToList();
            int id = 0;
            m_colorramps.Clear();
            foreach(ColorRamp crp in list)
            {
                crp.ID = id++;
                m_colorramps.Add(crp);
            }
        }
    }

}
