/*
 * Models one version of a document within a tree of versions. Each version may have a parent it
 * derives from and children attached through AddChild, which also sets the child's parent.
 * HistoryId marks the version as current (0), a past history entry (above 0) or the last deleted
 * state (below 0). The change flags come from comparing deletion state, content and file name with
 * the parent. As an attachment, a version forbids deleting and renaming.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using Vallalia.Kanzlei.LagerortService;
using Vallalia.AuthLib;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    [Serializable]
    [DebuggerDisplay("{IsOrigVersion ? \"Orig\" : \"Derivate of\"} {IsCurrentVersion ? \"Current\" : \"HistoryId \" + HistoryId} {ErstelltAm}")]
	public class DokumentVersion : Dokument, IAttachment
	{
		/// <summary>
		/// Erstellt ein neues DokumentVersion-Objekt.
		/// </summary>
		public DokumentVersion()
            :base()
		{
            subVersions = new List<DokumentVersion>();
        }
		/// <summary>
		/// Erstellt ein neues DokumentVersion-Objekt.
		/// </summary>
		internal DokumentVersion(DokumentVersion parent)
			: base()
		{
            this.parent = parent;
            subVersions = new List<DokumentVersion>();
        }

        private DokumentVersion parent;
        /// <summary>
        /// Holds the versions derived from this one; filled only through AddChild.
        /// </summary>
        private readonly List<DokumentVersion> subVersions;
        private Int64 historyId;

        /// <summary>
        /// Gibt die HistoryID des zugehörigen Eintrags in der Historytabelle an.
        /// Ist dieser Wert 0, so handelt es sich um den aktuellen Eintrag.
        /// Ist der Wert > 0, so handelt es sich um einen vergangenen Eintrag.
        /// Ist der Wert < 0, so handelt es sich um den letzten, gelöschten Zustand.
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        public virtual Int64 HistoryId
        {
            get { return historyId; }
            protected internal set { historyId = value; }
        }
        public Int32 ChildCount { get { return subVersions.Count; } }
        /// <summary>
        /// Yields the items one by one, so callers get a read-only sequence and cannot reach the
        /// list itself.
        /// </summary>
        public IEnumerable<DokumentVersion> Children
        {
            get
            {
                foreach (var item in subVersions)
                    yield return item;
            }
        }
        public DokumentVersion Parent { get { return parent; } private set { parent = value; } }


        public Boolean IsOrigVersion { get { return parent == null; } }
        public Boolean IsCurrentVersion { get { return this.HistoryId == 0; } }
        public Boolean IsHistoryEntry { get { return this.HistoryId > 0; } }

        private Boolean compared = false;
        private Boolean deleted = false;
        private Boolean undeleted = false;
        private Boolean contentChanged = false;
        private Boolean renamed = false;
        /// <summary>
        /// Each flag getter runs Compare on its first read and returns the stored result on later
        /// reads.
        /// </summary>
        public Boolean Deleted { get { if (!compared) Compare(); return deleted; } }
        public Boolean Undeleted { get { if (!compared) Compare(); return undeleted; } }
        public Boolean ContentChanged { get { if (!compared) Compare(); return contentChanged; } }
        public Boolean Renamed { get { if (!compared) Compare(); return renamed; } }
        public Boolean NoChanges { get { if (!compared) Compare(); return !deleted && !undeleted && !contentChanged && !renamed; } }

        internal void AddChild(DokumentVersion item)
        {
            // Setting the back reference makes the child's IsOrigVersion false.
            item.Parent = this;
            subVersions.Add(item);
        }

        private void Compare()
        {
            compared = true;

            // A deleted version with no parent, or whose parent is not deleted, counts as Deleted;
            // a live version whose parent is deleted counts as Undeleted.
            if (Geloescht)
            {
                deleted = parent == null || !parent.Geloescht;
                undeleted = false;
            } else
            {
                deleted = false;
                undeleted = parent != null && parent.Geloescht;
            }

            // Content and name changes need a parent, so an original version never reports them.
            contentChanged = parent != null && !DokumentVersionComparer.SameContent(this, parent);
            renamed = parent != null && !string.Equals(Dateiname, parent.Dateiname);
        }



        [Description("Die Initialen des Sachbearbeiters"), DisplayName("SB")]
        public override string ErstelltVon
        {
            get
            {
                return base.ErstelltVon;
            }

            set
            {
                base.ErstelltVon = value;
            }
        }

   

        #region Implementation of IAttachment
        /// <summary>
        /// Always denies delete and rename and reports not deleted; assigning IsDeleted has no
        /// effect.
        /// </summary>
        bool IAttachment.DeleteAllowed { get { return false; } }
        bool IAttachment.RenameAllowed { get { return false; } }
        bool IAttachment.IsDeleted { get { return false; } set {} }
        #endregion
    }
}
