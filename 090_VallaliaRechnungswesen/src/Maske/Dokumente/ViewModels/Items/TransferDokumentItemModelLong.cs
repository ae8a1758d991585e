/*
 * Integer item that can be assigned to WertStammdaten only when the base check passes and the
 * value is set and not 0.
 */
namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items
{
  internal class TransferDokumentItemModelLong : TransferDokumentItemModel<long?>
  {
    public override bool CanAssignItemValuesToStamm
    {
      get
      {
        if (base.CanAssignItemValuesToStamm)
        {
          if (this.Wert.HasValue)
            return this.Wert.Value != 0L;
        }
        return false;
      }
    }
  }
}
