/*
 * Adds AboutBox to the IAxPdf members, giving the same member set as IPdfOcx4.
 */
namespace Vallalia.Common.Controls
{
	internal interface IAxPdf4 : IAxPdf
	{
		void AboutBox();
	}
}
