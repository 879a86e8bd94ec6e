/*
 * Loads a scatter layer's Point3D objects into an X, Y, Z grid, one row per point in the layer's
 * order. On OK it parses every row before touching the layer, so one bad cell leaves the points
 * unchanged. Rows are matched to points by position: leading rows overwrite existing points in
 * place, surplus points at the end are removed, and extra rows become new points. The layer then
 * redraws and the manager, if there is one, refreshes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;

namespace EVRALIX.Common.ViewLayers.Settings
{
	/// <summary>
	/// Table of a scatter layer's points (X, Y, Z), editable in place. OK writes the rows back to
	/// the points (rows added at the end become new points, deleted rows remove theirs) and
	/// redraws the layer.
	/// </summary>
	public class frmScatterDataEdit : Form
	{
		private readonly ScatterLayer m_layer;
		private readonly LayerManager m_manager;
		private readonly List<Point3D> m_points;
		private readonly DataGridView dgvData = new DataGridView();
		private readonly Button btnOK = new Button { Text = "OK" };
		private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

		public frmScatterDataEdit(ScatterLayer layer, LayerManager manager)
		{
			m_layer = layer;
			m_manager = manager;
			// Snapshot of the points as the dialog opens; btnOK_Click matches row i to
			// m_points[i], so this list must stay in row order.
			m_points = layer.Objects.OfType<Point3D>().ToList();
			Text = "Scatter Data - " + layer.Name;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 420);
			dgvData.SetBounds(8, 8, 404, 366);
			dgvData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			dgvData.Columns.Add("X", "X");
			dgvData.Columns.Add("Y", "Y");
			dgvData.Columns.Add("Z", "Z");
			foreach (var p in m_points)
				dgvData.Rows.Add(p.X, p.Y, p.Z);
			btnOK.SetBounds(256, 384, 75, 25);
			btnCancel.SetBounds(337, 384, 75, 25);
			btnOK.Anchor = btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.Click += btnOK_Click;
			Controls.AddRange(new Control[] { dgvData, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			var values = new List<double[]>();
			foreach (DataGridViewRow row in dgvData.Rows)
			{
				// The grid's blank entry row holds no data and is not a point.
				if (row.IsNewRow) continue;
				var v = new double[3];
				for (int k = 0; k < 3; k++)
				{
					// An empty cell becomes an empty string, which fails the parse and reports the
					// 1-based row, e.g. "Row 3: Z is not a number."
					if (!double.TryParse(Convert.ToString(row.Cells[k].Value), out v[k]))
					{
						MessageBox.Show(this, string.Format("Row {0}: {1} is not a number.", row.Index + 1, dgvData.Columns[k].HeaderText),
							Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
				}
				values.Add(v);
			}
			// Points beyond the edited rows were deleted; rows beyond the points are new.
			for (int i = values.Count; i < m_points.Count; i++)
				m_layer.Objects.Remove(m_points[i]);
			// With 5 points and 3 rows, points 4 and 5 are removed and 1 to 3 reassigned; with 3
			// points and 5 rows, 3 are reassigned and 2 added.
			for (int i = 0; i < values.Count; i++)
			{
				if (i < m_points.Count)
					m_points[i].Assign(values[i][0], values[i][1], values[i][2]);
				else
					m_layer.Objects.Add(new Point3D(values[i][0], values[i][1], values[i][2]));
			}
			m_layer.ReDraw();
			m_manager?.RefreshData(null);
			DialogResult = DialogResult.OK;
		}
	}
}
