/*
 * Scans category directories for documents on background threads and reports each accepted file
 * through a callback. A start method fills a list of directories and starts one coordinator
 * thread. That thread copies the list into a shared queue and runs six worker threads, which take
 * directories from the queue under a lock until it is empty. Each directory's files, and the files
 * in its client-number subfolders one level down, become Item objects passed to the Loaded
 * delegate. When all workers have ended, the coordinator marks the run finished and calls
 * Complete; Stop sets a flag checked between files, Abort kills the threads, and Join waits for
 * them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Kanzlei.DTS.Properties;
using Vallalia.Kanzlei.Scan.Portal.Connection;

namespace Vallalia.Kanzlei.DTS
{
    /// <summary>
    /// Only one run at a time: a start call is ignored while the coordinator field is set, and that
    /// field is cleared by the coordinator at its end and by Join.
    /// </summary>
    internal class ItemLoader
    {
        /// <summary>
        /// Both delegates are invoked on the loader's own threads, and Loaded is called
        /// concurrently from up to six workers, so a receiver has to cope with parallel calls and
        /// with not being on the UI thread.
        /// </summary>
        private ItemLoaded _delLoaded;
        private LoadComplete _delComplete;
        private Thread _mainThread;
        /// <summary>
        /// Six slots, fixed in the constructor; the coordinator puts a new thread in every slot on
        /// each pass.
        /// </summary>
        private Thread[] _subThreads;
        /// <summary>
        /// Directories built by the start call; workers never touch this list, only the queue
        /// filled from it.
        /// </summary>
        private List<ItemLoaderDirectory> _listToQueue;
        /// <summary>
        /// Shared by all workers; every access in _workingSub holds a lock on the queue itself.
        /// </summary>
        private Queue<ItemLoaderDirectory> _queue;
        private ItemProperties _itemProps;
        /// <summary>
        /// Both flags are reset to false by _working when a run starts, so _finished reads false
        /// until the first run has ended.
        /// </summary>
        private bool _finished;
        private bool _stopped;

        public ItemLoader(ItemProperties Props)
        {
            _itemProps = Props;
            _subThreads = new Thread[6];
        }

        #region public Methoden

        /// <summary>
        /// Stellt eine Methode bereit, mit der angezeigt werden kann, ob der Lauf zur 
        /// Dokumentensuche beendet ist
        /// </summary>
        public bool isFinished
        {
            get { return _finished; }
        }

        /// <summary>
        /// Gibt an, ob der EventLoop gestoppt wurde.
        /// </summary>
        public bool isStoppped
        {
            get { return _stopped; }
        }


        /// <summary>
        /// Sucht in den Upload- und Download-Pfaden der Kategorien nach Dokumenten und gibt
        /// alle gefundenen Items mit Hilfe des Delegaten Loaded weiter.
        /// </summary>
        /// <param name="Loaded">Delegat für den Aufruf vom ItemLoader</param>
        /// <param name="Complete">Delegat, der signalisiert, dass das Laden abgeschlossen ist</param>
        public void StartWorkingDir(ItemLoaded Loaded, LoadComplete Complete)
        {
            // A call during an active run is ignored entirely, including the delegates and paths
            // passed with it.
            if (_mainThread == null)
            {
                _delLoaded = Loaded;
                _delComplete = Complete;

                _listToQueue = new List<ItemLoaderDirectory>();
                
                _queue = new Queue<ItemLoaderDirectory>();

                // Eight upload directories, one per category including Unsortiert, then seven
                // download directories; Unsortiert has no download entry. Workers take them in
                // this order, but with six workers the order in which they finish is not fixed.
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Upload, DTSCategoryEnum.Fibu_DTAUS,
                    _itemProps.GetCategoryUploadPath(DTSCategoryEnum.Fibu_DTAUS)));
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Upload, DTSCategoryEnum.Fibu_Importdateien,
                    _itemProps.GetCategoryUploadPath(DTSCategoryEnum.Fibu_Importdateien)));
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Upload, DTSCategoryEnum.Kanzlei,
                    _itemProps.GetCategoryUploadPath(DTSCategoryEnum.Kanzlei)));
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Upload, DTSCategoryEnum.Fibu_Kontoauszuege,
                    _itemProps.GetCategoryUploadPath(DTSCategoryEnum.Fibu_Kontoauszuege)));
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Upload, DTSCategoryEnum.Lohn,
                    _itemProps.GetCategoryUploadPath(DTSCategoryEnum.Lohn)));
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Upload, DTSCategoryEnum.RE_Z_Poststelle,
                    _itemProps.GetCategoryUploadPath(DTSCategoryEnum.RE_Z_Poststelle)));
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Upload, DTSCategoryEnum.Steuerbescheide,
                    _itemProps.GetCategoryUploadPath(DTSCategoryEnum.Steuerbescheide)));
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Upload, DTSCategoryEnum.Unsortiert,
                    _itemProps.GetCategoryUploadPath(DTSCategoryEnum.Unsortiert)));

                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Download, DTSCategoryEnum.Fibu_DTAUS,
                    _itemProps.GetCategoryDownloadPath(DTSCategoryEnum.Fibu_DTAUS)));
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Download, DTSCategoryEnum.Fibu_Importdateien,
                    _itemProps.GetCategoryDownloadPath(DTSCategoryEnum.Fibu_Importdateien)));
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Download, DTSCategoryEnum.Kanzlei,
                    _itemProps.GetCategoryDownloadPath(DTSCategoryEnum.Kanzlei)));
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Download, DTSCategoryEnum.Fibu_Kontoauszuege,
                    _itemProps.GetCategoryDownloadPath(DTSCategoryEnum.Fibu_Kontoauszuege)));
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Download, DTSCategoryEnum.Lohn,
                    _itemProps.GetCategoryDownloadPath(DTSCategoryEnum.Lohn)));
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Download, DTSCategoryEnum.RE_Z_Poststelle,
                    _itemProps.GetCategoryDownloadPath(DTSCategoryEnum.RE_Z_Poststelle)));
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Download, DTSCategoryEnum.Steuerbescheide,
                    _itemProps.GetCategoryDownloadPath(DTSCategoryEnum.Steuerbescheide)));

                // Returns right away; results arrive only through the delegates.
                _mainThread = new Thread(_working);
                _mainThread.Priority = ThreadPriority.BelowNormal;
                _mainThread.IsBackground = true;
                _mainThread.Start();
            }
        }

        public void StartImport(string path, DTSCategoryEnum cat, ItemLoaded Loaded, LoadComplete Complete)
        {
            if (_mainThread == null)
            {
                _delLoaded = Loaded;
                _delComplete = Complete;

                _listToQueue = new List<ItemLoaderDirectory>();

                _queue = new Queue<ItemLoaderDirectory>();

                // The Extern direction takes the upload branch in loadFolder: unspecific files are
                // dropped and a category of Unbekannt is replaced per file by one derived from its
                // type.
                _listToQueue.Add(new ItemLoaderDirectory(DirProp.Extern, cat, path));

                _mainThread = new Thread(_working);
                _mainThread.Priority = ThreadPriority.BelowNormal;
                _mainThread.IsBackground = true;
                _mainThread.Start();
            }
        }
        /// <summary>
        /// Wartet bis sämtliche Threads, der LoadDispatcher stattgefunden hat, beendet wurden.
        /// </summary>
        public void Join()
        {
            // The main thread is joined first: it starts the workers and joins them itself, so no
            // slot is cleared while it still fills it. Workers left by an Abort are joined after it
            // and every slot is cleared. Afterwards, a new Start call can run.
            // The loader's own threads clear these fields when they end, so each is read once.
            Thread mainThread = _mainThread;
            if ((mainThread != null) 
                && (mainThread.IsAlive))
                mainThread.Join();
            _mainThread = null;

            for (int i = 0; i < _subThreads.Length; i++)
            {
                Thread subThread = _subThreads[i];
                if ((subThread != null) 
                    && (subThread.IsAlive))
                    subThread.Join();
                _subThreads[i] = null;
            }
        }


        /// <summary>
        /// Beendet unmittelbar den Lauf des LoadDispatchers. (Fährt die Threads gnadenlos runter!!!!)
        /// </summary>
        public void Abort()
        {
            // Acts only while the coordinator is alive; after a run has ended it does nothing and
            // _stopped is left unchanged.
            if ((_mainThread != null) 
                && (_mainThread.IsAlive))
            {
                _stopped = true;
                // An aborted coordinator never reaches the code that sets _finished, clears
                // _mainThread and calls Complete, so Join has to be called before a start call
                // takes effect again.
                _mainThread.Abort();
                foreach (var item in _subThreads)
                {
                    if ((item != null)
                        && (item.IsAlive))
                        item.Abort();
                }            
            }
        }

        /// <summary>
        /// Stoppt den Lauf des Dispatchers.
        /// </summary>
        public void Stop()
        {
            // Only sets the flag. The queue is not emptied: workers keep taking directories, but
            // each folder's file loop returns at its first file, and Complete is still called once
            // the queue is drained.
            _stopped = true;
        }
        #endregion

        #region working Methoden

        private void _working()
        {
            Trace.TraceInformation(string.Format("DTS -> ItemLoader -> Worker starts: {0}",Thread.CurrentThread.ManagedThreadId));
            _finished = false;
            _stopped = false;

            // Cleared and refilled from the list, so nothing left from an earlier run carries
            // over.
            _queue.Clear();
            foreach (var dir in _listToQueue)
            {
                _queue.Enqueue(dir);
            }

            // A worker ends only when it finds the queue empty, so after one pass of starting and
            // joining the queue is empty and this loop normally runs once.
            while (_queue.Count > 0)
            {
                //start threads
                for (var i = 0; i < _subThreads.Length; i++)
                {
                    // A Thread object cannot be started twice, so every pass creates new ones.
                    _subThreads[i] = new Thread(_workingSub);
                    _subThreads[i].IsBackground = true;
                    _subThreads[i].Priority = ThreadPriority.BelowNormal;
                    _subThreads[i].Start();
                }
                //join threads
                for (var i = 0; i < _subThreads.Length; i++)
                {
                    if ((_subThreads[i] != null) 
                        && (_subThreads[i].IsAlive))
                        _subThreads[i].Join();
                    _subThreads[i] = null;
                }
            }

            
            // Both fields are set before Complete runs, so the callback already sees isFinished
            // true and could start a new run.
            _finished = true;
            _mainThread = null;
            
            // Runs on the coordinator's background thread.
            if (_delComplete != null)
                _delComplete();
            Trace.TraceInformation(string.Format("DTS -> ItemLoader -> Worker ends: {0}",Thread.CurrentThread.ManagedThreadId));
        }


        private void _workingSub()
        {
            while (true)
            {
                // Path, category and direction are copied out inside the lock so no other worker's
                // dequeue interleaves. The folder is scanned outside the lock so other workers can
                // take directories meanwhile.
                var d = new ItemLoaderDirectory();
                string path = null;
                var cat = default(DTSCategoryEnum);
                var prop = DirProp.Download;
                lock (_queue)
                {
                    // Leaving the loop ends this worker thread.
                    if (_queue.Count == 0)
                        break;
                    d = _queue.Dequeue();
                    path = d.Path;
                    cat = d.Category;
                    prop = d.Propertie;
                }
                loadFolder(path, cat, prop);
            }
        }

        private void loadFolder(String path, DTSCategoryEnum category, DirProp prop)
        {
            // A missing path, including a null or empty one, is skipped without a message.
            if (Directory.Exists(path) == false)
                return;

            // Rootfolder
            String[] files=null;
            try
            {
                files = Directory.GetFiles(path);
            }
            catch (UnauthorizedAccessException ex)
            {
                // The message is shown from a worker thread; files stays null, so this folder and
                // its client subfolders are skipped.
                ExceptionHandler.Show(ex, Resources.NoDirectoryPermission, MessageBoxButtons.OK,MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }

            if (files == null)
                return;

            foreach (String file in files)
            {
                // Returning here also skips this folder's client subfolders.
                if (_stopped)
                    return;

                var itemTyp = _itemProps.GetItemTypFormFile(file);
                //Download..
                if (prop == DirProp.Download)
                {
                    var item = new Item(file, itemTyp);
                    var cat = category;
                    _delLoaded(item, cat, prop);
                }
                //Upload..
                else
                {
                    // Upload and Extern: unspecific files are never reported.
                    if (itemTyp != ItemTypeEnum.UNSPECIFIC)
                    {
                        var item = new Item(file, itemTyp);
                        var cat = category;
                        // Only a folder category of Unbekannt is resolved per file; any other
                        // category is kept for all its files.
                        if (cat == DTSCategoryEnum.Unbekannt)
                            cat = _itemProps.GetCategoryFromItemTyp(itemTyp);
                        //only allow to add items that are allowed in the choosen categorys!
                        if (_itemProps.ItemAllowedINCategory(itemTyp, cat))
                        {
                            // Files whose type is not allowed in the resolved category are dropped
                            // silently.
                            _delLoaded(item, cat, prop);
                        }
                    }
                }
            }

            //load the underfolders with numbers
            LoadUntermandantenfiles(path, category, prop);
        }

        /// <summary>
        /// Scans one level below path only: each subfolder whose name passes IsStringMdNrValid has
        /// its files reported with that folder name as the Mandantnummer, under the same type and
        /// category rules as loadFolder. Deeper folders and folders with other names are ignored.
        /// </summary>
        private void LoadUntermandantenfiles(String path, DTSCategoryEnum category, DirProp prop)
        {
            //unterordner
            String[] fx=null;
            try
            {
                fx = Directory.GetDirectories(path);
            }
            catch (UnauthorizedAccessException ex)
            {
                ExceptionHandler.Show(ex, Resources.NoDirectoryPermission, MessageBoxButtons.OK,MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            if (fx == null)
                return;
            foreach (String s in fx)
            {
                var di = new DirectoryInfo(s);
                //only allow folders that are named with a valid client number
                if (IsStringMdNrValid(di.Name) == false)
                    continue;
                
                //Root
                String[] fy=null;
                try
                {
                    fy = Directory.GetFiles(di.FullName);
                }
                catch (UnauthorizedAccessException ex)
                {
                    // A denied subfolder is skipped and the remaining subfolders are still
                    // scanned.
                    ExceptionHandler.Show(ex, Resources.NoDirectoryPermission, MessageBoxButtons.OK,MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }

                if (fy == null)
                    continue;

                foreach (String file in fy)
                {
                    // Returning here leaves all remaining subfolders unscanned too.
                    if (_stopped)
                        return;

                    var itemTyp = _itemProps.GetItemTypFormFile(file);

                    //Download..
                    if (prop == DirProp.Download)
                    {
                        // The folder name is passed as it stands, so a folder "0042" gives the
                        // Mandantnummer "0042" although it parsed as 42.
                        var item = new Item(file, itemTyp, di.Name);
                        var cat = category;
                        _delLoaded(item, cat, prop);
                    }
                    //Upload..
                    else
                    {
                        if (itemTyp != ItemTypeEnum.UNSPECIFIC)
                        {
                            var item = new Item(file, itemTyp, di.Name);
                            var cat = category;
                            if (cat == DTSCategoryEnum.Unbekannt)
                                cat = _itemProps.GetCategoryFromItemTyp(itemTyp);
                            //only allow to add items that are allowed in the choosen categorys!
                            if (_itemProps.ItemAllowedINCategory(itemTyp, cat))
                            {
                                _delLoaded(item, cat, prop);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Accepts names that parse as an int from 1 to 999999998. For example "1234" passes, while
        /// "abc", "0" and "-5" fail.
        /// </summary>
        private bool IsStringMdNrValid(string s)
        {
            int mdNr;
            // The result of TryParse is ignored: a failed parse leaves mdNr at 0, which the range
            // check rejects. "9999999999" overflows int, fails to parse and is rejected this way.
            int.TryParse(s, out mdNr);

            // The upper bound is exclusive, so "999999999" itself is rejected.
            return (mdNr > 0 && mdNr < 999999999);
        }
        #endregion


    }

    /// <summary>
    /// One directory to scan, with its direction, category and path. As a value type, each dequeue
    /// hands the worker its own copy.
    /// </summary>
    public struct ItemLoaderDirectory
    {
        private DirProp _prop;
        private DTSCategoryEnum _cat;
        private string _path;

        public ItemLoaderDirectory(DirProp prop, DTSCategoryEnum cat, string path)
        {
            _cat = cat;
            _path = path;
            _prop = prop;
        }

        public DirProp Propertie { get { return _prop; } set { _prop = value; } }

        public DTSCategoryEnum Category { get { return _cat; } set { _cat = value; } }

        public string Path { get { return _path; } set { _path = value; } }

    }
}
