/*
 * Assembles a complete sample invoice from in-memory objects. GetKunde builds a debtor customer
 * from a person account, a natural person with address, and an optional direct debit. GetRechnung
 * wraps that customer in a RechnungBase with one position for a sample unit article, whose
 * domestic income account carries tax key 3 at a rate of 19. The caller's numbers, date and texts
 * are applied after the position is added, and the invoice total is recalculated last.
 */
using Vallalia.BusinessObjects;
using Vallalia.Data.Faktura.Models;
using Vallalia.Rechnungswesen;
using DrariRia;
using Vallalia.Warenwirtschaft;
using System;

namespace Vallalia.Data.Faktura.Statics
{
    public static class Demo
    {
        public static RechnungBase GetRechnung(int rechnungsnummer, DateTime rechnungsdatum, int vorlaeufigeRechnugsnummer, string textVorRechnungsblock, string textNachRechnungsblock, bool useLastschrift, long ktoPlanId)
        {
            FakturaRechnungsBase rechnungBase = new FakturaRechnungsBase();
            RechnungBase rechnung = new RechnungBase(rechnungBase, GetKunde(useLastschrift), false, ktoPlanId);

            Sachkonto konto = new Sachkonto();
            // The account data and the tax key data are both dated DateTime.MinValue, so they lie
            // before any invoice date passed in.
            Sachkontodaten daten = konto.AddDaten(DateTime.MinValue);

            // Steuerschluessel für Demo
            daten.Steuerschluessel = new Steuerschluessel()
            {
                Nummer = 3
            };

            Steuerschluesseldaten steuersatz = daten.Steuerschluessel.AddDaten(DateTime.MinValue);
            steuersatz.Steuersatz = 19;

            //
            // Hier testen wir gleich die Schnittstelle (Konstruktor Demoartikel)
            //
            EinheitArtikel einheitArtikel = new EinheitArtikel(new FakturaArtikelBase()
            {
                MandantId = 1,
                Art = ArtikelArt.Einheit,
                Bezeichnung = "Musterartikel",
                Nummer = "10",
                ErloeskontoInland = konto
            });

            // Sehr schräg hart, aber wir wollen ja nur eine 1:N für die Positionen
            FakturaRechnungspositionBase rechnungspositionenBase = new FakturaRechnungspositionBase();
            // The position's data record and its business object point at the same article. The
            // record gets the article's DbData here, and the business object gets einheitArtikel
            // just below.
            rechnungspositionenBase.Artikel = einheitArtikel.DbData;

            Rechnungsposition position = new Rechnungsposition(rechnungspositionenBase, rechnung)
            {
                Artikel = einheitArtikel,
                Einzelpreis = 1000.00M,
                Menge = 1M,
                Positionsbezeichnung = einheitArtikel.Bezeichnung
            };

            // Setzen wir die aber auch in den Business Layer
            rechnung.Positionen.Add(position);

            // The provisional number goes straight onto the data record, while the remaining
            // fields are set through the business object.
            rechnung.DbData.Vorlaeufigenummer = vorlaeufigeRechnugsnummer;
            rechnung.Endgueltig = true;
            rechnung.Nummer = rechnungsnummer;
            rechnung.Datum = rechnungsdatum;
            rechnung.TextVorRechnungsblock = textVorRechnungsblock;
            rechnung.TextNachRechnungsblock = textNachRechnungsblock;

            // Recalculation runs only after the position is added and all fields are set, so the
            // total includes the single line with unit price 1000.00 and quantity 1.
            rechnung.RecalcRechnungsbetrag();

            return rechnung;
        }


        private static Kunde GetKunde(bool useLastschrift)
        {
            // Kundennummer im Personenkonto
            Personenkonto personenkonto = new Personenkonto()
            {
                Kundennummer = "1000",
                Kontenart = Kontenarten.Debitor
            };

            // The person account data is dated DateTime.MinValue, matching the account data in
            // GetRechnung.
            Personenkontodaten personenkontodaten = personenkonto.AddDaten(DateTime.MinValue);

            // true selects BasisLastschrift and false selects Keine.
            personenkontodaten.LastschriftArt = useLastschrift ? LastschriftArten.BasisLastschrift : LastschriftArten.Keine; // guess: direct debit or none (detailliert/Sammelbetrag in another version)

            NatuerlichePerson natuerlichePerson = new NatuerlichePerson()
            {
                Kundennummer = 1000,
                Art = PersonArt.NatuerlichePerson, // Privatperson in another version
                Debitorennummer = 1000
            };

            NatPersDaten natPersDaten = new NatPersDaten()
            {
                Name1 = "Mustermann",
                Vorname1 = "Max",
                Geschlecht = Geschlechter.Maennlich
            };
            // The personal data, and the address below, are set for the range DateTime.MinValue to
            // DateTime.MaxValue, which covers any invoice date.
            natuerlichePerson.SetDaten(natPersDaten, DateTime.MinValue, DateTime.MaxValue);

            StrassenAnschrift strassenAnschrift = new StrassenAnschrift()
            {
                Strasse = "Musterweg",
                Hausnummer = "2",
                PLZ = "12345",
                Ort = "Musterstadt"
            };

            natuerlichePerson.SetAnschriftWohnort(strassenAnschrift, DateTime.MinValue, DateTime.MaxValue);

            personenkontodaten.Person = natuerlichePerson;

            // Damit wir's einfach haben, legen wir mal den Kunden gleich automatisch an...
            FakturaKundendatenBase kundendatenBase = new FakturaKundendatenBase()
            {
                Personenkonto = personenkonto,
                IsDiverse = false
            };

            // The same person account object is passed to the Kunde constructor and is also held
            // by the customer data record.
            Kunde kunde = new Kunde(personenkonto, kundendatenBase, 30);

            return kunde;
        }
    }
}
