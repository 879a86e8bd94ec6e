using System;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Tecplot IO version constants
    /// </summary>
    public enum TecIOVersion
    {
        /// <summary>No Tecplot output</summary>
        None = 0,
        /// <summary>Tecplot 360 2019+ format</summary>
        TecIO2019 = 1,
    }
    
    /// <summary>
    /// Tecplot data type constants
    /// </summary>
    public enum TecplotDataType
    {
        /// <summary>4-byte floating point</summary>
        Float = 1,
        /// <summary>8-byte floating point</summary>
        Double = 2,
        /// <summary>32-bit integer</summary>
        Int32 = 3,
        /// <summary>16-bit integer</summary>
        Int16 = 4,
        /// <summary>8-bit unsigned byte</summary>
        Byte = 5,
        /// <summary>1-bit (compact binary)</summary>
        Bit = 6
    }
    
    /// <summary>
    /// Tecplot file format types
    /// </summary>
    public enum TecplotFileFormat
    {
        /// <summary>Legacy PLT format</summary>
        PLT = 0,
        /// <summary>Compressed SZL format</summary>
        SZL = 1
    }
    
    /// <summary>
    /// Tecplot file content types
    /// </summary>
    public enum TecplotFileType
    {
        /// <summary>Full dataset with grid and data</summary>
        Full = 0,
        /// <summary>Grid only (geometry)</summary>
        Grid = 1,
        /// <summary>Solution/data only</summary>
        Solution = 2
    }
    
    /// <summary>
    /// Tecplot data format types
    /// </summary>
    public enum TecplotFormat
    {
        /// <summary>ASCII text format</summary>
        Ascii = 0,
        /// <summary>Binary format</summary>
        Binary = 1
    }
    
    /// <summary>
    /// Tecplot zone types for different element shapes
    /// </summary>
    public enum TecplotZoneType
    {
        /// <summary>Structured/ordered grid</summary>
        Ordered = 0,
        /// <summary>Finite element line segments</summary>
        FELineSeg = 1,
        /// <summary>Finite element triangles</summary>
        FETriangle = 2,
        /// <summary>Finite element quadrilaterals</summary>
        FEQuad = 3,
        /// <summary>Finite element tetrahedra</summary>
        FETetrahedron = 4,
        /// <summary>Finite element bricks (hexahedra)</summary>
        FEBrick = 5,
        /// <summary>Finite element polygons</summary>
        FEPolygon = 6,
        /// <summary>Finite element polyhedra</summary>
        FEPolyhedron = 7
    }
}
