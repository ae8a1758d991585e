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
