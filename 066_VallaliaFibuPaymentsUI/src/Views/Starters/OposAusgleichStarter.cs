/*
 * Static entry points that build the OPOS settlement dialog or its per-item edit dialog and show
 * it modally through OposStarter.ShowWindowAsDialog. The Window-owner overloads work out a default
 * position from the owner and convert it to an IWin32Window. Overloads without unsavedPlaene pass
 * null for it. All calls end in the IWin32Window overload with unsavedPlaene, which creates the
 * view model and applies the position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

using Vallalia.Common.Ui.Utils;
using Vallalia.Fibu.Payments.UI.ViewModels;
using Vallalia.Fibu.Payments.UI.Views;

using Vallalia.Rechnungswesen;

using Microsoft.Extensions.Logging;

namespace Vallalia.Fibu.Payments.UI.Views.Starters
{
    /// <summary>
    /// OPOS-Ausgleich Verwaltung
    /// </summary>
    public static class OposAusgleichStarter
    {
        /// <summary>
        /// OPOS-Ausgleich verwalten
        /// </summary>
        /// <param name="buchung">zu verwaltender OPOS-Buchung</param>
        /// <param name="owner">owner</param>
        /// <param name="sachkonten">optional zu verwendende Sachkonten</param>
        /// <param name="windowPosition">gewünschte Fensterposition</param>
        /// <returns>ok/cancel</returns>
        public static bool? ShowAsDialog(Window owner, BuchungBilanz buchung, IList<Konto> sachkonten = null, System.Windows.Rect? windowPosition = null) => ShowAsDialog(owner, buchung, null, sachkonten, windowPosition);

        /// <summary>
        /// Only this overload checks buchung for null; a call that starts with the IWin32Window
        /// overloads reaches the view model without that check.
        /// </summary>
        public static bool? ShowAsDialog(Window owner, BuchungBilanz buchung, IList<OposZahlungsplan> unsavedPlaene, IList<Konto> sachkonten = null, System.Windows.Rect? windowPosition = null)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));

            if (owner != null && windowPosition == null)
            {
                // Default is the lower half of the owner, e.g. owner Left 100, Top 50, Width 800,
                // Height 600 gives a rect at (100, 350) of size 800×300.
                windowPosition = new Rect(new Point(owner.Left, owner.Top + owner.Height / 2), new Size(owner.Width, owner.Height / 2));
            }

            return ShowAsDialog(owner.ToWin32Window(), buchung, unsavedPlaene, sachkonten, windowPosition);
        }


        /// <summary>
        /// OPOS-Ausgleich verwalten
        /// </summary>
        /// <param name="buchung">zu verwaltender OPOS-Buchung</param>
        /// <param name="owner">owner</param>
        /// <param name="sachkonten">optional zu verwendende Sachkonten</param>
        /// <param name="windowPosition">gewünschte Fensterposition</param>
        /// <returns>ok/cancel</returns>
        public static bool? ShowAsDialog(IWin32Window owner, BuchungBilanz buchung, IList<Konto> sachkonten = null, System.Windows.Rect? windowPosition = null) => ShowAsDialog(owner, buchung, null, sachkonten, windowPosition);

        /// <summary>
        /// OPOS-Ausgleich verwalten
        /// </summary>
        /// <param name="buchung">zu verwaltender OPOS-Buchung</param>
        /// <param name="owner">owner</param>
        /// <param name="sachkonten">optional zu verwendende Sachkonten</param>
        /// <param name="windowPosition">gewünschte Fensterposition</param>
        /// <returns>ok/cancel</returns>
        public static bool? ShowAsDialog(IWin32Window owner, BuchungBilanz buchung, IList<OposZahlungsplan> unsavedPlaene, IList<Konto> sachkonten = null, System.Windows.Rect? windowPosition = null)
        {
            // ToList gives the view model its own new list object, so later adds or removes on the
            // caller's sachkonten list do not reach it; a null list stays null.
            var dlg = new OposAusgleichDialog { DataContext = new OposAusgleichViewModel(buchung, sachkonten?.ToList(), unsavedPlaene) };

            if (windowPosition != null)
            {
                // Manual is needed so the explicit Top and Left are used instead of a computed
                // startup location; without a position, the dialog's own startup setting stays.
                dlg.WindowStartupLocation = WindowStartupLocation.Manual;
                dlg.Top = windowPosition.Value.Top;
                dlg.Left = windowPosition.Value.Left;
                dlg.Width = windowPosition.Value.Width;
                dlg.Height = windowPosition.Value.Height;
            }

            return OposStarter.ShowWindowAsDialog(dlg, owner);
        }

        /// <summary>
        /// Opens the edit dialog for a single settlement item, building its view model from the
        /// item, the booking, the account and the list of accounts.
        /// </summary>
        internal static bool? ShowEditDialog(Window owner, Models.OposAusgleichDataItem item, IBuchung buchung, Data.Rechnungswesen.Models.Payments.PreviewOposKonto konto, IList<Konto> konten)
        {
            var model =
                new OposAusgleichEditViewModel(
                    item,
                    buchung,
                    konto,
                    konten);

            var dlg = new OposAusgleichEditDialog { DataContext = model };

            // Its result comes straight from OposStarter.ShowWindowAsDialog, as in ShowAsDialog.
            return OposStarter.ShowWindowAsDialog(dlg, owner);
        }
    }
}
