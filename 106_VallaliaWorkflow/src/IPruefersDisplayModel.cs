/*
 * Read-only display model that raises change notifications and bundles IWorkflowPruefung items, a
 * required count, a three-state result and status text.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Workflow
{
    public interface IPruefersDisplayModel : INotifyPropertyChanged
    {
        IEnumerable<IWorkflowPruefung> Items { get; }
        int NeededPruefers { get; }
        bool? PruefungOk { get; }
        string PruefStatusDescription { get; }
    }
}
