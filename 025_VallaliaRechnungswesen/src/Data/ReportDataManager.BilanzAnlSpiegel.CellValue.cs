/*
 * Builds the cells of one row of the fixed-asset schedule for a single value object: amount
 * columns, the indented label, formula results, the deviation marker and fixed texts. SetCellValue
 * picks each column's content by its type. Amounts come from GetCalcValue, which sums account
 * values over the column's periods from zeitraeume, or from GetCalcValueAfa, which reads
 * depreciation bookings for the first period. Summable amounts are also collected per row in
 * uebertrag for carry-over totals. Label indentation is computed by GetEbeneWidth, cached in
 * positionEbeneWidths, and laid out by SetCellBezeichnung as a two-column inner table.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;

using static Vallalia.Rechnungswesen.GliederungCalculator;

using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Conversion;
using Vallalia.LoginContexts;
using DrariRia;
using Vallalia.Security.Authorization;

using Vallalia.Languages;
using Vallalia.BusinessObjects;

namespace Vallalia.Rechnungswesen.Data
{
  /// <summary>
  /// DataManager für Abschlussdaten.
  /// </summary>
  public partial class ReportDataManager : IDisposable, INotifyStatusChanged   // Datamanager je Report
  {
    public sealed partial class BilanzAnlSpiegel : ExtendedDataManager
    {

      #region "Functions"


      /// <summary>
      /// Fills every column cell of row from gw. It first works out whether the row takes part in
      /// summing, then handles each column by its type. Cells left without a value are set to an
      /// empty string, except the deviation-marker cell, which is only written when it gets "*".
      /// The summing flags decide both carry-over accumulation and the bottom border drawn under
      /// the last of several child rows.
      /// </summary>
      private void SetCellValue(ReportTableRow row, WertBase gw)
      {
        var table = row.Table;
        var pkw = gw as Positionkontenwert;
        var kapitalfehlbetrag = gw as Kapitalfehlbetrag;
        var kontenwgwert = gw as KontenWgWert;

        // Account lines, capital-deficit lines and asset lines (Positionkontenwert,
        // Kapitalfehlbetrag, KontenWgWert) start as summing rows; plain positions are decided
        // below.
        bool inPositionSum = pkw != null || kapitalfehlbetrag != null || kontenwgwert != null;
        // Nur während SummenPositionen-Bildung kalkulierte Summenwerte:
        bool positionWithCalcValue = false;

        // A position that GetPositionSum marks as summed gets calculated values. It still counts
        // as a summing row only if it has no printable sub-positions; the loop just tests for a
        // first element and drops the flag.
        if (gw is Positionwert && GetPositionSum((Positionwert)gw))
        {
          inPositionSum = true;
          positionWithCalcValue = true;
          foreach (var col in GetPrintablePositions(((Positionwert)gw).Positionen))
          {
            inPositionSum = false;
            break;
          }
        }
        // Creates the per-row carry-over table lazily, so later column branches can index
        // uebertrag[row] whenever inPositionSum is true.
        if (inPositionSum && !uebertrag.ContainsKey(row))
          uebertrag.Add(row, new Dictionary<Design.ReportColumn, List<decimal>>());

        bool hasWgGSP = false;
        // With asset detail enabled, an account that owns printable assets is not itself a summing
        // row, because its assets follow as their own lines.
        if (settingsBilanz.ListeAnlSpiegel.MitWirtschaftsguetern && pkw != null && pkw.Wirtschaftsgueter.Count > 0)
        {
          // Counts printable assets but stops once a second one is seen; exactly one sets
          // hasWgGSP, which blanks this account's amount and formula cells, while two or more
          // leave them filled. Example: assets A and B give cntWg 2, so hasWgGSP is false.
          int cntWg = 0;
          foreach (var col in GetPrintableWirtschaftsgueter(pkw))
          {
            inPositionSum = false;
            cntWg++;
            if (cntWg > 1) break;
          }
          hasWgGSP = cntWg == 1;
        }

        foreach (var column in row.Table.Columns)
        {
          // Saldo, Eb and every type listed in IsWgKontoCalcValue land here.
          if (IsColumnCalcValue(column.ReportColumn))
          {
            var cell = table.GetCell(row, column);

            if (hasWgGSP)
            {
              cell.Value = string.Empty;
              continue;
            }

            // These two combined column types show two amounts stacked in one cell.
            // AfaZugangFkZinsen pairs Zugang with AfaFkZinsen, and AfaLfdDavonAufZugaenge pairs
            // the current depreciation total with the share on additions.
            KeyValuePair<Design.ReportColumnType, Design.ReportColumnType>? twoColumns = null;
            if (column.ReportColumn.Type == Design.ReportColumnType.AfaZugangFkZinsen)
              twoColumns = new KeyValuePair<Design.ReportColumnType, Design.ReportColumnType>(
                    Design.ReportColumnType.Zugang, Design.ReportColumnType.AfaFkZinsen);
            else if (column.ReportColumn.Type == Design.ReportColumnType.AfaLfdDavonAufZugaenge)
              twoColumns = new KeyValuePair<Design.ReportColumnType, Design.ReportColumnType>(
                    Design.ReportColumnType.AfaLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug, Design.ReportColumnType.AfaLfdZugaenge);

            if (twoColumns.HasValue)
            {
              List<CalcZeitraum> czs;
              // The pair is read with the periods of the combined column itself. A column without
              // configured periods stays empty.
              if (!zeitraeume.TryGetValue(column.ReportColumn, out czs))
              {
                cell.Value = string.Empty;
                continue;
              }
              string value1, value2;
              // Both values must be present; if either lookup fails, the whole cell is blank
              // rather than showing one half.
              if (!GetCalcValue(czs, gw, twoColumns.Value.Key, TableList.InTEuro, positionWithCalcValue, out value1, out _)
                    || !GetCalcValue(czs, gw, twoColumns.Value.Value, TableList.InTEuro, positionWithCalcValue, out value2, out _))
              {
                cell.Value = string.Empty;
              }
              else
              {
                // The upper value goes on the first line and the lower on the second.
                cell.Value = DataManager.CheckCuttingText(cell, value1 + Environment.NewLine + value2);
                if (IsUebtragColumn(column.ReportColumn) && inPositionSum)
                {
                  // Each half is parsed separately, so the carry-over list for a combined column
                  // holds two decimals, one per half. A text that does not parse counts as 0.
                  decimal.TryParse(value1, out decimal val1);
                  decimal.TryParse(value2, out decimal val2);
                  var vals = new List<decimal> { val1, val2 };
                  // The first contribution for this row and column is stored as is; further ones
                  // go to SumListValues together with the existing list.
                  if (!uebertrag[row].TryGetValue(column.ReportColumn, out List<decimal> vals2))
                    uebertrag[row].Add(column.ReportColumn, vals);
                  else
                    SumListValues(vals2, vals);

                  // A bottom border closes the block under the last of several sibling rows, where
                  // the child index equals childs - 1.
                  if (GetAsChildInfo(gw, out int child, out int childs) && childs > 1 && child == childs - 1)
                    cell.BorderBottom = 1;
                }
              }
            }
            else
            {
              // Single-value amount column: looks up the periods for the column and computes the
              // amount in one step.
              if (!GetCalcValue(gw, column.ReportColumn, TableList.InTEuro, positionWithCalcValue, out string value, out _))
              {
                cell.Value = string.Empty;
              }
              else
              {
                cell.Value = DataManager.CheckCuttingText(cell, value);
                // Same carry-over handling as the combined columns, here with a one-element list.
                if (IsUebtragColumn(column.ReportColumn) && inPositionSum)
                {
                  decimal value2;
                  decimal.TryParse(value, out value2);
                  var vals = new List<decimal> { value2 };
                  if (!uebertrag[row].TryGetValue(column.ReportColumn, out List<decimal> vals2))
                    uebertrag[row].Add(column.ReportColumn, vals);
                  else
                    SumListValues(vals2, vals);

                  if (GetAsChildInfo(gw, out int child, out int childs) && childs > 1 && child == childs - 1)
                    cell.BorderBottom = 1;
                }
              }
            }
          }
          else if (column.ReportColumn.Type == Design.ReportColumnType.Bezeichnung2)
          {
            // Non-position rows take their indentation from the position that holds them, so
            // account lines line up under their position's label.
            var pw = (gw as Positionwert) ?? gw.WerteListe.FindPositionswert(gw.Position);
            uint nrColumnWidth = GetEbeneWidth(pw);

            // Position rows use the position's own font style and, unless indentation is turned
            // off, show their numbering in front of the label.
            if (gw is Positionwert pwProp)
            {
              var cell = table.GetCell(row, column);
              cell.FontStyle = pwProp.Position.CurrentDaten.FontStyle;

              var nr = string.Empty;
              if (!settingsBilanz.ListeAnlSpiegel.BezeichnungOhneEinrueckung && pwProp.NumerierungAnzeigen && !string.IsNullOrEmpty(pwProp.Numerierung))
                nr = pwProp.Numerierung + " ";
              var bez = gw.Bezeichnung;

              SetCellBezeichnung(cell, nr, bez, true, nrColumnWidth);
            }
            else
            {

              // With account numbers enabled, account-type rows get a number column wide enough
              // for the widest account number of the parent position.
              if (settingsBilanz.ListeAnlSpiegel.MitKontonummer)
              {
                if (pkw != null || kapitalfehlbetrag != null || kontenwgwert != null)
                {
                  var cell = table.GetCell(row, column);
                  // Userdata carries the account or asset object on the cell, and
                  // SetCellBezeichnung copies it onto the inner cells.
                  if (pkw != null && pkw.Konto != null)
                    cell.Userdata = pkw.Konto;
                  else if (kontenwgwert != null && kontenwgwert.AfaWg != null)
                    cell.Userdata = kontenwgwert.AfaWg;

                  string nr = gw.Numerierung + " ";
                  // Accounts use the account label from DataManager.GetKontoBez; other values keep
                  // their own Bezeichnung.
                  var bez = pkw?.Konto != null ? DataManager.GetKontoBez(TableList, pkw.Konto) : gw.Bezeichnung;
                  // An account belonging to another client gets that client's number appended, for
                  // example "Kasse - M: 12" if client 12 is loaded; when CheckLoadMandant returns
                  // null, nothing is appended.
                  if (pkw != null && pkw.Konto != null && pkw.Konto.MandantId != TableList.Mandant.Id)
                  {
                    Mandant mandant = DataManager.CheckLoadMandant(pkw.Konto.MandantId);
                    if (mandant != null) bez += " - M: " + mandant.Nummer;
                  }

                  // Total number width is the position indentation plus the widest account number,
                  // measured with the cell's font. Asset lines get 10 more so they sit inside
                  // their account. One more unit is added on top.
                  uint nrWidth = nrColumnWidth;
                  uint kontoNrsWidth = 0;
                  foreach (var kto in GetPrintableKonten(pw))
                  {
                    uint width = (uint)DataManager.GetTextWidth(kto.Numerierung + " ", cell.FontName, cell.FontSize, cell.FontStyle);
                    if (width > kontoNrsWidth) kontoNrsWidth = width;
                  }
                  if (kontenwgwert != null) kontoNrsWidth += (uint)10;
                  SetCellBezeichnung(cell, nr, bez, true, nrWidth + kontoNrsWidth + 1);
                }
                else
                {
                  // Values that are none of the three account types get no number prefix and are
                  // indented like their position.
                  var cell = table.GetCell(row, column);
                  if (pkw != null && pkw.Konto != null)
                    cell.Userdata = pkw.Konto;
                  else if (kontenwgwert != null && kontenwgwert.AfaWg != null)
                    cell.Userdata = kontenwgwert.AfaWg;
                  var bez = pkw?.Konto != null ? DataManager.GetKontoBez(TableList, pkw.Konto) : gw.Bezeichnung;
                  if (pkw != null && pkw.Konto != null && pkw.Konto.MandantId != TableList.Mandant.Id)
                  {
                    Mandant mandant = DataManager.CheckLoadMandant(pkw.Konto.MandantId);
                    if (mandant != null) bez += " - M: " + mandant.Nummer;
                  }

                  /* Inneneinrückung für WG Label */
                  if (kontenwgwert != null)
                    SetCellBezeichnung(cell, " ", bez, false, nrColumnWidth + 5);
                  else
                    SetCellBezeichnung(cell, string.Empty, bez, false, nrColumnWidth);
                }
              }
              else
              {
                // Without account numbers, labels are indented by the position width. Asset rows
                // get a single-space prefix and 5 extra units so they appear inside their account.
                var cell = table.GetCell(row, column);
                if (pkw != null && pkw.Konto != null)
                  cell.Userdata = pkw.Konto;
                else if (kontenwgwert != null && kontenwgwert.AfaWg != null)
                  cell.Userdata = kontenwgwert.AfaWg;
                var bez = pkw?.Konto != null ? DataManager.GetKontoBez(TableList, pkw.Konto) : gw.Bezeichnung;
                if (pkw != null && pkw.Konto != null && pkw.Konto.MandantId != TableList.Mandant.Id)
                {
                  Mandant mandant = DataManager.CheckLoadMandant(pkw.Konto.MandantId);
                  if (mandant != null) bez += " - M: " + mandant.Nummer;
                }

                if (kontenwgwert != null)
                  SetCellBezeichnung(cell, " ", bez, false, nrColumnWidth + 5);
                else
                  SetCellBezeichnung(cell, string.Empty, bez, false, nrColumnWidth);
              }
            }
          }
          else if (column.ReportColumn.Type == Design.ReportColumnType.Calculation)
          {
            var cell = table.GetCell(row, column);

            // A single printable asset takes over this account's figures, so formula cells stay
            // empty here just as the amount cells do.
            if (hasWgGSP)
            {
              cell.Value = string.Empty;
              continue;
            }

            // Formula evaluates the column's formula against the other columns of this table for
            // gw.
            if (!Formula(table, column, TableList.InTEuro, gw, out string value, out _))
            {
              cell.Value = string.Empty;
            }
            else
            {
              cell.Value = DataManager.CheckCuttingText(cell, value);
              // Formula results join the carry-over only when the formula allows summing, as
              // IsUebtragColumn decides.
              if (IsUebtragColumn(column.ReportColumn) && inPositionSum)
              {
                decimal value2;
                decimal.TryParse(value, out value2);
                var vals = new List<decimal> { value2 };
                if (!uebertrag[row].TryGetValue(column.ReportColumn, out List<decimal> vals2))
                  uebertrag[row].Add(column.ReportColumn, vals);
                else
                  SumListValues(vals2, vals);

                if (GetAsChildInfo(gw, out int child, out int childs) && childs > 1 && child == childs - 1)
                  cell.BorderBottom = 1;
              }
            }
          }
          else if (column.ReportColumn.Type == Design.ReportColumnType.AfaKzAbwWerte)
          {
            // The deviation marker is not computed for lists of type AvailableOkto.
            if (gw.WerteListe.ListenTyp != GliederungswerteListenTypen.AvailableOkto)
            {
              var konten = new List<Positionkontenwert>();
              // An account line checks itself. A summed position with summing enabled checks the
              // printable accounts of itself and of its flat sub-positions.
              if (pkw != null)
              {
                konten.Add(pkw);
              }
              else if (gw is Positionwert posWert && positionWithCalcValue && inPositionSum)
              {
                // (only the account values; personal-account lines carry no book value of their own)
                konten.AddRange(System.Linq.Enumerable.OfType<Positionkontenwert>(GetPrintableKonten(posWert)));
                foreach (var posw in posWert.GetFlatPositions())
                  konten.AddRange(System.Linq.Enumerable.OfType<Positionkontenwert>(GetPrintableKonten(posw)));
              }
              // Nothing is marked when there are no accounts to check or the column has no
              // periods.
              if (konten.Count > 0 && zeitraeume.TryGetValue(column.ReportColumn, out List<CalcZeitraum> czs) && czs.Count > 0)
              {
                var isAbweich = false;
                foreach (var kont in konten)
                {
                  // Compares the booked balance over all periods with the AfaLBRBW value of the
                  // first period, both in full currency units (inTEuro false). If either lookup
                  // fails for an account, that account does not count as deviating.
                  if (GetCalcValue(czs, kont, Design.ReportColumnType.Saldo, false, positionWithCalcValue, out string saldoStr, out _) &&
                      GetCalcValueAfa(czs[0], Design.ReportColumnType.AfaLBRBW, false, kont, out string lbrbwStr, out _))
                  {
                    decimal saldo, lbrbw;
                    if (decimal.TryParse(saldoStr, out saldo) &&
                        decimal.TryParse(lbrbwStr, out lbrbw) &&
                        saldo != lbrbw) isAbweich = true;
                  }
                  // One differing account is enough, so the search stops at the first deviation.
                  if (isAbweich) break;
                }
                // The shared flag existsAbwBilanzwerte records that at least one row showed the
                // marker.
                if (isAbweich)
                {
                  existsAbwBilanzwerte = true;
                  table.GetCell(row, column).Value = "*";
                }
              }
            }
          }
          else if (column.ReportColumn.Type == Design.ReportColumnType.FixText)
          {
            var cell = table.GetCell(row, column);
            /* Text ist darstellbar, wenn:
             * nicht DisplayLikeValueColumn
             * oder summiert
             * oder die Line druckt Werte
             * */
            if (!column.ReportColumn.FixText.DisplayLikeValueColumn ||
                positionWithCalcValue || inPositionSum ||
                (gw is Positionwert && ((Positionwert)gw).CanDisplayValue))
            {
              if (!string.IsNullOrEmpty(column.ReportColumn.FixText.GetText(TableList.LanguageCulture)))
                cell.Value = DataManager.CheckCuttingText(cell, column.ReportColumn.FixText.GetText(TableList.LanguageCulture));
            }

            // Value-like fixed texts follow the same last-child border rule as amount cells, so
            // the closing line runs through the whole row.
            if (column.ReportColumn.FixText.DisplayLikeValueColumn && inPositionSum &&
                GetAsChildInfo(gw, out int child, out int childs) && childs > 1 && child == childs - 1)
              cell.BorderBottom = 1;
          }
        }
      }
      /// <summary>
      /// Writes a label into outerCell, optionally with a number in front. With no width and no
      /// number, the text is set directly and false is returned. Otherwise an inner table with a
      /// fixed-width, right-aligned number column and a page-expanding text column is built, and
      /// true is returned. checkCutting routes the label through DataManager.CheckCuttingText,
      /// which is applied to the label and never to the number.
      /// </summary>
      private bool SetCellBezeichnung(ReportTableCell outerCell, string nr, string bez, bool checkCutting, uint nrWidth)
      {
        if (nrWidth == 0 && string.IsNullOrEmpty(nr))
        {
          outerCell.Value = checkCutting ? DataManager.CheckCuttingText(outerCell, bez) : bez;
          return false;
        }
        else
        {
          // The inner table starts with no columns and no header rows, so the one data row added
          // below is the only row.
          outerCell.InnerTable = new ReportTable(outerCell);
          outerCell.InnerTable.ClearColumns();
          outerCell.InnerTable.RemoveRows(outerCell.InnerTable.RowHeaders);

          var row = outerCell.InnerTable.AddRowEmpty();
          var nrColumn = outerCell.InnerTable.InsertColumn(0);
          nrColumn.Assign(outerCell.Column);
          nrColumn.ExpandWidth = ReportExpands.None;
          // Fixing the width and disabling expansion keeps numbers at the same indent level
          // aligned across rows.
          nrColumn.Width = nrWidth;
          nrColumn.AlignmentHorz = ReportAlignmentHorz.Right;
          var textColumn = outerCell.InnerTable.InsertColumn(1);
          textColumn.Assign(outerCell.Column);
          // The text column starts at width 5 and expands to the page.
          // AutoSizeExpandablePageColumns then sizes it after both columns exist, before any
          // values are written.
          textColumn.ExpandWidth = ReportExpands.Page;
          textColumn.Width = 5;

          var nrCell = outerCell.InnerTable.GetCell(row, nrColumn);
          // Both inner cells take the outer cell's formatting via Assign; the flags differ only in
          // the last argument.
          nrCell.Assign(outerCell, true, false);
          var coCell = outerCell.InnerTable.GetCell(row, textColumn);
          coCell.Assign(outerCell, true, true);

          outerCell.InnerTable.AutoSizeExpandablePageColumns();

          // Concatenating with "" turns a null argument into an empty string before the values are
          // assigned.
          nr = "" + nr;
          bez = "" + bez;

          nrCell.Value = nr;
          // Userdata is copied only onto inner cells that show text.
          if (!string.IsNullOrEmpty(nr)) nrCell.Userdata = outerCell.Userdata;
          coCell.Value = checkCutting ? DataManager.CheckCuttingText(coCell, bez) : bez;
          if (!string.IsNullOrEmpty(bez)) coCell.Userdata = outerCell.Userdata;
          return true;
        }
      }

      /// <summary>
      /// Bestimmung des Calculator-Wertes für Spalte.
      /// </summary>
      /// <param name="wert">Der Wert, der zur Bestimmung verwendet werden soll.</param>
      /// <param name="col">Die Spalte, die manipuliert werden soll.</param>
      /// <param name="valueDisplay">Der Text, der in under gegebenen Spalte gesetzt werden soll.</param>
      /// <param name="valueOriginal">Der Wert in der gegeben Spalte. Verwendbar für Übertrag oder Summen.</param>
      /// <returns>Gesetzt wurde ein nicht-Null-Wert.</returns>
      private bool GetCalcValue(WertBase wert, Design.ReportColumn col, bool inTEuro, bool oberpositionSummieren, out string valueDisplay, out object valueOriginal)
      {
        if (wert == null) throw new ArgumentNullException("wert");
        if (col == null) throw new ArgumentNullException("col");

        // The periods are configured per report column. A column without an entry yields no value.
        List<CalcZeitraum> czs;
        if (!zeitraeume.TryGetValue(col, out czs))
        {
          valueDisplay = null;
          valueOriginal = null;
          return false;
        }

        return GetCalcValue(czs, wert, col.Type, inTEuro, oberpositionSummieren, out valueDisplay, out valueOriginal);
      }
      /// <summary>
      /// Computes an amount for wert over the periods czs. It returns false when there are no
      /// periods, and when the value cannot be shown unless it is a position being summed as a
      /// parent. On success the display text is the amount formatted with "N2", and the original is
      /// the decimal.
      /// </summary>
      private bool GetCalcValue(List<CalcZeitraum> czs, WertBase wert, Design.ReportColumnType col, bool inTEuro, bool oberpositionSummieren, out string valueDisplay, out object valueOriginal)
      {
        if (wert == null) throw new ArgumentNullException("wert");

        // A non-displayable value may still be computed when oberpositionSummieren asks for a
        // parent-position sum.
        if (czs.Count == 0 || (!wert.CanDisplayValue && !oberpositionSummieren))
        {
          valueDisplay = null;
          valueOriginal = null;
          return false;
        }

        // Only positions can be summed as parents; a non-displayable account or other value gives
        // no result.
        if (!wert.CanDisplayValue && oberpositionSummieren && !(wert is Positionwert))
        {
          valueDisplay = null;
          valueOriginal = null;
          return false;
        }

        decimal value = 0;
        // Depreciation-type columns read the booking of the first period only. A failed lookup
        // leaves value at 0 and still returns "0.00"-style text. inTEuro is handled inside
        // GetCalcValueAfa.
        if (IsWgKontoCalcValue(col))
        {
          string retValue;
          object retValueOrg;
          if (GetCalcValueAfa(czs[0], col, inTEuro, wert, out retValue, out retValueOrg))
          {
            if (retValueOrg is decimal)
              value = (decimal)retValueOrg;
            else
              decimal.TryParse(retValue, out value);
          }
        }
        else
        {
          value = 0;
          // Other columns (Saldo, Eb) add up across all periods. Example: two periods with 1500
          // and 2500 give 4000; with inTEuro this becomes 4, shown with two decimals.
          foreach (var cz in czs)
          {
            if (wert is Positionwert)
            {
              var positionen = new List<Positionwert>();
              positionen.Add((Positionwert)wert);

              // For a parent-position sum, the printable sub-positions' accounts are added to the
              // position's own accounts.
              if (!wert.CanDisplayValue && oberpositionSummieren)
                positionen.AddRange(GetPrintablePositions(((Positionwert)wert).Positionen, false));

              foreach (var posw in positionen)
              {
                //* PositionsZwischenSumme
                foreach (var kw in GetPrintableKonten(posw))
                  value += kw.GetWert(cz);
              }
            }
            else
            {
              value += wert.GetWert(cz);
            }
          }
          // Thousand-unit output divides after summing, so the rounding to two decimals happens
          // once on the final total.
          if (inTEuro) value = value / 1000;
        }

        valueDisplay = value.ToString("N2");
        valueOriginal = value;
        return true;
      }
      /// <summary>
      /// Holt die Afa-Werte, wobei die Werte der Konten einer Position summiert werden.
      /// </summary>
      /// <param name="cz">Der Zeitraum.</param>
      /// <param name="column">Der Spaltentyp.</param>
      /// <param name="inTEuro">Werte in TEuro.</param>
      /// <param name="wert">Position, Konto oder Wirtschaftsgut-Wert.</param>
      /// <param name="valueDisplay">Der anzuzeigende Text.</param>
      /// <param name="valueOriginal">Der ermittelte Wert.</param>
      /// <returns>Ein Wert wurde ermittelt.</returns>
      private bool GetCalcValueAfa(CalcZeitraum cz, Design.ReportColumnType column, bool inTEuro, WertBase wert, out string valueDisplay, out object valueOriginal)
      {
        // Only the tax-balance and commercial-balance period kinds map to a booking filter. Any
        // other WertArt leaves the filter at zero, and the method returns false.
        var filterMandFilKont = (BuchungBilanzTypen)0;
        switch (cz.WertArt)
        {
          case KontenwertArt.Bilanz: filterMandFilKont = BuchungBilanzTypen.SteuerlichMandantenkonto; break;
          case KontenwertArt.BilanzBuchhandelsrechtlich: filterMandFilKont = BuchungBilanzTypen.BuchhandelsrechtlichMandantenkonto; break;
        }
        if (filterMandFilKont != (BuchungBilanzTypen)0)
        {
          if (wert is Positionwert)
          {
            // A position uses its printable accounts. If it has none directly, the accounts of all
            // its flat sub-positions are used instead.
            var kontenwgwerte = new List<WertBase>(GetPrintableKonten((Positionwert)wert));
            if (kontenwgwerte.Count == 0)
            {
              foreach (var posw in ((Positionwert)wert).GetFlatPositions())
                foreach (var kwert in GetPrintableKonten(posw))
                  kontenwgwerte.Add(kwert);
            }

            decimal posSumValue = 0;
            bool posSumSet = false;
            // For a position, only Positionkontenwert entries contribute; each of their
            // depreciation accounts is loaded for the period range and its value added.
            foreach (var kontenwgwert in kontenwgwerte)
            {
              if (kontenwgwert is Positionkontenwert)
              {
                foreach (var kontoAfaKont in GetKontoAfaKonten((Positionkontenwert)kontenwgwert))
                {
                  var afaBuchung = DataManager.CheckLoadAfaBuchung(TableList, kontoAfaKont, filterMandFilKont, new TimeRange(cz.Beginn, cz.Ende), false);
                  if (afaBuchung != null)
                  {
                    if (DataManager.GetAfaBerichtBuchungValue(TableList, afaBuchung, column, inTEuro, null, out string valueDisplay2, out object valueOriginal2))
                    {
                      decimal valueRow = 0;
                      // Uses the decimal original when available, otherwise parses the display
                      // text; a text that does not parse adds 0.
                      if (valueOriginal2 is decimal)
                        valueRow = (decimal)valueOriginal2;
                      else
                        decimal.TryParse(valueDisplay2, out valueRow);
                      posSumSet = true;
                      posSumValue = posSumValue + valueRow;
                    }
                  }
                }
              }
            }

            // A position returns a total only if at least one booking gave a value. Otherwise it
            // falls through to false rather than showing 0.
            if (posSumSet)
            {
              valueDisplay = posSumValue.ToString("N2");
              valueOriginal = posSumValue;
              return true;
            }
          }
          else if (wert is Positionkontenwert kontenwert && GetKontoAfaKonten(kontenwert).Count > 0)
          {
            // An account with exactly one depreciation account passes that booking's result
            // through unchanged.
            if (GetKontoAfaKonten(kontenwert).Count == 1)
            {
              var ariafaAfaBuchung = DataManager.CheckLoadAfaBuchung(TableList, GetKontoAfaKonten(kontenwert)[0], filterMandFilKont, new TimeRange(cz.Beginn, cz.Ende), false);
              if (ariafaAfaBuchung != null)
                return DataManager.GetAfaBerichtBuchungValue(TableList, ariafaAfaBuchung, column, inTEuro, null, out valueDisplay, out valueOriginal);
            }
            else
            {
              // With several depreciation accounts, values are added only for summable column
              // types. Non-summable columns give no value, because adding their values would not
              // be meaningful.
              if (column.IsSumCol)
              {
                decimal posSumValue = 0;
                bool posSumSet = false;
                foreach (var kontoAfaKont in GetKontoAfaKonten(kontenwert))
                {
                  var afaBuchung = DataManager.CheckLoadAfaBuchung(TableList, kontoAfaKont, filterMandFilKont, new TimeRange(cz.Beginn, cz.Ende), false);
                  if (afaBuchung != null)
                  {
                    if (DataManager.GetAfaBerichtBuchungValue(TableList, afaBuchung, column, inTEuro, null, out string valueDisplay2, out object valueOriginal2))
                    {
                      decimal valueRow = 0;
                      if (valueOriginal2 is decimal)
                        valueRow = (decimal)valueOriginal2;
                      else
                        decimal.TryParse(valueDisplay2, out valueRow);
                      posSumSet = true;
                      posSumValue = posSumValue + valueRow;
                    }
                  }
                }

                if (posSumSet)
                {
                  valueDisplay = posSumValue.ToString("N2");
                  valueOriginal = posSumValue;
                  return true;
                }
              }
            }
          }
          else if (wert is KontenWgWert)
          {
            // An asset line reads its booking by the asset itself within the fiscal year, without
            // going through an account.
            var wgWert = (KontenWgWert)wert;
            if (wgWert.AfaWg != null)
            {
              var afaBuchung = DataManager.CheckLoadAfaBuchung(TableList.Wirtschaftsjahr, null,
                  wgWert.AfaWg, filterMandFilKont, new TimeRange(cz.Beginn, cz.Ende), false, false, false);
              if (afaBuchung != null)
                return DataManager.GetAfaBerichtBuchungValue(TableList, afaBuchung, column, inTEuro, null, out valueDisplay, out valueOriginal);
            }
          }
        }

        // Reached when no filter applies, no booking is found, or a multi-account column is not
        // summable.
        valueDisplay = null;
        valueOriginal = null;
        return false;
      }
      /// <summary>
      /// Bildet Werte durch Formeln.
      /// </summary>
      private bool Formula(ReportTable table, ReportTableColumn column, bool inTEuro, WertBase wert, out string valueDisplay, out object valueOriginal)
      {
        // Adding "" keeps a null formula from failing in Trim.
        var formula = (column.ReportColumn.Formula.Formula + "").Trim();
        if (column.ReportColumn.Type != Design.ReportColumnType.Calculation || string.IsNullOrEmpty(formula))
        {
          valueDisplay = null;
          valueOriginal = null;
          return false;
        }

        // The replacement callback sets oneHasValue when any referenced column delivers a real
        // value. The flag is read after ParseFormula returns, so it reflects the callbacks made
        // during parsing.
        var oneHasValue = false;
        Converter<Design.ReportColumn, string> repl = delegate (Design.ReportColumn item)
        {
          ReportTableColumn rtcol = table.FindColumn(item);
          // A reference to a column missing from the table puts this error text into the formula
          // in place of a number.
          if (rtcol == null) return "!Unbekannte Spaltenangabe!";

          /* Folgende Summenwerte-Werte nur definieren bei Berechnung von Summenposition */
          var posw = wert as Positionwert;
          bool positionSum = false;
          // Non-displayable positions take part only when GetPositionSum marks them as summed;
          // otherwise the reference counts as 0.
          if (posw != null && !posw.CanDisplayValue)
          {
            positionSum = GetPositionSum(posw);
            if (!positionSum) return "0";
          }

          string strValue;
          object objValue;
          // A reference without a value becomes "0", so the formula can still be evaluated, but it
          // does not set oneHasValue.
          if (!GetCalcValue(wert, rtcol.ReportColumn, inTEuro, positionSum, out strValue, out objValue)) return "0";
          decimal numValue;
          decimal.TryParse(strValue, out numValue);

          oneHasValue = true;
          return numValue.ToString();
        };

        formula = ReportFormulaParser.ParseFormula(table.ParentList.Report, formula, repl);

        // If no referenced column had a value, the cell is left empty rather than showing a result
        // computed only from zeros.
        if (!oneHasValue)
        {
          valueDisplay = null;
          valueOriginal = null;
          return false;
        }
        else
        {
          return DataManager.GetFormulaValue(formula, out valueDisplay, out valueOriginal);
        }
      }

      /// <summary>
      /// Das Haupt-PositionItem hat als Ebene 0.
      /// </summary>
      /// <param name="pw">Das Positions-Item.</param>
      private int GetEbene(Positionwert pw)
      {
        // Counts parent links up to the root. Example: a position under a position under a
        // top-level position has level 2.
        int res = 0;
        Positionwert posw = pw;

        while ((posw = posw.Parent) != null) 
          res++;

        return res;
      }
      /// <summary>
      /// Returns the indentation width for a position's number column: the widest bold numbering
      /// among its siblings, plus defaultPosNrWidth for each level. Results are cached per position
      /// in positionEbeneWidths.
      /// </summary>
      private uint GetEbeneWidth(Positionwert pw)
      {
        // With indentation turned off, numbers get no column, so SetCellBezeichnung can write the
        // label directly.
        if (settingsBilanz.ListeAnlSpiegel.BezeichnungOhneEinrueckung) return 0;

        uint res;
        if (positionEbeneWidths.TryGetValue(pw, out res))
          return res;

        // Siblings are the parent's sub-positions, or the list's top-level positions for a root
        // position.
        var items = new List<Positionwert>();
        if (pw.Parent != null) items.AddRange(pw.Parent.Positionen);
        else items.AddRange(pw.WerteListe.Positionen);

        res = 0;
        foreach (var item in items)
        {
          // Measures "numbering + space" in the report font, bold, so all sibling numbers fit in
          // the column.
          if ((item).NumerierungAnzeigen && !string.IsNullOrEmpty(item.Numerierung))
          {
            var width =
                  (uint)DataManager.GetTextWidth((item.Numerierung + " "), TableList.Settings.FontName, TableList.Settings.FontSize, 
                      FontStyle.Bold);
            if (width > res) res = width;
          }
        }

        // Selber Einrückungswert ermitteln, wenn normaler PosNrWert = 0
        if (GetEbene(pw) > 0 && res == 0)
          res = res + this.defaultPosNrWidth;

        // Adds one default width per level. Example: level 2, default 20, widest sibling number 30
        // gives 40 + 30 = 70. With no sibling numbering, res first becomes 20, giving 60.
        res = (uint)(defaultPosNrWidth* (uint)GetEbene(pw)) + res;

        // The cache entry is added once per position; later calls return early from the
        // TryGetValue above.
        positionEbeneWidths.Add(pw, res);

        return res;
      }
      /// <summary>
      /// Columns whose amounts come from GetCalcValue: Saldo, Eb, and every depreciation-type
      /// column.
      /// </summary>
      private bool IsColumnCalcValue(Design.ReportColumn column)
      {
        return column.Type == Design.ReportColumnType.Saldo
               || column.Type == Design.ReportColumnType.Eb
               || IsWgKontoCalcValue(column.Type);
      }

      /// <summary>
      /// Column types whose values are read from depreciation bookings through GetCalcValueAfa, for
      /// the first period only.
      /// </summary>
      private bool IsWgKontoCalcValue(Design.ReportColumnType column)
      {
        return column == Design.ReportColumnType.Zugang
                   || column == Design.ReportColumnType.Abgang
                   || column == Design.ReportColumnType.AfaAbgang
                   || column == Design.ReportColumnType.AfaZuschreibungen
                   || column == Design.ReportColumnType.AfaAHK
                   || column == Design.ReportColumnType.AfaAHKHist
                   || column == Design.ReportColumnType.AfaZugaengeZuschreibungUmbuchung
                   || column == Design.ReportColumnType.AfaAbgangRBW
                   || column == Design.ReportColumnType.AfaAHKHistAbgang
                   || column == Design.ReportColumnType.AfaAHKHistAbgangUmbuchung
                   || column == Design.ReportColumnType.AfaLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug
                   || column == Design.ReportColumnType.AfaKumVorjahr
                   || column == Design.ReportColumnType.AfaKumEndeAktJahr
                   || column == Design.ReportColumnType.AfaAHKHistEndeWj
                   || column == Design.ReportColumnType.AfaUmbuchungen
                   || column == Design.ReportColumnType.AfaAbgangRbwUmbuchung
                   || column == Design.ReportColumnType.AfaFkZinsen
                   || column == Design.ReportColumnType.AfaZugangFkZinsen
                   || column == Design.ReportColumnType.AfaLfdZugaenge
                   || column == Design.ReportColumnType.AfaLfdDavonAufZugaenge
                   || column == Design.ReportColumnType.AfaKumUmbuchungen
                   || column == Design.ReportColumnType.AfaRbwUmbuchungen
                   || column == Design.ReportColumnType.AfaAHKEndeWJBilRuG;
      }

      /// <summary>
      /// Decides whether a column's amounts feed the carry-over table. Amount columns contribute
      /// when their type is a sum column, formula columns when the formula allows summing; all
      /// other types never contribute.
      /// </summary>
      private bool IsUebtragColumn(Design.ReportColumn col)
      {
        if (IsColumnCalcValue(col)) return col.Type.IsSumCol;
        else if (col.Type == Design.ReportColumnType.Calculation) return col.Formula.IsSumAllowed;
        return false;
      }

      /// <summary>
      /// Releases the report and settings references and empties every per-report cache, including
      /// the carry-over and width caches, before the base class disposes.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
        if (disposing)
        {
          reportBilanz = null;
          settingsBilanz = null;
          zeitraeume.Clear();
          uebertrag.Clear();
          positionSums.Clear();
          positionEbeneWidths.Clear();
          asChildInfos.Clear();
          kontoAfaKonten.Clear();
        }
        base.Dispose(disposing);
      }
      #endregion "Functions"
    }
  }
}
