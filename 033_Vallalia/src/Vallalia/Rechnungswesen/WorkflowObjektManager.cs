using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WorkflowObjekt"/> (die Workflows der Mandanten).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
    public class WorkflowObjektManager : ManagerBase<WorkflowObjekt>
    {
        public WorkflowObjektManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WorkflowObjektManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WorkflowObjektManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt den Mandanten nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadMandant(WorkflowObjekt item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
