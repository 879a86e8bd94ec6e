#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using SystemIO = System.IO;

#endregion

namespace EVRALIX.EE
{
	public partial class frmHabitat : frmBase
	{
		#region Properties

		public EVRALIX.EFDC.Model Model
		{
			get
			{
				return m_model;
			}
			set
			{
				m_model = value;
			}
		}


		#region Private Recommend values to user

		#endregion

		#endregion
		public frmHabitat()
		{
			InitializeComponent();

			this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
		}

		/// <summary>
		/// The menu item picks the single tab that stays. The two critical-limit items keep the CLS
		/// tab, and any other item keeps the HSC tab.
		/// </summary>
		public frmHabitat(EVRALIX.EFDC.Model model, MainMenuItems selectedItem)
		{
			InitializeComponent();

			this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

			m_selectedTabItem = selectedItem;
			if (selectedItem == MainMenuItems.CriticalLimitsTimeSeries || selectedItem == MainMenuItems.HabitatAnalysis)
			{
				tabControlHabitat.TabPages.Remove(tabPageHSC);
				tabControlHabitat.SelectTab(tabPageCLS);
				this.Tag = "274726913";
			}
			else
			{
				tabControlHabitat.TabPages.Remove(tabPageCLS);
				tabControlHabitat.SelectTab(tabPageHSC);
				this.Tag = "274792449";
			}

			m_model = model;
			// m_hab must be set before SetControls, because SetControls reads m_hab.HabitatRun and
			// the other settings.
			m_hab = m_model.HabitatModule;
			// SetControls and BindCParamComboBox also depend on m_model and m_selectedTabItem,
			// which are assigned above this call.
			SetControls(m_model);
			LC = m_model.Grid.LC;

			#region dotnet9 update
			m_diag = IODiagnostic.Instance;
			m_diag.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar);
			#endregion
		}

		#region Private Variables
		protected IODiagnostic m_diag = null;


		#endregion
		#region Controls

		#endregion
		#region Event Handlers
		#region Initialize Layout

		#endregion

		#region Initalize Methods


