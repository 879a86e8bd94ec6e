/*
 * Builds and refreshes a WinForms TreeView menu whose node tags are the integer values of the
 * MainMenuItems enum, with captions looked up by enum name in the LangRes resources for a given
 * culture. InitiateTreeMenu lays out a three-level skeleton purely from the numeric ranges of
 * those values. UpdateTreeMenu then clears and refills whole top-level sections or single branches
 * from the current Model, using the Add and Update helpers. Those helpers give each list item a
 * tag equal to the list tag plus its 1-based index. GetNode searches the tree by tag, which is how
 * the refresh code finds the branches it refills. Several lookups assume fixed positions such as
 * menu.Nodes[4] and menu.Nodes[5], so the skeleton must exist before any update runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EE
{
    /// <summary>
    /// Static helper with no per-instance state; every method works on the TreeView or TreeNode
    /// passed in, and tags are always stored as boxed ints so they can be matched by GetNode.
    /// </summary>
    public class EE_Menu
    {
        /// <summary>
        /// Set to the model passed to InitiateTreeMenu; the other methods take the model as a
        /// parameter instead of reading this field.
        /// </summary>
        private static Model m_model;

        /// <summary>
        /// Initiates the Tree Menu.
        /// </summary>
        /// <param name="menu">The menu.</param>
        public static void InitiateTreeMenu(TreeView menu, Model model, CultureInfo ci)
        {
            // The enum type is kept in a variable because it is used both to list all values and
            // to turn each value back into its name.
            Type typMainMenuItems = typeof(MainMenuItems);
            // Replaced on every call, so the field holds only the most recently initiated model.
            m_model = model;
            //all tags
            Array values = Enum.GetValues(typMainMenuItems);
            // Maps each enum value to its localized caption; the tree is built from this map
            // alone, so a value missing here produces no node at any level.
            Dictionary<int, string> allTags = new Dictionary<int, string>();

            // Captions come from the embedded LangRes resources of this assembly, keyed by the
            // enum member name and resolved for the culture ci.
            ResourceManager rm = new ResourceManager("EVRALIX.EE.LangRes", Assembly.GetExecutingAssembly());
            // Enumerating the Array as int unboxes each enum value to its underlying number, which
            // is what the range arithmetic below works on.
            foreach (int tag in values)
            {
                // When two enum members share a value, GetName returns only one of the names, so
                // only one caption can be looked up for that number.
                string enumString = Enum.GetName(typMainMenuItems, tag);
                // GetString returns null for a missing key and throws when no resource set can be
                // found; Add throws for a repeated value. Any of these throws is swallowed, so
                // that value is simply left out of the tree.
                try
                {
                    // The raw enum name is overwritten by its translation; if the key is absent
                    // the stored caption becomes null.
                    enumString = rm.GetString(enumString, ci);
                    allTags.Add(tag, enumString);
                }
                catch
                {
                }
            }

            // Starting from an empty tree makes this a full rebuild rather than an append, so
            // calling it twice does not duplicate nodes.
            menu.Nodes.Clear();
            foreach (KeyValuePair<int, string> kv in allTags)
            {
                // Levels are defined by the number itself. A multiple of 1,000,000 is a top item.
                // A multiple of 10,000 that lies above it by less than 1,000,000 is a second-level
                // item. Anything up to 9,999 above a second-level value is a third-level item.
                int t = kv.Key;
                //add 1st level main items
                if (t % 1000000 == 0)
                {
                    // Top-level caption is the localized text; the numeric value goes in Tag so
                    // later lookups and UpdateTreeMenuNode can recover the MainMenuItems member.
                    var t1 = new TreeNode(kv.Value);
                    t1.Tag = t;
                    // The top item numbered 3,000,000 gets its own tooltip; every other top item
                    // shares the generic one below.
                    if (t == 3000000)
                    {
                        t1.ToolTipText = "LMC for Report, RMC top level to Setup Modules";
                    }
                    else
                    {
                        t1.ToolTipText = "For sub-items, LMC for Report, RMC to Edit";
                    }
                    //add 2nd level items
                    foreach (KeyValuePair<int, string> kv2 in allTags)
                    {
                        // Every entry in the map is scanned again for each top item, so the cost
                        // grows with the square of the enum size at this level.
                        int t2 = kv2.Key;
                        // Worked example with t = 3,000,000. The value 3,010,000 passes all three
                        // tests. The value 3,010,005 fails the multiple-of-10,000 test. The value
                        // 4,000,000 fails because the gap is exactly 1,000,000.
                        if (t2 - t > 0 && t2 - t < 1000000 && t2 % 10000 == 0)
                        {
                            var t21 = new TreeNode(kv2.Value);
                            t21.Tag = t2;
                            //add 3rd level items
                            foreach (KeyValuePair<int, string> kv3 in allTags)
                            {
                                // Third level uses only the distance from the second-level value,
                                // with no multiple test. For t2 = 3,010,000, both 3,010,005 and
                                // 3,015,000 qualify, but 3,020,000 does not.
                                int t3 = kv3.Key;
                                if (t3 - t2 > 0 && t3 - t2 < 10000)
                                {
                                    var t31 = new TreeNode(kv3.Value);
                                    t31.Tag = t2;
                                    //add
                                    t21.Nodes.Add(t31);
                                }
                            }
                            // Children are attached to t21 before t21 is attached to t1, so each
                            // top node is complete when it is finally added to the view.
                            t1.Nodes.Add(t21);
                        }
                    }
                    // Top nodes are added in the enumeration order of the dictionary, which
                    // follows the insertion order from the enum scan above.
                    menu.Nodes.Add(t1);
                }
            }
        }

        /// <summary>
        /// Adds the Tree Node by tag.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="tag">The tag.</param>
        /// <returns></returns>
        private static TreeNode AddTreeNodeByTag(TreeNode root, MainMenuItems tag, CultureInfo ci)
        {
            // Creates a child under root captioned with the localized name of tag and tagged with
            // its int value, then returns it so callers can hang grandchildren on it.
            TreeNode node = new TreeNode();
            // A new ResourceManager is created on each call; text is null if the resource key for
            // this enum name is missing.
            string txt = "";
            string enumString = Enum.GetName(typeof(MainMenuItems), tag);
            ResourceManager rm = new ResourceManager("EVRALIX.EE.LangRes", Assembly.GetExecutingAssembly());
            txt = rm.GetString(enumString, ci);
            node.Text = txt;
            // Stored as int, not as the enum, because GetNode compares with Equals and a boxed
            // enum never equals a boxed int.
            node.Tag = (int)tag;
            // The node is attached here, so callers that ignore the return value still get it in
            // the tree.
            root.Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Update Tree Node by tag.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="tag">The tag.</param>
        /// <returns></returns>
        private static TreeNode UpdateTreeNodeByTag(TreeNode root, MainMenuItems tag, CultureInfo ci)
        {
            // Finds the existing descendant of root tagged with tag and sets its Name to the enum
            // member name, leaving its Text as it was.
            string enumString = Enum.GetName(typeof(MainMenuItems), tag);
            ResourceManager rm = new ResourceManager("EVRALIX.EE.LangRes", Assembly.GetExecutingAssembly());
            var txt = rm.GetString(enumString, ci);
            // GetNode returns null when no descendant has this tag, and the next line then throws,
            // so the node must already exist under root.
            var node = GetNode((int)tag, root);
            node.Name = enumString;
            return node;
        }

        /// <summary>
        /// Adds the HydrodynamicModule.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        private static TreeNode AddHydrodynamicModule(TreeNode root, Model model, CultureInfo ci)
        {
            // Adds the HydrodynamicModule branch with a fixed set of nine children, in this order,
            // regardless of the model's settings.
            TreeNode hydro = AddTreeNodeByTag(root, MainMenuItems.HydrodynamicModule, ci);
            AddTreeNodeByTag(hydro, MainMenuItems.NumericalOptions, ci);
            AddTreeNodeByTag(hydro, MainMenuItems.VTurbulence, ci);
            AddTreeNodeByTag(hydro, MainMenuItems.HTurbulence, ci);
            AddTreeNodeByTag(hydro, MainMenuItems.Roughness, ci);
            AddTreeNodeByTag(hydro, MainMenuItems.WetDry, ci);
            AddTreeNodeByTag(hydro, MainMenuItems.HydWind, ci);
            AddTreeNodeByTag(hydro, MainMenuItems.CoriolisEffect, ci);
            AddTreeNodeByTag(hydro, MainMenuItems.DensityFactor, ci);
            AddTreeNodeByTag(hydro, MainMenuItems.Vegetation, ci);
            return hydro;
        }

        /// <summary>
        /// Adds the Overrides branch with one child per model flag. UpdateTreeMenuSpecificNode
        /// rebuilds the same ten children in the same order, so a change to this list has to be
        /// made in both places.
        /// </summary>
        private static void AddOverrideFields(TreeNode root, Model model, CultureInfo ci)
        {
            TreeNode node = AddTreeNodeByTag(root, MainMenuItems.Overrides, ci);
            node.Nodes.Add(CreateFieldNode(model.TopoFlag, MainMenuItems.BathymetryField, ci));
            node.Nodes.Add(CreateFieldNode(model.RoughnessFlag, MainMenuItems.RoughnessField, ci));
            node.Nodes.Add(CreateFieldNode(model.PressureFlag, MainMenuItems.PressureField, ci));
            node.Nodes.Add(CreateFieldNode(model.RainfallFlag, MainMenuItems.PrecipitationField, ci));
            node.Nodes.Add(CreateFieldNode(model.AtmShadingFlag, MainMenuItems.ShadingField, ci));
            node.Nodes.Add(CreateFieldNode(model.EvaporationFlag, MainMenuItems.EvaporationField, ci));
            node.Nodes.Add(CreateFieldNode(model.SeepageFlag, MainMenuItems.GroundwaterField, ci));
            node.Nodes.Add(CreateFieldNode(model.VegetationFlag, MainMenuItems.VegetationField, ci));
            node.Nodes.Add(CreateFieldNode(model.WindFlag, MainMenuItems.WindVelocityField, ci));
            node.Nodes.Add(CreateFieldNode(model.WindShelterFlag, MainMenuItems.WindShelterField, ci));
        }

        /// <summary>
        /// Builds a detached node for one model flag. The caller adds it, which lets both
        /// AddOverrideFields and the override refresh reuse it.
        /// </summary>
        public static TreeNode CreateFieldNode(int flag, MainMenuItems tag, CultureInfo ci)
        {
            TreeNode node = new TreeNode();
            string txt = "";
            string enumString = Enum.GetName(typeof(MainMenuItems), tag);
            // Only zero counts as off; any other value, negative included, shows as on. For
            // example, flag 2 gives the caption "<name> - (on)" in forest green.
            string status = flag == 0 ? "off" : "on";
            if (flag != 0)
            {
                node.ForeColor = Color.ForestGreen;
            }
            ResourceManager rm = new ResourceManager("EVRALIX.EE.LangRes", Assembly.GetExecutingAssembly());
            txt = rm.GetString(enumString, ci);
            // The status suffix is not localized; only the name part comes from the resources.
            node.Text = txt + " - (" + status + ")";
            node.Tag = (int)tag;
            return node;
        }

        /// <summary>
        /// Adds the Tree Nodes from a tag and a list.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="tag">The tag.</param>
        /// <param name="data">The list.</param>
        /// <returns></returns>
        private static TreeNode AddTreeNodesFromList<T>(TreeNode root, CultureInfo ci, MainMenuItems tag, List<T> data)
        {
            // Adds a header node for tag under root, then one numbered child per non-null list
            // item. A null list still gets the header, but with no children and no count suffix.
            TreeNode parent = AddTreeNodeByTag(root, tag, ci);
            // Default font for captions holding subscript or superscript characters; when root has
            // its own font, that font's size and style are used instead so the child matches its
            // parent.
            Font nodeFont = new Font("Tahoma", 10);
            if (root.NodeFont != null) nodeFont = new Font("Tahoma", root.NodeFont.Size, root.NodeFont.Style);
            if (data != null)
            {
                // The 1-based position i + 1 is used both for the caption number and for the tag,
                // so the numbering counts null entries even though they get no node.
                for (int i = 0; i < data.Count; i++)
                {
                    object item = data[i];
                    if (item != null)
                    {
                        TreeNode node = null;
                        // Station items show their name and, when it is non-empty, the parameter
                        // name from GetParamName(false). All other items show their ToString()
                        // text.
                        if (item is Station)
                        {
                            var station = item as Station;
                            string paramName = station.GetParamName(false);
                            string caption = string.Format("{0}. {1}", (i + 1), station.Name);
                            if (!string.IsNullOrEmpty(paramName)) caption += string.Format(", {0}", paramName);
                            node = new TreeNode(caption);
                        }
                        else
                        {
                            node = new TreeNode(string.Format("{0}. {1}", (i + 1), item.ToString()));
                        }
                        // The font is changed only when the caption contains at least one
                        // character from the subscript set or the superscript set. Because &&
                        // binds tighter than ||, the superscript test also runs on an empty
                        // caption, where it finds nothing.
                        if (!string.IsNullOrEmpty(node.Text) && node.Text.Count(item => "₀₁₂₃₄₅₆₇₈₉₊₋₌₍₎ₐₑₕ	ᵢⱼₖₗₘₙ	ₒₚᵣₛₜᵤᵥₓ".Contains(item)) > 0
                            || node.Text.Count(item => "⁰¹²³⁴⁵⁶⁷⁸⁹⁺⁻⁼⁽⁾ᵃᵇᶜᵈᵉᶠᵍʰⁱʲᵏˡᵐⁿᵒᵖʳˢᵗᵘᵛʷˣʸᶻ".Contains(item)) > 0)
                        {
                            node.NodeFont = nodeFont;
                        }
                        // With a list tag value of N, the first item gets N + 1 and the third N +
                        // 3; UpdateTreeNodesFromList keeps the same scheme so refreshed items keep
                        // their tags.
                        node.Tag = (int)tag + (i + 1);
                        //add
                        parent.Nodes.Add(node);
                    }
                }
                // The count is the list length, nulls included, so it can be larger than the
                // number of children shown.
                parent.Text += string.Format(" ({0})", data.Count);
            }
            return parent;
        }

        //Update Node
        private static TreeNode UpdateTreeNodesFromList<T>(TreeNode root, CultureInfo ci, MainMenuItems tag, List<T> data)
        {
            // Refills an existing header in place rather than creating one, so callers clear
            // root.Nodes first; data must not be null because its Count is read without a check.
            TreeNode parent = root;
            Font nodeFont = new Font("Tahoma", 10);
            if (root.NodeFont != null)
                nodeFont = new Font("Tahoma", root.NodeFont.Size, root.NodeFont.Style);
            // Same numbering, caption and tag rules as AddTreeNodesFromList, so the rebuilt
            // children match those made at first build.
            for (int i = 0; i < data.Count; i++)
            {
                object item = data[i];
                if (item != null)
                {
                    TreeNode node = null;
                    if (item is Station)
                    {
                        var station = item as Station;
                        string paramName = station.GetParamName(false);
                        string caption = string.Format("{0}. {1}", (i + 1), station.Name);
                        if (!string.IsNullOrEmpty(paramName)) caption += string.Format(", {0}", paramName);

                        node = new TreeNode(caption);
                    }
                    else
                    {
                        node = new TreeNode(string.Format("{0}. {1}", (i + 1), item.ToString()));
                    }
                    node.Tag = (int)tag + (i + 1);
                    if (!string.IsNullOrEmpty(node.Text) && node.Text.Count(item => "₀₁₂₃₄₅₆₇₈₉₊₋₌₍₎ₐₑₕ	ᵢⱼₖₗₘₙ	ₒₚᵣₛₜᵤᵥₓ".Contains(item)) > 0
                        || node.Text.Count(item => "⁰¹²³⁴⁵⁶⁷⁸⁹⁺⁻⁼⁽⁾ᵃᵇᶜᵈᵉᶠᵍʰⁱʲᵏˡᵐⁿᵒᵖʳˢᵗᵘᵛʷˣʸᶻ".Contains(item)) > 0)
                    {
                        node.NodeFont = nodeFont;
                    }
                    //add
                    parent.Nodes.Add(node);
                }
            }
            // Replaces the old count suffix. For example, "Wind Data (4)" is split at the first
            // '(' to "Wind Data ", then formatted to "Wind Data (5)". A caption with no '(' gets
            // the count appended directly, with no space.
            string txt = parent.Text;
            if (parent.Text.Contains("("))
            {
                txt = parent.Text.Split('(')[0];
            }
            parent.Text = string.Format("{0}({1})", txt, data.Count);
            return parent;
        }

        /// <summary>
        /// Adds the Boundaries.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="boundary">The boundary groups.</param>
        private static TreeNode AddBoundary<T>(TreeNode root, CultureInfo ci, MainMenuItems tag, List<T> boundary)
        {
            // Boundary items are captioned with ToString() alone, without the number prefix or
            // font handling that list items get, but they still get tag + index tags; boundary
            // must not be null.
            TreeNode parent = AddTreeNodeByTag(root, tag, ci);
            for (int i = 0; i < boundary.Count; i++)
            {
                TreeNode node = new TreeNode(boundary[i].ToString());
                node.Tag = (int)tag + (i + 1);
                parent.Nodes.Add(node);
            }
            // The suffix is appended rather than replaced, so this suits a freshly created header
            // only.
            parent.Text += string.Format(" ({0})", boundary.Count);
            return parent;
        }

        private static TreeNode AddGroundWater(TreeNode root, CultureInfo ci, MainMenuItems tag, Model model)
        {
            // The groundwater header gets no children, only a count suffix, and only when the
            // GroundwaterModule series is non-null.
            TreeNode parent = AddTreeNodeByTag(root, tag, ci);
            if (model.GroundwaterModule.GWSeries != null)
            {
                // The count is read from model.GWSER; when that list is null, the null-conditional
                // yields null and the suffix formats as " ()".
                parent.Text += string.Format(" ({0})", model.GWSER?.Count);
            }
            return parent;
        }

        /// <summary>
        /// Rebuilds one top-level section by switching on its tag. Tags not listed in the switch
        /// leave the node untouched, which is why UpdateTreeMenu can pass every top node here.
        /// </summary>
        public static void UpdateTreeMenuNode(TreeView menu, Model model, CultureInfo ci, TreeNode root)
        {
            // Convert.ToInt32 accepts the boxed int stored in Tag; a node with a null Tag converts
            // to 0.
            MainMenuItems tag = (MainMenuItems)Convert.ToInt32(root.Tag);
            switch (tag)
            {
                // Model Setup
                case MainMenuItems.Modules:
                    {
                        // Each section clears its children first, so the rebuild reflects the
                        // current model flags and does not append duplicates.
                        root.Nodes.Clear();
                        // The hydrodynamic branch is always present; every module added after it
                        // depends on its own model flag.
                        TreeNode hydro = AddHydrodynamicModule(root, model, ci);
                        //ADD - Update depending on data
                        if (model.IsSalinityOn)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.SalinityModule, ci);
                        }
                        if (model.IsTemperatureOn)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.TemperatureModule, ci);
                        }
                        if (model.IsIceOn)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.IceModule, ci);
                        }
                        if (model.IsDyeOn)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.DyeModule, ci);
                        }
                        if (model.IsSedimentOn)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.SedimentModule, ci);
                        }
                        if (model.IsToxicsOn)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.ToxicModule, ci);
                        }
                        if (model.IsWaterQualityOn)
                        {
                            // Water quality and shellfish farm are the only modules here that get
                            // fixed sub-items; the rest are single nodes.
                            TreeNode wqs = AddTreeNodeByTag(root, MainMenuItems.WaterQualityModule, ci);
                            AddTreeNodeByTag(wqs, MainMenuItems.Biota, ci);
                            AddTreeNodeByTag(wqs, MainMenuItems.Kinetics, ci);
                            AddTreeNodeByTag(wqs, MainMenuItems.Nutrients, ci);
                            AddTreeNodeByTag(wqs, MainMenuItems.SedimentFluxes, ci);
                            AddTreeNodeByTag(wqs, MainMenuItems.RPEM, ci);
                            AddTreeNodeByTag(wqs, MainMenuItems.WQOptions, ci);
                        }
                        if (model.IsShellfishFarmOn)
                        {
                            TreeNode shell = AddTreeNodeByTag(root, MainMenuItems.ShellfishFarm, ci);
                            AddTreeNodeByTag(shell, MainMenuItems.ShellfishFarmModelSetting, ci);
                            AddTreeNodeByTag(shell, MainMenuItems.ShellfishFarmSpecices, ci);
                            AddTreeNodeByTag(shell, MainMenuItems.ShellfishFarmSettings, ci);
                            AddTreeNodeByTag(shell, MainMenuItems.ShellfishFarmHarvesting, ci);
                            AddTreeNodeByTag(shell, MainMenuItems.ShellfishFarmPosition, ci);
                        }
                        if (model.IsZooplanktonOn)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.Zooplankton, ci);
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
                        if (model.IsEFDC_GVC)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.GVC, ci);
                        }
                        break;
                    }
                    case MainMenuItems.InitialCondition:
                    {
                        // Bathymetry and water depth are always listed; each later
                        // initial-condition entry appears only when its module is on.
                        root.Nodes.Clear();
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
                        if (model.IsDyeOn)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.DyeIC, ci);
                        }
                        if (model.IsSedimentOn)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.SedimentWCIC, ci);
                        }
                        // The sediment bed entry needs both the sediment module and a positive KB,
                        // so with KB = 0 only the water-column sediment entry shows.
                        if (model.IsSedimentOn && model.KB > 0)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.SedimentBedIC, ci);
                        }
                        if (model.IsToxicsOn)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.ToxicWCIC, ci);
                            // Toxics add two entries, one for the water column and one for the
                            // bed, under the single flag.
                            AddTreeNodeByTag(root, MainMenuItems.ToxicBedIC, ci);
                        }
                        if (model.IsWaterQualityOn)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.WaterQualityIC, ci);
                        }
                        if (model.IsShellfishFarmOn)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.ShellfishFarmInitialCondition, ci);
                        }
                        if (model.IsIceOn)
                        {
                            AddTreeNodeByTag(root, MainMenuItems.IceIC, ci);
                        }
                        break;
                    }
                    case MainMenuItems.ExternalForcings:
                    {
                        // Each series list becomes a header with numbered children. Cyclone tracks
                        // are skipped entirely when there is no cyclone object, so no empty header
                        // appears for them.
                        root.Nodes.Clear();
                        AddTreeNodesFromList<WindDataSeries>(root, ci, MainMenuItems.WindData, model.WindModule.WSER);
                        AddTreeNodesFromList<AtmosphericDataSeries>(root, ci, MainMenuItems.AtmosphericData, model.AtmModule.ASER);
                        if (model.Cyclone != null) AddTreeNodesFromList<CycloneTrack>(root, ci, MainMenuItems.TropicalCycloneData, model.Cyclone.Tracks);
                        AddTreeNodesFromList<WSELDataSeries>(root, ci, MainMenuItems.LevelData, model.PSER);
                        AddTreeNodesFromList<HarmonicDataSeries>(root, ci, MainMenuItems.HarmonicData, model.HARSER);
                        AddTreeNodesFromList<FlowDataSeries>(root, ci, MainMenuItems.FlowData, model.QSER);
                        AddTreeNodesFromList<WithdrawlReturnDataSeries>(root, ci, MainMenuItems.WithdrawalReturnData, model.QWRSR);
                        AddTreeNodesFromList<LookupTableDataSeries>(root, ci, MainMenuItems.RatingCurveData, model.FLOWTABLE);
                        AddTreeNodesFromList<HydraulicStructure>(root, ci, MainMenuItems.StructureData, model.HYDSTR);
                        AddTreeNodesFromList<ControlDataSeries>(root, ci, MainMenuItems.ControlData, model.QCTLSER);
                        AddTreeNodesFromList<GroundwaterDataSeries>(root, ci, MainMenuItems.GroundWaterData, model.GWSER);
                        AddTreeNodesFromList<ControlRules>(root, ci, MainMenuItems.ControlRules, model.QCTRULES);
                        AddTreeNodesFromList<TransportDataSeries>(root, ci, MainMenuItems.SalinityData, model.SSER);
                        AddTreeNodesFromList<TransportDataSeries>(root, ci, MainMenuItems.TemperatureData, model.TSER);
                        AddTreeNodesFromList<IceDataSeries>(root, ci, MainMenuItems.IceData, model.IceModule.ISER);
                        AddTreeNodesFromList<ConcentrationDataSeries>(root, ci, MainMenuItems.DyeData, model.DSER);
                        // In the ZLJ sediment case there is one suspended-sediment header instead
                        // of separate cohesive and non-cohesive ones.
                        if (model.SedimentModule.IsSedZLJ)
                        {
                            var sedimentNode = AddTreeNodesFromList<ConcentrationDataSeries>(root, ci, MainMenuItems.CohesiveData, model.SDSER);
                            // This overwrites the localized caption and count set by
                            // AddTreeNodesFromList with a fixed English label plus the SDSER
                            // count; SDSER must be non-null here.
                            sedimentNode.Text = "Suspended Sediments (" + model.SDSER.Count.ToString() + ")";
                        }
                        else
                        {
                            AddTreeNodesFromList<ConcentrationDataSeries>(root, ci, MainMenuItems.CohesiveData, model.SDSER);
                            AddTreeNodesFromList<ConcentrationDataSeries>(root, ci, MainMenuItems.NoncohesiveData, model.SNSER);
                        }
                        AddTreeNodesFromList<ConcentrationDataSeries>(root, ci, MainMenuItems.ToxicData, model.TXSER);
                        AddTreeNodesFromList<ConcentrationDataSeries>(root, ci, MainMenuItems.ToxicDry, model.TXDRY);
                        AddTreeNodesFromList<ConcentrationDataSeries>(root, ci, MainMenuItems.ToxicWet, model.TXWET);
                        AddTreeNodesFromList<WaterQualityDataSeries>(root, ci, MainMenuItems.WaterQualityDataML, model.WQModule.PSLSR);
                        AddTreeNodesFromList<WaterQualityDataSeries>(root, ci, MainMenuItems.WaterQualityDataConc, model.WQModule.CWQSR);
                        // Override fields
                        AddOverrideFields(root, model, ci);
                        // The override flags branch is always added last in this section.
                        break;
                    }
                    case MainMenuItems.Boundaries:
                    {
                        root.Nodes.Clear();
                        AddBoundary<BoundaryGroup>(root, ci, MainMenuItems.LevelBC, model.BcGroupLevel);
                        AddBoundary<BoundaryGroup>(root, ci, MainMenuItems.FlowBC, model.BcGroupFlow);
                        AddBoundary<BoundaryGroup>(root, ci, MainMenuItems.WithdrawalReturnBC, model.BcGroupWR);
                        AddBoundary<BoundaryGroup>(root, ci, MainMenuItems.StructureBC, model.BcGroupStruct);
                        AddBoundary<BoundaryGroup>(root, ci, MainMenuItems.JetPlumeBC, model.BcGroupJet);
                        // Groundwater is handled apart from the other five boundary groups because
                        // it shows only a count, not individual items.
                        AddGroundWater(root, ci, MainMenuItems.GroundWaterBC, model);
                        break;
                    }
                    case MainMenuItems.Output:
                    {
                        root.Nodes.Clear();
                        // The calibration and plot lists use the generic item type inferred from
                        // each model list.
                        AddTreeNodesFromList(root, ci, MainMenuItems.TimeSeriesCalibration, model.CalTS);
                        AddTreeNodesFromList(root, ci, MainMenuItems.HiFreqCalibration, model.CalHF);
                        AddTreeNodesFromList(root, ci, MainMenuItems.VProfilePlot, model.CalVP);
                        AddTreeNodesFromList(root, ci, MainMenuItems.TransectCalibration, model.CalFlux);
                        AddTreeNodesFromList(root, ci, MainMenuItems.CruiseTracks, model.CalTrack);
                        // The computed-flow header is always added; each child list under it is
                        // added only when its source collection has items.
                        var routines = AddTreeNodeByTag(root, MainMenuItems.ComputedFlow, ci);
                        if (model.BcGroupLevel.Count > 0)
                        {
                            AddTreeNodesFromList<BoundaryGroup>(routines, ci, MainMenuItems.OpenBoundaryFlow, model.BcGroupLevel);
                        }
                        // The null-conditional makes this false when HYDSTR is null, whereas the
                        // other three checks read Count directly and need non-null lists.
                        if (model.HYDSTR?.Count > 0)
                        {
                            AddTreeNodesFromList(routines, ci, MainMenuItems.StructureOutput, model.BcGroupStruct);
                        }
                        if (model.BcGroupWR.Count > 0)
                        {
                            AddTreeNodesFromList(routines, ci, MainMenuItems.WidthdrawalReturnOutput, model.BcGroupWR);
                        }
                        if (model.BcGroupJet.Count > 0)
                        {
                            AddTreeNodesFromList(routines, ci, MainMenuItems.JetPlumeOutput, model.BcGroupJet);
                        }
                        //Habitat Analysis
                        TreeNode habitatAnalysis = AddTreeNodeByTag(root, MainMenuItems.HabitatAnalysis, ci);
                        AddTreeNodeByTag(habitatAnalysis, MainMenuItems.HabitatSuitabilityAnalysis, ci);
                        AddTreeNodeByTag(habitatAnalysis, MainMenuItems.CriticalLimitsTimeSeries, ci);
                        break;
                    }
                }
        }

        /// <summary>
        /// Refreshes a single branch after an edit. It switches on the tag of root and either
        /// refills root itself or looks up a related branch by fixed tag under menu.Nodes[5]. A
        /// null root is ignored.
        /// </summary>
        public static void UpdateTreeMenuSpecificNode(TreeView menu, Model model, CultureInfo ci, TreeNode root)
        {
            if (root == null) return;

            MainMenuItems tag = (MainMenuItems)Convert.ToInt32(root.Tag);
            // Several cases reuse parent for successive lookups; each GetNode result replaces the
            // previous one.
            TreeNode parent = null;
            //Override fields
            if (((int)root.Tag) > 6200000 && ((int)root.Tag) <= 6201000)
            {
                parent = root.Parent;
                // root itself is discarded by this clear; the parent then holds fresh nodes, and
                // the switch below still runs on root's tag.
                parent.Nodes.Clear();
                parent.Nodes.Add(CreateFieldNode(model.TopoFlag, MainMenuItems.BathymetryField, ci));
                parent.Nodes.Add(CreateFieldNode(model.RoughnessFlag, MainMenuItems.RoughnessField, ci));
                parent.Nodes.Add(CreateFieldNode(model.PressureFlag, MainMenuItems.PressureField, ci));
                parent.Nodes.Add(CreateFieldNode(model.RainfallFlag, MainMenuItems.PrecipitationField, ci));
                parent.Nodes.Add(CreateFieldNode(model.AtmShadingFlag, MainMenuItems.ShadingField, ci));
                parent.Nodes.Add(CreateFieldNode(model.EvaporationFlag, MainMenuItems.EvaporationField, ci));
                parent.Nodes.Add(CreateFieldNode(model.SeepageFlag, MainMenuItems.GroundwaterField, ci));
                parent.Nodes.Add(CreateFieldNode(model.VegetationFlag, MainMenuItems.VegetationField, ci));
                parent.Nodes.Add(CreateFieldNode(model.WindFlag, MainMenuItems.WindVelocityField, ci));
                parent.Nodes.Add(CreateFieldNode(model.WindShelterFlag, MainMenuItems.WindShelterField, ci));
            }

            switch (tag)
            {
                case MainMenuItems.HydrodynamicModule:
                    {
                        // Looks up tag 6,010,000 anywhere under the sixth top-level node. Unlike
                        // most cases here, the result is used without a null check, so that node
                        // must be present.
                        parent = GetNode(6010000, menu.Nodes[5]);
                        parent.Nodes.Clear();//Wind
                        UpdateTreeNodesFromList<WindDataSeries>(parent, ci, MainMenuItems.WindData, model.WindModule.WSER);
                    }
                    break;
                case MainMenuItems.SalinityModule:
                    {
                        parent = GetNode(6080000, menu.Nodes[5]);
                        if (parent != null)
                        {
                            parent.Nodes.Clear();//Salinity
                            UpdateTreeNodesFromList(parent, ci, MainMenuItems.SalinityData, model.SSER);
                        }
                    }
                    break;
                case MainMenuItems.TemperatureModule:
                    {
                        // The first lookup in this case is also used unchecked and must succeed.
                        // The later temperature and ice lookups are guarded.
                        parent = GetNode(6020000, menu.Nodes[5]);
                        parent.Nodes.Clear();//Atmospheric
                        UpdateTreeNodesFromList<AtmosphericDataSeries>(parent, ci, MainMenuItems.AtmosphericData, model.AtmModule.ASER);

                        parent = GetNode(6090000, menu.Nodes[5]);
                        if (parent != null)
                        {
                            parent.Nodes.Clear();//Temperature
                            UpdateTreeNodesFromList(parent, ci, MainMenuItems.TemperatureData, model.TSER);
                        }
                        // The break inside the braces leaves the whole switch, so ice data is
                        // refreshed only when the ice module is on.
                        if (!model.IsIceOn) break;
                        // Ice is looked up by the IceData enum value cast to int, not by a
                        // literal, so the tag types still match for Equals.
                        parent = GetNode((int)MainMenuItems.IceData, menu.Nodes[5]);
                        if (parent != null)
                        {
                            parent.Nodes.Clear();//Ice
                            UpdateTreeNodesFromList<IceDataSeries>(parent, ci, MainMenuItems.IceData, model.IceModule.ISER);
                        }
                    }
                    break;
                case MainMenuItems.DyeModule:
                    {
                        parent = GetNode(6100000, menu.Nodes[5]);
                        if (parent != null)
                        {
                            parent.Nodes.Clear();//Dye
                            UpdateTreeNodesFromList(parent, ci, MainMenuItems.DyeData, model.DSER);
                        }
                    }
                    break;
                case MainMenuItems.SedimentModule:
                    {
                        parent = GetNode(6110000, menu.Nodes[5]);
                        if (parent != null)
                        {
                            parent.Nodes.Clear();//Sediment
                            // The non-cohesive branch at 6,120,000 is refreshed only when the
                            // cohesive branch at 6,110,000 was found.
                            UpdateTreeNodesFromList(parent, ci, MainMenuItems.CohesiveData, model.SDSER);

                            parent = GetNode(6120000, menu.Nodes[5]);
                            if (parent != null)
                            {
                                parent.Nodes.Clear();
                                UpdateTreeNodesFromList(parent, ci, MainMenuItems.NoncohesiveData, model.SNSER);
                            }
                        }
                    }
                    break;
                case MainMenuItems.ToxicModule:
                    {
                        // Toxics refresh three branches independently; a missing one is skipped
                        // without affecting the others.
                        parent = GetNode(6130000, menu.Nodes[5]);
                        if (parent != null)
                        {
                            parent.Nodes.Clear();//Toxic Contaminant
                            UpdateTreeNodesFromList(parent, ci, MainMenuItems.ToxicData, model.TXSER);
                        }

                        parent = GetNode(6210000, menu.Nodes[5]);
                        if (parent != null)
                        {
                            parent.Nodes.Clear();//Toxic Contaminant-DRY
                            UpdateTreeNodesFromList(parent, ci, MainMenuItems.ToxicDry, model.TXDRY);
                        }

                        parent = GetNode(6220000, menu.Nodes[5]);
                        if (parent != null)
                        {
                            parent.Nodes.Clear();//Toxic Contaminant-WET
                            UpdateTreeNodesFromList(parent, ci, MainMenuItems.ToxicWet, model.TXWET);
                        }
                    }
                    break;
                case MainMenuItems.WaterQualityModule:
                    {
                        // The two water-quality branches are found by second-level style tags
                        // 6,141,000 and 6,142,000 and refreshed independently.
                        parent = GetNode(6141000, menu.Nodes[5]);
                        if (parent != null)
                        {
                            parent.Nodes.Clear();//WQ Boundary Data(mg / l)
                            UpdateTreeNodesFromList(parent, ci, MainMenuItems.WaterQualityDataML, model.WQModule.PSLSR);
                        }

                        parent = GetNode(6142000, menu.Nodes[5]);
                        if (parent != null)
                        {
                            parent.Nodes.Clear();//WQ Boundary Data(g/ m3)
                            UpdateTreeNodesFromList(parent, ci, MainMenuItems.WaterQualityDataConc, model.WQModule.CWQSR);
                        }
                    }
                    break;
                case MainMenuItems.ControlRules:
                    {
                        parent = GetNode(6180000, menu.Nodes[5]);
                        if (parent != null)
                        {
                            parent.Nodes.Clear();//ControlRules
                            UpdateTreeNodesFromList(parent, ci, MainMenuItems.ControlRules, model.QCTRULES);
                        }
                    }
                    break;
                case MainMenuItems.ControlData:
                    {
                        // When the edited node is itself a data list header, it is refilled in
                        // place and its count suffix is rewritten by UpdateTreeNodesFromList.
                        root.Nodes.Clear();//Control Data
                        UpdateTreeNodesFromList(root, ci, MainMenuItems.ControlData, model.QCTLSER);
                    }
                    break;
                case MainMenuItems.GroundWaterData:
                    {
                        root.Nodes.Clear();//GroundWater
                        UpdateTreeNodesFromList(root, ci, MainMenuItems.GroundWaterData, model.GWSER);
                    }
                    break;
                case MainMenuItems.WindData:
                    root.Nodes.Clear();//Wind
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.WindData, model.WindModule.WSER);
                    break;
                case MainMenuItems.AtmosphericData:
                    root.Nodes.Clear();//Atmospheric
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.AtmosphericData, model.AtmModule.ASER);
                    break;
                case MainMenuItems.LevelData:
                    root.Nodes.Clear();//Level
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.LevelData, model.PSER);
                    break;
                case MainMenuItems.HarmonicData:
                    root.Nodes.Clear();//Harmonic Constant
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.HarmonicData, model.HARSER);
                    break;
                case MainMenuItems.FlowData:
                    root.Nodes.Clear();//Flow
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.FlowData, model.QSER);
                    break;
                case MainMenuItems.RatingCurveData:
                    root.Nodes.Clear();//Rating Curve
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.RatingCurveData, model.FLOWTABLE);
                    break;
                case MainMenuItems.WithdrawalReturnData:
                    root.Nodes.Clear();//Withdrawal/Return
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.WithdrawalReturnData, model.QWRSR);
                    break;
                case MainMenuItems.StructureData:
                    root.Nodes.Clear();//Hydraulic Structures
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.StructureData, model.HYDSTR);
                    break;
                case MainMenuItems.SalinityData:
                    root.Nodes.Clear();//Salinity
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.SalinityData, model.SSER);
                    break;
                case MainMenuItems.TemperatureData:
                    root.Nodes.Clear();//Temperature
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.TemperatureData, model.TSER);
                    break;
                case MainMenuItems.DyeData:
                    root.Nodes.Clear();//Dye
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.DyeData, model.DSER);
                    break;
                case MainMenuItems.CohesiveData:
                    root.Nodes.Clear();
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.CohesiveData, model.SDSER);
                    break;
                case MainMenuItems.NoncohesiveData:
                    root.Nodes.Clear();
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.NoncohesiveData, model.SNSER);
                    break;
                case MainMenuItems.ToxicData:
                    root.Nodes.Clear();
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.ToxicData, model.TXSER);
                    break;
                case MainMenuItems.ToxicDry:
                    root.Nodes.Clear();
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.ToxicDry, model.TXDRY);
                    break;
                case MainMenuItems.ToxicWet:
                    root.Nodes.Clear();
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.ToxicWet, model.TXWET);
                    break;
                case MainMenuItems.WaterQualityDataML:
                    root.Nodes.Clear();
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.WaterQualityDataML, model.WQModule.PSLSR);
                    break;
                case MainMenuItems.WaterQualityDataConc:
                    root.Nodes.Clear();
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.WaterQualityDataConc, model.WQModule.CWQSR);
                    break;
                case MainMenuItems.IceData:
                    root.Nodes.Clear();
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.IceData, model.IceModule.ISER);
                    break;
                case MainMenuItems.Boundaries:
                    //Boundaries
                    root.Nodes.Clear();
                    AddBoundary<BoundaryGroup>(root, ci, MainMenuItems.LevelBC, model.BcGroupLevel);
                    AddBoundary<BoundaryGroup>(root, ci, MainMenuItems.FlowBC, model.BcGroupFlow);
                    AddBoundary<BoundaryGroup>(root, ci, MainMenuItems.WithdrawalReturnBC, model.BcGroupWR);
                    AddBoundary<BoundaryGroup>(root, ci, MainMenuItems.StructureBC, model.BcGroupStruct);
                    AddBoundary<BoundaryGroup>(root, ci, MainMenuItems.JetPlumeBC, model.BcGroupJet);
                    break;
                case MainMenuItems.TimeSeriesCalibration:
                    root.Nodes.Clear();
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.TimeSeriesCalibration, model.CalTS);
                    break;
                case MainMenuItems.TransectCalibration:
                    root.Nodes.Clear();
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.TransectCalibration, model.CalFlux);
                    break;
                case MainMenuItems.VProfilePlot:
                    root.Nodes.Clear();
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.VProfilePlot, model.CalVP);
                    break;
                case MainMenuItems.CruiseTracks:
                    root.Nodes.Clear();
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.CruiseTracks, model.CalTrack);
                    break;
                case MainMenuItems.HiFreqCalibration:
                    root.Nodes.Clear();
                    UpdateTreeNodesFromList(root, ci, MainMenuItems.HiFreqCalibration, model.CalHF);
                    break;
                // Other tags change nothing, apart from the override refresh above, which has
                // already run if it applied.
                default:
                    break;
            }
        }

        /// <summary>
        /// Update Tree Menu based on Model Setup
        /// </summary>
        /// <param name="menu"></param>
        /// <param name="model"></param>
        /// <param name="ci"></param>
        public static void UpdateTreeMenu(TreeView menu, Model model, CultureInfo ci, MainMenuItems selectedItem = MainMenuItems.None)
        {
            // With no selection every top-level section is rebuilt, and sections whose tags
            // UpdateTreeMenuNode does not handle stay as they are.
            if (selectedItem == MainMenuItems.None)
            {
                foreach (TreeNode root in menu.Nodes)
                {
                    UpdateTreeMenuNode(menu, model, ci, root);
                }
            }
            else
            {
                // selectedItem only chooses which node gets refreshed, the selected node or its
                // parent. UpdateTreeMenuSpecificNode then decides what to do from that node's own
                // Tag, so menu.SelectedNode must be set.
                switch (selectedItem)
                {
                    // Level 4
                    // BOUNDARIES
                    case MainMenuItems.WindData:
                    case MainMenuItems.AtmosphericData:
                    case MainMenuItems.LevelData:
                    case MainMenuItems.HarmonicData:
                    case MainMenuItems.FlowData:
                    case MainMenuItems.WithdrawalReturnData:
                    case MainMenuItems.RatingCurveData:
                    case MainMenuItems.SalinityData:
                    case MainMenuItems.TemperatureData:
                    case MainMenuItems.DyeData:
                    case MainMenuItems.CohesiveData:
                    case MainMenuItems.NoncohesiveData:
                    case MainMenuItems.ToxicData:
                    case MainMenuItems.ToxicDry:
                    case MainMenuItems.ToxicWet:
                    case MainMenuItems.WaterQualityData:
                    case MainMenuItems.WaterQualityDataML:
                    case MainMenuItems.WaterQualityDataConc:
                    case MainMenuItems.StructureData:
                    case MainMenuItems.Boundaries:
                    // Level 2
                    // Run Conditions Sub-menus
                    case MainMenuItems.HydrodynamicModule:
                    case MainMenuItems.SalinityModule:
                    case MainMenuItems.TemperatureModule:
                    case MainMenuItems.DyeModule:
                    case MainMenuItems.SedimentModule:
                    case MainMenuItems.ToxicModule:
                    case MainMenuItems.WaterQualityModule:
                    case MainMenuItems.ShellfishFarm:
                    case MainMenuItems.Zooplankton:
                    case MainMenuItems.WaveModule:
                    case MainMenuItems.LPTModule:
                    case MainMenuItems.MHK:
                    case MainMenuItems.PropWash:
                    case MainMenuItems.TimeSeriesCalibration:
                    case MainMenuItems.TransectCalibration:
                    case MainMenuItems.LProfilePlot:
                    case MainMenuItems.VProfilePlot:
                    case MainMenuItems.HiFreqCalibration:
                    case MainMenuItems.CruiseTracks:
                    case MainMenuItems.StructureOutput:
                    case MainMenuItems.ControlRules:
                    case MainMenuItems.ControlData:
                    case MainMenuItems.GroundWaterData:
                    case MainMenuItems.IceData:
                    case MainMenuItems.ZooplanktonData:
                        {
                            // A sediment change first rebuilds the fifth top-level section
                            // wholesale, because the initial-condition entries shown there depend
                            // on the sediment flag, before the normal branch refresh.
                            if (selectedItem == MainMenuItems.SedimentModule)
                            {
                                UpdateTreeMenuNode(menu, model, ci, menu.Nodes[4]); // Run Conditions
                            }
                            UpdateTreeMenuSpecificNode(menu, model, ci, menu.SelectedNode);
                            break;
                        }
                    default:
                        {
                            // ROUTINES update child
                            UpdateTreeMenuSpecificNode(menu, model, ci, menu.SelectedNode.Parent);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order search of the descendants of rootNode, rootNode itself excluded.
        /// The first match wins, and null is returned when nothing matches.
        /// </summary>
        public static TreeNode GetNode(object tag, TreeNode rootNode)
        {
            foreach (TreeNode childNode in rootNode.Nodes)
            {
                // Equals on boxed values requires the same type: an int tag matches the ints
                // stored by this class, but a boxed MainMenuItems value never does. Every node
                // visited must have a non-null Tag.
                if (childNode.Tag.Equals(tag))
                {
                    return childNode;
                }
                // Recursing before moving to the next sibling means a match deep in an earlier
                // branch is found ahead of a shallower one in a later branch.
                var recursiveNode = GetNode(tag, childNode);
                if (recursiveNode != null)
                {
                    return recursiveNode;
                }
            }
            return null;
        }

        //Assumes first public node to all sub nodes, excluded!
        public static TreeNode GetNode(TreeView _sourceTreeView, object tag)
        {
            // Checks each top-level node, then searches its descendants, stopping at the first
            // branch that yields a match; returns null when no node in the view has this tag.
            TreeNode resultNode = null;
            foreach (TreeNode node in _sourceTreeView.Nodes)
            {
                if (node.Tag.Equals(tag))
                {
                    return node;
                }
                resultNode = GetNode(tag, node);
                if (resultNode != null) break;
            }
            return resultNode;
        }

    }
}
