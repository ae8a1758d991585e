using System;
using System.Windows.Forms;
using DrariRia;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// Fiscal year choice of the booking window: the dialog lists the years newest first, preselects the current one,
    /// and OK hands back the id of the selected year.
    /// </summary>
    public sealed class WirtschaftsjahrAuswahlTests
    {
        [Fact]
        public void PreselectedYearIsTakenWithOk()
        {
            var plan = new Kontenplan { Id = 4, Nummer = 3, Bezeichnung = "SKR03" };
            var wj2023 = new Wirtschaftsjahr { Id = 23, Beginndatum = new DateTime(2023, 1, 1), Endedatum = new DateTime(2023, 12, 31), Kontenplan = plan };
            var wj2024 = new Wirtschaftsjahr { Id = 24, Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31), Kontenplan = plan };
            long wjId = 23;

            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open is WirtschaftsjahrAuswahlForm dlg)
                        {
                            timer.Stop();
                            dlg.AcceptButton.PerformClick();
                            return;
                        }
                    }
                };
                timer.Start();
                Assert.True(WirtschaftsjahrAuswahlForm.ShowDialog(null, new[] { wj2023, wj2024 }, true, ref wjId));
            }
            Assert.Equal(23L, wjId);
        }
    }
}
