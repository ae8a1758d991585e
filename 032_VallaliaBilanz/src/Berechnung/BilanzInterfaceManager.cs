/*
 * Builds BilanzInterface instances per Mandant and Gliederung and caches them, together with the
 * loaded Mandant (including Zeitraeume and Sachkonten) and its AuswertungBilanz, so each is loaded
 * at most once per manager. Mandant connections come from the pool until more than CacheModeAt
 * distinct Mandanten have used it; from then on, any new Mandant gets its own connection, kept in
 * connectionsMand and released after each load. Interfaces created while CacheMode is on are
 * switched into their cache mode. Disposing an interface raises its Disposed event, which drops it
 * from the cache, and disposing the manager disposes every cached interface and a pool it created
 * itself.
 */
using System;
using System.Collections.Generic;
using Vallalia.Stamm;
using Vallalia.Stamm.Gliederungen;
using Vallalia.Data;

namespace Vallalia.Bilanz.Berechnung
{
	/// <summary>Klasse zum Erstellen einer <see cref="BilanzInterface"/> Instanz.</summary>
	public sealed class BilanzInterfaceManager : IDisposable
	{
		/// <summary>Destruktor der Klasse.</summary>
		~BilanzInterfaceManager() { Dispose(false); }
		
		/// <summary>
		/// Creates the empty caches; both public constructors chain here.
		/// </summary>
		private BilanzInterfaceManager()
		{
			connectionsMand = new Dictionary<uint, BilanzConnection>();
			connectionsMandPool = new List<uint>();
			interfaces = new Dictionary<uint, Dictionary<uint, BilanzInterface>>();
			bilanzAuswertungen = new Dictionary<uint, Dictionary<uint, AuswertungBilanz>>();
			mandanten = new Dictionary<uint, Mandant>();
		}
		
		/// <summary>
		/// Erstellt eine Instanz des <see cref="BilanzInterfaceManager"/>. Diese Klasse wird benutzt um eine <see cref="BilanzInterface"/> Instanz zu erzeugen.
		/// </summary>
		/// <param name="vallaliaLw">Name des Vallalia Basis Verzeichnisses.</param>
		/// <param name="stichtag">Optionale parameter für das Stichtagsdatum. Falls <see cref="DateTime.MinValue"/> angegeben wird wird der Endzeitpunkt des Rückgabejahres verwendet.</param>
		public BilanzInterfaceManager(string vallaliaLw, DateTime stichtag) : this(vallaliaLw, stichtag, null) { }

		/// <summary>
		/// Erstellt eine Instanz des <see cref="BilanzInterfaceManager"/>. Diese Klasse wird benutzt um eine <see cref="BilanzInterface"/> Instanz zu erzeugen.
		/// </summary>
		/// <param name="vallaliaLw">Name des Vallalia Basis Verzeichnisses.</param>
		/// <param name="stichtag">Optionale parameter für das Stichtagsdatum. Falls <see cref="DateTime.MinValue"/> angegeben wird wird der Endzeitpunkt des Rückgabejahres verwendet.</param>
		/// <param name="connectionPool">Optionaler Verbindungspool. Falls NULL angegeben wird, wird ein eigener erstellt.</param>
		public BilanzInterfaceManager(string vallaliaLw, DateTime stichtag, VallaliaConnectionPool connectionPool)
			: this()
		{
			// An empty directory name is rejected the same way as null.
			if (string.IsNullOrEmpty(vallaliaLw)) throw new ArgumentNullException("vallaliaLw");
			this.vallaliaLw = vallaliaLw;
			this.stichtag = stichtag;

			// Only a pool created here is marked as owned, so Dispose never disposes a pool that
			// was passed in.
			this.connectionPool = connectionPool;
			if(this.connectionPool == null)
			{
				this.connectionPool = new VallaliaConnectionPool(vallaliaLw);
				ownConnectionPool = true;
			}
		}

