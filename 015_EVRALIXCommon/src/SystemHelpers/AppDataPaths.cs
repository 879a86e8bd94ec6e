using System;
using System.IO;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// Where the applications keep their per-user data.
    ///
    /// Everything lives under one per-user root - <c>%LOCALAPPDATA%\EVRALIX\EEMS\</c> - in
    /// predictable subfolders:
    /// <code>
    /// %LOCALAPPDATA%\EVRALIX\EEMS\&lt;release&gt;\          the release folder (when a release is set)
    /// %LOCALAPPDATA%\EVRALIX\EEMS\Logs\                     application logs
    /// %LOCALAPPDATA%\EVRALIX\EEMS\WebView2\                 WebView2 user data
    /// %LOCALAPPDATA%\EVRALIX\EEMS\&lt;release&gt;\Forms\    forms of the release
    /// %LOCALAPPDATA%\EVRALIX\EEMS\&lt;release&gt;\Cache\    cache of the release
    /// </code>
    /// </summary>
    public static class AppDataPaths
    {
        /// <summary>
        /// The per-user root: <c>%LOCALAPPDATA%\EVRALIX\EEMS</c>. Settable so that a test can point it to a temp folder.
        /// </summary>
        public static string UserRoot { get; set; } =
            System.IO.Path.Combine(
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
                "EVRALIX", "EEMS");

        /// <summary>The active release, or empty when there isn&#39;t one.</summary>
        public static string Release { get; set; } = string.Empty;

        /// <summary>The folder of <paramref name="release"/> under <see cref="UserRoot"/>, or <see cref="UserRoot"/> itself when there is no release.</summary>
        public static string ReleaseDirOf(string release) =>
            string.IsNullOrWhiteSpace(release)
                ? UserRoot
                : System.IO.Path.Combine(UserRoot, release.Trim());

        /// <summary>
        /// Derived on every read, so a change to UserRoot or Release applies at once.
        /// </summary>
        public static string ReleaseDir => ReleaseDirOf(Release);

        /// <summary>The Forms folder of the active release.</summary>
        public static string FormsDir => System.IO.Path.Combine(ReleaseDir, "Forms");

        /// <summary>The Cache folder of the given <paramref name="release"/>.</summary>
        public static string CacheDirOf(string release) => System.IO.Path.Combine(ReleaseDirOf(release), "Cache");

        /// <summary>
        /// Logs and WebView2 data sit directly under the root and are shared by all releases.
        /// </summary>
        public static string LogsDir => System.IO.Path.Combine(UserRoot, "Logs");

        public static string WebView2Dir => System.IO.Path.Combine(UserRoot, "WebView2");

        /// <summary>The parent of <see cref="UserRoot"/>, for compatibility reads only.</summary>
        public static string LegacyEvralixRoot => System.IO.Path.GetDirectoryName(UserRoot) ?? UserRoot;

        /// <summary>First existing file wins, in order - <paramref name="path"/> first, then each of <paramref name="legacyPaths"/>. Returns <paramref name="path"/> when none exist.</summary>
        public static string? ResolveForRead(string? path, params string?[]? legacyPaths)
        {
            // File.Exists is false for a null or empty path and for a directory, so those fall
            // through to the legacy paths.
            if (File.Exists(path)) return path;
            if (legacyPaths is null) return path;
            foreach (var legacy in legacyPaths)
            {
                if (string.IsNullOrEmpty(legacy)) continue;
                if (File.Exists(legacy)) return legacy;
            }
            return path;
        }

        /// <summary>Best-effort copy of the first existing of <paramref name="legacyPaths"/> to <paramref name="path"/> when <paramref name="path"/> doesn&#39;t exist yet - creates the parent folder of <paramref name="path"/> if needed. IO and access errors are ignored.</summary>
        public static void SeedFromLegacy(string path, params string[] legacyPaths)
        {
            var resolved = ResolveForRead(path, legacyPaths);
            // resolved equals path when path already exists or no legacy file was found; in both
            // cases there is nothing to copy.
            if (resolved == path) return;

            try
            {
                var dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                // With overwrite false, a file that appears at path in the meantime raises an
                // IOException, which is swallowed, and the existing file is kept.
                File.Copy(resolved!, path, overwrite: false);
            }
            catch (IOException) { } // best effort
            catch (UnauthorizedAccessException) { } // best effort
        }
    }
}
