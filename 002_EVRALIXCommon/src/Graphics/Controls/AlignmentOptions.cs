/*
 * Shows a three-by-three grid of radio buttons in a group box for picking an alignment, with each
 * button tagged with an index from 0 to 8 in row order. Setting Value stores the index, derives
 * the horizontal and vertical alignment from it, then checks the matching button with the change
 * handler muted. Clicking a button runs the reverse path and raises AlignmentChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace EVRALIX.Common.Graphics.Controls
{
	public class AlignmentOptions : System.Windows.Forms.UserControl
	{
		HorizontalAlignment m_horz;
		VerticalAlignment m_vert;
		/// <summary>
		/// Grid index read left to right, then top to bottom; SetChecks compares each button's Tag
		/// against it.
		/// </summary>
		int m_index;
		/// <summary>
		/// True only while SetChecks runs, so the shared handler ignores the check changes that
		/// SetChecks causes.
		/// </summary>
		bool m_flag;

		public event EventHandler AlignmentChanged;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RadioButton rdbTL;
		private System.Windows.Forms.RadioButton rdbTC;
		private System.Windows.Forms.RadioButton rdbTR;
		private System.Windows.Forms.RadioButton rdbML;
		private System.Windows.Forms.RadioButton rdbMC;
		private System.Windows.Forms.RadioButton rdbMR;
		private System.Windows.Forms.RadioButton rdbBL;
		private System.Windows.Forms.RadioButton rdbBC;
		private System.Windows.Forms.RadioButton rdbBR;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		private GroupBox groupBox1;

		public AlignmentOptions()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Get/Set the name of the parameter
		/// </summary>
		public string Caption
		{
			get { return groupBox1.Text; }
			set { groupBox1.Text = value; }
		}

		/// <summary>
		/// Gets/Sets the value for this parameter
		/// </summary>
		public int Value
		{
			get { return m_index; }
			// SetIndex must run first, because SetChecks reads m_index.
			set { SetIndex(value); SetChecks(); }
		}

		/// <summary>
		/// Align Horizontal
		/// </summary>
		public HorizontalAlignment Horizontal
		{
			get { return m_horz; }
			// Setting Horizontal or Vertical directly leaves m_index and the checked button
			// unchanged.
			set { m_horz = value; }
		}

		/// <summary>
		/// Align Vertical
		/// </summary>
		public VerticalAlignment Vertical
		{
			get { return m_vert; }
			set { m_vert = value; }
		}

		/// <summary>
		/// Set the index
		/// </summary>
		public void SetIndex(int idx)
		{
			m_index = idx;
			// Column is index mod 3 and row is index div 3, so 5 gives horizontal Right and vertical
			// 1. No range check: 9 gives vertical 3, and then no button matches.
			int col = m_index % 3;
			// HorizontalAlignment numbers Left, Right and Center as 0, 1 and 2, so columns 1 and 2
			// are mapped explicitly, while column 0 casts to Left.
			m_horz = col == 1 ? HorizontalAlignment.Center : col == 2 ? HorizontalAlignment.Right : (HorizontalAlignment)col;
			m_vert = (VerticalAlignment)(m_index / 3);
		}

		/// <summary>
		/// Set the radiobutton checks
		/// </summary>
		public void SetChecks()
		{
			m_flag = true;
			foreach (Control c in groupBox1.Controls)
			{
				if (c is RadioButton)
				{
					RadioButton b = (RadioButton)c;
					int indx = Utilities.ParseInt(b.Tag.ToString(), 0, "");
					b.Checked = m_index == indx;
				}
			}
			m_flag = false;
		}

		
		/// <summary>
		/// Shared by all nine buttons. It does not test Checked, so it also runs for the button
		/// being cleared.
		/// </summary>
		private void rdbTL_CheckedChanged(object sender, EventArgs e)
		{
			if (m_flag)
				return;

			RadioButton c = (RadioButton)sender;
			int indx = Utilities.ParseInt(c.Tag.ToString(), 0, "");
			SetIndex(indx);

			if (AlignmentChanged != null)
				AlignmentChanged(sender, e);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.rdbTL = new System.Windows.Forms.RadioButton();
			this.rdbTC = new System.Windows.Forms.RadioButton();
			this.rdbTR = new System.Windows.Forms.RadioButton();
			this.rdbML = new System.Windows.Forms.RadioButton();
			this.rdbMC = new System.Windows.Forms.RadioButton();
			this.rdbMR = new System.Windows.Forms.RadioButton();
			this.rdbBL = new System.Windows.Forms.RadioButton();
			this.rdbBC = new System.Windows.Forms.RadioButton();
			this.rdbBR = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// rdbTL
			// 
			this.rdbTL.AutoSize = true;
			this.rdbTL.Location = new System.Drawing.Point(36, 40);
			this.rdbTL.Margin = new System.Windows.Forms.Padding(2);
			this.rdbTL.Name = "rdbTL";
			this.rdbTL.Size = new System.Drawing.Size(14, 13);
			this.rdbTL.TabIndex = 0;
			this.rdbTL.TabStop = true;
			this.rdbTL.Tag = "0";
			this.rdbTL.UseVisualStyleBackColor = true;
			this.rdbTL.CheckedChanged += new System.EventHandler(this.rdbTL_CheckedChanged);
			// 
			// rdbTC
			// 
			this.rdbTC.AutoSize = true;
			this.rdbTC.Location = new System.Drawing.Point(62, 40);
			this.rdbTC.Margin = new System.Windows.Forms.Padding(2);
			this.rdbTC.Name = "rdbTC";
			this.rdbTC.Size = new System.Drawing.Size(14, 13);
			this.rdbTC.TabIndex = 0;
			this.rdbTC.TabStop = true;
			this.rdbTC.Tag = "1";
			this.rdbTC.UseVisualStyleBackColor = true;
			this.rdbTC.CheckedChanged += new System.EventHandler(this.rdbTL_CheckedChanged);
			// 
			// rdbTR
			// 
			this.rdbTR.AutoSize = true;
			this.rdbTR.Location = new System.Drawing.Point(86, 40);
			this.rdbTR.Margin = new System.Windows.Forms.Padding(2);
			this.rdbTR.Name = "rdbTR";
			this.rdbTR.Size = new System.Drawing.Size(14, 13);
			this.rdbTR.TabIndex = 0;
			this.rdbTR.TabStop = true;
			this.rdbTR.Tag = "2";
			this.rdbTR.UseVisualStyleBackColor = true;
			this.rdbTR.CheckedChanged += new System.EventHandler(this.rdbTL_CheckedChanged);
			// 
			// rdbML
			// 
			this.rdbML.AutoSize = true;
			this.rdbML.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.rdbML.Location = new System.Drawing.Point(9, 56);
			this.rdbML.Margin = new System.Windows.Forms.Padding(2);
			this.rdbML.Name = "rdbML";
			this.rdbML.Size = new System.Drawing.Size(40, 17);
			this.rdbML.TabIndex = 0;
			this.rdbML.TabStop = true;
			this.rdbML.Tag = "3";
			this.rdbML.Text = "ML";
			this.rdbML.UseVisualStyleBackColor = true;
			this.rdbML.CheckedChanged += new System.EventHandler(this.rdbTL_CheckedChanged);
			// 
			// rdbMC
			// 
			this.rdbMC.AutoSize = true;
			this.rdbMC.Location = new System.Drawing.Point(62, 58);
			this.rdbMC.Margin = new System.Windows.Forms.Padding(2);
			this.rdbMC.Name = "rdbMC";
			this.rdbMC.Size = new System.Drawing.Size(14, 13);
			this.rdbMC.TabIndex = 0;
			this.rdbMC.TabStop = true;
			this.rdbMC.Tag = "4";
			this.rdbMC.UseVisualStyleBackColor = true;
			this.rdbMC.CheckedChanged += new System.EventHandler(this.rdbTL_CheckedChanged);
			// 
			// rdbMR
			// 
			this.rdbMR.AutoSize = true;
			this.rdbMR.Location = new System.Drawing.Point(86, 56);
			this.rdbMR.Margin = new System.Windows.Forms.Padding(2);
			this.rdbMR.Name = "rdbMR";
			this.rdbMR.Size = new System.Drawing.Size(42, 17);
			this.rdbMR.TabIndex = 0;
			this.rdbMR.TabStop = true;
			this.rdbMR.Tag = "5";
			this.rdbMR.Text = "MR";
			this.rdbMR.UseVisualStyleBackColor = true;
			this.rdbMR.CheckedChanged += new System.EventHandler(this.rdbTL_CheckedChanged);
			// 
			// rdbBL
			// 
			this.rdbBL.AutoSize = true;
			this.rdbBL.Location = new System.Drawing.Point(36, 76);
			this.rdbBL.Margin = new System.Windows.Forms.Padding(2);
			this.rdbBL.Name = "rdbBL";
			this.rdbBL.Size = new System.Drawing.Size(14, 13);
			this.rdbBL.TabIndex = 0;
			this.rdbBL.TabStop = true;
			this.rdbBL.Tag = "6";
			this.rdbBL.UseVisualStyleBackColor = true;
			this.rdbBL.CheckedChanged += new System.EventHandler(this.rdbTL_CheckedChanged);
			// 
			// rdbBC
			// 
			this.rdbBC.AutoSize = true;
			this.rdbBC.Location = new System.Drawing.Point(62, 76);
			this.rdbBC.Margin = new System.Windows.Forms.Padding(2);
			this.rdbBC.Name = "rdbBC";
			this.rdbBC.Size = new System.Drawing.Size(14, 13);
			this.rdbBC.TabIndex = 0;
			this.rdbBC.TabStop = true;
			this.rdbBC.Tag = "7";
			this.rdbBC.UseVisualStyleBackColor = true;
			this.rdbBC.CheckedChanged += new System.EventHandler(this.rdbTL_CheckedChanged);
			// 
			// rdbBR
			// 
			this.rdbBR.AutoSize = true;
			this.rdbBR.Location = new System.Drawing.Point(86, 76);
			this.rdbBR.Margin = new System.Windows.Forms.Padding(2);
			this.rdbBR.Name = "rdbBR";
			this.rdbBR.Size = new System.Drawing.Size(14, 13);
			this.rdbBR.TabIndex = 0;
			this.rdbBR.TabStop = true;
			this.rdbBR.Tag = "8";
			this.rdbBR.UseVisualStyleBackColor = true;
			this.rdbBR.CheckedChanged += new System.EventHandler(this.rdbTL_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(17, 24);
			this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(20, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "TL";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(60, 24);
			this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(21, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "TC";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(96, 24);
			this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(22, 13);
			this.label3.TabIndex = 1;
			this.label3.Text = "TR";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(60, 91);
			this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(21, 13);
			this.label4.TabIndex = 1;
			this.label4.Text = "BC";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(17, 91);
			this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(20, 13);
			this.label5.TabIndex = 1;
			this.label5.Text = "BL";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(96, 91);
			this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(22, 13);
			this.label6.TabIndex = 1;
			this.label6.Text = "BR";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rdbML);
			this.groupBox1.Controls.Add(this.rdbMC);
			this.groupBox1.Controls.Add(this.rdbTL);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.rdbBL);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.rdbBC);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.rdbBR);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.rdbMR);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.rdbTC);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.rdbTR);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
			this.groupBox1.Size = new System.Drawing.Size(135, 126);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Alignment";
			// 
			// AlignmentOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "AlignmentOptions";
			this.Size = new System.Drawing.Size(135, 126);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
