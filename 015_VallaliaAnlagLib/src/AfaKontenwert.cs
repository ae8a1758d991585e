using System;

namespace Vallalia.Interop.Fibu
{
    /// <summary>
    /// Werte eines Anlagenkontos für einen Zeitraum (nicht im ersten Commit; aus seinen Aufrufern im
    /// Anlagennachweis geschrieben): Anschaffungs-/Herstellungskosten und Restbuchwerte alt/neu,
    /// Zugänge, Abgänge, Umbuchungen, Zuschreibungen, laufende und kumulierte (Sonder-)AfA.
    /// Die Typen von Kontonr, Monate, Satz und Anschaffung sind geraten.
    /// </summary>
    public class AfaKontenwert
    {
        public ulong Kontonr { get; set; }
        public DateTime Anschaffung { get; set; }
        public int Monate { get; set; }
        public decimal Satz { get; set; }
        public decimal AhkAlt { get; set; }
        public decimal AhkNeu { get; set; }
        public decimal RbwAlt { get; set; }
        public decimal RbwNeu { get; set; }
        public decimal Zugang { get; set; }
        public decimal AbgangAHK { get; set; }
        public decimal AbgangRBW { get; set; }
        public decimal Umbuchung { get; set; }
        public decimal Zuschreibung { get; set; }
        public decimal AfaLfd { get; set; }
        public decimal AfaKum { get; set; }
        public decimal SAfaLfd { get; set; }
        public decimal SAfaKum { get; set; }
    }
}
