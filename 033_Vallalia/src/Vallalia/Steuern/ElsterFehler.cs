/*
 * Holds one error entry that belongs to an ElsterLog: the field position, the message texts and
 * their context. Each setter ignores an unchanged value; otherwise it sets Changed and raises
 * PropertyChanged. The parent is kept both as the Elster object and as ElsterId, so the link can
 * be known by id without loading the log. The Elster setter, the ElsterId setter and SetElster
 * keep the two in step. BaseObjectEquals compares two entries field by field, using the parent's
 * id rather than the object.
 */
using System;

namespace Vallalia.Steuern
{
	[Serializable]
	public class ElsterFehler : BaseObject
	{
		private ElsterLog _elster;
		private int _feldId;
		private int _feldIndex;
		private int _vordruckIndex;
		private string _feldName;
		private string _plausiMeldung;
		private string _fullKeyName;
		private string _indices;
		private string _plausiMeldungKlartext;
		private string _usb;
		private string _kontext;

		/// <summary>
		/// ElsterId 0 means no parent; ElsterLoaded is cleared when the id setter drops a log that
		/// does not match.
		/// </summary>
		private bool _elsterLoaded;
		private long _elsterId = 0;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <remarks>
		/// Der Konstruktor ist nötig, damit der OODBMapper ElsterFehler-Objekte
		/// via Reflection instanzieren kann. Er muss deshalb <code>public</code> deklariert
		/// werden.
		/// </remarks>
		public ElsterFehler()
		{
		}

		/// <summary>
		/// The attributes mark the parent as required and declare a cascade when the referred log
		/// is deleted. The setter also writes ElsterId, which raises its own change event before
		/// the Elster event.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted( Vallalia.ComponentModel.DeleteReferrerAction.Cascade )]
		[System.ComponentModel.DefaultValue( (string)null )]
		public virtual ElsterLog Elster
		{
			get
			{
				return _elster;
			}
			set
			{
				if ( _elster != value )
				{
					_elster = value;
					Changed = true;
					this.ElsterId = ( value != null ? value.Id : 0 );
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Elster" ) );
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat( "0." )]
		public virtual int FeldId
		{
			get
			{
				return _feldId;
			}
			set
			{
				// Like every setter here, an equal value is a no-op and does not set Changed.
				if ( _feldId != value )
				{
					_feldId = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "FeldId" ) );
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat( "0." )]
		public virtual int FeldIndex
		{
			get
			{
				return _feldIndex;
			}
			set
			{
				if ( _feldIndex != value )
				{
					_feldIndex = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "FeldIndex" ) );
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat( "0." )]
		public virtual int VordruckIndex
		{
			get
			{
				return _vordruckIndex;
			}
			set
			{
				if ( _vordruckIndex != value )
				{
					_vordruckIndex = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "VordruckIndex" ) );
				}
			}
		}

