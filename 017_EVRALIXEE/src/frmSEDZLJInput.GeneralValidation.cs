/*
 * Validation and sediment-property helpers for the SEDZLJ input form. ValidateGeneral checks the
 * general-tab text boxes in order and stops at the first bad field. SedParams turns a grain size
 * and specific gravity into critical Shields parameter, critical stresses, shear velocity and
 * settling speed, handing every result back through its ref parameters.
 */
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
        /// Checks five fields through DataValid.NumericTextValid and returns false at the first
        /// failure, so only one field is reported at a time. The last argument is -1 for the first
        /// two fields and 0 for the last three.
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
        /// Returns at once for row 0, so the grid's default formatting is kept for that row.
        /// </summary>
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


        /// <summary>
        /// Grainsize is tested against metre-scale limits such as 0.0001. CShields is only assigned
        /// when DSRi is non-zero; otherwise the caller's value flows into CStress.
        /// </summary>
        private void SedParams(ref float Grainsize, ref float SSG, ref float CStress,
            ref float CstressSusp, ref float CShields, ref float DSRi,
            ref float UStar, ref float Settling, float Visc = 0f)
        {
            float g = 9.8071F;
            // A zero or negative viscosity falls back to 1e-6 m2/sec.
            if (Visc <= 0F)
            {
                Visc = 0.000001F;
            } //m2/sec
            // r is the submerged specific weight per unit mass; DSRi is Grainsize times the cube
            // root of r/Visc².
            float r = (SSG - 1F) * g;
            float Diff = r/ (Visc * Visc);
            DSRi = Grainsize * (float) Math.Pow(Diff, 0.333333);
            //dimensionless partical size parameter (not really dim'less...has a 1/m)

            //critical shields parameter (changes during run based on grain size)
            float ParmA = (r* Grainsize);
            float ParmB = (float)Math.Sqrt(ParmA);
            float ParmC = ParmB* Grainsize/Visc;
            if (DSRi != 0)
            {
                // Piecewise fit on DSRi. For example, DSRi = 5 gives 0.14 / 5^0.64 ≈ 0.14 / 2.80 ≈
                // 0.050.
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
                // ParmB*ParmC/18 equals r*d²/(18*Visc), which is Stokes' law.
                Settling = ParmB * ParmC / 18f;
            }
            else if (Grainsize >= 0.0001 && Grainsize < 0.001)
            {
                // ParmB/ParmC equals Visc/d, so this computes
                // 10*Visc/d*(sqrt(1+0.01*r*d³/Visc²)-1).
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
                // Grains under 0.0002 reuse the bed critical stress. Coarser grains with DSRi of 1
                // or less fall through to the 0.4 branch.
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

    }
}
