/*
 * Holds a change-tracked record: residence and Bundesland strings, an ordering number, a Guid, Von
 * and Bis values of type Monate, and a link to an AllgemeineAngabenBase record. Setters store a
 * differing value, set the inherited Changed flag and raise PropertyChanged; equal values are
 * ignored. The link is held both as the object and as its Id, and AllgemeineAngaben,
 * AllgemeineAngabenId and SetAllgemeineAngaben keep them aligned in the same way the Verlust link
 * works in GstMitunternehmerBase. BaseObjectEquals compares two instances by value and takes the
 * link by its Id.
 */
using  Vallalia.Core;
using Vallalia.Core.Contracts;
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Steuern
{
    [System.Serializable]
    public class GstReisegewerbeBase : BaseObject
    {
        #region Member Variables
        /// <summary>
        /// May be null while _allgemeineAngabenId still holds a nonzero Id, so read
        /// AllgemeineAngabenId for the link's Id.
        /// </summary>
        private AllgemeineAngabenBase _allgemeineAngaben;
        private string _wohnsitz;
        private string _bundesland;
        private int _orderKennung;
        private System.Guid _guid;
        private Monate _von;
        private Monate _bis;
        #endregion

        #region Constructors
            public GstReisegewerbeBase() {
            }
        #endregion

        #region Properties

        /// <summary>
        /// GstAllgemeineAngaben
        /// </summary>
        [Required(true)]
        [DefaultValue((string)null)]
        public virtual AllgemeineAngabenBase AllgemeineAngaben
        {
            get { return this._allgemeineAngaben; }
            set { 
                    // Compares references, so a distinct instance with the same Id still counts as
                    // a change.
                    if( !ReferenceEquals(_allgemeineAngaben, value))
                    {
                        _allgemeineAngaben = value;
                        Changed = true;
                        // Syncs the Id through its setter. Assigning null stores 0, and an object
                        // with Id 3 stores 3 without the setter clearing the link again.
                        AllgemeineAngabenId = (value == null ? (long)0 : value.Id);
                        OnPropertyChanged(new PropertyChangedEventArgs("AllgemeineAngaben"));
                    }
            }
        }


        /// <summary>
        /// zuletzt Wohnsitz
        /// </summary>
        public virtual string Wohnsitz
        {
            get { return this._wohnsitz; }
            set { 
                    if( _wohnsitz != value)
                    {
                        _wohnsitz = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("Wohnsitz"));
                    }
            }
        }


        /// <summary>
        /// zuletzt Bundesland
        /// </summary>
        public virtual string Bundesland
        {
            get { return this._bundesland; }
            set { 
                    if( _bundesland != value)
                    {
                        _bundesland = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("Bundesland"));
                    }
            }
        }


        /// <summary>
        /// Für die richtige Sortierung in den XML-Daten
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual int OrderKennung
        {
            get { return this._orderKennung; }
            set { 
                    if( _orderKennung != value)
                    {
                        _orderKennung = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("OrderKennung"));
                    }
            }
        }


        /// <summary>
        /// Guid
        /// </summary>
        public virtual System.Guid Guid
        {
            get { return this._guid; }
            set { 
                    if( _guid != value)
                    {
                        _guid = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("Guid"));
                    }
            }
        }


        /// <summary>
        /// Von
        /// </summary>
        public virtual Monate Von
        {
            get { return this._von; }
            set { 
                    // Von and Bis are stored independently; neither setter checks one against the
                    // other.
                    if( _von != value)
                    {
                        _von = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("Von"));
                    }
            }
        }


        /// <summary>
        /// Bis
        /// </summary>
        public virtual Monate Bis
        {
            get { return this._bis; }
            set { 
                    if( _bis != value)
                    {
                        _bis = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("Bis"));
                    }
            }
        }


        #endregion

        /// <summary>
        /// Cleared only when AllgemeineAngabenId moves to an Id that the loaded object does not
        /// have; this class never sets it to true.
        /// </summary>
        private bool _allgemeineAngabenLoaded;
        /// <summary>
        /// Indicates if AllgemeineAngaben is Loaded
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool AllgemeineAngabenLoaded
        {
            get { return _allgemeineAngabenLoaded; }
            protected internal set { _allgemeineAngabenLoaded = value; }
        }

        private long _allgemeineAngabenId;

        /// <summary>
        /// The getter returns the loaded object's Id when present and the stored field otherwise.
        /// The setter sets Changed but raises no event for the Id.
        /// </summary>
        public long AllgemeineAngabenId
        {
            get
            {
                if (AllgemeineAngaben == null)
                    return this._allgemeineAngabenId;
                return AllgemeineAngaben.Id;
            }            
            set
            {
                if( this._allgemeineAngabenId != value )
                {
                    this._allgemeineAngabenId = value;
                    this.Changed = true;

                    // Drops a loaded object whose Id no longer matches, so the object and the Id
                    // cannot disagree.
                    if (_allgemeineAngaben != null && _allgemeineAngaben.Id != value)
                    {
                        // This re-enters the Id setter with 0. Example: stored Id 4, set 8: the
                        // field becomes 8, this line zeroes it, and the next line restores 8.
                        AllgemeineAngaben = null;
                        _allgemeineAngabenLoaded = false;
                        this._allgemeineAngabenId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Assigns both fields directly, without setting Changed or touching the loaded flag, and
        /// raises PropertyChanged only on request; null stores Id 0.
        /// </summary>
        protected internal void SetAllgemeineAngaben( AllgemeineAngabenBase value, bool raisePropertyChanged )
        {
            _allgemeineAngaben = value;
            if (value == null)
                _allgemeineAngabenId = 0;
            else
                _allgemeineAngabenId = value.Id;

            // Raise PropertyChanged Event
            if (raisePropertyChanged)
                OnPropertyChanged(new PropertyChangedEventArgs("AllgemeineAngaben"));
        }

        /// <summary>
        /// Throws ArgumentNullException for a null argument rather than comparing nulls.
        /// </summary>
        public static bool BaseObjectEquals( GstReisegewerbeBase x, GstReisegewerbeBase y )
        {
            if (x == null)
                throw new System.ArgumentNullException("x");
            if (y == null)
                throw new System.ArgumentNullException("y");

            // The link counts as equal by Id alone, whether or not either instance has the object
            // loaded.
            return x.AllgemeineAngabenId == y.AllgemeineAngabenId
                && x.Wohnsitz == y.Wohnsitz
                && x.Bundesland == y.Bundesland
                && x.OrderKennung == y.OrderKennung
                && x.Guid == y.Guid
                && x.Von == y.Von
                && x.Bis == y.Bis;
        }

    }
}
