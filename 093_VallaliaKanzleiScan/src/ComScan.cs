/*
 * COM-created scan object: ScanDocument lists the sources and shows a scanning dialog owned by the
 * client's window. It collects every image the dialog reports in m_Images and writes them as one
 * multipage TIFF, returning that path, or null when nothing was scanned. MergeDocs hands straight
 * on to DocumentMergeWindow. The constructor sets up Windows Forms visual styles and, once per
 * AppDomain, an assembly resolver that loads dependencies from this assembly's folder. m_Images is
 * per instance and is reset at each scan.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using Vallalia.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.Kanzlei.Scan
{
    [ComVisible(true)]
    [Guid("14F0EAF4-AF98-46d4-965F-42B5E41036CF")]
    [ClassInterface(ClassInterfaceType.None)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ComScan : IComScan
    {
        //--------------------------------------------------------------
        //Constructor
        //--------------------------------------------------------------
        #region Constructor
        public ComScan()
        {
            EnableVisualStyles();
            // Interlocked.Exchange returns the old flag, so only the first instance in the
            // AppDomain attaches the resolver, even when several are created at once.
            if (System.Threading.Interlocked.Exchange(ref s_ResolveHooked, 1) == 0)
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            m_Images = new List<Image>();
        }

        /// <summary>
        /// Runs only when the runtime cannot find an assembly itself. A request for Lib, with any
        /// version or key, becomes Lib.dll in the folder of this assembly. Load errors are
        /// swallowed, and returning null lets the runtime report the failure.
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            AssemblyName name = new AssemblyName(args.Name);

            string _path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            _path = System.IO.Path.Combine(_path, name.Name + ".dll");

            try
            {
                if (File.Exists(_path))
                    return Assembly.LoadFrom(_path);
            }
            catch
            {
            }

            return null;
        }
        #endregion

        #region IComScan Members
        /// <summary>
        /// Scanvorgang über die Bibliothekt ausführen.
        /// Das erzeugte TIFF wird im den eigenen Dokumentenverzeichnis gespeichert
        /// Der Dateiname kann aber vom Anwender im Dateiauswahldialog geändert werden
        /// </summary>
        /// <param name="HWnd"></param>
        /// <returns></returns>
        string IComScan.ScanDocument(int HWnd)
        {
            // The list is replaced at each call, so images from an earlier scan never end up in
            // this file.
            this.m_Images = new List<Image>();
            IWin32Window _owner = new WinHandle(HWnd);

            List<IScanSource> devices = ScanController.GetSources(_owner, true);

            String sFilename = null;

            if (devices.Count > 0)
            {
                using (ScanningDialog dialog = new ScanningDialog(devices))
                {
                    dialog.ImagesScanned += new EventHandler<ImagesScannedEventArgs>(dialog_ImagesScanned);
                    // ShowDialog is modal, so every ImagesScanned event, possibly several per
                    // session, has filled m_Images before the count check below.
                    dialog.ShowDialog(_owner);
                }
            }
            else
            {
                MessageBox.Show(_owner, "Es ist kein Scanner angeschlossen oder eingeschaltet!", "Vallalia.Scan", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            if(m_Images.Count > 0)
            {
                Random random = new Random();

                while (sFilename == null)
                {
                    // The suffix is a random hex number of one to four digits. For example, Next
                    // returning 6703 gives hmdscan1A2F.tif in the Personal folder, and the loop
                    // draws again while that file exists.
                    string filename = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "hmdscan"
                                                + random.Next(65536).ToString("X")
                                                + ".tif");

                    if (File.Exists(filename) == false)
                        sFilename = filename;
                }

                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.FileName = sFilename;
                    dialog.DefaultExt = ".tif";
                    dialog.AddExtension = true;
                    dialog.Filter = "Tiff|*.tif";
                    // If the user cancels, the generated name stays and the TIFF is still written
                    // there.
                    if (dialog.ShowDialog(_owner) == DialogResult.OK)
                        sFilename = dialog.FileName;
                }

                try
                {
                    ImageManager.SaveMultipage(m_Images.ToArray(), sFilename, ImageFormat.Tiff);
                }
                finally
                {
                    // Runs in finally, so the images are freed even when saving throws; the
                    // exception then reaches the COM caller.
                    foreach (Image img in m_Images)
                        if (img != null)  img.Dispose();
                }
            }
            
            return sFilename;
        }

        private void dialog_ImagesScanned(object sender, ImagesScannedEventArgs e)
        {
            m_Images.AddRange(e.Images);
        }

        bool IComScan.MergeDocs(string PathName, int HWnd, out string OutputFileName, out string[] FilesToDelete)
        {
            return DocumentMergeWindow.MergeDocuments(new WinHandle(HWnd),
                                                PathName, out OutputFileName, out FilesToDelete);
        }
        #endregion

        #region private Methoden
        private static void EnableVisualStyles()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
            }
            catch (InvalidOperationException)
            {
            }
        }
        #endregion
        #region Felder

        private List<Image> m_Images;

        private static int s_ResolveHooked;

        #endregion
    }
}
