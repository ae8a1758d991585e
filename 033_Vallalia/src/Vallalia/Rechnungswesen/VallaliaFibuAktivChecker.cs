using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Prüft, ob ein Mandant in der vallalia.fibu aktiviert ist (gespeicherte <see cref="MandantFibuAktiv"/>), ab welchem
    /// Wirtschaftsjahr und in welcher Datenversion, und ob gerade eine Aktivierung läuft (Sperre der Art
    /// <see cref="ObjectLockType.VallaliaFibuActivation"/> bzw. <see cref="ObjectLockType.VallaliaFibuActivationContinued"/> auf dem Mandanten).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (FibuAktivChecker und die Manager der Buchhaltung).</remarks>
    public static class VallaliaFibuAktivChecker
    {
        /// <summary>Die Datenbank-Id des Mandanten mit der Nummer; 0, wenn es keinen gibt.</summary>
        public static long LoadMandantId(ManagerPool pool, int mandantnr)
        {
            return pool.GetManager<MandantManager>().FindMandant(mandantnr);
        }

        public static bool IsActivationRunningWithMNr(string laufwerk, int mandantnr, out ObjectLock olock)
        {
            using (var pool = new ManagerPool(laufwerk))
                return IsActivationRunningWithMNr(pool, mandantnr, out olock);
        }

        public static bool IsActivationRunningWithMNr(ManagerPool pool, int mandantnr, out ObjectLock olock)
        {
            return IsActivationRunning(pool, LoadMandantId(pool, mandantnr), out olock);
        }

        /// <summary>Ob für den Mandanten gerade eine Aktivierung läuft; <paramref name="olock"/> ist dann deren Sperre.</summary>
        public static bool IsActivationRunning(ManagerPool pool, long mandantid, out ObjectLock olock)
        {
            olock = mandantid > 0 ? pool.GetManager<ObjectLockManager>().LoadLock(ObjectLockType.VallaliaFibuActivation, mandantid) : null;
            return olock != null;
        }

        /// <summary>Ob für den Mandanten gerade eine Aktivierungsanpassung läuft; <paramref name="olock"/> ist dann deren Sperre.</summary>
        public static bool IsActivationContinuedRunning(ManagerPool pool, long mandantid, out ObjectLock olock)
        {
            olock = mandantid > 0 ? pool.GetManager<ObjectLockManager>().LoadLock(ObjectLockType.VallaliaFibuActivationContinued, mandantid) : null;
            return olock != null;
        }

        public static bool IsActiveWithMNr(string laufwerk, int mandantnr, DateTime stichtag)
        {
            using (var pool = new ManagerPool(laufwerk))
                return IsActiveWithMNr(pool, mandantnr, stichtag);
        }

        public static bool IsActiveWithMNr(ManagerPool pool, int mandantnr, DateTime stichtag)
        {
            return IsActive(pool, LoadMandantId(pool, mandantnr), stichtag);
        }

        /// <summary>
        /// Ob der Mandant am Stichtag in der vallalia.fibu geführt wird: er ist aktiviert und der Stichtag liegt nicht vor dem
        /// Beginn des niedrigsten aktivierten Wirtschaftsjahres.
        /// </summary>
        public static bool IsActive(ManagerPool pool, long mandantid, DateTime stichtag)
        {
            if (!IsMandantActive(pool, mandantid, out MandantFibuAktiv aktiv))
                return false;
            if (aktiv.WirtschaftsjahrNiedrigstId <= 0)
                return true;
            Wirtschaftsjahr niedrigst = pool.GetManager<WirtschaftsjahrManager>().LoadFull<Wirtschaftsjahr>(aktiv.WirtschaftsjahrNiedrigstId);
            return niedrigst == null || stichtag.Date >= niedrigst.Beginndatum.Date;
        }

        /// <summary>Ob das Wirtschaftsjahr in der vallalia.fibu geführt wird (der Mandant ist zu seinem Ende aktiv).</summary>
        public static bool IsActive(ManagerPool pool, long wirtschaftsjahrId)
        {
            if (wirtschaftsjahrId <= 0)
                return false;
            return IsActive(pool, pool.GetManager<WirtschaftsjahrManager>().LoadFull<Wirtschaftsjahr>(wirtschaftsjahrId));
        }

        /// <inheritdoc cref="IsActive(ManagerPool, long)"/>
        public static bool IsActive(ManagerPool pool, Wirtschaftsjahr wirtschaftsjahr)
        {
            return wirtschaftsjahr != null && IsActive(pool, wirtschaftsjahr.MandantId, wirtschaftsjahr.Endedatum);
        }

        /// <summary>Ob der Mandant aktiviert ist; <paramref name="aktivObjForRealMands"/> ist dann seine Aktivierung.</summary>
        public static bool IsMandantActive(ManagerPool pool, long mandantId, out MandantFibuAktiv aktivObjForRealMands)
        {
            aktivObjForRealMands = mandantId > 0 ? pool.GetManager<MandantFibuAktivManager>().LoadMandantFibuAktiv(mandantId) : null;
            return aktivObjForRealMands != null;
        }

        /// <summary>
        /// Ob der Mandant aktiviert ist und seine Daten mindestens die Version haben (<see cref="MandantFibuAktiv"/>.Version...);
        /// sonst steht der Grund in <paramref name="whyNot"/>.
        /// </summary>
        public static bool IsMandantActiveVersion(ManagerPool pool, long mandantId, int version, out string whyNot)
        {
            if (!IsMandantActive(pool, mandantId, out MandantFibuAktiv aktiv))
            {
                whyNot = "Der Mandant ist in der vallalia.fibu nicht aktiviert.";
                return false;
            }
            if (aktiv.VersionNr < version)
            {
                whyNot = $"Die Daten des Mandanten haben die Version {aktiv.VersionNr}; benötigt wird die Version {version}. Bitte die Aktivierung anpassen.";
                return false;
            }
            whyNot = null;
            return true;
        }
    }
}
