using DrariRia;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;

namespace DynamicLoaderReportControl
{
    /// <summary>
    /// A settings view of one report kind (Fibu, Bilanz, AfA, Stamm, Solmerex, or all of them) that
    /// is filled with a report design and its settings and loads its lists for a client and year.
    /// </summary>
    public interface IDynamicControlLoader
    {
        ReportBaseEx Report { get; set; }

        ReportSettingsBase ReportSettings { get; set; }

        void LoadAndDisplay(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr);

        void Clear();
    }
}
