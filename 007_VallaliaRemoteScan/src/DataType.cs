/*
 * Tags for each IMessage kind, returned by its DataType property.
 */
using System;

namespace Vallalia.RemoteScan
{
	[Serializable]
	public enum DataType
	{
		Command,
		ScanImageCommand,
		ScanImage,
		ScannerList
	}
}
