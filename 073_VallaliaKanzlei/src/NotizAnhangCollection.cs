/*
 * Keeps a note's attachments as a bindable, filtered list in which attachments flagged Geloescht
 * are hidden unless IncludeDeleted is set. A collection built with the public constructor creates
 * a companion collection for the same note. Inserted items whose IsUnsent is true are mirrored
 * into that companion, and they leave it again when a VersandAm change gives an outgoing item a
 * send date. Files added by name through the companion are marked Ausgang and also added to its
 * owner. Batch adds run between BeginAdd and EndAdd, which switch list-change events off and then
 * reapply the filter and reset bindings once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class NotizAnhangCollection : BindingListView<NotizAnhang>, IAttachmentCollection, IList, ICollection, IEnumerable, IEnumerable<IAttachment>, IEnumerable<NotizAnhang>, IAttachmentCollection2
    {
        private readonly Notiz notiz;
        private readonly DeletedFilter filter;
        /// <summary>
        /// Set only in a top-level collection; it is null in the companion.
        /// </summary>
        private readonly NotizAnhangCollection unsentCollection;
        /// <summary>
        /// Non-null only in the companion, where it points back to the owning collection;
        /// OnlyUnsent tests it.
        /// </summary>
        private readonly NotizAnhangCollection fullCollection;

        /// <summary>
        /// Batch counter; BeginAdd only increments it from zero, so it never exceeds 1.
        /// </summary>
        private int inAdd;
        /// <summary>
        /// RaiseListChangedEvents as it was at BeginAdd, so EndAdd turns events back on only if
        /// they were on before.
        /// </summary>
        private bool eventsEnabled;
        private bool somethingAdded;

        public NotizAnhangCollection(Notiz notiz)
            : this(notiz, null)
        {
        }

        /// <summary>
        /// The companion passes its owner as fullCollection, so it never builds a companion of its
        /// own; without this the constructor would recurse without end.
        /// </summary>
        private NotizAnhangCollection(Notiz notiz, NotizAnhangCollection fullCollection)
        {
            this.notiz = notiz ?? throw new ArgumentNullException("notiz");
            this.fullCollection = fullCollection;
            // Installed before any item is added, so deleted attachments are hidden by default.
            filter = new DeletedFilter(this);
            ApplyCustomFilter(filter);
            if (fullCollection == null)
            {
                unsentCollection = new NotizAnhangCollection(notiz, this);
            }
        }

        /// <summary>
        /// Returns false when the same unsaved file is already listed.
        /// </summary>
        public bool Add(string fileName)
        {
            bool added = Add(fileName, null) != null;
            if (added && inAdd > 0)
            {
                somethingAdded = true;
            }
            return added;
        }

        public NotizAnhang Add(string fileName, string description)
        {
            // This check only finds unsaved, non-linked attachments with the same path, so a file
            // already stored can be added again as a new attachment.
            if (Contains(fileName))
            {
                return null;
            }
            NotizAnhang attachment = new NotizAnhang(notiz, fileName);
            // A non-empty description replaces FileName; an empty or null one keeps the name the
            // constructor set.
            if (!string.IsNullOrEmpty(description))
            {
                attachment.FileName = description;
            }
            // Goes through InsertItem, which may still skip the item as a duplicate or mirror it
            // into the companion.
            Add(attachment);
            if (inAdd > 0)
            {
                somethingAdded = true;
            }
            if (RaiseListChangedEvents)
            {
                // Reported at index Count - 1, the last position.
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, Count - 1));
            }
            // Only in the companion: the new item is marked outgoing and handed to the owner, so
            // it appears in both lists.
            if (fullCollection != null)
            {
                attachment.Ausgang = true;
                fullCollection.Add(attachment);
            }
            return attachment;
        }

        public void BeginAdd()
        {
            // A second BeginAdd before EndAdd is ignored, so a single EndAdd closes the batch.
            if (inAdd == 0)
            {
                inAdd++;
                eventsEnabled = RaiseListChangedEvents;
                somethingAdded = false;
                if (eventsEnabled)
                {
                    RaiseListChangedEvents = false;
                }
            }
        }

        public void EndAdd()
        {
            if (inAdd > 0)
            {
                inAdd--;
                if (inAdd == 0)
                {
                    if (somethingAdded)
                    {
                        // The filter is reapplied once so that items added while events were off
                        // are evaluated.
                        filter.Apply();
                    }
                    if (eventsEnabled)
                    {
                        RaiseListChangedEvents = true;
                        if (somethingAdded)
                        {
                            // One reset replaces the per-item notifications suppressed during the
                            // batch.
                            ResetBindings();
                        }
                    }
                }
            }
        }

        public void AddRange(IEnumerable<string> filenames)
        {
            // BeginAdd does not nest, so the EndAdd below also ends a batch the caller had already
            // opened.
            BeginAdd();
            foreach (var filename in filenames)
            {
                if (Add(filename))
                {
                    somethingAdded = true;
                }
            }
            EndAdd();
        }

        public override void AddRange(IEnumerable<NotizAnhang> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            bool raiseListChangedEvents = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            bool added = false;
            bool removed = false;
            foreach (NotizAnhang attachment in collection)
            {
                if (attachment != null)
                {
                    // Contains returns false for ids below 1, so unsaved items always reach Add,
                    // and InsertItem checks them by file name.
                    if (!Contains(attachment.DokumentId))
                    {
                        Add(attachment);
                        added = true;
                        if (attachment.Geloescht)
                        {
                            removed = true;
                        }
                    }
                }
            }
            if (raiseListChangedEvents)
            {
                RaiseListChangedEvents = true;
            }
            if (added)
            {
                // The filter is rebuilt only when a deleted item arrived while deleted items are
                // hidden; otherwise the reset alone is enough.
                if (removed && !IncludeDeleted)
                {
                    filter.Apply();
                }
                ResetBindings();
            }
        }

        public bool Contains(string fullFileName)
        {
            foreach (NotizAnhang attachment in List)
            {
                // Stored and linked attachments are skipped. The comparison ignores case, so
                // "C:\A.pdf" matches "c:\a.PDF".
                if (!attachment.InDatabase && !(attachment is LinkedNotizAnhang) && string.Equals(fullFileName, attachment.FullFileName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(long dokumentId)
        {
            // Ids below 1 belong to unsaved attachments and never count as present.
            if (dokumentId < 1L)
            {
                return false;
            }
            if (List.Exists((NotizAnhang att) => att.DokumentId == dokumentId && !(att is LinkedNotizAnhang)))
            {
                return true;
            }
            // When deleted items are hidden, the hidden ones are searched too, so a deleted stored
            // attachment is not loaded twice.
            if (!IncludeDeleted)
            {
                return ExistsFilteredOut((NotizAnhang att) => att.DokumentId == dokumentId && !(att is LinkedNotizAnhang));
            }
            return false;
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool IncludeDeleted
        {
            get
            {
                return filter.IncludeDeleted;
            }
            set
            {
                // The filter reapplies itself only when the value actually changes.
                filter.IncludeDeleted = value;
            }
        }

        public bool Changed
        {
            get
            {
                // Searches OrigList rather than the filtered view, so hidden deleted items also
                // count. Any unsaved, changed or document-changed item makes the result true.
                foreach (NotizAnhang attachment in OrigList)
                {
                    if (!attachment.InDatabase)
                    {
                        return true;
                    }
                    if (attachment.Changed)
                    {
                        return true;
                    }
                    if (attachment.DokumentChanged)
                    {
                        return true;
                    }
                }
                return false;
            }
            // The assigned value is ignored; any assignment clears the change flags of every item
            // and of its DbDokument.
            internal set
            {
                foreach (NotizAnhang attachment in OrigList)
                {
                    attachment.Changed = false;
                    if (attachment.DbDokument != null)
                    {
                        attachment.DbDokument.Changed = false;
                    }
                }
            }
        }

        /// <summary>
        /// A plain flag that nothing in this class reads.
        /// </summary>
        public bool DeletedLoaded
        {
            get;
            set;
        }

        public bool OnlyUnsent
        {
            get
            {
                return fullCollection != null;
            }
        }

        public NotizAnhangCollection Unsent
        {
            get
            {
                return unsentCollection;
            }
        }

        public IEnumerable<NotizAnhang> NewAttachments
        {
            get
            {
                // Lazily yields the attachments that are not yet stored.
                foreach (var attachment in this)
                {
                    if (!attachment.InDatabase)
                    {
                        yield return attachment;
                    }
                }
            }
        }
        protected override void InsertItem(int index, NotizAnhang item)
        {
            // The companion rejects outgoing attachments that already have a send date.
            if (OnlyUnsent)
            {
                if (item.Ausgang && item.VersandAm > DateTime.MinValue)
                {
                    throw new ArgumentException("Der Liste der unversendete Anhänge darf kein versendeter Anhang hinzugefügt werden.");
                }
            }
            else if (item.IsUnsent)
            {
                // The mirror runs before the duplicate check below, so an item can reach the
                // companion even when this list then skips it.
                unsentCollection.Add(item);
            }
            // Linked attachments are never deduplicated. Stored items are matched by DokumentId
            // and unsaved ones by file path.
            if (!(item is LinkedNotizAnhang))
            {
                if (item.InDatabase)
                {
                    if (Contains(item.DokumentId))
                    {
                        return;
                    }
                }
                else if (Contains(item.FullFileName))
                {
                    return;
                }
            }
            base.InsertItem(index, item);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // An outgoing attachment with a send date counts as sent, so it is dropped from the
            // companion; the event still goes on to the base class.
            if (!OnlyUnsent && e.ListChangedType == ListChangedType.ItemChanged && e.PropertyDescriptor != null && e.PropertyDescriptor.Name == "VersandAm")
            {
                NotizAnhang attachment = this[e.NewIndex];
                if (attachment.Ausgang && attachment.VersandAm > DateTime.MinValue)
                {
                    unsentCollection.Remove(attachment);
                }
            }
            base.OnListChanged(e);
        }

        bool IAttachmentCollection.AllowAdd
        {
            get
            {
                return true;
            }
        }

        bool IAttachmentCollection.AllowRemove
        {
            get
            {
                return AllowRemove;
            }
        }

        bool IAttachmentCollection.DeletedSupported
        {
            get
            {
                return true;
            }
        }

        void IAttachmentCollection.RemoveAll(IEnumerable<IAttachment> collection)
        {
            bool needsRaiseListChanges = RaiseListChangedEvents;
            if (needsRaiseListChanges)
            {
                RaiseListChangedEvents = false;
            }
            bool somethingRemoved = false;
            // The cast means only NotizAnhang items may be passed; any other IAttachment throws
            // InvalidCastException.
            foreach (NotizAnhang attachment in collection)
            {
                // Stored attachments are only flagged deleted, so the filter hides them but they
                // stay in the list; unsaved ones are removed outright.
                if (attachment.InDatabase)
                {
                    attachment.Geloescht = true;
                    somethingRemoved = true;
                }
                else
                {
                    Remove(attachment);
                }
            }
            if (somethingRemoved)
            {
                filter.Apply();
            }
            if (needsRaiseListChanges)
            {
                RaiseListChangedEvents = true;
                ResetBindings();
            }
        }

        void IAttachmentCollection.RecoverAll(IEnumerable<IAttachment> attachments)
        {
            bool needsRaiseListChanges = RaiseListChangedEvents;
            if (needsRaiseListChanges)
            {
                RaiseListChangedEvents = false;
            }
            bool somethingRecovered = false;
            foreach (NotizAnhang attachment in attachments)
            {
                // Only stored attachments that are flagged deleted are restored; other items are
                // ignored.
                if (attachment.InDatabase && attachment.Geloescht)
                {
                    attachment.Geloescht = false;
                    somethingRecovered = true;
                }
            }
            if (somethingRecovered)
            {
                filter.Apply();
            }
            if (needsRaiseListChanges)
            {
                RaiseListChangedEvents = true;
                ResetBindings();
            }
        }

        IAttachment IAttachmentCollection2.Add(string fileName, string description)
        {
            return Add(fileName, description);
        }

        IEnumerator<IAttachment> IEnumerable<IAttachment>.GetEnumerator()
        {
            // Enumerates List, the same list Contains(string) searches.
            foreach (var att in List)
            {
                yield return att;
            }
        }

        IEnumerator<NotizAnhang> IEnumerable<NotizAnhang>.GetEnumerator()
        {
            // Enumerates OrigList, the same list Changed checks.
            foreach (var att in OrigList)
            {
                yield return att;
            }
        }

        /// <summary>
        /// Shows an item when deleted items are included or when the item is not flagged Geloescht.
        /// </summary>
        [Serializable]
        private class DeletedFilter : BindingListView<NotizAnhang>.ICustomFilter
        {
            private readonly NotizAnhangCollection attachments;
            private bool includeDeleted;

            internal DeletedFilter(NotizAnhangCollection attachments)
            {
                this.attachments = attachments;
            }

            public bool IncludeDeleted
            {
                get
                {
                    return includeDeleted;
                }
                set
                {
                    if (value != includeDeleted)
                    {
                        includeDeleted = value;
                        Apply();
                    }
                }
            }

            internal void Apply()
            {
                // The filter is removed and applied again so every item is checked against the
                // current Geloescht flags and setting.
                attachments.RemoveFilter();
                attachments.ApplyCustomFilter(this);
            }

            string BindingListView<NotizAnhang>.ICustomFilter.Description
            {
                get
                {
                    return "Gelöschte anzeigen";
                }
            }

            bool BindingListView<NotizAnhang>.ICustomFilter.Include(NotizAnhang item)
            {
                return includeDeleted || !item.Geloescht;
            }
        }
    }
}
