using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für die Artikel (<see cref="ArtikelBase"/>).
	/// </summary>
	public class ArtikelBaseManager : ManagerBase<ArtikelBase>
	{
		public ArtikelBaseManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public ArtikelBaseManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ArtikelBaseManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}

		/// <summary>
		/// The article manager's SQL marks an article that is not archived by archivid IS NULL, so an unset archive id is
		/// stored as NULL, not 0.
		/// </summary>
		protected override object ToDbValue(System.Reflection.PropertyInfo property, object value)
		{
			if (property.Name == nameof(ArtikelBase.ArchivId) && (long)value == 0)
				return null;
			return base.ToDbValue(property, value);
		}
	}
}
