using System;
using System.Linq;
using C1.C1Preview;
using DrariRia;
using DrariRia.Controls.Edit;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Statics;
using Vallalia.FakturaLib;
using Xunit;

namespace Vallalia.Tests.Stammdaten
{
    /// <summary>
    /// A person saved the way the person editors save (EditManager.SavePersonSimple): the person, its contacts and its
    /// address, then a change (new name, a removed contact) saved again and loaded back.
    /// </summary>
    public sealed class PersonEditManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_pe_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public PersonEditManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void EditedPersonIsSavedWithItsContactsAndAddress()
        {
            if (adminConnectionString == null)
                return;

            long personId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            using (var manager = new EditManager(pool))
            {
                var person = new NatuerlichePerson();
                person.Daten.Eigenschaft.Name1 = "Berger";
                person.Daten.Eigenschaft.Vorname1 = "Jonas";
                person.SetAnschriftWohnort(new StrassenAnschrift { Strasse = "Lindenweg", PLZ = "24103", Ort = "Kiel" }, new DateTime(2020, 1, 1), DateTime.MaxValue);
                person.AddKontakte(new Kontakt { Art = Kontaktarten.Telefon, Nummer = "0431 123" }, DateTime.MinValue, DateTime.MaxValue);
                person.AddKontakte(new Kontakt { Art = Kontaktarten.Telefon, Nummer = "0431 456" }, DateTime.MinValue, DateTime.MaxValue);
                manager.SavePersonSimple(person);
                personId = person.Id;
                Assert.NotEqual(0, personId);

                // The user renames the person and removes the second number.
                person.Daten.Eigenschaft.Name1 = "Berger-Hansen";
                person.Kontakte[1].Geloescht = true;
                manager.SavePersonSimple(person);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<NatuerlichePersonManager>();
                var person = Assert.IsType<NatuerlichePerson>(manager.LoadPerson(personId));
                Assert.Equal("Berger-Hansen", person.Name1);
                manager.LoadKontakte(person, false);
                Assert.Equal(1, person.Kontakte.Count);
                Assert.Equal("0431 123", person.Kontakte[0].Eigenschaft.Nummer);
                manager.LoadAnschriftWohnort(person, false);
                Assert.Equal("Kiel", person.AnschriftWohnort.Eigenschaft.Ort);
                Assert.Equal(new DateTime(2020, 1, 1), person.AnschriftWohnort.GueltigAb);
            }
        }

        /// <summary>PersonForm's load of the person it edits (ExtendedDbManager): the person with its address, none for an unknown id.</summary>
        [Fact]
        public void PersonFormLoadsThePersonWithItsAddress()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var person = new NatuerlichePerson();
                person.Daten.Eigenschaft.Name1 = "Berger";
                person.SetAnschriftWohnort(new StrassenAnschrift { Strasse = "Lindenweg", PLZ = "24103", Ort = "Kiel" }, new DateTime(2020, 1, 1), DateTime.MaxValue);
                using (var editManager = new EditManager(pool))
                    editManager.SavePersonSimple(person);

