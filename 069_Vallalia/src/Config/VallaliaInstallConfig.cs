/*
 * Describes one installation found through its configuration file. It reads the file into a
 * VallaliaCfg, takes a CfgSnapshot of its settings and keeps drive-letter mappings that
 * ResolvePath uses to turn drive or UNC paths into local and UNC forms. The central data path from
 * the snapshot is resolved through ResolvePath lazily into two cached values, which mapping
 * changes clear. Other members read the company identifier from a firma.ini beside the resolved
 * data folder, ensure a mapping for the data drive, copy mappings and rebuild the non-serialized
 * VallaliaCfg after deserialization.
 */
using Vallalia.IO;
using Vallalia.Net;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using Path = System.IO.Path;

namespace Vallalia.Config
{
	[Serializable]
	[DebuggerDisplay("{CfgFileName} -> {ZDbPfad} {Mappings}")]
	public sealed class VallaliaInstallConfig : ICloneable
	{
		private readonly string cfgFileName;
		private readonly DriveMappingCollection driveMappings;
		private readonly char driveLetter;
		private readonly CfgSnapshot snapShot;
		private string resolvedDbPfad;
		private string uncDbPfad;
		private readonly bool isLocalPath;
		/// <summary>
		/// Set only in the constructor and not serialized, so a deserialized instance reports
		/// IsLocalInstance as false.
		/// </summary>
		[NonSerialized]
		private readonly bool isLocalInstance;
		[NonSerialized]
		private VallaliaCfg vallaliaCfg;
		private Guid firmaKennung;

		public VallaliaInstallConfig(string cfgFileName)
		{
			isLocalInstance = true;
			driveMappings = new DriveMappingCollection();
			var c = char.ToUpperInvariant(cfgFileName[0]);
			// Local only for paths of the form X:\winhmd\..., matched ignoring case. For example,
			// c:\WinHMD\x.cfg gives driveLetter 'C', while D:\other\x.cfg leaves driveLetter at
			// its default '\0'. cfgFileName must not be empty; the second character is read only
			// when the first is a letter.
			isLocalPath = c >= 'A' && c <= 'Z' && cfgFileName[1] == ':'
				&& cfgFileName.StartsWith(string.Concat(c, Path.VolumeSeparatorChar, '\\', "winhmd", '\\'), StringComparison.OrdinalIgnoreCase);
			if (isLocalPath)
			{
				driveLetter = c;
			}

			this.cfgFileName = cfgFileName;
			snapShot = new CfgSnapshot(vallaliaCfg = new VallaliaCfg(cfgFileName, true));
			ProcessMandAtt = true;
			ProcessVorgAtt = true;
			ProcessPostbuchAtt = true;
		}

		public string WinhmdDirectory => snapShot.WinhmdRoot;

		[DefaultValue(true)]
		[Description("Mandantendatenbanken verarbeiten")]
		public bool ProcessMandAtt { get; set; }

		[DefaultValue(true)]
		[Description("Vorgangsdatenbdanken verarbeiten")]
		public bool ProcessVorgAtt { get; set; }

		[DefaultValue(true)]
		[Description("Postbuchdatenbank verarbeiten")]
		public bool ProcessPostbuchAtt { get; set; }

		public string ResolvedDbPfad
		{
			get
			{
				if (resolvedDbPfad == null)
				{
					ResolveDBPfad();
				}

				return resolvedDbPfad;
			}
		}

