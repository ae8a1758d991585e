/*
 * Mandant activation and Fibu-active checks come in overloads keyed either by laufwerk and
 * mandantnr or by a ManagerPool with a mandant id, mandant number or Wirtschaftsjahr.
 * LoadMandantId yields a long id of the type the mandantid overloads take.
 */
using System;

namespace Vallalia.Rechnungswesen;

/// <summary>
/// Static facade that forwards every call unchanged to VallaliaFibuAktivChecker, so all behaviour
/// and results come from that class.
/// </summary>
public static class FibuAktivChecker
{
    /// <summary>
    /// The out ObjectLock is passed straight through, so what it holds when the result is false
    /// depends on VallaliaFibuAktivChecker.
    /// </summary>
    public static bool IsActivationRunningWithMNr(string laufwerk, int mandantnr, out ObjectLock olock)
        => VallaliaFibuAktivChecker.IsActivationRunningWithMNr(laufwerk, mandantnr, out olock);

    public static long LoadMandantId(ManagerPool pool, int mandantnr)
        => VallaliaFibuAktivChecker.LoadMandantId(pool, mandantnr);

    public static bool IsActivationRunningWithMNr(ManagerPool pool, int mandantnr, out ObjectLock olock)
        => VallaliaFibuAktivChecker.IsActivationRunningWithMNr(pool, mandantnr, out olock);

    public static bool IsActivationRunning(ManagerPool pool, long mandantid, out ObjectLock olock)
        => VallaliaFibuAktivChecker.IsActivationRunning(pool, mandantid, out olock);

    public static bool IsActivationContinuedRunning(ManagerPool pool, long mandantid, out ObjectLock olock)
        => VallaliaFibuAktivChecker.IsActivationContinuedRunning(pool, mandantid, out olock);

    public static bool IsActiveWithMNr(string laufwerk, int mandantnr, DateTime stichtag)
        => VallaliaFibuAktivChecker.IsActiveWithMNr(laufwerk, mandantnr, stichtag);

    public static bool IsActiveWithMNr(ManagerPool pool, int mandantnr, DateTime stichtag)
        => VallaliaFibuAktivChecker.IsActiveWithMNr(pool, mandantnr, stichtag);

    public static bool IsActive(ManagerPool pool, long mandantid, DateTime stichtag)
        => VallaliaFibuAktivChecker.IsActive(pool, mandantid, stichtag);

    /// <summary>
    /// Overload choice rests on parameter count. A long with no stichtag binds here as a
    /// Wirtschaftsjahr id, not as a mandant id as in the overload above.
    /// </summary>
    public static bool IsActive(ManagerPool pool, long wirtschaftsjahrId)
        => VallaliaFibuAktivChecker.IsActive(pool, wirtschaftsjahrId);

    public static bool IsActive(ManagerPool pool, DrariRia.Wirtschaftsjahr wirtschaftsjahr)
        => VallaliaFibuAktivChecker.IsActive(pool, wirtschaftsjahr);

    /// <summary>
    /// The out MandantFibuAktiv is likewise handed through from the delegate.
    /// </summary>
    public static bool IsMandantActive(ManagerPool pool, long mandantId,
        out DrariRia.MandantFibuAktiv aktivObjForRealMands)
        => VallaliaFibuAktivChecker.IsMandantActive(pool, mandantId, out aktivObjForRealMands);
}
