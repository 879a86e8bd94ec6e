using EVRALIX.Data.InputDataModels;

namespace EVRALIX.Data;

/// <summary>
/// Where the model's input data is read from (e.g. the efdcplus.jnp control file).
/// </summary>
public interface IInputDataSource
{
    InputData Read();
}
