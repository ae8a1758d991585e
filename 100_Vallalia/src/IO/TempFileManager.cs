using System;
using System.Collections.Generic;
using System.IO;

namespace Vallalia.IO
{
    /// <summary>
    /// Temporary files (or folders) of this process that are deleted when the process ends: files made for a preview
    /// or an attachment, and files that could not be deleted when they were no longer needed.
    /// </summary>
    public static class TempFileManager
    {
        private static readonly object syncRoot = new object();
        private static readonly Dictionary<string, bool> entries = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        private static bool hooked;

        /// <summary>Registers the path for deletion at process exit; directory: the path is a folder, deleted with its content.</summary>
        public static void AddTempFile(string fileName, bool directory = false)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");

            lock (syncRoot)
            {
                entries[fileName] = directory;
                if (!hooked)
                {
                    AppDomain.CurrentDomain.ProcessExit += (sender, e) => DeleteAll();
                    hooked = true;
                }
            }
        }

        /// <summary>Forgets the path (it was deleted or is kept after all).</summary>
        public static void RemoveTempFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return;

            lock (syncRoot)
            {
                entries.Remove(fileName);
            }
        }

        /// <summary>Deletes the file now; one that can't be deleted yet stays registered for deletion at process exit.</summary>
        public static bool TryDeleteFile(string fileName)
        {
            if (Vallalia.IO.Path.TryDeleteFile(fileName))
            {
                RemoveTempFile(fileName);
                return true;
            }
            AddTempFile(fileName);
            return false;
        }

        private static void DeleteAll()
        {
            KeyValuePair<string, bool>[] all;
            lock (syncRoot)
            {
                all = new KeyValuePair<string, bool>[entries.Count];
                ((ICollection<KeyValuePair<string, bool>>)entries).CopyTo(all, 0);
                entries.Clear();
            }
            foreach (KeyValuePair<string, bool> entry in all)
            {
                try
                {
                    if (entry.Value)
                    {
                        if (Directory.Exists(entry.Key))
                            Directory.Delete(entry.Key, true);
                    }
                    else if (File.Exists(entry.Key))
                    {
                        File.Delete(entry.Key);
                    }
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
