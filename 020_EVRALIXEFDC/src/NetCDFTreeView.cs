/*
 * Builds a checkbox tree of NetCDF output choices from the model's enabled modules when it is
 * constructed. Each leaf's Tag is its index into m_model.NetCDFBase.Flags, and the leaf is checked
 * when that flag is above zero. Group nodes get Tags of 1000 and up, which sit outside the flag
 * range, so leaves and groups can be told apart. A choice whose module is off gets no node and has
 * its flag set to 0, so building the tree also drops selections the model cannot produce.
 */
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
	public class NetCDFTreeView
	{
		protected TreeView trvNcOut;
		protected Model m_model;

		public NetCDFTreeView(TreeView tree, Model model)
		{
			trvNcOut = tree;
			m_model = model;

			// Building the tree here means constructing this object can already change flags in
			// the model.
			BindNetCDFOutputFlags();
		}

		private void BindNetCDFOutputFlags()
		{
			// Clearing first stops a rebuild from duplicating nodes.
			trvNcOut.Nodes.Clear();
			TreeNode nc = new TreeNode("NetCDF Output");
			nc.Tag = 1000;
			trvNcOut.Nodes.Add(nc);

			AddNetCDFNode(nc, 0, "Model Grid");
			AddNetCDFNode(nc, 1, "Bed Shear");

			// The group is shown when any of its five children would be enabled; the same
			// conditions are repeated per child below.
			bool enable = m_model.IsWaveOn;
			enable |= m_model.NWSER > 0 || m_model.WindFlag > 0 || m_model.IsCycloneOn;
			enable |= m_model.NASER > 0 || m_model.PressureFlag > 0;
			enable |= m_model.AtmModule.IEvap > 0 || m_model.RainfallFlag > 0 || m_model.EvaporationFlag > 0;
			if (enable)
			{
				TreeNode sf = AddNetCDFGroup(nc, "Surface Forcing", 1001);
				AddNetCDFNode(sf, 2, "Waves", m_model.IsWaveOn);
				AddNetCDFNode(sf, 3, "Winds", m_model.NWSER > 0 || m_model.WindFlag > 0 || m_model.IsCycloneOn);
				AddNetCDFNode(sf, 4, "Barometric Pressure", m_model.NASER > 0 || m_model.PressureFlag > 0 || m_model.IsCycloneOn);
				AddNetCDFNode(sf, 5, "Rainfall", m_model.AtmModule.IEvap > 0 || m_model.RainfallFlag > 0);
				AddNetCDFNode(sf, 6, "Evaporation", m_model.AtmModule.IEvap > 0 || m_model.EvaporationFlag > 0);
			}
			else
				ClearNetCDFFlags(2, 6);

			AddNetCDFNode(nc, 7, "Groundwater", m_model.GroundwaterModule.ISGWIE > 0 ||  m_model.SeepageFlag > 0);
			if (m_model.NQCTL > 0 || m_model.NQWR > 0)
			{
				TreeNode hyd = AddNetCDFGroup(nc, "Structure Controls", 1002);
				AddNetCDFNode(hyd, 8, "Hydraulic Structures", m_model.NQCTL > 0);
				AddNetCDFNode(hyd, 9, "Withdrawal/Return", m_model.NQWR > 0);
			}
			else
				ClearNetCDFFlags(8, 9);

			AddNetCDFNode(nc, 11, "Lagrangian Particle Tracks", m_model.IsLPTOn);

			if(m_model.IsTemperatureOn)
			{
				TreeNode thermal = AddNetCDFGroup(nc, "Thermal and Ice", 1003);
				AddNetCDFNode(thermal, 12, "Water Temperature", m_model.IsTemperatureOn);
				AddNetCDFNode(thermal, 13, "Bed Temperature", m_model.IsTemperatureOn && m_model.AtmModule.TEMBO > 0f);
				AddNetCDFNode(thermal, 14, "Ice Thickness and Temperature", m_model.IsTemperatureOn && m_model.IsIceOn);
			}
			else
				ClearNetCDFFlags(12, 14);
			AddNetCDFNode(nc, 15, "Salinity", m_model.IsSalinityOn);
			AddNetCDFNode(nc, 16, "Dye and Water Age", m_model.IsDyeOn && m_model.DyeModule.NDYE > 0);
			AddNetCDFNode(nc, 48, "Shellfish Larvae", m_model.IsShellfishOn);

			if (m_model.IsCohesiveOn || m_model.IsNoncohesiveOn)
			{
				TreeNode sed = AddNetCDFGroup(nc, "Sediments", 1004);
				AddNetCDFNode(sed, 17, "Water Column Cohesive Sediments", m_model.IsCohesiveOn);
				AddNetCDFNode(sed, 18, "Water Column Non-cohesive Sediments", m_model.IsNoncohesiveOn);
				AddNetCDFNode(sed, 19, "Bed Elevation", m_model.IsMorphologyOn || m_model.TopoFlag > 0);
				AddNetCDFNode(sed, 20, "Bed Cohesive Sediments", m_model.IsCohesiveOn);
				AddNetCDFNode(sed, 21, "Bed Noncohesive Sediments", m_model.IsNoncohesiveOn);
				AddNetCDFNode(sed, 22, "Bed-load Transports", m_model.IsNoncohesiveOn);
			}
			else
				ClearNetCDFFlags(17, 22);

			if (m_model.IsToxicsOn)
			{
				TreeNode chem = AddNetCDFGroup(nc, "Chemical Fate and Transport", 1005);
				AddNetCDFNode(chem, 23, "In Water Column", m_model.IsToxicsOn);
				AddNetCDFNode(chem, 24, "In Sediment Bed", m_model.IsToxicsOn);
			}
			else
				ClearNetCDFFlags(23, 24);

			if(m_model.IsWaterQualityOn)
			{
				TreeNode wq = AddNetCDFGroup(nc, "Water Quality", 1006);

				var wqm = m_model.WQModule;

				// Class indices are shifted by 3 when IsWQ102 is set, and parameter descriptions
				// by 12. For example, i = 0 creates flag 25 with description p[12] and reads
				// Classes[0], or Classes[3] under IsWQ102. With up to 19 fixed parameters the flag
				// indices stay within 25–43, below the fixed IDs that start at 44.
				int start = wqm.IsWQ102 ? 3 : 0;

				var p = WaterQuality.GetParametersWQ(false);
				for (int i = 0; i < wqm.FixedParams.Length; i++)
				{
					AddNetCDFNode(wq, i + 25, p[i + 12].Desc, wqm.Classes[i + start].ISTRWQ > 0);
				}

				// These nodes hang from the root rather than the Water Quality group, yet they
				// appear only while water quality is on.
				AddNetCDFNode(nc, 44, "Phytoplankton", m_model.PhytoModule.NALGAE > 0);
				AddNetCDFNode(nc, 45, "Zooplankton", m_model.IsZooplanktonOn);
				AddNetCDFNode(nc, 46, "Rooted Plants and Epiphytes", wqm.ISRPEM > 0);
				AddNetCDFNode(nc, 47, "Shellfish Growth", m_model.IsShellfishFarmOn);
				AddNetCDFNode(nc, 49, "Sediment Diagenesis", m_model.IsDiagenesisOn);
			}
			else
			{
				// Index 48 is not cleared here, because Shellfish Larvae is added above regardless
				// of water quality.
				ClearNetCDFFlags(25, 47);
				ClearNetCDFFlags(49, 49);
			}

			trvNcOut.ExpandAll();
		}

		/// <summary>
		/// A disabled choice gets no node and has its flag zeroed, and the method returns null. An
		/// enabled one is checked from its current flag, so earlier selections survive a rebuild.
		/// </summary>
		private TreeNode AddNetCDFNode(TreeNode root, int idx, string text, bool enable = true)
		{
			if (!enable)
			{
				m_model.NetCDFBase.Flags[idx] = 0;
				return null;
			}

			TreeNode node = new TreeNode();
			node.Text = text;
			node.Tag = idx;
			node.Checked = m_model.NetCDFBase.Flags[idx] > 0;
			root.Nodes.Add(node);

			return node;
		}

		/// <summary>
		/// Both ends are inclusive; when first is greater than last, nothing changes.
		/// </summary>
		private void ClearNetCDFFlags(int first, int last)
		{
			for (int i = first; i <= last; i++)
				m_model.NetCDFBase.Flags[i] = 0;
		}

		/// <summary>
		/// Group nodes carry no flag, so this method never reads or writes Flags.
		/// </summary>
		private TreeNode AddNetCDFGroup(TreeNode root, string text, int idx)
		{
			TreeNode node = new TreeNode();
			node.Text = text;
			node.Tag = idx;
			root.Nodes.Add(node);

			return node;
		}
	}
}
