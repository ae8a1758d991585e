/*
 * Extension methods that set up a WPF user interface on a Vallalia application builder and then
 * start its main window. ConfigureCoreUi has to run first. It obtains or creates the WPF
 * Application, logs unhandled dispatcher exceptions, and gathers XAML resources from "Vallalia."
 * assemblies into a CoreUiBuilderContext. It also registers the dialog service and the WPF
 * initialization as services. RunAsWindow relies on Application.Current already existing and hands
 * control to the WPF message loop.
 */
using System;
using System.Reflection;
using Vallalia.Core.UI.Controls.Dialogs;
using Vallalia.Core.UI.Dialogs;
using Vallalia.Environments;
using Vallalia.Environments.Builders;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Threading;

namespace Vallalia.Core.UI.Builders
{
	public static class CoreUiBuilderExtensions
	{
		public static void ConfigureCoreUi(this IVallaliaApplicationBuilder builder, Action<CoreUiBuilderContext> action = null, VallaliaCoreUiResourcesType resourcesType = VallaliaCoreUiResourcesType.Default)
		{
			if (builder == null) throw new ArgumentNullException(nameof(builder));
			if (builder.Configuration.IgnoreUiConfigurations) throw new InvalidOperationException($"{nameof(builder.Configuration.IgnoreUiConfigurations)} darf nicht true sein, wenn {nameof(ConfigureCoreUi)} aufgerufen wird.");

			// WPF allows only one Application per AppDomain, so an existing instance is reused;
			// creating one here is what lets RunAsWindow find Application.Current later.
			var application = Application.Current ?? new Application();

			// The handler only logs and leaves args.Handled unset, so WPF still treats the
			// exception as unhandled.
			application.DispatcherUnhandledException += (_, args) =>
			{
				if (args.Exception == null) return;

				args.Exception.LogUnhandledException(nameof(Application.DispatcherUnhandledException));
			};

			var wpfInit = new WpfInitialization();
			wpfInit.LoadWpfResources(resourcesType);

			var coreUiBuilderContext = new CoreUiBuilderContext(application);

			// Resources are gathered before the caller's action runs, so the action sees every
			// provider from assemblies loaded so far.
			ResolveResources(coreUiBuilderContext);

			action?.Invoke(coreUiBuilderContext);

			builder.ConfigureDefaultExceptionDialog(exception =>
			{
				// The service is resolved when an exception is reported, not now; if none is
				// registered, no dialog appears.
				var dialogService = VallaliaEnvironment.GetService<IVallaliaDialogService>();
				dialogService?.ShowDialogVallaliaException(exception, "Fehlerbericht");
			});

			// Runs when services are built; the captured wpfInit is the same instance whose
			// resources were loaded above.
			builder.ConfigureServices<IVallaliaApplicationBuilderContext>((_, collection) =>
			{
				collection.AddSingleton(wpfInit);
				wpfInit.LoadIocAndRegisterServices(collection);
				collection.AddSingleton<IVallaliaDialogService, VallaliaDialogService>();
			});
		}

		/// <summary>
		///     Erstellt eine <see cref="Window" /> als HauptFenster.
		/// </summary>
		/// <param name="environment">Environment for which this command applies.</param>
		public static int RunAsWindow(this IVallaliaEnvironment environment, Func<Window> funcGetStartWindow)
		{
			if (funcGetStartWindow == null) throw new ArgumentNullException(nameof(funcGetStartWindow));
			if (Application.Current == null) throw new InvalidOperationException($"{nameof(System)}.{nameof(System.Windows)}.{nameof(Application)}.Current muss initialisiert sein");

			var mainWindow = funcGetStartWindow();
			if (mainWindow == null) throw new ArgumentException($"{nameof(funcGetStartWindow)} muss zwingend eine Instanz liefern.", nameof(funcGetStartWindow));

			// A different earlier main window is closed; passing the current main window keeps it
			// open.
			if (Application.Current.MainWindow != mainWindow) Application.Current.MainWindow?.Close();

			mainWindow.Show();
			mainWindow.Activate();

			// Closing this window ends the application; Run blocks until then and returns the exit
			// code.
			Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
			return Application.Current.Run(mainWindow);
		}

		private static void ResolveResources(CoreUiBuilderContext context)
		{
			// Subscribing before the scan means later loaded assemblies are scanned too; one
			// loaded between these two steps can be scanned twice, and every call adds another
			// handler that is never removed.
			AppDomain.CurrentDomain.AssemblyLoad += (_, args) =>
			{
				ResolveResourcesByAssembly(context, args.LoadedAssembly);
			};

			var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

			foreach (var assembly in loadedAssemblies)
			{
				ResolveResourcesByAssembly(context, assembly);
			}
		}

		private static void ResolveResourcesByAssembly(CoreUiBuilderContext context, Assembly assembly)
		{
			// Only assemblies whose full name starts with "Vallalia." (any case) are scanned; all
			// others are skipped at low cost.
			if (!assembly.FullName.StartsWith("Vallalia.", StringComparison.OrdinalIgnoreCase)) return;

			var logger = VallaliaEnvironment.CreateLogger(typeof(CoreUiBuilder));
			logger.LogTrace("{0}: Resolving Assembly {1}", nameof(ResolveResourcesByAssembly), assembly.FullName);

			// GetInterfaces includes inherited interfaces, so subclasses of a provider are picked
			// up as well.
			var types = assembly.GetTypes()
				.Where(x => x.IsClass && !x.IsAbstract)
				.Where(x => x.GetInterfaces().Any(y => y == typeof(IXamlResourceProvider)));
			foreach (var type in types)
			{
				// Only a public parameterless constructor is found; a missing one throws, and
				// inside the AssemblyLoad handler that exception reaches the code that loaded the
				// assembly.
				var constructor = type.GetConstructor(Type.EmptyTypes);
				if (constructor == null) throw new InvalidOperationException($"Implementierungen von {nameof(IXamlResourceProvider)} müssen zwingend einen parameterlosen Konstruktor haben!");
				if (!(Activator.CreateInstance(type.Assembly.FullName, type.FullName).Unwrap() is IXamlResourceProvider provider)) throw new InvalidOperationException($"Es konnte keine Instanz von {type.FullName} erzeugt werden.");

				logger.LogTrace("{0}: Registering Resources -> {1}", nameof(ResolveResourcesByAssembly), provider.GetType().FullName);

				foreach (var xamlResource in provider.GetXamlResources())
				{
					context.AddResource(xamlResource);
				}
			}
		}
	}
}
