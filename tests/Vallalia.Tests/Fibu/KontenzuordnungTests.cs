using Vallalia.Archiv.Kontenzuordnung;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// Accounts assigned to a position of a chart (Archiv.Kontenzuordnung): the working copy starts from the
    /// archive's assignment, an edit makes it the client's own, and its value sums the accounts' balances by share.
    /// </summary>
    public sealed class KontenzuordnungTests
    {
        [Fact]
        public void EditedAssignmentBecomesNewAndSumsTheAccountsByShare()
        {
            var position = new KontenzuordnungBase();
            position.Archiv.KontenListe.Add(new KontenzuordnungKonto(4400));
            position.Archiv.KontenListe.Add(new KontenzuordnungKonto(8400));
            Assert.Equal(KontenzuordnungTypEnum.Archiv, position.Typ);

            var aktuell = position.Aktuell;
            Assert.Equal(KontenzuordnungTypEnum.Archiv, position.Typ);

            aktuell.KontenListe.Remove(8400UL);
            aktuell.KontenListe.Add(new KontenzuordnungKonto(4410, 50));
            Assert.Equal(KontenzuordnungTypEnum.Neu, position.Typ);
            Assert.True(position.Archiv.KontenListe.ExistKonto(8400));

            // 4400 counts fully (200.00), 4410 by half: 100.05 * 0.5 = 50.025, rounded commercially per account to 50.03.
            aktuell.KontenListe.GetKonto(4400).SetValue(250.00m, -50.00m);
            aktuell.KontenListe.GetKonto(4410).SetValue(100.05m, 0m);
            Assert.Equal(250.03m, aktuell.GetValue());
            aktuell.Negativ = KontenzuordnungSaldoEnum.HabenSaldo;
            Assert.Equal(-250.03m, aktuell.GetValue());
        }

        [Fact]
        public void WorkingCopyOfAClientAssignmentKeepsIgnoringOpeningValues()
        {
            var position = new KontenzuordnungBase();
            position.Mandant.KontenListe.Add(new KontenzuordnungKonto(1200));
            position.Mandant.IgnoreEbWert = true;

            var aktuell = position.Aktuell;
            aktuell.KontenListe.GetKonto(1200).SetValue(500m, 40m, 0m);
            Assert.True(aktuell.IgnoreEbWert);
            Assert.Equal(40m, aktuell.GetValue());
        }
    }
}
