using System;
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// <para>Eine Objekter der Klasse <b>EMPersonen</b> beschreiben den für Abrechnungszwecke zu verwendenden Personenstand einer <see cref="Eigentumseinheit"/> in einem bestimmten Monat.</para>
	/// </summary>
	[Serializable]
	public class EMPersonen : BaseObject
	{
		#region Fields

		private EM _eM;
		private System.DateTime _per;
		private Int16 _anzahl;
		private long _eMId;

		#endregion

		#region Constructors, Destructors, Cloning

		public EMPersonen()
			: base()
		{
		}

		#endregion

		#region Public Properties

		#region EM

		/// <summary>
		/// Ruft die <see cref="EM"/> ab oder legt sie fest, für die der Personenstand bestimmt ist.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual EM EM
		{
			get { return _eM; }
			set
			{
				// Reference comparison: a new instance with the same Id still marks the object as
				// changed.
				if (!object.ReferenceEquals(_eM, value))
				{
					_eM = value;
					Changed = true;
					// Null gives key 0. The same Id causes no second EMId event.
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
				// A differing key drops the loaded EM. The EM setter writes 0, so the next
				// assignment restores the requested key.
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
		/// Ruft oder legt die Gültigkeit (Jahr und Monat) des Personenstands fest.
		/// </summary>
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
		#region Anzahl

		/// <summary>
		/// Ruft die Personenanzahl in diesem Monat ab oder legt sie fest.
		/// </summary>
		[DisplayFormat("0.")]

		public virtual Int16 Anzahl
		{
			get { return _anzahl; }
			set
			{
				if (_anzahl != value)
				{
					_anzahl = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Anzahl"));
				}
			}
		}

		#endregion

		#endregion

		#region Methods


		/// <summary>
		/// Prüft ob sich zwei Objekte des Typs <b>EMPersonen</b> in allen Properties, die nicht vom Typ <see cref="BaseObject"/> sind, gleichen.
		/// </summary>
		/// <param name="x">das erste <b>EMPersonen</b>-Objekt</param>
		/// <param name="y">das zweite <b>EMPersonen</b>-Objekt</param>
		/// <returns><b>true</b>, wenn die beiden <b>EMPersonen</b>-Objekte in allen Properties gleich sind, sonst <b>false</b>.</returns>
		/// <remarks>Die Methode prüft ob sich zwei Objekte in allen Eigenschaften gleichen, die nicht vom Typ <see cref="BaseObject" /> sind. 
		/// Non-Browsable-Properties werden von der Gleichheitsprüfung ausgenommen.</remarks>
		public static bool BaseObjectEquals(EMPersonen x, EMPersonen y)
		{
			// Compares all listed fields with no filter.
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Prüft ob sich zwei Objekte des Typs <b>EMPersonen</b> in allen Properties, die nicht vom Typ <see cref="BaseObject"/> sind, gleichen.
		/// </summary>
		/// <param name="x">das erste <b>EMPersonen</b>-Objekt</param>
		/// <param name="y">das zweite <b>EMPersonen</b>-Objekt</param>
		/// <param name="treatNullAndEmptyArrayAsEqual"><b>true</b>, wenn dann <b>null</b> und leere 
		/// <see cref="Array"/> als gleich, wenn <b>false</b> bedeutet, wenn die Prüfung, ob Null-Werte als gleich gelten sollen.</param>
		/// <param name="ignoreProperty">Das Prädikat wird bei jedem Property (dessen Name übergeben wird) aufgerufen, ob sie bei der Prüfung ignoriert werden soll oder nicht.</param>
		/// <returns><b>true</b>, wenn die beiden <b>EMPersonen</b>-Objekte in allen Properties gleich sind, sonst <b>false</b>.</returns>
		/// <remarks>Die Methode prüft ob sich zwei Objekte in allen Eigenschaften gleichen, die nicht vom Typ <see cref="BaseObject" /> sind. 
		/// Non-Browsable-Properties werden von der Gleichheitsprüfung ausgenommen.</remarks>
		public static bool BaseObjectEquals(EMPersonen x, EMPersonen y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
		{
			// The same instance, or both null, counts as equal. If only one side is null, the
			// result is false.
			if (object.ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;

			// Per is compared as a full DateTime, so two entries for the same month on different
			// days are not equal. The flag treatNullAndEmptyArrayAsEqual is not used.
			if (ignoreProperty != null && ignoreProperty("EMId") || x.EMId == y.EMId)
				if (ignoreProperty != null && ignoreProperty("Per") || x.Per == y.Per)
					if (ignoreProperty != null && ignoreProperty("Anzahl") || x.Anzahl == y.Anzahl)
						return true;
			return false;
		}


		#endregion
	}
}
