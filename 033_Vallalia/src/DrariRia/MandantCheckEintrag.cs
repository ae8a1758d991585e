/*
 * Holds one check entry for a required Mandant, made of a check type and two yes/no flags, with
 * change tracking through the inherited Changed flag and property-change events. The Mandant is
 * kept both as an object and as a raw MandantId: assigning the object writes its Id, and assigning
 * an Id that differs from the attached object's Id detaches it and clears MandantLoaded.
 * SetMandant fills both without marking a change, and BaseObjectEquals compares entries by
 * MandantId and the three values.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia.Framework;
using Vallalia.ComponentModel;
using Vallalia.Framework.Data;
using Vallalia;

namespace DrariRia
{
	#region MandantCheckEintrag

	[Serializable]
	public class MandantCheckEintrag : BaseObject
	{
		#region Constructors 
		public MandantCheckEintrag()
		{
		}
		#endregion

		#region Member Variables
		private Mandant _mandant;
		private MandantCheckEintragType _checkType;
		/// <summary>
		/// IstOK and Nein are independent fields; nothing here stops both from being true at once.
		/// </summary>
		private bool _istOK;
		private bool _nein;
		private bool _mandantLoaded;
		private long _mandantId;
		#endregion

		#region Public Properties

		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Mandant Mandant
		{
  			get { return _mandant; }
			set
			{
				if (!object.ReferenceEquals(_mandant, value))
				{
					_mandant = value;
					Changed = true;
					MandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		[RequiredAttribute(true)]
		public virtual MandantCheckEintragType CheckType
		{
  			get { return _checkType; }
			set
			{
				if (_checkType != value)
				{
					_checkType = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("CheckType"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IstOK
		{
  			get { return _istOK; }
			set
			{
				if (_istOK != value)
				{
					_istOK = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IstOK"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Nein
		{
  			get { return _nein; }
			set
			{
				if (_nein != value)
				{
					_nein = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nein"));
				}
			}
		}

		[Browsable(false)]
		public bool MandantLoaded { get { return _mandantLoaded; } set { _mandantLoaded = value; } }

		/// <summary> 
		/// 1:n relation MandantId to Mandant.Id
		/// </summary>
		public virtual long MandantId {
			// Prefers the attached Mandant's Id over the stored one.
			get { return (this.Mandant != null) ? this.Mandant.Id : _mandantId; }
			set
			{
				if (_mandantId==value) return;
				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;

				// Detaches a Mandant whose Id no longer matches; the nested Mandant = null call
				// resets _mandantId to 0, which the next lines undo by clearing MandantLoaded and
				// storing the requested value again.
				if (_mandant != null && _mandant.Id != value)
				{
					this.Mandant = null;
					_mandantLoaded = false;
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}

		/// <summary>
		/// Writes object and Id without setting Changed, touching MandantLoaded or raising a
		/// MandantId event.
		/// </summary>
		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if (value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Mandant");
			}
		}
		#endregion

		#region BaseObject members

		public static bool BaseObjectEquals(DrariRia.MandantCheckEintrag x, DrariRia.MandantCheckEintrag y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(DrariRia.MandantCheckEintrag x, DrariRia.MandantCheckEintrag y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;

			bool equal = true;
			// MandantId goes through the getter, so entries match on Id whether or not the Mandant
			// object is attached.
			equal = equal && ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId);
			equal = equal && ((ignoreProperty != null && ignoreProperty("CheckType")) || x.CheckType == y.CheckType);
			equal = equal && ((ignoreProperty != null && ignoreProperty("IstOK")) || x.IstOK == y.IstOK);
			equal = equal && ((ignoreProperty != null && ignoreProperty("Nein")) || x.Nein == y.Nein);
			return equal;
		}

		#endregion
	}
	#endregion
}
