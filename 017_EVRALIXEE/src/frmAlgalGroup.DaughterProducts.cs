/*
 * Daughter-product editing for the algal group form: a named set of stoichiometry, particulate
 * fraction, metabolism factor and two tracer-class linkages per product, kept in a Groups
 * dictionary and a parallel Names list on ActiveItem.DaughterProducts. Control values are read
 * into a new DaughterProductGroupItem by GetDaughterProduct and written back out by SetDPControls.
 * Switching the product combo saves the product being left and then loads the new one, with
 * previousGroupName carrying the old name between events. AddDPLinkage must fill the linkage
 * combos before any product is loaded, since item positions there map to tracer class indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common.Windows.DataView;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EE
{
	public partial class frmAlgalGroup : frmBase
	{
		/// <summary>
		/// Returns "None" for a null class or a missing list, and also when no entry in the active
		/// product's list has the same ID, so the result always matches the "None" combo entry.
		/// </summary>
		private string GetClassNameById(TracerClass id)
		{
			if (id == null || ActiveItem.DaughterProducts[ActiveGroupName] == null)
			{
				return "None";
			}

			return ActiveItem.DaughterProducts[ActiveGroupName].FirstOrDefault(gc => gc != null && gc.ID == id.ID)?.Name ?? "None";
		}

		private void btnAddDP_Click(object sender, EventArgs e)
		{
			if (ActiveItem == null || string.IsNullOrEmpty(txtDaughterProductName.Text))
			{
				return;
			}

			var groupName = txtDaughterProductName.Text;
			// A duplicate name only shows a warning; the existing group is left untouched.
			if (!ActiveItem.DaughterProducts.Groups.ContainsKey(groupName))
			{
				ActiveItem.DaughterProducts.Groups[groupName] = GetDaughterProduct();
				// Names is kept in step with Groups, so the new product is bound at the last
				// index, Count - 1.
				ActiveItem.DaughterProducts.Names.Add(groupName);
				BindDaughterProducts(ActiveItem.DaughterProducts.Groups.Count - 1);
			}
			else
			{
				DialogService.Show($"Group '{groupName}' already exists!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

		}

		private void btnDeleteDP_Click(object sender, EventArgs e)
		{
			if (ActiveItem?.DaughterProducts == null)
			{
				return;
			}

			var groupName = cmbDaughterProduct.SelectedItem?.ToString();
			// The confirmation is shown even when nothing is selected; the removal below is then
			// skipped.
			if (DialogService.Show($"Are you sure you want to delete daughter product '{groupName}'?", EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				if (!string.IsNullOrEmpty(groupName) && ActiveItem.DaughterProducts.Groups.ContainsKey(groupName))
				{
					ActiveItem.DaughterProducts.Groups.Remove(groupName);
					ActiveItem.DaughterProducts.Names.Remove(groupName);
					BindDaughterProducts(0);
				}
			}
		}

		private DaughterProductGroupItem GetDaughterProduct()
		{
			// Each text is parsed with 1f passed to ParseTo.
			var stoichiometry = txtDPStoichiometry.Text.ParseTo(1f);
			var particulateFraction = txtDPParticulateFraction.Text.ParseTo(1f);
			var metabolismFactor = txtDPMetabolismFactor.Text.ParseTo(1f);

			// Combo item 0 is "None", so the class index is one less than the combo index: combo
			// index 3 gives class 2, and index 0 gives -1, which is null.
			var dissolvePhaseLinkage = GetSelectedClass(cmbDPDissolvePhaseLinkage.SelectedIndex - 1);
			var particulatePhaseLinkage = GetSelectedClass(cmbDPParticulatePhaseLinkage.SelectedIndex - 1);

			return new DaughterProductGroupItem
			{
				Stoichiometry = stoichiometry,
				ParticulateFraction = particulateFraction,
				MetabolismFactor = metabolismFactor,
				Classes = new List<TracerClass> { dissolvePhaseLinkage, particulatePhaseLinkage }
			};
		}

		// The daughter-product members below are called by this form (Designer, Part5, GetControls,
		// btnOK_Click, BindDaughterProducts, GetDaughterProduct) and written as frmZooplanktonGroup has them.
		private TracerClass GetSelectedClass(int selectedIndex)
		{
			// -1 is "None" in the linkage combos.
			return selectedIndex < 0 ? null : m_wq.Model.TracerModule.Classes[selectedIndex];
		}

		private void UpdateDP(string groupName)
		{
			// Only an existing product is replaced; an unknown name never adds one.
			if (m_grp == null || string.IsNullOrEmpty(groupName)) return;
			if (m_grp.DaughterProducts.Groups.ContainsKey(groupName))
			{
				m_grp.DaughterProducts.Groups[groupName] = GetDaughterProduct();
			}
		}

		private void SetDPControls()
		{
			if (ActiveItem?.DaughterProducts == null || string.IsNullOrWhiteSpace(ActiveGroupName)) return;
			if (ActiveItem.DaughterProducts.Groups.TryGetValue(ActiveGroupName, out var dpGroup))
			{
				txtDaughterProductName.Text = ActiveGroupName;
				txtDPStoichiometry.Text = dpGroup.Stoichiometry.ToString();
				txtDPParticulateFraction.Text = dpGroup.ParticulateFraction.ToString();
				txtDPMetabolismFactor.Text = dpGroup.MetabolismFactor.ToString();
				// Slot 0 of Classes is the dissolved phase, slot 1 the particulate phase (GetDaughterProduct).
				if (dpGroup.Classes.Count > 0)
					cmbDPDissolvePhaseLinkage.SelectedIndex = cmbDPDissolvePhaseLinkage.FindStringExact(GetClassNameById(dpGroup.Classes[0]));
				// FindStringExact returns -1 for a name that is not in the combo, which clears the
				// selection instead of keeping the previous product's value.
				if (dpGroup.Classes.Count > 1)
					cmbDPParticulatePhaseLinkage.SelectedIndex = cmbDPParticulatePhaseLinkage.FindStringExact(GetClassNameById(dpGroup.Classes[1]));
			}
		}

		private void chkDaughterProduct_CheckedChanged(object sender, EventArgs e)
		{
			if (ActiveItem == null) return;
			ActiveItem.DaughterProducts.Enabled = chkDaughterProduct.Checked;
			SetDaughterProductControls();
		}

		private void cbxDaughterProduct_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Re-binding can raise this event without changing the product, and then nothing is
			// saved or reloaded.
			if (previousGroupName == ActiveGroupName) return;
			// Edits go to the product the user leaves; a selection made by code only reloads the controls.
			if (cmbDaughterProduct.Focused) UpdateDP(previousGroupName);
			SetDPControls();
			// Updated last so the next change still knows which product to save.
			previousGroupName = ActiveGroupName;
		}

		private void SetDaughterProductControls()
		{
			if (chkDaughterProduct.Checked)
			{
				if (!tabControlBiota.TabPages.Contains(tabDaughterProducts))
				{
					tabControlBiota.Controls.Add(tabDaughterProducts);
				}

				// Rebuilds the product list every time the tab is shown.
				BindDaughterProducts(-1);
			}
			else
			{
				if (tabControlBiota.TabPages.Contains(tabDaughterProducts))
				{
					tabControlBiota.TabPages.Remove(tabDaughterProducts);
				}
			}
		}

		private void AddDPLinkage()
		{
			cmbDPDissolvePhaseLinkage.Items.Clear();
			cmbDPParticulatePhaseLinkage.Items.Clear();

			// "None" goes first so that combo index = class index + 1, which GetSelectedClass
			// relies on.
			cmbDPDissolvePhaseLinkage.Items.Add("None");
			cmbDPParticulatePhaseLinkage.Items.Add("None");

			for (int i = 0; i < m_wq.Model.TracerModule.Classes.Count; i++)
			{
				cmbDPDissolvePhaseLinkage.Items.Add(m_wq.Model.TracerModule.Classes[i].Name);
				cmbDPParticulatePhaseLinkage.Items.Add(m_wq.Model.TracerModule.Classes[i].Name);
			}


			if (cmbDaughterProduct.Items.Count > 0)
			{
				// Setting the index raises the product combo's change event, which loads that
				// product's values into the controls.
				cmbDaughterProduct.SelectedIndex = 0;
			}
		}

		private static ControlFilter DaughterProductControlFilter
		{
			get
			{
				// A new filter is built on each get. Type.GetProperty returns null for a name
				// TracerClass lacks, and that null would be added to the list.
				var PropertiesList = new List<MemberInfo>();

				PropertyInfo pi;
				var type = typeof(TracerClass);

				pi = type.GetProperty("Name");
				PropertiesList.Add(pi);
				pi = type.GetProperty("LinkedBenthicClass");
				PropertiesList.Add(pi);
				pi = type.GetProperty("LinkedWcClass");
				PropertiesList.Add(pi);
				pi = type.GetProperty("SettlingVelocity");
				PropertiesList.Add(pi);
				pi = type.GetProperty("StoichiometricRatio");
				PropertiesList.Add(pi);
				pi = type.GetProperty("Stoichiometry");
				PropertiesList.Add(pi);
				pi = type.GetProperty("ParticulateFraction");
				PropertiesList.Add(pi);
				pi = type.GetProperty("MetabolismFactor");
				PropertiesList.Add(pi);

				return new ControlFilter(PropertiesList, true);
			}
		}

		private void txtNameDP_TextChanged(object sender, EventArgs e)
		{
		    // Only sets the flag; nothing is saved here.
		    ischangedDP = true;
		}

		private void cbxActinobacteria1_CheckedChanged(object sender, EventArgs e)
		{
			// The panel's visibility follows the check box.
			pnlActinobacteria.Visible = cbxActinobacteria1.Checked;
		}

	}
}
