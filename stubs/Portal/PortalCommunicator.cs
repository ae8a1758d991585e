// Stand-in for the client library of the office portal's user and document-transfer services (DTS): the rights of a
// client number in the portal, its dialogs to create a portal user or change its rights, and the DTS document list,
// download and deletion. The portal server is not in the first commit and can't be had; this stand-in answers as a portal
// in which the office does not take part: no office rights, no client users, no documents, and its dialogs refuse.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Portal.Communicator.User
{
    /// <summary>The rights of one client number in the portal.</summary>
    public sealed class UserPermission
    {
        public bool ClientExists { get; set; }
        public bool DtsOfficeHasRights { get; set; }
        public bool DtsClientHasRights { get; set; }
        public bool BmClientHasRights { get; set; }
    }

    public static class UserCommunicator
    {
        private const string Hinweis = "Das vallalia.portal ist nicht erreichbar.";

        public static UserPermission GetPermission(Guid kanzleiId, int mandantennummer)
        {
            return new UserPermission();
        }

        public static bool ShowDialogUserAddPermission(IWin32Window owner, Guid kanzleiId, int mandantennummer, bool dts, bool belegmaster)
        {
            MessageBox.Show(owner, Hinweis, "Portal", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        public static bool ShowDialogCreateUser(IWin32Window owner, Guid kanzleiId, int mandantennummer, bool createUser, bool dtsDokBelegZuord)
        {
            MessageBox.Show(owner, Hinweis, "Portal", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }
    }
}

namespace Vallalia.Portal.Communicator.Dts
{
    public enum DtsStatus
    {
        Unprocessed = 0,
        Processed = 1
    }

    public enum DtsArt
    {
        Undefiniert = 0,
        Buchungsbeleg,
        Kontensaldenliste,
        Buchungsblatt,
        RohdatenAufstellung,
        FibuOpos
    }

    /// <summary>A document a client uploaded to the DTS.</summary>
    public sealed class DtsDokument
    {
        public long Id { get; set; }
        public int Mandantennummer { get; set; }
        public DtsArt Art { get; set; }
        public DateTime Datum { get; set; }
        public string User { get; set; }
        public uint Crc32 { get; set; }
        public string Filename { get; set; }
    }

    public static class DtsCommunicator
    {
        public static List<DtsDokument> GetDocumentList(Guid kanzleiId, int mandantennummer, DtsStatus status)
        {
            return new List<DtsDokument>();
        }

        public static byte[] GetDocumentDownload(Guid kanzleiId, int mandantennummer, long dokumentId)
        {
            throw new InvalidOperationException("Das Dokument " + dokumentId + " gibt es im vallalia.dts nicht.");
        }

        public static void DeleteDocument(Guid kanzleiId, int mandantennummer, long dokumentId)
        {
            throw new InvalidOperationException("Das Dokument " + dokumentId + " gibt es im vallalia.dts nicht.");
        }
    }
}
