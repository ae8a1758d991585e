using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Maske.Dokumente.Views;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels
{
	/// <summary>
	/// Model of the document pool window (not in the first commit; written from its callers
	/// TransferMainWindow, TransferDokumentModel and TransferManualWindow): the loaded documents,
	/// the part of them that the type filter and the sort order put in view, the selected document,
	/// the locks on documents in use and a limited use of the pool.
	/// </summary>
	public sealed class TransferMainModel : INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
	{
		private readonly TransferMainWindow window;
		private readonly List<TransferDokumentModel> dokumente = new List<TransferDokumentModel>();
		private readonly List<TransferDokumentModel> dokumenteInView = new List<TransferDokumentModel>();
		private readonly ReadOnlyCollection<TransferDokumentModel> dokumenteInViewReadOnly;
		private TransferDokumentModel selectedDokument;
		private TransferDokumentLimitedUse limitedUse;
		private int isLoadingDokumente;
		private int lfdNr;

		internal TransferMainModel(TransferMainWindow window, ITransferDokumentManagement management)
		{
			this.window = window ?? throw new ArgumentNullException(nameof(window));
			this.Management = management ?? throw new ArgumentNullException(nameof(management));
			this.dokumenteInViewReadOnly = new ReadOnlyCollection<TransferDokumentModel>(this.dokumenteInView);
			this.FilterDokumente = new TransferFilterDokumentList(management.ExternalKAM != null);
			this.SortDokumente = new TransferSortDokumentList();
			this.FilterDokumente.PropertyChanged += this.FilterOrSort_PropertyChanged;
			this.SortDokumente.PropertyChanged += this.FilterOrSort_PropertyChanged;
			// The pool is filled once the window is shown; the first document is selected.
			this.window.Loaded += this.Window_Loaded;
		}

		public ITransferDokumentManagement Management { get; }

		public bool IsDisposed { get; private set; }

		internal TransferFilterDokumentList FilterDokumente { get; }

		internal TransferSortDokumentList SortDokumente { get; }

		internal bool IsLoadingDokumenteInternal => this.isLoadingDokumente > 0;

		/// <summary>
		/// The limited use in force, or null.
		/// </summary>
		public TransferDokumentLimitedUse LimitedUse
		{
			get => this.limitedUse;
			private set { if (this.limitedUse != value) { this.OnPropertyChanging(); this.limitedUse = value; this.OnPropertyChanged(); } }
		}

		/// <summary>
		/// The selected document. It is locked while selected; the one left is released unless it
		/// is booked together with others.
		/// </summary>
		public TransferDokumentModel SelectedDokument
		{
			get => this.selectedDokument;
			set
			{
				if (this.selectedDokument == value)
					return;
				this.OnPropertyChanging();
				var old = this.selectedDokument;
				this.selectedDokument = value;
				if (old != null && !old.IsDisposed && !old.TogetherInOneBooking)
					this.Lock(new[] { old }, false);
				if (value != null && !value.IsDisposed)
					this.Lock(new[] { value }, true);
				this.OnPropertyChanged();
				this.SelectedDocumentChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised after each load of the documents.
		/// </summary>
		public event EventHandler LoadedDocuments;

		public event EventHandler SelectedDocumentChanged;

		/// <summary>
		/// The documents the filter lets through, in sort order. The collection stays the same
		/// object: it shows each later refresh.
		/// </summary>
		internal ReadOnlyCollection<TransferDokumentModel> GetDokumenteInView()
		{
			return this.dokumenteInViewReadOnly;
		}

		/// <summary>
		/// The selected document first, then the documents in view booked together with it.
		/// Empty when nothing is selected.
		/// </summary>
		internal TransferDokumentModel[] GetSelectedDokumentWithTogetherInOne()
		{
			var selected = this.SelectedDokument;
			if (selected == null || selected.IsDisposed)
				return new TransferDokumentModel[0];
			return new[] { selected }.Concat(this.dokumenteInView.Where(x => x != selected && !x.IsDisposed && x.TogetherInOneBooking)).ToArray();
		}

		/// <summary>
		/// Whether the documents can be used for the action; whyNot tells why not (shown to the
		/// user with showMsg).
		/// </summary>
		internal bool GetIsDokumentUseable(TransferDocumentUseableTypes useableTyp, TransferDokumentModel[] doks, string infoText, bool showMsg, out string whyNot)
		{
			whyNot = null;
			if (this.LimitedUse != null)
				whyNot = this.LimitedUse.InfoText;
			else if (doks == null || doks.Length == 0)
				whyNot = "Kein Dokument ausgewählt.";
			else if (doks.Any(x => x.IsDisposed))
				whyNot = "Das Dokument ist nicht mehr vorhanden.";
			else if (doks.FirstOrDefault(x => x.IsLocked) is TransferDokumentModel locked)
				whyNot = string.IsNullOrEmpty(locked.LockedText) ? $"Das Dokument {locked.FileName} ist gesperrt." : locked.LockedText;
			if (whyNot == null)
				return true;
			if (showMsg)
				System.Windows.MessageBox.Show(this.window, (string.IsNullOrEmpty(infoText) ? string.Empty : infoText + Environment.NewLine) + whyNot, "Hinweis", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
			return false;
		}

		/// <summary>
		/// Starts a limited use, unless one is in force: then null is returned and existing is that one.
		/// </summary>
		internal TransferDokumentLimitedUse CreateLimitedUse(string infoText, out TransferDokumentLimitedUse existing)
		{
			existing = this.LimitedUse;
			if (existing != null)
				return null;
			this.LimitedUse = new TransferDokumentLimitedUse(infoText, x =>
			{
				if (this.LimitedUse == x)
					this.LimitedUse = null;
			});
			return this.LimitedUse;
		}

		/// <summary>
		/// Locks (or releases) the documents for this user. A document another user holds is marked
		/// IsLocked with the reason as its text.
		/// </summary>
		internal void Lock(TransferDokumentModel[] doks, bool setLock)
		{
			var list = doks?.Where(x => x != null && !x.IsDisposed).ToList() ?? new List<TransferDokumentModel>();
			if (list.Count == 0)
				return;
			if (!setLock)
			{
				this.Management.ReleaseLock(list.Select(x => x.TransferDokument.Id));
				return;
			}
			var result = this.Management.SetLock(list.Select(x => x.TransferDokument), out var problems);
			foreach (var dok in list)
			{
				var ok = result == null || !result.TryGetValue(dok.TransferDokument.Id, out var locked) || locked;
				dok.IsLocked = !ok;
				dok.LockedText = ok ? null : (problems != null && problems.TryGetValue(dok.TransferDokument.Id, out var text) ? text : null);
			}
		}

		/// <summary>
		/// Loads the documents again. A document loaded before keeps its model (and so its state);
		/// the models of documents gone are disposed. selectFirst selects the first document in view
		/// when none is selected. afterLoad runs when the load is done.
		/// </summary>
		internal void LoadDokumente(bool selectFirst, Action afterLoad)
		{
			if (this.IsDisposed)
				return;
			this.isLoadingDokumente++;
			try
			{
				var loaded = this.Management.LoadDokumente() ?? new List<TransferDokument>();
				var old = this.dokumente.ToDictionary(x => x.TransferDokument.Id);
				this.dokumente.Clear();
				foreach (var dok in loaded)
				{
					if (old.TryGetValue(dok.Id, out var model))
					{
						old.Remove(dok.Id);
						model.TransferDokument = dok;
					}
					else
						model = new TransferDokumentModel(this, dok, ++this.lfdNr);
					this.dokumente.Add(model);
				}
				if (old.Values.Contains(this.SelectedDokument))
					this.SelectedDokument = null;
				foreach (var gone in old.Values)
					gone.Dispose();
				this.RefreshView();
			}
			finally
			{
				this.isLoadingDokumente--;
			}
			if (selectFirst && this.SelectedDokument == null && this.dokumenteInView.Count > 0)
				this.SelectedDokument = this.dokumenteInView[0];
			this.LoadedDocuments?.Invoke(this, EventArgs.Empty);
			afterLoad?.Invoke();
		}

		/// <summary>
		/// Adds documents handed to the pool; one already there is not added again.
		/// </summary>
		internal void AddDokuments(params TransferDokument[] transferDokumente)
		{
			if (this.IsDisposed || transferDokumente == null)
				return;
			foreach (var dok in transferDokumente.Where(x => x != null))
			{
				if (this.dokumente.Any(x => x.TransferDokument.Id == dok.Id))
					continue;
				this.dokumente.Add(new TransferDokumentModel(this, dok, ++this.lfdNr));
			}
			this.RefreshView();
		}

		/// <summary>
		/// Takes documents out of the pool (their models are disposed); the window closes when the
		/// pool is then empty and closeWindowIfEmptyList is set.
		/// </summary>
		internal void RemoveDokuments(bool closeWindowIfEmptyList, params TransferDokumentModel[] doks)
		{
			if (this.IsDisposed || doks == null)
				return;
			foreach (var dok in doks.Where(x => x != null))
			{
				if (!this.dokumente.Remove(dok))
					continue;
				if (this.SelectedDokument == dok)
					this.SelectedDokument = null;
				dok.Dispose();
			}
			this.RefreshView();
			if (closeWindowIfEmptyList && this.dokumente.Count == 0)
				this.window.Close();
		}

		/// <summary>
		/// Brings the selected document into view; a selection no longer in view is cleared.
		/// </summary>
		internal void SelectedDokumentIntoView()
		{
			if (this.SelectedDokument != null && !this.dokumenteInView.Contains(this.SelectedDokument))
				this.SelectedDokument = null;
			if (this.SelectedDokument != null)
				this.window.DokList?.ScrollIntoView(this.SelectedDokument);
		}

		/// <summary>
		/// Builds the documents in view: the filter decides which, the sort order by date (upload
		/// date, else creation date) or by running number, ascending or descending.
		/// </summary>
		private void RefreshView()
		{
			var withoutBetrag = this.FilterDokumente.IsOnlyWithoutBetrag ? new HashSet<long>(this.Management.GetSkyMasterWithoutBetrag(false)) : null;
			var filtered = this.dokumente.Where(x => !x.IsDisposed && this.FilterDokumente.IsInFilter(x.TransferDokument, x.IsExtern, withoutBetrag));
			IOrderedEnumerable<TransferDokumentModel> sorted;
			if (this.SortDokumente.IsActiveOrderByDatum)
			{
				Func<TransferDokumentModel, DateTime> datum = x => x.UserUploadDatum ?? x.TransferErstelltAm ?? DateTime.MinValue;
				sorted = this.SortDokumente.ListDescend ? filtered.OrderByDescending(datum) : filtered.OrderBy(datum);
				sorted = this.SortDokumente.ListDescend ? sorted.ThenByDescending(x => x.LfdNr) : sorted.ThenBy(x => x.LfdNr);
			}
			else
				sorted = this.SortDokumente.ListDescend ? filtered.OrderByDescending(x => x.LfdNr) : filtered.OrderBy(x => x.LfdNr);
			var list = sorted.ToList();
			this.dokumenteInView.Clear();
			this.dokumenteInView.AddRange(list);
			this.OnPropertyChanged("DokumenteInView");
		}

		private void FilterOrSort_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (this.IsDisposed)
				return;
			this.RefreshView();
		}

		private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			this.window.Loaded -= this.Window_Loaded;
			this.LoadDokumente(true, null);
		}

		private void OnPropertyChanging([CallerMemberName] string propertyName = null)
		{
			this.PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
		}

		private void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public void Dispose()
		{
			if (this.IsDisposed)
				return;
			this.window.Loaded -= this.Window_Loaded;
			this.FilterDokumente.PropertyChanged -= this.FilterOrSort_PropertyChanged;
			this.SortDokumente.PropertyChanged -= this.FilterOrSort_PropertyChanged;
			this.selectedDokument = null;
			this.limitedUse = null;
			foreach (var dok in this.dokumente)
				dok.Dispose();
			this.dokumente.Clear();
			this.dokumenteInView.Clear();
			this.IsDisposed = true;
		}
	}
}
