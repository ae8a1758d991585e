/*
 * An AfA log entry that remembers the drive its data managers are opened on and caches a file-type
 * icon for its log document. It also carries a temp folder path and a write flag for callers. Its
 * own SaveLog stores the log file and the source file as documents, inserts the entry and then
 * deletes the local log file.
 */
using System;
using Vallalia.Data;
using System.Data.Common;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Vallalia.Config;
using System.IO;
using System.Drawing;
using Vallalia.Common;
using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    [Serializable()]
    public class AfaAfaLog : AfaLog
    {
        #region Fields

        private bool writeLog;
        private string laufwerk;

        private string afaDokTempVerzeichnis;

        private Image image;

        #endregion

        #region Constructors

        /// <summary>
        /// Zu verwenden überladung mit laufwerk
        /// </summary>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AfaAfaLog()
            : this(Winmenue.ZentralesLaufwerk)
        { }

        /// <summary>
        /// SaveLog opens its ManagerPool on this drive. The hidden parameterless overload cannot be
        /// called directly, but it still runs when a generic new() constraint creates the object,
        /// as AfaAfaLogManager's loader does, and it then uses Winmenue.ZentralesLaufwerk.
        /// </summary>
        public AfaAfaLog(string laufwerk)
        {
            this.laufwerk = laufwerk;
        }

        #endregion

        #region Properties

        public override string GeaendertVon
        {
            get
            {
                return base.GeaendertVon;
            }
            set
            {
                base.GeaendertVon = value;
            }
        }

        public Image Image
        {
            get
            {
                // The icon is resolved once from the extension of AfaDok's file name; a later
                // change of AfaDok does not refresh it.
                if (image == null)
                    image = Common.Win32.GetAssociatedIcon(Path.GetExtension(AfaDok.Dateiname), false);

                return image;
            }
        }

        public string AfaDokTempVerzeichnis
        {
            get { return afaDokTempVerzeichnis; }
            set { afaDokTempVerzeichnis = value; }
        }

        public bool WriteLog
        {
            get { return writeLog; }
            set { writeLog = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The local log file is deleted only after the insert returns, so it stays on disk if
        /// document creation or the insert throws. Unlike the manager's version, this stores the
        /// source file without checking that it exists.
        /// </summary>
        [Obsolete(" AfaAfaLogManager.SaveLog verwenden", false)]
        public void SaveLog(string logFileName, string quellDatei)
        {
            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                DokumentManager dokMan = pool.GetManager<DokumentManager>();
                AfaLogManager logMan = pool.GetManager<AfaLogManager>();

                //AfaDok          
                AfaDok = (DokBase)dokMan.CreateDokument(logFileName, DateTime.Now, default(DokumentHerkunft));

                //Quelldatei
                QuellDatei = (DokBase)dokMan.CreateDokument(quellDatei, DateTime.Now, default(DokumentHerkunft));

                //Log in DB schreiben
                logMan.InsertNew(this);

                //AfaDok aus lokaler Datei löschen             
                File.Delete(logFileName);
            }
        }

        #endregion
    }
}
