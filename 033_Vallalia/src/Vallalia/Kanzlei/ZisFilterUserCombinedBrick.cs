/*
 * Holds a named, described filter definition stored as a JSON string, tied to a Mandant, an
 * Anwender and a Programm. Each setter stores a new value, sets Changed and raises
 * PropertyChanged. The Mandant reference and MandantId are kept in step, and BaseObjectEquals
 * compares two instances property by property.
 */
using Vallalia.ComponentModel;
using DrariRia;
using System;
using System.ComponentModel;
namespace Vallalia.Kanzlei
{
	[Serializable]
	public class ZisFilterUserCombinedBrick : BaseObject
	{
		private Mandant _mandant;

		private string _anwender;

		private string _programm;

		private string _name;

		private string _beschreibung;

		private string _jsonSerialisation;

		private bool _mandantLoaded;

		private long _mandantId;

		public ZisFilterUserCombinedBrick()
		{
		}


		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual Mandant Mandant
		{
			get
			{
				return this._mandant;
			}
			set
			{
				// This is a reference comparison, so a different object with the same Id still
				// counts as a change. _mandant is assigned before MandantId so that the MandantId
				// setter sees the new Mandant with a matching Id and keeps it. A null value sets
				// MandantId to 0.
				if (!object.ReferenceEquals(this._mandant, value))
				{
					this._mandant = value;
					this.Changed = true;
					this.MandantId = (value != null ? value.Id : (long)0);
					this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		public virtual string Anwender
		{
			get
			{
				return this._anwender;
			}
			set
			{
				if (this._anwender != value)
				{
					this._anwender = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Anwender"));
				}
			}
		}

		public virtual string Programm
		{
			get
			{
				return this._programm;
			}
			set
			{
				if (this._programm != value)
				{
					this._programm = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Programm"));
				}
			}
		}

		public virtual string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				if (this._name != value)
				{
					this._name = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}

		public virtual string Beschreibung
		{
			get
			{
				return this._beschreibung;
			}
			set
			{
				if (this._beschreibung != value)
				{
					this._beschreibung = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}

		public virtual string JsonSerialisation
		{
			get
			{
				return this._jsonSerialisation;
			}
			set
			{
				if (this._jsonSerialisation != value)
				{
					this._jsonSerialisation = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("JsonSerialisation"));
				}
			}
		}

		/// <summary>
		/// A plain flag: setting it neither marks the object Changed nor raises PropertyChanged.
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded
		{
			get
			{
				return this._mandantLoaded;
			}
			set
			{
				this._mandantLoaded = value;
			}
		}

		public virtual long MandantId
		{
			get
			{
				// Prefers the loaded Mandant's Id over the stored one.
				Mandant mandant = this.Mandant;
				if (mandant == null)
				{
					return this._mandantId;
				}
				return mandant.Id;
			}
			set
			{
				if (this._mandantId == value)
				{
					return;
				}
				this._mandantId = value;
				this.OnPropertyChanged("MandantId");
				this.Changed = true;
				// An Id that differs from the loaded Mandant drops the reference. For example,
				// with a loaded Id of 5 and a new value of 9, _mandantId becomes 9, then Mandant =
				// null re-enters this setter with 0 and overwrites it. The following lines
				// therefore restore 9 and raise MandantId again.
				if (this._mandant != null && this._mandant.Id != value)
				{
					this.Mandant = null;
					this._mandantLoaded = false;
					this._mandantId = value;
					this.OnPropertyChanged("MandantId");
				}
			}
		}

		/// <summary>
		/// Replaces the Mandant and Id directly, without setting Changed and without the setter's
		/// Id check. It raises only "Mandant", and only when asked.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			this._mandant = value;
			if (value == null)
			{
				this._mandantId = (long)0;
			}
			else
			{
				this._mandantId = value.Id;
			}
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Mandant");
			}
		}

		public static bool BaseObjectEquals(Vallalia.Kanzlei.ZisFilterUserCombinedBrick x, Vallalia.Kanzlei.ZisFilterUserCombinedBrick y)
		{
			// Compares all six properties with nothing ignored.
			return Vallalia.Kanzlei.ZisFilterUserCombinedBrick.BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(Vallalia.Kanzlei.ZisFilterUserCombinedBrick x, Vallalia.Kanzlei.ZisFilterUserCombinedBrick y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two null references count as equal here, and a null against a non-null does not.
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
			// Compares MandantId rather than the Mandant reference, and the five strings by
			// ordinal value with ==. Any property for which ignoreProperty returns true is
			// skipped. For example, ignoring "JsonSerialisation" matches two filters that differ
			// only in their stored JSON.
			if ((ignoreProperty != null && ignoreProperty("MandantId") || x.MandantId == y.MandantId) && ((ignoreProperty != null && ignoreProperty("Anwender") || x.Anwender == y.Anwender) && ((ignoreProperty != null && ignoreProperty("Programm") || x.Programm == y.Programm) && ((ignoreProperty != null && ignoreProperty("Name") || x.Name == y.Name) && ((ignoreProperty != null && ignoreProperty("Beschreibung") || x.Beschreibung == y.Beschreibung) && (ignoreProperty != null && ignoreProperty("JsonSerialisation") || x.JsonSerialisation == y.JsonSerialisation))))))
			{
				return true;
			}
			return false;
		}
	}
}
