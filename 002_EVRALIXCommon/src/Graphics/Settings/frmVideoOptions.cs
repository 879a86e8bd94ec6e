using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics.Settings
{
	/// <summary>
	/// Dialog that shows the image or video export settings in a property grid (the settings order
	/// and describe themselves through ICustomTypeDescriptor and PropertyOrder). The grid edits the
	/// caller's settings object directly.
	/// </summary>
	public class frmVideoOptions : Form
	{
		private PropertyGrid propertyGrid1;
		private Button btnClose;

		public frmVideoOptions(ImageSettings settings)
		{
			InitializeComponent();
			propertyGrid1.SelectedObject = settings;
		}

		private void InitializeComponent()
		{
			propertyGrid1 = new PropertyGrid { Left = 8, Top = 8, Width = 384, Height = 360, ToolbarVisible = false, PropertySort = PropertySort.Categorized };
			btnClose = new Button { Text = "Close", Width = 75, Top = propertyGrid1.Bottom + 8, DialogResult = DialogResult.OK };
			btnClose.Left = propertyGrid1.Right - btnClose.Width;
			propertyGrid1.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
			btnClose.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;

			Text = "Video Options";
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(propertyGrid1.Right + 8, btnClose.Bottom + 12);
			Controls.AddRange(new Control[] { propertyGrid1, btnClose });
			AcceptButton = btnClose;
			CancelButton = btnClose;
		}
	}
}
