/*
 * Holds the state of the BilanzUeberleitung data manager: the Bilanz report design and its
 * settings, plus lookup tables keyed by report column, outline position value and table row. The
 * constructor stores the two settings objects and creates the four dictionaries empty; the other
 * fields keep their default values until set elsewhere.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager 
    { //-BilanzUeberleitung
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed partial class BilanzUeberleitung : ExtendedDataManager
        {
            readonly Design.ReportBilanz reportBilanz;
            readonly ReportSettingsBilanz settingsBilanz;

            Vallalia.KontenwertArt[] wertArten;

            GliederungCalculator.Gliederungswerte gliederungswerte;
            uint defaultPosNrWidth;
            uint uebertragHeight;

            /// <summary>
            /// Maps each report column to its list of calculation periods, one list per column.
            /// </summary>
            readonly Dictionary<Design.ReportColumn, List<GliederungCalculator.CalcZeitraum>> zeitraeume;

            readonly Dictionary<GliederungCalculator.Positionwert, uint> positionEbeneWidths;

            readonly Dictionary<GliederungCalculator.Positionwert, bool> visiblePosDict;

            /// <summary>
            /// Two-level lookup from table row, then report column, to a decimal amount.
            /// </summary>
            readonly Dictionary<ReportTableRow, Dictionary<ReportColumn, decimal>> uebertrag;

            internal BilanzUeberleitung(ReportDataManager dataManager, ReportTableList tableList, Design.ReportBilanz reportBilanz, ReportSettingsBilanz settingsBilanz) 
                : base(dataManager, tableList)
            {
                this.reportBilanz = reportBilanz;
                this.settingsBilanz = settingsBilanz;

                this.visiblePosDict = new Dictionary<GliederungCalculator.Positionwert, bool>();

                this.zeitraeume = new Dictionary<Design.ReportColumn, List<GliederungCalculator.CalcZeitraum>>();

                this.positionEbeneWidths = new Dictionary<GliederungCalculator.Positionwert, uint>();

                this.uebertrag = new Dictionary<ReportTableRow, Dictionary<ReportColumn, decimal>>();
            }
        } // -BilanzUeberleitung
    }
}
