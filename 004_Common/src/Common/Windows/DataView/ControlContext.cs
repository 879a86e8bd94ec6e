using EVRALIX.Common.DataView;

namespace Common.Windows.DataView
{
    /// <summary>
    /// A "context" is a snapshot of the UI definition for an entity
    /// </summary>
    public class ControlContext
    {
        /// <summary>
        /// Reference to all the original contorls added to the dynamic control host
        /// </summary>
        private readonly HashSet<Control> _addedControls;
        /// <summary>
        /// Title of the group box hosting the context in the UI.
        /// </summary>
        private string _title = "";

        /// <summary>
        /// Filters specifying the desire to show certain properties.
        /// </summary>
        public List<ControlFilter> Filters { get; set; }
        /// <summary>
        /// Manager of deserialization for this context.
        /// </summary>
        public DynamicControlProvider ControlProvider { get; set; }
        /// <summary>
        /// The control which contains this context
        /// </summary>
        public Control ParentControl { get; set; }

        /// <summary>
        /// Name of this context for reference.
        /// </summary>
        public string ContextName { get; set; }

        /// <summary>
        /// Constructor to create a new control context.
        /// </summary>
        /// <param name="filters">Specification of what attribue properties to show.</param>
        /// <param name="contextName">The context with which to associate the control factories.</param>
        /// <param name="title">The title of the control.</param>
        /// <param name="parentControl">The panel hosting this context.</param>
        public ControlContext(
            IEnumerable<ControlFilter> filters,
            string contextName = "default",
            string title = "",
            Control parentControl = null)
        {
            _addedControls = new HashSet<Control>();
            _title = title;
            // A null filter set becomes empty. The list is a copy, so AddFilter never changes the
            // caller's collection.
            Filters = filters?.ToList() ?? new List<ControlFilter>();

            ControlProvider = new DynamicControlProvider(Filters);
            ContextName = contextName;
            ParentControl = parentControl;
        }

        /// <summary>
        /// Create a control context at an entity driven level, i.e. defined in the entity, not the UI site.
        /// </summary>
        /// <param name="defaultContext">The out-of-the-box control context.</param>
        /// <param name="additionalFilters">A custom control context.</param>
        /// <param name="contextName">The context with which to associate the control factories.</param>
        /// <param name="parentControl">The panel hosting this context.</param>
        /// <param name="title">The title of the control.</param>
        public ControlContext(
            ControlContext defaultContext,
            IEnumerable<ControlFilter> additionalFilters,
            string contextName = "default",
            Control parentControl = null,
            string title = "")
        {
            _addedControls = new HashSet<Control>();
            _title = title;
            // The default context's filters are copied, so additions here do not alter that
            // context.
            Filters = new List<ControlFilter>(defaultContext.Filters);
            Filters.AddRange(additionalFilters);
            ControlProvider = new DynamicControlProvider(Filters);
            ContextName = contextName;
            ParentControl = parentControl;
        }

        /// <summary>
        /// Glue to associate a function with an event on a specified control.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="eventName"></param>
        /// <param name="handler"></param>
        public void RegisterEventHandler(string propertyName, string eventName, Delegate handler)
        {
            ControlProvider.RegisterEventHandler(propertyName, eventName, handler);
        }

        /// <summary>
        /// This can be done at the definitional level too.
        /// </summary>
        /// <param name="control">The control to add</param>
        /// <param name="labelText">The description of the control.</param>
        /// <param name="unitsText">The UI element's desired units</param>
        /// <param name="category">The control's designated category.</param>
        /// <param name="order">Gives the ability to sub-organize parameters</param>
        public void AddControl(Control control, string labelText, string unitsText, string category, int order = Int32.MaxValue)
        {
            // Controls are deduplicated by Name. Two controls with the same Name, including two
            // with an empty Name, count as one, and only the first is inserted.
            if (_addedControls.Where(c => c.Name.Equals(control.Name)).Count() > 0)
                return;
            control.AutoSize = true;
            ControlProvider.InsertControl(control, labelText, unitsText, category, order);
            _addedControls.Add(control);
        }

        /// <summary>
        /// Removes the cached control from the dynamic control provider and the user interface.
        /// </summary>
        /// <param name="controlId"></param>
        public bool RemoveControl(Guid controlId)
        {
            // Returns false for an unknown id. A known control is dropped from the local set
            // first, so it can be added again later.
            var controlInfo = ControlProvider.GetControls().FirstOrDefault(c => c.Id == controlId);
            if (controlInfo is not null)
            {
                _addedControls.Remove(controlInfo.Control);
                return ControlProvider.RemoveControl(controlId);
            }
            return false;
        }

        /// <summary>
        /// Add a filter after the fact.
        /// </summary>
        /// <param name="filter"></param>
        public void AddFilter(ControlFilter filter)
        {
            // A null filter is ignored instead of being stored.
            if (filter == null)
            {
                return; // nothing to do
            }

            Filters.Add(filter);
        }

        /// <summary>
        /// Creates the UI for the dynamic control provider
        /// </summary>
        /// <param name="model"></param>
        /// <param name="columns">how many columns do we want in the UI?</param>
        /// <param name="offset">Allows bumping the input controls to the right for indentation.</param>
        /// <returns></returns>
        public Control CreateUI(object model, int columns = 1, int offset = 0)
        {
            // Width and DPI are taken from the parent, so CreateUI cannot run without one.
            if (ParentControl == null)
                throw new InvalidOperationException("Cannot create UI without an associated ParentControl.");
            
            // Set before CreateControls so the controls are built for the parent's DPI.
            ControlProvider.DeviceDpi = (int)(96 * DynamicDataView.GetScalingRatio());
            var controlInfos = ControlProvider.CreateControls<object>(model);
            var table = ControlProvider.WrapControlsInTable(controlInfos, columns, offset);
            // Make the table containing the controls ALWAYS the full width of the parent
            // so user-property RHS cells align on a single vertical line regardless
            // of label text width.
            table.Width = ParentControl.Width;
            return WrapTable(table);
        }
        /// <summary>
        /// Centralized container for status controls.
        /// Previously, this was embedded within the ControlContext and managed on a per-context basis.
        /// This was extracted for centralized control.
        /// </summary>
        /// <param name="table">The input container to be wrapped</param>
        /// <returns>A control designed for UI host interfaces</returns>
        private Control WrapTable(TableLayoutPanel table)
        {
            // Without a title, the bare table is returned with no group box.
            if (!string.IsNullOrEmpty(_title))
            {
                var groupBox = new BufferedGroupBox
                {
                    Text = _title,
                    Dock = DockStyle.Fill,
                    Padding = new Padding(6),
                    AutoSize = true
                };
                groupBox.Controls.Add(table);
                return groupBox;
            }
            return table;
        }

        /// <summary>
        /// Update the UI for the current model (i.e. EntityRepository)
        /// </summary>
        /// <param name="model"></param>
        public void RefreshUI(object model)
        {
            // Unlike CreateUI, a missing parent is ignored silently.
            if (ParentControl == null)
                return;

            // Suspending layout makes clearing and re-adding one layout pass instead of two.
            ParentControl.SuspendLayout();

            var controlInfos = ControlProvider.CreateControls(model);
            // Always one column and no offset, whatever CreateUI was called with.
            var table = ControlProvider.WrapControlsInTable(controlInfos, 1);
            // Mirror CreateUI: full-width table.
            table.Width = ParentControl.Width;

            // Every control in the parent is replaced, not only the ones this context created.
            ParentControl.Controls.Clear();
            ParentControl.Controls.Add(WrapTable(table));

            ParentControl.ResumeLayout();
        }
    }
}