		public string UncDbPfad
		{
			get
			{
				if (uncDbPfad == null)
				{
					ResolveDBPfad();
				}

				return uncDbPfad;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ZDbPfad => snapShot.ZDbPfad;

		public Guid FirmaKennung
		{
			get
			{
				// Guid.Empty means not yet found, so while firma.ini is missing or its Kennung
				// does not parse, every read tries again; a successful read is cached.
				if (firmaKennung == Guid.Empty)
				{
					if (!string.IsNullOrEmpty(ResolvedDbPfad))
					{
						// firma.ini is looked up in the parent of the resolved data folder, e.g.
						// D:\data\zdb leads to D:\data\firma.ini.
						var firmaIniPath = Path.Combine(Directory.GetParent(ResolvedDbPfad).FullName, "firma.ini");
						if (File.Exists(firmaIniPath))
						{
							Guid.TryParse(IniFile.GetValue(firmaIniPath, "Allgemein", "Kennung", null), out firmaKennung);
						}
					}
				}

				return firmaKennung;
			}
		}

		public CfgSnapshot Snapshot => snapShot;

		internal void AddDriveMapping(char driveLetter, string shareName)
		{
			if (!DriveMapping.IsDriveLetter(driveLetter))
			{
				throw new ArgumentException($"Ungültiger Laufwerksbuchstabe '{driveLetter}'.", nameof(driveLetter));
			}

			if (!string.IsNullOrEmpty(shareName))
			{
				shareName = Path.GetFullPath(shareName);
			}

			DriveMappings.Add(char.ToUpperInvariant(driveLetter)).UNCPath = shareName;
			// Both cached paths are cleared here, and the next read of either recomputes both.
			resolvedDbPfad = null;
			uncDbPfad = null;
		}

		public string ResolvePath(string path, out string unc)
		{
			if (string.IsNullOrEmpty(path))
			{
				unc = null;
				return string.Empty;
			}

			if (path.StartsWith(@"\\") && path.Length > 3)
			{
				unc = path;
				try
				{
					// Splits \\server\share\rest into at most three parts, keeping everything
					// after the share in parts[2]. A share on this machine with a known local
					// folder returns that folder plus the rest, while unc keeps the original path;
					// other hosts, unknown shares and errors fall back to the UNC path itself.
					var parts = path.Substring(2).Split(new[] { Path.DirectorySeparatorChar }, 3);
					if (parts.Length > 1 && NetworkHelper.SameHost(Environment.MachineName, parts[0]))
					{
						var localPath = NetworkHelper.GetLocalPathFromShareName(parts[0], parts[1]);
						if (!string.IsNullOrEmpty(localPath))
						{
							if (parts.Length == 2)
							{
								return localPath;
							}

							return Path.Combine(localPath, parts[2]);
						}
					}
				}
				catch (Exception ex)
				{
					Trace.TraceError("Fehler beim Auflösen des UNC-Pfades {0}: {1}", path, ex.Message);
				}

				return path;
			}

			// Path.Substring(3) below assumes "X:\" form. A shorter path passes this check and
			// resolves to the drive root.
			if (path.Length > 1 && path[1] != ':')
			{
				throw new ArgumentException("'" + path + "' ist keine gültige Pfadangabe", nameof(path));
			}

			var dl = char.ToUpperInvariant(path[0]);
			if (!DriveMapping.IsDriveLetter(dl))
			{
				throw new ArgumentException("'" + path + "' ist keine gültige Pfadangabe", nameof(path));
			}

			// Paths on the drive recorded in the constructor are already local and come back
			// unchanged, with no UNC form.
			if (dl == driveLetter)
			{
				unc = null;
				return path;
			}

			// Other drives go through the mapping collection. If the mapping for D yields base B
			// and UNC U, then D:\data\zdb gives B\data\zdb and unc U\data\zdb; without a base the
			// result is empty.
			var basePath = driveMappings.GetResolvedPath(dl, out unc);
			if (string.IsNullOrEmpty(basePath))
			{
				return string.Empty;
			}

			var remainder = path.Length > 3 ? path.Substring(3) : string.Empty;
			if (!string.IsNullOrEmpty(unc))
			{
				unc = Path.Combine(unc, remainder);
			}

			return Path.Combine(basePath, remainder);
		}

		[Browsable(false)]
		public VallaliaCfg VallaliaCfg => vallaliaCfg;

		[Browsable(false)]
		public string CfgFileName => cfgFileName;

		public bool IsLocalInstance => isLocalInstance;

		public DriveMappingCollection DriveMappings => driveMappings;

		[Description("Host und Portnummer des PostgreSQL Servers")]
		public string PsqlHostPort => snapShot.PsqlHostPort;

		[Description("Name der PostgreSQL-Datenbank")]
		public string Database => snapShot.Database;

		[Description("Das Mapping der Laufwerksbuchstaben (insgesamt/ausfeglöst)")]
		public string Mappings => driveMappings.StatusString;

		public DriveMapping CheckDbDriveMapping(bool resolve)
		{
			var zdbPfad = Snapshot.ZDbPfad;
			if (string.IsNullOrEmpty(zdbPfad))
			{
				return null;
			}

			// Only the first character picks the drive, so a UNC data path returns null.
			var dwl = zdbPfad[0];
			if (DriveMapping.IsDriveLetter(dwl))
			{
				var mapping = driveMappings.EnsureMapping(dwl);
				// When resolving fails but the data path lies under the installation folder, the
				// mapping is pointed at the drive root itself, e.g. C:\.
				if (resolve && !mapping.TryResolve() && zdbPfad.StartsWith(WinhmdDirectory, StringComparison.OrdinalIgnoreCase))
				{
					mapping.UNCPath = mapping.DriveLetter + @":\";
				}

				return mapping;
			}

			return null;
		}

		public VallaliaInstallConfig Clone()
		{
			// The clone reads the file again, so it gets a new VallaliaCfg and snapshot and its
			// Process flags start at true; only the mappings' UNC paths are carried over.
			var clone = new VallaliaInstallConfig(CfgFileName);
			foreach (var mapping in DriveMappings)
			{
				clone.DriveMappings.EnsureMapping(mapping.DriveLetter).UNCPath = mapping.UNCPath;
			}

			return clone;
		}

		public void CopyMappings(DriveMappingCollection mappings, bool reset)
		{
			if (mappings == null)
			{
				throw new ArgumentNullException(nameof(mappings));
			}

			// With reset, the copied mappings replace all existing ones; without it, only mappings
			// whose UNCPath is empty are filled, so an existing D entry keeps its path.
			if (reset)
			{
				driveMappings.Clear();
			}

			foreach (var m in mappings)
			{
				var target = driveMappings.EnsureMapping(m.DriveLetter);
				if (reset || string.IsNullOrEmpty(target.UNCPath))
				{
					target.UNCPath = m.UNCPath;
				}
			}

			resolvedDbPfad = null;
			uncDbPfad = null;
		}

		public void ResolveMappings()
		{
			driveMappings.ResolveMappings();
			// Only the resolved path cache is cleared; the next read of ResolvedDbPfad recomputes
			// both values through ResolveDBPfad.
			resolvedDbPfad = null;
		}

		private void ResolveDBPfad()
		{
			string unc;
			resolvedDbPfad = ResolvePath(snapShot.ZDbPfad, out unc);
			if (unc == null)
			{
				// An empty string rather than null marks the path as resolved without a UNC form,
				// so reading UncDbPfad does not trigger resolution again each time.
				uncDbPfad = string.Empty;
			}
			else
			{
				uncDbPfad = unc;
			}
		}

		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			// vallaliaCfg is not serialized, so it is rebuilt from the file. The snapshot is
			// restored without its config, and its HasChanged no longer rereads the file.
			vallaliaCfg = new VallaliaCfg(cfgFileName, true);
		}

		#region ICloneable implementieren

		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion
	}
}
