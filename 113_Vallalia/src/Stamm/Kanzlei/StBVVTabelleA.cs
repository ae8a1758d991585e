using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Tabelle A (Beratung) nach StBVV in der Fassung vom 01.03.2004.
    /// Geschrieben: die Werte kommen aus der Tabelle A von
    /// <see cref="Vallalia.Kanzlei.StBVVTabelle"/> in der Fassung vor dem 01.07.2020.
    /// </summary>
    [Serializable]
    internal class StBVVTabelleA : StBVVTabelle
    {
        internal StBVVTabelleA() : base("A", "Beratung")
        {
        }

        /// <summary>
        /// Gibt die volle Gebühr für die Beratung zurück.
        /// </summary>
        public override decimal GetFullGebuehr(decimal gegenstandswert)
        {
            return StBVVTabelleB.GetAlteGebuehr(Vallalia.Kanzlei.StBVVTabelle.A, gegenstandswert);
        }
    }
}
