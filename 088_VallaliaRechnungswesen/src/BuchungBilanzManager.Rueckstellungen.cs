/*
 * Builds or refreshes the year-end provision and receivable postings (BuchungBilanz) for one
 * client and fiscal year, deletes them again, reads the balances of the auto-transfer accounts,
 * and finds tax-deferral groups among postings. Each Set method takes the first existing posting
 * with its posting code and type, or creates a new one. It fills in the standard fields and
 * resolves the account and contra account, either by account function (searching first, then
 * importing from the Kanzleiarchiv) or from account ids stored on the fiscal year. It then runs
 * Berechnung and returns the posting, or returns null with an error text. RemoveRueckstellungen
 * deletes the postings of all six codes these methods produce, and AutoUmbuchungenChanged relies
 * on LoadAutoUmbKontenSalden for its balance check.
 */
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Core.Base;
using System;
using System.Collections.Generic;
using DrariRia;
using System.Data.Common;
using System.Linq;
using Vallalia.Messaging;
using Vallalia.DALC;

namespace Vallalia.Rechnungswesen
{
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
    {
        /// <summary>
        /// Books the provision with code KöStRückstellung, and the sign of value picks the
        /// direction. A negative value posts Soll on the KoerperschaftSteuern account. A value of
        /// zero or more posts Haben on the DrittAufwand account. Both directions use the
        /// KörperschaftRückstellung account as contra account. For example, -1500 gives Soll with
        /// Betrag 1500, +1500 gives Haben with Betrag 1500, and 0 takes the Haben branch with
        /// Betrag 0.
        /// </summary>
        private BuchungBilanz SetRueckstellungenSolmeRex(long mandantId, Wirtschaftsjahr wirtschaftsjahr, decimal value, BuchungBilanzTypen bilanzTyp, out string errorText)
        {
            // Only the first posting in the returned dictionary's enumeration is reused. A
            // repeated call therefore updates that posting instead of adding a second one, and any
            // further postings with the same code stay untouched.
            var bbList = new List<BuchungBilanz>(this.LoadBuchungenWithBuchungscode(mandantId, wirtschaftsjahr.Id, bilanzTyp, new List<Buchungscodes> { Buchungscodes.KöStRückstellung }).Values);
            BuchungBilanz bb = null;
            if (bbList.Count > 0)
                bb = bbList[0];

            // A new, empty posting is created only when no posting with this code exists yet for
            // the client, year and type.
            if (bb == null)
                bb = new BuchungBilanz();

            // Standardangaben
            bb.MandantId = mandantId;
            bb.WirtschaftsjahrId = wirtschaftsjahr.Id;
            bb.Buchungscode = Buchungscodes.KöStRückstellung;
            bb.Typ = bilanzTyp;
            bb.Zusatztext = "Körperschaftrückstellung";
            // Export is switched off only for Korrektur postings. Ergebnis and Bilanz postings are
            // marked for export.
            bb.SbExport = (bilanzTyp != BuchungBilanzTypen.Korrektur ? true : false);
            bb.Ueberleitungsart = BuchungUeberleitungsarten.AutoUeberleitung;
            // The document date is the last day of the fiscal year, and the same date is passed to
            // Berechnung at the end.
            bb.Belegdatum = wirtschaftsjahr.Endedatum;
            bb.BetragTyp = BuchungswertKennzeichen.Netto;

            // Konten finden
            var sachkontenMgr = this.Pool.GetManager<SachkontenManager>();

            long kontoId;
            long gKontoId;
            if (value < 0)
            {
                bb.SollHaben = SollHabenKennzeichen.Soll;
                // Every account lookup follows the same pattern: search by account function in the
                // given chart of accounts, import from the Kanzleiarchiv if nothing is found, then
                // take the first id. If both steps return nothing, the id is 0.
                var konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.KörperschaftRückstellung, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
                if (konten.Count == 0)
                    konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.KörperschaftRückstellung, wirtschaftsjahr.Kontenplan.Nummer);
                gKontoId = konten.Count > 0 ? konten[0] : 0;

                konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.KoerperschaftSteuern, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
                if (konten.Count == 0)
                    konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.KoerperschaftSteuern, wirtschaftsjahr.Kontenplan.Nummer);
                kontoId = konten.Count > 0 ? konten[0] : 0;
            }
            else
            {
                bb.SollHaben = SollHabenKennzeichen.Haben;
                var konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.KörperschaftRückstellung, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
                if (konten.Count == 0)
                    konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.KörperschaftRückstellung, wirtschaftsjahr.Kontenplan.Nummer);
                gKontoId = konten.Count > 0 ? konten[0] : 0;

                konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.DrittAufwand, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
                if (konten.Count == 0)
                    konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.DrittAufwand, wirtschaftsjahr.Kontenplan.Nummer);
                kontoId = konten.Count > 0 ? konten[0] : 0;
            }
            // Either id being 0 stops the method with an error text and a null result. By this
            // point the standard fields of a reused posting have already been overwritten in
            // memory.
            if (gKontoId == 0 || kontoId == 0)
            {
                errorText = "Konto oder Gegenkonto konnte nicht ermittelt werden.";
                return null;
            }
            bb.GKontoId = gKontoId;
            bb.KontoId = kontoId;
            // The amount is stored unsigned because SollHabenKennzeichen already carries the
            // direction.
            bb.Betrag = Math.Abs(value);

            // Berechnung runs only after the accounts, amount and direction are set, with the
            // fiscal year's end date as the reference date.
            this.Berechnung(bb, wirtschaftsjahr.Endedatum);
            errorText = null;
            return bb;
        }

        /// <summary>
        /// Books the provision with code SoliRückstellung, with the same sign rules as the KöSt
        /// provision and SolidaritaetsRueckstellung as contra account. The expense account falls
        /// back in steps. A negative value tries SolidaritaetszuschlagAufwand, then
        /// KoerperschaftSteuern. A value of zero or more tries SolidaritaetszuschlagDrittAufwand,
        /// then DrittAufwand.
        /// </summary>
        private BuchungBilanz SetRueckstellungenSoli(long mandantId, Wirtschaftsjahr wirtschaftsjahr, decimal value, BuchungBilanzTypen bilanzTyp, out string errorText)
        {
            var bbList = new List<BuchungBilanz>(this.LoadBuchungenWithBuchungscode(mandantId, wirtschaftsjahr.Id, bilanzTyp, new List<Buchungscodes> { Buchungscodes.SoliRückstellung }).Values);
            BuchungBilanz bb = null;
            if (bbList.Count > 0)
                bb = bbList[0];

            if (bb == null)
                bb = new BuchungBilanz();

            // Standardangaben
            bb.MandantId = mandantId;
            bb.WirtschaftsjahrId = wirtschaftsjahr.Id;
            bb.Buchungscode = Buchungscodes.SoliRückstellung;
            bb.Typ = bilanzTyp;
            bb.Zusatztext = "Solidaritätszuschlag / SolmeRex-Rückstellung";
            bb.SbExport = (bilanzTyp != BuchungBilanzTypen.Korrektur ? true : false);
            bb.Ueberleitungsart = BuchungUeberleitungsarten.AutoUeberleitung;
            bb.Belegdatum = wirtschaftsjahr.Endedatum;
            bb.BetragTyp = BuchungswertKennzeichen.Netto;

            // Konten finden
            var sachkontenMgr = this.Pool.GetManager<SachkontenManager>();

            long kontoId;
            long gKontoId;
            if (value < 0)
            {
                bb.SollHaben = SollHabenKennzeichen.Soll;
                var konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.SolidaritaetsRueckstellung, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
                if (konten.Count == 0)
                    konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.SolidaritaetsRueckstellung, wirtschaftsjahr.Kontenplan.Nummer);
                gKontoId = konten.Count > 0 ? konten[0] : 0;

                // If no dedicated solidarity-surcharge expense account is found or imported, the
                // lookup repeats with the KoerperschaftSteuern function, so the surcharge can land
                // on the corporate-tax expense account.
                konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.SolidaritaetszuschlagAufwand, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
                if (konten.Count == 0)
                    konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.SolidaritaetszuschlagAufwand, wirtschaftsjahr.Kontenplan.Nummer);
                // Falls einzelne Aufwandskonten nicht hinterlegt sind, normales Aufwandsskonto (KöSt) verwenden
                if (konten.Count == 0)
                {
                    konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.KoerperschaftSteuern, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
                    if (konten.Count == 0)
                        konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.KoerperschaftSteuern, wirtschaftsjahr.Kontenplan.Nummer);
                }
                kontoId = konten.Count > 0 ? konten[0] : 0;
            }
            else
            {
                bb.SollHaben = SollHabenKennzeichen.Haben;
                var konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.SolidaritaetsRueckstellung, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
                if (konten.Count == 0)
                    konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.SolidaritaetsRueckstellung, wirtschaftsjahr.Kontenplan.Nummer);
                gKontoId = konten.Count > 0 ? konten[0] : 0;

                konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.SolidaritaetszuschlagDrittAufwand, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
                if (konten.Count == 0)
                    konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.SolidaritaetszuschlagDrittAufwand, wirtschaftsjahr.Kontenplan.Nummer);
                // Same fallback for the positive branch: when no SolidaritaetszuschlagDrittAufwand
                // account exists, the general DrittAufwand account is used instead.
                if (konten.Count == 0)
                {
                    konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.DrittAufwand, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
                    if (konten.Count == 0)
                        konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.DrittAufwand, wirtschaftsjahr.Kontenplan.Nummer);
                }
                kontoId = konten.Count > 0 ? konten[0] : 0;
            }
            if (gKontoId == 0 || kontoId == 0)
            {
                errorText = "Konto oder Gegenkonto konnte nicht ermittelt werden.";
                return null;
            }
            bb.GKontoId = gKontoId;
            bb.KontoId = kontoId;
            bb.Betrag = Math.Abs(value);

            this.Berechnung(bb, wirtschaftsjahr.Endedatum);
            errorText = null;
            return bb;
        }

        /// <summary>
        /// Books the bonus posting with code Tantiemen. Its accounts are not searched by account
        /// function. They are the ids stored on the fiscal year, and each is loaded with
        /// CacheLoadKonto and checked. The expense account (TantiemeKontoAufwandId) is always the
        /// contra account. A negative value posts Soll on TantiemeKontoForderungId, and a value of
        /// zero or more posts Haben on TantiemeKontoRueckstellungId.
        /// </summary>
        private BuchungBilanz SetRueckstellungTantieme(long mandantId, Wirtschaftsjahr wirtschaftsjahr, decimal value, BuchungBilanzTypen bilanzTyp, out string errorText)
        {
            var bbList = new List<BuchungBilanz>(this.LoadBuchungenWithBuchungscode(mandantId, wirtschaftsjahr.Id, bilanzTyp, new List<Buchungscodes> { Buchungscodes.Tantiemen }).Values);
            BuchungBilanz bb = null;
            if (bbList.Count > 0)
                bb = bbList[0];

            if (bb == null)
                bb = new BuchungBilanz();

            // Standardangaben
            bb.MandantId = mandantId;
            bb.WirtschaftsjahrId = wirtschaftsjahr.Id;
            bb.Buchungscode = Buchungscodes.Tantiemen;
            bb.Typ = bilanzTyp;
            bb.Zusatztext = "Tantiemenverbuchung";
            bb.SbExport = (bilanzTyp != BuchungBilanzTypen.Korrektur ? true : false);
            bb.Ueberleitungsart = BuchungUeberleitungsarten.AutoUeberleitung;
            bb.Belegdatum = wirtschaftsjahr.Endedatum;
            bb.BetragTyp = BuchungswertKennzeichen.Netto;

            long kontoId;
            long gKontoId;
            if (value < 0)
            {
                bb.SollHaben = SollHabenKennzeichen.Soll;
                gKontoId = wirtschaftsjahr.TantiemeKontoAufwandId;
                var konto = CacheLoadKonto(gKontoId) as Sachkonto;
                // A missing or deleted account is treated as not set (id 0). A loaded, non-deleted
                // account without a number in the year's chart of accounts returns its own message.
                if (konto == null || konto.Geloescht || string.IsNullOrEmpty(konto.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer)))
                {
                    if (konto != null && !konto.Geloescht && string.IsNullOrEmpty(konto.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer)))
                    {
                        errorText = "Aufwandskonto hat laut Kontenplan des Wirtschaftsjahres keine Kontonummer gesetzt.";
                        return null;
                    }
                    gKontoId = 0;
                }

                // The receivable account goes through the same check as the expense account. A
                // loaded, non-deleted account without a number in the year's chart returns its own
                // message, and a missing or deleted account sets the id to 0.
                kontoId = wirtschaftsjahr.TantiemeKontoForderungId;
                var konto2 = CacheLoadKonto(kontoId) as Sachkonto;
                if (konto2 == null || konto2.Geloescht || string.IsNullOrEmpty(konto2.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer)))
                {
                    if (konto2 != null && !konto2.Geloescht && string.IsNullOrEmpty(konto2.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer)))
                    {
                        errorText = "Forderungenkonto hat laut Kontenplan des Wirtschaftsjahres keine Kontonummer gesetzt.";
                        return null;
                    }
                    kontoId = 0;
                }
                // If either account was missing or deleted, one combined message naming the
                // expense and receivable accounts is returned. It is only reached when neither
                // account produced its own number-missing message first.
                if (gKontoId == 0 || kontoId == 0)
                {
                    errorText = "Aufwandskonto oder Forderungenkonto sind im Wirtschaftsjahr nicht hinterlegt.";
                    return null;
                }
            }
            else
            {
                bb.SollHaben = SollHabenKennzeichen.Haben;
                gKontoId = wirtschaftsjahr.TantiemeKontoAufwandId;
                var konto = CacheLoadKonto(gKontoId) as Sachkonto;
                if (konto == null || konto.Geloescht || string.IsNullOrEmpty(konto.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer)))
                {
                    if (konto != null && !konto.Geloescht && string.IsNullOrEmpty(konto.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer)))
                    {
                        errorText = "Aufwandskonto hat laut Kontenplan des Wirtschaftsjahres keine Kontonummer gesetzt.";
                        return null;
                    }
                    gKontoId = 0;
                }

                // In the positive branch the provision account takes the place of the receivable
                // account, with the same checks and its own messages.
                kontoId = wirtschaftsjahr.TantiemeKontoRueckstellungId;
                var konto2 = CacheLoadKonto(kontoId) as Sachkonto;
                if (konto2 == null || konto2.Geloescht || string.IsNullOrEmpty(konto2.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer)))
                {
                    if (konto2 != null && !konto2.Geloescht && string.IsNullOrEmpty(konto2.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer)))
                    {
                        errorText = "Rückstellungskonto hat laut Kontenplan des Wirtschaftsjahres keine Kontonummer gesetzt.";
                        return null;
                    }
                    kontoId = 0;
                }
                if (gKontoId == 0 || kontoId == 0)
                {
                    errorText = "Aufwandskonto oder Rückstellungskonto sind im Wirtschaftsjahr nicht hinterlegt.";
                    return null;
                }
            }

            if (gKontoId == 0 || kontoId == 0)
            {
                errorText = "Konto oder Gegenkonto konnte nicht ermittelt werden.";
                return null;
            }
            bb.GKontoId = gKontoId;
            bb.KontoId = kontoId;
            bb.Betrag = Math.Abs(value);

            this.Berechnung(bb, wirtschaftsjahr.Endedatum);
            errorText = null;
            return bb;
        }

        /// <summary>
        /// Books the corporate-tax receivable with code KöStForderung. The direction is fixed to
        /// Soll whatever the sign of value, and the amount is stored unsigned. The contra account
        /// has function KoerperschaftSteuernforderung and the account has function
        /// KoerperschaftSteuern.
        /// </summary>
        private BuchungBilanz SetRueckstellungSolmeRexForderung(long mandantId, Wirtschaftsjahr wirtschaftsjahr, decimal value, BuchungBilanzTypen bilanzTyp, out string errorText)
        {
            var bbList = new List<BuchungBilanz>(this.LoadBuchungenWithBuchungscode(mandantId, wirtschaftsjahr.Id, bilanzTyp, new List<Buchungscodes> { Buchungscodes.KöStForderung }).Values);
            BuchungBilanz bb = null;
            if (bbList.Count > 0)
                bb = bbList[0];

            if (bb == null)
                bb = new BuchungBilanz();

            // Standardangaben
            bb.MandantId = mandantId;
            bb.WirtschaftsjahrId = wirtschaftsjahr.Id;
            bb.Buchungscode = Buchungscodes.KöStForderung;
            bb.Typ = bilanzTyp;
            // The text names the year before the fiscal year's end date: an end date in year N
            // produces N - 1 in the text.
            bb.Zusatztext = $"Köst-Forderung durch automatischen Verlustrücktrag nach {wirtschaftsjahr.Endedatum.Year - 1}";
            bb.SbExport = (bilanzTyp != BuchungBilanzTypen.Korrektur ? true : false);
            bb.Ueberleitungsart = BuchungUeberleitungsarten.AutoUeberleitung;
            bb.Belegdatum = wirtschaftsjahr.Endedatum;
            bb.BetragTyp = BuchungswertKennzeichen.Netto;

            // Konten finden
            var sachkontenMgr = this.Pool.GetManager<SachkontenManager>();

            // Soll is set before the account lookup, so it is already on a reused posting even if
            // the method then returns null.
            bb.SollHaben = SollHabenKennzeichen.Soll;
            var konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.KoerperschaftSteuernforderung, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
            if (konten.Count == 0)
                konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.KoerperschaftSteuernforderung, wirtschaftsjahr.Kontenplan.Nummer);
            long gKontoId = konten.Count > 0 ? konten[0] : 0;

            konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.KoerperschaftSteuern, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
            if (konten.Count == 0)
                konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.KoerperschaftSteuern, wirtschaftsjahr.Kontenplan.Nummer);
            long kontoId = konten.Count > 0 ? konten[0] : 0;

            if (gKontoId == 0 || kontoId == 0)
            {
                errorText = "Konto oder Gegenkonto konnte nicht ermittelt werden.";
                return null;
            }
            bb.GKontoId = gKontoId;
            bb.KontoId = kontoId;
            bb.Betrag = Math.Abs(value);

            this.Berechnung(bb, wirtschaftsjahr.Endedatum);
            errorText = null;
            return bb;
        }

        /// <summary>
        /// Books the solidarity-surcharge receivable with code SoliStForderung. The direction is
        /// fixed to Soll and the amount is stored unsigned. The contra account has function
        /// SolidaritaetszuschlagForderung. The account has function SolidaritaetszuschlagAufwand,
        /// falling back to KoerperschaftSteuern when that function yields no account.
        /// </summary>
        private BuchungBilanz SetRueckstellungSolzForderung(long mandantId, Wirtschaftsjahr wirtschaftsjahr, decimal value, BuchungBilanzTypen bilanzTyp, out string errorText)
        {
            var bbList = new List<BuchungBilanz>(this.LoadBuchungenWithBuchungscode(mandantId, wirtschaftsjahr.Id, bilanzTyp, new List<Buchungscodes> { Buchungscodes.SoliStForderung }).Values);
            BuchungBilanz bb = null;
            if (bbList.Count > 0)
                bb = bbList[0];

            if (bb == null)
                bb = new BuchungBilanz();

            // Standardangaben
            bb.MandantId = mandantId;
            bb.WirtschaftsjahrId = wirtschaftsjahr.Id;
            bb.Buchungscode = Buchungscodes.SoliStForderung;
            bb.Typ = bilanzTyp;
            // As in the KöSt receivable, the year in the text is the end date's year minus one.
            bb.Zusatztext = $"Köst/Solz-Forderung durch automatischen Verlustrücktrag nach {wirtschaftsjahr.Endedatum.Year - 1}";
            bb.SbExport = (bilanzTyp != BuchungBilanzTypen.Korrektur ? true : false);
            bb.Ueberleitungsart = BuchungUeberleitungsarten.AutoUeberleitung;
            bb.Belegdatum = wirtschaftsjahr.Endedatum;
            bb.BetragTyp = BuchungswertKennzeichen.Netto;

            // Konten finden
            var sachkontenMgr = this.Pool.GetManager<SachkontenManager>();

            bb.SollHaben = SollHabenKennzeichen.Soll;
            var konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.SolidaritaetszuschlagForderung, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
            if (konten.Count == 0)
                konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.SolidaritaetszuschlagForderung, wirtschaftsjahr.Kontenplan.Nummer);
            long gKontoId = konten.Count > 0 ? konten[0] : 0;

            konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.SolidaritaetszuschlagAufwand, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);

            if (konten.Count == 0)
                konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.SolidaritaetszuschlagAufwand, wirtschaftsjahr.Kontenplan.Nummer);

            // Falls einzelne Aufwandskonten nicht hinterlegt sind, normales Aufwandskonto (KöSt) verwenden
            if (konten.Count == 0)
            {
                konten = sachkontenMgr.FindKontoIdWithFunction(mandantId, Kontenfunktionen.KoerperschaftSteuern, wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.KanzleiarchivFindenImportieren);
                if (konten.Count == 0)
                    konten = sachkontenMgr.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, Kontenfunktionen.KoerperschaftSteuern, wirtschaftsjahr.Kontenplan.Nummer);
            }

            long kontoId = konten.Count > 0 ? konten[0] : 0;

            if (gKontoId == 0 || kontoId == 0)
            {
                errorText = "Konto oder Gegenkonto konnte nicht ermittelt werden.";
                return null;
            }
            bb.GKontoId = gKontoId;
            bb.KontoId = kontoId;
            bb.Betrag = Math.Abs(value);

            this.Berechnung(bb, wirtschaftsjahr.Endedatum);
            errorText = null;
            return bb;
        }

        /// <summary>
        /// Deletes the postings of all six provision and receivable codes for the client and year,
        /// covering the Ergebnis and Korrektur types. Postings of type Bilanz with these codes are
        /// not loaded and stay in place. If the client cannot be loaded, the method returns without
        /// doing anything.
        /// </summary>
        public void RemoveRueckstellungen(long mandantId, Wirtschaftsjahr wirtschaftsjahr)
        {
            var mandant = this.Pool.GetManager<MandantManager>().LoadMandant<Mandant>(mandantId);
            if (mandant == null)
                return;

            var buchungCodes = new List<Buchungscodes> { Buchungscodes.GewStRückstellung, Buchungscodes.KöStRückstellung, Buchungscodes.SoliRückstellung, Buchungscodes.Tantiemen, Buchungscodes.SoliStForderung, Buchungscodes.KöStForderung };

            var bbList = new List<BuchungBilanz>();
            bbList.AddRange(this.LoadBuchungenWithBuchungscode(mandantId, wirtschaftsjahr.Id, BuchungBilanzTypen.Ergebnis, buchungCodes).Values);
            bbList.AddRange(this.LoadBuchungenWithBuchungscode(mandantId, wirtschaftsjahr.Id, BuchungBilanzTypen.Korrektur, buchungCodes).Values);

            // RemoveBuchungBilanz is only called when at least one matching posting was found.
            if (bbList.Count > 0)
                this.RemoveBuchungBilanz(bbList);
        }

        /// <summary>
        /// Lädt die Salden der Autoumbuchungskonten aus den Konten-Werten.
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="wirtschaftsjahr"></param>
        /// <param name="typ"></param>
        /// <param name="autoUmbKontenIdList"></param>
        /// <returns>
        /// Dictionary mit Key=KontoID und Value=Kontosaldo. Die Liste enthält als Key alle Konten-IDs die im Parameter "autoUmbKontenIdList" übergeben wurden. 
        /// Wurden in den Konten-Werten für IDs aus dem Parameter "autoUmbKontenIdList" keine Konten-Werte gefunden dann wird für dies ID 0 in die Liste eingetragen.
        /// </returns>
        private Dictionary<long, decimal> LoadAutoUmbKontenSalden(long mandantId, Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ, List<long> autoUmbKontenIdList)
        {
            // Maps the posting type to a KontenwertArt: Ergebnis to Netto, Korrektur to
            // Endkorrektur, Bilanz to Bilanz. For any other type the empty dictionary is returned
            // before any id is added.
            var result = new Dictionary<long, decimal>();

            // Kontenwertart zum Bilanztyp ermitteln
            KontenwertArt kontenwertArt = 0;
            if (typ == BuchungBilanzTypen.Ergebnis)
                kontenwertArt = KontenwertArt.Netto;
            else if (typ == BuchungBilanzTypen.Korrektur)
                kontenwertArt = KontenwertArt.Endkorrektur;
            else if (typ == BuchungBilanzTypen.Bilanz)
                kontenwertArt = KontenwertArt.Bilanz;

            // The value 0 marks that none of the three types matched.
            if (kontenwertArt == 0)
                return result;

            var kontenwerte = new Dictionary<long, Kontowert>();
            // The account values are only queried when the id list is not empty. Otherwise the
            // loop below runs over nothing and the result stays empty.
            if (autoUmbKontenIdList.Count > 0)
                kontenwerte = GetManager<KontenwertManager>().LoadKontenwerte(autoUmbKontenIdList, mandantId, wirtschaftsjahr.Id, kontenwertArt, KontenTypen.Sachkonto);
            foreach (var kontoId in autoUmbKontenIdList)
            {
                // Duplicate ids in the input collapse to one key. Any id without a stored account
                // value gets balance 0. For example, ids 7, 7 and 9 with only 9 stored at 120 give
                // {7: 0, 9: 120}.
                if (!result.ContainsKey(kontoId))
                    result.Add(kontoId, 0);

                decimal saldo = 0;
                if (kontenwerte.TryGetValue(kontoId, out var kontowert))
                    saldo = kontowert.Saldo;

                result[kontoId] = saldo;
            }

            return result;
        }

        /// <summary>
        /// Prüft ob sich die AutoUmbuchungen im Vergleich zu den gebuchten Autoumbuchungen geändert haben
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="wirtschaftsjahr"></param>
        /// <param name="typ"></param>
        /// <returns></returns>
        public bool AutoUmbuchungenChanged(long mandantId, Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ)
        {
            // The auto-transfer accounts are the keys of the dictionary FindAutoUmbKonten returns
            // for the fiscal year's end date. Their balances are then read for the requested
            // posting type.
            var autoUmbKontenIdList = this.Pool.GetManager<BuchungBilanzManager>().FindAutoUmbKonten(mandantId, wirtschaftsjahr.Endedatum);
            var autoUmbKonten = LoadAutoUmbKontenSalden(mandantId, wirtschaftsjahr, typ, new List<long>(autoUmbKontenIdList.Keys));

            // The method returns true as soon as one balance is non-zero. It returns false when
            // all balances are zero, when there are no such accounts, or when the type has no
            // KontenwertArt mapping.
            foreach (var autoUmbKonto in autoUmbKonten)
            {
                if (autoUmbKonto.Value != 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Prüft ob Steuerausgleichsposten mit anderen Steuerabgrenzungsposten verbunden sind.
        /// z.B. Aufwand 5% -> 1% -> 1% - wenn 5% geprüft werden soll, werden die beiden Ids zu denen eine Verbindung besteht zurückgegeben.
        /// </summary>
        /// <param name="buchungIds">
        ///    Bilanzbuchungs-ids die auf eine Verbindung zu Steuerabgrenzungsposten geprüft werden sollen.</param>
        /// <param name="searchOnlyASAusloeser">
        ///     false - wenn die Suche auch bei der Buchung gestartet werden soll, welche die Steuerabgrenzung ausgelöst hat.
        ///     true - wenn die Suche nur bei Buchungen die Steuerabgrenzung auslösen gestartet werden soll.
        /// </param>
        /// <returns>
        /// Key -> Buchung welche die Steuerabgrenzung ausgelöst hat.
        /// Value -> (Key -> Buchung welche mit Steuerabgrenzung verbunden ist.
        ///           Value -> Liste von Buchungs-ids die zu Steuerabgrenzung gehören.)
        /// </returns>
        public Dictionary<long, KeyValuePair<long, List<long>>> IsSteuerabgrenzungVerbund(IEnumerable<long> buchungIds, bool searchOnlyASAusloeser)
        {
            // A null or empty input returns an empty result without querying the database.
            if (buchungIds == null || !buchungIds.Any())
                return new Dictionary<long, KeyValuePair<long, List<long>>>();

            // Duplicates are removed because the ids are inserted into the SQL and also drive the
            // result loop. The sequence is enumerated lazily and several times after this point.
            buchungIds = buchungIds.Distinct();
            var steuerAbgrenzungen = new Dictionary<long, List<long>>();

            // Mit der ersten Query holen wir alle ASBuchungen.
            var sql = string.Format(@"
SELECT buchunghauptid, buchungunterid 
FROM buchungmultibase
WHERE geloescht = FALSE AND art = {0} AND buchunghauptid IN ({1})", (int)BuchungMultiArt.Steuerabgrenzung, VallaliaDbUtils.JoinCollection(buchungIds));
            // Unless the search is limited to triggering postings, a UNION adds every link of each
            // group whose main posting has one of the given ids as a sub posting. Passing a sub
            // posting id therefore returns its whole group, and UNION drops rows that both queries
            // return.
            if (!searchOnlyASAusloeser)
            {
                sql = string.Format(@"
{0}

UNION

SELECT buchunghauptid, buchungunterid 
FROM buchungmultibase
WHERE geloescht = FALSE AND art = {1} AND buchunghauptid IN 
(
    SELECT buchunghauptid FROM buchungmultibase WHERE geloescht = FALSE AND art = {2} AND buchungunterid IN ({3})
)",
sql, (int)BuchungMultiArt.Steuerabgrenzung, (int)BuchungMultiArt.Steuerabgrenzung, VallaliaDbUtils.JoinCollection(buchungIds));
            }

            using (var dr = VallaliaDataConnector.ExecuteReader(Connection, sql))
            {
                while (dr.Read())
                {
                    long hauptId = VallaliaSQLValues.GetLong(dr, 0);
                    long unterId = VallaliaSQLValues.GetLong(dr, 1);

                    // Rows are grouped into a list of sub ids per main id, with duplicate sub ids
                    // skipped.
                    if (!steuerAbgrenzungen.TryGetValue(hauptId, out var unterIdList))
                        steuerAbgrenzungen.Add(hauptId, unterIdList = new List<long>());
                    if (!unterIdList.Contains(unterId))
                        unterIdList.Add(unterId);
                }
            }

            // Danach exakt die Buchungen suchen, die zu den übergebenen Buchungen gehören.
            var results = new Dictionary<long, KeyValuePair<long, List<long>>>();
            // Each requested id is mapped to the first group where it is either the main posting
            // or one of the sub postings. When nothing matches, FirstOrDefault returns a default
            // pair with Key 0, and the id is left out of the result. For example, a group with
            // main posting 10 and subs 11 and 12, queried for 11 with searchOnlyASAusloeser false,
            // yields 11 → (10, [11, 12]). With true, 11 yields nothing because only main ids were
            // queried.
            foreach (var bbId in buchungIds)
            {
                if(!results.ContainsKey(bbId))
                {
                    var pair = steuerAbgrenzungen.FirstOrDefault(x => x.Key == bbId || x.Value.Contains(bbId));
                    // ToList hands each result entry its own list instead of the list kept in the
                    // grouping dictionary.
                    if(pair.Key > 0)
                        results.Add(bbId, new KeyValuePair<long, List<long>>(pair.Key, pair.Value.ToList()));
                }
            }

            return results;
        }
    }
}
