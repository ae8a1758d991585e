/*
 * Works out the date ranges and account texts that report columns show, in several steps.
 * GetZeitraum turns a column's time settings into a from/to range. A due-period column is bounded
 * by its neighbouring due-period columns. A period column is placed relative to the table's
 * Stichtag and Wirtschaftsjahr, and can be shifted by whole years through FindZeitraum. The
 * account helpers find an account by id across the Sachkonten, then the Debitoren, then the
 * Kreditoren lists. They build its display number and name, scale its booked amounts, and derive
 * an account class from the number when the account itself carries none.
 */
using System;
using C1.C1Preview;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Helpers;
using Vallalia.Extensions;
using Vallalia.ApplicationBlocks.Data;
using Vallalia.Processes.Exceptions;
using Vallalia.BusinessObjects;
using DrariRia;
using Vallalia.Rechnungswesen;
using Vallalia.DALC;
using Vallalia.Beratung;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Buchen;

namespace Vallalia.Rechnungswesen.Data
{
	public partial class ReportDataManager : IDisposable, INotifyStatusChanged
	{
		/// <summary>
		/// Builds the Baustein for the table's Mandant, using the Stichtag as both dates, from the
		/// shared Pool.
		/// </summary>
		protected internal virtual void GetBausteinParser(ReportTableList tableList, out Beratung.Baustein baustein, out bool disposeOnFinish)
		{
			if (tableList == null)
			{
				throw new ArgumentNullException("tableList");
			}

			// This implementation always reports true; because the method is virtual, an override
			// can report otherwise.
			disposeOnFinish = true;

			baustein = Beratung.Baustein.GetBausteinPg<Beratung.Baustein>(
				null, Pool, tableList.Mandant, tableList.Stichtag, tableList.Stichtag, true, ReportManager.GetKuerzelColumnTitle(laufwerk));
		}

		#region Helpers

		/// <summary>
		/// Same as the private overload with no previous-year override, so the column's own
		/// BisStichtag setting decides the cut-off.
		/// </summary>
		protected bool GetZeitraum(ReportTableList tableList, ReportColumn column, out TimeRange timeRange)
		{
			return this.GetZeitraum(tableList, column, null, out timeRange);
		}

