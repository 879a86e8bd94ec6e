/*
 * Copies the edits on the contaminant input form into the chemical fate module and the model, and
 * opens editors for spatially varying initial conditions. GetValues works in a fixed order: it
 * handles a change in the class count, then reloads the selected class, then writes the organic
 * carbon flags and constants, the time steps and the volatilization settings, and finally rebuilds
 * the initial conditions. The DOC and POC buttons first call EnsureOcGrid or EnsureFractionGrids
 * to size the model grids, then edit the form-held arrays and refresh the averages. The deposition
 * buttons call ApplyChangeNTOX before they edit the boundary series.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using Encoding = System.Text.Encoding;

namespace EVRALIX
{
    public partial class frmToxicInput : frmBase
    {

        /// <summary>
        /// The only early return is when the user cancels the class count change. In that case
        /// nothing after it is applied, not even the activation checkbox. The count change must
        /// come before GetToxClasses so that the class list reflects the resized arrays.
        /// </summary>
        private void GetValues(ChemFateModule toxmod)
        {
            // reInit is true only when the module is being switched on now, the entered count
            // still equals m_NTOX, sediment is active, and the user agrees. The conditions
            // short-circuit, so the question appears only when all the earlier checks pass.
            var reInit = false;
            var tmp = 0;
            // On a failed parse TryParse sets tmp to 0, so a non-numeric entry reads as zero
            // contaminants.
            int.TryParse(tbxnToxics.Text, out tmp);

            if (!m_model.ChemFate.ControlData.IsActive && chkActivate.Checked && m_NTOX == tmp && 
                m_model.SedimentModule.ControlData.IsActive &&
                DialogService.Show("Do you want to load an existing contaminant data files?", "Contaminant Options", MessageBoxButtons.YesNo) ==  DialogResult.Yes)
            {
                reInit = true;
            }

            // Any difference from the module's current ClassCount sets off the reassignment path.
            // A Cancel leaves every array and setting as it was.
            if (tmp != toxmod.ClassCount)
            {
                if (DialogService.Show("You have made a change in the number of contaminants. Attempting to reassign ChemFate boundary conditions and settings!  Continue?", "", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    return;
                }

                // The new count is stored in m_NTOX and on m_model.ChemFate before toxmod resizes
                // its arrays.
                m_NTOX = tmp;
                m_model.ChemFate.ClassCount = m_NTOX;
                toxmod.ResizeArrays();

                // The boundary arrays are resized for every constituent group at once. Only the
                // contaminant count changes; the tracer, sediment, sand and water quality counts
                // are passed through unchanged.
                m_model.BoundaryConditionRepository.ResizeBoundaryArrays(m_model.TracerModule.ClassCount, m_model.NSED, m_model.NSND, m_NTOX, m_model.WQModule.NWQV);

                // The form-held initial conditions follow the new count. Water uses m_LC cells by
                // m_KC layers, and the bed uses m_LC cells by KB layers.
                ArrayResize.Resize3D(ref ToxWC, m_NTOX, m_LC, m_KC);
                ArrayResize.Resize3D(ref SLayTox, m_NTOX, m_LC, m_model.KB);
                // The fPOC fields are read again from the module after the resize, so later fPOC
                // edits start from the module's current arrays.
                FPOCW = toxmod.ControlData.OrganicCarbonOptions.SpatialFractionalPOCWater.IC;
                FPOCB = toxmod.ControlData.OrganicCarbonOptions.SpatialFractionalPOCBed.IC;
            }

            // The index is saved before GetToxClasses repopulates the list. It is then checked
            // against Classes: -1 (nothing selected) or an index past a shrunk list skips
            // GetToxic.
            var classtmp = cbxToxic.SelectedIndex;
            GetToxClasses();
            if (classtmp >= 0 && classtmp < toxmod.Classes.Count)
            {
                m_toxClass = toxmod.Classes[classtmp];
                GetToxic();
            }

            m_model.ChemFate.ControlData.IsActive = chkActivate.Checked;

            var cntInfo = toxmod.ControlData.OrganicCarbonOptions;
            // The DOC flag is 0 when the constant radio button is checked and 1 otherwise.
            cntInfo.DocWater.Icflag = rdbWCDOC_Const.Checked ? 0 : 1;


            // The POC flag comes from the Tag of the first checked radio button in the group. The
            // current flag is passed to ParseInt as the fallback value.
            foreach (var c in grbPOCwc.Controls)
            {
                if (c is RadioButton && ((RadioButton)c).Checked)
                {
                    cntInfo.PocWater.Icflag = ((RadioButton)c).Tag.ToString()
                        .ParseInt(cntInfo.PocWater.Icflag);
                    break;
                }
            }


            cntInfo.DocBed.Icflag = rdbWCDOCB_Const.Checked ? 0 : 1;
            
            foreach (var c in grbPOCbed.Controls)
            {
                if (c is RadioButton && ((RadioButton)c).Checked)
                {
                    cntInfo.PocBed.Icflag = ((RadioButton)c).Tag.ToString()
                        .ParseInt(cntInfo.PocBed.Icflag);
                    break;
                }
            }


            // inputData and cntInfo are both reached through toxmod.ControlData, so these edits go
            // straight into the module.
            var inputData = toxmod.ControlData;
            
            this.TryAssign(tbxSTDOCWC.Text, val =>
            {
                cntInfo.DocWater.IcConstant = val;
            });
            this.TryAssign(tbxSTDOCSedB.Text, val =>
            {
                cntInfo.DocBed.IcConstant = val;
            });
            this.TryAssign(tbxSTPOCWC.Text, val =>
            {
                cntInfo.PocWater.IcConstant = val;
            });
            this.TryAssign(tbxSTPOCSedB.Text, val =>
            {
                cntInfo.PocBed.IcConstant = val;
            });
            
            this.TryAssign(tbxTOXSTEPW.Text, val =>
            {
                inputData.KineticTimeStep = val;
            });
            this.TryAssign(tbxTOXSTEPB.Text, val =>
            {
                inputData.DiffusiveTimeStep = val;
            });

            // The option is stored one-based: combo index 0 becomes option 1. That is the only
            // choice that enables txtTemp (see cbxTemp_SelectedIndexChanged), and its constant
            // falls back to 0 when the text does not parse.
            m_model.JsonInputData.Constituents.Volatilization.TemperatureOption = cbxTemp.SelectedIndex + 1;
            m_model.TempModule.ControlData.InitialConditions.IcConstant = txtTemp.Text.ParseTo(0.0f);
            m_model.JsonInputData.Constituents.Volatilization.QuiescentConditions.VolatilizationMaxVelocity = txtVEL_MAX.Text.ParseTo(0.0);
            m_model.JsonInputData.Constituents.Volatilization.QuiescentConditions.VolatilizationMinDepth = txtDEP_MIN.Text.ParseTo(0.0);

            // These run after every flag and constant above has been written, so they see the new
            // settings.
            GetIC_DOC_POC();
            UpdateToxicsIC(toxmod);

            // The second question is asked only when the user accepted the first one; both must be
            // Yes before a file is read.
            if (reInit && DialogService.Show("You have changed the major contaminant parameters, which reset the Contaminant. Do you want to reinitialize Toxics based on an exiting data set?", "Contaminant Options", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    var dlg = new OpenFileDialog();
                    dlg.Title = "Point to ANY Contaminant File";
                    dlg.FileName = "";
                    dlg.Filter = "Chemical Fate and Transport Files (*.inp)|*.inp|All Files (*.*)|*.*";
                    dlg.InitialDirectory = FolderSettings.GetWorkingFolder();
                    // The dialog result is not checked. Cancelling leaves the name blank, so the
                    // existence test below skips the load.
                    dlg.ShowDialog(this);
                    if (!string.IsNullOrWhiteSpace(dlg.FileName) && File.Exists(dlg.FileName))
                    {
                        // The working folder moves only after a successful read. Any exception
                        // from the read is shown in a dialog and leaves the folder as it was.
                        toxmod.ReadFromFiles(m_model, Path.GetFullPath(dlg.FileName));
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                    }
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Names are added in _mEntities order, so list index i matches class i, and iTox picks the
        /// class shown first. ToxWC is replaced only when the user presses OK.
        /// </summary>
        private void btnAssignWCIC_Click(object sender, EventArgs e)
        {
            var entities = new List<string>();
            foreach (ChemFateClass toxic in _mEntities)
            {
                entities.Add(toxic.ToString());
            }

            var editor = new frmInterpClass<string>(m_model.Grid, ToxWC, entities, iTox, 0);
            editor.Text = $"{Constants.InterpolationFormTitle}: Chemical Fate and Transport";
            this.SetControlCenter(editor);
            if (editor.ShowDialog(this) == DialogResult.OK)
            {
                ToxWC = editor.Results;
                isAssignedTOXWC = true;
                UpdateWaterAverage();
            }
        }

        private void btnAssignBedIC_Click(object sender, EventArgs e)
        {
            var entities = new List<string>();
            foreach (ChemFateClass metal in _mEntities)
            {
                entities.Add(metal.ToString());
            }

            // Unlike the water column editor, this one also receives the chemical fate module and
            // the class list, and it shows KB bed layers.
            var editor = new frmInterpClass<string>(m_model.Grid, SLayTox, entities, iTox, m_model.ChemFate, _mEntities);
            editor.Text = $"{Constants.InterpolationFormTitle}: Chemical Fate and Transport";
            editor.LyrCnt = m_model.KB;
            this.SetControlCenter(editor);
            if (editor.ShowDialog(this) == DialogResult.OK)
            {
                SLayTox = editor.Results;
                // The bed-unit radio button whose integer Tag equals BedInputUnits is checked. A
                // Tag that does not parse counts as 0.
                foreach (var c in grbBedSpec.Controls)
                {
                    if (c is RadioButton && ((RadioButton)c).Tag != null && m_ToxMod.ControlData.BedInputUnits == EVRALIX.Common.Parse.ParseInt(((RadioButton)c).Tag.ToString(), 0))
                    {
                        ((RadioButton)c).Checked = true;
                        break;
                    }
                }

                isAssignedTOXB = true;
                UpdateBedAverage();
            }
        }

        /// <summary>
        /// Makes the model grid LC cells by KB (bed) or KC (water) layers, and makes values a
        /// matching jagged copy. For example, KB = 0 on the bed path shows the message about
        /// sediment layers and returns false, so the caller opens no editor.
        /// </summary>
        private bool EnsureOcGrid(GridData<float> data, ref float[][] values, bool isBed, string what)
        {
            var nSize = m_model.Grid.LC;
            var nLayers = isBed ? m_model.KB : m_model.Grid.KC;

            if (data == null || nSize <= 0 || nLayers <= 0)
            {
                var reason = isBed
                    ? "the model has no sediment bed layers. Set the number of sediment layers (KB) in the Sediment Transport module before assigning spatially varying bed values."
                    : "the grid has no active cells or water column layers.";
                DialogService.Show($"{what} cannot be assigned because {reason}", "Chemical Fate and Transport", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Resizing sets values to null so that a fresh copy is taken from the resized grid
            // below.
            if (!data.IsAllocated || data.MaxCells != nSize || data.MaxLayers != nLayers)
            {
                data.Resize(nSize, nLayers);
                values = null;
            }
            // values[0] can be indexed here because the guard above ensures nSize > 0.
            if (values == null || values.Length != nSize || values[0] == null || values[0].Length != nLayers)
            {
                values = data.CopyArray();
            }
            return true;
        }

        /// <summary>
        /// Keeps one grid per sediment class (NSXD) in the requested shape and builds a display
        /// name for each class. Returns false after telling the user why, when there are no
        /// fractions, cells, layers or classes. The class check is tested first, so it decides the
        /// message when several counts are zero.
        /// </summary>
        private bool EnsureFractionGrids(SpatialFractionPOC fractions, ref float[][][] values, bool isBed, string what,
            out List<string> classes)
        {
            classes = new List<string>();
            var nSize = m_model.Grid.LC;
            var nLayers = isBed ? m_model.KB : m_model.Grid.KC;
            var nClass = m_model.NSXD;

            if (fractions == null || nSize <= 0 || nLayers <= 0 || nClass <= 0)
            {
                var reason = nClass <= 0
                    ? "the model has no sediment classes."
                    : isBed
                        ? "the model has no sediment bed layers. Set the number of sediment layers (KB) in the Sediment Transport module before assigning spatially varying bed values."
                        : "the grid has no active cells or water column layers.";
                DialogService.Show($"{what} cannot be assigned because {reason}", "Chemical Fate and Transport", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return false;
            }

            // A resize is needed when the class count differs or when any single grid is
            // unallocated or the wrong shape. The loop stops at the first bad grid.
            var resizeNeeded = fractions.Fraction.Count != nClass;
            foreach (var fractionGrid in fractions.Fraction)
            {
                if (!fractionGrid.IsAllocated || fractionGrid.MaxCells != nSize || fractionGrid.MaxLayers != nLayers)
                {
                    resizeNeeded = true;
                    break;
                }
            }

            if (resizeNeeded)
            {
                fractions.Resize(nClass, nSize, nLayers);
                values = null;
            }

            // values is taken again from fractions.IC after a resize or when its class count no
            // longer matches.
            if (values == null || values.Length != nClass)
            {
                values = fractions.IC;
            }

            var sedClasses = m_model.SedimentModule?.Classes;
            for (var cls = 0; cls < nClass; cls++)
            {
                // Names come from the sediment classes where they exist. For example, NSXD = 3
                // with two named classes gives those two names plus "Sediment Class 3", and a
                // blank name also falls back to the numbered label.
                var name = sedClasses != null && cls < sedClasses.Count
                    ? sedClasses[cls].ToString()
                    : null;
                classes.Add(string.IsNullOrWhiteSpace(name) ? "Sediment Class " + (cls + 1) : name);
            }
            return true;
        }

        /// <summary>
        /// The assigned flag and the averages are updated only when the editor returns OK.
        /// </summary>
        private void btnAssignDOCW_Click(object sender, EventArgs e)
        {
            var info = m_ToxMod.ControlData.OrganicCarbonOptions;
            if (!EnsureOcGrid(info.DocWater.Data, ref DOCW, false, "Water column DOC"))
            {
                return;
            }
            var editor = new frmInterpLayer(m_model.Grid, DOCW);
            editor.Text = $"{Constants.InterpolationFormTitle}: Chemical Fate and Transport";
            this.SetControlCenter(editor);
            if (editor.ShowDialog(this) == DialogResult.OK)
            {
                DOCW = editor.Results;
                isAssignedDOCWC = true;

                UpdateDocAverages();
            }
        }

        private void btnAssignDOCB_Click(object sender, EventArgs e)
        {
            var info = m_ToxMod.ControlData.OrganicCarbonOptions;
            if (!EnsureOcGrid(info.DocBed.Data, ref DOCB, true, "Sediment bed DOC"))
            {
                return;
            }
            var editor = new frmInterpLayer(m_model.Grid, DOCB);
            editor.Text = $"{Constants.InterpolationFormTitle}: Chemical Fate and Transport";
            this.SetControlCenter(editor);
            if (editor.ShowDialog(this) == DialogResult.OK)
            {
                DOCB = editor.Results;
                isAssignedDOCB = true;

                UpdateDocAverages();
            }
        }

        /// <summary>
        /// The flag is re-read from the radio buttons, so the button acts on the current choice
        /// before GetValues runs. Flag 3 edits a fraction grid per sediment class, flag 1 edits one
        /// layered grid, and any other flag does nothing.
        /// </summary>
        private void btnAssignPOCW_Click(object sender, EventArgs e)
        {
            var info = m_ToxMod.ControlData.OrganicCarbonOptions;
            foreach (var c in grbPOCwc.Controls)
            {
                if (c is RadioButton && ((RadioButton)c).Checked)
                {
                    info.PocWater.Icflag = ((RadioButton)c).Tag.ToString().ParseInt(info.PocWater.Icflag);
                    break;
                }
            }

            if (info.PocWater.Icflag == 3)
            {
                if (!EnsureFractionGrids(info.SpatialFractionalPOCWater, ref FPOCW, false,
                        "Water column fPOC", out var entities))
                {
                    return;
                }
                // The trailing zeros make the editor open on the first sediment class.
                var editor = new frmInterpClass<string>(m_model.Grid, FPOCW, entities, 0, 0);
                editor.Text = $"{Constants.InterpolationFormTitle}: Chemical Fate and Transport";
                this.SetControlCenter(editor);
                if (editor.ShowDialog(this) == DialogResult.OK)
                {
                    FPOCW = editor.Results;
                    UpdatePocAverages();
                }
            }
            else if (info.PocWater.Icflag == 1)
            {
                if (!EnsureOcGrid(info.PocWater.Data, ref POCW, false, "Water column POC"))
                {
                    return;
                }
                var editor = new frmInterpLayer(m_model.Grid, POCW);
                editor.Text = $"{Constants.InterpolationFormTitle}: Chemical Fate and Transport";
                this.SetControlCenter(editor);
                if (editor.ShowDialog(this) == DialogResult.OK)
                {
                    POCW = editor.Results;
                    isAssignedPOCWC = true;

                    UpdatePocAverages();
                }
            }
        }

        /// <summary>
        /// This follows the water column handler, with one extra case: flag 4 only reports that the
        /// specification is not supported.
        /// </summary>
        private void btnAssignPOCB_Click(object sender, EventArgs e)
        {
            var info = m_ToxMod.ControlData.OrganicCarbonOptions;

            foreach (Control c in grbPOCbed.Controls)
            {
                if (c is RadioButton && ((RadioButton)c).Checked)
                {
                    info.PocBed.Icflag = ((RadioButton)c).Tag.ToString().ParseInt(info.PocBed.Icflag);
                    break;
                }
            }

            if (info.PocBed.Icflag == 3)
            {
                if (!EnsureFractionGrids(info.SpatialFractionalPOCBed, ref FPOCB, true,
                        "Sediment bed fPOC", out var entities))
                {
                    return;
                }
                var editor = new frmInterpClass<string>(m_model.Grid, FPOCB, entities, 0, 0);
                // LyrCnt makes the fraction editor work over the KB bed layers.
                editor.LyrCnt = m_model.KB;
                editor.Text = $"{Constants.InterpolationFormTitle}: Chemical Fate and Transport";
                this.SetControlCenter(editor);
                if (editor.ShowDialog(this) == DialogResult.OK)
                {
                    FPOCB = editor.Results;
                    UpdatePocAverages();
                }
            }
            else if (info.PocBed.Icflag == 4)
            {
                DialogService.Show(FuncSpecificationNotSupported, "Chemical Fate and Transport", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (info.PocBed.Icflag == 1)
            {
                if (!EnsureOcGrid(info.PocBed.Data, ref POCB, true, "Sediment bed POC"))
                {
                    return;
                }
                var editor = new frmInterpLayer(m_model.Grid, POCB);
                editor.Text = $"{Constants.InterpolationFormTitle}: Chemical Fate and Transport";
                this.SetControlCenter(editor);
                if (editor.ShowDialog(this) == DialogResult.OK)
                {
                    POCB = editor.Results;
                    isAssignedPOCB = true;

                    UpdatePocAverages();
                }
            }
        }

        /// <summary>
        /// The temperature text can be edited only for the first option, which GetValues stores as
        /// option 1.
        /// </summary>
        private void cbxTemp_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtTemp.Enabled = (cbxTemp.SelectedIndex == 0);
        }

        private void frmToxicInput_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmToxicInput_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            var activeControl = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marking the request handled keeps WinForms from passing the help request on to
            // parent controls.
            hlpevent.Handled = true;
        }

        private void btnDry_Click(object sender, EventArgs e)
        {
            // The flag is reset first, so after the click it reflects only this edit. The editor
            // sets it through its out argument.
            IsDataSeriesChanged = false;

            // Casting to object makes this a plain reference test that bypasses any overloaded
            // equality operator.
            if ((object)m_model.ChemFate != null && m_model.TXDRY != null)
            {
                // ApplyChangeNTOX runs before editing, so the series are edited with the current
                // contaminant count.
                ApplyChangeNTOX();

                EE.EE_BoundaryDataEdit.EditBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model, ref m_model.TXDRY, DataSeriesType.ToxicDryDep, 0, out IsDataSeriesChanged, iTox);
                if (m_model.TXDRY != null && m_model.TXDRY.Count > 0)
                {
                    // The average shown is from the first series only, for the selected class
                    // iTox.
                    txtDryAvg.Text = m_model.TXDRY[0].AVGFunction(iTox).ToString(valFormat);
                }
            }
        }

        private void btnWet_Click(object sender, EventArgs e)
        {
            IsDataSeriesChanged = false;

            if ((object)m_model.ChemFate != null && m_model.TXWET != null)
            {
                ApplyChangeNTOX();

                // This mirrors btnDry_Click for the wet deposition series TXWET.
                EE.EE_BoundaryDataEdit.EditBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model, ref m_model.TXWET, DataSeriesType.ToxicWetDep, 0, out IsDataSeriesChanged, iTox);
                if (m_model.TXWET != null && m_model.TXWET.Count > 0)
                {
                    txtWetAvg.Text = m_model.TXWET[0].AVGFunction(iTox).ToString(valFormat);
                }
            }
        }

        private void chkConstantWC_CheckedChanged(object sender, EventArgs e)
        {
            // This is skipped while the form is loading, so filling the controls does not toggle
            // them.
            if (this.m_Loading == true)
                return;

            // Exactly one input is enabled: the constant text box when the box is checked,
            // otherwise the spatial assign button.
            if (chkConstantWC.Checked)
            {
                tbxWCIC.Enabled = true;
                btnAssignWCIC.Enabled = false;
            }
            else
            {
                tbxWCIC.Enabled = false;
                btnAssignWCIC.Enabled = true;
            }
        }
    }
}
