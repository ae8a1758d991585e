using System;
using System.IO;
using System.Linq;
using Vallalia.Common;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Legt Dokumente aus Dateien an und findet sie nach ihrem Guid (Tabelle dokbase, wie <see cref="DokBaseManager"/>).
    /// </summary>
    /// <remarks>Aus den Aufrufern der Anlagenbuchhaltung abgeleitet (nur die Member, die sie rufen).</remarks>
    public class DokumentManager : DokBaseManager
    {
        public DokumentManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public DokumentManager(ManagerPool pool)
            : base(pool)
        {
        }

        public DokumentManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Speichert den Inhalt der Datei als neues Dokument.
        /// </summary>
        /// <param name="fileName">Pfad der Datei; als Dateiname wird nur der Name ohne Verzeichnis gespeichert.</param>
        /// <param name="dateiDatum">Das Datum der Datei.</param>
        /// <param name="herkunft">Woher das Dokument kommt.</param>
        /// <returns>Das gespeicherte Dokument (mit Id).</returns>
        public Dokument CreateDokument(string fileName, DateTime dateiDatum, DokumentHerkunft herkunft)
        {
            byte[] inhalt = File.ReadAllBytes(fileName);
            Dokument dokument = new Dokument
            {
                Dateiname = fileName,
                Dateibezeichnung = Path.GetFileName(fileName),
                Chunks = inhalt,
                Groesse = inhalt.Length,
                ComprSize = inhalt.Length,
                DateiDatum = dateiDatum,
                Herkunft = herkunft,
            };
            InsertNew(dokument);
            return dokument;
        }

        /// <summary>
        /// Speichert den Inhalt des Streams als neues Dokument mit dem Guid (aus dem Update der Rewe-Vorlagen geschrieben).
        /// </summary>
        /// <param name="fileName">Der Dateiname des Dokuments.</param>
        /// <returns>Das gespeicherte Dokument (mit Id).</returns>
        public Dokument CreateDokument(Stream stream, string fileName, Guid dokumentGuid, DateTime dateiDatum, DokumentHerkunft herkunft,
            ProgressChangedDelegate progressCallback, CancelDelegate cancelCallback)
        {
            Dokument dokument = CreateDokument(stream, fileName, dokumentGuid, dateiDatum, herkunft, 0, 0, 0, Path.GetFileName(fileName));
            progressCallback?.Invoke(string.Empty, 100);
            return dokument;
        }

        /// <summary>
        /// Speichert den Inhalt des Streams als neues Dokument mit Bezeichnung und Zuordnung zu Person, Mandant und Fachbereich
        /// (0: keine; Reihenfolge wie beim Dokumentdienst).
        /// </summary>
        public Dokument CreateDokument(Stream stream, string fileName, Guid dokumentGuid, DateTime dateiDatum, DokumentHerkunft herkunft,
            long personId, long mandantId, long fachbereichId, string bezeichnung)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            byte[] inhalt = ReadAll(stream);
            Dokument dokument = new Dokument(dokumentGuid)
            {
                Dateiname = fileName,
                Dateibezeichnung = bezeichnung,
                Chunks = inhalt,
                Groesse = inhalt.Length,
                ComprSize = inhalt.Length,
                DateiDatum = dateiDatum,
                Herkunft = herkunft,
                PersonId = personId,
                MandantId = mandantId,
                FachbereichId = fachbereichId,
            };
            InsertNew(dokument);
            return dokument;
        }

        /// <summary>
        /// Speichert den Inhalt des Streams als neues Dokument mit Zuordnung zu Person, Mandant, Wirtschaftsjahr und Fachbereich
        /// (0: keine) und Schreibschutz; Reihenfolge wie beim Dokumentdienst, dazu das Wirtschaftsjahr nach dem Mandanten.
        /// </summary>
        public Dokument CreateDokument(Stream stream, string fileName, Guid dokumentGuid, DateTime dateiDatum, DokumentHerkunft herkunft,
            long personId, long mandantId, long wirtschaftsjahrId, long fachbereichId, string bezeichnung, bool readOnly = false,
            ProgressChangedDelegate progressCallback = null, CancelDelegate cancelCallback = null)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            byte[] inhalt = ReadAll(stream);
            if (cancelCallback != null && cancelCallback())
                return null;
            Dokument dokument = new Dokument(dokumentGuid)
            {
                Dateiname = fileName,
                Dateibezeichnung = bezeichnung,
                Chunks = inhalt,
                Groesse = inhalt.Length,
                ComprSize = inhalt.Length,
                DateiDatum = dateiDatum,
                Herkunft = herkunft,
                PersonId = personId,
                MandantId = mandantId,
                WirtschaftsjahrId = wirtschaftsjahrId,
                FachbereichId = fachbereichId,
                Readonly = readOnly,
            };
            InsertNew(dokument);
            progressCallback?.Invoke(string.Empty, 100);
            return dokument;
        }

        /// <summary>
        /// Speichert den Inhalt der Datei als neues Dokument unter dem Dateinamen <paramref name="fileName"/>.
        /// </summary>
        public Dokument CreateDokument(string filePath, string fileName, DateTime dateiDatum, DokumentHerkunft herkunft)
        {
            return CreateDokument(filePath, fileName, dateiDatum, herkunft, 0, 0, 0, 0, Path.GetFileName(fileName));
        }

        /// <summary>
        /// Speichert den Inhalt der Datei als neues Dokument unter dem Dateinamen <paramref name="fileName"/>, mit
        /// Zuordnung zu Person, Mandant, Wirtschaftsjahr und Fachbereich (0: keine) wie beim Stream.
        /// </summary>
        public Dokument CreateDokument(string filePath, string fileName, DateTime dateiDatum, DokumentHerkunft herkunft,
            long personId, long mandantId, long wirtschaftsjahrId, long fachbereichId, string bezeichnung, bool readOnly = false,
            ProgressChangedDelegate progressCallback = null, CancelDelegate cancelCallback = null)
        {
            using (FileStream stream = File.OpenRead(filePath))
            {
                return CreateDokument(stream, fileName, Guid.NewGuid(), dateiDatum, herkunft, personId, mandantId, wirtschaftsjahrId,
                    fachbereichId, bezeichnung, readOnly, progressCallback, cancelCallback);
            }
        }

        /// <summary>
        /// Speichert den Inhalt der Datei als neues Dokument unter dem Dateinamen <paramref name="fileName"/>, mit dem
        /// Änderungsdatum der Datei (Aufrufer: NotizManager für die Anhänge eines Vorgangs).
        /// </summary>
        public Dokument CreateDokument(string filePath, string fileName, DokumentHerkunft herkunft,
            ProgressChangedDelegate progressCallback, CancelDelegate cancelCallback)
        {
            return CreateDokument(filePath, fileName, File.GetLastWriteTime(filePath), herkunft, 0, 0, 0, 0, Path.GetFileName(fileName), false,
                progressCallback, cancelCallback);
        }

        /// <summary>
        /// Wie oben, ohne Fachbereich (Aufrufer: 095 EditPersonControl und PersonenkontoForm, die Vollmachtsdatenbank und
        /// Mahnvorlage so ablegen).
        /// </summary>
        public Dokument CreateDokument(string filePath, string fileName, DateTime dateiDatum, DokumentHerkunft herkunft,
            long personId, long mandantId, long wirtschaftsjahrId, string bezeichnung, bool readOnly,
            ProgressChangedDelegate progressCallback, CancelDelegate cancelCallback)
        {
            return CreateDokument(filePath, fileName, dateiDatum, herkunft, personId, mandantId, wirtschaftsjahrId, 0, bezeichnung, readOnly,
                progressCallback, cancelCallback);
        }

        /// <summary>Ersetzt den Inhalt des gespeicherten Dokuments durch den des Streams.</summary>
        /// <returns>false, wenn <paramref name="cancelCallback"/> vor dem Speichern abbricht.</returns>
        public bool UpdateFromStream(Dokument dokument, Stream stream, ProgressChangedDelegate progressCallback = null, CancelDelegate cancelCallback = null)
        {
            if (dokument == null)
                throw new ArgumentNullException(nameof(dokument));
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            byte[] inhalt = ReadAll(stream);
            if (cancelCallback != null && cancelCallback())
                return false;
            dokument.Chunks = inhalt;
            dokument.Groesse = inhalt.Length;
            dokument.ComprSize = inhalt.Length;
            UpdateExisting(dokument);
            progressCallback?.Invoke(string.Empty, 100);
            return true;
        }

        /// <summary>Ersetzt den Inhalt des gespeicherten Dokuments mit der Id durch den des Streams.</summary>
        public bool UpdateFromStream(long dokumentId, Stream stream)
        {
            if (!LoadList<Dokument>(new[] { dokumentId }).TryGetValue(dokumentId, out Dokument dokument))
                throw new ArgumentException("Das Dokument " + dokumentId + " gibt es nicht.", nameof(dokumentId));
            return UpdateFromStream(dokument, stream, null, null);
        }

        /// <summary>Öffnet den Inhalt des Dokuments zum Lesen (lädt ihn, wenn er fehlt).</summary>
        public static Stream OpenStream(ManagerPool pool, DokBase dokument)
        {
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));
            if (dokument == null)
                throw new ArgumentNullException(nameof(dokument));
            byte[] inhalt = dokument.Chunks;
            if (inhalt == null && dokument.Id != 0)
            {
                pool.GetManager<DokumentManager>().LoadList<Dokument>(new[] { dokument.Id }).TryGetValue(dokument.Id, out Dokument geladen);
                inhalt = geladen?.Chunks;
            }
            return new MemoryStream(inhalt ?? new byte[0], false);
        }

        private static byte[] ReadAll(Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Schreibt den Inhalt des Dokuments in die Datei (lädt ihn, wenn er fehlt).
        /// </summary>
        /// <returns>false, wenn <paramref name="cancelCallback"/> vor dem Schreiben abbricht.</returns>
        public bool SaveToFile(Dokument dokument, string fileName, ProgressChangedDelegate progressCallback, CancelDelegate cancelCallback)
        {
            if (dokument == null)
                throw new ArgumentNullException(nameof(dokument));

            byte[] inhalt = dokument.Chunks;
            if (inhalt == null && dokument.Id != 0)
            {
                LoadList<Dokument>(new[] { dokument.Id }).TryGetValue(dokument.Id, out Dokument geladen);
                inhalt = geladen?.Chunks;
            }
            if (cancelCallback != null && cancelCallback())
                return false;

            File.WriteAllBytes(fileName, inhalt ?? new byte[0]);
            progressCallback?.Invoke(string.Empty, 100);
            return true;
        }

        /// <summary>Lädt das Dokument mit der Id samt Inhalt; null, wenn es keines gibt.</summary>
        public Dokument LoadDokument(long dokumentId)
        {
            LoadList<Dokument>(new[] { dokumentId }).TryGetValue(dokumentId, out Dokument dokument);
            return dokument;
        }

        /// <summary>
        /// Schreibt den Inhalt des Dokuments mit der Id in eine neue temporäre Datei mit der Endung seines
        /// Dateinamens und gibt deren Pfad zurück.
        /// </summary>
        public string SaveToTempFile(long dokumentId)
        {
            Dokument dokument = LoadDokument(dokumentId);
            if (dokument == null)
                throw new ArgumentException("Das Dokument " + dokumentId + " gibt es nicht.", nameof(dokumentId));
            return SaveToTempFile(dokument, null, null);
        }

        /// <summary>
        /// Schreibt den Inhalt des Dokuments in eine neue temporäre Datei mit der Endung seines Dateinamens und gibt
        /// deren Pfad zurück.
        /// </summary>
        public string SaveToTempFile(Dokument dokument, ProgressChangedDelegate progressCallback, CancelDelegate cancelCallback)
        {
            if (dokument == null)
                throw new ArgumentNullException(nameof(dokument));
            string fileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + System.IO.Path.GetExtension(dokument.Dateiname ?? string.Empty));
            SaveToFile(dokument, fileName, progressCallback, cancelCallback);
            return fileName;
        }

        /// <summary>
        /// Öffnet das Dokument mit dem Programm, das für seine Dateiendung eingetragen ist: der Inhalt wird in eine
        /// temporäre Datei geschrieben (schreibgeschützt, wenn <paramref name="readOnly"/>).
        /// </summary>
        /// <param name="historyId">0 für den aktuellen Stand; eine Historie der Dokumente führt dieser Stand nicht.</param>
        public static void OpenDokument(string laufwerk, bool readOnly, long dokumentId, long historyId = 0)
        {
            if (historyId != 0)
                throw new ArgumentOutOfRangeException(nameof(historyId), "Eine Historie der Dokumente gibt es nicht.");
            string fileName;
            using (DokumentManager manager = new DokumentManager(laufwerk))
                fileName = manager.SaveToTempFile(dokumentId);
            if (readOnly)
                File.SetAttributes(fileName, File.GetAttributes(fileName) | FileAttributes.ReadOnly);
            Vallalia.IO.TempFileManager.AddTempFile(fileName);
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(fileName) { UseShellExecute = true });
        }

        /// <summary>Ersetzt den Inhalt des gespeicherten Dokuments durch den der Datei.</summary>
        public bool UpdateFromFile(Dokument dokument, string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                return UpdateFromStream(dokument, stream);
            }
        }

        /// <summary>
        /// Speichert die Datei als Klebezettel-Dokument mit dem Namen <paramref name="stickyName"/> und hängt es an das
        /// Dokument (Aufrufer: 077 Korrespondenz.CreateStickyNote).
        /// </summary>
        public DokumentStickyNote CreateStickyNote(Dokument dokument, string stickyName, string fileName, bool stickyReadonly,
            ProgressChangedDelegate progressCallback, CancelDelegate cancelCallback)
        {
            if (dokument == null)
                throw new ArgumentNullException(nameof(dokument));
            // guess: a note written in the editor counts as made on this PC
            Dokument sticky = CreateDokument(fileName, stickyName, File.GetLastWriteTime(fileName), DokumentHerkunft.Pc, 0, 0, 0, 0,
                stickyName, stickyReadonly, progressCallback, cancelCallback);
            DokumentStickyNote note = new DokumentStickyNote(dokument, sticky);
            GetManager<DokStickyBaseManager>().InsertNew(note);
            dokument.StickyNotes.Add(note);
            return note;
        }

        /// <summary>Ersetzt den Inhalt des Klebezettels durch den der Datei (Aufrufer: 077 Korrespondenz.OpenStickyNote).</summary>
        public bool UpdateStickyNote(DokumentStickyNote stickyNote, string fileName, ProgressChangedDelegate progressCallback, CancelDelegate cancelCallback)
        {
            if (stickyNote == null)
                throw new ArgumentNullException(nameof(stickyNote));
            using (FileStream stream = File.OpenRead(fileName))
            {
                return UpdateFromStream(stickyNote.Sticky, stream, progressCallback, cancelCallback);
            }
        }

        /// <summary>Die Id des (nicht gelöschten) Dokuments mit dem Guid; 0, wenn es keines gibt.</summary>
        public long GetDokumentId(Guid dokumentGuid)
        {
            return LoadWhere("dokumentguid = @DokumentGuid", dokumentGuid).Keys.DefaultIfEmpty(0L).First();
        }

        /// <summary>
        /// Lädt den Mandanten des Dokuments nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadMandant(DokBase item, bool reload)
            => GetManager<DrariRia.MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
