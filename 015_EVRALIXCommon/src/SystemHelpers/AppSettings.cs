using System.Collections.Generic;
using System;
using System.IO;
using System.Security;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// AppSettings Container
    /// </summary>
    public static class AppSettings
    {
        /// <summary>shared public documents folder; fallback location of the settings file</summary>
        public static string UserPublicFolder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "EVRALIX");

        /// <summary>per-user local app-data folder; the settings file is written directly inside</summary>
        public static string AppDataLocal { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVRALIX");

        /// <summary>system settings file: selected project file, window location and size.</summary>
        public static string EemsSettingFile { get; set; } = "EFDC_Explorer.ini";
        /// <summary>session name</summary>
        public static string Session { get; set; } = "Settings";

        /// <summary>
        /// Legacy settings locations, newest-first, used as read-only fallbacks
        /// and as the source for seeding the settings file on upgrade.
        /// </summary>
        public static string[] LegacySettingFiles { get; set; } = System.Array.Empty<string>();

        /// <summary>
        /// Per-thread batch. It is non-null only while an owning SessionBatchScope is open on this
        /// thread, and while it is set, WriteSetting sends every write into it.
        /// </summary>
        [System.ThreadStatic]
        static IniFile.Batch t_sessionBatch;

        /// <summary>
        /// Scope returned by BeginSessionBatch. Only the outermost scope on a thread owns the batch
        /// and commits it. Nested scopes share that batch and do nothing on dispose.
        /// </summary>
        public sealed class SessionBatchScope : System.IDisposable
        {
            readonly IniFile.Batch m_batch;
            readonly bool m_owns;

            internal SessionBatchScope(IniFile.Batch batch, bool ownsBatch)
            {
                m_batch = batch;
                m_owns = ownsBatch;
            }

            public IniFile.Batch Batch => m_batch;

            public void Dispose()
            {
                // A non-owning (nested) scope must not commit, or the outer scope's later writes
                // would be split across two commits.
                if (!m_owns)
                {
                    return;
                }

                // The finally clears the thread's batch even when Commit throws, so later writes
                // on this thread fall back to one-file-per-write instead of going to a failed
                // batch.
                try
                {
                    m_batch.Commit();
                }
                finally
                {
                    t_sessionBatch = null;
                }
            }
        }

        /// <summary>Create a folder if possible; returns true on success.</summary>
        public static bool CreateDirectory(string path)
        {
            // Null or empty paths are rejected before touching the file system.
            if (string.IsNullOrEmpty(path)) return false;
            if (Directory.Exists(path)) return true;

            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (PathTooLongException)
            {
                Console.WriteLine(string.Format("Failed to create directory {0}.", path) + "The path is too long");
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;          // expected for some system folders
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("Failed to create directory {0}.", path) + ex.Message);
                return false;
            }
        }

        /// <summary>True when the process can create and delete a small file under
        /// <paramref name="path"/> (directory is created if missing).</summary>
        public static bool CanWriteToDirectory(string path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            try
            {
                Directory.CreateDirectory(path);
                // The probe name is random and starts with a dot. CreateNew never overwrites an
                // existing file, and DeleteOnClose removes the probe when the stream is disposed.
                var probe = Path.Combine(path, "." + Guid.NewGuid().ToString("N") + ".tmp");
                using (new FileStream(probe, FileMode.CreateNew, FileAccess.Write,
                    FileShare.None, 1, FileOptions.DeleteOnClose))
                {
                }
                return true;
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException
                || ex is IOException
                || ex is SecurityException)
            {
                return false;
            }
        }

        /// <summary>
        /// Resolution order for a machine-wide data folder: the common app-data
        /// folder when it is WRITABLE, else a per-user folder.
        /// Side effect: when the common folder was not writable, the fallback
        /// directory is created (writability-tested) so the caller can use it.
        /// </summary>
        /// <param name="relativeSubPath">e.g. "EVRALIX\Models".</param>
        /// <param name="usedFallback">True when the per-user folder was chosen.</param>
        public static string ResolveWritableMachineDataDir(string relativeSubPath, out bool usedFallback)
        {
            usedFallback = false;
            string common = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                relativeSubPath);
            // This call also creates the common folder when it can.
            if (CanWriteToDirectory(common))
            {
                return common;
            }

            usedFallback = true;
            string local = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                relativeSubPath);
            // The result is ignored on purpose: the per-user path is returned whether or not the
            // probe succeeded.
            CanWriteToDirectory(local); // best effort; the path is returned even when not writable
            return local;
        }

        /// <summary>
        /// First existing file among common app-data then per-user LocalAppData.
        /// Null when none exists.
        /// </summary>
        public static string FindExistingMachineDataFile(string relativeFilePath)
        {
            string common = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                relativeFilePath);
            // When both copies exist, the common app-data file wins.
            if (File.Exists(common)) return common;

            string local = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                relativeFilePath);
            if (File.Exists(local)) return local;

            return null;
        }

        /// <summary>Find the setting file to read from</summary>
        /// <param name="filename"> setting file full path</param>
        /// <returns>return true if the file exists</returns>
        public static bool GetSettingFile(ref string filename)
        {
            // the per-user copy first, then legacy locations
            filename = AppDataPaths.ResolveForRead(
                System.IO.Path.Combine(AppDataLocal, EemsSettingFile), LegacySettingFiles);
            // If the path from the per-user and legacy lookup does not exist, fall back to the
            // public documents folder. On false, filename still holds that missing public path.
            if (!System.IO.File.Exists(filename))
            {
                //default
                filename = System.IO.Path.Combine(UserPublicFolder, EemsSettingFile);
                if (!System.IO.File.Exists(filename))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// One IniFile for many SaveSetting calls on this thread — avoids
        /// an open/parse/write cycle per key.
        /// </summary>
        public static SessionBatchScope BeginSessionBatch()
        {
            // A nested call on the same thread reuses the open batch. The returned scope does not
            // own it, so disposing it commits nothing.
            if (t_sessionBatch != null)
            {
                return new SessionBatchScope(t_sessionBatch, false);
            }

            // SettingFileForWrite seeds the per-user file from legacy copies before the batch
            // opens it.
            var owner = new IniFile(SettingFileForWrite());
            t_sessionBatch = owner.BeginBatch();
            return new SessionBatchScope(t_sessionBatch, true);
        }

        static void WriteSetting(string section, string key, string value)
        {
            IniFile.Batch batch = t_sessionBatch;
            if (batch != null)
            {
                batch.WriteString(section, key, value);
                return;
            }

            // Without a batch, each write opens, writes and disposes its own IniFile.
            using (var iFile = new IniFile(SettingFileForWrite()))
            {
                iFile.WriteString(section, key, value);
            }
        }

        /// <summary>
        /// Where settings are WRITTEN: the settings file in the per-user
        /// <see cref="AppDataLocal"/> folder.
        /// </summary>
        public static string SettingFileForWrite()
        {
            // Writes always target the per-user file, even when reads were served from a legacy or
            // public-folder copy.
            string local = System.IO.Path.Combine(AppDataLocal, EemsSettingFile);
            // On upgrade: seed the file from the legacy locations.
            AppDataPaths.SeedFromLegacy(local, LegacySettingFiles);
            return local;
        }

        public static void SaveSetting(string key, string value)
        {
            WriteSetting(Session, key, value);
        }

        /// <summary>
        /// Persist a setting into an EXPLICIT INI section instead of the
        /// <see cref="Session"/> section used by <see cref="SaveSetting"/>.
        /// </summary>
        public static void SaveSettingSession(string section, string key, string value)
        {
            WriteSetting(section, key, value);
        }

        /// <summary>
        /// Persist a single layout-path entry into the per-user INI,
        /// in the <c>[FilePath]</c> section read by
        /// <see cref="GetRecentLayoutSetting"/> and <see cref="GetPlotSetting"/>.
        /// </summary>
        public static void SaveLayoutSetting(string key, string value)
        {
            WriteSetting("FilePath", key, value);
        }

        /// <summary>
        /// return the setting from AppSetting file
        /// </summary>
        /// <param name="key">EFDC setting file key</param>
        /// <param name="value">value</param>
        /// <returns></returns>
        public static string GetSetting(string key, string value)
        {
            var iFile = string.Empty;
            // With no settings file, the caller's default is returned and no file is created.
            if (!GetSettingFile(ref iFile))
            {
                return value;
            }
            try
            {
                using (var file = new IniFile(iFile))
                {
                    return file.ReadString(Session, key, value);
                }
            }
            catch (Exception ex)
            {
                // Any read failure is logged to the console and yields the caller's default.
                Console.WriteLine(@"Failed to read EEMS setting file. " + ex.Message);
                return value;
            }
        }

        public static int GetSetting(string key, int value)
        {
            var result = GetSetting(key, value.ToString());
            // A missing, empty or non-integer value falls back to the default; for example "12a"
            // returns value.
            return String.IsNullOrEmpty(result) || !int.TryParse(result, out var val) ? value : val;
        }


        /// <summary>
        /// return the setting from AppSetting file
        /// </summary>
        /// <param name="key">EFDC setting file key</param>
        /// <param name="value">value</param>
        /// <returns></returns>
        public static string GetPlotSetting(string key, string value)
        {
            var iFile = string.Empty;
            if (!GetSettingFile(ref iFile))
            {
                return value;
            }
            try
            {
                using (var file = new IniFile(iFile))
                {
                    // Same [FilePath] section that SaveLayoutSetting writes.
                    return file.ReadString("FilePath", key, value);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(@"Failed to read EEMS setting file. " + ex.Message);
                return value;

            }
        }

        /// <summary>
        /// get recent layout file path in the setting file
        /// </summary>
        public static List<string> GetRecentLayoutSetting(string ext)
        {
            var recentFiles = new List<string>();
            var iFile = string.Empty;
            if (!GetSettingFile(ref iFile))
            {
                return recentFiles;
            }
            try
            {
                using (var file = new IniFile(iFile))
                {
                    foreach (var kvp in file.ReadSection("FilePath"))
                    {
                        // GetExtension includes the leading dot and the string compare is
                        // case-sensitive, so ext must look like ".xml" and will not match ".XML".
                        // Duplicate paths are kept once, in the order ReadSection yields them.
                        if (Path.GetExtension(kvp.Value) == ext
                            && !recentFiles.Contains(kvp.Value))
                        {
                            recentFiles.Add(kvp.Value);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors go to the generic handler; the entries gathered so far are still
                // returned.
                ErrorHelpers.Instance.GenericErrorHandler(e);
            }
            return recentFiles;
        }
    }
}
