/*
 * Exposes document assignment to COM clients. DokZuordCom holds one DokumentZuordnung instance and
 * forwards every method and the ZentralAbruf property to it, adapting parameters on the way.
 * CancelCallBack is a separate COM class that offers only a read-only Cancel flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DokumentZuordnung
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("D1D26297-1E66-4A95-93CD-22F7530EC6A8")]
    [System.Runtime.InteropServices.ProgId("VallaliaPortal.DokumentZuordnung")]
    [Obsolete("Nur über COM verwendet. Unter .NET DokumentZuordnung verwenden.", true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DokZuordCom : IComDokZuord
    {
        /// <summary>
        /// Created together with the wrapper, so each COM object works on its own DokumentZuordnung
        /// state.
        /// </summary>
        private DokumentZuordnung zuordnung = new DokumentZuordnung();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public DokZuordCom()
        {

        }

        public bool ZentralAbruf
        {
            get
            {
                return this.zuordnung.ZentralAbruf;
            }
            set
            {
                this.zuordnung.ZentralAbruf = value;
            }
        }

        public bool DocsFound(System.Int32 MdNr, LocalDocTypes Dokumententyp)
        {
            return this.zuordnung.DocsFound(MdNr, Dokumententyp);
        }

        public bool DocsFoundEx(System.Int32 MdNr, ref LocalDocTypes[] Dokumententypen)
        {
            // The array is handed on without ref, so a new array assigned inside never reaches the
            // COM caller; only changes to its elements are visible there.
            return this.zuordnung.DocsFoundEx(MdNr, Dokumententypen);
        }

        public int DownloadDocs(System.Int32 OnlyMd)
        {
            return this.zuordnung.DownloadDocs(OnlyMd);
        }

        /// <summary>
        /// The Ex variants go to the Php routines: DownloadDocsEx to DownloadDocsPhp, and
        /// UploadDocs below to UploadDocsPhp.
        /// </summary>
        public int DownloadDocsEx(System.Int32 OnlyMd, bool BelegMaster)
        {
            return this.zuordnung.DownloadDocsPhp(OnlyMd, BelegMaster);
        }

        public bool Init(string AppDrv, System.Int32 HWnd)
        {
            // HWnd arrives from the COM client as a 32-bit integer and is wrapped in VbWindow so
            // it can serve as the owner window.
            return this.zuordnung.Init(AppDrv, new VbWindow(HWnd));
        }

        public bool UploadDoc(double MdNr, string Datei, LocalDocTypes Dokumententyp, int VorgangsBereich, string Auftrag, float VZR, string Bezeichnung = "", bool AddToPostbuch = true)
        {
            // Bezeichnung moves ahead of the flag for the inner call. AddToPostbuch is passed by
            // ref, but it is a local copy here, so a change made inside does not reach the COM
            // caller.
            return this.zuordnung.UploadDoc((double)MdNr, Datei, Dokumententyp, Bezeichnung, ref AddToPostbuch, VorgangsBereich, Auftrag, VZR);
        }

        public bool UploadDocs(System.Int32 MdNr, ref string[] Dateien, LocalDocTypes Dokumententyp, int VorgangsBereich, string Auftrag, float VZR, bool AddToPostbuch = true)
        {
            return this.zuordnung.UploadDocsPhp(MdNr, Dateien, Dokumententyp, AddToPostbuch, VorgangsBereich, Auftrag, VZR);
        }

        public string[] GetUploadedFiles()
        {
            return this.zuordnung.GetUploadedFiles();
        }
    }

    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("DA8071C3-190C-487D-BD6D-19DD2DF73B44")]
    [System.Runtime.InteropServices.ProgId("VallaliaPortal.ICancelCallBack")]
    public class CancelCallBack : ICancelCallBack
    {
        /// <summary>
        /// Starts false; Cancel only reads it.
        /// </summary>
        private bool cancelled;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public CancelCallBack()
        {
        }

        public bool Cancel
        {
            get
            {
                return cancelled;
            }
        }
    }
}
