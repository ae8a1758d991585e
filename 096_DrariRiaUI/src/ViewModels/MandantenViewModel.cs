/*
 * Drives a window that either lists Mandant records or lets the user pick one, optionally
 * preselecting a record by id. The constructor calls Initialize, which on a background task sets
 * the title and, when the options carry a SelectedId, appends that record's name to SearchText.
 * Once that task ends, a search runs with the same id. The search gives PagingData a loader built
 * from SearchText, then reselects the matching row on the UI dispatcher. ApplySelection closes the
 * window only while a row is selected.
 */
#region

using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Paging;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Infrastructure.Domain.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using DrariRia.UI.Paging;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

#endregion

namespace DrariRia.UI.ViewModels
{
	internal sealed class MandantenViewModel : WindowViewModelBase
	{
    #region Fields

    private bool allowMultiSelection;

    private IPagingData _pagingData;

    private MandantSearchResult selectedItem;
    private string searchText;
		/// <summary>
		/// May be null when the first constructor is used, so every read goes through a
		/// null-conditional access.
		/// </summary>
		private readonly MandantDialogOptions _parameters;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Passing null options means no record is preselected and no name is added to the search
		/// text.
		/// </summary>
		public MandantenViewModel(bool isSelectionMode, bool allowMultiSelection = false)
			: this(isSelectionMode, null, allowMultiSelection) {
    }

    public MandantenViewModel(bool isSelectionMode, MandantDialogOptions parameters,
	    bool allowMultiSelection = false) {
	    _parameters = parameters;
      IsSelectionMode = isSelectionMode;
      this.allowMultiSelection = allowMultiSelection;
      AllowMultiSelection = allowMultiSelection;
      Initialize();
    }

		#endregion

		#region Public Properties

		public bool IsSelectionMode { get; }
		public bool AllowMultiSelection { get; }
		#endregion

		#region Initializer method
		private void Initialize() {
			// Assigned before the design-mode check so bindings get a PagingData object in the
			// designer too.
			PagingData = new PagingData();
      if (IsInDesignMode)
        return;

			Task.Run(() => {
				try {
					IsBusy = true;
					Title = IsSelectionMode ? "Mandant auswählen" : "Liste der Mandanten";
					using (var r = ResolveRepository<IMandantRepository>()) {
						// If SearchText is null and the name is "X", SearchText becomes "X"; a
						// null name appends "" and leaves the text as it was.
						if (_parameters?.SelectedId != null)
							SearchText += r.GetName(_parameters.SelectedId.Value) ?? "";
					}
				}
				catch (Exception e) {
					Trace.TraceError($"MandantenViewModel.Initialize: {e.Formatted()}");
					// A failed lookup reports the error and closes the window with a null result,
					// but the continuation below still starts the search.
					ShowMessageBox(e, b => Close(null, true));
				}
				finally {
					IsBusy = false;
				}
			})
				.ContinueWith(t => SearchingAsync(_parameters?.SelectedId));

		}
		#endregion

    #region Command creators

    /// <summary>
    /// Runs on the thread pool. For example, SearchCommand passes no id, so the current selection's
    /// id is used, and the previously selected row stays selected if the new results still contain
    /// it.
    /// </summary>
    private Task SearchingAsync(long? id = null) => Task.Run(() => {
      // die Suche kann von außerhalb (i.d.R. dem Suchfeld) mit der Id auch ohne SelectedItem erfolgen
      var selectedId = id ?? SelectedItem?.Id ?? _parameters?.SelectedId;

      try {
        var parameter = new MandantSearchParameters { };
        var loader = new MandantenPageItemsLoader(SearchText, parameter);
        // das Suchfenster wrappt die Suchergebnisse in eine Listbox, jedesmall eine neue Collection
        // hier müssen demnach auch die alten Suchergebnisse freigegeben werden
        PagingData.SetItemsLoader(loader, true);

        // jetzt wird der PagingData.ItemsSource auf dem GUI-Thread abgefragt
        // daher muss es nach ItemsSource geprüft werden
        Owner?.Dispatcher.
          BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action) delegate {
            // If the id is not among the results, SelectedItem becomes null. In selection mode, a
            // result set of exactly one row then selects that row.
            SelectedItem = PagingData.ItemsSource
              .OfType<MandantSearchResult>()
              .FirstOrDefault(x => x.Id == selectedId);
            // ggf. den ersten Datensatz anwählen
            if (SelectedItem == null && IsSelectionMode && PagingData.ItemsCount == 1)
                SelectedItem = PagingData.ItemsSource
                  .OfType<MandantSearchResult>()
                  .FirstOrDefault();
          });
      }
      catch (Exception e) {
        // Unlike the Initialize failure, the window stays open here so the user can search again.
        Trace.TraceError("MandantenViewModel.SearchingAsync: " + e.Formatted());
        ShowMessageBox(e);
      }
    });

    #endregion


    public ICommand SearchCommand {
      get {
        // A new command instance is returned on every read of the property.
        return new DelegateCommand(
          o => SearchingAsync()
        );
      }
    }

    /// <summary>
    /// Can execute only while a row is selected, matching the guard in ApplySelection.
    /// </summary>
    public ICommand ApplySelectionCommand {
      get {
        return new DelegateCommand(
          o => ApplySelection(),
          o => SelectedItem != null
        );
      }
    }


    #region Public Properties
    public IPagingData PagingData {
      get {
        return _pagingData;
      }
      set {
        // Compares by reference, so only a different instance raises the change notification.
        if (_pagingData != value) {
          _pagingData = value;
          OnPropertyChanged(nameof(PagingData));
        }
      }
    }

    public MandantSearchResult SelectedItem {
      get {
        return this.selectedItem;
      }
      set {
        if (this.selectedItem != value) {
          this.selectedItem = value;
          this.OnPropertyChanged(nameof(SelectedItem));
        }
      }
    }

    public string SearchText {
      get {
        return this.searchText;
      }
      set {
        // Strings compare by value, so setting the same text raises no notification.
        if (this.searchText != value) {
          this.searchText = value;
          this.OnPropertyChanged(nameof(SearchText));
        }
      }
    }
    #endregion

    #region Public and Internal methods

    public void ApplySelection() {
      // wenn man sich im SelectionMode befindet und der Eintrag nicht über die Suche gefunden wurde, darf das Fenster nicht geschlossen werden
      if (SelectedItem == null)
        return;

      // Closes with true as the result, unlike the failure path in Initialize, which closes with
      // null.
      Close(true, false);
    }
    #endregion


  }

}
