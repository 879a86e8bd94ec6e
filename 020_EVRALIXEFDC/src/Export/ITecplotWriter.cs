using System;
using System.Text;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Interface for format-agnostic Tecplot export operations.
    /// </summary>
    public interface ITecplotWriter
    {
        /// <summary>
        /// Exports a single timestep of data to file.
        /// </summary>
        /// <param name="exportData">Prepared export data.</param>
        /// <param name="filePath">Target file path.</param>
        /// <param name="isFirstTimestep">True if this is the first timestep (for file initialization).</param>
        void ExportTimestep(
            TecplotExportData exportData,
            string filePath,
            bool isFirstTimestep);
    }

    /// <summary>
    /// Tecplot file format types.
    /// </summary>
    public enum TecplotFormat
    {
        /// <summary>
        /// ASCII text format (.dat extension).
        /// </summary>
        Ascii = 0,

        /// <summary>
        /// Binary PLT format (.plt extension).
        /// </summary>
        Binary = 1
    }

    /// <summary>
    /// TecIO library version selection.
    /// </summary>
    public enum TecIOVersion
    {
        /// <summary>
        /// No TecIO support (ASCII only).
        /// </summary>
        None = 0,

        /// <summary>
        /// TecIO_2019_R1 library.
        /// </summary>
        TecIO2019 = 1,

    }

    /// <summary>
    /// Data type enumeration for Tecplot data sections.
    /// </summary>
    public enum TecplotDataType
    {
        /// <summary>
        /// 4-byte floating point.
        /// </summary>
        Float = 1,

        /// <summary>
        /// 8-byte floating point.
        /// </summary>
        Double = 2,

        /// <summary>
        /// 4-byte signed integer.
        /// </summary>
        Int32 = 3,

        /// <summary>
        /// 2-byte signed integer.
        /// </summary>
        Int16 = 4,

        /// <summary>
        /// 1-byte unsigned integer.
        /// </summary>
        Byte = 5,

        /// <summary>
        /// 1-bit (packed).
        /// </summary>
        Bit = 6,
    }

    /// <summary>
    /// Zone type for Tecplot finite element zones.
    /// </summary>
    public enum TecplotZoneType
    {
        /// <summary>
        /// Ordered I=, J=, K= grid (structured).
        /// </summary>
        Ordered = 0,

        /// <summary>
        /// Finite element line segment.
        /// </summary>
        FELineSeg = 1,

        /// <summary>
        /// Finite element triangle.
        /// </summary>
        FETriangle = 2,

        /// <summary>
        /// Finite element quadrilateral.
        /// </summary>
        FEQuad = 3,

        /// <summary>
        /// Finite element tetrahedron.
        /// </summary>
        FETetrahedron = 4,

        /// <summary>
        /// Finite element brick (hexahedron).
        /// </summary>
        FEBrick = 5,

        /// <summary>
        /// Finite element polygon.
        /// </summary>
        FEPolygon = 6,

        /// <summary>
        /// Finite element polyhedron.
        /// </summary>
        FEPolyhedron = 7
    }

    /// <summary>
    /// File type classification for Tecplot output.
    /// Determines which sections and disk parts are populated in SZL format output.
    /// </summary>
    public enum TecplotFileType
    {
        /// <summary>
        /// Full output: header + grid + solution in one file.
        /// Standard single-file output for one-time export.
        /// </summary>
        Full = 0,

        /// <summary>
        /// Grid-only file: header + geometry sections only.
        /// Used for INCREMENTAL mode to avoid writing redundant coordinates.
        /// Zone headers have vars/format removed to signal grid-only.
        /// </summary>
        Grid = 1,

        /// <summary>
        /// Solution-only file: reference header + data sections only.
        /// Used for INCREMENTAL mode; references separate grid file via FILENAME.
        /// Zone headers have geometry stripped, keep only data, add FILENAME reference.
        /// </summary>
        Solution = 2
    }

    /// <summary>
    /// File format options for Tecplot export.
    /// </summary>
    public enum TecplotFileFormat
    {
        /// <summary>
        /// Legacy PLT format (inline format).
        /// </summary>
        PLT = 0,

        /// <summary>
        /// SZL format (Share Zone Layout, modern indirect addressing format).
        /// </summary>
        SZL = 1
    }
}
