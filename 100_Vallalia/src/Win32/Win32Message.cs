namespace Vallalia.Win32
{
	/// <summary>
	/// Window messages sent between the programs.
	/// </summary>
	public enum Win32Message
	{
		WM_COPYDATA = 0x004A,
	}
}
