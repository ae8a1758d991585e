/*
 * Defines an open-items dunning table with thirteen column types, from document numbers and dates
 * through amount, payment, interest and sums to due days, dunning count and text. Positive,
 * negative, zero-balance and title are shown by default, and title, shaded title and frame are
 * reported as changeable. The sum-plus-interest column is declared here as a static column type
 * and built as SpaltenDefinitionWertEinfach; every other type goes to the base class. Only the
 * text column may be created more than once.
 */
using System.Collections.Generic;
using Vallalia.Beratung.Editable;
using System.ComponentModel;
using Vallalia.Beratung.Attributes;

namespace Vallalia.Beratung.Tabellarisch
{
    class TabelleOPOSMhngTabelle : TabellenDefinition
    {
        #region Konstruktoren
        public TabelleOPOSMhngTabelle()
            : this(null)
        {
        }

        public TabelleOPOSMhngTabelle(BausteinEditableBase currentBaustein)
            : base(currentBaustein)
        {
            // Sum rows are not in the default set.
            this.Anzeige = TabellenAnzeigeArten.MitPositiven | TabellenAnzeigeArten.MitNegativen | TabellenAnzeigeArten.MitSaldo0
                | TabellenAnzeigeArten.MitTitel;
        }
        #endregion

        #region Eigenschaften
        /// <summary>
        /// Alle möglichen Anzeigearten zur Verfügung stellen
        /// </summary>
        [Browsable(false)]
        public override TabellenAnzeigeArten AllowChangeAnzeige
        {
            get
            {
                return TabellenAnzeigeArten.MitTitel |
                TabellenAnzeigeArten.MitTitelSchattiert |
                TabellenAnzeigeArten.MitRahmen;
            }
        }
        #endregion

        #region Spalten-Definition
        /// <summary>
        /// Ermittelt alle möglichen Spaltentypen, die zur Verfügung gestellt werden können
        /// </summary>
        /// <returns>Spaltentypen</returns>
        public override List<TabellenSpaltenTypen> GetSpaltenTypen()
        {
            List<TabellenSpaltenTypen> spaltenTypen = new List<TabellenSpaltenTypen>();
            {
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteBelegNr);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteBelegNr2);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteBuchungstext);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteDatum);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteFaelligkeitsdatum);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteBetrag);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteZahlung);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteZinsen);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteSumme);
                // This is the one type from this class rather than from TabellenSpaltenTypen.
                spaltenTypen.Add(SpalteSummePlusZinsen);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteFaelligTage);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteMahnzaehler);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteText);
            }
            return spaltenTypen;
        }

        public override List<TabellenSpaltenTypen> GetAllowedToCreateSpalten()
        {
            // Iterates a second list so this one can shrink during the loop.
            List<TabellenSpaltenTypen> spaltenTypen = GetSpaltenTypen();
            foreach (TabellenSpaltenTypen st in GetSpaltenTypen())
            {
                // Any type except text is removed once it already exists, so each of those twelve
                // columns can appear at most once.
                if (st != TabellenSpaltenTypen.SpalteText)
                {
                    if (ExistsSpaltenTyp(st))
                        spaltenTypen.Remove(st);
                }
            }
            return spaltenTypen;
        }

        public override SpaltenDefinition CreateSpaltenObject(TabellenSpaltenTypen typ)
        {
            // Other types, including amount and interest, are built by the base class.
            if (typ == SpalteSummePlusZinsen)
                return new SpaltenDefinitionWertEinfach(this, typ);
            else
                return base.CreateSpaltenObject(typ);
        }

        
        /// <summary>
        /// Spalte Summe + Zinsen
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteSummePlusZinsen =
            new TabellenSpaltenTypen("Summe + Zinsen", "SUMZINS", SpaltenDarstellung.IfDisplayable | SpaltenDarstellung.Formatiert, true);

        #endregion
    }
}
