using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>Bank statement manager (075): the booking made of a statement line's proposal is edited by the user
    /// (split, open item paid, text typed over the generated one), its owner hears of each change, it is kept for its
    /// statement line, and a snapshot taken before an edit gives the booking back.</summary>
    public class KamBuchungModelTests
    {
        private sealed class Umsatz : INotifyBuchung
        {
            public readonly List<string> Changes = new List<string>();
            public void OnBuchungChanged(BuchungBilanzModel buchungBilanzModel, string propertyName) => Changes.Add(propertyName);
            public BuchungBilanzModel BuchungBilanz { get; set; }
            public void Store() { }
            public bool IsChanged => Changes.Count > 0;
            public IList<OposZahlungsplan> GetUnsavedOposZahlungsPlaeneForKonto(long kontoId) => null;
            public IEnumerable<(long, BuchungZusatzinfoOpos)> GetPayedOposForKonto(long kontoId) => null;
        }

        [Fact]
        public void ProposedBookingIsSplitPaysAnOpenItemAndComesBackFromItsSnapshot()
        {
            var umsatz = new Umsatz();
            var buchung = new BuchungBilanzModel(umsatz)
            {
                Belegdatum = new DateTime(2026, 12, 12), Betrag = 97.50m, SollHaben = SollHabenKennzeichen.Soll,
                Zusatztext = "RE 4711 Muster GmbH", AutoZusatztextJson = "[{\"Id\":15103}]"
            };
            var teil = buchung.CreateTeilbuchung();
            teil.Betrag = 97.50m;
            umsatz.Changes.Clear();

            // Paying the open item on the split reaches the statement line as a change of the booking's open items.
            teil.ZusatzInfo.OposListAdd(new BuchungZusatzinfoOpos { Belegnummer = "4711", Zahlungsbetrag = 97.50m, Skontobetrag = 2.50m });
            Assert.Contains("OposList", umsatz.Changes);

            // The edited booking is kept for its statement line (as the manager saves it) with the split's open item.
            var dump = new BuchungBilanzDump(245, buchung);
            Assert.Equal("4711", Assert.Single(Assert.Single(dump.Teilbuchungen).OposList).Belegnummer);
            Assert.Throws<ArgumentException>(() => new BuchungBilanzDump(0, buchung));

            var snapshot = buchung.Clown();
            // Typing over the generated text drops its template.
            buchung.Zusatztext = "Zahlung Muster";
            Assert.Equal(string.Empty, buchung.AutoZusatztextJson);
            Assert.True(buchung.Changed);

            var zurueck = BuchungBilanzModel.UnClown(snapshot);
            Assert.Equal("RE 4711 Muster GmbH", zurueck.Zusatztext);
            Assert.Equal("[{\"Id\":15103}]", zurueck.AutoZusatztextJson);
            Assert.Equal(Buchungsquellen.Kontoauszugsmanager, zurueck.Quelle);
            var opos = Assert.Single(Assert.Single(zurueck.Teilbuchungen).ZusatzInfo.OposList);
            Assert.Equal(("4711", 97.50m, 2.50m), (opos.Belegnummer, opos.Zahlungsbetrag, opos.Skontobetrag));
            Assert.Same(umsatz, zurueck.NotifiedBuchung);
        }

        [Fact]
        public void SnapshotKeepsTheSplitsGeneratedDocumentNumberAsItWasWhenTaken()
        {
            var buchung = new BuchungBilanzModel(new Umsatz()) { Belegnummer = "RE4711", AutoBelegnummerJson = "[{\"Id\":15104}]" };
            var teil = buchung.CreateTeilbuchung();
            teil.Belegnummer = "RE4711/1";
            teil.Belegnummer = "RE4711";
            Assert.Equal("[{\"Id\":15104}]", buchung.TeilbuchungenAutoBelegnummerJson[teil.TemporaryGuid]);

            var snapshot = buchung.Clown();
            // Typing over the split's number after the snapshot drops its template on the live booking only.
            teil.Belegnummer = "RE4712";
            Assert.Equal(string.Empty, buchung.TeilbuchungenAutoBelegnummerJson[teil.TemporaryGuid]);

            var zurueck = BuchungBilanzModel.UnClown(snapshot);
            Assert.Equal("[{\"Id\":15104}]", zurueck.TeilbuchungenAutoBelegnummerJson[teil.TemporaryGuid]);
        }
    }
}
