/*
 * Handles the zooplankton form's events: how many groups there are, which group is selected, and
 * the daughter products attached to the active item. Groups live in TmpEntities. The cbxZoo combo
 * is rebound to its ClassList after each change, and the 1-based nudZooIndex spinner drives the
 * combo selection. Removing a group also removes an entry from tmp_wq, at an index offset by 19
 * plus m_nalgae. Daughter products are kept on ActiveItem.DaughterProducts, as a Groups dictionary
 * keyed by name and a Names list that feeds cmbDaughterProduct. Edits to one product are written
 * back when the user moves the combo to another one.
 */
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.Repositories;

namespace EVRALIX.EE
{
    using EFDC;
    using global::Common.Windows;
    using global::Common.Windows.DataView;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Windows.Forms;
    using Common;

    using EVRALIX.Common.SystemHelpers;
    using EVRALIX.Data.InputDataModels.Tracers;
    using EVRALIX.Data.InputDataModels.Zooplankton;
    using EVRALIX.EFDC.Modules;
    
    public partial class frmZooplanktonGroup : frmBase
    {

        /// <summary>
        /// Runs when the user leaves the count box. Anything that is not a non-negative integer is
        /// ignored and nothing changes.
        /// </summary>
        private void txtZooCount_Leave(object sender, EventArgs e)
        {
            //validate the entry in the textbox
            int new_n = 0;
            if (int.TryParse(txtZooCount.Text, out new_n) &&
                new_n >= 0)
            {
                // Creates the repository lazily, so a count can be entered before any group
                // exists.
                this.TmpEntities = this.TmpEntities ?? new EntityRepository<ZooplanktonClass>();

                //remove groups from the collection of groups
                int i = this.TmpEntities.Count;
                // Trims from the end, so the lower indices stay valid. Example: 5 groups with a
                // new count of 3 removes group indices 4 then 3, and tmp_wq indices 19+m_nalgae+4
                // then 19+m_nalgae+3.
                while (i > new_n)
                {
                    this.TmpEntities.RemoveAt(i - 1);
                    // The tmp_wq entry for group index i-1 sits at 19 + m_nalgae + (i - 1), the
                    // same offset btnRemoveZoo_Click uses.
                    this.tmp_wq.RemoveAt(19 + this.m_nalgae + i - 1);
                    --i;
                }

                //add groups to the collection of groups
                while (i < new_n)
                {
                    // New groups are numbered from the old count plus one, so growing from 2 to 4
                    // adds "Zoo 3" and "Zoo 4".
                    ++i;
                    ZooplanktonClass g = new ZooplanktonClass(i, tmp_wq.NWQZ, m_wq.Model.NALGAE) { Name = string.Format("Zoo {0}", i) };
                    this.TmpEntities.Add(g);
                }

                // Keeps the current selection so it can be restored after the rebind.
                int idx = cbxZoo.SelectedIndex;

                // isLoading is raised around the rebind, so handlers that check it, such as
                // nudZooIndex_ValueChanged, ignore the selection changes the rebind causes.
                this.isLoading = true;
                {
                    // Clearing DataSource first makes the combo rebuild its items from the current
                    // list.
                    this.cbxZoo.DataSource = null;
                    this.cbxZoo.DataSource = this.TmpEntities.ClassList;
                }
                this.isLoading = false;

                // The previous selection is restored only when at least one group remains.
                if (this.TmpEntities.Count > 0)
                {
                    this.cbxZoo.SelectedIndex = idx;
                }

                //limit the zplanktonindex upper limit to the model ncworder
                this.nudZooIndex.Maximum = new_n;
                // With zero groups the spinner is disabled, and the clamps below leave its value
                // at 0.
                this.nudZooIndex.Enabled = new_n > 0;

                //set the zplanktonindex value to the upper limit if it is greater
                if (this.nudZooIndex.Value > new_n) this.nudZooIndex.Value = new_n;

                //set the order index to 1, if ncworder > 0
                if (this.nudZooIndex.Value == 0 && new_n > 0) this.nudZooIndex.Value = 1;

                //create a new zooplankton module, if necessary
                if (this.m_zoo == null) this.m_zoo = new ZooplanktonModule(m_wq.Model);

            }
        }

        //commit changes for the specified jth object in the current object list
        private void nudZooIndex_ValueChanged(object sender, EventArgs e)
        {
            if (this.isLoading) return;

            // Converts the spinner's 1-based value to a combo index. A value of 3 selects item 2,
            // and anything outside 0 to Count - 1 is ignored.
            int idx = (int)this.nudZooIndex.Value - 1;
            if (MathHelpers.IsBetween(idx, 0, this.TmpEntities.Count - 1))
            {
                this.cbxZoo.SelectedIndex = idx;
            }
        }

