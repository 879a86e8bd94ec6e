/*
 * Wraps the native tecio.dll writer in a small set of static calls. The library keeps the open
 * file and the current zone as its own global state, so calls must follow a fixed order. FileOpen
 * comes first, then a zone create, then one ZoneWriteFloatValues per variable in block order, then
 * ZoneWriteConnectivity, and FileClose last. Each wrapper first checks that the DLL file exists in
 * the application directory, and that check runs only once per process. A nonzero native return
 * code is turned into an exception. The static flag s_fileOpen2019 records whether tecend142 still
 * needs to be called.
 */
using System;
using System.Runtime.InteropServices;
using IO=System.IO;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// P/Invoke declarations for Tecplot binary file I/O library
    /// </summary>
    public static class TecIOInterop
    {
        // DLL names for different TecIO versions
        private const string TECIO_2019_DLL = "tecio.dll";

        /// <summary>
        /// Status of TecIO library detection
        /// </summary>
        private static TecIOVersion s_detectedVersion = TecIOVersion.None;
        /// <summary>
        /// Set before the file check runs, so detection happens at most once per process even when
        /// the DLL is missing.
        /// </summary>
        private static bool s_detectionAttempted = false;
        /// <summary>
        /// Serializes DetectTecIOVersion so that concurrent first accesses do not both run the
        /// detection.
        /// </summary>
        private static readonly object s_lockObject = new object();

        #region P/Invoke Declarations

        // FileOpen, Zone*, Data*, Node*, FileClose - all imported via EntryPoint from the library
        // File lifecycle
        [DllImport(TecIOInterop.TECIO_2019_DLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tecini142")]
        private static extern int tecini142(
            string title,
            string variables,
            string fileName,
            string scratchDir,
            ref int fileFormat,
            ref int fileType,
            ref int debug,
            ref int vIsDouble);

        // Zone creation
        [DllImport("tecio.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "teczne142")]
        private static extern int teczne142(
            string zoneName,
            ref int zoneType,
            ref int iMax,
            ref int jMax,
            ref int kMax,
            ref int iCellMax,
            ref int jCellMax,
            ref int kCellMax,
            ref double solutionTime,
            ref int strandID,
            ref int parentZone,
            ref int isBlock,
            ref int numFaceConnections,
            ref int faceNeighborMode,
            ref int totalNumFaceNodes,
            ref int numConnectedBoundaryFaces,
            ref int totalNumBoundaryConnections,
            int[] passiveVarList,
            int[] valueLocation,
            int[] shareVarFromZone,
            ref int shareConnectivityFromZone);
        // Zone creation
        [DllImport(TecIOInterop.TECIO_2019_DLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "teczne142")]
        private static extern int teczne142(
            string ZoneTitle,
            ref int ZoneType,
            ref int NumPts,
            ref int NumElems,
            ref int NumFaces,
            ref int ICellMax,
            ref int JCellMax,
            ref int KCellMax,
            ref double SolutionTime,
            ref int StrandID,
            ref int ParentZone,
            ref int IsBlock,
            ref int NumFaceConnections,
            ref int FaceNeighborMode,
            ref int TotalNumFaceNodes,
            ref int NumConnectedBoundaryFaces,
            ref int TotalNumBoundaryConnections,
            IntPtr PassiveVarList,
            IntPtr ValueLocation,
            IntPtr ShareVarFromZone,
            ref int ShareConnectivityFromZone);
        // Data writing
        [DllImport(TecIOInterop.TECIO_2019_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "tecdatd142")]
        private static extern int tecdatd142(
            ref int N,
            [In] double[] FieldData);

        // Data writing
        [DllImport(TecIOInterop.TECIO_2019_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "tecdatf142")]
        private static extern int tecdatf142(
            ref int N,
            [In] float[] FieldData);

        /// <summary>
        /// The wrappers write all data through this entry point, passing the precision as a flag
        /// rather than using the typed tecdatd142/tecdatf142 variants.
        /// </summary>
        [DllImport(TecIOInterop.TECIO_2019_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "tecdat142")]
        private static extern int tecdat142(
            ref int n,
            float[] data,
            ref int isDouble);

        /// <summary>
        /// Takes the whole connectivity array at once; it is called after the variable data for the
        /// current zone.
        /// </summary>
        [DllImport(TecIOInterop.TECIO_2019_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "tecnod142")]
        public static extern int tecnod142(int[] nodeConnectivity);

        // File finalization
        [DllImport(TecIOInterop.TECIO_2019_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "tecend142")]
        private static extern int tecend142();
        #endregion

        #region Properties

        /// <summary>
        /// Gets the detected TecIO version (detected on first access)
        /// </summary>
        public static TecIOVersion DetectedVersion
        {
            get
            {
                // A cheap check made without the lock; DetectTecIOVersion checks again inside the
                // lock, so two first callers still run the detection only once.
                if (!s_detectionAttempted)
                {
                    DetectTecIOVersion();
                }
                return s_detectedVersion;
            }
        }

        /// <summary>
        /// Detects which TecIO DLL is available and accessible
        /// </summary>
        private static void DetectTecIOVersion()
        {
            lock (s_lockObject)
            {
                if (s_detectionAttempted)
                    return;

                // Setting the flag before the file check means a later copy of the DLL into the
                // folder is not picked up without a restart.
                s_detectionAttempted = true;

                // Check for TecIO 2019 (legacy) version
                string appDirectory = AppDomain.CurrentDomain.BaseDirectory;
                string tecio2019Path = IO.Path.Combine(appDirectory, TECIO_2019_DLL);

                // Only the presence of the file is checked; it is not loaded here, so a file that
                // exists but cannot load fails later at the first P/Invoke call.
                if (IO.File.Exists(tecio2019Path))
                {
                    s_detectedVersion = TecIOVersion.TecIO2019;
                    return;
                }

                // No TecIO library found
                s_detectedVersion = TecIOVersion.None;
            }
        }

        /// <summary>
        /// Ensures a TecIO library is available, throws exception if not
        /// </summary>
        private static void EnsureTecIOAvailable()
        {
            if (DetectedVersion == TecIOVersion.None)
            {
                throw new TecIOException(
                    $"TecIO library not found. Please place '{TECIO_2019_DLL}' " +
                    $"in the application directory: {AppDomain.CurrentDomain.BaseDirectory}");
            }
        }
        #endregion

        #region Wrapper Methods

        /// <summary>
        /// Opens a Tecplot binary file for writing
        /// </summary>
        public static void FileOpen(
            string fileName,
            string title,
            string variables,
            TecplotFileFormat fileFormat,
            TecplotFileType fileType,
            out IntPtr fileHandle)
        {
            // Every wrapper starts with this check, so a missing DLL gives a TecIOException with
            // the expected folder instead of a DllNotFoundException.
            EnsureTecIOAvailable();

            fileHandle = IntPtr.Zero;
            int format = (int)fileFormat;
            int type = (int)fileType;
            // These values are passed by reference because the native signature takes pointers.
            int debug = 1; // Enable debug output
            // Float output; every variable must therefore be written through ZoneWriteFloatValues,
            // which passes isDouble = 0 to match.
            int vIsDouble = 0; // Float precision

            // Get temp directory - required by TecIO for scratch files
            string scratchDir = IO.Path.GetTempPath();

            // Ensure output directory exists
            string outputDir = IO.Path.GetDirectoryName(fileName);
            // GetDirectoryName returns empty for a bare file name, so a file in the current folder
            // skips directory creation.
            if (!string.IsNullOrEmpty(outputDir) && !IO.Directory.Exists(outputDir))
            {
                IO.Directory.CreateDirectory(outputDir);
            }

            int result = tecini142(title, variables, fileName, scratchDir, ref format, ref type, ref debug, ref vIsDouble);

            // The diagnostic message checks the directories again at failure time, which helps
            // tell a path problem from a library error.
            if (result != 0) // 0 = success
            {
                throw new TecIOException(
                    $"Failed to create Tecplot file '{fileName}'. " +
                    $"Error details - Title: '{title}', Variables: '{variables}', " +
                    $"FileFormat: {fileFormat}, FileType: {fileType}, ScratchDir: '{scratchDir}', " +
                    $"OutputDir exists: {IO.Directory.Exists(outputDir ?? "")}, " +
                    $"ScratchDir writable: {IO.Directory.Exists(scratchDir)}",
                    result);
            }

            // Set only after a successful open, so FileClose ends the file only when tecini142
            // succeeded.
            s_fileOpen2019 = true;
        }

        /// <summary>
        /// Creates a finite element brick zone
        /// </summary>
        public static void ZoneCreateFEBrick(
            IntPtr fileHandle,
            string zoneName,
            int numNodes,
            int numCells,
            int numVariables,
            double solutionTime,
            int strandID,
            int shareConnectivityFromZone,
            int[] shareVarsFromZone,
            out int zoneNumber)
        {
            EnsureTecIOAvailable();

            // The value 5 picks the brick element type in this version of the library's zone call.
            int zoneType = 5; // ZONETYPE_FEBRICK
            int iMax = numNodes;
            // For finite element zones the library reads the iMax slot as the number of nodes and
            // jMax as the number of elements, which matches the second overload's parameter names
            // NumPts and NumElems.
            int jMax = numCells;
            int kMax = 0;
            int iCellMax = 0;
            int jCellMax = 0;
            int kCellMax = 0;
            double solTime = solutionTime;
            int strand = strandID;
            int parentZone = 0;
            // Block format means all values of one variable are written together, which is why
            // ZoneWriteFloatValues takes a full per-variable array.
            int isBlock = 1; // Block format
            int numFaceConnections = 0;
            int faceNeighborMode = 0;
            int totalNumFaceNodes = 0;
            int numConnectedBoundaryFaces = 0;
            int totalNumBoundaryConnections = 0;
            int shareConn = shareConnectivityFromZone;
            // Because these locals are typed int[], the call binds to the int[] overload of
            // teczne142; null arrays reach the library as null pointers.
            int[] passiveVarList = null;
            int[] valueLocationArray = null;
            // Passed through as given; each entry lines up with a variable in the order of the
            // variable list given to FileOpen.
            int[] shareVarFromZoneArray = shareVarsFromZone;

            int result = teczne142(
                zoneName,
                ref zoneType,
                ref iMax,
                ref jMax,
                ref kMax,
                ref iCellMax,
                ref jCellMax,
                ref kCellMax,
                ref solTime,
                ref strand,
                ref parentZone,
                ref isBlock,
                ref numFaceConnections,
                ref faceNeighborMode,
                ref totalNumFaceNodes,
                ref numConnectedBoundaryFaces,
                ref totalNumBoundaryConnections,
                passiveVarList,
                valueLocationArray,
                shareVarFromZoneArray,
                ref shareConn);

            if (result != 0)
                throw new TecIOException($"Failed to create zone '{zoneName}'", result);

            // TecIO tracks the current zone internally
            zoneNumber = 1;
        }

        /// <summary>
        /// Creates a finite element quadrilateral zone
        /// </summary>
        public static void ZoneCreateFEQuad(
            IntPtr fileHandle,
            string zoneName,
            int numNodes,
            int numCells,
            int numVariables,
            double solutionTime,
            int strandID,
            int shareConnectivityFromZone,
            int[] shareVarsFromZone,
            out int zoneNumber)
        {
            EnsureTecIOAvailable();

            // Same call as ZoneCreateFEBrick except for the element type value.
            int zoneType = 3; // ZONETYPE_FEQUADRILATERAL
            int iMax = numNodes;
            int jMax = numCells;
            int kMax = 0;
            int iCellMax = 0;
            int jCellMax = 0;
            int kCellMax = 0;
            double solTime = solutionTime;
            int strand = strandID;
            int parentZone = 0;
            int isBlock = 1; // Block format
            int numFaceConnections = 0;
            int faceNeighborMode = 0;
            int totalNumFaceNodes = 0;
            int numConnectedBoundaryFaces = 0;
            int totalNumBoundaryConnections = 0;
            int shareConn = shareConnectivityFromZone;
            int[] passiveVarList = null;
            int[] valueLocationArray = null;
            int[] shareVarFromZoneArray = shareVarsFromZone;

            int result = teczne142(
                zoneName,
                ref zoneType,
                ref iMax,
                ref jMax,
                ref kMax,
                ref iCellMax,
                ref jCellMax,
                ref kCellMax,
                ref solTime,
                ref strand,
                ref parentZone,
                ref isBlock,
                ref numFaceConnections,
                ref faceNeighborMode,
                ref totalNumFaceNodes,
                ref numConnectedBoundaryFaces,
                ref totalNumBoundaryConnections,
                passiveVarList,
                valueLocationArray,
                shareVarFromZoneArray,
                ref shareConn);

            // This path throws a base Exception rather than TecIOException, so a catch for
            // TecIOException alone does not handle it.
            if (result != 0)
                throw new Exception($"Zone {strandID} failed {result}");

            // TecIO tracks the current zone internally
            zoneNumber = 1;
        }

        /// <summary>
        /// Writes node data for a single variable
        /// </summary>
        public static void ZoneWriteFloatValues(
            IntPtr fileHandle,
            int zone,
            int variable,
            float[] values)
        {
            EnsureTecIOAvailable();
            // An empty array is rejected here, before the native call, so it never turns into a
            // zero-length write.
            if (values == null || values.Length == 0)
                throw new ArgumentException("Values array cannot be null or empty", nameof(values));

            // The count must equal the size the zone expects for this variable, such as numNodes
            // for node-located data; the library tracks which variable is next.
            int numValues = values.Length;
            int isDouble = 0;  // Float precision

            // Variables must be written in the same order as the variable list passed to FileOpen,
            // because the library advances to the next variable after each call.
            int result = tecdat142(ref numValues, values, ref isDouble);

            if (result != 0)
                throw new TecIOException($"Failed to write variable data", result);
        }

        /// <summary>
        /// Writes connectivity for a finite element zone
        /// </summary>
        public static void ZoneWriteConnectivity(
            IntPtr fileHandle,
            int zone,
            int[] connectivity)
        {
            EnsureTecIOAvailable();

            // The array length should be the number of elements times the nodes per element, for
            // example 8 per brick and 4 per quadrilateral.
            if (connectivity == null || connectivity.Length == 0)
                throw new ArgumentException("Connectivity array cannot be null or empty", nameof(connectivity));

            int result = tecnod142(connectivity);

            if (result != 0)
                throw new TecIOException($"Failed to write zone connectivity", result);
        }

        /// <summary>
        /// Shared by all callers in the process; it matches the library's single global open file,
        /// so only one file can be in progress at a time.
        /// </summary>
        private static bool s_fileOpen2019 = false;


        /// <summary>
        /// Closes the Tecplot file
        /// </summary>
        public static void FileClose(ref IntPtr fileHandle)
        {
            EnsureTecIOAvailable();
            // A FileClose without a successful FileOpen, or a second FileClose, does nothing
            // instead of calling tecend142.
            if (s_fileOpen2019 == true)
            {
                int result = tecend142();
                // On failure the exception is thrown before the flag is cleared, so s_fileOpen2019
                // stays true and a later FileClose will try tecend142 again.
                if (result != 0)
                    throw new TecIOException($"Failed to close Tecplot file", result);

                s_fileOpen2019 = false;
            }
        }

        #endregion
    }
}
