/*
 * Defines a simple table of name, value and comment columns that starts with no display options
 * and lets only title, shaded title and frame be switched on. Each column can be added once, and
 * two presets offer the layout with or without the comment column.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.DALC;
using Vallalia.Beratung.Editable;
using Vallalia.Buchhaltung;
using Vallalia.Beratung.Dialoge;
using Vallalia.WTools;
using Vallalia.WTools.ArtikelEingabe;
using Vallalia.AnlageBilanziell.BusinessLogic;
using Vallalia.WTools.Extension;
using VallaliaFramework;
using Vallalia.WTools.ProgressWindow;
using Vallalia.Korrespondenz.Controls;
using System.ComponentModel;

using Vallalia.Beratung.MassenEditor;



namespace Vallalia.Beratung.Tabellarisch
{
    class TabelleZIS : TabellenDefinition
    {
        public TabelleZIS() : this(null) { }
        public TabelleZIS(BausteinEditableBase currentBaustein)
            : base(currentBaustein)
        {
            // Starts with no flags set, so nothing among title or frame is on until one of the
            // AllowChangeAnzeige options is chosen.
            Anzeige = TabellenAnzeigeArten.None;
        }

        /// <summary>
        /// Browsable(false) keeps this property out of a PropertyGrid; the getter returns the same
        /// three flags every time.
        /// </summary>
        [Browsable(false)]
        public override TabellenAnzeigeArten AllowChangeAnzeige
        {
            get
            {
                return TabellenAnzeigeArten.MitTitel | TabellenAnzeigeArten.MitTitelSchattiert | TabellenAnzeigeArten.MitRahmen;
            }
        }

        /// <summary>
        /// The codes ZISVal and ZISCom are what the preset strings below refer to.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteWert = new TabellenSpaltenTypen("Wert", "ZISVal", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteKommentar = new TabellenSpaltenTypen("Kommentar", "ZISCom", SpaltenDarstellung.None, false);


        public override List<TabellenSpaltenTypen> GetSpaltenTypen()
        {
            List<TabellenSpaltenTypen> spalten = new List<TabellenSpaltenTypen>();
            spalten.Add(TabellenSpaltenTypen.SpalteBezeichnung);
            spalten.Add(SpalteWert);
            spalten.Add(SpalteKommentar);
            return spalten;
        }

        public override SpaltenDefinition CreateSpaltenObject(TabellenSpaltenTypen typ)
        {
            // Pure pass-through, so Wert and Kommentar are built by TabellenDefinition just like
            // the Bezeichnung column.
            return base.CreateSpaltenObject(typ);
        }

        public override List<TabellenSpaltenTypen> GetAllowedToCreateSpalten()
        {
            List<TabellenSpaltenTypen> allowed = GetSpaltenTypen();
            foreach (TabellenSpaltenTypen typ in this.GetSpaltenTypen())
            {
                // SpalteText and SpalteBetrag are exempt but not among the three catalogue
                // columns, so every column is dropped once present; with all three in the table
                // the list comes back empty.
                if (typ != TabellenSpaltenTypen.SpalteText && typ != TabellenSpaltenTypen.SpalteBetrag)
                {
                    if (ExistsSpaltenTyp(typ)) allowed.Remove(typ);
                }
            }
            return allowed;
        }

        public override IEnumerable<DefaultDefinition> GetDefaultDefinitions()
        {
            // The second preset is this one without the Kommentar column.
            yield return new DefaultDefinition("Bezeichnung, Wert, Kommentar",
                                              "#,##0.00|0=BEZ;1=ZISVal;2=ZISCom|||0||0=Bezeichnung;1=Wert;2=Kommentar|||||");
            yield return new DefaultDefinition("Bezeichnung, Wert",
                                               "#,##0.00|0=BEZ;1=ZISVal|||0||0=Bezeichnung;1=Wert|||||");
        }
    }
}
