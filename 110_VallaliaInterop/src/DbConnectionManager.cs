using System;
using System.Diagnostics;
using System.Reflection;

namespace Vallalia.Interop
{
	/// <summary>
	/// Eine Hilfsklasse, welche einen OleDbPool des Vallalia.Connector schließen kann.
	/// Da die Klasse nicht fest an Vallalia.Connector gebunden ist, wird die Methode zum Schließen erst beim Laden der Assembly ermittelt.
	/// </summary>
	internal sealed class DbConnectionManager : IDisposable
	{
		private Action<bool> releasePool;

		/// <summary>
		/// Erstellt eine neue Instanz der DbConnectionManager Klasse.
		/// </summary>
		internal DbConnectionManager()
		{
			AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(OnAssemblyLoad);
		}

		private void OnAssemblyLoad(object sender, AssemblyLoadEventArgs args)
		{
			if (args.LoadedAssembly.ReflectionOnly)
				return;

			if (args.LoadedAssembly.FullName == "Vallalia.Connector, Version=1.0.0.0, Culture=neutral, PublicKeyToken=096a1cc959974f57")
			{
				// Im VallaliaConnectionPool kann der OleDbPool gelöscht werden (ohne Authentifizierungs-Connections)
				Type VallaliaConnectionPool = args.LoadedAssembly.GetType("Vallalia.Data.VallaliaConnectionPool", false);
				if (VallaliaConnectionPool == null)
				{
					Trace.TraceError("Unbekannte Version von Vallalia.Connector.dll.");
					return;
				}

				var releasePoolInfo = VallaliaConnectionPool.GetMethod("ReleaseOleDbPool", new[] { typeof(bool) });
				if (releasePoolInfo == null)
				{
					Trace.TraceError("Unbekannte Version von Vallalia.Connector.dll. OleDbPool kann nicht geschlosen werden.");
					return;
				}
				releasePool = (Action<bool>)releasePoolInfo.CreateDelegate(typeof(Action<bool>));
			}
		}

		/// <summary>
		/// Schließt die freien Verbindungen.
		/// </summary>
		public void Dispose()
		{
			try
			{
				releasePool?.Invoke(true);
			}
			catch (Exception ex)
			{
				Trace.TraceError("Fehler beim Schließen des OleDbPools: {0}", ex);
			}
		}
	}
}
