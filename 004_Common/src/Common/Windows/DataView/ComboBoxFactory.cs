/*
 * Builds a drop-down-list ComboBox for one property of a model object and writes the user's choice
 * back into that property. Items come from the attribute's fixed ComboBoxItems when given.
 * Otherwise they come from the property converter's standard values, with a blank first entry when
 * AllowEmpty is set. CreateControl fills and preselects the box before BindControl attaches the
 * write-back handler, so the initial selection does not set the property.
 */
using EVRALIX.Common.ComponentModelHelpers;
using EVRALIX.Common.DataView;
using System.ComponentModel;
using System.Reflection;

namespace Common.Windows.DataView
{
    public class ComboBoxFactory : ControlFactory
    {
        // created to pass type conversion data into CustomTypeDescriptorContext
        private PropertyInfo _propertyInfo;
        /// <summary>
        /// Only properties are accepted, because values are read and written through PropertyInfo.
        /// Fields and other members throw ArgumentException.
        /// </summary>
        public ComboBoxFactory(MemberInfo memberInfo, UiElementAttribute uiElementAttribute)
            : base(memberInfo, uiElementAttribute)
        {
            if (memberInfo is not PropertyInfo propInfo)
            {
                throw new ArgumentException("ComboBoxFactory requires a PropertyInfo.", nameof(memberInfo));
            }
            _propertyInfo = propInfo;
        }
        public override void CreateControl(object modelInstance)
        {
            // Read-only properties are still shown, but the box is disabled.
            _control = new ComboBox
            {
                 Width = GetScaledWidth(_uiElementAttribute.Width),
                Height = _uiElementAttribute.Height,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Enabled = _propertyInfo.CanWrite,
            };
            // populating combo box items
            if (_uiElementAttribute.ComboBoxItems != null) // if there are items specified in the attribute, use those
            {
                var comboBox = (ComboBox)_control;
                comboBox.Items.AddRange(_uiElementAttribute.ComboBoxItems);
                var currentValue = _propertyInfo.GetValue(modelInstance);
                if (currentValue != null)
                {
                    // Fixed items are matched as text. If no item equals the value's ToString,
                    // nothing is selected.
                    comboBox.SelectedItem = currentValue.ToString();
                }
            }
            else // else we want to generate the comboboxes dynamically, useful for to populate items based on enumerations or a combination of both
            {
                try
                {
                    var comboBox = (ComboBox)_control;
                    TypeConverter typeConverter = GetConverter();
                    var context = new CustomTypeDescriptorContext(_propertyInfo, modelInstance);
                    // A converter with no standard values yields an empty list instead of null.
                    var itemsList = typeConverter.GetStandardValues(context)?.OfType<object>().ToList() ?? new List<object>();
                    if (_uiElementAttribute.AllowEmpty)
                    {
                        // The blank entry sits at index 0 and is later written back as null.
                        comboBox.Items.Add(string.Empty);
                    }
                    comboBox.Items.AddRange(itemsList.ToArray());
                    comboBox.DisplayMember = "Name";
                    var currentValue = _propertyInfo.GetValue(modelInstance);
                    if (currentValue != null)
                    {
                        // currentValue is the actual enum value e.g. "LevelType.graded"
                        comboBox.SelectedItem = currentValue;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only written to the console. The box keeps whatever items were
                    // added before the failure and is still bound.
                    Console.WriteLine(ex);
                }
                
            }
            BindControl(_control, modelInstance);
            SetToolTip(_control);
        }
        /// <summary>
        /// The converter and context are created once and captured by the handler for every later
        /// change.
        /// </summary>
        protected override void BindControl(Control control, object modelInstance)
        {
            var comboBox = (ComboBox)control;
            var converter = GetConverter();
            var context = new CustomTypeDescriptorContext(_propertyInfo, modelInstance);
            comboBox.SelectedIndexChanged += (sender, args) =>
            {
                try
                {
                    if (_uiElementAttribute.AllowEmpty && string.IsNullOrWhiteSpace(comboBox.SelectedItem.ToString()))
                    {
                        _propertyInfo.SetValue(modelInstance, null);
                        return;
                    }
                    // The item is round-tripped through its text. For example, an enum member
                    // shows its name, and the converter parses that name back into the value.
                    var value = converter.ConvertFromString(context, comboBox.SelectedItem.ToString());
                    _propertyInfo.SetValue(modelInstance, value);
                }
                catch (Exception ex)
                {
                    // On a conversion or set failure the property keeps its previous value.
                    MessageBox.Show($"Invalid value for {_propertyInfo.Name}. Error: {ex.Message}");
                }
            };
        }
    }
}
