/*
 * Provides the F1 help for the sediment grid and the bedload preset button of frmSedORGInput.
 * gridSed0_F1 picks a message from the row index of gridSed1's first selected cell, and shows it
 * only when a case built one. cmdBL_Init0_Click asks for a preset number in an input box and
 * reduces it to an integer index from 1 to 5. It then passes that preset's seven text values and
 * final integer to SetText_BedLoad.
 */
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
            // Starts empty so the final check can tell whether any row matched.
            string helpS = "";
            // SelectedCells[0] needs a selected cell; with none, the indexer throws.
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
            // Rows 0 to 5, and rows from 15 up, leave the text empty, so no dialog opens.
            if (helpS != "")
                DialogService.Show(helpS);
        }

        #endregion
        #region Controls - Bedload
        private void cmdBL_Init0_Click(object sender, EventArgs e)
        {
            double val = 0;
            // The default "1" means pressing OK on the untouched box selects the first preset.
            InputBoxResult result = InputBox.Show("Enter the number of the approach desired:\n"
                                                + "1 - van Rijn (1984)\n"
                                                + "2 - Engelund & Hansen (1967)\n"
                                                + "3 - Meyer-Peter & Mueller (1948)\n"
                                                + "4 - Bagnold (1956)\n"
                                                + "5 - Wu, Wang & Jia (2000)\n", "Bedload Constants initialization", "1");
            // Cancel leaves every bedload value as it was.
            if (result.ReturnCode == DialogResult.OK)
            {
                double.TryParse(result.Text, out val);
                // Text that is not a number parses to 0, and the fraction is truncated, so 2.7
                // selects option 2. Anything outside 1 to 5 does nothing.
                int idx = (int)val;
                // This range matches the switch cases exactly, so any index that passes is
                // handled.
                if (idx >= 1 && idx <= 5)
                {
                    switch (idx)
                    {
                        // Every preset passes its values in the same order, so a new preset must
                        // keep those positions. Presets 1 and 5 differ only in the second value,
                        // 2.1 against 2.2, and in the last argument, 1 against 3.
                        case 1: SetText_BedLoad("0", "2.1", "0", "1", "1", "0", "0", 1); break;
                        // Preset 2 is the only one with 0 in the fifth value.
                        case 2: SetText_BedLoad("0", "2.5", "0", "1", "0", "1", "0", 2); break;
                        // Preset 3 is the only one with a nonzero first value.
                        case 3: SetText_BedLoad("7.6", "1.5", "0", "1", "1", "0", "0", 0); break;
                        // Preset 4 has 1 in every position after the first, and ends with 0 as
                        // preset 3 does.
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
        #endregion
    }
}
