/*
 * Handles the algal-group editor's buttons and option changes: deleting a group, adding one from a
 * preset through a dialog built in code, duplicating the current group, reloading defaults, and
 * enabling or hiding controls. Adding and deleting keep several things in step: TmpEntities, each
 * zooplankton class's utilization_of_algae list, tmp_wq, the cbxAlgae binding, the count box and
 * the 1-based nudAlgaeIndex spinner. Both paths rebind cbxAlgae by clearing DataSource and then
 * assigning TmpEntities.ClassList, and afterwards reset the spinner range to the new count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Zooplankton;

namespace EVRALIX.EE
{
	public partial class frmAlgalGroup : EVRALIX.Common.frmBase
	{
		/// <summary>
		/// Deletes the group at the spinner's position after confirmation. The spinner is 1-based,
		/// so a value of 3 gives idx 2; with no groups the spinner sits at 0, idx is -1 and the
		/// guard skips everything.
		/// </summary>
		private void btnRemoveBiota_Click(object sender, EventArgs e)
		{
			int idx		= (int) nudAlgaeIndex.Value - 1;

			if (TmpEntities.Count > 0 && Utilities.IsBetween(idx, 0, TmpEntities.Count - 1))
			{
				if (DialogService.Show("Are you sure you want to delete '" + TmpEntities[idx].Name + "'?", EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question).Equals(DialogResult.OK))
				{
					// The last group hands the selection to the one before it first, so the
					// editor leaves the deleted group and the combo's position stays in the list.
					if (idx > 0 && idx == TmpEntities.Count - 1)
						cbxAlgae.SelectedIndex = idx - 1;
					TmpEntities.RemoveAt(idx);

					// Each zooplankton class keeps one utilization entry per algal group, removed
					// at the same idx; the Count check skips lists too short to hold that
					// position.
					if (this.m_zoo != null && (m_zoo.Classes != null))
					{
						foreach (ZooplanktonClass c in m_zoo.Classes)
						{
							if (c.grazing.utilization_of_algae.Count > idx)
							{
								c.grazing.utilization_of_algae.RemoveAt(idx);
							}
						}
					}
					// The matching tmp_wq entry is removed at idx offset by
					// WaterQualityModule.FIXEDPARAMS.
					tmp_wq.RemoveAt(idx + WaterQualityModule.FIXEDPARAMS);
					// Clearing DataSource first forces the combo to rebind to the changed list
					// rather than keep its old items.
					cbxAlgae.DataSource   = null;
					cbxAlgae.DataSource = TmpEntities.ClassList;
					txtAlgaeCount.Text  = TmpEntities.Count.ToString();

					// With groups left the spinner runs 1 to the new count; with none it is
					// disabled. The two checks pull Value back into range, e.g. deleting the third
					// of three leaves Maximum 2 and Value 2.
					int unum = (TmpEntities.Count);
					nudAlgaeIndex.Maximum = unum;
					nudAlgaeIndex.Enabled = unum > 0;
					nudAlgaeIndex.Minimum = (unum > 0) ? 1 : 0;

					if (nudAlgaeIndex.Value > unum)
						nudAlgaeIndex.Value = unum;

					if (nudAlgaeIndex.Value == 0 && unum > 0)
						nudAlgaeIndex.Value = 1;
				}
			}

		}
		/// <summary>
		/// Calls data.RestoreBiota before setting the result to Cancel, which closes the modal
		/// form.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			data.RestoreBiota();
			DialogResult = DialogResult.Cancel;
		}

		private void groupBox17_Enter(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// The drag coefficient can be edited only while hydrodynamic feedback is ticked.
		/// </summary>
		private void chkHydroFeedback_CheckedChanged(object sender, EventArgs e)
		{
		 	txtDragCoeff.Enabled = chkHydroFeedback.Checked;
		}

		/// <summary>
		/// Asks for a name and a preset in a small modal dialog, then adds a group built from that
		/// preset; cancelling adds nothing.
		/// </summary>
		private void btnAddNew_Click(object sender, EventArgs e)
		{
			var inputForm = new Form
			{
				Text = "Add New Group",
				StartPosition = FormStartPosition.CenterParent,
				FormBorderStyle = FormBorderStyle.FixedDialog,
				MaximizeBox = false,
				MinimizeBox = false,
				AutoScaleMode = AutoScaleMode.Dpi,
				AutoSize = true,
				AutoSizeMode = AutoSizeMode.GrowAndShrink
			};

			// The using block disposes the dialog and its child controls once ShowDialog returns.
			using (var form = inputForm)
			{

				// Column 0 holds auto-sized labels and column 1 the inputs, which take the
				// remaining width; the rows are name, preset and buttons.
				var mainLayout = new TableLayoutPanel
				{
					Dock = DockStyle.Fill,
					AutoSize = true,
					AutoSizeMode = AutoSizeMode.GrowAndShrink,
					Padding = new Padding(10),
					ColumnCount = 2,
					RowCount = 3
				};
				mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
				mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
				mainLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
				mainLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
				mainLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
				mainLayout.Controls.Add(new Label { Text = "Name:", Anchor = AnchorStyles.Left, AutoSize = true, Margin = new Padding(0, 0, 0, 8) }, 0, 0);

				var nameTextBox = new TextBox
				{
					Anchor = AnchorStyles.Left | AnchorStyles.Right,
					Margin = new Padding(0, 0, 0, 8)
				};
				mainLayout.Controls.Add(nameTextBox, 1, 0);
				mainLayout.Controls.Add(new Label { Text = "Presets:", Anchor = AnchorStyles.Left, AutoSize = true, Margin = new Padding(0, 0, 0, 8) }, 0, 1);


				var cbxGroupType = new ComboBox
				{
					Anchor = AnchorStyles.Left | AnchorStyles.Right,
					DropDownStyle = ComboBoxStyle.DropDownList,
					AutoSize = true,
					Margin = new Padding(0, 0, 0, 8)
				};

				// The preset items follow m_biotaTypes in order, so the combo's selected index
				// indexes m_biotaTypes directly after OK.
				foreach (PhytoplanktonClass cls in m_biotaTypes)
				{
					cbxGroupType.Items.Add(cls.Name);
				}

				if (cbxGroupType.Items.Count > 0)
					cbxGroupType.SelectedIndex = 0;

				// Calculate maximum width for dropdown
				int maxWidth = 0;
				using (var graphics = cbxGroupType.CreateGraphics())
				{
					foreach (var item in cbxGroupType.Items)
					{
						var text = item.ToString();
						var size = TextRenderer.MeasureText(graphics, text, cbxGroupType.Font);
						if (size.Width > maxWidth)
							maxWidth = size.Width;
					}
				}
				// The drop-down list is widened by the scroll bar width so the longest name is not
				// covered, while the closed box gets at least the longest text plus 50 pixels.
				int scrollBarWidth = SystemInformation.VerticalScrollBarWidth;
				int someExtraWidth = 50;
				cbxGroupType.DropDownWidth = maxWidth + scrollBarWidth;

				cbxGroupType.MinimumSize = new System.Drawing.Size(maxWidth + someExtraWidth, cbxGroupType.PreferredSize.Height);

				mainLayout.Controls.Add(cbxGroupType, 1, 1);

				var okCancelCtrl = new FlowLayoutPanel
				{
					FlowDirection = FlowDirection.RightToLeft,
					Dock = DockStyle.Fill,
					AutoSize = true
				};
				var okButton = new Button
				{
					Text = "OK",
					DialogResult = DialogResult.OK,
					Margin = new Padding(0),
					AutoSize = true
				};

				var cancelButton = new Button
				{
					Text = "Cancel",
					DialogResult = DialogResult.Cancel,
					AutoSize = true,
					Margin = new Padding(20, 0, 0, 0) // Add a left margin of 20 pixels for spacing
				};

				// Calculate preferred widths of buttons
				int okButtonPreferredWidth = okButton.GetPreferredSize(System.Drawing.Size.Empty).Width;
				int cancelButtonPreferredWidth = cancelButton.GetPreferredSize(System.Drawing.Size.Empty).Width;

				// Determine the minimum width required when buttons are side by side
				int maxButtonWidth = Math.Max(okButtonPreferredWidth, cancelButtonPreferredWidth);

				// Set both buttons to the same width
				okButton.Width = maxButtonWidth;
				cancelButton.Width = maxButtonWidth;

				// In right-to-left flow the first-added Cancel sits at the right edge and OK to
				// its left.
				okCancelCtrl.Controls.Add(cancelButton);

				okCancelCtrl.Controls.Add(okButton);

				mainLayout.Controls.Add(okCancelCtrl, 0, 2);
				mainLayout.SetColumnSpan(okCancelCtrl, 2);

				form.Controls.Add(mainLayout);

				// Enter presses OK and Escape presses Cancel.
				form.AcceptButton = okButton;
				form.CancelButton = cancelButton;

				if (form.ShowDialog() == DialogResult.OK)
				{
					// An empty preset list leaves the index at -1, which fails the range check and
					// adds nothing.
					int index = cbxGroupType.SelectedIndex;
					if (!Utilities.IsBetween(index, 0, this.m_biotaTypes.Count - 1))
						return;

					// A blank name lets AddOrCopyNew build one from the preset's name.
					this.AddOrCopyNew(true, m_biotaTypes[index].group_index, nameTextBox.Text);
				}
			}
		}

		/// <summary>
		/// Appends a group, either loaded from preset defaults (add true) or deep-cloned from the
		/// current group (add false; groupId is then unused). It then rebinds the combo, sets the
		/// spinner to 1..new count and selects the new entry. index is the new count, e.g. 5 when
		/// four groups exist, and feeds the default name and the count box.
		/// </summary>
		private void AddOrCopyNew(bool add, int groupId, string groupName = "")
		{
			if (TmpEntities == null)
				TmpEntities = new EVRALIX.Common.Repositories.EntityRepository<PhytoplanktonClass>();

			int index = TmpEntities.Count + 1;

			PhytoplanktonClass cls;
			if (add)
			{
				// Defaults for groupId are read from Data\biota_defaults.jnp; if no
				// PhytoplanktonClass comes back, the method returns without changing anything.
				cls = PhytoModule.LoadBiotaDefaultsFromJson(groupId, "Data\\biota_defaults.jnp") as PhytoplanktonClass;
				if (cls == null)
					return;

				LoadDefaultZone1(cls);
				// A blank or whitespace name becomes the preset name plus the position, e.g. "Name
				// 5".
				cls.Name = (string.IsNullOrWhiteSpace(groupName)) ? (cls.Name + " " + index) : groupName;
			}
			else
			{
				// A copy takes every setting of the current group, including its zone arrays,
				// instead of preset defaults.
				// The boxes are stored first, so the copy takes the values being typed.
				GetControls();
				cls = this.m_grp.DeepClone();
				cls.Name = "Copy of " + m_grp.Name;
			}

			// After a removal the position's number may still be another group's ID.
			int id = index;
			while (TmpEntities.ContainsId(id.ToString())) id++;
			// E.g. two groups with IDs 1 and 3: index is 3, "3" is taken, so the new group gets ID
			// 4.
			cls.ID = id.ToString();
			TmpEntities.Add(cls);
			txtAlgaeCount.Text = index.ToString();

			// isLoading is raised only around the rebind and is cleared before the final
			// SelectedIndex assignment.
			isLoading = true;
			cbxAlgae.DataSource = null;
			cbxAlgae.DataSource = TmpEntities.ClassList;
			isLoading = false;

			int unum = index;
			nudAlgaeIndex.Maximum = unum;
			nudAlgaeIndex.Enabled = unum > 0;
			nudAlgaeIndex.Minimum = (unum > 0) ? 1 : 0;

			if (nudAlgaeIndex.Value > unum)
				nudAlgaeIndex.Value = unum;

			if (nudAlgaeIndex.Value == 0 && unum > 0)
				nudAlgaeIndex.Value = 1;

			// m_phyto is created from m_wq.Model only if it does not exist yet.
			if (m_phyto == null)
			{
				m_phyto = new PhytoplanktonModule(m_wq.Model);
			}

			// Selecting the last entry brings the newly added group into the editor.
			if (TmpEntities.Count > 0)
				cbxAlgae.SelectedIndex = TmpEntities.Count - 1;
		}

		/// <summary>
		/// Sizes the zone arrays to tmp_wq.NWQZ and seeds zone 0 from the class's own settings; it
		/// does nothing without a class or with fewer than one zone. velocity_limitation_zone is
		/// indexed [parameter, zone], with rows 0 to 6 being half-saturation velocity, minimum
		/// velocity and parameters a to e. KDCalgm comes from tmp_wq rather than from the class,
		/// and the initial biomass is fixed at 0.0005.
		/// </summary>
		private void LoadDefaultZone1(PhytoplanktonClass cls)
		{
			if (cls == null || tmp_wq.NWQZ < 1)
				return;

			cls.ResizeArrays(tmp_wq.NWQZ);

			cls.max_growth_zone[0] = cls.growth.max_growth_rate;
			cls.max_predation_zone[0] = cls.predation.predation_rate;
			cls.max_metabolism_zone[0] = cls.metabolism.reference_rate;
			cls.optimal_depth_zone[0] = cls.growth.optimal_depth;
			cls.settling_zone[0] = cls.settling_velocity;
			cls.KHRa_zone[0] = cls.metabolism.half_sat_DOC_excretion;
			cls.minimum_biomass_zone[0] = cls.growth.minimum_biomass;
			cls.plant_density_zone[0] = cls.growth.plant_density_half_saturation_factor;
			cls.KDCalgm_zone[0] = tmp_wq.KDCalg;

			cls.velocity_limitation_zone[0, 0] = cls.vel_lim.half_saturation_velocity;
			cls.velocity_limitation_zone[1, 0] = cls.vel_lim.mininum_velocity;
			cls.velocity_limitation_zone[2, 0] = cls.vel_lim.lf_param_a;
			cls.velocity_limitation_zone[3, 0] = cls.vel_lim.lf_param_b;
			cls.velocity_limitation_zone[4, 0] = cls.vel_lim.lf_param_c;
			cls.velocity_limitation_zone[5, 0] = cls.vel_lim.lf_param_d;
			cls.velocity_limitation_zone[6, 0] = cls.vel_lim.lf_param_e;

			cls.initial_biomass_zone[0] = 0.0005f;
		}

		private void cboVel_Limit_SelectedIndexChanged_1(object sender, EventArgs e)
		{
			// Index 1 shows the half-saturation and minimum velocity boxes, index 2 the parameters
			// A to E, any other index neither. The older designer held the two sets in panel4 and
			// panel3; this one holds them in groupBox6 (its panel3 is the daughter-product panel).
			foreach (Control c in new Control[] { lblVelocity_Half_Sat, txtVelocity_Half_Sat, lblVelocity_Min, txtVelocity_Min })
				c.Visible = cboVel_Limit.SelectedIndex == 1;
			// With index 1 both loops run, so the A to E boxes are hidden while the velocity boxes
			// show.
			foreach (Control c in new Control[] { lbl_A, txt_A, lbl_B, txt_B, lbl_C, txt_C, lbl_D, txt_D, lbl_E, txt_E })
				c.Visible = cboVel_Limit.SelectedIndex == 2;
		}

		private void groupBox13_Enter(object sender, EventArgs e)
		{
		}

		private void groupBox3_Enter(object sender, EventArgs e)
		{
		}

		private void label13_Click(object sender, EventArgs e)
		{

		}

		private void txtTRZP_TextChanged(object sender, EventArgs e)
		{

		}

		private void txtKTZP2_TextChanged(object sender, EventArgs e)
		{

		}

		private void txtKTZP1_TextChanged(object sender, EventArgs e)
		{

		}

		private void txtHeight_TextChanged(object sender, EventArgs e)
		{

		}

		private void txtThreshold_TextChanged(object sender, EventArgs e)
		{
			// Height can be edited only when the threshold read by Utilities.ParseFlt, given
			// m_grp.layerthreshold as its second argument, equals 0.
			float layerthreshold = Utilities.ParseFlt(this.txtThreshold.Text, this.m_grp.layerthreshold);
			this.txtHeight.Enabled = (layerthreshold == 0);
		}

		private void chkBiotaSettling_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void cbxvariable_settling_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_grp == null)
				return;

			// Combo index 2 gives mode 3; index 1 gives 2 with the light effect ticked and 1
			// without; any other index gives 0. EnableControl then updates the controls for the
			// new mode.
			if (cbxvariable_settling.SelectedIndex == 2)
				m_grp.variable_settling = 3;
			else if (cbxvariable_settling.SelectedIndex == 1 && chkLightEffect.Checked)
				m_grp.variable_settling = 2;
			else if (cbxvariable_settling.SelectedIndex == 1 && !chkLightEffect.Checked)
				m_grp.variable_settling = 1;
			else
				m_grp.variable_settling = 0;

			EnableControl(m_grp);

		}

		private void label102_Click(object sender, EventArgs e)
		{

		}

		private void txtcell_light_sat_TextChanged(object sender, EventArgs e)
		{

		}

		private void btnLoadDefaultValues_Click(object sender, EventArgs e)
		{
			if (m_grp == null)
				return;
			// A group_index of 0 means no type has been chosen, so focus goes to cbxBiotaType
			// instead of loading defaults.
			if (m_grp.group_index == 0)
			{
				DialogService.Show("The type of '" + this.m_grp.Name + "' is not specified yet. Select the type of the group to load its default values.", EE_Config.ApplicationName());
				this.cbxBiotaType.Focus();
				return;
			}

			if (DialogService.Show("Are you sure you want to overwrite current settings of '" + this.m_grp.Name + "' with the default values of its originally specified group?", EE_Config.ApplicationName(), MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
				LoadDefaultValues();
			}
		}
		private void btnCopyNew_Click(object sender, EventArgs e)
		{
			if (m_grp == null)
				return;

			if (DialogService.Show("Are you sure you want to duplicate '" + this.m_grp.Name + "'?", EE_Config.ApplicationName(), MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
				// The copy path clones m_grp, so the clone keeps the current group's group_index
				// and settings.
				AddOrCopyNew(false, this.m_grp.group_index);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on an explicit dispose, before the base
			// form releases its own resources.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
