/*
 * Pairs a VallaliaLizenzEnum code with a German message and turns raw license status codes into
 * exceptions. TranslateErrorCode returns an exception only for a missing or empty license file. It
 * returns null for the listed check outcomes, so callers treat those as results rather than
 * failures. GetInteropException builds the InteropError exception and can keep a caught exception
 * as its inner exception.
 */
using System;
using Vallalia.ComponentModel;

namespace Vallalia.Common
{
    /// <summary>
    /// This exception is thrown when there is an input/output
    /// error in the license file.
    /// </summary>
    public sealed class VallaliaLicenseException : Exception
    {
        /// <summary>
        /// Set once by the constructor and exposed unchanged through ErrorCode.
        /// </summary>
        private readonly VallaliaLizenzEnum errorCode;

        internal VallaliaLicenseException(VallaliaLizenzEnum errorCode, string message)
            : this(errorCode, null, message)
        {
        }

        internal VallaliaLicenseException(VallaliaLizenzEnum errorCode,
            Exception innerException, string message)
            : base(message, innerException)
        {
            this.errorCode = errorCode;
        }

        /// <summary>
        /// Gets a license-specific error code.
        /// </summary>
        public VallaliaLizenzEnum ErrorCode
        {
            get { return errorCode; }
        }

        internal static VallaliaLicenseException TranslateErrorCode(VallaliaLizenzEnum errorCode)
        {
            switch (errorCode)
            {
                case VallaliaLizenzEnum.KeineLizenzdatei:
                    return new VallaliaLicenseException(errorCode, "Keine Lizenzdatei gefunden.");

                case VallaliaLizenzEnum.KeineLizenzInLizenzdatei:
                    return new VallaliaLicenseException(errorCode, "Keine Lizenzen in der Lizenzdatei gefunden.");
                
                // These codes give null, so a caller that throws only on a non-null result carries
                // on for them.
                case VallaliaLizenzEnum.LizenzInOrdnung:
                case VallaliaLizenzEnum.UnterlizenzExistiertNicht:
                case VallaliaLizenzEnum.ZuWenigLizenzen:
                case VallaliaLizenzEnum.LizenzAbgelaufen:
                case VallaliaLizenzEnum.KeineUnterlizenz:
                case VallaliaLizenzEnum.KeineLizenz:
                case VallaliaLizenzEnum.InteropError:
                    return null;
            }

            // Any code not listed above ends up here, with ErrorCode set to UnknownError. For
            // example, -7 is not a defined member, so the message reads "Fehlernummer: -7".
            return new VallaliaLicenseException(VallaliaLizenzEnum.UnknownError,
                string.Format(System.Globalization.CultureInfo.CurrentCulture,
                              "Unbekannter Fehler. Fehlernummer: {0}", errorCode));
        }

        internal static VallaliaLicenseException GetInteropException()
        {
            return GetInteropException(null);
        }

        internal static VallaliaLicenseException GetInteropException(Exception exception)
        {
            // The message stays the same whether or not an inner exception is passed.
            return new VallaliaLicenseException(VallaliaLizenzEnum.InteropError, exception, "Programminstallation beschädigt.");
        }
    }
}
