/*
 * Keeps a bindable list of attachments and hides soft-deleted entries through a private filter
 * that the constructor installs. Entries are unique by file name: the string Add and every
 * insertion that passes through InsertItem reject a name that is already present. Deleting and
 * recovering through the IAttachmentCollection interface only flip the Geloescht flag of
 * AfaWgDokument entries, so the entries stay in the list. The filter, the counters and the lookups
 * then decide whether a flagged entry counts. Bulk adds switch list-change events off, reapply the
 * filter and then send a single reset to bound controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Eine einfache <see cref="BindingListView{IAttachment}"/> Implementierung.
    /// </summary>
    [Serializable]
    public class AfaWgDokumentCollection :
                BindingListView<IAttachment>, IAttachmentCollection
    {
        /// <summary>
        /// Filter instance used by the constructor and by AddRange. It holds a reference back to
        /// this collection so it can remove itself and apply itself again.
        /// </summary>
        private readonly DeletedFilter filter;

        public AfaWgDokumentCollection()
        {
            filter = new DeletedFilter(this);
            // Installed at construction, so a new list hides entries whose IsDeleted is true from
            // the start.
            ApplyCustomFilter(filter);
        }
        /// <summary>
        /// Returns false and adds nothing when an entry with the same FileName already exists.
        /// Otherwise it wraps the name in a new AfaWgDokument and returns true.
        /// </summary>
        public bool Add(string fileName)
        {
            if (Contains(fileName))
            {
                return false;
            }

            AfaWgDokument attach = new AfaWgDokument(fileName);
            Add(attach);
            return true;
        }
        private bool changed;
        /// <summary>
        /// Plain flag; nothing in this class sets or reads it.
        /// </summary>
        public bool Changed
        {
            get { return changed; }
            set { changed = value; }
        }

        #region Public Implementation

        /// <summary>
        /// Matches on DokumentId and also finds soft-deleted documents. Entries of other attachment
        /// types never match.
        /// </summary>
        public bool Contains(long dokumentid)
        {
            foreach (IAttachment item in this)
            {
                var item2 = item as AfaWgDokument;
                if (item2 != null && item2.DokumentId == dokumentid)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Counts AccessAttachment entries and does not check any deleted flag.
        /// </summary>
        public int CountVbAnlagen
        {
            get
            {
                int count = 0;

                foreach (IAttachment item in this)
                {
                    if (item is AccessAttachment)
                    {
                        count++;
                    }
                }

                return count;
            }
        }
        /// <summary>
        /// Counts only AfaWgDokument entries whose Geloescht is false, so soft-deleted documents
        /// and other attachment types are left out.
        /// </summary>
        public int CountWgDokumentAnlagen
        {
            get
            {
                int count = 0;

                foreach (IAttachment item in this)
                {
                    AfaWgDokument a = item as AfaWgDokument;
                    if (a != null && !a.Geloescht)
                    {
                        count++;
                    }
                }

                return count;
            }
        }
        /// <summary>
        /// Lazily yields the non-deleted documents whose BuchungBilanzId equals the given id. The
        /// scan runs while the caller enumerates.
        /// </summary>
        public IEnumerable<AfaWgDokument> FindBuchungsdokumente(long buchungsid)
        {
            foreach (IAttachment item in this)
            {
                var item2 = item as AfaWgDokument;
                if (item2 != null && !item2.Geloescht && item2.BuchungBilanzId == buchungsid)
                {
                    yield return item2;
                }
            }
        }
        /// <summary>
        /// A duplicate FileName is dropped here without an error, so adding a duplicate IAttachment
        /// leaves the list unchanged. The string Add checks beforehand so it can report this case
        /// as false.
        /// </summary>
        protected override void InsertItem(int index, IAttachment item)
        {
            if (Contains(item.FileName))
            {
                return;
            }
            base.InsertItem(index, item);
        }
        #endregion

        #region IAttachmentCollection Members

        void IAttachmentCollection.AddRange(IEnumerable<string> filenames)
        {
            // Events are off so bound views do not refresh once per file. Duplicate names are
            // skipped by Add.
            RaiseListChangedEvents = false;
            foreach (string filename in filenames)
            {
                Add(filename);
            }
            // Reapplying the filter lets it evaluate the new entries before the single
            // ResetBindings tells listeners about them.
            filter.Apply();
            RaiseListChangedEvents = true;
            ResetBindings();
        }

        bool IAttachmentCollection.AllowAdd
        {
            get { return true; }
        }

        bool IAttachmentCollection.AllowRemove
        {
            get { return true; }
        }

        /// <summary>
        /// Feststellen ob ein Dokument oder eine Datei vorhanden ist.
        /// </summary>
        /// <param name="fullFileName">Der Dateiname mit Laufwerk.</param>
        /// <returns>TRUE, wenn das Dokument oder die Datei vorhanden ist, ansonsten FALSE.</returns>
        public bool Contains(string fullFileName)
        {
            // Uses string ==, which is ordinal and case-sensitive, so the same file spelled with
            // different case or path form counts as new.
            return Exists(find => find.FileName == fullFileName);
        }

        bool IAttachmentCollection.DeletedSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Always reports false and discards any assigned value.
        /// </summary>
        bool IAttachmentCollection.IncludeDeleted
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Clears Geloescht on each AfaWgDokument in the argument and resets the bindings after
        /// each one. Other attachment types are skipped.
        /// </summary>
        void IAttachmentCollection.RecoverAll(IEnumerable<IAttachment> attachments)
        {
            foreach (IAttachment att in attachments)
            {
                AfaWgDokument afa = att as AfaWgDokument;
                if (afa != null)
                {
                    afa.Geloescht = false;
                    ResetBindings();
                    continue;
                }                
            }
        }

        /// <summary>
        /// Soft delete: sets Geloescht instead of removing the entry, so RecoverAll can restore it
        /// later. The bindings are reset once per marked document.
        /// </summary>
        void IAttachmentCollection.RemoveAll(IEnumerable<IAttachment> attachments)
        {
            foreach (IAttachment att in attachments)
            {
                AfaWgDokument afa = att as AfaWgDokument;
                if (afa != null)
                {
                    afa.Geloescht = true;
                    ResetBindings();
                    continue;
                }
            }
        }

        #endregion
        #region IEnumerable<IAttachment> Members

        /// <summary>
        /// Re-yields the items of the public enumerator inherited from the base list.
        /// </summary>
        IEnumerator<IAttachment> IEnumerable<IAttachment>.GetEnumerator()
        {
            foreach (IAttachment ia in this)
            {
                yield return ia;
            }
        }

        #endregion

        /// <summary>
        /// Matches on the entry's Id, while Contains(long) matches DokumentId.
        /// </summary>
        internal bool Exists(long id)
        {
            var enumerator = GetEnumerator();
            while(enumerator.MoveNext())
            {
                var found = enumerator.Current as AfaWgDokument;
                if (found != null && found.Id == id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True only for a document tied to a booking (BuchungBilanzId greater than zero) whose
        /// DokumentId equals the argument. Deleted documents count too.
        /// </summary>
        internal bool ExistsBilanzBuchungDokument(long id)
        {
            var enumerator = GetEnumerator();
            while (enumerator.MoveNext())
            {
                var found = enumerator.Current as AfaWgDokument;
                if (found != null && found.BuchungBilanzId > 0 && found != null && found.DokumentId == id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Custom filter that hides entries whose IsDeleted is true unless includeDeleted is set.
        /// </summary>
        [Serializable]
        private class DeletedFilter :
                BindingListView<IAttachment>.ICustomFilter
        {
            private readonly AfaWgDokumentCollection attachments;
            private bool includeDeleted;
            internal DeletedFilter(AfaWgDokumentCollection attachments)
            {
                this.attachments = attachments;
            }
            #region Public Implementation
            public bool IncludeDeleted
            {
                get
                {
                    return includeDeleted;
                }
                set
                {
                    // Reapplies only when the value really changes, and suppresses list events
                    // while the filter is swapped.
                    if (value != includeDeleted)
                    {
                        includeDeleted = value;
                        attachments.RaiseListChangedEvents = false;
                        this.Apply();
                        attachments.RaiseListChangedEvents = true;
                    }
                }
            }

            internal void Apply()
            {
                // Removes and reinstalls itself, so the view is computed again from the current
                // entries and the current includeDeleted value.
                attachments.RemoveFilter();
                attachments.ApplyCustomFilter(this);
            }

            #endregion

            #region BindingListView.ICustomFilter Members

            string BindingListView<IAttachment>.ICustomFilter.Description
            {
                get { return "Gelöschte anzeigen"; }
            }

            bool BindingListView<IAttachment>.ICustomFilter.Include(IAttachment item)
            {
                // Keeps every item when includeDeleted is set. Otherwise it keeps only items whose
                // IsDeleted is false.
                return includeDeleted || !item.IsDeleted;
            }
            #endregion
        }
    }
}
