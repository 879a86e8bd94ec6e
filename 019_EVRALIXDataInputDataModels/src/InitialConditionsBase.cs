using System;
using System.Collections.Generic;
using System.ComponentModel;

using Newtonsoft.Json;

using EVRALIX.Common.DataView;
using EVRALIX.Common.Interfaces;
using EVRALIX.Data.Components;

namespace EVRALIX.Data.InputDataModels;

/// <summary>
/// Base class for representing initial conditions of <see cref="Constituents"/> with constant value
/// properties.
/// </summary>
public class InitialConditionsBase : IDataViewContainer, INotifyPropertyChanged, ICloneable
{
    #region Events

    public delegate void AssignDelegate(object sender, EventArgs e);

    /// <summary>
    /// Occurs when the "Assign Initial Conditions" button event invoked.
    /// </summary>
    [UiElement("Assign Initial Conditions", "Button", 220, 30)]
    public event AssignDelegate OnAssign;

    /// <summary>
    /// Occurs when a property value has changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// With no subscribers this does nothing. The sender is passed through unchanged, so handlers
    /// may receive an object other than this instance.
    /// </summary>
    public void RaiseAssignEvent(object sender, EventArgs e)
    {
        OnAssign?.Invoke(sender, e);
    }

    #endregion Events

    #region Properties

    /// <summary>
    /// Gets the data view associated with this instance.
    /// </summary>
    [JsonIgnore]
    public IDataViewHost DataView { get; private set; }

    /// <summary>
    /// Gets the control filters assocated with <see cref="DataView"/>.
    /// </summary>
    [JsonIgnore]
    public List<IControlFilter> ControlFilters { get; private set; }

    /// <summary>
    /// Gets or sets data type for initial conditions.
    /// </summary>
    [JsonIgnore]
    public GridData<float> Data { get; set; } = new();

    /// <summary>
    /// Gets or sets the data source provider for initial conditions.
    /// </summary>
    [JsonIgnore]
    public GridDataProvider<float> Provider { get; set; } = new();

    ///<summary>
    /// Gets average value for IC (initial condition), either a constant or averaged read IC file
    ///</summary>
    [JsonIgnore]
    [UiElement("Average Concentration:", "TextBox", 120, 30)]
    public float Average => (float)Data.Statistics.GetStatisticsForAllValues().Mean;

    /// <summary>
    /// This is volume-weighted, unlike Average, which is the plain mean over all values. Both need
    /// Data to be set.
    /// </summary>
    [JsonIgnore]
    public VolumeStatistics Statistics => Data.Statistics.GetVolumeWeightedStatistics();

    [JsonProperty("constant", Order = 2)]
    [UiElement("Constant Concentration:", "TextBox", 120, 30)]
    public float IcConstant
    {
        get => Provider.ConstantValue;
        set
        {
            Provider.ConstantValue = value;

            // The grid is refilled from the constant only when this instance owns its grid data
            // and is in Constant mode. Otherwise only the stored value changes.
            if (OwnsGridData && Mode == InitialConditionMode.Constant)
            {
                Provider.Initialize(Data, 1);
            }
        }
    }

    /// <summary>
    /// In Constant mode on an owning instance, the constant is returned without reading Data. Null
    /// or unallocated data and an out-of-range cell or layer return 0 instead of throwing.
    /// </summary>
    public float ValueAt(int cell, int layer)
    {
        if (OwnsGridData && Mode == InitialConditionMode.Constant)
            return IcConstant;

        if (Data == null || !Data.IsAllocated || cell < 0 || cell >= Data.Values.Length)
            return 0;

        var cellValues = Data.Values[cell];

        return (cellValues == null || layer < 0 || layer >= cellValues.Length)
            ? 0
            : cellValues[layer];
    }

    protected InitialConditionMode Mode { get; set; }

    [JsonProperty("flag", Order = 1)]
    [UiElement("Spatially Varying IC", "checkbox", 220, 30)]
    public int Icflag
    {
        get => EncodeFlag();
        set
        {
            // The old flag is captured before decoding so the comparison below sees the previous
            // state.
            var previous = EncodeFlag();

            DecodeFlag(value);

            // DecodeFlag has already run, so subclass state follows the value. An unchanged flag
            // leaves the provider method alone and raises no PropertyChanged.
            if (value == previous) return;

            Provider.Method = ResolveDataSource();

            OnPropertyChanged(nameof(Icflag));
        }
    }

    protected virtual int EncodeFlag() => (int)Mode;

    protected virtual void DecodeFlag(int flag) => Mode = (InitialConditionMode)flag;

    /// <summary>
    /// Modes other than Constant and Spatial are cast directly, so their numeric values must match
    /// the DataSource members.
    /// </summary>
    protected virtual DataSource ResolveDataSource() => Mode switch
    {
        InitialConditionMode.Constant => DataSource.Constant,
        InitialConditionMode.Spatial => DataSource.Ascii,
        _ => (DataSource)Mode
    };

    /// <summary>
    /// Subclasses that return false keep Data untouched by IcConstant and
    /// InitializeInitialConditions. ValueAt then always reads Data.
    /// </summary>
    protected virtual bool OwnsGridData => true;

    protected virtual InitialConditionsBase CreateInstance() => new();

    #endregion Properties

    /// <summary>
    /// IcConstant is shown only in Constant mode. The Assign button is hidden in Constant mode.
    /// Every other member is always shown.
    /// </summary>
    public bool ApplyFilter(UiElementAttribute attribute, System.Reflection.MemberInfo prop)
    {
        // Handle UI Element parameters
        return prop.Name is nameof(IcConstant)
            ? Mode == InitialConditionMode.Constant
            : prop.Name is not (nameof(OnAssign)) || Mode != InitialConditionMode.Constant;
    }

    /// <summary>
    /// Call after reading data from file to complete setup.
    /// </summary>
    /// <param name="index"></param>
    public void InitializeInitialConditions(int index = 0)
    {
        // Instances that do not own grid data never initialize it here.
        if (!OwnsGridData) return;

        Provider.Initialize(Data, index);
    }

    /// <summary>
    /// Raises the <see cref="PropertyChanged"/> event.
    /// </summary>
    /// <param name="propertyName"></param>
    public virtual void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Event subscribers are not copied. The provider is a new object that shares the file-reading
    /// delegates.
    /// </summary>
    public virtual object Clone()
    {
        var clone = CreateInstance();

        clone.Data = (GridData<float>)Data.Clone();

        clone.Provider = new GridDataProvider<float>()
        {
            ConstantValue = Provider.ConstantValue,
            Method = Provider.Method,
            FilePath = Provider.FilePath,
            ReadFromAsciiFileFunc = Provider.ReadFromAsciiFileFunc,
            ReadFromJsonFileFunc = Provider.ReadFromJsonFileFunc
        };

        // DecodeFlag is used instead of the Icflag setter, so no PropertyChanged is raised and the
        // copied Method is kept.
        clone.DecodeFlag(Icflag);

        // This must follow DecodeFlag so that a Constant-mode clone refills its own copy of Data.
        clone.IcConstant = IcConstant;

        return clone;
    }
}
