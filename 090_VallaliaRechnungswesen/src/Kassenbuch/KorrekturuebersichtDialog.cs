/*
 * Shows every stored version of a single cash booking or a single cash report in a read-only grid.
 * Each public constructor sets one id and makes its grid visible; the other id stays 0. OnShown
 * then uses buchungId > 0 to choose which history to load. Each version is wrapped in a list item
 * that carries a version label and the changed-at/by text, and the list is bound as the grid's
 * DataSource. Rows are styled afterwards: the current version is bold, and deleted versions are
 * struck out. If loading fails, an error is shown and the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Rechnungswesen.Kassenbuch;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
	/// <summary>
	/// Übersicht der Korrekturen einer Buchung/eines Berichts
	/// </summary>
	internal partial class KorrekturuebersichtDialog : PositionedForm
	{
		#region construction and destruction

		/// <summary>
		/// This shared setup is used by both public constructors; management is kept for the
		/// loading in OnShown.
		/// </summary>
		private KorrekturuebersichtDialog(KasseBaseManagement management)
		{
			InitializeComponent();

			Font = SystemFonts.MessageBoxFont;

			this.management = management;
		}

		public KorrekturuebersichtDialog(KasseBaseManagement management, KassenBuchung buchung)
			: this(management)
		{
			// berichtId stays 0, so OnShown takes the booking branch.
			buchungId = buchung.Id;
			buchungGrid.Visible = true;
			berichtGrid.Visible = false;

			// nicht verfügbare Spalten ausblenden
			if (!management.Einstellungen.MitKonten)
			{
				// Columns are found by name, so these names must match the grid's column
				// definitions and the list item property names.
				buchungGrid.Cols["StSNummer"].Visible = buchungGrid.Cols["KontoNummer"].Visible = false;
			}
			if (!management.Einstellungen.MitKostenstellen)
			{
				buchungGrid.Cols["SolmerexNummer"].Visible = false;
			}
			if (!management.EinstellungenMitKostentraeger)
			{
				buchungGrid.Cols["KtrNummer"].Visible = false;
			}
			if (!management.Einstellungen.MitPersonenkonten)
			{
				buchungGrid.Cols["OposBelegnummer"].Visible = false;
			}

			// Only the visible grid is registered with the column tooltip component.
			gridColumnToolTip.AddGrid(buchungGrid);
		}

		public KorrekturuebersichtDialog(KasseBaseManagement management, KassenBericht bericht)
			: this(management)
		{
			// buchungId stays 0, so OnShown loads the report history.
			berichtId = bericht.Id;
			berichtGrid.Visible = true;
			buchungGrid.Visible = false;

			gridColumnToolTip.AddGrid(berichtGrid);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Repaints the form before the synchronous load, so the dialog is not left undrawn
			// while the wait cursor shows.
			Refresh();
			Cursor = Cursors.WaitCursor;

			List<object> items;
			try
			{
				// An id of 0 or less falls through to the report branch.
				if (buchungId > 0)
				{
					var history = management.LoadKasseBuchungHistory(management.Mandant.Id, buchungId);

					items = new List<object>(history.Count);
					for (int i = 0; i < history.Count; i++)
					{
						string bezeichnung;
						// The labels assume index 0 is the current version and the last index is
						// the original. With 4 entries, i=0 is "akt.", i=1 gives 4-1-1 = "2", i=2
						// gives "1", and i=3 is "orig.". With a single entry, only "akt." is used,
						// because i == 0 is tested first.
						if (i == 0) { bezeichnung = "akt."; }
						else if (i == (history.Count - 1)) { bezeichnung = "orig."; }
						else { bezeichnung = (history.Count - 1 - i).ToString(); }

						// Each display lookup returns an array, and only its first element is
						// shown as the number.
						items.Add(new BuchungKorrekturListItem(history[i], bezeichnung,
							management.GetSteuerschluesselFuerAnzeige(history[i].SteuerschluesselId)[0],
							management.GetKontoFuerAnzeige(history[i].GegenkontoId)[0],
							management.GetSolmerexKtrFuerAnzeige(history[i].KostenstelleId, false)[0],
							management.GetSolmerexKtrFuerAnzeige(history[i].KostentraegerId, true)[0]));
					}
				}
				else
				{
					var history = management.LoadKassenBerichtHistory(management.Mandant.Id, berichtId);

					items = new List<object>(history.Count);
					for (int i = 0; i < history.Count; i++)
					{
						string bezeichnung;
						if (i == 0) { bezeichnung = "akt."; }
						else if (i == (history.Count - 1)) { bezeichnung = "orig."; }
						else { bezeichnung = (history.Count - 1 - i).ToString(); }

						// The count sum is computed separately for each version of the report.
						items.Add(new BerichtKorrekturListItem(history[i], bezeichnung,
							management.GetSummeZaehlprotokoll(history[i])));
					}
				}
			}
			catch (Exception ex)
			{
				// After the error message, the dialog closes, and the return skips binding because
				// items is unset.
				ExceptionHandler.Show(this, ex, "Unbekannter Fahler beim Laden der Korrekturübersicht.", MessageBoxButtons.OK,
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				Close();
				return;
			}
			finally
			{
				// Runs on both success and failure, so the wait cursor never stays.
				Cursor = Cursors.Default;
			}

			// gelöschte Einträge abweichend darstellen
			if (buchungId > 0)
			{
				buchungGrid.DataSource = items;

				// Starting at Rows.Fixed skips the header rows.
				for (int i = buchungGrid.Rows.Fixed; i < buchungGrid.Rows.Count; i++)
				{
					var buchungskorrekturListItem = buchungGrid.Rows[i].DataSource as BuchungKorrekturListItem;
					if (buchungskorrekturListItem != null)
					{
						// The first data row holds history[0], the current version. It is bold,
						// and also struck out if that version is deleted.
						if (i == buchungGrid.Rows.Fixed)
						{
							buchungGrid.Rows[i].StyleNew.Font = new Font(buchungGrid.Styles.Normal.Font, buchungskorrekturListItem.Geloescht ? FontStyle.Bold | FontStyle.Strikeout : FontStyle.Bold);
						}
						else if (buchungskorrekturListItem.Geloescht)
						{
							// Older deleted versions share a single strikeout style.
							buchungGrid.Rows[i].Style = BuchungGeloeschtStyle;
						}
					}
				}
			}
			else
			{
				berichtGrid.DataSource = items;

				for (int i = berichtGrid.Rows.Fixed; i < berichtGrid.Rows.Count; i++)
				{
					var berichtskorrekturListItem = berichtGrid.Rows[i].DataSource as BerichtKorrekturListItem;
					if (berichtskorrekturListItem != null)
					{
						if (i == berichtGrid.Rows.Fixed)
						{
							berichtGrid.Rows[i].StyleNew.Font = new Font(berichtGrid.Styles.Normal.Font, berichtskorrekturListItem.Geloescht ? FontStyle.Bold | FontStyle.Strikeout : FontStyle.Bold);
						}
						else if (berichtskorrekturListItem.Geloescht)
						{
							berichtGrid.Rows[i].Style = BerichtGeloeschtStyle;
						}
					}
				}
			}
		}

		#region private fields and methods

		private readonly KasseBaseManagement management;
		private readonly long buchungId;
		private readonly long berichtId;
		private CellStyle buchungGeloeschtStyle;
		private CellStyle berichtGeloeschtStyle;

		/// <summary>
		/// The style is created on first use and cached, so "geloescht" is added to the grid's
		/// Styles only once. It copies Normal and adds Strikeout.
		/// </summary>
		private CellStyle BuchungGeloeschtStyle
		{
			get
			{
				if (buchungGeloeschtStyle == null)
				{
					buchungGeloeschtStyle = buchungGrid.Styles.Add("geloescht", buchungGrid.Styles.Normal);
					buchungGeloeschtStyle.Font = new Font(buchungGeloeschtStyle.Font, FontStyle.Strikeout);
				}
				return buchungGeloeschtStyle;
			}
		}

		private CellStyle BerichtGeloeschtStyle
		{
			get
			{
				if (berichtGeloeschtStyle == null)
				{
					berichtGeloeschtStyle = berichtGrid.Styles.Add("geloescht", berichtGrid.Styles.Normal);
					berichtGeloeschtStyle.Font = new Font(berichtGeloeschtStyle.Font, FontStyle.Strikeout);
				}
				return berichtGeloeschtStyle;
			}
		}

		/// <summary>
		/// Wraps one booking version for data binding. The property names act as the column keys in
		/// buchungGrid.
		/// </summary>
		private class BuchungKorrekturListItem
		{
			public BuchungKorrekturListItem(KassenBuchung buchung, string bezeichnung, string stSNummer, string kontoNummer, string solmerexNummer, string ktrNummer)
			{
				this.buchung = buchung;
				Bezeichnung = bezeichnung;
				// Einnahme true becomes "E"; anything else becomes "A".
				Einnahme = buchung.Einnahme ? "E" : "A";
				StSNummer = stSNummer;
				KontoNummer = kontoNummer;
				SolmerexNummer = solmerexNummer;
				KtrNummer = ktrNummer;
				// The format is day.month.year with a 24-hour time to the second, then " - " and
				// GeaendertVon.
				Korrektur = buchung.GeaendertAm.ToString("dd.MM.yyyy HH:mm:ss") + " - " + buchung.GeaendertVon;
			}

			/// <summary>
			/// The read-only properties below read straight through to this version.
			/// </summary>
			private readonly KassenBuchung buchung;

			public bool Geloescht
			{ get { return buchung.Geloescht; } }

			public DateTime Datum
			{ get { return buchung.Datum; } }

			public int Beleg
			{ get { return buchung.Beleg; } }

			public decimal Betrag
			{ get { return buchung.Betrag; } }

			public string Text
			{ get { return buchung.Buchungstext; } }

			public string OposBelegnummer
			{ get { return buchung.OposBelegnummer; } }

			[Description("Versionsnummer (0, 1, 2...), aktuelle Version (akt.), Originalversion (orig.)")]
			public string Bezeichnung { get; private set; }

			[Description("E = Einnahme, A = Ausgabe")]
			public string Einnahme { get; private set; }

			public string StSNummer { get; private set; }

			public string KontoNummer { get; private set; }

			public string SolmerexNummer { get; private set; }

			public string KtrNummer { get; private set; }

			[Description("Korrektur am - von")]
			public string Korrektur { get; private set; }
		}

		/// <summary>
		/// Wraps one report version for berichtGrid. Note and coin counts are passed through from
		/// the report, while the sum is fixed when the item is built.
		/// </summary>
		private class BerichtKorrekturListItem
		{
			public BerichtKorrekturListItem(KassenBericht bericht, string bezeichnung, decimal summe)
			{
				this.bericht = bericht;
				Bezeichnung = bezeichnung;
				Summe = summe;
				Korrektur = bericht.GeaendertAm.ToString("dd.MM.yyyy HH:mm:ss") + " - " + bericht.GeaendertVon;
			}

			private readonly KassenBericht bericht;

			public bool Geloescht
			{ get { return bericht.Geloescht; } }

			[Description("Versionsnummer (0, 1, 2...), aktuelle Version (akt.), Originalversion (orig.)")]
			public string Bezeichnung { get; private set; }

			public DateTime Datum
			{ get { return bericht.Datum; } }

			public short Schein500
			{ get { return bericht.Schein500; } }

			public short Schein200
			{ get { return bericht.Schein200; } }

			public short Schein100
			{ get { return bericht.Schein100; } }

			public short Schein50
			{ get { return bericht.Schein50; } }

			public short Schein20
			{ get { return bericht.Schein20; } }

			public short Schein10
			{ get { return bericht.Schein10; } }

			public short Schein5
			{ get { return bericht.Schein5; } }

			public short Muenze2
			{ get { return bericht.Muenze2; } }

			public short Muenze1
			{ get { return bericht.Muenze1; } }

			public short Muenze50
			{ get { return bericht.Muenze50; } }

			public short Muenze20
			{ get { return bericht.Muenze20; } }

			public short Muenze10
			{ get { return bericht.Muenze10; } }

			public short Muenze05
			{ get { return bericht.Muenze05; } }

			public short Muenze02
			{ get { return bericht.Muenze02; } }

			public short Muenze01
			{ get { return bericht.Muenze01; } }

			/// <summary>
			/// Set once from GetSummeZaehlprotokoll in OnShown, not recomputed from the counts
			/// here.
			/// </summary>
			public decimal Summe { get; private set; }

			[Description("Korrektur am - von")]
			public string Korrektur { get; private set; }
		}

		#endregion private fields and methods

		#endregion construction and destruction
	}
}
