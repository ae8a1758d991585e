using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Applications;
using Vallalia.Common.Ui.ViewModels;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.Sondermeldungen.ViewModels;
using Vallalia.Rechnungswesen.Sondermeldungen.Views;

namespace Vallalia.Rechnungswesen.Sondermeldungen
{
    /// <summary>
    /// Kapselt den Umgang mit OSS-Buchungen für das Windows-UI.
    /// </summary>
    public static class OSSHandler
    {
        /// <summary>
        /// Führt eine OSS-Prüfung auf die angegebene Buchung/Buchungen aus.
        /// Evtl. werden OSS-Informationen angelegt um auf Verdachtsmomente hinzuweisen.
        /// Der Benutzer hat dann die Möglichkeit diese zu bearbeiten.
        /// Es sollte ohnehin nach dem Aufruf dieser Methode geprüft werden ob die Buchungen gültig sind sowohl mit als auch ohne OSS-Informationen.
        /// </summary>
        /// <param name="owner">Window das als Eigentümer für das Detailwindow verwendet wird.</param>
        /// <param name="management">Verwaltungsklasse die für ggf. zusätzliche Abfragen (z.B. Kontenplan) benutzt wird.</param>
        /// <param name="buchungen">Die Buchungen die dialogseitig geprüft werden brauchen. Die Bollwerte geben an ob die Buchung bereits als gültig befüllt wurde.</param>
        /// <param name="buchungenChanged">Ausgabe der Buchungen die durch den Dialog verändert wurden.</param>
        /// <returns>True wenn der Dialog sich normal beendet hat - Buchungen sind damit aufbereitet. False wenn der Dialog mit Cancel abgebrochen wurde.</returns>
        public static bool CheckShowDialogOSS(IWin32Window owner, IBuchungBaseManagement management, IEnumerable<(BuchungBilanz Buchung, bool Valid)> buchungen, out List<BuchungBilanz> buchungenChanged)
        {
            if (management == null)
            {
                throw new ArgumentNullException(nameof(management));
            }

            // Outside the local service scenario the generator's lazy repository properties
            // resolve through DataFactoryRegistrar, so a factory must be registered first. An
            // already registered factory is left in place and not replaced by this management's
            // factory.
            if (management.DataFactory.ApplicationModel.ApplicationScenario != ApplicationScenario.Service
                && DataFactoryRegistrar.Current == null)
            {
                DataFactoryRegistrar.Register(management.DataFactory);
            }

            // The generator owns the repositories it resolves lazily and disposes them, so it
            // lives only for this one dialog run.
            using (var retVal = new OwnOSSGenerator(management))
            {
                return CheckShowDialogOSS(owner, retVal, buchungen, management.Wirtschaftsjahr.KontenplanId, out buchungenChanged);
            }
        }

        /// <summary>
        /// Führt eine OSS-Prüfung auf die angegebene Buchung/Buchungen aus.
        /// Evtl. werden OSS-Informationen angelegt um auf Verdachtsmomente hinzuweisen.
        /// Der Benutzer hat dann die Möglichkeit diese zu bearbeiten.
        /// Es sollte ohnehin nach dem Aufruf dieser Methode geprüft werden ob die Buchungen gültig sind sowohl mit als auch ohne OSS-Informationen.
        /// </summary>
        /// <param name="owner">Window das als Eigentümer für das Detailwindow verwendet wird.</param>
        /// <param name="oss">Bereits erzeugter Handler über OssGenerator() von management.</param>
        /// <param name="buchungen">Die Buchungen die dialogseitig geprüft werden brauchen. Die Bollwerte geben an ob die Buchung bereits als gültig befüllt wurde.</param>
        /// <param name="buchungenChanged">Ausgabe der Buchungen die durch den Dialog verändert wurden.</param>
        /// <param name="kontenplanId">Id des Kontenplan des Wirtschaftsjahr.</param>
        /// <returns>True wenn der Dialog sich normal beendet hat - Buchungen sind damit aufbereitet. False wenn der Dialog mit Cancel abgebrochen wurde.</returns>
        public static bool CheckShowDialogOSS(IWin32Window owner, OSSGenerator oss, IEnumerable<(BuchungBilanz Buchung, bool Valid)> buchungen, long kontenplanId, out List<BuchungBilanz> buchungenChanged)
        {
            return CheckShowDialogOSS(owner, oss, buchungen, false, kontenplanId, out buchungenChanged);
        }