		public virtual string FeldName
		{
			get
			{
				return _feldName;
			}
			set
			{
				if ( _feldName != value )
				{
					_feldName = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "FeldName" ) );
				}
			}
		}

		public virtual string PlausiMeldung
		{
			get
			{
				return _plausiMeldung;
			}
			set
			{
				if ( _plausiMeldung != value )
				{
					_plausiMeldung = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "PlausiMeldung" ) );
				}
			}
		}

		public virtual string FullKeyName
		{
			get
			{
				return _fullKeyName;
			}
			set
			{
				if ( _fullKeyName != value )
				{
					_fullKeyName = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "FullKeyName" ) );
				}
			}
		}

		public virtual string Indices
		{
			get
			{
				return _indices;
			}
			set
			{
				if ( _indices != value )
				{
					_indices = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Indices" ) );
				}
			}
		}

		public virtual string PlausiMeldungKlartext
		{
			get
			{
				return _plausiMeldungKlartext;
			}
			set
			{
				if ( _plausiMeldungKlartext != value )
				{
					_plausiMeldungKlartext = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "PlausiMeldungKlartext" ) );
				}
			}
		}

		public virtual string Usb
		{
			get
			{
				return _usb;
			}
			set
			{
				if ( _usb != value )
				{
					_usb = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Usb" ) );
				}
			}
		}

		public virtual string Kontext
		{
			get
			{
				return _kontext;
			}
			set
			{
				if ( _kontext != value )
				{
					_kontext = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Kontext" ) );
				}
			}
		}

		/// <summary>
		/// A plain flag with no change tracking; apart from its own setter, only the ElsterId
		/// setter writes it, clearing it.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public bool ElsterLoaded
		{
			get
			{
				return this._elsterLoaded;
			}
			set
			{
				this._elsterLoaded = value;
			}
		}

		public virtual long ElsterId
		{
			get
			{
				// Reports the loaded log's Id when one is set, otherwise the stored id.
				ElsterLog elster = Elster;
				if ( elster != null )
				{
					return elster.Id;
				}
				else
				{
					return _elsterId;
				}

			}
			set
			{
				if ( this._elsterId == value )
					return;
				this._elsterId = value;
				OnPropertyChanged( "ElsterId" );
				this.Changed = true;
				// A loaded log with a different Id is dropped. The call Elster = null runs back
				// into this setter with 0, so the id is restored afterwards and ElsterLoaded is
				// cleared. Example: a log with Id 3 is loaded and ElsterId is set to 8. It ends
				// with Elster null, ElsterId 8 and ElsterLoaded false. The ElsterId change is
				// raised three times, for 8, 0 and 8.
				if (_elster != null &&  _elster.Id != value )
				{
					Elster = null;
					_elsterLoaded = false;
					this._elsterId = value;
					OnPropertyChanged( "ElsterId" );
				}
			}
		}

		/// <summary>
		/// Sets the log and its id together, with 0 for null, without setting Changed or touching
		/// ElsterLoaded; the Elster event is optional.
		/// </summary>
		protected internal void SetElster( ElsterLog value, bool raisePropertyChanged )
		{
			this._elster = value;
			if ( value == null )
			{
				this._elsterId = 0;
			}
			else
			{
				this._elsterId = value.Id;
			}
			if ( raisePropertyChanged )
				OnPropertyChanged( "Elster" );
		}

		/// <summary>
		/// Full comparison with no field ignored.
		/// </summary>
		public static bool BaseObjectEquals( ElsterFehler x, ElsterFehler y )
		{
			return BaseObjectEquals( x, y, true, null );
		}

		/// <summary>
		/// Starts with ElsterId, so entries of different logs fail at the first check. Strings
		/// compare by content, with null and empty counted as different. Any field whose name
		/// ignoreProperty accepts is skipped, and the first mismatch returns false.
		/// </summary>
		public static bool BaseObjectEquals( ElsterFehler x, ElsterFehler y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null )
		{
			// if the references are equal, then return TRUE
			if ( x == y )
			{
				return true;
			}

			// if one is null but not both, return false.
			if ( ( x == null ) || ( y == null ) )
			{
				return false;
			}

			// für alle Eigenschaften mit einfachen Datentypen vergleichen
			if ( ( ignoreProperty != null && ignoreProperty( "ElsterId" ) ) || x.ElsterId == y.ElsterId )
			{
				if ( ( ignoreProperty != null && ignoreProperty( "FeldId" ) ) || x.FeldId == y.FeldId )
				{
					if ( ( ignoreProperty != null && ignoreProperty( "FeldIndex" ) ) || x.FeldIndex == y.FeldIndex )
					{
						if ( ( ignoreProperty != null && ignoreProperty( "VordruckIndex" ) ) || x.VordruckIndex == y.VordruckIndex )
						{
							if ( ( ignoreProperty != null && ignoreProperty( "FeldName" ) ) || x.FeldName == y.FeldName )
							{
								if ( ( ignoreProperty != null && ignoreProperty( "PlausiMeldung" ) ) || x.PlausiMeldung == y.PlausiMeldung )
								{
									if ( ( ignoreProperty != null && ignoreProperty( "FullKeyName" ) ) || x.FullKeyName == y.FullKeyName )
									{
										if ( ( ignoreProperty != null && ignoreProperty( "Indices" ) ) || x.Indices == y.Indices )
										{
											if ( ( ignoreProperty != null && ignoreProperty( "PlausiMeldungKlartext" ) ) || x.PlausiMeldungKlartext == y.PlausiMeldungKlartext )
											{
												if ( ( ignoreProperty != null && ignoreProperty( "Usb" ) ) || x.Usb == y.Usb )
												{
													if ( ( ignoreProperty != null && ignoreProperty( "Kontext" ) ) || x.Kontext == y.Kontext )
													{
													}
													else
													{
														return false;
													}
												}
												else
												{
													return false;
												}
											}
											else
											{
												return false;
											}
										}
										else
										{
											return false;
										}
									}
									else
									{
										return false;
									}
								}
								else
								{
									return false;
								}
							}
							else
							{
								return false;
							}
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			// x und y sind gleich
			return true;
		}
	}
}
