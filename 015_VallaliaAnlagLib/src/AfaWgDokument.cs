/*
 * Wraps a file attached to an asset as an attachment that the Kanzlei layer can list, size and
 * delete. Each descriptive value comes from the linked document when one is set, otherwise from
 * the local FileInfo, otherwise from an empty default. Setting FileInfo copies its names into
 * fields and raises a property change. The Dokument override accepts only Kanzlei.Dokument
 * instances, which the container interface then casts back to that type.
 */
using System;
using Vallalia.Rechnungswesen;
using System.Drawing;
using System.IO;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Eine Anlage auf einem Schriftstück
    /// </summary>
    [Serializable]
    public class AfaWgDokument : WgDokument , Vallalia.Kanzlei.IAttachment, Vallalia.Kanzlei.IDokumentContainer
    {

        /// <summary>
        /// Icon für die angehängte Datei
        /// </summary>
        private Image img = null;
        /// <summary>
        /// Der absolut Pfad zur Datei
        /// </summary>
        private string fullFileName = null;
        /// <summary>
        /// Bilder, Pdfs etc.
        /// </summary>
        private FileInfo fi = null;
        /// <summary>
        /// Dateiname lokal oder im FileStore
        /// </summary>
        [NonSerialized]
        string fileName = null;

        /// <summary>
        /// Id of the linked booking; while it is 0, DeleteAllowed reports true, and any other value
        /// blocks deletion.
        /// </summary>
        private Int64 buchungBilanzId;

        #region Constructors
        /// <summary>
        /// Konstruktor
        /// </summary>
        public AfaWgDokument()
        {
    
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filename">Dateiname</param>
        public AfaWgDokument(string filename)
            : this()
        {
            // A null or empty name leaves fi null, so every derived property falls back to the
            // document or its empty default.
            if (!String.IsNullOrEmpty(filename))
            {
                // The FileInfo is built from the name alone without checking that the file exists,
                // and the setter fills fileName and fullFileName from it.
                this.FileInfo = new FileInfo(filename);
            }
        }
        #endregion

        /// <summary>
        /// Die verknüpfte BuchungBilanzId
        /// </summary>
        public Int64 BuchungBilanzId
        {
            get
            {
                return this.buchungBilanzId;
            }
            set
            {
                this.buchungBilanzId = value;
            }
        }

        /// <summary>
        /// Die Dateiinfo einer lokalen Datei
        /// </summary>
        /// <remarks>Wird gesetzt für Buchungen eines Schriftstückes mit Dateianhang</remarks>
        public System.IO.FileInfo FileInfo
        {
            get { return this.fi; }
            set
            {
                if (value != this.fi)
                {
                    this.fi = value;
                    // Name and FullName are copied here, so FullFileName keeps the path of the
                    // last FileInfo that was set. Setting null clears both.
                    this.fileName = this.fi != null ? this.fi.Name : null;
                    this.fullFileName = this.fi != null ? this.fi.FullName : null;

                    // The empty name is passed because FileName, Groesse, Size and Datum all
                    // derive from fi; under the usual property-change convention an empty name
                    // means every property may have changed.
                    this.OnPropertyChanged(String.Empty);
                }
            }
        }




        /// <summary>
        /// Der Dateiname
        /// </summary>
        public string FileName
        {
            get
            {
                // The document's Dateiname wins over the local file name, and String.Empty rather
                // than null is returned when neither is set.
                if (this.Dokument != null)
                    return this.Dokument.Dateiname;
                else if (fi != null)
                    return fi.Name;

                return String.Empty;
            }
        }


        string Kanzlei.IAttachment.FileName
        {
            get { return this.FileName; }
            // The name is derived from the document or the file, so the interface setter always
            // throws.
            set { throw new NotSupportedException(); }
        }




        /// <summary>
        /// der absolute Pfad zur Datei
        /// </summary>
        public string FullFileName
        {
            get
            {
                return this.fullFileName;
            }
        }


        /// <summary>
        /// Das Icon für diese Datei
        /// </summary>
        public Image Image
        {
            get
            {
                if (this.Dokument != null)
                {
                    // The icon is looked up from the document's file extension on first access and
                    // reused on later calls.
                    if (this.img == null)
                    {
                        this.img = Common.Win32.GetAssociatedIcon(System.IO.Path.GetExtension(this.Dokument.Dateiname), false);
                    }
                    return this.img;
                }

                // A file that only has a local FileInfo gets no icon here.
                return null;
            }
        }


        /// <summary>
        /// Groesse in Kilobytes
        /// </summary>
        public Decimal? Groesse
        {
            get
            {
                if (this.Dokument != null)
                {
                    // Bytes are divided by 1024 as a decimal, so 2560 bytes gives 2.5 KB rather
                    // than a truncated 2.
                    return (Decimal)this.Dokument.Groesse / 1024;
                }
                else if (fi != null)
                {
                    return (Decimal)fi.Length / 1024;
                }

                // Null, not zero, marks that neither a document nor a local file is known.
                return null;
            }
        }


        #region Kanzlei.IAttachment Members


        DateTime Kanzlei.IAttachment.Datum
        {
            get
            {
                if (this.Dokument != null)
                {
                    return this.Dokument.DateiDatum;
                }
                else if (fi != null)
                {
                    return fi.LastWriteTime;
                }

                // DateTime.MinValue stands for an unknown date when neither source is set.
                return DateTime.MinValue;
            }
        }


        int Kanzlei.IAttachment.Size
        {
            get
            {
                if (this.Dokument != null)
                {
                    return this.Dokument.Groesse;
                }
                else if (fi != null)
                {
                    // The local file length is read from the FileInfo and cast to int to match the
                    // interface type.
                    return (int)fi.Length;
                }

                return 0;
            }
        }


        string Kanzlei.IAttachment.LocalFileName
        {
            get { return this.FullFileName; }
        }


        bool Kanzlei.IAttachment.IsDeleted
        {
            get
            {
                return this.Geloescht;
            }
            set
            {
                this.Geloescht = value;
            }
        }


        bool Kanzlei.IAttachment.RenameAllowed
        {
            // Renaming is never offered for these attachments.
            get { return false; }
        }


        bool Kanzlei.IAttachment.DeleteAllowed
        {
            // Deletion is only offered while no booking is linked, so a file that a booking refers
            // to stays in place.
            get { return this.buchungBilanzId == 0; }
        }


        #endregion

        #region IDokumentContainer Members

        /// <summary>
        /// Die Eigenschaft Dokument, gehört zum Interface IDokumentContainer
        /// </summary>
        public override Kanzlei.DokBase Dokument
        {
            get
            {
                return base.Dokument;
            }
            set
            {
                // Null is accepted to clear the document, but any other DokBase that is not a
                // Kanzlei.Dokument is rejected, so the cast in the container property cannot fail
                // for values set through this setter.
                if (null != value && false == typeof(Kanzlei.Dokument).IsInstanceOfType(value))
                    throw new ArgumentException("Die Eigenschaft Dokument muss vom Typ " + typeof(Kanzlei.Dokument).Name + " sein", "value");
                base.Dokument = value;
            }
        }


        Kanzlei.Dokument Kanzlei.IDokumentContainer.Dokument
        {
            get
            {
                // A null document casts to null, so callers of the interface get null when no
                // document is linked.
                return (Kanzlei.Dokument)this.Dokument;
            }
        }


        #endregion
    }
}
