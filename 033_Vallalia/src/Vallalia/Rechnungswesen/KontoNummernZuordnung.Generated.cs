/*
 * Holds one change-tracked record that assigns a Kontonummer and several Bezeichnung texts to a
 * pair of Konto and Kontenplan. Both references are stored twice, as a loaded object and as an
 * Int64 id, and each object setter, id setter and Set helper keeps its pair in step. Setters set
 * Changed and raise PropertyChanged only on a real change. BaseObjectEquals compares records field
 * by field, comparing the references by id.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	[Serializable()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class KontoNummernZuordnung : BaseObject
	{
		private Konto _konto;
		private Kontenplan _kontenplan;
		private string _kontonummer;
		private string _bezeichnungFibu;
		private string _bezeichnungJAB;
		private string _bezeichnungFremd;
		private string _bezeichnungFremdJAB;

		public KontoNummernZuordnung()
		{
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Konto Konto
		{
			get { return _konto; }
			set
			{
				if (!ReferenceEquals(_konto, value))
				{
					_konto = value;
					Changed = true;
					// Routes through the KontoId setter so the id follows the object; null gives
					// 0, and an id already equal to value.Id raises no id event.
					KontoId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Kontenplan Kontenplan
		{
			get { return _kontenplan; }
			set
			{
				if (!ReferenceEquals(_kontenplan, value))
				{
					_kontenplan = value;
					Changed = true;
					// Same pattern for Kontenplan, so KontenplanId follows the object and clearing
					// it stores 0.
					KontenplanId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Kontenplan"));
				}
			}
		}

		public virtual string Kontonummer
		{
			get { return _kontonummer; }
			set
			{
				// String != compares by value, so assigning an equal number text is not a change.
				if (_kontonummer != value)
				{
					_kontonummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kontonummer"));
				}
			}
		}

		public virtual string BezeichnungFibu
		{
			get { return _bezeichnungFibu; }
			set
			{
				if (_bezeichnungFibu != value)
				{
					_bezeichnungFibu = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungFibu"));
				}
			}
		}

		public virtual string BezeichnungJAB
		{
			get { return _bezeichnungJAB; }
			set
			{
				if (_bezeichnungJAB != value)
				{
					_bezeichnungJAB = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungJAB"));
				}
			}
		}

		public virtual string BezeichnungFremd
		{
			get { return _bezeichnungFremd; }
			set
			{
				if (_bezeichnungFremd != value)
				{
					_bezeichnungFremd = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungFremd"));
				}
			}
		}

		public virtual string BezeichnungFremdJAB
		{
			get { return _bezeichnungFremdJAB; }
			set
			{
				if (_bezeichnungFremdJAB != value)
				{
					_bezeichnungFremdJAB = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungFremdJAB"));
				}
			}
		}

		private bool _kontoLoaded;

		[Browsable(false)]
		public Boolean KontoLoaded
		{
			get { return _kontoLoaded; }
			set { _kontoLoaded = value; }
		}
		private Int64 _kontoId;

		public virtual Int64 KontoId
		{
			get
			{
				// The loaded Konto's Id takes precedence over the stored field.
				if (this.Konto != null)
				{
					return this.Konto.Id;
				}

				return _kontoId;
			}
			set
			{
				// The early return checks only the stored field, not the getter.
				if ((_kontoId == value))
				{
				    return;
				}

				_kontoId = value;

				OnPropertyChanged("KontoId");

				Changed = true;

				// For example, with a Konto of Id 3 loaded and KontoId set to 4, the field becomes
				// 4. Clearing Konto re-enters this setter with 0 and sets the field to 0, then the
				// next lines write 4 back and clear _kontoLoaded.
				if (((_konto != null) && (_konto.Id != value)))
				{
					this.Konto = null;
					_kontoLoaded = false;
					_kontoId = value;

					OnPropertyChanged("KontoId");
				}
			}
		}

		/// <summary>
		/// Attaches the Konto without marking the record changed and leaves _kontoLoaded as it was;
		/// null stores id 0.
		/// </summary>
		protected internal void SetKonto(Konto value, Boolean raisePropertyChanged)
		{
			_konto = value;
			if ((value == null))
			{
				_kontoId = 0;
			}
			else
			{
				_kontoId = value.Id;
			}

			if (raisePropertyChanged)
			{
				OnPropertyChanged("Konto");
			}
		}

		private bool _kontenplanLoaded;

		[Browsable(false)]
		public Boolean KontenplanLoaded
		{
			get { return _kontenplanLoaded; }
			set { _kontenplanLoaded = value; }
		}
		private Int64 _kontenplanId;

		public virtual Int64 KontenplanId
		{
			get
			{
				if (this.Kontenplan != null)
				{
					return this.Kontenplan.Id;
				}

				return _kontenplanId;
			}
			set
			{
				if ((_kontenplanId == value))
				{
				    return;
				}

				_kontenplanId = value;

				OnPropertyChanged("KontenplanId");

				Changed = true;

				// Same clearing rule for Kontenplan: dropping a mismatched object zeroes the field
				// through re-entry, and the next lines restore the requested id.
				if (((_kontenplan != null) && (_kontenplan.Id != value)))
				{
					this.Kontenplan = null;
					_kontenplanLoaded = false;
					_kontenplanId = value;

					OnPropertyChanged("KontenplanId");
				}
			}
		}

		/// <summary>
		/// Direct write for Kontenplan; it raises only "Kontenplan" and only when
		/// raisePropertyChanged is true.
		/// </summary>
		protected internal void SetKontenplan(Kontenplan value, Boolean raisePropertyChanged)
		{
			_kontenplan = value;
			if ((value == null))
			{
				_kontenplanId = 0;
			}
			else
			{
				_kontenplanId = value.Id;
			}

			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kontenplan");
			}
		}

		#region Base object compare functions

		public static bool BaseObjectEquals(KontoNummernZuordnung x, KontoNummernZuordnung y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Same reference or two nulls give true, and one null gives false. Otherwise all seven
		/// properties must match unless ignoreProperty skips them.
		/// </summary>
		public static bool BaseObjectEquals(KontoNummernZuordnung x, KontoNummernZuordnung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
    		if (ReferenceEquals(x, y))
			{
				return true;
			}
    		if (((x == null) || (y == null)))
			{
				return false;
			}

			// Konto and Kontenplan are compared by their id getters, so the loaded and unloaded
			// forms of the same reference count as equal.
			if ((ignoreProperty != null && ignoreProperty("KontoId")) || x.KontoId == y.KontoId)
			{
				if ((ignoreProperty != null && ignoreProperty("KontenplanId")) || x.KontenplanId == y.KontenplanId)
				{
					if ((ignoreProperty != null && ignoreProperty("Kontonummer")) || x.Kontonummer == y.Kontonummer)
					{
						if ((ignoreProperty != null && ignoreProperty("BezeichnungFibu")) || x.BezeichnungFibu == y.BezeichnungFibu)
						{
							if ((ignoreProperty != null && ignoreProperty("BezeichnungJAB")) || x.BezeichnungJAB == y.BezeichnungJAB)
							{
								if ((ignoreProperty != null && ignoreProperty("BezeichnungFremd")) || x.BezeichnungFremd == y.BezeichnungFremd)
								{
									if ((ignoreProperty != null && ignoreProperty("BezeichnungFremdJAB")) || x.BezeichnungFremdJAB == y.BezeichnungFremdJAB)
									{
										return true;
									}
								}
							}
						}
					}
				}
			}

			return false;
		}

		#endregion
	}
}
