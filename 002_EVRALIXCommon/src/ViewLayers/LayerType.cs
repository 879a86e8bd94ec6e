using System.ComponentModel;

namespace EVRALIX.Common.ViewLayers
{
	/// <summary>
	/// Kind of a map layer or of the file it is read from. Stored as a number in the project and
	/// undo records.
	/// </summary>
	public enum LayerType
	{
		[Description("Undefined")] Undefined = 0,
		[Description("Vector Data")] VectorData,
		[Description("XYZ")] XYZ,
		[Description("Land Boundary")] LandBoundary,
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
		[Description("3D Object")] Object3D,
	}

	/// <summary>
	/// Band of the layer list, from the bottom up: a layer is kept among the layers of its band
	/// (ZBandOrder).
	/// </summary>
	public enum ZBand
	{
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
		Underlay = 0,
		Opaque,
		Translucent,
		Ahead,
		Layered,
	}
}
