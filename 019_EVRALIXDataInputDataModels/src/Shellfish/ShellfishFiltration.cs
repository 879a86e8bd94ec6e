/*
 * Plain fields for filtration option flags and rate parameters. ShellfishClass.Clone copies each
 * field by name, so a new field must be added there as well.
 */
namespace EVRALIX.Data.InputDataModels.Shellfish;

public class ShellfishFiltration
{
    public int max_filtration_opt = 1;
    public int temperature_opt = 1;
    public int salinity_opt;
    public int sediment_opt;
    public int dissolved_oxygen_opt;
    public float max_filtration_rate = 0.55f;
    public float temperature_optimal = 27.0f;
    public float temperature_effect = 0.015f;
    public float halved_rate_salinity = 7.5f;
    public float one_half_rate_DO = 1.0f;
    public float one_fourth_rate_DO = 0.7f;

}
