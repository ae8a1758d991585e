/*
 * Turns a Typ-specific code for the Geschaeftsfuehrer entries of a Baustein into output strings.
 * GetKuerzelValue first calls GetGeschaeftsfuehrer to pick the entries. Then, depending on Typ, it
 * returns one of these: one string per entry, one RTF table, one label, or one linked-text result
 * per entry. GetGeschaeftsfuehrer checks its sources in this order: entries supplied by a
 * BausteinFilter event handler, a selection dialog for Runtime, a lookup for Nummern, and
 * otherwise the entries active today. GetAllowedArguments lists the argument combinations each Typ
 * accepts.
 */
using System;
using System.Collections.Generic;
using Vallalia.BusinessObjects;
using DrariRia;
using Vallalia.Beratung.Tabellarisch;
using Vallalia.Beratung.Objects;


namespace Vallalia.Beratung
{
    /// <summary>
    /// The Typ handed to the base constructor decides everything this class does: which arguments
    /// are allowed and which branch of GetKuerzelValue runs.
    /// </summary>
    [Serializable]
    class BausteinKuerzelGeschaeftsfuehrer : BausteinKuerzelBase
    {
        internal BausteinKuerzelGeschaeftsfuehrer(BausteinKuerzelTyp typ) : base(typ) { }

        public override BausteinGruppen Gruppe
        {
            get { return BausteinGruppen.Geschaeftsfuehrer; }
        }

