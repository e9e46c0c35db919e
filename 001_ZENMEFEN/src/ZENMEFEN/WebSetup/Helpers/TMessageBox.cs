/*
 * Wraps MessageBox.Show so that every dialog reads right to left. The shorter overloads fill in an
 * empty caption, an OK button, no icon and the first button as default.
 */
using System.Windows.Forms;

namespace ZENMEFEN.WebSetup
{
    /// <summary>
    /// Message box laid out right to left
    /// </summary>
    public static class TMessageBox
    {
        /// <summary>
        /// RightAlign puts the text on the right, and RtlReading orders it right to left.
        /// </summary>
        const MessageBoxOptions RtlOptions = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;

        public static DialogResult Show(string text)
        {
            return Show(text, "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton, RtlOptions);
        }
    }
}
