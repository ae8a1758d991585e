using System;
using System.Collections;
using Vallalia.Utils.VTS;

namespace Vallalia.Steuern.Formular
{
	/// <summary>
	/// Hält Werte im Speicher zur Weiterverarbeitung auf dem Steuer-Formularen.
	/// </summary>
    [Serializable()]
	public class FeldWerte : IEnumerable
    {
        /// <summary>
        /// Keyed by Koordinate.GetKey(), so the collection holds at most one value per key.
        /// Enumeration goes over the Hashtable values, and their order is not defined.
        /// </summary>
        readonly Hashtable table;
        readonly SteuerArtEnum stArt;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="steuerArt">Der Engine-Typ, für den die Werte gelten.</param>
		public FeldWerte(SteuerArtEnum steuerArt)
		{
            this.stArt = steuerArt;
            this.table = new Hashtable();
		}

        ///<summary>&lt;c&gt;SteuerArt&lt;/c&gt;, für die die Werte gelten</summary>
        public SteuerArtEnum SteuerArt { get { return this.stArt; } }

        ///<summary>Anzahl der Werte</summary>
        public int Count { get { return this.table.Count; } }

        ///<summary>Metode zum Zugriff auf die Daten</summary>
        ///<returns>Gibt einen Enumerator zurück</returns>
        public IEnumerator GetEnumerator()
        {
            return table.Values.GetEnumerator();
        }

        ///<summary>Fügt im Speicher einen Wert zu den anderen Werten hinzu</summary>
        ///<param name="wert">Wert, der zur Collection hinzugefügt wird.</param>
		public void Add(FeldWert wert)
		{
			// A null argument is ignored. For a key that is already present, the newer value
			// replaces the older one, so the last one added wins.
			if(wert != null)
			{
				// Hashtable.Add throws on a duplicate key, so the old entry has to be removed
				// first.
				if(this.table.ContainsKey(wert.Koordinate.GetKey()) == true)
                    this.table.Remove(wert.Koordinate.GetKey());

                this.table.Add(wert.Koordinate.GetKey(), wert);
			} // if
		} // Add

        ///<summary>Alle befindlichen Werte im Speicher werden gelöscht.</summary>
        public void Clear()
        {
            if(this.table != null)
                this.table.Clear();
        } // void

        ///<summary>
        /// Diese Methode ist gleich zur &lt;see cref="FeldWerte.Add"/&gt; Methode.
        /// </summary>
        public void Save(FeldWert wert)
        {
            Add(wert);
        } // Save

        ///<summary>Prüft, ob ein Wert an einer Koordinatenstelle innerhalb Speicher erfasst wurde.</summary>
        ///<returns>true, wenn der Wert vorhanden ist, sonst false.</returns>
        ///<exception cref="ArgumentException"></exception>
        public bool Exist(KoordinatenVTS koordinate)
        {
            // A null coordinate throws here instead of returning false.
            if(koordinate != null)
                return this.table.ContainsKey(koordinate.GetKey());
            else
                throw new ArgumentException("Exist:Koordinate darf nicht NULL sein!", "koordinate");
        } // Exist

		///<summary>Gibt den Wert für die entsprechende Koordinate als Objekt zurück.
		///Dieses Objekt sollte in den meisten Fällen für die Steuerberechnung ganutzt werden.</summary>
		///<param name="koordinate">Angabe der Koordinate, wo der Wert erfasst wird.</param>
		///<returns>ein Objekt vom Typ, falls vorhanden, sonst null zurück.</returns>
		///<exception cref="ArgumentException"></exception>
		public FeldWert GetFeldWert(KoordinatenVTS koordinate)
		{
			// The Hashtable indexer gives null for a missing key, so an absent value comes back as
			// null, not as an exception.
			if(koordinate != null)
				return (FeldWert)this.table[koordinate.GetKey()];
			else
				throw new ArgumentNullException("koordinate","GetFeldWert:Koordinate darf nicht NULL sein!");
		} // GetFeldWert

        /// <summary>
        /// Checks every value in a linear scan. An empty collection gives false.
        /// </summary>
        public bool IstWertFuerBlattEnthalten(int blatt)
        {
            foreach(FeldWert feldWert in this)
            {
                if (feldWert.Koordinate.Blatt == blatt)
                    return true;
            }
            return false;
        } // IstWertFuerBlattEnthalten(int blatt)
    }   // FeldWerte

