namespace Vallalia.Interop
{
	/// <summary>
	/// Antworten auf WM_MOUSEACTIVATE (user32).
	/// </summary>
	internal static partial class NativeMethods
	{
		internal const int MA_ACTIVATE = 1;
		internal const int MA_ACTIVATEANDEAT = 2;
	}
}
