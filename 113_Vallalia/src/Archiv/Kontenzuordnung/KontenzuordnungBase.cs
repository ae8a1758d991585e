/*
 * Keeps a Mandant assignment, an Archiv assignment and a working copy of one of them, and chooses
 * which one to expose. The internal Mandant, Archiv and ArchivAlle getters create empty sources on
 * first access. SetArchivZuordnung and SetMandantZuordnung replace the working copy with a clone
 * of a source, so edits made through Aktuell do not reach that source object. Typ and
 * IsArchivZuordnung classify the state by which fields exist and what the working copy holds.
 * Changes inside the working copy, and each switch of source, are re-raised through
 * KontenzuordnungChanged.
 */
namespace Vallalia.Archiv.Kontenzuordnung
{
    using System;

    [Serializable]
    public class KontenzuordnungBase
    {
        /// <summary>
        /// HasMandantZuordnung and HasArchivZuordnung only test these fields for null, so merely
        /// reading the Mandant or Archiv getter makes them report true.
        /// </summary>
        private Kontenzuordnung ktzMand;
        private Kontenzuordnung ktzArch;
        /// <summary>
        /// Working copy returned by Aktuell; it is set only to a clone of a source or to a new
        /// instance.
        /// </summary>
        private Kontenzuordnung ktzActu;
        private Kontenzuordnung ktzArchivAlle;
        /// <summary>
        /// Kept out of serialization so that subscribers are not written along with the assignment.
        /// </summary>
        [field: NonSerialized]
        public event KontenzuordnungChangedEventHandler KontenzuordnungChanged;

        /// <summary>
        /// On first read the source is chosen through Typ. With no working copy, Typ is Archiv only
        /// when an archive exists and no Mandant assignment does. Every other case, including
        /// neither existing, takes SetMandantZuordnung, which then starts from an empty assignment.
        /// </summary>
        public Kontenzuordnung Aktuell
        {
            get
            {
                if (this.ktzActu == null)
                {
                    if (this.Typ == KontenzuordnungTypEnum.Archiv)
                    {
                        this.SetArchivZuordnung();
                    }
                    else
                    {
                        this.SetMandantZuordnung();
                    }
                }
                return this.ktzActu;
            }
        }

        internal Kontenzuordnung Mandant
        {
            get
            {
                if (this.ktzMand == null)
                {
                    this.ktzMand = new Kontenzuordnung();
                }
                return this.ktzMand;
            }
        }

        internal Kontenzuordnung Archiv
        {
            get
            {
                if (this.ktzArch == null)
                {
                    this.ktzArch = new Kontenzuordnung();
                }
                return this.ktzArch;
            }
        }

        internal Kontenzuordnung ArchivAlle
        {
            get
            {
                if (this.ktzArchivAlle == null)
                {
                    this.ktzArchivAlle = new Kontenzuordnung();
                }
                return this.ktzArchivAlle;
            }
        }

        /// <summary>
        /// With a working copy the result is Archiv when it equals the archive. Otherwise an empty
        /// list gives Keine if an archive exists, else Unbekannt, and a filled list gives Mandant
        /// if a Mandant assignment exists, else Neu. Without a working copy, only the sources that
        /// exist decide, with Mandant checked before Archiv.
        /// </summary>
        public KontenzuordnungTypEnum Typ
        {
            get
            {
                if (this.ktzActu != null)
                {
                    if (this.IsArchivZuordnung)
                    {
                        return KontenzuordnungTypEnum.Archiv;
                    }
                    if (this.ktzActu.KontenListe.Count == 0)
                    {
                        if (this.HasArchivZuordnung)
                        {
                            return KontenzuordnungTypEnum.Keine;
                        }
                        return KontenzuordnungTypEnum.Unbekannt;
                    }
                    if (this.HasMandantZuordnung)
                    {
                        return KontenzuordnungTypEnum.Mandant;
                    }
                    return KontenzuordnungTypEnum.Neu;
                }
                if (this.HasMandantZuordnung)
                {
                    return KontenzuordnungTypEnum.Mandant;
                }
                if (this.HasArchivZuordnung)
                {
                    return KontenzuordnungTypEnum.Archiv;
                }
                return KontenzuordnungTypEnum.Unbekannt;
            }
        }

        public bool HasArchivZuordnung
        {
            get
            {
                return (this.ktzArch != null);
            }
        }

        public bool IsArchivZuordnung
        {
            get
            {
                if (this.ktzActu != null)
                {
                    // Goes through Kontenzuordnung.Equals, because the working copy is a clone and
                    // not the archive object itself.
                    return this.ktzActu.Equals(this.ktzArch);
                }
                return (!this.HasMandantZuordnung && this.HasArchivZuordnung);
            }
        }

        public bool HasMandantZuordnung
        {
            get
            {
                return (this.ktzMand != null);
            }
        }

        public void SetArchivZuordnung()
        {
            // The old working copy is unhooked first, so its later changes no longer raise this
            // object's event.
            if (this.ktzActu != null)
            {
                this.ktzActu.KontenzuordnungChanged -= new KontenzuordnungChangedEventHandler(this.ktzActu_KontenzuordnungChanged);
            }
            if (this.ktzArch != null)
            {
                this.ktzActu = (Kontenzuordnung) this.ktzArch.Clone();
            }
            else
            {
                this.ktzActu = new Kontenzuordnung();
            }
            this.ktzActu.KontenzuordnungChanged += new KontenzuordnungChangedEventHandler(this.ktzActu_KontenzuordnungChanged);
            // Raised with this object as sender, while changes inside the working copy are
            // forwarded with the working copy as sender.
            this.OnKontenzuordnungChanged(EventArgs.Empty);
        }

        public void SetMandantZuordnung()
        {
            if (this.ktzActu != null)
            {
                this.ktzActu.KontenzuordnungChanged -= new KontenzuordnungChangedEventHandler(this.ktzActu_KontenzuordnungChanged);
            }
            if (this.ktzMand != null)
            {
                this.ktzActu = (Kontenzuordnung) this.ktzMand.Clone();
            }
            else
            {
                this.ktzActu = new Kontenzuordnung();
            }
            this.ktzActu.KontenzuordnungChanged += new KontenzuordnungChangedEventHandler(this.ktzActu_KontenzuordnungChanged);
            this.OnKontenzuordnungChanged(EventArgs.Empty);
        }

        protected void OnKontenzuordnungChanged(EventArgs e)
        {
            this.OnKontenzuordnungChanged(this, e);
        }

        private void OnKontenzuordnungChanged(object sender, EventArgs e)
        {
            if (this.KontenzuordnungChanged != null)
            {
                this.KontenzuordnungChanged(sender, e);
            }
        }

        private void ktzActu_KontenzuordnungChanged(object sender, EventArgs e)
        {
            this.OnKontenzuordnungChanged(sender, e);
        }
    }
}
