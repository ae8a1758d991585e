/*
 * Links one Person to one Kontaktgruppe, keeping each object reference alongside its numeric id so
 * the link can hold just an id while the object is not loaded. The reference setters push the
 * object's Id into the id setters, and the id setters drop a held object whose Id no longer
 * matches. SetKontakt and SetGruppe assign without setting Changed. Equality looks only at the two
 * ids.
 */
using System;
using System.ComponentModel;
using Vallalia.BusinessObjects;
using Vallalia;

namespace DrariRia
{
    [Serializable]
    public class KontaktgruppeKontakt : BaseObject
    {
        #region Private Membervariables

        // Private Membervariablen 

        private Person _kontakt;
        private Kontaktgruppe _gruppe;
        /// <summary>
        /// Only the id setters below touch these flags, resetting them to false when they drop a
        /// mismatched object; nothing in this class sets them to true.
        /// </summary>
        private bool _kontaktLoaded = false;
        private long _kontaktId = 0;
        private bool _gruppeLoaded = false;
        private long _gruppeId = 0;

        #endregion

        #region Constructor

        public KontaktgruppeKontakt()
        {
        }

        #endregion

        #region Properties

        [Vallalia.ComponentModel.Required(true)]
        [DefaultValue(null)]
        public virtual Person Kontakt
        {
            get
            {
                return _kontakt;
            }
            set
            {
                if (_kontakt != value)
                {
                    // The field is assigned before KontaktId is set, so the id setter sees
                    // matching Ids and keeps the new object instead of dropping it.
                    _kontakt = value;
                    Changed = true;
                    if (value != null)
                    {
                        this.KontaktId = value.Id;
                    }
                    else
                    {
                        this.KontaktId = 0;
                    }
                    base.OnPropertyChanged(new PropertyChangedEventArgs("Kontakt"));
                }
            }
        }

        [Vallalia.ComponentModel.Required(true)]
        [DefaultValue(null)]
        public virtual Kontaktgruppe Gruppe
        {
            get
            {
                return _gruppe;
            }
            set
            {
                if (_gruppe != value)
                {
                    _gruppe = value;
                    Changed = true;
                    if (value != null)
                    {
                        this.GruppeId = value.Id;
                    }
                    else
                    {
                        this.GruppeId = 0;
                    }
                    base.OnPropertyChanged(new PropertyChangedEventArgs("Gruppe"));
                }
            }
        }


        // Properties: FK Relations
        [Browsable(false)]
        public bool KontaktLoaded
        {
            get
            {
                return _kontaktLoaded;
            }
            set
            {
                _kontaktLoaded = value;
            }
        }

        public virtual long KontaktId
        {
            get
            {
                // A held object wins over the stored id, so the result follows the object's
                // current Id even if it changed after assignment.
                if (this.Kontakt != null)
                {
                    return Kontakt.Id;
                }
                return _kontaktId;
            }
            set
            {
                // An unchanged id returns early, with no event and no Changed flag.
                if (_kontaktId == value) 
                {
                    return;
                }
                _kontaktId = value;
                base.OnPropertyChanged("KontaktId");
                Changed = true;
                if (_kontakt != null && _kontakt.Id != value)
                {
                    // This nested setter call runs KontaktId = 0, which overwrites _kontaktId, so
                    // it is restored afterwards. Example: with Kontakt.Id 5, setting 7 gives
                    // _kontaktId 7, then 0, then 7 again, Kontakt null and KontaktLoaded false.
                    Kontakt = null;
                    _kontaktLoaded = false;
                    _kontaktId = value;
                    base.OnPropertyChanged("KontaktId");
                }
            }
        }

        /// <summary>
        /// Sets the object and its id together without setting Changed or the loaded flag. It
        /// raises "Kontakt" only when asked, never "KontaktId".
        /// </summary>
        protected internal void SetKontakt(Person value, bool raisePropertyChanged)
        {
            _kontakt = value;
            if (value == null)
            {
                _kontaktId = 0;
            }
            else
                _kontaktId = value.Id;
            
            if (raisePropertyChanged)
            {
                base.OnPropertyChanged("Kontakt");
            }
        }

        [Browsable(false)]
        public bool GruppeLoaded
        {
            get
            {
                return _gruppeLoaded;
            }
            set
            {
                _gruppeLoaded = value;
            }
        }

        public virtual long GruppeId
        {
            get
            {
                if (this.Gruppe != null)
                {
                    return Gruppe.Id;
                }
                return _gruppeId;
            }
            set
            {
                // Same drop-and-restore sequence as KontaktId: a different id detaches a held
                // group whose Id does not match.
                if (_gruppeId == value) 
                {
                    return;
                }
                _gruppeId = value;
                base.OnPropertyChanged("GruppeId");
                Changed = true;
                if (_gruppe != null && _gruppe.Id != value)
                {
                    // The Gruppe setter sets GruppeId to 0 through the nested call, so the next
                    // lines clear the loaded flag and restore the requested id.
                    Gruppe = null;
                    _gruppeLoaded = false;
                    _gruppeId = value;
                    base.OnPropertyChanged("GruppeId");
                }
            }
        }

        /// <summary>
        /// Like SetKontakt: no Changed flag and no "GruppeId" event, only an optional "Gruppe"
        /// event.
        /// </summary>
        protected internal void SetGruppe(Kontaktgruppe value, bool raisePropertyChanged)
        {
            _gruppe = value;
            if (value == null)
            {
                _gruppeId = 0;
            }
            else
                _gruppeId = value.Id;
            
            if (raisePropertyChanged)
            {
                base.OnPropertyChanged("Gruppe");
            }
        }
        #endregion

        #region Static Methods
        
        public static bool BaseObjectEquals(KontaktgruppeKontakt x, KontaktgruppeKontakt y)
        {
            // Passes no predicate, so both ids are always compared.
            return KontaktgruppeKontakt.BaseObjectEquals(x, y, true, null);
        }
        
        /// <summary>
        /// Compares only KontaktId and GruppeId. When a predicate is given, a property for which it
        /// returns true is skipped; the other properties are still compared.
        /// treatNullAndEmptyArrayAsEqual is not read here.
        /// </summary>
        public static bool BaseObjectEquals(KontaktgruppeKontakt x, KontaktgruppeKontakt y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (x == y)
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            // Reads the id getters, so an id taken from a held object compares equal to the same
            // id stored without an object.
            if ((ignoreProperty != null && ignoreProperty("KontaktId")) || x.KontaktId == y.KontaktId)
            {
                return (ignoreProperty != null && ignoreProperty("GruppeId")) || x.GruppeId == y.GruppeId;
            }
            return false;
        }

        #endregion
    }
}
