/*
 * Opens the WinForms dialog that fits a layer or an editing task and reports whether the user
 * confirmed it. EditProperties picks a form from the layer's runtime type. Each other method
 * builds one specific form, often casting an interface-typed argument to the concrete layer type
 * that form takes. Most paths go through Show, which centres the dialog on the owner and treats
 * DialogResult.OK as applied. Owners arrive as object and become a Form through AsForm.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.Griding;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Export;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.ViewLayers;
using EVRALIX.EE;
using EVRALIX.Visualization.Contouring;

namespace EVRALIX.EE
{
    /// <summary>
    /// WinForms implementation of the <see cref="ILayerSettingsEditor"/> seam. Maps a layer to its
    /// WinForms settings dialog and returns <c>true</c> when the user applied the changes.
    /// </summary>
    public sealed class WinFormsLayerSettingsEditor : ILayerSettingsEditor
    {
        /// <summary>
        /// Any owner that is not a Form, including null, gives a null parent.
        /// </summary>
        private static Form AsForm(object owner) { return owner as Form; }

        /// <summary>Dispatches a layer to its settings dialog.</summary>
        /// <exception cref="NotSupportedException">Thrown — never silently no-ops — for an unmapped
        /// layer type, so a new subclass that forgets an arm fails loudly.</exception>
        public bool EditProperties(Layer layer, object owner)
        {
            // A null layer opens nothing and counts as not applied, whereas an unmapped layer type
            // throws.
            if (layer == null) return false;
            Form parent = AsForm(owner);
            // Patterns are tried in order against the runtime type, and the first matching arm
            // decides which dialog opens.
            switch (layer)
            {
                case BoundaryLayer boundary:         return Show(new frmBoundaryOptions(boundary), parent);
                case CalibrationLayer calibration:   return Show(new frmCalibrationOptions(calibration), parent);
                case ConnectionLayer connection:     return Show(new frmConnectorOptions(connection), parent);
                case EE_BedCoreViewLayer bedCore:    return Show(new frmSedBedCoreOpt(bedCore), parent);
                // Only the grid dialog also gets CenterParent set here, in addition to the
                // centring that Show performs.
                case GridLayer grid:                 return Show(new frmGridOptions(grid) { StartPosition = FormStartPosition.CenterParent }, parent);
                case LPTLayer lpt:
                    // The particle layer (Particles) gets its own options form; any other LPT layer uses the surface form.
                    if (lpt.Parameter != null && lpt.Parameter.ID == EVRALIX.Common.Enums.Parameters.PCount)
                        return Show(new frmLPTOptions(lpt, false, false), parent);
                    // Any LPT layer whose parameter is null or is not PCount opens a surface form
                    // that receives no layer argument.
                    return Show(new frmSurfaceOptions(), parent);
                case MaskLayer mask:                 return Show(new frmMaskOptions(mask), parent);
                case ModChanLayer modChan:           return Show(new frmModChan(modChan.Model, modChan, null), parent);
                case PropWashMeshLayer mesh:         return Show(new frmMeshDataOptions(mesh), parent);
                case StationLayer station:
                    frmStationLayer stationDialog = new frmStationLayer(station);
                    // The title is built from the station's name followed by a fixed suffix.
                    stationDialog.Text = station.Name + " Properies";
                    return Show(stationDialog, parent);
                case SubDomainBoundaryLayer subDomain: return Show(new frmSubDomainBoundaryOptions(subDomain), parent);
                case EE_Surface surface:             return Show(new frmSurfaceOptions(surface), parent);
                // The vector dialog also receives the parent form itself, which is null when the
                // owner is not a Form.
                case EE_Vector2D vector:             return Show(new frmVector2DLayerOptions(vector, parent), parent);
                default:
                    throw new NotSupportedException(
                        $"No settings dialog is mapped for layer type '{layer.GetType().Name}'. " +
                        "Add an arm to WinFormsLayerSettingsEditor.EditProperties — see the EX-1 as-built " +
                        "in docs/plans/visualization/phase-3-efdc-exit.md.");
            }
        }

        // ────────────────────────── streamlet fold-in ──────────────────────────

        public bool EditStreamlets(Layer layer, object owner)
        {
            // Any other layer type returns false without showing a dialog, because && stops before
            // Show runs.
            return layer is EE_Vector2D v && Show(new frmStreamletOptions(v), AsForm(owner));
        }

        // ────────────────────────── secondary dialogs ──────────────────────────

        public bool EditHabitatOptions(ISelfLoadingFieldLayer layer, object owner)
        {
            // The cast throws InvalidCastException for any non-null layer that is not a
            // HabitatLayer.
            return Show(new frmHabitatOptions((HabitatLayer)layer), AsForm(owner));
        }

        public bool EditClipping(IFieldLayer layer, bool clipValue, object owner)
        {
            // This dialog is shown with no owner and no centring. The method returns true only
            // when it closes with OK.
            return new frmClip3D((EFDC_Layer)layer, clipValue).ShowDialog() == DialogResult.OK;
        }

        public bool EditContourSettings(EE_Contour contour, ColorRamp ramp, ContourStyle style,
            object colorBar, bool showColorFilling, Units displayUnits, Units modelUnits, object owner)
        {
            // The using block disposes the dialog after ShowDialog returns and its result has been
            // compared. A colorBar that is not a ColorBar reaches the form as null.
            using (frmContour dlg = new frmContour(contour, ramp, style, colorBar as ColorBar,
                showColorFilling, displayUnits, modelUnits))
                return dlg.ShowDialog(AsForm(owner)) == DialogResult.OK;
        }

        public bool EditColorBarSettings(object colorBar, object owner)
        {
            using (frmColorBarSettings dlg = new frmColorBarSettings(colorBar as ColorBar))
            {
                EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(dlg);
                Form parent = AsForm(owner);
                // With no parent form, the parameterless ShowDialog is used instead.
                return (parent != null ? dlg.ShowDialog(parent) : dlg.ShowDialog()) == DialogResult.OK;
            }
        }

        public bool ExportTecplot(Model model, object owner)
        {
            return Show(new frmTecplot(model), AsForm(owner));
        }

        // ────────────────────────── operator dialogs ──────────────────────────

        public bool CombineLayers(LayerManager manager, IScalarFieldLayer primary, object owner)
        {
            // The primary layer must be an EE_Surface; any other non-null type throws
            // InvalidCastException at the cast.
            return Show(new frmCompositeLayer(manager, null, (EE_Surface)primary), AsForm(owner));
        }

        public bool AggregateOverTime(LayerManager manager, IFieldLayer primary, TimeArray times, object owner)
        {
            // The primary layer must be an EFDC_Layer, and the cast throws InvalidCastException
            // for any other type.
            return Show(new frmTimeAggregate(manager, (EFDC_Layer)primary, times, null), AsForm(owner));
        }

        public bool InterpolateData(IScalarFieldLayer layer, LayerManager manager, object owner)
        {
            // The layer must be an EE_Surface, as for CombineLayers.
            return Show(new frmInterpData((EE_Surface)layer, manager, null), AsForm(owner));
        }

        public bool EditMaskBlocks(Model model, List<Cell> cells, object owner)
        {
            return Show(new frmLayerBlock(model, cells), AsForm(owner));
        }

        public BedCore EditBedCore(BedCore core, object owner)
        {
            frmSedBedCores dlg = new frmSedBedCores(core);
            Form parent = AsForm(owner);
            EVRALIX.Common.Utilities.SetControlCenter(parent, dlg);
            // The edited core is returned only on OK. Null signals cancellation, so callers must
            // check for null before using the result.
            if (dlg.ShowDialog(parent) != DialogResult.OK) return null;
            return dlg.Core;
        }

        public bool EditShipTrack(ShipInfo ship, object owner)
        {
            return new frmShipTrack(ship).ShowDialog() == DialogResult.OK;
        }

        public bool EditShipTrackLayer(IShipTrackFieldLayer layer, EventHandler<EventArgs> applyCompleted, object owner)
        {
            frmShipTrackLayer dlg = new frmShipTrackLayer((ShipTrackLayer)layer);
            // The handler is subscribed before the dialog opens, so it stays attached for the
            // whole time the dialog is on screen.
            if (applyCompleted != null) dlg.ApplyCompleted += applyCompleted;
            return Show(dlg, AsForm(owner));
        }

        public ProjNet.CoordinateSystems.CoordinateSystem ChooseCoordinateSystem(
            ProjNet.CoordinateSystems.CoordinateSystem current, string topLabel, object owner)
        {
            frmProjection dlg = new frmProjection(current, 0, CoordSysOpt.UserDefined);
            dlg.TopLabel = topLabel;
            dlg.StartPosition = FormStartPosition.CenterParent;
            Form parent = AsForm(owner);
            EVRALIX.Common.Utilities.SetControlCenter(parent, dlg);
            // The chosen CoordSys is returned only on OK; any other result gives null.
            return dlg.ShowDialog(parent) == DialogResult.OK ? dlg.CoordSys : null;
        }

        /// <summary>Centres a settings dialog on <paramref name="parent"/> and shows it as its child.
        /// Returns true only when the dialog ended <see cref="DialogResult.OK"/> ("user applied").</summary>
        private static bool Show(Form dialog, Form parent)
        {
            // Centring must happen before ShowDialog, because ShowDialog blocks until the dialog
            // closes.
            EVRALIX.Common.Utilities.SetControlCenter(parent, dialog);
            return dialog.ShowDialog(parent) == DialogResult.OK;
        }
    }
}
