using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using EVRALIX.Common.DataView;

namespace Common.Windows.DataView
{
    /// <summary>
    /// DynamicDataView
    /// - This is a class designed to be used by developers, providing means to generate user interface for a data/property class.
    /// - There should be an attribute for each property to be included, and the definition of the control is encoded within the attribute.
    /// </summary>
    public class DynamicDataView : IDataViewHost
    {
                /// <summary>
        /// Retrieves the scaling ratio for the current screen's DPI compared to the standard 96 DPI.
        /// </summary>
        public static float GetScalingRatio()
        {
            // A Graphics for handle IntPtr.Zero reports the desktop DPI as this process sees it.
            // Only the horizontal DPI is used, so 144 DPI gives 1.5.
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                float dpiX = graphics.DpiX;
                return dpiX / 96f;  // 96 DPI is the standard baseline
            }
        }
        private readonly object _model;
        /// <summary>
        /// Contexts are keyed by name. "default" exists from construction onward.
        /// </summary>
        public readonly Dictionary<string, ControlContext> Contexts = new();
        private ControlContext _defaultContext;

        /// <summary>
        /// The model is fixed for the lifetime of the view, and every context renders this same
        /// object.
        /// </summary>
        public DynamicDataView(object model, IEnumerable<ControlFilter> filters, string title = "")
        {
            _model = model;
            _defaultContext = new ControlContext(filters, "default", title);
            Contexts.Add("default", _defaultContext);
        }

        /// <summary>
        /// Summary:
        /// - Retrieves the context associated with the specified control name.
        /// Parameters:
        /// - controlName: The name of the control as a string.
        /// Returns:
        /// - The context associated with the specified control name if found.
        /// Raises:
        /// - KeyNotFoundException if the control name is not found in the Contexts dictionary.
        /// </summary>
        public ControlContext this[string controlName] => Contexts.TryGetValue(controlName, out var context)
            ? context
            : throw new KeyNotFoundException($"Control '{controlName}' not found in dictionary.");

        /// <summary>
        /// Summary:
        /// - Retrieves the context associated with the specified control object.
        /// Parameters:
        /// - control: The control object to find the context for.
        /// Returns:
        /// - The context associated with the control, or null if the control is not found.
        /// </summary>
        public ControlContext? this[Control control]
        {
            // A linear search by reference. When several contexts share a parent, the first one in
            // dictionary order wins.
            get
            {
                foreach (var context in Contexts.Values)
                {
                    if (context.ParentControl == control)
                    {
                        return context;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Keyed by the control's Name, and an existing key is left unchanged. With no context
        /// given, the name maps to the default context object itself, so both keys share its state
        /// and parent control.
        /// </summary>
        public void AddContext(Control parent, ControlContext? context = null)
        {
            string controlName = parent.Name;
            if (Contexts.ContainsKey(controlName))
            {
                return;
            }

            if (context == null)
            {
                Contexts.Add(controlName, _defaultContext);
                return;
            }
            context.ParentControl = parent;
            Contexts.Add(controlName, context);
        }

        public void AddContext(Control parent, IEnumerable<ControlFilter> additionalFilters, string contextName = "default", string title="")
        {
            // For an existing name, only the parent is rewired and additionalFilters and title are
            // ignored. Because "default" always exists, the default contextName only reassigns the
            // default context's parent.
            if (Contexts.ContainsKey(contextName))
            {
                if (Contexts[contextName].ParentControl == parent) return;
                Contexts[contextName].ParentControl = parent;
                return;
            }

            // The new context receives the default context together with the extra filters.
            var context = new ControlContext(_defaultContext, additionalFilters, contextName, parent, title);
            Contexts.Add(contextName, context);
        }

        /// <summary>
        /// Summary:
        /// Creates the user interface for a specified control and performs necessary setup tasks.
        /// Parameters:
        /// - parent: The control for which the user interface will be created.
        /// - columns: The number of columns for the user interface layout (default is 1).
        /// Returns:
        /// - The control representing the user interface, or null if no context is found for the specified control.
        /// </summary>
        public Control? CreateUI(Control parent, int columns = 1, int offset = 0)
        {
            // Looks up by Name, so two parents with the same Name share one context.
            string controlName = parent.Name;
            return CreateUI(controlName, columns, offset);
        }

        /// <summary>
        /// Summary:
        /// Creates the user interface for a specified control by name and performs necessary setup tasks.
        /// Parameters:
        /// - key: The name of the context as a string.
        /// - columns: The number of columns for the user interface layout (default is 1).
        /// Returns:
        /// - The control representing the user interface, or null if no context is found for the specified key.
        /// </summary>
        public Control? CreateUI(string key, int columns = 1, int offset = 0)
        {
            // An unknown key returns null, unlike the string indexer, which throws.
            if (Contexts.TryGetValue(key, out var context))
            {
                return context.CreateUI(_model!, columns, offset);
            }
            return null;
        }


        /// <summary>
        /// Summary:
        /// Refreshes the user interface for all controls by updating the UI based on the current model.
        /// </summary>
        public void RefreshUI()
        {
            // A context registered under several names is refreshed once per name.
            foreach (var context in Contexts.Values)
            {
                context.RefreshUI(_model!);
            }
        }

        /// <summary>
        /// Summary:
        /// Refreshes the user interface for a specified control.
        /// Parameters:
        /// - parent: The control whose name identifies the context.
        /// </summary>
        public void RefreshUI(Control parent)
        {
            string controlName = parent.Name;
            RefreshUI(controlName);
        }

        /// <summary>
        /// Summary:
        /// Refreshes the user interface for a specified control by name.
        /// Parameters:
        /// - key: The name of the control as a string.
        /// </summary>
        public void RefreshUI(string key)
        {
            if (Contexts.TryGetValue(key, out var context))
            {
                context.RefreshUI(_model!);
            }
        }

        /// <summary>
        /// Summary:
        /// Handles the property changed event and refreshes the dynamic data view UI accordingly.
        /// Parameters:
        /// - sender: The sender object.
        /// - e: The event arguments for the property changed event.
        /// </summary>
        public void DynamicDataView_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Refreshes every context regardless of which property changed.
            RefreshUI();
        }

        /// <summary>
        /// Summary:
        /// Handles the property changed event and refreshes the dynamic data view UI accordingly.
        /// Parameters:
        /// - sender: The sender object.
        /// - e: The event arguments for the property changed event.
        /// </summary>
        public void HandlePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Behaves the same as DynamicDataView_PropertyChanged.
            RefreshUI();
        }
    }
}
