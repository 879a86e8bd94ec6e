using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using EVRALIX.Data.Converters;

namespace EVRALIX.Data.InputDataModels;

/// <summary>
///     Provides metadata EEMS version.
/// </summary>
public record VersionId
{
    /// <summary>
    /// The date is January 1 of the current year, not the creation day. It is written as
    /// yyyy-MM-dd.
    /// </summary>
    public VersionId()
    {
        EemsVersion = Helpers.GetAppVersion();
        EemsDate = new DateTime(DateTime.Now.Year, 1, 1);
    }
    

    /// <summary>
    ///     Gets the string version identifier.
    /// </summary>
    [JsonProperty("eems_version")]
    public string EemsVersion { get; set; }

    /// <summary>
    /// Gets the version date.
    /// </summary>
    [JsonConverter(typeof(DateFormatConverter), "yyyy-MM-dd")]
    [JsonProperty("eems_date")]
    public DateTime EemsDate { get; set; }
}
