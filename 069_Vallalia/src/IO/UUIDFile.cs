using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Runtime.Serialization;

namespace Vallalia.IO
{
    /// <summary>
    /// Stellt eine Datei dar, die den Identifizierungscode der zugehörigen Datei enthält.
    /// </summary>
    /// <remarks>
    /// Wird mit dieser Klasse zu einer nicht vorhandenen Datei die zugehörige UUID-Datei erstellt oder geöffnet,
    /// so generiert die Klasse automatisch einen neuen GUID-Wert.
    /// </remarks>
    [Serializable]
    [DebuggerDisplay("{" + nameof(UUIDFileName) + "} {" + nameof(UUID) + "} " + nameof(Exists) + ": {" + nameof(Exists) + "}")]
    public class UUIDFile
    {
        /// <summary>Die Dateiendung der UUID-Datei.</summary>
        public const string Extension = "uuid";

        [NonSerialized]
        private FileInfo info;
        private Guid uuid;
        private DateTime lastFileTimeStamp;
        private bool exists;

        /// <summary>
        /// Lädt den Code zur angegebenen Datei.
        /// Ist keine UUID-Datei vorhanden, wird automatisch ein neuer Code erstellt.
        /// </summary>
        /// <param name="parentFileName">Vollständiger Dateiname der Datei, für die der Code geladen bzw. angelegt wird.</param>
        /// <returns>Der angefragte Code.</returns>
        /// <exception cref="ArgumentException"><paramref name="parentFileName"/> ist null oder ein leerer String.</exception>
        /// <exception cref="FileNotFoundException">Die durch <paramref name="parentFileName"/> bezeichnete Datei existiert nicht.</exception>
        /// <exception cref="FormatException">Die UUID-Datei ist vorhanden, enthält aber ungültige Angaben.</exception>
        public static Guid LoadOrCreate(string parentFileName)
        {
            if (String.IsNullOrEmpty(parentFileName))
                throw new ArgumentException("Kein Dateiname angegeben.", "fileName");

            parentFileName = System.IO.Path.GetFullPath(parentFileName);
            if (!File.Exists(parentFileName))
                throw new FileNotFoundException("Die Datei wurde nicht gefunden.", parentFileName);

            string fn = parentFileName + "." + UUIDFile.Extension;
            FileInfo info = new FileInfo(fn);
            if (info.Exists)
            {
                string fileData = File.ReadAllText(fn, Encoding.ASCII);
                if (String.IsNullOrEmpty(fileData))
                    return Guid.Empty;
                else
                {
                    try { return new Guid(fileData); }
                    catch (Exception x)
                    {
                        Trace.TraceError("Die Datei '{0}' enthält ungültige Angaben ({1}).", fn, x.Message);
                        throw;
                    }
                }
            }
            else
            {
                Guid guid = Guid.NewGuid();
                File.WriteAllText(info.FullName, guid.ToString(), Encoding.ASCII);
                info.Refresh();
                info.Attributes |= FileAttributes.Hidden;
                return guid;
            }

        }

        /// <summary>
        /// Erstellt eine UUID-Datei für die angegebene Datei.
        /// </summary>
        /// <param name="parentFileName">Dateiname der Datei, für die eine UUID-Datei erstellt werden soll.</param>
        /// <param name="kennung">Die gewünschte Kennung oder <see cref="Guid.Empty"/>, um die UUID-Datei zu löschen.</param>
        public static void Create(string parentFileName, Guid kennung)
        {
            if (String.IsNullOrEmpty(parentFileName))
                throw new ArgumentException("Kein Dateiname angegeben.", "fileName");

            parentFileName = System.IO.Path.GetFullPath(parentFileName);
            if (!File.Exists(parentFileName))
                throw new FileNotFoundException("Die Datei wurde nicht gefunden.", parentFileName);

            string fn = parentFileName + "." + UUIDFile.Extension;
            var info = new FileInfo(fn);
            if (kennung == Guid.Empty)
                Path.TryDeleteFile(fn, false);
            else
            {
                if (info.Exists)
                    info.Attributes = FileAttributes.Normal;
                File.WriteAllText(info.FullName, kennung.ToString(), Encoding.ASCII);
                info.Refresh();
                info.Attributes |= FileAttributes.Hidden;
            }
        }

