// Stand-in for the TinyMCE editor control. The original hosts the TinyMCE HTML editor (a
// JavaScript library) in a browser control; neither the script nor a browser engine is available
// here, so this control edits the HTML as source text in a text box.
using System;
using System.Windows.Forms;

namespace EVRALIX.Controls
{
    /// <summary>
    /// Edits an HTML document. HtmlContent is null until CreateEditor has made the editor.
    /// </summary>
    public class TinyMCE : UserControl
    {
        private TextBox m_editor;
        private string m_pending = "";

        /// <summary>
        /// Makes the editor and loads the content set so far.
        /// </summary>
        public void CreateEditor()
        {
            if (m_editor != null) return;
            m_editor = new TextBox();
            m_editor.Multiline = true;
            m_editor.ScrollBars = ScrollBars.Both;
            m_editor.WordWrap = false;
            m_editor.AcceptsReturn = true;
            m_editor.AcceptsTab = true;
            m_editor.Dock = DockStyle.Fill;
            m_editor.Text = m_pending;
            Controls.Add(m_editor);
        }

        /// <summary>
        /// The document. Set before CreateEditor, it is kept and loaded when the editor is made.
        /// </summary>
        public string HtmlContent
        {
            get { return m_editor == null ? null : m_editor.Text; }
            set
            {
                m_pending = value ?? "";
                if (m_editor != null) m_editor.Text = m_pending;
            }
        }
    }
}
