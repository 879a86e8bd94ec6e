/*
 * Manages the 2D view's layer stack. It imports external files the user picks, as overlay,
 * scatter, label, ADCP, image, DEM, grid, bed core, 3D object or ship-track layers, and builds the
 * standard model layers. New layers go into m_layers. The layer panel is refreshed by reassigning
 * layerControl1.Layers, and the GL control is invalidated to redraw. Default model layers are
 * numbered m_layers.Count + 1 when created, so the order in AddDefaultLayers fixes their numbers.
 */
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
using EVRALIX.EFDC.ViewLayers;

namespace EVRALIX.EE
{
	public partial class frmView2D : EVRALIX.Common.frmBase, EVRALIX.Interfaces.IFormInputUpdater
	{
		/// <summary>
		/// Shows a file dialog and sends the chosen file to a loader picked by the dialog's filter
		/// index. Any exception thrown while choosing or loading ends the import and is reported in
		/// an error message box.
		/// </summary>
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

				// Filter indexes are 1-based, so index 1 selects the combined overlay filter,
				// which is also the fallback type below.
				open.FilterIndex = 1;
				open.InitialDirectory = FolderSettings.ModelFolder;
				open.RestoreDirectory = true;

				if (open.ShowDialog(this) == DialogResult.OK)
				{
					// The filter the user had active becomes a LayerType, used for telemetry and
					// by the default loader branch. For example, picking "DEM Data" gives
					// FilterIndex 6, which maps to LayerType.DEM and is passed to
					// LoadLayerFromFile. Any index not listed falls back to Overlay.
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
					// Telemetry is sent before loading, so an import that later throws is still
					// recorded.
					Telemetry.Capture("import_run", new Dictionary<string, object>
					{
						["format"] = TelemetryEvents.LayerFormat(fmt)
					});
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					switch (open.FilterIndex)
					{
						// 3D objects are loaded as a vector overlay placed at the centroid of the
						// viewer's current bounds.
						case 10:
							m_layers.LoadVectorDAEFile(m_viewer, open.FileName, System.IO.Path.GetFileNameWithoutExtension(open.FileName), EVRALIX.Common.ViewLayers.LayerType.VectorOverlay,
								_modelCoordSys, null, m_viewer.Bounds.Centroid, false, true);
							layerControl1.Layers = m_layers;
							break;
						// The bed-core layer is built directly rather than through m_layers. Its
						// edit, extent and visibility handlers are wired before it is added, then
						// it is selected and its bounds are applied.
						case 9: // read sediment bed cores
							{
								var beds = EVRALIX.BedSediment.ReadSedimentBedCores(_modelCoordSys,
									open.FileName, 0);
								beds.Type = LayerType.EE_BedCore;
								beds.Name = "Sediment Bed Core";
								beds.IsSelectable = true;
								beds.IsEditable = true;
								beds.OnModifyData += new System.EventHandler(EditSedimentBedCore);;
								beds.OnViewExtent += new System.EventHandler<System.EventArgs>(Layer_ViewExtent);
								beds.OnToggleVisibility += new System.EventHandler(Layer_OnToggleVisibility); ;
								m_layers.AddLayer(beds, true, true);
								layerControl1.SelectedLayer = beds;
								UpdatedLayerBound(beds);
							}
							break;
						case 3:
							var label =
								m_layers.LoadLabelFile(m_viewer, open.FileName, _modelCoordSys,
									Layer_ViewExtent, false, true);
							layerControl1.Layers = m_layers;
							UpdatedLayerBound(label);
							break;
						// ADCP layers get a PropertiesChanged handler, but unlike other types they
						// do not update the layer bounds here.
						case 4:
							var l = m_layers.LoadDataFileADCP(m_viewer, open.FileName, System.IO.Path.GetFileNameWithoutExtension(open.FileName), _modelCoordSys, Layer_ViewExtent, false, true);
							l.PropertiesChanged += new EventHandler(PropertiesChanged);
							layerControl1.Layers = m_layers;
							break;
						case 11:
							// A ship-track layer takes the next layer number and the model's base
							// date. OnGotoShipTime lets the track drive the view's time.
							var l1 = new ShipTrackLayer(m_layers.Count + 1, m_model, open.FileName, m_model.Timing.DateBase);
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
						// This branch covers filter indexes 1, 2, 5, 6, 7 and 8 through the
						// generic loader with the mapped fmt. The PropertiesChanged hookup runs
						// only when the loader returns a layer.
						default:
							layer = m_layers.LoadLayerFromFile(m_viewer, fmt, open.FileName, _modelCoordSys,
								Layer_ViewExtent, false, true);
							if (layer != null)
								layer.PropertiesChanged +=
									new EventHandler(PropertiesChanged);
							layerControl1.Layers = m_layers;
							UpdatedLayerBound(layer);
							break;
					}

					this.glControl1.Invalidate();
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					// The chosen file's folder becomes the working folder for later dialogs.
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
		/// Keeps at most one layer editable. If the target is already editable, it returns early
		/// and leaves the other layers untouched. Otherwise it clears the flag on every layer in
		/// m_layers before setting it on the target.
		/// </summary>
		protected void EnableEditable(EVRALIX.Common.ViewLayers.Layer layer)
		{
			if (layer.IsEditable) return;

			foreach (EVRALIX.Common.ViewLayers.Layer l in m_layers)
				l.IsEditable = false;

			layer.IsEditable = true;
		}

		/// <summary>
		/// Turns on markers for the overlay, then selects its first Polyline3D on its own. If the
		/// overlay holds no polyline, the existing selection is left as it was.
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
		/// Adds the layer and refreshes data for all layers. It clears the panel selection so the
		/// new layer ends up as the only selected one, and returns m_layers.Count after the add.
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
		/// Does nothing without a model. Because each View* method numbers its layer as
		/// m_layers.Count + 1, boundaries come first, connections second, and so on. The selection
		/// is tied to the model after all layers exist.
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

				m_selection.Model = m_model;
			}
		}

