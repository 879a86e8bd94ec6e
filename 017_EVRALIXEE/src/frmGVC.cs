/*
 * Edits the vertical grid settings of an EFDC model: a choice between standard sigma and GVC
 * layering, use of a layer file, the sigma-region layer count, a debug flag, and reference surface
 * and bottom elevations. The constructor loads these values from the model through SetControls.
 * The radio buttons re-run EnableControls. OK writes the values back through GetControls, while
 * Cancel leaves the model alone. Initialize Layering checks the reference elevations and has the
 * grid recompute per-cell layering, then reports the minimum and maximum layer counts. All
 * handlers share the model reference.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
	public class frmGVC:frmBase
	{
		/// <summary>
		/// Set only by SetControls with a non-null model; GetControls and the layering handlers
		/// dereference it directly, so it must be assigned before they run.
		/// </summary>
		EVRALIX.EFDC.Model m_model = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		private System.Windows.Forms.ToolTip toolTipGVC;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rdbGVC;
		private System.Windows.Forms.RadioButton rdbSVG;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button cmdInitializeLayering;
		private System.Windows.Forms.Button cmdDistributeFlow;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtSurface;
		private System.Windows.Forms.TextBox txtBottom;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.CheckBox cbxGVCLayers;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtSigmaRegionKC;
		private System.Windows.Forms.CheckBox cbxDebugSigma;
	
		public frmGVC(EVRALIX.EFDC.Model model)
		{
			InitializeComponent();
			this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
			SetControls(model);
		}

		public void SetControls(EVRALIX.EFDC.Model model)
		{
			if( model == null )
			{
				return;
			}
			m_model = model;
			EVRALIX.EFDC.HydrodynamicModule HM = this.m_model.HydroModule;
			this.rdbGVC.Checked = false;
			this.rdbSVG.Checked = false;
			// IGRIDV 0 selects standard sigma and any other value selects GVC; GetControls writes
			// back only 0 or 1.
			if( m_model.Grid.IGRIDV == 0 )
			{
				this.rdbSVG.Checked = true;
			}
			else
			{
				this.rdbGVC.Checked = true;
			}
			// The mapping is inverted: ISETGVC 0 shows as checked, and GetControls writes 0 when
			// checked and 1 when not.
			this.cbxGVCLayers.Checked = HM.ISETGVC == 0;
			this.txtSigmaRegionKC.Text = HM.KSIG.ToString();
			this.cbxDebugSigma.Checked = HM.ISGVCCK != 0;
			this.txtSurface.Text = HM.SELVREF.ToString();
			this.txtBottom.Text  = HM.BELVREF.ToString();
			// Runs last so that the enabled states follow the radio selection just made.
			EnableControls();
		}

		/// <summary>
		/// Each GVC-only input is enabled only while the GVC radio is checked; cmdDistributeFlow
		/// keeps its designer state.
		/// </summary>
		private void EnableControls()
		{
			this.cmdInitializeLayering.Enabled = this.rdbGVC.Checked;
			this.cbxGVCLayers.Enabled = this.rdbGVC.Checked;
			this.txtSigmaRegionKC.Enabled = this.rdbGVC.Checked;
			this.cbxDebugSigma.Enabled = this.rdbGVC.Checked;
			this.txtSurface.Enabled = this.rdbGVC.Checked;
			this.txtBottom.Enabled = this.rdbGVC.Checked;
			this.cmdInitializeLayering.Enabled = this.rdbGVC.Checked;
		}

		public void GetControls()
		{
			EVRALIX.EFDC.HydrodynamicModule HM = this.m_model.HydroModule;
			this.m_model.Grid.IGRIDV = this.rdbSVG.Checked? 0: 1;
			HM.ISETGVC = this.cbxGVCLayers.Checked? 0: 1;
			// On unparsable text, TryParse stores 0 in the model field rather than keeping the old
			// value; the same holds for the two elevations below.
			int.TryParse( this.txtSigmaRegionKC.Text, out HM.KSIG );
			HM.ISGVCCK = this.cbxDebugSigma.Checked? 1:0;
			double.TryParse( this.txtSurface.Text, out HM.SELVREF );
			double.TryParse(this.txtBottom.Text, out HM.BELVREF);
		}
		/// <summary>
		/// btnOK carries DialogResult.OK, so the form closes after this handler has copied the
		/// controls into the model.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			GetControls();
		}

		/// <summary>
		/// With ISETGVC 1, each cell gets a first active layer KL and a ZScale. Example with KC=10
		/// and KSIG=4: a type-2 cell gets KL=7 and ZScale=2.5. For a type-1 cell, take SELVREF=10,
		/// BELV=4 and DZ=10: KSLev=(6/10*10+0.5)=6, so KL=5 and ZScale≈1.667.
		/// </summary>
		private void SetGVCLayer( double SRef, double BRef, ref int KMin, ref int KMax)
		{
			double DZ;
			int KSLev;
			int NErrs = 0;
			EVRALIX.EFDC.HydrodynamicModule HM = this.m_model.HydroModule;
			EVRALIX.EFDC.Grid GridObject = this.m_model.Grid;
			if( HM.ISETGVC == 1 )
			{
			  DZ = SRef - BRef;
			  // Any spread below 0.01, negative ones included, aborts before any cell changes, and
			  // KMin and KMax keep the caller's values.
			  if( DZ < 0.01 )
			  {
				DialogService.Show("Bad Surface and/or Bottom Reference Elevations!", EE_Config.ApplicationName(),MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			  }
			  // Sentinels, so the first cell's KL replaces both.
			  KMin = 1000;
			  KMax=-1;
			  foreach( EVRALIX.EFDC.Cell CellObject in GridObject.Cells )
			  { 
				if( CellObject.iGVC == 2 )
				{ 
				  CellObject.KL = GridObject.KC - HM.KSIG + 1;
				  CellObject.ZScale = (float) GridObject.KC / (float) HM.KSIG;
				}
				else if( CellObject.iGVC == 1 )
				{ 
				  KSLev = (int) (System.Convert.ToDouble(HM.SELVREF - CellObject.BELV)
					  / DZ * GridObject.KC + 0.5);
				  CellObject.KL = GridObject.KC - KSLev + 1;
				  CellObject.ZScale = (float) (GridObject.KC) / (float) KSLev;
				}
				else
				{ 
				  // Cells of any other type keep their old KL and ZScale but still count in KMin
				  // and KMax.
				  NErrs++;
				} 
				KMin = System.Math.Min( KMin, CellObject.KL);
				KMax = System.Math.Max( KMax, CellObject.KL);
			  }
			} 
			else
			{
			  // Without ISETGVC 1, every cell becomes a plain sigma column starting at layer 1
			  // with unit scaling, and KMin and KMax are not set.
			  foreach( EVRALIX.EFDC.Cell CellObject in this.m_model.Grid.Cells)
			  {
				CellObject.iGVC = 2;  // non GVC sigma layer
				CellObject.KL = 1;
				CellObject.ZScale = 1.0f;
			  }
			}
			if( NErrs>0 )
			{
				DialogService.Show(String.Format( "Found {0} cells that do not have a valid vertical " +
					"cell mapping type (LCTV).", NErrs));
			}

		}
		private void cmdInitializeLayering_Click(object sender, System.EventArgs e)
		{
			int KMin = 0;
			int KMax = 0;
			// Any answer other than Yes leaves the model untouched.
			if (DialogService.Show("Do you want to Initialize/Reset the GVC layering now?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo)== DialogResult.Yes)
			{
				double SRef;
				if( !System.Double.TryParse( this.txtSurface.Text, out SRef ) )
				{
                    DialogService.Show("Bad Reference Surface Elevation.", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
				}
				double BRef;
				if( !System.Double.TryParse( this.txtBottom.Text, out BRef ) )
				{
                    DialogService.Show("Bad Reference Bottom Elevation.", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
				}
				// The check is strict, so equal elevations are rejected too.
				if( BRef >= SRef )
				{
                    DialogService.Show("Bad reference Surface/Bottom elevations.  Surface elevation must be greater than Bottom elevation.", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
				}
				int KSig;
				if( !int.TryParse( this.txtSigmaRegionKC.Text, out KSig ) )
				{
					// An unparsable count falls back to the model's stored KSIG.
					KSig = this.m_model.HydroModule.KSIG;
				}
				// Written to the model here, before the grid call, so this value persists even if
				// the dialog is later cancelled.
				this.m_model.HydroModule.ISETGVC = this.cbxGVCLayers.Checked? 0: 1;
				// The grid fills KMin and KMax through the ref arguments, and the message below
				// reports them.
				this.m_model.Grid.SetGVCLayer( SRef, BRef, KSig, this.m_model.HydroModule.ISETGVC, ref KMin, ref KMax );
				DialogService.Show(String.Format( "Reset the GVC Layering.  Min Layers: {0}, Max Layers: {1}", KMin, KMax), EE_Config.ApplicationName(), MessageBoxButtons.OK);
			}
		}

		private void cmdDistributeFlow_Click(object sender, System.EventArgs e)
		{
			DialogService.Show("Do you want to evenly redistribute all the BC flows to the active layers for all the Flow type boundary groups?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
		}

		private void rdbSVG_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableControls();
		}

		private void rdbGVC_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableControls();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTipGVC = new System.Windows.Forms.ToolTip(this.components);
			this.rdbGVC = new System.Windows.Forms.RadioButton();
			this.rdbSVG = new System.Windows.Forms.RadioButton();
			this.cmdInitializeLayering = new System.Windows.Forms.Button();
			this.cmdDistributeFlow = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.txtBottom = new System.Windows.Forms.TextBox();
			this.txtSurface = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cbxDebugSigma = new System.Windows.Forms.CheckBox();
			this.cbxGVCLayers = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtSigmaRegionKC = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.groupBox3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// rdbGVC
			// 
			this.rdbGVC.AutoSize = true;
			this.rdbGVC.Location = new System.Drawing.Point(21, 52);
			this.rdbGVC.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.rdbGVC.Name = "rdbGVC";
			this.rdbGVC.Size = new System.Drawing.Size(231, 21);
			this.rdbGVC.TabIndex = 1;
			this.rdbGVC.TabStop = true;
			this.rdbGVC.Text = "Generalized Vertical Grid (GVC)";
			this.toolTipGVC.SetToolTip(this.rdbGVC, "General Vertical Coordinate (GVC) System with Sigma and Rescaled Height Regions");
			this.rdbGVC.UseVisualStyleBackColor = true;
			this.rdbGVC.CheckedChanged += new System.EventHandler(this.rdbGVC_CheckedChanged);
			// 
			// rdbSVG
			// 
			this.rdbSVG.AutoSize = true;
			this.rdbSVG.Location = new System.Drawing.Point(21, 23);
			this.rdbSVG.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.rdbSVG.Name = "rdbSVG";
			this.rdbSVG.Size = new System.Drawing.Size(212, 21);
			this.rdbSVG.TabIndex = 2;
			this.rdbSVG.TabStop = true;
			this.rdbSVG.Text = "Standard Sigma Vertical Grid";
			this.toolTipGVC.SetToolTip(this.rdbSVG, "Standard Sigma Vertical Grid Or Single Layer Depth Average");
			this.rdbSVG.UseVisualStyleBackColor = true;
			this.rdbSVG.CheckedChanged += new System.EventHandler(this.rdbSVG_CheckedChanged);
			// 
			// cmdInitializeLayering
			// 
			this.cmdInitializeLayering.Location = new System.Drawing.Point(40, 28);
			this.cmdInitializeLayering.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.cmdInitializeLayering.Name = "cmdInitializeLayering";
			this.cmdInitializeLayering.Size = new System.Drawing.Size(160, 28);
			this.cmdInitializeLayering.TabIndex = 0;
			this.cmdInitializeLayering.Text = "Initialize Layering";
			this.toolTipGVC.SetToolTip(this.cmdInitializeLayering, "Click to initialize the GVC layering using the Surface and Bottom Reference Elevations Below.");
			this.cmdInitializeLayering.UseVisualStyleBackColor = true;
			this.cmdInitializeLayering.Click += new System.EventHandler(this.cmdInitializeLayering_Click);
			// 
			// cmdDistributeFlow
			// 
			this.cmdDistributeFlow.Enabled = false;
			this.cmdDistributeFlow.Location = new System.Drawing.Point(40, 65);
			this.cmdDistributeFlow.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.cmdDistributeFlow.Name = "cmdDistributeFlow";
			this.cmdDistributeFlow.Size = new System.Drawing.Size(160, 28);
			this.cmdDistributeFlow.TabIndex = 1;
			this.cmdDistributeFlow.Text = "Distribute BC Flows";
			this.toolTipGVC.SetToolTip(this.cmdDistributeFlow, "Using the GVC active layers, redistribute the total flow into the active layers for all BC's.");
			this.cmdDistributeFlow.UseVisualStyleBackColor = true;
			this.cmdDistributeFlow.Click += new System.EventHandler(this.cmdDistributeFlow_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.txtBottom);
			this.groupBox3.Controls.Add(this.txtSurface);
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Location = new System.Drawing.Point(460, 150);
			this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox3.Size = new System.Drawing.Size(249, 108);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Reference Elevations";
			this.toolTipGVC.SetToolTip(this.groupBox3, "Reference Elevations for Automatic Layer Generation");
			// 
			// txtBottom
			// 
			this.txtBottom.Location = new System.Drawing.Point(137, 65);
			this.txtBottom.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.txtBottom.Name = "txtBottom";
			this.txtBottom.Size = new System.Drawing.Size(103, 22);
			this.txtBottom.TabIndex = 1;
			this.toolTipGVC.SetToolTip(this.txtBottom, "Reference GVC Bottom Elevation");
			// 
			// txtSurface
			// 
			this.txtSurface.Location = new System.Drawing.Point(137, 30);
			this.txtSurface.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.txtSurface.Name = "txtSurface";
			this.txtSurface.Size = new System.Drawing.Size(103, 22);
			this.txtSurface.TabIndex = 1;
			this.toolTipGVC.SetToolTip(this.txtSurface, "Reference GVC Surface Elevation");
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(9, 65);
			this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(121, 25);
			this.label2.TabIndex = 0;
			this.label2.Text = "Bottom (m):";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(15, 30);
			this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(116, 25);
			this.label1.TabIndex = 0;
			this.label1.Text = "Surface (m):";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbxDebugSigma
			// 
			this.cbxDebugSigma.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbxDebugSigma.Location = new System.Drawing.Point(228, 220);
			this.cbxDebugSigma.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.cbxDebugSigma.Name = "cbxDebugSigma";
			this.cbxDebugSigma.Size = new System.Drawing.Size(224, 25);
			this.cbxDebugSigma.TabIndex = 4;
			this.cbxDebugSigma.Text = "Debug Sigma";
			this.cbxDebugSigma.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTipGVC.SetToolTip(this.cbxDebugSigma, "Check to use Multi-Layer Bottom Friction For Single Layer Sigma");
			this.cbxDebugSigma.UseVisualStyleBackColor = true;
			// 
			// cbxGVCLayers
			// 
			this.cbxGVCLayers.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbxGVCLayers.Location = new System.Drawing.Point(119, 156);
			this.cbxGVCLayers.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.cbxGVCLayers.Name = "cbxGVCLayers";
			this.cbxGVCLayers.Size = new System.Drawing.Size(333, 25);
			this.cbxGVCLayers.TabIndex = 4;
			this.cbxGVCLayers.Text = "Use GVCLayer File";
			this.cbxGVCLayers.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTipGVC.SetToolTip(this.cbxGVCLayers, "If TRUE then the file GVCLayer.INP will be used to set the GVC Layering.");
			this.cbxGVCLayers.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.txtSigmaRegionKC);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.cbxDebugSigma);
			this.groupBox1.Controls.Add(this.cbxGVCLayers);
			this.groupBox1.Controls.Add(this.groupBox3);
			this.groupBox1.Controls.Add(this.groupBox2);
			this.groupBox1.Controls.Add(this.rdbGVC);
			this.groupBox1.Controls.Add(this.rdbSVG);
			this.groupBox1.Location = new System.Drawing.Point(16, 15);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox1.Size = new System.Drawing.Size(717, 278);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "GVC Option";
			// 
			// txtSigmaRegionKC
			// 
			this.txtSigmaRegionKC.Location = new System.Drawing.Point(415, 188);
			this.txtSigmaRegionKC.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.txtSigmaRegionKC.Name = "txtSigmaRegionKC";
			this.txtSigmaRegionKC.Size = new System.Drawing.Size(36, 22);
			this.txtSigmaRegionKC.TabIndex = 6;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(67, 188);
			this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(345, 25);
			this.label4.TabIndex = 5;
			this.label4.Text = "# Vertical Layers in Sigma Region:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cmdDistributeFlow);
			this.groupBox2.Controls.Add(this.cmdInitializeLayering);
			this.groupBox2.Location = new System.Drawing.Point(460, 23);
			this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox2.Size = new System.Drawing.Size(249, 108);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Utility Functions";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(635, 309);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 28);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(516, 309);
			this.btnOK.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(100, 28);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmGVC
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(749, 346);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox1);
			this.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.MaximizeBox = false;
			this.Name = "frmGVC";
			this.Text = "GVC Setting";
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
