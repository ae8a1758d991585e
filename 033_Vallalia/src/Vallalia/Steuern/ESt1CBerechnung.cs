/*
 * Holds the data for a tax calculation with a spouse and related records, and a child table
 * linking such a calculation to children, without doing any calculation itself. Each reference to
 * another record is kept twice, as a loaded object and as a numeric id. The object setter, the id
 * setter and the unchecked Set method keep the two in step and raise PropertyChanged. The id
 * getter prefers the loaded object's Id, so a record can be edited either through objects or
 * through raw ids. The static BaseObjectEquals methods compare two instances property by property,
 * using ids in place of referenced objects.
 */
using System;


using System.ComponentModel;


using Vallalia.ComponentModel;



namespace Vallalia.Steuern
{	
	/// <summary>
	/// Adds spouse data, salutations and tax-office references to the inherited SteuerBerechnung
	/// fields. Every property setter that alters a value sets Changed and raises PropertyChanged,
	/// so callers can track unsaved edits and bound views stay current.
	/// </summary>
	[Serializable()]		
	[DisplayName("Beschränkte Einkommensteuer")]
	public class ESt1CBerechnung : Vallalia.Steuern.SteuerBerechnung 
	{
	    
		#region Private Felder
        /// <summary>
        /// Loaded referenced objects; each may be null while only its matching id field below is
        /// known.
        /// </summary>
        private DrariRia.NatuerlichePerson _ehegatte;
        private Vallalia.Steuern.Steuerpflicht _steuerpflichtEhegatte;
        private DrariRia.Bankverbindung _bankverbindungEhegatte;
        private bool _bankverbindungAbweichendEhegatte;
        private System.String _anredeStPf;
        private System.String _anredeEhegatte;
        private System.String _religionKuerzelEhegatte;
        private DrariRia.Kontakt _telefonEhegatte;
        private DrariRia.BeraterdatenBase _beraterdatenEhegatte;
        private DrariRia.Finanzamt _finWechselStPf;
        private DrariRia.Finanzamt _finWechselEhegatte;

		/// <summary>
		/// Each reference has a Loaded flag and a stored id; an id of 0 means no reference, as the
		/// setters write 0 whenever the object is null.
		/// </summary>
		private bool _ehegatteLoaded;
		private long _ehegatteId = 0;

		private bool _steuerpflichtEhegatteLoaded;
		private long _steuerpflichtEhegatteId = 0;

		private bool _bankverbindungEhegatteLoaded;
		private long _bankverbindungEhegatteId = 0;

		private bool _telefonEhegatteLoaded;
		private long _telefonEhegatteId = 0;

		private bool _beraterdatenEhegatteLoaded;
		private long _beraterdatenEhegatteId = 0;

		private bool _finWechselStPfLoaded;
		private long _finWechselStPfId = 0;

		private bool _finWechselEhegatteLoaded;
		private long _finWechselEhegatteId = 0;

	    #endregion	

		#region Konstruktoren
        /// <summary>
        /// Leaves every reference null, every id 0 and every Loaded flag false.
        /// </summary>
        public ESt1CBerechnung() {}
		#endregion

	    #region public Eigenschaften

		/// <summary>
		/// Ehegatte
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual DrariRia.NatuerlichePerson Ehegatte
		{		    
			get 
            { 				
				return _ehegatte;				
			}
			set 
            { 
                // Assigning the value already held does nothing: no Changed flag and no event.
                if (_ehegatte != value)
                {
                    _ehegatte = value;
                    this.Changed = true;

                    // The object is stored before the id is updated. The id setter then finds
                    // _ehegatte.Id equal to the new id and does not clear the object again.
                    // Assigning null writes id 0.
                    this.EhegatteId = value == null ? 0 : value.Id;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Ehegatte"));
                }
            }
        }
        
