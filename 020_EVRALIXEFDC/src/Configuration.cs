/*
 * Reads and writes an application configuration section named "EFDC" that holds a version string
 * and a nested precision element of three numeric format strings. Open finds the configuration
 * beside the entry assembly or a given path. On first use it adds and saves a default section,
 * then caches the result in a static field. Save reopens that configuration from the path Open
 * recorded, copies Version and Precision onto the stored section and writes it. Copy returns a
 * detached instance by serializing this section to XML text and reading it back.
 */
using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    using System;
    using System.Configuration;
    using System.Reflection;

    /// <summary>
    /// Configuration element whose attributes time, length and height hold numeric format strings;
    /// the defaults are F6, F3 and F3.
    /// </summary>
    public class ValueFormat : ConfigurationElement
    {
        [ConfigurationProperty("time", DefaultValue = "F6", IsRequired = false)]
        public string Time
        {
            get { return (string)this["time"]; }
            set { this["time"] = value; }
        }

        [ConfigurationProperty("length", DefaultValue = "F3", IsRequired = false)]
        public string Length
        {
            get { return (string)this["length"]; }
            set { this["length"] = value; }
        }

        [ConfigurationProperty("height", DefaultValue = "F3", IsRequired = false)]
        public string Height
        {
            get { return (string)this["height"]; }
            set { this["height"] = value; }
        }
    }

    public class EfdcConfigSection : ConfigurationSection
    {
        /// <summary>
        /// Instance built with attribute defaults and not attached to any configuration here;
        /// Default returns it.
        /// </summary>
        static readonly EfdcConfigSection m_defaultInstance = new EfdcConfigSection();

        private EfdcConfigSection() { }

        /// <summary>
        /// Cached section: once set, every Open call returns it, whatever path is passed later.
        /// </summary>
        static EfdcConfigSection m_instance = null;
        static string m_path;

        public static EfdcConfigSection Open()
        {
            Assembly asm = Assembly.GetEntryAssembly();
            return Open(asm.Location);
        }

        public static EfdcConfigSection Open(string path)
        {
            if (m_instance == null)
            {
                // OpenExeConfiguration takes the executable path and appends .config itself, so a
                // trailing ".config" (7 characters) is cut first; for example app.exe.config
                // becomes app.exe.
                if (path.EndsWith(".config", StringComparison.InvariantCultureIgnoreCase))
                {
                    m_path = path.Remove(path.Length - 7);
                }
                else
                {
                    m_path = path;
                }

                // Open the FileBased Configuration
                Configuration config = ConfigurationManager.OpenExeConfiguration(m_path);
                // Now Create/Check and SET the Section
                if (config.Sections["EFDC"] == null)
                {
                    // When the section is missing, a default one is added and saved with Modified
                    // mode so the file gains the element.
                    m_instance = new EfdcConfigSection();
                    config.Sections.Add("EFDC", m_instance);
                    config.Save(ConfigurationSaveMode.Modified);
                }
                else
                    m_instance = (EfdcConfigSection)config.Sections["EFDC"];
            }
            return m_instance;
        }

        public EfdcConfigSection Copy()
        {
            EfdcConfigSection newInstance = new EfdcConfigSection();
            // The element name given here only labels the XML text that DeserializeSection reads
            // back into the new instance.
            string serial = this.SerializeSection(this, "EFDC1", ConfigurationSaveMode.Full);
            System.Xml.XmlReader xreader = new System.Xml.XmlTextReader(new System.IO.StringReader(serial));
            newInstance.DeserializeSection(xreader);
            return newInstance;
        }

        public void Save()
        {
            // m_path is set only inside Open, so Open must run before Save. The stored section is
            // fetched again, and only Version and Precision are copied onto it before saving.
            Configuration config = ConfigurationManager.OpenExeConfiguration(m_path);
            EfdcConfigSection section = (EfdcConfigSection)config.Sections["EFDC"];
            section.Version = this.Version;
            section.Precision = this.Precision;
            config.Save(ConfigurationSaveMode.Modified);
        }

        public static EfdcConfigSection Default
        {
            get { return m_defaultInstance; }
        }

        [ConfigurationProperty("version", DefaultValue = "1.0.0")]
        public string Version
        {
            get { return (string)this["version"]; }
            set { this["version"] = value; }
        }

        [ConfigurationProperty("precision")]
        public ValueFormat Precision
        {
            get { return (ValueFormat)this["precision"]; }
            set { this["precision"] = value; }
        }
    }
}
