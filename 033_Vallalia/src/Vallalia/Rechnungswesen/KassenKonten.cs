using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Linq.Expressions;

using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Assigns a Sachkonto to a Kasse with a label and an income or expense flag; deleting the
	/// Kasse or the Konto cascades to this record.
	/// </summary>
	[Serializable]
	public class KassenKonten : BaseObject
	{
		private Kasse _kasse;
		private Sachkonto _konto;
		private String _bezeichnung;
		private Boolean _einnahme;
		private Boolean _kasseLoaded = false;
		private Int64 _kasseId;
		private Boolean _kontoLoaded = false;
		private Int64 _kontoId;


		#region Construction and Initialization

		public KassenKonten() : base()
		{ }

		#endregion

		
		/// <summary>
		/// Kasse zu der das zugehörige Konto einem Mandanten zugeordnet ist.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual Kasse Kasse
		{
			get { return _kasse; }
			set
			{
				// Reference comparison; a different instance with the same Id still marks the
				// record changed.
				if ((Object)_kasse != (Object)value)
				{
					_kasse = value;
					this.Changed = true;
					// Keeps KasseId aligned with the object, using 0 for null.
					this.KasseId = value==null ? 0 : value.Id;
						OnPropertyChanged(new PropertyChangedEventArgs("Kasse"));
				}
			}
		}

		/// <summary>
		/// Label für das Sachkonto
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
					this.KontoId = value==null ? 0 : value.Id;
						OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}

		/// <summary>
		/// Bezeichnung of zugehörige Konto
		/// </summary>
		public virtual String Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				// Ordinal string comparison; null and empty string count as different values.
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					this.Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		/// <summary>
		/// Gibt an ob es sich bei der Kasse um eine Einnahmen- Oder Ausgabenkasse handelt
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean Einnahme
		{
			get { return _einnahme; }
			set
			{
				if (_einnahme != value)
				{
					_einnahme = value;
					this.Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("Einnahme"));
				}
			}
		}

		#region Kasse

		/// <summary>
		/// Required for UnitTests.
		/// Gibt an ob der verlinkte Wert geladen wurde.
		/// </summary>
		[Browsable(false)]
		public Boolean KasseLoaded
		{
			get { return _kasseLoaded; }
			set { _kasseLoaded = value; }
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
		public virtual Int64 KasseId
		{
			// A linked Kasse's Id overrides the cached id.
			get { return this.Kasse?.Id ?? _kasseId; }
			set
			{
				if (_kasseId == value) return;

				_kasseId = value;
				OnPropertyChanged("KasseId");
				this.Changed = true;

				// Wenn sich der Key ändert, so muss er mit dem
				// gecachten Key der verlinkten Instanz verglichen werden.
				// Der Schlüssel unterscheidet sich, wenn z.B. die
				// verlinkte Instanz nachträglich angefügt wurde.
				if (_kasse != null)
				{
					// Only a mismatching id drops the linked Kasse; setting the id it already has
					// keeps the object.
					if (_kasse.Id != value)
					{
						// In diesem Fall muss die verlinkte Instanz
						// gelöscht werden.
						this.Kasse = null;
						_kasseLoaded = false;

						// Schlüssel erneut zuweisen, damit der
						// Schlüsselzugriff und der Instanzzugriff
						// identisch sind.
						_kasseId = value;
						OnPropertyChanged("KasseId");
					}
				}
			}
		}

		/// <summary>
		/// Direkter Zugriff bypassed Änderungsprotokollierung.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetKasse(Kasse value, Boolean raisePropertyChanged)
		{
			_kasse = value;
			if (value == null) _kasseId = 0;
			else _kasseId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Kasse");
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
			get { return this.Konto?.Id ?? _kontoId; }
			set
			{
				// Unchanged id returns early without events or change flag.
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


		#region Object
		public static bool BaseObjectEquals(KassenKonten x, KassenKonten y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Equality uses ids and plain values; linked objects are compared only through their ids.
		/// </summary>
		public static bool BaseObjectEquals(KassenKonten x, KassenKonten y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
		{
			if ((Object)x == (Object)y) return true;
			if ((Object)x == null || (Object)y == null) return false;

			if (((ignoreProperty != null && ignoreProperty("KasseId"))
				|| (x.KasseId == y.KasseId))
				&& ((ignoreProperty != null && ignoreProperty("KontoId"))
				|| (x.KontoId == y.KontoId))
				&& ((ignoreProperty != null && ignoreProperty("Bezeichnung"))
				|| (x.Bezeichnung == y.Bezeichnung))
				&& ((ignoreProperty != null && ignoreProperty("Einnahme"))
				|| (x.Einnahme == y.Einnahme)))
				return true;

			else return false;
		}
		#endregion





	}


}
