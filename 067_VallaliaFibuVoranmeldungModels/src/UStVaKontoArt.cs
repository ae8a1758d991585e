/*
 * Flag values for an account's role; 3 means base amount and tax together.
 */
using System;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    [Flags]
    public enum UStVaKontoArt
    {
        Unknown = 0x0,
        Bemessungsgrundlage = 0x1,
        Steuer = 0x2
    }
}
