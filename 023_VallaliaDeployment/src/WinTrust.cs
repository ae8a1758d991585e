using System;
using System.Runtime.InteropServices;

namespace Vallalia.ASPClient.UpdateLib
{
    /// <summary>
    /// Checks the Authenticode signature of a file with WinVerifyTrust, without any user interface
    /// and with the revocation check of the whole chain.
    /// </summary>
    public static class WinTrust
    {
        public enum VerifyResult
        {
            Success = 0,
            NoSignature,
            UntrustedRoot,
            Expired,
            Revoked,
            BadDigest,
            ExplicitDistrust,
            SubjectNotTrusted,
            FileNotFound,
            /// <summary>The signature check of Windows (wintrust.dll) is not available.</summary>
            NotAvailable,
            Unknown
        }

        private static readonly Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        private const uint WTD_UI_NONE = 2;
        private const uint WTD_REVOKE_WHOLECHAIN = 1;
        private const uint WTD_CHOICE_FILE = 1;
        private const uint WTD_STATEACTION_VERIFY = 1;
        private const uint WTD_STATEACTION_CLOSE = 2;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
            public IntPtr pSignatureSettings;
        }

        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, ref WINTRUST_DATA pWVTData);

        public static VerifyResult VerifySignature(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
                return VerifyResult.FileNotFound;

            var fileInfo = new WINTRUST_FILE_INFO { cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)), pcwszFilePath = fileName };
            var pFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
            try
            {
                Marshal.StructureToPtr(fileInfo, pFile, false);
                var data = new WINTRUST_DATA
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)),
                    dwUIChoice = WTD_UI_NONE,
                    fdwRevocationChecks = WTD_REVOKE_WHOLECHAIN,
                    dwUnionChoice = WTD_CHOICE_FILE,
                    pFile = pFile,
                    dwStateAction = WTD_STATEACTION_VERIFY
                };
                int hr;
                try
                {
                    hr = WinVerifyTrust(IntPtr.Zero, GenericVerifyV2, ref data);
                    data.dwStateAction = WTD_STATEACTION_CLOSE;
                    WinVerifyTrust(IntPtr.Zero, GenericVerifyV2, ref data);
                }
                catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
                {
                    return VerifyResult.NotAvailable;
                }

                switch ((uint)hr)
                {
                    case 0: return VerifyResult.Success;
                    case 0x800B0100: return VerifyResult.NoSignature;
                    case 0x800B0109: return VerifyResult.UntrustedRoot;
                    case 0x800B0101: return VerifyResult.Expired;
                    case 0x800B010C: return VerifyResult.Revoked;
                    case 0x80096010: return VerifyResult.BadDigest;
                    case 0x800B0111: return VerifyResult.ExplicitDistrust;
                    case 0x800B0004: return VerifyResult.SubjectNotTrusted;
                    default: return VerifyResult.Unknown;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(pFile);
            }
        }
    }
}
