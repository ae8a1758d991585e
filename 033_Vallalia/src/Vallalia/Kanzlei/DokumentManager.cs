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
    /// <remarks>Für diesen Build aus den Aufrufern der Anlagenbuchhaltung geschrieben (nur die Member, die sie rufen).</remarks>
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

        /// <summary>Die Id des (nicht gelöschten) Dokuments mit dem Guid; 0, wenn es keines gibt.</summary>
        public long GetDokumentId(Guid dokumentGuid)
        {
            return LoadWhere("dokumentguid = @DokumentGuid", dokumentGuid).Keys.DefaultIfEmpty(0L).First();
        }
    }
}
