namespace EVRALIX.Data.InputDataModels.Stoichiometry;

/// <summary>
/// Optimal algae temperature band, with a coefficient for each side. With no JsonProperty
/// attributes, the JSON keys are the property names as written, such as lower_temperature. Record
/// equality compares the four private backing fields.
/// </summary>
public record class OptimalTemperature
{
    private float lowerTemperature;

    private float upperTemperature;

    private float lowerCoefficient;

    private float upperCoefficient;
    /// <summary>
    ///      lower_temp is lower optimal temperature for algae (C)
    /// </summary>
    public float lower_temperature
    {
        get
        {
            return this.lowerTemperature;
        }
        set
        {
            this.lowerTemperature = value;
        }
    }
    /// <summary>
    ///      upper_temp is upper optimal temperature for algae (C)
    /// </summary>
    public float upper_temperature
    {
        get
        {
            return this.upperTemperature;
        }
        set
        {
            this.upperTemperature = value;
        }
    }
    /// <summary>
    ///      lower_coeff is lower temperature coefficient of optimal temperature
    /// </summary>
    public float lower_coefficient
    {
        get
        {
            return this.lowerCoefficient;
        }
        set
        {
            this.lowerCoefficient = value;
        }
    }
    /// <summary>
    ///      upper_coeff is upper temperature coefficient of optimal temperature
    /// </summary>
    public float upper_coefficient
    {
        get
        {
            return this.upperCoefficient;
        }
        set
        {
            this.upperCoefficient = value;
        }
    }
    /// <summary>
    /// Default band is 20 to 25 C, with a steeper upper coefficient (0.02 against 0.01).
    /// </summary>
    public OptimalTemperature()
    {
        this.lowerTemperature = 20f;
        this.upperTemperature = 25f;
        this.lowerCoefficient = 0.01f;
        this.upperCoefficient = 0.02f;
    }

}
