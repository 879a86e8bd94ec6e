/*
 * Defines event data that describes one animation step, a helper that fills a WinForms TreeView
 * with checkable groups of array-output quantities, and a small base class that holds a model
 * reference, an error message and a missing-value marker. The tree helper does all its work from
 * its constructor. It clears the tree, adds five root groups with their child quantities, expands
 * everything, and then sets each root's check box from the model's array-output flags. A flag
 * equal to 1 means checked.
 */
using EVRALIX.Data.InputDataModels.Linkages;
using System;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Carries the selection behind one animation step: the data type and class, the layer, the
    /// cell or row and column, and the step number with its time.
    /// </summary>
    public class AnnimationEventArgs : EventArgs
    {
        public DataType DataType { get; set; }
        public int Class { get; set; }
        public int Layer { get; set; }
        public int Cell { get; set; }
        public int Row { get; set; }
        public int Col { get; set; }
        public int TimeStep { get; set; }
        public DateTime Time { get; set; }
    }

    /// <summary>
    /// Wraps a tree and a model supplied by the caller; the tree is rebuilt once at construction,
    /// so any nodes it already held are discarded.
    /// </summary>
    public class ArrayOutTreeView
    {
        protected TreeView trvArrayOut;
        protected Model m_model;
        public ArrayOutTreeView(TreeView tree, Model model)
        {
            trvArrayOut = tree;
            m_model = model;
            BindArrayOutOutputFlags();
        }
        private void BindArrayOutOutputFlags()
        {
            trvArrayOut.Nodes.Clear();
            trvArrayOut.CheckBoxes = true;

            // Each node's Tag starts as the integer index given to AddArrayOutNode; roots then
            // replace it with a group-name string, so code reading Tag finds a string on a group
            // and an int on a quantity.
            TreeNode InvarianceRoot = AddArrayOutNode(null, 0, "Invariant");
            InvarianceRoot.Tag = "Invariant";
            TreeNode gridDataNode = AddArrayOutNode(InvarianceRoot, 5, "Layer fraction: DZC");
            // This quantity's Tag is replaced by a marker string, so it no longer carries its
            // index 5.
            gridDataNode.Tag = "DisableCheckBox";
            AddArrayOutNode(InvarianceRoot, 6, "Buoyancy flux flag: SBX, SBY");

            TreeNode HydrodynamicRoot = AddArrayOutNode(null, 1, "Hydrodynamic");
            HydrodynamicRoot.Tag = "Hydrodynamic";
            AddArrayOutNode(HydrodynamicRoot, 7, "Pressure: P");
            AddArrayOutNode(HydrodynamicRoot, 8, "Average over depth flow: UHDYE, VHDXE");
            AddArrayOutNode(HydrodynamicRoot, 9, "Bed shear: TBX, TBY");
            AddArrayOutNode(HydrodynamicRoot, 10, "Surface shear: TSX, TSY");
            AddArrayOutNode(HydrodynamicRoot, 11, "Internal shear: DU, DV");

            TreeNode TurbulenceRoot = AddArrayOutNode(null, 2, "Turbulence quantities");
            TurbulenceRoot.Tag = "Turbulence";
            AddArrayOutNode(TurbulenceRoot, 12, "Turbulence intensity: QQ");
            AddArrayOutNode(TurbulenceRoot, 13, "Turbulence length scale: DML");
            AddArrayOutNode(TurbulenceRoot, 14, "Turbulence eddy viscosity: AV");
            AddArrayOutNode(TurbulenceRoot, 15, "Turbulence eddy diffusivity: AB");

            TreeNode ThermalRoot = AddArrayOutNode(null, 3, "Thermal quantities");
            ThermalRoot.Tag = "Thermal";
            // All five group flags come from this one object; the thermal flag is applied here and
            // again after the tree is expanded.
            ArraysParams arraysParams = m_model.JsonInputData.Linkages.Explorer.Arrays.Params;
            ThermalRoot.Checked = arraysParams.Thermal == 1;
            AddArrayOutNode(ThermalRoot, 16, "Solar radiation: RADTOP, RADBOT");
            AddArrayOutNode(ThermalRoot, 17, "Long wave solar radiation heat flux: HBLW");
            AddArrayOutNode(ThermalRoot, 18, "Latent heat flux: HBCV");
            AddArrayOutNode(ThermalRoot, 19, "Sensible heat flux: HBEV");

            TreeNode WaterqualityRoot = AddArrayOutNode(null, 4, "Water Quality");
            WaterqualityRoot.Tag = "WaterQuality";
            AddArrayOutNode(WaterqualityRoot, 20, "Reaeration rate: WQRREA");
            AddArrayOutNode(WaterqualityRoot, 21, "Growth rate: WQPA");
            AddArrayOutNode(WaterqualityRoot, 22, "Basal Metabolism rate: WQBM");
            AddArrayOutNode(WaterqualityRoot, 23, "Predation/Death rate: WQPR");

            trvArrayOut.ExpandAll();

            // Root check states are set only after every child exists and the tree is expanded;
            // children are added unchecked.
            InvarianceRoot.Checked = arraysParams.Invariant == 1;
            HydrodynamicRoot.Checked = arraysParams.Hydrodynamics == 1;
            TurbulenceRoot.Checked = arraysParams.Turbulence == 1;
            WaterqualityRoot.Checked = arraysParams.Eutrophication == 1;
            ThermalRoot.Checked = arraysParams.Thermal == 1;
        }
        private TreeNode AddArrayOutNode(TreeNode root, int idx, string text, bool enable = true, bool isChecked = false)
        {
            // The node is attached to its parent, or to the tree's top level when root is null,
            // before its check state is set.
            var node = new TreeNode() { Text = text, Tag = idx };
            if (root != null) { root.Nodes.Add(node); } else { trvArrayOut.Nodes.Add(node); }

            // Once the tree has a handle, the check state is applied on the UI thread before this
            // method returns, so a caller setting Checked right away keeps its value.
            if (trvArrayOut.IsHandleCreated)
            {
                trvArrayOut.Invoke((MethodInvoker)(() =>
                {
                    node.Checked = isChecked;
                    trvArrayOut.Refresh();
                }));
            }
            else
            {
                node.Checked = isChecked;
            }

            return node;
        }
    }

    public class Array_Out
    {
        /// <summary>
        /// Marker value of -999 for missing data, available to derived classes.
        /// </summary>
        protected const float missing_value = -999;
        protected Model m_model;
        protected string m_error;

        public string ErrorMessage { get { return m_error; } }

        public Array_Out(Model model)
        {
            m_model = model;
        }
    }

}
