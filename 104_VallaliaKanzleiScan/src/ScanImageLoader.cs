/*
 * Loads scan files as thumbnails of at most 200 pixels a side and hands each one, with its scan
 * mode, to a ScanImageLoaded delegate. One constructor takes StapelScanProperties and lists seven
 * modes with four worker slots. The other takes a document folder and a single batch mode with one
 * slot. createThumbImage uses a built-in PDF icon for .pdf files and the file's own picture
 * otherwise, and it drops the result if Stop was called meanwhile. Join waits for the worker
 * threads, then the main thread, and clears their references.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Drawing;

namespace Vallalia.Kanzlei.Scan
{
    class ScanImageLoader
    {
        StapelScanProperties _prop;
        ScanImageLoaded _delegLoaded;
        ScanImageLoadCompleted _delegCompleted;
       
        string _docPath;
     
        Thread _thread;
        /// <summary>
        /// Fixed worker slots: four with the properties constructor, one with the document-path
        /// constructor.
        /// </summary>
        Thread[] _subThreads;
       
        /// <summary>
        /// Modes in the order they are to be queued.
        /// </summary>
        List<StapelScanModeEnum> _listToQueue;
        Queue<StapelScanModeEnum> _queue;
        /// <summary>
        /// Set by Stop and Abort. It is read after each thumbnail is built, so work that finishes
        /// after a stop is thrown away instead of being delivered.
        /// </summary>
        bool _stopped;

        /// <summary>
        /// Passes null as the completion delegate, which is allowed: only Properties and the loaded
        /// delegate are checked.
        /// </summary>
        internal ScanImageLoader(StapelScanProperties Properties, ScanImageLoaded ImageLoadedDelegate):
            this (Properties, ImageLoadedDelegate, null)
        {
        }

        internal ScanImageLoader(StapelScanProperties Properties, ScanImageLoaded ImageLoadedDelegate, ScanImageLoadCompleted ImageLoadCompleted)
        {
            if (Properties == null)
            {
                throw new ArgumentNullException("Properties");
            }
            if (ImageLoadedDelegate == null)
            {
                throw new ArgumentNullException("ImageLoaderDelegate");
            }

            _prop = Properties;
            _delegLoaded = ImageLoadedDelegate;
            _delegCompleted = ImageLoadCompleted;

            _subThreads = new Thread[4];
            _queue = new Queue<StapelScanModeEnum>();
            _listToQueue = new List<StapelScanModeEnum>();
            // guess: the seven modes of another version (Image1, Image2, Document1, Variable1,
            // Variable2, Document2, Text) pointed at this version's seven scan folders, in the
            // order DocumentAllocWindow lists them.
            _listToQueue.Add(StapelScanModeEnum.DebitorSinglePage);
            _listToQueue.Add(StapelScanModeEnum.DebitorMultiPage);
            _listToQueue.Add(StapelScanModeEnum.KreditorSinglePage);
            _listToQueue.Add(StapelScanModeEnum.KreditorMultiPage);
            _listToQueue.Add(StapelScanModeEnum.KostenSinglePage);
            _listToQueue.Add(StapelScanModeEnum.KostenMultiPage);
            _listToQueue.Add(StapelScanModeEnum.Empty);
        }

        /// <summary>
        /// Leaves _prop and the completion delegate null and rejects an empty path as well as null.
        /// </summary>
        internal ScanImageLoader(string DocumentPath, ScanImageLoaded ImageLoadedDelegate)
        {
            if (string.IsNullOrEmpty(DocumentPath))
            {
                throw new ArgumentNullException("DocumentPath");
            }
            if (ImageLoadedDelegate == null)
            {
                throw new ArgumentNullException("ImageLoaderDelegate");
            }

            _docPath = DocumentPath;
            _delegLoaded = ImageLoadedDelegate;

            _subThreads = new Thread[1];
            _queue = new Queue<StapelScanModeEnum>();
            _listToQueue = new List<StapelScanModeEnum>();
            // guess: the other version's All (every page of one folder) is the batch mode here.
            _listToQueue.Add(StapelScanModeEnum.StapelScan);
        }

        public void Stop()
        {
            _stopped = true;
        }
        
        public bool IsStopped
        {
            get
            {
                lock (this)
                {
                    return _stopped;
                }
            }
        }

        /// <summary>
        /// Waits for the worker threads before the main thread and nulls every slot, so a later
        /// Abort finds no living thread and does nothing.
        /// </summary>
        public void Join()
        {
            for (int i = 0; i < _subThreads.Length; i++)
            {
                if (_subThreads[i] != null)
                {
                    if (_subThreads[i].IsAlive)
                    {
                        _subThreads[i].Join();
                    }
                }
                _subThreads[i] = null;
            }
            if (_thread != null && _thread.IsAlive)
            {
                _thread.Join();
            }
            _thread = null;
        }

        /// <summary>
        /// Acts only while the main thread is alive; workers outliving a finished main thread are
        /// not aborted here.
        /// </summary>
        public void Abort()
        {
            if (_thread != null && _thread.IsAlive)
            {
                _stopped = true;
                _thread.Abort();
                foreach (Thread tr in _subThreads)
                {
                    if (tr != null && tr.IsAlive)
                    {
                        tr.Abort();
                    }
                }
            }
        }
        #region private Methoden
        void createThumbImage(string file, StapelScanModeEnum mode)
        {
            Image img = null;
            // Case-insensitive, so "scan.PDF" also takes the icon branch.
            if (string.Equals(System.IO.Path.GetExtension(file), ".pdf", StringComparison.CurrentCultureIgnoreCase))
            {
                using (Image pdf = Vallalia.Kanzlei.Scan.Properties.Resources.PDF)
                {
                    // GetThumbnailImage returns a new image, so the resource image can be disposed
                    // right after.
                    img = CreateThumbImage(pdf);
                }
            }
            else
            {
                img = CreateThumbImage(file);
            }
            // Checked after the costly thumbnail step, so a stop during it still prevents delivery
            // and frees the image.
            if (_stopped)
            {
                img.Dispose();
                return;
            }
            _delegLoaded(new StapelScanImage(file, img), mode); 
        }
        #endregion

        #region static helper
        public static Image CreateThumbImage(Image Document)
        {
            // The longer side becomes 200. 3000x2000 gives ratio 1.5, so 200x133; 2000x3000 gives
            // 0.667, so 133x200. A square has ratio 1.0, takes the else branch and becomes
            // 200x200.
            float sideRatio = (float)Document.Width / (float)Document.Height;
            int width = 0, height = 0;
            if (sideRatio > 1.0)
            {
                width = 200;
                height = (int)(200 / sideRatio);
            }
            else
            {
                width = (int)(200 * sideRatio);
                height = 200;
            }
            return Document.GetThumbnailImage(width, height, null, System.IntPtr.Zero);
        }

        public static Image CreateThumbImage(string File)
        {
            // The using disposes the loaded picture once the thumbnail exists, which also releases
            // the lock Image.FromFile keeps on the file.
            using (Image img = Image.FromFile(File))
            {
                return CreateThumbImage(img);
            }
        }
        #endregion
    }
}
