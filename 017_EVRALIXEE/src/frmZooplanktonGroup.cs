using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Common.Windows.DataView;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;
using Enumerable = System.Linq.Enumerable;

namespace EVRALIX.EE
{
    public partial class frmZooplanktonGroup : frmBase
    {
        protected ZooplanktonClass m_grp = null;
        protected ZooplanktonModule m_zoo = null;

        protected EntityRepository<ZooplanktonClass> TmpEntities;


        #region Daughter Product

        private readonly EntityRepository<TracerClass> _dyeEntities;

        private string previousGroupName = string.Empty;

        /// <summary>
        /// Passed to the collection view in the constructor; it is still empty at that point.
        /// </summary>
        private List<TracerClass> ZooplanktonDaughterProducts = new List<TracerClass>();

        private CollectionViewManager<TracerClass> collectionView;

        private ControlContext _dpControlContext;

        private ControlFilter _dpFilter;
        private bool ischangedDP;
        protected int m_DPClass;

        private ZooplanktonClass ActiveItem
        {
            get
            {
                // This getter has a side effect. With nothing selected, it selects the first
                // group, which raises the combo's selection events. With no groups it returns
                // null.
                if (cbxZoo.SelectedItem == null && cbxZoo.Items.Count > 0)
                {
                    cbxZoo.SelectedIndex = 0;
                }
                return cbxZoo.SelectedItem as ZooplanktonClass;
            }
        }

        private string ActiveGroupName
        {
            get
            {
                // Like ActiveItem, reading this may select the first daughter product as a side
                // effect.
                if (cmbDaughterProduct.SelectedItem == null && cmbDaughterProduct.Items.Count > 0)
                {
                    cmbDaughterProduct.SelectedIndex = 0;
                }
                return cmbDaughterProduct.SelectedItem.ToString();
            }
        }

        #endregion
        public frmZooplanktonGroup(WaterQualityModule wq, ZooplanktonModule zoo, int nalgae = 0)
        {
            InitializeComponent();
            this.ApplyDialogIcon();

            m_wq = wq;
            // A second module filled from wq; the dialog works on this copy, and wq stays as
            // passed in.
            tmp_wq = new WaterQualityModule(wq.Model);
            // Tracer entities for the collection view come from ControlData.Classes. The linkage
            // combos list TracerModule.Classes instead.
            _dyeEntities = m_wq.Model.TracerModule.ControlData.Classes;

            tmp_wq.GetDataFrom(wq);

            data = new WQData(wq.Model);
            data.BackupZoo();

            // Must run after m_wq is assigned, because it reads the tracer classes from
            // m_wq.Model.
            AddDPLinkage();
            m_nalgae = nalgae;
            // Counts the groups as passed in, not the working copies in TmpEntities.
            m_nzoop = zoo.Classes.Count;
            

            m_zoo = zoo;
            TmpEntities = new EntityRepository<ZooplanktonClass>();
            // Each copy is numbered from 0 in list order and filled through GetSetting. Edits go
            // to TmpEntities, not to zoo.Classes.
            int j = 0;
            foreach (ZooplanktonClass o in zoo.Classes)
            {
                ZooplanktonClass a = new ZooplanktonClass(j++, 0, 0);
                a.GetSetting(o);
                TmpEntities.Add(a);
            }

            collectionView = new CollectionViewManager<TracerClass>(
                "DpTab",
                _dyeEntities,
                null,
                true,
                ZooplanktonDaughterProducts
                );

            collectionView.AddFilter(DaughterProductControlFilter);

            cbxZoo.DataSource = TmpEntities.ClassList;
            txtZooCount.Text = TmpEntities.Count.ToString();

            // The index box is 1-based. With no groups the range is 0 to 0 and the box is
            // disabled. With 3 groups the range is 1 to 3, and a value of 5 becomes 3.
            var count = TmpEntities.Count;
            nudZooIndex.Maximum = count;
            nudZooIndex.Enabled = count > 0;
            nudZooIndex.Minimum = count > 0 ? 1 : 0;
            if (nudZooIndex.Value > count)
            {
                nudZooIndex.Value = count;
            }
            if (nudZooIndex.Value == 0)
            {
                if (count > 0)
                {
                    nudZooIndex.Value = 1;
                }
            }

            // m_grp is still null here, so the bio zones button always starts disabled.
            btnBioZones.Enabled = m_grp != null;

            // The handler is called directly with null sender and args to do the first load, so it
            // must not use either.
            cbxAlgae_SelectedIndexChanged(null, null);

        }

