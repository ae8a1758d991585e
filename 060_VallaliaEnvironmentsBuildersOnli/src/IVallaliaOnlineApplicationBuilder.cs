using Vallalia.Environments.Builders;

namespace Vallalia.Environments.Builders.Online;

/// <summary>
/// C# (Online) Application-Builder
/// </summary>
public interface IVallaliaOnlineApplicationBuilder : IVallaliaApplicationBuilder
{
}
