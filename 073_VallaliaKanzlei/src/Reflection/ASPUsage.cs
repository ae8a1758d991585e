namespace Vallalia.Kanzlei.Reflection
{
	/// <summary>
	/// Whether a document container is offered in hosted (ASP) mode and which licence decides it there:
	/// the client's (Mandant), the office's (Kanzlei), both, or either (Any). _None/Disabled: not in hosted mode.
	/// </summary>
	public enum ASPUsage
	{
		_None = 0,
		Disabled = _None,
		Mandant = 1,
		Kanzlei = 2,
		Both = 3,
		Any = 4,
	}
}
