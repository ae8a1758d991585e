/*
 * Filters the positions of a balance-sheet list report and picks the values and columns that the
 * list prints. Positions walks the position tree lazily. Each position is tested against the valid
 * areas, the moved-only setting, the condensation levels, the area flags and the visibility of its
 * accounts. Whatever the outcome, its subpositions still go through GetPrintablePositions and are
 * yielded after it. GetAllWertBases and GetAllPersWertBases choose the account and
 * personal-account values of a position, and GetColumns supplies columns from the first built
 * table, or from the report design while no table exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using static Vallalia.Rechnungswesen.GliederungCalculator;

namespace Vallalia.Rechnungswesen.Data
{
	public partial class ReportDataManager
	{
		/// <summary>
		/// Klasse zur Generierung von Listen-Spaltendaten
		/// </summary>
		public sealed partial class BilanzGlied : ExtendedDataManager
		{
			/// <summary>
			/// Signature for producing column/period pairs for a table column, given a dictionary
			/// of periods already checked per column.
			/// </summary>
			private delegate IEnumerable<KeyValuePair<Vallalia.Rechnungswesen.Design.ReportColumn, CalcZeitraum>> createTableColumns(ReportTable table, Vallalia.Rechnungswesen.Design.ReportColumn col, Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, CalcZeitraum> checkZeit);

			internal IEnumerable<IPositionwert> Positions(IEnumerable<IPositionwert> positions)
			{
				foreach (IPositionwert position in positions)
				{
					// The continue also skips the subposition loop at the end, so a Verbund
					// position drops out together with all its children.
					if (position.FromVerbund) continue;
					// A null or empty ValidBereiche list means no area restriction, and a null
					// Bereich is checked as the enum default.
					if (position.HasPosition && this.ValidBereiche != null && this.ValidBereiche.Count > 0 && !this.ValidBereiche.Contains(position.Bereich.GetValueOrDefault())) continue;
					if (this.settingsBilanz.ListeGlied.NurBewegtePositionen && !position.IsVisible) continue;
					// Level 0 positions always pass this check; deeper ones pass only if their
					// numbering is among the condensations of that position.
					if (this.settingsBilanz.ListeGlied.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.NoData && this.settingsBilanz.ListeGlied.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.OhneKontenausweis)
					{
						int level = this.GetEbene(position);
						GliederungNumerierung num = this.GetVerdichtungNumerierung(position);
						if (level != 0 && !this.GetVerdichtungen(position).Contains(num)) continue;
					}
					bool valid = true;
					// An area is dropped when its flag is missing from the Bereiche bitmask, e.g.
					// Bereiche = Aktiva|Passiva hides every Ertrag and Aufwand position.
					if (position.HasPosition && position.Bereich == GliederungBereich.Aktiva && (this.settingsBilanz.ListeGlied.Bereiche & (ReportSettingsBilanz.BilanzBereiche.Aktiva)) == ReportSettingsBilanz.BilanzBereiche.NoData)
						valid = false;
					else if (position.HasPosition && position.Bereich == GliederungBereich.Passiva && (this.settingsBilanz.ListeGlied.Bereiche & (ReportSettingsBilanz.BilanzBereiche.Passiva)) == ReportSettingsBilanz.BilanzBereiche.NoData)
						valid = false;
					else if (position.HasPosition && position.Bereich == GliederungBereich.Ertrag && (this.settingsBilanz.ListeGlied.Bereiche & (ReportSettingsBilanz.BilanzBereiche.Ertrag)) == ReportSettingsBilanz.BilanzBereiche.NoData)
						valid = false;
					else if (position.HasPosition && position.Bereich == GliederungBereich.Aufwand && (this.settingsBilanz.ListeGlied.Bereiche & (ReportSettingsBilanz.BilanzBereiche.Aufwand)) == ReportSettingsBilanz.BilanzBereiche.NoData)
						valid = false;
					else if (position.HasPosition && (position.Bereich == GliederungBereich.Gewinn || position.Bereich == GliederungBereich.Verlust))
					{
						// With Bereiche exactly Aktiva, Passiva or both, profit and loss positions
						// are hidden; once Ertrag or Aufwand is also selected they stay, provided
						// printing is not NoPrint.
						if (this.settingsBilanz.ListeGlied.SteuerlGew == ReportSettingsBilanz.BilanzPrintSteuerlGewinn.NoPrint)
							valid = false;
						else if (this.settingsBilanz.ListeGlied.Bereiche == (ReportSettingsBilanz.BilanzBereiche.Aktiva | ReportSettingsBilanz.BilanzBereiche.Passiva) || this.settingsBilanz.ListeGlied.Bereiche == ReportSettingsBilanz.BilanzBereiche.Aktiva || this.settingsBilanz.ListeGlied.Bereiche == ReportSettingsBilanz.BilanzBereiche.Passiva)
							valid = false;
					}
					if (valid && position.Konten.Count > 0)
					{
						bool allKontenHidden = false;
						bool isStatistikKontoBewegt = position.IsSummeStatistikKontenBewegt(this.zeitraeume.Values);
						bool isEbVortragKontoBewegt = position.IsSummeEbVortragKontenBewegt(this.zeitraeume.Values);
						// If both statistical and opening-balance sums moved in the periods, the
						// position stays regardless of account visibility.
						if (isStatistikKontoBewegt && isEbVortragKontoBewegt)
							allKontenHidden = false;
						else if (position.Konten.Count == 0)
							allKontenHidden = false;
						else
						{
							allKontenHidden = true;
							// An account counts only if it is visible and, when it is a
							// statistical or opening-balance account, the matching sum moved; e.g.
							// a position whose only visible account is statistical, with unmoved
							// statistical sums, is dropped.
							foreach (IPositionkontenwert konto in position.Konten)
								if ((isStatistikKontoBewegt || !konto.IsStatistikKonto) && (isEbVortragKontoBewegt || !konto.IsEbVortragKonto) && konto.IsVisible)
									allKontenHidden = false;
						}
						if (allKontenHidden) valid = false;
					}
					if (valid)
						yield return position;
					// Children are processed even when the parent was dropped, so a hidden parent
					// can still have printed subpositions.
					foreach (IPositionwert printableUnterposition in this.GetPrintablePositions(position.Positionen))
					{
						yield return printableUnterposition;
					}
				}
			}

			internal IEnumerable<IWertBase> GetAllWertBases(IPositionwert pw)
			{
				foreach (IPositionkontenwert konto in pw.Konten)
				{
					// Invisible accounts are still listed when the report is not limited to moved
					// positions and a chart of accounts exists, unless the account is a Sachkonto
					// without a number in that chart.
					if (konto.IsVisible)
						yield return konto;
					else if (!this.settingsBilanz.ListeGlied.NurBewegtePositionen && this.TableList.Wirtschaftsjahr.Kontenplan != null && !(konto.Konto is Sachkonto && string.IsNullOrEmpty(((Sachkonto)konto.Konto).GetKontonummer(this.TableList.Wirtschaftsjahr.Kontenplan.Nummer))))
						yield return konto;
				}
				// The capital shortfall value, when present and visible, always comes after the
				// account values.
				if (pw.Kapitalfehlbetrag != null && pw.Kapitalfehlbetrag.IsVisible) yield return pw.Kapitalfehlbetrag;
			}

			internal IEnumerable<IWertBase> GetAllPersWertBases(IPositionkontenwert pw)
			{
				foreach (IKontenPersKontoWert konto in pw.Personenkonten)
				{
					if (konto.IsVisible) yield return konto;
				}
			}

			private IEnumerable<Vallalia.Rechnungswesen.Design.ReportColumn> GetColumns(bool checkInnerTables)
			{
				// Only the first table's columns are used once tables exist, mapped back to their
				// design columns.
				if (this.TableList.Tables.Count == 0)
				{
					foreach (Vallalia.Rechnungswesen.Design.ReportColumn col in this.TableList.Report.Columns) yield return col; // (no tables yet, so no inner tables either)
				}
				else
				{
					foreach (ReportTableColumn tableCol in this.TableList.Tables[0].Columns)
						yield return tableCol.ReportColumn;
				}
			}
		}
	}
}
