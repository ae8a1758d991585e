using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen.Gew
{
    /// <summary>
    /// Argumente für das Ereignis zum Entfernen von Sachkonten aus einer Gewinnverteilung
    /// </summary>
    [Serializable]
    public class RemoveKontenEventArgs : EventArgs
    {
        private readonly GewMandant mandant;
        private readonly GewVerteilung gewinnverteilung;
        private readonly GewinnverteilungFelder feld;
        private readonly ReadOnlyCollection<Sachkonto> konten;
        /// <summary>
        /// Settable so that an event handler can report whether the removal succeeded. The
        /// constructor value is only the starting value.
        /// </summary>
        private bool removed;

        /// <summary>
        /// Initialisiert eine neue Instanz der Klasse <see cref="RemoveKontenEventArgs"/>.
        /// </summary>
        /// <param name="mandant">der Mandant</param>
        /// <param name="gewinnverteilung">die Gewinnverteilung</param>
        /// <param name="feld">das Zielfeld</param>
        /// <param name="konten">die zu entfernenden Sachkonten</param>
        /// <param name="removed">der Wert, der angibt, ob die Entfernung erfolgreich war</param>
        public RemoveKontenEventArgs(GewMandant mandant, GewVerteilung gewinnverteilung, GewinnverteilungFelder feld, IEnumerable<Sachkonto> konten, bool removed)
        {
            // The client, the profit-sharing view and the account list must not be null; the field
            // is an enum value and is not checked.
            if (mandant == null)
                throw new ArgumentNullException("mandant");
            if (gewinnverteilung == null)
                throw new ArgumentNullException("gewinnverteilung");
            if (konten == null)
                throw new ArgumentNullException("konten");

            this.mandant = mandant;
            this.gewinnverteilung = gewinnverteilung;
            this.feld = feld;
            // The sequence is copied into a new list once, so later changes to the caller's
            // collection do not show up in Konten, and a lazy sequence is enumerated only here.
            this.konten = new List<Sachkonto>(konten).AsReadOnly();
            this.removed = removed;
        }

        /// <summary>
        /// Gibt den Mandanten zurück.
        /// </summary>
        /// <value>der Mandant</value>
        public GewMandant Mandant
        {
            get
            {
                return this.mandant;
            }
        }

        /// <summary>
        /// Gibt die Gewinnverteilung zurück
        /// </summary>
        /// <value>die Gewinnverteilung</value>
        public GewVerteilung Gewinnverteilung
        {
            get
            {
                return this.gewinnverteilung;
            }
        }

        /// <summary>
        /// Gibt das Zielfeld zurück.
        /// </summary>
        /// <value>das Zielfeld</value>
        public GewinnverteilungFelder Feld
        {
            get
            {
                return this.feld;
            }
        }

        /// <summary>
        /// Gibt die zu entfernenden Sachkonten zurück.
        /// </summary>
        /// <value>die zu entfernenden Sachkonten</value>
        public ReadOnlyCollection<Sachkonto> Konten
        {
            get
            {
                return this.konten;
            }
        }

        /// <summary>
        /// Ruft den Wert ab, der angibt, ob die Entfern erfolgreich war. Bzw. legt diesen fest.
        /// </summary>
        public bool Removed
        {
            get
            {
                return this.removed;
            }
            set
            {
                this.removed = value;
            }
        }
    }
}
