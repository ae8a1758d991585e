/*
 * Resolves one address for a text-block placeholder and turns it into text: a name part, a street
 * or postcode line, a bank detail, additional data or a ZIS value table. GetAdresse finds the
 * address, either from an explicit Adresscode argument or by raising events on the Baustein.
 * GetKuerzelValue then picks the field that matches the placeholder type. For bank details, the
 * selection hooks (IsSelectable, SameSelection, SelectionDialog, PreSelection) and the value path
 * share the per-address cache in bankverbindungen. SelectionDialog hands a ZIS choice to the next
 * GetValueZIS call through zisFormatted, so the dialog has to run before the value is built.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Beratung.Collections;
using Vallalia.Beratung.Design;
using Vallalia.Beratung.Filter;
using Vallalia.Beratung.Objects;
using Vallalia.Beratung.Tabellarisch;
using Vallalia.Common;
using Vallalia.DALC;
using Vallalia.Security;
using DrariRia;

namespace Vallalia.Beratung
{
    [Serializable]
    internal class BausteinKuerzelAdresse : BausteinKuerzelBase
    {
        /// <summary>
        /// Chosen bank account per resolved address, filled by GetValueBankverbindung,
        /// SelectionDialog and PreSelection, and emptied in ClearOnDispose. The value can be null
        /// when no account was chosen, and a cached null keeps later lookups for that address from
        /// asking again.
        /// </summary>
        private readonly Dictionary<BausteinAdresse, BausteinBankverbindung> bankverbindungen;
        /// <summary>
        /// ZIS value ids as a semicolon-separated text, set by SelectionDialog and used up by the
        /// next GetValueZIS call. While it is null, GetValueZIS falls back to the Text1 argument.
        /// </summary>
        private string zisFormatted;

        /// <summary>
        /// The placeholder type passed here decides which branch every method below takes.
        /// </summary>
        internal BausteinKuerzelAdresse(BausteinKuerzelTyp typ)
            : base(typ)
        {
            this.bankverbindungen = new Dictionary<BausteinAdresse, BausteinBankverbindung>();
        }

        public override BausteinGruppen Gruppe
        {
            get
            {
                return BausteinGruppen.Adresse;
            }
        }

        /// <summary>
        /// Each inner list is one accepted argument combination. The address comes either from
        /// Adresscode or from Zahl1, which GetAdresse casts to an Adressentypen value. Some types
        /// add one extra argument each: Boolean1 for name and first name, Zahl2 for the bank field,
        /// Zahl3 for the additional-data field, and Text1 plus Tabelle for ZIS.
        /// </summary>
        public override List<List<ArgumentenNamen>> GetAllowedArguments()
        {
            List<List<ArgumentenNamen>> l = new List<List<ArgumentenNamen>>();
            if ((this.Typ == BausteinKuerzelTyp.AdrName) || (this.Typ == BausteinKuerzelTyp.AdrVorname))
            {
                l.Add(new List<ArgumentenNamen> { ArgumentenNamen.Adresscode, ArgumentenNamen.Boolean1 });
                l.Add(new List<ArgumentenNamen> { ArgumentenNamen.Zahl1, ArgumentenNamen.Boolean1 });
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrBankverbindung)
            {
                l.Add(new List<ArgumentenNamen> { ArgumentenNamen.Adresscode, ArgumentenNamen.Zahl2 });
                l.Add(new List<ArgumentenNamen> { ArgumentenNamen.Zahl1, ArgumentenNamen.Zahl2 });
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrZIS)
            {
                l.Add(new List<ArgumentenNamen> { ArgumentenNamen.Adresscode, ArgumentenNamen.Text1, ArgumentenNamen.Tabelle });
                l.Add(new List<ArgumentenNamen> { ArgumentenNamen.Zahl1, ArgumentenNamen.Text1, ArgumentenNamen.Tabelle });
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrZusatzdaten)
            {
                l.Add(new List<ArgumentenNamen> { ArgumentenNamen.Adresscode, ArgumentenNamen.Zahl3 });
                l.Add(new List<ArgumentenNamen> { ArgumentenNamen.Zahl1, ArgumentenNamen.Zahl3 });
            }
            else
            {
                l.Add(new List<ArgumentenNamen> { ArgumentenNamen.Adresscode });
                l.Add(new List<ArgumentenNamen> { ArgumentenNamen.Zahl1 });
            }
            return l;
        }

        /// <summary>
        /// Looks for the address in three steps. First an explicit Adresscode. If there is none,
        /// the AdresscodeNeeded event is raised for the address type in Zahl1, and the handler can
        /// supply a person, a code or an address. Last, the Baustein's own address with its
        /// standard postal address is used. When the event marks the target as a Personenkonto
        /// address and nothing is found, ba and anschr both stay null, and callers then produce
        /// empty text.
        /// </summary>
        private void GetAdresse(Baustein baustein, ArgumentNameCollection arguments,
            out BausteinAdresse ba, out BausteinAnschrift anschr, out bool isPersKto)
        {
            ba = null;
            anschr = null;
            isPersKto = false;
            bool isPg = false;
            // An explicit Adresscode skips the event entirely, so isPersKto stays false in that
            // case.
            string adresscode = (arguments[ArgumentenNamen.Adresscode] == null) ?
                string.Empty : arguments[ArgumentenNamen.Adresscode].Text;
            if (string.IsNullOrEmpty(adresscode))
            {
                // A missing Zahl1 becomes address type 0.
                Adressentypen adresseTyp = (Adressentypen)
                    ((arguments[ArgumentenNamen.Zahl1] == null) ?
                    decimal.Zero : arguments[ArgumentenNamen.Zahl1].Zahl);
                AdresscodeNeededEventArgs acnea = new AdresscodeNeededEventArgs(adresseTyp);
                baustein.OnAdresscodeNeeded(acnea);
                // A person from the handler is only used when the Baustein's own address is a Pg
                // address. Otherwise the handler's code or address is used, even if it also set a
                // person.
                isPg = baustein.BausteinAdresse.IsPg && ((acnea.PersonId > 0) || acnea.Person != null);
                isPersKto = acnea.IsPersonenkontoAdr;
                if (isPg)
                {
                    // A person object given by the handler takes priority over loading by
                    // PersonId.
                    Person person = acnea.Person ?? baustein.GetManagerPoolEx().GetManager<PersonManager>().LoadPerson(acnea.PersonId);
                    if (person != null)
                    {
                        ba = new BausteinAdresse(person);
                        // GetAnschrift can still return null here. The check after the non-Pg
                        // block then replaces ba with the Baustein's own address, unless the
                        // target is a Personenkonto address.
                        anschr = baustein.GetAnschrift(ba, acnea.PgUseAnschrift);
                    }
                }
                else
                {
                    // The handler's Adresscode is used as it is, unless a full Adresse was passed;
                    // then that address's own code replaces it.
                    adresscode = acnea.Adresscode;
                    if (acnea.Adresse != null)
                    {
                        anschr = new BausteinAnschrift(acnea.Adresse, baustein.GetLand(acnea.Adresse.Land));
                        adresscode = acnea.Adresse.Adresscode;
                    }
                }
            }
            if (!isPg)
            {
                // An Anschrift already built from the handler's Adresse is kept, and only a code
                // alone leads to a lookup.
                if ((anschr == null) && (!string.IsNullOrEmpty(adresscode)))
                    anschr = baustein.GetAnschrift(adresscode, isPersKto);
                if (anschr != null)
                    ba = new BausteinAdresse(anschr.VbAdresse);
            }
            // The fallback is skipped for Personenkonto addresses, so an unresolved one yields
            // empty fields instead of the Baustein's own address.
            if ((anschr == null) && (!isPersKto))
            {
                ba = baustein.BausteinAdresse;
                anschr = baustein.GetAnschrift(ba, BausteinAnschriftTypen.Standard);
            }
        }

        /// <summary>
        /// Always returns a list with exactly one entry. A field that cannot be read because ba or
        /// anschr is null gives an empty string. An unknown type gives an error text carrying the
        /// type number.
        /// </summary>
        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<string> l = new List<string>();
            string s = string.Empty;
            BausteinAdresse ba = null;
            BausteinAnschrift anschr = null;
            bool isPersKto = false;
            this.GetAdresse(baustein, arguments, out ba, out anschr, out isPersKto);
            if (this.Typ == BausteinKuerzelTyp.AdrAdr)
            {
                if ((ba != null) && (anschr != null))
                    s = AdressenValueCreator.Adresse(baustein, ba, anschr);
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrFirma)
            {
                if (ba != null)
                    s = AdressenValueCreator.Firma(baustein, ba);
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrBranche)
            {
                if (ba != null)
                    s = ba.PersonBranche;
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrAdrAnrede)
            {
                if (ba != null)
                    s = ba.PersonAnrede;
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrBriefanrede)
            {
                if (ba != null)
                    s = AdressenValueCreator.Briefanrede(baustein, false, ba);
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrBriefanrede2)
            {
                if (ba != null)
                    s = AdressenValueCreator.Briefanrede(baustein, true, ba);
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrTitel)
            {
                if (ba != null)
                    s = ba.PersonTitel1;
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrTitel2)
            {
                if (ba != null)
                    s = ba.PersonTitel2;
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrTitel3)
            {
                if (ba != null)
                    s = ba.PersonTitel3;
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrTitel4)
            {
                if (ba != null)
                    s = ba.PersonTitel4;
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrName)
            {
                if (ba != null)
                {
                    // Boolean1 set to true picks the second name (PersonName2). A missing or false
                    // Boolean1 picks the first.
                    bool boolean = (arguments[ArgumentenNamen.Boolean1] == null) ? false :
                        arguments[ArgumentenNamen.Boolean1].Boolean;
                    s = boolean ? ba.PersonName2 : ba.PersonName;
                }
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrVorname)
            {
                if (ba != null)
                {
                    bool boolean = (arguments[ArgumentenNamen.Boolean1] == null) ? false :
                        arguments[ArgumentenNamen.Boolean1].Boolean;
                    s = boolean ? ba.PersonVorname2 : ba.PersonVorname;
                }
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrStrasse)
            {
                if ((anschr != null))
                    s = anschr.StrasseNr;
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrStrassePostfach)
            {
                if ((anschr != null))
                    s = AdressenValueCreator.StrassePostfach(baustein, anschr, isPersKto);
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrPLZ)
            {
                if ((anschr != null))
                    s = anschr.Postleitzahl;
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrOrt)
            {
                if ((anschr != null))
                    s = anschr.Ort;
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrPLZOrt)
            {
                if ((anschr != null))
                    s = AdressenValueCreator.PlzOrt(baustein, anschr, isPersKto);
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrTelefon)
            {
                if ((ba != null))
                {
                    string nr;
                    string beschreibung;
                    // The number is only used when GetKommunikation reports success. The
                    // description output is not used.
                    if (ba.GetKommunikation(KommunikationsWerte.Telefon, out nr, out beschreibung))
                        s = nr;
                }
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrFax)
            {
                if ((ba != null))
                {
                    string nr;
                    string beschreibung;
                    if (ba.GetKommunikation(KommunikationsWerte.Fax, out nr, out beschreibung))
                        s = nr;
                }
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrAdresscode)
            {
                if ((anschr != null) && (anschr.VbAdresse != null))
                    s = anschr.VbAdresse.Adresscode;
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrKundennummer)
            {
                // The customer number of the stored address takes priority. Only if there is none
                // is the Pg person's number used, converted with ToString.
                if ((anschr != null) && (anschr.VbAdresse != null))
                    s = anschr.VbAdresse.Kundennummer;
                else if ((ba != null) && (ba.GetPgPerson() != null))
                    s = ba.GetPgPerson().Kundennummer.ToString();
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrLand)
            {
                if ((anschr != null))
                    s = anschr.LandBezeichnung;
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrBankverbindung)
            {
                // Only called with a non-null address, which GetValueBankverbindung relies on as
                // its cache key.
                if ((ba != null))
                    s = this.GetValueBankverbindung(baustein, arguments, ba);
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrZusatzdaten)
            {
                if ((ba != null))
                    s = this.GetValueZusatzsdaten(baustein, arguments, ba);
            }
            else if (this.Typ == BausteinKuerzelTyp.AdrZIS)
            {
                if ((ba != null))
                    s = this.GetValueZIS(baustein, arguments, ba);
            }
            else
            {
                // Reached for any type not handled above. The message text goes into the output
                // instead of an exception being thrown.
                s = string.Format("Unbekannter Adressenkürzel {0}!", this.Typ.Nummer);
            }
            l.Add(s);
            return l;
        }

        /// <summary>
        /// Starts from the Baustein's accounts for the address and lets a BausteinFilter event
        /// handler narrow them. If the filter is not enabled, the list is returned unchanged. If it
        /// is enabled, the result is one of three things: the single account the handler named, the
        /// accounts matching the requested direct-debit flag, or an empty list when neither was
        /// given.
        /// </summary>
        private List<BausteinBankverbindung> GetBankverbindungen(Baustein baustein, BausteinAdresse ba)
        {
            BausteinFilterBankverbindung bf = new BausteinFilterBankverbindung(this.Typ, ba);
            baustein.OnBausteinFilter(new BausteinFilterEventArgs(bf));
            List<BausteinBankverbindung> l;
            l = baustein.GetBankverbindungen(ba);
            if (bf.FilterEnabled)
            {
                if (bf.Bankverbindung != null)
                {
                    l = new List<BausteinBankverbindung>();
                    l.Add(bf.Bankverbindung);
                }
                else if (bf.MitLastschriftvereinbarung != null)
                {
                    // The removal works on a copy, so the list returned by
                    // baustein.GetBankverbindungen is not modified.
                    l = new List<BausteinBankverbindung>(l);
                    l.RemoveAll(delegate(BausteinBankverbindung item)
                    {
                        // Only Pg accounts are compared. Accounts without a PgBankverbindung
                        // always stay. For example, with the flag set to true, a Pg account with
                        // Lastschriftvereinbarung false is removed.
                        return (item.PgBankverbindung != null) &&
                            (item.PgBankverbindung.Lastschriftvereinbarung != bf.MitLastschriftvereinbarung.Value);
                    });
                }
                else l = new List<BausteinBankverbindung>();
            }
            return l;
        }

        /// <summary>
        /// Zahl2 selects which bank field is returned; a missing Zahl2 becomes 0. The account is
        /// picked once per address and cached. With exactly one account it is taken directly. With
        /// several, a dialog asks the user, except in server mode. In server mode, on cancel, or
        /// with no accounts, null is cached, so later placeholders for the same address return
        /// empty text without asking again.
        /// </summary>
        private string GetValueBankverbindung(Baustein baustein, ArgumentNameCollection arguments, BausteinAdresse ba)
        {
            BankverbindungsWerte werte = (BankverbindungsWerte)
                ((arguments[ArgumentenNamen.Zahl2] == null) ? decimal.Zero : arguments[ArgumentenNamen.Zahl2].Zahl);

            BausteinBankverbindung bv = null;
            if (!this.bankverbindungen.TryGetValue(ba, out bv))
            {
                List<BausteinBankverbindung> bvs = this.GetBankverbindungen(baustein, ba);
                if (bvs.Count == 1)
                    bv = bvs[0];
                else if (bvs.Count > 1)
                {
                    if (AuthContext.Mode != AuthenticationMode.Server)
                    {
                        using (FormBankverbindungen form = new FormBankverbindungen(ba, bvs, null))
                        {
                            if (ShowDialog(baustein, form) == DialogResult.OK)
                                bv = form.Selected;
                        }
                    }
                }
                // Add is safe here because TryGetValue has just shown the key is absent.
                this.bankverbindungen.Add(ba, bv);
            }

            if (bv != null)
            {
                // A field value not listed here falls through to the empty string.
                switch (werte)
                {
                    case BankverbindungsWerte.Bankleitzahl: return bv.Bankleitzahl;
                    case BankverbindungsWerte.Bankname: return bv.Bankname;
                    case BankverbindungsWerte.BankKontonummer: return bv.BankKontonummer;
                    case BankverbindungsWerte.Kontoinhaber: return bv.Kontoinhaber;
                    case BankverbindungsWerte.BIC: return bv.BIC;
                    case BankverbindungsWerte.IBAN: return bv.IBAN;
                }
            }
            return string.Empty;
        }

        private string GetValueZusatzsdaten(Baustein baustein, ArgumentNameCollection arguments, BausteinAdresse ba)
        {
            // Zahl3 selects the field, and a missing Zahl3 becomes 0. Appending string.Empty turns
            // a null Abteilung or Position into an empty string. Addresses without a VbAdresse,
            // and any other field value, give an empty string.
            switch ((AdresseZusatzdaten)((arguments[ArgumentenNamen.Zahl3] == null) ? decimal.Zero : arguments[ArgumentenNamen.Zahl3].Zahl))
            {
                case AdresseZusatzdaten.Abteilung:
                    if (ba.VbAdresse != null)
                        return ba.VbAdresse.Abteilung + string.Empty;
                    break;
                case AdresseZusatzdaten.Position:
                    if (ba.VbAdresse != null)
                        return ba.VbAdresse.Position + string.Empty;
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// In server mode this always returns false, so ZIS output and ZIS dialogs are unavailable
        /// there regardless of the licence.
        /// </summary>
        internal static bool LicenseZIS(string laufwerk)
        {
            if (AuthContext.Mode == AuthenticationMode.Server)
                return false;
            return VallaliaLizenz.KanzleiLizenzOk(laufwerk, VallaliaLizenzKey.ZIS);
        }

        /// <summary>
        /// Only works for addresses that have a Pg person. The ids come from zisFormatted if a
        /// dialog has just set it, otherwise from Text1. The Tabelle argument sets up the table
        /// layout. Each id the person has a value for becomes one row, in id order, filled with the
        /// description, value or comment depending on the column type.
        /// </summary>
        private string GetValueZIS(Baustein baustein, ArgumentNameCollection arguments, BausteinAdresse ba)
        {
            Person p = ba.GetPgPerson();
            if (p == null)
                return string.Empty;

            if (!LicenseZIS(baustein.VallaliaLw))
                return "Keine ZIS Lizenz vorhanden!";

            if (this.zisFormatted == null)
                this.zisFormatted = (arguments[ArgumentenNamen.Text1] == null) ? string.Empty : arguments[ArgumentenNamen.Text1].Text;
            List<long> ids = GetZISWerteIds(this.zisFormatted);
            // Clearing after one read means a dialog choice affects only the next placeholder.
            // Without it, a stale choice would replace the Text1 ids of later placeholders.
            this.zisFormatted = null; // nur einmalige Verwendung
            if (ids.Count == 0)
                return string.Empty;

            string tabelle = (arguments[ArgumentenNamen.Tabelle] == null) ? string.Empty : arguments[ArgumentenNamen.Tabelle].Text;
            TabelleZIS tzis = new TabelleZIS();
            tzis.Init(baustein.CurrentTextTyp(), tabelle);

            Dictionary<long, KundeninfoWertPerson> ipws = KundeninfoCalc.LoadPersonValues(baustein.GetManagerPool(), p.Id);
            Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> content =
                new Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>>();
            // Every column gets a dictionary, but only the description, value and comment column
            // types are filled. Other column types stay empty.
            foreach (SpaltenDefinition sd in tzis.Spalten)
            {
                content.Add(sd, new Dictionary<long, Zellenwert>());
                foreach (long id in ids)
                {
                    KundeninfoWertPerson ipw;
                    // Ids the person has no stored value for are skipped here and again when the
                    // rows are built. For example, ids [5, 9] with only 9 stored give a single
                    // row.
                    if (!ipws.TryGetValue(id, out ipw))
                        continue;

                    if (sd.Typ == TabellenSpaltenTypen.SpalteBezeichnung)
                        content[sd][id] = new Zellenwert(ipw.KundeninfoWert.Bezeichnung);
                    else if (sd.Typ == TabelleZIS.SpalteWert)
                        content[sd][id] = new Zellenwert(ipw.Wert);
                    else if (sd.Typ == TabelleZIS.SpalteKommentar)
                        content[sd][id] = new Zellenwert(ipw.Kommentar);
                }
            }

            // Rows are added in the same order as the ids, which GetZISWerteIds keeps as written
            // and without duplicates.
            List<long> displayRows = new List<long>();
            foreach (long id in ids)
            {
                KundeninfoWertPerson ipw;
                if (!ipws.TryGetValue(id, out ipw))
                    continue;
                displayRows.Add(id);
            }

            if (displayRows.Count > 0)
            {
                FontNeededEventArgs fnea = new FontNeededEventArgs();
                baustein.OnFontNeeded(fnea);
                // If no handler supplies a font, the default font is used.
                if (fnea.Font == null)
                    fnea.Font = FontNeededEventArgs.DefaultFont;
                RtfTabellenCreator rtftc = new RtfTabellenCreator(
                    baustein, fnea.Font, tzis, displayRows, content, false);
                // All chosen rows are also added to RowsDisplayAnyway.
                rtftc.RowsDisplayAnyway.AddRange(displayRows);

                return rtftc.GetTabelle();
            }
            return string.Empty;
        }

        /// <summary>
        /// For bank details, more than one account means the user must choose, so the key is null.
        /// Exactly one account means it is selectable with that account's key already set. With no
        /// accounts the decision goes to the base class. ZIS placeholders are selectable only when
        /// the licence check passes.
        /// </summary>
        public override bool IsSelectable(Baustein baustein, Bausteintext bausteintext, out string oneSelectableObject)
        {
            if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.AdrBankverbindung)
            {
                BausteinAdresse ba = null;
                BausteinAnschrift anschr = null;
                bool isPersKto = false;
                this.GetAdresse(baustein, bausteintext.GetArguments(baustein.CurrentTextTyp()), out ba, out anschr, out isPersKto);
                List<BausteinBankverbindung> bvs = this.GetBankverbindungen(baustein, ba);
                if (bvs.Count > 1)
                {
                    oneSelectableObject = null;
                    return true;
                }
                else if (bvs.Count == 1)
                {
                    oneSelectableObject = this.CreateSelectionKey(bvs[0]);
                    return true;
                }
            }
            else if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.AdrZIS)
            {
                if (!LicenseZIS(baustein.VallaliaLw))
                {
                    oneSelectableObject = null;
                    return false;
                }
                oneSelectableObject = null;
                return true;
            }

            return base.IsSelectable(baustein, bausteintext, out oneSelectableObject);
        }

        /// <summary>
        /// Two bank placeholders share a selection when both resolve to the same Personenkonto flag
        /// and to the same address. That means either the same reference, including both null, or
        /// IsSameAdresse being true. Two ZIS placeholders never share one, so each is chosen on its
        /// own. Everything else goes to the base class.
        /// </summary>
        public override bool SameSelection(Baustein baustein, Bausteintext btCheck1, Bausteintext btCheck2)
        {
            if ((btCheck1.Objekt.Typ == BausteinKuerzelTyp.AdrBankverbindung) &&
                (btCheck1.Objekt.Typ == btCheck2.Objekt.Typ))
            {
                BausteinAdresse ba1 = null;
                BausteinAnschrift anschr1 = null;
                bool isPersKto1 = false;
                this.GetAdresse(baustein, btCheck1.GetArguments(baustein.CurrentTextTyp()), out ba1, out anschr1, out isPersKto1);
                BausteinAdresse ba2 = null;
                BausteinAnschrift anschr2 = null;
                bool isPersKto2 = false;
                this.GetAdresse(baustein, btCheck2.GetArguments(baustein.CurrentTextTyp()), out ba2, out anschr2, out isPersKto2);
                if (isPersKto1 == isPersKto2)
                {
                    if (ba1 == ba2)
                        return true;
                    if ((ba1 != null) && (ba2 != null) && ba1.IsSameAdresse(ba2))
                        return true;
                }
            }
            else if ((btCheck1.Objekt.Typ == BausteinKuerzelTyp.AdrZIS) &&
                (btCheck1.Objekt.Typ == btCheck2.Objekt.Typ))
            {
                return false; // immer aktuelle Daten
            }

            return base.SameSelection(baustein, btCheck1, btCheck2);
        }

        /// <summary>
        /// Never shows a dialog in server mode. For bank details, the account matching the saved
        /// key is preselected, and the user's choice is both cached and returned as the new key.
        /// For ZIS, the dialog starts with the ids from Text1. The result is stored in zisFormatted
        /// instead of in the selected key, for the next GetValueZIS call to pick up.
        /// </summary>
        public override bool SelectionDialog(Baustein baustein, Bausteintext bausteintext, ref string selected)
        {
            if (AuthContext.Mode == AuthenticationMode.Server)
                return false;

            if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.AdrBankverbindung)
            {
                BausteinAdresse ba = null;
                BausteinAnschrift anschr = null;
                bool isPersKto = false;
                this.GetAdresse(baustein, bausteintext.GetArguments(baustein.CurrentTextTyp()), out ba, out anschr, out isPersKto);
                List<BausteinBankverbindung> bvs = this.GetBankverbindungen(baustein, ba);

                BausteinBankverbindung bv = null;
                long id;
                bool viaVb;
                // An unreadable or missing key leaves bv null, so the dialog opens without a
                // preselection.
                if (this.GetSelectionId(selected, out id, out viaVb))
                {
                    foreach (BausteinBankverbindung tmp in bvs)
                    {
                        // The key prefix decides which id is compared, so a Vb id never matches a
                        // Pg account with the same number.
                        if ((viaVb) && (tmp.VbBankverbindung != null) && (tmp.VbBankverbindung.ID == id))
                        {
                            bv = tmp;
                            break;
                        }
                        else if ((!viaVb) && (tmp.PgBankverbindung != null) && (tmp.PgBankverbindung.Id == id))
                        {
                            bv = tmp;
                            break;
                        }
                    }
                }

                using (FormBankverbindungen form = new FormBankverbindungen(ba, bvs, bv))
                {
                    if (ShowDialog(baustein, form) == DialogResult.OK)
                    {
                        // The cache entry is overwritten on purpose, so a new choice replaces one
                        // made earlier by GetValueBankverbindung or PreSelection.
                        if (!this.bankverbindungen.ContainsKey(ba))
                            this.bankverbindungen.Add(ba, form.Selected);
                        else
                            this.bankverbindungen[ba] = form.Selected;

                        selected = this.CreateSelectionKey(form.Selected);
                        return true;
                    }
                }
            }
            else if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.AdrZIS)
            {
                if (!LicenseZIS(baustein.VallaliaLw))
                    return false;

                ArgumentNameCollection anc = bausteintext.GetArguments(baustein.CurrentTextTyp());
                string text = (anc[ArgumentenNamen.Text1] == null) ? string.Empty : anc[ArgumentenNamen.Text1].Text;
                using (ZISAuswahlForm zisf = new ZISAuswahlForm(baustein.VallaliaLw,
                    GetZISWerteIds(text)))
                {
                    if (ShowDialog(baustein, zisf) == DialogResult.OK)
                    {
                        // Return true but leave selected unchanged.
                        this.zisFormatted = GetZISWerteFormatted(zisf.Selected);
                        return true;
                    }
                }
            }

            return base.SelectionDialog(baustein, bausteintext, ref selected);
        }

        /// <summary>
        /// Restores a bank account from a saved key without showing a dialog. If the key does not
        /// parse, or the account no longer exists among the filtered ones, the base class decides.
        /// </summary>
        public override bool PreSelection(Baustein baustein, Bausteintext bausteintext, string selected)
        {
            long id;
            bool viaVb;
            if (this.GetSelectionId(selected, out id, out viaVb))
            {
                BausteinAdresse ba = null;
                BausteinAnschrift anschr = null;
                bool isPersKto = false;
                this.GetAdresse(baustein, bausteintext.GetArguments(baustein.CurrentTextTyp()), out ba, out anschr, out isPersKto);

                BausteinBankverbindung bv = null;
                List<BausteinBankverbindung> bvs = this.GetBankverbindungen(baustein, ba);
                foreach (BausteinBankverbindung tmp in bvs)
                {
                    if ((viaVb) && (tmp.VbBankverbindung != null) && (tmp.VbBankverbindung.ID == id))
                    {
                        bv = tmp;
                        break;
                    }
                    else if ((!viaVb) && (tmp.PgBankverbindung != null) && (tmp.PgBankverbindung.Id == id))
                    {
                        bv = tmp;
                        break;
                    }
                }

                if (bv != null)
                {
                    if (!this.bankverbindungen.ContainsKey(ba))
                        this.bankverbindungen.Add(ba, bv);
                    else
                        this.bankverbindungen[ba] = bv;
                    return true;
                }
            }

            return base.PreSelection(baustein, bausteintext, selected);
        }

        /// <summary>
        /// A Vb account takes priority when both kinds are present; for example, Vb ID 42 gives
        /// "VbBvId:42". An account with neither kind gives an empty key, which GetSelectionId
        /// rejects.
        /// </summary>
        private string CreateSelectionKey(BausteinBankverbindung bv)
        {
            if (bv.VbBankverbindung != null)
                return "VbBvId:" + bv.VbBankverbindung.ID;
            else if (bv.PgBankverbindung != null)
                return "PgBvId:" + bv.PgBankverbindung.Id;
            return string.Empty;
        }

        /// <summary>
        /// Reverses CreateSelectionKey, and the prefix check ignores case. For example, "pgbvid:17"
        /// gives id 17 with isVb false. An empty key, an unknown prefix or a non-numeric rest gives
        /// id 0, false and a return value of false.
        /// </summary>
        private bool GetSelectionId(string selectionKey, out long id, out bool isVb)
        {
            if (!string.IsNullOrEmpty(selectionKey))
            {
                if (selectionKey.StartsWith("VbBvId:", StringComparison.OrdinalIgnoreCase))
                {
                    if (long.TryParse(selectionKey.Substring("VbBvId:".Length), out id))
                    {
                        isVb = true;
                        return true;
                    }
                }
                else if (selectionKey.StartsWith("PgBvId:", StringComparison.OrdinalIgnoreCase))
                {
                    if (long.TryParse(selectionKey.Substring("PgBvId:".Length), out id))
                    {
                        isVb = false;
                        return true;
                    }
                }
            }
            id = 0;
            isVb = false;
            return false;
        }

        /// <summary>
        /// Forgets all cached bank account choices once the base cleanup has run.
        /// </summary>
        protected internal override void ClearOnDispose()
        {
            base.ClearOnDispose();

            this.bankverbindungen.Clear();
        }

        /// <summary>
        /// Splits on semicolons, trims each part and keeps the parts that parse as long, in their
        /// first-seen order. For example, "12; 7;;12;x" gives [12, 7]. A null input is turned into
        /// an empty string first, so it gives an empty list.
        /// </summary>
        internal static List<long> GetZISWerteIds(string formatted)
        {
            List<long> l = new List<long>();
            string[] splits = (formatted + string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string split in splits)
            {
                string s = split.Trim();
                long id;
                if (long.TryParse(s, out id))
                {
                    if (!l.Contains(id))
                        l.Add(id);
                }
            }
            return l;
        }

        /// <summary>
        /// Joins the ids using Strings.AppendText with a semicolon as separator, in the form
        /// GetZISWerteIds reads back. A null sequence is treated as empty and gives an empty
        /// string.
        /// </summary>
        internal static string GetZISWerteFormatted(IEnumerable<long> zisWerteIds)
        {
            string formatted = string.Empty;
            foreach (long id in zisWerteIds ?? new long[0])
                formatted = Strings.AppendText(formatted, ";") + id;
            return formatted;
        }
    }
}
