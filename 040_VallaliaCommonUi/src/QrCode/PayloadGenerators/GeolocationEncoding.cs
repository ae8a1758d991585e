/*
 * Location payload format, either Geo (0) or GoogleMaps (1).
 */
namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    public enum GeolocationEncoding
    {
        Geo = 0,
        GoogleMaps = 1,
    }
}
