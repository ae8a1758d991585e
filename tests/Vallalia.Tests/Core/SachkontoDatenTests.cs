using System;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Core
{
    /// <summary>The dated records of a general-ledger account (033 Sachkonto): a record added later starts as a copy of
    /// the one valid so far, and the evaluation date decides which record is current.</summary>
    public class SachkontoDatenTests
    {
        [Fact]
        public void AccountDataDatedLaterCopiesTheCurrentRecordAndTheEvaluationDatePicksTheValidOne()
        {
            var konto = new Sachkonto { Auswertungsdatum = new DateTime(2020, 6, 30) };
            Sachkontodaten erste = konto.AddDaten(new DateTime(2020, 1, 1));
            erste.BezeichnungFibu = "Kasse";

            konto.Auswertungsdatum = new DateTime(2021, 3, 1);
            Sachkontodaten zweite = konto.AddDaten(new DateTime(2021, 1, 1));

            Assert.Equal("Kasse", zweite.BezeichnungFibu);
            Assert.Same(konto, zweite.Konto);
            Assert.Same(zweite, konto.CurrentDaten);
            konto.Auswertungsdatum = new DateTime(2020, 12, 31);
            Assert.Same(erste, konto.CurrentDaten);
            Assert.Throws<ArgumentException>(() => konto.AddDaten(new DateTime(2021, 1, 1, 12, 0, 0)));
        }
    }
}
