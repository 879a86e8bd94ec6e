/*
 * Builds the controls for a model object by reflecting over its public instance members and asking
 * ControlFactoryCreator for a control for each member with a UiElementAttribute. Each control is
 * then passed through the ControlFilters for its Enabled state, given a label and units label, and
 * wrapped in a ControlInfo. Group-box members are filled by recursing into the nested model, or by
 * handing off to the nested object's own DynamicDataView. Controls that share a Category are
 * gathered into group boxes, and WrapControlsInTable lays rows out three grid columns at a time
 * (label, control, units). RegisterEventHandler and InsertControl must be called before
 * CreateControls for their effect to appear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.ComponentModelHelpers;
using EVRALIX.Common.DataView;
using EVRALIX.Common.SystemHelpers;

namespace Common.Windows.DataView
{
    public class DynamicControlProvider
    {
        /// <summary>
        /// Keyed by model member name; ProcessMember attaches the list when a control is built for
        /// a member of that name, so one entry applies to a same-named member at any nesting level.
        /// </summary>
        private readonly Dictionary<string, List<(string eventName, Delegate handler)>> _eventHandlers = new();
        /// <summary>
        /// Controls added by hand through InsertControl; they are added to the list on every
        /// top-level CreateControls call and are not rebuilt.
        /// </summary>
        private readonly HashSet<ControlInfo> _additionalControls = new();
        private List<ColumnStyle> _columnStyles = new();
        private List<ControlInfo>? _controlInfoList;
        /// <summary>
        /// Above zero while CreateControls is recursing into a nested model, so inserted controls
        /// are added only once, at the outermost level.
        /// </summary>
        private int _nestingDepth;
        public readonly List<ControlFilter> ControlFilters;
        private Padding _padding;
        public int DeviceDpi { get; set; } = 96; // defaults to 96 but hopefully will be changed

        public DynamicControlProvider(List<ControlFilter> controlFilters, Padding controlPadding = default)
        {
            ControlFilters = controlFilters;
            _padding = controlPadding;
        }

        public float DeviceDpiScale => DynamicDataView.GetScalingRatio();

        /// <summary>
        /// The last call's grouped list is kept for GetControls; a nested call also sets it, but
        /// the outer call finishes afterwards and overwrites it.
        /// </summary>
        public List<ControlInfo> CreateControls<T>(T modelInstance) where T : class
        {
            var members = modelInstance.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance);
            var controlList = new List<ControlInfo>();

            for (int i = 0; i < members.Length; i++)
            {
                // The member's index is passed as the fallback sort order for members without a
                // DisplayOrder attribute.
                ProcessMember(members[i], modelInstance, controlList, i);
            }

            if (_nestingDepth == 0)
            {
                UpdateAdditionalControls(modelInstance);

                controlList.AddRange(_additionalControls);
            }
            // Sorted here and again at return because grouping puts all category boxes ahead of
            // ungrouped controls.
            controlList = controlList.OrderBy(c => c.Order).ToList();

            var groupedControls = GroupControls(controlList);
            _controlInfoList = groupedControls;

            return groupedControls.OrderBy(c => c.Order).ToList();
        }

        /// <summary>
        /// A member yields nothing when it has no UiElementAttribute, when its factory leaves
        /// Control null, or when a filter with HideDisabled rejects it.
        /// </summary>
        private void ProcessMember<T>(MemberInfo member, T modelInstance, List<ControlInfo> controlList, int index) where T : class
        {
            var attribute = GetUiElementAttribute(member);
            if (attribute == null) return;

            var controlFactory = ControlFactoryCreator.CreateFactory(member, attribute);
            controlFactory.CreateControl(modelInstance);
            if (controlFactory.Control == null) return;

            if (_eventHandlers.ContainsKey(member.Name))
            {
                controlFactory.AttachEventHandlers(_eventHandlers[member.Name]);
            }

            var controlInfo = new ControlInfo
            {
                Description = member.GetCustomAttribute<DescriptionAttribute>()?.Description,
                Category = member.GetCustomAttribute<CategoryAttribute>()?.Category,
                Order = GetDisplayOrder(member, index),
                Control = controlFactory.Control
            };

            var enabled = true;
            // Filters run in list order and each result replaces enabled; if a filter that hides
            // disabled controls returns false, the member is dropped before it reaches
            // controlList.
            foreach (var attributeFilter in ControlFilters)
            {
                enabled = attributeFilter.ShouldEnableControl(attribute, member);
                if (attributeFilter.HideDisabled && !enabled)
                {
                    return;
                }
            }
            controlFactory.Control.Enabled = enabled;

            // The group box gets its contents here, after filtering, so a hidden group box never
            // builds its nested model.
            if (attribute.ControlType == "groupbox")
            {
                var containerTable = HandleUiElements(member, modelInstance, controlFactory);
                controlFactory.Control.Controls.Add(containerTable);
            }

            AddControlToList(controlList, member, attribute, controlInfo);
        }

        /// <summary>
        /// Inserted controls have no member or attribute, so only the control-based filter overload
        /// is used; filters built without a control function return true.
        /// </summary>
        private void UpdateAdditionalControls<T>(T modelInstance) where T : class
        {
            foreach (var controlInfo in _additionalControls)
            {
                foreach (var attributeFilter in ControlFilters)
                    controlInfo.Control.Enabled = attributeFilter.ShouldEnableControl(controlInfo.Control, modelInstance);
            }
        }

        /// <summary>
        /// Example: category "Limits" holding controls with orders 3 and 7 becomes one group box
        /// with order 3; controls with no category pass through unchanged.
        /// </summary>
        private List<ControlInfo> GroupControls(List<ControlInfo> controlList)
        {
            var groupedControls = controlList
                .Where(c => c.Category != null)
                .GroupBy(c => c.Category!)
                .Select(group => new ControlInfo
                {
                    Label = null,
                    Control = CreateGroupBox(group.Key, group.ToList()),
                    Category = group.Key,
                    Order = group.Min(c => c.Order)
                })
                .ToList();

            // Ungrouped controls are appended after all group boxes, so the caller's later sort by
            // Order puts them back in place.
            groupedControls.AddRange(controlList.Where(c => c.Category == null));

            return groupedControls;
        }

        private UiElementAttribute? GetUiElementAttribute(MemberInfo member)
        {
            return (UiElementAttribute?)member.GetCustomAttributes(typeof(UiElementAttribute), false).FirstOrDefault();
        }

        private int GetDisplayOrder(MemberInfo member, int declarationOrder)
        {
            var displayOrderAttribute = member.GetCustomAttribute<DisplayOrder>();
            // A DisplayOrder attribute overrides declaration position; equal orders keep their
            // relative order because OrderBy is a stable sort.
            return displayOrderAttribute?.Order ?? declarationOrder;
        }

        private void AddControlToList(List<ControlInfo> controlList, MemberInfo member, UiElementAttribute attribute, ControlInfo controlInfo)
        {
            // Group boxes get no side labels; the null Label makes WrapControlsInTable span them
            // across all three grid columns of their row.
            if (controlInfo.Control is not GroupBox)
            {
                controlInfo.Control.Margin = new Padding(2, 4, 0, 4);
                var label = new Label
                {
                    Text = attribute.Label,
                    AutoSize = true,
                    Anchor = AnchorStyles.Right,
                    Margin = new Padding(8, 4, 0, 4)
                };

                var unitsLabel = new Label
                {
                    Text = attribute.Units,
                    AutoSize = true,
                    Anchor = AnchorStyles.Left,
                    Margin = new Padding(0, 4, 4, 4)
                };
                controlInfo.UnitsLabel = unitsLabel;
                controlInfo.Label = label;
                controlList.Add(controlInfo);
            }
            else
            {
                controlInfo.Label = null;
                controlList.Add(controlInfo);
            }
        }

        /// <summary>
        /// The default order of int.MaxValue sorts an inserted control after all model members; a
        /// non-null category puts it inside that category's group box.
        /// </summary>
        public void InsertControl(Control control, string labelText, string unitsText, string category, int order = int.MaxValue)
        {
            control.Anchor = AnchorStyles.Left;
            var controlInfo = new ControlInfo
            {
                Control = control,
                Label = new Label
                {
                    Text = labelText,
                    AutoSize = true,
                    Anchor = AnchorStyles.Right,
                    Margin = new Padding(4, 4, 0, 4)
                },
                UnitsLabel = new Label
                {
                    Text = unitsText,
                    AutoSize = true,
                    Anchor = AnchorStyles.Left,
                    Margin = new Padding(0, 4, 4, 4)
                },
                Category = category,
                Order = order
            };
            _additionalControls.Add(controlInfo);
        }

        /// <summary>
        /// Only the pending list changes; a control already placed in a built UI stays there until
        /// the UI is rebuilt with CreateControls.
        /// </summary>
        public bool RemoveControl(Guid controlId)
        {
            var controlInfo = _additionalControls.FirstOrDefault(c => c.Id == controlId);
            if (controlInfo != null)
            {
                _additionalControls.Remove(controlInfo);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the table to put inside a group box, or null when the member is not a property
        /// or its value is null.
        /// </summary>
        private TableLayoutPanel? HandleUiElements<T>(MemberInfo member, T modelInstance, ControlFactory controlFactory) where T : class
        {
            if (member is PropertyInfo pi)
            {
                // A nested object that carries its own data view builds its UI through that view's
                // "default" context rather than through this provider, so its own filters and
                // settings apply.
                if (ReflectionHelper.MemberImplementsInterface(member, typeof(IDataViewContainer)))
                {
                    var viewModel = (pi.GetValue(modelInstance) as IDataViewContainer);
                    if (viewModel != null)
                    {
                        var dynamicView = viewModel.DataView.AsDynamic();
                        dynamicView["default"].ParentControl = controlFactory.Control;
                        // The group box's left padding is passed as the column offset, which
                        // narrows the first label column of the nested table by the same amount.
                        int offset = controlFactory.Control.Padding.Left;
                        return (TableLayoutPanel)dynamicView.CreateUI("default", 1, offset)!;
                    }
                }
                else
                {
                    var nestedModel = pi.GetValue(modelInstance);
                    if (nestedModel == null) return null;
                    List<ControlInfo> nestedControls;
                    // The try/finally restores the depth even if the nested build throws, so later
                    // top-level calls still add the inserted controls.
                    _nestingDepth++;
                    try
                    {
                        nestedControls = CreateControls(nestedModel);
                    }
                    finally
                    {
                        _nestingDepth--;
                    }
                    return WrapControlsInTable(nestedControls);
                }
            }
            return null;
        }

        private BufferedGroupBox CreateGroupBox(string category, List<ControlInfo> controls)
        {
            var groupBox = new BufferedGroupBox
            {
                Text = category,
                Dock = DockStyle.Fill,
                AutoSize = true,
                Margin = new Padding(4, 8, 4, 8)
            };

            // Category tables use one logical column and an offset of 4, so the label column is
            // 216 units wide before DPI scaling.
            var table = WrapControlsInTable(controls, 1, 4);
            groupBox.Controls.Add(table);

            return groupBox;
        }

        /// <summary>
        /// Each logical column takes three grid columns; controls fill rows left to right and wrap
        /// to the next row after numColumns entries.
        /// </summary>
        public BufferedTableLayoutPanel WrapControlsInTable(List<ControlInfo> controls, int numColumns = 1, int offset = 0)
        {
            int columnOffset = offset;
            // Ceiling division: 5 controls in 2 columns give (5 + 2 - 1) / 2 = 3 rows; an empty
            // list gives 0 rows.
            int rowCount = (controls.Count + numColumns - 1) / numColumns;
            var tableLayoutPanel = new BufferedTableLayoutPanel
            {
                RowCount = rowCount,
                ColumnCount = numColumns * 3,
                Dock = DockStyle.Fill,
                Margin = new Padding(4, 4, 4, 4), // Slightly removing margin of controls to decrease dialog size.
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                AutoScroll = false
            };


            for (int i = 0; i < tableLayoutPanel.RowCount; i++)
            {
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            for (int i = 0; i < tableLayoutPanel.ColumnCount; i += 3)
            {
                // Widths are fixed and scaled by DPI: at 1.5 scale with offset 0 the columns are
                // 330, 330 and 105 pixels wide.
                tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, (220-columnOffset)*DeviceDpiScale));
                tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 220f*DeviceDpiScale));
                tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70f*DeviceDpiScale));
            }
            int row = 0, column = 0;

            foreach (var controlInfo in controls.OrderBy(c => c.Order))
            {
                // The wrap happens before placing, so the first control stays at row 0 and the
                // (numColumns + 1)th starts row 1.
                if (column >= numColumns)
                {
                    column = 0;
                    row++;
                }
                int properColumn = column * 3;

                // A ControlInfo with no label, such as a group box or category box, takes the
                // whole three-column slot.
                if (controlInfo.Label == null)
                {
                    tableLayoutPanel.Controls.Add(controlInfo.Control, properColumn, row);
                    tableLayoutPanel.SetColumnSpan(controlInfo.Control, 3);
                }
                else
                {
                    tableLayoutPanel.Controls.Add(controlInfo.Label, properColumn, row);
                    tableLayoutPanel.Controls.Add(controlInfo.Control, properColumn + 1, row);
                    tableLayoutPanel.Controls.Add(controlInfo.UnitsLabel, properColumn + 2, row);
                }
                column++;
            }

            AttachTooltipHandlers(tableLayoutPanel, controls);

            return tableLayoutPanel;
        }

        /// <summary>
        /// One ToolTip is shared by the table; it is driven by mouse moves over the container,
        /// which finds the child under the pointer and matches it against the ControlInfo list.
        /// </summary>
        private void AttachTooltipHandlers(Control container, List<ControlInfo> controls)
        {
            var tooltip = new ToolTip
            {
                InitialDelay = 500,
            };

            container.MouseMove += (sender, e) =>
            {
                var ctrl = container.GetChildAtPoint(e.Location);
                if (ctrl != null)
                {
                    var offset = new Point(e.Location.X + 10, e.Location.Y + 10);
                    // Only input controls match, because the match is on ControlInfo.Control;
                    // hovering a label or units label shows nothing.
                    var correspondingControl = controls.FirstOrDefault(c => c.Control == ctrl);
                    if (correspondingControl != null && !string.IsNullOrEmpty(correspondingControl.Description))
                    {
                        // Shown 10 pixels down and right of the pointer for 5000 ms, only when the
                        // description is not empty.
                        tooltip.Show(correspondingControl.Description, container, offset, 5000);
                    }
                }
            };

            container.MouseLeave += (sender, e) =>
            {
                tooltip.Hide(container);
            };
        }

        public void StoreColumnStyle(BufferedTableLayoutPanel tableLayoutPanel)
        {
            foreach (ColumnStyle style in tableLayoutPanel.ColumnStyles)
            {
                _columnStyles.Add(style);
            }
        }

        /// <summary>
        /// Several handlers may pile up under one property name; they are attached in registration
        /// order the next time its control is built.
        /// </summary>
        public void RegisterEventHandler(string propertyName, string eventName, Delegate handler)
        {
            if (!_eventHandlers.ContainsKey(propertyName))
            {
                _eventHandlers[propertyName] = new List<(string eventName, Delegate handler)>();
            }

            _eventHandlers[propertyName].Add((eventName, handler));
        }

        /// <summary>
        /// Null until CreateControls has run once; afterwards it holds the grouped list from the
        /// last completed call.
        /// </summary>
        public List<ControlInfo>? GetControls()
        {
            return _controlInfoList;
        }
    }
}
