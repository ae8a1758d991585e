using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Vallalia.Reflection
{
	/// <summary>
	/// Löst Assemblys, die die Laufzeit nicht selbst findet, aus weiteren Ordnern auf, solange die Instanz lebt
	/// (<see cref="AppDomain.AssemblyResolve"/> der aktuellen Domäne; <see cref="Dispose"/> meldet sich wieder ab).
	/// </summary>
	public sealed class AssemblyResolver : IDisposable
	{
		private readonly List<string> folders = new List<string>();
		private readonly Dictionary<string, Assembly> resolved = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);
		private bool disposed;

		/// <param name="searchApplicationFolder">Den Programmordner (AppDomain-Basisordner) durchsuchen.</param>
		/// <param name="searchVallaliaBinaries">Den Vallalia-Binaries-Ordner der Entwicklungsumgebung durchsuchen, falls vorhanden.</param>
		/// <param name="additionalFolders">Weitere Ordner, in dieser Reihenfolge.</param>
		public AssemblyResolver(bool searchApplicationFolder, bool searchVallaliaBinaries, string[] additionalFolders)
		{
			if (searchApplicationFolder)
			{
				this.AddFolder(AppDomain.CurrentDomain.BaseDirectory);
			}
			if (searchVallaliaBinaries)
			{
				this.AddFolder(Vallalia.Common.OsTools.Io.FileUtils.GetVallaliaBinariesFolder());
			}
			if (additionalFolders != null)
			{
				foreach (string folder in additionalFolders)
				{
					this.AddFolder(folder);
				}
			}
			AppDomain.CurrentDomain.AssemblyResolve += this.OnAssemblyResolve;
		}

		/// <summary>Die durchsuchten Ordner in ihrer Reihenfolge.</summary>
		public IList<string> Folders
		{
			get { return this.folders.AsReadOnly(); }
		}

		private void AddFolder(string folder)
		{
			if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder) && !this.folders.Contains(folder))
			{
				this.folders.Add(folder);
			}
		}

		/// <summary>Sucht die Assembly mit dem angegebenen Namen in den Ordnern; <c>null</c>, wenn keine passt.</summary>
		public Assembly Resolve(string assemblyName)
		{
			var name = new AssemblyName(assemblyName);
			lock (this.resolved)
			{
				Assembly assembly;
				if (this.resolved.TryGetValue(name.Name, out assembly))
				{
					return assembly;
				}
				foreach (string folder in this.folders)
				{
					foreach (string extension in new[] { ".dll", ".exe" })
					{
						string file = System.IO.Path.Combine(folder, name.Name + extension);
						if (!File.Exists(file))
						{
							continue;
						}
						AssemblyName found = AssemblyName.GetAssemblyName(file);
						// A strong-named request only accepts the same public key token.
						byte[] wanted = name.GetPublicKeyToken();
						if (wanted != null && wanted.Length > 0 && Convert.ToBase64String(wanted) != Convert.ToBase64String(found.GetPublicKeyToken() ?? new byte[0]))
						{
							continue;
						}
						assembly = Assembly.LoadFrom(file);
						this.resolved[name.Name] = assembly;
						return assembly;
					}
				}
				return null;
			}
		}

		private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			return this.Resolve(args.Name);
		}

		public void Dispose()
		{
			if (!this.disposed)
			{
				this.disposed = true;
				AppDomain.CurrentDomain.AssemblyResolve -= this.OnAssemblyResolve;
			}
		}
	}
}
