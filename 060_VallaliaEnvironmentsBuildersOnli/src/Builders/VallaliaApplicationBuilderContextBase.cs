using System;
using System.IO;
using System.Reflection;

namespace Vallalia.Environments.Builders;

public abstract class VallaliaApplicationBuilderContextBase<TConfig> : IVallaliaApplicationBuilderContext
    where TConfig : IVallaliaBuilderConfiguration
{
    protected VallaliaApplicationBuilderContextBase(TConfig builderConfig)
    {
        if (builderConfig == null) throw new ArgumentNullException(nameof(builderConfig));
        BuilderConfiguration = builderConfig;

        // The program's file name without extension, e.g. "Vallalia.FibuClient".
        var entry = Assembly.GetEntryAssembly();
        ApplicationName = entry != null
            ? Path.GetFileNameWithoutExtension(entry.Location)
            : AppDomain.CurrentDomain.FriendlyName;
    }

    public TConfig BuilderConfiguration { get; }

    IVallaliaBuilderConfiguration IVallaliaApplicationBuilderContext.BuilderConfiguration => BuilderConfiguration;

    public string ApplicationName { get; set; }
}
