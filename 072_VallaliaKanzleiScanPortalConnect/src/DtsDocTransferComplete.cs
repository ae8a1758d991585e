namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
	using TransferStatusEnum = Vallalia.Portal.Connection.TransferStatusEnum;

	/// <summary>The end of a DtsDocsTransfer batch, raised on its worker thread.</summary>
	public delegate void DtsDocTransferComplete(TransferStatusEnum status);
}
