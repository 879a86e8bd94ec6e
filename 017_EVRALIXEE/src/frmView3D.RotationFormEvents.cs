/*
 * Manages one frame of the 3D model view, from loading and OpenGL setup through a recordable
 * camera spin about the vertical axis. Load runs GL initialization, sets up the view, wires the
 * layer manager and layer control events, builds the legend and primes the time control.
 * AnimateRotationZ, InitializeRotationZ, ProcessRotationZ and FinalizeRotationZ share m_rotateZ,
 * m_timer, m_IsRotateZ, imgPath and frameCount: the first three must run in that order, and the
 * spin ends in FinalizeRotationZ. The Manager setter loads model bounds and coordinate systems
 * into the viewer, and ResetControl keeps floating panels inside the GL area.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System.Threading;

namespace EVRALIX.EE
{
    /// <summary>
    /// Summary description for frmView3D.
    /// </summary>
    public partial class frmView3D : frmBase, EVRALIX.Interfaces.IFormTimeUpdater
    {
        /// <summary>Culture used for formatting.</summary>
        protected System.Globalization.CultureInfo m_culture_info = new System.Globalization.CultureInfo("en");
        /// <summary>Rectangle bounds of desire 3D view window.</summary>
        protected System.Drawing.Size m_ResolutionSize = new Size();
        /// <summary>Layer manager.</summary>
        protected EFDCLayerManager m_layers;
        /// <summary>Defines the coordinate system for display.</summary>
        protected ProjNet.CoordinateSystems.CoordinateSystem _viewCoordSys;
        /// <summary>Defines the coordinate system for the model.</summary>
        protected ProjNet.CoordinateSystems.CoordinateSystem _modelCoordSys;
        /// <summary>Coordinate system.</summary>
        protected ProjNet.CoordinateSystems.CoordinateSystem _coordSys;
        /// <summary>Defines the transformation to display in UTM.</summary>
        protected ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation _toUtm;
        /// <summary>Defines the transformation to from the model to the viewer coordinate system.</summary>
        protected ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation _toViewer;
        /// <summary>Defines the transformation to convert from the viewer back to the model.</summary>
        protected ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation _fromViewer;
        /// <summary>Previous point when processing a drag event.</summary>
        protected System.Drawing.Point m_prev = System.Drawing.Point.Empty;
        /// <summary>Last point when processing last event.</summary>
        protected System.Drawing.Point m_last = System.Drawing.Point.Empty;
        /// <summary>Current point.</summary>
        protected System.Drawing.Point m_current = System.Drawing.Point.Empty;
        /// <summary>The EFDC model.</summary>
        protected EVRALIX.EFDC.Model m_model;
        /// <summary>True if loaded else false.</summary>
        protected bool m_IsLoaded = false;
        /// <summary>True if in progress else false.</summary>
        protected bool m_IsInProgress = false;
        /// <summary>Current mouse operation mode.</summary>
        protected MouseMode m_active_mode = MouseMode.Orbit;
        /// <summary>Fly path paramters.</summary>
        protected FlightOptions m_flight = new FlightOptions();
        /// <summary>Flag to verify changes made to view.</summary>
        protected bool m_view_changed = false;
        /// <summary>Flag to turn on off rotation about z axis.</summary>
        protected bool m_IsRotateZ = false;

        /// <summary>Event for fly path</summary>
        public EventHandler OnFlyPath;
        /// <summary>
        /// Set by InitializeRotationZ to the first captured frame of a recording, saved before the
        /// timer starts.
        /// </summary>
        public System.Drawing.Bitmap bmp = null;
        private System.Drawing.Bitmap _watermarkBmp = null;
        private int _watermarkTexId = -1;
        private ToolStripButton btnFly;
        private OpenTK.WinForms.GLControl glControl1;

        /// <summary>
        /// Setting this only swaps the model reference; unlike the Manager setter it does not
        /// recompute bounds or coordinate systems.
        /// </summary>
        public EFDC.Model Model
        {
            get { return this.m_model; }
            set { this.m_model = value; }
        }
        public List<EVRALIX.Controls.TimeFrame> TimeFrames
        {
            get { return this.m_frames; }
            set { this.m_frames = value; }
        }
        public View3D Viewer
        {
            get { return this.m_viewer; }
            set { this.m_viewer = value; }
        }
        public ViewLayerPanel LayerControl
        {
            get { return this.layerControl1; }
            set { this.layerControl1 = value; }
        }
        public object SelectedLayer
        {
            get { return this.layerControl1.SelectedLayer; }
        }
        public EE_Selection Selection
        {
            get { return this.m_selection; }
        }
        public FlightOptions FlighPathOptions
        {
            get { return m_flight; }
            set { m_flight = value; }
        }



        ///<summary>Turns fly path on or off.</summary>
        public void FlyPath(object sender, EventArgs e)
        {
            // Only forwards to whatever is attached to OnFlyPath; with nothing attached the call
            // does nothing. OnFlyPath is a public field, so callers can replace it outright as
            // well as add handlers.
            if (OnFlyPath != null)
            {
                OnFlyPath(sender, e);
            }
        }

        /// <summary>Animates z rotation</summary>
        /// <param name="flag">Flag to turn on (true) or off (false) animate rotationz.</param>
        public bool AnimateRotationZ(bool flag)
        {
            // Returns true only when the dialog was accepted and the timer started, so a caller
            // can set its toggle button from the result; cancelling or passing false both return
            // false.
            if (flag)
            {
                // The dialog edits the shared m_rotateZ settings that the later steps read, and
                // the using block disposes the form once its result is read.
                using (frmAnimateRotationZ frm = new frmAnimateRotationZ(m_model, m_rotateZ))
                {
                    this.m_IsRotateZ = (frm.ShowDialog() == DialogResult.OK);
                }
                if (m_IsRotateZ)
                {
                    // Initialization must come before the timer starts so the interval, resolution
                    // and output folder are set before the first tick calls ProcessRotationZ.
                    InitializeRotationZ();
                    m_timer.Start();
                    return true;
                }
                // A cancelled dialog still goes through the stop routine so the view returns to
                // its non-rotating state.
                this.RotationZStop(null, null);
                return false;
            }
            else
            {
                this.FinalizeRotationZ(null);
                return false;
            }
        }
        private void InitializeRotationZ()
        {
            // The capture size comes from the video options and is worked out against the current
            // client size, so recordings can be larger or smaller than the window.
            m_ResolutionSize = m_rotateZ.VideoOptions.GetResolutionSize(glControl1.ClientSize);
            m_rotateZ.Reset();
            // Delay sets the time between ticks, and so both the spin speed on screen and the
            // spacing between captured frames.
            m_timer.Interval = m_rotateZ.Delay;
            if (m_rotateZ.ToAVI || m_rotateZ.ToMP4)
            {
                this.frameCount = 0;
                // Frames go under a working folder picked from the model hash, in a subfolder
                // named by the current time to the second, so each recording gets its own folder.
                this.imgPath = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolderByGroup(m_model.Hash, 3, "");
                this.imgPath = System.IO.Path.Combine(this.imgPath, System.DateTime.Now.ToString("yyyyMMddHHmmss"));
                EVRALIX.Common.CommonLib.CreateDirectory(this.imgPath);
                this.bmp = GetBitmap(m_ResolutionSize, false);
                // frameCount is 0 here, so the starting view is saved as frame0001.png, capturing
                // the angle before any rotation.
                bmp.Save(System.IO.Path.Combine(this.imgPath, "frame" + (this.frameCount + 1).ToString("D4") + ".png"));
            }

        }
        private void ProcessRotationZ()
        {
            // Guards against ticks that arrive after the flag has been cleared, so a stopped spin
            // does not keep turning the camera.
            if (!this.m_IsRotateZ)
            {
                return;
            }

            // Rotate() returning false ends the animation: FinalizeRotationZ builds the video
            // from the saved frames and the button is unchecked.
            if (m_rotateZ.Rotate())
            {
                // The 3D camera draws the frames: it turns one step about Z (its yaw) per tick.
                m_camera3D?.Orbit(m_rotateZ.Step, 0);
                m_controller3D?.NotifyViewChanged();
                glControl1.Refresh();
                if (m_rotateZ.ToAVI || m_rotateZ.ToMP4)
                {
                    // The capture is taken after the view is rotated and repainted, so each saved
                    // frame holds the image at the new angle at the chosen resolution, which may
                    // differ from the on-screen size.
                    using (System.Drawing.Bitmap bmp = this.GetBitmap(m_ResolutionSize, false))
                    {
                        if (m_rotateZ.ToAVI || m_rotateZ.ToMP4)
                        {
                            // The counter is raised before saving and the name uses frameCount +
                            // 1: the first tick makes it 1 and writes frame0002.png, following
                            // frame0001.png from initialization. D4 pads to four digits, so names
                            // sort in order up to frame9999.
                            this.frameCount++;
                            bmp.Save(System.IO.Path.Combine(this.imgPath, "frame" + (this.frameCount + 1).ToString("D4") + ".png"));
                        }
                    }
                }
            }
            else
            {
                FinalizeRotationZ(null);
                // Unchecking the toolbar button keeps the UI in step with the animation having
                // ended on its own.
                btnRotateZ.Checked = false;
            }
        }
        /// <summary>
        /// Builds the video from the frames in imgPath, then stops the timer, clears the flag and
        /// returns the stored angle to 0 so the next run starts fresh, then stops the viewer's own
        /// rotation and runs the shared stop routine.
        /// </summary>
        private void FinalizeRotationZ()
        {
            m_rotateZ.VideoOptions.CreateVideoFromFrames(imgPath);
            m_timer.Stop();
            m_IsRotateZ = false;
            m_rotateZ.Angle = 0f;
            m_viewer.StopRotate();
            this.RotationZStop(null, null);
        }
        /// <summary>Update time property.</summary>
        /// <param name="timevalue">New time value, with respect to this.TimeControl.TimeArray.DateBase.</param>
        public void SetTime( DateTime timevalue )
        {
            // With the global option on and a frmMain parent, the time is set through the main
            // form, which can then update other views; otherwise only this form's time control
            // moves.
            if ( timeControl1.UseGlobal && this.MdiParent is frmMain )
            {
                ((frmMain)this.MdiParent).SetTime( timevalue );
            }
            else
            {
                timeControl1.SetTime(timevalue);
            }
        }

        /// <summary> Updates the control in the layer manager for newly added layers.</summary>
        public void UpdateLayerControl()
        {
            // After refreshing, the panel may have grown past the GL area, so ResetControl pulls
            // it back into view.
            this.layerControl1.RefreshData();
            ResetControl(this.layerControl1);
        }
        /// <summary>Shows or hides the layer control.</summary>
        public bool ToggleLayerControl()
        {
            this.layerControl1.RefreshData();
            // Refreshes before showing so the panel lists current layers, and returns the new
            // visibility for the caller's toggle state.
            this.layerControl1.Visible = !this.layerControl1.Visible;
            ResetControl(this.layerControl1);
            return this.layerControl1.Visible;
        }

        /// <summary>Changes the unit system.</summary>
        public virtual void ChangeUnitSystem(UnitSystem unit_system)
        {
            // Leaving early on an unchanged unit skips converting every layer and a repaint.
            if (this.m_unit == unit_system)
            {
                return;
            }
            this.m_unit = unit_system;
            if (this.m_layers != null)
            {
                // Layers are converted only when a layer manager exists; the stored unit still
                // changes either way.
                this.m_layers.ChangeUnitSystem(unit_system);
            }
            // Invalidate only queues a repaint, so several changes in a row draw once.
            glControl1.Invalidate();
        }

        /// <summary>Changes the base date from the manager.</summary>
        public void ChangeBaseDate( ModelManager manager )
        {
            this.m_manager = manager;
            // The time control is rebound to the manager's time array starting at index 0.
            timeControl1.SetTimeArray(this.m_manager, this.m_manager.TimeArray, 0);
        }

        /// <summary>Gets and sets the manager.</summary>
        public ModelManager Manager
        {
            get { return this.m_manager; }
            set
            {
                this.m_manager = value;
                // With no active model, only the manager reference is stored and bounds, model and
                // coordinate systems keep their old values.
                if ( this.m_manager != null && this.m_manager.ActiveModel != null )
                {
                    this.m_bounds.SetLimX( m_manager.Xmin, m_manager.Xmax );
                    this.m_bounds.SetLimY( m_manager.Ymin, m_manager.Ymax );
                    this.m_model = (EFDC.Model)this.m_manager.ActiveModel;
                    // Both coordinate systems are set before the next line uses _toViewer, which
                    // maps the model-space bounds into the viewer's bounds.
                    SetModelCoordSys();
                    SetDisplayCoordSys();
                    this.m_viewer.Bounds.Assign( this.m_bounds.Transform( _toViewer ) );
                }
            }
        }

        #region Form events
		/// <summary>
		/// The order matters: controls are added, GL state is set up, and the view and extent are
		/// computed before events and the legend that depend on them are attached.
		/// </summary>
		private void frm_View3D_Load(object sender, System.EventArgs e)
		{
            this.AddControls();

			glControl1_Load(sender, e);
			// If GL did not load, the rest of setup, including all event wiring, is skipped.
			if(!gl_loaded) return;
			
			//Initialize data and viewer settings
			this.InitializeView();
			//Calculate the full extent.
			this.ViewFullExtent();
			
			//Make sure controls are in anchored positions.
			this.layerControl1.LocateAnchor();
			// Layer manager events let layers request add, open and layer control refresh actions
			// from this form.
			this.m_layers.OnAddLayer +=new EventHandler<EventArgs>(AddLayer_Click);
			this.m_layers.OnOpenLayer +=new EventHandler<EventArgs>(OpenLayer_Click);
            this.m_layers.OnUpdateLayerControl +=new EventHandler<EventArgs>(UpdateLayerControl);
            this.layerControl1.Save3DLayoutEvent += new EventHandler(Save3DLayout_Event);
            this.layerControl1.Load3DLayoutEvent += new EventHandler(Load3DLayout_Event);
            this.layerControl1.ExportBitmapEvent += new EventHandler(ExportBitmap_Event);
            this.layerControl1.ExportAnimationEvent += new EventHandler(ExportAnimation_Event);
            this.layerControl1.ExportDEMEvent += new EventHandler(ExportDEM_Event);

            // The legend is built after the view and layers exist, and placed 10 pixels to the
            // right of the cell info label and 5 pixels from the top.
            this.m_legend = new EVRALIX.EE_Legend(m_model, m_layers, timeControl1.ToString(), m_viewer);
            this.m_legend.Location = new Point(lblCellInfo.Location.X + lblCellInfo.Width + 10, 5);
            this.m_legend.MouseDown += new MouseEventHandler(legend_Click);

			this.timeControl1.ShowGlobal = true;
			this.timeControl1.UpdateGlobal(true);
			
			// Make sure controls are visible
			layerControl1.Refresh();

			if(this.m_model != null)
			{
				timeControl1.SetBaseDate(m_model.Timing.DateBase, m_model.Timing.TBEGIN);

			}
			// A saved position outside the primary screen is moved to its edge so the form stays
			// reachable.
			if(Top > System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
			{
				Top = 0;
			}
			if(Left > System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width)
			{
				Left = 0;
			}
			// Changing Width raises the form's Resize event, so the resize handler runs once after
			// load.
			Width += 1;
			// The tracking timer is set to a 1 ms interval and starts here.
			this.timerTracking.Interval = 1;
			timerTracking.Start();
			glControl1.Click += new EventHandler(Control_Click);

            // The GL context must be current before layers are rebuilt, since building them issues
            // OpenGL calls.
            glControl1.MakeCurrent();
            ResetDrawLayers(true);
            glControl1.Invalidate();
            glControl1.Tag = m_viewer;
            // The default capture resolution is the control's size at load; InitializeRotationZ
            // replaces it per recording.
            this.m_ResolutionSize = new Size(glControl1.Width, glControl1.Height);
        }

        private void frm_View3D_Resize(object sender, System.EventArgs e)
		{
			// Sizes of 1 pixel or less, as when minimized, are ignored so anchors and the legend
			// are not moved to bad positions.
			if (ClientSize.Width <= 1 || ClientSize.Height <= 1) return;
			this.layerControl1.AdjustAnchor();
            ResetControl(this.m_legend);
        }
        private void ApplyResize()
        {
            if (ClientSize.Width <= 1 || ClientSize.Height <= 1) return;
            m_viewer.SetView(glControl1.ClientRectangle, false);
            glControl1.Invalidate();
            this.layerControl1.AdjustAnchor();
        }
		private void frmView3D_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			glControl1_KeyDown(sender, e);
		}

		#endregion
 
        /// <summary>Sets legend settings.</summary>
        private void legend_Click(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only the right button opens the settings; other clicks on the legend do nothing
            // here.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)	EditSettings();

        }

        /// <summary>Edits the 3D view settings.</summary>
        public void EditSettings()
        {
            // After OK, the bounds are updated and layers rebuilt with this context current, then
            // the viewport is reset so the new settings draw at once.
            frmView3DSettings frm = new frmView3DSettings(this.m_viewer, m_legend, m_viewSettings);
            Utilities.SetControlCenter( this, frm );
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                this.m_viewer.UpdateBounds();
                glControl1.MakeCurrent();
                ResetDrawLayers(true);
                m_viewer.SetView(glControl1.ClientRectangle, false);
                glControl1.Invalidate();
            }
        }
        /// <summary>
        /// Pulls a control back inside the GL area with a 10 pixel margin and keeps it above the
        /// status strip. For example, with glControl1.Right at 800 and a 200-wide control whose
        /// Right is 850, Left becomes 590. Right and bottom checks run last, so they win when a
        /// control is larger than the area.
        /// </summary>
        private void ResetControl(Control ctl)
        {
            if (ctl == null) return;
            if (ctl.Top < 0)
            {
                ctl.Top = 10;
            }
            if (ctl.Left < 0)
            {
                ctl.Left = 10;
            }
            if (ctl.Right > glControl1.Right)
            {
                ctl.Left = glControl1.Right - ctl.Width - 10;
            }
            if (ctl.Bottom > glControl1.Bottom - this.statusStrip1.Height)
            {
                ctl.Top = glControl1.Bottom - this.statusStrip1.Height - ctl.Height - 10;
            }
        }

        #region OpenGL functions
        private void glControl1_Load(object sender, EventArgs e)
        {
            // Both loaded flags are set first; frm_View3D_Load reads gl_loaded right after this
            // returns.
            m_IsLoaded = true;
            gl_loaded = true;
            this.layerControl1.Control = glControl1;

            // Making the context current here makes sure the state calls below apply to this
            // control.
            glControl1.MakeCurrent();
            // Clears to white with zero alpha, so exported images can treat the background as
            // transparent.
            GL.ClearColor(1f, 1f, 1f, 0f);
            Light.LightOn = false;
            GL.Enable(EnableCap.DepthTest);
            GL.DepthFunc(DepthFunction.Less);
            GL.CullFace(CullFaceMode.Front);
            GL.ShadeModel(ShadingModel.Smooth);
            GL.Enable(EnableCap.Dither);
            GL.Enable(EnableCap.Blend);
            // Standard alpha blending lets layers drawn with partial opacity show what is behind
            // them.
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            m_viewer.LookAt(new Vector3(0, 0, 0), new Vector3(0, 0, 2), true);

            ((OpenTK.WinForms.GLControl)this.glControl1).MouseWheel += glControl1_MouseWheel;
        }        
        #endregion
    }
} 
