/*
 * Holds one field value read from a TransferDokument: the text found, its kind, a position box,
 * page name and number, image id, and verification and learning flags. Each setter stores a
 * changed value, sets Changed and raises PropertyChanged. The owning TransDokument reference is
 * kept in sync with a cached TransDokumentId and a Loaded flag. Assigning the object sets the id;
 * assigning a different id detaches the object. SetTransDokument attaches the owner without
 * marking the field as changed. BaseObjectEquals compares fields by value, and GetWertErmittelt
 * converts the stored text to string, DateTime, decimal, int or long.
 */
using System;

using Vallalia.Kanzlei;
using Vallalia.ComponentModel;
using Vallalia;
using SD = System.Design;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
	[Serializable]
	public class TransferDokumentFeld : BaseObject
	{
		/////////////////////// FIELDS ///////////////////////

		private TransferDokument _transDokument;
		private TransferDokumentFeldWertArt _wertArt;
		/// <summary>
		/// Holds the value as text; GetWertErmittelt turns it into a typed value on demand.
		/// </summary>
		private String _wertErmittelt;
		private Int32 _posLeft;
		private Int32 _posRight;
		private Int32 _posWidth;
		private Int32 _posHeight;
		private String _nameDisplay;
		private String _nameOriginal;
		private String _seiteName;
		private Int32 _seiteNr;
		private String _imageId;
		private Boolean _notVerified;
		private Boolean _lernen;
		private TransferDokumentFeldKnown _feldKnown;

		/// <summary>
		/// Only cleared in this class, by the TransDokumentId setter when the id stops matching the
		/// attached owner.
		/// </summary>
		private bool _transDokumentLoaded;
		/// <summary>
		/// Read only while no TransDokument object is attached.
		/// </summary>
		private Int64 _transDokumentId;

		/////////////////////// CONSTRUCTORS ///////////////////////

		public TransferDokumentFeld()
		{
		}

		/////////////////////// PROPERTIES ///////////////////////

		[Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual TransferDokument TransDokument
		{
			get
			{
				return this._transDokument;
			}
			set
			{
				if ((object)_transDokument != (object)value)
				{
					_transDokument = value;
					Changed = true;
					// _transDokument is stored first so the id setter finds a matching Id and
					// keeps the reference; null stores 0.
					this.TransDokumentId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("TransDokument"));
				}
			}
		}
		public virtual TransferDokumentFeldWertArt WertArt
		{
			get
			{
				return this._wertArt;
			}
			set
			{
				if (_wertArt != value)
				{
					_wertArt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WertArt"));
				}
			}
		}
		public virtual String WertErmittelt
		{
			get
			{
				return this._wertErmittelt;
			}
			set
			{
				if (_wertErmittelt != value)
				{
					_wertErmittelt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WertErmittelt"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual Int32 PosLeft
		{
			get
			{
				return this._posLeft;
			}
			set
			{
				if (_posLeft != value)
				{
					_posLeft = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PosLeft"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual Int32 PosRight
		{
			get
			{
				return this._posRight;
			}
			set
			{
				if (_posRight != value)
				{
					_posRight = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PosRight"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual Int32 PosWidth
		{
			get
			{
				return this._posWidth;
			}
			set
			{
				if (_posWidth != value)
				{
					_posWidth = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PosWidth"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual Int32 PosHeight
		{
			get
			{
				return this._posHeight;
			}
			set
			{
				if (_posHeight != value)
				{
					_posHeight = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PosHeight"));
				}
			}
		}
		public virtual String NameDisplay
		{
			get
			{
				return this._nameDisplay;
			}
			set
			{
				if (_nameDisplay != value)
				{
					_nameDisplay = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("NameDisplay"));
				}
			}
		}
		public virtual String NameOriginal
		{
			get
			{
				return this._nameOriginal;
			}
			set
			{
				if (_nameOriginal != value)
				{
					_nameOriginal = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("NameOriginal"));
				}
			}
		}
		public virtual String SeiteName
		{
			get
			{
				return this._seiteName;
			}
			set
			{
				if (_seiteName != value)
				{
					_seiteName = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SeiteName"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual Int32 SeiteNr
		{
			get
			{
				return this._seiteNr;
			}
			set
			{
				if (_seiteNr != value)
				{
					_seiteNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SeiteNr"));
				}
			}
		}
		public virtual String ImageId
		{
			get
			{
				return this._imageId;
			}
			set
			{
				if (_imageId != value)
				{
					_imageId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ImageId"));
				}
			}
		}
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean NotVerified
		{
			get
			{
				return this._notVerified;
			}
			set
			{
				if (_notVerified != value)
				{
					_notVerified = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("NotVerified"));
				}
			}
		}
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean Lernen
		{
			get
			{
				return this._lernen;
			}
			set
			{
				if (_lernen != value)
				{
					_lernen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Lernen"));
				}
			}
		}
		public virtual TransferDokumentFeldKnown FeldKnown
		{
			get
			{
				return this._feldKnown;
			}
			set
			{
				if (_feldKnown != value)
				{
					_feldKnown = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FeldKnown"));
				}
			}
		}
		[Browsable(false)]
		public bool TransDokumentLoaded
		{
			get { return _transDokumentLoaded; }
			set { _transDokumentLoaded = value; }
		}
		public virtual Int64 TransDokumentId
		{
			get
			{
				// The attached owner's Id takes precedence over the cached value.
				return (this.TransDokument != null) ? this.TransDokument.Id : this._transDokumentId;
			}
			set
			{
				#region Validate input value
				// An equal id returns early without setting Changed or raising an event.
				if (_transDokumentId == value)
				{
					return;
				}
				#endregion
				_transDokumentId = value;
				OnPropertyChanged("TransDokumentId");

				Changed = true;
				if (_transDokument != null)
				{
					if (_transDokument.Id != value)
					{
						// The nested TransDokument setter zeroes _transDokumentId through this
						// setter. The lines after it clear the Loaded flag and restore the
						// requested id, so setting 9 while an owner with Id 5 is attached leaves
						// no owner and id 9.
						TransDokument = null;
						_transDokumentLoaded = false;
						_transDokumentId = value;
						OnPropertyChanged("TransDokumentId");
					}
				}
			}
		}
		/// <summary>
		/// Assigns the owner and its id without setting Changed or touching _transDokumentLoaded.
		/// It raises only "TransDokument", and only when raisePropertyChanged is true.
		/// </summary>
		protected internal void SetTransDokument(TransferDokument value, bool raisePropertyChanged)
		{
			this._transDokument = value;
			if (value == null)
			{
				_transDokumentId = 0;
			}
			else
			{
				_transDokumentId = value.Id;
			}
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("TransDokument");
			}
		}

		/////////////////////// METHODS ///////////////////////

		public static new bool BaseObjectEquals(TransferDokumentFeld x, TransferDokumentFeld y)
		{
			// Hides the base overload, comparing with treatNullAndEmptyArrayAsEqual set to true
			// and no ignored properties.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares 15 properties; the owner is compared by TransDokumentId rather than by
		/// reference.
		/// </summary>
		public static bool BaseObjectEquals(TransferDokumentFeld x, TransferDokumentFeld y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two nulls, or the same instance, are equal.
			if (Object.ReferenceEquals(x, y)) { return true; }
			if (x == null || y == null) { return false; }
			// A property is skipped when ignoreProperty returns true for its name; otherwise the
			// values must match, and evaluation stops at the first mismatch.
			if (
				(((ignoreProperty != null) && ignoreProperty("TransDokumentId")) == true || (x.TransDokumentId == y.TransDokumentId))
				&& (((ignoreProperty != null) && ignoreProperty("WertArt")) == true || (x.WertArt == y.WertArt))
				&& (((ignoreProperty != null) && ignoreProperty("WertErmittelt")) == true || (x.WertErmittelt == y.WertErmittelt))
				&& (((ignoreProperty != null) && ignoreProperty("PosLeft")) == true || (x.PosLeft == y.PosLeft))
				&& (((ignoreProperty != null) && ignoreProperty("PosRight")) == true || (x.PosRight == y.PosRight))
				&& (((ignoreProperty != null) && ignoreProperty("PosWidth")) == true || (x.PosWidth == y.PosWidth))
				&& (((ignoreProperty != null) && ignoreProperty("PosHeight")) == true || (x.PosHeight == y.PosHeight))
				&& (((ignoreProperty != null) && ignoreProperty("NameDisplay")) == true || (x.NameDisplay == y.NameDisplay))
				&& (((ignoreProperty != null) && ignoreProperty("NameOriginal")) == true || (x.NameOriginal == y.NameOriginal))
				&& (((ignoreProperty != null) && ignoreProperty("SeiteName")) == true || (x.SeiteName == y.SeiteName))
				&& (((ignoreProperty != null) && ignoreProperty("SeiteNr")) == true || (x.SeiteNr == y.SeiteNr))
				&& (((ignoreProperty != null) && ignoreProperty("ImageId")) == true || (x.ImageId == y.ImageId))
				&& (((ignoreProperty != null) && ignoreProperty("NotVerified")) == true || (x.NotVerified == y.NotVerified))
				&& (((ignoreProperty != null) && ignoreProperty("Lernen")) == true || (x.Lernen == y.Lernen))
				&& (((ignoreProperty != null) && ignoreProperty("FeldKnown")) == true || (x.FeldKnown == y.FeldKnown))
				)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Parses this field's own WertErmittelt; see the static overload for the rules.
		/// </summary>
		public T GetWertErmittelt<T>()
		{
			return GetWertErmittelt<T>(this.WertErmittelt);
		}

		/// <summary>
		/// Converts text into T for string, DateTime, decimal, int and long, each also accepted as
		/// its nullable form. Any other T, and any text that fails to parse, yields default(T). For
		/// int, "42" gives 42, while "abc" gives 0, which looks the same as a parsed "0"; asking
		/// for int? gives null instead.
		/// </summary>
		public static T GetWertErmittelt<T>(string wertErmittelt)
		{
			if (wertErmittelt == null)
			{
				// default(T) is null for string and the nullable types, and 0 or DateTime.MinValue
				// for the non-nullable ones.
				return default(T);
			}
			var type = typeof(T);

			if (type == typeof(string))
			{
				// The text is returned unchanged, including an empty string.
				return (T)(object)wertErmittelt;
			}
			else if (type == typeof(DateTime) || type == typeof(DateTime?))
			{
				// TryParse without a format provider uses the current thread culture, so date
				// order and separators depend on that culture.
				if (DateTime.TryParse(wertErmittelt, out var result))
				{
					// The boxed DateTime unboxes to either DateTime or DateTime?, which is why one
					// branch serves both.
					return (T)(object)result;
				}
			}
			else if (type == typeof(decimal) || type == typeof(decimal?))
			{
				// Decimal and group separators also follow the current culture, so the same text
				// can parse to different values, or fail, under different cultures.
				if (decimal.TryParse(wertErmittelt, out var result))
				{
					return (T)(object)result;
				}
			}
			else if (type == typeof(int) || type == typeof(int?))
			{
				if (int.TryParse(wertErmittelt, out var result))
				{
					return (T)(object)result;
				}
			}
			else if (type == typeof(long) || type == typeof(long?))
			{
				if (long.TryParse(wertErmittelt, out var result))
				{
					return (T)(object)result;
				}
			}

			// Reached for unsupported types and for every failed parse.
			return default(T);
		}
	}
}
