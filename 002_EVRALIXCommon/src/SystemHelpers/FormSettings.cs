/*
 * Saves and restores the values of a form's input controls through one ini file per form.
 * SaveSettings writes a section header named after the form, and WriteValues then walks the
 * control tree, writing a Name.Value line for each text box, check box, radio button, combo box,
 * list box or numeric box. LoadSettings opens the same file with IniFile, and ReadValues walks the
 * tree again with the same recursion rule, reading each key. Keys carry only the control's Name,
 * not its container, so same-named controls in different containers share one key.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers
{
    public static class FormSettings
    {
        /// <summary>
        /// Each form gets its own file, named after form.Name, under
        /// LocalApplicationData\EVRALIX\EEMS\Forms; forms with the same Name share one file.
        /// </summary>
        public static void SaveSettings(this Form form)
        {
            string section = form.Name;
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            folder = Path.Combine(folder, @"EVRALIX\EEMS", "Forms");
            // When the folder can't be created, nothing is saved.
            if (!CommonLib.CreateDirectory(folder)) return;
            string fileName = Path.Combine(folder, form.Name + ".ini");

            // The file is rewritten from scratch on each save, so keys for controls no longer on
            // the form are dropped.
            using (StreamWriter fo = new StreamWriter(fileName))
            {
                fo.WriteLine("[{0}]", section);
                WriteValues(fo, form);
            }
        }

        public static void LoadSettings(this Form form)
        {
            string section = form.Name;
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string fileName = Path.Combine(folder, @"EVRALIX\EEMS", "Forms", form.Name + ".ini");
            // With no saved file, the form keeps its designer values.
            if (!File.Exists(fileName)) return;

            using (IniFile fi = new IniFile(fileName))
            {
                ReadValues(fi, section, form);
            }
        }

        public static void WriteValues(StreamWriter fo, Control control)
        {
            string format = "{0}.Value={1}";

            foreach (Control c in control.Controls)
            {
                // Containers are searched rather than saved. NumericUpDown is excluded here
                // because it reports child controls of its own, yet must be saved as a single
                // value.
                if (c.HasChildren && !(c is NumericUpDown))
                {
                    WriteValues(fo, c);
                    continue;
                }

                if (c is TextBox)
                {
                    TextBox tb = (TextBox)c;
                    // Each line of a multi-line value is written under its own key, so the
                    // one-key-per-line ini layout holds.
                    string[] lines = tb.Text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
                    fo.WriteLine(format, tb.Name, lines[0]);
                    // For the text "a\r\nb" this writes Value=a, Lines=2 and Line1=b; a
                    // single-line value writes no Lines key.
                    if (lines.Length > 1) fo.WriteLine("{0}.Lines={1}", tb.Name, lines.Length);
                    for (int i = 1; i < lines.Length; i++) fo.WriteLine("{0}.Line{1}={2}", tb.Name, i, lines[i]);
                }
                else if (c is CheckBox)
                {
                    CheckBox tb = (CheckBox)c;
                    // Booleans are stored as 1 or 0.
                    fo.WriteLine(format, tb.Name, tb.Checked ? 1 : 0);
                }
                else if (c is RadioButton)
                {
                    RadioButton tb = (RadioButton)c;
                    fo.WriteLine(format, tb.Name, tb.Checked ? 1 : 0);
                }
                else if (c is ComboBox)
                {
                    ComboBox tb = (ComboBox)c;
                    // Only the index is stored, so after the item list changes the restored choice
                    // is whatever item sits at that position; -1 means nothing selected.
                    fo.WriteLine(format, tb.Name, tb.SelectedIndex);
                }
                else if (c is ListBox)
                {
                    ListBox tb = (ListBox)c;
                    fo.WriteLine(format, tb.Name, tb.SelectedIndex);
                }
                else if (c is NumericUpDown)
                {
                    NumericUpDown tb = (NumericUpDown)c;
                    // The decimal is written with the invariant culture and read back as a decimal.
                    fo.WriteLine(format, tb.Name, tb.Value.ToString(CultureInfo.InvariantCulture));
                }
            }

        }

        public static void ReadValues(IniFile fi, string section, Control control)
        {
            string suffix = ".Value";
            int val = 0;

            // Every read uses the control's current value as its default, so a missing key leaves
            // that control unchanged.
            foreach (Control c in control.Controls)
            {
                if (c.HasChildren && !(c is NumericUpDown))
                {
                    ReadValues(fi, section, c);
                    continue;
                }

                if (c is TextBox)
                {
                    TextBox tb = (TextBox)c;
                    string text = fi.ReadString(section, tb.Name + suffix, tb.Text);
                    // A missing Lines key counts as 1, so only the Value line is used; the lines
                    // are rejoined with Environment.NewLine.
                    int count = fi.ReadInteger(section, tb.Name + ".Lines", 1);
                    for (int i = 1; i < count; i++) text += Environment.NewLine + fi.ReadString(section, tb.Name + ".Line" + i, "");
                    tb.Text = text;
                }
                else if (c is CheckBox)
                {
                    CheckBox tb = (CheckBox)c;
                    val = fi.ReadInteger(section, tb.Name + suffix, tb.Checked ? 1 : 0);
                    // Any non-zero value counts as checked.
                    tb.Checked = val != 0;
                }
                else if (c is RadioButton)
                {
                    RadioButton tb = (RadioButton)c;
                    val = fi.ReadInteger(section, tb.Name + suffix, tb.Checked ? 1 : 0);
                    tb.Checked = val != 0;
                }
                else if (c is ComboBox)
                {
                    ComboBox tb = (ComboBox)c;
                    val = fi.ReadInteger(section, tb.Name + suffix, tb.SelectedIndex);
                    // An index outside the current items throws and is ignored, leaving the
                    // selection as it was.
                    try
                    {
                        tb.SelectedIndex = val;
                    }
                    catch
                    {
                    }
                }
                else if (c is ListBox)
                {
                    ListBox tb = (ListBox)c;
                    val = fi.ReadInteger(section, tb.Name + suffix, tb.SelectedIndex);
                    try
                    {
                        tb.SelectedIndex = val;
                    }
                    catch
                    {
                    }
                }
                else if (c is NumericUpDown)
                {
                    NumericUpDown tb = (NumericUpDown)c;
                    // Values saved with the current culture are still accepted, and a value outside
                    // Minimum and Maximum throws, which is swallowed.
                    string s = fi.ReadString(section, tb.Name + suffix, tb.Value.ToString(CultureInfo.InvariantCulture));
                    decimal dv;
                    if (decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out dv)
                        || decimal.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out dv))
                    {
                        try
                        {
                            tb.Value = dv;
                        }
                        catch
                        {
                        }
                    }
                }
            }

        }
    }
}
