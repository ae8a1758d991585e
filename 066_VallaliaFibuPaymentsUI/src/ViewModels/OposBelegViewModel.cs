using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Fibu.Payments.UI.Models;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
	/// <summary>
	/// View model for the <see cref="OposBelegView"/> control.
	/// </summary>
	internal class OposBelegViewModel 
		: ViewModelBase
	{
		#region Private Fields

		private readonly long _mandantId;

		private ObservableCollection<OposDataItem> _dataItems;
		private OposDataItem _selectedItem;
		private IList<OposErfassungDetail> _erfassungen;
		private bool _isFilterExpanded;

		#endregion
		#region Public Interface

		/// <summary>
		/// Constructs the view model.
		/// </summary>
		/// <param name="mandantId">Id of the <see cref="Mandant"/> of which the <see cref="Beleg"/> to show belongs.</param>
		public OposBelegViewModel(long mandantId)
		{
			_mandantId = mandantId;

			Initialize();
		}

		/// <summary>
		/// Gets the command to show the attachment of the <em>payment</em>.
		/// </summary>
		public ICommand ShowAttachmentCommand { get; private set; }

		/// <summary>
		/// Gets the OPOS filtering control .
		/// </summary>
		public OposBelegFilterViewModel Filtering { get; private set; }

		/// <summary>
		/// Gets the OPOS grid columns control.
		/// </summary>
		public OposBelegGridColumnsViewModel GridColumns { get; private set; }

		/// <summary>
		/// Gets the collection of business-objects that build the data-source for the UI-items grid.
		/// </summary>
		/// <remarks><para>
		/// Including all intrinsic OPOS-bookings.
		/// </para></remarks>
		public ObservableCollection<OposDataItem> DataItems
		{
			get
			{
				return _dataItems;
			}
			set
			{
				if (!ReferenceEquals(_dataItems, value))
				{
					_dataItems = value;
					// Replacing the collection changes both sums, so their bindings are notified
					// here too; edits inside the collection raise no notice for them.
					OnPropertyChanged("DataItems");
					OnPropertyChanged("BelegAmountSum");
					OnPropertyChanged("RemainingAmountSum");
				}
			}
		}

		/// <summary>
		/// Gets or sets the OPOS UI-item of the selected OPOS UI-entry.
		/// </summary>
		public OposDataItem SelectedItem
		{
			get
			{
				return _selectedItem;
			}
			set
			{
				if (!ReferenceEquals(_selectedItem, value))
				{
					_selectedItem = value;
					OnPropertyChanged("SelectedItem");

					// Each new selection starts a detail load, but the load is skipped while
					// another background task holds IsBusy, so details can stay stale for a fast
					// selection change.
					LoadErfassungDetails();
				}
			}
		}

		/// <summary>
		/// Gets the sum of all <em>payment</em> belegs.
		/// </summary>
		public decimal? BelegAmountSum
		{
			// Null while nothing is loaded, so the bound sum stays empty instead of showing zero.
			get { return DataItems?.Sum(x => x.BelegAmount); }
		}

		/// <summary>
		/// Gets the sum of all <em>remaining</em> amounts.
		/// </summary>
		public decimal? RemainingAmountSum
		{
			get { return DataItems?.Sum(x => x.RemainingAmount); }
		}

		/// <summary>
		/// Gets or sets the list of all detailed OPOS-bookings.
		/// </summary>
		public IList<OposErfassungDetail> Erfassungen
		{
			get
			{
				return _erfassungen;
			}
			set
			{
				if (!ReferenceEquals(_erfassungen, value))
				{
					_erfassungen = value;
					OnPropertyChanged("Erfassungen");
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the selection <see cref="GroupBox"/> should be expanded.
		/// </summary>
		public bool IsFilterExpanded
		{
			get
			{
				return _isFilterExpanded;
			}
			set
			{
				if (_isFilterExpanded != value)
				{
					_isFilterExpanded = value;
					OnPropertyChanged("IsFilterExpanded");
				}
			}
		}

		#endregion
		#region Load & Filter & Save

		/// <summary>
		/// Shows the attached document of the <em>payment</em>.
		/// </summary>
		private void ShowAttachment(OposErfassungDetail erfassung)
		{
			if (erfassung == null)
			{
				return;
			}

			// Only shows the booking number for now; no attachment is opened here.
			MessageBox.Show(erfassung.ErfassungsNumber);
		}

		#endregion
		#region Initialization & Destruction

		/// <summary>
		/// Initializes the view-model and its subcomponents.
		/// </summary>
		private void Initialize()
		{
			Filtering = new OposBelegFilterViewModel(
				new DelegateCommand(o => ApplyFiltering())
			);

			GridColumns = new OposBelegGridColumnsViewModel();

			ShowAttachmentCommand = new DelegateCommand<OposErfassungDetail>(ShowAttachment);

			// The filter starts expanded because the grid is empty until the first filter run.
			IsFilterExpanded = true;
		}

		#endregion
		#region Load OPOS-Bookings

		/// <summary>
		/// Loads the OPOS-bookings for the form related belegs according to the current filter-settings.
		/// </summary>
		private void ApplyFiltering()
		{
			// IsBusy is the only guard against overlapping loads; a second request while busy is
			// dropped, not queued.
			if (IsBusy)
			{
				// Busy please wait until the current task finished ...
				return;
			}

			// The repository call runs off the UI thread; DataItems is set from the worker thread,
			// so its change notice is raised there too.
			System.Threading.Tasks.Task.Run(() =>
			{
				try
				{
					IsBusy = true;

					// Load all matching OPOS-bookings ...
					IList<PreviewOposKonto> kontos;
					// Failures here are caught below and shown to the user.
					using (var repository = DataFactoryRegistrar.ResolveRepository<IOposBelegRepository>(null))
					{
						kontos = repository.GetOpos(
							_mandantId, 
							Filtering.ListType, 
							Filtering.PaymentState
						);
					}

					// Extend the loaded OPOS-bookings with their belegs ...
					DataItems = new ObservableCollection<OposDataItem>(
						kontos.SelectMany(OposDataItem.CreateFromOposKonto)
							.ToList()
					);
				}
				catch (System.Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
				finally
				{
					IsBusy = false;
				}

			});
		}

		#endregion
		#region Detailed OPOS-Bookings

		private void LoadErfassungDetails()
		{
			if (IsBusy)
			{
				// Busy please wait until the current task finished ...
				return;
			}

			var selectedItem = SelectedItem;

			System.Threading.Tasks.Task.Run(() =>
			{
				try
				{
					IsBusy = true;

					// Clear if no matching OPOS selected ...
					if (selectedItem == null)
					{
						// An empty list rather than null keeps the details grid bound to a valid
						// source.
						Erfassungen = new List<OposErfassungDetail>(0);
						return;
					}

					// Load all matching detailed OPOS-bookings ...
					IList<OposErfassungDetail> erfassungen;
					// The selection is taken when the load starts, so the task works on that entry.
					using (var repository = this.ResolveRepository<IOposBelegRepository>())
					{
						erfassungen = repository.GetDetailedOposBookings(
							_mandantId,
							selectedItem.OposId,
							selectedItem.BelegNumber,
							false
						);
					}
					Erfassungen = erfassungen;
				}
				catch (System.Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
				finally
				{
					IsBusy = false;
				}

			});
		}

		#endregion
		#region IDataErrorInfo Members

		/// <summary>
		/// Gets all validation-error message for the given name of a model property.
		/// </summary>
		public override string this[string columnName]
		{
			get 
			{
				return null;
			}
		}

		#endregion
	}
}
