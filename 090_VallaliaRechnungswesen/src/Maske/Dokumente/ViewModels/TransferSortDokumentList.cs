using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels
{
	/// <summary>
	/// Stellt den Sortierstatus des Dokumente KAM Übergabelistenformulars zur Verfügung.
	/// </summary>
	internal sealed class TransferSortDokumentList : INotifyPropertyChanged
	{
		/// <summary>
		/// A counter rather than a flag, so enabling and disabling can nest. Events fire while it
		/// is above zero.
		/// </summary>
		private int raisePropertyChanged;
		private bool listDescend;
		private bool isActiveOrderByDatum;

		/// <summary>
		/// Initialisiert eine Instanz der <see cref="TransferSortDokumentList"/> Klasse.
		/// </summary>
		internal TransferSortDokumentList()
		{
			// Starts at 1, so notifications are on by default.
			RaisePropertyChanged = true;
		}

		/// <summary>
		/// Die Sortiererklärung im Sortierinformationsblock.
		/// </summary>
		public string InfoText
		{
			get => IsActiveOrderByDatum ? "Sortierung nach Datum " + (ListDescend ? "(absteigend)" : "(aufsteigend)") : "Sortierung " + (ListDescend ? "(absteigend)" : "(aufsteigend)");
		}

		/// <summary>
		/// Erhält oder legt fest, ob die Liste absteigend sortiert werden soll.
		/// </summary>
		public bool ListDescend
		{
			get => listDescend;
			set
			{
				if (listDescend != value)
				{
					listDescend = value;
					OnPropertyChanged(nameof(ListDescend));
					// InfoText has no setter, so it must be announced whenever one of its inputs
					// changes.
					OnPropertyChanged(nameof(InfoText));
				}
			}
		}

		/// <summary>
		/// Erhält oder legt fest, ob eine der datumsbezogenen Sortierroutinen aktiv ist.
		/// </summary>
		public bool IsActiveOrderByDatum
		{
			get => isActiveOrderByDatum;
			set
			{
				if (isActiveOrderByDatum != value)
				{
					isActiveOrderByDatum = value;
					OnPropertyChanged(nameof(IsActiveOrderByDatum));
					OnPropertyChanged(nameof(InfoText));
				}
			}
		}
		/// <summary>
		/// Erhält oder legt fest, ob der <see cref="E:PropertyChanged"/> Ereignis ausgelöst werden soll.
		/// </summary>
		public bool RaisePropertyChanged
		{
			get => raisePropertyChanged > 0;
			set
			{
				// True adds one, and false subtracts one but never goes below zero. Example: 1
				// after construction; false gives 0 and silences events; another false keeps 0;
				// true restores 1.
				if (value || raisePropertyChanged > 0)
				{
					raisePropertyChanged += value ? 1 : -1;
					// Raised after the change, so switching down to 0 sends no notice of its own.
					OnPropertyChanged(nameof(RaisePropertyChanged));
				}
			}
		}

		/// <summary>
		/// Löst den <see cref="E:PropertyChanged"/> Ereignis aus.
		/// </summary>
		/// <param name="propertyName">Name der Eigenschaft, die deren Wert geändert hat.</param>
		internal void OnPropertyChanged(string propertyName)
		{
			if (RaisePropertyChanged)
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
	}
}
