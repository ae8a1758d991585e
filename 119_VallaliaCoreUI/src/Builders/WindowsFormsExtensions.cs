/*
 * Sets up Windows Forms once per process and runs a form as the application's message loop,
 * keeping any WPF Application from shutting itself down meanwhile.
 */
using System;
using System.Threading;
using Vallalia.Environments;
using Vallalia.Environments.Builders;
using System.Security.Permissions;
using System.Windows;
using SWF = System.Windows.Forms;

namespace Vallalia.Core.UI.Builders
{
	public static class WindowsFormsExtensions
	{
		private static bool __useWinFormsInitialized;

		public static void ConfigureWinForms(this IVallaliaApplicationBuilder builder)
		{
			if (builder == null) throw new ArgumentNullException(nameof(builder));
			if (builder.Configuration.IgnoreUiConfigurations) throw new InvalidOperationException($"{nameof(builder.Configuration.IgnoreUiConfigurations)} darf nicht true sein, wenn {nameof(ConfigureWinForms)} aufgerufen wird.");
			// The static flag turns repeated calls into no-ops, so the defaults and the exception
			// handler are set only once.
			if (__useWinFormsInitialized) return;
			__useWinFormsInitialized = true;

			SWF.Application.EnableVisualStyles();
			SWF.Application.SetCompatibleTextRenderingDefault(false);
			SWF.Application.ThreadException += ApplicationOnThreadException;
		}

		public static int RunAsForm(this IVallaliaEnvironment environment, Func<SWF.Form> funcGetStartWindow)
		{
			if (funcGetStartWindow == null) throw new ArgumentNullException(nameof(funcGetStartWindow));

			// With explicit shutdown, closing WPF windows does not end the WPF Application while
			// the form loop runs.
			if (Application.Current != null) 
				Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
			SWF.Application.Run(funcGetStartWindow());
			// Always 0; no exit code from the form loop is passed through.
			return 0;
		}

		private static void ApplicationOnThreadException(object sender, ThreadExceptionEventArgs args)
		{
			args.Exception.LogUnhandledException(nameof(ApplicationOnThreadException));
		}
	}
}
