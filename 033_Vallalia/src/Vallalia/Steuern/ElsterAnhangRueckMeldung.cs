/*
 * Defines a serializable BaseObject entity that holds a required Mandant, optional references to
 * an ElsterEinspruch and a NachdigalBelegNachreichung, two DokBase documents for XML and PDF
 * content, and the required strings TransferTicket and Ordnungsbegriff. Each reference is stored
 * twice, as the loaded object and as a long id, and the setters keep the two in step: setting the
 * object updates the id, and setting a different id drops the loaded object. Public setters mark
 * the instance Changed and raise PropertyChanged, while the protected internal Set methods assign
 * object and id without touching Changed. BaseObjectEquals compares two instances through ids and
 * strings.
 */
using System;
using System.ComponentModel;


using Vallalia.ApplicationServices.Internal;

using Vallalia.AuthLib.Baseclasses;
using Vallalia.ComponentModel;
using DrariRia;
using Vallalia.Kanzlei;
using Vallalia.Utilities;

namespace Vallalia.Steuern
{
    [Serializable]
    public class ElsterAnhangRueckMeldung : BaseObject
    {
        public ElsterAnhangRueckMeldung()
        {
        }
        
        Mandant _mandant;
        [DisplayName("Mandant")]
        [RequiredAttribute(true)]
        
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        
        public virtual Mandant Mandant { get { return _mandant; } 
            // Comparison is by reference, so assigning a different object with the same Id still
            // counts as a change. The id goes through the MandantId property, which raises its own
            // event first. For example, replacing a Mandant with Id 3 by one with Id 5 raises
            // MandantId, then Mandant; if _mandantId already held 5, only Mandant is raised.
            set
            {
                if (!ReferenceEquals(_mandant,value))
                {
                    _mandant = value;
                    Changed = true;
            
                    // Null maps to id 0, so 0 is the value meaning no Mandant throughout this
                    // class.
                    MandantId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        ElsterEinspruch _einspruch;
        [DisplayName("Einspruch")]
        
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        
        public virtual ElsterEinspruch Einspruch { get { return _einspruch; } 
            // Same pattern as Mandant: a reference check, Changed, then EinspruchId through its
            // property, and then the Einspruch event.
            set
            {
                if (!ReferenceEquals(_einspruch,value))
                {
                    _einspruch = value;
                    Changed = true;
            
                    EinspruchId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Einspruch"));
                }
            }
        }

        NachdigalBelegNachreichung _nachdigal;
        [DisplayName("Belegnachreichung")]
        
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        
        public virtual NachdigalBelegNachreichung Nachdigal { get { return _nachdigal; } 
            // Same pattern as Mandant, keeping NachdigalId in step with the loaded object.
            set
            {
                if (!ReferenceEquals(_nachdigal,value))
                {
                    _nachdigal = value;
                    Changed = true;
            
                    NachdigalId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Nachdigal"));
                }
            }
        }

        string _transferTicket;
        [RequiredAttribute(true)]
        
        public virtual string TransferTicket { get { return _transferTicket; } 
            set
            {
                // String != compares by value, so assigning an equal string raises nothing and
                // leaves Changed alone; null and an empty string count as different.
                if (_transferTicket != value)
                {
                    _transferTicket = value;
                    Changed = true;
            
                    OnPropertyChanged(new PropertyChangedEventArgs("TransferTicket"));
                }
            }
        }

        DokBase _xmlInhalt;
        [Description("Inhalt des abgerufenen XML")]
        [DisplayName("XmlInhalt")]
        [FullDisplayName("Xml-Inhalt")]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [Vallalia.ComponentModel.OnReferrerDeletedAttribute(DeleteReferredAction.CascadeOrphaned)]
        [DefaultValue(null)]
        
        public virtual DokBase XmlInhalt { get { return _xmlInhalt; } 
            // Same pattern as Mandant; XmlInhaltId follows the assigned DokBase and becomes 0 for
            // null.
            set
            {
                if (!ReferenceEquals(_xmlInhalt,value))
                {
                    _xmlInhalt = value;
                    Changed = true;
            
                    XmlInhaltId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("XmlInhalt"));
                }
            }
        }

        DokBase _pdfContent;
        [DisplayName("PdfContent")]
        [FullDisplayName("Pdf-Content")]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [Vallalia.ComponentModel.OnReferrerDeletedAttribute(DeleteReferredAction.CascadeOrphaned)]
        [DefaultValue(null)]
        
        public virtual DokBase PdfContent { get { return _pdfContent; } 
            // Same pattern as Mandant; PdfContentId follows the assigned DokBase and becomes 0 for
            // null.
            set
            {
                if (!ReferenceEquals(_pdfContent,value))
                {
                    _pdfContent = value;
                    Changed = true;
            
                    PdfContentId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("PdfContent"));
                }
            }
        }

        string _ordnungsbegriff;
        [DisplayName("Ordnungsbegriff")]
        [RequiredAttribute(true)]
        
        public virtual string Ordnungsbegriff { get { return _ordnungsbegriff; } 
            set
            {
                if (_ordnungsbegriff != value)
                {
                    _ordnungsbegriff = value;
                    Changed = true;
            
                    OnPropertyChanged(new PropertyChangedEventArgs("Ordnungsbegriff"));
                }
            }
        }

        /// <summary>
        /// A plain flag with no side effects. In this class only the MandantId setter writes it,
        /// setting it to false when a mismatched Mandant is dropped; SetMandant leaves it
        /// unchanged.
        /// </summary>
        bool _mandantLoaded;
        [Browsable(false)]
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
        /// Used as the id only while no Mandant object is loaded; the Mandant setter and SetMandant
        /// write 0 for null.
        /// </summary>
        long _mandantId;
        public virtual long MandantId
        {
            // A loaded Mandant's Id takes precedence over _mandantId.
            get { return Mandant != null ? Mandant.Id : _mandantId; }
            set { if (_mandantId != value)
                  {
                       _mandantId = value;
                       OnPropertyChanged("MandantId");
                       Changed = true;
                       // Runs only when a loaded Mandant has a different Id. Trace: with a Mandant
                       // of Id 5 loaded and MandantId set to 7, _mandantId becomes 7. Mandant =
                       // null then re-enters this setter with 0 and sets _mandantId to 0. The next
                       // lines restore 7, clear the loaded flag and raise MandantId again. The
                       // resulting events are MandantId, MandantId, Mandant, MandantId.
                       if (_mandant != null && _mandant.Id != value)
                       {
                           Mandant = null;
                           _mandantLoaded = false;
                           _mandantId = value;
                           OnPropertyChanged("MandantId");
                       }
                   }
            }
        }
	
       /// <summary>
       /// Assigns object and id directly, skipping the equality check, Changed, the MandantId event
       /// and the loaded flag. Mandant is raised only when raisePropertyChanged is true.
       /// </summary>
       protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
       {
           _mandant = value;
           if (value == null)
           {
               _mandantId = 0;
           }
           else
           {
               _mandantId = value.Id;
           }

           if (raisePropertyChanged)
               OnPropertyChanged("Mandant");
       }

        bool _einspruchLoaded;
        [Browsable(false)]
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
	
        long _einspruchId;
        public virtual long EinspruchId
        {
            // Same precedence as MandantId: a loaded Einspruch's Id wins over the stored field.
            get { return Einspruch != null ? Einspruch.Id : _einspruchId; }
            set { if (_einspruchId != value)
                  {
                       _einspruchId = value;
                       OnPropertyChanged("EinspruchId");
                       Changed = true;
                       // As in MandantId, clearing Einspruch through its setter re-enters this
                       // setter with 0, so the requested id must be written again afterwards.
                       if (_einspruch != null && _einspruch.Id != value)
                       {
                           Einspruch = null;
                           _einspruchLoaded = false;
                           _einspruchId = value;
                           OnPropertyChanged("EinspruchId");
                       }
                   }
            }
        }
	
       /// <summary>
       /// Like SetMandant: it does not set Changed or EinspruchLoaded and raises no EinspruchId
       /// event.
       /// </summary>
       protected internal void SetEinspruch(ElsterEinspruch value, bool raisePropertyChanged)
       {
           _einspruch = value;
           if (value == null)
           {
               _einspruchId = 0;
           }
           else
           {
               _einspruchId = value.Id;
           }

           if (raisePropertyChanged)
               OnPropertyChanged("Einspruch");
       }

        bool _nachdigalLoaded;
        [Browsable(false)]
        public bool NachdigalLoaded
        {
            get 
            { 
                return _nachdigalLoaded; 
            }
            set
            {
                _nachdigalLoaded = value;
                
            }
        }
	
        long _nachdigalId;
        public virtual long NachdigalId
        {
            get { return Nachdigal != null ? Nachdigal.Id : _nachdigalId; }
            set { if (_nachdigalId != value)
                  {
                       _nachdigalId = value;
                       OnPropertyChanged("NachdigalId");
                       Changed = true;
                       // Same drop-and-restore sequence as MandantId, for the Nachdigal reference.
                       if (_nachdigal != null && _nachdigal.Id != value)
                       {
                           Nachdigal = null;
                           _nachdigalLoaded = false;
                           _nachdigalId = value;
                           OnPropertyChanged("NachdigalId");
                       }
                   }
            }
        }
	
       /// <summary>
       /// Like SetMandant, applied to Nachdigal.
       /// </summary>
       protected internal void SetNachdigal(NachdigalBelegNachreichung value, bool raisePropertyChanged)
       {
           _nachdigal = value;
           if (value == null)
           {
               _nachdigalId = 0;
           }
           else
           {
               _nachdigalId = value.Id;
           }

           if (raisePropertyChanged)
               OnPropertyChanged("Nachdigal");
       }

        bool _xmlInhaltLoaded;
        [Browsable(false)]
        public bool XmlInhaltLoaded
        {
            get 
            { 
                return _xmlInhaltLoaded; 
            }
            set
            {
                _xmlInhaltLoaded = value;
                
            }
        }
	
        long _xmlInhaltId;
        public virtual long XmlInhaltId
        {
            get { return XmlInhalt != null ? XmlInhalt.Id : _xmlInhaltId; }
            set { if (_xmlInhaltId != value)
                  {
                       _xmlInhaltId = value;
                       OnPropertyChanged("XmlInhaltId");
                       Changed = true;
                       // Same drop-and-restore sequence as MandantId; XmlInhaltLoaded is reset to
                       // false.
                       if (_xmlInhalt != null && _xmlInhalt.Id != value)
                       {
                           XmlInhalt = null;
                           _xmlInhaltLoaded = false;
                           _xmlInhaltId = value;
                           OnPropertyChanged("XmlInhaltId");
                       }
                   }
            }
        }
	
       /// <summary>
       /// Like SetMandant, applied to the XML document.
       /// </summary>
       protected internal void SetXmlInhalt(DokBase value, bool raisePropertyChanged)
       {
           _xmlInhalt = value;
           if (value == null)
           {
               _xmlInhaltId = 0;
           }
           else
           {
               _xmlInhaltId = value.Id;
           }

           if (raisePropertyChanged)
               OnPropertyChanged("XmlInhalt");
       }

        bool _pdfContentLoaded;
        [Browsable(false)]
        public bool PdfContentLoaded
        {
            get 
            { 
                return _pdfContentLoaded; 
            }
            set
            {
                _pdfContentLoaded = value;
                
            }
        }
	
        long _pdfContentId;
        public virtual long PdfContentId
        {
            get { return PdfContent != null ? PdfContent.Id : _pdfContentId; }
            set { if (_pdfContentId != value)
                  {
                       _pdfContentId = value;
                       OnPropertyChanged("PdfContentId");
                       Changed = true;
                       // Same drop-and-restore sequence as MandantId, for the PDF document.
                       if (_pdfContent != null && _pdfContent.Id != value)
                       {
                           PdfContent = null;
                           _pdfContentLoaded = false;
                           _pdfContentId = value;
                           OnPropertyChanged("PdfContentId");
                       }
                   }
            }
        }
	
       /// <summary>
       /// Like SetMandant, applied to the PDF document.
       /// </summary>
       protected internal void SetPdfContent(DokBase value, bool raisePropertyChanged)
       {
           _pdfContent = value;
           if (value == null)
           {
               _pdfContentId = 0;
           }
           else
           {
               _pdfContentId = value.Id;
           }

           if (raisePropertyChanged)
               OnPropertyChanged("PdfContent");
       }


        /// <summary>
        /// Compares all seven properties by calling the full overload with
        /// treatNullAndEmptyArrayAsEqual set to true and no ignored properties.
        /// </summary>
        public static bool BaseObjectEquals(ElsterAnhangRueckMeldung x, ElsterAnhangRueckMeldung y)
        {
            return BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// References are compared through their id properties, so a loaded object and a bare id
        /// with the same value count as equal. Strings compare by value, so null and an empty
        /// string differ. The method returns at the first mismatch. ignoreProperty receives each
        /// property name, and returning true skips that check; for example, n =&gt; n ==
        /// "TransferTicket" lets instances differing only there compare equal.
        /// </summary>
        public static bool BaseObjectEquals(ElsterAnhangRueckMeldung x, ElsterAnhangRueckMeldung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) 
        {
			// The first check accepts the same instance; the next two make one null and one
			// non-null argument compare unequal.
			if (x == y) return true;
			if (x == null) return false;
			if (y == null) return false;
            	
	        if ((ignoreProperty == null || !ignoreProperty("MandantId")) && x.MandantId != y.MandantId) return false;
	        if ((ignoreProperty == null || !ignoreProperty("EinspruchId")) && x.EinspruchId != y.EinspruchId) return false;
	        if ((ignoreProperty == null || !ignoreProperty("NachdigalId")) && x.NachdigalId != y.NachdigalId) return false;
	        if ((ignoreProperty == null || !ignoreProperty("TransferTicket")) && x.TransferTicket != y.TransferTicket) return false;
	        if ((ignoreProperty == null || !ignoreProperty("XmlInhaltId")) && x.XmlInhaltId != y.XmlInhaltId) return false;
	        if ((ignoreProperty == null || !ignoreProperty("PdfContentId")) && x.PdfContentId != y.PdfContentId) return false;
	        if ((ignoreProperty == null || !ignoreProperty("Ordnungsbegriff")) && x.Ordnungsbegriff != y.Ordnungsbegriff) return false;
			
			return true;
        }
	}
}
