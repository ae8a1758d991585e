using System.Collections.Generic;
using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Die Kundeninfo-Typen einer Kanzlei-Datenbank.
	/// </summary>
	public class KundenInfoDefinition
	{
		private readonly Dictionary<int, KundenInfoType> typen = new Dictionary<int, KundenInfoType>();

		/// <summary>Lädt die Kundeninfo-Typen aus der angegebenen Datenbank.</summary>
		public static KundenInfoDefinition LoadFrom(VallaliaDbConnection adr)
		{
			var definition = new KundenInfoDefinition();
			using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(adr, "SELECT ID, Bezeichnung FROM KundenInfoTyp"))
			{
				while (rdr.Read())
				{
					int id = VallaliaSQLValues.GetInt(rdr, 0);
					definition.typen[id] = new KundenInfoType(id, VallaliaSQLValues.GetString(rdr, 1));
				}
			}
			return definition;
		}

		/// <summary>Sucht den Typ mit der angegebenen ID.</summary>
		public bool TryGetTyp(int id, out KundenInfoType typ)
		{
			return typen.TryGetValue(id, out typ);
		}
	}
}
