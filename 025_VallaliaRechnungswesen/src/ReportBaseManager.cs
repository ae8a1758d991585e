using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Data manager of the report designs (<see cref="ReportBase"/>, table reportbase), in the pattern of the other
    /// *BaseManager classes; ReportManager loads and saves through it. Written from its callers (not in the first commit).
    /// </summary>
    public class ReportBaseManager : ManagerBase<ReportBase>
    {
        public ReportBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ReportBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReportBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
