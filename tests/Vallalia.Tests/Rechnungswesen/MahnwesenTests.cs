using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DrariRia;
using Vallalia.Kanzlei.Text;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Mahnwesen;
using Vallalia.Rechnungswesen.Opos;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// Dunning window: with the preselection hidden, the stored account range is loaded, the dunning items are listed,
    /// the stored item selection is restored, and closing the window saves the selection again.
    /// </summary>
    public sealed class MahnwesenTests
    {
        [Fact]
        public void StoredSelectionIsShownAndSavedOnClose()
        {
            using (var management = new TestMahnung(new Mandant { Id = 7 }))
            using (var timer = new Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open.GetType().Name == "MahnungenMainForm" && open.Visible)
                        {
                            timer.Stop();
                            open.Close();
                            return;
                        }
                    }
                };
                timer.Start();
                management.ShowDialog(null);

                Assert.Equal(new[] { "1000", "1000", "" }, new[] { management.KontoVon, management.KontoBis, management.Selektion });
                Assert.Equal(new List<long> { 12 }, management.Saved);
            }
        }

        [Fact]
        public void DocumentRangeWhoseUpperBoundIsTheFirstDocumentShowsOnlyThatDocument()
        {
            var konto = Konto("1000", 0);
            using (var form = new Form())
            using (var liste = new MahnungenListControl { Dock = DockStyle.Fill })
            {
                form.Controls.Add(liste);
                form.Show();
                liste.DisplayMahnungen(new Dictionary<long, MahnungKonto> { { konto.KontoId, konto } });

                liste.Controls.Find("filterVonBelegTxt", true)[0].Text = "R1";
                liste.Controls.Find("filterBisBelegTxt", true)[0].Text = "R1";
                // the list is filtered once typing pauses for 500 ms
                for (var ende = DateTime.Now.AddSeconds(2); DateTime.Now < ende; System.Threading.Thread.Sleep(20))
                    Application.DoEvents();

                Assert.Equal(new[] { "R1" }, liste.GetBelegeInView(false).Select(b => b.Belegnummer));
            }
        }

        [Fact]
        public void EditedLetterIsKeptWhenItsAccountIsShownAgain()
        {
            // one letter per account for all levels, written with the template of the highest level
            var parameter = new MahnParameter { MahnstufeAlle = true, MahnbriefHoechsterStufe = true };
            var stichtag = new DateTime(2024, 6, 30);
            var berechnet = 0;
            using (var management = new TestMahnung(new Mandant { Id = 7 }) { Berechnen = (konto, text) => { berechnet++; text.Text = "Mahnbrief " + konto.Kontonummer; } })
            using (var form = new Form())
            using (var brief = new MahnbriefControl { Dock = DockStyle.Fill })
            {
                form.Controls.Add(brief);
                form.Show();
                MahnungKonto a = Konto("1000", 2), b = Konto("1001", 1);

                brief.Display(management, parameter, a, true, stichtag, stichtag);
                brief.TextControl.InternalControl.Text = "Mahnbrief 1000 geaendert";
                brief.Display(management, parameter, b, false, stichtag, stichtag);
                brief.Display(management, parameter, a, false, stichtag, stichtag);

                Assert.Contains("Mahnbrief 1000 geaendert", brief.TextControl.InternalControl.Text);
                Assert.Equal(2, berechnet);
            }
        }

        private static MahnungKonto Konto(string nummer, int mahnstufe)
        {
            var konto = new MahnungKonto(7, long.Parse(nummer), 0, nummer, "Kunde " + nummer, "", false, false, "K1");
            var faellig = new DateTime(2024, 3, 31);
            for (int i = 1; i <= 3; i++)
                konto.Belege.Add("R" + i, new MahnungBeleg(konto, 10 + i, "R" + i, faellig, faellig, DateTime.MinValue, 0, 100m, 0m, "") { Mahnstufe = mahnstufe });
            return konto;
        }

        private sealed class TestMahnung : MahnungBaseManagement
        {
            public TestMahnung(Mandant mandant) : base(mandant) { }

            public string KontoVon, KontoBis, Selektion;
            public List<long> Saved;
            public Action<MahnungKonto, ITxServerTextControl> Berechnen;

            public override bool HasPrivileg => true;
            public override bool HasLizenz => true;
            protected internal override bool HasVallaliaLizenz => true;
            public override bool IsAspMode => false;
            protected internal override bool IsEditorBriefeActivated => false;
            protected internal override bool CanShowHelp => false;
            public override DateTime Stichtag => new DateTime(2024, 6, 30);
            public override bool IsFibuMaskeAktiv => false;

            protected internal override void SaveMahnungSelection(List<long> oposBelegId, bool isSaldoBestaetigung) => Saved = oposBelegId;
            protected internal override List<long> LoadMahnungSelection(bool isSaldoBestaetigung) => new List<long> { 12 };
            protected internal override void SaveMahnungConfig(string abschnitt, string schluessel, string value) { }
            protected internal override string LoadMahnungConfig(string abschnitt, string schluessel, string defaultValue)
            {
                if (schluessel == MahnungConstants.ConfigSchluesselEinstVorSelHide) return "1";
                if (schluessel == MahnungConstants.ConfigSchluesselEinstVorSelKontoVon || schluessel == MahnungConstants.ConfigSchluesselEinstVorSelKontoBis) return "1000";
                return defaultValue;
            }
            protected internal override MahnParameter LoadMahnParameter() => new MahnParameter();
            protected internal override void SaveMahnParameter(MahnParameter parameter) { }
            protected internal override Dictionary<long, MahnungKonto> LoadMahnungenByKontenIds(MahnParameter parameter, Dictionary<long, List<string>> ktoIdsWithBelege, string kontoVon, string kontoBis, string kontoSelektion)
            {
                KontoVon = kontoVon; KontoBis = kontoBis; Selektion = kontoSelektion;
                var konto = new MahnungKonto(7, 3, 0, "1000", "Kunde A", "", false, false, "K1");
                var faellig = new DateTime(2024, 3, 31);
                konto.Belege.Add("R1", new MahnungBeleg(konto, 11, "R1", faellig, faellig, DateTime.MinValue, 0, 100m, 0m, ""));
                konto.Belege.Add("R2", new MahnungBeleg(konto, 12, "R2", faellig, faellig, DateTime.MinValue, 0, 50m, 0m, ""));
                return new Dictionary<long, MahnungKonto> { { konto.KontoId, konto } };
            }
            protected internal override Dictionary<long, OposKontoSum> LoadOposeByKontenIds(KontenTypen? kontentyp, DateTime stichtag, Dictionary<long, List<string>> ktoIdsWithBelege, bool onlyOffen) => throw new NotSupportedException();
            protected internal override Dictionary<long, MahnungsdruckSimple> LoadMahnungsdrucke(IEnumerable<long> kontenIds, string kontoVon, string kontoBis, string kontoSelektion) => throw new NotSupportedException();
            protected internal override void SaveMahnungsdrucke(Dictionary<byte[], List<MahnungBeleg>> belege) => throw new NotSupportedException();
            protected internal override void ResetMahnungsdrucke(IEnumerable<MahnungsdruckSimple> drucke) => throw new NotSupportedException();
            protected internal override Dictionary<long, ReweVorlagen> LoadMahnbriefVorlagenMandant() => new Dictionary<long, ReweVorlagen>();
            protected internal override string GetErstelltDurch() => "test";
            protected internal override void CalculateMahnbrief(MahnParameter mahnParameter, MahnungKonto konto, ITxServerTextControl textControl, DateTime beruecksichtigtBis, DateTime zahlbarBis, long vorlageId, int? mahnstufe) => (Berechnen ?? throw new NotSupportedException())(konto, textControl);
            protected internal override void CalculateSaldenbrief(MahnParameter mahnParameter, OposKontoSum konto, DateTime stichtag, ITxServerTextControl textControl, long vorlageId) => throw new NotSupportedException();
            protected internal override void LoadDokument(long dokumentId, string fileName) => throw new NotSupportedException();
            protected internal override void BeginWriteKz() { }
            protected internal override void WriteKzPostbuch(IWin32Window owner, MahnungKonto konto, byte[] pdf) { }
            protected internal override void EndWriteKz() { }
            protected internal override bool ShowDialogEditorBriefe(IWin32Window owner) => false;
            protected internal override bool ShowDialogEditorBriefe(IWin32Window owner, ArchivKennzeichnen archiv) => false;
            protected internal override void ShowHelp() { }
        }
    }
}
