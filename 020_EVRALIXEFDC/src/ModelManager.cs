using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Holds models of any type in one list sharing one timeline. Only Model entries get extents,
    /// time merging and the Manager back-reference. Several members cast every entry to Model and
    /// throw InvalidCastException on anything else.
    /// </summary>
    public class ModelManager : IEnumerable<object>
    {
        protected UnitSystem m_unit;
        protected object m_active;
        protected TimeArray m_times;

        public event EventHandler<EventArgs> OnAddModel;

        public event EventHandler<EventArgs> OnChanged;

        public object ActiveModel { get { return m_active; } }

        public int TimeIndex { get { return m_times.Index; } }

        public TimeArray TimeArray { get { return m_times; } }

        public int Count { get { return m_models.Count; } }

        public double Xmin { get { return m_xmin; } }

        public double Xmax { get { return m_xmax; } }

        public double Ymin { get { return m_ymin; } }

        public double Ymax { get { return m_ymax; } }

        public UnitSystem UnitSystem { get { return m_unit; } }

        public object this[int index]
        {
            get
            {
                if (index < 0 || index >= m_models.Count) return null;
                return m_models[index];
            }
            set
            {
                if (index >= 0 && index < m_models.Count)
                {
                    m_models[index] = value;
                    // A replacement widens the extents with its grid; the bounds of the replaced
                    // model remain.
                    if (value is Model)
                    {
                        CheckModel((Model)value);
                    }
                }
            }
        }

        protected List<object> m_models = new List<object>();//not private to allow derived object to see models
        /// <summary>
        /// NaN means no grid seen yet, so CheckModel takes the first grid's bounds outright and
        /// only widens them afterwards.
        /// </summary>
        protected double m_xmin = double.NaN;
        protected double m_xmax = double.NaN;
        protected double m_ymin = double.NaN;
        protected double m_ymax = double.NaN;

        public ModelManager()
        {
            //Set up the global time array for models
            m_times = new TimeArray(this, null, DateTime.MinValue.Date, 0);
            // A rescan reloads output for every model and rebuilds the merged timeline.
            m_times.ReScanTimes += new EventHandler(Models_ReScanTimes);
        }

        public void ChangeUnitSystem(UnitSystem unit_system)
        {
            if (m_unit == unit_system)
            {
                return;
            }
            m_unit = unit_system;
            foreach (Model model in m_models)
            {
                model.ChangeUnitSystem(unit_system);
            }
        }

        /// <summary>
        /// Update the timing information and mark the model and control as active.
        /// </summary>
        /// <param name="model"></param>
        public void SetActiveModel(Model model, object control)
        {
            m_active = model;
            m_times.Parent = model;//keep time from being reset if change the active model
            m_times.Control = control;
            m_times.BaseDate = model.JsonInputData.RunControl.Timing.BaseDate;
            if (model.JsonInputData.RunControl.Timing.RefTimePeriod < 360) //times are in hours (not days)
            {
                // Half of RefTimePeriod in hours: 60 gives 60 / 3600 / 2 ≈ 0.00833. Precision is
                // raised to 6 only when below 5, so 5 or more is kept.
                TimeArray.Tolerance = model.JsonInputData.RunControl.Timing.RefTimePeriod / 3600.0 / 2.0;
                if (m_times.Precision < 5) m_times.Precision = 6;
                m_times.Format = StringConstants.FormatDateTime;
            }
            FolderSettings.ModelFolder = model.WorkPath;
            // ModelFolder is assigned even when WorkPath is null; the working folder then keeps
            // its previous value.
            if (FolderSettings.ModelFolder != null)
                FolderSettings.SetWorkingFolder(Path.Combine(FolderSettings.ModelFolder, "#analysis\\"));
            UpdateAllTimes();
        }

        public Model FindModel(string path)
        {
            Model found = null;

            // Paths are compared as strings ignoring case only, so a relative and an absolute path
            // to the same folder do not match. Models without a WorkPath are skipped; the first
            // match wins.
            string urp = Path.Combine(path, "efdc.inp");
            foreach (Model model in m_models)
            {
                if (model.WorkPath != null)
                {
                    string m_urp = Path.Combine(model.WorkPath, "efdc.inp");
                    if (string.Equals(urp, m_urp, StringComparison.OrdinalIgnoreCase))
                    {
                        found = model;
                        break;
                    }
                }
            }

            return found;
        }

        public List<object> Models
        {
            get
            {
                return m_models;
            }
            set
            {
                // The given list itself is kept, not copied. The active model is replaced only
                // when none is set, and no OnChanged is raised.
                m_models = value;
                if (m_models != null)
                {
                    foreach (var obj in m_models)
                    {
                        if (obj is Model)
                        {
                            CheckModel((Model)obj);
                        }
                    }
                    if (m_active == null && m_models.Count > 0)
                    {
                        m_active = m_models[0];
                    }
                }
            }
        }

        /// <summary>
        /// Remove all models.  Mostly for reading in a new list of models.
        /// </summary>
        public void Clear()
        {
            // The extents are not reset, so models read in afterwards widen the old bounds.
            m_models.Clear();
            m_active = null;
            m_times.Reset();
            RefreshData();
        }

        /// <summary>
        /// Add a model object to the list
        /// </summary>
        /// <param name="model">any kind of model</param>
        public void Add(object model)
        {
            m_models.Add(model);
            if (model is Model)
            {
                CheckModel((Model)model);
            }
            // Becomes active directly; SetActiveModel's timing and folder updates are not applied.
            m_active = model;
            RefreshData();
        }

        public void AddRange(object[] models)
        {
            m_models.AddRange(models);
            foreach (var obj in models)
            {
                if (obj is Model)
                {
                    CheckModel((Model)obj);
                }
                // The last element ends up active. An empty array leaves the active model as it
                // was but still raises OnChanged.
                m_active = obj;
            }
            RefreshData();
        }

        /// <summary>
        /// Add a model to the list
        /// </summary>
        /// <param name="index">position</param>
        /// <param name="model">any type of model</param>
        public void Insert(int index, object model)
        {
            m_models.Insert(index, model);
            if (model is Model)
            {
                CheckModel((Model)model);
            }
            m_active = model;
            RefreshData();
        }

        /// <summary>
        /// Remove a model object from the list
        /// </summary>
        /// <param name="model">any kind of model</param>
        public void Remove(object model)
        {
            // The position is taken before removal, so the model that moves into that slot becomes
            // active, or the new last one when the end was removed. A model not in the list gives
            // -1 and the first model becomes active. The active model changes even when another
            // one was removed.
            int index = m_models.IndexOf(model);
            m_models.Remove(model);
            if (m_models.Count == 0)
            {
                m_active = null;
            }
            else
            {
                if (index < 0) index = 0;
                if (index >= m_models.Count)
                {
                    index = m_models.Count - 1;
                }
                m_active = m_models[index];
                m_times.BaseDate = ((Model)m_active).JsonInputData.RunControl.Timing.BaseDate;
            }
            UpdateAllTimes();
            RefreshData();
        }

        /// <summary>
        /// Remove a model object from the list
        /// </summary>
        /// <param name="index">index of model to remove</param>
        public void RemoveAt(int index)
        {
            // An out-of-range index changes nothing and raises no event.
            if (index >= 0 && index < m_models.Count)
            {
                m_models.RemoveAt(index);
                if (m_models.Count == 0)
                {
                    m_active = null;
                }
                else
                {
                    //reset the index into the models array
                    //and the base date of the time array
                    //from the remaining model.
                    if (index >= m_models.Count)
                    {
                        index = m_models.Count - 1;
                    }
                    m_active = m_models[index];
                    m_times.BaseDate = ((Model)m_active).JsonInputData.RunControl.Timing.BaseDate;
                }
                UpdateAllTimes();
                RefreshData();
            }
        }

        /// <summary>
        /// Set up some basics for a model that is to be added to the list
        /// </summary>
        /// <param name="model"></param>
        public void CheckModel(Model model)
        {
            model.Manager = this;
            // A grid with no cells leaves the extents alone. Bounds only widen: X spans 0..10 and
            // 5..20 give Xmin 0, Xmax 20.
            if (model.Grid.Cells.Count > 0)
            {
                if (m_xmin > model.Grid.Xmin || double.IsNaN(m_xmin))
                {
                    m_xmin = model.Grid.Xmin;
                }
                if (m_xmax < model.Grid.Xmax || double.IsNaN(m_xmax))
                {
                    m_xmax = model.Grid.Xmax;
                }
                if (m_ymin > model.Grid.Ymin || double.IsNaN(m_ymin))
                {
                    m_ymin = model.Grid.Ymin;
                }
                if (m_ymax < model.Grid.Ymax || double.IsNaN(m_ymax))
                {
                    m_ymax = model.Grid.Ymax;
                }
            }
            UpdateTimes(model);
        }

        /// <summary>
        /// Pass along the AddModel event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void AddModel(object sender, EventArgs e)
        {
            if (OnAddModel != null)
            {
                OnAddModel(sender, e);
            }
        }

        public void RefreshData()
        {
            if (OnChanged != null)
            {
                OnChanged(this, null);
            }
        }

        public void Models_ReScanTimes(object sender, EventArgs e)
        {
            foreach (var mdl in m_models)
            {
                if (mdl is Model)
                {
                    var model = (Model)mdl;
                    model.CheckOutput();
                    // The timeline is rebuilt after each model's CheckOutput, once per Model in
                    // the list.
                    UpdateAllTimes();
                }
            }
        }

        /// <summary>
        /// Update the time base from a model
        /// </summary>
        /// <param name="model">model supplying times and base date</param>
        public void UpdateTimes(Model model)
        {
            if (model == null)
            {
                return;
            }
            var timing = model.JsonInputData.RunControl.Timing;
            var times = model.Results.Times;
            if (times == null || times.Length == 0)
            {
                // No output times: use the run start, plus the run end when
                // another model has output.
                var ts = timing.DateBegin.Subtract(timing.BaseDate).TotalDays;
                // Times are days from BaseDate: a run beginning 10 days and ending 30 days after
                // it gives { 10, 30 }. This model's own empty times never count as output.
                if (AnyModelHasOutput())
                {
                    var te = timing.DateEnd.Subtract(timing.BaseDate).TotalDays;
                    times = new[] { ts, te };
                }
                else
                {
                    times = new[] { ts };
                }
            }
            // The first model to supply times sets the array and its base date; later ones are
            // merged into it.
            if (m_times.Times == null)
            {
                m_times.SetTimes(times, timing.BaseDate);
            }
            else
            {
                m_times.MergeTimes(times, timing.BaseDate);
            }
        }

        private bool AnyModelHasOutput()
        {
            foreach (var obj in m_models)
            {
                if (obj is Model model && model.Results.Times != null && model.Results.Times.Length > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Update the overall time array.
        /// </summary>
        public void UpdateAllTimes()
        {
            // DateTime.MinValue means no time was selected, so none is restored after the rebuild.
            var time = m_times.Value;
            m_times.Reset();

            for (int i = 0; i < m_models.Count; i++)
            {
                UpdateTimes((Model)m_models[i]);
            }

            if (time > DateTime.MinValue)
            {
                m_times.RestoreTime(time);
            }
        }

        /// <summary>
        /// Get a list of time with base date corrections.
        /// </summary>
        /// <param name="model">model whose base date is used, or null for the active model</param>
        public double[] GetTimes(Model model = null)
        {
            if (m_active == null) return null;
            if (m_times == null) return null;
            if (model == null) model = (Model)m_active;

            return m_times.GetTimes(model.JsonInputData.RunControl.Timing.BaseDate);
        }

        /// <summary>
        /// Get a single time with baseDate adjustments.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="model">model whose base date is used, or null for the active model</param>
        public double GetTime(int index = -1, Model model = null)
        {
            // With no model given this needs an active Model; unlike GetTimes there is no null
            // return.
            if (model == null) model = (Model)m_active;
            return m_times.GetTime(model.JsonInputData.RunControl.Timing.BaseDate, index);
        }

        public string TimeString(string prefix = "", string suffix = "")
        {
            return prefix + (m_times == null ? "" : m_times.ToString()) + suffix;
        }

        // ------------------------------------------------------------------ //
        //  Short run labels
        //
        //  When a run ID merely repeats the folder it was given, the label is
        //  reduced to what distinguishes this model from its siblings.  A run
        //  whose name differs from its folder keeps it.

        public string ShortRunID(Model model)
        {
            if (model == null) return "";

            var managed = new List<Model>();
            foreach (var obj in m_models)
                if (obj is Model m) managed.Add(m);

            //  On its own there is nothing to compare it with.
            if (managed.Count < 2 || !managed.Contains(model) || !IsNamedAfterItsFolder(model))
                return model.RunID;

            // Folders C:\runs\scenario_a and C:\runs\scenario_b, with run IDs equal to their
            // folder names, come out as a and b.
            string shortened = StripSharedHead(FolderOf(model), managed.ConvertAll(FolderOf).ToArray());
            if (string.IsNullOrEmpty(shortened)) return model.RunID;

            //  A run ID that two models share does not tell them apart.
            var distinct = new System.Collections.Generic.HashSet<string>(
                managed.ConvertAll(m => m.RunID ?? ""), StringComparer.OrdinalIgnoreCase);
            // Null run IDs count as "", so two of them collide; any duplicate forces the shortened
            // label.
            bool unique = distinct.Count == managed.Count;

            // RunID is non-null here because IsNamedAfterItsFolder rejects a null one. A unique
            // run ID is kept only when no longer than the shortened label.
            return unique && model.RunID.Length <= shortened.Length ? model.RunID : shortened;
        }

        static bool IsNamedAfterItsFolder(Model model)
        {
            string folder = FolderOf(model);
            // Trailing separators are trimmed, so C:\runs\base\ gives base.
            return folder.Length > 0 && string.Equals(model.RunID, Path.GetFileName(folder),
                                                        StringComparison.OrdinalIgnoreCase);
        }

        static string FolderOf(Model model)
        {
            string folder = string.IsNullOrEmpty(model.originalFolder) ? model.WorkPath : model.originalFolder;
            return string.IsNullOrEmpty(folder) ? "" : folder.TrimEnd('\\', '/');
        }

        static readonly char[] NameSeparators = { '\\', '/', '_', '-', '.', ':', ' ' };

        /// <summary>
        /// Removes the leading component(s) <paramref name="name"/> shares with
        /// every name in <paramref name="all"/>, so that <c>…/scenario_a</c> and
        /// <c>…/scenario_b</c> come out as <c>a</c> and <c>b</c>.  Returns
        /// <c>""</c> when nothing remains once the shared head is removed.
        /// </summary>
        static string StripSharedHead(string name, string[] all)
        {
            if (string.IsNullOrEmpty(name)) return "";

            int keep = name.Length;
            int shortest = name.Length;
            foreach (var other in all)
            {
                shortest = Math.Min(shortest, other.Length);
                int n = 0;
                while (n < keep && n < other.Length &&
                       char.ToUpperInvariant(name[n]) == char.ToUpperInvariant(other[n])) n++;
                keep = n;
            }

            // For C:\runs\a and C:\runs\ab the shared head is the whole shorter name, so the
            // caller falls back to the run ID.
            if (keep >= shortest) return "";   // identical, or nested one inside another

            //  Resume at the component break.  A bare character boundary would
            //  leave the tail of a word that is merely common to the set.
            int start = 0;
            // For C:\runs\alpha and C:\runs\alps the shared head is C:\runs\alp; the last
            // separator inside it is the backslash, so alpha is returned rather than ha.
            for (int n = 1; n <= keep; n++)
                if (Array.IndexOf(NameSeparators, name[n - 1]) >= 0) start = n;

            return name.Substring(start);
        }

        #region IEnumerable<object> Members

        public IEnumerator<object> GetEnumerator()
        {
            return m_models.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
