/*
 * Defines a table of changes in fixed assets with name, text and value columns. Positive, negative
 * and zero-balance rows are shown by default, but without a sum row, and only title, shaded title
 * and frame are reported as changeable. The name column can be created only once, and value
 * columns are built as SpaltenDefinitionWertZeitraum.
 */
using System.Collections.Generic;
using Vallalia.Beratung.Editable;
using System.ComponentModel;
using Vallalia.Beratung.Attributes;

namespace Vallalia.Beratung.Tabellarisch
{
    class TabelleBerVeraendAnlag : TabellenDefinition
    {
        #region Konstruktoren
        public TabelleBerVeraendAnlag()
            : this(null)
        {
        }

        public TabelleBerVeraendAnlag(BausteinEditableBase currentBaustein)
            : base(currentBaustein)
        {
            // Unlike TabelleBase, MitSumme is not set here.
            this.Anzeige = TabellenAnzeigeArten.MitPositiven | TabellenAnzeigeArten.MitNegativen | TabellenAnzeigeArten.MitSaldo0;
        }
        #endregion

        #region Eigenschaften
        /// <summary>
        /// Alle möglichen Anzeigearten zur Verfügung stellen
        /// </summary>
        [Browsable(false)]
        public override TabellenAnzeigeArten AllowChangeAnzeige
        {
            // Row filters are absent from this set, only title, shading and frame are listed.
            get { return TabellenAnzeigeArten.MitTitel |
                        TabellenAnzeigeArten.MitTitelSchattiert |
                        TabellenAnzeigeArten.MitRahmen; }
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
            spaltenTypen.Add(TabellenSpaltenTypen.SpalteBezeichnung);
            spaltenTypen.Add(TabellenSpaltenTypen.SpalteText);
            spaltenTypen.Add(TabellenSpaltenTypen.SpalteWert);

            return spaltenTypen;
        }

        public override List<TabellenSpaltenTypen> GetAllowedToCreateSpalten()
        {
            // A second, separate list is enumerated so that removing from this one during the loop
            // stays valid.
            List<TabellenSpaltenTypen> spaltenTypen = GetSpaltenTypen();
            foreach (TabellenSpaltenTypen st in GetSpaltenTypen())
            {
                if (st == TabellenSpaltenTypen.SpalteBezeichnung)
                {
                    if (ExistsSpaltenTyp(st))
                        spaltenTypen.Remove(st);
                }
            }
            return spaltenTypen;
        }

        public override SpaltenDefinition CreateSpaltenObject(TabellenSpaltenTypen typ)
        {
            // Value columns are built as SpaltenDefinitionWertZeitraum; name and text go to the
            // base class.
            if (typ == TabellenSpaltenTypen.SpalteWert)
                return new SpaltenDefinitionWertZeitraum(this, typ);
            else
                return base.CreateSpaltenObject(typ);
        }
        #endregion
    }
}