		/// <summary>
		/// Fills one parameter list for criterion slot idx (0 to 4) and selects the saved parameter
		/// for that slot. Item order: "Not Used" always sits at 0, "Channel Index" sits at 1 only
		/// on the suitability menu item, and after those come the fixed physical parameters and
		/// then whatever modules the model has switched on.
		/// </summary>
		private void BindCParamComboBox(ComboBox cbx, int idx, Boolean isSuitablityCriteria = true)
		{
			cbx.Items.Clear();
			cbx.Items.Add(new ComboboxItem("Not Used", "Not Used"));
			// Index 1 means "Channel Index" only on this menu item. On the other items index 1 is
			// "Bottom Elevation", so every SelectedIndex == 1 check in the form is tied to this
			// order.
			if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
			{
				cbx.Items.Add(new ComboboxItem("Channel Index", "Channel Index"));
			}
			cbx.Items.Add(new ComboboxItem("Bottom Elevation", "Bottom Elevation"));
			cbx.Items.Add(new ComboboxItem("Water Depth", "Water Depth"));
			cbx.Items.Add(new ComboboxItem("Bed Shear", "Bed Shear"));
			cbx.Items.Add(new ComboboxItem("Fraction of Light", "Fraction of Light"));
			cbx.Items.Add(new ComboboxItem("Velocity", "Velocity"));
			if (m_model.IsSalinityOn == true)
			{
				cbx.Items.Add(new ComboboxItem("Salinity", "Salinity"));
			}
			if (m_model.IsTemperatureOn == true)
			{
				cbx.Items.Add(new ComboboxItem("Temperature", "Temperature"));
			}
			if (m_model.IsDyeOn == true)
			{
				cbx.Items.Add(new ComboboxItem("Dye", "Dye"));
			}
			if (m_model.IsCohesiveOn)
			{
				cbx.Items.Add(new ComboboxItem("Cohesive", "Cohesive"));
			}
			if (m_model.IsNoncohesiveOn)
			{
				cbx.Items.Add(new ComboboxItem("Non-Cohesive", "Non-Cohesive"));
			}
			if (m_model.IsToxicsOn)
			{
				cbx.Items.Add(new ComboboxItem("Chemical Fate and Transport", "Chemical Fate and Transport"));
			}
			if (m_model.IsSedimentOn == true)
			{
				cbx.Items.Add(new ComboboxItem("TSS", "TSS"));
			}


			if (m_model.IsWaterQualityOn == true)
			{
				// Called for its side effect before the WQ names are read, with the negated
				// IsWQ102 flag as its argument.
				WaterQuality.GetParametersWQ(!m_model.WQModule.IsWQ102);
				foreach (string s in m_model.Parameters.QuantityGroupsWQ(false))
				{
					string tmpItem = "WQ: " + s;
					cbx.Items.Add(new ComboboxItem(tmpItem, tmpItem));
				}

				PhytoplanktonModule phyto = m_model.PhytoModule;
				ZooplanktonModule zoop = m_model.ZoopModule;

				// This reads phyto.NALGAE before the null check below, so a null PhytoModule fails
				// here and not at that check.
				m_model.NALGAE = phyto.NALGAE;
				if (phyto != null)
				{
					for (int i = 0; i < phyto.Classes.Count; i++)
					{
						string sTmp = phyto.Classes[i].Name;
						cbx.Items.Add(new ComboboxItem(sTmp, sTmp));
					}
				}

				// The loop runs to zoop.NZOOP and indexes Classes, so Classes must hold at least
				// NZOOP entries.
				if (m_model != null && m_model.ZoopModule != null)
				{
					for (int i = 0; i < zoop.NZOOP; i++)
					{
						string sTmp = m_model.ZoopModule.Classes[i].Name;
						cbx.Items.Add(new ComboboxItem(sTmp, sTmp));
					}
				}
			}

			// Start on "Not Used". FindString below returns -1 when the saved Desc has no match,
			// and a SelectedIndex of -1 leaves the box with no selection.
			cbx.SelectedIndex = 0;
			if (isSuitablityCriteria == true)
			{
				// The idx bound keeps a saved array shorter than the five slots from throwing. A
				// slot with no saved entry stays on "Not Used".
				if (Model.HabitatModule.HabHSC != null && idx < Model.HabitatModule.HabHSC.Length)
				{
					cbx.SelectedIndex = cbx.FindString(Model.HabitatModule.HabHSC[idx].Desc);
				}

				// On the suitability tab index 1 is "Channel Index", which needs the habitat file,
				// so the file inputs are switched on. This only ever enables them;
				// EnableHSCHabitatFile is the method that can switch them off again.
				if (cbx.SelectedIndex == 1)
				{
					btnHBrowse1.Enabled = true;
					txtHabitatFile1.Enabled = true;
				}    
			}
			else
			{
				if (Model.HabitatModule.HabitatCriteria != null &&
					idx < Model.HabitatModule.HabitatCriteria.Length && Model.HabitatModule.HabitatCriteria[idx] != null)
				{
					cbx.SelectedIndex = cbx.FindString(Model.HabitatModule.HabitatCriteria[idx].Desc);
				}
			}

			// The control groups are numbered from 1, so slot idx maps to group idx + 1. For
			// example, idx 0 refreshes txtCMinimum1 and the controls with it.
			VisiableControls(idx + 1);
		}

