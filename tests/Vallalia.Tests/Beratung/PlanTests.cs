using System;
using System.Linq;
using Vallalia.Beratung;
using Xunit;

namespace Vallalia.Tests.Beratung
{
    public class PlanTests
    {
        [Fact]
        public void YearPlanFromAccountsAndMonths()
        {
            var plan = new Planwerte(1, "Plan 2024");
            var miete = plan.Add(4210, PlanKontoTypEnum.Sachkonto);
            for (ushort monat = 1; monat <= 12; monat++)
            {
                miete.SetSollwert(2024, monat, 1500m);
            }
            var erloese = plan.Add(8400, PlanKontoTypEnum.Sachkonto);
            erloese.SetSollwert(2024, 1000m);
            plan.Add(1400, PlanKontoTypEnum.Debitor).SetSollwert(2025, 3, 250.005m);

            Assert.Equal(18000m, miete.GetSollwert(2024));
            Assert.Equal(1000m, erloese.GetSollwert(2024));
            Assert.Equal(83.33m, erloese.GetSollwert(2024, 1));
            Assert.Equal(83.37m, erloese.GetSollwert(2024, 12));
            Assert.Equal(19000m, plan.GetSollwert(2024));
            Assert.Equal(1583.33m, plan.GetSollwert(2024, 6));
            Assert.Equal(250.01m, plan.GetSollwert(2025, 3));
            Assert.Equal(0m, plan.GetSollwert(2026));
            Assert.Equal(new ushort[] { 2024, 2025 }, plan.GetJahre());
            Assert.Equal(new ulong[] { 1400, 4210, 8400 }, plan.GetForeachSorted().Select(k => k.Nummer));
        }

        [Fact]
        public void CostCentrePlanSplitsAndFiltersByCostCentre()
        {
            var plan = new Planwerte(2, "Kostenstellen") { MitSolmeRex = true };
            var konto = plan.Add(4210, PlanKontoTypEnum.Sachkonto);
            konto.AddKostenstelle(10);
            konto.AddKostenstelle(20);
            plan.Add(4220, PlanKontoTypEnum.Sachkonto).AddKostenstelle(10);

            konto.SetSollwert(2024, 1, 600m);
            konto.SetSollwertKostenstellen(2024, 2, new[] { 20 }, 90m);

            Assert.Equal(300m, konto.GetSollwertKostenstellen(2024, 1, new[] { 10 }));
            Assert.Equal(690m, plan.GetSollwert(2024));
            Assert.Equal(390m, plan.GetSollwertKostenstellen(2024, new[] { 20 }));
            Assert.Equal("10,20", plan.KostenstellenString);
        }

        [Fact]
        public void PlanRulesRefuseWrongUse()
        {
            var plan = new Planwerte(3, "ohne Kostenstellen");
            var konto = plan.Add(4210, PlanKontoTypEnum.Sachkonto);
            konto.AddJahr(2024);

            Assert.Throws<ArgumentException>(() => konto.AddJahr(2024));
            Assert.Throws<InvalidOperationException>(() => plan.GetSollwertKostenstellen(2024, new int[0]));
            Assert.Throws<ArgumentException>(() => konto.AddKostenstelle(0));
            konto.AddKostenstelle(5);
            Assert.Throws<ArgumentException>(() => konto.AddKostenstelle(5));
            var kostenPlan = new Planwerte(4, "mit") { MitSolmeRex = true };
            Assert.Throws<ArgumentNullException>(() => kostenPlan.GetSollwertKostenstellen(2024, 1, null));
        }
    }
}
