/*
 * Declares three enums of view layers. LayerType names the kinds of layers and their source files,
 * and its first block carries display text that can be read back through DescriptionAttribute.
 * ZBand names the bands a layer is sorted into, and ScenePass names the 3D passes. The enum values
 * are the only data, and no behaviour is declared.
 */
using System.ComponentModel;

namespace EVRALIX.Common.ViewLayers
{
	/// <summary>
	/// Kind of a map layer or of the file it is read from. Stored as a number in the project and
	/// undo records.
	/// </summary>
	public enum LayerType
	{
		/// <summary>
		/// Undefined is fixed at 0, so a default or zeroed LayerType reads as Undefined. Each later
		/// member counts up by one: VectorData is 1, XYZ is 2, and so on. Inserting or reordering a
		/// member here would shift every later number and change what stored values mean.
		/// </summary>
		[Description("Undefined")] Undefined = 0,
		[Description("Vector Data")] VectorData,
		[Description("XYZ")] XYZ,
		[Description("Land Boundary")] LandBoundary,
		/// <summary>
		/// DEM is 16, and its file formats follow it as 17 (ArcGIS ASCII) through 22 (Vertical
		/// Mapper).
		/// </summary>
		[Description("Splines")] Splines,
		[Description("2D Polyline")] Polyline2D,
		[Description("3D Polyline")] Polyline3D,
		[Description("Shapefile")] Shapefile,
		[Description("MapInfo")] Mapinfo,
		[Description("Keyhole (KML/KMZ)")] Keyhole,
		[Description("GeoJSON")] GeoJSON,
		[Description("Shoreline")] Shoreline,
		[Description("Transects")] Transects,
		[Description("Labels")] Labels,
		[Description("Scatter Data")] ScatterData,
		[Description("TIN")] TIN,
		[Description("DEM")] DEM,
		[Description("ArcGIS ASCII Grid")] DEM_ArcGIS_Ascii,
		[Description("Surfer ASCII Grid")] DEM_Surfer_Ascii,
		[Description("Surfer 6 Binary Grid")] DEM_Surfer_6,
		[Description("Surfer 7 Binary Grid")] DEM_Surfer_7,
		[Description("TB2 Grid")] DEM_TB2,
		[Description("Vertical Mapper Grid")] DEM_VerticalMapper,
		[Description("Raster")] Raster,
		[Description("Georeferenced Images")] GeoImages,
		[Description("ADCP")] ADCP,
		[Description("CVL Grid")] Grid_CVL,
		[Description("Delft3D Grid")] Grid_Delft3D,
		/// <summary>
		/// Object3D is 28, the last member with display text; ADCPViewer below continues at 29.
		/// </summary>
		[Description("3D Object")] Object3D,
		// Names the other files give layer kinds (the grid editor, the views, the EFDC layers and
		// their saved layouts); appended so the numbers stored above keep their meaning.
		ADCPViewer, ActiveZone, ArcGISAsciiGrid, Area, AreaLayer, Attrib3D, Attribute, BEDCORE, BEDCORES,
		/// <summary>
		/// These members carry no Description attribute, so a DescriptionAttribute lookup finds
		/// nothing for them. Names that differ only in case, such as RGFGRID and RGFGrid, are
		/// separate members with separate numbers.
		/// </summary>
		BED_CORE, BNA, Background, BackgroundImage, Bed, Boundary, BoundaryCondition, CADFile, CELLS,
		CE_Habitat, CVLGrid, Calibration, CalibrationMap, CameraPath, CellMap, Comparison, Composite,
		CompositeArrow, CompositeBase, CompositeLayer, CompositeMesh2D, CompositeModel, CompositeVector,
		CompositeVector2D, Contour, CurvGrid, CurvilinearGrid, CurvilinearRGF, CycloneTrack, DEM_ASCII_ESRI,
		DEM_ASCII_SURFER, DEM_Binary_SURFER6, DEM_Binary_SURFER7, DEM_Binary_TB2, DataGrid, Default,
		DemByte, DemImage, DemInt, DemLayer, DemShort, DemSparse, DemSynth, DemTIN, E3DSurface, EE_BedCore,
		EE_Sal, EE_Surface_Oil, EE_TBModel, EFDC, EFDCGrid, EFDCLDB, EFDCLogPropWashMesh, EFDCLogPropWashShipTracks,
		EFDCP2D, EFDCSPL, EFDC_grid, ESRI_ShapeFile, Ee_Surface, Filled3D, Generic, Geo, GeoFile, GeoImage,
		GeoTiff, Grid, GridCellCenters, GridCellCorners, GridElements, GridFile, GridLayer, GridPlusOverlay,
		GridPlusPointFile, Grid_GPC, Grid_VersaPLOT, HAB2D, HDC_DOS_EE, Habitat, Image, KML, KML_OGC,
		LABELS, LDB, LINES, LP_Scalar, LP_Vector, LTComposite, LTVectorComposite, Label, LabelFile,
		LdbLayer, LidarLayer, Line, Line3D, LineLayer, MASK, MGDemLayer, MGHighResDemLayer, MGHighResTinLayer,
		MGTinLayer, Map, MapImage, MapPoints3D, Marker3D, Markers, Mesh2D, NotSpecified, Overlay, Overlay3D,
		P2dLayer, PHOTOS, Particle, PathwaysCumulativeExposure, PathwaysCurrentSpeed, PathwaysDispersion2D,
		PathwaysDispersion3D, PathwaysExtremeConditions, PathwaysPathlines, PathwaysWaterDepth, PhotoOverlay,
		Polygon, Profile, PropWash, PropWashMesh, RADIAL_GRID, REGULAR_GRID, REND_3D_VOLUME, REND_VOLUME,
		RGFGRID, RGFGrid, Radial, RadialGird, RasterLayer, Regular, RegularGrid, SURFACEVECTOR_LAYER,
		Salinity, ScatterLayer, SedimentBedCore, ShapeFile, ShapeLDB, ShapeP2D, ShapeXYZ, ShapefileLayer,
		Ship, ShipTrack, Simple, Solar, Spline, SplineLayer, StaticOverlayImage, Station, SurferASCIIGrid,
		SurferGrid6, SurferGrid7, TILE, TecplotBLN, Temperature, Text3D, TextLabels, TidalPower, Tile,
		TileLayer, TimeSeriesLayer, TinLayer, TopActive, TrackLayer, Transect, Transect_layer, Tvc_Plane,
		Unknown, VECTOR3D, Vector, Vector2D, VectorOverlay, Vector_Field_2D, Vector_Polygon, Vector_Polygon_Z,
		Vector_Polyline, Vector_Polyline_Z, Velocity, VerticalMapper, View3DMesh, Volume, WaterDepth,
		WaterLevel, WaveDirection, Wind, WindMap, WindPowerHi, WindPowerLo, XYZLayer, ee_surface, ee_vector_2d,
		/// <summary>
		/// Connection and ModChan close the list, so a new kind added after ModChan leaves every
		/// earlier number unchanged.
		/// </summary>
		Connection,
		ModChan,
	}

	/// <summary>
	/// Band of the layer list, from the bottom up: a layer is kept among the layers of its band
	/// (ZBandOrder).
	/// </summary>
	public enum ZBand
	{
		/// <summary>
		/// Whole is 0, the default, and OverlayTop at 6 is the highest band.
		/// </summary>
		Whole = 0,
		Mask,
		VectorField,
		Particles,
		MapLayer,
		Connection,
		OverlayTop,
	}

	/// <summary>3D pass a layer draws in (Scene3DPassPlan).</summary>
	public enum ScenePass
	{
		/// <summary>
		/// Underlay is 0, the default pass, and the values rise in order up to Layered at 4.
		/// </summary>
		Underlay = 0,
		Opaque,
		Translucent,
		Ahead,
		Layered,
	}
}
