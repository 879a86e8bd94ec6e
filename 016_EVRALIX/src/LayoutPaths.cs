using System.IO;

namespace EVRALIX
{
    // Layout/companion file reference resolution. A layout records the paths it was saved
    // with; they go stale once the files have moved. This checks in order:
    //   1. the recorded path, if the file is there;
    //   2. the same file name in the layout's own folder;
    //   3. in the model's folder (model.WorkPath, or model.originalFolder when that is empty);
    //   4. up one level from the model's folder.
    // Given no better answer, the recorded path is returned unchanged.
    public static class LayoutPaths
    {
        // recorded: the path stored in the layout. layoutFile: where the layout was
        // loaded from. model: the model being viewed.
        public static string ResolveReferencedFile(string recorded, string layoutFile, EFDC.Model model)
        {
            // A blank recorded path is handed back as-is; there is no file name to search for.
            if (string.IsNullOrWhiteSpace(recorded)) return recorded;
            if (File.Exists(recorded)) return recorded;

            string name = Path.GetFileName(recorded);
            // A recorded path ending in a separator has no file name, so there is nothing to look
            // for.
            if (string.IsNullOrEmpty(name)) return recorded;

            // With no model, work is null and only the layout's folder is searched.
            string work = !string.IsNullOrWhiteSpace(model?.WorkPath) ? model.WorkPath : model?.originalFolder;

            // The first folder holding the file wins, so the layout's folder beats the model's
            // folder.
            string[] folders =
            {
                DirectoryOf(layoutFile),
                work,
                DirectoryOf(work)
            };

            foreach (string folder in folders)
            {
                // Entries are null when there is no layout file or model folder.
                if (string.IsNullOrWhiteSpace(folder)) continue;

                string candidate = Path.Combine(folder, name);
                if (File.Exists(candidate)) return candidate;
            }

            return recorded;
        }

        // Directory of a file OR a folder: Path.GetDirectoryName of a trailing-separator folder
        // path is the folder itself, not its parent - so trim the separators off first.
        private static string DirectoryOf(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return null;
            // e.g. @"C:\runs\m1\" trims to @"C:\runs\m1", giving @"C:\runs".
            return Path.GetDirectoryName(path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }
    }
}
