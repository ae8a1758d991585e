/*
 * Holds the master-data fields of one transfer document entry, such as number, name, address, tax
 * numbers, bank and contact details, as string item models, and reports each replacement through
 * INotifyPropertyChanged. Unlike the booking row, every property here is internal for both get and
 * set, so only code in the same assembly can read or assign them, and there is no list of
 * sub-rows. Each setter compares by reference and raises PropertyChanged with its own name when a
 * different instance arrives.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items
{
	public sealed class TransferDokumentItemListModelStammdaten : INotifyPropertyChanged
	{
		/// <summary>
		/// All fields start as null; the empty constructor leaves filling them to the setters.
		/// </summary>
		private TransferDokumentItemModel<string> itemNummer;
		private TransferDokumentItemModel<string> itemVorname;
		private TransferDokumentItemModel<string> itemNachname;
		private TransferDokumentItemModel<string> itemBrancheBeruf;
		private TransferDokumentItemModel<string> itemAnschriftStrasse;
		private TransferDokumentItemModel<string> itemAnschriftStrasseHNr;
		private TransferDokumentItemModel<string> itemAnschriftStrasseHNrZusatz;
		private TransferDokumentItemModel<string> itemAnschriftPlz;
		private TransferDokumentItemModel<string> itemAnschriftOrt;
		private TransferDokumentItemModel<string> itemAnschriftLand;
		private TransferDokumentItemModel<string> itemSteuernummer;
		private TransferDokumentItemModel<string> itemUStIdNummer;
		private TransferDokumentItemModel<string> itemBankKontoNr;
		private TransferDokumentItemModel<string> itemBankBLZ;
		private TransferDokumentItemModel<string> itemBankIBAN;
		private TransferDokumentItemModel<string> itemBankBIC;
		private TransferDokumentItemModel<string> itemBankName;
		private TransferDokumentItemModel<string> itemKontaktTelefon;
		private TransferDokumentItemModel<string> itemKontaktMail;
		private TransferDokumentItemModel<string> itemKontaktFax;

		/// <summary>
		/// Internal, so instances are made only within the assembly; the constructor sets nothing.
		/// </summary>
		internal TransferDokumentItemListModelStammdaten()
		{}

		internal TransferDokumentItemModel<string> ItemNummer
		{
			get => itemNummer;
			set
			{
				// Only a different instance counts as a change: assigning the object already held,
				// or null over null, raises nothing, while two distinct models with equal content
				// still raise the event.
				if (!ReferenceEquals(itemNummer, value))
				{
					itemNummer = value;
					// The compiler passes ItemNummer as the name, which matches the property that
					// changed.
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemVorname
		{
			// The getter hands out the stored model itself, so changes made inside that model do
			// not pass through this class and raise none of its events.
			get => itemVorname;
			set
			{
				if (!ReferenceEquals(itemVorname, value))
				{
					itemVorname = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemNachname
		{
			get => itemNachname;
			set
			{
				// Null is accepted: assigning it over a held model clears the field and raises
				// PropertyChanged.
				if (!ReferenceEquals(itemNachname, value))
				{
					itemNachname = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemBrancheBeruf
		{
			get => itemBrancheBeruf;
			set
			{
				if (!ReferenceEquals(itemBrancheBeruf, value))
				{
					itemBrancheBeruf = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemAnschriftStrasse
		{
			get => itemAnschriftStrasse;
			set
			{
				if (!ReferenceEquals(itemAnschriftStrasse, value))
				{
					itemAnschriftStrasse = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemAnschriftStrasseHNr
		{
			get => itemAnschriftStrasseHNr;
			set
			{
				// Setting several fields in a row fires one PropertyChanged per field, in
				// assignment order, and nothing groups these events together.
				if (!ReferenceEquals(itemAnschriftStrasseHNr, value))
				{
					itemAnschriftStrasseHNr = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemAnschriftStrasseHNrZusatz
		{
			get => itemAnschriftStrasseHNrZusatz;
			set
			{
				if (!ReferenceEquals(itemAnschriftStrasseHNrZusatz, value))
				{
					itemAnschriftStrasseHNrZusatz = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemAnschriftPlz
		{
			get => itemAnschriftPlz;
			set
			{
				if (!ReferenceEquals(itemAnschriftPlz, value))
				{
					itemAnschriftPlz = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemAnschriftOrt
		{
			get => itemAnschriftOrt;
			set
			{
				if (!ReferenceEquals(itemAnschriftOrt, value))
				{
					itemAnschriftOrt = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemAnschriftLand
		{
			get => itemAnschriftLand;
			set
			{
				if (!ReferenceEquals(itemAnschriftLand, value))
				{
					itemAnschriftLand = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemSteuernummer
		{
			get => itemSteuernummer;
			set
			{
				if (!ReferenceEquals(itemSteuernummer, value))
				{
					itemSteuernummer = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemUStIdNummer
		{
			get => itemUStIdNummer;
			set
			{
				if (!ReferenceEquals(itemUStIdNummer, value))
				{
					itemUStIdNummer = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemBankKontoNr
		{
			get => itemBankKontoNr;
			set
			{
				if (!ReferenceEquals(itemBankKontoNr, value))
				{
					itemBankKontoNr = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemBankBLZ
		{
			get => itemBankBLZ;
			set
			{
				if (!ReferenceEquals(itemBankBLZ, value))
				{
					itemBankBLZ = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemBankIBAN
		{
			get => itemBankIBAN;
			set
			{
				if (!ReferenceEquals(itemBankIBAN, value))
				{
					itemBankIBAN = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemBankBIC
		{
			get => itemBankBIC;
			set
			{
				if (!ReferenceEquals(itemBankBIC, value))
				{
					itemBankBIC = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemBankName
		{
			get => itemBankName;
			set
			{
				if (!ReferenceEquals(itemBankName, value))
				{
					itemBankName = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemKontaktTelefon
		{
			get => itemKontaktTelefon;
			set
			{
				if (!ReferenceEquals(itemKontaktTelefon, value))
				{
					itemKontaktTelefon = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemKontaktMail
		{
			get => itemKontaktMail;
			set
			{
				if (!ReferenceEquals(itemKontaktMail, value))
				{
					itemKontaktMail = value;
					this.OnPropertyChanged();
				}
			}
		}
		internal TransferDokumentItemModel<string> ItemKontaktFax
		{
			get => itemKontaktFax;
			set
			{
				if (!ReferenceEquals(itemKontaktFax, value))
				{
					itemKontaktFax = value;
					this.OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Subscribers receive this object as sender, along with the name of the one property that
		/// was replaced.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// With no subscriber attached the call does nothing; the event is read once, so a
			// handler detached in between does not lead to a call on null.
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
