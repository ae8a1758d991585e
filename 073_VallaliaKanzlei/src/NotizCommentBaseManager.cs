using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="NotizCommentBase"/> (Tabelle notizcommentbase), die Kommentare und Verknüpfungen eines Vorgangs.
	/// Geschrieben aus ihrem Aufrufer NotizManager.
	/// </summary>
	public class NotizCommentBaseManager : ManagerBase<NotizCommentBase>
	{
		public NotizCommentBaseManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public NotizCommentBaseManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public NotizCommentBaseManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}

		private static readonly HashSet<string> withFunctions = new HashSet<string>();

		/// <summary>
		/// Legt auf PostgreSQL einmal je Datenbank die Tabelle (durch ihr erstes Laden) und die zwei Funktionen an, die die
		/// Anweisungen des NotizManager aufrufen: createnotizcommentbase speichert einen Kommentar mit Ersteller und Zeit und
		/// gibt seine Id (der Klartext hat keine Spalte und wird nicht gespeichert), user_initialen gibt den Ersteller, wie er
		/// gespeichert ist.
		/// </summary>
		internal void EnsureFunctions()
		{
			if (Connection.ServerType != ServerTypes.PostgreSQL)
				return;
			string key = Connection.DataSource + "/" + Connection.Database;
			lock (withFunctions)
			{
				if (withFunctions.Contains(key))
					return;
			}
			LoadList(new[] { 0L });
			VallaliaDataConnector.ExecuteNonQuery(Connection, "CREATE OR REPLACE FUNCTION createnotizcommentbase(bigint, boolean, bigint, integer, text, "
				+ "bigint, varchar, varchar, integer, integer, bigint, integer, text) RETURNS bigint AS 'INSERT INTO notizcommentbase (erstelltvonfirmaid, "
				+ "geloescht, notizid, typ, kommentar, linkedvorgangid, adresscode, auftragscode, id1, id2, replyid, replytype, erstelltvon, erstelltam) "
				+ "VALUES ($1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, current_user, localtimestamp) RETURNING id' LANGUAGE sql");
			VallaliaDataConnector.ExecuteNonQuery(Connection, "CREATE OR REPLACE FUNCTION user_initialen(text) RETURNS text AS 'SELECT $1' LANGUAGE sql IMMUTABLE");
			lock (withFunctions)
			{
				withFunctions.Add(key);
			}
		}

		/// <summary>
		/// Lädt die verknüpften Vorgänge der Kommentare als <typeparamref name="TVorgang"/> (nach <see cref="NotizCommentBase.LinkedVorgangId"/>)
		/// in einem Zug; <paramref name="instanceCreated"/> erhält jeden geladenen. Der Änderungsstand der Kommentare bleibt.
		/// </summary>
		public void LoadLinkedVorgang<TVorgang>(IEnumerable<NotizCommentBase> kommentare, InstanceCreatedDelegate<TVorgang> instanceCreated) where TVorgang : NotizBase, new()
		{
			List<NotizCommentBase> liste = kommentare.Where(k => k.LinkedVorgangId > 0).ToList();
			if (liste.Count == 0)
				return;
			Dictionary<long, TVorgang> vorgaenge = GetManager<NotizBaseManager>().LoadList(liste.Select(k => k.LinkedVorgangId).Distinct(), instanceCreated, false);
			foreach (NotizCommentBase kommentar in liste)
			{
				bool changed = kommentar.Changed;
				if (vorgaenge.TryGetValue(kommentar.LinkedVorgangId, out TVorgang vorgang))
					kommentar.LinkedVorgang = vorgang;
				kommentar.Changed = changed;
			}
		}
	}
}
