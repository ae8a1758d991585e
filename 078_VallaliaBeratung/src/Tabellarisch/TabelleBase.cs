/*
 * Defines a table with sum, positive, negative and zero-balance rows shown by default, every
 * display kind changeable, and six column types. Two of them, the year-on-year differences in
 * amount and percent, are declared here as static column types and are built as
 * SpaltenDefinitionWert; all others go to the base class. The number and name columns can each be
 * created only once.
 */
using System.Collections.Generic;
using Vallalia.Beratung.Editable;

using Vallalia.Beratung.Attributes;
using System.ComponentModel;
namespace Vallalia.Beratung.Tabellarisch
{
    public class TabelleBase : TabellenDefinition
    {
        #region Konstruktoren
        /// <summary>
        /// Chains to the other constructor with no current building block.
        /// </summary>
        public TabelleBase()
            : this(null)
        {
        }

        public TabelleBase(BausteinEditableBase currentBaustein)
            : base(currentBaustein)
        {
            this.Anzeige = TabellenAnzeigeArten.MitSumme | TabellenAnzeigeArten.MitPositiven | TabellenAnzeigeArten.MitNegativen | TabellenAnzeigeArten.MitSaldo0;
        }
        #endregion

        #region Eigenschaften
        /// <summary>
        /// Alle möglichen Anzeigearten zur Verfügung stellen
        /// </summary>
        [Browsable(false)]
        public override TabellenAnzeigeArten AllowChangeAnzeige
        {
            get { return TabellenAnzeigeArten.All; }
        }
        #endregion

        #region Spalten-Typean
        /// <summary>
        /// Ermittelt alle möglichen Spaltentypen, die zur Verfügung gestellt werden können
        /// </summary>
        /// <returns>Spaltentypen</returns>
        public override List<TabellenSpaltenTypen> GetSpaltenTypen()
        {
            List<TabellenSpaltenTypen> spaltenTypen = new List<TabellenSpaltenTypen>();
            spaltenTypen.Add(TabellenSpaltenTypen.SpalteNummer);
            spaltenTypen.Add(TabellenSpaltenTypen.SpalteBezeichnung);
            spaltenTypen.Add(TabellenSpaltenTypen.SpalteText);
            spaltenTypen.Add(TabellenSpaltenTypen.SpalteWert);
            spaltenTypen.Add(SpalteDiffVjBetrag);
            spaltenTypen.Add(SpalteDiffVjProzent);

            return spaltenTypen;
        }

        public override List<TabellenSpaltenTypen> GetAllowedToCreateSpalten()
        {
            // Removes from one copy while iterating a second, freshly built list, because removing
            // from the list being enumerated would throw InvalidOperationException. Example: when
            // a number column already exists, the result is name, text, value and the two
            // difference columns.
            List<TabellenSpaltenTypen> spaltenTypen = GetSpaltenTypen();
            foreach (TabellenSpaltenTypen st in GetSpaltenTypen())
            {
                if ((st == TabellenSpaltenTypen.SpalteNummer) ||
                    (st == TabellenSpaltenTypen.SpalteBezeichnung))
                {
                    if (ExistsSpaltenTyp(st))
                        spaltenTypen.Remove(st);
                }
            }
            return spaltenTypen;
        }

        /// <summary>
        /// The two difference types are declared only in this class, so they are built here.
        /// </summary>
        public override SpaltenDefinition CreateSpaltenObject(TabellenSpaltenTypen typ)
        {
            if ((typ == SpalteDiffVjBetrag) ||
                (typ == SpalteDiffVjProzent))
                return new SpaltenDefinitionWert(this, typ);
            else
                return base.CreateSpaltenObject(typ);
        }
        /// <summary>
        /// Spalte Diff. Vj. €
        /// </summary>
        public static TabellenSpaltenTypen SpalteDiffVjBetrag =
            new TabellenSpaltenTypen("Diff. VJ €", "DIFFVJBETR", SpaltenDarstellung.IfDisplayable | SpaltenDarstellung.Formatiert, true);
        /// <summary>
        /// Spalte Diff. Vj. %
        /// </summary>
        public static TabellenSpaltenTypen SpalteDiffVjProzent =
            new TabellenSpaltenTypen("Diff. VJ %", "DIFFVJPROZ", SpaltenDarstellung.IfDisplayable | SpaltenDarstellung.Formatiert, true);

        #endregion
    }
}
