/*
 * Selects between an amount (0) and a percentage (1).
 */
using DrariRia;
using Vallalia.BusinessObjects;

namespace Vallalia.Rechnungswesen.Gew
{
    public enum GewStammdatenImport
    {
        Betrag = 0,
        Prozentsatz = 1,
    }
}
