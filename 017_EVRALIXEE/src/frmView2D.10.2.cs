using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems;

namespace EVRALIX.EE
{
	public partial class frmView2D : EVRALIX.Common.Forms.frmBase, EVRALIX.Interfaces.IFormInputUpdater
	{
		private void OpenLayer_Click(object sender, System.EventArgs e)
		{
			try
			{
				EVRALIX.Common.ViewLayers.Layer layer;
				OpenFileDialog open = new OpenFileDialog();

				open.Title = "Open External Layer";
				open.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz"
					+
					"|Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat" +
					"|Label Files(*.lbl,*.xyz,*.dat,*.txt)|*.lbl;*.xyz;*.dat;*.txt" +
					"|ADCP Data|*.adcp;*.plt;*.txt" +
					"|Georeferenced Images|*.geo;*.jgw;*.jpgw;*.tfw;*.pgw;*.bpw;*.igw;*.j2w;*.sdw" +
					"|DEM Data|*.txt;*.asc;*.grd;*.tb2" +
					"|Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl" +
					"|Delft3D RGF Grid (*.grd)|*.grd" +
					"|Sediment Bed Cores (*.dat)|*.dat;*.txt" +
					"|3D Overlay Objects|*.dae;*.obj;*.stl;*.ply;*.3mf" +
					"|ShipTracks (*.csv,*.json,*.jnp)|*.csv;*.json;*.jnp";

				open.FilterIndex = 1;
				open.InitialDirectory = FolderSettings.ModelFolder;
				open.RestoreDirectory = true;

				if (open.ShowDialog(this) == DialogResult.OK)
				{
					// FilterIndex is 1-based and follows the order of the filter pairs above, so
					// inserting or reordering a filter entry shifts every case here and in the
					// switch below.
					var fmt = open.FilterIndex switch
					{
						1 => EVRALIX.Common.ViewLayers.LayerType.Overlay,
						2 => EVRALIX.Common.ViewLayers.LayerType.XYZ,
						3 => EVRALIX.Common.ViewLayers.LayerType.Label,
						4 => EVRALIX.Common.ViewLayers.LayerType.ADCPViewer,
						5 => EVRALIX.Common.ViewLayers.LayerType.GeoFile,
						6 => EVRALIX.Common.ViewLayers.LayerType.DEM,
						7 => EVRALIX.Common.ViewLayers.LayerType.GridPlusPointFile,
						8 => EVRALIX.Common.ViewLayers.LayerType.GridPlusOverlay,
						9 => EVRALIX.Common.ViewLayers.LayerType.EE_BedCore,
						10 => EVRALIX.Common.ViewLayers.LayerType.VectorOverlay,
						11 => EVRALIX.Common.ViewLayers.LayerType.ShipTrack,
						_ => EVRALIX.Common.ViewLayers.LayerType.Overlay
					};
					// The telemetry event records the layer type picked from the filter, not the
					// file extension, so an overlay file opened under the first filter is always
					// reported as Overlay.
					Telemetry.Capture("import_run", new Dictionary<string, object>
					{
						["format"] = TelemetryEvents.LayerFormat(fmt)
					});
					// Cursor.Current only lasts until the next message pump; the default is
					// restored after loading, but an exception skips that line and leaves the wait
					// cursor to the next mouse move.
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					switch (open.FilterIndex)
					{
						// 3D objects load with the viewer's current centroid as the placement
						// origin.
						case 10:
							m_layers.LoadVectorDAEFile(m_viewer, open.FileName, System.IO.Path.GetFileNameWithoutExtension(open.FileName), EVRALIX.Common.ViewLayers.LayerType.VectorOverlay,
								_modelCoordSys, null, m_viewer.Bounds.Centroid, false, true);
							layerControl1.Layers = m_layers;
							break;
						// Bed cores are read with the model coordinate system and start editable,
						// matching layers created by AddBedCoreLayer.
						case 9: // read sediment bed cores
							{
								var beds = EVRALIX.BedSediment.ReadSedimentBedCores(_modelCoordSys,
									open.FileName, 0);
								beds.Type = LayerType.EE_BedCore;
								beds.Name = "Sediment Bed Core";
								beds.IsSelectable = true;
								beds.IsEditable = true;
								beds.OnModifyData += new System.EventHandler<System.EventArgs>(EditSedimentBedCore);;
								beds.OnViewExtent += new System.EventHandler<System.EventArgs>(Layer_ViewExtent);
								beds.OnToggleVisibility += new System.EventHandler<System.EventArgs>(Layer_OnToggleVisibility); ;
								m_layers.AddLayer(beds, true, true);
								layerControl1.SelectedLayer = beds;
								UpdatedLayerBound(beds);
							}
							break;
						// Label and ADCP files bring their own loaders; only labels go through the
						// coordinate system prompt afterwards.
						case 3:
							var label =
								m_layers.LoadLabelFile(m_viewer, open.FileName, _modelCoordSys,
									Layer_ViewExtent, false, true);
							layerControl1.Layers = m_layers;
							UpdatedLayerBound(label);
							break;
						case 4:
							var l = m_layers.LoadDataFileADCP(m_viewer, open.FileName, System.IO.Path.GetFileNameWithoutExtension(open.FileName), _modelCoordSys, Layer_ViewExtent, false, true);
							l.PropertiesChanged += new EventHandler<EventArgs>(PropertiesChanged);
							layerControl1.Layers = m_layers;
							break;
						// Ship tracks need the model's base date and UTM zone to turn their
						// timestamps and positions into model time and coordinates.
						case 11:
							var l1 = new ShipTrackLayer(m_layers.Count + 1, m_model, open.FileName, m_model.Timing.DateBase, m_model.UTMZ);
							l1.Name = System.IO.Path.GetFileNameWithoutExtension(open.FileName);
							l1.IsVisible = true;
							l1.IsSelectable = true;
							l1.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
							l1.OnGotoShipTime += ShipTrackLayer_OnGotoShipTime;
							l1.FileName = open.FileName;
							m_layers.AddLayer(l1,true, true);
							layer = l1;
							layerControl1.Layers = m_layers;
							break;
						// Filters 1, 2, 5, 6, 7 and 8 share the generic loader, which takes the
						// layer type from fmt; it can return null, so the handler is attached only
						// when a layer came back.
						default:
							layer = m_layers.LoadLayerFromFile(m_viewer, fmt, open.FileName, _modelCoordSys,
								Layer_ViewExtent, false, true);
							if (layer != null)
								layer.PropertiesChanged +=
									new EventHandler<EventArgs>(PropertiesChanged);
							layerControl1.Layers = m_layers;
							UpdatedLayerBound(layer);
							break;
					}

					this.glControl1.Invalidate();
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					// The working folder is remembered only after a successful dialog, so
					// cancelling keeps the previous folder.
					FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(open.FileName));
				}
			}
			catch (System.Exception exp)
			{
				DialogService.Show(exp.Message, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Only one layer may be editable at a time: every other layer is cleared before the given
		/// one is switched on. An already editable layer returns early and leaves the others
		/// untouched.
		/// </summary>
		protected void EnableEditable(EVRALIX.Common.ViewLayers.Layer layer)
		{
			if (layer.IsEditable) return;

			foreach (EVRALIX.Common.ViewLayers.Layer l in m_layers)
				l.IsEditable = false;

			layer.IsEditable = true;
		}

		/// <summary>
		/// Turns on vertex markers and selects only the first polyline in the layer; a layer with
		/// no polyline gets markers but keeps the current selection.
		/// </summary>
		protected void ShowPoints4Overlay(EVRALIX.Common.ViewLayers.OverlayLayer layer)
		{
			layer.IsShowMarkers = true;

			foreach (object shape in layer.Objects)
			{
				if (shape is Polyline3D)
				{					
					m_selection.Clear(false);
					m_selection.Add(shape);

					return;
				}
			}
		}

		/// <summary>
		/// Prompts for a coordinate system only when projections are not left at the default and
		/// the layer carries no spatial reference of its own. A null layer is ignored.
		/// </summary>
		private void UpdatedLayerBound(EVRALIX.Common.ViewLayers.Layer layer)
		{
			if (!EVRALIX.Common.Mapping.Projection.ProjectionDefault)
			{
				if (layer != null && !layer.IsSpatialRef)
				{
					EVRALIX.Common.Mapping.frmProjection dlg = new frmProjection(_modelCoordSys,
						m_model.UTMZ, m_model.Grid.ISWGS84);

					Utilities.SetControlCenter(this, dlg);
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						layer.SetCoordSys(dlg.CoordSys, false);
						// A geo image layer keeps its own list of rasters, so each raster has to
						// be given the chosen system as well.
						if (layer is EVRALIX.Common.ViewLayers.GeoImageLayer)
						{
							foreach (EVRALIX.Common.ViewLayers.RasterLayer r in (layer as EVRALIX.Common.ViewLayers.GeoImageLayer).Images)
							{
								r.SetCoordSys(dlg.CoordSys);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the layer count after adding, which is the new layer's position only while the
		/// collection appends at the end.
		/// </summary>
		public int AddLayer(EVRALIX.Common.ViewLayers.Layer layer)
		{
			m_layers.AddLayer(layer, true, true);
			m_layers.RefreshData(null);
			layerControl1.Layers = m_layers;
			layerControl1.ClearSelection();
			layerControl1.SelectedLayer = layer;
			return (m_layers.Count);
			
		}

		/// <summary>
		/// Default layers are added in a fixed order; each one takes its ID from the count at the
		/// time it is created, so reordering these calls changes the IDs and stacking.
		/// </summary>
		private void AddDefaultLayers()
		{
			if (m_model != null)
			{
				ViewModelBoundaries(m_model);
				ViewCellConnections(m_model);
				ViewCellMasks(m_model);
				ViewModelGrid(m_model);
				ViewModelBathymetry(m_model);
				ViewBackgroundImage(m_model);

				// The selection needs the model only after its layers exist.
				m_selection.Model = m_model;
			}
		}

		private void ViewModelGrid(EVRALIX.EFDC.Model model)
		{
			EVRALIX.EFDC.GridLayer gLayer = new EVRALIX.EFDC.GridLayer(m_layers.Count + 1, model);
			gLayer.ViewType = EVRALIX.EFDC.GridView.Visible;
			gLayer.Parameter = model.GetParameter(EVRALIX.EFDC.Parameters.grd);
			gLayer.Group = gLayer.Parameter.Group;
			gLayer.FixedLayer = true;
			gLayer.Name = gLayer.Parameter.Name;
			gLayer.LayerOption = 0;
			gLayer.FixedTime = true;
			gLayer.TimeIdx = 0;
			gLayer.IsLegendOn = true;
			gLayer.OnModifyData += new System.EventHandler<System.EventArgs>(EditLayer_Click);
			gLayer.OnReloadAllLayerData += new System.EventHandler<System.EventArgs>(ReloadAllLayerData);
			gLayer.OnCoordSysChanged += new System.EventHandler(this.ModelCoordSysChanged);

			// The plot and refresh handlers are wired only when the parent is the main window; in
			// any other host the grid layer raises those events with nobody listening.
			frmMain mFrm = this.m_parent as EVRALIX.EE.frmMain;
			if (mFrm != null)
			{
				gLayer.OnPlotCurves += new System.EventHandler<EVRALIX.EFDC.VolumeElevationEventArgs>(mFrm.PlotGridElevationVolume_Click);
				gLayer.OnRefreshInput += new System.EventHandler(mFrm.UpdateModelInput);
			}

			gLayer.OnViewExtent += new System.EventHandler<EventArgs>(Layer_ViewExtent);
			AddLayer(gLayer);
		}

		private void ViewCellConnections(EVRALIX.EFDC.Model model, bool forced = false)
		{
			EVRALIX.EFDC.ConnectionLayer cLayer = new EVRALIX.EFDC.ConnectionLayer(m_layers.Count + 1, model);
			cLayer.Parameter = model.GetParameter(EVRALIX.EFDC.Parameters.cxx);
			cLayer.Group = cLayer.Parameter.Group;
			cLayer.FixedLayer = true;
			cLayer.Name = cLayer.Parameter.Name;
			cLayer.LayerOption = 0;
			cLayer.IsLabeled = false;
			cLayer.FixedTime = true;
			cLayer.TimeIdx = 0;
			cLayer.IsLegendOn = false;
			cLayer.IsVisible = false;
			cLayer.OnModifyData += new System.EventHandler<System.EventArgs>(EditLayer_Click);
			cLayer.OnViewExtent += new System.EventHandler<System.EventArgs>(Layer_ViewExtent);
			AddLayer(cLayer);

			if (forced)
			{
				layerControl1.SetLayerEditable(cLayer, true);
			}
		}

		private void ViewCellMasks(EVRALIX.EFDC.Model model, bool forced = false)
		{
			EVRALIX.EFDC.MaskLayer mLayer = new EVRALIX.EFDC.MaskLayer(m_layers.Count + 1, model);
			mLayer.Parameter = model.GetParameter(EVRALIX.EFDC.Parameters.mask);
			mLayer.Group = mLayer.Parameter.Group;
			mLayer.FixedLayer = true;
			mLayer.Name = mLayer.Parameter.Name;
			mLayer.LayerOption = 0;
			mLayer.IsLegendOn = false;
			mLayer.FixedTime = true;
			mLayer.TimeIdx = 0;
			mLayer.IsVisible = false;
			mLayer.OnModifyData += new System.EventHandler<System.EventArgs>(EditLayer_Click);
			mLayer.OnViewExtent += new System.EventHandler<System.EventArgs>(Layer_ViewExtent);
			AddLayer(mLayer);

			if (forced)
			{
				layerControl1.SetLayerEditable(mLayer, true);
			}
		}

		private void ViewModelBathymetry(EVRALIX.EFDC.Model model)
		{
			// The count is captured once so the constructor index and the ID set below stay equal.
			int l = m_layers.Count + 1;
			EVRALIX.EFDC.EE_Surface dem = new EVRALIX.EFDC.EE_Surface(l, model, model.GetParameter(EVRALIX.EFDC.Parameters.bel), model.Grid.BottomElevation);
			dem.FixedLayer = true;
			dem.Name = dem.Parameter.Name;
			dem.LayerOption = 0;
			// Unlike the other default layers, bathymetry is not fixed in time, yet it starts at
			// step 0.
			dem.FixedTime = false;
			dem.TimeIdx = 0;
			dem.ID = l;
			dem.Bounds.SetLimX(model.Grid.Xmin, model.Grid.Xmax);
			dem.Bounds.SetLimY(model.Grid.Ymin, model.Grid.Ymax);
			dem.IsSelectable = true;
			dem.OnModifyData += new EventHandler<EventArgs>(EditLayer_Click);
			dem.DataSaving += new EventHandler<EVRALIX.EFDCDataEventArgs>(Bathymetry_DataSave);
			dem.OnViewExtent += new System.EventHandler<System.EventArgs>(Layer_ViewExtent);

			AddLayer(dem);
		}

		private void ViewBackgroundImage(EVRALIX.EFDC.Model model, bool isOrder=true)
		{
			// Non-geographic grids have no real-world position, so no map tiles can be placed
			// under them.
			if (model.Grid.IsNonGeographic) return;

			int l = m_layers.Count + 1;
			m_background = new TileLayer(m_viewer);
			m_background.Name = "Online Background";
			m_background.ID = l;
			m_background.Bounds.SetLimX(model.Grid.Xmin, model.Grid.Xmax);
			m_background.Bounds.SetLimY(model.Grid.Ymin, model.Grid.Ymax);
			m_background.IsSelectable = false;
			m_background.IsVisible = false;
			m_background.IsLegendOn = false;
			m_background.OnModifyData += new EventHandler<EventArgs>(EditLayer_Click);
			m_background.OnViewExtent += new System.EventHandler<System.EventArgs>(Layer_ViewExtent);
			m_background.Invalidated += new EventHandler(map_Invalidated);
			m_background.OnToggleVisibility += new EventHandler<EventArgs>(BackgroundToggleVisibility);
			m_background.InitContexMenu();

			m_background.Type = LayerType.Tile;
			// isOrder is passed through so a caller can re-add the background without reordering
			// the stack.
			m_layers.AddLayer(m_background, isOrder, true);
			m_layers.RefreshData(null);
			layerControl1.Layers = m_layers;
			UpdateView(true);
		}

		/// <summary>
		/// Tiles load asynchronously; the GL view is redrawn only while the background is shown, so
		/// hidden tile downloads cost no redraws.
		/// </summary>
		private void map_Invalidated(object sender, System.EventArgs e)
		{
			if (m_background != null && m_background.IsVisible)
			{
				this.glControl1.Invalidate();
			}
		}

		private void BackgroundToggleVisibility(object sender, System.EventArgs e)
		{
			if (!(sender is TileLayer))
				return;

			if (((TileLayer)sender).IsVisible)
			{
				UpdateView();
			}

            glControl1.Invalidate();

			RefreshLegend();
			// DoEvents lets the legend and the new tile requests paint at once; it also pumps
			// other input, so reentrant handlers can run here.
			System.Windows.Forms.Application.DoEvents();
		}

		/// <summary>
		/// The changezoom argument is not read; a hidden or missing background makes this a no-op.
		/// </summary>
		public void UpdateView(bool changezoom = true)
		{
			if (m_background == null || !m_background.IsVisible)
			{
				return;
			}
			
			m_background.ViewChanged();
            glControl1.Invalidate();
		}

		/// <summary>
		/// Applies only to the bathymetry surface at time step 0. Elevation edits recompute depth
		/// from the stored water surface, and depth is floored at HOFF so an edited cell never
		/// dries below the minimum.
		/// </summary>
		private void Bathymetry_DataSave(object sender, EVRALIX.EFDCDataEventArgs e)
		{
			if (!(sender is EVRALIX.EFDC.EE_Surface))
				return;

			if (e.Data == null)
				return;
			if (e.Model == null)
				return;

			if (e.TimeIndex != 0)
				return;

			float[] data = (float[])e.Data;
			int[] selectedCells = e.SelectedCells;

			EVRALIX.EFDC.Model model = e.Model;
			EVRALIX.EFDC.Grid grid = model.Grid;
			for (int i = 0; i < grid.LC; ++i)
			{
				// A null selection means every cell of the grid is updated.
				if ((selectedCells == null) || (i == selectedCells[i]))
				{
					EVRALIX.EFDC.Cell c = grid.Cells[i];
					float rd = c.SurfaceElevation;
					// A NaN elevation is still stored, but depth keeps its old value.
					c.BELV = data[i];
					if (!float.IsNaN(data[i]))
					{
			      c.Depth = (float)(rd - c.BELV);
			      if (c.Depth <= model.HOFF)
			        c.Depth = (float)model.HOFF;
					}
				}
			}
		}

		private void ViewModelBoundaries(EVRALIX.EFDC.Model model, bool forced = false)
		{
			EVRALIX.EFDC.BoundaryLayer bLayer = new EVRALIX.EFDC.BoundaryLayer(m_layers.Count + 1, model);
			bLayer.Parameter = model.GetParameter(EVRALIX.EFDC.Parameters.bnd);
			bLayer.Group = bLayer.Parameter.Group;
			bLayer.FixedLayer = true;
			bLayer.Name = bLayer.Parameter.Name;
			bLayer.LayerOption = 0;
			bLayer.FixedTime = true;
			bLayer.TimeIdx = 0;
			bLayer.IsLegendOn = false;
			bLayer.IsVisible = false;
			bLayer.OnModifyData += new System.EventHandler<System.EventArgs>(EditLayer_Click);
			bLayer.OnViewExtent += new System.EventHandler<System.EventArgs>(Layer_ViewExtent);
			AddLayer(bLayer);
			// Clearing the selection here keeps the boundary layer from staying selected after
			// AddLayer selects it.
			layerControl1.ClearSelection();
			if (forced)
			{
				layerControl1.SetLayerEditable(bLayer, true);
			}
		}

		/// <summary>
		/// The user-created layers below start with the model grid extent as bounds, so a zoom to
		/// extent works before any data is added. They also assume a model is loaded.
		/// </summary>
		private void AddScatterLayer()
		{
			int i = m_layers.Count + 1;
			EVRALIX.Common.ViewLayers.ScatterLayer s = new EVRALIX.Common.ViewLayers.ScatterLayer(m_viewer,
				i);
			s.SetCoordSys(_modelCoordSys, false);
			s.Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
			s.Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);			
			s.Name = string.Format("XYZ Layer {0}", i);
			s.Type = EVRALIX.Common.ViewLayers.LayerType.Scatter;
			s.OnViewExtent += new System.EventHandler<EventArgs>(Layer_ViewExtent);
			AddLayer(s);
			layerControl1.ClearSelection();
			// The new scatter layer is made the editable layer so points can be entered right
			// away.
			layerControl1.SetLayerEditable(s, true);
		}

		private void AddLabelLayer()
		{
			int i = m_layers.Count + 1;
			EVRALIX.Common.ViewLayers.LabelLayer s =
				new EVRALIX.Common.ViewLayers.LabelLayer(i);
			s.SetCoordSys(_modelCoordSys, false);
			s.Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
			s.Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
			s.Name = string.Format("Label Layer {0}", i);
			s.Type = EVRALIX.Common.ViewLayers.LayerType.Label;
			s.OnViewExtent += new System.EventHandler<EventArgs>(Layer_ViewExtent);
			AddLayer(s);
			layerControl1.SetLayerEditable(s, true);
		}

		private void AddPhotoLayer()
		{
			int i = m_layers.Count + 1;
			EVRALIX.Common.ViewLayers.PhotoLayer s = new EVRALIX.Common.ViewLayers.PhotoLayer();
			s.Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
			s.Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
			s.Name = string.Format("Photo Layer {0}", i);
			s.Type = EVRALIX.Common.ViewLayers.LayerType.Photo;
			s.OnViewExtent += new System.EventHandler<System.EventArgs>(Layer_ViewExtent);
			AddLayer(s);
			layerControl1.SetLayerEditable(s, true);
		}

		private void AddBedCoreLayer()
		{
			int i = m_layers.Count + 1;
			EVRALIX.EFDC.EE_BedCoreViewLayer bc = new EVRALIX.EFDC.EE_BedCoreViewLayer(m_viewer, i);
			bc.SetCoordSys(_modelCoordSys, false);
			bc.Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
			bc.Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
			bc.Type = EVRALIX.Common.ViewLayers.LayerType.EE_BedCore;
			bc.Name = "Sediment Bed Core";
			bc.IsSelectable = true;
			bc.IsEditable = true;
			bc.OnModifyData += new System.EventHandler<System.EventArgs>(EditSedimentBedCore);
			bc.OnViewExtent += new System.EventHandler<System.EventArgs>(Layer_ViewExtent);
			// Added straight to the collection, without the refresh and layer-control update that
			// AddLayer does.
			m_layers.AddLayer(bc, true, true);


			layerControl1.SelectedLayer = bc;
            glControl1.Invalidate();
        }

		private void AddVectorLayer()
		{
			int i = m_layers.Count + 1;
			EVRALIX.Common.ViewLayers.OverlayLayer s = new OverlayLayer(m_viewer);
			s.Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
			s.Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);

			s.Name = string.Format("Vector Layer {0}", i);
			// A vector layer is typed as Scatter here, not as an overlay type.
			s.Type = EVRALIX.Common.ViewLayers.LayerType.Scatter;
			s.SetCoordSys(_modelCoordSys, false);
			s.OnViewExtent += new System.EventHandler<EventArgs>(Layer_ViewExtent);
			s.PropertiesChanged += new EventHandler<EventArgs>(PropertiesChanged);
			AddLayer(s);
			layerControl1.SetLayerEditable(s, true);
		}
	}
}
