/*
 * Gives four BaseObject-derived classes their stored properties, and most setters return early on
 * an equal value and otherwise set Changed and raise a property-change event. Each reference to
 * another object (Notiz, LinkedVorgang, Sachbearbeiter, Funktionsgruppe) is kept both as the
 * object and as a long Id, with a Loaded flag beside it. Assigning the object writes its Id, or 0
 * for null. Assigning a different Id drops a held object whose Id disagrees, clears its Loaded
 * flag and keeps the new Id, while the Id getter prefers the held object's Id. The Set methods
 * assign object and Id together without marking the object changed.
 */
using System;
using Vallalia;
using Vallalia.Kanzlei;
#pragma warning disable CS0612
#pragma warning disable CS0618
#pragma warning disable CS1591
#pragma warning disable CS0108

namespace Vallalia.Kanzlei
{
    [global::System.Serializable]
    [global::System.ComponentModel.DisplayNameAttribute("Notizkommentar")]
    public partial class NotizCommentBase : Vallalia.BaseObject
    {
        /// <summary>
        /// Held together with _notizId further down; the object and the Id are kept in step by the
        /// Notiz setter, the NotizId setter and SetNotiz.
        /// </summary>
        private Vallalia.Kanzlei.NotizBase _notiz;

        /// <summary>
        /// Leaves every field declared here at its default, so a new instance has null references
        /// and strings, Ids of 0 and false Loaded flags.
        /// </summary>
        public NotizCommentBase()
        {
        }

