/*
 * Reads the ids of persons flagged as sponsors from the database, optionally including deleted
 * ones.
 */
using System.Collections.Generic;
using System.Data.Common;

using Vallalia.Data;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Anlag.Lib
{
	public class AfaPersonManager : PersonManager
	{
		public AfaPersonManager(string laufwerk) : base(laufwerk) { }
		
		public AfaPersonManager(ManagerPool pool) : base(pool) { }
		
		/// <summary>
		/// Deferred iterator: the query runs on first enumeration, and the reader stays open until
		/// enumeration ends or is disposed.
		/// </summary>
		public IEnumerable<long> LoadFoerdererIds(bool includeDeleted)
		{
			string selectCommand = "SELECT Id " +
				" FROM " + StandardFromList +
				" WHERE IsFoerderer=TRUE";
			
			if (!includeDeleted) selectCommand += " AND geloescht = false";
			
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, selectCommand))
			{
				while (reader.Read())
				{
					yield return VallaliaSQLValues.GetLong(reader, "Id");
				}
			}
		}
	}
}
