/*
 * Shows a CurvilinearGrid's cells as a map in grid-index space inside an OpenGL control, and lets
 * the user zoom, pan and pick cells. The constructor calls Update, which reads the grid size and
 * per-cell DX/DY arrays, sets an index-space Bounds with an m_gap margin and builds the axis
 * labels. The glControl1 Load, Resize and Paint handlers then fit m_viewer to those bounds and
 * redraw. Mouse and key handlers change m_viewer.Bounds through _fromViewer and _toViewer, and
 * each calls UpdateView before invalidating. A left click in the default mode hit-tests cells in
 * GetObjectAt and fills lblCellInfo through ShowCellInfo.
 */
#pragma warning disable IDE1006
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System.Collections.Generic;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Geometry;
using ProjNet.CoordinateSystems.Transformations;
using DrawMode = EVRALIX.Common.Enums.DrawMode;

namespace GridPlus
{
	public class frmCellMap : System.Windows.Forms.Form
	{
		/// <summary>
		/// Full extent in index units, including the m_gap margin; ViewFullExtent returns to it.
		/// </summary>
		protected EVRALIX.Bounds m_bounds = new EVRALIX.Bounds();
		protected CurvilinearGrid m_grd;
		protected EVRALIX.Common.OpenGL.View2D m_viewer = new EVRALIX.Common.OpenGL.View2D();
		protected DrawMode m_draw = DrawMode.None;
		/// <summary>
		/// Drag anchor in world (index) units, set on MouseDown and the wheel; panning offsets the
		/// view by m_prev minus m_current.
		/// </summary>
		protected Point3D m_prev = new Point3D(0, 0, 0);
		protected Point3D m_last = new Point3D(0, 0, 0);
		protected Point3D m_current = new Point3D(0, 0, 0);
		protected bool m_view_changed = false;
		protected MouseMode m_active_mode = MouseMode.NONE;
		/// <summary>
		/// Mode chosen with the middle button and a modifier key; MouseUp resets it to NONE, while
		/// m_active_mode persists from the toolbar.
		/// </summary>
		protected MouseMode m_temp_mode = MouseMode.NONE;
		protected bool m_showgrid = false;
		/// <summary>
		/// Keyboard cursor cell moved by the arrow keys; it is separate from the clicked selection
		/// held in grdnode.
		/// </summary>
		protected Point m_node = Point.Empty;
		protected Pen m_gridline = new Pen(Color.Silver, 1);
		protected Color m_active = Color.SkyBlue;
		protected bool gl_loaded = false;
		/// <summary>
		/// Display list id; a negative value makes DrawGridLines draw in immediate mode, and a
		/// failed CallList resets it to -1.
		/// </summary>
		protected int m_glid = -1;
		protected ICoordinateTransformation _toViewer;
		protected ICoordinateTransformation _fromViewer;
		protected int m_IC, m_JC;
		protected int m_IStep = 1;
		protected int m_JStep = 1;
		/// <summary>
		/// Largest DX and DY over active cells, computed by Update; irregular drawing scales every
		/// cell against these, so the biggest cell spans one full index unit.
		/// </summary>
		protected float m_DX;
		protected float m_DY;
		/// <summary>
		/// When true, every cell is drawn as a unit square centred on (i, j), whatever its real
		/// size.
		/// </summary>
		protected bool m_IsRegular = true;
		/// <summary>
		/// Per-cell sizes indexed [i, j], filled by Update and read for drawing and for the dX, dY
		/// line in the info label.
		/// </summary>
		protected double[,] cell_dx, cell_dy;
		protected bool m_showblock = true;
		protected bool m_showLabels = true;
		protected bool m_cell_outline = true;
		protected Pen m_line = new Pen(Color.Gray, 1);
		protected LabelList m_label_list = new LabelList();
		private System.Windows.Forms.NumericUpDown nudStep = new NumericUpDown();
		/// <summary>
		/// Margin in index units added on each side of the grid when the bounds are set.
		/// </summary>
		protected int m_gap = 8;
		protected bool m_MoveCellInfo = false;
		/// <summary>
		/// Mouse position inside lblCellInfo at the moment it was pressed, used as the grab offset
		/// while dragging the label.
		/// </summary>
		protected int m_oldX, m_oldY;

		protected GridBlock m_block;
		/// <summary>
		/// Selected node outlined in red by DrawSelection; ShowCellInfo and SetCell update it.
		/// </summary>
		protected GridNode grdnode;
		protected object m_selectedObject = null;

		/// <summary>
		/// Raised by SetCell and MoveCell with the GridNode passed as sender and null args.
		/// </summary>
		public System.EventHandler ShowGridNode;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private OpenTK.WinForms.GLControl glControl1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.ToolStripStatusLabel lblStatus;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
		private System.Windows.Forms.ToolStripStatusLabel lblCoords;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
		private System.Windows.Forms.ToolStripButton btnZoomExt;
		private System.Windows.Forms.ToolStripButton btnZoomRect;
		private System.Windows.Forms.ToolStripButton btnPan;
		private System.Windows.Forms.ToolStripButton btnSelectCell;
		private System.Windows.Forms.ToolStripButton btnGirdLines;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton btnSaveGraphics;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.Label lblCellInfo;


		public EVRALIX.Bounds Bounds
		{
			get { return m_bounds; }
			set { m_bounds = value; }
		}

		public int StepI
		{
			get { return m_IStep; }
			set
			{
				m_IStep = value;
				GenerateLabels();
			}
		}

		public int StepJ
		{
			get { return m_JStep; }
			set
			{
				m_JStep = value;
				GenerateLabels();
			}
		}