		/// <summary>
		/// Returns false with TimeRange.Empty when no range can be placed, so callers must check
		/// the result before using timeRange. A column that is neither a due-period nor a period
		/// column also gets false.
		/// </summary>
		private bool GetZeitraum(ReportTableList tableList, ReportColumn column, bool? vjBisStichtag, out TimeRange timeRange)
		{
			if (tableList == null)
			{
				throw new ArgumentNullException("tableList");
			}
			if (column == null)
			{
				throw new ArgumentNullException("column");
			}

			// Due-period columns are bounded by the next or previous day count among the report's
			// other columns, so the columns split the days after the Stichtag into back-to-back
			// bands.
			if (tableList.Report.IsFaelligkeitszeitraumColumn(column.Type))
			{
				// Faelligkeitszeitraum ab/bis

				if (column.Time.FaelligkeitszeitraumTageAb)
				{
					// Smallest day count among all other columns that is not below this column's
					// count. Unlike the "up to" branch below, this loop does not filter by column
					// type.
					int? minFolgeTage = null;
					foreach (ReportColumn c2 in tableList.Report.Columns)
						if (c2 != column && c2.Time.FaelligkeitszeitraumTage >= column.Time.FaelligkeitszeitraumTage)
							if (!minFolgeTage.HasValue || c2.Time.FaelligkeitszeitraumTage < minFolgeTage.Value)
								minFolgeTage = c2.Time.FaelligkeitszeitraumTage;

					// With no later column the band is open-ended. Example: Stichtag Jun 30 and 30
					// days gives Jul 31 up to DateTime.MaxValue.
					if (!minFolgeTage.HasValue)
					{
						timeRange = new TimeRange(tableList.Stichtag.AddDays(column.Time.FaelligkeitszeitraumTage + 1), DateTime.MaxValue);
						return true;
					}
					else if (minFolgeTage.Value > column.Time.FaelligkeitszeitraumTage)
					{
						// Example: Stichtag Jun 30, this column 30 days, next column 60 days gives
						// Jul 31 to Aug 29. An equal day count on another column skips both
						// branches, and the method returns false.
						timeRange = new TimeRange(
							tableList.Stichtag.AddDays(column.Time.FaelligkeitszeitraumTage + 1),
							tableList.Stichtag.AddDays(minFolgeTage.Value));
						return true;
					}
				}
				else
				{
					// Largest day count among other due-period columns that is not above this
					// column's count. It becomes the band's exclusive lower edge.
					int? maxVorherTage = null;
					foreach (ReportColumn rc in tableList.Report.Columns)
						if (rc != column && tableList.Report.IsFaelligkeitszeitraumColumn(rc.Type) && rc.Time.FaelligkeitszeitraumTage <= column.Time.FaelligkeitszeitraumTage)
							if (!maxVorherTage.HasValue || rc.Time.FaelligkeitszeitraumTage > maxVorherTage.Value)
								maxVorherTage = rc.Time.FaelligkeitszeitraumTage;

					// With no earlier column the band reaches back to DateTime.MinValue, so
					// everything due up to Stichtag plus the days falls in it.
					if (!maxVorherTage.HasValue)
					{
						timeRange = new TimeRange(DateTime.MinValue, tableList.Stichtag.AddDays(column.Time.FaelligkeitszeitraumTage));
						return true;
					}
					else if (maxVorherTage.Value < column.Time.FaelligkeitszeitraumTage)
					{
						// Example: previous column 30 days, this column 60 days, Stichtag Jun 30
						// gives Jul 31 to Aug 29.
						timeRange = new TimeRange(
							tableList.Stichtag.AddDays(maxVorherTage.Value + 1),
							tableList.Stichtag.AddDays(column.Time.FaelligkeitszeitraumTage));
						return true;
					}
				}


				// Reached when another column has the same day count, so two columns never share
				// one band.
				timeRange = TimeRange.Empty;
				return false;
			}
			else if (tableList.Report.IsZeitraumColumn(column.Type))
			{
				// Zeitraum
				ReportTime rt = column.Time;

				// endeRange can be moved into another year below. stichtag keeps the table's real
				// Stichtag for the comparisons.
				DateTime endeRange = tableList.Stichtag;

				DateTime stichtag = endeRange;

				// Starts from the current Wirtschaftsjahr; a nonzero RangeYear replaces it.
				TimeRange range = new TimeRange(tableList.Wirtschaftsjahr.Beginndatum, tableList.Wirtschaftsjahr.Endedatum);

				bool found = false;
				DateTime from = DateTime.MinValue;
				DateTime to = DateTime.MinValue;
				// vjEndeRange decides whether the range is cut off at the (possibly shifted) end
				// date. The override only applies to previous-year columns (RangeYear < 0).
				bool vjEndeRange = (!vjBisStichtag.HasValue || rt.RangeYear >= 0 ? rt.BisStichtag : vjBisStichtag.Value);
				// Without an override, only previous-year columns with BisStichtag set are aligned
				// to the Stichtag's month.
				bool vjStichtag = (!vjBisStichtag.HasValue ? (vjEndeRange && rt.RangeYear < 0) : vjBisStichtag.Value);

				if (rt.RangeYear != 0)
				{
					// Shifts the business-year range by RangeYear years; a range that cannot be
					// found yields no result.
					range = FindZeitraum(tableList.Mandant, range, rt.RangeYear);
					if (!range.IsValid)
					{
						timeRange = TimeRange.Empty;
						return false;
					}

					DateTime temp = range.Ende;

					if (vjStichtag)
					{
						// Walks back from the shifted year's end until the month equals the
						// Stichtag's month. The day may shrink along the way, for example Dec 31
						// becomes Nov 30 and then Oct 30.
						while (temp.Month != endeRange.Month && temp > range.Beginn)
						{
							temp = temp.AddMonths(-1);
						}
						// The shifted year does not contain the Stichtag's month, so no comparable
						// cut-off exists.
						if (temp.Month != endeRange.Month)
						{
							timeRange = TimeRange.Empty;
							return false;
						}
					}

					if (rt.RangeYear < 0)
					{
						Wirtschaftsjahr wj = tableList.Mandant.FindWirtschaftsjahr(temp);
						// Year-type columns not aligned to the Stichtag end at the end of the
						// shifted business year.
						if (wj != null && !vjStichtag && rt.Type != ReportTimeTypes.Month && rt.Type != ReportTimeTypes.Quarter)
						{
							endeRange = wj.Endedatum;
						}
						else if (stichtag.Day == DateTime.DaysInMonth(stichtag.Year, stichtag.Month))
						{
							// A month-end Stichtag maps to month end, for example Feb 29 2024 maps
							// to Feb 28 2023. Otherwise the Stichtag's day is kept when that month
							// is long enough.
							endeRange = new DateTime(temp.Year, temp.Month, DateTime.DaysInMonth(temp.Year, temp.Month));
						}
						else if (DateTime.DaysInMonth(temp.Year, temp.Month) > stichtag.Day)
						{
							endeRange = new DateTime(temp.Year, temp.Month, stichtag.Day);
						}
						else
						{
							endeRange = new DateTime(temp.Year, temp.Month, temp.Day);
						}
					}
					else
					{
						// For later years the end is either the month end or temp unchanged, which
						// here is the shifted range's end.
						if (stichtag.Day == DateTime.DaysInMonth(stichtag.Year, stichtag.Month))
						{
							endeRange = new DateTime(temp.Year, temp.Month, DateTime.DaysInMonth(temp.Year, temp.Month));
						}
						else
						{
							endeRange = new DateTime(temp.Year, temp.Month, temp.Day);
						}
					}
				}

				// Year columns cover the whole (possibly shifted) business year unless the cut-off
				// trims it.
				if (rt.Type == ReportTimeTypes.Year)
				{
					from = range.Beginn;
					to = range.Ende;
					found = true;
					if (vjEndeRange)
					{
						// A year that starts after the Stichtag is not reported at all.
						if (from <= stichtag)
						{
							// A month-end endeRange becomes the end date directly. With RangeYear
							// 0 this is the Stichtag itself, for example Jan 1 to Jun 30.
							if (endeRange.Day == DateTime.DaysInMonth(endeRange.Year, endeRange.Month))
							{
								to = new DateTime(endeRange.Year, endeRange.Month, DateTime.DaysInMonth(endeRange.Year, endeRange.Month));
							}
							else if (stichtag.Date == tableList.Wirtschaftsjahr.Endedatum.Date)
							{
								to = range.Ende;
							}
							else if (vjStichtag && to < tableList.Wirtschaftsjahr.Beginndatum)
							{
								// A previous year aligned to the Stichtag ends on the mapped
								// same-month date.
								if (endeRange.Day <= DateTime.DaysInMonth(endeRange.Year, endeRange.Month))
								{
									to = new DateTime(endeRange.Year, endeRange.Month, endeRange.Day);
								}
								else
								{
									to = new DateTime(endeRange.Year, endeRange.Month, DateTime.DaysInMonth(endeRange.Year, endeRange.Month));
								}
							}
							else
							{
								// Example: business year Jan 1 to Dec 31 2024 with Stichtag Jun 15
								// 2024 gives Jan 1 to Jun 15. Years outside the current business
								// year stay whole.
								if (from >= tableList.Wirtschaftsjahr.Beginndatum && to > stichtag && to <= tableList.Wirtschaftsjahr.Endedatum)
								{
									to = stichtag;
								}
							}
						}
						else
						{
							found = false;
						}
					}
				}
				else if (rt.Type == ReportTimeTypes.Quarter)
				{
					DateTime endeQuarter;

					// The quarter end is either counted in three-month steps from endeRange, or
					// taken as the last month of quarter RangeQuarter from the business-year
					// start.
					if (!rt.StartRangeFromBeginWj)
					{
						endeQuarter = endeRange.AddMonths(rt.RangeQuarter * 3);
					}
					else
					{
						// Example: business year starting Jan 1 and RangeQuarter 0 gives Apr 1,
						// then Mar 1, so March is the end month of the first quarter.
						endeQuarter = range.Beginn.AddMonths((rt.RangeQuarter + 1) * 3);
						endeQuarter = endeQuarter.AddMonths(-1);
					}

					Wirtschaftsjahr wj = tableList.Mandant.FindWirtschaftsjahr(endeQuarter);
					// A business-year end inside that month wins. Otherwise the day follows
					// endeRange: month end, or the same day if the month is long enough.
					if (wj != null && wj.Endedatum.Year == endeQuarter.Year && wj.Endedatum.Month == endeQuarter.Month)
					{
						endeQuarter = wj.Endedatum;
					}
					else if (endeRange.Day == DateTime.DaysInMonth(endeRange.Year, endeRange.Month))
					{
						endeQuarter = new DateTime(endeQuarter.Year, endeQuarter.Month, DateTime.DaysInMonth(endeQuarter.Year, endeQuarter.Month));
					}
					else if (DateTime.DaysInMonth(endeQuarter.Year, endeQuarter.Month) >= endeRange.Day)
					{
						endeQuarter = new DateTime(endeQuarter.Year, endeQuarter.Month, endeRange.Day);
					}

					// startYear is only used for month lengths inside the month loop below.
					int startYear = endeRange.Year;
					int startMonth = endeQuarter.AddMonths(-2).Month;
					int endeMonth = endeQuarter.Month;

					// With the cut-off on, a quarter ending after the Stichtag is shortened to its
					// last month that is complete by then.
					found = false;
					if (!vjEndeRange)
					{
						found = true;
					}
					else if (endeQuarter <= stichtag)
					{
						found = true;
					}
					else
					{
						// Pre-incremented so the first pass of the loop tests the quarter's own
						// last month.
						endeMonth++;

						do
						{
							endeMonth--;

							if (endeMonth <= 0)
							{
								break;
							}

							// A month counts if it lies before the Stichtag's month, or if it is
							// the Stichtag's month and the Stichtag is that month's last day.
							// Example: quarter Apr to Jun with Stichtag May 15 stops at April.
							if (endeMonth < endeRange.Month || endeRange.Day == DateTime.DaysInMonth(startYear, endeMonth) && endeMonth <= endeRange.Month)
							{
								found = true;
								break;
							}
						}
						while (!found && endeMonth > 0);
					}

					// If the shortened end falls before the quarter's first month, the quarter has
					// no complete month. The second test keeps quarters that span a year change,
					// such as Nov to Jan, from being rejected.
					if (endeMonth < startMonth && startMonth <= endeQuarter.Month)
					{
						found = false;
					}

					if (found)
					{
						// from is the business-year start when it lies in the first month,
						// otherwise the 1st of that month.
						DateTime startQuarter = endeQuarter.AddMonths(-2);
						Wirtschaftsjahr wjStart = tableList.Mandant.FindWirtschaftsjahr(new DateTime(startQuarter.Year, startMonth, DateTime.DaysInMonth(startQuarter.Year, startMonth)));
						from = (wjStart != null && wjStart.Beginndatum.Year == startQuarter.Year && wjStart.Beginndatum.Month == startMonth ? wjStart.Beginndatum : new DateTime(startQuarter.Year, startMonth, 1));

						// When the shortened end is the Stichtag's own month, the range stops
						// exactly at the Stichtag.
						if (vjEndeRange && endeQuarter.Year == stichtag.Year && endeMonth == stichtag.Month && stichtag.Day <= DateTime.DaysInMonth(endeQuarter.Year, endeMonth))
						{
							to = stichtag;
						}
						else
						{
							// Otherwise the range ends at a business-year end within that month,
							// or at the month's last day.
							Wirtschaftsjahr wjEnd = tableList.Mandant.FindWirtschaftsjahr(new DateTime(endeQuarter.Year, endeMonth, 1));
							to = (wjEnd != null && wjEnd.Endedatum.Year == endeQuarter.Year && wjEnd.Endedatum.Month == endeMonth ? wjEnd.Endedatum : new DateTime(endeQuarter.Year, endeMonth, DateTime.DaysInMonth(endeQuarter.Year, endeMonth)));
						}
					}
				}
				else if (rt.Type == ReportTimeTypes.Month)
				{
					DateTime endeMonth;
					// RangeMonth is a relative offset. A RangeMonthType other than None instead
					// selects a fixed calendar month by its numeric value.
					if (rt.RangeMonthType == ReportTimeMonths.None)
					{
						if (!rt.StartRangeFromBeginWj)
						{
							// The month-end check keeps month ends intact, for example Feb 28
							// becomes Jan 31 rather than Jan 28.
							endeMonth = endeRange.AddMonths(rt.RangeMonth);
							if (endeRange.Day == DateTime.DaysInMonth(endeRange.Year, endeRange.Month))
							{
								endeMonth = new DateTime(endeMonth.Year, endeMonth.Month, DateTime.DaysInMonth(endeMonth.Year, endeMonth.Month));
							}
						}
						else
						{
							// Counted from the business-year start; the day is then set by the
							// same rules as for quarters.
							endeMonth = range.Beginn.AddMonths(rt.RangeMonth);

							Wirtschaftsjahr wj = tableList.Mandant.FindWirtschaftsjahr(endeMonth);
							if (wj != null && wj.Endedatum.Year == endeMonth.Year && wj.Endedatum.Month == endeMonth.Month)
							{
								endeMonth = wj.Endedatum;
							}
							else if (endeRange.Day == DateTime.DaysInMonth(endeRange.Year, endeRange.Month))
							{
								endeMonth = new DateTime(endeMonth.Year, endeMonth.Month, DateTime.DaysInMonth(endeMonth.Year, endeMonth.Month));
							}
							else if (DateTime.DaysInMonth(endeMonth.Year, endeMonth.Month) >= endeRange.Day)
							{
								endeMonth = new DateTime(endeMonth.Year, endeMonth.Month, endeRange.Day);
							}
						}
					}
					else
					{
						// Moves endeRange to the chosen calendar month within the same year.
						// Example: Jun 30 with month value 3 gives Mar 30.
						endeMonth = endeRange.AddMonths(((int)rt.RangeMonthType) - endeRange.Month);
						// A month outside the range is moved into the range's end year or start
						// year when that lands inside. Example: business year Jul 2023 to Jun 2024
						// with month 9 gives Sep 2023.
						if (new DateTime(endeMonth.Year, endeMonth.Month, 1) < new DateTime(range.Beginn.Year, range.Beginn.Month, 1))
						{
							DateTime test = endeMonth.AddYears(range.Ende.Year - endeMonth.Year);
							if (new DateTime(test.Year, test.Month, 1) <= new DateTime(range.Ende.Year, range.Ende.Month, 1))
							{
								endeMonth = test;
							}
						}
						else if (new DateTime(endeMonth.Year, endeMonth.Month, 1) > new DateTime(range.Ende.Year, range.Ende.Month, 1))
						{
							DateTime test = endeMonth.AddYears(range.Beginn.Year - endeMonth.Year);
							if (new DateTime(test.Year, test.Month, 1) >= new DateTime(range.Beginn.Year, range.Beginn.Month, 1))
							{
								endeMonth = test;
							}
						}
						if (endeRange.Day == DateTime.DaysInMonth(endeRange.Year, endeRange.Month))
						{
							endeMonth = new DateTime(endeMonth.Year, endeMonth.Month, DateTime.DaysInMonth(endeMonth.Year, endeMonth.Month));
						}
					}

					// With the cut-off on, months ending after the Stichtag are dropped. They are
					// not shortened as quarters are.
					if (!vjEndeRange || endeMonth.Date <= tableList.Stichtag.Date)
					{
						Wirtschaftsjahr wj = tableList.Mandant.FindWirtschaftsjahr(endeMonth);
						// A business-year start or end inside the month replaces the 1st or the
						// end date, so a month never crosses a business-year boundary.
						from = (wj != null && wj.Beginndatum.Year == endeMonth.Year && wj.Beginndatum.Month == endeMonth.Month ? wj.Beginndatum : new DateTime(endeMonth.Year, endeMonth.Month, 1));
						to = (wj != null && wj.Endedatum.Year == endeMonth.Year && wj.Endedatum.Month == endeMonth.Month ? wj.Endedatum : endeMonth);

						found = true;
					}
				}

				// Times are dropped so comparisons and the resulting range use whole days only.
				from = from.Date;
				to = to.Date;

				// An inverted range counts as not found, and timeRange is returned as Empty.
				if (to < from)
				{
					found = false;
				}
				if (!found)
				{
					timeRange = TimeRange.Empty;
				}
				else
				{
					timeRange = new TimeRange(from, to);
				}
				return found;
			}

			timeRange = TimeRange.Empty;
			return false;
		}

