/*
 * Captures the database, indexing server and archive server settings of one installation from a
 * VallaliaCfg when it is constructed, and later compares them with the live configuration to
 * detect edits. The constructor copies each value once. HasChanged rereads the held VallaliaCfg at
 * most every ten seconds, logs a warning for each setting that differs and latches a changed flag.
 * The host:port strings are built on first read and cached in fields excluded from serialization,
 * as are the config reference and the check timestamp, so a deserialized snapshot keeps its values
 * but can no longer compare them.
 */
using Vallalia.ServiceProcess;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Vallalia.Config
{
	[Serializable]
	[DebuggerDisplay("{Host}:{Port} {Database} from {WinhmdRoot}")]
	public class CfgSnapshot : IPSQLInstanceKey
	{
		/// <summary>
		/// The live configuration that HasChanged compares against. It is not serialized, so it is
		/// null after deserialization and HasChanged then only returns the latched flag.
		/// </summary>
		[NonSerialized]
		private readonly VallaliaCfg config;
		private readonly string updIniName;
		private readonly string password;
		/// <summary>
		/// Latched by HasChanged once any setting differs; nothing in this class sets it back to
		/// false.
		/// </summary>
		private bool changed;
		private string statusMessage;
		[NonSerialized]
		private string hostPort;
		[NonSerialized]
		private string indexerHostPort;
		[NonSerialized]
		private string archivHostPort;
		/// <summary>
		/// Time of the last full comparison in HasChanged. It starts at DateTime.MinValue, also
		/// after deserialization, so the first call always compares.
		/// </summary>
		[NonSerialized]
		private DateTime lastCheckTime;

		public CfgSnapshot(VallaliaCfg config)
		{
			this.config = config ?? throw new ArgumentNullException(nameof(config));
			WinhmdRoot = config.WinhmdDirectory;
			// The update INI path is fixed when the snapshot is created. HasVallaliaUpdIni always
			// checks this path, even if WinhmdDirectory later changes in the configuration.
			updIniName = Path.Combine(WinhmdRoot, @"Programm\hmdupd.ini");
			// RootPath is the parent of the installation folder, e.g. C:\winhmd gives C:\, so
			// WinhmdRoot must have a parent directory.
			RootPath = Directory.GetParent(WinhmdRoot).FullName;
			Database = config.DatabaseName;
			Host = config.DbServerAddress;
			Port = config.DbServerPort;
			IndexerHost = config.DocIndexingServer;
			IndexerPort = config.DocIndexingServicePort;
			password = config.AdminUserPassword;
			ZDbPfad = config.ZDbPfad;
			statusMessage = "unbekannt";
			ArchivServerDatabase = config.ArchivServerDatabase;
			ArchivServerName = config.ArchivServerName;
			ArchivServerPassword = config.ArchivServerPassword;
			ArchivServerPort = config.ArchivServerPort;
			ArchivServerType = config.ArchivServerType;
			ArchivServerUser = config.ArchivServerUser;
			ArchivServerAuthType = config.ArchivServerAuthType;
		}

		public string WinhmdRoot { get; private set; }

		public string RootPath { get; private set; }

		public string Host { get; private set; }

		public int Port { get; private set; }

		public string Database { get; private set; }

		/// <summary>
		/// True only when host, a positive port, password and database name are all present; e.g.
		/// Port 0 or an empty Password makes it false.
		/// </summary>
		public bool PsqlConfigured
			=> !string.IsNullOrEmpty(Host)
				&& Port > 0
				&& !string.IsNullOrEmpty(Password)
				&& !string.IsNullOrEmpty(Database);

		public string IndexerHost { get; set; }

		public int IndexerPort { get; set; }

		[Browsable(false)]
		public string Password => password;

		public string ZDbPfad { get; private set; }

		public string ArchivServerDatabase { get; set; }

		public string ArchivServerName { get; set; }

		public string ArchivServerPassword { get; set; }

		public int ArchivServerPort { get; set; }

		public int ArchivServerType { get; set; }

		public string ArchivServerUser { get; set; }

		public int ArchivServerAuthType { get; set; }

		public bool ArchivServerConfigured => ArchivServerType != 0 && !string.IsNullOrEmpty(ArchivServerName)
			&& ArchivServerPort > 0
			&& (ArchivServerType == 2
				&& !string.IsNullOrEmpty(ArchivServerUser));

		public bool HasChanged
		{
			get
			{
				// Once a change has been seen the result stays true without rereading the
				// configuration, so each warning below is written at most once per snapshot.
				if (changed)
				{
					return true;
				}

				if (config == null)
				{
					return changed;
				}

				// Limits comparisons to one per ten seconds; within that window a call reports
				// false even if the file was edited in the meantime.
				if ((DateTime.Now - lastCheckTime).TotalSeconds < 10)
				{
					return false;
				}

				lastCheckTime = DateTime.Now;
				// These comparisons are ordinal and case-sensitive. The central data folder and
				// archive server settings below, except the archive server password, are compared
				// ignoring case, so a change only in letter case there is not reported.
				if (!string.Equals(Host, config.DbServerAddress))
				{
					Trace.TraceWarning("Die Adresse des PostgreSQL-Servers in der Konfigurationsdatei {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				if (Port != config.DbServerPort)
				{
					Trace.TraceWarning("Die Portnummer des PostgreSQL-Servers in der Konfigurationsdatei {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				if (!string.Equals(Database, config.DatabaseName))
				{
					Trace.TraceWarning("Der Name der PostgreSQL Datenbank in der Konfigurationsdatei {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				if (!string.Equals(Password, config.AdminUserPassword))
				{
					Trace.TraceWarning("Passwort des administrativen Benutzers der PostgreSQL Datenbank in der Konfigurationsdatei {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				if (!string.Equals(IndexerHost, config.DocIndexingServer))
				{
					Trace.TraceWarning("Die Adresse des Indexing-Servers in der Konfigurationsdatei {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				if (IndexerPort != config.DocIndexingServicePort)
				{
					Trace.TraceWarning("Die Portnummer des Indexing-Servers in der Konfigurationsdatei {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				if (!string.Equals(ZDbPfad, config.ZDbPfad, StringComparison.OrdinalIgnoreCase))
				{
					Trace.TraceWarning("Das zentrale Datenverzeichnis der Installation unter {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				if (ArchivServerPort != config.ArchivServerPort)
				{
					Trace.TraceWarning("Die Portnummer des Archivservers in {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				if (ArchivServerAuthType != config.ArchivServerAuthType)
				{
					Trace.TraceWarning("Die Authentifizierungsmethode des Archivservers in {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				if (!string.Equals(ArchivServerDatabase, config.ArchivServerDatabase, StringComparison.OrdinalIgnoreCase))
				{
					Trace.TraceWarning("Die Datenbank des Archivservers in {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				if (!string.Equals(ArchivServerName, config.ArchivServerName, StringComparison.OrdinalIgnoreCase))
				{
					Trace.TraceWarning("Die Adresse des Archivservers in {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				if (!string.Equals(ArchivServerPassword, config.ArchivServerPassword, StringComparison.Ordinal))
				{
					Trace.TraceWarning("Das Kennwort für den Archivserver in {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				if (ArchivServerType != config.ArchivServerType)
				{
					Trace.TraceWarning("Der Typ des Archivservers in {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				if (!string.Equals(ArchivServerUser, config.ArchivServerUser, StringComparison.OrdinalIgnoreCase))
				{
					Trace.TraceWarning("Der Benutzername für den Archivserver in {0} hat sich geändert. Diese Installation wird nicht mehr überwacht.", WinhmdRoot);
					changed = true;
				}

				// The comparisons do not stop at the first difference, so one call can write
				// several warnings before it returns true.
				return changed;
			}
		}

		public bool HasVallaliaUpdIni()
		{
			try
			{
				// Checks the path fixed in the constructor. Any exception while checking is logged
				// and reported as false, the same result as a missing file.
				return File.Exists(updIniName);
			}
			catch (Exception ex)
			{
				Trace.TraceError("Die Datei {0} konnte nicht überprüft werden: {1}", updIniName, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Built on first read and then reused. Host and Port are set only in the constructor, so
		/// the cached text stays in step with them.
		/// </summary>
		public string PsqlHostPort => hostPort ?? (hostPort = $"{Host}:{Port}");

		/// <summary>
		/// Cached like PsqlHostPort, but IndexerHost and IndexerPort have public setters, and
		/// assigning them after the first read leaves this text unchanged.
		/// </summary>
		public string IndexerHostPort => indexerHostPort ?? (indexerHostPort = $"{IndexerHost}:{IndexerPort}");

		public string ArchivHostPort
		{
			get
			{
				// Fixed on first read: the name:port pair if ArchivServerConfigured is true at
				// that moment, otherwise an empty string that is then kept.
				if (archivHostPort == null)
				{
					if (ArchivServerConfigured)
					{
						archivHostPort = $"{ArchivServerName}:{ArchivServerPort}";
					}
					else
					{
						archivHostPort = string.Empty;
					}
				}

				return archivHostPort;
			}
		}

		public string StatusMessage
		{
			get { return statusMessage; }
			set { statusMessage = value; }
		}
	}
}
