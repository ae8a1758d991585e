using System;
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// <para>Objekte der Klasse <b>EMKostenposition</b> beschreiben die einer <see cref="Eigentumseinheit"/> zugeordneten Kostenpositionen für die <see cref="RgSollstellung"/>.
	/// <remarks>Achtung: Eine Instanz der Klasse <see cref="Vallalia.Hausverwaltung.EM"/> besitzt (mindestens) eine Instanz der Klasse <see cref="Vallalia.Hausverwaltung.EMKostenposition"/>. Die Klasse <see cref="Vallalia.Hausverwaltung.EMKostenposition"/> beschreibt bei welchen Kostenpositionen wie die <see cref="Vallalia.Hausverwaltung.Eigentuemer"/> in Sollstellungen abgerechnet werden. Dies bildet die Grundlage der automatischen Sollstellungsbildung.</remarks></para>
	/// </summary>
	[Serializable]
	public class EMKostenposition : BaseObject
	{
		#region Fields

		/// <summary>
		/// Unlike the other classes, EM and Kostenposition carry no Required attribute here, so key
		/// 0 stays possible.
		/// </summary>
		private EM _eM;
		private Kostenposition _kostenposition;
		private bool _abrechnen;
		private HvAbrechnungsart _abrechnungsart;
		private decimal _anteil;
		private long _eMId;
		private long _kostenpositionId;

		#endregion

		#region Constructors, Destructors, Cloning

		public EMKostenposition()
			: base()
		{
		}

		#endregion

		#region Public Properties

		#region EM

		/// <summary>
		/// Ruft die <see cref="EM"/> ab oder legt sie fest, für die die Kostenposition verwendet wird.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual EM EM
		{
			get { return _eM; }
			set
			{
				if (!object.ReferenceEquals(_eM, value))
				{
					_eM = value;
					Changed = true;
					// If the Id is unchanged, the EMId setter returns without a second event.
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
				// A loaded reference wins over the stored key.
				return (EM != null) ? EM.Id : _eMId;
			}
			set
			{
				if (value == _eMId)
					return;

				_eMId = value;
				OnPropertyChanged("EMId");
				Changed = true;
				// A key that differs from the loaded EM drops the reference. The setter writes 0,
				// so the next assignment restores the key.
				if (_eM != null && _eM.Id != value)
				{
					EM = null;
					EMLoaded = false;
					_eMId = value;
					OnPropertyChanged("EMId");
				}
			}
		}

		protected internal void SetEM(EM value, bool raisePropertyChanged)
		{
			_eM = value;
			_eMId = value != null ? value.Id : 0;
			if (raisePropertyChanged)
				OnPropertyChanged("EM");
		}

		#endregion
		#region Kostenposition

		/// <summary>
		/// Ruft die <see cref="Kostenposition"/> ab oder legt sie fest, die für die Sollstellungserstellung verwendet wird.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Kostenposition Kostenposition
		{
			get { return _kostenposition; }
			set
			{
				if (!object.ReferenceEquals(_kostenposition, value))
				{
					_kostenposition = value;
					Changed = true;
					// Null sets the key to 0. The same Id as before causes no second
					// KostenpositionId event.
					KostenpositionId = (value != null) ? value.Id : 0; 
					OnPropertyChanged(new PropertyChangedEventArgs("Kostenposition"));
				}
			}
		}

		[Browsable(false)]
		public bool KostenpositionLoaded { get; set; }

		public virtual long KostenpositionId
		{
			get
			{
				// A loaded Kostenposition wins over _kostenpositionId.
				return (Kostenposition != null) ? Kostenposition.Id : _kostenpositionId;
			}
			set
			{
				if (value == _kostenpositionId)
					return;

				_kostenpositionId = value;
				OnPropertyChanged("KostenpositionId");
				Changed = true;
				// A changed key unloads the old reference. Kostenposition = null resets the key to
				// 0, so the next assignment restores it.
				if (_kostenposition != null && _kostenposition.Id != value)
				{
					Kostenposition = null;
					KostenpositionLoaded = false;
					_kostenpositionId = value;
					OnPropertyChanged("KostenpositionId");
				}
			}
		}

		/// <summary>
		/// Sets reference and key without setting Changed. A null value stores key 0.
		/// </summary>
		protected internal void SetKostenposition(Kostenposition value, bool raisePropertyChanged)
		{
			_kostenposition = value;
			_kostenpositionId = value != null ? value.Id : 0;
			if (raisePropertyChanged)
				OnPropertyChanged("Kostenposition");
		}

		#endregion
		#region Abrechnen

		/// <summary>
		/// Ruft ab, ob für diese Kostenposition einer Einheit eine Sollstellung erstellt werden soll oder legt dies fest.
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]

		public virtual bool Abrechnen
		{
			get { return _abrechnen; }
			set
			{
				if (_abrechnen != value)
				{
					_abrechnen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Abrechnen"));
				}
			}
		}

		#endregion
		#region Abrechnungsart

		/// <summary>
		/// Ruft die <see cref="HvAbrechnungsart"/> ab oder legt sie fest, nach der die Sollstellungsbeträge ermittelt werden (nach Miteigentumsanteil gemäss Grundbucheintrag oder individuell (nicht implementiert)).
		/// </summary>

		public virtual HvAbrechnungsart Abrechnungsart
		{
			get { return _abrechnungsart; }
			set
			{
				if (_abrechnungsart != value)
				{
					_abrechnungsart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Abrechnungsart"));
				}
			}
		}

		#endregion
		#region Anteil

		/// <summary>
		/// Ruft den Anteil in %, der mit dieser Kostenposition abgerechnet wird, ab oder legt diesen fest.
		/// </summary>
		[DisplayFormat("0.")]

		public virtual decimal Anteil
		{
			get { return _anteil; }
			set
			{
				if (_anteil != value)
				{
					_anteil = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Anteil"));
				}
			}
		}

		#endregion

		#endregion

		#region Methods


		/// <summary>
		/// Prüft ob sich zwei Objekte des Typs <b>EMKostenposition</b> in allen Properties, die nicht vom Typ <see cref="BaseObject"/> sind, gleichen.
		/// </summary>
		/// <param name="x">das erste <b>EMKostenposition</b>-Objekt</param>
		/// <param name="y">das zweite <b>EMKostenposition</b>-Objekt</param>
		/// <returns><b>true</b>, wenn die beiden <b>EMKostenposition</b>-Objekte in allen Properties gleich sind, sonst <b>false</b>.</returns>
		/// <remarks>Die Methode prüft ob sich zwei Objekte in allen Eigenschaften gleichen, die nicht vom Typ <see cref="BaseObject" /> sind. 
		/// Non-Browsable-Properties werden von der Gleichheitsprüfung ausgenommen.</remarks>
		public static bool BaseObjectEquals(EMKostenposition x, EMKostenposition y)
		{
			// Compares all listed fields with no filter.
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Prüft ob sich zwei Objekte des Typs <b>EMKostenposition</b> in allen Properties, die nicht vom Typ <see cref="BaseObject"/> sind, gleichen.
		/// </summary>
		/// <param name="x">das erste <b>EMKostenposition</b>-Objekt</param>
		/// <param name="y">das zweite <b>EMKostenposition</b>-Objekt</param>
		/// <param name="treatNullAndEmptyArrayAsEqual"><b>true</b>, wenn dann <b>null</b> und leere 
		/// <see cref="Array"/> als gleich, wenn <b>false</b> bedeutet, wenn die Prüfung, ob Null-Werte als gleich gelten sollen.</param>
		/// <param name="ignoreProperty">Das Prädikat wird bei jedem Property (dessen Name übergeben wird) aufgerufen, ob sie bei der Prüfung ignoriert werden soll oder nicht.</param>
		/// <returns><b>true</b>, wenn die beiden <b>EMKostenposition</b>-Objekte in allen Properties gleich sind, sonst <b>false</b>.</returns>
		/// <remarks>Die Methode prüft ob sich zwei Objekte in allen Eigenschaften gleichen, die nicht vom Typ <see cref="BaseObject" /> sind. 
		/// Non-Browsable-Properties werden von der Gleichheitsprüfung ausgenommen.</remarks>
		public static bool BaseObjectEquals(EMKostenposition x, EMKostenposition y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
		{
			// The same instance, or both null, counts as equal. If only one side is null, the
			// result is false.
			if (object.ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;

			// The references are compared only by their keys. Anteil is compared as an exact
			// decimal, so 50 equals 50.00 but not 50.001.
			if (ignoreProperty != null && ignoreProperty("EMId") || x.EMId == y.EMId)
				if (ignoreProperty != null && ignoreProperty("KostenpositionId") || x.KostenpositionId == y.KostenpositionId)
					if (ignoreProperty != null && ignoreProperty("Abrechnen") || x.Abrechnen == y.Abrechnen)
						if (ignoreProperty != null && ignoreProperty("Abrechnungsart") || x.Abrechnungsart == y.Abrechnungsart)
							if (ignoreProperty != null && ignoreProperty("Anteil") || x.Anteil == y.Anteil)
								return true;
			return false;
		}


		#endregion
	}
}
