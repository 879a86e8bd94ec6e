namespace EVRALIX.EFDC;

using System;
using System.Globalization;

/// <summary>
/// The time covered by a profile plot. <c>Data</c> is the timestamp of the profile as stored in
/// the data file; <c>Model</c> is where the model sits along its own time axis for the curve that
/// was displayed.
///
/// They are kept as separate fields rather than combined into one string, so that callers can
/// format the data and model parts differently.
/// </summary>
public sealed record ProfileTimeLabel
{
    /// <summary>
    /// A model at least this far from the data time is shown in automatic mode.
    /// </summary>
    public static readonly TimeSpan ModelTimeShownFrom = TimeSpan.FromMinutes(1);

    public ProfileTimeLabel(
        string? DataLabel, DateTime? Data,
        string? ModelLabel, DateTime? Model)
    {
        this.DataLabel = DataLabel;
        this.Data = Data;
        this.ModelLabel = ModelLabel;
        this.Model = Model;
    }

    public string? DataLabel { get; init;}
    public DateTime? Data { get; init;}
    public string? ModelLabel { get; init;}
    public DateTime? Model { get; init;}

    /// <summary>The data time formatted, with its label. Empty when there is no data time.</summary>
    public string DataText => Data is null ? "" : $"{DataLabel}: {Format(Data.Value)}";
    /// <summary>The model time formatted, with its label. Empty when there is no model time.</summary>
    public string ModelText => Model is null ? "" : $"{ModelLabel}: {Format(Model.Value)}";

    /// <summary>
    /// The title drawn above a profile plot for the mode the user has asked for.
    /// </summary>
    public string Title(ProfileTimeTitle mode) {
		bool includeData = mode is ProfileTimeTitle.DataAndModel or ProfileTimeTitle.DataOnly or ProfileTimeTitle.Automatic;
		bool includeModel = mode is ProfileTimeTitle.DataAndModel or ProfileTimeTitle.Model
							|| mode is ProfileTimeTitle.Automatic && ModelIsElsewhere;

		var model = includeModel ? ModelText : "";
		// With no model part the data time goes out bare, without its label. When data is excluded
		// or absent, only the model text remains, which may be empty.
		return !includeData || Data is null ? model
			: model.Length == 0 ? Format(Data.Value) : $"{DataText}, {model}";
	}

	/// <summary>
	/// The gap is taken as an absolute value, so a model ahead or behind counts alike, and exactly
	/// one minute already counts. With no data time, any model time counts as elsewhere.
	/// </summary>
	private bool ModelIsElsewhere => Model is { } model && Data is { } data
		? (model - data).Duration() >= ModelTimeShownFrom
		: Model is not null;

    /// <summary>A time rounded to the nearest second and shown to the minute.</summary>
    public static string Format(DateTime time) {
		// Adds half a second before truncating to whole seconds, so 10:29:59.6 becomes 10:30:00
		// and shows as "10:30", while 10:29:59.4 stays in "10:29".
		long roundedTicks = (time.Ticks + TimeSpan.TicksPerSecond / 2) / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond;
		// Invariant culture keeps the digits and separators fixed whatever the user's locale.
		return new DateTime(roundedTicks, time.Kind).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
	}

    public void Deconstruct(out string? DataLabel, out DateTime? Data, out string? ModelLabel, out DateTime? Model)
    {
        DataLabel = this.DataLabel;
        Data = this.Data;
        ModelLabel = this.ModelLabel;
        Model = this.Model;
    }
}

/// <summary>Which times the title of a profile plot shows.</summary>
public enum ProfileTimeTitle
{
    /// <summary>The data time and the model time.</summary>
    DataAndModel,
    /// <summary>The data time only.</summary>
    DataOnly,
    /// <summary>The data time, plus the model time when it lies at least
    /// <see cref="ProfileTimeLabel.ModelTimeShownFrom"/> away from the data time.</summary>
    Automatic,
    /// <summary>The model time only.</summary>
    Model,
}
