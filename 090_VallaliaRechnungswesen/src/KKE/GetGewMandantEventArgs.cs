using System;
using Vallalia.Rechnungswesen.Gew;

namespace Vallalia.Rechnungswesen.KKE
{
    /// <summary>
    /// Ereignisargumente für die Anforderung der Gewinnverteilung/Ergebnisverteilung für den angegebenen Mandanten.
    /// </summary>
    [Serializable()]
    public class GetGewMandantEventArgs : EventArgs
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public GetGewMandantEventArgs(long mandantId, BuchungBilanzTypen bilanztyp, DateTime stichtag)
        {
            // Only GewMandant can be set from outside; handlers fill it in, and the raiser treats
            // null as "no distribution available".
            this.MandantId = mandantId;
            this.Bilanztyp = bilanztyp;
            this.Stichtag = stichtag;
        }

        /// <summary>
        /// Gibt die Id des Mandanten an für welchen die Gewinnverteilung angefordert wird.
        /// </summary>
        public long MandantId { get; private set; }

        /// <summary>
        /// Gibt den Typ der Bilanz für welche der Gewinn verteilt wird.
        /// </summary>
        public BuchungBilanzTypen Bilanztyp { get; private set; }

        /// <summary>
        /// Gibt den Stichtag für welche der Gewinn verteilt wird.
        /// </summary>
        public DateTime Stichtag { get; private set; }

        /// <summary>
        /// Gibt die ermittelte Gewinnverteilung/Ergebnisverteilung zurück.
        /// </summary>
        public GewMandant GewMandant { get; set; }
    }
}
