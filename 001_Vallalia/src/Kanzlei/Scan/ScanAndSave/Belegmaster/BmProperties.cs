/*
 * Builds a fixed folder tree under a "beleg.master" subfolder of a working directory: single-page
 * and multi-page folders for three categories, plus an archive folder. Each path property
 * recomputes its value with Path.Combine on every access, so only the root string is stored.
 * GetCategoryPath picks one of these folders for a category and page type, and
 * ItemAllowedInCategory filters files by extension. The constructor checks only that the root
 * exists, so the subfolders exist on disk only once CheckFolders has run.
 */
using System;
using System.IO;

using Vallalia.Kanzlei.Scan.Portal.Connection;

namespace Vallalia.Kanzlei.Scan.ScanAndSave.Belegmaster
{
    internal class BmProperties
    {
        /// <summary>
        /// Folder names are relative segments. The single-page variants carry an "_sp" suffix, and
        /// the multi-page variants use the bare name.
        /// </summary>
        private const string Bmdir = "beleg.master";
        private const string DebitorSinglePageDir = "debitor_sp";
        private const string KreditorSinglePageDir = "kreditor_sp";
        private const string BelegSinglePageDir = "kosten_sp";
        private const string DebitorMultiPageDir = "debitor";
        private const string KreditorMultiPageDir = "kreditor";
        private const string BelegMultiPageDir = "kosten";
        private const string Archivdir = "archiv";

        /// <summary>
        /// This is checked only at construction. If the directory is later deleted, the path
        /// properties still return paths under it.
        /// </summary>
        private readonly string _workingdir;

        /// <summary>
        /// Rejects a null, empty or non-existent directory with an ArgumentException before storing
        /// it.
        /// </summary>
        public BmProperties(string workingdir)
        {
            if (string.IsNullOrEmpty(workingdir))
            {
                throw new ArgumentException("workingdir");
            }
            if (!Directory.Exists(workingdir))
            {
                throw new ArgumentException("workingdir");
            }
            _workingdir = workingdir;
        }

        public string BmDir
        {
            get { return Path.Combine(_workingdir, Bmdir); }
        }


        public string WorkingDir
        {
            get { return _workingdir; }
        }

        public string DebitorenSinglePageDir
        {
            get { return Path.Combine(BmDir, DebitorSinglePageDir); }
        }

        public string DebitorenMultiPageDir
        {
            get { return Path.Combine(BmDir, DebitorMultiPageDir); }
        }

        public string KreditorenSinglePageDir
        {
            get { return Path.Combine(BmDir, KreditorSinglePageDir); }
        }

        public string KreditorenMultiPageDir
        {
            get { return Path.Combine(BmDir, KreditorMultiPageDir); }
        }

        public string BelegeSinglePageDir
        {
            get { return Path.Combine(BmDir, BelegSinglePageDir); }
        }

        public string BelegeMultiPageDir
        {
            get { return Path.Combine(BmDir, BelegMultiPageDir); }
        }

        /// <summary>
        /// ToBank maps to the kreditor folders, FromBank to the debitor folders, and Documents to
        /// the kosten folders. Any other category, or any page type other than SinglePage or
        /// MultiPage, falls through to the root. For example, ToBank with an unlisted page type
        /// returns BmDir instead of throwing.
        /// </summary>
        public string GetCategoryPath(BmCategoryType category, BmPageType type)
        {
            switch (category)
            {
                case BmCategoryType.ToBank:
                    if (type == BmPageType.SinglePage)
                    {
                        return KreditorenSinglePageDir;
                    }
                    if (type == BmPageType.MultiPage)
                    {
                        return KreditorenMultiPageDir;
                    }
                    break;
                case BmCategoryType.FromBank:
                    if (type == BmPageType.SinglePage)
                    {
                        return DebitorenSinglePageDir;
                    }
                    if (type == BmPageType.MultiPage)
                    {
                        return DebitorenMultiPageDir;
                    }
                    break;
                case BmCategoryType.Documents:
                    if (type == BmPageType.SinglePage)
                    {
                        return BelegeSinglePageDir;
                    }
                    if (type == BmPageType.MultiPage)
                    {
                        return BelegeMultiPageDir;
                    }
                    break;
            }

            return BmDir;
        }

        /// <summary>
        /// The documentPath argument is never compared with any category folder. Only its extension
        /// decides the result.
        /// </summary>
        public bool ItemAllowedInCategory(string documentPath)
        {
            string ending = Path.GetExtension(documentPath);
            // Path.GetExtension yields null only for a null path, so a null argument returns false
            // here instead of failing on ToLower.
            if (ending == null)
            {
                return false;
            }
            // The match is case-insensitive, so "scan.TIF" and "scan.Pdf" pass, while "scan.jpg"
            // or a name without an extension reaches the default branch and fails.
            switch (ending.ToLower())
            {
                case ".tiff":
                case ".tif":
                case ".pdf":
                    return true;
                default:
                    return false;
            }
        }

        public string ArchivDir
        {
            get { return Path.Combine(BmDir, Archivdir); }
        }


        /// <summary>
        /// Each folder is created only when missing, so repeated calls leave existing folders and
        /// their contents untouched.
        /// </summary>
        public void CheckFolders()
        {
            if (!Directory.Exists(BmDir))
            {
                Directory.CreateDirectory(BmDir);
            }
            if (!Directory.Exists(DebitorenSinglePageDir))
            {
                Directory.CreateDirectory(DebitorenSinglePageDir);
            }
            if (!Directory.Exists(DebitorenMultiPageDir))
            {
                Directory.CreateDirectory(DebitorenMultiPageDir);
            }
            if (!Directory.Exists(KreditorenSinglePageDir))
            {
                Directory.CreateDirectory(KreditorenSinglePageDir);
            }
            if (!Directory.Exists(KreditorenMultiPageDir))
            {
                Directory.CreateDirectory(KreditorenMultiPageDir);
            }
            if (!Directory.Exists(BelegeSinglePageDir))
            {
                Directory.CreateDirectory(BelegeSinglePageDir);
            }
            if (!Directory.Exists(BelegeMultiPageDir))
            {
                Directory.CreateDirectory(BelegeMultiPageDir);
            }
            if (!Directory.Exists(ArchivDir))
            {
                Directory.CreateDirectory(ArchivDir);
            }
        }
    }
}
