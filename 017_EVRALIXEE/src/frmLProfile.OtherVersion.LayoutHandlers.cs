/*
 * Form layout and option-binding handlers for a profile window: one rebuilds the growth-factor
 * combo from the selected algae class, others resize the split container and panels when the
 * cell-selection mode changes, and one frees designer components on disposal.
 * cbxAlgClass_SelectedIndexChanged refreshes m_par and, for the AGPZ parameter only, calls
 * BindWQBioGrowthFactorOptions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EVRALIX.EE
{
	public partial class frmLProfile : frmBase
	{
		#region Methods

        private void BindWQBioGrowthFactorOptions()
        {
            // Six entries are always added, so the list is never empty when SelectedIndex is set
            // to 0 below; Key is the enum value and Value its description text.
            Dictionary<EVRALIX.EFDC.WQBioGrowthFactorOptions, string> list = new Dictionary<EVRALIX.EFDC.WQBioGrowthFactorOptions, string>();
            list.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.WTBIO, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.WTBIO));
            list.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.TAU_BED, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.TAU_BED));
            list.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.TAU_MOB, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.TAU_MOB));
            list.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.WQLFB, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.WQLFB));
            list.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.WQPO4D, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.WQPO4D));
            list.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.WQNH4, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.WQNH4));
            //In case of Phyto
            if (this.cbxAlgClass.SelectedIndex >= 0 && this.cbxAlgClass.SelectedIndex <= m_model.PhytoModule?.Classes?.Count &&
                m_model.PhytoModule.Classes[this.cbxAlgClass.SelectedIndex].mobility_flag == 0)
            {
                // Added only when the selected class has mobility_flag 0. If PhytoModule or
                // Classes is null, the lifted comparison is false, so indexing Classes is skipped.
                list.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.WQNO3D, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.WQNO3D));
            }

            // Clearing the old source first lets the new BindingSource replace it cleanly before
            // DisplayMember and ValueMember are reapplied.
            cbxWQUnitOpt.DataSource = null;
            cbxWQUnitOpt.DataSource = new BindingSource(list, null);
            this.cbxWQUnitOpt.DisplayMember = "Value";
            this.cbxWQUnitOpt.ValueMember = "Key";
            this.cbxWQUnitOpt.SelectedIndex = 0;
        }

        

        private void chkTimeCurrentPos_CheckedChanged(object sender, EventArgs e)
		{
            // Passes 0 when checked and 1 when unchecked; the second argument is always 0.
            SetHisTimeOpts(chkTimeCurrentPos.Checked ? 0 : 1, 0);
		}

        private void rdbSelectedCells_CheckedChanged(object sender, EventArgs e)
        {
            SetSelectedCellsControl(rdbSelectedCells.Checked);
        }

        /// <summary>
        /// Shows the cell grid or the file picker and sizes the top split panel to fit.
        /// </summary>
        private void SetSelectedCellsControl(bool flag)
        {
            int step = 6;
            int height = 0;
            this.grpListCells.Visible = flag;
            this.txtDrape.Visible = !flag;
            this.btnBrowse.Visible = !flag;
            if (this.rdbSelectedCells.Checked)
            {
                // Example: rdbFile.Top 40, Height 20, step 6 gives panel2.Height 66.
                panel2.Height = rdbFile.Top + rdbFile.Height + step;
                height = panel2.Height;
                if (panel3.Height < dgvCells.RowTemplate.Height * 4)
                {
                    // Reserves room for the toolstrip, header and four template rows. With
                    // toolstrip 25, header 23 and rows 22, that is 66+25+23+88+6 = 208.
                    height+= toolStrip1.Height + dgvCells.ColumnHeadersHeight + dgvCells.RowTemplate.Height * 4 + step;
                }                
                if (height < 200)
                {
                    // A total under 200 is recomputed without the trailing step, e.g. 66+25+23+88
                    // = 202.
                    height = panel2.Height + toolStrip1.Height + dgvCells.ColumnHeadersHeight + dgvCells.RowTemplate.Height * 4;
                }
            }
            else
            {
                // Example: btnBrowse.Top 10, Height 24 gives 10+24+12+6 = 52.
                height = btnBrowse.Top + btnBrowse.Height + btnBrowse.Height / 2 + step;
                panel2.Height = height;
            }
            // The minimum size is set first so the equal SplitterDistance below stays within the
            // allowed range.
            this.splitContainer1.Panel1MinSize = height + step;
            this.splitContainer1.Panel1Collapsed = false;
            this.splitContainer1.SplitterDistance = height + step;

            // Saves the group height for UpdateFormSize to use.
            this.SplitContainerHei1 = this.grpProfile.Height;
            UpdateFormSize();
        }

        private void grpProfile_Enter(object sender, EventArgs e)
        {

        }

        private void splitContainer1_Panel1_SizeChanged(object sender, EventArgs e)
        {
        }

        private void grpGroup_Enter(object sender, EventArgs e)
        {

        }

        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
           
        }

        private void splitContainer1_Resize(object sender, EventArgs e)
        {
            int step = SystemInformation.VerticalScrollBarWidth;
            if (splitContainer1.Panel2.HorizontalScroll.Visible)
            {
                // Widens the form by the system's vertical scroll bar width on each resize while
                // Panel2 still shows a horizontal scroll bar.
                this.Width += step;
            }
        }

        private void cbxAlgClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.m_par = this.GetSelectedParameter();
            if ( this.m_par.ID == EVRALIX.EFDC.WaterQuality.AGPZ)
            {
                if (this.cbxAlgClass.SelectedIndex >= 0 && this.cbxAlgClass.SelectedIndex <= m_model.PhytoModule?.Classes?.Count)
                {
                    BindWQBioGrowthFactorOptions();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true, not when called from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

	    #endregion Methods
	}
}
