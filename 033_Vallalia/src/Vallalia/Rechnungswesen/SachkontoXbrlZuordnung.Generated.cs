/*
 * Holds one change-tracked record linking a Sachkontodaten object to an entry named by XbrlGuid
 * and XbrlKey, plus an Einstellungen text. The Kontodaten reference is kept both as a loaded
 * object and as KontodatenId, which its setter, the id setter and SetKontodaten keep in step.
 * BaseObjectEquals compares records field by field, with Kontodaten compared by id.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	[Serializable()]
	public class SachkontoXbrlZuordnung : BaseObject
	{
		private Sachkontodaten _kontodaten;
		private Guid _xbrlGuid;
		private string _xbrlKey;
		private string _einstellungen;

		public SachkontoXbrlZuordnung()
		{
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Sachkontodaten Kontodaten
		{
			get { return _kontodaten; }
			set
			{
				if (!ReferenceEquals(_kontodaten, value))
				{
					_kontodaten = value;
					Changed = true;
					// Updates KontodatenId through its setter; null gives 0.
					KontodatenId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Kontodaten"));
				}
			}
		}

		[Required(true)]
		public virtual Guid XbrlGuid
		{
			get { return _xbrlGuid; }
			set
			{
				// Guid != compares the full value, so assigning an equal Guid is not a change.
				if (_xbrlGuid != value)
				{
					_xbrlGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("XbrlGuid"));
				}
			}
		}

		public virtual string XbrlKey
		{
			get { return _xbrlKey; }
			set
			{
				if (_xbrlKey != value)
				{
					_xbrlKey = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("XbrlKey"));
				}
			}
		}

		public virtual string Einstellungen
		{
			get { return _einstellungen; }
			set
			{
				if (_einstellungen != value)
				{
					_einstellungen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Einstellungen"));
				}
			}
		}

		private bool _kontodatenLoaded;

		[Browsable(false)]
		public Boolean KontodatenLoaded
		{
			get { return _kontodatenLoaded; }
			set { _kontodatenLoaded = value; }
		}
		private Int64 _kontodatenId;

		public virtual Int64 KontodatenId
		{
			get
			{
				if (this.Kontodaten != null)
				{
					return this.Kontodaten.Id;
				}

				return _kontodatenId;
			}
			set
			{
				if ((_kontodatenId == value))
				{
				    return;
				}

				_kontodatenId = value;

				OnPropertyChanged("KontodatenId");

				Changed = true;

				// A loaded object with a different Id is dropped. That nested call zeroes the
				// field, so the next lines clear the loaded flag and restore the requested id.
				if (((_kontodaten != null) && (_kontodaten.Id != value)))
				{
					this.Kontodaten = null;
					_kontodatenLoaded = false;
					_kontodatenId = value;

					OnPropertyChanged("KontodatenId");
				}
			}
		}

		/// <summary>
		/// Sets the object and the id without setting Changed or touching _kontodatenLoaded.
		/// </summary>
		protected internal void SetKontodaten(Sachkontodaten value, Boolean raisePropertyChanged)
		{
			_kontodaten = value;
			if ((value == null))
			{
				_kontodatenId = 0;
			}
			else
			{
				_kontodatenId = value.Id;
			}

			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kontodaten");
			}
		}

		#region Base object compare functions

		public static bool BaseObjectEquals(SachkontoXbrlZuordnung x, SachkontoXbrlZuordnung y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Same reference or two nulls give true, and one null gives false. Otherwise all four
		/// properties must match unless ignoreProperty skips them, with strings compared by value.
		/// </summary>
		public static bool BaseObjectEquals(SachkontoXbrlZuordnung x, SachkontoXbrlZuordnung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
    		if (ReferenceEquals(x, y))
			{
				return true;
			}
    		if (((x == null) || (y == null)))
			{
				return false;
			}

			if ((ignoreProperty != null && ignoreProperty("KontodatenId")) || x.KontodatenId == y.KontodatenId)
			{
				if ((ignoreProperty != null && ignoreProperty("XbrlGuid")) || x.XbrlGuid == y.XbrlGuid)
				{
					if ((ignoreProperty != null && ignoreProperty("XbrlKey")) || x.XbrlKey == y.XbrlKey)
					{
						if ((ignoreProperty != null && ignoreProperty("Einstellungen")) || x.Einstellungen == y.Einstellungen)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		#endregion
	}
}
