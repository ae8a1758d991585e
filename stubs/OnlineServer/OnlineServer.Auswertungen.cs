// Stand-in for the online services server, its reports (see OnlineServer.cs): the report list of the reports window
// (068 AuswertungenForm: LoadReports) handed on to the project's 025 ReportManager over the server's pool. Calculating
// a report (CalculateReportC1/Xls) is not answered: it would need the whole report engine run server-side.
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        /// <summary>Runs a report operation; null for any other operation.</summary>
        private string DispatchAuswertungen(string operation, XmlElement call)
        {
            if (operation != "LoadReports")
                return null;
            lock (_dataSync)
            {
                dynamic reports = System.Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.ReportManager"), Pool());
                var typeType = LibraryType("Vallalia.ReportTypes");
                var types = TypedList(typeType, Items(call, "types").Select(t => System.Enum.Parse(typeType, t)));
                return BoxResult(operation, (object)reports.LoadReports((dynamic)System.Enum.Parse(LibraryType("Vallalia.ArchivKennzeichnen"), Arg(call, "archiv")), (dynamic)types));
            }
        }
    }
}
