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
	/// Verwaltungsklasse für die Einstellungen der Laufzettel-Zellen (<see cref="LaufzettelCellSettings"/>).
	/// </summary>
	public class LaufzettelCellSettingsManager : ManagerBase<LaufzettelCellSettings>
	{
		public LaufzettelCellSettingsManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public LaufzettelCellSettingsManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public LaufzettelCellSettingsManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}

		/// <summary>
		/// Lädt die Datenbeschreibungen der Einstellungen als <typeparamref name="T"/>; bereits geladene bleiben.
		/// </summary>
		public void LoadDataDesc<T>(IEnumerable<LaufzettelCellSettings> items) where T : LaufzettelDataDesc, new()
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));
			var open = items.Where(item => !item.DataDescLoaded && item.DataDescId > 0).ToList();
			if (open.Count == 0)
				return;
			Dictionary<long, T> descs = GetManager<LaufzettelDataDescManager>().LoadList<T>(open.Select(item => item.DataDescId));
			foreach (LaufzettelCellSettings item in open)
			{
				if (descs.TryGetValue(item.DataDescId, out T desc))
				{
					item.SetDataDesc(desc, false);
					item.DataDescLoaded = true;
				}
			}
		}
	}
}
