/*
 * Walks a directory tree lazily and depth-first, with one predicate pruning folders and another
 * filtering files. CrawlDirectories yields each accepted folder before its descendants. Crawl
 * lists the files of those folders and then the files directly in the base folder. A null
 * predicate accepts everything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Io
{
    // Verzeichnisbaum ermitteln
    [PublicAPI]
    public sealed class DirectoryCrawler
    {
        public IEnumerable<string> CrawlDirectories(string path, Func<string, bool> enterHere)
        {
            // enterHere decides both whether a folder is returned and whether it is descended
            // into. Entries ending in \. or \.. are dropped.
            foreach (var d in Directory.GetDirectories(path).Where(d =>
                !d.EndsWith(@"\.", StringComparison.Ordinal) &&
                !d.EndsWith(@"\..", StringComparison.Ordinal) &&
                (enterHere?.Invoke(d) ?? true)))
            {
                try
                {
                    // Probes whether the folder can be listed. If this throws, for example for
                    // lack of access, the folder and its whole subtree are skipped and the walk
                    // goes on.
                    Directory.GetDirectories(d);
                }
                catch
                {
                    continue;
                }

                yield return d;
                foreach (var dd in CrawlDirectories(d, enterHere))
                {
                    yield return dd;
                }
            }
        }

        public IEnumerable<string> Crawl(string basePath, Func<string, bool> enterHere, Func<string, bool> returnThis)
        {
            // Verzeichnisse
            foreach (var d in CrawlDirectories(basePath, enterHere))
            {
                foreach (var f in Directory.GetFiles(d).Where(f =>
                    !f.EndsWith(@"\.", StringComparison.Ordinal) &&
                    !f.EndsWith(@"\..", StringComparison.Ordinal) &&
                    (returnThis?.Invoke(f) ?? true)))
                {
                    yield return f;
                }
            }

            // Basisverzeichnis
            foreach (var f in Directory.GetFiles(basePath).Where(f =>
                !f.EndsWith(@"\.", StringComparison.Ordinal) &&
                !f.EndsWith(@"\..", StringComparison.Ordinal) &&
                (returnThis?.Invoke(f) ?? true)))
            {
                yield return f;
            }
        }
    }
}
