/*
 * Read-only contract exposing an integer number and a name.
 */
namespace Vallalia.Workflow
{
	public interface IBereich
	{
		int Nummer { get; }
		string Name { get; }
	}
}
