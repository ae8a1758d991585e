using System;
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// <para>Objekte der Klasse <b>EMKosten</b> beschreiben die zu einer <see cref="Eigentumseinheit"/> zu entrichtenden zusätzlichen Kosten.
	///  Dies können Verwaltungskosten, Rücklagen, etc. sein.</para>
	/// </summary>
	[Serializable]
	public class EMKosten : BaseObject
	{
		#region Fields

		private EM _eM;
		private System.DateTime _per;
		private HvEMKostenart _art;
		private decimal _betrag;
		private HvSollstellungsintervall _sollstellungsintervall;
		private short _sollstellungstag;
		/// <summary>
		/// Key of the unit. It stays valid when _eM is not loaded.
		/// </summary>
		private long _eMId;

		#endregion

		#region Constructors, Destructors, Cloning

		public EMKosten()
			: base()
		{
		}

		#endregion

		#region Public Properties

		#region EM

		/// <summary>
		/// Ruft die <see cref="EM"/> ab oder legt sie fest, zu der die zusätzlichen Kosten gehören.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual EM EM
		{
			get { return _eM; }
			set
			{
				// Reference comparison: a new instance with the same Id still sets Changed and
				// raises "EM".
				if (!object.ReferenceEquals(_eM, value))
				{
					_eM = value;
					Changed = true;
					// If the new Id equals the stored key, the EMId setter returns early without
					// another event.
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
				// A loaded EM wins over the stored key.
				return (EM != null) ? EM.Id : _eMId;
			}
			set
			{
				if (value == _eMId)
					return;

				_eMId = value;
				OnPropertyChanged("EMId");
				Changed = true;
				// A key that differs from the loaded EM drops the reference. EM = null resets
				// _eMId to 0, so the next assignment restores the requested value.
				if (_eM != null && _eM.Id != value)
				{
					EM = null;
					EMLoaded = false;
					_eMId = value;
					OnPropertyChanged("EMId");
				}
			}
		}

		/// <summary>
		/// Attaches the unit without setting Changed. A null value gives key 0.
		/// </summary>
		protected internal void SetEM(EM value, bool raisePropertyChanged)
		{
			_eM = value;
			_eMId = value != null ? value.Id : 0;
			if (raisePropertyChanged)
				OnPropertyChanged("EM");
		}

		#endregion
		#region Per

		/// <summary>
		/// Ruft oder legt die Gültigkeit (Jahr und Monat) der zusätzlichen Kosten fest.
		/// </summary>
		[Required(true)]
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]

		public virtual System.DateTime Per
		{
			get { return _per; }
			set
			{
				if (_per != value)
				{
					_per = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Per"));
				}
			}
		}

		#endregion
		#region Art

		/// <summary>
		/// Ruft die Art der zusätzlichen Kosten (Grundsteuer, Wasser, etc.) ab oder legt sie fest.
		/// </summary>
		[Required(true)]

		public virtual HvEMKostenart Art
		{
			get { return _art; }
			set
			{
				if (_art != value)
				{
					_art = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Art"));
				}
			}
		}

		#endregion
		#region Betrag

		/// <summary>
		/// Ruft den Betrag in Euro der zusätzlichen Kosten ab oder legt sie fest.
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
		#region Sollstellungsintervall

		/// <summary>
		/// Ruft das Sollstellungsintervall für die zusätzlichen Kosten ab oder legt es fest.
		/// </summary>

		public virtual HvSollstellungsintervall Sollstellungsintervall
		{
			get { return _sollstellungsintervall; }
			set
			{
				if (_sollstellungsintervall != value)
				{
					_sollstellungsintervall = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Sollstellungsintervall"));
				}
			}
		}

		#endregion
		#region Sollstellungstag

		/// <summary>
		/// Ruft den Tag des Monats, an dem die zusätzlichen Kosten in Rechnung gestellt werden sollen ab oder legt ihn fest.
		/// </summary>
		[DisplayFormat("0.")]

		public virtual Int16 Sollstellungstag
		{
			get { return _sollstellungstag; }
			set
			{
				if (_sollstellungstag != value)
				{
					_sollstellungstag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Sollstellungstag"));
				}
			}
		}

		#endregion

		#endregion

		#region Methods


		/// <summary>
		/// Prüft ob sich zwei Objekte des Typs <b>EMKosten</b> in allen Properties, die nicht vom Typ <see cref="BaseObject"/> sind, gleichen.
		/// </summary>
		/// <param name="x">das erste <b>EMKosten</b>-Objekt</param>
		/// <param name="y">das zweite <b>EMKosten</b>-Objekt</param>
		/// <returns><b>true</b>, wenn die beiden <b>EMKosten</b>-Objekte in allen Properties gleich sind, sonst <b>false</b>.</returns>
		/// <remarks>Die Methode prüft ob sich zwei Objekte in allen Eigenschaften gleichen, die nicht vom Typ <see cref="BaseObject" /> sind. 
		/// Non-Browsable-Properties werden von der Gleichheitsprüfung ausgenommen.</remarks>
		public static bool BaseObjectEquals(EMKosten x, EMKosten y)
		{
			// Compares all listed fields with no filter.
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Prüft ob sich zwei Objekte des Typs <b>EMKosten</b> in allen Properties, die nicht vom Typ <see cref="BaseObject"/> sind, gleichen.
		/// </summary>
		/// <param name="x">das erste <b>EMKosten</b>-Objekt</param>
		/// <param name="y">das zweite <b>EMKosten</b>-Objekt</param>
		/// <param name="treatNullAndEmptyArrayAsEqual"><b>true</b>, wenn dann <b>null</b> und leere 
		/// <see cref="Array"/> als gleich, wenn <b>false</b> bedeutet, wenn die Prüfung, ob Null-Werte als gleich gelten sollen.</param>
		/// <param name="ignoreProperty">Das Prädikat wird bei jedem Property (dessen Name übergeben wird) aufgerufen, ob sie bei der Prüfung ignoriert werden soll oder nicht.</param>
		/// <returns><b>true</b>, wenn die beiden <b>EMKosten</b>-Objekte in allen Properties gleich sind, sonst <b>false</b>.</returns>
		/// <remarks>Die Methode prüft ob sich zwei Objekte in allen Eigenschaften gleichen, die nicht vom Typ <see cref="BaseObject" /> sind. 
		/// Non-Browsable-Properties werden von der Gleichheitsprüfung ausgenommen.</remarks>
		public static bool BaseObjectEquals(EMKosten x, EMKosten y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
		{
			// The same instance, or both null, counts as equal. If only one side is null, the
			// result is false.
			if (object.ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;

			// The unit is compared by EMId only. Per is compared as the full DateTime, so two
			// dates in the same month but on different days are not equal. The flag
			// treatNullAndEmptyArrayAsEqual is not used.
			if (ignoreProperty != null && ignoreProperty("EMId") || x.EMId == y.EMId)
				if (ignoreProperty != null && ignoreProperty("Per") || x.Per == y.Per)
					if (ignoreProperty != null && ignoreProperty("Art") || x.Art == y.Art)
						if (ignoreProperty != null && ignoreProperty("Betrag") || x.Betrag == y.Betrag)
							if (ignoreProperty != null && ignoreProperty("Sollstellungsintervall") || x.Sollstellungsintervall == y.Sollstellungsintervall)
								if (ignoreProperty != null && ignoreProperty("Sollstellungstag") || x.Sollstellungstag == y.Sollstellungstag)
									return true;
			return false;
		}


		#endregion
	}
}
