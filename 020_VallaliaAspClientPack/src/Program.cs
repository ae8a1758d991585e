/*
 * Writes three binaries embedded as resources into the entry assembly's directory, or deletes them
 * again, as chosen by the first command-line argument. Unpack stops the whole process with exit
 * code 1 on any failure. Delete tries each file on its own and only traces errors, so the process
 * ends normally either way.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Vallalia.AspClient.Pack.Properties;

namespace Vallalia.AspClient.Pack
{
	class Program
	{
		#region memebers

		private const string SqlLite = "SQLite.Interopx64.dll";
		private const string LibMuPdf = "libmupdfx64.dll";
		private const string FilterReader = "x64FilterReader.exe";

		#endregion

		#region private methods

		/// <summary>
		/// Startpunkt der Anwendung. Auswerten der Eigabeparameter. Gültige Werte: unpack, delete
		/// </summary>
		static void Main(string[] args)
		{
			// Only the first argument is read, and a missing one means "unpack".
			var action = args.Length > 0 ? args[0] : "unpack";

			switch (action)
			{
				case "unpack":
					Unpack();
					break;
				case "delete":
					Delete();
					break;
				default:
					break;
			}

		}

		private static void Unpack()
		{
			try
			{
				var path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
				if (path == null)
				{
					Trace.TraceError("Das ermitteln eines Verzeichnis durch 'Assembly.GetEntryAssembly().Location' schlug fehl. Operation Unpack abgebrochen.");
					return;
				}

				// Existing files with these names are overwritten.
				File.WriteAllBytes(Path.Combine(path, SqlLite), Resources.SQLite_Interopx64);
				File.WriteAllBytes(Path.Combine(path, LibMuPdf), Resources.libmupdfx64);
				File.WriteAllBytes(Path.Combine(path, FilterReader), Resources.x64FilterReader);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Das entpacken aus der Ressource schlug fehl.");
				Trace.TraceError(ex.ToString());
				// Files already written before the error stay on disk.
				Environment.Exit(1);
			}

		}

		private static void Delete()
		{
			var path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
			if (String.IsNullOrEmpty(path))
			{
				Trace.TraceError("Das ermitteln eines Verzeichnis durch 'Assembly.GetEntryAssembly().Location' schlug fehl. Operation Delete abgebrochen.");
				return;
			}

			// Each file has its own try so one failure does not stop the others; File.Delete does
			// not throw for a file that does not exist.
			try
			{
				File.Delete(Path.Combine(path, SqlLite));
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}

			try
			{
				File.Delete(Path.Combine(path, LibMuPdf));
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}

			try
			{
				File.Delete(Path.Combine(path, FilterReader));
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}

		}

		#endregion
	}
}
