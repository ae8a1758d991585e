/*
 * Shows a message box in a given Terminal Services session through WTSSendMessage and maps the
 * reply to a DialogResult.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.Interop;

namespace Vallalia.Win32
{
    public static class WtsMessageBox
    {
        public static DialogResult Show(int sessionId, string title, string message,
            MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, int timeout,
            bool wait)
        {
            // The WinForms button, icon and default-button enum values are combined as Win32
            // message box style flags.
            int style = 0;
            style |= (int)buttons;
            style |= (int)icon;
            style |= (int)defaultButton;

            WTSSendMessageResponse response;
            // Lengths are passed in bytes, two per UTF-16 character.
            if (!NativeMethods.WTSSendMessage(NativeMethods.WTS_CURRENT_SERVER_HANDLE, sessionId, title,
                title.Length * 2, message,
                message.Length * 2, style, timeout, out response, wait))
            {
                // Win32Exception reports the last Win32 error.
                throw new Win32Exception();
            }

            // A timeout, or the asynchronous reply given when wait is false, carries no user
            // choice and becomes DialogResult.None.
            if (response != WTSSendMessageResponse.IDTIMEOUT &&
                response != WTSSendMessageResponse.IDASYNC)
            {
                return (DialogResult)response;
            }

            return DialogResult.None;
        }
    }
}
