/*
 * Produces the numeric cell values of the BilanzStGew report part. A calculation column's formula
 * is resolved by replacing each referenced column with the value GetCalcValue reads for the same
 * XBRL position from gcTaxo, and the result is evaluated by DataManager.GetFormulaValue.
 * GetCalcValue loads gcTaxo for the fiscal-year period on first use and reads from it afterwards,
 * so both methods share that loaded state. Dispose drops the references and empties the column
 * sets.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Security.Cryptography;
using Vallalia.ComponentModel;
using Vallalia.Language;
using Vallalia.Languages;
using Vallalia.Rechnungswesen.Design;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using C1.C1Preview;
using C1.C1Preview.RenderingSystems;
using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen;
using Vallalia.Korrespondenz;
using Vallalia.Rechnungswesen.AnlagBewegungstypenOrParam;
using System.Security;
using SpreadsheetGear;
using Image = System.Drawing.Image;
using Vallalia.Rechnungswesen.SteuerlicheEinstellungen;
using Vallalia.Connector;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Rechnungswesen.Declarations;
using Vallalia.Rechnungswesen.RoleManagement;
using Vallalia.Rechnungswesen.Xbrl;
using Vallalia.DALCconstants.Enums;
using Vallalia.DALCconstants;

namespace Vallalia.Rechnungswesen.Data
{
	public partial class ReportDataManager : IDisposable ,  INotifyStatusChanged
	{
		public sealed partial class BilanzStGew:ExtendedDataManager
		{
			/// <summary>
			/// Returns false with null outputs when the column is not a calculation, its formula is
			/// blank, or no referenced column yields a value. Referenced columns without a value
			/// count as 0, so a sum of a column holding 5 and an empty column gives 5.
			/// </summary>
			private bool Formula(ReportTable table, ReportTableColumn column, bool inTEuro, XbrlValues.XbrlValue xv, XbrlPosition position, out string valueDisplay, out object valueOriginal)
			{
				string formula = column.ReportColumn.Formula.Formula ?? string.Empty;
				formula = formula.Trim();
				if (column.ReportColumn.Type != ReportColumnType.Calculation || string.IsNullOrEmpty(formula))
				{
					valueDisplay = null;
					valueOriginal = null;
					return false;
				}
				bool oneHasValue = false;
				Converter<ReportColumn, string> cb = delegate(ReportColumn item)
				{
					ReportTableColumn column2 = table.FindColumn(item);
					if (column2 == null) return "!Unbekannte Spaltenangabe!";
					string vd;
					object vo;
					bool hasValue = this.GetCalcValue(xv, position, column2.ReportColumn, inTEuro, out vd, out vo);
					if (!hasValue) return "0";
					decimal dX;
					// The N2 display text is parsed back to a number; if parsing fails dX stays 0.
					decimal.TryParse(vd, out dX);
					oneHasValue = true;
					return dX.ToString();
				};
				formula = ReportFormulaParser.ParseFormula(table.ParentList.Report, formula, cb);
				if (!oneHasValue)
				{
					valueDisplay = null;
					valueOriginal = null;
					return false;
				}
				return DataManager.GetFormulaValue(formula, out valueDisplay, out valueOriginal);
			}

			/// <summary>
			/// The account value kind follows BilanzTyp: all-postings turnover for
			/// Ersatzsteuerbilanz, the posting balance otherwise. Only columns in columnsKtoWert or
			/// columnsEBilWert produce a value, and only the latter passes the values collection to
			/// GetWert.
			/// </summary>
			private bool GetCalcValue(XbrlValues.XbrlValue xv, XbrlPosition position, ReportColumn col, bool inTEuro, out string valueDisplay, out object valueOriginal)
			{
				KontenwertArt kwa = KontenwertArt.Buchungssaldo;
				switch (BilanzTyp)
				{
					case BuchungBilanzTypen.Bilanztest:
						kwa = KontenwertArt.Buchungssaldo;
						break;
					case BuchungBilanzTypen.Ersatzsteuerbilanz:
						kwa = KontenwertArt.BuchungsumsatzAlleBuchungen;
						break;
					case BuchungBilanzTypen.Umbuchungsbilanz:
						kwa = KontenwertArt.Buchungssaldo;
						break;
				}
				GliederungCalculator.CalcZeitraum cz = new GliederungCalculator.CalcZeitraum(TableList.Wirtschaftsjahr.Beginndatum, TableList.Wirtschaftsjahr.Endedatum, kwa);
				if (!gcTaxo.IsLoaded(cz))
				{
					gcTaxo.Load(cz, DataManager.Pool, TableList.Stichtag);
				}
				decimal? wert = null;
				if (columnsKtoWert.Contains(col))
				{
					wert = gcTaxo.GetWert(TableList.Stichtag, cz, position, null);
				}
				else
				{
					if (columnsEBilWert.Contains(col))
					{
						wert = gcTaxo.GetWert(TableList.Stichtag, cz, position, values);
					}
				}
				if (wert != null)
				{
					// With inTEuro, 1234567.891 becomes 1234.567891 and is shown with two decimals
					// in the current culture, e.g. 1,234.57. valueOriginal keeps the unrounded
					// quotient.
					if (inTEuro) wert = wert.Value / 1000m;
					valueDisplay = wert.Value.ToString("N2");
					valueOriginal = wert.Value;
					return true;
				}
				valueDisplay = null;
				valueOriginal = null;
				return false;
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					reportBilanz = null;
					settingsBilanz = null;
					values = null;
					positionen = null;
					gcTaxo = null;
					columnsKtoWert.Clear();
					columnsEBilWert.Clear();
					positionEbeneWidths.Clear();
				}
				base.Dispose(disposing);
			}
		}
	}
}
