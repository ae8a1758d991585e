using System;

namespace Vallalia.Environments.Builders;

public abstract class VallaliaBuilderConfigurationBase : IVallaliaBuilderConfiguration
{
    public bool IgnoreUiConfigurations { get; set; }

    public ProcessDpiAwareness ProcessDpiAwareness { get; set; } = ProcessDpiAwareness.SystemAware;

    public Action<Exception>? ConfigureDefaultExceptionDialog { get; set; }
}
