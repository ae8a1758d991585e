/*
 * Loads, edits and saves the clearing settings of one money account for one Mandant. Loading reads
 * the description from sachkonten and fails if the account is missing. It then reads the optional
 * Clearing row and the interim account, takes the control-file setting from VallaliaCfg, and reads
 * the statement-manager options from a per-mandant INI file. Saving writes the same pieces back.
 * The Clearing, Sachkonten and global MandantenClearing updates run inside one TransactionScope.
 * The config value and the INI file are written afterwards, outside that transaction.
 * ShowStammdaten only hosts the editing dialog.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Transactions;
using System.Windows.Forms;
using Vallalia.Config;
using Vallalia.Data;
using Vallalia.Stamm.Clearing;

namespace Vallalia.Stamm.Clearing
{
	/// <summary>
	/// Verwaltung der Manager-Einstellungen.
	/// </summary>
	[System.CLSCompliant(false)]
    public static class GeldverkehrManager
    {
        /// <summary>
        /// Returns true only when the dialog closes with OK; the dialog is disposed either way.
        /// </summary>
        public static bool ShowStammdaten(IWin32Window owner, string vallaliaLw, uint mandant, ulong geldkonto)
        {
			using (FormGeldverkehr dlg = new FormGeldverkehr(vallaliaLw, mandant, geldkonto))
			{
				return dlg.ShowDialog(owner) == DialogResult.OK;
			}
        }

        internal static GeldkontoSettings LoadGeldverkehrSettings(string vallaliaLw, uint mandant, ulong konto)
        {
        	// Stays null only until the first query, which either creates the object or throws, so
        	// the later queries can dereference it.
        	GeldkontoSettings settings = null;
            using (VallaliaDbConnection connMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mand, mandant, true))
            {
                // konto is a ulong, so the concatenated text is digits only; an unknown account
                // raises ArgumentException and nothing else is read.
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(connMand, "SELECT KontobezeichnungFibu FROM sachkonten WHERE Kontonummer=" + konto.ToString(), new object[] { }))
                {
                    if (reader.Read())
                        settings = new GeldkontoSettings(konto, VallaliaSQLValues.GetString(reader, 0));
                    else
                        throw new ArgumentException(string.Format("Konto {0} unbekannt.", konto));
                }

                // The Clearing row is optional: without it every clearing property keeps its
                // constructor default. Reader indexes follow the SELECT order, and some columns
                // map to differently named properties: Dateiextension to Dateierweiterung,
                // InterimDeb and InterimKred to the ZV properties, and Valutadatum to
                // ImportBankdatenZum.
                using(DbDataReader reader = VallaliaDataConnector.ExecuteReader(connMand, "SELECT Bankleitzahl, Bankkontonummer, Schecknummer, Referenznummer, Absender, Absender2, " +
                                                                                        "ClearingDaten, UeberweisungPfad, LastschriftPfad, Dateiextension, Ausgabeformat, KontoNullen, " +
                                                                                        "Blankoscheck, OhneWaehrung, ClearingAb, InterimDeb, InterimKred, Valutadatum, IBAN " +
                                                                                        "FROM Clearing WHERE Kontonummer=" + konto.ToString(), new object[] { }))
                {
                    if (reader.Read())
                    {
                        settings.Bankleitzahl = VallaliaSQLValues.GetUInt(reader, 0);
                        settings.Bankkontonummer = VallaliaSQLValues.GetULong(reader, 1);
                        settings.Schecknummer = VallaliaSQLValues.GetUInt(reader, 2);
                        settings.Referenznummer = VallaliaSQLValues.GetUInt(reader, 3);
                        settings.Absender = VallaliaSQLValues.GetString(reader, 4);
                        settings.Absender2 = VallaliaSQLValues.GetString(reader, 5);
                        settings.ClearingDaten = VallaliaSQLValues.GetString(reader, 6);
                        settings.UeberweisungPfad = VallaliaSQLValues.GetString(reader, 7);
                        settings.LastschriftPfad = VallaliaSQLValues.GetString(reader, 8);
                        settings.Dateierweiterung = VallaliaSQLValues.GetString(reader, 9);
                        // The stored integer is cast without a range check, so an unknown number
                        // stays as an unnamed enum value.
                        settings.Ausgabeformat = (Ausgabeformat)VallaliaSQLValues.GetInt(reader, 10);
                        settings.KontoNullen = VallaliaSQLValues.GetBoolean(reader, 11);
                        settings.Blankoscheck = VallaliaSQLValues.GetBoolean(reader, 12);
                        settings.OhneWaehrung = VallaliaSQLValues.GetBoolean(reader, 13);
                        // A NULL date is skipped, leaving ClearingAb null instead of converting
                        // DBNull.
                        if (!(VallaliaSQLValues.GetValue(reader, 14) is DBNull))
                            settings.ClearingAb = VallaliaSQLValues.GetDateTime(reader, 14);
                        settings.InterimDebZV = VallaliaSQLValues.GetULong(reader, 15);
                        settings.InterimKredZV = VallaliaSQLValues.GetULong(reader, 16);
                        settings.ImportBankdatenZum = (ImportBankdatenZum)VallaliaSQLValues.GetInt(reader, 17);
                        settings.IBAN = VallaliaSQLValues.GetString(reader, 18);
                    }
                }

                // Interimskonto is a column of sachkonten, not of Clearing, and the save method
                // writes it back to that table too; if no row is returned it stays 0.
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(connMand, "SELECT Interimskonto FROM sachkonten WHERE kontonummer=" + konto.ToString(), new object[] { }))
                {
                    if (reader.Read())
                        settings.Interimskonto = VallaliaSQLValues.GetULong(reader, 0);
                }
            }

            // The shown call keys this value only by vallaliaLw, not by mandant or account.
            Vallalia.Config.VallaliaCfg cfg = new Vallalia.Config.VallaliaCfg(vallaliaLw);
            settings.SteuerungsdateiKontoErw = cfg.VallaliaBankoSteuerungsdatei;

            // Runs last, so the INI values are added on top of the database values already set.
            LoadKontoauszugsManagerDaten(vallaliaLw, mandant, settings);

            return settings;
        }

		/// <summary>
		/// Abrufen der Optionen für den Kontoauszugsmanager.
		/// </summary>
		private static void LoadKontoauszugsManagerDaten(string vallaliaLw, uint mandant, GeldkontoSettings settings)
		{
			string ini = GetPathKontoauszugsManagerINI(vallaliaLw, mandant);

			// Without the INI file only AutoSkontisatz is set, to 5. The absolute limit,
			// precision, pattern and debtor ranges keep their defaults.
			if (File.Exists(ini))
			{
				IniFile iniFile = new IniFile(ini);

				decimal value;
				// decimal.TryParse uses the current culture; where the comma is the decimal
				// separator the defaults "5,00" and "0,00" read as 5 and 0. A value that fails to
				// parse leaves the property unchanged.
				if (decimal.TryParse(iniFile.GetValue("KontoauszugsManager", "MaxAutoSkontoSatz", "5,00"), out value))
					settings.AutoSkontisatz = value;

				if (decimal.TryParse(iniFile.GetValue("KontoauszugsManager", "MaxAutoSkontoBetrag", "0,00"), out value))
					settings.AutoSkontiBetr = value;

				int satzGenau;
				// No default is given here; if the key yields no integer, the precision keeps its
				// default.
				if (int.TryParse(iniFile.GetValue("KontoauszugsManager", "SkontoSatzGenau"), out satzGenau))
					settings.SkontoSatzGenauigkeit = (SkontoSatzGenauigkeit)satzGenau;

				settings.MusterAufbauSuche = iniFile.GetValue("KontoauszugsManager", "BelegNummernAufbau");

				// The stored format is "von-bis" pairs separated by ';'. For example,
				// "10000-19999;30000-39999" gives two entries, and empty pieces such as ";;" are
				// dropped.
				string debitorenKreis = iniFile.GetValue("KontoauszugsManager", "DebitorenKreis", string.Empty);
				string[] kreise = debitorenKreis.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string kreis in kreise)
				{
					uint nummerV;
					uint nummerB;

					// The split is at the first '-'. "1-2-3" leaves "2-3" as the upper half, which
					// fails to parse. Pieces without a dash, or with a non-numeric or negative
					// half, are skipped silently.
					if (kreis.Contains("-") &&
						uint.TryParse(kreis.Substring(0, kreis.IndexOf("-")), out nummerV) &&
						uint.TryParse(kreis.Substring(kreis.IndexOf("-") + 1), out nummerB))
					{
						// Entries are appended; since the loader passes a freshly constructed
						// object, the list starts empty.
						settings.Debitorenzuordnung.Add(new Debitorenzuordnung(nummerV, nummerB));
					}
				}
			}
			else
			{
				settings.AutoSkontisatz = new Decimal(5);
			}
		}

        /// <summary>
        /// Saves the database part atomically across the mandant and global databases, then writes
        /// the config value and the INI file.
        /// </summary>
        internal static void SaveGeldverkehrSettings(string vallaliaLw, uint mandant, GeldkontoSettings settings)
        {
            using (VallaliaDbConnection connMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mand, mandant, false))
            using (VallaliaDbConnection connGlob = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Glob, 0, false))
            {
                // Both connections join the ambient transaction, so the Clearing, Sachkonten and
                // MandantenClearing changes commit together. If an exception occurs before
                // Complete, all of them roll back.
                using(TransactionScope scope = new TransactionScope())
                {
                    connMand.EnlistTransaction(Transaction.Current);
                    connGlob.EnlistTransaction(Transaction.Current);

                    // Makes sure a Clearing row exists, inserting only the key, so the UPDATE
                    // below always has a row to change.
                    using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(connMand, "SELECT Kontonummer FROM Clearing WHERE Kontonummer=" + settings.Kontonummer.ToString(), new object[] { }))
                    {
                        if (!reader.Read())
                        {
                            VallaliaDataConnector.ExecuteNonQuery(connMand, "INSERT INTO Clearing(Kontonummer)VALUES(" + settings.Kontonummer.ToString() + ")", new object[] { });
                        }
                    }

                    // Unsigned numbers and enum values are inlined as text. Strings, flags and the
                    // nullable date go as parameters, listed in the order of their @ placeholders.
                    // Empty strings become null and so are stored as NULL, while IBAN is passed as
                    // it is.
                    VallaliaDataConnector.ExecuteNonQuery(connMand, "UPDATE Clearing SET Bankleitzahl=" + settings.Bankleitzahl.ToString() + ", Bankkontonummer=" + settings.Bankkontonummer.ToString() +
                                                                                    ", Schecknummer=" + settings.Schecknummer.ToString() + ", Referenznummer=" + settings.Referenznummer.ToString() +
                                                                                    ", Ausgabeformat=" + ((int)settings.Ausgabeformat).ToString() +
                                                                                    ", InterimDeb=" + settings.InterimDebZV.ToString() + ", InterimKred=" + settings.InterimKredZV.ToString() +
                                                                                    ", Valutadatum=" + ((int)settings.ImportBankdatenZum).ToString() + ", Dateiextension=@Dateiextension" +
                                                                                    ", ClearingAb=@ClearingAb" +
                                                                                    ", KontoNullen=@KontoNullen, Blankoscheck=@Blankoscheck, OhneWaehrung=@OhneWaehrung" +
                                                                                    ", Absender=@Absender, Absender2=@Absender2" +
                                                                                    ", ClearingDaten=@ClearingDaten, UeberweisungPfad=@UeberweisungPfad, LastschriftPfad=@LastschriftPfad" +
                                                                                    ", IBAN=@IBAN" +
                                                                                    " WHERE Kontonummer=" + settings.Kontonummer.ToString(), new object[]{string.IsNullOrEmpty(settings.Dateierweiterung) ? null : settings.Dateierweiterung,
                                                                                                                                                            settings.ClearingAb,
                                                                                                                                                            settings.KontoNullen, settings.Blankoscheck, settings.OhneWaehrung,
                                                                                                                                                            string.IsNullOrEmpty(settings.Absender) ? null : settings.Absender,
                                                                                                                                                            string.IsNullOrEmpty(settings.Absender2) ? null : settings.Absender2,
                                                                                                                                                            string.IsNullOrEmpty(settings.ClearingDaten) ? null : settings.ClearingDaten,
                                                                                                                                                            string.IsNullOrEmpty(settings.UeberweisungPfad) ? null : settings.UeberweisungPfad,
                                                                                                                                                            string.IsNullOrEmpty(settings.LastschriftPfad) ? null : settings.LastschriftPfad,
                                                                                                                                                            settings.IBAN});

                    VallaliaDataConnector.ExecuteNonQuery(connMand, "UPDATE Sachkonten SET Interimskonto=" + settings.Interimskonto.ToString() + " WHERE Kontonummer=" + settings.Kontonummer.ToString(), new object[] { });

                    // Update first; if no row in the global table matched this mandant and
                    // account, insert one with the same BLZ and account number.
                    if (VallaliaDataConnector.ExecuteNonQuery(connGlob,
                            "UPDATE MandantenClearing SET BLZ=" + settings.Bankleitzahl.ToString() + ", BKtoNr=" + settings.Bankkontonummer.ToString() +
                            " WHERE Mandant=" + mandant.ToString() + " AND Konto=" + settings.Kontonummer.ToString(), new object[] { }) == 0)
                    {
                        VallaliaDataConnector.ExecuteNonQuery(connGlob,
                                "INSERT INTO MandantenClearing(Mandant, Konto, BLZ, BKtoNr)" +
                                "VALUES(" + mandant.ToString() + ", " + settings.Kontonummer.ToString() + ", " + settings.Bankleitzahl.ToString() + ", " + settings.Bankkontonummer.ToString() + ")", new object[] { });
                    }

                    // Marks the transaction for commit; the commit happens when the scope is
                    // disposed.
                    scope.Complete();
                }
            }

            // Outside the transaction: if this or the INI write fails, the database changes are
            // already committed.
            Vallalia.Config.VallaliaCfg cfg = new Vallalia.Config.VallaliaCfg(vallaliaLw);
            cfg.VallaliaBankoSteuerungsdatei = settings.SteuerungsdateiKontoErw;

            SaveKontoauszugsManagerDaten(vallaliaLw, mandant, settings);
        }

        /// <summary>
        /// Speichern der Optionen für den Kontoauszugsmanager.
        /// </summary>
        private static void SaveKontoauszugsManagerDaten(string vallaliaLw, uint mandant, GeldkontoSettings settings)
        {
            // Uses the same path as loading, so a save followed by a load round-trips these keys.
            IniFile iniFile = new IniFile(GetPathKontoauszugsManagerINI(vallaliaLw, mandant));

            // Formatted with the current culture, matching the TryParse call in loading. 5.5
            // becomes "5,5" where the comma is the decimal separator.
            iniFile.SetValue("KontoauszugsManager", "MaxAutoSkontoSatz", settings.AutoSkontisatz.ToString());
            iniFile.SetValue("KontoauszugsManager", "MaxAutoSkontoBetrag", settings.AutoSkontiBetr.ToString());
            iniFile.SetValue("KontoauszugsManager", "SkontoSatzGenau", ((int)settings.SkontoSatzGenauigkeit).ToString());
            // Written as is, so a null pattern is passed straight to SetValue.
            iniFile.SetValue("KontoauszugsManager", "BelegNummernAufbau", settings.MusterAufbauSuche);

            string debitorenKreis = string.Empty;
            // Joins the pairs without a trailing ';'. Entries (1000,1999) and (3000,3999) give
            // "1000-1999;3000-3999", and an empty list gives "", which loading splits into no
            // entries.
            for (int i = 0; i < settings.Debitorenzuordnung.Count; i++)
            {
                debitorenKreis += settings.Debitorenzuordnung[i].Von.ToString() + "-" + settings.Debitorenzuordnung[i].Bis.ToString();
                if (i < settings.Debitorenzuordnung.Count - 1)
                {
                    debitorenKreis += ";";
                }
            }

            iniFile.SetValue("KontoauszugsManager", "DebitorenKreis", debitorenKreis);
        }

        /// <summary>
        /// Both the load and save methods resolve the INI file through this helper, placed in the
        /// mandant directory that GetMandantenRewPfad returns.
        /// </summary>
        private static string GetPathKontoauszugsManagerINI(string vallaliaLw, uint mandant)
        {
            return Path.Combine(VallaliaConnection.GetMandantenRewPfad(vallaliaLw, mandant), "Kontoauszugsmanager.ini");
        }
    }
}
