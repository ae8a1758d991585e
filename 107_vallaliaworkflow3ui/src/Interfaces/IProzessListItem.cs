/*
 * Read-only contract for one process row in a list, carrying its ids, descriptive strings and a
 * Guid.
 */
using System;

namespace vallalia.workflow3.ui.Interfaces
{
    public interface IProzessListItem
    {
        long ProzessId { get; }
        long MandantId { get;  }
        long PersonId { get;  }
        long VorlageId { get;  }
        string Bezeichnung { get;  }
        string AdressCode { get; }
        string Zuordnung { get; }
        Guid ProzessGuid { get; }
    }
}
