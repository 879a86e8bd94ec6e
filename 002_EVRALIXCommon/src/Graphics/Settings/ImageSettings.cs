/*
 * Holds an output resolution and file name that a PropertyGrid edits, with Width and Height shown
 * only when a fixed resolution is picked. Setting Resolution parses its leading "WxH" text into
 * the width and height, raises PropertyChanged and refreshes the type descriptor. The
 * ICustomTypeDescriptor members then rebuild the property list with a new Browsable value for
 * Width and Height. GetResolutionSize and GetOutputSize parse again before answering, and
 * SaveSetting and ReadSetting store only the resolution text and file name under a key prefix.
 * ResolutionConverter gives the fixed list the grid offers.
 */
using EVRALIX.Common.SystemHelpers;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
using Screen = System.Windows.Forms.Screen;

namespace EVRALIX.Common.Graphics.Settings
{
    /// <summary>
    /// Represents settings for video recording, including resolution and file output configuration.
    /// </summary>
    public class ImageSettings : ICustomTypeDescriptor, INotifyPropertyChanged
    {
        /// <summary>
        /// "Screen Size" means no fixed size; width and height are then 0 and callers supply their
        /// own size.
        /// </summary>
        private string _resolution = "Screen Size";
        /// <summary>
        /// Must equal the first entry of ResolutionConverter's list exactly, since the setter and
        /// UpdateWidthAndHeight compare with a case-sensitive ==.
        /// </summary>
        private const string _defaulresolution = "Screen Size";
        private int _width;
        private int _height;

        /// <summary>
        /// Gets or sets the name of the output video file. This property is hidden from the grid.
        /// </summary>
        [Browsable(false)]
        [Display(Order = 1)]
        [Category("Settings")]
        [DisplayName("File Name")]
        [Description("Output file name for the video.")]
        public string FileName { get; set; } = "";

        /// <summary>
        /// Gets or sets the resolution of the video. This property is displayed in the property grid with a dropdown editor for standard resolutions.
        /// </summary>
        [Display(Order = 2)]
        [Category("Settings")]
        [DisplayName("Resolution")]
        [Description("Resolution of the video.")]
        [TypeConverter(typeof(ResolutionConverter))]
        public string Resolution
        {
            get => _resolution;
            set
            {
                // Setting the same text again raises no event and causes no refresh.
                if (_resolution != value)
                {
                    _resolution = value;
                    // Width and height are updated before PropertyChanged fires so handlers see
                    // matching values, and the refresh comes last so GetProperties re-reads the
                    // new Browsable state.
                    UpdateWidthAndHeight();
                    OnPropertyChanged(nameof(Resolution));
                    RefreshPropertyGrid();
                }
            }
        }



        /// <summary>
        /// Gets or sets the width of the video. This property is shown in the property grid unless the screen size is used.
        /// </summary>
        [Browsable(true)]
        [Display(Order = 3)]
        [Category("Settings")]
        [DisplayName("Width")]
        [Description("Width of the video.")]
        public int Width
        {
            get => _width;
            set
            {
                // Setting Width directly doesn't touch Resolution; the next Resolution change or
                // GetResolutionSize call may overwrite it.
                _width = value;
                OnPropertyChanged(nameof(Width));

            }
        }

        /// <summary>
        /// Gets or sets the height of the video. This property is shown in the property grid unless the screen size is used.
        /// </summary>
        [Browsable(true)]
        [Display(Order = 4)]
        [Category("Settings")]
        [DisplayName("Height")]
        [Description("Height of the video.")]
        public int Height
        {
            get => _height;
            set
            {
                _height = value;
                OnPropertyChanged(nameof(Height));
            }
        }
        /// <summary>
        /// Hidden from the grid and not stored by SaveSetting.
        /// </summary>
        [Browsable(false)]
        [Display(Order = 5)]
        [Category("Settings")]
        [DisplayName("Bound")]
        [Description("The bound of controls")]
        public Rectangle Bound { get; set; }

        private void UpdateWidthAndHeight()
        {
            // With "Screen Size" the size is cleared to 0x0 rather than parsed.
            if (Resolution == _defaulresolution)
            {
                _width = 0;
                _height = 0;
                return;
            }

            // Remove any text or extra characters in parentheses, and isolate the resolution part
            var resolutionParts = Resolution.Split(' ')[0].Split('x');

            // For "1920x1080 (Full HD)" the split gives "1920" and "1080"; text that doesn't parse
            // leaves the previous width and height.
            if (resolutionParts.Length == 2 &&
                int.TryParse(resolutionParts[0], out var width) &&
                int.TryParse(resolutionParts[1], out var height))
            {
                _width = width;
                _height = height;
            }
        }

        /// <summary>
        /// Refresh the property grid to reflect changes in width/height browsability.
        /// </summary>
        private void RefreshPropertyGrid()
        {
            // Refreshing drops cached descriptors so the grid calls GetProperties again and picks
            // up the new visibility.
            TypeDescriptor.Refresh(this);
        }

