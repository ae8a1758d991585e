using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Vallalia.Common.OsTools.Io;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.IO
{
	/// <summary>
	/// Datei- und Pfadhelfer des Projekts neben <see cref="System.IO.Path"/>.
	/// </summary>
	public static class Path
	{
		/// <summary>
		/// Liefert einen Dateinamen im Ordner <paramref name="directory"/>, der noch nicht existiert:
		/// „name.ext“, sonst „name_1.ext“, „name_2.ext“ usw. Die Datei wird nicht angelegt.
		/// </summary>
		/// <param name="directory">Der Ordner; wird angelegt, falls er fehlt.</param>
		/// <param name="fileName">Der gewünschte Name ohne Erweiterung; ungültige Zeichen werden ersetzt.</param>
		/// <param name="extension">Die Erweiterung mit oder ohne Punkt; kann <c>null</c> oder leer sein.</param>
		public static string CreateTempFileName(string directory, string fileName, string extension)
		{
			if (string.IsNullOrEmpty(directory))
			{
				directory = System.IO.Path.GetTempPath();
			}
			Directory.CreateDirectory(directory);

			string name = FilterFileName(fileName);
			if (string.IsNullOrEmpty(name))
			{
				name = "tmp";
			}
			string ext = string.IsNullOrEmpty(extension) ? string.Empty
				: (extension.StartsWith(".") ? extension : "." + extension);

			string candidate = System.IO.Path.Combine(directory, name + ext);
			for (int i = 1; File.Exists(candidate) || Directory.Exists(candidate); i++)
			{
				candidate = System.IO.Path.Combine(directory, name + "_" + i + ext);
			}
			return candidate;
		}

		/// <summary>
		/// Ersetzt die in Dateinamen ungültigen Zeichen (auch „\“, „/“ und „:“) durch „_“.
		/// </summary>
		public static string FilterFileName(string fileName)
		{
			return FilterFileName(fileName, false);
		}

		/// <summary>
		/// Filtert die in Dateinamen ungültigen Zeichen (auch „\“, „/“ und „:“): mit <paramref name="remove"/>
		/// werden sie entfernt, sonst durch „_“ ersetzt.
		/// </summary>
		public static string FilterFileName(string fileName, bool remove)
		{
			if (fileName == null)
			{
				return null;
			}
			var invalid = System.IO.Path.GetInvalidFileNameChars();
			var result = new StringBuilder(fileName.Length);
			foreach (char c in fileName)
			{
				if (Array.IndexOf(invalid, c) >= 0 || c == '\\' || c == '/' || c == ':')
				{
					if (!remove) result.Append('_');
				}
				else
				{
					result.Append(c);
				}
			}
			return result.ToString();
		}

		/// <summary>Löscht die Datei, ohne eine Ausnahme auszulösen.</summary>
		/// <returns>true, wenn die Datei danach nicht mehr existiert.</returns>
		public static bool TryDeleteFile(string fileName)
		{
			return TryDeleteFile(fileName, false);
		}

		/// <summary>Löscht die Datei, ohne eine Ausnahme auszulösen.</summary>
		/// <param name="fileName">Die Datei; <c>null</c> oder leer gilt als gelöscht.</param>
		/// <param name="traceError">Einen fehlgeschlagenen Versuch als Trace-Warnung melden.</param>
		/// <returns>true, wenn die Datei danach nicht mehr existiert.</returns>
		public static bool TryDeleteFile(string fileName, bool traceError)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return true;
			}
			try
			{
				if (File.Exists(fileName))
				{
					File.SetAttributes(fileName, FileAttributes.Normal);
					File.Delete(fileName);
				}
				return true;
			}
			catch (Exception ex)
			{
				if (traceError)
				{
					Trace.TraceWarning("Datei {0} konnte nicht gelöscht werden: {1}", fileName, ex.Message);
				}
				return false;
			}
		}

		/// <summary>Der Vallalia-Binaries-Ordner (siehe <see cref="Vallalia.Common.OsTools.Io.FileUtils.GetVallaliaBinariesFolder"/>).</summary>
		public static string GetVallaliaBinariesFolder(string subfolder = null)
		{
			return Vallalia.Common.OsTools.Io.FileUtils.GetVallaliaBinariesFolder(subfolder);
		}
			/// <summary>Ermittelt, ob das Zeichen ein Laufwerksbuchstabe (A–Z, ohne Groß-/Kleinschreibung) ist.</summary>
		public static bool IsDriveLetter(char c)
		{
			c = char.ToUpperInvariant(c);
			return c >= 'A' && c <= 'Z';
		}

		/// <summary>Ermittelt, ob die Datei zum Lesen geöffnet werden kann.</summary>
		public static bool CheckReadAccess(string fileName)
		{
			try
			{
				using (new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
				{
					return true;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>Kopiert den Rest von <paramref name="source"/> nach <paramref name="target"/>.</summary>
		public static void CopyStream(Stream source, Stream target)
		{
			if (source == null) throw new ArgumentNullException("source");
			if (target == null) throw new ArgumentNullException("target");
			byte[] buffer = new byte[81920];
			int read;
			while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
			{
				target.Write(buffer, 0, read);
			}
		}

		/// <summary>
		/// Liefert den UNC-Namen, mit dem das Netzlaufwerk <paramref name="drive"/> („X:“) verbunden ist,
		/// sonst <c>null</c> (auch wo es keine Windows-Netzlaufwerke gibt).
		/// </summary>
		public static string GetUNCName(string drive)
		{
			try
			{
				return FileUtils.GetFreigabeForLaufwerk(drive[0]).NullSet();
			}
			catch (DllNotFoundException) { return null; }
		}

		/// <summary>
		/// Gibt an, ob <paramref name="driveLetter"/> mit SUBST auf einen Ordner gelegt ist; dann steht
		/// dieser Ordner in <paramref name="path"/>.
		/// </summary>
		public static bool IsSubstedDrive(char driveLetter, out string path)
		{
			path = null;
			var buffer = new StringBuilder(1024);
			try
			{
				if (Vallalia.Interop.NativeMethods.QueryDosDevice(driveLetter + ":", buffer, buffer.Capacity) == 0) return false;
			}
			catch (DllNotFoundException) { return false; }
			catch (EntryPointNotFoundException) { return false; }
			// SUBST-Laufwerke zeigen auf „\??\C:\Ordner“, alle anderen auf ein Gerät.
			string target = buffer.ToString();
			if (!target.StartsWith(@"\??\", StringComparison.Ordinal)) return false;
			path = target.Substring(4);
			return true;
		}

		// The namespace Vallalia.IO reaches System.IO.Path's members through this class, as its files call Path.X.
		public static string Combine(params string[] paths) { return System.IO.Path.Combine(paths); }
		public static string GetFileName(string path) { return System.IO.Path.GetFileName(path); }
		public static string GetFullPath(string path) { return System.IO.Path.GetFullPath(path); }
		public static string GetTempPath() { return System.IO.Path.GetTempPath(); }
		public static char[] GetInvalidFileNameChars() { return System.IO.Path.GetInvalidFileNameChars(); }
	}
}
