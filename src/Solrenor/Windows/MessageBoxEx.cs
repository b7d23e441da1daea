/*
 * Shows MessageBox-style calls as a two-button CustomMessageBox, then maps its answer back to the
 * DialogResult the caller expects. The instance Show passes a null owner to the static Show. The
 * static Show moves itself to the UI thread when needed, picks the button labels and the results
 * they stand for, maps the icon, and then shows the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ResHelpers;

namespace Solrenor.Windows
{
    /// <summary>
    /// MessageBox-like calls shown with the branded CustomMessageBox. Its left button stands for
    /// the first button of the set (OK, Yes, Retry), its right button for the second. Called from
    /// a worker thread, the box is shown on the UI thread.
    /// </summary>
    internal class MessageBoxEx
    {
        public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(null, text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // The first open form is used to reach the UI thread; with no open form, the box is
            // shown on the calling thread.
            Form ui = (Application.OpenForms.Count > 0) ? Application.OpenForms[0] : null;
            if (ui != null && ui.InvokeRequired)
            {
                // Invoke blocks until the same call, rerun on the UI thread, returns its result.
                return (DialogResult)ui.Invoke(new Func<DialogResult>(() => Show(owner, text, caption, buttons, icon)));
            }

            string left = R.S("button.ok", "Ok");
            string right = R.S("button.cancel", "Cancel");
            DialogResult leftResult = DialogResult.OK;
            DialogResult rightResult = DialogResult.Cancel;

            // OK and OKCancel keep Ok/Cancel. RetryCancel and AbortRetryIgnore keep Cancel on the
            // right, so Abort and Ignore are never returned. YesNoCancel never returns Cancel.
            switch (buttons)
            {
                case MessageBoxButtons.YesNo:
                case MessageBoxButtons.YesNoCancel:
                    left = R.S("button.yes", "Yes");
                    right = R.S("button.no", "No");
                    leftResult = DialogResult.Yes;
                    rightResult = DialogResult.No;
                    break;
                case MessageBoxButtons.RetryCancel:
                case MessageBoxButtons.AbortRetryIgnore:
                    left = R.S("button.retry", "Retry");
                    leftResult = DialogResult.Retry;
                    break;
            }

            // Aliases such as Hand or Exclamation share these enum values and map the same way.
            // None leaves no image.
            Icon image = null;
            switch (icon)
            {
                case MessageBoxIcon.Warning: image = SystemIcons.Warning; break;
                case MessageBoxIcon.Error: image = SystemIcons.Error; break;
                case MessageBoxIcon.Information: image = SystemIcons.Information; break;
                case MessageBoxIcon.Question: image = SystemIcons.Question; break;
            }

            using (CustomMessageBox box = new CustomMessageBox())
            {
                // Any answer but OK counts as the right button; for example, with YesNo an OK
                // gives Yes and anything else gives No.
                return (box.Show(owner, text, caption, left, right, image) == DialogResult.OK) ? leftResult : rightResult;
            }
        }
    }
}
