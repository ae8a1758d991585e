/*
 * Finds assemblies beside the application and, inside them, concrete classes that implement a
 * given interface T, optionally creating one instance of each. Lookups by path load the file and
 * hand the Assembly to GetTypesFromAssembly(Assembly, filter), which does the actual matching; the
 * instance methods sit on top of the type methods. Apart from argument checks and the rule that T
 * must be an interface, a failure for a single file, assembly or type is written to the console or
 * trace and skipped. Callers therefore get whatever could be found, possibly an empty list, rather
 * than an exception.
 */
namespace Vallalia.Reflection
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Reflection;

	public static class AssemblyHelper
	{
		/// <summary>
		/// Searches only the top level of the base directory with the given pattern, for example
		/// "*.dll"; each file that fails to load is traced and left out.
		/// </summary>
		public static IEnumerable<Assembly> GetAssemblies(String filePattern)
		{
			if (filePattern == null) throw new ArgumentNullException(nameof(filePattern));
			if (String.IsNullOrWhiteSpace(filePattern)) throw new ArgumentException("Kein gültiges Muster zur Filterung der Assemblies übergeben.", nameof(filePattern));
			String path = AppDomain.CurrentDomain.BaseDirectory;
			List<Assembly> res = new List<Assembly>();
			Trace.TraceInformation("AssemblyHelper.GetAssemblies: SearchPath: " + path);
			foreach (String assemblyFile in Directory.GetFiles(path, filePattern, SearchOption.TopDirectoryOnly))
			{
				try
				{
					res.Add(Assembly.LoadFile(assemblyFile));
				}
				catch (Exception ex)
				{
					Trace.TraceError("AssemblyHelper.GetAssemblies: {0}\n{1}", ex.Message, ex.StackTrace);
				}
			}

			return res;
		}

		/// <summary>
		/// Scans every vallalia*.dll below the base directory via GetTypesFromAssemblies and
		/// creates each matching type through its parameterless constructor; a type whose
		/// constructor throws is logged and skipped, and the rest are still returned.
		/// </summary>
		public static IEnumerable<T> GetTypeCreatedInstancesFromAssemblies<T>(Func<Type, Boolean> filter = null)
		{
			if (typeof(T).IsInterface == false) throw new ArgumentException("Der generische Typ muss zwingend ein Interface sein.");
			List<T> res = new List<T>();
			foreach (var type in GetTypesFromAssemblies<T>(filter))
			{
				try
				{
					// Creates the instance directly from the type found, so the assembly it was
					// loaded from is used.
					T instance = (T)Activator.CreateInstance(type);
					if (instance == null) continue;
					Console.WriteLine("AssemblyHelper.GetTypeCreatedInstancesFromAssemblies: Registrierte Instanz: {0}", instance.GetType().Name);
					res.Add(instance);
				}
				catch (Exception ex)
				{
					Console.WriteLine("AssemblyHelper.GetTypeCreatedInstancesFromAssemblies: {0}\n{1}", ex.Message, ex.StackTrace);
				}
			}

			return res;
		}

		/// <summary>
		/// Same as the parameterless overload but over the given assemblies; an assembly that fails
		/// is logged and contributes nothing.
		/// </summary>
		public static IEnumerable<T> GetTypeCreatedInstancesFromAssemblies<T>(IEnumerable<Assembly> assemblies, Func<Type, Boolean> filter = null)
		{
			if (typeof(T).IsInterface == false) throw new ArgumentException("Der generische Typ muss zwingend ein Interface sein.");
			List<T> res = new List<T>();
			foreach (Assembly assembly in assemblies)
			{
				try
				{
					IEnumerable<T> types = AssemblyHelper.GetTypeCreatedInstancesFromAssembly<T>(assembly, filter);
					res.AddRange(types);
				}
				catch (Exception ex)
				{
					Console.WriteLine("AssemblyHelper.GetTypeCreatedInstancesFromAssemblies: {0}\n{1}", ex.Message, ex.StackTrace);
				}
			}

			return res;
		}

		public static IEnumerable<T> GetTypeCreatedInstancesFromAssembly<T>(Assembly assembly, Func<Type, Boolean> filter = null)
		{
			if (typeof(T).IsInterface == false) throw new ArgumentException("Der generische Typ muss zwingend ein Interface sein.");
			List<T> res = new List<T>();
			foreach (var type in GetTypesFromAssembly<T>(assembly, filter))
			{
				try
				{
					T instance = (T)Activator.CreateInstance(type);
					if (instance == null) continue;
					Console.WriteLine("AssemblyHelper.GetTypeCreatedInstancesFromAssembly: Registrierte Instanz: {0}", instance.GetType().Name);
					res.Add(instance);
				}
				catch (Exception ex)
				{
					Console.WriteLine("AssemblyHelper.GetTypeCreatedInstancesFromAssembly: {0}\n{1}", ex.Message, ex.StackTrace);
				}
			}

			return res;
		}

		public static IEnumerable<Type> GetTypesFromAssemblies<T>(Func<Type, Boolean> filter = null)
		{
			if (typeof(T).IsInterface == false) throw new ArgumentException("Der generische Typ muss zwingend ein Interface sein.");
			// A null filter is replaced by the compiled PredicateBuilder.True predicate, so only
			// the checks in GetTypesFromAssembly(Assembly) decide which types are kept.
			if (filter == null)
				filter = Linq.PredicateBuilder.True<Type>().Compile();
			List<Type> res = new List<Type>();
			// Unlike GetAssemblies this includes subdirectories, and only matches files named with
			// the vallalia prefix.
			string[] assemblies = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "vallalia*.dll", SearchOption.AllDirectories);
			foreach (string assemblyPath in assemblies)
			{
				try
				{
					IEnumerable<Type> types = AssemblyHelper.GetTypesFromAssembly<T>(assemblyPath, filter);
					res.AddRange(types);
				}
				catch (FileLoadException fex)
				{
					Console.WriteLine("AssemblyHelper.GetTypesFromAssemblies: AssemblyPath: {0} -> {1}\n{2}", assemblyPath, fex.Message, fex.StackTrace);
				}
				catch (BadImageFormatException)
				{
				}
				catch (ReflectionTypeLoadException rtlex)
				{
					Console.WriteLine("AssemblyHelper.GetTypesFromAssemblies: AssemblyPath: {0} -> {1}\n{2}", assemblyPath, rtlex.Message, rtlex.StackTrace);
				}
				catch (Exception ex)
				{
					Console.WriteLine("AssemblyHelper.GetTypesFromAssemblies: AssemblyPath: {0} -> {1}\n{2}", assemblyPath, ex.Message, ex.StackTrace);
				}
			}

			return res;
		}

		public static IEnumerable<Type> GetTypesFromAssemblies<T>(IEnumerable<Assembly> assemblies, Func<Type, Boolean> filter = null)
		{
			if (typeof(T).IsInterface == false) throw new ArgumentException("Der generische Typ muss zwingend ein Interface sein.");
			if (filter == null)
				filter = Linq.PredicateBuilder.True<Type>().Compile();
			List<Type> res = new List<Type>();
			foreach (Assembly assembly in assemblies)
			{
				try
				{
					IEnumerable<Type> types = AssemblyHelper.GetTypesFromAssembly<T>(assembly, filter);
					res.AddRange(types);
				}
				catch (Exception ex)
				{
					Console.WriteLine("AssemblyHelper.GetTypesFromAssemblies: Assembly: {0} -> {1}\n{2}", assembly.FullName, ex.Message, ex.StackTrace);
				}
			}

			return res;
		}

		/// <summary>
		/// Loads the file with Assembly.LoadFile and delegates; any load failure, including a file
		/// that is not a managed assembly (BadImageFormatException, skipped without a log entry),
		/// yields an empty list instead of an exception.
		/// </summary>
		public static IEnumerable<Type> GetTypesFromAssembly<T>(String path, Func<Type, Boolean> filter = null)
		{
			if (typeof(T).IsInterface == false) throw new ArgumentException("Der generische Typ muss zwingend ein Interface sein.");
			if (filter == null)
				filter = Linq.PredicateBuilder.True<Type>().Compile();
			try
			{
				Assembly assembly;
				assembly = Assembly.LoadFile(path);
				return AssemblyHelper.GetTypesFromAssembly<T>(assembly, filter);
			}
			catch (FileLoadException fex)
			{
				Console.WriteLine("AssemblyHelper.GetTypesFromAssembly: AssemblyPath: {0} -> {1}\n{2}", path, fex.Message, fex.StackTrace);
			}
			catch (BadImageFormatException)
			{
			}
			catch (ReflectionTypeLoadException rtlex)
			{
				Console.WriteLine("AssemblyHelper.GetTypesFromAssembly: AssemblyPath: {0} -> {1}\n{2}", path, rtlex.Message, rtlex.StackTrace);
			}
			catch (Exception ex)
			{
				Console.WriteLine("AssemblyHelper.GetTypesFromAssembly: AssemblyPath: {0} -> {1}\n{2}", path, ex.Message, ex.StackTrace);
			}

			return new List<Type>();
		}

		public static IEnumerable<Type> GetTypesFromAssembly<T>(Assembly assembly, Func<Type, Boolean> filter = null)
		{
			if (typeof(T).IsInterface == false) throw new ArgumentException("Der generische Typ muss zwingend ein Interface sein.");
			if (filter == null)
				filter = Linq.PredicateBuilder.True<Type>().Compile();
			List<Type> res = new List<Type>();
			// Matching uses the interface's simple name through GetInterface, not type identity,
			// so the interface is found even when the scanned assembly sees a different loaded
			// copy of it, as can happen with assemblies loaded through LoadFile.
			String interfaceName = typeof(T).Name;
			try
			{
				Type[] assemblyTypes;
				Console.WriteLine("AssemblyHelper.GetTypesFromAssembly: Assembly: " + assembly.FullName);
				// GetTypes throws ReflectionTypeLoadException when any type in the assembly cannot
				// be loaded; the catch below then returns an empty list for the whole assembly,
				// not just the loadable types.
				assemblyTypes = assembly.GetTypes();
				// The caller filter runs first. Then only non-abstract classes with a public
				// parameterless constructor that implement the interface are kept, so an abstract
				// base, or a class whose only constructor takes an Int32, is left out even if the
				// filter accepts it.
				List<Type> interfaceTypes = assemblyTypes
					.Where(filter)
					.Where(t => t != null && t.IsClass && t.IsAbstract == false && t.GetInterface(interfaceName) != null && t.GetConstructor(Type.EmptyTypes) != null)
					.ToList();
				res.AddRange(interfaceTypes);
			}
			catch (Exception ex)
			{
				Console.WriteLine("AssemblyHelper.GetTypesFromAssembly: Assembly: {0} -> {1}\n{2}", assembly.FullName, ex.Message, ex.StackTrace);
			}

			return res;
		}
	}
}
