using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Manager of the table <see cref="WorkflowObjekt"/> (the Mandants' workflows).
    /// </summary>
    /// <remarks>Derived from its callers (073 DokumentReflector).</remarks>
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
        /// Loads the Mandant by its Id; a reference already loaded only with <paramref name="reload"/>. The Changed state is kept.
        /// </summary>
        public void LoadMandant(WorkflowObjekt item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