        private void txtName_Leave(object sender, EventArgs e)
        {

            // Recomputes the flag on leaving, so it replaces whatever txtName_TextChanged set.
            // With no current group it is false.
            this.ischanged = this.m_grp != null && this.txtName.Name != this.m_grp.Name;

            if (this.ischanged)
            {
                // Rebinding refreshes the displayed names; the saved index is then put back under
                // isLoading, so selection handlers stay quiet.
                int idx =  cbxZoo.SelectedIndex;

               this.isLoading = true;
                {
                    this.cbxZoo.DataSource = null;
                    this.cbxZoo.DataSource = this.TmpEntities.ClassList;
                    this.cbxZoo.SelectedIndex = idx;
                }
                this.isLoading = false;
            }
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            // Marks pending edits as soon as any keystroke lands; txtName_Leave decides the final
            // value.
            this.ischanged = true;
        }

        //remove zooplankton group
        private void btnRemoveZoo_Click(object sender, EventArgs e)
        {
            // The spinner is 1-based, so the group to delete is at its value minus 1.
            int idx = (int)this.nudZooIndex.Value - 1;
            if (this.TmpEntities.Count > 0 && MathHelpers.IsBetween(idx, 0, this.TmpEntities.Count - 1))
            {
                //prompt the user for verification
                if (DialogService.Show(string.Format("Are you sure you want to delete Zooplankton '{0}'", this.TmpEntities[idx].Name), EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question).Equals(DialogResult.OK))
                {
                    //remove group
                    this.TmpEntities.RemoveAt(idx);
                    //remove the group name from the combo box
                    this.cbxZoo.DataSource = null;
                    // Clearing and resetting DataSource rebuilds the list without the deleted
                    // group.
                    this.cbxZoo.DataSource = this.TmpEntities.ClassList;

                    //update the group count textbox
                    this.txtZooCount.Text = this.TmpEntities.Count.ToString();

                    //limit the group index upper limit to the model ncworder
                    int n = this.TmpEntities.Count;

                    //set the upper limit of zooplankton index
                    this.nudZooIndex.Maximum = n;
                    // Setting Text from code does not raise Leave, so txtZooCount_Leave does not
                    // run again here; the spinner limits are applied directly below.
                    this.nudZooIndex.Enabled = n > 0;

                    // The minimum is 1 while any group exists and 0 when none do, so the value can
                    // fall to 0 for an empty list.
                    this.nudZooIndex.Minimum = n > 0 ? 1 : 0;
                    //set the group index to the upper limit if it is greater
                    if (this.nudZooIndex.Value > n) this.nudZooIndex.Value = n;

                    //set the group index to 1, if ncworder > 0
                    if (this.nudZooIndex.Value == 0 && n > 0) this.nudZooIndex.Value = 1;

                    // Removes the matching tmp_wq entry, using the same 19 + m_nalgae offset.
                    // Example: m_nalgae 2 and idx 0 removes index 21.
                    this.tmp_wq.RemoveAt(19 + this.m_nalgae + idx);
                }
            }
        }

        //add a new zooplankton group
        private void btnAddNew_Click(object sender, EventArgs e)
        {
            //instantiate the temporary storage (if necessary)
            this.TmpEntities = this.TmpEntities ?? new EntityRepository<ZooplanktonClass>();

            //add a new zooplankton group
            int n = this.TmpEntities.Count;

            // The new group is numbered after the current count, so with 2 groups it becomes "Zoo
            // 3".
            ++n;
            ZooplanktonClass g = new ZooplanktonClass(n, tmp_wq.NWQZ, tmp_wq.Model.NALGAE) { Name = string.Format("Zoo {0}", n) };
            this.TmpEntities.Add(g);

            //modify the zooplankton display
            this.txtZooCount.Text = n.ToString();

            //update the group combo box
            int idx = this.cbxZoo.SelectedIndex;

            // Rebinding is wrapped in isLoading, as in txtZooCount_Leave, so spinner and combo
            // handlers skip the transient changes.
            this.isLoading = true;
            {
                this.cbxZoo.DataSource = null;
                this.cbxZoo.DataSource = this.TmpEntities.ClassList;
            }
            this.isLoading = false;

            // This check is always true here because a group was just added; the previous
            // selection is restored, not moved to the new group.
            if (this.TmpEntities.Count > 0)
            {
                this.cbxZoo.SelectedIndex = idx;
            }

            //set the upper limit of zooplankton index
            this.nudZooIndex.Maximum = n;
            this.nudZooIndex.Enabled = n > 0;

            // Unlike txtZooCount_Leave, this also raises the minimum to 1, because at least one
            // group now exists.
            this.nudZooIndex.Minimum = n > 0 ? 1 : 0;

            //set the group index to the upper limit if it is greater
            if (this.nudZooIndex.Value > n) this.nudZooIndex.Value = n;

            //set the group index to 1, if ncworder > 0
            if (this.nudZooIndex.Value == 0 && n > 0) this.nudZooIndex.Value = 1;

            //create a new zooplankton module, if necessary
            if (this.m_zoo == null) this.m_zoo = new ZooplanktonModule(m_wq.Model);
        }

