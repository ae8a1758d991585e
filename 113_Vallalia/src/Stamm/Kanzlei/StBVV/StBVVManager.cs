/*
 * Reads every row of the Angelegenheiten table into an AngelegenheitCollection, copying Nummer and
 * Bezeichnung as strings. A null connection raises ArgumentNullException before any query, and the
 * reader is disposed after the loop.
 */
using System;
using System.Data.Common;

using Vallalia.Data;

namespace Vallalia.Stamm.Kanzlei.StBVV
{
	public static class StBVVManager
	{
		#region Lade Angelegenheiten
		public static AngelegenheitCollection LoadAngelegenheiten(VallaliaDbConnection vorg)
		{
			if (vorg == null) throw new ArgumentNullException("vorg");
			AngelegenheitCollection list = new AngelegenheitCollection();
			using (System.Data.Common.DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, 
				"SELECT Nummer, Bezeichnung FROM Angelegenheiten"))
			{
				while (reader.Read())
				{
					Angelegenheit item = new Angelegenheit();
					item.Nummer = VallaliaSQLValues.GetString(reader, 0);
					item.Bezeichnung = VallaliaSQLValues.GetString(reader, 1);
					list.Add(item);
				}
			}
			return list;
		}
		#endregion
	}
}
