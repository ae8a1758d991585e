using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für Notizen (<see cref="NotizBase"/>, Tabelle notizbase). Abgeleitet aus
	/// ihrem Aufrufer NotizManager (die Konstruktoren und die Mitglieder, die er aufruft).
	/// </summary>
	public class NotizBaseManager : ManagerBase<NotizBase>
	{
		public NotizBaseManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public NotizBaseManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public NotizBaseManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}

		/// <summary>
		/// Die Sachbearbeiter des Laufwerks (aus dem Pool, einmal geladen).
		/// </summary>
		protected SachbearbeiterCollection Sachbearbeiter
		{
			get { return Pool.Sachbearbeiter; }
		}

		/// <summary>
		/// Alle Sachbearbeiter des Laufwerks, auch gelöschte, zum Auflösen gespeicherter Verweise (dieselbe Liste wie
		/// <see cref="Sachbearbeiter"/>).
		/// </summary>
		protected SachbearbeiterCollection AlleSachbearbeiter
		{
			get { return Pool.Sachbearbeiter; }
		}

		/// <summary>
		/// Die Firma des angemeldeten Benutzers als Wert für die Spalte erstelltvonfirmaid; DBNull, wenn es keine gibt.
		/// </summary>
		protected object DbFirmaId
		{
			get
			{
				long firmaId = StandardFirmaId;
				return firmaId > 0 ? (object)firmaId : DBNull.Value;
			}
		}

		/// <summary>
		/// Lädt den Fachbereich der Notiz (nach <see cref="NotizBase.FachbereichId"/>), wenn er noch nicht geladen ist oder
		/// <paramref name="reload"/> gesetzt ist. Der Änderungsstand der Notiz bleibt.
		/// </summary>
		public void LoadFachbereich(NotizBase notiz, bool reload)
		{
			if (notiz == null)
				throw new ArgumentNullException(nameof(notiz));
			if (notiz.FachbereichLoaded && !reload)
				return;
			LoadFachbereich<Fachbereiche>(new[] { notiz }, null);
		}

		/// <summary>
		/// Lädt die Fachbereiche der Notizen in einem Zug als <typeparamref name="TFachbereich"/>; <paramref name="instanceCreated"/>
		/// erhält jeden geladenen. Der Änderungsstand der Notizen bleibt.
		/// </summary>
		public void LoadFachbereich<TFachbereich>(IEnumerable<NotizBase> notizen, InstanceCreatedDelegate<TFachbereich> instanceCreated) where TFachbereich : Fachbereiche, new()
		{
			List<NotizBase> liste = notizen.ToList();
			List<long> ids = liste.Where(n => n.FachbereichId != 0).Select(n => n.FachbereichId).Distinct().ToList();
			Dictionary<long, TFachbereich> fachbereiche = ids.Count == 0
				? new Dictionary<long, TFachbereich>()
				: GetManager<FachbereicheManager>().LoadList(ids, instanceCreated, false);
			foreach (NotizBase notiz in liste)
			{
				bool changed = notiz.Changed;
				if (notiz.FachbereichId != 0 && fachbereiche.TryGetValue(notiz.FachbereichId, out TFachbereich fachbereich))
					notiz.Fachbereich = fachbereich;
				notiz.FachbereichLoaded = true;
				notiz.Changed = changed;
			}
		}
	}
}
