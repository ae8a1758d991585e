using System;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Auftrag eines Mandanten in der Kanzlei, wie ihn Auftragsmenüs, Auswahl und
    /// Auftragscache führen. Geschrieben nach den Aufrufern.
    /// </summary>
    [Serializable]
    public class Mandantenauftrag : Stamm.Kanzlei.MandantenAuftrag
    {
        /// <summary>
        /// Initialisiert einen Mandantenauftrag ohne Standardauftrag (für <c>where T : new()</c>).
        /// </summary>
        public Mandantenauftrag() : base(null)
        {
        }
    }
}
