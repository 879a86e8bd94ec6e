using EVRALIX.Data.InputDataModels.Stoichiometry;

namespace EVRALIX.Data.InputDataModels.Shellfish;

/// <summary>
/// Fractions used to split each excreted element. ShellfishClass.Clone keeps a null fraction null.
/// </summary>
public class ShellfishExcretion
{
    /// <summary>
    /// Excretion of POC and DOC by shellfish is remineralized directly to DIC via Excretion processes.
    /// </summary>
    public CarbonComponents? fraction_of_carbon;
    /// <summary>
    /// Excretion of silica is proportionally partitioned into dissolved and particulate silica.
    /// </summary>
    public SilicaComponents fraction_of_silica;
    /// <summary>
    /// Excretion of phosphorus is proportionally partitioned into dissolved and particulate phosphate.
    /// </summary>
    public PhosphorusComponents? fraction_of_phosphorus;
    //
    // Output:   fraction_of_nitrogen       Fraction of filtered POC and DOC that is excreted as N
    //
    public NitrogenComponents? fraction_of_nitrogen;

    /// <summary>
    /// All four start with their defaults, so the silica and nitrogen splits each sum to 1 until
    /// changed.
    /// </summary>
    public ShellfishExcretion()
    {       
        this.fraction_of_carbon = new();
        this.fraction_of_silica = new();
        this.fraction_of_phosphorus = new();
        this.fraction_of_nitrogen = new();
    }
}
