/*
 * Defines an open-items table with nine column types: document numbers, booking text, date, due
 * date, amount, payment, sum and text. Positive, negative, zero-balance and title are shown by
 * default, and title, shaded title and frame are reported as changeable. There is no own column
 * construction, so all columns come from the base class. Only the text column can be created
 * repeatedly.
 */
using System.Collections.Generic;
using Vallalia.Beratung.Editable;
using System.ComponentModel;
using Vallalia.Beratung.Attributes;

namespace Vallalia.Beratung.Tabellarisch
{
    class TabelleOPOSTabelle : TabellenDefinition
    {
        #region Konstruktoren
        public TabelleOPOSTabelle()
            : this(null)
        {
        }

        public TabelleOPOSTabelle(BausteinEditableBase currentBaustein)
            : base(currentBaustein)
        {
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
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteSumme);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteText);
            }
            return spaltenTypen;
        }

        public override List<TabellenSpaltenTypen> GetAllowedToCreateSpalten()
        {
            List<TabellenSpaltenTypen> spaltenTypen = GetSpaltenTypen();
            // Enumerates a separate list so removing entries from spaltenTypen inside the loop
            // does not break enumeration.
            foreach (TabellenSpaltenTypen st in GetSpaltenTypen())
            {
                // Every type except text is dropped once present; with a sum column in place,
                // eight types remain offered.
                if (st != TabellenSpaltenTypen.SpalteText)
                {
                    if (ExistsSpaltenTyp(st))
                        spaltenTypen.Remove(st);
                }
            }
            return spaltenTypen;
        }
        #endregion
    }
}
