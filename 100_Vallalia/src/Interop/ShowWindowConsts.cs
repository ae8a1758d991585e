namespace Vallalia.Interop
{
	/// <summary>
	/// Befehle für ShowWindow (SW_*).
	/// </summary>
	static class ShowWindowConsts
	{
		internal const int SW_HIDE = 0;
		internal const int SW_SHOWNORMAL = 1;
		internal const int SW_SHOWMINIMIZED = 2;
		internal const int SW_SHOWMAXIMIZED = 3;
		internal const int SW_SHOWNOACTIVATE = 4;
		internal const int SW_SHOW = 5;
		internal const int SW_MINIMIZE = 6;
		internal const int SW_SHOWMINNOACTIVE = 7;
		internal const int SW_SHOWNA = 8;
		internal const int SW_RESTORE = 9;
	}
}