		/// <summary>
		/// Returns null for ids of zero or below. Otherwise the lists are searched in order:
		/// Sachkonten, then Debitoren, then Kreditoren. The first match wins, so an id found in
		/// several lists resolves to the Sachkonto.
		/// </summary>
		protected IKontoSimple GetKonto(ReportTableList tableList, long kontoId)
		{
			if (tableList == null)
			{
				throw new ArgumentNullException("tableList");
			}
			if (kontoId <= 0)
			{
				return null;
			}

			// The lists are requested per Mandant id and Stichtag through the CheckLoad helpers.
			Sachkonto k = this.CheckLoadSachkonten(tableList.Mandant.Id, tableList.Stichtag).FindKontoById(kontoId);
			if (k != null)
			{
				// Falls back to Kontenplan number 0 when the Wirtschaftsjahr or its Kontenplan is
				// missing.
				return SachkontoSimple.CreateSimple(k, tableList.Wirtschaftsjahr?.Kontenplan?.Nummer ?? 0);
			}

			IKontoSimple deb = this.CheckLoadDebitoren(tableList.Mandant.Id, tableList.Stichtag).FindKontoById(kontoId);
			if (deb != null)
			{
				return deb;
			}

			// The Kreditoren lookup's result is returned as is, with no further fallback.
			return this.CheckLoadKreditoren(tableList.Mandant.Id, tableList.Stichtag).FindKontoById(kontoId);
		}

