using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Businessobjekt für einen StdAuftragArtikel
    /// baseklass: BaseObject
    /// </summary>
    [Serializable()]
    public class
        StdAuftragArtikel : BaseObject
    {
        /// <summary>
        /// Konstruktor eines StdAuftragArtikel-Objektes
        /// </summary>
        public
            StdAuftragArtikel()
            : base()
        {

        }
        #region INTERNALS
        ///<summary>Lokale Variable für die Eigenschaft Auftrag.</summary>
        private StandardAuftragBase _auftrag = null;
        ///<summary>Lokale Variable für die Eigenschaft Artikel.</summary>
        private OrgaArtikelBase _artikel = null;
        /// <summary>
        /// The Loaded flags only change through their own setters or are cleared by the id setter.
        /// Nothing in this class sets them to true.
        /// </summary>
        private bool _auftragLoaded = false;
        /// <summary>
        /// This holds the id while no Auftrag object is attached. SetAuftrag and the id setter keep
        /// it in step with the attached object.
        /// </summary>
        private Int64 _auftragId = 0;
        private bool _artikelLoaded = false;
        private Int64 _artikelId = 0;
        #endregion
        #region CONSTANTS
        #endregion
        /// <summary>
        /// #D#<code>Auftrag</code> für den StdAuftragArtikel-StandardAuftragBase.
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
                // The test is by reference, so a different instance with the same Id still
                // replaces the stored object.
                if (!object.ReferenceEquals(_auftrag, value))
                {
                    // The field is set before AuftragId so that the id setter finds a matching
                    // _auftrag.Id and keeps the new object instead of dropping it.
                    _auftrag = value;
                    this.Changed = true;
                    // A null reference sets the id to 0. If _auftragId already equals value.Id, no
                    // id event is raised.
                    this.AuftragId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Auftrag"));
                }
            }
        }
        /// <summary>
        /// #D#<code>Artikel</code> für den StdAuftragArtikel-OrgaArtikelBase.
        /// </summary>
        [RequiredAttribute(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual
            OrgaArtikelBase
            Artikel
        {
            get
            {
                return _artikel;
            }
            set
            {
                if (!object.ReferenceEquals(_artikel, value))
                {
                    _artikel = value;
                    this.Changed = true;
                    this.ArtikelId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Artikel"));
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
                // An attached object's Id takes priority over the stored id, so the two cannot
                // drift apart while an object is attached.
                return Auftrag != null ? Auftrag.Id : _auftragId;
            }

            set
            {
                // Assigning the id the class already holds does nothing, even if the attached
                // object's Id differs.
                if (_auftragId != value)
                {
                    _auftragId = value;
                    OnPropertyChanged("AuftragId");
                    this.Changed = true;
                    // An attached object whose Id no longer matches is detached, so the reference
                    // and the id stay in agreement.
                    if (_auftrag != null)
                    {
                        if (_auftrag.Id != value)
                        {
                            // Setting Auftrag to null re-enters this setter with 0 and leaves
                            // _auftragId at 0. For example, with an object of Id 5 attached,
                            // assigning 7 passes through 0 here.
                            Auftrag = null;
                            _auftragLoaded = false;
                            // This restores the requested id after the detach cleared it, so the
                            // example above ends at 7 with no object attached.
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
            // The fields are written directly. Changed is not set and the Loaded flag is left as
            // it is, so linking a loaded object does not count as an edit.
            _auftrag = value;
            if (value == null)
            {
                _auftragId = 0;
            }
            else
            {
                _auftragId = value.Id;
            }
            // Even with the event, no AuftragId event is raised, although the id may have changed.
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
        public bool ArtikelLoaded
        {
            get
            {
                return _artikelLoaded;
            }
            set
            {
                _artikelLoaded = value;
            }
        }
        /// <summary>
        /// #D#ID auf Eigenschaft <code>Artikel.Id</code> in Baseklasse <code>OrgaArtikelBase</code> oder
        /// setze die tatsächliche ID des Eigenschaft-Objekts.
        /// </summary>
        public virtual long ArtikelId
        {
            get
            {
                // An attached Artikel object's Id takes priority over the stored id.
                return Artikel != null ? Artikel.Id : _artikelId;
            }

            set
            {
                // An equal id is ignored. A different id also detaches a mismatching Artikel
                // object; see the AuftragId setter for the sequence.
                if (_artikelId != value)
                {
                    _artikelId = value;
                    OnPropertyChanged("ArtikelId");
                    this.Changed = true;
                    if (_artikel != null)
                    {
                        if (_artikel.Id != value)
                        {
                            // Setting Artikel to null resets _artikelId to 0 through the recursive
                            // call, so the next line must restore the requested value.
                            Artikel = null;
                            _artikelLoaded = false;
                            _artikelId = value;
                            OnPropertyChanged("ArtikelId");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// <para>
        ///     set <code>Artikel</code> Object on Eigenschaft <code>Artikel</code> in Baseklasse <code>OrgaArtikelBase</code>.
        /// </para>
        /// <para>
        ///     Wird von Business Layer Funktion<code>PopulateRelationships</code> zum setzen der echten
        ///     Objektlinks benutzt.
        /// </para>
        /// </summary>
        /// <param name="value">The Object to set</param>
        /// <param name="raisePropertyChanged">Raise property Changed Event for Eigenschaft <code>Artikel</code></param>
        protected internal void SetArtikel(OrgaArtikelBase value, bool raisePropertyChanged)
        {
            // Like SetAuftrag, this bypasses Changed and the Loaded flag.
            _artikel = value;
            if (value == null)
            {
                _artikelId = 0;
            }
            else
            {
                _artikelId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Artikel");
            }
        }
        /// <summary>
        /// Vergleicht zwei StdAuftragArtikel Objekte auf Gleichheit. 
        /// </summary>
        /// <remarks>Wird von der Standard BaseObject Compare implementation genutzt</remarks>
        /// <param name="x">Erstes Objekt</param>
        /// <param name="y">Zweites Objekt</param>
        /// <returns>True, wenn Objekte identisch</returns>
        public static bool BaseObjectEquals(StdAuftragArtikel x, StdAuftragArtikel y)
        {
            return BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// Vergleicht zwei StdAuftragArtikel Objekte auf Gleichheit. 
        /// </summary>
        /// <remarks>Wird von der Standard BaseObject Compare implementation genutzt</remarks>
        /// <param name="x">Erstes Objekt</param>
        /// <param name="y">Zweites Objekt</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">
        ///     Wenn <c>true</c>, werden null und leere Arrays als identisch eingestuft
        /// </param>
        /// <param name="ignoreProperty">Dynamische Prüfung, welche Eigenschaft nicht verglichen werden soll.</param>
        /// <returns>True, wenn Objekte identisch</returns>
        public static bool BaseObjectEquals(StdAuftragArtikel x, StdAuftragArtikel y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if(object.ReferenceEquals(x, y))
            {
                return true;
            }

            if(x == null || y == null)
            {
                return false;
            }

            // The comparison uses ids only, so an unloaded reference and a loaded object with the
            // same id count as equal. Referenced objects are never compared field by field.
            if
            (
                    (ignoreProperty != null && ignoreProperty("AuftragId"))
                ||  x.AuftragId == y.AuftragId
            )
            {
                if
                (
                        (ignoreProperty != null && ignoreProperty("ArtikelId"))
                    ||  x.ArtikelId == y.ArtikelId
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
