/*
 * Edits how one open item is settled: the payment amount, the discount (Skonto) amount and rate,
 * the discount account, the tax key and, optionally, a manual split into detail rows. The
 * constructor stores the booking, account and data item, then Initialize wires the commands, the
 * autocomplete providers and the row-change hooks, copies the stored edit values and starts
 * LoadKontoDetails on a worker thread. Selecting a tab loads data on demand: tax reference rows
 * for tab 1, recorded bookings for tab 2. The amount and discount setters keep the rate consistent
 * and push totals into the rows. Applying writes the values back to DataItem only when no
 * validation error is recorded.
 */
#region using...

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Fibu.Payments.UI.Helpers;
using Vallalia.Fibu.Payments.UI.Models;
using Vallalia.Fibu.Payments.UI.Views.Starters;
using Vallalia.Linq;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Providers;

#endregion

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
	/// <summary>
	/// All edit fields are working copies of DataItem's values; DataItem itself changes only in
	/// Applying.
	/// </summary>
	internal class OposAusgleichEditViewModel : DialogEditViewModelBase
	{
		#region Fields...

		private readonly IBuchungBase _buchung;
		private readonly PreviewOposKonto _konto;
		private int _tabIndex;
		/// <summary>
		/// Tax info rows of the item's payment plan. The field stays null until the tab 1 load
		/// succeeds, and InitializePaymentDetails uses that null to decide whether to load.
		/// </summary>
		private IList<OposZahlungsplanSteuerInfo> _detailsReference;

		/// <summary>
		/// Initialize replaces this collection with one that carries the CollectionChanged hook.
		/// </summary>
		private ObservableCollection<EditPaymentPreviewDetailsItemModel> _detailItems = new ObservableCollection<EditPaymentPreviewDetailsItemModel>();
		private EditPaymentPreviewDetailsItemModel _selectedDetailItem;
		private bool _useCustomPayment;
		private IList<OposErfassungDetail> _erfassungen;
		/// <summary>
		/// Set only after a successful load. A failed load or an account id of 0 leaves it false,
		/// so the bookings are requested again on the next switch to tab 2.
		/// </summary>
		private bool _erfassungenLoaded;
		private decimal _editZahlungsbetrag;
		private decimal _editSkontobetrag;
		private decimal _editSkontosatz;
		private long? _editSkontoKontoId;
		private long? _editSteuerschluesselId;

		#endregion

		#region Constructors...

		/// <summary>
		/// When sachkonten is null, LoadKontoDetails fetches the ledger accounts itself.
		/// </summary>
		public OposAusgleichEditViewModel(OposAusgleichDataItem item, IBuchung buchung, PreviewOposKonto konto, IList<Konto> sachkonten = null)
		{
			_buchung = buchung ?? throw new ArgumentNullException(nameof(buchung));
			_konto = konto ?? throw new ArgumentNullException(nameof(konto));
			// DataItem must be assigned before Initialize, which reads its stored edit values.
			DataItem = item ?? throw new ArgumentNullException(nameof(item));
			Sachkonten = sachkonten;
			Initialize();
		}

		void Initialize()
		{
			#region Initialize Commands...

			EditCommand = new DelegateCommand(o => EditBeleg());
			CleanPaymentCommand = new DelegateCommand(o => CleanPayment());
			SetNetPaymentCommand = new DelegateCommand(o => SetNetPayment());
			SetSkontoPaymentCommand = new DelegateCommand(o => SetSkontoPayment());
			RemainingAsSkontoCommand = new DelegateCommand(o => RemainingAsSkonto());
			// These commands act on the manual row split, so they are enabled only while
			// UseCustomPayment is true.
			HarmonizeSkontoCommand = new DelegateCommand(o => SettingSkontoToDetails(false), _ => UseCustomPayment);
			CreateDetailItemCommand = new DelegateCommand(o => CreateDetailItem(), _ => UseCustomPayment);
			ResetDetailItemsCommand = new DelegateCommand(o => ResetDetailItems(), _ => UseCustomPayment);
			DeleteItemCommand = new DelegateCommand(o => DeleteDetailItem(), _ => UseCustomPayment);

			#endregion

			#region Auto Complete Provider...

			KontoAutoCompleteProvider = new KontoAutoCompleteProvider(_buchung.Wirtschaftsjahr);
			KostenstellenAutoCompleteProvider = new KostenstellenAutoCompleteProvider(_buchung.MandantId, false);
			KostentraegerAutoCompleteProvider = new KostenstellenAutoCompleteProvider(_buchung.MandantId, true);
			// A booking without a fiscal year passes 0 as the chart-of-accounts id.
			SteuerschluesselAutoCompleteProvider = new SteuerschluesselAutoCompleteProvider(_buchung.Wirtschaftsjahr?.KontenplanId ?? 0) { AllowEmptyResult = true };

			#endregion

			DetailItems = new ObservableCollection<EditPaymentPreviewDetailsItemModel>();
			// The handler moves the PropertyChanged subscription to rows as they are added or
			// removed, so editing a row's amount refreshes the remaining values.
			DetailItems.CollectionChanged += (sender, args) =>
			{
				args.OldItems?.OfType<EditPaymentPreviewDetailsItemModel>().ForEach(x => x.PropertyChanged -= RefreshRemainingAmount);
				args.NewItems?.OfType<EditPaymentPreviewDetailsItemModel>().ForEach(x => x.PropertyChanged += RefreshRemainingAmount);
				RefreshRemainingAmount(null, null);
			};

			#region Properties Initialisiseren...

			// The order here matters. The payment setter computes the rate while the discount is
			// still 0. The rate setter then derives a discount from the stored rate. The discount
			// setter finally overwrites it with the stored amount and recomputes the rate, so the
			// stored amount wins when it disagrees with the stored rate. No rows exist yet, so
			// nothing is pushed into them.
			EditZahlungsbetrag = DataItem.EditZahlungsbetrag;
			EditSkontosatz = DataItem.EditSkontosatz;
			EditSkontobetrag = DataItem.EditSkontobetrag;
			EditSkontoKontoId = DataItem.EditSkontoKontoId;
			EditSteuerschluesselId = DataItem.EditSteuerschluesselId;
			// An item flagged with errors opens in manual-split mode so its rows can be corrected.
			UseCustomPayment = DataItem.UseCustomPayment || DataItem.HasErrors;

			#endregion

			// Runs off the UI thread. It sets RequireSteuerschluessel and Sachkonten and may
			// switch to tab 1.
			Task.Run(() => LoadKontoDetails());
		}

		void RefreshRemainingAmount(object sender, PropertyChangedEventArgs e)
		{
			RefreshRemainingValues();
		}

		#region Commands...

		public ICommand EditCommand { get; private set; }
		public ICommand CleanPaymentCommand { get; private set; }
		public ICommand SetNetPaymentCommand { get; private set; }
		public ICommand SetSkontoPaymentCommand { get; private set; }
		public ICommand RemainingAsSkontoCommand { get; private set; }
		public ICommand HarmonizeSkontoCommand { get; private set; }

		public ICommand CreateDetailItemCommand { get; private set; }
		public ICommand ResetDetailItemsCommand { get; private set; }
		public ICommand DeleteItemCommand { get; private set; }

		#endregion

		#region Auto Complete-Provider...

		public IList<Konto> Sachkonten { get; private set; }

		public KontoAutoCompleteProvider KontoAutoCompleteProvider { get; private set; }
		public KostenstellenAutoCompleteProvider KostenstellenAutoCompleteProvider { get; private set; }
		public KostenstellenAutoCompleteProvider KostentraegerAutoCompleteProvider { get; private set; }
		public SteuerschluesselAutoCompleteProvider SteuerschluesselAutoCompleteProvider { get; private set; }

		#endregion

		#endregion

		#region Properties...

		public IList<Steuerschluessel> Steuerschluessels { get; private set; } = new List<Steuerschluessel>();

		public IList<UStVA13BSachverhalt> Sachverhalte { get; } = UStVA13BSachverhalt.GetSachverhalte();

		public OposAusgleichDataItem DataItem { get; }

		/// <summary>
		/// Uses the end of the fiscal year when the booking has no document date.
		/// </summary>
		DateTime GetBelegDatum() =>
			_buchung.Belegdatum != DateTime.MinValue ? _buchung.Belegdatum : _buchung.Wirtschaftsjahr.Endedatum;

		/// <summary>
		/// Set by LoadKontoDetails. Each row reads it when the row is created.
		/// </summary>
		private bool RequireSteuerschluessel
		{
			get;
			set;
		}

		/// <summary>
		/// Changing the tab calls both loaders. Each loader checks the tab index itself and does
		/// nothing for other tabs.
		/// </summary>
		public int TabIndex
		{
			get => _tabIndex;
			set
			{
				if (_tabIndex == value) return;

				_tabIndex = value;

				OnPropertyChanged(nameof(TabIndex));

				InitializePaymentDetails();
				LoadErfassungDetails();
			}
		}

		#region Ausgleich...

		protected bool IsSkontoEditing { get; private set; }

		public bool HasCustomSkonto => EditSkontobetrag != 0 && UseCustomPayment;

		/// <summary>
		/// Header-level discount account and tax key edits reach the rows only outside manual mode
		/// and with at most one row. Otherwise each row keeps its own values.
		/// </summary>
		public bool CanEditSkontoKonto =>
			!UseCustomPayment && DetailItems.Count <= 1;

		#endregion

		#region Ausgleich-Details...

		public bool CanEditSteuerschluessel =>
			CanEditSkontoKonto;

		/// <summary>
		/// The value is compared before rounding and then stored rounded to cents away from zero
		/// (10.005 becomes 10.01). The discount amount is kept and the rate is recomputed from the
		/// new total.
		/// </summary>
		public decimal EditZahlungsbetrag
		{
			get => _editZahlungsbetrag;
			set
			{
				if (_editZahlungsbetrag == value) return;

				_editZahlungsbetrag = Math.Round(value, 2, MidpointRounding.AwayFromZero);

				CalcSkontoSatz();
				TrySettingBetragToDetails();

				OnPropertyChanged(nameof(EditZahlungsbetrag));
				OnPropertyChanged(nameof(EditSkontobetrag));
				OnPropertyChanged(nameof(ZahlungsbetragOffen));
				OnPropertyChanged(nameof(ZahlungsbetragOffenInProzent));
				OnPropertyChanged(nameof(HasZahlungsbetrag));
				OnPropertyChanged(nameof(VerbleibenderBetrag));
				OnPropertyChanged(nameof(CanEditSkontoKonto));
				OnPropertyChanged(nameof(CanEditSteuerschluessel));
			}
		}

		public decimal EditSkontobetrag
		{
			get => _editSkontobetrag;
			set
			{
				// CalcSkontoSatz writes the rate field directly. This flag additionally drops
				// writes that a binding makes to either discount property while the other one is
				// being processed, which prevents a recursion between rate and amount.
				if (IsSkontoEditing) return;
				if (_editSkontobetrag == value) return;

				try
				{
					IsSkontoEditing = true;

					_editSkontobetrag = Math.Round(value, 2, MidpointRounding.AwayFromZero);

					CalcSkontoSatz();
					TrySettingSkontoToDetails();

					OnPropertyChanged(nameof(EditSkontobetrag));
					OnPropertyChanged(nameof(ZahlungsbetragOffen));
					OnPropertyChanged(nameof(ZahlungsbetragOffenInProzent));
					OnPropertyChanged(nameof(VerbleibenderSkonto));
					OnPropertyChanged(nameof(HasCustomSkonto));
				}
				finally
				{
					IsSkontoEditing = false;
				}
			}
		}

		/// <summary>
		/// The rate is stored unrounded. The discount amount is derived from it and the payment
		/// amount.
		/// </summary>
		public decimal EditSkontosatz
		{
			get => _editSkontosatz;
			set
			{
				if (IsSkontoEditing) return;
				if (_editSkontosatz == value) return;

				try
				{
					IsSkontoEditing = true;

					_editSkontosatz = value;

					CalcSkontoBetrag();
					TrySettingSkontoToDetails();

					OnPropertyChanged(nameof(EditSkontosatz));
					OnPropertyChanged(nameof(ZahlungsbetragOffen));
					OnPropertyChanged(nameof(ZahlungsbetragOffenInProzent));
					OnPropertyChanged(nameof(VerbleibenderSkonto));
					OnPropertyChanged(nameof(HasCustomSkonto));
				}
				finally
				{
					IsSkontoEditing = false;
				}
			}
		}

		public long? EditSkontoKontoId
		{
			get => _editSkontoKontoId;
			set
			{
				if (_editSkontoKontoId == value) return;

				_editSkontoKontoId = value;

				OnPropertyChanged(nameof(EditSkontoKontoId));

				// A header change is only stored when rows carry their own accounts. An id of 0
				// reaches the rows as null, meaning no account.
				if (!CanEditSkontoKonto) return;

				DetailItems.ForEach(x => x.SelectedSkontoKontoId = value == 0 ? null : value);
			}
		}

		public long? EditSteuerschluesselId
		{
			get => _editSteuerschluesselId;
			set
			{
				if (_editSteuerschluesselId == value) return;

				_editSteuerschluesselId = value;

				OnPropertyChanged(nameof(EditSteuerschluesselId));

				if (!CanEditSteuerschluessel) return;

				DetailItems.ForEach(x => x.SelectedSteuerschluesselId = value == 0 ? null : value);
			}
		}

		#endregion

		#region Ausgleich-Items...

		/// <summary>
		/// Replacing the collection here does not move the CollectionChanged hook, which stays on
		/// the collection assigned in Initialize.
		/// </summary>
		public ObservableCollection<EditPaymentPreviewDetailsItemModel> DetailItems
		{
			get => _detailItems;
			set
			{
				if (ReferenceEquals(_detailItems, value)) return;

				_detailItems = value;

				OnPropertyChanged(nameof(DetailItems));
			}
		}

		public EditPaymentPreviewDetailsItemModel SelectedDetailItem
		{
			get => _selectedDetailItem;
			set
			{
				if (ReferenceEquals(_selectedDetailItem, value)) return;

				_selectedDetailItem = value;
				OnPropertyChanged(nameof(SelectedDetailItem));
			}
		}

		#endregion

		public bool HasKostenstelle => _buchung.Wirtschaftsjahr.Kostenstellen;
		public bool HasKostentraeger => _buchung.Wirtschaftsjahr.Kostentraeger;

		public decimal ZahlungsbetragOffen
		{
			// This is the part of the open amount still unsettled, for example 100 − 97 payment −
			// 2 discount = 1. The empty setter discards values written by a binding.
			get => DataItem.RemainingAmount - EditZahlungsbetrag - EditSkontobetrag;
			set { }
		}

		public decimal ZahlungsbetragOffenInProzent
		{
			// Continuing the example, 1 × 100 / 100 gives 1.00 %. A RemainingAmount of 0 yields 0
			// instead of dividing by zero.
			get => DataItem.RemainingAmount != 0 ? Math.Round(ZahlungsbetragOffen * 100 / DataItem.RemainingAmount, 2, MidpointRounding.AwayFromZero) : 0;
			set { }
		}

		public bool HasZahlungsbetrag => EditZahlungsbetrag != 0;

		/// <summary>
		/// This is the part of the payment not yet assigned to rows. Validation requires it to be
		/// 0, and it is always 0 outside manual mode.
		/// </summary>
		public decimal VerbleibenderBetrag => !UseCustomPayment ? 0 : EditZahlungsbetrag - DetailItems.Sum(x => x.Betrag);

		public decimal VerbleibenderSkonto => !UseCustomPayment ? 0 : EditSkontobetrag - DetailItems.Sum(x => x.DiscountAmount.GetValueOrDefault());

		#region Ausgleich-Items...

		public bool UseCustomPayment
		{
			get => _useCustomPayment;
			set
			{
				if (_useCustomPayment == value) return;

				_useCustomPayment = value;

				OnPropertyChanged(nameof(UseCustomPayment));
				OnPropertyChanged(nameof(VerbleibenderBetrag));
				OnPropertyChanged(nameof(VerbleibenderSkonto));
				OnPropertyChanged(nameof(CanEditSkontoKonto));
				OnPropertyChanged(nameof(CanEditSteuerschluessel));

				// Leaving manual mode discards the manual split and rebuilds the rows from the
				// reference data.
				if (!value) ResetDetailItems();
			}
		}

		#endregion

		#region Erfassungen-Items...

		public IList<OposErfassungDetail> Erfassungen
		{
			get => _erfassungen;
			set
			{
				if (Equals(_erfassungen, value)) return;

				_erfassungen = value;

				OnPropertyChanged(nameof(Erfassungen));
			}
		}

		#endregion

		#endregion

		#region Invoke logic...

		/// <summary>
		/// Loads once per dialog and only on tab 1. The data is fetched on a worker thread, and the
		/// rows are rebuilt on the owner's dispatcher. If the load throws, _detailsReference stays
		/// null and the next switch to tab 1 retries.
		/// </summary>
		void InitializePaymentDetails()
		{
			if (_detailsReference != null) return;
			if (TabIndex != 1) return;

			Task.Run(() =>
			{
				try
				{
					IsBusy = true;

					using (var repo = ResolveRepository<IOposBelegRepository>())
					{
						// The repository returns rows grouped by payment plan id; only the group
						// of this item's plan is kept.
						_detailsReference = repo
							.GetOposBelegSteuerInfo(new List<long> { DataItem.ZahlungsplanId })
							.Where(x => x.Key == DataItem.ZahlungsplanId)
							.SelectMany(x => x.Value)
							.ToList();
					}
					using (var repo = ResolveRepository<ISteuerschluesselRepository>())
					{
						Steuerschluessels = repo.GetSteuerschluessels(ArchivKennzeichnen.Vallalia);
					}

					// With no owner or dispatcher, the rows are not rebuilt.
					Owner?.Dispatcher?.BeginInvoke(new Action(() =>
					{
						// Rows saved on the item by an earlier Applying take precedence. Without
						// them, the rows are built from the tax reference data.
						if (DataItem.DetailsItems.Count == 0)
						{
							ResetDetailItems();
						}
						else
						{
							DetailItems.Clear();

							DataItem.DetailsItems.ForEach(x => DetailItems.Add(EditPaymentPreviewDetailsItemModel.Create(x, RequireSteuerschluessel, RevalidateSteuerAndSkonto, false)));
						}

						// A null id compares as not greater than 0, so unset header values are not
						// pushed into the rows.
						if (CanEditSkontoKonto && EditSkontoKontoId > 0) DetailItems.ForEach(x => x.SelectedSkontoKontoId = EditSkontoKontoId);
						if (CanEditSteuerschluessel && EditSteuerschluesselId > 0) DetailItems.ForEach(x => x.SelectedSteuerschluesselId = EditSteuerschluesselId);
					}));
				}
				catch (Exception ex)
				{
					Trace.TraceError($"{nameof(OposAusgleichEditViewModel)}.{nameof(InitializePaymentDetails)}: {ex.Formatted()}");
					ShowMessageBox(ex);
				}
				finally
				{
					IsBusy = false;
				}
			});
		}

		void LoadErfassungDetails()
		{
			if (TabIndex != 2) return;
			if (_erfassungenLoaded) return;
			// A load still running, such as LoadKontoDetails or the tab 1 load, makes this return
			// without loading, and loading happens on the next switch to tab 2.
			if (IsBusy) return;

			Task.Run(() =>
			{
				try
				{
					IsBusy = true;

					// Returning here still runs the finally block, so IsBusy is cleared.
					if (_konto.Id == 0) return;

					using (var repo = ResolveRepository<IOposBelegRepository>())
					{
						Erfassungen = repo.GetDetailedOposBookings(_buchung.MandantId, _konto.Id, DataItem.Belegnummer, false);
					}

					_erfassungenLoaded = true;
				}
				catch (Exception ex)
				{
					Trace.TraceError($"{nameof(OposAusgleichEditViewModel)}.{nameof(InitializePaymentDetails)}: {ex.Formatted()}");
					ShowMessageBox(ex);
				}
				finally
				{
					IsBusy = false;
				}
			});
		}

		void EditBeleg()
		{
			OposBelegStarter.ShowEditDialog(Owner, _buchung.MandantId, DataItem.OposBeleg.OposZahlungsplan, true);
		}

		/// <summary>
		/// The discount is zeroed before the payment, so when the payment becomes 0 the rate
		/// calculation sees a total of 0 and yields a rate of 0.
		/// </summary>
		void CleanPayment()
		{
			EditSkontobetrag = 0;
			EditZahlungsbetrag = 0;
			EditSkontoKontoId = null;

			ResetDetailItems();
		}

		void SetNetPayment()
		{
			EditSkontobetrag = 0;
			EditZahlungsbetrag = DataItem.RemainingAmount;
		}

		/// <summary>
		/// The item's own rate applies while its discount deadline is after the booking date. If
		/// that rate is 0 and a maximum discount amount is set, that fixed amount is used.
		/// Otherwise the account's day-based discount table is used, and the item rate replaces any
		/// non-zero table rate. Example: remaining 200 at 2 % gives a payment of 196.00 and a
		/// discount of 4.00.
		/// </summary>
		void SetSkontoPayment()
		{
			if (DataItem == null || DataItem.UseCustomPayment) return;

			// Falls back to today, unlike GetBelegDatum, which falls back to the fiscal year end.
			var belegdatum = _buchung.Belegdatum > DateTime.MinValue ? _buchung.Belegdatum : DateTime.Today;

			decimal discount = 0;
			if (DataItem.Skontoziel > belegdatum)
			{
				// Check if there's a special discount
				discount = DataItem.Skontosatz;

				if (discount == 0 && DataItem.SkontoMaxBetrag != 0)
				{
					EditZahlungsbetrag = DataItem.RemainingAmount - DataItem.SkontoMaxBetrag;
					EditSkontobetrag = DataItem.SkontoMaxBetrag;
					return;
				}
			}

			if (discount == 0)
			{
				// Calc normal discount
				var tage = (int)(belegdatum - DataItem.Rechnungsdatum).TotalDays;
				// The day count is measured from the invoice date to the booking date, truncated
				// to whole days.
				discount = _konto.PaymentDiscounts.GetDiscountPercentage(tage);

				if (discount != 0 && DataItem.Skontosatz != 0) discount = DataItem.Skontosatz;
			}

			EditZahlungsbetrag = Math.Round(DataItem.RemainingAmount * (100 - discount) / 100, 2, MidpointRounding.AwayFromZero);
			// The discount is taken as the difference, so payment plus discount equals the
			// remaining amount exactly despite the rounding of the payment.
			EditSkontobetrag = DataItem.RemainingAmount - EditZahlungsbetrag;
		}

		/// <summary>
		/// Adds whatever is still open to the discount, so ZahlungsbetragOffen becomes 0. Example:
		/// remaining 100, payment 97, discount 2 gives a discount of 3.
		/// </summary>
		void RemainingAsSkonto()
		{
			EditSkontobetrag += DataItem.RemainingAmount - EditZahlungsbetrag - EditSkontobetrag;
		}

		void CreateDetailItem()
		{
			// The new row takes the unassigned amount and discount, so the row sums balance with
			// the totals.
			DetailItems.Add(new EditPaymentPreviewDetailsItemModel(RequireSteuerschluessel, RevalidateSteuerAndSkonto)
			{
				Betrag = VerbleibenderBetrag,
				DiscountAmount = VerbleibenderSkonto
			});
		}

		/// <summary>
		/// Rebuilds the rows from the tax reference data. When there is no reference data, one row
		/// takes the whole payment and discount. Otherwise the payment is split over the rows even
		/// in manual mode (force), and then the discount is split.
		/// </summary>
		void ResetDetailItems()
		{
			DetailItems.Clear();

			_detailsReference?.ForEach(x => DetailItems.Add(EditPaymentPreviewDetailsItemModel.Create(x, _buchung.Wirtschaftsjahr, Steuerschluessels, Sachkonten, RequireSteuerschluessel, RevalidateSteuerAndSkonto, false)));
			if (DetailItems.Count == 0)
			{
				DetailItems.Add(new EditPaymentPreviewDetailsItemModel(RequireSteuerschluessel, RevalidateSteuerAndSkonto) { Betrag = EditZahlungsbetrag, DiscountAmount = EditSkontobetrag });
			}
			else
			{
				TrySettingBetragToDetails(true);
				TrySettingSkontoToDetails();
			}

			OnPropertyChanged(nameof(CanEditSkontoKonto));
			OnPropertyChanged(nameof(CanEditSteuerschluessel));
		}

		void DeleteDetailItem()
		{
			if (SelectedDetailItem == null) return;
			// At least one row always remains.
			if (DetailItems.Count < 2) return;

			DetailItems.Remove(SelectedDetailItem);
		}

		/// <summary>
		/// The rate is measured against the gross amount (payment + discount). Example: 2 × 100 /
		/// (98 + 2) = 2.00. A gross of 0 gives a rate of 0.
		/// </summary>
		void CalcSkontoSatz()
		{
            _editSkontosatz = EditZahlungsbetrag + EditSkontobetrag != 0 ? Math.Round(EditSkontobetrag * 100 / (EditZahlungsbetrag + EditSkontobetrag), 2, MidpointRounding.AwayFromZero) : 0;
			
			OnPropertyChanged(nameof(EditSkontosatz));
		}

		void CalcSkontoBetrag()
		{
			// This is the inverse of CalcSkontoSatz: discount = payment × rate / (100 − rate).
			// Example: 98 × 2 / 98 = 2.00. A rate of 100 yields 0 to avoid dividing by zero.
			_editSkontobetrag = EditSkontosatz != 100 ? Math.Round(EditZahlungsbetrag * EditSkontosatz / ( 100 - EditSkontosatz), 2, MidpointRounding.AwayFromZero) : 0;

			OnPropertyChanged(nameof(EditSkontobetrag));
		}

		/// <summary>
		/// A single row takes the total directly. With several rows, each row's current amount is
		/// registered as a part with a setter, and the splitter divides the total to 2 decimals.
		/// </summary>
		void TrySettingBetragToDetails(bool force = false)
		{
			if (DetailItems.Count == 1)
			{
				DetailItems[0].Betrag = EditZahlungsbetrag;
			}
			else if (DetailItems.Count > 1 && !UseCustomPayment | force)
			{
				var calculator = new Common.OsTools.Math.ValueSplitter();

				DetailItems.ForEach(x =>
				{
					calculator.AddPartialValue(x.Betrag, y => x.Betrag = y);
				});

				calculator.CalcAndSetValues(EditZahlungsbetrag, 2);
			}
		}

		/// <summary>
		/// In manual mode, the rows' existing discounts serve as the parts when they are non-zero.
		/// Otherwise the row amounts are used.
		/// </summary>
		void TrySettingSkontoToDetails()
		{
			SettingSkontoToDetails(UseCustomPayment);
		}

		/// <summary>
		/// The harmonize command passes false, so the discount is always redistributed using the
		/// row amounts as parts.
		/// </summary>
		void SettingSkontoToDetails(bool useSkontoValue)
		{
			if (DetailItems.Count == 1)
			{
				DetailItems[0].DiscountAmount = EditSkontobetrag;
			}
			else
			{
				var calculator = new Common.OsTools.Math.ValueSplitter();

				if (useSkontoValue && DetailItems.Sum(x => x.DiscountAmount.GetValueOrDefault()) != 0)
				{
					DetailItems.ForEach(x =>
					{
						calculator.AddPartialValue(x.DiscountAmount.GetValueOrDefault(), y => x.DiscountAmount = y);
					});
				}
				else
				{
					DetailItems.ForEach(x =>
					{
						calculator.AddPartialValue(x.Betrag, y => x.DiscountAmount = y);
					});
				}

				calculator.CalcAndSetValues(EditSkontobetrag, 2);
			}
		}

		public void RefreshRemainingValues()
		{
			OnPropertyChanged(nameof(VerbleibenderBetrag));
			OnPropertyChanged(nameof(VerbleibenderSkonto));
		}

		void RevalidateSteuerAndSkonto()
		{
		}

		/// <summary>
		/// Refuses while any validation error is recorded. Null discount account and cost ids are
		/// stored as 0, while the tax key stays nullable. Rows are stored only in manual mode, and
		/// otherwise the item's row list is left empty.
		/// </summary>
		protected override bool Applying()
		{
			if (HasValidationErrors) return false;

			#region ...Daten Ã¼bernehmen

			DataItem.EditZahlungsbetrag = EditZahlungsbetrag;
			DataItem.EditSkontosatz = EditSkontosatz;
			DataItem.EditSkontobetrag = EditSkontobetrag;
			DataItem.EditSkontoKontoId = EditSkontoKontoId;
			DataItem.EditSteuerschluesselId = EditSteuerschluesselId;

			DataItem.UseCustomPayment = UseCustomPayment;

			// Clears the error flag that made Initialize open the item in manual mode.
			DataItem.HasErrors = false;

			DataItem.DetailsItems.Clear();
			if (UseCustomPayment)
			{
				foreach (var item in DetailItems)
				{
					DataItem.DetailsItems.Add(new PaymentPreviewDetailsItem
					{
						KostenstelleId = item.SelectedKostenstelleId.GetValueOrDefault(),
						KostentraegerId = item.SelectedKostentraegerId.GetValueOrDefault(),
						SteuerschluesselId = item.SelectedSteuerschluesselId,
						UstVa13B = (short)item.SelectedUstVa13B,
						SkontoKontoId = item.SelectedSkontoKontoId.GetValueOrDefault(),
						Betrag = item.Betrag,
						DiscountPercentage = item.DiscountPercentage,
						DiscountAmount = item.DiscountAmount
					});
				}
			}

			#endregion

			return true;
		}

		/// <summary>
		/// Each check is recorded through SetValidationError, which keeps HasValidationErrors
		/// current for Applying.
		/// </summary>
		public override string this[string columnName]
		{
			get
			{
				string msg = null;
				switch (columnName)
				{
					case nameof(VerbleibenderBetrag):
						if (VerbleibenderBetrag != 0) msg = "Der verbleibende Betrag muss auf 0 € aufgehen";
						break;

					case nameof(VerbleibenderSkonto):
						if (VerbleibenderSkonto != 0) msg = "Der verbleibende Skonto muss auf 0 € aufgehen";
						break;

					case nameof(EditSkontobetrag):
						// A negative discount is accepted only together with a negative payment.
						if (EditZahlungsbetrag >= 0 && EditSkontobetrag < 0)
							msg = "Der Skontobetrag kann nur bei negativen Zahlungsbeträgen negativ sein.";
						break;

					case nameof(EditSteuerschluesselId):
						if (EditSteuerschluesselId == SteuerschluesselHelper.SteuerbefreitId)
						{
							msg = "Steuersperre (99) ist kein zulässiger Steuerschlüssel";
						}
						else if (EditSkontobetrag != 0 && SteuerschluesselHelper.SondermeldungIds.Contains(EditSteuerschluesselId.GetValueOrDefault()))
						{
							msg = "Der Skonto kann für den Sachverhalt Sondermeldung (OSS) nicht automatisch verbucht werden. Der Skonto ist manuell zu verbuchen.";
						}

						break;
				}

				SetValidationError(columnName, msg);
				return msg;
			}
		}

		#endregion
		/// <summary>
		/// Runs on the worker thread started by Initialize. It keeps IsBusy set while it loads,
		/// which blocks LoadErfassungDetails.
		/// </summary>
		void LoadKontoDetails()
		{
			try
			{
				IsBusy = true;

				using (var repo = ResolveRepository<IKontoRepository>())
				{
					// Load account
					var konto = repo.GetKonto(DataItem.KontoId);
					// A tax key is required only for ledger accounts. && binds tighter than ||, so
					// EuEkSt always requires it, while UvaEkSt requires it only from the
					// VersteuerungAb date on.
					RequireSteuerschluessel = konto != null && konto.Typ == KontenTypen.Sachkonto && (_buchung.Wirtschaftsjahr.Versteuerungsart == Versteuerungsart.EuEkSt || _buchung.Wirtschaftsjahr.Versteuerungsart == Versteuerungsart.UvaEkSt && GetBelegDatum() >= _buchung.Wirtschaftsjahr.VersteuerungAb.Date);
					if (Sachkonten == null)
						Sachkonten = repo.GetSachkonten(DataItem.MandantId).OfType<Konto>().ToList();
				}
				// An item that already has a payment opens on tab 1. Setting TabIndex there
				// through the UI dispatcher triggers InitializePaymentDetails.
				if (HasZahlungsbetrag)
				{
					var owner = this.Owner ?? Common.Ui.Utils.WpfHelper.GetActiveWindow();
					owner?.Dispatcher?.BeginInvoke(DispatcherPriority.Background, new Action(() => TabIndex = 1));
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError($"OposAusgleichEditViewModel.Initialize: {ex.Formatted()}");
				ShowMessageBox(ex);
			}
			finally
			{
				IsBusy = false;
			}
		}
	}
}
