/*
 * Keeps a GueltigAb date, an ArchivKz value and references to a Mandant, two Konto objects and two
 * Sachkonto objects. Each reference follows one pattern. A public setter marks the object Changed
 * and writes the Id through the matching Id property. A Set method assigns silently, a Loaded flag
 * sits beside it, and the Id property prefers a loaded object's Id over the stored one. Id setters
 * drop a loaded reference whose Id no longer matches, and BaseObjectEquals compares the date,
 * ArchivKz and the five ids.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    [Serializable]
    [PurgeHook("Vallalia.Rechnungswesen.UStVAKontenPurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
    public class UStVAKonten : BaseObject
    {
        /// <summary>
        /// The DisplayFormat pattern shows a two-digit day, a two-digit month and a four-digit
        /// year, separated by dots.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime GueltigAb
        {
            get
            {
                return _gueltigAb;
            }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so a value that differs only
                // in time of day still counts as a change.
                if (_gueltigAb != value)
                {
                    _gueltigAb = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
                }
            }
        }

        public virtual ArchivKennzeichnen ArchivKz
        {
            get
            {
                return _archivKz;
            }
            set
            {
                // Assigning the same value again leaves Changed and the events untouched.
                if (_archivKz != value)
                {
                    _archivKz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ArchivKz"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        [DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant
        {
            get
            {
                return _mandant;
            }
            set
            {
                if (_mandant != value)
                {
                    // The field is assigned before MandantId so that the id setter compares
                    // against the new Mandant and keeps it.
                    _mandant = value;
                    Changed = true;
                    // Null is written as id 0, which then reads as no Mandant in MandantId and in
                    // BaseObjectEquals.
                    if (value != null) MandantId = value.Id;
                    else MandantId = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Konto KontoForderung
        {
            get
            {
                return _kontoForderung;
            }
            set
            {
                // The comparison is by reference. A different instance with the same Id still sets
                // Changed and raises KontoForderung, but KontoForderungId raises nothing because
                // its stored id is unchanged.
                if (_kontoForderung != value)
                {
                    _kontoForderung = value;
                    Changed = true;
                    if (value != null) KontoForderungId = value.Id;
                    else KontoForderungId = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontoForderung"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Konto KontoVerbindlichkeit
        {
            get
            {
                return _kontoVerbindlichkeit;
            }
            set
            {
                if (_kontoVerbindlichkeit != value)
                {
                    _kontoVerbindlichkeit = value;
                    Changed = true;
                    // Same reference-then-id order as KontoForderung, so the id setter sees the
                    // new object.
                    if (value != null) KontoVerbindlichkeitId = value.Id;
                    else KontoVerbindlichkeitId = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontoVerbindlichkeit"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Sachkonto Gegenkonto
        {
            get
            {
                return _gegenkonto;
            }
            set
            {
                if (_gegenkonto != value)
                {
                    _gegenkonto = value;
                    Changed = true;
                    // Null gives GegenkontoId 0, and a non-null value passes its Id through the id
                    // setter.
                    if (value != null) GegenkontoId = value.Id;
                    else GegenkontoId = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gegenkonto"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Sachkonto GegenkontoSVZ
        {
            get
            {
                return _gegenkontoSVZ;
            }
            set
            {
                if (_gegenkontoSVZ != value)
                {
                    _gegenkontoSVZ = value;
                    Changed = true;
                    // Same pattern as Gegenkonto, keeping GegenkontoSVZId in step with the
                    // reference.
                    if (value != null) GegenkontoSVZId = value.Id;
                    else GegenkontoSVZId = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("GegenkontoSVZ"));
                }
            }
        }

        /// <summary>
        /// Writes the field and id directly, with no Changed flag and no MandantId event. The
        /// Mandant event is raised only when asked for, and MandantLoaded is left as it is.
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;
            if (value == null) _mandantId = 0;
            else _mandantId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("Mandant");
        }

        /// <summary>
        /// In this class only the MandantId setter writes this flag, clearing it when it drops a
        /// mismatched Mandant.
        /// </summary>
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

        public virtual long MandantId
        {
            get
            {
                // Returns the loaded Mandant's Id when there is one, otherwise the stored
                // _mandantId.
                return Mandant != null ? Mandant.Id : _mandantId;
            }
            set
            {
                if (_mandantId != value)
                {
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                    Changed = true;
                    // Example with a loaded Mandant of Id 3 and MandantId = 8: the stored id
                    // becomes 8. Mandant = null then calls MandantId = 0, which zeroes it and
                    // raises MandantId, and then Mandant is raised. The next assignment restores 8
                    // and raises MandantId once more. Without that restore the id would end at 0.
                    if (_mandant != null && _mandant.Id != value)
                    {
                        Mandant = null;
                        MandantLoaded = false;
                        _mandantId = value;
                        OnPropertyChanged("MandantId");
                    }
                }
            }
        }

        /// <summary>
        /// Same silent assignment as SetMandant, here for KontoForderung.
        /// </summary>
        protected internal void SetKontoForderung(Konto value, bool raisePropertyChanged)
        {
            _kontoForderung = value;
            if (value == null) _kontoForderungId = 0;
            else _kontoForderungId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("KontoForderung");
        }

        /// <summary>
        /// Set to false only by KontoForderungId when a mismatched reference is dropped.
        /// </summary>
        [Browsable(false)]
        public bool KontoForderungLoaded
        {
            get
            {
                return _kontoForderungLoaded;
            }
            set
            {
                _kontoForderungLoaded = value;
            }
        }

        public virtual long KontoForderungId
        {
            get
            {
                // Falls back to the stored id while KontoForderung is null.
                return KontoForderung != null ? KontoForderung.Id : _kontoForderungId;
            }
            set
            {
                if (_kontoForderungId != value)
                {
                    _kontoForderungId = value;
                    OnPropertyChanged("KontoForderungId");
                    Changed = true;
                    // Same drop-and-restore sequence as MandantId. The restore is needed because
                    // clearing the reference writes 0.
                    if (_kontoForderung != null && _kontoForderung.Id != value)
                    {
                        KontoForderung = null;
                        KontoForderungLoaded = false;
                        _kontoForderungId = value;
                        OnPropertyChanged("KontoForderungId");
                    }
                }
            }
        }

        /// <summary>
        /// Silent assignment of KontoVerbindlichkeit and its id. Changed is not touched.
        /// </summary>
        protected internal void SetKontoVerbindlichkeit(Konto value, bool raisePropertyChanged)
        {
            _kontoVerbindlichkeit = value;
            if (value == null) _kontoVerbindlichkeitId = 0;
            else _kontoVerbindlichkeitId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("KontoVerbindlichkeit");
        }

        [Browsable(false)]
        public bool KontoVerbindlichkeitLoaded
        {
            get
            {
                return _kontoVerbindlichkeitLoaded;
            }
            set
            {
                _kontoVerbindlichkeitLoaded = value;
            }
        }

        public virtual long KontoVerbindlichkeitId
        {
            get
            {
                // The stored id survives while the reference is null, for example after a mismatch
                // has cleared it.
                return KontoVerbindlichkeit != null ? KontoVerbindlichkeit.Id : _kontoVerbindlichkeitId;
            }
            set
            {
                if (_kontoVerbindlichkeitId != value)
                {
                    _kontoVerbindlichkeitId = value;
                    OnPropertyChanged("KontoVerbindlichkeitId");
                    Changed = true;
                    // A loaded object with a different Id is dropped and the requested id is
                    // written again after the clearing.
                    if (_kontoVerbindlichkeit != null && _kontoVerbindlichkeit.Id != value)
                    {
                        KontoVerbindlichkeit = null;
                        KontoVerbindlichkeitLoaded = false;
                        _kontoVerbindlichkeitId = value;
                        OnPropertyChanged("KontoVerbindlichkeitId");
                    }
                }
            }
        }

        /// <summary>
        /// Silent assignment of Gegenkonto and its id, with the event optional.
        /// </summary>
        protected internal void SetGegenkonto(Sachkonto value, bool raisePropertyChanged)
        {
            _gegenkonto = value;
            if (value == null) _gegenkontoId = 0;
            else _gegenkontoId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("Gegenkonto");
        }

        [Browsable(false)]
        public bool GegenkontoLoaded
        {
            get
            {
                return _gegenkontoLoaded;
            }
            set
            {
                _gegenkontoLoaded = value;
            }
        }

        public virtual long GegenkontoId
        {
            get
            {
                // Prefers the loaded Gegenkonto's Id and otherwise returns the stored one.
                return Gegenkonto != null ? Gegenkonto.Id : _gegenkontoId;
            }
            set
            {
                if (_gegenkontoId != value)
                {
                    _gegenkontoId = value;
                    OnPropertyChanged("GegenkontoId");
                    Changed = true;
                    // Same drop-and-restore sequence: GegenkontoLoaded becomes false and the new
                    // id is kept.
                    if (_gegenkonto != null && _gegenkonto.Id != value)
                    {
                        Gegenkonto = null;
                        GegenkontoLoaded = false;
                        _gegenkontoId = value;
                        OnPropertyChanged("GegenkontoId");
                    }
                }
            }
        }

        /// <summary>
        /// Silent assignment of GegenkontoSVZ and its id, without Changed.
        /// </summary>
        protected internal void SetGegenkontoSVZ(Sachkonto value, bool raisePropertyChanged)
        {
            _gegenkontoSVZ = value;
            if (value == null) _gegenkontoSVZId = 0;
            else _gegenkontoSVZId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("GegenkontoSVZ");
        }

        [Browsable(false)]
        public bool GegenkontoSVZLoaded
        {
            get
            {
                return _gegenkontoSVZLoaded;
            }
            set
            {
                _gegenkontoSVZLoaded = value;
            }
        }

        public virtual long GegenkontoSVZId
        {
            get
            {
                // Prefers the loaded GegenkontoSVZ's Id and otherwise returns the stored one.
                return GegenkontoSVZ != null ? GegenkontoSVZ.Id : _gegenkontoSVZId;
            }
            set
            {
                if (_gegenkontoSVZId != value)
                {
                    _gegenkontoSVZId = value;
                    OnPropertyChanged("GegenkontoSVZId");
                    Changed = true;
                    // Clearing GegenkontoSVZ zeroes the stored id through its setter, so the
                    // requested value is written back.
                    if (_gegenkontoSVZ != null && _gegenkontoSVZ.Id != value)
                    {
                        GegenkontoSVZ = null;
                        GegenkontoSVZLoaded = false;
                        _gegenkontoSVZId = value;
                        OnPropertyChanged("GegenkontoSVZId");
                    }
                }
            }
        }

        DateTime _gueltigAb;
        ArchivKennzeichnen _archivKz;

        DrariRia.Mandant _mandant;

        Konto _kontoForderung;
        Konto _kontoVerbindlichkeit;
        Sachkonto _gegenkonto;
        Sachkonto _gegenkontoSVZ;

        #region helper
        /// <summary>
        /// Stored ids are read while the matching reference is null, and 0 means none. The Loaded
        /// flags start false.
        /// </summary>
        bool _mandantLoaded = false;
        long _mandantId = 0;
        bool _kontoForderungLoaded = false;
        long _kontoForderungId = 0;
        bool _kontoVerbindlichkeitLoaded = false;
        long _kontoVerbindlichkeitId = 0;
        bool _gegenkontoLoaded = false;
        long _gegenkontoId = 0;
        bool _gegenkontoSVZLoaded = false;
        long _gegenkontoSVZId = 0;
        #endregion

        /// <summary>
        /// Creates a new UStVAKonten object.
        /// </summary>
        public UStVAKonten()
        {
        }

        #region BaseObject equivalence
        /// <summary>
        /// Checks for equivalence with another BaseObject-derived object.
        /// </summary>
        public static bool BaseObjectEquals(UStVAKonten x, UStVAKonten y)
        {
            // Delegates with true and no predicate, so all seven properties are compared.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Checks for equivalence with another BaseObject-derived object.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Specifies, whether null references and
        /// empty arrays are to be treated as equal.</param>
        public static bool BaseObjectEquals(UStVAKonten x, UStVAKonten y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance or two nulls give true, and exactly one null gives false.
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // Ids are compared, not references, so an object holding only a stored id equals one
            // with a loaded reference of that Id. A predicate returning true for a property name
            // removes that comparison, and the && chain stops at the first mismatch.
            return (
                (((ignoreProperty != null && ignoreProperty("GueltigAb")) || x.GueltigAb == y.GueltigAb)
                    && ((ignoreProperty != null && ignoreProperty("ArchivKz")) || x.ArchivKz == y.ArchivKz)
                    && ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
                    && ((ignoreProperty != null && ignoreProperty("KontoForderungId")) || x.KontoForderungId == y.KontoForderungId)
                    && ((ignoreProperty != null && ignoreProperty("KontoVerbindlichkeitId")) || x.KontoVerbindlichkeitId == y.KontoVerbindlichkeitId)
                    && ((ignoreProperty != null && ignoreProperty("GegenkontoId")) || x.GegenkontoId == y.GegenkontoId)
                    && ((ignoreProperty != null && ignoreProperty("GegenkontoSVZId")) || x.GegenkontoSVZId == y.GegenkontoSVZId)
                )
            );
        }
        #endregion
    }
}
