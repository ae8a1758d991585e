/*
 * Runs a check on a saved booking before it is edited or removed, and shows the user why the
 * action is blocked. The static entry point skips bookings that need no check and registers a data
 * factory if needed. It then runs a private subclass of UStVAMinderungChecker and shows any
 * returned reason in a message box. The subclass fills in the base class's hooks: it asks Yes/No
 * questions through message boxes and validates, calculates, loads, saves and removes bookings
 * through repositories. Those repositories are resolved from DataFactoryRegistrar on first use, so
 * registration has to happen before the check runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Applications;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen.Maske;
using DrariRia;

namespace Vallalia.Rechnungswesen.UStVA
{
    public static class UStVAMinderungHandler
    {
        public static bool CheckShowDialogUStVAMinderung(IWin32Window owner, IBuchungBaseManagement management,
           BuchungBilanz buchung, bool isRemoving, out bool isSavedOrRemoved)
        {
            if (management == null) throw new ArgumentNullException(nameof(management));
            if (buchung == null) throw new ArgumentNullException(nameof(buchung));
            // An Id of 0 or a Dauerbuchung/Rechnungsabgrenzung skips the check: the result is
            // true, with nothing saved or removed.
            if (buchung.Id == 0 || buchung.IsDauerbuchungOrRechnungsabgrenzung())
            {
                isSavedOrRemoved = false;
                return true;
            }
            // Registration happens only outside the Kanzlei scenario and only when no factory is
            // registered yet, so an existing registration is never replaced.
            if (management.DataFactory.ApplicationModel.ApplicationScenario != ApplicationScenario.Kanzlei && DataFactoryRegistrar.Current == null)
                DataFactoryRegistrar.Register(management.DataFactory);
            string whyNot;
            bool isValid;
            // Disposing the checker also disposes any repository it resolved during the check.
            using (var checker = new OwnUStVAMinderungChecker(owner, management))
                isValid = checker.CheckUStVAMinderung(buchung, isRemoving, out isSavedOrRemoved, out whyNot);
            // The reason is shown whenever it is non-empty, even if isValid is true; the caption
            // depends on isRemoving.
            if (!string.IsNullOrEmpty(whyNot))
                MessageBox.Show(owner, whyNot, isRemoving ? "Löschen nicht möglich." : "Bearbeiten nicht möglich.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return isValid;
        }

        private sealed class OwnUStVAMinderungChecker : UStVAMinderungChecker
        {
            private IWin32Window _owner;
            private IBuchungBaseManagement _management;
            [Obsolete("Eigenschaft FibuStammRepository verwenden")]
            private IFibuStammRepository _fibuStammRepository;
            [Obsolete("Eigenschaft FibuDatenRepository verwenden")]
            private Vallalia.Data.Rechnungswesen.Repositories.IFibuDatenRepository _fibuDatenRepository;

            internal OwnUStVAMinderungChecker(IWin32Window owner, IBuchungBaseManagement management)
            {
                _owner = owner;
                _management = management ?? throw new ArgumentNullException(nameof(management));
            }

            /// <summary>
            /// Both properties resolve their repository once and cache it in the field. Reading the
            /// field directly would give null before first use.
            /// </summary>
            private IFibuStammRepository FibuStammRepository =>
                _fibuStammRepository ?? (_fibuStammRepository = DataFactoryRegistrar.ResolveRepository<IFibuStammRepository>());
            private Vallalia.Data.Rechnungswesen.Repositories.IFibuDatenRepository FibuDatenRepository =>
                _fibuDatenRepository ?? (_fibuDatenRepository = DataFactoryRegistrar.ResolveRepository<Vallalia.Data.Rechnungswesen.Repositories.IFibuDatenRepository>());

            protected override bool AskShouldWeDo(string text, string caption)
            {
                return MessageBox.Show(_owner, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }

            protected override List<string> ValidateBuchung(BuchungBilanz buchung)
            {
                BuchungMaskeControlFields? controlFields;
                return FibuDatenRepository.ValidateBuchung(buchung, _management.MaskeSettings, out controlFields);
            }

            /// <summary>
            /// CalculateBuchung takes a ref BuchungBilanzBase, so the booking goes in through the
            /// base type and is cast back afterwards. The required AGL accounts it reports are
            /// discarded.
            /// </summary>
            protected override bool CalcBuchung(ref BuchungBilanz buchung, out List<string> errors)
            {
                var buch = (BuchungBilanzBase)buchung;
                List<(bool CreateAglKonto, string AglKontonummer)> requiredAglAccounts;
                var ret = FibuDatenRepository.CalculateBuchung(ref buch, out errors, out requiredAglAccounts);
                buchung = (BuchungBilanz)buch;
                return ret;
            }

            protected override bool IsRemoveable(BuchungBilanz buchung, out string whyNot)
            {
                // The flag is forced to true only for the Removeable call and is restored in
                // finally, even if that call throws. Without MaskeSettings nothing is changed.
                var ignore = _management.MaskeSettings?.IgnoreOnValidationUStVAMinderung ?? false;
                if (_management.MaskeSettings != null) _management.MaskeSettings.IgnoreOnValidationUStVAMinderung = true;
                try
                {
                    return BuchungMaskeBaseManagement.Removeable(_management, buchung, out whyNot);
                }
                finally
                {
                    if (_management.MaskeSettings != null) _management.MaskeSettings.IgnoreOnValidationUStVAMinderung = ignore;
                }
            }

            protected override BuchungBilanz LoadBuchung(long buchungId)
            {
                BuchungBilanz ret;
                // If the repository returns no entry for the id, TryGetValue leaves ret null, and
                // null is returned.
                FibuDatenRepository.LoadBuchungen(new[] { buchungId }).TryGetValue(buchungId, out ret);
                return ret;
            }

            protected override void SaveStornobuchung(BuchungBilanz buchung)
            {
                FibuDatenRepository.SaveBuchungen(new[] { buchung }.ToList());
            }

            protected override void RemoveStornobuchung(BuchungBilanz buchung)
            {
                FibuDatenRepository.RemoveBuchungen(new[] { buchung }.ToList());
            }

            protected override Wirtschaftsjahr LoadWirtschaftsjahrByDate(long mandantId, DateTime date, bool loadKontenplan)
            {
                return FibuStammRepository.GetWirtschaftsjahrByDate(mandantId, date, loadKontenplan);
            }

            /// <summary>
            /// Repositories that were never resolved are null and are skipped. Fields are cleared
            /// after the base class has disposed.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                _owner = null;
                _management = null;
                _fibuStammRepository?.Dispose();
                _fibuStammRepository = null;
                _fibuDatenRepository?.Dispose();
                _fibuDatenRepository = null;
            }
        }
    }
}
