/*
 * Checks whether edits or deletions of ledger bookings and their part bookings may go ahead once
 * figures from them have already been reported, and opens a simple correction dialog. CheckZM and
 * Check13B each take a map from every edited booking to its deleting flag and its original copy.
 * Each tests the main booking and then its part bookings, stops at the first refusal, and can tell
 * the user why in a message box. Whether a booking is refused is decided by rules that exist both
 * as local functions inside the two checks and as internal methods for single-booking callers.
 * Nothing is stored between calls.
 */
using Vallalia.Core.UI;
using Vallalia.Rechnungswesen.UI;
using Vallalia.UStvaKorrektur;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.UStVA
{
    public static class UStVAHandler
    {
        /// <summary>
        /// Passes an empty info text to the overload below.
        /// </summary>
        public static bool ShowDialogKorrekturSimple(IWin32Window owner, bool loeschen, out UStVAKorrektur korrektur)
        {
            return ShowDialogKorrekturSimple(owner, loeschen, string.Empty, out korrektur);
        }
        /// <summary>
        /// Shows the correction dialog modally. It returns true with the dialog's correction only
        /// when the user closes it with OK; otherwise it returns false and sets korrektur to its
        /// default.
        /// </summary>
        public static bool ShowDialogKorrekturSimple(IWin32Window owner, bool loeschen, string infoText, out UStVAKorrektur korrektur)
        {
            // The dialog is disposed when the using block ends, so GetKorrektur has to be read
            // inside the block, before disposal.
            using (var dialog = new UStVAKorrekturSimpleDialog(loeschen, infoText))
            {
                if (dialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                {
                    korrektur = dialog.GetKorrektur();
                    return true;
                }
            }
            korrektur = default;
            return false;
        }
        /// <summary>
        /// Returns true when no booking in the map is refused by the ZM rule. Entries are visited
        /// in dictionary order, and the first refused booking or part booking ends the loop; a
        /// message box is shown only if showMsgBox is set. An empty map returns true.
        /// </summary>
        public static bool CheckZM(IWin32Window owner, Dictionary<BuchungBilanz, (bool deleting, BuchungBilanz original)> buchungenMitOriginal, bool showMsgBox)
        {

            // Refuses only bookings that are already stored (Id not 0) and already carry a ZM
            // period. Deleting such a booking is refused. Editing it is refused when the account,
            // counter-account, internal-market ID number or UStVA month differ from the original.
            // Without an original, a booking that is not being deleted passes. Example: a stored
            // booking with a ZM period moved from 10 March to 28 March passes, but moved to 1
            // April or given a new GKontoId it is refused.
            bool _checkZMInternal(BuchungBilanzBase buchung, BuchungBilanzBase optOriginal, bool isDeleting)
            {
                // allow-all of loading (1st.load, dbLoad)
                if (buchung.Id == 0)
                    return true;
                // A ZM period of 0 lets any change or deletion through.
                if (buchung.ZMZeitraum == 0)
                    return true;
                // ab hier Erfassung im Speicher bereits mit ZM veröffentlicht:
                if (isDeleting) // Löschen nicht zulassen
                    return false;
                if (optOriginal != null)
                {
                    if (buchung.KontoId != optOriginal.KontoId)
                        return false;
                    if (buchung.GKontoId != optOriginal.GKontoId)
                        return false;
                    if (buchung.IdNummerBinnenmarkt != optOriginal.IdNummerBinnenmarkt)
                        return false;
                    // Month and year are compared, so a shift from March of one year to March of
                    // another is refused.
                    if (Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out _).Month != Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(optOriginal, out _).Month
                        || Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out _).Year != Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(optOriginal, out _).Year)
                        return false;
                }
                return true;
            }
            (BuchungBilanzBase buchung, bool deleting)? buchungWithErr = null;
            foreach (var buchungOpt in buchungenMitOriginal)
            {
                // The main booking is checked with its own deleting flag; if it is refused, its
                // part bookings are not checked.
                if (!_checkZMInternal(buchungOpt.Key, buchungOpt.Value.original, buchungOpt.Value.deleting))
                    buchungWithErr = (buchungOpt.Key, buchungOpt.Value.deleting);
                if (buchungWithErr == null
                    && buchungOpt.Key.TeilbuchungenAll.Count > 0)
                {
                    foreach (var teil in buchungOpt.Key.TeilbuchungenAll)
                    {
                        // The original part booking is matched by equal Id, and only for Ids above
                        // 0. New unsaved parts therefore get no original and are judged like
                        // additions. A null original or a null part list also yields null.
                        var tolOpt = buchungOpt.Value.original?.TeilbuchungenAll?.FirstOrDefault(x => x.Id > 0 && x.Id == teil.Id);
                        // A part counts as being deleted when the whole booking is deleted or the
                        // part itself is flagged Geloescht.
                        if (!_checkZMInternal(teil, tolOpt, buchungOpt.Value.deleting || teil.Geloescht))
                        {
                            buchungWithErr = (teil, buchungOpt.Value.deleting || teil.Geloescht);
                            break;
                        }
                    }
                }
                // On a refusal, the label is built as "main number / part number" for a part
                // booking and as the booking's own number otherwise.
                if (buchungWithErr != null)
                {
                    // Without a message box the loop just stops, and the return value still
                    // reports the refusal.
                    if (!showMsgBox)
                        break;
                    // err
                    var vers = buchungWithErr.Value.buchung.HauptBuchung != null ? $"{buchungWithErr.Value.buchung.HauptBuchung.Nummer} / {buchungWithErr.Value.buchung.Nummer}" : $"{buchungWithErr.Value.buchung.Nummer}";
                    var text = "";
                    // The message text and the dialog title depend on whether the refused booking
                    // was being deleted or edited.
                    if (buchungWithErr.Value.deleting)
                        text = $"Die Erfassung {vers} wurde schon mit einer ZM angemeldet!\n\nDas Löschen dieser Erfassung ist somit nicht möglich. Zur Berichtigung von falsch gemeldeten Werten führen Sie entweder mit einer neuen Buchung die Stornierung mit allen Angaben der Ursprungsbuchung durch oder Sie korrigieren den Betrag dieser Erfassung auf Null.";
                    else
                        text = $"Die Erfassung {vers} wurde schon mit einer ZM angemeldet!\n\nEine Korrektur Erlöskonto, Datum und UStID-Nr. ist somit nicht möglich. Zur Berichtigung von falsch gemeldeten Werten führen Sie entweder mit einer neuen Buchung die Stornierung mit allen Angaben der Ursprungsbuchung durch oder Sie korrigieren den Betrag dieser Erfassung auf Null.";
                    MessageBox.Show(owner, text, buchungWithErr.Value.deleting ? "Löschen Erfassung" : "Korrigieren Erfassung", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;
                }
            }
            // True only when no booking or part booking was refused.
            return buchungWithErr == null;
        }
        /// <summary>
        /// Returns true when no booking in the map is refused by the §13b rule. Entries are visited
        /// in dictionary order, and the method returns false at the first refusal whether or not a
        /// message box is shown. Unlike CheckZM, deletions always pass here.
        /// </summary>
        public static bool Check13B(IWin32Window owner, Dictionary<BuchungBilanz, (bool deleting, BuchungBilanz original)> buchungenMitOriginal, bool showMsgBox)
        {

            // Refuses only a change of the UStVA13B code on a stored booking that has an original.
            // Even then it refuses only when the UStVA date, or the isBayer25 flag that
            // GetDatumBuchungUStVAWert reports, differs from the original's. Example: a code
            // changed from 0 to a nonzero value passes when the UStVA date and flag are unchanged,
            // but the same change is refused when the UStVA date is one day later. Unlike the ZM
            // rule, the whole date value is compared, not just month and year.
            bool _check13BInternal(BuchungBilanzBase buchung, BuchungBilanzBase optOriginal, bool isDeleting)
            {
                // allow-all of loading (1st.load, dbLoad)
                if (buchung.Id == 0)
                    return true;
                if (isDeleting) // Löschen
                    return true;
                // Without an original the booking is treated as new and passes.
                if (optOriginal == null) // neue Erfassung
                    return true;
                if (buchung.UStVA13B == optOriginal.UStVA13B)
                    return true;
                if (buchung.UStVA13B == 0 && optOriginal.UStVA13B == 0)
                    return true;
                if (Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out var isBayer25)
                        != Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(optOriginal, out var isBayer25Orig)
                    || isBayer25 != isBayer25Orig)
                    return false;
                return true;
            }
            (BuchungBilanzBase buchung, BuchungBilanzBase optOriginal, bool deleting)? buchungWithErr = null;
            foreach (var buchungOpt in buchungenMitOriginal)
            {
                if (!_check13BInternal(buchungOpt.Key, buchungOpt.Value.original, buchungOpt.Value.deleting))
                    buchungWithErr = (buchungOpt.Key, buchungOpt.Value.original, buchungOpt.Value.deleting);
                if (buchungWithErr == null
                    && buchungOpt.Key.TeilbuchungenAll.Count > 0)
                {
                    foreach (var teil in buchungOpt.Key.TeilbuchungenAll)
                    {
                        // Matches the original part booking by equal Id above 0, as in CheckZM;
                        // new parts and a missing original part list yield null.
                        var tolOpt = buchungOpt.Value.original?.TeilbuchungenAll?.FirstOrDefault(x => x.Id > 0 && x.Id == teil.Id);
                        // A part counts as being deleted when the whole booking is deleted or the
                        // part is flagged Geloescht.
                        if (!_check13BInternal(teil, tolOpt, buchungOpt.Value.deleting || teil.Geloescht))
                        {
                            // The original part is kept in the error so that the message can cite
                            // how it was booked.
                            buchungWithErr = (teil, tolOpt, buchungOpt.Value.deleting || teil.Geloescht);
                            break;
                        }
                    }
                }
                if (buchungWithErr != null)
                {
                    if (showMsgBox)
                    {
                        // err
                        var vers = buchungWithErr.Value.buchung.HauptBuchung != null ? $"{buchungWithErr.Value.buchung.HauptBuchung.Nummer} / {buchungWithErr.Value.buchung.Nummer}" : $"{buchungWithErr.Value.buchung.Nummer}";
                        var text = "";
                        // optOriginal is not null here, because the rule passes every booking that
                        // has no original. The original's 13b code is looked up to name the
                        // paragraph it was booked under.
                        var result13BSachverhalt = UStVA13BSachverhalt.TryGetPg13B(buchungWithErr.Value.optOriginal.UStVA13B, out var sachverhalt);
                        // If the lookup fails or yields type None, the text says the booking was
                        // not booked under § 13b. Both texts cite the original's UStVA due date.
                        if (result13BSachverhalt && sachverhalt.Type != UStVA13BSachverhaltType.None)
                            text = $@"Die Erfassung {vers} wurde bereits gem. '{sachverhalt.Paragraph}' und mit der UStVa Fälligkeit zum {Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(buchungWithErr.Value.optOriginal, out _):d} verbucht!
Eine Korrektur ist nur gem. '{sachverhalt.Paragraph}' oder laut UStVa Fälligkeit {Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(buchungWithErr.Value.optOriginal, out _):d} möglich.

Für eine Korrektur muss die Erfassung zunächst storniert werden, danach erzeugen Sie bitte eine neue Erfassung.";
                        else
                            text = $@"Die Erfassung {vers} wurde bisher nicht gem. § 13b UStG und mit der UStVa Fälligkeit zum {Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(buchungWithErr.Value.optOriginal, out _):d} verbucht!
Eine Korrektur ist nur ohne § 13b UStG oder laut UStVa Fälligkeit {Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(buchungWithErr.Value.optOriginal, out _):d} möglich.

Für eine Korrektur muss die Erfassung zunächst storniert werden, danach erzeugen Sie bitte eine neue Erfassung.";
                        MessageBox.Show(owner, text, buchungWithErr.Value.deleting ? "Löschen Erfassung" : "Korrigieren Erfassung", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    // Returns at the first refusal, so later entries in the map are not checked.
                    return false;
                }
            }
            // Reached only when every booking and part booking passed, including for an empty map.
            return true;
        }

        /// <summary>
        /// Applies the same rule as the local function in CheckZM to one booking or part booking.
        /// It shows no message and does not descend into part bookings.
        /// </summary>
        internal static bool CheckZMInternal(BuchungBilanzBase buchung, BuchungBilanzBase optOriginal, bool isDeleting)
        {
            // allow-all of loading (1st.load, dbLoad)
            if (buchung.Id == 0)
                return true;
            if (buchung.ZMZeitraum == 0)
                return true;
            // ab hier Erfassung im Speicher bereits mit ZM veröffentlicht:
            if (isDeleting) // Löschen nicht zulassen
                return false;
            if (optOriginal != null)
            {
                if (buchung.KontoId != optOriginal.KontoId)
                    return false;
                if (buchung.GKontoId != optOriginal.GKontoId)
                    return false;
                if (buchung.IdNummerBinnenmarkt != optOriginal.IdNummerBinnenmarkt)
                    return false;
                if (Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out _).Month != Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(optOriginal, out _).Month
                    || Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out _).Year != Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(optOriginal, out _).Year)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Applies the same rule as the local function in Check13B to one booking. Deletions, new
        /// bookings and unchanged 13b codes pass, and no message is shown.
        /// </summary>
        internal static bool Check13BInternal(BuchungBilanzBase buchung, BuchungBilanzBase optOriginal, bool isDeleting)
        {
            // allow-all of loading (1st.load, dbLoad)
            if (buchung.Id == 0)
                return true;
            if (isDeleting) // Löschen
                return true;
            if (optOriginal == null) // neue Erfassung
                return true;
            if (buchung.UStVA13B == optOriginal.UStVA13B)
                return true;
            if (buchung.UStVA13B == 0 && optOriginal.UStVA13B == 0)
                return true;
            // The full UStVA date and the isBayer25 flag must both match the original's for a
            // changed 13b code to pass.
            if (Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out var isBayer25)
                    != Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(optOriginal, out var isBayer25Orig)
                || isBayer25 != isBayer25Orig)
                return false;
            return true;
        }
    }
}
