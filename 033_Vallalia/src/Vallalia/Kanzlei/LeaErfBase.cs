using System;
using System.Data.SqlTypes;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Vallalia.AuthLib;
using Vallalia.ComponentModel;
using Vallalia.Diagnostics;
using Vallalia.Interfaces;
using DrariRia;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Class LeaErfBase
    /// </summary>
    [Serializable]
    public class LeaErfBase : BaseObject
    {
        #region PrivateMember

        /// <summary>
        /// Each reference keeps the object, a loaded flag and its own Id, so the Id can be set
        /// without loading the object.
        /// </summary>
        private LeaTypBase _leaTyp; private bool _leaTypLoaded; private long _leaTypId;
        private NotizBase _vorgang; private bool _vorgangLoaded; private long _vorgangId;
        private SbBase _sachbearbeiter; private bool _sachbearbeiterLoaded; private long _sachbearbeiterId;
        private DateTime _leaDatum;
        private int _sekunden;
        private string _erfText;
        private Mandant _mandant; private bool _mandantLoaded; private long _mandantId;
        #endregion

        #region ctor

        /// <summary>
        /// Der Konstruktor der Klasse LeaErfBase
        /// wird implizit aufgerufen.
        /// </summary>
        public LeaErfBase()
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// Beziehung auf Tabelle LeaTyp.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual LeaTypBase LeaTyp
        {            
            get { return _leaTyp; }
            set
            {
                if (!ReferenceEquals(_leaTyp, value))
                {
                    _leaTyp = value;
                    Changed = true;
		            // Assigning the object also syncs the Id. Because that setter finds the Ids
		            // equal or the new object already set, it does not clear the object again.
		            LeaTypId = value != null ? value.Id : 0;
	                OnPropertyChanged(new PropertyChangedEventArgs("LeaTyp"));
                }
            }
        }
        /// <summary>
        /// Beziehung auf Tabelle Notiz.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual NotizBase Vorgang
        {            
            get { return _vorgang; }
            set
            {
                if (!ReferenceEquals(_vorgang, value))
                {
                    _vorgang = value;
                    Changed = true;
		            VorgangId = value != null ? value.Id : 0;
	                OnPropertyChanged(new PropertyChangedEventArgs("Vorgang"));
                }
            }
        }
        /// <summary>
        /// Beziehung auf Tabelle Sachbearbeiter.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.SbBase Sachbearbeiter
        {            
            get { return _sachbearbeiter; }
            set
            {
                if (!ReferenceEquals(_sachbearbeiter, value))
                {
                    _sachbearbeiter = value;
                    Changed = true;
		            SachbearbeiterId = value != null ? value.Id : 0;
	                OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
                }
            }
        }
        /// <summary>
        /// Leistungsdatum.
        /// </summary>
        [Required(true)]
        public virtual DateTime LeaDatum
        {
            get { return _leaDatum; }
            set
            {
                if (_leaDatum != value)
                {
                    _leaDatum = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("LeaDatum"));

                }
            }
        }
        /// <summary>
        /// Anzahl der erfassten Sekunden.
        /// </summary>
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int Sekunden
        {
            get { return _sekunden; }
            set
            {
                if (_sekunden != value)
                {
                    _sekunden = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("Sekunden"));

                }
            }
        }
        /// <summary>
        /// Notiztext.
        /// </summary>
        public virtual string ErfText
        {
            get { return _erfText; }
            set
            {
                if (_erfText != value)
                {
                    _erfText = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("ErfText"));

                }
            }
        }
        /// <summary>
        /// Beziehung auf Tabelle Mandant.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant
        {            
            get { return _mandant; }
            set
            {
                if (!ReferenceEquals(_mandant, value))
                {
                    _mandant = value;
                    Changed = true;
		            MandantId = value != null ? value.Id : 0;
	                OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        #endregion

        #region ReferenceRelation Accessors
        /// <summary>
        /// Gibt an, ob das LeaTyp-Referenzobjekt bereits geliftet wurde.
        /// </summary>
        [Browsable(false)]
        public bool LeaTypLoaded { get => _leaTypLoaded; set => _leaTypLoaded = value; }

        /// <summary>
        /// Referenz-Id auf LeaTyp. Wird beim Setter die ID auf den Wert 0 bzw. Eine andere
        /// als die im Referenzierten Objekt gespeicherten ID gesetzt wird das referenzierte
        /// Objekt null und IdLoaded-flag = false.
        /// </summary>
        public virtual long LeaTypId
        {
            // An object that is set takes priority over the stored Id, so the getter reflects the
            // object's current Id even if it was assigned later.
            get => LeaTyp?.Id ?? _leaTypId;
            set
            {
                // This compares the stored field and not the getter, so an Id that only differs
                // from the attached object still runs the logic below.
                if (_leaTypId == value) return;

                _leaTypId = value;

                OnPropertyChanged(nameof(LeaTypId));
                Changed = true;

                // If the Id no longer matches the attached object, the object is dropped and
                // marked not loaded so it can be fetched again.
                if (_leaTyp != null && _leaTyp.Id != value)
                {
                    // Setting LeaTyp to null also writes LeaTypId back to 0 through its setter, so
                    // _leaTypId is restored right after.
                    LeaTyp = null;
                    _leaTypLoaded = false;
                    _leaTypId = value;
                    OnPropertyChanged(nameof(LeaTypId));
                }
            }
        }

        /// <summary>
        /// Sets the reference and Id without setting Changed and without the Id event. It is meant
        /// for filling the object from loaded data, not for user edits.
        /// </summary>
        protected internal void SetLeaTyp(LeaTypBase value, bool raisePropertyChanged)
        {
            _leaTyp = value;

            if (value == null)
            {
                // A null reference stores Id 0, the same value the public setter uses.
                _leaTypId = 0;
            }
            else
            {
                _leaTypId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged(nameof(LeaTyp));
            }
        }

        /// <summary>
        /// Gibt an, ob das Vorgang-Referenzobjekt bereits geliftet wurde.
        /// </summary>
        [Browsable(false)]
        public bool VorgangLoaded { get => _vorgangLoaded; set => _vorgangLoaded = value; }

        /// <summary>
        /// Referenz-Id auf Vorgang. Wird beim Setter die ID auf den Wert 0 bzw. Eine andere
        /// als die im Referenzierten Objekt gespeicherten ID gesetzt wird das referenzierte
        /// Objekt null und IdLoaded-flag = false.
        /// </summary>
        public virtual long VorgangId
        {
            get => Vorgang?.Id ?? _vorgangId;
            set
            {
                if (_vorgangId == value) return;

                _vorgangId = value;

                OnPropertyChanged(nameof(VorgangId));
                Changed = true;

                // Same as LeaTypId: an Id that does not match clears Vorgang and its loaded flag,
                // then restores the Id that was reset to 0 by the Vorgang setter.
                if (_vorgang != null && _vorgang.Id != value)
                {
                    Vorgang = null;
                    _vorgangLoaded = false;
                    _vorgangId = value;
                    OnPropertyChanged(nameof(VorgangId));
                }
            }
        }

        /// <summary>
        /// Does not touch Changed, so loading a reference does not mark the entry as edited.
        /// </summary>
        protected internal void SetVorgang(NotizBase value, bool raisePropertyChanged)
        {
            _vorgang = value;

            if (value == null)
            {
                _vorgangId = 0;
            }
            else
            {
                _vorgangId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged(nameof(Vorgang));
            }
        }
        /// <summary>
        /// Gibt an, ob das Sachbearbeiter-Referenzobjekt bereits geliftet wurde.
        /// </summary>
        [Browsable(false)]
        public bool SachbearbeiterLoaded { get => _sachbearbeiterLoaded; set => _sachbearbeiterLoaded = value; }

        /// <summary>
        /// Referenz-Id auf Sachbearbeiter. Wird beim Setter die ID auf den Wert 0 bzw. Eine andere
        /// als die im Referenzierten Objekt gespeicherten ID gesetzt wird das referenzierte
        /// Objekt null und IdLoaded-flag = false.
        /// </summary>
        public virtual long SachbearbeiterId
        {
            get => Sachbearbeiter?.Id ?? _sachbearbeiterId;
            set
            {
                if (_sachbearbeiterId == value) return;

                _sachbearbeiterId = value;

                OnPropertyChanged(nameof(SachbearbeiterId));
                Changed = true;

                // Clearing Sachbearbeiter writes Id 0 through its setter. The next line puts the
                // requested Id back.
                if (_sachbearbeiter != null && _sachbearbeiter.Id != value)
                {
                    Sachbearbeiter = null;
                    _sachbearbeiterLoaded = false;
                    _sachbearbeiterId = value;
                    OnPropertyChanged(nameof(SachbearbeiterId));
                }
            }
        }

        protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
        {
            _sachbearbeiter = value;

            if (value == null)
            {
                _sachbearbeiterId = 0;
            }
            else
            {
                _sachbearbeiterId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged(nameof(Sachbearbeiter));
            }
        }
        /// <summary>
        /// Gibt an, ob das Mandant-Referenzobjekt bereits geliftet wurde.
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded { get => _mandantLoaded; set => _mandantLoaded = value; }

        /// <summary>
        /// Referenz-Id auf Mandant. Wird beim Setter die ID auf den Wert 0 bzw. Eine andere
        /// als die im Referenzierten Objekt gespeicherten ID gesetzt wird das referenzierte
        /// Objekt null und IdLoaded-flag = false.
        /// </summary>
        public virtual long MandantId
        {
            get => Mandant?.Id ?? _mandantId;
            set
            {
                if (_mandantId == value) return;

                _mandantId = value;

                OnPropertyChanged(nameof(MandantId));
                Changed = true;

                // Mandant is the only reference that is not required, so Id 0 with no object is a
                // valid state here.
                if (_mandant != null && _mandant.Id != value)
                {
                    Mandant = null;
                    _mandantLoaded = false;
                    _mandantId = value;
                    OnPropertyChanged(nameof(MandantId));
                }
            }
        }

        /// <summary>
        /// Bypasses Changed and raises only the Mandant event when requested, not the MandantId
        /// event.
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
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
            {
                OnPropertyChanged(nameof(Mandant));
            }
        }
        #endregion


        /// <summary>
        /// Vergleicht die Instanzeigenschaften eines LeaErfBase-Objektes
        /// und dessen aller DbObject-abgeleiteter Referenzobjekte auf Gleichheit.
        /// </summary>
        /// <param name="x">Vergleichsobjekt</param>
        /// <param name="y">Vergleichsobjekt</param>
        /// <returns>True wenn die Objekte übereinstimmen.</returns>
        public static bool BaseObjectEquals(LeaErfBase x, LeaErfBase y)
        {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Vergleicht die Instanzeigenschaften eines LeaErfBase-Objektes
        /// und dessen aller DbObject-abgeleiteter Referenzobjekte auf Gleichheit.
        /// </summary>
        /// <param name="x">Vergleichsobjekt</param>
        /// <param name="y">Vergleichsobjekt</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">True wenn eine Array-Property vom Wert null ist und
        /// die Vergleichsperoperty vom Wert Array.Empty i  ist diese als
        /// gleich gewertet werden sollen.</param>
        /// <param name="ignoreProperty">Optionaler Prädikat-Delegat für die Prüfung der Property. True wenn
        /// Property bei Gleichheitsprüfung ignoriert werden soll. false wenn
        /// die Property ausgewertet werden soll.</param>
        /// <returns>True wenn die Objekte übereinstimmen.</returns>
        public static bool BaseObjectEquals(LeaErfBase x, LeaErfBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // References are compared by Id only. A loaded object and one with just the same Id
            // count as equal.
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.LeaTypId))) && x.LeaTypId != y.LeaTypId) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.VorgangId))) && x.VorgangId != y.VorgangId) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.SachbearbeiterId))) && x.SachbearbeiterId != y.SachbearbeiterId) return false;
            // DateTime comparison includes the time of day, so two entries on the same date but at
            // different times differ.
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.LeaDatum))) && x.LeaDatum != y.LeaDatum) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.Sekunden))) && x.Sekunden != y.Sekunden) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.ErfText))) && x.ErfText != y.ErfText) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.MandantId))) && x.MandantId != y.MandantId) return false;
            return true;
        }
    }
}
