/*
 * Defines a contract for one module file and a template base that carries it out.
 * ModuleFileBase.Read and Write check ShouldRead or ShouldWrite and combine the directory with
 * FileName. They show progress, then call the subclass's ReadCore or WriteCore, and any exception
 * is caught and reported through CommonLib. The extension methods pick the first file of a given
 * type from a module's file list and read or write it.
 */
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC.Modules.IO
{
    public interface IModuleFile
    {
        string FileName { get; }
        bool ShouldRead { get; }
        bool ShouldWrite { get; }
        void Read(string directory);
        void Write(string directory, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10);

        /// <summary>
        /// This default interface body returns an empty string. ModuleFileBase declares its own
        /// virtual FileHeader instead.
        /// </summary>
        string FileHeader(Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            return string.Empty;
        }
    }

    public static class ModuleFileExtensions
    {
        /// <summary>
        /// Returns the first file of type T, or null when the list has none. The callers use
        /// null-conditional calls or a pattern, so a missing file type is silently skipped.
        /// </summary>
        private static T FindFile<T>(IReadOnlyList<IModuleFile> files) where T : class, IModuleFile
        {
            return files.OfType<T>().FirstOrDefault();
        }

        public static void Read<T>(this IReadOnlyList<IModuleFile> files, string path) where T : class, IModuleFile
        {
            FindFile<T>(files)?.Read(path);
        }

        public static void ReadIf<T>(this IReadOnlyList<IModuleFile> files, bool condition, string path) where T : class, IModuleFile
        {
            if (!condition) return;
            FindFile<T>(files)?.Read(path);
        }

        public static void WriteIfNeeded<T>(this IReadOnlyList<IModuleFile> files, string path, Constants.Enums.InputFormat format) where T : class, IModuleFile
        {
            var file = FindFile<T>(files);
            // The property pattern is false for null, so a missing file is not written.
            if (file is { ShouldWrite: true })
            {
                file.Write(path, format);
            }
        }
    }

    public abstract class ModuleFileBase : IModuleFile
    {
        public abstract string FileName { get; }

        public virtual bool ShouldRead => true;
        public virtual bool ShouldWrite => true;

        public virtual void Read(string directory)
        {
            if (!ShouldRead)
            {
                return;
            }

            var path = Path.Combine(directory, FileName);
            // A missing file returns quietly, with no message. Only a file that exists is noted as
            // read and passed to ReadCore.
            if (!File.Exists(path))
            {
                return;
            }

            IODiagnostic.Instance.SetText("Reading " + FileName, true);
            InputFileVocabulary.NoteRead(FileName);

            try
            {
                ReadCore(path);
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(FileName, e);
            }
        }

        /// <summary>
        /// Not virtual, so subclasses change writing only through WriteCore and ShouldWrite. Unlike
        /// Read, it does not check whether the file exists.
        /// </summary>
        public void Write(string directory, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            if (!ShouldWrite)
            {
                return;
            }

            var path = Path.Combine(directory, FileName);
            IODiagnostic.Instance.SetText("Writing " + FileName, true);

            try
            {
                WriteCore(path, format);
            }
            catch (Exception e)
            {
                // Errors are reported and then swallowed, so the caller cannot tell whether the
                // write succeeded.
                CommonLib.ShowReadWriteFileError(FileName, e, false);
            }
        }

        protected abstract void ReadCore(string filePath);
        protected abstract void WriteCore(string filePath, Constants.Enums.InputFormat format);

        public virtual string FileHeader(Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            return string.Empty;
        }
    }
}
