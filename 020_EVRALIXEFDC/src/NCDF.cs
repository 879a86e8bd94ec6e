/*
 * Builds a WinForms tree of NetCDF output options from the current model state and keeps the
 * model's output flags in line with it. Each option node's Tag is its index into
 * m_model.NetCDFBase.Flags, and its check box starts from that flag. Group nodes and the root
 * carry tags from 1000 upward. Options whose module or input is inactive get no node and have
 * their flag set to 0, so constructing the view also edits the model. NCDF is a small id, name and
 * selection record whose ToString returns the name.
 */
using System;



using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Plain record; ToString returns Name, so a list control that shows items by ToString displays
    /// the name.
    /// </summary>
    public class NCDF
    {
        public int ID;
        public string Name;
        public bool Selected;

        public NCDF(int id, string name, bool selected=false)
        {
            ID = id;
            Name = name;
            Selected = selected;
        }
        public override string ToString()
        {
            return Name;
        }
    }


    /// <summary>
    /// The tree is built only in the constructor; the class has no other method that rebuilds it.
    /// </summary>
    public class NetCDFTreeView
    {
        protected TreeView trvNcOut;
        protected Model m_model;

        public NetCDFTreeView(TreeView tree, Model model)
        {
            trvNcOut = tree;
            m_model = model;
            // Binding runs after both fields are set because every step reads m_model and writes
            // trvNcOut.
            BindNetCDFOutputFlags();
        }

        private void BindNetCDFOutputFlags()
        {
            // Clear first so the tree holds only the nodes added by this pass.
            trvNcOut.Nodes.Clear();

            // Tag 1000 marks the root and groups use 1001 to 1006, above every flag index used
            // here (0 to 49), so a Tag tells a flag option from a container.
            var rootNode = new TreeNode("NetCDF Output") { Tag = 1000 };
            trvNcOut.Nodes.Add(rootNode);

            AddNetCDFNode(rootNode, 0, "Model Grid");
            AddNetCDFNode(rootNode, 1, "Bed Shear");

            //Add surface forcing group box
            bool canEnable = m_model.IsWaveOn;
            // The group appears if any of its five children would be enabled. The pressure child
            // also accepts a cyclone, which is already counted here through the wind line.
            var bc = m_model.JsonInputData.boundary_conditions;
            canEnable = canEnable || m_model.WindModule.Enabled || bc.TwoDBoundaries.TimeVaryingFields.Wind > 0 || m_model.IsCycloneOn;
            canEnable = canEnable || m_model.AtmModule.Enabled || bc.TwoDBoundaries.TimeVaryingFields.Pressure > 0;
            canEnable = canEnable || m_model.TempModule.ControlData.EvaporativeLosses.Option > 0 || bc.TwoDBoundaries.TimeVaryingFields.Rainfall > 0 || bc.TwoDBoundaries.TimeVaryingFields.Evaporation>0;

            // Inside a shown group, a child whose own condition is false is still skipped and
            // zeroed by AddNetCDFNode. When the group is hidden its children never reach it, so
            // the else branch zeroes flags 2 to 6.
            if (canEnable)
            {
                var grpNode = AddNetCDFGroup(rootNode, "Surface Forcing", 1001);
                AddNetCDFNode(grpNode, 2, "Waves", m_model.IsWaveOn);
                AddNetCDFNode(grpNode, 3, "Winds", m_model.WindModule.Enabled || bc.TwoDBoundaries.TimeVaryingFields.Wind > 0|| m_model.IsCycloneOn);
                AddNetCDFNode(grpNode, 4, "Barometric Pressure", m_model.AtmModule.Enabled || bc.TwoDBoundaries.TimeVaryingFields.Pressure > 0 || m_model.IsCycloneOn);
                AddNetCDFNode(grpNode, 5, "Rainfall", (m_model.TempModule.ControlData.EvaporativeLosses.Option > 0 || bc.TwoDBoundaries.TimeVaryingFields.Rainfall>0));
                AddNetCDFNode(grpNode, 6, "Evaporation", (m_model.TempModule.ControlData.EvaporativeLosses.Option > 0 || bc.TwoDBoundaries.TimeVaryingFields.Evaporation > 0));
            }
            else
                ClearNetCDFFlags(2, 6);


            // Groundwater output needs ISGWIE above 0 or time-varying groundwater fields.
            AddNetCDFNode(rootNode, 7, "Groundwater", (m_model.GroundwaterModule.ISGWIE>0|| m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Groundwater>0));

            // The structures group is shown if either boundary set has cells; each child then
            // depends on its own cell count.
            var structbc = m_model.JsonInputData.boundary_conditions.structurebc;
            var wrbc = m_model.JsonInputData.boundary_conditions.wrbc;

            //Add Structures group box
            if (structbc.CellCount > 0 || wrbc.CellCount > 0)
            {
                var grpNode = AddNetCDFGroup(rootNode, "Structure Controls", 1002);
                AddNetCDFNode(grpNode, 8, "Hydraulic Structures",(structbc.CellCount > 0));
                AddNetCDFNode(grpNode, 9, "Withdrawal/Return", (wrbc.CellCount > 0));
            }
            else
                ClearNetCDFFlags(8, 9);

            AddNetCDFNode(rootNode, 11, "Lagrangian Particle Tracks", m_model.IsLPTOn);

            //Add Thermal and Ice group
            if (m_model.IsTemperatureOn)
            {
                // All three children require temperature, which the group condition already
                // guarantees; bed temperature and ice add their own switches.
                var grpNode = AddNetCDFGroup(rootNode, "Thermal and Ice", 1003);
                AddNetCDFNode(grpNode, 12, "Water Temperature", m_model.IsTemperatureOn);
                AddNetCDFNode(grpNode, 13, "Bed Temperature", (m_model.IsTemperatureOn && m_model.TempModule.ControlData.BedHeat.AllowToVary));
                AddNetCDFNode(grpNode, 14, "Ice Thickness and Temperature", (m_model.IsTemperatureOn && m_model.IsIceOn));
            }
            else
                ClearNetCDFFlags(12, 14);

            AddNetCDFNode(rootNode, 15, "Salinity", m_model.IsSalinityOn);
            AddNetCDFNode(rootNode, 16, "Tracer and Water Age", (m_model.TracerModule.Enabled && m_model.TracerModule.ClassCount > 0));
            AddNetCDFNode(rootNode, 48, "Shellfish Larvae", (m_model.IsShellfishOn));

            //Add Sediments group
            var sed = m_model.SedimentModule;
            // When a group is skipped, its children never reach AddNetCDFNode, so the else branch
            // clears their flags. For example, Bed Elevation is not
            // shown without a sediment module even if morphology is on.
            if (sed.SedZLJ.Enabled || sed.SedOrg.Cohesives.Enabled || sed.SedOrg.NonCohesives.Enabled)
            {
                var grpNode = AddNetCDFGroup(rootNode, "Sediments", 1004);
                AddNetCDFNode(grpNode, 17, "Water Column Cohesive Sediments", (sed.SedZLJ.Enabled || sed.SedOrg.Cohesives.Enabled));
                AddNetCDFNode(grpNode, 18, "Water Column Non-cohesive Sediments", sed.SedOrg.NonCohesives.Enabled);
                AddNetCDFNode(grpNode, 19, "Bed Elevation", m_model.IsMorphologyOn || m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Bathymetric > 0);
                AddNetCDFNode(grpNode, 20, "Bed Cohesive Sediments", (sed.SedZLJ.Enabled || sed.SedOrg.Cohesives.Enabled));
                AddNetCDFNode(grpNode, 21, "Bed Noncohesive Sediments", sed.SedOrg.NonCohesives.Enabled);
                AddNetCDFNode(grpNode, 22, "Bed-load Transports", sed.SedOrg.NonCohesives.Enabled);
            }
            else
                ClearNetCDFFlags(17, 22);

            //Add Chemical Fate and Transport group
            if (m_model.ChemFate.Enabled)
            {
                var grpNode = AddNetCDFGroup(rootNode, "Chemical Fate and Transport", 1005);
                AddNetCDFNode(grpNode, 23, "In Water Column", m_model.ChemFate.Enabled);
                AddNetCDFNode(grpNode, 24, "In Sediment Bed", m_model.ChemFate.Enabled);
            }
            else
                ClearNetCDFFlags(23, 24);

            //Add Eutrophication group
            if (m_model.IsWaterQualityOn)
            {
                var grpNode = AddNetCDFGroup(rootNode, "Eutrophication", 1006);
                var wq = m_model.WQModule;
                // Class offset: when IsWQ102 is true the loop reads water quality classes from
                // index 3, so node i reads Classes[i + 3].ISTRWQ; otherwise it reads Classes[i].
                var k = wq.IsWQ102 ? 3 : 0;
                var paramslist = EVRALIX.EFDC.Parameter.WaterQuality.WqParamHelpers.GetParametersWQ(false,false);
                // One node per fixed parameter, with flag index i + 25 and caption paramslist[i +
                // 12], so i = 0 gives flag 25 labelled by entry 12. The lists must hold at least
                // 12 + FixedParams.Length entries and k + FixedParams.Length classes or indexing
                // throws.
                for (int i = 0; i < wq.FixedParams.Length; i++)
                {
                    AddNetCDFNode(grpNode, i + 25, paramslist[i + 12].Desc, (wq.Classes[i + k].ISTRWQ > 0));
                }
                // These nodes go on the root, not the Eutrophication group, yet appear only when
                // water quality is on. When it is off their flags are cleared.
                AddNetCDFNode(rootNode, 44, "Phytoplankton", (m_model.WQModule.SubModules.Phyto.Classes.Count>0));
                AddNetCDFNode(rootNode, 45, "Zooplankton", m_model.IsZooplanktonOn);
                AddNetCDFNode(rootNode, 46, "Rooted Plants and Epiphytes", (wq.ISRPEM>0));
                AddNetCDFNode(rootNode, 47, "Shellfish Growth", m_model.IsShellfishFarmOn);
                AddNetCDFNode(rootNode, 49, "Sediment Diagenesis", m_model.IsDiagenesisOn);
            }
            else
            {
                // The range 25 to 47 covers the loop indices and the root nodes 44 to 47. Flag 48
                // (Shellfish Larvae) is added above regardless of water quality, so it is left
                // out, and 49 is cleared separately.
                ClearNetCDFFlags(25, 47);
                ClearNetCDFFlags(49, 49);
            }


            // Expand every group so all options are visible at once.
            trvNcOut.ExpandAll();
        }

        /// <summary>
        /// A disabled option clears its flag, dropping any saved selection for that output, and
        /// returns null with no node. An enabled option is checked when its flag is above 0. idx
        /// must be within Flags.
        /// </summary>
        private TreeNode AddNetCDFNode(TreeNode root, int idx, string text, bool enable = true)
        {
            if (!enable)
            {
                m_model.NetCDFBase.Flags[idx] = 0;
                return null;
            }
            var childNode = new TreeNode { Text = text, Tag = idx, Checked = m_model.NetCDFBase.Flags[idx] > 0 };
            root.Nodes.Add(childNode);
            return childNode;

        }

        /// <summary>
        /// Zeroes flags first through last, inclusive; used for whole hidden groups.
        /// </summary>
        private void ClearNetCDFFlags(int first, int last)
        {
            for (int i = first; i <= last; i++)
                m_model.NetCDFBase.Flags[i] = 0;
        }

        /// <summary>
        /// Group nodes take a caller-given Tag and do not read or write Flags.
        /// </summary>
        private TreeNode AddNetCDFGroup(TreeNode root, string text, int idx)
        {
            var childNode = new TreeNode { Text = text, Tag = idx };
            root.Nodes.Add(childNode);
            return childNode;

        }


    }
}