        /// <summary>
        /// Reference to the parent/container object or the Notiz referenced as linked ("verknüpft")  
        /// </summary>
        [global::Vallalia.ComponentModel.ListBrowsableAttribute(false)]
        [global::Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual Vallalia.Kanzlei.NotizBase Notiz
        {
            get
            {
                return this._notiz;
            }

            set
            {
                // An assignment equal to the current reference ends here, so Changed is not set
                // and neither Notiz nor NotizId raises an event.
                if (_notiz == value)
                {
                    return;
                }

                // The field is written before NotizId so that, when the NotizId setter checks for
                // a mismatch, it already sees the new object and keeps it instead of clearing it.
                this._notiz = value;
                this.Changed = true;
                // A null reference stores Id 0, so clearing Notiz and assigning a Notiz whose Id
                // is still 0 leave the same NotizId.
                this.NotizId = value == null ? 0 : value.Id;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Notiz"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        private Vallalia.NotizKommentarTyp _typ;

        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual Vallalia.NotizKommentarTyp Typ
        {
            get
            {
                return this._typ;
            }

            set
            {
                // Enum values are compared by their numeric value; an equal value returns without
                // marking the object changed.
                if (_typ == value)
                {
                    return;
                }

                this._typ = value;
                this.Changed = true;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Typ"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        private string _kommentar;

        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual string Kommentar
        {
            get
            {
                return this._kommentar;
            }

            set
            {
                // String == compares contents ordinally, so assigning an equal string held in
                // another instance does nothing, while changing null to an empty string counts as
                // a change.
                if (_kommentar == value)
                {
                    return;
                }

                this._kommentar = value;
                this.Changed = true;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kommentar"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        /// <summary>
        /// A second NotizBase reference, separate from Notiz, with its own LinkedVorgangId and
        /// LinkedVorgangLoaded; unlike Notiz it carries no Required attribute and its deletion
        /// attribute is SetNull instead of Cascade.
        /// </summary>
        private Vallalia.Kanzlei.NotizBase _linkedVorgang;

        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public virtual Vallalia.Kanzlei.NotizBase LinkedVorgang
        {
            get
            {
                return this._linkedVorgang;
            }

            set
            {
                if (_linkedVorgang == value)
                {
                    return;
                }

                this._linkedVorgang = value;
                this.Changed = true;
                // Same order as in Notiz: the field is set first so LinkedVorgangId sees the new
                // object as matching and does not clear it.
                this.LinkedVorgangId = value == null ? 0 : value.Id;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LinkedVorgang"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        private string _adresscode;

        public virtual string Adresscode
        {
            get
            {
                return this._adresscode;
            }

            set
            {
                if (_adresscode == value)
                {
                    return;
                }

                this._adresscode = value;
                this.Changed = true;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Adresscode"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        private string _auftragscode;

        public virtual string Auftragscode
        {
            get
            {
                return this._auftragscode;
            }

            set
            {
                if (_auftragscode == value)
                {
                    return;
                }

                this._auftragscode = value;
                this.Changed = true;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Auftragscode"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        /// <summary>
        /// Unlike the Id properties that shadow a reference, Id1, Id2 and ReplyId are plain
        /// numbers: setting them never touches any object field or Loaded flag.
        /// </summary>
        private int _id1;

        [global::Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int Id1
        {
            get
            {
                return this._id1;
            }

            set
            {
                if (_id1 == value)
                {
                    return;
                }

                this._id1 = value;
                this.Changed = true;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Id1"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        private int _id2;

        [global::Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int Id2
        {
            get
            {
                return this._id2;
            }

            set
            {
                if (_id2 == value)
                {
                    return;
                }

                this._id2 = value;
                this.Changed = true;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Id2"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        private long _replyId;

        [global::Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual long ReplyId
        {
            get
            {
                return this._replyId;
            }

            set
            {
                if (_replyId == value)
                {
                    return;
                }

                this._replyId = value;
                this.Changed = true;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ReplyId"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        /// <summary>
        /// Uses the same enum type as Typ but is stored, tracked and compared separately.
        /// </summary>
        private Vallalia.NotizKommentarTyp _replyType;

        public virtual Vallalia.NotizKommentarTyp ReplyType
        {
            get
            {
                return this._replyType;
            }

            set
            {
                if (_replyType == value)
                {
                    return;
                }

                this._replyType = value;
                this.Changed = true;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ReplyType"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        /// <summary>
        /// Its setter only writes the flag, without Changed or an event; apart from this setter,
        /// only the NotizId setter writes it, setting false when it drops a mismatched Notiz.
        /// </summary>
        private bool _notizLoaded;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool NotizLoaded
        {
            get
            {
                return this._notizLoaded;
            }

            set
            {
                this._notizLoaded = value;
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        /// <summary>
        /// The stored Id, reported by NotizId only while _notiz is null.
        /// </summary>
        private long _notizId;

        public virtual long NotizId
        {
            get
            {
                // A held Notiz wins over the stored Id, so if that object's Id changes after
                // assignment the getter follows it while _notizId keeps the old value.
                Vallalia.Kanzlei.NotizBase val = this.Notiz;
                return ((val != null) ? val.Id : _notizId);
            }

            set
            {
                // The check is against the stored field, not the getter, so a value equal to
                // _notizId returns early even if a held Notiz has some other Id.
                if (_notizId == value)
                {
                    return;
                }

                // The change event is raised and Changed set before the mismatch check, so
                // listeners see the new Id even when the object is then dropped.
                _notizId = value;
                OnPropertyChanged("NotizId");
                this.Changed = true;

                // For example, with a held Notiz of Id 3 and NotizId set to 5: _notizId becomes 5,
                // clearing Notiz runs this setter again with 0, which stores 0 and skips this
                // block since _notiz is now null, then the lines below put 5 back; listeners see
                // NotizId change three times.
                if (_notiz != null && _notiz.Id != value)
                {
                    this.Notiz = null;
                    _notizLoaded = false;
                    // Clearing Notiz through its setter ran this setter with 0, so the requested
                    // Id is written back and announced again.
                    this._notizId = value;
                    OnPropertyChanged("NotizId");
                }
            }
        }

        /// <summary>
        /// Assigns the reference and its Id directly, with no equality check, no Changed flag and
        /// no NotizId event; only the Notiz event is raised, and only when raisePropertyChanged is
        /// true. NotizLoaded is left as it is.
        /// </summary>
        protected internal void SetNotiz(Vallalia.Kanzlei.NotizBase value, bool raisePropertyChanged)
        {
            this._notiz = value;

            if (value == null)
            {
                _notizId = 0;
            }
            else
            {
                _notizId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Notiz");
            }
        }
    }
}

namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        /// <summary>
        /// Written only by its own setter and by the LinkedVorgangId setter below, which clears it
        /// when it drops a mismatched reference.
        /// </summary>
        private bool _linkedVorgangLoaded;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool LinkedVorgangLoaded
        {
            get
            {
                return this._linkedVorgangLoaded;
            }

            set
            {
                this._linkedVorgangLoaded = value;
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        private long _linkedVorgangId;

        /// <summary>
        /// Works like NotizId: a held LinkedVorgang supplies the Id; otherwise the stored
        /// _linkedVorgangId is returned, 0 when nothing was ever set.
        /// </summary>
        public virtual long LinkedVorgangId
        {
            get
            {
                Vallalia.Kanzlei.NotizBase val = this.LinkedVorgang;
                return ((val != null) ? val.Id : _linkedVorgangId);
            }

            set
            {
                if (_linkedVorgangId == value)
                {
                    return;
                }

                _linkedVorgangId = value;
                OnPropertyChanged("LinkedVorgangId");
                this.Changed = true;

                // With a held reference of Id 7 and a new value 9, the reference is cleared, the
                // nested call zeroes the field, and the next lines restore 9 and reset the Loaded
                // flag.
                if (_linkedVorgang != null && _linkedVorgang.Id != value)
                {
                    this.LinkedVorgang = null;
                    _linkedVorgangLoaded = false;
                    this._linkedVorgangId = value;
                    OnPropertyChanged("LinkedVorgangId");
                }
            }
        }

        /// <summary>
        /// Raises LinkedVorgang only on request and never LinkedVorgangId or Changed, so the object
        /// is not marked changed by this call.
        /// </summary>
        protected internal void SetLinkedVorgang(Vallalia.Kanzlei.NotizBase value, bool raisePropertyChanged)
        {
            this._linkedVorgang = value;

            if (value == null)
            {
                _linkedVorgangId = 0;
            }
            else
            {
                _linkedVorgangId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("LinkedVorgang");
            }
        }
    }
}


namespace Vallalia.Kanzlei
{
    [global::System.Serializable]
    public partial class NotizErinnerungBase : Vallalia.BaseObject
    {
        /// <summary>
        /// Same Notiz and NotizId pairing as in NotizCommentBase, with its own fields in this
        /// class.
        /// </summary>
        private Vallalia.Kanzlei.NotizBase _notiz;

        public NotizErinnerungBase()
        {
        }

        /// <summary>
        /// Reference to the parent/container object or the Notiz referenced as linked ("verknüpft")  
        /// </summary>
        [global::Vallalia.ComponentModel.ListBrowsableAttribute(false)]
        [global::Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual Vallalia.Kanzlei.NotizBase Notiz
        {
            get
            {
                return this._notiz;
            }

            set
            {
                if (_notiz == value)
                {
                    return;
                }

                this._notiz = value;
                this.Changed = true;
                this.NotizId = value == null ? 0 : value.Id;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Notiz"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizErinnerungBase
    {
        /// <summary>
        /// A reference to DrariRia.SbBase stored with SachbearbeiterId and SachbearbeiterLoaded;
        /// here it is marked required, unlike the Sachbearbeiter of NotizReadStatus.
        /// </summary>
        private DrariRia.SbBase _sachbearbeiter;

        [global::Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual DrariRia.SbBase Sachbearbeiter
        {
            get
            {
                return this._sachbearbeiter;
            }

            set
            {
                if (_sachbearbeiter == value)
                {
                    return;
                }

                this._sachbearbeiter = value;
                this.Changed = true;
                // A null reference gives SachbearbeiterId 0; the field was assigned first so the
                // Id setter finds the new object matching.
                this.SachbearbeiterId = value == null ? 0 : value.Id;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Sachbearbeiter"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizErinnerungBase
    {
        private System.DateTime _erinnernAm;

        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual System.DateTime ErinnernAm
        {
            get
            {
                return this._erinnernAm;
            }

            set
            {
                // DateTime equality compares ticks only, so a value that differs just in
                // DateTimeKind is treated as unchanged and not stored.
                if (_erinnernAm == value)
                {
                    return;
                }

                this._erinnernAm = value;
                this.Changed = true;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErinnernAm"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizErinnerungBase
    {
        /// <summary>
        /// Not Browsable and not change-tracked; the NotizId setter below resets it to false when
        /// it discards a mismatched Notiz.
        /// </summary>
        private bool _notizLoaded;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool NotizLoaded
        {
            get
            {
                return this._notizLoaded;
            }

            set
            {
                this._notizLoaded = value;
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizErinnerungBase
    {
        private long _notizId;

        public virtual long NotizId
        {
            get
            {
                Vallalia.Kanzlei.NotizBase val = this.Notiz;
                // Returns the held Notiz's Id when one is set; otherwise the stored Id, 0 after a
                // null assignment.
                return ((val != null) ? val.Id : _notizId);
            }

            set
            {
                if (_notizId == value)
                {
                    return;
                }

                _notizId = value;
                OnPropertyChanged("NotizId");
                this.Changed = true;

                // Drops the held Notiz only when its Id disagrees with the new value; a matching
                // object stays loaded.
                if (_notiz != null && _notiz.Id != value)
                {
                    this.Notiz = null;
                    _notizLoaded = false;
                    // Restores the value that the nested NotizId = 0 call from the Notiz setter
                    // overwrote.
                    this._notizId = value;
                    OnPropertyChanged("NotizId");
                }
            }
        }

        /// <summary>
        /// Writes reference and Id as a pair without setting Changed; passing null gives Id 0.
        /// </summary>
        protected internal void SetNotiz(Vallalia.Kanzlei.NotizBase value, bool raisePropertyChanged)
        {
            this._notiz = value;

            if (value == null)
            {
                _notizId = 0;
            }
            else
            {
                _notizId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Notiz");
            }
        }
    }
}

namespace Vallalia.Kanzlei
{
    public partial class NotizErinnerungBase
    {
        /// <summary>
        /// Only this setter and the SachbearbeiterId setter write the flag; neither marks the
        /// object changed.
        /// </summary>
        private bool _sachbearbeiterLoaded;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool SachbearbeiterLoaded
        {
            get
            {
                return this._sachbearbeiterLoaded;
            }

            set
            {
                this._sachbearbeiterLoaded = value;
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizErinnerungBase
    {
        private long _sachbearbeiterId;

        public virtual long SachbearbeiterId
        {
            get
            {
                DrariRia.SbBase val = this.Sachbearbeiter;
                // The held SbBase's Id takes precedence over the stored one.
                return ((val != null) ? val.Id : _sachbearbeiterId);
            }

            set
            {
                if (_sachbearbeiterId == value)
                {
                    return;
                }

                _sachbearbeiterId = value;
                OnPropertyChanged("SachbearbeiterId");
                this.Changed = true;

                // For a held Sachbearbeiter of Id 2 and a new Id 4: the reference is cleared,
                // which briefly sets the Id to 0, the Loaded flag becomes false and 4 is stored
                // again.
                if (_sachbearbeiter != null && _sachbearbeiter.Id != value)
                {
                    this.Sachbearbeiter = null;
                    _sachbearbeiterLoaded = false;
                    this._sachbearbeiterId = value;
                    OnPropertyChanged("SachbearbeiterId");
                }
            }
        }

        /// <summary>
        /// Bypasses the equality check and change tracking; the Sachbearbeiter event fires only if
        /// raisePropertyChanged is true, and no SachbearbeiterId event is raised.
        /// </summary>
        protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
        {
            this._sachbearbeiter = value;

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
    }
}


namespace Vallalia.Kanzlei
{
    [global::System.Serializable]
    public partial class NotizReadStatus : Vallalia.BaseObject
    {
        /// <summary>
        /// Holds a Notiz and a Sachbearbeiter with the same object-plus-Id scheme as the classes
        /// above.
        /// </summary>
        private Vallalia.Kanzlei.NotizBase _notiz;

        public NotizReadStatus()
        {
        }

        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [global::Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public virtual Vallalia.Kanzlei.NotizBase Notiz
        {
            get
            {
                return this._notiz;
            }

            set
            {
                if (_notiz == value)
                {
                    return;
                }

                this._notiz = value;
                this.Changed = true;
                this.NotizId = value == null ? 0 : value.Id;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Notiz"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizReadStatus
    {
        /// <summary>
        /// Unlike the Sachbearbeiter of NotizErinnerungBase, this one carries no Required
        /// attribute.
        /// </summary>
        private DrariRia.SbBase _sachbearbeiter;

        [global::Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public virtual DrariRia.SbBase Sachbearbeiter
        {
            get
            {
                return this._sachbearbeiter;
            }

            set
            {
                if (_sachbearbeiter == value)
                {
                    return;
                }

                this._sachbearbeiter = value;
                this.Changed = true;
                // Writes the Id after the field so the mismatch check in SachbearbeiterId finds
                // the new object and leaves it in place.
                this.SachbearbeiterId = value == null ? 0 : value.Id;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Sachbearbeiter"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizReadStatus
    {
        /// <summary>
        /// Set directly without change tracking; the NotizId setter clears it when the Id stops
        /// matching the held Notiz.
        /// </summary>
        private bool _notizLoaded;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool NotizLoaded
        {
            get
            {
                return this._notizLoaded;
            }

            set
            {
                this._notizLoaded = value;
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizReadStatus
    {
        private long _notizId;

        public virtual long NotizId
        {
            get
            {
                Vallalia.Kanzlei.NotizBase val = this.Notiz;
                // Prefers the held Notiz's Id; the stored field only matters while no Notiz is
                // held.
                return ((val != null) ? val.Id : _notizId);
            }

            set
            {
                if (_notizId == value)
                {
                    return;
                }

                _notizId = value;
                OnPropertyChanged("NotizId");
                this.Changed = true;

                // Reached after the new Id is already stored and announced; a held Notiz with
                // another Id is dropped and NotizLoaded reset.
                if (_notiz != null && _notiz.Id != value)
                {
                    this.Notiz = null;
                    _notizLoaded = false;
                    this._notizId = value;
                    // Second NotizId event, reporting the restored value after the nested call
                    // announced 0.
                    OnPropertyChanged("NotizId");
                }
            }
        }

        /// <summary>
        /// Sets reference and Id together; unlike the Notiz setter it also runs when the value is
        /// unchanged, and it never sets Changed.
        /// </summary>
        protected internal void SetNotiz(Vallalia.Kanzlei.NotizBase value, bool raisePropertyChanged)
        {
            this._notiz = value;

            if (value == null)
            {
                _notizId = 0;
            }
            else
            {
                _notizId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Notiz");
            }
        }
    }
}

namespace Vallalia.Kanzlei
{
    public partial class NotizReadStatus
    {
        /// <summary>
        /// Not change-tracked; reset by the SachbearbeiterId setter when that setter drops the held
        /// object.
        /// </summary>
        private bool _sachbearbeiterLoaded;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool SachbearbeiterLoaded
        {
            get
            {
                return this._sachbearbeiterLoaded;
            }

            set
            {
                this._sachbearbeiterLoaded = value;
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizReadStatus
    {
        /// <summary>
        /// Stored Id used by SachbearbeiterId only while _sachbearbeiter is null.
        /// </summary>
        private long _sachbearbeiterId;

        public virtual long SachbearbeiterId
        {
            get
            {
                DrariRia.SbBase val = this.Sachbearbeiter;
                return ((val != null) ? val.Id : _sachbearbeiterId);
            }

            set
            {
                if (_sachbearbeiterId == value)
                {
                    return;
                }

                _sachbearbeiterId = value;
                OnPropertyChanged("SachbearbeiterId");
                this.Changed = true;

                // With a held object of Id 10 and value 10, nothing is dropped; with value 11, the
                // object is cleared and 11 kept.
                if (_sachbearbeiter != null && _sachbearbeiter.Id != value)
                {
                    this.Sachbearbeiter = null;
                    _sachbearbeiterLoaded = false;
                    // Written back because clearing Sachbearbeiter via its setter zeroed the
                    // field.
                    this._sachbearbeiterId = value;
                    OnPropertyChanged("SachbearbeiterId");
                }
            }
        }

        /// <summary>
        /// No Changed flag and no SachbearbeiterId event; the Sachbearbeiter event fires only when
        /// raisePropertyChanged is true.
        /// </summary>
        protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
        {
            this._sachbearbeiter = value;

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
    }
}


namespace Vallalia.Kanzlei
{
    [global::System.Serializable]
    public partial class ProzCustomFunktionen : Vallalia.BaseObject
    {
        /// <summary>
        /// Holds Bezeichnung, FunktionTyp, Angaben, Sortierung and a Funktionsgruppe reference to
        /// another instance of the same class, with an Id and a Loaded flag like the other
        /// references.
        /// </summary>
        private string _bezeichnung;

        public ProzCustomFunktionen()
        {
        }

        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual string Bezeichnung
        {
            get
            {
                return this._bezeichnung;
            }

            set
            {
                // Strings compare by content; null and empty are different values, so a change
                // between them sets Changed.
                if (_bezeichnung == value)
                {
                    return;
                }

                this._bezeichnung = value;
                this.Changed = true;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class ProzCustomFunktionen
    {
        private Vallalia.ProzCustomFunktionTyp _funktionTyp;

        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual Vallalia.ProzCustomFunktionTyp FunktionTyp
        {
            get
            {
                return this._funktionTyp;
            }

            set
            {
                if (_funktionTyp == value)
                {
                    return;
                }

                this._funktionTyp = value;
                this.Changed = true;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FunktionTyp"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class ProzCustomFunktionen
    {
        private string _angaben;

        public virtual string Angaben
        {
            get
            {
                return this._angaben;
            }

            set
            {
                if (_angaben == value)
                {
                    return;
                }

                this._angaben = value;
                this.Changed = true;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Angaben"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class ProzCustomFunktionen
    {
        /// <summary>
        /// Refers to an instance of this same class, stored alongside FunktionsgruppeId and
        /// FunktionsgruppeLoaded.
        /// </summary>
        private Vallalia.Kanzlei.ProzCustomFunktionen _funktionsgruppe;

        /// <summary>
        /// The associated group of these functions. Can be null for root functions (no group).
        /// </summary>
        [global::Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public virtual Vallalia.Kanzlei.ProzCustomFunktionen Funktionsgruppe
        {
            get
            {
                return this._funktionsgruppe;
            }

            set
            {
                if (_funktionsgruppe == value)
                {
                    return;
                }

                this._funktionsgruppe = value;
                this.Changed = true;
                // A null group stores FunktionsgruppeId 0; the field is set first so the Id setter
                // keeps the new group.
                this.FunktionsgruppeId = value == null ? 0 : value.Id;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Funktionsgruppe"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class ProzCustomFunktionen
    {
        private int _sortierung;

        /// <summary>
        /// The order of the function group or function.
        /// </summary>
        [global::Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int Sortierung
        {
            get
            {
                return this._sortierung;
            }

            set
            {
                // An equal order value returns early; no range is enforced, so negative or
                // repeated values are stored as given.
                if (_sortierung == value)
                {
                    return;
                }

                this._sortierung = value;
                this.Changed = true;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Sortierung"));
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class ProzCustomFunktionen
    {
        /// <summary>
        /// Reset to false only by the FunktionsgruppeId setter when it drops a mismatched group;
        /// its own setter does no change tracking.
        /// </summary>
        private bool _funktionsgruppeLoaded;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool FunktionsgruppeLoaded
        {
            get
            {
                return this._funktionsgruppeLoaded;
            }

            set
            {
                this._funktionsgruppeLoaded = value;
            }
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class ProzCustomFunktionen
    {
        private long _funktionsgruppeId;

        public virtual long FunktionsgruppeId
        {
            get
            {
                // A held group's Id beats the stored _funktionsgruppeId; with no group and no Id
                // set, the result is 0.
                Vallalia.Kanzlei.ProzCustomFunktionen val = this.Funktionsgruppe;
                return ((val != null) ? val.Id : _funktionsgruppeId);
            }

            set
            {
                if (_funktionsgruppeId == value)
                {
                    return;
                }

                _funktionsgruppeId = value;
                OnPropertyChanged("FunktionsgruppeId");
                this.Changed = true;

                // Example: a held group with Id 12 and a new value 15 clears the group (the nested
                // call stores 0), resets the Loaded flag, then the next line puts 15 back.
                if (_funktionsgruppe != null && _funktionsgruppe.Id != value)
                {
                    this.Funktionsgruppe = null;
                    _funktionsgruppeLoaded = false;
                    this._funktionsgruppeId = value;
                    OnPropertyChanged("FunktionsgruppeId");
                }
            }
        }

        /// <summary>
        /// Assigns group and Id as a pair without touching Changed or FunktionsgruppeLoaded; the
        /// Funktionsgruppe event fires only if requested.
        /// </summary>
        protected internal void SetFunktionsgruppe(Vallalia.Kanzlei.ProzCustomFunktionen value, bool raisePropertyChanged)
        {
            this._funktionsgruppe = value;

            if (value == null)
            {
                _funktionsgruppeId = 0;
            }
            else
            {
                _funktionsgruppeId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Funktionsgruppe");
            }
        }
    }
}