		/// <summary>Gibt an ob der <see cref="BilanzInterfaceManager"/> im Cache-Modus arbeitet, in dem so wenig Verbindungen zur Datenbank wie möglich verwendet werden.</summary>
		public bool CacheMode { get { return connectionsMandPool.Count > CacheModeAt; } }

		/// <summary>
		/// In cache mode, a Mandant that never used the pool gets a dedicated VallaliaDbConnection,
		/// reused from connectionsMand until ReleaseConnectionMand runs. Otherwise its number is
		/// recorded once in connectionsMandPool and a pool connection is wrapped without being
		/// stored, so release never touches it. Example: the 11th distinct Mandant still gets a
		/// pool connection, since the count is 10 before it is added; from then on CacheMode is
		/// true and the 12th gets a dedicated one.
		/// </summary>
		private BilanzConnection GetConnectionMand(uint mandantNr)
		{
			if(CacheMode && !connectionsMandPool.Contains(mandantNr))
			{
				BilanzConnection conn;
				if (!connectionsMand.TryGetValue(mandantNr, out conn))
				{
					conn = new BilanzConnection(new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mand, mandantNr, true), true);
					connectionsMand.Add(mandantNr, conn);
				}
				return conn;
			}
			
			if(!connectionsMandPool.Contains(mandantNr))
				connectionsMandPool.Add(mandantNr);

			return new BilanzConnection(connectionPool.GetMand(mandantNr), false);
		}

		/// <summary>
		/// Only connections stored in connectionsMand are affected; the underlying connection is
		/// disposed only when DisposeAfterUse is set.
		/// </summary>
		private void ReleaseConnectionMand(uint mandantNr)
		{
			BilanzConnection conn;
			if (connectionsMand.TryGetValue(mandantNr, out conn))
			{
				if(conn.DisposeAfterUse)
					conn.Connection.Dispose();
					
				connectionsMand.Remove(mandantNr);
			}
		}

		/// <summary>Lädt die gewünschte Bilanzschnittstelle.</summary>
		/// <param name="mandantNr">Mandantennummer der Bilanz.</param>
		/// <param name="gliederung">Nummer der gewünschten Gliederung.</param>
		/// <returns>Die gewünschte Bilanzschnittstelle. NULL falls kein Ergebnis gefunden oder erstellt werden konnte.</returns>
		public BilanzInterface LoadBilanzInterface(uint mandantNr, uint gliederung)
		{
			// Zero is treated as "not given" for both numbers.
			if (mandantNr == 0) throw new ArgumentException("Keinen Mandanten angegeben.");
			if (gliederung == 0) throw new ArgumentException("Keine Gliederung angegeben.");

			BilanzInterface bi;
			// A cached null is also returned, so a Mandant or Gliederung that failed once is not
			// loaded again.
			if(TryGetInterfaceCached(mandantNr, gliederung, out bi))
				return bi;
				
			try
			{
				// Captured before loading, because loading can add this Mandant to the pool list
				// and switch CacheMode on partway through.
				bool cachMode = CacheMode;

				// The connection is kept open here so LoadMandant below can reuse it; the finally
				// block releases it once.
				var bAuswertung = LoadAuswertung(mandantNr, gliederung, false);
				if (bAuswertung == null)
				{
					AddInterfaceCache(mandantNr, gliederung, null);
					return null;
				}

				var mand = LoadMandant(mandantNr, false);
				// A Mandant without Wirtschaftsjahre is cached as null just like a missing one.
				if(mand == null || mand.Rechnungswesen.Wirtschaftsjahre.Count == 0)
				{
					AddInterfaceCache(mandantNr, gliederung, null);
					return null;
				}

				// The Wirtschaftsjahre serve as the Zeitraeume the interface uses to map dates to
				// periods.
				bi = new BilanzInterface(vallaliaLw, mandantNr, stichtag, bAuswertung, mand.Rechnungswesen.Wirtschaftsjahre);
				if (cachMode)
					bi.EnableCacheMode();

				// Also subscribes to Disposed so the cache entry disappears when the caller
				// disposes the interface.
				AddInterfaceCache(mandantNr, gliederung, bi);

				return bi;
			}
			finally
			{
				// Releases only a dedicated cache-mode connection; pool connections are left
				// alone.
				ReleaseConnectionMand(mandantNr);
			}
		}

