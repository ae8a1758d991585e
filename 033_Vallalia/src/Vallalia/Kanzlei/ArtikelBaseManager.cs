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
		/// Die SQL der Artikelverwaltung erkennt einen nicht archivierten Artikel an archivid IS NULL; eine nicht gesetzte
		/// Archiv-Id wird daher als NULL gespeichert, nicht als 0.
		/// </summary>
		protected override object ToDbValue(System.Reflection.PropertyInfo property, object value)
		{
			if (property.Name == nameof(ArtikelBase.ArchivId) && (long)value == 0)
				return null;
			return base.ToDbValue(property, value);
		}
	}
}
