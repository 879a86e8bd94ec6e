using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.Common;
using System.Linq;

using Utilities = EVRALIX.Common.Utilities;

namespace EVRALIX.EE
{
    public partial class frmSEDZLJInput : frmBase
    {
        /// <summary>
        /// Validation runs only when sediment transport passes its own check. All warnings are
        /// gathered into one dialog so a single pass reports every issue.
        /// </summary>
        private void CheckQC(SedZLJModule sedzlj)
        {
            if (m_model.SedimentModule.CheckSedimentTransport() == false)
            {
                return;
            }
            if (sedzlj.INCORE < 1)
            {
                SystemHelpers.DialogService.Show("No cores defined.  You must finish SEDZLJ configuration before you can run the model.");
                return;
            }
            else if (sedzlj.INCORE == 1)
            {
                // With exactly one core, spatially varying beds make no sense. The default core is
                // forced to 1 and VAR_BED is turned off.
                sedzlj.SNL_DefaultCore = 1;
                sedzlj.VAR_BED = 0;
            }

            string message = "";
            float ssgmin;
            float bedsizemin;
            float ssgmax;
            float bedsizemax;

            bool changeERATE__ = false;
            for (var icm = 0; icm < sedzlj.NSICM; icm++)
            {
                //make sure erosion rates for each size bed class are increasing with size.  This is a polite fail	 
                for (int ip = 1; ip < sedzlj.ITBM; ip++)
                {
                    // This compares an element with itself, so the loop never breaks and changes
                    // nothing.
                    if (sedzlj.ERATEND[ip, icm] > sedzlj.ERATEND[ip, icm]) break;
                }
            }
            for (int s = 0; s < sedzlj.INCORE; s++)
            {
                for (int k = 0; k < m_model.KB; k++)
                {
                    // Layers 1 and 2 (k = 0 and 1) are the active and deposited layers computed by
                    // the model. Any given thickness for them is flagged.
                    if (k < 2)
                    {
                        if (sedzlj.Cores[s].LayerThick[k] != 0)
                        {
                            message += $@"Core: {s + 1} Layers 1 and 2 are reservered for computations as the active layers.Zero the layer thickness for layer ";
                        }
                    }
                    else if (k > 1)
                    {
                        // changeERATE__ is used here as a "some thicker layer above was seen"
                        // flag. A zero layer below a non-zero one is reported as a gap.
                        if (changeERATE__ && sedzlj.Cores[s].LayerThick[k] == 0 && sedzlj.Cores[s].LayerThick[k - 1] > 0)
                        {
                            message += $@"Core: {s + 1} Zero thickness was found for layer [{k + 1}] Should not have zero thickness layers between layers with thicknesses > 0.";
                        }
                        if (sedzlj.Cores[s].LayerThick[k - 1] > 0)
                        {
                            changeERATE__ = true;
                        }
                    }
                }
            }
            //get min and max bed sediment classes in mm
            ssgmin = float.MaxValue;
            // SedimentModule is cast to the concrete type. Any other implementation throws here.
            foreach (var clss in ((SedimentModule)m_model.SedimentModule).Classes)
            {
                ssgmin = Math.Min(ssgmin, clss.D50);
            }
            bedsizemin = float.MaxValue;
            for (var icm = 0; icm < sedzlj.NSICM; icm++)
            {
                bedsizemin = Math.Min(bedsizemin, (float)sedzlj.SCND[icm]);
            }
            // With no classes or NSICM = 0 the min/max stay at the float extremes, so these
            // comparisons do not warn.
            if (bedsizemin > ssgmin)
            {
                message = message + "  The minimum bed size class is larger than the sediments that can be eroded and transported by bedload and suspended load. Recommend increasing the size range of the sediment bed classes or increase the number of bed classes.";
            }


            //now with max
            ssgmax = float.MinValue;
            foreach (var clss in ((SedimentModule)m_model.SedimentModule).Classes)
            {
                ssgmax = Math.Max(ssgmax, clss.D50);
            }
            bedsizemax = float.MinValue;
            for (var icm = 0; icm < sedzlj.NSICM; icm++)
            {
                bedsizemax = Math.Max(bedsizemax, (float)sedzlj.SCND[icm]);
            }
            if (ssgmax > bedsizemax)
            {
                message = message + "  The maximum bed size class is larger than the sediments that can be eroded and transported by bedload and suspended load. Recommend increasing the size range of the sediment bed classes or increase the number of bed classes.";
            }

            //no zero erosion rates allowed
            for (var s = 0; s < sedzlj.INCORE; s++)
            {
                changeERATE__ = false;
                for (int k = 0; k < m_model.KB; k++)
                {
                    for (var icm = 0; icm < sedzlj.ITBM; icm++)
                    {
                        // Zero or negative erosion rates are clamped to 1e-12 over the KB × ITBM
                        // range, so later ratios or logs never see zero.
                        if (sedzlj.ERATEND[k, icm] <= 0)
                        {
                            sedzlj.ERATEND[k, icm] = 1.0E-12f;
                        }
                    }
                }
                if (!changeERATE__)
                {
                    // This is added once per core, whether or not any rate was clamped. The {0}
                    // placeholder is never filled.
                    message += @"  One or more erosion rates for Core [{0}] sediments is zero.  Setting to 1.0E-12";
                }
                changeERATE__ = true;
            }
            if (message.Length > 0)
            {
                SystemHelpers.DialogService.Show("Warnings for SEDZLJ Parameters: {0}", message);
            }
        }

