/*
 * Extends the base configuration with typed enum views of its archive-server settings, a
 * completeness check for those settings, and paths derived from the drive's directories. The
 * archive password is stored hex-encoded in the base and passes through EncodePassword or
 * DecodePassword on each access. Remote database mappings come from the RemoteDb section of the
 * INI document.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Vallalia.Config;

namespace Vallalia.Data;

[DebuggerDisplay("{Laufwerk} {CentralDataDir}")]
public sealed class VallaliaCfg : Vallalia.Config.VallaliaCfg
{
	public VallaliaCfg(string wmDrive) : base(wmDrive)
	{
		// Both constructors derive the TDF path the same way, from the parent directory supplied
		// by the base.
		tdfPath = Path.Combine(WinhmdParentDirectory, @"winhmd\daten\vallalia");
	}

	/// <summary>
	/// Liest die Konfigurationsdatei <paramref name="path"/>, wenn <paramref name="isFileName"/> gesetzt ist, sonst die des Laufwerks.
	/// </summary>
	public VallaliaCfg(string path, bool isFileName) : base(path, isFileName)
	{
		tdfPath = Path.Combine(WinhmdParentDirectory, @"winhmd\daten\vallalia");
	}

	public ServerTypes ArchivServerType
	{
		get { return (ServerTypes)base.ArchivServerType; }
		set { base.ArchivServerType = (int)value; }
	}

	public MsSQLAuthTypes ArchivServerAuthType
	{
		get { return (MsSQLAuthTypes)base.ArchivServerAuthType; }
		set { base.ArchivServerAuthType = (int)value; }
	}

	public bool ArchivServerSet
	{
		// MySQL and PostgreSQL need a user; MSSQL needs one only with user/password
		// authentication. The password is not checked.
		get { return ArchivServerType != ServerTypes.None && !string.IsNullOrEmpty(ArchivServerName) && ArchivServerPort > 0 && ArchivServerType switch
		{
			ServerTypes.MySQL => !string.IsNullOrEmpty(ArchivServerUser),
			ServerTypes.PostgreSQL => !string.IsNullOrEmpty(ArchivServerUser),
			ServerTypes.MSSQL => ArchivServerAuthType switch
			{
				MsSQLAuthTypes.Integrated => true,
				MsSQLAuthTypes.UserPassword => !string.IsNullOrEmpty(ArchivServerUser),
				_ => false
			},

			_ => false
		}; }
	}

	internal string ArchivServerPassword
	{
		get { return DecodePassword(base.ArchivServerPassword); }
		set { base.ArchivServerPassword = EncodePassword(value); }
	}

	public string TDFPath
	{
		get { return tdfPath; }
	}

	public string CentralDataDir
	{
		get
		{
			// Computed on first use and recomputed whenever the base reports IsOutOfDate; for
			// example, ZDbPfad X:\a\b gives X:\a.
			if (centralDataDir is null || IsOutOfDate) {
				DirectoryInfo zentraleDaten = new DirectoryInfo(ZDbPfad);
				centralDataDir = zentraleDaten.Parent!.FullName;
			}
			return centralDataDir;
		}
	}

	public bool GetRemotingInfo(string fullDbName, out string? serverName, out string? serverDbName)
	{
		serverName = null;
		serverDbName = null;
		if (!RemotingActive) return false;
		string? item = IniDocument.GetValue("RemoteDb", fullDbName);
		if (string.IsNullOrEmpty(item)) return false;
		// An entry such as "srv ; db1" yields "srv" and "db1"; any other number of parts returns
		// false, as does a blank part, though the outputs are then already set.
		var arr = item.Split(';');
		if (arr.Length == 2) {
			serverName = arr[0].Trim();
			serverDbName = arr[1].Trim();
			return !string.IsNullOrEmpty(serverName) && !string.IsNullOrEmpty(serverDbName);
		}
		return false;
	}

	private static string EncodePassword(string s)
	{
		string result = string.Empty;
		int i = 1;
		// Each byte is XORed with its 1-based position and written as two hex digits; for example,
		// byte 0x41 at position 1 becomes "40".
		foreach (byte b in Encoding.Default.GetBytes(s))
			result += string.Format("{0:X2}", b ^ i++);
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string DecodePassword(string encoded)
	{
		if (string.IsNullOrEmpty(encoded)) return encoded;
		int len = encoded.Length;
		if ((len % 2) != 0)
			throw new FormatException("Die verschlüsselte Zeichenfolge hat das falsche Format.");
		len /= 2;
		var bytes = new byte[len];
		for (int i = 0; i < len; i++) {
			string s = encoded.Substring(2 * i, 2);
			// Reverses EncodePassword pair by pair with the same 1-based positions; odd-length
			// input throws FormatException, while null or empty input is returned unchanged.
			bytes[i] = (byte)(Convert.ToByte(s, 16) ^ (i + 1));
		}
		return Encoding.Default.GetString(bytes);
	}

	private readonly string tdfPath;
	private string? centralDataDir;

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Obsolete("Überladung mit Laufwerk verwenden.", true)]
	public VallaliaCfg() : this(Winmenue.ZentralesLaufwerk)
	{
	}
}
