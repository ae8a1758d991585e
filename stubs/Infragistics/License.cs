// Stands in for Infragistics.Shared.UltraLicenseProvider, the licence provider the vendor's components name.
// This stand-in grants no licence: a LicenseManager.Validate through it fails.
using System;
using System.ComponentModel;

namespace Infragistics.Shared
{
    public class UltraLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (allowExceptions) throw new LicenseException(type, instance, "Keine Lizenz für " + type?.FullName + ".");
            return null;
        }
    }
}
