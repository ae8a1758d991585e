/*
 * Holds a Steuerpflicht record: the Steuerart, tax number, Finanzamt, optional Gemeinde,
 * Kassenzeichen, Sachbearbeiter contact, Aktenzeichen and two flags. Finanzamt and Gemeinde are
 * each held as a reference plus a numeric id. Assigning a reference writes the id through its
 * setter, and assigning an id that disagrees with the loaded reference drops that reference. SetFA
 * and SetGemeinde fill both without marking a change. Equality compares the ids rather than the
 * references.
 */
using System;
using Vallalia.ComponentModel;
using DrariRia;
using System.ComponentModel;
using Vallalia;

namespace Vallalia.Steuern
{
	[System.Serializable()]
	[PropertyDisplayOrder("Steuerart|StNr|Kassenzeichen|Gemeinde|FA|Grosskunde|FA_Sachbearbeiter")]
	public class Steuerpflicht : BaseObject
	{	
		private Steuerarten _steuerart; // Art der Steuer (siehe Steuerart)
	
		[DisplayName("Steuerart")]
		[Required(true)]
		public virtual Steuerarten Steuerart
		{
			get { return _steuerart; }
			set
			{
				if (_steuerart != value)
				{
					_steuerart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerart"));
				}
			}
		}
	
		/// <summary>
		/// Derived from Steuerart alone: true only for Gewerbesteuer and Grundsteuer, whatever
		/// Gemeinde holds; it raises no event and takes no part in equality.
		/// </summary>
		public bool HasGemeinde
		{get{
			switch(Steuerart)
			{
				case Steuerarten.Gewerbesteuer:
				case Steuerarten.Grundsteuer:
					return true;
				default:
					return false;
			}
		}}
		private string _stNr; // Steuernummer
	
		[DisplayName("Steuernummer")]
		[Required(true)]
		public virtual string StNr
		{
			get { return _stNr; }
			set
			{
				// Strings compare by value, so re-assigning equal text is not a change.
				if (_stNr != value)
				{
					_stNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("StNr"));
				}
			}
		}
		
		private Finanzamt _fA; // zugehöriges Finanzamt (siehe Finanzamt->Bookmark)
	
