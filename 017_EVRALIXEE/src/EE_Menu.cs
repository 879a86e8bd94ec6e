/*
 * Builds and refreshes the localized WinForms tree menu that lists the model's modules, inputs,
 * boundaries and outputs. InitiateTreeMenu lays out a fixed skeleton from the MainMenuItems
 * values, and the numeric blocks of those values decide how the nodes nest. UpdateTreeMenuNode
 * then fills the top-level sections from the model's switches and lists. Later edits go through
 * UpdateTreeMenu, which either refreshes every top-level node or hands the selected node to
 * UpdateTreeMenuSpecificNode to rebuild one list or one module subtree. Each node this code
 * creates carries an int Tag. The list helpers number children as the parent value plus a
 * one-based index, and GetNode and the switches depend on that scheme.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Globalization;
using EVRALIX.EFDC;
using System.Windows.Forms.Design;
using System.Drawing;
using EVRALIX.Visualization.Layers;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules;
using System.Reflection.Metadata;
using GridPlus;

namespace EVRALIX.EE
{
    /// <summary>
    /// Class to handle the display of the GUI menu. This is the main treeview menu (EE_Menu).
    /// </summary>
    public class EE_Menu
    {
        #region Data
        /// <summary>
        /// Model object
        /// </summary>
        static EFDC.Model m_model;
        #endregion

        #region Code
        #region Menu
        /// <summary>
        /// Initiates the main tree menu for the Explorer UI in the desired language
        /// </summary>
        /// <param name="menu">Menu object to initiate</param>
        /// <param name="model">The EFDC model object</param>
        /// <param name="ci">Culture Info object for showing content/order based on the current language. </param>
        public static void InitiateTreeMenu(TreeView menu, Model model, CultureInfo ci)
        {
            // Each enum value is looked up by name in the LangRes resources for the given culture.
            // The resulting int-to-text map is the only input to the layout loops below, so a
            // value that never reaches the map gets no node at all.
            Type t = typeof(MainMenuItems);
            // The model passed at setup is kept in the static field. The layout itself reads only
            // the enum and the resources, not the model, so module-dependent children appear only
            // after a later update call.
            m_model = model;
            // Enum.GetValues returns the values ordered by their unsigned magnitude, so the map is
            // filled in ascending numeric order. Parents are therefore added before the children
            // that fall inside their numeric block.
            Array values = Enum.GetValues(t);
            Dictionary<int, string> fileEnum2text = new Dictionary<int, string>();
            // A new ResourceManager is built here and again in every helper that needs text. All
            // of them use the same LangRes base name from the executing assembly, so one resource
            // key per enum name serves the whole menu.
            ResourceManager rm = new ResourceManager("EVRALIX.EE.LangRes", Assembly.GetExecutingAssembly());
            foreach (int value in values)
            {
                string name = Enum.GetName(t, value);
                // GetString throws when no resource set can be found for the culture or its
                // fallbacks. Add throws if two enum names share one value. In both cases the empty
                // catch skips that value, so it silently gets no node. A key that is merely
                // missing returns null instead, and null is then stored as the text.
                try
                {
                    name = rm.GetString(name, ci);
                    fileEnum2text.Add(value, name);
                }
                catch { }
            }
            // Clearing first makes this call a full reset. Any nodes added by earlier updates are
            // discarded and must be rebuilt by a later UpdateTreeMenu.
            menu.Nodes.Clear();
            foreach (KeyValuePair<int, string> kvp in fileEnum2text)
            {
                int category = kvp.Key;
                // Values are read as a three-level code. A multiple of 1,000,000 is a top-level
                // node. A multiple of 10,000 inside that block is a second-level node. Any other
                // value inside a second-level block is a leaf. For example, 3000000 is top level,
                // 3010000 sits under it, and 3010005 sits under 3010000.
                if (category % 1000000 == 0)
                {
                    TreeNode node = new TreeNode(kvp.Value);
                    node.Tag = category;
                    // Only the top-level node valued 3000000 gets the module-setup hint. Every
                    // other top-level node shares the edit hint.
                    if (category == 3000000)
                        node.ToolTipText = "LMC for Report, RMC top level to Setup Modules";
                    else
                        node.ToolTipText = "For sub-items, LMC for Report, RMC to Edit";


                    // Each top-level node rescans the whole map, and each second-level node scans
                    // it again. The work therefore grows with the square of the item count at this
                    // level and with its cube at the leaf level.
                    foreach (KeyValuePair<int, string> kvp2 in fileEnum2text)
                    {
                        int category2 = kvp2.Key;
                        // The difference test keeps a child inside its parent's million block. For
                        // category 3000000, the value 3050000 passes with a difference of 50000,
                        // while 4000000 and 2050000 fail. The modulus test then keeps only values
                        // on the 10,000 step as second-level headings.
                        if ((category2 - category) > 0 && (category2 - category) < 1000000 && category2 % 10000 == 0)
                        {
                            TreeNode node2 = new TreeNode(kvp2.Value);
                            node2.Tag = category2;

                            foreach (KeyValuePair<int, string> kvp3 in fileEnum2text)
                            {
                                int category3 = kvp3.Key;
                                // Any value from category2 + 1 up to category2 + 9999 lands here,
                                // so a leaf can never be a multiple of 10,000. For example,
                                // 3010005 falls under 3010000, but 3020000 becomes its own
                                // second-level node instead.
                                if ((category3 - category2) > 0 && (category3 - category2) < 10000)
                                {
                                    TreeNode node3 = new TreeNode(kvp3.Value);
                                    // Leaves take the tag of their second-level parent, not their
                                    // own value. A switch on a leaf's tag therefore resolves to
                                    // the parent item. Because GetNode tests a heading before its
                                    // children, a search by that value finds the heading first.
                                    node3.Tag = category2;
                                    node2.Nodes.Add(node3);
                                }
                            }

                            // The heading is attached only after all its leaves are added, so it
                            // enters the tree already filled.
                            node.Nodes.Add(node2);
                        }
                    }
                    // Top-level nodes are appended in ascending value order. UpdateTreeMenu and
                    // UpdateTreeMenuSpecificNode later address some of them by position (index 4
                    // and index 5), so this order must stay stable.
                    menu.Nodes.Add(node);
                }
            }
        }

        /// <summary>
        /// Add a root node to the Tree
        /// </summary>
        /// <param name="root">The TreeView</param>
        /// <param name="tag">The MainMenuItems assoicated</param>
        /// <returns>The new node</returns>
        static TreeNode AddTreeNodeByTag(TreeNode root, MainMenuItems tag, CultureInfo ci)
        {
            // Creates one node whose text comes from LangRes under the enum's own name. The node
            // is appended as the last child of root and returned, so callers can hang
            // grandchildren under it.
            TreeNode newNode = new TreeNode();
            string text = "";
            string enName = Enum.GetName(typeof(MainMenuItems), tag);
            ResourceManager rm = new ResourceManager("EVRALIX.EE.LangRes", Assembly.GetExecutingAssembly());
            // If the key is absent, GetString returns null and the node shows no text. The enum
            // name is not used as a fallback.
            text = rm.GetString(enName, ci);
            newNode.Text = text;
            // The tag is stored as a plain int so that GetNode's Equals test and the
            // Convert.ToInt32 switches can read it back.
            newNode.Tag = (int)tag;
            root.Nodes.Add(newNode);
            return newNode;
        }

        /// <summary>
        /// Adds the Hydrodynamic Module to the specified root node's tree control
        /// </summary>
        /// <param name="root">The root node to add the Hydrodynamic Module node to</param>
        /// <param name="model">The model</param>
        /// <param name="ci">Culture info for language</param>
        /// <returns>The new tree node</returns>
        static TreeNode AddHydrodynamicModule(TreeNode root, Model model, CultureInfo ci)
        {
            // The hydrodynamic heading and its nine children are added without checking any module
            // switch. The order of these calls is the order shown under the heading.
            TreeNode hydroModuleNode = AddTreeNodeByTag(root, MainMenuItems.HydrodynamicModule, ci);
            AddTreeNodeByTag(hydroModuleNode, MainMenuItems.NumericalOptions, ci);
            AddTreeNodeByTag(hydroModuleNode, MainMenuItems.VTurbulence, ci);
            AddTreeNodeByTag(hydroModuleNode, MainMenuItems.HTurbulence, ci);
            AddTreeNodeByTag(hydroModuleNode, MainMenuItems.Roughness, ci);
            AddTreeNodeByTag(hydroModuleNode, MainMenuItems.WetDry, ci);
            AddTreeNodeByTag(hydroModuleNode, MainMenuItems.HydWind, ci);
            AddTreeNodeByTag(hydroModuleNode, MainMenuItems.CoriolisEffect, ci);
            AddTreeNodeByTag(hydroModuleNode, MainMenuItems.DensityFactor, ci);
            AddTreeNodeByTag(hydroModuleNode, MainMenuItems.Vegetation, ci);

            // Returns the module heading, not its last child, so callers can keep building beside
            // or under it.
            return hydroModuleNode;
        }

        static void AddOverrideFields(TreeNode root, Model model, CultureInfo ci)
        {
            // Adds the override heading, then one flag node per time-varying field read from the
            // 2D boundary settings in the JSON input. Each child shows on or off through
            // CreateFieldNode.
            TreeNode overrideNode = AddTreeNodeByTag(root, MainMenuItems.Overrides, ci);

            // The tag-range branch of UpdateTreeMenuSpecificNode rebuilds the same ten fields in
            // the same order. A field added or reordered here must be changed there as well, or a
            // refresh will change the list.
            overrideNode.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Bathymetric, MainMenuItems.BathymetryField, ci));
            overrideNode.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.BottomRoughness, MainMenuItems.RoughnessField, ci));
            overrideNode.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Pressure, MainMenuItems.PressureField, ci));
            overrideNode.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Rainfall, MainMenuItems.PrecipitationField, ci));
            overrideNode.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Shading, MainMenuItems.ShadingField, ci));
            overrideNode.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Evaporation, MainMenuItems.EvaporationField, ci));
            overrideNode.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Groundwater, MainMenuItems.GroundwaterField, ci));
            overrideNode.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Vegetation, MainMenuItems.VegetationField, ci));
            overrideNode.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Wind, MainMenuItems.WindVelocityField, ci));
            overrideNode.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.WindShelter, MainMenuItems.WindShelterField, ci));
        }

        public static TreeNode CreateFieldNode(int flag, MainMenuItems tag, CultureInfo ci)
        {
            // Builds a detached node and returns it. The caller decides where to attach it, which
            // lets the same builder serve both the initial fill and the in-place refresh.
            TreeNode node = new TreeNode();
            string text = "";
            string enName = Enum.GetName(typeof(MainMenuItems), tag);
            // Any nonzero flag counts as on. Flag 0 shows "Name - (off)" in the default colour,
            // while flag 1 or 2 shows "Name - (on)" in green. Only the name is localized; the on
            // and off words are fixed.
            string flagText = (flag == 0 ? "off" : "on");
            if (flag != 0)
                node.ForeColor = Color.ForestGreen;

            ResourceManager rm = new ResourceManager("EVRALIX.EE.LangRes", Assembly.GetExecutingAssembly());
            text = rm.GetString(enName, ci);
            node.Text = text + " - (" + flagText + ")";
            // The tag is the field's own item value with no index offset, so field nodes are told
            // apart only by their enum value.
            node.Tag = (int)tag;
            return node;
        }

        /// <summary>
        /// Adds a list of property like values to the Tree an object.  This is a primary
        /// means of populating the Tree.  Adds a new node under the root holding one child
        /// per element and appends the number of elements to the new node's text.
        /// </summary>
        /// <param name="root">The root node</param>
        /// <param name="ci">A culture info object</param>
        /// <param name="tag">The tag object to use</param>
        /// <param name="data">The propperty like values for this list</param>
        /// <returns>The new node.</returns>
        static TreeNode AddTreeNodesFromList<T>(TreeNode root, CultureInfo ci, MainMenuItems tag, List<T> data)
        {
            // The heading is added first, so it exists even when the list is null or empty. Its
            // count suffix is appended only after the children are built, and only when data is
            // non-null.
            TreeNode newNode = AddTreeNodeByTag(root, tag, ci);
            // Labels that use special characters get Tahoma. The size and style are copied from
            // root when root has its own NodeFont, otherwise 10 pt regular is used. Root is the
            // reference here, not the new heading.
            Font font = new Font("Tahoma", 10, FontStyle.Regular);
            if (root.NodeFont != null)
            {
                font = new Font("Tahoma", root.NodeFont.Size, root.NodeFont.Style);
            }
            if (data != null)
            {
                // The index drives both the visible number and the tag, so a null element still
                // uses up its index. With items [A, null, C], the children read "1. A" and "3. C"
                // with tags tag+1 and tag+3, yet the heading shows (3).
                for (int index = 0; index < data.Count; index++)
                {
                    T item = data[index];
                    if (item != null)
                    {
                        TreeNode childNode = null;
                        // A Station gets its name plus the parameter description from
                        // GetParamName(false) when that description is non-empty. For example,
                        // name "S1" with description "Flow" at index 1 becomes "2. S1, Flow". Any
                        // other item uses ToString, so each type's ToString decides its label.
                        if (item is Station)
                        {
                            Station station = item as Station;
                            string stDesc = station.GetParamName(false);
                            string text = string.Format("{0}. {1}", index + 1, station.Name);
                            if (!string.IsNullOrEmpty(stDesc))
                            {
                                text += string.Format(", {0}", stDesc);
                            }
                            childNode = new TreeNode(text);
                        }
                        else
                            childNode = new TreeNode(string.Format("{0}. {1}", index + 1, item.ToString()));
                        // The font is swapped only when the label contains at least one Unicode
                        // subscript or superscript character from these two sets; the subscript
                        // set also contains tab characters. Such labels are drawn in Tahoma, and
                        // all other labels keep the tree's default font.
                        if (!string.IsNullOrEmpty(childNode.Text) && (childNode.Text.Count(item => "₀₁₂₃₄₅₆₇₈₉₊₋₌₍₎ₐₑₕ\tᵢⱼₖₗₘₙ\tₒₚᵣₛₜᵤᵥₓ".Contains(item)) > 0 || childNode.Text.Count(item => "⁰¹²³⁴⁵⁶⁷⁸⁹⁺⁻⁼⁽⁾ᵃᵇᶜᵈᵉᶠᵍʰⁱʲᵏˡᵐⁿᵒᵖʳˢᵗᵘᵛʷˣʸᶻ".Contains(item)) > 0))
                        {
                            childNode.NodeFont = font;
                        }

                        // Child tags follow the parent-plus-index scheme: tag 5010000 with the
                        // first element gives 5010001. Children of different lists stay distinct
                        // only while the index stays below the gap between their item values.
                        childNode.Tag = (int)tag + index + 1;
                        newNode.Nodes.Add(childNode);
                    }
                }
                // The count is data.Count, so null elements are included. It is appended after a
                // space, turning "Wind Data" into "Wind Data (3)".
                newNode.Text = newNode.Text + string.Format(" ({0})", data.Count);
            }
            return newNode;
        }

        /// <summary>
        /// Updates a Tree's node list with the value of a property like object.
        /// </summary>
        /// <param name="root">The node to update</param>
        /// <param name="ci">A culture info object</param>
        /// <param name="tag">The tag object to use</param>
        /// <param name="data">The propperty like values for this list</param>
        /// <returns>The modified root node.</returns>
        static TreeNode UpdateTreeNodesFromList<T>(TreeNode root, CultureInfo ci, MainMenuItems tag, List<T> data)
        {
            // Unlike the add variant, no heading is created here. Children are appended to root
            // itself, so callers clear root.Nodes first or the old children remain. data must be
            // non-null, because its Count is read without a check.
            TreeNode newNode = root;
            Font font = new Font("Tahoma", 10, FontStyle.Regular);
            if (root.NodeFont != null)
            {
                font = new Font("Tahoma", root.NodeFont.Size, root.NodeFont.Style);
            }
            // Labels, tags and the null-skipping rule match AddTreeNodesFromList exactly. A
            // refreshed list therefore looks the same as one built by a full rebuild.
            for (int index = 0; index < data.Count; index++)
            {
                T item = data[index];
                if (item != null)
                {
                    TreeNode childNode = null;
                    if (item is Station)
                    {
                        Station station = item as Station;
                        string stDesc = station.GetParamName(false);
                        string text = string.Format("{0}. {1}", index + 1, station.Name);
                        if (!string.IsNullOrEmpty(stDesc))
                        {
                            text += string.Format(", {0}", stDesc);
                        }
                        childNode = new TreeNode(text);
                    }
                    else
                        childNode = new TreeNode(string.Format("{0}. {1}", index + 1, item.ToString()));
                    childNode.Tag = (int)tag + index + 1;

                    // This is the same subscript and superscript test as in the add variant. It
                    // keeps refreshed labels drawn in the same font as labels from the first
                    // build.
                    if (!string.IsNullOrEmpty(childNode.Text) && (childNode.Text.Count(item => "₀₁₂₃₄₅₆₇₈₉₊₋₌₍₎ₐₑₕ\tᵢⱼₖₗₘₙ\tₒₚᵣₛₜᵤᵥₓ".Contains(item)) > 0 || childNode.Text.Count(item => "⁰¹²³⁴⁵⁶⁷⁸⁹⁺⁻⁼⁽⁾ᵃᵇᶜᵈᵉᶠᵍʰⁱʲᵏˡᵐⁿᵒᵖʳˢᵗᵘᵛʷˣʸᶻ".Contains(item)) > 0))
                    {
                        childNode.NodeFont = font;
                    }

                    newNode.Nodes.Add(childNode);
                }
            }
            // Rebuilds the count suffix from the current text. Everything from the first '(' on is
            // dropped and the new count is appended. "Wind Data (3)" is cut to "Wind Data " and
            // becomes "Wind Data (4)". A heading with no '(' gets the suffix with no space before
            // it.
            string org = root.Text;
            if (root.Text.Contains("("))
                org = root.Text.Split('(')[0];
            newNode.Text = string.Format("{0}({1})", org, data.Count);
            // The same node that came in is returned, already modified in place.
            return root;
        }

        /// <summary>
        /// Quicker add boundary conditions method.
        /// </summary>
        /// <param name="root">The Tree root.</param>
        /// <param name="ci">Culture info</param>
        /// <param name="tag">The Main Menu enumeration representation.</param>
        /// <param name="boundary">A list of boundary conditions</param>
        /// <returns>The new node</returns>
        static TreeNode AddBoundary<T>(TreeNode root, CultureInfo ci, MainMenuItems tag, List<T> boundary)
        {
            // Each group is labelled with its Name when it is one of five boundary group types,
            // which are tried in turn with 'as' casts. Anything else, including a null entry,
            // keeps the default label.
            TreeNode newNode = AddTreeNodeByTag(root, tag, ci);
            for (int i = 0; i < boundary.Count; i++)
            {
                // "Group" is a fixed English default and is not looked up in the resources.
                string bcName = "Group";
                PointSourceBcGroup pt = boundary[i] as PointSourceBcGroup;
                if (pt != null)
                {
                    bcName = pt.Name;
                }
                else
                {
                    OpenBcGroup op = boundary[i] as OpenBcGroup;
                    if (op != null)
                    {
                        bcName = op.Name;
                    }
                    else
                    {
                        WithdrawalReturnBcGroup wr = boundary[i] as WithdrawalReturnBcGroup;
                        if (wr != null)
                        {
                            bcName = wr.Name;
                        }
                        else
                        {
                            StructureBcGroup st = boundary[i] as StructureBcGroup;
                            if (st != null)
                            {
                                bcName = st.Name;
                            }
                            else
                            {
                                JetPlumeBcGroup jt = boundary[i] as JetPlumeBcGroup;
                                if (jt != null)
                                {
                                    bcName = jt.Name;
                                }
                            }
                        }
                    }
                }

                TreeNode childNode = new TreeNode(bcName);
                // Tags use the same parent-plus-one-based-index scheme as the data lists. A
                // group's list position is therefore its tag minus the parent value minus one.
                childNode.Tag = (int)tag + i + 1;
                newNode.Nodes.Add(childNode);
            }
            // Unlike the list helper, the count is appended even for an empty list. The boundary
            // list must be non-null, because its Count is read without a check.
            newNode.Text = newNode.Text + string.Format(" ({0})", boundary.Count);
            return newNode;
        }

        /// <summary>
        /// Adds the groundwater node to the specified root node, with the number of groundwater series
        /// </summary>
        /// <param name="root">The root node to add the groundwater node to</param>
        /// <param name="ci">Culture info for language</param>
        /// <param name="tag">The Main Menu enumeration representation.</param>
        /// <param name="model">The model</param>
        /// <returns>The new tree node</returns>
        static TreeNode AddGroundWater(TreeNode root, CultureInfo ci, MainMenuItems tag, Model model)
        {
            // The count suffix is added only when the groundwater module has a series collection,
            // and the number shown is read from model.GWSER. When GWSER is null, the
            // null-conditional gives null and the text ends in " ()".
            TreeNode newNode = AddTreeNodeByTag(root, tag, ci);
            if (model.GroundwaterModule.GWSeries != null)
                newNode.Text += string.Format(" ({0})", model.GWSER?.Count);
            return newNode;
        }

        /// <summary>
        /// A "quicker" method to update the menu.  This should only be used when the list count has been modified.
        /// </summary>
        /// <param name="menu">The menu</param>
        /// <param name="model">The FRC file</param>
        /// <param name="ci">The Culture</param>
        public static void UpdateTreeMenuNode(TreeView menu, Model model, CultureInfo ci, TreeNode root)
        {
            TreeNode node = null;
            // The root's tag picks the top-level section to rebuild. A tag that matches none of
            // the five cases leaves the node untouched. Each case clears the children first, so
            // the section reflects the model's current switches and lists.
            switch ((MainMenuItems)Convert.ToInt32(root.Tag))
            {
                case MainMenuItems.Modules:
                    root.Nodes.Clear();
                    // Hydrodynamic entries come first and are always present. Each later module
                    // heading appears only when its model switch is on, and always in this fixed
                    // order.
                    node = AddHydrodynamicModule(root, model, ci);
                    if (model.IsSalinityOn)
                    {
                        node = AddTreeNodeByTag(root, MainMenuItems.SalinityModule, ci);
                    }
                    if (model.IsTemperatureOn)
                    {
                        node = AddTreeNodeByTag(root, MainMenuItems.TemperatureModule, ci);
                    }
                    if (model.IsIceOn)
                    {
                        node = AddTreeNodeByTag(root, MainMenuItems.IceModule, ci);
                    }
                    if (model.TracerModule.Enabled)
                    {
                        node = AddTreeNodeByTag(root, MainMenuItems.DyeModule, ci);
                    }
                    if (model.IsSedimentOn)
                    {
                        node = AddTreeNodeByTag(root, MainMenuItems.SedimentModule, ci);
                    }
                    if (model.ChemFate.Enabled)
                    {
                        node = AddTreeNodeByTag(root, MainMenuItems.ToxicModule, ci);
                    }
                    if (model.IsWaterQualityOn)
                    {
                        // Water quality gets a nested subtree. The same block is repeated in the
                        // WaterQualityModule case of UpdateTreeMenuSpecificNode, and the two must
                        // stay in step.
                        TreeNode wqMenu = AddTreeNodeByTag(root, MainMenuItems.WaterQualityModule, ci);
                        AddTreeNodeByTag(wqMenu, MainMenuItems.Biota, ci);
                        AddTreeNodeByTag(wqMenu, MainMenuItems.Kinetics, ci);
                        AddTreeNodeByTag(wqMenu, MainMenuItems.Nutrients, ci);
                        AddTreeNodeByTag(wqMenu, MainMenuItems.SedimentFluxes, ci);
                        AddTreeNodeByTag(wqMenu, MainMenuItems.RPEM, ci);
                        // Shellfish farm entries appear only when the farm option is on. They form
                        // a third level under the water quality heading, with five fixed children.
                        if (model.SFLModule.FarmEnabled)
                        {
                            var farmMenu = AddTreeNodeByTag(wqMenu, MainMenuItems.ShellfishFarm, ci);
                            AddTreeNodeByTag(farmMenu, MainMenuItems.ShellfishFarmModelSetting, ci);
                            AddTreeNodeByTag(farmMenu, MainMenuItems.ShellfishFarmSpecices, ci);
                            AddTreeNodeByTag(farmMenu, MainMenuItems.ShellfishFarmSettings, ci);
                            AddTreeNodeByTag(farmMenu, MainMenuItems.ShellfishFarmHarvesting, ci);
                            AddTreeNodeByTag(farmMenu, MainMenuItems.ShellfishFarmPosition, ci);
                        }
                        // Zooplankton is inserted before the options entry, so WQOptions always
                        // stays the last water quality child.
                        if (model.IsZooplanktonOn)
                        {
                            AddTreeNodeByTag(wqMenu, MainMenuItems.Zooplankton, ci);
                        }
                        AddTreeNodeByTag(wqMenu, MainMenuItems.WQOptions, ci);
                    }
                    if (model.IsWaveOn)
                    {
                        AddTreeNodeByTag(root, MainMenuItems.WaveModule, ci);
                    }
                    if (model.IsMHKOn)
                    {
                        AddTreeNodeByTag(root, MainMenuItems.MHK, ci);
                    }
                    if (model.IsPropWashOn)
                    {
                        AddTreeNodeByTag(root, MainMenuItems.PropWash, ci);
                    }
                    if (model.IsLPTOn)
                    {
                        AddTreeNodeByTag(root, MainMenuItems.LPTModule, ci);
                    }
                    break;
                case MainMenuItems.InitialCondition:
                    root.Nodes.Clear();

                    // Bathymetry and water depth are always listed. The remaining
                    // initial-condition entries follow the module switches.
                    AddTreeNodeByTag(root, MainMenuItems.Bathymetry, ci);
                    AddTreeNodeByTag(root, MainMenuItems.WaterDepth, ci);

                    if (model.IsSalinityOn)
                    {
                        AddTreeNodeByTag(root, MainMenuItems.SalinityIC, ci);
                    }
                    if (model.IsTemperatureOn)
                    {
                        AddTreeNodeByTag(root, MainMenuItems.TemperatureIC, ci);
                    }
                    if (model.TracerModule.Enabled)
                    {
                        AddTreeNodeByTag(root, MainMenuItems.DyeIC, ci);
                    }
                    if (model.IsSedimentOn)
                    {
                        AddTreeNodeByTag(root, MainMenuItems.SedimentWCIC, ci);
                        // The bed initial condition for sediment, and for toxics below, needs bed
                        // layers. With KB at 0 or below, only the water-column entry is shown.
                        if (model.KB > 0)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.SedimentBedIC, ci);
                        }
                    }
                    if (model.ChemFate.Enabled)
                    {
                        AddTreeNodeByTag(root, MainMenuItems.ToxicWCIC, ci);
                        if (model.KB > 0)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.ToxicBedIC, ci);
                        }
                    }
                    if (model.IsWaterQualityOn)
                    {
                        AddTreeNodeByTag(root, MainMenuItems.WaterQualityIC, ci);
                    }
                    // The farm initial condition follows the farm option alone. Unlike the module
                    // tree, it does not also check the water quality switch.
                    if (model.SFLModule.FarmEnabled)
                    {
                        AddTreeNodeByTag(root, MainMenuItems.ShellfishFarmInitialCondition, ci);
                    }
                    if (model.IsIceOn)
                    {
                        AddTreeNodeByTag(root, MainMenuItems.IceIC, ci);
                    }
                    break;
                case MainMenuItems.ExternalForcings:
                    root.Nodes.Clear();

                    // Each series list becomes a heading with one numbered child per series and a
                    // count suffix. The order of these calls is the display order.
                    AddTreeNodesFromList(root, ci, MainMenuItems.WindData, model.WindModule.WSER);
                    AddTreeNodesFromList(root, ci, MainMenuItems.AtmosphericData, model.AtmModule.ASER);
                    // Cyclone tracks are listed only when a cyclone object exists. The other lists
                    // are passed straight through, and a null list just gives a heading with no
                    // count.
                    if (model.Cyclone != null)
                        AddTreeNodesFromList(root, ci, MainMenuItems.TropicalCycloneData, model.Cyclone.Tracks);
                    AddTreeNodesFromList(root, ci, MainMenuItems.LevelData, model.PSER);
                    AddTreeNodesFromList(root, ci, MainMenuItems.HarmonicData, model.HARSER);
                    AddTreeNodesFromList(root, ci, MainMenuItems.FlowData, model.QSER);
                    AddTreeNodesFromList(root, ci, MainMenuItems.WithdrawalReturnData, model.QWRSR);
                    AddTreeNodesFromList(root, ci, MainMenuItems.RatingCurveData, model.FLOWTABLE);
                    AddTreeNodesFromList(root, ci, MainMenuItems.StructureData, model.HYDSTR);
                    AddTreeNodesFromList(root, ci, MainMenuItems.ControlData, model.QCTLSER);
                    AddTreeNodesFromList(root, ci, MainMenuItems.GroundWaterData, model.GWSER);
                    AddTreeNodesFromList(root, ci, MainMenuItems.ControlRules, model.QCTRULES);
                    AddTreeNodesFromList(root, ci, MainMenuItems.SalinityData, model.SSER);
                    AddTreeNodesFromList(root, ci, MainMenuItems.TemperatureData, model.TSER);
                    AddTreeNodesFromList(root, ci, MainMenuItems.IceData, model.IceModule.ISER);
                    AddTreeNodesFromList(root, ci, MainMenuItems.DyeData, model.TracerModule.DataSeries);
                    // Under SedZLJ, the cohesive series are shown as a single list and the
                    // noncohesive series are not listed. The heading text is overwritten with a
                    // fixed English label plus the count, replacing the localized name. SDSER must
                    // be non-null in this branch.
                    if (model.SedimentModule.IsSedZLJ)
                    {
                        node = AddTreeNodesFromList(root, ci, MainMenuItems.CohesiveData, model.SDSER);
                        node.Text = "Suspended Sediments (" + model.SDSER.Count.ToString() + ")";
                    }
                    else
                    {
                        AddTreeNodesFromList(root, ci, MainMenuItems.CohesiveData, model.SDSER);
                        AddTreeNodesFromList(root, ci, MainMenuItems.NoncohesiveData, model.SNSER);
                    }
                    AddTreeNodesFromList(root, ci, MainMenuItems.ToxicData, model.TXSER);
                    AddTreeNodesFromList(root, ci, MainMenuItems.ToxicDry, model.TXDRY);
                    AddTreeNodesFromList(root, ci, MainMenuItems.ToxicWet, model.TXWET);
                    AddTreeNodesFromList(root, ci, MainMenuItems.WaterQualityData, model.WQModule.CWQSR);

                    // Field override flags come last, under their own heading.
                    AddOverrideFields(root, model, ci);
                    break;
                case MainMenuItems.Boundaries:
                    root.Nodes.Clear();

                    // Boundary groups come from the repository in this fixed order. Each group
                    // list must be non-null, since AddBoundary reads its Count directly.
                    AddBoundary(root, ci, MainMenuItems.LevelBC, model.BoundaryConditionRepository.BcGroupLevel);
                    AddBoundary(root, ci, MainMenuItems.PointSourceBC, model.BoundaryConditionRepository.BcGroupPointSource);
                    AddBoundary(root, ci, MainMenuItems.WithdrawalReturnBC, model.BoundaryConditionRepository.BcGroupWR);
                    AddBoundary(root, ci, MainMenuItems.StructureBC, model.BoundaryConditionRepository.BcGroupStruct);
                    AddBoundary(root, ci, MainMenuItems.JetPlumeBC, model.BoundaryConditionRepository.BcGroupJet);
                    // Groundwater is shown as a single heading with a series count rather than one
                    // child per group.
                    AddGroundWater(root, ci, MainMenuItems.GroundWaterBC, model);

                    break;
                case MainMenuItems.Output:
                    root.Nodes.Clear();

                    // Calibration lists come first, then the computed-flow outputs, then habitat
                    // analysis.
                    AddTreeNodesFromList(root, ci, MainMenuItems.TimeSeriesCalibration, model.CalTS);
                    AddTreeNodesFromList(root, ci, MainMenuItems.HiFreqCalibration, model.CalHF);

                    AddTreeNodesFromList(root, ci, MainMenuItems.VProfilePlot, model.CalVP);
                    AddTreeNodesFromList(root, ci, MainMenuItems.TransectCalibration, model.CalFlux);
                    AddTreeNodesFromList(root, ci, MainMenuItems.CruiseTracks, model.CalTrack);

                    node = AddTreeNodeByTag(root, MainMenuItems.ComputedFlow, ci);

                    // Each computed-flow subsection appears only when its source has at least one
                    // entry. The ComputedFlow heading can therefore end up with no children.
                    if (model.BoundaryConditionRepository.BcGroupLevel.Count > 0)
                    {
                        AddTreeNodesFromList(node, ci, MainMenuItems.OpenBoundaryFlow, model.BoundaryConditionRepository.BcGroupLevel);
                    }
                    if (model.HYDSTR?.Count > 0)
                    {
                        AddTreeNodesFromList(node, ci, MainMenuItems.StructureOutput, model.BoundaryConditionRepository.BcGroupStruct);
                    }
                    if (model.BoundaryConditionRepository.BcGroupWR.Count > 0)
                    {
                        AddTreeNodesFromList(node, ci, MainMenuItems.WidthdrawalReturnOutput, model.BoundaryConditionRepository.BcGroupWR);
                    }
                    if (model.BoundaryConditionRepository.BcGroupJet.Count > 0)
                    {
                        AddTreeNodesFromList(node, ci, MainMenuItems.JetPlumeOutput, model.BoundaryConditionRepository.BcGroupJet);
                    }

                    // Habitat analysis and its two children are always added, whatever the model
                    // state.
                    TreeNode subNode = AddTreeNodeByTag(root, MainMenuItems.HabitatAnalysis, ci);
                    AddTreeNodeByTag(subNode, MainMenuItems.HabitatSuitabilityAnalysis, ci);
                    AddTreeNodeByTag(subNode, MainMenuItems.CriticalLimitsTimeSeries, ci);
                    break;
            }
        }

        /// <summary>
        /// A "quicker" method to update the menu.  This should only be used when the list count has been modified.
        /// </summary>
        /// <param name="menu">The menu</param>
        /// <param name="model">The FRC file</param>
        /// <param name="ci">The Culture</param>
        public static void UpdateTreeMenuSpecificNode(TreeView menu, Model model, CultureInfo ci, TreeNode root)
        {
            // A null node, such as the parent of a top-level selection passed in by
            // UpdateTreeMenu, is ignored.
            if (root == null)
            {
                return;
            }
            // The tag is converted here for the switch. The range test below instead unboxes
            // root.Tag directly with (int), which needs the tag to be a boxed int, as every node
            // built in this class has.
            MainMenuItems rootItem = (MainMenuItems)Convert.ToInt32(root.Tag);
            TreeNode node = null;
            // A tag above 6200000 and at most 6201000 is handled as a field-flag node. Its parent
            // is cleared, and its ten flag children are rebuilt in the same order as in
            // AddOverrideFields. The on/off text and colour then follow the current JSON settings.
            if ((int)root.Tag > 6200000 && (int)root.Tag <= 6201000)
            {
                node = root.Parent;
                node.Nodes.Clear();
                node.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Bathymetric, MainMenuItems.BathymetryField, ci));
                node.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.BottomRoughness, MainMenuItems.RoughnessField, ci));
                node.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Pressure, MainMenuItems.PressureField, ci));
                node.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Rainfall, MainMenuItems.PrecipitationField, ci));
                node.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Shading, MainMenuItems.ShadingField, ci));
                node.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Evaporation, MainMenuItems.EvaporationField, ci));
                node.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Groundwater, MainMenuItems.GroundwaterField, ci));
                node.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Vegetation, MainMenuItems.VegetationField, ci));
                node.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Wind, MainMenuItems.WindVelocityField, ci));
                node.Nodes.Add(CreateFieldNode(model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.WindShelter, MainMenuItems.WindShelterField, ci));
            }
            else
            {
                // Every other tag selects a single case, and a tag with no case does nothing.
                switch (rootItem)
                {
                    // Data-series cases rebuild the selected heading itself. Its children are
                    // cleared, then UpdateTreeNodesFromList appends the current elements and
                    // rewrites the count suffix.
                    case MainMenuItems.WindData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.WindData, model.WindModule.WSER);
                            break;
                        }
                    case MainMenuItems.AtmosphericData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.AtmosphericData, model.AtmModule.ASER);
                            break;
                        }
                    case MainMenuItems.LevelData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.LevelData, model.PSER);
                            break;
                        }
                    case MainMenuItems.HarmonicData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.HarmonicData, model.HARSER);
                            break;
                        }
                    case MainMenuItems.FlowData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.FlowData, model.QSER);
                            break;
                        }
                    case MainMenuItems.RatingCurveData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.RatingCurveData, model.FLOWTABLE);
                            break;
                        }
                    case MainMenuItems.WithdrawalReturnData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.WithdrawalReturnData, model.QWRSR);
                            break;
                        }
                    case MainMenuItems.StructureData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.StructureData, model.HYDSTR);
                            break;
                        }
                    case MainMenuItems.SalinityData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.SalinityData, model.SSER);
                            break;
                        }
                    case MainMenuItems.TemperatureData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.TemperatureData, model.TSER);
                            break;
                        }
                    case MainMenuItems.DyeData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.DyeData, model.TracerModule.DataSeries);
                            break;
                        }
                    // Cohesive data is always refilled from SDSER. When the heading was built
                    // under SedZLJ, the rewritten suffix keeps the fixed English label before the
                    // '('.
                    case MainMenuItems.CohesiveData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.CohesiveData, model.SDSER);
                            break;
                        }
                    case MainMenuItems.NoncohesiveData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.NoncohesiveData, model.SNSER);
                            break;
                        }
                    case MainMenuItems.ToxicData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.ToxicData, model.TXSER);
                            break;
                        }
                    case MainMenuItems.ToxicDry:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.ToxicDry, model.TXDRY);
                            break;
                        }
                    case MainMenuItems.ToxicWet:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.ToxicWet, model.TXWET);
                            break;
                        }
                    case MainMenuItems.WaterQualityData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.WaterQualityData, model.WQModule.CWQSR);
                            break;
                        }
                    case MainMenuItems.IceData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.IceData, model.IceModule.ISER);
                            break;
                        }
                    // The boundary heading's children are rebuilt from the five repository group
                    // lists, which also refreshes each group's count.
                    case MainMenuItems.Boundaries:
                        {
                            node = root;
                            node.Nodes.Clear();
                            AddBoundary(node, ci, MainMenuItems.LevelBC, model.BoundaryConditionRepository.BcGroupLevel);
                            AddBoundary(node, ci, MainMenuItems.PointSourceBC, model.BoundaryConditionRepository.BcGroupPointSource);
                            AddBoundary(node, ci, MainMenuItems.WithdrawalReturnBC, model.BoundaryConditionRepository.BcGroupWR);
                            AddBoundary(node, ci, MainMenuItems.StructureBC, model.BoundaryConditionRepository.BcGroupStruct);
                            AddBoundary(node, ci, MainMenuItems.JetPlumeBC, model.BoundaryConditionRepository.BcGroupJet);
                            break;
                        }
                    // Module cases do not touch the selected module node. They find the matching
                    // data heading under the sixth top-level node with GetNode and refresh that
                    // list instead. The wind heading must exist here, because the result is used
                    // without a null check.
                    case MainMenuItems.HydrodynamicModule:
                        {
                            // The value is passed as an int because GetNode compares with Equals.
                            // A boxed MainMenuItems would never equal the boxed int tags.
                            node = GetNode((int)MainMenuItems.WindData, menu.Nodes[5]);
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.WindData, model.WindModule.WSER);
                            break;
                        }
                    case MainMenuItems.SalinityModule:
                        {
                            // The salinity heading is refreshed only if it is found.
                            node = GetNode((int)MainMenuItems.SalinityData, menu.Nodes[5]);
                            if (node != null)
                            {
                                node.Nodes.Clear();
                                UpdateTreeNodesFromList(node, ci, MainMenuItems.SalinityData, model.SSER);

                            }
                            break;
                        }
                    case MainMenuItems.TemperatureModule:
                        {
                            // Temperature affects three lists: atmospheric data, which must exist,
                            // then temperature series and ice series. The ice heading is cleared
                            // whenever it is found but refilled only when the ice module is on.
                            // With ice off, its children vanish while its old count suffix stays.
                            node = GetNode((int)MainMenuItems.AtmosphericData, menu.Nodes[5]);
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.AtmosphericData, model.AtmModule.ASER);
                            node = GetNode((int)MainMenuItems.TemperatureData, menu.Nodes[5]);
                            if (node != null)
                            {
                                node.Nodes.Clear();
                                UpdateTreeNodesFromList(node, ci, MainMenuItems.TemperatureData, model.TSER);
                            }
                            node = GetNode((int)MainMenuItems.IceData, menu.Nodes[5]);
                            if (node != null)
                            {
                                node.Nodes.Clear();
                                if (model.IsIceOn)
                                    UpdateTreeNodesFromList(node, ci, MainMenuItems.IceData, model.IceModule.ISER);
                            }
                            break;
                        }
                    case MainMenuItems.DyeModule:
                        {
                            node = GetNode((int)MainMenuItems.DyeData, menu.Nodes[5]);
                            if (node != null)
                            {
                                node.Nodes.Clear();
                                UpdateTreeNodesFromList(node, ci, MainMenuItems.DyeData, model.TracerModule.DataSeries);
                            }
                            break;
                        }
                    case MainMenuItems.SedimentModule:
                        {
                            // The noncohesive heading is searched for only after the cohesive one
                            // is found. Without a cohesive heading, neither list is refreshed.
                            node = GetNode((int)MainMenuItems.CohesiveData, menu.Nodes[5]);
                            if (node != null)
                            {
                                node.Nodes.Clear();
                                UpdateTreeNodesFromList(node, ci, MainMenuItems.CohesiveData, model.SDSER);
                                node = GetNode((int)MainMenuItems.NoncohesiveData, menu.Nodes[5]);
                                if (node != null)
                                {
                                    node.Nodes.Clear();
                                    UpdateTreeNodesFromList(node, ci, MainMenuItems.NoncohesiveData, model.SNSER);
                                }
                            }
                            break;
                        }
                    case MainMenuItems.ToxicModule:
                        {
                            // Each of the three toxic lists is refreshed on its own, skipping any
                            // heading that is not present.
                            node = GetNode((int)MainMenuItems.ToxicData, menu.Nodes[5]);
                            if (node != null)
                            {
                                node.Nodes.Clear();
                                UpdateTreeNodesFromList(node, ci, MainMenuItems.ToxicData, model.TXSER);
                            }
                            node = GetNode((int)MainMenuItems.ToxicDry, menu.Nodes[5]);
                            if (node != null)
                            {
                                node.Nodes.Clear();
                                UpdateTreeNodesFromList(node, ci, MainMenuItems.ToxicDry, model.TXDRY);
                            }
                            node = GetNode((int)MainMenuItems.ToxicWet, menu.Nodes[5]);
                            if (node != null)
                            {
                                node.Nodes.Clear();
                                UpdateTreeNodesFromList(node, ci, MainMenuItems.ToxicWet, model.TXWET);

                            }
                            break;
                        }
                    case MainMenuItems.WaterQualityModule:
                        {
                            //for modifying water quality module itself, update whole subtree
                            node = root;
                            // Root cannot be null at this point, because the method returned
                            // earlier for null. The subtree is rebuilt with the same children as
                            // the water quality branch of UpdateTreeMenuNode.
                            if (node != null)
                            {
                                node.Nodes.Clear();
                                AddTreeNodeByTag(node, MainMenuItems.Biota, ci);
                                AddTreeNodeByTag(node, MainMenuItems.Kinetics, ci);
                                AddTreeNodeByTag(node, MainMenuItems.Nutrients, ci);
                                AddTreeNodeByTag(node, MainMenuItems.SedimentFluxes, ci);
                                AddTreeNodeByTag(node, MainMenuItems.RPEM, ci);
                                if (model.SFLModule.FarmEnabled)
                                {
                                    var farmMenu = AddTreeNodeByTag(node, MainMenuItems.ShellfishFarm, ci);
                                    AddTreeNodeByTag(farmMenu, MainMenuItems.ShellfishFarmModelSetting, ci);
                                    AddTreeNodeByTag(farmMenu, MainMenuItems.ShellfishFarmSpecices, ci);
                                    AddTreeNodeByTag(farmMenu, MainMenuItems.ShellfishFarmSettings, ci);
                                    AddTreeNodeByTag(farmMenu, MainMenuItems.ShellfishFarmHarvesting, ci);
                                    AddTreeNodeByTag(farmMenu, MainMenuItems.ShellfishFarmPosition, ci);
                                }
                                if (model.IsZooplanktonOn)
                                {
                                    AddTreeNodeByTag(node, MainMenuItems.Zooplankton, ci);
                                }
                                AddTreeNodeByTag(node, MainMenuItems.WQOptions, ci);
                            }
                            // After the subtree is rebuilt, the water quality data heading under
                            // the sixth top-level node is refilled as well.
                            node = GetNode((int)MainMenuItems.WaterQualityData, menu.Nodes[5]);
                            if (node != null)
                            {
                                node.Nodes.Clear();
                                UpdateTreeNodesFromList(node, ci, MainMenuItems.WaterQualityData, model.WQModule.CWQSR);
                            }
                            break;
                        }
                    case MainMenuItems.ControlRules:
                        {
                            // This case looks up its heading under the sixth top-level node
                            // instead of using root. The first node with that tag in depth-first
                            // order is the one refreshed.
                            node = GetNode((int)MainMenuItems.ControlRules, menu.Nodes[5]);
                            if (node != null)
                            {
                                node.Nodes.Clear();
                                UpdateTreeNodesFromList(node, ci, MainMenuItems.ControlRules, model.QCTRULES);
                            }
                            break;
                        }
                    case MainMenuItems.ControlData:
                        {
                            // Control and groundwater series rebuild the selected heading
                            // directly, like the other data-series cases.
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.ControlData, model.QCTLSER);
                            break;
                        }
                    case MainMenuItems.GroundWaterData:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.GroundWaterData, model.GWSER);
                            break;
                        }
                    case MainMenuItems.TimeSeriesCalibration:
                        {
                            // Calibration lists also rebuild the selected heading in place,
                            // renumbering children and rewriting the count.
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.TimeSeriesCalibration, model.CalTS);
                            break;
                        }
                    case MainMenuItems.HiFreqCalibration:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.HiFreqCalibration, model.CalHF);
                            break;
                        }
                    case MainMenuItems.TransectCalibration:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.TransectCalibration, model.CalFlux);
                            break;
                        }
                    case MainMenuItems.VProfilePlot:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.VProfilePlot, model.CalVP);
                            break;
                        }
                    case MainMenuItems.CruiseTracks:
                        {
                            node = root;
                            node.Nodes.Clear();
                            UpdateTreeNodesFromList(node, ci, MainMenuItems.CruiseTracks, model.CalTrack);
                            break;
                        }
                    case MainMenuItems.WaveModule:
                        {
                            // These items are accepted here but need no tree change, so the call
                            // leaves the tree as it was.
                            break;
                        }
                    case MainMenuItems.LPTModule:
                        {
                            break;
                        }
                    case MainMenuItems.StructureOutput:
                        {
                            break;
                        }
                    case MainMenuItems.LProfilePlot:
                        {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Update a Specific tree on the menu based on which item was selected
        /// </summary>
        /// <param name="menu">The whole Tree</param>
        /// <param name="model">The FRC file</param>
        /// <param name="ci">Culture Infgo</param>
        public static void UpdateTreeMenu(TreeView menu, Model model, CultureInfo ci, MainMenuItems selectedItem = MainMenuItems.None)
        {
            // With no item given, each top-level node is passed to UpdateTreeMenuNode. That method
            // rebuilds only the five sections it knows, and other top-level nodes stay as
            // InitiateTreeMenu built them.
            if (selectedItem == MainMenuItems.None)
            {
                foreach (TreeNode node in menu.Nodes)
                {
                    UpdateTreeMenuNode(menu, model, ci, node);
                }
            }
            else
            {
                // A specific item acts on the view's current selection, not on a node looked up
                // from selectedItem. The selection must therefore be the affected node for listed
                // items, or a child of it for unlisted items.
                switch (selectedItem)
                {
                    case (MainMenuItems.WindData):
                    case (MainMenuItems.AtmosphericData):
                    case (MainMenuItems.LevelData):
                    case (MainMenuItems.HarmonicData):
                    case (MainMenuItems.FlowData):
                    case (MainMenuItems.WithdrawalReturnData):
                    case (MainMenuItems.RatingCurveData):
                    case (MainMenuItems.SalinityData):
                    case (MainMenuItems.TemperatureData):
                    case (MainMenuItems.DyeData):
                    case (MainMenuItems.CohesiveData):
                    case (MainMenuItems.NoncohesiveData):
                    case (MainMenuItems.ToxicData):
                    case (MainMenuItems.WaterQualityData):
                    case (MainMenuItems.ToxicDry):
                    case (MainMenuItems.ToxicWet):
                    case (MainMenuItems.StructureData):
                    case (MainMenuItems.Boundaries):
                    case (MainMenuItems.HydrodynamicModule):
                    case (MainMenuItems.SalinityModule):
                    case (MainMenuItems.TemperatureModule):
                    case (MainMenuItems.DyeModule):
                    case (MainMenuItems.SedimentModule):
                    case (MainMenuItems.ToxicModule):
                    case (MainMenuItems.WaterQualityModule):
                    case (MainMenuItems.WQOptions):
                    case (MainMenuItems.ShellfishFarm):
                    case (MainMenuItems.Zooplankton):
                    case (MainMenuItems.WaveModule):
                    case (MainMenuItems.LPTModule):
                    case (MainMenuItems.MHK):
                    case (MainMenuItems.PropWash):
                    case (MainMenuItems.TimeSeriesCalibration):
                    case (MainMenuItems.TransectCalibration):
                    case (MainMenuItems.LProfilePlot):
                    case (MainMenuItems.VProfilePlot):
                    case (MainMenuItems.HiFreqCalibration):
                    case (MainMenuItems.CruiseTracks):
                    case (MainMenuItems.StructureOutput):
                    case (MainMenuItems.ControlRules):
                    case (MainMenuItems.ControlData):
                    case (MainMenuItems.GroundWaterData):
                    case (MainMenuItems.IceData):
                    case (MainMenuItems.ZooplanktonData):
                        // A sediment change also rebuilds the section named by the fifth top-level
                        // node's tag before the selection is refreshed. This keeps that section's
                        // headings in line with the new switches.
                        if (selectedItem == MainMenuItems.SedimentModule)
                        {
                            //for modifying module data, must update module tree node
                            UpdateTreeMenuNode(menu, model, ci, menu.Nodes[4]);
                        }
                        //update data under external forcings
                        UpdateTreeMenuSpecificNode(menu, model, ci, menu.SelectedNode);
                        // Listed items end here, after their own node has been refreshed.
                        break;
                    default:
                        // Items that are not listed are treated as children of the list to
                        // refresh, so the selection's parent is rebuilt. For example, selecting a
                        // numbered series child rebuilds its heading. A selection with no parent
                        // passes null, which is ignored downstream.
                        UpdateTreeMenuSpecificNode(menu, model, ci, menu.SelectedNode.Parent);
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the node from the menu
        /// </summary>
        /// <param name="tag">Tag name</param>
        /// <param name="rootNode">The node to search below</param>
        /// <returns>A TreeNode</returns>
        public static TreeNode GetNode(object tag, TreeNode rootNode)
        {
            // Searches depth-first in child order. Each child is tested before its own subtree,
            // and the first match is returned, so with duplicate tags the earliest node in that
            // order wins. rootNode itself is never tested, and null is returned when no descendant
            // matches.
            foreach (TreeNode node in rootNode.Nodes)
            {
                // Equals on the boxed tag matches only the same type and value, so an int tag does
                // not equal the same value passed as a MainMenuItems. Every node visited must have
                // a non-null Tag.
                if (node.Tag.Equals(tag))
                {
                    return node;
                }
                // Recursion depth equals the tree depth, which is at most four levels for nodes
                // built in this class.
                TreeNode node1 = GetNode(tag, node);
                if (node1 != null)
                {
                    return node1;
                }
            }
            return null;
        }
        #endregion
        #endregion
    }
}
