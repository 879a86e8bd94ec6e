using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// Shows a red error marker next to an invalid map cell and a yellow warning marker
    /// next to a valid but suspicious one.
    ///
    /// <para>
    /// Errors go to the given ErrorProvider. Warnings go to a second provider that shows
    /// a warning icon and never blinks. A control shows at most one of the two markers;
    /// a blank message removes the marker.
    /// </para>
    /// </summary>
    public class CellValidationFeedback
    {
        private readonly ErrorProvider m_error;
        private readonly ErrorProvider m_warning;

        private const int WarningIconSize = 16;

        /// <summary>
        /// Built once and shared by every instance.
        /// </summary>
        private static readonly Icon WarningIcon = CreateWarningIcon(WarningIconSize);

        private static Icon CreateWarningIcon(int size)
        {
            // Draws the system warning icon at 16x16 and turns it into an Icon.
            using (var bitmap = new Bitmap(size, size))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    g.DrawIcon(SystemIcons.Warning, new Rectangle(0, 0, size, size));
                }

                // GetHicon makes a separate icon handle, so the bitmap can be disposed afterwards.
                return Icon.FromHandle(bitmap.GetHicon());
            }
        }

        /// <summary>
        /// Creates the warning provider next to the given error provider.
        ///
        /// <para>
        /// owner is the container control the warning provider is attached to; container,
        /// when given, owns the warning provider.
        /// </para>
        /// </summary>
        public CellValidationFeedback(ContainerControl owner, ErrorProvider error, IContainer container)
        {
            m_error = error;
            // When a container is given, the warning provider is disposed along with it.
            m_warning = container != null ? new ErrorProvider(container) : new ErrorProvider();
            // The provider places its icons within the owner's layout.
            m_warning.ContainerControl = owner;
            m_warning.Icon = WarningIcon;

            // Warnings never blink.
            m_warning.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public void SetError(Control control, string message)
        {
            // An error replaces any warning on the same control.
            if (!string.IsNullOrEmpty(message)) m_warning.SetError(control, "");

            m_error.SetError(control, message);
        }

        public void SetWarning(Control control, string message)
        {
            // A warning removes the error, and a blank warning clears only the warning.
            if (!string.IsNullOrEmpty(message)) m_error.SetError(control, "");

            m_warning.SetError(control, message);
        }

        public void Clear(params Control[] controls)
        {
            // Called with no controls, this does nothing.
            foreach (var control in controls)
            {
                m_error.SetError(control, "");
                m_warning.SetError(control, "");
            }
        }

        public void ClearAll()
        {
            // Clears every control marked through either provider, not just the ones passed to
            // Clear.
            m_error.Clear();
            m_warning.Clear();
        }
    }
}
