/*
 * Describes an E-Bilanz tax calculation: a SteuerBerechnung plus a required Wirtschaftsjahr
 * reference and a Bilanztyp. The reference is held both as an object and as a numeric Id, and the
 * setters keep the two in step. Assigning an object copies its Id, and assigning a different Id
 * drops a loaded object that no longer matches. Public setters mark the object Changed and raise
 * PropertyChanged, and BaseObjectEquals compares the values field by field.
 */
using Vallalia.ComponentModel;
using DrariRia;
using System;
using System.ComponentModel;

namespace Vallalia.Steuern
{
	/// <summary>BusinessObject EBilanzBerechnung</summary>
	[Serializable]
	[DisplayName("E-Bilanz")]
	public class EBilanzBerechnung : SteuerBerechnung
	{
		// Properties
		private Wirtschaftsjahr	_wirtschaftsjahr;	//ReferredObject
		private BuchungBilanzTypen _bilanztyp;
		private bool _wirtschaftsjahrLoaded;
		private long _wirtschaftsjahrId;


		public EBilanzBerechnung()
		{
		}

		/// <summary>: Calculation</summary>
		[Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Wirtschaftsjahr Wirtschaftsjahr
		{
			get { return _wirtschaftsjahr; }
			set
			{
				if (_wirtschaftsjahr != value)
				{
					_wirtschaftsjahr = value;
					this.Changed = true;
					// The field is set first, so the Id setter finds a matching object and keeps
					// it; a null object gives Id 0, meaning no reference.
					this.WirtschaftsjahrId = value == null ? 0: value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
				}
			}
		}

		/// <summary>Reference type name</summary>
		[Required(true)]
		public virtual BuchungBilanzTypen Bilanztyp
		{
			get { return _bilanztyp; }
			set
			{
				if (_bilanztyp != value)
				{
					_bilanztyp = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bilanztyp"));
				}
			}
		}


		/// <summary>true, wenn zumindest einmal eine Wirtschaftsjahr zugewiesen wurde.</summary>
		[Browsable(false)]
		public bool WirtschaftsjahrLoaded
		{
			get { return this._wirtschaftsjahrLoaded; }
			set { this._wirtschaftsjahrLoaded = value; }
		}

		public virtual long WirtschaftsjahrId
		{
			get { return this.Wirtschaftsjahr?.Id ?? this._wirtschaftsjahrId; }
			set
			{
				if (this._wirtschaftsjahrId == value)
					return;
				this._wirtschaftsjahrId = value;
				OnPropertyChanged("WirtschaftsjahrId");
				this.Changed = true;
				if (this._wirtschaftsjahr != null && this._wirtschaftsjahr.Id != value)
				{
					// Clearing the object runs the setter above, which resets the Id to 0, so the
					// next lines restore the requested value: with object Id 5 and new value 7,
					// the Id goes 7, then 0, then 7 again, and no object is left.
					this.Wirtschaftsjahr = null;
					this._wirtschaftsjahrLoaded = false;
					this._wirtschaftsjahrId = value;
					OnPropertyChanged("WirtschaftsjahrId");
				}
			}
		}

		/// <summary>
		/// Sets object and Id without comparing to the old value and without marking Changed; the
		/// event fires only when asked for.
		/// </summary>
		protected internal void SetWirtschaftsjahr(Wirtschaftsjahr value, bool raisePropertyChanged)
		{
			this._wirtschaftsjahr = value;
			if (value == null)
				this._wirtschaftsjahrId = 0;
			else
				this._wirtschaftsjahrId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Wirtschaftsjahr");
		}

		public static bool BaseObjectEquals(EBilanzBerechnung x, EBilanzBerechnung y)
		{
			return EBilanzBerechnung.BaseObjectEquals(x, y, true);
		}

		public static bool BaseObjectEquals(EBilanzBerechnung x, EBilanzBerechnung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if ((object)x == null ||
				(object)y == null)
				return false;

			// The inherited fields are compared first; after that the reference counts by Id, and
			// any property that ignoreProperty accepts counts as equal.
			if (!SteuerBerechnung.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
				return false;
			if (ignoreProperty != null && ignoreProperty("WirtschaftsjahrId") || x.WirtschaftsjahrId == y.WirtschaftsjahrId)
				if (ignoreProperty != null && ignoreProperty("Bilanztyp") || x.Bilanztyp == y.Bilanztyp)
						return true;

			return false;
		}

	}
}
