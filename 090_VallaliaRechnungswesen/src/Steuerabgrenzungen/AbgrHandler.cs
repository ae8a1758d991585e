using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Applications;
using Vallalia.BusinessObjects;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;

namespace Vallalia.Rechnungswesen.Steuerabgrenzungen
{
    /// <summary>
    /// Tax deferral bookings for the Windows UI (written from BuchungMaskeControl's save and remove paths, after
    /// OSSHandler and UStVAMinderungHandler): runs 089's AbgrGenerator over the bookings and hands back the
    /// deferral bookings to delete and to save with them; errors are shown and stop the save.
    /// </summary>
    public static class AbgrHandler
    {
        /// <param name="buchungen">The bookings to save or remove (bool: true = the booking is removed).</param>
        /// <returns>False when the generator reported errors (they are shown to the user).</returns>
        public static bool CheckShowDialogAbgrenzungsbuchungen(IWin32Window owner, IBuchungBaseManagement management, IEnumerable<(BuchungBilanz Buchung, bool Remove)> buchungen,
            out List<BuchungBilanz> buchungenLoeschen, out List<BuchungBilanz> buchungenSpeichern)
        {
            if (management == null)
                throw new ArgumentNullException(nameof(management));
            if (buchungen == null)
                throw new ArgumentNullException(nameof(buchungen));

            buchungenLoeschen = new List<BuchungBilanz>();
            buchungenSpeichern = new List<BuchungBilanz>();
            var list = buchungen.Where(x => !x.Buchung.IsDauerbuchungOrRechnungsabgrenzung()).ToList();
            if (list.Count == 0)
                return true;

            // As OSSHandler: outside the local service scenario the repositories resolve through a registered factory.
            if (management.DataFactory.ApplicationModel.ApplicationScenario != ApplicationScenario.Service && DataFactoryRegistrar.Current == null)
                DataFactoryRegistrar.Register(management.DataFactory);

            Dictionary<BuchungBilanzBase, List<BuchungBilanz>> loeschen, speichern;
            Dictionary<BuchungBilanzBase, string> errors;
            using (var gen = new OwnAbgrGenerator(management))
                gen.DoAbgrenzungsbuchungen(list, out loeschen, out speichern, out errors);

            if (errors.Count > 0)
            {
                var text = string.Join(Environment.NewLine, errors.Select(x => x.Value).Where(x => !string.IsNullOrEmpty(x)).Distinct());
                MessageBox.Show(owner, "Die Abgrenzungsbuchungen konnten nicht erstellt werden:" + Environment.NewLine + Environment.NewLine + text,
                    "Steuerabgrenzung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            buchungenLoeschen = loeschen.SelectMany(x => x.Value).Distinct().ToList();
            buchungenSpeichern = speichern.SelectMany(x => x.Value).Distinct().ToList();
            return true;
        }

        /// <summary>Generator whose storage access goes through the repositories and the management's account cache.</summary>
        private sealed class OwnAbgrGenerator : AbgrGenerator
        {
            private IBuchungBaseManagement management;
            private IFibuDatenRepository fibuDaten;
            private IFibuStammRepository fibuStamm;
            private ISteuerschluesselRepository steuerschluessel;
            private IKontoRepository konten;

            internal OwnAbgrGenerator(IBuchungBaseManagement management)
            {
                this.management = management;
            }

            private IFibuDatenRepository FibuDaten => this.fibuDaten ?? (this.fibuDaten = DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>());
            private IFibuStammRepository FibuStamm => this.fibuStamm ?? (this.fibuStamm = DataFactoryRegistrar.ResolveRepository<IFibuStammRepository>());
            private ISteuerschluesselRepository Steuerschluessel => this.steuerschluessel ?? (this.steuerschluessel = DataFactoryRegistrar.ResolveRepository<ISteuerschluesselRepository>());
            private IKontoRepository Konten => this.konten ?? (this.konten = DataFactoryRegistrar.ResolveRepository<IKontoRepository>());

            protected override Dictionary<long, KeyValuePair<long, List<long>>> IsSteuerabgrenzungVerbund(IEnumerable<long> buchungIds, bool searchOnlyASAusloeser)
                => this.FibuDaten.IsSteuerabgrenzungVerbund(buchungIds, searchOnlyASAusloeser);

            protected override Dictionary<long, BuchungBilanz> LoadBuchungen(IEnumerable<long> buchungsIds) => this.FibuDaten.LoadBuchungen(buchungsIds);

            protected override Dictionary<long, Konto> LoadKonten(IEnumerable<long> kontenIds) => this.management.CheckLoadKonten(kontenIds, false);

            protected override List<Steuerschluessel> LoadSteuerschluessel(ArchivKennzeichnen archivKz) => this.Steuerschluessel.GetSteuerschluessels(archivKz).ToList();

            protected override Wirtschaftsjahr LoadWirtschaftsjahrByDate(long mandantId, DateTime date, bool loadKontenplan)
                => this.FibuStamm.GetWirtschaftsjahrByDate(mandantId, date, loadKontenplan);

            protected override List<long> LoadKontoIdByFunction(long mandantId, Kontenfunktionen funktion, long kontenplanNr, ArchivKennzeichnen kz)
                => this.Konten.GetKontoIdByFunction(mandantId, funktion, kontenplanNr, kz);

            protected override List<long> CopyArchivKontoToMandantWithFunction(long mandantId, Kontenfunktionen kontenfunktion, long ktoPlanNr)
                => this.Konten.CopyArchivKontoToMandantWithFunction(mandantId, kontenfunktion, ktoPlanNr);

            protected override bool CalcBuchung(ref BuchungBilanz buchung, out List<string> errors)
            {
                BuchungBilanzBase b = buchung;
                var ok = this.FibuDaten.CalculateBuchung(ref b, out errors, out _);
                buchung = (BuchungBilanz)b;
                return ok;
            }

            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                this.management = null;
                this.fibuDaten?.Dispose();
                this.fibuDaten = null;
                this.fibuStamm?.Dispose();
                this.fibuStamm = null;
                this.steuerschluessel?.Dispose();
                this.steuerschluessel = null;
                this.konten?.Dispose();
                this.konten = null;
            }
        }
    }
}
