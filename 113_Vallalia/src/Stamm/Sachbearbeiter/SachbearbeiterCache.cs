/*
 * Keeps one process-wide SachbearbeiterCollection behind a single lock. Load fills it from a drive
 * path or a connection. Alle hands it out and, when it is not marked loaded, loads it first from
 * AutoLoadFrom. TryGetSachbearbeiter and GetName look records up through Alle. Clear and a changed
 * AutoLoadFrom only mark the data stale; the collection itself is kept until the next load.
 */
using Vallalia.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Stamm.Sachbearbeiter
{
	/// <summary>
	/// Thread-sicherer Cache ohne Firmenfilter.
	/// </summary>
	[Serializable()]
	public static class SachbearbeiterCache
	{
		#region Variablen

		private static readonly object syncRoot = new object();

		private static SachbearbeiterCollection alle;
		/// <summary>
		/// Format string used by GetName, with {0} replaced by the number.
		/// </summary>
		private static string invalidSbName = "Sb. Nr. {0} nicht gefunden.";
		private static string autoLoadFrom;

		private static bool isLoaded;

		#endregion

		#region Eigenschaften

		public static bool IsLoaded
		{
			get
			{
				lock (syncRoot)
				{
					return isLoaded;
				}
			}
		}

		[DefaultValue("Sb. Nr. {0} nicht gefunden.")]
		public static string InvalidSbName
		{
			get
			{
				lock (syncRoot)
				{
					return invalidSbName;
				}
			}
			set
			{
				lock (syncRoot)
				{
					invalidSbName = value;
				}
			}
		}

		public static string AutoLoadFrom
		{
			get
			{
				lock (syncRoot)
				{
					return autoLoadFrom;
				}
			}
			set
			{
				lock (syncRoot)
				{
					// Only a switch from one non-empty source to a different one, compared
					// ignoring case, marks the data stale; setting the first source leaves an
					// existing load valid.
					if (!string.IsNullOrEmpty(autoLoadFrom) && !string.Equals(autoLoadFrom, value, StringComparison.OrdinalIgnoreCase))
					{
						isLoaded = false;
					}
					autoLoadFrom = value;
				}
			}
		}

		#endregion

		/// <summary>
		/// Sachbearbeiter laden.
		/// </summary>
		/// <param name="laufwerk">WM-Laufwerk</param>
		public static void Load(string laufwerk)
		{
			lock (syncRoot)
			{
				using (VallaliaDbConnection c = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Stamm, true))
				{
					Load(c);
				}
			}
		}

		/// <summary>
		/// Sachbearbeiter laden.
		/// </summary>
		/// <param name="org">Verbindung</param>
		public static void Load(VallaliaDbConnection org)
		{
			lock (syncRoot)
			{
				// After the first load the same collection instance is emptied and refilled, so
				// references to Alle taken earlier see the new data.
				if (alle == null)
				{
					alle = SachbearbeiterCollection.LoadAll(org);
				}
				else
				{
					var geladen = SachbearbeiterManager.LoadAll<Sachbearbeiter>(org, false);
					alle.Clear();
					alle.AddRange(geladen);
				}
				isLoaded = true;
			}
		}

		public static void Clear()
		{
			lock (syncRoot)
			{
				// Keeps the loaded list; the next Alle read reloads from AutoLoadFrom, or throws
				// if that is empty.
				isLoaded = false;
			}
		}

		public static SachbearbeiterCollection Alle
		{
			get
			{
				lock (syncRoot)
				{
					// AutoLoad calls Load while syncRoot is already held; lock is reentrant for
					// the same thread, so this does not deadlock.
					if (!isLoaded && !AutoLoad())
					{
						throw new InvalidOperationException("Die Sachbearbeiter wurden nicht eingelesen.");
					}
					return alle;
				}
			}
		}

		/// <summary>
		/// Holt einen Sachbearbeiter anhand der Nummer.
		/// </summary>
		/// <param name="nummer">Sachbearbeiternummer</param>
		/// <param name="sb">Sachbearbeiter</param>
		/// <returns>true wenn der Sachbearbeiter gefunden wurde, sonst false.</returns>
		public static bool TryGetSachbearbeiter(int nummer, out Sachbearbeiter sb)
		{
			lock ((syncRoot))
			{
				return Vallalia.Stamm.Sachbearbeiter.SachbearbeiterCache.Alle.TryGetSachbearbeiter((uint)nummer, out sb);
			}
		}

		/// <summary>
		/// Holt die Bezeichung anhand der Nummer.
		/// </summary>
		/// <param name="nummer">Sachbearbeiternummer</param>
		/// <returns>Bezeichnung oder null, wenn der Sachbearbeiter nicht da ist.</returns>
		public static string GetName(int nummer)
		{
			// Numbers below 1 return null without touching the cache; an unknown number returns
			// the formatted text, so 5 gives "Sb. Nr. 5 nicht gefunden.".
			if (nummer < 1)
			{
				return null;
			}

			lock (syncRoot)
			{
				Sachbearbeiter sb;
				if (TryGetSachbearbeiter(nummer, out sb))
				{
					return sb.Kurzbezeichnung;
				}
				return string.Format(invalidSbName, nummer);
			}
		}

		private static bool AutoLoad()
		{
			if (!string.IsNullOrEmpty(autoLoadFrom))
			{
				Load(autoLoadFrom);
				return true;
			}
			return false;
		}
	}
}
