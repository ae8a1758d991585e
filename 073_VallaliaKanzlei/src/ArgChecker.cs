using System;
using System.IO;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Prüfungen der Argumente, welche die Manager der Kanzleiorganisation vor dem Zugriff auf die Datenbank machen.
	/// </summary>
	internal static class ArgChecker
	{
		/// <summary>
		/// Prüft das Installationslaufwerk; mit <paramref name="writeable"/> muss es auch beschreibbar sein.
		/// </summary>
		internal static void CheckLaufwerk(string laufwerk, bool writeable = false)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
			if (writeable && (!Directory.Exists(laufwerk) || (new DirectoryInfo(laufwerk).Attributes & FileAttributes.ReadOnly) != 0))
				throw new ArgumentException("Das Laufwerk '" + laufwerk + "' ist nicht beschreibbar.", "laufwerk");
		}

		/// <summary>
		/// Prüft einen Adresscode: angegeben, nicht leer und höchstens 15 Zeichen lang.
		/// </summary>
		internal static void CheckAdresscode(string adresscode)
		{
			if (adresscode == null)
				throw new ArgumentNullException("adresscode");
			if (adresscode.Length == 0)
				throw new ArgumentException("Kein Adresscode angegeben.", "adresscode");
			CheckLength(adresscode, 15, "adresscode");
		}

		/// <summary>
		/// Prüft die Länge eines Textes; <see langword="null"/> ist erlaubt.
		/// </summary>
		internal static void CheckLength(string value, int maxLength, string argName)
		{
			if (value != null && value.Length > maxLength)
				throw new ArgumentException(argName + " darf maximal " + maxLength + " Zeichen lang sein.", argName);
		}
	}
}
