using System;
using DrariRia;
using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// The checks 015's AfaWgPositionCollection makes over all positions of a client: whether a transfer may be deleted.
    /// </summary>
    public class AfaWgPositionCollectionTests
    {
        [Fact]
        public void ATaxTransferOutIsKeptOnceTheAssetHasATaxBookingAfterIt()
        {
            // Fiscal year 2024; both assets continue their AfA as in the year before. The machine (1) gives 2,000 of its
            // cost to the tool (2) on 30 June 2024 as part of an addition, and its year's AfA is booked on 31 December;
            // only the tax balance is booked.
            var mandant = new AfaMandant();
            mandant.AddAfaZeitraum(new AfaZeitraum(new Wirtschaftsjahr { Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31) }, false, false, false, false, false), false);
            var art = new AfaArt { Id = 1 };
            art.Gueltigkeiten.Add(new StichtagZuordnung<AfaArtGueltigkeit>(new AfaArtGueltigkeit { Id = 1, AfaArtGueltigVon = new DateTime(2000, 1, 1), AfaArtGueltigBis = new DateTime(2099, 12, 31), BerechnungEStG = new AfaBerechnungEStG { Folgejahre = ArtenAfa.TorderelWieVorjahr } }));
            var maschine = new AfaWirtschaftsgut { Id = 1, Nummer = 1, Bezeichnung = "Maschine", AfaArt = art, Anschaffungsdatum = new DateTime(2024, 1, 10), StammMandant = mandant };
            var werkzeug = new AfaWirtschaftsgut { Id = 2, Nummer = 2, Bezeichnung = "Werkzeug", AfaArt = art, Anschaffungsdatum = new DateTime(2024, 6, 30), StammMandant = mandant };
            var eingang = new AfaBuchungEStG { Id = 21, WirtschaftsgutId = 2, AfaBuchungsart = AfaWgBuchungsart.ZugangUmbuchung, Buchungsdatum = new DateTime(2024, 6, 30), Umbuchung = 2000m };
            var ausgang = new AfaBuchungEStG { Id = 12, WirtschaftsgutId = 1, AfaBuchungsart = AfaWgBuchungsart.Umbuchung, Buchungsdatum = new DateTime(2024, 6, 30), Umbuchung = -2000m, UmbuchungIdId = 21 };
            var maschineSb = new[]
            {
                new AfaBuchungEStG { Id = 11, WirtschaftsgutId = 1, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = new DateTime(2024, 1, 10), AHK = 10000m },
                ausgang,
                new AfaBuchungEStG { Id = 13, WirtschaftsgutId = 1, AfaBuchungsart = AfaWgBuchungsart.Abschreibung, Buchungsdatum = new DateTime(2024, 12, 31) },
            };
            maschine.RefreshAfaBuchungenSb(maschineSb);
            werkzeug.RefreshAfaBuchungenSb(new[] { eingang });
            var konto = new AfaWgKonto { Kontonummer = 440 };
            konto.AddAfaWg(new StichtagZuordnung<AfaWirtschaftsgut>(maschine));
            konto.AddAfaWg(new StichtagZuordnung<AfaWirtschaftsgut>(werkzeug));
            var pos = new AfaWgPosition { Bezeichnung = "Technische Anlagen" };
            pos.AddAfaWgKonto(new StichtagZuordnung<AfaWgKonto>(konto));
            var positionen = new AfaWgPositionCollection(new[] { pos });
            positionen.FillAllBuchungenSb(maschine, maschineSb);
            positionen.FillAllBuchungenSb(werkzeug, new[] { eingang });

            // the AfA of 31 December rests on the transfer, so the transfer stays
            Assert.False(positionen.IsUmbuchungDeleteableSb(maschine, ausgang, out string msg, false));
            Assert.Equal("Buchung kann nicht gelöscht werden, da im Wirtschaftsgut 1 - Maschine bereits Buchungen vorhanden sind.", msg);
        }
    }
}
