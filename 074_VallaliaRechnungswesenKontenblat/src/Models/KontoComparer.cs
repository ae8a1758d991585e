/*
 * Sorts account display models with the latest fiscal-year end first, then by earlier start date,
 * then by display number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Buchhaltung.DataProvider.I;
using Vallalia.BusinessObjects.Rechnungswesen;
using Vallalia.BusinessObjects.Stammdaten;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.UI;
using Vallalia.Common.WPF.Base;
using Vallalia.Common.WPF.Base.Command;
using Vallalia.Rechnungswesen.DataProvider.I;
using Vallalia.Windows.DataProvider.I;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
	internal sealed class KontoComparer : IComparer<KontoDisplayModel>
	{
		public int Compare(KontoDisplayModel x, KontoDisplayModel y)
		{
			// The arguments are swapped here, so a year ending later sorts before one ending
			// earlier.
			if (x.WirtschaftsJahr.Ende.Date != y.WirtschaftsJahr.Ende.Date)
				return y.WirtschaftsJahr.Ende.Date.CompareTo(x.WirtschaftsJahr.Ende.Date);
			
			// from and to belong to x and y respectively; a set FilterStart overrides Start, and
			// time of day is ignored.
			DateTime from = x.FilterStart ?? x.Start;
			DateTime to = y.FilterStart ?? y.Start;

			if (from.Date != to.Date)
				return from.Date.CompareTo(to.Date);
			
			return LogicalStringComparer.Instance.Compare(x.DisplayNummer, y.DisplayNummer);
		}
	}
}
