/*
 * Supplies constant file-dialog filter strings in which '|' separates each description from its
 * ';'-separated wildcard patterns, and also separates successive description/pattern pairs.
 * Composite filters are built by joining other constants with "|", which keeps the part count even
 * and so keeps the filter valid.
 */
namespace EVRALIX.Common.SystemHelpers
{
    public class FilterString
    {
        public const string AllFiles         = "All Files (*.*)|*.*";
        public const string EmfImages        = "Window Metafiles (*.emf)|*.emf";
        /// <summary>
        /// Holds the same value as EmfImages, so either name gives a filter that shows only .emf
        /// files.
        /// </summary>
        public const string VectorImages     = "Window Metafiles (*.emf)|*.emf";
        /// <summary>
        /// One entry whose four patterns all fall under a single description, unlike BitmapImages,
        /// which offers one entry per format.
        /// </summary>
        public const string RaterImages      = "Raster Images|*.jpg;*.gif;*.png;*.bmp";
        public const string PngImages        = "PNG Images (*.png)|*.png";
        public const string JpgImages        = "JPEG Images (*.jpg)|*.jpg;*.jpeg";
        public const string GifImages        = "GIF Images (*.gif)|*.gif";
        public const string TiffImages       = "TIFF Images (*.tif)|*.tif;*.tiff";
        public const string BmpImages        = "Bitmap Images (*.bmp)|*.bmp";
        /// <summary>
        /// Joins five pairs in the order PNG, JPEG, TIFF, GIF, BMP, so the dialog lists five
        /// separate choices.
        /// </summary>
        public const string BitmapImages     = PngImages + "|" + JpgImages + "|" + TiffImages + "|" + GifImages + "|" + BmpImages;
        /// <summary>
        /// Six pairs: the EMF pair from VectorImages comes first, then the five from BitmapImages,
        /// so the second choice is PNG.
        /// </summary>
        public const string ImageFiles       = VectorImages + "|" + BitmapImages;
        public const string WorldFiles       = "World Files|*.jgw;*.jpgw;*.tfw;*.pgw;*.bpw;*.igw;*.j2w;*.sdw";
        public const string GeoRefFiles      = "Georeferenced Files|*.geo";
        /// <summary>
        /// One entry whose patterns are the .geo pattern of GeoRefFiles followed by the eight
        /// world-file patterns of WorldFiles.
        /// </summary>
        public const string GeoFiles         = "Georeferenced Images|*.geo;*.jgw;*.jpgw;*.tfw;*.pgw;*.bpw;*.igw;*.j2w;*.sdw";
        public const string DemFiles         = "DEM Data|*.txt;*.asc;*.grd;*.tb2";
        public const string ColorRamp        = "Color Ramp File|*.clr";
        public const string PolyFiles        = "Polygon/Polyline Files (*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.kmz;*.bln)|*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.bln;|All files|*.*";
        public const string VectorData       = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
        public const string ShapeFiles       = "Shapefile (*.shp)|*.shp";
        public const string KmlFiles         = "KML files (*.kml;*.kmz)|*.kml;*.kmz";
        public const string MifFiles         = "Mapinfo (*.mif)|*.mif";
        public const string LdbFiles         = "Land Boundary (*.ldb)|*.ldb";
        public const string SplineFiles      = "Splines (*.spl)|*.spl";
        public const string XyzFiles         = "Point Scatter (*.xyz)|*.xyz";
        /// <summary>
        /// Matches .xyz as well as .p2d, .txt and .dat, so it overlaps several single-format
        /// constants.
        /// </summary>
        public const string ScatterFiles     = "Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat";
        public const string P2DFiles         = "P2D Files (*.p2d)|*.p2d";
        public const string BlnFiles         = "BLN Files (*.bln)|*.bln";
        public const string DatFiles         = "Data Files (*.dat)|*.dat";
        public const string TxtFiles         = "Text Files (*.txt)|*.txt";
        public const string JsonFiles        = "JSON files (*.json, *.jnp)|*.json;*.jnp";

