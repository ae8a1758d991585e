using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Prüfergruppen des Workflows (Laden und Speichern).
    /// </summary>
    public class WorkflowPrueferGruppeManager : ManagerBase<WorkflowPrueferGruppe>
    {
        public WorkflowPrueferGruppeManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WorkflowPrueferGruppeManager(ManagerPool pool)
            : base(pool)
        {
        }
    }
}
