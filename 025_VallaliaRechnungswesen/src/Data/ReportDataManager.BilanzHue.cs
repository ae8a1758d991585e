/*
 * Computes the account data for the BilanzHue report. Calculate loads, for each report column
 * holding account values, the balances for the column's period, and the separated postings when
 * rebookings are to be printed, gathering the id of every account that has a value in any column.
 * GetKonten then keeps, in the order of the sorted Sachkonto list, the accounts with values that
 * pass the number range and account-class settings. Assign and DoRaster work on that list. The
 * constructor stores the report and its settings, which both methods read.
 */
using System;
using System.Collections.Generic;

using Vallalia.Rechnungswesen.Design;

using Vallalia.ComponentModel;
using Vallalia.Languages;
using Vallalia.Korrespondenz;
using Vallalia.Korrespondenz.Items;
using Korr = Vallalia.Korrespondenz;

using BmfWriter = Vallalia.Rechnungswesen.BmfXmlWriter;

namespace Vallalia.Rechnungswesen.Data
{
	public partial class ReportDataManager
	{
		/// <summary>
		/// Klasse zur Generierung von Hueckel-Spaltendaten
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed partial class BilanzHue : ExtendedDataManager
		{
			private ReportBilanz reportBilanz;
			private ReportSettingsBilanz settingsBilanz;

			internal BilanzHue(ReportDataManager dataManager, ReportTableList tableList, ReportBilanz reportBilanz, ReportSettingsBilanz settingsBilanz) : base(dataManager, tableList)
			{
				this.reportBilanz = reportBilanz;
				this.settingsBilanz = settingsBilanz;
			}

			/// <summary>
			/// Laedt die Konten und Kontenwerte, ordnet die Werte zu und sorgt fuer das Raster
			/// </summary>
			internal void Calculate()
			{
				this.DataManager.OnStatusChanged(new StatusChangedEventArgs("Kontenwerte werden geladen...", -3));
				// Used as a set of account ids; the values are always null.
				Dictionary<long, object> kontenIds = new Dictionary<long, object>();
				Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, Dictionary<long, BuchungBilanzKontenwert>> kontenValuesPerColumn = new Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, Dictionary<long, BuchungBilanzKontenwert>>();
				Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, Dictionary<long, List<BuchungBilanzSeperated>>> buchungenValuesPerColumn = new Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, Dictionary<long, List<BuchungBilanzSeperated>>>();
				foreach (Vallalia.Rechnungswesen.Design.ReportColumn col in this.reportBilanz.Columns)
				{
					if (IsColumnKontoValue(col.Type))
					{
						TimeRange zeitraum;
						if (!this.DataManager.GetZeitraum(this.TableList, col, out zeitraum))
							zeitraum = new TimeRange(this.TableList.Wirtschaftsjahr.Beginndatum, this.TableList.Stichtag);
						Dictionary<long, BuchungBilanzKontenwert> kontenValues = this.DataManager.CheckLoadKontenwerte(this.TableList.Mandant.Id, this.settingsBilanz.WertHerkunft, zeitraum);
						if (kontenValues.Count > 0) //für leere Berichte soll der if-Block nicht ausgeführt werden
						{
							// Columns without any values get no entry here, so Assign sees only
							// columns with data.
							kontenValuesPerColumn.Add(col, kontenValues);
							foreach (long kontoId in kontenValues.Keys)
							{
								if (!kontenIds.ContainsKey(kontoId)) kontenIds.Add(kontoId, null);
							}
						}

						// Postings are loaded only for columns whose type also counts as a posting
						// value, using the same period as the balances.
						if (this.settingsBilanz.ListeHue.MitUmbuchungen != ReportSettingsBilanz.BilanzPrintUmbuchungen.None && IsColumnBuchungValue(col.Type))
						{
							Dictionary<long, List<BuchungBilanzSeperated>> buchungenValues = this.DataManager.CheckLoadBuchungenSeperated(this.TableList.Mandant.Id, this.settingsBilanz.WertHerkunft, zeitraum);
							if (buchungenValues.Count > 0)
								buchungenValuesPerColumn.Add(col, buchungenValues);
						}
					}
				}
				// If no column has any account value, nothing is loaded, assigned or rastered.
				if (kontenIds.Count == 0) return;

				this.DataManager.OnStatusChanged(new StatusChangedEventArgs("Sachkonten werden geladen...", -3));
				List<IKontoSimple> sortedKonten = this.DataManager.LoadKontenSorted(this.TableList, KontenTypen.Sachkonto);

				this.DataManager.OnStatusChanged(new StatusChangedEventArgs("Werte werden aufbereitet...", -3));
				// The result keeps the order of sortedKonten, not of kontenIds.
				List<IKontoSimple> komponistenKonten = this.GetKonten(kontenIds, sortedKonten);
				if (komponistenKonten.Count == 0) return; //kann bei einem leeren Bericht mit entsprechenden Einstellungen vorkommen

				this.Assign(komponistenKonten, kontenValuesPerColumn, buchungenValuesPerColumn);
				this.DoRaster(false);
			}

			
			private List<IKontoSimple> GetKonten(Dictionary<long, object> kontenIds, List<IKontoSimple> sortedKonten)
			{
				List<IKontoSimple> konten = new List<IKontoSimple>();
				foreach (IKontoSimple sachkonto in sortedKonten)
				{
					if (!kontenIds.ContainsKey(sachkonto.Id))
						continue;
					// Each bound applies only when above zero, and numbers that do not parse as
					// long are never excluded; e.g. with KontoVon 1000 and KontoBis 1999, "0800"
					// parses to 800 and is dropped, "1200" is kept, and "A12" is kept.
					if (this.settingsBilanz.ListeHue.KontoVon > 0)
					{
						long tempVon;
						if (long.TryParse(sachkonto.DisplayNummer, out tempVon))
						{
							if (tempVon < this.settingsBilanz.ListeHue.KontoVon)
								continue;
						}
					}
					if (this.settingsBilanz.ListeHue.KontoBis > 0)
					{
						long tempBis;
						if (long.TryParse(sachkonto.DisplayNummer, out tempBis))
						{
							if (tempBis > this.settingsBilanz.ListeHue.KontoBis)
								continue;
						}
					}
					// Accounts missing from the loaded Sachkonten skip the class filter, and a
					// class converting to None always passes it.
					Sachkonto kontoDetail = this.DataManager.CheckLoadSachkonten(this.TableList.Mandant.Id, this.TableList.Stichtag).FindKontoById(sachkonto.Id);
					if (kontoDetail != null)
					{
						Kontenklassen kontenklasse = ConvertKontenklasse(this.DataManager.GetKontoKontenklasse(this.TableList, kontoDetail));
						if (kontenklasse != Kontenklassen.None && !this.settingsBilanz.ListeHue.ContaisKontenklasse(kontenklasse))
							continue;
					}

					konten.Add(sachkonto);
				}
				return konten;
			}
		}
	}
}
