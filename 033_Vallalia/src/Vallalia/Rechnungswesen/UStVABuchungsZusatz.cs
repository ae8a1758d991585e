/*
 * Serializable booking flags; Korrektur | UStVA13b = 3 marks both.
 */
using System;

namespace Vallalia.Rechnungswesen
{
    [Serializable()]
    [Flags()]
    public enum UStVABuchungsZusatz
    {
        None = 0,
        Korrektur = 1,
        UStVA13b = 2
    }
}
