/*
 * Fills in Adresscode for a batch of UnknownPerson objects with one query against adressetoperson,
 * restricted to StandardFirmaId. Afterwards every person in the batch is flagged as loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Vallalia.Data;
using DrariRia;


namespace Vallalia.Kanzlei
{
	public class UnknownPersonManager : PersonManager
	{
		public UnknownPersonManager ( string laufwerk ) : base ( laufwerk ) {}

		/// <summary>
		/// Enumerates personen twice, so it must yield the same objects each time. A repeated
		/// positive PersonId among the selected persons makes dict.Add throw.
		/// </summary>
		public void LoadAdresscodes ( IEnumerable<UnknownPerson> personen, Boolean forceReload )
		{
			if ( personen == null )
				throw new ArgumentNullException ( "personen" );

			Dictionary<Int64, UnknownPerson> dict = new Dictionary<Int64, UnknownPerson> ();
			foreach ( UnknownPerson p in personen )
			{
				// Skips ids of 0 or less and persons already loaded unless forceReload is set. For
				// example, ids 5 (loaded), 7 and -1 with forceReload false select only 7.
				if ( p.PersonId > 0 && ( forceReload || !p.AdresscodeLoaded ) )
					dict.Add ( p.PersonId, p );
			}

			if ( dict.Count > 0 )
			{
				String sql = "SELECT personid, adresscode " +
										"FROM adressetoperson " +
										"WHERE importfirmaid = @firmaid " +
										"AND personid IN (" + VallaliaDbUtils.JoinCollection ( dict.Keys ) + ")";

				using ( DbDataReader reader = VallaliaDataConnector.ExecuteReader ( Connection, CommandBehavior.SingleResult, sql, StandardFirmaId ) )
				{
					while ( reader.Read () )
					{
						Int64 personid = VallaliaSQLValues.GetLong ( reader, 0 );
						UnknownPerson p;
						// Rows for ids outside the selection are ignored. Selected persons without
						// a row keep their previous Adresscode.
						if ( dict.TryGetValue ( personid, out p ) )
							p.Adresscode = VallaliaSQLValues.GetString ( reader, 1 );
					}
				}
			}

			// Marks every person as loaded, including skipped ones and those for whom no query
			// ran.
			foreach ( UnknownPerson p in personen )
			{
				p.AdresscodeLoaded = true;
			}
		}
	}
}