		[DisplayName("Finanzamt")]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Finanzamt FA
		{
			get { return _fA; }
			set
			{
				if ((_fA != value))
				{
					_fA = value;
					Changed = true;
					// Goes through the FAId setter, so FAId, its event and Changed follow the
					// reference; null stores 0.
					FAId = (value == null) ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("FA"));
				}
			}
		}
		
		private bool _grosskunde;
	
		[DisplayName("Großkunde")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Grosskunde
		{
			get { return _grosskunde; }
			set
			{
				if (_grosskunde != value)
				{
					_grosskunde = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Grosskunde"));
				}
			}
		}
		
		private string _kassenzeichen; // Kassenzeichen beim Finanzamt-Assistenten (siehe Kassenzeichen->Bookmark)
	
		[DisplayName("Kassenzeichen")]
		public virtual string Kassenzeichen
		{
			get { return _kassenzeichen; }
			set
			{
				if (_kassenzeichen != value)
				{
					_kassenzeichen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kassenzeichen"));
				}
			}
		}
		
		private Gemeinde _gemeinde;
	
		[DisplayName("Gemeinde")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Gemeinde Gemeinde
		{
			get { return _gemeinde; }
			set
			{
				if ((_gemeinde != value))
				{
					_gemeinde = value;
					Changed = true;
					// As with FA, the id is written through GemeindeId; a null Gemeinde stores 0.
					GemeindeId = (value == null) ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Gemeinde"));
				}
			}
		}
		
		private string _finSbName; // Name des zugehörigen Sachbearbeiters
	
		[DisplayName("Finanzamt SB")]
		public virtual string FinSbName
		{
			get { return _finSbName; }
			set
			{
				if (_finSbName != value)
				{
					_finSbName = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FinSbName"));
				}
			}
		}
		
		private string _finSbTel; // Telefonnummer des Sachbearbeiters
	
		[DisplayName("Finanzamt SB Tel.")]
		public virtual string FinSbTel
		{
			get { return _finSbTel; }
			set
			{
				if (_finSbTel != value)
				{
					_finSbTel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FinSbTel"));
				}
			}
		}
		
		private bool _zustellVollmacht;
	
		[DisplayName("Zustellvollmacht")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool ZustellVollmacht
		{
			get { return _zustellVollmacht; }
			set
			{
				if (_zustellVollmacht != value)
				{
					_zustellVollmacht = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZustellVollmacht"));
				}
			}
		}
		
		private string _aktenzeichen; // Aktenzeichen
	
		public virtual string Aktenzeichen
		{
			get { return _aktenzeichen; }
			set
			{
				if (_aktenzeichen != value)
				{
					_aktenzeichen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Aktenzeichen"));
				}
			}
		}
	
		private bool _fALoaded;
	
		/// <summary>
		/// Not marked as a change and not compared; FAId clears it when it drops a mismatching
		/// Finanzamt.
		/// </summary>
		[Browsable(false)]
		public bool FALoaded
		{
			get { return _fALoaded; }
			set { _fALoaded = value; }
		}
		
		private long _fAId;
		
		public virtual long FAId
		{
			// The Id of a loaded Finanzamt overrides the stored field.
			get { return FA?.Id ?? _fAId; }
			set
			{
				if (_fAId == value)
					return;
				_fAId = value;
				OnPropertyChanged("FAId");
				Changed = true;
				// ggf. reset the FA-object to null, if the ids mismatch
				if (_fA != null && _fA.Id != value)
				{
					// Setting FA to null re-enters this setter with 0, so the field is written
					// back afterwards; e.g. with Finanzamt 4 loaded and FAId set to 12, the result
					// is FA null, FALoaded false and FAId 12.
					FA = null;
					_fALoaded = false;
					_fAId = value;
					OnPropertyChanged("FAId");
				}
			}
		}
	
		/// <summary>
		/// Direct assignment without Changed, without the FAId event and without touching FALoaded;
		/// the FA event is raised only if asked.
		/// </summary>
		protected internal void SetFA(Finanzamt value, bool raisePropertyChanged)
		{
			_fA = value;
			if (value == null)
				_fAId = 0;
			else
				_fAId = value.Id;
			if (raisePropertyChanged == true)
			{
				OnPropertyChanged("FA");
			}
		}
	
		private bool _gemeindeLoaded;
	
		[Browsable(false)]
		public bool GemeindeLoaded
		{
			get { return _gemeindeLoaded; }
			set { _gemeindeLoaded = value; }
		}
		
		private long _gemeindeId;
		
		public virtual long GemeindeId {
			get { return Gemeinde?.Id ?? _gemeindeId; }
			set
			{
				if (_gemeindeId == value)
					return;
				_gemeindeId = value;
				OnPropertyChanged("GemeindeId");
				Changed = true;
				// ggf. reset the Gemeinde-object to null, if the ids mismatch
				if (_gemeinde != null && _gemeinde.Id != value)
				{
					// Same re-entry as with FA: the nested GemeindeId = 0 call overwrites the
					// field, so the new id is restored here and its event is raised once more.
					Gemeinde = null;
					_gemeindeLoaded = false;
					_gemeindeId = value;
					OnPropertyChanged("GemeindeId");
				}
			}
		}
	
		/// <summary>
		/// Sets Gemeinde and GemeindeId together without marking a change, and leaves
		/// GemeindeLoaded untouched.
		/// </summary>
		protected internal void SetGemeinde(Gemeinde value, bool raisePropertyChanged)
		{
			_gemeinde = value;
			if (value == null)
				_gemeindeId = 0;
			else
				_gemeindeId = value.Id;
			if (raisePropertyChanged == true)
			{
				OnPropertyChanged("Gemeinde");
			}
		}
	
		
		/// <summary>
		/// Converts Steuerart with the enum's TypeDescriptor converter and appends StNr and
		/// Kassenzeichen after spaces; null strings concatenate as empty, so StNr "123" with no
		/// Kassenzeichen gives the converted name, " 123" and a trailing space.
		/// </summary>
		public override string ToString()
		{
			return
				 TypeDescriptor.GetConverter(typeof(Steuerarten)).ConvertToString(Steuerart) + " " + StNr + " " + Kassenzeichen;
		}
		
		public static bool BaseObjectEquals(Steuerpflicht x, Steuerpflicht y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		
		/// <summary>
		/// Same instance gives true and one null gives false; otherwise ten values are compared in
		/// order, using FAId and GemeindeId instead of the references, and any property whose name
		/// ignoreProperty accepts is skipped.
		/// </summary>
		public static bool BaseObjectEquals(Steuerpflicht x, Steuerpflicht y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
				return true;
			if (((x == null) || (y == null)))
				return false;
			if (((ignoreProperty != null && ignoreProperty("Steuerart")) || (x.Steuerart == y.Steuerart)))
			{
				if (((ignoreProperty != null && ignoreProperty("StNr")) || (x.StNr == y.StNr)))
				{
					if (((ignoreProperty != null && ignoreProperty("FAId")) || (x.FAId == y.FAId)))
					{
						if (((ignoreProperty != null && ignoreProperty("Grosskunde")) || (x.Grosskunde == y.Grosskunde)))
						{
							if (((ignoreProperty != null && ignoreProperty("Kassenzeichen")) || (x.Kassenzeichen == y.Kassenzeichen)))
							{
								if (((ignoreProperty != null && ignoreProperty("GemeindeId")) || (x.GemeindeId == y.GemeindeId)))
								{
									if (((ignoreProperty != null && ignoreProperty("FinSbName")) || (x.FinSbName == y.FinSbName)))
									{
										if (((ignoreProperty != null && ignoreProperty("FinSbTel")) || (x.FinSbTel == y.FinSbTel)))
										{
											if (((ignoreProperty != null && ignoreProperty("ZustellVollmacht")) || (x.ZustellVollmacht == y.ZustellVollmacht)))
											{
												if (((ignoreProperty != null && ignoreProperty("Aktenzeichen")) || (x.Aktenzeichen == y.Aktenzeichen)))
												{
													return true;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}
	}
}