        /// <summary>
        /// Clears both phase-linkage combos, resetting the selected index and the text so no
        /// earlier entry is left showing.
        /// </summary>
        private void ResetLinkageControls()
        {
            this.cmbDPDissolvePhaseLinkage.SelectedIndex = -1;
            this.cmbDPDissolvePhaseLinkage.Text = string.Empty;
            this.cmbDPParticulatePhaseLinkage.SelectedIndex = -1;
            this.cmbDPParticulatePhaseLinkage.Text = string.Empty;
        }

        private void SetDPControls()
        {
            // Does nothing when there are no daughter products or no active group name, so the
            // fields keep their earlier values.
            if (this.ActiveItem?.DaughterProducts == null || string.IsNullOrWhiteSpace(this.ActiveGroupName)) return;

            // A name that is missing from Groups also leaves the fields as they were.
            if (this.ActiveItem.DaughterProducts.Groups.TryGetValue(this.ActiveGroupName, out var dpGroup))
            {
                this.txtDaughterProductName.Text = this.ActiveGroupName;
                // The numbers are written with ToString in the current culture.
                this.txtDPStoichiometry.Text = dpGroup.Stoichiometry.ToString();
                this.txtDPParticulateFraction.Text = dpGroup.ParticulateFraction.ToString();
                this.txtDPMetabolismFactor.Text = dpGroup.MetabolismFactor.ToString();

                // The dissolved and particulate linkage combos are filled from the same group.
                this.UpdateLinkageControls(dpGroup);
            }
        }

        //event handlers
        private void chkDaughterProduct_CheckedChanged(object sender, EventArgs e)
        {
            if (this.ActiveItem != null)
            {
                // The checkbox state goes straight onto the model, before the controls are
                // rebuilt.
                this.ActiveItem.DaughterProducts.Enabled = this.chkDaughterProduct.Checked;

                if (this.chkDaughterProduct.Checked)
                {
                    this.cmbDaughterProduct.SelectedIndex = 0; //this triggers the cmbDaughterProduct_SelectedIndexChanged event - sets up the controls
                }

                // Shows or hides the tab and rebinds the list; when checked, this selects index 0
                // again.
                this.SetDaughterProductControls();
            }
        }//chkDaughterProduct_CheckedChanged

        private void SetDaughterProductControls()
        {
            if (this.chkDaughterProduct.Checked) //displaying the daughter product controls
            {
                // The tab is re-added only when missing, so repeated checks do not add it twice.
                if (!this.tabControlZooplanton.TabPages.Contains(this.tabDaughterProducts))
                    this.tabControlZooplanton.Controls.Add(this.tabDaughterProducts);

                // Passing -1 binds without choosing an entry; the explicit selection of index 0
                // then raises the combo's change handler, which fills the fields.
                this.BindDaughterProducts(-1);
                this.cmbDaughterProduct.SelectedIndex = 0;
            }
            else //hiding the daughter product controls
            {
                // Hiding removes the whole tab page, but the daughter product data on ActiveItem
                // is kept.
                if (this.tabControlZooplanton.TabPages.Contains(this.tabDaughterProducts))
                    this.tabControlZooplanton.TabPages.Remove(this.tabDaughterProducts);
            }
        }//SetDaughterProductControls




        /// <summary>
        /// Gets a control filter that excludes specific properties of the TracerClass.
        /// </summary>
        private static ControlFilter DaughterProductControlFilter
        {
            // Each read builds a new filter listing five TracerClass properties: Name, the two
            // linked classes, settling velocity and stoichiometric ratio. GetProperty returns null
            // for any name the type lacks.
            get
            {
                var excludedMembers = new List<MemberInfo>();

                var tracerType = typeof(TracerClass);
                {
                    excludedMembers.Add(tracerType.GetProperty("Name"));
                    excludedMembers.Add(tracerType.GetProperty("LinkedBenthicClass"));
                    excludedMembers.Add(tracerType.GetProperty("LinkedWcClass"));
                    excludedMembers.Add(tracerType.GetProperty("SettlingVelocity"));
                    excludedMembers.Add(tracerType.GetProperty("StoichiometricRatio"));
                }


                return new ControlFilter(excludedMembers, true);
            }
        }

