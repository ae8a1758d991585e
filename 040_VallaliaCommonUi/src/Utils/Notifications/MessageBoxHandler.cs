namespace Vallalia.Common.Ui.Utils.Notifications
{
    using System;
    using System.Windows;

    /// <summary>
    /// Static entry point for dialogs. Every call forwards to the registered IMessageBox, or to
    /// DefaultMessageBox when none is registered.
    /// </summary>
    public static class MessageBoxHandler
    {
        /// <summary>
        /// Single shared fallback instance, created once and never replaced.
        /// </summary>
        private static readonly IMessageBox Default = new DefaultMessageBox();

        /// <summary>
        /// Null means the fallback is in use.
        /// </summary>
        private static IMessageBox _current;

        public static void RegisterMessageBox<T>() where T : IMessageBox, new()
        {
            // Cleared first so that registering DefaultMessageBox falls back to the shared
            // instance instead of creating a second one.
            _current = null;
            if (Default is T)
                return;
            // Each registration creates a new instance and drops the previous one without
            // disposing it.
            _current = Activator.CreateInstance<T>();
        }
        public static void UnregisterMessageBox()
        {
            // Reverts all later calls to the default implementation.
            _current = null;
        }
        /// <summary>
        /// Das aktuell einzusetzende MessageBox-Objekt
        /// </summary>
        private static IMessageBox MessageBox => _current ?? Default;

        /// <summary>
        /// Zeigt eine einfache Nachricht dem Benutzer in einer Message Box an.
        /// </summary>
        /// <param name="messageBoxText">Der Nachrichtentext, der in der Meldung angezeigt werden soll.</param>
        /// <param name="caption">Der Titel der Message Box.</param>
        ///
        /// <exception cref="ArgumentException">
        ///     Die <paramref name="messageBoxText"/> ist nicht gesetzt.
        /// </exception>
        public static void ShowMessage(string messageBoxText, string caption)
        {
            // Which owner window is used is left to the active implementation; the default asks
            // WpfHelper.GetActiveWindow.
            MessageBox.ShowMessage(messageBoxText, caption);
        }

        /// <summary>
        /// Zeigt eine einfache Nachricht dem Benutzer in einer Message Box an.
        /// </summary>
        ///
        /// <param name="messageBoxText">Der Nachrichtentext, der in der Meldung angezeigt werden soll.</param>
        /// <param name="caption">Der Titel der Message Box.</param>
        /// <param name="button">Die Befehlsschaltflächen für die Meldung.</param>
        /// <param name="icon">Das anzuzeigende Symbol.</param>
        ///
        /// <exception cref="ArgumentException">
        ///     Die <paramref name="messageBoxText"/> ist nicht gesetzt.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">Ein <see cref="MessageBoxButton"/>-Wert ist keiner zulässigen Werte.
        ///     - oder - Ein<see cref="MessageBoxImage"/>-Wert ist kein zulässiger Wert.</exception>
        public static void ShowMessage(string messageBoxText, string caption, MessageBoxButton button,
            MessageBoxImage icon)
        {
            MessageBox.ShowMessage(messageBoxText, caption, button, icon);
        }

        /// <summary>
        /// Zeigt eine einfache Nachricht dem Benutzer in einer Message Box an.
        /// </summary>
        ///
        /// <param name="owner">Ein <see cref="T:System.Windows.Window" />, der den Besitzer der Nachricht darstellt, die Sie anzeigen.Dies wird dann zu einem modalen Meldung.Wenn Sie einen NULL-Wert übergeben, ist dies nicht modal.</param>
        /// <param name="messageBoxText">Der Nachrichtentext, der in der Meldung angezeigt werden soll.</param>
        /// <param name="caption">Die in der Titelleiste der Meldung angezeigte Beschriftung.</param>
        ///
        /// <exception cref="ArgumentException">
        ///     Die <paramref name="messageBoxText"/> ist nicht gesetzt.
        /// </exception>
        public static void ShowMessage(Window owner, string messageBoxText, string caption)
        {
            MessageBox.ShowMessage(owner, messageBoxText, caption);
        }

        /// <summary>
        /// Zeigt eine einfache Nachricht dem Benutzer in einer Message Box an.
        /// </summary>
        ///
        /// <param name="owner">Ein <see cref="T:System.Windows.Window" />, der den Besitzer der Nachricht darstellt, die Sie anzeigen.Dies wird dann zu einem modalen Meldung.Wenn Sie einen NULL-Wert übergeben, ist dies nicht modal.</param>
        ///
        /// <param name="messageBoxText">Der Nachrichtentext, der in der Meldung angezeigt werden soll.</param>
        /// <param name="caption">Der Titel der Message Box.</param>
        /// <param name="button">Die Befehlsschaltflächen für die Meldung.</param>
        /// <param name="icon">Das anzuzeigende Symbol.</param>
        ///
        /// <exception cref="ArgumentException">
        ///     Die <paramref name="messageBoxText"/> ist nicht gesetzt.
        /// </exception>
        /// <exception cref="InvalidEnumArgumentException">Ein <see cref="MessageBoxButton"/>-Wert ist keiner zulässigen Werte.
        ///     - oder - Ein<see cref="MessageBoxImage"/>-Wert ist kein zulässiger Wert.</exception>
        public static void ShowMessage(Window owner, string messageBoxText, string caption, MessageBoxButton button,
            MessageBoxImage icon)
        {
            MessageBox.ShowMessage(owner, messageBoxText, caption, button, icon);
        }

        /// <summary>
        /// Zeigt eine einfache Nachricht dem Benutzer in einer Message Box an.
        /// </summary>
        ///
        /// <param name="messageBoxText">Der Nachrichtentext, der in der Meldung angezeigt werden soll.</param>
        /// <param name="caption">Der Titel der Message Box.</param>
        ///
        /// <exception cref="ArgumentException">
        ///     Die <paramref name="messageBoxText"/> ist nicht gesetzt.
        /// </exception>
        public static MessageBoxResult ConfirmMessage(string messageBoxText, string caption)
        {
            // With the default implementation this shows Yes/No with a question icon and Yes
            // preselected.
            return MessageBox.ConfirmMessage(messageBoxText, caption);
        }

        /// <summary>
        /// Zeigt eine einfache Nachricht dem Benutzer in einer Message Box an.
        ///
        /// </summary>
        /// <param name="messageBoxText">Der Nachrichtentext, der in der Meldung angezeigt werden soll.</param>
        /// <param name="caption">Der Titel der Message Box.</param>
        /// <param name="button">Die Befehlsschaltflächen für die Meldung.</param>
        ///
        /// <exception cref="ArgumentException">
        ///     Die <paramref name="messageBoxText"/> ist nicht gesetzt.
        /// </exception>
        /// <exception cref="InvalidEnumArgumentException">
        ///     Der Wert <paramref name="button"/> ist dieser keine zulässiger Wert.
        /// </exception>
        public static MessageBoxResult ConfirmMessage(string messageBoxText, string caption, MessageBoxButton button)
        {
            // The preselected result depends on button in the active implementation; the default
            // uses Yes for Yes/No sets and OK otherwise.
            return MessageBox.ConfirmMessage(messageBoxText, caption, button);
        }

        /// <summary>
        /// Zeigt eine einfache Nachricht dem Benutzer in einer Message Box an.
        /// </summary>
        ///
        /// <param name="messageBoxText">Der Nachrichtentext, der in der Meldung angezeigt werden soll.</param>
        /// <param name="caption">Der Titel der Message Box.</param>
        /// <param name="button">Die Befehlsschaltflächen für die Meldung.</param>
        /// <param name="icon">Das anzuzeigende Symbol.</param>
        /// <param name="defaultResult">Die Ergebnisanweisung, die standardmäßig angezeigt wird, wenn die Meldung angezeigt wird.</param>
        ///
        /// <exception cref="ArgumentException">
        ///     Die <paramref name="messageBoxText"/> ist nicht gesetzt.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">Ein <see cref="MessageBoxButton"/>-Wert ist keiner zulässigen Werte.
        ///     - oder - Ein<see cref="MessageBoxImage"/>-Wert ist kein zulässiger Wert.
        ///     - oder - Ein<see cref="MessageBoxResult"/>-Wert ist keiner zulässigen Werte für <paramref name="defaultResult"/>.
        /// </exception>
        public static MessageBoxResult ConfirmMessage(string messageBoxText, string caption,
            MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return MessageBox.ConfirmMessage(messageBoxText, caption, button, icon, defaultResult);
        }

        /// <summary>
        /// Zeigt eine einfache Nachricht dem Benutzer in einer Message Box an.
        /// </summary>
        ///
        /// <param name="owner">Ein <see cref="T:System.Windows.Window" />, der den Besitzer der Nachricht darstellt, die Sie anzeigen.Dies wird dann zu einem modalen Meldung.Wenn Sie einen NULL-Wert übergeben, ist dies nicht modal.</param>
        /// <param name="messageBoxText">Der Nachrichtentext, der in der Meldung angezeigt werden soll.</param>
        /// <param name="caption">Die in der Titelleiste der Meldung angezeigte Beschriftung.</param>
        ///
        /// <exception cref="ArgumentException">
        ///     Die <paramref name="messageBoxText"/> ist nicht gesetzt.
        /// </exception>
        public static MessageBoxResult ConfirmMessage(Window owner, string messageBoxText, string caption)
        {
            return MessageBox.ConfirmMessage(owner, messageBoxText, caption);
        }

        /// <summary>
        /// Zeigt eine einfache Nachricht dem Benutzer in einer Message Box an.
        /// </summary>
        ///
        /// <param name="owner">Ein <see cref="T:System.Windows.Window" />, der den Besitzer der Nachricht darstellt, die Sie anzeigen.Dies wird dann zu einem modalen Meldung.Wenn Sie einen NULL-Wert übergeben, ist dies nicht modal.</param>
        /// <param name="messageBoxText">Der Nachrichtentext, der in der Meldung angezeigt werden soll.</param>
        /// <param name="caption">Der Titel der Message Box.</param>
        /// <param name="button">Die Befehlsschaltflächen für die Meldung.</param>
        ///
        /// <exception cref="ArgumentException">
        ///     Die <paramref name="messageBoxText"/> ist nicht gesetzt.
        /// </exception>
        /// <exception cref="InvalidEnumArgumentException">
        ///     Der Wert <paramref name="button"/> ist dieser keine zulässiger Wert.
        /// </exception>
        public static MessageBoxResult ConfirmMessage(Window owner, string messageBoxText, string caption,
            MessageBoxButton button)
        {
            return MessageBox.ConfirmMessage(owner, messageBoxText, caption, button);
        }

        /// <summary>
        /// Zeigt eine einfache Nachricht dem Benutzer in einer Message Box an.
        /// </summary>
        ///
        /// <param name="owner">Ein <see cref="T:System.Windows.Window" />, der den Besitzer der Nachricht darstellt, die Sie anzeigen.Dies wird dann zu einem modalen Meldung.Wenn Sie einen NULL-Wert übergeben, ist dies nicht modal.</param>
        /// <param name="messageBoxText">Der Nachrichtentext, der in der Meldung angezeigt werden soll.</param>
        /// <param name="caption">Der Titel der Message Box.</param>
        /// <param name="button">Die Befehlsschaltflächen für die Meldung.</param>
        /// <param name="icon">Das anzuzeigende Symbol.</param>
        /// <param name="defaultResult">Die Ergebnisanweisung, die standardmäßig angezeigt wird, wenn die Meldung angezeigt wird.</param>
        ///
        /// <exception cref="ArgumentException">
        ///     Die <paramref name="messageBoxText"/> ist nicht gesetzt.
        /// </exception>
        /// <exception cref="InvalidEnumArgumentException">
        ///     Ein <see cref="MessageBoxButton"/>-Wert ist keiner zulässigen Werte.
        ///     - oder - Ein<see cref="MessageBoxImage"/>-Wert ist kein zulässiger Wert.
        ///     - oder - Ein<see cref="MessageBoxResult"/>-Wert ist keiner zulässigen Werte für <paramref name="defaultResult"/>.
        /// </exception>
        public static MessageBoxResult ConfirmMessage(Window owner, string messageBoxText,
            string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return MessageBox.ConfirmMessage(owner, messageBoxText, caption, button, icon, defaultResult);
        }
    }
}
