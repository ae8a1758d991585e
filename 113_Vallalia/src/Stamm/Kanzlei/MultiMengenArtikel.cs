using System;
namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Implementiert ein Gebührenelement mit Mengeneinheiten (1.-10. Seite 
    /// bspw. aus 50034 - Kopien
    /// </summary>
    [Serializable]
	public class MultiMengenArtikel : EinzelpreisArtikel
	{
        /// <summary>
        /// Plain flags with no validation and no change notification, unlike SplitNachLea in
        /// PreisAuswahlArtikel.
        /// </summary>
        private bool umlageProPreis;
        private bool preiseZusammenfassen;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiMengenArtikel"/> class.
        /// </summary>
        public MultiMengenArtikel() : base (GebuehrenArten.Einheit)
        {
        }
        /// <summary>
        /// Gets or sets a value indicating whether [preise zusammenfassen].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [preise zusammenfassen]; otherwise, <c>false</c>.
        /// </value>
        public bool PreiseZusammenfassen
        {
            get { return this.preiseZusammenfassen; }
            set { this.preiseZusammenfassen = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [umlage pro preis].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [umlage pro preis]; otherwise, <c>false</c>.
        /// </value>
        public bool UmlageProPreis
        {
            get { return this.umlageProPreis; }
            set { this.umlageProPreis = value; }
        }
    }
}
