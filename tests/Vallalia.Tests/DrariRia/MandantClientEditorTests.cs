using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrariRia;
using DrariRia.Controls.Edit;
using DrariRia.Design;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// Jobs of the client editor's dialogs through the managers written for them, against the PostgreSQL server that
    /// VALLALIA_TEST_PG names: the income-tax persons by year (AbweichendeEstPersonForm) and the OSS filing range that
    /// bounds the OSS dates (MandantFibuDialog), and a year's account assignments (MandantKontenzuordnungenForm) saved with
    /// the client and shown again in the numbers of the year's chart; an establishment added with the editor's "+" and
    /// saved with the client; the error signs of a refused save in the rows of the faulty year and shareholder; a shareholder
    /// who joins before the client was founded refused by the save's check; a cash-basis start outside its year refused in the grid.
    /// </summary>
    public sealed class MandantClientEditorTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_ce_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public MandantClientEditorTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheYearsIncomeTaxPersonsAreSavedReplacedAndRemoved()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                MandantManager manager = pool.GetManager<MandantManager>();
                NatuerlichePerson anna = Person("Anna"), bernd = Person("Bernd");
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller, Anna", Person = anna };
                manager.SaveMandant(mandant);
                manager.SaveMandant(new Mandant { Nummer = 1002, Bezeichnung = "Müller, Bernd", Person = bernd });
                manager.SaveEstPerson(mandant, anna, new DateTime(2020, 1, 1));
                var neu = new StichtagZuordnung<NatuerlichePerson> { GueltigAb = new DateTime(2023, 1, 1), GueltigBis = DateTime.MaxValue };
                neu.Eigenschaft = bernd;
                manager.SaveEstPersonen(mandant.Id, new[] { neu });

                StichtagZuordnungCollection<NatuerlichePerson> alle = manager.LoadAllEstPerson(mandant.Id, DateTime.MaxValue);
                Assert.Equal(2, alle.Count);
                Assert.Equal(anna.Id, alle[0].Eigenschaft.Id);
                Assert.Equal(bernd.Id, alle[1].Eigenschaft.Id);
                // Only the assignments that start by the cut-off.
                Assert.Single(manager.LoadAllEstPerson(mandant.Id, new DateTime(2021, 12, 31)));

                alle[0].GueltigAb = new DateTime(2019, 1, 1);
                manager.SaveEstPersonen(mandant.Id, new[] { alle[0] });
                manager.RemoveEstPerson(alle[1].Id);

                alle = manager.LoadAllEstPerson(mandant.Id, DateTime.MaxValue);
                Assert.Single(alle);
                Assert.Equal(anna.Id, alle[0].Eigenschaft.Id);
                Assert.Equal(new DateTime(2019, 1, 1), alle[0].GueltigAb);
            }
        }

        [Fact]
        public void TheOssRangeRunsFromTheFirstToTheLastFiledQuarter()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller, Anna", Person = Person("Anna") };
                pool.GetManager<MandantManager>().SaveMandant(mandant);
                OssMeldungManager manager = pool.GetManager<OssMeldungManager>();
                manager.Save(new OssMeldung { Mandant = mandant, Jahr = 2022, Quartal = 4 });
                Assert.Null(manager.LoadFirstAndLastOssMeldungen(mandant.Id + 1));
                manager.Save(new OssMeldung { Mandant = mandant, Jahr = 2021, Quartal = 3 });
                manager.Save(new OssMeldung { Mandant = mandant, Jahr = 2023, Quartal = 1, Geloescht = true });

                var range = manager.LoadFirstAndLastOssMeldungen(mandant.Id).Value;
                Assert.Equal(new DateTime(2021, 7, 1), range.beginn);
                Assert.Equal(new DateTime(2022, 12, 31), range.ende);
                Assert.Equal("3. Quartal 2021", range.beginnMonat);
            }
        }

        [Fact]
        public void AYearsAccountAssignmentsSavedWithTheClientShowTheirNumbersWhenTheDialogOpensAgain()
        {
            if (adminConnectionString == null)
                return;

            long mandantId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller KG", Person = Person("Anna") };
                var wj = new Wirtschaftsjahr { Beginndatum = new DateTime(2025, 1, 1), Endedatum = new DateTime(2025, 12, 31), Status = WirtschaftsjahrStatus.Aktuell, Kontenplan = plan };
                mandant.Wirtschaftsjahre.Add(wj);
                mandant.WirtschaftsjahreLoaded = true;
                MandantManager manager = pool.GetManager<MandantManager>();
                manager.SaveMandant(mandant);
                Sachkonto[] konten = new[] { "0800", "1800", "1890" }.Select(nummer =>
                {
                    var konto = new Sachkonto { Nummer = nummer, MandantId = mandant.Id };
                    konto.SetKontonummer(plan, nummer);
                    konto.AddDaten(new DateTime(2025, 1, 1)).BezeichnungFibu = "Konto " + nummer;
                    return konto;
                }).ToArray();
                pool.GetManager<SachkontenManager>().SaveSachkonten(konten);

                // the dialog's selections and OK, then the editor's save
                pool.GetManager<WirtschaftsjahrManager>().LoadMandantKontenzuordnungen(new[] { wj });
                var display = new MandantKontenzuordnungenForm.KontenzuordnungDisplay(new MandantKontenzuordnungen(wj), 3);
                display.SetSachkonten(MandantKontozuordnungen.KkeFestkapital, new[] { konten[0] });
                display.SetSachkonten(MandantKontozuordnungen.KkeEntnahmen, new[] { konten[1], konten[2] });
                display.SetSachkonten(MandantKontozuordnungen.KkeEinlagen, new[] { konten[2] });
                wj.MandantKontenzuordnungen.AssignFrom(display.Kontenzuordnungen);
                manager.SaveMandant(mandant);
                mandantId = mandant.Id;
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                // the editor's load of the client, then the dialog's load of the assignments' accounts (on this pool: its own does not
                // sign in here) and its display
                MandantManager manager = pool.GetManager<MandantManager>();
                Mandant mandant = manager.LoadMandant<Mandant>(mandantId);
                manager.LoadWirtschaftsjahre(mandant);
                var wjManager = pool.GetManager<WirtschaftsjahrManager>();
                wjManager.LoadKontenplaene(mandant.Wirtschaftsjahre, true);
                wjManager.LoadMandantKontenzuordnungen(mandant.Wirtschaftsjahre, false, false);
                Wirtschaftsjahr wj = mandant.Wirtschaftsjahre.Single();
                pool.GetManager<MandantKontozuordnungManager>().LoadSachkonten(wj.MandantKontenzuordnungen, false);
                var kopie = new MandantKontenzuordnungen(wj);
                kopie.AssignFrom(wj.MandantKontenzuordnungen);
                var display = new MandantKontenzuordnungenForm.KontenzuordnungDisplay(kopie, wj.Kontenplan.Nummer);

                Assert.Equal("0800", display.Festkapital);
                Assert.Equal("1800; 1890", display.Entnahmen);
                Assert.Equal("1890", display.Einlagen);
                Assert.Equal(string.Empty, display.Kommanditkapital);
            }
        }

        [Fact]
        public void AnEstablishmentAddedWithTheEditorsPlusIsTheClientsIsCheckedAndIsSavedBesideTheStoredOne()
        {
            if (adminConnectionString == null)
                return;

            long mandantId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                MandantManager manager = pool.GetManager<MandantManager>();
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller KG", Person = Person("Anna") };
                manager.SaveMandant(mandant);
                pool.GetManager<BetriebsstaetteBaseManager>().Save(new Betriebsstaette
                    { Guid = Guid.NewGuid(), Mandant = mandant, Unternehmen = Firma(pool, "Werk Nord GmbH"), GueltigAb = new DateTime(2020, 1, 1), Kassenzeichen = "K-1" });
                JuristischePerson lager = Firma(pool, "Lager Süd GmbH");

                // the editor's load and binding of the client (its SetMandant opens the signed-in clerk's pool, which refuses
                // here), its "+", the detail editor's fields and check, then the editor's save; the fields are written as their
                // bindings write them (Mono stops making the detail editor's bindings at its municipality box, see README)
                manager.LoadBetriebsstaetten(mandant);
                const BindingFlags privat = BindingFlags.NonPublic | BindingFlags.Instance;
                using (var form = new Form())
                using (var editor = new EditMandantControl())
                {
                    form.Controls.Add(editor);
                    form.Show();
                    object Field(object control, string name) => control.GetType().GetField(name, privat).GetValue(control);
                    typeof(EditMandantControl).GetField("mandant", privat).SetValue(editor, mandant);
                    typeof(EditMandantControl).GetMethod("SetBindings", privat).Invoke(editor, null);
                    ((ToolStripButton)Field(editor, "addBetriebsstaetteToolStripButton")).PerformClick();

                    var neu = Assert.IsType<Betriebsstaette>(((BindingSource)Field(editor, "betriebsstaettenBindingSource")).Current);
                    Assert.Same(mandant, neu.Mandant);
                    var detail = (EditBetriebsstaetteControl)Field(editor, "editBetriebsstaetteControl");
                    Assert.False(detail.ValidateData());
                    // the company as the detail editor's selection sets it
                    neu.Unternehmen = lager;
                    neu.Kassenzeichen = "K-2";
                    Assert.False(detail.ValidateData());
                    neu.GueltigAbAsText = "01.03.2024";
                    neu.GueltigBisAsText = "31.12.2023";
                    Assert.False(detail.ValidateData());
                    neu.GueltigBisAsText = "31.12.2030";
                    Assert.True(detail.ValidateData());
                }
                manager.SaveMandant(mandant);
                mandantId = mandant.Id;
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                MandantManager manager = pool.GetManager<MandantManager>();
                Mandant mandant = manager.LoadMandant<Mandant>(mandantId);
                manager.LoadBetriebsstaetten(mandant);
                Assert.Equal(new[] { ("Werk Nord GmbH", new DateTime(2020, 1, 1), DateTime.MinValue, "K-1"), ("Lager Süd GmbH", new DateTime(2024, 3, 1), new DateTime(2030, 12, 31), "K-2") },
                             mandant.Betriebsstaetten.Cast<Betriebsstaette>().Select(b => (b.Unternehmensbezeichnung, b.GueltigAb, b.GueltigBis, b.Kassenzeichen)));
            }
        }

        [Fact]
        public void AYearsTaxationTypeChosenFromTheGridsDropDownIsStoredAndAnUnchangedOneStoresNothing()
        {
            if (adminConnectionString == null)
                return;

            long mandantId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller KG", Person = Person("Anna") };
                mandant.Wirtschaftsjahre.Add(new Wirtschaftsjahr { Beginndatum = new DateTime(2025, 1, 1), Endedatum = new DateTime(2025, 12, 31), Versteuerungsart = Versteuerungsart.Soll });
                mandant.WirtschaftsjahreLoaded = true;
                MandantManager manager = pool.GetManager<MandantManager>();
                manager.SaveMandant(mandant);
                mandantId = mandant.Id;

                // the editor's load and binding of the client (its SetMandant opens the signed-in clerk's pool, which refuses here),
                // then keys as the message loop hands them to the grid or its open editor, then the editor's save
                mandant = manager.LoadMandant<Mandant>(mandantId);
                manager.LoadWirtschaftsjahre(mandant);
                Wirtschaftsjahr wj = mandant.Wirtschaftsjahre.Single();
                const BindingFlags privat = BindingFlags.NonPublic | BindingFlags.Instance;
                using (var form = new Form())
                using (var editor = new EditMandantControl { Dock = DockStyle.Fill })
                using (var schliessen = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    // a message box shown on a failure is closed, so that the test ends
                    schliessen.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != form).ToList().ForEach(f => f.Close());
                    schliessen.Start();
                    form.Controls.Add(editor);
                    form.Show();
                    object Field(string name) => typeof(EditMandantControl).GetField(name, privat).GetValue(editor);
                    typeof(EditMandantControl).GetField("mandant", privat).SetValue(editor, mandant);
                    typeof(EditMandantControl).GetMethod("SetBindings", privat).Invoke(editor, null);
                    var grid = (global::C1.Win.C1FlexGrid.C1FlexGrid)Field("wirtschaftsjahreGrid");
                    void Press(params Keys[] keys)
                    {
                        foreach (var key in keys)
                        {
                            Control target = grid.Editor ?? grid;
                            var message = Message.Create(target.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
                            if (!target.PreProcessMessage(ref message))
                                typeof(Control).GetMethod("WndProc", privat).Invoke(target, new object[] { message });
                            Application.DoEvents();
                        }
                    }
                    grid.Focus();
                    grid.Select(grid.Rows.Fixed, (int)Field("colWjVersteuerungsart"));

                    // F2 opens the drop-down on the year's type; Escape discards a choice, an unchanged one changes nothing
                    Press(Keys.F2);
                    Assert.Equal("Sollversteuerer", Assert.IsType<ComboBox>(grid.Editor).Text);
                    Press(Keys.Down, Keys.Escape, Keys.F2, Keys.Enter);
                    Assert.Null(grid.Editor);
                    Assert.Equal(Versteuerungsart.Soll, wj.Versteuerungsart);
                    Assert.False(wj.Changed);
                    // the next item, committed with Enter, stores its key
                    Press(Keys.F2, Keys.Down, Keys.Enter);
                    Assert.Equal(Versteuerungsart.Ist, wj.Versteuerungsart);
                    Assert.Equal("Istversteuerer", grid.GetDataDisplay(grid.Rows.Fixed, (int)Field("colWjVersteuerungsart")));
                }
                manager.SaveMandant(mandant);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                MandantManager manager = pool.GetManager<MandantManager>();
                Mandant mandant = manager.LoadMandant<Mandant>(mandantId);
                manager.LoadWirtschaftsjahre(mandant);
                Assert.Equal(Versteuerungsart.Ist, mandant.Wirtschaftsjahre.Single().Versteuerungsart);
            }
        }

        [Fact]
        public void ARefusedSaveShowsTheSignOfTheFaultyYearAndShareholderInTheirRowHeaders()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller KG", Person = Person("Anna") };
                mandant.Wirtschaftsjahre.Add(new Wirtschaftsjahr { Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31) });
                mandant.Wirtschaftsjahre.Add(new Wirtschaftsjahr { Endedatum = new DateTime(2025, 12, 31) });
                mandant.WirtschaftsjahreLoaded = true;
                MandantManager manager = pool.GetManager<MandantManager>();
                manager.SaveMandant(mandant);

                // the editor's load and binding of the client (its SetMandant opens the signed-in clerk's pool, which refuses here),
                // a shareholder added as its "+" adds one and ticked liable without a kind of liability, then the check of its Save
                mandant = manager.LoadMandant<Mandant>(mandant.Id);
                manager.LoadWirtschaftsjahre(mandant);
                pool.GetManager<GesellschafterManager>().CreateNewGesellschafter(mandant).Haftend = true;
                const BindingFlags privat = BindingFlags.NonPublic | BindingFlags.Instance;
                using (var form = new Form { Size = new System.Drawing.Size(1000, 700) })
                using (var editor = new EditMandantControl { Dock = DockStyle.Fill })
                {
                    form.Controls.Add(editor);
                    form.Show();
                    object Field(string name) => typeof(EditMandantControl).GetField(name, privat).GetValue(editor);
                    typeof(EditMandantControl).GetField("mandant", privat).SetValue(editor, mandant);
                    typeof(EditMandantControl).GetMethod("SetBindings", privat).Invoke(editor, null);
                    Assert.False(editor.ValidSettings(pool));

                    // a red sign in a row's header cell (column 0, where the editor's error handlers answer)
                    bool Zeichen(string gridName, Func<object, bool> item)
                    {
                        var grid = (global::C1.Win.C1FlexGrid.C1FlexGridBase)Field(gridName);
                        int row = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Single(r => item(grid.Rows[r].DataSource));
                        using (var bild = new System.Drawing.Bitmap(grid.Width, grid.Height))
                        {
                            grid.DrawToBitmap(bild, new System.Drawing.Rectangle(0, 0, grid.Width, grid.Height));
                            System.Drawing.Rectangle zelle = grid.GetCellRect(row, 0);
                            return Enumerable.Range(zelle.Left, zelle.Width).SelectMany(x => Enumerable.Range(zelle.Top, zelle.Height).Select(y => bild.GetPixel(x, y)))
                                .Any(c => c.R > 200 && c.G < 60 && c.B < 60);
                        }
                    }
                    Assert.True(Zeichen("wirtschaftsjahreGrid", wj => ((Wirtschaftsjahr)wj).Beginndatum == DateTime.MinValue));
                    Assert.False(Zeichen("wirtschaftsjahreGrid", wj => ((Wirtschaftsjahr)wj).Beginndatum.Year == 2024));
                    Assert.True(Zeichen("gesellschafterGrid", g => g is Gesellschafter));
                }
            }
        }

        [Fact]
        public void AShareholderWhoJoinsBeforeTheClientWasFoundedIsRefusedAndTakenOnceHeJoinsAfter()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller KG", Person = Person("Anna"), Gruendungsdatum = new DateTime(2020, 1, 1) };
                mandant.Wirtschaftsjahre.Add(new Wirtschaftsjahr { Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31) });
                mandant.WirtschaftsjahreLoaded = true;
                MandantManager manager = pool.GetManager<MandantManager>();
                manager.SaveMandant(mandant);
                NatuerlichePerson bernd = Person("Bernd");
                pool.GetManager<PersonManager>().SavePerson(bernd);

                // the editor's load and binding of the client and its bank accounts tab (its SetMandant opens the signed-in
                // clerk's pool, which refuses here), a shareholder added as its "+" adds one, with the person and the entry
                // date the detail editor sets, then the check of its Save
                mandant = manager.LoadMandant<Mandant>(mandant.Id);
                mandant.Person = pool.GetManager<PersonManager>().LoadPerson(mandant.PersonId);
                manager.LoadWirtschaftsjahre(mandant);
                Gesellschafter gesellschafter = pool.GetManager<GesellschafterManager>().CreateNewGesellschafter(mandant);
                gesellschafter.Person = bernd;
                gesellschafter.Eintrittsdatum = new DateTime(2019, 7, 1);
                const BindingFlags privat = BindingFlags.NonPublic | BindingFlags.Instance;
                using (var form = new Form())
                using (var editor = new EditMandantControl { Dock = DockStyle.Fill })
                {
                    form.Controls.Add(editor);
                    form.Show();
                    typeof(EditMandantControl).GetField("mandant", privat).SetValue(editor, mandant);
                    typeof(EditMandantControl).GetMethod("SetBindings", privat).Invoke(editor, null);
                    var konten = (EditPersonBankverbindungenControl)typeof(EditMandantControl).GetField("editPersonBankverbindungenControl", privat).GetValue(editor);
                    konten.Init("W:", null, con);
                    konten.SetPerson(mandant.Person, con, mandant);
                    Assert.False(editor.ValidSettings(pool));

                    gesellschafter.Eintrittsdatum = new DateTime(2020, 7, 1);
                    Assert.True(editor.ValidSettings(pool));
                }
            }
        }

        [Fact]
        public void ACashBasisStartOutsideTheYearIsRefusedAndTheYearKeepsItsDate()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller KG", Person = Person("Anna") };
                mandant.Wirtschaftsjahre.Add(new Wirtschaftsjahr { Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31),
                    Versteuerungsart = Versteuerungsart.Ist, VersteuerungAb = new DateTime(2024, 4, 1) });
                mandant.WirtschaftsjahreLoaded = true;
                MandantManager manager = pool.GetManager<MandantManager>();
                manager.SaveMandant(mandant);

                // the editor's load and binding of the client (its SetMandant opens the signed-in clerk's pool, which refuses here),
                // then a date typed into the year's "Ist-Versteuerung ab" cell and committed as Enter commits it
                mandant = manager.LoadMandant<Mandant>(mandant.Id);
                manager.LoadWirtschaftsjahre(mandant);
                Wirtschaftsjahr wj = mandant.Wirtschaftsjahre.Single();
                const BindingFlags privat = BindingFlags.NonPublic | BindingFlags.Instance;
                using (var form = new Form())
                using (var editor = new EditMandantControl { Dock = DockStyle.Fill })
                using (var schliessen = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    // the warning the editor shows is closed, so that the test ends
                    schliessen.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != form).ToList().ForEach(f => f.Close());
                    schliessen.Start();
                    form.Controls.Add(editor);
                    form.Show();
                    object Field(string name) => typeof(EditMandantControl).GetField(name, privat).GetValue(editor);
                    typeof(EditMandantControl).GetField("mandant", privat).SetValue(editor, mandant);
                    typeof(EditMandantControl).GetMethod("SetBindings", privat).Invoke(editor, null);
                    var grid = (global::C1.Win.C1FlexGrid.C1FlexGrid)Field("wirtschaftsjahreGrid");
                    grid.Focus();
                    Assert.True(grid.StartEditing(grid.Rows.Fixed, (int)Field("colWjVersteuerungAb")));
                    Assert.Equal("01.04.2024", grid.Editor.Text);
                    grid.Editor.Text = "15.06.2025";
                    Assert.False(grid.FinishEditing());

                    Assert.Equal(new DateTime(2024, 4, 1), wj.VersteuerungAb);
                    grid.FinishEditing(true);
                }
            }
        }

        private static JuristischePerson Firma(ManagerPool pool, string name)
        {
            var firma = new JuristischePerson();
            firma.Daten.Eigenschaft.Name1 = name;
            pool.GetManager<PersonManager>().SavePerson(firma);
            return firma;
        }

        private static NatuerlichePerson Person(string vorname)
        {
            var person = new NatuerlichePerson();
            person.Daten.Eigenschaft.Name1 = "Müller";
            person.Daten.Eigenschaft.Vorname1 = vorname;
            return person;
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
        }

        public void Dispose()
        {
            if (adminConnectionString != null)
            {
                NpgsqlConnection.ClearAllPools();
                Execute("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
            }
        }

        private void Execute(string sql)
        {
            using (var con = new NpgsqlConnection(adminConnectionString))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}
