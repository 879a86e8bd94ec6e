/*
 * Lets the user edit a field passed by reference in a dialog, writing the result and its file flag
 * back only on OK; also disposes the form's components.
 */
using EVRALIX.EFDC;
using EVRALIX.EFDC.Data;
using System;
using System.Windows.Forms;
using MathNet.Numerics.Statistics;
using EVRALIX.Common;
using EVRALIX.EFDC.Fields;

namespace EVRALIX.EE
{
    public partial class frmSEDZLJInput : frmBase
    {
        private void EditField(ref EfdcField field, ref int flag, FieldDataType type)
        {
            // A null field is replaced by a new one for the model and type.
            field = field ?? new EfdcField(m_model, type,2, "");
            field.Type = type;
            field.FileFlag = flag;
            var infEditor = new frmDataField(m_parent, m_model, field, type);
            EVRALIX.Common.Utilities.SetControlCenter(this, infEditor);
            if (infEditor.ShowDialog(this) == DialogResult.OK)
            {
                field = infEditor.Field;
                // On cancel the caller keeps its field, which already carries the new type and
                // flag set above.
                flag = field.FileFlag;
            }
        }

        private void txtNSXD_TextChanged(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
