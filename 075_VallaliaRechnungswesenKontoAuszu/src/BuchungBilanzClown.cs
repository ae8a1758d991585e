/*
 * Takes a detached snapshot of a booking model and its splits, then rebuilds a fresh model from
 * that snapshot. The public constructor copies the scalar values, the two auto-text dictionaries
 * and the OPOS entries, and turns each split into a nested snapshot through the private
 * constructor. UnClown later creates a new BuchungBilanzModel bound to the same notified booking
 * and replays the captured values, dictionaries, OPOS entries and splits into it. Capture has to
 * happen before the source is edited if the snapshot is to keep the earlier state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Vallalia.BankverbindungInt;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    internal sealed class BuchungBilanzClown
    {
        private readonly Guid _temporaryGuid;
        private readonly long _mandantId;
        private readonly long _wirtschaftsjahrId;
        private readonly Konto _konto;
        private readonly INotifyBuchung _notifiedBuchung;
        private readonly DateTime _belegdatum;
        private readonly decimal _betrag;
        private readonly SollHabenKennzeichen _sollHaben;
        private readonly Konto _gKonto;
        private readonly string _belegNummer;
        private readonly bool _oposIsAmbiguous;
        private readonly string _zusatztext;

        // Zusatzinfo
        //   Opos
        private readonly List<BuchungZusatzinfoOpos> _oposKram;

        // Teilbuchung
        private readonly List<BuchungBilanzClown> _teilBuchungen;

        private readonly Steuerschluessel _steuerSchluessel;
        private readonly Kostenstelle _kostenstelle;
        private readonly Kostenstelle _kostentraeger;

        public BuchungBilanzModel UnClown()
        {
            // Typ, BetragTyp, SbExport, Ueberleitungsart, Quelle and Belegnummer2 are fixed here
            // and not taken from the captured model, so the rebuilt booking always carries Quelle
            // Kontoauszugsmanager, BetragTyp JVZ and SbExport on, whatever the source held.
            var result = new BuchungBilanzModel(_notifiedBuchung)
                         {
                             TemporaryGuid = _temporaryGuid,
                             MandantId = _mandantId,
                             WirtschaftsjahrId = _wirtschaftsjahrId,
                             Konto = _konto,
                             Typ = BuchungBilanzTypen.Finanzbuchhaltung,
                             BetragTyp = BuchungswertKennzeichen.JVZ,
                             SbExport = true,
                             Ueberleitungsart = BuchungUeberleitungsarten.Undefiniert,
                             Belegdatum = _belegdatum,
                             Betrag = _betrag,
                             SollHaben = _sollHaben,
                             Quelle = Buchungsquellen.Kontoauszugsmanager,
                             GKonto = _gKonto,
                             Belegnummer = _belegNummer,
                             Belegnummer2 = string.Empty,
                             Zusatztext = _zusatztext,
                             AutoZusatztextJson = _autoZusatztextJson,
                             AutoBelegnummerJson = _autoBelegnummerJson,
                             OposIsAmbiguous = _oposIsAmbiguous,
                             Steuerschluessel = _steuerSchluessel,
                             Kostenstelle = _kostenstelle,
                             Kostentraeger = _kostentraeger
                         };
            // The per-split auto-text dictionaries are copied at capture. Changes to the source
            // model's dictionaries after capture do not show up here. Add throws if the new
            // model already holds one of the keys.
            foreach (var kp in _teilbuchungenAutoZusatztextJson)
            {
                result.TeilbuchungenAutoZusatztextJson.Add(kp.Key, kp.Value);
            }
            foreach (var kp in _teilbuchungenAutoBelegnummerJson)
            {
                result.TeilbuchungenAutoBelegnummerJson.Add(kp.Key, kp.Value);
            }
            foreach (var bzio in _oposKram)
            {
                result.ZusatzInfo.OposListAdd(bzio);
            }
            foreach (var bc in _teilBuchungen)
            {
                // Each split is created through the new model and then filled field by field; the
                // Mandant, Wirtschaftsjahr, Konto and Belegnummer captured for the split are not
                // written to it, so it keeps whatever CreateTeilbuchung assigns.
                var tb = result.CreateTeilbuchung();
                tb.TemporaryGuid = bc._temporaryGuid;
                tb.Belegdatum = bc._belegdatum;
                tb.GKonto = bc._gKonto;
                tb.Steuerschluessel = bc._steuerSchluessel;
                tb.Kostenstelle = bc._kostenstelle;
                tb.Kostentraeger = bc._kostentraeger;
                tb.Betrag = bc._betrag;
                tb.SollHaben = bc._sollHaben;
                tb.Zusatztext = bc._zusatztext;
                // Split-level OPOS entries go to the split's own ZusatzInfo, apart from the
                // booking-level list added above.
                foreach (var bzio in bc._oposKram)
                {
                    tb.ZusatzInfo.OposListAdd(bzio);
                }
            }
            return result;
        }

        private string _autoZusatztextJson;
        private string _autoBelegnummerJson;
        private Dictionary<Guid, string> _teilbuchungenAutoZusatztextJson;
        private Dictionary<Guid, string> _teilbuchungenAutoBelegnummerJson;

        /// <summary>
        /// Reads the model once: the scalar values, the two dictionaries and the OPOS list are
        /// fixed at this moment, and each split is captured the same way through the private
        /// constructor.
        /// </summary>
        public BuchungBilanzClown(BuchungBilanzModel model)
        {
            _temporaryGuid = model.TemporaryGuid;
            _mandantId = model.MandantId;
            _wirtschaftsjahrId = model.WirtschaftsjahrId;
            _konto = model.Konto;
            _notifiedBuchung = model.NotifiedBuchung;
            _belegdatum = model.Belegdatum;
            _betrag = model.Betrag;
            _sollHaben = model.SollHaben;
            _gKonto = model.GKonto;
            _belegNummer = model.Belegnummer;
            _oposIsAmbiguous = model.OposIsAmbiguous;
            _zusatztext = model.Zusatztext;
            _autoZusatztextJson = model.AutoZusatztextJson;
            _teilbuchungenAutoZusatztextJson = new Dictionary<Guid, string>(model.TeilbuchungenAutoZusatztextJson);
            _autoBelegnummerJson = model.AutoBelegnummerJson;
            _teilbuchungenAutoBelegnummerJson = new Dictionary<Guid, string>(model.TeilbuchungenAutoBelegnummerJson);
            _steuerSchluessel = model.Steuerschluessel;
            _kostenstelle = model.Kostenstelle;
            _kostentraeger = model.Kostentraeger;
            // ToList runs the projection now, so OPOS entries added to or removed from the source
            // list later are not reflected; only Belegnummer, Zahlungsbetrag, Zahlungsplan and
            // Skontobetrag reach each new entry.
            _oposKram = model.ZusatzInfo.OposList.Select(b => new BuchungZusatzinfoOpos
                                                              {
                                                                  Belegnummer = b.Belegnummer,
                                                                  Zahlungsbetrag = b.Zahlungsbetrag,
                                                                  Zahlungsplan = b.Zahlungsplan,
                                                                  Skontobetrag = b.Skontobetrag
                                                              })
                             .ToList();
            // UnClown reads only the split-level fields back from these nested snapshots.
            _teilBuchungen = model.Teilbuchungen
                             .Select(t => new BuchungBilanzClown(t))
                             .ToList();
        }

        /// <summary>
        /// Captures one split; the notified booking, OposIsAmbiguous, the auto-text values and the
        /// split list stay at their defaults, and UnClown reads none of them from a nested
        /// snapshot.
        /// </summary>
        private BuchungBilanzClown(BuchungBilanzTeil model)
        {
            _temporaryGuid = model.TemporaryGuid;
            _mandantId = model.MandantId;
            _wirtschaftsjahrId = model.WirtschaftsjahrId;
            _konto = model.Konto;
            _belegdatum = model.Belegdatum;
            _betrag = model.Betrag;
            _sollHaben = model.SollHaben;
            _gKonto = model.GKonto;
            _belegNummer = model.Belegnummer;
            _zusatztext = model.Zusatztext;
            _steuerSchluessel = model.Steuerschluessel;
            _kostenstelle = model.Kostenstelle;
            _kostentraeger = model.Kostentraeger;
            _oposKram = model.ZusatzInfo.OposList.Select(b => new BuchungZusatzinfoOpos
                                                              {
                                                                  Belegnummer = b.Belegnummer,
                                                                  Zahlungsbetrag = b.Zahlungsbetrag,
                                                                  Zahlungsplan = b.Zahlungsplan,
                                                                  Skontobetrag = b.Skontobetrag
                                                              })
                             .ToList();
        }
    }
}
