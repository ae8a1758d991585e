using System;
using System.Collections.Generic;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Lädt einen Bereich (Kanzleiorganisation) aus den Vorgangsbereichen der zentralen Datenbank (hmdorg).
	/// Geschrieben nach den Aufrufern (AuftragSettings, AuftragContextMenuStrip).
	/// </summary>
	public static class BereichManager
	{
		/// <summary>
		/// Lädt den Bereich mit der angegebenen Nummer; null, wenn es ihn nicht gibt.
		/// </summary>
		/// <param name="wmDrive">Das zentrale Laufwerk.</param>
		/// <param name="bereichNr">Die Nummer des Bereichs.</param>
		public static Bereich LoadBereich(string wmDrive, uint bereichNr)
		{
			return ToBereich(DbInfoCache.GetBereich(wmDrive, (int)bereichNr));
		}

		/// <summary>
		/// Lädt den Bereich mit der angegebenen Nummer über eine offene Verbindung zur zentralen Datenbank;
		/// null, wenn es ihn nicht gibt.
		/// </summary>
		public static Bereich LoadBereich(VallaliaDbConnection org, uint bereichNr)
		{
			if (org == null)
				throw new ArgumentNullException(nameof(org));
			return ToBereich(DbInfoManager.LoadBereiche(org).Find(b => b.Nummer == (int)bereichNr));
		}

		/// <summary>
		/// Lädt alle Bereiche über eine offene Verbindung zur zentralen Datenbank, nach Nummer sortiert
		/// (Aufrufer: 115 BereichLeistungSelectionDialog).
		/// </summary>
		public static List<Bereich> LoadBereiche(VallaliaDbConnection org)
		{
			if (org == null)
				throw new ArgumentNullException(nameof(org));
			List<Bereich> bereiche = DbInfoManager.LoadBereiche(org).ConvertAll(ToBereich);
			bereiche.Sort((a, b) => a.Nummer.CompareTo(b.Nummer));
			return bereiche;
		}

		/// <summary>
		/// Lädt alle Bereiche als <see cref="BereichList"/>, nach Nummer sortiert; mit <paramref name="onlyForSb"/> größer 0
		/// nur die, die dieser Sachbearbeiter sieht (Aufrufer: 095 EditFachbereichControl, LeistungstypenForm).
		/// </summary>
		public static BereichList LoadBereichList(VallaliaDbConnection org, int onlyForSb)
		{
			BereichList list = new BereichList(LoadBereiche(org));
			return onlyForSb > 0 ? list.ForSbNum(onlyForSb) : list;
		}

		private static Bereich ToBereich(Vorgangsbereich bereich)
		{
			if (bereich == null)
				return null;
			return new Bereich
			{
				Nummer = bereich.Nummer,
				Name = bereich.Name,
				Bereichspfad = bereich.Bereichspfad,
				Available = bereich.Available
			};
		}
	}
}
