using Vallalia.Data;

namespace Vallalia.Kanzlei
{
    public static partial class VorgangManager
    {
        /// <summary>
        /// Creates the tables of the task database that an entry is written to (the entries, their attachments and
        /// long texts, quantities and travel info) and the Access functions their statements use, where the task
        /// database lies on a PostgreSQL server and they are missing; column names and types as the statements of this
        /// class write and read them.
        /// </summary>
        internal static void EnsureTables(VallaliaDbConnection vorg)
        {
            if (vorg.ServerType != ServerTypes.PostgreSQL)
                return;
            VallaliaDataConnector.ExecuteNonQuery(vorg, "CREATE TABLE IF NOT EXISTS Vorgänge (ID integer PRIMARY KEY, Adresscode varchar(15), "
                + "LeistungsNr integer, Auftrag varchar(12), VZR double precision, SachbearbNr integer, Status varchar(1), BeginDatum timestamp, "
                + "EndeDatum timestamp, GesprPartner varchar(50), Zeit timestamp, Menge double precision, BetragErfassung numeric, "
                + "GesamtBetrag numeric, Wertbetrag numeric, Satz varchar(20), RechnungsNr integer, Firma integer, RechnungsDatum timestamp, "
                + "RechnungsPosition integer, RgErloesAnteil numeric, Kostenstelle double precision, Kostentraeger double precision, "
                + "Kanzleigruppe integer, ArtikelNr varchar(20), KurzInfo varchar(100), Kategorie integer, Einzelbetrag numeric, ForRgNr integer, "
                + "ForRgFa integer, ForRgStatus varchar(1), AnzahlAnlagen integer, LetzteAenderung timestamp, LetzteAenderungSB integer, "
                + "ExpDate timestamp, ImpDate timestamp, OrigBerNr integer, OrigID integer, Statistik boolean, EndgStat boolean, "
                + "GeaendertSeitExport boolean)");
            // Typ 0 is an entry's long text, Typ 1 an attached file.
            VallaliaDataConnector.ExecuteNonQuery(vorg, "CREATE TABLE IF NOT EXISTS VorgangAnlage (ID integer PRIMARY KEY, VorgangID integer, "
                + "Typ integer, Datum timestamp, Sachbearbeiter integer, Komprimiert boolean, AdrCodeEmpf varchar(15), KdNrEmpf varchar(20), "
                + "ServTableNr integer, Dateiname varchar(255), FSize integer, Ratio integer, OrigBerNr integer, OrigID integer, BelegID integer, "
                + "LetzteAenderung timestamp, AenderungSB integer, Anlage bytea)");
            VallaliaDataConnector.ExecuteNonQuery(vorg, "CREATE TABLE IF NOT EXISTS VorgMengen (VorgID integer, PreisID integer, "
                + "Einzelpreis numeric, Menge numeric, ArtikelNr varchar(20))");
            VallaliaDataConnector.ExecuteNonQuery(vorg, "CREATE TABLE IF NOT EXISTS VorgInfo (VorgangID integer, Offshore integer, "
                + "Zusatztaetigkeit varchar(100), FahrtID integer, UebernachtungID integer, MitfahrerIDs bytea)");
            // The Access functions the given statements use: IIF (VorgangAttachmentCreator raises AnzahlAnlagen with it),
            // LEFTB and LENB on the attachment data (the attachment loaders).
            VallaliaDataConnector.ExecuteNonQuery(vorg, "CREATE OR REPLACE FUNCTION iif(boolean, anyelement, anyelement) RETURNS anyelement "
                + "AS 'SELECT CASE WHEN $1 THEN $2 ELSE $3 END' LANGUAGE sql IMMUTABLE");
            VallaliaDataConnector.ExecuteNonQuery(vorg, "CREATE OR REPLACE FUNCTION leftb(bytea, integer) RETURNS bytea "
                + "AS 'SELECT substring($1 FROM 1 FOR $2)' LANGUAGE sql IMMUTABLE");
            VallaliaDataConnector.ExecuteNonQuery(vorg, "CREATE OR REPLACE FUNCTION lenb(bytea) RETURNS integer "
                + "AS 'SELECT octet_length($1)' LANGUAGE sql IMMUTABLE");
        }
    }
}
