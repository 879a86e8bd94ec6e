/*
 * Each method opens a modal options dialog centred on the owner form and returns true only when
 * the user accepts it with OK. Mask and LPT options are copied from the profile's binding into a
 * layer object before the dialog and back into the binding and profile afterwards. The mask layer
 * is built fresh on each call. The LPT layer is kept on the profile's RenderCarrier and reused.
 * Vector options go through a VectorProfileSettings wrapper instead.
 */
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EEChart;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX;

/// <summary>
/// Adapts the existing legacy option dialogs to a strongly typed chart profile.
/// Values are copied from the profile's binding into a layer object for the dialog
/// and copied back when the dialog is accepted.
/// </summary>
internal static class ChartProfileSettingsDialogs
{
    internal static bool ShowMaskOptions(ChartProfile profile, Form owner)
    {
        // A null profile or a missing binding returns false without showing any dialog.
        var binding = profile?.Binding;
        if (binding is null)
            return false;

        var layer = new MaskLayer(binding.LayerId, binding.Model)
        {
            Name = binding.Name,
            IsVisible = binding.IsVisible,
            IsLegendOn = binding.IsLegendOn,
            LineStyle = binding.LineStyle,
            BlockLine = binding.BlockLine
        };
        ((EFDC_Layer)layer).Parameter = binding.Parameter;
        var dialog = new frmMaskOptions(layer);
        Utilities.SetControlCenter(owner, dialog);
        if (dialog.ShowDialog() != DialogResult.OK)
            return false;

        // Copy-back happens only after OK, so a cancelled dialog leaves the binding untouched; the
        // profile title follows the edited name.
        binding.Name = layer.Name;
        binding.IsVisible = layer.IsVisible;
        binding.IsLegendOn = layer.IsLegendOn;
        binding.LineStyle = layer.LineStyle;
        binding.BlockLine = layer.BlockLine;
        binding.IsUserChanged = true;
        profile.Title = layer.Name;
        return true;
    }

    internal static bool ShowVectorOptions(ChartProfile profile, Form owner)
    {
        if (!VectorProfileSettings.CanEdit(profile))
            return false;

        // No values are copied back here; the result only reports whether the dialog closed with
        // OK.
        var dialog = new frmVector2DLayerOptions(new VectorProfileSettings(profile), owner);
        Utilities.SetControlCenter(owner, dialog);
        return dialog.ShowDialog(owner) == DialogResult.OK;
    }

    internal static bool ShowLptOptions(ChartProfile profile, bool is2DV, Form owner, out bool showGrid)
    {
        // Set before any early return, so the out value keeps the profile's current grid flag, or
        // false when the profile is null.
        showGrid = profile?.ShowGrid ?? false;
        var binding = profile?.Binding;
        if (binding is null)
            return false;

        // A new layer is created and stored only when RenderCarrier is not already an LPTLayer;
        // later calls reuse it.
        var layer = profile.RenderCarrier as LPTLayer;
        if (layer is null)
        {
            layer = new LPTLayer(binding.LayerId, binding.Model);
            ((EFDC_Layer)layer).Parameter = binding.Parameter;
            profile.RenderCarrier = layer;
        }
        // Refreshed from the binding on every call, so a reused layer shows the current settings.
        layer.Name = binding.Name;
        layer.IsVisible = binding.IsVisible;
        layer.IsLegendOn = binding.IsLegendOn;
        layer.Format = binding.Format;
        layer.ColorRamp = binding.ColorRamp;
        layer.LayerOption = binding.Request.LegacyLayerOption();
        layer.IsAutoScaleView = profile.IsAutoScaleView;
        layer.UseTolerance = binding.UseTolerance;
        layer.ToleraceWid = binding.ToleranceWidth;

        var dialog = new frmLPTOptions(layer, is2DV, profile.ShowGrid);
        Utilities.SetControlCenter(owner, dialog);
        if (dialog.ShowDialog(owner) != DialogResult.OK)
            return false;

        binding.Name = layer.Name;
        binding.IsVisible = layer.IsVisible;
        binding.IsLegendOn = layer.IsLegendOn;
        binding.Format = layer.Format;
        binding.ColorRamp = layer.ColorRamp;
        profile.ColorRamp = binding.ColorRamp;
        binding.UseTolerance = layer.UseTolerance;
        binding.ToleranceWidth = layer.ToleraceWid;
        binding.IsUserChanged = true;
        // Replaces Request with a copy whose vertical mode is derived from the dialog's layer
        // option, keeping the existing level.
        binding.Request = binding.Request with
        {
            Vertical = VerticalMode.FromLegacyLayerOption(
                layer.LayerOption,
                VerticalMode.DomainFor(binding.Parameter),
                binding.Request.Vertical.Level)
        };
        profile.IsAutoScaleView = layer.IsAutoScaleView;
        profile.Title = layer.Name;
        // Taken from the dialog only on OK.
        showGrid = dialog.isGrid;
        return true;
    }
}