        /// <summary>
        /// These descriptor members defer to the type's static metadata; only GetProperties and
        /// GetPropertyOwner depend on this instance.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(typeof(ImageSettings));
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(typeof(ImageSettings));
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(typeof(ImageSettings));
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(typeof(ImageSettings));
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(typeof(ImageSettings));
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(typeof(ImageSettings));
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(typeof(ImageSettings), editorBaseType);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(typeof(ImageSettings));
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(typeof(ImageSettings), attributes);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Returning this makes the grid read and write values on this object.
            return this;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(new Attribute[0]);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // GetType() rather than typeof(ImageSettings) lets a subclass such as VideoSetting
            // list its own properties too.
            var properties = TypeDescriptor.GetProperties(GetType(), attributes);
            var dynamicProperties = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor prop in properties)
            {
                if (prop.Name == nameof(Width) || prop.Name == nameof(Height))
                {
                    // Determine browsable state based on resolution
                    bool makeBrowsable = Resolution != _defaulresolution;

                    // Modify BrowsableAttribute to enable/disable visibility
                    var modifiedAttributes = prop.Attributes
                        .OfType<Attribute>()
                        .ToList();
                    // Old Browsable attributes are removed first so only the newly computed one
                    // remains.
                    modifiedAttributes.RemoveAll(a => a is BrowsableAttribute);
                    modifiedAttributes.Add(new BrowsableAttribute(makeBrowsable));

                    // Wraps the original property with the new attributes; with "Screen Size"
                    // Width and Height get Browsable(false) and drop out of the grid.
                    dynamicProperties.Add(TypeDescriptor.CreateProperty(prop.ComponentType, prop, modifiedAttributes.ToArray()));
                }
                else
                {
                    dynamicProperties.Add(prop);
                }
            }

            return dynamicProperties;
        }



        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public System.Drawing.Size GetResolutionSize(System.Drawing.Size sizedefault)
        {
            // The caller's size is the answer when "Screen Size" is chosen.
            var size = new System.Drawing.Size(sizedefault.Width, sizedefault.Height); ;
            if (!string.Equals(Resolution, _defaulresolution, StringComparison.OrdinalIgnoreCase))
            {
                // Parses again because ReadSetting sets the resolution field without going through
                // the setter, which leaves width and height unparsed.
                UpdateWidthAndHeight();
                size = new System.Drawing.Size(_width, _height);
            }
            return size;
        }
        public System.Drawing.Size? GetOutputSize()
        {
            // Null tells the caller to keep its own size.
            if (!string.Equals(Resolution, _defaulresolution, StringComparison.OrdinalIgnoreCase))
            {
                UpdateWidthAndHeight();
                return new System.Drawing.Size(_width, _height);
            }
            return null;
        }
        public static Rectangle GetWindowsRect(Control ctl)
        {
            var pt = WinCapture.PointToCurrentScreen(ctl, Point.Empty); //location
            // Takes half of the width difference as the border on each side; for example Width 816
            // with client width 800 gives 8.
            var borderSize = (ctl.Width - ctl.ClientSize.Width) / 2;
            // The title bar is the height difference less one border; for example 489 against 450
            // with border 8 gives 31.
            var headerSize = ctl.Height - ctl.ClientSize.Height - borderSize;
            // Moves the point up and left from the client origin to the window's outer corner.
            pt.Offset(-borderSize, -headerSize);
            var pt2 = new Point(pt.X + ctl.Width, pt.Y + ctl.Height);
            var w2 = pt2.X - pt.X;
            var h2 = pt2.Y - pt.Y;
            return new Rectangle(pt.X, pt.Y, w2, h2);

        }
        public virtual void SaveSetting(string prefix ="Animation.")
        { 
            // Width and height are not stored; they come back from the resolution text when it is
            // parsed.
            CommonLib.SetTempValue($"{prefix}Resolution", _resolution);
            CommonLib.SetTempValue($"{prefix}FileName", FileName);
        }
        public virtual void ReadSetting(string prefix = "Animation.")
        {
            // Written to the field, not the property, so no PropertyChanged or grid refresh
            // happens and width and height are only parsed later.
            _resolution = CommonLib.GetTempValueOrDefault($"{prefix}Resolution", _defaulresolution);
            FileName= CommonLib.GetTempValueOrDefault($"{prefix}FileName", "");
        }
       
    }

    /// <summary>
    /// Gives the Resolution property its dropdown of fixed choices.
    /// </summary>
    public class ResolutionConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive values make the grid offer only the list, so Resolution edited there is
            // always one of these entries.
            return true;
        }

        /// <summary>
        /// Every entry except "Screen Size" starts with "WxH" before a space, which is the form
        /// UpdateWidthAndHeight parses.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // List of standard resolutions
            return new StandardValuesCollection(new[]
            {
                "Screen Size",
                "640x480 (SD)",
                "1280x720 (HD)",
                "1920x1080 (Full HD)",
                "2560x1440 (UHD)",
                "3840x2160 (4K)"
            });
        }
    }
}
