/*
 * Holds one shared instance of each fee table and finds a table by its Kennzeichen. A fee can then
 * be computed from a table code, an object value and a Zehntel rate.
 */
namespace Vallalia.Stamm.Kanzlei
{
    using System;

    [Serializable]
    public static class SteuerBeraterVerguetungsVerordnung
    {
        public static readonly StBVVTabelle TabelleA = new StBVVTabelleA();
        public static readonly StBVVTabelle TabelleB = new StBVVTabelleB();
        public static readonly StBVVTabelle TabelleC = new StBVVTabelleC();
        public static readonly StBVVTabelle TabelleDa = new StBVVTabelleDa();
        public static readonly StBVVTabelle TabelleDb = new StBVVTabelleDb();
        public static readonly StBVVTabelle TabelleE = new StBVVTabelleE();
        /// <summary>
        /// Static field initializers run in textual order, so this array must stay below the tables
        /// it lists, or it would hold nulls.
        /// </summary>
        public static readonly StBVVTabelle[] AlleTabellen = new StBVVTabelle[] { TabelleA, TabelleB, TabelleC, TabelleDa, TabelleDb, TabelleE };

        [CLSCompliant(false)]
        public static decimal GetGebuehr(string tabellenKennzeichen, decimal gegenstandswert, Zehntel satz)
        {
            StBVVTabelle tabelle = GetTabelle(tabellenKennzeichen);
            if (tabelle == null)
            {
                throw new ArgumentException("Tabelle '" + tabellenKennzeichen + "' unbekannt.");
            }
            return tabelle.GetGebuehr(gegenstandswert, satz);
        }

        public static StBVVTabelle GetTabelle(string kennzeichen)
        {
            if (string.IsNullOrEmpty(kennzeichen))
            {
                throw new ArgumentException("Kein Tabellenkennzeichen angegeben.");
            }
            foreach (StBVVTabelle tabelle in AlleTabellen)
            {
                // Case-insensitive, so "e" and "E" find the same table; the first match in
                // AlleTabellen wins.
                if (string.Equals(tabelle.Kennzeichen, kennzeichen, StringComparison.OrdinalIgnoreCase))
                {
                    return tabelle;
                }
            }
            // An unknown code returns null here, and GetGebuehr turns that into an
            // ArgumentException.
            return null;
        }
    }
}
