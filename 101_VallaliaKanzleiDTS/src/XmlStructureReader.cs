/*
 * Reads upload and download category definitions from Structure.xml in the user's roaming
 * application data folder and returns them as ItemContainer objects. The existence check in Read
 * only writes a trace message; a missing file still reaches XmlDocument.Load, which then throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

using Vallalia.Kanzlei.Scan.Portal.Connection;
using DTSCategoryUDEnum = Vallalia.Portal.Connection.DTSCategoryUDEnum;

namespace Vallalia.Kanzlei.DTS
{


    internal static class XmlStructureReader
    {


        internal static bool StructureXmlExists()
        {
            return File.Exists(CategoryXmlPath());
        }

        /// <summary>
        /// Read out downloadsettings or uploadsettings in structure.xml, but only with the new categories for download and upload
        /// </summary>
        internal static List<ItemContainer> Read()
        {
            if (StructureXmlExists())
            {
                Trace.TraceInformation("DTS: Structure.xml exists.");
            }
            else
            {
                Trace.TraceWarning("DTS: Structure.xml not exists.");
            }
            var categories = new List<ItemContainer>();


            XmlDocument doc = new XmlDocument();
            // With no resolver the document is loaded without fetching external resources such as
            // DTDs.
            doc.XmlResolver = null;
            doc.Load(XmlStructureReader.CategoryXmlPath());

            // The root element must be VallaliaDtsStructure. Upload entries come before download
            // entries in the result.
            var uploadNode = doc.DocumentElement?.SelectSingleNode("/VallaliaDtsStructure/UploadNodes");
            if (uploadNode != null)
            {
                foreach (XmlNode node in uploadNode.ChildNodes)
                {
                    if (node.Attributes != null)
                    {
                        int catVal;
                        // Child nodes without a parseable integer Category attribute are skipped,
                        // as are comment and text nodes, whose Attributes is null; a missing Name
                        // attribute passes null as the name.
                        if (int.TryParse(node.Attributes["Category"]?.InnerText, out catVal))
                        {
                            // The value is cut to a byte before the enum cast, so 258 becomes 2,
                            // while values from 0 to 255 pass through unchanged.
                            categories.Add(new ItemContainer((DTSCategoryEnum)(byte)catVal, DTSCategoryUDEnum.Upload, node.Attributes["Name"]?.InnerText));
                        }
                    }
                }
            }


            var downloadNode = doc.DocumentElement?.SelectSingleNode("/VallaliaDtsStructure/DownloadNodes");
            if (downloadNode != null)
            {
                foreach (XmlNode node in downloadNode.ChildNodes)
                {
                    if (node.Attributes != null)
                    {
                        int catVal;
                        if (int.TryParse(node.Attributes["Category"]?.InnerText, out catVal))
                        {
                            categories.Add(new ItemContainer((DTSCategoryEnum)(byte)catVal, DTSCategoryUDEnum.Download, node.Attributes["Name"]?.InnerText));
                        }
                    }
                }
            }
            return categories;
        }


        /// <summary>
        /// This creates %AppData%\vallalia\DTS as a side effect, even when it is only called to
        /// check whether the file exists.
        /// </summary>
        private static string CategoryXmlPath()
        {
            // Builds %AppData%\vallalia\DTS\Structure.xml from the current user's application data
            // folder.
            string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "vallalia");
            path = System.IO.Path.Combine(path, "DTS");

            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            path = System.IO.Path.Combine(path, "Structure.xml");

            return path;
        }


    }
}
