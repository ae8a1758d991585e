/*
 * Carries the data for an event about adding Sachkonten to a Gewinnverteilung. The Mandant, the
 * Gewinnverteilung and the Feld are fixed when the object is built, and the Mandant and the
 * Gewinnverteilung must not be null. Added stays writable, so whoever handles the event can change
 * it and the raiser can read it back afterwards.
 */
using System;

namespace Vallalia.Rechnungswesen.Gew
{
    /// <summary>
    /// Argumente für das Ereignis zum Hinzufügen von Sachkonten zu einer Gewinnverteilung
    /// </summary>
    [Serializable]
    public class AddKontenEventArgs : EventArgs
    {
        private readonly GewMandant mandant;
        private readonly GewVerteilung gewinnverteilung;
        private readonly GewinnverteilungFelder feld;
        /// <summary>
        /// This is the only mutable field. Its value starts as whatever the constructor is given.
        /// </summary>
        private bool added;

        public AddKontenEventArgs(GewMandant mandant, GewVerteilung gewinnverteilung, GewinnverteilungFelder feld, bool added)
        {
            // Only the two reference arguments are checked. Feld is stored as passed.
            if (mandant == null)
                throw new ArgumentNullException("mandant");
            if (gewinnverteilung == null)
                throw new ArgumentNullException("gewinnverteilung");

            this.mandant = mandant;
            this.gewinnverteilung = gewinnverteilung;
            this.feld = feld;
            this.added = added;
        }

        public GewMandant Mandant
        {
            get
            {
                return this.mandant;
            }
        }
        public GewVerteilung Gewinnverteilung
        {
            get
            {
                return this.gewinnverteilung;
            }
        }
        public GewinnverteilungFelder Feld
        {
            get
            {
                return this.feld;
            }
        }

        public bool Added
        {
            get
            {
                return this.added;
            }
            set
            {
                this.added = value;
            }
        }
    }
}
