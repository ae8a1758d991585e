/*
 * Reads an index XML in one forward pass and turns each document element into a
 * TORDERELImportDokument, returning them in file order. Two flags steer the pass. After a header
 * element, item texts are stored by level. Once a content element carries a numberOfDocuments
 * attribute, document elements and their children fill the current document instead. StartOrdner
 * is shared with TORDERELImportDokument, whose path handling depends on it. It is set here to the
 * XML file's directory while still blank.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Vallalia.TORDEREL.Documents
{
    /// <summary>
    /// Serializable list of documents; StartOrdner is static, so every list and every document
    /// share it.
    /// </summary>
    [Serializable()]
    public class TORDERELImportDokumente : List<TORDERELImportDokument>
    {
        /// <summary>
        /// Root folder that document paths are made relative to; it must be set before documents
        /// are built from paths, since that constructor uses it without a null check.
        /// </summary>
        public static string StartOrdner;

        public TORDERELImportDokumente()
        {
        }

        /// <summary>
        /// Elements such as file or creationDate write to Datei, which stays null until the first
        /// document element. Each new document element adds the previous document to the list, and
        /// the last one is added after the loop.
        /// </summary>
        public static TORDERELImportDokumente GetDateiListeFromIndexXml(string xmlFile)
        {
            TORDERELImportDokumente Dateien = new TORDERELImportDokumente();
            TORDERELImportDokument Datei = null;
            // doccount stays true once set and takes precedence over header for every later
            // element.
            bool header = false;
            bool doccount = false;
            // Maps an item level to the text of the last item read at that level.
            Dictionary<uint, string> ordnerstrukur = new Dictionary<uint, string>();

            // The reader is disposed when the using block ends, which releases the file handle.
            using (XmlReader reader = XmlReader.Create(xmlFile))
            {
            // A folder already set by the caller or by an earlier call takes precedence over this
            // file's directory.
            if (string.IsNullOrWhiteSpace(StartOrdner))
            {
                StartOrdner = Path.GetDirectoryName(xmlFile);
            }

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "header":
                            header = true;
                            break;
                        case "content":
                            // After scanning the attributes, Read moves past content, so the
                            // switch below looks at the node that follows.
                            if (reader.HasAttributes)
                            {
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "numberOfDocuments")
                                        doccount = true;
                                }
                                reader.Read();
                            }
                            break;

                    }

                    if (doccount)
                    {
                        switch (reader.Name)
                        {
                            #region Header
                            // Each document starts from the initialising constructor's
                            // placeholders; a guid attribute becomes dokid.
                            case "document":
                                if (Datei != null) { Dateien.Add(Datei); }
                                Datei = new TORDERELImportDokument(true);
                                if (reader.HasAttributes)
                                {
                                    while (reader.MoveToNextAttribute()) // Read the attributes.
                                        if (reader.Name == "guid") Datei.dokid = reader.Value;
                                }
                                reader.Read();
                                if (reader.HasValue) Console.WriteLine(reader.Value);
                                break;
                            // Assigning Dateiname runs its setter, which resolves the name against
                            // StartOrdner and fills extension, full path and any unset dates and
                            // size from disk.
                            case "file":
                                if (reader.HasAttributes)
                                {
                                    while (reader.MoveToNextAttribute()) // Read the attributes.
                                        if (reader.Name == "name") Datei.Dateiname = reader.Value;
                                }
                                reader.Read();
                                if (reader.HasValue) Console.WriteLine(reader.Value);
                                break;
                            // Attributes are read in order, so for level 2 the number attribute is
                            // seen only if it comes after level. Read then moves to the element's
                            // text, which becomes bereich, mandantenName, ordner or register for
                            // levels 1 to 4. Other levels are ignored.
                            case "filing":
                                if (reader.HasAttributes)
                                {
                                    while (reader.MoveToNextAttribute()) // Read the attributes.
                                        if (reader.Name == "level")
                                            switch (reader.Value)
                                            {
                                                case "1":
                                                    reader.Read();
                                                    if (reader.HasValue) Datei.bereich = reader.Value;
                                                    break;
                                                case "2":
                                                    while (reader.MoveToNextAttribute()) // Read the attributes.
                                                        if (reader.Name == "number") Datei.mnr = reader.Value;
                                                    reader.Read();
                                                    if (reader.HasValue) Datei.mandantenName = reader.Value;
                                                    break;
                                                case "3":
                                                    reader.Read();
                                                    if (reader.HasValue) Datei.ordner = reader.Value;
                                                    break;
                                                case "4":
                                                    reader.Read();
                                                    if (reader.HasValue) Datei.register = reader.Value;
                                                    break;
                                            }
                                    reader.Read();
                                    if (reader.HasValue) Console.WriteLine(reader.Value);
                                }
                                break;
                            #endregion 
                            // If the reader is still on the element, Read moves to its text. A
                            // value that fails to parse yields DateTime.MinValue, which the
                            // Dateiname setter treats as unset. Parsing follows the current
                            // culture.
                            case "creationDate":
                                if (!reader.HasValue) reader.Read();
                                if (reader.HasValue)
                                {
                                    DateTime.TryParse(reader.Value, out DateTime time);
                                    Datei.erstelldatum = time;
                                }
                                break;
                            case "changeDate":
                                if (!reader.HasValue) reader.Read();
                                if (reader.HasValue)
                                {
                                    DateTime.TryParse(reader.Value, out DateTime time);
                                    Datei.aenderungsdatum = time;
                                }
                                break;
                            case "description":
                                if (!reader.HasValue) reader.Read();
                                if (reader.HasValue)
                                {
                                    Datei.beschreibung = reader.Value;
                                }
                                break;
                            // Goes through the Jahr setter, so vj also receives the year while it
                            // is still "0", and a value containing ';' throws.
                            case "year":
                                if (!reader.HasValue) reader.Read();
                                if (reader.HasValue)
                                {
                                    Datei.Jahr = reader.Value;
                                }
                                break;
                            case "month":
                                if (!reader.HasValue) reader.Read();
                                if (reader.HasValue)
                                {
                                    Datei.monat = reader.Value;
                                }
                                break;
                        }
                    }
                    else if (header) //enthält den DMS Ordnerinhalt
                    {
                        // Reset for each element; a level attribute that does not parse leaves 0.
                        uint level = 0;
                        switch (reader.Name)
                        {
                            case "filingItems":

                                break;
                            case "item":
                                if (reader.HasAttributes)
                                {
                                    while (reader.MoveToNextAttribute()) // Read the attributes.
                                        if (reader.Name == "level")
                                        {
                                            Console.WriteLine(reader.Value);
                                            uint.TryParse(reader.Value, out level);
                                        }
                                    // Read moves to the item's text; items without attributes are
                                    // skipped.
                                    reader.Read();
                                    if (reader.HasValue)
                                    {
                                        Console.WriteLine(reader.Value);
                                        // If two items share the same level, the later one replaces
                                        // the earlier entry.
                                        ordnerstrukur[level] = reader.Value;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            }
            // Adds the last document, which no later document element added to the list.
            if (Datei != null) { Dateien.Add(Datei); }
            return Dateien;
        }
    }
}
