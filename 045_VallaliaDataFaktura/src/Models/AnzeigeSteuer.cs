/*
 * Serializable choice among Keins, UStId and Steuernummer; default is Keins.
 */
using System;

namespace Vallalia.Data.Faktura.Models
{
    [Serializable]
    public enum AnzeigeSteuer
    {
        Keins,

        UStId,

        Steuernummer
    }
}
