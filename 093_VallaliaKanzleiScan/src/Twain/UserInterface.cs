/*
 * TWAIN user-interface request, packed by 2: show and modal flags as 16-bit values, plus the
 * parent window handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal class UserInterface
    {
        public Int16 ShowUserInterface;
        public Int16 ModalUserInterface;
        public IntPtr ParentHandle;
    }
}
