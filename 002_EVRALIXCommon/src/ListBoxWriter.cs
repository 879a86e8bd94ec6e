/*
 * Turns each completed line of text into a timestamped ComboboxItem at the end of a WinForms list
 * box. Write buffers characters under a lock. On a newline it hands the line to SetListBoxText:
 * through BeginInvoke when called off the UI thread, or directly on it. SetListBoxText checks the
 * thread again before it changes the list, limits the list's size, scrolls to the newest item and
 * raises OnItemAdded.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace EVRALIX.Common
{
    public class ListBoxWriter : TextWriter
    {
        delegate void m_SetListBox(string val);
        /// <summary>
        /// Guards the content buffer, since Write may be called from several threads at once.
        /// </summary>
        readonly object contentLock = new object();
        ListBox list;
        StringBuilder content = new StringBuilder();
        string logContent = "";
        /// <summary>Called on the UI thread with each item just added to the list.</summary>
        public Action<ComboboxItem> OnItemAdded;

        public ListBoxWriter(ListBox list) {
            this.list = list;
        }

        void SetListBoxText(string text) {
            // Lines written before the list is on a parent control, or after it is taken off, are
            // dropped.
            if (list != null && list.Parent != null) {
                Action action = () => {
                    // Keeps the list at no more than 32000 items by dropping the oldest one before
                    // each add.
                    if (list.Items.Count >= 32000) {
                        list.Items.RemoveAt(0);
                    }
                    var item = new ComboboxItem(text, DateTime.Now);
                    list.Items.Add(item);
                    OnItemAdded?.Invoke(item);
                    // Scrolls so the line just added is visible.
                    list.TopIndex = list.Items.Count - 1;
                    list.Refresh();
                };
                if (list.InvokeRequired) {
                    list.Invoke(action);
                }
                else
                    action();
            }
        }
        /// <summary>
        /// Writes logContent to the work log file under the local application data folder,
        /// replacing any earlier file. Nothing is written if the folder cannot be created.
        /// </summary>
        void WriteLogFile() {
            string pfn = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            pfn = Path.Combine(pfn, @"EVRALIX\EEMS", "Logs");
            string logfile = Path.Combine(pfn, CommonLib.WorkLogFileName);
            if(!CommonLib.CreateDirectory(pfn))
            {
                return;
            }
            using (StreamWriter fo = new StreamWriter(logfile)) {
                fo.Write(logContent);
            }
        }

        public override void Write(char value) {
            lock (contentLock) {
                base.Write(value);
                // The newline is kept in the text of the list item.
                content.Append(value);
                if (value == '\n') {
                    string txt = content.ToString();
                    if (list.InvokeRequired) {
                        m_SetListBox _cb = new m_SetListBox(SetListBoxText);
                        list.BeginInvoke(_cb, new Object[] { txt });
                    }
                    else
                        SetListBoxText(txt);

                    content = new StringBuilder();
                }
            }
        }
        /// <summary>
        /// Mono's X11 error handler writes its report with this overload from inside an Xlib call,
        /// where adding to the list paints it and deadlocks; that report is posted to the message loop.
        /// </summary>
        public override void WriteLine(string format, object arg0, object arg1) {
            // BeginInvoke needs a window handle, so an X11 report that arrives before the handle
            // exists is written directly, like every other message.
            if (format != null && format.StartsWith("X11 Error") && list.IsHandleCreated)
                list.BeginInvoke(new Action(() => base.WriteLine(format, arg0, arg1)));
            else
                base.WriteLine(format, arg0, arg1);
        }
        public override Encoding Encoding {
            get { return Encoding.UTF8; }
        }
    }
}
