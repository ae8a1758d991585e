/*
 * Holds one booking row of a transfer document for a view, with one TransferDokumentItemModel per
 * booking field, and tells bound views about changes through INotifyPropertyChanged. Code in the
 * same assembly fills the row by assigning item models to the internal setters, and each setter
 * raises PropertyChanged only when a different instance is assigned. A row can own sub-bookings:
 * CreateTeilbuchung builds them as further instances of the same class flagged with IsTeilbuchung
 * and keeps them in a private list that is exposed read-only. ClearTeilbuchungen empties that
 * list, and both methods also announce Teilbuchungen as changed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items
{
	public sealed class TransferDokumentItemListModelBuchung : INotifyPropertyChanged
	{
		/// <summary>
		/// The constructor fills none of these fields, so each stays null until its setter is
		/// called, and readers must expect null.
		/// </summary>
		private TransferDokumentItemModel<long?> itemKontenplan;
		private TransferDokumentItemModel<string> itemKonto;
		private TransferDokumentItemModel<string> itemGegenkonto;
		private TransferDokumentItemModel<string> itemBelegNr;
		private TransferDokumentItemModel<string> itemBelegNr2;
		private TransferDokumentItemModel<DateTime?> itemBelegDatum;
		private TransferDokumentItemModel<decimal?> itemBetrag;
		private TransferDokumentItemModel<Vallalia.SollHabenKennzeichen?> itemSollHaben;
		private TransferDokumentItemModel<DateTime?> itemFaelligDatum;
		private TransferDokumentItemModel<string> itemBelegtext;
		private TransferDokumentItemModel<string> itemKommentar;
		private TransferDokumentItemModel<long?> itemKostenstelle;
		private TransferDokumentItemModel<long?> itemKostentraeger;
		private TransferDokumentItemModel<long?> itemSteuerschluessel;
		private TransferDokumentItemModel<decimal?> itemSkontobetrag;
		private TransferDokumentItemModel<DateTime?> itemLeistungsdatum;
		private TransferDokumentItemModel<DateTime?> itemRechnungseingang;
		private TransferDokumentItemModel<bool?> itemOPOSZahlungsperre;

		/// <summary>
		/// This is the backing list for Teilbuchungen; only CreateTeilbuchung and
		/// ClearTeilbuchungen change it, so outside code cannot add or remove sub-bookings through
		/// the read-only view.
		/// </summary>
		private readonly ObservableCollection<TransferDokumentItemListModelBuchung> teilbuchungen;
		internal TransferDokumentItemListModelBuchung()
		{
			// The wrapper built next holds this same list, so items added later appear through
			// Teilbuchungen without the property value being replaced.
			teilbuchungen = new ObservableCollection<TransferDokumentItemListModelBuchung>();
			Teilbuchungen = new ReadOnlyObservableCollection<TransferDokumentItemListModelBuchung>(teilbuchungen);
		}

		/// <summary>
		/// Set to true only inside CreateTeilbuchung; a row made by calling the constructor
		/// directly keeps false.
		/// </summary>
		public bool IsTeilbuchung { get; private set; }
		public ReadOnlyObservableCollection<TransferDokumentItemListModelBuchung> Teilbuchungen { get; }

		public TransferDokumentItemModel<long?> ItemKontenplan
		{
			get => itemKontenplan;
			internal set
			{
				// The check is by reference, so assigning the instance already held, or null when
				// the field is already null, raises nothing, while a different instance with equal
				// content still raises PropertyChanged. Every setter below follows the same rule.
				if (!ReferenceEquals(itemKontenplan, value))
				{
					itemKontenplan = value;
					// CallerMemberName fills in the property name, here ItemKontenplan, so the
					// call needs no argument.
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<string> ItemKonto
		{
			get => itemKonto;
			internal set
			{
				if (!ReferenceEquals(itemKonto, value))
				{
					itemKonto = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<string> ItemGegenkonto
		{
			get => itemGegenkonto;
			internal set
			{
				if (!ReferenceEquals(itemGegenkonto, value))
				{
					itemGegenkonto = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<string> ItemBelegNr
		{
			get => itemBelegNr;
			internal set
			{
				if (!ReferenceEquals(itemBelegNr, value))
				{
					itemBelegNr = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<string> ItemBelegNr2
		{
			get => itemBelegNr2;
			internal set
			{
				if (!ReferenceEquals(itemBelegNr2, value))
				{
					itemBelegNr2 = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<DateTime?> ItemBelegDatum
		{
			get => itemBelegDatum;
			internal set
			{
				if (!ReferenceEquals(itemBelegDatum, value))
				{
					itemBelegDatum = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<decimal?> ItemBetrag
		{
			get => itemBetrag;
			internal set
			{
				if (!ReferenceEquals(itemBetrag, value))
				{
					itemBetrag = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<Vallalia.SollHabenKennzeichen?> ItemSollHaben
		{
			get => itemSollHaben;
			internal set
			{
				if (!ReferenceEquals(itemSollHaben, value))
				{
					itemSollHaben = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<DateTime?> ItemFaelligDatum
		{
			get => itemFaelligDatum;
			internal set
			{
				if (!ReferenceEquals(itemFaelligDatum, value))
				{
					itemFaelligDatum = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<string> ItemBelegtext
		{
			get => itemBelegtext;
			internal set
			{
				if (!ReferenceEquals(itemBelegtext, value))
				{
					itemBelegtext = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<string> ItemKommentar
		{
			get => itemKommentar;
			internal set
			{
				if (!ReferenceEquals(itemKommentar, value))
				{
					itemKommentar = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<long?> ItemKostenstelle
		{
			get => itemKostenstelle;
			internal set
			{
				if (!ReferenceEquals(itemKostenstelle, value))
				{
					itemKostenstelle = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<long?> ItemKostentraeger
		{
			get => itemKostentraeger;
			internal set
			{
				if (!ReferenceEquals(itemKostentraeger, value))
				{
					itemKostentraeger = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<long?> ItemSteuerschluessel
		{
			get => itemSteuerschluessel;
			internal set
			{
				if (!ReferenceEquals(itemSteuerschluessel, value))
				{
					itemSteuerschluessel = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<decimal?> ItemSkontobetrag
		{
			get => itemSkontobetrag;
			internal set
			{
				if (!ReferenceEquals(itemSkontobetrag, value))
				{
					itemSkontobetrag = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<DateTime?> ItemLeistungsdatum
		{
			get => itemLeistungsdatum;
			internal set
			{
				if (!ReferenceEquals(itemLeistungsdatum, value))
				{
					itemLeistungsdatum = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<DateTime?> ItemRechnungseingang
		{
			get => itemRechnungseingang;
			internal set
			{
				if (!ReferenceEquals(itemRechnungseingang, value))
				{
					itemRechnungseingang = value;
					this.OnPropertyChanged();
				}
			}
		}
		public TransferDokumentItemModel<bool?> ItemOPOSZahlungsperre
		{
			get => itemOPOSZahlungsperre;
			internal set
			{
				if (!ReferenceEquals(itemOPOSZahlungsperre, value))
				{
					itemOPOSZahlungsperre = value;
					this.OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Creates an empty sub-booking with IsTeilbuchung set, appends it at the end of the list
		/// and returns it so the caller can fill its item models; the new row gets its own empty
		/// Teilbuchungen list.
		/// </summary>
		internal TransferDokumentItemListModelBuchung CreateTeilbuchung()
		{
			var teilbuchung = new TransferDokumentItemListModelBuchung
			{
				IsTeilbuchung = true
			};
			// Adding raises CollectionChanged, which the read-only wrapper passes on to views
			// bound to the items.
			teilbuchungen.Add(teilbuchung);
			// The property still returns the same wrapper object; this notice makes bindings that
			// watch the property re-read it, on top of the collection's own change events.
			this.OnPropertyChanged(nameof(Teilbuchungen));
			return teilbuchung;
		}
		internal void ClearTeilbuchungen()
		{
			// Clearing a list that is already empty is allowed, and the property notice below is
			// raised either way.
			teilbuchungen.Clear();
			this.OnPropertyChanged(nameof(Teilbuchungen));
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises PropertyChanged with the given name, or does nothing when no handler is attached;
		/// the null-conditional call reads the event once, so a handler removed between check and
		/// call does not cause a NullReferenceException.
		/// </summary>
		private void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
