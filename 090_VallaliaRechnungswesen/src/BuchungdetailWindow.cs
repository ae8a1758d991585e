/*
 * Displays the creation and change details of one Buchungdetail in a dialog. The constructor
 * copies each value once into get-only properties and binds the window to itself, and Escape or
 * the OK button closes it.
 */
using System;
using System.Windows.Input;

using Vallalia.Common.Ui;

namespace Vallalia.Rechnungswesen;

partial class BuchungdetailWindow : WindowBaseExt
{
  public BuchungdetailWindow(Buchungdetail detail)
  {
    InitializeComponent();

    if (detail == null)
      throw new ArgumentNullException(nameof(detail));

    // The title shows "HauptNummer / Nummer" only when HauptNummer is positive. For example, 12
    // and 3 give "Erstellungsdetail zu Buchung 12 / 3", while 0 and 3 give "Erstellungsdetail zu
    // Buchung 3".
    WindowTitle = "Erstellungsdetail zu Buchung " + (detail.HauptNummer > 0 ? string.Format("{0} / {1}", detail.HauptNummer, detail.Nummer) : string.Format("{0}", detail.Nummer));
    DisplayErstelltVonFirma = detail.ErstelltVonFirma;
    DisplayErstelltAm = detail.ErstelltAm.ToString();
    DisplayErstelltVon = detail.ErstelltVon;
    // DateTime.MinValue marks an absent change date and is shown as an empty string.
    DisplayGeaendertAm = detail.GeaendertAm != DateTime.MinValue ? detail.GeaendertAm.ToString() : string.Empty;
    DisplayGeaenderVon = detail.GeaendertVon;
    DisplayErstelltDurch = detail.ErstelltDurch;
    DisplayVbErstellung = detail.VbErstellung;
    VisibleErstelltAm = !detail.HideErstelltAm;
    VisibleGeaendertAm = !detail.HideGeaendertAm;
    VisibleGeaenderVon = !detail.HideGeaenderVon;
    // Set last, so the bindings find every property already assigned; the properties have no
    // setters and never change afterwards.
    DataContext = this;
  }


  public string WindowTitle { get; }

  public string DisplayErstelltVonFirma { get; }

  public string DisplayErstelltAm { get; }

  public string DisplayErstelltVon { get; }

  public string DisplayGeaendertAm { get; }

  public string DisplayGeaenderVon { get; }

  public string DisplayErstelltDurch { get; }

  public string DisplayVbErstellung { get; }

  public bool VisibleErstelltAm { get; }

  public bool VisibleGeaendertAm { get; }

  public bool VisibleGeaenderVon { get; }


  protected override void OnKeyDown(KeyEventArgs e)
  {
    base.OnKeyDown(e);
    if (!e.Handled)
    {
      if (e.Key == Key.Escape)
      {
        Close();
        e.Handled = true;
      }
    }
  }


  private void okButton_Click(object sender, System.Windows.RoutedEventArgs e)
  {
    Close();
  }

  protected override void OnClosed(EventArgs e)
  {
    base.OnClosed(e);
    GC.Collect();
    // Runs an empty callback synchronously at ApplicationIdle priority, so this call returns only
    // after the dispatcher has worked off its queued higher-priority work.
    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Windows.Threading.DispatcherOperationCallback(delegate { return null; }), null);
  }
}
