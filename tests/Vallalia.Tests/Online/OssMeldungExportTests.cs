using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Vallalia.Data.Rechnungswesen.Models.Oss;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The quarterly OSS report of 048 (OssMeldungExport): the bookings of the quarter are grouped by sales type,
    /// country of destination and tax rate; a booking dated outside the quarter is a correction; reporting marks
    /// every booking as reported and adds one report row for it.
    /// </summary>
    public class OssMeldungExportTests
    {
        [Fact]
        public void BookingsAreGroupedAndOutOfQuarterOnesBecomeCorrections()
        {
            var oesterreich = new Land { ISOCode2 = "AT" };
            var frankreich = new Land { ISOCode2 = "FR" };
            var meldung = new Vallalia.Rechnungswesen.OssMeldung { Jahr = 2026, Quartal = 2 };
            var jahr = new OssJahr(2026);
            var quartal = jahr.FindQuartal(new DateTime(2026, 5, 1));
            OssAccessBuchung Buchung(long id, DateTime datum, Land land, decimal satz) => new OssAccessBuchung
            {
                Id = id, Datum = datum, Umsatzart = SondermeldungOSSUmsatzArten.Dienstleistungen, LandBestimmung = land,
                Steuersatz = satz, UmsatzNetto = 100m,
            };
            var buchungen = new List<IOssBuchung>
            {
                Buchung(1, new DateTime(2026, 4, 10), oesterreich, 20m),
                Buchung(2, new DateTime(2026, 6, 30), oesterreich, 20m),
                Buchung(3, new DateTime(2026, 3, 31), oesterreich, 20m),
                Buchung(4, new DateTime(2026, 5, 5), frankreich, 5.5m),
            };

            var export = new OssMeldungExport(meldung, buchungen, quartal, new List<OssJahr> { jahr }, true);

            var land = export.ExportNachLand;
            Assert.Equal(new[] { oesterreich, frankreich }, land.Umsatzarten[SondermeldungOSSUmsatzArten.Dienstleistungen].ToArray());
            Assert.Equal(new[] { 20m }, land.Steuersaetze[(SondermeldungOSSUmsatzArten.Dienstleistungen, oesterreich)].ToArray());
            var key = (SondermeldungOSSUmsatzArten.Dienstleistungen, oesterreich, 20m, (Vallalia.Rechnungswesen.OssNiederlWarenl)null);
            Assert.Equal(new long[] { 1, 2 }, land.Buchungen[key].Select(b => b.Id));
            Assert.Equal(new long[] { 3 }, land.Korrekturen[key].Select(b => b.Id));
            Assert.False(land.Korrekturen.ContainsKey((SondermeldungOSSUmsatzArten.Dienstleistungen, frankreich, 5.5m, null)));

            // By branch: the quarter's bookings, and the correction under the quarter of its own date.
            var erstesQuartal = jahr.FindQuartal(new DateTime(2026, 3, 31));
            Assert.Equal(new long[] { 3 }, export.ExportNachNiederlassung.KorrBuchungen[(erstesQuartal, oesterreich, 20m)].Select(b => b.Id));
            Assert.Equal(new long[] { 1, 2, 4 }, export.ExportNachNiederlassung.Buchungen.Values.SelectMany(l => l).Select(b => b.Id).OrderBy(i => i));

            Assert.All(buchungen, b => Assert.True(b.IstGemeldet));
            Assert.Equal(new long[] { 1, 2, 3, 4 }, export.OssMeldungBuchungenBase.Select(m => m.BuchungIdOssAccess));
            Assert.All(export.OssMeldungBuchungenBase, m => Assert.Same(meldung, m.Meldung));
            Assert.False(export.IsNullMeldung);
            Assert.Equal(2026, export.Jahr);
        }
    }
}
