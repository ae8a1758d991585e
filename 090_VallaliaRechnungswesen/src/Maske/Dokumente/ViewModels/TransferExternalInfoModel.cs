/*
 * Pairs a transfer document type with an info text for display, and adds a readable name for the
 * type.
 */
using Vallalia.Kanzlei;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels
{
  sealed class TransferExternalInfoModel
  {
    public TransferExternalInfoModel(TransferDokumentTyp transferTyp, string infoText)
    {
      TransferTyp = transferTyp;
      InfoText = infoText;
    }

    public TransferDokumentTyp TransferTyp { get; }

    public string DisplayTransferTyp
    {
      get
      {
        // The text is worked out again on each read from the stored type.
        return TransferDokument.GetDisplayTyp(TransferTyp);
      }
    }

    public string InfoText { get; }
  }
}
