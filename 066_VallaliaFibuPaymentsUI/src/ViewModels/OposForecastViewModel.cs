using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia.UI.Views.Starters;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
	using Vallalia.Fibu.Payments.UI.Views.Starters;
    /// <summary>
    /// View model for the <see cref="OposForecastWindow"/>.
    /// </summary>
    internal class OposForecastViewModel 
		: WindowViewModelBase
	{
		#region Private Fields

		private readonly long _mandantId;
		private string _mandantName;
		private IList<OposKontoPaymentPlan> _kontoPaymentPlans;
		private OposKontoPaymentPlan _selectedKontoPaymentPlan;
		private IList<OposBelegPaymentPlan> _belegPaymentPlans;
		private OposBelegPaymentPlan _selectedBelegPaymentPlan;
		private readonly object _belegLoadLock = new object();
		private int _belegLoadVersion;

		#endregion
		#region Public Interface

		/// <summary>
		/// Constructs the view model.
		/// </summary>
		/// <param name="mandantId">Id of the <see cref="Data.Stammdaten.Models.Mandant"><em>Mandant</em></see>
		/// for which to show the <em>OPOS-payment-plan</em>.</param>
		public OposForecastViewModel(long mandantId)
		{
			_mandantId = mandantId;

			Initialize();
		}

		/// <summary>
		/// Gets the command to open the window of the <see cref="SelectedKontoPaymentPlan">selected</see>
		/// <see cref="OposKontoPaymentPlan">data-grid entry</see>.
		/// </summary>
		public ICommand ShowKontoSettingsCommand { get; private set; }
		
		/// <summary>
		/// Gets the command to open the window of the <see cref="SelectedBelegPaymentPlan">selected</see>
		/// <see cref="OposBelegPaymentPlan">data-grid entry</see>.
		/// </summary>
		public ICommand ShowBelegDetailCommand { get; private set; }
		
		/// <summary>
		/// Gets or sets the name of the processed <see cref="Data.Stammdaten.Models.Mandant"/>.
		/// </summary>
		public string MandantName
		{
			get { return _mandantName; }
			// Null and equal strings raise no notice, matching the other setters.
			set { if (_mandantName != value) { _mandantName = value; OnPropertyChanged("MandantName"); } }
		}

		/// <summary>
		/// Gets or sets the list of the <em>OPOS-payment-plans</em> of the processed <see cref="Data.Stammdaten.Models.Mandant"/>
		/// for each <see cref="Data.Rechnungswesen.Models.OposKontoBalance">OPOS-balanced-account</see>, grouped by the month
		/// the OPOS <see cref="Data.Rechnungswesen.Models.OposBuchung">bookings</see> are due for payment.
		/// </summary>
		public IList<OposKontoPaymentPlan> KontoPaymentPlans
		{
			get { return _kontoPaymentPlans; }
			set
			{
				if (!ReferenceEquals(_kontoPaymentPlans, value))
				{
					_kontoPaymentPlans = value; 
					OnPropertyChanged("KontoPaymentPlans");
				}
			}
		}

		/// <summary>
		/// Gets or sets the selected entry of the <see cref="KontoPaymentPlans"/>.
		/// </summary>
		public OposKontoPaymentPlan SelectedKontoPaymentPlan
		{
			get { return _selectedKontoPaymentPlan; }
			set
			{
				if (!ReferenceEquals(_selectedKontoPaymentPlan, value))
				{
					_selectedKontoPaymentPlan = value;
					OnPropertyChanged("SelectedKontoPaymentPlan");
					// Changing the account always clears the selected booking and reloads its
					// plans.
					LoadBelegPaymentPlans();
				}
			}
		}

		/// <summary>
		/// Gets or sets the list of the <em>OPOS-payment-plans</em> of the <see cref="SelectedKontoPaymentPlan">selected</see>
		/// <see cref="OposKontoBalance">OPOS-balanced-account</see> of the processed <see cref="Data.Stammdaten.Models.Mandant"/>
		/// for each <see cref="OposBuchung">booking</see>.
		/// </summary>
		public IList<OposBelegPaymentPlan> BelegPaymentPlans
		{
			get { return _belegPaymentPlans; }
			set
			{
				if (!ReferenceEquals(_belegPaymentPlans, value))
				{
					_belegPaymentPlans = value;
					OnPropertyChanged("BelegPaymentPlans");
				}
			}
		}

		/// <summary>
		/// Gets or sets the selected entry of the <see cref="BelegPaymentPlans"/>.
		/// </summary>
		public OposBelegPaymentPlan SelectedBelegPaymentPlan
		{
			get { return _selectedBelegPaymentPlan; }
			set
			{
				if (!ReferenceEquals(_selectedBelegPaymentPlan, value))
				{
					_selectedBelegPaymentPlan = value;
					OnPropertyChanged("SelectedBelegPaymentPlan");
				}
			}
		}

		/// <summary>
		/// Loads the <em>OPOS-payment-plan</em> of the <see cref="OposBuchung">bookings</see> belonging to the
		/// <see cref="SelectedKontoPaymentPlan">selected</see> OPOS-account of the processed <see cref="Data.Stammdaten.Models.Mandant"/>.
		/// </summary>
		private void LoadBelegPaymentPlans()
		{
			// Cleared first so the booking command cannot act on a row from the previous account.
			SelectedBelegPaymentPlan = null;

			int loadVersion;
			lock (_belegLoadLock)
			{
				loadVersion = ++_belegLoadVersion;
			}

			// Require selected OPOS-balance-account ...
			if (SelectedKontoPaymentPlan == null)
			{
				// Clear belegs ... 
				BelegPaymentPlans = null;
				// No background task for a null selection; the list is cleared at once.
				return;
			}

			// Unlike the other loads there is no IsBusy check, so quick selection changes can run
			// overlapping loads; only the most recently started one publishes its result.
			var kontoId = SelectedKontoPaymentPlan.KontoId;
			System.Threading.Tasks.Task.Run(() =>
			{
				try
				{
					IsBusy = true;

					// Process the belegs of the selected OPOS-balance-account ...
					using (var repository = this.ResolveRepository<IOposBelegRepository>())
					{
						// The account id is taken when the load starts.
						var plans = repository.GetOposPaymentPlan(_mandantId, kontoId);
						lock (_belegLoadLock)
						{
							if (loadVersion == _belegLoadVersion)
							{
								BelegPaymentPlans = plans;
							}
						}
					}
				}
				catch (Exception ex)
				{
					Trace.TraceError("OposForecastViewModel.LoadBelegPaymentPlans: " + ex.Formatted());

					// Errors are reported to the user and traced; the previous list stays
					// unchanged.
					ShowMessageBox(ex);
				}
				finally
				{
					IsBusy = false;
				}
			});
		}

		#endregion
		#region Initialization & Destruction

		/// <summary>
		/// Initializes the view-model and all controlled resources.
		/// </summary>
		private void Initialize()
		{
			// Prepare commands ...
			ShowKontoSettingsCommand = new DelegateCommand(
				o => ShowKontoSettings(),
				o => SelectedKontoPaymentPlan != null
			);
			// The can-execute checks mirror the null guards in the handlers, which still return
			// early if invoked directly.
			ShowBelegDetailCommand = new DelegateCommand(
				o => ShowBelegDetail(),
				o => SelectedBelegPaymentPlan != null
			);

			// Prepare data ...
			System.Threading.Tasks.Task.Run(() =>
			{
				try
				{
					IsBusy = true;

					// The plan repository is resolved from the mandant repository, so both are
					// disposed together in nested order.
					using (var mandantRepository = ResolveRepository<IMandantRepository>())
					{
						// Process name of mandant ...
						MandantName = mandantRepository.GetName(_mandantId, true);

						// The name is set before the plans load, so the title can appear while the
						// grid is still empty.
						using (var repository = mandantRepository.ResolveRepository<IOposBelegRepository>())
						{
							// Load OPOS-payment-plan for the processed mandant ...
							KontoPaymentPlans = repository.GetOposPaymentPlanForMandant(_mandantId);
						}
					}
				}
				catch (Exception ex)
				{
					Trace.TraceError("OposForecastViewModel.Initialize: " + ex.Formatted());

					ShowMessageBox(ex);
				}
				finally
				{
					IsBusy = false;
				}
			});
		}

		#endregion
		#region Commands

		/// <summary>
		/// Opens the window for the <em>OPOS-account</em> related to the <see cref="OposKontoBalance"/>
		/// of the <see cref="SelectedKontoPaymentPlan">selected balance-entry</see>.
		/// </summary>
		private void ShowKontoSettings()
		{
			if (SelectedKontoPaymentPlan == null)
			{
				return;
			}

			// Opens the account dialog without reloading; account edits are not reflected here
			// until reopening.
			KontoDialogStarter.ShowKontoEditDialog(Owner, SelectedKontoPaymentPlan.KontoId, _mandantId);
		}

		/// <summary>
		/// Opens the window for the <see cref="OposBuchung">booking</see>
		/// of the <see cref="SelectedBelegPaymentPlan">selected planned entry</see>.
		/// </summary>
		private void ShowBelegDetail()
		{
			if (SelectedBelegPaymentPlan == null)
			{
				return;
			}

			// Reloads only when the dialog reports a change, which also clears the current booking
			// selection.
			if (OposBelegStarter.ShowEditDialog(
					Owner,
					_mandantId,
					SelectedBelegPaymentPlan.ZahlungsplanId
				))
			{
				// Refresh grid-data on dialog changed ...
				LoadBelegPaymentPlans();
			}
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