        /// <summary>
        /// Lädt die UUID-Datei für die angegebene Datei. Die Datei muss existieren.
        /// </summary>
        /// <param name="parentFileName">Vollständiger Dateiname der Datei, für die eine UUID-Datei bereitgestellt werden soll.</param>
        /// <exception cref="ArgumentException"><paramref name="parentFileName"/> ist null oder ein leerer String.</exception>
        /// <exception cref="FileNotFoundException">Die durch <paramref name="parentFileName"/> bezeichnete Datei existiert nicht.</exception>
        public UUIDFile(string parentFileName)
        {
            if (String.IsNullOrEmpty(parentFileName))
                throw new ArgumentException("Kein Dateiname angegeben.", "fileName");

            this.ParentFileName = System.IO.Path.GetFullPath(parentFileName);
            if (!File.Exists(this.ParentFileName))
                throw new FileNotFoundException("Die Datei wurde nicht gefunden.", this.ParentFileName);

            this.UUIDFileName = this.ParentFileName + "." + UUIDFile.Extension;
            this.info = new FileInfo(this.UUIDFileName);
        }

        /// <summary>Die Datei, deren Code diese Instanz enthält.</summary>
        public string ParentFileName { get; private set; }

        /// <summary>Die Datei, die den Code enthält.</summary>
        public string UUIDFileName { get; private set; }

        /// <summary>Die Kennung aus der Datei.</summary>
        public Guid UUID
        {
            get
            {
                if (this.IsOutOfDate && Exists)
                    this.Load();
                return this.uuid;
            }
            private set { this.uuid = value; }
        }

        /// <summary>Bestimmt, ob die Datei existiert.</summary>
        public bool Exists
        {
            get
            {
                if (this.info == null)
                    return exists;
                this.info.Refresh();
                return this.exists = this.info.Exists;
            }
        }

        /// <summary>Gibt an, ob die Datei nicht den Anforderungen entspricht.</summary>
        /// <remarks>Die Datei existiert, ist aber leer oder enthält keine gültige Kennung.</remarks>
        public bool IsInvalid { get; private set; }

        /// <summary>Erzeugt eine neue UUID-Datei.</summary>
        /// <remarks>
        /// Die Datei darf nicht bereits existieren.
        /// </remarks>
        /// <exception cref="InvalidOperationException">Die UUID-Datei existiert bereits.</exception>
        public void Create()
        {
            if (this.Exists && !this.IsInvalid)
                throw new InvalidOperationException("Die UUID-Datei existiert bereits.");

            var id = Guid.NewGuid();

            File.WriteAllText(this.info.FullName, id.ToString(), Encoding.ASCII);
            this.info.Refresh();
            this.info.Attributes |= FileAttributes.Hidden;
            this.lastFileTimeStamp = this.info.LastWriteTime;
            this.UUID = id;
            this.IsInvalid = false;
        }

        private bool IsOutOfDate
        {
            get
            {
                if (this.info == null)
                    return false;

                this.info.Refresh();
                return this.info.LastWriteTime != this.lastFileTimeStamp;
            }
        }

        private void Load()
        {
            string fileData = File.ReadAllText(this.UUIDFileName, Encoding.ASCII);

            this.IsInvalid = false;
            if (String.IsNullOrEmpty(fileData))
                IsInvalid = true;
            try { this.UUID = new Guid(fileData); }
            catch (Exception x)
            {
                Trace.TraceError("Die Datei '{0}' enthält ungültige Angaben ({1}).", this.UUIDFileName, x.Message);
                this.IsInvalid = true;
            }

            if (this.info != null)
            {
                this.info.Refresh();
                this.lastFileTimeStamp = this.info.LastWriteTime;
            }
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            if (this.info != null && this.Exists && this.IsOutOfDate)
                Load();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            this.info = new FileInfo(this.UUIDFileName);
        }
    }


}
