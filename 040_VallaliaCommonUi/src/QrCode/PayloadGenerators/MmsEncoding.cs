/*
 * Two formats for MMS payloads, Mms or Mmsto; Mms is the default.
 */
namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    public enum MmsEncoding
    {
        Mms,
        Mmsto,
    }
}
