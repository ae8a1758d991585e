using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using DrariRia;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Linq.Expressions;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Import session record tying a Datapool source kind to a source document and a Mandant; both
	/// links are kept as object and as id.
	/// </summary>
	[Serializable]
	public class DatapoolSession : BaseObject
	{
		private DatapoolQuelle _datapoolQuelle;
		private String _drittherstellerquelle;
		private DokBase _quelldokument;
		private Mandant _mandant;
		private Boolean _quelldokumentLoaded = false;
		private Int64 _quelldokumentId;
		private Boolean _mandantLoaded = false;
		private Int64 _mandantId;


		#region Construction and Initialization

		public DatapoolSession() : base()
		{ }

		#endregion

		
		/// <summary>
		/// Setting this marks the record changed and raises PropertyChanged only when the value
		/// actually differs.
		/// </summary>
		public virtual DatapoolQuelle DatapoolQuelle
		{
			get { return _datapoolQuelle; }
			set
			{
				if (_datapoolQuelle != value)
				{
					_datapoolQuelle = value;
					this.Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("DatapoolQuelle"));
				}
			}
		}


		/// <summary>
		/// Compared by string value, so assigning an equal string does not mark the record changed.
		/// </summary>
		public virtual String Drittherstellerquelle
		{
			get { return _drittherstellerquelle; }
			set
			{
				if (_drittherstellerquelle != value)
				{
					_drittherstellerquelle = value;
					this.Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("Drittherstellerquelle"));
				}
			}
		}

		/// <summary>
		/// Quelldokument zu dem der DatapoolSession Eintrag erstellt wurde.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[FullDisplayName("Datapoolsession Quelldokument")]
		public virtual DokBase Quelldokument
		{
			get { return _quelldokument; }
			set
			{
				// Reference comparison, so a different instance with the same Id still counts as a
				// change and rewrites QuelldokumentId.
				if ((Object)_quelldokument != (Object)value)
				{
					_quelldokument = value;
					this.Changed = true;
					// Keeps the id in step with the object; a null document stores id 0.
					this.QuelldokumentId = value==null ? 0 : value.Id;
						OnPropertyChanged(new PropertyChangedEventArgs("Quelldokument"));
				}
			}
		}

		/// <summary>
		/// Mandant auf den sich der Datapoolsession Eintrag bezieht.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		public virtual Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				if ((Object)_mandant != (Object)value)
				{
					_mandant = value;
					this.Changed = true;
					this.MandantId = value==null ? 0 : value.Id;
						OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		#region Quelldokument

		/// <summary>
		/// Required for UnitTests.
		/// Gibt an ob der verlinkte Wert geladen wurde.
		/// </summary>
		[Browsable(false)]
		public Boolean QuelldokumentLoaded
		{
			get { return _quelldokumentLoaded; }
			set { _quelldokumentLoaded = value; }
		}

		/// <summary>
		/// Wird bei Foreign-Key-Bezügen anstelle des verlinkten Objekts benutzt.
		/// </summary>
		/// <remarks>
		/// Diese Eigenschaft wird von DataObject Framework verwendet, um den Zugriff auf die Referenz-Eigenschaft
		/// zu emulieren. Wenn eine DataObject Instanz von der Datenbank geladen wird, so wird zuerst immer diese Eigenschaft
		/// und ihr Inhalt geladen. Die Referenz-Eigenschaft wird erst dann aus der Datenbank geladen, wenn auf sie zugegriffen wird,
		/// (es sei denn, dass der Benutzer die Lade-Routine explizit steuert).
		/// </remarks>
		public virtual Int64 QuelldokumentId
		{
			// A loaded document wins over the cached id, so the id follows the document even if
			// its Id is assigned after linking.
			get { return Quelldokument?.Id ?? _quelldokumentId; }
			set
			{
				// Same id means no event and no change flag.
				if (_quelldokumentId == value) return;

				_quelldokumentId = value;
				OnPropertyChanged("QuelldokumentId");
				this.Changed = true;

				// Wenn sich der Key ändert, so muss er mit dem
				// gecachten Key der verlinkten Instanz verglichen werden.
				// Der Schlüssel unterscheidet sich, wenn z.B. die
				// verlinkte Instanz nachträglich angefügt wurde.
				if (_quelldokument != null)
				{
					if (_quelldokument.Id != value)
					{
						// In diesem Fall muss die verlinkte Instanz
						// gelöscht werden.
						this.Quelldokument = null;
						// Clearing the document makes the id the only source, so the flag is reset
						// to allow a fresh load.
						_quelldokumentLoaded = false;

						// Schlüssel erneut zuweisen, damit der
						// Schlüsselzugriff und der Instanzzugriff
						// identisch sind.
						_quelldokumentId = value;
						OnPropertyChanged("QuelldokumentId");
					}
				}
			}
		}

		/// <summary>
		/// Direkter Zugriff bypassed Änderungsprotokollierung.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetQuelldokument(DokBase value, Boolean raisePropertyChanged)
		{
			_quelldokument = value;
			if (value == null) _quelldokumentId = 0;
			else _quelldokumentId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Quelldokument");
		}
		#endregion

		#region Mandant

		/// <summary>
		/// Required for UnitTests.
		/// Gibt an ob der verlinkte Wert geladen wurde.
		/// </summary>
		[Browsable(false)]
		public Boolean MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		/// <summary>
		/// Wird bei Foreign-Key-Bezügen anstelle des verlinkten Objekts benutzt.
		/// </summary>
		/// <remarks>
		/// Diese Eigenschaft wird von DataObject Framework verwendet, um den Zugriff auf die Referenz-Eigenschaft
		/// zu emulieren. Wenn eine DataObject Instanz von der Datenbank geladen wird, so wird zuerst immer diese Eigenschaft
		/// und ihr Inhalt geladen. Die Referenz-Eigenschaft wird erst dann aus der Datenbank geladen, wenn auf sie zugegriffen wird,
		/// (es sei denn, dass der Benutzer die Lade-Routine explizit steuert).
		/// </remarks>
		public virtual Int64 MandantId
		{
			// The linked Mandant's Id takes precedence; the cached id is used only while no
			// Mandant is attached.
			get { return Mandant?.Id ?? _mandantId; }
			set
			{
				if (_mandantId == value) return;

				_mandantId = value;
				OnPropertyChanged("MandantId");
				this.Changed = true;

				// Wenn sich der Key ändert, so muss er mit dem
				// gecachten Key der verlinkten Instanz verglichen werden.
				// Der Schlüssel unterscheidet sich, wenn z.B. die
				// verlinkte Instanz nachträglich angefügt wurde.
				if (_mandant != null)
				{
					if (_mandant.Id != value)
					{
						// In diesem Fall muss die verlinkte Instanz
						// gelöscht werden.
						this.Mandant = null;
						_mandantLoaded = false;

						// Schlüssel erneut zuweisen, damit der
						// Schlüsselzugriff und der Instanzzugriff
						// identisch sind.
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}

		/// <summary>
		/// Direkter Zugriff bypassed Änderungsprotokollierung.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetMandant(Mandant value, Boolean raisePropertyChanged)
		{
			_mandant = value;
			if (value == null) _mandantId = 0;
			else _mandantId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Mandant");
		}
		#endregion


		#region Object
		public static bool BaseObjectEquals(DatapoolSession x, DatapoolSession y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares by ids, not linked objects, so two sessions pointing at different instances
		/// with equal ids are equal. treatNullAndEmptyArrayAsEqual has no effect here.
		/// </summary>
		public static bool BaseObjectEquals(DatapoolSession x, DatapoolSession y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
		{
			if ((Object)x == (Object)y) return true;
			if ((Object)x == null || (Object)y == null) return false;

			// A property named by ignoreProperty is skipped; a null predicate compares all four
			// properties.
			if (((ignoreProperty != null && ignoreProperty("DatapoolQuelle"))
				|| (x.DatapoolQuelle == y.DatapoolQuelle))
				&& ((ignoreProperty != null && ignoreProperty("Drittherstellerquelle"))
				|| (x.Drittherstellerquelle == y.Drittherstellerquelle))
				&& ((ignoreProperty != null && ignoreProperty("QuelldokumentId"))
				|| (x.QuelldokumentId == y.QuelldokumentId))
				&& ((ignoreProperty != null && ignoreProperty("MandantId"))
				|| (x.MandantId == y.MandantId)))
				return true;

			else return false;
		}
		#endregion





	}


}
