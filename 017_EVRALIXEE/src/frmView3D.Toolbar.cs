/*
 * Restores time-series overlay frames for the 3D view from an INI section and handles the view's
 * toolbar commands. While loading frames it binds each one to a model boundary-condition group,
 * wind series or atmospheric series, then draws them at the time the time control currently shows.
 * The toolbar handlers switch view side, layer panel, clipping animation, Z rotation, flight-path
 * animation and mouse mode; the Z-rotation and flight buttons turn each other off while one of
 * them runs. FlightBuildTrip turns the flight path's points into a dense list of positions by
 * spline or straight-line interpolation. The handlers share m_model, m_frames, m_flight and the
 * glControl1 rendering control.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using OpenTK.Graphics.OpenGL;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using Sentry.Protocol;

using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;
using EVRALIX.Interfaces;
using OpenTK.WinForms;
using OpenTK.Windowing.Common;
using OpenTK.Graphics;
using OpenTK.Mathematics;
using Color = System.Drawing.Color;
using static OpenTK.Graphics.OpenGL.GL;
using Point = System.Drawing.Point;
using EVRALIX.Common.Geometry;

namespace EVRALIX.EE
{
    public partial class frmView3D : frmBase, IFormTimeUpdater
    {

		#region "Member Functions"

        		/// <summary>
        		/// Rebuilds m_frames from the INI file, where each frame lives in the sub-section
        		/// "Section.TimeFrame_N" with N starting at 1. Frames whose stored SourceID is -1
        		/// are kept without a data source. Any exception stops the loading and shows its
        		/// message through diag. Frames read before the failure stay in m_frames.
        		/// </summary>
        		private void LoadIniTimeFrame(IniFile fi, string Section)
		{
			try
			{
                int count = fi.ReadInteger(Section, "TimeFrameCount", 0);
				// If the count is zero, the frames already on the view are left as they are.
				if (count == 0) return;

                // Old frames are taken off the GL control before the list is cleared, so that no
                // orphaned frame stays drawn on top of the view.
                foreach (TimeFrame frame in m_frames)
                    this.glControl1.Controls.Remove(frame);
                m_frames.Clear();               
				for (int i = 0; i < count; i++)
				{
					var frame = new TimeFrame(m_model, 0.0f);
					// For example, Section "View3D" and i = 0 give the name "View3D.TimeFrame_1".
					string ctl = string.Format("TimeFrame_{0}", i + 1);
					string name = Section + "." + ctl;
					frame.ReadIniFile(fi, name);
					// A SourceID of -1 means that no source is stored, so binding is skipped.
					// Placement settings are still read further down.
					if(frame.SourceID != -1)
					{
                        switch(frame.Type)
                        {
                            case FrameType.FlowSource:
                            case FrameType.WQSource:
                                // For flow and water-quality frames, SourceType holds a boundary
                                // type. That type picks which boundary group to search and which
                                // model series list supplies the data.
                                var type = (EFDC.BoundaryConditions.BoundaryType)frame.SourceType;
                                // Water-level, OTPS, point-source and untyped frames are all bound
                                // from the level group, with data from PSER.
                                if (type == EFDC.BoundaryConditions.BoundaryType.WaterLevel ||
                                    type == EFDC.BoundaryConditions.BoundaryType.OTPS ||
                                    type == EFDC.BoundaryConditions.BoundaryType.PointSource ||
                                    type == EFDC.BoundaryConditions.BoundaryType.None)
                                {
                                    // Boundaries are matched on Index against the frame's
                                    // SourceID. The first match wins, and the loop stops at the
                                    // break below.
                                    foreach (var b in m_model.BoundaryConditionRepository.BcGroupLevel)
                                    {
                                        if (b.Index == frame.SourceID)
                                        {
                                            frame.Source = b;

                                            // A frame with no ID from the INI file takes the
                                            // boundary's name.
                                            if (string.IsNullOrEmpty(frame.ID ))
                                            {
                                                frame.ID = b.Name;
                                            }

                                            // PrimaryId is one-based. A value of 0 or less means
                                            // no series is attached, so the frame gets null data.
                                            if (b.PrimaryId > 0)
                                            {
                                                // For example, PrimaryId 3 reads PSER[2] and needs
                                                // PSER.Count to be at least 3. If PSER is null, the
                                                // lifted comparison is false and null is assigned.
                                                if (b.PrimaryId <= m_model.PSER?.Count)
                                                {
                                                    frame.AssignData(m_model.PSER[b.PrimaryId - 1]);
                                                }
                                                else
                                                {
                                                    frame.AssignData(null);
                                                }
                                            }
                                            else
                                            {
                                                frame.AssignData(null);
                                            }
                                            break;
                                        }
                                    }
                                }
                                else  if (type == EFDC.BoundaryConditions.BoundaryType.Flow)
                                {
                                    // Flow boundaries come from the point-source group and take
                                    // their data from QSER.
                                    foreach (var b in m_model.BoundaryConditionRepository.BcGroupPointSource)
                                    {
                                        if (b.Index == frame.SourceID)
                                        {
                                            frame.Source = b;

                                            if (string.IsNullOrEmpty(frame.ID ))
                                            {
                                                frame.ID = b.Name;
                                            }

                                            if (b.PrimaryId > 0)
                                            {
                                                var id = b.PrimaryId - 1;
                                                // The zero-based id must be below QSER.Count. If
                                                // QSER is null, both comparisons are false, so the
                                                // frame falls to null data.
                                                if (id < m_model.QSER?.Count && m_model.QSER?.Count > 0)
                                                {
                                                    frame.AssignData(m_model.QSER[b.PrimaryId - 1]);
                                                }
                                                else
                                                {
                                                    frame.AssignData(null);
                                                }
                                            }
                                            else
                                            {
                                                frame.AssignData(null);
                                            }
                                            break;
                                        }
                                    }
                                }
                                else if (type == EFDC.BoundaryConditions.BoundaryType.WithdrawalReturn)
                                {
                                    // Withdrawal-return boundaries take their data from QWRSR,
                                    // with the same one-based PrimaryId rule.
                                    foreach (var b in m_model.BoundaryConditionRepository.BcGroupWR)
                                    {
                                        if (b.Index == frame.SourceID)
                                        {
                                            frame.Source = b;

                                            if (string.IsNullOrEmpty(frame.ID ))
                                            {
                                                frame.ID = b.Name;
                                            }

                                            if (b.PrimaryId > 0)
                                            {
                                                var id = b.PrimaryId - 1;
                                                if (id < m_model.QWRSR?.Count && m_model.QWRSR?.Count > 0)
                                                {
                                                    frame.AssignData(m_model.QWRSR[b.PrimaryId - 1]);
                                                }
                                                else
                                                {
                                                    frame.AssignData(null);
                                                }
                                            }
                                            else
                                            {
                                                frame.AssignData(null);
                                            }
                                            break;
                                        }
                                    }
                                }
                                else if (type == EFDC.BoundaryConditions.BoundaryType.Structure)
                                {
                                    // Structure boundaries take their data from FLOWTABLE, indexed
                                    // by PrimaryId - 1.
                                    foreach (var b in m_model.BoundaryConditionRepository.BcGroupStruct)
                                    {
                                        if (b.Index == frame.SourceID)
                                        {
                                            frame.Source = b;

                                            if (string.IsNullOrEmpty(frame.ID))
                                            {
                                                frame.ID = b.Name;
                                            }

                                            if (b.PrimaryId > 0)
                                            {
                                                var id = b.PrimaryId - 1;
                                                if (id < m_model.FLOWTABLE?.Count && m_model.FLOWTABLE?.Count > 0)
                                                {
                                                    frame.AssignData(m_model.FLOWTABLE[b.PrimaryId - 1]);
                                                }
                                                else
                                                {
                                                    frame.AssignData(null);
                                                }
                                            }
                                            else
                                            {
                                                frame.AssignData(null);
                                            }

                                            break;
                                        }
                                    }
                                }
                                else if (type == EFDC.BoundaryConditions.BoundaryType.Jet)
                                {
                                    // Jet boundaries first look for a withdrawal-return series at
                                    // PrimaryId - 1. If that index is out of range, they try the
                                    // flow series QSER at the same index.
                                    foreach (var b in m_model.BoundaryConditionRepository.BcGroupJet)
                                    {
                                        if (b.Index == frame.SourceID)
                                        {
                                            frame.Source = b;

                                            if (string.IsNullOrEmpty(frame.ID ))
                                            {
                                                frame.ID = b.Name;
                                            }

                                            if (b.PrimaryId > 0)
                                            {
                                                if (b.PrimaryId != -1)
                                                {
                                                    var id = b.PrimaryId - 1;
                                                    if (id < m_model.QWRSR?.Count && m_model.QWRSR?.Count > 0)
                                                    {
                                                        if (m_model.QWRSR?.Count > 0)
                                                        {
                                                            frame.AssignData(m_model.QWRSR[b.PrimaryId - 1]);
                                                        }                                                        
                                                        // This break leaves the search loop once a QWRSR
                                                        // series has been assigned, so the QSER attempt
                                                        // below is skipped.
                                                        break;
                                                    }                                                    
                                                }

                                                if (b.PrimaryId == -1)
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    // This is the fallback to QSER, used only when the
                                                    // index did not fit within QWRSR.
                                                    var id = b.PrimaryId - 1;
                                                    if (id < m_model.QSER?.Count && m_model.QSER?.Count > 0)
                                                    {
                                                        if (m_model.QSER?.Count > 0)
                                                        {
                                                            frame.AssignData(m_model.QSER[b.PrimaryId - 1]);
                                                        }                                                       
                                                        break;
                                                    }                                                    
                                                }
                                            }
                                            else
                                            {
                                                frame.AssignData(null);
                                            }
                                            break;
                                        }
                                    }
                                }
                                break;

                            case FrameType.Wind:
                                // Wind frames use SourceID directly as a zero-based index into
                                // WSER, unlike the one-based PrimaryId of boundaries. An index out
                                // of range throws and ends loading in the catch.
                                WindDataSeries ws = m_model.WindModule.WSER[frame.SourceID];
                                frame.Source = ws;
                                if (string.IsNullOrEmpty(frame.ID ))
                                {
                                    frame.ID = ws.Name;
                                }
                                frame.AssignData(ws);
                                break;

                            case FrameType.Atmo:
                                // Atmospheric frames also index ASER directly by SourceID.
                                AtmosphericDataSeries ads = m_model.AtmModule.ASER[frame.SourceID];
                                frame.Source = ads;
                                if (string.IsNullOrEmpty(frame.ID ))
                                {
                                    frame.ID = ads.Name;
                                }
                                // For atmospheric frames, SourceType is copied into ATM before the
                                // series is assigned.
                                frame.ATM = frame.SourceType;
                                frame.AssignData(ads);
                                break;
                        }
					}

					// Control settings are read from the frame's own sub-section under the "CTL"
					// key after binding. The frame is then raised above the GL content and kept in
					// m_frames.
					fi.ReadControl(frame, name, "CTL");
					frame.BringToFront();
					m_frames.Add(frame);
				}

                // Once all frames exist, they are refreshed at the time the time control shows,
                // measured from the model's base date. The true argument is passed to
                // UpdateTimeFrames.
                var time = timeControl1.GetTime(m_model.Timing.DateBase);
                this.UpdateTimeFrames(true, time);
			}
			catch (Exception ex)
			{
				diag.SetText("Loading Timming Frame... " + ex.Message, false);
			}
		}

		/// <summary>
		/// When the form gets focus, its GL control is focused and made the current OpenGL context.
		/// The viewer is then fitted to the control's client area, so later GL calls draw into this
		/// view.
		/// </summary>
		private void frmView3D_Activated(object sender, System.EventArgs e)
		{
            // Activation can arrive after the control is gone. In that case nothing is done.
            if (glControl1 == null || glControl1.IsDisposed)
                return;

            // MakeCurrent needs a window handle, so the control is created first if it has none
            // yet.
            if (!glControl1.IsHandleCreated)
                glControl1.CreateControl();
            
            // Any exception from focusing, MakeCurrent or SetView is caught and discarded, so
            // activation goes on.
            try
			{
                glControl1.Focus();
                glControl1.MakeCurrent();
                m_viewer.SetView(glControl1.ClientRectangle, false);
            }
            catch (Exception ex)
            {
            }
        }

        private void btnLayers3D_Click(object sender, EventArgs e)
        {
            // The button's checked state follows the value ToggleLayerControl returns.
            this.btnLayers3D.Checked = ToggleLayerControl();
        }

        /// <summary>
        /// Shared by toolbar buttons and menu items. The sender's Tag is the view code passed to
        /// ViewSide.
        /// </summary>
        private void btnViewXY3D_Click(object sender, EventArgs e)
        {
            int iTag = 0;
            if (sender is ToolStripButton)
            {
                // Convert.ToInt16 accepts a boxed number or a numeric string in Tag. A sender of
                // any other kind leaves iTag at 0.
                iTag = Convert.ToInt16((sender as ToolStripButton).Tag);
            }
            else if (sender is ToolStripMenuItem)
            {
                iTag = Convert.ToInt16((sender as ToolStripMenuItem).Tag);
            }

            ViewSide(iTag);
        }

        private void btnClipI3D_Click(object sender, EventArgs e)
        {
            // The button's Tag is passed to the blanking dialog. The blanking animation runs only
            // if the dialog closes with OK.
            int iTag = Convert.ToInt16((sender as ToolStripButton).Tag);
            var frm3DClipI = new frmAnimateBlanking(this, m_model, iTag);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm3DClipI);
            if (frm3DClipI.ShowDialog() == DialogResult.OK)
            {
                AnimateBlanking();
            }
        }

        private void btnRotateZ_Click(object sender, EventArgs e)
        {
            // The stop handler is attached only while no handler is subscribed, so repeated clicks
            // do not add it more than once.
            if (OnRotationZStop == null)
            {
                OnRotationZStop += RotationZStop;
            }
            // Flying is disabled while AnimateRotationZ reports that rotation is running. The
            // button's check state is then set from m_IsRotateZ, not from the click.
            btnFly.Enabled = !AnimateRotationZ(btnRotateZ.Checked);
            btnRotateZ.Checked = m_IsRotateZ;
        }
        /// <summary>
        /// Fills an array of Steps × Path.PointCount slots with interpolated positions along
        /// m_flight.Path. It returns the array, and FlightPointCount tells how many leading entries
        /// were written. ControlPoints is a work buffer: slots 1 to 4 are overwritten for each
        /// segment, so it needs at least five elements. PointCount must not exceed the number of
        /// path points. Exceptions are sent to Sentry, and the points written up to then are
        /// returned.
        /// </summary>
        public Point3D[] FlightBuildTrip(Point3D[] ControlPoints, int PointCount, out int FlightPointCount)
        {
            FlightPointCount = 0;
            int j, k, l, m;
            Point3D[] FlightPoints = new Point3D[m_flight.Steps * m_flight.Path.PointCount];
            try
            {
                if (m_flight.Path.Type == PolylineType.Spline)
                {
                    // Each segment i runs from point i to point i + 1. Its neighbours are clamped
                    // at the ends. For example, with four points, segment 0 uses points 0, 0, 1, 2
                    // and segment 2 uses points 1, 2, 3, 3.
                    for (int i = 0; i < PointCount - 1; i++)
                    {
                        j = i - 1;
                        if (j < 0) j = i;
                        k = i;
                        l = i + 1;
                        if (l >= PointCount) l = PointCount - 1;
                        m = l + 1;
                        if (m >= PointCount) m = PointCount - 1;
                        ControlPoints[1] = m_flight.Path.Points[j];
                        ControlPoints[2] = m_flight.Path.Points[k];
                        ControlPoints[3] = m_flight.Path.Points[l];
                        ControlPoints[4] = m_flight.Path.Points[m];
                        Point3D[] p = new Point3D[m_flight.Steps];
                        double[] sx = new double[4];
                        double[] sy = new double[4];
                        double[] sz = new double[4];

                        // These are uniform cubic B-spline coefficients. Index 3 is the constant
                        // term, (P1 + 4·P2 + P3)/6, and index 0 is the cubic term. The Y and Z
                        // blocks below repeat this for their axes.
                        sx[0] = (-ControlPoints[1].X + 3 * ControlPoints[2].X - 3 * ControlPoints[3].X + ControlPoints[4].X) / 6;
                        sx[1] = (3 * ControlPoints[1].X - 6 * ControlPoints[2].X + 3 * ControlPoints[3].X) / 6;
                        sx[2] = (-3 * ControlPoints[1].X + 3 * ControlPoints[3].X) / 6;
                        sx[3] = (ControlPoints[1].X + 4 * ControlPoints[2].X + ControlPoints[3].X) / 6;

                        sy[0] = (-ControlPoints[1].Y + 3 * ControlPoints[2].Y - 3 * ControlPoints[3].Y + ControlPoints[4].Y) / 6;
                        sy[1] = (3 * ControlPoints[1].Y - 6 * ControlPoints[2].Y + 3 * ControlPoints[3].Y) / 6;
                        sy[2] = (-3 * ControlPoints[1].Y + 3 * ControlPoints[3].Y) / 6;
                        sy[3] = (ControlPoints[1].Y + 4 * ControlPoints[2].Y + ControlPoints[3].Y) / 6;

                        sz[0] = (-ControlPoints[1].Z + 3 * ControlPoints[2].Z - 3 * ControlPoints[3].Z + ControlPoints[4].Z) / 6;
                        sz[1] = (3 * ControlPoints[1].Z - 6 * ControlPoints[2].Z + 3 * ControlPoints[3].Z) / 6;
                        sz[2] = (-3 * ControlPoints[1].Z + 3 * ControlPoints[3].Z) / 6;
                        sz[3] = (ControlPoints[1].Z + 4 * ControlPoints[2].Z + ControlPoints[3].Z) / 6;

                        // p[0] holds the curve value at t = 0, which is just the constant terms.
                        // Only the points computed in the loop below go into FlightPoints.
                        p[0] = new Point3D();
                        p[0].X = sx[3];
                        p[0].Y = sy[3];
                        p[0].Z = sz[3];

                        // Each segment gives Steps - 2 points, for b from 1 to Steps - 2. For
                        // example, Steps = 10 gives t = 0.1 to 0.8, which is eight points per
                        // segment.
                        for (int b = 1; b < m_flight.Steps - 1; b++)
                        {
                            float t = (float)b / (float)m_flight.Steps;
                            p[b] = new Point3D();
                            // This is Horner form of c3 + c2·t + c1·t² + c0·t³, with c0 to c3
                            // standing for sx[0] to sx[3].
                            p[b].X = ((sx[2] + t * (sx[1] + t * sx[0])) * t + sx[3]);
                            p[b].Y = ((sy[2] + t * (sy[1] + t * sy[0])) * t + sy[3]);
                            p[b].Z = ((sz[2] + t * (sz[1] + t * sz[0])) * t + sz[3]);

                            FlightPoints[FlightPointCount] = new Point3D(p[b].X, p[b].Y, p[b].Z);
                            FlightPointCount++;
                        }
                    }
                }
                else
                {
                    // For non-spline paths, each segment is sampled along the straight line with
                    // the same b range. For example, Steps = 10 and b = 5 give the segment's
                    // midpoint.
                    for (int i = 0; i < PointCount - 1; i++)
                    {
                        for (int b = 1; b < m_flight.Steps - 1; b++)
                        {
                            FlightPoints[FlightPointCount] = new Point3D();
                            FlightPoints[FlightPointCount].X = m_flight.Path.Points[i].X + b * (m_flight.Path.Points[i + 1].X - m_flight.Path.Points[i].X) / m_flight.Steps;
                            FlightPoints[FlightPointCount].Y = m_flight.Path.Points[i].Y + b * (m_flight.Path.Points[i + 1].Y - m_flight.Path.Points[i].Y) / m_flight.Steps;
                            FlightPoints[FlightPointCount].Z = m_flight.Path.Points[i].Z + b * (m_flight.Path.Points[i + 1].Z - m_flight.Path.Points[i].Z) / m_flight.Steps;
                            FlightPointCount++;
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
            return FlightPoints;
        }

        /// <summary>
        /// The flight dialog is opened with isEscape set. OK starts the flight animation and turns
        /// Z rotation off while it runs. Yes only refreshes the layer panel and redraws. Any other
        /// result leaves isEscape set.
        /// </summary>
        private void btnFly_Click(object sender, EventArgs e)
        {
            Common.Utilities.isEscape = true;
            var frmFlight = new frmAnimateFlight(this, FlighPathOptions);
            frmFlight.ShowDialog();
            // Z rotation is turned back on after the dialog closes, whatever the result. The OK
            // branch turns it off again.
            btnRotateZ.Enabled = true;
            if (frmFlight.DialogResult == DialogResult.OK)
            {
                Common.Utilities.isEscape = false;
                UpdateLayerControl();
                AnimateFlightPath();
                btnRotateZ.Enabled = false;
            }
            else if (frmFlight.DialogResult == DialogResult.Yes)
            {
                UpdateLayerControl();
                ReDraw(false);
            }
        }

        #region Mouse Mode Fly Path Drag
        /// <summary>
        /// Mouse-mode toggle for toolbar buttons only; other senders are ignored. The button's Tag
        /// is a MouseMode value.
        /// </summary>
        private void btn3DPan_Click(object sender, EventArgs e)
        {
            int iTag = 0;
            bool isChecked;
            if (sender is ToolStripButton)
            {
                ToolStripButton tsbtn = (ToolStripButton)sender;
                iTag = Convert.ToInt16(tsbtn.Tag);
                isChecked = tsbtn.Checked;
            }
            else
            {
                return;
            }

            // isChecked is the button's state before this handler changes it. An unchecked button
            // clears every check in the toolbar, then switches to its own mode if its Tag is
            // positive.
            if (!isChecked)
            {
                ResetToolStripCheck(tspView3D);
                if (iTag > 0)
                {
                    ChangeMouseModeState((MouseMode)iTag);
                }
            }
            else
            {
                // Clicking a button that is already checked sends the mouse mode back to
                // MagnifyingGlass.
                ChangeMouseModeState(MouseMode.MagnifyingGlass);
            }

            // The check is flipped last, so after ResetToolStripCheck only the clicked button can
            // show as active.
            if (sender is ToolStripButton)
            {
                ((ToolStripButton)sender).Checked = !isChecked;
            }
        }


        #endregion
        #endregion
        #region "Other Functions"
        /// <summary>
        /// Walks all layers after a grid or coordinate change. Grid layers drop their display list
        /// and refresh their coordinate system, boundary layers rebuild their labels, and other
        /// layer types are left alone.
        /// </summary>
        public void UpdateGridLayers()
        {
            for (int i = 0; i < m_layers.Count; i++)
            {
                // The as cast gives null for entries that are not a Layer. The is tests below are
                // then false, and the entry is skipped.
                Layer l = m_layers[i] as Layer;
                if (l is EFDC_Layer)
                {
                    (l as EFDC_Layer).ClearDisplayList();
                    (l as EFDC_Layer).UpdateCoordSys();
                }
                if (l is BoundaryLayer)
                {
                    (l as BoundaryLayer).GenerateLabels();
                }
            }
        }

        /// <summary>
        /// return Upper left point and Lower right point of View area.
        /// </summary>
        /// <returns></returns>
        public Tuple<System.Drawing.Point, System.Drawing.Point> GetExportPoints()
        {
            // This is the screen position of the GL control's top-left corner.
            Point upperleft = WinCapture.PointToCurrentScreen(glControl1, Point.Empty);
            // The lower-right point is found by adding the control's size. For example, a control
            // at screen position (100, 50) of size 800 × 600 gives (900, 650), one pixel past the
            // last column and row.
            Point lowerright = new System.Drawing.Point(upperleft.X + glControl1.Width, upperleft.Y + glControl1.Height);
            return Tuple.Create(upperleft, lowerright);
        }

        #endregion

        /// <summary>
        /// Disposes the designer components container when called with disposing set, then hands
        /// off to the base form's Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
