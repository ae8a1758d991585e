/*
 * Holds an objection record with change tracking: each data property setter stores a new value
 * only when it differs from the old one, then sets Changed and raises PropertyChanged. Each of the
 * four object references is mirrored by a numeric Id property. The record can therefore carry just
 * an Id until the object is assigned, and assigning an Id that differs from the loaded object's Id
 * drops that object. Persons, grounds and attachments are child collections created on first add.
 * Deleting a child only flags it as Geloescht unless its Id is 0, in which case it is also
 * removed. ChangedResolved reads and resets the Changed flag across the record and all children
 * together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using DrariRia;

namespace Vallalia.Steuern
{
    /// <summary>
    /// The class keeps no parent pointer of its own; children point back to it through their
    /// Einspruch property, which the Add methods set.
    /// </summary>
    [Serializable]
    public class ElsterEinspruch : BaseObject
    {
        /// <summary>
        /// Backing fields for the four referenced objects; each has a matching Id field further
        /// down that the property setters keep in step.
        /// </summary>
        private Mandant _mandant;
        private BeraterdatenBase _berater;
        private Steuerpflicht _steuerpflicht;
        private int _jahr;
        private string _notiz;
        private EinspruchVerwaltungsakt _verwaltungsakt;
        private DateTime _datumVerwaltungsakt;
        private EinspruchZeitraum _zeitraum;
        private DateTime _stichtag;
        private EinspruchAussetzungVollziehung _aussetzungVollziehung;
        private DateTime _versandDatum;
        private string _transferticket;
        private DokBase _pdf;
        private int _bescheidId;
        private bool _rueckmeldungZuAnhaengenErwuenscht;
        private bool _kommunikationsdatenUebermitteln;
        private string _aktenzeichen;
        private string _email;
        /// <summary>
        /// Persons are keyed by PersonId, so at most one entry per PersonId can exist; AddPerson
        /// revives an existing entry instead of adding a second one, which would make
        /// Dictionary.Add throw.
        /// </summary>
        private Dictionary<long, ElsterEinspruchPerson> personen;
        /// <summary>
        /// Grounds and attachments are plain lists without a key, so the same or an equal item can
        /// be added more than once.
        /// </summary>
        private List<ElsterEinspruchgrund> gruende;
        private List<ElsterEinspruchAnhang> anhaenge;

        /// <summary>
        /// Setting Mandant also writes MandantId from the new object's Id, or 0 for null. Because
        /// _mandant is already assigned when MandantId is set, the MandantId setter sees matching
        /// Ids and does not clear the object again.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Mandant Mandant
        {
            get
            {
                return _mandant ;
            }
            set
            {
                if (_mandant != value) 
                {
                    _mandant = value;
                    Changed = true;
                    MandantId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        
        /// <summary>
        /// Unlike Mandant and Steuerpflicht, Berater carries no Required attribute; null is stored
        /// as BeraterId 0.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual BeraterdatenBase Berater
        {
            get
            {
                return _berater ;
            }
            set
            {
                if (_berater != value) 
                {
                    _berater = value;
                    Changed = true;
                    BeraterId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Berater"));
                }
            }
        }
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Steuerpflicht Steuerpflicht
        {
            get
            {
                return _steuerpflicht ;
            }
            set
            {
                if (_steuerpflicht != value) 
                {
                    _steuerpflicht = value;
                    Changed = true;
                    SteuerpflichtId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuerpflicht"));
                }
            }
        }
        
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int Jahr
        {
            get
            {
                return _jahr ;
            }
            set
            {
                if (_jahr != value) 
                {
                    _jahr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
                }
            }
        }
        
        public virtual string Notiz
        {
            get
            {
                return _notiz ;
            }
            set
            {
                if (_notiz != value) 
                {
                    _notiz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Notiz"));
                }
            }
        }
        
        [Required(true)]
        public virtual EinspruchVerwaltungsakt Verwaltungsakt
        {
            get
            {
                return _verwaltungsakt ;
            }
            set
            {
                if (_verwaltungsakt != value) 
                {
                    _verwaltungsakt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Verwaltungsakt"));
                }
            }
        }
        
        /// <summary>
        /// DateTime == compares only the tick value, so two dates that differ only in Kind count as
        /// equal both here and in BaseObjectEquals.
        /// </summary>
        [Required(true)]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime DatumVerwaltungsakt
        {
            get
            {
                return _datumVerwaltungsakt ;
            }
            set
            {
                if (_datumVerwaltungsakt != value) 
                {
                    _datumVerwaltungsakt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DatumVerwaltungsakt"));
                }
            }
        }
        
        public virtual EinspruchZeitraum Zeitraum
        {
            get
            {
                return _zeitraum ;
            }
            set
            {
                if (_zeitraum != value) 
                {
                    _zeitraum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zeitraum"));
                }
            }
        }
        
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Stichtag
        {
            get
            {
                return _stichtag ;
            }
            set
            {
                if (_stichtag != value) 
                {
                    _stichtag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Stichtag"));
                }
            }
        }
        
        [Required(true)]
        public virtual EinspruchAussetzungVollziehung AussetzungVollziehung
        {
            get
            {
                return _aussetzungVollziehung ;
            }
            set
            {
                if (_aussetzungVollziehung != value) 
                {
                    _aussetzungVollziehung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AussetzungVollziehung"));
                }
            }
        }
        
        /// <summary>
        /// VersandDatum has no Required attribute; an unset value stays at DateTime.MinValue, the
        /// default of the field.
        /// </summary>
        public virtual DateTime VersandDatum
        {
            get
            {
                return _versandDatum ;
            }
            set
            {
                if (_versandDatum != value) 
                {
                    _versandDatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VersandDatum"));
                }
            }
        }
        
        public virtual string Transferticket
        {
            get
            {
                return _transferticket ;
            }
            set
            {
                if (_transferticket != value) 
                {
                    _transferticket = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Transferticket"));
                }
            }
        }
        
        /// <summary>
        /// Pdf follows the same object/Id pairing as Mandant, with PdfId set to 0 when null is
        /// assigned.
        /// </summary>
        [FullDisplayName("Elsterprotokoll")]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [OnReferrerDeleted(DeleteReferredAction.Cascade)]
        [DefaultValue(null)]
        public virtual DokBase Pdf
        {
            get
            {
                return _pdf ;
            }
            set
            {
                if (_pdf != value) 
                {
                    _pdf = value;
                    Changed = true;
                    PdfId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Pdf"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual int BescheidId
        {
            get
            {
                return _bescheidId ;
            }
            set
            {
                if (_bescheidId != value) 
                {
                    _bescheidId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BescheidId"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool RueckmeldungZuAnhaengenErwuenscht
        {
            get
            {
                return _rueckmeldungZuAnhaengenErwuenscht ;
            }
            set
            {
                if (_rueckmeldungZuAnhaengenErwuenscht != value) 
                {
                    _rueckmeldungZuAnhaengenErwuenscht = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RueckmeldungZuAnhaengenErwuenscht"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool KommunikationsdatenUebermitteln
        {
            get
            {
                return _kommunikationsdatenUebermitteln ;
            }
            set
            {
                if (_kommunikationsdatenUebermitteln != value) 
                {
                    _kommunikationsdatenUebermitteln = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KommunikationsdatenUebermitteln"));
                }
            }
        }
        
        public virtual string Aktenzeichen
        {
            get
            {
                return _aktenzeichen ;
            }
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
        
            /// <summary>
            /// The Loaded flag is only ever set to false inside this class, by the MandantId setter
            /// when it drops a mismatching object; setting it to true is left to outside callers.
            /// </summary>
            private bool _mandantLoaded ;
            [System.ComponentModel.Browsable(false)]
            public bool MandantLoaded 
            {
                get 
                {
                    return _mandantLoaded;
                }
                set 
                {
                    _mandantLoaded = value;
                }
            }
            
            
            /// <summary>
            /// The getter prefers the loaded object's Id over the stored field, so MandantId stays
            /// correct even if _mandantId was not updated.
            /// </summary>
            private long _mandantId ;
            public virtual long MandantId {
                get {
                    if (this.Mandant != null)
                        return this.Mandant.Id;
                    return _mandantId;
                }
                set 
                {
                    if (_mandantId != value) 
                    {
                        _mandantId = value;
                        OnPropertyChanged("MandantId");
                        this.Changed = true;
                        // Example: _mandant has Id 5 and MandantId is set to 7. _mandantId becomes
                        // 7, then Mandant = null runs the Mandant setter, which sets MandantId to
                        // 0 and so re-enters this setter with 0. That nested call stores 0 and
                        // finds _mandant already null.
                        if(this._mandant != null && this._mandant.Id != value)
                        {
                            this.Mandant = null;
                            this._mandantLoaded = false;
                            // The nested Mandant = null call reset _mandantId to 0, so the
                            // requested Id is written back here; without this line, MandantId
                            // would read 0 instead of 7.
                            this._mandantId = value;
                            OnPropertyChanged("MandantId");
                        }
                    }
                }
        
            }
            
            /// <summary>
            /// SetMandant sets the object and its Id directly: it skips the equality check, does
            /// not set Changed, does not touch _mandantLoaded and raises "Mandant" only when asked.
            /// </summary>
            protected internal void SetMandant (Mandant value, bool raisePropertyChanged) 
            {	
                 this._mandant = value;
                 if (value == null)
                     _mandantId = 0;
                 else
                     _mandantId = value.Id;
                 if(raisePropertyChanged)
                    OnPropertyChanged("Mandant");
            }
        
            /// <summary>
            /// BeraterLoaded, BeraterId and SetBerater work exactly like the Mandant trio above,
            /// including the nested reset that the BeraterId setter has to undo.
            /// </summary>
            private bool _beraterLoaded ;
            [System.ComponentModel.Browsable(false)]
            public bool BeraterLoaded 
            {
                get 
                {
                    return _beraterLoaded;
                }
                set 
                {
                    _beraterLoaded = value;
                }
            }
            
            
            private long _beraterId ;
            public virtual long BeraterId {
                get {
                    if (this.Berater != null)
                        return this.Berater.Id;
                    return _beraterId;
                }
                set 
                {
                    if (_beraterId != value) 
                    {
                        _beraterId = value;
                        OnPropertyChanged("BeraterId");
                        this.Changed = true;
                        // When the loaded Berater's Id differs, Berater = null re-enters this
                        // setter with 0, and the assignment two lines below restores the requested
                        // Id.
                        if(this._berater != null && this._berater.Id != value)
                        {
                            this.Berater = null;
                            this._beraterLoaded = false;
                            this._beraterId = value;
                            OnPropertyChanged("BeraterId");
                        }
                    }
                }
        
            }
            
            protected internal void SetBerater (BeraterdatenBase value, bool raisePropertyChanged) 
            {	
                 this._berater = value;
                 if (value == null)
                     _beraterId = 0;
                 else
                     _beraterId = value.Id;
                 if(raisePropertyChanged)
                    OnPropertyChanged("Berater");
            }
        
            /// <summary>
            /// SteuerpflichtLoaded, SteuerpflichtId and SetSteuerpflicht repeat the Mandant pattern
            /// for the Steuerpflicht reference.
            /// </summary>
            private bool _steuerpflichtLoaded ;
            [System.ComponentModel.Browsable(false)]
            public bool SteuerpflichtLoaded 
            {
                get 
                {
                    return _steuerpflichtLoaded;
                }
                set 
                {
                    _steuerpflichtLoaded = value;
                }
            }
            
            
            private long _steuerpflichtId ;
            public virtual long SteuerpflichtId {
                get {
                    if (this.Steuerpflicht != null)
                        return this.Steuerpflicht.Id;
                    return _steuerpflichtId;
                }
                set 
                {
                    if (_steuerpflichtId != value) 
                    {
                        _steuerpflichtId = value;
                        OnPropertyChanged("SteuerpflichtId");
                        this.Changed = true;
                        // Same nested reset as for MandantId: clearing Steuerpflicht writes 0 into
                        // _steuerpflichtId before the requested value is written back.
                        if(this._steuerpflicht != null && this._steuerpflicht.Id != value)
                        {
                            this.Steuerpflicht = null;
                            this._steuerpflichtLoaded = false;
                            this._steuerpflichtId = value;
                            OnPropertyChanged("SteuerpflichtId");
                        }
                    }
                }
        
            }
            
            protected internal void SetSteuerpflicht (Steuerpflicht value, bool raisePropertyChanged) 
            {	
                 this._steuerpflicht = value;
                 if (value == null)
                     _steuerpflichtId = 0;
                 else
                     _steuerpflichtId = value.Id;
                 if(raisePropertyChanged)
                    OnPropertyChanged("Steuerpflicht");
            }
        
            /// <summary>
            /// PdfLoaded, PdfId and SetPdf repeat the same object/Id pattern for the Pdf document.
            /// </summary>
            private bool _pdfLoaded ;
            [System.ComponentModel.Browsable(false)]
            public bool PdfLoaded 
            {
                get 
                {
                    return _pdfLoaded;
                }
                set 
                {
                    _pdfLoaded = value;
                }
            }
            
            
            private long _pdfId ;
            public virtual long PdfId {
                get {
                    if (this.Pdf != null)
                        return this.Pdf.Id;
                    return _pdfId;
                }
                set 
                {
                    if (_pdfId != value) 
                    {
                        _pdfId = value;
                        OnPropertyChanged("PdfId");
                        this.Changed = true;
                        // Clearing Pdf here sets PdfId to 0 through the Pdf setter, so _pdfId is
                        // reassigned afterwards.
                        if(this._pdf != null && this._pdf.Id != value)
                        {
                            this.Pdf = null;
                            this._pdfLoaded = false;
                            this._pdfId = value;
                            OnPropertyChanged("PdfId");
                        }
                    }
                }
        
            }
            
            protected internal void SetPdf (DokBase value, bool raisePropertyChanged) 
            {	
                 this._pdf = value;
                 if (value == null)
                     _pdfId = 0;
                 else
                     _pdfId = value.Id;
                 if(raisePropertyChanged)
                    OnPropertyChanged("Pdf");
            }
        
        /// <summary>
        /// Shorthand for the full comparison with no ignored properties.
        /// </summary>
        public static bool BaseObjectEquals(ElsterEinspruch x, ElsterEinspruch y) 
        {
            return  ElsterEinspruch.BaseObjectEquals(x, y, true);
        }
        
        /// <summary>
        /// Compares field by field in a fixed order and stops at the first mismatch. References are
        /// compared by their Id properties, so a record holding a loaded Mandant with Id 5 equals
        /// one holding only MandantId 5. The persons, grounds and attachments collections are not
        /// compared.
        /// </summary>
        public static bool BaseObjectEquals(ElsterEinspruch x, ElsterEinspruch y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) 
        {
            // Returns true at once when x == y, which includes both being null; if only one of
            // them is null, the next line returns false.
            if (x == y) return true;
            if (x == null || y == null) return false;
            // A property is skipped when ignoreProperty returns true for its name. For example, a
            // predicate matching "Notiz" lets two records that differ only in their note compare
            // equal. Strings are compared by value with ==.
            if ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
            {
            	if ((ignoreProperty != null && ignoreProperty("BeraterId")) || x.BeraterId == y.BeraterId)
            	{
            		if ((ignoreProperty != null && ignoreProperty("SteuerpflichtId")) || x.SteuerpflichtId == y.SteuerpflichtId)
            		{
            			if ((ignoreProperty != null && ignoreProperty("Jahr")) || x.Jahr == y.Jahr)
            			{
            				if ((ignoreProperty != null && ignoreProperty("Notiz")) || x.Notiz == y.Notiz)
            				{
            					if ((ignoreProperty != null && ignoreProperty("Verwaltungsakt")) || x.Verwaltungsakt == y.Verwaltungsakt)
            					{
            						if ((ignoreProperty != null && ignoreProperty("DatumVerwaltungsakt")) || x.DatumVerwaltungsakt == y.DatumVerwaltungsakt)
            						{
            							if ((ignoreProperty != null && ignoreProperty("Zeitraum")) || x.Zeitraum == y.Zeitraum)
            							{
            								if ((ignoreProperty != null && ignoreProperty("Stichtag")) || x.Stichtag == y.Stichtag)
            								{
            									if ((ignoreProperty != null && ignoreProperty("AussetzungVollziehung")) || x.AussetzungVollziehung == y.AussetzungVollziehung)
            									{
            											if ((ignoreProperty != null && ignoreProperty("VersandDatum")) || x.VersandDatum == y.VersandDatum)
            											{
            												if ((ignoreProperty != null && ignoreProperty("Transferticket")) || x.Transferticket == y.Transferticket)
            												{
            													if ((ignoreProperty != null && ignoreProperty("PdfId")) || x.PdfId == y.PdfId)
            													{
            														if ((ignoreProperty != null && ignoreProperty("BescheidId")) || x.BescheidId == y.BescheidId)
            														{
            															if ((ignoreProperty != null && ignoreProperty("RueckmeldungZuAnhaengenErwuenscht")) || x.RueckmeldungZuAnhaengenErwuenscht == y.RueckmeldungZuAnhaengenErwuenscht)
            															{
            																if ((ignoreProperty != null && ignoreProperty("KommunikationsdatenUebermitteln")) || x.KommunikationsdatenUebermitteln == y.KommunikationsdatenUebermitteln)
            																{
            																	if ((ignoreProperty != null && ignoreProperty("Aktenzeichen")) || x.Aktenzeichen == y.Aktenzeichen)
            																	{
            																		// Email is the last property checked; reaching this
            																		// point means every compared property matched or was
            																		// ignored.
            																		if ((ignoreProperty != null && ignoreProperty("Email")) || x.Email == y.Email)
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
            							}
            						}
            					}
            				}
            			}
            		}
            	}
            }
            // Reached when any non-ignored property differs.
            return false;
        }
        
        /// <summary>
        /// Email is declared after the comparison method but is tracked and compared like the other
        /// scalar properties.
        /// </summary>
        public virtual string Email 
        {
            get
            {
                return _email ;
            }
            set
            {
                if (_email != value) 
                {
                    _email = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Email"));
                }
            }
        }
        
        /// <summary>
        /// Attaches a person to this record, or revives the stored entry when one with the same
        /// PersonId already exists.
        /// </summary>
        public void AddPerson(ElsterEinspruchPerson p)
        {
            #region Validierung
            if (p == null) 
            {
            	throw new ArgumentNullException("p");
            }
            #endregion
            // The dictionary is created on first add, so HasPersonen stays false until this point.
            if (this.personen == null)
            	this.personen = new Dictionary<long, ElsterEinspruchPerson>();
            
            // Finds an existing entry, soft-deleted or not, by PersonId through a scan of all
            // values.
            ElsterEinspruchPerson person = GetPersonenEnumerator.FirstOrDefault(pp => pp.PersonId == p.PersonId);
            if (person != null)
            {
                // An existing entry is undeleted and takes over the passed Person; the passed
                // object is not attached and its Einspruch stays unchanged.
                person.Geloescht = false;
                person.Person = p.Person;
                return;
            }
            // A new person gets its back reference and a cleared delete flag before it is stored
            // under its PersonId.
            p.Einspruch = this;
            p.Geloescht = false;
            this.personen.Add(p.PersonId, p);
        }
        
        /// <summary>
        /// Appends without any duplicate check and sets the ground's back reference; the list is
        /// created on first use.
        /// </summary>
        public void AddGrund(ElsterEinspruchgrund g)
        {
            #region Validierung
            if (g == null) 
            {
            	throw new ArgumentNullException("g");
            }
            #endregion
            if (this.gruende == null)
            	this.gruende = new List<ElsterEinspruchgrund>();
            
            g.Einspruch = this;
            this.gruende.Add(g);
        }
        
        /// <summary>
        /// Appends the attachment and sets its back reference, creating the list on first use;
        /// nothing here checks the count against MaxCountDoc.
        /// </summary>
        public void AddAnhang(ElsterEinspruchAnhang a)
        {
            #region Validierung
            if (a == null) 
            {
            	throw new ArgumentNullException("a");
            }
            #endregion
            if (this.anhaenge == null)
            	this.anhaenge = new List<ElsterEinspruchAnhang>();
            
            a.Einspruch = this;
            this.anhaenge.Add(a);
        }
        
        /// <summary>
        /// Returns false when no entry with the person's PersonId is stored. Otherwise the stored
        /// entry is flagged Geloescht, and it is removed from the dictionary only when its Id is 0.
        /// </summary>
        public bool DeletePerson(ElsterEinspruchPerson p)
        {
            if (p == null)
            {
            	throw new ArgumentNullException("p");
            }
            
            // The lookup is by PersonId, not by instance, so a different object with the same
            // PersonId deletes the stored entry.
            if (this.personen == null || !this.personen.ContainsKey(p.PersonId))
            {
            	return false;
            }
            // The flag is set on the stored entry rather than on the passed object; p is used only
            // if the scan finds nothing.
            ElsterEinspruchPerson person = GetPersonenEnumerator.FirstOrDefault(pp => pp.PersonId == p.PersonId);
            if (person == null)
            	person = p;
            person.Geloescht = true;
            // An entry with a non-zero Id stays in the dictionary flagged as deleted, so
            // GetPersonenEnumerator still yields it while GetValidPersonenEnumerator skips it.
            if (person.Id == 0)
            	this.personen.Remove(person.PersonId);
            return true;
        }
        
        /// <summary>
        /// Marks the passed ground as Geloescht and returns true, or returns false if the list does
        /// not contain it.
        /// </summary>
        public bool DeleteGrund(ElsterEinspruchgrund g)
        {
            if (g == null)
            {
            	throw new ArgumentNullException("g");
            }
            
            // Contains uses the list's default equality check for the element type.
            if (this.gruende == null || !this.gruende.Contains(g))
            {
            	return false;
            }
            g.Geloescht = true;
            // Only a ground with Id 0 leaves the list; others stay flagged so that
            // GetEinspruchsgrundEnumerator still yields them.
            if (g.Id == 0)
            	this.gruende.Remove(g);
            return true;
        }
        
        /// <summary>
        /// Same soft-delete rule as DeleteGrund, applied to attachments: flag always, remove from
        /// the list only when Id is 0.
        /// </summary>
        public bool DeleteAnhang(ElsterEinspruchAnhang a)
        {
            if (a == null)
            {
            	throw new ArgumentNullException("a");
            }
            
            if (this.anhaenge == null || !this.anhaenge.Contains(a))
            {
            	return false;
            }
            a.Geloescht = true;
            if (a.Id == 0)
            	this.anhaenge.Remove(a);
            return true;
        }
        
        /// <summary>
        /// Lazily filters GetPersonenEnumerator to entries whose Geloescht flag is false.
        /// </summary>
        public IEnumerable<ElsterEinspruchPerson> GetValidPersonenEnumerator
        {
            get
            {
                foreach (ElsterEinspruchPerson p in GetPersonenEnumerator.Where(p => p.Geloescht == false))
        		{
                    yield return p;
        		}
            }
        }
        
        /// <summary>
        /// Yields the stored persons, including soft-deleted ones; yields nothing when no person
        /// was ever added. Order follows the dictionary's value enumeration.
        /// </summary>
        public IEnumerable<ElsterEinspruchPerson> GetPersonenEnumerator
        {
            get
            {
                if (this.personen == null)
            	{
                    yield break;
            	}
                foreach (ElsterEinspruchPerson p in this.personen.Values)
        		{
                    yield return p;
        		}
            }
        }
        
        
        
        /// <summary>
        /// True as soon as the dictionary exists, even if it is empty or every entry is flagged
        /// deleted.
        /// </summary>
        public bool HasPersonen
        {
            get
            {
                return this.personen != null;
            }
        }
        
        /// <summary>
        /// Grounds not flagged Geloescht, in list order.
        /// </summary>
        public IEnumerable<ElsterEinspruchgrund> GetValidEinspruchGrundEnumerator
        {
            get
            {
                foreach (ElsterEinspruchgrund g in GetEinspruchsgrundEnumerator.Where(g => g.Geloescht == false))
        		{
                    yield return g;
        		}
            }
        }
        
        /// <summary>
        /// All stored grounds in insertion order, soft-deleted ones included; empty when the list
        /// was never created.
        /// </summary>
        public IEnumerable<ElsterEinspruchgrund> GetEinspruchsgrundEnumerator
        {
            get
            {
                if (this.gruende == null)
            	{
                    yield break;
            	}
                foreach (ElsterEinspruchgrund g in this.gruende)
        		{
                    yield return g;
        		}
            }
        }
        
        
        
        /// <summary>
        /// True once the list exists, regardless of how many grounds it holds.
        /// </summary>
        public bool HasEinspruchsgrund
        {
            get
            {
                return this.gruende != null;
            }
        }
        
        /// <summary>
        /// Attachments not flagged Geloescht, in list order.
        /// </summary>
        public IEnumerable<ElsterEinspruchAnhang> GetValidAnhaengeEnumerator
        {
            get
            {
                foreach (ElsterEinspruchAnhang a in GetAnhaengeEnumerator.Where(a => a.Geloescht == false))
        		{
                    yield return a;
        		}
            }
        }
        
        /// <summary>
        /// All stored attachments in insertion order, soft-deleted ones included; empty when the
        /// list was never created.
        /// </summary>
        public IEnumerable<ElsterEinspruchAnhang> GetAnhaengeEnumerator
        {
            get
            {
                if (this.anhaenge == null)
            	{
                    yield break;
            	}
                foreach (ElsterEinspruchAnhang a in this.anhaenge)
        		{
                    yield return a;
        		}
            }
        }
        
        
        
        /// <summary>
        /// True once the list exists, even when it is empty.
        /// </summary>
        public bool Hasanhaenge
        {
            get
            {
                return this.anhaenge != null;
            }
        }
        
                 
            /// <summary>
            /// True if this record or any child is marked Changed; soft-deleted children count too,
            /// because the unfiltered enumerators are used.
            /// </summary>
            public bool ChangedResolved
            {
         	get 
         	{
         	    if (this.Changed == true) return true;
         	     
         	    // Any stops at the first changed child, so later collections are only checked when
         	    // earlier ones had no changes.
         	    if (this.GetAnhaengeEnumerator.Any(a => a.Changed == true)) return true;
         	     
         	    if (this.GetEinspruchsgrundEnumerator.Any(g => g.Changed == true)) return true;
         	     
         	    if (this.GetPersonenEnumerator.Any(p => p.Changed == true)) return true;
         	     
                 return false;
             }
             // The assigned value is not read: every assignment, true or false, clears Changed on
             // the record and on all children.
             set
             {
                 this.Changed = false;
                 
                 // Each enumerator is copied into a list first because ForEach is a List method.
                 this.GetAnhaengeEnumerator.ToList().ForEach(a => a.Changed = false);
                 
                 this.GetEinspruchsgrundEnumerator.ToList().ForEach(g => g.Changed = false);
                 
                 this.GetPersonenEnumerator.ToList().ForEach(p => p.Changed = false);
         	}
        	}
        
        /// <summary>
        /// Changed is kept in this auto-property; every data setter and ChangedResolved read and
        /// write it.
        /// </summary>
        public override bool Changed { get; set; }
    }
}
