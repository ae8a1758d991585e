/*
 * A minimal contract exposing only a read-only string Nummer.
 */
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei {
    public interface IAngelegenheit {
       string Nummer { get; }
    }
}
