/*
 * Fills a fixed-size dialog with one checkable item per column name of the given table, so item
 * positions match column positions; a null table leaves the list empty. FieldIdx is set only by
 * the OK click, so Cancel or closing the window leaves it the empty array.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.Common.Geometry.Settings
{
	/// <summary>
	/// Dialog that picks fields of a shapefile's attribute table. On OK <see cref="FieldIdx"/>
	/// holds the one-based column numbers of the ticked fields, in table order.
	/// </summary>
	public class frmShapeAttributes : Form
	{
		private readonly CheckedListBox lstFields = new CheckedListBox();
		private readonly Button btnOK = new Button();
		private readonly Button btnCancel = new Button();

		public int[] FieldIdx { get; private set; } = new int[0];

		public frmShapeAttributes(DataTable table)
		{
			Text = "Shape Attributes";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(260, 300);
			lstFields.SetBounds(8, 8, 244, 244);
			// A single click ticks an item, with no separate click to select it first.
			lstFields.CheckOnClick = true;
			if (table != null)
				foreach (DataColumn c in table.Columns)
					lstFields.Items.Add(c.ColumnName);
			btnOK.SetBounds(96, 262, 75, 25); btnOK.Text = "OK"; btnOK.DialogResult = DialogResult.OK;
			btnCancel.SetBounds(177, 262, 75, 25); btnCancel.Text = "Cancel"; btnCancel.DialogResult = DialogResult.Cancel;
			// Runs before the dialog closes with OK. Example: ticking the first and third columns
			// gives {1, 3}.
			btnOK.Click += (s, e) => FieldIdx = lstFields.CheckedIndices.Cast<int>().OrderBy(i => i).Select(i => i + 1).ToArray();
			Controls.AddRange(new Control[] { lstFields, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}
	}
}
