/*
 * Item for a SollHabenKennzeichen value, which can be assigned to WertStammdaten only when the
 * base check passes and the value is set and not the enum's default.
 */
using Vallalia;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items
{
  internal class TransferDokumentItemModelSollHabenKennzeichen : TransferDokumentItemModel<SollHabenKennzeichen?>
  {
    public override bool CanAssignItemValuesToStamm
    {
      get
      {
        if (base.CanAssignItemValuesToStamm)
        {
          if (this.Wert.HasValue)
            return this.Wert.Value != default (SollHabenKennzeichen);
        }
        return false;
      }
    }
  }
}
