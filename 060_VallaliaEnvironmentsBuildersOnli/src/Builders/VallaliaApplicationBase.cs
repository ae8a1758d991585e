using System;

namespace Vallalia.Environments.Builders;

/// <summary>
/// An application made by a builder: <see cref="Configure"/> finishes the setup, <see cref="Run"/>
/// starts it and returns the exit code.
/// </summary>
public abstract class VallaliaApplicationBase<TApp, TBuilder, TContext>
    where TApp : VallaliaApplicationBase<TApp, TBuilder, TContext>
    where TBuilder : IVallaliaApplicationBuilder
    where TContext : IVallaliaApplicationBuilderContext
{
    protected VallaliaApplicationBase(TBuilder builder)
    {
        if (builder == null) throw new ArgumentNullException(nameof(builder));
        Builder = builder;
    }

    public TBuilder Builder { get; }

    /// <summary>
    /// The command line the application was started with.
    /// </summary>
    public string[] Arguments { get; private set; } = Array.Empty<string>();

    public abstract TApp Configure(Action<TBuilder, TContext>? actionConfig);

    public abstract int Run(Func<IVallaliaEnvironment, IServiceProvider, int> funcRun);

    /// <summary>
    /// Keeps the command line for the application.
    /// </summary>
    protected void InitializeAppDefaults(TContext context, string[] args)
    {
        if (context == null) throw new ArgumentNullException(nameof(context));
        Arguments = args ?? Array.Empty<string>();
    }
}
