/*
 * Holds one adjustment record: a link to an Objekt, a Kennung number and a Datum. Each setter
 * marks the instance as Changed and raises PropertyChanged only when the new value differs from
 * the old one. The Objekt reference and ObjektId are kept in step, so callers can set either the
 * loaded object or only its key. The equality helpers compare the key, not the referenced object.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;


namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// Anpassung,
	/// </summary>
	[Serializable]
	public class Anpassung : BaseObject
	{
		private Objekt _objekt;
		private int _kennung;
		private DateTime _datum;
		private bool _objektLoaded;
		private long _objektId;
		
		public Anpassung()
		{}

		/// <summary>
		/// Mietobjekt des Vorgangs
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Objekt Objekt
		{
			get
			{ return _objekt; }
			set
			{
				if (_objekt != value)
				{
					_objekt = value;
					Changed = true;
					// The field is assigned before the id, so the ObjektId setter sees a matching
					// _objekt and keeps it. A null Objekt maps to id 0.
					ObjektId = value != null ? value.Id : (long)0;
					OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int Kennung
		{
			get
			{ return _kennung; }
			set
			{
				if (_kennung != value)
				{
					_kennung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kennung"));
				}
			}
		}

		public virtual DateTime Datum
		{
			get
			{ return _datum; }
			set
			{
				if (_datum != value)
				{
					_datum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
				}
			}
		}

		/// <summary>
		/// Flag, if the Objekt association has been loaded from the database
		/// </summary>
		[Browsable(false)]
		public bool ObjektLoaded
		{
			get
			{ return _objektLoaded; }
			set
			{ _objektLoaded = value; }
		}

		/// <summary>
		/// Id of Mietobjekt
		/// </summary>
		public virtual long ObjektId
		{
			get
			{ return (Objekt != null) ? Objekt.Id : _objektId; }
			set
			{
				if (_objektId != value)
				{
					_objektId = value; OnPropertyChanged("ObjektId"); Changed = true;
					// A different id drops the held object. Clearing Objekt re-enters this setter
					// with 0, so the id is written again afterwards. For example, holding Objekt 5
					// and setting 7 ends with no Objekt, ObjektLoaded false and id 7.
					if (_objekt != null && _objekt.Id != value)
					{ Objekt = null; _objektLoaded = false; _objektId = value; OnPropertyChanged("ObjektId"); }
				}
			}
		}


		/// <summary>
		/// Sets the reference and key directly, without setting Changed or ObjektLoaded and without
		/// an ObjektId notification.
		/// </summary>
		protected internal void SetObjekt(Objekt value, bool raisePropertyChanged)
		{
			_objekt = value;
			if (value == null)
			{ _objektId = 0; }
			else
			{ _objektId = value.Id; }

			if (raisePropertyChanged)
			{ OnPropertyChanged("Objekt"); }
		}

		/// <summary>
		/// Compares two Anpassung objects for equality.
		/// </summary>
		public static bool BaseObjectEquals(Anpassung x, Anpassung y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares two Anpassung objects for equality.
		/// </summary>
		public static bool BaseObjectEquals(Anpassung x, Anpassung y,
			bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (x == y) return true;
			if (x == null) return false;
			if (y == null) return false;

			// Checks ObjektId, Kennung and Datum in turn. Any name the predicate accepts is
			// skipped, and the first mismatch falls through to false.
			if ((ignoreProperty != null && ignoreProperty("ObjektId"))
				|| x.ObjektId == y.ObjektId)
				if ((ignoreProperty != null && ignoreProperty("Kennung"))
					|| x.Kennung == y.Kennung)
					if ((ignoreProperty != null && ignoreProperty("Datum"))
						|| x.Datum == y.Datum)
						return true;

			return false;
		}
	}
}
