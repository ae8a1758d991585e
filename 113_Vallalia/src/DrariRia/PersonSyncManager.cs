/*
 * Copies Person and Mandant objects, read through a ManagerPool, into the older Stamm address and
 * organisation records and saves them over VallaliaDbConnection. UpdateAdresse looks up the
 * AdresseToPerson link, then loads or creates the Stamm.Adresse. Copy overwrites its names, postal
 * addresses, contacts and bank accounts, and the address is saved before the link and the bank ids
 * are written back through the pool. The Mandant methods map legal form and tax data, add missing
 * Kassenzeichen and create new Mandant rows together with their address. Both connections open
 * lazily, either for the pool's Laufwerk or for a destination Firma's data files, and tracing goes
 * to a log file listener that lives from the constructor until Dispose.
 */
using Vallalia;
using Vallalia.Stamm;
using Stamm = Vallalia.Stamm;

using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Vallalia.Data;
using Vallalia.Security;
using Vallalia.Common;

namespace DrariRia {
	/// <summary>
	/// Synchronisiert Person-Eigenschaften der PSQL-Datenbank mit den Adresstammdaten.
	/// </summary>
	/// <seealso cref="System.IDisposable" />
	public sealed class PersonSyncManager : IDisposable {
		/// <summary>
		/// Static, so it is shared by every instance. Each instance adds its own log file listener
		/// in the constructor and removes it in Dispose, so while two instances live, their
		/// messages reach both log files.
		/// </summary>
		private static readonly TraceSource ts = new TraceSource("PersonSyncManager", SourceLevels.Information);
		private static readonly string[] UnsupportedKommArt = { "Analog", "ISDN", "Pager" };
		private readonly IAccount account;
		private readonly ManagerPool mgrPool;
		/// <summary>
		/// True only when the constructor built the pool from a Laufwerk. Dispose frees the pool
		/// only in that case, so a pool passed in by the caller stays usable after this manager is
		/// disposed.
		/// </summary>
		private readonly bool ownPool;
		/// <summary>
		/// Cache of countries, filled on the first call to GetAccessLaenderkennung and kept for the
		/// lifetime of the instance. Lookups use the ISOCode2 of the new Land as the key. A load
		/// that returns null is retried on the next call.
		/// </summary>
		private Dictionary<string, Stamm.Land> laender;
		/// <summary>
		/// Opened on first use by AdrConn. Dispose rolls back its open transaction and sets the
		/// field to null.
		/// </summary>
		private VallaliaDbConnection adrConn;
		/// <summary>
		/// Opened on first use by OrgConn. Dispose handles it the same way as adrConn.
		/// </summary>
		private VallaliaDbConnection orgConn;
		/// <summary>
		/// When set, both connections point at this Firma's database files under AccessPfad instead
		/// of the Laufwerk's standard databases.
		/// </summary>
		private readonly Firma destFirma;
		private Vallalia.Diagnostics.LogFileTraceListener logFile;

		/// <summary>
		/// Initializes a new instance of the <see cref="PersonSyncManager" /> class.
		/// </summary>
		/// <param name="laufwerk">Das Laufwerk, welches die Datenbank enthält, auf welche dieser Manager zugreift.</param>
		public PersonSyncManager(string laufwerk) : this(laufwerk, null, null) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="PersonSyncManager"/> class.
		/// </summary>
		/// <param name="pool">Der BusinessObjects Manager Pool.</param>
		/// <exception cref="ArgumentNullException">pool</exception>
		public PersonSyncManager(ManagerPool pool) : this(null, pool ?? throw new ArgumentNullException(nameof(pool)), null) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="PersonSyncManager" /> class.
		/// </summary>
		/// <param name="pool">Der BusinessObjects Manager Pool.</param>
		/// <param name="destFirma">The dest firma.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public PersonSyncManager(ManagerPool pool, Firma destFirma) : this(null, pool ?? throw new ArgumentNullException(nameof(pool)), destFirma) { }

		/// <summary>
		/// Every public constructor ends here. A non-null pool is used as given. Otherwise a pool
		/// is built from laufwerk, which must then be non-empty. The order of checks is:
		/// authentication mode, then logged-in account, then the destination Firma. The log
		/// listener is attached only after all checks pass.
		/// </summary>
		private PersonSyncManager(string laufwerk, ManagerPool pool, Firma destFirma) {
			if (pool == null) {
				if (string.IsNullOrEmpty(laufwerk))
					throw new ArgumentNullException(nameof(laufwerk));
				mgrPool = new ManagerPool(laufwerk);
				ownPool = true;
			} else {
				mgrPool = pool;
			}

			// Only the classic clerk modes are supported. The authenticated account name is stored
			// in the Sachbearbeiter audit fields.
			switch (AuthContext.Mode) {
			case AuthenticationMode.ClassicSachbearbeiter: // guess: Exec/ExecUser of another version, the modes with a logged-in clerk (as 113 KundeninfoSyncManager)
			case AuthenticationMode.ClassicFileFallback:
				// The account's Name becomes the Erstanlage and LetzteAenderung clerk in the audit
				// fields of addresses and contact entries. It is cut to 61 or 50 characters there.
				account = AuthContext.GetAuthenticatedUser(mgrPool.Laufwerk, false);
				break;
			default:
				throw new InvalidOperationException($"Authentifizierungsmodus {AuthContext.Mode} wird nicht unterstützt.");
			}

			// A supported mode with nobody logged in is rejected here, before any connection is
			// opened.
			if (account == null)
				throw new AccessDeniedException("Kein Benutzer angemeldet.");
			if (destFirma != null) {
				// The Firma must have an AccessPfad and a set ImportKennung. The Kennung read from
				// its path must also equal ImportKennung. Otherwise its data directory is not the
				// one that was imported, and an ArgumentException stops construction.
				if (string.IsNullOrEmpty(destFirma.AccessPfad) || destFirma.ImportKennung == Guid.Empty)
					throw new ArgumentException($"Die Firma {destFirma.Nummer} - {destFirma.Bezeichnung} wurde nicht über die Basiseinrichtung für eine Installation erstellt.");
				if (destFirma.KennungFromPath != destFirma.ImportKennung)
					throw new ArgumentException($"Auf das Datenverzeichnis der Firma {destFirma.Nummer} - {destFirma.Bezeichnung} kann nicht zugegriffen werden.");
				this.destFirma = destFirma;
			}

			// Registered on the static TraceSource, so every TraceInformation or TraceEvent call
			// below is also written to this file until Dispose removes it.
			logFile = new Vallalia.Diagnostics.LogFileTraceListener(mgrPool.Laufwerk, "PersonUpdater");
			ts.Listeners.Add(logFile);
		}

