namespace Vallalia.Environments;

/// <summary>
/// An event that the environment's dispatcher hands to every listener of its type.
/// </summary>
public interface IApplicationEvent
{
}
