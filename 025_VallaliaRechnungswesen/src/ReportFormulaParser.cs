/*
 * Replaces each brace-delimited token in a formula, either a column index such as {2} or a GUID
 * with or without hyphens, by the text getColumnValue returns for the matching report column. Both
 * overloads share one cached regex. The ReportBaseEx overload resolves only indexes, while the
 * ReportTable overload also matches a GUID against each table column's RuntimeGuid. Unresolved
 * tokens become "!Unbekannte Deklaration!", and exceptions during lookup become "!" plus the
 * exception type name, so one bad token does not abort the whole Replace.
 */
using System;
using System.Text.RegularExpressions;

using Vallalia.Common;


namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Funktion zum Parsen eines Formelinhalts
	/// </summary>
	public static class ReportFormulaParser
	{
		private const string groupMatchNr = "Nr";
		private static Regex regex;


		/// <summary>
		/// Parst die Formel.
		/// </summary>
		public static string ParseFormula(Design.ReportBaseEx report, string formel, Converter<Design.ReportColumn, string> getColumnValue)
		{
			if (report == null)
				throw new ArgumentNullException("report");
			if (string.IsNullOrEmpty(formel))
				throw new ArgumentException("Es wurde keine Formel angegeben.", nameof(formel));
			if (getColumnValue == null)
				throw new ArgumentNullException("getColumnValue");
			MatchEvaluator evaluator = delegate(Match match)
			{
				if (match.Success && match.Groups[groupMatchNr].Success)
				{
					try
					{
						// A GUID token or a number beyond int range fails TryParse and is reported
						// as unknown; e.g. {2} with three columns yields the value of Columns[2].
						if (int.TryParse(match.Groups[groupMatchNr].Value, out int nr) && nr >= 0 && nr < report.Columns.Count)
						{
							return getColumnValue(report.Columns[nr]) ?? string.Empty;
						}
						return "!Unbekannte Deklaration!";
					}
					catch (Exception ex)
					{
						return $"!{ex.GetType()}{Environment.NewLine}!";
					}
				}
				return match.Value;
			};
			return GetRegex().Replace(formel, evaluator);
		}


		/// <summary>
		/// Parst die Formel.
		/// </summary>
		public static string ParseFormula(Vallalia.Rechnungswesen.Data.ReportTable table, string formel, Converter<Vallalia.Rechnungswesen.Design.ReportColumn, string> getColumnValue)
		{
			if (table == null)
				throw new ArgumentNullException("table");
			if (string.IsNullOrEmpty(formel))
				throw new ArgumentException("Es wurde keine Formel angegeben.", nameof(formel));
			if (getColumnValue == null)
				throw new ArgumentNullException("getColumnValue");
			MatchEvaluator evaluator = delegate (Match match)
			{
				if (match.Success && match.Groups[groupMatchNr].Success)
				{
					try
					{
						// Digits beyond int range, such as a 32-digit GUID written without
						// hyphens, fail here and are then tried as a GUID.
						if (int.TryParse(match.Groups[groupMatchNr].Value, out int nr))
						{
							if (nr >= 0 && nr < table.ParentList.Report.Columns.Count)
							{
								return getColumnValue(table.ParentList.Report.Columns[nr]) ?? string.Empty;
							}
						} else
						{
							bool guidParsed = false;
							// The exception filter swallows only errors from constructing the
							// Guid; once guidParsed is true, exceptions from the column loop or
							// getColumnValue reach the outer catch and become "!<type>!".
							try
							{
								Guid guid = new Guid(match.Groups[groupMatchNr].Value);
								guidParsed = true;
								foreach(Data.ReportTableColumn column in table.Columns)
								{
									if(column.ReportColumn.RuntimeGuid == guid)
									{
										return getColumnValue(column.ReportColumn) ?? string.Empty;
									}
								}

							} catch (Exception) when (!guidParsed)
							{
								// no action
							}
						}
						return "!Unbekannte Deklaration!";
					}
					catch (Exception ex)
					{
						return $"!{ex.GetType()}{Environment.NewLine}!";
					}
				}
				return match.Value;
			};
			return GetRegex().Replace(formel, evaluator);
		}


		/// <summary>
		/// Built on the first call and kept in the static field; IgnoreCase accepts hex digits in
		/// either case.
		/// </summary>
		private static Regex GetRegex() => regex ?? (regex = new Regex($@"\{{(?'{groupMatchNr}'([0-9]+)|([A-F0-9]{{8}}-?[A-F0-9]{{4}}-?[A-F0-9]{{4}}-?[A-F0-9]{{4}}-?[A-F0-9]{{12}}))\}}", RegexOptions.IgnoreCase | RegexOptions.Compiled));

	}
}
