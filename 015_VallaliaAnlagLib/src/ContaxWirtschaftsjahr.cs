using System;
using System.Diagnostics;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Auflistung von Parametern, die dem Wirtschaftsjahr entsprechen.
    /// Daraus resultierend, rechnet sich das System den Afabeginn eines
    /// Wirtschaftsgutes und die Restnutzungsdauer um das laufende Jahr 
    /// zu korrigieren.
    /// </summary>
    [System.Serializable]
    [DebuggerDisplay("Jahr {Jahr} Beginn {Beginn} Ende {Ende}")]
    public class ContaxWirtschaftsjahr
    {
        /// <summary>
        /// Beginn WJ
        /// </summary>
        public DateTime Beginn { get; set; }

        /// <summary>
        /// Ende WJ
        /// </summary>
        public DateTime Ende { get; set; }

        /// <summary>
        /// Jahr
        /// </summary>
        public int Jahr { get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ContaxWirtschaftsjahr()
        {

        }
    }
}
