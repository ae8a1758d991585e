namespace Vallalia.Core.UI.Commands
{
	/// <summary>
	/// A command whose parameter is of type <typeparamref name="T"/>.
	/// </summary>
	public interface IDelegateCommand<in T> : IDelegateCommand
	{
	}
}