		/// <summary>
		/// The grid layer is shown in top view at time index 0 with its legend on. Its name and
		/// group come from the model's Grid parameter.
		/// </summary>
		private void ViewModelGrid(EVRALIX.EFDC.Model model)
		{
			EVRALIX.EFDC.GridLayer gLayer = new EVRALIX.EFDC.GridLayer(m_layers.Count + 1, model, false);
			gLayer.ViewType = EVRALIX.EFDC.GridView.Top;
			gLayer.Parameter = model.GetParameter(EVRALIX.Common.Enums.Parameters.Grid);
			gLayer.Group = gLayer.Parameter.Group;
			gLayer.FixedLayer = true;
			gLayer.Name = gLayer.Parameter.Name;
			gLayer.LayerOption = 0;
			gLayer.FixedTime = true;
			gLayer.TimeIdx = 0;
			gLayer.IsLegendOn = true;
			gLayer.OnModifyData += new System.EventHandler(EditLayer_Click);
			gLayer.OnReloadAllLayerData += new System.EventHandler<System.EventArgs>(ReloadAllLayerData);

			// The as-cast gives null when the parent is not the main form. In that case the
			// volume-elevation plotting and input-refresh handlers are simply not wired.
			frmMain mFrm = this.m_parent as EVRALIX.EE.frmMain;
			if (mFrm != null)
			{
				gLayer.OnPlotCurves += new System.EventHandler<EVRALIX.EFDC.VolumeElevationEventArgs>(mFrm.PlotGridElevationVolume_Click);
				gLayer.OnRefreshInput += new System.EventHandler(mFrm.UpdateModelInput);
			}

			gLayer.OnViewExtent += new System.EventHandler<EventArgs>(Layer_ViewExtent);
			AddLayer(gLayer);
		}

