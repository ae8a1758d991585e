using System;
using System.Linq;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Aktivierung der UStVA 2 je Mandant (<see cref="UStVASecond"/>): ab welchem Jahr sie gilt und ob gerade
    /// eine Aktivierung läuft (Sperre der Art <see cref="ObjectLockType.UStVASecondActivation"/> auf dem Mandanten).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager, UStVASecondMigrationManager, ExternBuchungManager).</remarks>
    public class UStVASecondManager : ManagerBase<UStVASecond>
    {
        public UStVASecondManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public UStVASecondManager(ManagerPool pool)
            : base(pool)
        {
        }

        public UStVASecondManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Der Eintrag der UStVA 2 des Mandanten; <c>null</c>, wenn keiner gespeichert ist.
        /// </summary>
        /// <param name="mandantId">Die Id des Mandanten.</param>
        /// <param name="nurAktive">Nur einen aktiven Eintrag liefern (die Aufrufer übergeben <c>false</c>: jeder Eintrag zählt).</param>
        /// <param name="cancellationToken">Abbruch.</param>
        public UStVASecond LoadUStVASecond(long mandantId, bool nurAktive, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            UStVASecond eintrag = LoadWhere("mandantid = @MandantId", mandantId).Values.OrderBy(u => u.Id).FirstOrDefault();
            if (eintrag != null && nurAktive && !eintrag.UStVASecondIsActive)
                return null;
            return eintrag;
        }

        /// <summary>Ob die UStVA 2 für den Mandanten im Jahr gilt (aktiv und das Jahr nicht vor dem Startjahr).</summary>
        public bool IsActiveUStVASecond(long mandantId, short year)
        {
            UStVASecond eintrag = LoadUStVASecond(mandantId, true, CancellationToken.None);
            return eintrag != null && year >= eintrag.AbJahr;
        }

        /// <summary>
        /// Ob für den Mandanten gerade eine Aktivierung der UStVA 2 läuft; dann beschreibt <paramref name="error"/>, seit wann,
        /// durch wen und auf welchem Rechner.
        /// </summary>
        public bool IsUStVASecondActivationRunning(long mandantId, out string error)
        {
            ObjectLock sperre = null;
            if (!IsUStVASecondActivationRunning(mandantId, ref sperre))
            {
                error = null;
                return false;
            }
            error = $"Die UStVA 2 wird für den Mandanten seit {sperre.ErstelltAm:g} von {sperre.UserName} ({sperre.MachineName}) aktiviert.";
            return true;
        }

        /// <summary>Ob für den Mandanten gerade eine Aktivierung der UStVA 2 läuft; <paramref name="runningLock"/> ist dann deren Sperre.</summary>
        public bool IsUStVASecondActivationRunning(long mandantId, ref ObjectLock runningLock)
        {
            runningLock = GetManager<ObjectLockManager>().LoadLock(ObjectLockType.UStVASecondActivation, mandantId);
            return runningLock != null;
        }

        /// <summary>
        /// Schaltet die UStVA 2 für den Mandanten ab dem Jahr ein (legt den Eintrag an oder ändert ihn).
        /// </summary>
        /// <param name="mandantId">Die Id des Mandanten.</param>
        /// <param name="abJahr">Das erste Jahr der UStVA 2.</param>
        /// <param name="migrationFromOld">Ob die Daten der alten UStVA übernommen wurden.</param>
        public void ActivateUStVASecond(long mandantId, short abJahr, bool migrationFromOld = false)
        {
            UStVASecond eintrag = LoadUStVASecond(mandantId, false, CancellationToken.None) ?? new UStVASecond { MandantId = mandantId };
            eintrag.UStVASecondIsActive = true;
            eintrag.AbJahr = abJahr;
            eintrag.MigrationFromOld = migrationFromOld;
            Save(eintrag);
        }
    }
}
