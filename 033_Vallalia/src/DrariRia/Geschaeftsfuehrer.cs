/*
 * Geschaeftsfuehrer record tied to one Mandant through a dated assignment object, whose start and
 * end are exposed as Eintrittsdatum and Austrittsdatum. The public constructor registers the
 * record with its Mandant for an open-ended period and keeps the returned assignment.
 * SetGeschaeftsfuehrung attaches an existing assignment instead. ChangedDatas collects unsaved or
 * changed state from the record, its person, that person's contacts and its Verguetung
 * assignments. The class also carries the ZeichnungsBer dictionaries, which have their own change
 * event, and a list of limits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
    [Serializable]
    public class Geschaeftsfuehrer : GeschaeftsfuehrerBase
    {
        private Mandant geschaeftsfuehrerBei;
        private StichtagZuordnung<GeschaeftsfuehrerBase> zuordnung;

        private bool _limitsLoaded = false;
        private IDictionary<long, long> zeichnungsBerZugeordneteGeschf = new Dictionary<long, long>();
        private IDictionary<long, long> zeichnungsBerZugeordneteGeschfOrig = new Dictionary<long, long>();
        private readonly IList<GeschaeftsfuehrerLimit> limits = new List<GeschaeftsfuehrerLimit>();

        /// <summary>
        /// Leaves the Mandant and the assignment null. Until SetGeschaeftsfuehrung has run,
        /// Eintrittsdatum and Austrittsdatum throw NullReferenceException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nur für interne Verwendung", true)]
        public Geschaeftsfuehrer() : base()
        {
        }

        public Geschaeftsfuehrer(Mandant geschaeftsfuehrerBei)
            : base()
        {
            if (geschaeftsfuehrerBei == null)
            {
                throw new ArgumentNullException("geschaeftsfuehrerBei");
            }
            this.geschaeftsfuehrerBei = geschaeftsfuehrerBei;
            // The assignment covers MinValue to MaxValue, so a new record starts with no entry or
            // exit limit.
            this.zuordnung =
                geschaeftsfuehrerBei.AddGeschaeftsfuehrer(this, DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>
        /// Obsolete without the error flag, so internal callers get only a compiler warning. Both
        /// arguments replace the current Mandant and assignment together.
        /// </summary>
        [Obsolete("Nur für interne Verwendung")]
        internal void SetGeschaeftsfuehrung(Mandant geschaeftsfuehrerBei, StichtagZuordnung<GeschaeftsfuehrerBase> zuordnung)
        {
            if (geschaeftsfuehrerBei == null)
            {
                throw new ArgumentNullException("geschaeftsfuehrerBei");
            }
            if (zuordnung == null)
            {
                throw new ArgumentNullException("zuordnung");
            }
            this.geschaeftsfuehrerBei = geschaeftsfuehrerBei;
            this.zuordnung = zuordnung;
        }

        public bool ChangedDatas
        {
            get 
            {
                // Zustand der Geschäftsführerzuordnung prüfen.
                if (this.Id == 0 || this.Changed)
                    return true;

                // Without a Person, only the record and its Verguetung assignments are checked.
                // Each person kind first checks its own Daten.Eigenschaft, then the shared person
                // and contact checks follow.
                if (this.Person != null)
                {
                    if (this.Person is NatuerlichePerson && ((NatuerlichePerson)this.Person).Daten.Eigenschaft.Changed)
                        return true;
                    if (this.Person is JuristischePerson && ((JuristischePerson)this.Person).Daten.Eigenschaft.Changed)
                        return true;
                    if (this.Person.Id == 0 || this.Person.Changed)
                        return true;
                    foreach (Kontakt k in (IEnumerable<Kontakt>)this.Person.Kontakte)
                    {
                        if (k.Id == 0 || k.Changed)
                            return true;
                    }
                }

                foreach (StichtagZuordnung<GeschaeftsfuhrerVerguetung> zuordnung in this.Verguetung)
                {
                    if (zuordnung.Id == 0 || zuordnung.Changed || zuordnung.Eigenschaft.Id == 0 || zuordnung.Eigenschaft.Changed)
                        return true;
                }

                // Limits and the ZeichnungsBer dictionaries do not take part in this check.
                return false;
            }
        }

        [Browsable(false)]
        public Mandant GeschaeftsfuehrerBei
        {
            get { return geschaeftsfuehrerBei; }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        public DateTime Eintrittsdatum
        {
            get
            {
                return zuordnung.GueltigAb;
            }
            set
            {
                // The event is raised only on a real change, after the assignment has been
                // updated.
                if (zuordnung.GueltigAb != value)
                {
                    zuordnung.GueltigAb = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Eintrittsdatum"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        public DateTime Austrittsdatum
        {
            get
            {
                return zuordnung.GueltigBis;
            }
            set
            {
                if (zuordnung.GueltigBis != value)
                {
                    zuordnung.GueltigBis = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Austrittsdatum"));
                }
            }
        }

        [Browsable(false)]
        public IDictionary<long, long> ZeichnungsBerZugeordneteGeschaeftsfuehrer
        {
            get
            {
                return zeichnungsBerZugeordneteGeschf;
            }
            set
            {
                // Replacing the dictionary always raises ZeichBerPropertyChanged, even when the
                // same instance is assigned again. Adding or removing entries in the returned
                // dictionary raises nothing.
                zeichnungsBerZugeordneteGeschf = value;
                this.OnZeichBerPropertyChanged("ZeichnungsBerZugeordneteGeschaeftsfuehrer");
            }
        }

        [Browsable(false)]
        public IDictionary<long, long> ZeichnungsBerZugeordneteGeschaeftsfuehrerOrig
        {
            get
            {
                return zeichnungsBerZugeordneteGeschfOrig;
            }
            set
            {
                // Unlike the current dictionary, replacing this one raises no event.
                zeichnungsBerZugeordneteGeschfOrig = value;
            }
        }

        /// <summary>
        /// Handlers are not serialized, so after deserialization the event has no subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler ZeichBerPropertyChanged;

        protected void OnZeichBerPropertyChanged(String name)
        {
            if (ZeichBerPropertyChanged != null)
                ZeichBerPropertyChanged(this, new PropertyChangedEventArgs(name));

        }

        public void AddLimit(GeschaeftsfuehrerLimit item)
        {
            // The limit receives the Id the record has at this moment. For an unsaved record that
            // is 0, and nothing in this class updates it later.
            item.GeschaeftsfuehrerId = this.Id;
            limits.Add(item);
        }

        public virtual IList<GeschaeftsfuehrerLimit> Limits
        {
            get
            {
                // The live list is returned, so items added through it skip the Id stamping done
                // by AddLimit.
                return limits;
            }
        }

        [Browsable(false)]
        public bool LimitsLoaded
        {
            get
            {
                return _limitsLoaded;
            }
            // Only the class, derived classes and the assembly can set the flag; nothing in this
            // class sets it, so it stays false until someone does.
            protected internal set
            {
                _limitsLoaded = value;
            }
        }
    }
}
