/*
 * Holds one bank account record: account number, IBAN, flags, contact fields and SEPA mandate
 * data. Each property setter stores only a changed value, sets Changed and raises PropertyChanged.
 * The two references, Bank and StandardSepaMandat, are each kept together with a numeric key.
 * Assigning the object updates the key, and assigning a different key drops the object and clears
 * its loaded flag. The protected internal Set methods store object and key without marking the
 * record changed. BaseObjectEquals compares scalar properties and the two keys. The helper members
 * take bank data from either the domestic Bank or the foreign fields, and write mandate data to
 * both the record and its standard mandate.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using Vallalia.BusinessObjects.Persistance;
using DrariRia.Persistance;
using Vallalia.BusinessObjects;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Beschreibt die Struktur der Klasse <c>Bankverbindung</c>.
	/// </summary>
    [Serializable]
    [PropertyDisplayOrderAttribute("Kontonummer|Bank|IBAN|Kontoinhaber|Lastschriftvereinbarung|Skybank|OnlineBanking|BankSB|Kreditrahmen")]
    public class Bankverbindung  : BaseObject
    {
        #region private properties
        /// <summary>
        /// Backing fields start at their type defaults: null strings, false flags, zero numbers and
        /// DateTime.MinValue dates, until a setter or loader assigns them.
        /// </summary>
        private string _kontonummer;
        private string _iBAN;
        private bool _lastschriftvereinbarung;
        private bool _skybank;
        private bool _onlineBanking;
        private Bank _bank;
        private string _kontoinhaber;
        private string _kundennummer;
        private string _auslandBankName;
        private string _auslandBankBIC;
        private bool _auslandBank;
        /// <summary>
        /// Stays at DateTime.MinValue until assigned, and IbanCheckdate's setter compares against
        /// that default like any other value.
        /// </summary>
        private DateTime _ibanCheckdate;
        private short _ibanherkunft;
        private string _ibanCheckSB;
        private string _mandatsreferenz;
        /// <summary>
        /// Defaults to DateTime.MinValue, which SetDatumSignatur treats as no signature date when
        /// deciding whether to create a standard mandate.
        /// </summary>
        private DateTime _datumSignatur;
        private SepaMandat _standardSepaMandat;
        private int _accessId;
        private Geschlechter _ansprechAnrede;
        private string _ansprechVorname;
        private string _ansprechNachname;
        /// <summary>
        /// Plain flag with no change tracking; the BankId setter resets it to false whenever the
        /// key moves away from the loaded Bank.
        /// </summary>
        private bool _bankLoaded;
        /// <summary>
        /// Key of the referenced Bank, used by BankId's getter only while no Bank object is held,
        /// so it can carry a reference that is not yet loaded.
        /// </summary>
        private long _bankId;
        /// <summary>
        /// Loaded flag for the standard mandate, cleared by the StandardSepaMandatId setter when
        /// the key no longer matches the held object.
        /// </summary>
        private bool _standardSepaMandatLoaded;
        /// <summary>
        /// Key of the standard mandate; SetMandatsReferenz and SetDatumSignatur read it to detect a
        /// mandate that exists by key but is not loaded.
        /// </summary>
        private long _standardSepaMandatId;
        #endregion
        
		#region properties
		/// <summary>
        /// Kontonummer bei der Bank.
        /// </summary>
        [DisplayName("Kontonummer")]
        [Description("Kontonummer bei der Bank.")]
        public virtual string Kontonummer
        {
            get { return _kontonummer; }
            set
            {
                // Assigning an equal value, with strings compared by content, does nothing:
                // Changed keeps its value and no event fires, so repeated bindings do not dirty
                // the record.
                if(_kontonummer!= value)
			{
				// Changed is set before the event is raised, so handlers reading Changed already
				// see the record as modified.
				_kontonummer= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("Kontonummer"));
			}
            }
        }

		/// <summary>
        /// Die International Bank Account Number (IBAN) ist eine internationale,
        /// standardisierte Notation für Bankkontonummern. Die Notation wird durch
        /// die ISO-Norm ISO 13616:2003 beschrieben.
        /// </summary>
        [DisplayName("IBAN")]
        [Description("Die International Bank Account Number (IBAN) ist eine internationale, standardisierte Notation für Bankkontonummern. Die Notation wird durch die ISO-Norm ISO 13616:2003 beschrieben.")]
        public virtual string IBAN
        {
            get { return _iBAN; }
            set
            {
                if(_iBAN!= value)
			{
				_iBAN= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("IBAN"));
			}
            }
        }

		/// <summary>
        /// Bei Lastschriftvereinbarung wird der Zahlungsverkehr über das SEPA-Verfahren abgewickelt
        /// </summary>
        [DisplayName("Lastschriftvereinbarung")]
        [TypeConverter(typeof(JaNeinConverter))]
        [ListBrowsable(false)]
        public virtual bool Lastschriftvereinbarung
        {
            get { return _lastschriftvereinbarung; }
            set
            {
                // Booleans use the same guard, so toggling to the current value raises no event.
                if(_lastschriftvereinbarung!= value)
			{
				_lastschriftvereinbarung= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("Lastschriftvereinbarung"));
			}
            }
        }

		/// <summary>
        /// Die SKY erteilt die Rechte eines Sachbearbeiters Bankverbindungen
        /// auszuwerten
        /// </summary>
        [DisplayName("SKYBank")]
        [TypeConverter(typeof(JaNeinConverter))]
        [ListBrowsable(false)]
        public virtual bool Skybank
        {
            get { return _skybank; }
            set
            {
                if(_skybank!= value)
			{
				_skybank= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("Skybank"));
			}
            }
        }

		/// <summary>
        /// OnlineBanking maintenance indicator. If the value is true the given
        /// bank is valid for online banking maintenance.
        /// </summary>
        [DisplayName("Online Banking")]
        [TypeConverter(typeof(JaNeinConverter))]
        [ListBrowsable(false)]
        public virtual bool OnlineBanking
        {
            get { return _onlineBanking; }
            set
            {
                if(_onlineBanking!= value)
			{
				_onlineBanking= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("OnlineBanking"));
			}
            }
        }

		/// <summary>
        /// Bei der Bank dient der BLZ (Bankleitzahl) zur Identifizierung.
        /// </summary>
        [DisplayName("Bank")]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
        public virtual Bank Bank
        {
            get { return _bank; }
            set
            {
                // Reference comparison: a different Bank instance with the same Id still counts as
                // a change.
                if(_bank!= value)
			{
				_bank= value; Changed = true;                    
				// _bank is assigned first, so the BankId setter sees the new object and its
				// mismatch branch is skipped. For example, assigning a Bank with Id 7 sets _bankId
				// to 7 and raises BankId, and assigning null sets it to 0.
				BankId = value == null ? 0 : value.Id;
				OnPropertyChanged(new PropertyChangedEventArgs("Bank"));
			}
            }
        }

		/// <summary>
        /// Der hier angegebene Kontoinhaber weicht von dem in der Bank
        /// hinterlegten ab..
        /// </summary>
        [DisplayName("abweichender Kontoinhaber")]
        public virtual string Kontoinhaber
        {
            get { return _kontoinhaber; }
            set
            {
                if(_kontoinhaber!= value)
			{
				_kontoinhaber= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("Kontoinhaber"));
			}
            }
        }

		/// <summary>
        /// Die hier angegebene Kundennummer weicht von anderen Nummern ab.
        /// </summary>
        [DisplayName("abweichende Kundennummer")]
        public virtual string Kundennummer
        {
            get { return _kundennummer; }
            set
            {
                if(_kundennummer!= value)
			{
				_kundennummer= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("Kundennummer"));
			}
            }
        }

		/// <summary>
        /// Für Auslandsbankverbindungen eintragen
        /// </summary>
        public virtual string AuslandBankName
        {
            get { return _auslandBankName; }
            set
            {
                if(_auslandBankName!= value)
			{
				_auslandBankName= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("AuslandBankName"));
			}
            }
        }

		/// <summary>
        /// Für Auslandsbankverbindungen eintragen
        /// </summary>
        public virtual string AuslandBankBIC
        {
            get { return _auslandBankBIC; }
            set
            {
                if(_auslandBankBIC!= value)
			{
				_auslandBankBIC= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("AuslandBankBIC"));
			}
            }
        }

		/// <summary>
        /// Auslandsbankverbindung
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool AuslandBank
        {
            get { return _auslandBank; }
            set
            {
                if(_auslandBank!= value)
			{
				_auslandBank= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("AuslandBank"));
			}
            }
        }

		/// <summary>
		/// No change rule beyond the common guard; DateTime equality compares ticks only.
		/// </summary>
		public virtual DateTime IbanCheckdate
        {
            get { return _ibanCheckdate; }
            set
            {
                if(_ibanCheckdate!= value)
			{
				_ibanCheckdate= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("IbanCheckdate"));
			}
            }
        }

		/// <summary>
		/// Numeric display format for this short value; the setter itself has no range check.
		/// </summary>
		[DisplayFormat("0.")]
        public virtual short Ibanherkunft
        {
            get { return _ibanherkunft; }
            set
            {
                if(_ibanherkunft!= value)
			{
				_ibanherkunft= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("Ibanherkunft"));
			}
            }
        }

		public virtual string IbanCheckSB
        {
            get { return _ibanCheckSB; }
            set
            {
                if(_ibanCheckSB!= value)
			{
				_ibanCheckSB= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("IbanCheckSB"));
			}
            }
        }

		/// <summary>
        /// Geben Sie die Mandatsreferenz für diese Bankverbindung hier ein.
        /// 
        /// Die Mandatsreferenz idetifiziert ein erteilte SEPA-Lastschriftvereinbarung
        /// eindeutig und wird für jedn SEPA-Lastschift benötigt.
        /// </summary>
        public virtual string Mandatsreferenz
        {
            get { return _mandatsreferenz; }
            set
            {
                if(_mandatsreferenz!= value)
			{
				_mandatsreferenz= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("Mandatsreferenz"));
			}
            }
        }

		/// <summary>
        /// Geben Sie das Datum der SEPA-Mandatseröffnung ein.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime DatumSignatur
        {
            get { return _datumSignatur; }
            set
            {
                if(_datumSignatur!= value)
			{
				_datumSignatur= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("DatumSignatur"));
			}
            }
        }

		/// <summary>
        /// Standard SEPA Eigenschaften
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
        public virtual SepaMandat StandardSepaMandat
        {
            get { return _standardSepaMandat; }
            set
            {
                // Same pattern as Bank: the object is compared by reference and the key is synced
                // right after the field is stored.
                if(_standardSepaMandat!= value)
			{
				_standardSepaMandat= value; Changed = true;                    
				// A null mandate stores key 0, which the mandate helpers below treat as no mandate
				// referenced.
				StandardSepaMandatId = value == null ? 0 : value.Id;
				OnPropertyChanged(new PropertyChangedEventArgs("StandardSepaMandat"));
			}
            }
        }

		/// <summary>
		/// Stored and compared like the other scalars; no range is enforced.
		/// </summary>
		[DisplayFormat("0.")]
        public virtual int AccessId
        {
            get { return _accessId; }
            set
            {
                if(_accessId!= value)
			{
				_accessId= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("AccessId"));
			}
            }
        }

		public virtual Geschlechter AnsprechAnrede
        {
            get { return _ansprechAnrede; }
            set
            {
                // Enum values are compared by their underlying value.
                if(_ansprechAnrede!= value)
			{
				_ansprechAnrede= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("AnsprechAnrede"));
			}
            }
        }

		public virtual string AnsprechVorname
        {
            get { return _ansprechVorname; }
            set
            {
                if(_ansprechVorname!= value)
			{
				_ansprechVorname= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("AnsprechVorname"));
			}
            }
        }

		public virtual string AnsprechNachname
        {
            get { return _ansprechNachname; }
            set
            {
                if(_ansprechNachname!= value)
			{
				_ansprechNachname= value; Changed = true;                    
				OnPropertyChanged(new PropertyChangedEventArgs("AnsprechNachname"));
			}
            }
        }
                                                                                                                                                                        

		/// <summary>
		/// Das externe Objekt wurde bereits explizit geladen
		/// </summary>
		[Browsable(false)]
        public bool BankLoaded
        {
            // Reads the flag only; nothing in this class sets it to true.
            get { return _bankLoaded; }
            set{_bankLoaded = value;}
        }

		/// <summary>
        /// Schlüssel-Eigenschaft der verknüpften Klasse "Bank"
        /// </summary>
        public virtual long BankId
        {
            get
            {
        		// A held Bank wins over the stored key, so the result is Bank.Id while an object
        		// is present and _bankId otherwise.
        		return  ((this.Bank == null) ? _bankId : this.Bank.Id);
            }
            set
            {
            	// Compares the stored field, not the getter result, so the early return depends on
            	// _bankId matching the held Bank, which the Bank setter and SetBank keep true.
            	if (_bankId == value) 
            		return;
                _bankId = value;
                OnPropertyChanged("BankId");                
                Changed = true;
                // The new key points elsewhere than the held Bank. For example, with Bank Id 7
                // held, setting BankId to 9 nulls Bank, which briefly drives _bankId to 0. The
                // setter then clears the loaded flag and restores 9, so BankId raises
                // PropertyChanged three times.
                if(_bank!=null && _bank.Id != value)
                {
                	this.Bank = null;
        			_bankLoaded = false;
        			// Needed because clearing Bank through its setter has just overwritten _bankId
        			// with 0.
        			_bankId = value;
					OnPropertyChanged("BankId");
                }
            }
        }

        ///<summary>
        /// Methode kopiert den als Parameter übergebenen Wert in die interne
        /// Eigenschaft (mit der entsprechenden Schlüssel-Eigenschaft).
        /// Optional kann das <c>PropertyChagedEvents</c> ausgelöst werden.
        ///</summary>
        protected internal void SetBank(Bank value, bool raisePropertyChanged)
        {
            // Unlike the Bank setter, this neither sets Changed nor touches BankLoaded, and it
            // raises only "Bank", not "BankId".
            _bank = value;
            if (value == null)
            {
                _bankId = 0;
            }
            else
            {
                _bankId = value.Id;
            }
            if (raisePropertyChanged)
            {
				OnPropertyChanged("Bank");
            }
        }
                                                                                                
		/// <summary>
		/// Das externe Objekt wurde bereits explizit geladen
		/// </summary>
		[Browsable(false)]
        public bool StandardSepaMandatLoaded
        {
            get { return _standardSepaMandatLoaded; }
            set{_standardSepaMandatLoaded = value;}
        }

		/// <summary>
        /// Schlüssel-Eigenschaft der verknüpften Klasse "SepaMandat"
        /// </summary>
        public virtual long StandardSepaMandatId
        {
            get
            {
        		// Like BankId, returns the held mandate's Id when one is present and the stored
        		// key otherwise.
        		return  ((this.StandardSepaMandat == null) ? _standardSepaMandatId : this.StandardSepaMandat.Id);
            }
            set
            {
            	// The early return compares the stored key, so it relies on the mandate setter and
            	// SetStandardSepaMandat keeping the two in step.
            	if (_standardSepaMandatId == value) 
            		return;
                _standardSepaMandatId = value;
                OnPropertyChanged("StandardSepaMandatId");                
                Changed = true;
                // A key that differs from the held mandate drops the object through its setter,
                // which zeroes the key. The key is then restored and the loaded flag cleared.
                if(_standardSepaMandat!=null && _standardSepaMandat.Id != value)
                {
                	this.StandardSepaMandat = null;
        			_standardSepaMandatLoaded = false;
        			_standardSepaMandatId = value;
					OnPropertyChanged("StandardSepaMandatId");
                }
            }
        }

        ///<summary>
        /// Methode kopiert den als Parameter übergebenen Wert in die interne
        /// Eigenschaft (mit der entsprechenden Schlüssel-Eigenschaft).
        /// Optional kann das <c>PropertyChagedEvents</c> ausgelöst werden.
        ///</summary>
        protected internal void SetStandardSepaMandat(SepaMandat value, bool raisePropertyChanged)
        {
            // Stores the object and key without setting Changed, raising "StandardSepaMandat" only
            // when asked.
            _standardSepaMandat = value;
            if (value == null)
            {
                _standardSepaMandatId = 0;
            }
            else
            {
                _standardSepaMandatId = value.Id;
            }
            if (raisePropertyChanged)
            {
				OnPropertyChanged("StandardSepaMandat");
            }
        }
		#endregion

        #region Object-Overrides

        public override string ToString() {
        	// String concatenation turns a null Kontonummer or null Bank into empty text. With no
        	// Bank this yields, for example, "12345 bei der ".
        	return Kontonummer+" bei der "+this.Bank;
		}
        #endregion

        #region Equality Support

        ///<summary>
        /// Teste, ob sich zwei <see cref="Bankverbindung"/>-Objekt-Instanzen gleichen.
        ///</summary>
        public static bool BaseObjectEquals(Bankverbindung x, Bankverbindung y)
        {
            // Shorthand that compares every listed property with no exclusions.
            return ( BaseObjectEquals(x, y, true, null ) );
        }

        ///<summary>
        /// Teste, ob sich zwei <see cref="Bankverbindung"/>-Objekt-Instanzen gleichen.
        ///</summary>
        public static bool BaseObjectEquals(Bankverbindung x, Bankverbindung y, bool treatNullAndEmptyArrayAsEqual,
                                            Predicate<string> ignoreProperty = null)
        {
            // Also covers both arguments being null, which count as equal.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            // Exactly one null argument makes the records unequal.
            if (null == x || null == y)
    {
                return false;
            }

            // check core properties
            if (
				((ignoreProperty != null && ignoreProperty("Kontonummer")) || (x.Kontonummer == y.Kontonummer))
				&& ((ignoreProperty != null && ignoreProperty("IBAN")) || (x.IBAN == y.IBAN))
				&& ((ignoreProperty != null && ignoreProperty("Lastschriftvereinbarung")) || (x.Lastschriftvereinbarung == y.Lastschriftvereinbarung))
				&& ((ignoreProperty != null && ignoreProperty("Skybank")) || (x.Skybank == y.Skybank))
				&& ((ignoreProperty != null && ignoreProperty("OnlineBanking")) || (x.OnlineBanking == y.OnlineBanking))
				&& ((ignoreProperty != null && ignoreProperty("BankId")) || (x.BankId == y.BankId))
				&& ((ignoreProperty != null && ignoreProperty("Kontoinhaber")) || (x.Kontoinhaber == y.Kontoinhaber))
				&& ((ignoreProperty != null && ignoreProperty("Kundennummer")) || (x.Kundennummer == y.Kundennummer))
				&& ((ignoreProperty != null && ignoreProperty("AuslandBankName")) || (x.AuslandBankName == y.AuslandBankName))
				&& ((ignoreProperty != null && ignoreProperty("AuslandBankBIC")) || (x.AuslandBankBIC == y.AuslandBankBIC))
				&& ((ignoreProperty != null && ignoreProperty("AuslandBank")) || (x.AuslandBank == y.AuslandBank))
				&& ((ignoreProperty != null && ignoreProperty("IbanCheckdate")) || (x.IbanCheckdate == y.IbanCheckdate))
				&& ((ignoreProperty != null && ignoreProperty("Ibanherkunft")) || (x.Ibanherkunft == y.Ibanherkunft))
				&& ((ignoreProperty != null && ignoreProperty("IbanCheckSB")) || (x.IbanCheckSB == y.IbanCheckSB))
				&& ((ignoreProperty != null && ignoreProperty("Mandatsreferenz")) || (x.Mandatsreferenz == y.Mandatsreferenz))
				&& ((ignoreProperty != null && ignoreProperty("DatumSignatur")) || (x.DatumSignatur == y.DatumSignatur))
				&& ((ignoreProperty != null && ignoreProperty("StandardSepaMandatId")) || (x.StandardSepaMandatId == y.StandardSepaMandatId))
				&& ((ignoreProperty != null && ignoreProperty("AccessId")) || (x.AccessId == y.AccessId))
				&& ((ignoreProperty != null && ignoreProperty("AnsprechAnrede")) || (x.AnsprechAnrede == y.AnsprechAnrede))
				&& ((ignoreProperty != null && ignoreProperty("AnsprechVorname")) || (x.AnsprechVorname == y.AnsprechVorname))
				&& ((ignoreProperty != null && ignoreProperty("AnsprechNachname")) || (x.AnsprechNachname == y.AnsprechNachname))
        		)
            {
                // Reached only when every property is either skipped by ignoreProperty or equal.
                // References are compared by key (BankId, StandardSepaMandatId), so a loaded and
                // an unloaded reference with the same Id match. Strings use value equality, so
                // null and empty differ.
                return true;
	}
            return false;
        }
        #endregion
        #region BankverbindungModel extensions

        public string BankName
        {
            get
            {
                // For a foreign account the foreign name is returned as stored, which may be null.
                // The Bank reference is not consulted.
                if (AuslandBank)
                {
                    return AuslandBankName; 
                }
                else
                {
                    // Uses the Bank object, not BankId. A record holding only a key without a
                    // loaded Bank therefore yields an empty name.
                    if (Bank == null)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return Bank.Name;
                    }
                }
            }
        }
        
        /// <summary>
        /// Same selection as BankName: foreign BIC for foreign accounts, otherwise the BIC of the
        /// loaded Bank or empty text.
        /// </summary>
        public string BankBIC
        {
            get
            {
                if (AuslandBank)
                {
                    return AuslandBankBIC;
                }
                else
                {
                    if(Bank == null)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return Bank.BIC;
                    }
                }
            }
        }

        /// <summary>
        /// Foreign accounts have no BLZ here, so the result is always empty for them.
        /// </summary>
        public string BankBLZ
        {
            get
            {
                if (AuslandBank)
                {
                    return string.Empty;
                }
                else
                {
                    if (Bank == null)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        // Concatenating with "" converts the BLZ to text and turns a null into an
                        // empty string.
                        return Bank.BLZ+"";
                    }
                }
            }
        }

        /// <summary>
        /// Foreign accounts report an empty domestic account number; domestic ones return
        /// Kontonummer as stored, possibly null.
        /// </summary>
        public string BankKontonummer
        {
            get
            {
                if (AuslandBank)
                {
                    return string.Empty;
                }
                else
                {
                    return Kontonummer;
                }
            }
        }
        
        /// <summary>
        /// Always updates the record's own Mandatsreferenz first, through its setter, so change
        /// tracking and the event apply even when no mandate is touched.
        /// </summary>
        public void SetMandatsReferenz(string mandantsReferenz)
        {
            Mandatsreferenz = mandantsReferenz;

            // A mandate known only by key is left alone. Assigning a new mandate here would
            // overwrite StandardSepaMandatId through the mandate setter and lose that reference.
            if (StandardSepaMandatId > 0 && StandardSepaMandat == null)
            {
                return;
            }

            // A mandate is created only for a non-empty reference with none held; clearing the
            // reference never creates one. The back link ties the new mandate to this record.
            if (!String.IsNullOrEmpty(mandantsReferenz) && StandardSepaMandat == null)
            {
                StandardSepaMandat = new SepaMandat();
                StandardSepaMandat.Bankverbindung = this;
            }

        // A held mandate receives the same value, including null or empty, so record and mandate
        // stay in step.
        if (StandardSepaMandat != null)
        {
                StandardSepaMandat.MandatsReferenz = mandantsReferenz;
        }
        }

        /// <summary>
        /// Prefers the held mandate's reference. With no mandate held, including one known only by
        /// key, the record's own field is returned.
        /// </summary>
        public string GetMandatsReferenz()
        {
            if (StandardSepaMandat == null)
            {
                return Mandatsreferenz;
            }

            return StandardSepaMandat.MandatsReferenz;
        }

        /// <summary>
        /// Mirrors SetMandatsReferenz: the record's field is set first, and a mandate known only by
        /// key is not replaced.
        /// </summary>
        public void SetDatumSignatur(DateTime datumSignatur)
        {
            DatumSignatur = datumSignatur;

            if (StandardSepaMandatId > 0 && StandardSepaMandat == null)
        {
                return;
        }
        
            // DateTime.MinValue, the default date, counts as no date and does not create a
            // mandate.
            if (datumSignatur != DateTime.MinValue && StandardSepaMandat == null)
        {
                StandardSepaMandat = new SepaMandat();
                StandardSepaMandat.Bankverbindung = this;
            }

            // A held mandate gets the same date, including MinValue when the date is cleared.
            if (StandardSepaMandat != null)
            {
                StandardSepaMandat.DatumSignatur = datumSignatur;
            }
        }

        /// <summary>
        /// Returns the held mandate's date when present, otherwise the record's own DatumSignatur.
        /// </summary>
        public DateTime GetDatumSignatur()
            {
            if (StandardSepaMandat == null)
            {
                return DatumSignatur;
            }

            return StandardSepaMandat.DatumSignatur;
        }
        #endregion
        #region Konstruktoren
        /// <summary>
        /// Runs only the base constructor, so every field starts at its default, both references
        /// are null and both loaded flags are false.
        /// </summary>
        public Bankverbindung() : base(){}
        #endregion
	}
}
