using System;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Shows the in-window <see cref="MessageBox"/> of a window.
    /// </summary>
    public static class MessageBoxExtensions
    {
        public static void MsgBox(this WindowBase window, string text, string caption = null, MbIcons icon = MbIcons.Info, string helpTopic = null, params MessageBoxButton[] buttons)
            => MessageBox.Show(window, text, caption, icon, helpTopic, buttons);

        public static void MsgBox(this WindowBase window, string text, Action<MbButtons> callback, string caption = null, MbButtons button = MbButtons.Ok, MbButtons captionButtonDefault = MbButtons.Ok, MbIcons icon = MbIcons.Info, string helpTopic = null)
            => MessageBox.Show(window, text, callback, caption, button, captionButtonDefault, icon, helpTopic);

        public static void MsgBox(this WindowBase window, Exception exception, Action<MbButtons> callback = null, bool details = false, string helpTopic = null)
            => MessageBox.Show(window, exception, details, helpTopic, callback);
    }
}
