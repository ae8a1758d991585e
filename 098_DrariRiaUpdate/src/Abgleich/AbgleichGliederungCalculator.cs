/*
 * A GliederungCalculator for the update that uses the package's own Sachkonten for the outline's
 * mandant. It also decides position visibility itself from the stored Rechtsform, the outline's
 * Auswertungsdatum and the E-Bilanz version.
 */
using DrariRia.Update.Abgleich.Objects;
using Vallalia;
using Vallalia.Rechnungswesen;

namespace DrariRia.Update.Abgleich
{
  /// <summary>
  /// Gliederungsberechnung für Umstellungszwecke.
  /// </summary>
  sealed class AbgleichGliederungCalculator : GliederungCalculator
  {
    PackageGliederung package;
    MandantRechtsform mandantRechtsform;
    EBilanzVersionen? ebilanz;
    XbrlPrograms xbrlProgram;

    internal AbgleichGliederungCalculator(PackageGliederung package, Mandant mandant,
      MandantRechtsform mandantRechtsform, EBilanzVersionen? ebilanz, XbrlPrograms xbrlProgram)
      : base(package.Laufwerk, package.Gliederung, mandant)
    {
      this.package = package;
      this.mandantRechtsform = mandantRechtsform;
      this.ebilanz = ebilanz;
      this.xbrlProgram = xbrlProgram;
    }

    protected override Sachkonten LoadMandantSachkonten(ManagerPool managerPool, long mandantId)
    {
      // Only the outline's own mandant gets the package's account set; any other mandant id falls
      // back to the base loader.
      if (package.Gliederung.MandantId == mandantId)
        return package.Sachkonten;
      return base.LoadMandantSachkonten(managerPool, mandantId);
    }

    protected override void OnPositionVisibility(PositionVisibilityEventArgs e)
    {
      // The event is marked handled, so the visibility computed here is the result used.
      e.Handled = true;
      e.Visible = IsVisible(e.Position, mandantRechtsform, package.Gliederung.Auswertungsdatum, ebilanz);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing == true)
      {
        package = null;
        mandantRechtsform = null;
      }

      base.Dispose(disposing);
    }
  }
}
