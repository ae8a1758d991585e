/*
 * A read-only view exposing an ArtikelArt, an Auslagen flag and an IAngelegenheit.
 */
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei {
    public interface IArtikel {
        ArtikelArt Art { get; }
        bool Auslagen { get; }
       IAngelegenheit Angelegenheit { get; }
    }
}
