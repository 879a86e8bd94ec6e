/*
 * A surface layer that draws a background under the base surface: every active grid cell filled
 * with BGColor at its BELV value, plus the grid's outline polylines. When the viewer is animating,
 * the background is drawn directly on every call. Otherwise it is compiled once into an OpenGL
 * display list held in m_glBG_id and replayed on later calls. ReDrawBG discards that list so the
 * next draw rebuilds it, and Draw does this whenever the base layer's m_gl_id is -1. The colour,
 * outline pen, outline flag and tolerance settings are saved to and loaded from INI data.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EFDC
{
    public class EE_Surface_Oil : EE_Surface
    {
        /// <summary>
        /// Fill colour for active cells. ReadIniFile falls back to "ffffe0" when no colour is
        /// stored.
        /// </summary>
        public Color BGColor = Color.LightYellow;
        public float ToleraceWid;

        public bool UseTolerance;
        public bool showDomain_outline = true;
        public Pen DomainOutLine = new Pen(Color.Gray, 1);
        /// <summary>
        /// Display-list handle for the background, or -1 when none is cached. Draw_BGDomain
        /// compiles a new list when this is zero or less, and ReDrawBG resets it.
        /// </summary>
        protected int m_glBG_id = -1;

        public EE_Surface_Oil(int id)
            : base(id)
        {
            this.m_type = LayerType.EE_Sal;
        }

        public EE_Surface_Oil(int id, Model model, Parameter.Parameter par, float[] data, bool interp)
            : base(id, model, par, data, interp, View3DType.None, null) { }

        public void Draw_BGDomain(Viewer viewer)
        {

            // Hiding the outline also skips the cell fill, because the method returns before any
            // drawing.
            if (!this.showDomain_outline || !this.m_visible)
            {
                return;
            }

            // Animation frames bypass the display list and redraw every active cell and outline
            // segment directly, with grid type 0.
            if (viewer.IsAnimate)
            {
                foreach (Cell cell in m_model.Grid.Cells)
                {
                    if (cell.IsActive == true)
                    {
                        cell.Draw(viewer, _toViewer, this.BGColor, cell.BELV, 0);
                    }
                }

                if (this.showDomain_outline)
                {
                    List<Polyline3D> DomainBoundaryLine = null;
                    if (m_model != null && DomainBoundaryLine == null)
                    {
                        // The outline is rebuilt from the grid on every call; it is not cached.
                        DomainBoundaryLine = m_model.Grid.Outline();
                    }

                    foreach (Polyline3D part in DomainBoundaryLine)
                    {
                        part.Style = this.DomainOutLine;
                        part.DrawLinearLines(viewer, _toViewer);
                    }
                }
            }
            else
            {
                if (this.m_glBG_id <= 0)
                {
                    int gridType = 0;

                    if (viewer.IsAnimate == false)
                    {
                        this.m_glBG_id = GL.GenLists(1);
                        // CompileAndExecute draws the cells and outline while recording them, so
                        // the building call also renders.
                        GL.NewList(m_glBG_id, ListMode.CompileAndExecute);
                    }
                    foreach (Cell cell in m_model.Grid.Cells)
                    {
                        if (cell.IsActive == true)
                        {
                              cell.Draw(viewer, _toViewer, this.BGColor, cell.BELV, gridType);
                        }
                    }
                    if (this.showDomain_outline)
                    {
                        List<Polyline3D> DomainBoundaryLine = null;
                        if (m_model != null && DomainBoundaryLine == null)
                        {
                            DomainBoundaryLine = m_model.Grid.Outline();
                        }

                        foreach (Polyline3D part in DomainBoundaryLine)
                        {
                            part.Style = this.DomainOutLine;
                            viewer.DrawOutline(this.DomainOutLine, part, _toViewer);
                        }
                    }
                    if (viewer.IsAnimate == false)
                    {
                        GL.EndList();
                    }
                }
                // The cached list is replayed here. If the call throws, the handle is reset to -1
                // so that the next call compiles a fresh list.
                if (this.m_glBG_id >= 0)
                {
                    try
                    {
                        GL.CallList(this.m_glBG_id);
                    }
                    catch
                    {
                        this.m_glBG_id = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Frees the background display list, if one exists, and marks it absent so that it is
        /// rebuilt on the next draw.
        /// </summary>
        public void ReDrawBG()
        {
            if (this.m_glBG_id > 0) GL.DeleteLists(this.m_glBG_id, 1);
            this.m_glBG_id = -1;
        }
        /// <summary>
        /// The transformations are refreshed before drawing so that _toViewer is current. The
        /// background is drawn before base.Draw so the surface renders over it. When the base list
        /// is missing, the background list is dropped as well, so both are rebuilt together.
        /// </summary>
        public override void Draw(Viewer viewer)
        {
            this.UpdateTransformations(viewer);
            if (this.m_gl_id == -1)
            {
                this.ReDrawBG();
            }
            this.Draw_BGDomain(viewer);
            base.Draw(viewer);
        }

        /// <summary>
        /// Writes key=value lines after the base layer's lines: colour, outline flag, pen and
        /// tolerance settings.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);
            IniFile.WriteColor(fo, "BGColor={0}", this.BGColor);
            fo.WriteLine("showDomain_outline={0}", this.showDomain_outline);
            IniFile.WritePen(fo, "DomainOutLine", this.DomainOutLine);
            fo.WriteLine("ToleraceWid={0}", this.ToleraceWid);
            fo.WriteLine("UseTolerance={0}", this.UseTolerance);

        }
        /// <summary>
        /// Stores only the outline flag and the tolerance settings, then the base values.
        /// </summary>
        public override void WriteIniFile(IniFile fi, string Section)
        {
            fi.WriteBoolean(Section, "showDomain_outline", this.showDomain_outline);
            fi.WriteBoolean(Section, "UseTolerance", this.UseTolerance);
            fi.WriteDouble(Section, "ToleraceWid", this.ToleraceWid);
            base.WriteIniFile(fi, Section);
        }

        public override void ReadIniFile(IniFile fi, string Section)
        {
            this.BGColor = fi.ReadColor(Section, "BGColor", "ffffe0");
            this.showDomain_outline = fi.ReadBoolean(Section, "showDomain_outline", true);
            // If no pen is stored, DomainOutLine falls back to the gray pen of the field
            // initializer.
            this.DomainOutLine = fi.ReadPen(Section, "DomainOutLine", null) ?? new Pen(Color.Gray, 1);
            // ToleraceWid defaults to 0, while UseTolerance defaults to true.
            this.ToleraceWid = (float)fi.ReadDouble(Section, "ToleraceWid", 0);
            this.UseTolerance = fi.ReadBoolean(Section, "UseTolerance", true);

            base.ReadIniFile(fi, Section);
            // Called after the base values are loaded, so the rebuild uses the settings just read.
            this.ReDraw();

        }
    }
}
