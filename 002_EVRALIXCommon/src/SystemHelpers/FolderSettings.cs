/*
 * Holds process-wide folder choices and simple file records. FolderSettings keeps static working
 * and model folders and a cache of per-model, per-group folders keyed "{ModelHash}_{grpID}", read
 * and written through CommonLib and AppSettings settings calls. Its getters fall back from an
 * explicit folder to a default path and then to a #analysis or #animations subfolder of
 * ModelFolder. FileInventory totals the sizes of files found either by the name as given or under
 * its WorkPath. FileItem captures one file's name parts and size when it is built.
 */
using System.Collections.Generic;
using System.IO;

namespace EVRALIX.Common.SystemHelpers
{
    public class FileInventory
    {
        /// <summary>
        /// Sum of the lengths from every successful Add since the last Clear, counting repeated
        /// names each time.
        /// </summary>
        public long TotalFileSize;
        /// <summary>
        /// Set by Add once TotalFileSize is above zero; Clear does not reset it.
        /// </summary>
        public bool IsReady;
        public string WorkPath = string.Empty;
        public Dictionary<string, long> FileSizes = new Dictionary<string, long>();

        public FileInventory(string filePath)
        {
            WorkPath = filePath;
        }

        public int GetSize(string fileName)
        {
            // Sizes are narrowed to int, so files of 2 GB or more give a wrong value here. A name not
            // inventoried, or no name, gives 0.
            return fileName != null && FileSizes.ContainsKey(fileName) ? (int)FileSizes[fileName] : 0;
        }

        public void Clear()
        {
            FileSizes.Clear();
            TotalFileSize = 0;
        }

        /// <summary>
        /// Tries the name as a path first, then joined to WorkPath. FileSizes is keyed by the name
        /// as passed and keeps the first size seen, but TotalFileSize grows on every call: adding
        /// "a.dat" of 100 bytes twice leaves FileSizes["a.dat"]=100 and TotalFileSize=200. Returns
        /// false when neither path exists, or after an exception message is shown through
        /// DialogService.
        /// </summary>
        public bool Add(string fileName)
        {
            try
            {
                string fn = fileName;
                if (!File.Exists(fn)) fn = Path.Combine(WorkPath, fileName);
                if (File.Exists(fn))
                {
                    FileInfo fi = new FileInfo(fn);
                    if (!FileSizes.ContainsKey(fileName)) FileSizes.Add(fileName, fi.Length);
                    TotalFileSize += fi.Length;
                    IsReady = TotalFileSize > 0;
                    return true;
                }

                return false;
            }
            catch (System.Exception ex)
            {
                DialogService.Show(ex.Message);
                return false;
            }
        }
    }

    public class FileItem
    {
        public string Name;
        public string Ext;
        public string Path;
        public long Size;
        public bool Exist;

        public FileItem(string path)
        {
            Path = path;
            Ext = System.IO.Path.GetExtension(path);
            Name = System.IO.Path.GetFileNameWithoutExtension(path);
            Exist = File.Exists(path);
            if (Exist)
            {
                FileInfo f = new FileInfo(path);
                Size = f.Length;
            }
        }

        public override string ToString()
        {
            // Size is in bytes and integer-divided, so 1536 bytes shows as 1 KB; a file that was
            // missing at construction shows 0 KB.
            return string.Format("{0} [{1} KB]", Name, Size / 1024);
        }

    }

    public class FolderSettings
    {
        /// <summary>
        /// Folder group numbers by name: Plot is the group the plot windows remember their
        /// exported images under (2).
        /// </summary>
        public enum FolderGroup
        {
            Plot = 2
        }

        /// <summary>
        /// When non-empty, this takes priority over any defaultPath passed to GetWorkingFolder.
        /// </summary>
        public static string WorkingFolder = "";
        /// <summary>
        /// Cache keyed "{ModelHash}_{grpID}", e.g. "abc_3", shared by the plot and non-plot getters
        /// and setters.
        /// </summary>
        public static Dictionary<string, string> WorkingFolderByGroup = new Dictionary<string, string>();

        public static string ModelFolder = "";
        public static string OnlineData = "OnlineData";

        /// <summary>
        /// Get Working folder (if empty then uses default Model folder\#analysis)
        /// </summary>
        /// <returns></returns>
        public static string GetWorkingFolder(string defaultPath = "")
        {
            // Order of choice: WorkingFolder, then defaultPath, then ModelFolder\#analysis\. The
            // chosen folder is passed to CommonLib.CreateDirectory before it is returned.
            if (!string.IsNullOrEmpty(WorkingFolder))
            {
                CommonLib.CreateDirectory(WorkingFolder);
                return WorkingFolder;
            }
            if (!string.IsNullOrEmpty(defaultPath))
            {
                CommonLib.CreateDirectory(defaultPath);
                return defaultPath;
            }
            // With ModelFolder C:\m on Windows this gives C:\m\#analysis\; a null ModelFolder
            // gives an empty string.
            string path = ModelFolder != null ? Path.Combine(ModelFolder, "#analysis" + Path.DirectorySeparatorChar) : string.Empty;
            CommonLib.CreateDirectory(path);
            return path;
        }