        /// <summary>
        /// Five pairs. ScatterFiles, in the middle, repeats the .p2d, .dat and .txt patterns that
        /// P2DFiles, DatFiles and TxtFiles also offer on their own.
        /// </summary>
        public const string VectorFiles        = P2DFiles + "|" + LdbFiles + "|" + ScatterFiles + "|" + DatFiles + "|" + TxtFiles;

        public const string CvlGrid              = "Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl";
        public const string RgfGrid              = "Delft3D RGF Grid (*.grd)|*.grd";
        public const string Delft3dDepth         = "Delft3D Depth (*.dep)|*.dep";
        public const string MikeMesh             = "MIKE Mesh (*.mesh)|*.mesh";
        /// <summary>
        /// Two pairs, Grid+ then RGF. The .grd pattern also appears in Grid95, SEAGRID and CH3D.
        /// </summary>
        public const string GridFiles            = CvlGrid + "|" + RgfGrid;
        public const string Grid95               = "Grid95 Node Files|*.grd;*.dat;*.txt";
        public const string Corners4             = "Corners Files|*.*";
        /// <summary>
        /// fort.* selects files named fort with any extension, alongside the .grd and .inp
        /// patterns.
        /// </summary>
        public const string CH3D                 = "CH3D Files|fort.*;*.grd;*.inp";
        public const string DXDY                 = "DXDY Files|*.out;*.inp;*.txt";
        public const string LXLY                 = "LXLY Files|*.out;*.inp;*.txt";
        public const string ECOMSED              = "ECOMSED Grid Files|*.*";
        public const string SEAGRID              = "SEAGRID Generated Files (*.dat,*.txt,*.grd)|*.dat;*.txt;*.grd";
        public const string MarkerFiles          = "Marker Files (*.mrk)|*.mrk";
        public const string EFDCInput            = "EFDC+ Input (*.inp)|*.inp";
        /// <summary>
        /// The patterns are two exact file names rather than extension wildcards, so only files
        /// with those names are shown.
        /// </summary>
        public const string EFDCControl          = "EFDC+ Control File (efdc.inp, efdcplus.jnp)|efdc.inp;efdcplus.jnp";
        /// <summary>
        /// harconst.* picks files with that base name and any extension, and the second pair
        /// accepts everything.
        /// </summary>
        public const string HarConst             = "Harmonic Data|harconst.*|All files|*.*";
        public const string DataWQ               = "Data Files (*.dat, *.out, *.txt, *.csv, *.wq)|*.dat;*.out;*.txt;*.csv;*.wq|All files|*.*";
        public const string ADCP                 = "ADCP Data|*.adcp;*.plt;*.txt";
        public const string LayerFiles           = "Layer Files (*.lay)|*.lay";
        public const string DSMFiles             = "DSM Files (*.dat,*.dsm)|*.dat;*.dsm";
        /// <summary>
        /// Same patterns as KmlFiles, in the opposite order and with a different description.
        /// </summary>
        public const string KMLFiles             = "KML Files (*.kmz,*.kml)|*.kmz;*.kml";
        public const string TINFiles             = "TIN Files (*.tin)|*.tin";
        public const string TecplotFiles         = "Tecplot Files|*.plt";
        public const string GeoTiffFiles         = "GeoTIFF Raster (*.tif)|*.tif";
        public const string AVIFiles             = "AVI Files (*.avi)|*.avi";
        public const string MP4Files             = "MP4 Files (*.mp4)|*.mp4";
        public const string SettingFiles         = "Setting Files (*.ini)|*.ini";
        public const string LabelFiles           = "Label Files(*.lbl,*.xyz,*.dat,*.txt)|*.lbl;*.xyz;*.dat;*.txt"   ;
        /// <summary>
        /// HabitatHCL and HabitatHSC share the description and differ only in the extension they
        /// match.
        /// </summary>
        public const string HabitatHCL           = "Habitat Criteria|*.hcl|All Files (*.*)|*.*";
        public const string HabitatHSC           = "Habitat Criteria|*.hsc|All Files (*.*)|*.*";
        public const string Object3D             = "3D Overlay Objects|*.dae;*.obj;*.stl;*.ply;*.3mf";

    }
}
