/*
 * Fills NaN values in an editable surface layer by interpolating from the cell centres and values
 * of either every grid cell or only the cells selected when the dialog opened. The constructor
 * turns that selection into per-cell flags and a count. The OK handler gathers the sample points,
 * interpolates each NaN cell and writes the result back to the layer. When the layer's parameter
 * is found in the model, it also updates that parameter's initial-condition tables.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Graphics;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Numerics;

namespace EVRALIX.EE
{
    public class frmFillBlanks : frmBase
    {
        #region Private Fields

        private readonly Form m_parent;
        private readonly EE_Surface m_layer;
        /// <summary>
        /// Flags indexed by grid position, which is cell ID minus one. The array stays null when
        /// the layer, its model or the selection is null.
        /// </summary>
        private readonly bool[] m_cells;
        /// <summary>
        /// Number of Cell objects found in the selection; when it is zero, the selected-cells
        /// option stays disabled.
        /// </summary>
        private readonly int m_count;
        private int m_k;
        private int m_result;

        #endregion


        #region Public Properties

        /// <summary>
        /// Number of sample points passed to the interpolation on the last OK click.
        /// </summary>
        public int DataPoints => m_k;

        /// <summary>
        /// Number of NaN cells filled on the last OK click.
        /// </summary>
        public int MissingPoints => m_result;

        #endregion


        #region Designer code

        private System.ComponentModel.IContainer components;

        private Button btnOK;
        private Button btnCancel;
        private GroupBox groupBox2;
        private RadioButton rdbAllGridCells;
        private RadioButton rdbSelectedCells;

        #endregion


        public frmFillBlanks(Form parent, EE_Selection cells, EE_Surface layer)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
         
            m_parent = parent;
            m_layer = layer;

            m_count = 0;

            if (m_layer != null && m_layer.Model != null && cells != null)
            {
                Model model = m_layer.Model;
           
                // One flag per grid cell, so a selected Cell with ID 3 sets m_cells[2].
                m_cells = new bool[model.Grid.LC];
                Array.Clear(m_cells, 0, model.Grid.LC);

                foreach (object o in cells.Objects)
                {
                    if (o is Cell co)
                    {
                        m_cells[co.ID - 1] = true;
                        m_count++;
                    }
                }
            }

            // Selected mode reads m_cells, which is only built alongside a nonzero count, so the
            // option is offered only when at least one cell was found.
            rdbSelectedCells.Enabled = (m_count > 0);

            // btnOK_Click uses m_layer without a null check, so OK stays disabled unless the layer
            // exists and is editable.
            btnOK.Enabled = (m_layer != null && m_layer.IsEditable);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            Model model = m_layer.Model;
            
            

            bool _selected = rdbSelectedCells.Checked;

            // For a grid of 5 cells with 2 selected, the sample arrays hold 2 points in selected
            // mode and 5 otherwise.
            int _cnt = (_selected ? m_count : model.Grid.LC);

            double[] x = new double[_cnt];
            double[] y = new double[_cnt];
            float[] z = new float[_cnt];
            
            float[] data = m_layer.Data;
            
            m_k = 0;

            for (int k = 0; k < model.Grid.LC; k++)
            {
                Cell cell = model.Grid.Cells[k];

                if ((_selected && m_cells[k]) || (!_selected))
                {
                    x[m_k] = cell.Xc;
                    y[m_k] = cell.Yc;
                    z[m_k] = data[k];
                    m_k++;
                }
            }

            m_result = 0;

            Parameter parameter = model.GetParameter(m_layer.Parameter.ID);

            for (int k = 0; k < model.Grid.LC; k++)
            {
                Cell cell = model.Grid.Cells[k];

                // The interpolation uses the samples copied above, so values filled earlier in
                // this loop do not feed later cells.
                if (float.IsNaN(data[k]))
                {
                    float result = Interpolation2D.Interpolate_XYZ(
                        cell.Xc,
                        cell.Yc,
                        x,
                        y,
                        z,
                        data[k],
                        3.0,
                        3);

                    m_layer[k] = result;

                    // Update IC tables if affected
                    if (parameter != null)
                    {
                        // Passes the value read back from the layer, together with the layer's
                        // class and layer options and the grid index.
                        parameter.UpdateCellIC(m_layer[k], m_layer.ClassOption, k, m_layer.LayerOption);
                    }

                    m_result++;
                }
            }
        }

        #region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            btnOK = new Button();
            btnCancel = new Button();
            groupBox2 = new GroupBox();
            rdbAllGridCells = new RadioButton();
            rdbSelectedCells = new RadioButton();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(64, 74);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 56;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(215, 74);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 57;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(rdbAllGridCells);
            groupBox2.Controls.Add(rdbSelectedCells);
            groupBox2.Location = new System.Drawing.Point(10, 11);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(291, 52);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "Fill Missing Values Based on Values From";
            // 
            // rdbAllGridCells
            // 
            rdbAllGridCells.AutoSize = true;
            rdbAllGridCells.Checked = true;
            rdbAllGridCells.Location = new System.Drawing.Point(172, 23);
            rdbAllGridCells.Name = "rdbAllGridCells";
            rdbAllGridCells.Size = new System.Drawing.Size(83, 17);
            rdbAllGridCells.TabIndex = 2;
            rdbAllGridCells.TabStop = true;
            rdbAllGridCells.Tag = "0";
            rdbAllGridCells.Text = "All Grid Cells";
            rdbAllGridCells.UseVisualStyleBackColor = true;
            // 
            // rdbSelectedCells
            // 
            rdbSelectedCells.AutoSize = true;
            rdbSelectedCells.Location = new System.Drawing.Point(18, 23);
            rdbSelectedCells.Name = "rdbSelectedCells";
            rdbSelectedCells.Size = new System.Drawing.Size(92, 17);
            rdbSelectedCells.TabIndex = 1;
            rdbSelectedCells.Tag = "0";
            rdbSelectedCells.Text = "Selected Cells";
            rdbSelectedCells.UseVisualStyleBackColor = true;
            // 
            // frmFillBlanks
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(313, 107);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Controls.Add(groupBox2);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmFillBlanks";
            Text = "Fill Missing Values";
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
