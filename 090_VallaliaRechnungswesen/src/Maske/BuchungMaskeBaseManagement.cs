/*
 * Holds the state behind one booking entry mask: a booking, either a main or a partial booking,
 * together with the client and fiscal-year context taken from a BuchungBaseManagement. ReadField
 * turns booking values into display text or raw input text, and WriteField parses input back,
 * checks it and stores it. Where a change touches the linked Verrechnung booking or the
 * calculation, WriteField then runs CheckMultiBuchung and CheckBerechnung, and it raises SetData
 * for the field. The static ReadInternal and WriteInternal helpers do the raw conversions and need
 * no instance. Derived classes supply calculation, validation, saving, dialogs and the handling of
 * incomplete input through the abstract members.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.BusinessObjects;
using DrariRia;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.UStVA;

namespace Vallalia.Rechnungswesen.Maske
{
    /// <summary>
    /// Wraps one booking at a time, set in the constructor or later through SetBuchung. All
    /// instance read and write helpers act on that booking and on the management object's current
    /// client and fiscal year.
    /// </summary>
    public abstract class BuchungMaskeBaseManagement : IBuchungMaskeBaseManagement, IDisposable
    {
        /// <summary>
        /// Parent window for help. Dispose sets it to null, after which Owner returns null and
        /// ShowHelp does nothing.
        /// </summary>
        private IWin32Window owner;
        private BuchungMaskeKeys keys;
        /// <summary>
        /// Source of client, fiscal year, lookups for accounts, tax keys and cost centres, and
        /// loading of related objects. It is never null after construction.
        /// </summary>
        private BuchungBaseManagement management;

        /// <summary>
        /// The booking being edited. It is never null, because both the constructor and SetBuchung
        /// reject null.
        /// </summary>
        private BuchungBilanzBase buchung;

        /// <summary>
        /// Typed views of buchung, filled by SetBuchung. buchungHaupt is non-null only when the
        /// booking is a BuchungBilanz, and buchungTeil only when it is a BuchungBilanzTeil. Code
        /// that needs the main booking (multi bookings, foreign currency) checks buchungHaupt for
        /// null.
        /// </summary>
        private BuchungBilanz buchungHaupt;
        private BuchungBilanzTeil buchungTeil;

        /// <summary>
        /// owner may be null, while keys, management and buchung are required. SetBuchung is
        /// virtual and is called here, so an override in a derived class runs before that class's
        /// own constructor body.
        /// </summary>
        protected BuchungMaskeBaseManagement(IWin32Window owner, BuchungMaskeKeys keys, BuchungBaseManagement management, BuchungBilanzBase buchung)
        {
            if (keys == null)
                throw new ArgumentNullException(nameof(keys));

            if (management == null)
                throw new ArgumentNullException(nameof(management));

            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));

            this.owner = owner;
            this.keys = keys;
            this.management = management;

            this.SetBuchung(buchung);
        }

        /// <summary>
        /// Releases the owner window, so a manager kept for saving does not hold a closed dialog
        /// (RechnungsabgrenzungenAktivierenDialog uses one in a using block).
        /// </summary>
        public virtual void Dispose()
        {
            this.owner = null;
        }

        /// <summary>
        /// Creates a mask manager of the same kind for a partial booking, using the given owner
        /// window.
        /// </summary>
        public abstract BuchungMaskeBaseManagement Create(IWin32Window owner, BuchungBilanzTeil teilBuchung);

        /// <summary>
        /// When true, the public CheckBerechnung returns at once. Field writes still store their
        /// values, but no calculation and no BerechnungInfo event follow.
        /// </summary>
        public bool DisableCheckBerechnung { get; set; }

        /// <summary>
        /// Returns a gross amount for a net amount and booking, or null. How the amount is derived
        /// is left to the derived class.
        /// </summary>
        public abstract decimal? BerechnungBrutto(decimal netto, BuchungBilanzBase buchung);

        /// <summary>
        /// Runs the derived calculation check on the current booking and reports its messages.
        /// WriteField calls it after amount, tax key and account changes, and WriteKontenId calls
        /// it after it changes an account.
        /// </summary>
        public void CheckBerechnung()
        {
            if (DisableCheckBerechnung)
                return;

            List<(bool, string)> infoTexte;
            CheckBerechnung(out infoTexte);
            // Only a non-empty message list raises BerechnungInfo. A null or empty list ends
            // silently.
            if (infoTexte != null && infoTexte.Count > 0)
                OnBerechnungInfo(new BuchungMaskeSetBerechnungInfoEventArgs(Buchung, infoTexte));
        }

        /// <summary>
        /// Derived check for the current booking. Each tuple pairs a flag with a message text, and
        /// the list is passed on unchanged in the event args.
        /// </summary>
        protected abstract void CheckBerechnung(out List<(bool, string)> infoTexte);
        /// <summary>
        /// Overload that checks any given booking rather than the current one, and returns a
        /// booking together with its messages.
        /// </summary>
        public abstract BuchungBilanzBase CheckBerechnung(BuchungBilanzBase buchung, out List<(bool, string)> infoTexte);

        public IWin32Window Owner
        {
            get { return owner; }
        }

        /// <summary>
        /// Client and fiscal year always come from the management, not from the booking. A booking
        /// from another client or year therefore still sees the management's values here.
        /// </summary>
        public Mandant Mandant
        {
            get { return management.Mandant; }
        }

        public Wirtschaftsjahr Wirtschaftsjahr
        {
            get { return management.Wirtschaftsjahr; }
        }

        public BuchungBilanzBase Buchung
        {
            get { return buchung; }
        }

        public BuchungBilanz BuchungHaupt
        {
            get { return buchungHaupt; }
        }
        public BuchungBilanzTeil BuchungTeil
        {
            get { return buchungTeil; }
        }

        /// <summary>
        /// Null when the booking does not implement IBuchung.
        /// </summary>
        public IBuchung BuchungInterface
        {
            get { return buchung as IBuchung; }
        }

        public BuchungMaskeKeys Keys
        {
            get { return keys; }
        }

        public BuchungBaseManagement Management
        {
            get { return management; }
        }
        /// <summary>
        /// Explicit interface implementation that exposes the same management object under the
        /// interface type.
        /// </summary>
        IBuchungBaseManagement IBuchungMaskeBaseManagement.Management
        {
            get { return Management; }
        }

        /// <summary>
        /// Replaces the edited booking and recomputes both typed views, so a previous main booking
        /// leaves no stale buchungHaupt behind. It neither raises SetData nor runs any check.
        /// </summary>
        protected internal virtual void SetBuchung(BuchungBilanzBase buchung)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));

            this.buchung = buchung;

            this.buchungHaupt = buchung as BuchungBilanz;
            this.buchungTeil = buchung as BuchungBilanzTeil;
        }

        /// <summary>
        /// Convenience form that drops the explanation text.
        /// </summary>
        public bool ReadOnly()
        {
            string info;
            return this.ReadOnly(out info);
        }

        /// <summary>
        /// Decides whether the mask must block editing. Fibu bookings are blocked when the
        /// management has no active Fibu mask. Otherwise the lock comes from the fiscal-year status
        /// that matches the booking type: StatusFiBu for Finanzbuchhaltung, Status for every other
        /// type. The first reason found goes to readonlyText, and null there means editable.
        /// </summary>
        public virtual bool ReadOnly(out string readonlyText)
        {
            if (buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung && !management.IsFibuMaskeAktiv)
            {
                readonlyText = "Fibu-Erfassungen können nicht bearbeitet werden.";
                return true;
            }

            if (buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung && this.Wirtschaftsjahr.StatusFiBu == WirtschaftsjahrStatus.Gesperrt
                || buchung.Typ != BuchungBilanzTypen.Finanzbuchhaltung && this.Wirtschaftsjahr.Status == WirtschaftsjahrStatus.Gesperrt)
            {
                readonlyText = "Wirtschaftsjahr ist gesperrt.";
                return true;
            }

            readonlyText = null;
            return false;
        }

        /// <summary>
        /// Checks, in a fixed order, whether a main booking may be deleted, and returns the first
        /// blocking reason in warumNicht. True with null means deletion is allowed. A null booking
        /// is refused. A Dauerbuchung or Rechnungsabgrenzung is allowed at once and skips every
        /// later check, including client and fiscal year.
        /// </summary>
        public static bool Removeable(IBuchungBaseManagement management, BuchungBilanz buchung, out string warumNicht)
        {
            if (buchung == null)
            {
                warumNicht = "Keine Hauptbuchung in der Bearbeitung";
                return false;
            }

            if (buchung.IsDauerbuchungOrRechnungsabgrenzung())
            {
                warumNicht = null;
                return true;
            }

            // Deletion is allowed only in the client and fiscal year the management is currently
            // working in.
            if (buchung.MandantId != management.Mandant.Id)
            {
                warumNicht = "Die Buchung stammt von einem anderen Mandanten und kann nur bei diesem gelöscht werden";
                return false;
            }

            if (buchung.WirtschaftsjahrId != management.Wirtschaftsjahr.Id)
            {
                warumNicht = "Die Buchung stammt aus einem anderen Wirtschaftsjahr und kann nur in diesem gelöscht werden";
                return false;
            }

            // The UStVA generator is disposed after its two checks. A running second activation
            // for the booking's client blocks deletion with the generator's own reason.
            using (var ustvaManager = management.CreateUStVAGenerator())
            {
                string warumNichtUStVAGen;
                if (ustvaManager.IsUStVASecondActivationRunning(buchung.MandantId, out warumNichtUStVAGen))
                {
                    warumNicht = warumNichtUStVAGen;
                    return false;
                }
                // alte UStVA nach Migration: Korrektur von berechneten Buchungen ist NICHT erlaubt, da sonst Buchungsdifferenz UStVA und Buchungen auftritt
                if (ustvaManager.IsMigrationAltePgUStVA(new BuchungBilanz[] { buchung }).Contains(buchung))
                {
                    warumNicht = "Zu dieser Buchung gab es Korrekturen in der alten UStVA und kann daher nicht korrigiert oder gelöscht werden!";
                    return false;
                }
            }

            // Bookings with one of the four data-takeover codes, the consolidation code or either
            // in-progress accrual code are refused by their code alone, whatever their type.
            if (buchung.Buchungscode == Buchungscodes.DatenPgVor || buchung.Buchungscode == Buchungscodes.DatenPgVorAV ||
                buchung.Buchungscode == Buchungscodes.DatenPgVorPos || buchung.Buchungscode == Buchungscodes.DatenPgVorSachk)
            {
                warumNicht = "Buchungen aus der Datenübernahme Vorprogramm können nicht gelöscht werden!";
                return false;
            }

            if (buchung.Buchungscode == Buchungscodes.Konsolidierung)
            {
                warumNicht = "Buchungen aus der Konsolidierung können nicht gelöscht werden!";
                return false;
            }

            if (buchung.Buchungscode == Buchungscodes.RechnungsabgrenzungInArbeitBearbeitungsvorschlag || buchung.Buchungscode == Buchungscodes.RechnungsabgrenzungInArbeitBestaetigt)
            {
                warumNicht = "Abgrenzungsbuchungen können nicht gelöscht werden!";
                return false;
            }

            // For Fibu bookings, an Abschreibung or Anlagenzugang code on the main booking or on
            // any partial booking refuses deletion here.
            if (buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung)
            {
                if (buchung.Buchungscode == Buchungscodes.Abschreibung || buchung.Buchungscode == Buchungscodes.Anlagenzugang ||
                    buchung.Teilbuchungen.Any(x => x.Buchungscode == Buchungscodes.Abschreibung || x.Buchungscode == Buchungscodes.Anlagenzugang))
                {
                    warumNicht = "Buchungen aus der vallalia.anlag können nur in vallalia.anlag gelöscht werden!";
                    return false;
                }
            }

            // Fibu bookings whose Quelle is DatenImportPg are refused even when their code passed
            // the earlier checks.
            if (buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung && buchung.Quelle == Buchungsquellen.DatenImportPg)
            {
                warumNicht = "Diese Buchung stammt aus der Datenübernahme Vorprogramm und kann nicht korrigiert oder gelöscht werden!";
                return false;
            }

            // The UStVA reduction validation runs unless the mask settings set
            // IgnoreOnValidationUStVAMinderung. It covers the main booking and its partial
            // bookings, but only saved ones (Id > 0) that are not a Dauerbuchung or
            // Rechnungsabgrenzung. The first result other than Ok ends the check with its text.
            if (management == null || management.MaskeSettings == null || !management.MaskeSettings.IgnoreOnValidationUStVAMinderung)
            {
                // A null Teilbuchungen list is treated as empty, so only the main booking is
                // checked.
                foreach (var checkBuchung in new BuchungBilanzBase[] { buchung }.Union(buchung.Teilbuchungen?.ToArray() ?? new BuchungBilanzTeil[0]))
                {
                    if (checkBuchung.Id > 0 && !checkBuchung.IsDauerbuchungOrRechnungsabgrenzung())
                    {
                        string uStVAMinderungValidationinfoUText;
                        var validationResult =
                            UStVAMinderungUtils.ValidateBuchungInfoUStVAMinderung(checkBuchung, isRemoving: true, whyNot: out uStVAMinderungValidationinfoUText);

                        if (validationResult != UStVAMinderungUtils.ValidationResults.Ok)
                        {
                            warumNicht = uStVAMinderungValidationinfoUText;
                            return false;
                        }
                    }
                }
            }

            warumNicht = null;
            return true;
        }

        /// <summary>
        /// Derived validation of a main booking against mask settings and a reference date. It
        /// returns message texts and, in faultyField, the mask field concerned if there is one.
        /// </summary>
        public abstract List<string> ValidateBuchung(BuchungBilanz buchung, BuchungMaskeSettings maskeSettings, DateTime stichtag, bool checkUStId, out BuchungMaskeControlFields? faultyField);

        /// <summary>
        /// Brings the linked Verrechnung booking in line with the main booking after a change:
        /// deleted flag, missing account objects, client, fiscal year and dynamic additional text.
        /// It does nothing for partial bookings, for main bookings without a
        /// MultiBuchungVerrechnung, or when no linked booking is returned.
        /// </summary>
        public void CheckMultiBuchung()
        {
            if (buchungHaupt != null && buchungHaupt.MultiBuchungVerrechnung != null)
            {
                var buchungPos1 = buchungHaupt;
                var buchungPos2 = buchungHaupt.MultiBuchungVerrechnung.GetLinkedBuchung(buchungPos1);

                if (buchungPos2 == null)
                    return;

                // The linked booking counts as deleted when its account on the Verrechnung side is
                // empty: GKontoId when IstGKontoVerrechnungskonto is set, KontoId otherwise.
                // Example: IstGKontoVerrechnungskonto true and GKontoId 0 marks it deleted. A
                // later call after a GKonto has been entered clears the flag again.
                bool isVerrechnungIsGKontoIsEmpty = buchungHaupt.MultiBuchungVerrechnung.IstGKontoVerrechnungskonto && buchungPos2.GKontoId == 0;
                bool isVerrechnungIsKontoIsEmpty = !buchungHaupt.MultiBuchungVerrechnung.IstGKontoVerrechnungskonto && buchungPos2.KontoId == 0;
                
                buchungPos2.Geloescht = isVerrechnungIsGKontoIsEmpty || isVerrechnungIsKontoIsEmpty;

                if (!buchungPos2.Geloescht)
                {
                    // bei den kleinsten Änderungen an einer Hauptbuchung
                    // muss die verrechnungsbezogene Buchung ggf. nachgezogen werden:

                    var linkedKonten = new List<long>();

                    // Only ids whose account object is not loaded yet are collected, and they are
                    // fetched in one call to CheckLoadKonten.
                    if (buchungPos2.KontoId > 0 && buchungPos2.Konto == null) { linkedKonten.Add(buchungPos2.KontoId); }
                    if (buchungPos2.GKontoId > 0 && buchungPos2.GKonto == null) { linkedKonten.Add(buchungPos2.GKontoId); }
                    if (linkedKonten.Count > 0)
                    {
                        // Assigning Konto or GKonto may touch the Changed flag, so the flag is
                        // saved before and restored after. Loading related objects therefore never
                        // marks the linked booking as edited. Mandant and Wirtschaftsjahr below
                        // use the same pattern.
                        bool isChanged = buchungPos2.Changed;
                        var kontoDic = management.CheckLoadKonten(linkedKonten, false);
                        if (buchungPos2.KontoId > 0 && buchungPos2.Konto == null && kontoDic.TryGetValue(buchungPos2.KontoId, out Konto konto))
                        {
                            buchungPos2.Konto = konto;
                        }
                        if (buchungPos2.GKontoId > 0 && buchungPos2.GKonto == null && kontoDic.TryGetValue(buchungPos2.GKontoId, out konto))
                        {
                            buchungPos2.GKonto = konto;
                        }
                        buchungPos2.Changed = isChanged;
                    }

                    // The linked booking's client comes from its account, Konto first and then
                    // GKonto. Without any account, the client id is reset to 0.
                    Konto verrechnungsKonto = buchungPos2.Konto ?? buchungPos2.GKonto;

                    if (verrechnungsKonto == null)
                    {
                        buchungPos2.MandantId = 0;
                    }
                    else if (verrechnungsKonto != null && buchungPos2.MandantId != verrechnungsKonto.MandantId)
                    {
                        buchungPos2.MandantId = verrechnungsKonto.MandantId;
                    }

                    // The Mandant object is loaded only when the id is set but the object is
                    // missing.
                    if (buchungPos2.MandantId > 0 && buchungPos2.Mandant == null)
                    {
                        var mandantDic = management.CheckLoadMandanten(new long[] { buchungPos2.MandantId });
                        if (mandantDic.TryGetValue(buchungPos2.MandantId, out Mandant mandant))
                        {
                            bool isMandantChanged = buchungPos2.Changed;
                            buchungPos2.Mandant = mandant;
                            buchungPos2.Changed = isMandantChanged;
                        }
                    }

                    // The fiscal year is looked up for the linked booking's client at the main
                    // booking's Belegdatum. Example: a main booking dated 15.03.2024 and a client
                    // fiscal year covering that date give that year's id. Without client, without
                    // date, or without a matching year, the id becomes 0.
                    if (buchungPos2.Mandant == null || buchungPos1.Belegdatum == DateTime.MinValue)
                    {
                        buchungPos2.WirtschaftsjahrId = 0;
                    }
                    else
                    {
                        var wirtschaftsjahr = management.FindWirtschaftsjahr(buchungPos2.Mandant, buchungPos1.Belegdatum);
                        // The object is replaced only when no year is found or the found id
                        // differs from the stored one.
                        if (wirtschaftsjahr == null || wirtschaftsjahr.Id != buchungPos2.WirtschaftsjahrId)
                        {
                            buchungPos2.WirtschaftsjahrId = wirtschaftsjahr != null ? wirtschaftsjahr.Id : 0;

                            bool isWirtschaftsjahrChanged = buchungPos2.Changed;
                            buchungPos2.Wirtschaftsjahr = wirtschaftsjahr;
                            buchungPos2.Changed = isWirtschaftsjahrChanged;
                        }
                    }

                    // Without a client for the linked booking, the texts and Textbaustein ids of
                    // both bookings are cleared. Otherwise the VK and FW tags of both bookings are
                    // rewritten through SetDynamicZusatztext.
                    if (buchungPos2.Mandant == null)
                    {
                        buchungPos2.Zusatztext = string.Empty;
                        buchungPos2.TextbausteinId = 0;
                        buchungPos1.Zusatztext = string.Empty;
                        buchungPos1.TextbausteinId = 0;
                    }
                    else
                    {
                        this.SetDynamicZusatztext(buchungPos1);
                    }
                }
            }
        }
        /// <summary>
        /// Rewrites two tags in the Zusatztext of a main booking and of its linked Verrechnung
        /// booking, if one exists. The VK tag names the client number of the other booking; the FW
        /// tag gives the foreign-currency amount, rate and currency. Existing tags are replaced in
        /// place, missing ones are put in front with a separating space, and the rest of the text
        /// is kept.
        /// </summary>
        internal void SetDynamicZusatztext(BuchungBilanz buch)
        {
            if (buch == null)
                throw new ArgumentNullException(nameof(buch));

            // The array holds the given booking and, when one is linked, the linked booking, so
            // both texts are updated in one call.
            var orgBuch = new BuchungBilanz[] { buch };

            var verrBuch = buch.MultiBuchungVerrechnung?.GetLinkedBuchung(buch);
            if (verrBuch != null)
                orgBuch = new BuchungBilanz[] { buch, verrBuch };

            // regexVK matches a run of "VK:" tags with an optional space and digits, each bounded
            // by start or space and by end or space, ignoring case. Because the whole pattern is
            // starred, it also matches empty text at every position. That is why the evaluators
            // test the named group before replacing.
            string regexVK = @"((^| )(?'VK'VK\: ?[0-9]+)($| ))*";
            // regexFW matches "FW:", an amount of digits, commas and dots, one or two spaces,
            // "(Kurs: rate)" and a three-letter code. The tag built below is found again on a
            // later call only when land.Waehrung has three letters.
            string regexFW = @"((^| )(?'FW'FW\: ?[0-9,.]+  ?\(Kurs\: ?[0-9,.]+\) ?[a-zA-Z]{3})($| ))*";
            RegexOptions regexOptions = RegexOptions.IgnoreCase;

            // isReplaced is captured by both evaluators and reset before each Replace. Afterwards
            // it tells whether that Replace found an existing tag.
            bool isReplaced = false;
            foreach (var buchung in orgBuch)
            {
                // Each booking's VK tag uses the client of the booking linked to it. The main
                // booking therefore shows the other client's number, and the linked booking shows
                // the main booking's client number. The tag is written only when that other
                // booking has its Mandant loaded.
                var buchCop = buchung.MultiBuchungVerrechnung?.GetLinkedBuchung(buchung);

                if (buchCop != null && buchCop.Mandant != null)
                {
                    string copVKText = $"VK: {buchCop.Mandant.Nummer}";

                    isReplaced = false;
                    // Example: Zusatztext "VK: 12 Miete" with other client number 34. The first
                    // match is "VK: 12 ", and its VK group "VK: 12" becomes "VK: 34", giving "VK:
                    // 34 Miete". Text without a tag, such as "Miete", gets the same result through
                    // the prefix step below.
                    MatchEvaluator copVKEvaluation = (match) =>
                    {
                        if (match.Success && match.Groups["VK"].Success)
                        {
                            isReplaced = true;
                            return match.Value.Replace(match.Groups["VK"].Value, copVKText);
                        }
                        return match.Value;
                    };

                    if (String.IsNullOrEmpty(buchung.Zusatztext))
                    {
                        buchung.Zusatztext = copVKText + " ";
                    }
                    else
                    {
                        buchung.Zusatztext = Regex.Replace(buchung.Zusatztext, regexVK, copVKEvaluation, regexOptions);
                        if (!isReplaced)
                            buchung.Zusatztext = copVKText + " " + buchung.Zusatztext;
                    }
                    // The Textbaustein id is reset to 0 whenever the VK tag is written.
                    buchung.TextbausteinId = 0;
                }

                // Without a foreign currency, fremdText stays empty. An existing "FW" tag is then
                // replaced by empty text, and if none exists nothing is prepended.
                string fremdText = string.Empty;

                Land land;
                // The country is loaded only for a set FremdwaehrungLandId. If CheckLoadLaender
                // does not return it, fremdText stays empty, just as for a booking without foreign
                // currency.
                if (buchung.FremdwaehrungLandId > 0 && management.CheckLoadLaender(new long[] { buchung.FremdwaehrungLandId }).TryGetValue(buchung.FremdwaehrungLandId, out land))
                {
                    // Amount and rate are always formatted with the de-DE culture, which matches
                    // the comma and dot classes of regexFW. Example: amount 1234.5, rate 1.085 and
                    // currency USD give "FW: 1.234,50 (Kurs: 1,085) USD".
                    fremdText = $"FW: {buchung.FremdwaehrungBetrag.ToString("N2", CultureInfo.GetCultureInfo("de-DE"))} (Kurs: {buchung.FremdwaehrungKurs.ToString("#,####.########", CultureInfo.GetCultureInfo("de-DE"))}) {land.Waehrung}";
                }

                isReplaced = false;
                MatchEvaluator fremdEvaluation = (match) =>
                {
                    if (match.Success && match.Groups["FW"].Success)
                    {
                        isReplaced = true;
                        return match.Value.Replace(match.Groups["FW"].Value, fremdText);
                    }
                    return match.Value;
                };

                if (String.IsNullOrEmpty(buchung.Zusatztext))
                {
                    buchung.Zusatztext = fremdText.Length > 0 ? fremdText + " " : string.Empty;
                }
                else
                {
                    // An existing FW tag is overwritten with the new text, so a changed amount or
                    // rate updates it where it stands.
                    buchung.Zusatztext = Regex.Replace(buchung.Zusatztext, regexFW, fremdEvaluation, regexOptions);
                    if (!isReplaced && fremdText.Length > 0)
                        buchung.Zusatztext = fremdText + " " + buchung.Zusatztext;
                }
            }
        }
        /// <summary>
        /// Foreign-currency bookings are allowed only when all of these hold: a Finanzbuchhaltung
        /// booking, a BetragTyp other than KeinSaldo, a fiscal year with FWBuchungen enabled, and
        /// LizenzVallalia or LizenzCogitax set on the management.
        /// </summary>
        internal bool IsFwBuchungAllowed(BuchungBilanz buchung)
        {
            if (buchung == null || Management == null)
                throw new ArgumentNullException(nameof(buchung));

            if (buchung.Typ != BuchungBilanzTypen.Finanzbuchhaltung || buchung.BetragTyp == BuchungswertKennzeichen.KeinSaldo || !Wirtschaftsjahr.FWBuchungen)
                return false;

            // Fremdwährungsbuchungen nur in den der BuchungMaske übergeordneten Anwendungen möglich.
            if (!Management.LizenzVallalia && !Management.LizenzCogitax)
                return false;

            return true;
        }

        /// <summary>
        /// Liest den externen Wert aus der gegebenen <see cref="BuchungBilanzBase"/>.
        /// </summary>
        /// <param name="uet">Feld das gelesen werden soll</param>
        /// <param name="formatted">true für formatierte Werte für die Ausgabe, false für unformatierte Werte für die Eingabe</param>
        /// <returns>Gelesener Wert</returns>
        public string ReadField(BuchungMaskeControlFields uet, bool formatted)
        {
            // Formatted output is meant for display, and unformatted output is what the matching
            // WriteField case parses back. Example: Betrag 12.34 on Soll reads as "12.34 S"
            // formatted, in N2 of the current culture, and as "1234" unformatted.
            switch (uet)
            {
                case BuchungMaskeControlFields.Betrag: return ReadInternalBetrag(buchung, formatted);
                case BuchungMaskeControlFields.Zusatztext: return buchung.Zusatztext;
                case BuchungMaskeControlFields.Belegdatum: return ReadInternalDateTime(buchung.Belegdatum, formatted);
                case BuchungMaskeControlFields.Faelligdatum: return ReadInternalDateTime(buchung.Faelligdatum, formatted);
                case BuchungMaskeControlFields.Leistungsdatum: return ReadInternalDateTime(buchung.Leistungsdatum, formatted);
                case BuchungMaskeControlFields.Rechnungseingang: return ReadInternalDateTime(buchung.Rechnungseingang, formatted);
                case BuchungMaskeControlFields.Belegnummer: return buchung.Belegnummer;
                case BuchungMaskeControlFields.Belegnummer2: return buchung.Belegnummer2;
                // Both account fields pass the booking's own account id and the id held by the
                // linked Verrechnung booking. A non-zero linked id puts the multi marker in front.
                // Only GKonto asks for the "*" used for a main booking with partial bookings.
                case BuchungMaskeControlFields.Konto:
                case BuchungMaskeControlFields.GKonto:
                    return ReadInternalKonten(this.management,
                        buchung,
                        ReadInternalKontenId(buchung, uet, false),
                        ReadInternalKontenId(buchung, uet, true),
                        formatted, uet == BuchungMaskeControlFields.GKonto);
                case BuchungMaskeControlFields.Ueberleitungsart:
                    var converter = new DescriptiveEnumConverter(typeof(BuchungUeberleitungsarten));
                    return converter.ConvertToString(buchung.Ueberleitungsart);
                case BuchungMaskeControlFields.SbExport:
                    return buchung.SbExport ? "1" : "0";
                // The tax key is displayed for the date from GetDatumBuchungSteuer and the fiscal
                // year's KontenplanId.
                case BuchungMaskeControlFields.Steuerschluessel:
                    if (buchung.SteuerschluesselId <= 0)
                        return string.Empty;
                    return management.GetDisplaySteuerschluessel(buchung.SteuerschluesselId, false, stichtag: BuchungBilanz.GetDatumBuchungSteuer(buchung), kontenplanId: Wirtschaftsjahr.KontenplanId);
                case BuchungMaskeControlFields.Kostenstelle:
                    if (buchung.KostenstelleId <= 0)
                        return string.Empty;
                    return management.GetDisplayKostenstelleTraeger(buchung.KostenstelleId, false);
                case BuchungMaskeControlFields.Kostentraeger:
                    if (buchung.KostentraegerId <= 0)
                        return string.Empty;
                    return management.GetDisplayKostenstelleTraeger(buchung.KostentraegerId, false);
                // A quantity of 0 reads as empty; any other value is shown with four decimals.
                case BuchungMaskeControlFields.Menge:
                    if (buchung.Menge == 0)
                        return string.Empty;
                    return buchung.Menge.ToString("N4");
                case BuchungMaskeControlFields.Steuerbetrag:
                case BuchungMaskeControlFields.Steuerprozent:
                case BuchungMaskeControlFields.Steuerkonto:
                    return ReadInternalSteuer(management, buchung, uet);
                case BuchungMaskeControlFields.Skontobetrag:
                case BuchungMaskeControlFields.SkontoSts:
                case BuchungMaskeControlFields.Skontokonto:
                    return ReadInternalSkonto(management, buchung, uet);
                // Only the exchange rate is shown, in the same de-DE format as in the FW tag, and
                // only when both country and rate are set.
                case BuchungMaskeControlFields.Fremdwaehrung:
                    if (buchung.FremdwaehrungLandId == 0 || buchung.FremdwaehrungKurs == decimal.Zero)
                        return string.Empty;
                    return buchung.FremdwaehrungKurs.ToString("#,####.########", CultureInfo.GetCultureInfo("de-DE"));
                default:
                    return string.Empty;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string ReadInternalBetrag(BuchungBilanzBase buchung, bool formatted)
        {
            if (buchung == null)
                return string.Empty;

            if (formatted == false && buchung.GetBuchungId() == 0 && buchung.Betrag == decimal.Zero)
                return string.Empty;

            if (formatted)
            {
                string sollhaben = "(!)";
                switch (buchung.SollHaben)
                {
                    case SollHabenKennzeichen.Soll: sollhaben = "S"; break;
                    case SollHabenKennzeichen.Haben: sollhaben = "H"; break;
                }

                return buchung.Betrag.ToString("N2") + " " + sollhaben;
            }

            return (buchung.Betrag * 100).ToString("0");
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string ReadInternalDateTime(DateTime date, bool formatted)
        {
            if (date == DateTime.MinValue)
                return string.Empty;

            if (formatted)
            {
                return date.ToString("dd.MM.yyyy");
            }

            return date.ToString("ddMMyyyy");
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string ReadInternalSteuer(IBuchungBaseManagement management, BuchungBilanzBase buchung, BuchungMaskeControlFields uet)
        {
            if (management == null)
                throw new ArgumentNullException(nameof(management));

            var zBetraege = ((IBuchung)buchung)?.ZusatzBetraege;
            if (zBetraege == null)
                return string.Empty;

            BuchungBilanzZusatzBetr zBetrag = zBetraege[BuchungBilZusatzBetraege.Steuer];
            if (zBetrag == null)
                return string.Empty;

            switch (uet)
            {
                case BuchungMaskeControlFields.Steuerbetrag:
                    return zBetrag.Betrag.ToString("N2");

                case BuchungMaskeControlFields.Steuerprozent:
                    return zBetrag.Prozentsatz.ToString("N2");

                case BuchungMaskeControlFields.Steuerkonto:
                    if (zBetrag.KontoId == 0)
                        return string.Empty;
                    return management.GetDisplayKonto(zBetrag.KontoId, false);
            }
            return string.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string ReadInternalSkonto(IBuchungBaseManagement management, BuchungBilanzBase buchung, BuchungMaskeControlFields uet)
        {
            if (management == null)
                throw new ArgumentNullException(nameof(management));

            var zBetraege = ((IBuchung)buchung)?.ZusatzBetraege;
            if (zBetraege == null)
                return string.Empty;

            // The SkontoSteuerRichtig entry is preferred; SkontoRichtig is used only when it is
            // missing.
            BuchungBilanzZusatzBetr zBetrag = zBetraege[BuchungBilZusatzBetraege.SkontoSteuerRichtig] ?? zBetraege[BuchungBilZusatzBetraege.SkontoRichtig];
            if (zBetrag == null)
                return string.Empty;

            switch (uet)
            {
                case BuchungMaskeControlFields.Skontobetrag:
                    // A SkontoRichtig amount is shown with its sign flipped and a
                    // SkontoSteuerRichtig amount as stored. Example: SkontoRichtig -5 shows as
                    // 5.00 in N2.
                    return (zBetrag.Betrag * (zBetrag.Typ == BuchungBilZusatzBetraege.SkontoRichtig ? -1 : 1)).ToString("N2");

                case BuchungMaskeControlFields.SkontoSts:
                    if (zBetrag.SteuerschluesselId <= 0)
                        return string.Empty;
                    // Unlike ReadField's tax key, the chart of accounts here comes from the passed
                    // management's fiscal year.
                    return management.GetDisplaySteuerschluessel(zBetrag.SteuerschluesselId, false, stichtag: BuchungBilanz.GetDatumBuchungSteuer(buchung), kontenplanId: management.Wirtschaftsjahr.KontenplanId);

                case BuchungMaskeControlFields.Skontokonto:
                    if (zBetrag.KontoId == 0)
                        return string.Empty;
                    return management.GetDisplayKonto(zBetrag.KontoId, false);
            }
            return string.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string ReadInternalKonten(IBuchungBaseManagement management, BuchungBilanzBase buchung, long kontoId, long kontoMultiId, bool formatted, bool checkIfFormattedTeilbuchungen)
        {
            if (management == null)
                throw new ArgumentNullException(nameof(management));

            if (kontoId == 0)
            {
                if (formatted && checkIfFormattedTeilbuchungen && buchung is BuchungBilanz autoBuch && autoBuch.Teilbuchungen.Count > 0)
                    return "*";

                return string.Empty;
            }

            // The marker BuchungUtils.KzKtoMulti is prefixed when a linked account id exists.
            // WritableKonten strips the same prefix, so the displayed text can be typed back.
            return ((kontoMultiId != 0 ? BuchungUtils.KzKtoMulti : string.Empty) + management.GetDisplayKonto(kontoId, false));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static long ReadInternalKontenId(BuchungBilanzBase buchung, BuchungMaskeControlFields uet, bool multiKonto)
        {
            BuchungBilanzBase checkBuchung = buchung;

            if (multiKonto)
            {
                checkBuchung = null;

                var buchHaupt = buchung as BuchungBilanz;
                if (buchHaupt != null && buchHaupt.MultiBuchungVerrechnung != null)
                {
                    if ((uet == BuchungMaskeControlFields.GKonto && buchHaupt.MultiBuchungVerrechnung.IstGKontoVerrechnungskonto) ||
                        (uet == BuchungMaskeControlFields.Konto && !buchHaupt.MultiBuchungVerrechnung.IstGKontoVerrechnungskonto))
                    {
                        checkBuchung = buchHaupt.MultiBuchungVerrechnung.GetLinkedBuchung(buchHaupt);
                    }
                }
            }

            switch (uet)
            {
                case BuchungMaskeControlFields.GKonto:
                    if (checkBuchung == null)
                        return 0;
                    return checkBuchung.GKontoId;

                case BuchungMaskeControlFields.Konto:
                    if (checkBuchung == null)
                        return 0;
                    return checkBuchung.KontoId;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Setzt einen externen Wert in die interne <see cref="BuchungBilanzBase"/>.
        /// </summary>
        /// <param name="uet">Feld das geschrieben werden soll</param>
        /// <param name="value">Wert der geschrieben werden soll, kann null sein oder für die gegebene Aufgabe nicht das richtige Format / Länge haben.</param>
        /// <returns><see cref="BuchungMaskeSetResults"/> nach dem Setzen.</returns>
        public BuchungMaskeSetResults WriteField(BuchungMaskeControlFields uet, string value)
        {
            switch (uet)
            {
                case BuchungMaskeControlFields.Betrag:
                    {
                        decimal betrag;
                        // The current side is the default, so an amount typed without S or H keeps
                        // it.
                        SollHabenKennzeichen sollhaben = this.buchung.SollHaben;

                        if (WriteInternalBetrag((value ?? string.Empty).Trim(), out betrag, ref sollhaben))
                        {
                            // For a main booking with foreign currency, a changed amount
                            // recalculates the foreign amount through BuchungFremdwaehrung from
                            // the stored foreign amount and rate. Only a different result updates
                            // FremdwaehrungBetrag and rewrites the FW tag.
                            if (this.buchungHaupt != null && buchung.FremdwaehrungLandId != 0 && buchung.Betrag != betrag)
                            {
                                var fw = buchung.FremdwaehrungBetrag;
                                var fwCalculator = new BuchungFremdwaehrung(buchungHaupt.FremdwaehrungBetrag, buchungHaupt.FremdwaehrungKurs, 0);
                                fwCalculator.Betrag = betrag;
                                if (fwCalculator.FremdwaehrungBetrag != fw)
                                {
                                    buchungHaupt.FremdwaehrungBetrag = fwCalculator.FremdwaehrungBetrag;
                                    SetDynamicZusatztext(buchungHaupt);
                                }
                            }

                            // The calculation runs only when amount or side really changed, while
                            // SetData is raised either way.
                            if (buchung.Betrag != betrag || buchung.SollHaben != sollhaben)
                            {
                                buchung.Betrag = betrag;
                                // An unknown side from the parser never overwrites the stored one.
                                if (sollhaben != SollHabenKennzeichen.Unbekannt)
                                    buchung.SollHaben = sollhaben;
                                CheckBerechnung();
                            }

                            this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                            return BuchungMaskeSetResults.True;
                        }
                        return BuchungMaskeSetResults.False;
                    }

                // Free text is stored as given, untrimmed. The VK and FW tags inside it are
                // rewritten only by SetDynamicZusatztext.
                case BuchungMaskeControlFields.Zusatztext:
                    this.buchung.Zusatztext = value ?? string.Empty;
                    this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                    return BuchungMaskeSetResults.True;

                case BuchungMaskeControlFields.Belegdatum:
                    {
                        DateTime belegdatum;

                        if (WriteInternalDateTime(this.Wirtschaftsjahr, (value ?? string.Empty).Trim(), out belegdatum))
                        {
                            // Empty input falls back to the management's ZeitraumBis. If that is
                            // unset too, DateTime.MinValue is stored without a range check.
                            if (belegdatum == DateTime.MinValue)
                                belegdatum = this.Management.ZeitraumBis;

                            // Bookings without a date and DauerbuchungBilanz instances skip the
                            // range check.
                            if (belegdatum == DateTime.MinValue || this.buchung is DauerbuchungBilanz)
                            {
                                this.buchung.Belegdatum = belegdatum;
                                // CheckMultiBuchung follows each date change because the linked
                                // booking's fiscal year is looked up at this booking's Belegdatum.
                                this.CheckMultiBuchung();
                                this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                                return BuchungMaskeSetResults.True;
                            }

                            // The upper bound is ZeitraumBis, or the fiscal year's end when no
                            // period end is set, and the lower bound is the fiscal year's start.
                            // Example: year 01.01.2024 to 31.12.2024 with ZeitraumBis 30.06.2024.
                            // Input 15.08.2024 goes to WriteIncomplete as "15.08.2024" with
                            // DatumAusserhalbWj, then 30.06.2024 is stored and True returned.
                            DateTime buchungBisDate = this.Management.ZeitraumBis == DateTime.MinValue ? this.Management.Wirtschaftsjahr.Endedatum : this.Management.ZeitraumBis;

                            // Datum ist gültig und innerhalb des Wirtschaftsjahrs
                            if (this.Wirtschaftsjahr.Beginndatum <= belegdatum && buchungBisDate >= belegdatum)
                            {
                                this.buchung.Belegdatum = belegdatum;
                                this.CheckMultiBuchung();
                                this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                                return BuchungMaskeSetResults.True;
                            }

                            // Datum ist außerhalb des Wirtschaftsjahrs, in WriteIncomplete behandeln, Datum erhalten...
                            this.WriteIncomplete(uet, belegdatum.ToString("dd.MM.yyyy"), BuchungMaskeSetIncompleteActions.DatumAusserhalbWj);
                            // ... aber im Nachgang dem Datum das letzte unterjährige valide Datum zuweisen.
                            this.buchung.Belegdatum = buchungBisDate;
                            this.CheckMultiBuchung();

                            // dieser Event muss feuern, da sonst die Maske evtl. das falsche Datum anzeigt!
                            this.OnSetData(new BuchungMaskeSetEventArgs(uet));

                            return BuchungMaskeSetResults.True;
                        }
                        return BuchungMaskeSetResults.False;
                    }

                // Due date, service date and invoice receipt use the same parser as Belegdatum but
                // are stored without a range check. Empty input stores DateTime.MinValue.
                case BuchungMaskeControlFields.Faelligdatum:
                    {
                        DateTime dt;
                        if (WriteInternalDateTime(this.Wirtschaftsjahr, (value ?? string.Empty).Trim(), out dt))
                        {
                            this.buchung.Faelligdatum = dt;
                            this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                            return BuchungMaskeSetResults.True;
                        }
                        return BuchungMaskeSetResults.False;
                    }

                case BuchungMaskeControlFields.Leistungsdatum:
                    {
                        DateTime dt;
                        if (WriteInternalDateTime(this.Wirtschaftsjahr, (value ?? string.Empty).Trim(), out dt))
                        {
                            this.buchung.Leistungsdatum = dt;
                            this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                            return BuchungMaskeSetResults.True;
                        }
                        return BuchungMaskeSetResults.False;
                    }

                case BuchungMaskeControlFields.Rechnungseingang:
                    {
                        DateTime dt;
                        if (WriteInternalDateTime(this.Wirtschaftsjahr, (value ?? string.Empty).Trim(), out dt))
                        {
                            this.buchung.Rechnungseingang = dt;
                            this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                            return BuchungMaskeSetResults.True;
                        }
                        return BuchungMaskeSetResults.False;
                    }

                // Document numbers are stored untrimmed, with null becoming empty.
                case BuchungMaskeControlFields.Belegnummer:
                    this.buchung.Belegnummer = value ?? string.Empty;
                    this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                    return BuchungMaskeSetResults.True;

                case BuchungMaskeControlFields.Belegnummer2:
                    this.buchung.Belegnummer2 = value ?? string.Empty;
                    this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                    return BuchungMaskeSetResults.True;

                // WritableKonten decides the account ids and a follow-up action. A found account
                // is written first. Any action other than None then hands the raw text to
                // WriteIncomplete, whose result replaces the return value. Example: "(17)" matched
                // by index number is written, then passed on with KontoEditNummerzuordnung. An
                // unknown number writes nothing and goes to WriteIncomplete with KontoNeu.
                case BuchungMaskeControlFields.Konto:
                case BuchungMaskeControlFields.GKonto:
                    {
                        BuchungMaskeSetResults result = BuchungMaskeSetResults.False;

                        string snr = (value ?? string.Empty).Trim();
                        BuchungMaskeSetIncompleteActions action;
                        long kontoId;
                        long kontoMultiId;
                        if (WritableKonten(snr, uet, out kontoId, out kontoMultiId, out action))
                        {
                            this.WriteKontenId(uet, kontoId, kontoMultiId);
                            this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                            result = BuchungMaskeSetResults.True;
                        }
                        if (action != BuchungMaskeSetIncompleteActions.None)
                            result = this.WriteIncomplete(uet, snr, action);

                        return result;
                    }

                // The transfer type can be set only on Sachkonto bookings. The text is converted
                // with the same DescriptiveEnumConverter that ReadField uses for output.
                case BuchungMaskeControlFields.Ueberleitungsart:
                    if (buchung.Typ != BuchungBilanzTypen.Sachkonto)
                        return BuchungMaskeSetResults.False;

                    try
                    {
                        var cconverter = new DescriptiveEnumConverter(typeof(BuchungUeberleitungsarten));
                        object value2 = cconverter.ConvertFromString(value ?? string.Empty);

                        if (value2 is BuchungUeberleitungsarten)
                        {
                            this.buchung.Ueberleitungsart = (BuchungUeberleitungsarten)value2;
                            this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                            return BuchungMaskeSetResults.True;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Conversion errors are traced as a warning and reported as False, and the
                        // stored value stays unchanged.
                        Trace.TraceWarning("SetEntryData: " + ex.GetType().Name + " beim setzen der Überleitungsart. Versuchte zu konvertierende Wert: " + value);
                        return BuchungMaskeSetResults.False;
                    }
                    return BuchungMaskeSetResults.False;

                case BuchungMaskeControlFields.SbExport:
                    {
                        // Only exactly "1" or "0" is accepted, the two values ReadField produces.
                        string uebcode = value ?? string.Empty;
                        if (uebcode == "1" || uebcode == "0")
                        {
                            buchung.SbExport = (uebcode == "1");
                            // For PersonenkontoInstandhaltung bookings, the export flag also sets
                            // Ueberleitungsart: Pflicht with export, Wahlrecht without.
                            if (buchung.Typ == BuchungBilanzTypen.PersonenkontoInstandhaltung)
                            {
                                // (im SB-Bereich ist der Export mit Überleitungsart synchronisiert)
                                buchung.Ueberleitungsart = (buchung.SbExport ? BuchungUeberleitungsarten.Pflicht : BuchungUeberleitungsarten.Wahlrecht);
                            }
                            this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                            return BuchungMaskeSetResults.True;
                        }
                    }
                    return BuchungMaskeSetResults.False;

                // Empty or 0 clears the tax key. Any other number is looked up, and an unknown one
                // returns False without a change. The calculation reruns only when the id actually
                // changes.
                case BuchungMaskeControlFields.Steuerschluessel:
                    {
                        string stsnr = (value ?? string.Empty).Trim();
                        long stsId;
                        if (WriteInternalSteuerschluessel(this.management, stsnr, out stsId))
                        {
                            if (buchung.SteuerschluesselId != stsId)
                            {
                                buchung.SteuerschluesselId = stsId;
                                this.CheckBerechnung();
                            }
                            this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                            return BuchungMaskeSetResults.True;
                        }
                        return BuchungMaskeSetResults.False;
                    }

                // Cost centre and cost unit share one lookup, told apart by the istKostentraeger
                // flag. Empty or 0 clears the id.
                case BuchungMaskeControlFields.Kostenstelle:
                    {
                        string kstktrnr = (value ?? string.Empty).Trim();
                        long solmerexId;
                        if (WriteInternalKostenstelleTraeger(this.management, kstktrnr, false, out solmerexId))
                        {
                            buchung.KostenstelleId = solmerexId;
                            this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                            return BuchungMaskeSetResults.True;
                        }
                        return BuchungMaskeSetResults.False;
                    }

                case BuchungMaskeControlFields.Kostentraeger:
                    {
                        string kstktrnr = (value ?? string.Empty).Trim();
                        long ktrId;
                        if (WriteInternalKostenstelleTraeger(this.management, kstktrnr, true, out ktrId))
                        {
                            buchung.KostentraegerId = ktrId;
                            this.OnSetData(new BuchungMaskeSetEventArgs(uet));
                            return BuchungMaskeSetResults.True;
                        }
                        return BuchungMaskeSetResults.False;
                    }

                // Empty input stores 0. Any other text must parse as a decimal in the current
                // culture.
                case BuchungMaskeControlFields.Menge:
                    {
                        decimal menge = 0;
                        if (string.IsNullOrEmpty(value) || decimal.TryParse(value.Trim(), out menge))
                        {
                            buchung.Menge = menge;
                            return BuchungMaskeSetResults.True;
                        }
                        return BuchungMaskeSetResults.False;
                    }

                // diese Felder sind nicht zu schreiben (nur direkt in der Buchung über die Eigenschaft Zusatzbetraege)
                case BuchungMaskeControlFields.Steuerbetrag:
                case BuchungMaskeControlFields.Steuerprozent:
                case BuchungMaskeControlFields.Steuerkonto:
                case BuchungMaskeControlFields.Skontobetrag:
                case BuchungMaskeControlFields.SkontoSts:
                case BuchungMaskeControlFields.Skontokonto:
                case BuchungMaskeControlFields.Fremdwaehrung:
                    return BuchungMaskeSetResults.False;

                default:
                    return BuchungMaskeSetResults.False;
            }
        }

        /// <summary>
        /// Writes kontoId to the booking and kontoMultiId to its linked Verrechnung booking, and
        /// returns whether anything changed. A non-zero GKonto is refused on a main booking with
        /// partial bookings. For a main booking without a Verrechnung, a non-zero kontoMultiId
        /// creates a TransaktionMultiBuchung whose linked BuchungBilanz starts empty and marked
        /// deleted. CheckMultiBuchung clears that flag once the Verrechnung side holds an account.
        /// </summary>
        public bool WriteKontenId(BuchungMaskeControlFields uet, long kontoId, long kontoMultiId)
        {
            BuchungBilanzBase saveToBuchung = buchung;

            BuchungMulti saveToMulti = null;
            BuchungBilanzBase saveToMultiBuchung = null;

            if (uet == BuchungMaskeControlFields.GKonto && kontoId > 0)
            {
                var buchautoInput = buchung as BuchungBilanz;
                if (buchautoInput != null && buchautoInput.Teilbuchungen.Count > 0)
                {
                    return false;
                }
            }

            if (buchungHaupt != null)
            {
                if (buchungHaupt.MultiBuchungVerrechnung == null && kontoMultiId != 0)
                {
                    buchungHaupt.MultiBuchungVerrechnung = new BuchungMulti();
                    buchungHaupt.MultiBuchungVerrechnung.Art = BuchungMultiArt.TransaktionMultiBuchung;
                    buchungHaupt.MultiBuchungVerrechnung.BuchungHaupt = buchungHaupt;
                    buchungHaupt.MultiBuchungVerrechnung.BuchungUnter = new BuchungBilanz();
                    buchungHaupt.MultiBuchungVerrechnung.AddLogPropertyChangedEvent(buchungHaupt.MultiBuchungVerrechnung.BuchungHaupt);
                    buchungHaupt.MultiBuchungVerrechnung.AssignLinkedBuchung(buchungHaupt.MultiBuchungVerrechnung.BuchungHaupt);
                    (buchungHaupt.MultiBuchungVerrechnung.BuchungUnter as BuchungBilanz).Geloescht = true;
                }

                saveToMulti = buchungHaupt.MultiBuchungVerrechnung;
                if (saveToMulti != null)
                {
                    saveToMultiBuchung = buchungHaupt.MultiBuchungVerrechnung.GetLinkedBuchung(buchungHaupt);
                }
            }

            bool changed = false;

            switch (uet)
            {
                case BuchungMaskeControlFields.GKonto:
                    // Each side whose id differs first gets CleanupOposInformations on its
                    // IBuchung, then the new id.
                    if (saveToBuchung != null && saveToBuchung.GKontoId != kontoId)
                    {
                        var info = saveToBuchung as IBuchung;
                        if (info != null)
                            info.ZusatzInfo.CleanupOposInformations();

                        saveToBuchung.GKontoId = kontoId;

                        changed = true;
                    }
                    if (saveToMultiBuchung != null && saveToMultiBuchung.GKontoId != kontoMultiId)
                    {
                        var info = saveToMultiBuchung as IBuchung;
                        if (info != null)
                            info.ZusatzInfo.CleanupOposInformations();

                        saveToMultiBuchung.GKontoId = kontoMultiId;

                        // A non-zero linked GKonto makes GKonto the Verrechnung side and clears
                        // the linked booking's Konto, so the linked booking holds an account on
                        // one side only. The Konto case below mirrors this with
                        // IstGKontoVerrechnungskonto false.
                        if (kontoMultiId != 0)
                        {
                            saveToMulti.IstGKontoVerrechnungskonto = true;
                            saveToMultiBuchung.KontoId = 0;
                        }
                        changed = true;
                    }
                    break;

                case BuchungMaskeControlFields.Konto:
                    if (saveToBuchung != null && saveToBuchung.KontoId != kontoId)
                    {
                        var info = saveToBuchung as IBuchung;
                        if (info != null)
                            info.ZusatzInfo.CleanupOposInformations();

                        saveToBuchung.KontoId = kontoId;

                        changed = true;
                    }
                    if (saveToMultiBuchung != null && saveToMultiBuchung.KontoId != kontoMultiId)
                    {
                        var info = saveToMultiBuchung as IBuchung;
                        if (info != null)
                            info.ZusatzInfo.CleanupOposInformations();

                        saveToMultiBuchung.KontoId = kontoMultiId;

                        if (kontoMultiId != 0)
                        {
                            saveToMulti.IstGKontoVerrechnungskonto = false;
                            saveToMultiBuchung.GKontoId = 0;
                        }
                        changed = true;
                    }
                    break;
            }

            // Only a real change runs CheckMultiBuchung, then CheckBerechnung, then SetData. The
            // linked booking's client and fiscal year are thus updated before the calculation and
            // before listeners read the fields.
            if (changed)
            {
                CheckMultiBuchung();
                CheckBerechnung();
                OnSetData(new BuchungMaskeSetEventArgs(uet));
            }

            return changed;
        }
        /// <summary>
        /// Parses account input into ids and an action for WriteIncomplete; true means the ids may
        /// be written. Empty input or "0" clears both ids.
        /// </summary>
        public bool WritableKonten(string skontonr, BuchungMaskeControlFields uet, out long kontoId, out long kontoMultiId, out BuchungMaskeSetIncompleteActions action)
        {
            if (string.IsNullOrEmpty(skontonr) || skontonr == "0")
            {
                kontoId = 0;
                kontoMultiId = 0;
                action = BuchungMaskeSetIncompleteActions.None;
                return true;
            }

            // Leading zeros are dropped by a numeric round trip unless the chart of accounts is
            // external, so "0042" becomes "42". Text that is not a number stays as it is.
            if (skontonr.StartsWith("0"))
            {
                if (Management?.Wirtschaftsjahr?.Kontenplan?.Typ != KontenplanTypen.Extern && long.TryParse(skontonr, out long skontonrLong))
                    skontonr = skontonrLong.ToString();
            }

            // A leading multi marker, in any case, is removed from the number. The multi id is
            // then taken from the linked booking's current account on that side, not from the
            // input.
            bool isMultiKonto = skontonr.StartsWith(BuchungUtils.KzKtoMulti, StringComparison.OrdinalIgnoreCase);
            string kontonr = isMultiKonto ? skontonr.Substring(BuchungUtils.KzKtoMulti.Length) : skontonr;
            kontoMultiId = isMultiKonto ? ReadInternalKontenId(this.buchung, uet, true) : 0;

            // "*", shown for bookings with partial bookings, and text starting with "!" are
            // rejected without an action, leaving the stored ids unchanged.
            if (kontonr == "*" || kontonr.StartsWith("!"))
            {
                kontoId = 0;
                action = BuchungMaskeSetIncompleteActions.None;
                return false;
            }
            else if (kontonr.StartsWith("(") && kontonr.EndsWith(")"))
            {
                // A number in parentheses that is found is accepted but flagged
                // KontoEditNummerzuordnung. One that is not found falls through to the final
                // rejection without an action.
                kontonr = kontonr.Substring(1, kontonr.Length - 2);
                var id = management.FindIdKonto(kontonr, isIndexnummer: true); // guess: a number in brackets is a number assignment (index number)
                if (id > 0)
                {
                    kontoId = id;
                    action = BuchungMaskeSetIncompleteActions.KontoEditNummerzuordnung;
                    return true;
                }
            }
            else
            {
                var id = management.FindIdKonto(kontonr, isIndexnummer: false);
                if (id > 0)
                {
                    kontoId = id;
                    action = BuchungMaskeSetIncompleteActions.None;
                    return true;
                }

                // An unknown plain number is rejected with KontoNeu, which WriteField passes on to
                // WriteIncomplete.
                kontoId = 0;
                action = BuchungMaskeSetIncompleteActions.KontoNeu;
                return false;
            }

            kontoId = 0;
            action = BuchungMaskeSetIncompleteActions.None;
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool WriteInternalBetrag(string sbetrag, out decimal betrag, ref SollHabenKennzeichen sollhaben)
        {
            if (!string.IsNullOrEmpty(sbetrag))
            {
                if (sbetrag.EndsWith("S", StringComparison.OrdinalIgnoreCase))
                {
                    sollhaben = SollHabenKennzeichen.Soll;
                    sbetrag = sbetrag.Remove(sbetrag.Length - 1);
                }
                else if (sbetrag.EndsWith("H", StringComparison.OrdinalIgnoreCase))
                {
                    sollhaben = SollHabenKennzeichen.Haben;
                    sbetrag = sbetrag.Remove(sbetrag.Length - 1);
                }
                else if (sbetrag.EndsWith("(!)", StringComparison.OrdinalIgnoreCase))
                {
                    sbetrag = sbetrag.Remove(sbetrag.Length - 3);
                }
            }

            sbetrag = (sbetrag ?? string.Empty).Trim();

            decimal fract = 0;

            if (string.IsNullOrEmpty(sbetrag) || decimal.TryParse(sbetrag, out fract))
            {
                // Examples for a current culture with a comma as decimal separator: "1234" gives
                // 12.34, "12,345" gives 12.34, "1234H" gives 12.34 on Haben, and the displayed
                // "12,34 S" gives 12.34 on Soll.
                if (!sbetrag.Contains(","))
                {
                    fract /= 100;
                }
                else
                {   // Datenbank erlaubt nur 2 Nachkommastellen, daher gibt es hier ein Abschneiden
                    // ... auch die Buchungsmaske zeigt nur 2 Nachkommastellen an, bei diesem Abschneiden würde der Anwender also nicht mal was bemerken.
                    fract = Math.Truncate(fract * 100) / 100;
                }

                betrag = fract;
                return true;
            }

            betrag = decimal.Zero;
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool WriteInternalSteuerschluessel(IBuchungBaseManagement management, string stsnr, out long stsId)
        {
            if (management == null)
                throw new ArgumentNullException(nameof(management));

            int nr;
            bool isnr = int.TryParse((stsnr ?? string.Empty), out nr);
            if (string.IsNullOrEmpty(stsnr) || (isnr && nr == 0))
            {
                stsId = 0;
                return true;
            }

            stsId = management.FindIdSteuerschluessel(nr);
            return stsId != 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool WriteInternalKostenstelleTraeger(IBuchungBaseManagement management, string kstktrnr, bool istKostentraeger, out long kstktrId)
        {
            if (management == null)
                throw new ArgumentNullException(nameof(management));

            long nr;
            bool isnr = long.TryParse((kstktrnr ?? string.Empty), out nr);
            if (string.IsNullOrEmpty(kstktrnr) || (isnr && nr == 0))
            {
                kstktrId = 0;
                return true;
            }

            kstktrId = management.FindIdKostenstelleTraeger(nr, istKostentraeger);
            return kstktrId != 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool WriteInternalDateTime(Wirtschaftsjahr wirtschaftsjahr, string date, out DateTime dt)
        {
            dt = DateTime.MinValue;

            if (string.IsNullOrEmpty(date) || DateTime.TryParseExact(date, new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" }, null, DateTimeStyles.None, out dt))
                return true;

            // Five or seven characters starting with 1 to 9 are read as a one-digit day. The digit
            // is a literal in the format, so parsing yields the first of the month, and the switch
            // then sets the day. Example: "50324" parses as 01.03.2024 and becomes 05.03.2024;
            // "5032024" gives the same date.
            if ((date.Length == 5 || date.Length == 7) && date[0] >= '1' && date[0] <= '9')
            {
                if (DateTime.TryParseExact(date, new[] { date[0] + "MMyy", date[0] + "MMyyyy" }, null, DateTimeStyles.None, out dt))
                {
                    switch (date[0])
                    {
                        case '1': dt = new DateTime(dt.Year, dt.Month, 1); break;
                        case '2': dt = new DateTime(dt.Year, dt.Month, 2); break;
                        case '3': dt = new DateTime(dt.Year, dt.Month, 3); break;
                        case '4': dt = new DateTime(dt.Year, dt.Month, 4); break;
                        case '5': dt = new DateTime(dt.Year, dt.Month, 5); break;
                        case '6': dt = new DateTime(dt.Year, dt.Month, 6); break;
                        case '7': dt = new DateTime(dt.Year, dt.Month, 7); break;
                        case '8': dt = new DateTime(dt.Year, dt.Month, 8); break;
                        case '9': dt = new DateTime(dt.Year, dt.Month, 9); break;
                    }
                    return true;
                }
            }

            if (wirtschaftsjahr != null && DateTime.TryParseExact(date, new[] { "ddMM", "dd.MM" }, null, DateTimeStyles.None, out dt))
            {
                // The ending year is tried first, so in a fiscal year from 01.07.2023 to
                // 30.06.2024 "1503" becomes 15.03.2024 and "1509" becomes 15.09.2023. A 29.02 in a
                // non-leap year is skipped as a candidate.
                int[] years = new int[]
                    {
                            wirtschaftsjahr.Endedatum.Year,
                            wirtschaftsjahr.Beginndatum.Year
                    };
                // Without a candidate inside the fiscal year the method returns false. Example:
                // "1508" with a year from 01.01.2024 to 30.06.2024 fails for both candidates.
                for (int i = 0; i < years.Length; i++)
                {
                    if (dt.Day > DateTime.DaysInMonth(years[i], dt.Month))
                        continue;
                    DateTime check = new DateTime(years[i], dt.Month, dt.Day);
                    if (wirtschaftsjahr.Beginndatum <= check && wirtschaftsjahr.Endedatum >= check)
                    {
                        dt = check;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the Fibu or the Abschluss help file next to the local assemblies, for the given
        /// section and topic. Nothing happens when the owner is not a Control, which includes after
        /// Dispose, or when the file is missing. Other errors are shown through ExceptionHandler.
        /// </summary>
        public void ShowHelp(bool showFibuHelp, HelpNavigator bereich, string themaId = null)
        {
            var mainWinController = Owner as System.Windows.Forms.Control;
            if (mainWinController == null)
                return;

            try
            {
                string file;
                if (showFibuHelp)
                    file = System.IO.Path.Combine(Vallalia.Config.Winmenue.LocalAssemblyDir, "vallalia.fibu.chm");
                else
                    file = System.IO.Path.Combine(Vallalia.Config.Winmenue.LocalAssemblyDir, "vallalia.abschluss.chm");

                if (!System.IO.File.Exists(file))
                    return;

                System.Windows.Forms.Help.ShowHelp(mainWinController, file, bereich, themaId);
            }
            catch (Exception e)
            {
                ExceptionHandler.Show(mainWinController, e);
            }
        }

        
        /// <summary>
        /// The three overloads resolve Textbaustein text for a booking: by search name, also
        /// returning the id; by id; or by parsing given text. ifNoDataKeepKuerzel is handed through
        /// to the derived class.
        /// </summary>
        public abstract bool ParseTextbausteinText(BuchungBilanzBase buchung, string textbausteinSuchname, bool ifNoDataKeepKuerzel, out string parsedText, out long textbausteinId);

        public abstract bool ParseTextbausteinText(BuchungBilanzBase buchung, long textbausteinId, bool ifNoDataKeepKuerzel, out string parsedText);

        public abstract string ParseTextbausteinText(BuchungBilanzBase buchung, string toParseTextbausteinText, bool ifNoDataKeepKuerzel);

        public abstract void SaveBuchung();

        
        public abstract List<BuchungBilanz> SaveBuchungen(IEnumerable<BuchungBilanz> buchungen);
        public abstract void RemoveBuchung();

        
        public abstract void RemoveBuchungen(IEnumerable<BuchungBilanz> buchungen, bool dekrementObjectCounterIfPossible);
        
        public abstract void CheckMultiBuchungKonten();

        
        /// <summary>
        /// Handles input that WriteField cannot finish alone: a Belegdatum outside the allowed
        /// range (DatumAusserhalbWj), and account input that needs a new account or an index-number
        /// assignment. For accounts its result becomes WriteField's result. For the date,
        /// WriteField stores the last allowed date afterwards and returns True.
        /// </summary>
        protected abstract BuchungMaskeSetResults WriteIncomplete(BuchungMaskeControlFields entryType, string data, BuchungMaskeSetIncompleteActions action);


        
        public abstract bool ShowDialogTextbausteine(ref long textbausteinId, out string parsedText);

        
        public abstract bool ShowDialogKostenstelleTraeger(bool isKostentraeger, ref long kostenstelleTraegerId, out long nummer);

        
        public abstract bool ShowDialogSteuerschluessel(DateTime stichtag, long kontenplanId, ref long steuerschluesselId, out int nummer);

        
        public abstract bool ShowDialogKonten(KontenTypen? selectedTypForForwardedTypDialog, bool? muliMandSelection, IEnumerable<KontenTypen> kontentypen, ref long kontoId, ref long kontoMultiId);

        public abstract BooleanDefaultable CheckShowDialogAnlag(BuchungBilanz buchung, bool remove);

        /// <summary>
        /// Raised after successful field writes and after WriteKontenId changes, with the field in
        /// the args.
        /// </summary>
        public event EventHandler<BuchungMaskeSetEventArgs> SetData;
        /// <summary>
        /// Invokes the handlers only when at least one is attached.
        /// </summary>
        protected virtual void OnSetData(BuchungMaskeSetEventArgs e)
        {
            if (SetData != null)
                SetData(this, e);
        }

        /// <summary>
        /// Raised by CheckBerechnung with the current booking and the non-empty message list.
        /// </summary>
        public event EventHandler<BuchungMaskeSetBerechnungInfoEventArgs> BerechnungInfo;
        protected virtual void OnBerechnungInfo(BuchungMaskeSetBerechnungInfoEventArgs e)
        {
            if (BerechnungInfo != null)
                BerechnungInfo(this, e);
        }
    }


}
