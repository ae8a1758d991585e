/*
 * Links one document to one objection record and pairs each reference with a numeric Id property
 * in the same way as the parent record. Setting a reference sets Changed, raises PropertyChanged
 * and writes the matching Id. Setting an Id that differs from the loaded object's Id drops that
 * object. FileName and FileCaption are plain values outside change tracking and equality. The
 * class also declares the size, count, caption-length and extension limits for attachments.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using DrariRia;

namespace Vallalia.Steuern
{
    [Serializable]
    public class ElsterEinspruchAnhang : BaseObject
    {
        private DokBase _dokument;
        private ElsterEinspruch _einspruch;

        /// <summary>
        /// 10485760 is 10 × 1024 × 1024. Setting Dokument, FileName or FileCaption does not test
        /// this value or the other limits declared below.
        /// </summary>
        public const long MaxDokSize = 10485760;
        
        public const int MaxLengthAnhangCaption = 50;
        
        public const string ValidExtension = ".pdf";
        
        public const int MaxCountDoc = 20;
        
        /// <summary>
        /// Neither fileName nor fileCaption sets Changed, raises PropertyChanged or takes part in
        /// BaseObjectEquals.
        /// </summary>
        private string fileName;

        /// <summary>
        /// Assigning a document writes DokumentId from its Id, or 0 for null; the DokumentId setter
        /// then sees matching Ids and leaves the object in place.
        /// </summary>
        [FullDisplayName("Einspruch-Dokument")]
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        [DefaultValue(null)]
        public virtual DokBase Dokument
        {
            get
            {
                return _dokument ;
            }
            set
            {
                if (_dokument != value) 
                {
                    _dokument = value;
                    Changed = true;
                    DokumentId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
                }
            }
        }
        
        /// <summary>
        /// ElsterEinspruch.AddAnhang sets this back reference; assigning it also writes
        /// EinspruchId.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual ElsterEinspruch Einspruch
        {
            get
            {
                return _einspruch ;
            }
            set
            {
                if (_einspruch != value) 
                {
                    _einspruch = value;
                    Changed = true;
                    EinspruchId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Einspruch"));
                }
            }
        }
        
            /// <summary>
            /// Only the DokumentId setter clears this flag, when it drops a document whose Id no
            /// longer matches.
            /// </summary>
            private bool _dokumentLoaded ;
            [System.ComponentModel.Browsable(false)]
            public bool DokumentLoaded 
            {
                get 
                {
                    return _dokumentLoaded;
                }
                set 
                {
                    _dokumentLoaded = value;
                }
            }
            
            
            /// <summary>
            /// The getter returns the loaded document's Id when present and otherwise the stored
            /// Id.
            /// </summary>
            private long _dokumentId ;
            public virtual long DokumentId {
                get {
                    if (this.Dokument != null)
                        return this.Dokument.Id;
                    return _dokumentId;
                }
                set 
                {
                    if (_dokumentId != value) 
                    {
                        _dokumentId = value;
                        OnPropertyChanged("DokumentId");
                        this.Changed = true;
                        // Clearing Dokument re-enters this setter with 0, so _dokumentId is
                        // written back to the requested value afterwards.
                        if(this._dokument != null && this._dokument.Id != value)
                        {
                            this.Dokument = null;
                            this._dokumentLoaded = false;
                            this._dokumentId = value;
                            OnPropertyChanged("DokumentId");
                        }
                    }
                }
        
            }
            
            /// <summary>
            /// Sets the document and its Id without setting Changed or touching DokumentLoaded, and
            /// raises "Dokument" only on request.
            /// </summary>
            protected internal void SetDokument (DokBase value, bool raisePropertyChanged) 
            {	
                 this._dokument = value;
                 if (value == null)
                     _dokumentId = 0;
                 else
                     _dokumentId = value.Id;
                 if(raisePropertyChanged)
                    OnPropertyChanged("Dokument");
            }
        
            /// <summary>
            /// EinspruchLoaded, EinspruchId and SetEinspruch follow the same pattern for the parent
            /// record.
            /// </summary>
            private bool _einspruchLoaded ;
            [System.ComponentModel.Browsable(false)]
            public bool EinspruchLoaded 
            {
                get 
                {
                    return _einspruchLoaded;
                }
                set 
                {
                    _einspruchLoaded = value;
                }
            }
            
            
            private long _einspruchId ;
            public virtual long EinspruchId {
                get {
                    if (this.Einspruch != null)
                        return this.Einspruch.Id;
                    return _einspruchId;
                }
                set 
                {
                    if (_einspruchId != value) 
                    {
                        _einspruchId = value;
                        OnPropertyChanged("EinspruchId");
                        this.Changed = true;
                        // Example: the loaded parent has Id 3 and EinspruchId is set to 8.
                        // Einspruch = null resets the Id to 0, and the next lines restore it to 8.
                        if(this._einspruch != null && this._einspruch.Id != value)
                        {
                            this.Einspruch = null;
                            this._einspruchLoaded = false;
                            this._einspruchId = value;
                            OnPropertyChanged("EinspruchId");
                        }
                    }
                }
        
            }
            
            protected internal void SetEinspruch (ElsterEinspruch value, bool raisePropertyChanged) 
            {	
                 this._einspruch = value;
                 if (value == null)
                     _einspruchId = 0;
                 else
                     _einspruchId = value.Id;
                 if(raisePropertyChanged)
                    OnPropertyChanged("Einspruch");
            }
        
        public static bool BaseObjectEquals(ElsterEinspruchAnhang x, ElsterEinspruchAnhang y) 
        {
            return  ElsterEinspruchAnhang.BaseObjectEquals(x, y, true);
        }
        
        /// <summary>
        /// Two attachments are equal when they refer to the same document Id and the same parent
        /// Id, unless ignoreProperty excludes either of those names. File name and caption are not
        /// compared.
        /// </summary>
        public static bool BaseObjectEquals(ElsterEinspruchAnhang x, ElsterEinspruchAnhang y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) 
        {
            if (x == y) return true;
            if (x == null || y == null) return false;
            if ((ignoreProperty != null && ignoreProperty("DokumentId")) || x.DokumentId == y.DokumentId)
            {
            	if ((ignoreProperty != null && ignoreProperty("EinspruchId")) || x.EinspruchId == y.EinspruchId)
            	{
            		return true;
            	}
            }
            return false;
        }
        
        public string FileName 
        {
            get
            {
                return fileName ;
            }
            set
            {
                fileName = value;
            }
        }
        
        private string fileCaption;
        public string FileCaption 
        {
            get
            {
                return fileCaption ;
            }
            set
            {
                fileCaption = value;
            }
        }
        
    
    }
}
