/*
 * Lists the host's direct child controls first, then the overlay rows, as one checked list.
 * m_items keeps the matching object for each entry at the same index. ApplyVisibility walks both
 * by index and pushes each checkbox state to its item. OK applies the changes and closes the
 * dialog. Apply applies them and keeps it open. Cancel closes without applying anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers.Controls
{
    /// <summary>
    /// Window controls dialog of the views and charts: one checkbox per floating control placed on
    /// the host (scale bar, legend, color bars...) and per overlay row the view adds, checked when
    /// it is shown. Apply and OK set the visibility; Apply raises OnApply.
    /// </summary>
    public class frmWinCtrl : Form
    {
        /// <summary>
        /// A view overlay listed in the dialog: its name, and how to read and set its visibility.
        /// </summary>
        public class OverlayRow
        {
            public string Name { get; }
            public Func<bool> IsVisible { get; }
            public Action<bool> SetVisible { get; }

            public OverlayRow(string name, Func<bool> isVisible, Action<bool> setVisible)
            {
                Name = name;
                IsVisible = isVisible;
                SetVisible = setVisible;
            }

            public override string ToString() => Name;
        }

        /// <summary>Raised when Apply is pressed, after the visibility is set.</summary>
        public event EventHandler OnApply;

        /// <summary>
        /// May be null. In that case only overlay rows are listed, and nothing is invalidated.
        /// </summary>
        private readonly Control m_host;
        /// <summary>
        /// Holds each Control or OverlayRow in the same order and count as lstControls.Items. The
        /// index match is what lets ApplyVisibility find an item's checkbox.
        /// </summary>
        private readonly List<object> m_items = new List<object>();
        private readonly CheckedListBox lstControls = new CheckedListBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnApply = new Button();
        private readonly Button btnCancel = new Button();

        public frmWinCtrl(Control host, IEnumerable<OverlayRow> overlayRows = null)
        {
            m_host = host;
            InitializeComponent();

            if (host != null)
            {
                foreach (Control ctl in host.Controls)
                {
                    m_items.Add(ctl);
                    // Labelled by Text, or by Name when Text is empty. The initial check mirrors
                    // the control's current visibility.
                    lstControls.Items.Add(string.IsNullOrEmpty(ctl.Text) ? ctl.Name : ctl.Text, ctl.Visible);
                }
            }
            foreach (OverlayRow row in overlayRows ?? Enumerable.Empty<OverlayRow>())
            {
                m_items.Add(row);
                lstControls.Items.Add(row.Name, row.IsVisible());
            }
        }

        private void ApplyVisibility()
        {
            for (int i = 0; i < m_items.Count; i++)
            {
                bool visible = lstControls.GetItemChecked(i);
                // Controls are always assigned. An overlay's setter is called only when its state
                // actually differs from the checkbox.
                if (m_items[i] is Control ctl)
                    ctl.Visible = visible;
                else if (m_items[i] is OverlayRow row && row.IsVisible() != visible)
                    row.SetVisible(visible);
            }
            // Repaints the host so the shown or hidden overlays appear at once.
            m_host?.Invalidate();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ApplyVisibility();
            DialogResult = DialogResult.OK;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            ApplyVisibility();
            // Raised after the visibility is applied, so handlers see the new state.
            OnApply?.Invoke(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            lstControls.CheckOnClick = true;
            lstControls.Dock = DockStyle.Top;
            lstControls.Height = 200;

            btnOK.Text = "OK";
            btnOK.SetBounds(40, 210, 75, 25);
            btnOK.Click += btnOK_Click;
            btnApply.Text = "Apply";
            btnApply.SetBounds(125, 210, 75, 25);
            btnApply.Click += btnApply_Click;
            btnCancel.Text = "Cancel";
            btnCancel.SetBounds(210, 210, 75, 25);
            btnCancel.DialogResult = DialogResult.Cancel;

            ClientSize = new System.Drawing.Size(300, 245);
            Controls.Add(lstControls);
            Controls.Add(btnOK);
            Controls.Add(btnApply);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Window Controls";
            ResumeLayout(false);
        }
    }
}
