/*
 * Main animal groups with explicit numbers; only Damtiere uses a small value, 6.
 */
namespace Vallalia.Stamm.Bestand
{
    public enum BmelvHauptgruppe
    {
        Unbekannt = 0,
        Pferde = 1090,
        Rinder = 1091,
        Schweine = 1092,
        Schafe = 1093,
        Gefluegel = 1094,
        Damtiere = 6,
        SonstigeTiere = 1098
    }
}
