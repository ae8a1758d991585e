/*
 * Reads a client's register entry (court, registration date and number) from the corporation-tax
 * data tables of its periods. GetRegistereintrag opens the client's corporation-tax database once
 * and walks the periods from the one listed last back to the first. For each period with a data
 * table, LoadRegistereintrag reads three cells. Each field is filled from the first period in that
 * walk that has a value for it.
 */
using Vallalia.Data;
using Vallalia.Stamm;
using System;
using System.Data;
using System.Text;


namespace Vallalia.Steuern.Formular
{
    public class RegistereintragManager
    {
        public static Registereintrag GetRegistereintrag(int mandantNum, string laufwerk)
        {
            // returnValue bauen
            Registereintrag retVal = new Registereintrag();

            // Zeiträume holen
            Zeitraeume zrs = ZeitraumManager.GetZeitraeume(laufwerk, (uint)mandantNum);

            // iterieren ob Daten vorhanden sind, falls nicht ist kein Zeitraum vorhanden
            SteuerArtEnum stArt = SteuerArtEnum.Koerperschaftsteuer;
            using (VallaliaDbConnection conn = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.SteuerKoerperschaftsteuerMand, (uint)mandantNum, true))
            {
                int count = zrs.Count;
                // Walking backwards lets a later-listed period win over earlier ones. Fields with
                // no value in any period stay empty or DateTime.MinValue, and a client without
                // periods gets the empty entry.
                for (int i = count - 1; i >= 0; i--)
                {
                    Zeitraum zr = zrs[i];

                    // prüfen ob es die Tabelle für den ZR/Jahr gibt
                    if (VallaliaDbUtils.IsTableInDatabase(conn, SteuerArt.GetNameDatenTabelle(stArt, (ushort)zr.Nummer)))
                    {
                        Registereintrag tmpRe = LoadRegistereintrag(conn, mandantNum, (ushort)zr.Nummer);
                        // A field is taken only while still empty, so older periods never
                        // overwrite it; the loop stops once all three fields are set.
                        if (string.IsNullOrEmpty(retVal.Nummer) && !string.IsNullOrEmpty(tmpRe.Nummer)) { retVal.Nummer = tmpRe.Nummer; }
                        if (string.IsNullOrEmpty(retVal.Gericht) && !string.IsNullOrEmpty(tmpRe.Gericht)) { retVal.Gericht = tmpRe.Gericht; }
                        if (retVal.Eintragung == DateTime.MinValue && tmpRe.Eintragung != DateTime.MinValue) { retVal.Eintragung = tmpRe.Eintragung; }
                    }

                    // wenn (teil)belegt können wir abbrechen
                    if (!string.IsNullOrEmpty(retVal.Nummer) && !string.IsNullOrEmpty(retVal.Gericht) && retVal.Eintragung != DateTime.MinValue) { break; }
                }
            }

            // returnValue returnen
            return retVal;
        }

        private static Registereintrag LoadRegistereintrag(VallaliaDbConnection conn, int mandantNum, ushort zrNum)
        {
            SteuerArtEnum stArt = SteuerArtEnum.Koerperschaftsteuer;
            Registereintrag retVal = new Registereintrag();
            if (VallaliaDbUtils.IsTableInDatabase(conn, SteuerArt.GetNameDatenTabelle(stArt, zrNum)))
            {   // Hier nur Tabelle lesen wenn vorhanden ansonsten nix machen
                // Reads column 3 of sheet 2, rows 179, 332 and 333, which the switch below maps to
                // Gericht, Eintragung and Nummer. Rows absent from the table leave their field at
                // the default.
                string sql = "SELECT Row, Wert FROM " + SteuerArt.GetNameDatenTabelle(stArt, zrNum) + " WHERE Sheet = 2 AND ( Row = 179 OR Row = 332 OR Row = 333 ) AND Column = 3";
                using (System.Data.Common.DbDataReader calcReader = VallaliaDataConnector.ExecuteReader(conn, sql))
                {
                    while (calcReader.Read())
                    {
                        int row = VallaliaSQLValues.GetInt(calcReader, 0);
                        switch (row)
                        {
                            case 179:
                                retVal.Gericht = VallaliaSQLValues.GetString(calcReader, 1);
                                break;
                            case 332:
                                retVal.Eintragung = VallaliaSQLValues.GetDateTime(calcReader, 1);
                                break;
                            case 333:
                                retVal.Nummer = VallaliaSQLValues.GetString(calcReader, 1);
                                break;
                        }
                    }
                }
            }
            return retVal;
        }
    }
}
