namespace Vallalia.Bilanz
{
    using Vallalia.Data;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    
    /// <summary>
    /// Klasse zur Verwaltung des Bilanzergebnis.
    /// </summary>
    [Serializable]
    public class BilanzErgebnis
    {
        /// <summary>
        /// Zeitraum für das die Ergebnisse gelten.
        /// </summary>
        private uint zeitraum;
        /// <summary>
        /// L-St wird für die Vorauszahlungen genutzt.
        /// </summary>
        private bool lstFlag;
        /// <summary>
        /// L-St - Ergebnis 1.
        /// </summary>
        private double lStErgebnis1;
        /// <summary>
        /// L-St - Art 1.
        /// </summary>
        private LstArt lstArt1;
        /// <summary>
        /// L-St - Erfassung Nummer für das letzte Ergebnis.
        /// </summary>
        private int lStErfassung1;
        /// <summary>
        /// L-St - Ergebnis 2.
        /// </summary>
        private double lStErgebnis2;
        /// <summary>
        /// L-St - Art 2.
        /// </summary>
        private LstArt lstArt2;
        /// <summary>
        /// L-St - Erfassung Nummer für das vorletzte Ergebnis.
        /// </summary>
        private int lStErfassung2;
        /// <summary>
        /// L-St - Ergebnis 3.
        /// </summary>
        private double lStErgebnis3;
        /// <summary>
        /// L-St - Art 3.
        /// </summary>
        private LstArt lstArt3;
        /// <summary>
        /// L-St - Erfassung Nummer für das vor vorletzte Ergebnis.
        /// </summary>
        private int lStErfassung3;
        
        /// <summary>
        /// Ruft den Zeitraum für das die Ergebnisse gelten. ab oder legt diesen fest.
        /// </summary>
        public uint Zeitraum
        {
            get
            {
                return this.zeitraum;
            }

            set
            {
                this.zeitraum = value;
            }
        }
        
        /// <summary>
        /// Ruft ab ob diese Zeile für l-st ist.
        /// </summary>
        public bool LstFlag
        {
            get
            {
                return this.lstFlag;
            }

            set
            {
                this.lstFlag = value;
            }
        }
        
        /// <summary>
        /// Ruft das L-St - Ergebnis 1 der Berechnung ab oder legt dieses fest .
        /// </summary>
        public double LStErgebnis1
        {
            get
            {
                return this.lStErgebnis1;
            }

            set
            {
                this.lStErgebnis1 = value;
            }
        }
        
        /// <summary>
        /// Ruft die L-St Art der Berechnung ab oder legt diese fest.
        /// </summary>
        public LstArt LstArt1
        {
            get
            {
                return this.lstArt1;
            }

            set
            {
                this.lstArt1 = value;
            }
        }
        
        /// <summary>
        /// Ruft  L-St - Erfassung Nummer für das letzte Ergebnis ab oder legt diese fest.
        /// </summary>
        public int LStErfassung1
        {
            get
            {
                return this.lStErfassung1;
            }

            set
            {
                this.lStErfassung1 = value;
            }
        }
        
        /// <summary>
        /// Ruft das L-St - Ergebnis 2 der Berechnung ab oder legt dieses fest .
        /// </summary>
        public double LStErgebnis2
        {
            get
            {
                return this.lStErgebnis2;
            }

            set
            {
                this.lStErgebnis2 = value;
            }
        }
        
        /// <summary>
        /// Ruft die L-St Art der Berechnung ab oder legt diese fest.
        /// </summary>
        public LstArt LstArt2
        {
            get
            {
                return this.lstArt2;
            }

            set
            {
                this.lstArt2 = value;
            }
        }
        
        /// <summary>
        /// Ruft  L-St - Erfassung Nummer für das vorletzte Ergebnis ab oder legt diese fest.
        /// </summary>
        public int LStErfassung2
        {
            get
            {
                return this.lStErfassung2;
            }

            set
            {
                this.lStErfassung2 = value;
            }
        }
        
        /// <summary>
        /// Ruft das L-St - Ergebnis 3 der Berechnung ab oder legt dieses fest .
        /// </summary>
        public double LStErgebnis3
        {
            get
            {
                return this.lStErgebnis3;
            }

            set
            {
                this.lStErgebnis3 = value;
            }
        }
        
        /// <summary>
        /// Ruft die L-St Art der Berechnung ab oder legt diese fest.
        /// </summary>
        public LstArt LstArt3
        {
            get
            {
                return this.lstArt3;
            }

            set
            {
                this.lstArt3 = value;
            }
        }
        
        /// <summary>
        /// Ruft  L-St - Erfassung Nummer für das vor vorletzte Ergebnis ab oder legt diese fest.
        /// </summary>
        public int LStErfassung3
        {
            get
            {
                return this.lStErfassung3;
            }

            set
            {
                this.lStErfassung3 = value;
            }
        }
    }
    
