using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Portal.Communicator;
using Vallalia.Portal.Communicator.Dts;
using Vallalia.Portal.Communicator.User;
using Vallalia.Security;
using Vallalia.Stamm;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Portal
{
    /// <summary>
    /// Fibu DTS Manager.
    /// </summary>
    public class FibuDTSTransferManager : INotifyStatusChanged
    {
        private readonly string laufwerk;
        private readonly Guid portalKanzleiId;
        private readonly int portalUserIdMNr;
        private readonly long mandantId;
        private readonly bool isGesellschafter;
        private readonly bool isPortaltransfer;
        /// <summary>
        /// Set by StartTransferAsync, then disposed and cleared in SetCompletedAndReleaseLock on
        /// the caller's synchronization context.
        /// </summary>
        private ObjectLock lockTransfer;

        /// <summary>
        /// mandant is not checked for null, so null fails with a NullReferenceException on the next
        /// lines. Id, number and flags are copied here, and later changes to mandant are not seen.
        /// </summary>
        public FibuDTSTransferManager(string laufwerk, Stammdaten.Mandant mandant)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }

            this.laufwerk = laufwerk;
            mandantId = mandant.Id;
            isGesellschafter = mandant.IsGesellschafter;
            portalKanzleiId = Common.VallaliaLizenz.KanzleiGuid(laufwerk);
            portalUserIdMNr = mandant.Nummer;
            isPortaltransfer = mandant.Portaltransfer;
        }

        /// <summary>
        /// Event das aufgerufen wird wenn der Upload beendet ist.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event EventHandler<FibuDTSTransferCompletedEventArgs> TransferCompleted;

        /// <summary>
        /// Gibt ein Wert zurück, der angibt, ob ein DTS-Abruf abgebrochen werden soll.
        /// </summary>
        public bool CancelAsync { get; set; }

        /// <summary>
        /// MandantenId (Client-Mandant).
        /// </summary>
        public long MandantId
        {
            get { return mandantId; }
        }

        /// <summary>
        /// Prüft im portal eingestellte Rechte und zeigt ggf. einen Dialog zum Anlegen des Benutzers.
        /// </summary>
        /// <param name="owner">Die Funktion enthält möglicherweise ein Formulardialogfeld, das mitowner Werten dieses Fenstershandles angezeigt wird.</param>
        /// <param name="dts">Bit ob Client DokBelegZuord berechtigt werden soll.
        /// <para> bei Übergabe von <c>true</c> mandant wird ggf. im DTS angelegt wenn noch nicht vorhanden.</para>
        /// </param>
        /// <param name="belegmaster">Bit ob Client Belegmaster berechtigt ist.</param>
        /// <param name="whyNot">Gibt ggf. den Grund dafür an dass er Mandant nicht in den DTS angelegt wurde.</param>
        /// <returns>Ergebnis des Dialogs.</returns>
        public bool CheckUserDtsShowDialog(IWin32Window owner, ref bool dts, out bool belegmaster, out string whyNot)
        {
            // Only Server and Machine logins may query the portal. Every other mode throws.
            if (AuthContext.Mode != AuthenticationMode.Server && AuthContext.Mode != AuthenticationMode.Machine)
            {
                throw new UnauthorizedAccessException("Keine Sachbearbeiter- oder ASP Anmeldung, DTS-Prüfung nicht möglich.");
            }

            var permission = UserCommunicator.GetPermission(portalKanzleiId, portalUserIdMNr);
            // The office does not take part in DTS. Without a DTS request this still counts as
            // success; with one, dts is reset to false and the call fails.
            if (!permission.DtsOfficeHasRights)
            {
                if (!dts)
                {
                    belegmaster = permission.BmClientHasRights;
                    whyNot = null;
                    return true;
                }

                dts = false;
                belegmaster = permission.BmClientHasRights;
                whyNot = "Kanzlei nimmt nicht am vallalia.dts teil.";
                return false;
            }

            if (permission.ClientExists)
            {
                // The dialog opens only when the client's DTS right differs from the wanted value.
                // The permission is read again afterwards because the user may have changed or
                // declined it. The returned dts reflects the portal, not the request.
                if (permission.DtsClientHasRights != dts)
                {
                    UserCommunicator.ShowDialogUserAddPermission(owner, portalKanzleiId, portalUserIdMNr, dts, permission.BmClientHasRights);
                    permission = UserCommunicator.GetPermission(portalKanzleiId, portalUserIdMNr);
                }

                dts = permission.DtsClientHasRights;
                belegmaster = permission.BmClientHasRights;
                whyNot = null;
                return true;
            }

            // The client does not exist in the portal. The create dialog opens only when DTS is
            // wanted. With dts false the dialog is skipped and the permission is simply re-read
            // below.
            if (dts && !UserCommunicator.ShowDialogCreateUser(owner, portalKanzleiId, portalUserIdMNr, createUser: true, dtsDokBelegZuord: true))
            {
                dts = false;
                belegmaster = false;
                whyNot = "Mandant existiert im vallalia.portal nicht.";
                return false;
            }

            permission = UserCommunicator.GetPermission(portalKanzleiId, portalUserIdMNr);
            dts = permission.DtsClientHasRights;
            belegmaster = permission.BmClientHasRights;
            whyNot = null;
            return true;
        }

        /// <summary>
        ///  Prüft ob vallalia.fibu vom Mandanten aktiviert wurde und die Anforderungen für die Übernahme vorhanden sind.
        /// </summary>
        /// <param name="whyNot">Gibt ggf. den Grund dafür an dass er Mandant nicht in den DTS angelegt wurde.</param>
        /// <returns>Ergebnis der Überprüfung.</returns>
        public bool IsValidFibuMandant(out string whyNot)
        {
            using (var mp = new ManagerPool(laufwerk))
            {
                return IsValidFibuMandant(mp, out whyNot);
            }
        }

        /// <summary>
        ///  Prüft ob vallalia.fibu vom Mandanten aktiviert wurde und die Anforderungen für die Übernahme vorhanden sind.
        /// </summary>
        /// <param name="mp">ManagerPool.</param>
        /// <param name="whyNot">Gibt ggf. den Grund dafür an dass der Mandant nicht in den DTS angelegt wurde.</param>
        /// <returns>Ergebnis der Überprüfung.</returns>
        public bool IsValidFibuMandant(ManagerPool mp, out string whyNot)
        {
            if (mp is null)
            {
                throw new ArgumentNullException(nameof(mp));
            }

            // Checks run in this order: activation info, DokBelegZuord version, portal transfer
            // flag. When the version check fails, it supplies whyNot itself.
            if (!VallaliaFibuAktivChecker.IsMandantActive(mp, mandantId, out var mandantFibuAktiv)
                || mandantFibuAktiv is null)
            {
                whyNot = "Der Mandant hat keine vallalia.fibu Aktivierungsinformationen.";
                return false;
            }

            // DokBelegZuord Version prüfen
            if (!VallaliaFibuAktivChecker.IsMandantActiveVersion(mp, mandantId, Stammdaten.MandantFibuAktiv.VersionDTSDokBelegZuord, out whyNot))
            {
                return false;
            }

            if (!isPortaltransfer)
            {
                whyNot = "Beim Mandanten wurde Portaltransfer nicht gesetzt.";
                return false;
            }

            whyNot = null;
            return true;
        }

        /// <summary>
        /// Ermittelt ein aktiven DTS-Abruf für den Mandanten.
        /// </summary>
        /// <param name="olock">Ermittelter Lock.</param>
        /// <returns>Flag ob Abruf gerade aktiv ist.</returns>
        public bool IsTransferring(out ObjectLock olock)
        {
            using (var mp = new ManagerPool(laufwerk))
            {
                return IsTransferring(mp, out olock);
            }
        }

        /// <summary>
        /// Ermittelt ein aktiven DTS-Abruf für den Mandanten.
        /// </summary>
        /// <param name="mp">ManagerPool.</param>
        /// <param name="olock">Ermittelter Lock.</param>
        /// <returns>Flag ob Abruf gerade aktiv ist.</returns>
        public bool IsTransferring(ManagerPool mp, out ObjectLock olock)
        {
            if (mp is null)
            {
                throw new ArgumentNullException(nameof(mp));
            }

            return ObjectLockController.IsLocked(mp, mandantId, ObjectLockType.VallaliaDTSDownload, out olock);
        }

        /// <summary>
        /// DTS-Transfer durchführen.
        /// </summary>
        public void StartTransferAsync()
        {
            ObjectLock ol;
            using (var mp = new ManagerPool(laufwerk))
            {
                if (!IsValidFibuMandant(mp, out string whyNot))
                {
                    throw new InvalidOperationException(whyNot);
                }

                IAccount account;
                // ClientServer mode resolves the user without the drive; all other modes resolve
                // it against laufwerk.
                if (Security.AuthContext.Mode == AuthenticationMode.ClientServer)
                {
                    account = Security.AuthContext.GetAuthenticatedUser();
                }
                else
                {
                    account = Security.AuthContext.GetAuthenticatedUser(laufwerk, false);
                }

                // Falls back to the Windows user name when no account or no account name is
                // available. This name is stored with the lock.
                var user = account != null && !string.IsNullOrEmpty(account.Name) ? account.Name : Environment.UserName;
                ol = Vallalia.ObjectLockController.GetLock(mp, mandantId, ObjectLockType.VallaliaDTSDownload, user, false);
            }

            // A lock that comes back inactive is treated as held by another transfer, and the
            // start is refused. A null lock lets the transfer run with nothing to release
            // afterwards.
            if (ol != null && !ol.IsActive)
            {
                throw new InvalidOperationException($"Ein vallalia.DTS Transfer wurde am {ol.ErstelltAm:dd.MM.yyyy HH:mm} von {ol.UserName} ({ol.MachineName}) für diesen Mandanten bereits gestartet.");
            }

            // Umsetzen
            lockTransfer = ol;
            // Reset before the task starts, so a cancel request left over from an earlier run does
            // not stop this one.
            CancelAsync = false;

            // Created on the calling thread, so it captures that thread's synchronization context.
            // Status and completion events are raised there. It must exist before the task starts.
            AsyncOperation _ao = AsyncOperationManager.CreateOperation(null);

            // The task is not awaited. DoTransfer catches every exception itself and reports it
            // through TransferCompleted.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                DoTransfer(_ao);
            });
        }

        /// <summary>
        /// DTS-Transfer.
        /// </summary>
        private void DoTransfer(AsyncOperation _ao)
        {
            var errors = new List<string>();
            try
            {
                SetStatus(_ao, "Dokumentenliste wird abgerufen...", -3);

                // Only unprocessed documents of this client number with a supported type are
                // taken. All other documents stay in the portal untouched.
                var dtsDocList = DtsCommunicator.GetDocumentList(portalKanzleiId, portalUserIdMNr, DtsStatus.Unprocessed)
                                                .Where(x => x.Mandantennummer == portalUserIdMNr && IsValidDtsArt(x.Art, out _)).ToList();

                var cancelled = false;
                int lastPercent = 0;

                if (dtsDocList.Count > 0)
                {
                    // Den Ordner des Vorsystem-Mandanten rew ermitteln (nicht bei Gesellschaftern)
                    string pathVbMandantFibuDtsFolder = string.Empty;
                    // Partners (Gesellschafter) get no rew folder. Documents meant for rew
                    // therefore end with an error for them.
                    if (!isGesellschafter)
                    {
                        using (var mp = new ManagerPool(laufwerk))
                        using (var conPool = new VallaliaConnectionPool(laufwerk))
                        {
                            var vbMndntId = mp.GetManager<Stammdaten.MandantManager>().FindVbMandant(mandantId);
                            // The path stays empty unless a predecessor-system client exists and
                            // loads. Documents meant for rew are then skipped with an error and
                            // left in the portal.
                            if (vbMndntId > 0)
                            {
                                // Mandanten aus dem Vorsystem
                                var mndnt = MandantenManager.LoadMandant<Stamm.Mandant>(conPool.GetOrg(0), (uint)portalUserIdMNr);
                                if (mndnt != null)
                                {
                                    pathVbMandantFibuDtsFolder = System.IO.Path.Combine(mndnt.DatenPfad, "rew");
                                }
                            }
                        }
                    }

                    // Checked once before any download begins. A cancellation here reports a
                    // percentage of 0.
                    if (CancelAsync)
                    {
                        cancelled = true;
                    }
                    else
                    {
                        using (var mpDok = new ManagerPool(laufwerk))
                        {
                            SetStatus(_ao, "Abrufen Dokumente (0 %)...", 0);
                            for (int i = 0; i < dtsDocList.Count; i++)
                            {
                                DoTransferDokument(mpDok, dtsDocList[i], pathVbMandantFibuDtsFolder, out string dokError);
                                // Identical error texts from several documents are collected only
                                // once.
                                if (!string.IsNullOrEmpty(dokError) && !errors.Contains(dokError))
                                {
                                    errors.Add(dokError);
                                }

                                // Computed from the index before the current document counts. With
                                // 4 documents the steps are 0, 25, 50, 75. 100 is only reported
                                // with "Fertig.".
                                int perc = (int)((((double)i) / ((double)dtsDocList.Count)) * 100);
                                if (perc != lastPercent)
                                {
                                    SetStatus(_ao, $"Abrufen Dokumente ({perc} %)...", perc);
                                    lastPercent = perc;
                                }

                                // A cancel request after the last document is ignored, so a
                                // finished run is not reported as cancelled.
                                if (CancelAsync && i < dtsDocList.Count - 1)
                                {
                                    cancelled = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (!cancelled)
                {
                    SetStatus(_ao, "Fertig.", 100);}
else {
                    SetStatus(_ao, "Abgebrochen.", lastPercent);}
// Reached on both paths. On cancel, the lock is released and the errors gathered so far are passed
// on.
SetCompletedAndReleaseLock(_ao, cancelled, null, errors);
            }
            catch (Exception ex)
            {
                // Any exception ends the whole run, including one thrown by a single document. It
                // is reported as not cancelled, together with the errors collected up to that
                // point.
                SetCompletedAndReleaseLock(_ao, false, ex, errors);
            }
        }

        /// <summary>
        /// Überträgt ein Dokument aus dem Portal, erstellt eine Kopie im aktuellem Mandant und referenziert in das Vorsystem ggf. in den Mandantenordner rew.
        /// </summary>
        /// <param name="mp">DB-ManagerPool.</param>
        /// <param name="dokument">DTS-Dokument.</param>
        /// <param name="pathVbMandantFibuDtsFolder">Der Pfad des Mandanten rew der im Vorsystem (z. B. Matrix, TorderelOrg, lexware) existieren muss.
        /// <para>Dieser Parameter darf nur in Ausnahmefällen <c>null</c> / Strin.Empty sein (nur wenn kein neues (archiviertes) Dokument erstellt wird - z. B. Buchungsbeleg).</para>
        /// <para>Neue (archivierte) Dokumente (z. B: Buchungsbeleg, Bilanzgliederung) dürfen nicht im Ordner rew abgelegt werden da sie mit Ihrem uniqueName versioniert werden.</para></param>
        /// <param name="error">Wenn ein Fehler auftritt, wird der Fehler in der Referenz zurückgegeben, andernfalls ist es leer.</param>
        private void DoTransferDokument(ManagerPool mp, DtsDokument dokument, string pathVbMandantFibuDtsFolder, out string error)
        {
            if (mp is null)
            {
                throw new ArgumentNullException(nameof(mp));
            }

            if (dokument is null)
            {
                throw new ArgumentNullException(nameof(dokument));
            }

            // The list was already filtered by type. This check makes the method reject
            // unsupported types on its own.
            if (!IsValidDtsArt(dokument.Art, out TransferDokumentTyp typ))
            {
                throw new ArgumentException($"{dokument.Art} ungültig.", nameof(dokument));
            }

            error = null;

            var file = Vallalia.Portal.Communicator.Dts.DtsCommunicator.GetDocumentDownload(portalKanzleiId, portalUserIdMNr, dokument.Id);
            // An empty download stores nothing, but the portal document is still deleted below.
            if (file.Length > 0)
            {
                // Derzeit bekommen wir nur Buchungsblatt, Fibu OPOS, Rohdatenaufstellung
                var inRew = typ == TransferDokumentTyp.Buchungsblatt
                            || typ == TransferDokumentTyp.FibuOpos
                            || typ == TransferDokumentTyp.RohdatenAufstellung;

                // Returns before the portal deletion, so the document stays in the portal for a
                // later run.
                if (inRew && string.IsNullOrEmpty(pathVbMandantFibuDtsFolder))
                {
                    error = $"Es existiert kein Mandanten-Rew Ordner um ein Dokument der Art {dokument.Art} abzulegen.";
                    return;
                }

                using (var trans = mp.StartTransaction())
                {
                    // Kopie im Mandanten speichern
                    var trDok = new Vallalia.Kanzlei.TransferDokument
                    {
                        MandantId = mandantId,
                        PortalDokumentId = dokument.Id,
                        UserId = portalUserIdMNr,
                        KanzleiId = portalKanzleiId,
                        UserUploadDatum = dokument.Datum > DateTime.FromOADate(0) ? dokument.Datum : DateTime.MinValue,
                        UserUploadName = dokument.User,
                        PortalCrc32 = (int)dokument.Crc32,
                        Typ = typ,
                        Verarbeitet = false,
                    };

                    // Wenn Ablage im Mandanten-Rew aktiv, dann Dokument nicht speichern
                    if (inRew)
                    {
                        // The record is kept for tracking but marked deleted, because the file
                        // itself lives in the rew folder.
                        trDok.Geloescht = true;
                        trDok.DeleteComment = "Im rew Ordner abgelegt.";
                    }

                    using (var ms = new MemoryStream(file))
                    {
                        // Created on the same pool and inside the transaction, before the transfer
                        // record is saved with the reference to it.
                        trDok.Dokument = mp.GetManager<Vallalia.Kanzlei.DokumentManager>().CreateDokument(ms, dokument.Filename, Guid.Empty, DateTime.Now, DokumentHerkunft.TransferServerUpload, 0, mandantId, 0, 0, Path.GetFileNameWithoutExtension(dokument.Filename), false);
                        ms.Close();
                    }
                    mp.GetManager<Vallalia.Kanzlei.TransferDokumentManager>().SaveDokument(trDok);

                    if (inRew)
                    {
                        // Im Mandanten-Rew ablegen (nur der Dateiname, ohne Verzeichnisanteile)
                        var dateiName = Path.GetFileName(dokument.Filename);
                        // An empty name, "." or ".." cannot form a file. The stored records are
                        // rolled back, and the portal copy is kept.
                        if (string.IsNullOrEmpty(dateiName) || dateiName == "." || dateiName == "..")
                        {
                            trans.Rollback();
                            error = $"Datei {dokument.Filename} konnte nicht abgelegt werden.";
                            return;
                        }

                        var fileName = Path.Combine(pathVbMandantFibuDtsFolder, dateiName);

                        // Wenn Datei bereits vorhanden, Rev anfügen
                        if (File.Exists(fileName))
                        {
                            // On a clash, "name.ext" becomes "name__yyMMdd_HHmmss_.ext".
                            // GetExtension includes the dot, which is why an underscore comes
                            // before it.
                            fileName = Path.Combine(pathVbMandantFibuDtsFolder, $"{Path.GetFileNameWithoutExtension(dateiName)}__{DateTime.Now:yyMMdd_HHmmss}_{Path.GetExtension(dateiName)}");
                        }

                        // Wenn es trotzdem vorhanden ist, rollback
                        var inLoop = 0;
                        // inLoop++ < 10 allows at most 10 attempts with a random Guid suffix.
                        while (File.Exists(fileName) && inLoop++ < 10)
                        {
                            fileName = Path.Combine(pathVbMandantFibuDtsFolder, $"{Path.GetFileNameWithoutExtension(dateiName)}__{Guid.NewGuid():N}_{Path.GetExtension(dateiName)}");
                        }

                        // Still taken after all attempts, so roll back and leave the document in
                        // the portal.
                        if (File.Exists(fileName))
                        {
                            trans.Rollback();
                            error = $"Datei {dokument.Filename} konnte nicht abgelegt werden.";
                            return;
                        }

                        // The write happens before Commit. If it throws, Commit is skipped and the
                        // exception ends the entire run in DoTransfer.
                        File.WriteAllBytes(fileName, file);
                    }

                    trans.Commit();
                }
            }

            // Löschen des Dokuments im Portal
            Vallalia.Portal.Communicator.Dts.DtsCommunicator.DeleteDocument(portalKanzleiId, portalUserIdMNr, dokument.Id);
        }

        /// <summary>
        /// Setzt den Status.
        /// </summary>
        /// <param name="_ao"><see cref="AsyncOperation"/>-Instanz.</param>
        /// <param name="statusText">Aussagekräftiger Statustext.</param>
        /// <param name="percentage">Position in Prozent(0-100).</param>
        private void SetStatus(AsyncOperation _ao, string statusText, int percentage)
        {
            // Send blocks the worker until the handler finishes on the captured context. Without a
            // UI context, the default context runs the handler on the worker thread.
            _ao.SynchronizationContext.Send(oo =>
            {
                OnStatusChanged(new StatusChangedEventArgs(statusText, percentage));
            }, null);
        }

        /// <summary>
        /// Setzt der <see cref="TransferCompleted"/>-Event der <see cref="AsyncOperation"/> und gibt das <see cref="ObjectLock"/> (<see cref="lockTransfer"/>) frei.
        /// </summary>
        /// <param name="_ao"><see cref="AsyncOperation"/>-Instanz.</param>
        /// <param name="cancelled">Flag ob abgebrochen.</param>
        /// <param name="errorException">Fehlerexception.</param>
        /// <param name="errors">Liste der Fehler.</param>
        private void SetCompletedAndReleaseLock(AsyncOperation _ao, bool cancelled, Exception errorException, IEnumerable<string> errors)
        {
            // The lock is released before TransferCompleted is raised, so handlers can start a new
            // transfer. Exceptions from Dispose are swallowed so that completion is always
            // reported.
            _ao.SynchronizationContext.Send(oo =>
            {
                if (lockTransfer != null)
                {
                    try
                    {
                        lockTransfer.Dispose();
                    }
                    catch
                    {
                    }

                    lockTransfer = null;
                }
            }, null);

            _ao.SynchronizationContext.Send(oo => { OnTransferCompleted(new FibuDTSTransferCompletedEventArgs(cancelled, errorException, errors)); }, null);
        }

        /// <summary>
        /// Prüft ob der <see cref="DtsArt"/> gültig ist für diese Mandanten-Funktion und liefert ggf. die dazugehörige <see cref="TransferDokumentTyp"/>.
        /// </summary>
        /// <param name="art">Art.</param>
        /// <param name="typ">Bei gültiger <see cref="DtsArt"/> der dazugehörige <see cref="TransferDokumentTyp"/>, andernfalls <see cref="TransferDokumentTyp.Undefiniert"/>.</param>
        /// <returns>Gültigkeit der <see cref="DtsArt"/> und ggf. dazugehörige <see cref="TransferDokumentTyp"/>.</returns>
        private static bool IsValidDtsArt(DtsArt art, out TransferDokumentTyp typ)
        {
            // These five types are the only ones accepted. Any other type is excluded from the
            // document list and rejected in DoTransferDokument.
            switch (art)
            {
                case DtsArt.Buchungsbeleg:
                    typ = TransferDokumentTyp.Buchungsbeleg;
                    return true;

                case DtsArt.Kontensaldenliste:
                    typ = TransferDokumentTyp.Kontensaldenliste;
                    return true;

                case DtsArt.Buchungsblatt:
                    typ = TransferDokumentTyp.Buchungsblatt;
                    return true;

                case DtsArt.RohdatenAufstellung:
                    typ = TransferDokumentTyp.RohdatenAufstellung;
                    return true;

                case DtsArt.FibuOpos:
                    typ = TransferDokumentTyp.FibuOpos;
                    return true;

                default:
                    typ = TransferDokumentTyp.Undefiniert;
                    return false;
            }
        }

        /// <summary>
        /// Erzeugt ein <see cref="FibuDTSTransferCompletedEventArgs"/>-Ereignis, das beim Abschluss jedes DTS-Abruf ausgelöst wird.
        /// </summary>
        /// <param name="e">Abschluss-Ereignisdaten.</param>
        protected virtual void OnTransferCompleted(FibuDTSTransferCompletedEventArgs e)
        {
            TransferCompleted?.Invoke(this, e);
        }

        /// <summary>
        /// Ereignis, um beim DTS-Abruf über Statusänderungen zu informieren.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event StatusChangedEventHandler StatusChanged;

        /// <summary>
        /// Erzeugt ein <see cref="StatusChanged"/>-Ereignis, dass nach jedem schreiben in das Protokoll ausgelöst wird.
        /// </summary>
        /// <param name="e">Ereignisdaten.</param>
        protected virtual void OnStatusChanged(StatusChangedEventArgs e)
        {
            StatusChanged?.Invoke(this, e);
        }
    }
}
