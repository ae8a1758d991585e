using Vallalia.ComponentModel;
using DrariRia;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Linq.Expressions;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Daily cash balance per Mandant, Konto and Wirtschaftsjahr; deleting any of the three
	/// cascades to this record.
	/// </summary>
	[Serializable]
	public class Kassenstand : BaseObject
	{
		private Mandant _mandant;
		private Sachkonto _konto;
		private Wirtschaftsjahr _wirtschaftsjahr;
		private DateTime _datum;
		private Decimal _einnahmen;
		private Decimal _ausgaben;
		private Boolean _mandantLoaded = false;
		private Int64 _mandantId;
		private Boolean _kontoLoaded = false;
		private Int64 _kontoId;
		private Boolean _wirtschaftsjahrLoaded = false;
		private Int64 _wirtschaftsjahrId;


		#region Construction and Initialization

		public Kassenstand() : base()
		{ }

		#endregion

		
		/// <summary>
		/// Mandant zu dem der Kassenstand erfasst wird
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				// Reference comparison; re-assigning the same instance neither flags a change nor
				// raises an event.
				if ((Object)_mandant != (Object)value)
				{
					_mandant = value;
					this.Changed = true;
					// Null stores MandantId 0, so id 0 stands for no linked Mandant.
					this.MandantId = value==null ? 0 : value.Id;
						OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		/// <summary>
		/// Konto zu dem der Kassenstand erfasst wird
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual Sachkonto Konto
		{
			get { return _konto; }
			set
			{
				if ((Object)_konto != (Object)value)
				{
					_konto = value;
					this.Changed = true;
					// Keeps KontoId in step with the object; null gives 0.
					this.KontoId = value==null ? 0 : value.Id;
						OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}

		/// <summary>
		/// Wirtschaftsjahr zu dem der Kassenstand erfasst wird
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual Wirtschaftsjahr Wirtschaftsjahr
		{
			get { return _wirtschaftsjahr; }
			set
			{
				if ((Object)_wirtschaftsjahr != (Object)value)
				{
					_wirtschaftsjahr = value;
					this.Changed = true;
					// Keeps WirtschaftsjahrId in step with the object; null gives 0.
					this.WirtschaftsjahrId = value==null ? 0 : value.Id;
						OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
				}
			}
		}

		/// <summary>
		/// Datum für das der Kassenstand gilt
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Datum
		{
			get { return _datum; }
			set
			{
				// Full DateTime comparison, so a time part makes two otherwise equal dates differ
				// even though only dd.MM.yyyy is shown.
				if (_datum != value)
				{
					_datum = value;
					this.Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
				}
			}
		}

		/// <summary>
		/// Summe alle an einem Tag zusätzlich vorhandenen Einnahmen
		/// </summary>
		[DisplayFormat("0.")]
		public virtual Decimal Einnahmen
		{
			get { return _einnahmen; }
			set
			{
				if (_einnahmen != value)
				{
					_einnahmen = value;
					this.Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("Einnahmen"));
				}
			}
		}

		/// <summary>
		/// Summe alle an Einem Tag zusätzlich vorhandenen Ausgaben
		/// </summary>
		[DisplayFormat("0.")]
		public virtual Decimal Ausgaben
		{
			get { return _ausgaben; }
			set
			{
				if (_ausgaben != value)
				{
					_ausgaben = value;
					this.Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("Ausgaben"));
				}
			}
		}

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
			// A loaded Mandant's Id overrides the cached id.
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

		#region Konto

		/// <summary>
		/// Required for UnitTests.
		/// Gibt an ob der verlinkte Wert geladen wurde.
		/// </summary>
		[Browsable(false)]
		public Boolean KontoLoaded
		{
			get { return _kontoLoaded; }
			set { _kontoLoaded = value; }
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
		public virtual Int64 KontoId
		{
			// A loaded Konto's Id overrides the cached id.
			get { return this.Konto?.Id ?? _kontoId; }
			set
			{
				if (_kontoId == value) return;

				_kontoId = value;
				OnPropertyChanged("KontoId");
				this.Changed = true;

				// Wenn sich der Key ändert, so muss er mit dem
				// gecachten Key der verlinkten Instanz verglichen werden.
				// Der Schlüssel unterscheidet sich, wenn z.B. die
				// verlinkte Instanz nachträglich angefügt wurde.
				if (_konto != null)
				{
					if (_konto.Id != value)
					{
						// In diesem Fall muss die verlinkte Instanz
						// gelöscht werden.
						this.Konto = null;
						_kontoLoaded = false;

						// Schlüssel erneut zuweisen, damit der
						// Schlüsselzugriff und der Instanzzugriff
						// identisch sind.
						_kontoId = value;
						OnPropertyChanged("KontoId");
					}
				}
			}
		}

		/// <summary>
		/// Direkter Zugriff bypassed Änderungsprotokollierung.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetKonto(Sachkonto value, Boolean raisePropertyChanged)
		{
			_konto = value;
			if (value == null) _kontoId = 0;
			else _kontoId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Konto");
		}
		#endregion

		#region Wirtschaftsjahr

		/// <summary>
		/// Required for UnitTests.
		/// Gibt an ob der verlinkte Wert geladen wurde.
		/// </summary>
		[Browsable(false)]
		public Boolean WirtschaftsjahrLoaded
		{
			get { return _wirtschaftsjahrLoaded; }
			set { _wirtschaftsjahrLoaded = value; }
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
		public virtual Int64 WirtschaftsjahrId
		{
			// A loaded Wirtschaftsjahr's Id overrides the cached id.
			get { return Wirtschaftsjahr?.Id ?? _wirtschaftsjahrId; }
			set
			{
				if (_wirtschaftsjahrId == value) return;

				_wirtschaftsjahrId = value;
				OnPropertyChanged("WirtschaftsjahrId");
				this.Changed = true;

				// Wenn sich der Key ändert, so muss er mit dem
				// gecachten Key der verlinkten Instanz verglichen werden.
				// Der Schlüssel unterscheidet sich, wenn z.B. die
				// verlinkte Instanz nachträglich angefügt wurde.
				if (_wirtschaftsjahr != null)
				{
					if (_wirtschaftsjahr.Id != value)
					{
						// In diesem Fall muss die verlinkte Instanz
						// gelöscht werden.
						this.Wirtschaftsjahr = null;
						_wirtschaftsjahrLoaded = false;

						// Schlüssel erneut zuweisen, damit der
						// Schlüsselzugriff und der Instanzzugriff
						// identisch sind.
						_wirtschaftsjahrId = value;
						OnPropertyChanged("WirtschaftsjahrId");
					}
				}
			}
		}

		/// <summary>
		/// Direkter Zugriff bypassed Änderungsprotokollierung.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetWirtschaftsjahr(Wirtschaftsjahr value, Boolean raisePropertyChanged)
		{
			_wirtschaftsjahr = value;
			if (value == null) _wirtschaftsjahrId = 0;
			else _wirtschaftsjahrId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Wirtschaftsjahr");
		}
		#endregion


		#region Object
		public static bool BaseObjectEquals(Kassenstand x, Kassenstand y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// All six properties must match unless ignored; Datum compares including time, and Decimal
		/// compares by value, so 1.0 equals 1.00.
		/// </summary>
		public static bool BaseObjectEquals(Kassenstand x, Kassenstand y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
		{
			if ((Object)x == (Object)y) return true;
			if ((Object)x == null || (Object)y == null) return false;

			if (((ignoreProperty != null && ignoreProperty("MandantId"))
				|| (x.MandantId == y.MandantId))
				&& ((ignoreProperty != null && ignoreProperty("KontoId"))
				|| (x.KontoId == y.KontoId))
				&& ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId"))
				|| (x.WirtschaftsjahrId == y.WirtschaftsjahrId))
				&& ((ignoreProperty != null && ignoreProperty("Datum"))
				|| (x.Datum == y.Datum))
				&& ((ignoreProperty != null && ignoreProperty("Einnahmen"))
				|| (x.Einnahmen == y.Einnahmen))
				&& ((ignoreProperty != null && ignoreProperty("Ausgaben"))
				|| (x.Ausgaben == y.Ausgaben)))
				return true;

			else return false;
		}
		#endregion





	}


}
