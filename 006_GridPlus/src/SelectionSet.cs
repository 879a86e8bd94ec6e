using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GridPlus
{

    /// <summary>
    /// Ordered list of selected objects. Mutators raise OnChanged with a null sender and null args.
    /// Clear does so only when asked, and indexer writes and out-of-range RemoveAt raise nothing.
    /// </summary>
    public class SelectionSet : IEnumerable<object>
    {
        public event EventHandler<EventArgs> OnChanged;

        /// <summary>
        /// Gets/sets the item at the specified index.  Returns null if not in the set.
        /// </summary>
        public object this[int index]
        {
            get
            {
                // An out-of-range read returns null instead of throwing.
                if ((index < 0) || (index >= m_objects.Count))
                {
                    return null;
                }
                else
                {
                    return m_objects[index];
                }
            }
            set
            {
                // An out-of-range write is ignored.
                if ((index >= 0) && (index < m_objects.Count))
                {
                    m_objects[index] = value;
                }
            }
        }

        public object Last
        {
            get
            {
                // Objects can be set to null. Count, Last and ToString allow for that; the other
                // members need a list.
                if ((m_objects != null) && (m_objects.Count > 0))
                {
                    return m_objects[m_objects.Count - 1];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets/sets the list of graphics object MkI in the selection set.
        /// </summary>
        public List<object> Objects
        {
            get { return m_objects; }
            set
            {
                // The list is kept by reference, so the caller's later edits change the selection
                // without raising OnChanged.
                m_objects = value;
                if (OnChanged != null)
                {
                    OnChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Gets the number of graphics object MkI in the selection set.
        /// </summary>
        public int Count
        {
            get
            {
                if (m_objects != null)
                {
                    return m_objects.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Clears the list.
        /// </summary>
        public void Clear(bool handle = false)
        {
            // Without handle no event is raised, so a Clear followed by AddRange notifies only
            // once.
            m_objects.Clear();

            if (handle && OnChanged != null)
            {
                OnChanged(null, null);
            }
        }

        /// <summary>
        /// Adds a new item to the selection set.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(object item)
        {
            // Nulls and duplicates are skipped, but OnChanged is raised either way.
            if (item != null && !m_objects.Contains(item))
            {
                m_objects.Add(item);
            }

            if (OnChanged != null)
            {
                OnChanged(null, null);
            }
        }

        /// <summary>
        /// Adds new items to the selection set.
        /// </summary>
        /// <param name="objects">The items.</param>
        public void AddRange(object[] objects)
        {
            // Unlike Add, nulls and duplicates are not filtered out.
            m_objects.AddRange(objects);

            if (OnChanged != null)
            {
                OnChanged(null, null);
            }
        }
        /// <summary>
        /// Adds new items to the selection set.
        /// </summary>
        /// <param name="objects">The items.</param>
        public void AddRange(List<object> objects)
        {
            m_objects.AddRange(objects);

            if (OnChanged != null)
            {
                OnChanged(null, null);
            }
        }

        /// <summary>
        /// Adds new items to the selection set.
        /// </summary>
        /// <param name="objects">The items.</param>
        public void AddRange(SelectionSet objects)
        {
            m_objects.AddRange(objects);

            if (OnChanged != null)
            {
                OnChanged(null, null);
            }
        }

        /// <summary>
        /// Insert the item at a given index.
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="layer">The item.</param>
        public void Insert(int index, object layer)
        {
            // index must lie in 0..Count or List.Insert throws, unlike RemoveAt.
            m_objects.Insert(index, layer);

            if (OnChanged != null)
            {
                OnChanged(null, null);
            }
        }

        /// <summary>
        /// Remove the item from the selection set.
        /// </summary>
        /// <param name="layer">The item.</param>
        public void Remove(object layer)
        {
            // OnChanged is raised even when the item was not in the set.
            m_objects.Remove(layer);

            if (OnChanged != null)
            {
                OnChanged(null, null);
            }
        }

        /// <summary>
        /// Remove the item at the given index from the selection set.
        /// </summary>
        /// <param name="index">The index.</param>
        public void RemoveAt(int index)
        {
            if ((index >= 0) && (index < m_objects.Count))
            {
                m_objects.RemoveAt(index);
                if (OnChanged != null)
                {
                    OnChanged(null, null);
                }
            }
        }

        /// <summary>
        /// draw graphics objects in the selection set.
        /// </summary>
        /// <param name="viewer">The graphics pane</param>
        /// <param name="showOrigin">flag specifying whether to show refernce origins.</param>
        public void Draw(View2D viewer, ICoordinateTransformation trans, bool showOrigin)
        {
            foreach (var c in m_objects)
            {
                // Only points that are not cells are highlighted, each as a red box at its X and
                // Y.
                if (c is Point3D p)
                {
                    GL.Color4(Color.Red);

                    ICoordinateTransformation inv = EVRALIX.Cartography.GetInvCoordTrans(trans);
                    double dist = viewer.Distance(6.0f, inv);

                    viewer.DrawBox((float)p.X, (float)p.Y, (float)dist, trans);
                    
                }
            }

            // Leaves the GL colour black, whatever it was before Draw.
            GL.Color4(Color.Black);
        }

        protected List<object> m_objects = new List<object>();
        public IEnumerator<object> GetEnumerator()
        {
            return m_objects.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        /// <summary>
        /// gets the string
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            if (m_objects != null)
            {
                // Shows the count, or an empty string when the list is null.
                return m_objects.Count.ToString();
            }
            return "";
        }
    }
    #region IO
    /// <summary>
    /// Values are kept as text in appSettings of the per-user local configuration file.
    /// </summary>
    public static class Settings
    {
        
        /// <summary>
        /// read the specified type of value in the settings file with the given key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void GetDouble(string key, ref double value)
        {
            // value is the default on entry and the result on exit. A missing, empty or unparsable
            // setting leaves it unchanged. Formatting the default and parsing both use the current
            // culture.
            double d_default = value;
            string s_default = Settings.GetString(key, d_default.ToString());
            // A failed TryParse writes 0, so the default is restored.
            if (!double.TryParse(s_default, out value))
                value = d_default;
        }

        /// <summary>
        /// read the specified type of value in the settings file with the given key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void GetInt(string key, ref int value)
        {
            int d_default = value;
            string s_default = Settings.GetString(key, d_default.ToString());
            if (!int.TryParse(s_default, out value))
                value = d_default;
        }

        /// <summary>
        /// read the specified type of value in the settings file with the given key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void GetBool(string key, ref bool value)
        {
            bool d_default = value;
            string s_default = Settings.GetString(key, d_default.ToString());
            if (!bool.TryParse(s_default, out value))
                value = d_default;
        }

        /// <summary>
        /// read the specified value in the settings file with the given key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static string GetString(string key, string value)
        {
            string homeEfdcFile = value;

            // This call only supplies the path of the per-user local file, which is then opened
            // directly through a file map. The file is reopened on every call, so each read sees
            // the latest saved values.
            System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal);
            System.Configuration.ExeConfigurationFileMap configFile = new System.Configuration.ExeConfigurationFileMap();
            configFile.ExeConfigFilename = config.FilePath;

            System.Configuration.Configuration userConfig = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(configFile, System.Configuration.ConfigurationUserLevel.None);
            // A missing key or an empty value returns the given default.
            if (userConfig.AppSettings.Settings[key] != null)
            {
                string dircontent = System.Convert.ToString(userConfig.AppSettings.Settings[key].Value);
                if (!string.IsNullOrEmpty(dircontent))
                {
                    homeEfdcFile = dircontent;
                }
            }

            return homeEfdcFile;
        }

        
        /// <summary>
        /// write the specified value in the settings file with the given key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static bool SaveString(string key, string value)
        {
            bool saved = false;

            System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal);
            System.Configuration.ExeConfigurationFileMap configFile = new System.Configuration.ExeConfigurationFileMap();
            configFile.ExeConfigFilename = config.FilePath;

            System.Configuration.Configuration userConfig = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(configFile, System.Configuration.ConfigurationUserLevel.None);
            // Remove followed by Add replaces any earlier value; an absent key is not an error.
            userConfig.AppSettings.Settings.Remove(key);
            var keyValueConfigurationElement = new System.Configuration.KeyValueConfigurationElement(key, value);
            userConfig.AppSettings.Settings.Add(keyValueConfigurationElement);
            // Modified writes only changed settings. Failures surface as exceptions, so a true
            // result means the file was saved.
            userConfig.Save(System.Configuration.ConfigurationSaveMode.Modified);
            saved = true;

            return saved;
        }


     }
    #endregion

}
