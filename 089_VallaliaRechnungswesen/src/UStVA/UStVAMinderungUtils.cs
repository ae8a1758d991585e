/*
 * Decides whether a booking may carry a UStVA reduction and whether a booking with an already
 * recorded reduction may still be changed or deleted. CanCheckUStVAMinderung runs a chain of
 * guards and stops at the first failing one, giving its German reason in whyNot.
 * ValidateBuchungInfoUStVAMinderung collects every rule that applies to a saved booking, returning
 * that rule's result when exactly one applies and plain Error with all messages joined when
 * several do. For saved bookings the reduction data must be loaded before validation.
 */
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.Rechnungswesen;
using Vallalia.Common;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen.BusinessObjects.AbrechnungMitWe;
using Vallalia.Rechnungswesen.BusinessObjects.Kontenrahmen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.UStVA
{
    public static class UStVAMinderungUtils
    {
        /// <summary>
        /// Besides Ok and Error, the two Storno values tell the caller which single action the
        /// messages still allow: deleting, or saving a reversal.
        /// </summary>
        [Serializable]
        public enum ValidationResults
        {
            Ok,
            Error,
            ErrorStornoDeletePossible,
            ErrorStornoSavePossible
        }

        /// <summary>
        /// For callers that only need the yes/no answer; the reason is discarded.
        /// </summary>
        public static bool CanCheckUStVAMinderung(BuchungBilanzBase bb)
        {
            return CanCheckUStVAMinderung(bb, out _);
        }

        /// <summary>
        /// Guards run in a fixed order and only the first failure is reported, so a pre-2021
        /// booking that is also not meant for the UStVA gets the year message.
        /// </summary>
        public static bool CanCheckUStVAMinderung(BuchungBilanzBase bb, out string whyNot)
        {
            if (bb == null)
                throw new ArgumentNullException(nameof(bb));

            if (bb.IsDauerbuchungOrRechnungsabgrenzung())
            {
                whyNot = "UStVA-Minderung nicht möglich, es wurde eine Dauerbuchung oder Rechnungsabgrenzung angegeben.";
                return false;
            }

            if (bb.Typ != BuchungBilanzTypen.Finanzbuchhaltung)
            {
                whyNot = "UStVA-Minderung ist nur in der Finanzbuchhaltung möglich.";
                return false;
            }

            if (bb.HauptBuchungId != 0 || (bb is BuchungBilanz buchungBilanz && buchungBilanz.Teilbuchungen.Count > 0))
            {
                whyNot = "UStVA-Minderung darf nicht bei einer Teilbuchung oder bei einer Hauptbuchung die Teilbuchungen enthält gesetzt werden.";
                return false;
            }

            // DateTime.MinValue counts as unset; any other date in either field blocks the
            // reduction.
            if (bb.Leistungsdatum > DateTime.MinValue || bb.Rechnungseingang > DateTime.MinValue)
            {
                whyNot = "In Verbindung mit Leistungsdatum oder Rechnungseingang ist eine UStVA-Minderung nicht möglich.";
                return false;
            }

            var refDate = BuchungBilanz.GetDatumBuchungUStVAWert(bb, out var isRefDateForUstVANotMandatory);

            // Only the year counts: 1 January 2021 passes, 31 December 2020 fails.
            if (refDate.Year < 2021)
            {
                whyNot = "UStVA-Minderung für Buchungen deren Datum vor 2021 liegt ist nicht möglich.";
                return false;
            }

            if (isRefDateForUstVANotMandatory)
            {
                whyNot = "UStVA-Minderung nicht möglich, es handelt sich um eine Buchung die nicht für die UStVA bestimmt ist.";
                return false;
            }

            whyNot = null;
            return true;
        }

        /// <summary>
        /// isRemoving matters only for an unreported reversal booking, where deleting is allowed
        /// but editing is not.
        /// </summary>
        public static ValidationResults ValidateBuchungInfoUStVAMinderung(BuchungBilanzBase bb, bool isRemoving, out string whyNot)
        {
            if (bb == null)
                throw new ArgumentNullException(nameof(bb));

            // bei Dauerbuchungen und Rechnungsabgrenzung gibt es UstVaMinderungInfos, daher DIESE rausfiltern!

            if (bb.IsDauerbuchungOrRechnungsabgrenzung())
            {
                // Returned before the IBuchung cast, so these bookings need not implement
                // IBuchung.
                whyNot = null;
                return ValidationResults.Ok;
            }

            if (!(bb is IBuchung iBuchung))
                throw new ArgumentException("Buchung muss Schnittstelle IBuchung gesetzt haben.");

            // Only saved bookings (Id > 0) need loaded reduction data; a new booking skips this
            // check.
            if (iBuchung.Id > 0 && !iBuchung.UStVAMinderungLoaded)
                throw new ArgumentException("Angaben zur UStVA-Minderung wurden nicht geladen");

            // Wenn keine Buchung, oder bisher nicht gemeldet, dann ist alles ok

            if (iBuchung.Id == 0 || iBuchung.UStVAMinderung == null)
            {
                whyNot = null;
                return ValidationResults.Ok;
            }

            var messages = new List<(ValidationResults, string)>();

            if (iBuchung.UStVAMinderung.IsStornobuchung)
            {
                // A zero UStVAZeitraum means the reversal has not been reported yet.
                if (bb.UStVAZeitraum == 0)
                {
                    if (!isRemoving)
                        messages.Add((ValidationResults.ErrorStornoDeletePossible, $"Diese Buchung ist eine Stornobuchung zur UStVA-Kennziffer {iBuchung.UStVAMinderung.Kennziffer} und kann daher nicht korrigiert sondern nur gelöscht werden!"));
                }
                else
                    messages.Add((ValidationResults.Error, $"Diese Buchung wurde als Storno bereits zur Kennziffer {iBuchung.UStVAMinderung.Kennziffer} in der UStVA gemeldet und kann daher nicht korrigiert oder gelöscht werden!"));
            }

            // Wurde die Minderung bereits einmal storniert, dann darf sie nicht mehr bearbeitet oder gelöscht werden!

            if (iBuchung.UStVAMinderung.IsStorniert)
                messages.Add((ValidationResults.Error, $"Diese Buchung wurde bereits mit der Buchung {iBuchung.UStVAMinderung.NummerStornoBuchung} storniert und kann daher nicht korrigiert oder gelöscht werden!"));

            // Ist der Zeitraum der UStVA bei der Buchung bereits gesetzt, dann kann der Datensatz in der Datenbank nur storniert werden!

            if (bb.UStVAZeitraum != 0 && !iBuchung.UStVAMinderung.IsStornobuchung && !iBuchung.UStVAMinderung.IsStorniert)
                messages.Add((ValidationResults.ErrorStornoSavePossible, $"Diese Buchung wurde bereits zur Kennziffer {iBuchung.UStVAMinderung.Kennziffer} in der UStVA gemeldet und kann daher nicht korrigiert oder gelöscht, sondern nur storniert werden!"));

            if (messages.Count==0)
            {
                whyNot = null;
                return ValidationResults.Ok;
            }

            // Example: a reported, not reversed booking adds only the ErrorStornoSavePossible
            // message, so that value and text are returned.
            if (messages.Count == 1)
            {
                whyNot = messages[0].Item2;
                return messages[0].Item1;
            }

            // Example: a reported reversal booking that is itself reversed adds two Error
            // messages, returned as Error with both texts on separate lines.
            whyNot = string.Join(Environment.NewLine, messages.Select(m => m.Item2));
            return ValidationResults.Error;
        }
    }
}
