using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Intervalle der Umsatzsteuervoranmeldungen eines Mandanten
    /// </summary>
    [Serializable()]
    public enum UStVaIntervall
    {
        /// <summary>
        /// Nicht definiert
        /// </summary>
        Undefiniert = 0,

        /// <summary>
        /// Monatliche UStVa
        /// </summary>
        Monatlich,

        /// <summary>
        /// Vierteljährliche UStVa
        /// </summary>
        Vierteljaehrlich,

        /// <summary>
        /// Keine Umsatzsteuervorangnmeldungen (unterhalb des Grenzbetrages)
        /// </summary>
        KeineVoranmeldung
    }
    
}
