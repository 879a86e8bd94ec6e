using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace EVRALIX.Common
{
	/// <summary>
	/// Dialog that picks a .NET number format string (fixed, number, scientific, general, percent,
	/// a custom pattern and, where allowed, date/time patterns), with the number of decimals and a
	/// sample. On OK, Format holds the chosen string.
	/// </summary>
	public class frmNumFormat : Form
	{
		private static readonly string[] NumberKinds = { "F", "N", "E", "G", "P" };
		private static readonly string[] KindNames = { "Fixed point (F)", "Number with separators (N)", "Scientific (E)", "General (G)", "Percent (P)" };
		private static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "MM/dd/yyyy HH:mm", "dd/MM/yyyy HH:mm" };

		private ComboBox cboFormat;
		private NumericUpDown nudDec;
		private Label lblSample;
		private Button btnOK;
		private Button btnCancel;
		private bool m_updating;

		/// <param name="format">Current format string.</param>
		/// <param name="allowDateFormats">Offer date/time patterns as well as number formats.</param>
		public frmNumFormat(string format, bool allowDateFormats = true)
		{
			InitializeComponent();
			foreach (string name in KindNames)
				cboFormat.Items.Add(name);
			if (allowDateFormats)
				cboFormat.Items.AddRange(DateFormats);
			Format = string.IsNullOrEmpty(format) ? "F2" : format;
			m_updating = true;
			int kind = KindIndex(Format);
			if (kind >= 0)
				cboFormat.SelectedIndex = kind;
			else
				cboFormat.Text = Format;
			nudDec.Value = Math.Max(nudDec.Minimum, Math.Min(nudDec.Maximum, GetDecimals(Format)));
			m_updating = false;
			UpdateSample();
		}

		/// <summary>The chosen format string.</summary>
		public string Format { get; private set; }

		/// <summary>
		/// The number of decimals a format string gives: the precision of a standard format ("F3",
		/// "E2"), or the digits after the point of a custom pattern ("0.000e-0"); 0 when it has none.
		/// </summary>
		public static int GetDecimals(string format)
		{
			if (string.IsNullOrEmpty(format))
				return 0;
			if (char.IsLetter(format[0]) && (format.Length == 1 || IsDigits(format.Substring(1))))
				return format.Length == 1 ? 0 : int.Parse(format.Substring(1), CultureInfo.InvariantCulture);
			int dot = format.IndexOf('.');
			if (dot < 0)
				return 0;
			int n = 0;
			for (int i = dot + 1; i < format.Length && (format[i] == '0' || format[i] == '#'); i++)
				n++;
			return n;
		}

		/// <summary>
		/// The same format with the given number of decimals: "F2" with 4 gives "F4", "0.00e-0"
		/// with 3 gives "0.000e-0". A format that is not a number format comes back unchanged.
		/// </summary>
		public static string SetDecimals(string format, int decimals)
		{
			if (string.IsNullOrEmpty(format))
				return "F" + decimals;
			if (char.IsLetter(format[0]) && (format.Length == 1 || IsDigits(format.Substring(1))))
				return format.Substring(0, 1) + decimals;
			int start = format.IndexOf('.');
			if (start < 0)
			{
				// A custom pattern without a point gets one after its last digit placeholder.
				int last = format.LastIndexOfAny(new[] { '0', '#' });
				if (last < 0 || decimals == 0)
					return format;
				return format.Substring(0, last + 1) + "." + new string('0', decimals) + format.Substring(last + 1);
			}
			int end = start + 1;
			while (end < format.Length && (format[end] == '0' || format[end] == '#'))
				end++;
			string digits = decimals > 0 ? "." + new string('0', decimals) : "";
			return format.Substring(0, start) + digits + format.Substring(end);
		}

		private static bool IsDigits(string s)
		{
			foreach (char c in s)
				if (!char.IsDigit(c))
					return false;
			return s.Length > 0;
		}

		private static int KindIndex(string format)
		{
			if (format.Length == 0 || !char.IsLetter(format[0]) || (format.Length > 1 && !IsDigits(format.Substring(1))))
				return -1;
			return Array.IndexOf(NumberKinds, format.Substring(0, 1).ToUpperInvariant());
		}

		private void InitializeComponent()
		{
			Label lblFormat = new Label { Text = "Format:", Left = 12, Top = 15, Width = 70 };
			cboFormat = new ComboBox { Left = 85, Top = 12, Width = 220, DropDownStyle = ComboBoxStyle.DropDown };
			Label lblDec = new Label { Text = "Decimals:", Left = 12, Top = 45, Width = 70 };
			nudDec = new NumericUpDown { Left = 85, Top = 43, Width = 60, Minimum = 0, Maximum = 15 };
			Label lblSampleTitle = new Label { Text = "Sample:", Left = 12, Top = 75, Width = 70 };
			lblSample = new Label { Left = 85, Top = 75, Width = 220 };
			btnOK = new Button { Text = "OK", Left = 144, Top = 105, Width = 75, DialogResult = DialogResult.OK };
			btnCancel = new Button { Text = "Cancel", Left = 230, Top = 105, Width = 75, DialogResult = DialogResult.Cancel };

			cboFormat.SelectedIndexChanged += FormatChanged;
			cboFormat.TextUpdate += FormatChanged;
			nudDec.ValueChanged += DecimalsChanged;

			Text = "Number Format";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(318, 140);
			Controls.AddRange(new Control[] { lblFormat, cboFormat, lblDec, nudDec, lblSampleTitle, lblSample, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		private void FormatChanged(object sender, EventArgs e)
		{
			if (m_updating)
				return;
			int i = cboFormat.SelectedIndex;
			if (i >= 0 && i < NumberKinds.Length && cboFormat.Text == KindNames[i])
				Format = NumberKinds[i] + (int)nudDec.Value;
			else if (i >= NumberKinds.Length)
				Format = (string)cboFormat.Items[i];
			else
				Format = cboFormat.Text;
			UpdateSample();
		}

		private void DecimalsChanged(object sender, EventArgs e)
		{
			if (m_updating)
				return;
			Format = SetDecimals(Format, (int)nudDec.Value);
			if (KindIndex(Format) < 0)
			{
				m_updating = true;
				cboFormat.Text = Format;
				m_updating = false;
			}
			UpdateSample();
		}

		private void UpdateSample()
		{
			// A pattern that .NET refuses shows as an error and cannot be accepted.
			try
			{
				bool isDate = Array.IndexOf(DateFormats, Format) >= 0 || Format.Contains("yy") || Format.Contains("HH");
				lblSample.Text = isDate ? new DateTime(2000, 1, 31, 13, 45, 30).ToString(Format, CultureInfo.CurrentCulture)
					: 12345.678901.ToString(Format, CultureInfo.CurrentCulture);
				btnOK.Enabled = true;
			}
			catch (FormatException)
			{
				lblSample.Text = "(invalid format)";
				btnOK.Enabled = false;
			}
		}
	}
}
