/*
 * Loads and saves assets' loan interest entries through plain SQL built on the base manager's
 * field and table lists. Loading builds AfaAfaWgFkZinsen objects row by row between BeginInit and
 * EndInit, either grouped per asset for a whole mandant or straight into one asset's collection.
 * Saving writes each entry in its own transaction and uses its Id, Changed and Geloescht flags to
 * decide whether to insert, update or delete it.
 */
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Vallalia.Anlag.Lib
{
	public class AfaAfaWgFremdkapitalzinsenManager : AfaWgFremdkapitalzinsenManager
	{
		#region constructors

		public AfaAfaWgFremdkapitalzinsenManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public AfaAfaWgFremdkapitalzinsenManager(ManagerPool pool)
			: base(pool)
		{
		}

		#endregion constructors

		#region public methods

		public Dictionary<long, AfaAfaWgFkZinsenCollection> LoadMandantenWgFkZinsenCollection(
			AfaMandant mandant, bool geloescht)
		{
			if (mandant == null)
			{
				throw new ArgumentNullException("Kein Mandant angegeben.", "mandant");
			}

			string sql =
				"SELECT " + StandardFieldList +
				" FROM " + StandardFromList +
				" WHERE MandantId = " + mandant.Id.ToString();
			// Without the flag, rows marked as deleted are left out.
			if (!geloescht)
			{
				sql += " AND geloescht = false";
			}

			Dictionary<long, AfaAfaWgFkZinsenCollection> zinsenDict =
				new Dictionary<long, AfaAfaWgFkZinsenCollection>();
			AfaAfaWgFkZinsenCollection zinsenCol = null;
			AfaAfaWgFkZinsen zins = null;

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, sql))
			{
				while (reader.Read())
				{
					zins = new AfaAfaWgFkZinsen(mandant);
					zins.BeginInit();

					LoadFromReader(reader, zins);

					zins.EndInit();
					// Freshly loaded entries are marked unchanged, so a later save skips them
					// until they are edited.
					zins.Changed = false;

					// Groups entries by WirtschaftsgutId, creating a collection on the first row
					// of each asset; a repeated Id within one asset is dropped by Add.
					if (zinsenDict.ContainsKey(zins.WirtschaftsgutId))
					{
						zinsenDict[zins.WirtschaftsgutId].Add(zins);
					}
					else
					{
						zinsenCol = new AfaAfaWgFkZinsenCollection();
						zinsenCol.Add(zins);
						zinsenDict.Add(zins.WirtschaftsgutId, zinsenCol);
					}
				}
			}

			return zinsenDict;
		}

		public void RefreshWgFkZinsenCollection(AfaWirtschaftsgut wg, AfaZeitraumCollection zeitraeume)
		{
			if (wg == null)
			{
				throw new ArgumentNullException("Kein Wirtschaftsgut angegeben.", "wg");
			}

			string sql =
				"SELECT " + StandardFieldList +
				" FROM " + StandardFromList +
				" WHERE WirtschaftsgutId = " + wg.Id.ToString() +
				" AND geloescht = false";

			// The asset's collection is emptied before reloading, so entries held only in memory,
			// including ones flagged as deleted but not yet saved, are lost.
			wg.WgFremdkapitalZinsenCol.Clear();

			AfaAfaWgFkZinsen zins = null;
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, sql))
			{
				while (reader.Read())
				{
					zins = new AfaAfaWgFkZinsen(wg.StammMandant);
					zins.BeginInit();

					LoadFromReader(reader, zins);

					zins.EndInit();

					// Unlike in the mandant-wide load, Changed is not reset here.
					wg.WgFremdkapitalZinsenCol.Add(zins);
				}
			}
		}

		public bool SaveWgFremdkapitalzinsen(AfaAfaWgFkZinsenCollection col, ProgressChangedDelegate progressChanged, CancelDelegate cancel)
		{
			// Enumerating the collection sorts it by period end first. An exception from one entry
			// stops the loop, and entries saved before it stay committed.
			foreach (AfaAfaWgFkZinsen zins in col)
			{
				SaveWgFremdkapitalzins(zins, progressChanged, cancel);
			}

			return true;
		}

		public bool SaveWgFremdkapitalzins(AfaAfaWgFkZinsen zins, ProgressChangedDelegate progressChanged, CancelDelegate cancel)
		{
			if (zins == null)
			{
				throw new ArgumentNullException("wgiab");
			}

			// Wraps the optional callback so the calls below need no null check; the percent value
			// is passed through unchanged.
			ProgressChangedDelegate pcd = delegate (string statusText, int percentComplete)
			{
				if (progressChanged != null)
				{
					progressChanged(statusText, percentComplete);
				}
			};

			using (VallaliaDbTransaction trans = this.StartTransaction())
			{
				zins.Begin();

				pcd("Fremdkapitalinsen werden gespeichert...", -3);

				// Only new or changed entries are written: a deleted saved entry is removed, a
				// deleted new one is skipped, a new one is inserted and any other is updated.
				if (zins.Changed || zins.Id == 0)
				{
					if (zins.Geloescht)
					{
						if (zins.Id != 0)
						{
							RemoveExisting(zins);
						}
					}
					else if (zins.Id == 0)
					{
						InsertNew(zins);
					}
					else
					{
						UpdateExisting(zins);
					}
				}

				// With no transaction from StartTransaction, the database commit is skipped, but
				// the entry's own Commit still runs.
				if (trans != null)
				{
					trans.Commit();
				}

				((ITransactableObject)zins).Commit();

				pcd("Fremdkapitalinsen gespeichert...", -3);
			}
			return true;
		}

		#endregion public methods
	}
}
