/*
 * Drives a booking entry mask. The constructor registers every designer field with a
 * BuchungMaskeControlsManagement, which raises focus, key and mouse events. Init attaches the
 * BuchungBaseManagement, and DisplayBuchung binds one BuchungMaskeBaseManagement whose booking the
 * fields show and edit. Key presses go through controlsManagement_EntryKeyDown to the KeyFunction
 * helpers, leaving a field writes its text back, and AdjustControlStyle rebuilds colours, labels,
 * visibility and read-only flags from the booking. SaveBuchung and RemoveBuchung run validation,
 * dialogs and UStVA checks before persisting, then raise BuchungSavedRemoved. Init must come
 * before DisplayBuchung, which throws otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Core.UI.Abstractions;
using Vallalia.IO;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen.Abstimmungen;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.Steuerabgrenzungen;
using Vallalia.Rechnungswesen.Sondermeldungen;
using Vallalia.Rechnungswesen.UStVA;
using BuchungBilanzModel = Vallalia.Rechnungswesen.KontoAuszugManager.Data.BuchungBilanzModel;

namespace Vallalia.Rechnungswesen.Maske
{
	[Description("Buchungsmaske")]
	[Designer(typeof(BuchungMaskeControlDesigner))]
	public partial class BuchungMaskeControl : UserControl, System.Windows.Interop.IWin32Window
	{
		/// <summary>
		/// Each event below is raised through its protected virtual On method at the end of the
		/// class. BeforeBuchungSaved and BeforeBuchungRemoved pass a CancelEventArgs, so a handler
		/// that sets Cancel stops the save or removal before any UStVA check runs.
		/// </summary>
		[Description("Das Ereignis wird ausgelöst wenn eine Buchung zum korrigieren aufgerufen werden soll")]
		public event EventHandler<BuchungMaskeEditBuchungEventArgs> EditBuchung;
		[Description("Das Ereignis wird ausgelöst bevor eine Buchung gespeichert wird")]
		public event CancelEventHandler BeforeBuchungSaved;
		[Description("as Ereignis wird ausgelöst wenn Buchungen gespeichert oder gelöscht wurden")]
		public event EventHandler<BuchungMaskeSavedRemovedEventArgs> BuchungSavedRemoved;
		[Description("Das Ereignis wird ausgelöst wenn eine Buchung gespeichert werden sollte aber durch Anlag Dialog wieder abgebrochen wurde")]
		public event EventHandler BuchungSavedCancelledAnlag;
		[Description("Das Ereignis wird ausgelöst bevor eine Buchung gelöscht wird")]
		public event CancelEventHandler BeforeBuchungRemoved;
		[Description("Das Ereignis wird ausgelöst wenn die akt. Bearbeitung der akt. Buchung abgebrochen werden soll")]
		public event EventHandler BuchungCancelEdit;

		/// <summary>
		/// Warnings shown when CheckShowDialogAnlag answers False. The first follows a new booking
		/// that was already saved and is then removed again, the second an update that is not
		/// applied, and the third a removal that is reverted.
		/// </summary>
		readonly string anlagAbortSaveNewText = "Da Umbuchungen gegen ein Anlagekonto ohne Wirtschaftsgut nicht zulässig sind, wird diese Umbuchung nicht gespeichert!";
		readonly string anlagAbortSaveUpdateText = "Buchung konnte nicht korrigiert werden, da die verknüpfte Anlagenbuchung nicht korrigiert wurde!";
		readonly string anlagAbortRemoveText = "Buchung konnte nicht gelöscht werden, da die verknüpfte Anlagenbuchung nicht gelöscht wurde!";

		/// <summary>
		/// Created once in the constructor and never replaced. It maps each
		/// BuchungMaskeControlFields value to its edit control, label and panel, so every field
		/// lookup, read, write, jump and read-only switch in this class goes through it.
		/// </summary>
		private readonly BuchungMaskeControlsManagement controlsManagement;
		/// <summary>
		/// Set only by Init and cleared in Dispose. While it is null, AdjustControlStyle and
		/// AdjustMaskeSettings return at once and DisplayBuchung throws.
		/// </summary>
		private BuchungBaseManagement management;
		/// <summary>
		/// The booking currently bound by DisplayBuchung. All entry event handlers return early
		/// while it is null, so the mask ignores input until a booking is displayed.
		/// </summary>
		private BuchungMaskeBaseManagement maskeManagement;
		/// <summary>
		/// Taken from Init, then overwritten by DisplayBuchung with the booking's own Typ. It
		/// selects the back colour, the SbExport and Ueberleitungsart visibility and the combo
		/// items.
		/// </summary>
		private BuchungBilanzTypen buchungstyp;
		private ErrorListForm errorListForm;
		/// <summary>
		/// Set when SprungKonto is pressed in the Betrag field. The next Return in the Konto field
		/// then sends focus back to Betrag instead of the next field. Entering any other field, or
		/// any suppressed key outside Konto, clears it.
		/// </summary>
		private Boolean backToBetragOnReturn;
		/// <summary>
		/// When false, maskeManagement_BerechnungInfo shows only the info texts flagged in Item1.
		/// SaveBuchung sets it to true around its CheckBerechnung call and restores the old value
		/// afterwards.
		/// </summary>
		private Boolean showBerechnungInfoAll;

		public BuchungMaskeControl()
		{
			// Must run first, because every AddEntry call below receives controls that
			// InitializeComponent creates.
			InitializeComponent();

			// The handlers are attached before the entries are added, so the events of every
			// registered control reach this class.
			controlsManagement = new BuchungMaskeControlsManagement();
			controlsManagement.EntryEnter += controlsManagement_EntryEnter;
			controlsManagement.EntryLeave += controlsManagement_EntryLeave;
			controlsManagement.EntryKeyDown += controlsManagement_EntryKeyDown;
			controlsManagement.EntryKeyUp += controlsManagement_EntryKeyUp;
			controlsManagement.EntryKeyPress += controlsManagement_EntryKeyPress;
			controlsManagement.EntryMouseDownFirst += controlsManagement_EntryMouseDownFirst;
			// Each field is paired with its edit control, label and panel. The Kostenstelle field
			// uses the solmerex controls and Kostentraeger uses the ktr controls. A field left
			// unregistered makes GetEditControl and GetLabel return null for it, which the code
			// below checks for.
			controlsManagement.AddEntry(BuchungMaskeControlFields.Betrag, betragTxt, betragLb, betragPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Steuerschluessel, steuerschluesselTxt, steuerschluesselLb, steuerschluesselPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.GKonto, gKontoTxt, gKontoLb, gKontoPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Belegnummer, belegnummerTxt, belegnummerLb, belegnummerPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Belegnummer2, belegnummer2Txt, belegnummer2Lb, belegnummer2Panel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Belegdatum, belegdatumTxt, belegdatumLb, belegdatumPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Konto, kontoTxt, kontoLb, kontoPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Kostenstelle, solmerexTxt, solmerexLb, solmerexPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Kostentraeger, ktrTxt, ktrLb, ktrPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Menge, mengeTxt, mengeLb, mengePanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Ueberleitungsart, ueberleitungsartCb, ueberleitungsartLb, ueberleitungsartPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.SbExport, sbExportChk, sbExportLb, sbExportPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Faelligdatum, faelligdatumTxt, faelligdatumLb, faelligdatumPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Zusatztext, zusatztextTxt, zusatztextLb, zusatztextPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Steuerbetrag, steuerbetragTxt, steuerbetragLb, steuerbetragPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Steuerprozent, steuerprozentTxt, steuerprozentLb, steuerprozentPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Steuerkonto, steuerkontoTxt, steuerkontoLb, steuerkontoPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Skontobetrag, skontobetragTxt, skontobetragLb, skontobetragPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.SkontoSts, skontoStsTxt, skontoStsLb, skontoStsPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Skontokonto, skontokontoTxt, skontokontoLb, skontokontoPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Fremdwaehrung, fremdwaehrungTxt, fremdwaehrungLb, fremdwaehrungPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Leistungsdatum, leistungsdatumTxt, leistungsdatumLb, leistungsdatumPanel);
			controlsManagement.AddEntry(BuchungMaskeControlFields.Rechnungseingang, rechnungseingangTxt, rechnungseingangLb, rechnungseingangPanel);
			// Runs once, after all entries exist, so that it sees the complete field set.
			controlsManagement.Initialize();

			// management is still null at this point, so this call returns without changing the
			// designer defaults. The real styling happens in Init and DisplayBuchung.
			this.AdjustControlStyle();
		}

		/// <summary>
		/// Content serialization lets controls that are placed into this panel in the designer be
		/// saved with the hosting form.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Panel ContainerPanel => this.containerPanel;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BuchungMaskeBaseManagement CurrentMaskeManagement => this.maskeManagement;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BuchungMaskeControlsManagement ControlsManagement => this.controlsManagement;

		/// <summary>
		/// Can be called again with another management. The PropertyChanged handler is moved from
		/// the old settings object to the new one, so settings changes never trigger
		/// AdjustMaskeSettings twice.
		/// </summary>
		public virtual void Init(BuchungBaseManagement management, BuchungBilanzTypen buchungstyp)
		{
			if (management == null) { throw new ArgumentNullException(nameof(management)); }

			if (this.management != null)
				this.management.MaskeSettings.PropertyChanged -= management_MaskeSettings_PropertyChanged;

			this.management = management;
			this.buchungstyp = buchungstyp;

			this.management.MaskeSettings.PropertyChanged += management_MaskeSettings_PropertyChanged;

			// Styling now runs with the new management. Because maskeManagement may still be null
			// at this point, this pass shows the empty title and read-only state.
			this.AdjustControlStyle();
		}

		/// <summary>
		/// Rejects the call before Init, for a null argument, or for a management without a
		/// BuchungHaupt. The controls read the booking only after these checks pass.
		/// </summary>
		public void DisplayBuchung(BuchungMaskeBaseManagement maskeManagement)
		{
			if (this.management == null) { throw new InvalidOperationException("Bitte erst das Steuerelment initialisieren"); }
			if (maskeManagement == null) { throw new ArgumentNullException(nameof(maskeManagement)); }
			if (maskeManagement.BuchungHaupt == null) { throw new ArgumentException("Es wurde keine Hauptbuchung im Verwaltungsobjekt angegeben.", nameof(maskeManagement)); }

			// An error list from the previous booking must not stay open over the new one.
			this.CloseFormErrors();

			// Detaches from the previous booking management, so its SetData and BerechnungInfo
			// events can no longer refresh this mask.
			if (this.maskeManagement != null)
			{
				this.maskeManagement.SetData -= maskeManagement_SetData;
				this.maskeManagement.BerechnungInfo -= maskeManagement_BerechnungInfo;
			}

			this.maskeManagement = maskeManagement;
			// The type of the booking itself replaces the type that was passed to Init.
			this.buchungstyp = this.maskeManagement.Buchung.Typ;

			this.maskeManagement.SetData += maskeManagement_SetData;
			this.maskeManagement.BerechnungInfo += maskeManagement_BerechnungInfo;
			// Styling runs before the values are loaded, so the controls already have the
			// read-only, visible and colour state of the new booking when ReadValues fills them.
			this.AdjustControlStyle();

			this.controlsManagement.ReadValues(maskeManagement);

			// Runs a second time after ReadValues has filled the controls from the booking.
			this.AdjustControlStyle();

			// Focus is only placed for editable bookings. A read-only booking leaves focus where
			// it was.
			if (!maskeManagement.ReadOnly())
				this.FocusFirstNonReadonly();
		}

		public void FocusFirstNonReadonly()
		{
			this.controlsManagement?.FocusFirstNonReadonly(this.maskeManagement);
		}

		void maskeManagement_BerechnungInfo(object sender, BuchungMaskeSetBerechnungInfoEventArgs e)
		{
			// Each info entry is a pair of a flag and a text. Flagged texts always appear;
			// unflagged ones appear only while showBerechnungInfoAll is true. Example: with
			// entries (true,"A") and (false,"B"), only "A" is shown normally, and during
			// SaveBuchung both are shown.
			IEnumerable<String> txts = e.InfoText.Where(x => this.showBerechnungInfoAll || x.Item1).Select(x => x.Item2);

			// Nothing is shown when no text passes the filter. Otherwise all texts appear in one
			// message box, one per line.
			if (txts.Any())
				MessageBox.Show(this, String.Join(Environment.NewLine, txts.ToArray()), "Buchen",
						MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		void maskeManagement_SetData(object sender, BuchungMaskeSetEventArgs e)
		{
			// Whenever the booking management reports new data, all controls are reread from the
			// current booking.
			this.controlsManagement.ReadValues(this.maskeManagement);
		}

		internal void AdjustControlStyle()
		{
			if (this.management == null)
				return;

			// The allowed input lengths depend on whether the Fibu mask is active.
			this.controlsManagement.AdjustMaxLength(this.management.IsFibuMaskeAktiv);

			 // The title stays empty for new bookings (id 0). For stored ones it reads "Korrektur
			 // - <kind> - <Nummer>" in red, for example "Korrektur - Umbuchung - 17" for a UMB
			 // booking with number 17.
			 string korrektur = string.Empty;
			 Color foreColor = SystemColors.WindowText;
			 if (this.maskeManagement != null && this.maskeManagement.Buchung.GetBuchungId() != 0)
			 {
				 string korrekturText = string.Empty;
				 switch (this.maskeManagement.Buchung.BetragTyp)
				 {
					 // Unknown or unlisted amount types are labelled by the booking class:
					 // Dauerbuchung, Rechnungsabgrenzung or, failing both, "Unbekannt".
					 case BuchungswertKennzeichen.Unbekannt:
					 default:
						 if (this.maskeManagement.Buchung is DauerbuchungBilanz)
							 korrekturText = "Dauerbuchung";
						 else if (this.maskeManagement.Buchung is RechnungsabgrenzungBilanz)
							 korrekturText = "Rechnungsabgrenzung";
						 else
						 	korrekturText = "Unbekannt";
						 break;

					 // EB and JVZ bookings are labelled "Erfassung" when the booking type is
					 // Finanzbuchhaltung, and "EB/JVZ" otherwise.
					 case BuchungswertKennzeichen.EB:
					 case BuchungswertKennzeichen.JVZ:
						 if (this.maskeManagement.Buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung)
						 	korrekturText = "Erfassung";
						 else
							 korrekturText = "EB/JVZ";
						 break;

					 case BuchungswertKennzeichen.UMB:
						 korrekturText = "Umbuchung";
						 break;

					 case BuchungswertKennzeichen.BP:
						 korrekturText = "Umbuchung BP";
						 break;
				 }
				 korrektur = "Korrektur - " + korrekturText + " - " + this.maskeManagement.Buchung.Nummer;
				 foreColor = Color.Red;
			 }

			 string korrekturZusatz = string.Empty;
			 // With no booking bound, readOnly is true. This makes every field read-only and also
			 // lets the || chains below stop before they dereference maskeManagement.
			 var readOnly = this.maskeManagement?.ReadOnly(out korrekturZusatz) ?? true;
			 // An explanation returned by ReadOnly is appended to the title and turns it red, even
			 // for a new booking without the Korrektur prefix.
			 if (readOnly && !String.IsNullOrEmpty(korrekturZusatz))
			 {
				 korrektur = korrektur.AppendText(" - ") + korrekturZusatz;
				 foreColor = Color.Red;
			 }

			 // The background colour is chosen by booking type, and the loop below applies it to
			 // every text box and combo box.
			 Color backColor = BuchungUtils.GetTypBackColor(this.buchungstyp);

             // An empty title becomes a single space so that the label keeps its text.
             this.korrekturTitleLb.Text = String.IsNullOrEmpty(korrektur) ? " " : korrektur;
             this.korrekturTitleLb.ForeColor = foreColor;

             // Layout is suspended while many controls change visibility and text, and is resumed
             // in the finally block even if a step throws.
             this.SuspendLayout();

             try
             {
                 BuchungBilanzBase bb = this.maskeManagement?.Buchung;
                 BuchungBilanz bbHaupt = this.maskeManagement?.BuchungHaupt;

                 // The state flags below feed the per-field switch. isModelBuchung marks
                 // BuchungBilanzModel bookings, and keinDA is true only for a
                 // RechnungsabgrenzungBilanz whose RechnungsabgrenzungId is non-zero.
                 // keineSOLMEREX is true unless the fiscal year has Kostenstellen enabled.
                 Boolean isModelBuchung = bbHaupt is BuchungBilanzModel;
                 Boolean keinDA = ((bbHaupt as RechnungsabgrenzungBilanz)?.RechnungsabgrenzungId ?? 0) != 0;
                 Boolean isDA = bbHaupt is DauerbuchungBilanz;
                 Boolean keineSOLMEREX = !(this.maskeManagement?.Wirtschaftsjahr?.Kostenstellen ?? false);

                 // Start value for the Menge read-only flag; the bitwise | evaluates all three
                 // operands.
                 Boolean bOposFrei_K_Read = readOnly | keinDA | keineSOLMEREX;
                 Boolean bLfgDateFrei_L_Read;
                 {
                     // Operator precedence makes this (readOnly | keinDA | isDA | isModelBuchung)
                     // || ... . When maskeManagement is null, readOnly is already true, so the
                     // short-circuit stops before Management or Buchung are read. The dates also
                     // become read-only when the Fibu mask is off, the type is not
                     // Finanzbuchhaltung, or the fiscal year is not writable for
                     // Steuerabgrenzungen.
                     bLfgDateFrei_L_Read = readOnly
                                         | keinDA
                                         | isDA
                                         | isModelBuchung
                                         || !this.maskeManagement.Management.IsFibuMaskeAktiv
                                         || this.maskeManagement.Buchung == null
                                         || this.maskeManagement.Buchung.Typ != BuchungBilanzTypen.Finanzbuchhaltung
                                         || !Vallalia.Rechnungswesen.Steuerabgrenzungen.AbgrUtils.IsWritableWirtschaftsjahr(this.maskeManagement.Wirtschaftsjahr, DateTime.MinValue
                                         , out var tmp);
                 }

                 // The two flags are reconsidered from the accounts only while at least one of
                 // them is still writable.
                 if (!bOposFrei_K_Read || !bLfgDateFrei_L_Read)
                 {
                     if (this.maskeManagement?.Buchung != null)
                     {
                         // The Konto and GKonto ids are collected without zeros and duplicates.
                         // Example: KontoId 1200 and GKontoId 0 give a list with just 1200.
                         List<long> lstKontoIDs = (new long[] { this.maskeManagement.Buchung.KontoId, this.maskeManagement.Buchung.GKontoId }).Where(x => x != 0).Distinct().ToList();
                         // Without any account, neither Menge nor the dates can be edited.
                         if (lstKontoIDs.Count == 0)
                         {
                             bOposFrei_K_Read = true;
                             bLfgDateFrei_L_Read = true;
                         }
                         else
                         {
                             var konten = this.maskeManagement.Management.CheckLoadKonten(lstKontoIDs, false)
                                             .ToArray();

                             // Menge stays read-only only while the booking has no quantity and
                             // (it was already read-only or no loaded account has the Menge flag).
                             // Example: a booking with Menge 5 gets false here, so Menge stays
                             // editable unless other conditions in the switch forbid it.
                             bOposFrei_K_Read = (this.maskeManagement.Buchung.Menge == 0)
                                            && (bOposFrei_K_Read || konten.All(x => !x.Value.Menge));

                             // The dates stay read-only only when both dates are unset and
                             // IsWritableKonten rejects the loaded accounts. Any date already
                             // stored keeps the fields open for correction.
                             bLfgDateFrei_L_Read = (this.maskeManagement.Buchung.Leistungsdatum == DateTime.MinValue)
                                                && (this.maskeManagement.Buchung.Rechnungseingang == DateTime.MinValue)
                                                && !Vallalia.Rechnungswesen.Steuerabgrenzungen.AbgrUtils.IsWritableKonten(konten.Select(x =>x.Value).ToArray(),
                                                          out var tmp);
                         }
                     }
                 }

                 Boolean bLfgDateSichtbar;
                 // The date fields are shown for Finanzbuchhaltung bookings that are neither
                 // Dauerbuchung nor Rechnungsabgrenzung when the Mandant has LeistungsdatumAktiv.
                 // They are also shown for any booking that already carries one of the two dates,
                 // and are hidden otherwise.
                 if (this.maskeManagement?.Buchung?.Typ == BuchungBilanzTypen.Finanzbuchhaltung
                    && this.maskeManagement?.Buchung?.IsDauerbuchungOrRechnungsabgrenzung() == false
                    && this.maskeManagement?.Mandant?.LeistungsdatumAktiv == true)
                 {
                     bLfgDateSichtbar = true;
                 }
                 else if (this.maskeManagement?.Buchung != null && (this.maskeManagement.Buchung.Leistungsdatum != DateTime.MinValue || this.maskeManagement.Buchung.Rechnungseingang != DateTime.MinValue))
                 {
                     bLfgDateSichtbar = true;
                 }
                 else
                 {
                     bLfgDateSichtbar = false;
                 }

                 // Walks every field value, including ones without a registered control.
                 // SetReadOnly and SetVisible are called even when GetEditControl returns null.
                 foreach (BuchungMaskeControlFields uet in Enum.GetValues(typeof(BuchungMaskeControlFields)))
                 {
                    Control ctrl = this.controlsManagement.GetEditControl(uet);
					if (ctrl != null)
					{
						ctrl.ForeColor = foreColor;

                        // Only text boxes and combo boxes get the type colour. The SbExport check
                        // box keeps its own background.
                        if (ctrl is TextBox || ctrl is ComboBox)
						    ctrl.BackColor = backColor;

						// The Ueberleitungsart items depend on buchungstyp, so the list is rebuilt
						// on every pass. The previous selection is restored by value, because the
						// items are strings.
						if (uet == BuchungMaskeControlFields.Ueberleitungsart && ctrl is ComboBox)
						{
							ComboBox cb = (ComboBox)ctrl;
							Object selected = cb.SelectedItem;

							cb.Items.Clear();
							cb.Items.AddRange(this.GetComboItemsUeberleitungsart());
							cb.SelectedItem = selected;
						}
                    }

					// Each case decides read-only, and for some fields visibility, from readOnly,
					// keinDA, the model flag, split entries (Teilbuchungen) and fiscal-year
					// settings. Fields without their own case fall to default, which uses readOnly
					// or keinDA.
					switch (uet)
					{
						case BuchungMaskeControlFields.Konto:
							// Konto and Betrag ignore readOnly here: they become read-only for
							// model bookings, for keinDA, or when no booking is bound.
							this.controlsManagement.SetReadOnly(uet, isModelBuchung || keinDA || bb == null);
							break;
						case BuchungMaskeControlFields.GKonto:
							this.controlsManagement.SetReadOnly(uet, keinDA || bb == null);
							break;
						case BuchungMaskeControlFields.Betrag:
							this.controlsManagement.SetReadOnly(uet, isModelBuchung || keinDA || bb == null);
							break;
						case BuchungMaskeControlFields.SbExport:
							// SbExport is visible only for Finanzbuchhaltung or Anfangsbestand
							// types outside a Konzernabschluss.
							this.controlsManagement.SetVisible(uet, (this.buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung || this.buchungstyp == BuchungBilanzTypen.Anfangsbestand) && management.Wirtschaftsjahr.Abschlussart != Abschlussarten.Konzernabschluss);
							if (!readOnly && bbHaupt != null)
								BuchungUtils.IsSachkontoEbBuchungAccordingSettings(this.management, bbHaupt);
							this.controlsManagement.SetReadOnly(uet, readOnly || keinDA);
							break;
						case BuchungMaskeControlFields.Ueberleitungsart:
							// Ueberleitungsart is visible only for UmbBP bookings, and it is
							// read-only for Anfangsbestand bookings.
							this.controlsManagement.SetReadOnly(uet, readOnly || keinDA || bb == null || bb.Typ == BuchungBilanzTypen.Anfangsbestand);
							this.controlsManagement.SetVisible(uet, this.buchungstyp == BuchungBilanzTypen.UmbBP);
							break;
						case BuchungMaskeControlFields.Steuerschluessel:
							// Steuerschluessel, Kostenstelle, Kostentraeger and Menge lock as soon
							// as the main booking has split entries. KeyFunctionKonten and
							// ShowBuchungsaufteilung also clear these values in that state.
							this.controlsManagement.SetReadOnly(uet, readOnly || keinDA || bbHaupt == null || bbHaupt.Teilbuchungen.Count > 0);
							break;
						case BuchungMaskeControlFields.Kostenstelle:
							// Kostenstelle requires Kostenstellen in the fiscal year.
							// Kostentraeger additionally requires Kostentraeger to be enabled.
							this.controlsManagement.SetReadOnly(uet, readOnly || keinDA || !management.Wirtschaftsjahr.Kostenstellen || bbHaupt == null || bbHaupt.Teilbuchungen.Count > 0);
							break;
						case BuchungMaskeControlFields.Kostentraeger:
							this.controlsManagement.SetReadOnly(uet, readOnly || keinDA || !management.Wirtschaftsjahr.Kostenstellen || !management.Wirtschaftsjahr.Kostentraeger || bbHaupt == null || bbHaupt.Teilbuchungen.Count > 0);
							break;
						case BuchungMaskeControlFields.Menge:
							// bOposFrei_K_Read comes from the account and Menge check above.
							this.controlsManagement.SetReadOnly(uet, readOnly || bOposFrei_K_Read || bbHaupt == null || bbHaupt.Teilbuchungen.Count > 0);
							break;
                        case BuchungMaskeControlFields.Leistungsdatum:
                            // With split entries, a date that is still unset stays locked. A date
                            // that is already set remains editable.
                            this.controlsManagement.SetReadOnly(uet, readOnly || bLfgDateFrei_L_Read || !bLfgDateSichtbar || bbHaupt == null || (bbHaupt.Teilbuchungen.Count > 0 && bbHaupt.Leistungsdatum == DateTime.MinValue));
                            this.controlsManagement.SetVisible(uet, bLfgDateSichtbar);
                            break;
                        case BuchungMaskeControlFields.Rechnungseingang:
                            this.controlsManagement.SetReadOnly(uet, readOnly || bLfgDateFrei_L_Read || !bLfgDateSichtbar || bbHaupt == null || (bbHaupt.Teilbuchungen.Count > 0 && bbHaupt.Rechnungseingang == DateTime.MinValue));
                            this.controlsManagement.SetVisible(uet, bLfgDateSichtbar);
						    break;
                        case BuchungMaskeControlFields.Belegdatum:
							// The Belegdatum label follows the booking class: "Gültig ab" for
							// Dauerbuchung, "Beginn" for Rechnungsabgrenzung, and "Belegdatum"
							// otherwise or when no booking is bound.
							Label lblBelegdatum = this.controlsManagement.GetLabel(uet);
							if (lblBelegdatum != null)
							{
								if (this.maskeManagement == null)
								{
									lblBelegdatum.Text = "Belegdatum";
								}
								else if (bb is DauerbuchungBilanz)
								{
									lblBelegdatum.Text = "Gültig ab";
								}
								else if (bb is RechnungsabgrenzungBilanz)
								{
									lblBelegdatum.Text = "Beginn";
								}
								else
								{
									lblBelegdatum.Text = "Belegdatum";
								}
							}
							this.controlsManagement.SetReadOnly(uet, readOnly || isModelBuchung || keinDA);
							break;
						case BuchungMaskeControlFields.Faelligdatum:
							// The Faelligdatum label is only renamed for Dauerbuchung ("Gültig
							// bis") and Rechnungsabgrenzung ("Vorz. Ende"). For other bookings it
							// keeps whatever text it had before.
							if (bb is DauerbuchungBilanz)
							{
								Label lblFaellig = this.controlsManagement.GetLabel(uet);
								if (lblFaellig != null)
								{
									lblFaellig.Text = "Gültig bis";
								}
							}
							else if (bb is RechnungsabgrenzungBilanz)
							{
								Label lblFaellig = this.controlsManagement.GetLabel(uet);
								if (lblFaellig != null)
								{
									lblFaellig.Text = "Vorz. Ende";
								}
							}
							// Faelligdatum and Zusatztext lock only on readOnly, so keinDA does
							// not lock them.
							this.controlsManagement.SetReadOnly(uet, readOnly);
							break;
						case BuchungMaskeControlFields.Zusatztext:
						    this.controlsManagement.SetReadOnly(uet, readOnly);
						    break;
						default:
							this.controlsManagement.SetReadOnly(uet, readOnly || keinDA);
							break;
					}
				}

				// Runs inside the suspended layout. Label texts reset above, such as Belegdatum,
				// would otherwise lose the "* " marker that AdjustMaskeSettings adds.
				this.AdjustMaskeSettings();
			}
			finally
			{
                // Refresh repaints the whole control right after the layout resumes.
                this.ResumeLayout();
                this.Refresh();
			}
		}

		void AdjustMaskeSettings()
		{
			// Also called from the MaskeSettings PropertyChanged handler, so it must work whether
			// or not a booking is bound.
			if (this.management == null || this.management.MaskeSettings == null)
				return;

			// Without a booking, the type given to Init or DisplayBuchung decides which settings
			// variant applies.
			Boolean abeleg = (this.maskeManagement?.Buchung?.Typ ?? this.buchungstyp) == BuchungBilanzTypen.Finanzbuchhaltung;

			// Labels get a "* " prefix when the setting is on, and lose it when it is off. The
			// StartsWith checks make repeated calls harmless: "Beleg Nr 1" becomes "* Beleg Nr 1"
			// once and stays that way.
			String beforeLabel = "* ";
			foreach (var f in new KeyValuePair<Label, Boolean>[]
			{
				new KeyValuePair<Label, bool>(this.controlsManagement.GetLabel(BuchungMaskeControlFields.Belegnummer), this.management.MaskeSettings.GetIncreaseBeleg1(abeleg)),
				new KeyValuePair<Label, bool>(this.controlsManagement.GetLabel(BuchungMaskeControlFields.Belegnummer2), this.management.MaskeSettings.GetIncreaseBeleg2(abeleg)),
				new KeyValuePair<Label, bool>(this.controlsManagement.GetLabel(BuchungMaskeControlFields.Zusatztext), !this.management.MaskeSettings.GetRemoveText(abeleg))
			})
			{
				if (f.Key != null)
				{
					// For Zusatztext the marker is shown when GetRemoveText is false, which is the
					// negation applied in the array above.
					if (f.Value && !f.Key.Text.StartsWith(beforeLabel))
						f.Key.Text = beforeLabel + f.Key.Text;
					else if (!f.Value && f.Key.Text.StartsWith(beforeLabel))
						f.Key.Text = f.Key.Text.Substring(beforeLabel.Length);
				}
			}

			// Setting the TabStop flag leaves the control editable; it only controls whether tab
			// order reaches it.
			var tmp = this.controlsManagement.GetEditControl(BuchungMaskeControlFields.Belegnummer2);
			if (tmp != null)
				tmp.TabStop = !this.management.MaskeSettings.GetIgnoreBeleg2(abeleg);

            // Faelligdatum's TabStop is driven by the same GetIgnoreBeleg2 setting as
            // Belegnummer2.
            tmp = this.controlsManagement.GetEditControl(BuchungMaskeControlFields.Faelligdatum);
            if (tmp != null)
                tmp.TabStop = !this.management.MaskeSettings.GetIgnoreBeleg2(abeleg);
        }

		String[] GetComboItemsUeberleitungsart()
		{
			// The items are the display strings of BuchungUeberleitungsarten values, produced by
			// DescriptiveEnumConverter.
			DescriptiveEnumConverter converter = new DescriptiveEnumConverter(typeof(BuchungUeberleitungsarten));

			switch (this.buchungstyp)
			{
				// Anfangsbestand offers Aktivkonto and Passivkonto. UmbBP offers Passivkonto,
				// Ertrag and Aufwand. Every other type gets an empty list.
				case BuchungBilanzTypen.Anfangsbestand:
					return new String[] {
						converter.ConvertToString(BuchungUeberleitungsarten.Aktivkonto),
						converter.ConvertToString(BuchungUeberleitungsarten.Passivkonto),
					};

				case BuchungBilanzTypen.UmbBP:
					return new String[]{
						converter.ConvertToString(BuchungUeberleitungsarten.Passivkonto),
						converter.ConvertToString(BuchungUeberleitungsarten.Ertrag),
						converter.ConvertToString(BuchungUeberleitungsarten.Aufwand),
					};

				default:
					return new String[0];
			}
		}
        
        void CloseFormErrors()
		{
			// Safe to call repeatedly: a form that was already disposed is skipped, and the field
			// is always reset to null.
			if (this.errorListForm != null && !this.errorListForm.IsDisposed)
				this.errorListForm.Close();
			this.errorListForm = null;
		}

		void ShowFormErrors(IEnumerable<String> errors)
		{
			if (errors == null)
				throw new ArgumentNullException(nameof(errors));

			// Each error becomes a " - " bullet, and the bullets are joined with line breaks into
			// one message box.
			String txt = String.Empty;
			foreach (var err in errors)
			{
				txt = txt.AppendText(Environment.NewLine) + " - " + err;
			}

			MessageBox.Show(this, txt, "Ungültige Buchungsangaben",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		void CancelEditBuchung()
		{
			// Closes the error display and raises BuchungCancelEdit. This class does not reset the
			// booking itself here.
			this.CloseFormErrors();

			this.OnBuchungCancelEdit(EventArgs.Empty);
		}

		Boolean RemoveBuchung()
		{
			// Removal needs a bound, editable booking that is already stored. A new booking (id 0)
			// cannot be removed and returns false.
			if (this.maskeManagement == null || this.maskeManagement.ReadOnly())
				return false;

			if (this.maskeManagement.Buchung.GetBuchungId() == 0)
				return false;

			// Um den zu löschenden Einzelbetrag zu ermitteln, wird die Buchung evtl. neu geladen
			this.maskeManagement.SetBuchung(this.maskeManagement.Management.LoadBuchung(this.maskeManagement.Buchung.GetBuchungId()));
			// The booking is reloaded and shown again before any question, so the amount being
			// deleted is the stored one and not unsaved edits.
			controlsManagement.ReadValues(this.maskeManagement);

			// When the UStVA reduction dialog blocks the removal, a user cancel still raises
			// BuchungSavedRemoved with empty lists, so the host can react. Other refusals return
			// false silently.
			if (!UStVAMinderungHandler.CheckShowDialogUStVAMinderung(this, this.maskeManagement.Management, this.maskeManagement.BuchungHaupt, true, out var cancelled))
			{
				if (cancelled)
				{
					this.OnBuchungSavedRemoved(new BuchungMaskeSavedRemovedEventArgs(
							Array.Empty<BuchungBilanz>(),
							Array.Empty<BuchungBilanz>(),
							false,
							false));
				}
				return false;
			}

			String message;
			// A business rule refusal is shown as an error list and stops the removal.
			if (!BuchungMaskeBaseManagement.Removeable(this.maskeManagement.Management, this.maskeManagement.BuchungHaupt, out message))
			{
				this.ShowFormErrors(new[] { message });
				return false;
			}

			// additionalInfo collects extra warnings for the plain confirmation question. It
			// covers a linked booking of a Verrechnungsmandant that will be deleted too, and an
			// existing Abstimmung.
			String additionalInfo = String.Empty;
			if (this.maskeManagement.BuchungHaupt.MultiBuchungVerrechnung != null
					&& this.maskeManagement.BuchungHaupt.MultiBuchungVerrechnung.Id > 0)
			{
				BuchungBilanz bb = this.maskeManagement.BuchungHaupt.MultiBuchungVerrechnung.GetLinkedBuchung(this.maskeManagement.BuchungHaupt);
				if (bb.GetBuchungId() > 0 && !bb.Geloescht)
					additionalInfo += "\r\n\r\n" + "Es handelt sich um eine Buchung mit Verrechnungskonten." +
							"\r\nDie Buchung des Verrechnungsmandanten wird ebenfalls gelöscht.";
			}
			// The Abstimmung lookup uses only the id of the current booking, within the bound
			// fiscal year.
			if (this.maskeManagement.Management.LoadAbstimmungen(this.maskeManagement.Wirtschaftsjahr.Id, new long[] { this.maskeManagement.Buchung.GetBuchungId() }).Count > 0)
			{
				additionalInfo += "\r\n\r\n" + "Die Buchung wurde bereits abgestimmt. Dennoch löschen?";
			}

			// Dauerbuchungen and Rechnungsabgrenzungen with activations get their own warning,
			// defaulting to No. Only bookings without such activations see the generic question
			// that includes additionalInfo.
			var dlbd = maskeManagement.BuchungHaupt as DauerbuchungBilanz;
			if (dlbd != null && dlbd.Aktivierungen.Count > 0)
			{
				if (MessageBox.Show(this, String.Format(
								"Die Dauerbuchung {0} wurde bereits aktiviert. Beim löschen der Dauerbuchung werden auch sämtliche Aktivierungsdaten gelöscht.{1}{2}Möchten Sie die Dauerbuchung wirklich löschen?",
									dlbd.Nummer, Environment.NewLine, Environment.NewLine),
							"Dauerbuchung löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
				{
					return false;
				}
			}
			else
			{
				// Every confirmation path returns false unless the user answers Yes.
				var compbd = maskeManagement.BuchungHaupt as RechnungsabgrenzungBilanz;
				if (compbd != null && compbd.Aktivierungen.Count > 0)
				{
					if (MessageBox.Show(this, String.Format(
									"Die Rechnungsabgrenzung {0} wurde bereits aktiviert. Beim löschen der Rechnungsabgrenzung werden auch sämtliche Aktivierungsdaten und erzeugten Buchungen gelöscht. Bitte beachten Sie, dass Buchungen in gesperrten Jahren nicht gelöscht werden.{1}{2}Möchten Sie die Rechnungsabgrenzung wirklich löschen?",
									compbd.Nummer, Environment.NewLine, Environment.NewLine),
							"Rechnungsabgrenzung löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
					{
					return false;
					}
				}
				else if (MessageBox.Show(this, "Möchten Sie die Buchung '" + this.maskeManagement.BuchungHaupt.Nummer + "' wirklich löschen?" + additionalInfo,
					"Buchung löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return false;
				}
			}

			// The host can still veto after the user has confirmed.
			CancelEventArgs e = new CancelEventArgs(false);
			this.OnBeforeBuchungRemoved(e);
			if (e.Cancel)
				return false;

			// The UStVA generator lives only for this removal and is disposed on every return
			// path.
			using (UStVAGenerator gen = this.maskeManagement.Management.CreateUStVAGenerator())
			{
				// For stored Finanzbuchhaltung bookings, the IgnoreOnDeleteDocumentsToPool flag is
				// set before deletion. Without documents it is simply true; with documents the
				// user's Yes or No decides it.
				if (this.maskeManagement.BuchungHaupt.Id > 0
						&& this.maskeManagement.BuchungHaupt.Typ == BuchungBilanzTypen.Finanzbuchhaltung)
				{
					if (!this.maskeManagement.BuchungHaupt.HasDokumente)
					{
						this.maskeManagement.BuchungHaupt.ZusatzInfo.IgnoreOnDeleteDocumentsToPool = true;
					}
					else
					{
						DialogResult dlgRes = MessageBox.Show(this,
								"Bei der Buchung sind Dokumente zugeordnet.\r\n\r\nSollen die Dokumente dem vallalia.fibu-Dokumentenpool bereitgestellt werden?",
								"Dokumente dem Dokumentenpool bereitstellen?",
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Question);

						if (dlgRes == DialogResult.No)
						{
							this.maskeManagement.BuchungHaupt.ZusatzInfo.IgnoreOnDeleteDocumentsToPool = true;
						}
						else if (dlgRes == DialogResult.Yes)
						{
							this.maskeManagement.BuchungHaupt.ZusatzInfo.IgnoreOnDeleteDocumentsToPool = false;
						}
					}
				}

				// The working list pairs each booking with a remove flag. It starts with the main
				// booking marked for removal and later collects Abgrenzung bookings to delete or
				// save.
				var saveOrRemoveBuchungen = new List<(BuchungBilanz bu, Boolean remove)>()
				{
					(this.maskeManagement.BuchungHaupt, true),
				};

				// The check dictionary carries no stored copy (null) for removals.
				var checkBuchungen = new Dictionary<BuchungBilanz, (Boolean bRemove, BuchungBilanz check)>();
				foreach (var sb in saveOrRemoveBuchungen)
				{
					BuchungBilanz b = sb.bu;
					Boolean remove = sb.remove;
					checkBuchungen.Add(b, (remove, null));
				}
				// Returns whether the checks passed, an error text, and a guid flag. The ZM,
				// UStVA, 13B, DelPool and update calls below all receive that flag.
				var tpl = gen.CheckBuchungenForUStVASecond(checkBuchungen);

				// The chain below stops at the first refusal: UStVA prerequisite, ZM (only for
				// Finanzbuchhaltung), UStVA, 13b, Abgrenzungen and DelPool.
				if (!tpl.bChecked)
				{
					MessageBox.Show(this.FindForm(), tpl.errMsg, "UStVA Prüfung",
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				if (this.maskeManagement.Buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung && !gen.CheckZM(this.FindForm(), tpl.bUstVAGuid, checkBuchungen, true))
				{
					return false;
				}

				if (!gen.CheckUStVA(this.FindForm(), tpl.bUstVAGuid, checkBuchungen))
				{
					return false;
				}

				if (!gen.Check13B(this.FindForm(), tpl.bUstVAGuid, checkBuchungen, true))
				{
					return false;
				}

				// The Abgrenzung dialog may name further bookings to delete and to save; they are
				// appended to the working list with matching flags.
				if (!AbgrHandler.CheckShowDialogAbgrenzungsbuchungen(this, this.maskeManagement.Management, checkBuchungen.Select(x => (x.Key, x.Value.bRemove)),
						out var theDelBuchungen, out var theSaveBuchungen))
				{
					return false;
				}
				saveOrRemoveBuchungen.AddRange(theDelBuchungen.Select(x => (x, true)));
				saveOrRemoveBuchungen.AddRange(theSaveBuchungen.Select(x => (x, false)));

                if (!gen.CheckUStVA_CheckDelPool(this, tpl.bUstVAGuid))
				{
					return false;
				}

				foreach (var (bu, remove) in saveOrRemoveBuchungen)
				{
					// Sicherstellen, dass die Buchungen beim speichern
					// nicht wieder in die UStVA eingetragen werden wollen
					// Wichtig, da evtl. Änderungen im Gegenkonto uUStId für
					// Probleme sorgen würde
					bu.ZusatzInfo.IgnoreUStVAKorrektur = true;
					bu.ZusatzInfo.IgnoreKz13b = true;
					foreach (var bt in bu.TeilbuchungenAll)
					{
						bt.ZusatzInfo.IgnoreUStVAKorrektur = true;
						bt.ZusatzInfo.IgnoreKz13b = true;
					}
				}

                try
				{
					// For bookings whose Buchungscode is neither Buchung0 nor Buchung12, Geloescht
					// is set before the Anlag dialog runs. If the dialog answers False, the flag
					// is reset to false and the removal stops with a warning.
					var bcode = this.maskeManagement.Buchung.Buchungscode == Buchungscodes.Buchung0 || this.maskeManagement.Buchung.Buchungscode == Buchungscodes.Buchung12;
					if (!bcode)
					{
						this.maskeManagement.Buchung.Geloescht = true;
						if (this.maskeManagement.CheckShowDialogAnlag(this.maskeManagement.BuchungHaupt, true) == BooleanDefaultable.False)
						{
							MessageBox.Show(this, anlagAbortRemoveText, "Buchung mit WG Konto", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							this.maskeManagement.Buchung.Geloescht = false;
							return false;
						}
					}

					// Passing null as the booking set here, unlike SaveBuchung, which passes the
					// final list.
					gen.CheckUStVA_DoLastUpdates(tpl.bUstVAGuid, null);

					// Every entry flagged for removal is marked Geloescht before RemoveBuchungen
					// runs. Entries flagged for saving go through SaveBuchungenInternal.
					saveOrRemoveBuchungen.Where(x => x.remove).ToList().ForEach(x => x.bu.Geloescht = x.remove);
					List<BuchungBilanz> removeBuchungen = saveOrRemoveBuchungen.Where(x => x.remove).Select(x => x.bu).ToList();
					if (removeBuchungen.Count > 0)
						this.maskeManagement.RemoveBuchungen(removeBuchungen, false);

					List<BuchungBilanz> saveBuchungen = saveOrRemoveBuchungen.Where(x => !x.remove).Select(x => x.bu).ToList();
					if (saveBuchungen.Count > 0)
						saveBuchungen = this.SaveBuchungenInternal(saveBuchungen);

					// The list is rebuilt from the saved instances, which may differ from the ones
					// passed in, plus the removed ones. Union also drops duplicate pairs.
					saveOrRemoveBuchungen = saveBuchungen.Select(x => (x, false)).Union(removeBuchungen.Select(x => (x, true))).ToList();

				}
				catch (Exception ex)
				{
					// Any failure while removing or saving is shown to the user and reported as
					// false. BuchungSavedRemoved is then not raised.
					ExceptionHandler.Show(this, ex);
					return false;
				}

				this.CloseFormErrors();

				// Saved and removed bookings are reported separately. Both trailing flags are
				// false for a removal.
				this.OnBuchungSavedRemoved(new BuchungMaskeSavedRemovedEventArgs(
						saveOrRemoveBuchungen.Where(X => !X.Item2).Select(x => x.bu).ToList(),
						saveOrRemoveBuchungen.Where(X => X.Item2).Select(x => x.bu).ToList(), false, false));

				return true;
			}
		}

		public Boolean SaveBuchung()
		{
			// Convenience overload that does not skip the Kontoauszugsmanager check.
			return this.SaveBuchung(false);
		}
		public Boolean SaveBuchung(Boolean skipKamSave)
		{
			// Saving needs a bound, editable booking; otherwise it returns false without any
			// dialog.
			if (this.maskeManagement == null || this.maskeManagement.ReadOnly())
				return false;

			// Periodendatum is cleared (MinValue) unless the main booking is Finanzbuchhaltung in
			// a fiscal year with Periodenbuchhaltung and management has a ZeitraumBis.
			if (this.maskeManagement.BuchungHaupt != null)
			{
				if(this.maskeManagement.BuchungHaupt.Typ != BuchungBilanzTypen.Finanzbuchhaltung
						|| !this.maskeManagement.Wirtschaftsjahr.Periodenbuchhaltung
						|| this.management.ZeitraumBis == DateTime.MinValue)
				{
					this.maskeManagement.BuchungHaupt.Periodendatum = DateTime.MinValue;
				}
				else
				{
					// If ZeitraumBis lies in a different year or month than Beginndatum, the
					// period is day 1 of ZeitraumBis's month. In the starting month it is
					// Beginndatum itself. Example: ZeitraumBis on day 17 of month 5, with a year
					// starting in month 1, gives day 1 of month 5.
					this.maskeManagement.BuchungHaupt.Periodendatum = (this.management.ZeitraumBis.Year != this.maskeManagement.Wirtschaftsjahr.Beginndatum.Year
									|| this.management.ZeitraumBis.Month != this.maskeManagement.Wirtschaftsjahr.Beginndatum.Month)
							? new DateTime(this.management.ZeitraumBis.Year, this.management.ZeitraumBis.Month, 1)
							: this.maskeManagement.Wirtschaftsjahr.Beginndatum;

					// The time part is stripped, so Periodendatum always holds midnight.
					this.maskeManagement.BuchungHaupt.Periodendatum = this.maskeManagement.BuchungHaupt.Periodendatum.Date;
				}
			}

			// A BuchungBilanzModel flagged IgnoreSave is not saved here. Its OnTriedToSave
			// callback runs instead, and the call returns false. skipKamSave bypasses this check.
			if (!skipKamSave)
			{
				// kontoauszugsmanager
				var bbmodel = this.maskeManagement.BuchungHaupt as BuchungBilanzModel;
				if (bbmodel != null && bbmodel.IgnoreSave)
				{
					bbmodel.OnTriedToSave?.Invoke();
					return false;
				}
			}

			// Bei Übernehmen immer zeigen!
			var showBerechnungInfoAllOld = this.showBerechnungInfoAll;
			// The try/finally restores the flag even if CheckBerechnung throws.
			this.showBerechnungInfoAll = true;
			try
			{
				this.maskeManagement.CheckBerechnung();
			}
			finally
			{
				this.showBerechnungInfoAll = showBerechnungInfoAllOld;
			}

			// The multi-booking checks run after the calculation, on the recalculated values.
			this.maskeManagement.CheckMultiBuchung();

			this.maskeManagement.CheckMultiBuchungKonten();

			// Beim Speichern Textbaustein auf Überschreiben prüfen, falls
			// zwischen aktuellem Wert im Textfeld und dem Text des Textbausteins
			// ein Unterschied besteht. Bei Treffer oder DialogResult.Yes (erneut
			// den Text in die Buchung schreiben)
			// wird zum aktuellen Feld in der Maske gesprungen und der Cursor
			// ans Ende des Textes gesetzt.
			// Bei DialogResult.No / DialogResult.Cancel wird ohne Veränderungen
			// abgebrochen.
			this.ControlsManagement.CheckTextbaustein(this.maskeManagement, true, false, true);

			// The host can veto after calculation and the text check have already changed the
			// booking.
			CancelEventArgs args = new CancelEventArgs(false);
			this.OnBeforeBuchungSaved(args);
			if (args.Cancel)
				return false;

			// The OSS Sondermeldung check is switched off during the validation below and restored
			// in the finally block. That restore runs on every exit, including exceptions.
			var oldIgnoreOSS = this.management.MaskeSettings?.IgnoreOnValidationSondermeldungOSS ?? false;
			if (this.management.MaskeSettings != null)
				this.management.MaskeSettings.IgnoreOnValidationSondermeldungOSS = true;
			try
			{
				using (UStVAGenerator gen = this.maskeManagement.Management.CreateUStVAGenerator())
				{
					// Validation against the fiscal year's end date. The field returned with the
					// errors gets focus so the user lands on the first problem.
					List<String> errs = this.maskeManagement.ValidateBuchung(this.maskeManagement.BuchungHaupt, this.management.MaskeSettings, this.management.Wirtschaftsjahr.Endedatum, false, out var theField);
					if (errs.Count > 0)
					{
						this.ShowFormErrors(errs);
						if (theField != null)
							this.ControlsManagement.GetEditControl(theField.Value)?.Focus();
						return false;
					}

					// Returns false when the user stops at the Maske hints.
					if (!BuchungUtils.CheckShowDialogMaskeHinweise(this, this.maskeManagement, this.maskeManagement.BuchungHaupt))
						return false;

					// The Anlag result stays Default unless CheckShowDialogAnlag runs further
					// down.
					BooleanDefaultable anlag = BooleanDefaultable.Default;
					var bNew = this.maskeManagement.Buchung.GetBuchungId() == 0;

					// Working list of bookings to save or remove. It starts with the main booking
					// and grows with OPOS, Abgrenzung and OSS bookings.
					var saveOrRemoveBuchungen = new List<(BuchungBilanz bu, Boolean remove)>()
					{
						(this.maskeManagement.BuchungHaupt, false),
					};

					// Recalculates a booking into a new instance, validates it (optionally with
					// the UstId check) and puts the result into the working list. An existing
					// entry with the same TemporaryGuid is replaced and keeps its remove flag.
					// Errors are shown under the given title, which becomes the first line.
					Boolean SaveBuchungMask(String title, BuchungBilanz bb, Boolean checkUstId)
					{
						var bCalc = (BuchungBilanz)this.maskeManagement.CheckBerechnung(bb, out _);
						errs = this.maskeManagement.ValidateBuchung(bCalc, this.management.MaskeSettings, this.maskeManagement.Wirtschaftsjahr.Endedatum, checkUstId, out _);
						if (errs.Count > 0)
						{
							errs.Insert(0, title);
							this.ShowFormErrors(errs);
							return false;
						}

						// A new entry that pointed at the main booking as HauptbuchungSplitt keeps
						// that link on the recalculated copy.
						if (!saveOrRemoveBuchungen.Any(x => x.bu.TemporaryGuid == bb.TemporaryGuid))
						{
							if (bb.HauptbuchungSplitt == this.maskeManagement.BuchungHaupt)
								bCalc.HauptbuchungSplitt = this.maskeManagement.BuchungHaupt;
							saveOrRemoveBuchungen.Add((bCalc, false));
						}
						else
						{
							var idx = saveOrRemoveBuchungen.FindIndex(x => x.bu.TemporaryGuid == bb.TemporaryGuid);
							saveOrRemoveBuchungen[idx] = (bCalc, saveOrRemoveBuchungen[idx].remove);
						}

						// When the main booking itself was recalculated, the booking management
						// switches to the new instance, so later steps see it.
						if (this.maskeManagement.BuchungHaupt == bb)
							this.maskeManagement.SetBuchung(bCalc);

						return true;
					}

					// OPOS Ausgleich
					{
						// A null result means no OPOS assignment is involved. False aborts: when a
						// message exists, it is shown with "Konflikt" for stored and "Fehler" for
						// new bookings, and focus goes to GKonto. True recalculates the main
						// booking and every booking the dialog returned.
						var handled = BuchungUtils.CheckShowDialogOposAusgleich(this, this.maskeManagement, this.maskeManagement.BuchungHaupt, BuchungOposAusgleichBehaviour.Save, out var theBuchungen, out var errMsg);
						if (handled.HasValue)
						{
							if (!handled.Value)
							{
								if (!String.IsNullOrEmpty(errMsg))
								{
									var txt = this.maskeManagement.BuchungHaupt.Id > 0 ? "Konflikt beim OPOS-Ausgleich" : "Fehler beim OPOS-Ausgleich";
									if (this.maskeManagement.BuchungHaupt.Teilbuchungen.Count > 0)
										txt += " der Teilbuchungen";
									txt += ":" + Environment.NewLine + Environment.NewLine + errMsg;
									errs = new List<String>()
									{
										txt,
									};
									this.ShowFormErrors(errs);
									var ctrl = ControlsManagement.GetEditControl(BuchungMaskeControlFields.GKonto);
									if (ctrl != null)
										ctrl.Focus();
								}
								return false;
							}

							if (!SaveBuchungMask("Fehler beim OPOS-Ausgleich:", this.maskeManagement.BuchungHaupt, false))
								return false;
							
							foreach (var b in theBuchungen ?? Array.Empty<BuchungBilanz>())
							{
								if (!SaveBuchungMask("Fehler beim OPOS-Ausgleich:", b, false))
									return false;
							}
						}
					}

					// das wäre jetzt eine neue Buchung!
					foreach (var (bb, _) in saveOrRemoveBuchungen.Where(b => b.remove == false))
					{
						// Every booking that will be saved passes the IdNummer dialog; a false
						// answer stops the whole save.
						var handled = BuchungUtils.CheckShowDialogIdNummer(this, this.maskeManagement.Management, bb);
						if (handled.HasValue && !handled.Value)
							return false;
					}

					(Boolean bChecked, String errMsg, Boolean ustvaGuid) valResult = (false, null, false);
					// The UStVA, ZM, 13b, Abgrenzung and OSS checks run only for
					// Finanzbuchhaltung. Other types keep valResult at (false, null, false), and
					// that guid flag is passed to the later generator calls.
					if (this.maskeManagement.Buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung)
					{
						var bChecks = new Dictionary<BuchungBilanz, (Boolean bRemove, BuchungBilanz check)>();
						foreach (var sb in saveOrRemoveBuchungen)
						{
							BuchungBilanz b = sb.bu;
							Boolean remove = sb.remove;

							// For stored bookings being saved, the version in the database is
							// loaded as the comparison copy and receives the guids of the edited
							// one. New bookings and removals get null.
							BuchungBilanz bSave = !remove && b.GetBuchungId() > 0 ? this.maskeManagement.Management.LoadBuchung(b.GetBuchungId()) : null;
							if (bSave != null)
								UStVAGenerator.TransferGuids(bSave, b);
							bChecks.Add(b, (remove, bSave));
						}
						valResult = gen.CheckBuchungenForUStVASecond(bChecks);

						if (!valResult.bChecked)
						{
							MessageBox.Show(this.FindForm(), valResult.errMsg, "UStVA Prüfung", MessageBoxButtons.OK, MessageBoxIcon.Information);
							return false;
						}

						if (this.maskeManagement.Buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung 
							&& !gen.CheckZM(this.FindForm(), valResult.ustvaGuid, bChecks, true))
						{
							return false;
						}

						if (!gen.CheckUStVA(this.FindForm(), valResult.ustvaGuid, bChecks))
						{
							return false;
						}

						if (!gen.Check13B(this.FindForm(), valResult.ustvaGuid, bChecks, true))
						{
							return false;
						}

						// Abgrenzungsbuchungen
						if (!AbgrHandler.CheckShowDialogAbgrenzungsbuchungen(this.FindForm(), this.maskeManagement.Management, bChecks.Select(x => (x.Key, x.Value.bRemove)),
								out var theDelBuchungen, out var theSaveBuchungen))
						{
							return false;
						}
						// Abgrenzung bookings chosen in the dialog join the list before the OSS
						// dialog, so OSS sees them too.
						saveOrRemoveBuchungen.AddRange(theDelBuchungen.Select(x => (x, true)));
						saveOrRemoveBuchungen.AddRange(theSaveBuchungen.Select(x => (x, false)));

						// The OSS dialog may return bookings to recompute. Each one is validated
						// again with the UstId check switched on.
						if (!OSSHandler.CheckShowDialogOSS(this.FindForm(), this.maskeManagement.Management, saveOrRemoveBuchungen, out List<BuchungBilanz> prevBu))
						{
							return false;
						}

						foreach (var b in prevBu)
						{
							if (!SaveBuchungMask("Fehler bei der OSS (One-Stop-Shop) Erfassung:",
									b, true))
							{
								return false;
							}
						}

						if (!gen.CheckUStVA_CheckDelPool(this.FindForm(), valResult.ustvaGuid))
						{
							return false;
						}

						// The first UStVA updates run only after every check above has passed.
						gen.CheckUStVA_DoFirstUpdates(valResult.ustvaGuid);

					}

					// A new main booking that counts as a Sachkonto EB booking under the settings
					// gets SbExport false.
					if (this.maskeManagement.BuchungHaupt.GetBuchungId() == 0
							&& BuchungUtils.IsSachkontoEbBuchungAccordingSettings(this.maskeManagement.Management, this.maskeManagement.BuchungHaupt))
					{
						this.maskeManagement.BuchungHaupt.SbExport = false;
					}

					// Every booking in the list copies the main booking's SbExport, and the UStVA
					// and 13b flags are set on it and on all its split entries.
					foreach (var (bu, _) in saveOrRemoveBuchungen)
					{
						bu.SbExport = this.maskeManagement.BuchungHaupt.SbExport;

						// Sicherstellen, dass die Buchungen beim Speichern
						// nicht wieder in die UStVA eingetragen und
						// kz13b geupdated werden wollen
						bu.ZusatzInfo.IgnoreUStVAKorrektur = true;
						bu.ZusatzInfo.IgnoreKz13b = true;
						foreach (var bt in bu.TeilbuchungenAll)
						{
							bt.ZusatzInfo.IgnoreUStVAKorrektur = true;
							bt.ZusatzInfo.IgnoreKz13b = true;
						}
					}

					// A new main booking is saved on its own first. The saved instance then
					// replaces it in the working list, while all other entries stay.
					if (bNew)
					{
						saveOrRemoveBuchungen = SaveBuchungenInternal(new List<BuchungBilanz>() { this.maskeManagement.BuchungHaupt })
							.Select(x => (x, false))
							.Union(saveOrRemoveBuchungen.Where(x => x.bu.TemporaryGuid != this.maskeManagement.BuchungHaupt.TemporaryGuid)).ToList();
						// Cross references are redirected to the instances in the list, matched by
						// TemporaryGuid. This covers HauptbuchungSplitt on bookings and
						// IsSteuerabgrenzungFor on bookings and their split entries, so no link
						// keeps pointing at an instance that was replaced by saving.
						var saveGekoppelteBuchungen = saveOrRemoveBuchungen.Select(x => (IBuchung)x.bu).Union(saveOrRemoveBuchungen.SelectMany(x => x.bu.Teilbuchungen)).ToList();
						foreach (var verknuepft in saveGekoppelteBuchungen)
						{
							// Hauptsplitt kann verknüpft sein
							var bb = verknuepft as BuchungBilanzBase;
							if (bb != null)
							{
								var checkForUpdateHauptSplitt = bb.HauptbuchungSplitt;
								var bbHauptSplitt = checkForUpdateHauptSplitt as IBuchung;
								if (bbHauptSplitt != null)
								{
									var prev = saveGekoppelteBuchungen.FirstOrDefault(x => x.TemporaryGuid == bbHauptSplitt.TemporaryGuid) as BuchungBilanzBase;
									if (prev != null)
									{
										bb.HauptbuchungSplitt = prev;
									}
								}
							}

							// Rückverweis auf SteuerAbgr kann verknüpft sein
							var checkForUpdateSteuerFor = verknuepft.ZusatzInfo.IsSteuerabgrenzungFor;
							var bbSteuerFor = checkForUpdateSteuerFor as IBuchung;
							if (bbSteuerFor != null)
							{
								var prev = saveGekoppelteBuchungen.FirstOrDefault(x => x.TemporaryGuid == bbSteuerFor.TemporaryGuid) as BuchungBilanzBase;
								if (prev != null)
								{
									verknuepft.ZusatzInfo.IsSteuerabgrenzungFor = prev;
								}
							}
						}
					}

					// Runs after a new main booking is already stored. True reloads the
					// Wirtschaftsgüter, and False shows a warning.
					anlag = this.maskeManagement.CheckShowDialogAnlag(this.maskeManagement.BuchungHaupt, false);
					if (anlag == BooleanDefaultable.True)
					{
						this.maskeManagement.Management.ReloadWirtschaftsgueter();
					}
					else if (anlag == BooleanDefaultable.False)
					{
						MessageBox.Show(this, bNew ? this.anlagAbortSaveNewText : this.anlagAbortSaveUpdateText, "Buchung mit WG Konto", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						if (bNew)
						{
							// For a new booking, False rolls back: the stored main booking is
							// removed again, the UStVA guid is cleared, BuchungSavedCancelledAnlag
							// is raised, and the call returns false.
							this.maskeManagement.RemoveBuchungen(new BuchungBilanz[] { this.maskeManagement.BuchungHaupt }, true);
							gen.CheckUStVA_Clear(valResult.ustvaGuid);
							this.OnBuchungSavedCancelledAnlag(EventArgs.Empty);
							return false;
						}
					}

					// Removals and the remaining saves run only when the Anlag answer is not
					// False. For an update answered with False they are skipped, but the UStVA
					// updates and BuchungSavedRemoved below still run.
					if (anlag != BooleanDefaultable.False)
					{
						saveOrRemoveBuchungen.Where(x => x.remove).ToList().ForEach(x => x.bu.Geloescht = x.remove);
						List<BuchungBilanz> removeBuchungen = saveOrRemoveBuchungen.Where(x => x.remove).Select(x => x.bu).ToList();
						if (removeBuchungen.Count > 0)
							this.maskeManagement.RemoveBuchungen(removeBuchungen, false);

						// A new main booking is excluded here because it was saved above. The next
						// statement adds it back, so the final list is complete.
						List<BuchungBilanz> saveBuchungen = saveOrRemoveBuchungen
							.Where(x => !x.remove && (!bNew || x.bu.TemporaryGuid != this.maskeManagement.BuchungHaupt.TemporaryGuid))
							.Select(x => x.bu).ToList();
						if (saveBuchungen.Count > 0)
							saveBuchungen = this.SaveBuchungenInternal(saveBuchungen);

						saveBuchungen = saveBuchungen.Union(saveOrRemoveBuchungen
							.Where(x => !x.remove && bNew && x.bu.TemporaryGuid == this.maskeManagement.BuchungHaupt.TemporaryGuid)
							.Select(x => x.bu)).ToList();

						// Saved and removed bookings are merged into one list, which is what the
						// UStVA updates and the event see.
						saveOrRemoveBuchungen = saveBuchungen.Select(x => (x, false)).Union(removeBuchungen.Select(x => (x, true))).ToList();
					}

					// ustva final updates nur für die letztendlich erfolgreich geänderten Buchungen
					gen.CheckUStVA_DoLastUpdates(valResult.ustvaGuid, saveOrRemoveBuchungen.Select(x => x.bu));

					// The event reports saved and removed bookings, whether the Anlag dialog
					// answered True, and whether the main booking was new.
					this.OnBuchungSavedRemoved(new BuchungMaskeSavedRemovedEventArgs(
							saveOrRemoveBuchungen.Where(X => !X.Item2).Select(x => x.bu).ToList(),
							saveOrRemoveBuchungen.Where(X => X.Item2).Select(x => x.bu).ToList(),
							anlag == BooleanDefaultable.True, bNew));
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				return false;
			}
			finally
			{
				// Both restore steps also run after an early return or an exception.
				if (this.management.MaskeSettings != null)
					this.management.MaskeSettings.IgnoreOnValidationSondermeldungOSS = oldIgnoreOSS;

				this.CloseFormErrors();
			}
			return true;
		}

		List<BuchungBilanz> SaveBuchungenInternal(List<BuchungBilanz> saveBuchungen)
		{
			// A list holding only the main booking goes through maskeManagement.SaveBuchung, and
			// the result is whatever instance BuchungHaupt holds after saving.
			if (saveBuchungen.Count == 1 && ReferenceEquals(saveBuchungen[0], this.maskeManagement.BuchungHaupt))
			{
				this.maskeManagement.SaveBuchung();
				saveBuchungen = new List<BuchungBilanz>() { this.maskeManagement.BuchungHaupt };
			}
			else
			{
				// bbSaveWithoutSplitt keeps the instance from before saving, so references to it
				// can be found after SaveBuchung swaps BuchungHaupt.
				BuchungBilanz bbSaveWithoutSplitt = this.maskeManagement.BuchungHaupt;
				BuchungBilanz bbToSave = this.maskeManagement.BuchungHaupt;
				if (bbToSave.GetBuchungId() == 0)
				{
					// A new main booking is saved first, and the saved instance takes its old
					// position in the list. This gives the other bookings a stored target to link
					// to.
					var oldIdx = saveBuchungen.IndexOf(bbToSave);
					this.maskeManagement.SaveBuchung();
					bbToSave = this.maskeManagement.BuchungHaupt;
					saveBuchungen[oldIdx] = bbToSave;
				}
				// Links that pointed to the unsaved main booking are moved to the saved one before
				// the batch save.
				foreach (var bs in saveBuchungen)
				{
					// Hauptsplitt kann verknüpft sein
					if (bs.HauptbuchungSplitt == bbSaveWithoutSplitt)
						bs.HauptbuchungSplitt = bbToSave;

					// Rückverweis auf SteuerAbgr kann verknüpft sein
					if (bs.ZusatzInfo.IsSteuerabgrenzungFor == bbSaveWithoutSplitt)
						bs.ZusatzInfo.IsSteuerabgrenzungFor = bbToSave;
				}

				// The batch result replaces the list, so callers continue with the saved
				// instances.
				saveBuchungen = this.maskeManagement.SaveBuchungen(saveBuchungen);
			}

			return saveBuchungen;
		}

		void management_MaskeSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any MaskeSettings property change only refreshes the "* " markers and tab stops, not
			// the full styling.
			this.AdjustMaskeSettings();
		}

		void KeyFunctionBetrag(Control c, BuchungMaskeControlFields uet, Keys keyData, out Boolean bJump, out Boolean displayValue)
		{
			bJump = false;
			displayValue = false;

			// For a new booking the Soll key sets the sign directly. A stored booking only changes
			// after the user confirms a switch from Haben. In both cases focus moves on, even when
			// the user answers No.
			if (keyData == this.maskeManagement.Keys.BetragKzSoll)
			{
				if (this.maskeManagement.Buchung.GetBuchungId() == 0)
				{
					this.maskeManagement.Buchung.SollHaben = SollHabenKennzeichen.Soll;
				}
				else if (this.maskeManagement.Buchung.SollHaben != SollHabenKennzeichen.Soll)
				{
					if (MessageBox.Show(this, "Wollen Sie das Kennzeichen Soll/Haben wirklich von HABEN auf SOLL ändern?",
						 "Soll/Haben Kennzeichen ändern?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						this.maskeManagement.Buchung.SollHaben = SollHabenKennzeichen.Soll;
					}
				}

				// bJump lets controlsManagement_EntryKeyDown move focus to the next field.
				bJump = true;
			}
			else if (keyData == this.maskeManagement.Keys.BetragKzHaben)
			{
				if (this.maskeManagement.Buchung.GetBuchungId() == 0)
				{
					this.maskeManagement.Buchung.SollHaben = SollHabenKennzeichen.Haben;
				}
				else if (this.maskeManagement.Buchung.SollHaben != SollHabenKennzeichen.Haben)
				{
					if (MessageBox.Show(this, "Wollen Sie das Kennzeichen Soll/Haben wirklich von SOLL auf HABEN ändern?",
						 "Soll/Haben Kennzeichen ändern?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						this.maskeManagement.Buchung.SollHaben = SollHabenKennzeichen.Haben;
					}
				}

				bJump = true;
			}
			else if (keyData == this.maskeManagement.Keys.BetragEditBuchung)
			{
				// BetragEditBuchung treats the typed text as a booking id. Only a positive integer
				// raises EditBuchung; other text is ignored and focus stays.
				Int64 id;
				if (Int64.TryParse(c.Text, out id) && id > 0)
				{
					this.OnEditBuchung(new BuchungMaskeEditBuchungEventArgs(id));
				}
			}
			else if (keyData == this.maskeManagement.Keys.Fremdwaehrung)
			{
				// The Fremdwaehrung key opens the foreign currency dialog. Focus moves on and the
				// field is redisplayed only when the dialog was accepted.
				if (this.maskeManagement.BuchungHaupt != null
						&& this.ShowFremdwaehrung(uet))
				{
					displayValue = true;
					bJump = true;
				}
			}
		}

		void KeyFunctionKonten(Control c, BuchungMaskeControlFields uet, Keys keyData, out Boolean bJump, out Boolean displayValue)
		{
			bJump = false;
			displayValue = false;

			// Text that is not a number and does not start with "!" or "(" becomes a name search,
			// but only when the Kontenplan type is the default. Example: "Bank" in a default plan
			// opens the name search, while "1200" stays a number selection.
			if (keyData == this.maskeManagement.Keys.Selection && !String.IsNullOrEmpty(c.Text.Trim()))
			{
				var val = c.Text.Trim();
				Boolean isValDigit = val.StartsWith("!") || val.StartsWith("(") || Int64.TryParse(val, out var kontoNr);
				
                isValDigit = isValDigit || this.maskeManagement.Wirtschaftsjahr.Kontenplan.Typ != default(KontenplanTypen);
				if (!isValDigit)
					keyData = this.maskeManagement.Keys.SearchKontoBez;
			}

			Boolean useVk = false;
			// SelectionVk counts only when management has Verrechnungskonten. The short-circuit
			// sets useVk only in that case, and useVk then restricts the account dialog to
			// Verrechnungskonten.
			if (keyData == this.maskeManagement.Keys.Selection
					|| (this.management.HasVerrechnungskonten && (useVk = (keyData == this.maskeManagement.Keys.SelectionVk))))
			{
				// On GKonto with split entries, the Buchungsaufteilung dialog replaces the account
				// dialog; focus moves on only when it returns null.
				if (uet == BuchungMaskeControlFields.GKonto && this.maskeManagement.BuchungHaupt.Teilbuchungen.Count > 0)
				{
					var resShow = this.ShowBuchungsaufteilung(0, true, true);
					if (!resShow.HasValue)
						bJump = true;
				}
				else if (uet == BuchungMaskeControlFields.GKonto && this.maskeManagement.Buchung.FremdwaehrungLandId != 0)
				{
					// On a GKonto of a foreign currency booking, Selection reopens the currency
					// dialog, because that dialog also sets GKonto.
					if (this.ShowFremdwaehrung(uet))
						displayValue = true;
				}
				else
				{
					Int64 kontoPlanId;
					Int64 gKontoPlanId;
					BuchungMaskeSetIncompleteActions incompleteWrite;
					// The current text is resolved to Konto and GKonto plan ids first, so the
					// dialog opens with them preselected. The account type preselection comes from
					// the typed text.
					this.maskeManagement.WritableKonten(c.Text, uet, out kontoPlanId, out gKontoPlanId, out incompleteWrite);
					var res = BuchungUtils.GetPreSelectedKontentyp(this.maskeManagement.Wirtschaftsjahr.Kontenplan, c.Text);
					if (this.maskeManagement.ShowDialogKonten(res, useVk ? (Boolean?)true : null, null, ref kontoPlanId, ref gKontoPlanId))
					{
						// The follow-up checks for Faelligkeitsdatum, Textbaustein and
						// Kostenstelle/Kostentraeger run only when writing the chosen ids
						// succeeded. displayValue is set either way once the dialog is accepted.
						if (this.maskeManagement.WriteKontenId(uet, kontoPlanId, gKontoPlanId))
						{
							this.ControlsManagement.CheckFaelligkeitsdatum(this.maskeManagement);
							this.ControlsManagement.CheckTextbaustein(this.maskeManagement, false, true, false);
							this.ControlsManagement.CheckKostenstelleTraeger(this.maskeManagement);
						}

						displayValue = true;
					}
				}

				// With split entries, the main booking must not carry Steuerschluessel,
				// Kostenstelle, Kostentraeger or Menge, so these are written empty after any
				// selection.
				if (this.maskeManagement.BuchungHaupt.Teilbuchungen.Count > 0)
				{
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Steuerschluessel, String.Empty);
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Kostenstelle, String.Empty);
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Kostentraeger, String.Empty);
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Menge, String.Empty);
				}
			}
			else if (keyData == this.maskeManagement.Keys.SearchKontoBez)
			{
				// The name search writes the chosen plan id into this field only; the other
				// account is passed as 0.
				Int64 selectedKontoPlanId;
				if (BuchungUtils.ShowDialogSearchKontoBezeichnung(this, this.management, c.Text, out selectedKontoPlanId))
				{
					if (this.maskeManagement.WriteKontenId(uet, selectedKontoPlanId, 0))
					{
						this.ControlsManagement.CheckFaelligkeitsdatum(this.maskeManagement);
						this.ControlsManagement.CheckTextbaustein(this.maskeManagement, false, true, false);
						this.ControlsManagement.CheckKostenstelleTraeger(this.maskeManagement);
					}

					displayValue = true;
				}
			}
			else if (keyData == this.maskeManagement.Keys.SkontoManuell && uet == BuchungMaskeControlFields.GKonto)
			{
				// SkontoManuell works only in the Fibu mask. The typed accounts are written before
				// the dialog, so the Skonto dialog sees them.
				if (this.management.IsFibuMaskeAktiv)
				{
					Int64 kontoPlanId;
					Int64 gKontoPlanId;
					BuchungMaskeSetIncompleteActions incompleteWrite;
					this.maskeManagement.WritableKonten(c.Text, uet, out kontoPlanId, out gKontoPlanId, out incompleteWrite);
					this.maskeManagement.WriteKontenId(uet, kontoPlanId, gKontoPlanId);

					if (BuchungUtils.ShowDialogSkontiManuell(this, this.maskeManagement, this.maskeManagement.BuchungHaupt, false))
					{
						this.maskeManagement.CheckBerechnung();
						this.controlsManagement.ReadValues(this.maskeManagement);
						bJump = true;
					}
				}
			}
			else if (keyData == Keys.Return)
			{
				// Return normally moves on; the GKonto branch below may cancel that.
				bJump = true;

				if (uet == BuchungMaskeControlFields.GKonto)
				{
                    Boolean? oposChanged = null;
                    var isModel = this.maskeManagement.BuchungHaupt as BuchungBilanzModel;

                    // When writing the value empties a GKonto that had text, focus stays so the
                    // user can correct the entry.
                    var oldText = c.Text;
                    this.controlsManagement.WriteValue(this.maskeManagement, uet, true);

                    if (!String.IsNullOrEmpty(oldText) && String.IsNullOrEmpty(c.Text))
                    {
                        bJump = false;
                    }
                    else if (this.maskeManagement.BuchungHaupt.Teilbuchungen.Count == 0)
                    {
                        // The OPOS dialog runs only without split entries. A null result means it
                        // did not apply.
                        oposChanged = BuchungUtils.CheckShowDialogOposAusgleich(this, this.maskeManagement, this.maskeManagement.BuchungHaupt, BuchungOposAusgleichBehaviour.Show, out var tmp1, out var tmp2);
                    }

                    // For a model booking an accepted OPOS change raises a ZusatzInfo property
                    // change.
                    if (oposChanged.HasValue && oposChanged.Value)
					{
						isModel?.RaisePropertyChanged("ZusatzInfo");
					}
					else
					{
						// Without an OPOS result, an empty GKonto or existing split entries open
						// the Buchungsaufteilung dialog. Any non-null result keeps focus on
						// GKonto.
						if (!oposChanged.HasValue)
						{
							if (String.IsNullOrEmpty(oldText) || this.maskeManagement.BuchungHaupt.Teilbuchungen.Count > 0)
							{
								if (this.ShowBuchungsaufteilung(0, true, true).HasValue)
									bJump = false;
							}
						}
					}
				}

				// Same clearing rule as for Selection: with split entries the main booking carries
				// no Sts, Kostenstelle, Kostentraeger or Menge.
				if (this.maskeManagement.BuchungHaupt.Teilbuchungen.Count > 0)
				{
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Steuerschluessel, String.Empty);
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Kostenstelle, String.Empty);
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Kostentraeger, String.Empty);
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Menge, String.Empty);
				}
			}
		}

		void KeyFunctionSts(Control c, BuchungMaskeControlFields uet, Keys keyData, out Boolean bJump, out Boolean displayValue)
		{
			bJump = false;
			displayValue = false;

			if (keyData == this.maskeManagement.Keys.Selection)
			{
				// The Steuerschluessel dialog only opens when the booking has no split entries.
				if (this.maskeManagement.BuchungHaupt.Teilbuchungen.Count == 0)
				{
					Int64 stsId;
					BuchungMaskeBaseManagement.WriteInternalSteuerschluessel(this.maskeManagement.Management, c.Text, out stsId);
					// Tax date of the booking. Dauerbuchungen and Rechnungsabgrenzungen without a
					// date use the fiscal year's end date instead.
					var bbDate = BuchungBilanz.GetDatumBuchungSteuer(this.maskeManagement.BuchungHaupt);
					if (bbDate == DateTime.MinValue && this.maskeManagement.BuchungHaupt.IsDauerbuchungOrRechnungsabgrenzung())
						bbDate = this.maskeManagement.Wirtschaftsjahr.Endedatum;
					Int32 stufennummer;
					if (this.maskeManagement.ShowDialogSteuerschluessel(bbDate, this.maskeManagement.Wirtschaftsjahr.KontenplanId, ref stsId, out stufennummer))
					{
						// A chosen Stufennummer of 0 is written as an empty text.
						this.maskeManagement.WriteField(uet, (stufennummer > 0 ? stufennummer.ToString() : String.Empty));
						displayValue = true;
						bJump = true;
					}
				}
			}
			else if (keyData == this.maskeManagement.Keys.StSBruttoHochrechnung)
			{
				// Errors from the gross calculation are shown in a message, so a failure does not
				// leave the key handler.
				try
				{
					this.controlsManagement.DoBruttoHochrechnung(this.maskeManagement, c, uet);
				}
				catch (Exception ex)
				{
					ClientExceptionHelper.ShowError(this, ex);
				}
			}
			else if (keyData == this.maskeManagement.Keys.SkontoManuell)
			{
				if (this.management.IsFibuMaskeAktiv)
				{
					Int64 stsId;
					BuchungMaskeBaseManagement.WriteInternalSteuerschluessel(this.maskeManagement.Management, c.Text, out stsId);
					// A changed typed Steuerschluessel is written before the Skonto dialog. Focus
					// only moves on when the dialog was accepted.
					if (stsId != this.maskeManagement.BuchungHaupt.SteuerschluesselId)
					{
						this.maskeManagement.WriteField(uet, c.Text);
						displayValue = true;
					}

					if (BuchungUtils.ShowDialogSkontiManuell(this, this.maskeManagement, this.maskeManagement.BuchungHaupt, false))
					{
						this.maskeManagement.CheckBerechnung();
						this.controlsManagement.ReadValues(this.maskeManagement);
						bJump = true;
					}
				}
			}
			else if (keyData == Keys.Return)
			{
				bJump = true;
			}
		}

		void KeyFunctionSolmerexKtr(Control c, BuchungMaskeControlFields uet, Keys keyData, out Boolean bJump, out Boolean displayValue)
		{
			bJump = false;
			displayValue = false;

			if (keyData == this.maskeManagement.Keys.Selection)
			{
				if (this.maskeManagement.BuchungHaupt.Teilbuchungen.Count == 0)
				{
					// Without Kostenstellen in the fiscal year, the selection key does nothing.
					// With split entries it does nothing either.
					if (!this.management.Wirtschaftsjahr.Kostenstellen)
						return;

					var isTraeger = uet == BuchungMaskeControlFields.Kostentraeger;

					Int64 traegerId;
					// The same dialog serves both fields; isTraeger picks Kostentraeger. A chosen
					// number of 0 is written as empty.
					BuchungMaskeBaseManagement.WriteInternalKostenstelleTraeger(this.maskeManagement.Management, c.Text, isTraeger, out traegerId);
					Int64 nummer;
					if (this.maskeManagement.ShowDialogKostenstelleTraeger(isTraeger, ref traegerId, out nummer))
					{
						this.maskeManagement.WriteField(uet, (nummer > 0 ? nummer.ToString() : String.Empty));
						displayValue = true;
						bJump = true;
					}
				}
			}
			else if (keyData == Keys.Return)
			{
				// Return writes the value before moving on; WriteValue gets false as its last
				// argument here, unlike the true used on GKonto.
				this.controlsManagement.WriteValue(this.maskeManagement, uet, false);
				bJump = true;
			}
		}

		void KeyFunctionZusatztext(Control c, BuchungMaskeControlFields uet, Keys keyData, out Boolean bJump, out Boolean displayValue)
		{
			bJump = false;
			displayValue = false;

			if (keyData == this.maskeManagement.Keys.Selection)
			{
				// The chosen Textbaustein replaces the booking's Zusatztext and id, and all
				// controls are reread.
				var txtBausteinId = this.maskeManagement.Buchung.TextbausteinId;
				String txt;
				if (this.maskeManagement.ShowDialogTextbausteine(ref txtBausteinId, out txt))
				{
					this.maskeManagement.Buchung.Zusatztext = txt;
					this.maskeManagement.Buchung.TextbausteinId = txtBausteinId;
					this.controlsManagement.ReadValues(this.maskeManagement);
				}
			}
			else if (keyData == this.maskeManagement.Keys.TextListeErfassungstexte)
			{
				// Controls are only reread when the list dialog reports a change.
				if (BuchungUtils.ShowDialogListeErfassungstexte(this, this.maskeManagement.Management, this.maskeManagement.Buchung))
					this.controlsManagement.ReadValues(this.maskeManagement);
			}
			else if (keyData == Keys.Return)
			{
				bJump = true;
			}
		}

		void KeyFunctionBelegdatum(Control c, BuchungMaskeControlFields uet, Keys keyData, out Boolean bJump, out Boolean displayValue)
		{
			bJump = false;
			displayValue = false;

			if (keyData == Keys.Return)
			{
				bJump = true;
			}
		}

		/// <summary>
		/// Returns the dialog's result: null when it did not run or had nothing to apply, true when
		/// accepted, false when cancelled. The controls are reread in every case.
		/// </summary>
		public Boolean? ShowBuchungsaufteilung(Int64 selectedTeilbuchungId, Boolean raiseCancelEditBuchungOnCancel, Boolean jumpToKontoIfFinish)
		{
			var res = this.ControlsManagement.CheckShowDialogBuchungsaufteilung(this, this.maskeManagement, selectedTeilbuchungId);

			// Follow-up actions run only when split entries exist afterwards. Accepting clears the
			// six fields the split entries carry and can jump to Konto; cancelling can end editing
			// through CancelEditBuchung.
			if (res.HasValue && this.maskeManagement.BuchungHaupt.Teilbuchungen.Count > 0)
			{
				if (res.Value)
				{
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Steuerschluessel, String.Empty);
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Kostenstelle, String.Empty);
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Kostentraeger, String.Empty);
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Menge, String.Empty);
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Leistungsdatum, String.Empty);
					this.maskeManagement.WriteField(BuchungMaskeControlFields.Rechnungseingang, String.Empty);
					if (jumpToKontoIfFinish)
					{
						var ctrl = ControlsManagement.GetEditControl(BuchungMaskeControlFields.Konto);
						ctrl?.Focus();
					}
				}
				else if (raiseCancelEditBuchungOnCancel)
				{
					this.CancelEditBuchung();
				}
			}

			this.controlsManagement.ReadValues(this.maskeManagement);

			return res;
		}

		Boolean ShowFremdwaehrung(BuchungMaskeControlFields uet)
		{
			// The dialog is refused for bookings that may not be in foreign currency, and for
			// read-only bookings.
			if (!this.maskeManagement.IsFwBuchungAllowed(this.maskeManagement.BuchungHaupt))
				return false;

			if (this.maskeManagement.ReadOnly())
                return false;

            Control ctrl = this.controlsManagement.GetEditControl(BuchungMaskeControlFields.Betrag);
            Decimal betrag;
            SollHabenKennzeichen shKnzBetrag = default(SollHabenKennzeichen);
            // The amount comes from the Betrag text as typed, not from the booking, so unsaved
            // input reaches the dialog.
            BuchungMaskeBaseManagement.WriteInternalBetrag(ctrl.Text, out betrag, ref shKnzBetrag);

            // Whether foreign currency was set before is remembered, so the full styling runs only
            // when that state flips.
            Boolean fwWasSet = this.maskeManagement.Buchung.FremdwaehrungLandId != 0;
            if (this.ShowDialogFremdwaehrung(betrag))
            {
				this.controlsManagement.ReadValue(this.maskeManagement, BuchungMaskeControlFields.Betrag, null, true);
				this.controlsManagement.ReadValue(this.maskeManagement, BuchungMaskeControlFields.GKonto, null, true);
				this.controlsManagement.ReadValue(this.maskeManagement, BuchungMaskeControlFields.Belegdatum, null, false);
				this.controlsManagement.ReadValue(this.maskeManagement, BuchungMaskeControlFields.Belegnummer, null, false);
				this.controlsManagement.ReadValue(this.maskeManagement, BuchungMaskeControlFields.Zusatztext, null, false);
				this.ControlsManagement.CheckFaelligkeitsdatum(this.maskeManagement);
				this.ControlsManagement.CheckTextbaustein(this.maskeManagement, false, true, false);
				this.ControlsManagement.CheckKostenstelleTraeger(this.maskeManagement);

				// Turning foreign currency on or off changes the styling, so AdjustControlStyle
				// runs once.
				if (fwWasSet != (this.maskeManagement.Buchung.FremdwaehrungLandId != 0))
                    this.AdjustControlStyle();

                return true;
            }

            return false;
        }

		Boolean ShowDialogFremdwaehrung(Decimal? useBetrag)
		{
			// A given amount overrides the booking's Betrag as the start value.
			Decimal betrag = this.maskeManagement.Buchung.Betrag;
			if (useBetrag != null)
				betrag = useBetrag.Value;

			var bb = this.maskeManagement.BuchungHaupt;
			if (bb.FremdwaehrungLandId > 0 && bb.FremdwaehrungLand == null)
			{
				// The country is loaded only when an id exists without a loaded object.
				if (this.management.CheckLoadLaender(new long[] { bb.FremdwaehrungLandId }).TryGetValue(bb.FremdwaehrungLandId, out var theLand))
				{
					var changed = bb.Changed; // verknüpfung kann nicht als 'Änderung' erkannt werden
					bb.FremdwaehrungLand = theLand;
					bb.Changed = changed;
				}
			}
			Konto bbGK = null;
			if (bb.GKontoId > 0)
			{
				var dict = this.management.CheckLoadKonten(new long[] { bb.GKontoId }, false);
				dict.TryGetValue(bb.GKontoId, out bbGK);
			}
			// Without a foreign currency yet, the typed amount is offered as the foreign amount,
			// and the home amount starts at 0. Example: typing 100 opens the dialog with a foreign
			// amount of 100 and Betrag 0.
			decimal fwBetrag = bb.FremdwaehrungBetrag;
			if (bb.FremdwaehrungLandId == 0)
			{
				fwBetrag = betrag;
				betrag = 0m;
			}

			using (FremdwaehrungForm dlg = new FremdwaehrungForm(this.maskeManagement))
			{
				// The dialog receives Belegdatum, amounts, country, rate and the loaded GKonto. On
				// OK all six values are written back to the main booking, and the dynamic
				// Zusatztext is rebuilt from them.
				dlg.Selected = new FremdwaehrungForm.Fremdwaehrung(
					bb.Belegdatum,
					fwBetrag,
					bb.FremdwaehrungLand,
					bb.FremdwaehrungKurs,
					betrag,
					bbGK);

				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					bb.FremdwaehrungBetrag = dlg.Selected.FremdwaehrungBetrag;
					bb.FremdwaehrungKurs = dlg.Selected.FremdwaehrungKurs;
					bb.FremdwaehrungLand = dlg.Selected.FremdwaehrungLand;
					bb.Belegdatum = dlg.Selected.Belegdatum;
					bb.Betrag = dlg.Selected.Betrag;
					bb.GKonto = dlg.Selected.GKonto;

					this.maskeManagement.SetDynamicZusatztext(bb);

					return true;
				}
			}

			return false;
		}

		void KeyFunctionBelegnummer(Control c, BuchungMaskeControlFields uet, Keys keyData, out Boolean bJump, out Boolean displayValue)
		{
			bJump = false;
			displayValue = false;

			if (keyData == Keys.Return)
			{
				bJump = true;
			}
		}

		private void ueberleitungsartCb_DrawItem(object sender, DrawItemEventArgs e)
		{
			// The combo is owner drawn: background and focus rectangle come from the system, and
			// the item text is drawn left aligned and vertically centred.
			e.DrawBackground();

			if ((e.State & DrawItemState.Focus) != 0)
				e.DrawFocusRectangle();

			// Index -1 means there is no item, for example the empty edit area; only the
			// background is drawn.
			if (e.Index > -1)
			{
				ComboBox cb = (ComboBox)sender;

				using (StringFormat stringFormat = new StringFormat())
				{
					using (SolidBrush sb = new SolidBrush(e.ForeColor))
					{
						stringFormat.Alignment = StringAlignment.Near;
						stringFormat.LineAlignment = StringAlignment.Center;

						e.Graphics.DrawString(cb.GetItemText(cb.Items[e.Index]), e.Font, sb, e.Bounds, stringFormat);
					}
				}
			}
		}

		void controlsManagement_EntryKeyPress(object sender, BuchungMaskeControlsKeyPressEventArgs e)
		{
			if (this.maskeManagement == null)
				return;

			// Enter is swallowed in the multiline Zusatztext box, so it never inserts a line
			// break. The save happens in EntryKeyDown.
			if (e.KeyPressEvent.KeyChar == '\r')
			{
				if (e.Entry == BuchungMaskeControlFields.Zusatztext)
				{
					e.KeyPressEvent.Handled = true;
				}
			}
			else if (e.KeyPressEvent.KeyChar == this.maskeManagement.Keys.KommentareAsChar 
					&& e.Entry == BuchungMaskeControlFields.Zusatztext)
			{
				// The Kommentare key opens the comment dialog from Zusatztext, except for
				// Dauerbuchungen, Rechnungsabgrenzungen and model bookings. The third argument is
				// true when the booking has no comments yet.
				if (!this.maskeManagement.BuchungHaupt.IsDauerbuchungOrRechnungsabgrenzung()
						// Bei KAM enthalten alle Buchungen ein Signal
						&& !(this.maskeManagement.BuchungHaupt is BuchungBilanzModel))
				{
					BuchungUtils.ShowDialogKommentare(this, this.maskeManagement.Management, this.maskeManagement.BuchungHaupt,
						true, this.maskeManagement.BuchungHaupt.ZusatzInfo.Kommentare.Count <= 0 ? (Boolean?)true : null);

					e.KeyPressEvent.Handled = true;
				}
			}
		}

		void controlsManagement_EntryKeyUp(Object sender, BuchungMaskeControlsKeyEventArgs e)
		{
		}

		void controlsManagement_EntryKeyDown(Object sender, BuchungMaskeControlsKeyEventArgs e)
		{
			if (this.maskeManagement == null)
				return;

			// int_bp_Back asks for a jump. int_bp_BackBack makes the jump receive false as its
			// second argument, which the back keys use. int_bp_Weiter sends focus to GKonto.
			// displayValue rereads the field before jumping.
			Boolean int_bp_Back = false;
			Boolean int_bp_BackBack = false;
			Boolean int_bp_Weiter = false;
			Boolean displayValue = false;

			if (e.Entry != BuchungMaskeControlFields.None)
			{
				// Consumes the flag set by SprungKonto: Return in Konto goes back to Betrag
				// instead of the next field.
				if (this.backToBetragOnReturn && e.KeyEvent.KeyData == Keys.Return)
				{
					this.backToBetragOnReturn = false;

					if (e.Entry == BuchungMaskeControlFields.Konto)
					{
						var ctrl = this.controlsManagement.GetEditControl(BuchungMaskeControlFields.Betrag);
						if (ctrl != null)
						{
							ctrl.Focus();
							e.KeyEvent.Handled = true;
							e.KeyEvent.SuppressKeyPress = true;
							return;
						}
					}
				}

				// The key branches below are checked in order, and the first match wins. Cancel,
				// clear, remove and direct focus keys return at once.
				if (e.KeyEvent.KeyData == this.maskeManagement.Keys.CancelBuchung)
				{
					this.CancelEditBuchung();
					e.KeyEvent.Handled = true;
					e.KeyEvent.SuppressKeyPress = true;
					return;
				}
				else if (e.KeyEvent.KeyData == this.maskeManagement.Keys.BetragCancelBuchungAndClear && e.Entry == BuchungMaskeControlFields.Betrag)
				{
					// Cancels editing, then for a new non-model booking empties every field except
					// None and SbExport with calculation disabled. Restoring the old setting and,
					// if allowed, dropping ZusatzBetraege and calculating once leaves one clean
					// recalculation.
					this.CancelEditBuchung();
					if (this.maskeManagement.BuchungHaupt.GetBuchungId() == 0 
							&& !(this.maskeManagement.BuchungHaupt is BuchungBilanzModel))
					{
						Boolean oldDsbl = this.maskeManagement.DisableCheckBerechnung;
						this.maskeManagement.DisableCheckBerechnung = true;
						try
						{
							foreach (BuchungMaskeControlFields ma in Enum.GetValues(typeof(BuchungMaskeControlFields)))
							{
								switch (ma)
								{
									case BuchungMaskeControlFields.None:
									case BuchungMaskeControlFields.SbExport:
										break;
									default:
										this.maskeManagement.WriteField(ma, String.Empty);
										break;
								}
							}
						}
						finally
						{
							this.maskeManagement.DisableCheckBerechnung = oldDsbl;
							if (!this.maskeManagement.DisableCheckBerechnung)
							{
								this.maskeManagement.BuchungHaupt.ZusatzBetraege.RemoveAll();
								this.maskeManagement.CheckBerechnung();
								this.controlsManagement.ReadValues(this.maskeManagement);
							}
						}
					}
					e.KeyEvent.Handled = true;
					e.KeyEvent.SuppressKeyPress = true;
					return;
				}
				else if (this.maskeManagement.Buchung.GetBuchungId() != 0
						&& e.KeyEvent.KeyData == this.maskeManagement.Keys.RemoveBuchung)
				{
					// Removal is only offered for stored bookings; RemoveBuchung asks for
					// confirmation itself.
					this.RemoveBuchung();
					e.KeyEvent.Handled = true;
					e.KeyEvent.SuppressKeyPress = true;
					return;
				}
				else if (e.KeyEvent.KeyData == this.maskeManagement.Keys.SprungZurueck
						&& e.Entry != BuchungMaskeControlFields.Betrag)
				{
					// Both back keys are inactive in Betrag, the first field of the forward flow.
					int_bp_Back = true;
					int_bp_BackBack = true;
				}
				else if (e.KeyEvent.KeyData == this.maskeManagement.Keys.SprungZurueck2
						&& e.Entry != BuchungMaskeControlFields.Betrag)
				{
					int_bp_Back = true;
					int_bp_BackBack = true;
				}
				else if (e.KeyEvent.KeyData == this.maskeManagement.Keys.SprungVor
						&& e.Entry != BuchungMaskeControlFields.Zusatztext)
				{
					// SprungVor moves forward, except from Zusatztext.
					int_bp_Back = true;
				}
				else if (e.KeyEvent.KeyData == this.maskeManagement.Keys.SprungKonto
						&& e.Entry != BuchungMaskeControlFields.Konto)
				{
					Control ctrl = this.controlsManagement.GetEditControl(BuchungMaskeControlFields.Konto);
					if (ctrl != null)
					{
						ctrl.Focus();
						// The return trip to Betrag is armed only when the jump started in Betrag.
						this.backToBetragOnReturn = e.Entry == BuchungMaskeControlFields.Betrag;
					}
					e.KeyEvent.Handled = true;
					e.KeyEvent.SuppressKeyPress = true;
					return;
				}
				else if (e.KeyEvent.KeyData == this.maskeManagement.Keys.SprungErfassungstext
						&& e.Entry != BuchungMaskeControlFields.Betrag
						&& e.Entry != BuchungMaskeControlFields.Zusatztext)
				{
					Control ctrl = this.controlsManagement.GetEditControl(BuchungMaskeControlFields.Zusatztext);
					if (ctrl != null)
						ctrl.Focus();
					e.KeyEvent.Handled = true;
					e.KeyEvent.SuppressKeyPress = true;
					return;
				}
				else if (e.KeyEvent.KeyData == this.maskeManagement.Keys.SprungKostenstelle
						&& e.Entry != BuchungMaskeControlFields.Betrag
						&& e.Entry != BuchungMaskeControlFields.Zusatztext)
				{
					Control ctrl = this.controlsManagement.GetEditControl(BuchungMaskeControlFields.Kostenstelle);
					if (ctrl != null)
						ctrl.Focus();
					e.KeyEvent.Handled = true;
					e.KeyEvent.SuppressKeyPress = true;
					return;
				}
				else if (e.KeyEvent.KeyData == this.maskeManagement.Keys.Kurzbuchung
						&& e.Entry != BuchungMaskeControlFields.Betrag)
				{
					// Kurzbuchung strips its character from the field. The save itself happens
					// after the branches, in the check further down.
					this.controlsManagement.RemoveCharKurzbuchung(this.maskeManagement, e.Control, e.Entry);
				}
				else if (e.KeyEvent.KeyData == (this.maskeManagement.Keys.SearchOpos | Keys.Control))
				{
					// Both OPOS search keys work only in the Fibu mask and on editable fields;
					// model bookings are allowed even when the field is read-only.
					if (this.management.IsFibuMaskeAktiv
							&& (!this.controlsManagement.IsReadOnly(e.Entry)
									|| this.maskeManagement.BuchungHaupt is BuchungBilanzModel))
					{
						// Ctrl plus SearchOpos searches by the typed Betrag text. On a hit, focus
						// goes to Belegnummer, or to GKonto when Belegnummer is not registered.
						if (e.Entry == BuchungMaskeControlFields.Betrag && !String.IsNullOrEmpty(e.Control.Text))
						{
							if (BuchungUtils.ShowDialogSearchOpos(this, this.maskeManagement, this.maskeManagement.BuchungHaupt, e.Entry, e.Control.Text, true))
							{
								this.controlsManagement.ReadValues(this.maskeManagement);
								var ctrl = this.controlsManagement.GetEditControl(BuchungMaskeControlFields.Belegnummer);
								if (ctrl != null)
									ctrl.Focus();
								else
									int_bp_Weiter = true;
							}
						}
						e.KeyEvent.Handled = true;
						e.KeyEvent.SuppressKeyPress = true;
					}
				}
				else if (e.KeyEvent.KeyData == this.maskeManagement.Keys.SearchOpos)
				{
					if (this.management.IsFibuMaskeAktiv
							&& (!this.controlsManagement.IsReadOnly(e.Entry)
									|| this.maskeManagement.BuchungHaupt is BuchungBilanzModel))
					{
						Boolean res = false;
                        IList<BuchungBilanz> tmp1;
                        String tmp2;
						// With OPOS items already assigned, the key reopens the assignment dialog
						// instead of a new search.
						if (this.maskeManagement.BuchungHaupt.ZusatzInfo.OposListCount > 0)
						{
							BuchungUtils.CheckShowDialogOposAusgleich(this, this.maskeManagement, this.maskeManagement.BuchungHaupt, BuchungOposAusgleichBehaviour.Show, out tmp1, out tmp2);
							this.controlsManagement.ReadValues(this.maskeManagement);
						}
						else if (e.Entry == BuchungMaskeControlFields.Betrag)
						{
							// The typed amount and sign are parsed first, starting from the
							// booking's current sign, and the field is written. The search then
							// uses the parsed values.
							SollHabenKennzeichen haben = this.maskeManagement.BuchungHaupt.SollHaben;
							Decimal betrag;
							BuchungMaskeBaseManagement.WriteInternalBetrag(e.Control.Text, out betrag, ref haben);

							this.controlsManagement.WriteValue(this.maskeManagement, e.Entry, false);
							res = BuchungUtils.ShowDialogSearchOpos(this, this.maskeManagement, this.maskeManagement.BuchungHaupt, e.Entry, betrag, haben);
							if (res)
							{
								Control ctrl = this.controlsManagement.GetEditControl(BuchungMaskeControlFields.Belegnummer);
								if (ctrl != null)
									ctrl.Focus();
								else
									int_bp_Weiter = true;
							}
						}
						else if (e.Entry == BuchungMaskeControlFields.GKonto)
						{
							// A hit from the GKonto search moves focus on.
							res = BuchungUtils.ShowDialogSearchOpos(this, this.maskeManagement, this.maskeManagement.BuchungHaupt, e.Entry, e.Control.Text);
							if (res)
								int_bp_Back = true;
						}
						else
						{
							res = BuchungUtils.ShowDialogSearchOpos(this, this.maskeManagement, this.maskeManagement.BuchungHaupt, e.Entry, String.Empty);
						}

						if (res)
						{
							// After a hit outside Betrag, a partial OPOS assignment opens the
							// assignment dialog immediately.
							if (e.Entry != BuchungMaskeControlFields.Betrag)
							{
								if (BuchungUtils.IsOposAusgleichPartialAssigned(this.maskeManagement.BuchungHaupt))
								{
									BuchungUtils.CheckShowDialogOposAusgleich(this, this.maskeManagement, this.maskeManagement.BuchungHaupt, BuchungOposAusgleichBehaviour.Show, out tmp1, out tmp2);
								}
							}
							this.controlsManagement.ReadValues(this.maskeManagement);
						}

						e.KeyEvent.Handled = true;
						e.KeyEvent.SuppressKeyPress = true;
					}
				}
				else if (this.controlsManagement.IsReadOnly(e.Entry))
				{
					// In read-only fields, Return and SprungVor just move on; other keys do
					// nothing.
					if (e.KeyEvent.KeyData == Keys.Return
							|| e.KeyEvent.KeyData == this.maskeManagement.Keys.SprungVor)
					{
						int_bp_Back = true;
					}
				}
				else
				{
					// Each editable field delegates to its KeyFunction helper, which reports
					// through out parameters whether to jump and whether to reread the field.
					switch (e.Entry)
					{
						case BuchungMaskeControlFields.GKonto:
						case BuchungMaskeControlFields.Konto:
							KeyFunctionKonten(e.Control, e.Entry, e.KeyEvent.KeyData, out int_bp_Back, out displayValue);
							break;

						case BuchungMaskeControlFields.Steuerschluessel:
							KeyFunctionSts(e.Control, e.Entry, e.KeyEvent.KeyData, out int_bp_Back, out displayValue);
							break;

						case BuchungMaskeControlFields.Betrag:
							KeyFunctionBetrag(e.Control, e.Entry, e.KeyEvent.KeyData, out int_bp_Back, out displayValue);
							break;

						case BuchungMaskeControlFields.Belegdatum:
							KeyFunctionBelegdatum(e.Control, e.Entry, e.KeyEvent.KeyData, out int_bp_Back, out displayValue);
							break;

						case BuchungMaskeControlFields.Belegnummer:
							KeyFunctionBelegnummer(e.Control, e.Entry, e.KeyEvent.KeyData, out int_bp_Back, out displayValue);
							break;

						case BuchungMaskeControlFields.Kostenstelle:
						case BuchungMaskeControlFields.Kostentraeger:
							KeyFunctionSolmerexKtr(e.Control, e.Entry, e.KeyEvent.KeyData, out int_bp_Back, out displayValue);
							break;

						case BuchungMaskeControlFields.Zusatztext:
							KeyFunctionZusatztext(e.Control, e.Entry, e.KeyEvent.KeyData, out int_bp_Back, out displayValue);
							break;

						default:
							// Enter führt immer zu nächstem Feld
							if (e.KeyEvent.KeyData == Keys.Return)
								int_bp_Back = true;
							break;
					}
				}
			}

			// Return in Zusatztext, or Kurzbuchung outside Betrag, writes the field and saves. A
			// failed save returns with focus in place.
			if ((e.KeyEvent.KeyData == Keys.Return && e.Entry == BuchungMaskeControlFields.Zusatztext)
					|| (e.KeyEvent.KeyData == this.maskeManagement.Keys.Kurzbuchung && e.Entry != BuchungMaskeControlFields.Betrag))
			{
				this.controlsManagement.WriteValue(this.maskeManagement, e.Entry, false);
				Boolean res_bp = (!SaveBuchung());
				e.KeyEvent.Handled = true;
				e.KeyEvent.SuppressKeyPress = true;

				// After a successful save all jump requests are dropped, so the reloaded mask
				// decides focus itself.
				int_bp_Back = false;
				int_bp_Weiter = false;
				this.backToBetragOnReturn = false;

				if (res_bp)
					return;
			}

			// A pending jump swallows the key, optionally rereads the field, and then moves focus.
			if (int_bp_Back || int_bp_Weiter)
			{
				e.KeyEvent.Handled = true;
				e.KeyEvent.SuppressKeyPress = true;

				if (displayValue)
					this.controlsManagement.ReadValue(this.maskeManagement, e.Entry, null, false);

				// int_bp_Weiter prefers GKonto and falls back to a normal forward jump when GKonto
				// is not registered.
				if (int_bp_Weiter)
				{
					Control ctrl = ControlsManagement.GetEditControl(BuchungMaskeControlFields.GKonto);
					if (ctrl != null)
						ctrl.Focus();
					else
						this.controlsManagement.Jump(e.Control, !int_bp_BackBack, true);
				}
				else
				{
					this.controlsManagement.Jump(e.Control, !int_bp_BackBack, true);
				}
			}

			// Any key this handler consumed outside Konto drops the pending return to Betrag.
			if (e.KeyEvent.SuppressKeyPress && e.Entry != BuchungMaskeControlFields.Konto)
				this.backToBetragOnReturn = false;
		}

		void controlsManagement_EntryEnter(object sender, BuchungMaskeControlsEventArgs e)
		{
			if (this.maskeManagement == null)
				return;

			// The field is refreshed from the booking on focus, so it shows the current value
			// before editing.
			this.controlsManagement.ReadValue(this.maskeManagement, e.Entry, false, true);

			// Entering any field except Konto drops the pending return to Betrag.
			if (e.Entry != BuchungMaskeControlFields.None && e.Entry != BuchungMaskeControlFields.Konto)
				this.backToBetragOnReturn = false;
		}

		void controlsManagement_EntryLeave(object sender, BuchungMaskeControlsEventArgs e)
		{
			if (this.maskeManagement == null)
				return;

			// The text before writing is kept, so the code below can tell whether writing cleared
			// an account field.
			var origText = e.Control?.Text ?? String.Empty;
			// Read-only fields are only redisplayed, never written.
			if (this.controlsManagement.IsReadOnly(e.Entry))
			{
				this.controlsManagement.ReadValue(this.maskeManagement, e.Entry, true, false);
			}
			else
			{
				ExtendedDateTextBoxControl tbxcheck = e.Control as ExtendedDateTextBoxControl;
				// An invalid date keeps the text unwritten and skips all later steps, including
				// Konteninfos.
				if (tbxcheck != null && !tbxcheck.IsTextValidDate(true))
					return;

				Boolean bDisBer = this.maskeManagement.DisableCheckBerechnung;
				Boolean berechnen;
				Boolean timeChanged;
				// CanDoBerechnung decides whether calculation is disabled during the write and
				// whether a time-related change needs a full recalculation afterwards.
				e.CanDoBerechnung(this.maskeManagement, out berechnen, out timeChanged);
				this.maskeManagement.DisableCheckBerechnung = berechnen;
				this.controlsManagement.WriteValue(this.maskeManagement, e.Entry, true);

				// The DontCheckOnSteuerberechnung flags tell the write which part changed: the
				// Steuerschluessel, or one of the accounts. The finally block below always resets
				// them to False.
				if (e.Entry == BuchungMaskeControlFields.Steuerschluessel)
				{
					this.maskeManagement.BuchungInterface.ZusatzInfo.DontCheckOnSteuerberechnung = BuchungDontCheckOnSteuerberechnungTypes.Sts;
				}
				else if (e.Entry == BuchungMaskeControlFields.Konto || e.Entry == BuchungMaskeControlFields.GKonto)
				{
					this.maskeManagement.BuchungInterface.ZusatzInfo.DontCheckOnSteuerberechnung = BuchungDontCheckOnSteuerberechnungTypes.KontoGegenkontoAktiv;
					// With a Steuerschluessel set and the other account still empty,
					// GegenkontoGesetzt is added.
					if (this.maskeManagement.BuchungInterface.SteuerschluesselId != 0 
							&& ((e.Entry == BuchungMaskeControlFields.GKonto && this.maskeManagement.BuchungInterface.KontoId == 0)
									|| (e.Entry == BuchungMaskeControlFields.Konto && this.maskeManagement.BuchungInterface.GKontoId == 0)))
					{
						this.maskeManagement.BuchungInterface.ZusatzInfo.DontCheckOnSteuerberechnung |= BuchungDontCheckOnSteuerberechnungTypes.GegenkontoGesetzt;
					}
					else
					{
						// Finds which of the two accounts is a Sachkonto whose data at the tax
						// date has a Steuerschluessel, is an EB-Vortrag account or has the
						// Ergebnis function. If exactly one qualifies and it is not the field just
						// left, GegenkontoGesetzt is added. Example: leaving Konto while only
						// GKonto qualifies sets the flag.
						var skSteuerKontoHasAutosteuer = new List<(BuchungMaskeControlFields field, Int64 id)>()
						{
							(BuchungMaskeControlFields.Konto, this.maskeManagement.BuchungInterface.KontoId),
							(BuchungMaskeControlFields.GKonto, this.maskeManagement.BuchungInterface.GKontoId),
						}.Select(x =>
						{
							if (x.id == 0)
								return BuchungMaskeControlFields.None;
							Konto ko;
							if (!this.maskeManagement.Management.CheckLoadKonten(new long[] { x.id }, false).TryGetValue(x.id, out ko))
								return BuchungMaskeControlFields.None;
							var sa = ko as Sachkonto;
							if (sa != null)
							{
								var skData = sa.FindDaten(BuchungBilanz.GetDatumBuchungSteuer(this.maskeManagement.BuchungInterface));
								if (skData != null
										&& (skData.SteuerschluesselId > 0 || sa.IsEbVortragKonto || sa.Funktion == Kontenfunktionen.Ergebnis))
									return x.field;
							}
							return BuchungMaskeControlFields.None;
						});
						var first = skSteuerKontoHasAutosteuer.Where(x => x != BuchungMaskeControlFields.None).ToArray();
						if (first != null && first.Length == 1 && first[0] != e.Entry)
						{
							this.maskeManagement.BuchungInterface.ZusatzInfo.DontCheckOnSteuerberechnung |= BuchungDontCheckOnSteuerberechnungTypes.GegenkontoGesetzt;
						}
					}
				}
				try
				{
					if (e.Entry == BuchungMaskeControlFields.Konto || e.Entry == BuchungMaskeControlFields.GKonto)
					{
                        // Pairs each account field with the other one. Leaving a Personenkonto can
                        // then fill the other field with the Sachkonto from its data valid at
                        // Belegdatum.
                        var input = new List<(BuchungMaskeControlFields from, Int64 konto, Int64 other, BuchungMaskeControlFields write)>
                        {
                            (BuchungMaskeControlFields.Konto, this.maskeManagement.BuchungInterface.KontoId, this.maskeManagement.BuchungInterface.GKontoId, BuchungMaskeControlFields.GKonto),
                            (BuchungMaskeControlFields.GKonto, this.maskeManagement.BuchungInterface.GKontoId, this.maskeManagement.BuchungInterface.KontoId, BuchungMaskeControlFields.Konto),
                        };
						// Autofill is skipped for read-only bookings or fields, for model
						// bookings, and for stored bookings (Id not 0).
						if (this.maskeManagement.ReadOnly(out _)
							|| this.ControlsManagement.IsReadOnly(BuchungMaskeControlFields.Konto)
							|| this.ControlsManagement.IsReadOnly(BuchungMaskeControlFields.GKonto)
							|| this.maskeManagement.BuchungInterface is BuchungBilanzModel
							|| ((IBuchungBase)this.maskeManagement.BuchungInterface).Id != 0)
							input.Clear();

						foreach (var (@from, aKontoId, aOtherkontoId, write) in input)
						{
                            // Only the field just left counts, and only when it holds an account.
                            if (@from != e.Entry
                                || aKontoId == 0)
                                continue;
							
							// aber keine Geldkonten!
							Konto ko;
							// An existing Geldkonto on the other side is kept. Any other account
							// there, or an empty field, gets overwritten.
							if (aOtherkontoId > 0 && this.maskeManagement.Management.CheckLoadKonten(new long[] { aOtherkontoId }, false).TryGetValue(aOtherkontoId, out ko))
							{
								if (ko is Sachkonto sa && sa.IsGeldkonto)
								{
									continue;
								}
							}
                            // The Sachkonto must exist, must not be deleted and must belong to the
                            // same Mandant as the Personenkonto.
                            if (this.maskeManagement.Management.CheckLoadKonten(new long[] { aKontoId }, false).TryGetValue(aKontoId, out ko)
                                && ko is Personenkonto pe)
                            {
                                var pkd = pe.FindDaten(((IBuchungBase)this.maskeManagement.BuchungInterface).Belegdatum);
                                if (pkd != null && pkd.SachkontoId != 0 && this.maskeManagement.Management.CheckLoadKonten(new long[] { pkd.SachkontoId }, false).TryGetValue(pkd.SachkontoId, out var sa2)
                                    && sa2.Geloescht == false && sa2.MandantId == pe.MandantId)
                                {
                                    this.maskeManagement.WriteKontenId(write, sa2.Id, 0);
                                    this.ControlsManagement.ReadValue(this.maskeManagement, write, null, false);
                                }
                            }
                        }
					}
				}
				finally
				{
					try
					{
						// The previous calculation setting comes back first. A time change then
						// triggers one calculation and a reread, but only when calculation is
						// enabled.
						this.maskeManagement.DisableCheckBerechnung = bDisBer;
						if (timeChanged && !this.maskeManagement.DisableCheckBerechnung)
						{
							this.maskeManagement.CheckBerechnung();
							this.ControlsManagement.ReadValues(this.maskeManagement);
						}
					}
					finally
					{
						this.maskeManagement.BuchungInterface.ZusatzInfo.DontCheckOnSteuerberechnung = BuchungDontCheckOnSteuerberechnungTypes.False;
					}
				}

				if (e.Entry == BuchungMaskeControlFields.GKonto || e.Entry == BuchungMaskeControlFields.Konto)
				{
					var text = e.Control?.Text ?? String.Empty;
					// When writing cleared an account that had text, focus goes back to it.
					if (!String.IsNullOrEmpty(origText) && String.IsNullOrEmpty(text))
					{
						e.Control.Focus();
					}

					// bei Kontoänderung kann die Sichtbarkeit der Felder wechseln
					this.AdjustControlStyle();
				}
			}

			if (e.Entry == BuchungMaskeControlFields.GKonto || e.Entry == BuchungMaskeControlFields.Konto)
			{
				// Konteninfos are updated on every account field leave, including read-only fields
				// and invalid-date exits excepted above.
				BuchungUtils.ShowOrCloseKonteninfos(this, this.maskeManagement, false, e.Entry);
			}
		}

		void controlsManagement_EntryMouseDownFirst(object sender, BuchungMaskeControlsEventArgs e)
		{
			if (this.maskeManagement == null)
				return;

			// A first mouse click refreshes the field just like entering it with the keyboard.
			this.controlsManagement.ReadValue(this.maskeManagement, e.Entry, false, true);
		}

		/// <summary>
		/// The On methods raise their event only when handlers exist, and subclasses can override
		/// them to react first.
		/// </summary>
		protected virtual void OnEditBuchung(BuchungMaskeEditBuchungEventArgs e)
		{
			this.EditBuchung?.Invoke(this, e);
		}

		protected virtual void OnBeforeBuchungSaved(CancelEventArgs e)
		{
			this.BeforeBuchungSaved?.Invoke(this, e);
		}

		protected virtual void OnBuchungSavedRemoved(BuchungMaskeSavedRemovedEventArgs e)
		{
			this.BuchungSavedRemoved?.Invoke(this, e);
		}

		protected virtual void OnBeforeBuchungRemoved(CancelEventArgs e)
		{
			this.BeforeBuchungRemoved?.Invoke(this, e);
		}

		protected virtual void OnBuchungSavedCancelledAnlag(EventArgs e)
		{
			this.BuchungSavedCancelledAnlag?.Invoke(this, e);
		}
		protected virtual void OnBuchungCancelEdit(EventArgs e)
		{
			this.BuchungCancelEdit?.Invoke(this, e);
		}

		protected override void Dispose(bool disposing)
		{
			// Detaches from both management objects, so their events stop reaching a disposed
			// control, and closes any error display.
			if (disposing)
			{
				this.CloseFormErrors();

				if (this.management?.MaskeSettings != null)
					this.management.MaskeSettings.PropertyChanged -= management_MaskeSettings_PropertyChanged;
				this.management = null;
				if (this.maskeManagement != null)
				{
					this.maskeManagement.SetData -= maskeManagement_SetData;
					this.maskeManagement.BerechnungInfo -= maskeManagement_BerechnungInfo;
				}
				this.maskeManagement = null;
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
    }
}
