using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="ArtikelGruppe"/>.
	/// </summary>
	public class ArtikelGruppeManager : ManagerBase<ArtikelGruppe>
	{
		public ArtikelGruppeManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public ArtikelGruppeManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ArtikelGruppeManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}

		/// <summary>
		/// Die SQL der Artikelverwaltung erkennt eine Hauptgruppe an hauptgruppeid IS NULL; eine nicht gesetzte Hauptgruppen-Id
		/// wird daher als NULL gespeichert, nicht als 0.
		/// </summary>
		protected override object ToDbValue(System.Reflection.PropertyInfo property, object value)
		{
			if (property.Name == nameof(ArtikelGruppe.HauptgruppeId) && (long)value == 0)
				return null;
			return base.ToDbValue(property, value);
		}
	}
}
