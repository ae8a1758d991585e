/*
 * Formats a latitude and longitude pair, with an optional height, either as a geo: URI or as a
 * Google Maps query link, as chosen by the encoding passed to the constructor.
 */
using System.Globalization;

namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    /// <summary>
    /// Geolocation type.
    /// </summary>
    public sealed class Geolocation : GeneratorBase
    {
        private readonly decimal _latitude;
        private readonly decimal _longitude;
        private readonly int _height;
        private readonly GeolocationEncoding _encoding;

    
        public Geolocation(decimal latitude, decimal longitude, int height = 0, GeolocationEncoding encoding = GeolocationEncoding.Geo)
        {
            _latitude = latitude;
            _longitude = longitude;
            _height = height;
            _encoding = encoding;
        }



        /// <summary>
        /// Print object
        /// </summary>
        public override string ToString()
        {
            switch (_encoding)
            {
                case GeolocationEncoding.Geo:
                    // The invariant culture keeps '.' as the decimal separator, and F7 pads to
                    // seven places. So 48.1 and 11.5 with height 0 give geo:48.1000000,11.5000000,
                    // because a height of 0 is always left out.
                    return string.Format(CultureInfo.InvariantCulture, "geo:{0:F7},{1:F7}{2}", _latitude, _longitude,
                        (_height == 0 ? "" : $",{_height}"));
                case GeolocationEncoding.GoogleMaps:
                    // The link form carries only the coordinates; the height is ignored.
                    return string.Format(CultureInfo.InvariantCulture, "http://maps.google.com/maps?q={0:F7},{1:F7}",
                        _latitude, _longitude);
                default:
                    // Any enum value not matched above falls back to the geo: form.
                    return string.Format(CultureInfo.InvariantCulture, "geo:{0:F7},{1:F7}{2}", _latitude, _longitude,
                        (_height == 0 ? "" : $",{_height}"));
            }
        }
    }
}
