using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Common;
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

		/// <summary>
		/// Lädt die Bereiche wie <see cref="LoadBereichList(VallaliaDbConnection, int)"/> über die zentrale Datenbank
		/// des Laufwerks (Aufrufer: 115 Bereiche).
		/// </summary>
		public static List<Bereich> LoadBereichList(int onlyForSb, string wmDrive)
		{
			using (VallaliaDbConnection org = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Org, 0U, true))
			{
				return LoadBereichList(onlyForSb, org);
			}
		}

		/// <summary>
		/// Lädt die Bereiche wie <see cref="LoadBereichList(VallaliaDbConnection, int)"/> als Liste (Aufrufer: 115 Bereiche).
		/// </summary>
		public static List<Bereich> LoadBereichList(int onlyForSb, VallaliaDbConnection org)
		{
			return new List<Bereich>(LoadBereichList(org, onlyForSb));
		}

		/// <summary>
		/// Anzahl der Bereiche, die der Sachbearbeiter sieht (0 = alle; Aufrufer: 115 Bereiche.GetCount).
		/// </summary>
		public static int GetCount(string wmDrive, uint onlyForSb)
		{
			return LoadBereichList((int)onlyForSb, wmDrive).Count;
		}

		/// <summary>
		/// Anzahl der Bereiche, die der Sachbearbeiter sieht (0 = alle; Aufrufer: 115 Bereiche.GetCount).
		/// </summary>
		public static int GetCount(VallaliaDbConnection org, uint onlyForSb)
		{
			return LoadBereichList((int)onlyForSb, org).Count;
		}

		/// <summary>
		/// Auswahl eines Bereichs aus allen Bereichen des Laufwerks; true bei OK oder "Keiner" (dann null),
		/// false bei Abbruch (Aufrufer: 115 Bereiche.ShowAuswahl).
		/// </summary>
		public static bool ShowAuswahl(IWin32Window owner, string wmDrive, int preselect, bool showNone, out Bereich selectedBereich)
		{
			return new BereichList(LoadBereichList(0, wmDrive)).ShowAuswahl(owner, preselect, showNone, out selectedBereich);
		}

		/// <summary>
		/// Auswahl eines Bereichs; bei OK steht dessen Nummer in <paramref name="selectedBereich"/>, 0 bei "Keiner".
		/// Fehler werden angezeigt und ergeben Abort (wie Bereiche.ShowAuswahl).
		/// </summary>
		public static DialogResult ShowAuswahl(IWin32Window owner, string wmDrive, ref int selectedBereich, bool showNone)
		{
			try
			{
				Bereich bereich;
				if (!ShowAuswahl(owner, wmDrive, selectedBereich, showNone, out bereich))
					return DialogResult.Cancel;
				selectedBereich = bereich != null ? bereich.Nummer : 0;
				return DialogResult.OK;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(owner, ex);
				return DialogResult.Abort;
			}
		}

		/// <summary>
		/// Mehrfachauswahl aus allen Bereichen des Laufwerks; Fehler werden angezeigt und ergeben Abort.
		/// </summary>
		public static DialogResult ShowAuswahl(IWin32Window owner, string wmDrive, ref Bereich[] selectedBereiche)
		{
			try
			{
				return new BereichList(LoadBereichList(0, wmDrive)).ShowAuswahl(owner, ref selectedBereiche) ? DialogResult.OK : DialogResult.Cancel;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(owner, ex);
				return DialogResult.Abort;
			}
		}

		/// <summary>
		/// Mehrfachauswahl nach Nummern aus allen Bereichen des Laufwerks; Fehler werden angezeigt und ergeben Abort.
		/// </summary>
		public static DialogResult ShowAuswahl(IWin32Window owner, string wmDrive, ref int[] selectedBereiche)
		{
			try
			{
				return new BereichList(LoadBereichList(0, wmDrive)).ShowAuswahl(owner, ref selectedBereiche) ? DialogResult.OK : DialogResult.Cancel;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(owner, ex);
				return DialogResult.Abort;
			}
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