        /// <summary>
        /// AddDPLinkage.
        /// </summary>
        private void AddDPLinkage()
        {
            cmbDPDissolvePhaseLinkage.Items.Clear();
            cmbDPParticulatePhaseLinkage.Items.Clear();

            // "None" takes index 0 in both combos and shifts every tracer class up by one.
            // GetDaughterProduct and GetSelectedClass undo that shift.
            cmbDPDissolvePhaseLinkage.Items.Add("None");
            cmbDPParticulatePhaseLinkage.Items.Add("None");

            for (int i = 0; i < m_wq.Model.TracerModule.Classes.Count; i++)
            {
                cmbDPDissolvePhaseLinkage.Items.Add(m_wq.Model.TracerModule.Classes[i].Name);
                cmbDPParticulatePhaseLinkage.Items.Add(m_wq.Model.TracerModule.Classes[i].Name);
            }

            // Called before the groups are copied, so only the linkage combos and the daughter
            // product selection are set here.
            cmbDaughterProduct.SelectedIndex = 0;
        }

        /// <summary>
        /// Retrieves the name of the tracer class based on the provided class.
        /// If the class is null or the active zooplankton group has no daughter products for the active group name, it returns "None".
        /// </summary>
        /// <param name="id">The tracer class to retrieve the name for.</param>
        /// <returns>The name of the tracer class with the same ID, or "None" if none is found.</returns>
        private string GetClassNameById(TracerClass id)
        {
            // "None" is returned for a null class, a missing list, or a class whose ID is not in
            // the active group's list. That string matches the first combo entry.
            if (id == null || ActiveItem.DaughterProducts[ActiveGroupName] == null)
            {
                return "None";
            }

            var name = ActiveItem
                            .DaughterProducts[ActiveGroupName]
                                .Where(gc => gc != null)  
                                .FirstOrDefault(gc => gc.ID == id.ID)?
                                .Name;

            return name ?? "None";
        }

        /// <summary>
        /// Updates the combo boxes with the ids from the DaughterGroup.
        /// </summary>
        /// <param name="waterQualodurGroup"></param>
        private void UpdateLinkageControls(DaughterProductGroupItem waterQualodurGroup)
        {
            // Update Dissolved Phase Linkage
            if (waterQualodurGroup.Classes.Count > 0)
            {
                // Slot 0 is the dissolved phase, as written by GetDaughterProduct and
                // UpdateGroupIDs.
                var dissolvedItem = GetClassNameById(
                    Enumerable.ElementAtOrDefault(waterQualodurGroup.Classes, 0));

                if (!string.IsNullOrEmpty(dissolvedItem))
                {
                    // FindStringExact returns -1 for a name not in the combo, which clears the
                    // selection. GetDaughterProduct then reads that as no class.
                    cmbDPDissolvePhaseLinkage.SelectedIndex = cmbDPDissolvePhaseLinkage.FindStringExact(dissolvedItem);
                }
            }

            // Update Particulate Phase Linkage
            if (waterQualodurGroup.Classes.Count > 1)
            {
                var particulateItem = GetClassNameById(
                    Enumerable.ElementAtOrDefault(waterQualodurGroup.Classes, 1));

                if (!string.IsNullOrEmpty(particulateItem))
                {
                    // The index is looked up in the dissolved combo. This works only because
                    // AddDPLinkage fills both combos with the same items in the same order.
                    cmbDPParticulatePhaseLinkage.SelectedIndex = cmbDPDissolvePhaseLinkage.FindStringExact(particulateItem);
                }
            }
        }

        /// <summary>
        /// Updates the daughter product for the specified group name.
        /// </summary>
        /// <param name="groupName">The name of the group to update.</param>
        private void UpdateDP(string groupName)
        {

            if (m_grp == null || string.IsNullOrEmpty(groupName)) return;

            // Only an existing group name is replaced; an unknown name adds nothing. With no group
            // loaded in m_grp, nothing changes.
            if (m_grp.DaughterProducts.Groups.ContainsKey(groupName))
            {
                m_grp.DaughterProducts.Groups[groupName] = GetDaughterProduct();
            }

        }

