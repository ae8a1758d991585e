/*
 * Defines a table of IAB records with eighteen fixed column types, each held in a static
 * TabellenSpaltenTypen field. GetSpaltenTypen builds the catalogue, GetAllowedToCreateSpalten
 * filters it down to what may still be added, and CreateSpaltenObject turns any of the eighteen
 * into a SpaltenDefinitionWertZeitraum while handing every other type to TabellenDefinition. A new
 * column therefore has to be registered in all three methods to behave like the existing ones.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.DALC;
using Vallalia.Beratung.Editable;
using Vallalia.AnlageBilanziell.BusinessLogic;
using Vallalia.WTools.Extension;
using VallaliaFramework;
using Vallalia.Beratung.Dialoge;
using Vallalia.WTools.ArtikelEingabe;
using Vallalia.WTools.ProgressWindow;
using Vallalia.Beratung.Chart;
using Vallalia.Beratung.MassenEditor;
using Vallalia.WTools;

namespace Vallalia.Beratung.Tabellarisch
{
    /// <summary>
    /// Derives straight from TabellenDefinition and supplies its whole column catalogue and column
    /// creation itself.
    /// </summary>
    class TabelleAfaNetIabs : TabellenDefinition
    {
        public TabelleAfaNetIabs() : this(null) { }
        public TabelleAfaNetIabs(BausteinEditableBase currentBaustein)
            : base(currentBaustein)
        {
            // Starts with positive, negative and zero-balance rows plus the title enabled, so no
            // sign-based row filtering applies by default.
            this.Anzeige = TabellenAnzeigeArten.MitPositiven | TabellenAnzeigeArten.MitNegativen |
                TabellenAnzeigeArten.MitSaldo0 | TabellenAnzeigeArten.MitTitel;
        }

        /// <summary>
        /// Arguments are display name, short code, display style, a flag and the summing mode; the
        /// short code is the key definition strings use to place a column, as ZISVal is in
        /// TabelleZIS.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteIabNummer = new TabellenSpaltenTypen("IAB Nr.", "IABNR", SpaltenDarstellung.None, false, SpaltenSummen.None);
        public static readonly TabellenSpaltenTypen SpalteIabBezeichnung = new TabellenSpaltenTypen("IAB Bezeichnung", "IABBEZ", SpaltenDarstellung.None, false, SpaltenSummen.None);
        /// <summary>
        /// Only the eight amount columns, this one included, use SpaltenSummen.Sum; numbers, names,
        /// years, dates and the percentage use None.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteIabVorraussichtlicheAhk = new TabellenSpaltenTypen("IAB Voraussichtliche AHK", "IABVAHK", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteIabGebildetInWj = new TabellenSpaltenTypen("IAB gebildet in Wirtschaftsjahr", "IABGEBWJ", SpaltenDarstellung.None, false, SpaltenSummen.None);
        /// <summary>
        /// Marked None like the dates, so percentages are never added up across rows.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteIabProzente = new TabellenSpaltenTypen("IAB Prozent", "IABPROZ", SpaltenDarstellung.None, true, SpaltenSummen.None);
        public static readonly TabellenSpaltenTypen SpalteIabAbzugsbetrag = new TabellenSpaltenTypen("IAB Abzugsbetrag", "IABABETRAG", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteIabEndeBegZeitraum = new TabellenSpaltenTypen("IAB Ende Begünstigungszeitraum", "IABEBEGZR", SpaltenDarstellung.None, true, SpaltenSummen.None);
        public static readonly TabellenSpaltenTypen SpalteIabWgNr = new TabellenSpaltenTypen("IAB WG-Nr", "IABWGNR", SpaltenDarstellung.None, false, SpaltenSummen.None);
        public static readonly TabellenSpaltenTypen SpalteIabBezeichnungWg = new TabellenSpaltenTypen("IAB Bezeichnung WG", "IABBEZWG", SpaltenDarstellung.None, false, SpaltenSummen.None);
        public static readonly TabellenSpaltenTypen SpalteIabDatumAnschaffung = new TabellenSpaltenTypen("IAB Datum d. Anschaffung", "IABDATEANS", SpaltenDarstellung.None, false, SpaltenSummen.None);
        public static readonly TabellenSpaltenTypen SpalteIabAhkWg = new TabellenSpaltenTypen("IAB tatsächliche AHK", "IABTATSAHK", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteIabHinzurechnung = new TabellenSpaltenTypen("IAB Hinzurechnungsbetrag", "IABHINZU", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteIabGeminderteAhk = new TabellenSpaltenTypen("IAB geminderte AHK", "IABGEMAHK", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteIabWjJahrRgm = new TabellenSpaltenTypen("IAB WJ Rückgängigmachung", "IABWJRGM", SpaltenDarstellung.None, true, SpaltenSummen.None);
        public static readonly TabellenSpaltenTypen SpalteIabDatumBuchungRgm = new TabellenSpaltenTypen("IAB Datum Rückgängigmachung", "IABDATRGM", SpaltenDarstellung.None, true, SpaltenSummen.None);
        public static readonly TabellenSpaltenTypen SpalteIabBetragVorRgm = new TabellenSpaltenTypen("IAB Betrag vor Rückgängigmachung", "IABBETRVORRGM", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteIabBetragRgm = new TabellenSpaltenTypen("IAB Betrag Rückgängigmachung", "IABBETRRGM", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteIabBetragMinderung = new TabellenSpaltenTypen("IAB Minderungsbetrag", "IABBETRMIND", SpaltenDarstellung.None, true, SpaltenSummen.Sum);

        /// <summary>
        /// Returns a new list on every call, so a caller may add or remove entries without
        /// affecting other callers; the first seven entries form the first block.
        /// </summary>
        public override List<TabellenSpaltenTypen> GetSpaltenTypen()
        {
            List<TabellenSpaltenTypen> spalten = new List<TabellenSpaltenTypen>();
            spalten.Add(SpalteIabNummer);
            spalten.Add(SpalteIabBezeichnung);
            spalten.Add(SpalteIabVorraussichtlicheAhk);
            spalten.Add(SpalteIabGebildetInWj);
            spalten.Add(SpalteIabProzente);
            spalten.Add(SpalteIabAbzugsbetrag);
            spalten.Add(SpalteIabEndeBegZeitraum);

            // The remaining eleven columns follow as a second block.
            spalten.Add(SpalteIabWgNr);
            spalten.Add(SpalteIabBezeichnungWg);
            spalten.Add(SpalteIabDatumAnschaffung);
            spalten.Add(SpalteIabAhkWg);
            spalten.Add(SpalteIabHinzurechnung);
            spalten.Add(SpalteIabGeminderteAhk);
            spalten.Add(SpalteIabWjJahrRgm);
            spalten.Add(SpalteIabDatumBuchungRgm);
            spalten.Add(SpalteIabBetragVorRgm);
            spalten.Add(SpalteIabBetragRgm);
            spalten.Add(SpalteIabBetragMinderung);
            return spalten;
        }

        /// <summary>
        /// Starts from the full catalogue and removes columns already in the table, except those
        /// the chain below skips.
        /// </summary>
        public override List<TabellenSpaltenTypen> GetAllowedToCreateSpalten()
        {
            List<TabellenSpaltenTypen> allowed = GetSpaltenTypen();
            // Loops over a second list from GetSpaltenTypen because removing from the list that
            // foreach is enumerating would throw an InvalidOperationException.
            foreach (TabellenSpaltenTypen typ in this.GetSpaltenTypen())
            {
                // SpalteText is not in this catalogue, so its check never matches; the following
                // seventeen checks keep every IAB column except SpalteIabBetragMinderung offerable
                // even when already present. Only SpalteIabBetragMinderung reaches
                // ExistsSpaltenTyp and is removed once the table has it, so with all eighteen
                // columns present the method returns seventeen.
                if (typ == TabellenSpaltenTypen.SpalteText) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabNummer) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabBezeichnung) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabGebildetInWj) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabProzente) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabEndeBegZeitraum) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabWgNr) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabBezeichnungWg) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabAhkWg) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabHinzurechnung) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabWjJahrRgm) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabDatumBuchungRgm) continue;
                else if (typ == TabelleAfaNetIabs.SpalteIabBetragRgm) continue;

                else if (ExistsSpaltenTyp(typ)) allowed.Remove(typ);
            }
            return allowed;
        }


        /// <summary>
        /// Maps each of the eighteen IAB types to a SpaltenDefinitionWertZeitraum bound to this
        /// table; any other type is created by TabellenDefinition.
        /// </summary>
        public override SpaltenDefinition CreateSpaltenObject(TabellenSpaltenTypen typ)
        {
            #region Es werden nur Spalten zugelassen, die auch in der Auswahl waren.
            // Every branch builds the same class, so the order of the checks has no effect; a type
            // missing from this chain falls through to the base class.
            if (typ == TabelleAfaNetIabs.SpalteIabNummer) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabBezeichnung) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabGebildetInWj) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabProzente) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabEndeBegZeitraum) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabWgNr) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabBezeichnungWg) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabAhkWg) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabHinzurechnung) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabDatumBuchungRgm) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabWjJahrRgm) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabBetragRgm) return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == TabelleAfaNetIabs.SpalteIabBetragMinderung) return new SpaltenDefinitionWertZeitraum(this, typ);

            else return base.CreateSpaltenObject(typ);
            #endregion
        }
    }
}
