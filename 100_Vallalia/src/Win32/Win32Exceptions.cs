namespace Vallalia.Win32
{
	/// <summary>
	/// Win32 error codes the callers compare Marshal.GetLastWin32Error with.
	/// </summary>
	public enum Win32Exceptions
	{
		ERROR_SUCCESS = 0,
		ERROR_TIMEOUT = 1460,
	}
}
