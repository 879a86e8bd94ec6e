/*
 * Opens an editor for one of ten spatial data fields and writes the result back into the model.
 * LoadForm stores the tree node and culture, then dispatches to a per-field method. Each field
 * method reads that field's integer flag from the JSON time-varying settings, reuses the model's
 * existing field object or builds a new one typed by that flag, and shows frmDataField as a modal
 * dialog centred on the parent. Only OK commits: the edited field is stored on the model, the flag
 * becomes the field's FileFlag (or 0 when disabled), and UpdateMenu refreshes the menu and the
 * parent's report. UpdateMenu reads the node and culture that LoadForm last stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    class FieldFormLoader
    {
        /// <summary>
        /// Model whose field objects and JSON flags the editors read and overwrite.
        /// </summary>
        private Model _model;
        /// <summary>
        /// Owner form: dialog parent, centring reference, and the target of menu and report
        /// refreshes.
        /// </summary>
        private frmModelControl _parent;
        /// <summary>
        /// Tree node passed to the last LoadForm call; it stays null until then, and UpdateMenu
        /// then asks the parent to rebuild the whole menu instead.
        /// </summary>
        private System.Windows.Forms.TreeNode _node;
        /// <summary>
        /// Culture for building menu nodes; set here and replaced by every LoadForm call.
        /// </summary>
        private System.Globalization.CultureInfo _cultureInfo;

        /// <summary>
        /// Leaves _node null, so field methods called before any LoadForm fall back to the parent's
        /// full menu refresh.
        /// </summary>
        public FieldFormLoader(frmModelControl parent, Model model, System.Globalization.CultureInfo cultureInfo)
        {
            this._parent = parent;
            this._model = model;
            this._cultureInfo = cultureInfo;
        }

        /// <summary>
        /// Node and culture must be stored before the switch, because the chosen editor reaches
        /// UpdateMenu and reads them. Menu items that match no case open nothing. Menu names and
        /// field types do not always match: BathymetryField uses Topography, PrecipitationField
        /// uses Rainfall and ShadingField uses AtmShading.
        /// </summary>
        public void LoadForm(MainMenuItems menuItem, System.Windows.Forms.TreeNode node, System.Globalization.CultureInfo cultureInfo)
        {
            _node = node;
            _cultureInfo = cultureInfo;
            switch (menuItem)
            {
                case MainMenuItems.BathymetryField:
                    BathymetryFieldForm(EVRALIX.EFDC.Fields.FieldDataType.Topography);
                    break;
                case MainMenuItems.RoughnessField:
                    RoughnessFieldForm(EVRALIX.EFDC.Fields.FieldDataType.Roughness);
                    break;
                case MainMenuItems.EvaporationField:
                    EvaporationFieldForm(EVRALIX.EFDC.Fields.FieldDataType.Evaporation);
                    break;
                case MainMenuItems.PrecipitationField:
                    PrecipitationFieldForm(EVRALIX.EFDC.Fields.FieldDataType.Rainfall);
                    break;
                case MainMenuItems.PressureField:
                    PressureFieldForm(EVRALIX.EFDC.Fields.FieldDataType.Pressure);
                    break;
                case MainMenuItems.ShadingField:
                    ShadingFieldForm(EVRALIX.EFDC.Fields.FieldDataType.AtmShading);
                    break;
                case MainMenuItems.GroundwaterField:
                    GroundwaterFieldForm(EVRALIX.EFDC.Fields.FieldDataType.Groundwater);
                    break;
                case MainMenuItems.VegetationField:
                    VegetationFieldForm(EVRALIX.EFDC.Fields.FieldDataType.Vegetation);
                    break;
                case MainMenuItems.WindVelocityField:
                    WindVelocityFieldForm(EVRALIX.EFDC.Fields.FieldDataType.Wind);
                    break;
                case MainMenuItems.WindShelterField:
                    WindShelterFieldForm(EVRALIX.EFDC.Fields.FieldDataType.WindShelter);
                    break;
            }
        }

        /// <summary>
        /// Swaps the clicked node for one rebuilt from the new flag, so the menu entry shows the
        /// stored setting. The report is refreshed on both paths.
        /// </summary>
        public void UpdateMenu(int flag, MainMenuItems menuItem)
        {
            if (_node != null)
            {
                // The node is built from the flag just written, so a disabled field (flag 0) and
                // an enabled one get nodes made from different values.
                System.Windows.Forms.TreeNode newNode = EE_Menu.CreateFieldNode(flag, menuItem, _cultureInfo);
                // The new node goes in before the old one is removed, while _node.Index still
                // points to the old node's slot, so the entry keeps its place among its siblings.
                _node.Parent.Nodes.Insert(_node.Index, newNode);
                _node.TreeView.SelectedNode = newNode;
                // After removal, _node still refers to the detached node.
                _node.Remove();
            }
            else
            {
                _parent.UpdateMenu();
            }
            _parent.RefreshReport(); 
        }

        /// <summary>
        /// The pattern here is shared by every field method below. Only the model property and the
        /// JSON flag differ.
        /// </summary>
        public void RoughnessFieldForm(EVRALIX.EFDC.Fields.FieldDataType type)
        {
            // Shared JSON settings object whose per-field integer flags say whether each field is
            // enabled and which file type it uses.
            var timeVaryingFields = _model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields; 
            // An existing field is edited in place. Otherwise a new field takes its file type from
            // the integer flag by a direct cast; a flag of 0 gives the FieldFileType whose value
            // is 0.
            var field = _model.Roughness ?? new EVRALIX.EFDC.Fields.EfdcField(_model, type, (EVRALIX.EFDC.Fields.FieldFileType)timeVaryingFields.BottomRoughness);
            frmDataField frm0 = new frmDataField(_parent, _model, field, type);
            // Only a positive flag starts the dialog as enabled; zero or a negative value starts
            // it disabled.
            frm0.isFieldEnabled = timeVaryingFields.BottomRoughness > 0;

            Common.Utilities.SetControlCenter(_parent, frm0);
            // Cancel or close leaves both the model's field and the flag unchanged, and skips the
            // menu update.
            if (frm0.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                // The field is kept even when the user disables it, so its edits remain on the
                // model while the flag below is cleared.
                _model.Roughness = frm0.Field;
                if (frm0.isFieldEnabled)
                {
                    // The flag is taken from the field, so a file type chosen in the dialog
                    // becomes the stored flag.
                    timeVaryingFields.BottomRoughness = frm0.Field.FileFlag;
                }
                else
                {
                    // 0 is the disabled value, matching the > 0 test used when the dialog opens.
                    timeVaryingFields.BottomRoughness = 0;
                }
                // The menu is refreshed from the flag just stored, not from the dialog's state.
                UpdateMenu(timeVaryingFields.BottomRoughness, MainMenuItems.RoughnessField);
            }

        }

        /// <summary>
        /// Bathymetry is kept on the model's Topo property and flagged by Bathymetric; it follows
        /// the same open, commit-on-OK steps as roughness.
        /// </summary>
        public void BathymetryFieldForm(EVRALIX.EFDC.Fields.FieldDataType type)
        {
            var timeVaryingFields = _model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            var field = _model.Topo ?? new EVRALIX.EFDC.Fields.EfdcField(_model, type, (EVRALIX.EFDC.Fields.FieldFileType)timeVaryingFields.Bathymetric);
            frmDataField frm0 = new frmDataField(_parent, _model, field, type);
            // Enabled only when the Bathymetric flag is positive.
            frm0.isFieldEnabled = timeVaryingFields.Bathymetric > 0;

            Common.Utilities.SetControlCenter(_parent, frm0);
            if (frm0.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Topo = frm0.Field;
                if (frm0.isFieldEnabled)
                {
                    timeVaryingFields.Bathymetric = frm0.Field.FileFlag;
                }
                else
                {
                    timeVaryingFields.Bathymetric = 0;
                }
                // The node rebuild uses the Bathymetric value just written.
                UpdateMenu(timeVaryingFields.Bathymetric, MainMenuItems.BathymetryField);
            }
        }

        /// <summary>
        /// Shading is kept on AtmShading and flagged by Shading.
        /// </summary>
        public void ShadingFieldForm(EVRALIX.EFDC.Fields.FieldDataType type)
        {
            var timeVaryingFields = _model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            var field = _model.AtmShading ?? new EVRALIX.EFDC.Fields.EfdcField(_model, type, (EVRALIX.EFDC.Fields.FieldFileType)timeVaryingFields.Shading);
            frmDataField frm0 = new frmDataField(_parent, _model, field, type);
            // A zero or negative Shading flag opens the dialog disabled.
            frm0.isFieldEnabled = timeVaryingFields.Shading > 0;

            Common.Utilities.SetControlCenter(_parent, frm0);
            if (frm0.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.AtmShading = frm0.Field;
                if (frm0.isFieldEnabled)
                {
                    timeVaryingFields.Shading = frm0.Field.FileFlag;
                }
                else
                {
                    timeVaryingFields.Shading = 0;
                }
                UpdateMenu(timeVaryingFields.Shading, MainMenuItems.ShadingField);
            }
        }

        /// <summary>
        /// Pressure field editor: uses the model's Pressure field and the Pressure flag.
        /// </summary>
        public void PressureFieldForm(EVRALIX.EFDC.Fields.FieldDataType type)
        {
            var timeVaryingFields = _model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            var field = _model.Pressure ?? new EVRALIX.EFDC.Fields.EfdcField(_model, type, (EVRALIX.EFDC.Fields.FieldFileType)timeVaryingFields.Pressure);
            frmDataField frm0 = new frmDataField(_parent, _model, field, type);
            frm0.isFieldEnabled = timeVaryingFields.Pressure > 0;

            Common.Utilities.SetControlCenter(_parent, frm0);
            // Only OK writes the field and flag back.
            if (frm0.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Pressure = frm0.Field;
                if (frm0.isFieldEnabled)
                {
                    timeVaryingFields.Pressure = frm0.Field.FileFlag;
                }
                else
                {
                    timeVaryingFields.Pressure = 0;
                }
                UpdateMenu(timeVaryingFields.Pressure, MainMenuItems.PressureField);
            }
        }

        /// <summary>
        /// Precipitation is kept on Rainfall and flagged by Rainfall.
        /// </summary>
        public void PrecipitationFieldForm(EVRALIX.EFDC.Fields.FieldDataType type)
        {
            var timeVaryingFields = _model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            var field = _model.Rainfall ?? new EVRALIX.EFDC.Fields.EfdcField(_model, type, (EVRALIX.EFDC.Fields.FieldFileType)timeVaryingFields.Rainfall);
            frmDataField frm0 = new frmDataField(_parent, _model, field, type);
            frm0.isFieldEnabled = timeVaryingFields.Rainfall > 0;

            Common.Utilities.SetControlCenter(_parent, frm0);
            if (frm0.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Rainfall = frm0.Field;
                if (frm0.isFieldEnabled)
                {
                    timeVaryingFields.Rainfall = frm0.Field.FileFlag;
                }
                else
                {
                    // Disabling clears the Rainfall flag but keeps the edited field on the model.
                    timeVaryingFields.Rainfall = 0;
                }
                UpdateMenu(timeVaryingFields.Rainfall, MainMenuItems.PrecipitationField);
            }
        }

        /// <summary>
        /// Evaporation field editor: uses the model's Evaporation field and the Evaporation flag.
        /// </summary>
        public void EvaporationFieldForm(EVRALIX.EFDC.Fields.FieldDataType type)
        {
            var timeVaryingFields = _model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            var field = _model.Evaporation ?? new EVRALIX.EFDC.Fields.EfdcField(_model, type, (EVRALIX.EFDC.Fields.FieldFileType)timeVaryingFields.Evaporation);
            frmDataField frm0 = new frmDataField(_parent, _model, field, type);
            frm0.isFieldEnabled = timeVaryingFields.Evaporation > 0;

            Common.Utilities.SetControlCenter(_parent, frm0);
            if (frm0.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Evaporation = frm0.Field;
                if (frm0.isFieldEnabled)
                {
                    timeVaryingFields.Evaporation = frm0.Field.FileFlag;
                }
                else
                {
                    // 0 marks evaporation disabled.
                    timeVaryingFields.Evaporation = 0;
                }
                UpdateMenu(timeVaryingFields.Evaporation, MainMenuItems.EvaporationField);
            }
        }

        /// <summary>
        /// The groundwater menu item edits the model's Seepage field, flagged by Groundwater.
        /// </summary>
        public void GroundwaterFieldForm(EVRALIX.EFDC.Fields.FieldDataType type)
        {
            var timeVaryingFields = _model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            var field = _model.Seepage ?? new EVRALIX.EFDC.Fields.EfdcField(_model, type, (EVRALIX.EFDC.Fields.FieldFileType)timeVaryingFields.Groundwater);
            frmDataField frm0 = new frmDataField(_parent, _model, field, type);
            frm0.isFieldEnabled = timeVaryingFields.Groundwater > 0;

            Common.Utilities.SetControlCenter(_parent, frm0);
            if (frm0.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Seepage = frm0.Field;
                if (frm0.isFieldEnabled)
                {
                    timeVaryingFields.Groundwater = frm0.Field.FileFlag;
                }
                else
                {
                    // Disabling clears the Groundwater flag, while the field stays on Seepage.
                    timeVaryingFields.Groundwater = 0;
                }
                UpdateMenu(timeVaryingFields.Groundwater, MainMenuItems.GroundwaterField);
            }
        }

        /// <summary>
        /// Vegetation field editor: uses the model's Vegetation field and the Vegetation flag.
        /// </summary>
        public void VegetationFieldForm(EVRALIX.EFDC.Fields.FieldDataType type)
        {
            var timeVaryingFields = _model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            var field = _model.Vegetation ?? new EVRALIX.EFDC.Fields.EfdcField(_model, type, (EVRALIX.EFDC.Fields.FieldFileType)timeVaryingFields.Vegetation);
            frmDataField frm0 = new frmDataField(_parent, _model, field, type);
            frm0.isFieldEnabled = timeVaryingFields.Vegetation > 0;

            Common.Utilities.SetControlCenter(_parent, frm0);
            if (frm0.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Vegetation = frm0.Field;
                if (frm0.isFieldEnabled)
                {
                    timeVaryingFields.Vegetation = frm0.Field.FileFlag;
                }
                else
                {
                    // 0 marks vegetation disabled.
                    timeVaryingFields.Vegetation = 0;
                }
                UpdateMenu(timeVaryingFields.Vegetation, MainMenuItems.VegetationField);
            }
        }

        /// <summary>
        /// Wind velocity is kept on the model's Wind field and flagged by Wind.
        /// </summary>
        public void WindVelocityFieldForm(EVRALIX.EFDC.Fields.FieldDataType type)
        {
            var timeVaryingFields = _model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            var field = _model.Wind ?? new EVRALIX.EFDC.Fields.EfdcField(_model, type, (EVRALIX.EFDC.Fields.FieldFileType)timeVaryingFields.Wind);
            frmDataField frm0 = new frmDataField(_parent, _model, field, type);
            frm0.isFieldEnabled = timeVaryingFields.Wind > 0;

            Common.Utilities.SetControlCenter(_parent, frm0);
            if (frm0.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Wind = frm0.Field;
                if (frm0.isFieldEnabled)
                {
                    // The Wind flag takes the field's FileFlag.
                    timeVaryingFields.Wind = frm0.Field.FileFlag;
                }
                else
                {
                    timeVaryingFields.Wind = 0;
                }
                UpdateMenu(timeVaryingFields.Wind, MainMenuItems.WindVelocityField);
            }
        }

        /// <summary>
        /// Wind shelter field editor: uses the model's WindShelter field and the WindShelter flag.
        /// </summary>
        public void WindShelterFieldForm(EVRALIX.EFDC.Fields.FieldDataType type)
        {
            var timeVaryingFields = _model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            var field = _model.WindShelter ?? new EVRALIX.EFDC.Fields.EfdcField(_model, type, (EVRALIX.EFDC.Fields.FieldFileType)timeVaryingFields.WindShelter);
            frmDataField frm0 = new frmDataField(_parent, _model, field, type);
            frm0.isFieldEnabled = timeVaryingFields.WindShelter > 0;

            Common.Utilities.SetControlCenter(_parent, frm0);
            if (frm0.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.WindShelter = frm0.Field;
                if (frm0.isFieldEnabled)
                {
                    timeVaryingFields.WindShelter = frm0.Field.FileFlag;
                }
                else
                {
                    timeVaryingFields.WindShelter = 0;
                }
                // The menu is refreshed from the stored WindShelter flag.
                UpdateMenu(timeVaryingFields.WindShelter, MainMenuItems.WindShelterField);
            }
        }
    }
}
