using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Businessobjekt für einen StdAuftragLea
    /// baseklass: BaseObject
    /// </summary>
    [Serializable()]
    public class
        StdAuftragLea : BaseObject
    {
        /// <summary>
        /// Konstruktor eines StdAuftragLea-Objektes
        /// </summary>
        public
            StdAuftragLea()
            : base()
        {

        }
        #region INTERNALS
        ///<summary>Lokale Variable für die Eigenschaft Auftrag.</summary>
        private StandardAuftragBase _auftrag = null;
        ///<summary>Lokale Variable für die Eigenschaft Lea.</summary>
        private LeaTypBase _lea = null;
        /// <summary>
        /// The Loaded flags are cleared only by the id setters. This class never sets them to true.
        /// </summary>
        private bool _auftragLoaded = false;
        private Int64 _auftragId = 0;
        private bool _leaLoaded = false;
        private Int64 _leaId = 0;
        #endregion
        #region CONSTANTS
        #endregion
        /// <summary>
        /// #D#<code>Auftrag</code> für den StdAuftragLea-StandardAuftragBase.
        /// </summary>
        [RequiredAttribute(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual
            StandardAuftragBase
            Auftrag
        {
            get
            {
                return _auftrag;
            }
            set
            {
                // The test is by reference, so another instance with the same Id still replaces
                // the stored object.
                if (!object.ReferenceEquals(_auftrag, value))
                {
                    // The field is assigned before LeaId/AuftragId so that the id setter sees
                    // matching Ids and keeps the object.
                    _auftrag = value;
                    this.Changed = true;
                    this.AuftragId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Auftrag"));
                }
            }
        }
        /// <summary>
        /// #D#<code>Lea</code> für den StdAuftragLea-LeaTypBase.
        /// </summary>
        [RequiredAttribute(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual
            LeaTypBase
            Lea
        {
            get
            {
                return _lea;
            }
            set
            {
                if (!object.ReferenceEquals(_lea, value))
                {
                    _lea = value;
                    this.Changed = true;
                    this.LeaId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Lea"));
                }
            }
        }

        #region Reference Helper
        /// <summary>
        /// <para>
        /// </para>
        /// <para>
        /// Wird zur vermeindung von endlos rekursionen in der Serialisierung genutzt
        /// <para></para>
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool AuftragLoaded
        {
            get
            {
                return _auftragLoaded;
            }
            set
            {
                _auftragLoaded = value;
            }
        }
        /// <summary>
        /// #D#ID auf Eigenschaft <code>Auftrag.Id</code> in Baseklasse <code>StandardAuftragBase</code> oder
        /// setze die tatsächliche ID des Eigenschaft-Objekts.
        /// </summary>
        public virtual long AuftragId
        {
            get
            {
                // An attached object's Id overrides the stored id.
                return Auftrag != null ? Auftrag.Id : _auftragId;
            }

            set
            {
                // If the id is unchanged, the attached object stays even if its Id differs.
                if (_auftragId != value)
                {
                    _auftragId = value;
                    OnPropertyChanged("AuftragId");
                    this.Changed = true;
                    if (_auftrag != null)
                    {
                        if (_auftrag.Id != value)
                        {
                            // The null assignment re-enters this setter with 0. For example,
                            // attached Id 5 and assigning 7 goes 5 → 0 → 7 after the next line.
                            Auftrag = null;
                            _auftragLoaded = false;
                            _auftragId = value;
                            // This restores the requested id that the detach reset to 0.
                            OnPropertyChanged("AuftragId");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// <para>
        ///     set <code>Auftrag</code> Object on Eigenschaft <code>Auftrag</code> in Baseklasse <code>StandardAuftragBase</code>.
        /// </para>
        /// <para>
        ///     Wird von Business Layer Funktion<code>PopulateRelationships</code> zum setzen der echten
        ///     Objektlinks benutzt.
        /// </para>
        /// </summary>
        /// <param name="value">The Object to set</param>
        /// <param name="raisePropertyChanged">Raise property Changed Event for Eigenschaft <code>Auftrag</code></param>
        protected internal void SetAuftrag(StandardAuftragBase value, bool raisePropertyChanged)
        {
            // Changed is not set here, and the Loaded flag is untouched, so linking loaded objects
            // is not treated as a user edit.
            _auftrag = value;
            if (value == null)
            {
                _auftragId = 0;
            }
            else
            {
                _auftragId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Auftrag");
            }
        }
        /// <summary>
        /// <para>
        /// </para>
        /// <para>
        /// Wird zur vermeindung von endlos rekursionen in der Serialisierung genutzt
        /// <para></para>
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool LeaLoaded
        {
            get
            {
                return _leaLoaded;
            }
            set
            {
                _leaLoaded = value;
            }
        }
        /// <summary>
        /// #D#ID auf Eigenschaft <code>Lea.Id</code> in Baseklasse <code>LeaTypBase</code> oder
        /// setze die tatsächliche ID des Eigenschaft-Objekts.
        /// </summary>
        public virtual long LeaId
        {
            get
            {
                // An attached Lea object's Id takes priority over _leaId.
                return Lea != null ? Lea.Id : _leaId;
            }

            set
            {
                if (_leaId != value)
                {
                    _leaId = value;
                    OnPropertyChanged("LeaId");
                    this.Changed = true;
                    if (_lea != null)
                    {
                        if (_lea.Id != value)
                        {
                            // The detach resets _leaId to 0 through the Lea setter, so the value
                            // is written again afterwards.
                            Lea = null;
                            _leaLoaded = false;
                            _leaId = value;
                            OnPropertyChanged("LeaId");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// <para>
        ///     set <code>Lea</code> Object on Eigenschaft <code>Lea</code> in Baseklasse <code>LeaTypBase</code>.
        /// </para>
        /// <para>
        ///     Wird von Business Layer Funktion<code>PopulateRelationships</code> zum setzen der echten
        ///     Objektlinks benutzt.
        /// </para>
        /// </summary>
        /// <param name="value">The Object to set</param>
        /// <param name="raisePropertyChanged">Raise property Changed Event for Eigenschaft <code>Lea</code></param>
        protected internal void SetLea(LeaTypBase value, bool raisePropertyChanged)
        {
            // This writes the fields directly, without Changed, and raises only a Lea event, never
            // a LeaId event.
            _lea = value;
            if (value == null)
            {
                _leaId = 0;
            }
            else
            {
                _leaId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Lea");
            }
        }
        /// <summary>
        /// Vergleicht zwei StdAuftragLea Objekte auf Gleichheit. 
        /// </summary>
        /// <remarks>Wird von der Standard BaseObject Compare implementation genutzt</remarks>
        /// <param name="x">Erstes Objekt</param>
        /// <param name="y">Zweites Objekt</param>
        /// <returns>True, wenn Objekte identisch</returns>
        public static bool BaseObjectEquals(StdAuftragLea x, StdAuftragLea y)
        {
            return BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// Vergleicht zwei StdAuftragLea Objekte auf Gleichheit. 
        /// </summary>
        /// <remarks>Wird von der Standard BaseObject Compare implementation genutzt</remarks>
        /// <param name="x">Erstes Objekt</param>
        /// <param name="y">Zweites Objekt</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">
        ///     Wenn <c>true</c>, werden null und leere Arrays als identisch eingestuft
        /// </param>
        /// <param name="ignoreProperty">Dynamische Prüfung, welche Eigenschaft nicht verglichen werden soll.</param>
        /// <returns>True, wenn Objekte identisch</returns>
        public static bool BaseObjectEquals(StdAuftragLea x, StdAuftragLea y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if(object.ReferenceEquals(x, y))
            {
                return true;
            }

            if(x == null || y == null)
            {
                return false;
            }

            // Equality rests only on the two ids; objects with matching ids are equal whether or
            // not the references are loaded.
            if
            (
                    (ignoreProperty != null && ignoreProperty("AuftragId"))
                ||  x.AuftragId == y.AuftragId
            )
            {
                if
                (
                        (ignoreProperty != null && ignoreProperty("LeaId"))
                    ||  x.LeaId == y.LeaId
                )
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
