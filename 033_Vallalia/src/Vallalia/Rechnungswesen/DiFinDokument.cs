#pragma warning disable 1591
#pragma warning disable 169
using System;
using System.ComponentModel;

using DC = Vallalia.ComponentModel;
using Vallalia.OR.Queries;
using Vallalia.OR.PersistenceServices;
using Vallalia.OR.PersistenceServices.Converters;

using Vallalia.Rechnungswesen;
using Vallalia.Kanzlei;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Die Klasse stellt den jeweilig Möglichen Zweck eines angehängten Dokuments 
    /// in einer DiFin Datenübermittlung dar.
    /// </summary>
    [DC.DokumentActivatorAttribute("Vallalia.Jahresabschluss.AbschlussPro.DiFinDokumentActivator, Vallalia.Jahresabschluss, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]
    [Serializable]
    public class DiFinDokument : BaseObject
    {
        /// <summary>
        /// Konstruktor zum initialisieren eines neuen Objekts
        /// </summary>
        public DiFinDokument()
        {
        }

        /// <summary>
        /// Der DiFin-Versand zu dieser Zuordnung
        /// </summary>
        [DC.Required(true)]
        [DC.OnReferredDeleted(DC.DeleteReferrerAction.Cascade)]        
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.DiFinVersand Versand
        {
            // Returns the loaded reference only. VersandId can hold a key while this is null.
            get { return _versand; }
            set
            {
                // Reference comparison: a different instance of the same shipment still counts as
                // a change.
                if (ReferenceEquals(_versand, value)) return;

                // The field is set before the VersandId sync. Otherwise the VersandId setter would
                // clear the reference just assigned.
                _versand = value;
                Changed = true;
                // Null maps to key 0.
                VersandId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("Versand"));
            }
        }
        private Vallalia.Rechnungswesen.DiFinVersand _versand;

        /// <summary>
        /// Das Dokument, das der DiFin-Datenübermittlung beigefügt werden soll
        /// </summary>
        [DC.FullDisplayName("DiFin Sendung")]
        [DC.Required(true)]
        [DC.OnReferredDeleted(DC.DeleteReferrerAction.Cascade)]
        [DC.OnReferrerDeleted(DC.DeleteReferredAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.DokBase Dokument
        {
            // Returns the loaded reference only. DokumentId can hold a key while this is null.
            get { return _dokument; }
            set
            {
                // Cascade applies both ways here: deleting the document deletes this link, and
                // deleting the link deletes the document.
                if (ReferenceEquals(_dokument, value)) return;

                // The field is set first, so the DokumentId sync sees matching Ids and keeps the
                // reference.
                _dokument = value;
                Changed = true;
                DokumentId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
            }
        }
        private Vallalia.Kanzlei.DokBase _dokument;

        /// <summary>
        /// Der Zweck als Auswahl der möglichen Zwecke, den das Dokument im Rahmen der Sendung erfüllen soll
        /// </summary>        
        public virtual Vallalia.DiFinDokumentTypes DokumentTyp
        {
            get { return _dokumentTyp; }
            set
            {
                // Enum compare on the underlying value.
                if (_dokumentTyp == value) return;

                _dokumentTyp = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("DokumentTyp"));
            }
        }
        private DiFinDokumentTypes _dokumentTyp;

        /// <summary>
        /// Die tatsächlich im Header des Anhanges angegebene ID des Anhangs 
        /// wenn diese nicht von der Datei abweicht
        /// </summary>        
        public virtual string AnhangIdentifikation
        {
            get { return _anhangIdentifikation; }
            set
            {
                // Ordinal compare: null and "" differ and count as a change.
                if (_anhangIdentifikation == value) return;

                _anhangIdentifikation = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("AnhangIdentifikation"));
            }
        }
        private string _anhangIdentifikation;

        /// <summary>
        /// Identifikation des Mimetype des Anhangs, sofern dieser vor der Übermittlung 
        /// bereits in der Datenstruktur vorher hinterlegt wurde (z.B. DFÜ der EÜR)
        /// </summary>        
        public virtual string AnhangMimetype
        {
            get { return _anhangMimetype; }
            set
            {
                if (_anhangMimetype == value) return;

                _anhangMimetype = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("AnhangMimetype"));
            }
        }
        private string _anhangMimetype;

        /// <summary>
        /// must be public - but should only be used by the framework (not to load stuff)
        /// </summary>    
        [Browsable(false)]
        public bool VersandLoaded
        {
            // Raw flag: no change event and Changed is not touched.
            get { return _versandLoaded; }
            set { _versandLoaded = value; }
        }
        private bool _versandLoaded;

        /// <summary>
        /// pseudoprops which shadow the references
        /// </summary>
        public virtual long VersandId
        {
            // A loaded reference's Id wins over the stored key.
            get { return Versand != null ? Versand.Id : _versandId; }
            set
            {
                // Compares against the stored field, not the getter.
                if (_versandId == value) return;

                _versandId = value;
                this.OnPropertyChanged("VersandId");
                this.Changed = true;
                if (_versand != null)
                {
                    // A stale loaded shipment is dropped. The Versand setter then zeroes
                    // _versandId through VersandId = 0.
                    if (_versand.Id != value)
                    {
                        this.Versand = null;
                        this._versandLoaded = false;
                        // Restores the requested key after that zeroing, and the event is raised
                        // again with the final value.
                        this._versandId = value;
                        this.OnPropertyChanged("VersandId");
                    }
                }
            }
        }

        /// <summary>
        /// must be internal - is only to be callable by the persistence API
        /// </summary>
        protected internal void SetVersand(Vallalia.Rechnungswesen.DiFinVersand value, bool raisePropertyChanged)
        {
            // Persistence-side assignment: no Changed flag, no VersandId event and VersandLoaded
            // is left unchanged.
            this._versand = value;
            if (value == null)
            {
                this._versandId = 0;
            }
            else
            {
                this._versandId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Versand");
            }
        }

        private long _versandId;

        /// <summary>
        /// must be public - but should only be used by the framework (not to load stuff)
        /// </summary>    
        [Browsable(false)]
        public bool DokumentLoaded
        {
            get { return _dokumentLoaded; }
            set { _dokumentLoaded = value; }
        }
        private bool _dokumentLoaded;

        /// <summary>
        /// pseudoprops which shadow the references
        /// </summary>
        public virtual long DokumentId
        {
            // A loaded reference's Id wins over the stored key.
            get { return Dokument != null ? Dokument.Id : _dokumentId; }
            set
            {
                if (_dokumentId == value) return;

                _dokumentId = value;
                this.OnPropertyChanged("DokumentId");
                this.Changed = true;
                if (_dokument != null)
                {
                    // Same drop, zero and restore sequence as VersandId.
                    if (_dokument.Id != value)
                    {
                        this.Dokument = null;
                        this._dokumentLoaded = false;
                        this._dokumentId = value;
                        this.OnPropertyChanged("DokumentId");
                    }
                }
            }
        }

        /// <summary>
        /// must be internal - is only to be callable by the persistence API
        /// </summary>
        protected internal void SetDokument(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
        {
            // Persistence-side assignment: no Changed flag and no key event.
            this._dokument = value;
            if (value == null)
            {
                this._dokumentId = 0;
            }
            else
            {
                this._dokumentId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Dokument");
            }
        }

        private long _dokumentId;
        #region BaseObjectEQuals

        /// <summary>
        /// BaseObjectEquals()
        /// 
        /// Do not use != oder == to compare BaseObject classes, use the function BaseObjectEquals
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool BaseObjectEquals(Vallalia.Rechnungswesen.DiFinDokument x, Vallalia.Rechnungswesen.DiFinDokument y)
        {
            // Compares every listed property, with none ignored.
            return  BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// BaseObjectEquals()
        /// 
        /// Do not use != oder == to compare BaseObject classes, use the function BaseObjectEquals
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="treatNullAndEmptyArrayAsEqual"></param>
        /// <param name="ignoreProperty">any override method can give a function that will be invoked each time a property is compared. 
        /// If the function returns true the property will be ignored in the comparison. 
        /// Using this parameter, you can select specific properties that you wish to be ignored in the comparison.
        /// For instance if you with to ignore all properties that are oracle reserved words you can define it like that:
        /// 
        /// BaseObjectEquals(Object1, Object2, true, (p) => p == "OPTION" || p == " RETURN" || p == "RAW");
        /// </param>
        /// <returns></returns>
        public static bool BaseObjectEquals(Vallalia.Rechnungswesen.DiFinDokument x, Vallalia.Rechnungswesen.DiFinDokument y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y)) { return true; }
            if (x == null || y == null) { return false; }

            // References are compared by key, so loaded and unloaded records with the same keys
            // are equal. Ordinal string compare. The predicate is asked only until the first
            // mismatch.
            if ((ignoreProperty != null && ignoreProperty(nameof(DiFinDokument.VersandId))) || ((x.VersandId == y.VersandId)))          
                if ((ignoreProperty != null && ignoreProperty(nameof(DiFinDokument.DokumentId))) || ((x.DokumentId == y.DokumentId)))          
                    if ((ignoreProperty != null && ignoreProperty(nameof(DiFinDokument.DokumentTyp))) || ((x.DokumentTyp == y.DokumentTyp)))          
                        if ((ignoreProperty != null && ignoreProperty(nameof(DiFinDokument.AnhangIdentifikation))) || ((x.AnhangIdentifikation == y.AnhangIdentifikation)))          
                            if ((ignoreProperty != null && ignoreProperty(nameof(DiFinDokument.AnhangMimetype))) || ((x.AnhangMimetype == y.AnhangMimetype)))          
                                return true;



            // Reached on the first property that differs and is not ignored.
            return false;
        }
        #endregion

    }
}
#pragma warning restore 169
#pragma warning restore 1591
