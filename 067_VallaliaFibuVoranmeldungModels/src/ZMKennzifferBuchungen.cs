using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    /// <summary>
    /// Container for one tax code: the postings collected for it and their signed sum. Betrag and
    /// ZMBuchungen are only kept in step when postings go through the Add methods.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Kennziffer: {Kennziffer.Kennziffer}, Art: {ZMArt}")]
    public class ZMKennzifferBuchungen
    {
        public ZMKennzifferBuchungen(UStVaKennziffer kennziffer)
        {
            Kennziffer = kennziffer;
            UStVaSecondbuchungen = new List<UStVASecondBuchung>();
            ZMBuchungen = new List<ZMUStIdBuchung>();
        }

        /// <summary>
        /// Die Kennziffer auf der Leistungsbuchungen operieren
        /// </summary>
        public UStVaKennziffer Kennziffer { get; }

        public List<UStVASecondBuchung> UStVaSecondbuchungen { get; }
        public List<ZMUStIdBuchung> ZMBuchungen { get; }

        /// <summary>
        /// Die ZM-Art zu diesem Kennzifferncontainer
        /// </summary>
        public ZMArt ZMArt { get => Kennziffer.ZmArt; }
        /// <summary>
        /// Das Aggregat all der Addierten Konto-Beträge
        /// </summary>
        public decimal Betrag { get; set; }
        public long MandantId { get; set; }

        /// <summary>
        /// Fügt beim Geschäftsfall Ver-/Erkauf einer Leistung eine Buchung hinzu
        /// </summary>
        /// <param name="buchung">die direkte Reisechnungs-Buchung</param>
        /// <param name="mandPerskontenIds">Personenkonten, die auch im Mandanten verwendet werden. Nur für diese macht die Zuordnung von Bedeutung.</param>
        public void AddKontoBuchung(UStVASecondBuchung buchung, HashSet<long> mandPerskontenIds)
        {
            UStVaSecondbuchungen.Add(buchung);
            // PersonenkontoId is 0, not null, when the counter account is not in
            // mandPerskontenIds, because FirstOrDefault on a long set yields 0.
            ZMBuchungen.Add(new ZMUStIdBuchung(buchung)
            {
                Betrag = (buchung.Betrag) * (Kennziffer.Betragdrehen ? -1 : 1),
                UStIdNummer = buchung.IdNummerBinnenmarkt,
                ZMArt = ZMArt,

                //ist kein gültiges Personenkonto
                PersonenkontoId = mandPerskontenIds.FirstOrDefault(x => x == buchung.GKontoId),
            });
            // With Betragdrehen every amount is negated, e.g. a posting of 100 adds -100 to Betrag
            // and to the export line.
            Betrag = Betrag + (buchung.Betrag * (Kennziffer.Betragdrehen ? -1 : 1));
        }
        /// <summary>
        /// Fügt beim Geschäftsfall Ver-/Erkauf einer Leistung eine Buchung hinzu - für die Gegenbuchung
        /// </summary>
        /// <param name="buchung">die direkte Reisechnungs-Buchung</param>
        /// <param name="mandPerskontenIds">Personenkonten, die auch im Mandanten verwendet werden. Nur für diese macht die Zuordnung von Bedeutung.</param>
        public void AddGKontoBuchung(UStVASecondBuchung buchung, HashSet<long> mandPerskontenIds)
        {
            UStVaSecondbuchungen.Add(buchung);
            // The export line and the running total below both use BetragGegenkonto.
            ZMBuchungen.Add(new ZMUStIdBuchung(buchung)
            {
                Betrag = (buchung.BetragGegenkonto) * (Kennziffer.Betragdrehen ? -1 : 1),
                UStIdNummer = buchung.IdNummerBinnenmarkt,
                ZMArt = ZMArt,
                //ist kein gültiges Personenkonto
                PersonenkontoId = mandPerskontenIds.FirstOrDefault(x => x == buchung.KontoId),

            });
            // The sign rule is the same as in AddKontoBuchung.
            Betrag = Betrag + (buchung.BetragGegenkonto * (Kennziffer.Betragdrehen ? -1 : 1));
        }

        /// <summary>
        /// Fügt eine Buchung für einen Ver-/Erkaufsgeschäftsfall hinzu mit Berücksichtigung des Steuersatzzusatzes
        /// </summary>
        /// <param name="buchung">die Reisechnungsbuchung</param>
        /// <param name="mandPerskontenIds">Personenkonten, die auch im Mandanten verwendet werden. Nur für diese macht die Zuordnung von Bedeutung.</param>
        public void AddZusatzBuchung(UStVASecondBuchung buchung, HashSet<long> mandPerskontenIds)
        {
            // Only the Zusaetze booked on an account of this tax code count. A posting with no
            // matching Zusatz still adds an export line with amount 0.
            decimal neubtrag = default;
            UStVaSecondbuchungen.Add(buchung);

            //bemessungsgrundlagen aufaddieren
            foreach (var x in buchung.Zusaetze.Where(x => Kennziffer.KontoIdsValues.Keys.Contains(x.KontoId)).ToList())
            {
                neubtrag += (x.Bemessungsgrundlage) * (Kennziffer.Betragdrehen ? -1 : 1);
            }

            Betrag += neubtrag;

            // A KontoId that is a client personal account wins. GKontoId is used only when KontoId
            // gives 0, and 0 remains if neither matches.
            var kontoId = mandPerskontenIds.FirstOrDefault(x => x == buchung.KontoId);
            if (kontoId == default)
                kontoId = mandPerskontenIds.FirstOrDefault(x => x == buchung.GKontoId);

            //für den export
            ZMBuchungen.Add(new ZMUStIdBuchung(buchung)
            {
                Betrag = neubtrag,
                UStIdNummer = buchung.IdNummerBinnenmarkt,
                ZMArt = ZMArt,
                PersonenkontoId = kontoId
            });
        }
    }
}
