using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace Vallalia.BankFinaGem.Loader
{
    /// <summary>
    /// Static helpers for reading the Excel workbooks and for parsing cell values leniently.
    /// </summary>
    public class Funktionen
    {

        /// <summary>
        /// Diese Methdode liefert true zurück, wenn die beiden behandelten Gemeinden bis zur Länge der kürzeren Bezeichnung die gleichen Zeichen besitzen, ansonsten false.
        /// </summary>
        /// <param name="gemeinde1"></param>
        /// <param name="gemeinde2"></param>
        /// <returns></returns>
        public static bool ErsteZeichenIdentisch(string gemeinde1, string gemeinde2)
        {
            // finde kleinste Stringlaenge heraus
            int minLength = gemeinde1.Length;
            // Only the common prefix is compared, so "Neustadt" and "Neustadt a. Main" count as
            // identical, and an empty string matches anything.
            if (minLength > gemeinde2.Length) minLength = gemeinde2.Length;

            for (int i = 0; i < minLength; i++)
            {
                // wenn alle Zeichen bis dato gleich sind, gehts weiter
                if (!gemeinde1[i].Equals(gemeinde2[i]))
                    return false;
            }
            // Reached when every compared character matched, including when one of the names is
            // empty.
            return true;
        }

        /* ---------------------- */
        /// <summary>
        /// Methode zur Prüfung, ob ein Hebesatz-Gemeidnenrwert im Hebesatz-Objekt eine Zahl ist. Man weiß es nicht wirklich,
        /// was ein Beteiligter da liefern wird.
        /// </summary>
        /// <param name="zahlenwert">Der zu prüfende Hebesatz-Objekt-Inhalt (Gemeinde)</param>
        /// <returns>true, wenn der übergebene Wert eine integer-Zahl ist, sonst false.</returns>
        public static bool IsNumeric(string zahlenwert)
        {
            int temp = 0;
            // int.TryParse uses the current culture and accepts a leading sign and surrounding
            // white space, so " -12" counts as numeric while "12.5" does not.
            if (int.TryParse(zahlenwert, out temp))
            {
                return true;
            }
            return false;
        }

        public static void GetExcelDbConnection(string filename, out List<string> tabListe, out OleDbConnection dbConn)
        {
            // getExcelDbConnection
            // get file extension
            string tabName = String.Empty;
            OleDbConnectionStringBuilder cnStr = new OleDbConnectionStringBuilder();
            FileInfo fInfo = new FileInfo(filename);

            string ext = fInfo.Extension;
            // FileInfo.Extension returns the extension with a leading dot, e.g. ".xlsx"; strip it
            if (ext.StartsWith("."))
            {
                ext = ext.Substring(1);
            }
            // The match ignores case, so ".XLSX" is treated like ".xlsx".
            switch (ext.ToLowerInvariant())
            {
                case "xlsx":
                    cnStr.Provider = "Microsoft.ACE.OLEDB.12.0";
                    // HDR=No returns the first row as data instead of as column names. IMEX=1
                    // reads mixed-type columns as text.
                    cnStr.Add("Extended Properties", "Excel 12.0 Xml;HDR=No;IMEX=1");
                    break;
                case "xlsb":
                    cnStr.Provider = "Microsoft.ACE.OLEDB.12.0";
                    cnStr.Add("Extended Properties", "Excel 12.0;HDR=No;IMEX=1");
                    break;
                case "xlsm":
                    cnStr.Provider = "Microsoft.ACE.OLEDB.12.0";
                    cnStr.Add("Extended Properties", "Excel 12.0 Macro;HDR=No;IMEX=1");
                    break;
                case "xls":
                    // Older .xls files are opened through the Jet provider rather than ACE.
                    cnStr.Provider = "Microsoft.Jet.OLEDB.4.0";
                    cnStr.Add("Extended Properties", "Excel 8.0;HDR=No;IMEX=1");
                    break;
                default:
                    tabListe = new List<string>();
                    // An unknown extension yields an empty sheet list and a null connection,
                    // without touching the file.
                    dbConn = null;
                    return;
            }

            cnStr.DataSource = filename;
            cnStr.PersistSecurityInfo = false;


            tabListe = new List<string>();
            dbConn = new OleDbConnection(cnStr.ConnectionString);
            // The connection stays open for the caller, who must close it. It is closed here only
            // when the workbook has no sheets.
            dbConn.Open();
            DataSet excelSchema = new DataSet("Excelfile");

            DataTable tabSchema = dbConn.GetSchema("TABLES");
            excelSchema.Tables.Add("TABLES");
            foreach (Constraint c in tabSchema.Constraints)
            {

            }
            foreach (DataColumn col in tabSchema.Columns)
            {
                excelSchema.Tables["TABLES"].Columns.Add(col.ColumnName);
            }
            foreach (DataRow row in tabSchema.Rows)
            {
                excelSchema.Tables["TABLES"].Rows.Add(row.ItemArray);
            }
            // With no sheets the caller gets a null connection and an empty list, as for an
            // unknown extension.
            if (excelSchema.Tables["TABLES"].Rows.Count == 0)
            {
                // Exit.
                tabListe = new List<string>();
                dbConn.Close();
                dbConn = null;
                return;
            }
            else if (excelSchema.Tables["TABLES"].Rows.Count == 1)
            {
                tabName = excelSchema.Tables["TABLES"].Rows[0][excelSchema.Tables["TABLES"].Columns["TABLE_NAME"]].ToString();
                tabListe.Add(tabName);
                return;
            }
            foreach (DataRow row in excelSchema.Tables["TABLES"].Rows)
            {
                tabListe.Add(row[excelSchema.Tables["TABLES"].Columns["TABLE_NAME"]].ToString());
            }
        }

        public static uint GetUintFromString(string pText)
        {
            if (pText == null) return 0;
            // Spaces are removed first, so "1 234" parses as 1234.
            pText = pText.Replace(" ", "");
            uint erg = 0;
            // Null, empty, negative, non-numeric and overflowing input all give 0, so a result of
            // 0 cannot be told apart from a parse failure.
            if (!uint.TryParse(pText, out erg))
            {
                return 0;
            }
            if (erg > 0)
            {
                return erg;
            }
            return 0;
        }
    }
}
