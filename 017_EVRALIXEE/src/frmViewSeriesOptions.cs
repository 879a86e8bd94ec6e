/*
 * Builds a three-tab dialog that edits Boolean masks for series, layers and classes, plus two
 * combine options, all held in public fields that the caller sets. The caller fills the lists and
 * masks and calls ShowSeries, ShowValue and ShowClasses, which build the check lists from them and
 * size the masks as needed. It may then hide tabs or combo boxes and show the dialog. Only OK
 * copies the checks and combo choices back, so after Cancel the fields keep what the Show methods
 * left in them.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    /// <summary>
    /// Chooses what a data-series plot shows: the series, the layers and the classes to draw, and
    /// whether the layers (iLyrOpt) and the classes (iClsOpt) are totalled (0), averaged (1) or drawn
    /// one by one (2). The editors set the lists and masks before ShowDialog and read the masks and
    /// options back after OK.
    /// </summary>
    public class frmViewSeriesOptions : frmBase
    {
        /// <summary>The check-box column with a check-all header, as the grids of EVRALIX.Controls have it.</summary>
        public class GridViewCheckBoxColumn : EVRALIX.Controls.GridViewCheckBoxColumn
        {
        }

        public object m_series, m_cseries;                  // the active series
        public IList m_lstseries, m_lstcseries;             // all series of the editor
        /// <summary>
        /// Masks parallel to the list items, where entry i is true when item i is checked. They are
        /// read when the lists are built and written back by ReadChoices.
        /// </summary>
        public bool[] isSeries, isLayers, isClasses;
        /// <summary>
        /// Indexes into Total, Average and Each. A value outside 0..2 is clamped when shown.
        /// </summary>
        public int iLyrOpt, iClsOpt;
        /// <summary>
        /// When this is positive and isLayers is null, it sets how many layers ShowValue lists.
        /// </summary>
        public int numberOfColumnsInImportFile;

        private readonly Model m_model;
        private readonly bool m_selectActive;
        private readonly TabControl tabOptions = new TabControl { Dock = DockStyle.Fill };
        private readonly TabPage tabSeries = new TabPage("Series"), tabLayers = new TabPage("Layer"), tabClasses = new TabPage("Class");
        private readonly CheckedListBox lstSeries = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly CheckedListBox lstLayers = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly CheckedListBox lstClasses = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly ComboBox cbxLyrOpt = new ComboBox { Dock = DockStyle.Bottom, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cbxClsOpt = new ComboBox { Dock = DockStyle.Bottom, DropDownStyle = ComboBoxStyle.DropDownList };

        /// <param name="selectActive">The active series (m_series or m_cseries) is checked in the series list.</param>
        public frmViewSeriesOptions(Model model, bool selectActive, DataSeriesType type)
        {
            m_model = model;
            m_selectActive = selectActive;
            Text = "Plot Options: " + type;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 360);

            // The item order fixes the option codes, because SelectedIndex 0, 1 or 2 is stored
            // as-is in iLyrOpt and iClsOpt.
            string[] opts = { "Total", "Average", "Each" };
            cbxLyrOpt.Items.AddRange(opts);
            cbxClsOpt.Items.AddRange(opts);
            tabSeries.Controls.Add(lstSeries);
            tabLayers.Controls.Add(lstLayers);
            // The list is added before the bottom-docked combo box, so WinForms docks the combo
            // first and the list fills what is left. The form's tab control and button panel
            // follow the same order.
            tabLayers.Controls.Add(cbxLyrOpt);
            tabClasses.Controls.Add(lstClasses);
            tabClasses.Controls.Add(cbxClsOpt);
            tabOptions.TabPages.AddRange(new[] { tabSeries, tabLayers, tabClasses });

            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);
            Controls.Add(tabOptions);
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            // The OK click runs before ShowDialog returns, so the caller sees the updated masks.
            // Cancel skips ReadChoices.
            btnOK.Click += (s, e) => ReadChoices();
        }

        /// <summary>Lists the series of m_lstseries (or m_lstcseries) under the given title.</summary>
        public void ShowSeries(string title)
        {
            // m_lstseries wins when both lists are set. With neither, the tab is left empty and
            // isSeries is not touched.
            IList list = m_lstseries ?? m_lstcseries;
            tabSeries.Text = title;
            lstSeries.Items.Clear();
            if (list == null) return;
            if (isSeries == null || isSeries.Length != list.Count)
                isSeries = Resize(isSeries, list.Count);
            object active = m_series ?? m_cseries;
            for (int i = 0; i < list.Count; i++)
            {
                string name = list[i] is DataSeries ds ? ds.Name : list[i]?.ToString();
                // An item is checked if its mask entry is set or, with selectActive, if it is the
                // very same object as the active series. Labels are one-based, so index 2 shows as
                // "3: name".
                lstSeries.Items.Add(string.Format("{0}: {1}", i + 1, name), isSeries[i] || (m_selectActive && ReferenceEquals(list[i], active)));
            }
        }

        /// <summary>Lists the layers (isLayers, else the columns of the import file, else the model's layers) under the given title.</summary>
        public void ShowValue(string title)
        {
            // A set isLayers fixes the count; otherwise the count comes from the import file's
            // columns, then the grid's KC, then 1. For example, with no mask, no import columns
            // and KC 5, there are five layers, all checked because Resize fills with true.
            int n = isLayers?.Length ?? (numberOfColumnsInImportFile > 0 ? numberOfColumnsInImportFile : m_model?.Grid?.KC ?? 1);
            isLayers = Resize(isLayers, n, true);
            tabLayers.Text = title;
            lstLayers.Items.Clear();
            for (int k = 0; k < n; k++)
                lstLayers.Items.Add(string.Format("{0} {1}", title, k + 1), isLayers[k]);
            // Clamps the stored option, so 5 shows as Each and -1 as Total.
            cbxLyrOpt.SelectedIndex = Math.Max(0, Math.Min(2, iLyrOpt));
        }

        /// <summary>Lists the classes of the active series with the one at index checked.</summary>
        public void ShowClasses(Model model, int index, string title)
        {
            // The count comes from the mask, else from ClassCnt when m_cseries is a
            // ConcentrationDataSeries, else it is 1.
            int n = isClasses?.Length ?? (m_cseries as ConcentrationDataSeries)?.ClassCnt ?? 1;
            isClasses = Resize(isClasses, n);
            // The class at index is set in the mask itself before OK, so it stays set whatever the
            // dialog returns. An index outside 0..n-1 is ignored.
            if (index >= 0 && index < n) isClasses[index] = true;
            tabClasses.Text = title;
            lstClasses.Items.Clear();
            for (int c = 0; c < n; c++)
                lstClasses.Items.Add(string.Format("{0} {1}", title, c + 1), isClasses[c]);
            cbxClsOpt.SelectedIndex = Math.Max(0, Math.Min(2, iClsOpt));
        }

        public void ShowClassTab(bool show)
        {
            if (!show) tabOptions.TabPages.Remove(tabClasses);
            else if (!tabOptions.TabPages.Contains(tabClasses)) tabOptions.TabPages.Add(tabClasses);
        }

        public void ShowPlotOpts(bool show) => cbxLyrOpt.Visible = show;

        public void ShowClassOpts(bool show) => cbxClsOpt.Visible = show;

        private void ReadChoices()
        {
            // Each loop stops at the shorter of list and mask, so a mask longer than its list
            // keeps its extra entries.
            for (int i = 0; i < lstSeries.Items.Count && i < isSeries.Length; i++) isSeries[i] = lstSeries.GetItemChecked(i);
            if (isLayers != null)
                for (int k = 0; k < lstLayers.Items.Count && k < isLayers.Length; k++) isLayers[k] = lstLayers.GetItemChecked(k);
            if (isClasses != null)
                for (int c = 0; c < lstClasses.Items.Count && c < isClasses.Length; c++) isClasses[c] = lstClasses.GetItemChecked(c);
            // SelectedIndex is -1 only when nothing is selected, and then the old option stays.
            if (cbxLyrOpt.SelectedIndex >= 0) iLyrOpt = cbxLyrOpt.SelectedIndex;
            if (cbxClsOpt.SelectedIndex >= 0) iClsOpt = cbxClsOpt.SelectedIndex;
        }

        /// <summary>
        /// Returns mask itself when its length is already n. Otherwise it makes a new array that
        /// keeps the leading entries and fills the rest. For example, {true,false} resized to 4
        /// with fill true gives {true,false,true,true}, and resized to 1 gives {true}.
        /// </summary>
        private static bool[] Resize(bool[] mask, int n, bool fill = false)
        {
            if (mask != null && mask.Length == n) return mask;
            bool[] r = new bool[n];
            for (int i = 0; i < n; i++) r[i] = mask != null && i < mask.Length ? mask[i] : fill;
            return r;
        }
    }
}
