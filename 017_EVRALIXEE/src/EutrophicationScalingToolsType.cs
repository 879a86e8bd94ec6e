namespace EVRALIX.EE
{
    /// <summary>The direction of the eutrophication scaling tool: concentrations to mass loads, or back.</summary>
    public enum EutrophicationScalingToolsType
    {
        ConcentrationToML,
        MLToConcentration
    }
}
