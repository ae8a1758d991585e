/*
 * Contract for loading, saving and configuring comments that are attached to objects within a
 * Mandant's Wirtschaftsjahr; IBuchungBaseManagement extends it. Lookups are keyed by
 * Wirtschaftsjahr, BuchungSearchDates, a ReweKommentarZuordnung kind and one or more object ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Kommentare {
    public interface IKommentareManagement {

        event PropertyChangedEventHandler KommentareSettingsChanged;

        long MandantId { get; }

        DrariRia.Wirtschaftsjahr KommentareWirtschaftsjahr { get; }

        DateTime KommentareStichtag { get; }

        IEnumerable<DrariRia.Wirtschaftsjahr> KommentareWirtschaftsjahrAuswahl { get; }

        bool CheckKommentarePermission(bool edit, out string deniedMessage);

        /// <summary>
        /// Has the same key parameters as GetKommentare; params lets callers pass any number of
        /// object ids, including none.
        /// </summary>
        bool IsLoadedKommentare(long wirtschaftsjahrId, BuchungSearchDates buchungSearchDate, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, params long[] zuordnungObjektIds);
        GliederungKontoKommentarCollection GetKommentare(DrariRia.Wirtschaftsjahr wirtschaftsjahr, BuchungSearchDates buchungSearchDate, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, params long[] zuordnungObjektIds);
        /// <summary>
        /// Ruft die Versionen eines Kommentars auf.
        /// </summary>
        /// <returns>Kommentar-Versions-List - OrderByDescending(b =&gt; b.Timestamp)</returns>
        List<GliederungKontoKommentar> LoadKommentarHistory(long kommentarId);
        void SaveKommentare(params GliederungKontoKommentar[] kommentare);
        /// <summary>
        /// Takes exactly one object id, unlike the params lookups.
        /// </summary>
        void ClearKommentareCache(long wirtschaftsjahrId, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId);
        /// <summary>
        /// Settings are read and written as pairs keyed by ReweKommentarConfigKey with untyped
        /// values.
        /// </summary>
        Dictionary<GliederungKontoKommentar.ReweKommentarConfigKey, object> LoadKommentareSettings();
        void SaveKommentareSettings(params KeyValuePair<GliederungKontoKommentar.ReweKommentarConfigKey, object>[] settings);
        object GetKommentarObject(GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId);
    }

}
