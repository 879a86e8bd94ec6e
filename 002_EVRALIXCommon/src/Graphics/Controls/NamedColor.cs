using System;
using System.Drawing;

namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// NamedColor structure is used by the <see cref="ColorListBox"/>
    /// </summary>
    public struct NamedColor
    {
        private string m_Name;
        private System.Drawing.Color m_Color;

        #region Static Methods

        /// <summary>
        /// From a given color, retrieve the displayable name of the color. Opaque black, red,
        /// green, blue and orange get their name; any other color is returned as its
        /// R, G, B string.
        /// </summary>
        public static string GetColorName(Color color)
        {
            // Any alpha below 255 skips the name table, so a half-transparent red is shown as
            // "255, 0, 0" rather than "Red".
            if (color.A != 255)
                return GetFormattedColorString(color);

            if (color.R == 0 && color.G == 0 && color.B == 0)
                return "Black";
            else if (color.R == 0xFF && color.G == 0 && color.B == 0)
                return "Red";
            else if (color.R == 0 && color.G == 255 && color.B == 0)
                return "Green";
            else if (color.R == 0 && color.G == 0 && color.B == 255)
                return "Blue";
            else if (color.R == 255 && color.G == 102 && color.B == 0) // FF6600
                return "Orange";
            else
                return GetFormattedColorString(color);
        }

        /// <summary>
        /// Gets a formatted string for the given color in the format "R, G, B".
        /// The alpha coordinate is not included.
        /// </summary>
        public static string GetFormattedColorString(Color color)
        {
            // Example: Color.FromArgb(128, 10, 20, 30) gives "10, 20, 30". Two colours that differ
            // only in alpha give the same string.
            return color.R.ToString() + ", " + color.G.ToString() + ", " + color.B.ToString();
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor initializes instance of <see cref="NamedColor"/>
        /// </summary>
        public NamedColor(Color color, string name)
        {
            m_Color = color;
            m_Name = name;
        }
        #endregion // Constructor

        #region Properties
        /// <summary>
        /// Color value
        /// </summary>
        public Color Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>
        /// Color name
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        #endregion // Properties

        #region Public Overrides

        /// <summary>
        /// Returns a Display string of the Color
        /// </summary>
        public override string ToString()
        {
            // A null or empty name falls through to the known-colour name, and then to the "R, G,
            // B" string.
            if (!String.IsNullOrEmpty(m_Name))
                return m_Name;
            else if (m_Color.IsKnownColor)
                return m_Color.ToKnownColor().ToString();
            else
            {
                return NamedColor.GetFormattedColorString(m_Color);
            }
        }

        #endregion // Public Overrides
    }
}
