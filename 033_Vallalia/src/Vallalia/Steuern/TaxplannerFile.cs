/*
 * Records one DokBase file for a Mandant and a year, with a label, a Guid, a numeric SendedId and
 * a Hauptberechnung flag, as a change-tracked BaseObject. Setters store only changed values, set
 * Changed and raise PropertyChanged. The two references, File and Mandant, are each held as an
 * object plus an id: setting the object writes the id, and setting a diverging id drops the object
 * and clears its Loaded flag. SetFile and SetMandant fill both without marking the record changed.
 * BaseObjectEquals compares all seven properties and reads the references by id.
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
    [Serializable()]
    // Klasse für TaxplannerFiles
    public class TaxplannerFile : BaseObject{

        // Membervariable für File
        private DokBase _file = default(Vallalia.Kanzlei.DokBase);
        // Membervariable für Mandant
        private Mandant _mandant = default(DrariRia.Mandant);
        // Membervariable für Bezeichnung
        private string _bezeichnung = default(string);
        // Membervariable für Jahr
        private int _jahr = default(int);
        // Membervariable für FileGuid
        private Guid _fileGuid = default(Guid);
        // Membervariable für SendedId
        private long _sendedId = default(long);
        // Membervariable für Hauptberechnung
        private bool _hauptberechnung = default(bool);

        // normaler Konstruktor
        public TaxplannerFile(){
        }

        /// <summary>
        /// File carries no Required attribute; assigning it writes FileId from its Id, or 0 for
        /// null, before the File event is raised.
        /// </summary>
        [FullDisplayName("Taxplanner Berechnung")]
        [OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [OnReferrerDeletedAttribute(Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
        [DefaultValue(null)]
        public virtual DokBase File{
            get {return _file;}
            set{
                if((_file != value)){
                    _file = value;
                    Changed = true;
                    this.FileId = value == null ? 0 : value.Id;
                    OnPropertyChanged( new PropertyChangedEventArgs("File"));
                }
            }
        }
 
        /// <summary>
        /// Mandant carries no Required attribute here, so the setter accepts null and sets
        /// MandantId to 0.
        /// </summary>
        [OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Mandant Mandant{
            get {return _mandant;}
            set{
                if((_mandant != value)){
                    _mandant = value;
                    Changed = true;
                    this.MandantId = value == null ? 0 : value.Id;
                    OnPropertyChanged( new PropertyChangedEventArgs("Mandant"));
                }
            }
        }
 
        public virtual string Bezeichnung{
            get {return _bezeichnung;}
            set{
                if((_bezeichnung != value)){
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged( new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }
 
        /// <summary>
        /// Jahr starts at 0 until assigned; the setter applies no range check, so any int is
        /// stored.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int Jahr{
            get {return _jahr;}
            set{
                if((_jahr != value)){
                    _jahr = value;
                    Changed = true;
                    OnPropertyChanged( new PropertyChangedEventArgs("Jahr"));
                }
            }
        }
 
        /// <summary>
        /// Changes are detected with Guid equality, which compares the full value.
        /// </summary>
        public virtual Guid FileGuid{
            get {return _fileGuid;}
            set{
                if((_fileGuid != value)){
                    _fileGuid = value;
                    Changed = true;
                    OnPropertyChanged( new PropertyChangedEventArgs("FileGuid"));
                }
            }
        }
 
        /// <summary>
        /// SendedId is a plain long with the standard setter; this class does not derive it from
        /// FileId or FileGuid.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual long SendedId{
            get {return _sendedId;}
            set{
                if((_sendedId != value)){
                    _sendedId = value;
                    Changed = true;
                    OnPropertyChanged( new PropertyChangedEventArgs("SendedId"));
                }
            }
        }
 
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Hauptberechnung{
            get {return _hauptberechnung;}
            set{
                if((_hauptberechnung != value)){
                    _hauptberechnung = value;
                    Changed = true;
                    OnPropertyChanged( new PropertyChangedEventArgs("Hauptberechnung"));
                }
            }
        }
        #region File

        private System.Boolean _fileLoaded;
        [Browsable(false)]
        public System.Boolean FileLoaded{
            get { return _fileLoaded; }
            set { _fileLoaded = value; }
        }

        private System.Int64 _fileId;
        public virtual System.Int64 FileId
        {
            get 
            {
                if (File != null)
                    return File.Id;
                return this._fileId;
            }
            set
            {
                if (this._fileId != value)
                {
                    this._fileId = value;
                    this.OnPropertyChanged("FileId");
                    Changed = true;
                    // A FileId that differs from the held File's Id drops the File and clears
                    // FileLoaded. The nested File setter resets _fileId to 0, so the next line
                    // writes the requested id back. Example: with File.Id 12, setting FileId to 15
                    // leaves File null and FileId 15.
                    if (_file != null && _file.Id != value)
                    {
                        File = null;
                        this._fileLoaded = false;
                        this._fileId = value;
                        this.OnPropertyChanged("FileId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets File and FileId together without setting Changed or resetting FileLoaded; the File
        /// event is raised only on request.
        /// </summary>
        internal protected void SetFile(Vallalia.Kanzlei.DokBase value, System.Boolean raisePropertyChanged)
        {
            _file = value;
            if (value == null)
                _fileId = 0;
            else
                _fileId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("File");
        }
        #endregion File
        #region Mandant

        private System.Boolean _mandantLoaded;
        [Browsable(false)]
        public System.Boolean MandantLoaded{
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }

        private System.Int64 _mandantId;
        /// <summary>
        /// Behaves like FileId: the held Mandant's Id takes precedence in the getter, and a
        /// different id drops the Mandant, clears MandantLoaded and keeps the new number after the
        /// nested reset to 0.
        /// </summary>
        public virtual System.Int64 MandantId
        {
            get 
            {
                if (Mandant != null)
                    return Mandant.Id;
                return this._mandantId;
            }
            set
            {
                if (this._mandantId != value)
                {
                    this._mandantId = value;
                    this.OnPropertyChanged("MandantId");
                    Changed = true;
                    if (_mandant != null && _mandant.Id != value)
                    {
                        Mandant = null;
                        this._mandantLoaded = false;
                        this._mandantId = value;
                        this.OnPropertyChanged("MandantId");
                    }
                }
            }
        }

        /// <summary>
        /// Same as SetFile, for the Mandant reference: a null value leaves MandantId at 0, and
        /// Changed stays untouched.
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
        public static bool BaseObjectEquals(TaxplannerFile x, TaxplannerFile y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// All seven properties must match unless ignoreProperty returns true for the name. File
        /// and Mandant count as equal by FileId and MandantId, so a held object and a bare id with
        /// the same value match. FileLoaded and MandantLoaded are not compared. Example: n =&gt; n
        /// == "SendedId" lets two otherwise equal rows with SendedId 1 and 2 compare equal.
        /// </summary>
        public static bool BaseObjectEquals(TaxplannerFile x, TaxplannerFile y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (x == y) return true;
            if (x == null || y == null) return false;
            if (
               (ignoreProperty != null && ignoreProperty("FileId")) || (x.FileId == y.FileId)
              )
                if (
                   (ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId)
                  )
                    if (
                       (ignoreProperty != null && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung)
                      )
                        if (
                           (ignoreProperty != null && ignoreProperty("Jahr")) || (x.Jahr == y.Jahr)
                          )
                            if (
                               (ignoreProperty != null && ignoreProperty("FileGuid")) || (x.FileGuid == y.FileGuid)
                              )
                                if (
                                   (ignoreProperty != null && ignoreProperty("SendedId")) || (x.SendedId == y.SendedId)
                                  )
                                    if (
                                       (ignoreProperty != null && ignoreProperty("Hauptberechnung")) || (x.Hauptberechnung == y.Hauptberechnung)
                                      )
                                        return true;
            return false;
        }
    }
}
