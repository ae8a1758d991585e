using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Steuerabgrenzungen
{
    /// <summary>
    /// Generator für Aktivposten wegen unterschiedlicher Steuern.
    /// <para>Externe Überschreibungen:</para>
    /// <para>Braucht GetBerechnungErrorTexte im Resource RebwErrors.en.resx/RebwErrors.de.resx (Alternative: rauskopieren).</para>
    /// </summary>
    internal sealed class AbgrGeneratorInternal : AbgrGenerator
    {
        /// <summary>
        /// Set once in the constructor and cleared in Dispose. Any override called after Dispose
        /// fails with a NullReferenceException.
        /// </summary>
        private BuchungBilanzManager _externManager;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AbgrGeneratorInternal"/> class.
        /// </summary>
        /// <param name="externManager">Manager-Instanz.</param>
        /// <exception cref="ArgumentNullException">externManager</exception>
        internal AbgrGeneratorInternal(BuchungBilanzManager externManager)
        {
            this._externManager = externManager ?? throw new ArgumentNullException(nameof(externManager));
        }

        /// <summary>
        /// Sucht zu Buchungen die Steuerabgrenzungsausloeser. 
        /// In der Rückgabe wird der Key die BuchungId der angefragten Buchung sein und der Wert ist eine Kombi aus BuchungId 
        /// (= Steuerabgrenzungsausloeser) und ein Liste von Buchungen (= Betroffene).
        /// </summary>
        /// <param name="buchungIds">BuchungsIds.</param>
        /// <param name="searchOnlyASAusloeser">Flag ob nur nach Steuerabgrenzungsausloesern gesucht wird.</param>
        /// <returns>Paare von BuchungsId und Ausloeser und Betroffenen.</returns>
        protected override Dictionary<long, KeyValuePair<long, List<long>>> IsSteuerabgrenzungVerbund(IEnumerable<long> buchungIds, bool searchOnlyASAusloeser)
        {
            // Goes through the pool's BuchungBilanzManager rather than through _externManager
            // itself. The keys of the result are the requested booking ids.
            return _externManager.Pool.GetManager<BuchungBilanzManager>().IsSteuerabgrenzungVerbund(buchungIds, searchOnlyASAusloeser);
        }

        /// <summary>
        /// Ruft Buchungen auf Basis der uebergebenen Ids ab.
        /// </summary>
        /// <param name="buchungsIds">Ids.</param>
        /// <returns>Liste der Buchungen.</returns>
        protected override Dictionary<long, BuchungBilanz> LoadBuchungen(IEnumerable<long> buchungsIds)
        {
            return _externManager.Pool.GetManager<BuchungBilanzManager>().LoadBuchungenBilanz<BuchungBilanz>(buchungsIds);
        }

        /// <summary>
        /// Ruft Konten auf Basis der uebergebenen Ids ab.
        /// </summary>
        /// <param name="kontenIds">Ids.</param>
        /// <returns>Liste der Konten.</returns>
        protected override Dictionary<long, Konto> LoadKonten(IEnumerable<long> kontenIds)
        {
            if (kontenIds == null)
            {
                throw new ArgumentNullException(nameof(kontenIds));
            }

            var tmpDict = new Dictionary<long, Konto>();
            // Distinct keeps a repeated id from reaching Add twice, which would throw an
            // ArgumentException. Ids without an account are left out, so the result can hold fewer
            // entries than were requested. Empty input gives an empty dictionary.
            foreach (var id in kontenIds.Distinct())
            {
                var konto = _externManager.CacheLoadKonto(id);
                if (konto != null)
                {
                    tmpDict.Add(konto.Id, konto);
                }
            }

            return tmpDict;
        }

        /// <summary>
        /// Ruft Steuerschlüssel auf Basis der uebergebenen <see cref="ArchivKennzeichnen" />-Flag ab.
        /// </summary>
        /// <returns>Liste der Steuerschlüssel.</returns>
        /// <param name="archivKz">Archivkennzeichen.</param>
        protected override List<Steuerschluessel> LoadSteuerschluessel(ArchivKennzeichnen archivKz)
        {
            return _externManager.Pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(archivKz).Values.ToList();
        }

        /// <summary>
        /// Ruft das Wirtschaftsjahr ab zu der Buchung.
        /// </summary>
        /// <param name="mandantId">Mandantenid.</param>
        /// <param name="date">Buchungsdatum.</param>
        /// <param name="loadKontenplan">Flag ob Kontenplan geladen werden soll.</param>
        /// <returns>Gefundenes Wyirtschaftsjahr / Null.</returns>
        protected override Stammdaten.Wirtschaftsjahr LoadWirtschaftsjahrByDate(long mandantId, DateTime date, 
                                                                                bool loadKontenplan)
        {
            // Both bounds are inclusive, so a booking dated exactly on Endedatum still belongs to
            // that year. If no year matches, the result is null. If two fiscal years cover the
            // same date, SingleOrDefault throws an InvalidOperationException.
            var tmpWj = _externManager.CacheLoadWirtschaftsjahreMandant(mandantId).Select(x => x.Value).SingleOrDefault(x => x.Beginndatum <= date && x.Endedatum >= date);
            if (tmpWj == null)
            {
                return null;
            }

            // The chart of accounts is loaded only when requested, when the year references one
            // (KontenplanId > 0), and when it is not present yet. Repeated calls therefore do not
            // load it again.
            if (loadKontenplan && tmpWj.KontenplanId > 0 && tmpWj.Kontenplan == null)
            {
                _externManager.Pool.GetManager<Stammdaten.WirtschaftsjahrManager>().LoadKontenplan(tmpWj, false);
            }

            return tmpWj;
        }

        /// <summary>
        /// Ruft die KontenIds mit der geünschten Funktion im Mandanten ab.
        /// </summary>
        /// <param name="mandantId">Mandantenid.</param>
        /// <param name="funktion">Funktion nach der gesucht wird.</param>
        /// <param name="kontenplanNr">Kontenplannummer.</param>
        /// <param name="kz">Archiv / Mandant.</param>
        /// <returns>Konten.</returns>
        protected override List<long> LoadKontoIdByFunction(long mandantId, Kontenfunktionen funktion, long kontenplanNr, ArchivKennzeichnen kz)
        {
            return _externManager.Pool.GetManager<SachkontenManager>().FindKontoIdWithFunction(mandantId, funktion, kontenplanNr, kz);
        }

        /// <summary>
        /// Ruft die Ids des Konto auf Mandantenebene ab. Wenn die Konten im Mandanten nicht vorhanden sind, dann werden sie importiert/kopiert.
        /// </summary>
        /// <param name="mandantId">Mandantenid.</param>
        /// <param name="kontenfunktion">Funktion.</param>
        /// <param name="ktoPlanNr">Kontenplannummer.</param>
        /// <returns>Kontoids.</returns>
        protected override List<long> CopyArchivKontoToMandantWithFunction(long mandantId, Kontenfunktionen kontenfunktion, long ktoPlanNr)
        {
            return _externManager.Pool.GetManager<SachkontenManager>().ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, kontenfunktion, ktoPlanNr);
        }

        /// <summary>
        /// Buchungsberechnung.
        /// </summary>
        /// <param name="buchung">Die Buchung.</param>
        /// <param name="errors">Liste der Berechnungsfehler.</param>
        /// <returns>Flag ob Berechnung erfolgreich war.</returns>
        protected override bool CalcBuchung(ref BuchungBilanz buchung, out List<string> errors)
        {
            // The voucher date is used as the calculation date. The ref parameter is never
            // reassigned here.
            var res = _externManager.Berechnung(buchung, buchung.Belegdatum);
            errors = BuchungBilanzManager.GetBerechnungErrorTexte(res);
            // Error texts are built for every result. Only BerechnungResults.None counts as
            // success.
            return res == BuchungBilanzManager.BerechnungResults.None;
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">Flag ob freitext verwaltet / unverwaltet.</param>
        protected override void Dispose(bool disposing)
        {
            // Base cleanup runs first, while the manager reference is still set.
            base.Dispose(disposing);
            _externManager = null;
        }
    }
}