		/// <summary>
		/// InitializeComponent must run first so that toolStrip1 exists, and Update must run before
		/// nudStep.Maximum because it sets m_IC and m_JC. The toolbar holds ten designer items, so
		/// the spin box inserted at index 10 lands after the "Label Step:" label.
		/// </summary>
		public frmCellMap(CurvilinearGrid grd)
			: base()
		{
			InitializeComponent();
			m_grd = grd;
			Update();
			nudStep.Value = 1;
			nudStep.KeyDown += NudStep_KeyDown;
			nudStep.ValueChanged += NudStep_ValueChanged;
			nudStep.Minimum = 1;
			nudStep.Maximum = Math.Max(m_IC, m_JC);
			toolStrip1.Items.Insert(10, new ToolStripControlHost(nudStep));

			this.Text = string.Format("Cell Map [{0}]", m_grd.Name);
		}

		/// <summary>
		/// Enter re-applies the current spin value even when it has not changed, so ValueChanged
		/// would not fire.
		/// </summary>
		private void NudStep_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				NudStep_ValueChanged(sender, null);
			}
		}

		/// <summary>
		/// One spin value drives both axes but is clamped separately. For example, with 50, m_IC 30
		/// and m_JC 80, StepI becomes 30 and StepJ 50. Each setter rebuilds the labels.
		/// </summary>
		private void NudStep_ValueChanged(object sender, EventArgs e)
		{
			var value = (int)nudStep.Value;
			if (value < 1)
				value = 1;
			else if (value > m_IC)
				value = m_IC;
			StepI = value;

			value = (int)nudStep.Value;
			if (value < 1)
				value = 1;
			else if (value > m_JC)
				value = m_JC;
			StepJ = value;

			glControl1.Invalidate();
		}

		/// <summary>
		/// Cells span indices 0..NX-2 by 0..NY-2, so the loops stop one short of NX and NY. Only
		/// active cells count toward m_DX and m_DY, which stay 0 when no cell is active. For NX =
		/// 100 the X limits become -8 to 108.
		/// </summary>
		public void Update()
		{

			m_IC = m_grd.NX;
			m_JC = m_grd.NY;
			m_DX = 0;
			m_DY = 0;
			double[] vector;

			cell_dx = m_grd.GetGridProperties(GridProperties.DX, out vector, true);
			cell_dy = m_grd.GetGridProperties(GridProperties.DY, out vector, true);
			for (int j = 0; j < m_grd.NY - 1; j++)
			{
				for (int i = 0; i < m_grd.NX - 1; i++)
				{
					if (m_grd.CellActive(i, j))
					{
						if (m_DX < cell_dx[i, j]) m_DX = (float)cell_dx[i, j];
						if (m_DY < cell_dy[i, j]) m_DY = (float)cell_dy[i, j];
					}
				}
			}


			Bounds.SetLimX(-m_gap, m_IC + m_gap);
			Bounds.SetLimY(-m_gap, m_JC + m_gap);
			GenerateLabels();
		}

		/// <summary>
		/// gl_loaded gates the Resize, Paint and mouse handlers until the GL context exists. The
		/// wheel handler is only hooked here, after that point.
		/// </summary>
		private void glControl1_Load(object sender, System.EventArgs e)
		{
			gl_loaded = true;

			glControl1.MakeCurrent();

			m_bounds.SetLimX(-m_gap, m_grd.NX + m_gap);
			m_bounds.SetLimY(-m_gap, m_grd.NY + m_gap);

			m_viewer.Bounds.Assign(m_bounds.Transform(_fromViewer));
			UpdateView();

			glControl1.MouseWheel += glControl1_MouseWheel;
		}

		private void glControl1_Resize(object sender, System.EventArgs e)
		{
			if (!gl_loaded) return;
			glControl1.MakeCurrent();
			m_viewer.SetView(glControl1.ClientRectangle, false);
			UpdateView();
			glControl1.Invalidate();
		}

		/// <summary>
		/// Draw order matters: filled cells first, then outlines, zoom box and labels, and the
		/// selection last so it stays on top. Lighting is disabled for the flat 2D drawing, and the
		/// saved LightOn state is put back only if it was on.
		/// </summary>
		private void glControl1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (!gl_loaded) return;
			glControl1.MakeCurrent();

			bool light = Light.LightOn;

			GL.Disable(EnableCap.StencilTest);
			GL.Disable(EnableCap.Lighting);
			GL.Disable(EnableCap.ColorMaterial);
			GL.ClearColor(1.0f, 1.0f, 1.0f, 0.0f);
			GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

			// Map
			DrawCellMap(m_viewer);

			//Grid Lines
			DrawGridLines();

			DrawCursor();

			// Labels are drawn after the map so that they are not hidden by the cell fill.
			DrawLabels();

			// Selection
			DrawSelection();

			if (light) Light.LightOn = true;

			GL.Flush();
			glControl1.SwapBuffers();
		}

		/// <summary>
		/// Reference direction text is drawn even when m_showLabels is false.
		/// </summary>
		public void DrawLabels()
		{
			// Labels
			if (m_showLabels)
			{
				m_label_list.Draw(m_viewer, _toViewer, false);
			}
			// Draw Reference Direction Labels always on top
			m_viewer.DrawText2DH(_toViewer);
		}

		/// <summary>
		/// Builds the axis labels in index units, skipping index 0. Row labels sit at x = -0.25,
		/// right-aligned so they end left of column 0, and column labels sit at y = -0.25. With
		/// m_JC = 10 and step 3, the rows get 3, 6 and 9. Both steps must be at least 1, or a loop
		/// never advances.
		/// </summary>
		public void GenerateLabels()
		{
			TextLabel tLabel;
			System.Drawing.Font font = new Font(StringConstants.FontName, 8.0f);
			LabelStyle style = new LabelStyle
			{
				Align = TextAlignment.MiddleLeft,
				Font = font
			};
			LabelStyle style2 = new LabelStyle
			{
				Align = TextAlignment.MiddleRight,
				Font = font
			};
			PointF dspt = new PointF(0, 0);
			PointF nogap = new PointF(0, 0);
			m_label_list.Clear();
			for (int j = 0; j <= m_JC; j += m_JStep)
			{
				if (j == 0) continue;
				tLabel = new TextLabel(-0.25, j, 0, j.ToString());
				tLabel.Offset = nogap;
				tLabel.Style = style2;
				m_label_list.Add(tLabel);
			}
			for (int i = 0; i <= m_IC; i += m_IStep)
			{
				if (i == 0) continue;
				tLabel = new TextLabel(i, -0.25, 0, i.ToString());
				tLabel.Offset = dspt;
				tLabel.Style = style;
				m_label_list.Add(tLabel);
			}
		}

		/// <summary>
		/// m_block is drawn only while a cell is selected. DrawCell sets its own width and colour
		/// from the pen.
		/// </summary>
		public void DrawSelection()
		{
			GL.LineWidth(2);
			GL.Color3(Color.Red);

			if (grdnode != null)
			{
				if (grdnode != null)
					this.DrawCell(m_viewer, grdnode, new Pen(Color.Red, 2));
				if (m_block != null)
					m_block.Draw(m_viewer, _toViewer);
			}
		}

		public void DrawBlocks(Viewer viewer)
		{
		}

		/// <summary>
		/// The outline is a square centred on (I, J) with half-size 0.5, so neighbouring cells
		/// share edges. In irregular mode the half-width is 0.5 * dx / m_DX; for example, dx 50
		/// with m_DX 200 gives 0.125.
		/// </summary>
		public void DrawCell(View2D viewer, GridNode node, Pen pen)
		{
			int[] xsgn = new int[] { -1, 1, 1, -1 };
			int[] ysgn = new int[] { -1, -1, 1, 1 };

			var dur = 0.5f;
			var dul = 0.5f;
			int i1 = node.I;
			int j1 = node.J;

			if (!m_IsRegular)
			{
				dur = (0.5f / m_DX) * (float)cell_dx[i1, j1];
				dul = (0.5f / m_DY) * (float)cell_dy[i1, j1];
			}

			GL.LineWidth(pen.Width);
			GL.Color3(pen.Color);
			GL.Begin(PrimitiveType.LineLoop);
			for (int i = 0; i < 4; i++)
				viewer.Vertex(i1 + (xsgn[i] * dur), j1 + (ysgn[i] * dul), 0, _toViewer);
			GL.End();

		}

		/// <summary>
		/// Only the rubber-band rectangle is drawn, from the drag anchor to the current point,
		/// while a zoom box drag is in progress.
		/// </summary>
		private void DrawCursor()
		{
			int[] xsgn = { 0, 1, 1, 0 };
			int[] ysgn = { 0, 0, 1, 1 };
			int i1 = m_node.X;
			int j1 = m_node.Y;


			GL.LineWidth(1);
			if (m_draw == DrawMode.ZoomBox)
				m_viewer.DrawRectangle(m_prev, m_current, Color.Black, _toViewer);
		}

		/// <summary>
		/// Active cells get black outlines; inactive cells get gray ones only while grid lines are
		/// toggled on. The corner sign tables trace the same squares as DrawCell, walking
		/// counter-clockwise from the lower left.
		/// </summary>
		public void DrawGridLines()
		{
			int[] xsgn = { -1, 1, 1, -1 };
			int[] ysgn = { -1, -1, 1, 1 };

			var dgx = 0.5f;
			var dgy = 0.5f;

			Color gcolor;
			float dcx = 1;
			float dcy = 1;

			if (!m_IsRegular)
			{
				dgx = 0.5f / m_DX;
				dgy = 0.5f / m_DY;
			}

			// Immediate-mode path; a display list id of 0 or less takes it.
			if (m_glid <= 0)
			{
				if (m_cell_outline && m_line.Width > 0 && m_line.Color != Color.Transparent)
				{
					GL.LineWidth(m_line.Width);


					for (int j = 0; j < m_grd.NY - 1; j++)
					{
						for (int i = 0; i < m_grd.NX - 1; i++)
						{
							if (m_grd.CellActive(i, j))
							{
								if (!m_IsRegular)
								{
									dcx = dgx * (float)cell_dx[i, j];
									dcy = dgy * (float)cell_dy[i, j];
								}
								else
								{
									dcx = dgx;
									dcy = dgy;
								}

								gcolor = Color.Black;
								GL.Color3(gcolor);
								GL.Begin(PrimitiveType.LineLoop);
								for (int k = 0; k < 4; k++)
								{
									m_viewer.Vertex(i + (xsgn[k] * dcx), j + (ysgn[k] * dcy), 0, _toViewer);
								}
								GL.End();
							}
							else if (m_showgrid)
							{
								if (!m_IsRegular)
								{
									dcx = dgx * (float)cell_dx[i, j];
									dcy = dgy * (float)cell_dy[i, j];
								}
								else
								{
									dcx = dgx;
									dcy = dgy;
								}

								gcolor = Color.Gray;
								GL.Color3(gcolor);
								GL.Begin(PrimitiveType.LineLoop);
								for (int k = 0; k < 4; k++)
								{
									m_viewer.Vertex(i + (xsgn[k] * dcx), j + (ysgn[k] * dcy), 0, _toViewer);
								}
								GL.End();
							}
						}
					}

				}

				// Draw Layer Boundary
				GL.LineWidth(1);
				// Magenta frame around all cells, from -0.5 to m_IC - 1.5 on x. With NX = 100 that
				// is -0.5 to 98.5, the outer edges of cells 0 and 98.
				GL.Color3(Color.Magenta);
				GL.Begin(PrimitiveType.LineLoop);
				m_viewer.Vertex(xsgn[0] * dgx, ysgn[0] * dgy, 0, _toViewer);
				m_viewer.Vertex(xsgn[1] * dgx + m_IC - 2, ysgn[1] * dgy, 0, _toViewer);
				m_viewer.Vertex(xsgn[2] * dgx + m_IC - 2, ysgn[2] * dgy + m_JC - 2, 0, _toViewer);
				m_viewer.Vertex(xsgn[3] * dgx, ysgn[3] * dgy + m_JC - 2, 0, _toViewer);
				GL.End();
			}

			// A list that fails to replay is forgotten, so later paints fall back to immediate
			// drawing.
			if (m_glid >= 0)
			{
				try
				{
					GL.CallList(m_glid);
				}
				catch
				{
					m_glid = -1;
				}
			}

		}

		/// <summary>
		/// Fills each active cell with a light yellow quad the same size as its outline, so
		/// inactive cells show the white background.
		/// </summary>
		public void DrawCellMap(Viewer viewer)
		{
			int[] xsgn = { -1, 1, 1, -1 };
			int[] ysgn = { -1, -1, 1, 1 };

			var dgx = 0.5f;
			var dgy = 0.5f;

			Color gcolor;
			Color cBack = Color.LightYellow;
			Color cGrid = m_showgrid ? Color.LightGray : Color.White;

			float dcx = 1;
			float dcy = 1;

			if (!m_IsRegular)
			{
				dgx = 0.5f / m_DX;
				dgy = 0.5f / m_DY;
			}

			// Back Polygons
			GL.Begin(PrimitiveType.Quads);
			for (int j = 0; j < m_grd.NY - 1; j++)
			{
				for (int i = 0; i < m_grd.NX - 1; i++)
				{
					if (m_grd.CellActive(i, j))
					{
						if (!m_IsRegular)
						{
							dcx = dgx * (float)cell_dx[i, j];
							dcy = dgy * (float)cell_dy[i, j];
						}
						else
						{
							dcx = dgx;
							dcy = dgy;
						}

						gcolor = cBack;
						GL.Begin(PrimitiveType.Quads);
						GL.Color3(gcolor);
						for (int k = 0; k < 4; k++)
						{
							viewer.Vertex(i + (xsgn[k] * dcx), j + (ysgn[k] * dcy), 0, _toViewer);
						}
						GL.End();
					}
				}
			}
		}

		/// <summary>
		/// Select gives the form focus, so arrow keys reach it after a click. All three drag points
		/// get the same click position, so a drag starts with zero offset. The world point is
		/// computed before the gl_loaded check.
		/// </summary>
		private void glControl1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Select();

			glControl1.MakeCurrent();
			Rectangle vp = glControl1.ClientRectangle;
			var X = e.X;
			var Y = vp.Height - e.Y;
			Point3D p = m_viewer.ScreenToWorld(e.Location, _fromViewer);

			if (!gl_loaded) return;

			m_prev.Assign(p);
			m_last.Assign(p);
			m_current.Assign(p);

			// In zoom box mode the press starts the rubber band; in pan mode it arms panning. Any
			// other mode, including the select tool, hides the info label and hit-tests the click.
			if (e.Button == MouseButtons.Left)//zoombox
			{
				switch (m_active_mode)
				{
					case MouseMode.ZOOMBOX:
						m_draw = DrawMode.ZoomBox;
						m_view_changed = true;
						return;
					case MouseMode.PAN:
						m_view_changed = true;
						return;
					default:
						lblCellInfo.Visible = false;
						SelectObject(p);
						return;
				}
			}
			else if (e.Button == MouseButtons.Middle)//either
			{

				var currentCursor = Cursor;

				// Modifiers are compared exactly, so a combination such as Shift+Ctrl matches none
				// of these branches. The cursor is put back to its previous shape before the
				// method returns.
				if (Control.ModifierKeys == Keys.Shift)
				{
					m_temp_mode = MouseMode.PAN;
					Cursor = Cursors.SizeAll;
					m_view_changed = true;
				}
				else if (Control.ModifierKeys == Keys.Alt)
				{
					m_temp_mode = MouseMode.ZOOMBOX;
					Cursor = Cursors.Cross;
					m_view_changed = true;
					m_draw = DrawMode.ZoomBox;
				}
				else if (Control.ModifierKeys == Keys.Control)
				{
					m_temp_mode = MouseMode.ZOOMBOX;
					Cursor = Cursors.Cross;
					m_view_changed = true;
					m_draw = DrawMode.ZoomBox;
				}

				Cursor = currentCursor;
			}
		}

		/// <summary>
		/// Scans every active cell, builds the same square that is drawn for it, and returns the
		/// first one containing the point, wrapping Nodes[i, j] as a Node selection. In regular
		/// mode, (3.2, 4.7) lies in cell i 3 (2.5..3.5), j 5 (4.5..5.5). It returns null when the
		/// point lies in no active cell.
		/// </summary>
		private SelectedObject GetObjectAt(Point3D pt, float tolerance)
		{
			float hdiv = 0.5f;
			float vdiv = 0.5f;
			float dx = 1f, dy = 1f;
			int[] xsgn = new int[] { -1, 1, 1, -1 };
			int[] ysgn = new int[] { -1, -1, 1, 1 };

			if (!m_IsRegular)
			{
				hdiv = (0.5f / m_DX);
				vdiv = (0.5f / m_DY);
			}

			for (int j = 0; j < m_grd.NY - 1; j++)
			{
				for (int i = 0; i < m_grd.NX - 1; i++)
				{
					if (m_grd.CellActive(i, j))
					{
						if (!m_IsRegular)
						{
							dx = hdiv * (float)cell_dx[i, j];
							dy = vdiv * (float)cell_dy[i, j];
						}
						else
						{
							dx = hdiv;
							dy = vdiv;
						}

						GridNode[] nodes = new GridNode[4];
						Point3D[] pts = new Point3D[4];
						for (int k = 0; k < 4; k++)
							pts[k] = new Point3D(i + (xsgn[k] * dx), j + (ysgn[k] * dy), 0);
						if (Geometry.InsidePolygon(pt, pts))
						{
							return new SelectedObject(ObjectType.Node, m_grd, m_grd.Nodes[i, j], 0);
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// A miss stores null, and ShowCellInfo then returns early, so grdnode keeps its previous
		/// node and the info label stays hidden.
		/// </summary>
		private void SelectObject(Point3D pt)
		{
			float tol = (float)m_viewer.Distance(4, _fromViewer);
			var g = GetObjectAt(pt, tol);
			m_selectedObject = g;
			glControl1.Invalidate();
			ShowCellInfo();

		}

		/// <summary>
		/// Indices are shown 1-based. A longitude above 180 is shifted by 360, so 200 becomes
		/// 160°W, and zero counts as W or S. Projected X, Y lines are added only when the grid
		/// gives a UTM transformation and the coordinates are valid in its coordinate system.
		/// </summary>
		private void ShowCellInfo()
		{
			var info = "";
			SelectedObject selected = (SelectedObject)m_selectedObject;
			if (selected == null) return;
			GridNode node = (GridNode)selected.Objects[0];
			if (node != null)
			{
				grdnode = node;
				info = $"Grid Cell: {node.I + 1}, {node.J + 1}" +
				 $"\nCell Code: {node.Code}" +
				 $"\nNode Flag: {node.Flag}";

				var lng = node.X;
				var lat = node.Y;

				if (lng > 180) lng -= 360;
				if (lat > 90) lat -= 180;

				string s1 = lng > 0 ? "E" : "W";
				string s2 = lat > 0 ? "N" : "S";
				info += $"\nLon,Lat: {Math.Abs(lng):F6}°{s1}, {Math.Abs(lat):F6}°{s2}";

				var utmTransformation = node.Grid.GetTransformationToUTM();
				var x = lng; var y = lat;

				if (utmTransformation != null &&
					EVRALIX.Cartography.IsCoordinatesValid(lng, lat, m_grd.CoordSys))
				{
					(x, y) = EVRALIX.Cartography.Transform(utmTransformation, lng, lat);
					info += $"\nX, Y (m): {x:F3}, {y:F3}";
				}

				double dx = cell_dx[node.I, node.J];
				double dy = cell_dy[node.I, node.J];
				info += $"\ndX, dY (m): {dx:F3}, {dy:F3}";
			}

			lblCellInfo.Text = info;
			lblCellInfo.Visible = true;
		}

		/// <summary>
		/// In either zoom box mode the view becomes the rectangle dragged from m_prev to m_current,
		/// converted into viewer space. The draw modes Infinite, InfiniteArc and Polygon are left
		/// active; every other mode ends with the release.
		/// </summary>
		private void glControl1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_view_changed = false;
			if (m_active_mode == MouseMode.ZOOMBOX ||
				m_temp_mode == MouseMode.ZOOMBOX)
			{
				EVRALIX.Bounds ext = new EVRALIX.Bounds(m_prev, m_current);
				m_viewer.Bounds.Assign(ext.Transform(_toViewer));
				UpdateView();
			}
			if (m_draw != DrawMode.None)
			{
				if (m_draw != DrawMode.Infinite && m_draw != DrawMode.InfiniteArc && m_draw != DrawMode.Polygon)
					m_draw = DrawMode.None;
				glControl1.Invalidate();
			}

			m_temp_mode = MouseMode.NONE;
		}

		private void glControl1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point3D p = m_viewer.ScreenToWorld(e.Location, _fromViewer);
			if (!gl_loaded) return;
			m_current.Assign(p);


			// The view is shifted by the anchor-to-cursor offset while m_prev stays fixed. For
			// example, a drag from x 10 to 12 moves the bounds by -2, so x 10 is under the cursor
			// again.
			if (m_view_changed && (m_active_mode == MouseMode.PAN || m_temp_mode == MouseMode.PAN))
			{
				EVRALIX.Bounds ext = m_viewer.Bounds.Transform(_fromViewer);
				ext.Offset(m_prev.X - m_current.X, m_prev.Y - m_current.Y, 0);
				m_viewer.Bounds.Assign(ext.Transform(_toViewer));
				UpdateView();
			}
			if (m_view_changed || m_draw != DrawMode.None)
			{
				glControl1.Invalidate();
			}

			// The status bar shows the cursor position truncated to whole grid indices.
			lblCoords.Text = string.Format("{0}, {1}", (int)p.X, (int)p.Y);
		}

		private void glControl1_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!gl_loaded) return;
			glControl1.MakeCurrent();

			Point3D p = m_viewer.ScreenToWorld(e.Location, _fromViewer);
			m_prev.Assign(p);
			PointF pt = e.Location;

			// Zooms about the cursor point. One notch up (Delta 120) gives a ratio of 0.9, moving
			// each bound 10% toward the point. One notch down gives 1/0.9, about 1.111, which
			// undoes it exactly.
			double ratio;
			if (e.Delta > 0)
			{
				ratio = 1 - ((double)e.Delta / 1200);
			}
			else
			{
				ratio = 1 / (1 + ((double)e.Delta / 1200));
			}
			EVRALIX.Bounds b = m_viewer.Bounds.Transform(_fromViewer);
			b.Min.Assign((ratio * b.Min.X) + ((1d - ratio) * p.X), (ratio * b.Min.Y) + ((1d - ratio) * p.Y), -1d);
			b.Max.Assign((ratio * b.Max.X) + ((1d - ratio) * p.X), (ratio * b.Max.Y) + ((1d - ratio) * p.Y), -1d);

			m_viewer.Bounds.Assign(b.Transform(_toViewer));
			UpdateView();
			glControl1.Invalidate();
		}

		/// <summary>
		/// Plain arrows move the keyboard cursor cell, and Shift+arrows pan by 20% of the view.
		/// Ctrl+plus and Ctrl+minus zoom by 20% per side, Ctrl+E shows the full extent, and Alt+L
		/// toggles grid lines.
		/// </summary>
		private void glControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			bool reset = false;
			switch (e.KeyCode)
			{
				case Keys.Up:
					if (e.Modifiers == Keys.Shift)
						ChangeZoom(0, 0.2f, 0, 0.2f);
					else
					{
						MoveCell(0, 1);
						reset = true;
					}
					e.Handled = true;
					break;
				case Keys.Down:
					if (e.Shift)
						ChangeZoom(0, -0.2f, 0, -0.2f);
					else
					{
						MoveCell(0, -1);
						reset = true;
					}
					e.Handled = true;
					break;
				case Keys.Left:
					if (e.Shift)
						ChangeZoom(-0.2f, 0, -0.2f, 0);
					else
					{
						MoveCell(-1, 0);
						reset = true;
					}
					e.Handled = true;
					break;
				case Keys.Right:
					if (e.Shift)
						ChangeZoom(0.2f, 0, 0.2f, 0);
					else
					{
						MoveCell(1, 0);
						reset = true;
					}
					e.Handled = true;
					break;
				case Keys.Oemplus:
					if (e.Control)
						ChangeZoom(0.2f, 0.2f, -0.2f, -0.2f);
					break;
				case Keys.OemMinus:
					if (e.Control)
						ChangeZoom(-0.2f, -0.2f, 0.2f, 0.2f);
					break;
				case Keys.E:
					if (e.Control)
						ViewFullExtent();
					break;
				case Keys.L:
					if (e.Alt)
						btnGirdLines_Click(sender, e);
					break;
			}
		}

		/// <summary>
		/// Arrow keys, with or without Shift, are consumed here whichever child control has focus,
		/// before any KeyDown handler sees them. Every other key goes to the base implementation.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool reset = false;
			switch (keyData)
			{
				case Keys.Shift | Keys.Up:
					ChangeZoom(0, 0.2f, 0, 0.2f);
					return true;
				case Keys.Shift | Keys.Down:
					ChangeZoom(0, -0.2f, 0, -0.2f);
					return true;
				case Keys.Shift | Keys.Left:
					ChangeZoom(-0.2f, 0, -0.2f, 0);
					return true;
				case Keys.Shift | Keys.Right:
					ChangeZoom(0.2f, 0, 0.2f, 0);
					return true;

				case Keys.Up:
					MoveCell(0, 1);
					reset = true;
					return true;
				case Keys.Down:
					MoveCell(0, -1);
					reset = true;
					return true;
				case Keys.Left:
					MoveCell(-1, 0);
					reset = true;
					return true;
				case Keys.Right:
					MoveCell(1, 0);
					reset = true;
					return true;
				default:
					return base.ProcessCmdKey(ref msg, keyData);
			}
		}

		/// <summary>
		/// grdnode follows the new cell only when the node exists and ShowGridNode has a
		/// subscriber.
		/// </summary>
		public void SetCell(int x, int y)
		{
			m_node.X = x;
			m_node.Y = y;
			glControl1.Invalidate();

			GridNode node = m_grd.Node(x, y);
			if (node != null && ShowGridNode != null)
			{
				ShowGridNode(node, null);
				grdnode = node;
			}
		}

		/// <summary>
		/// The cursor is not clamped to the grid; the event is raised only when Node returns a node
		/// for the new indices.
		/// </summary>
		public void MoveCell(int dirI, int dirJ)
		{
			m_node.X += dirI;
			m_node.Y += dirJ;
			glControl1.Invalidate();

			GridNode node = m_grd.Node(m_node.X, m_node.Y);
			if (node != null && ShowGridNode != null)
			{
				ShowGridNode(node, null);
			}
		}

		/// <summary>
		/// Each argument is a fraction of the current width or height added to one bound. Equal
		/// shifts on min and max pan the view, opposite shifts zoom it. For example, with width
		/// 100, (0.2, 0.2, -0.2, -0.2) moves min up by 20 and max down by 20, leaving width 60.
		/// </summary>
		private void ChangeZoom(float sx1, float sy1, float sx2, float sy2)
		{
			EVRALIX.Bounds b = m_viewer.Bounds.Transform(_fromViewer);
			var minx = b.Min.X;
			var miny = b.Min.Y;
			var maxx = b.Max.X;
			var maxy = b.Max.Y;
			var lenx = maxx - minx;
			var leny = maxy - miny;
			b.Min.Assign(minx + sx1 * lenx, miny + sy1 * leny, -1);
			b.Max.Assign(maxx + sx2 * lenx, maxy + sy2 * leny, -1);
			m_viewer.Bounds.Assign(b.Transform(_toViewer));
			UpdateView();
			glControl1.Invalidate();
		}

		/// <summary>
		/// The full extent is assigned without passing through _toViewer.
		/// </summary>
		public void ViewFullExtent()
		{
			m_viewer.Bounds.Assign(m_bounds);
			UpdateView();
			glControl1.Invalidate();
		}
		/// <summary>
		/// Must follow every change to m_viewer.Bounds so the projection uses the new extent and
		/// the current client size.
		/// </summary>
		private void UpdateView()
		{
			Rectangle vp = glControl1.ClientRectangle;
			m_viewer.SetView(vp, false);
		}

		/// <summary>
		/// Any mode without a case here falls back to NONE with the default cursor and the "Ready"
		/// status.
		/// </summary>
		public void ChangeMouseModeState(MouseMode mode)
		{
			m_active_mode = mode;

			switch (m_active_mode)
			{
				case MouseMode.ZOOMBOX:
					this.Cursor = Cursors.Cross;
					lblStatus.Text = "Zoom In";
					break;
				case MouseMode.PAN:
					this.Cursor = Cursors.SizeAll;
					lblStatus.Text = "Pan";
					break;
				case MouseMode.SELECT_NODE:
					this.Cursor = Cursors.Hand;
					lblStatus.Text = "Select a Grid Cell";
					break;
				case MouseMode.SELECT_NODES:
					this.Cursor = Cursors.Hand;
					lblStatus.Text = "Hold Mouse to Select a Range of Cells";
					break;
				case MouseMode.EDIT_ACTIVE:
					this.Cursor = Cursors.Hand;
					lblStatus.Text = "Activate/Deactivate Cell";
					break;
				default:
					m_active_mode = MouseMode.NONE;
					this.Cursor = Cursors.Default;
					lblStatus.Text = "Ready";
					break;
			}
		}

		/// <summary>
		/// The Zoom, Pan and Select buttons share this handler. CheckOnClick has already toggled
		/// Checked, so a checked button switches to the mode in its Tag, and unchecking it returns
		/// to NONE.
		/// </summary>
		private void btnSelectCell_Click(object sender, System.EventArgs e)
		{
			ToolStripButton btn = (ToolStripButton)sender;
			if (btn.Checked == true)
			{
				ResetToolStripCheck(toolStrip1);
				btn.Checked = true;
				var tag = Convert.ToInt32(btn.Tag);
				ChangeMouseModeState((MouseMode)tag);
			}
			else
			{
				ChangeMouseModeState(MouseMode.NONE);
			}

		}

		/// <summary>
		/// Only buttons with a positive Tag, the mode buttons, are unchecked; untagged buttons
		/// convert to 0 and keep their state.
		/// </summary>
		private void ResetToolStripCheck(ToolStrip control)
		{
			// Reset Edit Buttons
			foreach (var tli in control.Items)
			{
				if (tli is ToolStripButton)
				{
					ToolStripButton btn = (ToolStripButton)tli;
					var tag = Convert.ToInt32(btn.Tag);
					if (tag > 0 ) btn.Checked = false;
				}
			}
		}

		private void btnZoomExt_Click(object sender, System.EventArgs e)
		{
			ViewFullExtent();
		}

		private void btnGirdLines_Click(object sender, System.EventArgs e)
		{
			m_showgrid = !m_showgrid;
			glControl1.Invalidate();
			btnGirdLines.Checked = m_showgrid;
		}

		/// <summary>
		/// Captures the GL control. With border set, it captures the whole window and draws the map
		/// centred horizontally and three quarters of the way down the vertical slack.
		/// </summary>
		public virtual Bitmap GetBitmap(bool border = false)
		{
			Bitmap bm;
			Bitmap bm1 = new EVRALIX.Common.Graphics.ControlsCapture(this.glControl1).Capture();
			Graphics g = Graphics.FromImage(bm1);
			if (border)
			{
				bm = EVRALIX.Common.SystemHelpers.WinCapture.PrintWindow(Handle, 0, 0);
				g = Graphics.FromImage(bm);
				g.DrawImage(bm1, new PointF((bm.Width - bm1.Width) / 2, (bm.Height - bm1.Height) * 3 / 4));
			}
			else
			{
				bm = bm1;
			}
			return bm;
		}

		/// <summary>
		/// The image format is chosen from the extension of the file name the user picked.
		/// </summary>
		private void btnSaveGraphics_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog sfd1 = new SaveFileDialog();
			sfd1.Filter = "Images|*.png;*.jpg;*.jpeg;*.gif;*.tiff;*.bmp|All files|*.*";
			if (sfd1.ShowDialog(this) == DialogResult.OK)
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				using (Bitmap bm = GetBitmap(false))
				{
					var format = EVRALIX.Common.FileFormats.ImageLib.GetImageFormat(sfd1.FileName);
					bm.Save(sfd1.FileName, format);
				}
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		private void frmCellMap_Load(object sender, EventArgs e)
		{
			int step = int.MinValue;

			using (Graphics g = Graphics.FromImage(new Bitmap(1, 1)))
			{
				SizeF size = g.MeasureString(m_IC.ToString(), this.glControl1.Font);
				step = Math.Max(step, (int)((float)m_IC / (this.glControl1.Width / size.Width)) + 1);
				StepI = step;

				size = g.MeasureString(m_JC.ToString(), this.glControl1.Font);
				step = Math.Max(step, (int)((float)m_JC / (this.glControl1.Height / size.Height)) + 1);
				StepJ = step;
			}

			lblCellInfo.Visible = false;
			if (step < 1) step = 1;

			nudStep.Value = step;

			m_viewer.InitializeTextWriter(this.glControl1.ClientRectangle);
			m_viewer.Bounds.Assign(m_bounds.Transform(_toViewer));
			UpdateView();
			glControl1.Invalidate();
			// The viewer is exposed through the control's Tag.
			glControl1.Tag = m_viewer;

		}

		private void lblCellInfo_MouseDown(object sender, MouseEventArgs e)
		{
			m_MoveCellInfo = true;
			m_oldX = e.X;
			m_oldY = e.Y;
		}

		/// <summary>
		/// e.X and e.Y are relative to the label, which moves with the mouse, so subtracting the
		/// grab offset keeps the same point under the pointer.
		/// </summary>
		private void lblCellInfo_MouseMove(object sender, MouseEventArgs e)
		{
			if (!m_MoveCellInfo) return;
			lblCellInfo.Location = new Point(lblCellInfo.Location.X - (m_oldX - e.X), lblCellInfo.Location.Y - (m_oldY - e.Y));
			lblCellInfo.Refresh();
		}

		private void lblCellInfo_MouseUp(object sender, MouseEventArgs e)
		{
			m_MoveCellInfo = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The Tags "1", "2" and "3" on the zoom, pan and select buttons are the mode values read
		/// by btnSelectCell_Click and ResetToolStripCheck. lblCellInfo is added to Controls first,
		/// which keeps it in front of glControl1.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCellMap));
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
			this.lblCoords = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.btnSelectCell = new System.Windows.Forms.ToolStripButton();
			this.btnZoomRect = new System.Windows.Forms.ToolStripButton();
			this.btnPan = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.btnZoomExt = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.btnGirdLines = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.btnSaveGraphics = new System.Windows.Forms.ToolStripButton();
			this.glControl1 = new OpenTK.WinForms.GLControl();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.lblCellInfo = new System.Windows.Forms.Label();
			this.statusStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusStrip1
			// 
			this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripStatusLabel1,
			this.lblStatus,
			this.toolStripStatusLabel3,
			this.lblCoords,
			this.toolStripStatusLabel2});
			this.statusStrip1.Location = new System.Drawing.Point(0, 440);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
			this.statusStrip1.Size = new System.Drawing.Size(710, 26);
			this.statusStrip1.TabIndex = 0;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.AutoSize = false;
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(100, 21);
			this.toolStripStatusLabel1.Text = "Status:";
			// 
			// lblStatus
			// 
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(298, 21);
			this.lblStatus.Spring = true;
			// 
			// toolStripStatusLabel3
			// 
			this.toolStripStatusLabel3.AutoSize = false;
			this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
			this.toolStripStatusLabel3.Size = new System.Drawing.Size(100, 21);
			this.toolStripStatusLabel3.Text = "X,Y:";
			// 
			// lblCoords
			// 
			this.lblCoords.AutoSize = false;
			this.lblCoords.Name = "lblCoords";
			this.lblCoords.Size = new System.Drawing.Size(151, 21);
			// 
			// toolStripStatusLabel2
			// 
			this.toolStripStatusLabel2.AutoSize = false;
			this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
			this.toolStripStatusLabel2.Size = new System.Drawing.Size(50, 21);
			// 
			// toolStrip1
			// 
			this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnSelectCell,
			this.btnZoomRect,
			this.btnPan,
			this.toolStripSeparator1,
			this.btnZoomExt,
			this.toolStripSeparator2,
			this.btnGirdLines,
			this.toolStripSeparator3,
			this.btnSaveGraphics,
			this.toolStripLabel1});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(710, 27);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// btnSelectCell
			// 
			this.btnSelectCell.Checked = true;
			this.btnSelectCell.CheckOnClick = true;
			this.btnSelectCell.CheckState = System.Windows.Forms.CheckState.Checked;
			this.btnSelectCell.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSelectCell.Image = global::GridPlus.Properties.Resources._11;
			this.btnSelectCell.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSelectCell.Name = "btnSelectCell";
			this.btnSelectCell.Size = new System.Drawing.Size(24, 24);
			this.btnSelectCell.Tag = "3";
			this.btnSelectCell.Text = "Select a Grid Cell";
			this.btnSelectCell.Click += new System.EventHandler(this.btnSelectCell_Click);
			// 
			// btnZoomRect
			// 
			this.btnZoomRect.CheckOnClick = true;
			this.btnZoomRect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnZoomRect.Image = global::GridPlus.Properties.Resources._9;
			this.btnZoomRect.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnZoomRect.Name = "btnZoomRect";
			this.btnZoomRect.Size = new System.Drawing.Size(24, 24);
			this.btnZoomRect.Tag = "1";
			this.btnZoomRect.Text = "Zoom In";
			this.btnZoomRect.ToolTipText = "Zoom";
			this.btnZoomRect.Click += new System.EventHandler(this.btnSelectCell_Click);
			// 
			// btnPan
			// 
			this.btnPan.CheckOnClick = true;
			this.btnPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPan.Image = global::GridPlus.Properties.Resources._771;
			this.btnPan.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPan.Name = "btnPan";
			this.btnPan.Size = new System.Drawing.Size(24, 24);
			this.btnPan.Tag = "2";
			this.btnPan.Text = "Pan";
			this.btnPan.ToolTipText = "Pan";
			this.btnPan.Click += new System.EventHandler(this.btnSelectCell_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
			// 
			// btnZoomExt
			// 
			this.btnZoomExt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnZoomExt.Image = global::GridPlus.Properties.Resources._8;
			this.btnZoomExt.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnZoomExt.Name = "btnZoomExt";
			this.btnZoomExt.Size = new System.Drawing.Size(24, 24);
			this.btnZoomExt.Text = "View Full Extent";
			this.btnZoomExt.ToolTipText = "Zoom to Full Extents";
			this.btnZoomExt.Click += new System.EventHandler(this.btnZoomExt_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
			// 
			// btnGirdLines
			// 
			this.btnGirdLines.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnGirdLines.Image = ((System.Drawing.Image)(resources.GetObject("btnGirdLines.Image")));
			this.btnGirdLines.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnGirdLines.Name = "btnGirdLines";
			this.btnGirdLines.Size = new System.Drawing.Size(24, 24);
			this.btnGirdLines.Text = "Toggle Grid Lines On/Off";
			this.btnGirdLines.Click += new System.EventHandler(this.btnGirdLines_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
			// 
			// btnSaveGraphics
			// 
			this.btnSaveGraphics.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSaveGraphics.Image = global::GridPlus.Properties.Resources._111;
			this.btnSaveGraphics.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSaveGraphics.Name = "btnSaveGraphics";
			this.btnSaveGraphics.Size = new System.Drawing.Size(24, 24);
			this.btnSaveGraphics.Text = "Save Graphics";
			this.btnSaveGraphics.Click += new System.EventHandler(this.btnSaveGraphics_Click);
			// 
			// glControl1
			// 
			this.glControl1.BackColor = System.Drawing.Color.Black;
			this.glControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.glControl1.Location = new System.Drawing.Point(0, 27);
			this.glControl1.Name = "glControl1";
			this.glControl1.Size = new System.Drawing.Size(710, 413);
			this.glControl1.TabIndex = 2;
			this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
			this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
			this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
			this.glControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseDown);
			this.glControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseMove);
			this.glControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseUp);
			this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(70, 24);
			this.toolStripLabel1.Text = " Label Step: ";
			// 
			// lblCellInfo
			// 
			this.lblCellInfo.AutoSize = true;
			this.lblCellInfo.BackColor = System.Drawing.Color.Yellow;
			this.lblCellInfo.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCellInfo.Location = new System.Drawing.Point(329, 227);
			this.lblCellInfo.Name = "lblCellInfo";
			this.lblCellInfo.Size = new System.Drawing.Size(52, 13);
			this.lblCellInfo.TabIndex = 12;
			this.lblCellInfo.Text = "lblCellInfo";
			this.lblCellInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblCellInfo_MouseDown);
			this.lblCellInfo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblCellInfo_MouseMove);
			this.lblCellInfo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lblCellInfo_MouseUp);
			// 
			// frmCellMap
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(710, 466);
			this.Controls.Add(this.lblCellInfo);
			this.Controls.Add(this.glControl1);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.statusStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "frmCellMap";
			this.Text = "Cell Map";
			this.Load += new System.EventHandler(this.frmCellMap_Load);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
#pragma warning restore IDE1006
