using System;
using System.Data;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Geometry;
using System.Drawing;
using System.Drawing.Imaging;
using Utilities;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.ViewLayers;
using EVRALIX.Common.SystemHelpers;
namespace EVRALIX.EE
{
	public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
	{
        #region Properties

        /// <summary>
        /// Reciprocal of the model-space length that m_viewer reports for one viewer unit. If
        /// Distance gives 0.5, this returns 2. A non-positive distance yields double.MaxValue.
        /// </summary>
        private double ModelEps
		{
			get
			{
				double denom = m_viewer.Distance(1, _fromViewer);

				if (denom > 0)
				{
					return 1.0 / denom;
				}
				else
				{
					return double.MaxValue;
                }
			}
		}

		/// <summary>
		/// Returns the first vertex within the pick tolerance on a visible, editable overlay
		/// polyline. m_poly keeps the last polyline hit even when none of its vertices is close
		/// enough.
		/// </summary>
		private Point3D FindPointAt(Point3D pt)
		{
			Point3D pointAt = null;
			bool hasPoints = false;
			foreach (var layer in m_layers.Layers)
			{
				if (layer is OverlayLayer) // it doesn't have to be selectable
				{
					OverlayLayer lyr = layer as OverlayLayer;
					if (IsPolylineEditTarget(lyr))
					{
						hasPoints = true;
						var lineAt = ((OverlayLayer)layer).GetLineAt(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));

						if (lineAt is Polyline3D)
						{
							m_poly = lineAt as Polyline3D;
							m_poly.Type = lyr.IsSmooth ? PolylineType.XML: PolylineType.Polyline;
							m_poly.IsEditable = true;
							pointAt = m_poly.GetPointAt(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));
							if (pointAt != null)
								break;
						}
					}
				}
			}
			// With no visible editable overlay layer at all, the previously held polyline stops
			// being editable.
			if (!hasPoints && m_poly != null)
				m_poly.IsEditable = hasPoints;
			return pointAt;
		}

		private static bool IsPolylineEditTarget(OverlayLayer layer)
		{
			return layer.IsEditable && layer.IsVisible;
		}
        #endregion

        #region Event Handlers
        public void IncreaseLegendFonts()
		{
			Font f = this.m_legend.TextFont;
			// Fonts are rebuilt in points whatever unit the old font used.
			this.m_legend.TextFont = new Font(f.Name, f.Size + 1, f.Style, GraphicsUnit.Point);

			f = this.m_legend.HeaderFont;
			this.m_legend.HeaderFont = new Font(f.Name, f.Size + 1, f.Style, GraphicsUnit.Point);

			f = this.m_legend.TimeFont;
			this.m_legend.TimeFont = new Font(f.Name, f.Size + 1, f.Style, GraphicsUnit.Point);

            Decorations.MarkLegendDirty();

            IncreaseScaleBarFont();
			foreach (Layer layer in m_layers)
			{
				if (layer.ColorBar != null)
					layer.ColorBar.IncreaseFont();
			}
		}

		public void DecreaseLegendFonts()
		{
			Font f = this.m_legend.TextFont;

			// Each font is checked before it shrinks. The first font below 1 point ends the call,
			// leaving the later fonts, legend refresh, scale bar and color bars unchanged. A size
			// of 1.5 becomes 0.5, and the next call stops here.
			if (f.Size < 1.0) return;

			this.m_legend.TextFont = new Font(f.Name, f.Size - 1, f.Style, GraphicsUnit.Point);

			f = this.m_legend.HeaderFont;

			if (f.Size < 1.0) return;

			this.m_legend.HeaderFont = new Font(f.Name, f.Size - 1, f.Style, GraphicsUnit.Point);

			f = this.m_legend.TimeFont;

			if (f.Size < 1.0) return;

			this.m_legend.TimeFont = new Font(f.Name, f.Size - 1, f.Style, GraphicsUnit.Point);

            Decorations.MarkLegendDirty();

            DecreaseScaleBarFont();
			foreach (Layer layer in m_layers)
			{
				if (layer.ColorBar != null)
					layer.ColorBar.DecreaseFont();
			}
		}

		public void ToggleJulianDates(bool isJulian)
		{
			timeControl1.TimeArray.IsJulian = isJulian;
            Decorations.MarkLegendDirty();
            timeControl1.UpdateTimeArray(timeControl1.TimeArray);
			// The time array is refreshed before the handler runs, so time options are rebuilt
			// with the new Julian setting. Sender and args are passed as null.
			ChangeTimeOptions(null, null);
			timeControl1.Invalidate();
		}
		private void ShowHabitatOptions()
		{
			EFDC_Layer selectedLayer = (EFDC_Layer)layerControl1.SelectedLayer;
			if (selectedLayer == null)
			{
				DialogService.Show("Please select a surface layer first.", "Habitat", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else if (selectedLayer is HabitatLayer)
			{
				// Data is reloaded and redrawn only when the options dialog returns true.
				if ((selectedLayer as HabitatLayer).ShowOptions())
				{
					(selectedLayer as HabitatLayer).GetData();
					(selectedLayer as HabitatLayer).ReDraw();
					glControl1.Invalidate();
				}
			}
			else if (selectedLayer is EE_Surface)
			{
				HabitatLayer newHabitat = new HabitatLayer(selectedLayer.ID, selectedLayer);
				if (newHabitat.ShowOptions())
				{
					newHabitat.GetData();
					newHabitat.IsSelectable = true;
					newHabitat.IsVisible = true;
					newHabitat.IsUserChanged = true;
					// Handlers are attached before the layer is added to m_layers.
					newHabitat.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
					newHabitat.OnToggleVisibility += new EventHandler<EventArgs>(Layer_OnToggleVisibility);
					m_layers.AddLayer(newHabitat, true, true);
					layerControl1.SelectedLayer = null;
					layerControl1.SelectedLayer = newHabitat;
					glControl1.Invalidate();
				}
			}
		}
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Returning false leaves keys to the copy-cell box and the time control while either
			// of them has input.
			if (txtCopyCell.Focused) return false;
			int w = m_viewer.Viewport.Width;
			int h = m_viewer.Viewport.Height;
			Point p;
			Point3D ptL, ptR;
			if (timeControl1.IsKeyActive) return false;
			switch (keyData)
			{
				//zoom.
				case (Keys.Up | Keys.Control):
					// Zoom passes ChangeZoom the world offset between the viewport corner and a
					// point 20% of the viewport away. In an 800x600 view, Ctrl+Up compares screen
					// points (800,600) and (800,480).
					p = new Point(w, h);
					ptL = m_viewer.ScreenToWorld(p, _fromViewer);

					p = new Point(w, (int)(h + m_viewer.Viewport.Height * -0.2));
					ptR = m_viewer.ScreenToWorld(p, _fromViewer);
					ChangeZoom(ptR.X - ptL.X, ptR.Y - ptL.Y);
					return true;
				case (Keys.Down | Keys.Control):
					p = new Point(w, h);
					ptL = m_viewer.ScreenToWorld(p, _fromViewer);

					p = new Point(w, (int)(h + m_viewer.Viewport.Height * .2));
					ptR = m_viewer.ScreenToWorld(p, _fromViewer);
					ChangeZoom(ptR.X - ptL.X, ptR.Y - ptL.Y);
					return true;
				case (Keys.Left | Keys.Control):
					p = new Point(w, h);
					ptL = m_viewer.ScreenToWorld(p, _fromViewer);

					p = new Point((int)(w + m_viewer.Viewport.Width * -.2), h);
					ptR = m_viewer.ScreenToWorld(p, _fromViewer);
					ChangeZoom(ptR.X - ptL.X, ptR.Y - ptL.Y);
					return true;
				case (Keys.Right | Keys.Control):
					p = new Point(w, h);
					ptL = m_viewer.ScreenToWorld(p, _fromViewer);

					p = new Point((int)(w + m_viewer.Viewport.Width * .2), h);
					ptR = m_viewer.ScreenToWorld(p, _fromViewer);
					ChangeZoom(ptR.X - ptL.X, ptR.Y - ptL.Y);
					return true;

				//move
				case (Keys.Up):
					MoveCell(0, +1);
					return true;
				case (Keys.Down):
					MoveCell(0, -1);
					return true;
				case (Keys.Left):
					MoveCell(-1, 0);
					return true;
				case (Keys.Right):
					MoveCell(+1, 0);
					return true;
				// These use break, not return true, so the key also reaches base.ProcessCmdKey.
				case (Keys.Left | Keys.Alt):
					MoveCell(-999, 0);
					break;
				case (Keys.Right | Keys.Alt):
					MoveCell(999, 0);
					break;
				case (Keys.Delete | Keys.Alt):
					if (layerControl1.SelectedLayer is ShipTrackLayer && m_selection.IsSelectionObject(0))
					{
						ShipTrackLayer lyrShip = (ShipTrackLayer)layerControl1.SelectedLayer;
						if (lyrShip.IsEditable)
						{
							DeleteShip(lyrShip, (SelectedObject)m_selection[0]);
						}
					}
					return true;
				case (Keys.B | Keys.Shift):
					if (layerControl1.SelectedLayer is ShipTrackLayer && m_selection.IsSelectionObject(0))
					{
						ShipTrackLayer lyrShip = (ShipTrackLayer)layerControl1.SelectedLayer;
						if (lyrShip.IsEditable)
						{
							BreakShipTrack(lyrShip, (SelectedObject)m_selection[0]);
						}
					}
					return true;
				case (Keys.Delete | Keys.Shift):
					if (layerControl1.SelectedLayer is ShipTrackLayer && m_selection.IsSelectionObject(0))
					{
						ShipTrackLayer lyrShip = (ShipTrackLayer)layerControl1.SelectedLayer;
						if (lyrShip.IsEditable)
						{
							DeleteShipTrack(lyrShip, (SelectedObject)m_selection[0]);
						}
					}
					return true;
				// Plain Delete removes a ship track point when a ship track is selected. Otherwise
				// it removes the polyline at m_polyindex. The key is consumed either way.
				case (Keys.Delete):
					if (layerControl1.SelectedLayer is ShipTrackLayer && m_selection.IsSelectionObject(0))
					{
						ShipTrackLayer lyrShip = (ShipTrackLayer)layerControl1.SelectedLayer;
						if (lyrShip.IsEditable)
						{
							DeleteTrackPoint(lyrShip, (SelectedObject)m_selection[0]);
						}
					}
					else if (m_polyindex > -1)
					{
						m_lstPoly.RemoveAt(m_polyindex);
						glControl1.Invalidate();
					}
					return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void UpdateModelCoordSys()
		{
			if (m_model == null)
				return;
			var ctFactory = new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory();
			var wgs84 = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;
			EVRALIX.Data.InputDataModels.CoordinateSystem coordSys = m_model.JsonInputData.CoordinateSystems.Horizontal;
            m_bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
            m_bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);

            _isGeographic = coordSys.Option == CoordSysOpt.LON_LAT;
            // Every transform is cleared before the switch, so none from a previous coordinate
            // option survives a change of option.
            _modelCoordSys = null;
			_viewCoordSys = null;
			_toUtm = null;
			_fromUtm = null;
			_toViewer = null;
			_fromViewer = null;

			switch (coordSys.Option)
			{
				case CoordSysOpt.UTM:
					if (coordSys.UtmZone != 0)
					{
						// The sign of UtmZone picks the hemisphere (positive is north) and its
						// magnitude the zone number. A zone of 0 leaves the model without a
						// coordinate system.
						_modelCoordSys = ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(coordSys.UtmZone), coordSys.UtmZone > 0);
						_viewCoordSys = _modelCoordSys;
						_fromUtm = ctFactory.CreateFromCoordinateSystems(_modelCoordSys, wgs84);
					}
					break;
				case CoordSysOpt.LON_LAT:
					_modelCoordSys = wgs84;
					_viewCoordSys = _modelCoordSys;
					// The UTM transform for lon/lat models uses the grid's zone, not the zone
					// stored in the input data.
					int zone = m_model.Grid.UtmZone;
					var utm = ProjNet.CoordinateSystems.ProjectedCoordinateSystem.WGS84_UTM(zone, zone > 0);
					_toUtm = ctFactory.CreateFromCoordinateSystems(_modelCoordSys, utm);
					break;
				case CoordSysOpt.CPP:
					_modelCoordSys = m_model.Grid.CoordSys;
					_viewCoordSys = _modelCoordSys;
					if (_modelCoordSys != null)
					{
						_fromUtm = ctFactory.CreateFromCoordinateSystems(_modelCoordSys, wgs84);
					}
					break;
				case CoordSysOpt.NONE:
					// Zeroing the zone makes ShowPointerCoordinates fall through to plain X/Y
					// output.
					coordSys.UtmZone = 0;
					if (IsGridBoundsGeographic())
					{
						_modelCoordSys = wgs84;
					}
					break;
			}

			// Viewer transforms are only built when both the model and viewer coordinate systems
			// are known. Otherwise they stay null.
			if (_modelCoordSys == null || m_viewer == null || m_viewer.CoordSys == null)
				return;

            _toViewer = ctFactory.CreateFromCoordinateSystems(_modelCoordSys, m_viewer.CoordSys);
			_fromViewer = ctFactory.CreateFromCoordinateSystems(m_viewer.CoordSys, _modelCoordSys);
		}

		private bool IsGridBoundsGeographic()
		{
			return m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.LON_LAT
				&& m_model.Grid.Xmin >= -180.0 && m_model.Grid.Xmax <= 180.0
				&& m_model.Grid.Ymin >= -90.0 && m_model.Grid.Ymax <= 90.0;
		}

		/// <summary>
		/// A NaN pointer position clears the status text. UTM values are shown to 3 decimals, so
		/// 500000.12345 reads 500000.123. Lon/lat values are shown to 6 decimals.
		/// </summary>
		private void ShowPointerCoordinates(Point3D pt)
		{
			double x, y, lon, lat;
			string text = "";
			string szFormatUtm = "UTM Zone {0}: {1:F3}, {2:F3}";
			string szFormatLonLat = "Lon./Lat.: {0:F6}, {1:F6}";
			if (!double.IsNaN(pt.X) && !double.IsNaN(pt.Y))
			{
				if (m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.LON_LAT)
				{
					lon = pt.X;
					lat = pt.Y;
					if (_toUtm != null)
					{
                        (x, y) = Cartography.Transform(_toUtm, lon, lat);
						// The zone shown comes from the pointer position itself, while _toUtm was
						// built for the grid's zone.
						int zone = Cartography.GetZone(lon, lat);
						text = string.Format(szFormatUtm, zone, x, y);
					}
					text = text + "; " + string.Format(szFormatLonLat, lon, lat);
				}
				else if (m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone != 0)
				{
					x = pt.X;
					y = pt.Y;
					text = string.Format(szFormatUtm, m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, x, y);
					if (_fromUtm != null)
					{
						(lon, lat) = _fromUtm.MathTransform.Transform(x, y);
						text = text + "; " + string.Format(szFormatLonLat, lon, lat);
					}
				}
				else
				{
					x = pt.X;
					y = pt.Y;
					text = string.Format("X/Y: {0:F2} {1:F2}", x, y);
				}
			}
			tsslCoords.Text = text;
		}
		private void ExportBitmap()
		{
			CaptureWindows cw = new CaptureWindows(this, m_model, timeControl1, glControl1);
			cw.ExportBitmap("2DH_");
		}

		public void AutoExport(string exportfile)
		{
			Bitmap bmp = GetBitmap();
			// The image format is chosen from exportfile.
			var format = ImageLib.GetImageFormat(exportfile);
			bmp.Save(exportfile, format);
		}

		public void ChangeFormStyle(bool show)
		{
			// Passing false hides the border, time control and status bar.
			FormBorderStyle = show ? FormBorderStyle.Sizable : FormBorderStyle.None;
			timeControl1.Visible = show;
			statusStrip1.Visible = show;
		}
		private void SelectAllTracks()
		{
			// Acts only on a single selected ship. It reloads the ship by index, selects its first
			// track and turns on all-tracks display.
			if (this.m_selection.Count == 1 && this.m_selection.Objects[0] is SelectedObject)
			{
				SelectedObject v = (SelectedObject)this.m_selection.Objects[0];
				if (v.Type == ObjectType.SHIP)
				{
					ShipInfo ship = (ShipInfo)v.Objects[0];
					int shipIndex = v.Indices[0];
					if (shipIndex >= 0)
					{
						ship = m_model.PropWash.Ships[shipIndex];
						EVRALIX.Data.InputDataModels.Propwash.ShipTrack track = ship.Tracks[0];
						v.Objects[0] = ship;
						v.Indices[0] = shipIndex;
						v.Indices[1] = 0;
						v.Objects[1] = track;
						ship.ShipInfoData.ShowAllTracks = true;
						this.glControl1.Invalidate();
						GetCellInfo(true);
					}
				}
			}
		}
		/// <summary>
		/// Moves a grid cell selection through Grid.MoveCell. When the selection is a single ship
		/// object instead, Up/Down step through its tracks and Left/Right through points on the
		/// current track.
		/// </summary>
		public void MoveCell(int dirI, int dirJ)
		{
			EFDC.Cell c = m_selection.AsGridCell();
			if (c != null)
			{
				c = c.Grid.MoveCell(c, dirI, dirJ);
				m_selection.Clear();
				m_selection.Add(c);
				c.Grid.ClearSelection();
				c.IsSelected = true;
				this.glControl1.Invalidate();
				GetCellInfo(true);
			}
			else if (this.m_selection.Count == 1 && this.m_selection.Objects[0] is SelectedObject)
			{
				SelectedObject v = (SelectedObject)this.m_selection.Objects[0];
				if (v.Type == ObjectType.SHIP)
				{
					ShipInfo shipinfo = (ShipInfo)v.Objects[0];
					// Leaving all-tracks display here means only the newly selected track is shown
					// unless SelectAllTracks turns it back on.
					shipinfo.ShipInfoData.ShowAllTracks = false;
					int shipIndex = v.Indices[0];
					EVRALIX.Data.InputDataModels.Propwash.ShipTrack tracks = null;
					int pindex = 0;
					int tmpIndex = 0;
					// A dirJ of ±999 steps to the previous or next ship and stays put at either
					// end. A dirJ of ±9999 jumps to the first or last ship. Any other dirJ steps
					// through tracks.
					if (dirJ == 999 || dirJ == -999)
					{
						if (dirJ == -999)
						{
							if (shipIndex > 0)
							{
								shipIndex--;
								pindex = 0;
								tmpIndex = 0;
								shipinfo = m_model.PropWash.Ships[shipIndex];
								tracks = shipinfo.Tracks[pindex];
							}
						}
						else if (shipIndex < m_model.PropWash.Ships.Count - 1)
						{
							shipIndex++;
							pindex = 0;
							tmpIndex = 0;
							shipinfo = m_model.PropWash.Ships[shipIndex];
							tracks = shipinfo.Tracks[pindex];
						}
						SelectAllTracks();
					}
					else if (dirJ == 9999 || dirJ == -9999)
					{
						if (dirJ == -9999)
						{
							shipIndex = 0;
							pindex = 0;
							tmpIndex = 0;
							shipinfo = m_model.PropWash.Ships[shipIndex];
							tracks = shipinfo.Tracks[pindex];
						}
						else
						{
							shipIndex = m_model.PropWash.Ships.Count - 1;
							pindex = 0;
							tmpIndex = 0;
							shipinfo = m_model.PropWash.Ships[shipIndex];
							tracks = shipinfo.Tracks[pindex];
						}
					}
					else
					{
						// Track index wraps around in both directions. With 3 tracks, stepping up
						// from track 2 gives track 0, and stepping down from track 0 gives track
						// 2.
						pindex = (v.Indices[1] + dirJ);
						if (pindex >= shipinfo.Tracks.Count) pindex = 0;
						if (pindex < 0) pindex = shipinfo.Tracks.Count - 1;
						tracks = shipinfo.Tracks[pindex];

						tmpIndex = v.Indices.Length > 2 ? (v.Indices[2] + dirI) : dirI;
                        // Point index wraps the same way, and dirI of -999 or 999 jumps to the
                        // first or last point. With 5 points, index 4 plus 1 gives 0. When Indices
                        // holds no point slot, dirI itself is used as the index.
                        if (tmpIndex >= tracks.track.Count || dirI == -999) tmpIndex = 0;
						if (tmpIndex < 0 || dirI == 999) tmpIndex = tracks.track.Count - 1;
					}
                    // tmpIndex ends up negative only when the chosen track has no points (Count -
                    // 1 = -1). In that case the selection is left unchanged.
                    if (tmpIndex >= 0)
					{
						v.Objects[0] = shipinfo;
						v.Indices[0] = shipIndex;
						v.Indices[1] = pindex;
						if (v.Indices.Length > 2)
							v.Indices[2] = tmpIndex;

                        v.Objects[1] = tracks;
						if (v.Objects.Length > 2)
							v.Objects[2] = tracks == null ? null: tracks.track[tmpIndex];

                        this.glControl1.Invalidate();
                        GetCellInfo(true);
					}
				}
			}
		}

		public void HandleContextMenu(Point3D pt, Point pos)
		{
			// The menu is rebuilt on every call. Only the first matching layer type adds its
			// items, so the order of these branches matters.
			this.m_menu.Items.Clear();
			object o = layerControl1.SelectedLayer;

			if (o is BoundaryLayer)
			{
				var lyr = o as BoundaryLayer;
				if (lyr.IsVisible && (lyr.IsSelectable || lyr.IsEditable))
				{
					BoundaryContextMenu(lyr, pt);
				}
			}
			else if (o is EVRALIX.EFDC.ConnectionLayer)
			{
				ConnectionContextMenu((EVRALIX.EFDC.ConnectionLayer)o, pt);
			}
			else if (o is MaskLayer)
			{
				MaskContextMenu((MaskLayer)o, pt);
			}
			else if (o is GridLayer)
			{
				GridContextMenu((GridLayer)o, pt);
			}
			else if (o is LabelLayer)
			{
				var lyr = (LabelLayer)o;
				if (lyr.IsVisible && lyr.IsSelectable)
				{
					// The label under the pointer replaces the current selection before the label
					// menu is built.
					this.m_selection.Clear();

					float delta = (float)m_viewer.Distance(this.m_sel_tol, _fromViewer);
					Object lb = lyr.GetObjectAt(pt, delta);

					if (lb is TextLabel)
					{
						this.m_selection.Add(lb);
					}
				}

				LabelContextMenu((LabelLayer)o, pt);
			}
			else if (o is EE_BedCoreViewLayer)
			{
				BedCoreContextMenu((EE_BedCoreViewLayer)o, pt);
			}
			else if (o is EVRALIX.Common.ViewLayers.ScatterLayer)
			{
				ScatterLayerContextMenu((EVRALIX.Common.ViewLayers.ScatterLayer)o, pt);
			}
			else if (o is EE_Surface)
			{
				EE_Surface layer = (EE_Surface)o;

				EE_SurfaceContextMenu((EE_Surface)o, pt);
			}
			else if (o is EE_Vector2D)
			{
				EE_Vector2D layer = (EE_Vector2D)o;

				EE_Velocity2DContextMenu((EE_Vector2D)o, pt);
			}
			else if (o is StationLayer)
			{
				StationLayer lyrStation = (StationLayer)o;
				// The station parameter ID picks the wind, atmospheric or ice series, in that
				// order.
				if ((int)lyrStation.Parameter.ID == 555)
					m_WeightingSeries = WeightingStationContextMenu(m_model.WindModule.WSER, pt);
				else if ((int)lyrStation.Parameter.ID == 519)
					m_WeightingSeries = WeightingStationContextMenu(m_model.AtmModule.ASER, pt);
                else if ((int)lyrStation.Parameter.ID == 1214)
                    m_WeightingSeries = WeightingStationContextMenu(m_model.IceModule.ISER, pt);
			}
			else if (o is CalibrationLayer)
			{
				if (SelectObjectAtPoint(pt, pos, 0))
				{
					foreach (object obj in this.m_selection)
					{
						if (obj is EVRALIX.EFDC.StationGroup)
						{
							// Stations in a group are numbered from 1 in the menu text.
							int i = 0;
							foreach (EVRALIX.EFDC.Station sta in ((EVRALIX.EFDC.StationGroup)obj).Stations)
							{
								string p = sta.GetParamName(true);
								string s = string.Format("{0}. {1}", i + 1, sta.Name);
								if (!string.IsNullOrEmpty(p))
									s += string.Format(", {0}", p);
								AddContextMenuItem(s, EditOptions.CalibrationStationAction, sta, pt);
								++i;
							}
						}
						else if (obj is EVRALIX.EFDC.Station)
						{
							EVRALIX.EFDC.Station sta = (EVRALIX.EFDC.Station)obj;
							AddContextMenuItem(sta.ToString(), EditOptions.CalibrationStationAction, sta, pt);
						}
					}
				}
			}
			else if (o is ShipTrackLayer)
			{
				ShipTrackContextMenu((ShipTrackLayer)o, pt);
			}
			else if (o is PropWashMeshLayer)
			{
				// With no selected object, no menu is shown at all, not even general or undo
				// items.
				if (!this.m_selection.IsSelectionObject(0))
					return;
				SelectedObject v = (SelectedObject)m_selection.Objects[0];
				AddContextMenuItem("Ship Properties", EditOptions.ShipPropertiesAction, v, pt);
				AddContextMenuItem("Set Focusing Object", EditOptions.SetFocusingObjectAction, v, pt);
			}
			else if (o is LPTLayer)
			{
				if (this.m_selection.Objects.Count > 0)
					AddContextMenuItem("Export Selected Drifter", EditOptions.ExportSelectedDrifter, this.m_selection.Objects[0], pt);
			}
			else if (o is PhotoLayer)
			{
				PhotoContextMenu((PhotoLayer)o, pt);
			}
			else
			{
				GeneralContextMenu(null, pt);
			}

			// A layer that contributed nothing still gets the general menu, this time with the
			// layer passed in.
			if (this.m_menu.Items.Count == 0)
			{
				GeneralContextMenu(o, pt);
			}
			AddLabelContextMenuItems(pos);
			AddCommentContextMenuItem(pos);
			if (this.m_focusingObject != null)
				AddContextMenuItem("Unset Focusing Object", EditOptions.UnsetFocusingObjectAction, null, null);
            if (m_UndoRedo != null)
            {
                AddUndoContextMenu();
                AddRedoContextMenu();
            }

            // Trailing separators are stripped so the menu never ends with a separator. An empty
            // menu is not shown.
            while (this.m_menu.Items.Count > 0 && this.m_menu.Items[this.m_menu.Items.Count - 1] is ToolStripSeparator)
				this.m_menu.Items.RemoveAt(this.m_menu.Items.Count - 1);

			if (this.m_menu.Items.Count > 0)
				this.m_menu.Show(this.glControl1, pos);
		}
		#endregion
	}
}