		private bool TryGetInterfaceCached(uint mandantNr, uint gliederung, out BilanzInterface item)
		{
			Dictionary<uint, BilanzInterface> mandantInterfaces;
			if (interfaces.TryGetValue(mandantNr, out mandantInterfaces))
				return mandantInterfaces.TryGetValue(gliederung, out item);

			item = null;
			return false;
		}

		private void AddInterfaceCache(uint mandantNr, uint gliederung, BilanzInterface interf)
		{
			Dictionary<uint, BilanzInterface> mandantInterfaces;
			if(!interfaces.TryGetValue(mandantNr, out mandantInterfaces))
			{
				mandantInterfaces = new Dictionary<uint, BilanzInterface>();
				interfaces.Add(mandantNr, mandantInterfaces);
			}
			
			// Dictionary.Add throws on a duplicate key, which is why callers check the cache
			// first.
			mandantInterfaces.Add(gliederung, interf);
			if (interf != null)
				interf.Disposed += new EventHandler(bilanzInterface_Disposed);
		}

		private void RemoveInterfaceCache(BilanzInterface interf)
		{
			if (interf == null) throw new ArgumentNullException("interf");
			// Reached from the Disposed handler, after the interface has set IsDisposed, and looks
			// the entry up by MandantNr and BilanzAuswertungNr; an emptied Mandant entry is
			// removed entirely.
			if (!interf.IsDisposed) throw new ArgumentException("Die Schnittstelle wurde noch nicht freigegeben.");

			Dictionary<uint, BilanzInterface> mandantInterfaces;
			if (interfaces.TryGetValue(interf.MandantNr, out mandantInterfaces) && mandantInterfaces.Remove(interf.BilanzAuswertungNr))
			{
				if (mandantInterfaces.Count == 0)
					interfaces.Remove(interf.MandantNr);

				interf.Disposed -= new EventHandler(bilanzInterface_Disposed);
			}
		}
		
		private Mandant LoadMandant(uint mandantNr, bool releaseConnection)
		{
			Mandant mand;
			if (mandanten.TryGetValue(mandantNr, out mand))
				return mand;

			try
			{
				// The Mandant record is read through the Org connection; a null result is cached
				// as well.
				mand = MandantenManager.LoadMandant<Mandant>(connectionPool.GetOrg(0), mandantNr);
				if (mand != null)
				{
					// Zeitraeume and Sachkonten are read through the Mandant connection, which may
					// be dedicated in cache mode.
					BilanzConnection connMand = GetConnectionMand(mandantNr);
					MandantenManager.LoadZeitraeume(connMand.Connection, mand);
					MandantenManager.LoadSachkonten(vallaliaLw, connMand.Connection, connectionPool.GetOrg(0), connectionPool.GetRew(), mand);
				}

				mandanten.Add(mandantNr, mand);
				return mand;
			}
			finally
			{
				if (releaseConnection)
					ReleaseConnectionMand(mandantNr);
			}
		}
		
		/// <summary>Lädt die gewünschte Bilanzauswertung.</summary>
		/// <param name="mandantNr">Mandantennummer der Bilanz.</param>
		/// <param name="gliederung">Nummer der gewünschten Gliederung.</param>
		/// <returns>Die gewünschte Bilanzauswertung. NULL falls kein Ergebnis gefunden oder erstellt werden konnte.</returns>
		public AuswertungBilanz LoadAuswertung(uint mandantNr, uint gliederung)
		{
			return LoadAuswertung(mandantNr, gliederung, true);
		}

