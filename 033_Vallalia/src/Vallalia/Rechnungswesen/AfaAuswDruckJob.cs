/*
 * Stores a named record bound to a DrariRia.Mandant, with three string settings held as opaque
 * text, all change-tracked. Mandant and MandantId are kept in sync as in the other records.
 * Assigning the object copies its Id, assigning a different Id drops a loaded Mandant that no
 * longer matches, and SetMandant fills both without marking the record changed. BaseObjectEquals
 * compares MandantId and the four strings.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.ComponentModel;
    using Vallalia.ComponentModel;
    
    [Serializable()]
    public class AfaAuswDruckJob : BaseObject
    {
        
        private DrariRia.Mandant _mandant;
        
        private string _bezeichnung;
        
        private string _fileKeys;
        
        private string _fileSettings;
        
        private string _allgSetting;
        private bool _mandantLoaded;
        private long _mandantId;

        public AfaAuswDruckJob()
        {
        }
        
        /// <summary>
        /// Setting Mandant also rewrites MandantId through its setter (0 for null). The field is
        /// assigned first, so that setter sees the new object and keeps it.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant
        {
            get
            {
                return this._mandant;
            }
            set
            {
                if (((object)this._mandant != (object)value))
                {
                    this._mandant = value;
                    this.Changed = true;
                    this.MandantId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        
        [Required(true)]
        public virtual string Bezeichnung
        {
            get
            {
                return this._bezeichnung;
            }
            set
            {
                if ((this._bezeichnung != value))
                {
                    this._bezeichnung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }
        
        /// <summary>
        /// Opaque string; nothing in this class parses it, and equality is plain string ==, so null
        /// and empty differ.
        /// </summary>
        public virtual string FileKeys
        {
            get
            {
                return this._fileKeys;
            }
            set
            {
                if ((this._fileKeys != value))
                {
                    this._fileKeys = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("FileKeys"));
                }
            }
        }
        
        public virtual string FileSettings
        {
            get
            {
                return this._fileSettings;
            }
            set
            {
                if ((this._fileSettings != value))
                {
                    this._fileSettings = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("FileSettings"));
                }
            }
        }
        
        public virtual string AllgSetting
        {
            get
            {
                return this._allgSetting;
            }
            set
            {
                if ((this._allgSetting != value))
                {
                    this._allgSetting = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AllgSetting"));
                }
            }
        }

        /// <summary>
        /// Plain flag with no change tracking; MandantId resets it to false when it drops a
        /// mismatching Mandant.
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded
        {
            get { return this._mandantLoaded; }
            set { this._mandantLoaded = value; }
        }
        
        public virtual long MandantId
        {
            get
            {
                // Returns the loaded Mandant's Id when there is one, otherwise the stored Id,
                // which can be set without loading the Mandant.
                return (this.Mandant?.Id ?? this._mandantId);
            }
            set
            {
                // An equal Id returns without setting Changed or raising any event.
                if ((this._mandantId == value))
                {
                    return;
                }
                this._mandantId = value;
                this.OnPropertyChanged("MandantId");
                this.Changed = true;
                // Example: Mandant Id 4, value 6. The stored Id becomes 6. Assigning null to
                // Mandant then pushes the Id to 0 through this setter, and the next lines put 6
                // back and clear the loaded flag.
                if (((this._mandant != null) 
                            && (this._mandant.Id != value)))
                {
                    this.Mandant = null;
                    this._mandantLoaded = false;
                    this._mandantId = value;
                    this.OnPropertyChanged("MandantId");
                }
            }
        }
        
        /// <summary>
        /// Fills object and Id together, without setting Changed or the loaded flag. It raises only
        /// the Mandant event, and only when asked.
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            this._mandant = value;
            if ((value == null))
            {
                this._mandantId = 0;
            }
            else
            {
                this._mandantId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Mandant");
            }
        }

        public static bool BaseObjectEquals(AfaAuswDruckJob x, AfaAuswDruckJob y)
        {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// MandantId is checked first, via the getter, so a loaded Mandant and a bare Id with the
        /// same value compare equal. The four strings follow with ==, and any name can be skipped
        /// through ignoreProperty.
        /// </summary>
        public static bool BaseObjectEquals(AfaAuswDruckJob x, AfaAuswDruckJob y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            if ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
            {
                if ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung)
                {
                    if ((ignoreProperty != null && ignoreProperty("FileKeys")) || x.FileKeys == y.FileKeys)
                    {
                        if ((ignoreProperty != null && ignoreProperty("FileSettings")) || x.FileSettings == y.FileSettings)
                        {
                            if ((ignoreProperty != null && ignoreProperty("AllgSetting")) || x.AllgSetting == y.AllgSetting)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
