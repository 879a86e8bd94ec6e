/*
 * Handles edits to the SEDZLJ sediment bed setup: the number of bed layers (KB), size classes
 * (NSICM), cores and shear categories (ITBM). After each edit it resizes the core and module
 * arrays and rebuilds the erosion-rate grid and the core selector. Edits pass from the key and
 * click handlers through SedZLJModule.ResizeDataCores and the module ResizeArrays calls, then to
 * BindDvgErosions, which shows either the rate table or the equation coefficients depending on
 * m_NSEDFLUME and m_bed. Fields such as m_KB, m_ITBM, m_INCORE, m_Cores and m_core carry state
 * between handlers, and isloading is raised while the core combo box is rebound. btnApply_Click
 * gives every grid cell a core number, either from the nearest located core or from polygons read
 * from a file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using SystemHelpers = EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Fields;

namespace EVRALIX.EE
{
    public partial class frmSEDZLJInput : frmBase
    {
        /// <summary>
        ///     Resize module arrays
        /// </summary>
        /// <param name="k"></param>
        private void ResizeKB(int k)
        {
            //See  Note In ChangeKB() ... ResizeKB() is called only when k != oldKB
            if (k != m_model.KB)
            {
                // Set before the confirmation so bindings see the new KB. On Cancel, m_KB is set
                // back to m_model.KB.
                m_KB = k; //Allow forms data bind to KB during this process of checking if ok to save

                //Asking to change KB 
                if (k != m_model.KB)
                {
                    // The prompt appears only when k differs from the model's KB. On Cancel, m_KB
                    // is restored and the model and arrays stay unchanged, which ChangeKB detects
                    // by comparing m_model.KB with the requested value.
                    if (SystemHelpers.DialogService.Show(@"You have made a change in the number of sediment layers. Will need to reinitialize sediment bed!  Continue?", EE_Config.ApplicationName(), MessageBoxButtons.OKCancel) ==
                        DialogResult.Cancel)
                    {
                        m_KB = m_model.KB;
                        return;
                    }

                    //KB Changed -> Check the size of core data structures
                    SedZLJModule.ResizeDataCores(m_Cores, m_INCORE, m_KB, m_NSXD, m_ITBM);
                }

                // The model's KB is committed only after confirmation. The sediment, bed and
                // SEDZLJ arrays are then resized to the new layer count, and m_bed and m_zlj are
                // resized only when present.
                m_model.KB = m_KB;
                m_sed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff);
                if (m_bed != null) m_bed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
                if (m_zlj != null) m_zlj.ResizeArray();
            }
        }


        /// <summary>
        ///     Last Value In => new value
        /// </summary>
        private void ChangeKB()
        {
            // DataValid.NumericTextValid is given the bounds 0 and 99; on failure the error is
            // shown on errSed and nothing else changes.
            if (!DataValid.NumericTextValid(errSed, txtKB, @"KB is invalid.", null, -1, 0f, 99f)) return;

            var k = txtKB.Text.ParseTo(0);

            //See also Note in ResizeKB()
            if (k == m_KB) return; //No change

            // oldKB records whether layers were added and how many old layers can be copied into
            // the new rate array.
            var oldKB = m_KB;
            ResizeKB(k);
            // If ResizeKB was cancelled, the model still holds the old KB, so the text box is
            // reset to it and nothing is rebuilt.
            if (m_model.KB != k)
            {
                txtKB.Text = m_KB.ToString();
                return;
            }

            // The cores are sized again here, using the SEDZLJ module's INCORE count.
            SedZLJModule.ResizeDataCores(m_Cores, m_zlj.INCORE, k, m_NSXD, m_ITBM);

            // Only growth in layer count, in rate-table mode (m_NSEDFLUME == 1), rebuilds ERate.
            if (k > oldKB)
            {
                if (m_Cores != null)
                {
                    foreach (var core in m_Cores)
                    {
                        if (m_NSEDFLUME == 1)//added this to solve issue with 0 when shear category dropped off
                        {
                            //reassign the erosion rates to remap them for the new number of layers
                            ERate = new float[k, m_ITBM];
                            // Layers are copied bottom-aligned: old layer oldKB-1-i goes to new
                            // row k-1-i. For example, with oldKB=2 and k=4, i=0 writes row 3 from
                            // old layer 1 and i=1 writes row 2 from old layer 0. Rows 0 and 1, the
                            // added top layers, keep the default 0.
                            for (var i = 0; i < oldKB; i++)
                            {
                                for (var j = 0; j < m_ITBM; j++)
                                {
                                    // When the layer, its rates or the indexed rate is missing,
                                    // the else branch writes 0 instead of a copied value.
                                    if (core.Layers[i]?.ErosionRates?.ErosionRate[j] != null && core.Layers[i]?.ErosionRates?.ErosionRate.Count > oldKB - i - 1)
                                        ERate[k - i - 1, j] = (float)core.Layers[oldKB - i - 1]?.ErosionRates?.ErosionRate[j];
                                    else
                                        ERate[k - i - 1, j] = 0;
                                }
                            }
                        }
                    }
                }
            }

            // The erosion grid is rebound before m_KB is set to k.
            BindDvgErosions();

            m_KB = k;

            // A value of -1 means no core is selected, which skips the rebind below.
            var icore = (cbxCore.Items.Count > 0 && cbxCore.SelectedIndex >= 0) ? cbxCore.SelectedIndex : -1;

            // The combo box is refilled from a fresh snapshot of m_Cores, and the previous
            // selection is restored. m_core is then reloaded from m_Cores so that both core grids
            // show the resized layers.
            if (icore >= 0 && icore < m_Cores.Count)
            {
                var i1 = icore;
                icore = -1;

                m_core = null;
                isloading = true;
                cbxCore.DataSource = null;
                cbxCore.DisplayMember = nameof(SedzljCore.ID);
                cbxCore.DataSource = m_Cores.ToList();
                isloading = false;

                icore = i1;
                cbxCore.SelectedIndex = icore;
                m_core = m_Cores[icore];

                BindDgvCore0(m_core, m_SedClasses.ClassList);
                BindDgvCore1(m_core);
            }
        }

        //Number of Sediment Classes
        private void tbxSED203_KeyDown(object sender, KeyEventArgs e)
        {
            // A null event lets code call the handler directly to apply the value; from the
            // keyboard, only Enter applies it.
            if ((e == null) || (e.KeyCode == Keys.Enter))
            {
                // NSICM is checked against the bounds 0 and 1000 before parsing, and an unchanged
                // value returns early.
                if (!DataValid.NumericTextValid(errSed, tbxSED203, @"NSICM is invalid.", null, -1, 0f, 1000f)) return;
                var nsicm = tbxSED203.Text.ParseTo(0);

                if (nsicm == m_NSICM) return;

                m_NSICM = nsicm;
                dgvSed1.Rows.Clear();
                // The rows are rebuilt from the first m_NSICM active-deposited classes, so Classes
                // needs at least that many entries. "g7" writes seven significant digits.
                for (int i = 0; i < m_NSICM; i++)
                {
                    dgvSed1.Rows.Add(new object[] { i + 1, m_zlj.ControlData.ActiveDeposited.Classes[i].EffectiveDiameter.ToString("g7"), m_zlj.ControlData.ActiveDeposited.Classes[i].TauCritical.ToString("g7") });
                }

                dgvSed1.Columns[0].ReadOnly = true;
                dgvSed1.RowHeadersVisible = false;

                BindDvgErosions();
            }
        }

        private void txtnSedCore_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e == null) || (e.KeyCode == Keys.Enter))
            {
                // The selection is captured before the combo box is cleared, because clearing the
                // DataSource resets SelectedIndex.
                var LICORENo = cbxCore.SelectedIndex; //saves the last selected core index

                // A failed parse leaves m_INCORE at 0, which disables the core combo box.
                int.TryParse(txtnSedCore.Text, out m_INCORE);

                cbxCore.Enabled = m_INCORE > 0;

                SedZLJModule.ResizeDataCores(m_Cores, m_INCORE, m_KB, m_NSXD, m_ITBM);

                if (m_Cores == null) return;

                isloading = true;
                cbxCore.DataSource = null; //Clear list
                isloading = false;
                cbxCore.DisplayMember = nameof(SedzljCore.ID);
                cbxCore.DataSource = m_Cores.ToList();

                // When cores exist but none was selected, the first core is chosen.
                if (m_INCORE > 0 && LICORENo < 0) LICORENo = 0;

                if (LICORENo >= 0 && LICORENo < m_Cores.Count)
                {
                    cbxCore.SelectedIndex = LICORENo;
                }

                // nudCoreIdx is one-based. With no cores, LICORENO stays -1, so Minimum, Maximum
                // and Value all become 0.
                nudCoreIdx.Minimum = m_Cores.Count > 0 ? 1 : 0;
                nudCoreIdx.Maximum = m_Cores.Count;
                if (LICORENo + 1 <= nudCoreIdx.Maximum)
                {
                    nudCoreIdx.Value = LICORENo + 1;
                }

                tbxCoreCnt.Text = m_Cores.Count.ToString();
                BindDvgErosions();
            }
        }

        /// <summary>
        /// Sets the number of shear categories (ITBM) and resizes every core's rate storage to it
        /// before rebinding.
        /// </summary>
        private void tbxSED204_KeyDown(object sender, KeyEventArgs e)//Shear Cats
        {
            if ((e == null) || (e.KeyCode == Keys.Enter))
            {
                // ITBM is checked against the bounds 0 and 1000, and an unchanged value returns
                // early.
                if (!DataValid.NumericTextValid(errSed, tbxShearCats, @"ITBM is invalid.", null, -1, 0f, 1000f)) return;
                var crs = tbxShearCats.Text.ParseTo(0);

                if (crs == m_ITBM) return;

                m_ITBM = crs;

                SedZLJModule.ResizeDataCores(m_Cores, m_INCORE, m_KB, m_NSXD, m_ITBM);

                BindDvgErosions();

                var icore = cbxCore.SelectedIndex;

                // When a core is selected, the combo box is refilled, the same index is reselected
                // and m_core is reloaded, so that the core grid reflects the new category count.
                if (icore >= 0 && icore <= m_Cores.Count)
                {
                    isloading = true;
                    cbxCore.DataSource = null;
                    cbxCore.DisplayMember = nameof(SedzljCore.ID);
                    cbxCore.DataSource = m_Cores.ToList();
                    isloading = false;

                    cbxCore.SelectedIndex = icore;
                    m_core = m_Cores[icore];

                    BindDvgErosions();
                    BindDgvCore1(m_core);
                }
            }
        }

        //Flume
        private bool ErosionRates_QC(int i, int j, bool isMsg)
        {
            // Column 0 holds sizes and column 1 the first shear category, which has no left
            // neighbour to compare against. Header cells arrive with an index of -1. All of these
            // pass unchecked.
            if ((j < 2) || (i < 0)) return true;

            var e_l = 0f; //Left
            var e_r = 0f; //Right
            var e_a = 0f; //above
            var e_b = 0f; //below

            string msg = "";

            bool ok;

            // If parsing fails, e_this is 0, which is then flagged as non-positive.
            float.TryParse(dgvErosion.Rows[i].Cells[j].Value.ToString(), out var e_this);

            // Each neighbour starts at the cell's own value, so a neighbour missing at a grid edge
            // always satisfies its comparison.
            var newValue = e_this;
            e_b = newValue;
            e_a = newValue;
            e_r = newValue;
            e_l = newValue;

            if (j >= 1) float.TryParse(dgvErosion.Rows[i].Cells[j - 1].Value.ToString(), out e_l);

            if (j < dgvErosion.ColumnCount - 1) float.TryParse(dgvErosion.Rows[i].Cells[j + 1].Value.ToString(), out e_r);

            if (i >= 1) float.TryParse(dgvErosion.Rows[i - 1].Cells[j].Value.ToString(), out e_a);

            if (i < dgvErosion.RowCount - 1) float.TryParse(dgvErosion.Rows[i + 1].Cells[j].Value.ToString(), out e_b);

            var style = dgvErosion.Rows[i].Cells[j].Style;

            // Zero or negative rates are coloured yellow and fail without a message.
            if (e_this <= 0.0f)
            {
                style.BackColor = Color.Yellow;
                dgvErosion.Rows[i].Cells[j].Style = style;
                return false;
            }

            // The check passes when left <= this <= right and below <= this <= above. For example,
            // left 2, this 3, right 5, above 4 and below 1 pass. With above = 2.5, the same cell
            // fails and turns yellow.
            if (e_this >= e_l && e_this <= e_r && e_this >= e_b && e_this <= e_a)
            {
                style.BackColor = Color.White;
                dgvErosion.Rows[i].Cells[j].Style = style;
                ok = true;
            }
            else
            {
                style.BackColor = Color.Yellow;
                dgvErosion.Rows[i].Cells[j].Style = style;
                ok = false;
                msg = @"Erosion Rates do not increase for each higher shear category Or Erosion Rates do not decrease for each higher grainsize.";
                // The grid events pass isMsg = false, so they only colour the cell; a dialog
                // appears only for callers that pass true.
                if (isMsg) SystemHelpers.DialogService.Show(msg);
            }

            return ok;
        }

        /// <summary>
        /// Enter renames the core at the icore field to the typed text, then rebinds the combo box
        /// so that the new ID is displayed.
        /// </summary>
        private void cbxCore_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Enter) && icore < m_Cores.Count)
            {
                m_Cores[icore].ID = cbxCore.Text;
                isloading = true;
                cbxCore.DataSource = null;
                cbxCore.DisplayMember = nameof(SedzljCore.ID);
                cbxCore.DataSource = m_Cores.ToList();
                isloading = false;
                cbxCore.SelectedIndex = icore;
            }
        }

        private void nudCoreIdx_ValueChanged(object sender, EventArgs e)
        {
            // Changes made while the combo box is rebinding are ignored.
            if (isloading) return;

            // The one-based spinner value is mapped to the zero-based combo index.
            if ((int)nudCoreIdx.Value <= m_Cores.Count)
            {
                cbxCore.SelectedIndex = (int)nudCoreIdx.Value - 1;
            }
        }

        private void dgvErosion_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            // QC runs only in rate-table mode. Running it on paint as well as on cell leave keeps
            // the colours current whenever the grid redraws.
            if (m_NSEDFLUME == 1) ErosionRates_QC(e.RowIndex, e.ColumnIndex, false);
        }

        private void dgvErosion_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (m_NSEDFLUME == 1) ErosionRates_QC(e.RowIndex, e.ColumnIndex, false);
        }

        private void cmdBedMap_Click(object sender, EventArgs e)
        {
            // Interpolation works on a copy, so a cancelled dialog leaves the copy equal to the
            // current BedMap.
            var values = new float[m_bed.BedMap.Length];
            Array.Copy(m_bed.BedMap, values, m_bed.BedMap.Length);

            var frmInterp = new frmInterp2D(m_model.Grid, values)
            {
                Text = $@"{Constants.InterpolationFormTitle}: {"BedMap - Hard Bottom Mapping"}"
            };
            Utilities.SetControlCenter(this, frmInterp);
            if (frmInterp.ShowDialog(this) == DialogResult.OK) values = frmInterp.Results;


            // The interpolated values are thresholded at 0.5 into 0 or 1; for example, 0.49
            // becomes 0 and 0.5 becomes 1.
            for (var i = 0; i < m_model.Grid.LC; i++)
                if (values[i] < .5) m_bed.BedMap[i] = 0;
                else m_bed.BedMap[i] = 1;
        }

        private void dgvCore1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (m_NSEDFLUME == 1)
            {
                // The shear stresses read from the core grid are written into row 0 of the erosion
                // grid, in columns 1 to ITBM.
                var tau = GetCoreTau();

                for (int i = 0; i < m_ITBM; i++)
                {
                    dgvErosion.Rows[0].Cells[i + 1].Value = tau[i].ToString("g7");
                }
            }
        }

        private void dgvSed1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            GetDgvSed1(); //on change of effective size, recalc hiding
            BindDvgErosions();
            BindDgvCore1(m_core); //as effective diameter changes the hiding calc changes and that forces an update of core mass.
        }

        private void dgvSed_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Reads the class grid first, so that the core grid and class maximum are rebound from
            // the updated classes.
            GetDgvSed();
            BindDgvCore0(m_core, m_SedClasses?.ClassList);
            BindClassMax();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // ncnt counts the cores that have usable coordinates in nearest-core mode.
            int ncnt = 0;
            if (m_Cores == null) return;

            if (m_core != null)
            {
                // The current core's grid edits are saved into m_core before cells are assigned.
                GetCore(m_core, 0);
            }

            // Mode 0 assigns each cell the nearest core; mode 1 uses polygons from SNL_CoreICFile.
            m_zlj.SNL_CoreAssignment = rbnCoreIC1.Checked ? 0 : 1;

            if (m_zlj.SNL_CoreAssignment > 1)
            {
                SystemHelpers.DialogService.Show("Assignment method not selected.  ");
                return;
            }

            m_zlj.SNL_CoreICFile = tbxDSM.Text;
            // A failed parse makes the default core 0, which polygon mode rejects below.
            int.TryParse(txtDefaultCore.Text, out m_zlj.SNL_DefaultCore);

            rbnCoreIC1.Checked = m_zlj.SNL_CoreAssignment == 0;

            try
            {
                if (m_zlj.SNL_CoreAssignment == 0) // Core assigment based on nearest X and Y coordinates of the core
                {
                    foreach (var core in m_Cores)
                    {
                        // A core counts as located only when both X and Y are nonzero; a core with
                        // either coordinate at zero is left out of the nearest search.
                        if (core.X != 0.0 && core.Y != 0.0) ncnt += 1;
                    }

                    if (ncnt < 1)
                    {
                        SystemHelpers.DialogService.Show(@"No valid core coordinates were found, i.e. all X and Y coordinates are zero.  Aborting Assignment.");
                        return;
                    }
                    else
                    {
                        // For each cell, disibf is reset and the nearest located core's zero-based
                        // position is kept in jmin, then stored one-based. For example, with cores
                        // at (10,10) and (50,50), a cell centred at (20,20) has distances of 14.1
                        // and 42.4, so it gets 1. n counts skipped cores too, so jmin indexes
                        // m_Cores directly.
                        var disibf = double.MaxValue; //initial number
                        var jmin = 0;
                        var n = 0;
                        var n2 = 0;
                        // LCORENO has LC entries and is filled in the order the grid enumerates
                        // its cells, with n2 as the position.
                        LCORENO = new int[m_model.Grid.LC];

                        double disloc = 0;

                        foreach (Cell cell in m_model.Grid.Cells)
                        {
                            n = 0;
                            disibf = double.MaxValue;

                            foreach (var core in m_Cores)
                            {
                                if (core.X != 0.0 && core.Y != 0.0)
                                {
                                    disloc = Math.Sqrt(Math.Pow(cell.Xc - core.X, 2) + Math.Pow(cell.Yc - core.Y, 2));

                                    if (disloc < disibf)
                                    {
                                        disibf = disloc;
                                        jmin = n;
                                    }
                                }

                                n = n + 1;
                            }

                            LCORENO[n2] = jmin + 1;
                            n2 = n2 + 1;
                        }
                    }
                }
                else //Polygon based assignment
                {
                    if (File.Exists(m_zlj.SNL_CoreICFile))
                    {
                        var olay = new OverlayLayer()
                        {
                            Type = LayerType.Polygon
                        };

                        // The polygons are loaded from the chosen file; a file with no objects
                        // aborts the assignment.
                        olay.LoadFromFile(m_zlj.SNL_CoreICFile);

                        if (olay.Objects.Count < 1)
                        {
                            SystemHelpers.DialogService.Show(@"No Valid Polygons found!  Aborting.");
                            return;
                        }

                        int idx = -1;

                        //NOTE: we are allowing mulitple polygon names to be the same and using all the polygons with the same name
                        //..... to assign the same core number.  This could be different to the CMS vesion that neglects repeated names?
                        string name = "";
                        // lst, list and lstngr run in parallel, one entry per polygon: the
                        // polygon, its display name and its resolved one-based core number, where
                        // 0 means unresolved.
                        var list = new List<string>();
                        var lstngr = new List<int>();
                        int n = 0;
                        int nmatched = 0;

                        var lst = new List<Polyline3D>();


                        foreach (var O in olay.Objects)
                        {
                            if (O is Polyline3D poly)
                            {
                                lst.Add(O as Polyline3D);

                                name = string.IsNullOrWhiteSpace(poly.Name) ? $@"Core_{n + 1}" : poly.Name;
                                list.Add(name);

                                idx = -1;
                                //Try to match the name of the polygon to the core ID
                                for (int i = 0; i < m_Cores.Count; i++)
                                {
                                    if ((O as Polyline3D).Name.ToLower() == m_Cores[i].ID.ToLower())
                                    {
                                        nmatched = nmatched + 1;
                                        idx = i;
                                        lstngr.Add(i + 1);
                                        break;
                                    }
                                }

                                if (idx == -1)
                                {
                                    // Otherwise, the separators ":", "-", ";" and ">" become
                                    // spaces, and the name is split on whitespace and commas. The
                                    // first token that parses to a number in 1..core count is
                                    // used. For example, "Core-3" becomes the tokens "Core" and
                                    // "3", which resolves to core 3.
                                    list[n] = list[n].Replace(@":", @" ");
                                    list[n] = list[n].Replace(@"-", @" ");
                                    list[n] = list[n].Replace(@";", @" ");
                                    list[n] = list[n].Replace(@">", @" ");

                                    string[] split = Regex.Split(list[n].Trim(), @"[\s,]+");

                                    for (int i = 0; i < split.Length; i++)
                                    {
                                        int.TryParse(split[i], out idx);

                                        if (idx > 0 && idx <= m_Cores.Count)
                                        {
                                            nmatched = nmatched + 1;
                                            lstngr.Add(idx);
                                            break;
                                        }
                                        else if (split[i].ToLower().IndexOf(@"core") > 0 && split[i].Length > 10)
                                        {
                                            int.TryParse(split[i].Substring(5, 10), out idx);

                                            if (idx > 0 && idx <= m_Cores.Count)
                                            {
                                                nmatched = nmatched + 1;
                                                lstngr.Add(idx);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // A 0 is appended when nothing matched, which keeps lstngr aligned
                                // with lst.
                                if (lstngr.Count < lst.Count) lstngr.Add(0);

                                n++;
                            }
                        }

                        // The assignment stops if no polygon resolved to a core.
                        if (nmatched < 1)
                        {
                            SystemHelpers.DialogService.Show("The Core ID's contained in the file could not be interpreted as a core number. Change the ID to just the core number or a simple ID, e.g. 'Core 2'");
                            return;
                        }

                        // The default core must lie in 1..core count, because every cell not
                        // covered by a polygon receives it.
                        idx = m_zlj.SNL_DefaultCore;

                        if (idx < 1 || idx > m_Cores.Count)
                        {
                            SystemHelpers.DialogService.Show("Bad Default SEDZLJ Core!");
                            return;
                        }
                        else
                        {
                            // Every cell starts at the default core, and the polygon loop
                            // overrides cells whose centres fall inside a resolved polygon.
                            LCORENO = new int[m_model.Grid.Cells.Count];

                            for (int i = 0; i < m_model.Grid.LC; i++)
                            {
                                LCORENO[i] = m_zlj.SNL_DefaultCore;
                            }

                            for (int j = 0; j < m_model.Grid.LC; j++)
                            {
                                var cell = m_model.Grid.Cells[j];

                                for (int i = 0; i < lst.Count; i++)
                                {
                                    if (Geometry.InsidePolygon(cell.Xc, cell.Yc, lst[i]))
                                    {
                                        // lstngr holds 0 for a polygon whose name did not
                                        // resolve, so such a polygon is skipped.
                                        // The first polygon that contains the cell centre wins.
                                        if (lstngr[i] > 0)
                                        {
                                            LCORENO[j] = lstngr[i];
                                            break;
                                        }
                                    }

                                }
                            }

                        }
                    }
                }


                SystemHelpers.DialogService.Show(@"Finished Core Cell Assignments");
            }

            catch (Exception ex)
            {
                // Any exception is reported with its message, and LCORENO may already be partly
                // filled.
                SystemHelpers.DialogService.Show(@"Failed Core Cell Assignments! " + ex.Message);
            }
        }

        private void rbnERateTable_Click(object sender, EventArgs e)
        {
            // Switches to rate-table mode and shows the shear-category inputs; btnAssignIC follows
            // the rbnERateEq3 state.
            m_NSEDFLUME = 1;
            SetGrids();
            lblShearCats.Visible = true;
            tbxShearCats.Visible = true;
            btnAssignIC.Enabled = rbnERateEq3.Checked;
        }

        private void BindDvgErosions()
        {
            // The equation view is used only when bed data exists and m_NSEDFLUME is above 1;
            // otherwise the rate table is shown.
            if (m_bed != null && m_NSEDFLUME > 1)
            {
                BindDvgErosionEq();
            }
            else
            {
                BindDvgErosionTab();
            }
        }

        private void BindDvgErosionTab()
        {
            // The table has a size column plus one column per shear category, but only for
            // categories that have an entry in ShearStressApplied.
            DataTable dataTable = new DataTable("dvgErosion");

            dataTable.Columns.Add("Size (μm)");

            int i, j;
            for (j = 0; j < m_ITBM; j++)
            {
                if (j < m_zlj.ControlData.ShearStressApplied.Count)
                {
                    // With cores present, the header shows the applied shear; otherwise it shows
                    // j*100. For example, j=2 gives "Shear_3:\n200 (dynes/cm²)".
                    if (m_INCORE > 0)
                        dataTable.Columns.Add("Shear_" + (j + 1) + ":\n" + m_zlj.ControlData.ShearStressApplied[j].ToString("g7") + " (dynes/cm²)");
                    else
                        dataTable.Columns.Add("Shear_" + (j + 1) + ":\n" + j * 100 + " (dynes/cm²)");
                }
            }


            //Add rows
            DataRow dataRow = null;
            for (i = 0; i < m_NSICM; i++)
            {
                dataRow = dataTable.NewRow();
                dataTable.Rows.Add(dataRow);
            }
            for (i = 0; i < m_NSICM; i++)
            {
                dataTable.Rows[i][0] = m_zlj.ControlData.ActiveDeposited.Classes[i].EffectiveDiameter.ToString("g7");

                for (j = 0; j < m_ITBM; j++)
                {
                    // Categories without a header column are skipped, so the row is not indexed
                    // past the table.
                    if ((j + 1) < dataTable.Columns.Count)
                    {
                        dataTable.Rows[i][j + 1] = m_zlj.ControlData.ActiveDeposited.Classes[i].ErosionRates[j].ToString("g7");
                    }
                }
            }

            //Bind
            dgvErosion.AutoGenerateColumns = true;
            dgvErosion.DataSource = dataTable;
            if (dgvErosion.Columns.Count>0)
            {
                dgvErosion.Columns[0].Width = 70;
                dgvErosion.Columns[0].ReadOnly = true;
            }
            dgvErosion.RowHeadersVisible = false;

            foreach (DataGridViewColumn col in dgvErosion.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // A taller header fits the two-line shear labels.
            dgvErosion.ColumnHeadersHeight = 50;
        }


        private void btnAssignIC_Click(object sender, EventArgs e)
        {
            // GetValues runs first, so the initial-condition dialog receives the current KB and
            // class counts.
            GetValues();

            var frm = new frmIC_SedBed(m_model, m_KB, m_NSED, m_NSND, m_ClassMax, null);

            Utilities.SetControlCenter(this, frm);

            frm.ShowDialog();

        }

        private void tbxShearCats_TextChanged(object sender, EventArgs e)
        {
            // Unlike the Enter handler, every keystroke here re-parses ITBM (0 if invalid),
            // resizes the cores and reshapes ERate to KB x ITBM.
            int.TryParse(tbxShearCats.Text, out m_ITBM);

            SedZLJModule.ResizeDataCores(m_Cores, m_INCORE, m_KB, m_NSXD, m_ITBM);

            ArrayResize.Resize2D(ref ERate, m_KB, m_ITBM);
        }


        private void cbxBank_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only selections made while the combo box has focus are handled, so programmatic
            // changes are ignored.
            if (cbxBank.Focused)
            {
                switch (cbxBank.SelectedIndex)
                {
                    case 0://OGA 
                        break;

                    case 1://LEFT

                        break;

                    case 2://RIGHT

                        break;
                }
            }
        }

        private void BindDvgErosionEq()
        {
            // The equation view has one row per size class, holding the multiplier A, the exponent
            // n and the maximum rate. The "Layer" label set first is overwritten by the effective
            // diameter in the second loop.
            var dataTable = new DataTable("dvgErosion");

            dataTable.Columns.Add("Size (μm)");
            dataTable.Columns.Add("Erosion Multiplier (A)");
            dataTable.Columns.Add("Erosion Exponent (n)");
            dataTable.Columns.Add("Maximum Erosion Rate (cm/s)");


            DataRow dataRow = null;
            for (var i = 0; i < m_NSICM; i++)
            {
                dataRow = dataTable.NewRow();
                dataRow[0] = "Layer " + (i + 1);
                dataTable.Rows.Add(dataRow);
            }

            for (var j = 0; j < m_NSICM; j++)
            {
                dataTable.Rows[j][0] = m_zlj.ControlData.ActiveDeposited.Classes[j].EffectiveDiameter.ToString("g7");
                dataTable.Rows[j][1] = m_zlj.ControlData.ActiveDeposited.Classes[j].ExpMultiplier.ToString("g7");
                dataTable.Rows[j][2] = m_zlj.ControlData.ActiveDeposited.Classes[j].ExpExponent.ToString("g7");
                dataTable.Rows[j][3] = m_zlj.ControlData.ActiveDeposited.Classes[j].MaxErosionRate.ToString("g7");
            }

            //Bind
            dgvErosion.AutoGenerateColumns = true;
            dgvErosion.DataSource = dataTable;
            dgvErosion.Columns[0].Width = 70;
            dgvErosion.Columns[0].ReadOnly = true;
            dgvErosion.RowHeadersVisible = false;

            foreach (DataGridViewColumn col in dgvErosion.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        private void cbxFldERate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The edit button is enabled only for a selection past the first entry.
            btnFldERate.Enabled = cbxFldERate.SelectedIndex > 0;
        }

        private void btnFldERate_Click(object sender, EventArgs e)
        {
            // The current field number is passed by ref to EditField, which may change it; the
            // result is then written back into the JSON input data.
            var fieldnum = m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.SedzljErosionRate;
            EditField(ref m_model.SedZLJ_ERate, ref fieldnum, FieldDataType.SedZLJ);

            m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.SedzljErosionRate = fieldnum;
        }
    }
}
