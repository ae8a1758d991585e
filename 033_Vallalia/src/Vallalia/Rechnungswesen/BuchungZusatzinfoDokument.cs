using System;
using System.IO;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Anhängige Dokumente an den Buchungsinfos.
    /// </summary>
    [Serializable]
    public class BuchungZusatzinfoDokument
    {
        #region Static Fields

        /// <summary>
        /// Key für das Dokument mit dem Inhalt der Prüfung der Id-Nummer.
        /// </summary>
        public static readonly string KeyIdNummerPruefung = "IdNrCheck_c93c21ad6ada45bf8a39ea24b2bfc406";

        #endregion


        #region Constructors

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="BuchungZusatzinfoDokument"/>-Klasse als Anhang und liefert die Datei.
        /// </summary>
        /// <param name="fileName">Dateiname.</param>
        /// <param name="bezeichnung">Bezeichnung (optional).</param>
        public BuchungZusatzinfoDokument(string fileName, string bezeichnung)
        {
            // A file-backed attachment must name a file that exists at construction time; Inhalt
            // stays null in this case.
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("Keine Datei als Anhang angegeben.", nameof(fileName));

            if (!File.Exists(fileName))
                throw new FileNotFoundException("Die angegebene Datei existiert nicht.", fileName);

            FileName = fileName;
            Bezeichnung = bezeichnung;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="BuchungZusatzinfoDokument"/>-Klasse als Anhang und liefert den Inhalt.
        /// </summary>
        /// <param name="fileName">Dateiname.</param>
        /// <param name="bezeichnung">Bezeichnung (optional).</param>
        /// <param name="inhalt">Inhalt.</param>
        public BuchungZusatzinfoDokument(string fileName, string bezeichnung, byte[] inhalt)
        {
            // The content-backed form does not touch the file system, so fileName here only names
            // the attachment.
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("Keine Datei als Anhang angegeben.", nameof(fileName));

            if (inhalt == null)
                throw new ArgumentNullException(nameof(inhalt));

            // An empty byte array is rejected like null, so Inhalt is never empty when this
            // constructor is used.
            if (inhalt.Length == 0)
                throw new ArgumentException("Leeren Inhalt angegeben.", nameof(inhalt));

            FileName = fileName;
            Bezeichnung = bezeichnung;
            Inhalt = inhalt;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="BuchungZusatzinfoDokument"/>-Klasse aus einem gespeicherten Dokument.
        /// </summary>
        /// <param name="dokumentId">Id des Dokuments.</param>
        public BuchungZusatzinfoDokument(long dokumentId)
        {
            // Only positive ids are accepted; FileName, Bezeichnung and Inhalt stay null for a
            // document loaded by id.
            if (dokumentId <= 0)
                throw new ArgumentException("Keine oder ungültige Dokument-Id angegeben.", nameof(dokumentId));

            DokumentId = dokumentId;
        }
        #endregion



        #region Öffentliche Eigenschaften

        /// <summary>
        /// Dateiname.
        /// </summary>
        public string FileName { get; }

        /// <summary>
        /// Bezeichnung.
        /// </summary>
        public string Bezeichnung { get; }

        /// <summary>
        /// Inhalt.
        /// </summary>
        public byte[] Inhalt { get; }

        /// <summary>
        /// Id des gesicherten Dokuments. Nur belegt, wenn geladen aus der Datenbank.
        /// </summary>
        public long DokumentId { get; }

        /// <summary>
        /// Key des Dokuments.
        /// </summary>
        public string Key { get; set; }
        #endregion
    }
}
