/*
 * Lists accounts with their balance values for the report columns of a balance. Calculate loads
 * account values for each column that has an account-value type and a time range, and classifies
 * each account by the sign of its saldo in the year columns. It then loads the accounts of the
 * chosen kind and hands the selected accounts and the per-column values to Assign. Along the way
 * it sums the values of zero-saldo accounts per column into saldoNullWerte.
 */
using System;
using System.Collections.Generic;
using SpreadsheetGear;
using Vallalia;
using DrariRia;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Kontenrahmen;

namespace Vallalia.Rechnungswesen.Data
{
	public partial class ReportDataManager : IDisposable
	{
		#region PublicClasses

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed partial class BilanzKto : ExtendedDataManager
		{
			#region Fields
			private Vallalia.Rechnungswesen.Design.ReportBilanz reportBilanz;
			private ReportSettingsBilanz settingsBilanz;
			/// <summary>
			/// Per report column, the summed values of the accounts whose saldo is zero; rebuilt on
			/// each Calculate.
			/// </summary>
			private readonly Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, BuchungBilanzKontenwert> saldoNullWerte;
			#endregion Fields

			internal BilanzKto(ReportDataManager dataManager, ReportTableList tableList, Vallalia.Rechnungswesen.Design.ReportBilanz reportBilanz, ReportSettingsBilanz settingsBilanz)
				: base(dataManager, tableList)
			{
				this.reportBilanz = reportBilanz;
				this.settingsBilanz = settingsBilanz;
				this.saldoNullWerte = new Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, BuchungBilanzKontenwert>();
			}

			#region Methods
			internal void Calculate()
			{
				this.saldoNullWerte.Clear();

				this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Kontenwerte werden geladen...", Vallalia.ComponentModel.StatusChangedEventArgs.DontChangeProgess));
				Dictionary<long, SaldoType> kontenIds = new Dictionary<long, SaldoType>();
				// Year columns keyed by RangeYear; only the first column of a year is kept.
				SortedDictionary<int, Dictionary<long, BuchungBilanzKontenwert>> mergedData = new SortedDictionary<int, Dictionary<long, BuchungBilanzKontenwert>>();
				Dictionary<ReportColumn, Dictionary<long, BuchungBilanzKontenwert>> wertDict = new Dictionary<ReportColumn, Dictionary<long, BuchungBilanzKontenwert>>();
				foreach (ReportColumn col in this.reportBilanz.Columns)
				{
					ReportDataManager.TimeRange timeRange;
					if (this.IsColumnKontoValue(col.Type) && this.DataManager.GetZeitraum(this.TableList, col, out timeRange))
					{
						Dictionary<long, BuchungBilanzKontenwert> data = this.DataManager.CheckLoadKontenwerte(this.TableList.Mandant.Id, settingsBilanz.WertHerkunft, timeRange);

						wertDict.Add(col, data);
						if (col.Time.Type == Vallalia.Rechnungswesen.Design.ReportTimeTypes.Year && !mergedData.ContainsKey(col.Time.RangeYear))
							mergedData.Add(col.Time.RangeYear, data);
					}
				}

				// Years are walked from the highest key down, and an account keeps the class from
				// the first year that admits it. Zero saldos are admitted only under key 0 with
				// Mit0Salden, since && binds before ||. Example: saldo 0 under key 1 and -50 under
				// key 0 gives Negativ.
				List<int> mergedKeys = new List<int>(mergedData.Keys);
				mergedKeys.Reverse();
				foreach (int key in mergedKeys)
				{
					Dictionary<long, BuchungBilanzKontenwert> data = mergedData[key];
					foreach (long kontoId in data.Keys)
					{
						decimal value = data[kontoId].Saldo;

						if (kontenIds.ContainsKey(kontoId))
							continue;

						if (key == 0 && settingsBilanz.ListeKto.Mit0Salden || value != 0m)
						{
							if (value == 0)
								kontenIds.Add(kontoId, SaldoType.Null);
							else if (value < 0)
								kontenIds.Add(kontoId, SaldoType.Negativ);
							else if (value > 0)
								kontenIds.Add(kontoId, SaldoType.Positiv);
						}
					}
				}

				// Without Mit0Salden and with no account having a non-zero saldo there is nothing
				// to show.
				if (!settingsBilanz.ListeKto.Mit0Salden && kontenIds.Count == 0)
					return;

				this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Konten werden geladen...", Vallalia.ComponentModel.StatusChangedEventArgs.DontChangeProgess));
				KontenTypen kontentyp = default(KontenTypen);

				// Both debtor variants map to Debitor and both creditor variants to Kreditor; any
				// other setting keeps the default KontenTypen value.
				switch (settingsBilanz.ListeKto.Kontentyp)
				{
					case ReportKontenTypenExtended.Sachkonten:
						kontentyp = KontenTypen.Sachkonto;
						break;
					case ReportKontenTypenExtended.Debitoren:
					case ReportKontenTypenExtended.KreditorischeDebitoren:
						kontentyp = KontenTypen.Debitor;
						break;
					case ReportKontenTypenExtended.Kreditoren:
					case ReportKontenTypenExtended.DebitorischeKreditoren:
						kontentyp = KontenTypen.Kreditor;
						break;
				}
				List<IKontoSimple> konten = this.DataManager.LoadKontenSorted(this.TableList, kontentyp);

				this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Werte werden aufbereitet...", Vallalia.ComponentModel.StatusChangedEventArgs.DontChangeProgess));
				List<IKontoSimple> konten2 = GetKonten(kontenIds, konten);
				if (konten2.Count == 0)
					return;

				List<IKontoSimple> nullList = konten.FindAll(delegate(IKontoSimple x) { return kontenIds.ContainsKey(x.Id) && kontenIds[x.Id] == SaldoType.Null; });

				// After the clear above, each column gets a fresh sum of EB, JvzHaben, JvzSoll,
				// UmbHaben and UmbSoll over the zero-saldo accounts; accounts without an entry in
				// that column are skipped.
				foreach (ReportColumn col in wertDict.Keys)
				{
					BuchungBilanzKontenwert sum;
					if (!this.saldoNullWerte.TryGetValue(col, out sum))
						this.saldoNullWerte.Add(col, sum = new BuchungBilanzKontenwert());

					foreach (IKontoSimple konto in nullList)
					{
						BuchungBilanzKontenwert bk;
						if (wertDict[col].TryGetValue(konto.Id, out bk))
						{
							sum.EB += bk.EB;
							sum.JvzHaben += bk.JvzHaben;
							sum.JvzSoll += bk.JvzSoll;
							sum.UmbHaben += bk.UmbHaben;
							sum.UmbSoll += bk.UmbSoll;
						}
					}
				}

				this.Assign(konten2, wertDict);
				this.DoRaster(false);
			}
			#endregion Methods
		}
		#endregion PublicClasses
	}
}
