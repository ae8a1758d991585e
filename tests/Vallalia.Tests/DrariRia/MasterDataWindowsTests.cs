using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DrariRia;
using DrariRia.Controls;
using DrariRia.Controls.Edit;
using DrariRia.Design;
using DrariRia.Import;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// 095's master-data windows and controls whose designers read resources (grid columns, images, icons) are made as
    /// their callers make them (with the plain arguments of their constructor where the tree holds no caller). Each
    /// reads its designer resources in InitializeComponent, so a missing one stops it with MissingManifestResourceException.
    /// Not among them, as their constructors stop after InitializeComponent: SachbearbeiterSelectionDialog (it sorts its
    /// binding source before a sortable list is bound, which Mono's BindingSource refuses), FachbereichListForm and
    /// KontenplaeneForm (the office licence query, which refuses here), KontenindexListForm and LaenderForm (the signed-in
    /// clerk's agent: Mono lacks Evidence.GetHostEvidence, and no sign-in host runs).
    /// </summary>
    public class MasterDataWindowsTests
    {
        [Fact]
        public void TheWindowsAreMadeWithTheirDesignerResources()
        {
            var mandant = new Mandant { Id = 7, Nummer = 1001, Bezeichnung = "Müller KG" };
            var host = new BaseObjectDesignerHost(null, "W:");
            var windows = new Dictionary<string, Func<IDisposable>>
            {
                ["EditFirmenfreigabeControl"] = () => new EditFirmenfreigabeControl(),
                ["EditKirchensteuerListControl"] = () => new EditKirchensteuerListControl(),
                ["EditPersonBeziehungenControl"] = () => new EditPersonBeziehungenControl(),
                ["EditPersonNatElternControl"] = () => new EditPersonNatElternControl(),
                ["EditVorlagenBMControl"] = () => new EditVorlagenBMControl(),
                ["EditVorlagenDokumentControl"] = () => new EditVorlagenDokumentControl(),
                ["EditVorlagenGruppenControl"] = () => new EditVorlagenGruppenControl(),
                ["FachbereicheControl"] = () => new FachbereicheControl(),
                ["FirmenControl"] = () => new FirmenControl(),
                ["KontenindexListControl"] = () => new KontenindexListControl(),
                ["MandantenControl"] = () => new MandantenControl(),
                ["PersonenControl"] = () => new PersonenControl(),
                ["PersonRelationsControl"] = () => new PersonRelationsControl(),
                ["MandantenUebernahmeControl"] = () => new MandantenUebernahmeControl(),
                ["AbweichendeEstPersonForm"] = () => new AbweichendeEstPersonForm("W:", mandant),
                ["BankverbindungListForm"] = () => new BankverbindungListForm("W:", 1),
                ["BeraterListForm"] = () => new BeraterListForm("W:", true, 0),
                ["ErweiterteFirmenangabenForm"] = () => new ErweiterteFirmenangabenForm(),
                ["GeschaeftsfuehrerSelectForm"] = () =>
                {
                    IDictionary<long, long> zugeordnete = new Dictionary<long, long>();
                    return new GeschaeftsfuehrerSelectForm(new StichtagZuordnungCollection<GeschaeftsfuehrerBase>(), ref zugeordnete, new List<long>(), DateTime.Today);
                },
                ["GesellschafterKontouebersichtForm"] = () => new GesellschafterKontouebersichtForm("W:", 1, new List<Gesellschafter>(), 3),
                ["GesellschafterOffenesKapitalForm"] = () => new GesellschafterOffenesKapitalForm(mandant),
                ["GesellschafterSatzungForm"] = () => new GesellschafterSatzungForm(mandant, "W:"),
                ["HauptbetriebAuswahlForm"] = () => new HauptbetriebAuswahlForm("W:"),
                ["InstanceEditorForm"] = () => new InstanceEditorForm(mandant, host, null, false),
                ["KontenindexFachIdxNummerierungForm"] = () => new KontenindexFachIdxNummerierungForm("W:", 1, ArchivKennzeichnen.None, 3, new List<long> { 1 }, null),
                ["KontenindexUnassignedForm"] = () => new KontenindexUnassignedForm("W:", new MissingZugeordnetCollection(1, ArchivKennzeichnen.None, new Kontenplan { Nummer = 3 }, new Sachkonten(), new List<Vallalia.Stamm.Konto>(), new SortedDictionary<int, Steuerschluessel>(), new Dictionary<int, DavonPositionen>())),
                ["ListForm"] = () => new ListForm(typeof(Bank), new List<Bank> { new Bank { Name = "Sparkasse" } }, "W:", "Bank auswählen", null, host, null, true),
                ["MandantGesellschafterKapitalDialog"] = () => new MandantGesellschafterKapitalDialog(mandant, null),
                ["MandantGewinnverteilungForm"] = () => new MandantGewinnverteilungForm("W:", mandant),
                ["MandantListForm"] = () => new MandantListForm("W:", true, true, 0),
                ["MandantRechtsformDialog"] = () => new MandantRechtsformDialog("W:", mandant),
                ["MandantentypBestaetigungsForm"] = () => new MandantentypBestaetigungsForm("W:", new List<Mandant> { mandant }),
                ["MdBestandSelectionForm"] = () => new MdBestandSelectionForm("W:", 1, null, new List<MdBestandart>()),
                ["PersonenSelectionForm"] = () => new PersonenSelectionForm("W:", PersonExtendedTypes.NatuerlichePerson, true, null),
                ["PersonenkontenAuswahlEx"] = () => new PersonenkontenAuswahlEx("W:", 1, new List<Personenkonto>(), false, true, KontenTypen.Debitor, new long[0], null),
                ["PrueffelderForm"] = () => new PrueffelderForm("W:", true, false, 0),
                ["SachkontenAuswahl"] = () => new SachkontenAuswahl("W:", 1, 3, null, new Sachkonten(), false, null),
                ["SteuerschluesselListForm"] = () => new SteuerschluesselListForm("W:", ArchivKennzeichnen.None, DateTime.Today, new long[0], 0),
                ["VerguetungEditForm"] = () => new VerguetungEditForm(),
                ["VerrechnungskontenForm"] = () => new VerrechnungskontenForm("W:", mandant, new List<VerrechnungskontoZuordnung>(), new List<Mandant> { mandant }, true),
                ["VorlagenKorrBausteinForm"] = () => new VorlagenKorrBausteinForm(null, Vallalia.Kanzlei.Text.Korrespondenz.BausteinTypes.Korrespondenzbaustein),
                ["WorkflowPrueferGruppeAuswahlDialog"] = () => new WorkflowPrueferGruppeAuswahlDialog("W:", 0),
                ["ZeichnungsberechtigungEditForm"] = () => new ZeichnungsberechtigungEditForm(DateTime.Today),
                ["ZisGruppenPersonForm"] = () => new ZisGruppenPersonForm("W:", 1, new KundeninfoGruppe(), new Dictionary<long, KundeninfoGruppePersAus>()),
                ["ZisHauptgruppenSelectionForm"] = () => new ZisHauptgruppenSelectionForm("W:", new List<long>()),
                ["MandantentypSelectionDialog"] = () => new MandantentypSelectionDialog(),
                ["KostenstellenTraegerForm"] = () => new KostenstellenTraegerForm("W:", 1, false),
                ["KostenstellenTraegerGruppeForm"] = () => new KostenstellenTraegerGruppeForm("W:", 1, false, 0),
                ["UsageTreeForm"] = () => new UsageTreeForm("W:", mandant),
                ["StichtagZuordnungEditorForm"] = () => new StichtagZuordnungEditorForm(host, "Geschäftsführer von Müller KG", mandant,
                    TypeDescriptor.GetProperties(mandant)["Geschaeftsfuehrer"], mandant.Geschaeftsfuehrer),
                ["AuftragFieldDefDialog"] = () => new AuftragFieldDefDialog("W:", new AuftragFieldDefCollection()),
            };

            var failed = new List<string>();
            foreach (var window in windows)
            {
                try
                {
                    window.Value().Dispose();
                }
                catch (Exception x)
                {
                    failed.Add(window.Key + ": " + x.GetType().Name + " " + x.Message);
                }
            }
            Assert.True(failed.Count == 0, string.Join(Environment.NewLine, failed));
        }

        /// <summary>
        /// ListForm with records of two types (one tab each) and a preselected record of the second type, as
        /// Selector opens it: the grid shows the preselected record's tab, so Selected is that record.
        /// </summary>
        [Fact]
        public void APreselectedRecordOnTheSecondTabIsSelected()
        {
            var host = new BaseObjectDesignerHost(null, "W:");
            var bank = new Bank { Name = "Sparkasse" };
            var land = new Land { Name = "Österreich" };
            using (var form = new ListForm(typeof(Vallalia.BaseObject), new List<Vallalia.BaseObject> { bank, land }, "W:", "Auswahl", null, host, land, true))
                Assert.Same(land, form.Selected);
        }

        /// <summary>
        /// MandantGewinnverteilungForm, bound as LoadData binds it: "Rest berechnen" gives the selected row what the
        /// other rows leave of 100 %, to 9 places as the rows hold it; a removed row's share no longer counts.
        /// </summary>
        [Fact]
        public void TheRemainderOfTheProfitDistributionLeavesOutARemovedRow()
        {
            var mandant = new Mandant { Id = 7, Nummer = 1001, Bezeichnung = "Müller KG" };
            var drittel = new MandantGewinnverteilungskonto { KontoId = 1, Prozent = 33.333333333m };
            var entfernt = new MandantGewinnverteilungskonto { KontoId = 2, Prozent = 50m, Geloescht = true };
            var rest = new MandantGewinnverteilungskonto { KontoId = 3 };
            mandant.Jahresueberschusskonten.AddRange(new[] { drittel, entfernt, rest });
            using (var form = new MandantGewinnverteilungForm("W:", mandant))
            {
                const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                ((System.Windows.Forms.BindingSource)typeof(MandantGewinnverteilungForm).GetField("jUeberschussKontoBindingSource", flags).GetValue(form))
                    .DataSource = mandant.Jahresueberschusskonten;
                var grid = (global::C1.Win.C1FlexGrid.C1FlexGridBase)typeof(MandantGewinnverteilungForm).GetField("jUeberKontoGrid", flags).GetValue(form);
                grid.Row = grid.Rows.Cast<global::C1.Win.C1FlexGrid.Row>().Single(r => r.DataSource == rest).Index;

                typeof(MandantGewinnverteilungForm).GetMethod("calcJUeberKontoTsb_Click", flags).Invoke(form, new object[] { null, EventArgs.Empty });

                Assert.Equal(66.666666667m, rest.Prozent);
                Assert.Equal(66666666667L, rest.Zaehler);
                Assert.Equal(100000000000L, rest.Nenner);
            }
        }

        [Fact]
        public void CancelInTheSigningRightsWindowRestoresAnEditedAndARemovedLimit()
        {
            var mandant = new Mandant { Id = 7, Nummer = 1001, Bezeichnung = "Müller KG" };
            var gf = new Geschaeftsfuehrer(mandant) { Id = 3, Zeichnungsberechtigt = true };
            var bearbeitet = new GeschaeftsfuehrerLimit { Id = 5, GueltigAb = new DateTime(2020, 1, 1), LimitBerechtigung = 1000m };
            var entfernt = new GeschaeftsfuehrerLimit { Id = 6, GueltigAb = new DateTime(2022, 1, 1), LimitBerechtigung = 5000m };
            gf.AddLimit(bearbeitet);
            gf.AddLimit(entfernt);

            // as EditGeschaeftsfuehrerControl opens the window
            using (var form = new ZeichnungsberechtigungEditForm(DateTime.Today))
            {
                var privat = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // Mono's ListBox sets SelectedIndex when its DataSource is bound, which it refuses under the designer's SelectionMode.None
                ((System.Windows.Forms.ListBox)typeof(ZeichnungsberechtigungEditForm).GetField("gemeinsameZeichnBerechGeschaeftsfLb", privat).GetValue(form))
                    .SelectionMode = System.Windows.Forms.SelectionMode.One;
                form.Init(gf, false);
                form.Show();
                System.Windows.Forms.Application.DoEvents();
                // the amount box writes through the limit's row; the remove button flags a stored limit deleted
                bearbeitet.LimitBerechtigung = 2500m;
                entfernt.Geloescht = true;
                var abbrechen = (System.Windows.Forms.Button)typeof(ZeichnungsberechtigungEditForm)
                    .GetField("abbrechenBn", privat).GetValue(form);
                abbrechen.PerformClick();
                Assert.Equal(System.Windows.Forms.DialogResult.Cancel, form.DialogResult);
            }

            Assert.Equal(new[] { bearbeitet, entfernt }, gf.Limits);
            Assert.Equal(1000m, bearbeitet.LimitBerechtigung);
            Assert.False(entfernt.Geloescht);
        }

        /// <summary>
        /// The client list's "Mandantentyp bestätigen" asks for the right to edit clients, as its other edit paths do:
        /// with no clerk signed in who holds it, the selected client stays unconfirmed and nothing is saved.
        /// </summary>
        [Fact]
        public void ConfirmingTheClientTypeNeedsTheRightToEditClients()
        {
            var mandant = new Mandant { Id = 7, Nummer = 1001, Bezeichnung = "Müller KG" };
            using (var form = new MandantListForm("W:", true, true, 0))
            {
                var privat = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                var liste = (MandantenControl)typeof(MandantListForm).GetField("mandantenControl", privat).GetValue(form);
                liste.BindList.Add(mandant);
                liste.SelectedMandantId = mandant.Id;
                Assert.Same(mandant, liste.SelectedMandant);

                typeof(MandantListForm).GetMethod("MandantentypOkToolStripMenuItem_Click", privat).Invoke(form, new object[] { null, EventArgs.Empty });

                Assert.False(mandant.TypBestaetigt);
            }
        }
    }
}
