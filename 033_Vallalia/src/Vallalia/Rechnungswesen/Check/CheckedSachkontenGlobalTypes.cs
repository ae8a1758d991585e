/*
 * Global account groups an account check can cover; EBJVZVortragskonten carries a Description with
 * the slash its identifier cannot contain.
 */
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen.Check
{
    public enum CheckedSachkontenGlobalTypes
    {
        None = 0,
        Sammelkonten = 1,
        Gewinnverteilungskonten = 2,
        [Description("EB/JVZ-Vortragskonten")]
        EBJVZVortragskonten = 3
    }
}
