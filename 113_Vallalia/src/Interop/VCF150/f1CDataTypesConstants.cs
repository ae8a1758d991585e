/*
 * Numbers seven data types 0 to 6 in declared order, from F1CDataChar at 0 to F1CDataLong at 6.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E51016-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1CDataTypesConstants")]
	public enum F1CDataTypesConstants
	{
		F1CDataChar,
		F1CDataDouble,
		F1CDataDate,
		F1CDataTime,
		F1CDataTimeStamp,
		F1CDataBool,
		F1CDataLong
	}
}
