/*
 * Tracks a field file path and whether the file is binary (.fld) or ASCII (.inp). The type starts
 * as Binary. SwitchFileType toggles the type and rebuilds the stored path with the matching
 * extension, while GetFileTypeFromPath works out a type from the stored path's extension.
 */
using System;
using System.IO;

namespace  EVRALIX.EFDC.Fields
{
    public class FieldFile
    {
        private string _filePath;
        public string CurrentFilePath
        {
            get
            {
                return _filePath;
            }
            private set
            {
                // The path is stored lower-cased, so GetFileTypeFromPath treats ".FLD" the same as
                // ".fld".
                _filePath = value.ToLower();
            }
        }

        public string FileName { get; private set; }

        private FieldFileType CurrentFileType = FieldFileType.Binary;

        public FieldFile(string path)
        {
        }

        public int getFileFlag()
        {
            return (int)CurrentFileType;
        }

        /// <summary>
        /// The cast does not check the range, so any integer is accepted as a type.
        /// </summary>
        public void setFileType(int flag)
        {
            CurrentFileType = (FieldFileType)flag;
        }

        /// <summary>
        /// The directory and base name are kept and only the extension changes. For example,
        /// c:\data\run.inp with the Binary type gives c:\data\run.fld.
        /// </summary>
        public string buildFilePath()
        {
            return Path.Combine(Path.GetDirectoryName(CurrentFilePath),
                Path.GetFileNameWithoutExtension(CurrentFilePath) + getFileExtension());
        }

        public FieldFileType GetFileTypeFromPath()
        {
            // Only rooted paths are classified. A relative path, or any other extension, gives
            // NotUsed.
            if (Path.IsPathRooted(CurrentFilePath))
            {
                if (Path.GetExtension(CurrentFilePath) == ".fld")
                {
                    return FieldFileType.Binary;
                }
                else if (Path.GetExtension(CurrentFilePath) == ".inp")
                {
                    return FieldFileType.Ascii;
                }
            }

            return FieldFileType.NotUsed;
        }

        public string getFileExtension()
        {
            // Every type other than Ascii, including NotUsed, maps to ".fld".
            if (CurrentFileType == FieldFileType.Ascii)
            {
                return ".inp";
            }
            else
            {
                return ".fld";
            }
        }

        public void SwitchFileType()
        {
            // Any type other than Binary, including NotUsed, switches to Binary.
            if (CurrentFileType == FieldFileType.Binary)
            {
                CurrentFileType = FieldFileType.Ascii;
            }
            else
            {
                CurrentFileType = FieldFileType.Binary;
            }

            //Rebuild filepath
            CurrentFilePath = buildFilePath();
        }
    }
}
