using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Vallalia.Common.OsTools.Diagnostics;

namespace Vallalia.Common
{
    /// <summary>
    /// Shows an exception to the user: the caller's message (if any) above the messages of the
    /// exception and its inner exceptions. The full exception goes to the trace.
    /// </summary>
    public static class ExceptionHandler
    {
        public static DialogResult Show(this Exception exception)
        {
            return Show(null, exception, null);
        }

        public static DialogResult Show(Exception exception, string message, MessageBoxButtons buttons = MessageBoxButtons.OK,
            MessageBoxIcon icon = MessageBoxIcon.Error, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            return Show(null, exception, message, buttons, icon, defaultButton);
        }

        public static DialogResult Show(IWin32Window owner, Exception exception)
        {
            return Show(owner, exception, null);
        }

        public static DialogResult Show(IWin32Window owner, Exception exception, string message, MessageBoxButtons buttons = MessageBoxButtons.OK,
            MessageBoxIcon icon = MessageBoxIcon.Error, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            if (exception != null)
                Trace.TraceError((message ?? "Fehler") + ": " + exception.Formatted());

            var text = GetText(exception, message);
            var caption = Application.ProductName;
            return owner == null
                ? MessageBox.Show(text, caption, buttons, icon, defaultButton)
                : MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }

        /// <summary>
        /// The message, then each exception's message in the chain of inner exceptions (a repeated
        /// message is given once).
        /// </summary>
        private static string GetText(Exception exception, string message)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(message))
                sb.Append(message);

            string last = null;
            for (var ex = exception; ex != null; ex = ex.InnerException)
            {
                if (string.IsNullOrEmpty(ex.Message) || ex.Message == last)
                    continue;
                if (sb.Length > 0)
                    sb.Append(Environment.NewLine).Append(Environment.NewLine);
                sb.Append(ex.Message);
                last = ex.Message;
            }

            return sb.ToString();
        }
    }
}
