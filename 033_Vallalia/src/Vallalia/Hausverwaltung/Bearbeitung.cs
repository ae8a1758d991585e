/*
 * Holds one processing record linked to both an Objekt and a Haus, with two dates (StandPer and
 * Datum), an Art code, an SbNummer and a free Zusatztext. Every setter marks the instance as
 * Changed and raises PropertyChanged only on a real change. Each association is paired with an id
 * property: setting the object also sets the id, and setting a conflicting id drops the object.
 * The static BaseObjectEquals overloads compare the ids and plain values field by field, with an
 * optional predicate to skip named properties.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;


namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// Bearbeitung,
	/// </summary>
	[Serializable]
	public class Bearbeitung : BaseObject
	{
		private Objekt _objekt;
		private Haus _haus;
		private DateTime _standPer;
		private short _art;
		private DateTime _datum;
		private short _sbNummer;
		private string _zusatztext;
		private bool _objektLoaded;
		private long _objektId;
		private bool _hausLoaded;
		private long _hausId;
		
		public Bearbeitung()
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
					// The reference is stored first, so the ObjektId setter finds a matching
					// object and leaves it in place. Clearing Objekt sets the id to 0.
					ObjektId = value != null ? value.Id : (long)0;
					OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
				}
			}
		}

		/// <summary>
		/// Hausreferenz
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Haus Haus
		{
			get
			{ return _haus; }
			set
			{
				if (_haus != value)
				{
					_haus = value;
					Changed = true;
					// This follows the same order as Objekt: the reference first, then the id,
					// with null giving HausId 0.
					HausId = value != null ? value.Id : (long)0;
					OnPropertyChanged(new PropertyChangedEventArgs("Haus"));
				}
			}
		}

		/// <summary>
		/// Stand per: Datum
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime StandPer
		{
			get
			{ return _standPer; }
			set
			{
				if (_standPer != value)
				{
					_standPer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("StandPer"));
				}
			}
		}

		/// <summary>
		/// Art des Ablageverzeichnisses
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short Art
		{
			get
			{ return _art; }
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

		/// <summary>
		/// Stand am: Datum
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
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
		/// Stellenbuchnumer
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short SbNummer
		{
			get
			{ return _sbNummer; }
			set
			{
				if (_sbNummer != value)
				{
					_sbNummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SbNummer"));
				}
			}
		}

		public virtual string Zusatztext
		{
			get
			{ return _zusatztext; }
			set
			{
				if (_zusatztext != value)
				{
					_zusatztext = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zusatztext"));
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
					// Setting Objekt to null runs this setter again with 0, which overwrites
					// _objektId. The requested id is therefore restored and announced a second
					// time.
					if (_objekt != null && _objekt.Id != value)
					{ Objekt = null; _objektLoaded = false; _objektId = value; OnPropertyChanged("ObjektId"); }
				}
			}
		}


		/// <summary>
		/// Updates the reference and key without marking Changed, touching ObjektLoaded or
		/// announcing ObjektId.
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
		/// Flag, if the Haus association has been loaded from the database
		/// </summary>
		[Browsable(false)]
		public bool HausLoaded
		{
			get
			{ return _hausLoaded; }
			set
			{ _hausLoaded = value; }
		}

		/// <summary>
		/// Id of associated Haus
		/// </summary>
		public virtual long HausId
		{
			get
			{ return (Haus != null) ? Haus.Id : _hausId; }
			set
			{
				if (_hausId != value)
				{
					_hausId = value; OnPropertyChanged("HausId"); Changed = true;
					// For example, holding Haus 3 and setting 8 clears Haus, which sets the id to
					// 0. The id is then rewritten to 8, and HausLoaded becomes false.
					if (_haus != null && _haus.Id != value)
					{ Haus = null; _hausLoaded = false; _hausId = value; OnPropertyChanged("HausId"); }
				}
			}
		}


		/// <summary>
		/// Sets the Haus reference and HausId without marking Changed or changing HausLoaded. It
		/// notifies "Haus" only when raisePropertyChanged is set.
		/// </summary>
		protected internal void SetHaus(Haus value, bool raisePropertyChanged)
		{
			_haus = value;
			if (value == null)
			{ _hausId = 0; }
			else
			{ _hausId = value.Id; }

			if (raisePropertyChanged)
			{ OnPropertyChanged("Haus"); }
		}

		/// <summary>
		/// Compares two Bearbeitung objects for equality.
		/// </summary>
		public static bool BaseObjectEquals(Bearbeitung x, Bearbeitung y)
		{
			// Compares every property: no predicate is passed, so nothing is skipped.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares two Bearbeitung objects for equality.
		/// </summary>
		public static bool BaseObjectEquals(Bearbeitung x, Bearbeitung y,
			bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Null cases are settled before any property is read, so a single null side gives
			// false.
			if (x == y) return true;
			if (x == null) return false;
			if (y == null) return false;

			// Compares the association ids rather than the Objekt and Haus instances, then the
			// plain values in declaration order. A name the predicate accepts counts as matching.
			if ((ignoreProperty != null && ignoreProperty("ObjektId"))
				|| x.ObjektId == y.ObjektId)
				if ((ignoreProperty != null && ignoreProperty("HausId"))
					|| x.HausId == y.HausId)
					if ((ignoreProperty != null && ignoreProperty("StandPer"))
						|| x.StandPer == y.StandPer)
						if ((ignoreProperty != null && ignoreProperty("Art"))
							|| x.Art == y.Art)
							if ((ignoreProperty != null && ignoreProperty("Datum"))
								|| x.Datum == y.Datum)
								if ((ignoreProperty != null && ignoreProperty("SbNummer"))
									|| x.SbNummer == y.SbNummer)
									if ((ignoreProperty != null && ignoreProperty("Zusatztext"))
										|| x.Zusatztext == y.Zusatztext)
										return true;

			return false;
		}
	}
}
