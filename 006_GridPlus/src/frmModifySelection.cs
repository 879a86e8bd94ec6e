/*
 * Reads the Z of every selected object into a list, then writes back a new Z for each one from a
 * function picked by the radio buttons. Because all old values are read before any is written, the
 * average mode sees the values as they were. Apply is shared by the Apply and OK buttons, and OK
 * closes the dialog only when Apply succeeds. After each write the owning layer is marked modified
 * and redrawn, and then OnModified is raised.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;

namespace GridPlus
{
    /// <summary>
    /// Changes the elevation (Z) of every object of a multiple selection: grid nodes, points,
    /// or the cells of a DEM (selected by index). The value is set, added or multiplied, or set
    /// to the average of the selection. Apply changes the data and raises OnModified; OK does
    /// the same and closes.
    /// </summary>
    public class frmModifySelection : Form
    {
        private readonly Selection m_sel;
        private readonly RadioButton rdbSet = new RadioButton { Text = "Set to", Checked = true };
        private readonly RadioButton rdbAdd = new RadioButton { Text = "Add" };
        private readonly RadioButton rdbMultiply = new RadioButton { Text = "Multiply by" };
        private readonly RadioButton rdbAverage = new RadioButton { Text = "Set to the average of the selection" };
        private readonly TextBox txtValue = new TextBox { Text = "0" };
        private readonly Button btnApply = new Button { Text = "Apply" };
        private readonly Button btnOK = new Button { Text = "OK" };
        private readonly Button btnCancel = new Button { Text = "Close", DialogResult = DialogResult.Cancel };

        public event EventHandler OnModified;

        public frmModifySelection(Selection sel)
        {
            m_sel = sel;
            Text = "Modify Selection";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new Label { Text = string.Format("{0} selected", sel?.Count ?? 0), Left = 12, Top = 10, Width = 260 });
            rdbSet.SetBounds(12, 34, 100, 22);
            rdbAdd.SetBounds(12, 58, 100, 22);
            rdbMultiply.SetBounds(12, 82, 100, 22);
            rdbAverage.SetBounds(12, 106, 260, 22);
            txtValue.SetBounds(120, 57, 150, 22);
            btnApply.SetBounds(35, 140, 75, 25);
            btnOK.SetBounds(116, 140, 75, 25);
            btnCancel.SetBounds(197, 140, 75, 25);
            ClientSize = new Size(284, 177);
            Controls.AddRange(new Control[] { rdbSet, rdbAdd, rdbMultiply, rdbAverage, txtValue, btnApply, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            btnApply.Click += (s, e) => Apply();
            btnOK.Click += (s, e) => { if (Apply()) DialogResult = DialogResult.OK; };
        }

        private bool Apply()
        {
            double v = 0;
            // In average mode the text box is ignored. In the other modes, text that is not a
            // number stops Apply before anything is changed, and it returns false so that OK keeps
            // the dialog open.
            if (!rdbAverage.Checked && !double.TryParse(txtValue.Text, out v))
            {
                MessageBox.Show(this, "Enter a number.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Each function gets the object's current Z, the list of old values and the object's
            // index. Only the average mode uses the list, and no mode uses the index.
            Func<double, List<double>, int, double> fun;
            if (rdbAdd.Checked) fun = (z, values, n) => z + v;
            else if (rdbMultiply.Checked) fun = (z, values, n) => z * v;
            else if (rdbAverage.Checked) fun = (z, values, n) => Average(values);
            else fun = (z, values, n) => v;
            // The whole list is read before the first write, so every object gets the same mean.
            // For example, Z values of 1, 2 and 6 all become 3 rather than a mean that shifts as
            // objects are changed.
            SetSelectionData(m_sel, GetSelectionData(m_sel), fun);
            if (m_sel?.Layer != null)
            {
                m_sel.Layer.IsModified = true;
                m_sel.Layer.ReDraw();
            }
            OnModified?.Invoke(this, EventArgs.Empty);
            return true;
        }

        private static double Average(List<double> values)
        {
            double sum = 0; int count = 0;
            // NaN entries are left out of the mean; these include objects of an unknown kind. If
            // no value is numeric, the result is NaN, and every node, point or DEM cell of the
            // selection is then set to NaN.
            foreach (double z in values)
                if (!double.IsNaN(z)) { sum += z; count++; }
            return count > 0 ? sum / count : double.NaN;
        }

        /// <summary>The Z of each selected object, in the order of the selection.</summary>
        public static List<double> GetSelectionData(Selection sel)
        {
            var values = new List<double>();
            // A null selection or object list gives an empty list, and SetSelectionData then
            // returns without changes.
            if (sel?.Objects == null) return values;
            foreach (object o in sel.Objects)
            {
                if (o is GridNode node) values.Add(node.Z);
                else if (o is Point3D pt) values.Add(pt.Z);
                else if (o is int idx && sel.Layer is DemLayer dem) values.Add(dem.GetData(idx));
                else values.Add(double.NaN);
            }
            return values;
        }

        /// <summary>
        /// Sets the Z of the n-th selected object to fun(Z, values, n): grid nodes and points
        /// directly, DEM cells (int indices) through the DEM layer.
        /// </summary>
        public static void SetSelectionData(Selection sel, List<double> values, Func<double, List<double>, int, double> fun)
        {
            if (sel?.Objects == null || fun == null) return;
            for (int n = 0; n < sel.Objects.Count; n++)
            {
                object o = sel.Objects[n];
                if (o is GridNode node) node.Z = fun(node.Z, values, n);
                else if (o is Point3D pt) pt.Z = fun(pt.Z, values, n);
                else if (o is int idx && sel.Layer is DemLayer dem) dem.SetData(idx, fun(dem.GetData(idx), values, n));
            }
        }
    }
}
