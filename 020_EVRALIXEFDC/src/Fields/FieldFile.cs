using System;
using System.Text;

namespace EVRALIX.EFDC.Fields
{
    /// <summary>
    /// Represents a field file, which can be either binary or ASCII format.
    /// </summary>
    public class FieldFile
    {
        private FieldFileType CurrentFileType = FieldFileType.Binary;

        private string _filePath;
        /// <summary>
        /// Gets the file path of the current file.
        /// </summary>
        public string CurrentFilePath
        {
            get
            {
                return _filePath;
            }
            private set
            {
                // Lower-casing the stored path lets the extension checks in GetFileTypeFromPath
                // match ".FLD" or ".Inp" as well.
                _filePath = value.ToLower();
            }
        }
        /// <summary>
        /// Gets the file name without path
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldFile"/> class with the specified file path.
        /// </summary>
        /// <param name="path">The file path of the field file.</param>
        public FieldFile(string path)
        { }
        /// <summary>
        /// Gets the file flag indicating the file type.
        /// </summary>
        /// <returns>An integer value representing the file type.</returns>
        public int getFileFlag()
        {
            return (int)CurrentFileType;
        }
        /// <summary>
        /// Sets the file type based on the provided flag.
        /// </summary>
        /// <param name="flag">An integer value representing the file type.</param>
        public void setFileType(int flag)
        {
            // Any integer is accepted by the cast, and every value other than Ascii yields the
            // ".fld" extension.
            CurrentFileType = (FieldFileType)flag;
        }
        /// <summary>
        /// Builds the file path based on the current file type.
        /// </summary>
        /// <returns>The file path as a string.</returns>
        public string buildFilePath()
        {
            // Keeps the directory and base name and swaps only the extension for the current type;
            // e.g. "c:\run\temp.fld" with Ascii set gives "c:\run\temp.inp".
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(CurrentFilePath), System.IO.Path.GetFileNameWithoutExtension(CurrentFilePath) + getFileExtension());
        }
        /// <summary>
        /// Gets the file type based on the file path.
        /// </summary>
        /// <returns>The file type as a <see cref="FieldFileType"/> enumeration value.</returns>
        public FieldFileType GetFileTypeFromPath()
        {
            // A relative path yields NotUsed even when its extension is ".fld" or ".inp".
            if (System.IO.Path.IsPathRooted(CurrentFilePath)) //if it is not a rooted path, return no file
            {
                if (System.IO.Path.GetExtension(CurrentFilePath) == ".fld")
                    return FieldFileType.Binary;
                else if (System.IO.Path.GetExtension(CurrentFilePath) == ".inp")
                    return FieldFileType.Ascii;
            }
            return FieldFileType.NotUsed; //return no file
        }
        /// <summary>
        /// Gets the file extension based on the current file type.
        /// </summary>
        /// <returns>The file extension as a string.</returns>
        public string getFileExtension()
        {
            // Binary and NotUsed both map to ".fld".
            if (CurrentFileType == FieldFileType.Ascii)
                return ".inp";
            else
                return ".fld";
        }
        /// <summary>
        /// Switches the file type between Binary and Ascii.
        /// </summary>
        public void SwitchFileType()
        {
            // NotUsed also switches to Binary.
            if (CurrentFileType == FieldFileType.Binary)
                CurrentFileType = FieldFileType.Ascii;
            else
                CurrentFileType = FieldFileType.Binary;
            // The type must change first, because buildFilePath takes the new extension from it.
            CurrentFilePath = buildFilePath();
        }
    }
}
