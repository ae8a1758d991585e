using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Vallalia.Data;
using Vallalia.ExtractZugFerd;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items
{
	/// <summary>
	/// The data read from one transfer document (not in the first commit; written from its callers
	/// TransferDokumentModel and TransferDokumentDatenWindow): the master data of the business
	/// partner, the kind of person account it belongs to, the chosen account and the account search hits.
	/// </summary>
	public sealed class TransferDokumentItemListModel : INotifyPropertyChanged
	{
		private readonly TransferDokumentModel dokument;
		private readonly List<ISearchResult> kontenSearchResults = new List<ISearchResult>();
		private ISearchResult konto;
		private KontenTypen stammPersonenkontoAllowedTyp = KontenTypen.Sachkonto;
		private bool isEditable;
		private Personenkonto stammPersonenkonto;

		internal TransferDokumentItemListModel(TransferDokumentModel dokument)
		{
			this.dokument = dokument ?? throw new ArgumentNullException(nameof(dokument));
			this.ItemsStammdaten = new TransferDokumentItemListModelStammdaten();
			this.KontenSearchResults = new ReadOnlyCollection<ISearchResult>(this.kontenSearchResults);
		}

		/// <summary>
		/// Master data of the business partner read from the document.
		/// </summary>
		internal TransferDokumentItemListModelStammdaten ItemsStammdaten { get; }

		/// <summary>
		/// The kind of person account the document belongs to; Sachkonto while none is known, which
		/// leaves debtors and creditors out of the account search.
		/// </summary>
		public KontenTypen StammPersonenkontoAllowedTyp
		{
			get => this.stammPersonenkontoAllowedTyp;
			private set { if (this.stammPersonenkontoAllowedTyp != value) { this.stammPersonenkontoAllowedTyp = value; this.OnPropertyChanged(); } }
		}

		/// <summary>
		/// The account chosen for the document.
		/// </summary>
		public ISearchResult Konto
		{
			get => this.konto;
			set { if (!ReferenceEquals(this.konto, value)) { this.konto = value; this.OnPropertyChanged(); } }
		}

		/// <summary>
		/// Accounts found for the document.
		/// </summary>
		public ReadOnlyCollection<ISearchResult> KontenSearchResults { get; }

		public bool IsEditable
		{
			get => this.isEditable;
			set { if (this.isEditable != value) { this.isEditable = value; this.OnPropertyChanged(); } }
		}

		/// <summary>
		/// The master record of the chosen person account (or a new one being entered).
		/// </summary>
		public Personenkonto StammPersonenkonto
		{
			get => this.stammPersonenkonto;
			set { if (!ReferenceEquals(this.stammPersonenkonto, value)) { this.stammPersonenkonto = value; this.OnPropertyChanged(); } }
		}

		/// <summary>
		/// Loads the master record of the account (none without an account); done runs afterwards.
		/// </summary>
		internal void LoadStammPersonenkonto(System.Windows.Window owner, ISearchResult konto, Action done)
		{
			try
			{
				this.StammPersonenkonto = konto == null || konto.Id <= 0 ? null : this.dokument.MainModel.Management.LoadPersonenkonto(konto.Id);
			}
			catch (Exception ex)
			{
				Vallalia.Common.ExceptionHandler.Show(ex);
				this.StammPersonenkonto = null;
			}
			done?.Invoke();
		}

		/// <summary>
		/// Saves the master record being edited. A new account whose number exists already is refused.
		/// The saved account is added to the search hits and handed to saved.
		/// </summary>
		internal void SavePersonenkonto(System.Windows.Window owner, Action<Personenkonto> saved)
		{
			var konto = this.StammPersonenkonto;
			if (konto == null || !this.IsEditable)
				return;
			var management = this.dokument.MainModel.Management;
			if (konto.Id <= 0 && management.ExistsKontonummer(konto.Nummer))
			{
				System.Windows.MessageBox.Show(owner, $"Die Kontonummer {konto.Nummer} ist bereits vergeben.", "Speichern nicht möglich", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
				return;
			}
			try
			{
				konto = management.SavePersonenkonto(konto);
			}
			catch (Exception ex)
			{
				Vallalia.Common.ExceptionHandler.Show(ex);
				return;
			}
			this.StammPersonenkonto = konto;
			this.IsEditable = false;
			this.AddKontoSearchResult(new PersonenkontoSearchResult(konto.Id, konto.Nummer, konto.BezeichnungFibu, konto.Typ, 0));
			saved?.Invoke(konto);
		}

		internal void AddKontoSearchResult(ISearchResult result)
		{
			// An account is listed once.
			if (result == null || this.kontenSearchResults.Any(x => x.Id == result.Id))
				return;
			this.kontenSearchResults.Add(result);
			this.OnPropertyChanged(nameof(this.KontenSearchResults));
		}

		internal void ClearKontoSearchResults()
		{
			this.kontenSearchResults.Clear();
			this.OnPropertyChanged(nameof(this.KontenSearchResults));
		}

		/// <summary>
		/// Empties the master data read from the document.
		/// </summary>
		internal void Clear()
		{
			var s = this.ItemsStammdaten;
			s.ItemNummer = s.ItemVorname = s.ItemNachname = s.ItemBrancheBeruf = null;
			s.ItemAnschriftStrasse = s.ItemAnschriftStrasseHNr = s.ItemAnschriftStrasseHNrZusatz = null;
			s.ItemAnschriftPlz = s.ItemAnschriftOrt = s.ItemAnschriftLand = null;
			s.ItemSteuernummer = s.ItemUStIdNummer = null;
			s.ItemBankKontoNr = s.ItemBankBLZ = s.ItemBankIBAN = s.ItemBankBIC = s.ItemBankName = null;
			s.ItemKontaktTelefon = s.ItemKontaktMail = s.ItemKontaktFax = null;
			this.StammPersonenkontoAllowedTyp = KontenTypen.Sachkonto;
		}

		/// <summary>
		/// Data of a ZUGFeRD invoice: the seller is the business partner.
		/// </summary>
		internal void SetDatenZugFerd(Rechnungsdaten daten)
		{
			this.Clear();
			var s = this.ItemsStammdaten;
			s.ItemNachname = Item("Name", daten.Verkaeufer);
			s.ItemUStIdNummer = Item("USt-IdNr.", daten.VerkaeuferUStIdNr);
			s.ItemBankIBAN = Item("IBAN", daten.Iban);
			// guess: an invoice received as ZUGFeRD is booked on a creditor
			this.StammPersonenkontoAllowedTyp = KontenTypen.Kreditor;
		}

		/// <summary>
		/// Data of a SkyMaster document: its fields; debtor or creditor by the SkyMaster kind.
		/// </summary>
		internal void SetDatenSkyMaster()
		{
			this.SetDatenFelder();
			switch (this.dokument.TransferDokument.SkyMasterArt)
			{
				case TransferDokumentSkyMasterArt.Debitorrechnung: this.StammPersonenkontoAllowedTyp = KontenTypen.Debitor; break;
				case TransferDokumentSkyMasterArt.Kreditorrechnung: this.StammPersonenkontoAllowedTyp = KontenTypen.Kreditor; break;
			}
		}

		/// <summary>
		/// Data of a workflow invoice: its fields; debtor or creditor by the workflow type.
		/// </summary>
		internal void SetDatenWorkflow()
		{
			this.SetDatenFelder();
			switch (this.dokument.TransferDokument.Typ)
			{
				case TransferDokumentTyp.Workflow_Debitorrechnung: this.StammPersonenkontoAllowedTyp = KontenTypen.Debitor; break;
				case TransferDokumentTyp.Workflow_Kreditorrechnung: this.StammPersonenkontoAllowedTyp = KontenTypen.Kreditor; break;
			}
		}

		/// <summary>
		/// Data of a vallalia.e-rechnung document: its fields.
		/// </summary>
		internal void SetDatenVallaliaERechnung()
		{
			this.SetDatenFelder();
			// guess: a received e-invoice is booked on a creditor
			this.StammPersonenkontoAllowedTyp = KontenTypen.Kreditor;
		}

		/// <summary>
		/// Takes the master data from the document's known fields.
		/// </summary>
		private void SetDatenFelder()
		{
			this.Clear();
			var felder = this.dokument.TransferFelder;
			TransferDokumentItemModel<string> feld(TransferDokumentFeldKnown known, string title)
			{
				var f = felder.FirstOrDefault(x => x.FeldKnown == known && !string.IsNullOrWhiteSpace(x.WertErmittelt));
				return f == null ? null : Item(title, f.WertErmittelt);
			}
			var s = this.ItemsStammdaten;
			s.ItemNachname = feld(TransferDokumentFeldKnown.Name, "Name");
			s.ItemVorname = feld(TransferDokumentFeldKnown.Vorname, "Vorname");
			s.ItemBrancheBeruf = feld(TransferDokumentFeldKnown.BrancheBeruf, "Branche/Beruf");
			s.ItemAnschriftStrasse = feld(TransferDokumentFeldKnown.Strasse, "Straße");
			s.ItemAnschriftPlz = feld(TransferDokumentFeldKnown.Postleitzahl, "PLZ");
			s.ItemAnschriftOrt = feld(TransferDokumentFeldKnown.Ort, "Ort");
			s.ItemAnschriftLand = feld(TransferDokumentFeldKnown.Land, "Land");
			s.ItemSteuernummer = feld(TransferDokumentFeldKnown.Steuernummer, "Steuernummer");
			s.ItemUStIdNummer = feld(TransferDokumentFeldKnown.UStId, "USt-IdNr.");
			s.ItemBankKontoNr = feld(TransferDokumentFeldKnown.BankKontoNr, "Kontonummer");
			s.ItemBankBLZ = feld(TransferDokumentFeldKnown.BankBlz, "BLZ");
			s.ItemKontaktTelefon = feld(TransferDokumentFeldKnown.Telefon, "Telefon");
			s.ItemKontaktFax = feld(TransferDokumentFeldKnown.Fax, "Fax");
		}

		private static TransferDokumentItemModel<string> Item(string title, string wert)
		{
			if (string.IsNullOrWhiteSpace(wert))
				return null;
			return new TransferDokumentItemModelString { Title = title, Wert = wert.Trim(), IsReadOnly = true };
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
