using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Tabelle B (Abschluss) nach StBVV in der Fassung vom 01.03.2004.
    /// Geschrieben: die Werte kommen aus der Tabelle B von
    /// <see cref="Vallalia.Kanzlei.StBVVTabelle"/> in der Fassung vor dem 01.07.2020.
    /// </summary>
    [Serializable]
    internal class StBVVTabelleB : StBVVTabelle
    {
        /// <summary>Letzter Tag, an dem die Werte von 2004 galten.</summary>
        private static readonly DateTime stichtag2004 = new DateTime(2020, 6, 30);

        internal StBVVTabelleB() : base("B", "Abschluss")
        {
        }

        /// <summary>
        /// Gibt die volle Gebühr für den Abschluss zurück.
        /// </summary>
        public override decimal GetFullGebuehr(decimal gegenstandswert)
        {
            return GetAlteGebuehr(Vallalia.Kanzlei.StBVVTabelle.B, gegenstandswert);
        }

        /// <summary>
        /// Volle Gebühr aus einer Tabelle in den Werten von 2004; die Cent des Gegenstandswerts
        /// werden wie in den übrigen Tabellen dieser Fassung auf den vollen Euro aufgerundet.
        /// </summary>
        internal static decimal GetAlteGebuehr(Vallalia.Kanzlei.StBVVTabelle tabelle, decimal gegenstandswert)
        {
            if (gegenstandswert < decimal.Zero)
                throw new ArgumentOutOfRangeException("gegenstandswert", gegenstandswert, "Der Gegenstandswert darf nicht negativ sein.");
            return tabelle.CalcGebuehr(stichtag2004, gegenstandswert, new Zehntel(10, 10));
        }
    }
}