                using (var manager = new ExtendedDbManager(pool))
                {
                    PersonExtended geladen = manager.LoadPersonen(new[] { person.Id }, DateTime.MinValue).Single();
                    Assert.Equal(PersonExtendedTypes.NatuerlichePersonen, geladen.PersonenTyp);
                    Assert.Equal("Berger", geladen.Name1);
                    Assert.Equal("Kiel", geladen.Anschrift.Ort);
                    Assert.Null(manager.LoadPersonDirect(person.Id + 1000, DateTime.MinValue));
                }
            }
        }

        /// <summary>The person editor's save (PersonManager.SavePerson): the billing and the PO box address read back.</summary>
        [Fact]
        public void SavedPersonReadsBackItsBillingAndPoBoxAddress()
        {
            if (adminConnectionString == null)
                return;

            Person person = SaveAndLoadCustomer();

            Assert.Equal("Hafenstraße 5", person.AnschriftRechnung.Eigenschaft.StrassePostfach);
            Assert.Equal("Postfach 1234", person.AnschriftPostfach.Eigenschaft.StrassePostfach);
            Assert.Equal(new DateTime(2020, 1, 1), person.AnschriftRechnung.GueltigAb);
        }

        /// <summary>An invoice (062 RechnungsPrintManager, 045's sample invoice) to the stored person prints its billing address, not its home address.</summary>
        [Fact]
        public void InvoiceToAStoredCustomerPrintsTheBillingAddress()
        {
            if (adminConnectionString == null)
                return;

            var rechnung = Demo.GetRechnung(4713, new DateTime(2026, 3, 2), 14, null, null, false, 0);
            rechnung.Kunde.Personenkonto.CurrentDaten.Person = SaveAndLoadCustomer();

            using (var doc = RechnungsPrintManager.CreateInvoicePrintdocument(rechnung, new AllgemeineEinstellungen(), true, false))
            {
                var texts = doc.Body.Children.OfType<RenderText>().Select(t => t.Text).ToList();
                Assert.Contains("Hafenstraße 5", texts);
                Assert.Contains("20457 Hamburg", texts);
                Assert.DoesNotContain("Lindenweg", texts);
            }
        }

        /// <summary>
        /// The person editor's remove of the billing address (EditPersonAnschriftenControl marks its assignment Geloescht), saved
        /// by PersonManager.SavePerson: after reload the person has no billing address and the invoice prints the home address.
        /// </summary>
        [Fact]
        public void RemovedBillingAddressIsGoneAfterReloadAndTheInvoicePrintsTheHomeAddress()
        {
            if (adminConnectionString == null)
                return;

            Person person = SaveAndLoadCustomer();
            person.AnschriftRechnung.Geloescht = true;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<PersonManager>();
                manager.SavePerson(person);
                person = manager.LoadPerson(person.Id);
                manager.LoadAnschriften(person, true, false);
            }
            Assert.Null(person.AnschriftRechnung.Eigenschaft);

            var rechnung = Demo.GetRechnung(4714, new DateTime(2026, 3, 2), 14, null, null, false, 0);
            rechnung.Kunde.Personenkonto.CurrentDaten.Person = person;
            using (var doc = RechnungsPrintManager.CreateInvoicePrintdocument(rechnung, new AllgemeineEinstellungen(), true, false))
            {
                var texts = doc.Body.Children.OfType<RenderText>().Select(t => t.Text).ToList();
                Assert.Contains("24103 Kiel", texts);
                Assert.DoesNotContain("Hafenstraße 5", texts);
            }
        }

        /// <summary>
        /// The person editor's replace of the billing address (EditPersonAnschriftenControl: remove marks the stored assignment
        /// Geloescht, add clears it and sets the new address into it, so the assignment keeps its id), saved by the editor's
        /// PersonManager, then the address removed and saved: after reload it stays gone and the invoice prints the home address.
        /// </summary>
        [Fact]
        public void ReplacedThenRemovedBillingAddressStaysGoneAndTheInvoicePrintsTheHomeAddress()
        {
            if (adminConnectionString == null)
                return;

            Person person = SaveAndLoadCustomer();
            person.AnschriftRechnung.Geloescht = true;
            person.AnschriftRechnung.Geloescht = false;
            person.SetAnschriftRechnung(new StrassenAnschrift { Strasse = "Domplatz", Hausnummer = "2", PLZ = "23552", Ort = "Lübeck" }, DateTime.MinValue, DateTime.MaxValue);
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            using (var manager = new PersonManager(pool))
            {
                manager.SavePerson(person);
                person.AnschriftRechnung.Geloescht = true;
                manager.SavePerson(person);
                person = manager.LoadPerson(person.Id);
                manager.LoadAnschriften(person, true, false);
            }
            Assert.Null(person.AnschriftRechnung.Eigenschaft);

            var rechnung = Demo.GetRechnung(4715, new DateTime(2026, 3, 2), 14, null, null, false, 0);
            rechnung.Kunde.Personenkonto.CurrentDaten.Person = person;
            using (var doc = RechnungsPrintManager.CreateInvoicePrintdocument(rechnung, new AllgemeineEinstellungen(), true, false))
            {
                var texts = doc.Body.Children.OfType<RenderText>().Select(t => t.Text).ToList();
                Assert.Contains("24103 Kiel", texts);
                Assert.DoesNotContain("Hafenstraße 5", texts);
                Assert.DoesNotContain("23552 Lübeck", texts);
            }
        }

        [Fact]
        public void TheClientsElsterTabTakesTheHomeAddressWhenTheBusinessAddressHasEnded()
        {
            if (adminConnectionString == null)
                return;

            var person = new NatuerlichePerson();
            person.Daten.Eigenschaft.Name1 = "Berger";
            person.SetAnschriftWohnort(new StrassenAnschrift { Strasse = "Lindenweg", PLZ = "24103", Ort = "Kiel" }, new DateTime(2020, 1, 1), DateTime.MaxValue);
            person.SetAnschriftUntern(new StrassenAnschrift { Strasse = "Hafenstraße", PLZ = "20457", Ort = "Hamburg" }, new DateTime(2020, 1, 1), new DateTime(2030, 12, 31));
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<PersonManager>().SavePerson(person);
                // As EditMandantElsterControl.Initialize loads them: both addresses on the key date, the business address first.
                var geladen = (NatuerlichePerson)pool.GetManager<PersonManager>().LoadPerson(person.Id);
                var manager = pool.GetManager<NatuerlichePersonManager>();
                manager.LoadAnschriftUntern(new[] { geladen }, new DateTime(2031, 1, 1));
                manager.LoadAnschriftWohnort(new[] { geladen }, new DateTime(2031, 1, 1));
                Assert.Equal(0, geladen.AnschriftUntern.EigenschaftId);
                Assert.Equal("Kiel", geladen.AnschriftWohnort.Eigenschaft.Ort);
            }
        }

        [Fact]
        public void TheClientsElsterTabTakesTheBusinessAddressOnItsLastDay()
        {
            if (adminConnectionString == null)
                return;

            var person = new NatuerlichePerson();
            person.Daten.Eigenschaft.Name1 = "Berger";
            person.SetAnschriftWohnort(new StrassenAnschrift { Strasse = "Lindenweg", PLZ = "24103", Ort = "Kiel" }, new DateTime(2020, 1, 1), DateTime.MaxValue);
            person.SetAnschriftUntern(new StrassenAnschrift { Strasse = "Hafenstraße", PLZ = "20457", Ort = "Hamburg" }, new DateTime(2020, 1, 1), DateTime.Today);
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<PersonManager>().SavePerson(person);
                // as EditMandantElsterControl.Initialize loads it, today
                var geladen = (NatuerlichePerson)pool.GetManager<PersonManager>().LoadPerson(person.Id);
                pool.GetManager<NatuerlichePersonManager>().LoadAnschriftUntern(new[] { geladen }, DateTime.Now);
                Assert.Equal("Hamburg", geladen.AnschriftUntern.Eigenschaft?.Ort);
            }
        }

        /// <summary>Saves a person with a home, a billing and a PO box address as the person editor does; loads it back with its addresses.</summary>
        private Person SaveAndLoadCustomer()
        {
            var person = new NatuerlichePerson();
            person.Daten.Eigenschaft.Name1 = "Berger";
            person.SetAnschriftWohnort(new StrassenAnschrift { Strasse = "Lindenweg", PLZ = "24103", Ort = "Kiel" }, new DateTime(2020, 1, 1), DateTime.MaxValue);
            person.SetAnschriftRechnung(new StrassenAnschrift { Strasse = "Hafenstraße", Hausnummer = "5", PLZ = "20457", Ort = "Hamburg" }, new DateTime(2020, 1, 1), DateTime.MaxValue);
            person.SetAnschriftPostfach(new PostfachAnschrift { Postfach = "1234", PLZ = "24001", Ort = "Kiel" }, new DateTime(2020, 1, 1), DateTime.MaxValue);
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
                pool.GetManager<PersonManager>().SavePerson(person);

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<PersonManager>();
                Person geladen = manager.LoadPerson(person.Id);
                manager.LoadAnschriften(geladen, true, false);
                return geladen;
            }
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
        }

        public void Dispose()
        {
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
        }

        private void Execute(string sql)
        {
            using (var con = new NpgsqlConnection(adminConnectionString))
            {
                con.Open();
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
