namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// Shows a message to the user and returns the answer, so Common does not depend on one UI:
    /// DialogService hands every message on to the implementation installed in DialogService.Impl.
    /// </summary>
    public interface IDialogService
    {
        MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null);
    }

    /// <summary>The answer to a message; the values are those of System.Windows.Forms.DialogResult.</summary>
    public enum MsgResult
    {
        Unknown = 0,
        Ok = 1,
        Cancel = 2,
        Abort = 3,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7,
    }

    /// <summary>The buttons of a message; the values are those of System.Windows.Forms.MessageBoxButtons.</summary>
    public enum MsgButtons
    {
        Ok = 0,
        OkCancel = 1,
        AbortRetryIgnore = 2,
        YesNoCancel = 3,
        YesNo = 4,
        RetryCancel = 5,
    }

    /// <summary>The icon of a message; the values are those of System.Windows.Forms.MessageBoxIcon.</summary>
    public enum MsgIcon
    {
        Error = 16,
        Question = 32,
        Warning = 48,
        Information = 64,
    }
}
