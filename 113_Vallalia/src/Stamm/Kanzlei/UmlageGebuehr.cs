using System;
using Vallalia.Kanzlei;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Angabe einer Umlage, auf die es weder MwSt noch dg-Aufschläge gibt.
    /// </summary>
    [Serializable]
    public class UmlageGebuehr : RealArtikel
    {
        /// <summary>
        /// The percentage is stored as given. No range check is made.
        /// </summary>
        private decimal prozent;
        private decimal maxBetragDM;
        /// <summary>
        /// The DM and EUR maximums are kept side by side, and nothing here stops both from being
        /// set at once.
        /// </summary>
        private decimal maxBetragEUR;

        /// <summary>
        /// Initialisiert einen neuen <see cref="UmlageGebuehr"/>.
        /// </summary>
        public UmlageGebuehr() : base(GebuehrenArten.Umlage)
        {
        }
		#region public properties
		
        /// <summary>
        /// Ruft den Umlageprozentsatz ab.
        /// </summary>
	    public decimal Prozent
        {
            get {
                return this.prozent;
            }
            set {
                this.prozent = value;
            }
        }

        /// <summary>
        /// Ruft den Maximum Betrag in DM ab. Die Angaben DM- und EUR-Betrag werden
        /// beim Import aus dem LV ausgelesen. Es kann nur jeweils eine der beiden
        /// Angaben verwendet werden!
        /// </summary>
        public decimal MaxBetragDM
        {
            get {
                return this.maxBetragDM;
            }
            set {
                this.maxBetragDM = value;
            }
        }

        /// <summary>
        /// Ruft den Maximum Betrag in EUR ab. Die Angaben DM- und EUR-Betrag werden
        /// beim Import aus dem LV ausgelesen. Es kann nur jeweils eine der beiden
        /// Angaben verwendet werden!
        /// </summary>
        public decimal MaxBetragEUR
        {
            get {
                return this.maxBetragEUR;
            }
            set {
                this.maxBetragEUR = value;
            }
        }
        #endregion
		#region implementation of abstract methods
        /// <summary>
        /// Erzeugt kein Angelegenheitsobjekt.
        /// </summary>
        protected override IAngelegenheit AngelegenheitCore
        {
            // A levy never creates an Angelegenheit. Callers must handle null.
            get { return null; }
        }
        #endregion
    }
}