        /// <summary>
        /// Creates and returns a new <see cref="DaughterProductGroupItem"/> based on the current user input.
        /// </summary>
        /// <returns>A new instance of <see cref="DaughterProductGroupItem"/> containing the parsed user inputs and selected options.</returns>
        private DaughterProductGroupItem GetDaughterProduct()
        {
            // These fallbacks match UpdateGroupProperties; keep both in step.
            float stoichiometry = txtDPStoichiometry.Text.ParseTo(1f);
            float particulateFraction = txtDPParticulateFraction.Text.ParseTo(1f);
            float metabolismFactor = txtDPMetabolismFactor.Text.ParseTo(1f);

            // Both linkage combos start with "None", so combo index i maps to tracer class i - 1.
            // "None" (index 0) gives -1 and no selection gives -2, and both come back as null.
            // Index 3 gives tracer class 2.
            var dissolvedClass = GetSelectedClass(cmbDPDissolvePhaseLinkage.SelectedIndex - 1);
            var particulateClass = GetSelectedClass(cmbDPParticulatePhaseLinkage.SelectedIndex - 1);

            // IdStrings leaves out null classes, so position does not show the phase. With
            // dissolved "None" and a particulate class chosen, it has one entry, the particulate
            // ID.
            List<string> idStrings = new List<string>();
            if (dissolvedClass != null) idStrings.Add(dissolvedClass.ID);
            if (particulateClass != null) idStrings.Add(particulateClass.ID);

            return new DaughterProductGroupItem
            {
                Stoichiometry = stoichiometry,
                ParticulateFraction = particulateFraction,
                MetabolismFactor = metabolismFactor,
                Classes = new List<TracerClass> { dissolvedClass, particulateClass },
                    IdStrings = idStrings
            };
        }

        /// <summary>
        /// Updates the class IDs of the specified daughter product group item.
        /// </summary>
        /// <param name="selectedItem">The daughter product group item whose class IDs are to be updated.</param>
        /// <param name="dissolvedClass">The new class for the daughter product group item.</param>
        /// <param name="particulateClass">The new class for the daughter product group item.</param>
        private void UpdateGroupIDs(DaughterProductGroupItem selectedItem, TracerClass dissolvedClass, TracerClass particulateClass)
        {
            // Clearing first keeps exactly two slots in dissolved, particulate order, nulls
            // included.
            selectedItem.Classes.Clear();

            selectedItem.Classes.Add(dissolvedClass);
            selectedItem.Classes.Add(particulateClass);
        }

        /// <summary>
        /// Updates the properties of the specified daughter product group item based on the current user inputs.
        /// </summary>
        /// <param name="selectedItem">The daughter product group item to be updated.</param>
        private void UpdateGroupProperties(DaughterProductGroupItem selectedItem)
        {
            // Same text boxes and same fallback as GetDaughterProduct.
            selectedItem.Stoichiometry = txtDPStoichiometry.Text.ParseTo(1f);
            selectedItem.ParticulateFraction = txtDPParticulateFraction.Text.ParseTo(1f);
            selectedItem.MetabolismFactor = txtDPMetabolismFactor.Text.ParseTo(1f);
        }

        /// <summary>
        /// Retrieves the <see cref="TracerClass"/> instance at the specified index from the Tracer module.
        /// </summary>
        /// <param name="selectedIndex">The zero-based index of the class to retrieve.</param>
        /// <returns>The <see cref="TracerClass"/> instance at the specified index, or null if the index is negative.</returns>
        private TracerClass GetSelectedClass(int selectedIndex)
        {
            // Negative values come from the "None" offset. The upper end is not checked, so
            // TracerModule.Classes must not change after AddDPLinkage filled the combos.
            if (selectedIndex < 0)
            {
                return null;
            }
            return m_wq.Model.TracerModule.Classes[selectedIndex];
        }

        private TabPage tabRespiration;
        private TabPage tabGrazing;
        private TabPage tabGeneral;
        private TabPage tabPedation;
        private TabPage tabDeath;
        private TextBox txtSettlingVelocity;
        private Label label1;
        private Label label59;
        private TextBox txtZooplanktonIngestionEfficiency;
        private TabPage tabDaughterProducts;
        private CheckBox chkDaughterProduct;
        private Label label116;
        private TextBox txtNameDP;
        private Label label114;
        private TextBox txtMAdjustFactor;
        private Label label113;
        private TextBox txtParticulateFraction;
        private Label label112;
        private TextBox txtStoich;
        private ComboBox cmbParticulate;
        private Label label111;
        private ComboBox cmbDissolved;
        private Label label110;
        private GroupBox grbDPConfig;
        private Panel panel3;
        private Button btnAddDP;
        private Button btnDeleteDP;
        private ComboBox cmbDaughterProduct;
        private Label label118;
        private Label label109;
        private TextBox txtDaughterProductName;
        private GroupBox groupBox13;
        private TextBox txtDPStoichiometry;
        private TextBox txtDPParticulateFraction;
        private Label label125;
        private TextBox txtDPMetabolismFactor;
        private Label label126;
        private Label label127;
        private ComboBox cmbDPParticulatePhaseLinkage;
        private Label label128;
        private ComboBox cmbDPDissolvePhaseLinkage;
        private Label label129;
    }
}
