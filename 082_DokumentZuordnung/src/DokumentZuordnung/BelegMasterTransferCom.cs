/*
 * Exposes BelegMasterTransfer to COM callers under a fixed class id: each wrapper owns one
 * transfer instance and forwards every call to it. Window handles arrive as integers and are
 * wrapped in VbWindow, and COM status handlers go to the transfer's internal download overloads,
 * which keep them for later notifications.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace DokumentZuordnung
{
    /// <summary>
    /// Wrapper um die BelegMasterTransfer-Klasse für COM bereitzustellen.
    /// Für grundlegende Methodendokumentation die Klasse BelegMasterTransfer betrachten.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("E29BE412-D244-4D14-98C9-9D2C1AFE99CA")]
    [ProgId("VallaliaPortal.BelegMasterTransfer")]
    [Obsolete("Nur über COM verwendet. Unter .NET BelegMasterTransfer verwenden.", true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BelegMasterTransferCom : IComBelegMasterTransfer
    {
        /// <summary>
        /// Created with the wrapper, so every COM object has its own transfer with its own Status
        /// and log file.
        /// </summary>
        private BelegMasterTransfer transfer = new BelegMasterTransfer();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public BelegMasterTransferCom() : base()
        {
        }

        public int DownloadDocs(int OnlyMdNr, INotifyStatusChanged statusHandler)
        {
            return this.transfer.DownloadDocs(OnlyMdNr, statusHandler);
        }

        public int DownloadDocsEx(int OnlyMdNr, ICancelCallBack CallBack, INotifyStatusChanged statusHandler)
        {
            return transfer.DownloadDocsEx(OnlyMdNr, CallBack, statusHandler);
        }

        /// <summary>
        /// Init always shows status, with the VbWindow wrapping HWnd as owner of the Status.
        /// </summary>
        public bool Init(string AppDrv, int HWnd)
        {
            return this.transfer.Init(AppDrv, new VbWindow(HWnd));
        }

        public bool InitEx(string AppDrv, int HWnd, bool ShowStatus)
        {
            return this.transfer.InitEx(AppDrv, new VbWindow(HWnd), ShowStatus);
        }

        public void SyncronizeStapelStatus()
        {
            this.transfer.SyncronizeStapelStatus();
        }

        public bool UploadStamm(int MdNr, string FileName)
        {
            return this.transfer.UploadStamm(MdNr, FileName);
        }
    }
}
