using System;
using System.ComponentModel;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Gebühren, die einen Gegenstandswert als Anknüpfungspunkt haben.
    /// </summary>
    [Serializable]
    public class Wertgebuehr : SelbstStGebuehr
    {
        private decimal mindestSatz;
        private decimal mittelSatz;
        private decimal hoechstSatz;
        /// <summary>
        /// Allowed values are 0, 10 or 20, enforced by the ZehntelNenner setter. 0 means no
        /// rounding.
        /// </summary>
        private byte zehntelNenner;
        private int einkunftsArtID;
        private string abschlagNr;
        /// <summary>
        /// These two fields sit behind both the obsolete properties and their replacements.
        /// MindestGgwStBVV maps to the DM field and MindestGgwStBGebV to the EUR field.
        /// </summary>
        private decimal mindestWGDM;
        private decimal mindestWGEUR;
        private string tabelle;

        /// <summary>
        /// Initialisiert einen neuen <see cref="Wertgebuehr"/>.
        /// </summary>
        public Wertgebuehr () : base (GebuehrenArten.Wert)
        {
        }

        /// <summary>
        /// Ruft die Gebührennenner ab, auf die der Gebührenprozentsatz normalerweise
        /// gerundet wird. Wird kein Nenner gefunden, wird keine Rundung vorgenommen.
        /// </summary>
        /// <value>The zehntel nenner.</value>
        public byte ZehntelNenner 
        {
            get { return this.zehntelNenner; }
            set 
            {
                // Any other value resets the stored denominator to 0 before throwing. An invalid
                // assignment therefore also discards the previous valid value. For example, 10
                // followed by 15 leaves 0.
                switch(value)
                {
                    case 0: break;
                    case 10: break;
                    case 20: break;
                    default:
                        this.zehntelNenner = 0;
                        throw new ArgumentException ("Nenner kann nur 0, 10 oder 20 sein");
                }
                this.zehntelNenner = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum prozentsatz.
        /// </summary>
        /// <value>The minimum prozentsatz.</value>
        public decimal MindestSatz
        {
            get { return this.mindestSatz; }
            set { this.mindestSatz = value; }
        }

        /// <summary>
        /// Gets or sets the mittel prozentsatz.
        /// </summary>
        /// <value>The mittel prozentsatz.</value>
        public decimal MittelSatz
        {
            get { return this.mittelSatz; }
            set { this.mittelSatz = value; }
        }

        /// <summary>
        /// Gets or sets the hoechst prozentsatz.
        /// </summary>
        /// <value>The hoechst prozentsatz.</value>
        public decimal HoechstSatz
        {
            get { return this.hoechstSatz; }
            set { this.hoechstSatz = value; }
        }
		
        /// <summary>
        /// Ruft die Mindestmittelgebühr in DM ab oder legt sie fest. Es kann
        /// nur die im LV angegebene Gebühr in DM ODER EUR gelesen bzw gesetzt
        /// werden. Die andere Eigenschaft bleibt unbenutzt.
        /// </summary>
		[Obsolete("Mindestgegenstandswert laut StBGebV in DM wird nicht länger unterstützt.", true)]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	    public decimal MindestWGDM
        {
            // With error set to true in Obsolete, callers cannot compile against this property. It
            // only forwards to MindestGgwStBVV, which uses the same DM field.
            get { return this.MindestGgwStBVV; }
            set { this.MindestGgwStBVV = value; }
        }

        /// <summary>
        /// Ruft die Mindestmittelgebühr in EUR ab oder legt sie fest. Es kann
        /// nur die im LV angegebene Gebühr in DM ODER EUR gelesen bzw gesetzt
        /// werden. Die andere Eigenschaft bleibt unbenutzt.
        /// </summary>
		[Obsolete("Eigenschaft MindestGgwStBGebV verwenden.", true)]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	    public decimal MindestWGEUR
        {
            // Compiling against this property is an error. It forwards to MindestGgwStBGebV, which
            // uses the same EUR field.
            get { return this.MindestGgwStBGebV; }
            set { this.MindestGgwStBGebV = value; }
        }
		
		/// <summary>
		/// Ruft die Mindestmittelgebühr in EUR ab oder legt sie fest. Es kann
		/// nur die im LV angegebene Gebühr in DM ODER EUR gelesen bzw gesetzt
		/// werden. Die andere Eigenschaft bleibt unbenutzt.
		/// </summary>
		public decimal MindestGgwStBGebV
		{
            get { return this.mindestWGEUR; }
            set { this.mindestWGEUR = value; }
		}

        /// <summary>
        /// Ruft die Mindestmittelgebühr in DM ab oder legt sie fest. Es kann
        /// nur die im LV angegebene Gebühr in DM ODER EUR gelesen bzw gesetzt
        /// werden. Die andere Eigenschaft bleibt unbenutzt.
        /// </summary>
        public decimal MindestGgwStBVV
        {
            get { return this.mindestWGDM; }
            set { this.mindestWGDM = value; }
        }

        /// <summary>
        /// Ruft die Zu _einem_ Gebührensatz gehörende Abschlagsnr ab
        /// oder gibt diese an.
        /// </summary>
        public string AbschlagNr
        {
            get { return this.abschlagNr; }
            set { this.abschlagNr = value; }
        }

        /// <summary>
        /// Ruft die ID der Einkunftsart ab, falls die Zuordnung für die 
        /// Ermittlung der Mindestwertgebühr nach LV relevant ist.
        /// </summary>
        public int EinkunftsArtID
        {
            get {
                return this.einkunftsArtID;
            }
            set {
                this.einkunftsArtID = value;
            }
        }
		
        /// <summary>
        /// Ruft die Tabelle ab, nach der die Gebühr berechnet wird.
        /// </summary>
        public string Tabelle
        {
            get {
                return this.tabelle;
            }
            set {
                this.tabelle = value;
            }
        }
    }
}
