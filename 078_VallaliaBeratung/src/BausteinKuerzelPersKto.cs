/*
 * Resolves personal-account shortcodes of type PersKtoNr and PersKtoAdr into one output string per
 * requested account number. GetKuerzelValue obtains the numbers through PersKontoNummer. That
 * method takes a positive Nummer argument or else asks the Baustein through OnPersKontoNeeded, and
 * caches the list in perskontoNummern until GetKuerzelValue clears it at the end. Accounts are
 * then loaded in one of two ways: selectively by number through KontoManager and
 * PersonenkontenManager, or as two complete collections from the Baustein. Each number is looked
 * up in those collections, debtors first. It is turned into the account number or into a field of
 * the account's address, or into an error text.
 */
using System;
using System.Collections.Generic;

using Vallalia.Interfaces;

using Vallalia.BusinessObjects;
using GuiKomponenten = Vallalia.KanzleiLib;
using Vallalia.DALC;
using static Vallalia.Stamm.Adressen;
using Vallalia.Beratung.Objects;

using Vallalia.Rechnungswesen;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Die Kürzel für einen Personenkonto
    /// </summary>
    [Serializable]
    class BausteinKuerzelPersKto : BausteinKuerzelBase
    {
        /// <summary>
        /// Account numbers for the current GetKuerzelValue call, filled lazily by PersKontoNummer
        /// and set back to null before that call returns.
        /// </summary>
        private List<string> perskontoNummern;

        internal BausteinKuerzelPersKto(BausteinKuerzelTyp typ)
            : base(typ)
        {

        }

        /// <summary>
        /// Gibt die Argumente zurück, die für diese Baustein-Kürzelart erlaubt sind.
        /// </summary>
        /// <returns>Jede Liste stellt eine Gruppe von Argumenten dar, die zusammen auftreten dürfen und anstelle von Parametern verwendet werden. Null-Werte sind in den einzelnen Gruppen nicht erlaubt. </returns>
        public override List<List<ArgumentenNamen>> GetAllowedArguments()
        {
            List<List<ArgumentenNamen>> tmpBackValue = new List<List<ArgumentenNamen>>();

            // PersKtoNr accepts only Nummer. PersKtoAdr also accepts Zahl1, which selects the
            // address field, and Boolean1, which switches to the group account. Any other type
            // gets an empty list.
            if (Typ == BausteinKuerzelTyp.PersKtoNr)
            {
                tmpBackValue.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Nummer }));
            }
            else if (Typ == BausteinKuerzelTyp.PersKtoAdr)
            {
                tmpBackValue.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Nummer, ArgumentenNamen.Zahl1, ArgumentenNamen.Boolean1 }));
            }
            return tmpBackValue;
        }

        public override BausteinGruppen Gruppe { get { return BausteinGruppen.Personenkonten; } }

        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<string> tmpBackValue = new List<string>();

            var nummern = new List<string>(PersKontoNummer(baustein, arguments));

            // With no numbers from the argument or the event, nothing is loaded and an empty list
            // is returned.
            if (nummern.Count > 0)
            {
                Vallalia.Beratung.Objects.BausteinKonten[] konten;
                // Up to ten numbers under a PgMandant address load only the requested accounts.
                // Otherwise the Baustein's two complete collections for the address are searched.
                // Example: 3 numbers under PgMandant take the selective path; 11 numbers take the
                // complete collections.
                if (nummern.Count <= 10 && baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                {
                    var kontenManager = baustein.GetManagerPoolEx().GetManager<Rechnungswesen.KontoManager>();
                    var xxxManager = baustein.GetManagerPoolEx().GetManager<Rechnungswesen.PersonenkontenManager>();

                    // Working copy: numbers found as debtors are removed, so only the rest are
                    // queried as creditors. Example: for 10001 and 70001, if 10001 is a debtor,
                    // only 70001 is looked up as a creditor.
                    var ids = new List<string>(nummern);
                    Vallalia.Beratung.Objects.BausteinKonten debs = null;
                    Vallalia.Beratung.Objects.BausteinKonten kreds = null;

                    if (ids.Count > 0)
                    {
                        var debitorenIds = kontenManager.GetIdsByNumbers(ids, baustein.BausteinAdresse.PgMandant.Id, KontenTypen.Debitor);
                        // The result is keyed by account number, and its values are the ids passed
                        // on to LoadPersonenkonten.
                        ids.RemoveAll(x => debitorenIds.ContainsKey(x));
                        if (debitorenIds.Count > 0)
                            debs = new BausteinKonten(xxxManager.LoadPersonenkonten<Rechnungswesen.Personenkonten<Rechnungswesen.Personenkonto>, Rechnungswesen.Personenkonto>(baustein.BausteinAdresse.PgMandant.Id, ArchivKennzeichnen.None, debitorenIds.Values));
                    }

                    if (ids.Count > 0)
                    {
                        var kreditorenIds = kontenManager.GetIdsByNumbers(ids, baustein.BausteinAdresse.PgMandant.Id, KontenTypen.Kreditor);
                        ids.RemoveAll(x => kreditorenIds.ContainsKey(x));
                        if (kreditorenIds.Count > 0)
                            kreds = new BausteinKonten(xxxManager.LoadPersonenkonten<Rechnungswesen.Personenkonten<Rechnungswesen.Personenkonto>, Rechnungswesen.Personenkonto>(baustein.BausteinAdresse.PgMandant.Id, ArchivKennzeichnen.None, kreditorenIds.Values));
                    }

                    // A missing group becomes an empty collection, so the lookup loop always
                    // searches debtors, then creditors, without null checks.
                    konten = new BausteinKonten[] { debs ?? new BausteinKonten(new Personenkonten<Personenkonto>()), kreds ?? new BausteinKonten(new Personenkonten<Personenkonto>()) };
                }
                else
                {
                    konten = new BausteinKonten[] { baustein.GetPersonenkonten(baustein.BausteinAdresse, true), baustein.GetPersonenkonten(baustein.BausteinAdresse, false) };
                }

                foreach (string nummer in nummern)
                {
                    string sBackVal = string.Empty;
                    Vallalia.Beratung.Objects.BausteinKonto konto = null;
                    // The first collection that contains the number wins, so debtors take
                    // precedence over creditors.
                    foreach (Vallalia.Beratung.Objects.BausteinKonten bausteinKonten in konten)
                    {
                        if ((konto = bausteinKonten.FindKontoByNummer(nummer)) != null)
                            break;
                    }
                    

                    if (konto != null)
                    {
                        if (Typ == BausteinKuerzelTyp.PersKtoNr)
                        {
                            sBackVal = konto.Nummer.ToString();
                        }
                        else if (Typ == BausteinKuerzelTyp.PersKtoAdr)
                        {
                            // Zahl1 is cast to PersKtoAdrWerte, and a missing Zahl1 yields the
                            // value 0.
                            PersKtoAdrWerte pkatyp = (PersKtoAdrWerte)(int)(arguments[ArgumentenNamen.Zahl1] != null ? arguments[ArgumentenNamen.Zahl1].Zahl : 0);

                            bool bVA = arguments[ArgumentenNamen.Boolean1] != null ? arguments[ArgumentenNamen.Boolean1].Boolean : false;
                            // With Boolean1 set and a nonzero Konzern, the account is replaced by
                            // the Konzern account from the same collections. If that account is
                            // not found, konto becomes null and the value stays empty instead of
                            // falling back to the original account.
                            if (bVA)
                            {
                                if (konto.VbPersKonto != null && konto.VbPersKonto.Konzern != 0) //       Konzernkonto suchen
                                {
                                    string konzernNummer = konto.VbPersKonto.Konzern.ToString();
                                    foreach (Vallalia.Beratung.Objects.BausteinKonten bausteinKonten in konten)
                                    {
                                        if ((konto = bausteinKonten.FindKontoByNummer(konzernNummer)) != null)
                                            break;
                                    }
                                }
                            }

                            Vallalia.Beratung.Objects.BausteinAnschrift anschrift = null;
                            // Without an address code or a found address, the value stays an empty
                            // string.
                            if (konto != null)
                                if (konto.VbPersKonto != null && !String.IsNullOrEmpty(konto.VbPersKonto.Adresscode))
                                    anschrift = baustein.GetAnschrift(konto.VbPersKonto.Adresscode, true);

                            if (anschrift != null)
                            {
                                // Fields read from VbAdresse stay empty when VbAdresse is null,
                                // and any value not listed here also leaves the string empty.
                                switch (pkatyp)
                                {
                                    case PersKtoAdrWerte.Adressanrede:
                                        if (anschrift.VbAdresse != null)
                                            sBackVal = anschrift.VbAdresse.Anrede;
                                        break;
                                    case PersKtoAdrWerte.Titel:
                                        if (anschrift.VbAdresse != null)
                                            sBackVal = anschrift.VbAdresse.Titel;
                                        break;
                                    case PersKtoAdrWerte.Name:
                                        if (anschrift.VbAdresse != null)
                                            sBackVal = anschrift.VbAdresse.Name;
                                        break;
                                    case PersKtoAdrWerte.Vorname:
                                        if (anschrift.VbAdresse != null)
                                            sBackVal = anschrift.VbAdresse.Vorname;
                                        break;
                                    case PersKtoAdrWerte.Strasse: sBackVal = anschrift.StrasseNr; break;
                                    case PersKtoAdrWerte.StrassePostfach: sBackVal = AdressenValueCreator.StrassePostfach(baustein, anschrift, true); break;
                                    case PersKtoAdrWerte.Postleitzahl: sBackVal = anschrift.Postleitzahl; break;
                                    case PersKtoAdrWerte.Ort: sBackVal = anschrift.Ort; break;
                                    case PersKtoAdrWerte.PLZOrt: sBackVal = AdressenValueCreator.PlzOrt(baustein, anschrift, true); break;
                                    case PersKtoAdrWerte.Land: sBackVal = anschrift.LandBezeichnung; break;

                                    case PersKtoAdrWerte.Briefanrede:
                                        if (anschrift.VbAdresse != null)
                                            sBackVal = AdressenValueCreator.Briefanrede(baustein, anschrift.VbAdresse.Briefanrede, anschrift.VbAdresse);
                                        break;

                                    case PersKtoAdrWerte.Briefanrede2:
                                        if (anschrift.VbAdresse != null)
                                            sBackVal = AdressenValueCreator.Briefanrede(baustein, anschrift.VbAdresse.Briefanrede2, anschrift.VbAdresse);
                                        break;

                                    case PersKtoAdrWerte.Branche:
                                        if (anschrift.VbAdresse != null)
                                            sBackVal = anschrift.VbAdresse.Branche;
                                        break;
                                }
                            }
                        }
                        else sBackVal = string.Format("Unbekannter Personenkonto Kürzel {0}!", Typ.Nummer);
                    }
                    else sBackVal = String.Format("Personenkonto {0} nicht gefunden.", nummer);

                    // Each number adds exactly one entry (a value, an empty string or an error
                    // text), so the results line up position by position with the numbers.
                    tmpBackValue.Add(sBackVal);
                }
            }

            // Cleared so the next call collects the numbers again instead of reusing this call's
            // list.
            perskontoNummern = null;
            return tmpBackValue;
        }

        /// <summary>
        /// A positive Nummer argument takes precedence; its Zahl is cast to ulong and turned into
        /// text, so 10001 yields "10001". Otherwise event handlers fill PersKontoNeededEventArgs,
        /// and a null result from GetNummern leaves the list empty. The list is built only when the
        /// cache is null.
        /// </summary>
        private IEnumerable<string> PersKontoNummer(Baustein baustein, ArgumentNameCollection arguments)
        {
            if (perskontoNummern == null)
            {
                perskontoNummern = new List<string>();
                if (arguments[ArgumentenNamen.Nummer] != null && arguments[ArgumentenNamen.Nummer].Zahl > 0)
                    perskontoNummern.Add((ulong)arguments[ArgumentenNamen.Nummer].Zahl + "");
                else
                {
                    PersKontoNeededEventArgs e = new PersKontoNeededEventArgs();
                    baustein.OnPersKontoNeeded(e);
                    if (e.GetNummern() != null)
                    {
                        foreach (string s in e.GetNummern())
                            perskontoNummern.Add(s);
                    }
                }
            }

            return perskontoNummern;
        }
    }
}
