// Stands in for the WiX deployment library (Microsoft.Deployment.WindowsInstaller): its installer errors.
using System;

namespace Microsoft.Deployment.WindowsInstaller
{
    public class InstallerException : Exception
    {
        public InstallerException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }

    public class InstallCanceledException : InstallerException
    {
        /// <summary>ERROR_INSTALL_USEREXIT.</summary>
        public InstallCanceledException() : base(1602, "Die Installation wurde abgebrochen.")
        {
        }
    }
}
