/*
 * Builds and wires the models of the account-sheet window around one data model, then gives the
 * host access to closing, disposal, navigation, help and key handling. The constructor creates the
 * models in dependency order: options first, the system model from the options, then the
 * account-sheet model from system, options, info and arguments, and finally links the options back
 * to it. The instance is kept in a static property, and the window title is refreshed whenever the
 * account-sheet model reports a new client name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Utils;
using Vallalia.Config;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Properties;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
	internal sealed class ApplicationModel : IApplicationModel
	{
		private readonly IDataModel _dataModel;
		private static string _executionDir;

		/// <summary>
		/// Wird verwendet wenn das Kontenblatt von Mandant oder Journal aus aufgerufen wird.
		/// </summary>
		internal const string Url = "hmdkontoblatt://showkonto";

		public ApplicationModel(WindowBaseExt mainWindow, IDataModel dataModel, Common.Ui.Models.InfoModel infoModel, string[] args)
		{
			_dataModel = dataModel;
			MainWindowModel = new MainWindowModel(mainWindow.Dispatcher);
			OptionsModel = new OptionsModel(dataModel);
			SystemModel = new SystemModel(dataModel, mainWindow, OptionsModel);
			InfoModel = infoModel;
			
			KontoblattModel = new KontoblattModel(SystemModel, OptionsModel, InfoModel, args);
			// This back-link can only be set here, because the account-sheet model is built from
			// the options model that needs it.
			OptionsModel.KontoblattModel = KontoblattModel;

			// Derzeit ist nur ein Kontenblatt erlaubt
			Instance = this;
			// Keeps the title current, for example "InfoTitle - Mandant 12, Name" once MandantName
			// changes.
			KontoblattModel.PropertyChanged += KontoblattModel_PropertyChanged;
			// With a null data model this stays null.
			IsClassicSb = _dataModel?.IsSbClassicSb;
			ShowHelpCommand = new DelegateCommand(s => { ShowHelp("1001"); });
		}

		public DelegateCommand ShowHelpCommand { get; set; }

		private void KontoblattModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(KontoblattModel.MandantName))
			{
				InfoModel.AppTitle = $"{InfoModel.InfoTitle} - Mandant {_dataModel.MandantNummer}, {KontoblattModel.MandantName}";
			}
		}

		[PublicAPI]
		internal SystemModel SystemModel { get; set; }
		public KontoblattModel KontoblattModel { get; private set; }
		public OptionsModel OptionsModel { get; private set; }
		public MainWindowModel MainWindowModel { get; private set; }
		public Common.Ui.Models.InfoModel InfoModel { get; set; }

		public bool? IsClassicSb { get; set; }

		/// <summary>
		/// A forced shutdown closes without asking. Otherwise DocumentClosing runs synchronously on
		/// the system dispatcher at Send priority, and any non-bool result counts as allowing the
		/// close.
		/// </summary>
		public bool CanClose()
		{
			if (SystemModel.ForcedShutdown)
				return true;
			object res = SystemModel.Dispatcher.Invoke(DispatcherPriority.Send, new Func<bool>(() => KontoblattModel.DocumentClosing(null)));
			if (res is bool)
				return (bool)res;
			return true;
		}

		/// <summary>
		/// Settings are saved before disposal. Nulling the models makes the null-conditional calls
		/// skip these steps on a second Dispose.
		/// </summary>
		public void Dispose()
		{
			KontoblattModel?.SaveSettings();
			KontoblattModel?.Dispose();
			KontoblattModel = null;
			SystemModel?.Dispose();
			SystemModel = null;
		}

		public void ShowKonto(long zeitraumId, DateTime? stichtag, DateTime? startDatum,
			DateTime? endeDatum, long buchungsArt, long kontoId, long kontoNummer, long erfassungsId, long erfassungsNummer)
		{
			// The argument order changes here, with buchungsArt moved to second place.
			KontoblattModel?.ShowKonto(zeitraumId, buchungsArt, stichtag, startDatum, endeDatum, kontoId,
				kontoNummer, erfassungsId, erfassungsNummer);
		}

		public void Activate(System.Windows.Window window = null)
		{
			// Activation is deferred to Background priority. Without a window argument it falls
			// back to the application's main window, or does nothing if there is none.
			SystemModel.Dispatcher.Dispatch(() =>
			{
				var w = window ?? System.Windows.Application.Current?.MainWindow;
				w?.Activate();
			}, DispatcherPriority.Background);
		}

		public long MandantId => _dataModel.MandantNummer;

		public void CollectStatistics(int feature, int count)
		{
			_dataModel.CollectStatistics(feature, count);
		}

		public void SaveSettings()
		{
		}


		[PublicAPI]
		public static ApplicationModel Instance { get; private set; }

		[PublicAPI]
		public static string ExecutionDir
		{
			get
			{
				// The directory is computed once from the entry assembly and cached. An empty
				// value is treated as not yet computed.
				if (!string.IsNullOrEmpty(_executionDir))
					return _executionDir;
				return _executionDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
			}
		}

		public static void ShowHelp(string topic = null)
		{
			try
			{
				// A relative help path is resolved against Winmenue.LocalAssemblyDir. An empty
				// topic opens "Aufbau1.htm". A missing file or any exception is only traced, never
				// rethrown.
				string onlineHelp = AppSettings.Default.OnlineHelp;
				if (!System.IO.Path.IsPathRooted(onlineHelp))
					onlineHelp = System.IO.Path.Combine(Winmenue.LocalAssemblyDir, onlineHelp);
				if (File.Exists(onlineHelp))
					System.Windows.Forms.Help.ShowHelp(null, onlineHelp, System.Windows.Forms.HelpNavigator.TopicId, string.IsNullOrEmpty(topic) ? "Aufbau1.htm": topic);
				else
					Trace.TraceError("Hilfedatei " + onlineHelp + " nicht gefunden.");
			}
			catch (Exception ex)
			{
				Trace.TraceError("Konnte Hilfedatei nicht aufrufen:\r\n" + ex.Message);
			}
		}

		public bool ShowAdminOptions
		{
			// Admin options are shown only when IsAsp is false and the user has admin privilege.
			get { return !_dataModel.IsAsp && _dataModel.HasAdminPrivilege; }
		}

		/// <summary>
		/// Key handling is passed straight through to the account-sheet model.
		/// </summary>
		public bool DigestUpCommand(KeyEventArgs keyEventArgs)
		{
			return KontoblattModel.DigestUpCommand(keyEventArgs);
		}

		public bool DigestDownCommand(KeyEventArgs keyEventArgs)
		{
			return KontoblattModel.DigestDownCommand(keyEventArgs);
		}
	}
}
