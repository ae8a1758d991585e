/*
 * Loads form lists and field definitions from the year-specific data database of a tax type. Form
 * IDs encode the year: each year owns 100 IDs starting at (year - 1990) * 100. GetFormulare and
 * GetEUeRFormulare query that block, and GetFormularFelder turns the form ID back into the year to
 * pick the database. Field rows are read from a table named by the form ID and become FormularFeld
 * objects bound to the given Formular, collected by ID in FormularFelder. Each method opens and
 * disposes its own connection and reader.
 */
using System;
using System.Drawing;
using System.Data.Common;
using Vallalia.Config;
using Vallalia.Connector.DbFunctions;
using Vallalia.Data;
using Vallalia.Utils.VTS;

namespace Vallalia.Steuern.Formular
{
	/// <summary>
	/// FormularManager-Klasse
	/// FormularFeldDefinitionen
	/// </summary>
	public static class FormularManager
	{
		/// <summary>
		/// Formulare eines Steuerformulars
		/// </summary>
		/// <param name="stArt"></param>
		/// <param name="jahr"></param>
		/// <returns></returns>
		[CLSCompliant(false)]
        public static Formulare GetFormulare(SteuerArtEnum stArt, ushort jahr)
        {
            Formulare formulare = new Formulare(stArt, jahr);
            // For 2021 the offset is 3100, and BETWEEN is inclusive, so IDs 3100 to 3199 are
            // selected.
            int offset = (jahr - 1990) * 100;

            string query = "SELECT [ID], Formular, Datei, [Next], Prev FROM Formulare ";
            query += "WHERE ID BETWEEN @off1 AND @off2";

            using (VallaliaDbConnection conn = new VallaliaDbConnection(Vallalia.Config.Winmenue.ZentralesLaufwerk, SteuerArt.GetDataDbFromSteuerArt(stArt, jahr), true))
            {
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(conn, query, offset, offset + 99))
                {
                    while (reader.Read())
                    {
                        // Column ordinals match the select list: 0 ID, 1 Formular, 2 Datei, 3
                        // Next, 4 Prev.
                        Formular wf = new Formular(VallaliaSQLValues.GetShort(reader, 0));
                        wf.Name = VallaliaSQLValues.GetString(reader, 1);
                        wf.Datei = VallaliaSQLValues.GetString(reader, 2);
                        wf.Next = VallaliaSQLValues.GetShort(reader, 3);
                        wf.Prev = VallaliaSQLValues.GetShort(reader, 4);
                        wf.Art = stArt;
                        formulare.Add(wf);
                    }
                }
            }

            return formulare;
        }

        /// <summary>
        /// Formulare eines Steuerformulars
        /// </summary>
        /// <param name="jahr"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static Formulare GetEUeRFormulare(ushort jahr)
        {
            Formulare formulare = new Formulare(SteuerArtEnum.Einkommensteuer, jahr);
            int offset = (jahr - 1990) * 100;

            string query = "SELECT [ID], Formular, Datei, [Next], Prev FROM Formulare ";
            // Same 100-ID block as GetFormulare, restricted to Kennung 1. The database is always
            // the income tax one for the year, and every loaded form gets Kennung 1 to match the
            // filter.
            query += "WHERE Kennung=@kn AND ID BETWEEN @off1 AND @off2";

            using (VallaliaDbConnection conn = new VallaliaDbConnection(Vallalia.Config.Winmenue.ZentralesLaufwerk, SteuerArt.GetDataDbFromSteuerArt(SteuerArtEnum.Einkommensteuer, jahr), true))
            {
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(conn, query, 1, offset, offset + 99))
                {
                    while (reader.Read())
                    {
                        Formular wf = new Formular(VallaliaSQLValues.GetShort(reader, 0));
                        wf.Name = VallaliaSQLValues.GetString(reader, 1);
                        wf.Datei = VallaliaSQLValues.GetString(reader, 2);
                        wf.Next = VallaliaSQLValues.GetShort(reader, 3);
                        wf.Prev = VallaliaSQLValues.GetShort(reader, 4);
                        wf.Art = SteuerArtEnum.Einkommensteuer;
                        wf.Kennung = 1;
                        formulare.Add(wf);
                    }
                }
            }

