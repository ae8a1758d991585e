/*
 * FibuJahreswechselBaseManagement is the abstract contract for running a Jahreswechsel from the
 * current to the next Wirtschaftsjahr. A subclass loads the current and next year together with
 * the Bilanzkonten and the Vortragskonten lists, carries out the change with the chosen settings,
 * saves the account selection and offers help. CurrentWirtschaftsjahrId is fixed at construction,
 * while NextWirtschaftsjahrId stays settable. Subclasses report progress through StatusChanged by
 * calling OnStatusChanged.
 */
using System.Collections.Generic;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen.Wpf
{
  public abstract class FibuJahreswechselBaseManagement : INotifyStatusChanged
  {
    protected FibuJahreswechselBaseManagement(long currentWirtschaftsjahrId)
    {
      CurrentWirtschaftsjahrId = currentWirtschaftsjahrId;
    }

    public long CurrentWirtschaftsjahrId { get; }

    public abstract long NextWirtschaftsjahrId { get; set; }
    protected internal abstract bool CanShowHelp { get; }

    /// <summary>
    /// A false result means errorText carries the reason.
    /// </summary>
    public abstract bool LoadJahreswechselInfos(out Wirtschaftsjahr currentWj, out Wirtschaftsjahr nextWj, out Dictionary<SachkontoSimple, bool> bilanzkonten, out List<SachkontoSimple> sachkontenVortragskonten,
                                                out List<SachkontoSimple> debitorenVortragskonten, out List<SachkontoSimple> kreditorenVortragskonten, out bool kontenImported, out string errorText);

    public abstract bool DoJahreswechsel(FibuJahreswechselSettings settings, out string errorText);

    public abstract void SaveJahreswechselKontenSelection(long mandantId, System.DateTime stichtag, Dictionary<long, bool> kontenIdSelection);

    protected internal abstract void ShowHelp();

    #region Events
    public event StatusChangedEventHandler StatusChanged;

    /// <summary>
    /// The null-conditional invoke makes raising the event with no subscribers a no-op.
    /// </summary>
    protected virtual void OnStatusChanged(StatusChangedEventArgs e)
    {
      StatusChanged?.Invoke(this, e);
    }
    #endregion Events
  }
}
