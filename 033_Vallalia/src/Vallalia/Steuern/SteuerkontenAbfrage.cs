/*
 * Keeps the parameters of one tax account query as a change-tracked record tied to a Mandant, an
 * optional DokBase document and an optional Steuerpflicht. Every property setter stores a value
 * only when it differs from the current one, sets the inherited Changed flag and raises
 * PropertyChanged, so bound views and persistence see each edit. The three references are each
 * held twice, as an object and as a numeric Id that the setters keep in step, with a Loaded flag
 * per reference and Set methods that assign without marking the record changed. BaseObjectEquals
 * compares two instances field by field and reads the references through their Ids.
 */
using System;
using System.ComponentModel;
using Vallalia.Utility;
using Vallalia.Interfaces;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using DrariRia;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.Factories;
using Vallalia.AuthLib;
using Vallalia.ApplicationServices;
using System.DirectoryServices;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Each property below uses the same setter shape: compare with the stored field, assign, set
    /// Changed, then raise PropertyChanged under the property's own name. Assigning the current
    /// value again therefore neither marks the record changed nor raises an event.
    /// </summary>
    [Serializable()]
    // Klasse für SteuerkontenAbfrages
    public class SteuerkontenAbfrage : BaseObject, IDokumentContainer {

        // Membervariable für Mandant
        private Mandant _mandant = default(DrariRia.Mandant);
        // Membervariable für Dokument
        private DokBase _dokument = default(Vallalia.Kanzlei.DokBase);
        // Membervariable für Ordnungsbegriff
        private string _ordnungsbegriff = default(string);
        // Membervariable für AbfrageArt
        private SteuerkontoAbfrageArt _abfrageArt = default(SteuerkontoAbfrageArt);
        // Membervariable für AbfrageSteuerarten
        private SteuerkontoSteuerart _abfrageSteuerarten = default(SteuerkontoSteuerart);
        // Membervariable für AbfrageJahreClip
        private string _abfrageJahreClip = default(string);
        // Membervariable für AbfrageSteuerpflicht
        private Steuerpflicht _abfrageSteuerpflicht = default(Vallalia.Steuern.Steuerpflicht);
        // Membervariable für AbfrageWertstellung
        private DateTime _abfrageWertstellung = default(DateTime);
        // Membervariable für AbfrageWertstellungSpanne
        private SteuerkontoWertstellungSpanne _abfrageWertstellungSpanne = default(SteuerkontoWertstellungSpanne);
        // Membervariable für AbfrageSteuerartenZahlung
        private SteuerkontoSteuerart _abfrageSteuerartenZahlung = default(SteuerkontoSteuerart);
        // Membervariable für PortalId
        private long _portalId = default(long);
        // Membervariable für PoolAuftrag
        private bool _poolAuftrag = default(bool);
        // Membervariable für PoolErledigt
        private bool _poolErledigt = default(bool);

        // normaler Konstruktor
        public SteuerkontenAbfrage()
        {
        }

        #region Interface IDokumentContainer
        /// <summary>
        /// Explicit interface implementation: callers that see the object as IDokumentContainer get
        /// Dokument cast with as, so they receive null both when no document is set and when the
        /// stored DokBase is not a Vallalia.Kanzlei.Dokument.
        /// </summary>
        Vallalia.Kanzlei.Dokument IDokumentContainer.Dokument
        {
            get { return this.Dokument as Vallalia.Kanzlei.Dokument; }
        }
        #endregion

        /// <summary>
        /// Setting a new Mandant also writes MandantId from its Id, or 0 for null, before the
        /// Mandant event is raised, so listeners see the MandantId change first and the Id stays in
        /// step without a separate call.
        /// </summary>
        [Required(true)]
        [OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Mandant Mandant
        {
            get { return _mandant; }
            set
            {
                if ((_mandant != value))
                {
                    _mandant = value;
                    Changed = true;
                    this.MandantId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        
        /// <summary>
        /// Follows the Mandant pattern: the setter keeps DokumentId equal to the new document's Id,
        /// or 0 when cleared, and the interface property above reads the same field.
        /// </summary>
        [FullDisplayName("Steuerkontenabfrage")]
        [OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [OnReferrerDeletedAttribute(Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
        [DefaultValue(null)]
        public virtual DokBase Dokument
        {
            get { return _dokument; }
            set
            {
                if ((_dokument != value))
                {
                    _dokument = value;
                    Changed = true;
                    this.DokumentId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
                }
            }
        }

        
        /// <summary>
        /// String inequality compares contents, so assigning an equal string held in a different
        /// instance leaves Changed untouched and raises no event.
        /// </summary>
        public virtual string Ordnungsbegriff
        {
            get { return _ordnungsbegriff; }
            set
            {
                if ((_ordnungsbegriff != value))
                {
                    _ordnungsbegriff = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Ordnungsbegriff"));
                }
            }
        }

        
        public virtual SteuerkontoAbfrageArt AbfrageArt
        {
            get { return _abfrageArt; }
            set
            {
                if ((_abfrageArt != value))
                {
                    _abfrageArt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbfrageArt"));
                }
            }
        }

        
        public virtual SteuerkontoSteuerart AbfrageSteuerarten
        {
            get { return _abfrageSteuerarten; }
            set
            {
                if ((_abfrageSteuerarten != value))
                {
                    _abfrageSteuerarten = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbfrageSteuerarten"));
                }
            }
        }

        
        public virtual string AbfrageJahreClip
        {
            get { return _abfrageJahreClip; }
            set
            {
                if ((_abfrageJahreClip != value))
                {
                    _abfrageJahreClip = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbfrageJahreClip"));
                }
            }
        }

        
        /// <summary>
        /// Unlike Mandant this reference carries no Required attribute, so null is accepted and
        /// turns AbfrageSteuerpflichtId into 0 through the setter.
        /// </summary>
        [OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Steuerpflicht AbfrageSteuerpflicht
        {
            get { return _abfrageSteuerpflicht; }
            set
            {
                if ((_abfrageSteuerpflicht != value))
                {
                    _abfrageSteuerpflicht = value;
                    Changed = true;
                    this.AbfrageSteuerpflichtId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbfrageSteuerpflicht"));
                }
            }
        }

        
        /// <summary>
        /// Starts at DateTime.MinValue until assigned; the change check uses DateTime equality,
        /// which compares ticks only, so a value that differs only in Kind counts as unchanged.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime AbfrageWertstellung
        {
            get { return _abfrageWertstellung; }
            set
            {
                if ((_abfrageWertstellung != value))
                {
                    _abfrageWertstellung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbfrageWertstellung"));
                }
            }
        }

        
        public virtual SteuerkontoWertstellungSpanne AbfrageWertstellungSpanne
        {
            get { return _abfrageWertstellungSpanne; }
            set
            {
                if ((_abfrageWertstellungSpanne != value))
                {
                    _abfrageWertstellungSpanne = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbfrageWertstellungSpanne"));
                }
            }
        }

        
        public virtual SteuerkontoSteuerart AbfrageSteuerartenZahlung
        {
            get { return _abfrageSteuerartenZahlung; }
            set
            {
                if ((_abfrageSteuerartenZahlung != value))
                {
                    _abfrageSteuerartenZahlung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbfrageSteuerartenZahlung"));
                }
            }
        }

        
        [DisplayFormat("0.")]
        public virtual long PortalId
        {
            get { return _portalId; }
            set
            {
                if ((_portalId != value))
                {
                    _portalId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PortalId"));
                }
            }
        }

        
        /// <summary>
        /// PoolAuftrag and PoolErledigt are independent bools with the standard setter; nothing in
        /// this class sets one from the other.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool PoolAuftrag
        {
            get { return _poolAuftrag; }
            set
            {
                if ((_poolAuftrag != value))
                {
                    _poolAuftrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PoolAuftrag"));
                }
            }
        }

        
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool PoolErledigt
        {
            get { return _poolErledigt; }
            set
            {
                if ((_poolErledigt != value))
                {
                    _poolErledigt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PoolErledigt"));
                }
            }
        }
        #region Mandant

        /// <summary>
        /// Apart from this public setter, the class only ever writes false here, in the MandantId
        /// setter when the id stops matching the held object.
        /// </summary>
        private System.Boolean _mandantLoaded;
        [Browsable(false)]
        public System.Boolean MandantLoaded
        {
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }

        private System.Int64 _mandantId;
        public virtual System.Int64 MandantId
        {
            get
            {
                // The held object takes precedence over the stored number, so while Mandant is set
                // the getter returns Mandant.Id even if that Id has changed since _mandantId was
                // written.
                if (Mandant != null)
                    return Mandant.Id;
                return this._mandantId;
            }
            set
            {
                // The setter compares against the raw field, not the getter, so writing the id
                // that is already stored does nothing even when an object is held.
                if (this._mandantId != value)
                {
                    this._mandantId = value;
                    this.OnPropertyChanged("MandantId");
                    Changed = true;
                    // When a held Mandant has a different Id, the object is dropped and the Loaded
                    // flag cleared, so the number alone now identifies the Mandant. Example:
                    // Mandant.Id is 5 and MandantId is set to 7; _mandantId becomes 7, then
                    // Mandant = null runs the Mandant setter, which assigns MandantId = 0 and so
                    // resets _mandantId to 0.
                    if (_mandant != null && _mandant.Id != value)
                    {
                        Mandant = null;
                        this._mandantLoaded = false;
                        // Restores the requested id after the nested setter reset it to 0; without
                        // this the example above would end with MandantId 0 instead of 7. The
                        // event that follows reports the restored value.
                        this._mandantId = value;
                        this.OnPropertyChanged("MandantId");
                    }
                }
            }
        }

        /// <summary>
        /// Assigns the object and its id directly, bypassing the Mandant and MandantId setters:
        /// Changed is not set, MandantLoaded is untouched, and the Mandant event is raised only
        /// when raisePropertyChanged is true.
        /// </summary>
        internal protected void SetMandant(DrariRia.Mandant value, System.Boolean raisePropertyChanged)
        {
            _mandant = value;
            if (value == null)
                _mandantId = 0;
            else
                _mandantId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Mandant");
        }
        #endregion Mandant
        #region Dokument

        /// <summary>
        /// DokumentLoaded, DokumentId and SetDokument mirror the Mandant block: the getter prefers
        /// the held document's Id, a diverging id drops the document and clears this flag, and
        /// SetDokument assigns both without setting Changed.
        /// </summary>
        private System.Boolean _dokumentLoaded;
        [Browsable(false)]
        public System.Boolean DokumentLoaded
        {
            get { return _dokumentLoaded; }
            set { _dokumentLoaded = value; }
        }

        private System.Int64 _dokumentId;
        public virtual System.Int64 DokumentId
        {
            get
            {
                if (Dokument != null)
                    return Dokument.Id;
                return this._dokumentId;
            }
            set
            {
                if (this._dokumentId != value)
                {
                    this._dokumentId = value;
                    this.OnPropertyChanged("DokumentId");
                    Changed = true;
                    if (_dokument != null && _dokument.Id != value)
                    {
                        Dokument = null;
                        this._dokumentLoaded = false;
                        this._dokumentId = value;
                        this.OnPropertyChanged("DokumentId");
                    }
                }
            }
        }

        internal protected void SetDokument(Vallalia.Kanzlei.DokBase value, System.Boolean raisePropertyChanged)
        {
            _dokument = value;
            if (value == null)
                _dokumentId = 0;
            else
                _dokumentId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Dokument");
        }
        #endregion Dokument
        #region AbfrageSteuerpflicht

        private System.Boolean _abfrageSteuerpflichtLoaded;
        [Browsable(false)]
        public System.Boolean AbfrageSteuerpflichtLoaded
        {
            get { return _abfrageSteuerpflichtLoaded; }
            set { _abfrageSteuerpflichtLoaded = value; }
        }

        private System.Int64 _abfrageSteuerpflichtId;
        public virtual System.Int64 AbfrageSteuerpflichtId
        {
            get
            {
                if (AbfrageSteuerpflicht != null)
                    return AbfrageSteuerpflicht.Id;
                return this._abfrageSteuerpflichtId;
            }
            set
            {
                if (this._abfrageSteuerpflichtId != value)
                {
                    this._abfrageSteuerpflichtId = value;
                    this.OnPropertyChanged("AbfrageSteuerpflichtId");
                    Changed = true;
                    // Same drop-and-restore sequence as for MandantId: the nested
                    // AbfrageSteuerpflicht setter writes 0 into the id, and the following line
                    // writes the requested id back.
                    if (_abfrageSteuerpflicht != null && _abfrageSteuerpflicht.Id != value)
                    {
                        AbfrageSteuerpflicht = null;
                        this._abfrageSteuerpflichtLoaded = false;
                        this._abfrageSteuerpflichtId = value;
                        this.OnPropertyChanged("AbfrageSteuerpflichtId");
                    }
                }
            }
        }

        /// <summary>
        /// Passing null leaves the id at 0, the same result the property setter gives for null, but
        /// without setting Changed.
        /// </summary>
        internal protected void SetAbfrageSteuerpflicht(Steuerpflicht value, System.Boolean raisePropertyChanged)
        {
            _abfrageSteuerpflicht = value;
            if (value == null)
                _abfrageSteuerpflichtId = 0;
            else
                _abfrageSteuerpflichtId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("AbfrageSteuerpflicht");
        }
        #endregion AbfrageSteuerpflicht
        /// <summary>
        /// Compares every listed property, since it passes no ignore predicate.
        /// </summary>
        public static bool BaseObjectEquals(SteuerkontenAbfrage x, SteuerkontenAbfrage y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// The nested ifs act as one AND chain: a property counts as matching when ignoreProperty
        /// returns true for its name or the two values are equal, and the first mismatch falls
        /// through to return false. References are compared by MandantId, DokumentId and
        /// AbfrageSteuerpflichtId, so an instance holding a Mandant object with Id 5 equals one
        /// holding only the number 5. Selected and the Loaded flags are not compared, and a new
        /// property takes part only once it has its own clause here.
        /// </summary>
        public static bool BaseObjectEquals(SteuerkontenAbfrage x, SteuerkontenAbfrage y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            // The same instance returns true before any property is read; if only one argument is
            // null the result is false.
            if (x == y) return true;
            if (x == null || y == null) return false;
            // ignoreProperty receives the names exactly as written in these clauses; for example n
            // => n == "PortalId" skips only the PortalId comparison, so rows with PortalId 1 and 2
            // but otherwise equal values compare equal.
            if (
               (ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId)
              )
                if (
                   (ignoreProperty != null && ignoreProperty("DokumentId")) || (x.DokumentId == y.DokumentId)
                  )
                    if (
                       (ignoreProperty != null && ignoreProperty("Ordnungsbegriff")) || (x.Ordnungsbegriff == y.Ordnungsbegriff)
                      )
                        if (
                           (ignoreProperty != null && ignoreProperty("AbfrageArt")) || (x.AbfrageArt == y.AbfrageArt)
                          )
                            if (
                               (ignoreProperty != null && ignoreProperty("AbfrageSteuerarten")) || (x.AbfrageSteuerarten == y.AbfrageSteuerarten)
                              )
                                if (
                                   (ignoreProperty != null && ignoreProperty("AbfrageJahreClip")) || (x.AbfrageJahreClip == y.AbfrageJahreClip)
                                  )
                                    if (
                                       (ignoreProperty != null && ignoreProperty("AbfrageSteuerpflichtId")) || (x.AbfrageSteuerpflichtId == y.AbfrageSteuerpflichtId)
                                      )
                                        if (
                                           (ignoreProperty != null && ignoreProperty("AbfrageWertstellung")) || (x.AbfrageWertstellung == y.AbfrageWertstellung)
                                          )
                                            if (
                                               (ignoreProperty != null && ignoreProperty("AbfrageWertstellungSpanne")) || (x.AbfrageWertstellungSpanne == y.AbfrageWertstellungSpanne)
                                              )
                                                if (
                                                   (ignoreProperty != null && ignoreProperty("AbfrageSteuerartenZahlung")) || (x.AbfrageSteuerartenZahlung == y.AbfrageSteuerartenZahlung)
                                                  )
                                                    if (
                                                       (ignoreProperty != null && ignoreProperty("PortalId")) || (x.PortalId == y.PortalId)
                                                      )
                                                        if (
                                                           (ignoreProperty != null && ignoreProperty("PoolAuftrag")) || (x.PoolAuftrag == y.PoolAuftrag)
                                                          )
                                                            if (
                                                               (ignoreProperty != null && ignoreProperty("PoolErledigt")) || (x.PoolErledigt == y.PoolErledigt)
                                                              )
                                                                return true;
            return false;
        }
        #region Checkbox

        /// <summary>
        /// A plain selection flag without change tracking: it does not set Changed, raises no event
        /// and is not part of BaseObjectEquals.
        /// </summary>
        private bool m_Selected;
        public bool Selected
        {
            get { return m_Selected; }
            set { m_Selected = value; }
        }
        #endregion Checkbox
    }
}