        /// <summary>
        /// Führt eine OSS-Prüfung auf die angegebene Buchung/Buchungen aus.
        /// Evtl. werden OSS-Informationen angelegt um auf Verdachtsmomente hinzuweisen.
        /// Der Benutzer hat dann die Möglichkeit diese zu bearbeiten.
        /// Es sollte ohnehin nach dem Aufruf dieser Methode geprüft werden ob die Buchungen gültig sind sowohl mit als auch ohne OSS-Informationen.
        /// </summary>
        /// <param name="owner">Window das als Eigentümer für das Detailwindow verwendet wird.</param>
        /// <param name="oss">Bereits erzeugter Handler über OssGenerator() von management.</param>
        /// <param name="buchungen">Die Buchungen die dialogseitig geprüft werden brauchen. Die Bollwerte geben an ob die Buchung bereits als gültig befüllt wurde.</param>
        /// <param name="showValidKamBuchungen">True wenn bereits bestehende, gültige KAM-Buchungen zum Editieren angezeigt werden sollen.</param>
        /// <param name="kontenplanId">Id des Kontenplan des Wirtschaftsjahr.</param>
        /// <param name="buchungenChanged">Ausgabe der Buchungen die durch den Dialog verändert wurden.</param>
        /// <returns>True wenn der Dialog sich normal beendet hat - Buchungen sind damit aufbereitet. False wenn der Dialog mit Cancel abgebrochen wurde.</returns>
        public static bool CheckShowDialogOSS(IWin32Window owner, OSSGenerator oss, IEnumerable<(BuchungBilanz Buchung, bool Valid)> buchungen, bool showValidKamBuchungen, long kontenplanId, out List<BuchungBilanz> buchungenChanged)
        {
            if (oss == null)
            {
                throw new ArgumentNullException(nameof(oss));
            }

            if (buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            //Zunächst ausschliessen dass die Methode grundlos ausgeführt wird.
            buchungen = buchungen
                .Where(x => !x.Buchung.IsDauerbuchungOrRechnungsabgrenzung())
                .ToList();

            // When every booking is a recurring or accrual booking there is nothing to check, and
            // this counts as a normal end with no changed bookings.
            if (!buchungen.Any())
            {
                buchungenChanged = new List<BuchungBilanz>();
                return true;
            }

            //Jetzt Buchungen heraussuchen die auch tatsächlich Informationen benötigen. Verbundene Relationen müssen vollständig enthalten sein!
            oss.CheckIsOSSBuchung(buchungen, out List<BuchungBilanzBase> ossBuchungen, out Dictionary<BuchungBilanzBase, string> relatedIsnOsss);

            //Alle Teilbuchungen als ungültig betrachten wenn oss-info vorhanden ist. Normalerweise ist dass nicht nötig, nur manchmal z.B. bei Gutschriften die kein Skonto enthalten.
            foreach (BuchungBilanzBase buchung in buchungen.Select(x => (BuchungBilanzBase)x.Buchung).Union(buchungen.SelectMany(x => x.Buchung.Teilbuchungen.Select(y => (BuchungBilanzBase)y))))
            {
                // Main bookings and sub-bookings that the check did not flag lose any existing OSS
                // info, so stale data cannot stay behind on a booking that no longer qualifies.
                if (buchung is IBuchung iBuchung && !ossBuchungen.Contains(buchung))
                {
                    iBuchung.ZusatzInfo.SondermeldungOSS = null;
                }
            }

            //Evtl. Buchungen entfernen bei denen sowohl Buchungen als auch deren Teilbuchungen OSS-Informationen enthalten die gültig sind. Dies erfolgt wenn KAM-Buchungen bearbeitet werden.
            if (!showValidKamBuchungen)
            {
                // A booking is hidden from the dialog only when it already carries OSS info, has a
                // persisted model on itself or on its main booking, and that info validates. Every
                // other booking stays in the list for editing.
                ossBuchungen.RemoveAll(ob =>
                {
                    //Bereits die Hauptbuchung muss ein OSS-Info vorhanden sein.
                    if (!(ob is IBuchung iBuchung) || iBuchung.ZusatzInfo.SondermeldungOSS == null)
                    {
                        return false;
                    }

                    //Die Buchung muss über eine ID verfügen. Das können zum einen die Platzhalter-Buchung vom KAM sein - dann extra prüfen ob evtl. die Teilbuchung vorhanden ist.
                    if (!(ob is BuchungBilanzModel) && !(ob.HauptBuchung is BuchungBilanzModel))
                    {
                        return false;
                    }

                    return oss.ValidateOSSDaten(iBuchung, false, false, out List<(string Schluessel, List<string> Meldungen)> _);
                });
            }

            //OSS-Werte im Vorfeld ermitteln.
            oss.CreatePreAllocation(ossBuchungen);

            // The view model is disposed after the dialog closes, so everything read from it has
            // to happen inside this block.
            using (var vm = new OSSMaskeMainModel(oss, ossBuchungen, kontenplanId, relatedIsnOsss))
            {
                // If the view model ends up with no bookings to edit, no window opens and the call
                // counts as successful.
                if (vm.Buchungen.Count == 0)
                {
                    buchungenChanged = new List<BuchungBilanz>();
                    return true;
                }

                var win = new OSSMaskeMainWindow(vm);
                if (owner != null)
                {
                    // Setting the WPF owner to the WinForms handle keeps the modal window above
                    // the calling form.
                    new System.Windows.Interop.WindowInteropHelper(win) { Owner = owner.Handle };
                }
                // Without this, keyboard input from the WinForms message loop does not reach the
                // WPF window.
                System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(win);
                var result = win.ShowDialog();
                // Errors in the view model turn the result into a cancel even when the dialog
                // itself closed with OK.
                if (vm.HasErrors)
                {
                    buchungenChanged = new List<BuchungBilanz>();
                    return false;
                }

                if (!result.HasValue || !result.Value)
                {
                    buchungenChanged = new List<BuchungBilanz>();
                    return false;
                }

                // An input booking counts as changed when it or any of its sub-bookings was part
                // of the dialog, so the caller gets back main bookings even when only a
                // sub-booking was edited.
                var modelBuchungs = vm.Buchungen.Select(x => x.BuchungBilanz).ToHashSet();
                buchungenChanged = buchungen.Select(x => x.Buchung)
                    .Where(x => modelBuchungs.Contains(x) || x.TeilbuchungenAll.Any(y => modelBuchungs.Contains(y)))
                    .ToList();
            }

            return true;
        }

        /// <summary>
        /// Überschreibt den Data-Layer Konstruktor. Specherzugriff wird von der Library bereitgestellt.
        /// </summary>
        private sealed class OwnOSSGenerator : OSSGenerator
        {
            #region Fields (1) 

            private IBuchungBaseManagement _management;
            /// <summary>
            /// The country list is loaded once per generator and then filtered for each request.
            /// </summary>
            private IList<Stammdaten.Land> _laender;

            #endregion Fields 

            #region Constructors (1) 

            /// <inheritdoc />
            internal OwnOSSGenerator(IBuchungBaseManagement management)
            {
                _management = management ?? throw new ArgumentNullException(nameof(management));
            }
            #endregion Constructors 
            #region Legacy (6)

            [Obsolete("Eigenschaft FibuStammRepository verwenden")]
            private IFibuStammRepository _fibuStammRepository;

            [Obsolete("Eigenschaft FibuDatenRepository verwenden")]
            private IFibuDatenRepository _fibuDatenRepository;

            [Obsolete("Eigenschaft SteuerschluesselRepository verwenden")]
            private ISteuerschluesselRepository _steuerschluesselRepository;

            [Obsolete("Eigenschaft LandRepository verwenden")]
            private ILandRepository _landRepository;

            [Obsolete("Eigenschaft MandantRepository verwenden")]
            private IMandantRepository _mandantRepository;


            /// <summary>
            /// Each repository is resolved on first use and kept until Dispose. This depends on
            /// DataFactoryRegistrar having a registered factory.
            /// </summary>
            private IFibuStammRepository FibuStammRepository =>
                _fibuStammRepository ?? (_fibuStammRepository = DataFactoryRegistrar.ResolveRepository<IFibuStammRepository>());

            private IFibuDatenRepository FibuDatenRepository =>
                _fibuDatenRepository ?? (_fibuDatenRepository = DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>());

            private ISteuerschluesselRepository SteuerschluesselRepository =>
                _steuerschluesselRepository ??
                (_steuerschluesselRepository = DataFactoryRegistrar.ResolveRepository<ISteuerschluesselRepository>());

            private ILandRepository LandRepository =>
                _landRepository ?? (_landRepository = DataFactoryRegistrar.ResolveRepository<ILandRepository>());

            private IMandantRepository MandantRepository =>
                _mandantRepository ?? (_mandantRepository = DataFactoryRegistrar.ResolveRepository<IMandantRepository>());

            /// <inheritdoc />
            protected override Stammdaten.Mandant LoadMandant(long mandantId)
            {
                return MandantRepository.GetMandant(mandantId);
            }

            /// <inheritdoc />
            protected override Dictionary<long, Konto> LoadKonten(IEnumerable<long> kontenIds)
            {
                return _management.CheckLoadKonten(kontenIds, false);
            }

            /// <inheritdoc />
            protected override List<Steuerschluessel> LoadSteuerschluessel(ArchivKennzeichnen archivKz)
            {
                return SteuerschluesselRepository.GetSteuerschluessels(archivKz).ToList();
            }

            /// <inheritdoc />
            protected override Stammdaten.Wirtschaftsjahr LoadWirtschaftsjahrByDate(long mandantId, DateTime date, bool loadKontenplan)
            {
                return FibuStammRepository.GetWirtschaftsjahrByDate(mandantId, date, loadKontenplan);
            }

            /// <inheritdoc />
            protected override Dictionary<long, BuchungSondermeldungOSS> LoadLastSondermeldungOSS(IEnumerable<long> buchungIds)
            {
                return FibuDatenRepository.LoadLastSondermeldungOSS(buchungIds);
            }

            /// <inheritdoc />
            protected override Dictionary<long, Stammdaten.Land> LoadLaenderRewe(IEnumerable<long> laenderIds)
            {
                if (laenderIds == null)
                {
                    throw new ArgumentNullException(nameof(laenderIds));
                }

                // An empty id list is rejected instead of returning an empty dictionary, so
                // callers must filter before calling.
                if (!laenderIds.Any())
                {
                    throw new ArgumentException("Leere Auflistung übergeben.", nameof(laenderIds));
                }

                _laender = _laender ?? LandRepository.GetLaenderRewe();

                var laenderIdsHash = laenderIds.ToHashSet();
                return _laender.Where(x => laenderIdsHash.Contains(x.Id)).ToDictionary(x => x.Id, x => x);
            }

            /// <inheritdoc />
            protected override Dictionary<long, OssNiederlWarenl> LoadSondermeldungOSSMandantNiederlWarenl(IEnumerable<long> ossNiederlWarenIds)
            {
                return FibuDatenRepository.LoadSondermeldungOSSMandantNiederlWarenl(ossNiederlWarenIds);
            }

            #endregion Legacy

            #region Methods (3) 

            /// <inheritdoc />
            public override bool CalcBuchung(ref BuchungBilanzBase buchung, out List<string> errors)
            {
                var ruleWarnings = new List<(bool IsKamWarning, string Message)>();
                // Rule warnings from the calculation are thrown away here; only the errors reach
                // the caller.
                return FibuDatenRepository.CalculateBuchung(ref buchung, out errors, out ruleWarnings);
            }

            /// <inheritdoc />
            protected override void Dispose(bool disposing)
            {
                // Repositories are disposed through their backing fields, so one that was never
                // resolved is not created just to be disposed.
                base.Dispose(disposing);
                _management = null;
                _laender = null;
                _fibuStammRepository?.Dispose();
                _fibuStammRepository = null;
                _fibuDatenRepository?.Dispose();
                _fibuDatenRepository = null;
                _steuerschluesselRepository?.Dispose();
                _steuerschluesselRepository = null;
                _landRepository?.Dispose();
                _landRepository = null;
                _mandantRepository?.Dispose();
                _mandantRepository = null;
            }

            #endregion Methods 
        }
    }
}