		/// <summary>
		/// The connection layer starts hidden with no labels or legend. Passing forced makes it
		/// editable through the layer panel right after it is added.
		/// </summary>
		private void ViewCellConnections(EVRALIX.EFDC.Model model, bool forced = false)
		{
			EVRALIX.EFDC.ConnectionLayer cLayer = new EVRALIX.EFDC.ConnectionLayer(m_layers.Count + 1, model);
			cLayer.Parameter = model.GetParameter(EVRALIX.Common.Enums.Parameters.GridConnection);
			cLayer.Group = cLayer.Parameter.Group;
			cLayer.FixedLayer = true;
			cLayer.Name = cLayer.Parameter.Name;
			cLayer.LayerOption = 0;
			cLayer.IsLabeled = false;
			cLayer.FixedTime = true;
			cLayer.TimeIdx = 0;
			cLayer.IsLegendOn = false;
			cLayer.IsVisible = false;
			cLayer.OnModifyData += new System.EventHandler(EditLayer_Click);
			cLayer.OnViewExtent += new System.EventHandler<System.EventArgs>(Layer_ViewExtent);
			AddLayer(cLayer);

			if (forced)
			{
				layerControl1.SetLayerEditable(cLayer, true);
			}
		}

		/// <summary>
		/// Same pattern as the connection layer: hidden at first, editable only when forced.
		/// </summary>
		private void ViewCellMasks(EVRALIX.EFDC.Model model, bool forced = false)
		{
			EVRALIX.EFDC.MaskLayer mLayer = new EVRALIX.EFDC.MaskLayer(m_layers.Count + 1, model);
			mLayer.Parameter = model.GetParameter(EVRALIX.Common.Enums.Parameters.GridMask);
			mLayer.Group = mLayer.Parameter.Group;
			mLayer.FixedLayer = true;
			mLayer.Name = mLayer.Parameter.Name;
			mLayer.LayerOption = 0;
			mLayer.IsLegendOn = false;
			mLayer.FixedTime = true;
			mLayer.TimeIdx = 0;
			mLayer.IsVisible = false;
			mLayer.OnModifyData += new System.EventHandler(EditLayer_Click);
			mLayer.OnViewExtent += new System.EventHandler<System.EventArgs>(Layer_ViewExtent);
			AddLayer(mLayer);

			if (forced)
			{
				layerControl1.SetLayerEditable(mLayer, true);
			}
		}

		/// <summary>
		/// Redraws the GL view on map invalidation only while a visible background exists, so
		/// changes in a hidden background cause no repaint.
		/// </summary>
		private void map_Invalidated(object sender, System.EventArgs e)
		{
			if (m_background != null && m_background.IsVisible)
			{
				this.glControl1.Invalidate();
			}
		}

		/// <summary>
		/// Only TileLayer senders are handled. UpdateView runs only when the layer has just become
		/// visible. A redraw and legend refresh follow in both cases.
		/// </summary>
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
			// Pumps pending window messages so the invalidated view and legend repaint before the
			// handler returns.
			System.Windows.Forms.Application.DoEvents();
		}

		private void ViewModelBoundaries(EVRALIX.EFDC.Model model, bool forced = false)
		{
			EVRALIX.EFDC.BoundaryLayer bLayer = new EVRALIX.EFDC.BoundaryLayer(m_layers.Count + 1, model);
			bLayer.Parameter = model.GetParameter(EVRALIX.Common.Enums.Parameters.Boundaries);
			bLayer.Group = bLayer.Parameter.Group;
			bLayer.FixedLayer = true;
			bLayer.Name = bLayer.Parameter.Name;
			bLayer.LayerOption = 0;
			bLayer.FixedTime = true;
			bLayer.TimeIdx = 0;
			bLayer.IsLegendOn = false;
			bLayer.IsVisible = false;
			bLayer.OnModifyData += new System.EventHandler(EditLayer_Click);
			bLayer.OnViewExtent += new System.EventHandler<System.EventArgs>(Layer_ViewExtent);
			AddLayer(bLayer);
			// AddLayer leaves the new layer selected, so the selection is cleared again here and
			// the hidden boundaries layer does not stay selected.
			layerControl1.ClearSelection();
			if (forced)
			{
				layerControl1.SetLayerEditable(bLayer, true);
			}
		}

	}
}
