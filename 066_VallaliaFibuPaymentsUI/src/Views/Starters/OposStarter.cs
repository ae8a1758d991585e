using Vallalia.Common.Ui.Utils;
using Vallalia.Fibu.Payments.UI.ViewModels;
using DrariRia;
using System.Windows;

namespace Vallalia.Fibu.Payments.UI.Views.Starters
{
    /// <summary>
    /// OP-Zahlungspläne anzeigen.
    /// </summary>
    public static class OposStarter
    {
        /// <summary>
        /// Zeigt eine Prognose der offenen Posten für jedes Datum (mit Fälligkeitsdatum) des angegebenen Mandanten an.
        /// </summary>
        /// <remarks>Wird verwendet in der New-GUI (RibbonTheme).</remarks>
        public static void ShowOposForecast(Window owner, long mandantId)
        {
            ShowOposForecast(owner.ToWin32Window(), mandantId);
        }

        /// <summary>
        /// Zeigt eine Prognose der offenen Posten für jedes Datum (mit Fälligkeitsdatum) des angegebenen Mandanten an.
        /// </summary>
        public static void ShowOposForecast(System.Windows.Interop.IWin32Window owner, long mandantId)
        {
            // Opens non-modally without cleanup, so the view model lives as long as the window.
            var wnd = new OposForecastWindow() { DataContext = new OposForecastViewModel(mandantId) };
            wnd.Show(owner);
        }

        /// <summary>
        /// Zeigt ein Fenster als Dialog an, nachdem das DataContext als <c>IDialogModelCleanup</c> behandelt wird 
        /// und nach dem Schliessen konsequent freigegeben wird.
        /// </summary>
        /// <param name="window">Fenster, welches als Dialog angezeigt werden soll.</param>
        /// <param name="owner">Nullable (IWin32Window) - Owner für den Dialog, wenn <c>Window</c> explizit angegeben wird.</param>
        /// <returns>Ergebnis des Dialogs.</returns>
        internal static bool? ShowWindowAsDialog(System.Windows.Window window, System.Windows.Interop.IWin32Window owner)
        {
            // owner may be null, window may not.
            if (window == null)
                throw new System.ArgumentNullException("window");

            var result = window.ShowDialog(owner);

            // Cleanup runs only after ShowDialog has returned, so the view model is never released
            // while the dialog is open.
            var cleanupModel = window.DataContext as IDialogModelCleanup;
            if (cleanupModel != null)
            {
                cleanupModel.Cleanup();
            }
            // Detaching the DataContext drops bindings to the view model so it can be collected.
            window.DataContext = null;

            // The forced collection and the wait at ApplicationIdle let pending dispatcher work
            // finish before the result goes back to the caller.
            System.GC.Collect();
            window.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Windows.Threading.DispatcherOperationCallback(delegate
            {
                return null;
            }), null);

            return result;
        }

        /// <summary>
        /// Zeigt ein Fenster als Dialog an, nachdem das DataContext als <c>IDialogModelCleanup</c> behandelt wird 
        /// und nach dem Schliessen konsequent freigegeben wird.
        /// </summary>
        /// <param name="window">Fenster, welches als Dialog angezeigt werden soll.</param>
        /// <param name="owner">Owner für den Dialog, wenn <c>Window</c> explizit angegeben wird.</param>
        /// <returns>Ergebnis des Dialogs.</returns>
        internal static bool? ShowWindowAsDialog(System.Windows.Window window, System.Windows.Window owner)
        {
            if (window == null)
                throw new System.ArgumentNullException("window");

            // Same steps as the IWin32Window overload; both must be kept in the same order.
            var result = window.ShowDialog(owner);

            var cleanupModel = window.DataContext as IDialogModelCleanup;
            if (cleanupModel != null)
            {
                cleanupModel.Cleanup();
            }
            window.DataContext = null;

            System.GC.Collect();
            window.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Windows.Threading.DispatcherOperationCallback(delegate
            {
                return null;
            }), null);

            return result;
        }
    }
}
