/*
 * Flag set with one power-of-two bit per structure property, eleven bits from 1 to 1024, combined
 * with bitwise or.
 */
using System;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    [Flags]
    public enum DisconnectedGliederungProperties
    {
        None = 0,
        FontDefault = 1,
        BMTabelle = 2,
        Bezeichnung = 4,
        Hilfsgliederung = 8,
        Typ = 16,
        Kontenpruefung = 32,
        BerichtLayouts = 64,
        Berichtsfachbereiche = 128,
        GliederungFuer = 256,
        Abschlussart = 512,
        TaxonomieTyp = 1024
    }
}
