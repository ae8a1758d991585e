/*
 * Loads the ten account assignments stored for one chart of accounts and one EÜR case from the
 * Kontenrahmenbezeichnung table. The connection overload checks its arguments, picks a column-name
 * fragment for the case, formats it into the query, reads the first matching row and maps its ten
 * columns into an EUeRKontenSachverhalt. The path overload opens an Rew connection for the drive
 * path, hands it to the connection overload and disposes it afterwards. If no row matches, the
 * result is null rather than an exception.
 */
namespace Vallalia.Stamm
{
    using System.Data.Common;
    using Vallalia.Data;
    using Vallalia.Steuern.EUeR;

    /// <summary>
    /// Must be used because of new Generics
    /// </summary>
    [System.CLSCompliant(false)]
    public static class KontenSachverhaltManager
    {
        /// <summary>
        /// Lädt die Kontenzuordnung eines Sachverhalts von einer Datenbank.
        /// </summary>
        /// <param name="rew">Datenbankverbindung.</param>
        /// <returns>Kontenzuordnung des Sachverhalts oder null</returns>
        public static EUeRKontenSachverhalt LoadSachverhalt(VallaliaDbConnection rew, uint kontenplan, EUeRSachverhaltEnum sachverhalt)
        {
            if (rew == null)
                throw new System.ArgumentNullException("rew", "Keine Datenbankverbindung angegeben!");
            if (kontenplan == 0)
                throw new System.ArgumentException("Kontenplan muss > 0 sein!", "kontenplan");
            // IsDefined only rejects values outside the enum; the switch below still throws for
            // any defined member other than the three it handles.
            if (!System.Enum.IsDefined(typeof(EUeRSachverhaltEnum), sachverhalt))
                throw new System.ComponentModel.InvalidEnumArgumentException("sachverhalt", (int)sachverhalt, typeof(EUeRSachverhaltEnum));

            // The {0} placeholder appears ten times and every occurrence takes the same fragment,
            // so all ten columns belong to one case; kontenplan is passed as the only parameter
            // value for @Kontenplan.
            string query = "SELECT EUeR{0}Voll, EUeR{0}GVoll, EUeR{0}VollSteuer, EUeR{0}GVollSteuer, " +
                "EUeR{0}Erm, EUeR{0}GErm, EUeR{0}ErmSteuer, EUeR{0}GErmSteuer, " +
                "EUeR{0}Kein, EUeR{0}GKein FROM Kontenrahmenbezeichnung WHERE Kontenplan=@Kontenplan";

            string sfx;
            switch (sachverhalt)
            {
                case EUeRSachverhaltEnum.GemischtGebucht:
                    sfx = "Gemischt";
                    break;
                case EUeRSachverhaltEnum.KorrekturErloes:
                    sfx = "Erloes";
                    break;
                case EUeRSachverhaltEnum.KorrekturWaren:
                    sfx = "Waren";
                    break;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("sachverhalt", (int)sachverhalt, typeof(EUeRSachverhaltEnum));
            }
            // For example, KorrekturWaren turns EUeR{0}GVollSteuer into EUeRWarenGVollSteuer; the
            // fragment always comes from the fixed strings above, never from caller text.
            query = string.Format(query, sfx); // ersetzt in der Abfrage EUeR{0} durch EUeR mit dem Kürzel des Sachverhalts

            using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(rew, query, new object[] { kontenplan }))
            {
                // Only the first row is read and any further rows are ignored; indexes 0 to 9
                // follow the SELECT order Voll, GVoll, VollSteuer, GVollSteuer, Erm, GErm,
                // ErmSteuer, GErmSteuer, Kein, GKein.
                if (rd.Read())
                    return new EUeRKontenSachverhalt
                    {
                        Sachverhalt = sachverhalt,
                        KtVoll = VallaliaSQLValues.GetULong(rd, 0),
                        GktVoll = VallaliaSQLValues.GetULong(rd, 1),
                        KtVollSt = VallaliaSQLValues.GetULong(rd, 2),
                        GktVollSt = VallaliaSQLValues.GetULong(rd, 3),
                        KtErm = VallaliaSQLValues.GetULong(rd, 4),
                        GktErm = VallaliaSQLValues.GetULong(rd, 5),
                        KtErmSt = VallaliaSQLValues.GetULong(rd, 6),
                        GktErmSt = VallaliaSQLValues.GetULong(rd, 7),
                        KtKein = VallaliaSQLValues.GetULong(rd, 8),
                        GktKein = VallaliaSQLValues.GetULong(rd, 9)
                    };
            }
            // Reached when no row exists for the plan number, so callers must expect null.
            return null;
        }

        /// <summary>
        /// Lädt die Kontenzuordnung eines Sachverhalts von einer Datenbank.
        /// </summary>
        /// <param name="laufwerk">Laufwerkspfad der Datenbank.</param>
        /// <returns>Kontenzuordnung des Sachverhalts oder null</returns>
        public static EUeRKontenSachverhalt LoadSachverhalt(string laufwerk, uint kontenplan, EUeRSachverhaltEnum sachverhalt)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new System.ArgumentException("Kein Laufwerk angegeben!", "laufwerk");
            if (kontenplan == 0)
                throw new System.ArgumentException("Kontenplan muss > 0 sein!", "kontenplan");
            if (!System.Enum.IsDefined(typeof(EUeRSachverhaltEnum), sachverhalt))
                throw new System.ComponentModel.InvalidEnumArgumentException("sachverhalt", (int)sachverhalt, typeof(EUeRSachverhaltEnum));

            // The connection overload finishes all reading before it returns, so the using block
            // can dispose the connection as soon as the result is returned.
            using (VallaliaDbConnection rewConn = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Rew, false))
                return LoadSachverhalt(rewConn, kontenplan, sachverhalt);            
        }
    }
}
