/*
 * Pairs a document with a second document that serves as its sticky note. It exposes the note's
 * name, read-only flag and creation and change stamps by reading and writing straight through to
 * the sticky document, and presents the note as a read-only IAttachment. Both documents are held
 * in the base class, and the typed properties cast them back to Dokument. Datum and DatumVon pick
 * the change stamp when one exists and the creation stamp otherwise.
 */
using System;
using Vallalia;
using Vallalia.Interfaces;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class DokumentStickyNote : DokStickyBase, IAttachment
    {
        /// <summary>
        /// Erstellt eine neue Instanz
        /// </summary>
        /// <remarks>Wird für den Unmarshaler benötigt</remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DokumentStickyNote()
        {
        }

        /// <summary>
        /// Both arguments are required, and a null one raises ArgumentNullException; the values are
        /// stored in the base class through the private setters.
        /// </summary>
        public DokumentStickyNote(Dokument dokument, Dokument sticky)
        {
            if(dokument == null) throw new ArgumentNullException("dokument");

            Dokument = dokument;
            Sticky = sticky ?? throw new ArgumentNullException("sticky");
        }

        /// <summary>
        /// Dokumen zu dem der Notiz gehört
        /// </summary>
        public new Dokument Dokument
        {
            // Reads the base class's value and casts it to Dokument; within this class only the
            // constructor assigns it.
            get { return (Dokument)base.Dokument; }
            private set { base.Dokument = value; }
        }
        public new Dokument Sticky
        {
            get 
            {
                return (Dokument)base.Sticky;
            }
            private set
            {
                base.Sticky = value;
            }
        }

        /// <summary>
        /// Name, Readonly and the stamps below all go through Sticky, so they need a sticky
        /// document to be present.
        /// </summary>
        public string Name
        {
            get { return Sticky.Dateibezeichnung; }
        }

        [Description("Gibt an, ob dieser Klebezettel schreibgeschützt ist.")]
        public bool Readonly
        {
            get { return Sticky.Readonly; }
        }

        public DateTime ErstelltAm
        {
            get { return Sticky.ErstelltAm; }
            internal set { Sticky.ErstelltAm = value; }
        }
        public string ErstelltVon
        {
            get { return Sticky.ErstelltVon; }
            internal set { Sticky.ErstelltVon = value; }
        }

        public DateTime GeaendertAm
        {
            get { return Sticky.GeaendertAm; }
            internal set
            {
                // Raises a change notification only when the stored value actually differs;
                // ErstelltAm and ErstelltVon set their values without notifying.
                if (Sticky.GeaendertAm != value)
                {
                    Sticky.GeaendertAm = value;
                    OnPropertyChanged("GeaendertAm");
                }
            }
        }
        public string GeaendertVon
        {
            get { return Sticky.GeaendertVon; }
            internal set
            {
                if (Sticky.GeaendertVon != value)
                {
                    Sticky.GeaendertVon = value;
                    OnPropertyChanged("GeaendertVon");
                }
            }
        }

        #region Sachbearbeiter, Datum

        [Description("Änderungsdatum, wenn Klebezettel geändert wurde, sonst Erstellungsdatum.")]
        public DateTime Datum
        {
            get
            {
                // DateTime.MinValue marks a note that was never changed: with GeaendertAm at
                // MinValue the creation date is returned, otherwise the change date.
                if (GeaendertAm != DateTime.MinValue)
                    return GeaendertAm;
                return ErstelltAm;
            }
        }

        [Description("Geändert von Sachbearbeiter, wenn Klebezettel geändert wurde, sonst erstellt von Sachbearbeiter.")]
        public string DatumVon
        {
            get
            {
                // Uses the same date test as Datum, so the author comes from the change stamp
                // whenever GeaendertAm is set, even if GeaendertVon is empty.
                if (GeaendertAm != DateTime.MinValue)
                    return GeaendertVon;
                return ErstelltVon;
            }
        }
        #endregion

        #region IAttachment implementation
        long IAttachment.Id
        {
            // The attachment id is the base class's StickyId, not the id of the owning document.
            get { return StickyId; }
        }
        string IAttachment.FileName
        {
            get { return Sticky.Dateiname; }
            // The attachment view is read-only: setting FileName or IsDeleted through IAttachment
            // raises NotSupportedException.
            set { throw new NotSupportedException(); }
        }
        int IAttachment.Size
        {
            get { return Sticky.Groesse; }
        }
        string IAttachment.LocalFileName
        {
            // No local file is exposed for a sticky note, so callers always get null here.
            get { return null; }
        }
        bool IAttachment.IsDeleted
        {
            get { return Geloescht; }
            set { throw new NotSupportedException(); }
        }
        bool IAttachment.RenameAllowed
        {
            // Rename and delete are refused, which matches the setters that throw.
            get { return false; }
        }
        bool IAttachment.DeleteAllowed
        {
            get { return false; }
        }
        #endregion

    }
}
