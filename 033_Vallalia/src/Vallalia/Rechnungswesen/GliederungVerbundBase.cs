/*
 * Links two GliederungBase records, BaseGliederung and LinkedGliederung, and carries an OnTop flag
 * and a SortIndex. Both links use the same reference type but keep separate object fields, Id
 * fields and Loaded flags, so changing one never touches the other. The object setters write the
 * Id through the Id setters, and the Id setters drop an object whose Id differs. The Set methods
 * assign object and Id without marking the record changed. BaseObjectEquals compares the two Ids,
 * OnTop and SortIndex.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using Vallalia.ComponentModel;


    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GliederungVerbundBase: BaseObject
    {
        
        /// <summary>
        /// Both fields may refer to the same GliederungBase instance; nothing here rules that out.
        /// </summary>
        private Vallalia.Rechnungswesen.GliederungBase _baseGliederung;
        private Vallalia.Rechnungswesen.GliederungBase _linkedGliederung;
        private bool _onTop;
        private int _sortIndex;
        private bool _baseGliederungLoaded;
        private long _baseGliederungId;
        private bool _linkedGliederungLoaded;
        private long _linkedGliederungId;
        
        public GliederungVerbundBase()
        {
        }
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.GliederungBase BaseGliederung
        {
            get
            {
                return _baseGliederung;
            }
            set
            {
                // Reference comparison. Assigning an equal-Id but different instance updates the
                // field and raises BaseGliederung, while the Id setter returns at once.
                if(((object)_baseGliederung != (object)value))
                {
                    _baseGliederung = value;
                    Changed = true;
                    // Runs after the field is set, so the Id setter sees a matching object and
                    // does not clear it. For null the Id becomes 0.
                    BaseGliederungId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("BaseGliederung"));
                }
            }
        }
        
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.GliederungBase LinkedGliederung
        {
            get
            {
                return _linkedGliederung;
            }
            set
            {
                if(((object)_linkedGliederung != (object)value))
                {
                    _linkedGliederung = value;
                    Changed = true;
                    LinkedGliederungId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("LinkedGliederung"));
                }
            }
        }
        
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool OnTop
        {
            get
            {
                return _onTop;
            }
            set
            {
                if((_onTop != value))
                {
                    _onTop = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("OnTop"));
                }
            }
        }
        
        
        [DisplayFormat("0.")]
        public virtual int SortIndex
        {
            get
            {
                return _sortIndex;
            }
            set
            {
                if((_sortIndex != value))
                {
                    _sortIndex = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SortIndex"));
                }
            }
        }
        
        
        [Browsable(false)]
        public bool BaseGliederungLoaded
        { 
            get 
            { 
                return _baseGliederungLoaded; 
            } 
            set 
            { 
                _baseGliederungLoaded = value; 
            }
        }
        
        public virtual long BaseGliederungId
        {
            get
            {
                // The loaded object's Id wins over the stored field. The stored field is read only
                // when BaseGliederung is null.
                return BaseGliederung?.Id ?? _baseGliederungId;
            }
            set
            {
                if (_baseGliederungId == value)
                {
					return;
				}
                _baseGliederungId = value;
                OnPropertyChanged("BaseGliederungId");
                Changed = true;
                        // A loaded object with another Id is dropped. Trace with loaded Id 4 and
                        // value 8: the field is set to 8, the nested BaseGliederung = null sets it
                        // to 0, then the flag is cleared and 8 is written back. BaseGliederungId
                        // is notified three times in this path.
                        if (_baseGliederung != null)
                        {
                		    if (_baseGliederung.Id != value)
                		    {
                                BaseGliederung = null;
                                _baseGliederungLoaded = false;
                                // Puts back the requested Id after the nested setter reset it to
                                // 0.
                                _baseGliederungId = value;
                                OnPropertyChanged("BaseGliederungId");
                            }
                		}
                        
            }
        }
        
        
        /// <summary>
        /// Sets object and Id without Changed and without the Id setter's mismatch check. The
        /// BaseGliederung notification is optional.
        /// </summary>
        protected internal void SetBaseGliederung(Vallalia.Rechnungswesen.GliederungBase value, bool raisePropertyChanged)
        {
            _baseGliederung = value;
            if ((value == null))
            {
                _baseGliederungId = 0;
            }
            else
            {
                _baseGliederungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("BaseGliederung");
            }
        }
        
        
        
        [Browsable(false)]
        public bool LinkedGliederungLoaded
        { 
            get 
            { 
                return _linkedGliederungLoaded; 
            } 
            set 
            { 
                _linkedGliederungLoaded = value; 
            }
        }
        
        public virtual long LinkedGliederungId
        {
            get
            {
                return LinkedGliederung?.Id ?? _linkedGliederungId;
            }
            set
            {
                if (_linkedGliederungId == value)
                {
					return;
				}
                _linkedGliederungId = value;
                OnPropertyChanged("LinkedGliederungId");
                Changed = true;
                        // Same drop-and-restore path as BaseGliederungId, applied to the
                        // LinkedGliederung fields only.
                        if (_linkedGliederung != null)
                        {
                		    if (_linkedGliederung.Id != value)
                		    {
                                LinkedGliederung = null;
                                _linkedGliederungLoaded = false;
                                _linkedGliederungId = value;
                                OnPropertyChanged("LinkedGliederungId");
                            }
                		}
                        
            }
        }
        
        
        /// <summary>
        /// Direct assignment for the linked side; BaseGliederung and its Id stay untouched.
        /// </summary>
        protected internal void SetLinkedGliederung(Vallalia.Rechnungswesen.GliederungBase value, bool raisePropertyChanged)
        {
            _linkedGliederung = value;
            if ((value == null))
            {
                _linkedGliederungId = 0;
            }
            else
            {
                _linkedGliederungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("LinkedGliederung");
            }
        }
        
        
        public static bool BaseObjectEquals(GliederungVerbundBase x, GliederungVerbundBase y)
        {
            return BaseObjectEquals(x, y, true);
        }
        
        /// <summary>
        /// Compares BaseGliederungId, LinkedGliederungId, OnTop and SortIndex in that order and
        /// returns false at the first difference not skipped by ignoreProperty. Two nulls or the
        /// same instance are equal, and exactly one null is not.
        /// </summary>
        public static bool BaseObjectEquals(GliederungVerbundBase x, GliederungVerbundBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if((object)x == (object)y)
            {
                return true;
            }
            
            if (x == null || y == null)
            {
                return false;
            }
            // The Ids come from the getters, so two records whose loaded objects have the same Id
            // match even if their stored Id fields differ.
            if ((ignoreProperty?.Invoke("BaseGliederungId") ?? false) || x.BaseGliederungId == y.BaseGliederungId)
            {
                if ((ignoreProperty?.Invoke("LinkedGliederungId") ?? false) || x.LinkedGliederungId == y.LinkedGliederungId)
                {
                    if ((ignoreProperty?.Invoke("OnTop") ?? false) || x.OnTop == y.OnTop)
                    {
                        if ((ignoreProperty?.Invoke("SortIndex") ?? false) || x.SortIndex == y.SortIndex)
                        {
                            return true;
                        }
                    }
                }
            }
            
            return false;
        }
    }
}
