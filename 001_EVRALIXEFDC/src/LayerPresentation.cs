/*
 * Sets a result layer's colour ramp, legend direction, fixed-layer flag or vector scale according
 * to the parameter it shows, with created telling whether the layer is new. Apply first builds
 * labels for new vector layers and then either hands 3D views to Apply3D or runs the 2D switch.
 * Most cases do nothing once the layer's IsUserChanged flag is set, so a user's own ramp edits
 * survive. BALINTTYPE, TotalHead, the fixed-layer group and the vector scale cases ignore that
 * flag. The dissolved oxygen rule is shared by both views through ApplyDissolvedOxygenDirection,
 * and parameters with no case leave the layer as it is.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC
{
    // The single source of truth for how a result layer looks when it is created or
    // re-parameterized: colour ramp, fixed/auto legend, and fixed-layer flags.
    public static class LayerPresentation
    {
        public static void Apply(Parameters parameter, EFDC_Layer layer, bool created, bool isView3D = false)
        {
            // Labels are generated only on creation, so re-parameterizing does not rebuild them;
            // EE_Vector3D layers are skipped even when they implement the vector interface.
            if (created && layer is IVectorFieldLayer vectorLabels && layer is not EE_Vector3D)
                vectorLabels.GenerateLables();

            // The early return means 3D views never reach the 2D switch, so a parameter such as
            // SATDOXLAYER or PH gets no ramp change there.
            if (isView3D)
            {
                Apply3D(parameter, layer, created);
                return;
            }

            switch (parameter)
            {
                case Parameters.BALINTTYPE:
                    if (layer is IScalarFieldLayer)
                        layer.ColorRamp.IsReverse = true;
                    break;
                case Parameters.SATDOXLAYER:
                    if (layer is IScalarFieldLayer && !layer.IsUserChanged)
                    {
                        var ramp = layer.ColorRamp;
                        ramp.IsReverse = true;
                        ramp.IsReverseLegend = true;
                        ramp.UnderColor = System.Drawing.Color.LightGray;
                    }
                    break;
                // This matches SATDOXLAYER but forces the forward direction, which also undoes a
                // reversal set by an earlier call on the same layer.
                case Parameters.PH:
                    if (layer is IScalarFieldLayer && !layer.IsUserChanged)
                    {
                        var ramp = layer.ColorRamp;
                        ramp.IsReverse = false;
                        ramp.IsReverseLegend = false;
                        ramp.UnderColor = System.Drawing.Color.LightGray;
                    }
                    break;
                // The ramp is replaced and re-limited to the layer's current MinVal and MaxVal on
                // every call, even after user edits, so custom TotalHead limits do not survive
                // re-parameterizing.
                case Parameters.TotalHead:
                    if (layer is IScalarFieldLayer surfaceLayer)
                    {
                        layer.ColorRamp = new AngularColorScheme();
                        layer.ColorRamp.SetLimits(surfaceLayer.MinVal, surfaceLayer.MaxVal);
                        layer.ColorRamp.IsAuto = true;
                    }
                    break;
                case Parameters.SHEARVELOCITY:
                    if (!layer.IsUserChanged)
                        layer.ColorRamp = new DirectionColorScheme();
                    break;
                case Parameters.WINDVELOCITY:
                    if (!layer.IsUserChanged)
                    {
                        var windRamp = new AngularColorScheme { IsAuto = true };
                        layer.ColorRamp = windRamp;
                    }
                    break;
                case Parameters.VELOCITY3D:
                    if (!layer.IsUserChanged)
                        layer.ColorRamp = new AngularColorScheme();
                    break;
                case Parameters.TRANS_P:
                    if (!layer.IsUserChanged)
                        layer.ColorRamp = new WetDryColorScheme();
                    break;
                // These six parameters share a fixed 0 to 1 range, with auto scaling turned off
                // and both the ramp and the legend reversed.
                case Parameters.GEN_IRR_EFF_MASS:
                case Parameters.LTM_IRR_EFF_MASS:
                case Parameters.STBL_IRR_EFF_MASS:
                case Parameters.REL_IRR_EFF_MASS:
                case Parameters.RECOV_IRR_EFF_MASS:
                case Parameters.DEP_IRR_EFF_MASS:
                    if (!layer.IsUserChanged)
                    {
                        layer.ColorRamp.IsAuto = false;
                        layer.ColorRamp.IsReverse = true;
                        layer.ColorRamp.IsReverseLegend = true;
                        layer.ColorRamp.SetLimits(0, 1);
                    }
                    break;
                case Parameters.WQ_DOX:
                    ApplyDissolvedOxygenDirection(layer);
                    break;
                case Parameters.SEDIMENT_BFRAC1:
                case Parameters.SEDIMENT_BFRAC2:
                case Parameters.SEDIMENT_BFRAC3:
                case Parameters.TOXIC1CONC:
                case Parameters.TOXIC2CONC:
                    layer.FixedLayer = true;
                    break;
                case Parameters.AT:
                    // The scale is set only on creation, so a later call for the same layer keeps
                    // whatever scale it has by then.
                    if (created && layer is IVectorFieldLayer vectorLayer)
                        vectorLayer.Scale = 9.6f;
                    break;
                case Parameters.HORIZONTAL_VELOCITY:
                    // HORIZONTAL_VELOCITY gets 0.096, one hundredth of the AT scale, and only when
                    // the layer is not in the isFixedLegth mode.
                    if (created && layer is IVectorFieldLayer flowLayer)
                    {
                        if (!flowLayer.isFixedLegth)
                            flowLayer.Scale = 0.096f;
                    }
                    break;
            }
        }

        // 3D views apply only the cases below; every other parameter keeps the layer's current look.
        private static void Apply3D(Parameters parameter, EFDC_Layer layer, bool created)
        {
            switch (parameter)
            {
                case Parameters.ParticlePosition:
                    if (layer is IScalarFieldLayer particleLayer)
                    {
                        // A new particle layer gets a single-colour scheme with alpha 127 and
                        // Opacity 50, while an existing one takes its settings from the current
                        // ramp through UpdateSetting; either way the 3D data is pushed again with
                        // that scheme before solid fill is set.
                        var color = System.Drawing.Color.FromArgb(127, 0, 250, 255);
                        var cs = new EVRALIX.Common.Graphics.OneColorScheme(color);
                        if (created)
                        {
                            cs.Type = EVRALIX.Common.Graphics.ColorFillStyle.SingleColor;
                            cs.SingleColor = color;
                            cs.Opacity = 50;
                        }
                        else
                        {
                            cs.UpdateSetting(layer.ColorRamp);
                        }
                        particleLayer.UpdateData3D(particleLayer.Data, cs, layer.CellIdxs);
                        layer.SetSolidFill();
                    }
                    break;
                case Parameters.WaterElevation:
                    // Surface elevation is fixed to the top layer.
                    layer.FixedLayer = true;
                    break;
                case Parameters.WQ_DOX:
                    ApplyDissolvedOxygenDirection(layer);
                    break;
                // In 3D these parameters get solid fill instead of being fixed to a layer as they
                // are in the 2D switch.
                case Parameters.SEDIMENT_BFRAC1:
                case Parameters.SEDIMENT_BFRAC2:
                case Parameters.SEDIMENT_BFRAC3:
                case Parameters.TOXIC1CONC:
                case Parameters.TOXIC2CONC:
                    layer.SetSolidFill();
                    break;
            }
        }

        private static void ApplyDissolvedOxygenDirection(EFDC_Layer layer)
        {
            if (layer.IsUserChanged)
                return;

            // WQOption 0 or 1 reverses both the ramp and the legend, and 2 sets both forward; any
            // other value, for example 3 or -1, leaves the ramp untouched.
            if (layer.WQOption >= 0 && layer.WQOption <= 2)
            {
                bool reverse = layer.WQOption != 2;
                layer.ColorRamp.IsReverse = reverse;
                layer.ColorRamp.IsReverseLegend = reverse;
            }
        }
    }
}
