using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace Vallalia.Net.Mail
{
    /// <summary>
    /// A new message in the user's mail program through Simple MAPI (MAPISendMail with the program's own window), with
    /// recipients and file attachments. Written from its caller (062 RechnungsdruckControl, "invoice
    /// as e-mail"). Where no MAPI mail program is installed (as on Linux) SendMailPopup throws.
    /// </summary>
    public sealed class Mapi : IDisposable
    {
        private const int MapiTo = 1;
        private const int MapiLogonUi = 0x1;
        private const int MapiDialog = 0x8;
        private const int SuccessSuccess = 0;
        private const int MapiUserAbort = 1;

        private readonly List<string> _to = new List<string>();
        private readonly List<string> _attachments = new List<string>();

        public void AddRecipientTo(string address)
        {
            if (!string.IsNullOrWhiteSpace(address))
                _to.Add(address.Trim());
        }

        public void AddAttachment(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("Die Anlage wurde nicht gefunden.", path);
            _attachments.Add(path);
        }

        /// <summary>Opens the message in the mail program for the user to complete and send. Returns false when the
        /// user closed it without sending.</summary>
        public bool SendMailPopup(string subject, string body)
        {
            var allocated = new List<Action>();
            try
            {
                var message = new MapiMessage { Subject = subject, NoteText = body };

                message.RecipCount = _to.Count;
                message.Recips = AllocArray(_to.ConvertAll(a => new MapiRecipDesc { RecipClass = MapiTo, Name = a, Address = "SMTP:" + a }), allocated);
                message.FileCount = _attachments.Count;
                message.Files = AllocArray(_attachments.ConvertAll(p => new MapiFileDesc { Position = -1, PathName = p, FileName = Path.GetFileName(p) }), allocated);

                int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MapiLogonUi | MapiDialog, 0);
                if (result == MapiUserAbort)
                    return false;
                if (result != SuccessSuccess)
                    throw new Win32Exception(string.Format("Die E-Mail konnte nicht an das E-Mail-Programm übergeben werden (MAPI-Fehler {0}).", result));
                return true;
            }
            finally
            {
                // Last in, first freed: the items' strings before their array.
                for (int i = allocated.Count - 1; i >= 0; i--)
                    allocated[i]();
            }
        }

        /// <summary>The items as one unmanaged array; <paramref name="allocated"/> gets what frees it and the strings
        /// of its items.</summary>
        private static IntPtr AllocArray<T>(List<T> items, List<Action> allocated)
        {
            if (items.Count == 0)
                return IntPtr.Zero;
            int size = Marshal.SizeOf(typeof(T));
            IntPtr block = Marshal.AllocHGlobal(size * items.Count);
            allocated.Add(() => Marshal.FreeHGlobal(block));
            for (int i = 0; i < items.Count; i++)
            {
                var item = new IntPtr(block.ToInt64() + i * size);
                Marshal.StructureToPtr(items[i], item, false);
                allocated.Add(() => Marshal.DestroyStructure(item, typeof(T)));
            }
            return block;
        }

        public void Dispose()
        {
            _to.Clear();
            _attachments.Clear();
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int Reserved;
            public string Subject;
            public string NoteText;
            public string MessageType;
            public string DateReceived;
            public string ConversationId;
            public int Flags;
            public IntPtr Originator;
            public int RecipCount;
            public IntPtr Recips;
            public int FileCount;
            public IntPtr Files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public int Reserved;
            public int RecipClass;
            public string Name;
            public string Address;
            public int EIDSize;
            public IntPtr EntryId;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int Reserved;
            public int Flags;
            public int Position;
            public string PathName;
            public string FileName;
            public IntPtr FileType;
        }
    }
}
