/*
 * Overlays the model grid with cell-index text and, optionally, red and blue lines joining each
 * cell centre to a neighbour, all drawn directly every frame. The display mode picks the L index
 * or "column,row" text, sampled every skip+1 columns and rows, and user labels added through
 * AddUserLabel are drawn on top. The settings are saved to and read from the layer's ini section
 * under matching keys.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.Parameter;
using OpenTK.Graphics.OpenGL;

namespace EVRALIX.EFDC
{
	public class EE_CellIndices : EFDC_Layer
	{ 
		protected Grid m_grid;
		protected bool m_south=false;
		protected bool m_east=false;
		protected int m_skip_i=0, m_skip_j=0;
		protected CellIndices m_mode=0;
		protected LabelList m_list=new LabelList(1);
		SolidBrush m_brush = new SolidBrush(Color.Black);
		/// <summary>
		/// Each setter clears the display list so that the changed setting takes effect on the next
		/// Draw.
		/// </summary>
		public int SkipI { get { return m_skip_i; } set { m_skip_i=value; ClearDisplayList(); } }
		public int SkipJ { get { return m_skip_j; } set { m_skip_j=value; ClearDisplayList(); } }
		public CellIndices DisplayMode { get { return m_mode; } set { m_mode=value; ClearDisplayList(); } }
		public bool ShowEast { get { return m_east; } set { m_east=value; ClearDisplayList(); } }
		public bool ShowSouth { get { return m_south; } set { m_south=value; ClearDisplayList(); } }

		public EE_CellIndices(int id, Grid grid, Parameter.Parameter par) : base(id)
		{
			m_grid=grid;
			m_model=grid.Model;
			m_par=par;
			UpdateCoordSys();
			InitContexMenu();
		}
		public override ContextMenuStrip InitContexMenu()
		{
			m_menu=new ContextMenuStrip();
			m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, ModifyDataClick));
			m_menu.Items.Add(new ToolStripMenuItem("Reset Custom List ...", null, ResetListClick));
			m_menu.Items.Add("-");
			m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
			return m_menu;
		}
		/// <summary>
		/// Only the user labels are removed; the index mode and the lines stay as they are.
		/// </summary>
		public void ResetListClick(object sender, EventArgs e)
		{
			ClearUserLabel();
		}
		public void AddUserLabel(TextLabel label)
		{
			m_list.Add(label);
		}
		public void ClearUserLabel()
		{
			m_list.Clear();
		}

		public override void Draw(Viewer viewer)
		{
			if (!m_visible) return;
			// Lines are lifted 0.1 above each cell's BELV so they sit just above the bed surface.
			float offset = 0.1f;
			UpdateTransformations(viewer);
			// A positive display-list id makes Draw return without drawing anything.
			if (m_gl_id > 0) return;

			// The east flag draws a red line from each cell centre to its West neighbour; cells
			// without that neighbour are skipped.
			if (m_east)
			{
				foreach (Cell c in m_grid.Cells)
				{
					Cell cneighbor = c.West;
					if (cneighbor != null)
						viewer.DrawLine(new Point3D(c.Xc, c.Yc, c.BELV + offset), new Point3D(cneighbor.Xc, cneighbor.Yc, cneighbor.BELV + offset), Color.Red, _toViewer);
				}
			}
			if (m_south)
			{
				foreach (Cell c in m_grid.Cells)
				{
					Cell cneighbor = c.South;
					if (cneighbor != null)
						viewer.DrawLine(new Point3D(c.Xc, c.Yc, c.BELV + offset), new Point3D(cneighbor.Xc, cneighbor.Yc, cneighbor.BELV + offset), Color.Blue, _toViewer);
				}
			}
			// The loops step by skip+1, so SkipI = 2 visits columns 1, 4, 7 and so on. Cells whose
			// Sub2Ind result is not positive are skipped, and the printed number is that result
			// plus one, so n = 5 shows "6".
			if (m_mode == CellIndices.ShowL)
				for (int j = 1; j <= m_grid.JC; j += m_skip_j + 1)
					for (int i = 1; i <= m_grid.IC; i += m_skip_i + 1)
					{
						int n = m_grid.Sub2Ind(i, j);
						if (n > 0)
						{
							Cell c = m_grid.Cell(n);
							viewer.WriteText(_toViewer, string.Format("{0}", n + 1), c.Xc, c.Yc, null, m_brush, TextAlign.MiddleCenter);
						}
					}
			else if (m_mode == CellIndices.ShowIJ)
				for (int j = 1; j <= m_grid.JC; j += m_skip_j + 1)
					for (int i = 1; i <= m_grid.IC; i += m_skip_i + 1)
					{
						int n = m_grid.Sub2Ind(i, j);
						if (n > 0)
						{
							Cell c = m_grid.Cell(n);
							// The text is the cell's own Col and Row, not the loop's i and j.
							viewer.WriteText(_toViewer, string.Format("{0},{1}", c.Col, c.Row), c.Xc, c.Yc, null, m_brush, TextAlign.MiddleCenter);
						}
					}
			//draw user labels
			foreach (TextLabel tl in m_list)
				viewer.WriteText(_toViewer, tl.Text, tl.Position.X + tl.Offset.X, tl.Position.Y + tl.Offset.Y, null, m_brush, TextAlign.MiddleCenter);

			// This leaves the GL colour set to black for whatever draws next.
			GL.Color3(Color.Black);
		}

		public override void Draw3D(Viewer viewer, bool selectionMode = false)
		{
			// The 3D view uses the same drawing as the 2D view.
			Draw(viewer);
		}


		#region Ini Layer File
		public override void WriteIniFile(StreamWriter fo, string section)
		{
			base.WriteIniFile(fo, section);
			fo.WriteLine("south={0}", m_south);
			fo.WriteLine("east={0}", m_east);
			fo.WriteLine("skip_i={0}", m_skip_i);
			fo.WriteLine("skip_j={0}", m_skip_j);
			// The mode is written as its integer value, and ReadIniFile casts it back to the enum.
			fo.WriteLine("mode={0}", (int)m_mode);
		}
		public override void ReadIniFile(IniFile fi, string section)
		{
			base.ReadIniFile(fi, section);
			m_south=fi.ReadBoolean(section, "south", false);
			m_east=fi.ReadBoolean(section, "east", false);
			m_skip_i=fi.ReadInteger(section, "skip_i", 0);
			m_skip_j=fi.ReadInteger(section, "skip_j", 0);
			m_mode=(CellIndices)fi.ReadInteger(section, "mode", 0);
			// The fields above are set directly, bypassing the setters that clear the display
			// list, so ReDraw is called here.
			ReDraw();
		}
		#endregion
	}
}
