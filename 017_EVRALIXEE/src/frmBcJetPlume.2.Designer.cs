namespace EVRALIX.EE
{
    partial class frmBcJetPlume
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Model object for current simulation
        /// </summary>
        public EVRALIX.EFDC.Model Model { get => m_model; set => m_model = value; }

        /// <summary>
        /// Boundary Edit/Create Group
        /// </summary>
        public EVRALIX.EFDC.BoundaryConditions.BoundaryGroup Group { get => m_group; set => m_group = value; }

        /// <summary>
        /// Boundary edit/create cell
        /// </summary>
        public EVRALIX.EFDC.BoundaryConditions.BcJetPlumeCell BcCell
        {
            get { return m_cell; }
            set { m_cell = value; }
        }

        /// <summary>
        /// Raised when a boundary cell is shown
        /// </summary>
        public event System.EventHandler OnShowCell = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        #endregion

        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtUP_Ldx;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtUP_Row;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtPortTotal;
        private System.Windows.Forms.TextBox txtDiameter;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtUP_Col;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtDN_Ldx;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtDN_Row;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtWRSeriesCount;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtNUDJP;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.ComboBox cbxFlowSeries;
        private System.Windows.Forms.ComboBox cbxWRSeries;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtFlowSeriesCount;
        private System.Windows.Forms.TextBox txtGroupCount;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btnEditFlowSeries;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cbxControlType;
        private System.Windows.Forms.TextBox txtGroupName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDsDepth;
        private System.Windows.Forms.TextBox txtDN_Col;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtUsDepth;
        private System.Windows.Forms.TextBox txtUsBottom;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox txtHorizontalAngle;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtElevation;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox txtVerticalAngle;
        private System.Windows.Forms.TextBox txtCellCount;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnCellRemoveAll;
        private System.Windows.Forms.Button btnCellRemove;
        private System.Windows.Forms.Button btnCellAdd;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtDsBottom;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtCellNum;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.ComboBox cbxEntraimentStop;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox txtConstFlow;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox grpConst;
        private System.Windows.Forms.DataGridView dgvConst;
        private System.Windows.Forms.ErrorProvider errorProviderBcJetPlume;
        private System.Windows.Forms.TabControl tabControlBGC;
        private System.Windows.Forms.TabPage tabTimeVarying;
        private System.Windows.Forms.GroupBox grpVariable;
        private System.Windows.Forms.DataGridView dgvVariable;
        private System.Windows.Forms.TabPage tabConstant;
        private System.Windows.Forms.Button btnEditWRSeries;
        private System.Windows.Forms.HScrollBar hsbCell;
        private System.Windows.Forms.Button btnDistrQ;
        private System.Windows.Forms.Button btnAll;
        private System.Windows.Forms.ToolTip toolTipBC;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.TextBox txtIteration;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.DataGridViewTextBoxColumn ModelConstituent;
        private System.Windows.Forms.DataGridViewComboBoxColumn DataSeries;
        private System.Windows.Forms.DataGridViewButtonColumn ColumnShowDataSeries;
        private System.Windows.Forms.DataGridViewTextBoxColumn Constituent;
        private System.Windows.Forms.DataGridViewTextBoxColumn Conc;
        private System.Windows.Forms.TextBox txtElement;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtAdjustmentFactor;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox txtErrorCriteria;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.ComboBox cbxEntraimentOption;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox txtY;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox txtX;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lblGroupConcentrations;
        private System.Windows.Forms.ComboBox cbxDiagnostics;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox txtUP_K;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Button btnUpdateAllCells;
    }
}
