using TransferStatusEnum = Vallalia.Portal.Connection.TransferStatusEnum;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
	/// <summary>Progress or error of one document of DtsDocsTransfer, raised on its worker thread.</summary>
	public delegate void DtsDocTransferStatusChanged(DTSItem doc, TransferStatusEnum status, string message);
}
