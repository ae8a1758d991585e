using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Vallalia;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;

namespace DrariRia.UI.ViewModels
{
	/// <summary>
	/// Editiert ein Sachkonto.
	/// </summary>
	internal partial class SachkontoEditViewModel : DialogEditViewModelBase
	{
		private readonly long _mandantId;
		private long _mandantNr;
		private Sachkonto _konto;
		private Sachkonto _archivKonto;
		private Wirtschaftsjahr _wj;
		private bool _isSettingArchiveValue;
		private bool _isInitializingValues;
		private bool _isZuordnungInitalized;
		private bool _forceHideMessage;
		private bool _showInfoMessage;
		private DisconnectedSachkontoProperties _sachkontoProperties;
		private DisconnectedSachkontodatenProperties _sachkontodatenProperties;
		private DisconnectedSachkontodatenExProperties _sachkontodatenExProperties;
		private Sachkontodaten _currentDaten;
		private bool _isVallaliaArchivKonto;
		private bool _isArchivKonto;
		private bool _hasArchivKonto;
		private int _tabIndex;
		private string _nummer;
		private ISearchResult _unterkontoVon;
		private string _indexnummer;
		private KeyValuePair<Kontenfachbereiche, string> _selectedFachbereich;
		private string _erweiterteBezeichnung;
		private string _bezeichnungFibu;
		private string _bezeichnungAbschluss;
		private string _fremdbezeichnungFibu;
		private string _fremdbezeichnungAbschluss;
		private string _bemerkungen;
		private string _selektion;
		private DateTime? _validFrom;
		private DateTime? _validTo;
		private bool _isFibuJahreswechsel;
		private bool _isAbstimmen;
		private bool _isOposAnzeige;
		private bool _isWorkflow;
		private bool _useMengen;
		private bool _ignoreUstVa;
		private bool _isFakturaRelevant;
		private bool _isWorkflowRelevant;
		private KeyValuePair<Kontenzuordnung, string> _selectedKontenzuordnung;
		private KeyValuePair<Kontenzuordnung, string> _selectedKontenzuordnung43;
		private KeyValuePair<Kontenarten, string> _selectedKontenart;
		private KeyValuePair<Kontenfunktionen, string> _selectedKontenfunktion;
		private Currency _selectedWaehrung;
		private KeyValuePair<Kontenklassen, string> _selectedKontenklasse;
		private KeyValuePair<KontenGegenstandswerte, string> _selectedGegenstandswertBilanz;
		private KeyValuePair<KontenGegenstandswerte, string> _selectedGegenstandswert43;
		private KeyValuePair<KKEEntwicklungsarten, string> _selectedKapKontenEntwicklungsart;
		private KeyValuePair<Steuerbereiche, string> _selectedSteuerbereich;
		private KeyValuePair<KontenVerdichtung, string> _selectedVerdichtung;
		private BuchungTextbaustein _selectedTextbaustein;
		private ISearchResult _steuerschluessel;
		private ISearchResult _kontoEb;
		private ISearchResult _kontoKonsolidierung;
		private ISearchResult _kontoVerdichtung;
		private ISearchResult _kontoAutoUmbuchung;
		private ISearchResult _kontoLaufendeAfA;
		private ISearchResult _kontoSonderAfa;
		private ISearchResult _kontoFoerdermittel;
		private ISearchResult _kontoInterim;
		private ISearchResult _kontoInterimDebitor;
		private ISearchResult _kontoInterimKreditor;
		private ISearchResult _kostenstelle;
		private ISearchResult _kostentraeger;
		private ISearchResult _kontoUmbuchung;
		private KeyValuePair<SachkontoUmbKontotyp, string> _selectedUmbuchungsFunktion;
		private decimal _umbuchungProzent;
		private DavonPositionen _selectedAddableDavonPosition;
		private IList<DavonPositionen> _davonPositionen;
		private DavonPositionen _selectedDavonPosition;
		private bool _useKam;
		private DateTime? _kontoauszuegeAb;
		private bool _useBuchungsdatum;
		private string _exportPfadLastschrift;
		private string _exportPfadUeberweisung;
		private string _sepaFileAdditionalName;
		private bool _useBankverbindung;
		private Bankverbindung _bankverbindung;
		private int _bankValidationErrorsCount;
		private IList<BuchungTextbaustein> _textbausteine;
		private IList<Currency> _waehrungen;
		private IList<KontoZuordnungModel> _kontoZuordnungen;
		private IList<Kontenplan> _kontenplaene;
		private Kontenplan _selectedKontenplan;
		private bool _showNewKontoNummer;
		private string _newKontoNummer;
		private DateTime _stichtag = DateTime.Today;
		private bool _isVerdichtbar = true;
		private bool _isSelectedVerdichtbar = true;
		private bool _hasKam = true;
		private bool _hasEditRights = true;

		/// <summary>
		/// Gibt die Fehlerliste des aktuell angezeigten Daten-Sets an.
		/// </summary>
		public System.Collections.Generic.IDictionary<string, string> ValidationErrorsCurrent { get; } = new Dictionary<string, string>();

