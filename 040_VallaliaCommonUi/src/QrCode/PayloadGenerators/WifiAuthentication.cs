/*
 * Wi-Fi authentication choice for payloads. Each Description attribute holds a German label for
 * its option.
 */
using System.ComponentModel;

namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    public enum WifiAuthentication
    {
        [Description("WEP (schlecht)")]
        Wep,
        [Description("WPA (gut)")]
        Wpa,
        [Description("Ohne")]
        Nopass
    }
}
