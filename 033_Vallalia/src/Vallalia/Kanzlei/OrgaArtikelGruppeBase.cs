/*
 * Holds a record with a required Nummer and Bezeichnung plus links to four Sachkonto, two
 * Steuerschluessel and two Kostenstelle objects, most of them paired with a free long? number.
 * Each link is kept twice, as an object reference and as a stored long Id, and the paired setters
 * keep the two in step: assigning a reference rewrites its Id, while assigning an Id that differs
 * from the held reference's Id drops the reference and marks it unloaded. Every public setter sets
 * Changed and raises PropertyChanged only when the value really changes. The protected internal
 * Set methods attach a reference without touching Changed. BaseObjectEquals compares two records
 * property by property, using the Ids rather than the references.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Every property here is virtual, so a derived class can override any of them. IsGlobal at the
    /// end reads ErstelltVonFirmaId, which is not declared in this class.
    /// </summary>
    [Serializable]
    [FirmenbezogenAttribute()]
    public class OrgaArtikelGruppeBase : BaseObject, IArtikelFibuData, INotifyPropertyChanged, Vallalia.Kanzlei.IFirmenbezogen
    {
        /// <summary>
        /// These are the backing fields for the public properties. Each reference field has a
        /// matching Id field and Loaded flag, declared further down beside its Id property. Each
        /// long? number field is independent of its reference.
        /// </summary>
        string _nummer;
        string _bezeichnung;
        Sachkonto _erlKto;
        long? _erlKtoNr;
        Sachkonto _erlKtoEG;
        long? _erlKtoNrEG;
        Sachkonto _erlKtoAusland;
        long? _erlKtoNrAusland;
        Sachkonto _erlKto13b;
        long? _erlKtoNr13b;
        Steuerschluessel _steuerschluessel;
        Steuerschluessel _steuerschluessel13b;
        Kostenstelle _solmeRex;
        long? _solmeRexNr;
        Kostenstelle _kTr;
        long? _kTrNr;

        public OrgaArtikelGruppeBase()
            : base()
        { 
        }

        /// <summary>
        /// The setter accepts null or empty text and compares with string !=, which is ordinal.
        /// Reassigning the same text raises no event and leaves Changed as it was.
        /// </summary>
        [Required(true)]
        public virtual string Nummer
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

        /// <summary>
        /// This uses the same change-only pattern as Nummer: Changed and the event fire only on a
        /// real difference.
        /// </summary>
        [Required(true)]
        public virtual string Bezeichnung
        {
            get { return _bezeichnung; }
            set
            {
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Sachkonto ErlKto
        {
            get { return _erlKto; }
            set
            {
                if (_erlKto != value)
                {
                    // The field must be assigned before ErlKtoId. The Id setter drops the held
                    // reference when its Id differs from the new Id, so the other order would
                    // clear the account just set. Example: holding account 5 and assigning account
                    // 9, the field already holds 9 when ErlKtoId = 9 runs, so the mismatch check
                    // passes and the reference stays.
                    _erlKto = value;
                    Changed = true;
                    // Null maps to Id 0, which is the no-link value for every Id property in this
                    // class. Going through the property rather than the field also raises
                    // ErlKtoId's own event, except when the Id is unchanged.
                    ErlKtoId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErlKto"));
                }
            }
        }

        /// <summary>
        /// This is a separate nullable number. No code here derives it from ErlKto or keeps it in
        /// step with it; its setter only records the change.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual long? ErlKtoNr
        {
            get { return _erlKtoNr; }
            set
            {
                // On long?, != is false when both sides are null and true when exactly one is, so
                // clearing a set number counts as a change.
                if (_erlKtoNr != value)
                {
                    _erlKtoNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErlKtoNr"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Sachkonto ErlKtoEG
        {
            get { return _erlKtoEG; }
            set
            {
                if (_erlKtoEG != value)
                {
                    // This uses the same order as ErlKto: the field first, then ErlKtoEGId, so the
                    // Id setter sees the new reference.
                    _erlKtoEG = value;
                    Changed = true;
                    ErlKtoEGId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErlKtoEG"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual long? ErlKtoNrEG
        {
            get { return _erlKtoNrEG; }
            set
            {
                if (_erlKtoNrEG != value)
                {
                    _erlKtoNrEG = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErlKtoNrEG"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Sachkonto ErlKtoAusland
        {
            get { return _erlKtoAusland; }
            set
            {
                if (_erlKtoAusland != value)
                {
                    // The field is written before ErlKtoAuslandId for the same reason as in
                    // ErlKto.
                    _erlKtoAusland = value;
                    Changed = true;
                    ErlKtoAuslandId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErlKtoAusland"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual long? ErlKtoNrAusland
        {
            get { return _erlKtoNrAusland; }
            set
            {
                if (_erlKtoNrAusland != value)
                {
                    _erlKtoNrAusland = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErlKtoNrAusland"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Sachkonto ErlKto13b
        {
            get { return _erlKto13b; }
            set
            {
                if (_erlKto13b != value)
                {
                    // The field is written before ErlKto13bId so the mismatch check in that setter
                    // does not clear the new account.
                    _erlKto13b = value;
                    Changed = true;
                    ErlKto13bId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErlKto13b"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual long? ErlKtoNr13b
        {
            get { return _erlKtoNr13b; }
            set
            {
                if (_erlKtoNr13b != value)
                {
                    _erlKtoNr13b = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErlKtoNr13b"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Steuerschluessel Steuerschluessel
        {
            get { return _steuerschluessel; }
            set
            {
                if (_steuerschluessel != value)
                {
                    // The field is written before SteuerschluesselId, keeping the reference and Id
                    // consistent; null stores 0.
                    _steuerschluessel = value;
                    Changed = true;
                    SteuerschluesselId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
                }
            }
        }

        /// <summary>
        /// Unlike Steuerschluessel, this property carries no OnReferredDeleted attribute. Its
        /// setter still follows the field-then-Id order.
        /// </summary>
        [DefaultValue(null)]
        public virtual Steuerschluessel Steuerschluessel13b
        {
            get { return _steuerschluessel13b; }
            set
            {
                if (_steuerschluessel13b != value)
                {
                    _steuerschluessel13b = value;
                    Changed = true;
                    Steuerschluessel13bId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel13b"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Kostenstelle SolmeRex
        {
            get { return _solmeRex; }
            set
            {
                if (_solmeRex != value)
                {
                    // This is a Kostenstelle link with its own SolmeRexId and an independent
                    // SolmeRexNr, and it follows the same field-then-Id order.
                    _solmeRex = value;
                    Changed = true;
                    SolmeRexId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("SolmeRex"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual long? SolmeRexNr
        {
            get { return _solmeRexNr; }
            set
            {
                if (_solmeRexNr != value)
                {
                    _solmeRexNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SolmeRexNr"));
                }
            }
        }

        /// <summary>
        /// This is the second Kostenstelle link. Like Steuerschluessel13b, it has no
        /// OnReferredDeleted attribute.
        /// </summary>
        [DefaultValue(null)]
        public virtual Kostenstelle KTr
        {
            get { return _kTr; }
            set
            {
                if (_kTr != value)
                {
                    _kTr = value;
                    Changed = true;
                    KTrId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("KTr"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual long? KTrNr
        {
            get { return _kTrNr; }
            set
            {
                if (_kTrNr != value)
                {
                    _kTrNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KTrNr"));
                }
            }
        }
    
        /// <summary>
        /// This is a plain flag with no event and no Changed marking, and Browsable(false) keeps it
        /// out of property grids. The code here only ever clears it, in ErlKtoId's setter; neither
        /// ErlKto nor SetErlKto sets it.
        /// </summary>
        bool _erlKtoLoaded = false;
        [System.ComponentModel.Browsable(false)]
        public bool ErlKtoLoaded
        {
            get{ return _erlKtoLoaded; }
            set { _erlKtoLoaded = value; }
        }

        long _erlKtoId = 0;
        public virtual long ErlKtoId
        {
            // The getter prefers the held reference's Id over the stored one. If the reference's
            // Id changes after assignment, the property reports the new value while _erlKtoId
            // still holds the old one.
            get{ return this.ErlKto?.Id ?? _erlKtoId; }
            set
            {
                // The early return compares with the stored field, so reassigning the current Id
                // raises nothing and leaves Changed alone.
                if(_erlKtoId == value) return;
                _erlKtoId = value;
                OnPropertyChanged("ErlKtoId");
                Changed = true;

                // When the held account no longer matches, the reference is dropped so the Id
                // wins. Trace with account 5 held and value 7: _erlKtoId becomes 7. ErlKto = null
                // clears the field, and that setter's ErlKtoId = 0 sets _erlKtoId to 0 and raises
                // again. The flag is reset, then _erlKtoId goes back to 7. End state: no
                // reference, Id 7, ErlKtoLoaded false.
                if( _erlKto != null && _erlKto.Id != value)
                {
                    // This goes through the property, so it also sets Changed and raises ErlKto's
                    // event alongside the Id events.
                    ErlKto = null;
                    ErlKtoLoaded = false;
                    
                    // The nested null assignment just wrote 0 into the field. Without this line
                    // the requested Id would be lost.
                    _erlKtoId = value;
                    OnPropertyChanged("ErlKtoId");
                }
            }
        }

        /// <summary>
        /// This attaches a reference and resyncs _erlKtoId through the fields only, bypassing the
        /// setters. Changed is not set, no ErlKtoId event fires and ErlKtoLoaded is left as it is.
        /// The ErlKto event fires only when raisePropertyChanged is true. Null stores Id 0,
        /// matching the property setter.
        /// </summary>
        protected internal void SetErlKto( Sachkonto value, bool raisePropertyChanged )
        {
            _erlKto = value;
            if(value == null)
                _erlKtoId = 0;
            else
                _erlKtoId = value.Id;

            if (raisePropertyChanged)
		        OnPropertyChanged("ErlKto");
        }
        
        /// <summary>
        /// This flag pairs with ErlKtoEGId below and is only cleared there.
        /// </summary>
        bool _erlKtoEGLoaded = false;
        [System.ComponentModel.Browsable(false)]
        public bool ErlKtoEGLoaded
        {
            get{ return _erlKtoEGLoaded; }
            set { _erlKtoEGLoaded = value; }
        }

        long _erlKtoEGId = 0;
        public virtual long ErlKtoEGId
        {
            // The held ErlKtoEG's Id takes precedence, and _erlKtoEGId is the fallback when no
            // object is held.
            get{ return this.ErlKtoEG?.Id ?? _erlKtoEGId; }
            set
            {
                if(_erlKtoEGId == value) return;
                _erlKtoEGId = value;
                OnPropertyChanged("ErlKtoEGId");
                Changed = true;

                // A held ErlKtoEG with a different Id is dropped, then the requested Id is written
                // back after the nested setter stored 0.
                if( _erlKtoEG != null && _erlKtoEG.Id != value)
                {
                    ErlKtoEG = null;
                    ErlKtoEGLoaded = false;
                    
                    _erlKtoEGId = value;
                    OnPropertyChanged("ErlKtoEGId");
                }
            }
        }

        /// <summary>
        /// This sets the ErlKtoEG field and its Id together without Changed; the event is optional.
        /// </summary>
        protected internal void SetErlKtoEG( Sachkonto value, bool raisePropertyChanged )
        {
            _erlKtoEG = value;
            if(value == null)
                _erlKtoEGId = 0;
            else
                _erlKtoEGId = value.Id;

            if (raisePropertyChanged)
		        OnPropertyChanged("ErlKtoEG");
        }
        
        bool _erlKtoAuslandLoaded = false;
        [System.ComponentModel.Browsable(false)]
        public bool ErlKtoAuslandLoaded
        {
            get{ return _erlKtoAuslandLoaded; }
            set { _erlKtoAuslandLoaded = value; }
        }

        long _erlKtoAuslandId = 0;
        public virtual long ErlKtoAuslandId
        {
            // With no ErlKtoAusland held, the stored Id is returned, which is 0 for no link.
            get{ return this.ErlKtoAusland?.Id ?? _erlKtoAuslandId; }
            set
            {
                if(_erlKtoAuslandId == value) return;
                _erlKtoAuslandId = value;
                OnPropertyChanged("ErlKtoAuslandId");
                Changed = true;

                // The same drop-and-restore rule as ErlKtoId applies: the end state is no
                // reference, the new Id, and ErlKtoAuslandLoaded false.
                if( _erlKtoAusland != null && _erlKtoAusland.Id != value)
                {
                    ErlKtoAusland = null;
                    ErlKtoAuslandLoaded = false;
                    
                    _erlKtoAuslandId = value;
                    OnPropertyChanged("ErlKtoAuslandId");
                }
            }
        }

        /// <summary>
        /// This bypasses the property setters, so attaching here leaves Changed untouched.
        /// </summary>
        protected internal void SetErlKtoAusland( Sachkonto value, bool raisePropertyChanged )
        {
            _erlKtoAusland = value;
            if(value == null)
                _erlKtoAuslandId = 0;
            else
                _erlKtoAuslandId = value.Id;

            if (raisePropertyChanged)
		        OnPropertyChanged("ErlKtoAusland");
        }
        
        bool _erlKto13bLoaded = false;
        [System.ComponentModel.Browsable(false)]
        public bool ErlKto13bLoaded
        {
            get{ return _erlKto13bLoaded; }
            set { _erlKto13bLoaded = value; }
        }

        long _erlKto13bId = 0;
        public virtual long ErlKto13bId
        {
            // This returns the held ErlKto13b's Id, or the stored Id when none is held.
            get{ return this.ErlKto13b?.Id ?? _erlKto13bId; }
            set
            {
                if(_erlKto13bId == value) return;
                _erlKto13bId = value;
                OnPropertyChanged("ErlKto13bId");
                Changed = true;

                // A mismatching held ErlKto13b is dropped so that the Id and reference cannot
                // disagree.
                if( _erlKto13b != null && _erlKto13b.Id != value)
                {
                    ErlKto13b = null;
                    ErlKto13bLoaded = false;
                    
                    _erlKto13bId = value;
                    OnPropertyChanged("ErlKto13bId");
                }
            }
        }

        protected internal void SetErlKto13b( Sachkonto value, bool raisePropertyChanged )
        {
            _erlKto13b = value;
            if(value == null)
                _erlKto13bId = 0;
            else
                _erlKto13bId = value.Id;

            if (raisePropertyChanged)
		        OnPropertyChanged("ErlKto13b");
        }
        
        bool _steuerschluesselLoaded = false;
        [System.ComponentModel.Browsable(false)]
        public bool SteuerschluesselLoaded
        {
            get{ return _steuerschluesselLoaded; }
            set { _steuerschluesselLoaded = value; }
        }

        long _steuerschluesselId = 0;
        public virtual long SteuerschluesselId
        {
            // The held Steuerschluessel's Id wins over _steuerschluesselId.
            get{ return this.Steuerschluessel?.Id ?? _steuerschluesselId; }
            set
            {
                if(_steuerschluesselId == value) return;
                _steuerschluesselId = value;
                OnPropertyChanged("SteuerschluesselId");
                Changed = true;

                // Assigning an Id that differs from the held Steuerschluessel drops it and resets
                // SteuerschluesselLoaded; the assigned Id survives.
                if( _steuerschluessel != null && _steuerschluessel.Id != value)
                {
                    Steuerschluessel = null;
                    SteuerschluesselLoaded = false;
                    
                    _steuerschluesselId = value;
                    OnPropertyChanged("SteuerschluesselId");
                }
            }
        }

        /// <summary>
        /// This writes the field and Id together; raisePropertyChanged false attaches silently.
        /// </summary>
        protected internal void SetSteuerschluessel( Steuerschluessel value, bool raisePropertyChanged )
        {
            _steuerschluessel = value;
            if(value == null)
                _steuerschluesselId = 0;
            else
                _steuerschluesselId = value.Id;

            if (raisePropertyChanged)
		        OnPropertyChanged("Steuerschluessel");
        }
        
        bool _steuerschluessel13bLoaded = false;
        [System.ComponentModel.Browsable(false)]
        public bool Steuerschluessel13bLoaded
        {
            get{ return _steuerschluessel13bLoaded; }
            set { _steuerschluessel13bLoaded = value; }
        }

        long _steuerschluessel13bId = 0;
        public virtual long Steuerschluessel13bId
        {
            // Steuerschluessel13b has no OnReferredDeleted attribute, but its Id follows the same
            // rules: 0 means no link, and the held object's Id wins in the getter.
            get{ return this.Steuerschluessel13b?.Id ?? _steuerschluessel13bId; }
            set
            {
                if(_steuerschluessel13bId == value) return;
                _steuerschluessel13bId = value;
                OnPropertyChanged("Steuerschluessel13bId");
                Changed = true;

                // This uses the same drop-and-restore as the other Id setters, applied to
                // Steuerschluessel13b.
                if( _steuerschluessel13b != null && _steuerschluessel13b.Id != value)
                {
                    Steuerschluessel13b = null;
                    Steuerschluessel13bLoaded = false;
                    
                    _steuerschluessel13bId = value;
                    OnPropertyChanged("Steuerschluessel13bId");
                }
            }
        }

        protected internal void SetSteuerschluessel13b( Steuerschluessel value, bool raisePropertyChanged )
        {
            _steuerschluessel13b = value;
            if(value == null)
                _steuerschluessel13bId = 0;
            else
                _steuerschluessel13bId = value.Id;

            if (raisePropertyChanged)
		        OnPropertyChanged("Steuerschluessel13b");
        }
        
        bool _solmeRexLoaded = false;
        [System.ComponentModel.Browsable(false)]
        public bool SolmeRexLoaded
        {
            get{ return _solmeRexLoaded; }
            set { _solmeRexLoaded = value; }
        }

        long _solmeRexId = 0;
        public virtual long SolmeRexId
        {
            // The held SolmeRex's Id wins; otherwise the stored Id is returned.
            get{ return this.SolmeRex?.Id ?? _solmeRexId; }
            set
            {
                if(_solmeRexId == value) return;
                _solmeRexId = value;
                OnPropertyChanged("SolmeRexId");
                Changed = true;

                if( _solmeRex != null && _solmeRex.Id != value)
                {
                    // Clearing the cost centre sets SolmeRexId to 0 through the property before the
                    // requested Id is restored.
                    SolmeRex = null;
                    SolmeRexLoaded = false;
                    
                    _solmeRexId = value;
                    OnPropertyChanged("SolmeRexId");
                }
            }
        }

        /// <summary>
        /// This attaches a Kostenstelle without marking Changed or touching SolmeRexLoaded.
        /// </summary>
        protected internal void SetSolmeRex( Kostenstelle value, bool raisePropertyChanged )
        {
            _solmeRex = value;
            if(value == null)
                _solmeRexId = 0;
            else
                _solmeRexId = value.Id;

            if (raisePropertyChanged)
		        OnPropertyChanged("SolmeRex");
        }
        
        bool _kTrLoaded = false;
        [System.ComponentModel.Browsable(false)]
        public bool KTrLoaded
        {
            get{ return _kTrLoaded; }
            set { _kTrLoaded = value; }
        }

        long _kTrId = 0;
        public virtual long KTrId
        {
            // The held KTr's Id takes precedence over _kTrId.
            get{ return this.KTr?.Id ?? _kTrId; }
            set
            {
                if(_kTrId == value) return;
                _kTrId = value;
                OnPropertyChanged("KTrId");
                Changed = true;

                // A held KTr whose Id differs from the new value is dropped and KTrLoaded is
                // reset.
                if( _kTr != null && _kTr.Id != value)
                {
                    KTr = null;
                    KTrLoaded = false;
                    
                    _kTrId = value;
                    OnPropertyChanged("KTrId");
                }
            }
        }

        /// <summary>
        /// This writes _kTr and _kTrId together without marking Changed; the event is optional.
        /// </summary>
        protected internal void SetKTr( Kostenstelle value, bool raisePropertyChanged )
        {
            _kTr = value;
            if(value == null)
                _kTrId = 0;
            else
                _kTrId = value.Id;

            if (raisePropertyChanged)
		        OnPropertyChanged("KTr");
        }
        
        /// <summary>
        /// This overload passes true for the flag and no ignore predicate, so every listed property
        /// is compared.
        /// </summary>
        public static bool BaseObjectEquals (OrgaArtikelGruppeBase x, OrgaArtikelGruppeBase y)
        {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Checks run in order. The same instance, including both null, gives true before any
        /// property is read. Exactly one null gives false. Then every property must match unless
        /// ignoreProperty returns true for its name; for example, a predicate matching
        /// "Bezeichnung" compares everything except that.
        /// </summary>
        public static bool BaseObjectEquals (OrgaArtikelGruppeBase x, OrgaArtikelGruppeBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {                
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }

            if ((x == null) || (y == null))
                return false;

            // Each term parses as (ignoreProperty != null && ignoreProperty(name)) || x.P == y.P,
            // since && binds tighter than ||. Links are compared by Id, so a record holding only
            // stored Id 5 equals one holding a loaded object with Id 5. Strings use ordinal ==,
            // and the long? numbers use Object.Equals, so null equals null but not 0. Loaded
            // flags, Changed and ErstelltVonFirmaId are not compared.
            if (((ignoreProperty != null && ignoreProperty("Nummer") || x.Nummer == y.Nummer)
	    && (ignoreProperty != null && ignoreProperty("Bezeichnung") || x.Bezeichnung == y.Bezeichnung)
	    && (ignoreProperty != null && ignoreProperty("ErlKtoId") || x.ErlKtoId == y.ErlKtoId)
	    && (ignoreProperty != null && ignoreProperty("ErlKtoNr") || Object.Equals(x.ErlKtoNr, y.ErlKtoNr))
	    && (ignoreProperty != null && ignoreProperty("ErlKtoEGId") || x.ErlKtoEGId == y.ErlKtoEGId)
	    && (ignoreProperty != null && ignoreProperty("ErlKtoNrEG") || Object.Equals(x.ErlKtoNrEG, y.ErlKtoNrEG))
	    && (ignoreProperty != null && ignoreProperty("ErlKtoAuslandId") || x.ErlKtoAuslandId == y.ErlKtoAuslandId)
	    && (ignoreProperty != null && ignoreProperty("ErlKtoNrAusland") || Object.Equals(x.ErlKtoNrAusland, y.ErlKtoNrAusland))
	    && (ignoreProperty != null && ignoreProperty("ErlKto13bId") || x.ErlKto13bId == y.ErlKto13bId)
	    && (ignoreProperty != null && ignoreProperty("ErlKtoNr13b") || Object.Equals(x.ErlKtoNr13b, y.ErlKtoNr13b))
	    && (ignoreProperty != null && ignoreProperty("SteuerschluesselId") || x.SteuerschluesselId == y.SteuerschluesselId)
	    && (ignoreProperty != null && ignoreProperty("Steuerschluessel13bId") || x.Steuerschluessel13bId == y.Steuerschluessel13bId)
	    && (ignoreProperty != null && ignoreProperty("SolmeRexId") || x.SolmeRexId == y.SolmeRexId)
	    && (ignoreProperty != null && ignoreProperty("SolmeRexNr") || Object.Equals(x.SolmeRexNr, y.SolmeRexNr))
	    && (ignoreProperty != null && ignoreProperty("KTrId") || x.KTrId == y.KTrId)
	    && (ignoreProperty != null && ignoreProperty("KTrNr") || Object.Equals(x.KTrNr, y.KTrNr))))
                return true;
            else
                return false;
        }
        /// <summary>
        /// A record counts as global when ErstelltVonFirmaId is 0, the same no-link value the Id
        /// properties here use. Any other value makes IsGlobal false.
        /// </summary>
        public bool IsGlobal => ErstelltVonFirmaId == 0;
    }
}
