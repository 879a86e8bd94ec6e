using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels;

/// <summary>
/// INPUT Variables
///  PROJECTID     Project identifier             Project 30 character identifier
///  TITLE1        Title 1                        Run 120 character descriptor
/// TITLE1 string is labeled in EFDC_Explorer as run "...",
/// and remains respectively for displaying as manual input in "UI" html.
/// variable PROJECTID and TITLEA are renamed "project_id" and "run_title" in JSON file
/// </summary>
public record Titles
{
    /// <summary>
    /// A new model serializes with an empty project id rather than null. The run title is a
    /// placeholder until the user sets one.
    /// </summary>
    public Titles()
    {
        ProjectId = string.Empty;
        RunTitle = "New EFDC+ Model";
    }
    

    /// <summary>
    /// Gets the project Id.
    /// </summary>
    [JsonProperty("project_id")]
    public string ProjectId { get; set; }

    /// <summary>
    /// Gets the model run title.
    /// </summary>
    [JsonProperty("run_title")]
    public string RunTitle { get; set; }
}
