/*
 * Bundles Fachbereich objects, their Bausteine and stored documents into one serializable object,
 * and writes or reads it as a gzip-compressed binary file. FachbereicheExportData is filled
 * through its internal Add methods; adding a Fachbereich also collects the Bausteine its Korr and
 * Ber template groups reference, without duplicates. FachbereicheExportFile builds on
 * VallaliaBinaryFile: its static SaveFile and LoadFile open a private instance, run
 * BinaryFormatter over the base class's content stream and dispose the instance. ValidFile
 * compares the custom header read by the base class's GetFileInfo with this type's header
 * constant, and GetFileName builds the fixed archive path below a central drive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using Vallalia.IO;
using Vallalia.Kanzlei;
using Vallalia.Serialization;

namespace DrariRia
{
    /// <summary>
    /// Repräsentiert die Daten einer Fachbereiche Datei.
    /// </summary>
    [Serializable]
    public sealed class FachbereicheExportData
    {
        #region Fields
        
        /// <summary>
        /// Kept private and exposed only through read-only wrappers, so outside code cannot add
        /// entries through the properties.
        /// </summary>
        private readonly List<Fachbereich> fachbereiche;
        private readonly List<KorrBaustein> bausteine;
        private readonly List<FBVorlagenGruppeDokument> dokumente;

        #endregion

        #region Constructor

        /// <summary>
        /// Internal, so code outside the assembly gets instances through LoadFile rather than
        /// constructing them; all three lists start empty.
        /// </summary>
        internal FachbereicheExportData()
        {
            fachbereiche = new List<Fachbereich>();
            bausteine = new List<KorrBaustein>();
            dokumente = new List<FBVorlagenGruppeDokument>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Die Fachbereiche der Datei.
        /// </summary>
        public ReadOnlyCollection<Fachbereich> Fachbereiche
        {
            // Each call wraps the live list, so the wrapper shows later additions but cannot
            // change the list.
            get { return fachbereiche.AsReadOnly(); }
        }

        /// <summary>
        /// Die Bausteine der Datei.
        /// </summary>
        public ReadOnlyCollection<KorrBaustein> Bausteine
        {
            get { return this.bausteine.AsReadOnly(); }
        }

        /// <summary>
        /// Die gespeicherten Dokumente der Datei.
        /// </summary>
        public ReadOnlyCollection<FBVorlagenGruppeDokument> Dokumente
        {
            get { return this.dokumente.AsReadOnly(); }
        }

        #endregion

        #region Methods

        /// <remarks>
        /// Bausteine werden nur hinzugefügt, wenn sie noch nicht in bausteine enthalten sind.
        /// </remarks>
        internal void AddFachbereich(Fachbereich fachbereich)
        {
            if (fachbereich == null)
            {
                throw new ArgumentNullException("fachbereich");
            }

            // The Fachbereich itself is appended even if it is already present; only the Bausteine
            // are deduplicated.
            this.fachbereiche.Add(fachbereich);

            // Korr-Bausteine
            foreach (FBVorlagenGruppeKorrBaustein vorlagenGruppe in Fachbereich.GetFlatVorlagenGruppen(fachbereich.VorlagenKorrBausteine))
            {
                // Walks every Korr template group that GetFlatVorlagenGruppen flattens and stores
                // each referenced Baustein once. Contains uses KorrBaustein's equality, so a block
                // shared by two Fachbereiche is stored a single time.
                foreach (FBKorrBaustein korrBaustein in vorlagenGruppe.KorrBausteine)
                {
                    if (bausteine.Contains(korrBaustein.Baustein) == false)
                    {
                        bausteine.Add(korrBaustein.Baustein);
                    }
                }
            }

            // Ber-Bausteine
            foreach (FBVorlagenGruppeBerBaustein vorlagenGruppe in Fachbereich.GetFlatVorlagenGruppen(fachbereich.VorlagenBerBausteine))
            {
                // Ber groups also expose their entries as FBKorrBaustein, and their Bausteine go
                // into the same list under the same duplicate check, so a block used in both kinds
                // of group is stored once.
                foreach (FBKorrBaustein berBaustein in vorlagenGruppe.BerBausteine)
                {
                    if (bausteine.Contains(berBaustein.Baustein) == false)
                    {
                        bausteine.Add(berBaustein.Baustein);
                    }
                }
            }
        }

        internal void AddDokument(FBVorlagenGruppeDokument dokument)
        {
            if (dokument == null)
            {
                throw new ArgumentNullException("dokument");
            }

            // Documents are appended without any duplicate check.
            this.dokumente.Add(dokument);
        }


        #endregion
    }

    /// <summary>
    /// Repräsentiert eine Fachbereiche Datei.
    /// </summary>
    public sealed class FachbereicheExportFile : VallaliaBinaryFile
    {
        #region Consts

        /// <summary>
        /// Header string given to the base class as CustomHeaderData; ValidFile compares against it
        /// to recognise this file type.
        /// </summary>
        internal const string HeaderData = "FbExpA2ED3";

        #endregion

        #region Constructor

        /// <summary>
        /// Private, so instances exist only inside SaveFile and LoadFile, and each of them disposes
        /// its instance before returning.
        /// </summary>
        private FachbereicheExportFile(String fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
            : base(fileName, fileMode, fileAccess, fileShare)
        {
        }

        #endregion

        #region Methods

        protected override string CustomHeaderData
        {
            get { return HeaderData; }
        }

        public override CompressionTypes CompressionType
        {
            // Tells the base class that the content is gzip-compressed.
            get { return CompressionTypes.Gzip; }
        }

        private void SetContentData(FachbereicheExportData fileDatas)
        {
            if (fileDatas == null)
            {
                throw new ArgumentNullException("fileDatas");
            }

            // The content stream is requested with true here and with false in GetContentData,
            // which reads. The whole object graph of the data is serialized into it and flushed
            // before the stream is disposed.
            using (Stream aStream = this.GetContentStream(true))
            {
                BinaryFormatter aBinFormatter = new BinaryFormatter();
                aBinFormatter.Serialize(aStream, fileDatas);
                aStream.Flush();
            }
        }

        /// <summary>
        /// Speichert die Fachbereichsdaten.
        /// </summary>
        /// <param name="fileName">Der Dateiname</param>
        /// <param name="fileDatas">Die zu speichernden Fachbereichsdaten</param>
        public static void SaveFile(string fileName, FachbereicheExportData fileDatas)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Keine Datei zum speichern angegeben.","fileName");
            }

            if (fileDatas == null)
            {
                throw new ArgumentNullException("fileDatas");
            }
                        
            // OpenOrCreate creates the file if it is missing or opens an existing one; the share
            // flags let other processes read or delete it while it is open.
            using (FachbereicheExportFile aInstance = new FachbereicheExportFile(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read | FileShare.Delete))
            {
                aInstance.SetContentData(fileDatas);
            }
        }

        /// <summary>
        /// Liefert die Fachbereichsdaten.
        /// </summary>
        /// <returns>Die Fachbereichsdaten der Datei.</returns>
        private FachbereicheExportData GetContentData()
        {
            using (Stream aStream = this.GetContentStream(false))
            {
                BinaryFormatter aBinFormatter = new BinaryFormatter();
                // Before any data is read, the formatter's type resolution goes through an
                // AllowedTypesBinder built with the open generic Stack<> type.
                aBinFormatter.Binder = new AllowedTypesBinder(typeof(Stack<>));
                // The cast throws InvalidCastException if the root object in the stream is of
                // another type.
                return (FachbereicheExportData)aBinFormatter.Deserialize(aStream);
            }
        }

        /// <summary>
        /// Lädt die Fachbereichsdaten aus einer Datei.
        /// </summary>
        /// <param name="fileName">Der Dateiname</param>
        /// <returns>Die Fachbereichsdaten der Datei.</returns>
        public static FachbereicheExportData LoadFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Keine Datei zum laden angegeben.","fileName");
            }

            // Opened read-only; the instance is disposed as soon as GetContentData has returned
            // the deserialized object.
            using (FachbereicheExportFile aInstance = new FachbereicheExportFile(fileName, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete))
            {
                return aInstance.GetContentData();
            }
        }

        /// <summary>
        /// Prüft ob eine Datei eine Fachbereichsdatei ist.
        /// </summary>
        /// <param name="fileName">Die zu prüfende Datei</param>
        /// <returns>True, wenn die Datei eine gültige Fachbereichsdatei ist.</returns>
        public static bool ValidFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Keine Datei zur prüfung angegeben.", "fileName");
            }

            // A missing file is reported as invalid instead of throwing, while a null or empty
            // name still throws above.
            if (File.Exists(fileName) == false)
            {
                return false;
            }

            string customHeaderData;
            Version currentFileFormatVersion;
            Version baseFileFormatVersion;
            // Only the custom header decides the result; both format versions are read but
            // ignored, so a file with the right header counts as valid whatever its format
            // version.
            GetFileInfo(fileName, out customHeaderData, out currentFileFormatVersion, out baseFileFormatVersion);
            return string.Equals(customHeaderData, FachbereicheExportFile.HeaderData);
        }
        
        /// <summary>
        /// Gibt den vollen Zugangspfad der Datei zurück.
        /// </summary>
        /// <param name="laufwerk">Das Zentrallaufwerk.</param>
        /// <returns>Der Zugangspfad zur Datei.</returns>
        public static string GetFileName(string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }

            // Appends the fixed relative archive path to the drive; for example Z:\ becomes
            // Z:\WINHMD\DATEN\Archiv\fachbereiche.hbf.
            return System.IO.Path.Combine(laufwerk, @"WINHMD\DATEN\Archiv\fachbereiche.hbf");
        }

        #endregion
    }
}
