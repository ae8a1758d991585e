using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Data manager of the items of report settings groups (<see cref="ReportSettingsGroupItemBase"/>, table reportsettingsgroupitembase), in the pattern of the other
    /// *BaseManager classes; ReportManager loads and saves through it. Written from its callers (not in the first commit).
    /// </summary>
    public class ReportSettingsGroupItemBaseManager : ManagerBase<ReportSettingsGroupItemBase>
    {
        public ReportSettingsGroupItemBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ReportSettingsGroupItemBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReportSettingsGroupItemBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
