/*
 * Links one SteuerkontoUntervollmacht to an Ordnungsbegriff string as a change-tracked BaseObject.
 * The Vollmacht reference is kept both as an object and as VollmachtId: setting the object updates
 * the id, and setting a diverging id drops the object. SetVollmacht fills both without setting
 * Changed. BaseObjectEquals compares VollmachtId and Ordnungsbegriff, and Selected reads false
 * once the row is Geloescht.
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
    // Klasse für SteuerkontoUntervollmachtens
    public class SteuerkontoUntervollmachten : BaseObject{

        // Membervariable für Vollmacht
        private SteuerkontoUntervollmacht _vollmacht = default(Vallalia.Steuern.SteuerkontoUntervollmacht);
        // Membervariable für Ordnungsbegriff
        private string _ordnungsbegriff = default(string);

        // normaler Konstruktor
        public SteuerkontoUntervollmachten(){
        }

        /// <summary>
        /// Both properties are Required; assigning the Vollmacht writes VollmachtId from its Id, or
        /// 0 for null, before the Vollmacht event is raised.
        /// </summary>
        [Required(true)]
        [OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual SteuerkontoUntervollmacht Vollmacht{
            get {return _vollmacht;}
            set{
                if((_vollmacht != value)){
                    _vollmacht = value;
                    Changed = true;
                    this.VollmachtId = value == null ? 0 : value.Id;
                    OnPropertyChanged( new PropertyChangedEventArgs("Vollmacht"));
                }
            }
        }
 
        [Required(true)]
        public virtual string Ordnungsbegriff{
            get {return _ordnungsbegriff;}
            set{
                if((_ordnungsbegriff != value)){
                    _ordnungsbegriff = value;
                    Changed = true;
                    OnPropertyChanged( new PropertyChangedEventArgs("Ordnungsbegriff"));
                }
            }
        }
        #region Vollmacht

        private System.Boolean _vollmachtLoaded;
        [Browsable(false)]
        public System.Boolean VollmachtLoaded{
            get { return _vollmachtLoaded; }
            set { _vollmachtLoaded = value; }
        }

        private System.Int64 _vollmachtId;
        public virtual System.Int64 VollmachtId
        {
            get 
            {
                if (Vollmacht != null)
                    return Vollmacht.Id;
                return this._vollmachtId;
            }
            set
            {
                if (this._vollmachtId != value)
                {
                    this._vollmachtId = value;
                    this.OnPropertyChanged("VollmachtId");
                    Changed = true;
                    // Example: Vollmacht.Id is 4 and VollmachtId is set to 6. The object is
                    // dropped, the nested Vollmacht setter resets the field to 0, and the
                    // following lines restore 6 and raise VollmachtId once more.
                    if (_vollmacht != null && _vollmacht.Id != value)
                    {
                        Vollmacht = null;
                        this._vollmachtLoaded = false;
                        this._vollmachtId = value;
                        this.OnPropertyChanged("VollmachtId");
                    }
                }
            }
        }

        /// <summary>
        /// Bypasses both setters: Changed is not set, VollmachtLoaded is not reset, and the
        /// Vollmacht event is raised only when raisePropertyChanged is true.
        /// </summary>
        internal protected void SetVollmacht(Vallalia.Steuern.SteuerkontoUntervollmacht value, System.Boolean raisePropertyChanged)
        {
            _vollmacht = value;
            if (value == null)
                _vollmachtId = 0;
            else
                _vollmachtId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Vollmacht");
        }
        #endregion Vollmacht
        public static bool BaseObjectEquals(SteuerkontoUntervollmachten x, SteuerkontoUntervollmachten y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Equal when VollmachtId and Ordnungsbegriff both match or are ignored by name; a
        /// Vollmacht held as an object compares by its Id, exactly like one held only as a number.
        /// </summary>
        public static bool BaseObjectEquals(SteuerkontoUntervollmachten x, SteuerkontoUntervollmachten y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (x == y) return true;
            if (x == null || y == null) return false;
            if (
               (ignoreProperty != null && ignoreProperty("VollmachtId")) || (x.VollmachtId == y.VollmachtId)
              )
                if (
                   (ignoreProperty != null && ignoreProperty("Ordnungsbegriff")) || (x.Ordnungsbegriff == y.Ordnungsbegriff)
                  )
                    return true;
            return false;
        }
        private bool _selected = false;
        public bool Selected
        {
            get 
            {
                // Reading clears the selection once Geloescht is true, and it stays false after
                // that until it is set again.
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
