/*
 * Bundles the assignment variants of one owner: a Mandant source, an Archiv source, a separate
 * ArchivAlle slot and the working copy Aktuell. Aktuell is created on first read as a clone of the
 * Archiv or Mandant source, chosen by Typ, so edits to it never reach the sources. Changes made to
 * Aktuell are passed on through this object's KontenzuordnungChanged, and switching the source
 * with SetArchivZuordnung or SetMandantZuordnung raises the event as well. GetSelectedKonten uses
 * Aktuell to filter a given account list, and the generic subclass only adds a typed key.
 */
using System;
using Vallalia.Stamm;

namespace Vallalia.Archiv.Kontenzuordnung
{
    #region Serializable KontenzuordnungBase
    /// <summary>
    /// Base for a KontenzuordnungBase
    /// </summary>
    [Serializable]
    public abstract class KontenzuordnungBase<TKey> : KontenzuordnungBase
    {

        /// <summary>
        /// Gibt den Schlüssel zurück.
        /// </summary>
        public abstract TKey Key { get;}
    }

    [Serializable]
    public abstract class KontenzuordnungBase
    {

        #region Daten
        /// <summary>
        /// Null means the slot has never been read or created. HasMandantZuordnung and
        /// HasArchivZuordnung test exactly this, so merely reading Mandant or Archiv makes them
        /// report true.
        /// </summary>
        private Kontenzuordnung _ktzMand;
        private Kontenzuordnung _ktzArch;
        private Kontenzuordnung _ktzActu;
        private Kontenzuordnung _ktzArchivAlle;
        #endregion Daten

        /// <summary>
        /// KontenzuordnungChangedEventHandler occurs when properties are changed.
        /// </summary>
        [field: NonSerialized]
        public event KontenzuordnungChangedEventHandler KontenzuordnungChanged;

        public Kontenzuordnung Aktuell
        {
            get
            {
                if (_ktzActu != null)
                {
                    return _ktzActu;
                }

                // With no working copy yet, Typ can only be Mandant, Unbekannt or Archiv. Only
                // Archiv starts from the archive source; every other case starts from the Mandant
                // source or an empty assignment. Either way the first read raises
                // KontenzuordnungChanged.
                switch (Typ)
                {
                    case KontenzuordnungTypEnum.Archiv:
                        SetArchivZuordnung();
                        break;
                    case KontenzuordnungTypEnum.Unbekannt:
                    case KontenzuordnungTypEnum.Keine:
                    default:
                        SetMandantZuordnung();
                        break;
                }
                return _ktzActu;
            }
        }

        public Kontenzuordnung Mandant
        {
            get
            {
                return _ktzMand ?? (_ktzMand = new Kontenzuordnung());
            }
        }

        public Kontenzuordnung Archiv
        {
            get
            {
                return _ktzArch ?? (_ktzArch = new Kontenzuordnung());
            }
        }

        public Kontenzuordnung ArchivAlle
        {
            get
            {
                return _ktzArchivAlle ?? (_ktzArchivAlle = new Kontenzuordnung());
            }
        }

        public KontenzuordnungTypEnum Typ
        {
            get
            {
                // Once a working copy exists, the type comes from that copy. A value-equal match
                // with the archive gives Archiv. An empty account list gives Keine if an archive
                // exists and Unbekannt otherwise. A filled list gives Mandant if a Mandant source
                // exists and Neu if not.
                if (_ktzActu != null)
                {
                    if (IsArchivZuordnung) return KontenzuordnungTypEnum.Archiv;
                    if (_ktzActu.KontenListe.Count == 0)
                    {
                        if (HasArchivZuordnung)
                        {
                            return KontenzuordnungTypEnum.Keine;
                        }
                        return KontenzuordnungTypEnum.Unbekannt;
                    }
                    if (!HasMandantZuordnung) return KontenzuordnungTypEnum.Neu;
                    return KontenzuordnungTypEnum.Mandant;
                }
                // Before any working copy exists, the Mandant source takes precedence over the
                // archive.
                if (HasMandantZuordnung) return KontenzuordnungTypEnum.Mandant;
                if (!HasArchivZuordnung) return KontenzuordnungTypEnum.Unbekannt;

                return KontenzuordnungTypEnum.Archiv;
            }
        }

