/*
 * Dialog that edits a vector layer's arrow style. It copies the layer's values into the controls
 * at construction and writes them back only when OK is clicked. Fractions stored on the layer are
 * shown as percentages, so each value is multiplied by 100 on the way in and by 0.01 on the way
 * out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using EVRALIX.Common;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Dialog for editing the arrow style of a vector layer.
	/// </summary>
	public class frmVectorStyle : System.Windows.Forms.Form
	{
		protected IVectorArrowStyle m_layer;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox grpVectorArrows;
		private System.Windows.Forms.NumericUpDown nudSize;
		private System.Windows.Forms.NumericUpDown nudBase;
		private System.Windows.Forms.TextBox txtHeadWidth;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtHeadLength;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.CheckBox chkFillHead;


		#region constructor
		/// <summary>
		/// SetValues must run after InitializeComponent, because it writes into the controls that
		/// call creates.
		/// </summary>
		public frmVectorStyle(IVectorArrowStyle layer)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_layer = layer;
			SetValues();
		}
		#endregion
		 
		#region mehtods
		public void SetValues()
		{
			if (m_layer != null)
			{
				// A Position of 0.5 shows as 50 and must fit nudBase's 0–100 range.
				nudBase.Value = (decimal)(100.0f*m_layer.Position);
				txtHeadLength.Text = String.Format("{0}", 100.0f*m_layer.HeadLength);
				txtHeadWidth.Text = String.Format("{0}", 100.0f*m_layer.HeadWidth);

				chkFillHead.Checked = m_layer.FilledHead;

				nudSize.Value = (decimal)m_layer.LineStyle.Width;
			}
		}

		public void GetValues()
		{
			if (m_layer != null)
			{
				m_layer.Position = 0.01f*(float)nudBase.Value;
				// The layer's current value, as a percentage, is passed as the parse fallback; an
				// entry of 25 stores 0.25.
				m_layer.HeadLength = 0.01f*Parse.ParseFltSafe(txtHeadLength.Text, 100.0f*m_layer.HeadLength, "");
				m_layer.HeadWidth = 0.01f*Parse.ParseFltSafe(txtHeadWidth.Text, 100.0f*m_layer.HeadWidth, "");
				m_layer.FilledHead = chkFillHead.Checked;

				m_layer.LineStyle.Width = (float)nudSize.Value;
			}
		}

		/// <summary>
		/// Only OK copies the controls back to the layer; Cancel closes through its DialogResult
		/// and leaves the layer unchanged.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			GetValues();
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.grpVectorArrows = new System.Windows.Forms.GroupBox();
			this.chkFillHead = new System.Windows.Forms.CheckBox();
			this.nudSize = new System.Windows.Forms.NumericUpDown();
			this.nudBase = new System.Windows.Forms.NumericUpDown();
			this.txtHeadWidth = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.txtHeadLength = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpVectorArrows.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBase)).BeginInit();
			this.SuspendLayout();
			//
			// grpVectorArrows
			//
			this.grpVectorArrows.Controls.Add(this.chkFillHead);
			this.grpVectorArrows.Controls.Add(this.nudSize);
			this.grpVectorArrows.Controls.Add(this.nudBase);
			this.grpVectorArrows.Controls.Add(this.txtHeadWidth);
			this.grpVectorArrows.Controls.Add(this.label8);
			this.grpVectorArrows.Controls.Add(this.label9);
			this.grpVectorArrows.Controls.Add(this.label1);
			this.grpVectorArrows.Controls.Add(this.txtHeadLength);
			this.grpVectorArrows.Controls.Add(this.label7);
			this.grpVectorArrows.Location = new System.Drawing.Point(14, 14);
			this.grpVectorArrows.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.grpVectorArrows.Name = "grpVectorArrows";
			this.grpVectorArrows.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.grpVectorArrows.Size = new System.Drawing.Size(244, 171);
			this.grpVectorArrows.TabIndex = 23;
			this.grpVectorArrows.TabStop = false;
			this.grpVectorArrows.Text = "Vector Arrows";
			//
			// chkFillHead
			//
			this.chkFillHead.Checked = true;
			this.chkFillHead.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkFillHead.Location = new System.Drawing.Point(7, 142);
			this.chkFillHead.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.chkFillHead.Name = "chkFillHead";
			this.chkFillHead.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.chkFillHead.Size = new System.Drawing.Size(163, 20);
			this.chkFillHead.TabIndex = 26;
			this.chkFillHead.Text = "Fill Arrow Head";
			this.chkFillHead.UseVisualStyleBackColor = true;
			//
			// nudSize
			//
			this.nudSize.DecimalPlaces = 1;
			this.nudSize.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
			this.nudSize.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.nudSize.Location = new System.Drawing.Point(156, 108);
			this.nudSize.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.nudSize.Name = "nudSize";
			this.nudSize.Size = new System.Drawing.Size(82, 23);
			this.nudSize.TabIndex = 17;
			this.nudSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.nudSize.Value = new decimal(new int[] { 1, 0, 0, 0 });
			//
			// nudBase
			//
			this.nudBase.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
			this.nudBase.Increment = new decimal(new int[] { 10, 0, 0, 0 });
			this.nudBase.Location = new System.Drawing.Point(157, 23);
			this.nudBase.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.nudBase.Name = "nudBase";
			this.nudBase.Size = new System.Drawing.Size(82, 23);
			this.nudBase.TabIndex = 17;
			this.nudBase.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.nudBase.Value = new decimal(new int[] { 50, 0, 0, 0 });
			//
			// txtHeadWidth
			//
			this.txtHeadWidth.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
			this.txtHeadWidth.Location = new System.Drawing.Point(156, 80);
			this.txtHeadWidth.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtHeadWidth.Name = "txtHeadWidth";
			this.txtHeadWidth.Size = new System.Drawing.Size(82, 23);
			this.txtHeadWidth.TabIndex = 16;
			this.txtHeadWidth.Text = "7.5";
			this.txtHeadWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			//
			// label8
			//
			this.label8.Location = new System.Drawing.Point(7, 50);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(145, 23);
			this.label8.TabIndex = 15;
			this.label8.Text = "Head Length (%):";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// label9
			//
			this.label9.Location = new System.Drawing.Point(7, 80);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(145, 23);
			this.label9.TabIndex = 15;
			this.label9.Text = "Head Width (%):";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(7, 110);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(145, 23);
			this.label1.TabIndex = 15;
			this.label1.Text = "Line Thickness:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// txtHeadLength
			//
			this.txtHeadLength.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
			this.txtHeadLength.Location = new System.Drawing.Point(156, 51);
			this.txtHeadLength.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtHeadLength.Name = "txtHeadLength";
			this.txtHeadLength.Size = new System.Drawing.Size(82, 23);
			this.txtHeadLength.TabIndex = 16;
			this.txtHeadLength.Text = "25";
			this.txtHeadLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			//
			// label7
			//
			this.label7.Location = new System.Drawing.Point(7, 20);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(145, 23);
			this.label7.TabIndex = 15;
			this.label7.Text = "Base Position (%):";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// btnOK
			//
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(264, 32);
			this.btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(87, 26);
			this.btnOK.TabIndex = 24;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(264, 122);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(87, 26);
			this.btnCancel.TabIndex = 25;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			//
			// frmVectorStyle
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(366, 196);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.grpVectorArrows);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmVectorStyle";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Vector Style";
			this.grpVectorArrows.ResumeLayout(false);
			this.grpVectorArrows.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBase)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
