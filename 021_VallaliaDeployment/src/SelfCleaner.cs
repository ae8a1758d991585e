using System;
using System.Diagnostics;
using System.IO;

namespace Vallalia.Deployment
{
	/// <summary>
	/// Löscht den Verzeichnisbaum, aus dem der laufende Prozess gestartet wurde. Dazu wird
	/// ein batchdatei erstellt und mit einem gesondert gestarteten Prozess ausgeführt.
	/// </summary>
	static class SelfCleaner
	{
		internal static void StartDeleteDirectory(string directoryName)
		{
			try
			{
				var batFileName = Path.Combine(directoryName, "cleanup.cmd");
				Trace.TraceInformation("{0} wird erstellt...", batFileName);
				using (var f = File.CreateText(batFileName))
				{
					f.WriteLine("@echo off");
					// The file is written as UTF-8, so cmd is told to read it as UTF-8.
					f.WriteLine("chcp 65001 >nul");
					// The pause gives the starting process time to exit and release its files
					// before the tree is deleted.
					f.WriteLine("timeout /t 3 /nobreak");
					// Leaving the directory first means the command shell's working directory does
					// not block its removal.
					f.WriteLine("cd ..");
					f.WriteLine("rmdir /s /q \"" + directoryName + "\"");
				}

				var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("COMSPEC"), "/c \"" + batFileName + "\"") { UseShellExecute = false, CreateNoWindow = true };
				Trace.TraceInformation("{0} {1} wird gestartet...", psi.FileName, psi.Arguments);
				Process.Start(psi);
			}
			catch(Exception ex)
			{
				Trace.TraceWarning("Cleanup-Batchfile konnte nicht gestartet werden: {0}", ex);
			}
		}
	}
}
