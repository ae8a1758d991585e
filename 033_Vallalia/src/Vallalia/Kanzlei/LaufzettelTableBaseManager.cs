using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;
using DrariRia;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für die Laufzettel-Vorlagen (<see cref="LaufzettelTableBase"/>).
	/// </summary>
	public class LaufzettelTableBaseManager : ManagerBase<LaufzettelTableBase>
	{
		public LaufzettelTableBaseManager(string laufwerk)
			: base(laufwerk)
		{
			EnsureTables();
		}

		public LaufzettelTableBaseManager(ManagerPool pool)
			: base(pool)
		{
			EnsureTables();
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public LaufzettelTableBaseManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
			EnsureTables();
		}

		/// <summary>
		/// Markiert die Laufzettel-Vorlage als gelöscht.
		/// </summary>
		/// <returns><c>true</c>, wenn es sie gab und sie nicht schon gelöscht war.</returns>
		public new virtual bool RemoveExisting(long laufzetteltableBaseId)
		{
			if (!LoadList(new[] { laufzetteltableBaseId }).ContainsKey(laufzetteltableBaseId))
				return false;
			base.RemoveExisting(laufzetteltableBaseId);
			return true;
		}

		/// <inheritdoc cref="RemoveExisting(long)"/>
		public new bool RemoveExisting(LaufzettelTableBase laufzetteltableBase)
		{
			if (laufzetteltableBase == null)
				throw new ArgumentNullException(nameof(laufzetteltableBase));
			bool removed = RemoveExisting(laufzetteltableBase.Id);
			laufzetteltableBase.Geloescht = true;
			laufzetteltableBase.Changed = false;
			return removed;
		}

		/// <summary>
		/// Lädt die Tabellen der Vorlagen als <typeparamref name="T"/>, soweit sie noch nicht geladen sind.
		/// </summary>
		public void LoadTabelle<T>(IEnumerable items) where T : TableBase, new()
		{
			LoadTabelle<T>(items, null);
		}

		/// <inheritdoc cref="LoadTabelle{T}(IEnumerable)"/>
		public virtual void LoadTabelle<T>(IEnumerable items, InstanceCreatedDelegate<T> instanceCreated) where T : TableBase, new()
		{
			var open = Open(items, false);
			Dictionary<long, T> loaded = GetManager<TableManager>().LoadList<T>(open.Select(item => item.TabelleId), instanceCreated, false);
			SetTabellen(open, id => loaded.TryGetValue(id, out T value) ? value : null);
		}

		/// <summary>
		/// Lädt die Tabelle einer Vorlage; mit <paramref name="reload"/> auch, wenn sie schon geladen ist.
		/// </summary>
		public virtual void LoadTabelle(LaufzettelTableBase item, bool reload)
		{
			LoadTabelle(new[] { item }, DateTime.MinValue, false, reload);
		}

		/// <summary>
		/// Lädt die Tabellen der Vorlagen zum Stichtag; Tabellen haben keine datierten Daten.
		/// </summary>
		public virtual void LoadTabelle(IEnumerable items, DateTime stichtag)
		{
			LoadTabelle(items, stichtag, true, false);
		}

		protected virtual void LoadTabelle(IEnumerable items, DateTime stichtag, bool useStichtag, bool reload)
		{
			var open = Open(items, reload);
			Dictionary<long, TableBase> loaded = GetManager<TableManager>().LoadList(open.Select(item => item.TabelleId));
			SetTabellen(open, id => loaded.TryGetValue(id, out TableBase value) ? value : null);
		}

		private static List<LaufzettelTableBase> Open(IEnumerable items, bool reload)
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));
			return items.Cast<LaufzettelTableBase>().Where(item => (reload || !item.TabelleLoaded) && item.TabelleId > 0).ToList();
		}

		private static void SetTabellen(List<LaufzettelTableBase> items, Func<long, TableBase> find)
		{
			foreach (LaufzettelTableBase item in items)
			{
				TableBase value = find(item.TabelleId);
				if (value != null)
				{
					item.SetTabelle(value, false);
					item.TabelleLoaded = true;
				}
			}
		}

		private static readonly long[] NoId = { 0 };

		/// <summary>
		/// Die Abfragen des LaufzettelTableManager lesen diese Tabellen direkt; wie jede Tabelle entstehen sie mit dem ersten Zugriff ihres Managers, hier also vor der ersten Abfrage.
		/// </summary>
		private void EnsureTables()
		{
			GetManager<TableManager>().LoadList(NoId);
			GetManager<TableRowBaseManager>().LoadList(NoId);
			GetManager<TableColumnBaseManager>().LoadList(NoId);
			GetManager<TableCellBaseManager>().LoadList(NoId);
			LoadList(NoId);
			GetManager<LaufzettelRowSettingsManager>().LoadList(NoId);
			GetManager<LaufzettelRowPermissionManager>().LoadList(NoId);
			GetManager<LaufzettelCellSettingsManager>().LoadList(NoId);
		}
	}
}
