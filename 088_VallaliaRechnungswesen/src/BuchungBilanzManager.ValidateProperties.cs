/*
 * Validates a main booking and its partial bookings (Teilbuchungen) before they are saved. Each
 * Validate method returns a list of German error messages. For each problem found, it also raises
 * ValidationFaultyField through OnValidationFaultyField, naming the booking and the mask control
 * field so a form can mark it. ValidateProperties checks accounts, debit/credit flags, dates, §13b
 * and UStVA reductions. ValidateLeistungsdatumRechnungseingang checks the two optional dates
 * against fiscal years and the new UStVA. ValidateSondermeldungOSS and ValidateUStVASecond check
 * One-Stop-Shop data and corrections in the old UStVA. The per-client UStVA2 start year is cached
 * in a field that persists across calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.DAL;
using Vallalia.IO;
using Vallalia.Exceptions;
using Vallalia.Rechnungswesen.Operationalizations;
using Vallalia.Rechnungswesen.UStVA;
using Vallalia.Reporting;
using Vallalia.Rechnungswesen.Parameterization;
using DrariRia;
using Vallalia.Rechnungswesen.Kostenrechnung;
using DrariRia.Basis;
using Vallalia.Rechnungswesen.Sondermeldungen;
using Vallalia.Rechnungswesen.Steuerabgrenzungen;

namespace Vallalia.Rechnungswesen
{
    public partial class BuchungBilanzManager
    {
        /// <summary>
        /// Caches, per MandantId, the AbJahr of the client's new UStVA, or null when none is
        /// loaded. Null results are stored too, so TryGetValue hits on later calls and a client
        /// without the new UStVA is not queried again while this manager instance lives.
        /// </summary>
        private readonly Dictionary<long, int?> validateMandUStVA2 = new Dictionary<long, int?>();


        /// <summary>
        /// Collects every problem instead of stopping at the first one, so one call can return
        /// errors from several independent checks. Inside the partial-booking loop, only the first
        /// faulty partial booking is reported. A null settings object means the UStVA reduction
        /// check below runs.
        /// </summary>
        private List<string> ValidateProperties(BuchungBilanz hauptBuchung, BuchungMaskeSettings settings)
        {
            List<string> errs = new List<string>();

            if (hauptBuchung.SollHaben == SollHabenKennzeichen.Unbekannt)
            {
                errs.Add("Soll / Haben Kennzeichen nicht gesetzt.");
                OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.SollHaben));
            }
            // The G-Konto rules form one chain, so at most one of these branches fires. Without
            // partial bookings, a G-Konto is required and must differ from Konto. With partial
            // bookings, the main booking must have no G-Konto, because each partial booking
            // carries its own.
            if (hauptBuchung.GKontoId == 0 && hauptBuchung.Teilbuchungen.Count == 0)
            {
                errs.Add("Kein G-Konto angegeben.");
                OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.GKonto));
            }
            else if (hauptBuchung.GKontoId != 0 && hauptBuchung.Teilbuchungen.Count > 0)
            {
                errs.Add("Buchungen in Verbindung mit Teilbuchungen dürfen kein G-Konto gesetzt haben.");
                OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.GKonto));
            }
            else if (hauptBuchung.KontoId == hauptBuchung.GKontoId && hauptBuchung.Teilbuchungen.Count == 0)
            {
                errs.Add("Konto und G-Konto müssen unterschiedlich sein.");
                OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.GKonto));
            }
            else if (hauptBuchung.Teilbuchungen.Count > 0)
            {
                // When partial bookings exist, the main booking's account must be a Personenkonto
                // or a Sachkonto marked IsGeldkonto. The partial bookings are only inspected when
                // this holds.
                bool isKontoValid = false;
                if (hauptBuchung.Konto is Personenkonto)
                {
                    isKontoValid = true;
                }
                else if (hauptBuchung.Konto is Sachkonto kontoSacc && kontoSacc.IsGeldkonto)
                {
                    isKontoValid = true;
                }
                if (!isKontoValid)
                {
                    errs.Add("In Verbindung mit Teilbuchungen darf das Konto der Hauptbuchung nur ein Geldkonto oder Personenkonto sein.");
                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.Konto));
                }
                else
                {
                    // Each partial booking must share the main booking's client, fiscal year, Typ
                    // and BetragTyp, and must have its own G-Konto. Every check ends the loop with
                    // break. The client, fiscal-year and type mismatches raise no field event,
                    // because there is no single control to mark.
                    foreach (var teilBuchung in hauptBuchung.Teilbuchungen)
                    {
                        if (teilBuchung.MandantId != hauptBuchung.MandantId)
                        {
                            errs.Add("Eine der Teilbuchungen hat eine andere Mandanten-Id gesetzt.");
                            break;
                        }
                        if (teilBuchung.WirtschaftsjahrId != hauptBuchung.WirtschaftsjahrId)
                        {
                            errs.Add("Eine der Teilbuchungen hat eine andere Wirtschaftsjahr-Id gesetzt.");
                            break;
                        }
                        if (teilBuchung.Typ != hauptBuchung.Typ || teilBuchung.BetragTyp != hauptBuchung.BetragTyp)
                        {
                            errs.Add("Eine der Teilbuchungen hat einen anderen Typ/BetragTyp gesetzt.");
                            break;
                        }
                        if (teilBuchung.GKontoId == 0)
                        {
                            errs.Add("Bei einer der Teilbuchungen wurde kein G-Konto angegeben.");
                            OnValidationFaultyField(new ValidationFaultyFieldEventArgs(teilBuchung, BuchungMaskeControlFields.GKonto));
                            break;
                        }
                        if (teilBuchung.GKontoId == hauptBuchung.KontoId)
                        {
                            errs.Add("Bei einer der Teilbuchungen ist das Konto der Hauptbuchung und G-Konto der Teilbuchung gleich. Diese müssen unterschiedlich sein.");
                            OnValidationFaultyField(new ValidationFaultyFieldEventArgs(teilBuchung, BuchungMaskeControlFields.GKonto));
                            break;
                        }
                        // The Buchungscode AbweichendesKontoInTeilbuchungErlaubt inverts the
                        // account rule. Without it, the partial booking's Konto must equal the
                        // main Konto; with it, the two must differ. For example, main Konto 10 and
                        // partial Konto 12 is only accepted when the code is set.
                        if (teilBuchung.KontoId != hauptBuchung.KontoId && teilBuchung.Buchungscode != Buchungscodes.AbweichendesKontoInTeilbuchungErlaubt)
                        {
                            errs.Add("Bei einer der Teilbuchungen weicht das Konto zur Hauptbuchung ab.");
                            OnValidationFaultyField(new ValidationFaultyFieldEventArgs(teilBuchung, BuchungMaskeControlFields.Konto));
                            break;
                        }
                        if (teilBuchung.KontoId == hauptBuchung.KontoId && teilBuchung.Buchungscode == Buchungscodes.AbweichendesKontoInTeilbuchungErlaubt)
                        {
                            errs.Add("Bei einer Teilbuchungen mit Kennzeichen für abweichendes Konto darf das Konto nicht gleich des Kontos der Hauptbuchung sein.");
                            OnValidationFaultyField(new ValidationFaultyFieldEventArgs(teilBuchung, BuchungMaskeControlFields.Konto));
                            break;
                        }
                        if (teilBuchung.SollHaben == SollHabenKennzeichen.Unbekannt)
                        {
                            errs.Add("Soll / Haben Kennzeichen in einer Teilbuchung nicht gesetzt.");
                            OnValidationFaultyField(new ValidationFaultyFieldEventArgs(teilBuchung, BuchungMaskeControlFields.SollHaben));
                            break;
                        }
                    }
                }
            }
            // Runs independently of the chain above, so a missing Konto is reported even when a
            // G-Konto error was already added.
            if (hauptBuchung.KontoId == 0)
            {
                errs.Add("Kein Konto angegeben.");
                OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.Konto));
            }
            else if (hauptBuchung.KontoId == hauptBuchung.GKontoId)
            {
                errs.Add("Konto und G-Konto müssen unterschiedlich sein.");
                OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.GKonto));
            }
            // The date rules depend on the runtime subtype. A standing order checks its end date,
            // a deferral checks its start and end, and every other booking checks Belegdatum.
            // DateTime.MinValue means a date was not entered.
            DauerbuchungBilanz dauerbuchungBilanz = hauptBuchung as DauerbuchungBilanz;
            if (dauerbuchungBilanz != null)
            {
                // Faelligdatum serves as the "valid until" date here. It is only compared when
                // set, and it must not lie before Belegdatum, which acts as "valid from".
                if (dauerbuchungBilanz.Faelligdatum > DateTime.MinValue
                    && dauerbuchungBilanz.Faelligdatum < dauerbuchungBilanz.Belegdatum)
                {
                    errs.Add("Gültig ab ist jünger als Gültig bis.");
                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(dauerbuchungBilanz, BuchungMaskeControlFields.GueltigBis));
                }
            }
            else if (hauptBuchung is RechnungsabgrenzungBilanz abgrenzung)
            {
                // For a deferral, Belegdatum is its start. It must be set and lie within the
                // booking's fiscal year, including both boundary days.
                if (hauptBuchung.Belegdatum == DateTime.MinValue)
                {
                    errs.Add("Kein Beginn angegeben.");
                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.Belegdatum));
                }
                else if (hauptBuchung.Wirtschaftsjahr.Beginndatum > hauptBuchung.Belegdatum || hauptBuchung.Wirtschaftsjahr.Endedatum < hauptBuchung.Belegdatum)
                {
                    errs.Add("Beginn außerhalb des Wirtschaftszeitraumes.");
                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.Belegdatum));
                }
                else if (hauptBuchung.Faelligdatum > DateTime.MinValue && hauptBuchung.Faelligdatum < hauptBuchung.Belegdatum)
                {
                    errs.Add("Beginn ist jünger als vorzeitiges Ende.");
                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.GueltigBis));
                }
                // The RA-Konto is only required once Konto and G-Konto pass the deferral account
                // check, so a booking reports at most one of these two account errors.
                if (!RechnungsabgrenzungBilanz.CheckKontenForRechnungsabgrenzung(hauptBuchung, out var aktiverEBAbrKonto, out var passiverEBAbrKonto))
                {
                    errs.Add("Konto oder G-Konto ist kein GuV-Konto.");
                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.Konto));
                }
                else if (abgrenzung.RAKontoId == 0)
                {
                    errs.Add("Kein RA-Konto angegeben.");
                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.Konto));
                }
            }
            else
            {
                // The fiscal-year range is only checked when the Wirtschaftsjahr object is loaded
                // on the booking.
                if (hauptBuchung.Belegdatum == DateTime.MinValue)
                {
                    errs.Add("Kein Belegdatum angegeben.");
                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.Belegdatum));
                }
                else if (hauptBuchung.Wirtschaftsjahr != null &&
                    (hauptBuchung.Wirtschaftsjahr.Beginndatum > hauptBuchung.Belegdatum
                    || hauptBuchung.Wirtschaftsjahr.Endedatum < hauptBuchung.Belegdatum))
                {
                    errs.Add("Belegdatum außerhalb des Wirtschaftszeitraumes.");
                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.Belegdatum));
                }
            }

            // Transition bookings (Uebergang) must name how they are carried over.
            if (hauptBuchung.Typ == BuchungBilanzTypen.Uebergang && hauptBuchung.Ueberleitungsart == BuchungUeberleitungsarten.Undefiniert)
            {
                errs.Add("Keine Überleitungsart angegeben.");
                OnValidationFaultyField(new ValidationFaultyFieldEventArgs(hauptBuchung, BuchungMaskeControlFields.Ueberleitungsart));
            }
            // Union puts the main booking first, then its partial bookings, and drops entries that
            // compare equal. Each remaining booking gets the §13b and UStVA reduction checks.
            foreach (BuchungBilanzBase teilBuchung in new BuchungBilanzBase[] { hauptBuchung }.Union(hauptBuchung.Teilbuchungen))
            {
                // Only new bookings (Id 0) whose UStVA13B code resolves to a §13b case are
                // checked. Cases of type AlleBuchungen, and those with no GueltigAb, apply to any
                // date. For example, GueltigAb 2021-01-01 with a tax booking date of 2020-12-31
                // yields the error.
                if (teilBuchung.Id == 0 && UStVA13BSachverhalt.TryGetPg13B(teilBuchung.UStVA13B, out UStVA13BSachverhalt sachverhalt))
                {
                    if (sachverhalt.Type != UStVA13BSachverhaltType.AlleBuchungen)
                    {
                        if (sachverhalt.GueltigAb > DateTime.MinValue && sachverhalt.GueltigAb > BuchungBilanz.GetDatumBuchungSteuer(teilBuchung))
                        {
                            errs.Add($"§13b UStG Sachverhalt '{sachverhalt.ShortedText}' erst für Buchungen ab dem {sachverhalt.GueltigAb:d} zulässig.");
                            OnValidationFaultyField(new ValidationFaultyFieldEventArgs(teilBuchung, BuchungMaskeControlFields.SteuerPositiv13BGZ));
                        }
                    }
                }

                // The check runs unless the settings explicitly say true. Null settings or a false
                // flag both keep it active.
                if (settings?.IgnoreOnValidationUStVAMinderung != true)
                {
                    // Only stored bookings (Id > 0) that are not standing orders or deferrals are
                    // checked, because only these can already be assigned to a UStVA reduction.
                    if (teilBuchung.Id > 0 && teilBuchung.IsDauerbuchungOrRechnungsabgrenzung() == false)
                    {
                        // Check ob nachträgliche Änderungen die UStVA-Minderung ungültig machen
                        if (UStVA.UStVAMinderungUtils.ValidateBuchungInfoUStVAMinderung(teilBuchung, false, out string errMsg)
                        != UStVAMinderungUtils.ValidationResults.Ok)
                        {
                            errs.Add(errMsg);
                            OnValidationFaultyField(new ValidationFaultyFieldEventArgs(teilBuchung, BuchungMaskeControlFields.SteuerPositiv13BGZ));
                        }
                        else
                        {
                            // When the general validation passes but the booking is assigned to a
                            // reduction Kennziffer, the Kennziffer is recomputed from the
                            // booking's current state. If the result differs, the edit has broken
                            // the existing assignment.
                            IBuchung ibuchung = teilBuchung as IBuchung;
                            if (ibuchung != null
                                && ibuchung.UStVAMinderung != null
                                && ibuchung.UStVAMinderung.Kennziffer != 0)
                            {
                                UStVAMinderungKonten ustVAMinderungKonten = new UStVAMinderungKonten();
                                if (ibuchung.UStVAMinderung.Kennziffer != UStVAFirstSecondHelper.IstUStVAMinderungMoeglich(Pool, teilBuchung, ref ustVAMinderungKonten))
                                {
                                    errs.Add($"Diese Buchung wurde für die UStVA zur Kennziffer {ibuchung.UStVAMinderung.Kennziffer} zugeordnet! Durch die aktuelle Änderung dieser Buchung ist diese Zuordnung nicht mehr gültig. Bitte entfernen Sie zuerst die Zuordnung und führen dann die Änderung durch.");
                                    OnValidationFaultyField(new ValidationFaultyFieldEventArgs(teilBuchung, BuchungMaskeControlFields.SteuerPositiv13BGZ));
                                }
                            }
                        }
                    }
                }
            }

            return errs;
        }

        /// <summary>
        /// Validates the optional Leistungsdatum and Rechnungseingang of the main booking and every
        /// partial booking. An unset date (MinValue) is skipped. The first group of checks each add
        /// one message and go to the next date. The later checks add up through hasErrors and raise
        /// a single field event per date.
        /// </summary>
        private List<string> ValidateLeistungsdatumRechnungseingang(BuchungBilanz hauptBuchung)
        {
            List<string> errs = new List<string>();
            foreach (var buchung in new BuchungBilanzBase[] { hauptBuchung }.Union(hauptBuchung.Teilbuchungen))
            {
                (string Name, DateTime Datum, BuchungMaskeControlFields ControlField)[] checkArray = new[]{
                    ("Leistungsdatum", buchung.Leistungsdatum, BuchungMaskeControlFields.Leistungsdatum),
                    ("Rechnungseingang", buchung.Rechnungseingang, BuchungMaskeControlFields.Rechnungseingang)
                };

                for (int i = 0; i < checkArray.Length; i++)
                {
                    var check = checkArray[i];
                    string name = check.Name;
                    DateTime Datum = check.Datum;
                    BuchungMaskeControlFields field = check.ControlField;


                    if (Datum == DateTime.MinValue)
                    {
                        continue;
                    }

                    if (buchung.Typ != BuchungBilanzTypen.Finanzbuchhaltung)
                    {
                        errs.Add($"{name} darf nur in der Finanzbuchhaltung erfasst werden.");
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, field));
                        continue;
                    }
                    // A booking counts as a partial booking when either its HauptBuchung reference
                    // or its HauptBuchungId is set.
                    if (buchung.HauptBuchung != null || buchung.HauptBuchungId > 0)
                    {
                        errs.Add($"{name} darf in einer Teilbuchung nicht erfasst werden.");
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, field));
                        continue;
                    }
                    if (buchung is BuchungBilanz && ((BuchungBilanz)buchung).Teilbuchungen.Count > 0)
                    {
                        errs.Add($"In Verbindung mit Teilbuchungen darf bei der Hauptbuchung kein {name} angegeben werden.");
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, field));
                        continue;
                    }

                    // The booking's own fiscal year, at Belegdatum, and both its accounts must be
                    // writable before the date's fiscal year is even looked up. The helper
                    // supplies the error text.
                    if (!AbgrUtils.IsWritableWirtschaftsjahr(buchung.Wirtschaftsjahr, buchung.Belegdatum, out string wjErr))
                    {
                        errs.Add(wjErr);
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, field));
                        continue;
                    }

                    if (!AbgrUtils.IsWritableKonten(new Konto[] { buchung.Konto, buchung.GKonto }, out string kontoErr))
                    {
                        errs.Add(kontoErr);
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, field));
                        continue;
                    }


                    // Finds the client's cached fiscal year whose range contains the date, with
                    // both ends inclusive. The first match is used.
                    Wirtschaftsjahr wj = CacheLoadWirtschaftsjahreMandant(buchung.MandantId).Values.FirstOrDefault(x => x.Beginndatum <= Datum && x.Endedatum >= Datum);
                    if (wj == null)
                    {
                        errs.Add($"Zum {name} {Datum:dd.MM.yyyy} existiert kein Wirtschaftsjahr.");
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, field));
                        continue;
                    }

                    bool hasErrors = false;
                    // Which lock status applies depends on the booking type: StatusFiBu for
                    // Finanzbuchhaltung, and the general Status otherwise.
                    if ((buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung && wj.StatusFiBu == WirtschaftsjahrStatus.Gesperrt)
                    || (buchung.Typ != BuchungBilanzTypen.Finanzbuchhaltung && wj.Status == WirtschaftsjahrStatus.Gesperrt))
                    {
                        errs.Add($"{name} zum {Datum:dd.MM.yyyy} kann nicht erfasst werden, zugehörige Wirtschaftsjahr ist gesperrt.");
                        hasErrors = true;
                    }
                    if (wj.Periodenbuchhaltung)
                    {
                        errs.Add($"{name} zum {Datum:dd.MM.yyyy} kann nicht erfasst werden, zugehörige Wirtschaftsjahr verwendet Periodenbuchhaltung.");
                        hasErrors = true;
                    }
                    // Flags a change of taxation method between the date and Belegdatum. This
                    // happens either when the two fiscal years use different methods, or, for
                    // Konsequent, when the date and Belegdatum fall on opposite sides of
                    // VersteuerungAb. For example, with VersteuerungAb 2022-07-01, a
                    // Leistungsdatum of 2022-06-15 and a Belegdatum of 2022-07-05 give the error.
                    if (wj.Versteuerungsart != buchung.Wirtschaftsjahr.Versteuerungsart ||
                        (buchung.Wirtschaftsjahr.Versteuerungsart == Versteuerungsart.Konsequent &&
                        ((Datum < buchung.Wirtschaftsjahr.VersteuerungAb && buchung.Belegdatum >= buchung.Wirtschaftsjahr.VersteuerungAb) ||
                        (buchung.Belegdatum < buchung.Wirtschaftsjahr.VersteuerungAb && Datum >= buchung.Wirtschaftsjahr.VersteuerungAb))))
                    {
                        errs.Add($"{name} kann nicht erfasst werden, zwischen {Datum:dd.MM.yyyy} und dem Belegdatum {buchung.Belegdatum:dd.MM.yyyy} erfolgte ein Versteuerungswechsel.");
                        hasErrors = true;
                    }
                    if (wj.Abschlussart != buchung.Wirtschaftsjahr.Abschlussart)
                    {
                        errs.Add($"{name} kann nicht erfasst werden, zwischen {Datum:dd.MM.yyyy} und dem Belegdatum {buchung.Belegdatum:dd.MM.yyyy} erfolgte ein Wechsel der Abschlussart.");
                        hasErrors = true;
                    }
                    if (wj.KontenplanId != buchung.Wirtschaftsjahr.KontenplanId)
                    {
                        errs.Add($"{name} kann nicht erfasst werden, zwischen {Datum:dd.MM.yyyy} und dem Belegdatum {buchung.Belegdatum:dd.MM.yyyy} erfolgte ein Wechsel des Kontenrahmens.");
                        hasErrors = true;
                    }
                    // The two dates point in opposite directions. The service date may not lie
                    // after Belegdatum, and the invoice receipt may not lie before it.
                    if (field == BuchungMaskeControlFields.Leistungsdatum && Datum > buchung.Belegdatum)
                    {
                        errs.Add($"{name} kann nicht erfasst werden, {Datum:dd.MM.yyyy} darf nicht größer als das Belegdatum {buchung.Belegdatum:dd.MM.yyyy} sein.");
                        hasErrors = true;
                    }
                    else if (field == BuchungMaskeControlFields.Rechnungseingang && Datum < buchung.Belegdatum)
                    {
                        errs.Add($"{name} kann nicht erfasst werden, {Datum:dd.MM.yyyy} darf nicht kleiner als das Belegdatum {buchung.Belegdatum:dd.MM.yyyy} sein.");
                        hasErrors = true;
                    }
                    // The date's fiscal year must be the booking's own year or directly adjacent
                    // to it. Adjacent means it ends the day before the booking's year begins, or
                    // begins the day after it ends. For example, with a booking year of
                    // 2023-01-01..2023-12-31, a date in a year ending 2022-12-31 passes, while a
                    // date two years back fails.
                    if (wj.Id != buchung.WirtschaftsjahrId && wj.Endedatum.Date != buchung.Wirtschaftsjahr.Beginndatum.AddDays(-1).Date && wj.Beginndatum.Date != buchung.Wirtschaftsjahr.Endedatum.AddDays(1).Date)
                    {
                        errs.Add($"{name} {Datum:dd.MM.yyyy} darf höchstens ein Wirtschaftsjahr vor oder nach dem Wirtschaftsjahr des Belegdatum {buchung.Belegdatum:dd.MM.yyyy} liegen.");
                        hasErrors = true;
                    }

                    // UStVA2
                    if (!validateMandUStVA2.TryGetValue(buchung.MandantId, out int? mandUStVA2))
                    {
                        validateMandUStVA2.Add(buchung.MandantId, mandUStVA2 = GetManager<UStVASecondManager>().LoadUStVASecond(buchung.MandantId, false, CancellationToken.None)?.AbJahr);
                    }
                    // Null means the client has no new UStVA, so neither date may be used.
                    // Otherwise the date's year must not precede AbJahr. For example, with AbJahr
                    // 2023, a date of 2022-12-15 fails.
                    if (mandUStVA2 == null)
                    {
                        errs.Add($"{name} darf nur in Verbindung mit der neuen UStVA verwendet werden.");
                        hasErrors = true;
                    }
                    else if (Datum.Year < mandUStVA2.Value)
                    {
                        errs.Add($"{name} darf erst mit dem Jahr {mandUStVA2.Value} in Verbindung mit der neuen UStVA verwendet werden.");
                        hasErrors = true;
                    }

                    // Unzulässige Konten
                    foreach ((long KontoId, Konto Konto) kontoCheck in new[] { (buchung.KontoId, buchung.Konto), (buchung.GKontoId, buchung.GKonto) })
                    {
                        if (kontoCheck.KontoId != 0 && (kontoCheck.Konto ?? (Konto)CacheLoadKonto(kontoCheck.KontoId)) is Sachkonto sk && sk.IsEbVortragKonto)
                        {
                            errs.Add($"{name} darf nicht in Verbindung mit EB-Vortragskonten angegeben werden.");
                            hasErrors = true;
                            break;
                        }
                    }

                    // Raises one field event per date, however many of the accumulated checks
                    // failed.
                    if (hasErrors)
                    {
                        OnValidationFaultyField(new ValidationFaultyFieldEventArgs(buchung, field));
                    }
                }
            }
            return errs;
        }

        /// <summary>
        /// Skipped entirely when the settings ask to ignore OSS validation. A preset
        /// ValidationOSSGenerator is borrowed. Otherwise a generator is created for this call only.
        /// </summary>
        protected virtual List<string> ValidateSondermeldungOSS(BuchungBilanz hauptBuchung, BuchungMaskeSettings settings)
        {
            List<string> errs = new List<string>();

            if (settings?.IgnoreOnValidationSondermeldungOSS == true)
            {
                return errs;
            }

            OSSGenerator ownOSSGenerator = null;
            OSSGenerator helperOSSGenerator = ValidationOSSGenerator;
            if (helperOSSGenerator == null)
            {
                helperOSSGenerator = ownOSSGenerator = new OSSGeneratorInternal(this);
            }
            // A using statement on a null variable calls no Dispose. So only a generator created
            // here is disposed, and a borrowed one stays usable.
            using (ownOSSGenerator)
            {
                // Standing orders, deferrals and bookings that are not IBuchung are skipped.
                // Errors for one booking are gathered in bbErrs so that each faulty booking raises
                // a single field event.
                foreach (BuchungBilanzBase teilBuchung in new BuchungBilanzBase[] { hauptBuchung }.Union(hauptBuchung.Teilbuchungen))
                {
                    List<string> bbErrs = new List<string>();

                    if (!teilBuchung.IsDauerbuchungOrRechnungsabgrenzung() && teilBuchung is IBuchung buchung)
                    {
                        // Four outcomes are possible. Not OSS with a generator message reports
                        // that message. Not OSS but with OSS data reports the data as superfluous.
                        // OSS without data reports the data as missing. OSS with data is validated
                        // further below.
                        if (!helperOSSGenerator.IsOSSBuchung(teilBuchung, out var errMsg))
                        {
                            if (!string.IsNullOrEmpty(errMsg))
                            {
                                bbErrs.Add(errMsg);
                            }
                            else if (buchung.ZusatzInfo.SondermeldungOSS != null)
                            {
                                bbErrs.Add($"Es wurden Angaben zum OSS (One-Stop-Shop) gesetzt, laut Buchung ist allerdings kein OSS möglich.");
                            }
                        }
                        else
                        {
                            if (buchung.ZusatzInfo.SondermeldungOSS is null)
                            {
                                bbErrs.Add($"Es handelt sich laut Buchung um eine OSS (One-Stop-Shop) Buchung, es wurden aber keine weiteren OSS Angaben gesetzt.");
                            }
                            else
                            {
                                // wenn gefüllt, Daten gültig?
                                if (!helperOSSGenerator.ValidateOSSDaten(buchung, false, false, out var errMsgs))
                                {
                                    // Each entry's Item2 holds a collection of messages, and all
                                    // of them are flattened into bbErrs.
                                    errMsgs.Select(x => x.Item2).ToList()
                                        .ForEach(x => bbErrs.AddRange(x));
                                }
                                else
                                {
                                    // Umsatzart vorhanden?
                                    Sachkonto sacc = helperOSSGenerator.FindKontoSondermeldung(teilBuchung);
                                    // Valid OSS data also needs a special-report account among
                                    // Konto and G-Konto. That account's Funktion determines the
                                    // only Umsatzart allowed in the OSS data.
                                    if (sacc == null)
                                    {
                                        bbErrs.Add($"Es wurden OSS (One-Stop-Shop) Daten in der Buchung angegeben, aber weder Konto noch Gegenkonto sind ein Sondermeldungskonto.");
                                    }
                                    else if (sacc.Funktion.GetAssociatedSondermeldungOSSUmsatzArt() != buchung.ZusatzInfo.SondermeldungOSS.Umsatzart)
                                    {
                                        // DescriptiveEnumConverter turns both enum values into
                                        // their display text for the message.
                                        bbErrs.Add($"Die angegebene Umsatzart '{new DescriptiveEnumConverter(typeof(SondermeldungOSSUmsatzArten)).ConvertToString(buchung.ZusatzInfo.SondermeldungOSS.Umsatzart)}' in den OSS (One-Stop-Shop) Daten passt nicht zum Sondermeldungskonto '{new DescriptiveEnumConverter(typeof(Kontenfunktionen)).ConvertToString(sacc.Funktion)}'.");
                                    }
                                }
                            }
                        }

                        // if test failed
                        if (bbErrs.Count > 0)
                        {
                            errs.AddRange(bbErrs);
                            OnValidationFaultyField(new ValidationFaultyFieldEventArgs(teilBuchung, BuchungMaskeControlFields.SondermeldungOSS));
                        }
                    }
                }
            }
            return errs;
        }

        /// <summary>
        /// Applies only to Finanzbuchhaltung bookings. Unsaved bookings (Id 0) are ignored, because
        /// only stored bookings can have corrections in the old UStVA. A single message covers the
        /// whole group, and no field event is raised.
        /// </summary>
        protected virtual List<string> ValidateUStVASecond(BuchungBilanz hauptBuchung)
        {
            List<string> errs = new List<string>();
            if (hauptBuchung.Typ != BuchungBilanzTypen.Finanzbuchhaltung)
            {
                return errs;
            }

            var ids = new BuchungBilanzBase[] { hauptBuchung }.Union(hauptBuchung.Teilbuchungen)
                .Where(x => x.Id > 0)
                .Select(x => x.Id);

            if (!ids.Any())
            {
                return errs; // keine Buchung, welche den Test anschlägt
            }

            // Any result from the migration lookup means at least one of the given booking Ids has
            // corrections in the old UStVA.
            if (Pool.GetManager<UStVASecondBuchungManager>().IsMigrationAltePgUStVA(ids)
                .Any())
            {
                errs.Add("Zu dieser Buchung gab es Korrekturen in der alten UStVA und kann daher nicht korrigiert oder gelöscht werden!");
            }

            return errs;
        }

        /// <summary>
        /// Builds the account number to show in messages. A non-Sachkonto returns its Nummer
        /// unchanged. A Sachkonto is looked up in the fiscal year's chart of accounts, and its own
        /// Nummer in parentheses is the fallback; for example, a Nummer of 4400 with no mapping
        /// gives "(4400)".
        /// </summary>
        private string ValidateGetDisplayableKontonummer(Wirtschaftsjahr wj, Konto k)
        {
            if (!(k is Sachkonto sk))
            {
                return k.Nummer;
            }
            // Loads the chart of accounts only when an Id is set but the object is missing. This
            // fills wj itself, so later calls with the same object skip the load.
            if (wj.Kontenplan == null && wj.KontenplanId > 0)
            {
                GetManager<WirtschaftsjahrManager>().LoadKontenplan(wj, true);
            }

            string nr = string.Empty;
            if (wj.Kontenplan != null)
            {
                // The account's chart assignments are loaded once on demand, because
                // GetKontonummer resolves the number for a chart from them.
                if (!sk.KontenzuordnungLoaded)
                {
                    GetManager<SachkontenManager>().LoadKontenzuordnungen(new[] { sk, });
                }
                nr = sk.GetKontonummer(wj.Kontenplan.Nummer);
            }

            // A mapping result of empty or "0" counts as "no number in this chart".
            if (string.IsNullOrEmpty(nr) || nr == "0")
            {
                nr = $"({k.Nummer})";
            }
            return nr;
        }

        /// <summary>
        /// Raises ValidationFaultyField for every failed check above. The null-conditional call
        /// makes this a no-op when nobody has subscribed. Being virtual, it lets derived managers
        /// intercept the events.
        /// </summary>
        protected virtual void OnValidationFaultyField(ValidationFaultyFieldEventArgs e)
        {
            ValidationFaultyField?.Invoke(this, e);
        }

        public event System.EventHandler<BeforeLoadBuchungswerteEventArgs> BeforeLoadBuchungswerte;

        public event System.EventHandler<AfterLoadBuchungswerteEventArgs> AfterLoadBuchungswerte;
    }
}
