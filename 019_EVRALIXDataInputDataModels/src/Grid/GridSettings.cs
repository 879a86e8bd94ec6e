/*
 * Groups the horizontal and vertical grid settings with mask, connection and channel values for
 * JSON. The partial-mask setting comes from one of two keys: the boolean partial_masks_enabled, or
 * the legacy integer partial_face_masking, which is only read and counts as enabled when positive.
 * The boolean key wins whenever it was set. Clone deep-copies both sub-settings, and Validate
 * checks only the vertical part.
 */
using FluentValidation;
using System;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Grid;

public class GridSettings
{
    #region JSON Backing Fields

    // Null means the JSON did not carry the new-form key; see the property below for the legacy fallback.
    private bool? _partialMasksEnabled;

    // Value of the legacy key; a positive count enables partial masks when the new-form key is absent.
    private int _legacyFaceMaskingCount;

    #endregion
    [JsonProperty("horizontal")]
    public Horizontal GridHorizontal { get; set; } = new();

    [JsonProperty("vertical")]
    public Vertical GridVertical { get; set; } = new();

    [JsonProperty("thin_masks_enabled")]
    public bool ThinMasksEnabled { get; set; }

    [JsonProperty("partial_masks_enabled")]
    public bool PartialMasksEnabled
    {
        // For example, partial_face_masking 3 with no partial_masks_enabled reads as true, while
        // an explicit false still wins over that count. With neither key set, the value is false.
        get => _partialMasksEnabled ?? (_legacyFaceMaskingCount > 0);
        set => _partialMasksEnabled = value;
    }

    /// <summary>
    /// Setter-only and private, so Newtonsoft.Json reads the legacy key through the attribute but
    /// never writes it back.
    /// </summary>
    [JsonProperty("partial_face_masking")]
    private int LegacyPartialFaceMasking { set => _legacyFaceMaskingCount = value; }

    [JsonProperty("cell_connections")]
    public int CellConnections { get; set; }

    [JsonProperty("use_channels")]
    public int UseChannels { get; set; }

    /// <summary>
    /// Copies the resolved PartialMasksEnabled, so the clone carries it as an explicit value
    /// whichever key supplied it.
    /// </summary>
    public GridSettings Clone()
    {
        return new GridSettings
        {
            GridHorizontal = GridHorizontal.Clone(),
            GridVertical = GridVertical.Clone(),
            ThinMasksEnabled = ThinMasksEnabled,
            PartialMasksEnabled = PartialMasksEnabled,
            CellConnections = CellConnections,
            UseChannels = UseChannels
        };
    }

    public bool Validate()
    {
        GridSettingsValidator validator = new();
        FluentValidation.Results.ValidationResult validationResult = validator.Validate(this);
        if (!validationResult.IsValid)
        {
            foreach (var failure in validationResult.Errors)
            {
                Console.WriteLine($"{nameof(GridSettings)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }

        return validationResult.IsValid;
    }
}

public class GridSettingsValidator : AbstractValidator<GridSettings>
{
    public GridSettingsValidator()
    {
        RuleFor(x => x.GridVertical).SetValidator(new VerticalValidator());
    }
}
