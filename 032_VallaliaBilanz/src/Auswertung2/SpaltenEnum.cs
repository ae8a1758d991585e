/*
 * Same six column kinds as in Auswertung; Wert is the default.
 */
namespace Vallalia.Bilanz.Auswertung2
{
    internal enum SpaltenEnum
    {
        Wert,
        Differenz,
        ProzentDifferenz,
        ProzentSumme,
        ProzentGruppe,
        Vorspalte
    }
}
