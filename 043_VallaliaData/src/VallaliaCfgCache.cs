using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Vallalia.Config;

namespace Vallalia.Data;

public class VallaliaCfgCache
{
	/// <summary>
	/// Öffnen der Informationen für das als <paramref name="wmDrive"/> angegebene Netzlaufwerk.
	/// </summary>
	/// <param name="wmDrive">zentrales Netzlaufwerk (z. B. W:) oder Kennung des Mandanten (z. B. 20)</param>
	/// <returns>Objekt, das die Steuerbefehle des Mandanten enthählt</returns>
	/// <exception cref="ArgumentException">
	/// <paramref name="wmDrive"/> wurde nicht angegeben.
	/// </exception>
	public static VallaliaCfg GetCfg(string wmDrive)
	{
		if (string.IsNullOrEmpty(wmDrive)) throw new ArgumentException("Kein Laufwerk angegeben.", nameof(wmDrive));
		return instance.GetCachedCfg(wmDrive);
	}

	/// <summary>
	/// Ermitteln der Mandantennummer aus dem Pfad.
	/// </summary>
	/// <param name="pfad">Pfadangabe der zentralen Datenbank.</param>
	/// <returns>
	/// Wenn eine Mandantennummer gefunden wurde, wird sie zurückgeliefert, sonst
	/// <see cref="Guid.Empty" />.
	/// </returns>
	/// <exception cref="ArgumentException"><paramref name="pfad" /> ist <see langword="null" />.</exception>
	public static Guid GetPfadKennung(string pfad)
	{
		if (string.IsNullOrEmpty(pfad)) throw new ArgumentException("Kein zentraler Datenpfad angegeben.", nameof(pfad));
		string fileName = Path.Combine(pfad, "firma.ini");
		if (!File.Exists(fileName)) return Guid.Empty;
		return ReadFirmaIni(fileName, false);
	}

	/// <summary>
	/// Ermitteln der Mandantennummer aus der INI-Datei im angegebenen Pfad.
	/// </summary>
	/// <param name="fileName">Dateiname der Firma.ini.</param>
	/// <returns>
	/// Wenn eine Mandantennummer gefunden wurde, wird sie zurückgeliefert, sonst
	/// <see cref="Guid.Empty" />.
	/// </returns>
	/// <exception cref="ArgumentException"><paramref name="fileName" /> ist <see langword="null" />.</exception>
	public static Guid ReadFirmaIni(string fileName)
	{
		return ReadFirmaIni(fileName, true);
	}

	private static Guid ReadFirmaIni(string fileName, bool checkIfExists)
	{
		if (string.IsNullOrEmpty(fileName)) throw new ArgumentException("Kein Dateiname angegeben.", nameof(fileName));
		if (checkIfExists && !File.Exists(fileName)) throw new FileNotFoundException("Datei " + fileName + " existiert nicht.", fileName);

		string? item = IniFile.GetValue(fileName, "Allgemein", "Kennung", null);
		if (string.IsNullOrEmpty(item))
			return Guid.Empty;
		try {
			return new Guid(item);
		}
		catch (FormatException) {
			Trace.TraceError("Kennung der Firma {0} ist ungültig.", item);
		}
		catch (OverflowException) {
			Trace.TraceError("Kennung der Firma {0} ist ungültig.", item);
		}
		return Guid.Empty;
	}

	private VallaliaCfgCache()
	{
		cache = new Dictionary<string, VallaliaCfg>(StringComparer.OrdinalIgnoreCase);
	}

	private VallaliaCfg GetCachedCfg(string wmDrive)
	{
		lock (SyncRoot) {
			if (!cache.TryGetValue(wmDrive, out VallaliaCfg? cachedCfg)) {
				cachedCfg = new VallaliaCfg(wmDrive);
				cache[wmDrive] = cachedCfg;
			}
			return cachedCfg;
		}
	}

	internal static object SyncRoot => instance;

	private static readonly VallaliaCfgCache instance = new VallaliaCfgCache();
	private readonly Dictionary<string, VallaliaCfg> cache;
}