		protected string GetKontoNr(ReportTableList tableList, Konto konto)
		{
			return this.GetKontoNr(tableList, konto, false);
		}

		/// <summary>
		/// Debitor and Kreditor numbers are returned raw. A Sachkonto gets its Kontenplan-specific
		/// number, or its raw number in parentheses such as "(4711)". When
		/// sachkontoOnlyIfKontenplanHas is true the result can be an empty string.
		/// </summary>
		protected string GetKontoNr(ReportTableList tableList, Konto konto, bool sachkontoOnlyIfKontenplanHas)
		{
			if (tableList == null)
			{
				throw new ArgumentNullException("tableList");
			}
			if (konto == null)
			{
				throw new ArgumentNullException("konto");
			}

			// Any Konto that is not a Sachkonto is treated as a Debitor or Kreditor.
			Sachkonto sachkonto = konto as Sachkonto;
			if (sachkonto == null)
			{
				// Debitor, Kreditor
				return konto.Nummer;
			}

			// Alle Konten
			string nummer = string.Empty;
			if (tableList.Wirtschaftsjahr.Kontenplan != null)
			{
				// zunächst nur Kontenplan-spezifische Darstellung versuchen
				nummer = sachkonto.GetKontonummer(tableList.Wirtschaftsjahr.Kontenplan.Nummer);
			}

			// The bracketed raw number marks accounts that have no number in the current
			// Kontenplan.
			if (!sachkontoOnlyIfKontenplanHas && string.IsNullOrEmpty(nummer))
			{
				// dann mit Roh-Nummer versuchen
				nummer = "(" + konto.Nummer + ")";
			}

			return nummer;
		}

