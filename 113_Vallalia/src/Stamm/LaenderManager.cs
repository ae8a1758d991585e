/*
 * LaenderManager reads the Laender table into a dictionary of Land objects, or of any subtype,
 * keyed by Kennung. The overload that takes a connection name opens and disposes its own Org
 * connection and hands it to the overload that does the reading.
 */
using Vallalia.Data;
using System;
using System.Collections.Generic;
using System.Text;

namespace Vallalia.Stamm
{
    public static class LaenderManager
    {
        public static Dictionary<string, T> LoadLaender<T>( string vallaliaLw )
            where T : Land, new()
        {
            // The connection is disposed as soon as loading finishes; the returned objects keep no
            // reference to it.
            using ( VallaliaDbConnection orgCon = new VallaliaDbConnection( vallaliaLw, VallaliaDbTypEnum.Org, true ))
            {
                return LoadLaender<T>(orgCon);
            }
        }

        public static Dictionary<string, T> LoadLaender<T>( VallaliaDbConnection orgCon )
            where T : Land, new()
        {
            // Keys ignore case, so "de" and "DE" are the same Kennung.
            Dictionary<string, T> laender = new Dictionary<string, T>( StringComparer.OrdinalIgnoreCase );
            using ( var rdr = Vallalia.Data.VallaliaDataConnector.ExecuteReader(
                orgCon,
                "SELECT Laenderkennung, Landesbezeichnung, Landesvorwahl, KennzeichenEGLand, WaehrungBezeichnung, WaehrungKuerzel, Postfachbezeichnung FROM Laender" ) )
            {
                while ( rdr.Read() )
                {
                    // The new() constraint allows this parameterless construction for any Land
                    // subtype. The column indexes below follow the order of the SELECT list.
                    T l = new T();
                    l.Kennung = Data.VallaliaSQLValues.GetString( rdr, 0 );
                    l.Bezeichnung = Data.VallaliaSQLValues.GetString( rdr, 1 );
                    l.Vorwahl = Data.VallaliaSQLValues.GetString( rdr, 2 );
                    l.EGLand = Data.VallaliaSQLValues.GetBoolean( rdr, 3 );
                    l.WaehrungBezeichnung = Data.VallaliaSQLValues.GetString( rdr, 4 );
                    l.WaehrungKuerzel = Data.VallaliaSQLValues.GetString( rdr, 5 );
                    l.PostfachBezeichnung = Data.VallaliaSQLValues.GetString( rdr, 6 );
                    // Add throws if a second row has the same Kennung, ignoring case, or if
                    // Kennung is null, and the partly filled dictionary is then not returned.
                    laender.Add( l.Kennung, l );
                }
            }
            return laender;
        }
    }
}
