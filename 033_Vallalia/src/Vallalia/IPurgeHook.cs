using System;
using System.Collections.Generic;

namespace Vallalia
{
    /// <summary>
    /// Projekt-Hook für strengere Purge-Logik.
    /// </summary>
    public interface IPurgeHook
    {
        /// <summary>
        /// Wird vor dem DELETE für die Kandidaten des aktuellen Durchlaufs aufgerufen.
        /// </summary>
        int OnBeforeDelete(Type objectType, HashSet<long> candidates, int level);

        /// <summary>Vor <see cref="ITransactableObject.Commit"/>.</summary>
        void OnBeforeCommit();
    }
}
