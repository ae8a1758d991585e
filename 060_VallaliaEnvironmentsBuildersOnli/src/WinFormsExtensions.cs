/*
 * Adds a builder extension that sets the default exception dialog to Common.ExceptionHandler.Show.
 */
using Vallalia.Environments.Builders;

namespace Vallalia.Environments.Builders.Online;

public static class WinFormsExtensions
{
    public static void RegisterSystemExceptionDialog(this IVallaliaApplicationBuilder builder) => 
        builder.ConfigureDefaultExceptionDialog(e => Common.ExceptionHandler.Show(e));

}
