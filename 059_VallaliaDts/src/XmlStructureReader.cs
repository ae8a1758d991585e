/*
 * Reads DTS category definitions from Structure.xml in the user's application-data folder. Read
 * walks the UploadNodes section and then the DownloadNodes section, turning each child element
 * with a byte-valued Category attribute into an ItemContainer tagged Undts or Dts. CategoryXmlPath
 * serves both the existence check and the load, and creates the DTS folder on each call.
 */
namespace Vallalia.Dts
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;

    using System.Xml;
    using Vallalia.Portal.Connection;
    using ItemContainer = Vallalia.Kanzlei.DTS.ItemContainer;

    internal static class XmlStructureReader
    {
        internal static bool StructureXmlExists()
        {
            return File.Exists(CategoryXmlPath());
        }

        internal static List<ItemContainer> Read()
        {
            // The check only logs, so a missing file still reaches Load below, which throws
            // FileNotFoundException instead of returning an empty list.
            if (StructureXmlExists())
            {
                Trace.TraceInformation("DTS: Structure.xml exists.");
            }
            else
            {
                Trace.TraceWarning("DTS: Structure.xml not exists.");
            }

            List<ItemContainer> dtsStructure = new List<ItemContainer>();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(CategoryXmlPath());
            // The XPath is absolute, so if the root element is not named VallaliaDtsStructure,
            // this section is not found and contributes nothing.
            XmlNode undtsCategoryNodes =
                xmlDoc.DocumentElement?.SelectSingleNode("/VallaliaDtsStructure/UploadNodes");
            if (undtsCategoryNodes != null)
            {
                foreach (XmlNode undtsCategoryNode in undtsCategoryNodes.ChildNodes)
                {
                    // Text and comment child nodes have null Attributes and are skipped here.
                    if (undtsCategoryNode.Attributes != null)
                    {
                        // Category must parse as a byte: "7" gives category 7, while "300", "-1",
                        // "abc" or a missing attribute fail TryParse and the node is skipped. A
                        // missing Name passes null.
                        if (byte.TryParse(undtsCategoryNode.Attributes["Category"]?.InnerText, out var outbyte))
                        {
                            dtsStructure.Add(new ItemContainer(
                                (DtsCategoryEnum)outbyte,
                                DtsCategoryUdEnum.Undts,
                                undtsCategoryNode.Attributes["Name"]?.InnerText));
                        }
                    }
                }
            }

            // Download entries are appended after all upload entries, using the same parsing rules
            // but tagged Dts.
            XmlNode dtsCategoryNodes =
                xmlDoc.DocumentElement?.SelectSingleNode("/VallaliaDtsStructure/DownloadNodes");
            if (dtsCategoryNodes != null)
            {
                foreach (XmlNode dtsCategoryNode in dtsCategoryNodes.ChildNodes)
                {
                    if (dtsCategoryNode.Attributes != null)
                    {
                        if (byte.TryParse(dtsCategoryNode.Attributes["Category"]?.InnerText, out var outbyte))
                        {
                            dtsStructure.Add(new ItemContainer(
                                (DtsCategoryEnum)outbyte,
                                DtsCategoryUdEnum.Dts,
                                dtsCategoryNode.Attributes["Name"]?.InnerText));
                        }
                    }
                }
            }

            return dtsStructure;
        }

        /// <summary>
        /// Resolves to %APPDATA%\vallalia\DTS\Structure.xml and creates the folder as a side
        /// effect.
        /// </summary>
        private static string CategoryXmlPath()
        {
            string path = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "vallalia");
            path = Path.Combine(path, "DTS");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            path = Path.Combine(path, "Structure.xml");
            return path;
        }
    }
}
