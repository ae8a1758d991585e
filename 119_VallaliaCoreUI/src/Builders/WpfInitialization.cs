using System;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Vallalia.Core.UI.Validations.Entities;
using Vallalia.Core.UI.Validations.Services;

namespace Vallalia.Core.UI.Builders
{
	/// <summary>
	/// Sets up the WPF layer: which resource set the controls use, and the services the view models
	/// take from the environment (validation, and what the <see cref="IIoCService"/> implementations
	/// of the loaded Vallalia assemblies register).
	/// </summary>
	public sealed class WpfInitialization
	{
		/// <summary>
		/// The resource set chosen by <see cref="LoadWpfResources"/>.
		/// </summary>
		public VallaliaCoreUiResourcesType ResourcesType { get; private set; }

		public void LoadWpfResources(VallaliaCoreUiResourcesType resourcesType)
		{
			ResourcesType = resourcesType;
		}

		public void LoadIocAndRegisterServices(IServiceCollection collection)
		{
			if (collection == null) throw new ArgumentNullException(nameof(collection));

			collection.AddSingleton<IEntityValidationDictionary, EntityValidationDictionary>();
			collection.AddSingleton<IWarningValidationDictionary, WarningValidationDictionary>();
			collection.AddTransient<IFieldValidationService, FieldValidationService>();
			collection.AddSingleton<Func<object, IEntityValidationService>>(provider =>
				dataContext => new EntityValidationService(provider.GetRequiredService<IEntityValidationDictionary>(), dataContext));
			collection.AddSingleton<Func<object, IWarningValidationService>>(provider =>
				dataContext => new WarningValidationService(provider.GetRequiredService<IWarningValidationDictionary>(), dataContext));
			collection.AddSingleton<Func<IFieldValidationService, Func<object, IEntityValidationService>, Func<object, IWarningValidationService>, object, IValidationService>>(
				(field, entity, warning, dataContext) => new ValidationService(field, entity, warning, dataContext));

			foreach (var service in AppDomain.CurrentDomain.GetAssemblies().Where(IsVallaliaAssembly).SelectMany(GetIoCServices))
			{
				service.RegisterDefaultServices(collection);
			}
		}

		private static bool IsVallaliaAssembly(Assembly assembly)
		{
			var name = assembly.GetName().Name;
			return name == "Vallalia" || name.StartsWith("Vallalia.", StringComparison.OrdinalIgnoreCase);
		}

		private static System.Collections.Generic.IEnumerable<IIoCService> GetIoCServices(Assembly assembly)
		{
			Type[] types;
			try
			{
				types = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				types = ex.Types.Where(x => x != null).ToArray();
			}

			return types
				.Where(IsIoCService)
				.Select(x => (IIoCService)Activator.CreateInstance(x));
		}

		private static bool IsIoCService(Type type)
		{
			try
			{
				return type.IsClass && !type.IsAbstract && typeof(IIoCService).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
			}
			catch (Exception ex) when (ex is TypeLoadException or System.IO.FileNotFoundException)
			{
				// A type whose fields need an assembly that is not there is no service of this kind.
				return false;
			}
		}
	}
}
