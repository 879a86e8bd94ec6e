using System;
using System.Drawing;
using System.Windows.Forms;
using OpenTK.GLControl;

namespace EVRALIX.Common.OpenGL
{
    /// <summary>
    /// <see cref="GLControl"/> that survives the loss of its GL context.
    /// </summary>
    /// <remarks>
    /// When the context cannot be created (a Remote Desktop session, a missing GPU driver, or a
    /// driver that has just reset), the failure is logged instead of re-thrown, the control is
    /// disabled, and it paints an explanatory message in place of the view.
    /// </remarks>
    public class SafeGLControl : OpenTK.WinForms.GLControl
    {
        private string? m_failureMessage;

        /// <summary>
        /// Whether the view's GL context could not be created. The control stays valid; the view
        /// is simply not drawn.
        /// </summary>
        public bool ContextUnavailable { get; private set; }

        /// <summary>
        /// Once creation has failed, later handle re-creations skip the base call, so no new
        /// context is attempted on this instance.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            if (ContextUnavailable)
            {
                return;
            }

            // Only outside the designer is the failure absorbed; in design mode the exception
            // propagates as before.
            try
            {
                base.OnHandleCreated(e);
            }
            catch (Exception ex) when (!base.IsDesignMode)
            {
                // The flag is set first, so OnLoad, OnPaint and the overloads below all see the
                // failed state.
                ContextUnavailable = true;
                m_failureMessage = ex.Message;

                // Disabled so the control takes no input it could not act on.
                Enabled = false;

                GLFWDiagnostics.Log(
                    $"OpenGL: the view's GL context could not be created, so it will" +
                    $" not be drawn ({ex.Message}). OpenGL {APIVersion} is not available on this" +
                    " display - usual causes: a Remote Desktop session, a missing GPU driver, or a" +
                    " driver that has just reset. Close and re-open the view to try again.");
            }
        }

        /// <summary>
        /// The base load would use the context, so it is skipped when none exists.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (ContextUnavailable)
            {
                return;
            }

            base.OnLoad(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!ContextUnavailable)
            {
                base.OnPaint(e);
                return;
            }

            // This path draws with GDI only and never touches OpenGL.
            e.Graphics.Clear(SystemColors.Control);

            string text =
                "OpenGL is not available, so this view cannot be drawn.\n\n" +
                "This usually happens in a Remote Desktop session or after a GPU driver reset.\n" +
                "Close and re-open the view, or restart EEMS, to try again.\n\n" +
                m_failureMessage;

            TextRenderer.DrawText(
                e.Graphics,
                text,
                Font,
                ClientRectangle,
                SystemColors.ControlText,
                System.Windows.Forms.TextFormatFlags.HorizontalCenter |
                System.Windows.Forms.TextFormatFlags.VerticalCenter |
                System.Windows.Forms.TextFormatFlags.WordBreak);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // The message is centered in ClientRectangle, so every size change must repaint it.
            if (ContextUnavailable)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Makes the context current, or throws <see cref="GLContextUnavailableException"/> if
        /// it could not be created.
        /// </summary>
        public new void MakeCurrent()
        {
            ThrowIfUnavailable();
            base.MakeCurrent();
        }

        /// <summary>
        /// Swaps the buffers, or throws <see cref="GLContextUnavailableException"/> if the
        /// context could not be created.
        /// </summary>
        public new void SwapBuffers()
        {
            ThrowIfUnavailable();
            base.SwapBuffers();
        }

        private void ThrowIfUnavailable()
        {
            if (ContextUnavailable)
            {
                // m_failureMessage is set in the same catch block as the flag, so it is non-null
                // here.
                throw new GLContextUnavailableException(m_failureMessage!);
            }
        }
    }

    /// <summary>
    /// Thrown by the <see cref="SafeGLControl"/> overloads on a control whose GL context
    /// could not be created, so callers can skip OpenGL work instead of crashing.
    /// </summary>
    public sealed class GLContextUnavailableException : InvalidOperationException
    {
        public GLContextUnavailableException(string reason)
            : base($"The view's OpenGL context is unavailable: {reason}")
        {
        }
    }
}
