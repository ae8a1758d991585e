using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Sondermeldungen
{
    /// <summary>
    /// OSS Sondermeldungsmanager.
    /// <para>Externe Überschreibungen:</para>
    /// <para>Ressource RebwErrors.en.resx und RebwErrors.de.resx; Sondermeldungen_OSS_MeldungswAusloeser; Sondermeldungen_OSS_Missing_Mandant; Sondermeldungen_OSS_OssTransaktion.</para>
    /// </summary>
    internal sealed class OSSGeneratorInternal : OSSGenerator
    {
        private BuchungBilanzManager _externManager;
        /// <summary>
        /// Loaded once per instance, on the first LoadLaenderRewe call, and kept until Dispose.
        /// Later changes to the country master data are not seen by this instance.
        /// </summary>
        private IList<Stammdaten.Land> _laender;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="OSSGeneratorInternal"/> class.
        /// </summary>
        /// <param name="externManager">Manager-Instanz.</param>
        internal OSSGeneratorInternal(BuchungBilanzManager externManager)
        {
            _externManager = externManager ?? throw new System.ArgumentNullException(nameof(externManager));
        }

        /// <summary>
        /// Ruft Mandanten auf Basis der uebergebenen Id ab.
        /// </summary>
        /// <param name="mandantId">Mandantenid.</param>
        /// <returns>Mandantengefunden / Null.</returns>
        protected override Stammdaten.Mandant LoadMandant(long mandantId)
        {
            // TryGetValue leaves mndnt null when the id is not found. An unknown client therefore
            // yields null, not an exception.
            _externManager.Pool.GetManager<Stammdaten.MandantManager>().LoadMandantDict<Stammdaten.Mandant>(new long[] { mandantId }).TryGetValue(mandantId, out Stammdaten.Mandant mndnt);
            return mndnt;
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
                throw new System.ArgumentNullException(nameof(kontenIds));
            }

            var tmpDict = new Dictionary<long, Konto>();
            // Distinct prevents a duplicate Add, which would throw. Ids for which the cache
            // returns no account are silently omitted. Empty input returns an empty dictionary.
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
        protected override Stammdaten.Wirtschaftsjahr LoadWirtschaftsjahrByDate(long mandantId, System.DateTime date,
                                                                                bool loadKontenplan)
        {
            // Both bounds are inclusive. If no year matches, the result is null. If fiscal years
            // overlap on the date, SingleOrDefault throws an InvalidOperationException.
            var tmpWj = _externManager.CacheLoadWirtschaftsjahreMandant(mandantId).Select(x => x.Value).SingleOrDefault(x => x.Beginndatum <= date && x.Endedatum >= date);
            if (tmpWj == null)
            {
                return null;
            }

            if (loadKontenplan && tmpWj.KontenplanId > 0 && tmpWj.Kontenplan == null)
            {
                _externManager.Pool.GetManager<Stammdaten.WirtschaftsjahrManager>().LoadKontenplan(tmpWj, false);
            }

            return tmpWj;
        }

        /// <summary>
        /// Lädt die aktuelle Sondermeldung OSS zu der Buchung.
        /// </summary>
        /// <param name="buchungIds">BuchungIds.</param>
        /// <returns>Liste der Sondermeldungen.</returns>
        protected override Dictionary<long, BuchungSondermeldungOSS> LoadLastSondermeldungOSS(IEnumerable<long> buchungIds)
        {
            return _externManager.Pool.GetManager<BuchungSondermeldungOSSManager>().LoadLastSondermeldungOSS(buchungIds);
        }

        /// <summary>
        /// Ruft die OSS-relevanten Länder aus den Paramenter ab.
        /// </summary>
        /// <param name="laenderIds">Länderids.</param>
        /// <returns>Die OSS-relevanten Länder.</returns>
        protected override Dictionary<long, Stammdaten.Land> LoadLaenderRewe(IEnumerable<long> laenderIds)
        {
            if (laenderIds == null)
            {
                throw new System.ArgumentNullException(nameof(laenderIds));
            }

            // An empty list is rejected rather than answered with an empty dictionary. Any and
            // ToHashSet each enumerate the sequence, so a lazy sequence runs twice.
            if (!laenderIds.Any())
            {
                throw new System.ArgumentException("Leere Auflistung übergeben.", nameof(laenderIds));
            }

            if (_laender == null)
            {
                // Loads every OSS-relevant country, not only the requested ones. The filtering
                // below works against this cached list.
                _laender = _externManager.Pool.GetManager<Stammdaten.LandManager>().LoadLaenderRewe().Values.ToList();
            }

            var laenderIdsHash = laenderIds.ToHashSet();
            // Requested ids that are not OSS-relevant countries are simply absent from the result.
            // The HashSet keeps each lookup constant-time, whatever the number of ids.
            return _laender.Where(x => laenderIdsHash.Contains(x.Id)).ToDictionary(x => x.Id, x => x);
        }

        /// <summary>
        /// Laden der OSS-Niederlassung des Mandanten.
        /// </summary>
        /// <param name="ossNiederlWarenIds">IDs der OSSs.</param>
        /// <returns>Geladene Niederlassung, oder null.</returns>
        protected override Dictionary<long, OssNiederlWarenl> LoadSondermeldungOSSMandantNiederlWarenl(IEnumerable<long> ossNiederlWarenIds)
        {
            return _externManager.Pool.GetManager<OssNiederlWarenlManager>().LoadListNiederlWarenl(ossNiederlWarenIds);
        }

        /// <summary>
        /// Buchungsberechnung.
        /// </summary>
        /// <param name="buchung">Die Buchung.</param>
        /// <param name="errors">Liste der Berechnungsfehler.</param>
        /// <returns>Flag ob Berechnung erfolgreich war.</returns>
        public override bool CalcBuchung(ref BuchungBilanzBase buchung, out List<string> errors)
        {
            // Uses the voucher date as the calculation date. Error texts are produced for every
            // result, and only BerechnungResults.None is success.
            var res = _externManager.Berechnung(buchung, buchung.Belegdatum);
            errors = BuchungBilanzManager.GetBerechnungErrorTexte(res);
            return res == BuchungBilanzManager.BerechnungResults.None;
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">Flag ob freitext verwaltet / unverwaltet.</param>
        protected override void Dispose(bool disposing)
        {
            // Drops the cached country list along with the manager reference.
            base.Dispose(disposing);
            _externManager = null;
            _laender = null;
        }
    }
}
