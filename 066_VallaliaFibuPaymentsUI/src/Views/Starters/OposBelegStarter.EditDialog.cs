/*
 * Overloads that open the modal edit dialog for a payment plan. A plan can be given by account and
 * document number, by plan id, or as an existing OposZahlungsplan object. Every variant that takes
 * a WPF Window converts it with ToWin32Window and forwards to its IWin32Window counterpart.
 * Leaving out unsavedPlaene passes null instead. All paths end in the three IWin32Window methods
 * at the bottom. Each of those builds the view model and an OposBelegEditDialog, shows it through
 * OposStarter.ShowWindowAsDialog, and then reads HasSavedChanges.
 */
using Vallalia.Common.Ui.Utils;
using Vallalia.Fibu.Payments.UI.ViewModels;
using Vallalia.Fibu.Payments.UI.Views.Starters;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;

namespace Vallalia.Fibu.Payments.UI.Views.Starters
{
    public static partial class OposBelegStarter
    {
        public static bool ShowEditDialog(System.Windows.Window owner, long mandantId, long kontoId, string belegNummer, DateTime? belegDatum, bool onlyApplyChanges,
            out OposZahlungsplan zahlungsplan)
        {
            // The cast makes the call bind to the overload that takes unsavedPlaene.
            return ShowEditDialog(owner, mandantId, kontoId, belegNummer, belegDatum, onlyApplyChanges, out zahlungsplan, null as IList<OposZahlungsplan>);
        }

        public static bool ShowEditDialog(System.Windows.Window owner, long mandantId, long kontoId, string belegNummer, DateTime? belegDatum, bool onlyApplyChanges,
            out OposZahlungsplan zahlungsplan, IList<OposZahlungsplan> unsavedPlaene)
        {
            // Converting the owner here means only the IWin32Window variant needs its own body.
            return ShowEditDialog(owner.ToWin32Window(), mandantId, kontoId, belegNummer, belegDatum, onlyApplyChanges, out zahlungsplan, unsavedPlaene);
        }

        public static bool ShowEditDialog(System.Windows.Interop.IWin32Window owner, long mandantId, long kontoId, string belegNummer, DateTime? belegDatum, bool onlyApplyChanges,
            out OposZahlungsplan zahlungsplan)
        {
            return ShowEditDialog(owner, mandantId, kontoId, belegNummer, belegDatum, onlyApplyChanges, out zahlungsplan, null as IList<OposZahlungsplan>);
        }

        public static bool ShowEditDialog(System.Windows.Interop.IWin32Window owner, long mandantId, long kontoId, string belegNummer, DateTime? belegDatum, bool onlyApplyChanges,
            out OposZahlungsplan zahlungsplan, IList<OposZahlungsplan> unsavedPlaene)
        {
            // A new plan is identified by mandant, account, document number and an optional date.
            // onlyApplyChanges is passed by name.
            var vm = new OposBelegEditViewModel(mandantId, kontoId, unsavedPlaene, belegNummer, belegDatum, onlyApplyChanges: onlyApplyChanges);
            var wnd = new OposBelegEditDialog() { DataContext = vm };
            OposStarter.ShowWindowAsDialog(wnd, owner);

            var saved = vm.HasSavedChanges;

            // The edited plan is handed out only when changes were saved. A cancelled dialog
            // yields null together with false.
            zahlungsplan = saved ? vm.EditItem : null;
            return saved;
        }

        /// <summary>
        /// These overloads load an existing plan by its id. They give only the saved flag back, not
        /// the plan.
        /// </summary>
        public static bool ShowEditDialog(System.Windows.Window owner, long mandantId, long zahlungsplanId)
        {
            return ShowEditDialog(owner, mandantId, zahlungsplanId, null );
        }

        public static bool ShowEditDialog(System.Windows.Window owner, long mandantId, long zahlungsplanId, IList<OposZahlungsplan> unsavedPlaene)
        {
            return ShowEditDialog(owner.ToWin32Window(), mandantId, zahlungsplanId, unsavedPlaene);
        }

        public static bool ShowEditDialog(System.Windows.Interop.IWin32Window owner, long mandantId, long zahlungsplanId)
        {
            return ShowEditDialog(owner, mandantId, zahlungsplanId, null );
        }

        public static bool ShowEditDialog(System.Windows.Interop.IWin32Window owner, long mandantId, long zahlungsplanId, IList<OposZahlungsplan> unsavedPlaene)
        {
            var vm = new OposBelegEditViewModel(mandantId, zahlungsplanId, unsavedPlaene);
            var wnd = new OposBelegEditDialog() { DataContext = vm };
            OposStarter.ShowWindowAsDialog(wnd, owner);

            var saved = vm.HasSavedChanges;

            return saved;
        }

        /// <summary>
        /// These overloads edit an OposZahlungsplan object the caller already holds.
        /// onlyApplyChanges defaults to true.
        /// </summary>
        public static bool ShowEditDialog(System.Windows.Window owner, long mandantId, OposZahlungsplan zahlungsplan, bool onlyApplyChanges = true)
        {
            return ShowEditDialog(owner, mandantId, zahlungsplan, null, onlyApplyChanges);
        }

        public static bool ShowEditDialog(System.Windows.Window owner, long mandantId, OposZahlungsplan zahlungsplan, IList<OposZahlungsplan> unsavedPlaene, bool onlyApplyChanges = true)
        {
            return ShowEditDialog(owner.ToWin32Window(), mandantId, zahlungsplan, unsavedPlaene, onlyApplyChanges);
        }

        public static bool ShowEditDialog(System.Windows.Interop.IWin32Window owner, long mandantId, OposZahlungsplan zahlungsplan, bool onlyApplyChanges = true)
        {
            return ShowEditDialog(owner, mandantId, zahlungsplan, null, onlyApplyChanges);
        }

        public static bool ShowEditDialog(System.Windows.Interop.IWin32Window owner, long mandantId, OposZahlungsplan zahlungsplan, IList<OposZahlungsplan> unsavedPlaene, 
            bool onlyApplyChanges = true)
        {
            // In this constructor onlyApplyChanges comes before unsavedPlaene, unlike the account
            // and document number constructor above.
            var vm = new OposBelegEditViewModel(mandantId, zahlungsplan, onlyApplyChanges, unsavedPlaene);
            var wnd = new OposBelegEditDialog() { DataContext = vm };
            OposStarter.ShowWindowAsDialog(wnd, owner);

            var saved = vm.HasSavedChanges;

            return saved;
        }
    }
}
