namespace EVRALIX.EFDC;

/// <summary>
/// Lets EE_Model reach the presentation settings editor without referencing a UI toolkit.
/// The host registers the editor once, at startup.
/// </summary>
public static class LayerSettingsEditor
{
    /// <summary>
    /// Holds one editor per process. A later Register call replaces the earlier one.
    /// </summary>
    private static ILayerSettingsEditor? s_editor;

    /// <summary>
    /// Whether a host has registered an editor.
    /// </summary>
    public static bool IsRegistered => s_editor != null;

    public static void Register(ILayerSettingsEditor editor)
    {
        // Rejecting null means IsRegistered being true guarantees that Current does not throw.
        s_editor = editor ?? throw new System.ArgumentNullException(nameof(editor));
    }

    public static ILayerSettingsEditor Current =>
        s_editor ?? throw new System.InvalidOperationException(
            "No ILayerSettingsEditor is registered, so a layer cannot open its settings dialog. " +
            "The host registers one at startup — see EFDC_Explorer/Program.cs and " +
            "WinFormsLayerSettingsEditor. There is no fallback on purpose: a settings verb that " +
            "silently does nothing is a worse failure than one that throws immediately.");
}