        public static void SetWorkingFolder(string defaultPath)
        {
            WorkingFolder = defaultPath;
        }

        /// <summary>
        /// The folder a kind of model input file (e.g. "WQ") was last imported from in this session;
        /// the model folder until one is set.
        /// </summary>
        public static Dictionary<string, string> ModelFileFolders = new Dictionary<string, string>();

        public static string GetModelFileFolder(string kind)
        {
            // A kind never set returns ModelFolder, which may itself be empty or null.
            return ModelFileFolders.TryGetValue(kind, out string folder) ? folder : ModelFolder;
        }

        public static void SetModelFileFolder(string kind, string folder)
        {
            ModelFileFolders[kind] = folder;
        }

        /// <summary>
        /// A key already cached is re-read from the stored setting on every call, with defaultPath
        /// as the fallback, so the stored value wins over the cache. If that result is empty, it
        /// falls back to ModelFolder\#analysis\ for every group. A first-time key is cached only
        /// when the setting or defaultPath is non-empty. Otherwise the ModelFolder fallback is
        /// returned without caching, #animations for group 3 and #analysis for the rest, and the
        /// next call reads the setting again.
        /// </summary>
        public static string GetWorkingFolderByGroup(string ModelHash, int grpID, string defaultPath = "")
        {
            string command = ModelHash + "_" + grpID.ToString();
            if (WorkingFolderByGroup.ContainsKey(command))
            {
                WorkingFolderByGroup[command] = CommonLib.GetSetting(command, defaultPath);
                if (string.IsNullOrEmpty(WorkingFolderByGroup[command]) && ModelFolder != null)
                    WorkingFolderByGroup[command] = Path.Combine(ModelFolder, "#analysis" + Path.DirectorySeparatorChar);
                return WorkingFolderByGroup[command];
            }

            defaultPath = CommonLib.GetSetting(command, defaultPath);
            if (!string.IsNullOrEmpty(defaultPath))
            {
                WorkingFolderByGroup.Add(command, defaultPath);
                return defaultPath;
            }

            if (grpID == 3)
                // Animation folder is for plotting
                return ModelFolder == null ? string.Empty : Path.Combine(ModelFolder, "#animations" + Path.DirectorySeparatorChar);
            return ModelFolder == null ? string.Empty : Path.Combine(ModelFolder, "#analysis" + Path.DirectorySeparatorChar);
        }


        /// <summary>
        /// Updates the cache, then stores the folder under the same key through
        /// CommonLib.SaveSetting; GetWorkingFolderByGroup reads that key with CommonLib.GetSetting.
        /// </summary>
        public static void SetWorkingFolderByGroup(string ModelHash, int grpID, string defaultPath)
        {
            string command = ModelHash + "_" + grpID.ToString();
            if (WorkingFolderByGroup != null && WorkingFolderByGroup.ContainsKey(command))
            {
                WorkingFolderByGroup[command] = defaultPath;
            }
            else
                WorkingFolderByGroup.Add(command, defaultPath);
            CommonLib.SaveSetting(command, defaultPath);
        }

        /// <summary>
        /// Same lookup as GetWorkingFolderByGroup, but through CommonLib.GetPlotSetting. A cached
        /// entry is returned as read, even when empty, with no ModelFolder fallback.
        /// </summary>
        public static string GetPlotWorkingFolderByGroup(string ModelHash, int grpID, string defaultPath = "")
        {
            string command = ModelHash + "_" + grpID.ToString();
            if (WorkingFolderByGroup.ContainsKey(command))
            {
                WorkingFolderByGroup[command] = CommonLib.GetPlotSetting(command, defaultPath);
                return WorkingFolderByGroup[command];
            }

            defaultPath = CommonLib.GetPlotSetting(command, defaultPath);
            if (!string.IsNullOrEmpty(defaultPath))
            {
                WorkingFolderByGroup.Add(command, defaultPath);
                return defaultPath;
            }

            if (grpID == 3)
                // Animation folder is for plotting
                return ModelFolder == null ? string.Empty : Path.Combine(ModelFolder, "#animations" + Path.DirectorySeparatorChar);
            return ModelFolder == null ? string.Empty : Path.Combine(ModelFolder, "#analysis" + Path.DirectorySeparatorChar);
        }


        /// <summary>
        /// This updates the in-memory map and saves the path in the [FilePath] section that
        /// GetPlotWorkingFolderByGroup reads. It shares that map and key format with the non-plot
        /// methods, so the two can overwrite each other's in-memory entries.
        /// </summary>
        public static void SetPlotWorkingFolderByGroup(string ModelHash, int grpID, string defaultPath)
        {
            string command = ModelHash + "_" + grpID.ToString();
            if (WorkingFolderByGroup != null && WorkingFolderByGroup.ContainsKey(command))
            {
                WorkingFolderByGroup[command] = defaultPath;
            }
            else
                WorkingFolderByGroup.Add(command, defaultPath);
            AppSettings.SaveLayoutSetting(command, defaultPath);
        }
    }
}
