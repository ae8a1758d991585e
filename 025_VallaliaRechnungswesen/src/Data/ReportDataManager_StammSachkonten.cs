/*
 * Builds the general-ledger account (Sachkonten) master-data list. Calculate adds the optional
 * change-date and changed-by columns and one column for each selected browsable SachkontoHistory
 * property, recording each column's property in propertyColumns. It then loads the client's
 * accounts as of TableList.Stichtag, gets the records from GetKonten, and passes them to Assign
 * before DoRaster. GetKonten either wraps each account's current data or loads its stored history,
 * limits the set to the range in the Konto setting or, without a range, to posted or numbered
 * accounts, and sorts it by account number text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using Vallalia.I18N;
using Vallalia.Anlag.Lib;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Hotline;
using DrariRia;
using Vallalia.Data.EF;
using Vallalia.BusinessDataService;

namespace Vallalia.Rechnungswesen.Data {

	public partial class ReportDataManager {

		/// <summary>
		/// Reportdatenmanager für die Stammdaten (Sachkonten)
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed partial class StammSachkonten : ExtendedDataManager {

			private Design.ReportStamm reportStamm = null;
			private ReportSettingsStamm settingsStamm = null;

			private Sachkonten sachkonten = null;
			private Dictionary<long, SachkontoSimple> kanzleiKonten = null;

			/// <summary>
			/// Maps each property report column to the SachkontoHistory property whose value it
			/// shows.
			/// </summary>
			private readonly Dictionary<ReportColumn, PropertyInfo> propertyColumns = null;
			private readonly Dictionary<Type, DescriptiveEnumConverter> enumConverter = null;
			private ReportColumn columnHistoryAm;
			private ReportColumn columnHistoryVon;

			/// <summary>
			/// Marker text, and three colours with legend texts, for showing archive links.
			/// ArchivAnzeigeText and ArchivAnzeigeFarbe choose between the text and colour modes
			/// and are never both true.
			/// </summary>
			private readonly string ArchivTextKz = "(*)";
			private readonly (Color color, string text) ArchivFarbeArchiv = (Color.Black, "- Schwarz: mit Archiv verbunden");
			private readonly (Color color, string text) ArchivFarbeArchivDisconnected = (Color.Blue, "- Blau: mit Archiv verbunden, aber Änderungen vorgenommen");
			private readonly (Color color, string text) ArchivFarbeNoArchiv = (Color.Red, "- Rot: nicht mit dem Archiv verbunden");

			internal StammSachkonten(ReportDataManager dataManager, ReportTableList tableList, Design.ReportStamm reportStamm, ReportSettingsStamm settingsStamm)
				: base(dataManager, tableList) {
				this.reportStamm = reportStamm;
				this.settingsStamm = settingsStamm;
				this.propertyColumns = new Dictionary<ReportColumn, PropertyInfo>();
				this.enumConverter = new Dictionary<Type, DescriptiveEnumConverter>();
			}

			/// <summary>
			/// KontenplanNr
			/// </summary>
			private long KontenplanNr { get => this.TableList.Wirtschaftsjahr.Kontenplan?.Nummer ?? 0; }

			/// <summary>
			/// Ob das Archivkennzeichen als Text angezeigt werden soll?
			/// </summary>
			private bool ArchivAnzeigeText { get => this.settingsStamm.ListeSachkonten.ArchivverbindungenAnzeigen && !this.settingsStamm.ListeSachkonten.ArchivverbindungenFarblich; }

			/// <summary>
			/// Ob das Archivkennzeichen als Farbe angezeigt werden soll?
			/// </summary>
			private bool ArchivAnzeigeFarbe { get => this.settingsStamm.ListeSachkonten.ArchivverbindungenAnzeigen && this.settingsStamm.ListeSachkonten.ArchivverbindungenFarblich; }

			internal void Calculate() {
				// The history columns and the property map are reset, so a repeated call does not
				// keep columns from an earlier run.
				this.columnHistoryAm = null;
				this.columnHistoryVon = null;
				this.propertyColumns.Clear();

				{
					DataManager.OnStatusChanged(new StatusChangedEventArgs("Spalten werden ermittelt...", -3));

					// Properties als Spalten
					if (this.settingsStamm.ListeSachkonten.MitHistorie) {
						// The history columns are added before the property columns. Like those,
						// they start at width 5 and expand to the cell text.
						this.columnHistoryAm = this.reportStamm.AddColumn(default);
						this.columnHistoryAm.ExpandWidth = ReportExpands.CellText;
						this.columnHistoryAm.Title = "Geändert am";
						this.columnHistoryAm.Width = 5;
						this.columnHistoryVon = this.reportStamm.AddColumn(default);
						this.columnHistoryVon.ExpandWidth = ReportExpands.CellText;
						this.columnHistoryVon.Title = "Geändert von";
						this.columnHistoryVon.Width = 5;
					}

					var withDavonPositionen = false;
					foreach (var pc in this.settingsStamm.ListeSachkonten.PropertyColumns) {
						if (pc.Selected) {
							// Columns are matched by property name. A settings entry that names no
							// browsable property gets no column.
							var propInfo = SachkontoHistory.GetPropertiesListBrowsable().FirstOrDefault(x => x.Name == pc.Name);
							if (propInfo != null) {
								var col = this.reportStamm.AddColumn(default);
								col.ExpandWidth = ReportExpands.CellText;
								col.Title = pc.DisplayName;
								col.Width = 5;
								this.propertyColumns.Add(col, propInfo);
								// Records whether DavonPositionen is shown, so that those
								// positions are loaded only when the column is selected.
								withDavonPositionen = withDavonPositionen || (propInfo.Name == nameof(SachkontoHistory.DavonPositionen));
							}
						}
					}

					DataManager.OnStatusChanged(new StatusChangedEventArgs("Sachkonten werden geladen...", -3));
					this.sachkonten = DataManager.CheckLoadSachkonten(TableList.Mandant.Id, TableList.Stichtag);
					var sachkontenViewable = GetKonten(withDavonPositionen);

					// With no accounts left, the method returns before Assign and DoRaster.
					if (sachkontenViewable.Count == 0)
						return;

					DataManager.OnStatusChanged(new StatusChangedEventArgs("Werte werden aufbereitet...", -3));
					Assign(sachkontenViewable);
				}
				this.DoRaster(false);
			}

			private List<SachkontoHistory> GetKonten(bool mitDavonPositionen) {
				var sachkontenViewable = new List<SachkontoHistory>();
				Dictionary<long, IKontoSimple> kontenFromBereich = new Dictionary<long, IKontoSimple>();
				if (!string.IsNullOrEmpty(this.settingsStamm.ListeSachkonten.Konto)) {
					// A range is resolved only when the Konto setting is non-empty. Otherwise
					// kontenFromBereich stays empty.
					kontenFromBereich = DataManager.GetFromBereichKonten(this.TableList, new KontenTypen[1], this.settingsStamm.ListeSachkonten.Konto);
				}
				if (!settingsStamm.ListeSachkonten.MitHistorie) {
					if (mitDavonPositionen && this.sachkonten.Count > 0)
						DataManager.Pool.GetManager<SachkontenManager>().LoadSachkontodatenDavonPositionen(this.sachkonten, false);
					// If a range is set but matches no account, no record is created.
					if (string.IsNullOrEmpty(this.settingsStamm.ListeSachkonten.Konto) || kontenFromBereich.Count > 0)
						foreach (var konto in this.sachkonten) {
							sachkontenViewable.Add(new SachkontoHistory(konto, konto.CurrentDaten));
						}
				}
				else {
					if (string.IsNullOrEmpty(this.settingsStamm.ListeSachkonten.Konto) || kontenFromBereich.Count > 0) {
						// The history is loaded for the keys of the range. These keys are empty
						// when no range is set.
						var kontenHistory = DataManager.Pool.GetManager<SachkontenManager>().LoadHistoryMandant(this.TableList.Mandant.Id, this.TableList.Stichtag, mitDavonPositionen, kontenFromBereich.Keys);
						sachkontenViewable.AddRange(kontenHistory.Values);
					}
				}
				if (!string.IsNullOrEmpty(this.settingsStamm.ListeSachkonten.Konto)) {
					sachkontenViewable.RemoveAll(x => !kontenFromBereich.ContainsKey(x.Id));
				}
				else {
					// Used as a set of the ids posted in the fiscal year; duplicate ids from the
					// load are skipped.
					var bebuchteKonten = new Dictionary<long, object>();
					foreach (var id in DataManager.Pool.GetManager<KontenwertManager>().LoadBebuchteKonten(TableList.Mandant.Id, TableList.Wirtschaftsjahr.Id, true, false, false)) {
						if (!bebuchteKonten.ContainsKey(id))
							bebuchteKonten.Add(id, null);
					}
					// Without a range, an account is kept when it has postings or has a number in
					// the current chart.
					sachkontenViewable.RemoveAll(x => !bebuchteKonten.ContainsKey(x.Id) && string.IsNullOrEmpty(this.sachkonten.FindKontoById(x.Id)?.GetKontonummer(this.KontenplanNr)));
				}
				// The number text is built once per id and cached in nrSorted, because the
				// comparison runs many times per id. A missing account sorts as "!!! id !!!", and
				// an account without a chart number sorts as "(Nummer)".
				var nrSorted = new Dictionary<long, TextNumberComparable>();
				sachkontenViewable.Sort((x,y)=> {

					if (!nrSorted.TryGetValue(x.Id, out var nrX)) {
						var txt = $"!!! {x.Id} !!!";
						var konto = this.sachkonten.FindKontoById(x.Id);
						if (konto != null) {
							txt = konto.GetKontonummer(this.KontenplanNr);
							if (string.IsNullOrEmpty(txt))
								txt = "(" + konto.Nummer + ")";
						}

						nrSorted.Add(x.Id, nrX = new TextNumberComparable(txt, true));
					}
					if (!nrSorted.TryGetValue(y.Id, out var nrY)) {
						var txt = $"!!! {y.Id} !!!";
						var konto = this.sachkonten.FindKontoById(y.Id);
						if (konto != null) {
							txt = konto.GetKontonummer(this.KontenplanNr);
							if (string.IsNullOrEmpty(txt))
								txt = "(" + konto.Nummer + ")";
						}

						nrSorted.Add(y.Id, nrY = new TextNumberComparable(txt, true));
					}

					return nrX.CompareTo(nrY);
				});
				return sachkontenViewable;
			}
}
	}
}
