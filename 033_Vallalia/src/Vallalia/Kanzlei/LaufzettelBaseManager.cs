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
	/// Verwaltungsklasse für Laufzettel (<see cref="LaufzettelBase"/>).
	/// </summary>
	public class LaufzettelBaseManager : ManagerBase<LaufzettelBase>
	{
		public LaufzettelBaseManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public LaufzettelBaseManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public LaufzettelBaseManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}

		/// <summary>
		/// Lädt die Tabellen der Laufzettel als <typeparamref name="T"/>, soweit sie noch nicht geladen sind.
		/// </summary>
		public void LoadTabelle<T>(IEnumerable items) where T : TableBase, new()
		{
			var open = Open(items, item => !item.TabelleLoaded && item.TabelleId > 0);
			Dictionary<long, T> loaded = GetManager<TableManager>().LoadList<T>(open.Select(item => item.TabelleId));
			foreach (LaufzettelBase item in open)
			{
				if (loaded.TryGetValue(item.TabelleId, out T value))
				{
					item.SetTabelle(value, false);
					item.TabelleLoaded = true;
				}
			}
		}

		/// <summary>
		/// Lädt die Mandanten der Laufzettel als <typeparamref name="T"/>, soweit sie noch nicht geladen sind.
		/// </summary>
		public void LoadMandant<T>(IEnumerable items) where T : Mandant, new()
		{
			var open = Open(items, item => !item.MandantLoaded && item.MandantId > 0);
			var manager = (ManagerBase<Mandant>)GetManager(typeof(Mandant));
			Dictionary<long, T> loaded = manager.LoadList<T>(open.Select(item => item.MandantId));
			foreach (LaufzettelBase item in open)
			{
				if (loaded.TryGetValue(item.MandantId, out T value))
				{
					item.SetMandant(value, false);
					item.MandantLoaded = true;
				}
			}
		}

		/// <summary>
		/// Lädt die aktuellen Sachbearbeiter der Laufzettel als <typeparamref name="T"/>, soweit sie noch nicht geladen sind.
		/// </summary>
		public void LoadCurrentSb<T>(IEnumerable items) where T : SbBase, new()
		{
			var open = Open(items, item => !item.CurrentSbLoaded && item.CurrentSbId > 0);
			Dictionary<long, T> loaded = GetManager<SbBaseManager>().LoadList<T>(open.Select(item => item.CurrentSbId));
			foreach (LaufzettelBase item in open)
			{
				if (loaded.TryGetValue(item.CurrentSbId, out T value))
				{
					item.SetCurrentSb(value, false);
					item.CurrentSbLoaded = true;
				}
			}
		}

		private static List<LaufzettelBase> Open(IEnumerable items, Func<LaufzettelBase, bool> notLoaded)
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));
			return items.Cast<LaufzettelBase>().Where(notLoaded).ToList();
		}

		/// <summary>
		/// Lädt den Mandanten des Laufzettels; einen schon geladenen nur mit <paramref name="reload"/>.
		/// </summary>
		public void LoadMandant(LaufzettelBase item, bool reload)
		{
			if (item == null)
				throw new ArgumentNullException(nameof(item));
			if (reload)
				item.MandantLoaded = false;
			LoadMandant<Mandant>(new[] { item });
		}
	}
}
