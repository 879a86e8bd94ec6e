/*
 * Holds file-type filter strings as compile-time constants in the description|pattern form that
 * the Windows Forms file dialog Filter property reads, grouped by images, GIS, grids, model input,
 * video, settings and 3D objects. Each entry is a display label, a bar, then one or more wildcard
 * patterns joined by semicolons. Composite constants are built by joining simpler ones with a bar,
 * so they keep an even count of label and pattern parts. Because these are const fields, their
 * values are copied into calling assemblies at compile time, so those callers must be rebuilt when
 * a value changes.
 */
namespace EVRALIX.Common.SystemHelpers
{
    public class FilterString
    {
        // === Common ===
        public const string AllFiles = "All Files (*.*)|*.*";

        // === Images ===
        public const string EmfImages = "Window Metafiles (*.emf)|*.emf";
        public const string VectorImages = "Window Metafiles (*.emf)|*.emf";
        /// <summary>
        /// RaterImages lists four raster patterns under one label, so a dialog offers them as a
        /// single choice rather than one per format as BitmapImages does.
        /// </summary>
        public const string RaterImages = "Raster Images|*.jpg;*.gif;*.png;*.bmp";
        public const string PngImages = "PNG Images (*.png)|*.png";
        public const string JpgImages = "JPEG Images (*.jpg)|*.jpg;*.jpeg";
        public const string GifImages = "GIF Images (*.gif)|*.gif";
        public const string TiffImages = "TIFF Images (*.tif)|*.tif;*.tiff";
        public const string BmpImages = "Bitmap Images (*.bmp)|*.bmp";
        /// <summary>
        /// Five label/pattern pairs joined by bars give five separate choices with PNG first, so a
        /// filter index of 1 selects PNG.
        /// </summary>
        public const string BitmapImages =
            "PNG Images (*.png)|*.png|" +
            "JPEG Images (*.jpg)|*.jpg;*.jpeg|" +
            "TIFF Images (*.tif)|*.tif;*.tiff|" +
            "GIF Images (*.gif)|*.gif|" +
            "Bitmap Images (*.bmp)|*.bmp";
        /// <summary>
        /// Same list as BitmapImages with the metafile entry placed first, giving six choices.
        /// </summary>
        public const string ImageFiles =
            "Window Metafiles (*.emf)|*.emf|" +
            "PNG Images (*.png)|*.png|" +
            "JPEG Images (*.jpg)|*.jpg;*.jpeg|" +
            "TIFF Images (*.tif)|*.tif;*.tiff|" +
            "GIF Images (*.gif)|*.gif|" +
            "Bitmap Images (*.bmp)|*.bmp";
        /// <summary>
        /// GeoFiles below repeats these same eight world-file patterns and adds *.geo under one
        /// label, so a change here may need copying there.
        /// </summary>
        public const string WorldFiles = "World Files|*.jgw;*.jpgw;*.tfw;*.pgw;*.bpw;*.igw;*.j2w;*.sdw";
        public const string GeoRefFiles = "Georeferenced Files|*.geo";
        public const string GeoFiles = "Georeferenced Images|*.geo;*.jgw;*.jpgw;*.tfw;*.pgw;*.bpw;*.igw;*.j2w;*.sdw";

        // === GIS ===
        public const string DemFiles = "DEM Data|*.txt;*.asc;*.grd;*.tb2";
        public const string ColorRamp = "Color Ramp File|*.clr";
        /// <summary>
        /// Two entries: the polygon and polyline patterns under one label, then an All files
        /// catch-all that matches every name.
        /// </summary>
        public const string PolyFiles = "Polygon/Polyline Files (" +
            "*.p2d;*.plt;*.dat;*.dx;*.dlg;" +
            "*.ldb;*.shp;*.tab;*.mif;" +
            "*.kml;*.kmz;*.bln" +
            ")|*.p2d;*.plt;*.dat;*.dx;*.dlg;" +
            "*.ldb;*.shp;*.tab;*.mif;" +
            "*.kml;*.bln;|All files|*.*";
        /// <summary>
        /// The label text and the pattern part are separate strings, so editing the patterns after
        /// the bar does not change what the label shows.
        /// </summary>
        public const string VectorData = "Overlay Files " +
            "(*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)" + 
            "|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
        public const string GISFiles = "GIS Data " + 
            "|*.shp;*.mif;*.kml;*.kmz";
        public const string ShapeFiles = "Shapefile (*.shp)|*.shp";
        public const string KmlFiles = "KML files (*.kml;*.kmz)|*.kml;*.kmz";

