/*
 * Holds one tax assessment record as a change-tracked persistent object. Each property setter
 * stores a new value only when it differs from the current one, then sets Changed and raises
 * PropertyChanged, so every real edit is reported once. The two references, Berechnung and
 * Dokument, are each kept as a pair: an object field and a numeric id field. This lets a reference
 * be known by id without the object being loaded; the object setter, the id setter and the Set
 * method keep each pair in step. BaseObjectEquals compares two instances field by field, using the
 * reference ids rather than the referenced objects.
 */
using System;

namespace Vallalia.Steuern
{
	[Serializable]
	public class ElsterBescheid : BaseObject
	{
		private DateTime _bescheidDatum;
		private string _bescheidDaten;
		private int _bescheidgroesse;
		private string _metaDaten;
		private int _steuerArt;
		private short _finanzamtsnummer;
		private string _steuernummer;
		private short _zeitraum;
		private string _teleNummer;
		private string _transferticket;
		private string _identifikationsnummer;
		private string _identifikationsnummerZwo;
		private string _bescheidElsterID;
		private DateTime _bescheidabgeholtam;
		private DateTime _bescheidabholungBestaetigt;
		/// <summary>
		/// These hold the referenced objects once known; they may be null while the matching id
		/// field below still names a target.
		/// </summary>
		private SteuerBerechnung _berechnung;
		private Kanzlei.DokBase _dokument;

		/// <summary>
		/// The Loaded flags and id fields back the by-id side of each reference. An id of 0 means
		/// no reference. The Id setters clear the Loaded flag whenever they drop an object that no
		/// longer matches the new id.
		/// </summary>
		private bool _berechnungLoaded;
		private long _berechnungId = 0;
		private bool _dokumentLoaded;
		private long _dokumentId = 0;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <remarks>
		/// Der Konstruktor ist nötig, damit der OODBMapper ElsterBescheid-Objekte
		/// via Reflection instanzieren kann. Er muss deshalb <code>public</code> deklariert
		/// werden.
		/// </remarks>
		public ElsterBescheid()
		{
		}

