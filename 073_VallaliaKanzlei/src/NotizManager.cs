/*
 * Reads and writes Vorgang records, held as Notiz objects, together with their dependent rows,
 * through the inherited connection and manager pool. SaveNotiz is the write path. Inside one
 * transaction it inserts or updates the base row. It then reconciles persons, addresses,
 * Sachbearbeiter, comments, attachments, reminders and task status against the rows already
 * stored, checks the cancel callback between the early steps, and posts a created or changed
 * message at the end. The Load methods first collect notiz ids with SQL filters, then bulk-load
 * the objects and fill their child collections between BeginInit and EndInit. Address data comes
 * from per-Bereich connections of a VallaliaConnectionPool, which is created lazily and disposed
 * only if this manager created it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;

using Vallalia;
using Vallalia.ApplicationServices;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Diagnostics;
using Vallalia.Kanzlei.ApplicationServices;
using Vallalia.Kanzlei.Bescheide;
using Vallalia.Kanzlei.Postbuch;
using Vallalia.Kanzlei.Pro;
using Vallalia.Stamm;
using Vallalia.Stamm.Kanzlei;
using DrariRia;
using DrariRia.Models;
using Vallalia.Text;
using Postbuecher = global::Vallalia.Kanzlei.Postbuch.Postbuecher;

using SbBase = DrariRia.SbBase;
using Bank = Vallalia.Stamm.Bank;
using Bankverbindung = Vallalia.Stamm.Bankverbindung;
using Finanzamt = Vallalia.Stamm.Finanzamt;
using FinanzamtManager = Vallalia.Stamm.FinanzamtManager;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Stellt Zugriff auf die Notizen her.
	/// </summary>
	public class NotizManager : NotizBaseManager
	{
		/// <summary>
		/// One RichTextBox per thread, used by GetPlainText. A ThreadStatic field cannot rely on an
		/// inline initializer, which would run for one thread only, so the RichBox getter creates
		/// the control lazily on each thread.
		/// </summary>
		[ThreadStatic]
		private static RichTextBox richBox;

		/// <summary>
		/// Pool of per-Bereich address, org, Postbuch and Kalender connections. It is set by the
		/// constructors that take one; otherwise it stays null until the ConnectionPool getter
		/// creates one from Laufwerk.
		/// </summary>
		private VallaliaConnectionPool connectionPool;
		/// <summary>
		/// True only when the ConnectionPool getter created the pool itself. Dispose disposes the
		/// pool only in that case, so a pool handed in by the caller stays usable after this
		/// manager is disposed.
		/// </summary>
		private bool ownPool;

		/// <summary>
		/// No pool is given here; the ConnectionPool getter creates and owns one on first use.
		/// </summary>
		public NotizManager(string laufwerk)
			: base(laufwerk)
		{ }

		/// <summary>
		/// Also leaves connectionPool null, so address loading later creates an owned pool from
		/// Laufwerk.
		/// </summary>
		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public NotizManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{ }

		/// <summary>
		/// The caller keeps ownership of connectionPool: ownPool stays false, so Dispose leaves
		/// that pool open.
		/// </summary>
		public NotizManager(ManagerPool managerPool, VallaliaConnectionPool connectionPool)
			: base(managerPool)
		{
			this.connectionPool = connectionPool;
		}

		/// <summary>
		/// Same ownership rule as the ManagerPool constructor: the supplied pool is used but never
		/// disposed by this manager.
		/// </summary>
		public NotizManager(string laufwerk, VallaliaConnectionPool connectionPool)
			: base(laufwerk)
		{
			this.connectionPool = connectionPool;
		}

		/// <summary>
		/// Takes an explicit connection for the base and a caller-owned pool; ownPool stays false.
		/// </summary>
		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool und VallaliaConnectionPool verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NotizManager(string laufwerk, VallaliaDbConnection connection, VallaliaConnectionPool connectionPool)
			: base(laufwerk, connection)
		{
			this.connectionPool = connectionPool;
		}

		/// <summary>
		/// Speichert die angegebene Notiz.
		/// </summary>
		/// <exception cref="ArgumentNullException">Wenn <paramref name="notiz"/> null ist.</exception>
		public bool SaveNotiz(Notiz notiz, ProgressChangedDelegate progressChanged, CancelDelegate cancel)
		{
			// Empty Guids skip the process assignment near the end of the full overload. The null
			// userState is passed on with the created message.
			return SaveNotiz(notiz, Guid.Empty, Guid.Empty, null, progressChanged, cancel);
		}

		/// <summary>
		/// Speichert die angegebene Notiz.
		/// </summary>
		/// <exception cref="ArgumentNullException">Wenn <paramref name="notiz"/> null ist.</exception>
		/// <exception cref="ArgumentException">Wenn das Objekt von <paramref name="userState"/> nicht serialisierbar ist.</exception>
		public bool SaveNotiz(Notiz notiz, Guid prozessId, Guid elementId, object userState, ProgressChangedDelegate progressChanged, CancelDelegate cancel)
		{
			if (notiz == null)
				throw new ArgumentNullException("notiz");

			// Prüfung, obe das Userdefined-Object serialisierbar ist:
			SerializationException exception;
			// userState is used only in the created message posted after the commit. Checking it
			// here makes an unsuitable object fail before any transaction is opened or any row is
			// written.
			if (!BroadcastMessage.IsSerializable(userState, out exception))
			{
				throw new ArgumentException(string.Format("Das Benutzerdefinierte Objekt {0} ist nicht serialisierbar.", userState.GetType()), "userState", exception);
			}

			// Records that the user cancelled. Once callCancel has seen true, later calls return
			// true without asking the callback again.
			bool cancelled = false;

			// Lets every step report progress without a null check. All step messages in this
			// method pass -1 as the percentage.
			ProgressChangedDelegate callProgressChanged = delegate(string statusText, int percentComplete)
			{
				if (progressChanged != null) progressChanged(statusText, percentComplete);
			};

			// Asks the caller's cancel callback and latches a true answer in cancelled. A null
			// callback means the save cannot be cancelled.
			Func<bool> callCancel = delegate
			{
				if (cancelled) return true;
				if (cancel == null) return false;
				cancelled = cancel();
				return cancelled;
			};

			// Taken before InsertNew runs, so both the insert/update branch and the
			// created/changed broadcast at the end see the state the notiz had on entry.
			bool isNew = notiz.Id == 0;
			// One transaction spans every step. An exception or an early return false leaves the
			// using block before Commit is reached. A null transaction is tolerated by the null
			// check before Commit.
			using (VallaliaDbTransaction transaction = StartTransaction())
			{
				try
				{
					// Starts the object-side change scope of the notiz. ITransactableObject.Commit
					// after the database commit and Rollback in the finally block close it.
					notiz.Begin();

					callProgressChanged("Vorgang wird gespeichert...", -1);
					if (isNew)
					{
						// Inserts the base row. The child savers below use notiz.Id, so this must
						// run before them.
						InsertNew(notiz);
						// A newly created Vorgang counts as read for the logged-in Sachbearbeiter.
						// false suppresses a separate changed broadcast, because a created message
						// is posted at the end.
						MarkAsRead(notiz, false);
					}
					else
					{
						// Ausstehende Änderungen
						if (notiz.Geloescht)
						{
							// Undelete notiz
							Undelete(notiz.Id);

							//Logbucheintrag zur Wiederherstellung
							var logEntry = new NotizKommentar(notiz) {Typ = NotizKommentarTyp.Wiederhergestellt};
							// The restore log entry is placed in the in-memory comment list at
							// index 0 with Id 0. SaveKommentare later writes entries that have Id
							// 0 and Changed set.
							logEntry.SetText(global::Vallalia.Text.Rtf.AddRtfHeader(@"Der Vorgang wurde {\b wiederhergestellt}."), "Der Vorgang wurde wiederhergestellt.");
							notiz.Kommentare.Insert(0, logEntry);
						}
						else if (notiz.Changed)
						{
							// The base row is rewritten only when the notiz reports Changed. The
							// branch for a deleted notiz restores it instead.
							UpdateExisting(notiz);
						}

						//Vorgang auf "ungelesen" setzen
						MarkAsUnread(notiz.Id);
					}

					// Persons and addresses are stored before SetStandardPerson, which needs the
					// Id of an already stored NotizPerson or NotizAdresse.
					callProgressChanged("Beteiligte Personen werden gespeichert...", -1);
					SavePersonen(notiz);
					// callCancel is used after each of the first three steps. A true answer
					// returns false before Commit is reached.
					if (callCancel()) return false;

					SaveAdressen(notiz);
					if (callCancel()) return false;

					// Sends the Id of the stored standard person or address to a stored procedure.
					// Its bool result is not used here.
					SetStandardPerson(notiz);

					callProgressChanged("Sachbearbeiter werden gespeichert...", -1);
					// Reconciles linked Sachbearbeiter by SachbearbeiterId against all stored
					// links, including deleted ones.
					SaveSachbearbeiter(notiz);
					if (callCancel()) return false;

					callProgressChanged("Kommentar wird gespeichert...", -1);
					// Writes only new comments, including a restore log entry added above. They
					// are written oldest first.
					SaveKommentare(notiz);
					if (cancelled) return false;

					callProgressChanged("Anhänge werden gespeichert...", -1);
					// SaveDocs gets the unwrapped cancel delegate. A cancel inside it stops the
					// attachment loop and its false return value stops the save.
					if (!SaveDocs(notiz, callProgressChanged, cancel)) return false;
					if (cancelled) return false;

					// Reminders are matched per Sachbearbeiter, so a deleted stored reminder is
					// reused rather than duplicated.
					callProgressChanged("Wiedervorlage wird gespeichert...", -1);
					SaveErinnerungen(notiz);
					if (cancelled) return false;

					callProgressChanged("Aufgabenstatus wird gespeichert...", -1);
					// Runs its own nested transaction and rolls back the task list object on
					// failure; see SaveAufgabenStatus.
					SaveAufgabenStatus(notiz);
					if (cancelled) return false;

					// Vorgangszuordnung: Erst hinzufügen, wenn der Vgang gespeichert ist!
					if (prozessId != Guid.Empty && elementId != Guid.Empty)
						GetManager<ProzessManager>().AddVorgangZuordnung(prozessId, elementId, notiz.Id);

					// The in-memory deleted flag is cleared to match the Undelete done for a
					// restored Vorgang.
					notiz.Geloescht = false;

					// Every database change of this save becomes durable here, before the
					// object-side commit and before any message is posted.
					if (transaction != null) transaction.Commit();

					((ITransactableObject)notiz).Commit();
				}
				finally
				{
					((ITransactableObject)notiz).Rollback();
				}

				// Runs after the try/finally but still inside the using block, so only a save that
				// reached Commit without an exception gets here. isNew chooses a created message
				// that carries userState, or a changed message that passes an empty string where
				// MarkAsRead passes "IsRead".
				if (isNew)
					VorgangMessageBroadcaster.PostCreatedMessage((IWin32Window)null, Laufwerk, notiz, userState);
				else
					VorgangMessageBroadcaster.PostChangedMessage(null, Laufwerk, notiz, string.Empty);
			}
			// Source files flagged DeleteAfterAdd are removed only after a completed save. A
			// cancel or an exception earlier leaves them on disk.
			foreach (NotizAnhang att in notiz.Attachments)
			{
				if (att.DeleteAfterAdd) att.DeleteSourceFile();
			}
			// Pending changes are cleared last, so a failed or cancelled save keeps them for a
			// retry.
			notiz.ClearPendingChanges();

			return true;
		}

		/// <summary>
		/// Creates a Dokument from the file and links it to the notiz, all in one transaction. No
		/// progress or cancel callback is passed to CreateDokument.
		/// </summary>
		public void AddAttachment(long notizId, string fileName, string displayName, bool markAsUnread)
		{
			using (VallaliaDbTransaction transaction = StartTransaction())
			{
				// The document is created with origin Gescannt. The two null arguments are the
				// progress and cancel callbacks that SaveDocs supplies.
				Dokument doc = GetManager<DokumentManager>().CreateDokument(fileName, displayName, DokumentHerkunft.Gescannt, null, null);
				NotizDokumentManager attManager = GetManager<NotizDokumentManager>();
				var attachment = new NotizDokument()
					{
						NotizId = notizId,
						Dokument = doc
					};
				attManager.InsertNew(attachment);

				// markAsUnread removes the read flags of every other Sachbearbeiter; the logged-in
				// one keeps theirs (see MarkAsUnread).
				if (markAsUnread)
					MarkAsUnread(notizId);

				if (transaction != null) transaction.Commit();
			}
		}

		public void AddPostbuchLink(long notizId, Postbuecher postbuch, int belegId, bool markAsUnread)
		{
			// IsDefined rejects integers cast to Postbuecher that match no member. Undefined is a
			// defined member, so it needs the separate check that follows.
			if (!Enum.IsDefined(typeof(Postbuecher), postbuch))
				throw new InvalidEnumArgumentException("postbuch", (int)postbuch, typeof(Postbuecher));
			// The exception names belegId as the parameter even though the postbuch value is what
			// is checked.
			if (postbuch == Postbuecher.Undefined)
				throw new ArgumentException("Kein Postbuch angegeben.", "belegId");
			// Ids start at 1; 0 or a negative value means no Beleg.
			if (belegId < 1)
				throw new ArgumentException("Kein Beleg-Id angegeben.", "belegId");

			// Links are stored as rows of the comment table. The PostbuchLink is written through
			// AddKommentar like any other comment.
			var link = new PostbuchLink(notizId) {Postbuch = postbuch, Belegnummer = belegId};
			using (VallaliaDbTransaction transaction = StartTransaction())
			{
				// AddKommentar reads DbFirmaId for each call and stores the id returned by the
				// database function on the link.
				AddKommentar(link);

				if (markAsUnread)
					MarkAsUnread(notizId);

				if (transaction != null) transaction.Commit();
			}
		}

		public void AddVorgangLink(long containerVorgangId, long linkedVorgangId, bool markAsUnread)
		{
			// Only a self-link is refused here. Example: 42 linked to 42 throws, while 42 linked
			// to 43 is written.
			if (containerVorgangId == linkedVorgangId)
				throw new InvalidOperationException("Ein Vorgang kann nicht mit sich selbst verknüpft werden.");

			var link = new VorgangLink(containerVorgangId) {LinkedVorgangId = linkedVorgangId};
			using (VallaliaDbTransaction transaction = StartTransaction())
			{
				AddKommentar(link);

				// Only the container Vorgang loses its read flags; the linked Vorgang is left
				// unchanged.
				if (markAsUnread)
					MarkAsUnread(containerVorgangId);

				if (transaction != null) transaction.Commit();
			}
		}

		public void AddTerminLink(long notizId, int terminId, bool markAsUnread)
		{
			// Only negative ids are rejected; a terminId of 0 passes this check.
			if (terminId < 0)
				throw new ArgumentException("Keine Termin-Id angegeben.");

			var link = new NotizTerminKommentar(notizId, terminId);
			using (VallaliaDbTransaction transaction = StartTransaction())
			{
				AddKommentar(link);

				if (markAsUnread)
					MarkAsUnread(notizId);

				if (transaction != null) transaction.Commit();
			}
		}

		public void AddBescheidLink(long notizId, int bescheidId, bool markAsUnread)
		{
			// Same range rule as AddTerminLink: 0 passes and only negative ids throw.
			if (bescheidId < 0)
				throw new ArgumentException("Keine Bescheid-Id angegeben.", "bescheidId");

			var link = new BescheidLink(notizId) {BescheidId = bescheidId};
			using (VallaliaDbTransaction transaction = StartTransaction())
			{
				AddKommentar(link);

				if (markAsUnread)
					MarkAsUnread(notizId);

				if (transaction != null) transaction.Commit();
			}
		}

		public void AddAuftragLink(long notizId, IBereichAuftrag auftrag, bool markAsUnread)
		{
			// auftrag is handed to the MandAuftragLink constructor without any check in this
			// method.
			var link = new MandAuftragLink(notizId, auftrag);
			using (VallaliaDbTransaction transaction = StartTransaction())
			{
				AddKommentar(link);

				if (markAsUnread)
					MarkAsUnread(notizId);

				if (transaction != null) transaction.Commit();
			}
		}

		/// <summary>
		/// Both text forms must be non-empty. Each guard names the offending parameter in its
		/// ArgumentException.
		/// </summary>
		public void AddKommentar(long notizId, string rtf, string plain, bool markAsUnread)
		{
			if (string.IsNullOrEmpty(rtf))
				throw new ArgumentException("Kein Kommentartext im Rtf-Format angegeben.", "rtf");
			if (string.IsNullOrEmpty(plain))
				throw new ArgumentException("Kein Kommentartext im Plain-Text-Format angegeben.", "plain");

			// The comment is built outside the transaction. SetText stores both text forms before
			// the insert.
			var kommentar = new NotizKommentar(notizId);
			kommentar.SetText(rtf, plain);
			using (VallaliaDbTransaction transaction = StartTransaction())
			{
				AddKommentar(kommentar);

				if (markAsUnread)
					MarkAsUnread(notizId);

				if (transaction != null) transaction.Commit();
			}
		}

		/// <summary>
		/// Brings the stored reminders in line with notiz.Erinnerungen. Matching uses the
		/// reminder's SachbearbeiterId, not its Id, so each Sachbearbeiter maps to at most the one
		/// stored row returned by GetSbErinnerung.
		/// </summary>
		private void SaveErinnerungen(Notiz notiz)
		{
			// Bisherige Erinnerungen in der Datenbank
			var dbErinnerungen = new NotizErinnerungCollection(notiz);
			// LoadErinnerungen(long) includes deleted rows, so a reminder deleted earlier can be
			// found and undeleted instead of being inserted a second time.
			dbErinnerungen.AddRange(LoadErinnerungen(notiz.Id).Values);

			NotizErinnerungBaseManager manager = GetManager<NotizErinnerungBaseManager>();

			foreach (NotizErinnerungBase erinnerung in notiz.Erinnerungen)
			{
				// Looks up the stored reminder for the same Sachbearbeiter, or null if there is
				// none.
				NotizErinnerungBase dbErinnerung = dbErinnerungen.GetSbErinnerung(erinnerung.SachbearbeiterId, false);
				// Deleted in memory: the stored row is removed only if it exists and is still
				// active, so deleting twice does nothing.
				if (erinnerung.Geloescht)
				{
					if (dbErinnerung != null && !dbErinnerung.Geloescht)
						manager.RemoveExisting(dbErinnerung);
				}
				else if (erinnerung.Changed)
				{
					// No stored row for this Sachbearbeiter: the reminder is inserted only when it
					// has no Id yet. A reminder that has an Id but no matching row is not written.
					if (dbErinnerung == null)
					{
						if (erinnerung.Id == 0)
							manager.InsertNew(erinnerung);
					}
					else
					{
						// The stored row is reused. It is restored if deleted, then given the new
						// date. UpdateExisting runs only if the row reports Changed afterwards, so
						// an active row with the same date writes nothing.
						if (dbErinnerung.Geloescht)
							manager.Undelete(dbErinnerung.Id);

						dbErinnerung.ErinnernAm = erinnerung.ErinnernAm;
						dbErinnerung.Geloescht = false;

						// Only dbErinnerung is updated; the in-memory reminder object keeps its
						// own state.
						if (dbErinnerung.Changed)
							manager.UpdateExisting(dbErinnerung);
					}
				}
			}
		}

		/// <summary>
		/// Loads every stored link, deleted ones included, into a throwaway Notiz. It then walks
		/// the non-deleted links in memory, inserting or matching them by SachbearbeiterId, and
		/// finally removes each stored active link whose Id was not kept.
		/// </summary>
		private void SaveSachbearbeiter(Notiz notiz)
		{
			// A separate Notiz keeps the stored state apart from the edited notiz, whose
			// Sachbearbeiter collection is being saved.
			var dbVorg = new Notiz() { Id = notiz.Id };
			LoadSachbearbeiter(dbVorg, true);
			VorgangSachbearbeiterCollection dbSbs = dbVorg.Sachbearbeiter;

			NotizSachbearbeiterManager manager = GetManager<NotizSachbearbeiterManager>();

			// Collects the Ids of links that must stay; the final loop removes every other active
			// stored link.
			var found = new List<long>(notiz.Sachbearbeiter.NotDeletedCount);
			foreach (VorgangSachbearbeiter sb in notiz.Sachbearbeiter.NotDeleted)
			{
				if (sb.Changed || sb.Id == 0)
				{
					// Statt die Datenbank abzufragen, holen wir uns die Daten
					// die wir schon von Sachbearbeitern des Vorgangs geladen haben:
					VorgangSachbearbeiter dbSb = dbSbs[sb.SachbearbeiterId];

					// No stored row, or one with Id 0 that was never written: the in-memory link
					// is inserted and its new Id recorded.
					if (dbSb == null || dbSb.Id == 0)
					{
						manager.InsertNew(sb);
						found.Add(sb.Id);
					}
					else
					{
						if (dbSb != null)
						{
							// Taken out of dbSbs so the cleanup loop below cannot remove it. The
							// in-memory link takes over the stored Id, which makes UpdateExisting
							// write to that row.
							dbSbs.Remove(dbSb);
							if (dbSb.Geloescht)
								manager.Undelete(dbSb.Id);
							if (dbSb.Id != sb.Id)
								sb.Id = dbSb.Id;
						}
						manager.UpdateExisting(sb);
						found.Add(sb.Id);
						// Reset after the write so a later save does not update this link again.
						sb.Changed = false;
					}
				}
				else if (sb.Id > 0)
				{
					found.Add(sb.Id);
				}
			}

			// alle noch nicht gelöschten Sachbearbeiter holen, deren Id nicht
			// im Vorgang gefunden wurde:
			foreach (VorgangSachbearbeiter sb in dbSbs)
			{
				// Example: stored active links with Ids 5 and 7, and memory keeps only 5. Then 7
				// is removed, and already-deleted stored rows are left alone.
				if (!sb.Geloescht && !found.Contains(sb.Id))
					manager.RemoveExisting(sb.Id);
			}
		}

		/// <summary>
		/// First removes stored person links whose PersonId is no longer in notiz.Personen, then
		/// inserts new links and undeletes deleted ones. The removal test goes by PersonId, not by
		/// the NotizPerson row.
		/// </summary>
		private void SavePersonen(Notiz notiz)
		{
			// Deleted rows are included so that a person who was added again can be matched and
			// undeleted below.
			List<long> dbids = GetIDs(Connection, notiz.Id, "notizperson", true);

			var manager = GetManager<NotizPersonManager>();
			if (dbids.Count > 0)
			{
				//Alle gespeicherten löschen die immer noch in der Datenbank sind, aber im Vorgang nicht mehr vorhanden sind
				Dictionary<long, NotizPerson> dbpersons = manager.LoadList(dbids);
				foreach (NotizPerson dbperson in dbpersons.Values)
				{
					// Only active rows are removed; a row that is already deleted is left as it
					// is.
					if (!dbperson.Geloescht && !notiz.Personen.Contains(dbperson.PersonId))
						manager.RemoveExisting(dbperson);
				}
			}

			foreach (UnknownPerson person in notiz.Personen)
			{
				// Only entries that carry a Person are written here; address entries are handled
				// by SaveAdressen through Personen.Adressen.
				if (person.Person != null)
				{
					NotizPerson notizPerson = person.NotizPerson;

					// Id 0 means not stored yet. The link gets the saved notiz as its Notiz before
					// the insert, because the notiz itself may have just been inserted.
					if (notizPerson.Id == 0)
					{
						notizPerson.Notiz = notiz;
						manager.InsertNew(notizPerson);
					}
					else if (notizPerson.Geloescht)
						manager.Undelete(notizPerson.Id);
				}
			}
		}

		/// <summary>
		/// Returns the id of the notizperson row for this pair. It is read from an existing row,
		/// taken from a newly inserted one when none exists, or kept when a deleted row is
		/// undeleted. An active existing row is returned unchanged.
		/// </summary>
		public long AddPerson(long notizId, long personId)
		{
			long id = 0;
			bool deleted = false;
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection,
			                                                            "SELECT id, geloescht FROM notizperson WHERE notizid = @notizid AND personid = @personid",
			                                                            notizId, personId))
			{
				// Only the first matching row is read if several exist.
				if (reader.Read())
				{
					id = VallaliaSQLValues.GetLong(reader, 0);
					deleted = VallaliaSQLValues.GetBoolean(reader, 1);
				}
			}

			// Nothing is written when an active row already exists; id is then returned as read.
			if (id == 0 || deleted)
			{
				NotizPersonManager manager = GetManager<NotizPersonManager>();
				if (id == 0)
				{
					var notizPerson = new NotizPerson
						{
							NotizId = notizId,
							PersonId = personId,
						};
					manager.InsertNew(notizPerson);
					id = notizPerson.Id;
				}
				else
					manager.Undelete(id);
			}

			return id;
		}

		/// <summary>
		/// Same pattern as SavePersonen, but addresses are keyed by BereichNr and Adresscode
		/// instead of a person id.
		/// </summary>
		private void SaveAdressen(Notiz notiz)
		{
			// Includes deleted rows, so an address that returns is undeleted instead of inserted
			// again.
			List<long> dbids = GetIDs(Connection, notiz.Id, "notizadresse", true);

			var manager = GetManager<NotizAdresseManager>();
			IDictionary<long, NotizAdresse> dbAdressen;
			if (dbids.Count > 0)
			{
				dbAdressen = manager.LoadList(dbids);
				foreach (NotizAdresse dba in dbAdressen.Values)
				{
					// An active stored address is removed when no entry in notiz.Personen has the
					// same Bereich and Adresscode.
					if (!dba.Geloescht && !notiz.Personen.Contains(dba.BereichNr, dba.Adresscode))
						manager.RemoveExisting(dba);
				}
			}
			else
				dbAdressen = null;

			foreach (UnknownPerson person in notiz.Personen.Adressen)
			{
				BereichAdresse bereichAdresse = person.Adresse;

				NotizAdresse adresse = null;
				if (dbAdressen != null)
				{
					// Linear search through the stored rows by Bereich and Adresscode; the first
					// match wins.
					foreach (NotizAdresse dba in dbAdressen.Values)
					{
						if (BereichAdresseComparer.KeyEquals(bereichAdresse, dba.BereichNr, dba.Adresscode))
						{
							adresse = dba;
							break;
						}
					}
				}

				// No stored row matches: the entry's NotizAdresse is inserted. A matching deleted
				// row is undeleted, and an active one is left alone.
				if (adresse == null)
				{
					adresse = person.NotizAdresse;
					manager.InsertNew(adresse);
				}
				else if (adresse.Geloescht)
					manager.Undelete(adresse.Id);
			}
		}

		/// <summary>
		/// Returns false without touching the database when no standard entry is set. Otherwise it
		/// returns the stored procedure's scalar result cast to bool, which requires a non-null
		/// boolean result.
		/// </summary>
		private bool SetStandardPerson(Notiz notiz)
		{
			UnknownPerson standardPerson = notiz.Personen.Standard;
			if (standardPerson == null) return false;

			// An entry without a NotizPerson is an address entry, so setstandardnotizadresse
			// receives the NotizAdresse Id; otherwise setstandardnotizperson receives the
			// NotizPerson Id.
			using (DbCommand command = Connection.CreateCommand(
				standardPerson.NotizPerson == null ? "setstandardnotizadresse" : "setstandardnotizperson",
				CommandType.StoredProcedure))
			{
				command.AddParameter(DbType.Int64).Value = standardPerson.NotizPerson == null ? standardPerson.NotizAdresse.Id : standardPerson.NotizPerson.Id;
				// The single Int64 parameter is passed by position to the procedure.
				return (bool)command.ExecuteScalar();
			}
		}

		/// <summary>
		/// Only comments that have Id 0 and are Changed are written. Comments that already have an
		/// Id are not updated by this method.
		/// </summary>
		private void SaveKommentare(Notiz notiz)
		{
			// Returns at once when there is nothing to insert, before the sort or any lookup of
			// DbFirmaId.
			List<NotizKommentar> list = notiz.Kommentare.FindAll(cmt => cmt.Id == 0 && cmt.Changed);
			if (list.Count == 0) return;

			// Sorted by date ascending, so rows are created oldest first.
			list.Sort(NotizKommentarComparer.DateAscending);

			// DbFirmaId is read once for the whole batch instead of once per comment.
			object firmaId = DbFirmaId;
			foreach(NotizKommentar kommentar in list)
			{
				AddKommentar(kommentar, firmaId);
			}
		}

		/// <summary>
		/// Single-comment form used by the Add*Link methods and DeleteNotiz. It reads DbFirmaId on
		/// each call.
		/// </summary>
		private void AddKommentar(NotizKommentar cmt)
		{
			AddKommentar(cmt, DbFirmaId);
		}

		/// <summary>
		/// Inserts one row through the database function createnotizcommentbase and stores the
		/// returned id in cmt.Id. EnsureFunctions is called first on every insert.
		/// </summary>
		private void AddKommentar(NotizKommentar cmt, object firmaId)
		{
			GetManager<NotizCommentBaseManager>().EnsureFunctions();
			// Kommentar is sent only when ShouldSaveKommentar is true, otherwise an empty string.
			// LinkedVorgangId 0 or less becomes NULL, and a null PlainText becomes empty. The
			// false literal is passed as the second function argument.
			cmt.Id = VallaliaDataConnector.ExecuteScalarLong(Connection, @"SELECT createnotizcommentbase(@p_erstelltvonfirmaid::bigint, false, @p_notizid::bigint, @p_typ::integer, @p_kommentar::text, @p_linkedvorgangid::bigint, @p_adresscode::varchar, @p_auftragscode::varchar, @p_id1::integer, @p_id2::integer, @p_replyid::bigint, @p_replytype::integer, @p_plaintext::text)",
			                                          firmaId, cmt.NotizId, (int)cmt.Typ,
			                                          cmt.ShouldSaveKommentar ? cmt.Kommentar ?? string.Empty : string.Empty,
			                                          cmt.LinkedVorgangId > 0 ? cmt.LinkedVorgangId : (object)null,
			                                          cmt.Adresscode, cmt.Auftragscode, cmt.Id1, cmt.Id2, cmt.ReplyId, (int)cmt.ReplyType,
													  cmt.PlainText ?? string.Empty);
			// ErstelltAm is set to the local clock rather than read back from the database.
			// Resetting Changed stops SaveKommentare from inserting the comment again.
			cmt.ErstelltAm = DateTime.Now;
			cmt.Changed = false;
		}

		/// <summary>
		/// Collects the attachments that need writing and writes them, then removes stored active
		/// rows that no longer appear in Attachments. It returns false only when cancel answers
		/// true after an attachment.
		/// </summary>
		private bool SaveDocs(Notiz notiz, ProgressChangedDelegate setProgress, CancelDelegate cancel)
		{
			// Only active rows are listed, so the ids left over at the end are active rows that
			// are missing from memory.
			List<long> dbids = GetIDs(Connection, notiz.Id, "notizdokument", false);
			var newList = new List<NotizAnhang>(notiz.Attachments.Count);

			//Anlagen auf der das Dokument verschickt wurde auch einfügen
			foreach (NotizAnhang att in notiz.Attachments)
			{
				// An attachment sent inside another one whose link is not stored yet (VersandInId
				// 0): the containing attachment is queued first, ahead of the rest.
				if (att.VersandIn != null && att.VersandInId == 0)
				{
					// IndexOf receives null if VersandIn is not a NotizAnhang. Both that case and
					// a container outside Attachments give -1 and only write a trace error.
					int containerindex = notiz.Attachments.IndexOf(att.VersandIn as NotizAnhang);
					if (containerindex > -1)
						newList.Add(notiz.Attachments[containerindex]);
					else
						Trace.TraceError("Das Dokument, in dem ein Anhang versendet wurde, ist nicht dem Vorgang zugeordnet!");
				}
			}

			foreach (NotizAnhang att in notiz.Attachments)
			{
				if (!att.InDatabase)
				{
					if (!newList.Contains(att))
						newList.Add(att);
				}
				else if (att.Changed || att.DokumentChanged)
				{
					if (!newList.Contains(att))
						newList.Add(att);
				}

				// Each in-memory Id is struck from dbids. List.Remove ignores ids that are not in
				// the list, such as 0 for unsaved attachments.
				dbids.Remove(att.Id);
			}

			// Nothing to insert, update or remove: the managers are not even requested.
			if (newList.Count > 0 || dbids.Count > 0)
			{
				NotizDokumentManager attmgr = GetManager<NotizDokumentManager>();
				DokumentManager dm = GetManager<DokumentManager>();
				foreach (NotizAnhang att in newList)
				{
					if (!att.InDatabase)
					{
						// Progress is reset to 0 per file. CreateDokument receives the same
						// progress and cancel callbacks.
						setProgress(att.FileName + " wird gespeichert...", 0);

						att.Dokument = dm.CreateDokument(att.FullFileName, att.FileName, DokumentHerkunft.Gescannt, setProgress, cancel);
						attmgr.InsertNew(att);
					}
					else if (att.Changed || att.DokumentChanged)
					{
						// A changed row that is deleted in memory is removed. Otherwise it is
						// undeleted and then updated, so a restored attachment becomes active
						// again.
						if (att.Changed)
						{
							if (att.Geloescht)
								attmgr.RemoveExisting(att);
							else
							{
								attmgr.Undelete(att.Id);
								attmgr.UpdateExisting(att);
							}
						}

						// Document data is written independently of the link row, so a renamed
						// link and changed document content can both be saved in one pass.
						if (att.DokumentChanged)
							dm.UpdateExisting(att.DbDokument);
					}

					// Checked after each attachment. The one just written stays written inside the
					// open transaction, but SaveNotiz returns false before Commit.
					if (cancel != null && cancel())
						return false;
				}

				// Stored active attachments that no longer appear in memory are removed.
				if (dbids.Count > 0)
				{
					foreach (long lostId in dbids)
					{
						attmgr.RemoveExisting(lostId);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Nothing is done without a task list or when it has no pending changes.
		/// </summary>
		private void SaveAufgabenStatus(Notiz vorgang)
		{
			if (vorgang.Aufgabenliste == null || !vorgang.Aufgabenliste.HasPendingChanges) return;

			// The task list opens its own transaction, although SaveNotiz already holds one. The
			// outcome depends on how nested transactions behave in VallaliaDbTransaction.
			using (VallaliaDbTransaction transaction = StartTransaction())
			{
				// Load existing tasks
				var dbStatus = new Dictionary<long, VorgAufgabeStatus>(vorgang.Aufgabenliste.PositionCount);
				// The query has no geloescht filter, so deleted status rows are loaded too and can
				// be undeleted below.
				string sql = "SELECT "+VorgAufgabeStatusManager.StandardFieldList+" FROM "+VorgAufgabeStatusManager.StandardFromList+" WHERE vorgangid = @vorgangid";
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql, vorgang.Id))
				{
					while (reader.Read())
					{
						var status = new VorgAufgabeStatus();
						status.BeginInit();
						VorgAufgabeStatusManager.LoadFromReader(reader, status, 0);
						status.EndInit();

						// Keyed by AufgabePositionId; Dictionary.Add throws if two rows share a
						// position.
						dbStatus.Add(status.AufgabePositionId, status);
					}
				}

				VorgAufgabeStatusManager man = GetManager<VorgAufgabeStatusManager>();

				try
				{
					// Opens the task list's change scope. The catch block rolls it back before
					// rethrowing, and success commits it after the database commit.
					vorgang.Aufgabenliste.Begin();

					foreach (VorgangAufgabePosition pos in vorgang.Aufgabenliste)
					{
						if (pos.Changed)
						{
							VorgAufgabeStatus status;
							// TryGetValue leaves status null when no row exists for this position.
							dbStatus.TryGetValue(pos.Id, out status);

							// An empty position means no data. An existing active row is removed;
							// otherwise nothing is written.
							if (pos.IsEmpty)
							{
								// nichts gesetzt: Datensatz löschen, falls vorhanden
								if (status != null && !status.Geloescht)
									man.RemoveExisting(status);
							}
							else if (status == null)
							{
								// Datensatz neu anlegen
								status = new VorgAufgabeStatus()
									{
										Vorgang = vorgang,
										AufgabePosition = pos,
										Status = pos.Status,
									};
								// Without a Zustaendiger the new row keeps ZustSB unset.
								if (pos.Zustaendiger != null)
									status.ZustSB = pos.Zustaendiger.SbStamm;
								man.InsertNew(status);
							}
							else
							{
								// An existing row is restored if needed and then overwritten with
								// the Zustaendiger and Status of the position; UpdateExisting runs
								// only if that changed something.
								if (status.Geloescht)
									man.Undelete(status.Id);

								if (pos.Zustaendiger != null)
									status.ZustSB = pos.Zustaendiger.SbStamm;
								else
									status.ZustSB = null;

								status.Status = pos.Status;

								// Example: the same Status and Zustaendiger on an active row leave
								// Changed false, so nothing is written.
								if (status.Changed)
									man.UpdateExisting(status);
							}
							
							pos.Changed = false; // Merker fürs nächste Update
						}
					}
					// Commits the nested transaction before the task list commit. If an exception
					// occurs, the catch block rolls the list back and rethrows.
					if (transaction != null) transaction.Commit();
					vorgang.Aufgabenliste.Commit();
				}
				catch
				{
					// Rethrown after the rollback, so SaveNotiz's transaction is also left without
					// its Commit.
					vorgang.Aufgabenliste.Rollback();

					throw;
				}
			}
		}

		#region - Lade Notizen -
		public Notiz LoadNotiz(long id)
		{
			return LoadNotiz(id, false);
		}

		/// <summary>
		/// Returns null unless LoadList yields exactly one Notiz. onlyBaseData skips every child
		/// collection but still sets AlleSachbearbeiter and ErstelltVonSb.
		/// </summary>
		public Notiz LoadNotiz(long id, bool onlyBaseData)
		{
			// Loads through the bulk loader with a one-element id array and the current time.
			Dictionary<long, Notiz> list = LoadList<Notiz>(new[] {id}, DateTime.Now);
			if(list.Count != 1)
				return null;

			Notiz notiz = list[id];
			notiz.BeginInit();
			// Set inside the BeginInit scope, before the child loaders that resolve Sachbearbeiter
			// through it.
			notiz.AlleSachbearbeiter = Sachbearbeiter;

			notiz.ErstelltVonSb   = AlleSachbearbeiter.FindFromUserId(notiz.ErstelltVon);
			if(!onlyBaseData)
			{
				LoadErinnerungen(notiz);
				LoadFachbereich(notiz, false);
				LoadPersonen(notiz);
				LoadAdressen(notiz);
				// Passes the one-entry dictionary. This marks SachbearbeiterLoaded, so
				// LoadLeaErfassungen and LoadAufgabenListe further down skip their own
				// Sachbearbeiter load.
				LoadSachbearbeiter(list, false);
				LoadKommentare(notiz);
				// Runs after LoadKommentare, so the KommentareLoaded check inside does not reload
				// comments. It adds attachment comments and Postbuch, Termin and Bescheid
				// attachments found through link comments.
				LoadDokumente(notiz, true);
				// Adds the Lea entries as comments and their Sachbearbeiter as participants, since
				// the Sachbearbeiter are already loaded.
				LoadLeaErfassungen(notiz, true);
				LoadAufgabenListe(notiz, false);
			}

			notiz.EndInit();
			return notiz;
		}

		/// <summary>
		/// Replaces notiz.Erinnerungen with all stored rows, including deleted ones, and picks
		/// OwnErinnerung for the logged-in Sachbearbeiter. OwnErinnerung is null when nobody is
		/// logged in.
		/// </summary>
		public void LoadErinnerungen(Notiz notiz)
		{
			if (notiz == null) throw new ArgumentNullException("notiz");
			notiz.Erinnerungen.Clear();

			notiz.OwnErinnerung = null;
			notiz.Erinnerungen.AddRange(LoadErinnerungen(notiz.Id).Values);
			Sachbearbeiter loggedInSb = Pool.LoggedInSachbearbeiter;
			if (loggedInSb != null)
			{
				// The true argument is passed on to GetSbErinnerung for the logged-in
				// Sachbearbeiter.
				notiz.OwnErinnerung = notiz.Erinnerungen.GetSbErinnerung(loggedInSb, true);
			}
			else
				notiz.OwnErinnerung = null;
			// Reset so that the reload does not count as an edit on the next save.
			notiz.Erinnerungen.Changed = false;
		}

		/// <summary>
		/// Returns an empty dictionary when no ids exist, instead of calling LoadList with an empty
		/// list.
		/// </summary>
		private Dictionary<long, NotizErinnerungBase> LoadErinnerungen(long notizId)
		{
			List<long> ids = GetIDs(Connection, notizId, "notizerinnerungbase", true);
			if(ids.Count > 0)
				return GetManager<NotizErinnerungBaseManager>().LoadList(ids);
			else
				return new Dictionary<long, NotizErinnerungBase>(0);
		}

		/// <summary>
		/// Sets only the logged-in Sachbearbeiter's reminder date on each listed notiz. The SQL
		/// filters with session_sb_id() instead of loggedInSb.Id, and the method returns early when
		/// nobody is logged in.
		/// </summary>
		private void LoadOwnErinnerungen(Dictionary<long, Notiz> notizen)
		{
			Sachbearbeiter loggedInSb = Pool.LoggedInSachbearbeiter;
			if (loggedInSb == null) return;

			// The keys are joined into an IN list. The only caller in this class calls it after
			// checking dict.Count > 0, so the list is not empty there.
			string query = "SELECT notizid, erinnernam FROM notizerinnerungbase WHERE sachbearbeiterid = session_sb_id() AND geloescht = false AND notizid IN (" + VallaliaDbUtils.JoinCollection(notizen.Keys) + ")";
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, query))
			{
				while (reader.Read())
				{
					var notizId = reader.GetInt64(0);
					Notiz notiz;
					if (notizen.TryGetValue(notizId, out notiz))
					{
						notiz.SetOwnErinnerung(loggedInSb, reader.GetDateTime(1));
					}
				}
			}
		}

		/// <summary>
		/// Returns the active reminder date of the session Sachbearbeiter for one notiz.
		/// </summary>
		public DateTime LoadOwnErinnerung(long notizId)
		{
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, @"SELECT erinnernam FROM notizerinnerungbase WHERE notizid = @notizid AND sachbearbeiterid = session_sb_id() AND geloescht = false", notizId))
			{
				if (reader.Read())
				{
					return VallaliaSQLValues.GetDateTime(reader, 0);
				}
			}

			// DateTime.MaxValue signals that there is no active reminder.
			return DateTime.MaxValue;
		}

		public Dictionary<long, Notiz> LoadNotizen(IEnumerable<int> forOldSbs, DateTime vonDatum, DateTime bisDatum)
		{
			return LoadNotizen(forOldSbs, vonDatum, bisDatum, true);
		}

		/// <summary>
		/// Translates firm-specific Sachbearbeiter numbers into Sachbearbeiter ids through
		/// StandardFirmaId. Example: numbers {3, 8} where only 3 resolves gives one id. A null or
		/// empty input, no firm id or no match returns an empty dictionary instead of the exception
		/// the long overload throws.
		/// </summary>
		public Dictionary<long, Notiz> LoadNotizen(IEnumerable<int> forOldSbs, DateTime vonDatum, DateTime bisDatum, bool loadErledigte)
		{
			// Materialised once so that Count and the repeated Contains calls do not enumerate the
			// source again.
			ICollection<int> oldSbCol = forOldSbs as ICollection<int>;
			if(oldSbCol == null && forOldSbs != null)
				oldSbCol = new List<int>(forOldSbs);

			List<long> forSbs;
			if(oldSbCol != null && oldSbCol.Count > 0)
			{
				forSbs = new List<long>(oldSbCol.Count);
				long fId = StandardFirmaId;
				if(fId > 0)
				{
					foreach(Sachbearbeiter sb in Sachbearbeiter)
					{
						// The true argument is passed to NummerForFirma. Only positive numbers can
						// match.
						int sbNr = sb.NummerForFirma(fId, true);
						if(sbNr > 0 && oldSbCol.Contains(sbNr))
							forSbs.Add(sb.Id);
					}
				}
				// Returns empty rather than calling the long overload, which throws on an empty
				// list.
				if(forSbs.Count == 0)
					return new Dictionary<long, Notiz>(0);
			}
			else
			{
				// A null or empty number list returns an empty dictionary.
				return new Dictionary<long, Notiz>(0);
			}

			return LoadNotizen(forSbs, vonDatum, bisDatum, loadErledigte);
		}

		public Dictionary<long, Notiz> LoadNotizen(NotizListSettings settings)
		{
			return LoadNotizen(settings, false);
		}

		/// <summary>
		/// Each filter appends a condition ending in " AND ", and the trailing one is cut off
		/// before the id query. If no filter applies, the id query is skipped and an empty id list
		/// is passed to the bulk loader.
		/// </summary>
		public Dictionary<long, Notiz> LoadNotizen(NotizListSettings settings, bool loadReadStatus)
		{
			if (settings == null) throw new ArgumentNullException("settings");

			var where = string.Empty;

			string fromTables;
			if (settings.OnlyOwnNotizen)
			{
				// Own Vorgaenge: the session Sachbearbeiter has an active reminder, an active
				// participant link, or is the zuständig Sachbearbeiter.
				fromTables = @"SELECT nb.id FROM (notizbase nb LEFT JOIN notizerinnerungbase neb ON neb.notizid = nb.id AND neb.geloescht = false AND neb.sachbearbeiterid = session_sb_id()) LEFT JOIN notizsachbearbeiter nsb ON nb.id = nsb.notizid AND nsb.geloescht = false AND nsb.sachbearbeiterid = session_sb_id()";
				where += @"(neb.id > 0 OR nsb.id >0 OR nb.zustsbid = session_sb_id()) AND ";
			}
			else
			{
				fromTables = @"SELECT nb.id FROM notizbase nb";
			}

			// Copied into a list so Count can be tested; the statuses are joined as their int
			// values.
			var notizStatus = new List<NotizStatus>(settings.Status);
			if (notizStatus.Count > 0)
				where += @"nb.status IN (" + VallaliaDbUtils.JoinCollection(notizStatus.ConvertAll(nts => (int) nts)) + ") AND ";

			if (!settings.IncludeDeleted)
				where += @"nb.geloescht = false AND ";

			var fachbereichIds = new List<long>(settings.FachbereichIds);
			if (fachbereichIds.Count > 0)
				where += @"nb.fachbereichid IN (" + VallaliaDbUtils.JoinCollection(fachbereichIds) + ") AND ";

			var vorgangsIds = new List<long>();
			if (!string.IsNullOrEmpty(where))
			{
				// Example: "a AND b AND " loses its last five characters and becomes "a AND b".
				using(var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, fromTables + " WHERE " + where.Substring(0, where.Length - " AND ".Length)))
				{
					while (reader.Read())
					{
						vorgangsIds.Add(reader.GetInt64(0));
					}
				}

				// A filter that matches no rows returns an empty dictionary before the bulk loader
				// is called.
				if (vorgangsIds.Count == 0) return new Dictionary<long, Notiz>();
			}

			return LoadNotizen(vorgangsIds, true, true, true, loadReadStatus);
		}

		/// <summary>
		/// Union of notiz ids linked to the person and to the address code. Person hits come first
		/// and each id appears once. Adresscode is compared in lower case on both sides.
		/// </summary>
		public List<long> FindNotizen(string adresscode, long personId)
		{
			var res = new List<long>();
			if (personId > 0)
			{
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection,
				                                                            "SELECT notizid FROM notizperson WHERE personid = @personid AND geloescht = false",
				                                                            personId))
				{
					while (reader.Read())
					{
						long nid = VallaliaSQLValues.GetLong(reader, 0);
						if (!res.Contains(nid)) res.Add(nid);
					}
				}
			}
			// A null or empty adresscode skips the address query.
			if (!string.IsNullOrEmpty(adresscode))
			{
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection,
				                                                            "SELECT DISTINCT notizid FROM notizadresse WHERE LOWER(adresscode) = @adresscode AND geloescht = false",
				                                                            adresscode.ToLower()))
				{
					while (reader.Read())
					{
						long nid = VallaliaSQLValues.GetLong(reader, 0);
						if (!res.Contains(nid)) res.Add(nid);
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Same union as FindNotizen, limited to active Vorgaenge whose Fachbereich has
		/// steuerbescheide set.
		/// </summary>
		public List<long> FindSteuerbescheidVorgaenge(string adresscode, long personId)
		{
			var res = new List<long>();
			string query = @"SELECT notizbase.id FROM (notizbase INNER JOIN fachbereiche ON notizbase.fachbereichid = fachbereiche.id) INNER JOIN notizperson ON notizperson.notizid = notizbase.id WHERE fachbereiche.steuerbescheide = true AND notizbase.geloescht = false AND notizperson.geloescht = false AND notizperson.personid = @personid";
			// The query text is built before the personId check; with personId 0 or less it is not
			// run.
			if (personId > 0)
			{
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, query, personId))
				{
					while (reader.Read())
					{
						long nid = VallaliaSQLValues.GetLong(reader, 0);
						if (!res.Contains(nid)) res.Add(nid);
					}
				}
			}

			query = @"SELECT notizbase.id FROM (notizbase INNER JOIN fachbereiche ON notizbase.fachbereichid = fachbereiche.id) INNER JOIN notizadresse ON notizadresse.notizid = notizbase.id WHERE fachbereiche.steuerbescheide = true AND notizbase.geloescht = false AND notizadresse.geloescht = false AND LOWER(notizadresse.adresscode) = @adresscode";
			if (!string.IsNullOrEmpty(adresscode))
			{
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, query, adresscode.ToLower()))
				{
					while (reader.Read())
					{
						long nid = VallaliaSQLValues.GetLong(reader, 0);
						if (!res.Contains(nid)) res.Add(nid);
					}
				}
			}
			return res;
		}

		public Dictionary<long, Notiz> LoadNotizen(IEnumerable<long> forSbs, DateTime vonDatum, DateTime bisDatum)
		{
			return LoadNotizen(forSbs, vonDatum, bisDatum, true);
		}

		/// <summary>
		/// Throws ArgumentException when forSbs is null or empty. A date bound counts as set only
		/// when it differs from MinValue or MaxValue, and the two cases use different queries.
		/// </summary>
		public Dictionary<long, Notiz> LoadNotizen(IEnumerable<long> forSbs, DateTime vonDatum, DateTime bisDatum, bool loadErledigte)
		{
			ICollection sbCol = null;
			if (forSbs != null)
			{
				sbCol = forSbs as ICollection;
				if (sbCol == null)
					sbCol = new List<long>(forSbs);
			}

			// A non-ICollection source is copied into a list first, so Count is available.
			if (sbCol == null || sbCol.Count == 0)
				throw new ArgumentException("Keine Sachbearbeiter angegeben.");

			// A HashSet collapses Vorgaenge found for several Sachbearbeiter to one id each.
			var vorgangsIds = new HashSet<long>();
			// With neither bound set, the else branch matches any undeleted Vorgang that has an
			// active reminder or link for one of the Sachbearbeiter, and loadErledigte is not
			// applied there.
			if (vonDatum > DateTime.MinValue || bisDatum < DateTime.MaxValue)
			{
				string query = @"SELECT nb.id FROM (notizbase nb LEFT JOIN notizerinnerungbase neb ON neb.notizid = nb.id AND neb.geloescht = false AND neb.sachbearbeiterid = @sbid) LEFT JOIN notizsachbearbeiter nsb ON nb.id = nsb.notizid AND nsb.geloescht = false AND nsb.sachbearbeiterid = @sbid WHERE nb.geloescht = false AND ";
				if (!loadErledigte)
				{
					// Storniert and Fertig are excluded by their int values.
					query += "nb.status <> " + (int)NotizStatus.Storniert + " AND nb.status <> " + (int)NotizStatus.Fertig + " AND ";
				}

				string wvCon = string.Empty;
				string erCon = string.Empty;
				if (vonDatum > DateTime.MinValue)
				{
					wvCon += "neb.erinnernam >= @vondatum AND ";
					erCon += "nb.erstelltam >= @vondatum AND ";
				}

				if (bisDatum < DateTime.MaxValue)
				{
					wvCon += "neb.erinnernam <= @bisdatum AND ";
					erCon += "nb.erstelltam <= @bisdatum AND ";
				}

				// In this branch at least one bound is set, so both strings end in " AND " and
				// trimming is safe. Example with only vonDatum: wvCon becomes "neb.erinnernam >=
				// @vondatum".
				wvCon = wvCon.Substring(0, wvCon.Length - " AND ".Length); // AND am Ende entfernen
				erCon = erCon.Substring(0, erCon.Length - " AND ".Length); // AND am Ende entfernen
				// A Vorgang matches if the Sachbearbeiter's reminder falls in range, or if there
				// is no reminder, the Sachbearbeiter is zuständig or linked, and the creation date
				// is in range.
				query += @"((" + wvCon + @") OR (neb.erinnernam IS NULL AND (nb.zustsbid = @sbid OR nsb.id > 0) AND " + erCon + @"))";
				using (var cmd = Connection.CreateCommand(query, CommandType.Text))
				{
					DbParameter sbParam = cmd.AddParameter(DbType.Int64, "@sbid");
					if (vonDatum > DateTime.MinValue)
						cmd.AddParameter(DbType.DateTime, "@vondatum").Value = vonDatum;
					if (bisDatum < DateTime.MaxValue)
						cmd.AddParameter(DbType.DateTime, "@bisdatum").Value = bisDatum;
					// Prepared once and run once per Sachbearbeiter, with only sbParam changed
					// between runs.
					cmd.Prepare();
					foreach (long sbId in sbCol)
					{
						sbParam.Value = sbId;
						using (DbDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
						{
							while (reader.Read())
							{
								vorgangsIds.Add(reader.GetInt64(0));
							}
						}
					}
				}
			}
			else
			{
				// Ids are joined straight into both IN lists; no parameters are used in this
				// branch.
				string collStr = VallaliaDbUtils.JoinCollection(forSbs);
				string query = @"SELECT nb.id FROM notizbase nb WHERE nb.geloescht = false AND (EXISTS (SELECT id FROM notizerinnerungbase neb WHERE neb.notizid = nb.id AND neb.geloescht = false AND neb.sachbearbeiterid IN (" + collStr + @")) OR EXISTS (SELECT id FROM notizsachbearbeiter nsb WHERE nsb.notizid = nb.id AND nsb.geloescht = false AND nsb.sachbearbeiterid IN (" + collStr + @")))";
				using (DbCommand cmd = Connection.CreateCommand(query, CommandType.Text))
				{
					using (DbDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
					{
						while (reader.Read())
						{
							vorgangsIds.Add(reader.GetInt64(0));
						}
					}
				}
			}

			if (vorgangsIds.Count == 0)
				return new Dictionary<long, Notiz>();

			return LoadNotizen(vorgangsIds, true, true, true);
		}

		public Dictionary<long, Notiz> LoadNotizen(IEnumerable<long> notizIds, bool loadFachbereiche, bool loadPersonen, bool loadSachbearbeiter)
		{
			return LoadNotizen(notizIds, loadFachbereiche, loadPersonen, loadSachbearbeiter, false);
		}

		/// <summary>
		/// Each loaded item gets BeginInit in the LoadList callback, and the finally block calls
		/// EndInit on all of them even if a step throws. LoadSachbearbeiter and LoadOwnErinnerungen
		/// run on every call that finds rows.
		/// </summary>
		public Dictionary<long, Notiz> LoadNotizen(IEnumerable<long> notizIds, bool loadFachbereiche, bool loadPersonen, bool loadSachbearbeiter, bool loadReadStatus)
		{
			SachbearbeiterCollection sbCol = Sachbearbeiter;
			// The callback sets AlleSachbearbeiter to the collection captured once before the
			// call.
			Dictionary<long, Notiz> dict = LoadList<Notiz>(notizIds, delegate(Notiz item)
			                                                         {
				                                                         item.BeginInit();
				                                                         item.AlleSachbearbeiter = sbCol;
			                                                         });
			// With no rows nothing more is loaded, which also keeps empty IN lists out of the
			// follow-up queries.
			if (dict.Count > 0)
			{
				try
				{
					if (loadFachbereiche)
					{
						LoadFachbereich<Fachbereiche>(dict.Values, null);
					}

					if (loadPersonen)
					{
						LoadPersonen(dict);
						LoadAdressen(dict);
					}

					// The false argument excludes deleted participant links. This also fills
					// OwnSbDaten and Zustaendiger.
					LoadSachbearbeiter(dict, false);
					LoadOwnErinnerungen(dict);
					if (loadReadStatus) LoadReadStatus(dict);
				}
				finally
				{
					foreach (Notiz n in dict.Values)
					{
						n.EndInit();
					}
				}
			}
			return dict;
		}

		public Dictionary<long, Notiz> LoadNotizen(DbPostbuecher postbuch, int belegId)
		{
			var ids = new List<long>();
			// Parameters bind by position: herkunft 1, then belegId as id1, then the Postbuch
			// number as id2.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM notizbase WHERE herkunft = @herkunft AND id1 = @id1 AND id2 = @id2 AND geloescht = false", 1 /* NotizHerkunft.Posteingang */, belegId, (int)postbuch))
			{
				while (reader.Read())
				{
					long id = VallaliaSQLValues.GetLong(reader, 0);
					ids.Add(id);
				}
			}
			if(ids.Count > 0)
				return LoadNotizen(ids, false, false, false);
			return new Dictionary<long, Notiz>(0);
		}

		public Dictionary<long, Notiz> LoadNotizen(int bescheidId)
		{
			var ids = new List<long>();
			// Bescheid Vorgaenge are matched by herkunft 4 and id1 only. The Termin lookup below
			// works the same way with herkunft 2.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM notizbase WHERE herkunft = @herkunft AND id1 = @id1 AND geloescht = false", 4 /* NotizHerkunft.Bescheide */, bescheidId))
			{
				while (reader.Read())
				{
					long id = VallaliaSQLValues.GetLong(reader, 0);
					ids.Add(id);
				}
			}
			if(ids.Count > 0)
				return LoadNotizen(ids, false, false, false);
			return new Dictionary<long, Notiz>(0);
		}

		public Dictionary<long, Notiz> LoadTerminNotizen(int terminId)
		{
			var ids = new List<long>();
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM notizbase WHERE herkunft = @herkunft AND id1 = @id1 AND geloescht = false", 2 /* NotizHerkunft.Kalender */, terminId))
			{
				while (reader.Read())
				{
					long id = VallaliaSQLValues.GetLong(reader, 0);
					ids.Add(id);
				}
			}
			if(ids.Count > 0)
				return LoadNotizen(ids, false, false, false);
			return new Dictionary<long, Notiz>(0);
		}

		public Dictionary<long, Notiz> LoadNotizen(int bereichNr, string adresscode, string auftragscode, MonatJahr vzr)
		{
			var ids = new List<long>();
			// id1 holds bereichNr and id2 holds vzr.ToJahrMonat(), the values
			// PrepareNotiz(Mandantenauftrag) assigns. Both codes are lowered, so a null adresscode
			// or auftragscode throws.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM notizbase WHERE herkunft = @herkunft AND id1 = @id1 AND id2 = @id2 AND LOWER(adresscode) = @adresscode AND LOWER(auftragscode)= @auftragscode AND geloescht = false", 5 /* NotizHerkunft.Auftrag */, bereichNr, vzr.ToJahrMonat(), adresscode.ToLower(), auftragscode.ToLower()))
			{
				while(reader.Read())
				{
					long id = VallaliaSQLValues.GetLong(reader, 0);
					ids.Add(id);
				}
			}
			if(ids.Count > 0)
				return LoadNotizen(ids, false, false, false);
			return new Dictionary<long, Notiz>(0);
		}

		/// <summary>
		/// Builds Aufgabenliste from the process task list definition joined with this Vorgang's
		/// status rows.
		/// </summary>
		public void LoadAufgabenListe(Notiz vorgang, bool force)
		{
			if (vorgang == null) throw new ArgumentNullException("vorgang");

			// Returns when no task list is assigned (AufgabeId below 1), or when one is already
			// loaded and force is false.
			if (vorgang.AufgabeId < 1 || (vorgang.AufgabeLoaded && !force)) return;
			// Participants are needed to resolve each position's Zustaendiger.
			if (!vorgang.SachbearbeiterLoaded) LoadSachbearbeiter(vorgang, false);

			// One row per position. The columns are the list fields, then the position fields,
			// then zustsbid and status, which is why the offsets below add both field counts.
			string sql = "SELECT "+
			             ProzAufgabenListManager.StandardFieldList + ", " +
			             ProzAufgabenPosManager.StandardFieldList +
			             ", vorgaufgabestatus.zustsbid, vorgaufgabestatus.status" +
			             " FROM (prozaufgabenpos INNER JOIN prozaufgabenlist ON prozaufgabenpos.aufgabenguid = prozaufgabenlist.aufgabenguid)"+
			             " LEFT JOIN vorgaufgabestatus ON prozaufgabenpos.id = vorgaufgabestatus.aufgabepositionid AND vorgaufgabestatus.vorgangid = @vorgangid"+
			             " WHERE prozaufgabenlist.id = @id";

			VorgangAufgabenListe aufgabenListe = null;
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, sql, vorgang.Id, vorgang.AufgabeId))
			{
				while (reader.Read())
				{
					// The first row also fills the list itself. Without any rows Aufgabenliste is
					// not assigned.
					if (aufgabenListe == null)
					{
						aufgabenListe = new VorgangAufgabenListe();
						aufgabenListe.BeginInit();
						aufgabenListe.Vorgang = vorgang;
						ProzAufgabenListManager.LoadFromReader(reader, aufgabenListe, 0);
						aufgabenListe.EndInit();
						vorgang.Aufgabenliste = aufgabenListe;
					}

					var pos = new VorgangAufgabePosition(aufgabenListe);
					pos.BeginInit();
					ProzAufgabenPosManager.LoadFromReader(reader, pos, ProzAufgabenListManager.StandardFieldCount);
					// Example: with 5 list fields and 7 position fields, zustsbid is at index 12
					// and status at 13.
					long sachbearbeiterId = VallaliaSQLValues.GetLong(reader, ProzAufgabenListManager.StandardFieldCount + ProzAufgabenPosManager.StandardFieldCount);
					if (sachbearbeiterId > 0)
					{
						pos.Zustaendiger = vorgang.Sachbearbeiter[sachbearbeiterId];
						// A Zustaendiger who is not a participant only writes a trace warning, and
						// pos.Zustaendiger stays null.
						if (pos.Zustaendiger == null)
						{
							Sachbearbeiter sb = Sachbearbeiter.FindById(sachbearbeiterId);
							Trace.TraceWarning("Zuständiger SB mit Id {0} {1} für die Aufgabenposition {2} ist nicht an dem Vorgang beteiligt.", sachbearbeiterId, sb, pos.Bezeichnung);
						}
					}
					pos.Status = (VorgangAufgabeStatus)VallaliaSQLValues.GetInt(reader, ProzAufgabenListManager.StandardFieldCount + ProzAufgabenPosManager.StandardFieldCount + 1);
					pos.EndInit();
					aufgabenListe.AddPosition(pos);
				}
			}
		}

		/// <remarks>
		/// Hier muß unbedingt überprüft werden ob die Personen gueltig sind. Manchmal gibt es dafür
		/// nicht die entsprechenden Einträge in einer der Listen.
		/// </remarks>
		private void LoadPersonen(Notiz notiz)
		{
			var notizPersonManager = GetManager<NotizPersonManager>();
			// Only active person links are loaded. Each one is attached to the notiz through
			// AddPerson.
			List<long> ownIds = GetIDs(Connection, notiz.Id, "notizperson", false);
			if (ownIds.Count > 0)
			{
				Dictionary<long, NotizPerson> notizPersonList = notizPersonManager.LoadList(ownIds, true);
				var sbList = new List<UnknownPerson>(notizPersonList.Count);

				foreach (NotizPerson np in notizPersonList.Values)
				{
					np.Notiz = notiz;

					UnknownPerson sb = notiz.AddPerson(np);
					if (sb != null)
						sbList.Add(sb);
				}
			}
		}

		private void LoadPersonen(IDictionary<long, Notiz> notizDict)
		{
			if(notizDict.Count == 0)
				return;

			var notizPersonManager = GetManager<NotizPersonManager>();
			// One query covers all notizen. Each row comes from one of the dictionary's keys, so
			// the lookup below finds its notiz.
			List<long> ownIds = GetIDs(Connection, notizDict.Keys, "notizperson", false);
			if (ownIds.Count > 0)
			{
				Dictionary<long, NotizPerson> notizPersonList = notizPersonManager.LoadList(ownIds, true);
				var sbList = new List<UnknownPerson>(notizPersonList.Count);

				foreach (NotizPerson np in notizPersonList.Values)
				{
					// The indexer would throw on a notiz id that is not a key, but the rows were
					// selected by these keys.
					Notiz notiz = notizDict[np.NotizId];
					np.Notiz = notiz;

					// Marked unchanged before AddPerson, so loaded links are not treated as edits.
					np.Changed = false;
					UnknownPerson person = notiz.AddPerson(np);
					if (person != null)
						sbList.Add(person);
				}
			}
		}

		private void LoadSachbearbeiter(Notiz vorgang, bool includeDeleted)
		{
			// An unsaved Vorgang returns without setting SachbearbeiterLoaded.
			if (vorgang.Id < 1)
				return;
			var dict = new Dictionary<long, Notiz>(1) {{vorgang.Id, vorgang}};
			LoadSachbearbeiter(dict, includeDeleted);
		}

		/// <summary>
		/// Reads all links in one query and skips rows whose Sachbearbeiter is not in
		/// AlleSachbearbeiter. Every Vorgang then gets OwnSbDaten for the logged-in Sachbearbeiter,
		/// along with its Zustaendiger and the SachbearbeiterLoaded flag.
		/// </summary>
		private void LoadSachbearbeiter(IDictionary<long, Notiz> notizDict, bool includeDeleted)
		{
			if(notizDict.Count == 0)
				return;

			Sachbearbeiter loggedInSb = Pool.LoggedInSachbearbeiter;
			// 0 when nobody is logged in; OwnSbDaten is set only for a link whose Sachbearbeiter
			// Id equals this value.
			long loggedInSbId = loggedInSb == null ? 0 : loggedInSb.Id;
			String sql = @"SELECT " + NotizSachbearbeiterManager.StandardFieldList + @" FROM " + NotizSachbearbeiterManager.StandardFromList + @" WHERE notizid IN (" + VallaliaDbUtils.JoinCollection(notizDict.Keys) + ")";
			if (!includeDeleted)
				sql += @" AND geloescht = false";

			SachbearbeiterCollection sbs = AlleSachbearbeiter;
			using(DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
			{
				while(reader.Read())
				{
					// Columns are read by name here rather than by position.
					Sachbearbeiter sb = sbs.FindById(VallaliaSQLValues.GetLong(reader, "sachbearbeiterid"));
					if(sb != null)
					{
						Notiz vorgang = notizDict[VallaliaSQLValues.GetLong(reader, "notizid")];
						var vorgSb = new VorgangSachbearbeiter(sb, vorgang);
						vorgSb.BeginInit();
						NotizSachbearbeiterManager.LoadFromReader(reader, vorgSb, 0);
						vorgSb.EndInit();
						vorgang.Sachbearbeiter.Add(vorgSb);

						// Remembers the logged-in Sachbearbeiter's own link row.
						if (sb.Id == loggedInSbId)
							vorgang.OwnSbDaten = vorgSb;
					}
				}
			}

			foreach (Notiz vorgang in notizDict.Values)
			{
				// When a logged-in Sachbearbeiter has no stored link, an entry is added through
				// Add(loggedInSb, true).
				if (loggedInSb != null && vorgang.OwnSbDaten == null)
					vorgang.OwnSbDaten = vorgang.Sachbearbeiter.Add(loggedInSb, true);

				if(vorgang.ZustSBId > 0)
					vorgang.Zustaendiger = sbs.FindById(vorgang.ZustSBId);

				vorgang.SachbearbeiterLoaded = true;
			}
		}

		/// <summary>
		/// Groups active address rows by Bereich, then loads the address data per Bereich from that
		/// Bereich's connection and adds one person entry per matched code.
		/// </summary>
		private void LoadAdressen(Notiz notiz)
		{
			var bereichAdressen = new Dictionary<int, Dictionary<string, NotizAdresse>>();
			int bereich = -1;
			Dictionary<string, NotizAdresse> notizAdressen = null;
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT bereichnr, adresscode, id, isstandard FROM notizadresse WHERE notizid = @notizid AND geloescht = false ORDER BY bereichnr", notiz.Id))
			{
				while(reader.Read())
				{
					int curBereich = VallaliaSQLValues.GetInt(reader, 0);
					// ORDER BY bereichnr keeps each Bereich contiguous, so a new inner dictionary
					// starts whenever the number changes.
					if (curBereich != bereich || notizAdressen == null)
					{
						// Codes are compared case-insensitively, so "abc" and "ABC" in one Bereich
						// count as the same address.
						bereichAdressen[curBereich] = notizAdressen = new Dictionary<string, NotizAdresse>(StringComparer.OrdinalIgnoreCase);
						bereich = curBereich;
					}

					var na = new NotizAdresse()
						{
							Adresscode = VallaliaSQLValues.GetString(reader, 1),
							Id = VallaliaSQLValues.GetLong(reader, 2),
							IsStandard = VallaliaSQLValues.GetBoolean(reader, 3)
						};

					// A duplicate code writes a trace error, and only its first row is used.
					if (notizAdressen.ContainsKey(na.Adresscode))
						Trace.TraceError("Adresscode {0} aus Bereich {1} für den Vorgang {2} wurde öfters in der Datenbank gefunden!",
						                 na.Adresscode, curBereich, notiz.Id);
					else
						notizAdressen.Add(na.Adresscode, na);
				}
			}

			if (bereichAdressen.Count == 0) return;

			foreach (var ba in bereichAdressen)
			{
				var bereichNr = (uint) ba.Key;
				// Bereich 0 is always queried; other Bereiche only when BereichErreichbar. An
				// unreachable Bereich gives null, LoadAdressenList then returns placeholders, and
				// no extra persons are loaded.
				VallaliaDbConnection adr = (bereichNr == 0 || ConnectionPool.BereichErreichbar(bereichNr)) ? ConnectionPool.GetAdr(bereichNr) : null;
				using (Adressen extraAdrManager = adr == null ? null : new Adressen(adr))
				{
					foreach (BereichAdresse adresse in LoadAdressenList(bereichNr, adr, ba.Value.Keys))
					{
						NotizAdresse na;
						if (ba.Value.TryGetValue(adresse.Adresscode, out na))
						{
							na.Notiz = notiz;
							UnknownPerson person = notiz.Personen.Add(adresse, na);
							// Extra persons are loaded only for valid addresses from a reachable
							// Bereich; WeiterePersonenLoaded is set in every case.
							if (!na.IsInvalid && adr != null)
								LoadZusatzAdressen(extraAdrManager, person);

							person.WeiterePersonenLoaded = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Bulk form of LoadAdressen. Each code keeps a list of rows, because several notizen can
		/// share an address and each needs its own entry.
		/// </summary>
		private void LoadAdressen(IDictionary<long, Notiz> notizDict)
		{
			var bereichAdressen = new Dictionary<int, Dictionary<string, List<NotizBereichAdresse>>>();
			int bereich = -1;
			Dictionary<string, List<NotizBereichAdresse>> notizAdressen = null;
			string sql = "SELECT bereichnr, adresscode, notizid, id, isstandard FROM notizadresse WHERE notizid IN ("+VallaliaDbUtils.JoinCollection(notizDict.Keys)+") AND geloescht = false ORDER BY bereichnr";
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
			{
				while (reader.Read())
				{
					int curBereich = VallaliaSQLValues.GetInt(reader, 0);
					var na = new NotizBereichAdresse()
						{
							BereichNr = curBereich,
							Adresscode = VallaliaSQLValues.GetString(reader, 1),
							NotizId = VallaliaSQLValues.GetLong(reader, 2),
							Id = VallaliaSQLValues.GetLong(reader, 3),
							IsStandard = VallaliaSQLValues.GetBoolean(reader, 4)
						};

					if (curBereich != bereich || notizAdressen == null)
					{
						bereichAdressen[curBereich] =
							notizAdressen = new Dictionary<string, List<NotizBereichAdresse>>(StringComparer.OrdinalIgnoreCase);
						bereich = curBereich;
					}

					List<NotizBereichAdresse> list;
					// Creates the list on first sight of a code; later rows for the same code are
					// appended.
					if (!notizAdressen.TryGetValue(na.Adresscode, out list))
						notizAdressen.Add(na.Adresscode, list = new List<NotizBereichAdresse>());

					list.Add(na);
				}
			}

			if (bereichAdressen.Count == 0)
				return;

			foreach (var ba in bereichAdressen)
			{
				var bereichNr = (uint) ba.Key;
				VallaliaDbConnection adrConn = (bereichNr == 0 || ConnectionPool.BereichErreichbar(bereichNr)) ? ConnectionPool.GetAdr(bereichNr) : null;
				using (Adressen extraAdrManager = adrConn == null ? null : new Adressen(adrConn))
				{
					// Hier müssen die Daten um den Namen und so weiter geladen
					// und in die Liste übertragen werden:
					foreach(BereichAdresse adresse in LoadAdressenList(bereichNr, adrConn, ba.Value.Keys))
					{
						List<NotizBereichAdresse> nbaList;
						if (ba.Value.TryGetValue(adresse.Adresscode, out nbaList))
						{
							foreach (NotizBereichAdresse nba in nbaList)
							{
								// The same loaded BereichAdresse is attached to every notiz that
								// references it.
								Notiz owningVorgang = notizDict[nba.NotizId];
								nba.Notiz = owningVorgang;
								nba.Adresse = adresse;
								nba.Changed = false;
								UnknownPerson person = owningVorgang.Personen.Add(adresse, nba);

								if (!nba.IsInvalid && adrConn != null)
									LoadZusatzAdressen(extraAdrManager, person);

								person.WeiterePersonenLoaded = true;
							}
						}
					}
				}
			}
		}

		public void LoadWeiterePersonen(UnknownPerson person)
		{
			if (person == null)
				throw new ArgumentNullException("person");

			// Cleared first, so the call reloads rather than appends.
			person.WeiterePersonen.Clear();
			if (person.Adresse != null)
			{
				var bereich = (uint)person.BereichNr;
				if (bereich == 0 || ConnectionPool.BereichErreichbar(bereich))
				{
					VallaliaDbConnection adrConn = ConnectionPool.GetAdr(bereich);
					using (var adrMan = new Adressen(adrConn))
					{
						LoadZusatzAdressen(adrMan, person);
					}
				}
			}
			// Set even when there is no address or the Bereich is unreachable, so the person is
			// not asked again.
			person.WeiterePersonenLoaded = true;
		}

		/// <summary>
		/// Adds related addresses to up.WeiterePersonen from the Bereich's org connection: banks of
		/// the Bankverbindungen, linked addresses, and, when MdKdNr &gt; 0, municipalities from
		/// Kassenzeichen and tax offices from Steuernummern. Before each add, Contains is checked
		/// for that Bereich and code. Bad data only writes trace warnings.
		/// </summary>
		private void LoadZusatzAdressen(Adressen manager, UnknownPerson up)
		{
			int bereich = up.Adresse.BereichNr;
			// The org connection of the same Bereich supplies bank, Kassenzeichen and Steuernummer
			// data.
			var orgConn = ConnectionPool.GetOrg((uint)bereich);
			using (var bankenMgr = new BankenManager(orgConn))
			{
				foreach (Bankverbindung bv in up.Adresse.Bankverbindungen)
				{
					// A Bankverbindung with Bankleitzahl 0 or less is traced and skipped.
					if (bv.Bankleitzahl > 0)
					{
						Bank bank = bankenMgr.FindBank<Bank>(bv.Bankleitzahl);
						if (bank != null && !string.IsNullOrEmpty(bank.Adresscode))
						{
							// The Contains check stops a bank shared by two Bankverbindungen from
							// being added twice.
							if (!up.WeiterePersonen.Contains(bereich, bank.Adresscode))
							{
								BereichAdresse adr = manager.GetAdresse<BereichAdresse>(bank.Adresscode, AdressLoaderFlags.None);
								if (adr == null)
									Trace.TraceWarning("Adresscode '{0}' der Bank in der Bankverbindung {1} BLZ {2} von {3} ungültig.",
									                   bank.Adresscode, bv.Kontonummer, bv.Bankleitzahl, up.Adresse.NameVorname);
								else
								{
									// The Bereich is stamped on the loaded address so that later
									// Contains checks match it.
									adr.BereichNr = bereich;
									up.AddBank(adr, bank);
								}
							}
						}
						else
							Trace.TraceWarning("Die Bankleitzahl {0} bei {1} ist ungültig oder die Bank hat keinen Adresscode.",
							                   bv.Bankleitzahl, up.Adresse.NameVorname);
					}
					else
						Trace.TraceWarning("Bankverbindung ohne Bankleitzahl bei {0} gefunden.", up.Adresse.NameVorname);
				}
			}

			// Only links whose target is a BereichAdresse are added; other targets are traced.
			foreach (AdressenVerknuepfung verkn in up.Adresse.Verknuepfungen)
			{
				var adr = verkn.VerknuepfteAdresse as BereichAdresse;
				if (adr != null)
				{
					if (!up.WeiterePersonen.Contains(bereich, adr.Adresscode))
					{
						adr.BereichNr = bereich;
						up.AddVerknuepftePerson(adr, verkn);
					}
					else
						Trace.TraceWarning("Adresse {0} mehrfach mit {1} verknüpft.", adr.Adresscode, up.Adresscode);
				}
				else
					Trace.TraceWarning("Ungültige Adressenveknüpfung bei '{0}' gefunden.", up.Adresse.NameVorname);
			}

			// Kassenzeichen and Steuernummern are keyed by MdKdNr, so addresses without one skip
			// both sources.
			if (up.Adresse.MdKdNr > 0)
			{
				// The loaded Kassenzeichen are copied into a list before iterating.
				foreach (MandantenKassenzeichen kzGem in new List<MandantenKassenzeichen>(KassenzeichenManager.LoadKassenzeichen<MandantenKassenzeichen>(orgConn, new[] { up.Adresse.MdKdNr })))
				{
					if (!string.IsNullOrEmpty(kzGem.GemeindeAdresscode))
					{
						if (!up.WeiterePersonen.Contains(bereich, kzGem.GemeindeAdresscode))
						{
							BereichAdresse adr = manager.GetAdresse<BereichAdresse>(kzGem.GemeindeAdresscode, AdressLoaderFlags.None);
							if (adr == null)
								Trace.TraceWarning("Adresscode '{0}' der Gemeinde {1} bei {2} ungültig.",
								                   kzGem.GemeindeAdresscode, kzGem.GemeindeNr, up.Adresse.NameVorname);
							else
							{
								adr.BereichNr = bereich;
								up.AddGemeinde(adr, kzGem);
							}
						}
					}
					else
						Trace.TraceWarning("Die Gemeinde {0} bei von {1} hat kein Adresscode.", kzGem.GemeindeNr, up.Adresse.NameVorname);
				}

				// Finanzämter
				SteuernummerCollection steuernummern = SteuernummerManager.LoadSteuernummer(orgConn, up.Adresse.MdKdNr);
				// Finanzamt data comes from the same org connection; the manager is disposed after
				// the loop.
				using (FinanzamtManager fam = new FinanzamtManager(orgConn))
				{
					foreach (MandantenFinanzamt stNr in steuernummern)
					{
						// A Steuernummer without a Finanzamt number is traced and skipped.
						if (stNr.FinanzamtsNummer > 0)
						{
							Finanzamt fa = fam.GetFinanzamt((int) stNr.FinanzamtsNummer);
							if (fa != null && !string.IsNullOrEmpty(fa.Adresscode))
							{
								if (!up.WeiterePersonen.Contains(bereich, fa.Adresscode))
								{
									BereichAdresse adr = manager.GetAdresse<BereichAdresse>(fa.Adresscode, AdressLoaderFlags.None);
									if (adr == null)
										Trace.TraceWarning("Adresscode '{0}' des Finanzamtes {1} bei {2} ungültig.",
										                   fa.Adresscode, stNr.FinanzamtsNummer, up.Adresse.NameVorname);
									else
									{
										adr.BereichNr = bereich;
										up.AddFinanzamt(adr, fa);
									}
								}
							}
							else
								Trace.TraceWarning("Das Finanzamt Nummer {0} bei {1} wurde nicht gefunden oder hat keinen Adresscode.",
								                   stNr.FinanzamtsNummer, up.Adresse.NameVorname);
						}
						else
							Trace.TraceWarning("Steuernummer ohne Finanzamtsnummer bei von {0} gefunden.", up.Adresse.NameVorname);
					}
				}
			}
		}

		/// <summary>
		/// Connects the stored codes to address data. With a connection it loads the addresses with
		/// Bankverbindungen, which LoadZusatzAdressen reads. Without one it returns one
		/// BereichAdresse.Unavailable placeholder per code, so every stored code still gets an
		/// entry.
		/// </summary>
		private static AdressenList<BereichAdresse> LoadAdressenList(uint bereich, VallaliaDbConnection adr, ICollection<string> adresscodes)
		{
			AdressenList<BereichAdresse> adrList;
			if (adr != null)
			{
				adrList = AdressenManager.LoadAdressen<BereichAdresse>(adr, adresscodes, AdressLoaderFlags.Bankverbindungen);

				foreach (BereichAdresse ea in adrList)
				{
					// Stamps the Bereich number on each address loaded from this Bereich's
					// connection.
					ea.BereichNr = (int)bereich;
				}
			}
			else
			{
				adrList = new AdressenList<BereichAdresse>(adresscodes.Count);
				foreach (string code in adresscodes)
				{
					// One placeholder per requested code, built from the Bereich and the code.
					adrList.Add(BereichAdresse.Unavailable(bereich, code));
				}
			}
			return adrList;
		}

		public void LoadLeaErfassungen(Notiz notiz, bool addBeteiligte)
		{
			if (notiz == null) throw new ArgumentNullException("notiz");
			// An unsaved Vorgang has no Lea entries, so the lists are left untouched.
			if (notiz.Id == 0) return; // früh aussteigen bei einem neuen Vorgang!

			SachbearbeiterCollection sbc = AlleSachbearbeiter;
			if(addBeteiligte && !notiz.SachbearbeiterLoaded)
				LoadSachbearbeiter(notiz, false);

			// Only LeaErfassungen is cleared here; the Lea comments added earlier stay in
			// Kommentare.
			notiz.LeaErfassungen.Clear();
			notiz.LeaErfassungenLoaded = false;

			LeaErfassungManager man = GetManager<LeaErfassungManager>();
			foreach(LeaErfassung lea in man.EnumLeaForVorgang(notiz.Id, true))
			{
				lea.Vorgang = notiz;
				notiz.LeaErfassungen.Add(lea);

				// Each Lea entry also appears as a comment, with ErstelltVon set to the creator's
				// initials.
				var kmt = new LeaErfassungVorgangKommentar(notiz, lea)
					{ErstelltVon = sbc.GetInitialsFromUserId(lea.ErstelltVon)};
				notiz.Kommentare.Add(kmt);

				// The Lea entry's Sachbearbeiter becomes a participant only when the participants
				// are loaded.
				if(addBeteiligte && notiz.SachbearbeiterLoaded && lea.Sachbearbeiter != null)
					notiz.Sachbearbeiter.Add(lea.Sachbearbeiter, false);
			}

			// Re-sorted because the Lea comments are appended at the end.
			notiz.Kommentare.SortByDateDescending();
			notiz.LeaErfassungenLoaded = true;
		}

		public void LoadDokumente(Notiz notiz, bool includeDeleted)
		{
			if (notiz == null) throw new ArgumentNullException("notiz");
			// Comments are needed first, because the Postbuch, Termin and Bescheid attachments
			// below are found through link comments.
			if (!notiz.KommentareLoaded) LoadKommentare(notiz);

			notiz.Attachments.Clear();
			notiz.AttachmentsLoaded = false;
			// Records whether deleted attachments are part of this load.
			notiz.Attachments.DeletedLoaded = includeDeleted;

			var ids = new List<long>();
			var docIds = new List<long>();

			// The deleted filter is added only when includeDeleted is false.
			string query = "SELECT id, dokumentid FROM notizdokument WHERE notizid = @notizid";
			if (!includeDeleted)
				query += " AND geloescht = false";

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, query, notiz.Id))
			{
				while (reader.Read())
				{
					ids.Add(VallaliaSQLValues.GetLong(reader, 0));
					long docId = VallaliaSQLValues.GetLong(reader, 1);
					if(!docIds.Contains(docId))
						docIds.Add(docId);
				}
			}

			if (ids.Count > 0)
			{
				NotizDokumentManager man = GetManager<NotizDokumentManager>();
				// Each loaded attachment gets its Notiz in the LoadList callback; the documents
				// are then loaded in one call.
				Dictionary<long, NotizAnhang> atts = man.LoadList<NotizAnhang>(ids,
				                                                               delegate(NotizAnhang att) { att.Notiz = notiz; });
				man.LoadDokument<Dokument>(atts.Values, null);

				notiz.Attachments.AddRange(atts.Values);
			}

			// Attachments from other sources are added as their own subclasses, not as stored
			// notizdokument rows.
			AddPostbuchAttachments(notiz);
			AddTerminAttachments(notiz);
			AddBescheidAttachments(notiz);

			// b is compared with a, so the newest attachment comes first.
			notiz.Attachments.Sort(delegate(NotizAnhang a, NotizAnhang b)
								   {
									   return DateTime.Compare(b.Datum, a.Datum);
								   });

			SachbearbeiterCollection sbc = AlleSachbearbeiter;
			foreach (NotizAnhang att in notiz.Attachments)
			{
				//Kommentare für alle Anhänge von denen der Vorgang gemacht wurde
				//mehr Informationen sollen für Anhänge aus anderen Werten stammen
				if (att.GetType() == typeof (NotizAnhang))
				{
					var mkt = new NotizAnhangKommentar(att, sbc.GetInitialsFromUserId(att.ErstelltVon));
					notiz.Kommentare.Add(mkt);
				}
			}

			notiz.Kommentare.SortByDateDescending();
			notiz.AttachmentsLoaded = true;
		}

		/// <summary>
		/// Adds Bescheid attachments from two sources: the Bescheid this Vorgang was created from
		/// (Herkunft Bescheide with Id1) and every BescheidLink comment.
		/// </summary>
		private void AddBescheidAttachments(Notiz notiz)
		{
			//Der Vorgang wurde über den Steuerbescheid erfasst
			if (notiz.Id1 > 0 && notiz.Herkunft == NotizHerkunft.Bescheide)
			{
				foreach (PostbuchAnhangKeyInfo att in PostbuchManager.LoadBescheidAttachments<PostbuchAnhangKeyInfo>(ConnectionPool.GetJetPostbuch(), notiz.Id1))
				{
					var npa = new NotizPostbuchAnhang(notiz, att);
					notiz.Attachments.Add(npa);
				}
			}

			// The found links are copied into a list before the loop.
			var blc = new List<BescheidLink>(notiz.Kommentare.FindAll<BescheidLink>(true));
			if (blc.Count > 0)
			{
				foreach (BescheidLink bl in blc)
				{
					foreach (PostbuchAnhangKeyInfo att in PostbuchManager.LoadBescheidAttachments<PostbuchAnhangKeyInfo>(ConnectionPool.GetJetPostbuch(), bl.BescheidId))
					{
						var npa = new NotizPostbuchAnhang(notiz, att);
						notiz.Attachments.Add(npa);
					}
				}
			}
		}

		/// <summary>
		/// Adds Termin attachments from the Termin in Id1 when Herkunft is Kalender, and from every
		/// NotizTerminKommentar.
		/// </summary>
		private void AddTerminAttachments(Notiz notiz)
		{
			//Der Vorgang wurde über den Termin erfasst
			if (notiz.Herkunft == NotizHerkunft.Kalender && notiz.Id1 > 0)
			{
				foreach (object att in InfoSystemHelper.LoadTerminAttachments(ConnectionPool.GetKalender(), notiz.Id1))
				{
					var ntp = new NotizTerminAnhang(notiz, att);
					notiz.Attachments.Add(ntp);
				}
			}

			var tlc = new List<NotizTerminKommentar>(notiz.Kommentare.FindAll<NotizTerminKommentar>(true));
			if (tlc.Count > 0)
			{
				foreach (NotizTerminKommentar cmt in tlc)
				{
					foreach (object att in InfoSystemHelper.LoadTerminAttachments(ConnectionPool.GetKalender(), cmt.TerminId))
					{
						var ntp = new NotizTerminAnhang(notiz, att);
						notiz.Attachments.Add(ntp);
					}
				}
			}
		}

		/// <summary>
		/// Adds Postbuch attachments for the origin entry (notiz.Postbuch and Id1) and for each
		/// PostbuchLink. PrepareNotiz(PostbuchEntry) also calls it on an unsaved notiz.
		/// </summary>
		private void AddPostbuchAttachments(Notiz notiz)
		{
			//Der Vorgang wurde aus dem Postbuch erfasst
			if (notiz.Herkunft == NotizHerkunft.Posteingang && notiz.Id1 > 0)
			{
				foreach (PostbuchAnhangKeyInfo att in PostbuchManager.LoadPostbuchAttachments<PostbuchAnhangKeyInfo>(ConnectionPool.GetJetPostbuch(), notiz.Postbuch, notiz.Id1))
				{
					var npa = new NotizPostbuchAnhang(notiz, att);
					notiz.Attachments.Add(npa);
				}
			}

			//Zusätzliche Postbucheinträge zum Vorgang
			var plc = new List<PostbuchLink>(notiz.Kommentare.FindAll<PostbuchLink>(true));
			// Each link adds the attachments of its Postbuch and Belegnummer.
			if (plc.Count > 0)
			{
				foreach (PostbuchLink pl in plc)
				{
					foreach (PostbuchAnhangKeyInfo att in PostbuchManager.LoadPostbuchAttachments<PostbuchAnhangKeyInfo>(ConnectionPool.GetJetPostbuch(),pl.Postbuch, pl.Belegnummer))
					{
						var npa = new NotizPostbuchAnhang(notiz, att);
						notiz.Attachments.Add(npa);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds Kommentare from the comment table. Entries of type FachbereichGeaendert that
		/// are already in memory are set aside and added back in the finally block.
		/// </summary>
		public void LoadKommentare(Notiz notiz)
		{
			if (notiz == null) throw new ArgumentNullException("notiz");
			notiz.KommentareLoaded = false;

			// Captured before Clear, because the rebuild wipes them.
			List<NotizKommentar> fachbLinks = notiz.Kommentare.FindAll(cmt => cmt.Typ == NotizKommentarTyp.FachbereichGeaendert);
			var linkedVorgs = new List<VorgangLink>();

			// List events are switched off while clearing and refilling, and switched back on in
			// the finally block only if they were on before.
			bool raiseEvents = notiz.Kommentare.RaiseListChangedEvents;
			if (raiseEvents)
				notiz.Kommentare.RaiseListChangedEvents = false;

			notiz.Kommentare.Clear();
			try
			{
				// EnsureFunctions runs before the query, which calls the database function
				// user_initialen.
				GetManager<NotizCommentBaseManager>().EnsureFunctions();
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(
					Connection, CommandBehavior.SingleResult,
					@"SELECT id, erstelltam, user_initialen(erstelltvon), erstelltvonfirmaid, typ, kommentar, linkedvorgangid, adresscode, auftragscode, id1, id2, replyid, replytype FROM notizcommentbase WHERE notizid = @notizid", notiz.Id))
				{
					while (reader.Read())
					{
						NotizKommentarTyp typ = (NotizKommentarTyp) VallaliaSQLValues.GetInt(reader, 4);

						NotizKommentar cmt;
						// Types that are also NotizLinkTyp values become link subclasses. A
						// defined link type without a case throws NotImplementedException. Other
						// types become a plain NotizKommentar with Typ set from the row.
						if (Enum.IsDefined(typeof (NotizLinkTyp), (int) typ))
						{
							var linkTyp = (NotizLinkTyp) typ;
							switch (linkTyp)
							{
								case NotizLinkTyp.Termin:
									cmt = new NotizTerminKommentar(notiz);
									break;
								case NotizLinkTyp.Vorgang:
									{
										var vorgangLink = new VorgangLink(notiz);
										linkedVorgs.Add(vorgangLink);
										cmt = vorgangLink;
										break;
									}
								case NotizLinkTyp.Postbuch:
									cmt = new PostbuchLink(notiz);
									break;
								case NotizLinkTyp.Bescheid:
									cmt = new BescheidLink(notiz);
									break;
								case NotizLinkTyp.Mandantenauftrag:
									cmt = new MandAuftragLink(notiz);
									break;
								default:
									throw new NotImplementedException("Verknüpfungen vom Typ " + typ + " sind nicht bekannt.");
							}
							// BeginInit comes before the fields are set, and EndInit follows after
							// the last field.
							cmt.BeginInit();
						}
						else
						{
							cmt = new NotizKommentar(notiz);
							cmt.BeginInit();
							cmt.Typ = typ;
						}

						cmt.Id = VallaliaSQLValues.GetLong(reader, 0);
						cmt.ErstelltAm = VallaliaSQLValues.GetDateTime(reader, 1);
						cmt.ErstelltVon = VallaliaSQLValues.GetString(reader, 2);

						// The firm id is set through SetFirmaId rather than a property.
						cmt.SetFirmaId(VallaliaSQLValues.GetLong(reader, 3));
						var txt = VallaliaSQLValues.GetString(reader, 5);
						cmt.Kommentar = txt;
						cmt.LinkedVorgangId = VallaliaSQLValues.GetLong(reader, 6);
						cmt.Adresscode = VallaliaSQLValues.GetString(reader, 7);
						cmt.Auftragscode = VallaliaSQLValues.GetString(reader, 8);
						cmt.Id1 = VallaliaSQLValues.GetInt(reader, 9);
						cmt.Id2 = VallaliaSQLValues.GetInt(reader, 10);
						cmt.ReplyId = VallaliaSQLValues.GetLong(reader, 11);
						cmt.ReplyType = (NotizKommentarTyp)VallaliaSQLValues.GetInt(reader, 12);

						//In den alten Einträgen stand im Kommentarfeld bei Terminverknüpfungen
						//die Id, ab Zope/Mandel ist das Feld leer. Die erste Überprüfung ist also für Anlagen in der Datenbank,
						//die zweite für ältere Anlagen, die auch im Outlook-Plugin benutzt wurden
						int termId;
						// Example: TerminErstellt with Id1 0 and text "12" gets Id1 = 12, and its
						// text is cleared.
						if (typ == NotizKommentarTyp.TerminErstellt && cmt.Id1 == 0 && !string.IsNullOrEmpty(txt) && int.TryParse(txt, out termId))
						{
							cmt.Id1 = termId;
							cmt.SetText(null, null);
						}

						cmt.EndInit();

						notiz.Kommentare.Add(cmt);
					}
				}

				// Linked Vorgaenge are loaded in one call after the reader is closed.
				if (linkedVorgs.Count > 0)
					LoadLinkedVorgs(linkedVorgs);

				// Set only when the whole load succeeded; the finally block still restores the
				// list.
				notiz.KommentareLoaded = true;
			}
			finally
			{
				//Eventuell gespeicherte Fachbereichswechsel nicht vergessen
				if (fachbLinks.Count > 0)
					notiz.Kommentare.AddRange(fachbLinks);

				// The kept entries are appended, so the list is sorted again, newest first.
				notiz.Kommentare.SortByDateDescending();

				if (raiseEvents)
					notiz.Kommentare.RaiseListChangedEvents = true;
			}
		}

		private void LoadLinkedVorgs(List<VorgangLink> vorgLinks)
		{
			NotizCommentBaseManager cmtMan = GetManager<NotizCommentBaseManager>();
			cmtMan.LoadLinkedVorgang<Notiz>(vorgLinks, null);
		}

		/// <summary>
		/// Loads the Fachbereiche, drops deleted ones unless includeDeleted is set, sorts them by
		/// Bezeichnung ignoring case and culture, and optionally puts an unsaved "&lt;kein&gt;"
		/// entry at index 0.
		/// </summary>
		public FachbereichCollection LoadFachbereiche(bool addEmpty, bool includeDeleted)
		{
			FachbereichCollection list = GetManager<FachbereichManager>().LoadFachbereiche(false, false);

			if (!includeDeleted)
				list.RemoveDeleted();

			// Sorting happens before the empty entry is inserted, so "<kein>" stays first.
			list.Sort((a, b) => StringComparer.CurrentCultureIgnoreCase.Compare(a.Bezeichnung, b.Bezeichnung));

			if (addEmpty)
			{
				// The placeholder has no Id and is marked unchanged.
				var fb = new Fachbereich {Bezeichnung = "<kein>"};
				fb.Changed = false;
				list.Insert(0, fb);
			}

			return list;
		}

		/// <summary>
		/// Liefert die Ids in der Fachbereichstabelle zu der angegebenen Kombination von Bereich und Auftragscode.
		/// </summary>
		/// <returns>Liefert die Ids der zugeordneten Fachbereiche, eine leere Liste wenn keiner zugeordnet ist.</returns>
		public List<long> FindFachbereich(int bereichNr, string auftragscode)
		{
			// Copied into a new list; an empty list means no Fachbereich is assigned.
			return new List<long>(GetManager<FachbereichManager>().Find(bereichNr, auftragscode));
		}
		#endregion

		#region - PrepareNotiz -
		public Notiz PrepareNotiz(string betreff, NotizHerkunft herkunft, IEnumerable<long> beteiligtePersonen, IEnumerable<BereichAdresse> beteiligteAdressen, IEnumerable<int> sachbearbeiter, out FachbereichCollection fachbereiche)
		{
			// Uses the manager's ConnectionPool, which is created on first use if none was given.
			return PrepareNotiz(ConnectionPool, betreff, herkunft, beteiligtePersonen, beteiligteAdressen, sachbearbeiter, out fachbereiche);
		}

		/// <summary>
		/// Builds an unsaved Notiz (Id 0) inside BeginInit/EndInit; EndInit runs in the finally
		/// block even if loading throws. fachbereiche receives the list with the "&lt;kein&gt;"
		/// entry first.
		/// </summary>
		public Notiz PrepareNotiz(VallaliaConnectionPool pool, string betreff, NotizHerkunft herkunft, IEnumerable<long> beteiligtePersonen,
		                          IEnumerable<BereichAdresse> beteiligteAdressen, IEnumerable<int> sachbearbeiter, out FachbereichCollection fachbereiche)
		{
			if (pool == null) throw new ArgumentNullException("pool");

			var notiz = new Notiz();
			notiz.BeginInit();
			try
			{
				// Example: a 300-character Betreff keeps its first 255 characters.
				if (!string.IsNullOrEmpty(betreff))
					notiz.Betreff = betreff.Substring(0, Math.Min(255, betreff.Length));

				notiz.Herkunft = herkunft;
				notiz.ErstelltAm = DateTime.Now;

				fachbereiche = LoadFachbereiche(true, false);

				if (beteiligtePersonen != null)
				{
					// The ICollection is used only for the Count test; LoadList then receives the
					// original sequence.
					ICollection col = beteiligtePersonen as ICollection;
					if (col == null)
						col = new List<long>(beteiligtePersonen);

					if (col.Count > 0)
					{
						PersonManager pm = GetManager<PersonManager>();
						// Persons that LoadList does not return are left out without notice.
						Dictionary<long, Person> persons = pm.LoadList(beteiligtePersonen, false);
						foreach (Person person in persons.Values)
						{
							var notizPerson = new NotizPerson {Notiz = notiz, Person = person};
							notiz.Personen.Add(notizPerson);
						}
					}
				}

				if (beteiligteAdressen != null)
				{
					ICollection col = beteiligteAdressen as ICollection;
					if (col == null)
						col = new List<BereichAdresse>(beteiligteAdressen);

					if (col.Count > 0)
					{
						foreach (BereichAdresse adr in beteiligteAdressen)
						{
							// Addresses in unreachable Bereiche are skipped without notice, and so
							// are codes that are not found.
							if (adr.BereichNr == 0 || pool.BereichErreichbar((uint) adr.BereichNr))
							{
								BereichAdresse eadr = AdressenManager.LoadAdresse<BereichAdresse>(pool.GetAdr((uint) adr.BereichNr), adr.Adresscode, AdressLoaderFlags.None);
								if (eadr != null)
								{
									// The requested Bereich number is stamped on the loaded
									// address.
									eadr.BereichNr = adr.BereichNr;
									notiz.AddAdresse(eadr);
								}
							}
						}
					}
				}

				if (sachbearbeiter != null)
				{
					// The numbers are firm-specific and resolved through StandardFirmaId. Without
					// a firm id no Sachbearbeiter is added.
					long frmId = StandardFirmaId;
					if (frmId > 0)
					{
						foreach (int nr in sachbearbeiter)
						{
							Sachbearbeiter sb = Sachbearbeiter.FindWithFirmaNummer(frmId, nr);
							if (sb != null)
								notiz.Sachbearbeiter.Add(sb, false);
						}
					}
				}

				return notiz;
			}
			finally
			{
				notiz.EndInit();
			}
		}

		/// <summary>
		/// Uses up to three addresses from the entry's Adresscode, Absender and Empfaenger, all in
		/// the entry's Bereich, and AktuellerSb as the only Sachbearbeiter number.
		/// </summary>
		public Notiz PrepareNotiz(PostbuchEntry pbEntry, out FachbereichCollection fachbereiche)
		{
			if (pbEntry == null)
				throw new ArgumentNullException("pbEntry");

			// An empty code is skipped; the capacity of 3 fits all three sources.
			var adressen = new List<BereichAdresse>(3);
			if (!string.IsNullOrEmpty(pbEntry.Adresscode))
			{
				adressen.Add(new BereichAdresse {BereichNr = pbEntry.BereichNr, Adresscode = pbEntry.Adresscode});
			}
			if (!string.IsNullOrEmpty(pbEntry.Absender))
			{
				adressen.Add(new BereichAdresse {BereichNr = pbEntry.BereichNr, Adresscode = pbEntry.Absender});
			}
			if (!string.IsNullOrEmpty(pbEntry.Empfaenger))
			{
				adressen.Add(new BereichAdresse {BereichNr = pbEntry.BereichNr, Adresscode = pbEntry.Empfaenger});
			}

			Notiz n = PrepareNotiz(pbEntry.Betreff, NotizHerkunft.Posteingang, null, adressen,
			                       new[] {pbEntry.AktuellerSb}, out fachbereiche);
			// A Fachbereich is preselected only when exactly one matches the Bereich and
			// Auftragscode.
			if (pbEntry.BereichNr > 0 && !string.IsNullOrEmpty(pbEntry.Auftragscode))
			{
				List<long> fbIds = FindFachbereich(pbEntry.BereichNr, pbEntry.Auftragscode);
				if (fbIds.Count == 1)
					n.Fachbereich = (Fachbereiche) fachbereiche.Find(fbIds[0]);
			}
			// Id1 and Postbuch must be set before AddPostbuchAttachments, which reads them
			// together with Herkunft Posteingang.
			n.Id1 = pbEntry.Id;
			n.Postbuch = pbEntry.Postbuch;

			// The entry's attachments are shown on the unsaved notiz.
			AddPostbuchAttachments(n);

			return n;
		}

		/// <summary>
		/// Uses the Bescheid's address, its zuständig Sachbearbeiter number and its Bescheidtyp
		/// name as Betreff. No attachments are loaded here.
		/// </summary>
		public Notiz PrepareNotiz(BescheidBase bescheid, out FachbereichCollection fachbereiche)
		{
			if (bescheid == null)
				throw new ArgumentNullException("bescheid");

			var adressen = new List<BereichAdresse>(1);
			if (!string.IsNullOrEmpty(bescheid.Adresscode))
			{
				adressen.Add(new BereichAdresse {BereichNr = bescheid.BereichNr, Adresscode = bescheid.Adresscode});
			}

			Notiz n = PrepareNotiz(bescheid.BescheidtypBezeichnung, NotizHerkunft.Bescheide, null, adressen,
			                       new[] {bescheid.ZustSbNum}, out fachbereiche);
			if (bescheid.BereichNr > 0 && !string.IsNullOrEmpty(bescheid.Auftragscode))
			{
				List<long> fbIds = FindFachbereich(bescheid.BereichNr, bescheid.Auftragscode);
				if (fbIds.Count == 1)
					n.Fachbereich = (Fachbereiche) fachbereiche.Find(fbIds[0]);
			}
			// Id1 links the notiz to the Bescheid; LoadNotizen(int) later finds it by herkunft 4
			// and this id.
			n.Id1 = bescheid.Id;

			return n;
		}

		/// <summary>
		/// bereichNr 0 is accepted; only negative values throw.
		/// </summary>
		public Notiz PrepareNotiz(Mandantenauftrag auftrag, int bereichNr, out FachbereichCollection fachbereiche)
		{
			if (auftrag == null)
				throw new ArgumentNullException("auftrag");
			if (bereichNr < 0)
				throw new ArgumentException("Keine Bereichsnummer angegeben.", "bereichNr");

			var adressen = new List<BereichAdresse>(1);
			if (!string.IsNullOrEmpty(auftrag.Adresscode))
			{
				adressen.Add(new BereichAdresse {BereichNr = bereichNr, Adresscode = auftrag.Adresscode});
			}

			// The array is sized from SachbearbeiterCount and filled in enumeration order.
			int[] sbArray = new int[auftrag.SachbearbeiterCount];
			int sbIndex = 0;
			foreach (AuftragSachbearbeiter sb in auftrag.Sachbearbeiter)
			{
				sbArray[sbIndex++] = (int)sb.Nummer;
			}
			// The Betreff is made of the Bezeichnung, the VZR and the Adresscode, separated by
			// slashes.
			Notiz n = PrepareNotiz("Mandantenauftrag " + auftrag.Bezeichnung + "/" + auftrag.VZR + "/" + auftrag.Adresscode,
			                       NotizHerkunft.Auftrag, null, adressen, sbArray, out fachbereiche);

			// A Fachbereich is set only when exactly one matches.
			List<long> fachbId = FindFachbereich(bereichNr, auftrag.Auftragscode);
			if (fachbId.Count == 1)
				n.Fachbereich = (Fachbereiche) fachbereiche.Find(fachbId[0]);
			// Id1 holds the Bereich number, which the LoadNotizen(int, string, string, MonatJahr)
			// lookup compares against id1.
			n.Id1 = bereichNr;
			n.Adresscode = auftrag.Adresscode;
			n.Auftragscode = auftrag.Auftragscode;
			n.AuftragVZR = auftrag.VZR;

			return n;
		}
		#endregion

		/// <summary>
		/// Hides the base method with new and makes it public, so callers can group several calls
		/// in one transaction. Callers in this class treat a null result as no transaction.
		/// </summary>
		public new VallaliaDbTransaction StartTransaction()
		{
			return base.StartTransaction();
		}

		#region - DeleteNotiz -
		/// <summary>
		/// Löscht die übergebene Notiz
		/// </summary>
		public void DeleteNotiz(Notiz notiz)
		{
			// The log comment and RemoveExisting share one transaction. The comment enters the
			// in-memory list only after the commit.
			using (VallaliaDbTransaction transaction = StartTransaction())
			{
				//Logbucheintrag
				var logEntry = new NotizKommentar(notiz) {Typ = NotizKommentarTyp.Geloescht};
				string text = Rtf.AddRtfHeader(@"Der Vorgang wurde {\b gelöscht}.");
				logEntry.SetText(text, "Der Vorgang wurde gelöscht.");
				// Written right away; Changed is reset next, so a later SaveKommentare does not
				// insert it again.
				AddKommentar(logEntry);
				logEntry.Changed = false;

				RemoveExisting(notiz);

				if (transaction != null) transaction.Commit();
				// Index 0 puts the log entry first without re-sorting.
				notiz.Kommentare.Insert(0, logEntry);

				// Posted inside the using block after the commit, with an empty string as the last
				// argument.
				VorgangMessageBroadcaster.PostChangedMessage(null, Laufwerk, notiz, string.Empty);
			}
		}
		#endregion

		/// <summary>
		/// Setzt je nach der Einstellung das Flag IsRead auf der Vorgang in der Datenbank.
		/// </summary>
		/// <param name="notiz">Der notiz</param>
		/// <returns>true, wenn der Vorgang neu als gelesen markiert wurde, sonst false</returns>
		public bool MarkAsRead(Notiz notiz)
		{
			return MarkAsRead(notiz, true);
		}

		/// <summary>
		/// Setzt je nach der Einstellung das Flag IsRead auf der Vorgang in der Datenbank.
		/// </summary>
		/// <param name="notiz">Der notiz</param>
		/// <returns>true, wenn der Vorgang neu als gelesen markiert wurde, sonst false</returns>
		/// <exception cref="ArgumentNullException">Wenn <paramref name="notiz"/> null ist.</exception>
		public bool MarkAsRead(Notiz notiz, bool broadcastChangedEvent)
		{
			// An unsaved notiz returns false without any database access.
			if (notiz == null) throw new ArgumentNullException("notiz");

			if (notiz.Id < 1)
				return false;

			
			// The object's IsRead is updated only when a database row was added or restored.
			if(MarkAsRead(notiz.Id))
			{
				notiz.IsRead = NotizReadState.Read;
				if (broadcastChangedEvent)
					VorgangMessageBroadcaster.PostChangedMessage(null, Laufwerk, notiz, "IsRead");
				return true;
			}
			return false;
		}

		/// <summary>
		/// Setzt je nach der Einstellung das Flag IsRead auf der Vorgang in der Datenbank.
		/// </summary>
		/// <param name="notizId">Id des notizes</param>
		/// <returns>true, wenn der Vorgang neu als gelesen markiert wurde, sonst false</returns>
		public bool MarkAsRead(long notizId)
		{
			// A notizreadstatus row that exists and is not deleted means read for the logged-in
			// Sachbearbeiter. The method returns true when a row is inserted or undeleted, and
			// false when it is already read or nobody is logged in. The XML summary's wording does
			// not describe this.
			Sachbearbeiter loggedInSb = Pool.LoggedInSachbearbeiter;
			if (loggedInSb == null) return false;

			bool changed = false;

			// Uses Connection.StartTransaction directly instead of the manager's StartTransaction.
			using (VallaliaDbTransaction trans = Connection.StartTransaction())
			{
				//Prüfen ob der Vorgang schon vorher einmal gelesen wurde
				bool deleted;
				long readStatusId;
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleRow, @"SELECT id, geloescht FROM notizreadstatus WHERE notizid = @notizid AND sachbearbeiterid = @sachbearbeiterid",
                        notizId, loggedInSb.Id))
				{
					if (reader.Read())
					{
						readStatusId = VallaliaSQLValues.GetLong(reader, 0);
						deleted = VallaliaSQLValues.GetBoolean(reader, 1);
					}
					else
					{
						readStatusId = 0;
						deleted = false;
					}
				}

				// No row: insert one. Deleted row: undelete it. Active row: nothing to write.
				if (readStatusId == 0)
				{
					GetManager<NotizReadStatusManager>().InsertNew(new NotizReadStatus {NotizId = notizId, SachbearbeiterId = loggedInSb.Id});
					changed = true;
				}
				else if (deleted)
				{
					GetManager<NotizReadStatusManager>().Undelete(readStatusId);
					changed = true;
				}

				if (trans != null) trans.Commit();
			}
			return changed;
		}

		/// <summary>
		/// Löscht alle Anzeige, daß die angegebene Notiz schon gelesen wurde.
		/// </summary>
		public void MarkAsUnread(long notizId)
		{
			Sachbearbeiter loggedInSb = Pool.LoggedInSachbearbeiter;
			// -1 when nobody is logged in, so the <> filter then matches every Sachbearbeiter and
			// all read flags are removed.
			long loggedInSbId = loggedInSb == null ? -1 : loggedInSb.Id;

			using (VallaliaDbTransaction trans = Connection.StartTransaction())
			{
				//Alle Flags über das Lesen aller Sachbearbeiter außer dem momentan im Kanzleiprogramm eingeloggten löschen
				var rsIds = new List<long>();
				// Ids are collected before deleting, so the reader is closed when the removals
				// run.
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, @"SELECT id FROM notizreadstatus WHERE notizid = @notizid AND geloescht = false AND sachbearbeiterid <> @sachbearbeiterid", notizId, loggedInSbId))
				{
					while (reader.Read())
					{
						rsIds.Add(VallaliaSQLValues.GetLong(reader, 0));
					}
				}
				if (rsIds.Count > 0)
				{
					NotizReadStatusManager man = GetManager<NotizReadStatusManager>();
					foreach (long rsId in rsIds)
					{
						man.RemoveExisting(rsId);
					}
					// Committed only when rows were removed; with no rows the transaction ends
					// without a commit and nothing was written.
					if (trans != null) trans.Commit();
				}
			}
		}

		/// <summary>
		/// Stellt die Collection der angegebenen Notizen fest, ob sie schon gelesen wurden,
		/// je nach der Einstellung "gelesen" werden bestimmte Notizen als gelesen markiert.
		/// </summary>
		/// <param name="notizen">Die Sammlung der notizen, in der gesucht werden soll.</param>
		/// <returns>true wenn die Liste ausgewertet werden konnte, sonst false</returns>
		/// <exception cref="ArgumentNullException">Wenn <paramref name="notizen"/> null ist.</exception>
		public bool LoadReadStatus(IEnumerable<Notiz> notizen)
		{
			// Returns false without a logged-in Sachbearbeiter, and no notiz is touched then.
			// Otherwise Id < 1 gives Unknown, a stored active flag gives Read, and every other
			// notiz gets Unread.
			if (notizen == null) throw new ArgumentNullException("notizen");
			Sachbearbeiter loggedInSb = Pool.LoggedInSachbearbeiter;
			if (loggedInSb == null) return false;

			Dictionary<long, Notiz> ids;
			{
				var col = notizen as ICollection;
				ids = col != null ? new Dictionary<long, Notiz>(col.Count) : new Dictionary<long, Notiz>();
			}

			foreach (Notiz notiz in notizen)
			{
				// Only saved notizen are queried. A repeated Id keeps the last instance in the
				// dictionary.
				if (notiz.Id > 0)
					ids[notiz.Id] = notiz;
			}

			var found = new List<Notiz>(ids.Count);

			if (ids.Count > 0)
			{
				LoadReadStatus(ids, loggedInSb.Id, found);
			}

			// The second pass covers every input notiz, including duplicates and unsaved ones.
			foreach (Notiz notiz in notizen)
			{
				if (notiz.Id < 1)
					notiz.IsRead = NotizReadState.Unknown;
				else if (!found.Contains(notiz))
					notiz.IsRead = NotizReadState.Unread;
			}

			return true;
		}

		/// <summary>
		/// Stellt fest, ob die angegebene Notiz schon gelesen wurde.
		/// </summary>
		/// <exception cref="ArgumentNullException">Wenn <paramref name="notizen"/> null ist.</exception>
		public bool LoadReadStatus(IDictionary<long, Notiz> notizen)
		{
			// An empty dictionary returns true without checking the login. Without a logged-in
			// Sachbearbeiter it returns false and leaves the flags alone.
			if (notizen == null) throw new ArgumentNullException("notizen");
			if(notizen.Count == 0)
				return true;
			Sachbearbeiter loggedInSb = Pool.LoggedInSachbearbeiter;
			if (loggedInSb == null) return false;

			foreach (Notiz notiz in notizen.Values)
			{
				// BeginInit on all notizen before the query; the finally block ends them even if
				// the query throws.
				notiz.BeginInit();
			}
			try
			{
				LoadReadStatus(notizen, loggedInSb.Id, null);
				return true;
			}
			finally
			{
				foreach (Notiz notiz in notizen.Values)
				{
					notiz.EndInit();
				}
			}
		}

		/// <summary>
		/// Wenn der angegebene Sachbearbeiter noch nicht an dem Vorgang beteiligt ist, wird er hinzugefügt.
		/// </summary>
		/// <returns>true wenn das system den Sachbearbeiter gefunden/hinzugefügt hat, sonst false.</returns>
		public bool AddBeteiligterSB(long notizId, long sachbearbeiterId)
		{
			// The query has no geloescht filter. A missing link is inserted and a deleted one
			// undeleted, and both return true. An active link returns false.
			string query = "SELECT " + NotizSachbearbeiterManager.StandardFieldList + " FROM " + NotizSachbearbeiterManager.StandardFromList + " WHERE notizid = @notizid AND sachbearbeiterid = @sachbearbeiterid";
			NotizSachbearbeiter nsb;
			using(DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, query, notizId, sachbearbeiterId))
			{
				if (reader.Read())
				{
					nsb = new NotizSachbearbeiter();
					NotizSachbearbeiterManager.LoadFromReader(reader, nsb, 0);
				}
				else
				{
					nsb = new NotizSachbearbeiter {NotizId = notizId, SachbearbeiterId = sachbearbeiterId};
				}
			}

			// Id 0 means no row was read.
			if (nsb.Id == 0)
			{
				GetManager<NotizSachbearbeiterManager>().InsertNew(nsb);
				return true;
			}
			else if (nsb.Geloescht)
			{
				GetManager<NotizSachbearbeiterManager>().Undelete(nsb.Id);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Stellt fest, ob die angegebene Notiz schon gelesen wurde.
		/// </summary>
		private void LoadReadStatus(IDictionary<long, Notiz> notizen, long loggedInSbId, List<Notiz> found)
		{
			List<Notiz> notizList;
			// With no caller list, the method keeps its own list and marks every notiz it did not
			// find as Unread. With a caller list, the caller assigns Unread.
			if (found == null)
			{
				notizList = new List<Notiz>(notizen.Count);
			}
			else
			{
				notizList = found;
			}

			string query = @"SELECT notizid from notizreadstatus WHERE sachbearbeiterid = @sachbearbeiterid AND geloescht = false AND notizid IN (" + VallaliaDbUtils.JoinCollection(notizen.Keys) + ")";
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, query, loggedInSbId))
			{
				while (reader.Read())
				{
					var id = VallaliaSQLValues.GetLong(reader, 0);
					Notiz notiz;
					if (notizen.TryGetValue(id, out notiz))
					{
						notiz.IsRead = NotizReadState.Read;
						notizList.Add(notiz);
					}
				}
			}

			// Only the dictionary path sets Unread here.
			if (found == null)
			{
				foreach (Notiz notiz in notizen.Values)
				{
					if (!notizList.Contains(notiz))
						notiz.IsRead = NotizReadState.Unread;
				}
			}
		}

		/// <summary>
		/// Creates a pool from Laufwerk on first access and marks it owned, so Dispose knows to
		/// release it.
		/// </summary>
		protected VallaliaConnectionPool ConnectionPool
		{
			get
			{
				if (connectionPool == null)
				{
					connectionPool = new VallaliaConnectionPool(Laufwerk);
					ownPool = true;
				}

				return connectionPool;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Only an owned pool is disposed; the fields are reset so a second Dispose does
			// nothing more.
			if (disposing && ownPool && connectionPool != null)
			{
				connectionPool.Dispose();
				ownPool = false;
				connectionPool = null;
			}

			base.Dispose(disposing);
		}

		private static List<long> GetIDs(VallaliaDbConnection connection, long notizId, string tableName, bool includeDeleted)
		{
			var ret = new List<long>();
			// Returns the row ids of tableName for one notiz. The id is concatenated into the SQL
			// as a number, and includeDeleted false adds the geloescht filter.
			string query = "SELECT id FROM " + tableName + " WHERE notizid = " + notizId;
			if(!includeDeleted)
				query += " AND geloescht = false";

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(connection, query))
			{
				while(reader.Read())
				{
					ret.Add(VallaliaSQLValues.GetLong(reader, 0));
				}
			}
			return ret;
		}

		private static List<long> GetIDs(VallaliaDbConnection connection, IEnumerable<long> notizIds, string tableName, bool includeDeleted)
		{
			var ret = new List<long>();
			// Same as the single-id form, with the ids joined into an IN list.
			string query = "SELECT id FROM " + tableName + " WHERE notizid IN (" + VallaliaDbUtils.JoinCollection(notizIds) + ")";
			if(!includeDeleted)
				query += " AND geloescht = false";

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(connection, query))
			{
				while(reader.Read())
				{
					ret.Add(VallaliaSQLValues.GetLong(reader, 0));
				}
			}
			return ret;
		}

		#region - RichBox -
		/// <summary>
		/// Lazily creates this thread's RichTextBox, since the ThreadStatic field starts as null on
		/// every thread.
		/// </summary>
		private static RichTextBox RichBox
		{
			get
			{
				// Each thread that calls GetPlainText gets its own control on first use.
				if (richBox == null)
					richBox = new RichTextBox();

				return richBox;
			}
		}
		#endregion

		#region - PlainText -
		/// <summary>
		/// Konvertiert einen rtf-FormatText in eine Plaintext-Darstellung.
		/// </summary>
		internal static string GetPlainText(string rtf)
		{
			// Converts RTF to plain text with the thread's RichTextBox. Input that the control
			// rejects is returned unchanged.
			RichTextBox box = RichBox;
			try
			{
				box.Clear();
				// The Rtf setter throws ArgumentException for text it cannot parse, which leads to
				// the catch below.
				box.Rtf = rtf;
				return box.Text;
			}
			catch (ArgumentException)
			{
				// Example: "abc" is not RTF, so "abc" comes back as it was passed in.
				return rtf;
			}
			finally
			{
				// Text and undo buffer are cleared after every call, so the shared control keeps
				// no content between conversions.
				box.Clear();
				box.ClearUndo();
			}
		}
		#endregion
	}
}
