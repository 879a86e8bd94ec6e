using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EE
{
    public partial class frmSedORGInput : frmBase
    {
        /// <summary>
        /// Fills FractionIC for model layer k by inverse-distance interpolation of each size class
        /// from the core positions in xData and yData within dRadius. llayer must have the same
        /// object count as layer, since indices are shared.
        /// </summary>
        private void InterpolateDomainFraction(EVRALIX.Common.ViewLayers.ScatterLayer layer, EVRALIX.Common.ViewLayers.ScatterLayer llayer,
             int tKB, int k, double[] xData, double[] yData, double dRadius)
        {
            int NSXD = m_model.NSXD;
            float[] fractionValues = new float[layer.Count];
            tsslDescription.Text = string.Format("Layer: {0} , Interpolating Model Layers for Fractions.", k);
            System.Windows.Forms.Application.DoEvents();
            for (int jfrac = 0; jfrac < NSXD; jfrac++)
            {
                for (int iIndex = 0; iIndex < layer.Count; iIndex++)
                {
                    BedCore pCore = (BedCore)llayer.Objects[iIndex];
                    fractionValues[iIndex] = pCore.Fractions[jfrac, k];
                }

                for (int Lseg = 0; Lseg < m_model.Grid.LC; Lseg++)
                {
                    // Cell numbering starts at 1 while Lseg starts at 0, which is why Lseg + 1 is
                    // passed.
                    Cell cell = m_model.Grid.Cell(Lseg + 1);
                    double x = cell.Xc;
                    double y = cell.Yc;
                    m_sed.FractionIC[jfrac][Lseg][k] = (float)Numerical.Interpolation2D.Interpolate_XYZ_Field(x, y, xData, yData, fractionValues, 0, dRadius, Numerical.Interpolation2D.PowerInvDist, 0, Numerical.Interpolation2D.nQuads);
                } // enf of segments

            } // end of sediment size classes
        }

        /// <summary>
        /// Tidies the initial bed for every cell. Empty layers are moved to the top, masses and
        /// void ratios are recomputed, and any layer thinner than MinThick is merged into its
        /// neighbour, weighted by thickness. At the end, TopLayerIC points at the highest non-empty
        /// layer.
        /// </summary>
        private void CleanupLayers(float MinThick)
        {
            int i = 1;
            tsslDescription.Text = "Cleaning up layers";
            Application.DoEvents();
            int k;
            for (int Lseg = 0; Lseg < m_model.Grid.LC; Lseg++)
            {
                // find the sediment bed tickness
                float TBED = 0.0F;
                for (i = 0; i < m_KB; i++)
                {
                    TBED = TBED + m_sed.ThicknessIC[Lseg][i];
                } // find if the total thickness is positive
                // A cell with no bed thickness at all is reset below. Layer 0 is kept, every layer
                // above it is zeroed, and the top layer is set to 1.
                if (TBED > 0.0F)
                {
                    // find all of the layers that have zero thickness
                    // Bubble up the zero thick to the top
                    i = 0;
                    int j = 0;
                    // Compact each cell's layers so every zero-thickness layer ends up above the
                    // non-empty ones. When a layer is removed, i is not advanced, so the layer
                    // that shifted into slot i is tested next. j counts the steps and bounds the
                    // loop at about m_KB.
                    while (true)
                    {
                        if (m_sed.ThicknessIC[Lseg][i] <= 0)
                        {
                            for (k = i; k < m_KB - 1; k++)
                            {
                                m_sed.ThicknessIC[Lseg][k] = m_sed.ThicknessIC[Lseg][k + 1];
                                m_sed.WetDensityIC[Lseg][k] = m_sed.WetDensityIC[Lseg][k + 1];
                                m_sed.PorosityIC[Lseg][k] = m_sed.PorosityIC[Lseg][k + 1];
                                m_sed.VoidRatioIC[Lseg][k] = m_sed.VoidRatioIC[Lseg][k + 1];
                                for (int j2 = 0; j2 < m_NSXD; j2++)
                                {
                                    m_sed.FractionIC[j2][Lseg][k] = m_sed.FractionIC[j2][Lseg][k + 1];
                                    m_sed.MassIC[j2][Lseg][k] = m_sed.MassIC[j2][Lseg][k + 1];
                                }
                            } // end of bubble p
                            // After the shift, k is m_KB − 1, the top slot. It is cleared because
                            // its old contents were copied one slot down.
                            m_sed.ThicknessIC[Lseg][k] = 0.0F;
                            m_sed.WetDensityIC[Lseg][k] = 0.0F;
                            m_sed.PorosityIC[Lseg][k] = 0.0F;
                            m_sed.VoidRatioIC[Lseg][k] = 0.0F;
                            j++;
                            if (j > m_KB) { break; }
                        } //end of zero thickness test
                        else
                        {
                            i++;
                            j++;
                            if (i > m_KB) { break; }
                        }
                    } // end of while

                    // now recompute masses and find the top layer
                    i = 0;
                    while (i < m_KB)
                    {
                        if (m_sed.ThicknessIC[Lseg][i] <= 0)
                        {
                            // An empty layer takes its void ratio from the layer below. This step
                            // assumes index 0 is non-empty, which the earlier compaction ensures
                            // while the bed total is positive.
                            m_sed.VoidRatioIC[Lseg][i] = m_sed.VoidRatioIC[Lseg][i - 1];
                            for (int j2 = 0; j2 < m_NSXD; j2++)
                            {
                                m_sed.MassIC[j2][Lseg][i] = 0.0F;
                            }
                        }
                        else
                        {
                            m_sed.TopLayerIC[Lseg] = i;
                            // Void ratio e = n / (1 − n). For example, porosity 0.4 gives 0.6667.
                            // A porosity of 1 would divide by zero.
                            m_sed.VoidRatioIC[Lseg][i] = m_sed.PorosityIC[Lseg][i] / (1.0F - m_sed.PorosityIC[Lseg][i]);
                            for (int j2 = 0; j2 < m_NSXD; j2++)
                            {
                                // Mass per class is fraction × thickness × (wet density − porosity
                                // × 1000) × 1000. The porosity term takes off the pore water,
                                // taken at 1000 kg/m³. For example, fraction 0.5, thickness 0.1,
                                // wet density 1800 and porosity 0.4 give 0.5 × 0.1 × 1400 × 1000 =
                                // 70000.
                                m_sed.MassIC[j2][Lseg][i] = m_sed.FractionIC[j2][Lseg][i] * m_sed.ThicknessIC[Lseg][i] * (m_sed.WetDensityIC[Lseg][i] - m_sed.PorosityIC[Lseg][i] * 1000) * 1000;
                            }
                        } // end of non zero thickness test
                        i++;
                    } // end of while

                    // Start from the topmost non-empty layer and walk down. i is the layer being
                    // tested and k is the one below it. Indices 0 and 1 are never merged downward,
                    // because the loop runs only while k >= 1.
                    i = m_sed.TopLayerIC[Lseg];
                    k = i - 1;
                    while (k >= 1)
                    {
                        // A layer counts as thin when it is under MinThick less a 0.001 tolerance.
                        // The tolerance stops a layer that sits almost exactly at MinThick from
                        // being merged because of float rounding.
                        if (m_sed.ThicknessIC[Lseg][i] < (MinThick - 0.001))
                        {
                            // When layer 1 is thin, it cannot merge into layer 0. Instead, layer 2
                            // is folded down into it, if layer 2 has material. Otherwise nothing
                            // lies above it to merge with, and the walk ends.
                            if (i == 1 && m_KB > 1)
                            {
                                if (m_sed.ThicknessIC[Lseg][2] > 0.0F)
                                {
                                    i = 2;
                                    k = 1;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            // After the swap, i is the lower layer and k the upper one. The merged
                            // result is stored in the lower index, so the layer above can be
                            // removed.
                            Utilities.Swap(ref i, ref k);
                            TBED = m_sed.ThicknessIC[Lseg][i] + m_sed.ThicknessIC[Lseg][k];
                            // FAC1 and FAC2 are thickness weights that sum to 1. For example,
                            // layers 0.02 and 0.08 thick give FAC1 = 0.2 and FAC2 = 0.8. A merged
                            // density of 1800 and 2000 is then 1960.
                            double FAC1 = m_sed.ThicknessIC[Lseg][i] / TBED;
                            double FAC2 = m_sed.ThicknessIC[Lseg][k] / TBED;
                            // * combine two layers
                            m_sed.ThicknessIC[Lseg][i] = TBED;
                            m_sed.WetDensityIC[Lseg][i] = (float)(m_sed.WetDensityIC[Lseg][i] * FAC1 + m_sed.WetDensityIC[Lseg][k] * FAC2);
                            m_sed.PorosityIC[Lseg][i] = (float)(m_sed.PorosityIC[Lseg][i] * FAC1 + m_sed.PorosityIC[Lseg][k] * FAC2);
                            m_sed.VoidRatioIC[Lseg][i] = (float)(m_sed.VoidRatioIC[Lseg][i] * FAC1 + m_sed.VoidRatioIC[Lseg][k] * FAC2);
                            for (int j2 = 0; j2 < m_NSXD; j2++)
                            {
                                m_sed.FractionIC[j2][Lseg][i] = (float)(m_sed.FractionIC[j2][Lseg][i] * FAC1 + m_sed.FractionIC[j2][Lseg][k] * FAC2);
                                m_sed.MassIC[j2][Lseg][i] = (float)(m_sed.MassIC[j2][Lseg][i] * FAC1 + m_sed.MassIC[j2][Lseg][k] * FAC2);
                            }
                            // * * THIS IS TO WIPE OUT A LAYER THAT WAS MERGED
                            for (k = i + 1; k < m_KB; k++)
                            {
                                m_sed.ThicknessIC[Lseg][k] = m_sed.ThicknessIC[Lseg][k + 1];
                                m_sed.WetDensityIC[Lseg][k] = m_sed.WetDensityIC[Lseg][k + 1];
                                m_sed.PorosityIC[Lseg][k] = m_sed.PorosityIC[Lseg][k + 1];
                                m_sed.VoidRatioIC[Lseg][k] = m_sed.VoidRatioIC[Lseg][k + 1];
                                for (int j2 = 0; j2 < m_NSXD; j2++)
                                {
                                    m_sed.FractionIC[j2][Lseg][k] = m_sed.FractionIC[j2][Lseg][k + 1];
                                    m_sed.MassIC[j2][Lseg][k] = m_sed.MassIC[j2][Lseg][k + 1];
                                }
                            }
                            // After the shift loop, k equals m_KB. The top slot is then reset so
                            // the shifted-out layer is not left duplicated.
                            m_sed.ThicknessIC[Lseg][k] = 0.0F;
                            m_sed.WetDensityIC[Lseg][k] = 0.0F;
                            m_sed.PorosityIC[Lseg][k] = 0.0F;
                            m_sed.VoidRatioIC[Lseg][k] = 0.0F;
                            for (int j2 = 0; j2 < m_NSXD; j2++)
                            {
                                m_sed.FractionIC[j2][Lseg][k] = 0.0F;
                                m_sed.MassIC[j2][Lseg][k] = 0.0F;
                            }
                            // Re-test the merged layer against the one below it. This lets
                            // repeated merges keep going until the merged layer reaches MinThick.
                            k = i - 1;
                        }
                        else
                        {
                            i--;
                            k = i - 1;
                        }
                    }

                    // Recompute the top layer as the last non-empty layer in a contiguous run from
                    // index 0. This has to be done because merging moved layers down.
                    for (i = 0; i < m_KB; i++)
                    {
                        if (m_sed.ThicknessIC[Lseg][i] <= (0.0F))
                        {
                            break;
                        }

                        m_sed.TopLayerIC[Lseg] = i;
                    }
                }
                else
                {
                    m_sed.TopLayerIC[Lseg] = 1;
                    for (i = 1; i < m_KB; i++)
                    {
                        m_sed.ThicknessIC[Lseg][i] = 0.0F;
                        m_sed.WetDensityIC[Lseg][i] = 0.0F;
                        m_sed.PorosityIC[Lseg][i] = 0.0F;
                        m_sed.VoidRatioIC[Lseg][i] = 0.0F;
                        for (int j = 0; j < m_NSXD; j++)
                        {
                            m_sed.FractionIC[j][Lseg][i] = 0.0F;
                            m_sed.MassIC[j][Lseg][i] = 0.0F;
                        }
                    }
                }
            } // end of for segments
        } //End
        /// <summary>
        /// Builds pCore.Fractions[class, layer] for every core from its grain-size curves. This
        /// needs each sample's Data to be sorted by ascending passing, which SortByGrainsizes
        /// provides.
        /// </summary>
        private void ComputeMassFractions(EVRALIX.Common.ViewLayers.ScatterLayer layer)
        {
            tsslDescription.Text = "Computing the mass fractions";
            Application.DoEvents();
            float[] ff = new float[m_NSXD];
            for (int i = 0; i < layer.Count; i++)
            {
                BedCore pCore = (BedCore)layer.Objects[i];

                pCore.Fractions = new float[m_NSXD, pCore.Count];
                for (int k = 0; k < pCore.Count; k++)
                {
                    BedSample ls = pCore.Layers[k];
                    // check to see if the percent passing is normalized.
                    if (ls.Data[ls.Count - 1].Passing > 1.05)
                    { // passing is in the form of %
                        for (int l = 0; l < ls.Count; l++)
                        { // now create fractions
                            ls.Data[l].Passing = (float)(ls.Data[l].Passing / 100.0);
                        }
                    }
                    for (int j = 0; j < m_NSXD; j++)
                    {
                        // The last class takes everything coarser than the earlier limits, so its
                        // cumulative passing is forced to 1. This makes the fractions for a layer
                        // sum to 1 before rounding.
                        if (j == m_NSXD - 1)
                        {
                            ff[j] = 1.0F;
                        }
                        else
                        {
                            ff[j] = ls.GrainSizeFraction(m_ClassMax[j]);
                        }

                        if (j > 0)
                        {
                            // Each class fraction is the difference of cumulative passing at
                            // consecutive class limits. For example, passing of 0.30 and then 0.75
                            // gives a class fraction of 0.45.
                            pCore.Fractions[j, k] = ff[j] - ff[j - 1];
                        }
                        else
                        {
                            pCore.Fractions[j, k] = ff[j];
                        }

                        pCore.Fractions[j, k] = (float)Math.Round(pCore.Fractions[j, k], 4);
                    }
                }
            }
        }

        #region txtKB events
        private void txtKB_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ChangeKB();
            }
        }
        private void txtKB_Leave(object sender, System.EventArgs e)
        {
            ChangeKB();
        }
        #endregion txtKB

        #region DataGridView methods
        private void gridSed1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            string msg = "";
            switch (e.RowIndex)
            {
                case 4:
                    if (optEq0.Checked)
                    {
                        msg = "Fixed equilibrium concentration of the current sediment class (g/m³) ";
                        msg += "Set to 0.0 to disable erosion of the sediment class.";
                    }
                    else
                    {
                        msg = "Critical Shear Stress [TAUR] (M/S)²\n";
                        msg += "  Units:  (m/s)²,  This is computed from shear stess by ";
                        msg += "  normalizing shear stress by water density,\n";
                        msg += "  (1 N/m²) / (1000 kg/m³)     = 0.001 m²/s²\n";
                        msg += "  (1 dyne/cm²) / (1000 kg/m³) = 0.0001 m²/s²\n";
                        msg += "Note: If TAUR < 0, Then TAUR is Internally Computed Using van Rijn'S Formulas.";
                    }
                    break;
                case 5:
                    msg = "Critical Shields Parameter [TCSHIELDS]\n";
                    msg += "  Note: If TAUR < 0, Then TCSHIELDS is Internally";
                    msg += " Computed Using van Rijn'S Formulas.";
                    break;
                case 8:
                    msg += "Garcia & Parker Resuspension Options:\n";
                    msg += "1 - Implement Suspended Load Only When Stress Exceeds TAUC for Each Class's Grainsize\n";
                    msg += "2 - Implement Suspended Load Only When Stress Exceeds TAUC for cell's d50\n";
                    msg += "3 - Use TAUC For Nonuniform Beds";
                    break;
                case 9:
                    msg += "Engelund-Hansen Bedload Options:\n";
                    msg += "1 - Implement Bedload Load Only When Stress Exceeds TAUC For Each Grain\n";
                    msg += "2 - Implement Bedload Load Only When Stress Exceeds TAUC for cell's d50\n";
                    msg += "3 - Use TAUC For Nonuniform Beds";
                    break;
                case 10:
                    msg += "Rouse Number Calculation Options:\n";
                    msg += "0 - Use TOTAL Stress For Calculating Rouse Number (Default)\n";
                    msg += "1 - Use GRAIN Stress For Rouse Number\n";
                    msg += "      Note: If using GRAIN stress, must turn on\n";
                    msg += "            Shear Stress Separation Option";
                    break;
                case 11:
                    msg += "Bedload/Suspended Load Transport Fraction Options (ISNDM1):\n";
                    msg += "0 - Set Both Bedload And Suspended Load Fractions To 1.0 (Default)\n";
                    msg += "1 - Set Bedload Fraction To 1. Use Binary Relationship For Suspended\n";
                    msg += "2 - Set Bedload Fraction To 1, Use Linear Relationship For Suspended\n";
                    msg += "3 - Use Binary Relationship For Bedload And Suspended Load\n";
                    msg += "4 - Use Linear Relationship For Bedload And Suspended Load";
                    break;
                case 12:
                    msg += "Bedload/Suspended Load Transport Fraction Shear Options (ISNDM2):\n";
                    msg += "0 - Use TOTAL Shear Velocity In Ustar/Wset Ratio (Default)\n";
                    msg += "1 - Use GRAIN Shear Velocity In Ustar/Wset Ratio\n";
                    msg += "      Note: If using GRAIN stress, must turn on\n";
                    msg += "            Shear Stress Separation Option.\n";
                    msg += "            Only Used if ISNDM1>0.";
                    break;
                case 13:
                    msg += "Bedload/Suspended Load Transport Fraction Parameter (RSNDM):\n";
                    msg += "  This value is compared to the ratio of USTAR/WSET (Settling Velocity)\n";
                    msg += "  to activate the switch between Bedload and Suspended load.\n";
                    msg += "      Note: Only Used if ISNDM1>0.";
                    break;
                case 14:
                    msg += "Water column transport bypass (WCLIMIT):\n";
                    msg += "  > 0.0 - Maximum water column concentration allowed to bypass transport calculations.\n";
                    msg += "  = 0.0 - Disable bypass (always conduct transport).";
                    break;
            }
            // The tooltip is set for every row, so rows without help text get an empty string
            // rather than keeping an old tooltip.
            gridSed1.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = msg;
        }

        private void gridSed0_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            string msg = "";
            switch (e.RowIndex)
            {
                case 5:
                    msg += "Boundary stress (TAUD) below which Deposition can occur\n";
                    msg += "  Units:  (m/s)²,  This is computed from shear stess by\n";
                    msg += "                     normalizing shear stress by water density,\n";
                    msg += "  \n";
                    msg += "                     (1 N/m²) / (1000 kg/m³) = 0.001 m²/s²\n";
                    msg += "                     (1 dyne/cm²) / (1000 kg/m³) = 0.0001 m²/s²\n";
                    msg += "  \n";
                    msg += "  Used to compute the probility of deposition as\n";
                    msg += "     PROBDEP = (TAUD-TAU)/TAUD";
                    break;
                case 6:
                    msg += "Boundary stress (TAUR) above which surface Erosion occurs (m/s)²\n";
                    msg += "  Units:  (m/s)²,  This is computed from shear stess by\n";
                    msg += "                     normalizing shear stress by water density,\n";
                    msg += "  \n";
                    msg += "                     (1 N/m2) / (1000 kg/m³) = 0.001 m²/s²\n";
                    msg += "                     (1 dyne/cm2) / (1000 kg/m³) = 0.0001 m²/s²";
                    break;
                case 7:
                    msg += "Reference Surface Erosion Rate (WRSP0) in the Formula\n";
                    msg += "  WRSP = WRSP0 * ((TAU-TAUR)/TAUR)**TEXP";
                    break;
                case 8:
                    msg += "Erosion Exponent (TEXP) in the Formula\n";
                    msg += "  WRSP = WRSP0 * ((TAU-TAUR)/TAUR)**TEXP";
                    break;
                case 9:
                    msg += " 0  Use resuspension rate and critical stress based on parameters specified\n";
                    msg += ">0  Use bed properties dependent resuspension rate and critical stress given by\n";
                    msg += "      EFDC+ functions CSEDRESS, CSEDTAUS, CSEDTAUB using a Specific Method (see next)\n";
                    msg += " 1  Hwang and Mehta - Lake Okeechobee\n";
                    msg += " 2  Hamrick'S Modification Of Sanford and Maa\n";
                    msg += " 3  Same As 2 except void ratio of cohesive sediment fraction is used\n";
                    msg += ">98 Site Specific.  User MUST change EFDC+ source code in CSEDTAUS function.";
                    break;
                case 11:
                    msg += "Cohesive sediment hiding factor to reduce cohesive resuspension\n";
                    msg += "  Factor = (Cohesive Fraction Of Sediment)**COSEDHID\n";
                    msg += "     Only used if also modeling non-cohesives";
                    break;
                case 13:
                    msg += "Probability of Deposition Approach\n";
                    msg += "   0 Krone probability of deposition using cohesive grain stress\n";
                    msg += "   1 Krone probability of deposition using total bed stress\n";
                    msg += "   2 Partheniades probability of deposition using cohesive grain stress\n";
                    msg += "   3 Partheniades probability of deposition using total bed stress\n";
                    msg += "      Note: If using GRAIN stress, must turn on\n";
                    msg += "            Shear Stress Separation Option";
                    break;
            }
            gridSed0.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = msg;
        }

        #endregion

        #region HardBottom methods
        /// <summary>
        /// Allows a user to specify what model segments are hard-bottoms.  Launches the interpolation form for 2D space to
        /// create/edit the BedMap IC.  Once values have been set, the Results are copied along with values for the active sediment
        /// to the BedMap array.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBedMap_Click(object sender, System.EventArgs e)
        {
            int nCells = m_model.Grid.Cells.Count;
            // The map is edited on a copy, so cancelling the dialog does not touch m_bed.BedMap
            // before the thresholding below.
            float[] F = new float[m_bed.BedMap.Length];
            System.Array.Copy(m_bed.BedMap, F, m_bed.BedMap.Length );

            frmInterp2D frminterp = new frmInterp2D(m_model.Grid, F);
            frminterp.Text = String.Format("{0}: {1}", Constants.InterpolationFormTitle, "BedMap - Hard Bottom Mapping");
            Utilities.SetControlCenter(this, frminterp);
            if (frminterp.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                F = frminterp.Results;

                if (m_model.GetParameter(Parameters.BedSedimentMap) == null)
                {
                    m_model.Parameters.AddParameter(Parameters.BedSedimentMap, new BedSedimentMap(m_model));
                }
            }

            for (int L = 0; L < m_model.Grid.LC; L++)
            {
                // Values interpolated on the grid are continuous, so 0.5 is used as the threshold
                // that snaps each cell to a 0/1 hard-bottom flag. If the dialog is cancelled, F is
                // still the copy of the existing map, so the map is left unchanged.
                if (F[L] < .5)
                {
                    m_bed.BedMap[L] = 0;
                }
                else
                {
                    m_bed.BedMap[L] = 1;
                }
            }


        }


        /// <summary>
        /// Called to enable the Edit BedMap button based on the chkBedMap being checked.  If checked, then the selected sediment will 
        /// be a hard-bottom
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkBedMap_CheckedChanged(object sender, EventArgs e)
        {
            cmdBedMap.Enabled = chkBedMap.Checked;
        }

        #endregion HardBottom methods

        private void txtConstantPhi_TextChanged(object sender, EventArgs e)
        {
            // The scroll bar value starts at 1, and the non-cohesive classes follow the m_NSED
            // cohesive classes in m_Classes. The class to update is therefore at m_NSED + value −
            // 1.
            SedimentClass sc = m_Classes[m_NSED + hsbNonCohesive.Value - 1];
            // If the text does not parse, TryParse sets SBDLDP to 0.
            double.TryParse(txtConstantPhi.Text, out sc.SBDLDP );
        }

        #region gridSizes Stuff
        private void gridSizes_KeyDown(object sender, KeyEventArgs e)
        {
            SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, gridSizes, null);
        }
        #endregion gridSizes Stuff

        private void label3_Click(object sender, EventArgs e)
        {

        }

        #region Help Events
        private void frmSedORGInput_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmSedORGInput_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctrl = (Control)sender;
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }
        #endregion

        private void chkBedload_CheckedChanged(object sender, EventArgs e)
        {
            // Bedload exit is offered only when bedload is both available and turned on.
            chkBLExit.Enabled = chkBedload.Enabled && chkBedload.Checked;
        }

        private void cbBank_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbBank.Focused)
            {
                switch (cbBank.SelectedIndex)
                {
                    case (0):
                        break;
                    case (1)://non uniform bed
                        break;
                    case (2)://multi class
                        break;
                }
            }
        }

        private void btnAssignIC_Click(object sender, EventArgs e)
        {
            // The model is updated from the controls only when every section passes validation.
            // The initial-conditions form below opens either way.
            if (ValidateGeneral() && ValidateCohesive() && ValidateNonCohesive() && ValidateMorph() && ValidateBedload() && ValidateBedProcess())
            {
                if (m_model == null)
                {
                    return;
                }
                // get setting before checking key dependencies (IC Setup is the first place that gets called with default settings so overwrite the settings here)
                if (GetControls_MajorSetting(true) == false)
                {
                    return;
                }
                Update_hsbNonConhesive();
                GetControls_General();
                GetControls_Cohesive();
                GetControls_NonCohSusp();
                GetControls_NonCohBedload();
                GetControls_MorphConsol();
                GetControls_BedProcesses();
                GetControls_IC();
                if (!m_sed.CheckSedimentTransport(m_Classes))
                {
                    return;
                }
                GetValues_Sed();
                m_sed.ClassMax = m_ClassMax;
                m_model.NSED = m_NSED;
                m_model.NSND = m_NSND;
                m_model.Parameters.ActivateQuantities();
            }

            // NOTE unlinke open event, this form should be shown with the current settings of the model - which on IC form open will be all the settings after validation.
            // put up the IC form
            frmIC_SedBed frm = new frmIC_SedBed(m_model, m_model.KB, m_model.NSED, m_model.NSND, m_ClassMax, null);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
            // The IC form can change KB, NSED or NSND. When it does, the controls are rebuilt so
            // the form matches the model.
            if (this.m_KB != m_model.KB || this.m_NSED != m_model.NSED || this.m_NSND != m_model.NSND)
            {
                SetControls(m_model);
            }
        }

        private void SortByGrainsizes(EVRALIX.Common.ViewLayers.ScatterLayer layer)
        {
            tsslDescription.Text = "Arranging the grain size fractions";
            Application.DoEvents();
            for (int i = 0; i < layer.Count; i++)
            {
                BedCore pCore = (BedCore)layer.Objects[i];
                for (int j = 0; j < pCore.Count; j++)
                {
                    BedSample sample = pCore.Layers[j];
                    if (sample.Data != null)
                    {
                        // The data is re-sorted only when the first point passes more than the
                        // last, meaning it is in descending order. Samples that are already
                        // ascending are left as they are.
                        if (sample.Data[0].Passing > sample.Data[sample.Count - 1].Passing)
                        {
                            sample.Data = sample.Data.OrderBy(x => x.Passing).ToList();
                        }
                    }
                }
            }
        }
        #region Bed Mechanics
        private void rdbBedMechanics0_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbBedMechanics0.Checked)
            {
                txtBedPorcDesc.Text = "Constant Porosity:";
                txtDepVR.Visible = false;
                txtDepVRDesc.Visible = false;
                txtCC.Visible = false;
                txtCCDesc.Visible = false;
                txtMinVR.Visible = false;
                txtMinVRDesc.Visible = false;
            }
            else
            {
                txtBedPorcDesc.Text = "Porosity of Depositing Non-Cohesives:";
                txtDepVR.Visible = true;
                txtDepVRDesc.Visible = true;
                txtCC.Visible = true;
                txtCCDesc.Visible = true;
                txtMinVR.Visible = true;
                txtMinVRDesc.Visible = true;
            }
        }

        private void rdbBedMechanics1_CheckedChanged(object sender, EventArgs e)
        {
            rdbBedMechanics0_CheckedChanged(sender, e);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
