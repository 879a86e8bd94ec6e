/*
 * Fills a WinForms TreeView with checkbox nodes for array-output choices as soon as it is
 * constructed. Five top-level groups hold child items, and every node first gets a distinct
 * integer index in Tag (roots 0–4, children 5–23). Each root's Tag is then replaced by a
 * group-name string, and the DZC item's Tag by a marker string. After the tree is built and
 * expanded, each root's check state comes from the matching flag in the model's ArrayOutBase.
 */
using System;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public class ArrayOutTreeView
    {
        protected TreeView trvArrayOut;
        /// <summary>
        /// Supplies ArrayOutBase, whose group flags set the root check states.
        /// </summary>
        protected Model m_model;
        /// <summary>
        /// Builds the tree immediately, so model.ArrayOutBase must already be set or the flag reads
        /// throw NullReferenceException.
        /// </summary>
        public ArrayOutTreeView(TreeView tree, Model model)
        {
            trvArrayOut = tree;
            m_model = model;
            BindArrayOutOutputFlags();
        }




        private void BindArrayOutOutputFlags()
        {

            // Clearing first keeps a rebuild from duplicating nodes.
            trvArrayOut.Nodes.Clear();
            trvArrayOut.CheckBoxes = true;

            var invariantRoot = AddArrayOutNode(null, 0, "Invariant", true, false);
            // Overwrites the integer index 0 that AddArrayOutNode gave this root, so roots carry a
            // group-name string while children keep integer indices.
            invariantRoot.Tag = "Invariant";
            var defaultNode = AddArrayOutNode(invariantRoot, 5, "Layer fraction: DZC", true, false);
            // The DZC item's index 5 is replaced by this marker string, so it is the only child
            // whose Tag is not an int.
            defaultNode.Tag = "DisableCheckBox";
            AddArrayOutNode(invariantRoot, 6, "Buoyancy flux flag: SBX, SBY", true, false);


            var hydroRoot = AddArrayOutNode(null, 1, "Hydrodynamic", true, false);
            hydroRoot.Tag = "Hydrodynamic";
            AddArrayOutNode(hydroRoot, 7, "Pressure: P", true, false);
            AddArrayOutNode(hydroRoot, 8, "Average over depth flow: UHDYE, VHDXE", true, false);
            AddArrayOutNode(hydroRoot, 9, "Bed shear: TBX, TBY", true, false);
            AddArrayOutNode(hydroRoot, 10, "Surface shear: TSX, TSY", true, false);
            AddArrayOutNode(hydroRoot, 11, "Internal shear: DU, DV", true, false);

            var turbulenceRoot = AddArrayOutNode(null, 2, "Turbulence quantities", true, false);
            turbulenceRoot.Tag = "Turbulence";
            AddArrayOutNode(turbulenceRoot, 12, "Turbulence intensity: QQ", true, false);
            AddArrayOutNode(turbulenceRoot, 13, "Turbulence length scale: DML", true, false);
            AddArrayOutNode(turbulenceRoot, 14, "Turbulence eddy viscosity: AV", true, false);
            AddArrayOutNode(turbulenceRoot, 15, "Turbulence eddy diffusivity: AB", true, false);



            var thermalRoot = AddArrayOutNode(null, 3, "Thermal quantities", true, false);
            thermalRoot.Tag = "Thermal";
            thermalRoot.Checked = m_model.ArrayOutBase.HEAT == 1;
            AddArrayOutNode(thermalRoot, 16, "Solar radiation: RADTOP, RADBOT", true, false);
            AddArrayOutNode(thermalRoot, 17, "Long wave solar radiation heat flux: HBLW", true, false);
            AddArrayOutNode(thermalRoot, 18, "Latent heat flux: HBCV", true, false);
            AddArrayOutNode(thermalRoot, 19, "Sensible heat flux: HBEV", true, false);

            var waterQualityRoot = AddArrayOutNode(null, 4, "Water Quality", true, false);
            waterQualityRoot.Tag = "WaterQuality";
            AddArrayOutNode(waterQualityRoot, 20, "Reaeration rate: WQRREA", true, false);
            AddArrayOutNode(waterQualityRoot, 21, "Growth rate: WQPA", true, false);
            AddArrayOutNode(waterQualityRoot, 22, "Basal Metabolism rate: WQBM", true, false);
            AddArrayOutNode(waterQualityRoot, 23, "Predation/Death rate: WQPR", true, false);


            trvArrayOut.ExpandAll();
            // Only a flag of exactly 1 checks its root; 0, 2 or any other value leaves it
            // unchecked, and the children keep the unchecked state they were created with.
            bool isChecked;
            //Set defaults loaded from file.
            isChecked = m_model.ArrayOutBase.INVAR == 1;
            invariantRoot.Checked = isChecked;



            isChecked = m_model.ArrayOutBase.HYD == 1;
            hydroRoot.Checked = isChecked;



            isChecked = m_model.ArrayOutBase.TURB == 1;
            turbulenceRoot.Checked = isChecked;


            isChecked = m_model.ArrayOutBase.WQ == 1;
            waterQualityRoot.Checked = isChecked;




            isChecked = m_model.ArrayOutBase.HEAT == 1;
            thermalRoot.Checked = isChecked;
            
        }

        /// <summary>
        /// Adds a node at top level when root is null and under root otherwise; Tag holds idx as a
        /// boxed int, and the node is returned so callers can retag it or nest nodes under it.
        /// </summary>
        private TreeNode AddArrayOutNode(TreeNode root, int idx, string text, bool enable = true, bool isChecked = false)
        {
            TreeNode node = new TreeNode() { Text = text, Tag = idx };


            if (root != null)
                root.Nodes.Add(node);
            else
                trvArrayOut.Nodes.Add(node);

            // Once the control has a handle, the check is applied on the UI thread before this
            // method returns, so a caller setting Checked right away keeps its value.
            if (trvArrayOut.IsHandleCreated)
            {
                trvArrayOut.Invoke(new Action(() =>
                {
                    node.Checked = isChecked;
                    trvArrayOut.Refresh();
                }));
            }
            else
            {
                // Without a handle, Invoke cannot marshal to the UI thread, so the check is set
                // directly.
                node.Checked = isChecked;
            }

            return node;
        }
    }
}
