using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Der Standort (<see cref="ISite"/>) der Stammdaten-Editoren: stellt den Editoren, Typkonvertern und Prüfern eines
	/// Fensters das Laufwerk, das Fenster für Dialoge, den <see cref="DataLayerService"/> und die Prüfer bereit, die das
	/// Fenster über <see cref="ValidatorService"/> hinzufügt.
	/// </summary>
	public class BaseObjectDesignerHost : ISite, IDisposable
	{
		private readonly IWin32Window dialogOwner;
		private readonly string laufwerk;
		private readonly DateTime validatorStichtag;
		private readonly BaseObjectValidatorService validatorService;
		private readonly Configuration config = new Configuration();
		private DataLayerService dataService;
		private BaseObjectUIService uiService;
		private string name;

		public BaseObjectDesignerHost(IWin32Window dialogOwner, string laufwerk)
			: this(dialogOwner, laufwerk, DateTime.MinValue)
		{
		}

		/// <param name="dialogOwner">Das Fenster, über dem die Dialoge der Editoren erscheinen.</param>
		/// <param name="laufwerk">Das Laufwerk der Daten.</param>
		/// <param name="validatorStichtag">Der Stichtag, zu dem die Prüfer prüfen.</param>
		public BaseObjectDesignerHost(IWin32Window dialogOwner, string laufwerk, DateTime validatorStichtag)
		{
			this.dialogOwner = dialogOwner;
			this.laufwerk = laufwerk;
			this.validatorStichtag = validatorStichtag;
			this.validatorService = new BaseObjectValidatorService(this);
		}

		/// <summary>Der Stichtag, zu dem die Prüfer des Fensters prüfen (<see cref="DateTime.MinValue"/>: keiner).</summary>
		public DateTime ValidatorStichtag
		{
			get { return validatorStichtag; }
		}

		/// <summary>Die Einstellungen der Listen dieses Fensters.</summary>
		public sealed class Configuration
		{
			/// <summary>Ob gelöschte Objekte in den Listen gezeigt werden.</summary>
			public bool ShowDeleted { get; set; }
		}

		public IWin32Window DialogOwner
		{
			get { return dialogOwner; }
		}

		public string Laufwerk
		{
			get { return laufwerk; }
		}

		public Configuration Config
		{
			get { return config; }
		}

		internal BaseObjectValidatorService ValidatorService
		{
			get { return validatorService; }
		}

		/// <summary>Der Datendienst des Fensters; er wird beim ersten Zugriff mit einem Pool für das Laufwerk erstellt.</summary>
		public DataLayerService DataService
		{
			get
			{
				if (dataService == null)
					dataService = new DataLayerService(laufwerk);
				return dataService;
			}
		}

		/// <summary>Alle nicht gelöschten Objekte des Typs, zur Auswahl in einem Editor.</summary>
		public IList GetList(Type type, DateTime timeStamp, bool timeStampSpecified)
		{
			return DataService.GetList(type, null);
		}

		/// <summary>Zeigt die Sanduhr, bis das zurückgegebene Objekt freigegeben wird.</summary>
		public IDisposable GetWorkerStatus()
		{
			return new WorkerStatus();
		}

		private sealed class WorkerStatus : IDisposable
		{
			private readonly Cursor previous = Cursor.Current;

			public WorkerStatus()
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			public void Dispose()
			{
				Cursor.Current = previous;
			}
		}

		#region ISite

		public IComponent Component
		{
			get { return null; }
		}

		public IContainer Container
		{
			get { return null; }
		}

		public bool DesignMode
		{
			get { return false; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(BaseObjectDesignerHost) || serviceType == typeof(ISite) || serviceType == typeof(IServiceProvider))
				return this;
			if (serviceType == typeof(IBaseObjectValidatorService) || serviceType == typeof(BaseObjectValidatorService))
				return validatorService;
			if (serviceType == typeof(DataLayerService))
				return DataService;
			if (serviceType == typeof(BaseObjectUIService) || serviceType == typeof(System.Windows.Forms.Design.IUIService))
				return uiService ?? (uiService = new BaseObjectUIService(dialogOwner));
			return null;
		}

		#endregion

		public void Dispose()
		{
			if (dataService != null)
				dataService.Dispose();
			dataService = null;
		}
	}
}
