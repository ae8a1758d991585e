namespace Vallalia.Interop
{
	/// <summary>
	/// Keeps track of the non-modal modules that a window started.
	/// </summary>
	public interface INonModalAppManager
	{
		void AddNonModalApp(INonModalApp interopInstance, string progName);
	}
}
