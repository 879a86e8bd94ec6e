/*
 * Builds a time-aggregated map layer from an existing surface or 2D vector layer through a small
 * dialog. The constructor copies the base layer's parameter settings, fills the layer and option
 * lists, and seeds Begin and End from the model's output times. Changing the layer, the option or
 * either time refreshes the suggested name. On OK the typed window is parsed and snapped to output
 * steps, a target layer is created or reused and given the base's settings, and
 * TimeAggregateLayer.Fill computes it while the progress bar advances; a new layer is added to the
 * manager only when Fill succeeds.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.ViewLayers;
using static EVRALIX.Common.SystemHelpers.EnumHelper;

namespace EVRALIX.EFDC
{
	public class frmTimeAggregate : System.Windows.Forms.Form
	{
		protected LayerManager m_manager;
		protected EFDC_Layer m_base;
		/// <summary>
		/// Target layer: when null, OK creates and adds a new layer; otherwise that layer is
		/// refilled in place. After a successful OK it holds the result, so a second OK updates it
		/// instead of adding another.
		/// </summary>
		protected EFDC_Layer m_layer;
		protected double m_timeBegin = 0.0, m_timeEnd = 0.0;
		protected TimeAggregationOption m_timeOpt = TimeAggregationOption.Average;
		protected Model m_model;
		protected Parameter.Parameter m_par;
		protected int m_clsIdx, m_lyrIdx;
		protected object m_level;
		protected Common.TimeSeries.TimeArray TimeArray;
		private readonly TimeWindowText m_window;
		private IContainer components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		
		#region Windows Form Designer generated code

        public frmTimeAggregate(LayerManager manager, EFDC_Layer primary, Common.TimeSeries.TimeArray timearray, EFDC_Layer layer = null)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_manager = manager;
			TimeArray = timearray;
			m_layer = layer;
			m_model = primary.Model;
			// Converts between box text and numeric times using the run's base date, so m_model
			// must already be set here.
			m_window = new TimeWindowText(timearray, m_model.JsonInputData.RunControl.Timing.BaseDate);

			// Runs before BindLayers so the primary layer can be preselected and its time index
			// used for Begin.
			SelectBase(primary);

			BindLayers();

			cbxOption.DataSource = Utilities.GetDescriptionOfType(typeof(TimeAggregationOption));
            // The enum's numeric value is used as the list index; any exception leaves the combo's
            // current selection.
            try { cbxOption.SelectedIndex = (int)m_timeOpt; } catch { }
		}

        ComboBox cbxParameter;
        Label label1;
		Label label2;
		ComboBox cbxOption;
		TextBox txtBegin;
		Label label3;
		Label label4;
		TextBox txtEnd;
		GroupBox grpOptions;
		Label label5;
		TextBox txtName;
		Button btnOK;
		Button btnCancel;
		ProgressBar pgbTimeAggregation;

        /// <summary>
        /// Snapshots parameter, class, layer option and level from the base; a null layer keeps the
        /// previous snapshot.
        /// </summary>
        private void SelectBase(EFDC_Layer layer)
		{
			m_base = layer;
			if (layer == null)
				return;

			m_par = layer.Parameter;
			m_clsIdx = layer.ClassOption;
			m_lyrIdx = layer.LayerOption;
			m_level = layer.Level;
		}

		public void BindLayers()
		{
			if (m_manager == null) 
				return;

			int idx = 0, i = 0;
			foreach (var layer in m_manager.Layers)
			{
				// Only surfaces and 2D vector layers are offered as bases.
				if (layer is EE_Surface || layer is EE_Vector2D)
				{
					cbxParameter.Items.Add(layer);
					if (m_base == layer)
						idx = i;
					i++;
				}
			}

			// With no primary layer, the first listed layer becomes the base.
			if (m_base == null && cbxParameter.Items.Count > 0)
				SelectBase((EFDC_Layer)cbxParameter.Items[0]);

			if (m_base != null && m_model != null)
			{
				int j = m_base.TimeIdx;
				double[] times = m_model.Results.Times;
				if (times != null && times.Length != 0)
				{
					// Begin starts at the base's current step, falling back to the first step when
					// out of range (TimeIdx 7 with 5 times gives 0); End is always the last output
					// time.
					if (!MathHelpers.IsBetween(j, 0, times.Length - 1))
						j = 0;
					txtBegin.Text = m_window.Format(times[j]);
					txtEnd.Text = m_window.Format(times[times.Length - 1]);
				}
				cbxParameter.SelectedItem = m_base;
			}

			GetLayerName();
		}

		public void GetLayerName()
		{
			if (m_base != null)
				txtName.Text = TimeAggregation.LayerName(m_timeOpt, m_base.Name) + GetTotalDays();
		}

		/// <summary>
		/// Returns a day-count suffix, e.g. Julian begin 10 and end 12.5 give " in 2.500 days";
		/// empty when either box fails to parse or begin is not earlier.
		/// </summary>
		private string GetTotalDays()
		{
			if (TimeArray.IsJulian)
			{
				if (double.TryParse(txtBegin.Text, out double t0) &&
				    double.TryParse(txtEnd.Text, out double t1) && t0 < t1)
					return string.Format(" in {0} days", (t1 - t0).ToString("F3"));
			}
			else
			{
				if (DateTime.TryParse(txtBegin.Text, out DateTime t0) &&
				    DateTime.TryParse(txtEnd.Text, out DateTime t1) && t0 < t1)
					return string.Format(" in {0} days", t1.Subtract(t0).TotalDays.ToString("F3"));
			}
			return "";
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (!m_window.TryParse(txtBegin.Text, out double beginVal) ||
			    !m_window.TryParse(txtEnd.Text, out double endVal))
			{
				DialogService.Show(this, "Begin and End must be a time in days or a date.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// End must be strictly after Begin and the window must snap onto the model's output
			// times; the snapped values, not the typed ones, go to the layer.
			if (endVal <= beginVal || !m_window.TrySnap(m_model.Results.Times, beginVal, endVal, out double snapBegin, out double snapEnd))
			{
				DialogService.Show(this, "No output step falls between Begin and End.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			var layer = (EFDC_Layer)cbxParameter.SelectedItem;
			if (layer != m_base)
				SelectBase(layer);

			int idx = cbxOption.SelectedIndex;
			// Index 0 of the option list is not accepted for aggregation.
			if (m_base == null || idx <= 0)
				return;

			m_timeOpt = (TimeAggregationOption)idx;

			int vector = m_base is EE_Vector2D ? 2 : 1;

			Cursor = Cursors.WaitCursor;
			try
			{
				var stopwatch = Stopwatch.StartNew();

				bool addNew = m_layer == null;
				EFDC_Layer layer2 = m_layer;
				if (addNew)
				{
					// A new layer's number is one past the current layer count.
					int n = m_manager.Layers.Count + 1;
					if (vector == 2)
					{
						layer2 = new EE_Vector2D(n)
						{
							Type = LayerType.ee_vector_2d
						};
					}
					else
					{
						layer2 = new EE_Surface(n)
						{
							Type = LayerType.ee_surface
						};
					}

					layer2.InitContexMenu();

					layer2.SetCoordSys(m_base.CoordSys, false);
					layer2.UpdateSetting(m_base);

					// The name is taken only when creating; a reused layer keeps its name.
					layer2.Name = txtName.Text;
					layer2.IsUserChanged = true;
					layer2.IsSelectable = true;
				}

				// Applied to new and reused layers alike, so a reused layer picks up the current
				// base and window.
				layer2.Bounds = m_base.Bounds;
				layer2.Model = m_model;
				layer2.Parameter = m_par;
				layer2.ClassOption = m_clsIdx;
				layer2.LayerOption = m_lyrIdx;
				layer2.Level = m_level;

				layer2.FixedTime = true;
				layer2.Units = m_base.Units;
				layer2.Viewer = m_base.Viewer;

				layer2.Aggregation = m_timeOpt;
				layer2.AggregationBegin = snapBegin;
				layer2.AggregationEnd = snapEnd;

				// One progress step per output time, at least 1; the callback clamps so the bar
				// never exceeds its maximum.
				pgbTimeAggregation.Maximum = Math.Max(1, m_model.Results.Times?.Length ?? 1);
				// On failure nothing is stored or added; finally still restores the cursor.
				if (!TimeAggregateLayer.Fill(layer2, (i, n) =>
				{
					pgbTimeAggregation.Value = Math.Min(i, pgbTimeAggregation.Maximum);
				}))
					return;

				m_layer = layer2;
				if (addNew)
				{
					m_manager.AddLayer(m_layer, true, true);
				}

				stopwatch.Stop();

				DialogService.Show(string.Format("Time aggregation in a time (HH:MM:SS) of {0:hh\\:mm\\:ss\\.fff}!", stopwatch.Elapsed));
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

        private void cbxParameter_SelectedIndexChanged(object sender, EventArgs e)
		{
            SelectBase((EFDC_Layer)cbxParameter.SelectedItem);
            GetLayerName();
        }

        private void cbxOption_SelectedIndexChanged(object sender, EventArgs e)
		{
			int idx = cbxOption.SelectedIndex;
			if (idx >= 0)
			{
				m_timeOpt = (TimeAggregationOption)idx;
				GetLayerName();
			}
			// OK is usable only for options above index 0, matching the check in btnOK_Click.
			btnOK.Enabled = idx > 0;
        }

		private void frmTimeAggregate_Load(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Enter, like leaving the box, recomputes the name so the day count follows the edit.
		/// </summary>
		private void txtBegin_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter ||e.KeyCode == Keys.Return)
				GetLayerName();
        }

		private void txtEnd_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter ||e.KeyCode == Keys.Return)
				GetLayerName();
        }

		private void txtEnd_Leave(object sender, EventArgs e)
		{
			GetLayerName();
		}

		private void txtBegin_Leave(object sender, EventArgs e)
		{
			GetLayerName();
		}

		/// <summary>
		/// OK starts disabled until cbxOption_SelectedIndexChanged enables it.
		/// </summary>
		private void InitializeComponent()
		{
            cbxParameter = new System.Windows.Forms.ComboBox();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            cbxOption = new System.Windows.Forms.ComboBox();
            txtBegin = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            txtEnd = new System.Windows.Forms.TextBox();
            grpOptions = new System.Windows.Forms.GroupBox();
            label5 = new System.Windows.Forms.Label();
            txtName = new System.Windows.Forms.TextBox();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            pgbTimeAggregation = new System.Windows.Forms.ProgressBar();
            grpOptions.SuspendLayout();
            SuspendLayout();
            // 
            // cbxParameter
            // 
            cbxParameter.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            cbxParameter.FormattingEnabled = true;
            cbxParameter.Location = new System.Drawing.Point(110, 13);
            cbxParameter.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxParameter.Name = "cbxParameter";
            cbxParameter.Size = new System.Drawing.Size(269, 23);
            cbxParameter.TabIndex = 5;
            cbxParameter.SelectedIndexChanged += cbxParameter_SelectedIndexChanged;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(5, 12);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(104, 23);
            label1.TabIndex = 4;
            label1.Text = "Base Layer:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(6, 21);
            label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(77, 23);
            label2.TabIndex = 4;
            label2.Text = "Option:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxOption
            // 
            cbxOption.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            cbxOption.FormattingEnabled = true;
            cbxOption.Location = new System.Drawing.Point(90, 21);
            cbxOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxOption.Name = "cbxOption";
            cbxOption.Size = new System.Drawing.Size(272, 23);
            cbxOption.TabIndex = 5;
            cbxOption.SelectedIndexChanged += cbxOption_SelectedIndexChanged;
            // 
            // txtBegin
            // 
            txtBegin.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtBegin.Location = new System.Drawing.Point(90, 52);
            txtBegin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtBegin.Name = "txtBegin";
            txtBegin.Size = new System.Drawing.Size(272, 23);
            txtBegin.TabIndex = 7;
            txtBegin.Text = "0";
            txtBegin.KeyDown += txtBegin_KeyDown;
            txtBegin.Leave += txtBegin_Leave;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(9, 51);
            label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(74, 23);
            label3.TabIndex = 6;
            label3.Text = "Begin:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(13, 84);
            label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(70, 23);
            label4.TabIndex = 6;
            label4.Text = "End:";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtEnd
            // 
            txtEnd.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtEnd.Location = new System.Drawing.Point(90, 85);
            txtEnd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtEnd.Name = "txtEnd";
            txtEnd.Size = new System.Drawing.Size(272, 23);
            txtEnd.TabIndex = 7;
            txtEnd.Text = "0";
            txtEnd.KeyDown += txtEnd_KeyDown;
            txtEnd.Leave += txtEnd_Leave;
            // 
            // grpOptions
            // 
            grpOptions.Controls.Add(cbxOption);
            grpOptions.Controls.Add(txtEnd);
            grpOptions.Controls.Add(label4);
            grpOptions.Controls.Add(label2);
            grpOptions.Controls.Add(txtBegin);
            grpOptions.Controls.Add(label3);
            grpOptions.Location = new System.Drawing.Point(16, 43);
            grpOptions.Margin = new System.Windows.Forms.Padding(2);
            grpOptions.Name = "grpOptions";
            grpOptions.Padding = new System.Windows.Forms.Padding(2);
            grpOptions.Size = new System.Drawing.Size(372, 114);
            grpOptions.TabIndex = 8;
            grpOptions.TabStop = false;
            grpOptions.Text = "Options";
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(8, 162);
            label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(91, 23);
            label5.TabIndex = 6;
            label5.Text = "Layer Name:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            txtName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtName.Location = new System.Drawing.Point(106, 163);
            txtName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(272, 23);
            txtName.TabIndex = 7;
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Enabled = false;
            btnOK.Location = new System.Drawing.Point(212, 232);
            btnOK.Margin = new System.Windows.Forms.Padding(2);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(65, 25);
            btnOK.TabIndex = 9;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(312, 232);
            btnCancel.Margin = new System.Windows.Forms.Padding(2);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(65, 25);
            btnCancel.TabIndex = 9;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // pgbTimeAggregation
            // 
            pgbTimeAggregation.Location = new System.Drawing.Point(106, 190);
            pgbTimeAggregation.Margin = new System.Windows.Forms.Padding(2);
            pgbTimeAggregation.Name = "pgbTimeAggregation";
            pgbTimeAggregation.Size = new System.Drawing.Size(271, 22);
            pgbTimeAggregation.TabIndex = 10;
            // 
            // frmTimeAggregate
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(401, 268);
            Controls.Add(pgbTimeAggregation);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(grpOptions);
            Controls.Add(cbxParameter);
            Controls.Add(label1);
            Controls.Add(txtName);
            Controls.Add(label5);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Margin = new System.Windows.Forms.Padding(2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmTimeAggregate";
            Text = "Time Aggregation";
            Load += frmTimeAggregate_Load;
            grpOptions.ResumeLayout(false);
            grpOptions.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
	#endregion
}