		/// <summary>
		/// Bezeichnet das Abrufdatum des Bescheides.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		public virtual DateTime BescheidDatum
		{
			get
			{
				return _bescheidDatum;
			}
			set
			{
				// All setters in this class follow the same pattern. An equal value is ignored, so
				// assigning the current value neither marks the object changed nor raises an
				// event. DateTime equality compares ticks only, so a value that differs only in
				// Kind counts as equal and is not stored.
				if ( _bescheidDatum != value )
				{
					_bescheidDatum = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "BescheidDatum" ) );
				}
			}
		}

		[Vallalia.ComponentModel.Required(true)]
		public virtual string BescheidDaten
		{
			get
			{
				return _bescheidDaten;
			}
			set
			{
				// String != compares contents, so an equal but distinct string instance is
				// ignored; null and the empty string count as different values.
				if ( _bescheidDaten != value )
				{
					_bescheidDaten = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "BescheidDaten" ) );
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat( "0." )]
		public virtual int Bescheidgroesse
		{
			get
			{
				return _bescheidgroesse;
			}
			set
			{
				if ( _bescheidgroesse != value )
				{
					_bescheidgroesse = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Bescheidgroesse" ) );
				}
			}
		}

		public virtual string MetaDaten
		{
			get
			{
				return _metaDaten;
			}
			set
			{
				if ( _metaDaten != value )
				{
					_metaDaten = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "MetaDaten" ) );
				}
			}
		}

		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.DisplayFormat( "0." )]
		public virtual int SteuerArt
		{
			get
			{
				return _steuerArt;
			}
			set
			{
				if ( _steuerArt != value )
				{
					_steuerArt = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "SteuerArt" ) );
				}
			}
		}

		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.DisplayFormat( "0." )]
		public virtual short Finanzamtsnummer
		{
			get
			{
				return _finanzamtsnummer;
			}
			set
			{
				if ( _finanzamtsnummer != value )
				{
					_finanzamtsnummer = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Finanzamtsnummer" ) );
				}
			}
		}

		public virtual string Steuernummer
		{
			get
			{
				return _steuernummer;
			}
			set
			{
				if ( _steuernummer != value )
				{
					_steuernummer = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Steuernummer" ) );
				}
			}
		}

		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.DisplayFormat( "0." )]
		public virtual short Zeitraum
		{
			get
			{
				return _zeitraum;
			}
			set
			{
				if ( _zeitraum != value )
				{
					_zeitraum = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Zeitraum" ) );
				}
			}
		}

		public virtual string TeleNummer
		{
			get
			{
				return _teleNummer;
			}
			set
			{
				if ( _teleNummer != value )
				{
					_teleNummer = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "TeleNummer" ) );
				}
			}
		}

		public virtual string Transferticket
		{
			get
			{
				return _transferticket;
			}
			set
			{
				if ( _transferticket != value )
				{
					_transferticket = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Transferticket" ) );
				}
			}
		}

		public virtual string Identifikationsnummer
		{
			get
			{
				return _identifikationsnummer;
			}
			set
			{
				if ( _identifikationsnummer != value )
				{
					_identifikationsnummer = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Identifikationsnummer" ) );
				}
			}
		}

		public virtual string IdentifikationsnummerZwo
		{
			get
			{
				return _identifikationsnummerZwo;
			}
			set
			{
				if ( _identifikationsnummerZwo != value )
				{
					_identifikationsnummerZwo = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "IdentifikationsnummerZwo" ) );
				}
			}
		}

		public virtual string BescheidElsterID
		{
			get
			{
				return _bescheidElsterID;
			}
			set
			{
				if ( _bescheidElsterID != value )
				{
					_bescheidElsterID = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "BescheidElsterID" ) );
				}
			}
		}

		public virtual DateTime Bescheidabgeholtam
		{
			get
			{
				return _bescheidabgeholtam;
			}
			set
			{
				if ( _bescheidabgeholtam != value )
				{
					_bescheidabgeholtam = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Bescheidabgeholtam" ) );
				}
			}
		}

		public virtual DateTime BescheidabholungBestaetigt
		{
			get
			{
				return _bescheidabholungBestaetigt;
			}
			set
			{
				if ( _bescheidabholungBestaetigt != value )
				{
					_bescheidabholungBestaetigt = value;
					Changed = true;
					this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "BescheidabholungBestaetigt" ) );
				}
			}
		}

		/// <summary>
		/// The attribute declares a cascade when the referred calculation is deleted; the default
		/// value is null.
		/// </summary>
		[Vallalia.ComponentModel.OnReferredDeleted( Vallalia.ComponentModel.DeleteReferrerAction.Cascade )]
		[System.ComponentModel.DefaultValue( (string)null )]
		public virtual SteuerBerechnung Berechnung
		{
			get
			{
				return _berechnung;
			}
			set
			{
				if ( _berechnung != value )
				{
					_berechnung = value;
					Changed = true;
					// Keeps the id field in step with the object: null gives 0, otherwise the
					// object's Id. Because this goes through the BerechnungId setter, a
					// BerechnungId change event is raised before the Berechnung change event.
					this.BerechnungId = ( value != null ? value.Id : 0 );
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Berechnung" ) );
				}
			}
		}

		/// <summary>
		/// Unlike Berechnung, the attributes declare SetNull when the referred document is deleted
		/// and CascadeOrphaned when this object is deleted.
		/// </summary>
		[Vallalia.ComponentModel.FullDisplayName("Elster-Bescheid")]
		[Vallalia.ComponentModel.OnReferredDeleted( Vallalia.ComponentModel.DeleteReferrerAction.SetNull )]
		[Vallalia.ComponentModel.OnReferrerDeleted( Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned )]
		[System.ComponentModel.DefaultValue( (string)null )]
		public virtual Kanzlei.DokBase Dokument
		{
			get
			{
				return _dokument;
			}
			set
			{
				if ( _dokument != value )
				{
					_dokument = value;
					Changed = true;
					// Same id synchronisation as Berechnung: null gives DokumentId 0, otherwise
					// the document's Id.
					this.DokumentId = ( value != null ? value.Id : 0 );
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Dokument" ) );
				}
			}
		}

		/// <summary>
		/// A plain flag with no change tracking and no event. Apart from its own setter, only the
		/// BerechnungId setter writes it here, and only to clear it.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public bool BerechnungLoaded
		{
			get
			{
				return this._berechnungLoaded;
			}
			set
			{
				this._berechnungLoaded = value;
			}
		}

		public virtual long BerechnungId
		{
			get
			{
				// Prefers the loaded object's Id over the stored field, so the value follows that
				// object's current Id. The field is used only when no object is set.
				SteuerBerechnung berechnung = Berechnung;
				if ( berechnung != null )
				{
					return berechnung.Id;
				}
				else
				{
					return _berechnungId;
				}

			}
			set
			{
				if ( this._berechnungId == value )
					return;
				this._berechnungId = value;
				OnPropertyChanged( "BerechnungId" );
				this.Changed = true;
				// A loaded object whose Id no longer matches is dropped. The assignment Berechnung
				// = null runs that setter, which sets BerechnungId to 0; the next lines undo that.
				// Example: an object with Id 7 is loaded and BerechnungId is set to 5. The
				// reference becomes null, and the id goes 5, then 0, then 5 again.
				// BerechnungLoaded ends false, and BerechnungId is raised three times.
				if (_berechnung != null &&  _berechnung.Id != value )
				{
					Berechnung = null;
					_berechnungLoaded = false;
					this._berechnungId = value;
					OnPropertyChanged( "BerechnungId" );
				}
			}
		}

		/// <summary>
		/// Assigns the reference and its id together and sets the id to 0 for null. It leaves
		/// Changed and BerechnungLoaded untouched and avoids the cascade through the BerechnungId
		/// setter, so the object is not marked as edited. raisePropertyChanged decides whether a
		/// single Berechnung event is raised.
		/// </summary>
		protected internal void SetBerechnung( SteuerBerechnung value, bool raisePropertyChanged )
		{
			this._berechnung = value;
			if ( value == null )
			{
				this._berechnungId = 0;
			}
			else
			{
				this._berechnungId = value.Id;
			}
			if ( raisePropertyChanged )
				OnPropertyChanged( "Berechnung" );
		}

		/// <summary>
		/// Same plain flag as BerechnungLoaded, cleared only by the DokumentId setter here.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public bool DokumentLoaded
		{
			get
			{
				return this._dokumentLoaded;
			}
			set
			{
				this._dokumentLoaded = value;
			}
		}

		public virtual long DokumentId
		{
			get
			{
				// Reports the loaded document's Id when one is set, otherwise the stored id.
				Kanzlei.DokBase dokument = Dokument;
				if ( dokument != null )
				{
					return dokument.Id;
				}
				else
				{
					return _dokumentId;
				}

			}
			set
			{
				if ( this._dokumentId == value )
					return;
				this._dokumentId = value;
				OnPropertyChanged( "DokumentId" );
				this.Changed = true;
				// Drops a mismatching document and restores the id that the Dokument = null
				// cascade reset to 0, as in BerechnungId.
				if (_dokument != null &&  _dokument.Id != value )
				{
					Dokument = null;
					_dokumentLoaded = false;
					this._dokumentId = value;
					OnPropertyChanged( "DokumentId" );
				}
			}
		}

		/// <summary>
		/// Sets the document and its id together without marking the object changed; the event is
		/// optional.
		/// </summary>
		protected internal void SetDokument( Kanzlei.DokBase value, bool raisePropertyChanged )
		{
			this._dokument = value;
			if ( value == null )
			{
				this._dokumentId = 0;
			}
			else
			{
				this._dokumentId = value.Id;
			}
			if ( raisePropertyChanged )
				OnPropertyChanged( "Dokument" );
		}

		public static bool BaseObjectEquals( ElsterBescheid x, ElsterBescheid y )
		{
			// Compares every field, with no property ignored.
			return BaseObjectEquals( x, y, true, null );
		}

		/// <summary>
		/// Checks the fields in a fixed order and returns false at the first mismatch. A field
		/// whose name the ignoreProperty predicate accepts is skipped. References are compared only
		/// through BerechnungId and DokumentId, so an instance holding the object and one holding
		/// only the same id compare equal. Example: with ignoreProperty = n =&gt; n == "MetaDaten",
		/// two records that differ only in MetaDaten are equal.
		/// </summary>
		public static bool BaseObjectEquals( ElsterBescheid x, ElsterBescheid y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null )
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
			if ( ( ignoreProperty != null && ignoreProperty( "BescheidDatum" ) ) || x.BescheidDatum == y.BescheidDatum )
			{
				if ( ( ignoreProperty != null && ignoreProperty( "BescheidDaten" ) ) || x.BescheidDaten == y.BescheidDaten )
				{
					if ( ( ignoreProperty != null && ignoreProperty( "Bescheidgroesse" ) ) || x.Bescheidgroesse == y.Bescheidgroesse )
					{
						if ( ( ignoreProperty != null && ignoreProperty( "MetaDaten" ) ) || x.MetaDaten == y.MetaDaten )
						{
							if ( ( ignoreProperty != null && ignoreProperty( "SteuerArt" ) ) || x.SteuerArt == y.SteuerArt )
							{
								if ( ( ignoreProperty != null && ignoreProperty( "Finanzamtsnummer" ) ) || x.Finanzamtsnummer == y.Finanzamtsnummer )
								{
									if ( ( ignoreProperty != null && ignoreProperty( "Steuernummer" ) ) || x.Steuernummer == y.Steuernummer )
									{
										if ( ( ignoreProperty != null && ignoreProperty( "Zeitraum" ) ) || x.Zeitraum == y.Zeitraum )
										{
											if ( ( ignoreProperty != null && ignoreProperty( "TeleNummer" ) ) || x.TeleNummer == y.TeleNummer )
											{
												if ( ( ignoreProperty != null && ignoreProperty( "Transferticket" ) ) || x.Transferticket == y.Transferticket )
												{
													if ( ( ignoreProperty != null && ignoreProperty( "Identifikationsnummer" ) ) || x.Identifikationsnummer == y.Identifikationsnummer )
													{
														if ( ( ignoreProperty != null && ignoreProperty( "IdentifikationsnummerZwo" ) ) || x.IdentifikationsnummerZwo == y.IdentifikationsnummerZwo )
														{
															if ( ( ignoreProperty != null && ignoreProperty( "BescheidElsterID" ) ) || x.BescheidElsterID == y.BescheidElsterID )
															{
																if ( ( ignoreProperty != null && ignoreProperty( "Bescheidabgeholtam" ) ) || x.Bescheidabgeholtam == y.Bescheidabgeholtam )
																{
																	if ( ( ignoreProperty != null && ignoreProperty( "BescheidabholungBestaetigt" ) ) || x.BescheidabholungBestaetigt == y.BescheidabholungBestaetigt )
																	{
																		// The reference ids come last; their getters read
																		// the loaded object's Id when present.
																		if ( ( ignoreProperty != null && ignoreProperty( "BerechnungId" ) ) || x.BerechnungId == y.BerechnungId )
																		{
																			if ( ( ignoreProperty != null && ignoreProperty( "DokumentId" ) ) || x.DokumentId == y.DokumentId )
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
