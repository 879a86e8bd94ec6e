using System;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.ViewLayers;

using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmSedORGInput : frmBase
    {

        #region Method - Grid Sediment

        /// <summary>
        /// F1 help for the row of the first selected cell in gridSed1. Only rows 6 to 14 have text;
        /// any other row shows nothing.
        /// </summary>
        private void gridSed0_F1()
        {
            string helpS = "";
            switch (gridSed1.SelectedCells[0].RowIndex)
            {
                case 6:             //TAUR
                    helpS += "Critical Shear Stress [TAUR] (m/s)²\n\n";
                    helpS += "  Units:  (m/s)²,  This is computed from shear stess by\n";
                    helpS += "                   normalizing shear stress by water density,\n\n";
                    helpS += "                   (1 N/m²) / (1000 kg/m³) = 0.001 m²/s²\n";
                    helpS += "                   (1 dyne/cm²) / (1000 kg/m³) = 0.0001 m²/s²\n\n";
                    helpS += "  Note: If TAUR < 0, then TAUR is internally\n";
                    helpS += "           computed using van Rijn's formulas.";
                    break;
                case 7:             //TCSHIELDS
                    helpS += "Critical Shields Parameter [TCSHIELDS]\n\n";
                    helpS += "  Note: If TAUR < 0, then TCSHIELDS is internally\n";
                    helpS += "            computed using van Rijn's formulas";
                    break;
                case 8:             //ISEXPL
                    helpS += "Garcia & Parker Resuspension Options:\n";
                    helpS += "1 - Implement suspended load only when Shields exceeds TAUC for Each Class's Grainsize\n";
                    helpS += "2 - Implement suspended load only when Shields exceeds TAUC for cell's d50\n";
                    helpS += "3 - Implement suspended load only when Shields exceeds TAUC For Nonuniform Beds\n";
                    break;
                case 9:             //WUPINI
                    helpS += "Engelund-Hansen Bedload Options:\n";
                    helpS += "1 - Implement suspended load only when Shields exceeds TAUC for Each Class's Grainsize\n";
                    helpS += "2 - Implement suspended load only when Shields exceeds TAUC for cell's d50\n";
                    helpS += "3 - Implement suspended load only when Shields exceeds TAUC For Nonuniform Beds\n";
                    break;
                case 10:            //IROUSE
                    helpS += "Rouse Number Calculation Options:\n";
                    helpS += "0 - Use TOTAL Stress For Calculating Rouse Number (Default)\n";
                    helpS += "1 - Use GRAIN Stress For Rouse Number\n\n";
                    helpS += "      Note: If using GRAIN stress, the Shear Stress Separation option\n";
                    helpS += "            must be activated\n";
                    break;
                case 11:            // ISNDM1
                    helpS += "Bedload/Suspended Load Transport Fraction Options (ISNDM1):\n";
                    helpS += "0 - Set Both Bedload And Suspended Load Fractions To 1.0 (Default)\n";
                    helpS += "1 - Set Bedload Fraction To 1. Use Binary Relationship For Suspended\n";
                    helpS += "2 - Set Bedload Fraction To 1, Use Linear Relationship For Suspended\n";
                    helpS += "3 - Use Binary Relationship For Bedload And Suspended Load\n";
                    helpS += "4 - Use Linear Relationship For Bedload And Suspended Load\n";
                    break;
                case 12:            // ISNDM2
                    helpS += "Bedload/Suspended Load Transport Fraction Shear Options (ISNDM2):\n";
                    helpS += "0 - Use TOTAL Shear Velocity In Ustar/Wset Ratio (Default)\n";
                    helpS += "1 - Use GRAIN Shear Velocity In Ustar/Wset Ratio\n\n";
                    helpS += "      Note: If using GRAIN stress, must turn on\n";
                    helpS += "            Shear Stress Separation Option.\n";
                    helpS += "            Only Used if ISNDM1>0.\n";
                    break;
                case 13:            // RSNDM
                    helpS += "Bedload/Suspended Load Transport Fraction Parameter (RSNDM):\n";
                    helpS += "  This value is compared to the ratio of USTAR/WSET (Settling Velocity)\n";
                    helpS += "  to activate the switch between Bedload and Suspended load.\n\n";
                    helpS += "      Note: Only Used if ISNDM1>0.";
                    break;
                case 14:            // WCLIMIT
                    helpS += "Water column transport bypass (WCLIMIT):\n";
                    helpS += "  > 0.0 - Maximum water column concentration allowed to bypass transport calculations.\n";
                    helpS += "  = 0.0 - Disable bypass (always conduct transport).";
                    break;
            }
            if (helpS != "")
                DialogService.Show(helpS);
        }

        private void gridSed1_Update()
        {
            if (m_NSND > 0)
            {
                // Column 0 is the label column, so at most Columns.Count - 1 classes fit; any
                // class beyond that is not shown.
                int cols = System.Math.Min(gridSed1.Columns.Count - 1, m_NSND);
                for (int i = 0; i < cols; i++)
                {
                    EVRALIX.EFDC.SedimentClass cls = m_Classes[m_NSED + i];
                    // Column i+1 holds sand class i; sand classes sit after the m_NSED cohesive
                    // classes in both m_Classes and SSG, hence the m_NSED + i offset. Row 3 is the
                    // reciprocal of SSG scaled by 1e6, so SSG 2.65 shows 3.77358E-07.
                    gridSed1[i + 1, 3].Value = (1.0d / (m_sed.SSG[m_NSED + i] * 1000000.0d)).ToString("G6");
                    gridSed1[i + 1, 2].Value = m_sed.SSG[m_NSED + i].ToString("G5");
                    gridSed1[i + 1, 0].Value = cls.SEDDIA.ToString();
                }
            }
        }

        /// <summary>
        /// Read-only report of critical stress, Shields parameter, critical velocity and settling
        /// velocity for each sand class. It changes nothing in the grid or the model.
        /// </summary>
        private void cmdSedParams0_Click(object sender, EventArgs e)
        {
            string s = "";
            string s1 = "";
            int nonc = 0;

            double dia = 0.0d, tausd = 0.0d, taucs = 0.0d, uc = 0.0d, cvv = 0.0d;
            double wset = 0.0d;
            double xlb = 0.0d;
            double rhose = 0.0d;

            // An unparsable count leaves nonc at 0, and the report is then empty. Rows 0 and 2
            // must have a non-null value in every column up to nonc, or ToString throws.
            int.TryParse(txtNSND.Text, out nonc);
            for (int i = 0; i < nonc; i++)
            {
                double.TryParse(gridSed1.Rows[0].Cells[i + 1].Value.ToString(), out dia);
                // This divides by 1000 and the line below divides by 1000 again, so the value
                // passed to SedParams is the grid value over 1e6. That matches the micron-to-metre
                // step in cmdSedParams1_Click. The value printed as "(mm)" is the grid value over
                // 1000.
                dia = dia / 1000.0d;
                s1 = string.Format("  NonCo({0})  Diameter: {1} (mm)\n", (i + 1).ToString(), dia.ToString());
                if (dia > 0.0d)
                {
                    double.TryParse(gridSed1.Rows[2].Cells[i + 1].Value.ToString(), out rhose);
                    // A density outside 1 to 4 is replaced by 2.65 for this report only; the grid
                    // cell is not rewritten. cmdSedParams1_Click uses 0.5 as its lower limit
                    // instead of 1.
                    if (rhose < 1.0 || rhose > 4.0)
                    {
                        rhose = 2.65d;
                    }
                    dia = dia / 1000.0d;  // mm --> m

                    m_sed.SedParams(dia, rhose, ref tausd, ref taucs, ref uc, ref cvv, ref wset, xlb);

                    // SedParams returns stress normalised by water density, so multiplying by 1000
                    // kg/m³ gives N/m². For example, 0.0002 m²/s² becomes 0.2 N/m².
                    s1 = s1 + "       Critical Stress:" + string.Format("{0,25:F7} (m²/s²) {1,15:F7} (N/m²)\n", tausd, tausd * 1000.0);
                    s1 = s1 + "     Critical Shields:" + string.Format("{0,25:F7} \n", taucs);
                    s1 = s1 + "    Critical Velocity:" + string.Format("{0,25:F7} (m/s)\n", cvv);
                    s1 = s1 + "   Settling Velocity:" + string.Format("{0,25:F7} (m/s)\n\n\n", wset);
                }
                else
                {
                    s1 = s1 + " *** Invalid Inputs ***";
                }
                s = s + s1;
            }

            EVRALIX.EE.frmTextReport frm = new EVRALIX.EE.frmTextReport(s);
            frm.Text = "Sediment Information";
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        #endregion
        #region Controls - Bedload
        private void cmdBL_Init0_Click(object sender, EventArgs e)
        {
            double val = 0;
            InputBoxResult result = InputBox.Show("Enter the number of the approach desired:\n"
                                                + "1 - van Rijn (1984)\n"
                                                + "2 - Engelund & Hansen (1967)\n"
                                                + "3 - Meyer-Peter & Mueller (1948)\n"
                                                + "4 - Bagnold (1956)\n"
                                                + "5 - Wu, Wang & Jia (2000)\n", "Bedload Constants initialization", "1");
            if (result.ReturnCode == DialogResult.OK)
            {
                double.TryParse(result.Text, out val);
                // Text that is not a number parses to 0, and the fraction is truncated, so 2.7
                // selects option 2. Anything outside 1 to 5 does nothing.
                int idx = (int)val;
                if (idx >= 1 && idx <= 5)
                {
                    switch (idx)
                    {
                        case 1: SetText_BedLoad("0", "2.1", "0", "1", "1", "0", "0", 1); break;
                        case 2: SetText_BedLoad("0", "2.5", "0", "1", "0", "1", "0", 2); break;
                        case 3: SetText_BedLoad("7.6", "1.5", "0", "1", "1", "0", "0", 0); break;
                        case 4: SetText_BedLoad("0", "1", "1", "1", "1", "1", "1", 0); break;
                        case 5: SetText_BedLoad("0", "2.2", "0", "1", "1", "0", "0", 3); break;
                    }
                }
            }
        }

        #endregion
        #region Controls - Morphology & Consolidation
        #endregion
        #region Controls - Bed Processes
        #endregion
        #region Controls - Initial Conditions
        #endregion
        #region NSND / NSED
        #endregion
        #region KB
        #endregion
        #region method - IC
        /// <summary>
        /// Interpolates one property of layer k from the cores onto every grid cell. type is 1 for
        /// thickness, 2 for porosity and 3 for wet density; any other value leaves zData at zero
        /// and writes nothing.
        /// </summary>
        private void InterpolateDomainItem(ScatterLayer layer, ScatterLayer llayer, int tKB, int type, int k, double[] xData, double[] yData, double dRadius)
        {
            float[] zData = new float[layer.Count];
            if (type == 1)
            {
                tsslDescription.Text = String.Format("Layer: {0} , Interpolating Model Layers for Thickness.", k);
            }
            else if (type == 2)
            {
                tsslDescription.Text = String.Format("Layer: {0} , Interpolating Model Layers for Porosity.", k);
            }
            else if (type == 3)
            {
                tsslDescription.Text = String.Format("Layer: {0} , Interpolating Model Layers for Wet Density.", k);
            }
            // DoEvents lets the status text repaint during a long loop, but it also lets other UI
            // events run before this method finishes.
            Application.DoEvents();

            for (int i = 0; i < layer.Count; i++)
            {
                // llayer.Objects is indexed by layer.Count. Both layers must have the same count
                // and line up with xData and yData, and every core must have at least tKB layers.
                BedCore core = (BedCore)llayer.Objects[i];
                if (type == 1)
                {
                    zData[i] = (float)core.Layers[k].Thickness;
                }
                else if (type == 2)
                {
                    zData[i] = (float)core.Layers[k].Porosity;
                }
                else if (type == 3)
                {
                    zData[i] = (float)core.Layers[k].BulkDen;
                }
            }
            // Model cells are numbered from 1, so the cell for array index j is Cell(j + 1).
            for (int j = 0; j < m_model.Grid.LC; j++)
            {
                EFDC.Cell cell = m_model.Grid.Cell(j + 1);
                double cellXc = cell.Xc;
                double cellYc = cell.Yc;
                if (type == 1)
                {
                    // The top layer index of every cell is set to tKB, on the thickness pass only.
                    m_sed.TopLayerIC[j] = tKB;
                    m_sed.ThicknessIC[j][k] = (double)EVRALIX.Common.Numerical.Interpolation2D.Interpolate_XYZ_Field(cellXc, cellYc, xData, yData, zData, 0f, dRadius,
                                                                                                                  EVRALIX.Common.Numerical.Interpolation2D.PowerInvDist,
                                                                                                                  0, EVRALIX.Common.Numerical.Interpolation2D.nQuads);
                }
                else if (type == 2)
                {
                    m_sed.PorosityIC[j][k] = (double)EVRALIX.Common.Numerical.Interpolation2D.Interpolate_XYZ_Field(cellXc, cellYc, xData, yData, zData, 0f, dRadius,
                                                                                                                 EVRALIX.Common.Numerical.Interpolation2D.PowerInvDist,
                                                                                                                 0, EVRALIX.Common.Numerical.Interpolation2D.nQuads);

                }
                else if (type == 3)
                {
                    m_sed.WetDensityIC[j][k] = (double)EVRALIX.Common.Numerical.Interpolation2D.Interpolate_XYZ_Field(cellXc, cellYc, xData, yData, zData, 0f, dRadius,
                                                                                                                  EVRALIX.Common.Numerical.Interpolation2D.PowerInvDist,
                                                                                                                  0, EVRALIX.Common.Numerical.Interpolation2D.nQuads);
                }

            }
        }
        #endregion
    }
}
