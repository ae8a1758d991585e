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
		/// Speichert die Bausteine einer Importdatei: ein Baustein, dessen Id gespeichert ist, wird ersetzt, die anderen
		/// werden mit ihrer Id eingefügt (der Aufrufer: "Insert &amp; bausteine immer ersetzen"; die Zuordnungen der Datei
		/// verweisen über diese Ids auf sie).
		/// </summary>
		public void SaveBausteine(IEnumerable<KorrBaustein> bausteine)
		{
			if (bausteine == null)
				throw new ArgumentNullException(nameof(bausteine));
			List<KorrBaustein> list = bausteine.ToList();
			Dictionary<long, KorrBaustein> saved = LoadList(list.Where(b => b.Id > 0).Select(b => b.Id));
			foreach (KorrBaustein baustein in list)
			{
				if (baustein.Id > 0 && saved.ContainsKey(baustein.Id))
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