		/// <summary>
		/// Name order for an IntervallAnalyse with foreign names on: BezeichnungFremdJAB,
		/// BezeichnungFremd, BezeichnungJAB, BezeichnungFibu. Other report types use
		/// BezeichnungFremd (if foreign names are on), then BezeichnungFibu. Each step applies only
		/// if the previous one gave null or empty.
		/// </summary>
		protected string GetKontoBez(ReportTableList tableList, Konto konto)
		{
			if (tableList == null)
			{
				throw new ArgumentNullException("tableList");
			}
			if (konto == null)
			{
				throw new ArgumentNullException("konto");
			}

			string bez = string.Empty;

			if (tableList.Report.Type == ReportTypes.IntervallAnalyse)
			{
				if (tableList.Kontenfremdbezeichnung)
				{
					bez = konto.BezeichnungFremdJAB;
					if (string.IsNullOrEmpty(bez))
					{
						bez = konto.BezeichnungFremd;
					}
				}
				if (string.IsNullOrEmpty(bez))
				{
					bez = konto.BezeichnungJAB;
				}
			}

			// Gives other report types the foreign name; for an IntervallAnalyse this repeats the
			// earlier BezeichnungFremd check.
			if (tableList.Kontenfremdbezeichnung && string.IsNullOrEmpty(bez))
			{
				bez = konto.BezeichnungFremd;
			}
			if (string.IsNullOrEmpty(bez))
			{
				bez = konto.BezeichnungFibu;
			}

			return bez;
		}

