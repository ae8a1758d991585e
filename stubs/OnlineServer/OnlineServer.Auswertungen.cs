// Stand-in for the online services server, its reports (see OnlineServer.cs): the report list of the reports window
// (068 AuswertungenForm: LoadReports) handed on to the project's 025 ReportManager over the server's pool; the preview's
// document (068 AuswertungenPreviewC1Form: CalculateReportC1) is the report loaded by its id with the window's settings,
// calculated by 025's ReportDataManager and laid out by its ReportViewC1Manager, as the C1 document's saved stream.
// The spreadsheet form (CalculateReportXls) is not answered.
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
            if (operation == "CalculateReportC1")
                return CalculateReportC1(operation, call);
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

        /// <summary>The report of the view's id with the view's settings, calculated for the client at the date, as the saved document.</summary>
        private string CalculateReportC1(string operation, XmlElement call)
        {
            dynamic view = Unbox(call, "viewReport");
            lock (_dataSync)
            {
                dynamic reports = System.Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.ReportManager"), Pool());
                dynamic report = reports.LoadReport((long)view.ReportId);
                dynamic settings = LibraryType("Vallalia.Rechnungswesen.ReportManager").GetMethod("CreateSettings").Invoke(null, new object[] { report });
                settings.ParseBaseSettings(view.BaseSettings);
                settings.ParseInheritedSettings(view.InheritedSettings);
                dynamic daten = System.Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.Data.ReportDataManager"),
                                                                XmlConvert.ToSingle(Arg(call, "dpi")), Pool());
                var stichtag = XmlConvert.ToDateTime(Arg(call, "stichtag"), XmlDateTimeSerializationMode.Unspecified);
                dynamic tabellen = daten.CalculateReport(report, settings, XmlConvert.ToInt64(Arg(call, "mandantId")), stichtag)
                                   ?? throw new System.InvalidOperationException("Der Mandant hat kein Wirtschaftsjahr am " + stichtag.ToString("dd.MM.yyyy") + ".");
                dynamic ansicht = System.Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.View.ReportViewC1Manager"), Pool());
                ansicht.Druckdatum = XmlConvert.ToDateTime(Arg(call, "druckdatum"), XmlDateTimeSerializationMode.Unspecified);
                dynamic doc = tabellen.Tables.Count == 0 ? ansicht.CreatePrintDocumentInfoNoData(tabellen) : ansicht.CreatePrintDocument(tabellen);
                using (var stream = new System.IO.MemoryStream())
                {
                    doc.Save(stream);
                    return RawStreamResult(operation, stream.ToArray());
                }
            }
        }
    }
}
