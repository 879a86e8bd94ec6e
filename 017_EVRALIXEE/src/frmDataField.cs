using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Fields;

namespace EVRALIX.EE
{
    /// <summary>
    /// A spatial field of the model (bathymetry, roughness, shading, wind… overrides): whether it
    /// is used (isFieldEnabled) and the field's settings. OK keeps the edited Field.
    /// </summary>
    public class frmDataField : frmFieldEditor
    {
        private readonly CheckBox chkEnabled = new CheckBox { Text = "Use this field", Dock = DockStyle.Left, AutoSize = true };

        public EfdcField Field { get; }

        public bool isFieldEnabled
        {
            get => chkEnabled.Checked;
            set => chkEnabled.Checked = value;
        }

        public frmDataField(Form parent, Model model, EfdcField field, object type)
            : base("Field: " + type, model, null)
        {
            Field = field;
            AddFields("Field", field, false);
            pnlButtons.Controls.Add(chkEnabled);
        }

        /// <summary>
        /// The edited settings (scales, shifts, options, base date) go into the header of the
        /// field's file, which the model reads them from on opening; a field with no file of its
        /// type keeps them in memory only.
        /// </summary>
        protected override void OnApplied()
        {
            string path = Field.CurrentFilePath;
            if (!IsChanged || !System.IO.File.Exists(path) || Field.GetFieldTypeFromPath(path) != Field.CurrentFileType)
                return;
            if (Field.CurrentFileType == FieldFileType.Binary)
                Field.UpdateBinaryHeader();
            else
                Field.UpdateAsciiHeader();
        }
    }
}
