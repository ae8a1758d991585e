/*
 * Reads and writes the debtor and creditor account records (tables Debitoren and Kreditoren) of
 * one client database, together with their direct-debit mandate rows and their linked addresses.
 * Every full-record read follows the same path. GetSqlString builds a SELECT whose first 38
 * columns are in a fixed order, the reader runs on a caller's connection, and FillPersKonto maps
 * each row by position for those columns and by name for the rest. Saves first try an UPDATE keyed
 * on the account number and fall back to an INSERT only after CheckExistingKontoNummer finds the
 * number unused. Overloads taking a drive and client number open their own connection, pass it on
 * and dispose it on return. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using Vallalia.Config;
using Vallalia.Data;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Summary description for PersKontenManager.
	/// </summary>
	[CLSCompliant(false)]
	public static class PersKontenManager
	{
		#region Methoden

		#region public class static PersKonten GetDebitoren  .
    /// <summary>
		/// liest die Debitoren eines Mandanten und gibt diese als Liste zurück.
		/// </summary>
		[Obsolete("Überladung mit Laufwerk verwenden.",true)]
		public static PersKonten GetDebitoren(uint mandant)
		{
			// Marked obsolete with the error flag set to true, so any call site fails to compile.
			// The body only forwards Winmenue.ZentralesLaufwerk to the drive overload.
			return GetDebitoren(Winmenue.ZentralesLaufwerk, mandant);
		}

	/// <summary>
		/// liest die Debitoren eines Mandanten und gibt diese als Liste zurück.
		/// </summary>
		public static PersKonten GetDebitoren(string laufwerk, uint mandant)
		{
			// The connection lives only for this call and is disposed after every row has been
			// read, so the returned list holds no open reader.
			using (VallaliaDbConnection netCr = new VallaliaDbConnection(laufwerk,VallaliaDbTypEnum.Mand, mandant, true))
			{
				return GetDebitoren(netCr);
			}
		}

    /// <summary>
    /// liest die Debitoren eines Mandanten und gibt diese als Liste zurück.
    /// </summary>
    public static PersKonten GetDebitoren(string vallaliaLw, uint mandant, IEnumerable<ulong> kontenList)
    {
      // Same as the drive overload but limited to the given numbers. A null list reads the whole
      // table.
      using (VallaliaDbConnection netCr = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mand, mandant, true))
      {
        return GetDebitoren(netCr, kontenList);
      }
    }


		/// <summary>
		/// Passing null as the number list gives a SELECT with no WHERE clause and no ORDER BY, so
		/// all debtors come back in whatever order the database returns them.
		/// </summary>
		public static PersKonten GetDebitoren(VallaliaDbConnection netCr)
		{
      return GetDebitoren(netCr, (IEnumerable<ulong>)null);
		}

    /// <summary>
    /// Returns only the debtor numbers for the whole table, in ascending order. The null list and
    /// the zero bounds leave out any filter. Only column 0 is read, although the list query also
    /// selects name and address code.
    /// </summary>
    public static List<ulong> GetDebitorenList(VallaliaDbConnection netCr)
    {
      List<ulong> list = null;
      using (DbDataReader sdr = VallaliaDataConnector.ExecuteReader(netCr, GetSqlStringForList(netCr.ServerType, PersKontenTyp.Debitor, null, 0, 0, true), ""))
      {
        list = new List<ulong>();
        while (sdr.Read())
        {
          list.Add(VallaliaSQLValues.GetULong(sdr, 0));
        }
      }
      return list;
    }

    /// <summary>
    /// Both bounds are inclusive, and the range filter applies only when both are greater than
    /// zero. For example, 10000 and 19999 yield WHERE Debitorennummer &gt;=10000 AND
    /// Debitorennummer &lt;= 19999, while 0 and 19999 return every debtor. Results are ordered by
    /// number.
    /// </summary>
    public static PersKonten GetDebitoren(VallaliaDbConnection netCr, ulong kontoVon, ulong kontoBis)
		{
      PersKonten list = null;
			using (DbDataReader sdr = VallaliaDataConnector.ExecuteReader(netCr, GetSqlString(netCr.ServerType, PersKontenTyp.Debitor, null, kontoVon, kontoBis, true), ""))
			{
				list = new PersKonten();
				while (sdr.Read())
				{
					// Typ must be set before FillPersKonto runs, because that method uses Typ to
					// decide whether to read the debtor-only columns and create DebitorDaten.
					var pk = new PersKonto {Typ = PersKontenTyp.Debitor};
					FillPersKonto(sdr, pk);
					list.AddPersKonto(pk);
				}
			}
			return list;
		}

    /// <summary>
    /// The IN list is built by VallaliaDbUtils.JoinCollection for the connection's server type, and
    /// a null list drops the WHERE clause. No ORDER BY is added, so the result follows database
    /// order rather than the order of kontenList.
    /// </summary>
    public static PersKonten GetDebitoren(VallaliaDbConnection netCr, IEnumerable<ulong> kontenList)
    {
      PersKonten list = null;
      using (DbDataReader sdr = VallaliaDataConnector.ExecuteReader(netCr, GetSqlString(netCr.ServerType, PersKontenTyp.Debitor, kontenList, 0, 0, false), ""))
      {
        list = new PersKonten();
        while (sdr.Read())
        {
          var pk = new PersKonto { Typ = PersKontenTyp.Debitor };
          FillPersKonto(sdr, pk);
          list.AddPersKonto(pk);
        }
      }
      return list;
    }

    /// <summary>
    /// Bankenlastschriften Stammdaten setzen
    /// </summary>
    /// <param name="vallaliaLaufwerk">Laufwerk des Mandanten</param>
    /// <param name="mandantenNummer">Netcr-Mandant</param>
    /// <param name="debitor">Debitor mit Personenkonto.DebitorDaten != null</param>
    [UsesTable(VallaliaDbTypEnum.Mand, "bankenlastschriften")]
    public static void LoadBankenLastschriften(string vallaliaLaufwerk, uint mandantenNummer, PersKonto debitor)
    {
      // Only a creditor is rejected here. Any other non-debtor type still reaches the connection
      // overload, whose own check demands exactly Debitor and throws there.
      if (debitor.Typ == PersKontenTyp.Kreditor)
      {
        throw new ArgumentException("debitor");
      }

      using (var netCr = new VallaliaDbConnection(vallaliaLaufwerk, VallaliaDbTypEnum.Mand, mandantenNummer, true))
      {
        LoadBankenLastschriften(netCr, debitor);
      }
    }

    /// <summary>
    /// Bankenlastschriften Stammdaten setzen
    /// </summary>
    /// <param name="dbcMand">DB-Verbindung</param>
    /// <param name="debitor">Debitor mit Personenkonto.DebitorDaten != null</param>
    public static void LoadBankenLastschriften(VallaliaDbConnection dbcMand, PersKonto debitor)
    {
      // Because of the null-conditional, a null debitor also fails this check: null?.Typ compares
      // unequal to Debitor. Both null and non-debtor accounts therefore raise ArgumentException
      // rather than NullReferenceException.
      if (debitor?.Typ != PersKontenTyp.Debitor)
      {
        throw new ArgumentException("Das Personenkonto muss vom Typ Debitor sein.", nameof(debitor));
      }

      var lastschrifts = new List<BankenLastschrift>();
      const string cmdText = "SELECT * FROM bankenlastschriften WHERE personenkonto=@personenkonto";
      // The account number is passed as a double, matching the double keys used for personenkonto
      // in LoadAllBankenLastschriften.
      using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(dbcMand, cmdText, (double) debitor.Nummer))
      {
        while (dr.Read())
        {
          // HasChanges starts false so that SaveDebitorBankLastschriftDaten skips rows that were
          // only loaded and not edited. PersonenKonto is not filled here, unlike in
          // LoadAllBankenLastschriften, because every row belongs to the given debtor.
          var last = new BankenLastschrift
          {
            MandatsEnde = VallaliaSQLValues.GetDateTime(dr, "mandatsende"),
            Aktuellerseqtp = (SepaSequenceTypes)VallaliaSQLValues.GetInt(dr, "aktuellerseqtp"),
            DatumLetztelast = VallaliaSQLValues.GetDateTime(dr, "datumletztelast"),
            DatumErstelast = VallaliaSQLValues.GetDateTime(dr, "datumerstelast"),
            MandatsReferenz = VallaliaSQLValues.GetString(dr, "mandatsreferenz"),
            DatumSignatur = VallaliaSQLValues.GetDateTime(dr, "datumsignatur"),
            IbanBelastung = VallaliaSQLValues.GetString(dr, "ibanbelastung"),
            CreditorId = VallaliaSQLValues.GetString(dr, "creditorid"),
            Art = VallaliaSQLValues.GetChar(dr, "pkart"),
            Erstlastschriftam = VallaliaSQLValues.GetDateTime(dr, "erstlastschriftam"),
            HasChanges = false
          };
          lastschrifts.Add(last);
        } //while dr.Read
      } //using dr
      // DebitorDaten is dereferenced without a check. The debtor must already carry it, for
      // example from a debtor query, where FillPersKonto creates it for Typ Debitor. A debtor with
      // no mandate rows receives an empty list.
      debitor.DebitorDaten.SetBankenLastschriften(lastschrifts);
    }

    /// <summary>
    /// lädt alle Bankendatenlastschriften auf einmal 
    /// </summary>
    /// <param name="dbcMand">DB-Verbindung</param>
    /// <returns>LastschriftenListe: Personenkonto --> List<BankenLastschrift></returns>
    public static Dictionary<double, List<BankenLastschrift>> LoadAllBankenLastschriften(VallaliaDbConnection dbcMand)
    {
      // Keys are personenkonto values read as double. Look them up with the account number cast to
      // double, as LoadBankenLastschriften does for its query.
      var ret = new Dictionary<double, List<BankenLastschrift>>();
      // Rows are appended in read order, so this ORDER BY fixes the order inside each account's
      // list. The latest mandate end comes first, and for equal ends the oldest last-debit date
      // comes first.
      const string cmdText = "SELECT * FROM bankenlastschriften ORDER BY personenkonto ASC, mandatsende DESC, datumletztelast ASC";
      using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(dbcMand, cmdText))
      {
        while (dr.Read())
        {
          var last = new BankenLastschrift
            {
              MandatsEnde = VallaliaSQLValues.GetDateTime(dr, "mandatsende"),
              Aktuellerseqtp = (SepaSequenceTypes) VallaliaSQLValues.GetInt(dr, "aktuellerseqtp"),
              DatumLetztelast = VallaliaSQLValues.GetDateTime(dr, "datumletztelast"),
              DatumErstelast = VallaliaSQLValues.GetDateTime(dr, "datumerstelast"),
              MandatsReferenz = VallaliaSQLValues.GetString(dr, "mandatsreferenz"),
              DatumSignatur = VallaliaSQLValues.GetDateTime(dr, "datumsignatur"),
              IbanBelastung = VallaliaSQLValues.GetString(dr, "ibanbelastung"),
              CreditorId = VallaliaSQLValues.GetString(dr, "creditorid"),
              Art = VallaliaSQLValues.GetChar(dr, "pkart"),
              PersonenKonto = VallaliaSQLValues.GetDouble(dr, "personenkonto"),
              Erstlastschriftam = VallaliaSQLValues.GetDateTime(dr, "erstlastschriftam"),
              HasChanges = false
            };

          List<BankenLastschrift> konten;
          // The first row for an account creates its list. Because rows arrive sorted by account,
          // each list is created once and then filled in sequence.
          if (!ret.TryGetValue(last.PersonenKonto, out konten))
          {
            ret.Add(last.PersonenKonto, konten = new List<BankenLastschrift>());
          }
          konten.Add(last);
        } //while dr.Read
      } //using dr
      return ret;
    } // LoadAllBankenLastschriften


    /// <summary>
    /// Reads at most one row: the IN list holds only nummer, and only the first row is mapped.
    /// Returns null when no debtor has that number. T lets callers receive a PersKonto subclass
    /// filled by the same mapping.
    /// </summary>
    public static T GetDebitor<T>(VallaliaDbConnection netCr, ulong nummer) where T : PersKonto, new()
    {
      using (DbDataReader sdr = VallaliaDataConnector.ExecuteReader(netCr, GetSqlString(netCr.ServerType, PersKontenTyp.Debitor, new[] { nummer }, 0, 0, false)))
      {
        if (sdr.Read())
        {
          var pk = new T { Typ = PersKontenTyp.Debitor };
          FillPersKonto(sdr, pk);

          return pk;
        }
      }
      return null;
    }

    /// <summary>
    /// True when at least one Debitoren row has this number; only the key column is selected.
    /// Unlike CheckExistingKontoNummer, it does not look at Kreditoren or Sachkonten.
    /// </summary>
    public static bool DebitorExists(VallaliaDbConnection rew, int nummer)
    {
      using (var dataReader = VallaliaDataConnector.ExecuteReader(rew, "SELECT Debitorennummer FROM Debitoren WHERE Debitorennummer = " + nummer))
      {
        return dataReader.Read();
      }
    }

    /// <summary>
    /// Creditor counterpart of DebitorExists, checking the Kreditoren table only.
    /// </summary>
    public static bool KreditorExists(VallaliaDbConnection rew, int nummer)
    {
      using (var dataReader = VallaliaDataConnector.ExecuteReader(rew, "SELECT Kreditorennummer FROM Kreditoren WHERE Kreditorennummer = " + nummer))
      {
        return dataReader.Read();
      }
    }

		public static int SaveDebitor(string wmDrive, uint mandNr, PersKonto konto)
		{
			// The connection is opened with its last argument false, whereas every read overload
			// here passes true.
			using (VallaliaDbConnection netCr = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Mand, mandNr, false))
			{
				return SaveDebitor(netCr, konto);
			}
		}
    
    /// <summary>
    /// Returns 0 when an existing row was updated and 1 when a new row was inserted. Throws
    /// SavePersKontoException when the account is not a debtor, or when its number is already used
    /// but the UPDATE did not hit exactly one row.
    /// </summary>
    public static int SaveDebitor(VallaliaDbConnection con, PersKonto konto)
    {
			if (konto.Typ != PersKontenTyp.Debitor)
			{
				throw new SavePersKontoException(konto, "Das Konto ist kein Debitor");
			}

    	int saveResult;
    	// Values are positional. Their order matches the placeholders of updateCmdText, ending
    	// with Aenderung (DateTime.Now), Land and finally the key Debitorennummer, so any change
    	// to the command text needs the same change here. When DebitorDaten is null, the three
    	// flags are written as false and LSTArt as 0.
    	var pars = new object[]
			{
				konto.Bezeichnung,
				konto.Sammelkonto,
				konto.Adresscode,
				konto.TageSkonto1,
				konto.TageSkonto2,
				konto.TageSkonto3,
				konto.TageSkonto4,
				konto.TageSkonto5,
				konto.ProzentSkonto1,
				konto.ProzentSkonto2,
				konto.ProzentSkonto3,
				konto.ProzentSkonto4,
				konto.ProzentSkonto5,
				konto.Bankleitzahl1,
				konto.Bankleitzahl2,
				konto.Bankleitzahl3,
				konto.Bankleitzahl4,
				konto.Bankleitzahl5,
				konto.Kontonummer1,
				konto.Kontonummer2,
				konto.Kontonummer3,
				konto.Kontonummer4,
				konto.Kontonummer5,
				konto.IBAN1,
				konto.IBAN2,
				konto.IBAN3,
				konto.IBAN4,
				konto.IBAN5,
				konto.Selektion,
				konto.IdNummer,
				konto.Nettotage,
				konto.Suchname,
				konto.OposFreigabe,
				konto.DebitorDaten != null && konto.DebitorDaten.Mahngebuehren,
				konto.DebitorDaten != null && konto.DebitorDaten.FactoringTeilnahme,
				konto.DebitorDaten != null && konto.DebitorDaten.EinzugAbbuchung,
				konto.DebitorDaten != null ? (int) konto.DebitorDaten.LastschriftArt : 0,
				DateTime.Now,
				konto.Land,
				(int) konto.Nummer
      };

      const string updateCmdText = "Update Debitoren set Kontobezeichnung = @Kontobezeichnung, Sammelkonto = @Sammelkonto, Adresscode = @Adresscode, TageSkonto1 = @TageSkonto1, TageSkonto2 = @TageSkonto2, TageSkonto3 = @TageSkonto3, TageSkonto4 = @TageSkonto4, TageSkonto5 = @TageSkonto5, ProzentSkonto1 = @ProzentSkonto1, ProzentSkonto2 = @ProzentSkonto2, ProzentSkonto3 = @ProzentSkonto3, ProzentSkonto4 = @ProzentSkonto4, ProzentSkonto5 = @ProzentSkonto5, Bankleitzahl1 = @Bankleitzahl1, Bankleitzahl2 = @Bankleitzahl2, Bankleitzahl3 = @Bankleitzahl3, Bankleitzahl4 = @Bankleitzahl4, Bankleitzahl5 = @Bankleitzahl5, Kontonummer1 = @Kontonummer1, Kontonummer2 = @Kontonummer2, Kontonummer3 = @Kontonummer3, Kontonummer4 = @Kontonummer4, Kontonummer5 = @Kontonummer5, IBAN1 = @IBAN1, IBAN2 = @IBAN2, IBAN3 = @IBAN3, IBAN4 = @IBAN4, IBAN5 = @IBAN5, Selektion = @Selektion, IDNummer = @IDNummer, Nettotage = @Nettotage, Suchname = @Suchname, OposFreigabe = @OposFreigabe, Mahngebuehren = @Mahngebuehren, FactoringTeilnahme = @FactoringTeilnahme, EinzugAbbuchung = @EinzugAbbuchung, LSTArt = @LSTArt, Aenderung = @Aenderung, Land = @Land  where Debitorennummer=@Debitorennummer";
	    // The insert puts the account number first and writes DateTime.Now to Erstanlage instead
	    // of Aenderung. Its values come from the separately built array below, in the same column
	    // order.
	    const string insertCmdText = "Insert into Debitoren (Debitorennummer, Kontobezeichnung, Sammelkonto, Adresscode, TageSkonto1, TageSkonto2, TageSkonto3, TageSkonto4, TageSkonto5, ProzentSkonto1, ProzentSkonto2, ProzentSkonto3, ProzentSkonto4, ProzentSkonto5, Bankleitzahl1, Bankleitzahl2, Bankleitzahl3, Bankleitzahl4, Bankleitzahl5, Kontonummer1, Kontonummer2, Kontonummer3, Kontonummer4, Kontonummer5, IBAN1, IBAN2, IBAN3, IBAN4, IBAN5, Selektion, IDNummer, Nettotage, Suchname, OposFreigabe, Mahngebuehren, FactoringTeilnahme,EinzugAbbuchung,LSTArt,Erstanlage,Land) VALUES(@Kreditorennummer, @Kontobezeichnung, @Sammelkonto, @Adresscode, @TageSkonto1, @TageSkonto2, @TageSkonto3, @TageSkonto4, @TageSkonto5, @ProzentSkonto1, @ProzentSkonto2, @ProzentSkonto3, @ProzentSkonto4, @ProzentSkonto5, @Bankleitzahl1, @Bankleitzahl2, @Bankleitzahl3, @Bankleitzahl4, @Bankleitzahl5, @Kontonummer1, @Kontonummer2, @Kontonummer3, @Kontonummer4, @Kontonummer5, @IBAN1, @IBAN2, @IBAN3, @IBAN4, @IBAN5, @Selektion, @IDNummer, @Nettotage, @Suchname, @OposFreigabe, @Mahngebuehren, @FactoringTeilnahme,@EinzugAbbuchung,@LSTArt,@Erstanlage,@Land)";

      try
      {
        // Versuch update
        if (VallaliaDataConnector.ExecuteNonQuery(con, updateCmdText, pars) == 1)
        {
          // Exactly one affected row means the debtor existed and was updated. Any other count
          // falls through to the existence check below, and if the number is found there the
          // method throws.
          saveResult = 0;
        }
        // Versuch insert, wenn kein Datensatz aktualisiert wurde
        else if (!CheckExistingKontoNummer(con, konto))
        {
          // Rebuilt for the insert: the number moves to the front and the key at the end is
          // dropped, following insertCmdText's column order.
          pars = new object[]
				{
					(int) konto.Nummer,// HACK: Nummer ist uint, brauchen 'int' wegen Oracle 
					konto.Bezeichnung,
					konto.Sammelkonto,
					konto.Adresscode,
					konto.TageSkonto1,
					konto.TageSkonto2,
					konto.TageSkonto3,
					konto.TageSkonto4,
					konto.TageSkonto5,
					konto.ProzentSkonto1,
					konto.ProzentSkonto2,
					konto.ProzentSkonto3,
					konto.ProzentSkonto4,
					konto.ProzentSkonto5,
					konto.Bankleitzahl1,
					konto.Bankleitzahl2,
					konto.Bankleitzahl3,
					konto.Bankleitzahl4,
					konto.Bankleitzahl5,
					konto.Kontonummer1,
					konto.Kontonummer2,
					konto.Kontonummer3,
					konto.Kontonummer4,
					konto.Kontonummer5,
					konto.IBAN1,
					konto.IBAN2,
					konto.IBAN3,
					konto.IBAN4,
					konto.IBAN5,
					konto.Selektion,
					konto.IdNummer,
					konto.Nettotage,
					konto.Suchname,
					konto.OposFreigabe,
					konto.DebitorDaten != null && konto.DebitorDaten.Mahngebuehren,
					konto.DebitorDaten != null && konto.DebitorDaten.FactoringTeilnahme,
					konto.DebitorDaten != null && konto.DebitorDaten.EinzugAbbuchung,
					konto.DebitorDaten != null ? (int) konto.DebitorDaten.LastschriftArt : 0,
					DateTime.Now,
					konto.Land
				};

	        VallaliaDataConnector.ExecuteNonQuery(con, insertCmdText, pars);
	        saveResult = 1; // insert
        }
        else
        {
          // Reached when the update matched no single row but the number already exists in
          // Sachkonten, Kreditoren or Debitoren, for example a debtor number already used by a
          // creditor.
          throw new SavePersKontoException(konto, string.Format("Ein Konto mit der Nummer {0} existiert bereits!", (int) konto.Nummer));
        }

        return saveResult;
      }
      catch (Exception ex)
      {
				throw ex; 
      }
    }

    /// <summary>
    /// Writes only mandate entries whose HasChanges is set. Returns without doing anything when the
    /// account has no DebitorDaten or no BankLastschriftDaten. The account must be a debtor,
    /// otherwise SavePersKontoException is thrown before anything else.
    /// </summary>
    public static void SaveDebitorBankLastschriftDaten(VallaliaDbConnection con, PersKonto konto, DateTime datumDerAenderung)
    {
			if (konto.Typ != PersKontenTyp.Debitor)
			{
				throw new SavePersKontoException(konto, "Das Konto ist kein Debitor");
			}

	    if (konto.DebitorDaten == null || konto.DebitorDaten.BankLastschriftDaten == null)
      	{
        	return;
      	}

      const string updateCmdText = "UPDATE bankenlastschriften SET pkart=@pkart, datumsignatur=@datumsignatur, datumerstelast=@datumerstelast, datumletztelast=@datumletztelast, aktuellerseqtp=@aktuellerseqtp, mandatsende=@mandatsende, erstlastschriftloeschbar=@erstlastschriftloeschbar, erstlastschriftam=@erstlastschriftam WHERE personenkonto=@personenkonto AND creditorid=@creditorid AND ibanbelastung=@ibanbelastung AND mandatsreferenz=@mandatsreferenz";
      const string insertCmdText = "INSERT INTO bankenlastschriften (pkart, datumsignatur, datumerstelast, datumletztelast, aktuellerseqtp, mandatsende, erstlastschriftloeschbar, erstlastschriftam, personenkonto, creditorid, ibanbelastung, mandatsreferenz) VALUES(@pkart, @datumsignatur, @datumerstelast, @datumletztelast, @aktuellerseqtp, @mandatsende, @erstlastschriftloeschbar, @erstlastschriftam, @personenkonto, @creditorid, @ibanbelastung, @mandatsreferenz)";

      foreach (BankenLastschrift bl in konto.DebitorDaten.BankLastschriftDaten)
      {
        if (!bl.HasChanges)
        {
          continue;
        }

				if (bl.ErstlastschriftLoeschbar)
				{
					// This assignment changes the in-memory entry as well as the stored value, so
					// the caller's object shows the saved date afterwards. HasChanges is not reset
					// by this method.
					bl.Erstlastschriftam = datumDerAenderung;
				}

				// One array serves both statements, because updateCmdText and insertCmdText name
				// their placeholders in the same order: eight data fields, then the four key
				// columns personenkonto, creditorid, ibanbelastung and mandatsreferenz.
				// aktuellerseqtp is written from ChangedSeqtp, not from the Aktuellerseqtp value
				// loaded earlier. Art is stored as its string form.
				var par = new object[]
					          {
						          bl.Art.ToString(),
						          bl.DatumSignatur,
						          bl.DatumErstelast,
						          bl.DatumLetztelast,
						          bl.ChangedSeqtp,
						          bl.MandatsEnde,
											bl.ErstlastschriftLoeschbar,
						          bl.Erstlastschriftam,
						          (int) konto.Nummer,
						          bl.CreditorId,
						          bl.IbanBelastung,
						          bl.MandatsReferenz
					          };

        try
        {
          // A row is identified by all four key columns. If the update does not hit exactly one
          // row, the same values are inserted as a new row. Changing an entry's IBAN or mandate
          // reference therefore adds a row and leaves the old one in place.
          if (VallaliaDataConnector.ExecuteNonQuery(con, updateCmdText, par) != 1)
          {
            VallaliaDataConnector.ExecuteNonQuery(con, insertCmdText, par);
          }
        }
        catch (Exception ex)
        {
          throw ex;
        }
      } // foreach
    }

		/// <summary>
		/// liest die Kreditoren eines Mandanten und gibt diese als Liste zurück.
		/// </summary>
		[Obsolete("Überladung mit Laufwerk verwenden.",true)]
		public static PersKonten GetKreditoren(uint mandant)
		{
			// Obsolete with the error flag set, so calls do not compile. The body forwards
			// Winmenue.ZentralesLaufwerk to the drive overload.
			return GetKreditoren(Winmenue.ZentralesLaufwerk, mandant);
		}

		/// <summary>
		/// liest die Kreditoren eines Mandanten und gibt diese als Liste zurück.
		/// </summary>
		public static PersKonten GetKreditoren(string laufwerk, uint mandant)
		{
			// The connection is opened for this call only and disposed once every creditor has
			// been read.
			using (VallaliaDbConnection netCr = new VallaliaDbConnection(laufwerk,VallaliaDbTypEnum.Mand, mandant, true))
			{
				return GetKreditoren(netCr);
			}
		}

    /// <summary>
    /// liest die Kreditoren eines Mandanten und gibt diese als Liste zurück.
    /// </summary>
    public static PersKonten GetKreditoren(string vallaliaLw, uint mandant, IEnumerable<ulong> kontenList)
    {
      // Limited to the given creditor numbers. A null list reads the whole table.
      using (VallaliaDbConnection netCr = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mand, mandant, true))
      {
        return GetKreditoren(netCr, kontenList);
      }
    }

		/// <summary>
		/// A null number list means no WHERE clause and no ORDER BY, so all creditors come back in
		/// database order.
		/// </summary>
		public static PersKonten GetKreditoren(VallaliaDbConnection netCr)
		{
      return GetKreditoren(netCr, (IEnumerable<ulong>)null);
		}

    /// <summary>
    /// Creditor counterpart of GetDebitorenList: the whole table, numbers ascending, with only
    /// column 0 read.
    /// </summary>
    public static List<ulong> GetKreditorenList(VallaliaDbConnection netCr)
    {
      List<ulong> list = null;
      using (DbDataReader sdr = VallaliaDataConnector.ExecuteReader(netCr, GetSqlStringForList(netCr.ServerType, PersKontenTyp.Kreditor, null, 0, 0, true), new object[] { "" }))
      {
        list = new List<ulong>();
        while (sdr.Read())
        {
          list.Add(VallaliaSQLValues.GetULong(sdr, 0));
        }
      }
      return list;
    }
    
    /// <summary>
    /// Inclusive range, applied only when both bounds are greater than zero. For example, 70000 and
    /// 70999 select that block, while any zero bound returns all creditors. Results are ordered by
    /// number.
    /// </summary>
    public static PersKonten GetKreditoren(VallaliaDbConnection netCr, ulong kontoVon, ulong kontoBis)
		{
			PersKonten list = null;
			using (DbDataReader sdr = VallaliaDataConnector.ExecuteReader(netCr, GetSqlString(netCr.ServerType, PersKontenTyp.Kreditor, null, kontoVon, kontoBis, true), new object[] { "" }))
			{
				list = new PersKonten();
				while (sdr.Read())
				{
					// Setting Typ to Kreditor makes FillPersKonto read the creditor-only columns
					// and create KreditorDaten.
					var pk = new PersKonto { Typ = PersKontenTyp.Kreditor };
					FillPersKonto(sdr, pk);
					list.AddPersKonto(pk);
				}
			}
			return list;
    }

    /// <summary>
    /// The IN list restricts the query, and a null list reads everything. The result is not sorted.
    /// </summary>
    public static PersKonten GetKreditoren(VallaliaDbConnection netCr, IEnumerable<ulong> kontenList)
    {
      PersKonten list = null;
      using (DbDataReader sdr = VallaliaDataConnector.ExecuteReader(netCr, GetSqlString(netCr.ServerType, PersKontenTyp.Kreditor, kontenList, 0, 0, false), new object[] { "" }))
      {
        list = new PersKonten();
        while (sdr.Read())
        {
          var pk = new PersKonto { Typ = PersKontenTyp.Kreditor };
          FillPersKonto(sdr, pk);
          list.AddPersKonto(pk);
        }
      }
      return list;
    }

    /// <summary>
    /// Reads at most one creditor and returns null when the number is not found. T allows a
    /// PersKonto subclass to be filled.
    /// </summary>
    public static T GetKreditor<T>(VallaliaDbConnection netCr, ulong nummer) where T : PersKonto, new()
    {
      using (DbDataReader sdr = VallaliaDataConnector.ExecuteReader(netCr, GetSqlString(netCr.ServerType, PersKontenTyp.Kreditor, new[] { nummer }, 0, 0, false)))
      {
        if (sdr.Read())
        {
          var pk = new T { Typ = PersKontenTyp.Kreditor };
          FillPersKonto(sdr, pk);
          return pk;
        }
      }
      return null;
    }

		/// <summary>
		/// Opens a connection with its last argument false, as in SaveDebitor, and disposes it
		/// after the save.
		/// </summary>
		public static int SaveKreditor(string wmDrive, uint mandNr, PersKonto konto)
		{
			using (VallaliaDbConnection netCr = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Mand, mandNr, false))
			{
				return SaveKreditor(netCr, konto);
			}
		}
    
    /// <summary>
    /// Normale Kreditorenfelder werden gesetzt.
    ///  Es gibt noch eine ganze Reihe anderer Felder in der Kreditorentabelle,
    ///  welche aber momentan nicht im Objektmodell abgebildet werden.
    /// </summary>
    public static int SaveKreditor(VallaliaDbConnection con, PersKonto konto)
    {
	    // Returns 0 on update and 1 on insert, and throws when the account is not a creditor or
	    // its number is taken. KreditorDaten is read without a null check, so it must be set. An
	    // account loaded through a creditor query has it, while a null value raises
	    // NullReferenceException while the array is built.
	    if (konto.Typ != PersKontenTyp.Kreditor)
	    {
		    throw new SavePersKontoException(konto, "Das Konto ist kein Kreditor");
	    }

      int saveResult;
    	// Positional values in the placeholder order of updateCmdText, with DateTime.Now as
    	// Aenderung and the key last. Only Zahlungssperre, BevorzugteZahlung, Kundennummer and
    	// Steuernummer are taken from KreditorDaten. ZahlArt and SkyMasterSuchkrit, which
    	// FillPersKonto reads, are not saved.
    	var pars = new object[]
				{
					konto.Bezeichnung,
					konto.Sammelkonto,
					konto.Adresscode,
					konto.TageSkonto1,
					konto.TageSkonto2,
					konto.TageSkonto3,
					konto.TageSkonto4,
					konto.TageSkonto5,
					konto.ProzentSkonto1,
					konto.ProzentSkonto2,
					konto.ProzentSkonto3,
					konto.ProzentSkonto4,
					konto.ProzentSkonto5,
					konto.Bankleitzahl1,
					konto.Bankleitzahl2,
					konto.Bankleitzahl3,
					konto.Bankleitzahl4,
					konto.Bankleitzahl5,
					konto.Kontonummer1,
					konto.Kontonummer2,
					konto.Kontonummer3,
					konto.Kontonummer4,
					konto.Kontonummer5,
					konto.IBAN1,
					konto.IBAN2,
					konto.IBAN3,
					konto.IBAN4,
					konto.IBAN5,
					konto.Selektion,
					konto.IdNummer,
					konto.Nettotage,
					konto.Suchname,
					konto.OposFreigabe,
					konto.KreditorDaten.Zahlungssperre,
					konto.KreditorDaten.BevorzugteZahlung,
					konto.KreditorDaten.Kundennummer,
					konto.KreditorDaten.Steuernummer,
					DateTime.Now,
					konto.Land,
					(int) konto.Nummer
      };

			const string updateCmdText = "Update Kreditoren set Kontobezeichnung = @Kontobezeichnung, Sammelkonto = @Sammelkonto, Adresscode = @Adresscode, TageSkonto1 = @TageSkonto1, TageSkonto2 = @TageSkonto2, TageSkonto3 = @TageSkonto3, TageSkonto4 = @TageSkonto4, TageSkonto5 = @TageSkonto5, ProzentSkonto1 = @ProzentSkonto1, ProzentSkonto2 = @ProzentSkonto2, ProzentSkonto3 = @ProzentSkonto3, ProzentSkonto4 = @ProzentSkonto4, ProzentSkonto5 = @ProzentSkonto5, Bankleitzahl1 = @Bankleitzahl1, Bankleitzahl2 = @Bankleitzahl2, Bankleitzahl3 = @Bankleitzahl3, Bankleitzahl4 = @Bankleitzahl4, Bankleitzahl5 = @Bankleitzahl5, Kontonummer1 = @Kontonummer1, Kontonummer2 = @Kontonummer2, Kontonummer3 = @Kontonummer3, Kontonummer4 = @Kontonummer4, Kontonummer5 = @Kontonummer5, IBAN1 = @IBAN1, IBAN2 = @IBAN2, IBAN3 = @IBAN3, IBAN4 = @IBAN4, IBAN5 = @IBAN5, Selektion = @Selektion, IDNummer = @IDNummer, Nettotage = @Nettotage, Suchname = @Suchname, OposFreigabe = @OposFreigabe, Zahlungssperre = @Zahlungssperre, BevorzugteZahlung = @BevorzugteZahlung, Kundennummer = @Kundennummer, Steuernummer = @Steuernummer, Aenderung = @Aenderung, Land = @Land  where Kreditorennummer=@Kreditorennummer";
			const string insertCmdText = "Insert into Kreditoren (Kreditorennummer, Kontobezeichnung, Sammelkonto, Adresscode, TageSkonto1, TageSkonto2, TageSkonto3, TageSkonto4, TageSkonto5, ProzentSkonto1, ProzentSkonto2, ProzentSkonto3, ProzentSkonto4, ProzentSkonto5, Bankleitzahl1, Bankleitzahl2, Bankleitzahl3, Bankleitzahl4, Bankleitzahl5, Kontonummer1, Kontonummer2, Kontonummer3, Kontonummer4, Kontonummer5, IBAN1, IBAN2, IBAN3, IBAN4, IBAN5, Selektion, IDNummer, Nettotage, Suchname, OposFreigabe, Zahlungssperre, BevorzugteZahlung, Kundennummer, Steuernummer, Erstanlage,Land) VALUES(@Kreditorennummer, @Kontobezeichnung, @Sammelkonto, @Adresscode, @TageSkonto1, @TageSkonto2, @TageSkonto3, @TageSkonto4, @TageSkonto5, @ProzentSkonto1, @ProzentSkonto2, @ProzentSkonto3, @ProzentSkonto4, @ProzentSkonto5, @Bankleitzahl1, @Bankleitzahl2, @Bankleitzahl3, @Bankleitzahl4, @Bankleitzahl5, @Kontonummer1, @Kontonummer2, @Kontonummer3, @Kontonummer4, @Kontonummer5, @IBAN1, @IBAN2, @IBAN3, @IBAN4, @IBAN5, @Selektion, @IDNummer, @Nettotage, @Suchname, @OposFreigabe, @Zahlungssperre, @BevorzugteZahlung,@Kundennummer,@Steuernummer,@Erstanlage,@Land)";
			
      try
      {
        // Same decision as in SaveDebitor: exactly one updated row gives result 0, and anything
        // else goes to the existence check.
        if (VallaliaDataConnector.ExecuteNonQuery(con, updateCmdText, pars) == 1)
        {
          saveResult = 0;
        }
        else if (!CheckExistingKontoNummer(con, konto))
        {
          // The insert array puts the number first, drops the key at the end and sends
          // DateTime.Now to Erstanlage, matching insertCmdText.
          pars = new object[]
				{
					(int) konto.Nummer,// HACK: Nummer ist uint, brauchen 'int' wegen Oracle 
					konto.Bezeichnung,
					konto.Sammelkonto,
					konto.Adresscode,
					konto.TageSkonto1,
					konto.TageSkonto2,
					konto.TageSkonto3,
					konto.TageSkonto4,
					konto.TageSkonto5,
					konto.ProzentSkonto1,
					konto.ProzentSkonto2,
					konto.ProzentSkonto3,
					konto.ProzentSkonto4,
					konto.ProzentSkonto5,
					konto.Bankleitzahl1,
					konto.Bankleitzahl2,
					konto.Bankleitzahl3,
					konto.Bankleitzahl4,
					konto.Bankleitzahl5,
					konto.Kontonummer1,
					konto.Kontonummer2,
					konto.Kontonummer3,
					konto.Kontonummer4,
					konto.Kontonummer5,
					konto.IBAN1,
					konto.IBAN2,
					konto.IBAN3,
					konto.IBAN4,
					konto.IBAN5,
					konto.Selektion,
					konto.IdNummer,
					konto.Nettotage,
					konto.Suchname,
					konto.OposFreigabe,
					konto.KreditorDaten.Zahlungssperre,
					konto.KreditorDaten.BevorzugteZahlung,
					konto.KreditorDaten.Kundennummer,
					konto.KreditorDaten.Steuernummer,
					DateTime.Now,
					konto.Land,
				};
					
          VallaliaDataConnector.ExecuteNonQuery(con, insertCmdText, pars);
          saveResult = 1; // insert
        }
        else
        {
          // The number is already used in one of the checked tables, so nothing is inserted.
          throw new SavePersKontoException(konto, string.Format("Ein Konto mit der Nummer {0} existiert bereits!", (int) konto.Nummer));
        }
        
        return saveResult;
      }
      catch (Exception ex)
      {
				throw ex; 
      }
    }
    
		/// <summary>
		/// Prüft, ob die Kontonummer bereits als Sachkonto, Kreditor oder Debitor vergeben ist.
		/// </summary>
    private static bool CheckExistingKontoNummer(VallaliaDbConnection con, PersKonto konto)
    {
      // Returns true as soon as any checked table holds this number, and false only when every
      // count is zero. The tables are queried in the order Sachkonten, Kreditoren, Debitoren, each
      // only when the previous count was zero. Example: number 12345, absent from Sachkonten but
      // present in Kreditoren, gives count 1 at the second query. Debitoren is then never queried
      // and the result is true.
      bool ret = true;
      // Starts at 0 so that the Kreditoren check still runs when the Sachkonten query is skipped.
      int count = 0;
      string cmdText;
			// For ConvDb connections (this version has no conversion database: Keine) the Sachkonten table is not queried, so there only Kreditoren
			// and Debitoren are checked.
			if (con.DbTyp != VallaliaDbTypEnum.Keine)
			{
				cmdText = "Select count(Kontonummer) from Sachkonten where Kontonummer = @Kontonummer";
				count = VallaliaDataConnector.ExecuteScalarInt(con, cmdText, (int)konto.Nummer);
			}

      if (count == 0)
      {
				cmdText = "Select count(Kreditorennummer) from Kreditoren where Kreditorennummer = @Kreditorennummer";
	      count = VallaliaDataConnector.ExecuteScalarInt(con, cmdText, (int)konto.Nummer);
				
				if (count == 0)
				{
					cmdText = "Select count(Debitorennummer) from Debitoren where Debitorennummer = @Debitorennummer";
					count = VallaliaDataConnector.ExecuteScalarInt(con, cmdText, (int)konto.Nummer);

					if (count == 0)
					{
						ret = false;
					}
				}
      }
      
      return ret;
    }

		/// <summary>
    /// LoadAdressen lädt für eine Liste von PersKonto Objektreferenzen die entsprechenden Adressen.
    /// </summary>
    /// <param name="conAdr">VallaliaDbConnection</param>
    /// <param name="personenKonten">IEnumerable des Typs PersKonto</param>
    /// <param name="options">Ladeoptionen für die Adressen</param>
    public static void LoadAdressen(VallaliaDbConnection conAdr, IEnumerable<PersKonto> personenKonten, AdressLoaderFlags options)
    {
      // Uses the base Adresse type. Call LoadAdressenExt directly to receive a subclass.
      LoadAdressenExt<Adresse>(conAdr, personenKonten, options);
    }

    /// <summary>
    /// Resolves each account's Adresscode to an address and stores it in pk.Adresse. personenKonten
    /// is enumerated twice, once to collect codes and once to assign, so it must yield the same
    /// accounts both times. Accounts with null or empty codes are left untouched, and codes without
    /// an address only produce a trace warning.
    /// </summary>
    public static void LoadAdressenExt<T>(VallaliaDbConnection conAdr, IEnumerable<PersKonto> personenKonten, AdressLoaderFlags options) where T : Adresse, new()
    {
      if (conAdr == null)
      {
        throw new ArgumentNullException("conAdr");
      }

      // A case-insensitive set of codes already queued, so "K100" and "k100" are fetched once and
      // the later spelling is reported as a duplicate. Only the keys matter; the values stay null.
      var duplicates = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
      var adresscodes = new List<string>();
      // Change events are off while the list is filled in bulk; here the list serves only as the
      // lookup source for the assignment pass.
      var adressList = new AdressenList<T>() { RaiseListChangedEvents = false };
			
      // Holds one batch's addresses. A code returned twice in the same batch, or already loaded by
      // an earlier batch, is added only once and otherwise just traced.
      var tmpDict = new Dictionary<string, T>();
      foreach (PersKonto pk in personenKonten)
      {
        string currAdresscode = pk.Adresscode;
        if (!String.IsNullOrEmpty(currAdresscode) && !duplicates.ContainsKey(currAdresscode))
        {
          adresscodes.Add(currAdresscode);
          duplicates.Add(currAdresscode, null);
          // Loads in batches of 5000 codes; the check fires when the 5000th distinct code is
          // added. With 12000 distinct codes, two full batches load here and the remaining 2000
          // load after the loop.
          if (adresscodes.Count > 4999)
          {
            foreach (T addr in AdressenManager.LoadAdressen<T>(conAdr, adresscodes, options))
            {
              if (!adressList.Contains(addr.Adresscode) && !tmpDict.ContainsKey(addr.Adresscode))
              {
                tmpDict.Add(addr.Adresscode, addr);
              }
              else
              {
                Trace.TraceWarning("Ein Personenkonto mit dem Adresscode '{0}' bereits vorhanden", addr.Adresscode);
              }
            }
            if (tmpDict.Count > 0)
            {
              adressList.AddRange(tmpDict.Values);
              // The batch dictionary and code list are cleared so the next batch starts empty,
              // while adressList keeps everything loaded so far.
              tmpDict.Clear();
            }
            adresscodes.Clear();
          }
        }
        else if (!String.IsNullOrEmpty(currAdresscode))
        {
          // Repeated codes (compared without case) are only reported here. The accounts carrying
          // them still receive the address in the assignment pass.
          Trace.TraceWarning("Ein Personenkonto mit dem Adresscode '{0}' bereits vorhanden", currAdresscode);
        }
      }

      // restliche Adresscodes laden
      if (adresscodes.Count > 0)
      {
        // Loads the codes left after the last full batch. When fewer than 5000 distinct codes were
        // found, this is the only load.
        foreach (T addr in AdressenManager.LoadAdressen<T>(conAdr, adresscodes, options))
        {
					if (!adressList.Contains(addr.Adresscode) && !tmpDict.ContainsKey(addr.Adresscode))
					{
						tmpDict.Add(addr.Adresscode, addr);
					}
					else
					{
						Trace.TraceWarning("Ein Personenkonto mit dem Adresscode '{0}' bereits vorhanden", addr.Adresscode);
					}
        }
        if (tmpDict.Count > 0)
        {
          adressList.AddRange(tmpDict.Values);
          tmpDict.Clear();
        }
      }

      T tempAdress;
      // Personenkonto bekommt die Adresse laut Adresscode zugeteilt
      foreach (PersKonto pk in personenKonten)
      {
        // The lookup uses the account's own code. When no address matches, pk.Adresse is not
        // assigned and keeps its previous value.
        if (!String.IsNullOrEmpty(pk.Adresscode) && (adressList.TryGetAdresse(pk.Adresscode, out tempAdress)))
        {
          pk.Adresse = tempAdress;
        }
        else if (!String.IsNullOrEmpty(pk.Adresscode))
        {
          // Warnung ausgeben
          Trace.TraceWarning("Eine Adresse {0} existiert nicht für das Personenkonto {1}!", pk.Adresscode, pk.Nummer);
        }
      }
    }

		

    /// <summary>
    /// Turns a wildcard search text into an anchored regular expression. The wildcards * and %
    /// match any run of characters, ? and _ match one character, and [!...] becomes the negated
    /// class [^...]. Example: "A*1?" becomes "^A.*1.$", and "[!0-9]*" becomes "^[^0-9].*$". Null or
    /// empty input throws ArgumentException.
    /// </summary>
    public static string GetSelektionRegexPattern(string searchPattern)
    {
      if (String.IsNullOrEmpty(searchPattern))
      {
        throw new ArgumentException("Leeren Pattern übergeben.");
      }

      // Regex metacharacters are escaped before the wildcards are translated. That way the dots
      // added by the translations stay active, while a literal dot from the input becomes \. (for
      // example, "a.b*" turns into "a\.b.*"). The backslash comes first in the list; otherwise the
      // backslashes added for later characters would be escaped again. Brackets are not in the
      // list, so they keep their character-class meaning.
      foreach (string specialChar in new[] { @"\", "$", "^", "{", "}", "(", ")", "|", "+", "." })
      {
        searchPattern = searchPattern.Replace(specialChar, @"\" + specialChar);
      }
      searchPattern = searchPattern.Replace(@"*", ".*");
      searchPattern = searchPattern.Replace(@"%", ".*");
      searchPattern = searchPattern.Replace(@"?", ".");
      searchPattern = searchPattern.Replace(@"_", ".");

      // Each "[!" has its "!" replaced by "^" in place. The string length does not change, so the
      // loop index stays valid.
      for (int i = 0; i < searchPattern.Length; i++)
      {
        if (searchPattern[i] == '[' && searchPattern.Length > i + 1 && searchPattern[i + 1] == '!')
        {
          searchPattern = searchPattern.Remove(i + 1, 1);
          searchPattern = searchPattern.Insert(i + 1, "^");
        }
      }

      // Anchoring makes the expression match the whole text rather than part of it: "A*" becomes
      // "^A.*$", which matches "Alpha" but not "BA".
      return "^" + searchPattern + "$";
    }


    /// <summary>
    /// Maps one reader row onto fillKonto. Columns 0 to 37 are read by position and depend on
    /// GetSqlString's column order; the rest are read by name, so their position does not matter.
    /// fillKonto.Typ must be set before the call, because it decides whether DebitorDaten or
    /// KreditorDaten is created and which type-specific columns are read.
    /// </summary>
    private static void FillPersKonto<T>(DbDataReader reader, T fillKonto) where T : PersKonto
    {
      fillKonto.Nummer = VallaliaSQLValues.GetULong(reader, 0);           // Nummer
      fillKonto.Bezeichnung = VallaliaSQLValues.GetString(reader, 1);     // Bezeichnung
      fillKonto.Sammelkonto = VallaliaSQLValues.GetUInt(reader, 2);       // Übergeordnetes Sammelkonto
      fillKonto.Adresscode = VallaliaSQLValues.GetString(reader, 3);      // Adresse der Adresstabelle (Lieferadresse)

      fillKonto.TageSkonto1 = VallaliaSQLValues.GetInt(reader, 4);        // Skontotage 1
      fillKonto.TageSkonto2 = VallaliaSQLValues.GetInt(reader, 5);        // Skontotage 2
      fillKonto.TageSkonto3 = VallaliaSQLValues.GetInt(reader, 6);        // Skontotage 3
      fillKonto.TageSkonto4 = VallaliaSQLValues.GetInt(reader, 7);        // Skontotage 4
      fillKonto.TageSkonto5 = VallaliaSQLValues.GetInt(reader, 8);        // Skontotage 5

      fillKonto.ProzentSkonto1 = VallaliaSQLValues.GetDecimal(reader, 9);                  // Skonto in % 1
      fillKonto.ProzentSkonto2 = VallaliaSQLValues.GetDecimal(reader, 10);                  // Skonto in %2      
      fillKonto.ProzentSkonto3 = VallaliaSQLValues.GetDecimal(reader, 11);                  // Skonto in %3
      fillKonto.ProzentSkonto4 = VallaliaSQLValues.GetDecimal(reader, 12);                  // Skonto in %4
      fillKonto.ProzentSkonto5 = VallaliaSQLValues.GetDecimal(reader, 13);                  // Skonto in %5

      // A failed conversion of any bank code is rethrown as ArgumentException naming the account,
      // whose number is already set from column 0.
      try
      {
        fillKonto.Bankleitzahl1 = VallaliaSQLValues.GetInt(reader, 14);               // BanklZahl
        fillKonto.Bankleitzahl2 = VallaliaSQLValues.GetInt(reader, 15);
        fillKonto.Bankleitzahl3 = VallaliaSQLValues.GetInt(reader, 16);
        fillKonto.Bankleitzahl4 = VallaliaSQLValues.GetInt(reader, 17);
        fillKonto.Bankleitzahl5 = VallaliaSQLValues.GetInt(reader, 18);
      }
      catch (Exception ex)
      {
        throw new ArgumentException(string.Format("Ungültige Bankleitzahl beim Personenkonto '{0}'.", fillKonto.Nummer), ex);
      }

      // Account numbers are read as long, and a failure is wrapped the same way, with the account
      // number in the message.
      try
      {
        fillKonto.Kontonummer1 = VallaliaSQLValues.GetLong(reader, 19);               // Konto-Nr.
        fillKonto.Kontonummer2 = VallaliaSQLValues.GetLong(reader, 20);
        fillKonto.Kontonummer3 = VallaliaSQLValues.GetLong(reader, 21);
        fillKonto.Kontonummer4 = VallaliaSQLValues.GetLong(reader, 22);
        fillKonto.Kontonummer5 = VallaliaSQLValues.GetLong(reader, 23);
      }
      catch (Exception ex)
      {
        throw new ArgumentException(string.Format("Ungültige Kontonummer beim Personenkonto '{0}'.", fillKonto.Nummer), ex);
      }

      fillKonto.IBAN1 = VallaliaSQLValues.GetString(reader, 24);                  // IBAN
      fillKonto.IBAN2 = VallaliaSQLValues.GetString(reader, 25);
      fillKonto.IBAN3 = VallaliaSQLValues.GetString(reader, 26);
      fillKonto.IBAN4 = VallaliaSQLValues.GetString(reader, 27);
      fillKonto.IBAN5 = VallaliaSQLValues.GetString(reader, 28);

      fillKonto.BIC1 = VallaliaSQLValues.GetString(reader, 29);                   // BIC
      fillKonto.BIC2 = VallaliaSQLValues.GetString(reader, 30);
      fillKonto.BIC3 = VallaliaSQLValues.GetString(reader, 31);
      fillKonto.BIC4 = VallaliaSQLValues.GetString(reader, 32);
      fillKonto.BIC5 = VallaliaSQLValues.GetString(reader, 33);

      fillKonto.Selektion = VallaliaSQLValues.GetString(reader, 34);              // Selektionskriterium
      fillKonto.IdNummer = VallaliaSQLValues.GetString(reader, 35);               // Umsatzsteuer-Identifikationsnummer nach §27 a UStG alt
      fillKonto.Nettotage = VallaliaSQLValues.GetInt(reader, 36);                 // Nettotage  
      fillKonto.Suchname = VallaliaSQLValues.GetString(reader, 37);               // Suchname      

      // From here on, columns are read by name. In the SELECT they follow Suchname in a different
      // order than they are read here.
      fillKonto.Sachkonto = VallaliaSQLValues.GetLong(reader, "Sachkonto");                       // Sachkonto
      fillKonto.Konteninfo = VallaliaSQLValues.GetString(reader, "Konteninfo");                   // Konteninfo
      fillKonto.BeginnKonto = VallaliaSQLValues.GetDateTime(reader, "BeginnKonto");               // Beginn Konto
      fillKonto.EndeKonto = VallaliaSQLValues.GetDateTime(reader, "EndeKonto");                   // Ende Konto
      fillKonto.IsAbstimmen = VallaliaSQLValues.GetBoolean(reader, "Abstimmen");                  // Abstimmen Wert aus Feld Abstimmen aus Debitoren oder Kreditoren

      // The debtor-only column names read below are added to the SELECT only for Typ Debitor.
      if (fillKonto.Typ == PersKontenTyp.Debitor)
      {
        fillKonto.DebitorDaten = new DebitorDaten
          {
            Mahngebuehren = VallaliaSQLValues.GetBoolean(reader, "Mahngebuehren"),        // Mahngebuehren
            Zinsbelastung = VallaliaSQLValues.GetBoolean(reader, "Zinsbelastung"),        // Zinsbelastung
            FactoringTeilnahme = VallaliaSQLValues.GetBoolean(reader, "FactoringTeilnahme"),  // FactoringTeilnahme

            EinzugAbbuchung = VallaliaSQLValues.GetBoolean(reader, "EinzugAbbuchung"),    // EinzugAbbuchung
            LastschriftArt =
              (LastschriftArten) VallaliaSQLValues.GetInt(reader, "LSTArt"),                 // Lastschriftart
            Kundennummer = VallaliaSQLValues.GetString(reader, "Kundennummer"),           // Kundennummer

	           KostenstellenNummer = VallaliaSQLValues.GetLong(reader, "Kostenstelle"),
          };
        // Mahnbrief
        switch ((VallaliaSQLValues.GetString(reader, "Mahnbrief") ?? string.Empty).ToLower())
        {
          // The code is compared in lower case, so "SG" and "sg" both give StandardGetrennt. A
          // null value becomes an empty string and, like any unknown code, falls to Standard.
          case "sg"://mbGetrennt:
            {
              fillKonto.DebitorDaten.Mahnbrief = Mahnbrief.StandardGetrennt;
              break;
            }
          case "im"://mbIndividual:
            {
              fillKonto.DebitorDaten.Mahnbrief = Mahnbrief.Individual;
              break;
            }
          case "ms"://mbMahnsperre:
            {
              fillKonto.DebitorDaten.Mahnbrief = Mahnbrief.Mahnsperre;
							break;
            }
          default:
            {
              fillKonto.DebitorDaten.Mahnbrief = Mahnbrief.Standard;
              break;
            }
        } // switch

				// The three nullable columns below are assigned only when they are not DBNull, so
				// a NULL leaves the DebitorDaten default in place.
				fillKonto.DebitorDaten.ObligoNummer = VallaliaSQLValues.GetString(reader, "obligonummer");
				if (!reader.IsDBNull(reader.GetOrdinal("letzterobligoexport")))
				{
					fillKonto.DebitorDaten.LetzterObligoExport = VallaliaSQLValues.GetDateTime(reader, "letzterobligoexport");
				}
	
				if (!reader.IsDBNull(reader.GetOrdinal("mandatsreferenz")))
				{
					fillKonto.DebitorDaten.MandatsReferenz = VallaliaSQLValues.GetString(reader, "mandatsreferenz");
				}
				if (!reader.IsDBNull(reader.GetOrdinal("datumsignatur")))
				{
					fillKonto.DebitorDaten.DatumSignatur = VallaliaSQLValues.GetDateTime(reader, "datumsignatur");
				}
			}

      // These creditor-only column names are added to the SELECT only for Typ Kreditor.
      if (fillKonto.Typ == PersKontenTyp.Kreditor)
      {
        fillKonto.KreditorDaten = new KreditorDaten();        
        fillKonto.KreditorDaten.Zahlungssperre = VallaliaSQLValues.GetBoolean(reader, "Zahlungssperre");       // Zahlungssperre
        fillKonto.KreditorDaten.BevorzugteZahlung = VallaliaSQLValues.GetBoolean(reader, "BevorzugteZahlung"); // BevorzugteZahlung
        fillKonto.KreditorDaten.Kundennummer = VallaliaSQLValues.GetString(reader, "Kundennummer");            // Kundennummer
        // Zahlungsart
        string zahlungsArt = VallaliaSQLValues.GetString(reader, "Zahlungsart").ToLower();
        // Only "c" and "s" (in any case) set ZahlArt. Any other value leaves the default of the
        // new KreditorDaten.
        if (zahlungsArt.Equals("c"))
          fillKonto.KreditorDaten.ZahlArt = ZahlungsArten.Clearing;
        else if (zahlungsArt.Equals("s"))
          fillKonto.KreditorDaten.ZahlArt = ZahlungsArten.Scheck;

        fillKonto.KreditorDaten.SkyMasterSuchkrit = VallaliaSQLValues.GetString(reader, "SuchkritBM");
	    	fillKonto.KreditorDaten.Steuernummer = VallaliaSQLValues.GetString(reader, "Steuernummer");
      }
      // OposFreigabe and the fields after it are shared by both account types and read by name.
      fillKonto.OposFreigabe = VallaliaSQLValues.GetBoolean(reader, "OposFreigabe");                                  // OpFreigabe
      fillKonto.TextbausteinId = VallaliaSQLValues.GetLong(reader, "Textbaustein");                                   // Textbausteinschlüssel
      fillKonto.Konzern = VallaliaSQLValues.GetULong(reader, "Konzern");                                              // Konzern
      fillKonto.Land = VallaliaSQLValues.GetString(reader, "Land");                                                   // Land

      // Änderungsdaten, Erstanlagedaten
      fillKonto.Erstanlage = VallaliaSQLValues.GetDateTime(reader, "Erstanlage");                                     // Erstanlage
      fillKonto.SachbearbeiterErstanlage = VallaliaSQLValues.GetString(reader, "SachbearbeiterErstanlage");           // Sachbearbeiter Erstanlage
      fillKonto.Aenderung = VallaliaSQLValues.GetDateTime(reader, "Aenderung");                                       // Änderungsdatum
      fillKonto.SachbearbeiterAenderung = VallaliaSQLValues.GetString(reader, "SachbearbeiterAenderung");             // Sachbearbeiter Änderung
      fillKonto.Konsolidierungskonto = VallaliaSQLValues.GetUInt(reader, "Konsolidierungskonto");
    }

		/// <summary>
		/// Erzeugt die SELECT-Anweisung für Debitoren bzw. Kreditoren.
		/// </summary>
    private static string GetSqlString(ServerTypes serverType, PersKontenTyp typ, IEnumerable<ulong> konten, ulong kontoVon, ulong kontoBis, bool withOrderByNummer)
    {
      // Builds the full-record SELECT. A non-null konten list takes precedence over the range; the
      // range applies only when both bounds exceed zero; otherwise there is no WHERE clause. Any
      // type other than Debitor is treated as Kreditoren.
      string where = String.Empty;
      // This value is both the table name and the prefix of the key column: "Debitoren" gives
      // table Debitoren and key Debitorennummer.
      string column = typ == PersKontenTyp.Debitor ? "Debitoren" : "Kreditoren";
      if (konten != null)
      {
        where = " WHERE " + column + "nummer IN(" + VallaliaDbUtils.JoinCollection(konten, serverType) + ") ";
      }
      else if (kontoBis > 0 && kontoVon > 0)
      {
        where = " WHERE " + column + "nummer >=" + kontoVon.ToString() + " AND " + column + "nummer <= " + kontoBis.ToString() + " ";
      }

      // The first 38 columns must keep this order, because FillPersKonto reads them by position: 0
      // is the number, 1 the name, and so on up to 37, Suchname. Columns after Suchname may move,
      // since they are read by name.
      string result = "SELECT " + column + "nummer, Kontobezeichnung, Sammelkonto, Adresscode, " +
                                  " TageSkonto1, TageSkonto2, TageSkonto3, TageSkonto4, TageSkonto5, " +
                                  " ProzentSkonto1, ProzentSkonto2, ProzentSkonto3, ProzentSkonto4, ProzentSkonto5, " +
                                  " Bankleitzahl1, Bankleitzahl2, Bankleitzahl3, Bankleitzahl4, Bankleitzahl5, " +
                                  " Kontonummer1, Kontonummer2, Kontonummer3, Kontonummer4, Kontonummer5, " +
                                  " IBAN1, IBAN2, IBAN3, IBAN4, IBAN5, BIC1, BIC2, BIC3, BIC4, BIC5, Selektion, IDNummer, " +
                                  " Nettotage, Suchname, OposFreigabe, Textbaustein, Konzern, Land, Erstanlage, SachbearbeiterErstanlage, Aenderung, " +
                                  " SachbearbeiterAenderung, Konsolidierungskonto, Sachkonto, Konteninfo, BeginnKonto, EndeKonto, Abstimmen ";

      // The type-specific columns are appended so that FillPersKonto can read them by name for the
      // same type.
      if (typ == PersKontenTyp.Debitor)
      {
        result += ", Mahngebuehren, FactoringTeilnahme, EinzugAbbuchung, LSTArt, Kundennummer, Zinsbelastung, Mahnbrief, ObligoNummer, letzterObligoExport, mandatsreferenz, datumsignatur, Kostenstelle ";
      }
      if (typ == PersKontenTyp.Kreditor)
      {
        result += ", Zahlungssperre, BevorzugteZahlung, Kundennummer, Zahlungsart, SuchkritBM, Steuernummer ";
      }

      // Example for Kreditor with the range 70000 to 70999 and sorting on: "... FROM Kreditoren
      // WHERE Kreditorennummer >=70000 AND Kreditorennummer <= 70999  ORDER BY Kreditorennummer".
      result += "FROM " + column + where;

      if (withOrderByNummer)
      {
        result += " ORDER BY " + column + "nummer";
      }
      return result;
    }

    /// <summary>
    /// Applies the same filter rules as GetSqlString but selects only number, name and address
    /// code. The list methods read just column 0 of this result.
    /// </summary>
    private static string GetSqlStringForList(ServerTypes serverType, PersKontenTyp typ, IEnumerable<ulong> konten, ulong kontoVon, ulong kontoBis, bool withOrderByNummer)
    {
      string where = string.Empty;
      string column = typ == PersKontenTyp.Debitor ? "Debitoren" : "Kreditoren";
      if (konten != null)
      {
        where = " WHERE " + column + "nummer IN(" + VallaliaDbUtils.JoinCollection(konten, serverType) + ") ";
      }
      else if (kontoBis > 0 && kontoVon > 0)
      {
        where = " WHERE " + column + "nummer >=" + kontoVon.ToString() + " AND " + column + "nummer <= " + kontoBis.ToString() + " ";
      }

      string result = "SELECT " + column + "nummer, Kontobezeichnung, Adresscode ";

      result += "FROM " + column + where;

      if (withOrderByNummer)
      {
        result += " ORDER BY " + column + "nummer";
      }
      return result;
    }

    #endregion
    #endregion
  }
}// Vallalia.Stamm
