using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Maske.Dokumente.Views;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels
{
	/// <summary>
	/// Model of the window that adds documents to the pool by hand (not in the first commit;
	/// written from its caller TransferManualWindow): the files and stored documents dropped or
	/// chosen, each once.
	/// </summary>
	internal sealed class TransferManualModel : INotifyPropertyChanged, IDisposable
	{
		private readonly ObservableCollection<TransferManualDokumentModel> dokumente = new ObservableCollection<TransferManualDokumentModel>();
		private int isBusyDokumente;

		internal TransferManualModel(TransferManualWindow window, TransferMainModel mainModel)
		{
			this.Window = window ?? throw new ArgumentNullException(nameof(window));
			this.MainModel = mainModel ?? throw new ArgumentNullException(nameof(mainModel));
			this.Dokumente = new ReadOnlyObservableCollection<TransferManualDokumentModel>(this.dokumente);
		}

		internal TransferManualWindow Window { get; private set; }

		internal TransferMainModel MainModel { get; private set; }

		public ReadOnlyObservableCollection<TransferManualDokumentModel> Dokumente { get; }

		public bool IsDisposed => this.MainModel == null;

		/// <summary>
		/// Documents are being added.
		/// </summary>
		public bool IsBusyDokumente => this.isBusyDokumente > 0;

		/// <summary>
		/// Adds files (by path) or stored documents; a file or document already listed is skipped.
		/// </summary>
		internal void AddDokuments(IEnumerable<(string File, DokBase Dok)> files, TransferDokumentTyp transferTyp, bool deletable)
		{
			if (this.IsDisposed || files == null)
				return;
			this.isBusyDokumente++;
			this.OnPropertyChanged(nameof(this.IsBusyDokumente));
			try
			{
				foreach (var (file, dok) in files)
				{
					if (dok != null)
					{
						if (this.dokumente.Any(x => x.DokBase != null && x.DokBase.Id == dok.Id))
							continue;
						this.dokumente.Add(new TransferManualDokumentModel(string.Empty, dok.Dateiname, dok, transferTyp, true, deletable));
					}
					else if (!string.IsNullOrWhiteSpace(file))
					{
						if (this.dokumente.Any(x => string.Equals(x.FileName, file, StringComparison.OrdinalIgnoreCase)))
							continue;
						this.dokumente.Add(new TransferManualDokumentModel(file, file, null, transferTyp, true, deletable));
					}
				}
			}
			finally
			{
				this.isBusyDokumente--;
				this.OnPropertyChanged(nameof(this.IsBusyDokumente));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public void Dispose()
		{
			this.dokumente.Clear();
			this.MainModel = null;
			this.Window = null;
		}
	}
}
