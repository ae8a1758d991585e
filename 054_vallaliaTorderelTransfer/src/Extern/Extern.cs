// The namespace that LedgerImport, ReceivableLedgerImport and AccountsReceivableLedger import; the helpers they
// use from it (Limit) are declared in TorderelXmlFileBase.cs under vallalia.TorderelTransfer.
namespace vallalia.TorderelTransfer.Extern
{
}
