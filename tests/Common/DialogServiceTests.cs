/*
 * Checks that DialogService.Show passes its MessageBox-style arguments to whatever IDialogService
 * is in DialogService.Impl. It also checks that the service's MsgResult comes back mapped to a
 * DialogResult. Answer records each argument it receives and always answers No, so every converted
 * value can be compared.
 */
using EVRALIX.Common.SystemHelpers;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // The program's messages go through DialogService.Show in MessageBox terms; Program.Main installs
    // the implementation (DialogService.Impl) that shows them, and its answer comes back as a DialogResult.
    [TestFixture]
    public class DialogServiceTests
    {
        class Answer : IDialogService
        {
            public string Text, Caption;
            public MsgButtons Buttons;
            public MsgIcon Icon;

            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null)
            {
                Text = text; Caption = caption; Buttons = buttons; Icon = icon;
                // Returning No rather than Ok shows the result really comes from the installed
                // service.
                return MsgResult.No;
            }
        }

        [Test]
        public void AQuestionIsHandedToTheInstalledServiceAndItsAnswerReturned()
        {
            IDialogService saved = DialogService.Impl;
            var answer = new Answer();
            DialogService.Impl = answer;
            try
            {
                DialogResult res = DialogService.Show("Save changes?", "Model", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                Assert.That(res, Is.EqualTo(DialogResult.No));
                Assert.That((answer.Text, answer.Caption), Is.EqualTo(("Save changes?", "Model")));
                Assert.That(answer.Buttons, Is.EqualTo(MsgButtons.YesNoCancel));
                Assert.That(answer.Icon, Is.EqualTo(MsgIcon.Question));
            }
            finally
            {
                // Put back in finally so other tests keep the service that was installed before
                // this one.
                DialogService.Impl = saved;
            }
        }
    }
}
