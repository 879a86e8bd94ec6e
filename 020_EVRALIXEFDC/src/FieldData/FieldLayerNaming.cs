
namespace EVRALIX.EFDC.FieldData;

/// <summary>
/// Auto-name application to a layout layer.
/// </summary>
public static class FieldLayerNaming
{
    /// <summary>
    /// Applies a generated automatic name: Name is overwritten when empty or when still tracking the
    /// previous automatic name; AutoName always takes the new generated value. A null
    /// <paramref name="generated"/> leaves the layer unchanged.
    /// </summary>
    public static void ApplyGeneratedName(this IFieldLayer layer, string generated)
    {
        if (generated == null)
        {
            return;
        }

        // A name that differs from the previous automatic name is kept.
        if (string.IsNullOrEmpty(layer.Name) || layer.Name == layer.AutoName)
        {
            layer.Name = generated;
        }

        // This runs after the comparison, so the next call can tell whether Name still follows the
        // automatic name.
        layer.AutoName = generated;
    }
}
