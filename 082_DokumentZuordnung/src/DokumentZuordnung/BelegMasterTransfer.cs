/*
 * Initializes a BelegMaster transfer session for an application drive and reports status to a
 * Status window, to subscribers of its .NET events and to an optional COM handler. InitEx, Init
 * and InternalInit set the owner window and Status, then share CommonInit, which checks licenses,
 * loads the server settings, sets Initialized and opens a fresh log file. The upload, download and
 * synchronize methods only log a failure entry, shut the Status down and return a fixed value.
 * Dispose, or else the finalizer, closes the log, sends a last status text and shuts the Status
 * down.
 */
using System;
using System.Windows.Forms;
using Vallalia.Diagnostics;
using Vallalia.Common;

namespace DokumentZuordnung
{
    public class BelegMasterTransfer : IDisposable
    {
        /// <summary>
        /// Every status text raised within this class carries IsError false.
        /// </summary>
        public delegate void StatusChangedEventHandler(string StatusText, bool IsError);
        public event StatusChangedEventHandler StatusChanged;

        public delegate void InitProgressEventHandler(int MaxValue);
        public event InitProgressEventHandler InitProgress;

        public delegate void IncrementProgressEventHandler();
        public event IncrementProgressEventHandler IncrementProgress;

        private BMServerSettings mStatus;
        /// <summary>
        /// Reset to false at the start of each CommonInit and set true only when a license check
        /// passes and the settings load.
        /// </summary>
        private bool Initialized;
        private Status St;
        private IWin32Window mOwner;
        private string mAppDrv;
        private string KanzleiGUID;
        /// <summary>
        /// Set by the internal COM-facing download overloads and never cleared, so the handler also
        /// receives status texts from later calls, including the one sent on teardown.
        /// </summary>
        private INotifyStatusChanged statusChangedForCom;
        private Vallalia.Diagnostics.LogFile logfile;
        /// <summary>
        /// Set after Dispose, so the finalizer does not run the teardown again.
        /// </summary>
        private bool IsDisposed = false;

        public bool InitEx(string AppDrv, IWin32Window OwnerForm, bool ShowStatus)
        {
            if (ShowStatus)
            {
                // Without a given owner the currently active form is used, which may itself be
                // null.
                if (OwnerForm != null)
                {
                    mOwner = OwnerForm;
                }
                else
                {
                    mOwner = Form.ActiveForm;
                }
                // St can be null here after an earlier InitEx call with ShowStatus false, so a new
                // one is created first.
                if (St == null)
                {
                    St = new Status();
                }
                St.Owner = mOwner;
            }
            else
            {
                // With ShowStatus false any existing Status is shut down and dropped, so no status
                // window receives further texts.
                ClearState();
                St = null;
            }

            return this.CommonInit(AppDrv);
        }

        private void LogContent(LogEntryType typeToLog, string message, bool appendStackTrace = false)
        {
            // Logging does nothing until CommonInit has created the log file, and exceptions from
            // writing or flushing are swallowed so they do not reach the caller.
            if (logfile != null)
                try
                {
                    logfile.LogEntry(typeToLog, message, appendStackTrace);
                    logfile.Flush();
                }
                catch { }
        }

        public bool Init(string AppDrv, IWin32Window OwnerForm)
        {
            return this.InitEx(AppDrv, OwnerForm, true);
        }

        /// <summary>
        /// Unlike InitEx, this keeps the current Status when none is passed and does not assign the
        /// owner to it.
        /// </summary>
        internal bool InternalInit(string AppDrv, IWin32Window Owner, Status UseStatus = null)
        {
            this.mOwner = Owner;
            if (UseStatus != null)
            {
                St = UseStatus;
            }
            return this.CommonInit(AppDrv);
        }
        private bool CommonInit(string AppDrv)
        {
            bool ret = false;
            string bmPassword = null;
            string bmUserName = null;
            string bmDatabase = null;
            string bmServer = null;
            int bmPort = 0;
            Initialized = false;

            // Passes if any one of the three license checks succeeds; when all fail, Initialized
            // stays false, no new log file is opened and false is returned.
            if (
                !BelegMaster.LizenzOk(AppDrv, 5300, 103) && 
                !BelegMaster.LizenzOk(AppDrv, 5300, 104) && 
                !BelegMaster.LizenzOk(AppDrv, 5300, 102))
            {
                return ret;
            }

            this.mAppDrv = AppDrv;
            this.KanzleiGUID = VallaliaLizenz.KanzleiGuid(AppDrv).ToString();

            OnStatusChanged("BelegMaster-Einstellungen werden eingelesen...");

            // BelegMaster-Einstellungen laden
            if (BelegMaster.LoadBMSettings(AppDrv, ref mStatus, ref bmServer, ref bmPort, ref bmDatabase, ref bmUserName, ref bmPassword))
            {
                OnStatusChanged("Verbindung zur BelegMaster wird aufgebaut...");


                OnStatusChanged("Verbunden...");
                Initialized = true;

                ret = true;
            }

            // A log file from an earlier initialization is closed before a new one replaces it;
            // this runs whether or not the settings loaded, so the creation entry is written in
            // both cases.
            if (logfile != null)
            {
                logfile.Flush();
                logfile.Close();
                logfile.Dispose();
            }
            logfile = new LogFile(AppDrv, "BelegMasterTransfer", 14, 100);
            LogContent(LogEntryType.Information, "Instanz wurde erstellt.");

            return ret;
        }