		/// <summary>
		/// Uses the same order as the Konto overload, but only a SachkontoSimple has the foreign
		/// and JAB names. Any other IKontoSimple always returns BezeichnungFibu.
		/// </summary>
		protected string GetKontoBez(ReportTableList tableList, IKontoSimple konto)
		{
			if (tableList == null)
			{
				throw new ArgumentNullException("tableList");
			}
			if (konto == null)
			{
				throw new ArgumentNullException("konto");
			}

			string bez = string.Empty;

			if (tableList.Report.Type == ReportTypes.IntervallAnalyse)
			{
				if (konto is SachkontoSimple sachkonto)
				{
					if (tableList.Kontenfremdbezeichnung)
					{
						bez = sachkonto.BezeichnungFremdJAB;
						if (string.IsNullOrEmpty(bez))
						{
							bez = sachkonto.BezeichnungFremd;
						}
					}
					if (string.IsNullOrEmpty(bez))
					{
						bez = sachkonto.BezeichnungJAB;
					}
				}
			}

			if (tableList.Kontenfremdbezeichnung && string.IsNullOrEmpty(bez))
			{
				if (konto is SachkontoSimple sachkonto)
				{
					bez = sachkonto.BezeichnungFremd;
				}
			}
			if (string.IsNullOrEmpty(bez))
			{
				bez = konto.BezeichnungFibu;
			}

			return bez;
		}

