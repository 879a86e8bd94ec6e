/*
 * Keeps a list of loaded models, the combined map extent of their grids, the active model and one
 * timeline (TimeArray) that all models share. Adding, inserting or assigning a Model runs
 * CheckModel, which links the model back to this manager, widens the extent and sets or merges the
 * model's result times into the shared timeline. Removing a model picks a new active model and
 * rebuilds the whole timeline from every remaining model. Each change to the list ends with
 * RefreshData, which raises OnChanged so listeners can update.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.TimeHelpers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Map;

namespace EVRALIX.EFDC
{
    #region Models

    public class ModelManager : IEnumerable<object>
    {
        #region Properties

        /// <summary>
        /// Items are typed as object; CheckModel runs only for Model items, but several loops and
        /// casts below treat every item as a Model.
        /// </summary>
        protected List<object> m_models = new List<object>();
        /// <summary>
        /// The bounds start as NaN, so the first model that has cells sets all four values in
        /// CheckModel; later models can only widen them.
        /// </summary>
        protected double m_xmin = Double.NaN;
        protected double m_xmax = Double.NaN;
        protected double m_ymin = Double.NaN;
        protected double m_ymax = Double.NaN;

        protected UnitSystem m_unit;
        protected object m_active = null;
        /// <summary>
        /// Shared timeline for all models; when it raises ReScanTimes, the constructor's handler
        /// rescans every model's output.
        /// </summary>
        protected TimeArray m_times = null;

        #endregion

        #region Events

        public event EventHandler<EventArgs> OnAddModel;
        public event EventHandler<EventArgs> OnChanged;

        #endregion

        /// <summary>
        /// Class constructor
        /// </summary>
        public ModelManager()
        {
            m_times = new TimeArray(this);
            m_times.ReScanTimes += new EventHandler(Models_ReScanTimes);
        }

        #region Methods

        /// <summary>
        /// Change unit system
        /// </summary>
        public void ChangeUnitSystem(UnitSystem unit_system)
        {
            // Returns early if the unit system is unchanged, so models are not converted a second
            // time.
            if (m_unit == unit_system)
                return;

            m_unit = unit_system;
            foreach (Model model in m_models)
            {
                model.ChangeUnitSystem(unit_system);
            }
        }

        ///<summary>
        ///Set the active model and its time settings
        ///</summary>
        public void SetActiveModel(Model model, object control)
        {
            m_active = model;
            m_times.Parent = model;
            m_times.Control = control;
            m_times.BaseDate = model.Timing.DateBase;
            // For short reference periods the match tolerance is half of TREF/3600. For example,
            // TREF = 60 gives 60 / 3600 / 2 ≈ 0.00833. Precision below 5 is raised to 6.
            if (model.Timing.TREF < 360)
            {
                TimeArray.Tolerance = model.Timing.TREF / 3600.0 / 2.0;
                if (m_times.Precision < 5)    // Needs 5 digits after decimal point
                    m_times.Precision = 6;
                m_times.Format = StringConstants.FormatDateTime;
            }
            FolderSettings.ModelFolder = model.WorkPath;
            // The working folder is the model folder's "#analysis" subfolder, with a trailing
            // backslash.
            if (FolderSettings.ModelFolder != null)
                FolderSettings.SetWorkingFolder((Path.Combine(FolderSettings.ModelFolder, @"#analysis")) + "\\");
            UpdateTimes((Model)m_active);
            // If the model has no result times, the timeline falls back to a single entry at the
            // model's begin date.
            if (m_times.Times == null)
                m_times.SetTimes(new DateTime[] { model.Timing.DateBegin });
        }

        ///<summary>
        ///Find model by its work path
        ///</summary>
        public Model FindModel(string path)
        {
            Model fndModel = null;
            // Both paths are built with Path.Combine and compared case-insensitively. Models
            // without a WorkPath are skipped, the first match wins, and null is returned if
            // nothing matches.
            string strPath = Path.Combine(path, "efdc.inp");
            foreach (Model model in m_models)
            {
                string strFolder = model.WorkPath;
                if (strFolder == null) continue;
                string modelpath = Path.Combine(strFolder, "efdc.inp");
                if (String.Equals(strPath, modelpath, StringComparison.OrdinalIgnoreCase))
                {
                    fndModel = model;
                    break;
                }
            }
            return fndModel;
        }

        #region IList<EfdcModel> Implementors

        public List<object> Models
        {
            get
            {
                return m_models; 
            }
            set 
            {
                // Replaces the list reference itself. Each Model in it is checked, and the first
                // item becomes active only if nothing was active before.
                m_models = value;
                if (m_models != null)
                {
                    foreach (object model in m_models)
                    {
                        if (model is Model)
                            CheckModel((Model)model);
                    }
                    if (m_active == null && m_models.Count > 0) m_active = m_models[0];
                }
            }
        }
        public int Count
        {
            get { return m_models.Count; }
        }
        public double Xmin
        {
            get { return m_xmin; }
        }
        public double Xmax
        {
            get { return m_xmax; }
        }
        public double Ymin
        {
            get { return m_ymin; }
        }
        public double Ymax
        {
            get { return m_ymax; }
        }
        public UnitSystem UnitSystem
        {
            get { return m_unit; }
        }
        public object this[int index]
        {
            get
            {
                // An out-of-range index returns null in the getter, and the setter ignores it
                // without throwing.
                if (index < 0 || index >= m_models.Count) return null;
                return m_models[index];
            }
            set 
            { 
                if (index >= 0 && index < m_models.Count)
                {
                    m_models[index] = value;
                    if (value is Model)
                        CheckModel((Model)value);
                }
            }
        }
        public object ActiveModel
        {
            get { return m_active; }
        }
        public int TimeIndex
        {
            get { return m_times.Index; }
        }
        public TimeArray TimeArray
        {
            get { return m_times; }
        }
        public void Clear()
        {
            m_models.Clear();
            m_times.Reset();
            RefreshData();  // Refresh data properties
        }
        public void Add(object model)
        {
            m_models.Add(model);
            if (model is Model)
                CheckModel((Model)model);
            // The newly added item always becomes the active model.
            m_active = model;
            RefreshData();  // Refresh data properties
        }
        public void AddRange(object[] models)
        {
            m_models.AddRange(models);
            foreach (object model in models)
            {
                if (model is Model)
                    CheckModel((Model)model);
                // Because this runs for each item, the last item in the array ends up active.
                m_active = model;
            }
            RefreshData();  // Refresh data properties
        }
        public void Insert(int index, object model)
        {
            m_models.Insert(index, model);
            if (model is Model)
                CheckModel((Model)model);
            m_active = model;
            RefreshData();  // Refresh data properties
        }
        public void Remove(object model)
        {
            // The item that slides into the removed item's slot becomes active. The index is
            // clamped to the new last item, and an item that was not found gives -1, which is
            // treated as 0.
            int ix = m_models.IndexOf(model);
            m_models.Remove(model);
            if (m_models.Count == 0)
            {
                m_active = null;
            }
            else
            {
                if (ix < 0) ix = 0;
                if (ix >= m_models.Count) ix = m_models.Count - 1;
                m_active = m_models[ix];

                // Casts the new active item to Model to take its base date, then rebuilds the
                // timeline from every remaining model.
                m_times.BaseDate = ((Model)m_active).Timing.DateBase;
            }
            UpdateAllTimes();

            RefreshData();  // Refresh data properties
        }
        public void RemoveAt(int index)
        {
            if (index < 0 || index >= m_models.Count) return;
            m_models.RemoveAt(index);
            if (m_models.Count == 0)
            {
                m_active = null;
            }
            else
            {
                // If the last item was removed, the new last item becomes active.
                if (index >= m_models.Count) index = m_models.Count - 1;
                m_active = m_models[index];

                m_times.BaseDate = ((Model)m_active).Timing.DateBase;
            }
            UpdateAllTimes();

            RefreshData();  // Refresh data properties
        }
        public void Move(int oldix, int newix)
        {
            // Out-of-range indexes and a move to the same place do nothing. The active model is
            // not changed by a move.
            if (oldix < 0 || oldix >= m_models.Count ||
                newix < 0 || newix >= m_models.Count ||
                newix == oldix)
                return;
            object model = m_models[oldix];
            m_models.RemoveAt(oldix);
            // After RemoveAt, every item after oldix shifts down by one, so a forward move inserts
            // at newix to land there. For example, with 5 items, moving index 1 to 3 inserts at 3. A move to
            // the last index always falls through to the Add branch.
            if (newix < oldix)
            {
                m_models.Insert(newix, model);
            }
            else if (newix < m_models.Count)
            {
                m_models.Insert(newix, model);
            }
            else
            {
                m_models.Add(model);
            }
            RefreshData();  // Refresh data properties
        }
        public void CheckModel(Model model)
        {
            model.Manager = this;
            // A grid with no cells leaves the extent untouched, but its times are still added to
            // the timeline.
            if (model.Grid.Cells.Count > 0)
            {
                if (m_xmin > model.Grid.Xmin || Double.IsNaN(m_xmin))
                    m_xmin = model.Grid.Xmin;
                if (m_xmax < model.Grid.Xmax || Double.IsNaN(m_xmax))
                    m_xmax = model.Grid.Xmax;
                if (m_ymin > model.Grid.Ymin || Double.IsNaN(m_ymin))
                    m_ymin = model.Grid.Ymin;
                if (m_ymax < model.Grid.Ymax || Double.IsNaN(m_ymax))
                    m_ymax = model.Grid.Ymax;
            }
            UpdateTimes(model);
        }

        #endregion

        #region Event invokers

        public void AddModel(object sender, EventArgs e)
        {
            if (OnAddModel != null)
                OnAddModel(sender, e);
        }
        public void RefreshData()
        {
            // Listeners receive this manager as the sender and null event args.
            if (OnChanged != null)
                OnChanged(this, null);
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// check and update data times
        /// </summary>
        public void Models_ReScanTimes(object sender, EventArgs e)
        {
            foreach (object model in m_models)
            {
                if (!(model is Model)) continue;
                Model b = (Model)model;
                // UpdateAllTimes is called inside the loop, so with N models the timeline is reset
                // and rebuilt N times, once after each model's output check.
                b.CheckOutput(null);
                UpdateAllTimes();
            }
        }

        /// <summary>
        /// Update time array of the World
        /// </summary>
        public void UpdateTimes(Model model)
        {
            if (model == null) return;
            double[] times = model.Results.Times;
            // A model without result times replaces the timeline with a null set. Otherwise its
            // times are merged when IsMergeTime allows it and replace the timeline when it does
            // not.
            if (times == null) m_times.SetTimes(times, model.Timing.DateBase);
            else if (IsMergeTime(model))
                m_times.MergeTimes(times, model.Timing.DateBase);
            else m_times.SetTimes(times, model.Timing.DateBase);
        }
        public bool IsMergeTime(Model model)
        {
            // Merging needs at least two models and an existing timeline.
            if (m_models.Count <= 1 || m_times == null) // there is one model only
                return false;
            if (m_times.Times == null)
                return false;
            DateTime beginDate = model.Timing.DateBase.AddDays(model.Timing.TBEGIN);
            DateTime endDate = model.Timing.DateBase.AddDays(model.Timing.TEND);
            int K = m_times.Times.Length;
            // The model's run window is DateBase plus TBEGIN and TEND in days. For example, with
            // TBEGIN = 10 and TEND = 20, a timeline that ends before day 10 or starts on or after
            // day 20 is not merged.
            if (m_times.Times[K - 1] < beginDate || m_times.Times[0] >= endDate)
                return false;
            for (int i = 0; i < m_models.Count; i++)
            {
                Model nextModel = (Model)m_models[i];
                if (nextModel == model) continue;
                RectangleF intersectRect = RectangleF.Intersect(nextModel.Grid.GridRect, model.Grid.GridRect);
                // Every other model's grid rectangle must overlap this model's grid rectangle. A
                // single disjoint grid rules out merging.
                if (intersectRect.IsEmpty) return false;
            }
            return true;
        }

        /// <summary>
        /// Update time array of all models
        /// </summary>
        public void UpdateAllTimes()
        {
            // Rebuilds from scratch in list order: the first model sets the times, and later
            // models may merge into them according to IsMergeTime.
            m_times.Reset();
            for (int i = 0; i < m_models.Count; i++)
            {
                UpdateTimes((Model)m_models[i]);
            }
        }

        #endregion

        #region Getting and setting time related propertties

        /// <summary>
        /// Get times for specfic model
        /// </summary>
        public double[] GetTimes(Model model=null)
        {
            if (m_active == null) return null;
            if (m_times == null) return null;
            if (model == null) model = (Model)m_active;
            // Expresses the shared timeline relative to the given model's base date, using the
            // active model when none is given. Returns null when there is no active model.
            return m_times.GetTimes(model.Timing.DateBase);
        }
        /// <summary>
        /// Get time for specfic model
        /// </summary>
        public double GetTime(int index=-1, Model model=null)
        {
            if (model == null) model = (Model)m_active;
            // The default index of -1 is passed through to TimeArray.GetTime unchanged. With no
            // model given, the active item is cast to Model.
            return m_times.GetTime(model.Timing.DateBase, index);
        }
        /// <summary>
        /// Get time message for the active model
        /// </summary>
        public string TimeString(string prefix="", string suffix="")
        {
            // Returns only the prefix and suffix when there is no timeline.
            return prefix + (m_times == null? "": m_times.ToString()) + suffix;
        }
        
        #endregion

        #endregion

        #region For enumerator implementor

        public IEnumerator<object> GetEnumerator()
        {
            // Enumerates the live list, so changing the manager while iterating fails as it would
            // for a List.
            return ((IList<object>)m_models).GetEnumerator(); ;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }

    #endregion
}
