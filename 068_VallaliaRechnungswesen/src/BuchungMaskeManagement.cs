/*
 * Drives a booking entry mask for accounting. It forwards calculation, validation, text-template
 * parsing, saving and removal to Management.FibuService and passes the service's results back
 * through SetBuchung, so the mask holds the booking the service returned. The informKAM callback
 * given at construction fires when a booking becomes assigned: after a save that added a new main
 * booking, and when SetBuchung replaces a held booking with an unsaved BuchungBilanzModel. Control
 * handlers react to incomplete entries, for example by importing or creating a missing account
 * through dialogs, then write the resulting account id with WriteKontenId. Selection dialogs build
 * sorted SelectionSimpleForm lists and hand the picked id back through ref parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Rechnungswesen.Anlag;
using DrariRia;
using DrariRia.UI.Views.Starters;
using DrariRia.UI.Models;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Concrete mask manager for BuchungBilanz bookings. Every partial-booking mask made by Create
    /// shares this instance's keys, management and informKAM callback.
    /// </summary>
    internal class BuchungMaskeManagement : BuchungMaskeBaseManagement
    {
        /// <summary>
        /// Status callback that receives the affected booking. The constructor rejects null, so the
        /// later Invoke calls can rely on it being set.
        /// </summary>
        private readonly Action<InformStatusse, BuchungBilanz> informKAM;
        
        public BuchungMaskeManagement(IWin32Window owner, BuchungMaskeKeys keys, BuchungManagement management, BuchungBilanzBase buchung,
            Action<InformStatusse, BuchungBilanz> informKAM)
            : base(owner, keys, management, buchung)
        {
            // Rejected here, before the field is assigned, so that no instance can exist without a
            // callback.
            if(informKAM == null)
            {
                throw new ArgumentNullException(nameof(informKAM));
            }

            this.informKAM = informKAM;
        }

        /// <summary>
        /// Hides the base property with the concrete type. The constructor passes a
        /// BuchungManagement to the base, so the cast matches the value supplied there.
        /// </summary>
        public new BuchungManagement Management => (BuchungManagement)base.Management;

        /// <summary>
        /// Builds a child mask for one partial booking. It reuses Keys, Management and informKAM,
        /// so notifications from the child reach the same receiver.
        /// </summary>
        public override BuchungMaskeBaseManagement Create(IWin32Window owner, BuchungBilanzTeil teilBuchung)
        {
            if(teilBuchung == null)
            {
                throw new ArgumentNullException(nameof(teilBuchung));
            }

            return new BuchungMaskeManagement(owner, Keys, Management, teilBuchung, informKAM);
        }

        #region Berechnung

        /// <summary>
        /// Recalculates the booking the mask currently holds and stores the result. This goes
        /// through SetBuchung, so it can also trigger the RechnungswesenZugeordnet notification.
        /// </summary>
        protected override void CheckBerechnung(out List<(bool, string)> infoTexte)
        {
            var result = CheckBerechnung(Buchung, out infoTexte);
            SetBuchung(result);
        }

        public override BuchungBilanzBase CheckBerechnung(BuchungBilanzBase buchung, out List<(bool, string)> infoTexte)
        {
            if(buchung == null)
            {
                throw new ArgumentNullException(nameof(buchung));
            }

            // Copied to a local because CalculateBuchung takes it by ref and may hand back another
            // instance. The string list it returns is discarded; only the info texts reach the
            // caller.
            var result = buchung;
            Management.FibuService.CalculateBuchung(ref result, out List<string> _, out infoTexte);
            return result;
        }

        protected internal override void SetBuchung(BuchungBilanzBase buchung)
        {
            // Read before base.SetBuchung runs, so the flag reflects whether a booking was held
            // before this call.
            bool isNewBuchung = Buchung == null;

            base.SetBuchung(buchung);

            // Notifies only when a booking that was already held is replaced by one with id 0 that
            // is a BuchungBilanzModel. The very first assignment, when Buchung was null, never
            // notifies. Example: the mask holds a booking and CheckBerechnung returns an unsaved
            // model, so RechnungswesenZugeordnet is sent with it.
            if(!isNewBuchung && buchung.GetBuchungId() == 0 &&
                buchung is BuchungBilanzModel model)
            {
                informKAM?.Invoke(InformStatusse.RechnungswesenZugeordnet, (BuchungBilanz)model);
            }
        }

        /// <summary>
        /// The gross amount comes entirely from the service, based on the booking's data; null is
        /// passed through unchanged.
        /// </summary>
        public override decimal? BerechnungBrutto(decimal netto, BuchungBilanzBase buchung)
        {
            return Management.FibuService.BerechnungBrutto(netto, buchung);
        }

        #endregion

        #region Prüfungen

        /// <summary>
        /// Returns the service's messages and, through faultyField, the control that should take
        /// focus. Validation is done entirely by FibuService.
        /// </summary>
        public override List<string> ValidateBuchung(BuchungBilanz buchung, BuchungMaskeSettings maskeSettings, DateTime stichtag, bool checkUStId, out BuchungMaskeControlFields? faultyField)
        {
            if(buchung == null)
            {
                throw new ArgumentNullException(nameof(buchung));
            }

            return Management.FibuService.ValidateBuchung(buchung, maskeSettings, checkUStId, checkUStId, out faultyField);
        }

        #endregion

        #region Textbausteine

        /// <summary>
        /// The three overloads look up a text template by search name, look it up by id, or parse
        /// raw template text. ifNoDataKeepKuerzel is passed unchanged to the service in each case.
        /// </summary>
        public override bool ParseTextbausteinText(BuchungBilanzBase buchung, string textbausteinSuchname, bool ifNoDataKeepKuerzel, out string parsedText, out long textbausteinId)
        {
            if(buchung == null)
            {
                throw new ArgumentNullException(nameof(buchung));
            }

            return Management.FibuService.ParseBuchungTextbausteinTextBySuchname(buchung, textbausteinSuchname, ifNoDataKeepKuerzel, out parsedText, out textbausteinId);
        }

        public override bool ParseTextbausteinText(BuchungBilanzBase buchung, long textbausteinId, bool ifNoDataKeepKuerzel, out string parsedText)
        {
            if(buchung == null)
            {
                throw new ArgumentNullException(nameof(buchung));
            }

            return Management.FibuService.ParseBuchungTextbausteinTextByBausteinId(buchung, textbausteinId, ifNoDataKeepKuerzel, out parsedText);
        }

        public override string ParseTextbausteinText(BuchungBilanzBase buchung, string toParseTextbausteinText, bool ifNoDataKeepKuerzel)
        {
            if(buchung == null)
            {
                throw new ArgumentNullException(nameof(buchung));
            }

            return Management.FibuService.ParseBuchungTextbausteinText(buchung, toParseTextbausteinText, ifNoDataKeepKuerzel);
        }

        #endregion

        #region Speichern/löschen

        /// <summary>
        /// Saves only the main booking, for the active company, and throws if there is none. The
        /// mask is then reset to whatever the service returns.
        /// </summary>
        public override void SaveBuchung()
        {
            if(BuchungHaupt == null)
            {
                throw new InvalidOperationException("Speicherung nur mit einer Hauptbuchung möglich");
            }

            // Id 0 marks an unsaved booking. It is read before the save, so the flag describes the
            // booking the user submitted.
            var addBuchung = BuchungHaupt?.GetBuchungId() == 0;
            var newBuchung = Management.FibuService.SaveBuchung(Management.ActiveFirmaId, BuchungHaupt);

            SetBuchung(newBuchung);
            // Only a newly added booking that comes back as a BuchungBilanzModel is reported as
            // Zugeordnert; updates to saved bookings are not reported.
            if(addBuchung && newBuchung is BuchungBilanzModel)
            {
                informKAM.Invoke(InformStatusse.Zugeordnert, newBuchung);
            }
        }

        /// <summary>
        /// Saves several bookings in one call and returns the service's result list. The main
        /// booking, if the mask has one, is then located in that list to refresh the mask.
        /// </summary>
        public override List<BuchungBilanz> SaveBuchungen(IEnumerable<BuchungBilanz> buchungen)
        {
            if(buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            // Read before the save, with the same meaning as in SaveBuchung. It is false when
            // there is no main booking.
            var addBuchung = BuchungHaupt?.GetBuchungId() == 0;
            var result = Management.FibuService.SaveBuchungen(Management.ActiveFirmaId, buchungen);

            // Without a main booking the mask is not touched and no notification is sent.
            if(BuchungHaupt == null)
            {
                return result;
            }

            // Matched by TemporaryGuid rather than by id, because every unsaved booking has id 0
            // before the save.
            var newBuchung = result.Find(x => x.TemporaryGuid == BuchungHaupt.TemporaryGuid);
            // If the main booking is not in the result, the mask keeps its previous booking and
            // nothing is reported.
            if(newBuchung != null)
            {
                SetBuchung(newBuchung);
                if(addBuchung && newBuchung is BuchungBilanzModel)
                {
                    informKAM.Invoke(InformStatusse.Zugeordnert, newBuchung);
                }
            }

            return result;
        }

        /// <summary>
        /// Removes only the main booking, without decrementing the object counter, through the same
        /// path as bulk removal.
        /// </summary>
        public override void RemoveBuchung()
        {
            if(BuchungHaupt == null)
            {
                throw new InvalidOperationException("Speicherung nur mit einer Hauptbuchung möglich");
            }

            RemoveBuchungen(new[] { BuchungHaupt }, false);
        }

        public override void RemoveBuchungen(IEnumerable<BuchungBilanz> buchungen, bool dekrementObjectCounterIfPossible)
        {
            if(buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            Management.FibuService.RemoveBuchungen(buchungen, dekrementObjectCounterIfPossible);
        }

        /// <summary>
        /// Applies only to a main booking with MultiBuchungVerrechnung; otherwise it does nothing.
        /// The base CheckMultiBuchung runs first, then the service checks the clearing accounts and
        /// the returned booking replaces the current one.
        /// </summary>
        public override void CheckMultiBuchungKonten()
        {
            if(BuchungHaupt == null || BuchungHaupt.MultiBuchungVerrechnung == null)
            {
                return;
            }

            CheckMultiBuchung();

            var result = Management.FibuService.CheckMultiBuchungVerrechnungKonten(BuchungHaupt);
            SetBuchung(result);
        }

        #endregion

        #region Controls

        /// <summary>
        /// Handles an entry the mask could not complete: it creates or imports a missing account,
        /// or explains the allowed date range. It returns False in every case.
        /// </summary>
        protected override BuchungMaskeSetResults WriteIncomplete(BuchungMaskeControlFields entryType, string data, BuchungMaskeSetIncompleteActions action)
        {
            switch(action)
            {
                case BuchungMaskeSetIncompleteActions.KontoNeu:
                    WriteIncompleteKontoNeu(entryType, data);
                    break;
                case BuchungMaskeSetIncompleteActions.DatumAusserhalbWj:
                    // DateTime.MinValue means no period end is set, so the fiscal year's end date
                    // is shown instead. Example: with ZeitraumBis unset, the message runs from the
                    // fiscal year's start date to its end date.
                    var wj2 = Management.ZeitraumBis == DateTime.MinValue ? Management.Wirtschaftsjahr.Endedatum : Management.ZeitraumBis;
                    var msgd = "Sie können nur den Zeitraum von " + Management.Wirtschaftsjahr.Beginndatum.ToString("dd.MM.yyyy")
                        + " bis " + wj2.ToString("dd.MM.yyyy") + " bebuchen !";
                    MessageBox.Show(null, msgd, "Prüfen Eingabedatum", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case BuchungMaskeSetIncompleteActions.None:
                    break;
            }
            return BuchungMaskeSetResults.False;
        }

        private void WriteIncompleteKontoNeu(BuchungMaskeControlFields entryType, string data)
        {
            // Bei Kontonummern mit Nullen im Text diese vorher entfernen (auch dann Testen wenn diese vor dem ersten Char entfernt worden sind)!
            if($"{data}".StartsWith("0"))
            {
                // Leading zeros are stripped only when there is no fiscal year or the chart of
                // accounts is not of type AT. Example: "00480" parses to 480 and becomes "480". An
                // AT plan keeps "00480".
                var wj = Wirtschaftsjahr;
                if(wj == null || wj.Kontenplan?.Typ != KontenplanTypen.AT)
                {
                    long longDataText;
                    if(long.TryParse(data, out longDataText))
                    {
                        data = longDataText.ToString();
                    }
                }
            }

            // In den meisten Fällen kommt eine Zahl, nur bei einem AT-Plan kann auch eine Bezeichung kommen!
            if(!long.TryParse(data, out var nummer) && Wirtschaftsjahr.Kontenplan?.Typ != KontenplanTypen.AT)
            {
                // A non-numeric entry outside an AT plan clears the field by writing id 0.
                WriteKontenId(entryType, 0, 0);
                return;
            }

            // Konto im Archiv suchen
            var kontoArchive = Management.FindImportableArchivKontoForMandant(Wirtschaftsjahr, data, out var isMandKonto);
            // An archive account not flagged isMandKonto is offered for import first. A successful
            // import reloads the Sachkonten and writes the new id. A cancelled import, or one that
            // yields no account, falls through to the "create account?" question.
            if(kontoArchive > 0 && !isMandKonto)
            {
                Sachkonto sachkonto = null;
                using(var frm = new KontoImportArchivToMandantForm(this, kontoArchive))
                {
                    if(frm.ShowDialog(Owner) == DialogResult.OK)
                    {
                        sachkonto = frm.KontoMandant;
                        if(sachkonto != null)
                        {
                            Management.ReloadKonten(KontenTypen.Sachkonto);

                            WriteKontenId(entryType, sachkonto.Id, 0);
                            return;
                        }
                    }
                }
            }

            // Konto nicht im Mandanten vorhanden
            if(MessageBox.Show(Owner, "Konto " + data + " nicht vorhanden !!!\r\nWollen Sie das Konto anlegen?", "Konto anlegen?",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                // Declining creation clears the field.
                WriteKontenId(entryType, 0, 0);
                return;
            }

            // The entered text and the chart of accounts decide which account type is preselected.
            // Cancelling the type dialog clears the field.
            var preKontentyp = BuchungUtils.GetPreSelectedKontentyp(Wirtschaftsjahr.Kontenplan, data);
            if(!BuchungUtils.ShowDialogAuswahlKontentyp(Owner, null, false, preKontentyp, out var kontenTyp, out _))
            {
                WriteKontenId(entryType, 0, 0);
                return;
            }

            long newKontoId = 0;
            // Debitor and Kreditor open the person-account dialog, with a flag telling which of
            // the two it is. Sachkonto opens the general-account dialog. Any other type leaves
            // newKontoId at 0, which clears the field below.
            if(kontenTyp == KontenTypen.Debitor || kontenTyp == KontenTypen.Kreditor)
            {
                // Owner must also implement the WPF System.Windows.Interop.IWin32Window; otherwise
                // the cast throws InvalidCastException.
                newKontoId = KontoDialogStarter.ShowPersonenkontoCreateDialog((System.Windows.Interop.IWin32Window)Owner, Management.Mandant.Id,
                    kontenTyp == KontenTypen.Debitor, data);
            }
            else if(kontenTyp == KontenTypen.Sachkonto)
            {
                // An archive account flagged isMandKonto is copied into the client and the account
                // list is reloaded before the create dialog opens.
                if(kontoArchive > 0 && isMandKonto)
                {
                    Management.CopyArchivKontoToMandant(Management.Mandant.Id, kontoArchive);
                    Management.ReloadKonten(kontenTyp);
                }

                long referenzKonto = 0;
                // Only for Deu plans: the main-account number derived from the entry is looked up,
                // and that account is passed as ReferenzKonto. For other plans, or if no match is
                // found, there is no reference.
                if(Management.Wirtschaftsjahr.Kontenplan.Typ == KontenplanTypen.Deu && Management.Wirtschaftsjahr.Kontenplan.CalcHauptKonto(data, false, out var hauptnummer, out _, out _))
                {
                    referenzKonto = Management.FindIdKonto(hauptnummer.ToString(), false);
                }

                Sachkonto sachkonto = null;
                if(referenzKonto > 0)
                {
                    // If the reference account is not returned by LoadSachkonten, TryGetValue
                    // leaves sachkonto null.
                    Management.FibuService.LoadSachkonten(new[] { referenzKonto }).TryGetValue(referenzKonto, out sachkonto);
                }

                newKontoId = KontoDialogStarter.ShowSachkontoCreateDialog((System.Windows.Interop.IWin32Window)Owner, Management.Mandant.Id, new SachkontoCreationOptionsModel
                {
                    ReferenzKonto = sachkonto,
                    Wirtschaftsjahr = Management.Wirtschaftsjahr,
                    KontoNummer = data,
                });
            }

            // Id 0 means the dialog produced no account, so the field is cleared.
            if(newKontoId == 0)
            {
                WriteKontenId(entryType, 0, 0);
                return;
            }

            // The list for the chosen account type is reloaded before the new id is written.
            Management.ReloadKonten(kontenTyp);
            WriteKontenId(entryType, newKontoId, 0);
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins: a multi-clearing main booking,
        /// then the missing FibuErfassen privilege, then an inactive Fibu mask. Only if none
        /// applies does the base class decide.
        /// </summary>
        public override bool ReadOnly(out string readonlyText)
        {
            if(BuchungHaupt != null && BuchungHaupt.MultiBuchungVerrechnung != null)
            {
                readonlyText = "Multi-Verrechnungsbuchungen dürfen in diesem Modus nicht bearbeitet werden.";
                return true;
            }

            // Privileges are loaded from the service on every call, not cached here.
            if(!Management.FibuService.LoadMandantPrivileges(Management.Mandant.Id).FibuErfassen)
            {
                readonlyText = "Sie haben keine Berechtigung zum erfassen von Buchungen.";
                return true;
            }

            if(!Management.IsFibuMaskeAktiv)
            {
                readonlyText = "Die Buchhaltung muss noch auf die vallalia.fibu umgestellt werden.";
                return true;
            }

            return base.ReadOnly(out readonlyText);
        }

        /// <summary>
        /// Returns Default when umb is not part of a split group. For the originating booking it
        /// offers to delete the whole group and returns True only after removal. For a booking
        /// generated by another one it shows a refusal and returns False.
        /// </summary>
        internal static BooleanDefaultable IsSplittVerbund(IWin32Window owner, BuchungMaskeManagement maskeManagement, BuchungBilanz umb, bool removing)
        {
            if(maskeManagement.Management.IsSplittVerbund(umb, out var origin, out var zugehoerig))
            {
                if(umb.Id == origin.Id)
                {
                    var result = (removing)
                        ? MessageBox.Show(owner, $"Durch diese Buchung wurden {zugehoerig.Count} Buchungen erzeugt!\r\n\r\nDiese und die erzeugten Buchungen können nur zusammen gelöscht werden.\r\nSollen diese Buchungen gelöscht werden?",
                            "Korrektur/Löschen Buchung", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        : MessageBox.Show(owner, $"Buchung {umb.Nummer} kann nicht korrigiert werden!\r\nDurch diese Buchung wurden {zugehoerig.Count} Buchungen erzeugt!\r\n\r\nDiese und die erzeugten Buchungen können nur gelöscht werden.\r\nSollen diese Buchungen gelöscht werden?",
                            "Korrektur/Löschen Buchung", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    var retVal = BooleanDefaultable.False;
                    if(result == DialogResult.Yes)
                    {
                        // Every booking in the group is checked before any is removed. The first
                        // one that cannot be removed shows its reason and stops everything, so the
                        // group is never removed partly.
                        foreach(var x in new[] { origin }.Union(zugehoerig))
                        {
                            if(!BuchungMaskeBaseManagement.Removeable(maskeManagement.Management, x, out var removingText))
                            {
                                MessageBox.Show(owner, !string.IsNullOrEmpty(removingText) ? removingText : "Löschen nicht möglich.",
                                    "Löschen nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return BooleanDefaultable.False;
                            }
                        }

                        // The origin is appended to the list returned by IsSplittVerbund, so that
                        // list also holds the origin afterwards.
                        zugehoerig.Add(origin);
                        maskeManagement.RemoveBuchungen(zugehoerig, false);

                        retVal = BooleanDefaultable.True;
                    }

                    return retVal;
                }

                // umb was generated by origin. Neither deleting nor correcting it is allowed on
                // its own; only the message differs.
                if(zugehoerig.Exists(x => x.Id == umb.Id))
                {
                    if(removing)
                    {
                        MessageBox.Show(owner, $"Buchung {umb.Nummer} kann nicht gelöscht werden!\r\nDiese Buchung wurde durch die Buchung {origin.Nummer} erzeugt!",
                            "Löschen Buchung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(owner, $"Buchung {umb.Nummer} kann nicht korrigiert werden!\r\nDiese Buchung wurde durch die Buchung {origin.Nummer} erzeugt!",
                            "Korrektur Buchung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    return BooleanDefaultable.False;
                }
            }

            return BooleanDefaultable.Default;
        }
        #endregion

        #region Dialogs

        /// <summary>
        /// On OK, textbausteinId becomes the selected template's id, or 0 if nothing is selected.
        /// On cancel the id stays as it was and the text is empty.
        /// </summary>
        public override bool ShowDialogTextbausteine(ref long textbausteinId, out string parsedText)
        {
            using(var frm = new TextbausteineForm(Management.FibuService, Buchung, textbausteinId))
            {
                if(frm.ShowDialog(Owner) == DialogResult.OK)
                {
                    textbausteinId = frm.Selected?.Id ?? 0;
                    parsedText = frm.SelectedParsedText;
                    return true;
                }
            }
            parsedText = string.Empty;
            return false;
        }

        /// <summary>
        /// Lists cost centres or cost objects for the client. The one currently set is always kept.
        /// Others must not have Buchungssperre set and must have a validity range overlapping the
        /// fiscal year. A begin or end at or before DateTime.FromOADate(0) counts as unset.
        /// </summary>
        public override bool ShowDialogKostenstelleTraeger(bool isKostentraeger, ref long kostenstelleTraegerId, out long nummer)
        {
            var displayName = (isKostentraeger ? "Kostenträger auswählen" : "Kostenstelle auswählen");
            // Copied because a lambda cannot capture a ref parameter.
            var solmerexTraegerId = kostenstelleTraegerId;
            var liste = Management.FibuService
                .GetKostenstellenTraeger(Management.Mandant.Id, isKostentraeger)
                .Where(x => (x.Id == solmerexTraegerId) || (!x.Buchungssperre && (x.BeginnSolmerex.Date <= DateTime.FromOADate(0) || x.BeginnSolmerex.Date <= Wirtschaftsjahr.Endedatum.Date) && (x.EndeSolmerex <= DateTime.FromOADate(0) ||  x.EndeSolmerex.Date >= Wirtschaftsjahr.Beginndatum.Date)))
                .ToList();

            SelectionSimpleForm.Selectable preSelected = null;
            // Keyed by Nummer, so entries are sorted by number and only the first entry per number
            // is kept. If the current id shares its number with an earlier entry, it is not
            // preselected.
            var selectables = new SortedDictionary<long, SelectionSimpleForm.Selectable>();
            var selectablesWithData = new Dictionary<SelectionSimpleForm.Selectable, Kostenstelle>();

            foreach(var solmerexTraeger in liste)
            {
                if(!selectables.ContainsKey(solmerexTraeger.Nummer))
                {
                    var selectable = new SelectionSimpleForm.Selectable(solmerexTraeger.Nummer.ToString(), solmerexTraeger.Bezeichnung, null);
                    selectables.Add(solmerexTraeger.Nummer, selectable);
                    selectablesWithData.Add(selectable, solmerexTraeger);

                    if(kostenstelleTraegerId > 0 && kostenstelleTraegerId == solmerexTraeger.Id)
                    {
                        preSelected = selectable;
                    }
                }
            }

            using(var frm = new SelectionSimpleForm(new List<SelectionSimpleForm.Selectable>(selectables.Values), preSelected, displayName))
            {
                if(frm.ShowDialog(Owner) == DialogResult.OK)
                {
                    if(frm.Selected == null)
                    {
                        kostenstelleTraegerId = 0;
                        nummer = 0;
                    }
                    else
                    {
                        // The chosen entry is mapped back to its Kostenstelle to return both its
                        // id and its number.
                        kostenstelleTraegerId = selectablesWithData[frm.Selected]?.Id ?? 0;
                        nummer = selectablesWithData[frm.Selected]?.Nummer ?? 0;
                    }
                    return true;
                }
            }
            // On cancel the ref id is kept and nummer is 0.
            nummer = 0;
            return false;
        }

        public override bool ShowDialogSteuerschluessel(DateTime stichtag, long kontenplanId, ref long steuerschluesselId, out int nummer)
        {
            // Without a loaded tax-key list, no dialog is shown and the method returns false.
            var liste = Management.SteuerschluesselById;
            if(liste == null)
            {
                nummer = 0;
                return false;
            }

            var displayName = "Steuerschlüssel auswählen";

            SelectionSimpleForm.Selectable preSelected = null;
            var selectables = new SortedDictionary<int, SelectionSimpleForm.Selectable>();
            var selectablesWithData = new Dictionary<SelectionSimpleForm.Selectable, long>();

            foreach(var i in liste.Keys)
            {
                if(!selectables.ContainsKey(liste[i].Nummer))
                {
                    // The label comes from the key's data valid at stichtag for the given chart of
                    // accounts. As with cost centres, only the first key per number is kept.
                    var selectable = new SelectionSimpleForm.Selectable(liste[i].Nummer.ToString(), liste[i].FindDatenWithPlanId(stichtag, kontenplanId).Bezeichnung, null);
                    selectables.Add(liste[i].Nummer, selectable);
                    selectablesWithData.Add(selectable, i);

                    if(steuerschluesselId > 0 && steuerschluesselId == i)
                    {
                        preSelected = selectable;
                    }
                }
            }

            using(var frm = new SelectionSimpleForm(new List<SelectionSimpleForm.Selectable>(selectables.Values), preSelected, displayName))
            {
                if(frm.ShowDialog(Owner) == DialogResult.OK)
                {
                    if(frm.Selected == null)
                    {
                        steuerschluesselId = 0;
                        nummer = 0;
                    }
                    else
                    {
                        // The dictionary maps each entry back to its tax-key id, which in turn
                        // yields its number.
                        steuerschluesselId = selectablesWithData[frm.Selected];
                        nummer = liste[selectablesWithData[frm.Selected]].Nummer;
                    }
                    return true;
                }
            }
            nummer = 0;
            return false;
        }

        /// <summary>
        /// First decides which account type to show. A set kontoId uses that account's type. A
        /// single allowed type is used directly. Otherwise the user chooses. It aborts with false
        /// when the multi account belongs to another client and multi-client selection is not
        /// switched off.
        /// </summary>
        public override bool ShowDialogKonten(KontenTypen? selectedTypForForwardedTypDialog, bool? muliMandSelection, IEnumerable<KontenTypen> kontentypen, ref long kontoId, ref long kontoMultiId)
        {
            // A null kontentypen counts as an empty list, which leads to the type dialog.
            var typen = new List<KontenTypen>(kontentypen ?? new KontenTypen[0]);

            var konten = new Dictionary<long, Konto>();
            if(kontoId > 0 && kontoMultiId > 0)
            {
                konten = Management.CheckLoadKonten(new[] { kontoId, kontoMultiId });
            }
            else if(kontoId > 0)
            {
                konten = Management.CheckLoadKonten(new[] { kontoId });
            }

            var konttyp = KontenTypen.Sachkonto;
            var showMultiSelectableMessage = false;
            if(kontoId > 0)
            {
                Konto kontoMulti = null;
                if(kontoMultiId > 0)
                {
                    konten.TryGetValue(kontoMultiId, out kontoMulti);
                }

                // A null muliMandSelection counts as true here. In the type dialog below it counts
                // as false.
                if(muliMandSelection.GetValueOrDefault(true) && kontoMulti != null && kontoMulti.MandantId != Management.Mandant.Id)
                {
                    showMultiSelectableMessage = true;
                }
                else
                {
                    Konto konto = null;
                    if(konten.TryGetValue(kontoId, out konto))
                    {
                        konttyp = konto.Typ;
                    }
                }
            }
            else if(typen.Count == 1)
            {
                konttyp = typen[0];
            }
            else
            {
                // The dialog may also return showMultiSelectableMessage as true, which ends the
                // method with false.
                if(!BuchungUtils.ShowDialogAuswahlKontentyp(Owner, kontentypen, muliMandSelection.GetValueOrDefault(false) && showMultiSelectableMessage, selectedTypForForwardedTypDialog,
                    out konttyp, out showMultiSelectableMessage))
                {
                    return false;
                }
            }

            if(showMultiSelectableMessage)
            {
                return false;
            }

            switch(konttyp)
            {
                // Each successful selection resets kontoMultiId to 0. A missing list or a
                // cancelled dialog returns false and leaves both ids unchanged.
                case KontenTypen.Sachkonto:
                    if(Management.Sachkonten != null)
                    {
                        if(ShowDialogSachkonten(Management.Sachkonten, "Sachkonto auswählen", ref kontoId))
                        {
                            kontoMultiId = 0;
                            return true;
                        }
                    }

                    return false;
                case KontenTypen.Debitor:
                    if(Management.Debitoren != null)
                    {
                        if(ShowDialogPersonenkonten(Management.Debitoren, "Debitor auswählen", ref kontoId))
                        {
                            kontoMultiId = 0;
                            return true;
                        }
                    }
                    return false;
                case KontenTypen.Kreditor:
                    if(Management.Kreditoren != null)
                    {
                        if(ShowDialogPersonenkonten(Management.Kreditoren, "Kreditor auswählen", ref kontoId))
                        {
                            kontoMultiId = 0;
                            return true;
                        }
                    }
                    return false;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Accounts without a Kontonummer are left out, except the current one, so it can still be
        /// preselected. The list is sorted by ComparableText through TextNumberComparable, and each
        /// entry carries its SachkontoSimple as UserData.
        /// </summary>
        private bool ShowDialogSachkonten(Dictionary<long, SachkontoSimple> dict, string windowTitle, ref long kontoId)
        {
            SelectionSimpleForm.Selectable preSelected = null;
            var selectables = new List<SelectionSimpleForm.Selectable>();
            var comparer = new Dictionary<SelectionSimpleForm.Selectable, TextNumberComparable>();
            foreach(var key in dict.Values)
            {
                if(!string.IsNullOrEmpty(key.Kontonummer) || key.Id == kontoId)
                {
                    var selectable = new SelectionSimpleForm.Selectable(key.DisplayNummer, key.BezeichnungFibu, key);
                    selectables.Add(selectable);
                    comparer.Add(selectable, new TextNumberComparable(key.ComparableText));

                    if(kontoId > 0 && kontoId == key.Id)
                    {
                        preSelected = selectable;
                    }
                }
            }

            selectables.Sort((x, y) => comparer[x].CompareTo(comparer[y]));

            using(var frm = new SelectionSimpleForm(selectables, preSelected, windowTitle))
            {
                if(frm.ShowDialog(Owner) == DialogResult.OK)
                {
                    if(frm.Selected == null)
                    {
                        kontoId = 0;
                    }
                    else
                    {
                        // UserData holds the SachkontoSimple given when the entry was built, so
                        // the cast recovers its id.
                        kontoId = ((SachkontoSimple)frm.Selected.UserData).Id;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lists every person account, sorted by Nummer through TextNumberComparable. OK with no
        /// selection sets kontoId to 0.
        /// </summary>
        private bool ShowDialogPersonenkonten(Dictionary<long, PersonenkontoSimple> dict, string windowTitle, ref long kontoId)
        {
            SelectionSimpleForm.Selectable preSelected = null;
            var selectables = new List<SelectionSimpleForm.Selectable>();
            var comparer = new Dictionary<SelectionSimpleForm.Selectable, TextNumberComparable>();
            foreach(var key in dict.Values)
            {
                var selectable = new SelectionSimpleForm.Selectable(key.Nummer, key.BezeichnungFibu, key);
                selectables.Add(selectable);
                comparer.Add(selectable, new TextNumberComparable(key.Nummer));

                if(kontoId > 0 && kontoId == key.Id)
                {
                    preSelected = selectable;
                }
            }

            selectables.Sort((x, y) => comparer[x].CompareTo(comparer[y]));

            using(var frm = new SelectionSimpleForm(selectables, preSelected, windowTitle))
            {
                if(frm.ShowDialog(Owner) == DialogResult.OK)
                {
                    if(frm.Selected == null)
                    {
                        kontoId = 0;
                    }
                    else
                    {
                        kontoId = ((PersonenkontoSimple)frm.Selected.UserData).Id;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns Default when the asset wizard does not apply. A plain booking without partial
        /// bookings asks through AfaBuchungMainForm and returns True only on OK. A booking with
        /// partial bookings returns True without a dialog.
        /// </summary>
        public override BooleanDefaultable CheckShowDialogAnlag(BuchungBilanz buchung, bool remove)
        {
            // Anzuzeigen:
            // - Keine Splittbuchung offen
            var showAfaMaske = !remove && buchung.Id > 0 && buchung.Teilbuchungen.Count > 0;

            if(showAfaMaske && buchung.Teilbuchungen.Any(x => x.Id == 0))
            {
                return BooleanDefaultable.Default;
            }

            // The service decides whether this booking needs the asset wizard for the requested
            // action.
            if(!Management.FibuService.NeedAnlagValidWizard(buchung, remove))
            {
                return BooleanDefaultable.Default;
            }

            if(buchung.Teilbuchungen.Count == 0)
            {
                // Bei einer einfachen Buchung muss nachgefragt werden.
                using(var frm = new AfaBuchungMainForm(this))
                {
                    if(frm.ShowDialog(Owner) == DialogResult.OK)
                    {
                        return BooleanDefaultable.True;
                    }

                    return BooleanDefaultable.False;
                }
            }

            return BooleanDefaultable.True;
        }

        #endregion
    }
}
