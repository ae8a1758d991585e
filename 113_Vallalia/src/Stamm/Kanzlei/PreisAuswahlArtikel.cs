using System;
using System.Diagnostics.CodeAnalysis;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Implementiert einen Gebührenartikel, der eine Auswahl an Gebührenpreisen hat, aber selbst keine Umlage hergibt.
    /// </summary>
    [Serializable]
    public abstract class PreisAuswahlArtikel : EinzelpreisArtikel
	{
        /// <summary>
        /// Changes to this flag raise PropertyChanged, so bound views update when the split setting
        /// changes.
        /// </summary>
        private bool splitNachLea = false;
        /// <summary>
        /// Stored separately from the individual price list, and not checked against it.
        /// </summary>
        private decimal einzelpreis;

        /// <summary>
        /// Initialisiert einen neuen <see cref="PreisAuswahlArtikel"/>.
        /// </summary>
        /// <param name="art">Die gewünschte Gebührenart</param>
        protected PreisAuswahlArtikel(GebuehrenArten art) : base (art)
        {
        }

        /// <summary>
        /// Gets or sets the standard einzelpreis.
        /// </summary>
        /// <value>The standard einzelpreis.</value>
        public decimal StandardEinzelpreis
        {
            get { return this.einzelpreis; }
            set { this.einzelpreis = value; }
        }

        /// <summary>
        /// Ruft einen Wert ab, der festlegt, ob Leistungen an das LEA
        /// auf entweder Vordruck oder alleine auf elektr. Weg zu unterteilen
        /// sind oder einheitlich behandelt werden können. Die Auswahl wird
        /// über die Zuordnung im Zielregister in den Stammdaten getroffen.
        /// </summary>
        public bool SplitNachLea
        {
            get {
                return this.splitNachLea;
            }
            set
            {
                this.splitNachLea = value;
                this.OnPropertyChanged ("SplitNachLea");
            }
        }
    }
}
