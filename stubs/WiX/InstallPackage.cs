// Stands in for the WiX deployment library (Microsoft.Deployment.WindowsInstaller.Package.InstallPackage). There is no
// Windows Installer here, so the package of this stand-in is a zip archive: the files under their install paths
// (e.g. "Vallalia\ASP.Client\UpdateComponents.xml") and the File table as the entry "File.table", one row a line:
// file key, install path and version, separated by tabs; optionally the Property table as "Property.table" (name, value).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Deployment.WindowsInstaller.Package
{
    public class InstallPackage : IDisposable
    {
        internal const string FileTableEntry = "File.table";
        internal const string PropertyTableEntry = "Property.table";

        private ZipArchive archive;
        private readonly Dictionary<string, string[]> fileTable = new Dictionary<string, string[]>(StringComparer.Ordinal);
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.Ordinal);

        public InstallPackage(string packagePath, DatabaseOpenMode openMode)
        {
            if (openMode != DatabaseOpenMode.ReadOnly)
                throw new NotSupportedException("Das Installationspaket kann hier nur gelesen werden.");
            try
            {
                archive = ZipFile.OpenRead(packagePath);
            }
            catch (InvalidDataException ex)
            {
                throw new InstallerException(1620, "Das Installationspaket ist ungültig: " + ex.Message);
            }
            var table = archive.GetEntry(FileTableEntry) ?? throw new InstallerException(1620, "Das Installationspaket hat keine File-Tabelle.");
            foreach (var row in ReadRows(table))
                fileTable[row[0]] = new[] { row[0], row[1], row.Length > 2 ? row[2] : null };
            var propertyTable = archive.GetEntry(PropertyTableEntry);
            if (propertyTable != null)
                foreach (var row in ReadRows(propertyTable))
                    properties[row[0]] = row[1];
        }

        private static IEnumerable<string[]> ReadRows(ZipArchiveEntry table)
        {
            using (var reader = new StreamReader(table.Open()))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var row = line.Split('\t');
                    if (row.Length >= 2)
                        yield return row;
                }
            }
        }

        /// <summary>A value of the Property table; null when the package does not set it.</summary>
        internal string GetProperty(string name) => properties.TryGetValue(name, out var value) ? value : null;

        /// <summary>The folder that ExtractFiles writes into.</summary>
        public string WorkingDirectory { get; set; }

        internal IEnumerable<string> FileKeys => fileTable.Keys;

        /// <summary>
        /// Writes the files of the given keys under their install paths into the working folder.
        /// </summary>
        public void ExtractFiles(ICollection<string> fileKeys)
        {
            foreach (var key in fileKeys)
            {
                var path = FindKey(key) ?? throw new InstallerException(1627, "Datei " + key + " ist nicht im Installationspaket.");
                var target = Path.Combine(WorkingDirectory ?? Directory.GetCurrentDirectory(), path.Replace('\\', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                Extract(path, target);
            }
        }

        internal void Extract(string path, string target)
        {
            var entry = archive.GetEntry(path) ?? archive.GetEntry(path.Replace('\\', '/'))
                ?? throw new InstallerException(1627, "Datei " + path + " fehlt im Installationspaket.");
            entry.ExtractToFile(target, true);
        }

        /// <summary>
        /// A file key of the File table, or the key of the row whose install path ends with the
        /// given file name.
        /// </summary>
        private string FindKey(string key)
        {
            if (fileTable.TryGetValue(key, out var row))
                return row[1];
            return fileTable.Values.FirstOrDefault(r => string.Equals(Path.GetFileName(r[1].Replace('\\', '/')), key, StringComparison.OrdinalIgnoreCase))?[1];
        }

        private static readonly Regex FileQuery = new Regex(@"^\s*SELECT\s+`?(File|FileName|Version)`?\s+FROM\s+`?File`?\s+WHERE\s+`?File`?\s*=\s*\?\s*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Reads one column of the File table by file key; the stand-in answers only this query.
        /// A missing key is the installer's error 259 (no more data).
        /// </summary>
        public object ExecuteScalar(string sql, params object[] parameters)
        {
            var m = FileQuery.Match(sql);
            if (!m.Success || parameters == null || parameters.Length != 1)
                throw new NotSupportedException("Abfrage wird vom Installationspaket hier nicht unterstützt: " + sql);
            if (!fileTable.TryGetValue(Convert.ToString(parameters[0]), out var row))
                throw new InstallerException(259, "Keine Daten.");
            switch (m.Groups[1].Value.ToLowerInvariant())
            {
                case "file": return row[0];
                case "filename": return Path.GetFileName(row[1].Replace('\\', '/'));
                default: return row[2];
            }
        }

        public void Dispose()
        {
            archive?.Dispose();
            archive = null;
        }
    }
}
