/*
 * Finds the records in the database that point at a given document id and turns each one into a
 * DokumentReferrer with a readable description and a flag that marks the record, or its owning
 * chain, as deleted. The class also decides which document and attachment container kinds are
 * licensed and, in ASP mode, allowed. GetReferrer opens one ManagerPool, runs each private Load
 * method against it in turn, gathers their results into one list and sorts it by description. Each
 * Load method queries one table by the column that holds the document id; if rows come back, it
 * loads related owners through managers from the same pool to build the text. VerifyLicenses sets
 * the Licensed flag on the shared container infos and clears the cached AllowedReferences array,
 * which the property rebuilds on its next read; both share one lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Vallalia;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using Vallalia.Steuern;
using DrariRia;
using Vallalia.Warenwirtschaft;

namespace Vallalia.Kanzlei.Reflection
{
	public static class DokumentReflector
	{
		/// <summary>
		/// Guards both the license pass in VerifyLicenses and the lazy build of allowedReferences,
		/// so a rebuild never runs while Licensed flags are being rewritten.
		/// </summary>
		private static readonly object syncRoot = new object();
		/// <summary>
		/// Read once when the type is initialized; a later change of
		/// VallaliaLizenz.MandantModeActive is not seen by this class.
		/// </summary>
		private static readonly bool aspMode = VallaliaLizenz.MandantModeActive;
		/// <summary>
		/// Cached result of AllowedReferences; null means it is rebuilt on the next read.
		/// VerifyLicenses sets it back to null after changing Licensed flags.
		/// </summary>
		private static DokumentContainerInfo[] allowedReferences;

		/// <summary>
		/// Recomputes the Licensed flag of the document and attachment container infos for the
		/// given drive, then drops the cached allowed list. Call it before reading
		/// AllowedReferences, because the property filters on Licensed as it stands when the array
		/// is built.
		/// </summary>
		public static void VerifyLicenses(string laufwerk)
		{
			// The drive argument is checked before any flag is changed; what the false flag means
			// is defined by ArgChecker.
			ArgChecker.CheckLaufwerk(laufwerk, false);
			lock (syncRoot)
			{
				// Both reference arrays are walked by one loop, so document and attachment entries
				// get the same license rules through their DokumentContainerInfo members.
				foreach (IEnumerable enumerable in new IEnumerable[]
				{
					DokumentContainerInfo.ImplementedReferences,
					AttachmentContainerInfo.ImplementedReferences
				})
				{
					foreach (DokumentContainerInfo dokumentContainerInfo in enumerable)
					{
						// In ASP mode an entry marked _None is skipped entirely and its Licensed
						// flag keeps its previous value; AllowedReferences leaves such entries out
						// anyway.
						if (aspMode && dokumentContainerInfo.ASPUsage == ASPUsage._None)
							continue;
						// Entries without a license key are never rechecked and keep whatever
						// Licensed value they already hold.
						if (dokumentContainerInfo.LizenzKey != null)
						{
							if (aspMode)
							{
								// ASPUsage picks the check: Mandant uses LizenzOk, Kanzlei uses
								// KanzleiLizenzOk, Both needs both to pass and Any needs at least
								// one. Each case uses continue to move straight to the next entry.
								switch (dokumentContainerInfo.ASPUsage)
								{
								case ASPUsage.Mandant:
									dokumentContainerInfo.Licensed = VallaliaLizenz.LizenzOk(dokumentContainerInfo.LizenzKey, laufwerk);
									continue;
								case ASPUsage.Kanzlei:
									dokumentContainerInfo.Licensed = VallaliaLizenz.KanzleiLizenzOk(laufwerk, dokumentContainerInfo.LizenzKey);
									continue;
								case ASPUsage.Both:
									// Because of &&, KanzleiLizenzOk runs only when LizenzOk
									// returned true.
									dokumentContainerInfo.Licensed = VallaliaLizenz.LizenzOk(dokumentContainerInfo.LizenzKey, laufwerk) && VallaliaLizenz.KanzleiLizenzOk(laufwerk, dokumentContainerInfo.LizenzKey);
									continue;
								case ASPUsage.Any:
									// Because of ||, KanzleiLizenzOk runs only when LizenzOk
									// returned false.
									dokumentContainerInfo.Licensed = VallaliaLizenz.LizenzOk(dokumentContainerInfo.LizenzKey, laufwerk) || VallaliaLizenz.KanzleiLizenzOk(laufwerk, dokumentContainerInfo.LizenzKey);
									continue;
								// Any other ASPUsage value leaves Licensed unchanged.
								default:
									continue;
								}
							}
							else
							{
								// Outside ASP mode only LizenzOk decides, whatever ASPUsage says.
								dokumentContainerInfo.Licensed = VallaliaLizenz.LizenzOk(dokumentContainerInfo.LizenzKey, laufwerk);
							}
						}
					}
				}
				// Clearing the cache inside the lock makes the next AllowedReferences read rebuild
				// from the new flags.
				allowedReferences = null;
			}
		}

		/// <summary>
		/// Lazily builds and caches the container infos that may be used: document entries first,
		/// then attachment entries, each in its array order. An entry is left out when ASP mode is
		/// on and its ASPUsage is _None, or when Licensed is false; each exclusion is written to
		/// the trace.
		/// </summary>
		public static DokumentContainerInfo[] AllowedReferences
		{
			get
			{
				// Double-checked locking: the unlocked test avoids the lock once the array exists,
				// and the second test inside the lock stops two threads from both building it.
				if (allowedReferences == null)
				{
					lock (syncRoot)
					{
						if (allowedReferences == null)
						{
							// The capacity is the sum of both arrays, the largest size the result
							// can reach.
							List<DokumentContainerInfo> list = new List<DokumentContainerInfo>(DokumentContainerInfo.ImplementedReferences.Length + AttachmentContainerInfo.ImplementedReferences.Length);
							foreach (DokumentContainerInfo dokumentContainerInfo in DokumentContainerInfo.ImplementedReferences)
							{
								if (aspMode && dokumentContainerInfo.ASPUsage == ASPUsage._None)
								{
									// The ASP check comes before the license check, so an entry
									// barred in ASP mode is traced as not allowed even when it is
									// licensed.
									Trace.TraceInformation("{0} im ASP-Modus nicht erlaubt.", new object[]
									{
										dokumentContainerInfo.Bezeichnung
									});
								}
								else if (dokumentContainerInfo.Licensed)
								{
									list.Add(dokumentContainerInfo);
								}
								else
								{
									Trace.TraceInformation("Keine Lizenz für {0}.", new object[]
									{
										dokumentContainerInfo.Bezeichnung
									});
								}
							}
							// Same filter as above, applied to attachment container infos; they
							// are appended after all document entries.
							foreach (AttachmentContainerInfo attachmentContainerInfo in AttachmentContainerInfo.ImplementedReferences)
							{
								if (aspMode && attachmentContainerInfo.ASPUsage == ASPUsage._None)
								{
									Trace.TraceInformation("{0} im ASP-Modus nicht erlaubt.", new object[]
									{
										attachmentContainerInfo.Bezeichnung
									});
								}
								else if (attachmentContainerInfo.Licensed)
								{
									list.Add(attachmentContainerInfo);
								}
								else
								{
									Trace.TraceInformation("Keine Lizenz für {0}.", new object[]
									{
										attachmentContainerInfo.Bezeichnung
									});
								}
							}
							// The field goes from null straight to the finished array, so a reader
							// that skips the lock sees either null or the complete list.
							allowedReferences = list.ToArray();
						}
					}
				}
				// Callers share this array instance; the shown code never changes it in place but
				// replaces it with a new array when VerifyLicenses forces a rebuild.
				return allowedReferences;
			}
		}

		/// <summary>
		/// Collects the referrers of the document from every table queried below and returns them
		/// sorted by description. The result is empty when nothing refers to the id.
		/// </summary>
		public static List<DokumentReferrer> GetReferrer(string laufwerk, long dokumentId)
		{
			// The capacity is only a starting size; the final count can exceed it.
			List<DokumentReferrer> list = new List<DokumentReferrer>(DokumentContainerInfo.ImplementedReferences.Length);
			// The pool, its connection and its managers are shared by every Load method and are
			// disposed when this block ends.
			using (ManagerPool managerPool = new ManagerPool(laufwerk))
			{
				// Each Load method is an iterator, so its queries run only while AddRange
				// enumerates it; that enumeration has to finish here, inside the using block,
				// before the pool is disposed.
				list.AddRange(LoadAfaLogAfaDok(managerPool, dokumentId));
				list.AddRange(LoadAfaLogQuellDatei(managerPool, dokumentId));
				list.AddRange(LoadWgDokumentDokument(managerPool, dokumentId));
				list.AddRange(LoadTextAnlageBaseDokument(managerPool, dokumentId));
				list.AddRange(LoadProzDokDokument(managerPool, dokumentId));
				list.AddRange(LoadVorgangDokument(managerPool, dokumentId));
				list.AddRange(LoadLaufzettelDokument(managerPool, dokumentId));
				list.AddRange(LoadElsterLogXmldatei(managerPool, dokumentId));
				list.AddRange(LoadElsterLogPdf(managerPool, dokumentId));
				list.AddRange(LoadElsterPoolLog(managerPool, dokumentId));
				list.AddRange(LoadElsterBescheid(managerPool, dokumentId));
				list.AddRange(LoadVertretungsberechtigungPatient(managerPool, dokumentId));
				list.AddRange(LoadVertretungsberechtigungVorsorge(managerPool, dokumentId));
				list.AddRange(LoadVollmachtsdatenbankPerson(managerPool, dokumentId));
				list.AddRange(LoadBuchungBilanzDokument(managerPool, dokumentId));
				list.AddRange(LoadGliederungDokument(managerPool, dokumentId));
				list.AddRange(LoadDiFinTeilnahmen(managerPool, dokumentId));
				list.AddRange(LoadDiFinDokumente(managerPool, dokumentId));
				list.AddRange(LoadSteuerberechnung(managerPool, dokumentId));
				list.AddRange(LoadSteuerControl(managerPool, dokumentId));
				list.AddRange(LoadWebLizenzTransaction(managerPool, dokumentId));
				list.AddRange(LoadFakturaRechnung(managerPool, dokumentId));
				list.AddRange(LoadBundesanzeiger(managerPool, dokumentId));
				list.AddRange(LoadDeletedDataLog(managerPool, dokumentId));
				list.AddRange(LoadWorkflowObjekt(managerPool, dokumentId));
				list.AddRange(LoadFreizeichnung(managerPool, dokumentId));
				list.AddRange(LoadFreizeichnungEBilanz(managerPool, dokumentId));
				list.AddRange(LoadMahnung(managerPool, dokumentId));
				list.AddRange(LoadGliederungAbgleich(managerPool, dokumentId));
				list.AddRange(LoadSteuerkontenAbfragen(managerPool, dokumentId));
			}
			// Sorting ignores case under the current culture, so "afa ..." still sorts before
			// "Bundesanzeiger ...". List.Sort is not stable, so referrers with equal descriptions
			// may end up in any order.
			list.Sort(delegate (DokumentReferrer a, DokumentReferrer b)
			{
				return StringComparer.CurrentCultureIgnoreCase.Compare(a.Description, b.Description);
			});
			return list;
		}

		/// <summary>
		/// Yields the Vertretungsberechtigung rows whose dokumentpatientenverfuegungid is the
		/// document. Rows are read into a list first, so the reader is closed before LoadPerson
		/// uses the same connection.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadVertretungsberechtigungPatient(ManagerPool pool, long dokumentId)
		{
			var list = new List<Vertretungsberechtigung>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					VertretungsberechtigungManager.StandardFieldList + " FROM " + VertretungsberechtigungManager.StandardFromList +
					" WHERE vertretungsberechtigung.dokumentpatientenverfuegungid = " + dokumentId.ToString();
				// SingleResult tells the provider that only one result set is expected.
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new Vertretungsberechtigung();
						VertretungsberechtigungManager.LoadFromReader(reader, item, 0);
						list.Add(item);
					}
				}
			}
			// With no rows, no manager is fetched and the iterator ends without yielding.
			if (list.Count > 0)
			{
				VertretungsberechtigungManager mgr = pool.GetManager<VertretungsberechtigungManager>();
				// Persons for all rows are loaded in one call, typed as NatuerlichePerson, before
				// any description is built, since each description and deleted flag reads
				// vb.Person.
				mgr.LoadPerson<NatuerlichePerson>(list);
				foreach (Vertretungsberechtigung vb in list)
				{
					string str = "Patientenverfügung von " + ToString(vb.Person);
					// A row counts as deleted when either the authorization or its person is
					// deleted.
					yield return new DokumentReferrer(vb, DokumentContainerInfo.PatientenVerfuegung, dokumentId, vb.Geloescht || vb.Person.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Same as the patient variant, but matches dokumentvorsorgeverfuegungid and describes the
		/// row as a Vorsorgeverfügung.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadVertretungsberechtigungVorsorge(ManagerPool pool, long dokumentId)
		{
			var list = new List<Vertretungsberechtigung>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					VertretungsberechtigungManager.StandardFieldList + " FROM " + VertretungsberechtigungManager.StandardFromList +
					" WHERE vertretungsberechtigung.dokumentvorsorgeverfuegungid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new Vertretungsberechtigung();
						VertretungsberechtigungManager.LoadFromReader(reader, item, 0);
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				VertretungsberechtigungManager mgr = pool.GetManager<VertretungsberechtigungManager>();
				mgr.LoadPerson<NatuerlichePerson>(list);
				foreach (Vertretungsberechtigung vb in list)
				{
					string str = "Vorsorgeverfügung von " + ToString(vb.Person);
					yield return new DokumentReferrer(vb, DokumentContainerInfo.VorsorgeVerfuegung, dokumentId, vb.Geloescht || vb.Person.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Finds persons whose vollmachtsdatenbankid is the document. Only ids are read here; the
		/// full persons come from one LoadPersonen call.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadVollmachtsdatenbankPerson(ManagerPool pool, long dokumentId)
		{
			var ids = new List<long>();
			using (var cmd = pool.Connection.CreateCommand(CommandType.Text,
				"SELECT id FROM " + PersonManager.StandardFromList
				+ "\r\nWHERE vollmachtsdatenbankid = " + dokumentId.ToString()))
			{
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						ids.Add(reader.GetInt64(0));
					}
				}
			}
			if (ids.Count > 0)
			{
				PersonManager mgr = pool.GetManager<PersonManager>();
				// LoadPersonen returns a keyed collection; iterating its Values yields one
				// referrer per loaded person.
				var persons = mgr.LoadPersonen(ids, false);
				foreach (Person person in persons.Values)
				{
					string str = "Personenstammdaten " + person.ToString();
					// The deleted flag is always false for these referrers.
					yield return new DokumentReferrer(person, DokumentContainerInfo.Vollmachtsdatenbank, dokumentId, false, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Matches ElsterLog rows by xmldateiid. For each row the computation and then its taxpayer
		/// are loaded, one call each per row, because the description needs the year, the name and
		/// the taxpayer.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadElsterLogXmldatei(ManagerPool pool, long dokumentId)
		{
			var list = new List<ElsterLog>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					ElsterLogManager.StandardFieldList + " FROM " + ElsterLogManager.StandardFromList +
					" WHERE elsterlog.xmldateiid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new ElsterLog();
						ElsterLogManager.LoadFromReader(reader, item, 0);
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				ElsterLogManager elmgr = pool.GetManager<ElsterLogManager>();
				SteuerBerechnungManager sbmgr = pool.GetManager<SteuerBerechnungManager>();
				foreach (ElsterLog elsterLog in list)
				{
					// Order matters: LoadSteuerpflichtiger works on elsterLog.Berechnung, which
					// LoadBerechnung fills.
					elmgr.LoadBerechnung(elsterLog, false);
					sbmgr.LoadSteuerpflichtiger(elsterLog.Berechnung, false);
					string str = "Elster XML-Datei " + elsterLog.Berechnung.Jahr.ToString() + " " +
						elsterLog.Berechnung.Bezeichnung + " des Mandanten " + ToString(elsterLog.Berechnung.Steuerpflichtiger);
					// The row counts as deleted if the log, its computation or the computation's
					// taxpayer is deleted.
					yield return new DokumentReferrer(elsterLog, DokumentContainerInfo.ElsterLogXmldatei, dokumentId,
						elsterLog.Geloescht || elsterLog.Berechnung.Geloescht || elsterLog.Berechnung.Steuerpflichtiger.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Same as LoadElsterLogXmldatei, but matches pdfid and labels the entry as a Pdf file.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadElsterLogPdf(ManagerPool pool, long dokumentId)
		{
			var list = new List<ElsterLog>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					ElsterLogManager.StandardFieldList + " FROM " + ElsterLogManager.StandardFromList +
					" WHERE elsterlog.pdfid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new ElsterLog();
						ElsterLogManager.LoadFromReader(reader, item, 0);
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				ElsterLogManager elmgr = pool.GetManager<ElsterLogManager>();
				SteuerBerechnungManager sbmgr = pool.GetManager<SteuerBerechnungManager>();
				foreach (ElsterLog elsterLog in list)
				{
					elmgr.LoadBerechnung(elsterLog, false);
					sbmgr.LoadSteuerpflichtiger(elsterLog.Berechnung, false);
					string str = "Elster Pdf-Datei " + elsterLog.Berechnung.Jahr.ToString() + " " +
						elsterLog.Berechnung.Bezeichnung + " des Mandanten " + ToString(elsterLog.Berechnung.Steuerpflichtiger);
					yield return new DokumentReferrer(elsterLog, DokumentContainerInfo.ElsterLogPdf, dokumentId,
						elsterLog.Geloescht || elsterLog.Berechnung.Geloescht || elsterLog.Berechnung.Steuerpflichtiger.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Matches ElsterPoolLog rows by dokumentid and walks from the log to the pool and then to
		/// the pool's Mandant to describe and flag each row.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadElsterPoolLog(ManagerPool pool, long dokumentId)
		{
			var list = new List<ElsterPoolLog>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					ElsterPoolLogManager.StandardFieldList + " FROM " + ElsterPoolLogManager.StandardFromList +
					" WHERE dokumentid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new ElsterPoolLog();
						// The reader fills the entity between BeginInit and EndInit, the same
						// bracket used for the entities loaded by the later Load methods.
						item.BeginInit();
						ElsterPoolLogManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				ElsterPoolLogManager elpmgr = pool.GetManager<ElsterPoolLogManager>();
				ElsterPoolManager epmgr = pool.GetManager<ElsterPoolManager>();
				foreach (ElsterPoolLog elsterPoolLog in list)
				{
					// The pool must be loaded before LoadMandant can work on
					// elsterPoolLog.ElsterPool.
					elpmgr.LoadElsterPool(elsterPoolLog, false);
					epmgr.LoadMandant(elsterPoolLog.ElsterPool, false);
					string str = "ElsterPool des Mandanten " + ToString(elsterPoolLog.ElsterPool.Mandant);
					yield return new DokumentReferrer(elsterPoolLog, DokumentContainerInfo.ElsterPoolLogDokument, dokumentId,
						elsterPoolLog.Geloescht || elsterPoolLog.ElsterPool.Geloescht || elsterPoolLog.ElsterPool.Mandant.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Matches ElsterBescheid rows by dokumentid; the description and deleted flag follow the
		/// same computation-and-taxpayer chain as the ElsterLog methods.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadElsterBescheid(ManagerPool pool, long dokumentId)
		{
			var list = new List<ElsterBescheid>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					ElsterBescheidManager.StandardFieldList + " FROM " + ElsterBescheidManager.StandardFromList +
					" WHERE elsterbescheid.dokumentid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new ElsterBescheid();
						item.BeginInit();
						ElsterBescheidManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				ElsterBescheidManager elmgr = pool.GetManager<ElsterBescheidManager>();
				SteuerBerechnungManager sbmgr = pool.GetManager<SteuerBerechnungManager>();
				foreach (ElsterBescheid elsterBescheid in list)
				{
					elmgr.LoadBerechnung(elsterBescheid, false);
					sbmgr.LoadSteuerpflichtiger(elsterBescheid.Berechnung, false);
					string str = "Bescheiddatenrückübermittlung " + elsterBescheid.Berechnung.Jahr.ToString() + " " +
						elsterBescheid.Berechnung.Bezeichnung + " des Mandanten " + ToString(elsterBescheid.Berechnung.Steuerpflichtiger);
					yield return new DokumentReferrer(elsterBescheid, DokumentContainerInfo.Elsterbescheid, dokumentId,
						elsterBescheid.Geloescht || elsterBescheid.Berechnung.Geloescht || elsterBescheid.Berechnung.Steuerpflichtiger.Geloescht, str);
				}
			}
			yield break;
		}



		/// <summary>
		/// Matches Laufzettel rows by dokumentid. The Mandant is loaded only for rows with a
		/// positive MandantId; other rows are described just as "Laufzettel".
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadLaufzettelDokument(ManagerPool pool, long dokumentId)
		{
			var list = new List<LaufzettelBase>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					LaufzettelBaseManager.StandardFieldList + " FROM " + LaufzettelBaseManager.StandardFromList +
					" WHERE laufzettelbase.dokumentid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new LaufzettelBase();
						LaufzettelBaseManager.LoadFromReader(reader, item, 0);
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				// The manager is fetched on first need, so a result without client-bound rows
				// never requests it.
				LaufzettelBaseManager mgr = null;
				foreach (LaufzettelBase laufzettel in list)
				{
					string str = "Laufzettel";
					if (laufzettel.MandantId > 0)
					{
						if (mgr == null)
							mgr = pool.GetManager<LaufzettelBaseManager>();

						mgr.LoadMandant(laufzettel, false);
						// LoadMandant may still leave Mandant null; the description then stays
						// "Laufzettel" and only the row's own Geloescht decides the flag.
						if (laufzettel.Mandant != null)
							str += " des Mandanten " + ToString(laufzettel.Mandant);
					}
					yield return new DokumentReferrer(laufzettel, DokumentContainerInfo.Laufzettel, dokumentId, laufzettel.Geloescht || (laufzettel.Mandant != null && laufzettel.Mandant.Geloescht), str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Streams NotizDokument rows joined to their notizbase entry, yielding while the reader is
		/// open, and needs no follow-up queries. Two extra columns are appended after the standard
		/// field list.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadVorgangDokument(ManagerPool pool, long dokumentId)
		{
			using (DbCommand cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " + NotizDokumentManager.StandardFieldList + ", B.betreff, B.geloescht "
					+ "FROM " + NotizDokumentManager.StandardFromList
					+ " INNER JOIN notizbase B ON notizdokument.notizid = B.id "
					+ "WHERE notizdokument.dokumentid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var notizDokument = new NotizDokument();
						NotizDokumentManager.LoadFromReader(reader, notizDokument, 0);
						// The extra columns follow the standard ones: with StandardFieldCount 5,
						// betreff is read at index 5 and B.geloescht at 6. Changing the SELECT
						// order breaks these indexes.
						var betreff = VallaliaSQLValues.GetString(reader, NotizDokumentManager.StandardFieldCount);
						var chainDeleted = VallaliaSQLValues.GetBoolean(reader, NotizDokumentManager.StandardFieldCount + 1);
						// The deleted flag comes from the note's B.geloescht alone, not from the
						// notizdokument row.
						yield return new DokumentReferrer(notizDokument, DokumentContainerInfo.VorgangDokument, dokumentId, chainDeleted, "VORGANG " + betreff);
					}
				}
			}
		}

		/// <summary>
		/// Reads prozdok rows with their process and position through LEFT JOINs, keeping only the
		/// columns needed for the text, then loads each full ProzDok by id to pass on as the
		/// referrer's object.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadProzDokDokument(ManagerPool pool, long dokumentId)
		{
			var list = new List<ProzDokDok>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				// Column 5 is the database's OR of the process and position deleted flags, so
				// either one being deleted marks the chain deleted.
				cmd.CommandText = "SELECT "
					+ "A.id, B.bezeichnung, B.mandantnr, B.adresscode, C.bezeichnung, B.geloescht OR C.geloescht "
					+ "FROM prozdok A "
					+ "LEFT JOIN prozess B ON A.prozessguid = B.prozessguid "
					+ "LEFT JOIN prozpositionbase C ON A.positionid = C.id "
					+ "WHERE A.dokumentid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new ProzDokDok()
						{
							Id = VallaliaSQLValues.GetLong(reader, 0)
						};
						var bezeichnung = VallaliaSQLValues.GetString(reader, 1);
						item.MandantNr = VallaliaSQLValues.GetInt(reader, 2);
						item.Adresscode = VallaliaSQLValues.GetString(reader, 3);
						var positionBezeichnung = VallaliaSQLValues.GetString(reader, 4);
						// Example: process "Abschluss" with position "Prüfung" gives "Abschluss
						// Prüfung"; an empty or missing position leaves just "Abschluss".
						if (string.IsNullOrEmpty(positionBezeichnung))
							item.ProzessBezeichnung = bezeichnung;
						else
							item.ProzessBezeichnung = bezeichnung + " " + positionBezeichnung;
						item.ChainDeleted = VallaliaSQLValues.GetBoolean(reader, 5);
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				ProzDokManager mgr = pool.GetManager<ProzDokManager>();
				foreach (ProzDokDok prozDok in list)
				{
					// The ProzDokDok row carries only the id and the text fields; the referrer
					// gets the ProzDok freshly loaded by LoadFull.
					ProzDok item = mgr.LoadFull<ProzDok>(prozDok.Id);
					string str = "vallalia.mandant " + prozDok.ProzessBezeichnung;
					// The Mandant number wins over the Adresscode. With MandantNr 42 the text ends
					// in " Mandant 42"; with 0 and Adresscode "A7" it ends in " Adresse A7"; with
					// neither, nothing is added.
					if (prozDok.MandantNr > 0)
						str += " Mandant " + prozDok.MandantNr.ToString();
					else if (!string.IsNullOrEmpty(prozDok.Adresscode))
						str += " Adresse " + prozDok.Adresscode;
					yield return new DokumentReferrer(item, DokumentContainerInfo.CockpitDok, dokumentId, prozDok.ChainDeleted, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Finds text attachments for income tax computations, running one query per entry of the
		/// paired arrays below, then loads each attachment in full for the description.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadTextAnlageBaseDokument(ManagerPool pool, long dokumentId)
		{
			var list = new List<TextAnlageBaseDok>();
			// berechnungTable[i] and steuerarten[i] belong together: estberechnung goes with
			// Einkommensteuer and est1cberechnung with EinkommensteuerBeschraenkt. Both arrays
			// must keep the same length and order.
			string[] berechnungTable = { "estberechnung","est1cberechnung" };
			Steuerarten[] steuerarten = { Steuerarten.Einkommensteuer, Steuerarten.EinkommensteuerBeschraenkt };
			for (int i = 0; i < berechnungTable.Length; i++)
			{
				using (var cmd = pool.Connection.CreateCommand())
				{
					// The steuerberechnung join matches by year and by mandantid equal to
					// steuerpflichtigerid, and the inner join to the type table keeps only
					// computations of that kind. An attachment that matches several computations
					// gives one row, and so one referrer, per computation.
					cmd.CommandText = "SELECT "
						+ "A.id, B.bezeichnung, A.geloescht OR B.geloescht OR C.geloescht "
						+ "FROM textanlagebase A "
						+ "INNER JOIN steuerberechnung B ON A.jahr = B.jahr AND A.mandantid = B.steuerpflichtigerid "
						+ "INNER JOIN " + berechnungTable[i] + " C ON B.id = C.id "
						+ "WHERE A.dokumentid = " + dokumentId.ToString() + " AND A.steuerart = " + ((int)steuerarten[i]).ToString();
					using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
					{
						while (reader.Read())
						{
							var item = new TextAnlageBaseDok()
							{
								Id = VallaliaSQLValues.GetLong(reader, 0),
								BerechnungBezeichnung = VallaliaSQLValues.GetString(reader, 1),
								ChainDeleted = VallaliaSQLValues.GetBoolean(reader, 2)
							};
							list.Add(item);
						}
					}
				}
			}
			if (list.Count > 0)
			{
				TextAnlageBaseManager mgr = pool.GetManager<TextAnlageBaseManager>();
				foreach (TextAnlageBaseDok textAnlageBaseDok in list)
				{
					// The reloaded item lacks BerechnungBezeichnung and the chain flag, so both
					// are taken from the row object textAnlageBaseDok.
					TextAnlageBaseDok item = mgr.LoadFull<TextAnlageBaseDok>(textAnlageBaseDok.Id);
					// For EinkommensteuerBeschraenkt the tax type is shown as "EST", through ToString(Steuerarten).
					string str = "Textanlage " + ToString(item.Steuerart) + " " + item.Jahr.ToString() + " " + textAnlageBaseDok.BerechnungBezeichnung;
					if (item.Mandant != null)
						str += " des Mandanten " + ToString(item.Mandant);

					yield return new DokumentReferrer(item, DokumentContainerInfo.TextAnlage, dokumentId,
						textAnlageBaseDok.ChainDeleted, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Finds wgdokument rows and follows list, account and position through LEFT JOINs to get a
		/// client id and a combined deleted flag, then loads each document and its asset for the
		/// text.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadWgDokumentDokument(ManagerPool pool, long dokumentId)
		{
			// A document reached through several positions yields several rows and so several
			// referrers; missing join partners give NULL columns.
			var sql = "SELECT wgdokument.id, wgposition.mandantid, "
				+ "wgkontowgliste.geloescht OR wgpositionwgkonten.geloescht OR wgposition.geloescht "
				+ "FROM wgdokument "
				+ "LEFT JOIN wgkontowgliste ON wgdokument.wirtschaftsgutid = wgkontowgliste.wglisteid "
				+ "LEFT JOIN wgpositionwgkonten ON wgkontowgliste.wgkontoid = wgpositionwgkonten.wgkontenid "
				+ "LEFT JOIN wgposition ON wgpositionwgkonten.wgpositionid = wgposition.id "
				+ "WHERE wgdokument.dokumentid = " + dokumentId.ToString();
			var list = new List<WgDok>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = sql;
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new WgDok()
						{
							Id = VallaliaSQLValues.GetLong(reader, 0),
							MandantId = VallaliaSQLValues.GetLong(reader, 1),
							ChainDeleted = VallaliaSQLValues.GetBoolean(reader, 2)
						};
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				WgDokumentManager dmgr = pool.GetManager<WgDokumentManager>();
				MandantManager mdmgr = pool.GetManager<MandantManager>();
				foreach (WgDok wgDokument in list)
				{
					// The document is reloaded by id and then its Wirtschaftsgut, which must be
					// present, since its Nummer and Bezeichnung go into the text.
					var item = dmgr.LoadFull<WgDokument>(wgDokument.Id);
					dmgr.LoadWirtschaftsgut(item, false);
					string str = "Dokument zum Wirtschaftsgut " + item.Wirtschaftsgut.Nummer.ToString() + " " + item.Wirtschaftsgut.Bezeichnung;
					// A MandantId of 0 or less means no client suffix; otherwise the Mandant is
					// loaded separately for each row.
					if (wgDokument.MandantId > 0)
					{
						var item2 = mdmgr.LoadFull<Mandant>(wgDokument.MandantId);
						str = str + " des Mandanten " + ToString(item2);
					}
					yield return new DokumentReferrer(item, DokumentContainerInfo.WgDokument, dokumentId, wgDokument.ChainDeleted, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Matches AfaLog rows by afadokid; the Mandant objects for all rows are loaded in one
		/// LoadMandant call.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadAfaLogAfaDok(ManagerPool pool, long dokumentId)
		{
			var list = new List<AfaLog>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				// The WHERE clause uses StandardFromList as the table qualifier, so it has to be a
				// single table name for the SQL to be valid.
				cmd.CommandText = "SELECT " +
					AfaLogManager.StandardFieldList + " FROM " + AfaLogManager.StandardFromList +
					" WHERE " + AfaLogManager.StandardFromList + ".afadokid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new AfaLog();
						AfaLogManager.LoadFromReader(reader, item, 0);
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				AfaLogManager mgr = pool.GetManager<AfaLogManager>();
				mgr.LoadMandant<Mandant>(list);
				foreach (AfaLog log in list)
				{
					string str = "Afa Übernahmeprotokoll";
					// Rows without a Mandant get no client part, and the creation time is appended
					// either way, giving "Afa Übernahmeprotokoll des Mandanten 1001 vom " followed
					// by ErstelltAm.
					if (log.Mandant != null)
						str += " des Mandanten " + ToString(log.Mandant);

					str += " vom " + log.ErstelltAm.ToString();
					// The deleted flag is always false for AFA logs.
					yield return new DokumentReferrer(log, DokumentContainerInfo.AfaLogAfaDok, dokumentId, false, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Same as LoadAfaLogAfaDok, but matches quelldateiid and names the entry a source file.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadAfaLogQuellDatei(ManagerPool pool, long dokumentId)
		{
			var list = new List<AfaLog>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					AfaLogManager.StandardFieldList + " FROM " + AfaLogManager.StandardFromList +
					" WHERE " + AfaLogManager.StandardFromList + ".quelldateiid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new AfaLog();
						AfaLogManager.LoadFromReader(reader, item, 0);
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				AfaLogManager mgr = pool.GetManager<AfaLogManager>();
				mgr.LoadMandant<Mandant>(list);
				foreach (AfaLog log in list)
				{
					string str = "Afa Übernahme Quelldatei";
					if (log.Mandant != null)
						str += " des Mandanten " + ToString(log.Mandant);

					str += " vom " + log.ErstelltAm.ToString();
					yield return new DokumentReferrer(log, DokumentContainerInfo.AfaLogQuellDatei, dokumentId, false, str);
				}
			}
			yield break;
		}

		#region LoadBuchungBilanzDokument
		/// <summary>
		/// Adds ChainDeleted to BuchungBilanzDokument so each row can carry its booking's deleted
		/// state, while LoadFromReader fills the inherited fields.
		/// </summary>
		[Serializable]
		private class BilanzBuchungDok : BuchungBilanzDokument
		{
			public bool ChainDeleted { get; set; }
		}

		/// <summary>
		/// Matches booking documents by dokid, then loads each row's booking and that booking's
		/// Mandant.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadBuchungBilanzDokument(ManagerPool pool, long dokumentId)
		{
			var list = new List<BilanzBuchungDok>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					BuchungBilanzDokumentManager.StandardFieldList + "\r\n" +
					"FROM " + BuchungBilanzDokumentManager.StandardFromList +
					" WHERE buchungbilanzdokument.dokid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new BilanzBuchungDok();
						BuchungBilanzDokumentManager.LoadFromReader(reader, item, 0);
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				BuchungBilanzDokumentManager dmgr = pool.GetManager<BuchungBilanzDokumentManager>();
				BuchungBilanzBaseManager bmgr = pool.GetManager<BuchungBilanzBaseManager>();
				foreach (BilanzBuchungDok buchung in list)
				{
					// LoadBuchung has to run first, because the flag, the Mandant load and the
					// booking type all read buchung.Buchung.
					dmgr.LoadBuchung(buchung, false);
					// The booking's deleted state is stored on the row object and passed to the
					// referrer below.
					buchung.ChainDeleted = buchung.Buchung.Geloescht;
					bmgr.LoadMandant(buchung.Buchung, false);
					// Type Finanzbuchhaltung is described as "Fibuerfassungsdokument". Every other booking type
					// is described as "Umbuchungsdokument".
					string str = (buchung.Buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung ? "Fibuerfassungsdokument" : "Umbuchungsdokument") +
						" des Mandanten " + ToString(buchung.Buchung.Mandant);
					yield return new DokumentReferrer(buchung, DokumentContainerInfo.BilanzBuchung, dokumentId, buchung.ChainDeleted, str);
				}
			}
			yield break;
		}
		#endregion LoadBuchungBilanzDokument

		/// <summary>
		/// Matches GliederungDokument rows by dokumentid and loads the Gliederung and the Mandant
		/// for each row; the deleted flag is always false.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadGliederungDokument(ManagerPool pool, long dokumentId)
		{
			var list = new List<GliederungDokument>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				// from is used both after FROM and as the column qualifier, so it has to be a
				// single table name.
				var from = GliederungDokumentManager.StandardFromList;
				cmd.CommandText = "SELECT " +
					GliederungDokumentManager.StandardFieldList + "\r\n" +
					"FROM " + from +
					" WHERE " + from + ".dokumentid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new GliederungDokument();
						GliederungDokumentManager.LoadFromReader(reader, item, 0);
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				GliederungDokumentManager mgr = pool.GetManager<GliederungDokumentManager>();
				foreach (GliederungDokument dokument in list)
				{
					mgr.LoadGliederung(dokument, false);
					mgr.LoadMandant(dokument, false);
					string str = "Abschlussdokument des Mandanten " + ToString(dokument.Mandant);
					yield return new DokumentReferrer(dokument, DokumentContainerInfo.Abschluss, dokumentId, false, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Matches tax computations by dokumentid, reading only the ids first, then loading all
		/// computations and their taxpayers in two batch calls.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadSteuerberechnung(ManagerPool pool, long dokumentId)
		{
			var ids = new List<long>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT id FROM " + SteuerBerechnungManager.StandardFromList +
					" WHERE dokumentid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						ids.Add(reader.GetInt64(0));
					}
				}
			}
			if (ids.Count > 0)
			{
				SteuerBerechnungManager mgr = pool.GetManager<SteuerBerechnungManager>();
				var list = mgr.LoadBerechnungen(ids, false);
				// Taxpayers for all computations are loaded at once, with the current time passed
				// in.
				mgr.LoadSteuerpflichtiger(list.Values, DateTime.Now);
				foreach (SteuerBerechnung berechnung in list.Values)
				{
					// The first word comes from the computation's runtime type through
					// GetDisplayName: a subclass with a DisplayName attribute shows that name, any
					// other shows its class name.
					var str = GetDisplayName(berechnung.GetType()) + " " + berechnung.Jahr.ToString() + " " +
							berechnung.Bezeichnung + " des Mandanten " + ToString(berechnung.Steuerpflichtiger);
					yield return new DokumentReferrer(berechnung, DokumentContainerInfo.Steuerberechnung, dokumentId,
						berechnung.Geloescht || berechnung.Steuerpflichtiger.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Matches SteuerControlData rows whose berechnungid equals the given id, then loads each
		/// row's Mandant.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadSteuerControl(ManagerPool pool, long dokumentId)
		{
			var list = new List<SteuerControlData>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					SteuerControlDataManager.StandardFieldList + " FROM " + SteuerControlDataManager.StandardFromList +
					" WHERE steuercontroldata.berechnungid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new SteuerControlData();
						item.BeginInit();
						SteuerControlDataManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				SteuerControlDataManager mgr = pool.GetManager<SteuerControlDataManager>();
				// The converter is fetched once for the enum and reused for every row; it turns
				// Bereich into the text at the start of the description.
				TypeConverter cnv = TypeDescriptor.GetConverter(typeof(SteuerControlBereich));
				foreach (SteuerControlData ctrl in list)
				{
					mgr.LoadMandant(ctrl, false);
					string str = cnv.ConvertToString(ctrl.Bereich) + " " + ctrl.Jahr.ToString()
						+ " des Mandanten " + ToString(ctrl.Mandant);
					// Only the row's own Geloescht sets the deleted flag; the Mandant's state
					// plays no part.
					yield return new DokumentReferrer(ctrl, DokumentContainerInfo.SteuerControlBerechnung, dokumentId,
						ctrl.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Streams license transactions by changesdocid, yielding each one while the reader is
		/// still open; every one gets the same fixed description.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadWebLizenzTransaction(ManagerPool pool, long dokumentId)
		{
			using (DbCommand cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					LicTransactionManager.StandardFieldList + " FROM " + LicTransactionManager.StandardFromList +
					" WHERE lictransaction.changesdocid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new LicTransaction();
						item.BeginInit();
						LicTransactionManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						yield return new DokumentReferrer(item, DokumentContainerInfo.WebLizenzTransaktion, dokumentId, item.Geloescht, "Web-Lizenzen Änderungsprotokoll");
					}
				}
			}
		}

		/// <summary>
		/// Matches invoices by dokumentid and loads each invoice's Mandant for the description;
		/// only the invoice's own Geloescht sets the flag.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadFakturaRechnung(ManagerPool pool, long dokumentId)
		{
			var list = new List<FakturaRechnungsBase>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					FakturaRechnungsBaseManager.StandardFieldList + " FROM " + FakturaRechnungsBaseManager.StandardFromList +
					" WHERE fakturarechnungsbase.dokumentid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new FakturaRechnungsBase();
						item.BeginInit();
						FakturaRechnungsBaseManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				FakturaRechnungsBaseManager mgr = pool.GetManager<FakturaRechnungsBaseManager>();
				foreach (FakturaRechnungsBase faktura in list)
				{
					mgr.LoadMandant(faktura, false);
					string str = "Faktura Rechnung des Mandanten " + ToString(faktura.Mandant);
					yield return new DokumentReferrer(faktura, DokumentContainerInfo.FakturaRechnungDokument, dokumentId, faktura.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Matches Bundesanzeiger rows by pdfdateiid and loads each row's Mandant; only the row's
		/// own Geloescht sets the flag.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadBundesanzeiger(ManagerPool pool, long dokumentId)
		{
			var list = new List<Bundesanzeiger>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					BundesanzeigerManager.StandardFieldList + " FROM " + BundesanzeigerManager.StandardFromList +
					" WHERE pdfdateiid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new Bundesanzeiger();
						item.BeginInit();
						BundesanzeigerManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				BundesanzeigerManager mgr = pool.GetManager<BundesanzeigerManager>();
				foreach (Bundesanzeiger bundesanzeiger in list)
				{
					mgr.LoadMandant(bundesanzeiger, false);
					string str = "Bundesanzeiger des Mandanten " + ToString(bundesanzeiger.Mandant);
					yield return new DokumentReferrer(bundesanzeiger, DokumentContainerInfo.BundesanzeigerPdf, dokumentId, bundesanzeiger.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Streams deletion log rows by dokumentid with the fixed description "Löschprotokoll" and
		/// makes no further loads.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadDeletedDataLog(ManagerPool pool, long dokumentId)
		{
			using (DbCommand cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " + DeletedDataLogManager.StandardFieldList + " FROM " + DeletedDataLogManager.StandardFromList + " WHERE dokumentid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new DeletedDataLog();
						item.BeginInit();
						DeletedDataLogManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						yield return new DokumentReferrer(item, DokumentContainerInfo.DeletedDataDokument, dokumentId, item.Geloescht, "Löschprotokoll");
					}
				}
			}
			yield break;
		}

		/// <summary>
		/// Matches workflow objects by dokumentid and loads each object's Mandant for the
		/// description.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadWorkflowObjekt(ManagerPool pool, long dokumentId)
		{
			var list = new List<WorkflowObjekt>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					WorkflowObjektManager.StandardFieldList + " FROM " + WorkflowObjektManager.StandardFromList +
					" WHERE dokumentid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new WorkflowObjekt();
						item.BeginInit();
						WorkflowObjektManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				WorkflowObjektManager mgr = pool.GetManager<WorkflowObjektManager>();
				foreach (WorkflowObjekt workflow in list)
				{
					mgr.LoadMandant(workflow, false);
					string str = "Workflow des Mandanten " + ToString(workflow.Mandant);
					yield return new DokumentReferrer(workflow, DokumentContainerInfo.WorkflowDokument, dokumentId,
						workflow.Geloescht || workflow.Status.HasFlag(WorkflowStatus.Finalisiert | WorkflowStatus.Finalisierungaufgehoben), str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Matches Freizeichnung uploads by dokumentid. The description text is the same as in the
		/// EBilanz variant; the two differ only in table and container info.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadFreizeichnung(ManagerPool pool, long dokumentId)
		{
			var list = new List<FreizeichnungUpload>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					FreizeichnungUploadManager.StandardFieldList + " FROM " + FreizeichnungUploadManager.StandardFromList +
					" WHERE dokumentid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new FreizeichnungUpload();
						item.BeginInit();
						FreizeichnungUploadManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				FreizeichnungUploadManager mgr = pool.GetManager<FreizeichnungUploadManager>();
				foreach (FreizeichnungUpload freizeichnung in list)
				{
					mgr.LoadMandant(freizeichnung, false);
					string str = "Freizeichnungsportal des Mandanten " + ToString(freizeichnung.Mandant);
					yield return new DokumentReferrer(freizeichnung, DokumentContainerInfo.FreizeichnungDokument, dokumentId, freizeichnung.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// EBilanz counterpart of LoadFreizeichnung; it reads its own table and tags results with
		/// FreizeichnungEBilanzDokument.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadFreizeichnungEBilanz(ManagerPool pool, long dokumentId)
		{
			var list = new List<FreizeichnungUploadEBilanz>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " +
					FreizeichnungUploadEBilanzManager.StandardFieldList + " FROM " + FreizeichnungUploadEBilanzManager.StandardFromList +
					" WHERE dokumentid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new FreizeichnungUploadEBilanz();
						item.BeginInit();
						FreizeichnungUploadEBilanzManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				FreizeichnungUploadEBilanzManager mgr = pool.GetManager<FreizeichnungUploadEBilanzManager>();
				foreach (FreizeichnungUploadEBilanz freizeichnung in list)
				{
					mgr.LoadMandant(freizeichnung, false);
					string str = "Freizeichnungsportal des Mandanten " + ToString(freizeichnung.Mandant);
					yield return new DokumentReferrer(freizeichnung, DokumentContainerInfo.FreizeichnungEBilanzDokument, dokumentId, freizeichnung.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Streams Mahnungsdruck rows whose pdfausdruckid is the document, each described as
		/// "Mahnbrief" and flagged by its own Geloescht.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadMahnung(ManagerPool pool, long dokumentId)
		{
			using (DbCommand cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " + MahnungsdruckManager.StandardFieldList + " FROM " + MahnungsdruckManager.StandardFromList + " WHERE pdfausdruckid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new Mahnungsdruck();
						item.BeginInit();
						MahnungsdruckManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						yield return new DokumentReferrer(item, DokumentContainerInfo.MahnungPdf, dokumentId, item.Geloescht, "Mahnbrief");
					}
				}
			}
			yield break;
		}

		/// <summary>
		/// Streams GliederungAbgleichDokument rows whose protokollid is the document, each with a
		/// fixed description.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadGliederungAbgleich(ManagerPool pool, long dokumentId)
		{
			using (DbCommand cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " + GliederungAbgleichDokumentManager.StandardFieldList + " FROM " + GliederungAbgleichDokumentManager.StandardFromList + " WHERE protokollid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new GliederungAbgleichDokument();
						item.BeginInit();
						GliederungAbgleichDokumentManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						yield return new DokumentReferrer(item, DokumentContainerInfo.GliederungAbgleichProtokoll, dokumentId, item.Geloescht, "Gliederungsabgleichprotokoll");
					}
				}
			}
			yield break;
		}

		/// <summary>
		/// Matches tax account queries by dokumentid and loads each query's Mandant for the
		/// description.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadSteuerkontenAbfragen(ManagerPool pool, long dokumentId)
		{
			var list = new List<SteuerkontenAbfrage>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " + SteuerkontenAbfrageManager.StandardFieldList + " FROM " + SteuerkontenAbfrageManager.StandardFromList + " WHERE dokumentid = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new SteuerkontenAbfrage();
						item.BeginInit();
						SteuerkontenAbfrageManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				SteuerkontenAbfrageManager mgr = pool.GetManager<SteuerkontenAbfrageManager>();
				foreach (SteuerkontenAbfrage ska in list)
				{
					mgr.LoadMandant(ska, false);
					string str = "Steuerkontenabfrage des Mandanten " + ToString(ska.Mandant);
					yield return new DokumentReferrer(ska, DokumentContainerInfo.SteuerkontenAbfrage, dokumentId, ska.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Matches DiFin participation rows by DokumentTeilnahmeId and loads each row's Mandant.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadDiFinTeilnahmen(ManagerPool pool, long dokumentId)
		{
			var list = new List<DiFinTeilnahme>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " + DiFinTeilnahmeManager.StandardFieldList + " FROM " + DiFinTeilnahmeManager.StandardFromList + " WHERE DokumentTeilnahmeId = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new DiFinTeilnahme();
						item.BeginInit();
						DiFinTeilnahmeManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				DiFinTeilnahmeManager mgr = pool.GetManager<DiFinTeilnahmeManager>();
				foreach (DiFinTeilnahme teilnahme in list)
				{
					mgr.LoadMandant(teilnahme, false);
					string str = "DiFin Teilnahmeerklärung des Mandanten " + ToString(teilnahme.Mandant);
					yield return new DokumentReferrer(teilnahme, DokumentContainerInfo.DiFinTeilnahme, dokumentId, teilnahme.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Matches DiFin rows by DokumentId; the Mandant is reached through the linked Dokument,
		/// not through the DiFin row itself.
		/// </summary>
		private static IEnumerable<DokumentReferrer> LoadDiFinDokumente(ManagerPool pool, long dokumentId)
		{
			var list = new List<DiFinDokument>();
			using (var cmd = pool.Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT " + DiFinDokumentManager.StandardFieldList + " FROM " + DiFinDokumentManager.StandardFromList + " WHERE DokumentId = " + dokumentId.ToString();
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
				{
					while (reader.Read())
					{
						var item = new DiFinDokument();
						item.BeginInit();
						DiFinDokumentManager.LoadFromReader(reader, item, 0);
						item.EndInit();
						list.Add(item);
					}
				}
			}
			if (list.Count > 0)
			{
				DiFinDokumentManager mgr = pool.GetManager<DiFinDokumentManager>();
				DokumentManager dmgr = pool.GetManager<DokumentManager>();
				foreach (DiFinDokument difinpdf in list)
				{
					// LoadDokument must come first, so LoadMandant has difinpdf.Dokument to work
					// on.
					mgr.LoadDokument(difinpdf, false);
					dmgr.LoadMandant(difinpdf.Dokument, false);
					string str = "DiFin Sendung des Mandanten " + ToString(difinpdf.Dokument.Mandant);
					yield return new DokumentReferrer(difinpdf, DokumentContainerInfo.DiFinDokument, dokumentId, difinpdf.Geloescht, str);
				}
			}
			yield break;
		}

		/// <summary>
		/// Builds "Nummer Bezeichnung, Person" and drops the parts that are missing; mandant must
		/// not be null. Example: Nummer 1001 with Bezeichnung "Nord" and a person gives "1001 Nord,
		/// " followed by the person text; with an empty Bezeichnung and no person it gives just
		/// "1001".
		/// </summary>
		private static string ToString(Mandant mandant)
		{
			string text = mandant.Nummer.ToString();
			if (!string.IsNullOrEmpty(mandant.Bezeichnung))
				text = text + " " + mandant.Bezeichnung;

			if (mandant.Person != null)
				text = text + ", " + ToString(mandant.Person);

			return text;
		}

		/// <summary>
		/// Wraps person.ToString() so descriptions can call ToString(...) on Person and Mandant
		/// alike; a null person throws NullReferenceException.
		/// </summary>
		private static string ToString(Person person)
		{
			return person.ToString();
		}

		/// <summary>
		/// Einkommensteuer and EinkommensteuerBeschraenkt both show as "EST". Any type not listed here uses the enum's type
		/// converter.
		/// </summary>
		private static string ToString(Steuerarten steuerart)
		{
			string result;
			switch (steuerart)
			{
			case Steuerarten.Einkommensteuer:
				result = "EST";
				break;
			case Steuerarten.EinkommensteuerBeschraenkt:
				result = "EST";
				break;
			// Gewerbesteuer is the only other type with its own short form, "GST".
			case Steuerarten.Gewerbesteuer:
				result = "GST";
				break;
			default:
				result = TypeDescriptor.GetConverter(typeof(Steuerarten)).ConvertToString(steuerart);
				break;
			}
			return result;
		}

		/// <summary>
		/// Row holder for LoadTextAnlageBaseDokument; it carries the computation name and the
		/// combined deleted flag from the join next to the inherited Id.
		/// </summary>
		[Serializable]
		private class TextAnlageBaseDok : TextAnlageBase
		{
			public string BerechnungBezeichnung { get; set; }
			public bool ChainDeleted { get; set; }
		}

		/// <summary>
		/// Row holder for LoadWgDokumentDokument; it carries the client id and the combined deleted
		/// flag from the join chain.
		/// </summary>
		[Serializable]
		private class WgDok : WgDokument
		{
			public long MandantId { get; set; }
			public bool ChainDeleted { get; set; }
		}

		/// <summary>
		/// Row holder for LoadProzDokDokument; it carries the process text, client number, address
		/// code and combined deleted flag next to the inherited Id.
		/// </summary>
		[Serializable]
		private class ProzDokDok : ProzDok
		{
			public string ProzessBezeichnung { get; set; }
			public int MandantNr { get; set; }
			public bool ChainDeleted { get; set; }
			public string Adresscode { get; set; }
		}

		[Serializable]
		private class NotizDokumentDok : NotizDokument
		{
			public string Betreff { get; set; }
			public bool ChainDeleted { get; set; }
		}

		#region Hilfsmethoden

		/// <summary>
		/// Returns the first non-empty DisplayName found on the type or, because inherit is true,
		/// on its base classes; otherwise it returns the type's Name. A null type throws
		/// ArgumentNullException.
		/// </summary>
		private static string GetDisplayName(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			foreach (DisplayNameAttribute displayNameAttribute in type.GetCustomAttributes(typeof(DisplayNameAttribute), true))
			{
				if (!string.IsNullOrEmpty(displayNameAttribute.DisplayName))
				{
					return displayNameAttribute.DisplayName;
				}
			}
			return type.Name;
		}
		#endregion
	}
}