		/// <summary>
		/// Steuerpflichtiger Ehegatte
		/// </summary>
		[DisplayName("Steuerpflicht Ehegatte")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Vallalia.Steuern.Steuerpflicht SteuerpflichtEhegatte
		{		    
			get 
            { 				
				return _steuerpflichtEhegatte;				
			}
			set 
            { 
                // Uses the same object, id and event order as Ehegatte; assigning null resets
                // SteuerpflichtEhegatteId to 0.
                if (_steuerpflichtEhegatte != value)
                {
                    _steuerpflichtEhegatte = value;
                    this.Changed = true;

                    this.SteuerpflichtEhegatteId = value == null ? 0 : value.Id;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SteuerpflichtEhegatte"));
                }
            }
        }
        
		/// <summary>
		/// Bankverbindung Ehegatte
		/// </summary>
		[DisplayName("Bankverbindung Ehegatte")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual DrariRia.Bankverbindung BankverbindungEhegatte
		{		    
			get 
            { 				
				return _bankverbindungEhegatte;				
			}
			set 
            { 
                // Uses the same pattern as Ehegatte, so the stored id always follows the assigned
                // Bankverbindung.
                if (_bankverbindungEhegatte != value)
                {
                    _bankverbindungEhegatte = value;
                    this.Changed = true;

                    this.BankverbindungEhegatteId = value == null ? 0 : value.Id;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BankverbindungEhegatte"));
                }
            }
        }
        
		/// <summary>
		/// abweichende Bankverbindung Ehegatte
		/// </summary>
		[DisplayName("Abweichende Bankverbindung Ehegatte")]
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool BankverbindungAbweichendEhegatte
		{		    
			get 
            { 				
				return _bankverbindungAbweichendEhegatte;				
			}
			set 
            { 
                // This plain flag has no referenced record behind it, so only Changed and the
                // event are updated.
                if (_bankverbindungAbweichendEhegatte != value)
                {
                    _bankverbindungAbweichendEhegatte = value;
                    this.Changed = true;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BankverbindungAbweichendEhegatte"));
                }
            }
        }
        
		/// <summary>
		/// Anrede
		/// </summary>
		[DisplayName("Anrede Steuerpflichtiger")]
		public virtual System.String AnredeStPf
		{		    
			get 
            { 				
				return _anredeStPf;				
			}
			set 
            { 
                // String != compares by value, so assigning an equal string held in a different
                // instance counts as no change.
                if (_anredeStPf != value)
                {
                    _anredeStPf = value;
                    this.Changed = true;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnredeStPf"));
                }
            }
        }
        
		/// <summary>
		/// Anrede
		/// </summary>
		[DisplayName("Anrde Ehegatte")]
		public virtual System.String AnredeEhegatte
		{		    
			get 
            { 				
				return _anredeEhegatte;				
			}
			set 
            { 
                if (_anredeEhegatte != value)
                {
                    _anredeEhegatte = value;
                    this.Changed = true;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnredeEhegatte"));
                }
            }
        }
        
		/// <summary>
		/// Religion
		/// </summary>
		[DisplayName("Religionskürzel Ehegatte")]
		public virtual System.String ReligionKuerzelEhegatte
		{		    
			get 
            { 				
				return _religionKuerzelEhegatte;				
			}
			set 
            { 
                if (_religionKuerzelEhegatte != value)
                {
                    _religionKuerzelEhegatte = value;
                    this.Changed = true;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ReligionKuerzelEhegatte"));
                }
            }
        }
        
		/// <summary>
		/// Telefonnummer Ehegatte
		/// </summary>
		[DisplayName("Telefon Ehegatte")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual DrariRia.Kontakt TelefonEhegatte
		{		    
			get 
            { 				
				return _telefonEhegatte;				
			}
			set 
            { 
                // Uses the same pattern as Ehegatte; clearing the contact resets TelefonEhegatteId
                // to 0.
                if (_telefonEhegatte != value)
                {
                    _telefonEhegatte = value;
                    this.Changed = true;

                    this.TelefonEhegatteId = value == null ? 0 : value.Id;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TelefonEhegatte"));
                }
            }
        }
        
		/// <summary>
		/// BERATERDATEN
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual DrariRia.BeraterdatenBase BeraterdatenEhegatte
		{		    
			get 
            { 				
				return _beraterdatenEhegatte;				
			}
			set 
            { 
                if (_beraterdatenEhegatte != value)
                {
                    _beraterdatenEhegatte = value;
                    this.Changed = true;

                    this.BeraterdatenEhegatteId = value == null ? 0 : value.Id;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BeraterdatenEhegatte"));
                }
            }
        }
        
		/// <summary>
		/// Finanzamt StPf
		/// </summary>
		[DisplayName("Finanzamt bei Wohnsitzwechsel (Steuerpflichtiger)")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual DrariRia.Finanzamt FinWechselStPf
		{		    
			get 
            { 				
				return _finWechselStPf;				
			}
			set 
            { 
                // Uses the same pattern as Ehegatte; clearing the tax office resets
                // FinWechselStPfId to 0.
                if (_finWechselStPf != value)
                {
                    _finWechselStPf = value;
                    this.Changed = true;

                    this.FinWechselStPfId = value == null ? 0 : value.Id;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FinWechselStPf"));
                }
            }
        }
        
		/// <summary>
		/// Finanzamt Ehegatte
		/// </summary>
		[DisplayName("Finanzamt bei Wohnsitzwechsel (Ehegatte)")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual DrariRia.Finanzamt FinWechselEhegatte
		{		    
			get 
            { 				
				return _finWechselEhegatte;				
			}
			set 
            { 
                if (_finWechselEhegatte != value)
                {
                    _finWechselEhegatte = value;
                    this.Changed = true;

                    this.FinWechselEhegatteId = value == null ? 0 : value.Id;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FinWechselEhegatte"));
                }
            }
        }
        #endregion

	    #region public Felder

	    #region Ehegatte
	    /// <summary>
		/// Enthält Daten für den referenzierten Datensatz StammdatenPerson (<see cref="Ehegatte"/>).
		/// </summary>
		[Browsable(false)]
		public bool EhegatteLoaded
		{
			// In this class the flag is only reset to false, by EhegatteId when the id moves away
			// from the loaded object; it is set to true from outside.
			get { return _ehegatteLoaded; }
			set { _ehegatteLoaded = value; }
		}
		
		/// <summary>
		/// ID des referenzierten Datensatzes ehegatteID (<see cref="Ehegatte"/>). 
		/// </summary>
		public virtual long EhegatteId
		{
			get 
			{
				// A loaded object's Id wins over the stored id, so the result follows the object
				// even if its Id changes after assignment. With no object, the stored id is
				// returned, and 0 means no reference.
				return (Ehegatte == null ? _ehegatteId : Ehegatte.Id);
			}
			set 
            {
                // Compares against the stored field, not the getter. An id equal to the stored
                // value is therefore ignored even if a loaded object carries a different Id.
                if (_ehegatteId == value) 
					return;

				_ehegatteId = value; 
				OnPropertyChanged("EhegatteId");

				this.Changed = true;
				
				// When the loaded object no longer matches the new id, it is dropped so that
				// object and id cannot disagree.
				if (_ehegatte != null && _ehegatte.Id != value) 
				{
					// Setting Ehegatte to null calls back into this setter with 0. Example: the id
					// was 7 with a loaded object of Id 7 and 42 is set. The field becomes 42, then
					// clearing the object writes 0 into it.
					this.Ehegatte = null;

					this._ehegatteLoaded = false;
                    // This restores the requested id (42 in the example) after the null assignment
                    // above wrote 0. It raises EhegatteId again so listeners end on the right
                    // value.
                    _ehegatteId = value;
                    OnPropertyChanged("EhegatteId");				
				}
            }
		}	

		/// <summary>
		/// setzt ohne irgendwelche Prüfungen den StammdatenPerson (<see cref="Ehegatte"/>).
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetEhegatte(DrariRia.NatuerlichePerson value, bool raisePropertyChanged)
		{
			// Unlike the Ehegatte setter, this skips the change check, leaves Changed and
			// EhegatteLoaded untouched and never raises EhegatteId. It suits filling an instance
			// from stored data without marking it as edited.
			this._ehegatte = value;
			
			if (value == null)
			{
				_ehegatteId = 0;
			}
			else
			{
				_ehegatteId = value.Id;
			}
			
			// Only the Ehegatte event is raised, and only on request, so callers loading many
			// references can stay silent.
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Ehegatte");
			}
		}
	    #endregion
		
		#region SteuerpflichtEhegatte
	    /// <summary>
		/// Enthält Daten für den referenzierten Datensatz Steuerpflicht (<see cref="SteuerpflichtEhegatte"/>).
		/// </summary>
		[Browsable(false)]
		public bool SteuerpflichtEhegatteLoaded
		{
			get { return _steuerpflichtEhegatteLoaded; }
			set { _steuerpflichtEhegatteLoaded = value; }
		}
		
		/// <summary>
		/// ID des referenzierten Datensatzes SteuerpflichtId (<see cref="SteuerpflichtEhegatte"/>). 
		/// </summary>
		public virtual long SteuerpflichtEhegatteId
		{
			get 
			{
				return (SteuerpflichtEhegatte == null ? _steuerpflichtEhegatteId : SteuerpflichtEhegatte.Id);
			}
			set 
            {
                if (_steuerpflichtEhegatteId == value) 
					return;

				_steuerpflichtEhegatteId = value; 
				OnPropertyChanged("SteuerpflichtEhegatteId");

				this.Changed = true;
				
				// Uses the same drop-and-restore sequence as EhegatteId: clearing
				// SteuerpflichtEhegatte briefly writes 0 before the requested id is stored again.
				if (_steuerpflichtEhegatte != null && _steuerpflichtEhegatte.Id != value) 
				{
					this.SteuerpflichtEhegatte = null;

					this._steuerpflichtEhegatteLoaded = false;
                    _steuerpflichtEhegatteId = value;
                    OnPropertyChanged("SteuerpflichtEhegatteId");				
				}
            }
		}	

		/// <summary>
		/// setzt ohne irgendwelche Prüfungen den Steuerpflicht (<see cref="SteuerpflichtEhegatte"/>).
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetSteuerpflichtEhegatte(Vallalia.Steuern.Steuerpflicht value, bool raisePropertyChanged)
		{
			// Sets the object and id directly, like SetEhegatte, without touching Changed or the
			// Loaded flag.
			this._steuerpflichtEhegatte = value;
			
			if (value == null)
			{
				_steuerpflichtEhegatteId = 0;
			}
			else
			{
				_steuerpflichtEhegatteId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				OnPropertyChanged("SteuerpflichtEhegatte");
			}
		}
	    #endregion
		
		#region BankverbindungEhegatte
	    /// <summary>
		/// Enthält Daten für den referenzierten Datensatz Bankverbindung (<see cref="BankverbindungEhegatte"/>).
		/// </summary>
		[Browsable(false)]
		public bool BankverbindungEhegatteLoaded
		{
			get { return _bankverbindungEhegatteLoaded; }
			set { _bankverbindungEhegatteLoaded = value; }
		}
		
		/// <summary>
		/// ID des referenzierten Datensatzes bankverbindungId (<see cref="BankverbindungEhegatte"/>). 
		/// </summary>
		public virtual long BankverbindungEhegatteId
		{
			get 
			{
				return (BankverbindungEhegatte == null ? _bankverbindungEhegatteId : BankverbindungEhegatte.Id);
			}
			set 
            {
                if (_bankverbindungEhegatteId == value) 
					return;

				_bankverbindungEhegatteId = value; 
				OnPropertyChanged("BankverbindungEhegatteId");

				this.Changed = true;
				
				// Uses the same drop-and-restore sequence as EhegatteId for the bank details.
				if (_bankverbindungEhegatte != null && _bankverbindungEhegatte.Id != value) 
				{
					this.BankverbindungEhegatte = null;

					this._bankverbindungEhegatteLoaded = false;
                    _bankverbindungEhegatteId = value;
                    OnPropertyChanged("BankverbindungEhegatteId");				
				}
            }
		}	

		/// <summary>
		/// setzt ohne irgendwelche Prüfungen den Bankverbindung (<see cref="BankverbindungEhegatte"/>).
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetBankverbindungEhegatte(DrariRia.Bankverbindung value, bool raisePropertyChanged)
		{
			this._bankverbindungEhegatte = value;
			
			if (value == null)
			{
				_bankverbindungEhegatteId = 0;
			}
			else
			{
				_bankverbindungEhegatteId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				OnPropertyChanged("BankverbindungEhegatte");
			}
		}
	    #endregion
		
		#region TelefonEhegatte
	    /// <summary>
		/// Enthält Daten für den referenzierten Datensatz Kontakt (<see cref="TelefonEhegatte"/>).
		/// </summary>
		[Browsable(false)]
		public bool TelefonEhegatteLoaded
		{
			get { return _telefonEhegatteLoaded; }
			set { _telefonEhegatteLoaded = value; }
		}
		
		/// <summary>
		/// ID des referenzierten Datensatzes telefonIdEhegatte (<see cref="TelefonEhegatte"/>). 
		/// </summary>
		public virtual long TelefonEhegatteId
		{
			get 
			{
				return (TelefonEhegatte == null ? _telefonEhegatteId : TelefonEhegatte.Id);
			}
			set 
            {
                if (_telefonEhegatteId == value) 
					return;

				_telefonEhegatteId = value; 
				OnPropertyChanged("TelefonEhegatteId");

				this.Changed = true;
				
				// Uses the same drop-and-restore sequence as EhegatteId; TelefonEhegatteLoaded is
				// reset so the contact must be loaded again.
				if (_telefonEhegatte != null && _telefonEhegatte.Id != value) 
				{
					this.TelefonEhegatte = null;

					this._telefonEhegatteLoaded = false;
                    _telefonEhegatteId = value;
                    OnPropertyChanged("TelefonEhegatteId");				
				}
            }
		}	

		/// <summary>
		/// setzt ohne irgendwelche Prüfungen den Kontakt (<see cref="TelefonEhegatte"/>).
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetTelefonEhegatte(DrariRia.Kontakt value, bool raisePropertyChanged)
		{
			this._telefonEhegatte = value;
			
			if (value == null)
			{
				_telefonEhegatteId = 0;
			}
			else
			{
				_telefonEhegatteId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				OnPropertyChanged("TelefonEhegatte");
			}
		}
	    #endregion
		
		#region BeraterdatenEhegatte
	    /// <summary>
		/// Enthält Daten für den referenzierten Datensatz Beraterdaten (<see cref="BeraterdatenEhegatte"/>).
		/// </summary>
		[Browsable(false)]
		public bool BeraterdatenEhegatteLoaded
		{
			get { return _beraterdatenEhegatteLoaded; }
			set { _beraterdatenEhegatteLoaded = value; }
		}
		
		/// <summary>
		/// ID des referenzierten Datensatzes beraterdatenId (<see cref="BeraterdatenEhegatte"/>). 
		/// </summary>
		public virtual long BeraterdatenEhegatteId
		{
			get 
			{
				return (BeraterdatenEhegatte == null ? _beraterdatenEhegatteId : BeraterdatenEhegatte.Id);
			}
			set 
            {
                if (_beraterdatenEhegatteId == value) 
					return;

				_beraterdatenEhegatteId = value; 
				OnPropertyChanged("BeraterdatenEhegatteId");

				this.Changed = true;
				
				// Uses the same drop-and-restore sequence as EhegatteId for the advisor data.
				if (_beraterdatenEhegatte != null && _beraterdatenEhegatte.Id != value) 
				{
					this.BeraterdatenEhegatte = null;

					this._beraterdatenEhegatteLoaded = false;
                    _beraterdatenEhegatteId = value;
                    OnPropertyChanged("BeraterdatenEhegatteId");				
				}
            }
		}	

		/// <summary>
		/// setzt ohne irgendwelche Prüfungen den Beraterdaten (<see cref="BeraterdatenEhegatte"/>).
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetBeraterdatenEhegatte(DrariRia.BeraterdatenBase value, bool raisePropertyChanged)
		{
			this._beraterdatenEhegatte = value;
			
			if (value == null)
			{
				_beraterdatenEhegatteId = 0;
			}
			else
			{
				_beraterdatenEhegatteId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				OnPropertyChanged("BeraterdatenEhegatte");
			}
		}
	    #endregion
		
		#region FinWechselStPf
	    /// <summary>
		/// Enthält Daten für den referenzierten Datensatz Finanzamt (<see cref="FinWechselStPf"/>).
		/// </summary>
		[Browsable(false)]
		public bool FinWechselStPfLoaded
		{
			get { return _finWechselStPfLoaded; }
			set { _finWechselStPfLoaded = value; }
		}
		
		/// <summary>
		/// ID des referenzierten Datensatzes finWechselStPfId (<see cref="FinWechselStPf"/>). 
		/// </summary>
		public virtual long FinWechselStPfId
		{
			get 
			{
				return (FinWechselStPf == null ? _finWechselStPfId : FinWechselStPf.Id);
			}
			set 
            {
                if (_finWechselStPfId == value) 
					return;

				_finWechselStPfId = value; 
				OnPropertyChanged("FinWechselStPfId");

				this.Changed = true;
				
				// Uses the same drop-and-restore sequence as EhegatteId for the taxpayer's tax
				// office.
				if (_finWechselStPf != null && _finWechselStPf.Id != value) 
				{
					this.FinWechselStPf = null;

					this._finWechselStPfLoaded = false;
                    _finWechselStPfId = value;
                    OnPropertyChanged("FinWechselStPfId");				
				}
            }
		}	

		/// <summary>
		/// setzt ohne irgendwelche Prüfungen den Finanzamt (<see cref="FinWechselStPf"/>).
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetFinWechselStPf(DrariRia.Finanzamt value, bool raisePropertyChanged)
		{
			this._finWechselStPf = value;
			
			if (value == null)
			{
				_finWechselStPfId = 0;
			}
			else
			{
				_finWechselStPfId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				OnPropertyChanged("FinWechselStPf");
			}
		}
	    #endregion
		
		#region FinWechselEhegatte
	    /// <summary>
		/// Enthält Daten für den referenzierten Datensatz Finanzamt (<see cref="FinWechselEhegatte"/>).
		/// </summary>
		[Browsable(false)]
		public bool FinWechselEhegatteLoaded
		{
			get { return _finWechselEhegatteLoaded; }
			set { _finWechselEhegatteLoaded = value; }
		}
		
		/// <summary>
		/// ID des referenzierten Datensatzes finWechselEhegatteId (<see cref="FinWechselEhegatte"/>). 
		/// </summary>
		public virtual long FinWechselEhegatteId
		{
			get 
			{
				return (FinWechselEhegatte == null ? _finWechselEhegatteId : FinWechselEhegatte.Id);
			}
			set 
            {
                if (_finWechselEhegatteId == value) 
					return;

				_finWechselEhegatteId = value; 
				OnPropertyChanged("FinWechselEhegatteId");

				this.Changed = true;
				
				// Uses the same drop-and-restore sequence as EhegatteId for the spouse's tax
				// office.
				if (_finWechselEhegatte != null && _finWechselEhegatte.Id != value) 
				{
					this.FinWechselEhegatte = null;

					this._finWechselEhegatteLoaded = false;
                    _finWechselEhegatteId = value;
                    OnPropertyChanged("FinWechselEhegatteId");				
				}
            }
		}	

		/// <summary>
		/// setzt ohne irgendwelche Prüfungen den Finanzamt (<see cref="FinWechselEhegatte"/>).
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetFinWechselEhegatte(DrariRia.Finanzamt value, bool raisePropertyChanged)
		{
			// Sets the object and id directly without touching Changed or the Loaded flag, like
			// the other Set methods.
			this._finWechselEhegatte = value;
			
			if (value == null)
			{
				_finWechselEhegatteId = 0;
			}
			else
			{
				_finWechselEhegatteId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				OnPropertyChanged("FinWechselEhegatte");
			}
		}
	    #endregion
		#endregion

		#region Vergleichen der Objekt-Instanz

		/// <summary>
		/// Passes true for treatNullAndEmptyArrayAsEqual and ignores no property.
		/// </summary>
		public static bool BaseObjectEquals(ESt1CBerechnung x, ESt1CBerechnung y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Two references to the same instance, or two nulls, are equal; exactly one null is not.
		/// References are compared only through their id properties, so two instances are equal
		/// when they point at the same record ids, even if only one has the object loaded.
		/// </summary>
		public static bool BaseObjectEquals(ESt1CBerechnung x, ESt1CBerechnung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
				return true;
			
			if (x == null || y == null)
				return false;		

			// The base comparison runs first and receives ignoreProperty, so ignored names also
			// skip the properties compared there.
			if(! SteuerBerechnung.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
				return false;


            // The && binds before the ||. A property counts as passing when ignoreProperty names
            // it or its values match. The first property that fails ends the comparison with
            // false, in the order listed.
            if (ignoreProperty != null && ignoreProperty("EhegatteId") || x.EhegatteId == y.EhegatteId) { }
            else return false;
            if (ignoreProperty != null && ignoreProperty("SteuerpflichtEhegatteId") || x.SteuerpflichtEhegatteId == y.SteuerpflichtEhegatteId) { }
            else return false;
            if (ignoreProperty != null && ignoreProperty("BankverbindungEhegatteId") || x.BankverbindungEhegatteId == y.BankverbindungEhegatteId) { }
            else return false;
            if (ignoreProperty != null && ignoreProperty("BankverbindungAbweichendEhegatte") || x.BankverbindungAbweichendEhegatte == y.BankverbindungAbweichendEhegatte) { }
            else return false;
            // The strings are compared by value. Two nulls are equal, but null and an empty string
            // are not.
            if (ignoreProperty != null && ignoreProperty("AnredeStPf") || x.AnredeStPf == y.AnredeStPf) { }
            else return false;
            if (ignoreProperty != null && ignoreProperty("AnredeEhegatte") || x.AnredeEhegatte == y.AnredeEhegatte) { }
            else return false;
            if (ignoreProperty != null && ignoreProperty("ReligionKuerzelEhegatte") || x.ReligionKuerzelEhegatte == y.ReligionKuerzelEhegatte) { }
            else return false;
            if (ignoreProperty != null && ignoreProperty("TelefonEhegatteId") || x.TelefonEhegatteId == y.TelefonEhegatteId) { }
            else return false;
            if (ignoreProperty != null && ignoreProperty("BeraterdatenEhegatteId") || x.BeraterdatenEhegatteId == y.BeraterdatenEhegatteId) { }
            else return false;
            if (ignoreProperty != null && ignoreProperty("FinWechselStPfId") || x.FinWechselStPfId == y.FinWechselStPfId) { }
            else return false;
            if (ignoreProperty != null && ignoreProperty("FinWechselEhegatteId") || x.FinWechselEhegatteId == y.FinWechselEhegatteId) { }
            else return false;

			// Reached only when the base comparison and every listed property passed or were
			// ignored.
			return true;
		}
        #endregion
   		  	
	}


	/// <summary>
	/// Links one ESt1CBerechnung to one EStKind and adds an Idx. Berechnung and Kind are both
	/// marked Required, so a valid entry holds a non-zero id for each.
	/// </summary>
	[Serializable()]		
	public class ESt1CBerechnungKinder : Vallalia.BaseObject 
	{
	    
		#region Private Felder
        /// <summary>
        /// The same object and id pairs as in ESt1CBerechnung: the loaded object, a Loaded flag and
        /// a stored id where 0 means none.
        /// </summary>
        private Vallalia.Steuern.ESt1CBerechnung _berechnung;
        private Vallalia.Steuern.EStKind _kind;
        private System.Int32 _idx;

		private bool _berechnungLoaded;
		private long _berechnungId = 0;

		private bool _kindLoaded;
		private long _kindId = 0;

	    #endregion	

		#region Konstruktoren
        public ESt1CBerechnungKinder() {}
		#endregion

	    #region public Eigenschaften

		/// <summary>
		/// Berechnung
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Steuern.ESt1CBerechnung Berechnung
		{		    
			get 
            { 				
				return _berechnung;				
			}
			set 
            { 
                // Same order as in ESt1CBerechnung: store the object, mark Changed, sync
                // BerechnungId, then raise the event.
                if (_berechnung != value)
                {
                    _berechnung = value;
                    this.Changed = true;

                    this.BerechnungId = value == null ? 0 : value.Id;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Berechnung"));
                }
            }
        }
        
		/// <summary>
		/// Kind
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue(null)]
		public virtual Vallalia.Steuern.EStKind Kind
		{		    
			get 
            { 				
				return _kind;				
			}
			set 
            { 
                // Same pattern for the child; assigning null writes KindId 0.
                if (_kind != value)
                {
                    _kind = value;
                    this.Changed = true;

                    this.KindId = value == null ? 0 : value.Id;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kind"));
                }
            }
        }
        
		/// <summary>
		/// Index (wird hier nur für die interne Berechnung verwendet)
		/// </summary>
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual System.Int32 Idx
		{		    
			get 
            { 				
				return _idx;				
			}
			set 
            { 
                // Plain integer with no reference behind it; any different value marks the entry
                // changed.
                if (_idx != value)
                {
                    _idx = value;
                    this.Changed = true;
    				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Idx"));
                }
            }
        }
        #endregion

	    #region public Felder

	    #region Berechnung
	    /// <summary>
		/// Enthält Daten für den referenzierten Datensatz ESt1CBerechnung (<see cref="Berechnung"/>).
		/// </summary>
		[Browsable(false)]
		public bool BerechnungLoaded
		{
			get { return _berechnungLoaded; }
			set { _berechnungLoaded = value; }
		}
		
		/// <summary>
		/// ID des referenzierten Datensatzes berechnungId (<see cref="Berechnung"/>). 
		/// </summary>
		public virtual long BerechnungId
		{
			get 
			{
				// Returns the loaded calculation's Id when present, otherwise the stored id.
				return (Berechnung == null ? _berechnungId : Berechnung.Id);
			}
			set 
            {
                if (_berechnungId == value) 
					return;

				_berechnungId = value; 
				OnPropertyChanged("BerechnungId");

				this.Changed = true;
				
				// As in ESt1CBerechnung, clearing Berechnung first writes 0 through the Berechnung
				// setter; the next lines reset the Loaded flag and restore the requested id.
				if (_berechnung != null && _berechnung.Id != value) 
				{
					this.Berechnung = null;

					this._berechnungLoaded = false;
                    _berechnungId = value;
                    OnPropertyChanged("BerechnungId");				
				}
            }
		}	

		/// <summary>
		/// setzt ohne irgendwelche Prüfungen den ESt1CBerechnung (<see cref="Berechnung"/>).
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetBerechnung(Vallalia.Steuern.ESt1CBerechnung value, bool raisePropertyChanged)
		{
			// Fills the reference without the change check, Changed flag or Loaded reset, as used
			// when filling an entry from stored data.
			this._berechnung = value;
			
			if (value == null)
			{
				_berechnungId = 0;
			}
			else
			{
				_berechnungId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Berechnung");
			}
		}
	    #endregion
		
		#region Kind
	    /// <summary>
		/// Enthält Daten für den referenzierten Datensatz EStKind (<see cref="Kind"/>).
		/// </summary>
		[Browsable(false)]
		public bool KindLoaded
		{
			get { return _kindLoaded; }
			set { _kindLoaded = value; }
		}
		
		/// <summary>
		/// ID des referenzierten Datensatzes kindId (<see cref="Kind"/>). 
		/// </summary>
		public virtual long KindId
		{
			get 
			{
				return (Kind == null ? _kindId : Kind.Id);
			}
			set 
            {
                if (_kindId == value) 
					return;

				_kindId = value; 
				OnPropertyChanged("KindId");

				this.Changed = true;
				
				// Drops a loaded child whose Id differs from the new id, then restores the id that
				// clearing the child reset to 0.
				if (_kind != null && _kind.Id != value) 
				{
					this.Kind = null;

					this._kindLoaded = false;
                    _kindId = value;
                    OnPropertyChanged("KindId");				
				}
            }
		}	

		/// <summary>
		/// setzt ohne irgendwelche Prüfungen den EStKind (<see cref="Kind"/>).
		/// </summary>
		/// <param name="value"></param>
		/// <param name="raisePropertyChanged"></param>
		protected internal void SetKind(Vallalia.Steuern.EStKind value, bool raisePropertyChanged)
		{
			// Sets the child reference directly, like SetBerechnung.
			this._kind = value;
			
			if (value == null)
			{
				_kindId = 0;
			}
			else
			{
				_kindId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kind");
			}
		}
	    #endregion
		#endregion

		#region Vergleichen der Objekt-Instanz

		public static bool BaseObjectEquals(ESt1CBerechnungKinder x, ESt1CBerechnungKinder y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Unlike the ESt1CBerechnung version, this does not call a base comparison. Only
		/// BerechnungId, KindId and Idx decide equality, each skipped when ignoreProperty names it.
		/// </summary>
		public static bool BaseObjectEquals(ESt1CBerechnungKinder x, ESt1CBerechnungKinder y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
				return true;
			
			if (x == null || y == null)
				return false;		



            // Entries pointing at the same calculation and child ids compare equal whether or not
            // the objects are loaded.
            if (ignoreProperty != null && ignoreProperty("BerechnungId") || x.BerechnungId == y.BerechnungId) { }
            else return false;
            if (ignoreProperty != null && ignoreProperty("KindId") || x.KindId == y.KindId) { }
            else return false;
            if (ignoreProperty != null && ignoreProperty("Idx") || x.Idx == y.Idx) { }
            else return false;

			// True only when all three properties matched or were ignored.
			return true;
		}
        #endregion
   		  	
	}
}
