using System;
using System.Windows.Forms;

namespace EVRALIX.Common
{
    /// <summary>
    /// A radio button that a second click turns off again, so a group of them may also have none
    /// chosen (as the video outputs of the animation dialogs: AVI, MP4 or neither).
    /// </summary>
    public class CustomRadioButton : RadioButton
    {
        public CustomRadioButton()
        {
            AutoCheck = false;
        }

        protected override void OnClick(EventArgs e)
        {
            if (!Checked && Parent != null)
                foreach (Control c in Parent.Controls)
                    if (c is RadioButton rb && rb != this && rb.Checked) rb.Checked = false;
            Checked = !Checked;
            base.OnClick(e);
        }
    }
}
