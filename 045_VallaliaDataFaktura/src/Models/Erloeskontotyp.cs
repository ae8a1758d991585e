/*
 * Serializable four-member enum; its zero default value is Inland.
 */
using System;

namespace Vallalia.Data.Faktura.Models
{
    [Serializable]
    public enum Erloeskontotyp
    {
        Inland,

        Eu,

        Ausland,

        DreizehnB
    }
}
