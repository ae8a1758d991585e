/*
 * Contract for objects that expose a single read-only Dokument.
 */
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei {
    public interface IDokumentContainer {
        Dokument Dokument { get; }
    }
}
