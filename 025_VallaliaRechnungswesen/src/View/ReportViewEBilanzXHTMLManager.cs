/*
 * Converts between the report table model and a restricted HTML form, in both directions. Writing
 * goes from the public CreateHTML overloads through CreateHTMLInnerBody to a recursive table
 * writer. That writer emits table, tr, th or td, br and escaped text through one XmlTextWriter,
 * with alignment, font style and column spans as attributes. Reading parses the markup as XML,
 * finds html and body, and walks the nodes recursively, turning text, inline tags, paragraphs,
 * lists and tables into rows, columns and cells, with nested HTML tables becoming inner report
 * tables. Attribute helpers then copy borders, alignment and font flags onto cells, and a finally
 * block leaves every parsed table with at least one column and one row, sized even on empty or
 * failing input.
 */
namespace Vallalia.Rechnungswesen.View
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using Vallalia.Rechnungswesen.Data;
    using Vallalia.Rechnungswesen.Design;
    using Vallalia.Rechnungswesen.Reporting;

    /// <summary>
    /// Declares no fields of its own; parsed tables are sized through the Pool provided by the base
    /// manager.
    /// </summary>
    public class ReportViewEBilanzXHTMLManager : ReportViewBaseManager
    {
        #region ctor

        /// <summary>
        /// Both constructors pass their single argument unchanged to the base manager.
        /// </summary>
        public ReportViewEBilanzXHTMLManager(string laufwerk)
            :
            base(laufwerk)
        {
        }

        public ReportViewEBilanzXHTMLManager(Vallalia.ManagerPool managerPool)
            :
            base(managerPool)
        {
        }

        #endregion

        #region CreateHTMLInnerBody

        /// <summary>
        /// Picks ISO-8859-15 and falls back to ISO-8859-1 when the runtime cannot supply it,
        /// logging the failure through Trace. The chosen encoding is used both for writing the
        /// markup and for reading it back into the returned string.
        /// </summary>
        public string CreateHTML(ReportTableList tableList, string title, bool onlyInnerBodyHtml)
        {
            Encoding encoding;
            try
            {
                encoding = Encoding.GetEncoding("ISO-8859-15");
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message + "\r\n" + ex.Source + "\r\n" + ex.StackTrace);
                encoding = Encoding.GetEncoding("iso-8859-1");
            }

            return this.CreateHTML(tableList, title, onlyInnerBodyHtml, encoding);
        }

        /// <summary>
        /// Throws ArgumentNullException for a null list and returns an empty string when the list
        /// has no tables. With onlyInnerBodyHtml set, the result holds only the table elements,
        /// without declaration, html, head or body. Otherwise they are wrapped in a full document
        /// whose title element carries the given text.
        /// </summary>
        public string CreateHTML(ReportTableList tableList, string title, bool onlyInnerBodyHtml, Encoding encoding)
        {
            if (tableList == null)
            {
                throw new ArgumentNullException("tableList");
            }

            if (tableList.Tables.Count == 0)
            {
                return string.Empty;
            }

            // The markup is built in memory and decoded back into a string before the writer and
            // the stream are disposed.
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlTextWriter xtw = new XmlTextWriter(stream, encoding))
                {
                    xtw.Formatting = Formatting.Indented;
                    // WriteStartDocument emits the XML declaration naming the encoding, so it
                    // belongs only to a full document.
                    if (!onlyInnerBodyHtml)
                    {
                        xtw.WriteStartDocument();
                    }

                    if (!onlyInnerBodyHtml)
                    {
                        xtw.WriteStartElement("html");
                        xtw.WriteStartElement("head");
                        xtw.WriteElementString("title", title);
                        xtw.WriteEndElement();
                        xtw.WriteStartElement("body");
                    }

                    this.CreateHTMLInnerBody(tableList, xtw);

                    if (!onlyInnerBodyHtml)
                    {
                        // Closes body and then html, in the reverse order of opening.
                        xtw.WriteEndElement();
                        xtw.WriteEndElement();
                    }

                    // WriteEndDocument closes any element still open. Flush must come before
                    // rewinding the stream, so that every buffered byte is in it when it is read
                    // back.
                    xtw.WriteEndDocument();
                    xtw.Flush();

                    // The whole document is read back in the same encoding it was written in, so
                    // for a full document the returned string contains the XML declaration too.
                    stream.Position = 0;
                    using (StreamReader sr = new StreamReader(stream, encoding))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the tables of the list one after another at the writer's current position; the
        /// caller owns the writer and any surrounding elements.
        /// </summary>
        public void CreateHTMLInnerBody(ReportTableList tableList, XmlTextWriter xtw)
        {
            if (tableList == null)
            {
                throw new ArgumentNullException("tableList");
            }

            foreach (ReportTable table in tableList.Tables)
            {
                this.CreateHTML(table, xtw);
            }
        }

        /// <summary>
        /// Recursive writer. A table with an OuterCell is nested and is written inside that cell's
        /// th or td, so only top-level tables get the rules attribute. One tr is emitted per row
        /// and one cell element per column, except cells covered by a merge. Invisible rows and
        /// columns are still emitted, only with their text blanked.
        /// </summary>
        private void CreateHTML(ReportTable table, XmlTextWriter xtw)
        {
            xtw.WriteStartElement("table");
            if (table.OuterCell == null)
            {
                // Aussentabelle -> Tabelle soll alle Rahmenlinien aufweisen
                xtw.WriteAttributeString(string.Empty, "rules", null, "all");
            }

            foreach (ReportTableRow row in table.Rows)
            {
                // Header status is decided per row, so every cell of a header row becomes th,
                // whatever its column.
                bool isHeader = table.RowHeaders.Contains(row);
                xtw.WriteStartElement("tr");
                foreach (ReportTableColumn column in table.Columns)
                {
                    ReportTableCell cell = table.GetCell(row, column);
                    // Cells covered by a merge are skipped. Only the merge start cell or an
                    // unmerged cell is written, and its colspan accounts for the skipped ones.
                    if (cell.MergeStartCell == null || cell.MergeStartCell == cell)
                    {
                        xtw.WriteStartElement(isHeader ? "th" : "td");
                        // A hidden row or column keeps its element but loses its text, which also
                        // suppresses the alignment and style attributes below.
                        string value = (column.Visible && row.Visible) ? cell.Value : string.Empty;

                        if (!string.IsNullOrEmpty(value))
                        {
                            // The cell's own alignment wins, and the column's is used only when
                            // the cell's is null; values outside the three cases write no
                            // attribute.
                            switch (cell.AlignmentHorz ?? cell.Column.AlignmentHorz)
                            {
                                case ReportAlignmentHorz.Left:
                                    {
                                        xtw.WriteAttributeString(string.Empty, "align", null, "left");
                                        break;
                                    }
                                case ReportAlignmentHorz.Center:
                                    {
                                        xtw.WriteAttributeString(string.Empty, "align", null, "center");
                                        break;
                                    }
                                case ReportAlignmentHorz.Right:
                                    {
                                        xtw.WriteAttributeString(string.Empty, "align", null, "right");
                                        break;
                                    }
                            }

                            switch (cell.AlignmentVert ?? cell.Column.AlignmentVert)
                            {
                                case ReportAlignmentVert.Top:
                                    {
                                        xtw.WriteAttributeString(string.Empty, "valign", null, "top");
                                        break;
                                    }
                                case ReportAlignmentVert.Center:
                                    {
                                        xtw.WriteAttributeString(string.Empty, "valign", null, "middle");
                                        break;
                                    }
                                case ReportAlignmentVert.Bottom:
                                    {
                                        xtw.WriteAttributeString(string.Empty, "valign", null, "bottom");
                                        break;
                                    }
                            }

                            // Font flags are combined into one inline style, e.g. Bold plus
                            // Underline gives "font-weight:bold;text-decoration:underline;". With
                            // no flags, no style attribute is written.
                            string style = string.Empty;
                            if ((cell.FontStyle & FontStyle.Bold) != 0)
                            {
                                style += "font-weight:bold;";
                            }

                            if ((cell.FontStyle & FontStyle.Italic) != 0)
                            {
                                style += "font-style:italic;";
                            }

                            if ((cell.FontStyle & FontStyle.Underline) != 0)
                            {
                                style += "text-decoration:underline;";
                            }

                            if (!string.IsNullOrEmpty(style))
                            {
                                xtw.WriteAttributeString(string.Empty, "style", null, style);
                            }
                        }

                        // ColSpan holds the number of extra columns, so ColSpan 2 is written as
                        // colspan="3". This is the inverse of the parsing in the td case, and it
                        // is written even when the cell has no text.
                        if (cell.ColSpan > 0)
                        {
                            xtw.WriteAttributeString(string.Empty, "colspan", null, string.Format("{0}", cell.ColSpan + 1));
                        }

                        // An inner table takes the place of any text of the cell; the recursive
                        // call writes its table element inside the current th or td.
                        if (cell.InnerTable != null)
                        {
                            // innere Tabelle bekommt keine Rahmenlinien
                            this.CreateHTML(cell.InnerTable, xtw);
                        }
                        else if (cell.Image == null && !string.IsNullOrEmpty(value) && cell.Row.Visible && cell.Column.Visible)
                        {
                            if (!string.IsNullOrEmpty(value))
                            {
                                // StringReader.ReadLine splits on \r\n, \r or \n. Each line is
                                // escaped by ConvertTextToHTML and later written with WriteRaw,
                                // which bypasses the writer's own escaping. That makes
                                // ConvertTextToHTML the only escaping the text receives.
                                List<string> xl = new List<string>();
                                string line;
                                using (StringReader sr = new StringReader(value))
                                {
                                    // jede Zeile einzeln hinzufügen
                                    while ((line = sr.ReadLine()) != null)
                                    {
                                        xl.Add(ConvertTextToHTML(line));
                                    }
                                }

                                // A br element goes only between lines, so "A\nB" becomes A, a br
                                // element, then B, and a single-line value yields just its escaped
                                // text.
                                for (int i = 0; i < xl.Count; i++)
                                {
                                    if (i > 0)
                                    {
                                        xtw.WriteElementString("br", string.Empty);
                                    }

                                    xtw.WriteRaw(xl[i]);
                                }
                            }
                        }

                        xtw.WriteEndElement();
                    }
                }

                xtw.WriteEndElement();
            }

            xtw.WriteEndElement();
        }

        /// <summary>
        /// Line breaks are removed first, since callers split lines beforehand. "&amp;" must be
        /// replaced before the others, because later replacements insert references that start with
        /// "&amp;" and would otherwise be escaped again. Trace for "A &amp; B &lt;Ä&gt;": after
        /// "&amp;" it is "A &amp;#38; B &lt;Ä&gt;", after "Ä" it is "A &amp;#38; B
        /// &lt;&amp;#196;&gt;", and after "&lt;" and "&gt;" it is "A &amp;#38; B
        /// &amp;#60;&amp;#196;&amp;#62;". Characters not listed pass through unchanged and rely on
        /// the output encoding.
        /// </summary>
        public static string ConvertTextToHTML(string text)
        {
            text = text.Replace("\r", string.Empty).Replace("\n", string.Empty);
            // für internet-Explorer: "&"
            text = text.Replace("&", "&#38;").Replace("ß", "&#223;");
            text = text.Replace("Ä", "&#196;").Replace("ä", "&#228;");
            text = text.Replace("Ö", "&#214;").Replace("ö", "&#246;");
            text = text.Replace("Ü", "&#220;").Replace("ü", "&#252;");
            text = text.Replace("§", "&#167;").Replace("€", "&#8364;");
            // für internet-Explorer: "<", ">"
            text = text.Replace("<", "&#60;").Replace(">", "&#62;");
            return text;
        }

        #endregion

        #region CreateReportTable

        /// <summary>
        /// The new top-level table is added to the list before parsing, so it stays in the list
        /// even when the markup is blank or fails to parse.
        /// </summary>
        public ReportTable CreateReportTable(ReportTableList tableList, string html)
        {
            if (tableList == null)
            {
                throw new ArgumentNullException("tableList");
            }

            ReportTable table = tableList.AddTable(0, -1);
            this.CreateReportTable(table, true, html);
            return table;
        }

        /// <summary>
        /// Any existing InnerTable of the cell is replaced by a new table owned by that cell, which
        /// is then filled from the markup.
        /// </summary>
        public ReportTable CreateReportTable(ReportTableCell cell, string html)
        {
            if (cell == null)
            {
                throw new ArgumentNullException("cell");
            }

            cell.InnerTable = new ReportTable(cell, 0, -1);
            this.CreateReportTable(cell.InnerTable, false, html);
            return cell.InnerTable;
        }

        /// <summary>
        /// Blank markup, a missing html element or a body that is not a direct child of it leave
        /// the table empty apart from what the finally block adds. Markup that is not well-formed
        /// XML makes LoadXml throw. The exception propagates, but only after the finally block has
        /// given the table a column, a row and its sizes.
        /// </summary>
        private void CreateReportTable(ReportTable table, bool isFromTableList, string html)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(html))
                {
                    return;
                }

                XmlDocument xd = new XmlDocument();
                // With no resolver, external resources that the markup refers to, such as a DTD,
                // are not fetched while loading.
                xd.XmlResolver = null;
                xd.LoadXml(html);
                // GetElementsByTagName searches the whole document, so html need not be the root
                // element; the first match is used.
                XmlNodeList xnList = xd.GetElementsByTagName("html");
                if (xnList.Count == 0)
                {
                    return;
                }

                XmlNode xnBody = xnList[0].SelectSingleNode("body");
                if (xnBody == null)
                {
                    return;
                }

                // Whitespace-only text nodes are dropped before counting, so that whitespace
                // around a lone table does not hide that the body holds only that table. Other
                // node kinds, such as comments, stay in the list and count.
                var xnBodyChildNodes = xnBody.ChildNodes.OfType<XmlNode>().Where(x => { XmlText xt; return (xt = x as XmlText) == null || !string.IsNullOrWhiteSpace(xt.InnerText); }).ToList();

                // A body whose only content is one table element selects the outer-table mode. In
                // that mode the HTML rows and cells map directly onto this table's rows and
                // columns, and the table's rules and frame attributes become cell borders. Any
                // other body content goes into the single-column mode below.
                if (xnBodyChildNodes.Count == 1 && xnBodyChildNodes.All(x => { XmlElement xe; return (xe = x as XmlElement) != null && xe.Name == "table"; }))
                {
                    // Aussentabelle
                    table.AddColumn(new ReportColumn { Width = 2, ExpandWidth = ReportExpands.CellText });
                    // Each tr starts its own counter, so this one moves only for td elements
                    // placed directly in the table. The first cell of every row fills the column
                    // added just above.
                    int htmlTableHelpColCounter = 0;
                    this.CreateReportTable(table, null, xnBodyChildNodes[0].ChildNodes, ref htmlTableHelpColCounter);
                    // Borders are applied only after every row and column exists, because their
                    // edge tests compare indexes with the final counts.
                    this.EndReportTable(table);
                    GetAttributeRules(table, xnBodyChildNodes[0]);
                }
                else
                {
                    // ohne Aussentabelle
                    // erste Zelle gebildet aus "table.AddColumn + table.AddRowEmpty + table.GetCell"
                    // und kommt somit wie auch alle restlichen Zellen in die Methode innerhalb von CreateReportTable mit rein!!!
                    // daher hier noch eine zusätzliche Spalte ("Size = 0") erzeugt wird!!!!
                    table.AddColumn(new ReportColumn { ExpandWidth = ReportExpands.Page });
                    // erste Zeile
                    ReportTableRow rowFirst = table.AddRowEmpty();
                    ReportTableCell cellFirst = table.GetCell(rowFirst, table.Columns[0]);

                    // Sizes the single page-wide column before any content arrives. The walk then
                    // fills the first cell and adds rows as line breaks, lists and tables appear.
                    table.AutoSizeExpandablePageColumns();
                    int htmlTableHelpColCounter = 0;
                    this.CreateReportTable(table, cellFirst, xnBody.ChildNodes, ref htmlTableHelpColCounter);
                }

                // Sizes the page-wide columns again once all content is in place.
                table.AutoSizeExpandablePageColumns();
            }
            finally
            {
                // Runs on every path, including the early returns and exceptions, and guarantees
                // at least one column and one row, so the table is never left without cells.
                if (table.Columns.Count == 0)
                {
                    table.AddColumn(new ReportColumn { ExpandWidth = ReportExpands.Page });
                }

                if (table.Rows.Count == 0)
                {
                    table.AddRowEmpty();
                }

                table.AutoSizeExpandablePageColumns();

                // The table and all of its inner tables are sized together. The list is reversed
                // after the union, which puts the table itself last, and their columns are passed
                // as distinct report columns.
                using (ReportDataManager.Custom rdm = new ReportDataManager.Custom(new ReportDataManager(96, this.Pool), table.ParentList, true))
                {
                    List<ReportTable> tl = (new ReportTable[] { table }).Union(table.ParentList.GetAllInnerTables(table)).Distinct().Reverse().ToList();
                    List<ReportColumn> cl = tl.SelectMany(x => x.Columns).Select(x => x.ReportColumn).Distinct().ToList();
                    rdm.AutoSizeColumns(tl, cl, false, true);
                    rdm.AutoSizeColumns(tl, cl, false, true);
                }
            }
        }

        /// <summary>
        /// Switches text-heavy columns to page width. A visible column counts as text-heavy when a
        /// visible non-header cell not covered by a merge holds a value of at least 20 characters
        /// that does not parse as a decimal. E.g. "Sonstige Verbindlichkeiten" (26 characters)
        /// switches its column, while "12345678901234567890" (20 digits) parses and does not.
        /// Page-width sizing runs before and after the change.
        /// </summary>
        private void EndReportTable(ReportTable table)
        {
            table.AutoSizeExpandablePageColumns();

            // Spalten, die Text enthalten, wobei die Ersten 20 Zeichen nicht mehr in alle passen, sollen einfach wie Texte behandelt werden (Vorausgefüllter Text max 20 Stellen lang)
            // Feste Werte von Columns kümmern sich dann selbst um genug Platz
            foreach (var c in table.Columns)
            {
                if (c.Visible)
                {
                    bool? big = null;
                    foreach (var r in table.Rows)
                    {
                        if (r.Visible)
                        {
                            // Header rows are skipped by index, which relies on them being the
                            // first rows, as the tr case creates them.
                            if (r.Index >= table.RowHeaders.Count)
                            {
                                var cl = table.GetCell(r, c);
                                if (cl.MergeStartCell == null || cl.MergeStartCell == cl)
                                {
                                    decimal d;
                                    if (!string.IsNullOrWhiteSpace(cl.Value) && cl.Value.Length >= 20 && !decimal.TryParse(cl.Value, out d))
                                    {
                                        big = true;
                                    }
                                }
                            }

                            // The scan of a column stops at its first qualifying cell.
                            if (big == true)
                            {
                                break;
                            }
                        }
                    }

                    if (big == true)
                    {
                        c.ExpandWidth = ReportExpands.Page;
                        c.Width = 2;
                    }
                }
            }

            table.AutoSizeExpandablePageColumns();
        }

        /// <summary>
        /// Recursive walker over sibling nodes. incomingCell is where text currently goes, and null
        /// means text is dropped, as for text directly inside tr. The column counter is shared by
        /// ref within one row, so each th or td moves it on. Returns the cell last targeted, which
        /// can differ from the one passed in after a table or after text following an inner table;
        /// the callers shown ignore it.
        /// </summary>
        private ReportTableCell CreateReportTable(ReportTable table, ReportTableCell incomingCell, XmlNodeList xnList, ref int htmlTableHelpColCounter)
        {
            foreach (XmlNode xn in xnList)
            {
                XmlText xt;
                // Only XmlText nodes are taken as text, and other non-element nodes such as
                // comments are skipped. Elements whose names are not handled below are skipped
                // together with everything inside them.
                if ((xt = xn as XmlText) != null)
                {
                    // Datenzelle
                    if (incomingCell != null)
                    {
                        // A cell that already holds an inner table cannot take text. The text goes
                        // into a new row of the same table and column, and later text continues in
                        // that new cell.
                        if (incomingCell.InnerTable != null)
                        {
                            incomingCell = incomingCell.Table.GetCell(incomingCell.Table.AddRowEmpty(), incomingCell.Column);
                        }

                        incomingCell.Value += xt.InnerText;
                    }
                }
                else if (xn.NodeType == XmlNodeType.Element)
                {
                    switch (xn.Name)
                    {
                        case "br":
                            {
                                // Without an incoming cell, a new row is created just for the line
                                // break, and that row does not become the target for following
                                // nodes.
                                ReportTableCell cell = incomingCell ?? table.GetCell(table.AddRowEmpty(), table.Columns[0]);
                                cell.Value += Environment.NewLine;
                                break;
                            }

                        case "u":
                        case "i":
                        case "b":
                            {
                                // The flag is set on the whole cell, not on the enclosed text, so
                                // "Summe <b>100</b>" makes the entire cell bold. The children are
                                // then parsed into the same cell.
                                ReportTableCell cell = incomingCell ?? table.GetCell(table.AddRowEmpty(), table.Columns[0]);
                                if (xn.Name == "u")
                                {
                                    cell.FontStyle |= FontStyle.Underline;
                                }
                                else if (xn.Name == "i")
                                {
                                    cell.FontStyle |= FontStyle.Italic;
                                }
                                else if (xn.Name == "b")
                                {
                                    cell.FontStyle |= FontStyle.Bold;
                                }

                                this.CreateReportTable(table, cell, xn.ChildNodes, ref htmlTableHelpColCounter);
                                break;
                            }

                        case "p":
                            {
                                // A paragraph adds to the incoming cell instead of starting a row,
                                // so two consecutive paragraphs end up in one cell with no break
                                // between them. Its attributes are applied after its content.
                                ReportTableCell cell = incomingCell ?? table.GetCell(table.AddRowEmpty(), table.Columns[0]);
                                this.CreateReportTable(table, cell, xn.ChildNodes, ref htmlTableHelpColCounter);

                                GetAttributeAlignAndVAlign(cell, xn);
                                GetAttributeStyle(cell, xn);

                                break;
                            }

                        case "ul":
                        case "ol":
                        case "li":
                            {
                                // Every list and list item starts a new row in the first column,
                                // whatever the incoming cell. For <ul><li>A</li></ul> the ul row
                                // stays empty and A lands in the next row. Only style is read
                                // here, not align or valign.
                                ReportTableCell cell = table.GetCell(table.AddRowEmpty(), table.Columns[0]);
                                this.CreateReportTable(table, cell, xn.ChildNodes, ref htmlTableHelpColCounter);

                                GetAttributeStyle(cell, xn);

                                break;
                            }


                        case "table":
                            {
                                // An inner table needs a cell of its own. It reuses the incoming
                                // cell only when that cell has no text and no inner table;
                                // otherwise a new row in the first column hosts it.
                                if (incomingCell == null || !string.IsNullOrEmpty(incomingCell.Value) || incomingCell.InnerTable != null)
                                {
                                    incomingCell = table.GetCell(table.AddRowEmpty(), table.Columns[0]);
                                }

                                incomingCell.InnerTable = new ReportTable(incomingCell, 0, -1);
                                // erste Spalte ganz rechts " Minizelle" -> verursacht Mini-Striche im Design
                                incomingCell.InnerTable.AddColumn(new ReportColumn { Width = 2, ExpandWidth = ReportExpands.CellText });

                                // The nested table gets its own column counter starting at 0, so
                                // its columns are built independently of the outer table.
                                int htmlTableHelpColCounter2 = 0;
                                this.CreateReportTable(incomingCell.InnerTable, incomingCell, xn.ChildNodes, ref htmlTableHelpColCounter2);
                                this.EndReportTable(incomingCell.InnerTable);

                                if (incomingCell.InnerTable.Rows.Count == 0)
                                {
                                    // ansonsten wirft der Designer eine Exception
                                    incomingCell.InnerTable.AddRowEmpty();
                                }

                                //// wichtig, da innerhalb der Tabelle der Designer wenn kein Text vorhanden (=> nicht sichtbare Tabelle), eine Exception wirft
                                incomingCell.InnerTable.AutoSizeExpandablePageColumns();

                                // für spätere Zeile-Spalte Zuordnung
                                GetAttributeRules(incomingCell.InnerTable, xn);

                                // A fresh row is opened after the table, so following content does
                                // not land in the cell that hosts it.
                                incomingCell = table.GetCell(table.AddRowEmpty(), table.Columns[0]);
                                break;
                            }

                        case "tr":
                            {
                                // A tr with a th child becomes a header row only while all rows so
                                // far are headers. Rows of th, th, td, th therefore give two
                                // header rows followed by two normal rows.
                                if (table.Rows.Count == table.RowHeaders.Count && xn.ChildNodes.OfType<XmlNode>().Any(x => { XmlElement xe; return (xe = x as XmlElement) != null && xe.Name == "th"; }))
                                {
                                    table.AddRowHeader();
                                }
                                else
                                {
                                    table.AddRowEmpty();
                                }

                                // Each row restarts the column counter at 0 and passes no incoming
                                // cell, so text directly inside tr is dropped.
                                int htmlTableHelpColCounter2 = 0;
                                this.CreateReportTable(table, null, xn.ChildNodes, ref htmlTableHelpColCounter2);
                                break;
                            }

                        case "td":
                        case "th":
                            {
                                // Columns are reused by position and appended one at a time when a
                                // row has more cells than the table has columns. The cell always
                                // goes into the table's current last row.
                                ReportTableColumn column = htmlTableHelpColCounter < table.Columns.Count ? table.Columns[htmlTableHelpColCounter] : table.AddColumn(new ReportColumn { Width = 2, ExpandWidth = ReportExpands.CellText });
                                ReportTableCell cell = table.GetCell(table.Rows[table.Rows.Count - 1], column);
                                this.CreateReportTable(table, cell, xn.ChildNodes, ref htmlTableHelpColCounter);

                                int colSpan;
                                // HTML colspan counts the columns covered, while ColSpan stores
                                // one less than that value. For example, colspan="2" gives ColSpan
                                // 1, and the counter moves ahead 1 plus the 1 below, so the next
                                // cell lands two columns to the right. Values that are missing,
                                // not numeric, or zero or less are ignored.
                                if (int.TryParse((string)xn.Attributes["colspan"]?.Value, out colSpan) && colSpan > 0)
                                {
                                    cell.ColSpan = colSpan - 1;

                                    // ++ beachten !!
                                    htmlTableHelpColCounter += colSpan - 1;
                                }

                                // Applied after the content, so an alignment on the th or td
                                // overrides one set by a paragraph inside it.
                                GetAttributeAlignAndVAlign(cell, xn);
                                GetAttributeStyle(cell, xn);

                                htmlTableHelpColCounter++;
                                break;
                            }
                    }
                }
            }

            return incomingCell;
        }

        /// <summary>
        /// Turns the HTML rules and frame attributes into borders of width 1. rules draws only
        /// interior lines: for "all", each cell gets a left border unless it is in the first
        /// column, a right border unless it is in the last, and likewise top and bottom by row.
        /// "cols" and "rows" limit this to vertical or horizontal lines. Values are matched
        /// exactly, including case, and missing or unknown values set nothing.
        /// </summary>
        private static void GetAttributeRules(ReportTable table, XmlNode xn)
        {
            switch ((string)xn.Attributes["rules"]?.Value)
            {
                // "all" = Standard

                case "all":
                    foreach (ReportTableCell c in table.Cells)
                    {
                        if (c.Column.Index > 0)
                        {
                            c.BorderLeft = 1;
                        }

                        if (c.Column.Index < table.Columns.Count - 1)
                        {
                            c.BorderRight = 1;
                        }

                        if (c.Row.Index > 0)
                        {
                            c.BorderTop = 1;
                        }

                        if (c.Row.Index < table.Rows.Count - 1)
                        {
                            c.BorderBottom = 1;
                        }
                    }

                    break;

                case "cols":
                    foreach (ReportTableCell c in table.Cells)
                    {
                        if (c.Column.Index > 0)
                        {
                            c.BorderLeft = 1;
                        }

                        if (c.Column.Index < table.Columns.Count - 1)
                        {
                            c.BorderRight = 1;
                        }
                    }

                    break;

                case "rows":
                    foreach (ReportTableCell c in table.Cells)
                    {
                        if (c.Row.Index > 0)
                        {
                            c.BorderTop = 1;
                        }

                        if (c.Row.Index < table.Rows.Count - 1)
                        {
                            c.BorderBottom = 1;
                        }
                    }

                    break;
            }

            // frame adds only the outer edges its value names, on the same cells. Borders are
            // never cleared, so frame="box" together with rules="all" draws every line of the
            // grid.
            switch ((string)xn.Attributes["frame"]?.Value)
            {
                case "box":
                case "border":

                    foreach (ReportTableCell c in table.Cells)
                    {
                        if (c.Column.Index == 0)
                        {
                            c.BorderLeft = 1;
                        }

                        if (c.Column.Index == table.Columns.Count - 1)
                        {
                            c.BorderRight = 1;
                        }

                        if (c.Row.Index == 0)
                        {
                            c.BorderTop = 1;
                        }

                        if (c.Row.Index == table.Rows.Count - 1)
                        {
                            c.BorderBottom = 1;
                        }
                    }

                    break;

                case "rhs":
                    foreach (ReportTableCell c in table.Cells)
                    {
                        if (c.Column.Index == table.Columns.Count - 1)
                        {
                            c.BorderRight = 1;
                        }
                    }

                    break;

                case "lhs":
                    foreach (ReportTableCell c in table.Cells)
                    {
                        if (c.Column.Index == 0)
                        {
                            c.BorderLeft = 1;
                        }
                    }

                    break;

                case "vsides":

                    foreach (ReportTableCell c in table.Cells)
                    {
                        if (c.Column.Index == 0)
                        {
                            c.BorderLeft = 1;
                        }

                        if (c.Column.Index == table.Columns.Count - 1)
                        {
                            c.BorderRight = 1;
                        }
                    }

                    break;

                case "hsides":

                    foreach (ReportTableCell c in table.Cells)
                    {
                        if (c.Row.Index == 0)
                        {
                            c.BorderTop = 1;
                        }

                        if (c.Row.Index == table.Rows.Count - 1)
                        {
                            c.BorderBottom = 1;
                        }
                    }

                    break;

                case "below":
                    foreach (ReportTableCell c in table.Cells)
                    {
                        if (c.Row.Index == table.Rows.Count - 1)
                        {
                            c.BorderBottom = 1;
                        }
                    }

                    break;

                case "above":
                    foreach (ReportTableCell c in table.Cells)
                    {
                        if (c.Row.Index == 0)
                        {
                            c.BorderTop = 1;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Missing or unrecognised values, including those in a different case, leave the cell's
        /// alignment as it was. The HTML value "middle" maps to the vertical Center value.
        /// </summary>
        private static void GetAttributeAlignAndVAlign(ReportTableCell c, XmlNode xn)
        {
            switch ((string)xn.Attributes["align"]?.Value)
            {
                case "left":
                    c.AlignmentHorz = ReportAlignmentHorz.Left;
                    break;

                case "right":
                    c.AlignmentHorz = ReportAlignmentHorz.Right;
                    break;

                case "center":
                    c.AlignmentHorz = ReportAlignmentHorz.Center;
                    break;
            }

            switch ((string)xn.Attributes["valign"]?.Value)
            {
                case "top":
                    c.AlignmentVert = ReportAlignmentVert.Top;
                    break;

                case "middle":
                    c.AlignmentVert = ReportAlignmentVert.Center;
                    break;

                case "bottom":
                    c.AlignmentVert = ReportAlignmentVert.Bottom;
                    break;
            }
        }

        /// <summary>
        /// It is only possible to display the given attributes
        /// </summary>
        private static void GetAttributeStyle(ReportTableCell c, XmlNode xn)
        {
            XmlAttribute xa;
            // Each declaration between semicolons is trimmed and matched by its property prefix,
            // and the value is only searched for a keyword. So "font-weight:bolder" also sets
            // Bold, while "font-weight:normal" does not clear a Bold set earlier. Flags are only
            // ever added. text-align tests left before right and center. Declarations with a space
            // before the colon, or for other properties, are ignored.
            if ((xa = xn.Attributes["style"]) == null || string.IsNullOrWhiteSpace(xa.Value))
            {
                return;
            }

            foreach (string s in xa.Value.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
            {
                switch (s.Trim())
                {
                    case string v when v.StartsWith("font-style:"):
                        {
                            if (v.Contains("italic"))
                            {
                                c.FontStyle |= FontStyle.Italic;
                            }

                            break;
                        }

                    case string v when v.StartsWith("font-weight:"):
                        {
                            if (v.Contains("bold"))
                            {
                                c.FontStyle |= FontStyle.Bold;
                            }

                            break;
                        }

                    case string v when v.StartsWith("text-decoration:"):
                        {
                            if (v.Contains("underline"))
                            {
                                c.FontStyle |= FontStyle.Underline;
                            }

                            break;
                        }

                    case string v when v.StartsWith("text-align:"):
                        {
                            if (v.Contains("left"))
                            {
                                c.AlignmentHorz = ReportAlignmentHorz.Left;
                            }
                            else if (v.Contains("right"))
                            {
                                c.AlignmentHorz = ReportAlignmentHorz.Right;
                            }
                            else if (v.Contains("center"))
                            {
                                c.AlignmentHorz = ReportAlignmentHorz.Center;
                            }

                            break;
                        }
                }
            }
        }

        #endregion
    }
}
