namespace Vallalia.Interop
{
	/// <summary>
	/// Konstanten der Win32-API (Fensternachrichten, ShowWindow-Befehle).
	/// </summary>
	static class NativeConstants
	{
		internal const int SW_RESTORE = 9;
		internal const int WM_COMMAND = 0x0111;
		internal const int WM_DWMSENDICONICTHUMBNAIL = 0x0323;
		internal const int WM_DWMSENDICONICLIVEPREVIEWBITMAP = 0x0326;
		internal const int THBN_CLICKED = 0x1800;
		internal const int ERROR_SUCCESS = 0;
		internal const int WM_DRAWCLIPBOARD = 0x0308;
		internal const int WM_CHANGECBCHAIN = 0x030D;
	}
}
