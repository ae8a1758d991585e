/*
 * Holds the current sort column, direction and a sort counter, all settable; Sorting and OnSorted
 * each receive a sort's column name and direction.
 */
using Annotations = Vallalia.Common.OsTools.Annotations;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
	internal interface ISortedBuchungenContainer
    {
        int SortCount { get; set; }

		[Annotations.PublicAPI]
		string SortColumn { get; set; }

		[Annotations.PublicAPI]
		ListSortDirection SortDirection { get; set; }

		void Sorting(string columnName, ListSortDirection direction);
        void OnSorted(string columnName, ListSortDirection direction);
    }
}
