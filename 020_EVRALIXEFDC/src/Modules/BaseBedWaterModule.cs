/*
 * Manages a module's list of constituent classes, each carrying water-column and bed
 * initial-condition data, and keeps that data registered with a GridMediator. Assigning
 * ControlData unregisters the old classes, moves the EntityAdded and EntityRemoved handlers to the
 * new class repository through WireUpCallbacks, and registers the new classes. Later additions and
 * removals reach OnClassAdded and OnClassRemoved, which update the mediator, each DataSeries'
 * ClassCnt and the ResizeArrays hook. ICWater, ICBed, GetWaterIC and GetBedIC read the per-class
 * arrays, and the two Set methods write them back after shape checks.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC.Modules;

/// <summary>
/// T must be creatable with new() so ClassCount can append classes; U owns the Classes repository
/// and is created lazily when none is assigned.
/// </summary>
public class BaseBedWaterModule<T, U> :  ControlDataContainer<U>, IEfdcModule
    where T : BaseConstituentClass, IBedWaterInitialConditions, ICloneable, new()
    where U : IConstituentControl<T>, new()
{
    /// <summary>
    /// Target of every register and unregister call; while it is null, the module's registration
    /// methods do nothing.
    /// </summary>
    public GridMediator Mediator { get; set; }
    // The control data's IsActive is the flag the input files keep (as the tracer module's Enabled).
    public virtual bool Enabled
    {
        // The ControlData getter creates a U when the field is null, so these null checks only
        // take effect if a subclass overrides ControlData.
        get => ControlData?.IsActive ?? false;
        set { if (ControlData != null) ControlData.IsActive = value; }
    }
    /// <summary>
    /// Repository whose events currently point at this module's handlers; WireUpCallbacks compares
    /// against it to avoid subscribing twice and to detach from the previous one.
    /// </summary>
    private EntityRepository<T> _wiredClasses;
    private U _controlData;
    protected Model model;

    public int ClassCount
    {
        get => ControlData.Classes.Count;
        set
        {
            // Only grows the list: a value equal to or below the current count is ignored. For
            // example, with 2 classes, setting 5 appends 3 new T instances, each raising
            // EntityAdded.
            if (value > ControlData.Classes.Count)
            {
                while (ControlData.Classes.Count < value)
                {
                    var newclass = new T();
                    ControlData.Classes.Add(newclass); // triggers OnClassAdded
                }
            }
        }
    }

    protected virtual void OnClassAdded(object sender, EntityEventArgs<T> e)
    {
        // Water data is passed as is, while bed data is registered only when present; one
        // GridSizeUpdated notification follows each added class.
        Mediator?.RegisterComponent(e.Entity.InitialConditionsWater?.Data);
        if (e.Entity.InitialConditionsBed?.Data != null)
        {
            Mediator?.RegisterBedComponent(e.Entity.InitialConditionsBed?.Data);
        }
        Mediator?.Notify("GridSizeUpdated");
        // Keeps each data series' ClassCnt equal to the repository count after the addition, then
        // lets a derived module resize its per-class arrays.
        DataSeries.ForEach(series => series.ClassCnt = ClassCount);
        ResizeArrays();
    }

    // Enhance OnClassRemoved to unregister components
    protected virtual void OnClassRemoved(object sender, EntityEventArgs<T> e)
    {
        // Unlike OnClassAdded, removal sends no GridSizeUpdated notification.
        UnregisterClass(e.Entity);
        DataSeries.ForEach(series => series.ClassCnt = ClassCount);
        ResizeArrays();
    }

    /// <summary>
    /// Subscribe once to the _current_ ConstituentClasses collection’s events.
    /// </summary>
    protected internal void WireUpCallbacks()
    {
        var newClasses = ControlData?.Classes;
        // The reference comparison makes repeated calls harmless: subscribing the same repository
        // again would run each handler twice per addition or removal.
        if (newClasses == _wiredClasses)
        {
            return;
        }

        if (_wiredClasses != null)
        {
            _wiredClasses.EntityAdded -= OnClassAdded;
            _wiredClasses.EntityRemoved -= OnClassRemoved;
        }

        _wiredClasses = newClasses;
        if (_wiredClasses != null)
        {
            _wiredClasses.EntityAdded += OnClassAdded;
            _wiredClasses.EntityRemoved += OnClassRemoved;
        }
    }

    /// <summary>
    /// After you swap out ControlData, call this to point your callbacks at the new collection.
    /// </summary>
    protected internal void RebindClasses()
    {
        EntityRepository<T> newClasses = ControlData?.Classes;
        // Returns without re-registering when the repository is unchanged, so calling this after
        // the ControlData setter has already rewired does nothing.
        if (newClasses == _wiredClasses)
        {
            return;
        }

        // Unregister old components
        if (_wiredClasses != null)
        {
            // Old components are dropped while _wiredClasses still points at the old repository;
            // after WireUpCallbacks it is no longer reachable from here.
            foreach (var cls in _wiredClasses)
            {
                UnregisterClass(cls);
            }
        }

        // Wire up new events & re-register
        WireUpCallbacks();
        RegisterWithMediator(Mediator);
    }

    /// <summary>
    /// Unregisters the water and bed components of a class from the mediator.
    /// </summary>
    private void UnregisterClass(T cls)
    {
        // Does nothing without a mediator or class; both water and bed data go to
        // UnregisterComponent even when one of them is null.
        if (Mediator == null || cls == null)
        {
            return;
        }

        Mediator.UnregisterComponent(cls.InitialConditionsWater?.Data);
        Mediator.UnregisterComponent(cls.InitialConditionsBed?.Data);
    }

    public virtual void ReleaseFromMediator()
    {
        if (Classes != null)
        {
            foreach (var cls in Classes)
            {
                UnregisterClass(cls);
            }
        }
        // Cleared only after the loop, because UnregisterClass returns immediately once Mediator
        // is null and the classes would stay registered.
        Mediator = null;
    }

    public override U ControlData
    {
        // Lazily creates an empty U, so assigning null is followed by a fresh U on the next read,
        // which WireUpCallbacks performs straight away in the setter.
        get => _controlData ??= new U();
        set
        {
            // Unregister all classes from the old control data and mediator
            var oldControlData = _controlData;
            var oldClasses = oldControlData?.Classes;

            _controlData = value;

            // Old classes are unregistered only when a different instance is assigned; reassigning
            // the same instance skips this and only re-registers.
            if (!ReferenceEquals(oldControlData, value) && oldClasses != null)
            {
                foreach (var cls in oldClasses)
                {
                    UnregisterClass(cls);
                }
            }

            // rewire up all the events handlers and registries
            WireUpCallbacks();           // rewire up all the events handlers and registries
            RegisterWithMediator(Mediator);     // re‑hook any existing components to the grid
        }
    }

    public EntityRepository<T> Classes => ControlData?.Classes;

    public int NumberOfTimeSeries { get; set; }

    public float[][][] ICWater
    {
        get
        {
            // Outer length equals the class count; each entry is what CopyArray returns for that
            // class's water data, or null when the class has none.
            float[][][] values = new float[Classes.Count][][];
            for (var i = 0; i < Classes.Count; i++)
            {
                values[i] = Classes[i].InitialConditionsWater?.Data?.CopyArray();
            }
            return values;
        }
    }
    public float[][][] ICBed
    {
        get
        {
            float[][][] values = new float[Classes.Count][][];
            for (var i = 0; i < Classes.Count; i++)
            {
                values[i] = Classes[i].InitialConditionsBed?.Data?.CopyArray();
            }
            return values;
        }
    }

    /// <summary>
    /// 0 when the control data has no repository.
    /// </summary>
    public int m_NC => Classes?.Count ?? 0;

    public List<ConcentrationDataSeries> DataSeries { get; set; } = [];

    public virtual IReadOnlyList<IO.IModuleFile> Files { get; } = Array.Empty<IO.IModuleFile>();

    public BaseBedWaterModule(U controlData)
    {
        // A null argument ends up as an empty U created by the getter during rewiring; with no
        // mediator set, nothing is registered yet.
        ControlData = controlData;
    }

    public BaseBedWaterModule(GridMediator mediator, U controlData = default)
    {
        // Mediator is set before ControlData so the setter's RegisterWithMediator call registers
        // the initial classes with it.
        Mediator = mediator;
        ControlData = controlData ?? new U();
    }

    /// <summary>
    /// Assigns nothing: the first ControlData read creates a U without wiring callbacks, so
    /// additions reach OnClassAdded only after the setter, WireUpCallbacks or RebindClasses has
    /// run.
    /// </summary>
    protected BaseBedWaterModule()
    {
    }

    public void Validate()
    {
        foreach (var cls in Classes)
        {
            // What counts as invalid is decided by each class's own Validate.
            cls.Validate();
        }
    }



    public float[][] GetWaterIC(int cellIdx)
    {
        float[][] values = new float[Classes.Count][];
        for (var i = 0; i < Classes.Count; i++)
        {
            // Row cellIdx of each class's water values, or null for a class without water data;
            // cellIdx is not range-checked here.
            values[i] = Classes[i].InitialConditionsWater?.Data?.Values[cellIdx];
        }
        return values;
    }

    public float[][] GetBedIC(int cellIdx)
    {
        float[][] values = new float[Classes.Count][];
        for (var i = 0; i < Classes.Count; i++)
        {
            values[i] = Classes[i].InitialConditionsBed?.Data?.Values[cellIdx];
        }
        return values;
    }

    public virtual void RegisterWithMediator(GridMediator mediator)
    {
        // A null argument keeps the existing Mediator, so this can be called just to re-register
        // the current classes.
        if (mediator != null)
        {
            Mediator = mediator;
        }

        // Without a mediator or classes nothing is registered and no GridSizeUpdated notification
        // is sent.
        if (Mediator == null || Classes == null)
        {
            return;
        }

        foreach (var cls in Classes)
        {
            Mediator.RegisterComponent(cls.InitialConditionsWater?.Data);
            Mediator.RegisterBedComponent(cls.InitialConditionsBed?.Data);
        }
        Mediator.Notify("GridSizeUpdated");
    }

    public virtual void RegisterWithMediatorRecursive(GridMediator mediator)
    {
        RegisterWithMediator(mediator);
        // Submodules receive the resolved Mediator rather than the argument, so passing null still
        // propagates the module's current mediator.
        ModuleHierarchyHelper.ForEachSubModuleRecursive(this, submodule => submodule.RegisterWithMediator(Mediator));
    }

    /// <summary>
    /// Empty hook run after each class addition or removal; derived modules override it to resize
    /// per-class arrays.
    /// </summary>
    public virtual void ResizeArrays()
    {
    }

    public void SetWaterInitialConditions(float[][][] initialConditions)
    {
        try
        {
            // Exceptions from either check are caught below and only logged. A class-count
            // mismatch, e.g. 2 arrays for 3 classes, leaves all classes untouched; a cell mismatch
            // at class i leaves classes before i already replaced. A null argument raises
            // NullReferenceException, which is not caught.
            if (initialConditions.Length != Classes.Count)
            {
                throw new ArgumentException("Initial conditions array length must match the number of classes.");
            }

            for (var i = 0; i < Classes.Count; i++)
            {
                var wic = Classes[i].InitialConditionsWater?.Data;
                // Classes whose water data is null or not allocated are skipped, and their input
                // entry is neither checked nor used.
                if (wic != null && wic.IsAllocated)
                {
                    if (initialConditions[i].Length != wic.MaxCells)
                    {
                        throw new ArgumentException($"Water initial conditions for class {i} do not match the number of cells.");
                    }

                    wic.ReplaceValues(initialConditions[i]);
                }
            }
        }
        catch (ArgumentException ex)
        {
            LimitedLogger.Log(ex.Message);
        }
    }

    public void SetBedInitialConditions(float[][][] initialConditions)
    {
        try
        {
            // Same checks, logging and partial-update behaviour as SetWaterInitialConditions,
            // applied to the bed data.
            if (initialConditions.Length != Classes.Count)
            {
                throw new ArgumentException("Initial conditions array length must match the number of classes.");
            }

            for (var i = 0; i < Classes.Count; i++)
            {
                var bic = Classes[i].InitialConditionsBed?.Data;
                if (bic != null && bic.IsAllocated)
                {
                    if (initialConditions[i].Length != bic.MaxCells)
                    {
                        throw new ArgumentException($"Bed initial conditions for class {i} do not match the number of cells.");
                    }

                    bic.ReplaceValues(initialConditions[i]);
                }
            }
        }
        catch (ArgumentException ex)
        {
            LimitedLogger.Log(ex.Message);
        }
    }
}
