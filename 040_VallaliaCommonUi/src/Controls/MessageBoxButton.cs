using System;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// One button of the in-window <see cref="MessageBox"/>: its kind (which also picks its icon),
    /// its text, what it does and whether it is the default button.
    /// </summary>
    public class MessageBoxButton
    {
        public MessageBoxButton(MbButtons button, string text, Action<MbButtons> action = null, string description = null, bool isDefault = false)
        {
            Button = button;
            Text = text;
            Action = action;
            Description = description;
            IsDefault = isDefault;
        }

        /// <summary>
        /// A button with an icon of its own instead of a kind; it reports <see cref="MbButtons.None"/>.
        /// </summary>
        public MessageBoxButton(string icon, string text, Action<MbButtons> action = null, string description = null, bool isDefault = false)
            : this(MbButtons.None, text, action, description, isDefault)
        {
            Icon = icon;
        }

        public MbButtons Button { get; }

        /// <summary>
        /// The icon character of a button created with an icon of its own.
        /// </summary>
        public string Icon { get; }

        public string Text { get; }

        public Action<MbButtons> Action { get; }

        public string Description { get; }

        public bool IsDefault { get; }

        /// <summary>
        /// The buttons for a combination of <see cref="MbButtons"/> flags, each with its German text.
        /// </summary>
        public static MessageBoxButton[] FromButtons(MbButtons buttons, MbButtons defaultButton, Action<MbButtons> action)
        {
            var result = new System.Collections.Generic.List<MessageBoxButton>();
            foreach (MbButtons button in new[] { MbButtons.Yes, MbButtons.No, MbButtons.Ok, MbButtons.Retry, MbButtons.Ignore, MbButtons.Abort, MbButtons.Cancel })
            {
                if ((buttons & button) == button)
                {
                    result.Add(new MessageBoxButton(button, GetText(button), action, null, button == defaultButton));
                }
            }

            if (result.Count == 0)
            {
                result.Add(new MessageBoxButton(MbButtons.Ok, GetText(MbButtons.Ok), action, null, true));
            }

            return result.ToArray();
        }

        public static string GetText(MbButtons button)
        {
            switch (button)
            {
                case MbButtons.Ok: return "OK";
                case MbButtons.Abort: return "Abbrechen";
                case MbButtons.Ignore: return "Ignorieren";
                case MbButtons.Retry: return "Wiederholen";
                case MbButtons.Cancel: return "Abbrechen";
                case MbButtons.Yes: return "Ja";
                case MbButtons.No: return "Nein";
                default: return button.ToString();
            }
        }
    }
}