        public bool HasArchivZuordnung
        {
            get
            {
                return _ktzArch != null;
            }
        }
        public bool IsArchivZuordnung
        {
            get
            {
                if( _ktzActu == null)
                {
                    if (!HasMandantZuordnung  && HasArchivZuordnung) return true;
                    return false;
                }
                // Equals compares values, so a clone of the archive matches it as long as the
                // compared settings and account list stay equal. With no archive, Equals(null)
                // returns false.
                return _ktzActu.Equals(_ktzArch);
            }
        }
        public void SetArchivZuordnung()
        {
            if (_ktzActu != null)
            {
                // The old copy is detached first so that a replaced working copy stops forwarding
                // events. Removing with a new delegate works because delegates with the same
                // target and method compare equal.
                _ktzActu.KontenzuordnungChanged -= new KontenzuordnungChangedEventHandler(ktzActu_KontenzuordnungChanged);
            }
            if (_ktzArch != null)
            {
                // Aktuell is a clone, so later edits to it leave the archive source untouched.
                // When no archive exists, an empty assignment is used instead.
                _ktzActu = (Kontenzuordnung)_ktzArch.Clone();
            }
            else
            {
                _ktzActu = new Kontenzuordnung();
            }
            _ktzActu.KontenzuordnungChanged += new KontenzuordnungChangedEventHandler(ktzActu_KontenzuordnungChanged);
            OnKontenzuordnungChanged(System.EventArgs.Empty);
        }


        public bool HasMandantZuordnung
        {
            get
            {
                return (_ktzMand != null);
            }
        }

        public void SetMandantZuordnung()
        {
            if (_ktzActu != null)
            {
                _ktzActu.KontenzuordnungChanged -= new KontenzuordnungChangedEventHandler(ktzActu_KontenzuordnungChanged);
            }
            if (_ktzMand != null)
            {
                // Works like SetArchivZuordnung, with the Mandant source cloned instead of the
                // archive.
                _ktzActu = (Kontenzuordnung)_ktzMand.Clone();
            }
            else {
                _ktzActu = new Kontenzuordnung();
            }
            _ktzActu.KontenzuordnungChanged += new KontenzuordnungChangedEventHandler(ktzActu_KontenzuordnungChanged);
            OnKontenzuordnungChanged(System.EventArgs.Empty);
        }


        #region EventHandler

        protected void OnKontenzuordnungChanged(EventArgs e)
        {
            OnKontenzuordnungChanged(this, e);
        }
        private void OnKontenzuordnungChanged(object sender, EventArgs e)
        {
            // Make a temporary copy of the event to avoid possibility of 
            // a race condition if the last subscriber unsubscribes 
            // immediately after the null check and before the event is raised.
            KontenzuordnungChangedEventHandler handler = KontenzuordnungChanged;

            // Event will be null if there are no subscribers 
            if (handler != null)
            {
                // Call to raise the event.
                handler(sender, e);
            }

        }
        private void ktzActu_KontenzuordnungChanged(object sender, EventArgs e)
        {
            this.OnKontenzuordnungChanged(sender, e);
        }
        #endregion

        #region Methoden
        public Konten GetSelectedKonten(Konten kontenListe)
        {
            // Keeps those accounts of the given list whose Nummer appears in Aktuell. Reading
            // Aktuell here may first create the working copy and raise the change event.
            if (kontenListe == null) throw new ArgumentNullException("kontenListe", "Die Liste der Konten darf nicht NULL sein!");
            Konten result = new Konten();

            foreach (Konto konto in kontenListe)
            {
                if (this.Aktuell.KontenListe.ExistKonto(konto.Nummer))
                {
                    result.AddKonto(konto);
                }
            }

            return result;
        }
        #endregion
    }
    #endregion
}
