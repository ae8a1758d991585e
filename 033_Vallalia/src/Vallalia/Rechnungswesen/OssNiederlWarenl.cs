/*
 * Persistent entity for an OSS branch or goods supplier of a Mandant, with number, validity range,
 * kind, tax ids, trade name and street address. Each public data setter stores a changed value,
 * sets Changed and raises PropertyChanged. Mandant and Anschrift are each kept as an object
 * reference plus an id: setting the object updates the id, and setting a different id drops the
 * object. BaseObjectEquals compares two instances field by field using the ids, and the explicit
 * IOssNiederlWarenl members expose normalised copies of the values.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Data;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	[Serializable]
	public class OssNiederlWarenl : BaseObject, IOssNiederlWarenl
	{
		private Mandant _mandant;
		private int _nummer;
		private DateTime _gueltigAb;
		private DateTime _gueltigBis;
		private SonderMeldungOSSArtNiederWarenl _art;
		private string _uStIdNr;
		private string _stNr;
		private string _handelsname;
		private StrassenAnschrift _anschrift;
		/// <summary>
		/// _mandantLoaded and _anschriftLoaded are set to false by the id setters when they drop
		/// the referenced object. Nothing in this class sets them to true.
		/// </summary>
		private bool _mandantLoaded;
		private long _mandantId;
		private bool _anschriftLoaded;
		private long _anschriftId;

		public OssNiederlWarenl()
		{
		}

		[Vallalia.ComponentModel.Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				// This is a reference comparison, so assigning a different but equal object still
				// counts as a change. The following MandantId assignment sees the new object's Id
				// and leaves the reference in place.
				if (!object.ReferenceEquals(_mandant, value))
				{
					_mandant = value;
					Changed = true;
					MandantId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		[Vallalia.ComponentModel.Required(true)]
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

		[System.ComponentModel.TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime GueltigAb
		{
			get { return _gueltigAb; }
			set
			{
				if (_gueltigAb != value)
				{
					_gueltigAb = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
				}
			}
		}

		[System.ComponentModel.TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime GueltigBis
		{
			get { return _gueltigBis; }
			set
			{
				if (_gueltigBis != value)
				{
					_gueltigBis = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GueltigBis"));
				}
			}
		}

		[Vallalia.ComponentModel.Required(true)]
		public virtual SonderMeldungOSSArtNiederWarenl Art
		{
			get { return _art; }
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

		public virtual string UStIdNr
		{
			get { return _uStIdNr; }
			set
			{
				if (_uStIdNr != value)
				{
					_uStIdNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UStIdNr"));
				}
			}
		}

		public virtual string StNr
		{
			get { return _stNr; }
			set
			{
				if (_stNr != value)
				{
					_stNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("StNr"));
				}
			}
		}

		[Vallalia.ComponentModel.Required(true)]
		public virtual string Handelsname
		{
			get { return _handelsname; }
			set
			{
				if (_handelsname != value)
				{
					_handelsname = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Handelsname"));
				}
			}
		}

		[Vallalia.ComponentModel.Required(true)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual StrassenAnschrift Anschrift
		{
			get { return _anschrift; }
			set
			{
				if (!object.ReferenceEquals(_anschrift, value))
				{
					_anschrift = value;
					Changed = true;
					AnschriftId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Anschrift"));
				}
			}
		}

		#region Implementation of property MandantLoaded

		[System.ComponentModel.Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		#endregion

		#region Implementation of property MandantId

		public virtual long MandantId
		{
			// A present Mandant wins over the stored id, so the getter follows the object's Id
			// even if that Id changes after assignment.
			get { return (Mandant != null) ? Mandant.Id : _mandantId; }
			set
			{
				if (_mandantId != value)
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;
					// if someone changes only the Id invalidatie the navigation field 
					if (_mandant != null && _mandant.Id != value)
					{
						// Mandant = null runs the MandantId setter with 0, which overwrites
						// _mandantId, and the next lines restore it. Example: with a loaded
						// Mandant of Id 5, setting MandantId = 7 stores 7, Mandant = null resets
						// it to 0, it is restored to 7, and MandantLoaded becomes false.
						Mandant = null;
						MandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}

		#endregion Implementation of property MandantId

		#region Implementation of method SetMandant

		/// <summary>
		/// Sets the reference and id together without touching Changed, and raises PropertyChanged
		/// only on request, unlike the Mandant setter.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if (value == null)
				_mandantId = 0;
			else
				_mandantId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Mandant");
		}

		#endregion

		#region Implementation of property AnschriftLoaded

		[System.ComponentModel.Browsable(false)]
		public bool AnschriftLoaded
		{
			get { return _anschriftLoaded; }
			set { _anschriftLoaded = value; }
		}

		#endregion

		#region Implementation of property AnschriftId

		public virtual long AnschriftId
		{
			get { return (Anschrift != null) ? Anschrift.Id : _anschriftId; }
			set
			{
				if (_anschriftId != value)
				{
					_anschriftId = value;
					OnPropertyChanged("AnschriftId");
					Changed = true;
					// if someone changes only the Id invalidatie the navigation field 
					if (_anschrift != null && _anschrift.Id != value)
					{
						// Follows the same sequence as for Mandant: Anschrift = null zeroes
						// _anschriftId through the id setter, so it is assigned again below.
						Anschrift = null;
						AnschriftLoaded = false;
						_anschriftId = value;
						OnPropertyChanged("AnschriftId");
					}
				}
			}
		}

		#endregion Implementation of property AnschriftId

		#region Implementation of method SetAnschrift

		protected internal void SetAnschrift(StrassenAnschrift value, bool raisePropertyChanged)
		{
			_anschrift = value;
			if (value == null)
				_anschriftId = 0;
			else
				_anschriftId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Anschrift");
		}

		#endregion

		#region BaseObject-Methoden

		public static bool BaseObjectEquals(OssNiederlWarenl x, OssNiederlWarenl y)
		{
			// Compares all nine properties, since no ignore predicate is passed.
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(OssNiederlWarenl x, OssNiederlWarenl y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same reference, including both null, is equal, and exactly one null is unequal.
			if (object.ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// Each level passes when ignoreProperty names the property or the values match.
			// References are compared by MandantId and AnschriftId, and strings with ordinal ==,
			// so null equals only null. Any mismatch falls through to false.
			if ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
				if ((ignoreProperty != null && ignoreProperty("Nummer")) || x.Nummer == y.Nummer)
					if ((ignoreProperty != null && ignoreProperty("GueltigAb")) || x.GueltigAb == y.GueltigAb)
						if ((ignoreProperty != null && ignoreProperty("GueltigBis")) || x.GueltigBis == y.GueltigBis)
							if ((ignoreProperty != null && ignoreProperty("Art")) || x.Art == y.Art)
								if ((ignoreProperty != null && ignoreProperty("UStIdNr")) || x.UStIdNr == y.UStIdNr)
									if ((ignoreProperty != null && ignoreProperty("StNr")) || x.StNr == y.StNr)
										if ((ignoreProperty != null && ignoreProperty("Handelsname")) || x.Handelsname == y.Handelsname)
											if ((ignoreProperty != null && ignoreProperty("AnschriftId")) || x.AnschriftId == y.AnschriftId)
											{
												return true;
											}
			return false;
		}

		#endregion BaseObject-Methoden

		#region IOssNiederlWarenl-Implementierung

		int IOssNiederlWarenl.Art { get { return (int)Art; } }

		/// <summary>
		/// The long ids are widened to decimal for the interface.
		/// </summary>
		decimal IOssNiederlWarenl.AnschriftId { get { return AnschriftId; } }

		decimal IOssNiederlWarenl.MandantId { get { return MandantId; } }

		public string HandelsnameLand
		{
			// Gives, for example, "Name (Land)". With no address or no country the parentheses
			// stay empty.
			get { return Handelsname + " (" + (Anschrift?.Land?.Name) + ")"; }
		}

		/// <summary>
		/// Dates earlier than NullDate.Value are raised to it, so the interface never returns a
		/// date before NullDate.Value.
		/// </summary>
		DateTime IOssNiederlWarenl.GueltigAb { get { return (GueltigAb >= NullDate.Value) ? GueltigAb : NullDate.Value; } }

		DateTime IOssNiederlWarenl.GueltigBis { get { return (GueltigBis >= NullDate.Value) ? GueltigBis : NullDate.Value; } }

		/// <summary>
		/// A null tax number is returned as an empty string.
		/// </summary>
		string IOssNiederlWarenl.StNr { get { return StNr ?? string.Empty; } }

		string IOssNiederlWarenl.UStIdNr { get { return UStIdNr ?? string.Empty; } }

		#endregion
	}
}
