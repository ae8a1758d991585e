/*
 * Defines the COM-visible result of a file transfer, pairing a local path with the file's
 * client-side name, plus an internal load state.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.Net
{
    [ComVisible(true)]
    [Guid("56AAAEA3-D1AB-44b2-B0AE-9F1A4AFBFFBE")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRemoteFile
    {
        [DispId(unchecked((int)0x60020000))]
        [Description("Pfad zur Datei im lokalen Dateisystem.")]
        string Filename { get; }

        [DispId(unchecked((int)0x60020001))]
        [Description("Dateiname in dem Client Dateisystem.")]
        string RemoteFilename { get; }
    }

    /// <summary>
    /// Internal, so COM clients never see it.
    /// </summary>
    internal enum LoadState
    {
        None,
        InProgress,
        Ready
    }
}