        private void cmbDaughterProduct_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting the group that is already shown does nothing, so re-selecting the same
            // name does not commit or reload.
            if (this.previousGroupName == this.ActiveGroupName)
                return;

            // Only a change made by the user (combo has focus) saves the edited fields back to the
            // group being left. Changes made from code skip the save.
            if (this.cmbDaughterProduct.Focused)
                this.UpdateDP(this.previousGroupName);

            this.SetDPControls();

            // Remembers the shown group, so the next change knows which one to save.
            previousGroupName = this.ActiveGroupName;

        }//cmbDaughterProduct_SelectedIndexChanged

        private void AddNewDaughterProduct(string groupName, float stoichiometry, float particulateFraction, float metabolismFactor)
        {
            var dpGroup = new DaughterProductGroupItem
            {
                Stoichiometry = stoichiometry,
                ParticulateFraction = particulateFraction,
                MetabolismFactor = metabolismFactor
            };

            // The indexer adds the group or replaces it under that name. Callers check for
            // duplicates first, so Names does not gain a repeat.
            this.ActiveItem.DaughterProducts.Groups[groupName] = dpGroup;
            this.ActiveItem.DaughterProducts.Names.Add(groupName);

            // Selecting index Groups.Count - 1 lands on the new name only while Names and Groups
            // hold the same entries in the same order.
            this.BindDaughterProducts(this.ActiveItem.DaughterProducts.Groups.Count - 1);
            this.txtDaughterProductName.Clear();
            this.cmbDPParticulatePhaseLinkage.SelectedIndex = -1;
            this.cmbDPDissolvePhaseLinkage.SelectedIndex = -1;
        }

        private void btnAddDP_Click(object sender, EventArgs e)
        {
            // An empty name is ignored without a message.
            if (this.ActiveItem == null || string.IsNullOrEmpty(this.txtDaughterProductName.Text))
                return;

            var daughterProduct = this.txtDaughterProductName.Text;
            // Each numeric box is read with ParseTo, with 1 given as the default.
            var stoichiometry = this.txtDPStoichiometry.Text.ParseTo<float>(1);
            var particulateFraction = this.txtDPParticulateFraction.Text.ParseTo<float>(1);
            var metabolismFactor = this.txtDPMetabolismFactor.Text.ParseTo<float>(1);

            // Duplicates are detected by the Groups key, so the existing group is kept and the
            // user is warned.
            if (!this.ActiveItem.DaughterProducts.Groups.ContainsKey(daughterProduct))
            {
                this.AddNewDaughterProduct(daughterProduct, stoichiometry, particulateFraction, metabolismFactor);
            }
            else
            {
                DialogService.Show($"Group '{daughterProduct}' already exists!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }//btnAddDP_Click

        private void btnDeleteDP_Click(object sender, EventArgs e)
        {
            if (this.ActiveItem != null && this.ActiveItem.DaughterProducts != null)
            {
                // The name comes from the combo's current item; with nothing selected it is null.
                var dpToDelete = this.cmbDaughterProduct.SelectedItem?.ToString();

                if (DialogService.Show($"Are you sure you want to delete daughter product '{dpToDelete}'", EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question).Equals(DialogResult.OK))
                {
                    // The name is removed from the Names list, which is what the combo shows.
                    this.ActiveItem.DaughterProducts.Names.Remove(dpToDelete);

                    // Rebinding selects the first remaining name, which raises the combo's change
                    // handler to refresh the fields.
                    this.BindDaughterProducts(0);
                    this.txtDaughterProductName.Clear();
                    this.cmbDPParticulatePhaseLinkage.SelectedIndex = -1;
                    this.cmbDPDissolvePhaseLinkage.SelectedIndex = -1;
                }
            }
        }//btnDeleteDP_Click

        private void BindDaughterProducts(int selectedIndex = -1)
        {
            // The items are cleared first, so an empty or null list leaves the combo blank.
            cmbDaughterProduct.Items.Clear();

            // When ActiveItem or Names is null, this lifted comparison is false; the null check
            // below then skips filling the combo.
            if (ActiveItem?.DaughterProducts.Names?.Count <= 0)
                return;

            if (ActiveItem?.DaughterProducts?.Names is not null)
                cmbDaughterProduct.Items.AddRange(ActiveItem?.DaughterProducts.Names.ToArray());

            // An explicit index selects through the combo, which raises its change handler. With
            // -1 the fields are refreshed directly instead.
            if (selectedIndex != -1)
            {
                cmbDaughterProduct.SelectedIndex = selectedIndex;
            }
            else
            {
                SetDPControls();
            }
        }

        /// <summary>
        /// Disposes the designer's components container only on explicit disposal, then defers to
        /// the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
          
    }
}
