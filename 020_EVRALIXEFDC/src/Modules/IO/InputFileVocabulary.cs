using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC.Modules.IO
{
    /// <summary>
    /// Known input file names, built once from the string constants of the file-name holders,
    /// and a hook every reader calls as it ingests a file. Purely observational.
    /// </summary>
    public static class InputFileVocabulary
    {
        /// <summary>
        /// Every holder of file-name constants.
        /// </summary>
        private static readonly Type[] NameHolders =
        {
            typeof(FileInp),
            typeof(FileJnp),
            typeof(FileOut),
            typeof(FileEE),
            typeof(FileHF),
            typeof(FileLog),
        };

        /// <summary>
        /// Static field initializers run in textual order. NameHolders must stay above this line,
        /// or BuildKnown would see it as null.
        /// </summary>
        private static readonly HashSet<string> Known = BuildKnown();

        /// <summary>Records one input-file ingest, as a known name or as an unknown one.</summary>
        public static void NoteRead(string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    return;
                }

                if (Known.Contains(fileName))
                {
                    FileReadLog.NoteKnownName(fileName);
                }
                else
                {
                    FileReadLog.Note(fileName);
                }
            }
            catch
            {
                // observational only
            }
        }

        /// <summary>True if the name is one of the known input file names (case-insensitive).</summary>
        public static bool IsKnown(string fileName)
        {
            return !string.IsNullOrEmpty(fileName) && Known.Contains(fileName);
        }

        private static HashSet<string> BuildKnown()
        {
            // Matching ignores case. "model.prj" is added explicitly because it does not come from
            // the holders.
            var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "model.prj"
            };

            foreach (var holder in NameHolders)
            {
                foreach (var field in holder.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                {
                    // Only non-empty const string fields count. Static readonly strings are not
                    // collected.
                    if (field.IsLiteral && field.FieldType == typeof(string) && field.GetRawConstantValue() is string s && s.Length > 0)
                    {
                        set.Add(s);
                    }
                }
            }

            return set;
        }
    }
}
