using System;
using DrariRia;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.KKE;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// Capital account development of a partnership: a partner's equity account takes its opening balance,
    /// deposits and withdrawals from the assigned ledger account; the partner's and the company's totals follow;
    /// a user correction is marked and is undone by recalculating from the account.
    /// </summary>
    public sealed class KapitalkontenentwicklungTests
    {
        [Fact]
        public void PartnerCapitalFollowsItsAccountAndACorrectionCanBeRecalculated()
        {
            var wj = new Wirtschaftsjahr { Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31) };
            var kke = new KKEMandant(new Mandant(), wj, new DateTime(2024, 12, 31), BuchungBilanzTypen.Handelsbilanz);
            KKEKontenarten.GetKontenarten(EBilanzVersionen.v5_1);
            var ges = kke.AddGesellschafter(new Gesellschafter { Nummer = 1 });
            var ek = ges.CreateEntwicklungEigenkapital(KKEKontenarten.Festkapital);
            ek.IsEditable = true;

            ek.AddKonto(new Sachkonto { Id = 7 }, new Kontowert { KontoId = 7, EB = -10000m, JvzHaben = 2000m, JvzSoll = 500m }, true);

            Assert.Equal(10000m, ek.Anfangsbestand);
            Assert.Equal(11500m, ek.Endbestand);
            Assert.Equal(11500m, kke.SummeEigenkapital.Endbestand);

            ek.Einlagen = 3000m;
            Assert.Equal(KKEEntwicklungsarten.EinlagenErhoehung, ek.UserChanges);
            Assert.Equal(12500m, kke.SummeEigenkapital.Endbestand);

            ek.RecalcValue(KKEEntwicklungsarten.EinlagenErhoehung);
            Assert.Equal(2000m, ek.Einlagen);
            Assert.Equal(KKEEntwicklungsarten.None, ek.UserChanges);
        }
    }
}
