using System;
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// <para>Eine Objekter der Klasse <b>EMKaution</b> beschreiben die zu einer <see cref="Eigentumseinheit"/> eingezahlte Kaution.</para>
	/// </summary>
	[Serializable]
	public class EMKaution : BaseObject
	{
		#region Fields

		/// <summary>
		/// Reference and key are kept in step: _eM holds the loaded object, _eMId holds the key
		/// alone when no object is loaded.
		/// </summary>
		private EM _eM;
		private System.DateTime _datumAb;
		private System.DateTime _datumBis;
		private decimal _betrag;
		private decimal _zinssatz;
		private string _sparbuchNr;
		private string _sparbuchInfo;
		private string _buergschaftName;
		private Kautionsart _kautionsart;
		private long _eMId;
		private long _kautionsartId;

		#endregion

		#region Constructors, Destructors, Cloning

		public EMKaution()
			: base()
		{
		}

		#endregion

		#region Public Properties

		#region EM

		/// <summary>
		/// Ruft die <see cref="EM"/> ab oder legt sie fest, zu der die Kaution gehört.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual EM EM
		{
			get { return _eM; }
			set
			{
				// Compares by reference, so assigning a different instance with the same Id still
				// counts as a change and sets Changed.
				if (!object.ReferenceEquals(_eM, value))
				{
					_eM = value;
					Changed = true;
					// Passing null clears the key to 0. If the new object has the same Id as the
					// stored key, the EMId setter returns early and raises no second event.
					EMId = (value != null) ? value.Id : 0; 
					OnPropertyChanged(new PropertyChangedEventArgs("EM"));
				}
			}
		}

		[Browsable(false)]
		public bool EMLoaded { get; set; }

		public virtual long EMId
		{
			get
			{
				// A loaded reference wins over the stored key, so the key reported always matches
				// the attached object while one is set.
				return (EM != null) ? EM.Id : _eMId;
			}
			set
			{
				if (value == _eMId)
					return;

				_eMId = value;
				OnPropertyChanged("EMId");
				Changed = true;
				// A key that no longer matches the loaded object drops the reference and marks it
				// unloaded. The EM setter then writes 0 into _eMId, so the key is restored right
				// after.
				if (_eM != null && _eM.Id != value)
				{
					EM = null;
					EMLoaded = false;
					// Needed because EM = null just reset _eMId to 0 through this same setter.
					// Without it the key the caller asked for would be lost.
					_eMId = value;
					OnPropertyChanged("EMId");
				}
			}
		}

		/// <summary>
		/// Sets reference and key without touching Changed, for filling the object without marking
		/// it modified. A null value gives key 0.
		/// </summary>
		protected internal void SetEM(EM value, bool raisePropertyChanged)
		{
			_eM = value;
			_eMId = value != null ? value.Id : 0;
			if (raisePropertyChanged)
				OnPropertyChanged("EM");
		}

		#endregion
		#region DatumAb

		/// <summary>
		/// Ruft das Datum ab, an dem die Kaution eingezahlt wurde, oder legt sie fest.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]

		public virtual System.DateTime DatumAb
		{
			get { return _datumAb; }
			set
			{
				if (_datumAb != value)
				{
					_datumAb = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DatumAb"));
				}
			}
		}

		#endregion
		#region DatumBis

		/// <summary>
		/// Ruft das Datum ab, an dem die Kaution zurückgezahlt wurde, oder legt es fest. Wert 0 bedeutet, dass die Kaution weiterhin eingezahlt ist.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]

		public virtual System.DateTime DatumBis
		{
			get { return _datumBis; }
			set
			{
				if (_datumBis != value)
				{
					_datumBis = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DatumBis"));
				}
			}
		}

		#endregion
		#region Betrag

		/// <summary>
		/// Ruft den Betrag in Euro der eingezahlten Kaution ab oder legt ihn fest.
		/// </summary>
		[DisplayFormat("0.00")]

		public virtual decimal Betrag
		{
			get { return _betrag; }
			set
			{
				if (_betrag != value)
				{
					_betrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
				}
			}
		}

		#endregion
		#region Zinssatz

		/// <summary>
		/// Ruft den vereinbarten Zinssatz in % ab oder legt ihn fest.
		/// </summary>
		[DisplayFormat("0.")]

		public virtual decimal Zinssatz
		{
			get { return _zinssatz; }
			set
			{
				if (_zinssatz != value)
				{
					_zinssatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinssatz"));
				}
			}
		}

		#endregion
		#region SparbuchNr

		/// <summary>
		/// Ruft die Sparbuchnummer des Kautionssparbuchs ab oder legt sie fest.
		/// </summary>
		public virtual string SparbuchNr
		{
			get { return _sparbuchNr; }
			set
			{
				if (_sparbuchNr != value)
				{
					_sparbuchNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SparbuchNr"));
				}
			}
		}

		#endregion
		#region SparbuchInfo

		/// <summary>
		/// Ruft Informationen zum Kautionssparbuch ab oder legt sie fest (nicht verwendet).
		/// </summary>
		public virtual string SparbuchInfo
		{
			get { return _sparbuchInfo; }
			set
			{
				if (_sparbuchInfo != value)
				{
					_sparbuchInfo = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SparbuchInfo"));
				}
			}
		}

		#endregion
		#region BuergschaftName

		/// <summary>
		/// Ruft den Namen des Bürgen der Kaution ab oder legt ihn fest.
		/// </summary>
		public virtual string BuergschaftName
		{
			get { return _buergschaftName; }
			set
			{
				if (_buergschaftName != value)
				{
					_buergschaftName = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BuergschaftName"));
				}
			}
		}

		#endregion
		#region Kautionsart

		/// <summary>
		/// Ruft die Art der Kaution (Barkaution oder Bürgschaft) ab oder legt sie fest.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Kautionsart Kautionsart
		{
			get { return _kautionsart; }
			set
			{
				if (!object.ReferenceEquals(_kautionsart, value))
				{
					_kautionsart = value;
					Changed = true;
					KautionsartId = (value != null) ? value.Id : 0; 
					OnPropertyChanged(new PropertyChangedEventArgs("Kautionsart"));
				}
			}
		}

		/// <summary>
		/// Hidden from the UI, so BaseObjectEquals leaves this flag out of the comparison.
		/// </summary>
		[Browsable(false)]
		public bool KautionsartLoaded { get; set; }

		public virtual long KautionsartId
		{
			get
			{
				return (Kautionsart != null) ? Kautionsart.Id : _kautionsartId;
			}
			set
			{
				if (value == _kautionsartId)
					return;

				_kautionsartId = value;
				OnPropertyChanged("KautionsartId");
				Changed = true;
				if (_kautionsart != null && _kautionsart.Id != value)
				{
					// Same as for EM: the setter writes 0 into _kautionsartId, and the next line
					// puts the requested key back.
					Kautionsart = null;
					KautionsartLoaded = false;
					_kautionsartId = value;
					OnPropertyChanged("KautionsartId");
				}
			}
		}

		/// <summary>
		/// Sets reference and key without setting Changed. A null value stores key 0.
		/// </summary>
		protected internal void SetKautionsart(Kautionsart value, bool raisePropertyChanged)
		{
			_kautionsart = value;
			_kautionsartId = value != null ? value.Id : 0;
			if (raisePropertyChanged)
				OnPropertyChanged("Kautionsart");
		}

		#endregion

		#endregion

		#region Methods


		/// <summary>
		/// Prüft ob sich zwei Objekte des Typs <b>EMKaution</b> in allen Properties, die nicht vom Typ <see cref="BaseObject"/> sind, gleichen.
		/// </summary>
		/// <param name="x">das erste <b>EMKaution</b>-Objekt</param>
		/// <param name="y">das zweite <b>EMKaution</b>-Objekt</param>
		/// <returns><b>true</b>, wenn die beiden <b>EMKaution</b>-Objekte in allen Properties gleich sind, sonst <b>false</b>.</returns>
		/// <remarks>Die Methode prüft ob sich zwei Objekte in allen Eigenschaften gleichen, die nicht vom Typ <see cref="BaseObject" /> sind. 
		/// Non-Browsable-Properties werden von der Gleichheitsprüfung ausgenommen.</remarks>
		public static bool BaseObjectEquals(EMKaution x, EMKaution y)
		{
			// Calls the full overload with no property filter, so every listed field is compared.
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Prüft ob sich zwei Objekte des Typs <b>EMKaution</b> in allen Properties, die nicht vom Typ <see cref="BaseObject"/> sind, gleichen.
		/// </summary>
		/// <param name="x">das erste <b>EMKaution</b>-Objekt</param>
		/// <param name="y">das zweite <b>EMKaution</b>-Objekt</param>
		/// <param name="treatNullAndEmptyArrayAsEqual"><b>true</b>, wenn dann <b>null</b> und leere 
		/// <see cref="Array"/> als gleich, wenn <b>false</b> bedeutet, wenn die Prüfung, ob Null-Werte als gleich gelten sollen.</param>
		/// <param name="ignoreProperty">Das Prädikat wird bei jedem Property (dessen Name übergeben wird) aufgerufen, ob sie bei der Prüfung ignoriert werden soll oder nicht.</param>
		/// <returns><b>true</b>, wenn die beiden <b>EMKaution</b>-Objekte in allen Properties gleich sind, sonst <b>false</b>.</returns>
		/// <remarks>Die Methode prüft ob sich zwei Objekte in allen Eigenschaften gleichen, die nicht vom Typ <see cref="BaseObject" /> sind. 
		/// Non-Browsable-Properties werden von der Gleichheitsprüfung ausgenommen.</remarks>
		public static bool BaseObjectEquals(EMKaution x, EMKaution y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
		{
			// The same instance, or both null, counts as equal. If exactly one side is null, the
			// result is false.
			if (object.ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;

			// References are compared by Id, not by object, so two instances with the same keys
			// are equal even if one has nothing loaded. The flag treatNullAndEmptyArrayAsEqual has
			// no effect here, since there are no array fields. Strings are compared by value, and
			// null differs from an empty string.
			if (ignoreProperty != null && ignoreProperty("EMId") || x.EMId == y.EMId)
				if (ignoreProperty != null && ignoreProperty("DatumAb") || x.DatumAb == y.DatumAb)
					if (ignoreProperty != null && ignoreProperty("DatumBis") || x.DatumBis == y.DatumBis)
						if (ignoreProperty != null && ignoreProperty("Betrag") || x.Betrag == y.Betrag)
							if (ignoreProperty != null && ignoreProperty("Zinssatz") || x.Zinssatz == y.Zinssatz)
								if (ignoreProperty != null && ignoreProperty("SparbuchNr") || x.SparbuchNr == y.SparbuchNr)
									if (ignoreProperty != null && ignoreProperty("SparbuchInfo") || x.SparbuchInfo == y.SparbuchInfo)
										if (ignoreProperty != null && ignoreProperty("BuergschaftName") || x.BuergschaftName == y.BuergschaftName)
											if (ignoreProperty != null && ignoreProperty("KautionsartId") || x.KautionsartId == y.KautionsartId)
												return true;
			return false;
		}


		#endregion
	}
}
