/*
 * Describes one file to import: its path, client number and name, folder, register, dates, size
 * and status. The path constructor takes client, folder and register from the directory levels
 * below the static TORDERELImportDokumente.StartOrdner, so that value must be set before it runs.
 * The bool constructor fills placeholders for documents that are later filled field by field from
 * an index XML. There the Dateiname setter completes extension, full path and any still-unset
 * dates and size from the file on disk. The Dateiname and Jahr setters reject values containing
 * ';'.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace Vallalia.TORDEREL.Documents
{
    /// <summary>
    /// Serializable; the private fields jahr and dateiname back the Jahr and Dateiname properties.
    /// </summary>
    [Serializable()]
    public class TORDERELImportDokument
    {
        private string jahr;
        private string dateiname;

        public TORDERELImportDokument()
        {
        }

        /// <summary>
        /// With true, sets placeholders that later code treats as unset: dates at the OLE
        /// Automation zero date and size 0 are later filled by the Dateiname setter, but jahr and
        /// monat at "0" are not, because that setter only replaces blank ones.
        /// </summary>
        public TORDERELImportDokument(bool initialisieren)
        {
            if (initialisieren)
            {
                this.bereich = "Mandanten";
                this.ordner = "ohne Ordner";
                this.register = "ohne Register";
                this.mnr = "0";
                this.mandantenName = "ohne Mandant";
                this.erlediger = "unbekannt";
                this.status = "erledigt";
                // vj starts at "0" so that the first Jahr assignment copies the year into it.
                this.vj = "0";
                this.dokid = string.Empty;
                this.erstelldatum = DateTime.FromOADate(0);
                this.aenderungsdatum = DateTime.FromOADate(0);
                this.jahr = "0";
                this.monat = "0";
                this.dateiGroesse = 0;
            }
        }

        /// <summary>
        /// Example with StartOrdner "C:\Import" and "C:\Import\12 Client\Akten\a.pdf": the relative
        /// part "\12 Client\Akten\a.pdf" loses the file name and its outer backslashes, giving "12
        /// Client\Akten". So mnr becomes "12", ordner "Akten" and register "ohne Register".
        /// </summary>
        public TORDERELImportDokument(string filename)
        {
            try
            {
                // A null StartOrdner throws here, before any field is set.
                if (TORDERELImportDokumente.StartOrdner.Contains(";"))
                {
                    throw new ArgumentException("Wert enthält ';'", "ImportDateien.startOrdner");
                }
                FileInfo fileinfo = new FileInfo(filename);
                this.beschreibung = fileinfo.Name;
                this.dateiname = filename;
                this.bereich = "Mandanten";
                // Kept lowercase with its leading dot, the form ExtensionFinder compares against.
                this.erweiterung = fileinfo.Extension.ToLower();
                this.kompletterPfad = fileinfo.FullName;
                string pfad;
                // This check is case-sensitive. For a path outside StartOrdner only the file's own
                // directory is cut off, which leaves "\a.pdf" and so yields no client, folder or
                // register.
                if (!filename.Contains(TORDERELImportDokumente.StartOrdner))
                {
                    pfad = filename.Substring(fileinfo.DirectoryName.Length);
                }
                else
                {
                    pfad = filename.Substring(TORDERELImportDokumente.StartOrdner.Length);
                }
                // Removes the file name; this relies on beschreibung being the last segment of
                // filename.
                pfad = pfad.Substring(0, pfad.Length - this.beschreibung.Length);
                if (pfad.StartsWith("\\")) pfad = pfad.Substring(1);
                if (pfad.EndsWith("\\")) pfad = pfad.Substring(0, pfad.Length - 1);
                // Index 0 is the client folder, 1 the folder, 2 the register; with four or more
                // parts any deeper folders are ignored.
                string[] ordnerliste = pfad.Split('\\');
                // Split returns at least one element, so ordnerliste[0] below exists; an empty
                // relative path gives one empty element.
                switch (ordnerliste.Length)
                {
                    case 0:
                    case 1:
                        this.ordner = "ohne Ordner";
                        this.register = "ohne Register";
                        break;
                    case 2:
                        this.ordner = ordnerliste[1];
                        this.register = "ohne Register";
                        break;
                    case 3:
                        this.ordner = ordnerliste[1];
                        this.register = ordnerliste[2];
                        break;
                    default:
                        this.ordner = ordnerliste[1];
                        this.register = ordnerliste[2];
                        break;
                }
                // SomeTools takes the first run of up to ten digits as mnr and the first run of
                // letters, spaces and commas as the name; for "12 Client" that name is " Client",
                // with its leading space.
                if (ordnerliste[0].Length > 0)
                {
                    this.mnr = SomeTools.GetNumber(ordnerliste[0]);
                    this.mandantenName = SomeTools.GetName(ordnerliste[0]);
                    if (this.mnr == "") this.mnr = "0";
                    if (this.mandantenName == "") this.mandantenName = "kein Name hinterlegt";
                }
                else
                {
                    this.mnr = "0";
                    this.mandantenName = "kein Mandant zugeordnet";
                }
                this.erlediger = "unbekannt";
                this.status = "erledigt";
                this.vj = "0";
                this.dokid = string.Empty;
                // For a missing file the dates stay at the OLE Automation zero date, and jahr and
                // monat take that date's year and month rather than "0".
                if (fileinfo.Exists)
                {
                    this.erstelldatum = fileinfo.CreationTime;
                    this.aenderungsdatum = fileinfo.LastWriteTime;
                    this.jahr = this.erstelldatum.Year.ToString();
                    this.monat = this.erstelldatum.Month.ToString();
                    this.dateiGroesse = fileinfo.Length;
                }
                else
                {
                    this.erstelldatum = DateTime.FromOADate(0);
                    this.aenderungsdatum = DateTime.FromOADate(0);
                    this.jahr = this.erstelldatum.Year.ToString();
                    this.monat = this.erstelldatum.Month.ToString();
                    this.dateiGroesse = 0;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        public string bereich { get; set; }

        public string beschreibung { get; set; }

        public string Dateiname
        {
            get 
            {
                return this.dateiname;
            }
            // The raw value is stored as given. If no file exists at that path and the path does
            // not contain StartOrdner (ignoring case), it is joined to StartOrdner, but only to
            // resolve the file. The value must not be null.
            set
            {
                try
                {
                    if (value.Contains(";"))
                    {
                        throw new ArgumentException("Wert enthält ';'", "Dateiname");
                    }
                    this.dateiname = value;
                    if (!File.Exists(value))
                    {
                        if (!value.ToLower().Contains(TORDERELImportDokumente.StartOrdner.ToLower()))
                            value = Path.Combine(TORDERELImportDokumente.StartOrdner, value);
                    }
                    FileInfo fileinfo = new FileInfo(value);
                    this.erweiterung = fileinfo.Extension.ToLower();
                    this.kompletterPfad = fileinfo.FullName;
                    // Fills only fields that are still unset: dates equal to DateTime.MinValue or
                    // the OLE Automation zero date, blank jahr or monat, and size 0. Values
                    // assigned earlier are kept.
                    if (fileinfo.Exists)
                    {
                        if (this.erstelldatum.Equals(DateTime.MinValue) || this.erstelldatum.Equals(DateTime.FromOADate(0)))
                        {
                            this.erstelldatum = fileinfo.CreationTime;
                        }
                        if (this.aenderungsdatum.Equals(DateTime.MinValue) || this.aenderungsdatum.Equals(DateTime.FromOADate(0)))
                        {
                            this.aenderungsdatum = fileinfo.LastWriteTime;
                        }
                        if (string.IsNullOrWhiteSpace(this.jahr))
                        {
                            this.jahr = this.erstelldatum.Year.ToString();
                        }
                        if (string.IsNullOrWhiteSpace(this.monat))
                        {
                            this.monat = this.erstelldatum.Month.ToString();
                        }
                        if (this.dateiGroesse == 0)
                        {
                            this.dateiGroesse = fileinfo.Length;
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        public string erweiterung { get; set; }

        public string kompletterPfad { get; set; }

        [Description("Mandantennummer")]
        public string mnr { get; set; }

        [Description("Mandantenname")]
        public string mandantenName { get; set; }

        [Description("Ordner")]
        public string ordner { get; set; }

        [Description("Register")]
        public string register { get; set; }

        [Description("Jahr")]
        public string Jahr 
        {
            get 
            {
                return this.jahr;
            }
            // Besides rejecting ';', copies the value into vj while vj is blank or "0". After the
            // initialising constructor, the first Jahr assignment therefore sets vj too, and a
            // later one leaves vj unchanged.
            set
            {
                if (value.Contains(";"))
                {
                    throw new ArgumentException("Wert enthält ';'", "Jahr");
                }
                this.jahr = value;
                if (string.IsNullOrWhiteSpace(this.vj) || this.vj == "0")
                {
                    this.vj = value;
                }
            }
         }

        [Description("Monat")]
        public string monat { get; set; }

        public string erlediger { get; set; }

        public string status { get; set; }

        [Description("VZR")]
        public string vj { get; set; }

        public DateTime aenderungsdatum { get; set; }

        public DateTime erstelldatum { get; set; }

        public long dateiGroesse { get; set; }

        [Description("Dokumenten-GUID")]
        public string dokid { get; set; }

        public bool inVerarbeitung { get; set; }
    }
}
