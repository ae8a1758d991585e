/*
 * Contract shared by messages: a DataType tag and a byte serialization.
 */
namespace Vallalia.RemoteScan
{
	public interface IMessage
	{
		DataType DataType { get; }
		byte[] ToByteArray();
	}
}