		/// <summary>
		/// Shows the inputs of criterion group idx (1 to 5) only when its parameter is not "Not
		/// Used" (index 0). Only the tab that matches m_selectedTabItem is touched. Any other idx
		/// changes nothing.
		/// </summary>
		private void VisiableControls(int idx)
		{
			switch (idx)
			{
			case 1:
				// Only the suitability item uses the H controls. Both critical-limit items, and
				// any other item, fall through to the C controls.
				if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
				{
					txtSuitabilityCurve1.Visible = (cbxHParam1.SelectedIndex == 0) ? false : true; 
					txtHLayer1.Visible = (cbxHParam1.SelectedIndex == 0) ? false : true;  
					cbxHSeries1.Visible = (cbxHParam1.SelectedIndex == 0) ? false : true;
				}
				else
				{
					txtCMinimum1.Visible = (cbxCParam1.SelectedIndex == 0) ? false : true;
					txtCMaximum1.Visible = (cbxCParam1.SelectedIndex == 0) ? false : true;
					txtCLayer1.Visible = (cbxCParam1.SelectedIndex == 0) ? false : true;
					cbxCSeries1.Visible = (cbxCParam1.SelectedIndex == 0) ? false : true;
				}
				break;
			case 2:
				if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
				{
					txtSuitabilityCurve2.Visible = (cbxHParam2.SelectedIndex == 0) ? false : true;
					txtHLayer2.Visible = (cbxHParam2.SelectedIndex == 0) ? false : true;
					cbxHSeries2.Visible = (cbxHParam2.SelectedIndex == 0) ? false : true;
				}
				else
				{
					txtCMinimum2.Visible = (cbxCParam2.SelectedIndex == 0) ? false : true;
					txtCMaximum2.Visible = (cbxCParam2.SelectedIndex == 0) ? false : true;
					txtCLayer2.Visible = (cbxCParam2.SelectedIndex == 0) ? false : true;
					cbxCSeries2.Visible = (cbxCParam2.SelectedIndex == 0) ? false : true;
				}
				break;
			case 3:
				if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
				{
					txtSuitabilityCurve3.Visible = (cbxHParam3.SelectedIndex == 0) ? false : true;
					txtHLayer3.Visible = (cbxHParam3.SelectedIndex == 0) ? false : true;
					cbxHSeries3.Visible = (cbxHParam3.SelectedIndex == 0) ? false : true;
				}
				else
				{
					txtCMinimum3.Visible = (cbxCParam3.SelectedIndex == 0) ? false : true;
					txtCMaximum3.Visible = (cbxCParam3.SelectedIndex == 0) ? false : true;
					txtCLayer3.Visible = (cbxCParam3.SelectedIndex == 0) ? false : true;
					cbxCSeries3.Visible = (cbxCParam3.SelectedIndex == 0) ? false : true;
				}
				break;
			case 4:
				if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
				{
					txtSuitabilityCurve4.Visible = (cbxHParam4.SelectedIndex == 0) ? false : true;
					txtHLayer4.Visible = (cbxHParam4.SelectedIndex == 0) ? false : true;
					cbxHSeries4.Visible = (cbxHParam4.SelectedIndex == 0) ? false : true;
				}
				else
				{
					txtCMinimum4.Visible = (cbxCParam4.SelectedIndex == 0) ? false : true;
					txtCMaximum4.Visible = (cbxCParam4.SelectedIndex == 0) ? false : true;
					txtCLayer4.Visible = (cbxCParam4.SelectedIndex == 0) ? false : true;
					cbxCSeries4.Visible = (cbxCParam4.SelectedIndex == 0) ? false : true;
				}
				break;
			case 5:
				if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
				{
					txtSuitabilityCurve5.Visible = (cbxHParam5.SelectedIndex == 0) ? false : true;
					txtHLayer5.Visible = (cbxHParam5.SelectedIndex == 0) ? false : true;
					cbxHSeries5.Visible = (cbxHParam5.SelectedIndex == 0) ? false : true;
				}
				else
				{
					txtCMinimum5.Visible = (cbxCParam5.SelectedIndex == 0) ? false : true;
					txtCMaximum5.Visible = (cbxCParam5.SelectedIndex == 0) ? false : true;
					txtCLayer5.Visible = (cbxCParam5.SelectedIndex == 0) ? false : true;
					cbxCSeries5.Visible = (cbxCParam5.SelectedIndex == 0) ? false : true;
				}
				break;
			}

		}

		#endregion
		private void cbxCParam2_SelectedIndexChanged(object sender, EventArgs e)
		{

			if (cbxCParam2.Focused == true)
			{
				VisiableControls(2);

				cbxCParam3.Enabled = cbxCParam2.SelectedIndex == 0 ? false : true;
				txtCLayer2.Enabled = EnableCLayer(cbxCParam2);
			}
		}

		#endregion
	}
}
