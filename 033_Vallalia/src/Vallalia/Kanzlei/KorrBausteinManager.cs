using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für Korrespondenzbausteine (<see cref="KorrBaustein"/>, Tabelle korrbaustein). Geschrieben für
	/// diesen Build aus dem Aufrufer FachbereichManager (Laden der Vorlagenbausteine, Import der Fachbereiche).
	/// </summary>
	public class KorrBausteinManager : ManagerBase<KorrBaustein>
	{
		public KorrBausteinManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public KorrBausteinManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public KorrBausteinManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}

		/// <summary>
		/// Speichert die Bausteine einer Importdatei: ein Baustein, dessen BausteinGuid gespeichert ist, wird ersetzt, die
		/// anderen werden eingefügt (der Aufrufer: "Insert &amp; bausteine immer ersetzen"); die Zuordnungen der Datei halten
		/// diese Bausteine und nehmen ihre Id.
		/// </summary>
		public void SaveBausteine(IEnumerable<KorrBaustein> bausteine)
		{
			if (bausteine == null)
				throw new ArgumentNullException(nameof(bausteine));
			foreach (KorrBaustein baustein in bausteine.ToList())
			{
				KorrBaustein stored = LoadWhere("bausteinguid = @BausteinGuid", baustein.BausteinGuid).Values.OrderBy(b => b.Id).FirstOrDefault();
				baustein.Id = stored == null ? 0 : stored.Id;
				if (stored != null)
					UpdateExisting(baustein);
				else
					InsertNew(baustein);
			}
		}

		/// <summary>
		/// Lädt die nicht gelöschten Bausteine, die keiner Fachbereichsvorlage (fbkorrbaustein) zugeordnet sind
		/// (Aufrufer: 077 KorrespondenzBausteinEditor.Init).
		/// </summary>
		public List<KorrBaustein> LoadUnassignedBausteine()
		{
			string fb = DrariRia.FBKorrBausteinManager.StandardFromList;
			return LoadWhere("NOT EXISTS (SELECT 1 FROM " + fb + " WHERE " + fb + ".geloescht = FALSE AND " + fb + ".bausteinid = "
				+ TableName + ".id)").Values.ToList();
		}

		/// <summary>
		/// Markiert die Bausteine als gelöscht (Aufrufer: 095 EditFachbereichControl, die im Bausteineditor entfernten).
		/// </summary>
		public void RemoveBausteine(IEnumerable<KorrBaustein> bausteine)
		{
			if (bausteine == null)
				throw new ArgumentNullException(nameof(bausteine));
			foreach (KorrBaustein baustein in bausteine)
			{
				if (baustein.Id > 0)
					RemoveExisting(baustein);
			}
		}
	}
}
