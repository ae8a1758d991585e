namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
	using TransferStatusEnum = Vallalia.Portal.Connection.TransferStatusEnum;

	/// <summary>Progress or error of one document of DtsDocsTransfer, raised on its worker thread.</summary>
	public delegate void DtsDocTransferStatusChanged(DTSItem doc, TransferStatusEnum status, string message);
}