		/// <summary>
		/// Opens the connection on first access and reuses it afterwards. Without a destination
		/// Firma it uses the Laufwerk's address database. With one it opens that Firma's own file
		/// through OpenFirmaAdr. Because Dispose resets the field to null, a later access opens a
		/// new connection.
		/// </summary>
		private VallaliaDbConnection AdrConn {
			[ReadWriteDbAccess]
			get {
				if (adrConn == null) {
					if (destFirma == null)
						adrConn = new VallaliaDbConnection(mgrPool.Laufwerk, VallaliaDbTypEnum.Adressen, false);
					else
						adrConn = OpenFirmaAdr();
				}
				return adrConn;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[ReadWriteDbAccess]
		[UsesTable(VallaliaDbTypEnum.Adr, TdfName = "hmdadr.tdf")]
		private VallaliaDbConnection OpenFirmaAdr() {
			// The file name is joined under the Firma's AccessPfad, for example AccessPfad "D:\F1"
			// gives "D:\F1\vallalia\hmdadr.mdb".
			return new VallaliaDbConnection(mgrPool.Laufwerk, Path.Combine(destFirma.AccessPfad, @"vallalia\hmdadr.mdb"), false);
		}

		/// <summary>
		/// Same lazy pattern as AdrConn, for the organisation master data: the Laufwerk's
		/// Stammdaten database, or the Firma's hmdorg.mdb.
		/// </summary>
		private VallaliaDbConnection OrgConn {
			[ReadWriteDbAccess]
			get {
				if (orgConn == null) {
					if (destFirma == null)
						orgConn = new VallaliaDbConnection(mgrPool.Laufwerk, VallaliaDbTypEnum.Stammdaten, false);
					else
						orgConn = OpenFirmaOrg();
				}
				return orgConn;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[ReadWriteDbAccess]
		[UsesTable(VallaliaDbTypEnum.Org, TdfName = "hmdorg.tdf")]
		private VallaliaDbConnection OpenFirmaOrg() {
			// Same path rule as OpenFirmaAdr, with hmdorg.mdb in place of hmdadr.mdb.
			return new VallaliaDbConnection(mgrPool.Laufwerk, Path.Combine(destFirma.AccessPfad, @"vallalia\hmdorg.mdb"), false);
		}

		/// <summary>
		/// Gibt den Manager Pool (falls selbst erstellt), die Verbindungen und die Protokolldatei frei.
		/// </summary>
		public void Dispose() {
			if (ownPool) {
				mgrPool?.Dispose();
			}

			// Any transaction still open on a connection is rolled back before the connection is
			// disposed, so work that was never committed is discarded. Clearing the field makes a
			// second Dispose call skip this block.
			if (adrConn != null) {
				adrConn.ActiveTransaction?.Rollback();
				adrConn.Dispose();
				adrConn = null;
			}

			if (orgConn != null) {
				orgConn.ActiveTransaction?.Rollback();
				orgConn.Dispose();
				orgConn = null;
			}

			// The listener is taken off the shared TraceSource before it is disposed, so traces
			// from other instances never reach a disposed listener. Flush runs for the listeners
			// that remain.
			if (logFile != null) {
				ts.Listeners.Remove(logFile);
				ts.Flush();
				logFile.Dispose();
				logFile = null;
			}
		}

		#region Organisationsstammdaten

		/// <summary>
		/// Updates the mandant.
		/// </summary>
		/// <param name="psqlMandant">The PSQL new mandant.</param>
		/// <exception cref="ArgumentNullException"></exception>
		[ReadWriteDbAccess]
		public void UpdateMandant(Mandant psqlMandant) {
			// Finds the import record for the Mandant Id. Its OldNummer is the Mandant number in
			// the old organisation data. A missing import record or a missing old Mandant only
			// writes a trace and returns without changes. Otherwise UpdateMandant loads the Person
			// and adds missing Kassenzeichen.
			MandImport imp = mgrPool.GetManager<MandImportManager>().FindMandImport(psqlMandant.Id, false);
			if (imp == null) {
				ts.TraceInformation("Zum Mandant (Mandantnummer:{0}; MandantId:{1}) wurde kein Importdatensatz gefunden.", psqlMandant.Nummer, psqlMandant.Id);
				return;
			}
			Stamm.Mandant accessMandant = MandantenManager.LoadMandant<Stamm.Mandant>(OrgConn, (uint)imp.OldNummer);
			if (accessMandant == null) {
				ts.TraceInformation("Mandant {0} wurde in Access nicht gefunden.", imp.OldNummer);
				return;
			}

			UpdateMandant(psqlMandant, accessMandant);
		}

		/// <summary>
		/// Aktualisiert den Mandanten für den Import.
		/// </summary>
		/// <param name="laufwerk">The laufwerk.</param>
		/// <param name="orgConn">The org conn.</param>
		/// <param name="psqlMandant">The PSQL mandant.</param>
		[ReadWriteDbAccess]
		public void UpdateMandantForImport(string laufwerk, VallaliaDbConnection orgConn, Mandant psqlMandant) {
			// A positive Id is looked up like in UpdateMandant. Id 0 or below falls back to a
			// lookup by the Mandant's Nummer. For example, a Mandant not yet saved with Id 0 and
			// Nummer 4711 is found through Nummer 4711.
			MandImport imp;
			if (psqlMandant.Id > 0) {
				imp = mgrPool.GetManager<MandImportManager>().FindMandImport(psqlMandant.Id, false);
			}
			else {
				imp = mgrPool.GetManager<MandImportManager>().FindVbMdnrInMandImport(psqlMandant.Nummer);
			}

			if (imp == null) {
				ts.TraceInformation("Zum Mandant (Mandantnummer:{0}; MandantId:{1}) wurde kein Importdatensatz gefunden.", psqlMandant.Nummer, psqlMandant.Id);
				return;
			}

			// The Mandant is loaded through this manager's OrgConn. The save at the end goes
			// through the laufwerk and orgConn arguments.
			Stamm.Mandant accessMandant = MandantenManager.LoadMandant<Stamm.Mandant>(OrgConn, (uint)imp.OldNummer);
			if (accessMandant == null) {
				ts.TraceInformation("Mandant {0} wurde in Access nicht gefunden.", imp.OldNummer);
				return;
			}

			// The same UStId is written both to the accounting record and to the address ID
			// number, and the legal form is recomputed from the source on every call.
			accessMandant.Rechnungswesen.UstIdNummer = psqlMandant.UStId;
			accessMandant.Adresse.IDNummer = psqlMandant.UStId;
			accessMandant.Rechtsform = MapRechtsform(psqlMandant);

			MandantenManager.UpdateMandant(laufwerk, orgConn, accessMandant);
		}

		/// <summary>
		/// Mappt die Rechtsform aus dem neuen Stammdaten in die alten VALLALIA-Rechtsform.
		/// </summary>
		/// <param name="mandant">Der Mandant.</param>
		/// <returns></returns>
		public MandantRechtsForm MapRechtsform(Mandant mandant) {
			// A null mandant or a missing Rechtsform gives Undefiniert for both the kind and the
			// form. Both lines stay null-safe on their own, and because of the null-conditional
			// access rechtsformArt is nullable, which is why HasValue is tested below.
			var rechtsformArt = mandant?.Rechtsform?.Rechtsform == null ? RechtsformArten.Undefiniert : mandant?.Rechtsform?.Rechtsform.Art;
			var rechtsform = mandant?.Rechtsform?.Rechtsform == null ? Rechtsformen.Undefiniert : mandant?.Rechtsform?.Rechtsform.RF;
			//Spezialfall
			if (rechtsform == Rechtsformen.GmbHCoKG) {
				return MandantRechtsForm.GmbHCOKG;
			}

			// Example: RF is not GmbHCoKG and Art is Personengesellschaft, so the result is
			// Personengesellschaft. A kind that is not listed in the switch falls through to
			// Undefiniert.
			if (rechtsformArt.HasValue) {
				switch (rechtsformArt) {
				case RechtsformArten.Kapitalgesellschaft:
					return MandantRechtsForm.Kapitalgesellschaft;
				case RechtsformArten.Personengesellschaft:
					return MandantRechtsForm.Personengesellschaft;
				case RechtsformArten.Einzelunternehmen:
					return MandantRechtsForm.Einzelunternehmen;
				case RechtsformArten.Verein:
					return MandantRechtsForm.Verein;
				default:
					break;
                }
			}

			return MandantRechtsForm.Undefiniert;
		}

		/// <summary>
		/// Steuerpflichten auf das alte Steuernummer-Model.
		/// </summary>
		/// <param name="person">Die Person.</param>
		/// <returns></returns>
		public Stamm.SteuernummerCollection MapSteuerpflichtToSteuernummerCollection(Person person) {
			// A null person gives null, not an empty collection. A person with no entries gives an
			// empty collection. Otherwise each entry of Steuerpflichten becomes one
			// MandantenFinanzamt, in list order, with the Finanzamt number cast to uint.
			var uscl = new List<MandantenFinanzamt>();

			if(person == null) {
				return null;
            }
			else if (person.Steuerpflichten == null || person.Steuerpflichten.Count == 0) {
				return new Stamm.SteuernummerCollection(new List<MandantenFinanzamt>());
            }

			foreach (var stpfl in person.Steuerpflichten) {
				// Reads Eigenschaft and its FA without a null check, so an entry missing either
				// one throws a NullReferenceException and no collection is returned.
				MandantenFinanzamt ffaSteuernummer = new MandantenFinanzamt((uint)stpfl.Eigenschaft.FA.Nummer, stpfl.Eigenschaft.StNr, MapSteuerart(stpfl.Eigenschaft.Steuerart));
				uscl.Add(ffaSteuernummer);
			}

			return new Stamm.SteuernummerCollection(uscl);
		}

		/// <summary>
		/// Mappt die neue Steuerart auf alte Steuerart.
		/// </summary>
		/// <param name="steuerart">Die Steuerart.</param>
		/// <returns></returns>
		private MandantFinanzamtSteuerArt MapSteuerart(Steuerarten steuerart) {
			// Maps the kinds one to one, with two renames: Betriebssteuer maps to
			// Betriebssteuernummer and Grundsteuer maps to Grund_Gewerbesteuer. Any kind not
			// listed, including values added later, gives Undefiniert.
			switch (steuerart) {
			case Steuerarten.Einkommensteuer:
				return MandantFinanzamtSteuerArt.Einkommensteuer;
			case Steuerarten.Betriebssteuer:
				return MandantFinanzamtSteuerArt.Betriebssteuernummer;
			case Steuerarten.Erbschaftsteuer:
				return MandantFinanzamtSteuerArt.Erbschafts_Schenkungssteuer;
			case Steuerarten.Gewerbesteuer:
				return MandantFinanzamtSteuerArt.Gewerbesteuer;
			case Steuerarten.Grundsteuer:
				return MandantFinanzamtSteuerArt.Grund_Gewerbesteuer;
			case Steuerarten.Koerperschaftsteuer:
				return MandantFinanzamtSteuerArt.Koerperschaftsteuer;
			case Steuerarten.Umsatzsteuer:
				return MandantFinanzamtSteuerArt.Umsatzsteuer;
			case Steuerarten.Lohnsteuer:
				return MandantFinanzamtSteuerArt.Lohnsteuer;
			default:
				return MandantFinanzamtSteuerArt.Undefiniert;
			}
		}

		/// <summary>
		/// The Person is loaded on demand before the Kassenzeichen sync.
		/// </summary>
		private void UpdateMandant(Mandant psqlMandant, Stamm.Mandant accessMandant) {
			if (!psqlMandant.PersonLoaded) {
				mgrPool.GetManager<MandantManager>().LoadPerson(psqlMandant);
			}

			SyncKassenzeichen(psqlMandant, accessMandant);
		}

		private void SyncKassenzeichen(Mandant psqlMandant, Stamm.Mandant accessMandant) {
			// Only adds rows, never changes or removes existing ones. Existing Kassenzeichen for
			// the old Mandant number are loaded once, and each live Betriebsstaette with a
			// Gemeinde and a non-empty Kassenzeichen that is not yet stored gets one new row.
			var kassenzeichen = KassenzeichenManager.LoadKassenzeichen<Stamm.MandantenKassenzeichen>(OrgConn, new[] { accessMandant.Nummer }).ToList();
			var newKassenzeichen = new List<Stamm.MandantenKassenzeichen>();

			if (!psqlMandant.BetriebsstaettenLoaded) {
				mgrPool.GetManager<MandantManager>().LoadBetriebsstaetten(psqlMandant);
			}

			foreach (Betriebsstaette betriebsstaette in psqlMandant.Betriebsstaetten) {
				if (betriebsstaette.Geloescht)
					continue;

				// The comparison is an exact string match against the rows loaded from the
				// database only, not against newKassenzeichen. Two Betriebsstaetten with the same
				// new Kassenzeichen therefore each add a row.
				if (kassenzeichen.FirstOrDefault(x => x.Kassenzeichen == betriebsstaette.Kassenzeichen) != null)
					continue;

				if (betriebsstaette.Gemeinde != null && !string.IsNullOrEmpty(betriebsstaette.Kassenzeichen)) {
					ts.TraceInformation($"Kassenzeichen {betriebsstaette.Kassenzeichen} (Gewerbesteuer) für die Gemeindenummer {betriebsstaette.Gemeinde.Nummer} wird hinzugefügt.");

					newKassenzeichen.Add(
						new Stamm.MandantenKassenzeichen {
							MandantenNr = accessMandant.Nummer,
							BescheidArtId = 1,
							GemeindeNr = betriebsstaette.Gemeinde.Nummer,
							Kassenzeichen = betriebsstaette.Kassenzeichen,
						});
				}
			}

			// Runs even when newKassenzeichen is empty, and uses OrgConn without starting a
			// transaction of its own.
			KassenzeichenManager.Insert(OrgConn, newKassenzeichen);
		}

		/// <summary>
		/// Erstellt den neuen Mandanten samt Adresse aus dem PSQL-Model.
		/// </summary>
		/// <param name="adrConn">Die Adress-Verbindung in die die Adresse gespeichert wird.</param>
		/// <param name="orgConn">Die Organisationsstammdaten-Verbindung in die der Mandant gespeichert wird.</param>
		/// <param name="source">Die Quelle (Person im PSQL-Model).</param>
		/// <param name="adresscode">Der Adresscode.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="AccessDeniedException"></exception>
		public Stamm.Mandant CreateMandant(VallaliaDbConnection adrConn, VallaliaDbConnection orgConn, Mandant source, string adresscode) {
			// The caller owns both connections and their transactions; nothing is committed or
			// rolled back here. The address gets Mandantennummer set to source.Nummer. The Mandant
			// row is then created with that address's Adresscode. Any error is traced and
			// rethrown, except an error while creating the Mandant folders, which is only traced.
			Stamm.Mandant mdn;
			try {
				// A Person whose Kundennummer is 0 loses the Kundennummer derived from the Mandant
				// number, because Copy empties it.
				var adr = CreateAdresse(adrConn, source.Person, adresscode, (uint)source.Nummer);
				mdn = CreateMandant(orgConn, source, adr);
				mdn.Rechnungswesen.UstIdNummer = source.UStId;
				// The Mandant row is already inserted, so the number goes into it afterwards.
				VallaliaDataConnector.ExecuteNonQuery(orgConn, "UPDATE MandantenREW SET UStIDNr = @UStIDNr WHERE Mandantennummer = @Mandantennummer", mdn.Rechnungswesen.UstIdNummer, (double)mdn.Nummer);

				try {
					// Opening the Mandant connection is what creates the folders. A failure here
					// is only traced so that the new Mandant is still returned.
					CreateMandantenordner(mdn.Nummer);
				}
				catch (Exception ex) {
					Trace.TraceError(ex.ToString());
				}
			}
			catch (Exception ex) {
				Trace.TraceError(ex.ToString());
				throw;
			}
			return mdn;
		}

		/// <summary>
		/// Erstellt den neuen Mandanten samt Adresse aus dem PSQL-Model.
		/// </summary>
		/// <param name="source">Die Quelle (Person im PSQL-Model).</param>
		/// <param name="adresscode">Der Adresscode.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="AccessDeniedException"></exception>
		public Stamm.Mandant CreateMandant(Mandant source, string adresscode) {
			// Starts transactions on both lazy connections and commits the address before the
			// organisation data. On any exception both are rolled back and the exception is
			// rethrown. The folders are created after both commits, so a folder failure cannot
			// undo the new Mandant.
			Stamm.Mandant mdn;
			try {
				AdrConn.StartTransaction();
				OrgConn.StartTransaction();
				// This overload saves through the private UpdateAdresse, which also calls
				// StartTransaction on AdrConn while the transaction started above is still open.
				var adr = CreateAdresse(source.Person, adresscode, (uint)source.Nummer);
				mdn = CreateMandant(source, adr);
				AdrConn.ActiveTransaction.Commit();
				orgConn.ActiveTransaction.Commit();
				try {
					CreateMandantenordner(mdn.Nummer);
				}
				catch (Exception ex) {
					Trace.TraceError(ex.ToString());
				}
			}
			catch (Exception ex) {
				Trace.TraceError(ex.ToString());
				AdrConn.ActiveTransaction.Rollback();
				orgConn.ActiveTransaction.Rollback();
				throw;
			}
			return mdn;
		}

		private Stamm.Mandant CreateMandant(VallaliaDbConnection orgConn, Mandant source, Stamm.Adresse adresse) {
			// Builds the clerk text as "SBNummer FullName", for example SBNummer 12 and FullName
			// "Anna Berg" give "12 Anna Berg", limited to 50 characters. The name is limited to
			// 100 characters, and the Adresscode doubles as Suchname. Only this overload sets
			// Rechtsform through MapRechtsform.
			var cfg = new Vallalia.Data.VallaliaCfg(mgrPool.Laufwerk);
			var sb = mgrPool.LoggedInSachbearbeiter;
			var erstanlageSB = $"{sb.SBNummer} {sb.FullName}";
			if (erstanlageSB.Length > 50) {
				erstanlageSB = erstanlageSB.Substring(0, 50);
			}

			// source.Nummer is cast to uint and becomes the number of the new Mandant.
			var mdn = new Stamm.Mandant((uint)source.Nummer) {
				Name = Strings.CutToLength(source.Bezeichnung, 100),
				Adresscode = adresse.Adresscode,
				Suchname = adresse.Adresscode,
				DatenLaufwerk = $"{cfg.StdMandLaufwerk}",
				Erstanlage = DateTime.Now,
				Rechtsform = MapRechtsform(source),
				ErstanlageSachbearbeiter = Strings.CutToLength(erstanlageSB, 50),
			};

			MandantenManager.CreateMandant(orgConn, mdn);
			return mdn;
		}

		/// <summary>
		/// Same construction as the overload taking a connection, but it writes through OrgConn and
		/// leaves Rechtsform unset.
		/// </summary>
		private Stamm.Mandant CreateMandant(Mandant source, Stamm.Adresse adresse) {
			var cfg = new Vallalia.Data.VallaliaCfg(mgrPool.Laufwerk);
			var sb = mgrPool.LoggedInSachbearbeiter;
			var erstanlageSB = $"{sb.SBNummer} {sb.FullName}";
			if (erstanlageSB.Length > 50) {
				erstanlageSB = erstanlageSB.Substring(0, 50);
			}

			var mdn = new Stamm.Mandant((uint)source.Nummer) {
				Name = Strings.CutToLength(source.Bezeichnung, 100),
				Adresscode = adresse.Adresscode,
				Suchname = adresse.Adresscode,
				DatenLaufwerk = $"{cfg.StdMandLaufwerk}",
				Erstanlage = DateTime.Now,
				ErstanlageSachbearbeiter = Strings.CutToLength(erstanlageSB, 50),
			};

			MandantenManager.CreateMandant(OrgConn, mdn);
			return mdn;
		}

		/// <summary>
		/// Öffnet und schließt eine Verbindung zum Mandanten, wodurch die Mandantenordner angelegt werden.
		/// </summary>
		/// <param name="mdnr">The mdnr.</param>
		[UsesTable(VallaliaDbTypEnum.Mand, TableName = "Passwort", DisableAssemblyAttributes = true)]
		[UsesTable(VallaliaDbTypEnum.Mand, TableName = "Passwoerter", DisableAssemblyAttributes = true)]
		private void CreateMandantenordner(uint mdnr) {
			// The connection is disposed as soon as it is opened.
			using (var mdnConn = new VallaliaDbConnection(mgrPool.Laufwerk, VallaliaDbTypEnum.Mand, mdnr, true)) {
				//No save needed; (currently only) opens and closes a connection for a mandant
			}
		}

		#endregion

		#region Person zu Adressstammdaten

		/// <summary>
		/// Updates the adresse.
		/// </summary>
		/// <param name="source">The sources.</param>
		/// <param name="createAdresse">if set to <c>true</c> [create adresse].</param>
		/// <param name="adresse"></param>
		/// <param name="selektionen">Liste der Selektionen, welche in der Adresse severwendet werden.</param>
		/// <returns></returns>
		public bool UpdateAdresse(Person source, bool createAdresse, out Stamm.Adresse adresse, params Stamm.AdressenSelektion[] selektionen) {
			// Passes a null adresscode, so an address created by this call starts without a preset
			// Adresscode.
			return UpdateAdresse(source, createAdresse, null, out adresse, selektionen);
		}

		/// <summary>
		/// Updates the adresse.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="createAdresse">if set to <c>true</c> [create adresse].</param>
		/// <param name="adresscode">The adresscode.</param>
		/// <param name="adresse">The adresse.</param>
		/// <param name="selektionen">Liste der Selektionen, welche in der Adresse severwendet werden.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		[ReadWriteDbAccess]
		public bool UpdateAdresse(Person source, bool createAdresse, string adresscode, out Stamm.Adresse adresse, params Stamm.AdressenSelektion[] selektionen) {
			// Returns true only when address data changed and was saved. It returns false and does
			// nothing when there is no link and createAdresse is false, when the link found with
			// true belongs elsewhere, when the link is marked deleted, or when the linked address
			// is missing and createAdresse is false. In that last case adresse is returned as
			// null.
			if (source == null)
				throw new ArgumentNullException(nameof(source));

			ts.TraceInformation("=== Person {0} {1} wird in den Adressstammdaten aktualisiert. ===", source.Id, source);

			AdresseToPersonManager ratp = mgrPool.GetManager<AdresseToPersonManager>();
			AdresseToPerson rat = ratp.FindPersonId(source.Id);
			bool isNew = false;

			// A link marked deleted is found by the plain lookup and handled in the else branch,
			// so sync is switched off for that Person without creating anything.
			if (rat == null) {
				if (createAdresse == false) {
					ts.TraceInformation("Zur Person (PersonId:{0}) wurde kein Importdatensatz gefunden.", source.Id);
					adresse = null;
					return false;
				}

				// A second lookup, with true, can still find a link. Its ImportFirmaId and Firma
				// are traced, and the address is left untouched.
				rat = ratp.FindPersonId(source.Id, true);
				if (rat != null) {
					mgrPool.Firmen.TryGetValue(rat.ImportFirmaId, out Firma fir);
					ts.TraceInformation("Die Person {0} wird mit der Adresse mit dem Adresscode '{1}' in Firma Id {2} - {3} synchronisiert. Adresse wird nicht geändert.", source, rat.Adresscode, rat.ImportFirmaId, fir);
					adresse = null;
					return false;
				}

				// A new address here gets mdnr 0, so it has Mandantennummer 0 and no Kundennummer
				// unless the Person has one.
				adresse = CreateAdresse(adresscode, 0);
				isNew = true; //InsertNew wird benötigt, weil z.B. mehrere Personen auf die selbe Adresse greifen könnten.
			}
			else {
				if (rat.Geloescht) {
					ts.TraceInformation("Synchronisation der Person {0} zu {1} ist abgeschaltet.", source.Id, rat.Adresscode);
					adresse = null;
					return false;
				}

				// Loaded with every part (AdressLoaderFlags.All), because the private
				// UpdateAdresse throws unless contacts and bank accounts are loaded.
				adresse = AdressenManager.LoadAdresse<Stamm.Adresse>(AdrConn, rat.Adresscode, AdressLoaderFlags.All);
				if (adresse == null) {
					ts.TraceEvent(TraceEventType.Warning, 0, "Adresscode {0} wurde nicht gefunden.", rat.Adresscode);
					if (createAdresse == false) {
						return false;
					}

					adresse = CreateAdresse(adresscode, 0);
					isNew = true; //InsertNew wird benötigt, weil z.B. mehrere Personen auf die selbe Adresse greifen könnten.
				}
			}

			// Adding a requested selection sets forceSave, so the address is saved even when Copy
			// finds no other change.
			bool forceSave = false;
			if (selektionen != null) {
				ApplySelektionen(adresse, ref forceSave, selektionen);
			}

			// A Person without a link gets a new one for the pool's standard Firma. Its Id stays 0
			// until it is inserted below.
			if (rat == null) {
				rat = new AdresseToPerson {
					Person = source,
					ImportFirmaId = mgrPool.StandardFirmaId,
				};
			}

			// The address is saved first. rat.Adresscode is then taken from the saved address, and
			// the link's Changed flag decides below whether it is written.
			var result = UpdateAdresse(source, adresse, forceSave, isNew);
			rat.Adresscode = adresse.Adresscode;

			using (var tra = mgrPool.StartTransaction()) {
				// Id 0 means the link was created above and is inserted, otherwise the existing
				// row is updated.
				if (rat.Changed) {
					if (rat.Id == 0) {
						ratp.InsertNew(rat);
					}
					else {
						ratp.UpdateExisting(rat);
					}

					ts.TraceInformation("Verknüpfung zwischen Person {0} und Adresse {1} erstellt.", rat.PersonId, rat.Adresscode);
				}

				var bankmanager = mgrPool.GetManager<BankverbindungManager>();
				// A NewBankVerb marks an old bank row that CopyBankverbindungen created for an
				// unmatched bank account. Its ID, as it stands after SaveAdresse, is copied into
				// the AccessId of the carried Bankverbindung so that later syncs find the row by
				// id.
				foreach (var newBankVerb in adresse.Bankverbindungen.OfType<NewBankVerb>()) {
					newBankVerb.NewBank.AccessId = newBankVerb.ID;
				}

				// Writes back every live bank account whose Eigenschaft changed, which covers
				// AccessId values set here or in CopyBankverbindungen. Everything runs in the pool
				// transaction and is committed only when StartTransaction returned a transaction
				// object.
				foreach (var newAccess in source.Bankverbindungen) {
					if (newAccess.Geloescht)
						continue;
					if (newAccess.Eigenschaft == null)
						continue;
					if (!newAccess.Eigenschaft.Changed)
						continue;

					bankmanager.UpdateExisting(newAccess.Eigenschaft);
					ts.TraceInformation("Bankverbindung mit der IBAN {0} wurde mit der alte Bankverbindung mit der Id {1} verknüpft.", newAccess.Eigenschaft.IBAN, newAccess.Eigenschaft.AccessId);
				}

				if (tra != null)
					tra.Commit();
			}

			ts.TraceInformation("### Abgleich der Person {0} mit der Adresse {1} beendet. ###", source, adresse);
			return result;
		}

		/// <summary>
		/// Aktualisiert die alte Adresse anhand der Informationen einer neuen.
		/// </summary>
		/// <param name="source">Die Quelle.</param>
		/// <param name="destination">Das Ziel.</param>
		/// <param name="anschrift">Die neue(!) Anschrift.</param>
		/// <returns></returns>
		public Stamm.Adresse GetPersonToAdresse(Person source, Stamm.Adresse destination, Anschrift anschrift) {
			// Runs Copy, so the Person's own data and addresses are applied first. A non-null
			// anschrift then replaces the postal address lines. Nothing is saved, and destination
			// is returned in every case. An anschrift that is neither a street nor a post-box
			// address passes two nulls, so street, post box, Ort, Land and Bundesland are all
			// cleared.
			if (Copy(source, destination)) {
				if (anschrift != null) {
					CopyAnschriften(destination, anschrift as StrassenAnschrift, anschrift as PostfachAnschrift);
				}

				return destination;
			}

			return destination;
		}

		/// <summary>
		/// Loads the selections stored in the database on every call. A requested selection is
		/// added only if the address lacks that Nummer and the database has it. Each addition sets
		/// force. Unknown numbers only produce a warning.
		/// </summary>
		private void ApplySelektionen(Stamm.Adresse adresse, ref bool force, Stamm.AdressenSelektion[] selektionen) {
			var dbselektions = AdressenSelektionManager.LoadSelektionen<Stamm.AdressenSelektion>(AdrConn).ToList();

			foreach (Stamm.AdressenSelektion sel in selektionen) {
				if (adresse.Selektionsarten.Exists(x => x.Nummer == sel.Nummer))
					continue;

				if (dbselektions.Exists(x => x.Nummer == sel.Nummer)) {
					adresse.Selektionsarten.Add(sel);
					ts.TraceInformation("Angeforderte Adressenselektion {0} {1} wird hinzugefügt.", sel.Nummer, sel.Bezeichnung);
					force = true;
				}
				else {
					ts.TraceEvent(TraceEventType.Warning, 0, "Angeforderte Adressenselektion {0} {1} wurde nicht gefunden und wird nicht hinzugefügt.", sel.Nummer, sel.Bezeichnung);
				}
			}
		}

		/// <summary>
		/// Erstellt aus einer Person eine neue Adresse.
		/// </summary>
		/// <param name="source">Die Quelle.</param>
		/// <param name="adresscode">Der Adresscode.</param>
		/// <param name="selektionen">Die Selektionen.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		public Stamm.Adresse CreateAdresse(Person source, string adresscode, params Stamm.AdressenSelektion[] selektionen) {
			// Uses mdnr 0, so the address gets no Mandantennummer and only the Person's own
			// Kundennummer.
			return CreateAdresse(source, adresscode, 0, selektionen);
		}

		/// <summary>
		/// Erstellt aus der Person eine neue Adresse mit der in der Adress-Verbindung eingestellten Adresse.
		/// </summary>
		/// <param name="adrConn">Die Adressverbindung.</param>
		/// <param name="source">Die Sources.</param>
		/// <param name="adresscode">The adresscode.</param>
		/// <param name="selektionen">Liste der Selektionen, welche in der Adresse severwendet werden.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		public Stamm.Adresse CreateAdresse(VallaliaDbConnection adrConn, Person source, string adresscode, params Stamm.AdressenSelektion[] selektionen) {
			// Uses mdnr 0, the same as the overload without a connection, but saves through the
			// given connection.
			return CreateAdresse(adrConn, source, adresscode, 0, selektionen);
		}

		/// <summary>
		/// Erstellt aus einer Person eine neue Adresse.
		/// </summary>
		/// <param name="source">Die Quelle.</param>
		/// <param name="adresscode">Der Adresscode.</param>
		/// <param name="mdnr">The mdnr.</param>
		/// <param name="selektionen">Die Selektionen.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		[CLSCompliant(false)]
		public Stamm.Adresse CreateAdresse(Person source, string adresscode, uint mdnr, params Stamm.AdressenSelektion[] selektionen) {
			// Always saves as a new address (forceSave and asNew both true) through AdrConn and
			// writes no AdresseToPerson link. The selection flag is ignored because forceSave is
			// already true, and so is the save result.
			if (source == null)
				throw new ArgumentNullException(nameof(source));

			ts.TraceInformation("=== Person {0} {1} wird in den Adressstammdaten ohne Verknüpfung angelegt. ===", source.Id, source);

			var adresse = CreateAdresse(adresscode, mdnr);
			if (selektionen != null) {
				var unused = false;
				ApplySelektionen(adresse, ref unused, selektionen);
			}

			UpdateAdresse(source, adresse, true, true);

			ts.TraceInformation("### Aus der Person {0} wurde die Adresse {1} erstellt. ###", source, adresse);
			return adresse;
		}

		/// <summary>
		/// Erstellt aus der Person eine neue Adresse mit der in der Adress-Verbindung eingestellten Adresse.
		/// </summary>
		/// <param name="adrConn">Die Adressverbindung.</param>
		/// <param name="source">Die Quelle.</param>
		/// <param name="adresscode">Der Adresscode.</param>
		/// <param name="mdnr">The mdnr.</param>
		/// <param name="selektionen">Die Selektionen.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		[CLSCompliant(false)]
		public Stamm.Adresse CreateAdresse(VallaliaDbConnection adrConn, Person source, string adresscode, uint mdnr, params Stamm.AdressenSelektion[] selektionen) {
			// Same as the overload without a connection, but saves through the given connection,
			// and no transaction is started on it here.
			if (source == null)
				throw new ArgumentNullException(nameof(source));

			ts.TraceInformation("=== Person {0} {1} wird in den Adressstammdaten ohne Verknüpfung angelegt. ===", source.Id, source);

			var adresse = CreateAdresse(adresscode, mdnr);
			if (selektionen != null) {
				var unused = false;
				ApplySelektionen(adresse, ref unused, selektionen);
			}

			UpdateAdresse(adrConn, source, adresse, true, true);

			ts.TraceInformation("### Aus der Person {0} wurde die Adresse {1} erstellt. ###", source, adresse);
			return adresse;
		}

		/// <summary>
		/// Example: mdnr 1234 gives Mandantennummer 1234 and Kundennummer "1234", while mdnr 0
		/// gives Kundennummer null. Copy later overwrites Kundennummer from the Person, or empties
		/// it when the Person has none.
		/// </summary>
		private static Stamm.Adresse CreateAdresse(string adresscode, uint mdnr) {
			Stamm.Adresse dest = new Stamm.Adresse {
				Mandantennummer = mdnr,
				Kundennummer = mdnr > 0 ? $"{mdnr}" : null,
			};

			// The new address gets empty contact, bank and selection lists, which Copy and
			// ApplySelektionen then fill.
			dest.SetKommunikationsdaten(new Stamm.Kommunikationseintrag[0]);
			dest.SetBanken(new Stamm.Bankverbindung[0]);
			dest.SetSelektionsarten(new Stamm.AdressenSelektion[0]);

			// An empty adresscode leaves Adresscode unset, and the private UpdateAdresse then
			// treats the address as new when it writes the audit fields.
			if (!string.IsNullOrEmpty(adresscode)) {
				dest.Adresscode = adresscode;
				ts.TraceInformation("Es wird eine neue Adresse mit dem Adresscode '{0}' erstellt.", adresscode);
			}
			else
				ts.TraceInformation("Es wird eine neue Adresse erstellt.");

			return dest;
		}

		/// <summary>
		/// Aktualisiert die Adresse mit den Informationen aus der Person.
		/// </summary>
		/// <param name="source">Die Quelle.</param>
		/// <param name="dest">Das Ziel.</param>
		/// <param name="forceSave">
		/// Ob das aktualisieren erzwungen wird.
		/// Änderungen an der Addresse sind für den Rückgabewert nicht relevant.
		/// Wenn eine neue Adresse erstellt wird muss diese auf true gesetzt werden.
		/// </param>
		/// <param name="asNew">Ob es eine neue Adresse ist.</param>
		/// <returns>
		/// true: Wenn Änderungen in der Adresse gefunden wurden.
		/// <para/>
		/// false: Wenn keine Änderungen in der Adresse gefunden wurden.
		/// <para/>
		/// Änderungen in der Bankverbindungen oder Selektionsarten sind für den Rückgabewert nicht relevant.
		/// </returns>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="NotSupportedException"></exception>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		[ReadWriteDbAccess]
		private bool UpdateAdresse(Person source, Stamm.Adresse dest, bool forceSave, bool asNew) {
			// Validation runs before anything is copied. The Person must be natural or legal, and
			// the contact and bank lists of dest must be loaded. Copy is called before forceSave
			// is tested, so it always runs and changes dest even when nothing is saved.
			if (source == null)
				throw new ArgumentNullException(nameof(source));

			if (!(source is NatuerlichePerson) && !(source is JuristischePerson))
				throw new NotSupportedException("Aus " + source.GetType().Name + " Objekte können keine Adressen erstellt werden.");

			if (dest == null)
				throw new ArgumentNullException(nameof(dest));

			if (!dest.KommunikationLoaded)
				throw new InvalidOperationException($"Die Kommunikationsverbindungen vom Adresscode {dest.Adresscode} sind nicht geladen und können somit nicht synchronisiert werden.");

			if (!dest.BankenLoaded)
				throw new InvalidOperationException($"Die Bankverbindungen vom Adresscode {dest.Adresscode} sind nicht geladen und können somit nicht synchronisiert werden.");

			// The transaction is committed only after a successful save. When no change is found,
			// or any exception is thrown, the using block disposes it without a commit.
			using (var tra = AdrConn.StartTransaction()) {
				if (Copy(source, dest) || forceSave) {
					// An address counts as new when asNew is set or it has no Adresscode yet. New
					// addresses get Erstanlage with the clerk cut to 61 characters, and existing
					// ones get LetzteAenderung cut to 50.
					if (asNew || string.IsNullOrEmpty(dest.Adresscode)) {
						dest.Erstanlage = DateTime.Now;
						dest.ErstanlageSachbearbeiter = Strings.CutToLength(account.Name, 61);
					}
					else {
						dest.LetzteAenderung = DateTime.Now;
						dest.LetzteAenderungSachbearbeiter = Strings.CutToLength(account.Name, 50);
					}

					try {
						AdressenManager.SaveAdresse(dest, AdrConn, asNew, false);
					}
					catch (ConstraintException e) {
						throw e;
					}
					tra?.Commit();
					ts.TraceInformation("+++ Änderungen gespeichert.");
					return true;
				}
				
				ts.TraceInformation("--- Keine Änderungen gefunden.");
				return false;
				
			}
		}

		/// <summary>
		/// Aktualisiert die Adresse mit den Informationen aus der Person.
		/// </summary>
		/// <param name="source">Die Quelle.</param>
		/// <param name="dest">Das Ziel.</param>
		/// <param name="forceSave">
		/// Ob das aktualisieren erzwungen wird.
		/// Änderungen an der Addresse sind für den Rückgabewert nicht relevant.
		/// Wenn eine neue Adresse erstellt wird muss diese auf true gesetzt werden.
		/// </param>
		/// <param name="asNew">Ob es eine neue Adresse ist.</param>
		/// <returns>
		/// true: Wenn Änderungen in der Adresse gefunden wurden.
		/// <para/>
		/// false: Wenn keine Änderungen in der Adresse gefunden wurden.
		/// <para/>
		/// Änderungen in der Bankverbindungen oder Selektionsarten sind für den Rückgabewert nicht relevant.
		/// </returns>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="NotSupportedException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		[ReadWriteDbAccess]
		private bool UpdateAdresse(VallaliaDbConnection adrConn, Person source, Stamm.Adresse dest, bool forceSave, bool asNew) {
			// Same checks and audit rules as the overload using AdrConn, but it saves through
			// adrConn without a transaction of its own. Committing or rolling back is left to the
			// caller.
			if (source == null)
				throw new ArgumentNullException(nameof(source));

			if (!(source is NatuerlichePerson) && !(source is JuristischePerson))
				throw new NotSupportedException("Aus " + source.GetType().Name + " Objekte können keine Adressen erstellt werden.");

			if (dest == null)
				throw new ArgumentNullException(nameof(dest));

			if (!dest.KommunikationLoaded)
				throw new InvalidOperationException($"Die Kommunikationsverbindungen vom Adresscode {dest.Adresscode} sind nicht geladen und können somit nicht synchronisiert werden.");

			if (!dest.BankenLoaded)
				throw new InvalidOperationException($"Die Bankverbindungen vom Adresscode {dest.Adresscode} sind nicht geladen und können somit nicht synchronisiert werden.");

			if (Copy(source, dest) || forceSave) {
				if (asNew || string.IsNullOrEmpty(dest.Adresscode)) {
					dest.Erstanlage = DateTime.Now;
					dest.ErstanlageSachbearbeiter = Strings.CutToLength(account.Name, 61);
				}
				else {
					dest.LetzteAenderung = DateTime.Now;
					dest.LetzteAenderungSachbearbeiter = Strings.CutToLength(account.Name, 50);
				}


				try {
						AdressenManager.SaveAdresse(dest, adrConn, asNew, false);
				}
				catch (ConstraintException e) {
					throw e;
				}
				ts.TraceInformation("+++ Änderungen gespeichert.");
				return true;
			}
			
			ts.TraceInformation("--- Keine Änderungen gefunden.");
			return false;
			
		} 

		/// <summary>
		/// Overwrites dest field by field, cutting each string to its column width. It returns true
		/// when the general fields, the contacts or the bank accounts changed, or when
		/// Zahlungsmethode changed at the end. Fields are emptied only when they hold a value, so
		/// empty fields are not assigned again.
		/// </summary>
		private bool Copy(Person source, Stamm.Adresse dest) {
			dest.Briefanrede = Strings.CutToLength(source.Briefanrede, 50);
			dest.Briefanrede2 = Strings.CutToLength(source.Briefanrede2, 50);
			dest.Adressinfo = Strings.CutToLength(source.Zusatztext, 255);
			// Example: Kundennummer 0 with dest.Kundennummer "1234" gives string.Empty.
			// Kundennummer 77 gives "77".
			if (source.Kundennummer > 0) {
				dest.Kundennummer = source.Kundennummer.ToString();
			}
			else if (!string.IsNullOrEmpty(dest.Kundennummer)) {
				dest.Kundennummer = string.Empty;
			}

			if (source is NatuerlichePerson n) {
				dest.Vorname = Strings.CutToLength(n.Vorname1, 50);
				dest.Name = Strings.CutToLength(n.Name1, 50);
				dest.Geburtsdatum = n.Geburtsdatum;
				dest.Geburtsname = Strings.CutToLength(n.Geburtsname, 50);
				dest.Titel = Strings.CutToLength(n.Titel1, 30);
				dest.Titel2 = Strings.CutToLength(n.Titel2, 30);
				dest.Titel3 = Strings.CutToLength(n.Titel3, 30);
				dest.Titel4 = Strings.CutToLength(n.Titel4, 30);

				// Male gives "Herrn", female gives "Frau", and Unbekannt clears the salutation.
				// Any other value leaves the stored salutation as it is.
				switch (n.Geschlecht) {
				case Geschlechter.Unbekannt:
					if (!string.IsNullOrEmpty(dest.Anrede)) {
						dest.Anrede = null;
					}

					break;
				case Geschlechter.Maennlich:
					dest.Anrede = "Herrn";
					break;
				case Geschlechter.Weiblich:
					dest.Anrede = "Frau";
					break;
				default:
					break;
				}

				// Copied value for value. An unknown value is logged and throws, which stops the
				// sync of this Person before anything is saved.
				switch (n.Familienstand) {
				case Familienstaende.Unbekannt:
					dest.Familienstand = Familienstaende.Unbekannt;
					break;
				case Familienstaende.Ledig:
					dest.Familienstand = Familienstaende.Ledig;
					break;
				case Familienstaende.Verheiratet:
					dest.Familienstand = Familienstaende.Verheiratet;
					break;
				case Familienstaende.Geschieden:
					dest.Familienstand = Familienstaende.Geschieden;
					break;
				case Familienstaende.Verwitwet:
					dest.Familienstand = Familienstaende.Verwitwet;
					break;
				default:
					ts.TraceEvent(TraceEventType.Error, 0, string.Format("Familienstand {0} ist unbekannt.", n.Familienstand));
					throw new NotImplementedException(string.Format("Familienstand {0} ist unbekannt.", n.Familienstand));
				}

				// Branche comes from the current occupation, otherwise from the learned one, and
				// is cleared when both are empty.
				if (!string.IsNullOrEmpty(n.BerufTaetig)) {
					dest.Branche = Strings.CutToLength(n.BerufTaetig, 50);
				}
				else if (!string.IsNullOrEmpty(n.BerufErlernt)) {
					dest.Branche = Strings.CutToLength(n.BerufErlernt, 50);
				}
				else if (!string.IsNullOrEmpty(dest.Branche)) {
					dest.Branche = null;
				}

				CopyAnschriften(n, dest);
			}
			else if (source is JuristischePerson j) {
				// A sole proprietorship keeps personal fields: salutation, first name and title of
				// the owner. Other legal persons have first name, birth date and birth name
				// cleared. Name and Branche are overwritten for both kinds, and Branche can become
				// empty.
				if (mgrPool.GetManager<JuristischePersonManager>().IsEinzelunternehmen(j.Id)) {
					switch (j.EinzelunternehmenAnrede) {
					case Geschlechter.Unbekannt:
						if (!string.IsNullOrEmpty(dest.Anrede)) {
							dest.Anrede = null;
						}

						break;
					case Geschlechter.Maennlich:
						dest.Anrede = "Herrn";
						break;
					case Geschlechter.Weiblich:
						dest.Anrede = "Frau";
						break;
					default:
						break;
					}

					dest.Vorname = Strings.CutToLength(j.EinzelunternehmenVorname1, 50);
					dest.Titel = Strings.CutToLength(j.EinzelunternehmenTitel1, 30);
				}
				else {
					if (!string.IsNullOrEmpty(dest.Vorname)) {
						dest.Vorname = null;
					}

					// A birth date later than NullDate.Value counts as set and is reset to
					// DateTime.MinValue.
					if (dest.Geburtsdatum > Vallalia.Stamm.NullDate.Value) {
						dest.Geburtsdatum = DateTime.MinValue;
					}

					if (!string.IsNullOrEmpty(dest.Geburtsname)) {
						dest.Geburtsname = null;
					}
				}

				dest.Name = Strings.CutToLength(j.Name1, 50);

				dest.Branche = Strings.CutToLength(j.Branche, 50);

				CopyAnschriften(j, dest);
			}
			else {
				ts.TraceEvent(TraceEventType.Error, 0, "Aus " + source.GetType().Name + " Objekte können keine Adressen erstellt werden.");
				throw new NotSupportedException("Aus " + source.GetType().Name + " Objekte können keine Adressen erstellt werden.");
			}

			// Read before contacts and bank accounts are copied, so this trace covers only the
			// general address fields.
			bool result = dest.Changed;
			ts.TraceInformation(result
				? "Änderungen in allgemeinen Adressendaten gefunden."
				: "Keine Änderungen in allgemeinen Adressendaten gefunden.");

			if (CopyKontakte(source, dest.Kommunikationsdaten)) {
				result = true;
			}
			else {
				ts.TraceInformation("Keine Änderungen in den Kommunikationsverbindungen gefunden.");
			}

			// lastschrift comes out true when at least one bank account that was taken over has a
			// Lastschriftvereinbarung.
			if (CopyBankverbindungen(source, dest.Bankverbindungen, out bool lastschrift)) {
				result = true;
			}
			else {
				ts.TraceInformation("Keine Änderungen in den Bankverbindungen gefunden.");
			}
			// Set after contacts and bank accounts, so the dest.Changed check that follows also
			// catches a change of payment method alone.
			dest.Zahlungsmethode = lastschrift ? Stamm.Zahlungsmethoden.Lastschrift : Stamm.Zahlungsmethoden.Rechnung;

			if (dest.Changed) {
				result = true;
			}

			return result;
		}

		/// <summary>
		/// The street address is the residence address. If that is missing or deleted, the business
		/// address is used when it is a street address. The post box address falls back to the
		/// business address the same way when it is a PostfachAnschrift. Each part is loaded only
		/// when not yet loaded.
		/// </summary>
		private void CopyAnschriften(NatuerlichePerson source, Stamm.Adresse dest) {
			if (!source.AnschriftWohnortLoaded) {
				mgrPool.GetManager<NatuerlichePersonManager>().LoadAnschriftWohnort(source, false);
			}
			var strassenanschrift = source.AnschriftWohnort?.Eigenschaft;
			if (strassenanschrift == null || strassenanschrift.Geloescht) {
				if (!source.AnschriftUnternLoaded) {
					mgrPool.GetManager<NatuerlichePersonManager>().LoadAnschriftUntern(source, false);
				}
				strassenanschrift = source.AnschriftUntern?.Eigenschaft as StrassenAnschrift;
			}

			// Covers a fallback business address that is itself marked deleted.
			if (strassenanschrift != null && strassenanschrift.Geloescht) {
				strassenanschrift = null;
			}

			if (!source.AnschriftPostfachLoaded) {
				mgrPool.GetManager<NatuerlichePersonManager>().LoadAnschriftPostfach(source, false);
			}
			var postfachanschrift = source.AnschriftPostfach?.Eigenschaft;
			if (postfachanschrift == null || postfachanschrift.Geloescht) {
				if (!source.AnschriftUnternLoaded) {
					mgrPool.GetManager<NatuerlichePersonManager>().LoadAnschriftUntern(source, false);
				}
				postfachanschrift = source.AnschriftUntern?.Eigenschaft as PostfachAnschrift;
			}

			if (postfachanschrift != null && postfachanschrift.Geloescht) {
				postfachanschrift = null;
			}

			CopyAnschriften(dest, strassenanschrift, postfachanschrift);
		}

		/// <summary>
		/// A legal person's street address can only come from the business address. The post box
		/// comes from the business address when that is a PostfachAnschrift, otherwise from the
		/// separate post box address.
		/// </summary>
		private void CopyAnschriften(JuristischePerson source, Stamm.Adresse dest) {
			if (!source.AnschriftUnternLoaded) {
				mgrPool.GetManager<JuristischePersonManager>().LoadAnschriftUntern(source, false);
			}
			StrassenAnschrift strassenanschrift = source.AnschriftUntern?.Eigenschaft as StrassenAnschrift;
			if (strassenanschrift != null && strassenanschrift.Geloescht) {
				strassenanschrift = null;
			}

			PostfachAnschrift postfachanschrift = source.AnschriftUntern?.Eigenschaft as PostfachAnschrift;
			if (postfachanschrift == null || postfachanschrift.Geloescht) {
				if (!source.AnschriftPostfachLoaded) {
					mgrPool.GetManager<JuristischePersonManager>().LoadAnschriftPostfach(source, false);
				}
				postfachanschrift = source.AnschriftPostfach?.Eigenschaft;
			}

			if (postfachanschrift != null && postfachanschrift.Geloescht) {
				postfachanschrift = null;
			}

			CopyAnschriften(dest, strassenanschrift, postfachanschrift);
		}

		/// <summary>
		/// The street address decides Ort and, through SetLand, Land and Bundesland. The post box
		/// sets Ort only when there is no street address, and Land only when the street's SetLand
		/// returned false. Ort, Land and Bundesland are cleared only when both addresses are
		/// missing.
		/// </summary>
		private void CopyAnschriften(Stamm.Adresse dest, StrassenAnschrift stra, PostfachAnschrift pfa) {
			bool landIsSet = false;
			bool plzOrtIsSet = false;

			if (stra == null) {
				if (!string.IsNullOrEmpty(dest.StrasseNr)) {
					dest.StrasseNr = null;
				}

				if (!string.IsNullOrEmpty(dest.Postleitzahl)) {
					dest.Postleitzahl = null;
				}

				ts.TraceInformation("Keine Straßenanschrift gefunden.");
			}
			else {
				// Example: Strasse "Hauptweg", Hausnummer "12", Zusatz "a" gives "Hauptweg 12a".
				// Unlike the other fields, this value is not cut to a length.
				dest.StrasseNr = stra.Strasse + " " + stra.Hausnummer + stra.HausnummerZusatz;
				dest.Postleitzahl = Strings.CutToLength(stra.PLZ, 15);
				dest.Ort = Strings.CutToLength(stra.Ort, 50);
				plzOrtIsSet = true;

				if (!stra.LandLoaded) {
					mgrPool.GetManager<StrassenAnschriftManager>().LoadLand(stra);
				}
				// The Land is loaded on demand before SetLand reads it.
				landIsSet = SetLand(dest, stra);
			}

			if (pfa == null) {
				if (!string.IsNullOrEmpty(dest.PostleitzahlPostfach)) {
					dest.PostleitzahlPostfach = null;
				}

				if (!string.IsNullOrEmpty(dest.Postfach)) {
					dest.Postfach = null;
				}

				ts.TraceInformation("Keine Postfachanschrift gefunden.");
			}
			else {
				dest.Postfach = pfa.Postfach;
				dest.PostleitzahlPostfach = Strings.CutToLength(pfa.PLZ, 15);
				if (!plzOrtIsSet) {
					dest.Ort = Strings.CutToLength(pfa.Ort, 50);
				}

				if (!landIsSet) {
					if (!pfa.LandLoaded) {
						mgrPool.GetManager<PostfachAnschriftManager>().LoadLand(pfa);
					}
					landIsSet = SetLand(dest, pfa);
				}
			}

			//löschen von Ort/Land/Bundesland wenn keine Personenadresse vorhanden ist
            if (pfa == null && stra == null) {
				if (!string.IsNullOrEmpty(dest.Ort)) {
					dest.Ort = null;
				}
				if (!string.IsNullOrEmpty(dest.Land)) {
					dest.Land = null;
				}
				dest.Bundesland = Stamm.BundeslandEnum.Undefiniert;
			}
		}

		/// <summary>
		/// Sets the country.
		/// </summary>
		/// <param name="dest">The dest.</param>
		/// <param name="anschrift">The anschrift.</param>
		public bool SetLand(Stamm.Adresse dest, Anschrift anschrift) {
			var kennung = GetAccessLaenderkennung(anschrift.Land);
			if (!string.IsNullOrEmpty(kennung)) {
				dest.Land = kennung;
			}
			else if (!string.IsNullOrEmpty(dest.Land)) {
				dest.Land = null;
			}

			var bl = Stamm.Bundeslaender.Deutschland.FirstOrDefault(x => string.Equals(x.Name, anschrift.Bundesland));
			if (bl != null) {
				dest.Bundesland = (Stamm.BundeslandEnum)bl.Id;
			}
			else {
				dest.Bundesland = Stamm.BundeslandEnum.Undefiniert;
			}
			return anschrift.Land != null || dest.Bundesland != Stamm.BundeslandEnum.Undefiniert;
		}

		/// <summary>
		/// Returns null for a null Land, an empty ISOCode2, a failed table load, or a code missing
		/// from the table. Otherwise it returns the old Kennung.
		/// </summary>
		private string GetAccessLaenderkennung(Land land) {
			if (land == null)
				return null;

			if (laender == null) {
				laender = LaenderManager.LoadLaender<Stamm.Land>(OrgConn);
			}

			if (laender == null) {
				return null;
			}

			if (string.IsNullOrEmpty(land.ISOCode2)) {
				return null;
			}

			if (laender.TryGetValue(land.ISOCode2, out Stamm.Land result)) {
				return result.Kennung;
			}

			return null;
		}

		/// <summary>
		/// Live contacts are matched against the existing entries by number. Each contact gets an
		/// entry named after its slot, such as "Telefon 1" for the standard phone. Entries left
		/// unmatched are removed from dest. Returns true when an entry was added, changed or
		/// removed.
		/// </summary>
		private bool CopyKontakte(Person source, Stamm.Kommunikationsdaten dest) {
			if (!source.KontakteLoaded) {
				mgrPool.GetManager<PersonManager>().LoadKontakte(source, false);
			}

			var kontakte = ((IEnumerable<StichtagZuordnung<DrariRia.Kontakt>>)source.Kontakte).Where(x => !x.Geloescht && x.Eigenschaft != null && !x.Eigenschaft.Geloescht).Select(x => x.Eigenschaft).ToList();

			Kontakt stdTel = null;
			Kontakt stdFax = null;
			Kontakt stdMobil = null;

			// Only the first standard contact of each kind is kept. Later ones are warned about
			// and then placed like non-standard contacts.
			foreach (Kontakt kontakt in kontakte) {
				if (!kontakt.Standard)
					continue;

				switch (kontakt.Art) {
				case Kontaktarten.Telefon:
					if (stdTel == null)
						stdTel = kontakt;
					else
						ts.TraceEvent(TraceEventType.Warning, 0, "Für die Person {0} sind mehrere Standardtelefonnummer hinterlegt.", source);
					break;
				case Kontaktarten.Mobil:
					if (stdMobil == null)
						stdMobil = kontakt;
					else
						ts.TraceEvent(TraceEventType.Warning, 0, "Für die Person {0} sind mehrere Standardhandynummer hinterlegt.", source);
					break;
				case Kontaktarten.Fax:
					if (stdFax == null)
						stdFax = kontakt;
					else
						ts.TraceEvent(TraceEventType.Warning, 0, "Für die Person {0} sind mehrere Standardfaxnummer hinterlegt.", source);
					break;
				}
			}

			Stamm.Kommunikationseintrag tel1 = null;
			Stamm.Kommunikationseintrag tel2 = null;
			Stamm.Kommunikationseintrag fax1 = null;
			Stamm.Kommunikationseintrag mobil1 = null;

			// Entries still unmatched. Each reused entry is taken out of this list, and whatever
			// remains at the end is deleted.
			var remaining = new List<Stamm.Kommunikationseintrag>(dest);
			var verwendeteNummern = new Dictionary<Kontaktarten, List<string>>();
			bool result = false;

			foreach (Kontakt kontakt in kontakte) {
				// A number is taken only once per kind, and repeats are skipped with a warning.
				// The same number under a different kind is still processed.
				if (verwendeteNummern.TryGetValue(kontakt.Art, out List<string> nummern)) {
					if (nummern.Contains(kontakt.Nummer)) {
						ts.TraceEvent(TraceEventType.Warning, 0, string.Format("Die Nummer '{0}' mit der Kontaktart '{1}' für die Person '{2}' ist mehrfach belegt.", kontakt.Nummer, kontakt.Art, source));
						continue;
					}

					nummern.Add(kontakt.Nummer);
				}
				else {
					verwendeteNummern.Add(kontakt.Art, new List<string> { kontakt.Nummer });
				}

				// Candidates are chosen by number alone, across all kinds of entry still
				// unmatched.
				var matches = remaining.FindAll(x => x.Nummer == kontakt.Nummer);
				Stamm.Kommunikationseintrag create;
				bool changed = false;

				switch (kontakt.Art) {
				case Kontaktarten.Telefon:
					create = FindTel(matches, kontakt, stdTel, ref tel1, ref tel2, out changed);
					break;
				case Kontaktarten.Mobil:
					create = FindMobil(matches, kontakt, stdMobil, ref mobil1, out changed);
					break;
				case Kontaktarten.Fax:
					create = FindFax(matches, kontakt, stdFax, ref fax1, out changed);
					break;
				case Kontaktarten.EMail:
					create = FindKommEintrag(matches, "eMail", out changed);
					break;
				case Kontaktarten.HomePage:
					create = FindKommEintrag(matches, "Internet", out changed);
					break;
				default:
					throw new NotImplementedException($"Kontaktart {kontakt.Art} ist nicht implementiert.");
				}

				// A new entry has no Adresscode yet and is appended to dest. A reused one leaves
				// remaining.
				if (create.Adresscode == null) {
					dest.Add(create);
				}
				else {
					remaining.Remove(create);
				}

				var val = Strings.CutToLength(kontakt.Nummer, 70);
				if (create.Nummer != val) {
					create.SetNummer(val);
					changed = true;
				}

				// Line breaks are removed from the remark before it is cut to 50 characters.
				val = Strings.CutToLength(Strings.RemoveLineBreaks(kontakt.Bemerkung, true), 50);
				if (create.Bemerkung != val) {
					create.Bemerkung = val;
					changed = true;
				}

				if (create.Rundschreiben != kontakt.Rundschreiben) {
					create.Rundschreiben = kontakt.Rundschreiben;
					changed = true;
				}

				if (changed) {
					ts.TraceInformation("Kommunikationsverbindung {0} {1} geändert.", create.Art, create.Nummer);
					result = true;

					// Entries without an Adresscode are new and get Erstanlage. Existing ones get
					// LetzteÄnderung, both with the account name cut to 50.
					if (string.IsNullOrEmpty(create.Adresscode)) {
						create.Erstanlage = DateTime.Now;
						create.ErstanlageSachbearbeiter = Strings.CutToLength(account.Name, 50);
					}
					else {
						create.LetzteÄnderung = DateTime.Now;
						create.LetzteÄnderungSachbearbeiter = Strings.CutToLength(account.Name, 50);
					}
				}
			}

			// Every old entry no contact claimed is removed from dest, which counts as a change.
			if (remaining.Count > 0) {
				remaining.ForEach(x => ts.TraceInformation("Kommunikationsverbindung {0} {1} wird gelöscht.", x.Art, x.Nummer));
				dest.RemoveAll(x => remaining.Contains(x));
				result = true;
			}

			return result;
		}

		/// <summary>
		/// The standard phone, or the first phone when there is no standard, gets "Telefon 1". The
		/// next one gets "Telefon 2", and all later ones "Telefon". Example: standard C with
		/// contacts in order A, B, C gives A "Telefon 2", B "Telefon", C "Telefon 1".
		/// </summary>
		private static Stamm.Kommunikationseintrag FindTel(List<Stamm.Kommunikationseintrag> match, Kontakt kontakt, Kontakt stdTel, ref Stamm.Kommunikationseintrag tel1, ref Stamm.Kommunikationseintrag tel2, out bool changed) {
			Stamm.Kommunikationseintrag result;

			if (kontakt == stdTel || (stdTel == null && tel1 == null)) {
				result = FindKommEintrag(match, "Telefon 1", out changed);
				tel1 = result;
			}
			else if (tel2 == null) {
				result = FindKommEintrag(match, "Telefon 2", out changed);
				tel2 = result;
			}
			else {
				result = FindKommEintrag(match, "Telefon", out changed);
			}

			return result;
		}

		/// <summary>
		/// One numbered slot only: the standard fax, or the first fax when there is no standard,
		/// gets "Telefax 1", and the others get "Telefax".
		/// </summary>
		private static Stamm.Kommunikationseintrag FindFax(List<Stamm.Kommunikationseintrag> matches, Kontakt kontakt, Kontakt stdFax, ref Stamm.Kommunikationseintrag fax1, out bool changed) {
			Stamm.Kommunikationseintrag result;

			if (kontakt == stdFax || (stdFax == null && fax1 == null)) {
				result = FindKommEintrag(matches, "Telefax 1", out changed);
				fax1 = result;
			}
			else {
				result = FindKommEintrag(matches, "Telefax", out changed);
			}

			return result;
		}

		/// <summary>
		/// Same rule as FindFax, with "Handy 1" for the standard or first mobile and "Handy" for
		/// the rest.
		/// </summary>
		private static Stamm.Kommunikationseintrag FindMobil(List<Stamm.Kommunikationseintrag> matches, Kontakt kontakt, Kontakt stdMobil, ref Stamm.Kommunikationseintrag mobil1, out bool changed) {
			Stamm.Kommunikationseintrag result;

			if (kontakt == stdMobil || (stdMobil == null && mobil1 == null)) {
				result = FindKommEintrag(matches, "Handy 1", out changed);
				mobil1 = result;
			}
			else {
				result = FindKommEintrag(matches, "Handy", out changed);
			}

			return result;
		}

		/// <summary>
		/// No candidate creates a new entry and marks it changed. One candidate is reused whatever
		/// its Art. Several candidates prefer one whose Art equals the requested one ignoring case,
		/// else the first. Art is then set with a case-sensitive comparison, so "telefon 1" becomes
		/// "Telefon 1" and counts as a change.
		/// </summary>
		private static Stamm.Kommunikationseintrag FindKommEintrag(List<Stamm.Kommunikationseintrag> matches, string art, out bool changed) {
			changed = false;
			Stamm.Kommunikationseintrag result;

			switch (matches.Count) {
			case 0:
				result = new Stamm.Kommunikationseintrag();
				ts.TraceInformation("Neue Kommunikationsverbindung: {0}", art);
				changed = true;
				break;
			case 1:
				result = matches[0];
				break;
			default: {
				result = matches.Find(x => string.Equals(x.Art, art, StringComparison.OrdinalIgnoreCase));
				if (result == null)
					result = matches[0];
				break;
			}
			}

			if (result.Art != art) {
				result.Art = art;
				changed = true;
			}
			return result;
		}

		/// <summary>
		/// Marks an old bank row created during this sync and carries the new Bankverbindung, so
		/// UpdateAdresse can copy the row's ID into AccessId after saving.
		/// </summary>
		private class NewBankVerb : Stamm.Bankverbindung {
			internal NewBankVerb(Bankverbindung newBank) {
				NewBank = newBank;
			}

			public Bankverbindung NewBank { get; }
		}

		/// <summary>
		/// Takes over live bank accounts with a Bank, a Kontonummer of at most 10 characters and a
		/// BIC of at most 11. A skipped account claims no old row, so an old row that only it would
		/// have matched is deleted. Returns true when a row changed, was added or was removed.
		/// </summary>
		private bool CopyBankverbindungen(Person source, Stamm.Bankverbindungen dest, out bool hasLastschrift) {
			if (!source.BankverbindungenLoaded) {
				mgrPool.GetManager<PersonManager>().LoadBankverbindungen(source, false);
			}

			if (!source.StandardbankenLoaded) {
				mgrPool.GetManager<PersonManager>().LoadStandardbanken(source, false);
			}

			var list = ((IEnumerable<StichtagZuordnung<DrariRia.Bankverbindung>>)source.Bankverbindungen).Where(x => !x.Geloescht && x.Eigenschaft != null && !x.Eigenschaft.Geloescht).Select(x => x.Eigenschaft).ToList();
			hasLastschrift = false;

			// Loads the Bank of every account in the list in one call, since BLZ and BIC are read
			// from it below.
			mgrPool.GetManager<BankverbindungManager>().LoadBank<Bank>(list, null);
			var changed = false;
			var remaining = new List<Stamm.Bankverbindung>(dest);

			foreach (Bankverbindung bv in list) {
				if (bv.Bank == null)
					continue;

				if (bv.Kontonummer != null && bv.Kontonummer.Length > 10) {
					ts.TraceEvent(TraceEventType.Warning, 0, "Kontonummer {0} ist zu lang für die alten Stammdaten.", bv.Kontonummer);
					continue;
				}

				if (bv.Bank.BIC != null && bv.Bank.BIC.Length > 11) {
					ts.TraceEvent(TraceEventType.Warning, 0, "BIC {0} ist zu lang für die alten Stammdaten.", bv.Bank.BIC);
					continue;
				}

				if (bv.Lastschriftvereinbarung) {
					hasLastschrift = true;
				}

				Stamm.Bankverbindung create = null;

				// Matching order: by AccessId, otherwise by IBAN ignoring case, then by the last
				// different IBAN in the account's history, then by Bankleitzahl and Kontonummer.
				// If none matches, a new row is created. An AccessId that is not found skips the
				// IBAN steps.
				if (bv.AccessId > 0) {
					create = remaining.Find(x => x.ID == bv.AccessId);
					if (create == null) {
						ts.TraceEvent(TraceEventType.Warning, 0, "Alte Bankverbindung mit der Id {0} nicht gefunden. Es wird eine neue angelegt.", bv.AccessId);
					}
				}
				else if (!string.IsNullOrEmpty(bv.IBAN)) {
					create = remaining.Find(x => string.Equals(x.Iban, bv.IBAN, StringComparison.OrdinalIgnoreCase));
					if (create == null) {
						Bankverbindung old = null;
						// The history is searched for the first entry whose IBAN differs from the
						// current one, so a row saved under an IBAN that was later changed is
						// still matched.
						foreach (var history in mgrPool.GetManager<HistoryManager>().LoadHistory<Bankverbindung, BankverbindungManager>(bv.Id)) {
							if (!string.IsNullOrEmpty(history.Item.IBAN) && !string.Equals(history.Item.IBAN, bv.IBAN, StringComparison.OrdinalIgnoreCase)) {
								old = history.Item;
								break;
							}
						}

						if (old != null) {
							create = remaining.Find(x => string.Equals(x.Iban, old.IBAN, StringComparison.OrdinalIgnoreCase));
						}
					}
				}

				if (create == null) {
					create = remaining.Find(x => x.Bankleitzahl == bv.Bank.BLZ && string.Equals(x.Kontonummer, bv.Kontonummer, StringComparison.OrdinalIgnoreCase));
				}

				if (create == null) {
					create = new NewBankVerb(bv);
					dest.Add(create);
				}
				else {
					remaining.Remove(create);
				}

				// BLZ, Kontonummer, BIC and IBAN are always written. The row's Changed flag then
				// decides whether anything changed.
				create.Bankleitzahl = (uint)bv.Bank.BLZ;

				// An empty Kontonummer resets the old field instead of writing an empty value.
				if (string.IsNullOrEmpty(bv.Kontonummer)) {
					create.ResetKontonummer();
				}
				else {
					create.Kontonummer = bv.Kontonummer;
				}

				create.Bic = bv.Bank.BIC;
				create.Iban = bv.IBAN;

				if (create.Changed) {
					ts.TraceInformation("Bankverbindung Id {0} IBAN {1} geändert.", create.ID, create.Iban);
					changed = true;
				}

				// An existing old row links its ID to the account at once. New rows get theirs
				// after the save in UpdateAdresse.
				if (bv.AccessId == 0 && create.ID > 0) {
					bv.AccessId = create.ID;
				}
			}

			// Every old bank row that no account claimed is removed from dest, which counts as a
			// change.
			if (remaining.Count > 0) {
				remaining.ForEach(x => ts.TraceInformation("Bankverbindung {0} {1} wird gelöscht.", x.ID, x.Iban));
				dest.RemoveAll(x => remaining.Contains(x));
				changed = true;
			}

			return changed;
		}

		#endregion

	}
}
