/*
 * Fills a grid from the layer's object list, lets Add File append rows and on OK checks every row
 * before replacing subObjects. The constructor writes times in the current culture, and OK parses
 * them the same way. m_tStart and m_tEnd are used three times: in the caption, as the time of a
 * newly added row, and as the inclusive bounds that OK checks. Cancel closes the dialog and leaves
 * subObjects as it was.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace EVRALIX.Common.OpenGL
{
	/// <summary>
	/// Dialog listing the time-varying sub-objects of a 3D overlay: for each, the time from which
	/// it shows (between the layer's start and end) and its model file. The layer's first object is
	/// the main object; the others are listed at open. On OK <see cref="subObjects"/> holds the
	/// rows with a file, in time order.
	/// </summary>
	public class frmTimeVariesObj : Form
	{
		/// <summary>
		/// Inclusive time bounds. With a start of 0 and an end of 10, a time of 10 passes and 10.5
		/// is refused.
		/// </summary>
		private readonly float m_tStart, m_tEnd;
		private readonly DataGridView dgvObjects = new DataGridView();
		private readonly Button btnBrowse = new Button();
		private readonly Button btnOK = new Button();
		private readonly Button btnCancel = new Button();

		public List<(float, string)> subObjects = new List<(float, string)>();

		public frmTimeVariesObj(List<object> objects, float tStart, float tEnd)
		{
			m_tStart = tStart;
			m_tEnd = tEnd;
			Text = string.Format("Time Varying Objects ({0} - {1})", tStart, tEnd);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(520, 300);

			dgvObjects.SetBounds(8, 8, 504, 244);
			dgvObjects.Columns.Add("Time", "Time");
			dgvObjects.Columns.Add("File", "File");
			dgvObjects.Columns[0].Width = 90;
			dgvObjects.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			// Starts at 1 so the main object is left out. A null list gives an empty grid, and
			// entries that are not Object3D are skipped.
			for (int i = 1; objects != null && i < objects.Count; i++)
				if (objects[i] is Object3D o)
					dgvObjects.Rows.Add(o.TimeControl.ToString(CultureInfo.CurrentCulture), o.FilePath);

			btnBrowse.SetBounds(8, 262, 90, 25); btnBrowse.Text = "Add File...";
			btnOK.SetBounds(356, 262, 75, 25); btnOK.Text = "OK";
			btnCancel.SetBounds(437, 262, 75, 25); btnCancel.Text = "Cancel"; btnCancel.DialogResult = DialogResult.Cancel;
			btnBrowse.Click += btnBrowse_Click;
			btnOK.Click += btnOK_Click;
			Controls.AddRange(new Control[] { dgvObjects, btnBrowse, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			using (var ofd = new OpenFileDialog { Filter = "Collada Files (*.dae)|*.dae|All Files (*.*)|*.*" })
			{
				if (ofd.ShowDialog(this) == DialogResult.OK)
					dgvObjects.Rows.Add(m_tStart.ToString(CultureInfo.CurrentCulture), ofd.FileName);
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			var list = new List<(float, string)>();
			foreach (DataGridViewRow row in dgvObjects.Rows)
			{
				if (row.IsNewRow) continue;
				string file = row.Cells[1].Value as string;
				// Rows without a file are dropped before their time is checked, so an invalid time
				// on such a row raises no warning.
				if (string.IsNullOrWhiteSpace(file)) continue;
				if (!float.TryParse(Convert.ToString(row.Cells[0].Value), out float t) || t < m_tStart || t > m_tEnd)
				{
					MessageBox.Show(this, string.Format("The time of {0} must be a number from {1} to {2}.", file, m_tStart, m_tEnd),
						Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// Returning before DialogResult is set keeps the dialog open and subObjects
					// unchanged, so the user can correct the row.
					return;
				}
				list.Add((t, file));
			}
			// List.Sort is not stable, so rows that share a time may come out in either order.
			list.Sort((a, b) => a.Item1.CompareTo(b.Item1));
			subObjects = list;
			DialogResult = DialogResult.OK;
		}
	}
}
