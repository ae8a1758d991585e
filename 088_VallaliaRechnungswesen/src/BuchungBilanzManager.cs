/*
 * Checks a BuchungBilanz and its Teilbuchungen for errors and returns German error texts, with an
 * empty list meaning no error was found. Validate first rejects bookings that other processes
 * created, recognised by Buchungscode or Quelle, and rejects any booking while an UStVA second
 * activation runs for its Mandant. It then fills in missing Konto and Wirtschaftsjahr references
 * from the caches without touching the Changed flags. After that it runs the field, date, USt-Id,
 * account, Kostenstelle and currency checks, then the cross-Mandant Verrechnung check, Berechnung,
 * and the Teilbuchung, EB/JVZ, OSS and UStVA checks. Two instance dictionaries cache a per-Mandant
 * UStVA lookup and a per-Wirtschaftsjahr Fibu lookup, so repeated validations skip the database
 * query.
 */
using Vallalia.AuthLib;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.DALC;
using Vallalia.Fibu.Buchungstemplates;
using Vallalia.Rechnungswesen.Buchen.Buchungen;
using Vallalia.Rechnungswesen.Enums;
using Vallalia.Rechnungswesen.Guv;
using Vallalia.Rechnungswesen.Properties;
using Vallalia.Rechnungswesen.Saldenliste;
using Vallalia.Rechnungswesen.Sondermeldungen;
using Vallalia.Rechnungswesen.Waehrungen;
using DrariRia;
using Vallalia.Steuern;
using Vallalia.Steuern.UStVA;
using Vallalia.Steuern.UStVA.SaveData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Kontext für die Buchungs Validierung
    /// </summary>
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
    {
        /// <summary>
        /// Public constant text; because it is a const, other assemblies that use it compile its
        /// value into their own code.
        /// </summary>
        public const string ZusatztextAutomatischeUmbuchung = "Automatische Umbuchung";
        /// <summary>
        /// Indicates a possibly faulty field in the current buchung validation, e.g. netto above etc.
        /// </summary>
        public event EventHandler<ValidationFaultyFieldEventArgs> ValidationFaultyField;
        /// <summary>
        /// Ein OSSGenerator enthält Zusatzinformationen zu den OSS Lieferungen und Leistungen dieses Mandaten (z.B. Steuersatz)
        /// </summary>
        internal OSSGenerator ValidationOSSGenerator { get; set; }
        /// <summary>
        /// Allgemeine Überprüfung der Eingaben in der Buchungsmaske
        /// Die Prüfung aller Buchungswerte erfolgt innerhalb des
        /// BuchungsManagers. Die Überprüfung der Controls in der UI erfolgt nur als visuelles Feedback!
        /// </summary>
        /// <returns>Eine (leere) Textliste aller gefundenen Fehler.</returns>
        public List<string> Validate(BuchungBilanz buchung, DateTime berechnungsStichtag)
        {
            // Shortest overload: validates without mask settings and with both USt-Id checks
            // switched on.
            return Validate(buchung, null, berechnungsStichtag);
        }

        /// <summary>
        /// Passes the settings on and switches both USt-Id checks on (checkUStId and checkUStIdSts
        /// true).
        /// </summary>
        public List<string> Validate(BuchungBilanz buchung, BuchungMaskeSettings settings, DateTime berechnungsStichtag)
        {
            // Delegates to the full overload, where all of the validation happens.
            return Validate(buchung, settings, berechnungsStichtag, true, true);
        }

        /// <summary>
        /// Full validation. checkUStId false skips the USt-Id check entirely, and checkUStIdSts
        /// decides whether the Steuerschlüssel can also make an USt-Id mandatory.
        /// berechnungsStichtag is passed only to Berechnung.
        /// </summary>
        public List<string> Validate(BuchungBilanz buchung, BuchungMaskeSettings settings, DateTime berechnungsStichtag, bool checkUStId, bool checkUStIdSts)
        {
            // A null booking is a caller error and throws rather than returning an error list.
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }

            // Each Buchungscode and Quelle rule below returns a list with exactly one entry as
            // soon as it matches. Only the first matching rule is reported, and generated bookings
            // never reach the field checks.
            List<string> fehler = new List<string>();

            // check automatische Umbuchung
            if (buchung.Buchungscode == Buchungscodes.BilanzJVZUmbuchung)
            {
                // Bookings carrying this code come from the automatic JVZ Umbuchung and are locked
                // against correction.
                fehler.Add("Buchungen, die aus automatischen Umbuchungen übernommen wurden, können nur gelöscht, aber nicht korrigiert werden!");
                return fehler;
            }
            // check ergebnisverteilung Buchungen
            if (buchung.Buchungscode == Buchungscodes.Ergebnisverteilung)
            {
                fehler.Add("Buchungen, die aus der Ergebnisverteilung übernommen wurden, können nur gelöscht, aber nicht korrigiert werden!");
                return fehler;
            }
            // check Buchungen aus der Jahres - AfA
            if (buchung.Buchungscode == Buchungscodes.Jahres_AfA || buchung.Buchungscode == Buchungscodes.JahresAbschreibung)
            {
                fehler.Add("Jahres - AfA Buchungen können nur gelöscht, aber nicht korrigiert werden!");
                return fehler;
            }
            // check Buchungen aus der Gewerbesteuerberechnung
            if (buchung.Buchungscode == Buchungscodes.GewSt)
            {
                fehler.Add("Buchungen, die aus der Gewerbesteuerberechnung übernommen wurden, können nur gelöscht, aber nicht korrigiert werden!");
                return fehler;
            }
            // check Buchungen aus der Körperschaftsteuerberechnung
            if (buchung.Buchungscode == Buchungscodes.Ktst)
            {
                fehler.Add("Buchungen, die aus der Körperschaftsteuerberechnung übernommen wurden, können nur gelöscht, aber nicht korrigiert werden!");
                return fehler;
            }
            if (buchung.Buchungscode == Buchungscodes.KtstSolz)
            {
                fehler.Add("Buchungen, die aus der Körperschaftsteuerberechnung-Solz übernommen wurden, können nur gelöscht, aber nicht korrigiert werden!");
                return fehler;
            }
            if (buchung.Buchungscode == Buchungscodes.KtstTantieme)
            {
                fehler.Add("Buchungen, die aus der Körperschaftsteuerberechnung-Tantieme übernommen wurden, können nur gelöscht, aber nicht korrigiert werden!");
                return fehler;
            }
            // check Buchungen aus der Datenübernahme Vorprogramm
            if (buchung.Buchungscode == Buchungscodes.Fibu_Bilanz ||
                buchung.Buchungscode == Buchungscodes.Fibu_Guv ||
                buchung.Buchungscode == Buchungscodes.Pool_Bilanz ||
                buchung.Buchungscode == Buchungscodes.Pool_Guv)
            {
                // The four Vorprogramm import codes share one message. ValidateBilanzEbJvz also
                // exempts exactly these four codes.
                fehler.Add("Buchungen aus der Datenübernahme Vorprogramm können nicht bearbeitet werden. Bitte nehmen Sie die Änderung im Vorprogramm vor!");
                return fehler;
            }
            // check Buchungen aus der Schuldzinsen Berechnung
            if (buchung.Buchungscode == Buchungscodes.Schuldzinsen)
            {
                fehler.Add("Schuldzinsen Buchungen können nur gelöscht, aber nicht korrigiert werden!");
                return fehler;
            }
            // check Buchungen aus der latenten Steuer Berechnung
            if (buchung.Buchungscode == Buchungscodes.LatenteSteuern_Tantieme || 
                buchung.Buchungscode == Buchungscodes.LatenteSteuern_SOLZ ||
                buchung.Buchungscode == Buchungscodes.LatenteSteuern_Ertrag)
            {
                fehler.Add("Latente Steuern Buchungen können nur gelöscht, aber nicht korrigiert werden!");
                return fehler;
            }
            // check Buchungen aus der Konsolidierung
            if (buchung.Buchungscode == Buchungscodes.Konsolidierung)
            {
                fehler.Add("Buchungen aus der Konsolidierung können nicht bearbeitet werden. Bitte nehmen Sie die Änderung beim Konsolidierungsmandanten vor!");
                return fehler;
            }

            if (buchung.Buchungscode == Buchungscodes.UebernahmeVallaliaMandantenSaldo)
            {
                fehler.Add("Buchungen aus 'Übernahme vallalia.fibu/vallalia.abschluss eines Mandanten' können nicht bearbeitet werden. Bitte nehmen Sie die Änderung beim Mandanten vor!");
                return fehler;
            }

            if (buchung.Buchungscode == Buchungscodes.AbgrenzungPasiv || buchung.Buchungscode == Buchungscodes.AbgrenzungAktiv)
            {
                fehler.Add("Abgrenzungsbuchungen können nicht bearbeitet werden!");
                return fehler;
            }

            // This rule uses Typ and Quelle together: only Finanzbuchhaltung bookings imported
            // from the pool are blocked, whatever their Buchungscode.
            if (buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung && buchung.Quelle == Buchungsquellen.ImportPool)
            {
                fehler.Add("Diese Buchung stammt aus der Datenübernahme Vorprogramm und kann nicht korrigiert oder gelöscht werden!");
                return fehler;
            }

            // Überprüfung auf Buchungen aus der UstVA
            if(buchung.Id > 0 && buchung.Quelle == Buchungsquellen.UistVa)
            {
                // Only saved bookings (Id > 0) from the UStVA Verbuchung are blocked. A new
                // booking with this Quelle and Id 0 continues to the checks below.
                fehler.Add("Diese Buchung stammt aus der autom. Verbuchung der UStVA und kann nur gelöscht, aber nicht korrigiert werden!");
                return fehler;
            }

            // The result of the UStVA second-activation lookup is cached per MandantId. Later
            // validations for the same Mandant on this manager reuse the stored tuple and do not
            // ask UStVASecondManager again.
            if (!this.validateUStVASecondActivation.TryGetValue(buchung.MandantId, out var usVACheck))
            {
                var leadMa = Pool.GetManager<UStVASecondManager>();
                // The tuple holds (running, message). When the activation runs, its error text
                // becomes the single validation error.
                if (leadMa.IsUStVASecondActivationRunning(buchung.MandantId, out var error))
                {
                    usVACheck = (true, error);
                }
                else
                {
                    usVACheck = (false, null);
                }
                // Both outcomes are cached, including "not running" (false, null), so a negative
                // answer is not queried again either.
                this.validateUStVASecondActivation.Add(buchung.MandantId, usVACheck);
            }

            // Item1 true means an activation is running. The booking is then rejected with the
            // cached message and no further checks run.
            if (usVACheck.Item1)
            {
                fehler.Add(usVACheck.Item2);
                return fehler;
            }

            // Wirtschaftsjahr ermitteln falls noch nicht gesetzt
            if (buchung.Wirtschaftsjahr == null && buchung.WirtschaftsjahrId > 0)
            {
                // Changed is saved and restored around loading the Wirtschaftsjahr, so filling a
                // navigation reference does not mark the booking as edited.
                bool changed = buchung.Changed;
                if (buchung.Wirtschaftsjahr == null)
                {
                    buchung.Wirtschaftsjahr = CacheLoadWirtschaftsjahr(buchung.WirtschaftsjahrId);
                }
                buchung.Changed = changed;
            }
            // A booking still has no Wirtschaftsjahr when WirtschaftsjahrId is 0 or the cache
            // lookup returned null. Validation ends there, because later checks read
            // Wirtschaftsjahr directly.
            if (buchung.Wirtschaftsjahr == null)
            {
                fehler.Add("Bei der Buchung wurde kein Wirtschaftsjahr angegeben.");
                return fehler;
            }

            // Konten nachladen, falls noch nicht mitgeladen (z.B. bei Bearbeitung aus der Splittung oder Korrektur einer Dauerbuchung)
            List<BuchungBilanzBase> allTheBookings = new List<BuchungBilanzBase>();
            // Whichever branch runs, the Hauptbuchung comes first, followed by each Teilbuchung,
            // so every one of them gets its references loaded.
            if (buchung.Teilbuchungen.Count == 0)
            {
                allTheBookings.Add(buchung);
            }
            else
            {
                allTheBookings.Add(buchung);
                foreach (var teil in buchung.Teilbuchungen)
                {
                    allTheBookings.Add(teil);
                }
            }
            foreach (var book in allTheBookings)
            {
                // As above, Changed is restored after loading, so only real edits count as
                // changes. Konto and GKonto are loaded only when their id is positive and the
                // reference is still null.
                bool changed = book.Changed;
                if (book.Konto == null && book.KontoId > 0)
                {
                    book.Konto = CacheLoadKonto(book.KontoId);
                }
                if (book.GKonto == null && book.GKontoId > 0)
                {
                    book.GKonto = CacheLoadKonto(book.GKontoId);
                }
                if (book.Wirtschaftsjahr == null)
                {
                    book.Wirtschaftsjahr = CacheLoadWirtschaftsjahr(book.WirtschaftsjahrId);
                }
                book.Changed = changed;
            }

            // Ermitteln der Werte für die UstVAMinderung für die Überprüfung auf eine Minderung in der UstVAKorrektur (validateProperties) und der Dauerbuchunsgprüfung auf eine Minderung im Rahmen der UstVAKorrektur (berechnung)
            if (buchung.Id > 0 && !(buchung.IsDauerbuchungOrRechnungsabgrenzung()))
            {
                // The Minderung values are loaded only for saved bookings that are neither
                // Dauerbuchung nor Rechnungsabgrenzung. They are reloaded when the Hauptbuchung or
                // any Teilbuchung has not yet loaded them.
                if (!buchung.UStVAMinderungLoaded || buchung.Teilbuchungen.Any(x => !x.UStVAMinderungLoaded))
                {
                    LoadUStVAMinderungen<BuchungBilanz>(new BuchungBilanz[] { buchung });
                }
            }

            // Pflichtfelder/Properties überprüfen
            fehler.AddRange(ValidateProperties(buchung, settings));

            // Überprüfung ob Eingang und Leistungsdatum vergessen wurden
            fehler.AddRange(ValidateLeistungsdatumRechnungseingang(buchung));

            // USt-Id überprüfen
            if (checkUStId && !ValidateUStId(buchung, checkUStIdSts, out string error2))
            {
                // The out error of each check is added only when that check returns false, so the
                // list holds no null entries from these checks.
                fehler.Add(error2);
            }

            // Konto und GKonto von der Funktion prüfen
            if (!ValidateKontenFunktionen(buchung, settings, out string error3))
            {
                // The checks from here down to the currency check all run and collect their
                // messages, so the user sees every field problem at once instead of one at a time.
                fehler.Add(error3);
            }
            // Konto und GKonto muss im Gültigkeitszeitraum sein
            if (!ValidateKontoGueltigAbBis(buchung, settings, out string error4))
            {
                fehler.Add(error4);
            }
            // Wenn Konto oder GKonto Kostenstellenpflicht haben
            if (!ValidateKostenstelle(buchung, settings, out string error5))
            {
                fehler.Add(error5);
            }
            // Fremdwährungsbuchung ist nur für Personenkonten
            if (!ValidateFremdwaehrungsbuchung(buchung, out string error6))
            {
                fehler.Add(error6);
            }
            // Any error so far stops validation before the cross-Mandant check and Berechnung, so
            // those only run on an otherwise valid booking.
            if (fehler.Count > 0)
            {
                return fehler;
            }
            // Wenn es um Buchungen geht die mit einer Buchung des anderen Mandanten verbunden ist
            fehler.AddRange(ValidateMultiBuchungVerrechnung(buchung));
            // Errors from the Verrechnung booking of the other Mandant also stop validation before
            // this booking's own Berechnung.
            if (fehler.Count > 0)
            {
                return fehler;
            }

            // Für die Datenintegrität Berechnung(buchung) muss am Ende stehen
            BerechnungResults berechnungsErgebnis = Berechnung(buchung, berechnungsStichtag);
            // Only None (no error found) counts as success. Every other result is turned into one
            // or more error texts.
            if (berechnungsErgebnis != BerechnungResults.None)
            {
                // One BerechnungResults value can turn into several texts, so they are added as a
                // range.
                fehler.AddRange(GetBerechnungErrorTexte(berechnungsErgebnis));
            }

            // Überprüfung der Buchung mit Teilbuchungen
            if (buchung.Teilbuchungen.Count > 0 && buchung.BetragTeilbuchungen != buchung.Betrag)
            {
                // The sum is compared exactly against Betrag. For example, Betrag 100 with
                // Teilbuchungen 60 and 30 gives 90 ≠ 100 and produces this error.
                fehler.Add("Bei Buchungen mit Teilbuchungen muss die Summe der Teilbuchungen den Gesamtbetrag der Hauptbuchung ergeben.");
                // Reports the Betrag field as faulty through OnValidationFaultyField, so the mask
                // can mark it in addition to showing the text.
                OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, BuchungMaskeControlFields.Betrag));
            }
            // Runs after Berechnung. Its message, if any, is added next to any Berechnung errors
            // rather than replacing them.
            if (!ValidateBilanzEbJvz(buchung, settings, out string error1))
            {
                fehler.Add(error1);
            }
            // The OSS and UStVA checks always run at this point and their results are appended. An
            // empty list from both leaves fehler unchanged.
            fehler.AddRange(ValidateSondermeldungOSS(buchung, settings));
            fehler.AddRange(ValidateUStVASecond(buchung));
            return fehler;
        }

        /// <summary>
        /// Decides for each booking whether an USt-Id (IdNummerBinnenmarkt) is required, and if so
        /// whether it is valid; if not required, it must be empty. The first failing booking sets
        /// error and returns false.
        /// </summary>
        public virtual bool ValidateUStId(BuchungBilanz hauptbuchung, bool checkSts, out string error)
        {
            // error stays null on every successful return.
            error = null;
            // Dauerbuchungen and Rechnungsabgrenzungen are not checked at all.
            if (hauptbuchung.IsDauerbuchungOrRechnungsabgrenzung())
            {
                return true;
            }

            // Mandant and Wirtschaftsjahr are loaded into local variables only. Unlike Validate,
            // this method does not assign them back to the booking.
            var mandant = hauptbuchung.Mandant;
            if (mandant == null && hauptbuchung.MandantId > 0)
            {
                mandant = CacheLoadMandant(hauptbuchung.MandantId);
            }
            if (mandant == null)
            {
                error = "Bei der Buchung wurde kein Mandant angegeben.";
                return false;
            }
            // The Wirtschaftsjahr of the Hauptbuchung supplies the KontenplanId for the
            // Steuerschlüssel lookup of every Teilbuchung.
            var wirtschaftsjahr = hauptbuchung.Wirtschaftsjahr;
            if (wirtschaftsjahr == null && hauptbuchung.WirtschaftsjahrId > 0)
            {
                wirtschaftsjahr = CacheLoadWirtschaftsjahr(hauptbuchung.WirtschaftsjahrId);
            }
            if (wirtschaftsjahr == null)
            {
                error = "Bei der Buchung wurde kein Wirtschaftsjahr angegeben.";
                return false;
            }

            List<BuchungBilanzBase> allTheBookings = new List<BuchungBilanzBase>();
            // Unlike Validate, this checks only the Teilbuchungen when any exist, and the
            // Hauptbuchung itself only when it has none.
            if (hauptbuchung.Teilbuchungen.Count == 0)
            {
                allTheBookings.Add(hauptbuchung);
            }
            else
            {
                allTheBookings.AddRange(hauptbuchung.Teilbuchungen);
            }
            // A booking without Konto or GKonto id is skipped. So is one whose accounts cannot be
            // loaded.
            foreach (var buchung in allTheBookings)
            {
                // Diese Prüfung wird nur durchgeführt wenn Konto und Gegenkonto vorhanden sind
                if (buchung.KontoId != 0 && buchung.GKontoId != 0)
                {
                    var konto = buchung.Konto;
                    if (konto == null)
                    {
                        konto = CacheLoadKonto(buchung.KontoId);
                    }
                    var gkonto = buchung.GKonto;
                    if (gkonto == null)
                    {
                        gkonto = CacheLoadKonto(buchung.GKontoId);
                    }
                    if (konto != null && gkonto != null)
                    {
                        var sachkonto = konto as Sachkonto;
                        var gsachkonto = gkonto as Sachkonto;
                        var personenkonto = konto as Personenkonto;
                        var gpersonenkonto = gkonto as Personenkonto;
                        // If either side is an EB-Vortrag account, or has the
                        // EB_VortragWiederAufloesungEigenkapitalverrechnung function, the whole
                        // method returns true at once. Any remaining Teilbuchungen are then not
                        // examined.
                        if (sachkonto?.IsEbVortragKonto == true || sachkonto != null && sachkonto.Funktion == Kontenfunktionen.EB_VortragWiederAufloesungEigenkapitalverrechnung ||
                            gsachkonto?.IsEbVortragKonto == true || gsachkonto != null && gsachkonto.Funktion == Kontenfunktionen.EB_VortragWiederAufloesungEigenkapitalverrechnung)
                        {
                            return true;
                        }

                        // When checkSts is false the data stays null, and the Kreditor rule
                        // further down never applies.
                        ISteuerschluesseldaten steuerschluesseldaten = null;
                        if (checkSts)
                        {
                            var steuerschluessel = buchung.Steuerschluessel;
                            if (steuerschluessel == null && buchung.SteuerschluesselId > 0)
                            {
                                steuerschluessel = CacheLoadSteuerschluesselById(buchung.SteuerschluesselId);
                            }
                            // The Steuerschlüssel data is chosen by the tax date of the booking
                            // and the Kontenplan of the Wirtschaftsjahr. A missing Steuerschlüssel
                            // yields null data.
                            steuerschluesseldaten = steuerschluessel?.FindDatenWithPlanId(BuchungBilanz.GetDatumBuchungSteuer(buchung), wirtschaftsjahr.KontenplanId);
                        }

                        // result true means an USt-Id is required. It is set by the
                        // account-function rule, which works the same whichever side holds the
                        // account, or by the Steuerschlüssel rule.
                        var result = false;
                        // Rule one: one side is a Sachkonto with one of the three automatic
                        // Verrechnung functions. The other side must be a SachFibu Personenkonto
                        // or any Sachkonto.
                        if (sachkonto != null
                            && (sachkonto.Funktion == Kontenfunktionen.AutomatischeVerrechnung_Dauerzahlerprozess_DRV_BVV
                                || sachkonto.Funktion == Kontenfunktionen.AutomatischeVerrechnung_Dauerzahlerprozess_SV
                                || sachkonto.Funktion == Kontenfunktionen.AutomatischeVerrechnung_Fusion))
                        {
                            if (gpersonenkonto != null && gpersonenkonto.Typ == KontenTypen.SachFibu)
                            {
                                result = true;
                            }
                            else if (gsachkonto != null)
                            {
                                result = true;
                            }
                        }
                        else if (gsachkonto != null)
                        {
                            // Mirror case: the automatic Verrechnung function is on the GKonto and
                            // the Konto side is checked.
                            if (gsachkonto.Funktion == Kontenfunktionen.AutomatischeVerrechnung_Dauerzahlerprozess_DRV_BVV 
                                || gsachkonto.Funktion == Kontenfunktionen.AutomatischeVerrechnung_Dauerzahlerprozess_SV
                                || gsachkonto.Funktion == Kontenfunktionen.AutomatischeVerrechnung_Fusion)
                            {
                                if (personenkonto != null && personenkonto.Typ == KontenTypen.SachFibu)
                                {
                                    result = true;
                                }
                                else if (sachkonto != null)
                                {
                                    result = true;
                                }
                            }
                        }
                        // Steuerschlüssel mit automatischer Verrechnung bei Kreditoren
                        if (steuerschluesseldaten != null)
                        {
                            // Rule two: a Steuerbereich with automatic Verrechnung, plus a
                            // Kreditor Personenkonto on either side, also requires the USt-Id.
                            // This can set result true even when rule one did not.
                            if (steuerschluesseldaten.Steuerbereich == Steuerbereiche.AutomatischeVerrechnung
                                || steuerschluesseldaten.Steuerbereich == Steuerbereiche.AutomatischeVerrechnungNurInWeltspalte)
                            {
                                if (gpersonenkonto != null && gpersonenkonto.Typ == KontenTypen.Kreditor)
                                {
                                    result = true;
                                }
                                else if (personenkonto != null && personenkonto.Typ == KontenTypen.Kreditor)
                                {
                                    result = true;
                                }
                            }
                        }
                        // Example: Konto is a Sachkonto with AutomatischeVerrechnung_Fusion,
                        // GKonto is any Sachkonto, and IdNummerBinnenmarkt is empty. result is
                        // true and this error is returned.
                        if (result && string.IsNullOrEmpty(buchung.IdNummerBinnenmarkt))
                        {
                            // A present USt-Id must pass UstIdChecker.Check next, and then must
                            // not carry the same country code as the Mandant's own USt-Id.
                            error = "Buchung benötigt eine USt-Id";
                            return false;
                        }
                        else if (result && !UstIdChecker.Check(buchung.IdNummerBinnenmarkt, out _))
                        {
                            error = "Die USt-Id der Buchung ist ungültig";
                            return false;
                        }
                        else if (result)
                        {
                            if (UstIdChecker.UStIdSameCountryAsMandantUStId(mandant, buchung.IdNummerBinnenmarkt))
                            {
                                error = "Das Länderkürzel der USt-Id darf nicht identisch mit dem Länderkürzel der USt-Id in den Mandantenstammdaten sein.";
                                return false;
                            }
                        }
                        else if (!string.IsNullOrEmpty(buchung.IdNummerBinnenmarkt))
                        {
                            // When no rule requires an USt-Id, any entered value is rejected, so
                            // the field must stay empty.
                            error = "Buchung darf keine USt-Id enthalten";
                            return false;
                        }
                    }
                }
            }

            // Reached when every booking passed or was skipped.
            return true;
        }

        /// <summary>
        /// Restricts EB/JVZ entries in Bilanz or MA2 bookings. Validate calls it only after setting
        /// the Wirtschaftsjahr, which is read here without a null check.
        /// </summary>
        protected virtual bool ValidateBilanzEbJvz(BuchungBilanz hauptbuchung, BuchungMaskeSettings settings, out string berechnungsFehler)
        {
            // Other booking types, and bookings that are not EB or JVZ amounts, pass without
            // checks.
            if (hauptbuchung.Typ != BuchungBilanzTypen.Bilanz && hauptbuchung.Typ != BuchungBilanzTypen.MA2)
            {
                berechnungsFehler = null;
                return true;
            }
            if (hauptbuchung.BetragTyp != BuchungswertKennzeichen.EB && hauptbuchung.BetragTyp != BuchungswertKennzeichen.JVZ)
            {
                berechnungsFehler = null;
                return true;
            }

            // Imported, Ergebnisverteilung, Konsolidierung and Mandantensaldo bookings are exempt
            // from the EB/JVZ rules.
            switch (hauptbuchung.Buchungscode)
            {
                case Buchungscodes.Fibu_Bilanz:
                case Buchungscodes.Fibu_Guv:
                case Buchungscodes.Pool_Bilanz:
                case Buchungscodes.Pool_Guv:
                case Buchungscodes.Ergebnisverteilung:
                case Buchungscodes.Konsolidierung:
                case Buchungscodes.UebernahmeVallaliaMandantenSaldo:
                    berechnungsFehler = null;
                    return true;
            }

            // alle Buchungen zu einer Liste zusammenfassen
            List<BuchungBilanzBase> allTheBookings = new List<BuchungBilanzBase>();
            // The Hauptbuchung and every Teilbuchung are checked together, so one non-EB
            // Teilbuchung fails the whole booking.
            if (hauptbuchung.Teilbuchungen.Count == 0)
            {
                allTheBookings.Add(hauptbuchung);
            }
            else
            {
                allTheBookings.Add(hauptbuchung);
                foreach (var teil in hauptbuchung.Teilbuchungen)
                {
                    allTheBookings.Add(teil);
                }
            }

            // alle Buchungen müssen auf EB-/JVZ Konten laufen
            // einzige Ausnahme ist die Ergebnisverteilung auf den Vortrag
            if (!allTheBookings.All(x => 
            {
                // ErgebnisverteilungVortrag bookings are accepted whatever their accounts are.
                if (x.Buchungscode == Buchungscodes.ErgebnisverteilungVortrag) { return true; }
                // Otherwise the Konto or the GKonto must be an EB-Vortrag Sachkonto, or have the
                // EB_VortragWiederAufloesungEigenkapitalverrechnung function. It is enough for one
                // side to match.
                if (x.Konto is Sachkonto kontoSaldo
                    && (kontoSaldo.IsEbVortragKonto
                    || kontoSaldo.Funktion == Kontenfunktionen.EB_VortragWiederAufloesungEigenkapitalverrechnung))
                {
                    return true;
                }
                if (x.GKonto is Sachkonto gkontoSaldo
                    && (gkontoSaldo.IsEbVortragKonto 
                    || gkontoSaldo.Funktion == Kontenfunktionen.EB_VortragWiederAufloesungEigenkapitalverrechnung))
                {
                    return true;
                }
                return false;
            }))
            {
                berechnungsFehler = "Im EB-/JVZ Modus können nur EB- oder JVZ-Konten bebucht werden.";
                return false;
            }

            // The Fibu rule applies when the Wirtschaftsjahr has a single Bilanzart, or has two
            // and the booking is of Typ Bilanz. An MA2 booking in a year with two Bilanzarten
            // skips it.
            if (hauptbuchung.Wirtschaftsjahr.AbschlussBilanz.Length == 1 || (hauptbuchung.Wirtschaftsjahr.AbschlussBilanz.Length == 2 && hauptbuchung.Typ == BuchungBilanzTypen.Bilanz))
            {
                // wenn das Wirtschaftsjahr eine Bilanzart unterstützt
                // B-Konten oder MA2 Konten dürfen nicht bebucht werden
                if (hauptbuchung.Id != 0 || hauptbuchung.Quelle != Buchungsquellen.AbcHG)
                {
                    // Skipped only for a new booking (Id 0) with Quelle AbcHG. Every saved booking
                    // and every other Quelle is checked.
                    if (!validateWjHasFibu.TryGetValue(hauptbuchung.WirtschaftsjahrId, out bool hasFibu))
                    {
                        // The assignment inside Add both stores the result and sets hasFibu. The
                        // answer is cached per WirtschaftsjahrId, so HasBuchungen is queried once
                        // per Wirtschaftsjahr on this manager.
                        validateWjHasFibu.Add(hauptbuchung.WirtschaftsjahrId, hasFibu = HasBuchungen(hauptbuchung.MandantId, BuchungBilanzTypen.Finanzbuchhaltung
                            , null, new[] { hauptbuchung.WirtschaftsjahrId }));
                    }
                    if (hasFibu)
                    {
                        // For TAN the text has no Bilanzart, giving "einer EB/JVZ Buchung".
                        // Otherwise the Typ is inserted, for example "einer Bilanz EB/JVZ
                        // Buchung".
                        string da = hauptbuchung.Wirtschaftsjahr.Abschlussart == Abschlussarten.TAN ? " " : " " + hauptbuchung.Typ.ToString() + " ";
                        berechnungsFehler = "Es sind Fibu-Erfassungen vorhanden. Das Erfassen einer" + da + "EB/JVZ Buchung in Verbindung mit der Fibu ist nicht erlaubt.";
                        return false;
                    }
                }
            }

            // No rule failed, so the booking is accepted.
            berechnungsFehler = null;
            return true;
        }

        /// <summary>
        /// Checks the linked booking of the other Mandant that belongs to a Verrechnung. Each check
        /// returns at the first error, so the list holds at most one entry per call.
        /// </summary>
        private List<string> ValidateMultiBuchungVerrechnung(BuchungBilanz hauptbuchung)
        {
            List<string> fehler = new List<string>();
            // No Verrechnung, no linked booking, or a deleted linked booking all give an empty
            // list.
            if (hauptbuchung.MultiBuchungVerrechnung == null)
            {
                return fehler;
            }
            BuchungBilanz buchung = hauptbuchung.MultiBuchungVerrechnung.GetLinkedBuchung(hauptbuchung);
            if (buchung == null || buchung.Geloescht)
            {
                return fehler;
            }

            // A Verrechnung is only allowed on a booking without Teilbuchungen.
            if (hauptbuchung.Teilbuchungen.Count > 0)
            {
                fehler.Add("Verrechnungsbuchung mit Teilbuchungen ist nicht möglich.");
                return fehler;
            }

            if (buchung.MandantId == 0)
            {
                fehler.Add("Verrechnungsmandant unbekannt.");
                return fehler;
            }

            // The linked booking must belong to a different Mandant than the Hauptbuchung.
            if (buchung.MandantId == hauptbuchung.MandantId)
            {
                fehler.Add("Der Verrechnungsmandant ist der aktuelle Mandant.");
                return fehler;
            }

            // A saved linked booking must keep the Mandant recorded when the Verrechnung was
            // created, but only when such an initial Mandant (> 0) was recorded.
            if (buchung.Id > 0)
            {
                // Example: InitBuchungUnterMandantId is 12, and the linked booking is BuchungUnter
                // with MandantId now 15. 12 ≠ 15, so the correction is rejected.
                if (buchung == hauptbuchung.MultiBuchungVerrechnung.BuchungHaupt && hauptbuchung.MultiBuchungVerrechnung.InitBuchungHauptMandantId > 0 && hauptbuchung.MultiBuchungVerrechnung.InitBuchungHauptMandantId != buchung.MandantId
                    || buchung == hauptbuchung.MultiBuchungVerrechnung.BuchungUnter && hauptbuchung.MultiBuchungVerrechnung.InitBuchungUnterMandantId > 0 && hauptbuchung.MultiBuchungVerrechnung.InitBuchungUnterMandantId != buchung.MandantId)
                {
                    fehler.Add("Sie haben den Verrechnungsmandanten gewechselt. Sie können diese Buchung nur mit dem gleichen Verrechnungsmandanten korrigieren.");
                    return fehler;
                }
            }

            if (buchung.WirtschaftsjahrId == 0)
            {
                // WirtschaftsjahrId 0 means no matching period was found at the other Mandant. The
                // Belegdatum appears in the message as day.month.year.
                fehler.Add($"Für die Verrechnungsbuchung wurde kein passender Zeitraum zum {buchung.Belegdatum.ToString("dd.MM.yyyy")} bei dem Verrechnungsmandanten gefunden.");
                return fehler;
            }
            // The Wirtschaftsjahr is loaded with Changed restored, as in Validate. If loading
            // fails, the status and Bilanzart checks below are skipped.
            if (buchung.Wirtschaftsjahr == null)
            {
                var wirtschaftsjahr = CacheLoadWirtschaftsjahr(buchung.WirtschaftsjahrId);
                if (wirtschaftsjahr != null)
                {
                    bool changed = buchung.Changed;
                    buchung.Wirtschaftsjahr = wirtschaftsjahr;
                    buchung.Changed = changed;
                }
            }
            if (buchung.Wirtschaftsjahr != null)
            {
                // Which lock status applies depends on the type: Status for Bilanz and MA2
                // bookings, StatusFiBu for Finanzbuchhaltung bookings.
                if (buchung.Wirtschaftsjahr.Status == WirtschaftsjahrStatus.Gesperrt && (buchung.Typ == BuchungBilanzTypen.Bilanz || buchung.Typ == BuchungBilanzTypen.MA2))
                {
                    fehler.Add("Der Verrechnungsmandant wurde im Zeitraum des Belegdatums gesperrt.");
                    return fehler;
                }
                if (buchung.Wirtschaftsjahr.StatusFiBu == WirtschaftsjahrStatus.Gesperrt && buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung)
                {
                    fehler.Add("Der Verrechnungsmandant wurde im Zeitraum des Belegdatums gesperrt.");
                    return fehler;
                }

                if (buchung.Wirtschaftsjahr != null && buchung.Typ != BuchungBilanzTypen.Finanzbuchhaltung)
                {
                    // For non-Fibu bookings, the linked booking's Typ must be one of the
                    // Bilanzarten the other Mandant's Wirtschaftsjahr supports.
                    if (!new List<BuchungBilanzTypen>(buchung.Wirtschaftsjahr.AbschlussBilanz).Contains(buchung.Typ))
                    {
                        fehler.Add("Der Verrechnungsmandant unterstützt nicht die Bilanzart.");
                        return fehler;
                    }
                }
            }

            // The equality test runs before the zero checks, so when both ids are 0 this message
            // is the one reported.
            if (buchung.KontoId == buchung.GKontoId)
            {
                fehler.Add("Bei der Verrechnungsbuchung wären Konto und G-Konto gleich.");
                return fehler;
            }
            if (buchung.KontoId == 0)
            {
                fehler.Add("Für die Verrechnungsbuchung wurde kein passendes Konto beim Verrechnungsmandanten gefunden.");
                return fehler;
            }
            if (buchung.GKontoId == 0)
            {
                fehler.Add("Für die Verrechnungsbuchung wurde kein passendes G-Konto beim Verrechnungsmandanten gefunden.");
                return fehler;
            }

            // Berechnung runs on the linked booking with its own Belegdatum as the Stichtag, not
            // the Stichtag passed to Validate.
            BerechnungResults berechnungsErgebnis = Berechnung(buchung, buchung.Belegdatum);
            if (berechnungsErgebnis != BerechnungResults.None)
            {
                foreach (var err in GetBerechnungErrorTexte(berechnungsErgebnis))
                {
                    // Every Berechnung text is prefixed with "Verrechnungsbuchung: " so the user
                    // can tell it apart from errors on the own booking.
                    fehler.Add("Verrechnungsbuchung: " + err);
                }
                return fehler;
            }

            // An empty list here means the linked booking passed all checks.
            return fehler;
        }
    }
}
