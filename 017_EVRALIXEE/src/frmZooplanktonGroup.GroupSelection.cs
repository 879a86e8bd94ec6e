/*
 * Declares the working state and designer controls of a Windows Forms dialog whose text boxes hold
 * zooplankton group values, and keeps a group combo box and a numeric index control linked.
 * Choosing a combo entry writes that entry's zero-based position into the numeric control. A
 * change of the numeric value is read as a one-based position: the matching combo item is cast to
 * ZooplanktonClass, stored as the current group, and SetControls is called. An empty list or an
 * out-of-range value stops before the current group changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EE
{
    public partial class frmZooplanktonGroup : frmBase
    {
        #region Regions
        /// <summary>
        /// The fields in this region are protected, so forms derived from this one can read and
        /// change them directly.
        /// </summary>
        protected WaterQualityModule tmp_wq;

        protected List<ZooplanktonClass> tmp_classes;
        protected bool isLoading, ischanged;
        protected int m_nzoop, m_nalgae;

        #endregion
        private WaterQualityModule m_wq;
        private WQData data;

        /// <summary>
        /// This is the standard designer container: components added to it are disposed together
        /// with it when the form is disposed.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel panel2;
        private Button btnCancel;
        private Button btnOK;
        private Panel panel1;
        private TextBox txtName;
        private TabPage tabPageRespiration;
        private TabPage tabPageGrazing;
        private GroupBox groupBox5;
        private TextBox txtTMZG1;
        private Label label50;
        private TextBox txtKTGZ2;
        private TextBox txtKTGZ1;
        private TextBox txtTMZG2;
        private Label label51;
        private Label label53;
        private GroupBox groupBox3;
        private Label label56;
        private Label label17;
        private TextBox txtLPOC;
        private Label label18;
        private TextBox txtURZ;
        private TabPage tabPageGeneral;
        private GroupBox groupBox1;
        private TextBox txtASCZ;
        private Label label4;
        private TextBox txtAPCZ;
        private Label label3;
        private TextBox txtANCZ;
        private Label label2;
        private TabControl tabControlZooplanton;
        private TabPage tabPagePedation;
        private TabPage tabPageDeath;
        private GroupBox groupBox10;
        private TextBox txtFNIBZ;
        private TextBox txtFPIBZ;
        private Label label44;
        private Label label43;
        private TextBox txtFNDBZ;
        private Label label42;
        private TextBox txtFPDBZ;
        private Label label47;
        private GroupBox groupBox9;
        private TextBox txtTRZB;
        private TextBox txtBMRZ;
        private Label label12;
        private TextBox txtKTBZ;
        private Label label11;
        private Label label10;
        private GroupBox groupBox2;
        private TextBox txtTRZP;
        private Label label15;
        private Label label13;
        private TextBox txtPRRZ;
        private GroupBox groupBox7;
        private TextBox txtFSAPZ;
        private TextBox txtFPIPZ;
        private TextBox txtFNIPZ;
        private Label label23;
        private Label label32;
        private Label label28;
        private Label lblAssimPOC;
        private TextBox txtFSPPZ;
        private TextBox txtFPDPZ;
        private Label label20;
        private TextBox txtFNDPZ;
        private Label label31;
        private Label label19;
        private TextBox txtFPRPZ;
        private TextBox txtFNRPZ;
        private Label label30;
        private Label label9;
        private TextBox txtFPLPZ;
        private Label label29;
        private TextBox txtFNLPZ;
        private Label label7;
        private TextBox txtFCDPZ;
        private Label label6;
        private TextBox txtFCRPZ;
        private Label label5;
        private TextBox txtFCLPZ;
        private GroupBox groupBox6;
        private TextBox txtDOCRIT;
        private Label lblAssimCHD;
        private Label lblAssimCHG;
        private TextBox txtDZEROZ;
        private GroupBox groupBox8;
        private TextBox txtFSADZ;
        private TextBox txtFPIDZ;
        private TextBox txtFNIDZ;
        private Label label24;
        private Label label25;
        private Label label26;
        private Label label27;
        private TextBox txtFSPDZ;
        private Label label33;
        private TextBox txtFNDDZ;
        private Label label34;
        private Label label35;
        private TextBox txtFPRDZ;
        private TextBox txtFNRDZ;
        private Label label36;
        private Label label37;
        private TextBox txtFPLDZ;
        private Label label38;
        private TextBox txtFNLDZ;
        private Label label39;
        private TextBox txtFCDDZ;
        private Label label40;
        private TextBox txtFCRDZ;
        private Label label41;
        private TextBox txtFCLDZ;
        private GroupBox groupBox4;
        private TextBox txtCTZ;
        private Label label22;
        private TextBox txtKHCZ;
        private Label label21;
        private Label label45;
        private TextBox txtRMAXZ;
        private Label label48;
        private TextBox txtpredatorZPL;
        private Label label46;
        private TextBox txtDOC;
        private Label label49;
        private TextBox txtKTPZ;
        private Label label14;
        private Button btnModify;
        private RadioButton rdbPreyFlag;
        private RadioButton rdbPredatorFlag;
        private Label label52;
        private TextBox txtCarbonFraction;
        private TextBox txtNitrogenCarbon;
        private Label label54;
        private TextBox txtPhosphorusFraction;
        private Label label55;
        private TextBox txtSilicaFraction;
        private Label label57;
        /// <summary>
        /// An ErrorProvider shows an icon beside a control once SetError is given non-empty text,
        /// and clears it when the text is empty.
        /// </summary>
        private ErrorProvider errorProviderZpl;
        private TextBox txtFPDDZ;
        private TextBox txtTotalMP;
        private Label label16;
        private TextBox txtTotalMN;
        private Label label8;
        private GroupBox groupBox11;
        private GroupBox groupBox12;
        private TextBox txtPTotalPhosphorus;
        private TextBox txtPTotalSilica;
        private TextBox txtPTotalNitrogen;
        private TextBox txtPTotalCarbon;
        private Label label71;
        private Label label70;
        private Label label72;
        private Label label69;
        private GroupBox groupBox14;
        private Label label77;
        private TextBox txtCODDecay;
        private Label label80;
        private NumericUpDown updownKineticZoneNum;
        private Button btnKineticAlgalModify;
        private TextBox txtKineticNumZones;
        private Button btnKineticZoneSettingModify;
        private Label label81;
        private CheckBox chkKineticAlgal;
        private CheckBox chkKineticZoneSetting;
        private ComboBox cboKineticREaerationOpt;
        private Label label82;
        private Label label83;
        private Button btnBioZones;
        private TextBox txtKineticREserationConst;
        private TextBox txtZooCount;
        private Label label78;
        /// <summary>
        /// nudZooGroup_ValueChanged reads this value as a one-based position in cbxZoo's items,
        /// while cbxZoo_SelectedIndexChanged writes the combo's zero-based SelectedIndex into it.
        /// </summary>
        private NumericUpDown nudZooIndex;
        /// <summary>
        /// The handlers cast items with as to ZooplanktonClass, so an item of another type gives
        /// null instead of throwing.
        /// </summary>
        private ComboBox cbxZoo;
        private Label label79;
        private Label label58;
        private Button btnRemoveZoo;
        private System.Windows.Forms.ToolTip toolTip1;
        private TabPage tabPageGrowth;
        private Button btnAddNew;


        #region
        private void txtKTBZ_TextChanged(object sender, EventArgs e)
        {

        }

        private void cbxZoo_SelectedIndexChanged(object sender, EventArgs e)
        {
            ZooplanktonClass grp = cbxZoo.SelectedItem as ZooplanktonClass;
            // SelectedIndex is -1 when nothing is selected. Assigning a value outside the
            // NumericUpDown's Minimum to Maximum range throws ArgumentOutOfRangeException.
            nudZooIndex.Value = cbxZoo.SelectedIndex; // the position the group's old numeric ID held (copies were numbered from 0 in list order)
        }

        /// <summary>
        /// Maps the numeric value to a combo item by subtracting one: a value of 1 picks item 0,
        /// and a value of 3 picks item 2.
        /// </summary>
        private void nudZooGroup_ValueChanged(object sender, EventArgs e)
        {
            // The decimal value is truncated by the cast, so a value of 2.7 gives index 1.
            int index = (int)nudZooIndex.Value - 1;
            // Returns with m_grp and the controls unchanged when there are no items, when the
            // value is 0 or less (index -1 or lower), or when the value is above the item count.
            // For example, with 4 items a value of 5 gives index 4, which is rejected.
            if (cbxZoo.Items.Count == 0 || index >= cbxZoo.Items.Count || index < 0) return;
            // Recomputes the same index as index. If the item is not a ZooplanktonClass, the as
            // cast leaves m_grp null.
            m_grp = cbxZoo.Items[(int)(nudZooIndex.Value - 1)] as ZooplanktonClass;
            // This call comes after m_grp is assigned, so SetControls runs with the newly chosen
            // group already in place.
            SetControls();
        }

        #endregion
    }
}
