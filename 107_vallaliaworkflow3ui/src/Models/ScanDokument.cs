/*
 * Wraps a multi-page TIFF, or a single page taken from another document, as a list of pages
 * registered with a scan manager. The file constructor opens the file, or a temp copy when
 * autoDelete is set, and keeps the stream open for the decoder while it builds one page per frame.
 * Changes to the page list register new pages and, after a short delay, drop an imageless page,
 * re-point pages at this document, or dispose and unregister the document once it is empty. Save
 * writes the pages that have images to a new TIFF, and Dispose closes the stream and may delete
 * the source file.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using Vallalia.Common.OsTools.Collections;
using Vallalia.Common.OsTools.Io;
using Vallalia.Common.Ui.Utils;

namespace vallalia.workflow3.ui.Models
{
    internal sealed class ScanDokument : INotifyPropertyChanged, IScanElement, IDisposable
    {
        #region fields

        /// <summary>
        /// True when the document reads a temp copy; together with the pages' flags it decides in
        /// Dispose whether the source file is kept.
        /// </summary>
        private readonly bool _autoDelete;
        private readonly string _file;


        private ScanSeite _currentScanSeite;
        private TiffBitmapDecoder _decoder;
        private string _docNo;
        private ScanManager _scanManager;
        private Stream _stream;

        #endregion fields

        #region ctors

        public ScanDokument(ScanManager scanManager, string file, bool autoDelete = false)
        {
            _scanManager = scanManager ?? throw new ArgumentNullException("scanManager");

            _file = file;
            _autoDelete = autoDelete;

            Seiten = new ObservableCollection<ScanSeite>();

            // With autoDelete the decoder reads a temp copy while the pages still record the
            // original path; FileShare.None locks the opened file for as long as the stream stays
            // open.
            var f = autoDelete ? TempFileManager.CopyToTemp(file) : file;
            _stream = new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.None);

            try
            {
                // BitmapCacheOption.None makes frames read pixel data from the stream on demand,
                // which is why the stream is kept in a field rather than closed here.
                _decoder = new TiffBitmapDecoder(_stream,
                    BitmapCreateOptions.PreservePixelFormat | BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.None);
                foreach (var frame in _decoder.Frames)
                {
                    Seiten.Add(new ScanSeite(this, frame, file, autoDelete));
                }
            }
            catch
            {
                // A decode failure releases the stream before rethrowing, so a failed constructor
                // leaves no locked file.
                _stream.Dispose();
                _stream = null;
                throw;
            }
            // Pages are registered only after every frame is decoded, and the handler is attached
            // last so these initial adds do not trigger it.
            foreach (var s in Seiten)
            {
                _scanManager.AddSeite(s);
            }
            Seiten.CollectionChanged += Seiten_CollectionChanged;
        }


        public ScanDokument(ScanManager scanManager, ScanSeite scanSeite)
        {
            _scanManager = scanManager ?? throw new ArgumentNullException("scanManager");

            Seiten = new ObservableCollection<ScanSeite> { scanSeite };
            foreach (var s in Seiten)
            {
                _scanManager.AddSeite(s);
            }
            // Re-points the page's back-reference so its Delete command removes it from this
            // document instead of its former one.
            scanSeite.ScanDokument = this;
            Seiten.CollectionChanged += Seiten_CollectionChanged;
        }

        #endregion ctors

        #region properties

        public ObservableCollection<ScanSeite> Seiten { get; }

        public ScanSeite CurrentScanSeite
        {
            get => _currentScanSeite;
            set
            {
                if (Equals(value, _currentScanSeite))
                {
                    return;
                }
                _currentScanSeite = value;
                OnPropertyChanged();
            }
        }

        public string DocNo
        {
            get => _docNo;
            set
            {
                if (value == _docNo)
                {
                    return;
                }
                _docNo = value;
                OnPropertyChanged();
            }
        }

        #endregion properties

        #region methods

        public void Dispose()
        {
            // Pages moved to another document still read from this stream, so it stays open while
            // one of them is held there.
            if (_scanManager?.Dokumente.OfType<ScanDokument>().Any(d => d != this && d.Seiten.Any(s => s.FileName == _file)) != true)
                _stream?.Dispose();
            _stream = null;
            _scanManager = null;
            _decoder?.TryDispose();
            _decoder = null;

            if (string.IsNullOrEmpty(_file))
            {
                return;
            }

            // The source file is deleted only when neither the document nor any of its pages is
            // flagged auto-delete; if deleting fails, the path goes to TempFileManager.
            var keepFile = _autoDelete || (Seiten?.Any(s => s.AutoDelete) == true);
            if (keepFile)
            {
                return;
            }

            if (!_file.TryDeleteFile(false))
            {
                TempFileManager.Instance.Add(_file, true);
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        #endregion methods

        #region EventHandler

        private void Seiten_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var s in e.NewItems.OfType<ScanSeite>())
                {
                    _scanManager.AddSeite(s);
                }
            }

            // The clean-up runs 100 ms later and receives the manager as sm, so it still works
            // after Dispose has cleared _scanManager.
            _scanManager.Dispatcher.Delay(TimeSpan.FromMilliseconds(100),
                sm =>
                {
                    if (Seiten.Count > 1)
                    {
                        // check if there is a frame without image
                        var s = Seiten.FirstOrDefault(f => f.Bitmap == null);
                        // Only the first imageless page goes per pass; its Remove raises
                        // CollectionChanged again and schedules another pass, and a lone imageless
                        // page is kept.
                        if (s != null)
                        {
                            Seiten.Remove(s);
                            sm.CheckHasEmpty();
                        }
                    }

                    if (Seiten.Count == 0)
                    {
                        Dispose();
                        sm.Dokumente.Remove(this);
                        return;
                    }
                    else
                    {
                        // Pages moved in from another document get their back-reference set to
                        // this one.
                        foreach (var scanSeite in Seiten)
                        {
                            scanSeite.ScanDokument = this;
                        }
                    }

                    sm.CheckHasSelection();
                }, _scanManager);
        }

        #endregion EventHandler

        #region NotifyPropertyChanged

        // This method is called by the Set accessor of each property.
        // The CallerMemberName attribute that is applied to the optional propertyName
        // parameter causes the property name of the caller to be substituted as an argument.
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion NotifyPropertyChanged

        public string Save(string defaultFileName)
        {
            var enc = new TiffBitmapEncoder { Compression = TiffCompressOption.Default };
            // Pages without an image are skipped; for auto-delete pages the source file is backed
            // up before the bitmap is encoded.
            foreach (var page in Seiten.Where(s => s.Bitmap != null))
            {
                if (page.AutoDelete)
                {
                    page.FileName.Backup("Archiv", 1000);
                }
                enc.Frames.Add(BitmapFrame.Create(page.Bitmap));
            }
            // With no frames nothing is written and null is returned.
            if (enc.Frames.Count > 0)
            {
                string filename;
                string tmp;
                if (string.IsNullOrEmpty(defaultFileName))
                {
                    // GetTempFileName creates an empty .tmp file whose name with .tif in place of
                    // .tmp becomes the output, e.g. tmp1A2B.tmp gives tmp1A2B.tif; the placeholder
                    // is deleted afterwards.
                    tmp = Path.GetTempFileName();
                    filename = tmp.Replace(".tmp", ".tif");
                }
                else
                {
                    tmp = string.Empty;
                    // A given name goes into the temp folder with .tif appended, e.g. 4711 gives
                    // 4711.tif, and FileMode.Create overwrites an earlier file of that name.
                    filename = Path.Combine(Path.GetTempPath(), defaultFileName + ".tif");
                }
                using (var fileStream = new FileStream(filename, FileMode.Create))
                {
                    enc.Save(fileStream);

                    try
                    {
                        if (!string.IsNullOrEmpty(tmp))
                        {
                            File.Delete(tmp);
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    return filename;
                }
            }
            return null;
        }
    }
}