    /// <summary>
    /// Klasse zum Laden und Speichern des Bilanzergebnis.
    /// </summary>
    public static class BilanzErgebnisManager
    {
        /// <summary>
        /// Enthält die Spaltennamen aus der Bilanzergebnis.
        /// </summary>
        private static readonly string sqlColumns = "zeitraum, lstFlag, lStErgebnis1, lstArt1, lStErfassung1, lStErgebnis2, lstArt2, lStErfassung2, lStErgebnis3, lstArt3, lStErfassung3";
        
        /// <summary>
        /// Enthält den Namen der Tabelle.
        /// </summary>
        private static readonly string table = "bilanzergebnisst";
        
        /// <summary>
        /// Lädt die BilanzErgebnisse (vom angegebenen internen Mandant).
        /// </summary>
        /// <param name="laufwerk"> Das Zentrallaufwerk. </param>
        /// <param name="mandant"> Der interne Mandant. </param>
        /// <param name="zeitraume"> Die Zeiträume der zurückzugebenden BilanzErgebnisse. </param>
        /// <returns> Liste mit BilanzErgebnis. </returns>
        public static List<BilanzErgebnis> LoadBilanzergebnisSt(string laufwerk, uint mandant, IEnumerable<uint> zeitraume)
        {
            // Validation is the same in both entry points, so bad arguments fail before any
            // database connection is opened.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            }

            // mandant is unsigned, so this check rejects only 0.
            if (mandant <= 0)
            {
                throw new ArgumentException("Keine gültige Mandantennummer angegeben.");
            }

            if (zeitraume == null)
            {
                throw new ArgumentNullException("zeitraume");
            }

            // The connection is disposed when this block ends, so the inner overload must read
            // every row into the list before it returns.
            using (var vallaliaDbCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Stammdaten, mandant, true))
            {
                return LoadBilanzergebnisSt(vallaliaDbCon, zeitraume);
            }
        }
        
        /// <summary>
        /// Lädt die BilanzErgebnisse (vom angegebenen Mandant über die angegebene Verbindung).
        /// </summary>
        /// <param name="mandCon"> Verbindung zum Mandanten. </param>
        /// <param name="zeitraume"> Die Zeiträume der zurückzugebenden BilanzErgebnisse. </param>
        /// <returns> Liste mit BilanzErgebnis. </returns>
        public static List<BilanzErgebnis> LoadBilanzergebnisSt(VallaliaDbConnection mandCon, IEnumerable<uint> zeitraume)
        {
            if (mandCon == null)
            {
                throw new ArgumentNullException("mandCon");
            }

            if (zeitraume == null)
            {
                throw new ArgumentNullException("zeitraume");
            }

            var ret = new List<BilanzErgebnis>();

            string where = string.Empty;

            // The sequence is copied once so that it is enumerated a single time and its Count is
            // known.
            var zeitraumeList = new List<uint>(zeitraume);
            // With an empty list no WHERE clause is built, so every row of the table is loaded
            // rather than none.
            if (zeitraumeList.Count > 0)
            {
                where = "WHERE zeitraum IN(" +
                    VallaliaDbUtils.JoinCollection(zeitraumeList, mandCon.ServerType) + ")";
            }

            // When where is empty the statement only ends in a trailing space, which does not
            // change the query.
            string sql = "SELECT " + sqlColumns + " FROM " + table + " " + where;

            // All rows are read while the reader is open; nothing in the returned list refers to
            // the reader afterwards.
            using (var reader = VallaliaDataConnector.ExecuteReader(mandCon, sql))
            {
                while (reader.Read())
                {
                    ret.Add(FromReader(reader));
                }
            }
                
            return ret;
        }
        
        /// <summary>
        /// Erzeugt aus einem Reader eine Zeile (aus Tabelle BilanzergebnisSt).
        /// </summary>
        /// <param name="reader"> Ein DbReader. </param>
        /// <returns> Eine BilanzErgebnis. </returns>
        private static BilanzErgebnis FromReader(DbDataReader reader)
        {
            // The names read here must match the columns listed in sqlColumns. The LstArt values
            // are stored as int and cast back without a range check, so an unknown number becomes
            // an undefined LstArt value instead of an error.
            return new BilanzErgebnis
            {
                Zeitraum = VallaliaSQLValues.GetUInt(reader, "zeitraum"),
                LstFlag = VallaliaSQLValues.GetBoolean(reader, "lstFlag"),
                LStErgebnis1 = VallaliaSQLValues.GetDouble(reader, "lStErgebnis1"),
                LstArt1 = (LstArt)VallaliaSQLValues.GetInt(reader, "lstArt1"),
                LStErfassung1 = VallaliaSQLValues.GetInt(reader, "lStErfassung1"),
                LStErgebnis2 = VallaliaSQLValues.GetDouble(reader, "lStErgebnis2"),
                LstArt2 = (LstArt)VallaliaSQLValues.GetInt(reader, "lstArt2"),
                LStErfassung2 = VallaliaSQLValues.GetInt(reader, "lStErfassung2"),
                LStErgebnis3 = VallaliaSQLValues.GetDouble(reader, "lStErgebnis3"),
                LstArt3 = (LstArt)VallaliaSQLValues.GetInt(reader, "lstArt3"),
                LStErfassung3 = VallaliaSQLValues.GetInt(reader, "lStErfassung3")
            };
        }