		public System.Collections.Generic.IDictionary<string, string> ValidationErrorsCommon { get; } = new Dictionary<string, string>();

		public System.Collections.Generic.IDictionary<string, string> ValidationErrorsFunction { get; } = new Dictionary<string, string>();

		public System.Collections.Generic.IDictionary<string, string> ValidationErrorsKonto { get; } = new Dictionary<string, string>();

		/// <summary>
		/// Gibt die Fehlerliste der KAM-spezifischen Werte an.
		/// </summary>
		public System.Collections.Generic.IDictionary<string, string> ValidationErrorsKam { get; } = new Dictionary<string, string>();

		/// <summary>
		/// Erstellt einen neuen Dialog zum Anlegen eines Archiv-Sachkontos.
		/// </summary>
		/// <param name="archivKz">
		/// Das ArchivKennzeichnen muss entweder "Vallalia" oder "Kanzlei" sein.
		/// </param>
		public SachkontoEditViewModel(ArchivKennzeichnen archivKz)
		{
			// Only the Vallalia and Kanzlei markers are accepted; any other value throws before
			// the account is created.
			if (archivKz != ArchivKennzeichnen.Vallalia && archivKz !=ArchivKennzeichnen.Kanzlei)
			{
				throw new ArgumentException(@"Das Archivkennzeichen muss Vallalia bzw. Kanzlei sein", nameof(archivKz));
			}

			// The archive account gets no Mandant, so _mandantId stays 0.
			_konto = new Sachkonto { ArchivKz = archivKz };
			// As with a new Mandant account, the single data set starts at DateTime.MinValue so
			// that CurrentDaten exists.
			_konto.AddDaten(DateTime.MinValue);
			IsNew = true;
			// New accounts start without KAM; the field initializer sets it to true for accounts
			// that are edited.
			HasKam = false;
			// Hides the info message for new accounts.
			_forceHideMessage = true;

			// The UI setup runs only when Initialize did not fault; after a fault there is no
			// navigation and no title.
			Initialize(null).ContinueWith(t =>
			{
				// Initialisierung UI-Teile
				InitializeNavigation();
				SetTitle();
			}, TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
		}
		
		/// <summary>
		/// Erstellt einen neuen Dialog zum Anlegen eines Sachkontos für einen Mandanten.
		/// </summary>
		/// <param name="mandantId">
		/// Die MandantenId, die dem Sachkonto zugewiesen werden soll.
		/// </param>
		/// <param name="options">
		/// Die Optionen zum Erstellen eines Sachkontos.
		/// <br></br>
		/// Verwenden Sie hier ggf.:
		/// <list type="bullet">
		/// <item><description>
		/// <see cref="DrariRia.UI.Models.SachkontoCreationOptionsModel.ReferenzKonto"/>, um den Eintrag auf Basis von diesem einzufüllen.
		/// </description></item>
		/// <item><description>
		/// <see cref="DrariRia.UI.Models.SachkontoCreationOptionsModel.IndexNummer"/>, um die Nummer des neuen Kontos zu setzen.
		/// </description></item>
		/// <item><description>
		/// <see cref="DrariRia.UI.Models.SachkontoCreationOptionsModel.KontoNummer"/>, um die Kontonummer des neuen Kontos zu setzen.
		/// </description></item>
		/// <item><description>
		/// <see cref="DrariRia.UI.Models.SachkontoCreationOptionsModel.Wirtschaftsjahr"/>, um den Kontenplan des Mandanten auszuwählen.
		/// </description></item>
		/// <item><description>
		/// <see cref="DrariRia.UI.Models.SachkontoCreationOptionsModel.HauptKontoId"/>, um das Hauptkonto des neuen Kontos vorzugeben.
		/// </description></item>
		/// </list>
		/// </param>
		public SachkontoEditViewModel(long mandantId, SachkontoCreationOptionsModel options = null)
		{
			// Zero or negative ids are rejected because the id is stored on the new account and
			// used to load the fiscal year.
			if (mandantId <= 0)
			{
				throw new ArgumentException(@"Die MandantenId muss größer als 0 sein: " + mandantId);
			}

			_mandantId = mandantId;
			// A fiscal year from the options is kept; if it is null, it may be loaded later when
			// an account number is given.
			_wj = options?.Wirtschaftsjahr;
			IsNew = true;
			HasKam = false;
			_forceHideMessage = true;

			// The reference copy runs on a worker thread first and Initialize(null) is only
			// started after it, because Initialize reads _konto, which InitializeReference may
			// replace or create.
			InitializeReference(options).ContinueWith(t =>
			{
				// A failed reference copy is shown and closes the dialog; nothing more is loaded.
				if (t.IsFaulted)
				{
					var ex = t.Exception.GetBaseException();
					Trace.TraceError($"{nameof(SachkontoEditViewModel)}.{nameof(InitializeReference)}: {ex.Formatted()}");
					ShowMessageBox(ex, button => Close(null, true), false);
				}
				t.Wait();
				// Task.WaitAll blocks this continuation until Initialize finishes; only then does
				// the next continuation set up navigation and the title.
				Task.WaitAll(Initialize(null));
			}).ContinueWith(t =>
			{
				// Initialisierung UI-Teile
				InitializeNavigation();
				SetTitle();
				// Index 5 is the Kontenzuordnung tab; it is set only after navigation exists.
				if (options?.StartOnTabKontenzuordnung ?? false)
				{
					// Tab Kontenzuordnung
					TabIndex = 5;
				}
			}, TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
		}

		/// <summary>
		/// Erstellt einen Dialog zum Editieren eines Sachkontos.
		/// </summary>
		/// <param name="kontoId">
		/// Die Id des zu bearbeitenden Kontos.
		/// </param>
		/// <param name="mandantId">
		/// Die MandantenId des zu bearbeitenden Kontos.
		/// </param>
		/// <param name="options">
		/// Die Optionen zum Bearbeiten eines Sachkontos.
		/// <br></br>
		/// Verwenden Sie hier ggf.:
		/// <list type="bullet">
		/// <item><description>
		/// <see cref="DrariRia.UI.Models.SachkontoEditOptionsModel.Wirtschaftsjahr"/>, um den Kontenplan zu verwenden.
		/// </description></item>
		/// </list>
		/// </param>
		public SachkontoEditViewModel(long kontoId, long? mandantId, SachkontoEditOptionsModel options = null)
		{
			if (kontoId <= 0)
			{
				throw new ArgumentException(@"Die KontoId muss größer als 0 sein: " + kontoId, nameof(kontoId));
			}

			// A missing Mandant id becomes 0, which other code here treats as no Mandant, for
			// example when deciding whether to load a fiscal year.
			_mandantId = mandantId ?? 0;
			_wj = options?.Wirtschaftsjahr;
			// The editing path loads the account by its id directly and needs no reference copy.
			Initialize(kontoId).ContinueWith(t =>
			{
				// Initialisierung UI-Teile
				InitializeNavigation();
				SetTitle();
				if (options?.StartOnTabKontenzuordnung ?? false)
				{
					// Tab Kontenzuordnung
					TabIndex = 5;
				}
			}, TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
		}

		/// <summary>
		/// Erzeugt das neue <see cref="Sachkonto"/>, ggf. als Kopie des Referenzkontos.
		/// </summary>
		private Task InitializeReference(SachkontoCreationOptionsModel options)
		{
			return Task.Run(() =>
			{
				// kann nur anhand der _wj vom aktuell ausgewählten Mandant kopiert werden!
				if (options?.ReferenzKonto != null && options.ReferenzKonto.MandantId == _mandantId && _wj?.Kontenplan != null)
				{
					using (var repository = ResolveRepository<IKontoRepository>(null))
					{
						try
						{
							// If copying throws, the error is only traced and _konto stays null,
							// so the blank account below is created instead and the dialog still
							// opens.
							_konto = repository.CopySachkonto(options.ReferenzKonto, _wj?.Kontenplan, null, true, out string _);
						}
						catch (Exception ex)
						{
							Trace.TraceError("InitializeReference: Fehler beim Kopieren vom Referenzkonto aufgetreten: " + options.ReferenzKonto.GetKontonummer() + " - " + options.ReferenzKonto.BezeichnungFibu + "\n" + ex.Formatted());
						}
					}
				}

				// falls konto noch nicht definiert ist, lieber ein neues Sachkonto erzeugen (ggf. mit Optionen aus options)
				if (_konto == null)
				{
					_konto = new Sachkonto { MandantId = _mandantId };
					// Daten valid from DateTime.MinValue give the new account one data set
					// covering every date, so CurrentDaten is set when the next line uses it.
					_konto.AddDaten(DateTime.MinValue);
					// HauptKontoId 0 means no parent account is set.
					_konto.CurrentDaten.HauptKontoId = options?.HauptKontoId ?? 0;
				}

				// neuem Index eine Nummer geben
				if (!string.IsNullOrWhiteSpace(options?.IndexNummer))
				{
					// A blank or whitespace-only IndexNummer leaves the number of a copied or new
					// account unchanged.
					_konto.Nummer = options.IndexNummer;
				}

				// neuem Sachkonto die Kontonummer geben
				if (!string.IsNullOrWhiteSpace(options?.KontoNummer))
				{
					// _wj ggf. noch laden
					if (_wj == null && _mandantId > 0)
					{
						using (var fibuStammRepository = ResolveRepository<IFibuStammRepository>(null))
						{
							_wj = fibuStammRepository.GetCurrentFibuWirtschaftsjahr(_mandantId, true, true);
						}
					}

					// wenn wir uns jetzt einen Kontenplan holen konnten, dann weisen wir dem Konto wie gewünscht eine Kontonummer zu
					if (_wj?.Kontenplan?.Nummer > 0)
					{
						_konto.SetKontonummer(_wj.Kontenplan, options.KontoNummer);
					}
				}
			});
		}
	}
}
