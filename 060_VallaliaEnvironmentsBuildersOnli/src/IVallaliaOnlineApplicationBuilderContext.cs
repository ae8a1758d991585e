/*
 * Extends the general builder context with the online configuration and the ASP environment that
 * Run checks for completeness.
 */
using Vallalia.Applications;
using Vallalia.Web;

namespace Vallalia.Environments.Builders.Online;


/// <summary>
/// C# (Online) Application-BuilderContext
/// </summary>
public interface IVallaliaOnlineApplicationBuilderContext : IVallaliaApplicationBuilderContext
{
    IVallaliaOnlineBuilderConfiguration BuilderConfiguration { get; }
    AspEnvironment AspEnvironment { get; }
}
