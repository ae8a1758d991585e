/*
 * Declares the COM dispatch contract for choosing files on the client and saving a file back.
 * Results come back as IRemoteFile objects. The fixed GUID and DispIds identify the interface and
 * its members to COM callers, so changing them breaks existing late-bound clients.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.Net
{
    /// <summary>
    /// EditorBrowsable Never hides the interface from IntelliSense but does not affect COM
    /// visibility.
    /// </summary>
    [ComVisible(true)]
    [Guid("7F778802-6905-4d9e-8043-B7D41C5A019F")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IComDirectCopy
    {
        [DispId(10)]
        [Description("Lädt mehrere Dokumente vom Client Computer. Gibt leeren Array zurück wenn Vorgang abgebrochen wurde")]
        IRemoteFile[] GetFiles();

        [DispId(20)]
        [Description("Lädt ein Dokument vom Client Computer. Gibt null zurück wenn der Vorgang abgebrochen wurde.")]
        IRemoteFile GetFile();

        [DispId(40)]
        [Description("Lädt mehrere Dokumente vom Client Computer. Filtert die Dokumente nach angebgen Filter. Gibt leeren Array zurück wenn Vorgang abgebrochen wurde")]
        IRemoteFile[] GetFilesEx(string filter);

        [DispId(50)]
        [Description("Lädt ein Dokument vom Client Computer. Filtert die Dokumente nach angebgen Filter. Gibt null zurück wenn der Vorgang abgebrochen wurde.")]
        IRemoteFile GetFileEx(string filter);

        [DispId(60)]
        [Description("Speichert eine Datei auf dem Remote File System. Filtert die Dokumente nach angebgen Filter. Gibt true zurück wenn das speichern erfolgreich war,")]
        bool PutFile(string filter, string fullpath, string filename);

        /// <summary>
        /// Initialize has DispId 30, between GetFile and GetFilesEx, so the IDs do not follow
        /// declaration order; late-bound callers reach members by these IDs.
        /// </summary>
        [DispId(30)]
        [Description("Initialisiert Direct.Copy und gibt bei erfolgreicher Initialisierung true zurück.")]
        bool Initialize(int HWnd, string wmdrive);

        /// <summary>
        /// Dispose is a plain member, since the interface does not inherit IDisposable, so COM
        /// clients call it through dispatch ID 70.
        /// </summary>
        [DispId(70)]
        [Description("Gibt die Ressourcen wieder frei.")]
        void Dispose();
    }
}
