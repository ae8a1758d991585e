/*
 * Keeps a per-environment XML routing table on a central drive and turns it into RoutingTable
 * objects. GetRoutingFile builds the one path every other method uses. IsDownloadNecessary decides
 * whether that file is stale. DownloadRoutingTabelle runs an external copy tool into a ".check"
 * side file and overwrites the routing file only after the exit code and file size pass.
 * LoadRoutingTabelle deserializes the file and converts each mapping, version and taxonomy, using
 * GetTaxoInfosVallalia and GetTaxoInfosIFP to translate between routing taxonomy names and an
 * internal version plus EÜR flag.
 */
using Vallalia.Rechnungswesen.DiFin.Xsd;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace Vallalia.Rechnungswesen.DiFin
{
    public static class RoutingManager
    {
        /// <summary>
        /// Builds one RoutingEntity per Mapping. If the file is absent or deserialization yields
        /// null, it returns an empty table that still carries forTest, rather than failing.
        /// </summary>
        public static RoutingTable LoadRoutingTabelle(string laufwerk, bool forTest)
        {
            string routing = GetRoutingFile(laufwerk, forTest);

            Mappings mappings = null;
            if (File.Exists(routing))
            {
                // Bestehende Routing Datei laden
                using (FileStream fs = new FileStream(routing, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(Mappings));
                    mappings = xmlSerializer.Deserialize(fs) as Mappings;
                }
            }

            if (mappings == null)
            {
                return new RoutingTable(forTest, new RoutingEntity[0]);
            }


            List<RoutingEntity> result = new List<RoutingEntity>();
            foreach (Mapping mapping in mappings.Mapping)
            {
                RoutingEntity entity = new RoutingEntity();
                // Only test and prod are accepted. Any other value throws, which aborts the whole
                // load and not just this mapping.
                switch(mapping.Umgebung)
                {
                    case UmgebungType.test:
                        entity.IsTest = true;
                        break;
                    case UmgebungType.prod:
                        entity.IsTest = false;
                        break;
                    default:
                        throw new InvalidOperationException("DiFin-Routing: Umgebungstyp des Mappings aus der Routing Tabelle unbekannt.");
                }

                entity.GueltigAb = mapping.Gueltig_ab;
                // An unspecified Gueltig_bis means the mapping is open-ended, so GueltigBis keeps
                // whatever default RoutingEntity gives it.
                if (mapping.Gueltig_bisSpecified)
                {
                    entity.GueltigBis = mapping.Gueltig_bis;
                }

                entity.BLZ = mapping.BLZ;
                entity.BIC = mapping.BIC;
                // A missing Kontakt element gives empty strings instead of null, so callers can
                // use both contact fields without null checks.
                entity.KontaktMail = mapping.Kontakt?.Mail ?? string.Empty;
                entity.KontaktTelefon = mapping.Kontakt?.Telefon ?? string.Empty;
                entity.IFPId = mapping.IFPID;

                foreach (Xsd.Version version in mapping.Version)
                {
                    if (version.name != VersionNameType.Item2019_1_001) // Die Version 2019.1.0.1 verwenden wir nicht
                    {
                        RoutingEntityVersion entityVersion = new RoutingEntityVersion(entity);
                        entityVersion.Url = version.URL;
                        entityVersion.Verarbeitungsart = version.Verarbeitungsart;


                        // The stored name is the XmlEnum text from the schema, found by reflecting
                        // on the enum field whose name matches ToString(), not the C# identifier.
                        // A missing attribute throws.
                        object[] versionAttributes = typeof(VersionNameType).GetField(version.name.ToString()).GetCustomAttributes(typeof(XmlEnumAttribute), true);
                        var versionAttribute = versionAttributes.Length > 0 ? versionAttributes[0] as XmlEnumAttribute : null;
                        if (versionAttribute == null)
                        {
                            throw new InvalidOperationException("DiFin-Routing: Versionsname der Taxo aus der Routing Tabelle konnte nicht ausgelesen werden.");
                        }
                        entityVersion.Name = versionAttribute.Name;


                        foreach (Taxonomie taxo in version.Taxonomie)
                        {
                            RoutingEntityVersionTaxo taxonomie = new RoutingEntityVersionTaxo(entityVersion);
                            taxonomie.GueltigAb = taxo.Gueltig_ab;
                            if (taxo.Gueltig_bisSpecified)
                            {
                                taxonomie.GueltigBis = taxo.Gueltig_bis;
                            }
                            // Taxonomies that GetTaxoInfosVallalia does not recognise are dropped
                            // without notice. A version can therefore end up with an empty
                            // Taxonomien list and still be added to the entity.
                            if (GetTaxoInfosVallalia(taxo.name, out EBilanzVersionen internVersion, out bool internVersionIsEUER, out string taxoName))
                            {
                                taxonomie.InternVersion = internVersion;
                                taxonomie.InternVersionIsEUER = internVersionIsEUER;
                                taxonomie.TaxoName = taxoName;
                                entityVersion.Taxonomien.Add(taxonomie);
                            }
                        }
                        entity.Versions.Add(entityVersion);
                    }
                }

                result.Add(entity);
            }

            return new RoutingTable(forTest, result);
        }

        /// <summary>
        /// Maps a routing taxonomy to an internal version and EÜR flag. Each EÜR taxonomy shares
        /// its internal version with an HGB one; for example, EÜR_11 gives HGB_62 with the flag
        /// true, and HGB_62 gives HGB_62 with the flag false. Unknown values return false with
        /// HGB_51 and an empty name as placeholders.
        /// </summary>
        private static bool GetTaxoInfosVallalia(TaxonomieNameType taxoType, out EBilanzVersionen internVersion, out bool internVersionIsEUER, out string taxoName)
        {
            switch (taxoType)
            {
                case TaxonomieNameType.EÜR_10:
                    internVersion = EBilanzVersionen.HGB_54;
                    internVersionIsEUER = true;
                    break;
                case TaxonomieNameType.HGB_54:
                    internVersion = EBilanzVersionen.HGB_54;
                    internVersionIsEUER = false;
                    break;
                case TaxonomieNameType.HGB_60:
                    internVersion = EBilanzVersionen.HGB_60;
                    internVersionIsEUER = false;
                    break;
                case TaxonomieNameType.HGB_61:
                    internVersion = EBilanzVersionen.HGB_61;
                    internVersionIsEUER = false;
                    break;
                case TaxonomieNameType.EÜR_11:
                    internVersion = EBilanzVersionen.HGB_62;
                    internVersionIsEUER = true;
                    break;
                case TaxonomieNameType.HGB_62:
                    internVersion = EBilanzVersionen.HGB_62;
                    internVersionIsEUER = false;
                    break;
                case TaxonomieNameType.EÜR_12:
                    internVersion = EBilanzVersionen.HGB_63;
                    internVersionIsEUER = true;
                    break;
                case TaxonomieNameType.HGB_63:
                    internVersion = EBilanzVersionen.HGB_63;
                    internVersionIsEUER = false;
                    break;
                case TaxonomieNameType.HGB_64:
                    internVersion = EBilanzVersionen.HGB_64;
                    internVersionIsEUER = false;
                    break;
                default:
                    internVersion = EBilanzVersionen.HGB_51;
                    internVersionIsEUER = false;
                    taxoName = string.Empty;
                    return false;
            }
            // Only recognised taxonomies reach this line, so taxoName is always the XmlEnum text
            // of a known member.
            taxoName = GetTaxoText(taxoType);
            return true;
        }

        /// <summary>
        /// Reverse of GetTaxoInfosVallalia: HGB_60, HGB_61 and HGB_64 have no EÜR form, and
        /// versions below HGB_54 have no routing taxonomy, so both return false with HGB_54 as a
        /// placeholder.
        /// </summary>
        private static bool GetTaxoInfosIFP(EBilanzVersionen internVersion, bool internVersionIsEUER, out TaxonomieNameType taxoTyp)
        {
            switch (internVersion)
            {
                case EBilanzVersionen.HGB_54:
                    taxoTyp = internVersionIsEUER ? TaxonomieNameType.EÜR_10 : TaxonomieNameType.HGB_54;
                    return true;
                case EBilanzVersionen.HGB_60:
                    if (internVersionIsEUER == false)
                    {
                        taxoTyp = TaxonomieNameType.HGB_60;
                        return true;
                    }
                    break;
                case EBilanzVersionen.HGB_61:
                    if (internVersionIsEUER == false)
                    {
                        taxoTyp = TaxonomieNameType.HGB_61;
                        return true;
                    }
                    break;
                case EBilanzVersionen.HGB_62:
                    taxoTyp = internVersionIsEUER ? TaxonomieNameType.EÜR_11 : TaxonomieNameType.HGB_62;
                    return true;
                case EBilanzVersionen.HGB_63:
                    taxoTyp = internVersionIsEUER ? TaxonomieNameType.EÜR_12 : TaxonomieNameType.HGB_63;
                    return true;
                case EBilanzVersionen.HGB_64:
                    if (internVersionIsEUER == false)
                    {
                        taxoTyp = TaxonomieNameType.HGB_64;
                        return true;
                    }
                    break;
            }
            taxoTyp = TaxonomieNameType.HGB_54;
            return false;
        }

        /// <summary>
        /// Returns the XmlEnum Name of the member and throws instead of falling back to the C#
        /// member name, so a member without the attribute fails loudly.
        /// </summary>
        private static string GetTaxoText(TaxonomieNameType taxoTyp)
        {
            object[] attributes = typeof(TaxonomieNameType).GetField(taxoTyp.ToString()).GetCustomAttributes(typeof(XmlEnumAttribute), true);
            if (attributes.Length > 0)
            {
                var attribute = attributes[0] as XmlEnumAttribute;
                if (attribute != null)
                    return attribute.Name;
            }
            throw new InvalidOperationException("DiFin-Routing: Taxonomiename der Taxo aus der Routing Tabelle konnte nicht ausgelesen werden.");
        }

        /// <summary>
        /// First tries the routing taxonomy text through GetTaxoInfosIFP. Otherwise, any EÜR
        /// request gives "EÜR_X" and HGB requests get a fixed label. For example, (HGB_60, true)
        /// has no EÜR form and yields "EÜR_X", (HGB_52, false) yields "HGB_5.2", and (HGB_63, true)
        /// yields EÜR_12's XmlEnum text.
        /// </summary>
        public static string GetTaxoText(EBilanzVersionen internVersion, bool internVersionIsEUER)
        {
            if (GetTaxoInfosIFP(internVersion, internVersionIsEUER, out TaxonomieNameType taxoTyp))
            {
                return GetTaxoText(taxoTyp);
            }
            if (internVersionIsEUER)
            {
                return "EÜR_X";
            }
            switch (internVersion)
            {
                case EBilanzVersionen.HGB_51: return "HGB_5.1";
                case EBilanzVersionen.HGB_52: return "HGB_5.2";
                case EBilanzVersionen.HGB_53: return "HGB_5.3";
                case EBilanzVersionen.HGB_54: return "HGB_5.4";
                case EBilanzVersionen.HGB_60: return "HGB_6.0";
                case EBilanzVersionen.HGB_61: return "HGB_6.1";
                case EBilanzVersionen.HGB_62: return "HGB_6.2";
                case EBilanzVersionen.HGB_63: return "HGB_6.3";
                case EBilanzVersionen.HGB_64: return "HGB_6.4";
                default: return "HGB_X";
            }
        }

        /// <summary>
        /// Reports failure through the return value and errorText instead of exceptions. The only
        /// exception comes from an empty laufwerk, which throws before the try block.
        /// </summary>
        public static bool DownloadRoutingTabelle(string laufwerk, bool forTest, out string errorText)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }

            // Local functions build the remote source for the chosen environment, the pinned host
            // key argument and the tool path under the central drive.
            string PSCP_from() => "Difin-Routing@file-port.schufa.de:/institutemapping-" + (forTest ? "test" : "prod") + ".xml";
            string PSCP_k() => "-hostkey 18:8d:8c:24:8b:38:9d:f8:d0:f0:43:fe:75:e6:36:59";
            string PSCP_p() => Path.Combine(laufwerk, "winhmd", "programm", "PSCP.EXE");

            try
            {
                // The download goes to a side file next to the routing file, so a failed or
                // partial transfer never replaces the file LoadRoutingTabelle reads.
                string PSCP_to = Path.Combine(GetRoutingFile(laufwerk, forTest) + ".check");
                // Batch mode and no-agent keep the tool from prompting or waiting on input,
                // because it runs without a window and only stderr is captured.
                string PSCP_a() => "-pw <PASSWORD> -batch -noagent " + PSCP_k() + " " + PSCP_from() + " \"" + PSCP_to + "\"";

                if (!File.Exists(PSCP_p()))
                {
                    errorText = "Unvollständige winhmd Installation, herunterladen nicht möglich.";
                    return false;
                }

                using (Process p = new Process())
                {
                    p.StartInfo = new ProcessStartInfo(PSCP_p(), PSCP_a());
                    p.StartInfo.RedirectStandardError = true;
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.UseShellExecute = false;
                    p.Start();
                    // Reading stderr to its end before WaitForExit also keeps the child from
                    // blocking on a full stderr pipe while this process waits for it to exit.
                    string errorString = p.StandardError.ReadToEnd(); // Wird nur benötigt, weil wir auf die Fertigmeldung des Prozesses warten müssen
                    p.WaitForExit();
                    if (p.ExitCode != 0)
                    {
                        errorText = errorString;
                        return false;
                    }
                    if (!File.Exists(PSCP_to))
                    {
                        errorText = "Datei wurde nicht gefunden.";
                        return false;
                    }
                    FileInfo checkRoutingFile = new FileInfo(PSCP_to);
                    // An empty download is rejected, matching IsDownloadNecessary, which treats an
                    // empty routing file as needing a fresh download.
                    if (checkRoutingFile.Length == 0)
                    {
                        errorText = "Datei wurde nicht ordnungsgemäß heruntergeladen.";
                        return false;
                    }
                    // The copy overwrites the existing routing file. The ".check" file is left in
                    // place and replaced on the next download.
                    File.Copy(PSCP_to, GetRoutingFile(laufwerk, forTest), true);
                    errorText = string.Empty;
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any exception, including a failed process start or copy, is turned into its type
                // name and message on two lines.
                errorText = e.GetType().Name + Environment.NewLine + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns true if the file is missing, empty, or last written before 06:20 today in local
        /// time. For example, a file written yesterday at 23:00 or today at 06:10 gives true, and
        /// one written today at 06:25 gives false.
        /// </summary>
        public static bool IsDownloadNecessary(string laufwerk, bool forTest)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }

            string routing = GetRoutingFile(laufwerk, forTest);

            if (File.Exists(routing) == false)
            {   // Keine Routing-Datei vorhanden
                return true;
            }
            else
            {
                FileInfo fileInfo = new FileInfo(routing);
                if (fileInfo.Length == 0)
                {   // Routing-Datei ist leer
                    return true;
                }
                if (fileInfo.LastWriteTime < new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 6, 20, 0))
                {   // Routing-Datei ist nicht von heute oder zu früh am Tag aktualisiert
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Throws on a null or empty drive. For example, laufwerk "Z:\" with forTest true gives
        /// Z:\WINHMD\DATEN\xbrl\difin_institutemapping_test.xml, and prod replaces "test" in the
        /// name.
        /// </summary>
        public static string GetRoutingFile(string laufwerk, bool forTest)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }

            string GetRoutingFile() => Path.Combine(laufwerk, "WINHMD", "DATEN", "xbrl", "difin_institutemapping_" + (forTest ? "test" : "prod") + ".xml");
            return GetRoutingFile();
        }
    }

}
