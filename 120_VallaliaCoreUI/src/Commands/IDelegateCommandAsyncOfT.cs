namespace Vallalia.Core.UI.Commands
{
	/// <summary>
	/// An asynchronous command whose parameter is of type <typeparamref name="T"/>.
	/// </summary>
	public interface IDelegateCommandAsync<in T> : IDelegateCommandAsync, IDelegateCommand<T>
	{
	}
}
