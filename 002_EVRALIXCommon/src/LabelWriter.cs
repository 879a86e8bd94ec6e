/*
 * Shows the latest complete line of text written to this writer in a WinForms label. Characters
 * collect in a buffer. Each newline moves the buffer into the label, starts a new buffer and pumps
 * pending UI messages so the label repaints at once.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace EVRALIX.Common
{
    public class LabelWriter : TextWriter
    {
        private Label m_label;
        public LabelWriter(Label label) {
            m_label = label;
        }
        delegate void m_SetListBox(string val);
        StringBuilder content = new StringBuilder();
        public override void Write(char value) {
            base.Write(value);
            if (value == '\n') {
                m_label.Text = content.ToString();
                content = new StringBuilder();
                m_label.Invalidate();
                Application.DoEvents();
            }
            else if (value != '\r') {
                content.Append(value);
            }
        }

        public override Encoding Encoding {
            get { return Encoding.UTF8; }
        }
    }
}
