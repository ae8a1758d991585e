/*
 * Loads the profit distribution for the client, the configured WertHerkunft and the reporting
 * date, then passes it to Assign and DoRaster. A status event is raised before loading and another
 * before processing.
 */
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Gew;

namespace Vallalia.Rechnungswesen.Data;

public partial class ReportDataManager
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed partial class BilanzErgebnisverwendung : ExtendedDataManager
    {
        private readonly ReportBilanz reportBilanz;

        /// <summary>
        /// Supplies WertHerkunft, which selects both the status label and the data that is loaded.
        /// </summary>
        private readonly ReportSettingsBilanz settingsBilanz;

        internal BilanzErgebnisverwendung(ReportDataManager dataManager, ReportTableList tableList, ReportBilanz reportBilanz, ReportSettingsBilanz settingsBilanz)
            : base(dataManager, tableList)
        {
            this.reportBilanz = reportBilanz;
            this.settingsBilanz = settingsBilanz;
        }

        internal void Calculate()
        {
            // Status label: Finanzbuchhaltung gives Fibu, Steuerbilanz gives SB, and any other
            // value gives HB.
            string text = ((settingsBilanz.WertHerkunft == BuchungBilanzTypen.Finanzbuchhaltung) ? "Fibu" : ((settingsBilanz.WertHerkunft == BuchungBilanzTypen.Steuerbilanz) ? "SB" : "HB"));
            DataManager.OnStatusChanged(new StatusChangedEventArgs("Lade Ergebnisverteilung - " + text + "...", -3));
            GewMandant gm = null;
            // The manager is disposed straight after loading; only the returned GewMandant is used
            // afterwards.
            using (GewManagerExtended gewManagerExtended = new GewManagerExtended(DataManager, TableList.LanguageCulture))
            {
                gm = gewManagerExtended.LoadGewinnverteilung(TableList.Mandant, settingsBilanz.WertHerkunft, TableList.Stichtag);
            }
            // If loading returns null, Calculate ends without a further status event or any
            // processing.
            if (gm != null)
            {
                DataManager.OnStatusChanged(new StatusChangedEventArgs("Werte werden aufbereitet...", -3));
                Assign(gm);
                DoRaster(false);
            }
        }
    }
}