            return formulare;
        }

        /// <summary>
        /// Felder eines Formulars
        /// </summary>
        /// <param name="stArt">Excelsteuerart</param>
        /// <param name="formularId"></param>
        /// <param name="form">Eintragungsformular</param>
        /// <returns></returns>
        public static FormularFelder GetFormularFelder(SteuerArtEnum stArt, int formularId, Formular form)
        {
            // Offset 0 keeps every field in the column stored in its definition.
            return GetFormularFelder(stArt, formularId, form, 0);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="stArt"></param>
        /// <param name="formularId"></param>
        /// <param name="form"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static FormularFelder GetFormularFelder(SteuerArtEnum stArt, int formularId, Formular form, int offset)
        {
            FormularFelder felder = new FormularFelder();

            // formularId / 100 is already integer division, so Truncate changes nothing: 3105
            // gives 31, then 2021. This is the inverse of the offset in GetFormulare.
            ushort jahr = (ushort)(Math.Truncate((decimal)(formularId / 100)) + 1990);

            using (VallaliaDbConnection conn = new VallaliaDbConnection(Vallalia.Config.Winmenue.ZentralesLaufwerk, SteuerArt.GetDataDbFromSteuerArt(stArt, jahr), true))
            {
                // The table name is the form ID as text, so form 3105 reads table 3105. Y is the
                // top edge, computed as Unten - Hoehe. The reader ordinals used below follow this
                // select list.
                string query = "SELECT [Id], Links AS X, (Unten - Hoehe) AS Y, Breite AS Width, Hoehe AS Height, Art, Bearbeiten, Blatt, Reihe, Spalte, Zusatzposition, Einzelbreite, Feldtext, Zeilennummer, [next], [prev], Kennziffer, KennzifferText, EingabeDialog FROM " + formularId.ToString();

                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(conn, query))
                {
                    while (reader.Read())
                    {
                        int id = VallaliaSQLValues.GetInt(reader, 0);

                        Rectangle rect = new Rectangle
                        {
                            X = VallaliaSQLValues.GetInt(reader, 1),
                            Y = VallaliaSQLValues.GetInt(reader, 2),
                            Width = VallaliaSQLValues.GetInt(reader, 3),
                            Height = VallaliaSQLValues.GetInt(reader, 4)
                        };

                        // The short is cast to the enum without a check. An undefined value falls
                        // to the default branches in FormularFeld and displays "".
                        FormularInputTypEnum inputTyp = (FormularInputTypEnum)VallaliaSQLValues.GetShort(reader, 5);

                        // Only exactly 1 makes the field editable; any other value gives false.
                        bool eingabe = VallaliaSQLValues.GetShort(reader, 6) == 1;
                        KoordinatenVTS koord = new KoordinatenVTS
                        {
                            Blatt = (ushort)VallaliaSQLValues.GetShort(reader, 7),
                            Zeile = (ushort)VallaliaSQLValues.GetShort(reader, 8),
                            Spalte = (ushort)VallaliaSQLValues.GetShort(reader, 9)
                        };

                        int kz = VallaliaSQLValues.GetInt(reader, 16);
                        int next = VallaliaSQLValues.GetInt(reader, 14);
                        int prev = VallaliaSQLValues.GetInt(reader, 15);
                        string kztext = VallaliaSQLValues.GetString(reader, 17);
                        // Shifts every field's column by offset, e.g. Spalte 4 with offset 3 gives
                        // 7. The ushort cast wraps if the sum is negative.
                        koord.Spalte = (ushort)(koord.Spalte + offset);
                        FormularFeld feld = new FormularFeld(id, koord, inputTyp, eingabe, rect,
                            VallaliaSQLValues.GetInt(reader, 10)
                            , VallaliaSQLValues.GetInt(reader, 11), VallaliaSQLValues.GetString(reader, 12), form, next, prev, kz, kztext,
                                (EingabeDialogEnum)VallaliaSQLValues.GetShort(reader, 18))
                        {
                            Zeilennummer = VallaliaSQLValues.GetShort(reader, 13)
                        };
                        // FormularFelder.Add replaces an entry with the same ID, so when IDs
                        // repeat, the last row read wins.
                        felder.Add(feld);
                    }
                }
            }

            return felder;
        }
	}
}
