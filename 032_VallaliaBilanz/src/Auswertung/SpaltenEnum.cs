/*
 * Names six column kinds; Wert, valued zero, is the default.
 */
namespace Vallalia.Bilanz.Auswertung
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
