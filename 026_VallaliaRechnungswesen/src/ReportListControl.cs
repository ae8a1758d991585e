#region using

using C1.Win.C1FlexGrid;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Rechnungswesen.Design;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion using

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Stellt eine Auswertungsauswahlliste dar.
	/// </summary>
	public partial class ReportListControl : UserControl
	{
		#region - Felder -

		/// <summary>
		/// Looked up by the name "Bezeichnung" from the designer's ColumnInfo, so renaming that
		/// column breaks the lookup.
		/// </summary>
		private readonly C1.Win.C1FlexGrid.Column colBezeichnung;
		private bool displayingList;

		// Styles
		private readonly CellStyle styleType, styleUnderlyingType, styleReportTitle;

		#endregion - Felder -

		#region - Ereignisse -

		/// <summary>
		/// Das Ereignis wird eine Auswertung ausgewählt/abgewählt wurde
		/// </summary>
		[Description("Das Ereignis wird eine Auswertung ausgewählt/abgewählt wurde")]
		public event EventHandler SelectionChanged;

		#endregion - Ereignisse -

		#region - Initialisierung -

		/// <summary>
		/// Erzeugt eine neue Instanz von ReportList.
		/// </summary>
		public ReportListControl()
		{
			InitializeComponent();

			// Spalten ermitteln
			colBezeichnung = grid.Cols["Bezeichnung"];

			// Styles hinzufügen
			styleType = grid.Styles.Add("StyleType", grid.Styles.Normal);
			styleType.Font = new Font(grid.Styles.Normal.Font, FontStyle.Bold | FontStyle.Underline);

			styleUnderlyingType = grid.Styles.Add("StyleUnderlyingType", grid.Styles.Normal);
			styleUnderlyingType.Font = new Font(grid.Styles.Normal.Font, FontStyle.Bold);

			styleReportTitle = grid.Styles.Add("StyleReportTitle", grid.Styles.Normal);
		}

		#endregion - Initialisierung -

		#region - Eigenschaften -

		/// <summary>
		/// Gibt die aktuell ausgewählte Auswertung bzw. <c>null</c> zurück.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ReportBaseEx SelectedReport => grid.Row < 0 ? null : grid.Rows[grid.Row].UserData as ReportBaseEx;

		/// <summary>
		/// Wählt die Auswertung mit der angegebenen Id aus bzw. liefert die Id der ausgewählten
		/// Auswertung zurück.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public long SelectedReportId
		{
			get
			{
				var r = SelectedReport;
				// 0 also when a group node is selected.
				return r == null ? 0L : r.Id;
			}

			set
			{
				// Values of zero or less change nothing, and only the first matching report is
				// selected.
				if (value > 0L)
				{
					foreach (Row r in grid.Rows)
					{
						var rep = r.UserData as ReportBaseEx;

						if (rep != null && rep.Id == value)
						{
							grid.Select(r.Index, grid.Col, true);

							if (r.IsNode)
							{
								r.Node.EnsureVisible();
							}

							break;
						}
					}
				}
			}
		}

		#endregion - Eigenschaften -

		#region - Methoden -

		/// <summary>
		/// Lädt die Auswertungen mit den angegebenen Kennzeichnungen unter Berücksichtigung der
		/// angegebenen Typen und zeigt sie entsprechend ihrer Gruppierung in der Auswahlliste an.
		/// </summary>
		/// <param name="archive">
		/// Die Kennzeichnungen der Auswertungen
		/// </param>
		/// <param name="types">
		/// Die Typen der Auswertungen
		/// </param>
		/// <param name="parameters">
		/// Die Auswertungsparameter
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="archive"/> bzw. <paramref name="types"/> ist <c>null</c>.
		/// </exception>
		public void LoadAndDisplay(IEnumerable<ArchivKennzeichnen> archive, IEnumerable<ReportTypes> types, ReportLoadParameters parameters)
		{
			if (archive == null)
				throw new ArgumentNullException("archive");
			if (types == null)
				throw new ArgumentNullException("types");

			// Ungültige Kennzeichnungen entfernen
			var a = new List<ArchivKennzeichnen>();
			// Zero and duplicate archive values are dropped; the first occurrence keeps its order.
			foreach (var k in archive)
			{
				if ((k != 0) && !a.Contains(k))
				{
					a.Add(k);
				}
			}

			// Auswertungen laden...
			var l = new List<ReportBaseEx>();

			// With no valid archive the list is cleared, and SelectionChanged is still raised.
			if (a.Count > 0)
			{
				using (var rep = DataFactoryRegistrar.ResolveRepository<IAuswertungRepository>())
				{
					// ...entsprechend archiv sortieren
					foreach (var k in a)
						l.AddRange(new List<ReportBaseEx>(rep.LoadReports(k, types, parameters).Values));
				}

				// Auswertungen immer nach Type, UnderlyingType und Standardsortiereung sortieren
				l.Sort(new ReportBaseExComparer<ReportBaseEx>(true));
			}

			// Liste anzeigen
			Display(l);
		}

		/// <summary>
		/// Zeigt die angegebenen Auswertungen in der Auswahlliste an.
		/// </summary>
		/// <param name="reports">
		/// Die anzuzeigenden Auswertungen
		/// </param>
		public void Display(IEnumerable<ReportBaseEx> reports)
		{
			// Reports must arrive grouped by type, underlying type and category. A type,
			// underlying-type or category node is only added when the value differs from the
			// previous report, so unsorted input repeats group nodes.
			if (reports == null)
				throw new ArgumentNullException("reports");

			// Vorhandene Typen ermitteln
			var types = new List<ReportTypes>();

			foreach (var r in reports)
			{
				if (!types.Contains(r.Type))
				{
					types.Add(r.Type);
				}
			}

			// Aktuell ausgewählte Id
			var selId = (SelectedReport == null) ? -1L : SelectedReport.Id;

			// While the list is rebuilt, grid_AfterSelChange raises no SelectionChanged; the
			// rebuild raises the event once, after the previous selection has been restored.
			displayingList = true;
			grid.Redraw = false;

			try
			{
				// Alle vorhandenen Zeilen entfernen
				grid.Rows.Count = grid.Rows.Fixed;

				// Keine Zeilen ausgewählt
				grid.Select(-1, grid.Col);

				// Hierarchie nur wenn kein oder mehr als ein Typ vorhanden ist
				var dotree = types.Count == 0 || types.Count > 1;
				// With type nodes at level 0, underlying-type nodes sit at level 1. With exactly
				// one type, no type node is added and they start at level 0.
				var tlvl = dotree ? 1 : 0;

				// Bisherige Daten merken
				ReportTypes lastype = 0;
				var convType = new DescriptiveEnumConverter(typeof(ReportTypes));

				// Auswertungen durchlaufen
				foreach (var r in reports)
				{
					bool tltype = false;

					if (dotree)
					{
						// Bericht erster oder anderer Typ als letzte Zeile?
						if ((lastype == 0) || (lastype != r.Type))
						{
							// Ja, Typ-Node anlegen
							var row = grid.Rows.Add();
							row.IsNode = true;
							row.Node.Level = 0;
							row.Style = styleType;
							row.UserData = r.Type;
							row[colBezeichnung.Index] = convType.ConvertToString(r.Type);

							// Letzten Typ merken
							lastype = r.Type;
							tltype = true;
						}
					}

					// Stammauswertung? (dort entfällt die Ebene des zugrunde liegenden Typs)
					var stamm = r as ReportStamm;
					if (stamm != null)
					{
						AddRowStamm(stamm, tlvl, tltype);
					}
					else
					{
						AddRow(r, tlvl, tltype);
					}
				}
			}
			finally
			{
				grid.Redraw = true;

				// Nodes schließen
				foreach (Row row in grid.Rows)
				{
					if (row.IsNode)
					{
						// Only level-0 nodes stay expanded. In single-type mode that is the
						// underlying-type nodes.
						row.Node.Collapsed = row.Node.Level > 0;
					}

					// Aktuell selektierten Eintrag wieder auswählen
					if (selId > -1)
					{
						var rep = row.UserData as ReportBaseEx;

						if ((rep != null) && (rep.Id == selId))
						{
							// selId was read before the rows were cleared, and -1 means nothing
							// was selected. Group rows carry no report, so only a report row can
							// be selected again.
							grid.Row = row.Index;
							if (row.IsNode)
							{
								row.Node.EnsureVisible();
							}
						}
					}
				}

				displayingList = false;
			}

			// Fire event
			OnSelectionChanged(EventArgs.Empty);
		}

		#region - Privat -

		// Fügt der Liste ein neue Row mit entsprechender Ebene hinzu
		private void AddRow(ReportBaseEx report, int lvl, bool startsNew)
		{
			// Letzte Row ermitteln
			var row = grid.Rows.Count - 1;
			// If the last row is a type, underlying-type or category node, it carries no report
			// here, so last is null and a new group starts.
			var last = (row >= 0) ? grid.Rows[row].UserData as ReportBaseEx : null;

			// The caller passes true right after a new type node, so the underlying-type node
			// repeats even if the previous report under the old type had the same one.
			if (!startsNew)
			{
				// Wenn vorheriger Bericht einen anderes UnderlyingTyp hatte, dann wird ein Eintrag mit neuem UndelyingType hinzugefügt
				if ((last == null) || !Equals(last.UnderlyingTyp, report.UnderlyingTyp))
				{
					startsNew = true;
				}
			}

			if (startsNew)
			{
				var conv = new DescriptiveEnumConverter(report.UnderlyingTyp.GetType());
				var nrow = grid.Rows.Add();
				nrow.IsNode = true;
				nrow.Node.Level = lvl;
				nrow.Style = styleUnderlyingType;
				nrow.UserData = report.UnderlyingTyp;
				nrow[colBezeichnung.Index] = conv.ConvertToString(report.UnderlyingTyp);
			}

			// Level example with type nodes (lvl 1): underlying type at 1, category at 2, report
			// at 3. Without a category, the report is at 2.
			lvl++;

			if (!string.IsNullOrEmpty(report.Kategorie))
			{
				if (startsNew || (last == null) || !string.Equals(report.Kategorie, last.Kategorie, StringComparison.OrdinalIgnoreCase))
				{
					var nrow = grid.Rows.Add();
					nrow.IsNode = true;
					nrow.Node.Level = lvl;
					nrow.Style = styleUnderlyingType;
					nrow[colBezeichnung.Index] = report.Kategorie;
				}
			}

			if (!string.IsNullOrEmpty(report.Kategorie))
				lvl++;

			// Report rows are nodes too, so EnsureVisible can open their parents when they are
			// selected.
			var rrow = grid.Rows.Add();
			rrow.IsNode = true;
			rrow.Node.Level = lvl;
			rrow.Style = styleReportTitle;
			rrow.UserData = report;
			rrow[colBezeichnung.Index] = report.Bezeichnung;
		}

		// Fügt der Liste ein neue Row mit entsprechender Ebene hinzu
		private void AddRowStamm(ReportStamm report, int lvl, bool startsNew)
		{
			// Letzte Row ermitteln
			var row = grid.Rows.Count - 1;
			var last = (row >= 0) ? grid.Rows[row].UserData as ReportStamm : null;

			// Stamm reports have no underlying-type level. Only the previous row decides whether a
			// category node starts. A preceding non-Stamm report or group row counts as no match.
			startsNew = false;

			if (!string.IsNullOrEmpty(report.Kategorie))
			{
				if (startsNew || (last == null) || !string.Equals(report.Kategorie, last.Kategorie, StringComparison.OrdinalIgnoreCase))
				{
					var nrow = grid.Rows.Add();
					nrow.IsNode = true;
					nrow.Node.Level = lvl;
					nrow.Style = styleUnderlyingType;
					nrow[colBezeichnung.Index] = report.Kategorie;
				}
			}

			if (!string.IsNullOrEmpty(report.Kategorie))
				lvl++;

			var rrow = grid.Rows.Add();
			rrow.IsNode = true;
			rrow.Node.Level = lvl;
			rrow.Style = styleReportTitle;
			rrow.UserData = report;
			rrow[colBezeichnung.Index] = report.Bezeichnung;
		}

		#endregion - Privat -

		#endregion - Methoden -

		#region - Ereignismethoden -

		/// <summary>
		/// Löst das Ereignis <see cref="SelectionChanged"/> aus
		/// </summary>
		/// <param name="e">Datenobjekt mit den Ereignisargumenten</param>
		protected virtual void OnSelectionChanged(EventArgs e)
		{
			SelectionChanged?.Invoke(this, e);
		}

		private void grid_AfterSelChange(object sender, RangeEventArgs e)
		{
			if (displayingList)
				return;

			// Ein Ereignis auslösen, dass die Auswahl geändert wurde
			OnSelectionChanged(EventArgs.Empty);
		}

		private void grid_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicks on the grid are raised as this control's own DoubleClick event.
			OnDoubleClick(EventArgs.Empty);
		}

		#endregion - Ereignismethoden -
	}
}
