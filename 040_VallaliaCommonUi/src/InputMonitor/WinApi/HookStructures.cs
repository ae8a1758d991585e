/*
 * Managed layouts for native hook data that is read through the hook's lParam pointer. The
 * keyboard record is five sequential ints. The mouse record places each field at an explicit byte
 * offset.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Common.Ui.InputMonitor.WinApi
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct KeyboardHookStruct
    {
        public int VirtualKeyCode;
        public int ScanCode;
        public int Flags;
        public int Time;
        public int ExtraInfo;
    }

    [StructLayout(LayoutKind.Explicit)]
    internal struct MouseStruct
    {
        [FieldOffset(0)] public Point Point;

        [FieldOffset(10)] public short MouseData;

        [FieldOffset(16)] public int Timestamp;
    }
}
