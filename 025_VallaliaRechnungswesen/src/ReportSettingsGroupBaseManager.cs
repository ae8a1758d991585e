using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Data manager of the report settings groups (<see cref="ReportSettingsGroupBase"/>, table reportsettingsgroupbase), in the pattern of the other
    /// *BaseManager classes; ReportManager loads and saves through it. Written from its callers (not in the first commit).
    /// </summary>
    public class ReportSettingsGroupBaseManager : ManagerBase<ReportSettingsGroupBase>
    {
        public ReportSettingsGroupBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ReportSettingsGroupBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReportSettingsGroupBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
