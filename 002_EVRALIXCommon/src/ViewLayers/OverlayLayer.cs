/*
 * Keeps a layer of vector overlay objects in the inherited m_objects list: mostly Polyline3D
 * lines, plus loose Point3D points, Polygon rings, LabelList groups and Object3D models. The layer
 * moves these objects between that list, files, project storage and the OpenGL view. Text, JSON
 * and shapefile loaders fill the list, usually through Add so bounds and the point-weighted
 * centroid stay current, and store any projection they meet in _coordSys. Matching exporters write
 * the list back, building a ProjNet transformation only when the target system differs from the
 * layer's. Draw and Draw3D walk the same list every frame and push layer-wide style and flags onto
 * each polyline, while the edit, pick and selection methods search it by tolerance.
 * SaveData/LoadData, the BSON pair and the INI writers and readers persist geometry and settings,
 * so each write order must match its read order.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Geometry.Settings;
using EVRALIX.Common.ViewLayers.Settings;
using EVRALIX.Common.ViewLayers.Serializers;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Mapping;

using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL;
using MongoDB.Bson.Serialization.Attributes;
using ProjNet.CoordinateSystems.Transformations;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using ProjNet.CoordinateSystems;

namespace EVRALIX.Common.ViewLayers
{
	/// <summary>
	/// Overlay layer whose content is the inherited m_objects list; the ID counter m_id is static,
	/// so IDs are numbered across every OverlayLayer created in the process, not per viewer.
	/// </summary>
	[Serializable]
	[BsonSerializer(typeof(LayerSerializer))]
	public class OverlayLayer : Layer, IDisposable
	{
		/// <summary>
		/// Layer-wide closed flag; IsClose copies it onto every polyline, and SaveData and the INI
		/// writer persist it.
		/// </summary>
		protected bool m_is_close;
		/// <summary>
		/// Running total of points that Add has folded into m_centroid; Centroid divides by it, so
		/// zero means no centroid is available.
		/// </summary>
		protected int m_count;
		/// <summary>
		/// Index in m_objects of the polyline last found by GetLineAt; -1 means nothing is
		/// selected, and ClearSelection resets it to -1.
		/// </summary>
		protected int m_line_id = -1;
		/// <summary>
		/// Layer marker symbol; IsShowMarkers, MarkerStyle and Draw hand it to polylines that show
		/// markers, and Draw uses it for loose points.
		/// </summary>
		protected SymbolObject m_marker = new SymbolObject();

		/// <summary>Number of objects of the layer.</summary>
		public int Count => m_objects.Count;
        /// <summary>
        /// Drives whether each polyline's RiverMiles list is drawn and written to INI; it starts
        /// on.
        /// </summary>
        protected bool m_show_rm = true;
        /// <summary>
        /// Set once vertex buffers are built; Draw and Draw3D rebuild them while it is false, and
        /// ReDraw clears it.
        /// </summary>
        protected bool m_readyVBO;
		/// <summary>
		/// True once Load3Dobj has loaded models; InitContexMenu adds the time-varying item only
		/// when it is set.
		/// </summary>
		public bool isObject;
		/// <summary>
		/// Time values in the same order as the Object3D entries, index 0 being the main object;
		/// each Object3D gets the whole list in CheckTime, and it stays null until AddSubObject or
		/// Load3Dobj fills it.
		/// </summary>
		protected List<float> timeCtrlArray;

		/// <summary>
		/// Next ID to hand out; the constructor takes it and increments it, and ResetID sets it
		/// back to 1.
		/// </summary>
		protected static int m_id = 1;

		#region Properties

		// Name has additional stuff to do
		public override string Name
		{
			get { return base.Name; }
			set
			{
				base.Name = value;
				// Every rename passes the shared counter through CheckID, so the next ID can
				// change when any layer is renamed.
				m_id = CheckID(m_id);
			}
		}

        /// <summary>
        /// Holds point-weighted coordinate sums, not an average; Centroid divides them by m_count
        /// when read.
        /// </summary>
        protected EVRALIX.Common.Geometry.Point3D m_centroid = new EVRALIX.Common.Geometry.Point3D(0, 0, 0);

        /// <summary>
        /// Start and end of the time range handed to frmTimeVariesObj when sub objects are added.
        /// </summary>
        public float TStart;
        public float TEnd;

        public EVRALIX.Common.Geometry.Point3D Centroid
        {
            get
            {
                // Example: a 2-point line with centroid (0,0) and a 4-point line with centroid
                // (3,3) leave sums (12,12) and m_count 6, so this returns (2,2); with no points it
                // returns null.
                if (m_count < 1) return null;
                return new EVRALIX.Common.Geometry.Point3D(m_centroid.X / m_count, m_centroid.Y / m_count, m_centroid.Z / m_count);
            }
        }
		public Bounds newBound = new Bounds();

		public System.Drawing.Pen LineStyle
        {
            get { return m_line; }
            set 
            { 
                // The pen is stored for the layer, but the loop below stops at the first polyline,
                // and that polyline only takes the pen if it has no style yet.
                m_line = value;
                foreach (var item in m_objects)
                {
                    if (item is Polyline3D)
                    {
                        Polyline3D poly = item as Polyline3D;
                        // A polyline's own style wins; the layer pen fills in only when the
                        // polyline has none.
                        poly.Style = poly.Style != null ? poly.Style : m_line;
                        break;
                    }
                }
            }
        }

        public bool IsShowLines
        {
            get { return m_showline; }
            set 
            { 
                // Stored for the layer; Draw later copies IsShowLines onto every polyline, while
                // here only the first polyline is updated before the break.
                m_showline = value; 
                foreach(var item in m_objects)
                {
                    if(item is Polyline3D)
                    {
                        Polyline3D poly = item as Polyline3D;
                        poly.ShowLines = m_showline;
                        // A polyline that starts showing lines without a pen gets the layer pen so
                        // it has something to draw with.
                        if(poly.ShowLines && poly.Style == null)
                        {
                            poly.Style = m_line;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Index of the polyline picked by GetLineAt, or -1; ReplaceSelected writes into that
        /// entry.
        /// </summary>
        public int SelectedID { get { return m_line_id; } }

		public bool IsShowMarkers
		{
            get { return m_showmarker; }
            set 
            {
                // As with IsShowLines, only the first polyline is touched here; Draw applies the
                // flag to all of them on the next frame.
                m_showmarker = value;
                foreach (var item in m_objects)
                {
                    if (item is Polyline3D)
                    {
                        Polyline3D poly = item as Polyline3D;
                        poly.ShowMarkers = m_showmarker;
                        // A polyline that turns markers on without a marker gets the layer symbol.
                        if (poly.ShowMarkers && poly.Marker == null)
                        {
                            poly.Marker = m_marker;
                        }
                        break;
                    }
                }
            }
		}

        public SymbolObject MarkerStyle
        {
            get { return m_marker; }
            set
            {
                // Unlike the flag setters, this loop has no break, so every polyline gets the new
                // symbol and the current show-marker flag.
                m_marker = value;
                foreach (var item in m_objects)
                {
                    if (item is Polyline3D)
                    {
                        Polyline3D poly = item as Polyline3D;
                        poly.ShowMarkers = m_showmarker;
                        poly.Marker = m_marker;                    
                    }
                }
            }
        }

		public bool IsClose
		{
			get { return m_is_close; }
			set
            {
                // Pushed onto every polyline at once, so all lines share one open or closed state.
                m_is_close = value;
                foreach (var item in m_objects)
                {
                    if (item is Polyline3D)
                    {
                        Polyline3D poly = item as Polyline3D;
                        poly.IsClosed = m_is_close;                        
                    }
                }
            }
		}

        public bool IsShowRM
        {
            get { return m_show_rm; }
            set 
            { 
                // Copied onto every polyline's ShowRiverMiles; Draw and Draw3D also test the layer
                // flag before drawing each RiverMiles list.
                m_show_rm = value;
                foreach (var item in m_objects)
                {
                    if (item is Polyline3D)
                    {
                        Polyline3D poly = item as Polyline3D;
                        poly.ShowRiverMiles = m_show_rm;
                    }
                }
            }
        }

        /// <summary>
        /// One-based column of the DBF table used for labels, 0 meaning no labels; LoadFromFileDBF
        /// sets it to 1 when it builds labels.
        /// </summary>
        public int lblField = 0;	// Default
        /// <summary>
        /// One-based DBF column read as Z; LoadFromFileDBF sets it to 4 when the table has more
        /// than three columns.
        /// </summary>
        public int ZField = 0;
		/// <summary>
		/// The attribute table from the shapefile's DBF, stored by LoadFromFileDBF only when labels
		/// are created.
		/// </summary>
		public System.Data.DataTable ShapeAttributes;

        #endregion Properties
		
		/******************
		** Construction  **
		******************/
		public OverlayLayer() : base()
		{
			// Defaults for a new overlay: label saving on, line type, and the LayerType values
			// listed in m_formats.
			m_layerType = "Overlay";
			m_savelabel = true;
			// Takes the shared counter and then advances it, so two layers built in turn get
			// consecutive IDs.
			ID = m_id++;
			SetDefaultName();
			m_type = LayerType.Line3D;
			m_formats = new LayerType[] {LayerType.XYZ, LayerType.LandBoundary, LayerType.Splines, LayerType.Polyline2D, LayerType.Polyline3D };

			// The menu is built here, before any viewer or 3D flag is set, so it reflects the
			// defaults until InitContexMenu runs again.
			InitContexMenu();
		}

		public OverlayLayer(Viewer viewer) : this()
		{
			// Stores the viewer that Draw and the pick methods later overwrite or use.
			m_viewer = viewer;
		}

		public OverlayLayer(Viewer viewer, bool isView3D = false) : this(viewer)
		{
			// Set after the base constructors, so the context menu built there still has the
			// 2D-only Zoom item.
			m_isView3D = isView3D;
		}
				
        public void Add(Polyline3D line)
        {
            // Gives the line its parent link before it joins the list.
            line.Parent = this;
            m_objects.Add(line);
            // Grows the layer bounds by the line's bounds; nothing ever shrinks them here.
            m_bounds.Check(line.Bounds);
            
            // Adds the line's centroid weighted by its point count, keeping m_centroid / m_count
            // equal to the mean of all points added so far.
            Point3D temp = line.Centroid;
            if (temp != null)
            {
                var num = line.PointCount;
                m_centroid.Add(num * temp.X, num * temp.Y, num * temp.Z);
                m_count += num;
            }

            // Clears the cached display list so the new line appears on the next draw.
            ClearDisplayList();
            IsModified = true;
        }

        public void Add(List<Point3D> points)
        {
            // Wraps the points in a new polyline and routes it through Add, so bounds and centroid
            // are updated too.
            Polyline3D temp = new Polyline3D();
            temp.AddPoints(points);
            Add(temp);
            IsModified = true;
        }

        public void UpdatePoints(List<Point3D> points)
        {
            // Replaces the points of the last entry in the list, and only when that entry is a
            // polyline; an empty list does nothing.
            if (Objects != null && Objects.Count > 0)
            {
                int len = Objects.Count - 1;
                object obj = Objects[len];
                if (obj is Polyline3D)
                {
                    Polyline3D temp = obj as Polyline3D;
                    // The polyline instance is kept and refilled, so references held elsewhere
                    // still see the new points; bounds and centroid are not recomputed.
                    temp.Clear();
                    temp.AddPoints(points);
                    IsModified = true;
                }
            }
        }

        public Point3D ShortestSegment(ref double value)
        {
            // Each polyline receives the same ref value in turn, so it can carry a running result
            // from one polyline to the next; the point kept is the last non-null one returned.
            Point3D returnPt = null;
            foreach (object obj in m_objects)
            {
                if (obj is Polyline3D)
                {
                    Polyline3D polyline = (Polyline3D)obj;
                     Point3D temp = polyline.ShortestSegment(ref value);
                    if (temp != null)
                    {
                        returnPt = temp;
                    }
                }
            }

            return returnPt;
        }

        public Polyline3D FindNearest(double x, double y, out int index, out double minDist)
        {
            double dist;
            Polyline3D poly = null;

            // With no polylines the result is null, index -1 and minDist double.MaxValue.
            index = -1;
            minDist = double.MaxValue;
            int n = m_objects.Count;

            for (int i = 0; i < n; i++)
            {
                if (m_objects[i] is Polyline3D)
                {
                    Polyline3D temp = (Polyline3D)m_objects[i];
                    // index is kept from the polyline that is returned.
                    temp.FindNearest(x, y, out int tempIndex, out dist);

                    // A strict comparison, so on equal distances the earlier polyline in the list
                    // is kept.
                    if (minDist > dist)
                    {
                        minDist = dist;
                        poly = temp;
                        index = tempIndex;
                    }
                }
            }

            return poly;
        }

        public Polyline3D FindNearest(double[] x, double[] y, out int index, out double minDist)
        {
            // Scores each polyline by the sum of distances from all query points, so the chosen
            // line is the one closest to the whole set rather than to any single point.
            double d, tDist;
            int i, j;
            Polyline3D poly = null;

            index = -1;
            minDist = double.MaxValue;
            // The y array is indexed with the same count, so it must be at least as long as x.
            int k = x.Length;

            int n = m_objects.Count;
            for (i = 0; i < n; i++)
            {
                if (m_objects[i] is Polyline3D)
                {
                    Polyline3D temp = (Polyline3D)m_objects[i];
                    tDist = 0;
                    int bestIdx = -1;
                    double bestD = double.MaxValue;
                    for (j = 0; j < k; j++)
                    {
                        temp.FindNearest(x[j], y[j], out int tIdx, out d);
                        tDist += d;
                        // The returned index comes from the single query point nearest to this
                        // polyline; on ties the first query point wins. Example: distances 2 and 2
                        // give total 4 and the index from the first point.
                        if (d < bestD)
                        {
                            bestD = d;
                            bestIdx = tIdx;
                        }
                    }
                    // Example: polyline A scores 1+4=5 and polyline B scores 2+2=4, so B is
                    // returned.
                    if (minDist > tDist)
                    {
                        minDist = tDist;
                        poly = temp;
                        index = bestIdx;
                    }
                }
            }

            return poly;
        }
		
        public static void ResetID()
        {
            // Restarts numbering, so the next layer constructed gets ID 1 again.
            m_id = 1;
        }
		
        public override string ToString()
        {
            return Name;
        }

        public override string GetInfo()
        {
            return string.Format("Overlay Layer:\nNumber of objects: {0}", m_objects.Count);
        }

		/************************
		* Layer Load Functions *
		************************/

		#region Load Functions

        public override void LoadFromFile(string fileName, object options = null)
		{
			// Dispatches on the m_type already set on the layer, not on the file extension;
			// ReadFromFile is the extension-based route.
			switch(m_type)
			{
			case LayerType.Splines:
				// Spline files share the LDB reader; afterwards every polyline is switched to
				// spline type.
				LoadFromFileLDB(fileName);
				foreach (object obj in m_objects)
				{
					if (obj is Polyline3D)
					{
						(obj as Polyline3D).Type = PolylineType.Spline;
					}
				}
				break;
			case LayerType.LandBoundary:
				LoadFromFileLDB(fileName);
				break;
			case LayerType.Polyline2D:
			case LayerType.Polyline3D:
				LoadFromFileP2D(fileName);
				break;
			case LayerType.XYZ:
				LoadFromFileXYZC(fileName);
				break;
			case LayerType.Shapefile:
				// options carries the create-labels flag for shapefiles; any non-bool value,
				// including null, means true.
				LoadFromFileSHP(fileName, options is bool ? (bool)options : true);
				break;
			case LayerType.Keyhole:
				LoadFromFileKML(fileName);
				break;
			case LayerType.Mapinfo:
				LoadFromFileMIF(fileName);
				break;
			case LayerType.GeoJSON:
				LoadFromFileGeoJSON(fileName);
				break;
			case LayerType.Shoreline:
				LoadFromFileBLN(fileName);
				break;
			}
            // Name and file name are set even when a loader returned early because the file was
            // missing.
            Name = Path.GetFileNameWithoutExtension(fileName);
            m_fileName = fileName;
        }

		public virtual void ReadFromFile(string fileName, bool createLabels = true)
		{
			// Picks the reader from the lower-cased extension and records the matching m_type;
			// .json and .bln leave m_type unchanged.
			switch (Path.GetExtension(fileName).ToLower())
			{
			case ".ldb":
				m_type = LayerType.LandBoundary;
				LoadFromFileLDB(fileName);
				break;
			case ".p2d":
				m_type = LayerType.Polyline3D;
				LoadFromFileP2D(fileName);
				break;
			case ".shp":
				m_type = LayerType.Shapefile;
				// createLabels reaches the DBF step, where it decides whether the attribute table
				// is kept and turned into labels.
				LoadFromFileSHP(fileName, createLabels);
				break;
			case ".kml":
			case ".kmz":
				m_type = LayerType.Keyhole;
				LoadFromFileKML(fileName);
				break;
			case ".xyz":
			case ".dat":
			case ".txt":
				m_type = LayerType.XYZ;
				LoadFromFileXYZC(fileName);
				break;
			case ".mif":
				m_type = LayerType.Mapinfo;
				LoadFromFileMIF(fileName);
				break;
			case ".json":
				LoadFromFileGeoJSON(fileName);
				break;
			case ".bln":
				LoadFromFileBLN(fileName);
				break;
			}
            // A sidecar projection file is consulted only when the data itself gave no coordinate
            // system or left the layer unreferenced.
            if (_coordSys == null || !_spatialRef) LoadProjectionFile(fileName);
            Name = Path.GetFileNameWithoutExtension(fileName);
            m_fileName = fileName;
        }

		public void LoadFromFileLDB(string fileName)
		{
			// A missing file returns before the spatial-reference flag or file name is touched.
			if (!File.Exists(fileName)) return;

			int index = 0;
			Polyline3D polyline = null;
			// Cleared first; a projection line found while reading sets _spatialRef and _coordSys
			// again.
			IsSpatialRef = false;

			try
			{
				using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					try
					{
						while (!sr.EndOfStream)
						{
							string curLine;
							string[] colums;

							curLine = sr.ReadLine().Trim();
							// The projection text is everything after the 12-character prefix,
							// e.g. "*Projection=" plus the WKT.
							if (curLine.StartsWith("*Projection=") || curLine.StartsWith("$Projection="))
							{
								_coordSysInfo = curLine.Substring(12);
								_coordSys = Cartography.GetCoordSys(_coordSysInfo);
								_spatialRef = true;
							}

							// Skips header and comment lines starting with *, #, $ or !, still
							// picking up projection lines among them; the first other line is
							// taken as the polyline name.
							while (!sr.EndOfStream && !string.IsNullOrEmpty(curLine) && (curLine[0] == '*' || curLine[0] == '#' || curLine[0] == '$' || curLine[0] == '!'))
							{
								curLine = sr.ReadLine().Trim();
								if (curLine.StartsWith("*Projection=") || curLine.StartsWith("$Projection="))
								{
									_coordSysInfo = curLine.Substring(12);
									_coordSys = Cartography.GetCoordSys(_coordSysInfo);
									_spatialRef = true;
								}
							}

							string lineName;
							// A blank name line gives a generated name: the first unnamed block
							// becomes "Line1", the next "Line2".
							if (string.IsNullOrEmpty(curLine))
								lineName = "Line" + (++index);
							else
								lineName = curLine;

							curLine = sr.ReadLine();
							if (!string.IsNullOrEmpty(curLine))
							{
								// Tokens split on runs of spaces, tabs or commas, so "5 2" and
								// "5,2" both give a count of 5.
								colums = Regex.Split(curLine.Trim(), @"[\s,]+");
								if (colums.Length > 1)
								{
									int points = Utilities.ParseInt(colums[0], 0);
									// Blocks declaring fewer than two points are skipped without
									// reading their coordinate lines.
									if (points > 1)
									{
										polyline = new Polyline3D();
										polyline.Name = lineName;

										for (int k = 0; k < points; k++)
										{
											curLine = sr.ReadLine();
											if (!string.IsNullOrEmpty(curLine))
											{
												colums = Regex.Split(curLine.Trim(), @"[\s,]+");
												if (colums.Length > 1)
												{
													// Z defaults to 0 when there is no third column or
													// it does not parse.
													double X = 0, Y = 0, Z = 0;
													if (colums.Length > 2)
													{
														double.TryParse(colums[2], out Z);
													}

													// Rows whose X or Y does not parse still use up one
													// of the declared point lines but add no point.
													if (double.TryParse(colums[0], out X) && double.TryParse(colums[1], out Y))
														polyline.Add(new Point3D(X, Y, Z));
												}
											}
										}
										polyline.Parent = this;
										// Add updates layer bounds and the centroid sums for each
										// polyline read.
										Add(polyline);
									}
								}
							}
						}
					}
					catch(Exception exception)
					{
						// Errors inside the reading loop are only written to the console, so
						// polylines read before the error stay in the layer.
						Console.Write("Error: " + exception.Message);
					}
				}
			}
			catch (Exception exception)
			{
				CommonLib.ShowReadWriteFileError(fileName, exception);
			}

            // Recorded even after a read error, since errors are reported rather than rethrown.
            m_fileName = fileName;
		}

		public void LoadFromFileP2D(string fileName)
		{
			if (!File.Exists(fileName)) return;

			Polyline3D polyline = null;
			string[] strs;
			string line = "";
			string strName = "";
			double x, y, z;
			int index = 0;
			// Cleared first; a projection line sets _spatialRef and _coordSys.
			IsSpatialRef = false;

			try
			{
				using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					while (!sr.EndOfStream)
					{
						line = sr.ReadLine().Trim();
						// Projection lines are checked before the separator test, so
						// "*Projection=" is not read as a polyline separator.
						if (line.StartsWith("*Projection=") || line.StartsWith("$Projection="))
						{
							_coordSysInfo = line.Substring(12);
                            _coordSys = Cartography.GetCoordSys(_coordSysInfo);
							_spatialRef = true;
						}
						else if (line.StartsWith("*") || line.StartsWith("$"))
						{
							// A line starting with * or $ ends the current polyline; an empty one
							// is ignored, so repeated separators create nothing.
							if (polyline != null && polyline.PointCount > 0)
							{
								if (polyline.Labels.Count < 1)
								{
									// The default label is placed at the first point.
									polyline.Labels.AddLabel(polyline.Points[0].X, polyline.Points[0].Y, polyline.Points[0].Z, polyline.Name, null);
								}
								// Stored directly rather than through Add, so layer bounds are
								// grown but the centroid sums and display list are not touched.
								m_objects.Add(polyline);
								polyline.Parent = this;
								this.Bounds.Check(polyline.Bounds);
								// The next polyline starts unnamed and is named when its first
								// coordinate arrives.
								polyline = new Polyline3D();
							}
						}
						else if (!string.IsNullOrEmpty(line))
						{
							// A coordinate row needs at least two tokens, both parsing as numbers.
							strs = Regex.Split(line, @"[\s,]+");
							if ((strs.Length > 1) && double.TryParse(strs[0], out x) && double.TryParse(strs[1], out y))
							{
								// A coordinate before any name or separator starts a polyline
								// implicitly.
								polyline = polyline ?? new Polyline3D();

								// Unnamed polylines are numbered by list position: with two
								// already stored, the next is "Poly_3".
								if (string.IsNullOrWhiteSpace(polyline.Name))
									polyline.Name = "Poly_" + (m_objects.Count + 1);

								z = 0;
								if (strs.Length > 2)
								{
									double.TryParse(strs[2], out z);									
								}								

								polyline.Add(new EVRALIX.Common.Geometry.Point3D(x, y, z));
								if (strs.Length > 3)
								{
									// Everything after the third token is joined back into label
									// text, e.g. "1 2 3 Bridge A" labels point (1,2,3) "Bridge A".
									string strLabel = string.Join(" ", strs.Skip(3));
									polyline.Labels.AddLabel(x, y, z, strLabel);
								}
							}
							else
							{
								// A non-numeric line other than END starts a new polyline named by
								// that line.
								if (line.ToUpper().Trim() != "END")
								{
									polyline = new Polyline3D();
									polyline.Name = line;
								}
							}
						}
					}

					// The last polyline has no trailing separator in every file, so whatever
					// remains at end of file is stored the same way.
					if (polyline != null && polyline.PointCount > 0)
					{
						if (polyline.Labels.Count < 1)
						{
							polyline.Labels.AddLabel(polyline.Points[0].X, polyline.Points[0].Y, polyline.Points[0].Z, polyline.Name, null);
						}
						m_objects.Add(polyline);
						polyline.Parent = this;
						this.Bounds.Check(polyline.Bounds);
					}
				}
			}
			catch(Exception exception)
			{
                CommonLib.ShowReadWriteFileError(fileName, exception);
			}

            m_fileName = fileName;
		}

		public void LoadFromFileXYZC(string fileName)
		{
			if (!File.Exists(fileName)) return;

			string[] colums;
			int flag = 0;
			int index = 1;
			Point3D tempPt = null;
			// A first polyline named "Polyline 1" exists before any data, and index is already 2
			// for the next.
			Polyline3D polyline = new Polyline3D();
			polyline.Name = string.Format("Polyline {0}", index++);
			IsSpatialRef = false;

			try
			{
				using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					try
					{
						while (!sr.EndOfStream)
						{
							string curLine;

							curLine = sr.ReadLine().Trim();
							if (curLine.StartsWith("*Projection=") || curLine.StartsWith("$Projection="))
							{
								_coordSysInfo = curLine.Substring(12);
								_coordSys = Cartography.GetCoordSys(_coordSysInfo);
								_spatialRef = true;
							}

							// Unlike the LDB reader, blank lines are skipped here too, along with
							// comment lines.
							while (!sr.EndOfStream && (string.IsNullOrEmpty(curLine) || curLine[0] == '*' || curLine[0] == '#' || curLine[0] == '$' || curLine[0] == '!'))
							{
								curLine = sr.ReadLine().Trim();
								if (curLine.StartsWith("*Projection=") || curLine.StartsWith("$Projection="))
								{
									_coordSysInfo = curLine.Substring(12);
									_coordSys = Cartography.GetCoordSys(_coordSysInfo);
									_spatialRef = true;
								}
							}

							colums = Regex.Split(curLine.Trim(), @"[\s,]+");


							double x = 0;
							double y = 0;
							double z = 0;

							// Reset to 1 for each row, so a row without a fourth column never ends
							// the polyline.
							flag = 1;
							// A valid row is appended to the current polyline before its flag is
							// looked at, so a flag-0 row is the last point of its polyline.
							if ((colums.Length > 1) && double.TryParse(colums[0], out x) && double.TryParse(colums[1], out y))
							{
								if (colums.Length > 2)
								{
									double.TryParse(colums[2], out z);
								}

								tempPt = new Point3D(x, y, z);
								polyline.Add(tempPt);							
							}

							if (colums.Length > 3)
							{
								if (int.TryParse(colums[3], out flag))
								{
									// Example: rows "0 0 0 1", "1 0 0 1", "2 0 0 0", "5 5 0 1"
									// give one 3-point polyline, then a new one starting at (5,5).
									if (flag == 0)
									{
										// Add old polyline
										if (polyline != null && polyline.PointCount > 0)
										{
											Add(polyline);
											polyline.Parent = this;
										}
										// Start polyline
										polyline = new Polyline3D();
										polyline.Name = string.Format("Polyline {0}", index++);
									}

									// The numeric flag is kept on the point's Tag, which lets
									// ExportToFileXYZ write flags back out.
									if (tempPt != null)
										tempPt.Tag = flag;
								}
								else
								{
									if (tempPt != null)
									{
										// A non-integer fourth column makes the rest of the row
										// the point's label text, stored in Tag.
										string strLabel = string.Join(" ", colums.Skip(3));
										tempPt.Tag = strLabel;
									}
								}
							}
						}
					}
					catch (Exception exception)
					{
						// Errors inside the loop go to the console only; the polyline in progress
						// is still stored below.
						Console.WriteLine("Error: " + exception.Message);
					}

					//End of file --> Add a last polyline
					if (polyline != null && polyline.PointCount > 0)
					{
						Add(polyline);
						polyline.Parent = this;
					}
				}

				m_fileName = fileName;
			}
			catch(Exception exception)
			{
				CommonLib.ShowReadWriteFileError(fileName, exception);
			}
		}

		public void LoadFromFileKML(string fileName)
		{
			if (!File.Exists(fileName)) return;

			// KML coordinates are taken to be WGS84, so the layer is marked spatially referenced
			// with that system.
			_coordSys = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;
			IsSpatialRef = true;

			// KeyHoleReader returns a mixed list; each element is handled according to its runtime
			// type.
			List<object> objects = KeyHoleReader.ReadFromFile(fileName);

			foreach(object obj in objects)
			{
				if (obj is Polyline3D)
				{
					Polyline3D polyline = (Polyline3D)obj;
					polyline.Parent = this;
					polyline.CoordSys = _coordSys;
					Add(polyline);
				}
                else if (obj is List<Point3D>)
                {
                    // Loose points go straight into the list without Add, so bounds and centroid
                    // are not updated for them.
                    foreach (Point3D pt in (List<Point3D>)obj)
                    {
                        this.m_objects.Add(pt);
                    }
                    // Points read from KML turn marker display on so they are visible.
                    if (!this.m_showmarker) this.m_showmarker = true;
                }
				else if(obj is LabelList)
				{
					LabelList labelList = (LabelList)obj;
					m_objects.Add(labelList);
					// A label group switches layer labelling on so it gets drawn.
					if (!IsLabeled)
						IsLabeled = true;
				}
				else if(obj is Polyline3D)
				{
					Polyline3D line = (Polyline3D)obj;
					line.Parent = this;
					line.CoordSys = _coordSys;
					Add(line);
				}	
			}

			m_fileName = fileName;
		}

		public void LoadFromFileMIF(string fileName)
		{
			if (!File.Exists(fileName)) return;

			string[] strs;
			string line;
			double x = 0.0;
			double y = 0.0;
			double z = 0.0;
			int flag;
			int count = 1;
			Polyline3D polyline = null;

			try
			{
				using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					try
					{
						while (!sr.EndOfStream)
						{
							line = sr.ReadLine().Trim();
							if (line.StartsWith("CoordSys"))
							{
								// IsSpatialRef follows whether the CoordSys line could be turned
								// into a system.
								_coordSys = Cartography.ReadMapinfoCoordSys(line);
								IsSpatialRef = _coordSys != null;
							}
							else if (line.StartsWith("Point"))
							{

							}
							else if (line.StartsWith("Line"))
							{
								// "Line x1 y1 x2 y2" gives a two-point polyline named "Line n"; Z
								// stays 0 for all MIF points.
								strs = Regex.Split(line.Trim(), @"[\s,]+");
								if (strs.Length > 4)
								{
									polyline = new Polyline3D();
									polyline.Name = string.Format("Line {0}", count++);

									if (double.TryParse(strs[1], out x) && double.TryParse(strs[2], out y))
										polyline.Add(new Point3D(x, y, z));
									if (double.TryParse(strs[3], out x) && double.TryParse(strs[4], out y))
										polyline.Add(new Point3D(x, y, z));
									if (polyline != null && polyline.PointCount > 0)
									{
										Add(polyline);
										polyline.Parent = this;
									}
								}
							}
							else if (line.StartsWith("Pline"))
							{
								// The point count follows "Pline " (6 characters); counts below 2
								// skip the block without consuming its coordinate lines.
								flag = Utilities.ParseInt(line.Substring(6).Trim(), 0);
								if (flag > 1)
								{
									polyline = new Polyline3D();
									polyline.Name = string.Format("Polyline {0}", count++);

									for (int i = 0; i < flag; i++)
									{
										line = sr.ReadLine().Trim();
										strs = Regex.Split(line.Trim(), @"[\s,]+");
										if ((strs.Length > 1) && double.TryParse(strs[0], out x) && double.TryParse(strs[1], out y))
											polyline.Add(new Point3D(x, y, z));
									}

									if (polyline != null && polyline.PointCount > 0)
									{
										Add(polyline);
										polyline.Parent = this;
									}
								}
							}
							else if (line.StartsWith("Region"))
							{
								// "Region k" is followed by k rings, each a count line then that
								// many coordinate lines; every ring becomes its own polyline.
								int polygons = Utilities.ParseInt(line.Substring(7).Trim(), 0);
								for (int k = 0; k < polygons; k++)
								{
									line = sr.ReadLine().Trim();
									flag = Utilities.ParseInt(line, 0);
									polyline = new Polyline3D();
									polyline.Name = string.Format("Polyline {0}", count++);

									for (int i = 0; i < flag; i++)
									{
										line = sr.ReadLine().Trim();
										strs = Regex.Split(line.Trim(), @"[\s,]+");
										if ((strs.Length > 1) && double.TryParse(strs[0], out x) && double.TryParse(strs[1], out y))
											polyline.Add(new Point3D(x, y, z));
									}
									if (polyline != null && polyline.PointCount > 0)
									{
										Add(polyline);
										polyline.Parent = this;
									}
								}
							}
							else if (line.StartsWith("Pen") && polyline != null)
							{
								int start, stop;
								// Only "Pen (width,pattern,color)" with the parenthesis after the
								// first character is read; it styles the most recently created
								// polyline.
								start = line.IndexOf("(");
								stop = line.IndexOf(")");
								if (start > 0 && stop > start)
								{
									line = line.Substring(start + 1, stop - start - 1);
									strs = Regex.Split(line.Trim(), @"[\s,]+");
									if (strs.Length > 2)
									{
										int width = Utilities.ParseInt(strs[0],0);
										int pattern = Utilities.ParseInt(strs[1],0);
										int cor = Utilities.ParseInt(strs[2],0);
										// The colour integer is forced to full alpha, and the
										// pattern value is parsed but not used.
										polyline.Style = new System.Drawing.Pen(Color.FromArgb(255, Color.FromArgb(cor)), width);
									}
								}
							}
						}
					}
					catch (Exception exception)
					{
						Console.WriteLine("Error: " + exception.Message);
					}

					m_fileName = fileName;
				}
			}
			catch(Exception exception)
			{
				CommonLib.ShowReadWriteFileError(fileName, exception);
			}

		}

		public void LoadFromFileGeoJSON(string fileName)
		{
			if (!File.Exists(fileName)) return;
			// GeoJSON coordinates are not given a coordinate system here, and any parse error is
			// swallowed by the empty catch at the end.
			IsSpatialRef = false;

			string json = File.ReadAllText(fileName);

			try
			{
				Newtonsoft.Json.Linq.JObject root = Newtonsoft.Json.Linq.JObject.Parse(json);

				// Only a FeatureCollection-style root with "features" is read; each feature may
				// carry "geometry", "geometries", or both.
				if (root.ContainsKey("features"))
				{
					Newtonsoft.Json.Linq.JArray features = Newtonsoft.Json.Linq.JArray.Parse(root["features"].ToString());
					foreach (Newtonsoft.Json.Linq.JObject feature in features.Children<Newtonsoft.Json.Linq.JObject>())
					{
						if (feature.ContainsKey("geometry"))
						{
							Newtonsoft.Json.Linq.JObject geometry = Newtonsoft.Json.Linq.JObject.Parse(feature["geometry"].ToString());
							if (geometry.ContainsKey("type"))
							{
								string strValues = "";
								// Type names are compared in lower case, so "LineString" and
								// "linestring" are treated alike.
								string strType = geometry["type"].ToString().ToLower();
								if (geometry.ContainsKey("coordinates"))
								{
									strValues = geometry["coordinates"].ToString();
								}

								if (string.IsNullOrEmpty(strValues))
									continue;

								switch (strType)
								{
								case "point":
									// Coordinates are deserialized as float, so they carry single
									// precision before being widened to double; only the first two
									// values are used and Z is 0.
									float[] values = Newtonsoft.Json.JsonConvert.DeserializeObject<float[]>(strValues);
									Point3D point = GetPoint(values);
									if (point != null)
									{
										m_objects.Add(point);
									}
									break;
								case "linestring":
								case "multipoint":
									// LineString and MultiPoint both become one open Polyline3D;
									// objects added here skip Add, so bounds and centroid are not
									// updated.
									float[][] values2 = Newtonsoft.Json.JsonConvert.DeserializeObject<float[][]>(strValues);
									PointCollection points = GetPoints(values2);
									if (points != null)
									{
										Polyline3D poly = new Polyline3D();
										poly.IsClosed = false;
										poly.AddPoints(points.ToList());
										m_objects.Add(poly);
									}
									break;
								case "polygon":
								case "multilinestring":
									// Polygon and MultiLineString both become a Polygon with one
									// ring per inner array; only a real polygon is marked closed.
									float[][][] values3 = Newtonsoft.Json.JsonConvert.DeserializeObject<float[][][]>(strValues);
									Polygon pgon = GetPolygon(values3);
									if (pgon != null)
									{
										pgon.IsClosed = strType == "polygon";
										m_objects.Add(pgon);
									}
									break;
								case "multipolygon":
									// Each member of a MultiPolygon becomes its own Polygon, and
									// IsClosed is not set on these.
									float[][][][] values4 = Newtonsoft.Json.JsonConvert.DeserializeObject<float[][][][]>(strValues);
									if (values4 != null && values4.Length > 0)
									{
										for (int i = 0; i < values4.Length; i++)
										{
											pgon = GetPolygon(values4[i]);
											if (pgon != null)
											{
												m_objects.Add(pgon);
											}
										}
									}
									break;
								}
							}	
						}
						

						// Geometries listed under "geometries" go through the same cases as a
						// single "geometry".
						if (feature.ContainsKey("geometries"))
						{
							Newtonsoft.Json.Linq.JArray geometries = Newtonsoft.Json.Linq.JArray.Parse(feature["geometries"].ToString());
							foreach(Newtonsoft.Json.Linq.JObject geometry in geometries.Children<Newtonsoft.Json.Linq.JObject>())
							{
								if (geometry.ContainsKey("type"))
								{
									string strValues = "";
									string strType = geometry["type"].ToString().ToLower();
									if (geometry.ContainsKey("coordinates"))
									{
										strValues = geometry["coordinates"].ToString();
									}
									if (string.IsNullOrEmpty(strValues))
										continue;

									switch (strType)
									{
									case "point":
										float[] values = Newtonsoft.Json.JsonConvert.DeserializeObject<float[]>(strValues);
										Point3D point = GetPoint(values);
										if (point != null)
										{
											m_objects.Add(point);
										}
										break;
									case "linestring":
									case "multipoint":
										float[][] values2 = Newtonsoft.Json.JsonConvert.DeserializeObject<float[][]>(strValues);
										PointCollection points = GetPoints(values2);
										if (points != null)
										{
											Polyline3D poly = new Polyline3D();
											poly.IsClosed = false;
											poly.AddPoints(points.ToList());
											m_objects.Add(poly);
										}
										break;
									case "polygon":
									case "multilinestring":
										float[][][] values3 = Newtonsoft.Json.JsonConvert.DeserializeObject<float[][][]>(strValues);
										Polygon pgon = GetPolygon(values3);
										if (pgon != null)
										{
											pgon.IsClosed = strType == "polygon";
											m_objects.Add(pgon);
										}
										break;
									case "multipolygon":
										float[][][][] values4 = Newtonsoft.Json.JsonConvert.DeserializeObject<float[][][][]>(strValues);
										if (values4 != null && values4.Length > 0)
										{
											for (int i = 0; i < values4.Length; i++)
											{
												pgon = GetPolygon(values4[i]);
												if (pgon != null)
												{
													m_objects.Add(pgon);
												}
											}
										}
										break;
									}
								}
							}
						}
					}
				}
			}
			catch
			{
				
			}
		}
		
		public void LoadFromFileBLN(string fileName)
		{
			if (!File.Exists(fileName)) return;

			int count = 0;
			Polyline3D polyline = null;
			// Cleared first; a projection line sets _spatialRef and _coordSys again.
			IsSpatialRef = false;

			try
			{
				string[] strs;
				string line;
				using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					try
					{
						while (!sr.EndOfStream)
						{
							line = sr.ReadLine();
							// The raw line is tested without trimming, so leading spaces stop a
							// projection line from being recognised.
							if (line.StartsWith("*Projection=") || line.StartsWith("$Projection="))
							{
								_coordSysInfo = line.Substring(12);
								_coordSys = Cartography.GetCoordSys(_coordSysInfo);
								_spatialRef = true;
							}
							else
							{
								strs = Regex.Split(line.Trim(), @"[\s,]+");
								if (strs.Length > 1)
								{
									// A header such as "12,0" declares a polyline of 12 points;
									// counts below 2 skip the header line only.
									int points = Utilities.ParseInt(strs[0], 0);
									if (points > 1)
									{
										polyline = new Polyline3D();
										polyline.Name = string.Format("Line {0}", ++count);
										for (int k = 0; k < points; k++)
										{
											line = sr.ReadLine();
											strs = Regex.Split(line.Trim(), @"[\s,]+");
											if (strs.Length > 1)
											{
												double x = 0;
												double y = 0;
												double z = 0;
												if (strs.Length > 2)
												{
													double.TryParse(strs[2], out z);
												}

												if (double.TryParse(strs[0], out x) && double.TryParse(strs[1], out y))
													polyline.Add(new Point3D(x, y, z));
											}
										}
										polyline.Parent = this;
										// Added through Add, so bounds and the centroid sums
										// include every BLN polyline.
										Add(polyline);
									}
								}
							}

						}
					}
					catch (Exception exception)
					{
						Console.Write("Error: " + exception.Message);
					}
				}
			}
			catch(Exception exception)
			{
				CommonLib.ShowReadWriteFileError(fileName, exception);
			}

			m_fileName = fileName;
		}

		#endregion Load Functions

		#region Convert Functions

		private Point3D GetPoint(float[] values)
		{
			Point3D point = null;
			// Needs at least X and Y; a shorter array gives null, which callers skip.
			if (values != null && values.Length > 1)
			{
				point = new Point3D((double)values[0], (double)values[1], 0);
			}
			return point;
		}

		private PointCollection GetPoints(float[][] values)
		{
			PointCollection points = null;
			// Null or empty input gives null, not an empty collection, and invalid members are
			// dropped.
			if (values != null && values.Length > 0)
			{
				points = new PointCollection();
				for (int i = 0; i < values.Length; i++)
				{
					Point3D point = GetPoint(values[i]);
					if (point != null)
					{
						points.Add(point);
					}
				}
			}
			return points;
		}

		private Polygon GetPolygon(float[][][] values)
		{
			Polygon poly = null;
			// Empty input gives null; rings that turn out empty are left out.
			if(values != null && values.Length > 0)
			{
				poly = new Polygon();
				for (int i = 0; i < values.Length; i++)
				{
					PointCollection points = GetPoints(values[i]);
					if (points != null)
					{
						poly.Rings.Add(points);
					}
				}
			}
			return poly;
		}
		
		#endregion Convert Functions

		#region Shapefile Functions

		public int ReadSHPInt32(BinaryReader reader, ref int ibuf)
		{
			//100+4*ibuf
			ibuf = ibuf + 4;
			// Reads the next 4 bytes as a little-endian int, since BinaryReader is little-endian,
			// and advances the caller's byte counter.
			return reader.ReadInt32();
		}

		public long Bin2Long32bit(BinaryReader reader)
		{
			long n, m;
			int i, j;
			byte[] bbuf;
			bbuf = reader.ReadBytes(4);
			string str = "";

			// Fewer than four bytes left in the stream gives 0.
			if (bbuf.Length < 4)
				return 0;

			// Builds a 32-character bit string, most significant bit of the first byte first, so
			// the bytes are read as big-endian.
			for (i = 0; i < 4; i++) //from hi to lo
			{
				n = 128;
				string str1 = ((byte)(bbuf[i] / n)).ToString();
				byte c = (byte)(bbuf[i] % n);
				for (j = 1; j < 8; j++) //上一个字节的每一位
				{
					n = n / 2;
					str1 = str1 + ((byte)(c / n)).ToString();
					c = (byte)(c % n);
				}
				str = str + str1;
			}
			// Bits 1 to 31 form the magnitude, the first weighted 2^30; bit 0 only flips the sign.
			// Example: 00 00 01 2C gives 300 and 80 00 00 05 gives -5.
			n = 1073741824;
			m = 0;
			for (i = 1; i < 32; i++)
			{
				if (str.Substring(i, 1) == "1")
					m = m + n;
				n = n / 2;
			}
			if (str.Substring(0, 1) == "1")
				m = -m;
			return m;
		}

		private DataTable CreateDataTableFromDBF(string dbfPath)
		{
			// The file is opened twice, once for the header's column names and once for the rows.
			DataTable dataTable = new DataTable();

			// Create columns
			using (var dbfReader = new NetTopologySuite.IO.ShapefileDataReader(dbfPath, NetTopologySuite.Geometries.GeometryFactory.Default))
			{
                for (int i = 0; i < dbfReader.DbaseHeader.Fields.Count(); i++)
				{
					string columnName = dbfReader.DbaseHeader.Fields[i].Name;
					DataColumn dataColumn = new DataColumn(columnName);
					dataTable.Columns.Add(dataColumn);
				}
            }

			// Read and populate rows
			using (var dbfReader = new NetTopologySuite.IO.ShapefileDataReader(dbfPath, NetTopologySuite.Geometries.GeometryFactory.Default))
			{
				while (dbfReader.Read())
				{
					DataRow dataRow = dataTable.NewRow();
					for (int i = 0; i < dbfReader.DbaseHeader.Fields.Count(); i++)
					{
						// The reader's value index is one past the header field index, so column i
						// is filled from GetValue(i + 1).
						object val = dbfReader.GetValue(i + 1);
						dataRow[i] = val;
					}
					dataTable.Rows.Add(dataRow);
				}
			}

			return dataTable;
		}

		public DataTable LoadFromFileDBF(string fileName, bool createLabels = true)
		{
			string FullName = Path.GetFullPath(fileName);
			// The DBF is looked up next to the given file with the same base name, and a missing
			// DBF returns null.
			string NewName = Path.GetFileNameWithoutExtension(fileName) + ".dbf";
			string NewFullName = Path.Combine(Path.GetDirectoryName(fileName), NewName);
			if (!File.Exists(NewFullName))
				return null;

			double x = 0.0, y = 0.0, z = 0.0;
			// The shared label list is emptied first, so labels from an earlier load do not mix
			// with these.
			m_label_list.Clear();
			if (NewName.Length > 0)
			{
				DataTable dataTable = CreateDataTableFromDBF(NewFullName);

				if (createLabels)
				{
					if (dataTable != null && dataTable.Columns.Count > 0)
					{
						ShapeAttributes = dataTable;
						bool lastcoord = false;
						// Labels default to the first DBF column.
						lblField = 1;       // Default Field Value
						for (int i = 0; i < dataTable.Rows.Count; i++)
						{
							// With more than two columns, columns 2 and 3 are read as X and Y;
							// failed parses set them to 0.
							if (dataTable.Columns.Count > 2)
							{
								lastcoord = true;
								double.TryParse(dataTable.Rows[i][1].ToString(), out x);
								double.TryParse(dataTable.Rows[i][2].ToString(), out y);
							}

							if (lastcoord && dataTable.Columns.Count > 3)
							{
								// With more than three columns, column 4 is read as Z and the
								// point is folded into the layer bounds.
								ZField = 4;      // Default Field Value
								double.TryParse(dataTable.Rows[i][ZField - 1].ToString(), out z);
								if (lastcoord)
									m_bounds.Check(x, y, z, false);
							}

							if (lblField > 0)       // If Dbf file use it as labels
							{
								// One label per DBF row, in row order; LoadFromFileSHP later names
								// polylines from this list by record index.
								m_label_list.AddLabel(x, y, z, dataTable.Rows[i][lblField - 1].ToString());
							}
						}						
					}					
				}
				else
				{
					// Without label creation, labels are added only if lblField was already set,
					// and they sit at the initial (0,0,0).
					for (int i = 0; i < dataTable.Rows.Count; i++)
					{
						if (lblField > 0)       // If Dbf file use it as labels
						{
							m_label_list.AddLabel(x, y, z, dataTable.Rows[i][lblField - 1].ToString());
						}
					}
				}
				return (dataTable);
			}
			return (null);
		}

		public EVRALIX.Common.Geometry.GIS_Project LoadFromFilePRJ(string fileName)
		{
			IsSpatialRef = false;
			// Reads the .prj next to the data file into _coordSys first, so the text parse below
			// does not affect the layer's projection.
			fileName = Path.ChangeExtension(fileName, ".prj");
			if (File.Exists(fileName))
			{
				_coordSysInfo = File.ReadAllText(fileName);
                _coordSys = Cartography.GetCoordSys(_coordSysInfo);
				_spatialRef = true;
			}

			string temp = Path.GetFullPath(fileName);
			// Builds the same .prj path again and parses it into a GIS_Project, returning the
			// "UnDefined" default when the file is missing.
			string folder = Directory.GetParent(temp) + @"\" + Path.GetFileNameWithoutExtension(fileName) + ".prj";
			GIS_Project prj = new GIS_Project();
			prj.GEOGCS.Desc = "UnDefined";

			string tmpline;
			string line = "";
			string[] strs;
			int firstBrackets;
			int index, count;
			index = 0;

			if (!File.Exists(folder))
			{
				return prj;
			}

			try
			{
				// 0 means nothing found yet; a GEOGCS line sets -1, and a UTM PROJCS name sets 1.
				prj.Projected = 0;
				using (StreamReader sr = new StreamReader(new FileStream(folder, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					try
					{
						while (!sr.EndOfStream)
						{
							tmpline = sr.ReadLine().Trim();
							// Raw keeps each line as read, so after the loop it holds the last
							// line of the file.
							prj.Raw = tmpline;
							// Upper-cased with spaces removed, so keyword tests are
							// case-insensitive and ignore spacing.
							tmpline = tmpline.ToUpper().Replace(" ", "");
							if (tmpline.Contains("VERTCS"))
							{
								// Drops the VERTCS section together with the two characters before
								// it.
								tmpline = tmpline.Substring(0, tmpline.IndexOf("VERTCS") - 2);
							}
							line = tmpline;
							if (line.Contains("GEOGCS"))
							{
								// Counts the opening brackets up to the first one at or past
								// GEOGCS and hands that count to Parse_Delimited.
								firstBrackets = line.IndexOf("GEOGCS");
								prj.Projected = -1;
								index = 0;
								count = 0;
								do
								{
									count++;
									index = line.IndexOf("[", index + 1);
								} while (index < firstBrackets);
								line = GIS_Parameter.Parse_Delimited(line, "[", count);

								// Tracks bracket depth and swaps commas at depth 0 for tabs, so
								// the split below yields the description followed by each
								// top-level parameter.
								count = 0;	// level
								for (int i = 0; i < line.Length; i++)
								{
									string tempC = line.Substring(i, 1);
									if (tempC == "[")
										count++;
									else if (tempC == "]")
										count--;

									//level 0 & have comma "," --> delimit string
									if (count == 0 && tempC == ",")
									{
										string str1 = line.Substring(0, i);
										string str2 = line.Substring(i + 1, line.Length - i - 1);
										line = str1 + "\t" + str2;
									}
								}

								strs = Regex.Split(line.Trim(), @"\t");
								prj.GEOGCS.Desc = strs[0];
								// The description has backslashes and double quotes stripped.
								prj.GEOGCS.Desc = Regex.Replace(strs[0], @"\\", "");
								prj.GEOGCS.Desc = Regex.Replace(prj.GEOGCS.Desc, @"""", "");
								
								// Parameters start at element 1; DATUM, PRIMEM and UNIT blocks are
								// parsed into their parts, and a SPHEROID nested in the datum is
								// read from whichever datum value holds it.
								count = 1;
								// get GEOGCS params
								for ( ; count < strs.Length; count++)
								{
									if (strs[count].Contains("DATUM"))
									{
										firstBrackets = strs[count].IndexOf("DATUM");
										line = strs[count].Substring(firstBrackets, strs[count].Length - firstBrackets);
										prj.GEOGCS.datum.Read_PRJ_Structure(strs[count]);

										if (prj.GEOGCS.datum.Value1.Contains("SPHEROID"))
											prj.GEOGCS.SPHEROID.Read_PRJ_Structure(prj.GEOGCS.datum.Value1);
										if (prj.GEOGCS.datum.Value2.Contains("SPHEROID"))
											prj.GEOGCS.SPHEROID.Read_PRJ_Structure(prj.GEOGCS.datum.Value2);
									}
									else if (strs[count].Contains("PRIMEM"))
									{
										prj.GEOGCS.PRIMEM.Read_PRJ_Structure(strs[count]);
									}
									else if (strs[count].Contains("UNIT"))
									{
										prj.GEOGCS.Unit.Read_PRJ_Structure(strs[count]);
									}
								}
								line = tmpline.Replace(line, "");
							}
							
							// Reset to "None" for every line, then filled only when the line has a
							// PROJCS block.
							prj.PROJCS.Desc = "None";
							if (tmpline.Contains("PROJCS"))
							{
								// After spaces are stripped, the split usually leaves the whole
								// line in strs[0], so the keyword tests below look at the entire
								// projected definition.
								strs = Regex.Split(tmpline.Trim(), @"\s+");
								prj.PROJCS.Desc = strs[0];
								prj.PROJCS.Desc = Regex.Replace(strs[0], @"[^0-9a-zA-Z]+", "");
								count = 0;
								for (; count < strs.Length; count++)
								{
									if (strs[count].Contains("PROJECTION"))
									{
										prj.PROJCS.PROJECTION.Read_PRJ_Structure(strs[count]);
									}
									else if (strs[count].Contains("PARAMETER"))
									{
										GIS_Parameter prr = new GIS_Parameter();
										prr.Read_PRJ_Structure(strs[count]);
										prj.PROJCS.PARAMS.Add(prr);
									}
									else if (strs[count].Contains("UNIT"))
									{
										prj.PROJCS.Unit.Read_PRJ_Structure(strs[count]);
									}
								}

								// The zone is the digits among the two characters after "ZONE_",
								// "ZONE-", "ZONE:" or "ZONE". Example: "...UTM_ZONE_17N..." gives
								// "17", so InZone is 17.
								prj.InZone = 0;
								string zone = "";
								if (strs[0].Contains("UTM"))
								{
									prj.Projected = 1;
									if (strs[0].Contains("ZONE_"))
									{
										firstBrackets = strs[0].IndexOf("ZONE_");
										zone = strs[0].Substring(firstBrackets + 5, 2);
										zone = Regex.Replace(zone, @"[^0-9]+", "");
										int.TryParse(zone, out prj.InZone);
									}
									else if (strs[0].Contains("ZONE-"))
									{
										firstBrackets = strs[0].IndexOf("ZONE-");
										zone = strs[0].Substring(firstBrackets + 5, 2);
										zone = Regex.Replace(zone, @"[^0-9]+", "");
										int.TryParse(zone, out prj.InZone);
									}
									else if (strs[0].Contains("ZONE:"))
									{
										firstBrackets = strs[0].IndexOf("ZONE:");
										zone = strs[0].Substring(firstBrackets + 5, 2);
										zone = Regex.Replace(zone, @"[^0-9]+", "");
										int.TryParse(zone, out prj.InZone);
									}
									else if (strs[0].Contains("ZONE"))
									{
										firstBrackets = strs[0].IndexOf("ZONE");
										zone = strs[0].Substring(firstBrackets + 4, 2);
										zone = Regex.Replace(zone, @"[^0-9]+", "");
										int.TryParse(zone, out prj.InZone);
									}
								}
							}
						}
					}
					catch (Exception exception)
					{
						Console.WriteLine("Error: " + exception.Message);
					}
					return prj;
				}
			}
			catch( Exception exception)
			{
				CommonLib.ShowReadWriteFileError(fileName, exception);
				return prj;
			}

		}

		public void LoadFromFileSHP(string strFileName, bool createLabels = true)
		{
			int flag;
			List<Point3D> PointList = new List<Point3D>();
			int NumFeatures = 0;
			int NumParts = 0;
			int recIndex = 0;
			int[] parts = null;
			Point3D onePoint = new Point3D();
			Polyline3D temppolyline = null;
			long Filelength = 0;

			if (!File.Exists(strFileName)) return;

			double x, y, z;

			// Get File Size of Shapefile in bytes
			FileInfo file = new FileInfo(strFileName);
			Filelength = file.Length;

			// Open binary reader for data in the polyline
			FileStream fs;
			BinaryReader br;

			// DBF and projection are read first, so labels for naming polylines and _coordSys
			// exist before the geometry is parsed.
			DataTable dataTable = LoadFromFileDBF(strFileName, createLabels);
			GIS_Project prj = new GIS_Project();
			Mapping.Projection p = new Mapping.Projection();
			prj = LoadFromFilePRJ(strFileName);

			// Layer bounds are replaced, so earlier contents no longer count toward them.
			this.Bounds = new Bounds();
			try
			{
				if (Filelength > 0)
				{
					fs = new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					br = new BinaryReader(fs);
					// Skip 100 byte header
					fs.Position = 0;
					// Skips the shapefile's fixed 100-byte file header.
					fs.Position = 100;
					do
					{
						temppolyline = new Polyline3D();
						// Remembers where this record's polylines start, so all of them can be
						// tagged with the record number below.
						int firstObject = m_objects.Count;
						Bin2Long32bit(br);                   // Skip file position
						Bin2Long32bit(br);                   // Skip Shapefile features length
						flag = br.ReadInt32();                      // Shapefile type flag

						// Shape type codes are those of the shapefile format: 0 null, 1 point, 3
						// polyline, 5 polygon, 8 multipoint, 11/21 point with Z/M, and 13–31 the Z
						// and M variants of the others.
						switch (flag)
						{
							// Null shape
							case 0:
								break;

							// Point
							case 1:
								x = br.ReadDouble();
								y = br.ReadDouble();
								z = 0.0;
								onePoint = new Point3D(x, y, z);
								temppolyline.Add(onePoint);
								break;

							// Polyline
							case 3:
							case 5:
							case 8:
								for (int i = 1; i < 5; i++)
								{                 // Skip min/max values
									x = br.ReadDouble();
								}
								// Part counts and offsets exist only for polylines and polygons;
								// for multipoints NumParts keeps its earlier value.
								if (flag == 3 || flag == 5)
								{
									NumParts = br.ReadInt32();
								}
								NumFeatures = br.ReadInt32();
								parts = new int[NumParts];
								if (flag == 3 || flag == 5)
								{
									for (int i = 0; i < NumParts; i++)
									{
										parts[i] = br.ReadInt32();
									}

								}

								int countPar = 0;
								for (int j = 0; j < NumFeatures; j++)
								{
									// A part offset marks where a new part starts. Example: parts
									// {0,3} with 5 points puts points 0–2 in one polyline, flushes
									// it at j = 3, and leaves points 3–4 for the flush after the
									// switch.
									if (countPar < NumParts - 1 && j == parts[countPar + 1])
									{
										if (temppolyline.PointCount > 0)
										{
											if (m_label_list != null && m_label_list.Count > 0 && recIndex < m_label_list.Count)
											{
												// Polylines are named from the DBF label whose index
												// matches the record they come from.
												temppolyline.Name = m_label_list[recIndex].Text;
											}
											else
											{
												// Falls back to "SHP_n", n being the list size plus
												// one, when the DBF gave no label for this record.
												temppolyline.Name = string.Format("SHP_{0}", m_objects.Count + 1);
											}
											temppolyline.Labels.Add(new TextLabel(temppolyline.Centroid.X, temppolyline.Centroid.Y, temppolyline.Centroid.Z, temppolyline.Name));

											Add(temppolyline);
											temppolyline.Parent = this;
											this.Bounds.Check(temppolyline.Bounds);
											countPar++;
											temppolyline = new Polyline3D();
										}
									}
									x = br.ReadDouble();
									y = br.ReadDouble();
									z = 0.0;
									onePoint = new Point3D(x, y, z);
									temppolyline.Add(onePoint);

									// A single-part record is flushed at its last point inside the
									// loop.
									if (countPar < NumParts && NumParts == 1 && j == NumFeatures - 1)
									{
										if (temppolyline.PointCount > 0)
										{
											if (m_label_list != null && m_label_list.Count > 0 && recIndex < m_label_list.Count)
											{
												temppolyline.Name = m_label_list[recIndex].Text;
											}
											else
											{
												temppolyline.Name = string.Format("SHP_{0}", m_objects.Count + 1);
											}
											temppolyline.Labels.Add(new TextLabel(temppolyline.Centroid.X, temppolyline.Centroid.Y, temppolyline.Centroid.Z, temppolyline.Name));

											Add(temppolyline);
											temppolyline.Parent = this;
											this.Bounds.Check(temppolyline.Bounds);
											temppolyline = new Polyline3D();
											countPar++;
										}
									}
								}
								break;

							// PointZ and PointM
							case 11:
							case 21:
								x = br.ReadDouble();
								y = br.ReadDouble();
								z = 0.0;
								if (flag == 11)
								{
									// PointZ carries Z after X and Y, and both point types end
									// with one measure, read and discarded on the next line.
									z = br.ReadDouble();
								}
								onePoint = new Point3D(x, y, z);
								temppolyline.Add(onePoint);
								// Skip measure
								x = br.ReadDouble();
								break;

							// Shapes with Z or M values
							case 13:
							case 15:
							case 18:
							case 23:
							case 25:
							case 28:
							case 31:
								for (int i = 0; i < 4; i++)
								{                 // Skip min/max values
									x = br.ReadDouble();
								}
								// MultiPointZ and MultiPointM (18 and 28) have no parts array.
								if (flag != 18 && flag != 28)
								{
									NumParts = br.ReadInt32();
									parts = new int[NumParts];
								}

								NumFeatures = br.ReadInt32();
								if (flag != 18 && flag != 28)
								{
									for (int i = 0; i < NumParts; i++)
									{
										parts[i] = br.ReadInt32();
									}
								}
								// Multipatch (31) has one part-type code per part after the part
								// offsets, read only to keep the stream position right.
								if (flag == 31)
								{
									int[] mparts = new int[NumParts];
									for (int i = 0; i < NumParts; i++)
									{
										mparts[i] = br.ReadInt32();
									}
								}

								int count = 0;
								// PointList keeps every point of the record in read order, across
								// parts, so Z values can be matched to points by index later.
								PointList.Clear();
								for (int j = 0; j < NumFeatures; j++)
								{
									if (count < NumParts - 1 && j == parts[count + 1] && temppolyline.PointCount > 0)
									{
										if (m_label_list != null && m_label_list.Count > 0 && recIndex < m_label_list.Count)
										{
											temppolyline.Name = m_label_list[recIndex].Text;
										}
										else
										{
											temppolyline.Name = string.Format("SHP_{0}", m_objects.Count + 1);
										}
										temppolyline.Labels.Add(new TextLabel(temppolyline.Centroid.X, temppolyline.Centroid.Y, temppolyline.Centroid.Z, temppolyline.Name));
										
										Add(temppolyline);
										temppolyline.Parent = this;
										this.Bounds.Check(temppolyline.Bounds);
										count++;
										temppolyline = new Polyline3D();

									}
									x = br.ReadDouble();
									y = br.ReadDouble();
									z = 0.0;
									onePoint = new Point3D(x, y, z);
									temppolyline.Add(onePoint);
									// The same Point3D instance goes into both lists, so setting Z
									// through PointList changes the polyline's point.
									PointList.Add(onePoint);

									if (count < NumParts && NumParts == 1 && j == NumFeatures - 1)
									{
										if (temppolyline.PointCount > 0)
										{
											if (m_label_list != null && m_label_list.Count > 0 && recIndex < m_label_list.Count)
											{
												temppolyline.Name = m_label_list[recIndex].Text;
											}
											else
											{
												temppolyline.Name = string.Format("SHP_{0}", m_objects.Count + 1);
											}
											temppolyline.Labels.Add(new TextLabel(temppolyline.Centroid.X, temppolyline.Centroid.Y, temppolyline.Centroid.Z, temppolyline.Name));
											
											Add(temppolyline);
											temppolyline.Parent = this;
											this.Bounds.Check(temppolyline.Bounds);
											temppolyline = new Polyline3D();
											count++;
										}
									}
								}

								// Z values
								if (flag == 13 || flag == 15 || flag == 31)
								{
									// Skip min/max values
									x = br.ReadDouble();
									y = br.ReadDouble();
									count = 0;
									// Z values come in the same order as the points, so
									// PointList[j] receives the j-th Z whichever polyline the
									// point was flushed into.
									for (int j = 0; j < NumFeatures; j++)
									{
										if (count < NumParts && j == parts[count] && temppolyline.PointCount > 0)
										{
											if (m_label_list != null && m_label_list.Count > 0 && recIndex < m_label_list.Count)
											{
												temppolyline.Name = m_label_list[recIndex].Text;
											}
											else
											{
												temppolyline.Name = string.Format("SHP_{0}", m_objects.Count + 1);
											}
											temppolyline.Labels.Add(new TextLabel(temppolyline.Centroid.X, temppolyline.Centroid.Y, temppolyline.Centroid.Z, temppolyline.Name));
											
											Add(temppolyline);
											temppolyline.Parent = this;
											this.Bounds.Check(temppolyline.Bounds);
											count++;
											temppolyline = new Polyline3D();
										}
										// Z values are applied by point index within the record.
										z = br.ReadDouble();
										if (j < PointList.Count)
											PointList[j].Z = z;
										if (count < NumParts && NumParts == 1 && j == NumFeatures - 1)
										{
											if (temppolyline.PointCount > 0)
											{
												if (m_label_list != null && m_label_list.Count > 0 && recIndex < m_label_list.Count)
												{
													temppolyline.Name = m_label_list[recIndex].Text;
												}
												else
												{
													temppolyline.Name = string.Format("SHP_{0}", m_objects.Count + 1);
												}
												temppolyline.Labels.Add(new TextLabel(temppolyline.Centroid.X, temppolyline.Centroid.Y, temppolyline.Centroid.Z, temppolyline.Name));
												
												Add(temppolyline);
												temppolyline.Parent = this;
												this.Bounds.Check(temppolyline.Bounds);
												temppolyline = new Polyline3D();
												count++;
											}
										}
									}
								}

								// Reads the measure range and then one value per point, which
								// moves the stream to the next record header.
								x = br.ReadDouble();
								y = br.ReadDouble();

								// Read all measures
								count = 0;
								for (int j = 0; j < NumFeatures; j++)
								{
									if (count < NumParts && j == parts[count] && temppolyline.PointCount > 0)
									{
										if (m_label_list != null && m_label_list.Count > 0 && recIndex < m_label_list.Count)
										{
											temppolyline.Name = m_label_list[recIndex].Text;
										}
										else
										{
											temppolyline.Name = string.Format("SHP_{0}", m_objects.Count + 1);
										}
										temppolyline.Labels.Add(new TextLabel(temppolyline.Centroid.X, temppolyline.Centroid.Y, temppolyline.Centroid.Z, temppolyline.Name));

										Add(temppolyline);
										temppolyline.Parent = this;
										this.Bounds.Check(temppolyline.Bounds);
										count++;
										temppolyline = new Polyline3D();
									}
									z = br.ReadDouble();
									if (j < temppolyline.Points.Count)
										temppolyline.Points[j].Z = z;

									if (count < NumParts && NumParts == 1 && j == NumFeatures - 1)
									{
										if (temppolyline.PointCount > 0)
										{
											if (m_label_list != null && m_label_list.Count > 0 && recIndex < m_label_list.Count)
											{
												temppolyline.Name = m_label_list[recIndex].Text;
											}
											else
											{
												temppolyline.Name = string.Format("SHP_{0}", m_objects.Count + 1);
											}
											temppolyline.Labels.Add(new TextLabel(temppolyline.Centroid.X, temppolyline.Centroid.Y, temppolyline.Centroid.Z, temppolyline.Name));
											
											Add(temppolyline);
											temppolyline.Parent = this;
											this.Bounds.Check(temppolyline.Bounds);
											temppolyline = new Polyline3D();
											count++;
										}
									}
								}
								break;

							default:
								break;
						}
						// Whatever is still pending after the switch, such as the last part of a
						// multi-part record or a single point, is stored here.
						if (temppolyline.PointCount > 0)
						{
							if (m_label_list != null && m_label_list.Count > 0 && recIndex < m_label_list.Count)
							{
								temppolyline.Name = m_label_list[recIndex].Text;
							}
							else
							{
								temppolyline.Name = string.Format("SHP_{0}", m_objects.Count + 1);
							}
							temppolyline.Labels.Add(new TextLabel(temppolyline.Centroid.X, temppolyline.Centroid.Y, temppolyline.Centroid.Z, temppolyline.Name));

							Add(temppolyline);
							temppolyline.Parent = this;
							this.Bounds.Check(temppolyline.Bounds);
						}
						// Every object added since firstObject came from this record and is a
						// Polyline3D, so each gets the same record number, which is also its DBF
						// row index.
						for (int k = firstObject; k < m_objects.Count; k++)
							((Polyline3D)m_objects[k]).Record = recIndex;
						recIndex++;
					} while (fs.Position < Filelength);
					m_fileName = strFileName;
				}
			}
			catch (Exception exception)
			{
				// Errors are reported and end the read; polylines already added stay in the layer.
				ErrorHelpers.Instance.GenericErrorHandler(exception);
			}
		}

		#endregion Shapefile Functions

		public int ShapeFileType() 
        {
			bool hasSinglePointGeo = false;
			bool hasMultiPointGeo = false;

			// Only polylines are counted; loose points and other objects do not affect the result.
			foreach (object obj in m_objects)
			{
				if (obj is Polyline3D)
				{
					Polyline3D t = obj as Polyline3D;
					if (t.PointCount > 1)
					{
						hasMultiPointGeo = true;
					}

					if (t.PointCount == 1)
					{
						hasSinglePointGeo = true;
					}
				
					if (hasMultiPointGeo && hasSinglePointGeo)
						break;
				}
			}

            // Returns 0 for a mix of single-point and multi-point polylines, 1 for multi-point
            // only, 2 for single-point only, and -1 when there are no usable polylines.
            if (hasMultiPointGeo) //lines or multipoints or polygons
            {
                if (hasSinglePointGeo) //mixed lines/lines&points
                    return 0;
                else //pure lines
                    return 1;
            }
            else //pure points
            {
                if (hasSinglePointGeo) //points
                    return 2;
                else //nothing valid
                    return -1;
            }            
        }
		
		/************************
		* Layer Save Functions *
		************************/

		#region Export Functions

		/// <summary>
		/// Export to file based on format
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="coordSys"></param>
		/// <returns></returns>
		public bool ExportToFile(string filename, ProjNet.CoordinateSystems.CoordinateSystem coordSys)
		{
			bool result = false;

			// The target format comes from the lower-cased extension; .spl is written as LDB, an
			// unknown extension writes nothing and returns false, and the KML and KMZ writers
			// ignore coordSys.
			switch (Path.GetExtension(filename).ToLower())
			{
				case ".ldb":
				case ".spl":
					result = ExportToFileLDB(filename, coordSys);
					break;
				case ".p2d":
					result = ExportToFileP2D(filename, coordSys);
					break;
				case ".xyz":
				case ".dat":
				case ".txt":
					result = ExportToFileXYZ(filename, coordSys);
					break;
				case ".mif":
					result = ExportToFileMIF(filename, coordSys);
					break;
				case ".kml":
					result = ExportToFileKML(filename);
					break;
				case ".kmz":
					result = ExportToFileKMZ(filename);
					break;
				case ".shp":
					result = ExportToFileSHP_Lines(filename, coordSys);
					break;
				case ".json":
					result = ExportToFileJSON(filename, coordSys);
					break;
				case ".bln":
					result = ExportToFileBLN(filename, coordSys);
					break;
			}

			// Only a successful write clears the modified flag.
			if (result) IsModified = false;

			return result;
		}

		/// <summary>
		/// Export polyline(s) to xyz format
		/// </summary>
		/// <param name="fileName"></param>
		public bool ExportToFileXYZ(string fileName, CoordinateSystem coordSys)
		{
			bool ok = false;
			int count = 0;
			Point3D pt;
			ICoordinateTransformation coordTrans = null;
			// A transformation is built only when a target system is given and is not the layer's
			// own; otherwise coordTrans stays null.
			if (coordSys != null && coordSys != _coordSys)
			{
				CoordinateTransformationFactory transFactory = new CoordinateTransformationFactory();
				coordTrans = transFactory.CreateFromCoordinateSystems(this._coordSys, coordSys);
			}

			try
			{
				using (StreamWriter sr = new StreamWriter(fileName))
				{
					if (coordSys != null)
					{
						// The target's WKT header is written whenever a system is given, even when
						// no conversion was needed.
						sr.WriteLine("*Projection={0}", coordSys.WKT);
					}
					foreach (object obj in m_objects)
					{
						if (obj is Polyline3D)
						{
							count++;
							Polyline3D poly = obj as Polyline3D;
							for (int i = 0; i < poly.PointCount; i++)
							{
								pt = poly[i];
								double X = pt.X;
								double Y = pt.Y;
								(X, Y) = Cartography.Transform(coordTrans, pt.X, pt.Y);
								// Z is written with three decimals; X and Y use default
								// formatting.
								sr.Write("{0} {1} {2:F3}", X, Y, pt.Z);
								if (pt.Tag is string)
								{
									sr.WriteLine(" {0}", (string)pt.Tag);
								}
								else if (pt.Tag is int)
								{
									// An integer tag is written as the end-of-polyline flag the
									// XYZ loader reads: a 3-point polyline writes 1, 1, 0, so it
									// splits back into the same polyline.
									sr.WriteLine(" {0}", i < poly.PointCount - 1 ? 1 : 0);
								}
								else
								{
									sr.WriteLine();
								}
							}
						}
					}
				}

				ok = true;
			}
			catch (Exception exception)
			{
				CommonLib.ShowReadWriteFileError(fileName, exception);
			}
			
			return ok;
		}

		/// <summary>
		/// Export polylines to p2d format
		/// </summary>
		/// <param name="fileName"></param>
		public bool ExportToFileP2D(string fileName, CoordinateSystem coordSys)
		{
			bool ok = false;
			ICoordinateTransformation coordTrans = null;
			int count = 0;
			if (coordSys != null && coordSys != _coordSys)
			{
				CoordinateTransformationFactory transFactory = new CoordinateTransformationFactory();
				coordTrans = transFactory.CreateFromCoordinateSystems(this._coordSys, coordSys);
			}

			try
			{
				using (StreamWriter sr = new StreamWriter(fileName))
				{
					if (coordSys != null)
					{
						sr.WriteLine("*Projection={0}", coordSys.WKT);
					}
					foreach (object obj in m_objects)
					{
						if (obj is Polyline3D)
						{
							count++;
							Polyline3D poly = obj as Polyline3D;
							if (!string.IsNullOrWhiteSpace(poly.Name))
							{
								// The name line comes first; an unnamed polyline is written as
								// "Polyline n", n counting polylines only.
								sr.WriteLine(poly.Name);
							}
							else
							{
								sr.WriteLine("Polyline {0}", count);
							}
							
							for (int i = 0; i < poly.PointCount; i++)
							{
								double X = poly[i].X;
								double Y = poly[i].Y;
								(X, Y) = Cartography.Transform(coordTrans, poly[i].X, poly[i].Y);
								sr.WriteLine("{0} {1} {2:F3}", X, Y, poly[i].Z);
							}
							// A "*" line ends each polyline, which is the separator
							// LoadFromFileP2D looks for.
							sr.WriteLine("*");
						}
					}
				}
				ok = true;
			}
			catch (Exception exception)
			{
				CommonLib.ShowReadWriteFileError(fileName, exception);
			}			

			return ok;
		}

		/// <summary>
		/// Export polylines to ldb/spl format
		/// </summary>
		/// <param name="fileName"></param>
		public bool ExportToFileLDB(string fileName, CoordinateSystem coordSys)
		{
			bool ok = false;
			ICoordinateTransformation coordTrans = null;

			if (coordSys != null && coordSys != _coordSys)
			{
				CoordinateTransformationFactory transFactory = new CoordinateTransformationFactory();
				coordTrans = transFactory.CreateFromCoordinateSystems(this._coordSys, coordSys);
			}

			int count = 0;
			try
			{
				using (StreamWriter sr = new StreamWriter(fileName))
				{
					if (coordSys != null)
					{
						sr.WriteLine("*Projection={0}", coordSys.WKT);
					}
					foreach (object obj in m_objects)
					{
						if (obj is Polyline3D)
						{
							count++;
							Polyline3D poly = obj as Polyline3D;
							if (!string.IsNullOrWhiteSpace(poly.Name))
							{
								sr.WriteLine(poly.Name);
							}
							else
							{
								// Unnamed polylines get a padded name such as "L007".
								sr.WriteLine("L{0:D3}", count);
							}
							
							// Block header "count 3", which LoadFromFileLDB reads as the point
							// count followed by another value.
							sr.WriteLine("{0} 3", poly.PointCount);	
							for (int i = 0; i < poly.PointCount; i++)
							{
								double X = poly[i].X;
								double Y = poly[i].Y;
								(X, Y) = Cartography.Transform(coordTrans, poly[i].X, poly[i].Y);
								sr.WriteLine("{0} {1} {2:F3}", X, Y, poly[i].Z);
							}
						}
					}
				}
				ok = true;
			}
			catch (Exception exception)
			{
				CommonLib.ShowReadWriteFileError(fileName, exception);
			}			

			return ok;
		}

		/// <summary>
		/// Export polylines to bln format
		/// </summary>
		/// <param name="fileName"></param>
		public bool ExportToFileBLN(string fileName, CoordinateSystem coordSys)
		{
			bool ok = false;
			ICoordinateTransformation coordTrans = null;
			if (coordSys != null && coordSys != _coordSys)
			{
				CoordinateTransformationFactory transFactory = new CoordinateTransformationFactory();
				coordTrans = transFactory.CreateFromCoordinateSystems(this._coordSys, coordSys);
			}

			try
			{
				using (StreamWriter sr = new StreamWriter(fileName))
				{
					if (coordSys != null)
					{
						sr.WriteLine("*Projection={0}", coordSys.WKT);
					}
					foreach (object obj in m_objects)
					{
						if (obj is Polyline3D)
						{
							Polyline3D poly = obj as Polyline3D;
							// BLN blocks have no name line, only "count,0" followed by the points.
							sr.WriteLine("{0},0", poly.PointCount);
							for (int i = 0; i < poly.PointCount; i++)
							{
								double X = poly[i].X;
								double Y = poly[i].Y;
								(X, Y) = Cartography.Transform(coordTrans, poly[i].X, poly[i].Y);
								sr.WriteLine("{0} {1} {2:F3}", X, Y, poly[i].Z);
							}
						}
					}
				}

				ok = true;
			}
			catch (Exception exception)
			{
				CommonLib.ShowReadWriteFileError(fileName, exception);
			}

			return ok;
		}

		/// <summary>
		/// Export polylines to mif format
		/// </summary>
		/// <param name="filename"></param>
		public bool ExportToFileMIF(string filename, CoordinateSystem coordSys)
		{
			bool result = false;
			double X, Y;
			Point3D pt;
			Polyline3D polyline;
			ICoordinateTransformation coordTrans = null;
			if (coordSys != null && coordSys != _coordSys)
			{
				CoordinateTransformationFactory transFactory = new CoordinateTransformationFactory();
				coordTrans = transFactory.CreateFromCoordinateSystems(this._coordSys, coordSys);
			}

			// The MapInfo CoordSys line is taken from the target system, not the layer's.
			string coodSysInfo = Cartography.GetMapinfoCoordSys(coordSys);
			int region = 0;
			int line = 0;
			try
			{
				// A .mid and a .mif with the same base name are written together; each object
				// writes one .mid row, giving the Name column of one .mif record.
				using (StreamWriter srMID = new StreamWriter(Path.ChangeExtension(filename, ".mid")))
				{
					using (StreamWriter srMIF = new StreamWriter(Path.ChangeExtension(filename, ".mif")))
					{
						srMIF.WriteLine("Version 300");
						srMIF.WriteLine("Charset \"Neutral\"");
						srMIF.WriteLine("Delimiter \",\"");
						srMIF.WriteLine(coodSysInfo);
						srMIF.WriteLine("Columns 1");
						srMIF.WriteLine("  Name Char(30)");
						srMIF.WriteLine();
						srMIF.WriteLine("Data");

						foreach (object obj in m_objects)
						{
							if (obj is Point3D)
							{
								// Loose points are numbered separately from lines and named
								// "P001", "P002", and so on.
								region++;
								Point3D curPt = obj as Point3D;
								srMID.WriteLine("P{0:D3}", region);

								X = curPt.X;
								Y = curPt.Y;
								(X, Y) = Cartography.Transform(coordTrans, curPt.X, curPt.Y);
								srMIF.WriteLine("Point {0} {1}", X, Y);
								// Fixed symbol for points, with no link to the layer's marker
								// settings.
								srMIF.WriteLine("    Symbol (49,16711935,7)");
							}
							else if (obj is Polyline3D)
							{
								line++;
								polyline = obj as Polyline3D;
								if (!string.IsNullOrWhiteSpace(polyline.Name))
								{
									srMID.WriteLine(polyline.Name);
								}
								else
								{
									srMID.WriteLine("L{0:D3}", line);
								}

								srMIF.WriteLine("Pline {0}", polyline.PointCount);
								for (int i = 0; i < polyline.PointCount; i++)
								{
									X = polyline[i].X;
									Y = polyline[i].Y;
									(X, Y) = Cartography.Transform(coordTrans, polyline[i].X, polyline[i].Y);
									srMIF.WriteLine("{0} {1}", X, Y);
								}
								// Fixed pen for lines, with no link to the layer's line style.
								srMIF.WriteLine("    Pen (2,2,43775)");
							}
						}
					}
				}
				result = true;
			}
			catch (Exception exception)
			{
				CommonLib.ShowReadWriteFileError(filename, exception);
			}
			return result;
		}

		/// <summary>
		/// Export polylines to keyhole format
		/// </summary>
		/// <param name="filename"></param>
		public bool ExportToFileKML(string filename)
		{
			bool result = false;

			ICoordinateTransformation coordTrans = null;
			GeographicCoordinateSystem coordsys = GeographicCoordinateSystem.WGS84;
			// Output is WGS84; points are converted only when the layer has a system that is not
			// geographic, and otherwise coordinates are written as stored.
			if (_coordSys != null && !(_coordSys is GeographicCoordinateSystem))
			{
				CoordinateTransformationFactory transFactory = new CoordinateTransformationFactory();
				coordTrans = transFactory.CreateFromCoordinateSystems(this._coordSys, coordsys);
			}

			try
			{
#pragma warning disable CS0618 // Type or member is obsolete
				// The file is always written with a .kml extension, whatever extension was passed.
				using (StreamWriter outputFile = new StreamWriter(Path.ChangeExtension(filename, ".kml")))
				{
					outputFile.Write(KeyHoleWriter.Header(Name));
					foreach (object obj in m_objects)
					{
						if (obj is Point3D)
						{
							outputFile.Write(KeyHoleWriter.Point(obj as Point3D, coordTrans));
						}
						else if (obj is Polyline3D)
						{
							outputFile.Write(KeyHoleWriter.Polyline(obj as Polyline3D, coordTrans));
						}
					}
					outputFile.Write(KeyHoleWriter.Footer());
				}
#pragma warning restore CS0618 // Type or member is obsolete
				result = true;
			}
			catch (Exception exception)
			{
				CommonLib.ShowReadWriteFileError(filename, exception);
			}
			return result;
		}

		/// <summary>
		/// Export polylines as Google Earth format
		/// </summary>
		/// <param name="fileName"></param>
		public bool ExportToFileKMZ(string fileName)
		{
			bool result = false;

			ICoordinateTransformation coordTrans = null;
			GeographicCoordinateSystem coordsys = GeographicCoordinateSystem.WGS84;
			if (_coordSys != null && !(_coordSys is GeographicCoordinateSystem))
			{
				CoordinateTransformationFactory transFactory = new CoordinateTransformationFactory();
				coordTrans = transFactory.CreateFromCoordinateSystems(this._coordSys, coordsys);
			}

			// One shared style, taking its colour from the layer pen with width 1, is referenced
			// by every polyline placemark.
			String styleID = "LineStyle";
			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
			System.Xml.XmlElement docElem = KeyHoleWriter.CreateDocument(xmlDoc, Name);

			System.Xml.XmlElement style = KeyHoleWriter.CreateElement(xmlDoc, docElem, "Style");
			style.SetAttribute("id", styleID);
			KeyHoleWriter.CreateLineStyle(xmlDoc, style, LineStyle.Color, 1f);
			foreach (object obj in m_objects)
			{
				if (obj is Polyline3D)
				{
					Polyline3D line = obj as Polyline3D;
					KeyHoleWriter.CreatePolyline(xmlDoc, docElem, line, coordTrans, line.Name, styleID);
				}
			}
			// Only polylines are written; the return value is whatever KeyHoleWriter.WriteToFile
			// reports.
			return KeyHoleWriter.WriteToFile(xmlDoc, fileName);
		}
		
		public bool ExportToFileSHP_Lines(string fileName, CoordinateSystem coordSys)
		{
			ICoordinateTransformation coordTrans = null;
			NetTopologySuite.Geometries.GeometryFactory factory = new NetTopologySuite.Geometries.GeometryFactory();
			var features = new List<NetTopologySuite.Features.IFeature>();
			try
			{
				// The conversion is built inside the try, so a failure here is reported and
				// returns false.
				if (coordSys != null && coordSys != _coordSys)
				{
					CoordinateTransformationFactory transFactory = new CoordinateTransformationFactory();
					coordTrans = transFactory.CreateFromCoordinateSystems(this._coordSys, coordSys);
				}

				foreach (object o in m_objects)
				{
					if (o is Polyline3D)
					{
						var poly = (Polyline3D)o;
						List<NetTopologySuite.Geometries.CoordinateZ> coords = new List<NetTopologySuite.Geometries.CoordinateZ>();
						for (int i = 0; i < poly.PointCount; i++)
						{
							Point3D pt = poly[i];
							double x = pt.X;
							double y = pt.Y;
							if (coordTrans != null)
							{
								coordTrans.MathTransform.Transform(ref x, ref y);
							}
							NetTopologySuite.Geometries.CoordinateZ c = new NetTopologySuite.Geometries.CoordinateZ(x, y, pt.Z);
							coords.Add(c);
						}

						// Polylines with fewer than two points are left out, because a line string
						// needs at least two coordinates.
						if (coords.Count > 1)
						{
							var line = factory.CreateLineString(coords.ToArray());
							var attrub = new NetTopologySuite.Features.AttributesTable();
							// Each feature carries a single ID attribute, numbered from 1 in write
							// order.
							attrub.Add("ID", features.Count + 1);
							var f = new NetTopologySuite.Features.Feature(line, attrub);
							features.Add(f);
						}
					}
				}

				var Writer = new NetTopologySuite.IO.ShapefileDataWriter(fileName, factory);
				// The header is built from the first feature, so a layer with no exportable line
				// throws here and returns false through the catch.
				Writer.Header = NetTopologySuite.IO.ShapefileDataWriter.GetHeader(features[0], features.Count);
				Writer.Write(features);

				// A valid non-zero UTM zone, from -60 to 60, writes the .prj for that zone;
				// otherwise the layer's own WKT is written when it has one.
				if (UtmZone != 0 && UtmZone >= -60 && UtmZone <= 60)
				{
					Mapping.Projection.WriteProjectionFile(fileName, UtmZone);
				}
				else if (_coordSys != null)
				{
					File.WriteAllText(Path.ChangeExtension(fileName, ".prj"), _coordSys.WKT);
				}

				return true;
			}
			catch (Exception exception)
			{
				ErrorHelpers.Instance.GenericErrorHandler(exception);
				return false;
			}
		}

		/// <summary>
		/// Exports as JSON file (*.json or *.jnp), not supported for labels
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="coordSys"></param>
		public bool ExportToFileJSON(string fileName, CoordinateSystem coordSys)
		{
			bool result = false;
			// The extension is forced to .json, and there is no try/catch, so write errors reach
			// the caller.
			using (StreamWriter outputFile = new StreamWriter(Path.ChangeExtension(fileName, ".json")))
			{
				outputFile.Write("{\"type\":\"FeatureCollection\",\"features\":[");

				for (int i = 0; i < m_objects.Count; i++)
				{
					outputFile.Write("{\"type\":\"Feature\",\"geometry\":");
					//Single points, just write out the point and continue

					if (m_objects[i] is Point3D)
					{
						Point3D pt = (Point3D)m_objects[i];
						outputFile.Write(pt.ToJSON());
					}

					// Otherwise we have a polyline or polygon, write out the array of points and close
					// off the geometry bracket
					else if (m_objects[i] is Polyline3D)
					{
						Polyline3D pl = ((Polyline3D)m_objects[i]);
						outputFile.Write(pl.ToJSON());
					}
					else if (m_objects[i] is Polygon)
					{
						Polygon pg = (Polygon)m_objects[i];
						outputFile.Write(pg.ToJSON());
					}

					outputFile.Write("}");

					// Commas go between features only, never after the last one.
					if (i < m_objects.Count - 1)
					{
						outputFile.Write(",");
					}
				}

				outputFile.Write("]}");
			}
			result = true;
			return result;
		}		

		#endregion Export Functions

		#region Drawing Functions

		public override void Draw(Viewer viewer)
		{
			m_viewer = viewer;
			// Returns at once when hidden or already drawn; IsReDrawn is set at the end, so
			// repeated calls skip work until something clears it.
			if (!m_visible || IsReDrawn == true)
				return;

			UpdateTransformations(viewer);

			// Builds buffers lazily on the first draw after construction or ReDraw.
			if (!m_readyVBO)
				LoadVBO_2D(viewer);

			float mScale = viewer.TextScale(_toViewer);			

			GL.Enable(EnableCap.LineStipple);
			Viewer.SetLineStyle(m_line);

			foreach (object obj in m_objects)
			{
				if (obj is Polyline3D)
				{
					Polyline3D poly = (Polyline3D)obj;
					// Layer settings overwrite each polyline's smoothing, marker and line flags
					// every frame, so per-polyline values set elsewhere do not last.
					poly.Type = IsSmooth ? PolylineType.Spline : PolylineType.Default;

					if (IsShowMarkers)	poly.Marker = m_marker;
					poly.ShowMarkers = IsShowMarkers;

					// Only the pen falls back; a polyline's own style is kept.
					poly.Style = poly.Style != null ? poly.Style : m_line;
					poly.ShowLines = IsShowLines;

					poly.Draw(viewer, _toViewer);

					if (m_labeled && poly.Labels.Count > 0)
					{
						poly.Labels.Draw(viewer, _toViewer, m_isView3D);
					}

					if (m_show_rm && poly.RiverMiles.Count > 0)
					{
						poly.RiverMiles.Draw(viewer, _toViewer, m_isView3D);
					}
				}

				// Loose points are drawn only when markers are on, using the layer symbol.
				if (m_showmarker && obj is Point3D)
				{
					(obj as Point3D).Draw(viewer, m_marker, _toViewer);
				}

				if(m_labeled && obj is LabelList)
				{
					(obj as LabelList).Draw(viewer, _toViewer, m_isView3D);
				}

				// The Object3D test stands apart from the polyline test, so an entry of both types
				// is drawn by both branches.
				if (obj is Object3D)
				{
					(obj as Object3D).Draw(viewer, _toViewer);
				}
			}

			GL.Enable(EnableCap.PointSmooth);
			GL.PointSize(10.01f);
			GL.Disable(EnableCap.PointSmooth);

			GL.Disable(EnableCap.LineStipple);
			
			IsReDrawn = true;
		}

		public void LoadVBO_2D(Viewer viewer)
		{
			// The ready flag is set only when at least one Object3D exists, so a layer of plain
			// polylines comes back here on every draw.
			foreach (object obj in m_objects)
			{
				if (obj is Object3D)
				{
					(obj as Object3D).LoadVBO(viewer);
					this.m_readyVBO = true;
				}
			}
		}

		public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cells = null)
		{
			m_viewer = viewer;
			// Rebuilds the transformation before any buffers are built against it.
			UpdateTransformations(viewer);
						
			foreach (object obj in m_objects)
			{
				if (obj is Polyline3D)
				{
					((Polyline3D)obj).UpdateVBO(viewer, _toViewer);
				}
				if (obj is Object3D)
				{
					// Time filtering runs first, so only objects visible at this time get their
					// buffers loaded; the viewer must be a View3D for that cast.
					CheckTime(obj as Object3D, time);
					if ((obj as Object3D).Visible)
					{
						(obj as Object3D).LoadVBO((View3D)viewer);
					}
				}
			}
			// Marked ready even when the list is empty, so Draw3D does not call this again until
			// ReDraw.
			this.m_readyVBO = true;
		}

		public void CheckTime(Object3D obj, double time)
		{
			// Passes the layer's whole time list; until AddSubObject or Load3Dobj runs it is null.
			obj.CheckTime(time, timeCtrlArray);
		}

		public override void Draw3D(Viewer viewer, bool selectionMode = false)
		{
			if (!m_visible)
				return;

			UpdateTransformations(viewer);

			// Buffers are built from the layer's current Time and TimeIdx.
			if (!m_readyVBO)
				Update3D(viewer, Time, TimeIdx);

			GL.PointSize(6.01f);
			GL.Enable(EnableCap.PointSmooth);
			
			foreach (object obj in m_objects)
			{
				if (obj is Polyline3D)
				{
					Polyline3D poly = (Polyline3D)obj;
					poly.Type = IsSmooth ? PolylineType.Spline : PolylineType.Default;
					// In 3D every polyline takes the layer pen, replacing any style of its own.
					poly.Style = LineStyle;
					poly.Draw3D(viewer, _toViewer, selectionMode);

					if (m_labeled && poly.Labels.Count > 0)
					{
						poly.Labels.Draw(viewer, _toViewer, m_isView3D);
					}

					if (m_show_rm && poly.RiverMiles.Count > 0)
					{
						poly.RiverMiles.Draw(viewer, _toViewer, m_isView3D);
					}
				}

				if (obj is Object3D)
				{
					(obj as Object3D).Draw(viewer, _toViewer, selectionMode);
				}
			}			

			GL.Disable(EnableCap.PointSmooth);
		}

		public override void ReDraw()
		{
			// Clearing the flag makes the next Draw or Draw3D rebuild the buffers before base
			// handling runs.
			m_readyVBO = false;
			base.ReDraw();
		}
		#endregion Drawing Functions

		#region Edit Functions

		public bool InsertPoint(Point3D pt, double eps)
		{
			foreach (object obj in m_objects)
			{
				// Stops at the first polyline that accepts the point, so at most one polyline is
				// changed.
				if (obj is Polyline3D && ((PointCollection)(obj as Polyline3D)).InsertPoint(pt, eps) >= 0)
				{
					ClearDisplayList();
					return true;
				}
			}
			return false;
		}

		public bool RemoveNear(Point3D pt, double eps)
		{
			foreach (object obj in m_objects)
			{
				if (obj is Polyline3D && (obj as Polyline3D).NearPoint(pt, eps) >= 0)
				{
					// Removes the whole polyline holding a point within eps, then returns at once
					// so the loop never continues over the changed list.
					m_objects.Remove(obj);					
					return true;
				}
			}
			return false;
		}

		public bool RemovePointNear(Point3D pt, double eps)
		{
			foreach (object obj in m_objects)
			{
				if (obj is Polyline3D && (obj as Polyline3D).RemovePoint(pt, eps) >= 0)
				{
					// Removes one point from the first polyline that has one near pt; the display
					// list is not cleared here.
					return true;
				}
			}
			return false;
		}

		public void RemoveAt(int index)
		{
			// Either branch ends with the entry removed; the else branch nulls the slot first.
			if (m_objects[index] is IDisposable)
			{				
				m_objects.RemoveAt(index);
			}
			else
			{
				(m_objects[index]) = null;
				m_objects.RemoveAt(index);
			}
		}

        /// <summary>
        /// Adds a point to a polyline3D object.
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="tol"></param>
        /// <param name="flag"> 0: open layer, 1: landboundary, 2: splines </param>
        /// <returns></returns>
        public override object AddPoint(Point3D pt, float tol, int flag = 0)
        {
            for (int i = 0; i < m_objects.Count; i++)
            {
                if (m_objects[i] is Polyline3D)
                {
                    Polyline3D poly = (Polyline3D)m_objects[i];

                    // IsCloseTo gives a positive 1-based vertex index on a vertex hit and 0 for no
                    // hit; here a negative result sends the point to that polyline's AddPoint, and
                    // the first such polyline wins.
                    int result = poly.IsCloseTo(pt, tol);
                    if (result < 0)
                    {
						return poly.AddPoint(pt, tol, flag);
                    }
                }
            }

            return null;
        }

		public override object DeleteNodeAt(Point3D pt, float tol)
		{
			Point3D delPt = null;
			for (int i = 0; i < m_objects.Count; i++)
			{
				if (m_objects[i] is Polyline3D)
				{
					Polyline3D poly = (Polyline3D)m_objects[i];

					int result = poly.IsCloseTo(pt, tol);
					// Removes the matching vertex from every polyline within tolerance and returns
					// the last one removed, or null.
					if (result > 0 && result <= poly.Points.Count)
					{
						delPt = poly.Points[result - 1];
						poly.Points.RemoveAt(result - 1);
					}
				}
			}

			return delPt;
		}

		public override object FindPointAt(Point3D pt, float tol)
		{
			// Same as GetNodeAt: a loose point or a polyline vertex, returned as the stored
			// instance.
			return GetNodeAt(pt, tol);
		}

		/// <summary>
		/// Add a new polyline to layer
		/// </summary>
		/// <param name="polyline"></param>
		public override object AddLine(object polyline)
		{
			// Anything but a Polyline3D is refused with null; accepted lines go through Add so
			// bounds and centroid include them.
			if ((polyline is Polyline3D) == false)
				return null;

			Polyline3D line = (Polyline3D)polyline;
			Add(line);
			return line;
		}

        /// <summary>
        /// Split a polyline at the given point and return the fram point -> end point to layer
        /// </summary>
        /// <param name="pt"></param> The point must locate on the polyline
        public override object SplitAt(Point3D pt, float tol, bool addPoint = true)
        {
            Polyline3D newLine = null;

            // The count is taken before the loop, so pieces added during the split are not split
            // again.
            int count = m_objects.Count;
            for (int i = 0; i < count; i++)
            {
                if (m_objects[i] is Polyline3D)
                {
                    Polyline3D poly = (Polyline3D)m_objects[i];
                    // newLine is overwritten for each polyline, so the return value is the result
                    // from the last polyline, which may be null even if an earlier one split.
                    newLine = poly.SplitAt(pt, tol, addPoint);

                    if (newLine != null && newLine.PointCount > 1)
                    {
                        Add(newLine);
                    }
                }
            }

            return newLine;
        }

        /// <summary>
        /// Join polylines
        /// </summary>
        public override object JoinAt(Point3D pt, float tol)
        {
            List<int[]> cellPoly = new List<int[]>();

            for (int i = 0; i < m_objects.Count; i++)
            {
                if (m_objects[i] is Polyline3D)
                {
                    Polyline3D poly = (Polyline3D)m_objects[i];
                    int result = poly.IsCloseTo(pt, tol);
                    // Only endpoint hits count: result 1 is the first vertex, stored as 0, and
                    // PointCount is the last, stored as PointCount - 1.
                    if (result == 1 || result == poly.PointCount)
                    {
						cellPoly.Add(new[] { i, result - 1 });
                    }
                }
            }

            // Exactly two endpoint hits are needed; zero, one, or three or more return null
            // without changes.
            if (cellPoly.Count == 2)
            {
                Polyline3D line1 = (Polyline3D)m_objects[cellPoly[0][0]];
                Polyline3D line2 = (Polyline3D)m_objects[cellPoly[1][0]];
                int index1 = cellPoly[0][1];
                int index2 = cellPoly[1][1];

                // Start of line1 joined to end of line2: line1's points are appended to line2.
                // Both endpoints are kept, so the joint has two nearby points.
                if (index1 == 0 && index2 > 0)
                {
                    line2.Points.AddRange(line1.Points);
                    m_objects.Remove(line1);
                    return line2;
                }
                else if (index1 > 0 && index2 == 0)
                {
                    line1.Points.AddRange(line2.Points);
                    m_objects.Remove(line2);
                    return line1;
                }
                else if (index1 == 0 && index2 == 0)
                {
                    // Two starts: line2 is reversed so its start becomes its end, then line1 is
                    // appended.
                    line2.Points.Reverse();
                    line2.Points.AddRange(line1.Points);
                    m_objects.Remove(line1);
					line1 = line2;
					return line2;
                }
                else if (index1 > 0 && index2 > 0)
                {
                    // Two ends: line2 is reversed and appended to line1, e.g. A-B-C and E-D near C
                    // and D give A-B-C-D-E.
                    line2.Points.Reverse();
                    line1.Points.AddRange(line2.Points);
                    m_objects.Remove(line2);
                    return line1;
                }
            }

            return null;
        }

		#endregion Edit Functions

		/// <summary>
		/// Convert a VectorLayer to a new coordinate system
		/// </summary>
		/// <param name="coordSys"></param>
		/// <param name="update"></param>
		/// <returns></returns>
		public override void SetCoordSys(CoordinateSystem coordSys, bool update = false)
        {
            // Same system: nothing to do.
            if (coordSys == _coordSys) return;
            // Data is converted only when a current system exists and update is requested;
            // otherwise only the system is reassigned through base.
            if (_coordSys != null & update)
            {
                try
                {
                    ICoordinateTransformation coordTrans = Cartography.GetCoordTrans(_coordSys, coordSys);
                    foreach (object obj in m_objects)
                    {
                        if (obj is Object3D)
                        {
                            Object3D o = obj as Object3D;							
                            // Each object converts itself with the shared transformation, in list
                            // order.
                            o.ChangeCoordSys(coordTrans);														
                        }
                        else if (obj is Polyline3D)
						{
							Polyline3D p = (Polyline3D)obj;
							p.ChangeCoordSys(coordTrans);
						}
						else if(obj is Point3D)
						{
							Point3D p = (Point3D)obj;
                            p.ConvertCoordSys(coordTrans);
						}
                    }
                }
                catch (Exception exception)
                {
                    ErrorHelpers.Instance.GenericErrorHandler(exception);
                    // On failure, base.SetCoordSys is skipped, so the layer keeps its old system
                    // even if some objects were already converted.
                    return;
                }
            }

            base.SetCoordSys(coordSys, update);
        }
		
		public bool PickObjectAt(Point3D pt, float tolerance)
		{
			foreach (object obj in m_objects)
			{
				// True as soon as any polyline reports a hit.
				if (obj is Polyline3D && (obj as Polyline3D).PickObjectAt(pt, tolerance))
				{
					return true;
				}
			}
			return false;
		}

		public override object GetNodeAt(Point3D point, float tolerance)
		{
			foreach (object obj in m_objects)
			{
				if(obj is Point3D)
				{
					if (point.IsCloseTo((Point3D)obj, tolerance))
					{
						return obj;
					}
				}
				else if (obj is Polyline3D)
				{
					Polyline3D curLine = (Polyline3D)obj;
					int result = curLine.IsCloseTo(point, tolerance);
					if(result > 0)
					{
						// IsCloseTo is 1-based, so result 1 is Points[0]; the stored point itself
						// is returned, so callers editing it change the polyline.
						return curLine.Points[result - 1];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Find a node, a label or a polyline closest to mouse click, in that order.
		/// Dispatches down to Label for labels.
		/// </summary>
		/// <param name="point"></param>
		/// <param name="tolerance"></param>
		/// <returns></returns>
		public override object GetObjectAt(Point3D point, float tolerance)
		{
			foreach (object obj in m_objects)
			{
				if (obj is Point3D)
				{
					if (point.IsCloseTo((Point3D)obj, tolerance))
					{
						return obj;
					}
				}
				else if (obj is Polyline3D)
				{
					Polyline3D line = (Polyline3D)obj;
					// Any non-zero IsCloseTo result returns the line; only 0 moves on to the next
					// object.
					int result = line.IsCloseTo(point, tolerance);
					if (result > 0)
					{
						return line;
					}
					else if (result == 0)
						continue;
					else
						return line;
				}
				else if (obj is Object3D)
				{
					Object3D o = obj as Object3D;
					// Models are hit-tested by comparing the projected point with their Min/Max
					// box in X and Y only.
					Vector3 curPos = m_viewer.Forward(point, _toViewer);
					if (curPos.X >= o.Min.X & curPos.X <= o.Max.X & curPos.Y >= o.Min.Y & curPos.Y <= o.Max.Y)
					{
						return obj;
					}
				}
			}
			return null;
		}

		public object GetLineAt(Point3D pt, float tolerance)
		{
			for (int i = 0; i < m_objects.Count; i++)
			{
				if (m_objects[i] is Polyline3D)
				{
					Polyline3D poly = (Polyline3D)m_objects[i];
					int result = poly.IsCloseTo(pt, tolerance);
					// Any non-zero result counts as a hit; the index is remembered for
					// ReplaceSelected and SelectedID.
					if (result != 0)
					{
						m_line_id = i;
						return m_objects[i];
					}
				}
			}

			return null;			
		}

		public void ReplaceSelected(Polyline3D poly)
		{
			// Only acts while the remembered index still points at a polyline; the existing
			// instance is refilled so references to it stay valid.
			if (m_line_id >= 0 && m_line_id < m_objects.Count && m_objects[m_line_id] is Polyline3D)
			{
				Polyline3D old = (Polyline3D)m_objects[m_line_id];
				old.Clear();
				old.AddPoints(poly.Points);
			}
		}

		/// <summary>
		/// Clear the selection flag of all child layers
		/// </summary>
		public override void ClearSelection()
		{
			foreach (object obj in m_objects)
			{
				// Loose points carry no selection flag and are skipped.
				if (obj is Point3D)
					continue;
				else if (obj is Polyline3D)
				{
					Polyline3D poly = (Polyline3D)obj;
					poly.IsSelected = false;
				}
			}
			m_line_id = -1;
			ClearDisplayList();
		}

		public void ClearAll()
		{
			// Only the list is emptied; bounds, centroid sums and m_count keep their values.
			m_objects.Clear();
		}

		public override void SelectByPoint(SystemHelpers.Selection selection, Point3D pt)
		{
			// Uses a fixed tolerance of 10 and marks the hit polyline as selected instead of
			// adding it to the selection object.
			object obj = GetObjectAt(pt, 10);
			if (obj is Point3D)
				return;
			if (obj is Polyline3D)
			{
				(obj as Polyline3D).IsSelected = true;
			}
		}

		public override void SelectByLine(SystemHelpers.Selection selection, Point3D pt1, Point3D pt2)
		{
			foreach (object obj in m_objects)
			{
				if (obj is Polyline3D)
				{
					Polyline3D poly = (Polyline3D)obj;
					// Polylines crossed by the segment pt1–pt2 are added, and the selection
					// records this layer and its type.
					if (poly.Intersect(pt1, pt2, false) > 0)
					{
						selection.Add(poly);
						selection.Layer = this;
						selection.Type = Type;
					}
				}
			}
		}

		public override void SelectByRectangle(SystemHelpers.Selection selection, Point3D pt1, Point3D pt2)
		{
			foreach (object obj in m_objects)
			{
				if (obj is Polyline3D)
				{
					Polyline3D poly = (Polyline3D)obj;
					// Any non-negative result from Inside counts as a match.
					if (poly.Inside(pt1, pt2) >= 0)
					{
						selection.Add(poly);
						selection.Layer = this;
						selection.Type = Type;
					}
				}
			}
		}

		public override void SelectByCirle(SystemHelpers.Selection selection, Point3D pt1, Point3D pt2)
		{
			// The circle is centred on pt1 with radius equal to the distance to pt2, and any
			// non-zero IsCloseTo result selects the polyline.
			float dist = (float)pt1.Distance(pt2);
			foreach (object obj in m_objects)
			{
				if (obj is Polyline3D)
				{
					Polyline3D poly = (Polyline3D)obj;
					if (poly.IsCloseTo(pt1, dist) != 0)
					{
						selection.Add(poly);
						selection.Layer = this;
						selection.Type = Type;
					}
				}
			}
		}

		public override void SelectByPolygon(SystemHelpers.Selection selection, Point3D[] polygon)
		{
			foreach (object obj in m_objects)
			{
				if (obj is Polyline3D)
				{
					bool all = true;
					Polyline3D poly = (Polyline3D)obj;
					for(int i = 0; i < poly.PointCount; i++)
					{
						Point3D pt = poly.Points[i];
						if (Geometry.Geometry.InsidePolygon(pt, polygon))
						{							
							// Each vertex inside the polygon is added on its own, tagged with its
							// polyline so the owner can be found later.
							pt.Tag = poly;
							selection.Add(pt);
							selection.Layer = this;
							selection.Type = Type;
						}
						else
						{
							all = false;
						}
					}

					// A polyline whose vertices all lie inside is also added as a whole; a
					// polyline with no points counts as all inside.
					if (all)
					{
						selection.Add(poly);
					}
				}
			}
		}

		public override void SelectByPolyline(SystemHelpers.Selection selection, Point3D[] polyline)
		{
			foreach (Polyline3D line in m_objects.OfType<Polyline3D>())
			{
				for (int i = 0; i < polyline.Length - 1; i++)
				{
					// Add is called once for each segment of the selecting polyline that crosses
					// this line, so one line can be added more than once.
					if (line.Intersect(polyline[i], polyline[i + 1]) > 0)
					{
						selection.Add(line);
						selection.Layer = this;
						selection.Type = Type;
					}
				}
			}
		}

		public override object GetObjectAt(Viewer viewer, Ray3D r_m, float tolerance)
		{
			object obj = null;
			foreach (object curObject in m_objects)
			{
				if (curObject is Object3D)
				{
					// Models run their own ray test, and the first hit is returned.
					obj = (curObject as Object3D).GetObjectAt(r_m, _toViewer, tolerance);
					if (obj != null)
						return obj;
				}
				else if (curObject is Polyline3D)
				{
					Polyline3D polyline = (Polyline3D)curObject;
					foreach (Point3D pt in polyline.Points)
					{
						Vector3 ptProj = viewer.Forward(pt, _toViewer);
						// A polyline is hit when any projected vertex lies within tolerance of the
						// ray; segments between vertices are not tested.
						if (r_m.Distance(ptProj) <= tolerance)
						{
							return polyline;
						}
					}
				}
				else if (curObject is Point3D)
				{
					Point3D pt = (Point3D)curObject;
					Vector3 ptProj = viewer.Forward(pt, _toViewer);
					if (r_m.Distance(ptProj) <= tolerance)
					{
						return pt;
					}
				}
			}
			return obj;
		}

		public object GetPolylineAt(Point3D point, float tolerance, bool endNodeOnly, object currentLine)
		{
			for (int i = 0; i < m_objects.Count; i++)
			{
				if (m_objects[i] is Polyline3D)
				{
					Polyline3D cell = (Polyline3D)m_objects[i];

					// Checking to make sure the cell is not the cell you are checking to connect to the current line
					if (cell == currentLine)
						continue;

					double index = cell.GetObjectAt(point, tolerance, endNodeOnly);
					if (index >= 0)
					{
						// The whole part of the result is the vertex index and the rest is passed
						// on as a fraction, e.g. 3.25 gives vertex 3 and 0.25.
						int oldId = (int)index;
						double tempIndex = index - oldId;
						return new SelectedObject(ObjectType.Polyline, this, cell, i, cell.Points[oldId], oldId, tempIndex);
					}
				}
			}

			return null;
		}

		public override ContextMenuStrip InitContexMenu()
		{
			// Rebuilt from scratch on each call, so the items always follow the current isObject
			// and m_isView3D.
			m_menu.Items.Clear();
			m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, new EventHandler(this.ChangePropertiesClick)));
			if (!m_isView3D)
			{
				m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, new EventHandler(this.ViewExtentClick)));
			}

			if (isObject)
				m_menu.Items.Add(new ToolStripMenuItem("Add Time Varying Objects", null, new EventHandler(AddSubObject)));
			
			m_menu.Items.Add("-");
			m_menu.Items.Add(new ToolStripMenuItem("Save As ...", null, new EventHandler(this.ExportDataClick)));
			m_menu.Items.Add("-");
			m_menu.Items.Add(new ToolStripMenuItem("Remove", null, new EventHandler(this.RemoveLayerClick)));

			return m_menu;
		}

		/// <summary>
		/// Raised by the model dialog: the layer takes the model's name, and the manager view and
		/// drawing are refreshed.
		/// </summary>
		private void UpdateObject3D(object sender, EventArgs e)
		{
			Name = ((Object3D)sender).Name;
			m_manager.RefreshData();
			ReDraw();
		}

		public void UpdateAllObject(Object3D mainobj)
		{
			try {
				foreach (object obj in Objects) {
					if (obj is Object3D) {
						Object3D o = (Object3D)obj;
						// Copies colour and transform from the given model onto every Object3D, so
						// sub objects follow the main one.
						o.useColor = mainobj.useColor;
						o.ObjectColor = mainobj.ObjectColor;
						o.Position = mainobj.Position;
						o.ScaleFactor = mainobj.ScaleFactor;
						o.Rotation = mainobj.Rotation;
					}
				}
			} catch {
				DialogService.Show("Failed to update sub objects for layer {0}", Name);
			}
		}
		
		public override void ChangePropertiesClick(object sender, EventArgs e)
		{
			// A layer whose first entry is a model gets the model dialog; any other layer gets the
			// overlay properties dialog.
			if (Objects.Count > 0 && Objects[0] is Object3D)
			{
				Object3D obj = (Object3D)Objects[0];
				// An unnamed model takes the layer name before the dialog opens.
				if (string.IsNullOrEmpty(obj.Name))
				{
					obj.Name = Name;
				}
				frmObject3D form = new Common.OpenGL.frmObject3D(obj);
				form.UpdateObject += UpdateObject3D;
				form.StartPosition = FormStartPosition.CenterParent;
				if (form.ShowDialog(Manager.Parent) == DialogResult.OK)
				{
					Name = obj.Name;
					IsLegendOn = obj.IsLegendOn;					
					UpdateAllObject(obj);
					m_manager.RefreshData();
					ReDraw();
					OnPropertiesChanged(sender, e);
				}
			}
			else
			{
				frmOverlayLayer form = new frmOverlayLayer(this);
				form.StartPosition = FormStartPosition.CenterParent;
				if (form.ShowDialog() == DialogResult.OK)
				{
					ReDraw();
					OnPropertiesChanged(sender, e);
					m_manager.RefreshData();
				}
			}
		}

		public void AddSubObject(object sender, EventArgs e)
		{
			frmTimeVariesObj form = new frmTimeVariesObj(Objects, TStart, TEnd);
			if (form.ShowDialog(Manager.Parent) == DialogResult.OK)
			{
				// Keeps only the first entry, the main model, and drops earlier sub objects before
				// loading new ones.
				if (Objects.Count > 1) Objects.RemoveRange(1, Objects.Count - 1);
				Object3D mainObj = (Object3D)Objects[0];
				List<float> timeCtr = new List<float>();
				// Index 0 of the time list is the main model's time; each loaded sub object
				// appends its own, keeping list order equal to object order for CheckTime.
				timeCtr.Add(mainObj.TimeControl);
				foreach (var item in form.subObjects)
				{
					string file = item.Item2;
					Bounds bound = new Bounds();
					if (ColladaModel.LoadColladaFile(file, Objects, mainObj.Position, bound, m_viewer, true))
					{
						// A successful load appends the new model to Objects, so it is taken from
						// the end of the list.
						Object3D newObj = (Object3D)Objects[Objects.Count - 1];
						newObj.Name = string.Format("{0}_SubObj{1}", mainObj.Name, Objects.Count - 1);
						newObj.ObjectColor = mainObj.ObjectColor;
						newObj.useColor = mainObj.useColor;
						newObj.Position = mainObj.Position;
						newObj.ScaleFactor = mainObj.ScaleFactor;
						newObj.Rotation = mainObj.Rotation;
						newObj.FilePath = file;

						newObj.useTime = true;
						newObj.TimeControl = item.Item1;
						// Sub objects start hidden, and time checks decide later when each one
						// shows.
						newObj.Visible = false;
						timeCtr.Add(item.Item1);
					}
				}
				// The list is replaced even if no file loaded, leaving just the main model's time.
				timeCtrlArray = timeCtr;
			}
		}
		
		public void ExportDataClick(object sender, EventArgs e)
		{
			try
			{	
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Filter = "Land Boundary (*.ldb)|*.ldb|Splines (*.spl)|*.spl|P2D Files (*.p2d)|*.p2d|BLN Files (*.bln)|*.bln|Point Scatter (*.xyz)|*.xyz|Data Files (*.dat)|*.dat|Text Files (*.txt)|*.txt|Shapefile (*.shp)|*.shp|Mapinfo (*.mif)|*.mif|KML files (*.kml;*.kmz)|*.kml;*.kmz|JSON files (*.json, *.jnp)|*.json;*.jnp|All Files (*.*)|*.*";
				saveFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder();
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog.FileName));
					string fileExt = Path.GetExtension(saveFileDialog.FileName).ToLower();
					string message = string.Format("Data have been exported successfully to\n{0}", saveFileDialog.FileName);

					// KML and KMZ are passed no system, since those writers produce WGS84 on their
					// own.
					if(fileExt == ".kml" || fileExt == ".kmz")
					{
						bool ok = ExportToFile(saveFileDialog.FileName, null);
						if (ok)
						{
							DialogService.Show(message);
						}
					}
					else
					{
                        Cursor.Current = Cursors.WaitCursor;
                        // The layer's own system is passed, so no conversion is built and only its
                        // projection header is written.
                        bool ok = ExportToFile(saveFileDialog.FileName, _coordSys);
                        Cursor.Current = Cursors.Default;
                        if (ok)
                        {
                            DialogService.Show(message);
                        }
					}

					// The layer's file name moves to the saved file only when that file now
					// exists.
					if (File.Exists(saveFileDialog.FileName))
					{
						m_fileName = saveFileDialog.FileName;
					}
				}
			}
			catch (Exception exception)
			{
				DialogService.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#region Read Write Functions

		/// <summary>
		/// Write to binary file
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="saveSetting"></param>
		public override void SaveData(BinaryWriter writer, bool saveSetting)
		{
			int numLine = Objects.Count;

			// The count covers polylines only, matching the loop below, which writes nothing for
			// other object types.
			writer.Write(Objects.OfType<Polyline3D>().Count());
			for (int i = 0; i < numLine; i++)
			{
				int numPoint, j;
				if (Objects[i] is Polyline3D)
				{
					Polyline3D line = (Polyline3D)Objects[i];
					// A fixed type code 5 comes before each polyline; LoadData reads it and then
					// ignores it.
					writer.Write(5);
					numPoint = line.Points.Count;
					writer.Write(numPoint);
					for (j = 0; j < numPoint; j++)
					{
						Point3D point = line.Points[j];
						writer.Write(point.X);
						writer.Write(point.Y);
						writer.Write(point.Z);
					}
				}
			}

			// Write flags and other params
			if (saveSetting)
			{
				// Settings order: file name, show flag, closed flag, ARGB colour, pen width, name;
				// LoadData reads them in this same order.
				writer.Write(string.IsNullOrEmpty(FileName) ? "" : FileName);

                writer.Write(m_show_rm);
				writer.Write(m_is_close);
				writer.Write(LineStyle.Color.ToArgb());
				writer.Write(LineStyle.Width);
				writer.Write(Name);
			}
		}

		/// <summary>
		/// Read from binary file
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="loadSetting"></param>
		public override void LoadData(BinaryReader reader, bool loadSetting)
		{
			byte[] bufferData;
			double x, y, z;
			int numLine, numPoint, i, j;

			numLine = reader.ReadInt32();
			// Objects and bounds are cleared before reading, so the loaded polylines replace the
			// current contents.
			Objects.Clear();
			this.Bounds.Reset();
			for (i = 0; i < numLine; i++)
			{
				// type
				var type = reader.ReadInt32();
				// numpoints
				numPoint = reader.ReadInt32();

				// Read Point bytes
				bufferData = reader.ReadBytes(numPoint * 3 * 8);

				Polyline3D temp = new Polyline3D();
				for (j = 0; j < numPoint; j++)
				{
					// Each point takes 24 bytes, X, Y and Z as 8-byte doubles, so point j starts
					// at j*24; a 3-point line reads 72 bytes.
					x = BitConverter.ToDouble(bufferData, j * 24 + 0);
					y = BitConverter.ToDouble(bufferData, j * 24 + 8);
					z = BitConverter.ToDouble(bufferData, j * 24 + 16);
					temp.Add(new Point3D(x, y, z));
				}
				// Goes through Add, so bounds are rebuilt and the centroid sums grow.
				Add(temp);
			}

			if (loadSetting)
			{
				// Must follow SaveData's settings order exactly, or every later field is misread.
				FileName = reader.ReadString();
                m_show_rm = reader.ReadBoolean();
				m_is_close = reader.ReadBoolean();
				LineStyle.Color = Color.FromArgb(reader.ReadInt32());
				LineStyle.Width = reader.ReadSingle();
				Name = reader.ReadString();
			}

			// Marks buffers stale so the loaded geometry is drawn fresh.
			ReDraw();
		}

		// In a project file (MongoDB) the layer is one binary field holding what SaveData writes.
		public override void WriteData(IBsonWriter writer)
		{
			using (var ms = new MemoryStream())
			{
				// Always saves with settings, so ReadData can always load with settings.
				SaveData(new BinaryWriter(ms), true);
				writer.WriteBytes("data", ms.ToArray());
			}
		}

		public override void ReadData(IBsonReader reader)
		{
			// A document with no field left reads nothing and leaves the layer as it is.
			if (reader.ReadBsonType() != MongoDB.Bson.BsonType.EndOfDocument)
				LoadData(new BinaryReader(new MemoryStream(reader.ReadBytes("data"))), true);
		}

        #endregion
		
		public override void WriteSection(string strFileName, string strSection)
		{
			EVRALIX.Common.SystemHelpers.IniFile fi = new EVRALIX.Common.SystemHelpers.IniFile(strFileName);

			fi.WriteString(strSection, "LayerType", "Vector");
			fi.WriteString(strSection, "Title", this.Name);
			fi.WriteString(strSection, "FileName", m_fileName);
			fi.WriteString(strSection, "Type", "2");
			fi.WriteString(strSection, "UTM Zone", "");
			fi.WriteString(strSection, "Units", "");
			int color = m_line.Color.ToArgb();
			// The alpha byte is masked off, so ARGB FF3366CC is written as "#3366CC".
			fi.WriteString(strSection, "Color", string.Format("#{0:X6}", color & 0x00FFFFFF));
			fi.WriteString(strSection, "Width", m_line.Width.ToString());

			fi.Flush();
			fi = null;
		}

		public override void ReadSection(string strFileName, string strSection)
		{
			EVRALIX.Common.SystemHelpers.IniFile fi = new EVRALIX.Common.SystemHelpers.IniFile(strFileName);

			this.Name = fi.ReadString(strSection, "Title", "");
			m_fileName = fi.ReadString(strSection, "FileName", "");			
			string color = fi.ReadString(strSection, "Color", "#FFFFFF");
			// A missing colour falls back to white.
			m_line.Color = System.Drawing.ColorTranslator.FromHtml(color);
			m_line.Width = (float)fi.ReadInteger(strSection, "Width", 0);

			fi = null;
		}

        public override void WriteIniFile(StreamWriter fo, string Section)
        {
			// A layer with no file on disk is first exported to a temporary P2D in the working
			// folder, named by layer ID, so the file name written to the INI points at real data.
			if (!File.Exists(m_fileName))
			{
				string fileP2D = Path.Combine(FolderSettings.GetWorkingFolder(""), string.Format("tmpVector{0}.p2d", ID));
                bool ok = ExportToFile(fileP2D, _coordSys);
				m_fileName = fileP2D;
			}

			//put vector file name to iniFile
			base.WriteIniFile(fo, Section);
			//write out additional information about vector file
			fo.WriteLine("LayerType={0}", "Vector");
			// These keys are read back by ReadIniFile under the same names.
			fo.WriteLine("Title={0}", this.Name);
			fo.WriteLine("Zone={0}", ""); //empty for now
			fo.WriteLine("Units={0}", ""); //empty for now
			IniWriter.WriteColor(fo, "Color", m_line.Color);
			fo.WriteLine("Width={0}", m_line.Width.ToString());
            fo.WriteLine("ShowRM={0}", this.m_show_rm);
            fo.WriteLine("IsClose={0}", m_is_close);
			fo.WriteLine("LegendOn={0}", m_legend);
			fo.WriteLine("Count={0}", m_count);
            fo.WriteLine("ReadyVBO={0}", m_readyVBO);
			fo.WriteLine("Object={0}", isObject);
			fo.WriteLine("LabelField={0}", lblField);
			fo.WriteLine("ZField={0}", ZField);

            // len counts polylines, giving the 1-based suffix of each Length, RM and Lbl key.
            int len = 0;    // Index need to take out invalids Polylines
            int idx = 1;
			foreach (var item in Objects)
			{
				if (item is Polyline3D)
				{
                    Polyline3D poly = item as Polyline3D;
                    if (poly != null)
                    {
                        len++;
                        // The stored length is what ReadIniFile later uses to match label groups
                        // back to polylines.
                        fo.WriteLine("Length{0:D3}={1:F6}", len, poly.Length);
                        string indx = "";
                        if (poly.RiverMiles != null && poly.RiverMiles.Count > 0 && m_show_rm)
                        {
                            // River-mile and label groups are written only while their layer flags
                            // are on.
                            indx = string.Format("RM{0:D3}", len);
                            poly.RiverMiles.WriteIniFile(fo, Section, indx);
                        }
                        if (poly.Labels != null && poly.Labels.Count > 0 && m_labeled)
                        {
                            indx = string.Format("Lbl{0:D3}", len);
                            poly.Labels.WriteIniFile(fo, Section, indx);
                        }
                    }                    
				}
				else if (item is Object3D)
				{
					Object3D obj = item as Object3D;
					if(obj != null)
					{
						// The first model's position, scale, rotation and colour are written once;
						// Load3Dobj applies them to every sub object.
						if (idx == 1)
						{
							fo.WriteLine("Position={0},{1},{2}", obj.Position.X, obj.Position.Y, obj.Position.Z);
							fo.WriteLine("Scale={0},{1},{2}", obj.ScaleFactor.X, obj.ScaleFactor.Y, obj.ScaleFactor.Z);
							fo.WriteLine("Rotation={0},{1},{2}", obj.Rotation.X, obj.Rotation.Y, obj.Rotation.Z);
							IniWriter.WriteColor(fo, "ObjectColor", obj.ObjectColor);
							fo.WriteLine("UseColor={0}", obj.useColor);
						}
						// Per-model keys use a 1-based index prefix, e.g. "1_Name", "1_File",
						// matching what Load3Dobj reads.
						fo.WriteLine("{1}_Name={0}", obj.Name, idx);
						fo.WriteLine("{1}_File={0}", obj.FilePath, idx);
						fo.WriteLine("{1}_Time={0}", obj.TimeControl, idx);
						fo.WriteLine("{1}_UseTime={0}", obj.useTime, idx);
						fo.WriteLine("{1}_Visible={0}", obj.Visible == false ? 0 : 1, idx);
						idx++;
					}
				}
			}
            // RMCount holds the polyline count, and ReadIniFile reads that many lengths.
            fo.WriteLine("RMCount={0}", len);
			fo.WriteLine("SubObjects={0}", idx-1);
        }        

        public override void WriteIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section)
        {
			// The layer type is written before the base values.
			fi.WriteInteger(Section, "Type", (int)m_type);
			base.WriteIniFile(fi, Section);
        }

		public void getFilePath(string filepath, object obj)
		{
			if (obj is Object3D)
			{
				(obj as Object3D).FilePath = filepath;
			}
		}

        public void Load3Dobj(IniFile fi, string Section, Viewer viewer, Bounds bound)
		{
			// Only runs for layers whose type is Object3D.
			if (m_type != LayerType.Object3D) return;

			string strPath = "";
			string defPos = "0,0,0";
			string defScale = "1,1,1";
			int SubObjCount = 1;
			float tempTime = 0;
			
			SubObjCount = fi.ReadInteger(Section, "SubObjects", 0);

			// One shared position is read for all sub objects; missing entries default to the
			// origin.
			Point3D Pos = fi.ReadPoint3D(Section, "Position", defPos);
			List<float> timeCtr = new List<float>();

			for (var i = 1; i <= SubObjCount; i++)
			{
				strPath = fi.ReadString(Section, string.Format("{0}_File", i), "");
				tempTime = (float)fi.ReadDouble(Section, string.Format("{0}_Time", i), 0);

				// A sub object without a file path is reported and skipped, and no time entry is
				// added for it.
				if (string.IsNullOrEmpty(strPath))
				{
					DialogService.Show("Cannot find an object file path for layer " + Name, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

				}
				else
				{
					//Load Object
					Bounds tempBnd = new Bounds();
					// The loader appends the model to Objects, so the last entry is the one just
					// loaded.
					if (ColladaModel.LoadColladaFile(strPath, Objects, Pos, tempBnd, viewer, true))
					{
						Object3D temp = (Object3D)Objects[Objects.Count - 1];
						temp.Name = fi.ReadString(Section, string.Format("{0}_Name", i), "");
						temp.TimeControl = tempTime;
						temp.useTime = fi.ReadBoolean(Section, string.Format("{0}_UseTime", i), false);
						temp.Visible = fi.ReadBoolean(Section, string.Format("{0}_Visible", i), true);

						// Scale, rotation and colour are shared keys, so every sub object gets the
						// same values.
						temp.ScaleFactor = fi.ReadVector3(Section, "Scale", defScale);
						temp.Rotation = fi.ReadVector3(Section, "Rotation", defPos);
						temp.ObjectColor = fi.ReadColor(Section, "ObjectColor", "ff000000");
						temp.useColor = fi.ReadBoolean(Section, "UseColor", false);
						temp.FilePath = strPath;
						temp.IsLegendOn = IsLegendOn;
						isObject = true;

						// Time entries are added only for models that loaded, keeping them in step
						// with the object list.
						timeCtr.Add(tempTime);
						if (temp.Visible) {
							temp.LoadVBO(viewer);							
						}
					}
				}
			}

			timeCtrlArray = timeCtr;
            // Rebuilt because isObject may now be true, which adds the time-varying menu item.
            InitContexMenu();
		}

		public override void ReadIniFile(IniFile fi, string Section)
		{
			string indx = "";

			// Reads the keys written by WriteIniFile; missing ones fall back to the defaults
			// given.
			Name = fi.ReadString(Section, "Title", "");
			m_fileName = fi.ReadString(Section, "FileName", "");
			m_line.Color = fi.ReadColor(Section, "Color", "ff000000");
			m_line.Width = (float)fi.ReadInteger(Section, "Width", 0);
            m_show_rm = fi.ReadBoolean(Section, "ShowRM", true);
            m_is_close = fi.ReadBoolean(Section, "IsClose", false);            
            m_legend = fi.ReadBoolean(Section, "LegendOn", true);
            m_count = fi.ReadInteger(Section, "Count", 0);
			m_readyVBO = fi.ReadBoolean(Section, "ReadyVBO", false);
			isObject = fi.ReadBoolean(Section, "Object", false);
			lblField = fi.ReadInteger(Section, "LabelField", 0);
			ZField = fi.ReadInteger(Section, "ZField", 0);

			//Load Projection Info
			base.ReadIniFile(fi, Section);

            //Read and store valid lengths
            int tempCount = fi.ReadInteger(Section, "RMCount", 0);
            // More than 50 stored lengths ends reading here, so no river-mile or label groups are
            // restored.
            if (tempCount > 50) return;   // 50 valid Polyline Objects
            double[] polyLength = null;
            if (tempCount > 0)
            {
                polyLength = new double[tempCount];
                for (int i = 0; i < tempCount; i++)
                {
                    polyLength[i] = fi.ReadDouble(Section, string.Format("Length{0:D3}", i + 1), 0);
                }
            }

            //Load Riverbimiles
            foreach (var item in Objects)
            {
                // Groups are matched to polylines already in Objects, so geometry must be loaded
                // before this runs.
                if (item is Polyline3D)
                {
                    Polyline3D poly = item as Polyline3D;
                    if (poly != null)
                    {
                        for (int i = 0; i < tempCount; i++)
                        {
                            // Tolerance for precision error
                            if (Math.Abs(poly.Length - polyLength[i]) < 0.000001)
                            {
                                // A polyline whose length matches stored entry i, within 1e-6,
                                // gets group RM/Lbl i+1, read only while the matching layer flag
                                // is on.
                                if (this.m_show_rm)
                                {
                                    if (poly.RiverMiles == null)
                                        poly.RiverMiles = new LabelList();
                                    indx = string.Format("RM{0:D3}", i + 1);
                                    poly.RiverMiles.ReadIniFile(fi, Section, indx);
                                }
                                if (m_labeled)
                                {
                                    if (poly.Labels == null) poly.Labels = new LabelList();
                                    indx = string.Format("Lbl{0:D3}", i + 1);
                                    poly.Labels.ReadIniFile(fi, Section, indx);
                                }                                
                            }
                        }
                    }
                }
            }            
        }

        #region Convert Coordinate System

        public override void ConvertToCoordSys(ProjNet.CoordinateSystems.CoordinateSystem coordSys)
        {            
			ICoordinateTransformation coordTrans = null;
			double X, Y;

			// Conversion happens only when a different target system is given; otherwise the
			// method returns without changes.
			if (coordSys != null && coordSys != _coordSys)
			{
				CoordinateTransformationFactory transFactory = new CoordinateTransformationFactory();
				coordTrans = transFactory.CreateFromCoordinateSystems(this._coordSys, coordSys);
			}
			if (coordTrans == null) return;

            try
			{
				foreach (object obj in m_objects)
				{
					if (obj is Polyline3D)
					{
						Polyline3D poly = obj as Polyline3D;
						for (int i = 0; i < poly.PointCount; i++)
						{
							Point3D p = poly.Points[i];
							(X, Y) = Cartography.Transform(coordTrans, p.X, p.Y);
							// Coordinates are replaced in place, Z is left alone, and _coordSys
							// itself is not changed here.
							p.X = X;
							p.Y = Y;
						}
					}
					else if (obj is Point3D)
					{
						Point3D p = (Point3D)obj;
						(X, Y) = Cartography.Transform(coordTrans, p.X, p.Y);
						p.X = X;
						p.Y = Y;
					}
				}
            } 
            catch (Exception exception)
            {
                ErrorHelpers.Instance.GenericErrorHandler(exception);
            }
        }
        #endregion
    }
}
