/*
 * Three formats for SMS payloads: Sms, Smsto or SmsIOs; Sms is the default.
 */
namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    public enum SmsEncoding
    {
        Sms,
        Smsto,
        SmsIOs,
    }
}