        [Obsolete("macht nichts mehr")]
        public bool UploadStamm(int MdNr, string FileName)
        {
            LogContent(LogEntryType.Failure, "UploadStamm wurde aufgerufen!");
            ClearState();
            return true;
        }

        /// <summary>
        /// Forwards to DownloadDocsEx without a callback, so the result is always 0.
        /// </summary>
        public int DownloadDocs(int OnlyMdNr = 0)
        {
            return this.DownloadDocsEx(OnlyMdNr);
        }

        [Obsolete("liefert kein Ergebnis mehr")]
        public int DownloadDocsEx(int OnlyMdNr = 0, CancelCallBack CallBack = null)
        {
            LogContent(LogEntryType.Failure, "DownloadDocsEx wurde aufgerufen!");
            ClearState();
            return 0;
        }

        [Obsolete("tut nun nichts mehr")]
        public void SyncronizeStapelStatus()
        {
            LogContent(LogEntryType.Failure, "SyncronizeStapelStatus wurde aufgerufen!");
            ClearState();
        }

        private void CheckState()
        {
            if (!Initialized)
            {
                throw new ApplicationException("Klasse nicht initialisiert",
                    new InvalidOperationException("BelegMaster"));
            }
        }

        /// <summary>
        /// Updates the Status text first, then raises the .NET event, then notifies the COM
        /// handler; each target is skipped when null.
        /// </summary>
        private void OnStatusChanged(string StatusText, bool IsError = false)
        {
            if (St != null)
            {
                St.StatusText = StatusText;
            }
            if (StatusChanged != null)
            {
                StatusChanged.Invoke(StatusText, IsError);
            }
            
            if(statusChangedForCom != null)
            {
                statusChangedForCom.StatusChanged(StatusText, IsError);
            }
        }

        private void OnInitProgress(int MaxValue)
        {
            if (St != null)
            {
                St.MaxProgress = MaxValue;
            }
            if (InitProgress != null)
            {
                InitProgress.Invoke(MaxValue);
            }

            if (statusChangedForCom != null)
            {
                statusChangedForCom.InitProgress(MaxValue);
            }
        }

        private void OnIncrementProgress()
        {
            if (St != null)
            {
                St.IncProgress();
            }
            if (IncrementProgress != null)
            {
                IncrementProgress.Invoke();
            }

            if (statusChangedForCom != null)
            {
                statusChangedForCom.IncrementProgress();
            }
        }

        private void Class_Initialize_Renamed()
        {
            St = new Status();
        }

        /// <summary>
        /// Each instance gets a Status before any Init call, so InitEx with ShowStatus true can
        /// reuse it.
        /// </summary>
        public BelegMasterTransfer()
        {
            Class_Initialize_Renamed();
        }

        private void ClearState()
        {
            if (St != null)
            {
                St.ShutDown();
            }
        }

        /// <summary>
        /// Closes and clears the log before the final status text and the Status shutdown; with
        /// logfile null, later LogContent calls do nothing.
        /// </summary>
        private void Class_Terminate_Renamed()
        {
            LogContent(LogEntryType.Information, "BelegMasterTransfer wird geschlossen.");

            if (logfile != null)
            {
                logfile.Flush();
                logfile.Close();
                logfile.Dispose();
                logfile = null;
            }

            OnStatusChanged("Verbindung wird getrennt...");

            ClearState();

            // St stays null until a later InitEx with ShowStatus true creates a new one.
            St = null;
        }
        ~BelegMasterTransfer()
        {
            if (!IsDisposed)
                Class_Terminate_Renamed();
        }
        /// <summary>
        /// The callback is cast to CancelCallBack, which throws InvalidCastException for a COM
        /// object of another type; null passes through as null.
        /// </summary>
        internal int DownloadDocsEx(int OnlyMdNr, ICancelCallBack CallBack, INotifyStatusChanged statusHandler)
        {
            this.statusChangedForCom = statusHandler;
            CancelCallBack c = (CancelCallBack)CallBack;
            return this.DownloadDocsEx(OnlyMdNr, c);
        }

        internal int DownloadDocs(int OnlyMdNr, INotifyStatusChanged statusHandler)
        {
            this.statusChangedForCom = statusHandler;
            return this.DownloadDocs(OnlyMdNr);
        }

        /// <summary>
        /// Teardown runs on every call; IsDisposed only keeps the finalizer from repeating it.
        /// </summary>
        public void Dispose()
        {
            Class_Terminate_Renamed();
            IsDisposed = true;
        }
    }
}
