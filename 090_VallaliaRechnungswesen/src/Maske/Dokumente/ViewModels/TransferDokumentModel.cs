/*
 * Wraps one TransferDokument for the transfer screen and exposes values derived from it to
 * bindings through change notifications. The TransferDokument setter moves the PropertyChanged
 * subscription to the new document and re-raises a fixed set of dependent properties. A Typ or
 * KAMInfo change on the document triggers the same re-raise. The SetSpecial methods classify the
 * document, replace the shared field list and have Daten rebuild; the account search and booking
 * proposals then read those items and the chosen account. Thumbnails are requested through the
 * ShouldCreateThumbnail event, and Dispose unlocks the model in MainModel and clears the document,
 * which is exactly what IsDisposed tests.
 */
using Vallalia.Common.UI.Extensions;
using Vallalia.Datenpruefung;
using Vallalia.Datenpruefung.BuchhalterNachrichten;
using Vallalia.ExtractZugFerd;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Data.Bookings.TransferDatenpruefung;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items;
using Vallalia.Rechnungswesen.UI2.Models;
using Vallalia.Rechnungswesen.UI2.Models.Items;
using Vallalia.Rechnungswesen.UI2.TransferMaske.Buchungen.ViewModels.Buchungen;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels
{
	/// <summary>
	/// Model für Transferdokument
	/// </summary>
	public class TransferDokumentModel : INotifyPropertyChanged, IDisposable
	{
		// Vars
		private TransferDokument transferDokument;
		/// <summary>
		/// A counter rather than a flag, so overlapping thumbnail jobs can each mark busy;
		/// IsBusyThumbnail stays true until every set to true has been matched by a set to false.
		/// </summary>
		private int isBusyThumbnail = 0;
		private ImageSource thumbnail = null;
		private ImageSource icon = null;
		private int? totalPages = null;
		private string transferErstelltVon = null;
		private TransferSpecialDokumentTypes isSpecialDokument = TransferSpecialDokumentTypes.None;
		/// <summary>
		/// Backing list for the extra fields, filled only by the SetSpecial methods and cleared by
		/// ReloadDatas; the read-only wrapper below is a view over this same list, so it sees every
		/// change without being rebuilt.
		/// </summary>
		private readonly List<TransferDokumentFeld> transferFelderList;
		private readonly ReadOnlyCollection<TransferDokumentFeld> transferFelder;
		/// <summary>
		/// Raw stored flag; the TogetherInOneBooking getter also requires the model to be unlocked
		/// before reporting it.
		/// </summary>
		private bool togetherInOneBooking = false;
		private bool lockForMultiBooking = false;
		private bool isLocked = false;
		private string lockedText = null;
		private bool isSelectable = true;
		private bool canExternAssignDocument = false;
		/// <summary>
		/// History texts filled by LoadKAMInfoHistoryList; the loaded flag below tells a list that
		/// was loaded and came back empty apart from one that was never loaded.
		/// </summary>
		private readonly ObservableCollection<string> kAMInfoHistoryList = new ObservableCollection<string>();
		private readonly ReadOnlyObservableCollection<string> kAMInfoHistoryListAsReadOnly;
		private bool kAMInfoHistoryListLoaded = false;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="mainModel"></param>
		/// <param name="transferDokument"></param>
		/// <param name="lfdNr"></param>
		internal TransferDokumentModel(TransferMainModel mainModel, TransferDokument transferDokument, int lfdNr)
		{
			// The collections and Daten are created before any property is assigned, so they exist
			// for the object's whole lifetime; Daten is handed this model.
			this.transferFelderList = new List<TransferDokumentFeld>();
			this.transferFelder = new ReadOnlyCollection<TransferDokumentFeld>(this.transferFelderList);
			this.kAMInfoHistoryListAsReadOnly = new ReadOnlyObservableCollection<string>(this.kAMInfoHistoryList);
			Daten = new TransferDokumentItemListModel(this);
			// Null arguments throw; assigning through the TransferDokument setter also subscribes
			// to the document's PropertyChanged.
			this.MainModel = mainModel ?? throw new ArgumentNullException(nameof(mainModel));
			this.TransferDokument = transferDokument ?? throw new ArgumentNullException(nameof(transferDokument));
			this.LfdNr = lfdNr;
			// The field already defaults to true, so this assignment raises no notification.
			this.IsSelectable = true;
		}

		// Properties
		internal TransferMainModel MainModel { get; private set; }
		/// <summary>
		/// Disposal is marked only by clearing the document, so a model without a document counts
		/// as disposed and every IsDisposed guard treats it that way.
		/// </summary>
		public bool IsDisposed { get { return this.TransferDokument == null; } }
		/// <summary>
		/// Transfer Dokument
		/// </summary>
		public TransferDokument TransferDokument
		{
			get { return this.transferDokument; }
			internal set
			{
				// Assigning the same instance again does nothing. Otherwise the handler is removed
				// from the old document first, so a replaced or cleared document no longer drives
				// this model's notifications.
				if (this.transferDokument != value)
				{
					if (this.transferDokument != null)
						this.TransferDokument.PropertyChanged -= this.TransferDokumentModel_PropertyChanged;
					this.transferDokument = value;
					if (this.transferDokument != null)
						this.TransferDokument.PropertyChanged += this.TransferDokumentModel_PropertyChanged;
					this.RaiseDefaultPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Lfd. Nr
		/// </summary>
		public int LfdNr { get; }
		/// <summary>
		/// Dateiname (nur die Datei ohne den Pfad)
		/// </summary>
		public string FileName { get { return this.TransferDokument?.Dokument?.Dateiname; } }
		/// <summary>
		/// Ist aus dem Vorprogramm
		/// </summary>
		public bool AusVorprogramm { get { return transferDokument?.AusVorprogramm ?? false; } }
		/// <summary>
		/// Gibt es eine Skymaster StapelId
		/// </summary>
		public string SkyMasterStapelId
		{
			get
			{
				// The property pattern fails for a null document as well as for any other type, so
				// only SkyMaster documents yield a stapel id.
				if (this.TransferDokument is not { Typ: TransferDokumentTyp.SkyMaster })
					return null;
				return this.TransferDokument?.SkyMasterId;
			}
		}
		/// <summary>
		/// Gibt es Kontoauszugsmanager-Informationen / Daten
		/// </summary>
		public string KAMInfo
		{
			get
			{
				// Text is produced only for KAM-typed documents that carry KAMInfo; unlike the
				// history entries, this summary leaves out the assignment date.
				if (this.TransferDokument is not { Typ: TransferDokumentTyp.KAM } ||
					this.TransferDokument?.KAMInfo == null)
				{
					return null;
				}
				return GetKAMInfo(this.TransferDokument.KAMInfo, false);
			}
		}
		public ReadOnlyObservableCollection<string> KAMInfoHistoryList { get { return this.kAMInfoHistoryListAsReadOnly; } }
		public bool KAMInfoHistoryListLoaded { get { return this.kAMInfoHistoryListLoaded; } }
		public event EventHandler ShouldCreateThumbnail;
		/// <summary>
		/// With no document both ids interpolate as empty, so the result is " / ".
		/// </summary>
		public string DokIds { get { return $"{this.TransferDokument?.Id} / {this.TransferDokument?.DokumentId}"; } }
		/// <summary>
		/// User Upload Info
		/// </summary>
		public DateTime? UserUploadDatum { get { return (this.TransferDokument?.UserUploadDatum ?? DateTime.MinValue) > DateTime.FromOADate(0d) ? this.TransferDokument?.UserUploadDatum : null; } }
		/// <summary>
		/// User Upload Info
		/// </summary>
		public string UserUploadName { get { return this.TransferDokument?.UserUploadName; } }
		/// <summary>
		/// Transfer Info
		/// </summary>
		public DateTime? TransferErstelltAm { get { return (this.TransferDokument?.ErstelltAm ?? DateTime.MinValue) > DateTime.FromOADate(0d) ? this.TransferDokument?.ErstelltAm : null; } }
		/// <summary>
		/// Transfer Info
		/// </summary>
		public string TransferErstelltVon
		{
			get { return this.transferErstelltVon; }
			internal set
			{
				if (this.transferErstelltVon != value)
				{
					this.transferErstelltVon = value;
					this.OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Bedingung dafür, ob ein Tooltip für den CRC-Datensatz-Wert angezeigt bzw. geholt werden soll.
		/// </summary>
		public bool TransferPortalCrc32IsDifferentToDokBaseCrc32
		{
			// Without a document, or with a portal CRC of zero, there is nothing to compare and
			// the result is false; otherwise any difference from the stored document CRC is true.
			get { return this.TransferDokument == null || this.TransferDokument.PortalCrc32 == 0 ? false : this.TransferDokument.PortalCrc32 != this.TransferDokument.Dokument.CRC32; }
		}
		/// <summary>
		/// Daten
		/// </summary>
		public TransferDokumentItemListModel Daten { get; }
		/// <summary>
		/// Dokument Typ
		/// </summary>
		public TransferDokumentTyp TransferTyp { get { return this.TransferDokument?.Typ ?? 0; } }
		/// <summary>
		/// Display Typ
		/// </summary>
		public string DisplayTransferTyp { get { return this.TransferDokument?.DisplayTyp; } }
		/// <summary>
		/// Display Typ Extended
		/// </summary>
		public string DisplayTransferTypExtended
		{
			get
			{
				// If a Stapel document has an unmatched SkyMasterArt, it falls through to the type
				// checks and ends with an empty string. A disposed model has no document and shows
				// none either.
				if (this.transferDokument == null)
					return string.Empty;
				// A SkyMaster type whose art matches none of the cases leaves the switch and
				// continues to the type checks below.
				if (this.transferDokument.Typ == TransferDokumentTyp.SkyMaster)
				{
					switch (this.transferDokument.SkyMasterArt)
					{
						case TransferDokumentSkyMasterArt.Debitorrechnung: return "Debitor";
						case TransferDokumentSkyMasterArt.Kreditorrechnung: return "Kreditor";
						case TransferDokumentSkyMasterArt.Kostenbeleg: return "Kosten";
					}
				}
				if (this.transferDokument.Typ == TransferDokumentTyp.Workflow_Debitorrechnung) return "Debitor";
				if (this.transferDokument.Typ == TransferDokumentTyp.Workflow_Kreditorrechnung) return "Kreditor";
				if (this.transferDokument.Typ == TransferDokumentTyp.Workflow_Unsortiert) return "Unsortiert";
				// A KAM document is labelled as current only while it is the booking shown in the
				// external KAM view.
				if (this.transferDokument.Typ == TransferDokumentTyp.KAM && this.IsExtern) return "(Aktuell)";
				return string.Empty;
			}
		}
		/// <summary>
		/// DisplayIcon
		/// </summary>
		public ImageSource Icon { get { return this.icon; } internal set { if (this.icon != value) { this.icon = value; this.OnPropertyChanged(); } } }
		/// <summary>
		/// Totale Seiten (nur bei PDFs)
		/// </summary>
		public int? TotalPages
		{
			get { return this.totalPages; }
			internal set { if (this.totalPages != value) { this.totalPages = value; this.OnPropertyChanged(); } }
		}
		/// <summary>
		/// Vorschaubild am busy?
		/// </summary>
		public bool IsBusyThumbnail
		{
			get { return this.isBusyThumbnail > 0; }
			set
			{
				// Setting false while the counter is zero is ignored, so the count never goes
				// negative. Every set that does change the counter raises a notification, even
				// when the bool result stays the same. Example: true, true, false leaves a count
				// of 1, and the model is still busy.
				if (value || this.isBusyThumbnail > 0)
				{
					this.isBusyThumbnail += value ? 1 : -1;
					this.OnPropertyChanged();
				}
			}
		}
		internal bool IsMaybeZUGFeRD { get { return this.TransferDokument?.IsMaybeZUGFeRD ?? false; } }
		public TransferSpecialDokumentTypes IsSpecialDokument
		{
			get { return isSpecialDokument; }
			private set { if (isSpecialDokument != value) { isSpecialDokument = value; OnPropertyChanged(); } }
		}
		/// <summary>
		/// Ist der Button überhaupt zu zeigen
		/// </summary>
		public bool IsSkyMasterVerifizierbar
		{
			get
			{
				if (IsSpecialDokument != TransferSpecialDokumentTypes.SkyMasterRechnung)
					return false;
				// The extension is compared in lower case; a blank file name gives an empty
				// extension and therefore false.
				var ext = string.IsNullOrWhiteSpace(this.FileName) ? string.Empty : Path.GetExtension(this.FileName).ToLower();
				// Only TIFF SkyMaster invoices qualify, and only when at least one field carries
				// both an original name and a page name.
				if (ext == ".tif" || ext == ".tiff")
					return TransferFelder.Any(x => !string.IsNullOrEmpty(x.NameOriginal) && !string.IsNullOrEmpty(x.SeiteName));
				return false;
			}
		}
		/// <summary>
		/// Ist es der nachgelagert/extern
		/// </summary>
		public bool IsExtern
		{
			get
			{
				// Each check returns false early. The result is true only while the external KAM
				// view is shown with a non-zero current booking of the same transfer type, and
				// that booking id equals this document's KamBuchungId.
				if (this.TransferDokument?.KAMInfo == null || this.MainModel?.Management?.ExternalKAM == null)
					return false;
				if (!MainModel.Management.ExternalKAM.IsKAMShown())
					return false;
				if (this.MainModel.Management.ExternalKAM.CurrentKAMBuchungId == 0L)
					return false;
				if (this.MainModel.Management.ExternalKAM.TransferTyp != this.TransferDokument.Typ)
					return false;
				return this.MainModel.Management.ExternalKAM.CurrentKAMBuchungId == this.TransferDokument.KAMInfo.KamBuchungId;
			}
		}
		/// <summary>
		/// Kann extern zugeordnet werden
		/// </summary>
		public bool CanExternAssignDocument
		{
			// The document that is already the current external booking cannot be assigned
			// externally again. The stored flag is kept, so the value returns once IsExtern turns
			// false.
			get { return this.canExternAssignDocument && !this.IsExtern; }
			set { if (this.canExternAssignDocument != value) { this.canExternAssignDocument = value; this.OnPropertyChanged(); } }
		}
		/// <summary>
		/// Zusätzliche Felder vom Dokument (bspw. durch Workflow)
		/// </summary>
		internal ReadOnlyCollection<TransferDokumentFeld> TransferFelder { get { return this.transferFelder; } }
		/// <summary>
		/// Vorschau im Thumbnail
		/// </summary>
		public ImageSource Thumbnail { get { if (!IsDisposed && !HasThumbnail && !IsBusyThumbnail) OnShouldCreateThumbnail(EventArgs.Empty); return this.thumbnail; } internal set { if (this.thumbnail != value) { this.thumbnail = value; this.OnPropertyChanged(); } } }
		/// <summary>
		/// Ist die Vorschau im Thumbnail vorhanden?
		/// </summary>
		public bool HasThumbnail { get { return this.thumbnail != null; } }
		/// <summary>
		/// Wird das Dokument zusammen gebucht mit dem angezeigten Dokument
		/// </summary>
		public bool TogetherInOneBooking
		{
			// A locked document never reports being booked together, but the stored flag survives
			// and reappears once the lock is released.
			get { return this.togetherInOneBooking && !IsLocked; }
			set
			{
				if (this.togetherInOneBooking != value)
				{
					this.togetherInOneBooking = value;
					// Locking is skipped when TogetherInOneBookingDisableLock is set or the model
					// is disposed. Clearing the flag on the currently selected document does not
					// unlock it, so the shown document keeps its lock.
					if (!TogetherInOneBookingDisableLock && !IsDisposed && (value || this.MainModel.SelectedDokument != this))
						this.MainModel.Lock(new[] { this }, value);
					this.OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Lock deaktivieren
		/// </summary>
		internal bool TogetherInOneBookingDisableLock { get; set; }
		/// <summary>
		/// Plain notifying flag; nothing in this class reads it.
		/// </summary>
		public bool LockForMultiBooking
		{
			get { return this.lockForMultiBooking; }
			set { if (this.lockForMultiBooking != value) { this.lockForMultiBooking = value; this.OnPropertyChanged(); } }
		}
		/// <summary>
		/// Ist bereits freigegeben / gebucht/abgeschlossen (von wem)
		/// </summary>
		public bool IsLocked
		{
			get { return this.isLocked; }
			internal set { if (this.isLocked != value) { this.isLocked = value; this.OnPropertyChanged(); } }
		}
		/// <summary>
		/// Locked Tooltip
		/// </summary>
		public string LockedText { get { return this.lockedText; } internal set { if (this.lockedText != value) { this.lockedText = value; this.OnPropertyChanged(); } } }
		/// <summary>
		/// Kann das Dokument angeklickt werden
		/// </summary>
		public bool IsSelectable
		{
			get { return this.isSelectable; }
			internal set { if (this.isSelectable != value) { this.isSelectable = value; this.OnPropertyChanged(); } }
		}
		/// <summary>
		/// Breite des Commants in der 2x2 Ansicht
		/// </summary>
		public double DokumenteCommandWidth
		{
			// The width is 127 (112 + 15) while the document is extern or can be assigned
			// externally, and 102 (112 - 10) otherwise.
			get { return !IsExtern && !CanExternAssignDocument ? DokumenteCommandWidthDefault : 112 + 15; }
		}
		/// <summary>
		/// Standard Breite des Commands in der 2x2 Ansicht
		/// </summary>
		public static double DokumenteCommandWidthDefault { get { return 112 - 10; } }

		#region SetSpecial

		/// <summary>
		/// Special Type für ZugFerd setzen
		/// </summary>
		/// <param name="zugferdDaten"></param>
		internal void SetSpecialZugFerd(Rechnungsdaten zugferdDaten)
		{
			// A disposed model returns before the argument checks, so a null argument passed to a
			// disposed model does not throw.
			if (IsDisposed)
				return;
			if (zugferdDaten == null)
				throw new ArgumentNullException(nameof(zugferdDaten));
			this.IsSpecialDokument = TransferSpecialDokumentTypes.ZugFerdPdf;
			this.Daten.SetDatenZugFerd(zugferdDaten);
		}
		/// <summary>
		/// Special Type für SkyMaster setzen
		/// </summary>
		/// <param name="skyFelder"></param>
		internal void SetSpecialSkyMaster(IEnumerable<TransferDokumentFeld> skyFelder)
		{
			if (IsDisposed)
				return;
			if (skyFelder == null)
				throw new ArgumentNullException(nameof(skyFelder));
			// A SkyMaster art other than the three handled ones leaves IsSpecialDokument
			// unchanged, but the fields are still replaced and Daten is still rebuilt.
			if (TransferDokument.Typ != TransferDokumentTyp.SkyMaster)
				throw new ArgumentException("Kein SkyMaster Dokument");
			if (this.TransferDokument.SkyMasterArt == TransferDokumentSkyMasterArt.Debitorrechnung || this.TransferDokument.SkyMasterArt == TransferDokumentSkyMasterArt.Kreditorrechnung)
				this.IsSpecialDokument = TransferSpecialDokumentTypes.SkyMasterRechnung;
			else if (this.TransferDokument.SkyMasterArt == TransferDokumentSkyMasterArt.Kostenbeleg)
				this.IsSpecialDokument = TransferSpecialDokumentTypes.SkyMasterKostenbeleg;
			// The field list is fully replaced, not merged, before Daten is asked to rebuild its
			// SkyMaster items.
			this.transferFelderList.Clear();
			this.transferFelderList.AddRange(skyFelder);
			this.Daten.SetDatenSkyMaster();
			// IsSkyMasterVerifizierbar depends on both the special type and the field list, so it
			// is re-raised only after both have been set.
			this.OnPropertyChanged(nameof(this.IsSkyMasterVerifizierbar));
		}
		/// <summary>
		/// Special Type für workflow setzen
		/// </summary>
		/// <param name="workFelder"></param>
		internal void SetSpecialWorkflow(IEnumerable<TransferDokumentFeld> workFelder)
		{
			if (IsDisposed)
				return;
			if (workFelder == null)
				throw new ArgumentNullException(nameof(workFelder));
			if (TransferDokument.Typ != TransferDokumentTyp.Workflow_Debitorrechnung && TransferDokument.Typ != TransferDokumentTyp.Workflow_Kreditorrechnung && TransferDokument.Typ != TransferDokumentTyp.Workflow_Unsortiert)
				throw new ArgumentException("Kein Workflow Dokument");
			// All three workflow types map to the same special type; the distinction stays in
			// TransferDokument.Typ.
			this.IsSpecialDokument = TransferSpecialDokumentTypes.WorkflowRechnungUnsortiert;
			this.transferFelderList.Clear();
			this.transferFelderList.AddRange(workFelder);
			this.Daten.SetDatenWorkflow();
		}
		/// <summary>
		/// Special Type für vallalia.e-rechnung setzen
		/// </summary>
		/// <param name="erechnungFelder"></param>
		internal void SetSpecialVallaliaERechnung(IEnumerable<TransferDokumentFeld> erechnungFelder)
		{
			if (IsDisposed)
				return;
			if (erechnungFelder == null)
				throw new ArgumentNullException(nameof(erechnungFelder));
			if (TransferDokument.Typ != TransferDokumentTyp.ERechnung_Rechnungswesen)
				throw new ArgumentException("Kein vallalia.e-rechnung Dokument");
			this.IsSpecialDokument = TransferSpecialDokumentTypes.VallaliaERechnung;
			this.transferFelderList.Clear();
			this.transferFelderList.AddRange(erechnungFelder);
			this.Daten.SetDatenVallaliaERechnung();
		}

		#endregion

		#region Search / Buchungen

		/// <summary>
		/// Builds up to four search parameter sets in priority order. Each set that found no value
		/// for any of its requested criteria comes back as null and is dropped, so the list may be
		/// empty.
		/// </summary>
		internal List<PersonenkontoSearchParameters> CreateSearchKontoParameters()
		{
			// The flags choose which criteria this set uses. A set is returned only if at least
			// one chosen criterion had a non-blank value, and only then are the account-type
			// exclusions applied.
			PersonenkontoSearchParameters create(bool searchKundennummer, bool searchNummer, bool searchUstId, bool searchStNr, bool searchIBAN, bool searchBez)
			{
				bool setted = false;
				// Searchs nach Parametern
				var parameters = new PersonenkontoSearchParameters();
				if (searchKundennummer)
				{
					var debitorenNr = TransferFelder.FirstOrDefault(x => x.FeldKnown == TransferDokumentFeldKnown.DebitorenKontoNr);
					if (!string.IsNullOrWhiteSpace(debitorenNr?.WertErmittelt))
					{
						parameters.Kundennummer = debitorenNr.WertErmittelt;
						setted = true;
					}
				}
				if (searchNummer)
				{
					var kundenNr = TransferFelder.FirstOrDefault(x => x.FeldKnown == TransferDokumentFeldKnown.DebitorenKontoNr);
					if (!string.IsNullOrWhiteSpace(kundenNr?.WertErmittelt))
					{
						parameters.Nummern = new List<string> { kundenNr.WertErmittelt };
						setted = true;
					}
				}
				if (searchUstId)
				{
					if (!string.IsNullOrWhiteSpace(this.Daten.ItemsStammdaten.ItemUStIdNummer?.Wert))
					{
						parameters.UStIdNummer = this.Daten.ItemsStammdaten.ItemUStIdNummer.Wert;
						setted = true;
					}
				}
				if (searchStNr)
				{
					if (!string.IsNullOrWhiteSpace(this.Daten.ItemsStammdaten.ItemSteuernummer?.Wert))
					{
						parameters.Steuernummer = this.Daten.ItemsStammdaten.ItemSteuernummer.Wert;
						setted = true;
					}
				}
				if (searchIBAN)
				{
					if (!string.IsNullOrWhiteSpace(this.Daten.ItemsStammdaten.ItemBankIBAN?.Wert))
					{
						parameters.IBAN = this.Daten.ItemsStammdaten.ItemBankIBAN.Wert;
						setted = true;
					}
				}
				// The name is built from last name and first name and trimmed; it is used only
				// when searchBez is requested and the result is not blank.
				var bezeichnung = (Common.Strings.AppendText(this.Daten.ItemsStammdaten.ItemNachname?.Wert ?? string.Empty, " ") + (this.Daten.ItemsStammdaten.ItemVorname?.Wert ?? string.Empty)).Trim();
				if (searchBez && !string.IsNullOrWhiteSpace(bezeichnung))
				{
					parameters.Bezeichnung = bezeichnung;
					setted = true;
				}
				// Kontotyp
				if (setted)
				{
					// Only the allowed account type stays included: Debitor excludes Kreditoren,
					// Kreditor excludes Debitoren, and any other type excludes both.
					parameters.ExcludeDebitoren = this.Daten.StammPersonenkontoAllowedTyp != KontenTypen.Debitor;
					parameters.ExcludeKreditoren = this.Daten.StammPersonenkontoAllowedTyp != KontenTypen.Kreditor;
				}
				// Ret
				if (!setted)
					return null;
				return parameters;
			}
			// Params
			var ret = new List<PersonenkontoSearchParameters>();
			// Order: the customer number key, used only for SkyMaster debtor invoices when the
			// Mandant enables the debtor key; then the number for any SkyMaster invoice; then the
			// tax and bank identifiers; then the name.
			if (IsSpecialDokument == TransferSpecialDokumentTypes.SkyMasterRechnung && this.Daten.StammPersonenkontoAllowedTyp == KontenTypen.Debitor && MainModel.Management.Mandant.SkymasterDebSchluessel)
			{
				var prms = create(true, false, false, false, false, false);
				if (prms != null) ret.Add(prms);
			}
			if (IsSpecialDokument == TransferSpecialDokumentTypes.SkyMasterRechnung)
			{
				var prms = create(false, true, false, false, false, false);
				if (prms != null) ret.Add(prms);
			}
			// UStId, Steuernummer and IBAN go together into one set rather than into separate
			// searches.
			var prms2 = create(false, false, true, true, true, false);
			if (prms2 != null) ret.Add(prms2);
			var prms3 = create(false, false, false, false, false, true);
			if (prms3 != null) ret.Add(prms3);
			return ret;
		}
		/// <summary>
		/// Lädt die Vorschläge welche zum jeweiligen Dokumententyp gehören
		/// </summary>
		/// <returns></returns>
		internal List<BuchungVorschlag> LoadBuchungvorschlaege()
		{
			if (IsDisposed)
				return new List<BuchungVorschlag>();
			// Only SkyMaster invoices and e-invoices that already have an account get proposals,
			// each from its own program; everything else gets an empty list.
			if (IsSpecialDokument == TransferSpecialDokumentTypes.SkyMasterRechnung && this.Daten.Konto != null)
				return this.MainModel.Management.LoadBuchungvorschlaege(this.Daten.Konto.Id, BuchungVorschlagPrograms.SkyMasterRechnung);
			if (IsSpecialDokument == TransferSpecialDokumentTypes.VallaliaERechnung && this.Daten.Konto != null)
				return this.MainModel.Management.LoadBuchungvorschlaege(this.Daten.Konto.Id, BuchungVorschlagPrograms.VallaliaERechnung);
			return new List<BuchungVorschlag>();
		}

		#endregion

		/// <summary>
		/// Lädt den Datensatz / Dokument.
		/// ACHTUNG: Wenn das Bild nicht geladen wurde, wird nichts ausgelöst!
		/// </summary>
		public void ReloadDatas()
		{
			// Nur wenn das Bild schon mal geladen wurde
			if (!HasThumbnail)
				return;
			// A disposed model, or one whose thumbnail is still being created, is left untouched.
			if (IsDisposed || IsBusyThumbnail)
				return;
			// Clear
			this.IsSpecialDokument = TransferSpecialDokumentTypes.None;
			this.transferFelderList.Clear();
			this.Daten.Clear();
			this.Daten.ClearKontoSearchResults();
			this.Daten.Konto = null;
			this.kAMInfoHistoryListLoaded = false;
			this.kAMInfoHistoryList.Clear();
			// Reset Thumbnail
			this.Thumbnail = null;
			this.OnShouldCreateThumbnail(EventArgs.Empty);
		}
		/// <summary>
		/// Holt die KAMInfoHistoryList in den Speicher
		/// </summary>
		internal void LoadKAMInfoHistoryList()
		{
			if (IsDisposed)
				return;
			kAMInfoHistoryList.Clear();
			// Management returns a dictionary keyed by document id. When this id has no entry, the
			// list stays empty but is still marked as loaded.
			if (this.MainModel.Management.LoadKAMInfoHistoryList(new[] { this.TransferDokument.Id }).TryGetValue(this.TransferDokument.Id, out var list))
			{
				// Newest assignments come first; each entry includes the assignment date.
				foreach (var kamInfo in list.OrderByDescending(x => x.ErstelltAm))
					kAMInfoHistoryList.Add(GetKAMInfo(kamInfo, true));
			}
			this.kAMInfoHistoryListLoaded = true;
			this.OnPropertyChanged(nameof(KAMInfoHistoryList));
			this.OnPropertyChanged(nameof(this.KAMInfoHistoryListLoaded));
		}
		/// <summary>
		/// KAM-Info als Text.
		/// </summary>
		/// <param name="kamInfo"></param>
		/// <returns></returns>
		private static string GetKAMInfo(TransferDokumentKAMInfo kamInfo, bool withErstelltAm)
		{
			if (kamInfo == null)
				return null;
			// The Verwendungszweck is parsed only when it is not blank; otherwise every clearing
			// line below resolves to empty through the null checks and is dropped.
			KamClearingTextStrukturiert kamClearingStrukturiert = null;
			if (!string.IsNullOrWhiteSpace(kamInfo.Verwendungszweck))
				kamClearingStrukturiert = new KamClearingTextStrukturiert(kamInfo.Verwendungszweck);
			// Each element becomes one line, and empty ones are filtered out. Amount and date
			// share a line separated by "  /  ", and either part is left out when it is zero or
			// MinValue. The single-space element is a spacer line before the assignment details
			// and appears only when a name or date follows.
			var text = new[]
				{
					kamInfo.KontoBezeichnung,
					string.Join("  /  ", new[] { kamInfo.Betrag != 0M ? string.Format("{0:N2} {1}", kamInfo.Betrag, kamInfo.SollHaben.GetAsStringKz()) : string.Empty, kamInfo.Datum != DateTime.MinValue ? string.Format("{0:dd.MM.yyyy}", kamInfo.Datum) : string.Empty }.Where(x => !string.IsNullOrWhiteSpace(x))),
					!string.IsNullOrWhiteSpace(kamClearingStrukturiert?.Name) ? "Name: " + kamClearingStrukturiert?.Name : string.Empty,
					!string.IsNullOrWhiteSpace(kamClearingStrukturiert?.Blz) ? "BLZ/BIC: " + kamClearingStrukturiert?.Blz : string.Empty,
					!string.IsNullOrWhiteSpace(kamClearingStrukturiert?.Kto) ? "KTO/IBAN: " + kamClearingStrukturiert?.Kto : string.Empty,
					!string.IsNullOrWhiteSpace(kamClearingStrukturiert?.Buchungskurztext) ? "Kurztext: " + kamClearingStrukturiert?.Buchungskurztext : string.Empty,
					!string.IsNullOrWhiteSpace(kamInfo.ErstelltVonPlaintext) || kamInfo.ErstelltAm != DateTime.MinValue ? " " : string.Empty,
					!string.IsNullOrWhiteSpace(kamInfo.ErstelltVonPlaintext) ? "Zugeordnet Von: " + kamInfo.ErstelltVonPlaintext : string.Empty,
					kamInfo.ErstelltAm != DateTime.MinValue ? $"Zugeordnet Am: {kamInfo.ErstelltAm:dd.MM.yyyy}" : string.Empty,
					kamInfo.Geloescht ? "(gelöschte KAM-Buchung)" : string.Empty,
				};
			// The filter uses IsNullOrEmpty rather than IsNullOrWhiteSpace, so the single-space
			// spacer survives as a blank-looking line.
			return string.Join(Environment.NewLine, text.Where(x => !string.IsNullOrEmpty(x)));
		}
		/// <summary>
		/// Löst ShouldCreateThumbnail aus.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnShouldCreateThumbnail(EventArgs e)
		{
			ShouldCreateThumbnail?.Invoke(this, e);
		}
		/// <summary>
		/// Default Property Change.
		/// </summary>
		internal void RaiseDefaultPropertyChanged()
		{
			// These are the properties whose values depend on the document or on IsExtern; they
			// are raised together whenever the document, or its Typ or KAMInfo, changes.
			this.OnPropertyChanged(nameof(this.TransferDokument));
			this.OnPropertyChanged(nameof(this.TransferTyp));
			this.OnPropertyChanged(nameof(this.DisplayTransferTyp));
			this.OnPropertyChanged(nameof(this.DisplayTransferTypExtended));
			this.OnPropertyChanged(nameof(this.AusVorprogramm));
			this.OnPropertyChanged(nameof(this.FileName));
			this.OnPropertyChanged(nameof(this.SkyMasterStapelId));
			this.OnPropertyChanged(nameof(this.KAMInfo));
			this.OnPropertyChanged(nameof(IsSpecialDokument));
			this.OnPropertyChanged(nameof(IsExtern));
			this.OnPropertyChanged(nameof(this.CanExternAssignDocument));
			this.OnPropertyChanged(nameof(this.DokumenteCommandWidth));
		}
		/// <summary>
		/// Property Changed TransferDokument
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TransferDokumentModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only Typ and KAMInfo changes are forwarded, because the other document properties
			// exposed here are not watched.
			if (string.Equals(e.PropertyName, nameof(TransferDokument.Typ)) || string.Equals(e.PropertyName, nameof(TransferDokument.KAMInfo)))
			{
				// A late event arriving after disposal is ignored.
				if (IsDisposed)
					return;
				this.RaiseDefaultPropertyChanged();
			}
		}
		// INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		// IDisposable
		public void Dispose()
		{
			// A repeated Dispose returns at once. Otherwise the model is first unlocked in
			// MainModel, then the document is cleared, which also detaches the handler. MainModel
			// is cleared last so later setters skip locking.
			if (IsDisposed)
				return;
			// Unlock
			MainModel?.Lock(new[] { this }, false);
			// Dispose
			this.TransferDokument = null;
			// Others
			this.MainModel = null;
			// Icon and thumbnail are cleared through their setters, so bindings are notified and
			// drop the images. Reading Thumbnail afterwards raises no request, because the model
			// is now disposed.
			this.Icon = null;
			this.Thumbnail = null;
		}
	}
}
