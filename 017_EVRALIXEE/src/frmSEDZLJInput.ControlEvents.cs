/*
 * Handles the SEDZLJ form's control events. The erosion-rate radio buttons set m_NSEDFLUME and
 * rebuild the grids, and text and focus events reuse the key handlers with a null key argument.
 * Help events open the form's help, and EditField runs the data-field dialog for one field and its
 * file flag. All of these work on the form's shared fields, such as m_model and m_parent.
 */
namespace EVRALIX.EE
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.IO;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;

	public partial class frmSEDZLJInput : Common.frmBase
	{

		/// <summary>
		/// Typing runs the same handler as a key press. Passing null for the key arguments means
		/// that handler must tolerate a null argument.
		/// </summary>
		private void tbxSED203_TextChanged(object sender, System.EventArgs e)
		{
			tbxSED203_KeyDown(sender, null);
		}

		private void tbxSED204_TextChanged(object sender, System.EventArgs e)
		{
			tbxSED204_KeyDown(sender, null);
		}

		private void txtKB_TextChanged(object sender, System.EventArgs e)
		{
			txtKB_KeyDown(sender, null);
		}
		#region Private Functions

		#endregion Private Functions


		#region Control Events


		private void rbnERateEq2_Click(object sender, System.EventArgs e)
		{
			// The count is set before SetGrids so the grids are rebuilt for the chosen equation.
			m_NSEDFLUME = 2;
			SetGrids();
			lblShearCats.Visible = false;
			tbxShearCats.Visible = false;
			// btnAssignIC follows rbnERateEq3, which is cleared once this option is selected, so
			// the button ends up disabled.
			btnAssignIC.Enabled = rbnERateEq3.Checked;
		}
		private void rbnERateEq3_Click(object sender, System.EventArgs e)
		{
			m_NSEDFLUME = 3;
			SetGrids();
			lblShearCats.Visible = false;
			tbxShearCats.Visible = false;
			btnAssignIC.Enabled = rbnERateEq3.Checked;
		}

		private void rbnERateEq3_CheckedChanged(object sender, System.EventArgs e)
		{
			int i = 0;
			i = m_bed.NSEDFLUME;
		}

		private void gridSizes_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, gridSizes);
		}

		private void txtnSedCore_Leave(object sender, System.EventArgs e)
		{
			txtnSedCore_KeyDown(sender, null);
		}
		#endregion Control Events

		private void frmSEDZLJInput_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			EVRALIX.Common.CommonLib.ShowHelp(this);
		}

		private void frmSEDZLJInput_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			var c = (Control)sender;
			EVRALIX.Common.CommonLib.ShowHelp(this);
			// Marking the request handled keeps it from passing on to parent controls.
			hlpevent.Handled = true;
		}

		private void dgvCore0_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
		{
		}

		private void SetZLJBed()
        {
		}

		/// <summary>
		/// A field is created on first edit when none exists. The field and its file flag are
		/// written back only when the dialog returns OK.
		/// </summary>
		private void EditField(ref EFDC.Fields.EfdcField field, ref int flag, EFDC.Fields.FieldDataType type)
		{
			// An existing field gets the type and flag here even if the dialog is cancelled, and a
			// new field is returned through the ref either way.
			field = field ?? new EFDC.Fields.EfdcField(m_model, type, 2, "");
			field.Type = type;
			field.FileFlag = flag;

			var frm = new frmDataField(m_parent, m_model, field, type);
			Common.Utilities.SetControlCenter(this, frm);
			if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				field = frm.Field;
				// The flag is read from the returned field, so it matches that field's FileFlag.
				flag = field.FileFlag;
			}
		}

        private void txtNSXD_TextChanged(object sender, System.EventArgs e)
        {

        }

    }
}
