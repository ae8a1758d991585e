using System;

namespace Vallalia.Rechnungswesen.KKE
{
    /// <summary>
    /// Ereignisargumente für die Abfrage von neuen Konten welche hinzugefügt werden sollen.
    /// </summary>
    [Serializable()]
    public class AddKontenEventArgs : EventArgs
    {
        readonly KKEMandant mandant;
        readonly KKEWertKapitalBase kapital;
        /// <summary>
        /// Added is the only mutable member: handlers set it to report back to the raiser whether
        /// accounts were really added.
        /// </summary>
        bool added;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="mandant">Nicht null.</param>
        /// <param name="kapital">Nicht null.</param>
        /// <param name="added">Vom Aufrufer zu setzen wenn neue Konten hinzugefügt wurden.</param>
        public AddKontenEventArgs(KKEMandant mandant, KKEWertKapitalBase kapital, bool added)
        {
            // Both references are checked here, so handlers may read Mandant and Kapital without
            // null checks.
            if (mandant == null)
                throw new ArgumentNullException("mandant");
            if (kapital == null)
                throw new ArgumentNullException("kapital");

            this.mandant = mandant;
            this.kapital = kapital;
            this.added = added;
        }


        /// <summary>
        /// Gibt den Mandanten an für den die neuen Konten hinzugefügt werden sollen.
        /// </summary>
        public KKEMandant Mandant
        {
            get { return mandant; }
        }

        /// <summary>
        /// Gibt den Entwicklungseintrag der neuen Konten erhalten soll.
        /// </summary>
        public KKEWertKapitalBase Kapital
        {
            get { return kapital; }
        }

        /// <summary>
        /// Gibt tatsächlich neue Konten hinzugefügt wurden.
        /// </summary>
        public bool Added
        {
            get { return added; }
            set { added = value; }
        }
    }
}