        /// <summary>
        /// Speichert die BilanzErgebnisse (vom angegebenen internen Mandant).
        /// </summary>
        /// <param name="laufwerk"> Das Zentrallaufwerk. </param>
        /// <param name="mandant"> Der interne Mandant. </param>
        /// <param name="bilanzErgebnis"> Das zu speichernde BilanzErgebnis. </param>
        public static void SaveBilanzergebnisSt(string laufwerk, uint mandant, BilanzErgebnis bilanzErgebnis)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            }

            if (mandant <= 0)
            {
                throw new ArgumentException("Keine gültige Mandantennummer angegeben.");
            }

            if (bilanzErgebnis == null)
            {
                throw new ArgumentNullException("bilanzErgebnis");
            }

            using (var vallaliaDbCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Stammdaten, mandant, false))
            {
                SaveBilanzergebnisSt(vallaliaDbCon, bilanzErgebnis);
            }
        }
        
        /// <summary>
        /// Speichert die BilanzErgebnisse (vom Mandant über die angegebenen Verbindung).
        /// </summary>
        /// <param name="mandCon"> Verbindung zum Mandanten. </param>
        /// <param name="bilanzErgebnis"> Das zu speichernde BilanzErgebnis. </param>
        public static void SaveBilanzergebnisSt(VallaliaDbConnection mandCon, BilanzErgebnis bilanzErgebnis)
        {
            if (mandCon == null)
            {
                throw new ArgumentNullException("mandCon");
            }
            
            if (bilanzErgebnis == null)
            {
                throw new ArgumentNullException("bilanzErgebnis");
            }
            
             // Zeitraum is the key of the update and of the insert, so 0 is rejected before any
             // statement runs.
             if (bilanzErgebnis.Zeitraum == 0)
            {
                throw new ArgumentException("Im Bilanzergebnis wurde kein Zeitraum angegeben.");
            }

            // This is an upsert in two steps: update the row for the period, then insert it if
            // none existed. Only the period is used to find the row, so there is at most one row
            // per Zeitraum written by this method.
            string sql = "UPDATE " + table +
                " SET LstFlag = @LstFlag, LstArt1 = @LstArt1, LStErfassung1 = @LStErfassung1, LStErgebnis1 = @LStErgebnis1" +
                ", LstArt2 = @LstArt2, LStErfassung2 = @LStErfassung2, LStErgebnis2 = @LStErgebnis2, LstArt3 = @LstArt3, LStErfassung3 = @LStErfassung3, LStErgebnis3 = @LStErgebnis3" +
                " WHERE Zeitraum = @Zeitraum";
            
            // The values are listed in the same order as the parameters appear in the statement,
            // with Zeitraum last; the LstArt enums are written as their int values to match how
            // FromReader reads them.
            int affectedRows = VallaliaDataConnector.ExecuteNonQuery(
                mandCon,
                sql,
                bilanzErgebnis.LstFlag, (int)bilanzErgebnis.LstArt1, bilanzErgebnis.LStErfassung1, bilanzErgebnis.LStErgebnis1
                , (int)bilanzErgebnis.LstArt2, bilanzErgebnis.LStErfassung2, bilanzErgebnis.LStErgebnis2, (int)bilanzErgebnis.LstArt3, bilanzErgebnis.LStErfassung3
                , bilanzErgebnis.LStErgebnis3, bilanzErgebnis.Zeitraum);
            // No row was updated, so the period has no row yet and a new one is inserted. Here
            // Zeitraum comes first, following the order of the INSERT column list.
            if (affectedRows == 0)
            {
                VallaliaDataConnector.ExecuteNonQuery(
                    mandCon,
                    "INSERT INTO " + table + "(Zeitraum, LstFlag, LstArt1, LStErfassung1, LStErgebnis1" +
                    ", LstArt2, LStErfassung2, LStErgebnis2, LstArt3, LStErfassung3, LStErgebnis3)" +
                    " VALUES" +
                    "(@Zeitraum, @LstFlag, @LstArt1, @LStErfassung1, @LStErgebnis1" +
                    ", @LstArt2, @LStErfassung2, @LStErgebnis2, @LstArt3, @LStErfassung3, @LStErgebnis3)",
                    bilanzErgebnis.Zeitraum, bilanzErgebnis.LstFlag, (int)bilanzErgebnis.LstArt1, bilanzErgebnis.LStErfassung1, bilanzErgebnis.LStErgebnis1
                    , (int)bilanzErgebnis.LstArt2, bilanzErgebnis.LStErfassung2, bilanzErgebnis.LStErgebnis2, (int)bilanzErgebnis.LstArt3, bilanzErgebnis.LStErfassung3
                    , bilanzErgebnis.LStErgebnis3);
            }
        }
    }
}
