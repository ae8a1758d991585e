namespace Vallalia.Environments.Builders;

/// <summary>
/// What the steps of an application builder share.
/// </summary>
public interface IVallaliaApplicationBuilderContext
{
    IVallaliaBuilderConfiguration BuilderConfiguration { get; }

    /// <summary>
    /// The name of the program, for its log folder and the like.
    /// </summary>
    string ApplicationName { get; }
}