        private void frm_SedInput_Load(object sender, EventArgs e)
        {
            var tooltip = new System.Windows.Forms.ToolTip();
        }

        /// <summary>
        /// The first two checks pass -1 and the rest pass 0 as the last argument to
        /// NumericTextValid. The first failure stops validation.
        /// </summary>
        private bool ValidateGeneral()
        {
            int i = -1;
            if (!DataValid.NumericTextValid(errSed, txtKB, "# of Bank/Channel Pairs is invalid.", tabSEDZLJ, i))
            {
                return false;
            }
            if (!DataValid.NumericTextValid(errSed, txtNSXD, "# Cohesives is invalid.", tabSEDZLJ, i))
            {
                return false;
            }
            i = 0;
            if (!DataValid.NumericTextValid(errSed, txtStartSedTran, "# of Bank/Channel Pairs is invalid.", tabSEDZLJ, i))
            {
                return false;
            }
            if (!DataValid.NumericTextValid(errSed, txtDepWCLimit, "# of Time Series is invalid.", tabSEDZLJ, i))
            {
                return false;
            }
            if (!DataValid.NumericTextValid(errSed, txtMinHPUpdate, "Sediment Timestep is invalid.", tabSEDZLJ, i))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Loads model settings into the controls. The selection index i is fixed at 0, so the
        /// first core is always shown.
        /// </summary>
        private void SetValues()
        {

            var i = 0;

            SedimentBed sedbed = m_bed;
            SedZLJModule sedzlj = m_model.SedZLJ;

            chkActivate.Checked = m_model.IsCohesiveOn && m_NSEDFLUME > 0;
            grbErateOpt.Enabled = m_model.IsCohesiveOn && m_NSEDFLUME > 0;
            if (m_NSEDFLUME == 3) //Hydro
            {
                rbnERateEq3.Checked = true;
                lblShearCats.Visible = false;
                tbxShearCats.Visible = false;
            }
            else if (m_NSEDFLUME == 2)
            {
                rbnERateEq2.Checked = true;
                lblShearCats.Visible = false;
                tbxShearCats.Visible = false;
            }
            else
            {
                rbnERateTable.Checked = true;
                lblShearCats.Visible = true;
                tbxShearCats.Visible = true;
            }
            btnAssignIC.Enabled = rbnERateEq3.Checked;
            chkBedMap.Checked = m_model.SedimentBed.ISBEDMAP > 0;
            txtMaxThickness.Text = m_model.SedORG.HBEDMAX.ToString();
            txtStartSedTran.Text = m_bed.SEDSTART.ToString();
            chkAD.Checked = (m_model.ISTOPT[6] > 0);
            chkDebug.Checked = (m_model.SedORG.ISDTXBUG > 0);
            txtSedStep.Text = m_bed.SEDSTEP.ToString();

            if (sedzlj != null)
            {
                chkIMORPH.Checked = m_model.IsMorphologyOn;
                chkBedload.Checked = sedzlj.NCALC_BL > 0;
                chkBedSlope.Checked = sedzlj.ISSLOPE > 0;
                chkVarBed.Checked = sedzlj.VAR_BED > 0;
                chkBLBCs.Checked = sedzlj.NCALC_BL > 1;
                chkHotstart.Checked = sedzlj.IHTSTRT > 0;
                txtDepWCLimit.Text = sedzlj.MAXDEPLIMIT.ToString();
                txtMinHPUpdate.Text = sedzlj.HPMIN.ToString();
                tbxShearCats.Text = sedzlj.ITBM.ToString();
                txtSED214.Text = sedzlj.Bedload_Cutoff.ToString();
                tbxSED203.Text = sedzlj.NSICM.ToString();
                // Bank erosion options outside 0 to 2 are reset to 0 before indexing the combo,
                // which would otherwise throw.
                if (m_model.SedORG.ISBKERO < 0 || m_model.SedORG.ISBKERO > 2)
                {
                    m_model.SedORG.ISBKERO = 0;
                }
                cbxBank.SelectedIndex = m_model.SedORG.ISBKERO;

                txtBanknPair.Text = sedbed.NBEPAIR.ToString();
                txtBanknSer.Text = sedbed.NBESER.ToString();
                // A ZBSKIN of 0 means the default roughness. The box then shows 65 and is locked.
                chkSkinFiction.Checked = sedzlj.ZBSKIN == 0;
                if (chkSkinFiction.Checked)
                {
                    txtSkinFiction.Enabled = false;
                    txtSkinFiction.Text = "65";
                }
                else
                {
                    txtSkinFiction.Enabled = true;
                    txtSkinFiction.Text = sedzlj.ZBSKIN.ToString();
                }
                chkTauConst.Checked = sedzlj.TAUCONST > 0;
                if (!chkTauConst.Checked)
                {
                    txtTauConst.Enabled = false;
                    txtTauConst.Text = "0";
                }
                else
                {
                    txtTauConst.Enabled = true;
                    txtTauConst.Text = sedzlj.TAUCONST.ToString();
                }
                rbnFormat1.Checked = sedzlj.CF_Format == 2; //else default, which is CF_Format==1
                txtLayerActive.Text = sedzlj.LayerMultiplier.ToString();


                //infinite core feature
                txtnSedCore.Text = sedzlj.INCORE.ToString();
                if (m_zlj.Cores != null)
                {
                    // isloading stops handlers from reacting while the combo is rebound.
                    isloading = true;
                    cbxCore.DataSource = m_zlj.Cores.ToList();
                    isloading = false;
                    if (i < cbxCore.Items.Count)
                    {
                        cbxCore.SelectedIndex = i;
                    }
                    if (i < m_Cores.Length)
                    {
                        m_core = m_Cores[i];
                        SetCore(m_core);
                    }

                    tbxCoreCnt.Text = m_zlj.Cores.Length.ToString();
                    // The spinner is 1-based. With no cores its minimum is 0 so that Maximum can
                    // also be 0.
                    nudCoreIdx.Minimum = m_Cores.Length == 0 ? (decimal)0 : (decimal)1;
                    nudCoreIdx.Maximum = m_Cores.Length;
                    if ((i + 1) <= nudCoreIdx.Maximum)
                        nudCoreIdx.Value = (decimal)(i + 1);

                    if (i < m_zlj.Cores.Length)
                    {
                        txtCore_WCDensity.Text = m_zlj.Cores[i].WaterDens.ToString();
                        txtCore_BedDensity.Text = m_zlj.Cores[i].SedDens.ToString();
                        txtEasting.Text = m_zlj.Cores[i].X.ToString();
                        txtNorthing.Text = m_zlj.Cores[i].Y.ToString();
                    }
                }

                tbxDSM.Text = sedzlj.SNL_CoreICFile;
                // The default core is clamped to 1..INCORE. When there are no cores, any value of
                // 1 or more is kept.
                if (sedzlj.SNL_DefaultCore < 1 || (sedzlj.SNL_DefaultCore > sedzlj.INCORE && sedzlj.INCORE > 0))
                {
                    sedzlj.SNL_DefaultCore = 1;
                }
                txtDefaultCore.Text = sedzlj.SNL_DefaultCore.ToString();
                if (sedzlj.SNL_CoreAssignment < 0 || sedzlj.SNL_CoreAssignment > 1)
                {
                    sedzlj.SNL_CoreAssignment = 0;
                }
                rbnCoreIC1.Checked = (sedzlj.SNL_CoreAssignment == 0);
                rbnCoreIC2.Checked = (sedzlj.SNL_CoreAssignment != 0);

                // Called directly so that dependent controls match the restored radio state.
                rbnCoreIC1_CheckedChanged(null, null);
                if (m_model.WaveModule != null)
                {
                    // Wave options outside 0 to 2 are reset before indexing cbxWave.
                    if (m_model.WaveModule.IFWAVE < 0 || m_model.WaveModule.IFWAVE > 2) // not include ## for hydrodynamics
                    {
                        m_model.WaveModule.IFWAVE = 0;
                    }
                }

                cbxWave.SelectedIndex = 0;
                if (m_model.WaveModule != null)
                   cbxWave.SelectedIndex = m_model.WaveModule.IFWAVE;
            }

            SetGrids();
            grbCoreIC.Visible = chkVarBed.Checked ? true : false;
            // Overrides rbnFormat1 above using m_zlj instead of sedzlj.
            rbnFormat0.Checked = m_zlj.CF_Format == 1;
        }
        private void chkSkinFiction_CheckedChanged(object sender, EventArgs e)
        {
            txtSkinFiction.Enabled = chkSkinFiction.Checked;
        }

        private void chkTauConst_CheckedChanged(object sender, EventArgs e)
        {
            txtTauConst.Enabled = chkTauConst.Checked;
        }

        private void SetGrids()
        {
            var iL = 1;

            dgvSed.Rows.Clear();
            foreach (SedimentClass clss in m_SedClasses)
            {
                dgvSed.Rows.Add(new object[] { iL++, clss.D50, clss.TCRE.ToString("F2"), clss.TCRSUS.ToString("F2"), clss.DWS, clss.WCLimit });
            }

            dgvSed.Columns[0].ReadOnly = true;
            dgvSed.RowHeadersVisible = false;

            if (m_zlj != null)
            {
                dgvSed1.Rows.Clear();
                iL = 0;
                // Rows come from the form's copies SCND and TAUCRITE. These must hold at least
                // m_NSICM entries.
                for (; iL < m_NSICM; iL++)
                {
                    dgvSed1.Rows.Add(new object[] { iL + 1, SCND[iL], TAUCRITE[iL]});
                }

                dgvSed1.Columns[0].ReadOnly = true;
                dgvSed1.RowHeadersVisible = false;

                BindDvgErosions();
            }

            BindDgvCore0(m_core, m_SedClasses);
            BindDgvCore1(m_core);
        }

        private void BindDgvCore0(SedZLJCore core, List<SedimentClass> classes)
        {
            if (core == null || classes == null) return;
            var table = new DataTable("dgvCore0");

            table.Columns.Add("Layer");
            table.Columns.Add("Critical Shear Stress (dynes/cm²)");
            table.Columns.Add("Dry Density (g/cm³)");
            table.Columns.Add("Thickness (cm)");
            // classes must hold at least m_NSXD entries, or the indexing throws.
            for (int i= 0; i < m_NSXD; i++)
            {
                var col = table.Columns.Add($"D{i + 1}= {Math.Round(classes[i].D50, 3)} (μm)");
                col.Caption = $"D={Math.Round(classes[i].D50, 3)} (μm)";
            }

            DataRow row = null;
            for (int i = 0; i < m_KB; i++)
            {
                row = table.NewRow();
                table.Rows.Add(row);
            }

            for (int i = 0; i < m_KB; i++)
            {
                if (i == 0)
                    table.Rows[i][0] = $"Active {i + 1}";
                else if (i == 1)
                    table.Rows[i][0] = $"Deposited {i + 1}";
                else
                    table.Rows[i][0] = $"{i + 1}";

                table.Rows[i][1] = core.TauC[i];
                table.Rows[i][2] = core.DryDens[i];
                table.Rows[i][3] = core.LayerThick[i];
                for (int j = 0; j < m_NSXD; j++)
                {
                    // MassFrac may be smaller than KB × NSXD. Cells outside it are left blank.
                    if (i < core.MassFrac.GetLength(0) && j < core.MassFrac.GetLength(1))
                    {
                        table.Rows[i][j + 4] = core.MassFrac[i, j];
                    }
                }
            }

            dgvCore0.DataSource = table;
            dgvCore0.EnableHeadersVisualStyles = true;
            dgvCore0.Columns[0].ReadOnly = true;
            dgvCore0.RowHeadersVisible = false;
        }
        private void BindDgvCore1(SedZLJCore core)
        {
            if (core == null) return;
            if (m_NSEDFLUME > 1)
            {
                BindDgvCore1_Equation(core);
            }
            else
            {
                BindDgvCore1_Table(core);
            }
        }
        private void BindDgvCore1_Table(SedZLJCore core)
        {
            var table = new DataTable("dgvCore0");

            table.Columns.Add("Shear ->");
            for (int j = 0; j < m_ITBM; j++)
            {
                if (j < core.Tau.Length)
                {
                    table.Columns.Add($"Shear{j + 1}: {core.Tau[j]}");
                }
            }

            var row = table.NewRow();
            row[0] = "Shear (dynes/cm²)->";
            for (int j = 0; j < m_ITBM; j++)
            {
                if (j < core.Tau.Length)
                {
                    row[j + 1] = $"{core.Tau[j]}";
                }
            }
            table.Rows.Add(row);

            for (int i = 0; i < m_KB; i++)
            {
                row = table.NewRow();
                row[0] = $"Layer {i + 1}";
                table.Rows.Add(row);
            }

            for (int i = 0; i < m_KB; i++)
            {
                for (int j = 0; j < m_ITBM; j++)
                {
                    // Columns exist only for shears present in core.Tau, so a shorter Tau leaves
                    // later rates unset.
                    if (j + 1 < table.Columns.Count && j < core.ERate.GetLength(1))
                    {
                        // Layers are shown top-down. Grid row i+1 (row 0 holds the shears) shows
                        // ERate layer KB-1-i.
                        table.Rows[i + 1][j + 1] = core.ERate[m_KB - i - 1, j];
                    }
                }
            }

            dgvCore1.DataSource = table;
            dgvCore1.Columns[0].ReadOnly = true;
            dgvCore1.RowHeadersVisible = false;
        }
        private void BindDgvCore1_Equation(SedZLJCore core)
        {
            if (core == null) return;

            var table = new DataTable("dgvCore0");

            table.Columns.Add("Layer");
            table.Columns.Add("Erosion Multiplier (A)");
            table.Columns.Add("Erosion Exponent (n)");
            table.Columns.Add("Maximum Erosion Rate (cm/s)");

            DataRow row = null;

            row = table.NewRow();
            for (int i = 0; i < m_KB; i++)
            {
                row = table.NewRow();
                row[0] = $"Layer {i + 1}";
                table.Rows.Add(row);
            }

            for (int i = 0; i < m_KB; i++)
            {
                table.Rows[i][1] = core.EA[i];
                table.Rows[i][2] = core.EN[i];
                table.Rows[i][3] = core.MaxRate[i];
            }

            dgvCore1.ColumnHeadersVisible = true;
            dgvCore1.DataSource = table;
            dgvCore1.Columns[0].ReadOnly = true;
            dgvCore1.RowHeadersVisible = false;
        }
        private void optBedShear0_CheckedChanged(object sender, EventArgs e)
        {

        }

        private bool ValidateNonCohesive()
        {
            return true;
        }

        private void dvgErosion_CellFormatting(object sender,
            DataGridViewCellFormattingEventArgs e)
        {
            // Ignores the first row.
            if (e.RowIndex == 0)
            {
                return;
            }
            if (e.ColumnIndex == 1 && e.RowIndex == 0)
            {
                e.Value = "";
                e.FormattingApplied = true;
            }
        }


        private void dvgErosion_CellPainting(object sender,
            DataGridViewCellPaintingEventArgs e)
        {

            // Header cells are painted in their lower half only. In table mode (m_NSEDFLUME < 1)
            // the rectangle is widened by half of each shear column.
            if (e.RowIndex == -1 && e.ColumnIndex > -1)
            {
                Rectangle r2 = e.CellBounds;
                r2.Y = r2.Y + e.CellBounds.Height / 2;
                r2.Height = e.CellBounds.Height / 2;
                if (m_NSEDFLUME < 1)
                {
                    for (int i = 0; i < m_zlj.ITBM; i++)
                    {
                        r2.Width += dgvErosion.Columns[i + 1].Width / 2;
                    }
                }
                e.PaintBackground(r2, true);
                e.PaintContent(r2);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Derives grain properties for one grain size given in metres and a specific gravity. The
        /// results are kinematic (m²/s²), so multiply by water density to get N/m². Every ref value
        /// except Grainsize and SSG is overwritten on each call.
        /// </summary>
        private void SedParams(ref float Grainsize, ref float SSG, ref float CStress,
            ref float CstressSusp, ref float CShields, ref float DSRi,
            ref float UStar, ref float Settling, float Visc = 0f)
        {
            float g = 9.8071F;
            // A viscosity of zero or less falls back to 1e-6 m²/s. That value also keeps Diff from
            // dividing by zero.
            if (Visc <= 0F)
            {
                Visc = 0.000001F;
            } //m2/sec
            float r = (SSG - 1F) * g;
            float Diff = r/ (Visc * Visc);
            // DSRi = d * ((s-1)g/ν²)^(1/3). Example: d = 1e-4 m and SSG = 2.65 give r ≈ 16.18 and
            // Diff ≈ 1.618e13. The cube root is ≈ 25300, so DSRi ≈ 2.53.
            DSRi = Grainsize * (float) Math.Pow(Diff, 0.333333);
            //dimensionless partical size parameter (not really dim'less...has a 1/m)

            //critical shields parameter (changes during run based on grain size)
            float ParmA = (r* Grainsize);
            // ParmB is the grain velocity sqrt((s-1)g d). ParmC is the grain Reynolds number built
            // on it. The settling branches below reuse both.
            float ParmB = (float)Math.Sqrt(ParmA);
            float ParmC = ParmB* Grainsize/Visc;
            // When DSRi is zero, CShields keeps whatever value the caller passed in. With the
            // callers below that stays 0 on the first pass, or the previous grain's value on later
            // passes.
            if (DSRi != 0)
            {
                // The bands are piecewise in DSRi and meet only roughly at 4, 10, 20 and 150.
                // Changing a boundary shifts the results by a small step.
                if (DSRi <= 4.0f)
                {
                    CShields = (float)(0.24 / DSRi); //DSRi=Dimensionless Grainsize diameter
                }
                else if (DSRi <= 10.0f)
                {
                    CShields = (float)(0.14 / Math.Pow(DSRi, 0.64));
                }
                else if (DSRi <= 20.0f)
                {
                    CShields = (float)(0.04 / Math.Pow(DSRi, 0.1));
                }
                else if (DSRi <= 150)
                {
                    CShields = (float)(0.013 * Math.Pow(DSRi, 0.29));
                }
                else
                {
                    CShields = 0.055f;
                }
            }

            //critical shear stress
            CStress = ParmA * CShields;

            //critical shear velocity
            UStar = (float)Math.Sqrt(CStress);
            //E.P.Sediment Transport note #6...Angular Quartz Settling Velocity
            if (Grainsize < 0.0001)
            {
                // Below 0.1 mm this is the Stokes law form. ParmB*ParmC/18 equals (s-1)g d²/(18ν).
                Settling = ParmB * ParmC / 18f;
            }
            else if (Grainsize >= 0.0001 && Grainsize < 0.001)
            {
                // Between 0.1 mm and 1 mm this is the transitional form. With d = 1e-4 m, ParmB ≈
                // 0.0402 and ParmC ≈ 4.02, which gives Diff ≈ 0.078 and Settling ≈ 0.0078 m/s.
                Diff = (float)Math.Sqrt(1 + 0.01 * ParmC * ParmC) - 1;
                Settling = 10 * ParmB * Diff / ParmC;
            }
            else
            {
                Settling = 1.1f * ParmB;
            }
            //T.Rijn, Unified View of Sediment Transport, Part 3,
            //JHE, 113(1), 1987;p. 7-26;Eqn 3.3
            if (Grainsize < 0.0002)
            {
                CstressSusp = CStress;
            }
            else if (DSRi <= 10.0f && DSRi > 1)
            {
                CstressSusp = (float)Math.Pow(Settling * 4 / DSRi, 2);
            }
            else
            {
                CstressSusp = (float)Math.Pow(Settling * 0.4, 2);
            }
        }
        /// <summary>
        /// Builds an HTML report per grain row. It does not change the grid, but it does overwrite
        /// txtCore_BedDensity with the SSG it used.
        /// </summary>
        private void cmdSedParams0_Click(object sender, EventArgs e)
        {
            // Surface layer index: KC must be at least 1, or every IC lookup below gets index -1.
            int k = m_model.Grid.KC - 1;
            int core = cbxCore.SelectedIndex;

            //calculate water temperature

            bool saltok = true;
            // Temperature falls back to 20 °C when there are no initial conditions. Only the first
            // element of the IC arrays at layer k is read.
            float t = m_model.TempModule == null || m_model.TempModule.IC == null 
                ? 20f : m_model.TempModule.IC[0][0][k];
            float s = 0f;
            float sedmass = 0f;
            if (m_model.IsSalinityOn && m_model.SaltModule != null && m_model.SaltModule.IC != null)
            {
                // Salinity of 2 or less marks the water as fresh for the density calculation.
                saltok = m_model.SaltModule.IC[0][0][k] > 2f;
                s = m_model.SaltModule.IC[0][0][k];
            }

            if (m_model.IsSedimentOn && m_model.SedimentModule != null && m_model.SedimentModule.IC != null)
            {
                for (int ip = 0; ip < m_model.NSXD; ip++)
                {
                    sedmass += m_model.SedimentModule.IC[ip][0][k];
                }
            }
            float rho = WaterScience.WaterDensity(t, s, sedmass, saltok);
            float Grainsize = 0;
            float SSG = 0;
            float CStress = 0;
            float TAUECriteria = 0;
            float CShields = 0;
            float SRi = 0;
            float ThisU = 0;
            float ThisWsettle = 0;

            var sw = new System.IO.StringWriter();
            Report.WriteReportHeader(sw, "Sediment Characteristics");

            for (int i = 0; i < dgvSed.Rows.Count; i++)
            {
                // Cells[1] holds the D50 in μm. A null cell throws here. Unparsable text leaves
                // Grainsize at 0, which reports as invalid inputs.
                float.TryParse(dgvSed.Rows[i].Cells[1].Value.ToString(), out Grainsize);
                sw.WriteLine($"<h3><b>Sediment Class: {i + 1} &nbsp;| Diameter: {Grainsize}</b> (μm)</h3>");
                sw.WriteLine("<ul>");
                if (Grainsize > 0)
                {
                    // Only a selected core index above 0 uses the typed bed density. Index 0 or no
                    // selection (-1) always uses 2.65.
                    if (core > 0)
                    {
                        float.TryParse(txtCore_BedDensity.Text, out SSG);
                        // Densities outside 0.5 to 4 are treated as not a specific gravity and
                        // replaced by quartz, 2.65.
                        if (SSG < 0.5 || SSG > 4)
                            SSG = 2.65f;
                    }
                    else
                    {
                        SSG = 2.65f;
                    }
                    txtCore_BedDensity.Text = SSG.ToString();

                    // Converts μm to m for SedParams. Grainsize is ref, so it comes back in metres
                    // and is multiplied back below.
                    Grainsize /= 1000000;
                    // The outputs arrive in argument order. TAUECriteria receives the critical
                    // stress and CStress receives the suspension stress, which is the reverse of
                    // the names.
                    SedParams(ref Grainsize, ref SSG, ref TAUECriteria, ref CStress, ref CShields, ref SRi, ref ThisU, ref ThisWsettle);
                    // The factor of 1000 assumes a water density of 1000 kg/m³, not the computed
                    // rho.
                    sw.WriteLine($"<li>Critical Stress: <b>{TAUECriteria:F4}</b> (m²/s²), <b>{TAUECriteria * 1000:F4} </b>(N/m²)</li>");
                    sw.WriteLine($"<li>Critical Stress for suspension: <b>{CStress:F4}</b> (m²/s²), <b>{CStress * 1000:F4} </b>(N/m²) (van Rijn 1994)</li>");
                    sw.WriteLine($"<li>Critical Velocity: <b>{ThisU:F4} </b>(m/s)</li>");
                    sw.WriteLine($"<li>Settling Velocity: <b>{ThisWsettle * 100:F4} </b>(cm/s), <b>{ThisWsettle * 24 * 3600:F4}</b> (m/d) (van Rijn 1994)</li>");

                    Grainsize *= 1000000;
                    // This reuses ThisU as the dimensionless grain diameter in cgs units: d(cm) *
                    // ((ρs/ρ - 1)g/ν²)^(1/3), with ν = 0.01 cm²/s and g = 980 cm/s².
                    ThisU = (float)(Grainsize / 10000.0f * Math.Pow(((SSG * 1000.0f / rho - 1.0f) * 980.0f / Math.Pow(0.01, 2)), (double)(1.0f / 3.0f)));
                    // Settling velocity in cm/s is ν/d * (sqrt(25 + 1.2 D*²) - 5)^1.5. Dividing by
                    // 100 below converts cm/d to m/d.
                    ThisWsettle = (float)(0.01f / (Grainsize * 0.0001f) * Math.Pow(Math.Sqrt(25 + 1.2 * Math.Pow(ThisU, 2)) - 5, 1.5));
                    sw.WriteLine("<li>Settling Velocity: <b>{0:F4}</b> (cm/s), <b>{1:F4}</b> (m/d) (Cheng 1998)</li>", ThisWsettle, ThisWsettle * 24 * 3600 / 100);
                }
                else
                {
                    sw.WriteLine("<li><b>Invalid Inputs</b></li>");
                }

                sw.WriteLine("</ul>");
            }

            Report.WriteReportFooter(sw);
            var dlg = new frmReport("EFDC+ Explorer: Sediment Characteristics", sw.ToString(), "");
            // The report is first centred on this form, then moved to its right edge. The left/top
            // values written afterwards win.
            Utilities.SetControlCenter(this, dlg);
            dlg.TopMost = true;
            dlg.Left = this.Left + this.Width;
            dlg.Top = this.Top;
            dlg.Width = 500;
            dlg.Height = 720;
            dlg.Show();

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Like the report, but the results are written back into dgvSed columns 2 to 4. The loop
        /// runs over m_SedClasses.Count, so the grid must have at least that many rows.
        /// </summary>
        private void cmdSedParams1_Click(object sender, EventArgs e)
        {
            int k = m_model.Grid.KC - 1;
            int core = cbxCore.SelectedIndex;
            if (dgvSed.Rows.Count < 1)
            {
                SystemHelpers.DialogService.Show("Please enter the grain size option.");
                return;
            }

            //calculate water temperature
            bool saltok = true;
            float t = m_model.TempModule == null || m_model.TempModule.IC == null
                       ? 20f : m_model.TempModule.IC[0][0][k];
            float s = 0f;
            float sedmass = 0f;
            if (m_model.IsSalinityOn && m_model.SaltModule != null && m_model.SaltModule.IC != null)
            {
                saltok = m_model.SaltModule.IC[0][0][k] > 2f;
                s = m_model.SaltModule.IC[0][0][k];
            }

            if (m_model.IsSedimentOn && m_model.SedimentModule != null && m_model.SedimentModule.IC != null)
            {
                for (int ip = 0; ip < m_model.NSXD; ip++)
                {
                    sedmass += m_model.SedimentModule.IC[ip][0][k];
                }
            }
            float rho = WaterScience.WaterDensity(t, s, sedmass, saltok);
            float Grainsize = 0;
            float SSG = 0;
            float TAUECriteria = 0;
            float CStress = 0;
            float CShields = 0;
            float SRi = 0;
            float ThisWsettle = 0;
            float ThisU = 0;
            for (int i = 0; i < m_SedClasses.Count; i++)
            {
                float.TryParse(dgvSed.Rows[i].Cells[1].Value.ToString(), out Grainsize);
                // Only negative sizes stop the loop. Zero or unparsable sizes pass through to
                // SedParams with d = 0.
                if (Grainsize < 0)
                {
                    SystemHelpers.DialogService.Show($"Invalid input grain size at row {i + 1}");
                    return;
                }

                if (core > 0)
                {
                    float.TryParse(txtCore_BedDensity.Text, out SSG);
                    if (SSG < 0.5 || SSG > 4)
                        SSG = 2.65f;
                }
                else
                {
                    SSG = 2.65f;
                }
                txtCore_BedDensity.Text = SSG.ToString();

                Grainsize /= 1000000;

                SedParams(ref Grainsize, ref SSG, ref TAUECriteria, ref CStress, ref CShields, ref SRi, ref ThisU, ref ThisWsettle);
                // Stresses are scaled by 10000 for display. Settling is scaled by 100, so it is
                // shown in cm/s.
                dgvSed.Rows[i].Cells[2].Value = string.Format("{0:G3}", TAUECriteria * 10000);
                dgvSed.Rows[i].Cells[3].Value = string.Format("{0:G3}", CStress * 10000);
                dgvSed.Rows[i].Cells[4].Value = string.Format("{0:G3}", ThisWsettle * 100);
            }
        }
        /// <summary>
        /// Reads shear values from the first row of the table layout. Other modes return zeros of
        /// length m_ITBM, and unparsable cells also stay 0.
        /// </summary>
        private float[] GetCoreTau()
        {
            float[] tau = new float[m_ITBM];
            if (m_NSEDFLUME == 1) // table
            {
                for (int i = 0; i < m_ITBM; i++)
                {
                    if (i + 1 < dgvCore1.ColumnCount)
                    {
                        float.TryParse(dgvCore1.Rows[0].Cells[i + 1].Value.ToString(), out tau[i]);
                    }
                }
            }
            return tau;
        }
    }
}
