/*
 * Fills one surface layer's cell values by inverse-distance interpolation from point data.
 * BindLayers lists surface layers in the combo box and scatter and overlay layers as checkable
 * data rows. btnOK_Click pools points from the checked rows and runs InterpolateCell on either the
 * selected cells or every grid cell. InterpolateCell writes into the layer's Data array, widens
 * the colour-ramp limits and pushes the value into the model parameter's initial conditions. The
 * neighbour count and power fields feed every interpolation and change only through
 * btnOptions_Click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
  public class frmInterpData : Form
  {
    private EE_Surface m_layer = null;
    private EE_Selection m_selection = null;
    /// <summary>
    /// Both values go to Interpolation2D.Interpolate_XYZ for every cell and change only through
    /// btnOptions_Click.
    /// </summary>
    private int m_neighbor = 3; // Number of neighbor points for value
    private double m_power = 3; // Order of IDW interpolation
    private IContainer components;
    private Label label1;
    private ComboBox cbxLayer;
    private GroupBox groupBox1;
    private DataGridView dgvData;
    private GroupBox grpInterpolationOptions;
    private Button btnOptions;
    private RadioButton rdbAllCells;
    private RadioButton rdbSelected;
    private Button btnOK;
    private Button btnCancel;
    private DataGridViewTextBoxColumn ColLayer;
    private DataGridViewCheckBoxColumn ColUse;

    // Layers should include all scatter layers and the layer for modification
    public frmInterpData(EE_Surface layer, LayerManager layers, EE_Selection selection = null)
    {
      InitializeComponent();
      m_layer = layer;
      m_selection = selection;
      // BindLayers needs the controls made by InitializeComponent, so it must come after it.
      BindLayers(layer, layers);
      // Selected cells is offered only for a non-empty selection; otherwise both radio buttons are
      // disabled with all cells fixed.
      if (m_selection != null && m_selection.Count > 0)
      {
        rdbSelected.Checked = true;
        rdbAllCells.Checked = false;
        rdbSelected.Enabled = true;
        rdbAllCells.Enabled = true;
      }
      else
      {
        rdbSelected.Checked = false;
        rdbAllCells.Checked = true;
        rdbSelected.Enabled = false;
        rdbAllCells.Enabled = false;
      }
    }

    public void BindLayers(EE_Surface layer, LayerManager layers)
    {
      var rowCount = 0;
      cbxLayer.Items.Clear();
      layers.RenumberLayers();  // always need to do this
      var dataLayers = new List<object>();
      // Surface layers go only to the combo box, and the one equal to layer becomes selected;
      // scatter and overlay layers become data rows, and other layer types are ignored.
      foreach (var l in layers)
      {
        if (l is EE_Surface)
        {
          int rowIdx = cbxLayer.Items.Add(l);
          if (layer == l)
          {
            cbxLayer.SelectedIndex = rowIdx;
          }
        }
        else if (l is ScatterLayer)
        {
          dataLayers.Add(l);
        }
        else if (l is OverlayLayer)
        {
          dataLayers.Add(l);
        }
      }

      rowCount = dataLayers.Count;
      // With no data rows OK stays disabled, so btnOK_Click needs at least one listed source; each
      // listed row starts checked.
      btnOK.Enabled = rowCount > 0;
      if (rowCount <= 0)
      {
        DialogService.Show("There is no data to interpolate!");
      }
      else
      {
        dgvData.RowCount = rowCount;
        for (var i = 0; i < rowCount; ++i)
        {
          var dgvRow = dgvData.Rows[i];
          dgvRow.Cells[0].Value = dataLayers[i];
          dgvRow.Cells[1].Value = true;
        }
      }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      // With no surface chosen nothing is done, but the dialog still closes because btnOK carries
      // DialogResult.OK.
      if (!(cbxLayer.SelectedItem is EE_Surface))
      {
        return;
      }

      m_layer = (EE_Surface)cbxLayer.SelectedItem;
      Cursor = Cursors.WaitCursor;
      var v_X = new List<Point3D>();
      // Points are pooled from every checked row: scatter layers give their Point3D objects, and
      // overlay layers give polyline vertices and standalone points. Duplicates are kept.
      foreach (DataGridViewRow r in dgvData.Rows)
      {
        var cU = (DataGridViewCheckBoxCell)r.Cells[1];
        if ((cU.Value != null) && (bool)cU.Value) // this layer is checked for use in interpolation
        {
          if (r.Cells[0].Value is ScatterLayer)
          {
            var sl = (ScatterLayer)r.Cells[0].Value;
            foreach (Point3D pt in sl.Objects)
            {
              v_X.Add(pt);
            }
          }
          else if (r.Cells[0].Value is OverlayLayer)
          {
            var ol = (OverlayLayer)r.Cells[0].Value;
            foreach (object o in ol.Objects)
            {
              if (o is Polyline3D)
              {
                var nl = o as Polyline3D;
                foreach (var n in nl.Points)
                {
                  v_X.Add(n);
                }
              }
              else if (o is Point3D)
              {
                v_X.Add(o as Point3D);
              }
            }
          }
        }
      }

      var success = true;
      // With no points gathered nothing changes and no message appears.
      if (v_X.Count > 0) // something to interpolate
      {
        var X = new double[v_X.Count];
        var Y = new double[v_X.Count];
        var Z = new float[v_X.Count];
        for (var i = 0; i < v_X.Count; ++i)
        {
          X[i] = v_X[i].X;
          Y[i] = v_X[i].Y;
          Z[i] = (float)v_X[i].Z;
        }

        // for color ramp changes
        // EE_Surface could be chosen from combo box or as an overlay layer
        var min = m_layer.ColorRamp.MinValue;
        // min and max start at the current ramp limits, so the ramp can only widen, and they are
        // written back only when every cell succeeds.
        var max = m_layer.ColorRamp.MaxValue;
        var n_modified = 0; // number of modified cells
        var v_stopWatch = new Stopwatch();
        v_stopWatch.Start();
        if (rdbSelected.Checked && m_selection != null)
        {
          foreach (var o in m_selection.Objects)
          {
            if (o is Cell)
            {
              var cell = o as Cell;
              // A selected cell with ID 1 maps to Data index 0; the all-cells branch uses the list
              // position instead.
              var idx = (cell.ID - 1);
              success = InterpolateCell(m_layer.Model, cell, idx, ref X, ref Y, ref Z, ref min, ref max);
              if (!success)
              {
                // The first failure stops the loop; cells already done keep their new values, and
                // n_modified counts only those.
                break;
              }
              ++n_modified;
            }
          }
        }
        else
        {
          var model = m_layer.Model;
          var grid = model.Grid;
          for (var c = 0; c < grid.Cells.Count; ++c)
          {
            var cell = grid.Cells[c];
            success = InterpolateCell(model, cell, c, ref X, ref Y, ref Z, ref min, ref max);
            if (!success)
            {
              break;
            }
            ++n_modified;
          }
        }

        v_stopWatch.Stop();
        if (success)
        {
          // change color ramp limits
          m_layer.ColorRamp.SetLimits((double)min, (double)max);
          DialogService.Show($"Modified {n_modified} cells in a time (HH:MM:SS) of {v_stopWatch.Elapsed:hh\\:mm\\:ss\\.fff}!");
        }
        else
        {
          // Every failure ends here, after InterpolateCell has already shown its own reason.
          DialogService.Show("Not yet implemented!");
        }
      }

      Cursor = Cursors.Default;
      // F5 goes as a keystroke to whatever window has focus, whether or not anything was
      // interpolated.
      SendKeys.Send("{F5}");
    }

    private bool InterpolateCell(Model model, Cell cell, int cellIdx, ref double[] X, ref double[] Y, ref float[] Z, ref float min, ref float max)
    {
      // Only time index 0 is accepted; at any other index the first cell fails before anything is
      // written, so no cell changes.
      if (m_layer.TimeIdx != 0)
      {
        DialogService.Show("You should move the time to the begin to update the initial conditions!");
        return false;
      }

      var clsOpt = m_layer.ClassOption; // from 0 to 5, where 0 is no class
      var lyrOpt = m_layer.LayerOption; // lyr 0 and lyr -2 is bottom, others are layers up to the surface for 3D EE_Layers
      // The cell's current value is handed to the interpolator with the pooled points, and the
      // result, taken at the cell centre, overwrites it.
      m_layer.Data[cellIdx] = Interpolation2D.Interpolate_XYZ(cell.Xc, cell.Yc, X, Y, Z, m_layer.Data[cellIdx], m_power, m_neighbor);
      // find min and max for color ramp - No Limits for WaterDepth, because not intended for planning purpose
      if (m_layer.Parameter.ID != Parameters.WaterDepth)
      {
        if (min > m_layer.Data[cellIdx])
        {
          min = m_layer.Data[cellIdx];
        }

        if (max < m_layer.Data[cellIdx])
        {
          max = m_layer.Data[cellIdx];
        }
      }

      // Data is written before this lookup, so when no parameter is found the layer keeps the new
      // value while the model does not.
      var parameter = model.GetParameter(m_layer.Parameter.ID);
      if (parameter != null)
      {
        parameter.UpdateCellIC(m_layer.Data[cellIdx], clsOpt, cellIdx, lyrOpt);
        return true;
      }
      else
      {
        DialogService.Show("Cannot update the initial conditions for the selected parameter!");
      }

      return false;
    }

    /// <summary>
    /// Raises the cell value to at least minVal, then writes it into class clsOpt - 1, so clsOpt
    /// must be at least 1. lyrOpt from 1 to NK picks one layer (lyrOpt 3 writes index 2). Otherwise
    /// m_layer.LayerOption decides: -3 fills all NK layers and -2 writes the last index, NK - 1.
    /// </summary>
    private void UpdateModuleClass_Sed(ref float[][][] IC, int clsOpt, int cellIdx, int lyrOpt, int NK, float minVal = 0.0f)
    {
      // double check bed sediment initial conditions
      // double-zero should not be allowed (whether manually entered or interpolated)
      // these are initial bed sediment forming the sediment bed --> non-zero positive
      if (m_layer.Data[cellIdx] < minVal)
      {
        m_layer.Data[cellIdx] = minVal;
      }

      if (lyrOpt > 0 && lyrOpt <= NK)
      {
        IC[clsOpt - 1][cellIdx][lyrOpt - 1] = m_layer.Data[cellIdx];
      }
      else if (m_layer.LayerOption == -3) // for all layers
      {
        for (var k = 0; k < NK; ++k)
        {
          IC[clsOpt - 1][cellIdx][k] = m_layer.Data[cellIdx];
        }
      }
      else if (m_layer.LayerOption == -2) // for bottom layer
      {
        IC[clsOpt - 1][cellIdx][NK - 1] = m_layer.Data[cellIdx];
      }
      else
      {
        DialogService.Show("Could not interpolate data for this layer option!");
      }
    }

    /// <summary>
    /// Same clamping and class indexing as the sediment variant, except LayerOption 0 fills all NK
    /// layers and -7 writes only index 0.
    /// </summary>
    private void UpdateModuleClass_WC(ref float[][][] IC, int clsOpt, int cellIdx, int lyrOpt, int NK, float minVal = 0.0f)
    {
      if (m_layer.Data[cellIdx] < minVal)
      {
        m_layer.Data[cellIdx] = minVal;
      }

      if (lyrOpt > 0 && lyrOpt <= NK)
      {
        IC[clsOpt - 1][cellIdx][lyrOpt - 1] = m_layer.Data[cellIdx];
      }
      else if (m_layer.LayerOption == 0) // for all layers
      {
        for (var k = 0; k < NK; ++k)
        {
          IC[clsOpt - 1][cellIdx][k] = m_layer.Data[cellIdx];
        }
      }
      else if (m_layer.LayerOption == -7) // only for k = 0 (only for WC::SGP)
      {
        IC[clsOpt - 1][cellIdx][0] = m_layer.Data[cellIdx];
      }
      else
      {
        DialogService.Show("Could not interpolate data for this layer option!");
      }
    }

    /// <summary>
    /// Two-level form with no class index. LayerOption -3 writes index NK, one past the NK layers,
    /// so each cell's row must hold NK + 1 entries.
    /// </summary>
    private void UpdateModuleNoClass(ref float[][] IC, int cellIdx, int lyrOpt, int NK, float minVal = 0.0f)
    {
      if (m_layer.Data[cellIdx] < minVal)
      {
        m_layer.Data[cellIdx] = minVal;
      }

      if (lyrOpt > 0 && lyrOpt <= NK)
      {
        IC[cellIdx][lyrOpt - 1] = m_layer.Data[cellIdx];
      }
      else if (m_layer.LayerOption == 0) // for all layers
      {
        for (var k = 0; k < NK; ++k)
        {
          IC[cellIdx][k] = m_layer.Data[cellIdx];
        }
      }
      else if (m_layer.LayerOption == -3) // for water column and bed - toxics
      {
        IC[cellIdx][NK] = m_layer.Data[cellIdx]; // for water and bed (KB + 1)
      }
      else
      {
        DialogService.Show("Could not interpolate data for this layer option!");
      }
    }

    /// <summary>
    /// Clamps and copies one value per cell, with no class or layer choice.
    /// </summary>
    private void UpdateModuleNoClassNoLayer(ref float[] IC, int cellIdx, float minVal = 0.0f)
    {
      if (m_layer.Data[cellIdx] < minVal)
      {
        m_layer.Data[cellIdx] = minVal;
      }

      IC[cellIdx] = m_layer.Data[cellIdx];
    }

    /// <summary>
    /// The neighbour count and power reach frmOptionView through the static EE_General.GenOpts
    /// fields, so they are set before the dialog opens and read back after OK. Text that fails to
    /// parse sets the field to 0, since TryParse writes its default on failure.
    /// </summary>
    private void btnOptions_Click(object sender, EventArgs e)
    {
      // Up to two options specific for idw interpolation
      var nOptions = 2;
      EE_General.GenOpts.Caption = "Interpolation Options";
      EE_General.GenOpts.nOpts = nOptions;
      EE_General.GenOpts.Prompt = new string[nOptions];
      EE_General.GenOpts.Def = new string[nOptions];
      EE_General.GenOpts.DefToolTips = new string[nOptions];
      EE_General.GenOpts.Prompt[0] = "Number of Neighbour Points";
      EE_General.GenOpts.Def[0] = m_neighbor.ToString();
      EE_General.GenOpts.Prompt[1] = "Order of IDW Interpolation";
      EE_General.GenOpts.Def[1] = m_power.ToString();
      var form = new frmOptionView(null, false);
      if (form.ShowDialog() == DialogResult.OK)
      {
        int.TryParse(EE_General.GenOpts.Def[0], out m_neighbor);
        double.TryParse(EE_General.GenOpts.Def[1], out m_power);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// btnOK and btnCancel carry DialogResult values, so either one closes the dialog when it is
    /// shown modally, and rdbAllCells starts checked.
    /// </summary>
    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this.cbxLayer = new System.Windows.Forms.ComboBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.dgvData = new System.Windows.Forms.DataGridView();
      this.ColLayer = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColUse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.grpInterpolationOptions = new System.Windows.Forms.GroupBox();
      this.btnOptions = new System.Windows.Forms.Button();
      this.rdbAllCells = new System.Windows.Forms.RadioButton();
      this.rdbSelected = new System.Windows.Forms.RadioButton();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
      this.grpInterpolationOptions.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(0, 16);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(107, 20);
      this.label1.TabIndex = 0;
      this.label1.Text = "Interpolate for:";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cbxLayer
      // 
      this.cbxLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxLayer.FormattingEnabled = true;
      this.cbxLayer.Location = new System.Drawing.Point(112, 16);
      this.cbxLayer.Name = "cbxLayer";
      this.cbxLayer.Size = new System.Drawing.Size(201, 21);
      this.cbxLayer.TabIndex = 1;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.dgvData);
      this.groupBox1.Location = new System.Drawing.Point(15, 43);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(327, 195);
      this.groupBox1.TabIndex = 2;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Data sets for interpolation";
      // 
      // dgvData
      // 
      this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {this.ColLayer, this.ColUse});
      this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dgvData.Location = new System.Drawing.Point(3, 16);
      this.dgvData.Name = "dgvData";
      this.dgvData.RowHeadersWidth = 72;
      this.dgvData.Size = new System.Drawing.Size(321, 176);
      this.dgvData.TabIndex = 0;
      // 
      // ColLayer
      // 
      this.ColLayer.HeaderText = "Name";
      this.ColLayer.MinimumWidth = 9;
      this.ColLayer.Name = "ColLayer";
      this.ColLayer.Width = 180;
      // 
      // ColUse
      // 
      this.ColUse.HeaderText = "Use";
      this.ColUse.MinimumWidth = 9;
      this.ColUse.Name = "ColUse";
      this.ColUse.Width = 50;
      // 
      // grpInterpolationOptions
      // 
      this.grpInterpolationOptions.Controls.Add(this.btnOptions);
      this.grpInterpolationOptions.Controls.Add(this.rdbAllCells);
      this.grpInterpolationOptions.Controls.Add(this.rdbSelected);
      this.grpInterpolationOptions.Location = new System.Drawing.Point(15, 244);
      this.grpInterpolationOptions.Name = "grpInterpolationOptions";
      this.grpInterpolationOptions.Size = new System.Drawing.Size(327, 49);
      this.grpInterpolationOptions.TabIndex = 3;
      this.grpInterpolationOptions.TabStop = false;
      this.grpInterpolationOptions.Text = "Interpolation Options";
      // 
      // btnOptions
      // 
      this.btnOptions.Location = new System.Drawing.Point(236, 16);
      this.btnOptions.Name = "btnOptions";
      this.btnOptions.Size = new System.Drawing.Size(86, 23);
      this.btnOptions.TabIndex = 2;
      this.btnOptions.Text = "More Options";
      this.btnOptions.UseVisualStyleBackColor = true;
      this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
      // 
      // rdbAllCells
      // 
      this.rdbAllCells.AutoSize = true;
      this.rdbAllCells.Checked = true;
      this.rdbAllCells.Location = new System.Drawing.Point(123, 19);
      this.rdbAllCells.Name = "rdbAllCells";
      this.rdbAllCells.Size = new System.Drawing.Size(83, 17);
      this.rdbAllCells.TabIndex = 1;
      this.rdbAllCells.TabStop = true;
      this.rdbAllCells.Text = "All Grid Cells";
      this.rdbAllCells.UseVisualStyleBackColor = true;
      // 
      // rdbSelected
      // 
      this.rdbSelected.AutoSize = true;
      this.rdbSelected.Location = new System.Drawing.Point(6, 19);
      this.rdbSelected.Name = "rdbSelected";
      this.rdbSelected.Size = new System.Drawing.Size(92, 17);
      this.rdbSelected.TabIndex = 0;
      this.rdbSelected.Text = "Selected Cells";
      this.rdbSelected.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(153, 297);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 23);
      this.btnOK.TabIndex = 4;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(251, 297);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 5;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // frmInterpData
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(354, 328);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.grpInterpolationOptions);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.cbxLayer);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmInterpData";
      this.Text = "Data Interpolation";
      this.groupBox1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
      this.grpInterpolationOptions.ResumeLayout(false);
      this.grpInterpolationOptions.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
