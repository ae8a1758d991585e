namespace Vallalia.Kanzlei.Text20
{
    /// <summary>
    /// Window messages that VallaliaTextControl20's WndProc reacts to (Win32 values).
    /// </summary>
    internal enum WinMsgs
    {
        WM_PAINT = 0x000F,
        WM_HSCROLL = 0x0114,
        WM_VSCROLL = 0x0115,
    }
}
