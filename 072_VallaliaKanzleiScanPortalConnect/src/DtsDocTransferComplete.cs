using TransferStatusEnum = Vallalia.Portal.Connection.TransferStatusEnum;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
	/// <summary>The end of a DtsDocsTransfer batch, raised on its worker thread.</summary>
	public delegate void DtsDocTransferComplete(TransferStatusEnum status);
}
