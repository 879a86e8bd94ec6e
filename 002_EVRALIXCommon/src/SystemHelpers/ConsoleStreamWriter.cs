/*
 * Routes written text into a WinForms ListBox line by line. Characters build up until '\n', and
 * then the whole line is added as a list item on the control's thread. CountingReader counts each
 * ReadLine call, so LineNumber is 1 after the first read, and it still goes up on the call that
 * returns null at end of stream.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace EVRALIX.Common.SystemHelpers
{
    public class ConsoleStreamWriter : TextWriter
    {
        ListBox m_output = null;
        StringBuilder m_content = new StringBuilder();

        public ConsoleStreamWriter(ListBox output)
        {
            m_output = output;
        }

        public override void Write(char value)
        {
            base.Write(value);
            m_content.Append(value);
            // The added item keeps its trailing '\n', and its '\r' too when Windows line endings
            // are written.
            if (value == '\n')
            {
                Action t = new Action(() => {m_output.Items.Add(m_content.ToString());} );
                // Invoke runs the add on the UI thread and waits for it. The lambda reads
                // m_content, so the buffer is replaced only after the add has finished.
                m_output.Invoke(t);
                m_content = new StringBuilder();
            }
        }

        public override System.Text.Encoding Encoding
        {
            get { return System.Text.Encoding.UTF8; }
        }
    }

    public class CountingReader : System.IO.StreamReader
    {
        private int m_linenumber;
        public int LineNumber => m_linenumber;

        public CountingReader(Stream stream) : base(stream) { }

        public override string ReadLine()
        {
            m_linenumber++;
            return base.ReadLine();
        }
    }
}
