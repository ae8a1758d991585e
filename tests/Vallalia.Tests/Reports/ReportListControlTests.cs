using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using C1.Win.C1FlexGrid;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Xunit;

namespace Vallalia.Tests.Reports
{
    /// <summary>
    /// The report selection list (026 ReportListControl): the loaded reports, in the order LoadAndDisplay sorts them,
    /// are shown under one node per report type and per underlying type, and a report is selected by its id.
    /// </summary>
    public sealed class ReportListControlTests
    {
        [Fact]
        public void ReportsAreShownGroupedByTypeAndSelectedById()
        {
            var bwa = new ReportFibu { Id = 1, Bezeichnung = "BWA kurz", FibuType = ReportFibuTypes.BWA };
            var bilanz = new ReportBilanz { Id = 2, Bezeichnung = "Bilanz" };
            var kontenB = new ReportFibu { Id = 3, Bezeichnung = "Kontenliste B", FibuType = ReportFibuTypes.Kontenliste };
            var kontenA = new ReportFibu { Id = 4, Bezeichnung = "kontenliste a", FibuType = ReportFibuTypes.Kontenliste };
            var reports = new List<ReportBaseEx> { bilanz, bwa, kontenB, kontenA };
            reports.Sort(new ReportBaseExComparer<ReportBaseEx>(true));

            using (var control = new ReportListControl())
            {
                control.Display(reports);

                var grid = (C1FlexGrid)typeof(ReportListControl).GetField("grid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
                var data = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(i => grid.Rows[i].UserData).ToList();
                Assert.Equal(new object[]
                {
                    ReportTypes.Fibu, ReportFibuTypes.Kontenliste, kontenA, kontenB, ReportFibuTypes.BWA, bwa,
                    ReportTypes.Bilanz, bilanz.UnderlyingTyp, bilanz,
                }, data);

                control.SelectedReportId = 3;
                Assert.Same(kontenB, control.SelectedReport);
            }
        }
    }
}