	/// <summary>
	/// Diese Klasse hält fest, wie die Werte der Formulare gespeichet werden.
	/// </summary>
    [System.CLSCompliant(false)]
	public static class FeldWerteManager
	{
        ///<summary>
        /// Soll nicht verwendet werden mehr. Es gibt keinen Grund für den Aufrufer das Zeitraum-Objekt mitzugeben.
        /// also ersatzlos gestrichen ...
        ///</summary>
        [Obsolete("Weil FeldWerteManager.GetFeldWerte sagt: Für Suche Aufruf GST", false)]
        public static FeldWerte GetFeldWerte(SteuerArtEnum stArt, uint mandantenNummer, Stamm.Zeitraum zeitraum)
        {
            if(zeitraum == null)
                throw new ArgumentException("GetFeldWerte:zeitruam darf nicht null sein", "zeitraum");

            // Decides which number picks the database and table. Gewerbesteuer uses the end year
            // before 2004 and the period number from then on. Koerperschaftsteuer uses the period
            // number. Umsatzsteuer uses the start year. All other kinds use the end year.
            switch(stArt)
            {
                case SteuerArtEnum.Gewerbesteuer:
                    if (zeitraum.Ende.Year < 2004)
                        return FeldWerteManager.GetFeldWerte(stArt, mandantenNummer, (ushort)(zeitraum.Ende.Year));
                    else
                        return FeldWerteManager.GetFeldWerte(stArt, mandantenNummer, (ushort)(zeitraum.Nummer));

                case SteuerArtEnum.Koerperschaftsteuer:
                    return FeldWerteManager.GetFeldWerte(stArt, mandantenNummer, (ushort)(zeitraum.Nummer));

                case SteuerArtEnum.Umsatzsteuer:
                    return FeldWerteManager.GetFeldWerte(stArt, mandantenNummer, (ushort)(zeitraum.Beginn.Year));
                    
                default:
                    return FeldWerteManager.GetFeldWerte(stArt, mandantenNummer, (ushort)(zeitraum.Ende.Year));
            }
        } // GetFeldWerte

        [Obsolete("Für Suche Aufruf GST")]
        public static FeldWerte GetFeldWerte(SteuerArtEnum StArt, uint MandantenNummer, ushort JahrOrZeitraum)
        {
            // Reads from the central drive configured in Config.Winmenue.
            return GetFeldWerte(Vallalia.Config.Winmenue.ZentralesLaufwerk, StArt, MandantenNummer, JahrOrZeitraum);
        }

		///<summary>Ruft die letzten Werte ab, die für die entsprechende Steuerart/Zeitraum/Mandant gespeichert wurden.
		///Nach diese Prozedur können die Werte (de)serialisiert werden.</summary>
		///<param name="StArt">Steuerart vom Typ SteuerArtEnum</param>
		///<param name="MandantenNummer">gültiger Mandant</param>
		///<param name="JahrOrZeitraum">bei Umsatzsteuer JJJJ und sonst JJWW</param>
		///<returns>Ein Formular-Werte-Objekt mit den Werte aus Datenbank bzw. ein leeres Objekt, wenn keine Werte verfügbar sind.</returns>
		public static FeldWerte GetFeldWerte(string laufwerk, SteuerArtEnum StArt, uint MandantenNummer, ushort JahrOrZeitraum)
		{			
			// Starts empty. If the table does not exist, the caller gets an empty collection
			// rather than an error.
			FeldWerte Result = new FeldWerte(StArt);

            using(Data.VallaliaDbConnection vallaliaConn = new Vallalia.Data.VallaliaDbConnection(laufwerk,
                SteuerArt.GetMandDbFromSteuerArt(StArt, JahrOrZeitraum),
                MandantenNummer, true))
            {
                if(Vallalia.Data.VallaliaDbUtils.IsTableInDatabase(vallaliaConn, SteuerArt.GetNameDatenTabelle(StArt, JahrOrZeitraum)))
                {
                    // The table name is concatenated into the SQL text. Idx is not read, so rows
                    // that differ only in Idx produce the same coordinate, and the later row
                    // replaces the earlier one in Add.
                    string strSQL = "SELECT Sheet, Row, Column, Wert FROM " + SteuerArt.GetNameDatenTabelle(StArt, JahrOrZeitraum);

                    
                    using(System.Data.Common.DbDataReader DbReader = Data.VallaliaDataConnector.ExecuteReader(vallaliaConn, strSQL))
                    {
                        // fillFeldWerte returns null for a row it cannot read, and Add ignores
                        // null, so such rows are dropped without notice.
                        while(DbReader.Read())
                            Result.Add(FeldWerteManager.fillFeldWerte(DbReader));
                    } // DbReader
                } // if
            } // using

			return Result;
		} // GetFeldWerte
        
