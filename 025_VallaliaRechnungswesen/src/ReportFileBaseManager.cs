using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Data manager of the report files (<see cref="ReportFileBase"/>, table reportfilebase), in the pattern of the other
    /// *BaseManager classes; ReportManager loads and saves through it. Written from its callers (not in the first commit).
    /// </summary>
    public class ReportFileBaseManager : ManagerBase<ReportFileBase>
    {
        public ReportFileBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ReportFileBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReportFileBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
