using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Businessobjekt für einen StdAuftragSB
    /// baseklass: BaseObject
    /// </summary>
    [Serializable()]
    public class
        StdAuftragSB : BaseObject
    {
        /// <summary>
        /// Konstruktor eines StdAuftragSB-Objektes
        /// </summary>
        public
            StdAuftragSB()
            : base()
        {

        }
        #region INTERNALS
        ///<summary>Lokale Variable für die Eigenschaft Auftrag.</summary>
        private StandardAuftragBase _auftrag = null;
        ///<summary>Lokale Variable für die Eigenschaft Sachbearbeiter.</summary>
        private DrariRia.SbBase _sachbearbeiter = null;
        /// <summary>
        /// The Loaded flags are only ever set to false in this class, when the id setter detaches
        /// an object.
        /// </summary>
        private bool _auftragLoaded = false;
        private Int64 _auftragId = 0;
        private bool _sachbearbeiterLoaded = false;
        private Int64 _sachbearbeiterId = 0;
        #endregion
        #region CONSTANTS
        #endregion
        /// <summary>
        /// #D#<code>Auftrag</code> für den StdAuftragSB-StandardAuftragBase.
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
                // The test is by reference; an instance with the same Id still replaces the stored
                // one.
                if (!object.ReferenceEquals(_auftrag, value))
                {
                    // The field is set before AuftragId so that the id setter finds the same Id
                    // and keeps this object.
                    _auftrag = value;
                    this.Changed = true;
                    this.AuftragId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Auftrag"));
                }
            }
        }
        /// <summary>
        /// #D#<code>Sachbearbeiter</code> für den StdAuftragSB-SbBase.
        /// </summary>
        [RequiredAttribute(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual
            DrariRia.SbBase
            Sachbearbeiter
        {
            get
            {
                return _sachbearbeiter;
            }
            set
            {
                if (!object.ReferenceEquals(_sachbearbeiter, value))
                {
                    _sachbearbeiter = value;
                    this.Changed = true;
                    // A null Sachbearbeiter sets the id to 0. Because the field is set first, the
                    // id setter does not detach the new object.
                    this.SachbearbeiterId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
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
                // An attached object's Id takes priority over the stored id.
                return Auftrag != null ? Auftrag.Id : _auftragId;
            }

            set
            {
                if (_auftragId != value)
                {
                    _auftragId = value;
                    OnPropertyChanged("AuftragId");
                    this.Changed = true;
                    if (_auftrag != null)
                    {
                        // A mismatch between the attached object's Id and the new id detaches the
                        // object.
                        if (_auftrag.Id != value)
                        {
                            // This re-enters the setter with 0. For example, attached Id 5 and
                            // assigning 7 goes 5 → 0, and the next line sets 7.
                            Auftrag = null;
                            _auftragLoaded = false;
                            _auftragId = value;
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
        public bool SachbearbeiterLoaded
        {
            get
            {
                return _sachbearbeiterLoaded;
            }
            set
            {
                _sachbearbeiterLoaded = value;
            }
        }
        /// <summary>
        /// #D#ID auf Eigenschaft <code>Sachbearbeiter.Id</code> in Baseklasse <code>SbBase</code> oder
        /// setze die tatsächliche ID des Eigenschaft-Objekts.
        /// </summary>
        public virtual long SachbearbeiterId
        {
            get
            {
                // An attached Sachbearbeiter object's Id takes priority over the stored id.
                return Sachbearbeiter != null ? Sachbearbeiter.Id : _sachbearbeiterId;
            }

            set
            {
                // Assigning the id already stored does nothing, even when the attached object's Id
                // differs.
                if (_sachbearbeiterId != value)
                {
                    _sachbearbeiterId = value;
                    OnPropertyChanged("SachbearbeiterId");
                    this.Changed = true;
                    if (_sachbearbeiter != null)
                    {
                        if (_sachbearbeiter.Id != value)
                        {
                            // Setting Sachbearbeiter to null resets _sachbearbeiterId to 0 through
                            // the recursive setter call, so it is restored afterwards.
                            Sachbearbeiter = null;
                            _sachbearbeiterLoaded = false;
                            _sachbearbeiterId = value;
                            OnPropertyChanged("SachbearbeiterId");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// <para>
        ///     set <code>Sachbearbeiter</code> Object on Eigenschaft <code>Sachbearbeiter</code> in Baseklasse <code>SbBase</code>.
        /// </para>
        /// <para>
        ///     Wird von Business Layer Funktion<code>PopulateRelationships</code> zum setzen der echten
        ///     Objektlinks benutzt.
        /// </para>
        /// </summary>
        /// <param name="value">The Object to set</param>
        /// <param name="raisePropertyChanged">Raise property Changed Event for Eigenschaft <code>Sachbearbeiter</code></param>
        protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
        {
            // Used to link objects without marking the record changed or touching
            // SachbearbeiterLoaded.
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
                OnPropertyChanged("Sachbearbeiter");
            }
        }
        /// <summary>
        /// Vergleicht zwei StdAuftragSB Objekte auf Gleichheit. 
        /// </summary>
        /// <remarks>Wird von der Standard BaseObject Compare implementation genutzt</remarks>
        /// <param name="x">Erstes Objekt</param>
        /// <param name="y">Zweites Objekt</param>
        /// <returns>True, wenn Objekte identisch</returns>
        public static bool BaseObjectEquals(StdAuftragSB x, StdAuftragSB y)
        {
            return BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// Vergleicht zwei StdAuftragSB Objekte auf Gleichheit. 
        /// </summary>
        /// <remarks>Wird von der Standard BaseObject Compare implementation genutzt</remarks>
        /// <param name="x">Erstes Objekt</param>
        /// <param name="y">Zweites Objekt</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">
        ///     Wenn <c>true</c>, werden null und leere Arrays als identisch eingestuft
        /// </param>
        /// <param name="ignoreProperty">Dynamische Prüfung, welche Eigenschaft nicht verglichen werden soll.</param>
        /// <returns>True, wenn Objekte identisch</returns>
        public static bool BaseObjectEquals(StdAuftragSB x, StdAuftragSB y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if(object.ReferenceEquals(x, y))
            {
                return true;
            }

            if(x == null || y == null)
            {
                return false;
            }

            // Only the ids are compared, so a loaded and an unloaded reference with the same id
            // are equal.
            if
            (
                    (ignoreProperty != null && ignoreProperty("AuftragId"))
                ||  x.AuftragId == y.AuftragId
            )
            {
                if
                (
                        (ignoreProperty != null && ignoreProperty("SachbearbeiterId"))
                    ||  x.SachbearbeiterId == y.SachbearbeiterId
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
