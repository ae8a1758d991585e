using System;
using System.IO;
using DrariRia.Update.Konten;
using DrariRia.Update.Konten.Data;
using Xunit;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// The master-data update writes the chart accounts into a Kontendatei (KontenFile.Save) and reads them back
    /// (GetContentData): an account keeps its data and its number in each chart.
    /// </summary>
    public sealed class KontenFileTests
    {
        [Fact]
        public void SavedAccountsAreReadBackWithTheirChartNumbers()
        {
            string file = Path.Combine(Path.GetTempPath(), "konten_" + Guid.NewGuid().ToString("N") + ".dat");
            try
            {
                var datas = new KontenFileDatas();
                var plan = new Kontenplan(3, "SKR 03", 4, 0, 1, 0);
                datas.Kontenplaene.Add(plan.Nummer, plan);
                var konto = new SachkontoDaten("1200", default(Kontenfachbereiche), new DateTime(2020, 1, 1), DateTime.MaxValue, false,
                    Kontenarten.Debitor, default(Kontenfunktionen), true, "Bank", false, 0, false, default(Kontenklassen),
                    default(KontenGegenstandswerte), default(KontenGegenstandswerte), true, default(KKEEntwicklungsarten), false, true);
                konto.Konten.Add(plan, "1200");
                datas.Sachkonten.Add(konto.Nummer, konto);

                using (var writer = new KontenFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                    writer.Save(datas);

                KontenFileDatas read;
                using (var reader = new KontenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    read = reader.GetContentData();

                SachkontoDaten readKonto = read.Sachkonten["1200"];
                Assert.Equal(Kontenarten.Debitor, readKonto.Kontenart);
                Assert.Equal("Bank", readKonto.Konteninfo);
                Assert.True(readKonto.IsWorkflowVisible);
                Assert.Equal("1200", readKonto.Konten[read.Kontenplaene[3]]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
