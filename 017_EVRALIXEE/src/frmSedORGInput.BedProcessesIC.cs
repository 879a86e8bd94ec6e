/*
 * Drives the sediment form's bed-process and initial-condition controls, and builds per-cell bed
 * initial conditions from scattered bed cores. SetControls_BedProcesses and SetControls_IC read
 * option codes from the model, reset out-of-range codes in place, and check the matching radio
 * buttons, whose handlers then enable or show dependent inputs. ChangeNSED and ChangeNSND rebuild
 * the cohesive and non-cohesive class lists when a typed count changes. For cores,
 * ComputeMassFractions fills each core's Fractions, InterpolateDomain spreads thickness,
 * fractions, porosity and wet density onto every grid cell of m_sed, and CleanupLayers compacts
 * and merges those cell layers.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using OpenTK;
using OpenTK.Graphics;
using EVRALIX.Common;
using EVRALIX.Data;
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Extensions;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    public partial class frmSedORGInput : frmBase
    {
        #region"Processes"
        /// <summary>
        /// Copies the bed-process settings from the model's SedOrg control data into the armoring,
        /// resuspension and hard-bottom controls. Each option code outside its accepted range is
        /// reset to 0 on the model object before it selects a button, so the form and the stored
        /// value agree afterwards.
        /// </summary>
        private void SetControls_BedProcesses()
        {
            // Without a sediment module there is nothing to show, and the controls keep whatever
            // state they already had.
            if (m_model.SedimentModule != null)
            {
                SedOrg mu = m_model.SedimentModule.ControlData.SedOrg;

                // Armor
                if (mu.Armoring.IsNdAl < 0 || mu.Armoring.IsNdAl > 2)
                {
                    mu.Armoring.IsNdAl = 0;
                }
                // IsNdAl has just been forced into 0..2, so this switch always checks one of the
                // three armoring buttons; for example, a stored 5 becomes 0 and selects optArmor0.
                switch (mu.Armoring.IsNdAl)
                {
                    case 0: optArmor0.Checked = true; break;
                    case 1: optArmor1.Checked = true; break;
                    case 2: optArmor2.Checked = true; break;
                }

                if (mu.Armoring.IAlTyp < 0 || mu.Armoring.IAlTyp > 1)
                {
                    mu.Armoring.IAlTyp = 0;
                }
                // IAlTyp is limited to 0 or 1 just above, so exactly one of these two assignments
                // sets true.
                optArmorT0.Checked = mu.Armoring.IAlTyp == 0;
                optArmorT1.Checked = mu.Armoring.IAlTyp == 1;

                // Any positive IAlStup turns the start-up box on; zero or negative values leave it
                // off.
                chkStartUp.Checked = mu.Armoring.IAlStup > 0;

                // Resuspension
                if (mu.Armoring.ISedEff < 0 || mu.Armoring.ISedEff > 2)
                {
                    mu.Armoring.ISedEff = 0;
                }
                // ISedEff is clamped to 0..2 like IsNdAl, and the chosen button's handler then
                // sets which coefficient boxes are enabled.
                switch (mu.Armoring.ISedEff)
                {
                    case 0: optResuspension0.Checked = true; break;
                    case 1: optResuspension1.Checked = true; break;
                    case 2: optResuspension2.Checked = true; break;
                }
                // Both coefficients and the active layer thickness are shown whatever resuspension
                // option is selected; only their Enabled state depends on the option.
                txtCoefficient1.Text = mu.Armoring.CoehEff.ToString();
                txtCoefficient2.Text = mu.Armoring.CoehEff2.ToString();
                txtActiveLayerThickness.Text = mu.Armoring.HBedAl.ToString();

                // Any positive HardBottomOption counts as on; chkBedMap_CheckedChanged keeps
                // cmdBedMap's Enabled state in step with this box.
                chkBedMap.Checked = m_model.SedimentModule.ControlData.HardBottomOption > 0;

                // Called directly because assigning Checked the value it already holds raises no
                // CheckedChanged event, so the armor frame could otherwise keep a visibility that
                // no longer matches the selected option.
                optArmor_CheckedChanged();
            }
        }

        /// <summary>
        /// All three armoring handlers share one routine, so whichever button changes, the
        /// visibility is recomputed from the current state of optArmor2.
        /// </summary>
        private void optArmor0_CheckedChanged(object sender, EventArgs e)
        {
            optArmor_CheckedChanged();
        }

        private void optArmor1_CheckedChanged(object sender, EventArgs e)
        {
            optArmor_CheckedChanged();
        }

        private void optArmor2_CheckedChanged(object sender, EventArgs e)
        {
            optArmor_CheckedChanged();
        }

        /// <summary>
        /// The armor frame and the start-up box are shown only while option 2 is selected; options
        /// 0 and 1 hide both.
        /// </summary>
        private void optArmor_CheckedChanged()
        {
            if (optArmor2.Checked == true)
            {
                frameArmor.Visible = true;
                chkStartUp.Visible = true;
            }
            else
            {
                frameArmor.Visible = false;
                chkStartUp.Visible = false;
            }
        }

        /// <summary>
        /// Resuspension option 0 disables both coefficient boxes, option 1 enables only the first,
        /// and option 2 enables both.
        /// </summary>
        private void optResuspension0_CheckedChanged(object sender, EventArgs e)
        {
            txtCoefficient1.Enabled = false;
            txtCoefficient2.Enabled = false;
        }

        private void optResuspension1_CheckedChanged(object sender, EventArgs e)
        {
            txtCoefficient1.Enabled = true;
            txtCoefficient2.Enabled = false;

        }

        private void optResuspension2_CheckedChanged(object sender, EventArgs e)
        {
            txtCoefficient1.Enabled = true;
            txtCoefficient2.Enabled = true;
        }
        #endregion

        #region"Initial Conditions (Depth Average)"
        /// <summary>
        /// Enables or disables the bed mass options.
        /// </summary>
        /// <param name="visibleStatus">Whether the options are enabled.</param>
        private void SetBedMassOptions(bool visibleStatus)
        {
            rbSMA.Enabled = visibleStatus;
            rbSMF.Enabled = visibleStatus;
        }

        /// <summary>
        /// Options 0 and 1 disable the mass-unit buttons and options 2 and 3 enable them;
        /// SetControls_IC picks 2 or 3 exactly when some class has bed initial conditions flagged.
        /// </summary>
        private void optIC0_CheckedChanged(object sender, EventArgs e)
        {
            SetBedMassOptions(false);
        }

        private void optIC1_CheckedChanged(object sender, EventArgs e)
        {
            SetBedMassOptions(false);
        }

        private void optIC2_CheckedChanged(object sender, EventArgs e)
        {
            SetBedMassOptions(true);
        }

        private void optIC3_CheckedChanged(object sender, EventArgs e)
        {
            SetBedMassOptions(true);
        }

        /// <summary>
        /// Chooses the initial-condition option from the per-class flags, then selects the bed mass
        /// unit button from BedInputUnits after clamping it to 0 or 1.
        /// </summary>
        private void SetControls_IC()
        {
            if (m_sed != null)
            {
                Sediments mu = m_model.SedimentModule.ControlData;

                // Each flag is true if any class has an Icflag above zero; with no classes both
                // are false and optIC0 is chosen.
                bool bWater = m_sed.Classes.Any(c => c.InitialConditionsWater.Icflag > 0);
                bool bBed = m_sed.Classes.Any(c => c.InitialConditionsBed.Icflag > 0);

                // Both water and bed flags give option 3, bed only gives 2, water only gives 1,
                // and neither gives 0.
                if (bWater && bBed)
                {
                    optIC3.Checked = true;
                }
                else if (bBed)
                {
                    optIC2.Checked = true;
                }
                else if (bWater)
                {
                    optIC1.Checked = true;
                }
                else
                {
                    optIC0.Checked = true;
                }

                // Mass option
                if (mu.BedInputUnits < 0)
                {
                    mu.BedInputUnits = 0;
                }
                else if (mu.BedInputUnits > 1)
                {
                    mu.BedInputUnits = 1;
                }
                // After clamping, for example, a stored 3 becomes 1 and selects rbSMF, while -2
                // becomes 0 and selects rbSMA.
                if (mu.BedInputUnits == 0)
                {
                    rbSMA.Checked = true;
                }
                else
                {
                    rbSMF.Checked = true;
                }
            }
        }

        /// <summary>
        /// Handles the KeyDown event of the txtNSED control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void txtNSED_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter commits the count right away; leaving the box calls the same method, and the
            // equality check there turns a second call with an unchanged value into a no-op.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                ChangeNSED();
            }
        }

        /// <summary>
        /// Changes the NSED.
        /// </summary>
        private void ChangeNSED()
        {
           // When the text fails validation the method returns at once, so m_NSED and the cohesive
           // class list keep their previous state.
           if ( !DataValid.NumericTextValid(errSed, txtNSED, "NSED is invalid.", null, -1, 0, 20) )
            {
                return;
            }
           

            int newNSED = 0;
            // The text has just passed validation; ParseTo is given 0 as its fallback argument.
            newNSED = txtNSED.Text.ParseTo(0);
            // An unchanged count returns early, so the class list is not rebuilt and the grids are
            // not rebound.
            if (newNSED == m_NSED)
            {
                return;
            }

            m_NSED = newNSED;

            // Resize arrays

            int nsed = m_NSXD;
            // m_ClassMax is resized to m_NSXD before the rebinding calls below run.
            ArrayResize.Resize1D(ref m_ClassMax, nsed);

            // The list is rebuilt into a new repository and then swapped in, so existing classes
            // keep their objects and settings.
            EntityRepository<CohesiveClass> tempClasses = new EntityRepository<CohesiveClass>(); ;


            // Existing classes are kept by position and missing ones are created with 1-based
            // numbers; for example, with 2 classes and a new count of 4, entries 0 and 1 are
            // reused and "Cohesive 3" and "Cohesive 4" are added, while a count of 1 keeps only
            // the first class.
            for (int i = 0; i < m_NSED; i++)
            {
                if (i >= _mCohesiveClasses.Count)
                {
                    CohesiveClass tempCohesive = new CohesiveClass(i + 1);
                    tempCohesive.Name = "Cohesive " + (i + 1);
                    tempClasses.Add(tempCohesive);
                }
                else
                {
                    tempClasses.Add(_mCohesiveClasses[i]);
                }
            }
            // From here on _mCohesiveClasses holds exactly m_NSED entries.
            _mCohesiveClasses = tempClasses;

            // The sediment grid and the class-maximum view are rebound so they show the resized
            // data.
            BindGridSed0();
            BindClassMax();
        }


        private void txtNSND_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                ChangeNSND();
            }
        }

        /// <summary>
        /// Handles the Leave event of the txtNSED control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtNSED_Leave(object sender, EventArgs e)
        {
            ChangeNSED();
        }

        /// <summary>
        /// Handles the Leave event of the txtNSND control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtNSND_Leave(object sender, EventArgs e)
        {
            ChangeNSND();
        }

        /// <summary>
        /// Changes the NSND.
        /// </summary>
        private void ChangeNSND()
        {
            // Follows the same validate, parse, compare and rebuild steps as ChangeNSED, but for
            // the non-cohesive classes.
            if (!DataValid.NumericTextValid(errSed, txtNSND, "NSND is invalid.", null, -1, 0, 20))
            {
                return;
            }

            int newNSND = 0;
            newNSND = txtNSND.Text.ParseTo(0);
            if (newNSND == m_NSND)
            {
                return;
            }
            m_NSND = newNSND;

            EntityRepository<NonCohesiveClass> tempClasses = new EntityRepository<NonCohesiveClass>(); ;

            // Reuses classes by position and adds new ones named by their 1-based number; for
            // example, going from 1 to 3 keeps the first class and adds "NonCohesive 2" and
            // "NonCohesive 3".
            for (int i = 0; i < m_NSND; i++)
            {
                if (i >= _mNonCohesiveClasses.Count)
                {
                    NonCohesiveClass tempNoncohesive = new NonCohesiveClass(i + 1);
                    tempNoncohesive.Name = "NonCohesive " + (i + 1);
                    tempClasses.Add(tempNoncohesive);
                }
                else
                {
                    tempClasses.Add(_mNonCohesiveClasses[i]);
                }
            }

            _mNonCohesiveClasses = tempClasses;

            // Resize arrays

            int nsed = m_NSXD;
            ArrayResize.Resize1D(ref m_ClassMax, nsed);

            BindGridSed1();
            BindClassMax();
            // The scroll bar's Maximum tracks the class count, because txtConstantPhi_TextChanged
            // uses its Value minus one as an index into _mNonCohesiveClasses.
            hsbNonCohesive.Maximum = m_NSND;

        }

        /// <summary>
        /// Changes the KB.
        /// </summary>
        private void ChangeKB()
        {
            // Validates and stores the bed layer count; unlike the class-count methods, nothing is
            // rebuilt or rebound here.
            if (!DataValid.NumericTextValid(errSed, txtKB, "KB is invalid.", null, -1, 0, 99))
            {
                return;
            }

            int newKB = 0;
            newKB = txtKB.Text.ParseTo(0);
            if (newKB == m_KB)
            {
                return;
            }

            // CleanupLayers loops over m_KB layers per cell, so a new value affects only later
            // cleanup runs.
            m_KB = newKB;
        }


        /// <summary>
        /// Interpolates the domain.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <param name="llayer">The llayer.</param>
        /// <param name="tKB">The t kb.</param>
        /// <param name="xData">The x data.</param>
        /// <param name="yData">The y data.</param>
        /// <param name="dRadius">The d radius.</param>
        private void InterpolateDomain(ScatterLayer layer, ScatterLayer llayer, int tKB, double[] xData, double[] yData, double dRadius)
        {
            // For each of the tKB layers, thickness, per-class fractions, porosity and wet density
            // are interpolated in turn, with each call updating the status label as it starts.
            for (int k = 0; k < tKB; k++)
            {
                //Layer Thickness
                InterpolateDomainItem(layer, llayer, tKB, 1, k, xData, yData, dRadius);

                //Fractions
                InterpolateDomainFraction(layer, llayer, tKB, k, xData, yData, dRadius);

                //Porosity
                InterpolateDomainItem(layer, llayer, tKB, 2, k, xData, yData, dRadius);

                //Wet Density
                InterpolateDomainItem(layer, llayer, tKB, 3, k, xData, yData, dRadius);
            }
        }

        /// <summary>
        /// Interpolates the domain item.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <param name="tKB">The t kb.</param>
        /// <param name="type">The type.</param>
        /// <param name="k">The k.</param>
        /// <param name="xData">The x data.</param>
        /// <param name="yData">The y data.</param>
        /// <param name="dRadius">The d radius.</param>
        private void InterpolateDomainItem(ScatterLayer layer, ScatterLayer llayer, int tKB, int type, int k, double[] xData, double[] yData, double dRadius)
        {
            // zData gets one value per core; values are read from llayer.Objects at the same
            // index, so llayer must hold a BedCore at every index below layer.Count.
            float[] zData = new float[layer.Count];

            // The status text names the current layer and property, and Application.DoEvents
            // processes pending window messages so the label repaints during the long loop.
            if (type == 1) tsslDescription.Text = string.Format("Layer: {0} , Interpolating Model Layers for Thickness.", k);
            else if (type == 2) tsslDescription.Text = string.Format("Layer: {0} , Interpolating Model Layers for Porosity.", k);
            else if (type == 3) tsslDescription.Text = string.Format("Layer: {0} , Interpolating Model Layers for Wet Density.", k);
            Application.DoEvents();

            // Type 1 gathers layer k's Thickness, type 2 its Porosity and type 3 its BulkDen,
            // which ends up in WetDensityIC.
            for (int b = 0; b < layer.Count; b++)
            {
                BedCore core = (BedCore)llayer.Objects[b];
                if (type == 1) zData[b] = core.Layers[k].Thickness;
                else if (type == 2) zData[b] = core.Layers[k].Porosity;
                else if (type == 3) zData[b] = core.Layers[k].BulkDen;
            }

            // Cells are addressed 1-based through Grid.Cell(c + 1), while m_sed arrays use the
            // 0-based index c.
            for (int c = 0; c < m_model.Grid.LC; c++)
            {
                EVRALIX.EFDC.Cell cell = m_model.Grid.Cell(c + 1);
                double x = cell.Xc;
                double y = cell.Yc;

                //Thickness
                if (type == 1)
                {
                    // Every cell's top layer value is set to tKB during the thickness pass; it is
                    // written again for each k, always with the same value.
                    m_sed.TopLayerIC[c] = tKB;
                    // The cell centre, the core coordinates, the gathered values and dRadius go to
                    // Interpolate_XYZ_Field, and its result is stored as a float.
                    m_sed.ThicknessIC[c][k] = (float)Interpolation2D.Interpolate_XYZ_Field(x, y, xData, yData, zData, 0, dRadius, Interpolation2D.PowerInvDist, 0, Interpolation2D.nQuads);
                }
                //Porosity        
                else if (type == 2)
                {
                    m_sed.PorosityIC[c][k] = (float)Interpolation2D.Interpolate_XYZ_Field(x, y, xData, yData, zData, 0, dRadius, Interpolation2D.PowerInvDist, 0, Interpolation2D.nQuads);
                }
                //Wet Density
                else if (type == 3)
                {
                    m_sed.WetDensityIC[c][k] = (float)Interpolation2D.Interpolate_XYZ_Field(x, y, xData, yData, zData, 0, dRadius, Interpolation2D.PowerInvDist, 0, Interpolation2D.nQuads);
                }
            }


        }

        /// <summary>
        /// Interpolates the domain fraction.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <param name="tKB">The t kb.</param>
        /// <param name="k">The k.</param>
        /// <param name="xData">The x data.</param>
        /// <param name="yData">The y data.</param>
        /// <param name="dRadius">The d radius.</param>
        private void InterpolateDomainFraction(ScatterLayer layer, ScatterLayer llayer, int tKB, int k, double[] xData, double[] yData, double dRadius)
        {
            // The outer loop runs once per class, and zData is fully overwritten for each class
            // before any cell is interpolated.
            int tNSXD = m_model.NSXD;
            float[] zData = new float[layer.Count];

            tsslDescription.Text = string.Format("Layer: {0} , Interpolating Model Layers for Fractions.", k);
            Application.DoEvents();

            for (int i = 0; i < tNSXD; i++)
            {
                for (int b = 0; b < layer.Count; b++)
                {
                    BedCore core = (BedCore)llayer.Objects[b];
                    zData[b] = core.Fractions[i, k];
                }

                // Each cell receives the interpolated fraction for class i in layer k; the
                // interpolated fractions are not normalized here, so per cell they need not add up
                // to 1.
                for (int c = 0; c < m_model.Grid.LC; c++)
                {
                    EVRALIX.EFDC.Cell cell = m_model.Grid.Cell(c + 1);
                    double x = cell.Xc;
                    double y = cell.Yc;
                    //Fraction interpolation
                    m_sed.FractionIC[i][c][k] = (float)Interpolation2D.Interpolate_XYZ_Field(x, y, xData, yData, zData, 0, dRadius, Interpolation2D.PowerInvDist, 0, Interpolation2D.nQuads);
                }
            }    //Fractions--
        }

        /// <summary>
        /// Cleanups the layers.
        /// </summary>
        /// <param name="MinThick">The min thick.</param>
        private void CleanupLayers(float MinThick)
        {
            // Post-processes each cell's interpolated layers: dry cells are zeroed above layer 0,
            // and for other cells empty layers are squeezed out, top layer, void ratio and masses
            // are recomputed, and layers thinner than MinThick are merged downward.
            int tKB = 1;

            tsslDescription.Text = "Cleaning up layers";
            Application.DoEvents();

            for (int c = 0; c < m_model.Grid.LC; c++)
            {
                // Total thickness over the m_KB layers decides whether the cell holds any sediment
                // at all.
                float sThick = 0;
                tKB = 0;
                while (tKB < m_KB)
                {
                    sThick += (float)m_sed.ThicknessIC[c][tKB];
                    tKB++;
                }

                //Dry Cell.
                if (sThick > 0)
                {
                    //START CLEAN_UP THICKNESS_IC
                    tKB = 0;
                    // When every remaining layer is empty the index never advances, so this
                    // counter stops the repeated shifting once it passes m_KB.
                    int iSafety_Key = 0;

                    //Find non-zero thickness.
                    while (true)
                    {
                        // A layer at zero or negative thickness is removed by sliding every layer
                        // above it down by one; the index is not advanced, so the layer that slid
                        // into this slot is checked next.
                        if (m_sed.ThicknessIC[c][tKB] <= 0)
                        {
                            int iMarker = tKB;

                            //IF it's zero thickness, It goes to down.
                            while (iMarker < m_KB - 1)
                            {
                                // For example, with m_KB = 3 and thicknesses [0, 0.2, 0.5], the
                                // shift gives [0.2, 0.5, 0.5] and the top slot is then cleared to
                                // give [0.2, 0.5, 0].
                                m_sed.ThicknessIC[c][iMarker] = (float)m_sed.ThicknessIC[c][iMarker + 1];
                                m_sed.WetDensityIC[c][iMarker] = (float)m_sed.WetDensityIC[c][iMarker + 1];
                                m_sed.PorosityIC[c][iMarker] = (float)m_sed.PorosityIC[c][iMarker + 1];
                                m_sed.VoidRatioIC[c][iMarker] = (float)m_sed.VoidRatioIC[c][iMarker + 1];

                                for (int i = 0; i < m_NSXD; i++)
                                {
                                    m_sed.FractionIC[i][c][iMarker] = (float)m_sed.FractionIC[i][c][iMarker + 1];
                                    m_sed.MassIC[i][c][iMarker] = (float)m_sed.MassIC[i][c][iMarker + 1];
                                }

                                iMarker++;
                            }

                            // Only thickness, wet density, porosity and void ratio of the vacated
                            // top slot are zeroed; its fractions and masses keep the copied
                            // values.
                            m_sed.ThicknessIC[c][iMarker] = 0;
                            m_sed.WetDensityIC[c][iMarker] = 0;
                            m_sed.PorosityIC[c][iMarker] = 0;
                            m_sed.VoidRatioIC[c][iMarker] = 0;
                            iSafety_Key++;

                            if (iSafety_Key > m_KB) break;
                        }
                        else
                        {
                            // A non-empty layer is kept and the scan moves up; passing m_KB ends
                            // the compaction.
                            tKB++;
                            iSafety_Key++;

                            if (tKB > m_KB) break;
                        }

                    }

                    //Top Layer Allocation
                    tKB = 0;
                    // Layers are now packed from index 0 upward, so the scan stops at the first
                    // empty layer, and TopLayerIC ends as the index of the highest non-empty
                    // layer.
                    while (tKB < m_KB)
                    {
                        if (m_sed.ThicknessIC[c][tKB] > 0)
                        {
                            //This will make a maximum KB value of layer affects.
                            m_sed.TopLayerIC[c] = tKB;

                            // Void ratio is porosity over solids fraction; for example, porosity
                            // 0.4 gives 0.4 / 0.6 ≈ 0.667.
                            m_sed.VoidRatioIC[c][tKB] = m_sed.PorosityIC[c][tKB] / (1 - m_sed.PorosityIC[c][tKB]);

                            //Computing masses again.
                            for (int i = 0; i < m_NSXD; i++)
                            {
                                // Wet density minus porosity × 1000 removes the pore-water share
                                // of the density; for example, fraction 0.5, thickness 0.1, wet
                                // density 1800 and porosity 0.4 give 0.5 × 0.1 × 1400 × 1000 =
                                // 70000.
                                m_sed.MassIC[i][c][tKB] = m_sed.FractionIC[i][c][tKB] * m_sed.ThicknessIC[c][tKB] * (m_sed.WetDensityIC[c][tKB] - m_sed.PorosityIC[c][tKB] * 1000) * 1000;
                            }
                        }
                        else
                        {
                            // The first empty layer takes the void ratio of the layer below it and
                            // has its masses set to zero, and the scan ends there.
                            m_sed.VoidRatioIC[c][tKB] = m_sed.VoidRatioIC[c][tKB - 1];

                            //Masses of empty below layers.
                            for (int i = 0; i < m_NSXD; i++)
                            {
                                m_sed.MassIC[i][c][tKB] = 0f;
                            }

                            break;
                        }

                        tKB++;
                    }

                    //END---CLEAN_UP THICKNESS_IC

                    //REDISTRIBUTE THICKNESS
                    tKB = (int)m_sed.TopLayerIC[c];
                    // Starting at the top layer, each layer is paired with the one directly below
                    // it; the loop ends when the lower index would drop below 1, so layer 0 is
                    // never used as a merge target.
                    int iKB2 = tKB - 1;
                    iSafety_Key = 0;
                    while (iKB2 >= 1)
                    {
                        // A layer below MinThick minus a 0.001 tolerance is merged into the layer
                        // beneath; for example, with MinThick 0.05, a thickness of 0.02 merges,
                        // while 0.0495 does not.
                        if (m_sed.ThicknessIC[c][tKB] < MinThick - 0.001)
                        {
                            if (tKB == 1 && m_KB > 1)
                            {
                                if (m_sed.ThicknessIC[c][2] > 0)
                                {
                                    tKB = 2;
                                    iKB2 = 1;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            // After the swap tKB points to the lower layer, which receives the
                            // merged values, and iKB2 points to the thin layer being absorbed.
                            ArrayHelpers.Swap(ref tKB, ref iKB2);

                            // The weights are each layer's share of the combined thickness; for
                            // example, 0.2 below and 0.02 above give a thickness of 0.22 with
                            // weights of about 0.909 and 0.091.
                            float sThickness = (float)m_sed.ThicknessIC[c][tKB] + (float)m_sed.ThicknessIC[c][iKB2];
                            double twK = (float)m_sed.ThicknessIC[c][tKB] / sThickness;
                            double twKm1 = (float)m_sed.ThicknessIC[c][iKB2] / sThickness;

                            // Wet density, porosity and void ratio become thickness-weighted
                            // averages of the two layers; for example, porosities 0.4 and 0.5 with
                            // those weights give about 0.409.
                            m_sed.ThicknessIC[c][tKB] = sThickness;
                            m_sed.WetDensityIC[c][tKB] = (float)(m_sed.WetDensityIC[c][tKB] * twK + m_sed.WetDensityIC[c][iKB2] * twKm1);
                            m_sed.PorosityIC[c][tKB] = (float)(m_sed.PorosityIC[c][tKB] * twK + m_sed.PorosityIC[c][iKB2] * twKm1);
                            m_sed.VoidRatioIC[c][tKB] = (float)(m_sed.VoidRatioIC[c][tKB] * twK + m_sed.VoidRatioIC[c][iKB2] * twKm1);

                            // Fractions and masses use the same two weights, so they are also
                            // averaged rather than summed.
                            for (int M = 0; M < m_NSXD; M++)
                            {
                                m_sed.FractionIC[M][c][tKB] = (float)(m_sed.FractionIC[M][c][tKB] * twK + m_sed.FractionIC[M][c][iKB2] * twKm1);
                                m_sed.MassIC[M][c][tKB] = (float)(m_sed.MassIC[M][c][tKB] * twK + m_sed.MassIC[M][c][iKB2] * twKm1);
                            }

                            //again
                            iKB2 = tKB + 1;
                            // The layers above the absorbed one slide down by one to close the gap
                            // left by the merge.
                            while (iKB2 < m_KB)
                            {
                                m_sed.ThicknessIC[c][iKB2] = (float)m_sed.ThicknessIC[c][iKB2 + 1];
                                m_sed.WetDensityIC[c][iKB2] = (float)m_sed.WetDensityIC[c][iKB2 + 1];
                                m_sed.PorosityIC[c][iKB2] = (float)m_sed.PorosityIC[c][iKB2 + 1];
                                m_sed.VoidRatioIC[c][iKB2] = (float)m_sed.VoidRatioIC[c][iKB2 + 1];

                                for (int M = 0; M < m_NSXD; M++)
                                {
                                    m_sed.FractionIC[M][c][iKB2] = (float)m_sed.FractionIC[M][c][iKB2 + 1];
                                    m_sed.MassIC[M][c][iKB2] = (float)m_sed.MassIC[M][c][iKB2 + 1];
                                }

                                iKB2++;
                            }

                            //Final layer allocation.
                            m_sed.ThicknessIC[c][iKB2] = 0f;
                            // The slot freed at the top of the stack is emptied across all
                            // properties and classes.
                            m_sed.WetDensityIC[c][iKB2] = 0f;
                            m_sed.PorosityIC[c][iKB2] = 0f;
                            m_sed.VoidRatioIC[c][iKB2] = 0f;

                            for (int M = 0; M < m_NSXD; M++)
                            {
                                m_sed.FractionIC[M][c][iKB2] = 0f;
                                m_sed.MassIC[M][c][iKB2] = 0f;
                            }

                            // The scan continues with the merged layer as the upper partner, so a
                            // merged layer that is still too thin can merge again.
                            iKB2 = tKB - 1;
                        }
                        else
                        {
                            //Next.
                            tKB = tKB - 1;
                            // A layer that is thick enough is left alone, and the pair moves one
                            // layer down.
                            iKB2 = tKB - 1;
                        }
                    }

                    //TOP LAYER ALLOCATION
                    tKB = 0;
                    // Merging can lower the stack height, so the top index is found again as the
                    // last layer in the contiguous run of positive thicknesses that starts at
                    // index 0.
                    while (tKB < m_KB)
                    {
                        if (m_sed.ThicknessIC[c][tKB] > 0)
                        {
                            m_sed.TopLayerIC[c] = tKB;
                        }
                        else
                        {
                            break;
                        }
                        tKB++;
                    }

                }
                else
                {
                    //FILL THE CELLS WITH 0.0
                    m_sed.TopLayerIC[c] = 1;

                    // A dry cell's top layer is set to 1, and every layer from index 1 upward is
                    // cleared; layer 0 keeps its interpolated values.
                    tKB = 1;
                    while (tKB < m_KB)
                    {
                        m_sed.ThicknessIC[c][tKB] = 0;
                        m_sed.WetDensityIC[c][tKB] = 0;
                        m_sed.PorosityIC[c][tKB] = 0;
                        m_sed.VoidRatioIC[c][tKB] = 0;

                        for (int M = 0; M < m_NSXD; M++)
                        {
                            m_sed.FractionIC[M][c][tKB] = 0f;
                            m_sed.MassIC[M][c][tKB] = 0f;
                        }
                        tKB++;
                    }
                }
            }

        }
        /// <summary>
        /// Computes the mass fractions.
        /// </summary>
        /// <param name="layer">The layer.</param>
        private void ComputeMassFractions(ScatterLayer layer)
        {
            // Turns each core layer's grain-size data into per-class mass fractions that
            // InterpolateDomainFraction later reads from core.Fractions.
            tsslDescription.Text = "Computing the mass fractions";
            Application.DoEvents();
            //Compute Mass Fractions according to masses stored in MysSample structure object.
            float[] Frac = new float[m_NSXD];

            for (int b = 0; b < layer.Count; b++)
            {
                BedCore core = (BedCore)layer.Objects[b];
                // A fresh array, classes by layers, replaces any fractions the core already held.
                core.Fractions = new float[m_NSXD, core.Count];

                for (int k = 0; k < core.Count; k++)
                {
                    BedSample sample = core.Layers[k];

                    //---
                    if (sample.Data[sample.Count - 1].Passing > 1.05)
                    {
                        //normalize.
                        for (int j = 0; j < sample.Count; j++)
                        {
                            // If the last Passing value exceeds 1.05, the data are treated as
                            // percentages and divided by 100 in place; a second pass over the same
                            // sample then sees, for example, 100 as 1, which is not scaled again.
                            sample.Data[j].Passing /= 100;
                        }
                    }
                    //---

                    for (int i = 0; i < m_NSXD; i++)
                    {
                        // The last class is given a cumulative value of 1, so it absorbs whatever
                        // share the earlier classes do not.
                        if (i == m_NSXD - 1)
                        {
                            Frac[i] = 1;
                        }
                        else
                        {
                            Frac[i] = sample.GrainSizeFraction(m_ClassMax[i]);
                        }
                        // Each fraction is the step between consecutive cumulative values; for
                        // example, cumulative values 0.2, 0.65 and 1 give fractions 0.2, 0.45 and
                        // 0.35.
                        core.Fractions[i, k] = (i == 0) ? Frac[i] : Frac[i] - Frac[i - 1];
                        // Rounding to four decimals can make a layer's fractions add up to
                        // slightly more or less than 1.
                        core.Fractions[i, k] = (float)Math.Round(core.Fractions[i, k], 4);
                    }
                }
            }
            //End of Compute Mass Fractions.
        }

        /// <summary>
        /// Changes the KB.
        /// </summary>
        private void txtKB_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter commits the typed layer count through ChangeKB.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                ChangeKB();
            }
        }

        private void gridSed1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Rows without a case leave the text empty, which clears any tooltip those cells had
            // before.
            string toolTipText = "";
            switch (e.RowIndex)
            {
                case 4:
                    // The row-4 text follows the equilibrium option selected when the cell is
                    // formatted, so it changes on the next repaint after the option changes.
                    if (optEq0.Checked)
                    {
                        toolTipText = "Fixed equilibrium concentration of the current sediment class (g/m³) ";
                        toolTipText += "Set to 0.0 to disable erosion of the sediment class.";
                    }
                    else
                    {
                        toolTipText = "Critical Shear Stress [TAUR] (M/S)²\n";
                        toolTipText += "  Units:  (m/s)²,  This is computed from shear stess by ";
                        toolTipText += "  normalizing shear stress by water density,\n";
                        toolTipText += "  (1 N/m²) / (1000 kg/m³)     = 0.001 m²/s²\n";
                        toolTipText += "  (1 dyne/cm²) / (1000 kg/m³) = 0.0001 m²/s²\n";
                        toolTipText += "Note: If TAUR < 0, Then TAUR is Internally Computed Using van Rijn'S Formulas.";
                    }
                    break;
                case 5:
                    toolTipText = "Critical Shields Parameter [TCSHIELDS]\n";
                    toolTipText += "  Note: If TAUR < 0, Then TCSHIELDS is Internally";
                    toolTipText += " Computed Using van Rijn'S Formulas.";
                    break;
                case 8:
                    toolTipText += "Garcia & Parker Resuspension Options:\n";
                    toolTipText += "1 - Implement Suspended Load Only When Stress Exceeds TAUC for Each Class's Grainsize\n";
                    toolTipText += "2 - Implement Suspended Load Only When Stress Exceeds TAUC for cell's d50\n";
                    toolTipText += "3 - Use TAUC For Nonuniform Beds";
                    break;
                case 9:
                    toolTipText += "Engelund-Hansen Bedload Options:\n";
                    toolTipText += "1 - Implement Bedload Load Only When Stress Exceeds TAUC For Each Grain\n";
                    toolTipText += "2 - Implement Bedload Load Only When Stress Exceeds TAUC for cell's d50\n";
                    toolTipText += "3 - Use TAUC For Nonuniform Beds";
                    break;
                case 10:
                    toolTipText += "Rouse Number Calculation Options:\n";
                    toolTipText += "0 - Use TOTAL Stress For Calculating Rouse Number (Default)\n";
                    toolTipText += "1 - Use GRAIN Stress For Rouse Number\n";
                    toolTipText += "      Note: If using GRAIN stress, must turn on\n";
                    toolTipText += "            Shear Stress Separation Option";
                    break;
                case 11:
                    toolTipText += "Bedload/Suspended Load Transport Fraction Options (ISNDM1):\n";
                    toolTipText += "0 - Set Both Bedload And Suspended Load Fractions To 1.0 (Default)\n";
                    toolTipText += "1 - Set Bedload Fraction To 1. Use Binary Relationship For Suspended\n";
                    toolTipText += "2 - Set Bedload Fraction To 1, Use Linear Relationship For Suspended\n";
                    toolTipText += "3 - Use Binary Relationship For Bedload And Suspended Load\n";
                    toolTipText += "4 - Use Linear Relationship For Bedload And Suspended Load";
                    break;
                case 12:
                    toolTipText += "Bedload/Suspended Load Transport Fraction Shear Options (ISNDM2):\n";
                    toolTipText += "0 - Use TOTAL Shear Velocity In Ustar/Wset Ratio (Default)\n";
                    toolTipText += "1 - Use GRAIN Shear Velocity In Ustar/Wset Ratio\n";
                    toolTipText += "      Note: If using GRAIN stress, must turn on\n";
                    toolTipText += "            Shear Stress Separation Option.\n";
                    toolTipText += "            Only Used if ISNDM1>0.";
                    break;
                case 13:
                    toolTipText += "Bedload/Suspended Load Transport Fraction Parameter (RSNDM):\n";
                    toolTipText += "  This value is compared to the ratio of USTAR/WSET (Settling Velocity)\n";
                    toolTipText += "  to activate the switch between Bedload and Suspended load.\n";
                    toolTipText += "      Note: Only Used if ISNDM1>0.";
                    break;
                case 14:
                    toolTipText += "Water column transport bypass (WCLIMIT):\n";
                    toolTipText += "  > 0.0 - Maximum water column concentration allowed to bypass transport calculations.\n";
                    toolTipText += "  = 0.0 - Disable bypass (always conduct transport).";
                    break;
            }
            // The tooltip is set on the cell being formatted, so each cell gets its text only when
            // it is drawn.
            gridSed1.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = toolTipText;
        }

        private void gridSed0_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Works like the gridSed1 handler, keyed on the cohesive grid's row indices; rows
            // without a case get an empty tooltip.
            string toolTipText = "";
            switch (e.RowIndex)
            {
                case 5:
                    toolTipText += "Boundary stress (TAUD) below which Deposition can occur\n";
                    toolTipText += "  Units:  (m/s)²,  This is computed from shear stess by\n";
                    toolTipText += "                     normalizing shear stress by water density,\n";
                    toolTipText += "  \n";
                    toolTipText += "                     (1 N/m²) / (1000 kg/m³) = 0.001 m²/s²\n";
                    toolTipText += "                     (1 dyne/cm²) / (1000 kg/m³) = 0.0001 m²/s²\n";
                    toolTipText += "  \n";
                    toolTipText += "  Used to compute the probility of deposition as\n";
                    toolTipText += "     PROBDEP = (TAUD-TAU)/TAUD";
                    break;
                case 6:
                    toolTipText += "Boundary stress (TAUR) above which surface Erosion occurs (m/s)²\n";
                    toolTipText += "  Units:  (m/s)²,  This is computed from shear stess by\n";
                    toolTipText += "                     normalizing shear stress by water density,\n";
                    toolTipText += "  \n";
                    toolTipText += "                     (1 N/m2) / (1000 kg/m³) = 0.001 m²/s²\n";
                    toolTipText += "                     (1 dyne/cm2) / (1000 kg/m³) = 0.0001 m²/s²";
                    break;
                case 7:
                    toolTipText += "Reference Surface Erosion Rate (WRSP0) in the Formula\n";
                    toolTipText += "  WRSP = WRSP0 * ((TAU-TAUR)/TAUR)**TEXP";
                    break;
                case 8:
                    toolTipText += "Erosion Exponent (TEXP) in the Formula\n";
                    toolTipText += "  WRSP = WRSP0 * ((TAU-TAUR)/TAUR)**TEXP";
                    break;
                case 9:
                    toolTipText += " 0  Use resuspension rate and critical stress based on parameters specified\n";
                    toolTipText += ">0  Use bed properties dependent resuspension rate and critical stress given by\n";
                    toolTipText += "      EFDC+ functions CSEDRESS, CSEDTAUS, CSEDTAUB using a Specific Method (see next)\n";
                    toolTipText += " 1  Hwang and Mehta - Lake Okeechobee\n";
                    toolTipText += " 2  Hamrick'S Modification Of Sanford and Maa\n";
                    toolTipText += " 3  Same As 2 except void ratio of cohesive sediment fraction is used\n";
                    toolTipText += ">98 Site Specific.  User MUST change EFDC+ source code in CSEDTAUS function.";
                    break;
                case 11:
                    toolTipText += "Cohesive sediment hiding factor to reduce cohesive resuspension\n";
                    toolTipText += "  Factor = (Cohesive Fraction Of Sediment)**COSEDHID\n";
                    toolTipText += "     Only used if also modeling non-cohesives";
                    break;
                case 13:
                    toolTipText += "Probability of Deposition Approach\n";
                    toolTipText += "   0 Krone probability of deposition using cohesive grain stress\n";
                    toolTipText += "   1 Krone probability of deposition using total bed stress\n";
                    toolTipText += "   2 Partheniades probability of deposition using cohesive grain stress\n";
                    toolTipText += "   3 Partheniades probability of deposition using total bed stress\n";
                    toolTipText += "      Note: If using GRAIN stress, must turn on\n";
                    toolTipText += "            Shear Stress Separation Option";
                    break;
            }
            gridSed0.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = toolTipText;
        }

        /// <summary>
        /// Handles the Click event of the btnBedMap control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnBedMap_Click(object sender, EventArgs e)
        {
            int cellCount = m_model.Grid.Cells.Count;
            // The dialog works on a copy, so BedMap changes only through the 0/1 conversion at the
            // end of this method.
            float[] mapTemp = new float[m_bed.BedMap.Length];
            System.Array.Copy(m_bed.BedMap, mapTemp, m_bed.BedMap.Length);

            frmInterp2D frmInterp = new frmInterp2D(m_model.Grid, mapTemp);
            frmInterp.Text = string.Format("{0}: {1}", Constants.InterpolationFormTitle, "BedMap - Hard Bottom Mapping");
            EVRALIX.Common.Utilities.SetControlCenter(this, frmInterp);

            // On OK the dialog's results replace the copy; on cancel mapTemp still holds the
            // copied BedMap.
            if (frmInterp.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                mapTemp = frmInterp.Results;

                // The BedSedimentMap parameter is added to the model only if it is not registered
                // yet, so repeated edits do not add it twice.
                if (m_model.GetParameter(EVRALIX.Common.Enums.Parameters.BedSedimentMap) == null)
                {
                    EVRALIX.EFDC.Parameter.Parameter parameter = new BedSedimentMap(m_model);
                    m_model.Parameters.AddParameter(EVRALIX.Common.Enums.Parameters.BedSedimentMap, parameter);
                }
            }

            //Save Temp array to KB
            for (int c = 0; c < m_model.Grid.LC; c++)
            {
                // This conversion runs after OK and after cancel alike; a value of 0.7 becomes 1
                // and 0.3 becomes 0, so BedMap always ends up as 0 or 1 for the first LC cells.
                if (mapTemp[c] < 0.5)
                {
                    m_bed.BedMap[c] = 0;
                }
                else
                {
                    m_bed.BedMap[c] = 1;
                }
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the chkBedMap control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void chkBedMap_CheckedChanged(object sender, EventArgs e)
        {
            // The bed map button is usable only while the hard-bottom box is checked.
            cmdBedMap.Enabled = chkBedMap.Checked;
        }

        void txtConstantPhi_TextChanged(object sender, EventArgs e)
        {
            // Value - 1 turns the scroll bar position into a zero-based class index, so position 1
            // edits the first class; every text change stores the parsed value, with 0 passed as
            // ParseTo's fallback argument.
            _mNonCohesiveClasses[hsbNonCohesive.Value - 1].Bedload.Phi = ((EVRALIX.Common.Extensions.StringExtensions.ParseTo<Double>(txtConstantPhi.Text, 0)));
        }

        #endregion
    }
}
