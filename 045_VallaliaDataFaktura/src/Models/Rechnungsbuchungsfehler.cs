/*
 * Serializable two-value enum; its zero default is Validieren, then Buchen.
 */
using System;

namespace Vallalia.Data.Faktura.Models
{
    [Serializable]
    public enum Rechnungsbuchungsfehler
    {
        Validieren,

        Buchen
    }
}
