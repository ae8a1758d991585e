/*
 * Shared QuestPDF styling for table cells: two 7-point text styles and functions that wrap a
 * container in a border, padding and a default text style.
 */
using Vallalia.BusinessObjects;

using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;


namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken
{
    /// <summary>
    /// Contains structures used in separate files
    /// </summary>
    internal static class ReportUtilities
    {
        /// <summary>
        /// Header cells are semi-bold and content cells normal weight, both at 7 points.
        /// </summary>
        internal static readonly TextStyle TableHeaderStyle = TextStyle.Default.SemiBold().FontSize(7);
        internal static readonly TextStyle TableContentStyle = TextStyle.Default.NormalWeight().FontSize(7);

        // cell with horizontal padding
        internal static readonly float PaddingHorizontal = 2;

        /// <summary>
        /// The fluent calls wrap in order, so the right padding sits inside the grey 0.3-point
        /// border.
        /// </summary>
        internal static IContainer HeaderCellStyle(IContainer container)
        {
            return container
                    .Border(0.3f)
                    .BorderColor("#bdbdbd")
                    .PaddingRight(PaddingHorizontal)
                    .DefaultTextStyle(TableHeaderStyle);
        }

        /// <summary>
        /// Sum rows get only a top rule with no colour set, plus 2 points of space above the text.
        /// </summary>
        internal static IContainer AbstimmungSummenCellStyle(IContainer container)
        {
            return container
                    .BorderTop(0.3f)
                    .PaddingRight(PaddingHorizontal)
                    .PaddingTop(2)
                    .DefaultTextStyle(TableHeaderStyle);
        }

        internal static IContainer HeaderContentCellStyle(IContainer container)
        {
            return container
                    .Border(0.3f)
                    .BorderColor("#bdbdbd")
                    .PaddingRight(PaddingHorizontal)
                    .DefaultTextStyle(TableContentStyle);
        }

        /// <summary>
        /// This is the only extension method here. It draws just a bottom line under page-header
        /// values.
        /// </summary>
        internal static IContainer PageHeaderContentCellStyle(this IContainer container)
        {
            return container
                    .BorderBottom(0.3f)
                    .BorderColor("#bdbdbd")
                    .PaddingRight(PaddingHorizontal)
                    .DefaultTextStyle(TableContentStyle);
        }

        /// <summary>
        /// Unlike the header variants, content cells are padded on both sides.
        /// </summary>
        internal static IContainer ContentCellStyle(IContainer container)
        {
            return container
                    .Border(0.3f)
                    .BorderColor("#bdbdbd")
                    .PaddingHorizontal(PaddingHorizontal)
                    .DefaultTextStyle(TableContentStyle);
        }

        /// <summary>
        /// The top padding comes before the border, so it adds space above the framed cell, not
        /// inside it.
        /// </summary>
        internal static IContainer TableHeaderCellStyle(IContainer container)
        {
            return container
                    .PaddingTop(10)
                    .Border(0.3f)
                    .BorderColor("#bdbdbd")
                    .PaddingHorizontal(PaddingHorizontal)
                    .DefaultTextStyle(TableHeaderStyle);
        }
    }
}
