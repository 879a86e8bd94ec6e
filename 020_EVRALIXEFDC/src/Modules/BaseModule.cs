/*
 * Keeps a module's control data and its repository of constituent classes in step with a grid
 * mediator. Assigning ControlData unregisters the old classes' initial-condition data, moves the
 * add/remove handlers to the new repository, then registers the new classes and sends one
 * "GridSizeUpdated". Adding or removing a class registers or unregisters its data, sets ClassCnt
 * on every DataSeries, and calls the ResizeArrays hook. The initial-condition members index data
 * by class first, then cell.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.Components;
using EVRALIX.EFDC.Modules.IO;
using Sentry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using EVRALIX.Common.Repositories;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC.Modules
{
    /// <summary>
    /// T needs a parameterless constructor so ClassCount can create classes, and U needs one so the
    /// ControlData getter can build a default.
    /// </summary>
    public class BaseModule<T, U> : ControlDataContainer<U>, IEfdcModule
        where T : BaseConstituentClass, IConstituentInitialConditions, ICloneable, new()
        where U : IConstituentControl<T>, new()
    {
        public GridMediator Mediator { get; set; }
        public virtual bool Enabled { get; set; }
        private EntityRepository<T> _wiredClasses;

        public int ClassCount
        {
            get => ControlData.Classes.Count; set
            {
                // The count only grows. For example, 2 classes set to 5 adds 3 new ones, while
                // setting 1 leaves all 2.
                if (value > ControlData.Classes.Count)
                {
                    while (ControlData.Classes.Count < value)
                    {
                        T c = new();
                        ControlData.Classes.Add(c);
                    }
                }

            }
        }

        /// <summary>
        /// Unlike removal, an addition also sends "GridSizeUpdated". ClassCnt is read after the
        /// repository has changed, so it is the new count.
        /// </summary>
        protected virtual void OnClassAdded(object sender, EVRALIX.Common.Repositories.EntityEventArgs<T> e)
        {
            // Register the new class with the mediator
            Mediator?.RegisterComponent(e.Entity.InitialConditions?.Data);

            // Notify the mediator to update grid sizes
            Mediator?.Notify("GridSizeUpdated");

            DataSeries.ForEach(series =>
            {
                series.ClassCnt = ClassCount;
            });

            // This runs last, so overrides see the updated count and series.
            ResizeArrays();
        }

        protected virtual void OnClassRemoved(object sender, EVRALIX.Common.Repositories.EntityEventArgs<T> e)
        {
            // Unregister from the mediator
            Mediator?.UnregisterComponent(e.Entity.InitialConditions?.Data);
            DataSeries.ForEach(series =>
            {
                series.ClassCnt = ClassCount;
            });   
            ResizeArrays();
          
        }

        /// <summary>
        /// The reference check stops a second subscription to the same repository. Unsubscribing
        /// first keeps a replaced repository from calling back into this module.
        /// </summary>
        protected internal void WireUpCallbacks()
        {
            var newClasses = ControlData?.Classes;

            // No change or nothing to wire
            if (ReferenceEquals(newClasses, _wiredClasses))
                return;

            // Unwire from previous collection
            if (_wiredClasses != null)
            {
                _wiredClasses.EntityAdded -= OnClassAdded;
                _wiredClasses.EntityRemoved -= OnClassRemoved;
            }

            // Wire to new collection
            _wiredClasses = newClasses;
            if (_wiredClasses != null)
            {
                _wiredClasses.EntityAdded += OnClassAdded;
                _wiredClasses.EntityRemoved += OnClassRemoved;
            }
        }

        /// <summary>
        /// Used both for the old repository when ControlData is replaced and by
        /// ReleaseFromMediator.
        /// </summary>
        private void UnregisterClasses(IEnumerable<T> classes)
        {
            if (Mediator == null || classes == null)
                return;

            foreach (var cls in classes)
            {
                Mediator.UnregisterComponent(cls.InitialConditions?.Data);
            }
        }

        /// <summary>
        /// The event handlers stay wired. Later additions still update series, but their mediator
        /// calls are skipped because Mediator is null.
        /// </summary>
        public virtual void ReleaseFromMediator()
        {
            // Unregister every class currently in the repository from the mediator
            UnregisterClasses(Classes);

            // Clear the mediator reference so this module is fully detached
            Mediator = null;
        }
        /// <summary>
        /// This does nothing here; subclasses override it to size their arrays to ClassCount.
        /// </summary>
        public virtual void ResizeArrays()
        {

        }

        public override U ControlData
        {
            get
            {
                // The getter never returns null, so Classes is only null if U leaves it unset.
                _controlData ??= new U();
                return _controlData;
            }

            set
            {
                var oldControlData = _controlData;
                _controlData = value;

                // If the ControlData instance changed, move wiring to new classes
                if (!ReferenceEquals(oldControlData, value))
                {
                    // The old classes must be unregistered before the new ones are registered.
                    // Without this, stale data would stay on the mediator's list.
                    UnregisterClasses(oldControlData?.Classes);
                }

                WireUpCallbacks();
                // This uses the mediator already stored. If none is set, it returns without
                // registering. It also runs when the same instance is assigned again.
                RegisterWithMediator(Mediator);
            }
        }


        #region Legacy support
        // These should all just access the ControlData.Classes functionality above.

        #region Property aliases and type overrides
        public EntityRepository<T> Classes => ControlData?.Classes;
        private U _controlData;
        public int NumberOfTimeSeries { get; set; }
        #endregion

        #endregion

        /// <summary>
        /// Builds a new outer array of one entry per class from CopyArray, giving
        /// [class][cell][...].
        /// </summary>
        public float[][][] IC
        {
            get
            {
                
                var ics = new float[Classes.Count][][];
                for (int i = 0; i < Classes.Count; i++)
                {
                    ics[i] = Classes[i].InitialConditions.Data.CopyArray();
                }
                return ics;
            }
        }

        public virtual IReadOnlyList<IModuleFile> Files { get; } = Array.Empty<IModuleFile>();

        public List<ConcentrationDataSeries> DataSeries { get; set; } = new List<ConcentrationDataSeries>();
        /// <summary>
        /// Mediator is still null here, so the setter wires callbacks but registers nothing.
        /// </summary>
        public BaseModule(U controlData)
        {
            ControlData = controlData;
        }
        public BaseModule(GridMediator mediator, U controlData = default)
        {
            // Mediator must be set before ControlData so that the setter's registration reaches
            // it.
            Mediator = mediator;
            ControlData = controlData ?? new U();
        }

        protected BaseModule() { }



        public void SetIC(float[][][] ic)
        {
            // Stops at the shorter length. With 3 classes and ic.Length 2, only classes 0 and 1
            // change. The arrays are assigned, not replaced through ReplaceValues.
            for (int i = 0; i < Classes.Count && i < ic.Length; i++)
            {
                Classes[i].InitialConditions.Data.Values = ic[i];
            }
        }

        public void Validate()
        {
            foreach (var c in Classes)
                c.Validate();
        }

        public float[][] GetIC(int cellIdx)
        {
            var result = new List<float[]>();
            // result[i] is class i's row at cellIdx.
            for (int i = 0; i < Classes.Count; i++)
                result.Add(Classes[i].InitialConditions.Data.Values[cellIdx]);

            return result.ToArray();
        }

        public void RegisterWithMediator(GridMediator mediator)
        {
            // A null argument keeps the stored mediator.
            if (mediator != null)
                Mediator = mediator;

            if (Mediator == null || Classes == null)
                return;

            foreach (var cls in Classes)
                Mediator.RegisterComponent(cls.InitialConditions?.Data);

            Mediator.Notify("GridSizeUpdated");
        }




        public virtual void RegisterWithMediatorRecursive(GridMediator mediator)
        {
            RegisterWithMediator(mediator);
            // Submodules are found by reflection over public properties and fields that hold an
            // IEfdcModule. Each is given this module's resolved Mediator.
            ModuleHierarchyHelper.ForEachSubModuleRecursive(this, submodule =>
            {
                submodule.RegisterWithMediator(Mediator);
            });
        }
        public void SetInitialConditions(float[][][] initialConditions)
        {
            try
            {
                // Errors are logged rather than thrown. Classes before a mismatched one are
                // already replaced; with class 1 wrong, only class 0 changes.
                if (initialConditions.Length != Classes.Count)
                {
                    throw new ArgumentException("Initial conditions array length must match the number of classes.");
                }
                for (int i = 0; i < Classes.Count; i++)
                {
                    if (initialConditions[i].Length != Classes[i].InitialConditions.Data.MaxCells)
                    {
                        throw new ArgumentException($"Initial conditions for class {i} do not match the number of cells.");
                    }
                    Classes[i].InitialConditions.Data.ReplaceValues(initialConditions[i]);
                }
            }
            catch (ArgumentException ex)
            {
                LimitedLogger.Log(ex.Message);
            }

        }

    }


}