		/// <summary>
		/// Supports seven column types; any other type returns false with both outputs null. Every
		/// supported value is divided by 1000 when inTEuro is set.
		/// </summary>
		protected bool GetKontoValue(BuchungBilanzKontenwert kontenwert, ReportColumnType col, bool inTEuro, out string valueDisplay, out object valueOriginal)
		{
			if (kontenwert == null)
			{
				throw new ArgumentNullException("kontenwert");
			}

			if (col == ReportColumnType.Eb)
			{
				// Example: EB 12345.67 with inTEuro gives 12.34567 as valueOriginal; valueDisplay
				// is that value formatted with toStringFormatN2.
				decimal eb = kontenwert.EB / (inTEuro ? 1000 : 1);
				valueDisplay = eb.ToString(toStringFormatN2);
				valueOriginal = eb;
				return true;
			}
			else if (col == ReportColumnType.JvzSoll)
			{
				decimal soll = kontenwert.JvzSoll / (inTEuro ? 1000 : 1);
				valueDisplay = soll.ToString(toStringFormatN2);
				valueOriginal = soll;
				return true;
			}
			else if (col == ReportColumnType.UmbSoll)
			{
				decimal soll = kontenwert.UmbSoll / (inTEuro ? 1000 : 1);
				valueDisplay = soll.ToString(toStringFormatN2);
				valueOriginal = soll;
				return true;
			}
			else if (col == ReportColumnType.JvzHaben)
			{
				decimal haben = kontenwert.JvzHaben / (inTEuro ? 1000 : 1);
				valueDisplay = haben.ToString(toStringFormatN2);
				valueOriginal = haben;
				return true;
			}
			else if (col == ReportColumnType.UmbHaben)
			{
				decimal haben = kontenwert.UmbHaben / (inTEuro ? 1000 : 1);
				valueDisplay = haben.ToString(toStringFormatN2);
				valueOriginal = haben;
				return true;
			}
			else if (col == ReportColumnType.Saldo)
			{
				decimal saldo = kontenwert.Saldo / (inTEuro ? 1000 : 1);
				valueDisplay = saldo.ToString(toStringFormatN2);
				valueOriginal = saldo;
				return true;
			}
			else if (col == ReportColumnType.UmbSaldo)
			{
				// Computed from the two Umb amounts, not read from a stored field like Saldo.
				decimal saldo = (kontenwert.UmbSoll - kontenwert.UmbHaben) / (inTEuro ? 1000 : 1);
				valueDisplay = saldo.ToString(toStringFormatN2);
				valueOriginal = saldo;
				return true;
			}

			valueDisplay = null;
			valueOriginal = null;
			return false;
		}