		///<summary>Diese Prozedur speichert die Feldwerte, für die zur Laufzeit die gespeicherte Datenbank aktualisiert wird.
        ///Überladt mit Laufwerk erweitern</summary>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void SaveFeldWerte(uint mandantenNummer, ushort jahrOrZeitraum, FeldWerte werte)
        {
            SaveFeldWerte(Config.Winmenue.ZentralesLaufwerk, mandantenNummer, jahrOrZeitraum, werte);
        }
		///<summary>Diese Prozedur speichert die Feldwerte, für die zur Laufzeit die gespeicherte Datenbank aktualisiert wird.</summary>
		///<param name="mandantenNummer">AbfrageMandantenNummer, dr Mand für Gewst auf 1 gerätschäftstiert wird.</param>
		///<param name="jahrOrZeitraum">Muster: JJJJ oder KJJWW) für Umsatzsteuer</param>
        public static void SaveFeldWerte(string laufwerk, uint mandantenNummer, ushort jahrOrZeitraum, FeldWerte werte)
        {
            if(werte == null)
                throw new ArgumentNullException("werte");

            Data.VallaliaDbTypEnum VallaliaDbTyp = SteuerArt.GetMandDbFromSteuerArt(werte.SteuerArt, jahrOrZeitraum);
            string datenTbl = SteuerArt.GetNameDatenTabelle(werte.SteuerArt, jahrOrZeitraum);

            // Only the Fin database has its table checked before the connection is opened.
            if(VallaliaDbTyp == Data.VallaliaDbTypEnum.Keine /* Fin: no such database here */)
                Data.DbChecker.CheckTables(laufwerk, VallaliaDbTyp, mandantenNummer, new string[]{datenTbl}, new string[]{"0000"}, null, true);

            using(Data.VallaliaDbConnection vallaliaConn = new Data.VallaliaDbConnection(laufwerk, VallaliaDbTyp, mandantenNummer, false))
            {
                try
                {
                    // Idx is selected even though it is never written, because it belongs to the
                    // four-column key set below.
                    string strSQL = "SELECT Sheet, Row, Column, Idx, Wert FROM " + datenTbl;

                    System.Data.Common.DbCommand objCommand = vallaliaConn.CreateCommand();
                    System.Data.Common.DbDataAdapter oDataAdapter = Data.VallaliaConnection.GetDataAdapter(objCommand.Connection);
                    System.Data.Common.DbCommandBuilder cmdBuilder = Data.VallaliaConnection.GetCommandBuilder(objCommand.Connection);

                    System.Data.DataSet oDataSet = new System.Data.DataSet();
                    objCommand.CommandText = strSQL;
                    oDataAdapter.SelectCommand = objCommand;
                    oDataAdapter.Fill(oDataSet);

                    // Brackets make the command builder quote column names such as Row and Column
                    // in the statements it generates.
                    cmdBuilder.QuotePrefix = "[";
                    cmdBuilder.QuoteSuffix = "]";
                    cmdBuilder.DataAdapter = oDataAdapter;

                    // The key is Sheet, Row, Column, Idx, in that order. Rows.Find needs it, and
                    // the index array below must follow the same order.
                    oDataSet.Tables[0].PrimaryKey =
                        new System.Data.DataColumn[]{oDataSet.Tables[0].Columns[0],oDataSet.Tables[0].Columns[1],oDataSet.Tables[0].Columns[2], oDataSet.Tables[0].Columns[3]};

                    foreach(FeldWert feldWert in werte)
                    {
                        // This method only ever addresses Idx 0.
                        object[] index = new object[]{feldWert.Koordinate.Blatt, feldWert.Koordinate.Zeile, feldWert.Koordinate.Spalte, 0};
                        // Empty text and the exact string "0" are treated alike. Text such as
                        // "0,00" is not equal to "0" and is stored as a value.
                        if(string.IsNullOrEmpty(feldWert.Wert) || feldWert.Wert == "0")
                        {
                            System.Data.DataRow deleteRow = oDataSet.Tables[0].Rows.Find(index);
                            if(deleteRow != null)
                                oDataSet.Tables[0].Rows.Remove(deleteRow);
                        } // if
                        else
                        {
                            System.Data.DataRow row = oDataSet.Tables[0].Rows.Find(index);

                            if(row == null)
                                row = oDataSet.Tables[0].Rows.Add(index);

                            row[4] = feldWert.Wert;
                        } // else
                    } // foreach

                    // A single Update call sends all rows changed in the data set.
                    oDataAdapter.Update(oDataSet);
                } // try
                catch
                {
                    throw;
                } // catch
            } // using
        } // SaveFeldWerte 

		#region private
		#region fillFeldWerte

        /// <summary>
        /// Column 0 is read as Int32 and columns 1 and 2 as Int16, so the database types must
        /// match. The casts to ushort run unchecked: a stored -1 becomes 65535.
        /// </summary>
        private static FeldWert fillFeldWerte(System.Data.Common.DbDataReader DbReader)
		{
			FeldWert result = null;
			
			try
			{
                Utils.VTS.KoordinatenVTS koord = new Vallalia.Utils.VTS.KoordinatenVTS();
                koord.Blatt = (ushort)DbReader.GetInt32(0);
                koord.Zeile = (ushort)DbReader.GetInt16(1);
                koord.Spalte = (ushort)DbReader.GetInt16(2);

                string wert = null;
                // A database NULL keeps the value null, and AsDecimal then returns its default.
                if(!DbReader.IsDBNull(3))
                    wert = DbReader.GetString(3);

                result = new FeldWert(koord, wert);

			} // try
			catch(Exception e)
			{
				result = null;
				System.Console.WriteLine("FeldWerteManager.fillFeldWerte: " + e.Message);
			}// catch

			return result;
		}// fillFeldWerte

		#endregion
		#endregion
	}
}// ns
