/*
 * Holds fields shared by the 2D view's partial class files: the measure start point, wind rose
 * frames, scale bar, north arrow, watermark bitmap and texture id, and a diagnostics object. Its
 * one helper gives keyboard focus to the GL control and makes its OpenGL context current, but only
 * after the control has loaded.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.OpenGL;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Controls;
using EVRALIX.Interfaces;
using OpenTK;


namespace EVRALIX.EE
{
  public partial class frmView2D : frmBase, IFormInputUpdater
  {
    #region Member Variables
    /// <summary>
    /// Starts at the origin (0, 0, 0) until a measurement sets it.
    /// </summary>
    protected Point3D m_measureStart = new Point3D(0.0, 0.0, 0.0);


    protected List<RoseFrame> m_roses;
    protected ScaleBar m_scalebar;
    protected NorthArrow m_compass;
    private Bitmap _watermarkBmp;
    private int _watermarkTexId = -1;



    public EVRALIX.Common.IODiagnostic diag;
    private bool _wasActiveOnNcButtonDown;

    #endregion
    #region Costomer Properties

    /// <summary>
    /// Getter and setter pass the list reference straight through, so callers share and can mutate
    /// m_roses itself, and assigning null clears it.
    /// </summary>
    public List<RoseFrame> RoseFrames
    {
      get { return m_roses; }
      set { m_roses = value; }
    }

    #endregion
    #region Constructor

    #endregion
    #region IFormInputUpdater members
    #endregion
    #region Form Events Handling

    private void frm_View2D_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
    }

    #endregion
    #region Loaded Events

    public void SetFocus()
    {
      // Before the GL control has loaded there is no GL context to make current.
      if (!m_GlLoaded)
        return;
      // Focus comes first so keyboard input goes to the GL control; MakeCurrent then binds its
      // context to the calling thread so the GL calls that follow draw into this control.
      this.glControl1.Focus();
      this.glControl1.MakeCurrent();
    }

    #endregion
  }
}