		/// <summary>
		/// Returns -1 when there is no Kontenplan, when the Kontenplan is of type Bilanz, or when
		/// no class can be found.
		/// </summary>
		protected long GetKontoKontenklasse(ReportTableList tableList, Sachkonto konto)
		{
			if (tableList == null)
			{
				throw new ArgumentNullException("tableList");
			}
			if (konto == null)
			{
				throw new ArgumentNullException("konto");
			}

			if (tableList.Wirtschaftsjahr.Kontenplan == null || tableList.Wirtschaftsjahr.Kontenplan.Typ == KontenplanTypen.Bilanz)
			{
				return -1;
			}

			// A class stored on the account takes precedence over deriving one from the number.
			int kkl = ConvertKontenklasse(konto.Kontenklasse);
			if (kkl != -1)
			{
				return kkl;
			}

			long nr;
			// Parses the number as displayed, so a bracketed fallback such as "(4711)" fails to
			// parse and yields -1.
			if (!long.TryParse(this.GetKontoNr(tableList, konto), out nr))
			{
				return -1;
			}

			short stellen = tableList.Wirtschaftsjahr.Kontenplan.Stellen;
			// The class is the number's leading digit at the Kontenplan's digit count. Example:
			// Stellen 4 gives divisor 1000, so 4711 gives 4; a shorter number such as 471 gives 0.
			decimal divisor = (decimal)Math.Pow(10, stellen) / 10;
			return (long)((decimal)nr / divisor);
		}

		#endregion
	}
}
