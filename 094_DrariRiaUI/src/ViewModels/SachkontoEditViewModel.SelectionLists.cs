/*
 * Fills the selection lists of the ledger-account edit dialog from enums and picks each list's
 * first entry as its starting value. It also builds the autocomplete providers for account,
 * tax-key and cost-centre fields, wires period navigation, and holds the bindable properties. Most
 * selection setters compare only the enum key, record the change through SetCustomPropertyValue,
 * and then raise PropertyChanged. The per-chart-of-accounts number mapping is built lazily. The
 * TabIndex setter calls InitializeKontoNummerZuordnung, which loads only when tab 5 is active or
 * force is passed, and does the work on a thread-pool task. Period changes from the navigation
 * model reload CurrentDaten in the background under _navigationLock and assign the result through
 * the Dispatcher.
 */
using Vallalia.ApiProxyFactory;
using Vallalia.ApiProxyFactory.CatalogOnline;
using Vallalia.ApiProxyFactory.ConfigurationOnline;
using Vallalia.ApiProxyFactory.DmsOnline;
using Vallalia.ApiProxyFactory.RechnungswesenOnline;
using Vallalia.ApiProxyFactory.WbiOnline;
using Vallalia.Applications;
using Vallalia.BusinessObjects;
using Vallalia.Common.Applications;
using Vallalia.Common.Constants;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.OsTools.IO;
using Vallalia.Common.OsTools.Primitives;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.UI.Behaviors.Validation;
using Vallalia.Common.UI.Collections;
using Vallalia.Common.UI.Commands;
using Vallalia.Common.UI.Graphic;
using Vallalia.Common.UI.Helper;
using Vallalia.Common.UI.Interfaces;
using Vallalia.Common.UI.PropertyGrid.Editors;
using Vallalia.Common.UI.ViewModels;
using Vallalia.Data;
using Vallalia.Data.StammdatenData;
using Vallalia.Interfaces;
using Vallalia.Microsoft.WindowsAPICodePack.Dialogs;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Constants;
using Vallalia.Rechnungswesen.StandardKonten;
using Vallalia.Resources;
using Vallalia.Services;
using Vallalia.Security;
using DrariRia.UI.Factories.ApiProxy;
using DrariRia.UI.Helper;
using DrariRia.UI.Models;
using DrariRia.UI.Providers;
using DrariRia.UI.Repositories;
using DrariRia.UI.Repositories.Api;
using DrariRia.UI.Views;
using Vallalia.Steuern;
using Vallalia.Steuern.Constants;
using Vallalia.Steuern.SteuernApi;
using Vallalia.Wbi.Common.Constants;
using Vallalia.Wbi.Common.ServerInterfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DrariRia.UI.ViewModels
{
	internal partial class SachkontoEditViewModel : DialogEditViewModelBase
	{
		/// <summary>
		/// Serialises the background loads started by NavigationModel.NotifyItemChanged, so rapid
		/// navigation queues the reads of _konto.CurrentDaten instead of running them in parallel.
		/// </summary>
		private readonly object _navigationLock = new object();

		#region Initializing
		/// <summary>
		/// Writes the backing fields directly instead of going through the setters, so setup
		/// neither calls SetCustomPropertyValue nor raises PropertyChanged. On an empty list
		/// FirstOrDefault yields the default pair: the enum's default key and a null label.
		/// </summary>
		private void InitializeSelectionLists()
		{
			// Each Fachbereich label is prefixed with its number from
			// SachkontoFormatNummer.GetFachbereichNr, giving "<nr> - <name>".
			Fachbereiche = EnumHelper.GetValues<Kontenfachbereiche>((fb, name) =>
				$"{SachkontoFormatNummer.GetFachbereichNr(fb)} - {name}");
			Kontenzuordnungen = EnumHelper.GetValues<Kontenzuordnung>();
			Kontenzuordnungen43 = EnumHelper.GetValues<Kontenzuordnung>();
			Kontenarten = EnumHelper.GetValues<Kontenarten>();
			KamKontoTypes = EnumHelper.GetValues<KamSachkontoTyp>();

			// Only the functions from Sachkonto.DefaultSettableStammFunktionen are offered, each
			// labelled with its enum description.
			var kontoFunktionen = new List<KeyValuePair<Kontenfunktionen, string>>();
			foreach (var funktion in Sachkonto.DefaultSettableStammFunktionen())
			{
				kontoFunktionen.Add(new KeyValuePair<Kontenfunktionen, string>(funktion, funktion.GetEnumDescription()));
			}
			// Sorts alphabetically by label. The block below then lifts the None entry to position
			// 0, so the empty choice comes first whatever its label.
			kontoFunktionen = kontoFunktionen.OrderBy(x => x.Value).ToList();
			// SingleOrDefault throws if None appears twice. If None is absent it returns the
			// default pair, and the Contains check keeps an unmatched pair from being moved or
			// inserted.
			var emptyFunktion = kontoFunktionen.SingleOrDefault(x => Equals(x.Key, Vallalia.Kontenfunktionen.None));
			if (kontoFunktionen.Contains(emptyFunktion))
			{
				kontoFunktionen.Remove(emptyFunktion);
				kontoFunktionen.Insert(0, emptyFunktion);
			}
			Kontenfunktionen = new ObservableCollection<KeyValuePair<Kontenfunktionen, string>>(kontoFunktionen);
			// Members from BilanzAktiv to GuVSonstigeAufwendungen get a prefix equal to their
			// integer value minus one. For example, a member with value 3 shows as "2 - <name>".
			// Members outside that range show only their name.
			Kontenklassen = EnumHelper.GetValues<Kontenklassen>((e, v) => e >= Vallalia.Kontenklassen.BilanzAktiv && e <= Vallalia.Kontenklassen.GuVSonstigeAufwendungen
				? $"{(int)e - 1} - {v}"
				: v);
			GegenstandswerteBilanz = EnumHelper.GetValues<KontenGegenstandswerte>();
			Gegenstandswerte43 = EnumHelper.GetValues<KontenGegenstandswerte>();
			KapKontenEntwicklungsarten = EnumHelper.GetValues<KKEEntwicklungsarten>();
			Steuerbereiche = EnumHelper.GetValues<Steuerbereiche>();
			Umbuchungsfunktionen = EnumHelper.GetValues<SachkontoUmbKontotyp>();
			Verdichtungen = EnumHelper.GetValues<KontenVerdichtung>();

			_selectedFachbereich = Fachbereiche.FirstOrDefault();
			_selectedKontenzuordnung = Kontenzuordnungen.FirstOrDefault();
			_selectedKontenzuordnung43 = Kontenzuordnungen43.FirstOrDefault();
			_selectedKontenart = Kontenarten.FirstOrDefault();
			_selectedKamKontoType = KamKontoTypes.FirstOrDefault();
			_selectedKontenfunktion = Kontenfunktionen.FirstOrDefault();
			_selectedKontenklasse = Kontenklassen.FirstOrDefault();
			// The class for a new copied account starts from the same first entry as the current
			// class.
			_newKontoKontenklasse = Kontenklassen.FirstOrDefault();
			_selectedGegenstandswertBilanz = GegenstandswerteBilanz.FirstOrDefault();
			_selectedGegenstandswert43 = Gegenstandswerte43.FirstOrDefault();
			_selectedKapKontenEntwicklungsart = KapKontenEntwicklungsarten.FirstOrDefault();
			_selectedSteuerbereich = Steuerbereiche.FirstOrDefault();
			_selectedUmbuchungsFunktion = Umbuchungsfunktionen.FirstOrDefault();
			_selectedVerdichtung = Verdichtungen.FirstOrDefault();
		}

		private void InitializeAutoCompleteProviders()
		{
			// With a client (_mandantId > 0) the chart of accounts comes from the fiscal year _wj;
			// without one it comes from SelectedKontenplan. A null id falls back to 0, and that
			// value feeds both the tax-key and account providers.
			var kontenplanId = (_mandantId > 0
				? _wj?.KontenplanId
				: SelectedKontenplan.Id) ?? 0;
			SteuerschluesselAutoCompleteProvider = new SteuerschluesselAutoCompleteProvider(kontenplanId) { Stichtag = _stichtag };
			// Firm-archive accounts are searched when this account is firm-archived or whenever a
			// client is set. Vallalia-archive accounts are searched only when this account itself
			// carries the Vallalia archive mark.
			KontoAutoCompleteProvider = new KontoAutoCompleteProvider(_mandantId, kontenplanId, _stichtag)
			{
				IncludeSachkontenArchiv = _konto.ArchivKz == ArchivKennzeichnen.Kanzlei || _mandantId > 0,
				IncludeSachkontenVallaliaArchiv = _konto.ArchivKz == ArchivKennzeichnen.Vallalia
			};
			// Copies the archive flags from the main provider and restricts results to accounts
			// with the Interim function.
			InterimKontoAutoCompleteProvider = new KontoAutoCompleteProvider(_mandantId, kontenplanId, _stichtag)
			{
				IncludeSachkontenArchiv = KontoAutoCompleteProvider.IncludeSachkontenArchiv,
				IncludeSachkontenVallaliaArchiv = KontoAutoCompleteProvider.IncludeSachkontenVallaliaArchiv,
				KontenFunktion = Vallalia.Kontenfunktionen.Interim
			};
			// Shares the main provider instance rather than creating a new one, so any setting
			// changed on either affects both fields.
			VerdichtungsKontoAutoCompleteProvider = KontoAutoCompleteProvider;
			KostenstellenAutoCompleteProvider = new KostenstellenAutoCompleteProvider(_mandantId);
			// Same provider type as for cost centres; the extra true argument is the only
			// difference in how the cost-object provider is built.
			KostentraegerAutoCompleteProvider = new KostenstellenAutoCompleteProvider(_mandantId, true);
		}

		private void InitializeNavigation()
		{
			// The navigation model is derived from the loaded account. NavigationModel has a
			// private setter with no notification, so the explicit OnPropertyChanged at the end
			// tells bindings about the new instance.
			NavigationModel = _konto.ToNavigationModel();
			NavigationModel.NotifyItemChanged = () =>
			{
				// This runs on a thread-pool thread, one load at a time. The previous IsBusy is
				// saved and restored so an outer busy state is not cleared early. The period is
				// assigned on the UI thread. Errors are only traced and never shown.
				Task.Run(() =>
				{
					lock (_navigationLock)
					{
						var busy = IsBusy;
						try
						{
							IsBusy = true;
							// The read of _konto.CurrentDaten happens on the worker thread. Only
							// the assignment, which runs CurrentChanging/CurrentChanged and raises
							// notifications, is marshalled to the dispatcher.
							var daten = _konto.CurrentDaten;
							Dispatcher.Invoke(() => CurrentDaten = daten);
						}
						catch (Exception ex)
						{
							Trace.TraceError($"{nameof(SachkontoEditViewModel)}.{nameof(InitializeNavigation)}: {ex.Formatted()}");
						}
						finally
						{
							IsBusy = busy;
						}
					}
				});
			};
			// The first period is loaded synchronously on the calling thread, not through the
			// background callback.
			CurrentDaten = _konto.CurrentDaten;
			OnPropertyChanged(nameof(NavigationModel));
		}

		/// <summary>
		/// Returns an already completed task when the mapping is already loaded, or when force is
		/// false and tab 5 is not the active tab. Otherwise it returns the running load task so
		/// callers can await it.
		/// </summary>
		private Task InitializeKontoNummerZuordnung(bool force = false)
		{
			if (_isZuordnungInitalized)
			{
				return Task.CompletedTask;
			}
			if (!force && TabIndex != 5)
			{
				return Task.CompletedTask;
			}

			// The flag is set before the task starts so later tab switches return early.
			_isZuordnungInitalized = true;
			return Task.Run(() =>
			{
				try
				{
					IsBusy = true;
					// The flag is reset on failure so the next visit retries. The finally clears
					// IsBusy whatever its earlier value.
					InitializeKontoNummerZuordnung(_konto, null);
				}
				catch (Exception ex)
				{
					_isZuordnungInitalized = false;
					Trace.TraceError($"{nameof(SachkontoEditViewModel)}.{nameof(InitializeKontoNummerZuordnung)}: {ex.Formatted()}");
					ShowMessageBox(ex);
				}
				finally
				{
					IsBusy = false;
				}
			});
		}

		/// <summary>
		/// Builds one KontoZuordnungModel per entry in _kontenplaene for the given account and,
		/// when archiv is not null, overlays its archive values. The background load always passes
		/// null for archiv.
		/// </summary>
		private void InitializeKontoNummerZuordnung(Sachkonto konto, Sachkonto archiv)
		{
			// Keeps the old list so its models can be unsubscribed before the list is replaced;
			// otherwise edits to stale models would still mark the mapping as changed.
			var kontoZuordnungen = KontoZuordnungen;
			kontoZuordnungen?.ToList().ForEach(x => x.PropertyChanged -= KontoNummerZuordnungChanging);

			var zuordnungen = new List<KontoZuordnungModel>();
			foreach (var plan in _kontenplaene)
			{
				zuordnungen.Add(new KontoZuordnungModel(konto, plan));
			}
			if (archiv != null)
			{
				zuordnungen.ForEach(x => x.SetArchivValues(archiv));
			}

			// Handlers are attached only after SetArchivValues has run, so any notifications it
			// raises do not count as user changes.
			zuordnungen.ForEach(x => x.PropertyChanged += KontoNummerZuordnungChanging);
			KontoZuordnungen = zuordnungen;
		}
		#endregion Initializing

		#region Events

		/// <summary>
		/// Any property change on any mapping model marks KontenplanZuordnungen as a changed custom
		/// property; which property changed is not examined.
		/// </summary>
		private void KontoNummerZuordnungChanging(object sender, PropertyChangedEventArgs args)
		{
			SetCustomPropertyValue(SachkontoDisconnectedProperties.KontenplanZuordnungen);
		}
		#endregion Events

		#region Overrides
		protected override void SetTitle()
		{
			// A new account gets fixed text, and an existing one gets "Nummer - BezeichnungFibu".
			// Both end with the client number. Example: Nummer "1200", BezeichnungFibu "Bank",
			// _mandantNr 10 gives "1200 - Bank (Mandant 10)".
			Title = (IsNew ? "Sachkonto neu anlegen" : Nummer + " - " + BezeichnungFibu) + $" (Mandant {_mandantNr})";
		}
		#endregion Overrides

		#region Commands
		/// <summary>
		/// The command properties raise no change notification, so a reassignment after the view
		/// has bound is not picked up by existing bindings.
		/// </summary>
		public ICommand SetArchiveValueCommand { get; private set; }

		public ICommand HideInfoCommand { get; private set; }

		public ICommand AddDavonPositionCommand { get; private set; }

		public ICommand RemoveDavonPositionCommand { get; private set; }

		public ICommand LastschriftPfadSelectCommand { get; private set; }

		public ICommand LastschriftPfadRemoveCommand { get; private set; }

		public ICommand UeberweisungPfadSelectCommand { get; private set; }

		public ICommand UeberweisungPfadRemoveCommand { get; private set; }

		public ICommand DeleteKontoCommand { get; private set; }

		public ICommand StartCopyKontoCommand { get; private set; }

		public ICommand CreateCopyKontoCommand { get; private set; }

		public ICommand CancelCopyKontoCommand { get; private set; }
		#endregion Commands

		#region Properties
		public long KontoId => _konto.Id;

		public bool HasEditRights
		{
			get => _hasEditRights;
			set
			{
				if (_hasEditRights != value)
				{
					_hasEditRights = value;
					OnPropertyChanged(nameof(HasEditRights));
				}
			}
		}

		/// <summary>
		/// Re-read from the current application model on every access and never notified, so it
		/// reflects the scenario at the time a binding reads it.
		/// </summary>
		public bool IsOnlineVersion => ApplicationModelBase<DefaultApplicationModel>.CurrentInstance.ApplicationScenario == ApplicationScenario.Online;

		public bool IsKanzleiVersion => !IsOnlineVersion;

		public bool IsVerdichtbar
		{
			get => _isVerdichtbar;
			set
			{
				if (_isVerdichtbar != value)
				{
					_isVerdichtbar = value;
					OnPropertyChanged(nameof(IsVerdichtbar));
				}
			}
		}

		/// <summary>
		/// Switching tabs starts the lazy mapping load without awaiting it, so the setter returns
		/// at once while the task runs.
		/// </summary>
		public int TabIndex
		{
			get => _tabIndex;
			set
			{
				if (_tabIndex != value)
				{
					_tabIndex = value;
					OnPropertyChanged(nameof(TabIndex));
					InitializeKontoNummerZuordnung(false);
				}
			}
		}

		public ValidityFromNavigationModel NavigationModel { get; private set; }

		/// <summary>
		/// Compared by reference. CurrentChanging runs while the old period is still in
		/// _currentDaten, and CurrentChanged runs after the new one is stored and announced.
		/// </summary>
		public Sachkontodaten CurrentDaten
		{
			get => _currentDaten;
			set
			{
				if (_currentDaten != value)
				{
					CurrentChanging();
					_currentDaten = value;
					OnPropertyChanged(nameof(CurrentDaten));
					CurrentChanged();
				}
			}
		}

		public Sachkonto ArchivKonto
		{
			get => _archivKonto;
			set
			{
				if (_archivKonto != value)
				{
					_archivKonto = value;
					OnPropertyChanged(nameof(ArchivKonto));
				}
			}
		}

		public SteuerschluesselAutoCompleteProvider SteuerschluesselAutoCompleteProvider { get; private set; }

		public KontoAutoCompleteProvider KontoAutoCompleteProvider { get; private set; }

		public KontoAutoCompleteProvider InterimKontoAutoCompleteProvider { get; private set; }

		public KontoAutoCompleteProvider VerdichtungsKontoAutoCompleteProvider { get; private set; }

		public KostenstellenAutoCompleteProvider KostenstellenAutoCompleteProvider { get; private set; }

		public KostenstellenAutoCompleteProvider KostentraegerAutoCompleteProvider { get; private set; }

		public IList<KeyValuePair<Kontenfachbereiche, string>> Fachbereiche { get; private set; }

		public IList<KeyValuePair<Kontenzuordnung, string>> Kontenzuordnungen { get; private set; }

		public IList<KeyValuePair<Kontenzuordnung, string>> Kontenzuordnungen43 { get; private set; }

		public IList<KeyValuePair<Kontenarten, string>> Kontenarten { get; private set; }

		public ObservableCollection<KeyValuePair<Kontenfunktionen, string>> Kontenfunktionen { get; private set; }

		public IList<KeyValuePair<Waehrung, string>> Currencies { get; private set; }

		public IList<KeyValuePair<Kontenklassen, string>> Kontenklassen { get; private set; }

		public IList<KeyValuePair<KontenGegenstandswerte, string>> GegenstandswerteBilanz { get; private set; }

		public IList<KeyValuePair<KontenGegenstandswerte, string>> Gegenstandswerte43 { get; private set; }

		public IList<KeyValuePair<KontenVerdichtung, string>> Verdichtungen { get; private set; }

		public IList<KeyValuePair<Steuerbereiche, string>> Steuerbereiche { get; private set; }

		public IList<KeyValuePair<SachkontoUmbKontotyp, string>> Umbuchungsfunktionen { get; private set; }

		public IList<KeyValuePair<KKEEntwicklungsarten, string>> KapKontenEntwicklungsarten { get; private set; }

		/// <summary>
		/// Replacing the list clears SelectedTextbaustein before notifying, so no selection points
		/// into the old list.
		/// </summary>
		public IList<BuchungTextbaustein> Textbausteine
		{
			get => _textbausteine;
			set
			{
				if (_textbausteine != value)
				{
					_textbausteine = value;
					SelectedTextbaustein = null;
					OnPropertyChanged(nameof(Textbausteine));
				}
			}
		}

		/// <summary>
		/// As with Textbausteine, a new currency list drops the current selection.
		/// </summary>
		public IList<Currency> Waehrungen
		{
			get => _waehrungen;
			set
			{
				if (_waehrungen != value)
				{
					_waehrungen = value;
					SelectedWaehrung = null;
					OnPropertyChanged(nameof(Waehrungen));
				}
			}
		}

		/// <summary>
		/// The chart list also feeds InitializeKontoNummerZuordnung through _kontenplaene.
		/// Replacing it clears SelectedKontenplan and raises NewKontoNummer, which is named by
		/// string.
		/// </summary>
		public IList<Kontenplan> Kontenplaene
		{
			get => _kontenplaene;
			set
			{
				if (_kontenplaene != value)
				{
					_kontenplaene = value;
					SelectedKontenplan = null;
					OnPropertyChanged(nameof(Kontenplaene));
					OnPropertyChanged("NewKontoNummer");
				}
			}
		}

		public Kontenplan SelectedKontenplan
		{
			get => _selectedKontenplan;
			set
			{
				if (_selectedKontenplan != value)
				{
					_selectedKontenplan = value;
					OnPropertyChanged(nameof(SelectedKontenplan));
				}
			}
		}

		public DisconnectedSachkontoProperties SachkontoProperties
		{
			get => _sachkontoProperties;
			set
			{
				if (_sachkontoProperties != value)
				{
					_sachkontoProperties = value;
					OnPropertyChanged(nameof(SachkontoProperties));
				}
			}
		}

		public DisconnectedSachkontodatenProperties SachkontodatenProperties
		{
			get => _sachkontodatenProperties;
			set
			{
				if (_sachkontodatenProperties != value)
				{
					_sachkontodatenProperties = value;
					OnPropertyChanged(nameof(SachkontodatenProperties));
				}
			}
		}

		public DisconnectedSachkontodatenExProperties SachkontodatenExProperties
		{
			get => _sachkontodatenExProperties;
			set
			{
				if (_sachkontodatenExProperties != value)
				{
					_sachkontodatenExProperties = value;
					OnPropertyChanged(nameof(SachkontodatenExProperties));
				}
			}
		}

		public bool IsVallaliaArchivKonto
		{
			get => _isVallaliaArchivKonto;
			set
			{
				if (_isVallaliaArchivKonto != value)
				{
					_isVallaliaArchivKonto = value;
					OnPropertyChanged(nameof(IsVallaliaArchivKonto));
				}
			}
		}

		/// <summary>
		/// Both archive flags raise IsOrHasArchivKonto as well, because that property is computed
		/// and has no setter of its own.
		/// </summary>
		public bool IsArchivKonto
		{
			get => _isArchivKonto;
			set
			{
				if (_isArchivKonto != value)
				{
					_isArchivKonto = value;
					OnPropertyChanged(nameof(IsArchivKonto));
					OnPropertyChanged(nameof(IsOrHasArchivKonto));
				}
			}
		}

		public bool HasArchivKonto
		{
			get => _hasArchivKonto;
			set
			{
				if (_hasArchivKonto != value)
				{
					_hasArchivKonto = value;
					OnPropertyChanged(nameof(HasArchivKonto));
					OnPropertyChanged(nameof(IsOrHasArchivKonto));
				}
			}
		}

		public bool IsOrHasArchivKonto => IsArchivKonto || HasArchivKonto;

		public bool HasKam
		{
			get => _hasKam;
			set
			{
				if (_hasKam != value)
				{
					_hasKam = value;
					OnPropertyChanged(nameof(HasKam));
				}
			}
		}

		/// <summary>
		/// Has no change notification, so bindings see only the value present when they first read
		/// it.
		/// </summary>
		public bool HasKamData { get; private set; }

		public bool ShowInfoMessage
		{
			// The getter also hides the message when _forceHideMessage is set. The setter compares
			// only _showInfoMessage, so a change to _forceHideMessage needs its own notification
			// to reach bindings.
			get => _showInfoMessage && !_forceHideMessage;
			set
			{
				if (_showInfoMessage != value)
				{
					_showInfoMessage = value;
					OnPropertyChanged(nameof(ShowInfoMessage));
				}
			}
		}

		public string Nummer
		{
			get => _nummer;
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					OnPropertyChanged(nameof(Nummer));
				}
			}
		}

		/// <summary>
		/// Order matters here: the Hauptkonto change is recorded and announced before
		/// ApplyHauptkontoSettings derives settings from the new parent account.
		/// </summary>
		public ISearchResult UnterkontoVon
		{
			get => _unterkontoVon;
			set
			{
				if (_unterkontoVon != value)
				{
					_unterkontoVon = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Hauptkonto);
					OnPropertyChanged(nameof(UnterkontoVon));
					ApplyHauptkontoSettings();
				}
			}
		}

		public string Indexnummer
		{
			get => _indexnummer;
			set
			{
				if (_indexnummer != value)
				{
					// Empty or whitespace input is stored as null. The comparison uses the raw
					// value, so setting "  " while the field is null still stores null and raises
					// PropertyChanged.
					_indexnummer = !string.IsNullOrWhiteSpace(value) ? value : null;
					OnPropertyChanged(nameof(Indexnummer));
				}
			}
		}

		/// <summary>
		/// Like the other selection setters, this one compares only the key, so a pair with the
		/// same key but a different label is ignored. Unlike the others, it does not call
		/// SetCustomPropertyValue.
		/// </summary>
		public KeyValuePair<Kontenfachbereiche, string> SelectedFachbereich
		{
			get => _selectedFachbereich;
			set
			{
				if (_selectedFachbereich.Key != value.Key)
				{
					_selectedFachbereich = value;
					OnPropertyChanged(nameof(SelectedFachbereich));
				}
			}
		}

		public KeyValuePair<Kontenzuordnung, string> SelectedKontenzuordnung
		{
			get => _selectedKontenzuordnung;
			set
			{
				if (_selectedKontenzuordnung.Key != value.Key)
				{
					_selectedKontenzuordnung = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Kontenzuordnung);
					OnPropertyChanged(nameof(SelectedKontenzuordnung));
				}
			}
		}

		public KeyValuePair<Kontenzuordnung, string> SelectedKontenzuordnung43
		{
			get => _selectedKontenzuordnung43;
			set
			{
				if (_selectedKontenzuordnung43.Key != value.Key)
				{
					_selectedKontenzuordnung43 = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Kontenzuordnung43);
					OnPropertyChanged(nameof(SelectedKontenzuordnung43));
				}
			}
		}

		public KeyValuePair<Kontenarten, string> SelectedKontenart
		{
			get => _selectedKontenart;
			set
			{
				if (_selectedKontenart.Key != value.Key)
				{
					_selectedKontenart = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Kontenart);
					OnPropertyChanged(nameof(SelectedKontenart));
				}
			}
		}

		/// <summary>
		/// Also raises Steuerschluessel and CanIgnoreUstVa by string name, so bindings on those
		/// properties re-read them after the function changes.
		/// </summary>
		public KeyValuePair<Kontenfunktionen, string> SelectedKontenfunktion
		{
			get => _selectedKontenfunktion;
			set
			{
				if (_selectedKontenfunktion.Key != value.Key)
				{
					_selectedKontenfunktion = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Funktion);
					OnPropertyChanged(nameof(SelectedKontenfunktion));
					OnPropertyChanged("Steuerschluessel");
					OnPropertyChanged("CanIgnoreUstVa");
				}
			}
		}

		public KeyValuePair<Kontenklassen, string> SelectedKontenklasse
		{
			get => _selectedKontenklasse;
			set
			{
				if (_selectedKontenklasse.Key != value.Key)
				{
					_selectedKontenklasse = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Klasse);
					OnPropertyChanged(nameof(SelectedKontenklasse));
				}
			}
		}

		public KeyValuePair<KontenGegenstandswerte, string> SelectedGegenstandswertBilanz
		{
			get => _selectedGegenstandswertBilanz;
			set
			{
				if (_selectedGegenstandswertBilanz.Key != value.Key)
				{
					_selectedGegenstandswertBilanz = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.GegenstandswertBilanz);
					OnPropertyChanged(nameof(SelectedGegenstandswertBilanz));
				}
			}
		}

		public KeyValuePair<KontenGegenstandswerte, string> SelectedGegenstandswert43
		{
			get => _selectedGegenstandswert43;
			set
			{
				if (_selectedGegenstandswert43.Key != value.Key)
				{
					_selectedGegenstandswert43 = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Gegenstandswert43);
					OnPropertyChanged(nameof(SelectedGegenstandswert43));
				}
			}
		}

		/// <summary>
		/// A change is recorded under the Kapitalkontenentwicklung custom property.
		/// </summary>
		public KeyValuePair<KKEEntwicklungsarten, string> SelectedKapKontenEntwicklungsart
		{
			get => _selectedKapKontenEntwicklungsart;
			set
			{
				if (_selectedKapKontenEntwicklungsart.Key != value.Key)
				{
					_selectedKapKontenEntwicklungsart = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Kapitalkontenentwicklung);
					OnPropertyChanged(nameof(SelectedKapKontenEntwicklungsart));
				}
			}
		}
		#endregion Properties
	}
}
