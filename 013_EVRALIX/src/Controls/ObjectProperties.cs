using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers.Controls;

namespace EVRALIX.Controls
{
    /// <summary>
    /// Floating panel that shows the properties of the object picked in a view (a cell, a polyline,
    /// a drifter…) as name/value rows. The object's Properties(control, obj) fills the grid (Data)
    /// and hooks Update; the Update button (Button) hands the edited rows back to it.
    /// </summary>
    public class ObjectProperties : EvralixControl
    {
        private readonly Panel pnlHeader = new Panel { Dock = DockStyle.Top, Height = 22, BackColor = SystemColors.ActiveCaption };
        private readonly Label lblCaption = new Label { Text = "Properties", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, ForeColor = SystemColors.ActiveCaptionText };
        private readonly Button btnHide = new Button { Text = "X", Dock = DockStyle.Right, Width = 22, FlatStyle = FlatStyle.Flat };
        private readonly DataGridView dgvProperties = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            RowHeadersWidth = 30
        };
        private readonly Panel pnlFooter = new Panel { Dock = DockStyle.Bottom, Height = 30 };
        private readonly Button btnUpdate = new Button { Text = "Update", Dock = DockStyle.Right, Enabled = false };

        public ObjectProperties()
        {
            dgvProperties.Columns.Add("ColName", "Property");
            dgvProperties.Columns.Add("ColValue", "Value");
            dgvProperties.Columns[0].ReadOnly = true;
            dgvProperties.CellValueChanged += (s, e) => OnValueChanged(this, e);
            btnHide.FlatAppearance.BorderSize = 0;
            btnHide.Click += (s, e) => Visible = false;
            btnUpdate.Click += (s, e) => OnUpdate(this, e);
            pnlHeader.Controls.Add(lblCaption);
            pnlHeader.Controls.Add(btnHide);
            pnlFooter.Controls.Add(btnUpdate);
            // The header and footer are moved (dragged) as the panel itself.
            pnlHeader.MouseDown += StartChange;
            pnlHeader.MouseMove += DoingChange;
            pnlHeader.MouseUp += EndChange;
            lblCaption.MouseDown += StartChange;
            lblCaption.MouseMove += DoingChange;
            lblCaption.MouseUp += EndChange;
            Controls.Add(dgvProperties);
            Controls.Add(pnlFooter);
            Controls.Add(pnlHeader);
            m_object = dgvProperties;
            m_label = lblCaption;
            m_button = btnUpdate;
        }
    }
}
