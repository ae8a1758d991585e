using System;
using System.Reflection;
using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// The recalculation of a stored tax (SB) entry from its predecessor through 015's Abschreibung.UpdateAfaBuchungSB, as
    /// UpdateAnlagBuchungenSb runs it for the entries after a new or changed one.
    /// </summary>
    public class AbschreibungUpdateSbTests
    {
        private static readonly DateTime Anschaffung = new DateTime(2024, 4, 15);

        // an asset bought 15 April 2024 for 12,000, depreciated on an alternative base of 10,000, straight-line over 5 years
        private static AfaBuchungEStG Anschaffungsbuchung(out AfaWirtschaftsgut wg)
        {
            var mandant = new AfaMandant();
            for (int jahr = 2024; jahr <= 2025; jahr++)
                mandant.AddAfaZeitraum(new AfaZeitraum((uint)(jahr - 2023), new DateTime(jahr, 1, 1), new DateTime(jahr, 12, 31)), false);
            var anschaffung = new AfaBuchungEStG { Id = 1, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = Anschaffung, AHK = 12000m, AHKUrspruenglich = 12000m, AHKAlternativ = 10000m, BuchwertAktuell = 12000m, MonateRestnutzung = 60 };
            wg = new AfaWirtschaftsgut { AfaMonate = 60, BeginnAbschreibung = Anschaffung, Anschaffungsdatum = Anschaffung, Erinnerungswert = AfaErinnerungswert.man1Eur, StammMandant = mandant };
            wg.RefreshAfaBuchungenSb(new[] { anschaffung });
            return anschaffung;
        }

        private static void Update(AfaWirtschaftsgut wg, AfaAccessFibuBuchung fibuBuchung, AfaBuchungEStG buchungToChange, AfaBuchungEStG neueBuchung)
        {
            var estg = new AfaBerechnungEStG { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 60, Folgejahre = ArtenAfa.Keine };
            Type typ = typeof(AfaMandant).Assembly.GetType("Vallalia.Anlag.Lib.Abschreibung");
            object abschreibung = Activator.CreateInstance(typ, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { wg.StammMandant, wg, estg, null, null, fibuBuchung, null }, null);
            AfaZeitraum anschaffungZr = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(Anschaffung);
            typ.GetMethod("UpdateAfaBuchungSB", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(abschreibung, new object[] { buchungToChange, neueBuchung, anschaffungZr, anschaffungZr, neueBuchung });
        }

        [Fact]
        public void ATransferOfPartOfTheAssetReducesTheAlternativeBaseAsItReducesTheCost()
        {
            AfaBuchungEStG anschaffung = Anschaffungsbuchung(out AfaWirtschaftsgut wg);
            // 3,000 of the cost go over to another asset on 30 September (the amount is stored negative)
            var uebertrag = new AfaBuchungEStG { Id = 2, AfaBuchungsart = AfaWgBuchungsart.UebertragWg, Buchungsdatum = new DateTime(2024, 9, 30), Zugang = -3000m, AHKAbzugsbetrag = 3000m };

            Update(wg, new AfaAccessFibuBuchung { AfaWgBuchungsart = AfaWgBuchungsart.UebertragWg, BuchungHbSb = BetrachtungBilanz.Steuerbilanz }, uebertrag, anschaffung);

            Assert.Equal(9000m, uebertrag.AHK);
            Assert.Equal(7000m, uebertrag.AHKAlternativ);
            Assert.Equal(9000m, uebertrag.BuchwertAktuell);
        }

        [Fact]
        public void AReductionOfTheCostEndsTheYearOnTheBookValueItLeaves()
        {
            AfaBuchungEStG anschaffung = Anschaffungsbuchung(out AfaWirtschaftsgut wg);
            // a reduction of 2,000 on 30 September, stored when the book value before it was still 11,000
            var minderung = new AfaBuchungEStG { Id = 2, AfaBuchungsart = AfaWgBuchungsart.Teilwert, Buchungsdatum = new DateTime(2024, 9, 30), AHKAbzugsbetrag = 2000m, BuchwertAktuell = 9000m, RestbuchwertEndeW = 9000m };

            // its ledger record was deleted: the entry is recalculated from the acquisition (book value 12,000)
            Update(wg, new AfaAccessFibuBuchung { AfaWgBuchungsart = AfaWgBuchungsart.AHKMinderung, BuchungHbSb = BetrachtungBilanz.Steuerbilanz, InFibuGeloescht = true }, minderung, anschaffung);

            Assert.Equal(10000m, minderung.BuchwertAktuell);
            Assert.Equal(10000m, minderung.RestbuchwertEndeW);
        }
    }
}
