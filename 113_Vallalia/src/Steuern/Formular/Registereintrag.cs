using System;

namespace Vallalia.Steuern.Formular
{
    #region Registereintrag

    /// <summary>
    /// Klasse beinhaltet Infos für den Registereintrag    
    /// </summary>
    [Serializable]
    public sealed class Registereintrag
    {
        private string gericht;
        private string nummer;
        private DateTime eintragung;
        #region Konstruktoren

        /// <summary>
        /// Empty strings and DateTime.MinValue mean not set; RegistereintragManager tests for
        /// exactly these values when merging.
        /// </summary>
        public Registereintrag() : this(string.Empty, string.Empty , DateTime.MinValue)
        { }

        /// <summary>
        /// The parameter order is number, court, date, unlike the field order.
        /// </summary>
        public Registereintrag(string nummer, string gericht, DateTime eintragung)
        {
            this.gericht = gericht;
            this.eintragung = eintragung;
            this.nummer = nummer;
        }

        #endregion
        /// <summary>
        /// Registernummer des Mandanten
        /// </summary>
        public string Nummer
        {
            get { return nummer; }
            set { nummer = value; }
        }

        /// <summary>
        /// Gericht in dem der Mandant eingetragen ist
        /// </summary>
        public string Gericht
        {
            get { return gericht; }
            set { gericht = value; }
        }

        /// <summary>
        /// Datum der Eintagung im https://de.m.wikipedia.org/wiki/Handelsregister_(Deutschland)
        /// </summary>
        public DateTime Eintragung
        {
            get { return eintragung; }
            set { eintragung = value; }
        }
    }
    #endregion    
}
