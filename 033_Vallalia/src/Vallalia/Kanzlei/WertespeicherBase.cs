/*
 * Holds one record's scalar settings plus four references to other objects (Fachbereich, Gruppe,
 * ZuordPerson, FesterWert), on top of Vallalia.BaseObject. Each reference is paired with an Int64
 * id field and a Loaded flag, so the record can carry the key of a related object whether or not
 * the object itself is set. Assigning a reference copies its Id into the id property, and
 * assigning an id that disagrees with the set object drops the object and clears its Loaded flag.
 * The protected internal SetX methods set object and id together without marking the record
 * changed. BaseObjectEquals compares references by id, not by object.
 */
namespace Vallalia.Kanzlei
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Defines properties of the 'WERTESPEICHER' business object.<br></br>
	/// </summary>
	[Serializable]
	public class WertespeicherBase : Vallalia.BaseObject
	{

		#region Fields

		#region private props
			/// <summary>
			/// The reference fields hold the related objects themselves and may be null while only
			/// the matching id field below is known.
			/// </summary>
			private DrariRia.Fachbereiche _fachbereich;
			private WertespeicherGruppeBase _gruppe;
			private System.String _bezeichnung;
			private System.Int32 _nummer;
			private Vallalia.WertespeicherArten _art;
			private Vallalia.WertespeicherFunktionen _funktion;
			private Vallalia.WertespeicherWertetypen _wertetyp;
			private System.String _rechenformel;
			private DrariRia.Person _zuordPerson;
			private System.String _zuordAltAdresscode;
			private System.Int32 _zuordAltVorgangsNr;
			private System.String _text;
			private System.String _textPlain;
			private System.Decimal _satzvorschlag;
			private Vallalia.WertespeicherSatzZehntel _satzzehntel;
			private System.Boolean _zurechnung16;
			private Vallalia.WertespeicherSteuersatz _steuersatzVH;
			private System.String _beschreibung;
			private Vallalia.StBGebVTabellen _gebuehrentabelle;
			private WertespeicherWertBase _festerWert;
		#endregion

		#region private search-properties
		/// <summary>
		/// For each reference there is a Loaded flag and the id used while the object field is
		/// null; the id setters and SetX methods keep this id in step with the object.
		/// </summary>
		private System.Boolean _fachbereichLoaded;
		private System.Int64 _fachbereichId;
		private System.Boolean _gruppeLoaded;
		private System.Int64 _gruppeId;
		private System.Boolean _zuordPersonLoaded;
		private System.Int64 _zuordPersonId;
		private System.Boolean _festerWertLoaded;
		private System.Int64 _festerWertId;
		#endregion
		#endregion

		#region Construction and Initializing methods

		/// <summary>
        /// Initializes a new instance of the <see cref="WertespeicherBase"/> class.
        /// </summary>
        public WertespeicherBase()
        {
        }

		#endregion

		#region Public Properties

		/// <summary>
		/// Required(true) is metadata only; the setter accepts null and then stores 0 as
		/// FachbereichId.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
        [DefaultValue(null)]
        public virtual DrariRia.Fachbereiche Fachbereich
		{
			get { return _fachbereich; }
			set
			{
                // Identity, not Id, decides whether this is a change. A different instance with
                // the same Id still sets Changed and raises Fachbereich, while the FachbereichId
                // setter returns early because the id is equal.
                if (!ReferenceEquals(_fachbereich, value))
				{
					_fachbereich = value;
					Changed = true;
					// The object field is written before the id, so when the FachbereichId setter
					// checks _fachbereich.Id against the new value they match and the object is
					// kept; null gives id 0.
					FachbereichId = value == null ? 0 : value.Id;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Fachbereich"));
				}
			}
		}
		
		[DefaultValue(null)]
		public virtual WertespeicherGruppeBase Gruppe
		{
			get { return _gruppe; }
			set
			{
                // Same pattern as Fachbereich: an identity check, after which GruppeId follows the
                // new object or becomes 0.
                if (!ReferenceEquals(_gruppe, value))
				{
					_gruppe = value;
					Changed = true;
					GruppeId = value == null ? 0 : value.Id;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gruppe"));
				}
			}
		}
	
		[Vallalia.ComponentModel.Required(true)]
		public virtual System.String Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				// Bezeichnung is also what ToString returns.
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}
	
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual System.Int32 Nummer
		{
			get { return _nummer; }
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Nummer"));
				}
			}
		}
	
		[Vallalia.ComponentModel.Required(true)]
        public virtual Vallalia.WertespeicherArten Art
		{
			get { return _art; }
			set
			{
				if (_art != value)
				{
					_art = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Art"));
				}
			}
		}
	
		public virtual Vallalia.WertespeicherFunktionen Funktion
		{
			get { return _funktion; }
			set
			{
				if (_funktion != value)
				{
					_funktion = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Funktion"));
				}
			}
		}
	
		[Vallalia.ComponentModel.Required(true)]
        public virtual Vallalia.WertespeicherWertetypen Wertetyp
		{
			get { return _wertetyp; }
			set
			{
				if (_wertetyp != value)
				{
					_wertetyp = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wertetyp"));
				}
			}
		}
	
		public virtual System.String Rechenformel
		{
			get { return _rechenformel; }
			set
			{
				if (_rechenformel != value)
				{
					_rechenformel = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Rechenformel"));
				}
			}
		}
	
		/// <summary>
		/// OnReferredDeleted with SetNull is attribute metadata; no code in this class reacts to
		/// it.
		/// </summary>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual DrariRia.Person ZuordPerson
		{
			get { return _zuordPerson; }
			set
			{
                if (!ReferenceEquals(_zuordPerson, value))
				{
					_zuordPerson = value;
					Changed = true;
					// Keeps ZuordPersonId in step with the assigned Person, or 0 for null.
					ZuordPersonId = value == null ? 0 : value.Id;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZuordPerson"));
				}
			}
		}
		
		public virtual System.String ZuordAltAdresscode
		{
			get { return _zuordAltAdresscode; }
			set
			{
				if (_zuordAltAdresscode != value)
				{
					_zuordAltAdresscode = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZuordAltAdresscode"));
				}
			}
		}
	
		[Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual System.Int32 ZuordAltVorgangsNr
		{
			get { return _zuordAltVorgangsNr; }
			set
			{
				if (_zuordAltVorgangsNr != value)
				{
					_zuordAltVorgangsNr = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZuordAltVorgangsNr"));
				}
			}
		}
	
		public virtual System.String Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Text"));
				}
			}
		}
	
		public virtual System.String TextPlain
		{
			get { return _textPlain; }
			set
			{
				if (_textPlain != value)
				{
					_textPlain = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TextPlain"));
				}
			}
		}
	
		[Vallalia.ComponentModel.DisplayFormat("0.00")]
        public virtual System.Decimal Satzvorschlag
		{
			get { return _satzvorschlag; }
			set
			{
				// Decimal equality ignores scale, so 2.5m and 2.50m count as the same
				// Satzvorschlag and the second assignment is skipped.
				if (_satzvorschlag != value)
				{
					_satzvorschlag = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Satzvorschlag"));
				}
			}
		}
	
		public virtual Vallalia.WertespeicherSatzZehntel Satzzehntel
		{
			get { return _satzzehntel; }
			set
			{
				if (_satzzehntel != value)
				{
					_satzzehntel = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Satzzehntel"));
				}
			}
		}
	
		/// <summary>
		/// The TypeConverter attribute does not affect what the setter stores; the field is a plain
		/// bool.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual System.Boolean Zurechnung16
		{
			get { return _zurechnung16; }
			set
			{
				if (_zurechnung16 != value)
				{
					_zurechnung16 = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zurechnung16"));
				}
			}
		}
	
		public virtual Vallalia.WertespeicherSteuersatz SteuersatzVH
		{
			get { return _steuersatzVH; }
			set
			{
				if (_steuersatzVH != value)
				{
					_steuersatzVH = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SteuersatzVH"));
				}
			}
		}
	
		public virtual System.String Beschreibung
		{
			get { return _beschreibung; }
			set
			{
				if (_beschreibung != value)
				{
					_beschreibung = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}
	
		public virtual Vallalia.StBGebVTabellen Gebuehrentabelle
		{
			get { return _gebuehrentabelle; }
			set
			{
				if (_gebuehrentabelle != value)
				{
					_gebuehrentabelle = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gebuehrentabelle"));
				}
			}
		}
		
		[DefaultValue(null)]
		public virtual WertespeicherWertBase FesterWert
		{
			get { return _festerWert; }
			set
			{
                // Same identity check as the other references; FesterWertId follows the new object
                // or becomes 0.
                if (!ReferenceEquals(_festerWert, value))
				{
					_festerWert = value;
					Changed = true;
					FesterWertId = value == null ? 0 : value.Id;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FesterWert"));
				}
			}
		}
		#region loading properties

		/// <summary>
		/// A bare flag: setting it raises no event and does not set Changed. The id setters clear
		/// it when they drop a mismatching object.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool FachbereichLoaded
		{
			get { return _fachbereichLoaded; }
			set { _fachbereichLoaded = value; }
		}

		public virtual System.Int64 FachbereichId
		{
			// A set object wins over the stored id. With a loaded Fachbereich whose Id is 7, the
			// getter returns 7 whatever _fachbereichId holds.
			get {return (Fachbereich == null) ? _fachbereichId : Fachbereich.Id;}
			set
			{
				// The check compares against the backing field, not the getter, so an equal id is
				// ignored entirely, even while an object is set.
				if (_fachbereichId == value) return;
				_fachbereichId = value;
				// Unlike the other setters, this one raises the event before Changed is set.
				OnPropertyChanged("FachbereichId");
				Changed = true;
				// A set object whose Id disagrees with the new id no longer fits, so it is
				// dropped.
				if ((_fachbereich != null) && (_fachbereich.Id != value))
				{
					this.Fachbereich = null;
					_fachbereichLoaded = false;
					// Clearing the object runs the Fachbereich setter, which writes FachbereichId
					// = 0. For example, with an object of Id 5 and a new id of 9, the field goes
					// from 9 to 0 on the nested call, and this line restores 9 before raising
					// FachbereichId again.
					_fachbereichId = value;
					OnPropertyChanged("FachbereichId");
				}
			}
		}
		/// <summary>
		/// Assigns object and id without the identity guard and without setting Changed, and leaves
		/// FachbereichLoaded as it was; raisePropertyChanged only decides whether Fachbereich is
		/// announced.
		/// </summary>
		protected internal void SetFachbereich(DrariRia.Fachbereiche value, bool raisePropertyChanged)
		{
			_fachbereich = value;
			if (value == null)
				_fachbereichId = 0;
			else
				_fachbereichId = (value.Id);
			if (raisePropertyChanged)
				OnPropertyChanged("Fachbereich");
		}

		[System.ComponentModel.Browsable(false)]
		public bool GruppeLoaded
		{
			get { return _gruppeLoaded; }
			set { _gruppeLoaded = value; }
		}

		/// <summary>
		/// Works like FachbereichId: the set Gruppe's Id wins in the getter. A mismatching id drops
		/// the object, clears GruppeLoaded and restores the id that the nested Gruppe = null reset
		/// to 0.
		/// </summary>
		public virtual System.Int64 GruppeId
		{
			get {return (Gruppe == null) ? _gruppeId : Gruppe.Id;}
			set
			{
				if (_gruppeId == value) return;
				_gruppeId = value;
				OnPropertyChanged("GruppeId");
				Changed = true;
				if ((_gruppe != null) && (_gruppe.Id != value))
				{
					this.Gruppe = null;
					_gruppeLoaded = false;
					_gruppeId = value;
					OnPropertyChanged("GruppeId");
				}
			}
		}
		/// <summary>
		/// Like SetFachbereich: sets object and id in one step with no Changed flag, and raises the
		/// event only on request.
		/// </summary>
		protected internal void SetGruppe(WertespeicherGruppeBase value, bool raisePropertyChanged)
		{
			_gruppe = value;
			if (value == null)
				_gruppeId = 0;
			else
				_gruppeId = (value.Id);
			if (raisePropertyChanged)
				OnPropertyChanged("Gruppe");
		}

		[System.ComponentModel.Browsable(false)]
		public bool ZuordPersonLoaded
		{
			get { return _zuordPersonLoaded; }
			set { _zuordPersonLoaded = value; }
		}

		/// <summary>
		/// Same rules as FachbereichId: the ZuordPerson's Id wins when set, and an equal id is
		/// ignored. A differing id drops the person and clears ZuordPersonLoaded.
		/// </summary>
		public virtual System.Int64 ZuordPersonId
		{
			get {return (ZuordPerson == null) ? _zuordPersonId : ZuordPerson.Id;}
			set
			{
				if (_zuordPersonId == value) return;
				_zuordPersonId = value;
				OnPropertyChanged("ZuordPersonId");
				Changed = true;
				if ((_zuordPerson != null) && (_zuordPerson.Id != value))
				{
					this.ZuordPerson = null;
					_zuordPersonLoaded = false;
					_zuordPersonId = value;
					OnPropertyChanged("ZuordPersonId");
				}
			}
		}
		/// <summary>
		/// Sets ZuordPerson and its id without the change guard or the Changed flag.
		/// </summary>
		protected internal void SetZuordPerson(DrariRia.Person value, bool raisePropertyChanged)
		{
			_zuordPerson = value;
			if (value == null)
				_zuordPersonId = 0;
			else
				_zuordPersonId = (value.Id);
			if (raisePropertyChanged)
				OnPropertyChanged("ZuordPerson");
		}

		[System.ComponentModel.Browsable(false)]
		public bool FesterWertLoaded
		{
			get { return _festerWertLoaded; }
			set { _festerWertLoaded = value; }
		}

		/// <summary>
		/// Same rules as FachbereichId, applied to FesterWert. A FesterWertId of 0 is what both an
		/// unset reference and one cleared through FesterWert = null report.
		/// </summary>
		public virtual System.Int64 FesterWertId
		{
			get {return (FesterWert == null) ? _festerWertId : FesterWert.Id;}
			set
			{
				if (_festerWertId == value) return;
				_festerWertId = value;
				OnPropertyChanged("FesterWertId");
				Changed = true;
				if ((_festerWert != null) && (_festerWert.Id != value))
				{
					this.FesterWert = null;
					_festerWertLoaded = false;
					_festerWertId = value;
					OnPropertyChanged("FesterWertId");
				}
			}
		}
		/// <summary>
		/// Sets FesterWert and its id without the change guard or the Changed flag; the event is
		/// raised only when raisePropertyChanged is true.
		/// </summary>
		protected internal void SetFesterWert(WertespeicherWertBase value, bool raisePropertyChanged)
		{
			_festerWert = value;
			if (value == null)
				_festerWertId = 0;
			else
				_festerWertId = (value.Id);
			if (raisePropertyChanged)
				OnPropertyChanged("FesterWert");
		}

		#endregion

		#endregion

		#region Public overridden methods

		override public string ToString()
		{
			// Never returns null: a missing Bezeichnung gives an empty string.
			return Bezeichnung ?? string.Empty;
		}

		#endregion

		#region Public (static) helper methods


		/// <summary>
		/// Compares ALL PROPERTIES of 2 objects.<br></br>
		/// First, Both vars are null or are -equal to each other-<br></br>
		/// Then, if both are not null: Compare properties.<br></br>
		/// </summary>
		public static bool BaseObjectEquals(WertespeicherBase x, WertespeicherBase y)
		{
			// Delegates with treatNullAndEmptyArrayAsEqual set to true; no property here is an
			// array, so the flag has no effect.
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Compares ALL PROPERTIES of 2 objects.<br></br>
		/// First, Both vars are null or are -equal to each other-<br></br>
		/// Then, if both are not null: Compare properties.<br></br>
		/// </summary>
		public static bool BaseObjectEquals(WertespeicherBase x, WertespeicherBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// The same instance or two nulls are equal; exactly one null is unequal.
			if (Object.ReferenceEquals(x, y)) return true;
			if ((x == null) || (y == null)) return false;
			
			// References are compared through their id getters, so a record with the related
			// object set and one carrying only the same id compare equal; the object instances
			// themselves are never compared. Twenty properties are checked in order, and
			// ignoreProperty is asked about each name before its comparison.
			if (((ignoreProperty != null) && ignoreProperty("FachbereichId")) || (x.FachbereichId == y.FachbereichId))
				if (((ignoreProperty != null) && ignoreProperty("GruppeId")) || (x.GruppeId == y.GruppeId))
					if (((ignoreProperty != null) && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung))
						if (((ignoreProperty != null) && ignoreProperty("Nummer")) || (x.Nummer == y.Nummer))
							if (((ignoreProperty != null) && ignoreProperty("Art")) || (x.Art == y.Art))
								if (((ignoreProperty != null) && ignoreProperty("Funktion")) || (x.Funktion == y.Funktion))
									if (((ignoreProperty != null) && ignoreProperty("Wertetyp")) || (x.Wertetyp == y.Wertetyp))
										if (((ignoreProperty != null) && ignoreProperty("Rechenformel")) || (x.Rechenformel == y.Rechenformel))
											if (((ignoreProperty != null) && ignoreProperty("ZuordPersonId")) || (x.ZuordPersonId == y.ZuordPersonId))
												if (((ignoreProperty != null) && ignoreProperty("ZuordAltAdresscode")) || (x.ZuordAltAdresscode == y.ZuordAltAdresscode))
													if (((ignoreProperty != null) && ignoreProperty("ZuordAltVorgangsNr")) || (x.ZuordAltVorgangsNr == y.ZuordAltVorgangsNr))
														if (((ignoreProperty != null) && ignoreProperty("Text")) || (x.Text == y.Text))
															if (((ignoreProperty != null) && ignoreProperty("TextPlain")) || (x.TextPlain == y.TextPlain))
																if (((ignoreProperty != null) && ignoreProperty("Satzvorschlag")) || (x.Satzvorschlag == y.Satzvorschlag))
																	if (((ignoreProperty != null) && ignoreProperty("Satzzehntel")) || (x.Satzzehntel == y.Satzzehntel))
																		if (((ignoreProperty != null) && ignoreProperty("Zurechnung16")) || (x.Zurechnung16 == y.Zurechnung16))
																			if (((ignoreProperty != null) && ignoreProperty("SteuersatzVH")) || (x.SteuersatzVH == y.SteuersatzVH))
																				if (((ignoreProperty != null) && ignoreProperty("Beschreibung")) || (x.Beschreibung == y.Beschreibung))
																					if (((ignoreProperty != null) && ignoreProperty("Gebuehrentabelle")) || (x.Gebuehrentabelle == y.Gebuehrentabelle))
																						if (((ignoreProperty != null) && ignoreProperty("FesterWertId")) || (x.FesterWertId == y.FesterWertId))
																						{ }
																						else
																							return false;
																					else
																						return false;
																				else
																					return false;
																			else
																				return false;
																		else
																			return false;
																	else
																		return false;
																else
																	return false;
															else
																return false;
														else
															return false;
													else
														return false;
												else
													return false;
											else
												return false;
										else
											return false;
									else
										return false;
								else
									return false;
							else
								return false;
						else
							return false;
					else
						return false;
				else
					return false;
			else
				return false;
			// Reached only when all twenty checks matched or were ignored; the Loaded flags play
			// no part.
			return true;
		}
		#endregion
	}
}
