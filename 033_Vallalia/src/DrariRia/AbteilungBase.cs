/*
 * Holds a number and a designation. Each setter stores a new value only when it differs from the
 * current one, then sets Changed and raises a property-change event. BaseObjectEquals compares two
 * instances field by field.
 */
namespace DrariRia
{
	using System;
	using System.ComponentModel;
	using Vallalia.ComponentModel;
	using Vallalia;

	[Serializable]
	[Firmenbezogen]
	public class AbteilungBase : BaseObject
	{
		private int _nummer;
		private string _bezeichnung;

		public AbteilungBase()
		{
		}

		[Required(true)]
		[DisplayFormat("0.")]
		public virtual int Nummer
		{
			get { return _nummer; }
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		[Required(true)]
		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		public static bool BaseObjectEquals(AbteilungBase x, AbteilungBase y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(AbteilungBase x, AbteilungBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same reference, including two nulls, counts as equal, and a single null counts
			// as unequal. Otherwise each field must match unless ignoreProperty returns true for
			// its name.
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			Func<string, bool> ignored = name => ignoreProperty != null && ignoreProperty(name);

			return (ignored("Nummer") || x.Nummer == y.Nummer)
				&& (ignored("Bezeichnung") || x.Bezeichnung == y.Bezeichnung);
		}
	}
}
