/*
 * Rebuilds the biota type combo box from m_biotaTypes and selects the entry whose group_index
 * matches the given group. The isLoading flag stays raised while the list is refilled.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common;
using GridPlus;
using EVRALIX.Data.InputDataModels.Phytoplankton;

namespace EVRALIX.EE
{
    public partial class frmAlgalGroup
        : EVRALIX.Common.frmBase
    {

        protected List<PhytoplanktonClass> tmp_classes;

        /// <summary>
        /// Raised while controls are filled from code rather than by the user.
        /// </summary>
        private bool isLoading = false;

        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private TabPage tabPage3;
        private TabPage tabPage6;
        private TabPage tabPage7;
        private Button button1;
        private Panel panel4;

        void SetBiotaTypeSelection(int group_index)
        {
            // Saves the previous value so that a call made while already loading leaves the flag
            // raised afterwards.
            var oldIsLoading = isLoading;
            isLoading = true;
            int i = m_biotaTypes.FindIndex(g => g.group_index == group_index);
            cbxBiotaType.BeginUpdate();
            cbxBiotaType.Items.Clear();
            // The placeholder appears only when no biota type matches. It then sits at index 0,
            // shifting every name down by one, so 0 is selected. When a match exists, i indexes
            // the names directly.
            if (i < 0)
            {
                cbxBiotaType.Items.Add(TYPE_NOT_SPECIFIED);
            }
            foreach (var item in m_biotaTypes)
            {
                cbxBiotaType.Items.Add(item.Name);
            }
            cbxBiotaType.SelectedIndex = i < 0 ? 0 : i;
            cbxBiotaType.EndUpdate();
            isLoading = oldIsLoading;
        }
    }
}
