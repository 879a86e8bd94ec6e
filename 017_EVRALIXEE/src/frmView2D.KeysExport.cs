/*
 * Handles keyboard commands, legend font sizing, coordinate-system setup and a few view actions
 * for the 2D plan view form. ProcessCmdKey turns Ctrl+arrows into zoom steps worth 20% of the
 * viewport, plain and Alt arrows into cell moves, and Delete variants into ship-track edits or
 * removal of the current polygon point. UpdateModelCoordSys rebuilds the model and viewer
 * transforms, including _fromViewer, which ModelEps and the zoom keys read. It therefore has to
 * run again whenever the model or the viewer coordinate system changes.
 */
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
        /// Reciprocal of the viewer's Distance for 1 under the viewer-to-model transform; for
        /// example, a distance of 50 gives 0.02. A zero or negative distance yields double.MaxValue
        /// rather than a division by zero or a negative value.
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
		/// A layer counts as a polyline edit target only when it is both editable and visible.
		/// </summary>
		private static bool IsPolylineEditTarget(OverlayLayer layer)
		{
			return layer.IsEditable && layer.IsVisible;
		}
        #endregion

        #region Event Handlers
        /// <summary>
        /// Each of the three legend fonts grows by one point. The legend is then marked dirty so it
        /// redraws, and the scale bar and every layer colour bar that exists grow as well.
        /// </summary>
        public void IncreaseLegendFonts()
		{
			Font f = this.m_legend.TextFont;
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

		/// <summary>
		/// Each font is checked before it shrinks. If any is under 1 point, the method returns at
		/// once, so later fonts, the scale bar and the colour bars stay unchanged and the legend is
		/// not marked dirty.
		/// </summary>
		public void DecreaseLegendFonts()
		{
			Font f = this.m_legend.TextFont;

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

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Returning false while the copy-cell box or the time control holds the keys leaves
			// them for normal processing.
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
					// Maps the bottom-right viewport corner, and a point 20% of the height above
					// it, to world coordinates, then passes their difference to ChangeZoom. With a
					// height of 500 the second point has y = 400. Ctrl+Down uses +0.2, so its
					// delta has the opposite sign.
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

					// The horizontal zoom keys offset by 20% of the width instead of the height.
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
					// Each plain arrow moves the cell by one step in that direction.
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
				// The Alt arrows pass ±999 and break instead of returning, so after the move the
				// key still goes on to base.ProcessCmdKey.
				case (Keys.Left | Keys.Alt):
					MoveCell(-999, 0);
					break;
				case (Keys.Right | Keys.Alt):
					MoveCell(999, 0);
					break;
				case (Keys.Delete | Keys.Alt):
					// Ship edits need a ShipTrackLayer as the selected layer, a selection object
					// at index 0 and an editable layer. The key is reported handled even when
					// nothing is done, so it never reaches the base class.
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
            // The view bounds are taken from the grid extents before any transform is built.
            m_bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
            m_bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);

            _isGeographic = coordSys.Option == CoordSysOpt.LAT_LONG;
            // All transforms are cleared first, so a case that leaves one unset cannot keep a
            // stale one from an earlier call.
            _modelCoordSys = null;
			_viewCoordSys = null;
			_toUtm = null;
			_fromUtm = null;
			_toViewer = null;
			_fromViewer = null;

			switch (coordSys.Option)
			{
				case CoordSysOpt.UTM:
					// The sign of the zone picks the hemisphere. For example, -18 becomes zone 18
					// south, and 0 leaves no coordinate system.
					if (coordSys.UtmZone != 0)
					{
						_modelCoordSys = ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(coordSys.UtmZone), coordSys.UtmZone > 0);
						_viewCoordSys = _modelCoordSys;
						_fromUtm = ctFactory.CreateFromCoordinateSystems(_modelCoordSys, wgs84);
					}
					break;
				case CoordSysOpt.LAT_LONG:
					_modelCoordSys = wgs84;
					_viewCoordSys = _modelCoordSys;
					// Geographic models get a to-UTM transform built from the grid's own UTM zone.
					int zone = m_model.Grid.UtmZone;
					var utm = ProjNet.CoordinateSystems.ProjectedCoordinateSystem.WGS84_UTM(zone, zone > 0);
					_toUtm = ctFactory.CreateFromCoordinateSystems(_modelCoordSys, utm);
					break;
				case CoordSysOpt.UserDefined:
					_modelCoordSys = m_model.Grid.CoordSys;
					_viewCoordSys = _modelCoordSys;
					if (_modelCoordSys != null)
					{
						_fromUtm = ctFactory.CreateFromCoordinateSystems(_modelCoordSys, wgs84);
					}
					break;
				case CoordSysOpt.None:
					// With no option set, the stored zone is reset to 0, and WGS84 is assumed only
					// when the grid bounds look geographic.
					coordSys.UtmZone = 0;
					if (IsGridBoundsGeographic())
					{
						_modelCoordSys = wgs84;
					}
					break;
			}

			// The viewer transforms need both coordinate systems; without them they stay null.
			if (_modelCoordSys == null || m_viewer == null || m_viewer.CoordSys == null)
				return;

            _toViewer = ctFactory.CreateFromCoordinateSystems(_modelCoordSys, m_viewer.CoordSys);
			_fromViewer = ctFactory.CreateFromCoordinateSystems(m_viewer.CoordSys, _modelCoordSys);
		}

		private void ExportBitmap()
		{
			CaptureWindows cw = new CaptureWindows(this, m_model, timeControl1, glControl1);
			cw.ExportBitmap("2DH_");
		}

		/// <summary>
		/// Passing false gives a borderless form with the time control and status strip hidden.
		/// </summary>
		public void ChangeFormStyle(bool show)
		{
			FormBorderStyle = show ? FormBorderStyle.Sizable : FormBorderStyle.None;
			timeControl1.Visible = show;
			statusStrip1.Visible = show;
		}
		private void SelectAllTracks()
		{
			// This acts only on a single selected ship whose index is 0 or more. The ship is
			// reloaded from the model's list, and the selection is pointed at its first track. All
			// its tracks are then flagged for display, and the view and cell info are refreshed.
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

		#endregion
	}
}
