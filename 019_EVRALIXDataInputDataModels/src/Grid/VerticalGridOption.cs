namespace EVRALIX.Data.InputDataModels.Grid;

/// <summary>
/// The vertical layering option (IGRIDV), stored as its number: 0 standard sigma stretch,
/// 1 to 3 the SIGMA-ZED (SGZ) options.
/// </summary>
public enum VerticalGridOption
{
    /// <summary>Standard sigma vertical grid or single layer depth average.</summary>
    Standard = 0,
    /// <summary>SGZ, variable number of layers per cell using a user specified bottom layer.</summary>
    SigmaZedUserLayers = 1,
    /// <summary>SGZ, variable number of layers per cell by matching uniform thickness.</summary>
    SigmaZedEqualThickness = 2,
    /// <summary>SGZ, user defined layer thicknesses starting at the water surface.</summary>
    SigmaZedUserThicknesses = 3,

    Sigma = Standard,
    SigmaZee = SigmaZedUserLayers,
    SigmaZedIs2 = SigmaZedEqualThickness,
    SigmaMixed = SigmaZedUserThicknesses,
    SgzSpecifiedLayerThickness = SigmaZedUserThicknesses,
    SIGMA = Standard,
    UniformAndSigma = Standard,
    Stretched_Sigma = Standard,
    TraditionalSigmaLayers = Standard,
    SigmaZedLayers = SigmaZedUserLayers,
    Uniform = Standard,
    ModifiedSigmaZedLayers = SigmaZedEqualThickness
}
