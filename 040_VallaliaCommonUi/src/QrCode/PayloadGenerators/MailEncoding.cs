/*
 * Three formats for mail payloads: Mailto, Matmsg or Smtp; Mailto is the default.
 */
namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    public enum MailEncoding
    {
        Mailto,
        Matmsg,
        Smtp,
    }
}
