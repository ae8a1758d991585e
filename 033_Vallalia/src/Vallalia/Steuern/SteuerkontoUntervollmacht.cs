/*
 * Holds a record linked to a required Hauptberater, with Name, Vorname, Firmenname, Geburtsdatum
 * and Kartennummer, as a change-tracked BaseObject. The setters store only changed values, set
 * Changed and raise PropertyChanged. The Hauptberater reference is kept both as an object and as
 * HauptberaterId, and SetHauptberater assigns both without marking the record changed.
 * BaseObjectEquals compares the six fields, the reference by its id, and Selected reads as false
 * once the object is Geloescht.
 */
using System;
using System.ComponentModel;
using Vallalia.Utility;
using Vallalia.Interfaces;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using DrariRia;
using Vallalia.Accounting;
using Vallalia.Bestellung;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.Factories;
using Vallalia.AuthLib;
using Vallalia.ApplicationServices;
using System.DirectoryServices;

namespace Vallalia.Steuern
{
    [Serializable()]
    // Klasse für SteuerkontoUntervollmachts
    public class SteuerkontoUntervollmacht : BaseObject{

        // Membervariable für Hauptberater
        private BeraterdatenBase _hauptberater = default(DrariRia.BeraterdatenBase);
        // Membervariable für Name
        private string _name = default(string);
        // Membervariable für Vorname
        private string _vorname = default(string);
        // Membervariable für Firmenname
        private string _firmenname = default(string);
        // Membervariable für Geburtsdatum
        private DateTime _geburtsdatum = default(DateTime);
        // Membervariable für Kartennummer
        private string _kartennummer = default(string);

        // normaler Konstruktor
        public SteuerkontoUntervollmacht(){
        }

        /// <summary>
        /// Assigning a Hauptberater writes HauptberaterId from its Id, or 0 for null, before the
        /// Hauptberater event is raised.
        /// </summary>
        [Required(true)]
        [OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual BeraterdatenBase Hauptberater{
            get {return _hauptberater;}
            set{
                if((_hauptberater != value)){
                    _hauptberater = value;
                    Changed = true;
                    this.HauptberaterId = value == null ? 0 : value.Id;
                    OnPropertyChanged( new PropertyChangedEventArgs("Hauptberater"));
                }
            }
        }
 
        /// <summary>
        /// Name and Kartennummer carry Required, while Vorname and Firmenname do not; the setters
        /// themselves accept null for all four strings.
        /// </summary>
        [Required(true)]
        public virtual string Name{
            get {return _name;}
            set{
                if((_name != value)){
                    _name = value;
                    Changed = true;
                    OnPropertyChanged( new PropertyChangedEventArgs("Name"));
                }
            }
        }
 
        public virtual string Vorname{
            get {return _vorname;}
            set{
                if((_vorname != value)){
                    _vorname = value;
                    Changed = true;
                    OnPropertyChanged( new PropertyChangedEventArgs("Vorname"));
                }
            }
        }
 
        public virtual string Firmenname{
            get {return _firmenname;}
            set{
                if((_firmenname != value)){
                    _firmenname = value;
                    Changed = true;
                    OnPropertyChanged( new PropertyChangedEventArgs("Firmenname"));
                }
            }
        }
 
        /// <summary>
        /// Starts at DateTime.MinValue until assigned; the change check compares ticks only.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Geburtsdatum{
            get {return _geburtsdatum;}
            set{
                if((_geburtsdatum != value)){
                    _geburtsdatum = value;
                    Changed = true;
                    OnPropertyChanged( new PropertyChangedEventArgs("Geburtsdatum"));
                }
            }
        }
 
        [Required(true)]
        public virtual string Kartennummer{
            get {return _kartennummer;}
            set{
                if((_kartennummer != value)){
                    _kartennummer = value;
                    Changed = true;
                    OnPropertyChanged( new PropertyChangedEventArgs("Kartennummer"));
                }
            }
        }
        #region Hauptberater

        private System.Boolean _hauptberaterLoaded;
        [Browsable(false)]
        public System.Boolean HauptberaterLoaded{
            get { return _hauptberaterLoaded; }
            set { _hauptberaterLoaded = value; }
        }

        private System.Int64 _hauptberaterId;
        public virtual System.Int64 HauptberaterId
        {
            get 
            {
                if (Hauptberater != null)
                    return Hauptberater.Id;
                return this._hauptberaterId;
            }
            set
            {
                if (this._hauptberaterId != value)
                {
                    this._hauptberaterId = value;
                    this.OnPropertyChanged("HauptberaterId");
                    Changed = true;
                    // A different id while a Hauptberater object is held drops the object and
                    // clears HauptberaterLoaded. The nested Hauptberater setter resets the field
                    // to 0, so the next line writes the requested id back. Example: with object Id
                    // 3, setting the id to 9 ends with no object and HauptberaterId 9.
                    if (_hauptberater != null && _hauptberater.Id != value)
                    {
                        Hauptberater = null;
                        this._hauptberaterLoaded = false;
                        this._hauptberaterId = value;
                        this.OnPropertyChanged("HauptberaterId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the object and the id together without Changed, without the id cascade and without
        /// touching HauptberaterLoaded; the Hauptberater event is raised only on request.
        /// </summary>
        internal protected void SetHauptberater(DrariRia.BeraterdatenBase value, System.Boolean raisePropertyChanged)
        {
            _hauptberater = value;
            if (value == null)
                _hauptberaterId = 0;
            else
                _hauptberaterId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Hauptberater");
        }
        #endregion Hauptberater
        public static bool BaseObjectEquals(SteuerkontoUntervollmacht x, SteuerkontoUntervollmacht y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Same AND chain as in the other BaseObjectEquals methods: each field must be equal unless
        /// ignoreProperty returns true for its name. Strings compare by content and the
        /// Hauptberater by HauptberaterId, while Selected and HauptberaterLoaded are not compared.
        /// </summary>
        public static bool BaseObjectEquals(SteuerkontoUntervollmacht x, SteuerkontoUntervollmacht y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (x == y) return true;
            if (x == null || y == null) return false;
            if (
               (ignoreProperty != null && ignoreProperty("HauptberaterId")) || (x.HauptberaterId == y.HauptberaterId)
              )
                if (
                   (ignoreProperty != null && ignoreProperty("Name")) || (x.Name == y.Name)
                  )
                    if (
                       (ignoreProperty != null && ignoreProperty("Vorname")) || (x.Vorname == y.Vorname)
                      )
                        if (
                           (ignoreProperty != null && ignoreProperty("Firmenname")) || (x.Firmenname == y.Firmenname)
                          )
                            if (
                               (ignoreProperty != null && ignoreProperty("Geburtsdatum")) || (x.Geburtsdatum == y.Geburtsdatum)
                              )
                                if (
                                   (ignoreProperty != null && ignoreProperty("Kartennummer")) || (x.Kartennummer == y.Kartennummer)
                                  )
                                    return true;
            return false;
        }
        private bool _selected = false;
        public bool Selected
        {
            get 
            {
                // A true selection is cleared on read once the inherited Geloescht is true, and it
                // stays false even if Geloescht later turns false, until it is set again.
                if (_selected && Geloescht) _selected = false;
                return _selected; 
            }
            set 
            { 
                _selected = value; 
            }
        }
    }
}
