using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Vallalia.Kanzlei.Properties;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Klasse zum Verwalten der Voransichtseinstellungen aus dem XML-Dokument. 
    /// Es existieren nur die Funktionen: 
    /// Laden einer Vorlage; 
    /// Speichern einer Vorlage; 
    /// Löschen einer Vorlage. 
    /// Die Grundvorlage wird nicht gespeichert und immer neu geladen.
    /// </summary>
    public sealed class LoadSaveEinstellungen
    {

        #region Felder

        /// <summary>
        /// Prepended as is to pfad, so it must end with a path separator, e.g. "C:\" giving
        /// "C:\winhmd\daten\cfg\VorlagenEinstellungen.xml".
        /// </summary>
        private readonly string laufwerk;
        private readonly string pfad = "winhmd\\daten\\cfg\\";
        private readonly string fileName = "VorlagenEinstellungen";

        /// <summary>
        /// Keys are two-element arrays {name, client number}. Arrays compare by reference in a
        /// Dictionary, so lookups must scan the pairs and compare elements; ContainsKey or Remove
        /// with a freshly built array never match.
        /// </summary>
        private Dictionary<string[], List<SaveVorlagenProperties>> fileContent;//key = name of the saved element, mandantennummer, value = values of the saved einstellungen

        #endregion

        #region Konstruktor

        public LoadSaveEinstellungen(string laufwerk)
        {
            this.laufwerk = laufwerk;
            fileContent = null;
        }

        #endregion

        #region MethodenXMLHandling

        /// <summary>
        /// Liest die Einstellungen aus der Datei ein und erstellt das interne fileContent Objekt. Dieses ist entweder null oder enthält Elemente.
        /// </summary>
        private void ReadEinstellungenFromFile()
        {
            //------Feld für die einlesemethode festlegen-----
            var settings = new XmlReaderSettings
            { 
                IgnoreWhitespace = true, 
                IgnoreComments = true,
                ValidationType = ValidationType.Schema 
            };

            // The schema is an embedded resource, so every file read is validated against it; a
            // validation failure ends up in the catch below.
            using (var ms = new MemoryStream(Resources.VorlagenEinstellungen))
            using (var xtr = new XmlTextReader(ms))
                settings.Schemas.Add(null, xtr);
            
            //-----einlesen-----
            if (File.Exists(laufwerk + pfad + fileName + ".xml"))
            {
                // The path is built the same way in SaveEinstellungenToFile; both must change
                // together.
                XmlReader readervar = XmlReader.Create(laufwerk + pfad + fileName + ".xml", settings);

                try
                {
                    // Recreated on every read, so any in-memory change not yet written is
                    // discarded.
                    fileContent = new Dictionary<string[], List<SaveVorlagenProperties>>();
                    // entry anlegen
                    var value = new List<SaveVorlagenProperties>();
                    string entryName = string.Empty;
                    string entryMandantenNummer = string.Empty;

                    string set = string.Empty;
                    int count = 0;
                    bool consolidated = false;
                    bool trade = false;
                    bool tax = false;
                    bool blockview = false;
                    bool gridLine = false;

                    int additionalText = 0;
                    int fromWg = 0;
                    int toWg = 0;
                    int fromKonto = 0;
                    int toKonto = 0;
                    //Standartwert ist PIT
                    int postingType = 2;

                    // Set when an entry has an empty name; the loop then stops, so nothing after
                    // such an entry is read. The template file written for a missing file begins
                    // with exactly such an entry.
                    bool Grundeinstellung = false;

                    // The flag is tested after Read() has already advanced, so the node following
                    // the empty name is consumed but never processed.
                    while (readervar.Read() && Grundeinstellung == false)
                    {
                        if (readervar.NodeType == XmlNodeType.Element)
                        {//neues Element
                            switch (readervar.Name)
                            {
                                // The client number and the boolean fields are not reset here; an
                                // entry without a mandant element inherits the previous entry's
                                // number.
                                case "entry":
                                    entryName = string.Empty;
                                    value = new List<SaveVorlagenProperties>();
                                    set = string.Empty;
                                    count = 0;
                                    break;
                                case "name":
                                    entryName = readervar.ReadString();
                                    if (string.IsNullOrEmpty(entryName))
                                    {//wenn das Element null ist, soll nichts gelesen werden!auch keine Values!!!!
                                        Grundeinstellung = true;
                                    }
                                    break;
                                case "mandant":
                                    entryMandantenNummer = readervar.ReadString();
                                    break;
                                // Each values block restarts the numeric fields at their defaults,
                                // 2 being the posting type; the five booleans keep the value of
                                // the previous block when an element is absent.
                                case "values":
                                    set = string.Empty;
                                    count = 0;
                                    additionalText = 0;
                                    fromWg = 0;
                                    toWg = 0;
                                    fromKonto = 0;
                                    toKonto = 0;
                                    postingType = 2;
                                    break;
                                case "guid":
                                    set = readervar.ReadString();
                                    break;
                                case "number":
                                    // Convert throws on non-numeric text, aborting the whole read
                                    // into the catch, which drops what was collected so far.
                                    count = Convert.ToInt32(readervar.ReadString());
                                    break;
                                case "consolidated":
                                    consolidated = Convert.ToBoolean(readervar.ReadString());
                                    break;
                                case "trade":
                                    trade = Convert.ToBoolean(readervar.ReadString());
                                    break;
                                case "tax":
                                    tax = Convert.ToBoolean(readervar.ReadString());
                                    break;
                                case "block":
                                    blockview = Convert.ToBoolean(readervar.ReadString());
                                    break;
                                case "gridline":
                                    gridLine = Convert.ToBoolean(readervar.ReadString());
                                    break;
                                case "additional":
                                    additionalText = Convert.ToInt32(readervar.ReadString());
                                    break;
                                case "fromwg":
                                    fromWg = Convert.ToInt32(readervar.ReadString());
                                    break;
                                case "towg":
                                    toWg = Convert.ToInt32(readervar.ReadString());
                                    break;
                                case "fromkonto":
                                    fromKonto = Convert.ToInt32(readervar.ReadString());
                                    break;
                                case "tokonto":
                                    toKonto = Convert.ToInt32(readervar.ReadString());
                                    break;
                                case "postingtype":
                                    postingType = Convert.ToInt32(readervar.ReadString());
                                    break;
                            }
                        }
                        //Ende eines Elements
                        else if (readervar.NodeType == XmlNodeType.EndElement)
                        {
                            switch (readervar.Name)
                            {
                                case "entry":
                                    {//entry Ende, alle Values sind geladen und können dem KEy hinzugefügt werden!!
                                        if (!string.IsNullOrEmpty(entryName) && value != null)
                                        {
                                            var sTmp= new string[2];
                                            sTmp[0]=entryName;
                                            sTmp[1]=entryMandantenNummer;

                                            // Add cannot throw on a duplicate name because each
                                            // key is a new array; two entries with the same name
                                            // and client both stay in the dictionary.
                                            fileContent.Add(sTmp, value);
                                        }
                                    }
                                    break;
                                case "values":
                                    {//wenn eine Values-Kombination abgeschlossen ist, wird eine Propertykombination gebildet und in das Value der Entry geschrieben
                                        // A values block without a guid or with a count of zero is
                                        // dropped, which filters out the placeholder block of the
                                        // template file.
                                        if (!string.IsNullOrEmpty(set) && count > 0)
                                        {
                                            value.Add(new SaveVorlagenProperties(new Guid(set), count, consolidated, trade, tax, blockview,
                                                                                 gridLine, additionalText, fromWg, toWg, fromKonto,
                                                                                 toKonto, postingType));
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error is only written to the console; fileContent is reset to null so a
                    // partial read is never written back, and callers get no exception.
                    Console.WriteLine("Validierung fehlgeschlagen. \n{0}", ex.Message);
                    fileContent = null;
                }
                // Reached after the catch as well, but not if something outside the catch throws,
                // since the reader is not in a using block.
                readervar.Close();
            }
            else
            {
                fileContent = new Dictionary<string[], List<SaveVorlagenProperties>>();

                // Creates the file with the placeholder entry because fileContent is empty at this
                // point.
                SaveEinstellungenToFile();
            }
        }

        /// <summary>
        /// prüft ob ein gegebener Name für Einstellung bereits in der XML-Datei existiert
        /// </summary>
        /// <param name="name">Name den der zu vergleichende Datensatz hat</param>
        /// <returns></returns>
        public bool NameAlreadyExist(string[] name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            if (fileContent == null)
            {//wenn die datei noch nicht eingelesen ist, dann einlesen
                ReadEinstellungenFromFile();
            }

            if (fileContent != null)
            {
                foreach (KeyValuePair<string[], List<SaveVorlagenProperties>> pair in fileContent)
                {
                    if (pair.Key[0] == name[0])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// gibt die Liste aller Einstellungen des aktuellen Mandanten zurück
        /// </summary>
        /// <param name="mandantenNummer"></param>
        /// <returns></returns>
        public List<string[]> GetListOfEinstellungen(string mandantenNummer)
        {
            // Rereads the file on every call, unlike the other public methods that read only once.
            ReadEinstellungenFromFile();
            if (fileContent != null)
            {
                var ns = new List<string[]>();
                foreach (KeyValuePair<string[], List<SaveVorlagenProperties>> pair in fileContent)
                {
                    // Entries without any values, such as ones whose blocks were all filtered out
                    // while reading, are hidden from the list.
                    if (pair.Value.Count > 0)
                    {
                        // Entries with an empty client number are shared and listed for every
                        // client.
                        if (pair.Key[1] == string.Empty || pair.Key[1] == mandantenNummer)
                        {
                            ns.Add(pair.Key);
                        }
                    }
                }
                return ns;
            }

            return new List<string[]>();
        }

        /// <summary>
        /// Lädt die abgespeicherte Einstellung aus der Datei und gibt die Values zurück.
        /// Ist die Vorlage nicht vorhanden, wird eine leere Liste zurückgegeben.
        /// </summary>
        /// <param name="name">der Name der Vorlage, an dem man sie erkennt</param>
        /// <exception cref="Exception">triggert, wenn die Datei nicht existiert, oder keine Vorlagen drin sind</exception>
        /// <returns></returns>
        public List<SaveVorlagenProperties> LoadEinstellung(string[] name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            //------
            if (fileContent == null)
            {//wenn die datei noch nicht eingelesen ist, dann einlesen
                ReadEinstellungenFromFile();
            }
            //--------
            if (fileContent != null)
            {
                foreach (KeyValuePair<string[], List<SaveVorlagenProperties>> pair in fileContent)
                {
                    // Needs both name and client number to match; a shared entry is found only
                    // when name[1] is empty.
                    if (pair.Key[0] == name[0] && pair.Key[1] == name[1])
                    {
                        return pair.Value;
                    }
                }
            }
            else
            {
                // Reached when the file could not be read.
                throw new Exception("Datei existiert nicht, beziehungsweise beinhaltet keine Einträge.");
            }
            return new List<SaveVorlagenProperties>();
        }

        /// <summary>
        /// speichert die gegebenen Werte als Vorlage unter dem gegebenen Namen ab.
        /// Eine vorhandene Vorlage mit demselben Namen und Mandanten wird vorher gelöscht.
        /// </summary>
        /// <param name="name">der Name unter dem gespeichert werden soll</param>
        /// <param name="values">die Werte, also die Vorlagendetails die gespeichert werden sollen.</param>
        /// <exception cref="ArgumentNullException">triggert wenn Name null oder Values null</exception>
        /// <exception cref="Exception">triggert wenn Values leer ist oder die Datei nicht gelesen werden kann.</exception>
        public void SaveEinstellung(string[] name, List<SaveVorlagenProperties> values)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (values == null)
                throw new ArgumentNullException("values");
            if (values.Count == 0)
                throw new Exception("values");

            // Only an entry with the same name and client number is replaced.
            if (NameAlreadyExist(name))
            {//dann das Lösch-Element löschen, dann neues einfügen!!!!!!
                string[] delTmp = null;
                foreach (KeyValuePair<string[], List<SaveVorlagenProperties>> pair in fileContent)
                {//der Einfachheit halber, rausfinden welcher Schlüssel das war
                    if (pair.Key[0] == name[0] && pair.Key[1] == name[1])
                    {
                        delTmp = pair.Key;
                        break;
                    }
                }

                if (delTmp != null)
                {
                    DeleteEinstellung(delTmp);
                }
            }
            if (fileContent == null)
                throw new Exception("Datei kann nicht gelesen werden.");
           
            // The caller's array becomes the key; changing its elements later changes the stored
            // entry.
            fileContent.Add(name, values);//es ist aber in der Datei nicht mehr vorhanden

            // Every save rewrites the whole file from fileContent, so entries skipped while
            // reading, e.g. after an empty name, are lost.
            SaveEinstellungenToFile();
        }

        /// <summary>
        /// speichert den Inhalt des fileContent Dictionarys ab.
        /// </summary>
        /// <exception cref="Exception">triggert, wenn der Speicher in den Pfad fehlschlägt, zBsp durch falschen Pfadnamen</exception>
        private void SaveEinstellungenToFile()
        {
            var settings = new XmlWriterSettings
            { 
                Indent = true, 
                IndentChars = "  " 
            };
            // Overwrites any existing file; the writer is not in a using block, so an exception
            // below leaves the file open and partly written.
            XmlWriter writer = XmlWriter.Create(laufwerk + pfad + fileName + ".xml", settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("root");

            // With no entries at all the placeholder block below is written instead, so the file
            // never has an empty root.
            if (fileContent != null && fileContent.Count > 0)
            {
                foreach (KeyValuePair<string[], List<SaveVorlagenProperties>> pair in fileContent)
                {
                    writer.WriteStartElement("entry");
                    if (pair.Key == null)
                    {
                        writer.WriteElementString("name", string.Empty);
                        writer.WriteElementString("mandant", string.Empty);
                    }
                    else
                    {
                        writer.WriteElementString("name", pair.Key[0]);
                        writer.WriteElementString("mandant", pair.Key[1]);
                    }
                    foreach (SaveVorlagenProperties spProps in pair.Value)
                    {//Values müssen ins Dokument geschrieben werden, und die Values sind so tief!
                        writer.WriteStartElement("values");

                        writer.WriteElementString("guid", spProps.Guid.ToString());

                        writer.WriteStartElement("number");
                        // WriteValue writes booleans and numbers in XML form, e.g. "true" and "2",
                        // which Convert.ToBoolean and Convert.ToInt32 in the reader accept.
                        writer.WriteValue(spProps.Anzahl);
                        writer.WriteEndElement();

                        writer.WriteStartElement("consolidated");
                        writer.WriteValue(spProps.Konsolidieren);
                        writer.WriteEndElement();

                        writer.WriteStartElement("trade");
                        writer.WriteValue(spProps.Handelsbilanz);
                        writer.WriteEndElement();

                        writer.WriteStartElement("tax");
                        writer.WriteValue(spProps.Steuerbilanz);
                        writer.WriteEndElement();

                        writer.WriteStartElement("block");
                        writer.WriteValue(spProps.Blockansicht);
                        writer.WriteEndElement();

                        writer.WriteStartElement("gridline");
                        writer.WriteValue(spProps.Rasterlinien);
                        writer.WriteEndElement();

                        writer.WriteStartElement("additional");
                        writer.WriteValue(spProps.Zusatztext);
                        writer.WriteEndElement();

                        writer.WriteStartElement("fromwg");
                        writer.WriteValue(spProps.FromWG);
                        writer.WriteEndElement();

                        writer.WriteStartElement("towg");
                        writer.WriteValue(spProps.ToWG);
                        writer.WriteEndElement();

                        writer.WriteStartElement("fromkonto");
                        writer.WriteValue(spProps.FromKonto);
                        writer.WriteEndElement();

                        writer.WriteStartElement("tokonto");
                        writer.WriteValue(spProps.ToKonto);
                        writer.WriteEndElement();

                        writer.WriteStartElement("postingtype");
                        writer.WriteValue(spProps.Buchungsart);
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
            }
            else
            {//wenn die Datei noch nicht existiert, soll standartmäßig etwas reingeschreiben werden (Vorlage) dass dann so angepasst werden kann das funktioniert!!!

                // Placeholder entry with an empty name and count 0; the reader stops at the empty
                // name and the values check would drop it anyway.
                writer.WriteStartElement("entry");
                writer.WriteElementString("name", string.Empty);
                writer.WriteElementString("mandant", string.Empty);
                writer.WriteStartElement("values");
                writer.WriteElementString("guid", string.Empty);

                writer.WriteStartElement("number");
                writer.WriteValue(0);
                writer.WriteEndElement();

                writer.WriteStartElement("consolidated");
                writer.WriteValue(false);
                writer.WriteEndElement();

                writer.WriteStartElement("trade");
                writer.WriteValue(false);
                writer.WriteEndElement();

                writer.WriteStartElement("tax");
                writer.WriteValue(false);
                writer.WriteEndElement();

                writer.WriteStartElement("block");
                writer.WriteValue(false);
                writer.WriteEndElement();

                writer.WriteStartElement("gridline");
                writer.WriteValue(false);
                writer.WriteEndElement();

                writer.WriteStartElement("additional");
                writer.WriteValue(0);
                writer.WriteEndElement();

                writer.WriteStartElement("fromwg");
                writer.WriteValue(0);
                writer.WriteEndElement();

                writer.WriteStartElement("towg");
                writer.WriteValue(0);
                writer.WriteEndElement();

                writer.WriteStartElement("fromkonto");
                writer.WriteValue(0);
                writer.WriteEndElement();

                writer.WriteStartElement("tokonto");
                writer.WriteValue(0);
                writer.WriteEndElement();

                writer.WriteStartElement("postingtype");
                writer.WriteValue(2);
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndElement();
            }


            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
        }

        /// <summary>
        /// löscht den gegebenen Namen aus der voransichtsdatei. Ist der Name nicht vorhanden, wird der Vorgang ohne Änderung am Dokument beendet.
        /// </summary>
        /// <param name="deleteName">der Name der Vorlage, an dem man sie erkennt</param>
        /// <exception cref="ArgumentNullException">triggert, wenn deleteName null ist</exception>
        public void DeleteEinstellung(string[] deleteName)
        {
            if (deleteName == null)
                throw new ArgumentNullException("deleteName");

            bool isContained = false;
            // Reads the file first if it has not been read yet.
            if (fileContent == null)
            {//wenn die datei noch nicht eingelesen ist, dann einlesen
                ReadEinstellungenFromFile();
            }
            if (fileContent == null)
                throw new Exception("Datei kann nicht gelesen werden.");
            foreach (KeyValuePair<string[], List<SaveVorlagenProperties>> pair in fileContent)
            {
                if (pair.Key[0] == deleteName[0] && pair.Key[1] == deleteName[1])
                {//nach der Grundeinstellung NICHT suchen!!
                    // Swapped for the stored key array, because Remove only finds the entry by
                    // that reference.
                    deleteName = pair.Key;
                    isContained = true;
                    break;
                }
            }

            // Nothing is written when no name and client pair matches, leaving the file untouched.
            if (isContained)
            {//wenn im Dictionary vorhanden, dann schreiben
                fileContent.Remove(deleteName);
                SaveEinstellungenToFile();
            }
        }
        #endregion
    }
}
