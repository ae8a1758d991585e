using System;
using System.Collections.Generic;
using Vallalia.Kanzlei;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// One loaded posting line of an account (what IDataModel.GetBilanzBuchungen returns): the
    /// separated posting with lazy getters for its documents and comments and the ids of its
    /// open items.
    /// </summary>
    public sealed class ErfassungModel
    {
        public ErfassungModel(BuchungBilanzSeperated buchungBilanzSeperated,
            Func<BuchungBilanzSeperated, Dictionary<long, Dokument>> dokumenteGetter,
            Func<BuchungBilanzSeperated, IEnumerable<GliederungKontoKommentar>> kommentareGetter,
            List<Tuple<long, long>> oposIds)
        {
            BuchungBilanzSeperated = buchungBilanzSeperated;
            DokumenteGetter = dokumenteGetter;
            KommentareGetter = kommentareGetter;
            OposIds = oposIds;
            BelegNummer = buchungBilanzSeperated.Belegnummer;
        }

        public BuchungBilanzSeperated BuchungBilanzSeperated { get; }

        public Func<BuchungBilanzSeperated, Dictionary<long, Dokument>> DokumenteGetter { get; }

        public Func<BuchungBilanzSeperated, IEnumerable<GliederungKontoKommentar>> KommentareGetter { get; }

        /// <summary>Null when no open-item info was loaded.</summary>
        public List<Tuple<long, long>> OposIds { get; }

        public long BuchungId => BuchungBilanzSeperated.BuchungId;

        public long ErfassungsNummer => BuchungBilanzSeperated.Nummer;

        public bool HatTeilbuchungen => BuchungBilanzSeperated.HatTeilbuchungen;

        /// <summary>
        /// Starts as the posting's document number; the loader gives a main posting the number
        /// that all its parts share.
        /// </summary>
        public string BelegNummer { get; set; }
    }
}