        /// <summary>
        /// Each inner list is one accepted argument combination. ZeiBerBetrag accepts
        /// Runtime+Format or Nummern+Format. Tabelle accepts only Runtime+Tabelle. Verknuepfung
        /// accepts Runtime+Text1. Typenbezeichnung returns an empty outer list. Every other Typ
        /// accepts Runtime alone or Nummern alone.
        /// </summary>
        public override List<List<ArgumentenNamen>> GetAllowedArguments()
        {
            List<List<ArgumentenNamen>> result = new List<List<ArgumentenNamen>>();
            if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerZeiBerBetrag)
            {
                result.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Runtime, ArgumentenNamen.Format }));
                result.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Nummern, ArgumentenNamen.Format }));
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerTabelle)
            {
                result.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Runtime, ArgumentenNamen.Tabelle }));
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerTypenbezeichnung)
            {
                // keine Argumente
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerVerknuepfung)
            {
                result.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Runtime, ArgumentenNamen.Text1 }));
            }
            else
            {
                result.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Runtime }));
                result.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Nummern }));
            }

            return result;
        }

        

        /// <summary>
        /// For the per-entry types, the list has one element per selected entry, in selection
        /// order, and is empty when nothing is selected. Tabelle and Typenbezeichnung add exactly
        /// one element. An unrecognised Typ yields a German error text containing Typ.Nummer
        /// instead of throwing.
        /// </summary>
        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<string> result = new List<string>();
            
            // Selection runs before the Typ switch, so a true Runtime argument opens the dialog
            // whatever the Typ is. This includes Typenbezeichnung, which never reads the entries.
            BausteinGeschaeftsfuehrer[] geschaeftsfuehrer = GetGeschaeftsfuehrer(baustein, arguments);
            

            if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerAll)
            {
                // The full address block is built by AdressenValueCreator from the entry's address
                // record together with its postal record.
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                    result.Add(AdressenValueCreator.Adresse(baustein, geschaeftsfuehrerItem.BaAdresse,
                                                                     geschaeftsfuehrerItem.BaAnschrift));
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerVornameName)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                    result.Add(geschaeftsfuehrerItem.BaAdresse.PersonFullName(true));
            }

            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerNummer)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                    result.Add(geschaeftsfuehrerItem.Nummer.ToString());
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerTitel)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                    result.Add(geschaeftsfuehrerItem.BaAdresse.PersonTitel1);
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerAnrede)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                    result.Add(geschaeftsfuehrerItem.BaAdresse.PersonAnrede);
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerName)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                    result.Add(geschaeftsfuehrerItem.BaAdresse.PersonName);
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerVorname)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                    result.Add(geschaeftsfuehrerItem.BaAdresse.PersonVorname);
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerStrasse)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                    result.Add(geschaeftsfuehrerItem.BaAnschrift.StrasseNr);
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerPLZ)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                    result.Add(geschaeftsfuehrerItem.BaAnschrift.Postleitzahl);
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerOrt)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                    result.Add(geschaeftsfuehrerItem.BaAnschrift.Ort);
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerBeruf)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                    result.Add(geschaeftsfuehrerItem.BaAdresse.PersonBranche);
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerTelefon)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                {
                    string phone, mobile;
                    // GetKommunikation fills both the phone and the mobile value; only the phone
                    // value is emitted, and mobile is discarded.
                    geschaeftsfuehrerItem.BaAdresse.GetKommunikation(KommunikationsWerte.Telefon, out phone, out mobile);
                    result.Add(phone);
                }
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerZeiBericht)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                {
                    // The Zeichnungsberechtigt flag is rendered as the German literals "Ja" or
                    // "Nein", not through any Format argument.
                    if(geschaeftsfuehrerItem.Zeichnungsberechtigt)
                        result.Add("Ja");
                    else
                        result.Add("Nein");
                }
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerZeiBerBetrag)
            {
                // FormattedValue receives the whole argument collection, so the Format argument
                // accepted for this Typ controls how the amount is printed.
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                    result.Add(Baustein.FormattedValue(arguments, geschaeftsfuehrerItem.ZbBisBetrag));
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerSeit)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                {
                    // A date not later than DateTime.FromOADate(0), the OLE Automation epoch,
                    // counts as unset. It produces an empty string rather than being skipped, so
                    // the output still has one element per entry.
                    if (geschaeftsfuehrerItem.AbDatum > DateTime.FromOADate(0))
                        result.Add(Baustein.FormattedValue(arguments, geschaeftsfuehrerItem.AbDatum));
                    else
                        result.Add(string.Empty);
                }
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerBis)
            {
                foreach (BausteinGeschaeftsfuehrer geschaeftsfuehrerItem in geschaeftsfuehrer)
                {
                    if (geschaeftsfuehrerItem.BisDatum > DateTime.FromOADate(0))
                        result.Add(Baustein.FormattedValue(arguments, geschaeftsfuehrerItem.BisDatum));
                    else
                        result.Add(string.Empty);
                }
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerTabelle)
            {
                // verfügbare Spalten definieren
                string spaltenString = arguments[ArgumentenNamen.Tabelle] != null ? arguments[ArgumentenNamen.Tabelle].Text : string.Empty;
                // The table definition decides which columns exist and in what order. Init takes
                // the current text type and the column spec string from the Tabelle argument,
                // which is empty when that argument is absent.
                TabelleGeschaeftsfuehrer gesTabelleDefinition = new TabelleGeschaeftsfuehrer();

                // Vorgaben laden (und dabei berücksichtigen, ob DB- oder Asp-Maske...)
                gesTabelleDefinition.Init(baustein.CurrentTextTyp(), spaltenString);

                // benutzte Reihen mitzählen, damit leere Spalten nicht ausgegeben werden:
                List<long> reihennummern = new List<long>();

                // Zellenwerte sammeln
                Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> spaltenWerte = 
                    new Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>>();
                // reihenNr restarts at -1 for every column and is pre-incremented once per entry.
                // Row i therefore means the same entry in every column. For example, three entries
                // give rows 0, 1 and 2 in each column, and reihennummern ends as {0, 1, 2}.
                foreach (SpaltenDefinition spaltenDef in gesTabelleDefinition.Spalten)
                {
                    int reihenNr = -1;
                    spaltenWerte.Add(spaltenDef, new Dictionary<long, Zellenwert>());
                    foreach (BausteinGeschaeftsfuehrer geschaeftsFItem in geschaeftsfuehrer)
                    {
                        // Each branch writes exactly one cell per entry. If a column type matches
                        // no branch, no cell is written for it and reihenNr is left at -1.
                        if (spaltenDef.Typ == TabelleGeschaeftsfuehrer.SpalteTitel)
                            spaltenWerte[spaltenDef][++reihenNr] = new Zellenwert(geschaeftsFItem.BaAdresse.PersonTitel1);
                        else if (spaltenDef.Typ == TabelleGeschaeftsfuehrer.SpalteAnrede)
                            spaltenWerte[spaltenDef][++reihenNr] = new Zellenwert(geschaeftsFItem.BaAdresse.PersonAnrede);
                        else if (spaltenDef.Typ == TabelleGeschaeftsfuehrer.SpalteName)
                            spaltenWerte[spaltenDef][++reihenNr] = new Zellenwert(geschaeftsFItem.BaAdresse.PersonName);
                        else if (spaltenDef.Typ == TabelleGeschaeftsfuehrer.SpalteVorname)
                            spaltenWerte[spaltenDef][++reihenNr] = new Zellenwert(geschaeftsFItem.BaAdresse.PersonVorname);
                        else if (spaltenDef.Typ == TabelleGeschaeftsfuehrer.SpalteStrasse)
                            spaltenWerte[spaltenDef][++reihenNr] = new Zellenwert(geschaeftsFItem.BaAnschrift.StrasseNr);
                        else if (spaltenDef.Typ == TabelleGeschaeftsfuehrer.SpaltePLZ)
                            spaltenWerte[spaltenDef][++reihenNr] = new Zellenwert(geschaeftsFItem.BaAnschrift.Postleitzahl);
                        else if (spaltenDef.Typ == TabelleGeschaeftsfuehrer.SpalteOrt)
                            spaltenWerte[spaltenDef][++reihenNr] = new Zellenwert(geschaeftsFItem.BaAnschrift.Ort);
                        else if (spaltenDef.Typ == TabelleGeschaeftsfuehrer.SpalteBeruf)
                            spaltenWerte[spaltenDef][++reihenNr] = new Zellenwert(geschaeftsFItem.BaAdresse.PersonBranche);
                        else if (spaltenDef.Typ == TabelleGeschaeftsfuehrer.SpalteTelefon)
                        {
                            string phone, mobile;
                            geschaeftsFItem.BaAdresse.GetKommunikation(KommunikationsWerte.Telefon, out phone, out mobile);
                            spaltenWerte[spaltenDef][++reihenNr] = new Zellenwert(phone);
                        }
                        else if (spaltenDef.Typ == TabelleGeschaeftsfuehrer.SpalteSeit)
                        {
                            // Table dates use the fixed dd.MM.yyyy pattern rather than the Format
                            // argument used by the Seit and Bis types. They also use the same OLE
                            // Automation epoch test for unset dates.
                            if(geschaeftsFItem.AbDatum > DateTime.FromOADate(0))
                                spaltenWerte[spaltenDef][++reihenNr] = new Zellenwert(geschaeftsFItem.AbDatum.ToString("dd.MM.yyyy"));
                            else
                                spaltenWerte[spaltenDef][++reihenNr] = new Zellenwert(string.Empty);
                        }
                        else if (spaltenDef.Typ == TabelleGeschaeftsfuehrer.SpalteBis)
                        {
                            if (geschaeftsFItem.BisDatum > DateTime.FromOADate(0))
                                spaltenWerte[spaltenDef][++reihenNr] = new Zellenwert(geschaeftsFItem.BisDatum.ToString("dd.MM.yyyy"));
                            else
                                spaltenWerte[spaltenDef][++reihenNr] = new Zellenwert(string.Empty);
                        }
                        // Adds each row number only once across all columns, so the list ends up
                        // holding the distinct row numbers seen.
                        if (!reihennummern.Contains(reihenNr)) reihennummern.Add(reihenNr);
                    }
                }

                // With no selected entries or no defined columns, reihennummern stays empty. In
                // that case a single empty string is returned instead of an empty table.
                if (reihennummern.Count > 0)
                {
                    // The font is requested from the Baustein through its FontNeeded event. If no
                    // handler sets one, the default font is used so the RTF creator never receives
                    // a null font.
                    FontNeededEventArgs nfe = new FontNeededEventArgs();
                    baustein.OnFontNeeded(nfe);
                    if (nfe.Font == null) nfe.Font = FontNeededEventArgs.DefaultFont;
                    // Tabelle erzeugen
                    RtfTabellenCreator tCreatorRtf = new RtfTabellenCreator(baustein, nfe.Font, gesTabelleDefinition, reihennummern, spaltenWerte, false);
                    // The creator combines the column definitions, the recorded row numbers and
                    // the per-column cell dictionaries keyed by row into one RTF table string.
                    result.Add(tCreatorRtf.GetTabelle());
                }
                else
                {
                    result.Add(string.Empty);
                }
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerTypenbezeichnung)
            {
                // This default label is used unless the Baustein's address is a PgMandant whose
                // legal form provides a non-empty alternative label.
                string typenbezeichnung = "Geschäftsführer";
                if (baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                {
                    // Legal forms are loaded on demand through the MandantManager. FindRechtsform
                    // below is only called after they are present.
                    if (!baustein.BausteinAdresse.PgMandant.MandantRechtsformLoaded)
                    {
                        baustein.GetManagerPool().GetManager<MandantManager>().LoadRechtsform(baustein.BausteinAdresse.PgMandant);
                    }
                    // The legal form is looked up for the Baustein's StichTagBilanz. A null
                    // result, meaning no legal form was found, keeps the default label.
                    MandantRechtsform rechtsform = baustein.BausteinAdresse.PgMandant.FindRechtsform(baustein.StichTagBilanz);
                    if (rechtsform != null)
                    {
                        // An empty or null alternative label is ignored, so the default label is
                        // never replaced by an empty string.
                        if(rechtsform != null && !string.IsNullOrEmpty(rechtsform.Rechtsform.AlternativBezGeschaeftsfuehrer))
                            typenbezeichnung = rechtsform.Rechtsform.AlternativBezGeschaeftsfuehrer;
                    }
                }
                result.Add(typenbezeichnung);
            }
            else if (Typ == BausteinKuerzelTyp.GeschaeftsfuehrerVerknuepfung)
            {
                // The Text1 argument holds the text that is parsed once per selected entry. Each
                // parse result becomes one list element.
                string text1 = arguments[ArgumentenNamen.Text1] != null ? arguments[ArgumentenNamen.Text1].Text : string.Empty;
                foreach (var mandGes in geschaeftsfuehrer)
                {
                    // While the nested text is parsed, any Geschaeftsfuehrer code inside it calls
                    // GetGeschaeftsfuehrer, which raises BausteinFilter. This handler answers with
                    // only the current entry and enables the filter, so each parse sees exactly
                    // one entry.
                    EventHandler<BausteinFilterEventArgs> filterHandler = (sender, fe) =>
                        {
                            // Filters of other types fail the as cast and are left untouched. Only
                            // the Geschaeftsfuehrer filter is restricted.
                            Filter.BausteinFilterGeschaeftsfuehrer filter = fe.Filter as Filter.BausteinFilterGeschaeftsfuehrer;
                            if (filter != null)
                            {
                                filter.Geschaeftsfuehrer.Add(mandGes);
                                filter.FilterEnabled = true;
                            }
                        };
                    // The handler is attached just before the parse and removed in finally. This
                    // way it cannot remain attached, and restrict later evaluations, if parsing
                    // throws.
                    baustein.BausteinFilter += filterHandler;
                    try
                    {
                        result.Add(BausteinKuerzelSonstiges.VerknuepfungParseBausteine(baustein, text1));
                    }
                    finally
                    {
                        baustein.BausteinFilter -= filterHandler;
                    }
                }
            }
            else
                result.Add(String.Format("Unbekanntes Geschäftsführerkürzel {0}!", Typ.Nummer));

            return result;
        }

        /// <summary>
        /// Sources are checked in this priority order: a BausteinFilter handler that enables the
        /// filter, then a true Runtime argument, then Nummern, and finally the entries active
        /// today.
        /// </summary>
        private BausteinGeschaeftsfuehrer[] GetGeschaeftsfuehrer(Baustein baustein, ArgumentNameCollection arguments)
        {
            Filter.BausteinFilterGeschaeftsfuehrer filter = new Filter.BausteinFilterGeschaeftsfuehrer(Typ);
            // Raising the event gives an enclosing Verknuepfung the chance to supply the entries.
            // When FilterEnabled stays false, the normal argument-based selection follows.
            baustein.OnBausteinFilter(new BausteinFilterEventArgs(filter));
            if (filter.FilterEnabled)
            {
                // sonst nur die angegebenen
                return filter.Geschaeftsfuehrer.ToArray();
            }

            List<BausteinGeschaeftsfuehrer> result = new List<BausteinGeschaeftsfuehrer>();
            BausteinGeschaeftsfuehrerList AllGeschaeftsfuehrer = baustein.GetGeschaeftsfuehrer();

            // When Runtime is true, the dialog is used even if Nummern is also given. A Runtime
            // argument that is false, with no Nummern, falls through to the date-based default.
            if (arguments[ArgumentenNamen.Nummern] != null || (arguments[ArgumentenNamen.Runtime] != null && arguments[ArgumentenNamen.Runtime].Boolean))
            {
                if (arguments[ArgumentenNamen.Runtime] != null && arguments[ArgumentenNamen.Runtime].Boolean)
                {
                    // In WebUser authentication mode no dialog can be shown, so an empty selection
                    // is returned immediately.
                    if (Vallalia.Security.AuthContext.Mode == Vallalia.Security.AuthenticationMode.WebUser) return new BausteinGeschaeftsfuehrer[0];
                    using (
                        FormGeschaeftsfuehrer form = new FormGeschaeftsfuehrer(AllGeschaeftsfuehrer)
                        )
                    {
                        // ShowDialog is given the Baustein along with the form. If the user does
                        // not confirm with OK, control falls through to return the still-empty
                        // result list.
                        if (ShowDialog(baustein, form) ==
                            System.Windows.Forms.DialogResult.OK)
                        {
                            return form.Selected;
                        }
                    }
                }
                else if (arguments[ArgumentenNamen.Nummern] != null)
                {
                    // Nummern may be a single number or an array. Each value is cast to int, which
                    // truncates any fractional part; for example, 2.7 becomes 2. Numbers with no
                    // matching entry are skipped, and a repeated number adds the same entry again.
                    decimal[] Nummern = new decimal[0];
                    if (arguments[ArgumentenNamen.Nummern].IsArray)
                        Nummern = arguments[ArgumentenNamen.Nummern].ZahlArray;
                    else
                        Nummern = new decimal[] { arguments[ArgumentenNamen.Nummern].Zahl };

                    for (int i = 0; i < Nummern.GetLength(0); i++)
                    {
                        BausteinGeschaeftsfuehrer manGes = AllGeschaeftsfuehrer.FindByNummer((int)Nummern[i]);
                        if (manGes != null)
                            result.Add(manGes);
                    }
                }
            }
            else
            {
                foreach (BausteinGeschaeftsfuehrer mandGes in AllGeschaeftsfuehrer)
                {
                    // An entry is active today when its start is unset or not after today and its
                    // end is unset or not before today. Unset means the OLE Automation epoch or
                    // default(DateTime). Both bounds are inclusive, so an entry whose BisDatum is
                    // today is still taken, while one that ended yesterday is not.
                    bool passt = ((mandGes.AbDatum == DateTime.FromOADate(0) || mandGes.AbDatum == default(DateTime) ||
                        mandGes.AbDatum <= DateTime.Today) &&
                        (mandGes.BisDatum == DateTime.FromOADate(0) || mandGes.BisDatum == default(DateTime) ||
                        mandGes.BisDatum >= DateTime.Today));
                    
                    if (passt)
                    {
                        result.Add(mandGes);
                    }
                }
            }

            return result.ToArray();

        }

    }
}
