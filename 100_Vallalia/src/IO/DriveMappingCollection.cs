/*
 * Keeps a bindable list of drive mappings, sorted by letter, together with a dictionary keyed by
 * drive letter, and uses it to rewrite paths that start with a mapped drive letter into UNC paths.
 * The overridden insert, remove, clear and change hooks keep the dictionary in step with the list
 * and drop the cached StatusString. Lookups through the char indexer, Contains, EnsureMapping and
 * GetResolvedPath upper-case the letter first. Activate publishes one instance in an AppDomain
 * data slot named after the DriveMapping type GUID, and the static Deactivate empties that slot.
 */
namespace Vallalia.IO
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;

    using Vallalia.Config;
    using Vallalia.ComponentModel;

    [Serializable]
    public class DriveMappingCollection : BindingListView<DriveMapping>
    {
        /// <summary>
        /// Parallel index from drive letter to mapping; every list entry is expected here under its
        /// DriveLetter, and InsertItem refuses a second mapping for a letter already present.
        /// </summary>
        private readonly Dictionary<char, DriveMapping> dict;
        /// <summary>
        /// Cached text of the form resolved/total; null means it must be counted again, and since
        /// it is not serialized a deserialized collection counts on first read.
        /// </summary>
        [NonSerialized]
        private string statusString;

        public DriveMappingCollection()
        {
            this.dict = new Dictionary<char, DriveMapping>();
        }

        /// <summary>
        /// Accepts only a non-empty root for which Winmenue.ContainsWinhmdInstall returns true and
        /// throws ArgumentException otherwise; the parameterless constructor leaves InstallRoot
        /// null.
        /// </summary>
        public DriveMappingCollection(string installRoot) :
            this()
        {
            if (string.IsNullOrEmpty(installRoot))
            {
                throw new ArgumentException("Kein Installationspfad angegeben.", "installRoot");
            }

            if (!Winmenue.ContainsWinhmdInstall(installRoot))
            {
                throw new ArgumentException("Im Verzeichnis '" + installRoot + "' befindet sich keine zentrale Winhmd-Installation.", "installRoot");
            }

            this.InstallRoot = installRoot;
        }

        public string InstallRoot
        {
            get;
            private set;
        }

        /// <summary>
        /// Replaces the first two characters with the mapped UNC path: with P mapped to
        /// '\\srv\daten\', 'P:\Akten\a.txt' becomes '\\srv\daten' plus '\Akten\a.txt'. A path of
        /// two characters or fewer yields only the trimmed UNC path. Null, empty and paths whose
        /// first character Path.IsDriveLetter rejects come back unchanged; a letter without a
        /// mapping or with an empty UNCPath throws DriveNotFoundException.
        /// </summary>
        public string ConvertToUNC(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            char driveLetter = path[0];
            if (Path.IsDriveLetter(driveLetter))
            {
                DriveMapping mapping = this[driveLetter];
                if (mapping == null || string.IsNullOrEmpty(mapping.UNCPath))
                {
                    throw new DriveNotFoundException("Für das Laufwerk '" + driveLetter + "' wurde kein Mapping hinterlegt.");
                }

                return mapping.UNCPath.TrimEnd('\\') + (path.Length > 2 ? path.Substring(2) : string.Empty);
            }
            return path;
        }

        #region Overrides
        /// <summary>
        /// Case-insensitive lookup that returns null for an unmapped letter instead of throwing;
        /// ConvertToUNC depends on that null.
        /// </summary>
        public DriveMapping this[char driveLetter]
        {
            get
            {
                DriveMapping item;
                if (this.dict.TryGetValue(char.ToUpperInvariant(driveLetter), out item))
                {
                    return item;
                }

                return null;
            }
        }

        /// <summary>
        /// Rejects null items and letters already present, adds the item to list and dictionary,
        /// then asks for an ascending DriveLetter sort after every insertion, so the index passed
        /// in need not be where the item ends up.
        /// </summary>
        protected override void InsertItem(int index, DriveMapping item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (this.dict.ContainsKey(item.DriveLetter))
            {
                throw new ArgumentException("Ein Mapping für das Laufwerk '" + item.DriveLetter + "' ist bereits enthalten.", "item");
            }

            base.InsertItem(index, item);
            this.dict.Add(item.DriveLetter, item);
            this.statusString = null;

            this.Sort("DriveLetter", ListSortDirection.Ascending);
        }

        /// <summary>
        /// The item is fetched before base.RemoveItem runs, because afterwards the index names a
        /// different element; an out-of-range index leaves the dictionary alone and is handed to
        /// the base unchanged.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            if (index > -1 && index < this.Count)
            {
                DriveMapping key = this[index];
                this.dict.Remove(key.DriveLetter);
            }

            base.RemoveItem(index);
            this.statusString = null;
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            this.dict.Clear();
            this.statusString = null;
        }

        /// <summary>
        /// Replacing an element by index is refused, so the contents change only through insert,
        /// remove and clear, which maintain the dictionary.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void SetItem(int index, DriveMapping item)
        {
            throw new NotSupportedException();
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            base.OnListChanged(e);

            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                this.statusString = null;
                // An edited item may carry a new drive letter, so the dictionary is keyed anew.
                this.dict.Clear();
                // If an edit leaves two mappings with the same letter, the later one in list order
                // is the one the dictionary keeps.
                foreach (DriveMapping m in this) this.dict[m.DriveLetter] = m;
                // ResetBindings raises a Reset change, which passes through this override without
                // another rebuild because only ItemChanged triggers one.
                this.ResetBindings();
            }
        }

        /// <summary>
        /// Filtering and sorting requested from outside through the binding interfaces are reported
        /// as unsupported; the order comes from the Sort call in InsertItem.
        /// </summary>
        public override bool SupportsFiltering
        {
            get
            {
                return false;
            }
        }

        protected override bool SupportsSortingCore
        {
            get
            {
                return false;
            }
        }
        #endregion
        #region Public Methods
        public bool Contains(char driveLetter)
        {
            return this.dict.ContainsKey(char.ToUpperInvariant(driveLetter));
        }

        /// <summary>
        /// Goes through Add and so through InsertItem, which makes an existing letter throw
        /// ArgumentException.
        /// </summary>
        public DriveMapping Add(char driveLetter)
        {
            DriveMapping mapping = new DriveMapping(driveLetter);
            this.Add(mapping);

            return mapping;
        }

        /// <summary>
        /// The UNC path is set and ResolvePath called before insertion, so a duplicate letter is
        /// reported only after that work has run.
        /// </summary>
        public DriveMapping Add(char driveLetter, string uncPath)
        {
            DriveMapping mapping = new DriveMapping(driveLetter);
            mapping.UNCPath = uncPath;
            mapping.ResolvePath();

            this.Add(mapping);

            return mapping;
        }

        /// <summary>
        /// Returns the existing mapping or creates and inserts an empty one, so the result is never
        /// null.
        /// </summary>
        public DriveMapping EnsureMapping(char driveLetter)
        {
            DriveMapping mapping;
            if (!this.dict.TryGetValue(char.ToUpperInvariant(driveLetter), out mapping))
            {
                mapping = this.Add(driveLetter);
            }

            return mapping;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResolveMappings()
        {
            foreach (DriveMapping mapping in this)
            {
                mapping.ResolvePath();
            }
        }

        /// <summary>
        /// Counts mappings with a non-empty UNCPath against all of them: three mappings, two with a
        /// UNC path, give '2/3'; an empty collection gives '0/0'. The text is cached until the next
        /// insert, remove, clear or item change.
        /// </summary>
        public string StatusString
        {
            get
            {
                if (this.statusString == null)
                {
                    int resolved = 0;
                    int total = 0;
                    foreach (DriveMapping mapping in this)
                    {
                        total++;
                        if (!string.IsNullOrEmpty(mapping.UNCPath))
                        {
                            resolved++;
                        }
                    }

                    this.statusString = resolved + "/" + total;
                }

                return this.statusString;
            }
        }
        #endregion

        /// <summary>
        /// Returns the mapping's ResolvedPath and passes its UNCPath out only when it starts with
        /// two backslashes: '\\srv\x' is kept, 'C:\x' becomes null. An unmapped letter yields null
        /// for both.
        /// </summary>
        public string GetResolvedPath(char driveLetter, out string unc)
        {
            DriveMapping mapping;
            if (this.dict.TryGetValue(char.ToUpperInvariant(driveLetter), out mapping))
            {
                unc = mapping.UNCPath;
                if (!string.IsNullOrEmpty(unc) && !unc.StartsWith(@"\\"))
                {
                    unc = null;
                }

                return mapping.ResolvedPath;
            }

            unc = null;

            return null;
        }

        /// <summary>
        /// Stores this instance in the current AppDomain under the DriveMapping type GUID as text,
        /// replacing an earlier one, so AppDomain.GetData with the same key returns it.
        /// </summary>
        public void Activate()
        {
            AppDomain.CurrentDomain.SetData(typeof(DriveMapping).GUID.ToString(), this);
        }

        /// <summary>
        /// Clears the slot only when something is stored; it needs no instance because the key
        /// depends only on the type.
        /// </summary>
        public static void Deactivate()
        {
            string key = typeof(DriveMapping).GUID.ToString();
            if (AppDomain.CurrentDomain.GetData(key) != null)
            {
                AppDomain.CurrentDomain.SetData(key, null);
            }
        }
    }
}
