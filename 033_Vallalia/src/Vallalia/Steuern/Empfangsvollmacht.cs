/*
 * Holds a first name and a name plus optional links to an Anschrift and two Kontakt objects, and
 * records edits through the BaseObject Changed flag and PropertyChanged events. Each link is kept
 * twice, as the object and as a long id, so it can be set either way. Assigning the object pushes
 * its Id into the matching id property, while assigning an id that no longer matches drops the
 * loaded object and clears its Loaded flag. The Set methods fill a link without marking the
 * instance changed, and BaseObjectEquals compares two instances field by field, using ids for the
 * links.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;
using DrariRia;

namespace Vallalia.Steuern
{
	[Serializable()]
	public class Empfangsvollmacht : BaseObject
	{
		private string _vorname;
		private string _name;
		private Anschrift _anschrift;
		private Kontakt _telefon;
		private Kontakt _eMail;
		
		private bool _anschriftLoaded;
		private long _anschriftId;
		private bool _telefonLoaded;
		private long _telefonId;
		private bool _eMailLoaded;
		private long _eMailId;

		public Empfangsvollmacht()
		{
		}

		public virtual string Vorname
		{
			get
			{
				return _vorname;
			}
			set
			{
				// Strings compare by value, so assigning an equal string does nothing, but null
				// and an empty string count as different and do mark the instance changed.
				if (_vorname != value)
				{
					_vorname = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Vorname"));
				}
			}
		}

		[Required(true)]
		public virtual string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name != value)
				{
					_name = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}

		[DefaultValue(null)]
		public virtual DrariRia.Anschrift Anschrift
		{
			get
			{
				return _anschrift;
			}
			set
			{
				// Reference comparison means a different instance with the same Id still counts as
				// a change; after the field is replaced, AnschriftId takes the new Id, with 0
				// standing for no address.
				if (!object.ReferenceEquals(_anschrift, value))
				{
					_anschrift = value;
					Changed = true;
					AnschriftId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Anschrift"));
				}
			}
		}

		[DefaultValue(null)]
		public virtual DrariRia.Kontakt Telefon
		{
			get
			{
				return _telefon;
			}
			set
			{
				if (!object.ReferenceEquals(_telefon, value))
				{
					_telefon = value;
					Changed = true;
					TelefonId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Telefon"));
				}
			}
		}

		[DefaultValue(null)]
		public virtual DrariRia.Kontakt EMail
		{
			get
			{
				return _eMail;
			}
			set
			{
				if (!object.ReferenceEquals(_eMail, value))
				{
					_eMail = value;
					Changed = true;
					EMailId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("EMail"));
				}
			}
		}

		[Browsable(false)]
		public bool AnschriftLoaded
		{
			get { return _anschriftLoaded; }
			protected internal set { _anschriftLoaded = value; }
		}
		
		public long AnschriftId
		{
			get
			{
				// The attached object's Id wins over the stored field, so an Id the object
				// receives after being assigned is still reported.
				if (Anschrift == null)
				{
					return _anschriftId;
				}
				else
				{
					return Anschrift.Id;
				}
			}
			set
			{
				if (_anschriftId != value)
				{
					_anschriftId = value;
					Changed = true;
					// Example: an address with Id 5 is loaded and 9 is set; the field becomes 9, 5
					// != 9 clears Anschrift, whose setter writes 0 back through this property, so
					// the last line restores 9 after the Loaded flag is reset.
					if (_anschrift != null && _anschrift.Id != value)
					{
						Anschrift = null;
						_anschriftLoaded = false;
						_anschriftId = value;
					}
				}
			}
		}

		/// <summary>
		/// Unlike the Anschrift setter, this leaves Changed untouched, raises PropertyChanged only
		/// when asked and does not change AnschriftLoaded.
		/// </summary>
		protected internal void SetAnschrift(DrariRia.Anschrift value, bool raisePropertyChanged)
		{
			_anschrift = value;
			if (value == null)
			{
				_anschriftId = 0L;
			}
			else
			{
				_anschriftId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged(new PropertyChangedEventArgs("Anschrift"));
			}
		}
		[Browsable(false)]
		public bool TelefonLoaded
		{
			get { return _telefonLoaded; }
			protected internal set { _telefonLoaded = value; }
		}
		
		public long TelefonId
		{
			get
			{
				if (Telefon == null)
				{
					return _telefonId;
				}
				else
				{
					return Telefon.Id;
				}
			}
			set
			{
				if (_telefonId != value)
				{
					_telefonId = value;
					Changed = true;
					if (_telefon != null && _telefon.Id != value)
					{
						Telefon = null;
						_telefonLoaded = false;
						_telefonId = value;
					}
				}
			}
		}

		protected internal void SetTelefon(DrariRia.Kontakt value, bool raisePropertyChanged)
		{
			_telefon = value;
			if (value == null)
			{
				_telefonId = 0L;
			}
			else
			{
				_telefonId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged(new PropertyChangedEventArgs("Telefon"));
			}
		}
		[Browsable(false)]
		public bool EMailLoaded
		{
			get { return _eMailLoaded; }
			protected internal set { _eMailLoaded = value; }
		}
		
		public long EMailId
		{
			get
			{
				if (EMail == null)
				{
					return _eMailId;
				}
				else
				{
					return EMail.Id;
				}
			}
			set
			{
				if (_eMailId != value)
				{
					_eMailId = value;
					Changed = true;
					if (_eMail != null && _eMail.Id != value)
					{
						EMail = null;
						_eMailLoaded = false;
						_eMailId = value;
					}
				}
			}
		}

		protected internal void SetEMail(DrariRia.Kontakt value, bool raisePropertyChanged)
		{
			_eMail = value;
			if (value == null)
			{
				_eMailId = 0L;
			}
			else
			{
				_eMailId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged(new PropertyChangedEventArgs("EMail"));
			}
		}

		public static bool BaseObjectEquals(Empfangsvollmacht x, Empfangsvollmacht y) 
		{ 
			if (x == null) { throw new ArgumentNullException("x"); }
			if (y == null) { throw new ArgumentNullException("y"); }
			// Links count as equal when their ids match, even if one side holds the object and the
			// other only the id; a null argument throws instead of returning false.
			return x.Vorname == y.Vorname && x.Name == y.Name && x.AnschriftId == y.AnschriftId && x.TelefonId == y.TelefonId && x.EMailId == y.EMailId;
		}
	}
}
