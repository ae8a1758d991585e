/*
 * Holds one change-tracked record tying a Konto to a Stichtag, Status, Kommentar and Typ; its
 * setters set Changed and raise PropertyChanged only on a real change. The Konto reference is kept
 * both as a loaded object and as KontoId. The Konto setter, the KontoId setter and SetKonto keep
 * that pair in step, and BaseObjectEquals compares records field by field through KontoId.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	[Serializable()]
	public class KontoAbstimmkennzeichen : BaseObject
	{
		private Konto _konto;
		private DateTime _stichtag;
		private Abstimmkennzeichen _status;
		private string _kommentar;
		private AbstimmkennzeichenTyp _typ;

		public KontoAbstimmkennzeichen()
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
					// Going through the KontoId setter keeps the id in step with the object; a
					// null Konto gives id 0.
					KontoId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}

		[Required(true)]
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Stichtag
		{
			get { return _stichtag; }
			set
			{
				if (_stichtag != value)
				{
					_stichtag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Stichtag"));
				}
			}
		}

		[Required(true)]
		public virtual Abstimmkennzeichen Status
		{
			get { return _status; }
			set
			{
				if (_status != value)
				{
					_status = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Status"));
				}
			}
		}

		public virtual string Kommentar
		{
			get { return _kommentar; }
			set
			{
				if (_kommentar != value)
				{
					_kommentar = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kommentar"));
				}
			}
		}

		public virtual AbstimmkennzeichenTyp Typ
		{
			get { return _typ; }
			set
			{
				if (_typ != value)
				{
					_typ = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Typ"));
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
				// While a Konto is loaded its Id wins over the stored field.
				if (this.Konto != null)
				{
					return this.Konto.Id;
				}

				return _kontoId;
			}
			set
			{
				if ((_kontoId == value))
				{
				    return;
				}

				_kontoId = value;

				OnPropertyChanged("KontoId");

				Changed = true;

				// A loaded Konto whose Id no longer matches is dropped. That assignment re-enters
				// this setter with 0, so the following lines clear the loaded flag and write the
				// requested id back.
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
		/// Writes the object and the id without setting Changed or touching _kontoLoaded, and
		/// raises only the "Konto" event when asked.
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

		#region Base object compare functions

		public static bool BaseObjectEquals(KontoAbstimmkennzeichen x, KontoAbstimmkennzeichen y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Same reference or two nulls give true, and one null gives false. Otherwise all five
		/// properties must match unless ignoreProperty skips them, with Konto compared by id.
		/// </summary>
		public static bool BaseObjectEquals(KontoAbstimmkennzeichen x, KontoAbstimmkennzeichen y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
    		if (ReferenceEquals(x, y))
			{
				return true;
			}
    		if (((x == null) || (y == null)))
			{
				return false;
			}

			if ((ignoreProperty != null && ignoreProperty("KontoId")) || x.KontoId == y.KontoId)
			{
				if ((ignoreProperty != null && ignoreProperty("Stichtag")) || x.Stichtag == y.Stichtag)
				{
					if ((ignoreProperty != null && ignoreProperty("Status")) || x.Status == y.Status)
					{
						if ((ignoreProperty != null && ignoreProperty("Kommentar")) || x.Kommentar == y.Kommentar)
						{
							if ((ignoreProperty != null && ignoreProperty("Typ")) || x.Typ == y.Typ)
							{
								return true;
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
