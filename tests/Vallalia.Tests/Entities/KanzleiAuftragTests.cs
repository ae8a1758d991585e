using System;
using System.Globalization;
using System.Threading;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Entities
{
    /// <summary>Mandantenaufträge of 033_Vallalia: the template (StandardAuftrag) fixes the period type to which
    /// MandantAuftrag.CheckZR aligns the dates, and the own input fields (AuftragFieldDef) check and normalise
    /// the values the dialog stores.</summary>
    public class KanzleiAuftragTests
    {
        [Fact]
        public void DatesAreAlignedToTheQuarterOfTheTemplate()
        {
            var auftrag = new MandantAuftrag { Standardauftrag = new StandardAuftrag { ZeitraumTyp = AuftragZRType.Quartal } };

            auftrag.BeginntAm = new DateTime(2021, 5, 17);
            auftrag.EndetAm = new DateTime(2022, 3, 10);

            Assert.Equal(new DateTime(2021, 4, 1), auftrag.BeginntAm);
            Assert.Equal(new DateTime(2022, 3, 31), auftrag.EndetAm);
        }

        [Fact]
        public void AStartDateKeepsAnOpenEnd()
        {
            var auftrag = new MandantAuftrag();
            auftrag.BeginntAm = new DateTime(2021, 5, 17);
            Assert.Equal(DateTime.MinValue, auftrag.EndetAm);
        }

        [Fact]
        public void FieldValuesAreCheckedAgainstTypeAndAllowedValues()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var betrag = new AuftragFieldDef { Name = "Honorar", FieldType = AuftragFieldType.Betrag };
                Assert.True(betrag.IsValid("1234,5", out string value));
                Assert.Equal("1234,50", value);
                Assert.False(betrag.IsValid("zwölf", out value));

                // A leading empty line allows an empty value; the stored spelling is the listed one.
                var auswahl = new AuftragFieldDef { Name = "Art", Required = false, AllowedValues = "\r\nJahr\r\nQuartal" };
                Assert.True(auswahl.IsValid("", out value));
                Assert.True(auswahl.IsValid("quartal", out value));
                Assert.Equal("Quartal", value);
                Assert.False(auswahl.IsValid("Monat", out value));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FieldDefinitionsNeedUniqueNames()
        {
            var fields = new AuftragFieldDefCollection
            {
                new AuftragFieldDef { Name = "Frist", Auftragstypen = AuftragFieldBereiche.Mandantenauftrag },
                new AuftragFieldDef { Name = "frist ", Auftragstypen = AuftragFieldBereiche.Mandantenauftrag },
            };
            Assert.Contains("mehrfach", fields.GetErrors());

            // A deleted definition no longer counts.
            fields[1].Geloescht = true;
            Assert.Equal(string.Empty, fields.GetErrors());
        }
    }
}
