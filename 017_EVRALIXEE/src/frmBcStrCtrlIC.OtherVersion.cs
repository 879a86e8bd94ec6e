/*
 * A dialog that edits the initial state of a structure cell's control: opening height, width, sill
 * level and on/off state. BindData stores the model, group, cell and control type, then copies the
 * cell's Control.Init values into the text boxes and radio buttons. Pressing OK parses the text
 * back into Control.Init, passing each current value as the fallback, and closes with
 * DialogResult.OK. Cancel closes without writing anything. The parameterless constructor leaves
 * m_cell unset, so BindData must run before OK is pressed.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using EVRALIX.EFDC;
using EVRALIX.Common;
using System.Windows.Forms;

namespace EVRALIX.EE
{
	public class frmBcStrCtrlIC : EVRALIX.Common.frmBase
	{
		#region Member Variables

		protected EVRALIX.EFDC.BoundaryConditions.BoundaryGroup grp;
		/// <summary>
		/// Owner form taken by the full constructor; the parameterless constructor leaves it null.
		/// </summary>
		protected System.Windows.Forms.Form m_parent;

		protected EVRALIX.EFDC.Model m_model;
		protected EVRALIX.EFDC.BoundaryConditions.BoundaryGroup m_group;
		protected EVRALIX.EFDC.BoundaryConditions.BcStructCell m_cell;
		/// <summary>
		/// Stored by BindData alongside the model, group and cell.
		/// </summary>
		protected ControlType m_controlType;
		#endregion
		#region Properties

		#region Model Property
		public EVRALIX.EFDC.Model Model
		{
			get{return m_model;}
			set{m_model=value;}
		}
		#endregion

		#region Group Property
		public EVRALIX.EFDC.BoundaryConditions.BoundaryGroup Group
		{
			get{return m_group;}
			set{m_group=value;}
		}
		#endregion

		#region Cell Property
		public EVRALIX.EFDC.BoundaryConditions.BcStructCell BcCell
		{
			get{return m_cell;}
			set{m_cell=value;}
		}
		#endregion

		#endregion

		/// <summary>
		/// Gates the write-back in btnOK_Click; it starts true.
		/// </summary>
		protected bool isValidData=true;
		// ctors and dtors
		public frmBcStrCtrlIC()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Uses the running executable's own icon as the window icon.
			this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

		}
		public frmBcStrCtrlIC(System.Windows.Forms.Form parent,EVRALIX.EFDC.Model model, EVRALIX.EFDC.BoundaryConditions.BoundaryGroup group, EVRALIX.EFDC.BoundaryConditions.BcStructCell cell,ControlType controlType)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

			m_parent = parent;
			BindData(model,group,cell,controlType);

		}

		#region Class Methods

		public void BindData(EVRALIX.EFDC.Model model, EVRALIX.EFDC.BoundaryConditions.BoundaryGroup group, EVRALIX.EFDC.BoundaryConditions.BcStructCell cell,ControlType controlType)
		{
			m_model = model;
			m_group = group;
			m_cell = cell;
			m_controlType=controlType;

			// "F3" shows three decimals, so a stored 1.23456 appears as 1.235, and pressing OK
			// writes back the displayed value.
			txtInitialHeight.Text=m_cell.Control.Init.Height.ToString("F3");
			txtInitialWidth.Text=m_cell.Control.Init.Width.ToString("F3");
			txtInitialSillLevel.Text=m_cell.Control.Init.Sill.ToString("F3");
			// State 1 checks On and 0 checks Off; any other value leaves both unchecked, and OK
			// then saves 0.
			rdbOn.Checked=(m_cell.Control.Init.State==1);
			rdbOff.Checked=(m_cell.Control.Init.State==0);

		}
		#endregion

		#region Control Event Handlers
		#region Button Event Handlers

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			//process data
			if(isValidData)
			{
				// The current value is passed as the fallback for text that does not parse.
				m_cell.Control.Init.Height=Utilities.ParseFltSafe(txtInitialHeight.Text,m_cell.Control.Init.Height);
				m_cell.Control.Init.Width=Utilities.ParseFltSafe(txtInitialWidth.Text,m_cell.Control.Init.Width);
				m_cell.Control.Init.Sill=Utilities.ParseFltSafe(txtInitialSillLevel.Text,m_cell.Control.Init.Sill);
				// Only rdbOn is read, so any state other than On is saved as 0.
				m_cell.Control.Init.State=(rdbOn.Checked)?1:0;
			}
		}
		/// <summary>
		/// The button's DialogResult of Cancel closes the form; the cell is not changed.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{

		}

		#endregion

		
		#endregion
		private void txtInitialHeight_KeyDown(object sender, KeyEventArgs e)
		{
			// prevent return key from beeping
			if(e.KeyCode ==  Keys.Enter)
			{
				e.SuppressKeyPress = true;
			}
		}

		private void txtInitialWidth_KeyDown(object sender, KeyEventArgs e)
		{
			// prevent return key from beeping
			if(e.KeyCode ==  Keys.Enter)
			{
				e.SuppressKeyPress = true;
			}
		}

		private void txtInitialSillLevel_KeyDown(object sender, KeyEventArgs e)
		{
			// prevent return key from beeping
			if(e.KeyCode ==  Keys.Enter)
			{
				e.SuppressKeyPress = true;
			}
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-created components are released only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.rdbOff = new System.Windows.Forms.RadioButton();
			this.rdbOn = new System.Windows.Forms.RadioButton();
			this.txtInitialSillLevel = new System.Windows.Forms.TextBox();
			this.txtInitialHeight = new System.Windows.Forms.TextBox();
			this.txtInitialWidth = new System.Windows.Forms.TextBox();
			this.lblAccelerationParameter = new System.Windows.Forms.Label();
			this.lblMultiplier = new System.Windows.Forms.Label();
			this.lblHCTLUA = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.errorProviderBcStructure = new System.Windows.Forms.ErrorProvider(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderBcStructure)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add(this.rdbOff);
			this.groupBox8.Controls.Add(this.rdbOn);
			this.groupBox8.Controls.Add(this.txtInitialSillLevel);
			this.groupBox8.Controls.Add(this.txtInitialHeight);
			this.groupBox8.Controls.Add(this.txtInitialWidth);
			this.groupBox8.Controls.Add(this.lblAccelerationParameter);
			this.groupBox8.Controls.Add(this.lblMultiplier);
			this.groupBox8.Controls.Add(this.lblHCTLUA);
			this.groupBox8.Location = new System.Drawing.Point(14, 14);
			this.groupBox8.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox8.Size = new System.Drawing.Size(350, 156);
			this.groupBox8.TabIndex = 31;
			this.groupBox8.TabStop = false;
			this.groupBox8.Text = "Rating Table/Flow Lookup Table";
			// 
			// rdbOff
			// 
			this.rdbOff.Location = new System.Drawing.Point(182, 23);
			this.rdbOff.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.rdbOff.Name = "rdbOff";
			this.rdbOff.Size = new System.Drawing.Size(114, 20);
			this.rdbOff.TabIndex = 37;
			this.rdbOff.Text = "Closing (Off)";
			this.rdbOff.UseVisualStyleBackColor = true;
			// 
			// rdbOn
			// 
			this.rdbOn.Checked = true;
			this.rdbOn.Location = new System.Drawing.Point(30, 23);
			this.rdbOn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.rdbOn.Name = "rdbOn";
			this.rdbOn.Size = new System.Drawing.Size(105, 22);
			this.rdbOn.TabIndex = 36;
			this.rdbOn.TabStop = true;
			this.rdbOn.Text = "Opening (On)";
			this.rdbOn.UseVisualStyleBackColor = true;
			// 
			// txtInitialSillLevel
			// 
			this.txtInitialSillLevel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.txtInitialSillLevel.Location = new System.Drawing.Point(182, 112);
			this.txtInitialSillLevel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtInitialSillLevel.Name = "txtInitialSillLevel";
			this.txtInitialSillLevel.Size = new System.Drawing.Size(72, 23);
			this.txtInitialSillLevel.TabIndex = 43;
			this.txtInitialSillLevel.Text = "0";
			this.toolTip1.SetToolTip(this.txtInitialSillLevel, "Initial sill level change (for downward opening)");
			this.txtInitialSillLevel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInitialSillLevel_KeyDown);
			// 
			// txtInitialHeight
			// 
			this.txtInitialHeight.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.txtInitialHeight.Location = new System.Drawing.Point(182, 52);
			this.txtInitialHeight.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtInitialHeight.Name = "txtInitialHeight";
			this.txtInitialHeight.Size = new System.Drawing.Size(72, 23);
			this.txtInitialHeight.TabIndex = 39;
			this.txtInitialHeight.Text = "1";
			this.toolTip1.SetToolTip(this.txtInitialHeight, "Initial opening height (for upward opening)");
			this.txtInitialHeight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInitialHeight_KeyDown);
			// 
			// txtInitialWidth
			// 
			this.txtInitialWidth.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.txtInitialWidth.Location = new System.Drawing.Point(182, 82);
			this.txtInitialWidth.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtInitialWidth.Name = "txtInitialWidth";
			this.txtInitialWidth.Size = new System.Drawing.Size(72, 23);
			this.txtInitialWidth.TabIndex = 41;
			this.txtInitialWidth.Text = "0";
			this.toolTip1.SetToolTip(this.txtInitialWidth, "Initial opening width (for sideward opening)");
			this.txtInitialWidth.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInitialWidth_KeyDown);
			// 
			// lblAccelerationParameter
			// 
			this.lblAccelerationParameter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblAccelerationParameter.Location = new System.Drawing.Point(7, 112);
			this.lblAccelerationParameter.Name = "lblAccelerationParameter";
			this.lblAccelerationParameter.Size = new System.Drawing.Size(168, 23);
			this.lblAccelerationParameter.TabIndex = 42;
			this.lblAccelerationParameter.Text = "Initial Sill Level (m):";
			this.lblAccelerationParameter.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblMultiplier
			// 
			this.lblMultiplier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblMultiplier.Location = new System.Drawing.Point(7, 52);
			this.lblMultiplier.Name = "lblMultiplier";
			this.lblMultiplier.Size = new System.Drawing.Size(168, 23);
			this.lblMultiplier.TabIndex = 38;
			this.lblMultiplier.Text = "Initial Height (m):";
			this.lblMultiplier.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblHCTLUA
			// 
			this.lblHCTLUA.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblHCTLUA.Location = new System.Drawing.Point(7, 82);
			this.lblHCTLUA.Name = "lblHCTLUA";
			this.lblHCTLUA.Size = new System.Drawing.Size(168, 23);
			this.lblHCTLUA.TabIndex = 40;
			this.lblHCTLUA.Text = "Initial Width (m):";
			this.lblHCTLUA.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(277, 176);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(87, 26);
			this.btnCancel.TabIndex = 50;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(180, 176);
			this.btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(87, 26);
			this.btnOK.TabIndex = 49;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// errorProviderBcStructure
			// 
			this.errorProviderBcStructure.ContainerControl = this;
			// 
			// frmBcStrCtrlIC
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(378, 212);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox8);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBcStrCtrlIC";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Initial Condition Rules for Hydralic Structures";
			this.groupBox8.ResumeLayout(false);
			this.groupBox8.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderBcStructure)).EndInit();
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Container that owns the error provider and tooltip, so Dispose releases them together.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private GroupBox groupBox8;
		private TextBox txtInitialSillLevel;
		private TextBox txtInitialHeight;
		private Label lblAccelerationParameter;
		private TextBox txtInitialWidth;
		private Label lblMultiplier;
		private Label lblHCTLUA;
		private Button btnCancel;
		private Button btnOK;
		private RadioButton rdbOff;
		private RadioButton rdbOn;
		private ErrorProvider errorProviderBcStructure;
		private ToolTip toolTip1;
	}
}
