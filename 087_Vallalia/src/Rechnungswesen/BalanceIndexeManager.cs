/*
 * Compares a client's existing general-ledger accounts against the account master data of a linked
 * vb client or of an archive, and keeps only the comparisons that actually differ. Both entry
 * points resolve the source accounts and then hand over to LoadBalance. LoadBalance first loads
 * related data onto the existing accounts, then creates one BalanceIndex for each source account
 * that has a counterpart in the given chart of accounts. The client path imports the vb client's
 * text blocks before comparing, and that import runs each text through ModifyVbTextbausteinText.
 * Callers get null both when no comparison is possible and when nothing differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.BusinessObjects;
using Vallalia.Data;
using Vallalia.Fibu;
using Vallalia.Stamm;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    public static class BalanceIndexeManager
    {
        /// <summary>
        /// Each of the three property methods below returns a fixed flag set, written as a raw enum
        /// value, that LoadBalance passes unchanged to the BalanceIndexe constructor, so changing a
        /// value here changes what every balance run is given.
        /// </summary>
        private static DisconnectedSachkontoProperties BalanceableSachkontoProperties()
        {
            return (DisconnectedSachkontoProperties)6943;
        }
        private static DisconnectedSachkontodatenProperties BalanceableSachkontodatenProperties()
        {
            return (DisconnectedSachkontodatenProperties)519892863;
        }
        private static DisconnectedSachkontodatenExProperties BalanceableSachkontodatenPropertiesEx()
        {
            return (DisconnectedSachkontodatenExProperties)631;
        }
        private static BalanceIndexColumnType BalanceableColumnTypes()
        {
            // Unlike the raw values above, the column types are spelled out as four named flags.
            return BalanceIndexColumnType.Ueberweisungspfad | BalanceIndexColumnType.Lastschriftpfad | BalanceIndexColumnType.KamBankverbindung | BalanceIndexColumnType.Selektion;
        }

        public static BalanceIndexe LoadBalanceMandant(string laufwerk, ManagerPool manPool, VallaliaConnectionPool conPool, long mandantId, Sachkonten existingSachkonten)
        {
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (mandantId == 0) throw new ArgumentException("Keinen Mandant angegeben.", nameof(mandantId));
            if (existingSachkonten == null) throw new ArgumentNullException(nameof(existingSachkonten));
            // Zero or a negative number means no vb client is linked for comparison, which is not
            // an error: the caller gets null.
            int vbMandantNr = manPool.GetManager<MandantManager>().FindAbgleichVbMandant(mandantId);
            if (vbMandantNr <= 0) return null;

            MandantBase vbMandant = MandantenManager.LoadMandant(conPool.GetOrg(0), (uint)vbMandantNr);
            // A vb client without a chart of accounts (Kontenrahmen 0) cannot be matched, so this
            // also yields null rather than an exception.
            if (vbMandant == null || vbMandant.Rechnungswesen.Kontenrahmen == 0) return null;

            VallaliaDbConnection vbCon = conPool.GetMand(vbMandant.Nummer);

            Konten vbKonten = Vallalia.Stamm.KontenManager.GetKontenMandant(laufwerk, vbCon, vbMandant.Nummer, conPool.GetOrg(0), null, conPool.GetRew());

            SortedDictionary<ulong, BankKonto> bankKonten = ClearingManager.LoadBankKonten<BankKonto>(vbCon);

            // Runs before LoadBalance and writes data: vb text blocks not yet imported are saved
            // for mandantId, so the text blocks LoadBalance loads for this client already include
            // them.
            BuchungTextbausteinImporter.ImportMandant(laufwerk, (uint)vbMandantNr, mandantId);

            // archiv 0 selects client mode, and the vb client's Kontenrahmen doubles as the plan
            // number used to find each account's counterpart.
            return LoadBalance(laufwerk, manPool, mandantId, 0, existingSachkonten, vbKonten, bankKonten, vbMandant.Rechnungswesen.Kontenrahmen);
        }

        /// <summary>
        /// Archive runs have no bank accounts and no client, so LoadBalance is called with null
        /// bank accounts and mandantId 0. kontenplanNr must be positive here, while LoadBalance
        /// itself only rejects 0.
        /// </summary>
        public static BalanceIndexe LoadBalanceArchiv(string laufwerk, ManagerPool manPool, VallaliaConnectionPool conPool, ArchivKennzeichnen archiv, Sachkonten existingSachkonten, long kontenplanNr)
        {
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (manPool == null) throw new ArgumentNullException(nameof(manPool));
            if (conPool == null) throw new ArgumentNullException(nameof(conPool));
            if (archiv == 0) throw new ArgumentException("Kein Archiv angegeben.", nameof(archiv));
            if (existingSachkonten == null) throw new ArgumentNullException(nameof(existingSachkonten));
            if (kontenplanNr <= 0) throw new ArgumentException("Keinen oder ungültigen Kontenplan angegeben.", nameof(kontenplanNr));

            Konten vbKonten = Vallalia.Stamm.KontenManager.GetKontenArchiv(conPool.GetRew(), (uint)kontenplanNr, null);

            return LoadBalance(laufwerk, manPool, 0, archiv, existingSachkonten, vbKonten, null, kontenplanNr);
        }

        public static BalanceIndexe LoadBalance(string laufwerk, ManagerPool manPool, long mandantId, ArchivKennzeichnen archiv, Sachkonten existingSachkonten, Konten vbKonten, SortedDictionary<ulong, BankKonto> bankKonten, long kontenplanNr)
        {
            // Exactly one of mandantId and archiv must be set; everything below branches on
            // mandantId > 0 to tell the two modes apart.
            if (mandantId == 0 && archiv == 0) throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
            if (mandantId != 0 && archiv != 0) throw new ArgumentException("Mandant und Archiv angegeben, es geht nur eines von beidem.");
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (existingSachkonten == null) throw new ArgumentNullException(nameof(existingSachkonten));
            if (vbKonten == null) throw new ArgumentNullException(nameof(vbKonten));
            if (kontenplanNr == 0) throw new ArgumentException("Keinen Kontenplan angegeben.", nameof(kontenplanNr));

            var balanceableSachkontoProps = BalanceableSachkontoProperties();
            var balanceableSachkontodatenProps = BalanceableSachkontodatenProperties();
            var balanceableSachkontodatenPropsEx = BalanceableSachkontodatenPropertiesEx();
            var balanceableColumnTypes = BalanceableColumnTypes();

            var sachkMan = manPool.GetManager<SachkontenManager>();

            // These loads fill existingSachkonten in place, so the caller's account objects carry
            // their related data when they are handed to the BalanceIndexe below.
            sachkMan.LoadKontenzuordnungen(existingSachkonten, false);
            sachkMan.LoadSachkontodatenReferencedKonten(existingSachkonten);
            sachkMan.LoadSachkontodatenSteuerschluessel(existingSachkonten);
            sachkMan.LoadSachkontodatenDavonPositionen(existingSachkonten, false);
            sachkMan.LoadKAMSachkonten(existingSachkonten, false);
            sachkMan.LoadSachkontodatenTextbausteine(existingSachkonten, false);

            var davonPositionen = sachkMan.LoadDavonPositionen();

            var stknMan = manPool.GetManager<SteuerschluesselManager>();
            // A client run compares against the Vallalia archive's tax keys (the ones clients use);
            // an archive run uses the keys of that archive.
            // guess: the other version's Archiv/Aktuell marks pointed at Vallalia and the given archive
            var steuerkonten = stknMan.LoadSteuerschluessel(mandantId > 0 ? ArchivKennzeichnen.Vallalia : archiv);

            var banken = manPool.GetManager<BankManager>().LoadList(null);

            // Cost centres, cost units and text blocks are client-scoped, so archive runs get
            // empty collections instead of null.
            var kostenst = mandantId > 0 ? manPool.GetManager<KostenstelleManager>().LoadKostenstellenMandant(mandantId) : new SortedDictionary<long, Kostenstelle>();
            var kostentr = mandantId > 0 ? manPool.GetManager<KostenstelleManager>().LoadKostentraegerMandant(mandantId) : new SortedDictionary<long, Kostenstelle>();
            var textbst = mandantId > 0 ? manPool.GetManager<BuchungTextbausteinManager>().LoadBausteineMandant(mandantId) : new List<BuchungTextbaustein>();

            // Stays empty for archive runs and when the client record is not found.
            var richtBank = new List<Stammdaten.Bankverbindung>();
            if (mandantId > 0)
            {
                DrariRia.Mandant dbMandant;
                if (manPool.GetManager<MandantManager>().LoadMandantDict<DrariRia.Mandant>(new []{mandantId}).TryGetValue(mandantId, out dbMandant))
                {
                    // Person and bank connections are loaded only when not already present, so
                    // objects reused from an earlier call are not reloaded.
                    if (!dbMandant.PersonLoaded) manPool.GetManager<MandantManager>().LoadPerson(dbMandant);
                    if (!dbMandant.Person.BankverbindungenLoaded) manPool.GetManager<PersonManager>().LoadBankverbindungen(dbMandant.Person, false);
                    // OfType drops entries that are not date assignments, and both the assignment
                    // and the bank connection itself must be undeleted.
                    richtBank = dbMandant.Person.Bankverbindungen.OfType<StichtagZuordnung<Stammdaten.Bankverbindung>>().Where(x => !x.Geloescht && !x.Eigenschaft.Geloescht).Select(x => x.Eigenschaft).ToList();
                }
            }

            BalanceIndexe balances = new BalanceIndexe(mandantId, archiv, existingSachkonten, steuerkonten, davonPositionen, banken, kontenplanNr, kostenst, kostentr, balanceableSachkontoProps, balanceableSachkontodatenProps, balanceableSachkontodatenPropsEx, balanceableColumnTypes, textbst, richtBank);

            foreach (Vallalia.Stamm.Konto vbKonto in vbKonten)
            {
                // Counterparts are found by plan number and the account number as text; source
                // accounts without one are skipped entirely.
                Sachkonto toUpdate = existingSachkonten.FindKontoByPlan(kontenplanNr, vbKonto.Nummer.ToString());
                if (toUpdate == null) continue;

                BankKonto vbBankKonto = null;
                if (bankKonten != null)
                {
                    // Linear search in ascending key order, so the first bank account with the
                    // same Kontonummer wins; in archive runs bankKonten is null and vbBankKonto
                    // stays null.
                    foreach (BankKonto bKonto in bankKonten.Values)
                    {
                        if (bKonto.Kontonummer == vbKonto.Nummer)
                        {
                            vbBankKonto = bKonto;
                            break;
                        }
                    }
                }

                BalanceIndex bi = balances.CreateBalance(toUpdate, vbKonto, vbBankKonto);
                // CreateBalance adds the entry to the collection, so entries that show no
                // difference must be removed again; Count then counts only differing accounts.
                if (!bi.IsDifferent()) balances.RemoveBalance(bi);
            }

            return balances.Count > 0 ? balances : null;
        }

        /// <summary>
        /// Replaces pipe-delimited codes found in the old-to-new list of TextbausteinAccessKuerzel,
        /// matching case-insensitively, and returns String.Empty for null or empty input. Example
        /// with a mapping "|X|" to "Y": for "a|X|b", the pipe at 1 opens a candidate and the pipe
        /// at 3 closes "|X|", which becomes "Y" to give "aYb". Scanning resumes at 2, finds no pipe
        /// and returns "aYb".
        /// </summary>
        public static string ModifyVbTextbausteinText(string textbausteinText)
        {
            if (string.IsNullOrEmpty(textbausteinText)) return String.Empty;

            string textbaustein = textbausteinText;
            var textbstAccessKuerzel = TextbausteinAccessKuerzel.GetList();

            // text counts the pipes handled, unt95 is the scan position, and last holds the
            // position of an opening pipe, or -1 when none is pending.
            int text = 0;
            int unt95 = 0;
            int last = -1;
            while (unt95 < textbaustein.Length)
            {
                unt95 = textbaustein.IndexOf("|", unt95);
                if (unt95 < 0) break;

                if (last < 0)	last = unt95;
                else
                {
                    // The candidate spans both pipes inclusive, so the list's old codes must
                    // include their delimiters.
                    string old = textbaustein.Substring(last, unt95 - last + 1);
                    string neu = null;
                    foreach (TextbausteinAccessKuerzel acckuerzel in textbstAccessKuerzel)
                    {
                        if (string.Equals(acckuerzel.KuerzelOld, old, StringComparison.OrdinalIgnoreCase))
                        {
                            neu = acckuerzel.KuerzelNew;
                            break;
                        }
                    }

                    if (neu != null)
                    {
                        textbaustein = textbaustein.Remove(last, unt95 - last + 1);
                        textbaustein = textbaustein.Insert(last, neu);
                        // Together with the increment below, scanning resumes just after the
                        // inserted text, so replacement text is never scanned again. Resetting
                        // last means the next pipe opens a new candidate.
                        unt95 = last + (neu.Length - 1);
                        last = -1;
                    }
                    else
                    {
                        // Without a match, the closing pipe is reused as the opener of the next
                        // candidate, so in "|a|X|" the pair "|a|" fails and "|X|" can still match.
                        last = unt95;
                    }
                }

                unt95++;
                text++;

                // At most 51 pipes are processed; codes after that are left unchanged.
                if (text > 50) break;
            }

            return textbaustein;
        }
    }
}
