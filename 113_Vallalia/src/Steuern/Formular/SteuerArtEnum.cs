/*
 * An int enum whose values rise in steps of ten, from Einkommensteuer = 10 to
 * Lohnsteuerermaessigung = 80; Keine = 0 is the default.
 */
using System;

namespace Vallalia.Steuern.Formular
{
    /// <summary>
    /// Liste der möglichen Steuerarten
    /// </summary>
    [Serializable]
    public enum SteuerArtEnum : int
    {
        Keine = 0,
        Einkommensteuer = 10,
        Gewerbesteuer = 20,
        Umsatzsteuer = 30,
        Feststellung = 40,
        Koerperschaftsteuer = 50,
        Kapitalertragsteuer = 60,
        Eigenheimzulage = 70,
        Lohnsteuerermaessigung = 80
    }
}
