using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Profile time title options
    /// </summary>
    public enum ProfileTimeTitle
    {
        /// <summary>
        /// Automatically selected (based on comparison data only)
        /// </summary>
        Automatic,
        /// <summary>
        /// Both 
        /// </summary>
        DataAndModel,
        /// <summary>
        /// Use Data Title
        /// </summary>
        Data,
        /// <summary>
        /// Use Model Title
        /// </summary>
        Model,
        /// <summary>
        /// Do not use a progile title
        /// </summary>
        None
    }
}
