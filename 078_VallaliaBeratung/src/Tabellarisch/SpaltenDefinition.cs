/*
 * Describes one column of a table definition as a bindable settings object whose owning table and
 * column type are fixed at construction. Each editable setter stores a new value only when it
 * differs from the current one and then raises PropertyChanged with the property's name. TextWerte
 * and ValueIsDecimal give callers one uniform view that derived column kinds override.
 * NotAllowedChar supplies the characters that derived text settings reject.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Vallalia.Beratung.Design;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung.Tabellarisch
{
    [Serializable]
    public class SpaltenDefinition : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor and never changed, because there is no setter.
        /// </summary>
        private readonly TabellenSpaltenTypen typ;
        private decimal breite;
        private string titel;
        private bool truncateValue;
        private SpaltenTextAlign textAlign;
        /// <summary>
        /// Owning table, stored as given without a null check and readable only through Tabelle.
        /// </summary>
        private TabellenDefinition tabelle;

        #endregion Fields

        #region Constructors

        public SpaltenDefinition(TabellenDefinition tabelle, TabellenSpaltenTypen typ)
        {
            this.tabelle = tabelle;
            this.typ = typ;
        }

        #endregion Constructors

        #region Properties
        [Browsable(false)]
        public TabellenDefinition Tabelle
        {
            get { return this.tabelle; }
        }

        [Category("Allgemein")]
        public TabellenSpaltenTypen Typ
        {
            get { return this.typ; }
        }

        [Category("Darstellung")]
        [Description("Geben Sie die Breite der Spalte in mm an, bei 0 wird die Breite automatisch den Zeileninhalten angepasst.")]
        public virtual decimal Breite
        {
            get { return this.breite; }
            set
            {
                if (this.breite != value)
                {
                    this.breite = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Breite"));
                }
            }
        }

        [Category("Darstellung")]
        [Description("Geben Sie eine Spaltenüberschrift an.")]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public virtual string Titel
        {
            get { return this.titel; }
            set
            {
                // The comparison uses the incoming value before stripping, so assigning "A;B"
                // while the title is "AB" still stores "AB" and raises the event.
                if (this.titel != value)
                {
                    // Removes the two-character sequence !' as a whole, then every ; and |. For
                    // example "Umsatz!';|" becomes "Umsatz", while a lone ! is kept.
                    value = value.Replace("!'", string.Empty);
                    value = value.Replace(";", string.Empty);
                    value = value.Replace("|", string.Empty);

                    this.titel = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Titel"));
                }
            }
        }

        [Category("Darstellung")]
        [DisplayName("Wert abschneiden")]
        [Description("Bestimmt ob der Wert bei fester Breitenangabe abgeschnitten werden soll.")]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool TruncateValue
        {
            get { return this.truncateValue; }
            set
            {
                if (!this.truncateValue.Equals(value))
                {
                    this.truncateValue = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("TruncateValue"));
                }
            }
        }

        [Category("Darstellung")]
        [DisplayName("Ausrichtung")]
        [Description("Bestimmt die Ausrichtung der Werte.")]
        [TypeConverter(typeof(DescriptiveEnumConverter))]
        public virtual SpaltenTextAlign TextAlign
        {
            get { return textAlign; }
            set
            {
                if (!this.textAlign.Equals(value))
                {
                    this.textAlign = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextAlign"));
                }
            }
        }

        [Browsable(false)]
        public virtual string TextWerte
        {
            // A plain column carries no value text: reading yields an empty string and writes are
            // discarded. The text and value columns override this to map onto their own setting.
            get { return string.Empty; }
            set { }
        }

        [Browsable(false)]
        public virtual bool ValueIsDecimal
        {
            // False here; SpaltenDefinitionWert and the classes derived from it report true.
            get { return false; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns a fresh array on each call, so a caller may change it without affecting others.
        /// The order #, ", |, ;, = decides which character SpaltenDefinitionText reports first.
        /// </summary>
        internal static char[] NotAllowedChar()
        {
            return new[] { '#', '"', '|', ';', '=' };
        }

        #endregion Methods

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is subscribed. The setters call this after
        /// storing the new value, so handlers see the updated state.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, e);
        }

        #endregion Events
    }
}
