/*
 * Serializable two-member enum; its zero default value is Interessent.
 */
using System;

namespace Vallalia.Data.Faktura.Models
{
    [Serializable]
    public enum Kundentyp
    {
        Interessent,

        Kunde
    }
}
