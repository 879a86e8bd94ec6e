using System;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// Headless <see cref="IDialogService"/> for console callers. Writes
    /// "[LEVEL] caption: text" to STDERR so it never disturbs a tool's
    /// STDOUT data stream, and returns a fixed result for the button type
    /// (OK, Abort, or the declining Cancel / No) instead of waiting on a
    /// dialog nobody can see.
    /// </summary>
    public sealed class ConsoleDialogService : IDialogService
    {
        /// <inheritdoc />
        public MsgResult Show(string text, string caption, MsgButtons buttons,
            MsgIcon icon, object owner = null)
        {
            // Labels are padded to five characters so the messages line up.
            var level = icon == MsgIcon.Error ? "ERROR"
                : icon == MsgIcon.Warning ? "WARN "
                : icon == MsgIcon.Question ? "ASK  "
                : icon == MsgIcon.Information ? "INFO "
                : "MSG  ";
            Console.Error.WriteLine($"[{level}] {caption}: {text}");

            // Each case returns the declining or stopping choice. RetryCancel never retries, so a
            // caller loop that retries on Retry ends. Unknown button types give None.
            switch (buttons)
            {
                case MsgButtons.OK:
                    return MsgResult.OK;
                case MsgButtons.OKCancel:
                    return MsgResult.Cancel;
                case MsgButtons.YesNo:
                    return MsgResult.No;
                case MsgButtons.YesNoCancel:
                    return MsgResult.Cancel;
                case MsgButtons.RetryCancel:
                    return MsgResult.Cancel;
                case MsgButtons.AbortRetryIgnore:
                    return MsgResult.Abort;
                default:
                    return MsgResult.None;
            }
        }
    }
}