		private AuswertungBilanz LoadAuswertung(uint mandantNr, uint gliederung, bool releaseConnection)
		{
			if (mandantNr == 0) throw new ArgumentException("Keinen Mandanten angegeben.");
			if (gliederung == 0) throw new ArgumentException("Keine Gliederung angegeben.");
			
			AuswertungBilanz bilanz;
			if(TryGetAuswertungCached(mandantNr, gliederung, out bilanz))
				return bilanz;

			try
			{
				// Passing false keeps one shared Mandant connection open for both loads, released
				// once in finally.
				Mandant mand = LoadMandant(mandantNr, false);
				if(mand != null)
					bilanz = AuswertungManager.GetBilanzAuswertung(GetConnectionMand(mandantNr).Connection, mand, gliederung);

				// A null result is cached, so the same Gliederung is not looked up again.
				AddAuswertungCache(mandantNr, gliederung, bilanz);

				return bilanz;
			}
			finally
			{
				if(releaseConnection)
					ReleaseConnectionMand(mandantNr);
			}
		}

		private bool TryGetAuswertungCached(uint mandantNr, uint gliederung, out AuswertungBilanz item)
		{
			Dictionary<uint, AuswertungBilanz> auswertungMand;
			if (bilanzAuswertungen.TryGetValue(mandantNr, out auswertungMand))
				return auswertungMand.TryGetValue(gliederung, out item);

			item = null;
			return false;
		}

		private void AddAuswertungCache(uint mandantNr, uint gliederung, AuswertungBilanz auswertung)
		{
			Dictionary<uint, AuswertungBilanz> auswertungMand;
			if(!bilanzAuswertungen.TryGetValue(mandantNr, out auswertungMand))
			{
				auswertungMand = new Dictionary<uint,AuswertungBilanz>();
				bilanzAuswertungen.Add(mandantNr, auswertungMand);
			}

			auswertungMand.Add(gliederung, auswertung);
		}

		private void bilanzInterface_Disposed(object sender, EventArgs e)
		{
			RemoveInterfaceCache((BilanzInterface)sender);
		}
		
		/// <summary>Gibt alle verwendeten Ressourcen frei.</summary>
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Copied first because each interface's Dispose raises Disposed, which removes
				// entries from interfaces during enumeration.
				var interfacesList = new List<BilanzInterface>();
				foreach(var mand in interfaces.Values)
					interfacesList.AddRange(mand.Values);

				foreach(var interf in interfacesList)
				{
					// Null entries are the cached failures from LoadBilanzInterface.
					if(interf != null)
						interf.Dispose();
				}
				interfaces.Clear();

				// just to make sure
				var mandantenArr = new List<uint>(connectionsMand.Keys);
				// Keys are copied because ReleaseConnectionMand removes from connectionsMand.
				foreach (var mandantenNr in mandantenArr)
					ReleaseConnectionMand(mandantenNr);
				connectionsMand.Clear();
				connectionsMandPool.Clear();
				
				if(ownConnectionPool && connectionPool != null)
					connectionPool.Dispose();
				
				connectionPool = null;

				bilanzAuswertungen.Clear();
				mandanten.Clear();
			}
		}

		private readonly string vallaliaLw;
		private VallaliaConnectionPool connectionPool;
		private bool ownConnectionPool;
		private readonly Dictionary<uint, BilanzConnection> connectionsMand;
		private readonly List<uint> connectionsMandPool;
		private readonly DateTime stichtag;
		private readonly Dictionary<uint, Dictionary<uint, BilanzInterface>> interfaces;
		private readonly Dictionary<uint, Dictionary<uint, AuswertungBilanz>> bilanzAuswertungen;
		private readonly Dictionary<uint, Mandant> mandanten;

		/// <summary>
		/// With 10, CacheMode switches on once the 11th distinct Mandant has taken a pool
		/// connection.
		/// </summary>
		internal const int CacheModeAt = 10;
	}
}
