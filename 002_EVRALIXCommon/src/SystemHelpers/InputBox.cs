using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers
{
	/// <summary>
	/// A small modal dialog asking for one line of text: a prompt (may hold several lines), a text
	/// box filled with the default answer, and OK/Cancel.
	/// </summary>
	public static class InputBox
	{
		public static InputBoxResult Show(string prompt, string title = "", string defaultResponse = "")
		{
			using (Form form = new Form())
			{
				Label lblPrompt = new Label { Text = prompt, Left = 12, Top = 12, AutoSize = true, MaximumSize = new Size(420, 0) };
				TextBox txtInput = new TextBox { Text = defaultResponse ?? "", Left = 12, Width = 420, Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top };
				Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 80 };
				Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 80 };

				form.Text = title;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterParent;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				form.Controls.Add(lblPrompt);
				form.Controls.Add(txtInput);
				form.Controls.Add(btnOK);
				form.Controls.Add(btnCancel);

				// The text box and buttons go below the prompt, however many lines it takes.
				txtInput.Top = lblPrompt.Top + lblPrompt.PreferredHeight + 8;
				btnOK.Top = btnCancel.Top = txtInput.Bottom + 12;
				btnCancel.Left = txtInput.Right - btnCancel.Width;
				btnOK.Left = btnCancel.Left - btnOK.Width - 8;
				form.ClientSize = new Size(444, btnOK.Bottom + 12);
				form.AcceptButton = btnOK;
				form.CancelButton = btnCancel;

				InputBoxResult result = new InputBoxResult();
				result.ReturnCode = form.ShowDialog();
				result.Text = result.ReturnCode == DialogResult.OK ? txtInput.Text : "";
				return result;
			}
		}
	}
}
