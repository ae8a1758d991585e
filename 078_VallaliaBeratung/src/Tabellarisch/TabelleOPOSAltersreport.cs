/*
 * Defines an ageing report table for open items with number, name, document number, date, due
 * date, amount and text columns. Sums, positive, negative and title are shown by default, and sum,
 * title, shaded title and frame are reported as changeable. Amount columns are built as
 * SpaltenDefinitionWertZeitraum, and all columns except text and amount can be created only once.
 */
using System.Collections.Generic;
using Vallalia.Beratung.Editable;

using System.ComponentModel;
using Vallalia.Beratung.Attributes;
namespace Vallalia.Beratung.Tabellarisch
{
    class TabelleOPOSAltersreport : TabellenDefinition
    {
        #region Konstruktoren
        public TabelleOPOSAltersreport()
            : this(null)
        {
        }

        public TabelleOPOSAltersreport(BausteinEditableBase currentBaustein)
            : base(currentBaustein)
        {
            // Zero-balance rows are not in the default set.
            this.Anzeige = TabellenAnzeigeArten.MitSumme | TabellenAnzeigeArten.MitPositiven | TabellenAnzeigeArten.MitNegativen | 
                TabellenAnzeigeArten.MitTitel;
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
                return TabellenAnzeigeArten.MitSumme |
                TabellenAnzeigeArten.MitTitel |
                TabellenAnzeigeArten.MitTitelSchattiert |
                TabellenAnzeigeArten.MitRahmen;
            }
        }
        #endregion

        #region Spalten-Typean
        /// <summary>
        /// Ermittelt alle möglichen Spaltentypen, die zur Verfügung gestellt werden können
        /// </summary>
        /// <returns>Spaltentypen</returns>
        public override List<TabellenSpaltenTypen> GetSpaltenTypen()
        {
            // The extra braces only form a block and do not change the list.
            List<TabellenSpaltenTypen> spaltenTypen = new List<TabellenSpaltenTypen>();
            {
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteNummer);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteBezeichnung);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteBelegNr);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteDatum);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteFaelligkeitsdatum);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteBetrag);
                spaltenTypen.Add(TabellenSpaltenTypen.SpalteText);
            }
            return spaltenTypen;
        }

        public override SpaltenDefinition CreateSpaltenObject(TabellenSpaltenTypen typ)
        {
            // Only the amount column gets the period-based value definition; every other type is
            // built by the base class.
            if (typ == TabellenSpaltenTypen.SpalteBetrag)
                return new SpaltenDefinitionWertZeitraum(this, typ);
            else
                return base.CreateSpaltenObject(typ);
        }

        public override List<TabellenSpaltenTypen> GetAllowedToCreateSpalten()
        {
            List<TabellenSpaltenTypen> spaltenTypen = GetSpaltenTypen();
            foreach (TabellenSpaltenTypen st in GetSpaltenTypen())
            {
                // Text and amount stay available however often they exist; any other type is
                // dropped once present. Example: with a date column in place, date is no longer
                // offered while text and amount are.
                if ((st != TabellenSpaltenTypen.SpalteText) &&
                    (st != TabellenSpaltenTypen.SpalteBetrag))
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
