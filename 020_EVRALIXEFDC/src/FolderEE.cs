using System.IO;
using EVRALIX.Common;

namespace EVRALIX.EFDC
{
    /// <summary>
    ///     List all directory prefixes and names that are common among multiple modules.
    /// </summary>
    public static class FolderEE
    {
        #region directories (sub-folders under the model instance;  USE '\' at the end).

        /// <summary>
        /// Every folder name ends in a backslash so that file names can be appended directly by
        /// concatenation.
        /// </summary>
        public const string OUTPUT = @"#output\";
        public const string ANALYSIS = @"#analysis\";
        public const string EXPORT = @"#calib_export\";
        public const string PLOTS = @"#calib_plots\";
        public const string ANIMATIONS = @"#animations\";
        public const string REPORTS = @"#reports\";
        public const string STATS = @"#calib_stats\";
        public const string HABITAT = @"#habitat\";

        #endregion


        /// <summary>
        ///     Check the existence of a subfolder under a known folder
        ///     and create it if it does not exist.
        /// </summary>
        /// <param name="parentFolder">The name of the parent folder.</param>
        /// <param name="subFolder">The name of the sub-folder to be checked and created if non-existent.</param>
        /// <param name="isCreate">Indicate whether to create the subfolder.</param>
        /// <returns>
        ///     String   The full path of the sub-folder. An empty folder is returned if parent folder does not exist.
        /// </returns>
        public static string CheckFolder(string parentFolder, string subFolder = "", bool isCreate = true)
        {
            // An empty parent returns an empty string instead of throwing, so callers must check
            // for an empty result before use.
            if (string.IsNullOrEmpty(parentFolder)) return string.Empty;

            // Path.Combine with an empty subFolder gives back parentFolder, so the default call
            // just checks or creates the parent itself.
            var retFolder = Path.Combine(parentFolder, subFolder);

            // With isCreate false the path is built and returned without touching the disk, even
            // if it does not exist.
            if (isCreate && !Directory.Exists(retFolder))
                CommonLib.CreateDirectory(retFolder);

            // The returned path keeps a trailing backslash when subFolder is one of the constants
            // above.
            return retFolder;
        }
    }
}
