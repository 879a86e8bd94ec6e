/*
 * Builds and drives the cell-and-layer part of the time-series and vertical-profile extraction
 * form. It fills the SEDZLJ option list from the output file's version and binds parameters to the
 * chosen group, showing only the layer, depth or thickness inputs the chosen layer option needs.
 * It writes and reads layout sections (time window, cells, chart, layers) and opens the load and
 * save layout dialogs. It also manages the cell grid: GetCells turns the grid's Use checkboxes and
 * m_bsCells into m_listCells, and GetSelCells rebuilds SelCells from that list for paste and key
 * handling. Insert, delete, import and export all work through those two shared lists, so they are
 * refreshed from the grid before they are used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Graphics;

namespace EVRALIX.EE
{
  public partial class frmExtractTS : frmBase
  {
    /// <summary>
    /// Hides the layer, class and diagenesis groups and fills cbxSEDZLJ with a set that depends on
    /// the EE_SEDZLJ.OUT version. A missing file leaves the version at 0, which takes the second
    /// branch with all eight entries. For version 102 with NS = 3 the list has 2 + 1 + 3 + 1 + 3 +
    /// 1 = 11 entries.
    /// </summary>
    private void BindSEDZLJOptions()
    {
      int Ox = 5;

      grpLayer.Visible = false;
      grpClass.Visible = false;
      groupDiagenesis.Visible = false;

      grpSEDZLJ.Left = Ox;
      GetHeightForm(grpSEDZLJ, grpGroup, Ox, 0);
      GetHeightForm(grpLayer, grpSEDZLJ, Ox, 0);

      cbxSEDZLJ.Items.Clear();

      int iFileVersion = 0;
      string FnEESedzlj = Path.Combine(m_model.WorkPath, @"#output\EE_SEDZLJ.OUT");

      if (File.Exists(FnEESedzlj))
      {
        // The output object is opened only to read its header version and is closed straight away.
        var opf = (EVRALIX.EFDC.Output)m_model.Results.OutputBedZLJ;
        opf.Open(FnEESedzlj, false);
        iFileVersion = opf.Version;
        opf.Close();
      }

      int NS = m_model.NSXD;

      if (iFileVersion == 102)
      {
        cbxSEDZLJ.Items.Add("Shear-Skin");
        cbxSEDZLJ.Items.Add("d50 (Surface)");

        cbxSEDZLJ.Items.Add("Flux-ERO-Total");
        // One erosion entry per sediment class, numbered 1..NS, so the index of every later entry
        // (the deposition block, Active Layer Mass) moves when NS changes.
        for (int i = 1; i <= NS; i++)
        {
          cbxSEDZLJ.Items.Add(string.Format("Flux-ERO-{0}", i));
        }

        cbxSEDZLJ.Items.Add("Flux-DEP-Total");
        for (int i = 1; i <= NS; i++)
        {
          cbxSEDZLJ.Items.Add(string.Format("Flux-DEP-{0}", i));
        }

        cbxSEDZLJ.Items.Add("Active Layer Mass");

        cbxSEDZLJ.SelectedIndex = 0;
      }
      else
      {
        cbxSEDZLJ.Items.Add("Core Zone");
        cbxSEDZLJ.Items.Add("Erosion Rate");
        // Version 100 has no deposition or net rate entries, so every entry after "Erosion Rate"
        // sits two places earlier than in other versions.
        if (iFileVersion != 100)
        {
          cbxSEDZLJ.Items.Add("Deposition Rate");
          cbxSEDZLJ.Items.Add("Net Deposition/Erosion Rate");
        }
        cbxSEDZLJ.Items.Add("Bedload Conc.");
        cbxSEDZLJ.Items.Add("Bedload Flux");
        cbxSEDZLJ.Items.Add("d50 (Active Layer)");
        cbxSEDZLJ.Items.Add("Bedload Toxic Conc.");

        cbxSEDZLJ.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Rebinds the layer options and parameter list for the selected group. For EFDC arrays the
    /// dictionary key is the array's index in ListArray, so the selected value maps straight back
    /// to that array. A time-series plot keeps arrays with TimeVar == 1, and a vertical-profile
    /// plot keeps arrays of Type 1 or 2. Other groups take their quantities from the model
    /// parameters, filtered by the VP or TS view.
    /// </summary>
    private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
    {
      EVRALIX.Common.Enums.Group gp = GetSelectedGroup();

      if (cbxGroups.SelectedItem != null)
      {
        Cursor = Cursors.WaitCursor;

        BindLayerOption(gp);
        cbxParameters.DataSource = null;

        if (gp == Common.Enums.Group.EFDCArrays)
        {
          var parms = new Dictionary<int, string>();

          for (int i = 0; i < m_model.Results.OutputArray.ListArray.Count; i++)
          {
            EVRALIX.EFDC.EFDCArray item = m_model.Results.OutputArray.ListArray[i];
            if (!isVPPlot && item.TimeVar == 1)
            {
              parms.Add(i, item.ID);
            }
            else if (isVPPlot)
            {
              if (item.Type == 1 || item.Type == 2)
              {
                parms.Add(i, item.ID);
              }
            }
          }

          cbxParameters.DataSource = new BindingSource(parms, null);
          cbxParameters.DisplayMember = "Value";
          cbxParameters.ValueMember = "Key";
        }
        else
        {
          cbxParameters.DataSource = m_model.Parameters.GetQuatities
            (gp, isVPPlot ? (EVRALIX.EFDC.Parameter.Parameter.VIEW_VP) : (EVRALIX.EFDC.Parameter.Parameter.VIEW_TS));
        }
        Cursor = Cursors.Default;
      }
      else
      {
        cbxParameters.DataSource = null;
      }

      // Runs whether or not a group is selected, so the column width is reset even after the list
      // is cleared.
      cbxParameters.GetAbbrWidth(gp == Common.Enums.Group.WaterQuality);
    }

    /// <summary>
    /// Hides the layer number, depth and label controls, then shows the ones that match the
    /// selected layer option. Groups not listed in the switch leave all of them hidden.
    /// </summary>
    private void cbxLayerOpt_SelectedIndexChanged_1(object sender, EventArgs e)
    {
      EVRALIX.Common.Enums.Group gp = GetSelectedGroup();

      nudLayer.Visible = false;
      lblLayer.Visible = false;
      txtFixedDepth.Visible = false;

      switch (gp)
      {
        case Common.Enums.Group.Benthic:
        case Common.Enums.Group.ECO:
        case Common.Enums.Group.EProc:
        case Common.Enums.Group.GCBalance:
        case Common.Enums.Group.Sediment:
        case Common.Enums.Group.Spreadsheet:
        case Common.Enums.Group.WaterQuality:
        case Common.Enums.Group.EFDCArrays:
          // The Sediment group skips the water-column branch, so for it only bed options can show
          // an input.
          if (gp != Common.Enums.Group.Sediment && cbxLayerOpt.SelectedValue is EVRALIX.EFDC.WCOption)
          {
            EVRALIX.EFDC.WCOption wc = (EVRALIX.EFDC.WCOption)cbxLayerOpt.SelectedValue;
            if (wc == EVRALIX.EFDC.WCOption.WC_LAYER)
            {
              lblLayer.Visible = true;
              lblLayer.Text = "Layer:";
              nudLayer.Visible = true;
            }
            else if (wc == EVRALIX.EFDC.WCOption.WC_BOTTOM_DEPTH)
            {
              lblLayer.Visible = true;
              lblLayer.Text = "Depth (m):";
              txtFixedDepth.Visible = true;
            }
            else if (wc == EVRALIX.EFDC.WCOption.WC_TOP_DEPTH)
            {
              lblLayer.Visible = true;
              lblLayer.Text = "Elevation (m):";
              txtFixedDepth.Visible = true;
            }

            break;
          }
          else if (cbxLayerOpt.SelectedValue is EVRALIX.EFDC.BedOption)
          {
            EVRALIX.EFDC.BedOption bed = (EVRALIX.EFDC.BedOption)cbxLayerOpt.SelectedValue;
            if (bed == EVRALIX.EFDC.BedOption.BED_LAYER)
            {
              lblLayer.Visible = true;
              lblLayer.Text = "Layer:";
              nudLayer.Visible = true;
            }
            else if (bed == EVRALIX.EFDC.BedOption.BED_DEPTH)
            {
              lblLayer.Visible = true;
              lblLayer.Text = "Depth (m):";
              txtFixedDepth.Visible = true;
            }
            else if (bed == EVRALIX.EFDC.BedOption.BED_TISS_1 || bed == EVRALIX.EFDC.BedOption.BED_TISS_PERC)
            {
              lblLayer.Visible = true;
              lblLayer.Text = "Thickness (m):";
              txtFixedDepth.Visible = true;
            }
          }
          break;
      }
    }

    /// <summary>
    /// Writes the form's layout into one INI section: the control state, the raw time text, the
    /// selected cells, the chart and then every layer. m_listCells is refreshed from the grid
    /// first, so unapplied Use checkbox changes are included.
    /// </summary>
    public void WriteIniFile(System.IO.StreamWriter fo, string Section)
    {
      fo.WriteLine("[{0}]", Section);

      IniWriter.WriteControl(fo, "Form", this);

      int iCount = 0;

      fo.WriteLine("TBegin={0}", tbxTimeStart.Text);
      fo.WriteLine("TEnd={0}", tbxTimeStop.Text);

      m_listCells = GetCells();
      if (m_listCells != null)
      {
        // nCells counts null entries too, but only non-null cells get keys. Keys are numbered by
        // position, so a null entry leaves a gap in the numbers.
        fo.WriteLine("nCells={0}", m_listCells.Count);
        foreach (var c in m_listCells)
        {
          iCount++;
          if (c != null)
          {
            // Only the _L key is read back by ReadIniFile; Col and Row are written beside it.
            fo.WriteLine("Cell_{0}_L={1}", iCount, c.ID);
            fo.WriteLine("Cell_{0}_Col={1}", iCount, c.Col);
            fo.WriteLine("Cell_{0}_Row={1}", iCount, c.Row);
          }
        }
      }

      fo.WriteLine("nLayers={0}", m_layers.Layers.Count);

      m_chart.WriteIniFile(fo, Section, false);

      iCount = 1;
      foreach (EVRALIX.EFDC_Layer pl in m_layers.Layers)
      {
        if (pl is EVRALIX.EFDC.CompositeLayer l)
        {
          // Layer sections are numbered from 01 with two digits (Layer_01, Layer_02, ...), which
          // matches the names ReadIniFile builds from il + 1.
          l.WriteIniFile(fo, "Layer_" + (iCount++).ToString("D2"));
        }
        else
        {
          pl.WriteIniFile(fo, "Layer_" + (iCount++).ToString("D2"));
        }
      }
    }

    /// <summary>
    /// Restores a layout written by WriteIniFile. layoutOpts must have at least seven entries,
    /// because indexes 2 to 6 are read. Each part (time, cells, layers) is loaded only when its
    /// flag is set.
    /// </summary>
    public void ReadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section, bool[] layoutOpts)
    {
      this.LoadLayoutOpt = layoutOpts;
      bool loadLayer = layoutOpts[5];
      bool loadId = layoutOpts[2];
      bool loadTime = layoutOpts[3];

      bool loadTarget = layoutOpts[4];
      bool loadStyle = layoutOpts[6];

      string strBaseName = "Form";

      // If the named section is empty, Section_1 is tried instead. For example, an empty "TS" with
      // a filled "TS_1" reads everything from "TS_1", but the chart control state is then not
      // read. If both are empty, a message is shown and nothing is loaded.
      if (fi.ReadSection(Section).Count <= 0)
      {
        string NewSection = string.Format("{0}_{1}", Section, 1);
        if (fi.ReadSection(NewSection).Count > 0)
        {
          Section = NewSection;
        }
        else
        {
          DialogService.Show("Invalid file format!", "Layout");
          return;
        }
      }
      else
      {
        fi.ReadControl(this.m_chart, Section, strBaseName + ".CTL");
        // A filled section that reports groups also moves to its _1 subsection when that
        // subsection exists.
        if (fi.ReadInteger(Section, "nGroups", 0) > 0)
        {
          string NewSection = string.Format("{0}_{1}", Section, 1);
          if (fi.ReadSection(NewSection).Count > 0)
          {
            Section = NewSection;
          }
        }
      }

      if (loadTime)
      {
        if (m_model.Results.Times != null)
        {
          // Missing keys fall back to the first and last result times. Nothing changes when the
          // model has no times.
          this.TimeStart = fi.ReadDouble(Section, "TBegin", m_model.Results.Times[0]);
          this.TimeEnd = fi.ReadDouble(Section, "TEnd", m_model.Results.Times[m_model.Results.Times.Length - 1]);
        }
      }

      if (loadId)
      {
        // The cell list is replaced only when nCells > 0. Any L value the grid cannot resolve to a
        // cell is dropped, so the list can end up shorter than nCells.
        int iCellCount = fi.ReadInteger(Section, "nCells", 0);
        if (iCellCount > 0)
        {
          m_listCells = new List<EVRALIX.EFDC.Cell>();
          for (int i = 0; i < iCellCount; i++)
          {
            int iCellL = fi.ReadInteger(Section, string.Format("Cell_{0}_L", i + 1), -1);
            EVRALIX.EFDC.Cell pCell = m_model.Grid.Cell(iCellL);
            if (pCell != null)
            {
              m_listCells.Add(pCell);
            }
          }
        }
      }

      // isClearData is on only for the duration of the chart read.
      m_chart.isClearData = true;
      m_chart.ReadIniFile(fi, Section, layoutOpts);
      m_chart.isClearData = false;

      int iLayerCount = fi.ReadInteger(Section, "nLayers", 0);

      if (loadLayer && iLayerCount > 0)
      {
        // Existing layers are removed only when layers are being loaded and the file has at least
        // one.
        m_layers.Clear();

        {
          int il = 0;
          for (il = 0; il < iLayerCount; il++)
          {
            // The plain read gives the layer type. It also gives the parameter used for the
            // display name, even for composite entries.
            EVRALIX.EFDC_Layer ol = new EFDC_Layer(il, m_model);
            ol.ReadIniFile(fi, "Layer_" + (il + 1).ToString("D2"));
            // A composite entry is read twice: once as a plain layer to find its type, then as a
            // CompositeLayer. Only the CompositeLayer is added.
            if (ol.Type == Common.ViewLayers.LayerType.Composite)
            {
              EVRALIX.EFDC.CompositeLayer cl = new EFDC.CompositeLayer(il);
              cl.Model = m_model;
              cl.ReadIniFile(fi, "Layer_" + (il + 1).ToString("D2"));

              // The base and secondary surfaces are attached only when both stored folders exist;
              // otherwise the composite is added without them.
              if (System.IO.Directory.Exists(cl.BasePath) && System.IO.Directory.Exists(cl.SecondPath))
              {
                cl.BaseLayer = new EFDC.EE_Surface(0);
                cl.BaseLayer.Model = m_manager.FindModel(cl.BasePath);

                cl.SecondaryLayer = new EFDC.EE_Surface(0);
                cl.SecondaryLayer.Model = m_manager.FindModel(cl.SecondPath);
              }

              if (cl.Parameter != null)
              {
                cl.Name = GetName(ol, isVPPlot);
              }

              m_layers.AddLayer(cl);
            }
            else
            {
              if (ol.Parameter != null)
              {
                ol.Name = GetName(ol, isVPPlot);
              }
              m_layers.AddLayer(ol);
            }
          }
        }
      }
    }

    private void rdConcentration_CheckedChanged(object sender, EventArgs e)
    {
      DoControls();
    }

    /// <summary>
    /// The DO cutoff label and box are shown only while the anoxic volume option is checked.
    /// </summary>
    private void DoControls()
    {
      lblDOCutoff.Visible = rdAnoxicVolume.Checked;
      txtDOCutoff.Visible = rdAnoxicVolume.Checked;
    }

    private void lblLayer_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Loads a layout file through LoadLayoutDialog. The filter and dialog owner depend on whether
    /// this is a time-series or vertical-profile plot. m_listCells is refreshed first so the dialog
    /// sees the current grid selection. After OK with an frmPlotVP parent, the cells and layers are
    /// taken from that parent before the form is refreshed by Update2Form.
    /// </summary>
    private void openToolStripMenuItem_Click(object sender, EventArgs e)
    {
      string filter = !isVPPlot
        ? ("Time Series Layout (*.tsl)|*.tsl" + "|All Files (*.*)|*.*")
        : ("Vertical Profile Layout (*.vpl)|*.vpl" + "|All Files (*.*)|*.*");

      {
        m_listCells = GetCells();

        LoadLayoutDialog frm = new LoadLayoutDialog(!isVPPlot ? this : m_parent,
          m_model, filter, !isVPPlot, null);

        EVRALIX.Common.Utilities.SetControlCenter(this, frm);
        if (frm.ShowDialog(this) == DialogResult.OK)
        {
          isLoadLayout = true;
          if (m_parent is frmPlotVP)
          {
            m_listCells = (m_parent as frmPlotVP).SelCells;
            m_layers = (m_parent as frmPlotVP).VPLayers;
          }

          Update2Form();
        }
      }
    }

    /// <summary>
    /// Opens the save dialog through BeginInvoke, so it is shown after this click handler has
    /// returned and not from inside it.
    /// </summary>
    private void saveToolStripMenuItem_Click(object sender, EventArgs e)
    {
      string filter = !isVPPlot
        ? ("Time Series Layout (*.tsl)|*.tsl" + "|All Files (*.*)|*.*")
        : ("Vertical Profile Layout (*.vpl)|*.vpl" + "|All Files (*.*)|*.*");

      var saveTSLayout = new SaveLayoutDialog(this, m_model, filter);

      EVRALIX.Common.Utilities.SetControlCenter(this, saveTSLayout);
      BeginInvoke((Action)(() =>
      {
        saveTSLayout.ShowDialog(this);
      }));


    }

    /// <summary>
    /// Copies the Use checkbox of each grid row into the matching SelCell, pairing only the first
    /// min(rows, cells) of them; an empty checkbox counts as unused. It then returns the grid cell
    /// of each used SelCell in order. SelCell.L is one-based, so L = 101 looks up Cell(100). With
    /// no model, a null is added for each used entry.
    /// </summary>
    private List<EVRALIX.EFDC.Cell> GetCells()
    {
      SelCells = m_bsCells.ToList();
      if (SelCells == null)
        SelCells = new List<EVRALIX.Controls.SelCell>();

      int iCellCount = SelCells.Count;
      int iRowCount = dgvCells.Rows.Count;

      for (Int32 i = 0; i < iRowCount && i < iCellCount; ++i)
      {
        DataGridViewRow r = dgvCells.Rows[i];
        SelCells[i].IsUsed = r.Cells["ColUse"].Value != null ? (bool)r.Cells["ColUse"].Value : false;
      }

      var PCells = new List<EVRALIX.EFDC.Cell>();

      if (SelCells == null)
        return null;

      foreach (var sc in SelCells)
      {
        if (sc.IsUsed)
        {
          EVRALIX.EFDC.Cell pCell = m_model?.Grid.Cell((int)sc.L - 1);
          PCells.Add(pCell);
        }
      }

      return PCells;
    }

    private void btnCopy_Click(object sender, EventArgs e)
    {
      Common.SystemHelpers.DataGrid.CopyToClipboard(dgvCells);
    }

    /// <summary>
    /// SelCells is first rebuilt from the used cells so the paste can pad it to the clipboard's
    /// line count.
    /// </summary>
    private void btnPaste_Click(object sender, EventArgs e)
    {
      GetSelCells();
      frmExtractTS.PasteFromClipboard(dgvCells, SelCells);
    }
    /// <summary>
    /// Pastes tab-separated clipboard lines into the grid, starting at the current cell. Read-only
    /// cells are skipped. Cells that already hold a value are converted to the column's value type,
    /// and empty cells receive the raw string. Pasting stops at the last grid row or at the first
    /// empty line. A FormatException ends the paste with a message, and earlier updates stay.
    /// </summary>
    public static void PasteFromClipboardbk(DataGridView dgv, List<EVRALIX.Controls.SelCell> SelCells = null)
    {
      try
      {
        string s = "";
        if (Clipboard.ContainsText()) { s = Clipboard.GetText(); }

        string[] a = s.Split('\n');
        int UneditableCells = 0;
        int iRow = dgv.CurrentCell.RowIndex;
        int iCol = dgv.CurrentCell.ColumnIndex;

        DataGridViewCell OneCell;
        EVRALIX.Controls.SelCell sc = new EVRALIX.Controls.SelCell();
        if (SelCells != null)
          while (SelCells.Count < a.Length)
          {
            // Padding adds the same SelCell instance for every missing line.
            SelCells.Add(sc);
          }

        foreach (string rv in a)
        {
          if (iRow >= dgv.RowCount || rv.Length <= 0) { break; }

          string[] vals = rv.Split('\t');

          for (int j = 0; j < vals.GetLength(0); j++)
          {
            if (iCol + j >= dgv.ColumnCount) { break; }

            OneCell = dgv[iCol + j, iRow];
            if (OneCell.ReadOnly)
            {
              continue;
            }

            if (OneCell.Value != null)
            {
              if (OneCell.Value.ToString() != vals[j])
              {
                OneCell.Value = Convert.ChangeType(vals[j], OneCell.ValueType);
              }
            }
            else
            {
              OneCell.Value = vals[j];
            }
          }
          iRow++;
          if (UneditableCells > 0)
            DialogService.Show(string.Format("{0} updates failed due to read only column setting", UneditableCells));
        }
      }
      catch (FormatException)
      {
        DialogService.Show("The data you pasted is in the wrong format for the cell");
      }

    }
    /// <summary>
    /// Pastes clipboard text into the grid starting at the top-left of the current and selected
    /// cells. It does nothing when there is no current cell. Only cells that are not read-only and
    /// already hold a value are changed. A conversion failure stops the paste at that value, keeps
    /// earlier updates and only writes to the console. Empty rows are removed afterwards.
    /// </summary>
    public static void PasteFromClipboard(DataGridView dgv, List<EVRALIX.Controls.SelCell> SelCells = null)
    {
      try
      {
        if (dgv.CurrentCell == null)
          return;

        string s = "";
        if (Clipboard.ContainsText()) { s = Clipboard.GetText(); }

        string[] a = s.Split('\n');

        // A single clipboard line with several selected cells is spread over the selection. minCol
        // and maxCol come from every selected cell except the first. A selection of several cells
        // that spans both rows and columns keeps the single value as it is.
        if (a.Length == 1 && dgv.SelectedCells.Count > 1)
        {
          int rowIdx = dgv.SelectedCells[0].RowIndex;
          int colIdx = dgv.SelectedCells[0].ColumnIndex;
          int maxCol = int.MinValue;
          int minCol = int.MaxValue;

          bool isRow = true;
          bool isCol = true;

          for (int i = 1; i < dgv.SelectedCells.Count; i++)
          {
            int rIdx = dgv.SelectedCells[i].RowIndex;
            int cIdx = dgv.SelectedCells[i].ColumnIndex;

            if (rIdx != rowIdx)
            {
              isRow = false;
            }

            if (cIdx != colIdx)
            {
              isCol = false;
            }

            if (maxCol < cIdx)
            {
              maxCol = cIdx;
            }
            if (minCol > cIdx)
            {
              minCol = cIdx;
            }

          }

          string val = a[0];

          if (isCol && !isRow)
          {
            // For a selection within one column, the value is repeated as one line per selected
            // cell.
            a = new string[dgv.SelectedCells.Count];

            for (int i = 0; i < dgv.SelectedCells.Count; i++)
            {
              a[i] = val;
            }
          }

          if (!isCol && isRow)
          {
            // For a selection within one row, the value gains one more tab-separated copy per
            // column in that span. For example, cells in columns 2, 3 and 4, with column 2 listed
            // first, give a span of 2, turning "5" into "5\t5\t5".
            for (int i = 0; i < maxCol - minCol + 1; i++)
            {
              s += "\t" + val;
            }

            a = s.Split('\n');
          }

        }

        int iRow1 = dgv.CurrentCell.RowIndex;
        int iCol1 = dgv.CurrentCell.ColumnIndex;
        int iRow2 = dgv.SelectedCells[0].RowIndex;
        int iCol2 = dgv.SelectedCells[0].ColumnIndex;
        iRow1 = Math.Min(iRow1, iRow2);
        iCol1 = Math.Min(iCol1, iCol2);

        // The first and last selected cells can be in either order, so both are compared against
        // the current cell to find the top-left start.
        iRow2 = dgv.SelectedCells[dgv.SelectedCells.Count - 1].RowIndex;
        iCol2 = dgv.SelectedCells[dgv.SelectedCells.Count - 1].ColumnIndex;

        iRow1 = Math.Min(iRow1, iRow2);
        iCol1 = Math.Min(iCol1, iCol2);

        if (SelCells != null)
          while (SelCells.Count < a.Length)
          {
            // Each padding entry here is a separate new SelCell.
            SelCells.Add(new EVRALIX.Controls.SelCell());
          }

        int iSuccess = 0;
        foreach (string rv in a)
        {
          // Blank lines are skipped without moving down a row.
          if (!rv.Trim().Equals(""))
          {
            if (iRow1 >= dgv.RowCount || rv.Length <= 0) { break; }

            string temp = rv.Replace("\r", "");

            // Trimming also strips leading and trailing tabs, so empty fields at either end of a
            // line are lost and the first value lands in the start column.
            temp = temp.Trim();

            // Values are separated by tabs, or by runs of two spaces when the line has no tab. Empty
            // fields between tabs are kept and skipped, so they do not move the following values.
            string[] vals = temp.Contains("\t")
              ? temp.Split('\t')
              : temp.Split(new string[] { "  " }, StringSplitOptions.RemoveEmptyEntries);

            for (int j = 0; j < vals.GetLength(0); j++)
            {
              if (iCol1 + j >= dgv.ColumnCount) { break; }
              if (vals[j].Trim() == "") { continue; }

              DataGridViewCell OneCell;
              // When whole rows are selected with row headers visible, every value goes one column
              // to the right of the start column, as long as that column exists.
              if (dgv.RowHeadersVisible && dgv.SelectedRows.Count > 0 && iCol1 + j + 1 < dgv.ColumnCount)
              {
                OneCell = dgv[iCol1 + j + 1, iRow1];
              }
              else
              {
                OneCell = dgv[iCol1 + j, iRow1];
              }

              if (!OneCell.ReadOnly)
              {
                if (OneCell.Value != null)
                {
                  if (OneCell.Value.ToString() != vals[j])
                  {
                    OneCell.Value = Convert.ChangeType(vals[j], OneCell.ValueType);
                  }
                  else
                  {
                    ++iSuccess;
                  }
                }
              }
            }

            iRow1++;
          }
        }

        DeleteEmptyRow(dgv);
      }
      catch (FormatException)
      {
        Console.WriteLine("The data you pasted is in the wrong format for the cell");
      }
    }

    /// <summary>
    /// Removes rows whose cells are all null or empty strings. Row 0 and the last row are never
    /// checked. Stepping i back after a removal rechecks the row that moved up into that index.
    /// </summary>
    public static void DeleteEmptyRow(DataGridView dgv)
    {
      for (int i = 1; i < dgv.RowCount - 1; i++)
      {
        bool isEmpty = true;
        for (int j = 0; j < dgv.Columns.Count; j++)
        {
          if (dgv.Rows[i].Cells[j].Value != null && dgv.Rows[i].Cells[j].Value.ToString() != "")
          {
            isEmpty = false;
            break;
          }
        }

        if (isEmpty)
        {
          dgv.Rows.RemoveAt(i);
          i--;
        }
      }
    }

    /// <summary>
    /// Duplicates the cell at the lowest selected row, inserting the copy just above it. Nothing
    /// happens if that row is past the SelCells list or its Use box is unchecked.
    /// </summary>
    private void btnInsert_Click(object sender, EventArgs e)
    {
      if (dgvCells.SelectedCells.Count == 0)
        return;

      List<int> RowIdxes = new List<int>();

      int MinRowIdx = -1;
      foreach (DataGridViewCell item in dgvCells.SelectedCells)
      {
        if (!RowIdxes.Contains(item.RowIndex))
        {
          RowIdxes.Add(item.RowIndex);
        }

        if (MinRowIdx < 0)
        {
          MinRowIdx = item.RowIndex;
        }
        else
        {
          MinRowIdx = MinRowIdx > item.RowIndex ? item.RowIndex : MinRowIdx;
        }
      }

      m_listCells = GetCells();
      if (MinRowIdx >= SelCells.Count || !SelCells[MinRowIdx].IsUsed)
        return;
      // m_listCells holds only used cells, so the row's position in it is the number of used rows
      // above it. For example, with rows 0 and 2 used and row 1 unused, selecting row 2 gives
      // index 1.
      int ListIdx = SelCells.Take(MinRowIdx).Count(x => x.IsUsed);
      EVRALIX.EFDC.Cell C = m_listCells[ListIdx];
      m_listCells.Insert(ListIdx, C);

      BindCelGrid();
    }

    private void btnDeleteRow_Click(object sender, EventArgs e)
    {
      Common.SystemHelpers.DataGrid.DeleteEntireRows(dgvCells);

      // The count box is updated from the grid's row count after deletion.
      txtCellCnt.Text = dgvCells.RowCount.ToString();
    }
    /// <summary>
    /// Saves the used cells as a selection set. m_listCells is refreshed from the grid first, and
    /// the chosen folder is remembered as the working folder. Any error is shown in a message box.
    /// </summary>
    private void btnExport_Click(object sender, EventArgs e)
    {
      try
      {
        SaveFileDialog sfdOut = new SaveFileDialog();
        sfdOut.Title = "Save Selected Cells";
        sfdOut.Filter = "Selection Set (*.sel)|*.sel" + "|All Files (*.*)|*.*";

        m_listCells = GetCells();
        sfdOut.InitialDirectory = FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);
        if (sfdOut.ShowDialog(this) == DialogResult.OK)
        {
          EVRALIX.EE_Selection e2 = new EVRALIX.EE_Selection();
          e2.Model = m_model;
          e2.Objects = m_listCells.Cast<object>().ToList();
          e2.SaveSelection(sfdOut.FileName);
          FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sfdOut.FileName));
        }
      }
      catch (Exception ex)
      {
        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void btnImport_Click(object sender, EventArgs e)
    {
      try
      {
        OpenFileDialog openFileDialog1 = new OpenFileDialog();
        openFileDialog1.Title = "Load Selection Set";
        openFileDialog1.Filter = "Selection Set (*.sel)|*.sel" + "|All Files (*.*)|*.*";
        openFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);
        if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
        {
          EVRALIX.EE_Selection e2 = new EVRALIX.EE_Selection();
          e2.Model = m_model;
          e2.LoadSelection(openFileDialog1.FileName);
          // Only Cell objects from the loaded selection are kept; the grid is then rebound from
          // them.
          m_listCells = e2.Objects.OfType<EVRALIX.EFDC.Cell>().ToList();
          BindCelGrid();
          FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog1.FileName));
        }
      }
      catch (Exception ex)
      {
        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void txtCellCnt_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter)
      {
        // Enter applies the count the same way as leaving the box. Suppressing the key press stops
        // it from reaching the text box.
        txtCellCnt_Leave(sender, e);
        e.SuppressKeyPress = true;
      }
    }

    private void txtCellCnt_Click(object sender, EventArgs e)
    {
    }

    private void dgvCells_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
    {
      CustomDraw.DataGridViewRowID((DataGridView)sender, e);
    }

    private void dgvCells_KeyDown(object sender, KeyEventArgs e)
    {
      if (dgvCells.Rows.Count == 0)
      {
        return;
      }

      // Tab from column 1 moves to the first cell of row 0, when that cell is visible, and starts
      // editing it.
      if (e.KeyCode == Keys.Tab && dgvCells.CurrentCell.ColumnIndex == 1)
      {
        e.Handled = true;

        DataGridViewCell C = dgvCells.Rows[0].Cells[0];
        if (C.Visible)
          dgvCells.CurrentCell = C;

        dgvCells.BeginEdit(true);
      }

      // SelCells is rebuilt from the used cells before the shared key handler runs.
      GetSelCells();
      dgvData_KeyDown(sender, e, dgvCells, SelCells);

    }
    /// <summary>
    /// Rebuilds SelCells from GetCells' result, which holds only used cells, so unchecked rows are
    /// dropped from SelCells. IDs are one-based positions, and L = ID + 1 reverses the L - 1 lookup
    /// in GetCells. A null cell (no model) gives an entry marked unused. Returns null only when
    /// GetCells returns null.
    /// </summary>
    private List<EVRALIX.Controls.SelCell> GetSelCells()
    {
      m_listCells = GetCells();
      int iCellCount = 0;
      if (m_listCells == null)
      {
        return null;
      }

      SelCells = new List<EVRALIX.Controls.SelCell>();
      foreach (var C in m_listCells)
      {
        iCellCount++;
        var cell = new EVRALIX.Controls.SelCell();
        cell.ID = iCellCount;
        cell.IsUsed = false;
        if (C != null)
        {
          cell.L = C.ID + 1;
          cell.I = C.Col;
          cell.J = C.Row;
          cell.IsUsed = true;
        }

        SelCells.Add(cell);
      }

      return SelCells;
    }
  }
}