        public const string MifFiles = "Mapinfo (*.mif)|*.mif";
        public const string LdbFiles = "Land Boundary (*.ldb)|*.ldb";
        public const string SplineFiles = "Splines (*.spl)|*.spl";
        public const string XyzFiles = "Point Scatter (*.xyz)|*.xyz";
        /// <summary>
        /// Commas appear only in the label; the pattern part after the bar must use semicolons to
        /// list several patterns.
        /// </summary>
        public const string ScatterFiles = "Point Scatter (XYZ) Data " + 
            "(*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat";
        public const string P2DFiles = "P2D Files (*.p2d)|*.p2d";        
        public const string BlnFiles = "BLN Files (*.bln)|*.bln";
        public const string DatFiles = "Data Files (*.dat)|*.dat";
        public const string TxtFiles = "Text Files (*.txt)|*.txt";
        public const string JsonFiles = "JSON files (*.json, *.jnp)|*.json;*.jnp";
        /// <summary>
        /// Five choices in this order: P2D, land boundary, point scatter, data and text; *.dat and
        /// *.txt also appear inside the scatter entry.
        /// </summary>
        public const string VectorFiles =
                    P2DFiles + "|" +
                    LdbFiles + "|" +
                    ScatterFiles + "|" +
                    DatFiles + "|" +
                    TxtFiles;
        public const string CvlGrid = "Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl";        
        public const string RgfGrid = "Delft3D RGF Grid (*.grd)|*.grd";
        public const string Delft3dDepth = "Delft3D Depth (*.dep)|*.dep";
        public const string MikeMesh = "MIKE Mesh (*.mesh)|*.mesh";
        /// <summary>
        /// Joins two constants into "Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl|Delft3D RGF Grid
        /// (*.grd)|*.grd", which gives two choices.
        /// </summary>
        public const string GridFiles = CvlGrid + "|" +
                    RgfGrid;
        public const string Grid95 = "Grid95 Node Files|*.grd;*.dat;*.txt";
        /// <summary>
        /// Corners4 and ECOMSED match any file name through *.*, so only their labels tell those
        /// formats apart.
        /// </summary>
        public const string Corners4 = "Corners Files|*.*";
        /// <summary>
        /// fort.* matches the base name fort with any extension, beside two plain extension
        /// patterns.
        /// </summary>
        public const string CH3D = "CH3D Files|fort.*;*.grd;*.inp";
        public const string DXDY = "DXDY Files|*.out;*.inp;*.txt";
        public const string LXLY = "LXLY Files|*.out;*.inp;*.txt";
        public const string ECOMSED = "ECOMSED Grid Files|*.*";
        public const string SEAGRID = "SEAGRID Generated Files (*.dat,*.txt,*.grd)|*.dat;*.txt;*.grd";

        //Markers
        public const string MarkerFiles = "Marker Files (*.mrk)|*.mrk";

        //EFDC
        public const string EFDCInput = "EFDC+ Input (*.inp)|*.inp";
        /// <summary>
        /// Three choices: the single name efdc.inp, then any .inp file, then all files.
        /// </summary>
        public const string EFDCModel = "EFDC+ Model (efdc.inp)|efdc.inp|" +
                                         EFDCInput + "|" + AllFiles;
        public const string EFDCGridFiles = "DXDY Files|*.inp;*.txt";
        /// <summary>
        /// harconst.* matches that base name with any extension, followed by an all-files choice.
        /// </summary>
        public const string HarConst = "Harmonic Data|harconst.*|All files|*.*";
        public const string DataWQ = "Data Files (*.dat, *.out, *.txt, *.csv, *.wq)|*.dat;*.out;*.txt;*.csv;*.wq|All files|*.*";
        public const string ADCP = "ADCP Data|*.adcp;*.plt;*.txt";
        public const string Layout2D = "2D Layout (*.v2d)|*.v2d|All Files (*.*)|*.*";

        // GIS
        public const string LayerFiles = "Layer Files (*.lay)|*.lay";
        public const string DSMFiles = "DSM Files (*.dat,*.dsm)|*.dat;*.dsm";
        public const string KMLFiles = "KML Files (*.kmz,*.kml)|*.kmz;*.kml";
        public const string TINFiles = "TIN Files (*.tin)|*.tin";
        //Tecplot
        public const string TecplotFilesOnly = "Tecplot Files" + " (*.plt;*.szplt)|*.plt;*.szplt";
        /// <summary>
        /// Appends the AllFiles choice to TecplotFilesOnly; use the Only form where no catch-all
        /// should be offered.
        /// </summary>
        public const string TecplotFiles = TecplotFilesOnly + "|" + AllFiles;

        //GeoTIFF
        public const string GeoTiffFiles = "GeoTIFF Raster (*.tif)|*.tif";

        // Video
        public const string AVIFiles = "AVI Files (*.avi)|*.avi";
        public const string MP4Files = "MP4 Files (*.mp4)|*.mp4";
        public const string MPEGFiles = "MPEG Files (*.mpeg)|*.mpeg;*.mpe";
        /// <summary>
        /// MovieFiles gives AVI, MP4 and MPEG choices in that order, and AVIMP4Files gives the
        /// first two.
        /// </summary>
        public const string MovieFiles = AVIFiles + "|" + MP4Files + "|" + MPEGFiles;
        public const string AVIMP4Files = AVIFiles + "|" + MP4Files;

        // INI  
        public const string SettingFiles = "Setting Files (*.ini)|*.ini";
        public const string LabelFiles = "Label Files" +
             "(*.lbl,*.xyz,*.dat,*.txt)|*.lbl;*.xyz;*.dat;*.txt";

        // Habitat
        public const string HabitatHCL = "Habitat Criteria|*.hcl|All Files (*.*)|*.*";
        /// <summary>
        /// Each habitat filter already ends with an all-files entry, so joining AllFiles to it
        /// would list that choice twice.
        /// </summary>
        public const string HabitatHSC = "Habitat Criteria|*.hsc|All Files (*.*)|*.*";


        // 3D objects (for overlay)
        public const string Object3D =
            "3D Overlay Objects|*.dae;*.obj;*.stl;*.ply;*.3mf";
    }
}
