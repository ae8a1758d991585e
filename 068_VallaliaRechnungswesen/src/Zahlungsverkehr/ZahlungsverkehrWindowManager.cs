using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using DrariRia;
using Vallalia.Fibu.Payments.UI.Views.Starters;

namespace Vallalia.Rechnungswesen.Zahlungsverkehr
{
    /// <summary>
    /// Keeps at most one payment window (the payment dashboard of the payments UI) per Mandant, keyed by Mandant.Id,
    /// as the Kontoblatt and Kontoauszugsmanager window managers do. Written from FibuWindowManager.ShowZahlungsverkehr.
    /// </summary>
    internal static class ZahlungsverkehrWindowManager
    {
        private static readonly Dictionary<long, Window> Windows = new Dictionary<long, Window>();

        public static void Show(IntPtr ownerHandle, Mandant mandant)
        {
            if (mandant == null) throw new ArgumentNullException(nameof(mandant));

            // An open window of the Mandant is brought forward instead of opening a second one.
            if (Windows.TryGetValue(mandant.Id, out Window window))
            {
                if (window.WindowState == WindowState.Minimized)
                    window.WindowState = WindowState.Normal;
                window.Activate();
                return;
            }

            window = OposPaymentStarter.GetPaymentDashboardWindow(mandant.Id);
            if (ownerHandle != IntPtr.Zero)
                new WindowInteropHelper(window) { Owner = ownerHandle };
            window.Closed += (sender, e) => Windows.Remove(mandant.Id);
            Windows.Add(mandant.Id, window);
            // Keyboard input of a WPF window opened from a Windows Forms host.
            System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(window);
            window.Show();
        }
    }
}
