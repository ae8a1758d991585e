/*
 * Defines a column that shows an amount, with three settings that the property descriptions
 * explain. BetragArt picks the kind of amount, Zeitraum gives a signed year offset, and
 * BisStichtag chooses the cutoff date instead of the business-year end. Each setter changes its
 * field and raises PropertyChanged only on a real change. TextWerte exposes BetragArt as the
 * column's text value, and ValueIsDecimal marks the content as decimal for generic column code.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.Beratung.Design;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung.Tabellarisch
{
    /// <summary>
    /// Definiert einen Wert für die Spaltendifinition.
    /// Zusätzlich andere Attribute:
    ///    - Betragermittlungsart.
    ///    - Wirtschaftsjahr -/+ Anzahl Jahre
    ///    - Bis Stichtag oder Bis WJ-Ende
    /// </summary>
    [Serializable()]
    public class SpaltenDefinitionWert : SpaltenDefinition,INotifyPropertyChanged
    {
        private String betragArt;
        /// <summary>
        /// Signed year offset that defaults to 0; its Description gives -1 as the previous year.
        /// </summary>
        private int zeitraum;
        private bool bisStichtag;

        public SpaltenDefinitionWert(TabellenDefinition tabelle, TabellenSpaltenTypen typ)
            : base(tabelle, typ)
        {
            // Starts BetragArt as an empty string rather than null, so TextWerte returns an empty
            // string for a new column.
            this.betragArt = string.Empty;
        }

        [Category("Einstellungen"),
        Description("Was für ein Betrag soll angezeigt werden."),
        DisplayName("Betrag"),
        Editor(typeof(KontenwerteEditor), typeof(UITypeEditor))]
        public virtual String BetragArt
        {
            get { return betragArt; }
            set
            {
                if (betragArt != value)
                {
                    betragArt = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("BetragArt"));
                }

            }
        }

        [Category("Einstellungen"),
          Description("Bestimmen Sie den Zeitraum für die Betragermittlung (-/+ Jahr, z.B.: -1 für Vorjahr)")]
        public virtual int Zeitraum
        {
            get { return this.zeitraum; }
            set
            {
                if (this.zeitraum != value)
                {
                    this.zeitraum = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zeitraum"));
                }
            }
        }

        [Category("Einstellungen"),
        DisplayName("Zr. bis Stichtag"),
        Description("Bestimmt ob der Wert nur bis zum Stichtag geliefert werden soll, sonst bis Wirtschaftsjahrende"),
        TypeConverter(typeof(JaNeinConverter))]
        public virtual bool BisStichtag
        {
            get
            {
                return this.bisStichtag;
            }
            set
            {
                if (this.bisStichtag != value)
                {
                    this.bisStichtag = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("BisStichtag"));
                }
            }
        }

        public override string TextWerte
        {
            get
            {
                // Reads through the virtual BetragArt, so derived columns that override it still
                // supply the text value.
                return this.BetragArt;
            }
            set
            {
                this.BetragArt = value;
            }
        }

        public override bool ValueIsDecimal
        {
            get
            {
                return true;
            }
        }

      
    }
}
