/*
 * Reads and writes address records of the Adressen table and their dependent rows: selections
 * (AdressenSelektion), communication entries (AdressenTel), bank accounts (BankenVerknuepfung),
 * links between addresses (AdressenVerknue) and direct-debit mandate data (bankenlastschriften).
 * All row mapping depends on the column order of AdressenFields, because the SELECT text, the
 * reader indexes in LoadFromReader and the value arrays of the save methods use the same
 * positions. Loaders build a WHERE clause from pieces that each end in a connector, trim the last
 * one with CutWhereAndOr, and then attach sub-data by Adresscode through case-insensitive
 * dictionaries. Save methods write the main row first and then rewrite the child tables, all
 * inside one transaction per call. PostgreSQL gets LOWER() comparisons against lowered codes, and
 * Access gets [Position] quoting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Vallalia.Common;
using Vallalia.Config;
using Vallalia.Data;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Diese Klasse stellt Methoden zum Laden, Anlegen und Speichern von Adressen in die Datenbank bereit.
	/// </summary>
	public class AdressenManager
	{
		/// <summary>
		/// Column order of every SELECT on Adressen built here. Index n in this array is reader
		/// column n in LoadFromReader and values[n - 1] in SaveAdresse, so inserting, removing or
		/// moving a name shifts every later mapping. The array holds 69 names, with Adresscode
		/// first. It is also the lock object of HasEtlLizenz. It must stay declared above baseSQL,
		/// because static initializers run in text order and baseSQL reads it.
		/// </summary>
		private static readonly string[] AdressenFields = new string[]
		{
			"Adresscode",
			"Name",
			"Vorname",
			"BerufBranche",
			"StrasseHausnummer",
			"Postleitzahl",
			"Ort",
			"NummerKz",
			"MdNummer",
			"Land",
			"Bundesland",
			"Lastschrift",
			"Abbuchung",
			"Kanzleigruppe",
			"Anrede",
			"Titel",
			"Titel2",
			"Titel3",
			"Titel4",
			"PostleitzahlPostfach",
			"Postfach",
			"Abteilung",
			"Position",
			"Geburtsdatum",
			"SBZugeordnet",
			"Briefanrede",
			"Briefanrede2",
			"RgLandKennung",
			"IDNummer",
			"Familienstand",
			"EDBilling",
			"ETLNummer",
			"RgEMail",
			"CCKonto",
			"Gruendung",
			"Erstanlage",
			"ErstanlageSachbearbeiter",
			"letzteÄnderung",
			"letzteÄnderungSachbearbeiter",
			"mandatsreferenz",
			"datumsignatur",
			"Geburtsname",
			"ElsterStrasse",
			"ElsterHausnummer",
			"ElsterHausnummerZusatz",
			"ElsterAdressZusatz",
			"NrAgenturFArbeit",
			"Fullservice",
			"eRechnung",
			"Adressinfo",
			"Mfg",
			"NoERgEDBillingMail",
			"ERgEDBMailWithAtt",
			"Steuerbefreiung",
			"Selektion1",
			"Selektion2",
			"Nettotage",
			"TageSkonto1",
			"TageSkonto2",
			"TageSkonto3",
			"TageSkonto4",
			"ProzentSkonto1",
			"ProzentSkonto2",
			"ProzentSkonto3",
			"ProzentSkonto4",
			"Rabatt",
			"Preisgruppe",
			"RgFax",
			"UnsereKundenNummer"
		};
		/// <summary>
		/// AdressenFields plus KdNummer as a 70th column. It is used only for the INSERT in
		/// SaveAdresseExtended, whose values array carries KdNummer at index 68.
		/// </summary>
		private static readonly string[] AdressenFieldsExtended = new string[]
		{
			"Adresscode",
			"Name",
			"Vorname",
			"BerufBranche",
			"StrasseHausnummer",
			"Postleitzahl",
			"Ort",
			"NummerKz",
			"MdNummer",
			"Land",
			"Bundesland",
			"Lastschrift",
			"Abbuchung",
			"Kanzleigruppe",
			"Anrede",
			"Titel",
			"Titel2",
			"Titel3",
			"Titel4",
			"PostleitzahlPostfach",
			"Postfach",
			"Abteilung",
			"Position",
			"Geburtsdatum",
			"SBZugeordnet",
			"Briefanrede",
			"Briefanrede2",
			"RgLandKennung",
			"IDNummer",
			"Familienstand",
			"EDBilling",
			"ETLNummer",
			"RgEMail",
			"CCKonto",
			"Gruendung",
			"Erstanlage",
			"ErstanlageSachbearbeiter",
			"letzteÄnderung",
			"letzteÄnderungSachbearbeiter",
			"mandatsreferenz",
			"datumsignatur",
			"Geburtsname",
			"ElsterStrasse",
			"ElsterHausnummer",
			"ElsterHausnummerZusatz",
			"ElsterAdressZusatz",
			"NrAgenturFArbeit",
			"Fullservice",
			"eRechnung",
			"Adressinfo",
			"Mfg",
			"NoERgEDBillingMail",
			"ERgEDBMailWithAtt",
			"Steuerbefreiung",
			"Selektion1",
			"Selektion2",
			"Nettotage",
			"TageSkonto1",
			"TageSkonto2",
			"TageSkonto3",
			"TageSkonto4",
			"ProzentSkonto1",
			"ProzentSkonto2",
			"ProzentSkonto3",
			"ProzentSkonto4",
			"Rabatt",
			"Preisgruppe",
			"RgFax",
			"UnsereKundenNummer",
			"KdNummer",
		};
		/// <summary>
		/// Built once at type initialization from AdressenFields, so the select list matches the
		/// indexes in LoadFromReader. FormatSQL adds Access quoting on top, and callers append
		/// their own WHERE clause.
		/// </summary>
		private static readonly string baseSQL = string.Concat("SELECT ", string.Join(", ", AdressenFields), " FROM Adressen");
		/// <summary>
		/// Cached license state for HasEtlLizenz: 0 means not yet checked, 1 means an ETL license
		/// was found, 2 means none. The value is shared by all callers in the process.
		/// </summary>
		private static short isETL = 0;


		/// <summary>
		/// Legt eine Adresse an.
		/// </summary>
		/// <param name="adr">Die Datenbankverbindung.</param>
		/// <param name="adresse">Die zu speichernde Adresse.</param>
		public static void CreateAdresse(VallaliaDbConnection adr, Adresse adresse)
		{
			// Delegates with adressenArt 0, which skips the AdressenSelektion insert in the other
			// overload.
			CreateAdresse(adr, adresse, 0);
		}

		/// <summary>
		/// Fügt eine Adresse in die Datenbank ein.
		/// </summary>
		/// <param name="adr">Die Datenbankverbindung.</param>
		/// <param name="adresse">Die zu speichernde Adresse.</param>
		/// <param name="adressenArt">Die Adressenart einer spezifische Importdatei</param>
		public static void CreateAdresse(VallaliaDbConnection adr, Adresse adresse, int adressenArt)
		{
			// Überprüfen der Argumente
			if (adr == null)
				throw new ArgumentNullException("adr");
			if (adresse == null)
				throw new ArgumentNullException("adresse");
			// The code is the key of the main row and of every child insert below, so it must be
			// set before the call. Unlike SaveAdresse, this method never generates a code.
			if (string.IsNullOrEmpty(adresse.Adresscode))
				throw new ArgumentException("Die zu speichernde Adresse hat keinen Adresscode.", "adresse");

			// Erstanlagedatum (ggf.) festlegen
			if (adresse.Erstanlage.Equals(DateTime.MinValue) || adresse.Erstanlage.Equals(DateTime.MaxValue))
				adresse.Erstanlage = DateTime.Now;

			// All inserts below share this transaction: the main row, the optional selection,
			// every communication entry and every bank account. Commit is the last step, so an
			// exception anywhere leaves the transaction uncommitted. By this point Erstanlage has
			// been set to DateTime.Now if it held MinValue or MaxValue.
			using (VallaliaDbTransaction transaction = adr.StartTransaction())
			{
				// Adresse speichern
				string sql = "INSERT INTO adressen(adresscode, MdNummer, NummerKz, Titel, Titel2, Titel3, Titel4, Anrede, [Position], Abteilung, Adressinfo, mfg, Briefanrede, Briefanrede2, Familienstand, Geburtsdatum, Geburtsname, Name, Vorname, StrasseHausnummer, Postleitzahl, Ort, Postfach, PostleitzahlPostfach, Land, ETLNummer, Erstanlage, ErstanlageSachbearbeiter, mandatsreferenz, Lastschrift, Abbuchung, datumsignatur, BerufBranche, eRechnung, bundesland, Kanzleigruppe, NoERgEDBillingMail, RgEMail, SBZugeordnet, IDNummer, Gruendung, ElsterStrasse, ElsterHausnummer, ElsterHausnummerZusatz, ElsterAdressZusatz, Steuerbefreiung, NrAgenturFArbeit, Fullservice) " +
					" VALUES(@adresscode, @mdNummer, @nummerKz, @Titel, @Titel2, @Titel3, @Titel4, @Anrede, @Position, @Abteilung, @Adressinfo, @mfg, @Briefanrede, @Briefanrede2, @Familienstand, @Geburtsdatum, @Geburtsname, @Name, @Vorname, @StrasseNr, @Postleitzahl, @Ort, @Postfach, @PostleitzahlPostfach, @Land, @ETLNummer, ?, ?, @mandatsreferenz, @Lastschrift, @Abbuchung, @datumsignatur, @BerufBranche, @eRechnung, @Bundesland, @Kanzleigruppe, @NoERgEDBillingMail, @RgEMail, @SBZugeordnet, @IDNummer, @Gruendung, @ElsterStrasse, @ElsterHausnummer, @ElsterHausnummerZusatz, @ElsterAdressZusatz, @Steuerbefreiung, @NrAgenturFArbeit, @Fullservice)";

				try
				{
					// The array lists the values in the order of the column list. Zahlungsmethode
					// is split into two flags: Lastschrift is true for Lastschrift or Abbuchung,
					// and Abbuchung only for Abbuchung, which is the pair LoadFromReader turns
					// back into the enum. NoERgEDBillingMail stores the negation of
					// ERechnungBenachrichtigung, and eRechnung gets the RechnungVersandart value
					// as a short.
					VallaliaDataConnector.ExecuteNonQuery(adr, sql, new object[] {
				  adresse.Adresscode,
				  adresse.Mandantennummer,
				  adresse.Kundennummer,
				  adresse.Titel,
				  adresse.Titel2,
				  adresse.Titel3,
				  adresse.Titel4,
				  adresse.Anrede,
					  adresse.Position,
					  adresse.Abteilung,
					  adresse.Adressinfo,
					  adresse.GrussFormel,
					  adresse.Briefanrede,
					  adresse.Briefanrede2,
					  GetDbFamilienstand(adresse.Familienstand),
					  adresse.Geburtsdatum,
					  adresse.Geburtsname,
					  adresse.Name,
					  adresse.Vorname,
					  adresse.StrasseNr,
					  adresse.Postleitzahl,
					  adresse.Ort,
					  adresse.Postfach,
					  adresse.PostleitzahlPostfach,
					  adresse.Land,
					  adresse.ETLNummer,
					  adresse.Erstanlage,
					  adresse.ErstanlageSachbearbeiter,
					  adresse.MandatsReferenz,
					  adresse.Zahlungsmethode == Zahlungsmethoden.Lastschrift || adresse.Zahlungsmethode == Zahlungsmethoden.Abbuchung,
					  adresse.Zahlungsmethode == Zahlungsmethoden.Abbuchung,
					  adresse.DatumSignatur,
					  adresse.Branche,
					  (short)adresse.RechnungVersandart,
					  adresse.Bundesland,
					  adresse.Kanzleigruppe,
					  !adresse.ERechnungBenachrichtigung,
					  adresse.RechnungEMail,
					  adresse.ZustSbNummer,
					  adresse.IDNummer,
					  adresse.Gruendungsdatum,
					  adresse.ElsterStrasse,
					  adresse.ElsterHausnummer,
					  adresse.ElsterHausnummerZusatz,
					  adresse.ElsterAdressZusatz,
					  adresse.Steuerbefreiung,
					  adresse.NrAgenturFuerArbeit,
					  adresse.Fullservice });
				}
				catch (DbException e)
				{
					// A constraint violation is reported as a ConstraintException that names the
					// code. Any other database error is rethrown unchanged.
					if (VallaliaDbUtils.IsConstraintException(e))
					{
						throw new ConstraintException("Eine Adresse mit dem Adresscode '" + adresse.Adresscode + "' existiert bereits.");
					}
					throw;
				}

				// A positive adressenArt files the new address under that selection number in
				// AdressenSelektion. Zero or a negative number writes nothing.
				if (adressenArt > 0)
				{
					VallaliaDataConnector.ExecuteNonQuery(adr,
			"INSERT INTO AdressenSelektion (Adresscode, SelArt) VALUES (?, ?)",
			new object[] { adresse.Adresscode, adressenArt });
				}

				// Kommunikationsdaten speichern
				foreach (Kommunikationseintrag k in adresse.Kommunikationsdaten)
				{
					// Each entry writes its own Adresscode, not adresse.Adresscode, so the entries
					// must already carry the new code. A null Phonenumber is stored as an empty
					// string.
					string sql2 = "INSERT INTO adressentel(Adresscode, Art, Nummer, PhoneNumber, Bemerkung, Erstanlage, ErstanlageSachbearbeiter) "
						+ " VALUES(@Adresscode, @Art, @Nummer, @PhoneNumber, @Bemerkung, @Erstanlage, @ErstanlageSachbearbeiter) ";

					VallaliaDataConnector.ExecuteNonQuery(adr, sql2, new object[] {
					 k.Adresscode,
					 k.Art,
					 k.Nummer,
					 k.Phonenumber ?? string.Empty,
					 k.Bemerkung,
					 k.Erstanlage,
					 k.ErstanlageSachbearbeiter });
				}

				// Banken speichern
				foreach (Bankverbindung b in adresse.Bankverbindungen)
				{
					// Each bank account gets a fresh ID from GetNewID before its insert. The ID is
					// written back to the object, so after the call b.ID matches the stored row.
					b.ID = (int)VallaliaDbUtils.GetNewID(adr, "BankenVerknuepfung");
					string sql3 = "INSERT INTO BankenVerknuepfung(ID, Adresscode, Bankleitzahl, Kontonummer, KzHauptbank, BIC, IBAN, ibancheckdate, ibanherkunft, ibanchecksb) "
						+ " VALUES(@ID, @Adresscode, @Bankleitzahl, @Kontonummer, @KzHauptbank, @BIC, @IBAN, @ibancheckdate, @ibanherkunft, @ibanchecksb) ";

					VallaliaDataConnector.ExecuteNonQuery(adr, sql3, new object[] {
					 b.ID,
					 b.Adresscode,
					 b.Bankleitzahl,
					 b.Kontonummer,
					 b.IsStandard,
					 b.Bic,
					 b.Iban,
					 b.Ibancheckdate,
					 b.Ibanherkunft,
					 b.Ibanchecksb });
				}

				// Transaktion abschließen
				if (transaction != null)
					transaction.Commit();
			}
		}

		/// <summary>
		/// Adds links from sourceAdresscode to destionationAdresscode, one per listed relationship
		/// name, and skips names already stored for that pair. Every name must occur in
		/// AdressenVerknuepfung.GetStandardBeziehungen, compared as an exact string. One unknown
		/// name aborts the call before any write. The caller's list is modified, because names
		/// found in the database are removed from it. No transaction is started here.
		/// </summary>
		public static void CreateAdressverknuepfungen(VallaliaDbConnection adressConnection, string sourceAdresscode, string destionationAdresscode, List<string> adressenbezuege)
		{
			if (adressConnection == null)
				throw new ArgumentNullException("adressConnection");
			if (string.IsNullOrEmpty(sourceAdresscode))
				throw new ArgumentNullException("sourceAdresscode");
			if (string.IsNullOrEmpty(sourceAdresscode))
				throw new ArgumentNullException("destionationAdresscode");
			if (adressenbezuege == null || adressenbezuege.Count == 0)
				throw new ArgumentNullException("adressenbezuege");


			List<string> stdBeziehungen = new List<string>(AdressenVerknuepfung.GetStandardBeziehungen());
			foreach (string bezug in adressenbezuege)
			{
				if (!stdBeziehungen.Contains(bezug))
					throw new InvalidOperationException("Unbekannter Adressbezug.");
			}

			// Reads the relationship names already stored for this source and target pair.
			using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(adressConnection, "SELECT Adressbezug FROM AdressenVerknue WHERE Adresscode=@Adresscode AND Verknuepfung=@Verknuepfung", sourceAdresscode, destionationAdresscode))
			{
				while (rd.Read())
				{
					string verbindung = VallaliaSQLValues.GetString(rd, 0);
					// If any list entry equals the stored name ignoring case, List.Remove is
					// called with the stored name, which drops the first entry equal to it.
					// Example: the list holds Rechnungsempfänger and one other name, and
					// Rechnungsempfänger is already stored; only the other name is inserted below.
					if (adressenbezuege.Count(x => x.Equals(verbindung, StringComparison.CurrentCultureIgnoreCase)) > 0)
						adressenbezuege.Remove(verbindung);
				}
			}

			// Each remaining name becomes one AdressenVerknue row, with the source as Adresscode
			// and the target as Verknuepfung.
			foreach (string bezug in adressenbezuege)
			{
				VallaliaDataConnector.ExecuteNonQuery(adressConnection,
					"INSERT INTO AdressenVerknue (Adresscode, Verknuepfung, Adressbezug) VALUES (@Adresscode, @Verknuepfung, @Adressbezug)",
					sourceAdresscode, destionationAdresscode, bezug);
			}
		}

		/// <summary>
		/// Erstellt eine neue Adressverknüpfung in der Datenbank.
		/// </summary>
		/// <param name="adr">Die Datenbankverbindung.</param>
		/// <param name="adresscode">Der Adresscode der Adresse, der die Verknüpfung zugeordnet wird.</param>
		/// <param name="adressbezug">Der Name der Verknüpfung.</param>
		/// <param name="adresscodes">Der Adresscode der Verknüpfungen.</param>
		/// <exception cref="System.Data.ConstraintException">Der übergebene Adresscode existiert nicht.</exception>
		public static void CreateAdressenverknuepfung(VallaliaDbConnection adr, string adresscode, string adressbezug, List<string> adresscodes)
		{
			// Links adresscode to each code in adresscodes under one relationship name, inside one
			// transaction. adressbezug must be one of GetStandardBeziehungen. A
			// ConstraintException is thrown when no Adressen row has adresscode. Target codes
			// without an Adressen row are skipped without error.
			if (adr == null)
				throw new ArgumentNullException("adr");
			if (string.IsNullOrEmpty(adresscode))
				throw new ArgumentNullException("adresscode");
			if (string.IsNullOrEmpty(adressbezug))
				throw new ArgumentNullException("adressbezug");
			if (adresscodes == null || adresscodes.Count == 0)
				throw new ArgumentNullException("adresscodes");

			List<string> stdBeziehungen = new List<string>(AdressenVerknuepfung.GetStandardBeziehungen());
			if (!stdBeziehungen.Contains(adressbezug))
				throw new InvalidOperationException("Unbekannter Adressbezug.");

			using (VallaliaDbTransaction trans = adr.StartTransaction())
			{
				// HasRows alone decides whether the code exists. The using block disposes the
				// reader before the next command runs on the same connection.
				using (DbDataReader adresse = VallaliaDataConnector.ExecuteReader(adr, CommandBehavior.SingleRow,
					"SELECT Adresscode FROM adressen WHERE Adresscode = @adresscode", adresscode))
				{
					if (!adresse.HasRows)
						throw new ConstraintException("Der Adresscode '" + adresscode + "' existiert bereits.");
				}

				foreach (string c in adresscodes)
				{
					using (DbDataReader adresse = VallaliaDataConnector.ExecuteReader(adr, CommandBehavior.SingleRow,
						"SELECT Adresscode FROM adressen WHERE Adresscode = @adresscode", c))
					{
						if (!adresse.HasRows)
							continue;
					}

					var sql = "INSERT INTO adressenverknue(Adressbezug, Adresscode, Verknuepfung) "
							  + "VALUES(@Adressbezug, @Adresscode, @Verknuepfung) ";
					VallaliaDataConnector.ExecuteNonQuery(adr, sql, adressbezug, adresscode, c);
				}

				if (trans != null)
					trans.Commit();
			}
		}

		/// <summary>
		/// Deletes the link rows from adresscode to each code in adresscodes for one relationship
		/// name, inside one transaction. A target code without an Adressen row is skipped, so link
		/// rows that point at it are left as they are. Unlike CreateAdressenverknuepfung, this
		/// method does not check the relationship name against the standard list.
		/// </summary>
		public static void RemoveAdressverknuepfung(VallaliaDbConnection adr, string adresscode, string adressbezug, List<string> adresscodes)
		{
			if (adr == null)
				throw new ArgumentNullException("adr");
			if (string.IsNullOrEmpty(adresscode))
				throw new ArgumentNullException("adresscode");
			if (string.IsNullOrEmpty(adressbezug))
				throw new ArgumentNullException("adressbezug");

			using (VallaliaDbTransaction trans = adr.StartTransaction())
			{
				foreach (string c in adresscodes)
				{
					using (DbDataReader adresse = VallaliaDataConnector.ExecuteReader(adr, CommandBehavior.SingleRow,
						"SELECT Adresscode FROM adressen WHERE Adresscode = @adresscode", c))
					{
						if (!adresse.HasRows)
							continue;
					}

					var sql = "DELETE FROM adressenverknue WHERE Adressbezug=@Adressbezug AND Adresscode=@Adresscode AND Verknuepfung=@Verknuepfung";
					VallaliaDataConnector.ExecuteNonQuery(adr, sql, adressbezug, adresscode, c);
				}

				if (trans != null)
					trans.Commit();
			}

		}

		/// <summary>
		/// Löscht einen Kommunikationseintrag
		/// </summary>
		/// <param name="adrOrRew">Die Adressendatenbank oder die Rechnungswesendatenbank</param>
		/// <param name="adresscode">Der Adresscode des Eintrags</param>
		/// <param name="medium">Die Mediumsart</param>
		/// <exception cref="System.ArgumentNullException">Fehlende Angabe.</exception>
		public static void RemoveKommunikationseintrag(VallaliaDbConnection adrOrRew, string adresscode, string medium)
		{
			if (adrOrRew == null)
				throw new ArgumentNullException("adrOrRew");
			if (string.IsNullOrEmpty(adresscode))
				throw new ArgumentNullException("adresscode");
			if (string.IsNullOrEmpty(medium))
				throw new ArgumentNullException("medium");

			// Removes every AdressenTel row of that medium (Art) for the address, not just a
			// single number. If the address has two entries of the same Art, both are deleted.
			VallaliaDataConnector.ExecuteNonQuery(adrOrRew, "DELETE FROM adressentel WHERE Adresscode=@adresscode AND Art=@medium",
				adresscode, medium);
		}

		/// <summary>
		/// Entfernt eine Bankverbindung anhand des Adresscodes und der ID.
		/// </summary>
		/// <param name="adrOrRew">Die Adressendatenbank oder die Rechnungswesendatenbank</param>
		/// <param name="adresscode">Der Adresscode der Bankverbindung</param>
		/// <param name="id">Die ID der Bankverbindung</param>
		/// <exception cref="System.ArgumentNullException">Fehlende Angabe.</exception>
		public static void RemoveBankverbindung(VallaliaDbConnection adrOrRew, string adresscode, int id)
		{
			if (adrOrRew == null)
				throw new ArgumentNullException("adrOrRew");
			if (string.IsNullOrEmpty(adresscode))
				throw new ArgumentNullException("adresscode");
			// IDs come from GetNewID on insert, and SaveBankVerbindungen treats 0 as an unsaved
			// account, so only a positive ID can name a stored row.
			if (id <= 0)
				throw new ArgumentNullException("id");

			// The Adresscode condition limits the delete to accounts of that address, even when
			// the ID is known.
			VallaliaDataConnector.ExecuteNonQuery(
				adrOrRew,
				"DELETE FROM BankenVerknuepfung WHERE Adresscode=@adresscode AND ID=@id",
				adresscode, id);
		}

		/// <summary>
		/// Speichert die Daten einer Adresse in der Datenbank.
		/// </summary>
		/// <param name="adresse">Die zu speichernde Adresse.</param>
		/// <param name="adrConn">Die Datenbankverbindung.</param>
		/// <param name="asNew">gibt an, ob die Adresse neu ist</param>
		/// <param name="updateZahlungsart">Gibt an, ob die Werte der Zahlungsart ebenfalls gesetzt werden sollen.<br/>Wird dies nicht getan, dann bleibt der bisherige Eintrag bestehen</param>
		/// <remarks>
		/// Die Parameter der Adresse <paramref name="adresse"/> werden auf Validität überprüft.
		/// Die Methode erstellt bei Bedarf einen Adresscode anhand des Namens und der Vorname der übergebenen Adresse.
		/// </remarks>
		/// <exception cref="ArgumentNullException">Die Adresse oder die Datenbankverbindung ist nicht angegeben (null).</exception>
		/// <exception cref="ConstraintException">Die Adresse enthält keinen Adresscode.</exception>
		public static void SaveAdresse(Adresse adresse, VallaliaDbConnection adrConn, bool asNew, bool updateZahlungsart)
		{
			#region Vorberreitung - Konsistenzprüfungen

			// Überprüfen der Argumente
			if (adresse == null)
				throw new ArgumentNullException("adresse");
			if (adrConn == null)
				throw new ArgumentNullException("adrConn");

			#endregion Vorberreitung - Konsistenzprüfungen

			#region Vorbereitung - Kopie der Daten anfertigen

			// Copies the fields in AdressenFields order, starting at Name, so values[i] belongs to
			// AdressenFields[i + 1]. The INSERT puts Adresscode in front of these values, and the
			// UPDATE reads values[i - 1] for field i.
			Object[] values = new Object[68];
			values[0] = adresse.Name;
			values[1] = adresse.Vorname;
			values[2] = adresse.Branche;
			values[3] = adresse.StrasseNr;
			values[4] = adresse.Postleitzahl;
			values[5] = adresse.Ort;
			// A null Kundennummer is stored as an empty string.
			values[6] = adresse.Kundennummer ?? string.Empty;
			values[7] = adresse.Mandantennummer;
			values[8] = adresse.Land;
			values[9] = (byte)adresse.Bundesland;
			// The payment method is stored as two flags, Lastschrift and Abbuchung: Rechnung gives
			// false/false, Lastschrift gives true/false and Abbuchung gives true/true.
			// LoadFromReader reverses this pair.
			values[10] = (adresse.Zahlungsmethode == Zahlungsmethoden.Lastschrift || adresse.Zahlungsmethode == Zahlungsmethoden.Abbuchung);
			values[11] = (adresse.Zahlungsmethode == Zahlungsmethoden.Abbuchung);
			values[12] = adresse.Kanzleigruppe;
			values[13] = adresse.Anrede;
			values[14] = adresse.Titel;
			values[15] = adresse.Titel2;
			values[16] = adresse.Titel3;
			values[17] = adresse.Titel4;
			values[18] = adresse.PostleitzahlPostfach;
			values[19] = adresse.Postfach;
			values[20] = adresse.Abteilung;
			values[21] = adresse.Position;
			values[22] = adresse.Geburtsdatum;
			values[23] = adresse.ZustSbNummer;
			values[24] = adresse.Briefanrede;
			values[25] = adresse.Briefanrede2;
			values[26] = adresse.LandKennung;
			values[27] = adresse.IDNummer;
			values[28] = GetDbFamilienstand(adresse.Familienstand);
			// The EDBilling column is written as false in both save methods. LoadFromReader still
			// reads it, and ResolveVersandart uses it when eRechnung is 0.
			values[29] = false;
			values[30] = adresse.ETLNummer;
			values[31] = adresse.RechnungEMail;
			// CCKonto is a text column. A positive account number is stored as its decimal string,
			// and zero or less as null. Example: 1234 becomes "1234", which LoadFromReader parses
			// back with short.TryParse.
			values[32] = adresse.CashClearingKonto > 0 ? adresse.CashClearingKonto.ToString() : null;
			values[33] = adresse.Gruendungsdatum;
			values[34] = adresse.Erstanlage;
			values[35] = adresse.ErstanlageSachbearbeiter;
			values[36] = adresse.LetzteAenderung;
			values[37] = adresse.LetzteAenderungSachbearbeiter;
			values[38] = adresse.MandatsReferenz;
			values[39] = adresse.DatumSignatur;
			values[40] = adresse.Geburtsname;
			values[41] = adresse.ElsterStrasse;
			values[42] = adresse.ElsterHausnummer;
			values[43] = adresse.ElsterHausnummerZusatz;
			values[44] = adresse.ElsterAdressZusatz;
			values[45] = adresse.NrAgenturFuerArbeit;
			values[46] = adresse.Fullservice;
			// RechnungVersandart is stored as its numeric value in eRechnung. On load,
			// ResolveVersandart handles -1 and 0 specially.
			values[47] = (short)adresse.RechnungVersandart;
			values[48] = adresse.Adressinfo;
			values[49] = adresse.GrussFormel;
			// Stored inverted in NoERgEDBillingMail, so a true notification flag writes false.
			// LoadFromReader negates it again.
			values[50] = (adresse.ERechnungBenachrichtigung == true) ? false : true;
			values[51] = adresse.ERechnungBenachrichtigungMitAnhang;
			values[52] = adresse.Steuerbefreiung;
			values[53] = adresse.Selektion1;
			values[54] = adresse.Selektion2;
			values[55] = adresse.Nettotage;
			values[56] = adresse.TageSkonto1;
			values[57] = adresse.TageSkonto2;
			values[58] = adresse.TageSkonto3;
			values[59] = adresse.TageSkonto4;
			values[60] = adresse.ProzentSkonto1;
			values[61] = adresse.ProzentSkonto2;
			values[62] = adresse.ProzentSkonto3;
			values[63] = adresse.ProzentSkonto4;
			values[64] = adresse.Rabatt;
			values[65] = adresse.Preisgruppe;
			values[66] = adresse.RechnungFax;
			values[67] = adresse.UnsereKdNummer;

			#endregion Vorbereitung - Kopie der Daten anfertigen

			// One transaction covers the main row and every child table rewritten below, so a
			// failure in any step leaves none of them committed.
			using (VallaliaDbTransaction trans = adrConn.StartTransaction())
			{
				#region Adresssatz(e) einfügen

				// An explicit asNew or a missing code forces the INSERT path. Otherwise the row is
				// updated only when adresse.Changed is set.
				bool newAdresse = asNew || string.IsNullOrEmpty(adresse.Adresscode);

				StringBuilder sql;
				string useAdresscode = adresse.Adresscode;

				if (newAdresse)
				{
					// INSERT - wird immer ausgeführt - hier wird die PK gesetzt

					sql = new StringBuilder("INSERT INTO Adressen (" + string.Join(", ", AdressenFields) + ") VALUES (");
					// Appends 68 "?, " and one "?)", giving 69 placeholders for the 69 columns.
					// Example with three fields: two loop passes and then "?)" give "?, ?, ?)".
					for (int i = 0; i < AdressenFields.Length - 1; i++)
						sql.Append("?, ");
					sql.Append("?)");

					// Access needs Position in brackets. Replace rewrites every occurrence of the
					// word in the statement.
					if (adrConn.ServerType == ServerTypes.MicrosoftAccess)
						sql.Replace("Position", "[Position]");


					// Keine Adresscode angegeben - es wird einer generiert
					while (true)
					{
						// A code is generated only when none was given; a given code is used as
						// is. On each retry GenerateAdresscode runs a fresh existence check before
						// the next INSERT.
						if (string.IsNullOrEmpty(adresse.Adresscode))
							useAdresscode = GenerateAdresscode(adrConn, adresse, useAdresscode);

						try
						{
							// useAdresscode is passed ahead of the copied values because
							// Adresscode is the first column of the INSERT.
							VallaliaDataConnector.ExecuteNonQuery(adrConn, sql.ToString(), useAdresscode, values);
							break;
						}
						catch (DbException ex)
						{
							// A constraint violation on a caller-supplied code ends in a
							// ConstraintException. On a generated code, the loop repeats with a
							// new code. Other database errors are rethrown. The loop ends only
							// after a successful INSERT or an exception.
							if (VallaliaDbUtils.IsConstraintException(ex))
							{
								// Prüfen, ob der Adresscode selber angegeben wurde - falls ja als Fehler werfen,
								// falls nein einfach nochmal versuchen, einen einmaligen Code zu generieren.
								if (!string.IsNullOrEmpty(adresse.Adresscode))
									throw new ConstraintException("Eine Adresse mit dem Adresscode '" + useAdresscode + "' existiert bereits.");
							}
							else
								throw;
						}
					}
					// Eigenschaft setzen
					adresse.Adresscode = useAdresscode;

					// Beziehungen mit dem Adresscode löschen
					VallaliaDataConnector.ExecuteNonQuery(adrConn, "DELETE FROM AdressenSelektion WHERE Adresscode = ?", useAdresscode);
					// After the insert, any child rows still stored under this code are removed,
					// including links where it is the target. This keeps leftovers from an earlier
					// address with the same code from attaching to the new one. The Save
					// subroutines below then write the loaded child data.
					VallaliaDataConnector.ExecuteNonQuery(adrConn, "DELETE FROM AdressenTel WHERE Adresscode = ?", useAdresscode);
					VallaliaDataConnector.ExecuteNonQuery(adrConn, "DELETE FROM AdressenVerknue WHERE Adresscode = ?", useAdresscode);
					VallaliaDataConnector.ExecuteNonQuery(adrConn, "DELETE FROM AdressenVerknue WHERE Verknuepfung = ?", useAdresscode);
					VallaliaDataConnector.ExecuteNonQuery(adrConn, "DELETE FROM BankenVerknuepfung WHERE Adresscode = ?", useAdresscode);
				}
				else if (adresse.Changed)
				{
					// UPDATE - wird nur ausgeführt wenn Änderungen vorliegen
					List<object> vals = new List<object>();
					sql = new StringBuilder("UPDATE Adressen SET ");
					// Builds SET clauses for AdressenFields[1..68], each paired with values[i -
					// 1]; Adresscode at index 0 is never updated. When updateZahlungsart is false,
					// indexes 11 and 12 (Lastschrift, Abbuchung) are left out, so the stored
					// payment method stays. Example: 68 columns are set with the flag and 66
					// without it.
					for (int i = 1; i < AdressenFields.Length; i++)
					{
						if (updateZahlungsart || i < 11 || i > 12)
						{
							sql.Append(AdressenFields[i]);
							sql.Append(" = ?, ");
							vals.Add(values[i - 1]);
						}
					}

					// Removes the comma and space left by the last clause.
					sql.Remove(sql.Length - 2, 2);

					if (adrConn.ServerType == ServerTypes.MicrosoftAccess)
						sql.Replace("Position", "[Position]");

					// The key is inlined as a literal through StringToSQL, so vals holds only the
					// SET values, in placeholder order.
					sql.Append(" WHERE Adresscode = " + VallaliaDbUtils.StringToSQL(useAdresscode, adrConn.ServerType));

					VallaliaDataConnector.ExecuteNonQuery(adrConn, sql.ToString(), vals.ToArray());

				}

				#endregion

				#region Selektionseinträge

				// Each child table is rewritten only when its data was loaded into the object. On
				// the INSERT path, an unloaded collection stays empty after the deletes above. On
				// the UPDATE path, its stored rows are kept.
				if (adresse.SelektionenLoaded)
					SaveAdressenSelektion(adrConn, adresse);

				#endregion Selektionseinträge

				#region Kommunikationsdaten

				if (adresse.KommunikationLoaded)
					SaveKommunikationsdaten(adrConn, adresse);

				#endregion Kommunikationsdaten

				#region Bankverbindungen

				if (adresse.BankenLoaded)
					SaveBankVerbindungen(adrConn, adresse);

				#endregion Bankverbindungen

				#region Verknüpfungen

				if (adresse.VerknuepfungenLoaded)
					SaveVerknuepfungen(adrConn, adresse);

				#endregion Verknüpfungen

				#region Abschluss

				// Commit is reached only when every write above has succeeded.
				if (trans != null)
					trans.Commit();

				#endregion Abschluss
			}
		}

		/// <summary>
		/// Same flow as SaveAdresse, with KdNummer as a 70th value. The INSERT uses
		/// AdressenFieldsExtended, so KdNummer is written for new addresses. The UPDATE loop walks
		/// AdressenFields and the first 68 values, so KdNummer is not part of an update.
		/// </summary>
		public static void SaveAdresseExtended(Adresse adresse, VallaliaDbConnection adrConn, bool asNew, bool updateZahlungsart)
		{
			#region Vorberreitung - Konsistenzprüfungen

			// Überprüfen der Argumente
			if (adresse == null)
				throw new ArgumentNullException("adresse");
			if (adrConn == null)
				throw new ArgumentNullException("adrConn");

			#endregion Vorberreitung - Konsistenzprüfungen

			#region Vorbereitung - Kopie der Daten anfertigen

			// values[0..67] match SaveAdresse. values[68] is KdNummer, the last column of
			// AdressenFieldsExtended.
			Object[] values = new Object[69];
			values[0] = adresse.Name;
			values[1] = adresse.Vorname;
			values[2] = adresse.Branche;
			values[3] = adresse.StrasseNr;
			values[4] = adresse.Postleitzahl;
			values[5] = adresse.Ort;
			values[6] = adresse.Kundennummer ?? string.Empty;
			values[7] = adresse.Mandantennummer;
			values[8] = adresse.Land;
			values[9] = (byte)adresse.Bundesland;
			values[10] = (adresse.Zahlungsmethode == Zahlungsmethoden.Lastschrift || adresse.Zahlungsmethode == Zahlungsmethoden.Abbuchung);
			values[11] = (adresse.Zahlungsmethode == Zahlungsmethoden.Abbuchung);
			values[12] = adresse.Kanzleigruppe;
			values[13] = adresse.Anrede;
			values[14] = adresse.Titel;
			values[15] = adresse.Titel2;
			values[16] = adresse.Titel3;
			values[17] = adresse.Titel4;
			values[18] = adresse.PostleitzahlPostfach;
			values[19] = adresse.Postfach;
			values[20] = adresse.Abteilung;
			values[21] = adresse.Position;
			values[22] = adresse.Geburtsdatum;
			values[23] = adresse.ZustSbNummer;
			values[24] = adresse.Briefanrede;
			values[25] = adresse.Briefanrede2;
			values[26] = adresse.LandKennung;
			values[27] = adresse.IDNummer;
			values[28] = GetDbFamilienstand(adresse.Familienstand);
			values[29] = false;
			values[30] = adresse.ETLNummer;
			values[31] = adresse.RechnungEMail;
			values[32] = adresse.CashClearingKonto > 0 ? adresse.CashClearingKonto.ToString() : null;
			values[33] = adresse.Gruendungsdatum;
			values[34] = adresse.Erstanlage;
			values[35] = adresse.ErstanlageSachbearbeiter;
			values[36] = adresse.LetzteAenderung;
			values[37] = adresse.LetzteAenderungSachbearbeiter;
			values[38] = adresse.MandatsReferenz;
			values[39] = adresse.DatumSignatur;
			values[40] = adresse.Geburtsname;
			values[41] = adresse.ElsterStrasse;
			values[42] = adresse.ElsterHausnummer;
			values[43] = adresse.ElsterHausnummerZusatz;
			values[44] = adresse.ElsterAdressZusatz;
			values[45] = adresse.NrAgenturFuerArbeit;
			values[46] = adresse.Fullservice;
			values[47] = (short)adresse.RechnungVersandart;
			values[48] = adresse.Adressinfo;
			values[49] = adresse.GrussFormel;
			values[50] = (adresse.ERechnungBenachrichtigung == true) ? false : true;
			values[51] = adresse.ERechnungBenachrichtigungMitAnhang;
			values[52] = adresse.Steuerbefreiung;
			values[53] = adresse.Selektion1;
			values[54] = adresse.Selektion2;
			values[55] = adresse.Nettotage;
			values[56] = adresse.TageSkonto1;
			values[57] = adresse.TageSkonto2;
			values[58] = adresse.TageSkonto3;
			values[59] = adresse.TageSkonto4;
			values[60] = adresse.ProzentSkonto1;
			values[61] = adresse.ProzentSkonto2;
			values[62] = adresse.ProzentSkonto3;
			values[63] = adresse.ProzentSkonto4;
			values[64] = adresse.Rabatt;
			values[65] = adresse.Preisgruppe;
			values[66] = adresse.RechnungFax;
			values[67] = adresse.UnsereKdNummer;
			values[68] = adresse.KdNummer;

			#endregion Vorbereitung - Kopie der Daten anfertigen

			using (VallaliaDbTransaction trans = adrConn.StartTransaction())
			{
				#region Adresssatz(e) einfügen

				bool newAdresse = asNew || string.IsNullOrEmpty(adresse.Adresscode);

				StringBuilder sql;
				string useAdresscode = adresse.Adresscode;

				if (newAdresse)
				{
					// INSERT - wird immer ausgeführt - hier wird die PK gesetzt

					sql = new StringBuilder("INSERT INTO Adressen (" + string.Join(", ", AdressenFieldsExtended) + ") VALUES (");
					// Gives 70 placeholders: 69 from the loop and one closing placeholder.
					for (int i = 0; i < AdressenFieldsExtended.Length - 1; i++)
						sql.Append("?, ");
					sql.Append("?)");

					if (adrConn.ServerType == ServerTypes.MicrosoftAccess)
						sql.Replace("Position", "[Position]");


					// Keine Adresscode angegeben - es wird einer generiert
					while (true)
					{
						// As in SaveAdresse, a code is generated only when none was given, and a
						// generated code is retried after a constraint violation.
						if (string.IsNullOrEmpty(adresse.Adresscode))
							useAdresscode = GenerateAdresscode(adrConn, adresse, useAdresscode);

						try
						{
							VallaliaDataConnector.ExecuteNonQuery(adrConn, sql.ToString(), useAdresscode, values);
							break;
						}
						catch (DbException ex)
						{
							if (VallaliaDbUtils.IsConstraintException(ex))
							{
								// Prüfen, ob der Adresscode selber angegeben wurde - falls ja als Fehler werfen,
								// falls nein einfach nochmal versuchen, einen einmaligen Code zu generieren.
								if (!string.IsNullOrEmpty(adresse.Adresscode))
									throw new ConstraintException("Eine Adresse mit dem Adresscode '" + useAdresscode + "' existiert bereits.");
							}
							else
								throw;
						}
					}
					// Eigenschaft setzen
					adresse.Adresscode = useAdresscode;

					// Beziehungen mit dem Adresscode löschen
					VallaliaDataConnector.ExecuteNonQuery(adrConn, "DELETE FROM AdressenSelektion WHERE Adresscode = ?", useAdresscode);
					VallaliaDataConnector.ExecuteNonQuery(adrConn, "DELETE FROM AdressenTel WHERE Adresscode = ?", useAdresscode);
					VallaliaDataConnector.ExecuteNonQuery(adrConn, "DELETE FROM AdressenVerknue WHERE Adresscode = ?", useAdresscode);
					VallaliaDataConnector.ExecuteNonQuery(adrConn, "DELETE FROM AdressenVerknue WHERE Verknuepfung = ?", useAdresscode);
					VallaliaDataConnector.ExecuteNonQuery(adrConn, "DELETE FROM BankenVerknuepfung WHERE Adresscode = ?", useAdresscode);
				}
				else if (adresse.Changed)
				{
					// UPDATE - wird nur ausgeführt wenn Änderungen vorliegen
					List<object> vals = new List<object>();
					sql = new StringBuilder("UPDATE Adressen SET ");
					for (int i = 1; i < AdressenFields.Length; i++)
					{
						if (updateZahlungsart || i < 11 || i > 12)
						{
							sql.Append(AdressenFields[i]);
							sql.Append(" = ?, ");
							vals.Add(values[i - 1]);
						}
					}
					sql.Remove(sql.Length - 2, 2);

					if (adrConn.ServerType == ServerTypes.MicrosoftAccess)
						sql.Replace("Position", "[Position]");

					sql.Append(" WHERE Adresscode = " + VallaliaDbUtils.StringToSQL(useAdresscode, adrConn.ServerType));

					VallaliaDataConnector.ExecuteNonQuery(adrConn, sql.ToString(), vals.ToArray());

				}

				#endregion

				#region Selektionseinträge

				if (adresse.SelektionenLoaded)
					SaveAdressenSelektion(adrConn, adresse);

				#endregion Selektionseinträge

				#region Kommunikationsdaten

				if (adresse.KommunikationLoaded)
					SaveKommunikationsdaten(adrConn, adresse);

				#endregion Kommunikationsdaten

				#region Bankverbindungen

				if (adresse.BankenLoaded)
					SaveBankVerbindungen(adrConn, adresse);

				#endregion Bankverbindungen

				#region Verknüpfungen

				if (adresse.VerknuepfungenLoaded)
					SaveVerknuepfungen(adrConn, adresse);

				#endregion Verknüpfungen

				#region Abschluss

				if (trans != null)
					trans.Commit();

				#endregion Abschluss
			}

		}

		#region Save-Subsubroutinen

		/// <summary>
		/// Rewrites the outgoing links of the address. All AdressenVerknue rows with this
		/// Adresscode are deleted, then one row is inserted for each link with Direkt set. Links
		/// without Direkt are not written, and rows where this address is the target are not
		/// touched.
		/// </summary>
		private static void SaveVerknuepfungen(VallaliaDbConnection adrConn, Adresse adresse)
		{
			VallaliaDataConnector.ExecuteNonQuery(adrConn, "DELETE FROM AdressenVerknue WHERE Adresscode = ?", adresse.Adresscode);

			foreach (AdressenVerknuepfung v in adresse.Verknuepfungen)
			{
				if (v.Direkt)
				{
					VallaliaDataConnector.ExecuteNonQuery(adrConn,
						"INSERT INTO AdressenVerknue (Adresscode, Verknuepfung, Adressbezug) VALUES (?, ?, ?)",
						adresse.Adresscode, v.VerknuepfteAdresse.Adresscode, v.Beziehung);
				}
			}
		}

		/// <summary>
		/// Delete-and-insert: the stored selection numbers are replaced by those in
		/// Selektionsarten, so an empty collection leaves none.
		/// </summary>
		private static void SaveAdressenSelektion(VallaliaDbConnection adrConn, Adresse adresse)
		{
			VallaliaDataConnector.ExecuteNonQuery(adrConn, "DELETE FROM AdressenSelektion WHERE Adresscode = ?",
				adresse.Adresscode);

			foreach (AdressenSelektion s in adresse.Selektionsarten)
			{
				VallaliaDataConnector.ExecuteNonQuery(adrConn,
					"INSERT INTO AdressenSelektion (Adresscode, SelArt) VALUES (?, ?)",
					adresse.Adresscode, s.Nummer);
			}
		}

		/// <summary>
		/// Replaces all AdressenTel rows of the address. Entries with an empty Nummer are not
		/// written, so they disappear from the database on save. Rows are stored under
		/// adresse.Adresscode, not under the entry's own code.
		/// </summary>
		private static void SaveKommunikationsdaten(VallaliaDbConnection adrConn, Adresse adresse)
		{
			VallaliaDataConnector.ExecuteNonQuery(adrConn, "DELETE FROM AdressenTel WHERE Adresscode = ?", adresse.Adresscode);

			foreach (Kommunikationseintrag k in adresse.Kommunikationsdaten)
			{
				if (!string.IsNullOrEmpty(k.Nummer))
				{
					VallaliaDataConnector.ExecuteNonQuery(adrConn,
						"INSERT INTO AdressenTel (Adresscode, Nummer, Art, Bemerkung, Erstanlage, ErstanlageSachbearbeiter, letzteÄnderung, letzteÄnderungSachbearbeiter, PhoneNumber, Rundschreiben) "
						+ "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
						adresse.Adresscode, k.Nummer, k.Art, k.Bemerkung, k.Erstanlage,
						k.ErstanlageSachbearbeiter, k.LetzteÄnderung, k.LetzteÄnderungSachbearbeiter, k.Phonenumber, k.Rundschreiben);
				}
			}
		}

		/// <summary>
		/// Syncs bank accounts by ID rather than delete-and-insert. ID 0 means new and gets an ID
		/// from GetNewID, a known ID is updated only when Changed is set, and rows of this address
		/// whose ID is not in the collection are deleted. Example: stored IDs are 4, 7 and 9, and
		/// the collection holds 4, 7 and a new account that gets 12. The delete becomes ID NOT IN
		/// (4,7,12), which removes 9.
		/// </summary>
		private static void SaveBankVerbindungen(VallaliaDbConnection adrConn, Adresse adresse)
		{
			List<int> bankNotDeleted = new List<int>(adresse.Bankverbindungen.Count);

			foreach (Bankverbindung ba in adresse.Bankverbindungen)
			{
				if (ba.ID == 0)
				{
					// Neue Bankverbindung ohne DB-ID
					uint id = VallaliaDbUtils.GetNewID(adrConn, "BankenVerknuepfung");
					VallaliaDataConnector.ExecuteNonQuery(adrConn,
						"INSERT INTO BankenVerknuepfung (ID, Adresscode, Bankleitzahl, Kontonummer, KzHauptbank, IBAN, BIC, ibancheckdate, ibanherkunft, ibanchecksb) "
						+ "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
						id, adresse.Adresscode, ba.Bankleitzahl, ba.Kontonummer, ba.IsStandard, ba.Iban, ba.Bic, ba.Ibancheckdate, ba.Ibanherkunft, ba.Ibanchecksb);
					// The new ID is written back, so a second save updates the row instead of
					// inserting it again.
					ba.ID = (int)id;
					bankNotDeleted.Add(ba.ID);
				}
				else
				{
					bankNotDeleted.Add(ba.ID);
					// Existierende Bankverbindung
					if (ba.Changed)
					{
						VallaliaDataConnector.ExecuteNonQuery(adrConn,
							"UPDATE BankenVerknuepfung SET Bankleitzahl = ?, Kontonummer = ?, KzHauptbank = ?, IBAN = ?, BIC = ?, ibancheckdate = ?, ibanherkunft = ?, ibanchecksb = ? WHERE ID = ?",
							 ba.Bankleitzahl, ba.Kontonummer, ba.IsStandard, ba.Iban, ba.Bic, ba.Ibancheckdate, ba.Ibanherkunft, ba.Ibanchecksb, ba.ID);
					}
				}
			}

			// Die alten Bankverbindungen von der Datenbank löschen
			if (bankNotDeleted.Count > 0)
			{
				// The int IDs are joined into the statement text. The Adresscode condition keeps
				// accounts of other addresses out of the delete.
				VallaliaDataConnector.ExecuteNonQuery(adrConn,
					"DELETE FROM BankenVerknuepfung WHERE Adresscode = ? AND ID NOT IN (" + string.Join(",", bankNotDeleted) + ")",
					adresse.Adresscode);
			}
			else
			{
				// With an empty collection, all stored accounts of the address are deleted. This
				// separate statement avoids an empty NOT IN list.
				VallaliaDataConnector.ExecuteNonQuery(adrConn,
					"DELETE FROM BankenVerknuepfung WHERE Adresscode = ?",
					adresse.Adresscode);
			}
		}

		/// <summary>
		/// Generiert einen Adresscode für die angegebene Adresse unter verwendung der angegebenen Datenbankverbindung.
		/// </summary>
		/// <param name="adrConn">Die Datenbankverbindung.</param>
		/// <param name="adresse">Die Adresse für die ein Schlüssel generiert werden soll.</param>
		/// <param name="usedAdresscode">Ein bereits generierte Schlüssel (Wird dieser nicht von der Datenbank als bereits vergeben gemeldet, so wird er zurückgegeben).</param>
		/// <returns>Der Adresscode.</returns>
		/// <remarks>Es wird der Name und der Vorname verwendet.</remarks>
		private static string GenerateAdresscode(VallaliaDbConnection adrConn, Adresse adresse, string usedAdresscode)
		{
			// The candidate code is Name followed by Vorname, with all spaces removed.
			string preferred = (adresse.Name + adresse.Vorname).Replace(" ", "");
			// Der Adresscode in der Datenbank ist CF_CI, also gibt es keinen Unterschied zwischen Groß und Kleinschrift
			// Um trotzdem mit der Kompatibilität zu bleiben änderen wir ihn in Kleinschrift
			preferred = Strings.CutToLength(preferred, 15).ToLowerInvariant();
			string usable;
			// One command is reused, and only its parameter value changes per attempt.
			// ExecuteScalar returns null when no row matches, which marks the candidate as free.
			using (DbCommand cmd = adrConn.CreateCommand(CommandType.Text, "SELECT 1 FROM Adressen WHERE Adresscode = ?", preferred))
			{

				int i = 0;
				usable = preferred;

				while (true)
				{
					cmd.Parameters[0].Value = usable;
					if (cmd.ExecuteScalar() == null)
						break;

					// Counts up from 1 and cuts the base with 15 minus the suffix length before
					// appending the number. Example: for i = 1 the base is cut with length 14 and
					// "1" is appended; for i = 10 it is cut with length 13 and "10" is appended.
					string iString = (++i).ToString();
					usable = Strings.CutToLength(preferred, 15 - iString.Length) + iString;
				}
			}

			return usable;
		}

		/// <summary>
		/// Maps the enum to its short database code. Values without a mapping, including
		/// Vernunftsehe, are stored as an empty string, and ConvertFamilienstand reads that back as
		/// Unbekannt. Verheiratet covers the registered partnership here, so "gl" is read but stored as "v".
		/// </summary>
		private static string GetDbFamilienstand(Familienstaende value)
		{
			switch (value)
			{
				case Familienstaende.Ledig:
					return "l";
				case Familienstaende.Verheiratet:
					return "v";
				case Familienstaende.Geschieden:
					return "g";
				case Familienstaende.Verwitwet:
					return "vw";
				default:
					return string.Empty;
			}
		}

		#endregion Save-Subsubroutinen

		/// <summary>
		/// Lädt eine einzelne Adresse aus der Datenbank und gibt sie zurück.
		/// </summary>
		/// <typeparam name="T">Die Klasse der zu erstellenden Adresse.</typeparam>
		/// <param name="adr">Die Datenbankverbindung.</param>
		/// <param name="adresscode">Der Adresscode.</param>
		/// <returns>Die geladene Adresse. Wird kein Datensatz mit dem angegebenen Primärschlüssel gefunden, so wird eine Ausnahme geworfen.<br />Bei Bedarf wird die Adresse vollständig mit ihren (direkten) Verknüpfungen geladen.</returns>
		/// <exception cref="System.MemberAccessException">Die Adresse wurde nicht gefunden.</exception>
		public static T LoadAdresse<T>(VallaliaDbConnection adr, string adresscode, AdressLoaderFlags options) where T : Adresse, new()
		{
			// A missing code throws ArgumentException before the connection is checked.
			if (string.IsNullOrEmpty(adresscode))
				throw new ArgumentException("Kein Adresscode angegeben.");
			if (adr == null)
				throw new ArgumentNullException("adr");

			// On PostgreSQL, the column is lowered to match the lowered argument. On other
			// servers, the column is compared with the lowered code directly.
			string sql = FormatSQL(adr);
			if (adr.ServerType == ServerTypes.PostgreSQL)
			{
				sql = sql + " WHERE LOWER(Adresscode) = @Adresscode";
			}
			else
			{
				sql = sql + " WHERE Adresscode = @Adresscode";
			}

			T adresse = default(T);
			// FromReader is called with beginInit true, so EndInit must follow once the sub-data
			// is attached. When no row is found, adresse stays null, the sub-loaders are skipped
			// and null is returned.
			using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(adr, sql, adresscode.ToLower()))
			{
				if (rd.Read())
				{
					adresse = FromReader<T>(rd, true);
					adresse.Changed = false;
				}
			}

			// AdressLoaderFlags.None skips all sub-data. Each flag is tested separately and loaded
			// through an Adressen instance on the same connection, which is disposed afterwards.
			if (adresse != null && options != AdressLoaderFlags.None)
			{
				using (Adressen sel = new Adressen(adr, false))
				{
					if ((options & AdressLoaderFlags.Bankverbindungen) == AdressLoaderFlags.Bankverbindungen)
						sel.LoadBankverbindungen(adresse);
					if ((options & AdressLoaderFlags.Kommunikationsdaten) == AdressLoaderFlags.Kommunikationsdaten)
						sel.LoadKommunikationsdaten(adresse);
					if ((options & AdressLoaderFlags.Selektionsarten) == AdressLoaderFlags.Selektionsarten)
						sel.LoadAdressSelektionen(adresse);
					if ((options & AdressLoaderFlags.Verknuepfungen) == AdressLoaderFlags.Verknuepfungen)
						sel.LoadVerknuepfungen(adresse, false, options);
				}
			}

			// Ends the initialization begun in FromReader, and only for a found address.
			if (adresse != null)
				adresse.EndInit();

			return adresse;
		}

		/// <summary>
		/// Lädt die Daten einer Adresse aus der Datenbank erneut.
		/// </summary>
		/// <param name="adrConn">Die Datenbankverbindung.</param>
		/// <param name="adresse">Die einzulesende Adresse.</param>
		/// <returns>Wenn der Datensatz mit der angegeben Id in der Datenbank gefunden und eingelesen wurde <b>true</b>, ansonsten <b>false</b>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="adrConn"/> oder <paramref name="adresse"/> ist nicht angegeben (ist <b>null</b>).</exception>
		/// <exception cref="ArgumentException">Der AdresscodeID der angegebenen Adresse ist nicht festgelegt.</exception>
		public static bool ReloadAdresse(VallaliaDbConnection adrConn, Adresse adresse)
		{
			if (adrConn == null)
				throw new ArgumentNullException("adrConn");
			if (adresse == null)
				throw new ArgumentNullException("adresse");
			if (string.IsNullOrEmpty(adresse.Adresscode))
				throw new System.ArgumentException("Der Adresscode der einzulesende Adresse muss festgelegt sein.", "adresse");

			// The reader fills the existing object through LoadFromReader. That sets every column
			// after Adresscode but does not call BeginInit or EndInit or reset Changed. Child
			// collections are not reloaded.
			string sql = FormatSQL(adrConn);
			if (adrConn.ServerType == ServerTypes.PostgreSQL)
			{
				sql = sql + " WHERE LOWER(Adresscode) = @Adresscode";
			}
			else
			{
				sql = sql + " WHERE Adresscode = @Adresscode";
			}

			// As in LoadAdresse, the code is passed in lower case, so on PostgreSQL it matches
			// the lowered column.
			using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(adrConn, CommandBehavior.SingleRow, sql, adresse.Adresscode.ToLower()))
			{
				if (rd.Read())
				{
					LoadFromReader(rd, adresse);
					return true;
				}
			}

			// Returns false when no row has that code, and the object is then unchanged.
			return false;
		}

		/// <summary>
		/// Lädt alle Adressen des Mandanten mit der angegebenen Datenbankverbindung als
		/// eine Liste von Adressen des angegebenen Types.
		/// </summary>
		/// <typeparam name="T">Der Art der Adresse die zurückgegeben werden soll.</typeparam>
		/// <param name="adr">Die Datenbankverbindung.</param>
		/// <returns>Eine Liste von Adressen, welcher der angegeben Type entspricht.</returns>
		public static AdressenList<T> LoadAll<T>(VallaliaDbConnection adr) where T : Adresse, new()
		{
			// List change events are off while the list is filled, so listeners get no event per
			// row; they are turned back on before returning. Rows come unfiltered and without
			// sub-data. FromReader runs with beginInit false, so no EndInit is needed.
			AdressenList<T> adressen = new AdressenList<T> { RaiseListChangedEvents = false };
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(adr, FormatSQL(adr)))
			{
				while (reader.Read())
				{
					T adresse = FromReader<T>(reader, false);
					adressen.Add(adresse);
				}
			}

			adressen.RaiseListChangedEvents = true;
			return adressen;
		}

		/// <summary>
		/// Lädt die übergebenen Adressen anhand ihrer Adesscodes aus der Datenbank.
		/// </summary>
		/// <typeparam name="T">Der Type der zu verwendenden Adresse. Dieser Wert muss von <see cref="Adresse"/> abgeleitet sein und ein leerer Konstruktor muss verfügbar sein.</typeparam>
		/// <param name="adr">Die Adressendatenbank.</param>
		/// <param name="adresscodes">Die Adsescodes der zu ladenden Adressen.</param>
		/// <param name="otions">Gibt an, welche Unterdaten mit geladen werden sollen.</param>
		public static AdressenList<T> LoadAdressen<T>(VallaliaDbConnection adr, IEnumerable<string> adresscodes, AdressLoaderFlags options) where T : Adresse, new()
		{
			// Delegates with no selection filter and all Mandanten.
			return LoadAdressen<T>(adr, adresscodes, options, null, LoadMandantenFlags.Alle);
		}

		/// <summary>
		/// Lädt die übergebenen Adressen anhand ihrer Adesscodes aus der Datenbank.
		/// </summary>
		/// <typeparam name="T">Der Type der zu verwendenden Adresse. Dieser Wert muss von <see cref="Adresse"/> abgeleitet sein und ein leerer Konstruktor muss verfügbar sein.</typeparam>
		/// <param name="adr">Die Adressendatenbank.</param>
		/// <param name="adresscodes">Die Adsescodes der zu ladenden Adressen.</param>
		/// <param name="otions">Gibt an, welche Unterdaten mit geladen werden sollen.</param>
		/// <param name="onlyArten">Gibt an, ob und wenn ja, welche Selektionsarten auf die Adressen passen müssen.</param>
		/// <param name="loadMandanten">Gibt an, ob nur die Adressen von Mandanten geladen werden sollen, oder auch Adressen von Nicht-Mandanten.</param>
		[CLSCompliant(false)]
		public static AdressenList<T> LoadAdressen<T>(VallaliaDbConnection adr, IEnumerable<string> adresscodes, AdressLoaderFlags options, IEnumerable<uint> onlyArten, LoadMandantenFlags loadMandanten) where T : Adresse, new()
		{
			// This overload takes options before onlyArten, the reverse of the List-returning
			// overloads. It wraps the List result in an AdressenList.
			return new AdressenList<T>(LoadAdressen<T>(adr, adresscodes, onlyArten, options, loadMandanten));

		}

		/// <summary>
		/// Loads every address as a plain Adresse, without filter, sub-data or BeginInit.
		/// </summary>
		public static List<Adresse> LoadAdressen(VallaliaDbConnection adr)
		{
			if (adr == null)
				throw new ArgumentNullException("adr");
			List<Adresse> adressen = new List<Adresse>();
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(adr, FormatSQL(adr)))
			{
				while (reader.Read())
				{
					Adresse adresse = FromReader<Adresse>(reader, false);
					adressen.Add(adresse);
				}
			}
			return adressen;
		}

		/// <summary>
		/// Lädt die übergebenen Adressen anhand ihrer Adesscodes aus der Datenbank.
		/// </summary>
		/// <typeparam name="T">Der Type der zu verwendenden Adresse. Dieser Wert muss von <see cref="Adresse"/> abgeleitet sein und ein leerer Konstruktor muss verfügbar sein.</typeparam>
		/// <param name="adr">Die Adressendatenbank.</param>
		/// <param name="adresscodes">Die Adsescodes der zu ladenden Adressen.</param>
		/// <param name="onlyArten">Gibt an, ob und wenn ja, welche Selektionsarten auf die Adressen passen müssen.</param>
		/// <param name="otions">Gibt an, welche Unterdaten mit geladen werden sollen.</param>
		/// <returns>Die geforderten Adressen.</returns>
		[CLSCompliant(false)]
		public static List<T> LoadAdressen<T>(VallaliaDbConnection adr, IEnumerable<string> adresscodes, IEnumerable<uint> onlyArten, AdressLoaderFlags options) where T : Adresse, new()
		{
			return LoadAdressen<T>(adr, adresscodes, onlyArten, options, LoadMandantenFlags.Alle);
		}

		/// <summary>
		/// Lädt die übergebenen Adressen anhand ihrer Adesscodes aus der Datenbank.
		/// </summary>
		/// <typeparam name="T">Der Type der zu verwendenden Adresse. Dieser Wert muss von <see cref="Adresse"/> abgeleitet sein und ein leerer Konstruktor muss verfügbar sein.</typeparam>
		/// <param name="adr">Die Adressendatenbank.</param>
		/// <param name="adresscodes">Die Adsescodes der zu ladenden Adressen.</param>
		/// <param name="onlyArten">Gibt an, ob und wenn ja, welche Selektionsarten auf die Adressen passen müssen.</param>
		/// <param name="otions">Gibt an, welche Unterdaten mit geladen werden sollen.</param>
		/// <param name="loadMandanten">Gibt an, ob nur die Adressen von Mandanten geladen werden sollen, oder auch Adressen von Nicht-Mandanten.</param>
		/// <returns>Die geforderten Adressen.</returns>
		[CLSCompliant(false)]
		public static List<T> LoadAdressen<T>(VallaliaDbConnection adr, IEnumerable<string> adresscodes, IEnumerable<uint> onlyArten, AdressLoaderFlags options, LoadMandantenFlags loadMandanten) where T : Adresse, new()
		{
			// Passes a default CancellationToken, which is never cancelled.
			return LoadAdressen<T>(adr, adresscodes, onlyArten, options, loadMandanten, default);
		}

		/// <summary>
		/// Lädt die übergebenen Adressen anhand ihrer Adesscodes aus der Datenbank.
		/// </summary>
		/// <typeparam name="T">Der Type der zu verwendenden Adresse. Dieser Wert muss von <see cref="Adresse"/> abgeleitet sein und ein leerer Konstruktor muss verfügbar sein.</typeparam>
		/// <param name="adr">Die Adressendatenbank.</param>
		/// <param name="adresscodes">Die Adsescodes der zu ladenden Adressen.</param>
		/// <param name="onlyArten">Gibt an, ob und wenn ja, welche Selektionsarten auf die Adressen passen müssen.</param>
		/// <param name="otions">Gibt an, welche Unterdaten mit geladen werden sollen.</param>
		/// <param name="loadMandanten">Gibt an, ob nur die Adressen von Mandanten geladen werden sollen, oder auch Adressen von Nicht-Mandanten.</param>
		/// <returns>Die geforderten Adressen.</returns>
		[CLSCompliant(false)]
		public static List<T> LoadAdressen<T>(VallaliaDbConnection adr, IEnumerable<string> adresscodes, IEnumerable<uint> onlyArten, AdressLoaderFlags options, LoadMandantenFlags loadMandanten, System.Threading.CancellationToken cancellationToken) where T : Adresse, new()
		{
			#region SQL-Statement zusammenstellen

			if (adr == null)
				throw new ArgumentNullException("adr");

			// Adresscodes
			List<string> adresscodeList = new List<string>();
			if (adresscodes != null)
				adresscodeList.AddRange(adresscodes);

			// Each filter piece ends with " AND ", and CutWhereAndOr trims the last connector.
			// Example: with no codes, LoadMandantenFlags.Alle and no arten, the text ends in "
			// WHERE ", which is trimmed to a plain select of all rows.
			string sql = FormatSQL(adr) + " WHERE ";
			string adresscodeClip = null;
			// adresscodeClip stays null when no codes are given. The sub-loaders then read their
			// whole tables and match rows to the loaded addresses afterwards.
			if (adresscodeList.Count > 0)
			{
				// On PostgreSQL the codes are lowered for the LOWER(Adresscode) comparisons here
				// and in the sub-loaders.
				if (adr.ServerType == ServerTypes.PostgreSQL)
					adresscodeList = adresscodeList.ConvertAll(a => a.ToLower());

				// The joined literal list is kept and reused as the IN list of every sub-loader,
				// so their filters match the main query.
				adresscodeClip = VallaliaDbUtils.JoinCollection(adresscodeList, adr.ServerType);

				if (adr.ServerType == ServerTypes.PostgreSQL)
				{
					sql += "LOWER(Adresscode) IN (";
				}
				else
				{
					sql += "Adresscode IN (";
				}

				sql += adresscodeClip + ") AND ";
			}

			// Mandanten
			switch (loadMandanten)
			{
				// NummerKz is text, so > '0' is a string comparison. A customer number or a
				// positive Mandant number selects the row. LoadMandantenFlags.Alle adds no
				// condition.
				case LoadMandantenFlags.NurMitKdMdNr:
					sql += "(NummerKz > '0' OR MdNummer > 0) AND ";
					break;
				case LoadMandantenFlags.NurOhneNummer:
					// The opposite set: no customer number above '0', and a Mandant number of 0 or
					// NULL.
					sql += "(NummerKz IS NULL OR NummerKz <= '0') AND (MdNummer = 0 OR MdNummer IS NULL) AND ";
					break;
			}


			// Filter nach Selektionsarten
			List<uint> arten = new List<uint>();
			if (onlyArten != null)
				arten.AddRange(onlyArten);

			// Keeps only addresses filed under at least one of the given selection numbers.
			if (arten.Count > 0)
			{
				sql += "EXISTS (SELECT SelArt FROM AdressenSelektion WHERE AdressenSelektion.Adresscode = Adressen.Adresscode "
					 + "AND SelArt IN (" + VallaliaDbUtils.JoinCollection(arten, adr.ServerType) + ")) AND ";
			}

			// Abschl. WHERE AND- und OR- Blöcke abschneiden
			CutWhereAndOr(ref sql);

			#endregion SQL-Statement zusammenstellen


			#region Adressen einlesen

			List<T> adressen = new List<T>();
			// Addresses are read with beginInit true and stay in their init state until the
			// EndInit loop at the end. Cancellation is checked before reading and then every 50
			// rows. A cancellation throws, so the partial list is not returned.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(adr, sql, arten.ToArray()))
			{
				cancellationToken.ThrowIfCancellationRequested();
				int i = 0;
				while (reader.Read())
				{
					if (++i % 50 == 0)
						cancellationToken.ThrowIfCancellationRequested();

					T adresse = FromReader<T>(reader, true);
					adressen.Add(adresse);
				}
			}

			#endregion Adressen einlesen

			#region Eventuelle Unterdaten mit einlesen

			// Each requested kind of sub-data is loaded with one query for all addresses and
			// distributed by Adresscode.
			if (options.HasFlag(AdressLoaderFlags.Bankverbindungen))
			{
				cancellationToken.ThrowIfCancellationRequested();
				LoadBankverbindungen(adr, adressen, adresscodeClip);
			}

			if (options.HasFlag(AdressLoaderFlags.Kommunikationsdaten))
			{
				cancellationToken.ThrowIfCancellationRequested();
				LoadKommunikationsdaten(adr, adressen, adresscodeClip, adresscodeList);
			}

			if (options.HasFlag(AdressLoaderFlags.Selektionsarten))
			{
				cancellationToken.ThrowIfCancellationRequested();
				LoadAdressSelektionen(adr, adressen, adresscodeClip);
			}

			if (options.HasFlag(AdressLoaderFlags.Verknuepfungen))
			{
				cancellationToken.ThrowIfCancellationRequested();
				// With loadIndirect true, links are attached whether one of these addresses is the
				// source or the target.
				LoadVerknuepfungen<T>(adr, adressen, adresscodeClip, options, true, null);
			}
			#endregion
			cancellationToken.ThrowIfCancellationRequested();

			// EndInit runs only after all sub-data is attached, matching the BeginInit in
			// FromReader.
			foreach (T a in adressen)
				a.EndInit();

			return adressen;
		}

		/// <summary>
		/// Gibt alle Adressen als Liste zurück, die einen bestimmten Suchstring in den angebenen Feldern enthalten.
		/// </summary>
		/// <typeparam name="T">Die Art der zu verwendenden Adressen.</typeparam>
		/// <param name="adr">Die Adressendatenbank.</param>
		/// <param name="searchFor">Der Suchstring.</param>
		/// <param name="flags">Gibt an, wo in den Adressen gesucht werden soll.</param>
		/// <returns>Alle Adressen als Liste, die den angegeben Suchstring in den bestimmten Feldern enthalten.</returns>
		public static AdressenList<T> FindAdressen<T>(VallaliaDbConnection adr, string searchFor, SearchFlags flags) where T : Adresse, new()
		{
			// Prefix search: the lowered term gets a trailing % unless it already ends with one.
			// Example: "Mei" searches for "mei%". Each selected flag adds one OR condition using
			// @SearchFor and one copy of the term to filter, so the value count matches the
			// placeholders.
			List<T> adressen = new List<T>();

			string sql = FormatSQL(adr);
			List<object> filter = new List<object>();

			if (!string.IsNullOrEmpty(searchFor))
			{
				string search;
				if (searchFor.EndsWith("%"))
				{
					search = searchFor.ToLower();
				}
				else
				{
					search = searchFor.ToLower() + "%";
				}

				sql += " WHERE ";

				// PostgreSQL uses ILIKE, which ignores case. Other servers use LIKE, so case
				// handling depends on the database.
				if ((flags & SearchFlags.InKdNr) == SearchFlags.InKdNr)
				{
					if (adr.ServerType == ServerTypes.PostgreSQL)
					{
						sql += "NummerKz ILIKE @SearchFor OR ";
					}
					else
					{
						sql += "NummerKz LIKE @SearchFor OR ";
					}
					filter.Add(search);
				}

				if ((flags & SearchFlags.InMdNr) == SearchFlags.InMdNr)
				{
					if (adr.ServerType == ServerTypes.PostgreSQL)
					{
						sql += "MdNummer ILIKE @SearchFor OR ";
					}
					else
					{
						sql += "MdNummer LIKE @SearchFor OR ";
					}
					filter.Add(search);
				}

				if ((flags & SearchFlags.InName) == SearchFlags.InName)
				{
					if (adr.ServerType == ServerTypes.PostgreSQL)
					{
						sql += "Name ILIKE @SearchFor OR ";
					}
					else
					{
						sql += "Name LIKE @SearchFor OR ";

					}
					filter.Add(search);
				}

				if ((flags & SearchFlags.InVorname) == SearchFlags.InVorname)
				{
					if (adr.ServerType == ServerTypes.PostgreSQL)
					{
						sql += "Vorname ILIKE @SearchFor OR ";
					}
					else
					{
						sql += "Vorname LIKE @SearchFor OR ";
					}
					filter.Add(search);
				}

				if ((flags & SearchFlags.InAdresscode) == SearchFlags.InAdresscode)
				{
					if (adr.ServerType == ServerTypes.PostgreSQL)
					{
						sql += "Adresscode ILIKE @SearchFor OR ";
					}
					else
					{
						sql += "Adresscode LIKE @SearchFor OR ";

					}
					filter.Add(search);
				}

				// Removes the final " OR ". If no flag was set, it removes the bare " WHERE "
				// instead, and all addresses are returned.
				CutWhereAndOr(ref sql);
			}

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(adr, sql, filter.ToArray()))
			{
				while (reader.Read())
				{
					T adresse = FromReader<T>(reader, false);
					adressen.Add(adresse);
				}
			}

			return new AdressenList<T>(adressen);
		}

		[CLSCompliant(false)]
		public static bool AdresseExists(VallaliaDbConnection adr, uint mdnr)
		{
			// mdnr is unsigned, so this rejects only 0.
			if (mdnr <= 0)
				throw new ArgumentOutOfRangeException("mdnr");

			string sql = "SELECT Adresscode FROM Adressen WHERE MdNummer = @mdnr";
			using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(adr, sql, mdnr))
			{
				// Any matching row is enough; the code itself is not read.
				if (rd.Read())
					return true;
			}

			return false;
		}


		/// <summary>
		/// Lädt die Adressen anhand der einer Telefonnummer aus der Kommunikationsdatenliste.
		/// </summary>
		/// <typeparam name="T">Die Art der zu verwendenden Adressen.</typeparam>
		/// <param name="phoneNumber">Die Telefonnummer, nach der gesucht werden soll.</param>
		/// <returns>Alle Adressen als Liste, welche die angegeben Telefonnummer enthalten.</returns>
		public static AdressenList<T> FindByPhone<T>(VallaliaDbConnection adr, string phoneNumber) where T : Adresse, new()
		{
			// Collects matches from the generic search as a prefix search and keeps the first
			// address per Adresscode, compared ignoring case. An address with several matching
			// numbers therefore appears once.
			HashSet<string> added = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			var result = new AdressenList<T>();

			foreach (var s in FindByPhone<T, Kommunikationseintrag>(adr, phoneNumber, false))
			{
				var adresse = s.Item1;
				if (added.Add(adresse.Adresscode))
				{
					result.Add(adresse);
				}
			}

			return result;
		}

		/// <summary>
		/// Lädt die Adressen anhand der einer Telefonnummer aus der Kommunikationsdatenliste.
		/// </summary>
		/// <typeparam name="T">Die Art der zu verwendenden Adressen.</typeparam>
		/// <param name="phoneNumber">Die Telefonnummer, nach der gesucht werden soll.</param>
		/// <returns>Alle Adressen als Liste, welche die angegeben Telefonnummer enthalten.</returns>
		public static IEnumerable<(T, U)> FindByPhone<T, U>(VallaliaDbConnection adr, string phoneNumber, bool exact, IEnumerable<AdressenSelektion> ignoreArten = null, System.Threading.CancellationToken cancellationToken = default) where T : Adresse, new() where U : Kommunikationseintrag, new()
		{
			// Normalizes the input with Kommunikationseintrag.FilterNumber and rejects it if
			// nothing is left. Unless exact is set, a trailing % turns the comparison into a
			// prefix LIKE on PhoneNumber.
			string number = Kommunikationseintrag.FilterNumber(phoneNumber);
			if (string.IsNullOrEmpty(number))
				throw new ArgumentException("Keine Telefonnummer angegeben.", "phoneNumber");
			if (!exact)
				number += "%";

			// Builds a quoted, comma-separated list of the Art names that
			// Kommunikationsdaten.IsPhoneNumber accepts. For example, if only Telefon 1 and Handy
			// pass, the result is 'Telefon 1', 'Handy'. Only entries of these kinds are searched.
			var phoneFilter = $"'{String.Join("', '", "Telefon 1|Telefon 2|Telefon|Telefax 1|Telefax|Handy 1|Handy|eMail|Internet|Analog|ISDN|Pager".Split('|').Where(x => Kommunikationsdaten.IsPhoneNumber(x)))}'";
			// Selects the AdressenFields columns in their usual order with bracket quoting, so
			// FromReader reads columns 0 to 68. Art, Nummer and Bemerkung follow at
			// AdressenFields.Length and the next two positions.
			string sql =
				$@"SELECT A.[{string.Join("], A.[", AdressenFields)}], B.Art, B.Nummer, B.Bemerkung
FROM Adressen A INNER JOIN AdressenTel B ON A.Adresscode = B.Adresscode
WHERE B.Art IN ({phoneFilter})
AND B.PhoneNumber {(exact ? "=" : "LIKE")} @PhoneNumber";

			if (ignoreArten?.Any() == true)
			{
				// Excludes addresses filed under any of the given selection numbers, which are
				// inlined as numbers.
				sql = sql + " AND NOT EXISTS (SELECT 1 FROM AdressenSelektion WHERE Adresscode = A.Adresscode AND SelArt IN ( " + string.Join(", ", ignoreArten.Select(x => x.Nummer)) + "))";
			}

			// The query runs on the first enumeration, and the reader stays open until enumeration
			// ends or the enumerator is disposed. Cancellation is checked at the start and every
			// 20 rows.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(adr, sql, number))
			{
				cancellationToken.ThrowIfCancellationRequested();
				int i = 0, fc = AdressenFields.Length;
				while (reader.Read())
				{
					if (++i % 20 == 0)
						cancellationToken.ThrowIfCancellationRequested();

					T adresse = FromReader<T>(reader, false);
					// Each row yields the address together with its matching communication entry.
					// One address can therefore appear several times, once per matching number.
					U tel = new U { Adresscode = adresse.Adresscode, Art = VallaliaSQLValues.GetString(reader, fc), };
					tel.SetNummer(VallaliaSQLValues.GetString(reader, fc + 1));
					tel.Bemerkung = VallaliaSQLValues.GetString(reader, fc + 2);
					yield return (adresse, tel);
				}
			}
		}

		public static IEnumerable<string> FindGrussformel(VallaliaDbConnection adr, string searchText, System.Threading.CancellationToken cancellationToken = default)
		{
			// Substring search: the term is wrapped in % on both sides. Without a term, no
			// parameter is passed and every non-empty Mfg value is returned, distinct and sorted.
			var andFilter = string.IsNullOrEmpty(searchText) ? string.Empty : " AND Mfg LIKE @SearchText ";
			object[] filter = string.IsNullOrEmpty(searchText) ? new object[0] : new object[] { "%" + searchText + "%" };
			string sql =
				$@"SELECT DISTINCT Mfg FROM Adressen A WHERE Mfg <> '' {andFilter} ORDER BY Mfg";

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(adr, sql, filter))
			{
				cancellationToken.ThrowIfCancellationRequested();
				int i = 0;
				while (reader.Read())
				{
					if (++i % 20 == 0)
						cancellationToken.ThrowIfCancellationRequested();

					yield return VallaliaSQLValues.GetString(reader, 0);
				}
			}
		}


		/// <summary>
		/// Liest alle in der Adresstabelle verwendeten Kanzleigruppen ein.
		/// </summary>
		/// <param name="adr">Die Datenbankverbindung.</param>
		/// <returns>Eine Aufzählung der in der Datenbank verwendeten Kanzleigruppen.</returns>
		public static IEnumerable<int> LoadKanzleigruppen(VallaliaDbConnection adr)
		{
			// Deferred like the other iterators. Groups of 0 or less are excluded.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(adr,
				"SELECT DISTINCT Kanzleigruppe FROM Adressen WHERE Kanzleigruppe > 0 ORDER BY Kanzleigruppe"))
			{
				while (reader.Read())
				{
					yield return VallaliaSQLValues.GetInt(reader, 0);
				}
			}
		}

		#region Laden einer Adresse aus einem DbDataReader

		/// <summary>
		/// Erzeugt einen Adresse anhand des aktuellen Datensatzes eines DbDataReader.<br />Sofern ein AdresseChanged-Handler <b>nicht</b> angegeben wird, so wird der Event ClearChangedFlag ausgelöst, wodurch der Changed-Status wieder gelöscht wird.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="reader">Der Datasource des aktuellen Datensatzes.</param>
		/// <param name="beginInit">Gibt an, ob der BeginInit-Event ausgelöst (true) wird oder nicht. <!-- Wird true angegeben, so muss nach dem Einlesen alle Adressen die Methode EndInit der Adresse aufgerufen werden. --></param>
		/// <returns>Die Adresse, welche der Textdatenbank des Readers anhand des aktuellen Datensatzes erzeugt werden konnte. Enthält die Methode keine Daten, so wird ein Laufzeitfehler geworfen.</returns>
		protected internal static T FromReader<T>(DbDataReader reader, bool beginInit) where T : Adresse, new()
		{
			// Creates a T, optionally starts its init state, sets Adresscode from column 0 and
			// leaves the rest to LoadFromReader. Changed is then cleared, so a freshly read
			// address counts as unmodified for SaveAdresse.
			if (reader == null)
				throw new ArgumentNullException("reader");

			T adresse = new T();
			if (beginInit)
				adresse.BeginInit();
			adresse.Adresscode = VallaliaSQLValues.GetString(reader, 0);

			LoadFromReader(reader, adresse);
			adresse.Changed = false;

			return adresse;
		}

		/// <summary>
		/// Lädt den aktuellen Datensatz eines DbDataReader in eine der Adrese.
		/// </summary>
		/// <param name="reader">Der Reader mit dem aktuellen Datensatz.</param>
		/// <param name="adresse">Die Adresse welche die Daten des Datasource enthalten soll.</param>
		/// <remarks>BeginInit muss bereits vorher aufgerufen werden.</remarks>
		protected internal static void LoadFromReader(DbDataReader reader, Adresse adresse)
		{
			#region get Ordinals

			if (reader == null)
				throw new ArgumentNullException("reader");
			if (adresse == null)
				throw new ArgumentNullException("adresse");

			#endregion get Ordinals
			// Reads by index in AdressenFields order, so column n is AdressenFields[n]. Any query
			// passed here must start with those 69 columns.
			adresse.Name = VallaliaSQLValues.GetString(reader, 1);
			adresse.Vorname = VallaliaSQLValues.GetString(reader, 2);
			adresse.Branche = VallaliaSQLValues.GetString(reader, 3);
			adresse.StrasseNr = VallaliaSQLValues.GetString(reader, 4);
			adresse.Postleitzahl = VallaliaSQLValues.GetString(reader, 5);
			adresse.Ort = VallaliaSQLValues.GetString(reader, 6);
			adresse.Kundennummer = VallaliaSQLValues.GetString(reader, 7);
			long mdNr = VallaliaSQLValues.GetLong(reader, 8);
			// MdNummer is clamped into uint: 0 or a negative value gives 0, and a value above
			// UInt32.MaxValue gives UInt32.MaxValue. Example: 5000000000 becomes 4294967295.
			adresse.Mandantennummer = mdNr > 0 ? (mdNr <= UInt32.MaxValue ? (uint)mdNr : UInt32.MaxValue) : 0;
			adresse.Land = VallaliaSQLValues.GetString(reader, 9);
			// Bundesland goes through short and byte before the enum cast; the save path writes it
			// as a byte.
			adresse.Bundesland = (BundeslandEnum)(Byte)VallaliaSQLValues.GetShort(reader, 10);

			// Reverses the two-flag encoding of the save path. Lastschrift and Abbuchung both set
			// gives Abbuchung, and Lastschrift alone gives Lastschrift. If Lastschrift is not set,
			// the result is Rechnung whatever Abbuchung holds.
			Zahlungsmethoden zArt = Zahlungsmethoden.Rechnung;
			if (VallaliaSQLValues.GetBoolean(reader, 11))
			{
				if (VallaliaSQLValues.GetBoolean(reader, 12))
					zArt = Zahlungsmethoden.Abbuchung;
				else
					zArt = Zahlungsmethoden.Lastschrift;
			}
			adresse.Zahlungsmethode = zArt;
			adresse.Kanzleigruppe = VallaliaSQLValues.GetUInt(reader, 13);
			adresse.Anrede = VallaliaSQLValues.GetString(reader, 14, null);
			adresse.Titel = VallaliaSQLValues.GetString(reader, 15);
			adresse.Titel2 = VallaliaSQLValues.GetString(reader, 16);
			adresse.Titel3 = VallaliaSQLValues.GetString(reader, 17);
			adresse.Titel4 = VallaliaSQLValues.GetString(reader, 18);
			adresse.PostleitzahlPostfach = VallaliaSQLValues.GetString(reader, 19);
			adresse.Postfach = VallaliaSQLValues.GetString(reader, 20);
			adresse.Abteilung = VallaliaSQLValues.GetString(reader, 21);
			adresse.Position = VallaliaSQLValues.GetString(reader, 22);
			adresse.Geburtsdatum = VallaliaSQLValues.GetDateTime(reader, 23);
			adresse.ZustSbNummer = VallaliaSQLValues.GetInt(reader, 24);
			adresse.Briefanrede = VallaliaSQLValues.GetString(reader, 25);
			adresse.Briefanrede2 = VallaliaSQLValues.GetString(reader, 26);
			adresse.LandKennung = VallaliaSQLValues.GetString(reader, 27);
			adresse.IDNummer = VallaliaSQLValues.GetString(reader, 28);

			adresse.Familienstand = ConvertFamilienstand(VallaliaSQLValues.GetString(reader, 29));
			// The EDBilling flag, kept only for ResolveVersandart below.
			bool eheAdresse = VallaliaSQLValues.GetBoolean(reader, 30);
			adresse.ETLNummer = VallaliaSQLValues.GetInt(reader, 31);
			adresse.RechnungEMail = VallaliaSQLValues.GetString(reader, 32);
			String ccKonto = VallaliaSQLValues.GetString(reader, 33);
			short ccKontoInt = 0;
			// TryParse leaves 0 when the text is not a valid short, so "abc" and "70000" both load
			// as 0.
			if (!string.IsNullOrEmpty(ccKonto))
				short.TryParse(ccKonto, out ccKontoInt);
			adresse.CashClearingKonto = ccKontoInt;
			adresse.Gruendungsdatum = VallaliaSQLValues.GetDateTime(reader, 34);
			adresse.Erstanlage = VallaliaSQLValues.GetDateTime(reader, 35);
			adresse.ErstanlageSachbearbeiter = VallaliaSQLValues.GetString(reader, 36);
			adresse.LetzteAenderung = VallaliaSQLValues.GetDateTime(reader, 37);
			adresse.LetzteAenderungSachbearbeiter = VallaliaSQLValues.GetString(reader, 38);
			// These columns are assigned only when not NULL, so on NULL the property keeps the
			// value the object already had. With ReloadAdresse, that is the old value rather than
			// an empty one.
			if (!reader.IsDBNull(39))
				adresse.MandatsReferenz = VallaliaSQLValues.GetString(reader, 39);
			if (!reader.IsDBNull(40))
				adresse.DatumSignatur = VallaliaSQLValues.GetDateTime(reader, 40);
			if (!reader.IsDBNull(41))
				adresse.Geburtsname = VallaliaSQLValues.GetString(reader, 41);

			if (!reader.IsDBNull(42))
				adresse.ElsterStrasse = VallaliaSQLValues.GetString(reader, 42);
			if (!reader.IsDBNull(43))
				adresse.ElsterHausnummer = VallaliaSQLValues.GetString(reader, 43);
			if (!reader.IsDBNull(44))
				adresse.ElsterHausnummerZusatz = VallaliaSQLValues.GetString(reader, 44);
			if (!reader.IsDBNull(45))
				adresse.ElsterAdressZusatz = VallaliaSQLValues.GetString(reader, 45);
			
			adresse.NrAgenturFuerArbeit = VallaliaSQLValues.GetString(reader, 46);
			adresse.Fullservice = VallaliaSQLValues.GetBoolean(reader, 47);
			// eRechnung and the EDBilling flag together decide the send method.
			adresse.RechnungVersandart = ResolveVersandart(VallaliaSQLValues.GetShort(reader, 48), eheAdresse);
			adresse.Adressinfo = VallaliaSQLValues.GetString(reader, 49);
			adresse.GrussFormel = VallaliaSQLValues.GetString(reader, 50);
			// The inverse of the stored NoERgEDBillingMail flag.
			adresse.ERechnungBenachrichtigung = !VallaliaSQLValues.GetBoolean(reader, 51);
			adresse.ERechnungBenachrichtigungMitAnhang = VallaliaSQLValues.GetBoolean(reader, 52);
			adresse.Steuerbefreiung = VallaliaSQLValues.GetBoolean(reader, 53);
			adresse.Selektion1 = VallaliaSQLValues.GetString(reader, 54);
			adresse.Selektion2 = VallaliaSQLValues.GetString(reader, 55);
			adresse.Nettotage = VallaliaSQLValues.GetUInt(reader, 56);
			adresse.TageSkonto1 = VallaliaSQLValues.GetUInt(reader, 57);
			adresse.TageSkonto2 = VallaliaSQLValues.GetUInt(reader, 58);
			adresse.TageSkonto3 = VallaliaSQLValues.GetUInt(reader, 59);
			adresse.TageSkonto4 = VallaliaSQLValues.GetUInt(reader, 60);
			adresse.ProzentSkonto1 = VallaliaSQLValues.GetDecimal(reader, 61);
			adresse.ProzentSkonto2 = VallaliaSQLValues.GetDecimal(reader, 62);
			adresse.ProzentSkonto3 = VallaliaSQLValues.GetDecimal(reader, 63);
			adresse.ProzentSkonto4 = VallaliaSQLValues.GetDecimal(reader, 64);
			adresse.Rabatt = VallaliaSQLValues.GetDecimal(reader, 65);
			adresse.Preisgruppe = VallaliaSQLValues.GetUInt(reader, 66);
			adresse.RechnungFax = VallaliaSQLValues.GetString(reader, 67);
			adresse.UnsereKdNummer = VallaliaSQLValues.GetString(reader, 68);
		}

		#endregion Laden einer Adresse aus einem DbDataReader

		[UsesTable(VallaliaDbTypEnum.Adressendatenbank, "bankenlastschriften")]
		public static void LoadBankenLastschriften(string zentralesLaufwerk, Adresse adresse)
		{
			// Opens its own connection for this call and disposes it after loading.
			using (VallaliaDbConnection adr = new VallaliaDbConnection(zentralesLaufwerk, VallaliaDbTypEnum.Adressendatenbank, true))
			{
				AdressenManager.LoadBankenLastschriften(adr, adresse);
			}
		}

		/// <summary>
		/// Rows are ordered by mandatsende descending, then datumletztelast ascending. They are
		/// read by column name, so this query does not depend on column order.
		/// </summary>
		public static void LoadBankenLastschriften(VallaliaDbConnection dbcAdr, Adresse adresse)
		{
			List<BankenLastschrift> banklastschriften = new List<BankenLastschrift>();
			// HasChanges is cleared on each loaded row, so SaveBankLastschriftDaten skips rows
			// that were not modified afterwards.
			string sql = "SELECT * FROM bankenlastschriften WHERE adresscode=@adresscode ORDER BY mandatsende DESC, datumletztelast ASC";

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(dbcAdr, sql, adresse.Adresscode))
			{
				while (reader.Read())
				{
					BankenLastschrift banklastschrift = new BankenLastschrift()
					{
						MandatsEnde = VallaliaSQLValues.GetDateTime(reader, "mandatsende"),
						Aktuellerseqtp = (SepaSequenceTypes)VallaliaSQLValues.GetInt(reader, "aktuellerseqtp"),
						DatumLetztelast = VallaliaSQLValues.GetDateTime(reader, "datumletztelast"),
						DatumErstelast = VallaliaSQLValues.GetDateTime(reader, "datumerstelast"),
						MandatsReferenz = VallaliaSQLValues.GetString(reader, "mandatsreferenz"),
						DatumSignatur = VallaliaSQLValues.GetDateTime(reader, "datumsignatur"),
						IbanBelastung = VallaliaSQLValues.GetString(reader, "ibanbelastung"),
						CreditorId = VallaliaSQLValues.GetString(reader, "creditorid"),
						Erstlastschriftam = VallaliaSQLValues.GetDateTime(reader, "erstlastschriftam"),
						HasChanges = false,
					};
					banklastschriften.Add(banklastschrift);
				}
			}

			// Gives the address exactly the loaded rows; an address without rows gets an empty
			// list.
			adresse.SetBankenLastschriften(banklastschriften);
		}

		public static Dictionary<string, List<BankenLastschrift>> LoadBankenLastschriften(VallaliaDbConnection dbcAdr)
		{
			// Groups all mandate rows by AdressCode. The dictionary uses the default string
			// comparer, so codes that differ only in case form separate groups.
			Dictionary<string, List<BankenLastschrift>> banken = new Dictionary<string, List<BankenLastschrift>>();

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(dbcAdr, "SELECT * FROM bankenlastschriften ORDER BY adresscode ASC, mandatsende DESC, datumletztelast ASC"))
			{
				while (reader.Read())
				{
					BankenLastschrift banklastschrift = new BankenLastschrift()
					{
						MandatsEnde = VallaliaSQLValues.GetDateTime(reader, "mandatsende"),
						Aktuellerseqtp = (SepaSequenceTypes)VallaliaSQLValues.GetInt(reader, "aktuellerseqtp"),
						DatumLetztelast = VallaliaSQLValues.GetDateTime(reader, "datumletztelast"),
						DatumErstelast = VallaliaSQLValues.GetDateTime(reader, "datumerstelast"),
						MandatsReferenz = VallaliaSQLValues.GetString(reader, "mandatsreferenz"),
						DatumSignatur = VallaliaSQLValues.GetDateTime(reader, "datumsignatur"),
						IbanBelastung = VallaliaSQLValues.GetString(reader, "ibanbelastung"),
						CreditorId = VallaliaSQLValues.GetString(reader, "creditorid"),
						AdressCode = VallaliaSQLValues.GetString(reader, "adresscode"),
						Erstlastschriftam = VallaliaSQLValues.GetDateTime(reader, "erstlastschriftam"),
					};

					if (!banken.ContainsKey(banklastschrift.AdressCode))
					{
						banken.Add(banklastschrift.AdressCode, new List<BankenLastschrift>());
					}

					banklastschrift.HasChanges = false;
					banken[banklastschrift.AdressCode].Add(banklastschrift);
				}
			}

			return banken;
		}

		public static void SaveBankLastschriftDaten(VallaliaDbConnection con, Adresse adresse, DateTime datumDerAenderung)
		{
			if (adresse == null)
				throw new NullReferenceException("adresse");

			// Nothing is saved when no mandate data was loaded.
			if (adresse.BankLastschriftDaten == null)
				return;

			string sql = "UPDATE bankenlastschriften SET datumsignatur=@datumsignatur, datumerstelast=@datumerstelast, datumletztelast=@datumletztelast, aktuellerseqtp=@aktuellerseqtp, mandatsende=@mandatsende, erstlastschriftloeschbar=@erstlastschriftloeschbar, erstlastschriftam=@erstlastschriftam WHERE adresscode=@adresscode AND creditorid=@creditorid AND ibanbelastung=@ibanbelastung AND mandatsreferenz=@mandatsreferenz";
			string sqlInsert = "INSERT INTO bankenlastschriften (datumsignatur, datumerstelast, datumletztelast, aktuellerseqtp, mandatsende, erstlastschriftloeschbar, erstlastschriftam, adresscode, creditorid, ibanbelastung, mandatsreferenz) VALUES(@datumsignatur, @datumerstelast, @datumletztelast, @aktuellerseqtp, @mandatsende, @erstlastschriftloeschbar, @erstlastschriftam, @adresscode, @creditorid, @ibanbelastung, @mandatsreferenz)";

			foreach (BankenLastschrift banklastschrift in adresse.BankLastschriftDaten)
			{
				if (banklastschrift.HasChanges)
				{
					// For entries flagged ErstlastschriftLoeschbar, Erstlastschriftam is set to
					// datumDerAenderung on the object itself before it is written.
					if (banklastschrift.ErstlastschriftLoeschbar)
						banklastschrift.Erstlastschriftam = datumDerAenderung;

					// One array serves both statements. The UPDATE lists its seven SET values and
					// then its four key columns in the same order as the INSERT column list.
					object[] values =
					{
						banklastschrift.DatumSignatur,
						banklastschrift.DatumErstelast,
						banklastschrift.DatumLetztelast,
						banklastschrift.ChangedSeqtp,
						banklastschrift.MandatsEnde,
						banklastschrift.ErstlastschriftLoeschbar,
						banklastschrift.Erstlastschriftam,
						adresse.Adresscode,
						banklastschrift.CreditorId,
						banklastschrift.IbanBelastung,
						banklastschrift.MandatsReferenz
					};

					try
					{
						// Upsert keyed by adresscode, creditorid, ibanbelastung and
						// mandatsreferenz. When the UPDATE does not report exactly one affected
						// row, an INSERT with the same values follows.
						if (VallaliaDataConnector.ExecuteNonQuery(con, sql, values) != 1)
						{
							VallaliaDataConnector.ExecuteNonQuery(con, sqlInsert, values);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
				}
			}
		}

		/// <summary>
		/// The comparison ignores case. "vs" can be read but is never written by
		/// GetDbFamilienstand, and unknown codes become Unbekannt.
		/// </summary>
		private static Familienstaende ConvertFamilienstand(string value)
		{
			if (string.IsNullOrEmpty(value))
				return Familienstaende.Unbekannt;

			switch (value.ToLowerInvariant())
			{
				case "l":
					return Familienstaende.Ledig;
				case "v":
					return Familienstaende.Verheiratet;
				case "g":
					return Familienstaende.Geschieden;
				case "gl":
					return Familienstaende.Verheiratet;
				case "vw":
					return Familienstaende.Verwitwet;
				case "vs":
					return Familienstaende.Vernunftsehe;
				default:
					return Familienstaende.Unbekannt;
			}
		}

		/// <summary>
		/// Returns the base select, with Position bracketed for Access.
		/// </summary>
		protected internal static string FormatSQL(VallaliaDbConnection forConnection)
		{
			if (forConnection == null)
				throw new ArgumentNullException("forConnection");

			if (forConnection == null || forConnection.ServerType == ServerTypes.MicrosoftAccess)
				return baseSQL.Replace("Position", "[Position]");
			return baseSQL;
		}

		/// <summary>
		/// Trims at most one trailing connector, checked in the order WHERE, AND, OR. Example: "...
		/// WHERE a = 1 AND " becomes "... WHERE a = 1", and "SELECT ... WHERE " loses the WHERE
		/// entirely. The surrounding spaces must be exactly as the builders append them.
		/// </summary>
		protected static void CutWhereAndOr(ref string sql)
		{
			if (sql.EndsWith(" WHERE ", StringComparison.CurrentCultureIgnoreCase))
			{
				sql = sql.Remove(sql.Length - 7);
			}
			else
			if (sql.EndsWith(" AND ", StringComparison.CurrentCultureIgnoreCase))
			{
				sql = sql.Remove(sql.Length - 5);
			}
			else
			if (sql.EndsWith(" OR ", StringComparison.CurrentCultureIgnoreCase))
			{
				sql = sql.Remove(sql.Length - 4);
			}
		}

		/// <summary>
		/// Attaches only the direct links named "Rechnungsempfänger" to the given addresses, with
		/// their target addresses loaded using options minus Verknuepfungen. Codes are collected
		/// ignoring case, so duplicates in the input give one IN entry, and with no addresses
		/// nothing runs. T must match the runtime type of every address, because LoadVerknuepfungen
		/// casts each one to T.
		/// </summary>
		public static void LoadRechnungsempfaenger<T>(VallaliaDbConnection adr, IEnumerable<Adresse> adressen, AdressLoaderFlags options) where T : Adresse, new()
		{
			if (adr == null)
				throw new ArgumentNullException("adr");
			if (adressen == null)
				throw new ArgumentNullException("adressen");

			HashSet<string> adresscodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (Adresse adresse in adressen)
			{
				adresscodes.Add(adresse.Adresscode);
			}
			if (adresscodes.Count == 0)
				return;

			string adresscodeClip = VallaliaDbUtils.JoinCollection(adresscodes, ", ", adr.ServerType);
			LoadVerknuepfungen<T>(adr, adressen, adresscodeClip, options, false, "Rechnungsempfänger");
		}

		/// <summary>
		/// Loads links for a set of addresses in three stages. One query fills direkt, keyed by
		/// source code, and with loadIndirect also indirekt, keyed by target code and holding
		/// inverted links. All partner codes are then loaded in one LoadAdressen call. Finally,
		/// each address gets those links whose partner was found. acClip limits the query to these
		/// addresses, and onlyArt limits it to one relationship name.
		/// </summary>
		private static void LoadVerknuepfungen<T>(VallaliaDbConnection adr, IEnumerable<Adresse> adressen, string acClip, AdressLoaderFlags options, bool loadIndirect, string onlyArt = null) where T : Adresse, new()
		{
			#region Verknüpfungen einlesen
			Dictionary<string, List<AdressenVerknuepfung>> direkt = new Dictionary<string, List<AdressenVerknuepfung>>(StringComparer.OrdinalIgnoreCase);
			Dictionary<string, List<AdressenVerknuepfung>> indirekt = loadIndirect ? new Dictionary<string, List<AdressenVerknuepfung>>(StringComparer.OrdinalIgnoreCase) : null;

			Dictionary<string, T> zuladen = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);

			string sql = "SELECT Adresscode, Verknuepfung, Adressbezug FROM AdressenVerknue WHERE ";
			if (!string.IsNullOrEmpty(acClip))
			{
				if (loadIndirect)
				{
					if (adr.ServerType == ServerTypes.PostgreSQL)
					{
						// With indirect loading, a row qualifies when either end belongs to the
						// set.
						sql += "(LOWER(Adresscode) IN (" + acClip + ") OR LOWER(Verknuepfung) IN (" + acClip + ")) AND ";
					}
					else
					{
						sql += "(Adresscode IN (" + acClip + ") OR Verknuepfung IN (" + acClip + ")) AND ";
					}
				}
				else
				{
					if (adr.ServerType == ServerTypes.PostgreSQL)
					{
						sql += "LOWER(Adresscode) IN (" + acClip + ") AND ";
					}
					else
					{
						sql += "Adresscode IN (" + acClip + ") AND ";
					}
				}
			}

			ArrayList filter = new ArrayList();
			if (!string.IsNullOrEmpty(onlyArt))
			{
				// This last filter has no trailing AND, so CutWhereAndOr has nothing to trim.
				// Without it, the trailing " AND " or bare " WHERE " is removed. Example: with no
				// clip and no onlyArt, the query covers all links.
				sql += "Adressbezug = ?";
				filter.Add(onlyArt);
			}

			CutWhereAndOr(ref sql);
			sql += " ORDER BY Adressbezug, Verknuepfung";

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(adr, sql, filter.ToArray()))
			{
				while (reader.Read())
				{
					string ac = VallaliaSQLValues.GetString(reader, 0);
					string vk = VallaliaSQLValues.GetString(reader, 1);

					AdressenVerknuepfung v = new AdressenVerknuepfung(ac, vk, VallaliaSQLValues.GetString(reader, 2));

					List<AdressenVerknuepfung> big;
					if (!direkt.TryGetValue(ac, out big))
					{
						big = new List<AdressenVerknuepfung>();
						direkt.Add(ac, big);
					}
					big.Add(v);
					// Partner codes are collected as keys with a null placeholder. Repeated codes
					// collapse, because assigning an existing key just overwrites it.
					zuladen[vk] = null;

					if (loadIndirect)
					{
						// With indirect loading, the source also counts as a partner. The link is
						// stored inverted under the target code, so that address sees it from its
						// own side.
						zuladen[ac] = null;
						List<AdressenVerknuepfung> kiv;
						if (!indirekt.TryGetValue(vk, out kiv))
						{
							kiv = new List<AdressenVerknuepfung>();
							indirekt.Add(vk, kiv);
						}

						kiv.Add(v.Invert());
					}
				}

			}

			// When no link row was found, every address is given an empty link array and no
			// partner load is done.
			if (zuladen.Count == 0)
			{
				foreach (Adresse adresse in adressen)
					((T)adresse).SetVerknuepfungen(new AdressenVerknuepfung[0]);

				return;
			}

			#endregion Verknüpfungen einlesen

			// Partner addresses are loaded with their other sub-data but without their own links,
			// so the recursion stops after one level. The XOR is applied only when the flag is
			// set, because XOR on a cleared flag would add it.
			var loadFlags = options.HasFlag(AdressLoaderFlags.Verknuepfungen) ? (options ^ AdressLoaderFlags.Verknuepfungen) : options; // Rekursion bitte im rahmen halten

			// The null placeholders are replaced by the loaded objects, matched ignoring case.
			// Partners without an Adressen row keep null, and their links are dropped below.
			IEnumerable<T> loadedAdressen = LoadAdressen<T>(adr, zuladen.Keys, null, loadFlags);
			foreach (T adresse in loadedAdressen)
				zuladen[adresse.Adresscode] = adresse;

			List<AdressenVerknuepfung> l = new List<AdressenVerknuepfung>();

			foreach (Adresse adresse in adressen)
			{
				T a = (T)adresse;

				List<AdressenVerknuepfung> big;
				if (direkt.TryGetValue(a.Adresscode, out big))
				{
					foreach (AdressenVerknuepfung v in big)
					{
						T ziel;
						if (zuladen.TryGetValue(v.Verknuepfung, out ziel))
						{
							if (ziel != null)
							{
								v.VerknuepfteAdresse = ziel;
								l.Add(v);
							}
						}
					}
				}

				if (loadIndirect && indirekt.TryGetValue(a.Adresscode, out big))
				{
					foreach (AdressenVerknuepfung v in big)
					{
						T ziel;
						if (zuladen.TryGetValue(v.Verknuepfung, out ziel))
						{
							if (ziel != null)
							{
								v.VerknuepfteAdresse = ziel;
								l.Add(v);
							}
						}
					}
				}

				// Direct links come first, then the inverted ones. The shared list is cleared
				// after each address.
				a.SetVerknuepfungen(l);
				l.Clear();
			}
		}

		/// <summary>
		/// Loads selection numbers with their names by joining AdressenSelektion to
		/// AdressenSelektionBezeichnung, so a number without a name row is not returned. Every
		/// address gets a set, which is empty when it has none.
		/// </summary>
		private static void LoadAdressSelektionen(VallaliaDbConnection adr, IEnumerable adressen, string adresscodeClip)
		{
			string sql = "SELECT AdressenSelektion.Adresscode, AdressenSelektion.SelArt, AdressenSelektionBezeichnung.Bezeichnung FROM AdressenSelektion INNER JOIN AdressenSelektionBezeichnung ON AdressenSelektion.SelArt = AdressenSelektionBezeichnung.SelArt";
			if (!string.IsNullOrEmpty(adresscodeClip))
			{
				sql += " WHERE ";
				if (adr.ServerType == ServerTypes.PostgreSQL)
				{
					sql += "LOWER(AdressenSelektion.Adresscode)";
				}
				else
				{
					sql += "AdressenSelektion.Adresscode";
				}

				sql += " IN (" + adresscodeClip + ")";
			}

			Dictionary<string, List<AdressenSelektion>> dict = new Dictionary<string, List<AdressenSelektion>>(StringComparer.OrdinalIgnoreCase);
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(adr, sql))
			{
				while (reader.Read())
				{
					string c = VallaliaSQLValues.GetString(reader, 0);
					List<AdressenSelektion> list;
					if (!dict.TryGetValue(c, out list))
					{
						list = new List<AdressenSelektion>();
						dict.Add(c, list);
					}
					list.Add(new AdressenSelektion(VallaliaSQLValues.GetUInt(reader, 1),
						VallaliaSQLValues.GetString(reader, 2)));
				}
			}

			foreach (Adresse adresse in adressen)
			{
				List<AdressenSelektion> selList;
				if (dict.TryGetValue(adresse.Adresscode, out selList))
					adresse.SetSelektionsarten(selList);
				else
					adresse.SetSelektionsarten(new AdressenSelektion[0]);
			}
		}

		/// <summary>
		/// Reads all bank accounts of the addresses in one query and groups them by code, ignoring
		/// case. Every address gets a list, which is empty when it has no accounts.
		/// </summary>
		private static void LoadBankverbindungen(VallaliaDbConnection adr, IEnumerable adressen, string adresscodeClip)
		{
			Dictionary<string, List<Bankverbindung>> banken = new Dictionary<string, List<Bankverbindung>>(StringComparer.OrdinalIgnoreCase);

			string sql = "SELECT ID, Adresscode, Bankleitzahl, Kontonummer, KzHauptbank, BIC, IBAN, ibancheckdate, ibanherkunft, ibanchecksb FROM BankenVerknuepfung";
			if (!string.IsNullOrEmpty(adresscodeClip))
			{
				sql += " WHERE ";

				if (adr.ServerType == ServerTypes.PostgreSQL)
				{
					sql += "LOWER(Adresscode)";
				}
				else
				{
					sql += "Adresscode";
				}

				sql += " IN (" + adresscodeClip + ")";
			}

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(adr, sql))
			{
				while (reader.Read())
				{
					string ac = VallaliaSQLValues.GetString(reader, 1);

					// Constructor arguments are ID, code, Bankleitzahl, Kontonummer, KzHauptbank,
					// BIC and IBAN, by column index; the remaining fields are set afterwards.
					Bankverbindung ba = new Bankverbindung(VallaliaSQLValues.GetInt(reader, 0),
						ac,
						VallaliaSQLValues.GetUInt(reader, 2),
						VallaliaSQLValues.GetString(reader, 3),
						VallaliaSQLValues.GetBoolean(reader, 4),
						VallaliaSQLValues.GetString(reader, 5),
						VallaliaSQLValues.GetString(reader, 6)) // iban
					{
						Ibancheckdate = VallaliaSQLValues.GetDateTime(reader, 7),
						Ibanherkunft = (UebernahmeKennzeichen)VallaliaSQLValues.GetShort(reader, 8)

					};
					// Ibanchecksb is set only when not NULL. Changed is cleared next, so
					// SaveBankVerbindungen does not write back unmodified accounts.
					if (!reader.IsDBNull(9))
						ba.Ibanchecksb = VallaliaSQLValues.GetString(reader, 9);
					ba.Changed = false;
					List<Bankverbindung> list;
					if (!banken.TryGetValue(ac, out list))
					{
						list = new List<Bankverbindung>(10);

						banken.Add(ac, list);
					}

					list.Add(ba);
				}
			}

			foreach (Adresse adresse in adressen)
			{
				List<Bankverbindung> banklist;
				if (banken.TryGetValue(adresse.Adresscode, out banklist))
					adresse.SetBanken(banklist);
				else
					adresse.SetBanken(new Bankverbindung[0]);
			}
		}

		/// <summary>
		/// Loads AdressenTel rows for the addresses and groups them by code, ignoring case. Each
		/// address's entries are sorted with KommEintragComparer.Default before being attached, and
		/// an address without entries gets an empty array.
		/// </summary>
		private static void LoadKommunikationsdaten(VallaliaDbConnection adr, IEnumerable adressen, string adresscodepClip, IList<string> adresscodes)
		{
			string sql = "SELECT Art, Adresscode, Nummer, PhoneNumber, Bemerkung, Rundschreiben, Erstanlage, " +
				 "ErstanlageSachbearbeiter, kopiertvon, letzteÄnderung, letzteÄnderungSachbearbeiter FROM AdressenTel";
			if (!string.IsNullOrEmpty(adresscodepClip))
			{
				sql += " WHERE ";

				if (adr.ServerType == ServerTypes.PostgreSQL)
				{
					sql += "LOWER(Adresscode)";
				}
				else
				{
					sql += "Adresscode";
				}

				// With exactly one code, the filter compares with = against a literal from
				// StringToSQL instead of the IN list. On PostgreSQL, adresscodes holds the lowered
				// codes, which matches LOWER(Adresscode).
				if (adresscodes.Count == 1)
				{
					sql += " = " + VallaliaDbUtils.StringToSQL(adresscodes[0], adr.ServerType, true);
				}
				else
				{
					sql += " IN (" + adresscodepClip + ")";
				}
			}

			Dictionary<string, List<Kommunikationseintrag>> komm = new Dictionary<string, List<Kommunikationseintrag>>(StringComparer.OrdinalIgnoreCase);
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(adr, sql))
			{
				while (reader.Read())
				{
					string ac = VallaliaSQLValues.GetString(reader, 1);
					// Constructor arguments are taken by column index in a different order from
					// the SELECT: Bemerkung, code, kopiertvon, Art, Nummer,
					// ErstanlageSachbearbeiter, Erstanlage, letzteÄnderungSachbearbeiter,
					// letzteÄnderung and Rundschreiben. Changing the SELECT list means updating
					// these indexes.
					Kommunikationseintrag k = new Kommunikationseintrag(
						VallaliaSQLValues.GetString(reader, 4),
						ac,
						VallaliaSQLValues.GetString(reader, 8),
						VallaliaSQLValues.GetString(reader, 0),
						VallaliaSQLValues.GetString(reader, 2),
						VallaliaSQLValues.GetString(reader, 7),
						VallaliaSQLValues.GetDateTime(reader, 6),
						VallaliaSQLValues.GetString(reader, 10),
						VallaliaSQLValues.GetDateTime(reader, 9),
						VallaliaSQLValues.GetBoolean(reader, 5));

					List<Kommunikationseintrag> list;
					if (!komm.TryGetValue(ac, out list))
					{
						list = new List<Kommunikationseintrag>();

						komm.Add(ac, list);
					}

					list.Add(k);
				}
			}

			foreach (Adresse adresse in adressen)
			{
				List<Kommunikationseintrag> kommlist;
				if (komm.TryGetValue(adresse.Adresscode, out kommlist))
				{
					kommlist.Sort(KommEintragComparer.Default);
					adresse.SetKommunikationsdaten(kommlist);
				}
				else
					adresse.SetKommunikationsdaten(new Kommunikationseintrag[0]);
			}
		}


		/// <summary>
		/// Maps eRechnung and the EDBilling flag to a send method. -1 gives ERechnung. 0 gives Post
		/// unless EDBilling is set; then it gives EDBilling with an ETL license and NetArchiv
		/// without one. Every other number is cast straight to the enum.
		/// </summary>
		private static RechnungVersandart ResolveVersandart(short erechnung, bool edbilling)
		{
			switch (erechnung)
			{
				case -1:
					return RechnungVersandart.ERechnung;
				case 0:
					if (edbilling) // Wenn Schalter edbilling gesetzt 
					{
						// Reading HasEtlLizenz may trigger the license check on first use.
						if (!HasEtlLizenz)
						{
							return RechnungVersandart.NetArchiv;
						}
						return RechnungVersandart.EDBilling;
					}
					else
					{
						return RechnungVersandart.Post;
					}
				default:
					return (RechnungVersandart)erechnung;
			}
		}

		/// <summary>
		/// Checks the ETL license once per process and caches the result in isETL. The outer test
		/// keeps the lock out of the common path. The setter replaces the cached result, and later
		/// reads do not check again.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static bool HasEtlLizenz
		{
			get
			{
				if (isETL == 0)
				{
					// AdressenFields serves as the lock object. The second test inside the lock
					// stops a thread that waited from running the check again.
					lock (AdressenFields)
					{
						if (isETL == 0)
						{
							if (VallaliaLizenz.IstETLLizenz(Winmenue.ZentralesLaufwerk))
							{
								isETL = 1;
							}
							else
							{
								isETL = 2;
							}
						}
					}
				}
				return isETL == 1;
			}
			set
			{
				isETL = (short) (value ? 1 : 2);
			}
		}

		/// <summary>
		/// Counts link rows whose columns, lowered with the Access function LCase, equal the three
		/// literals. The literals are built with StringToSQL for MicrosoftAccess, whatever
		/// adr.ServerType is.
		/// </summary>
		public static bool ExistsAdressverknuepfung(VallaliaDbConnection adr, string adresscode, string beziehung, string verknuepfterAdresscode)
		{
			var sql = "SELECT count(*) FROM AdressenVerknue WHERE LCase(Adresscode)=" +
					  VallaliaDbUtils.StringToSQL(adresscode, ServerTypes.MicrosoftAccess, true) + " AND LCase(Adressbezug)=" +
					  VallaliaDbUtils.StringToSQL(beziehung, ServerTypes.MicrosoftAccess, true) + " AND LCase(Verknuepfung)=" +
					  VallaliaDbUtils.StringToSQL(verknuepfterAdresscode, ServerTypes.MicrosoftAccess, true);
			return VallaliaDataConnector.ExecuteScalarInt(adr, sql) > 0;
		}

		/// <summary>
		/// Opens an Adressendatenbank connection for the given area number and yields the
		/// salutations from the overload below. The connection is opened on the first enumeration
		/// and closed when enumeration ends or the enumerator is disposed.
		/// </summary>
		public static IEnumerable<string> LoadAnreden(string laufwerk, int bereichNr = 0)
		{
			using (VallaliaDbConnection adr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Adressendatenbank, (uint)bereichNr, true))
			{
				foreach (string anrede in AdressenManager.LoadAnreden(adr))
				{
					yield return anrede;
				}
			}
		}

		public static IEnumerable<string> LoadAnreden(VallaliaDbConnection adr)
		{
			// In this iterator, the null check on adr runs on the first MoveNext rather than at
			// the call. Anrede > '' leaves out NULL and empty values, so GetString never sees
			// NULL.
			using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(
				adr ?? throw new System.ArgumentNullException(nameof(adr)),
				CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, "SELECT DISTINCT Anrede FROM Adressen WHERE Anrede > '' ORDER BY 1"))
			{
				while (rd.Read())
				{
					yield return rd.GetString(0);
				}
			}
		}


	}
}
