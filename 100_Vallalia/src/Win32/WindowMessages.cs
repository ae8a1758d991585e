namespace Vallalia.Win32
{
	/// <summary>
	/// Window message numbers, as the int the message functions take.
	/// </summary>
	public static class WindowMessages
	{
		public const int WM_COPYDATA = (int)Win32Message.WM_COPYDATA;
	}
}
