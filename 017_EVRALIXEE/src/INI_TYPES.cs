namespace EVRALIX.EE
{
    /// <summary>What a view's layout file holds: the window settings, the layers, or both (ALL, 3).</summary>
    public enum INI_TYPES
    {
        SETTING = 1,
        LAYERS = 2,
        ALL = SETTING | LAYERS
    }
}
