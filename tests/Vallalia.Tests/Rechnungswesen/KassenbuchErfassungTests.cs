using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrariRia;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Kassenbuch;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// Cash book: a cash entry is checked as the entry dialogs check it (counter account, tax key)
    /// and saved through the cash book's management into the postings of its day.
    /// </summary>
    public sealed class KassenbuchErfassungTests
    {
        [Fact]
        public void CashEntryIsCheckedAndSavedIntoItsDay()
        {
            var wj = new Wirtschaftsjahr { Id = 3, Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31) };
            var m = new TestKasse(new Mandant { Id = 1 }, wj);
            m.BelegenBuchungsgrundlagenKassenkonto(m.Kasse);
            m.Datum = new DateTime(2024, 5, 2);

            Assert.False(m.CheckKonto("4711", true, out IKontoSimple konto, out string meldung));
            Assert.Contains("4711", meldung);
            Assert.False(m.CheckKonto("1000", true, out konto, out meldung));  // the cash account itself
            Assert.True(m.CheckKonto("4400", true, out konto, out meldung));
            Assert.False(m.CheckSteuerschluessel("9", out long stsId, out int stsNr, out meldung));
            Assert.True(m.CheckSteuerschluessel("3", out stsId, out stsNr, out meldung));

            var buchung = new KassenBuchung { Datum = m.Datum, Betrag = 11.90m, Buchungstext = "Porto", GegenkontoId = konto.Id, SteuerschluesselId = stsId };
            KassenBuchung gespeichert = m.SaveKasseBuchungInt(buchung, false);

            Assert.Equal(new long[] { gespeichert.Id }, m.GetBuchungenFuerDatum(m.Datum).Select(b => b.Id).ToArray());
            Assert.Equal(7L, stsId);
        }

        [Fact]
        public void FinalisedCashReportBooksTheDaySoTheNextDayStartsAtTheCount()
        {
            var wj = new Wirtschaftsjahr { Id = 3, Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31) };
            var m = new TestKasse(new Mandant { Id = 1 }, wj);
            m.BelegenBuchungsgrundlagenKassenkonto(m.Kasse);
            m.ZeitraumDaten.Anfangsbestand = 100m;
            m.Einstellungen.KassenberichtUmsaetzeId = 30;
            m.Einstellungen.KassenberichtUmsaetzteAnteil = 100m;
            m.Einstellungen.KassenberichtBetriebsausgabenId = 20;
            var tag = new DateTime(2024, 5, 2);

            // The day as ErfassenKassenberichtForm sums it: 250.00 counted, 11.90 paid out for postage.
            var bericht = new KassenBericht { MandantId = 1, KontoId = 10, WirtschaftsjahrId = 3, Datum = tag, Schein50 = 5 };
            var bewegungen = new List<KassenBerichtBewegung> { new KassenBerichtBewegung { Art = KassenberichtBewegung.Betriebsausgaben, Betrag = 11.90m, Bewegungstext = "Porto" } };
            KassenberichtSummen summen = m.GetKassenberichtSummen(bewegungen);
            decimal[] vortag = m.GetKassenEinnahmenAusgabenInt(tag.AddDays(-1));
            summen.Tageslosung = m.GetSummeZaehlprotokoll(bericht) - (m.ZeitraumDaten.Anfangsbestand + vortag[0] - vortag[1]) + summen.Betriebsausgaben;
            summen.Tageseinnahme = summen.Tageslosung - summen.Rechnungen;

            m.SetKassenBerichtEndgueltig(bericht, summen, bewegungen);

            Assert.True(m.TryGetKassenbericht(tag, out KassenBericht gespeichert) && gespeichert.Endgueltig);
            decimal[] ea = m.GetKassenEinnahmenAusgabenInt(tag);
            Assert.Equal(250m, m.ZeitraumDaten.Anfangsbestand + ea[0] - ea[1]);
            Assert.Equal(new[] { 20L, 30L }, m.GetBuchungenFuerDatum(tag).Select(b => b.GegenkontoId).OrderBy(i => i).ToArray());

            // Undone and finalised again, the day is not booked twice.
            m.UndoKassenBerichtEndgueltig(gespeichert);
            m.SetKassenBerichtEndgueltig(gespeichert, summen, bewegungen);
            ea = m.GetKassenEinnahmenAusgabenInt(tag);
            Assert.Equal(250m, m.ZeitraumDaten.Anfangsbestand + ea[0] - ea[1]);
        }

        [Fact]
        public void NewYearStartsWithTheClosingBalanceOfTheYearBefore()
        {
            var wj2023 = new Wirtschaftsjahr { Id = 2, Beginndatum = new DateTime(2023, 1, 1), Endedatum = new DateTime(2023, 12, 31) };
            var wj2024 = new Wirtschaftsjahr { Id = 3, Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31) };
            var m = new TestKasse(new Mandant { Id = 1 }, wj2023, wj2024);
            m.BelegenBuchungsgrundlagenKassenkonto(m.Kasse);
            m.ZeitraumDaten.Anfangsbestand = 100m;
            m.SaveKasseZeitraumdatenInt();
            m.SaveKasseBuchungInt(new KassenBuchung { Datum = new DateTime(2023, 6, 1), Betrag = 40m, Einnahme = true, GegenkontoId = 30 }, false);
            m.SaveKasseBuchungInt(new KassenBuchung { Datum = new DateTime(2023, 6, 2), Betrag = 15m, GegenkontoId = 20 }, false);

            m.BelegenBuchungsgrundlagenWirtschaftsjahr(wj2024);

            Assert.True(m.JahreswechselAnfangsbestand());
            Assert.Equal(125m, m.ZeitraumDaten.Anfangsbestand);
            Assert.False(m.JahreswechselAnfangsbestand());
        }

        [Fact]
        public void WeeklyCountRecordMissingOnSundayBlocksTheDaysAfter()
        {
            var wj = new Wirtschaftsjahr { Id = 3, Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31) };
            var m = new TestKasse(new Mandant { Id = 1 }, wj);
            m.BelegenBuchungsgrundlagenKassenkonto(m.Kasse);
            m.Einstellungen.IntervallZaehlprotokoll = KassenZaehlprotokollIntervall.Woechentlich;
            m.SaveKasseBuchungInt(new KassenBuchung { Datum = new DateTime(2024, 5, 1), Betrag = 20m, Einnahme = true, GegenkontoId = 30 }, false);

            // Monday 6 May 2024: the week ended on Sunday 5 May with a booking and without a count record.
            Assert.False(m.CheckZaehlprotokollIntervall(new DateTime(2024, 5, 6), out DateTime faellig, out string meldung));
            Assert.Equal(new DateTime(2024, 5, 5), faellig);
            Assert.Contains(faellig.ToShortDateString(), meldung);
            // Sunday 5 May itself still lies in that week.
            Assert.True(m.CheckZaehlprotokollIntervall(new DateTime(2024, 5, 5), out faellig, out meldung));

            m.SaveKassenBerichtInt(new KassenBericht { MandantId = 1, KontoId = 10, WirtschaftsjahrId = 3, Datum = new DateTime(2024, 5, 5) });
            Assert.True(m.CheckZaehlprotokollIntervall(new DateTime(2024, 5, 6), out faellig, out meldung));
        }

        [Fact]
        public void MarkingAsksForACountRecordOnlyWhereTheSettingsRequireOne()
        {
            var wj = new Wirtschaftsjahr { Id = 3, Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31) };
            var m = new TestKasse(new Mandant { Id = 1 }, wj);
            m.BelegenBuchungsgrundlagenKassenkonto(m.Kasse);
            m.SaveKasseBuchungInt(new KassenBuchung { Datum = new DateTime(2024, 5, 2), Betrag = 20m, Einnahme = true, GegenkontoId = 30 }, false);

            // The window opens on 2 May, for which no count record exists; each question is answered No.
            int Fragen(KassenZaehlprotokollIntervall intervall)
            {
                m.Einstellungen.IntervallZaehlprotokoll = intervall;
                int fragen = 0;
                using (var timer = new Timer { Interval = 50 })
                using (var form = new UebernahmeKennzeichenForm(m))
                {
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        {
                            fragen++;
                            box.DialogResult = DialogResult.No;
                        }
                    };
                    timer.Start();
                    form.Show();
                    Application.DoEvents();
                }
                return fragen;
            }

            Assert.Equal(0, Fragen(KassenZaehlprotokollIntervall.Undefiniert));
            Assert.Equal(1, Fragen(KassenZaehlprotokollIntervall.Taeglich));
        }

        [Fact]
        public void TheCashReportWindowOpensOnItsDayIn2027()
        {
            var wj = new Wirtschaftsjahr { Id = 4, Beginndatum = new DateTime(2027, 1, 1), Endedatum = new DateTime(2027, 12, 31) };
            var m = new TestKasse(new Mandant { Id = 1 }, wj);
            m.BelegenBuchungsgrundlagenKassenkonto(m.Kasse);
            m.Datum = new DateTime(2027, 3, 1);

            // KassenHauptForm opens the cash report window on the cash book's day.
            using (var form = new ErfassenKassenberichtForm(m))
            {
                form.Show();
                Assert.Equal(new DateTime(2027, 3, 1), ((DateTimePicker)form.Controls.Find("dateTimePicker1", true).Single()).Value.Date);
            }
        }

        [Fact]
        public void APartCorrectedAndLeftWithF9CountsInTheRemainderLeftToSplit()
        {
            var wj = new Wirtschaftsjahr { Id = 3, Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31) };
            var m = new TestKasse(new Mandant { Id = 1 }, wj);
            m.BelegenBuchungsgrundlagenKassenkonto(m.Kasse);
            var bericht = new KassenBericht { MandantId = 1, KontoId = 10, WirtschaftsjahrId = 3, Datum = new DateTime(2024, 5, 2) };
            // 100.00 paid out on the cash report, 60.00 and 30.00 of it split so far
            var bewegung = new KassenBerichtBewegung { Zaehler = 1, Art = KassenberichtBewegung.Betriebsausgaben, Betrag = 100m, Bewegungstext = "Büromaterial" };
            foreach (var betrag in new[] { 60m, 30m })
            {
                var teil = bewegung.CreateTeilbuchung();
                teil.Betrag = betrag;
                bewegung.AddTeilbewegung(teil);
            }

            using (var dialog = new TeilbewegungenDialog(m, bericht, bewegung))
            {
                dialog.Show();
                Control Feld(string name) => dialog.Controls.Find(name, true).Single();
                void Raise(Control control, string handler, EventArgs e) =>
                    typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
                Assert.Equal(10m.ToString("#,###,##0.00"), Feld("restbetragSumTextBox").Text);

                // the first part is double-clicked for correction and its amount taken as 50.00, then F9 leaves the correction
                var grid = (global::C1.Win.C1FlexGrid.C1FlexGridBase)Feld("buchungGrid");
                grid.Row = grid.Rows.Fixed;
                Raise(grid, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                Feld("betragTextBox").Text = 50m.ToString("N2");
                Raise(Feld("betragTextBox"), "OnValidating", new CancelEventArgs());
                Raise(dialog, "OnKeyUp", new KeyEventArgs(Keys.F9));

                // 50.00 and 30.00 leave 20.00 to split, and the save button's check reads that remainder
                Assert.Equal(new[] { 50m, 30m }, bewegung.Teilbewegungen.Select(t => t.Betrag).ToArray());
                Assert.Equal(20m.ToString("#,###,##0.00"), Feld("restbetragSumTextBox").Text);
            }
        }

        private sealed class TestKasse : KasseBaseManagement
        {
            private readonly Dictionary<long, SachkontoSimple> sachkonten = new Dictionary<long, SachkontoSimple>();
            private readonly Dictionary<long, Steuerschluessel> steuerschluessel = new Dictionary<long, Steuerschluessel>();
            private readonly List<KassenBuchung> saved = new List<KassenBuchung>();
            private readonly List<KassenBericht> berichte = new List<KassenBericht>();
            private readonly Dictionary<long, KassenZeitraumdaten> zeitraumdaten = new Dictionary<long, KassenZeitraumdaten>();
            private long lastId = 100;

            public SachkontoSimple Kasse => sachkonten[10];

            public TestKasse(Mandant mandant, params Wirtschaftsjahr[] wjs) : base(mandant, wjs, wjs[0].Beginndatum, null, null)
            {
                sachkonten[10] = new SachkontoSimple { Id = 10, Kontonummer = "1000", BezeichnungFibu = "Kasse", MandantId = mandant.Id };
                sachkonten[20] = new SachkontoSimple { Id = 20, Kontonummer = "4400", BezeichnungFibu = "Porto", MandantId = mandant.Id, BilanzGuv = Kontenzuordnung.GuV };
                steuerschluessel[7] = new Steuerschluessel { Id = 7, Nummer = 3 };
                sachkonten[30] = new SachkontoSimple { Id = 30, Kontonummer = "8400", BezeichnungFibu = "Erlöse", MandantId = mandant.Id, BilanzGuv = Kontenzuordnung.GuV };
            }

            protected override Kasse LoadKasseEinstellungen(long mandantId, long kontoId) => null;
            protected override KassenZeitraumdaten LoadKasseZeitraumdaten(long mandantId, long kontoId, long wjId) => zeitraumdaten.TryGetValue(wjId, out var z) ? z : null;
            protected override DateTime GetKasseEndgültigFibuBis(long mandantId, long kontoId, long wjId, bool inFibu) => DateTime.MinValue;
            protected override DateTime GetKasseLetztesBuchungsdatum(long mandantId, long kontoId, DateTime datum, bool geloeschte) => saved.Where(b => b.Datum <= datum).Select(b => b.Datum).DefaultIfEmpty(DateTime.MinValue).Max();
            protected override void LoadKostenstellenTraegerNrBez(out Dictionary<long, KeyValuePair<long, string>> kostenstellen, out Dictionary<long, KeyValuePair<long, string>> kostentraeger)
            {
                kostenstellen = new Dictionary<long, KeyValuePair<long, string>>();
                kostentraeger = new Dictionary<long, KeyValuePair<long, string>>();
            }
            public override bool OnlineKasse => false;
            public override string OfflineLaufwerk => null;
            public override Dictionary<long, Konto> CheckLoadKonten(IEnumerable<long> kontenIds, bool reload) => new Dictionary<long, Konto>();
            public override Dictionary<long, Steuerschluessel> CheckLoadSteuerschluessel(IEnumerable<long> stsIds) => throw new NotSupportedException();
            protected override Dictionary<long, SachkontoSimple> LoadSachkonten() => sachkonten;
            protected override Dictionary<long, PersonenkontoSimple> LoadDebitoren() => new Dictionary<long, PersonenkontoSimple>();
            protected override Dictionary<long, PersonenkontoSimple> LoadKreditoren() => new Dictionary<long, PersonenkontoSimple>();
            protected override Dictionary<long, Steuerschluessel> LoadSteuerschluesselById() => steuerschluessel;
            protected override Kasse SaveKasseEinstellungen(Kasse einstellungen) => throw new NotSupportedException();
            protected override KassenZeitraumdaten SaveKasseZeitraumdaten(KassenZeitraumdaten zrdata) { if (zrdata.Id == 0) zrdata.Id = ++lastId; zeitraumdaten[zrdata.WirtschaftsjahrId] = zrdata; return zrdata; }
            protected override List<KassenBuchung> LoadKasseBuchungen(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum) => saved.Where(b => b.Datum.Date >= vonDatum.Date && b.Datum.Date <= bisDatum.Date).ToList();
            protected override List<KassenBuchung> LoadKassebuchungenEx(long mandantId, long kontoId, string fuerTage) => throw new NotSupportedException();
            protected override List<KassenBuchung> SaveKasseBuchungen(List<KassenBuchung> buchungen) { foreach (var b in buchungen) if (b.Id == 0) b.Id = ++lastId; saved.AddRange(buchungen); return buchungen; }
            protected override void DeleteKasseBuchungen(List<KassenBuchung> buchungen) => saved.RemoveAll(b => buchungen.Any(d => d.Id == b.Id));
            protected override decimal[] GetKasseEinnahmenAusgaben(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum)
            {
                var tage = LoadKasseBuchungen(mandantId, kontoId, vonDatum, bisDatum);
                return new[] { tage.Where(b => b.Einnahme).Sum(b => b.Betrag), tage.Where(b => !b.Einnahme).Sum(b => b.Betrag) };
            }
            protected override int GetKasseLetzteBelegnummer(long mandantId, long wirtschaftsjahrId, long kontoId, DateTime datum) => saved.Where(b => b.Datum <= datum).Select(b => b.Beleg).DefaultIfEmpty(0).Max();
            protected override void UpdateBelegnummern(long mandantId, long kontoId, DateTime bisDatum, long belegNr, int wert) => throw new NotSupportedException();
            protected override Dictionary<DateTime, int> GetKasseBebuchteTage(long mandantId, long kontoId, long wjId) => saved.GroupBy(b => b.Datum.Date).ToDictionary(g => g.Key, g => g.Count());
            protected override Dictionary<DateTime, KassenBericht> LoadKassenBerichte(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum) => berichte.Where(k => k.Datum >= vonDatum && k.Datum <= bisDatum).ToDictionary(k => k.Datum, k => (KassenBericht)k.Clone());
            protected override List<KassenBericht> SaveKassenberichte(List<KassenBericht> kassenberichte)
            {
                foreach (var k in kassenberichte) { if (k.Id == 0) k.Id = ++lastId; berichte.RemoveAll(x => x.Id == k.Id); berichte.Add((KassenBericht)k.Clone()); }
                return kassenberichte;
            }
            protected override void DeleteKassenberichte(List<KassenBericht> kassenberichte) => throw new NotSupportedException();
            protected override List<KassenBerichtBewegung> LoadKassenBerichtBewegungen(long mandantId, long kassenberichtId) => throw new NotSupportedException();
            protected override List<KassenBerichtBewegung> SaveKassenBerichtBewegungen(long mandantId, List<KassenBerichtBewegung> bewegungen) => bewegungen;
            protected override void DeleteKassenBerichtBewegungen(long mandantId, List<KassenBerichtBewegung> bewegungen) => throw new NotSupportedException();
            protected override string GetKasseLizenznehmer(long mandantId) => throw new NotSupportedException();
            protected override int GetKassePrivilege(long mandantId) => throw new NotSupportedException();
            protected override DokBase CreateDokument(string fileName, DokumentHerkunft dokumentHerkunft, long mandantId, long wirtschaftsjahrId, string bezeichnung, bool readOnly) => throw new NotSupportedException();
            protected override bool CheckLicenceNewKassenkonto(long mandantId, out int? licenseCheckResult) => throw new NotSupportedException();
            public override List<KassenBuchung> LoadKasseBuchungHistory(long mandantId, long buchungId) => throw new NotSupportedException();
            public override List<KassenBericht> LoadKassenBerichtHistory(long mandantId, long kassenberichtId) => throw new NotSupportedException();
            public override List<KeyValuePair<DateTime, string>> LoadKasseBuchungstexte(long mandantId, long kontoId, DateTime bisDatum, int limit) => throw new NotSupportedException();
            public override bool ShowMandantSachkontenDialog() => throw new NotSupportedException();
            public override bool ShowMandantPersonenkontenDialog() => throw new NotSupportedException();
            public override decimal? CalcBruttobetrag(decimal netto, long stsId, long kontoId, long gKontoId) => throw new NotSupportedException();
            public override Dictionary<string, List<Dokument>> LoadKasseDokumente(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum) => throw new NotSupportedException();
            public override List<Dokument> LoadKasseBuchungDokumente(long mandantId, long buchungId) => throw new NotSupportedException();
            public override void AddFileToKasseBuchung(KassenBuchung buchung, string file) => throw new NotSupportedException();
            public override void RemoveDokumentFromKasseBuchung(KassenBuchung buchung, long dokumentId) => throw new NotSupportedException();
            public override Stream ExportKasseBuchungen(long mandantId, IEnumerable<long> buchungIds, int torderelBerater, int torderelMandant, bool copyToVbMandant) => throw new NotSupportedException();
            public override Dxso SaveKasseDxsoExport(List<KassenBuchung> buchungen, Dxso dxso) => throw new NotSupportedException();
            public override Dxso LoadKasseDxso(long mandantId, long dxsoId) => throw new NotSupportedException();
            public override void AsyncLoadDokumentContent(long mandantId, long dokumentId, ReadFromStream readFromStream, object userState) => throw new NotSupportedException();
            public override Person LoadPerson(long personId) => throw new NotSupportedException();
            public override Kontenplan LoadKontenplan(long kontenplanId) => throw new NotSupportedException();
            public override string GetCurrentUserName() => throw new NotSupportedException();
            public override bool IsFibuMaskeAktiv(long wirtschaftsjahrid) => throw new NotSupportedException();
            public override long FindImportableArchivKontoForMandant(Wirtschaftsjahr wirtschaftsjahr, string ktoNr, out bool isHauptKonto) => throw new NotSupportedException();
            public override long CopyArchivKontoToMandant(long mandantId, long archivKontoId) => throw new NotSupportedException();
            public override Sachkonto SaveSachkonto(Sachkonto konto) => throw new NotSupportedException();
            public override Dictionary<long, Sachkonto> LoadSachkonten(IEnumerable<long> kontenIds, bool loadKtoNrZuordnungen) => throw new NotSupportedException();
            public override void ImportDebitorenKreditoren(long mandantId) => throw new NotSupportedException();
            public override void ImportKostenstellenTraeger(long mandantId) => throw new NotSupportedException();
            public override OposZahlungsbeleg ShowDialogOpos(IWin32Window owner, KassenBuchung buchung, string belegnummer, PersonenkontoSimple konto, decimal? betrag, out decimal skontobetrag) => throw new NotSupportedException();
            public override bool CheckShowDialogTextbausteine(KassenBuchung buchung, string searchText, bool showDialog, bool ifNoDataKeepKuerzel, out string parsedText) => throw new NotSupportedException();
            public override bool CheckShowDialogTextbausteine(KassenBerichtBewegung bewegung, DateTime datum, string searchText, bool showDialog, bool ifNoDataKeepKuerzel, out string parsedText) => throw new NotSupportedException();
        }
    }
}
