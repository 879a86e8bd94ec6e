/*
 * A modal dialog that edits a Material in place. The constructor copies the material's flag and
 * five values into the controls. OK copies the controls back into the same material through
 * btnOK_Click. Cancel writes nothing, so the material stays as it was.
 */
namespace EVRALIX.EFDC
{
    using System;
    using System.Windows.Forms;
    using EVRALIX.Common.OpenGL;

    /// <summary>
    /// Edits a layer's surface material (frmSurfaceOptions' Material button): whether it is used,
    /// and its shininess and specular/ambient/diffuse/emission percentages. OK writes them back.
    /// </summary>
    public class frmMaterialOptions : Form
    {
        /// <summary>
        /// OK writes into this material and Cancel never does.
        /// </summary>
        private readonly Material m_material;
        private CheckBox chkUseMaterial;
        private NumericUpDown nudShinines, nudSpecular, nudAmbient, nudDiffuse, nudEmission;
        private Button btnOK, btnCancel;

        public frmMaterialOptions(Material material)
        {
            m_material = material;
            // This must run first, because it creates the controls that the lines below fill.
            InitializeComponent();
            chkUseMaterial.Checked = m_material.UseMaterial;
            // NumericUpDown.Value throws outside Minimum..Maximum, so each stored value is clamped
            // first. For example, a stored Specular of 150 shows as 100 and is saved back as 100
            // on OK.
            nudShinines.Value = Math.Max(nudShinines.Minimum, Math.Min(nudShinines.Maximum, m_material.Shinines));
            nudSpecular.Value = Math.Max(0, Math.Min(100, m_material.Specular));
            nudAmbient.Value = Math.Max(0, Math.Min(100, m_material.Ambient));
            nudDiffuse.Value = Math.Max(0, Math.Min(100, m_material.Diffuse));
            nudEmission.Value = Math.Max(0, Math.Min(100, m_material.Emission));
        }

        /// <summary>
        /// Rows are 28 pixels apart, with each label 2 pixels below its spinner. Row 2 puts the
        /// label at 100 and the spinner at 98.
        /// </summary>
        private NumericUpDown AddRow(string text, int row, int max)
        {
            Controls.Add(new Label { Text = text, Left = 12, Top = 44 + row * 28, Width = 110 });
            var nud = new NumericUpDown { Left = 130, Top = 42 + row * 28, Width = 80, Minimum = 0, Maximum = max };
            Controls.Add(nud);
            return nud;
        }

        private void InitializeComponent()
        {
            Text = "Material Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(230, 230);
            chkUseMaterial = new CheckBox { Text = "Use Material", Left = 12, Top = 12, Width = 200 };
            Controls.Add(chkUseMaterial);
            nudShinines = AddRow("Shininess", 0, 128);
            nudSpecular = AddRow("Specular (%)", 1, 100);
            nudAmbient = AddRow("Ambient (%)", 2, 100);
            nudDiffuse = AddRow("Diffuse (%)", 3, 100);
            nudEmission = AddRow("Emission (%)", 4, 100);
            btnOK = new Button { Text = "OK", Left = 40, Top = 190, Width = 75, DialogResult = DialogResult.OK };
            btnCancel = new Button { Text = "Cancel", Left = 125, Top = 190, Width = 75, DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// OK's DialogResult closes the dialog after this handler runs.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            m_material.UseMaterial = chkUseMaterial.Checked;
            m_material.Shinines = (int)nudShinines.Value;
            m_material.Specular = (int)nudSpecular.Value;
            m_material.Ambient = (int)nudAmbient.Value;
            m_material.Diffuse = (int)nudDiffuse.Value;
            m_material.Emission = (int)nudEmission.Value;
        }
    }
}
