/*
 * Opens a modal editor for one of ten spatial fields of a model and writes the accepted result
 * back. LoadForm maps a menu item to the matching per-field method. That method reuses the model's
 * field or builds one from the stored flag, shows frmDataField centred on the parent, and on OK
 * stores the field and its flag. UpdateMenu then replaces the tree node that LoadForm remembered,
 * or has the parent rebuild its menu, and refreshes the report. Per-field methods called directly
 * reuse whatever node and culture LoadForm last stored.
 */
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Fields;

using System;
using System.Globalization;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    internal class FieldFormLoader
    {
        EVRALIX.EFDC.Model _model;
        EVRALIX.EE.frmModelControl _parent;
        /// <summary>
        /// Tree node for the field being edited, set by LoadForm; when null, UpdateMenu rebuilds
        /// the whole parent menu instead of swapping one node.
        /// </summary>
        TreeNode _node;
        /// <summary>
        /// Culture for the menu node labels; the constructor sets it and each LoadForm call
        /// overwrites it.
        /// </summary>
        CultureInfo _cultureInfo;

        public FieldFormLoader(frmModelControl parent, EVRALIX.EFDC.Model model, CultureInfo cultureInfo) 
        {
            _parent = parent;
            _model = model;
            _cultureInfo = cultureInfo;
        }

        /// <summary>
        /// Any menu item without a case here does nothing, and neither does the dialog open. The
        /// node and culture are still stored for later UpdateMenu calls.
        /// </summary>
        public void LoadForm(MainMenuItems menuItem, TreeNode node, CultureInfo cultureInfo)
        {
            _node = node;
            _cultureInfo = cultureInfo;

            switch (menuItem)
            {
                case EVRALIX.EE.MainMenuItems.BathymetryField:
                    this.BathymetryFieldForm(FieldDataType.BATHYMETRY);
                    break;

                case EVRALIX.EE.MainMenuItems.RoughnessField:
                   this.RoughnessFieldForm(FieldDataType.ROUGHNESS);
                    break;

                case EVRALIX.EE.MainMenuItems.EvaporationField:
                    this.EvaporationFieldForm(FieldDataType.EVAPORATION);
                    break;

                case EVRALIX.EE.MainMenuItems.PrecipitationField:
                    this.PrecipitationFieldForm(FieldDataType.PRECIPITATION);
                    break;

                case EVRALIX.EE.MainMenuItems.PressureField:
                    this.PressureFieldForm(FieldDataType.PRESSURE);
                    break;

                case EVRALIX.EE.MainMenuItems.ShadingField:
                    this.ShadingFieldForm(FieldDataType.SHADING);
                    break;

                // The groundwater menu entry edits the model's seepage field.
                case EVRALIX.EE.MainMenuItems.GroundwaterField:
                    this.GroundwaterFieldForm(FieldDataType.SEEPAGE);
                    break;

                case EVRALIX.EE.MainMenuItems.VegetationField:
                    this.VegetationFieldForm(FieldDataType.VEGETATION);
                    break;

                case EVRALIX.EE.MainMenuItems.WindVelocityField:
                    this.WindVelocityFieldForm(FieldDataType.WIND_VELOCITY);
                    break;

                case EVRALIX.EE.MainMenuItems.WindShelterField:
                    this.WindShelterFieldForm(FieldDataType.WIND_SHELTER);
                    break;
            }
        }

        /// <summary>
        /// The new node is built from the flag just written to the model, so the tree shows whether
        /// the field is enabled and which file type it uses.
        /// </summary>
        public void UpdateMenu(int flag, MainMenuItems menuItem)
        {
            if (_node != null)
            {
                var newNode = EE_Menu.CreateFieldNode(flag, menuItem, _cultureInfo);
                // The new node goes in at the old node's index, which pushes the old one down a
                // place, and is selected before the old one is removed; the field keeps its
                // position among its siblings. This assumes _node is still attached under a parent
                // node in a tree view.
                _node.Parent.Nodes.Insert(_node.Index, newNode);
                _node.TreeView.SelectedNode = newNode;
                _node.Remove();
            }
            else
            {
                _parent.UpdateMenu();
            }

            // The report is refreshed in both branches.
            _parent.RefreshReport();
        }

        /// <summary>
        /// Edits the model's Roughness and RoughnessFlag. The other per-field methods below follow
        /// the same steps with their own property pair.
        /// </summary>
        public void RoughnessFieldForm(FieldDataType type)
        {
            // With no field yet, a new one is created and its file type is cast from the stored
            // flag. For example, a flag of 0 gives the FieldFileType whose value is 0.
            var field = _model.Roughness == null
                ? new EfdcField(_model, type, (FieldFileType)(_model.RoughnessFlag))
                : _model.Roughness;

            var frm = new frmDataField(_parent, _model, field, type);
            // The dialog starts enabled only for a positive flag; a flag of 0 or below opens it
            // disabled.
            frm.isFieldEnabled = _model.RoughnessFlag > 0;

            Utilities.SetControlCenter(_parent, frm);
            // On Cancel or any result other than OK, neither the model nor the menu is changed.
            if (frm.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                // The edited field is stored even when the user disabled it, so its settings
                // survive a later re-enable.
                _model.Roughness = frm.Field;

                // The flag carries both the on/off state and the file type. Enabled with a
                // FileFlag of 2 stores 2; disabled stores 0, whatever the field's FileFlag.
                _model.RoughnessFlag = frm.isFieldEnabled ? frm.Field.FileFlag : 0;

                this.UpdateMenu(_model.RoughnessFlag, MainMenuItems.RoughnessField);
            }
        }

        /// <summary>
        /// Same steps as RoughnessFieldForm, applied to the model's Topo field and TopoFlag.
        /// </summary>
        public void BathymetryFieldForm(FieldDataType type)
        {
            var field = _model.Topo == null
              ? new EfdcField(_model, type, (FieldFileType)(_model.TopoFlag))
              : _model.Topo;

            var frm = new frmDataField(_parent, _model, field, type);
            frm.isFieldEnabled = _model.TopoFlag > 0;

            Utilities.SetControlCenter(_parent, frm);
            if (frm.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Topo = frm.Field;

                _model.TopoFlag = frm.isFieldEnabled ? frm.Field.FileFlag : 0;

                this.UpdateMenu(_model.TopoFlag, MainMenuItems.BathymetryField);
            }
        }

        /// <summary>
        /// Same steps, applied to AtmShading and AtmShadingFlag.
        /// </summary>
        public void ShadingFieldForm(FieldDataType type)
        {
            var field = _model.AtmShading == null
              ? new EfdcField(_model, type, (FieldFileType)(_model.AtmShadingFlag))
              : _model.AtmShading;

            var frm = new frmDataField(_parent, _model, field, type);
            frm.isFieldEnabled = _model.AtmShadingFlag > 0;



            Utilities.SetControlCenter(_parent, frm);
            if (frm.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.AtmShading = frm.Field;

                _model.AtmShadingFlag = frm.isFieldEnabled ? frm.Field.FileFlag : 0;

                this.UpdateMenu(_model.AtmShadingFlag, MainMenuItems.ShadingField);
            }
        }

        /// <summary>
        /// Same steps, applied to Pressure and PressureFlag.
        /// </summary>
        public void PressureFieldForm(FieldDataType type)
        {
            var field = _model.Pressure == null
              ? new EfdcField(_model, type, (FieldFileType)(_model.PressureFlag))
              : _model.Pressure;

            var frm = new frmDataField(_parent, _model, field, type);
            frm.isFieldEnabled = _model.PressureFlag > 0;

            Utilities.SetControlCenter(_parent, frm);
            if (frm.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Pressure = frm.Field;

                _model.PressureFlag = frm.isFieldEnabled ? frm.Field.FileFlag : 0;

                this.UpdateMenu(_model.PressureFlag, MainMenuItems.PressureField);
            }
        }

        /// <summary>
        /// Same steps, applied to Rainfall and RainfallFlag for the precipitation menu entry.
        /// </summary>
        public void PrecipitationFieldForm(FieldDataType type)
        {
            var field = _model.Rainfall == null
              ? new EfdcField(_model, type, (FieldFileType)(_model.RainfallFlag))
              : _model.Rainfall;

            var frm = new frmDataField(_parent, _model, field, type);
            frm.isFieldEnabled = _model.RainfallFlag > 0;

            Utilities.SetControlCenter(_parent, frm);
            if (frm.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Rainfall = frm.Field;

                _model.RainfallFlag = frm.isFieldEnabled ? frm.Field.FileFlag : 0;

                this.UpdateMenu(_model.RainfallFlag, MainMenuItems.PrecipitationField);
            }
        }

        /// <summary>
        /// Same steps, applied to Evaporation and EvaporationFlag.
        /// </summary>
        public void EvaporationFieldForm(FieldDataType type)
        {
            var field = _model.Evaporation == null
              ? new EfdcField(_model, type, (FieldFileType)(_model.EvaporationFlag))
              : _model.Evaporation;

            var frm = new frmDataField(_parent, _model, field, type);
            frm.isFieldEnabled = _model.EvaporationFlag > 0;

            Utilities.SetControlCenter(_parent, frm);
            if (frm.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Evaporation = frm.Field;

                _model.EvaporationFlag = frm.isFieldEnabled ? frm.Field.FileFlag : 0;

                this.UpdateMenu(_model.EvaporationFlag, MainMenuItems.EvaporationField);
            }
        }

        /// <summary>
        /// Same steps, applied to Seepage and SeepageFlag for the groundwater menu entry.
        /// </summary>
        public void GroundwaterFieldForm(FieldDataType type)
        {
            var field = _model.Seepage == null
              ? new EfdcField(_model, type, (FieldFileType)(_model.SeepageFlag))
              : _model.Seepage;

            var frm = new frmDataField(_parent, _model, field, type);
            frm.isFieldEnabled = _model.SeepageFlag > 0;

            Utilities.SetControlCenter(_parent, frm);
            if (frm.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Seepage = frm.Field;

                _model.SeepageFlag = frm.isFieldEnabled ? frm.Field.FileFlag : 0;

                this.UpdateMenu(_model.SeepageFlag, MainMenuItems.GroundwaterField);
            }
        }

        /// <summary>
        /// Same steps, applied to Vegetation and VegetationFlag.
        /// </summary>
        public void VegetationFieldForm(FieldDataType type)
        {
            var field = _model.Vegetation == null
              ? new EfdcField(_model, type, (FieldFileType)(_model.VegetationFlag))
              : _model.Vegetation;

            var frm = new frmDataField(_parent, _model, field, type);
            frm.isFieldEnabled = _model.VegetationFlag > 0;

            Utilities.SetControlCenter(_parent, frm);
            if (frm.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Vegetation = frm.Field;

                _model.VegetationFlag = frm.isFieldEnabled ? frm.Field.FileFlag : 0;

                this.UpdateMenu(_model.VegetationFlag, MainMenuItems.VegetationField);
            }
        }

        /// <summary>
        /// Same steps, applied to Wind and WindFlag for the wind velocity menu entry.
        /// </summary>
        public void WindVelocityFieldForm(FieldDataType type)
        {
            var field = _model.Wind == null
              ? new EfdcField(_model, type, (FieldFileType)(_model.WindFlag))
              : _model.Wind;

            var frm = new frmDataField(_parent, _model, field, type);
            frm.isFieldEnabled = _model.WindFlag > 0;

            Utilities.SetControlCenter(_parent, frm);
            if (frm.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.Wind = frm.Field;

                _model.WindFlag = frm.isFieldEnabled ? frm.Field.FileFlag : 0;

                this.UpdateMenu(_model.WindFlag, MainMenuItems.WindVelocityField);
            }
        }

        /// <summary>
        /// Same steps, applied to WindShelter and WindShelterFlag.
        /// </summary>
        public void WindShelterFieldForm(FieldDataType type)
        {
            var field = _model.WindShelter == null
              ? new EfdcField(_model, type, (FieldFileType)(_model.WindShelterFlag))
              : _model.WindShelter;

            var frm = new frmDataField(_parent, _model, field, type);
            frm.isFieldEnabled = _model.WindShelterFlag > 0;

            Utilities.SetControlCenter(_parent, frm);
            if (frm.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
            {
                _model.WindShelter = frm.Field;

                _model.WindShelterFlag = frm.isFieldEnabled ? frm.Field.FileFlag : 0;

                this.UpdateMenu(_model.WindShelterFlag, MainMenuItems.WindShelterField);
            }
        }
    }
}
