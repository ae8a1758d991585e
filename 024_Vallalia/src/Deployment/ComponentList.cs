/*
 * Reads the update-component list shipped in the package and exposes it per target group. FromXml
 * scans the XML element by element: a Service, Client or Installer element switches the current
 * group, and each File element adds its Id and Name attributes to that group. The groups are
 * case-insensitive dictionaries from package file id to target file name. GetAllFileIds and
 * GetAllComponents merge them in the order service, client, installer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Vallalia.Deployment
{
    /// <summary>
    /// Stellt die in der Produktinstallation enthaltenen Updatekomponenten dar.
    /// </summary>
    internal sealed class ComponentList
    {
        /// <summary>
        /// Default group: File elements that come before any group element are added here.
        /// </summary>
        private readonly Dictionary<string, string> service = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> client = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> installer = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private ComponentList()
        {
        }

        /// <summary>
        /// Groups are not tracked by nesting, so a File element after a closing Client tag still
        /// goes to Client until the next group element. A duplicate Id within one group makes
        /// Dictionary.Add throw ArgumentException, and a missing Id attribute gives a null key and
        /// ArgumentNullException.
        /// </summary>
        internal static ComponentList FromXml(string fileName)
        {
            var res = new ComponentList();
            var list = res.service;
            using (var reader = XmlReader.Create(fileName))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (string.Equals(reader.Name, "Service", StringComparison.OrdinalIgnoreCase))
                        {
                            list = res.service;
                        }
                        else if (string.Equals(reader.Name, "Client", StringComparison.OrdinalIgnoreCase))
                        {
                            list = res.client;
                        }
                        else if (string.Equals(reader.Name, "Installer", StringComparison.OrdinalIgnoreCase))
                        {
                            list = res.installer;
                        }
                        else if (string.Equals(reader.Name, "File", StringComparison.OrdinalIgnoreCase))
                        {
                            if (list == null)
                                throw new InvalidDataException("Aufbau der Komponentendatei ist ungültig.");

                            list.Add(reader.GetAttribute("Id"), reader.GetAttribute("Name"));
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Union of the ids from all three groups, compared case-insensitively, so ids differing
        /// only in case count once.
        /// </summary>
        public ICollection<string> GetAllFileIds()
        {
            var list = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach(var item in service.Keys)
            {
                list.Add(item);
            }

            foreach (var item in client.Keys)
            {
                list.Add(item);
            }

            foreach (var item in installer.Keys)
            {
                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// Serviceumgebung-Update-Komponenten mit Quell- und Zieldateinamen.
        /// </summary>
        public IDictionary<string, string> ServiceComponents => service;

        /// <summary>
        /// Clientumgebung-Update-Komponenten mit Quell- und Zieldateinamen.
        /// </summary>
        public IDictionary<string, string> ClientComponents => client;

        /// <summary>
        /// Installer-Update-Komponenten mit Quell- und Zieldateinamen.
        /// </summary>
        public IDictionary<string, string> InstallerComponents => installer;

        /// <summary>
        /// Lazily yields each id once; an id found in several groups comes from the first group
        /// that has it. For example, id "a" in both Service and Client yields the Service entry's
        /// name.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetAllComponents()
        {
            var list = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach(var cmp in service)
            {
                if (list.Add(cmp.Key))
                    yield return cmp;
            }

            foreach (var cmp in client)
            {
                if (list.Add(cmp.Key))
                    yield return cmp;
            }

            foreach (var cmp in installer)
            {
                if (list.Add(cmp.Key))
                    yield return cmp;
            }
        }
    }
}
