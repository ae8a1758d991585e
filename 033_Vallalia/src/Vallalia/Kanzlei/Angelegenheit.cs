using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei {
	/// <summary>
	/// Ermöglicht eine Verwaltung der den Mandanten zugrundeliegenden Vertragsarten
	/// </summary>
	/// <seealso cref="Vallalia.BaseObject" />
	/// <seealso cref="Vallalia.Kanzlei.IFirmenbezogen" />
	/// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
	/// <seealso cref="Vallalia.Kanzlei.IAngelegenheit" />
	[Serializable]
	[Firmenbezogen]
	public class Angelegenheit : BaseObject, IFirmenbezogen, INotifyPropertyChanged, IAngelegenheit {

		#region fields
		#region fields for extended properties

		/// <summary>
		/// A null value means the matter type has no entry in the contract archive; the !=
		/// comparison in the setter treats null and a Guid as different.
		/// </summary>
		System.Nullable<Guid> _archivkennung;
		string _bezeichnung;

		#endregion
		#endregion

		#region XrmSchema 1.00.00.00
		#region constructors

		public Angelegenheit()
			: base() {
		}

		#endregion
		#region properties


		/// <summary>
		/// Kennung der zugrundeliegenden Angelegenheit im Vertragsarchiv
		/// </summary>
		/// <value>
		/// System.Nullable{Guid}
		/// </value>
		public virtual System.Nullable<Guid> Archivkennung {
			get { return _archivkennung; }
			set {
				if (_archivkennung != value) {
					_archivkennung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Archivkennung"));
				}
			}
		}

		/// <summary>
		/// Die Bezeichnung dieser Vertragsart
		/// </summary>
		/// <value>
		/// System.String
		/// </value>
		[Required(true)]
		public virtual string Bezeichnung {
			get { return _bezeichnung; }
			set {
				if (_bezeichnung != value) {
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		#endregion
		#region static methods
		/// <summary>
		/// Gibt einen Wert zurück, der anzeigt, ob die angegebenen Objekte identisch sind.
		/// </summary>
		/// <param name="x">Ein Objekt auf Gleichheit enthalten in y.</param>
		/// <param name="y">Ein Objekt auf Gleichheit enthalten in x.</param>
		/// <returns><c>true</c>, wenn beide angegebenen Objekte identisch sind,
		/// andernfalls <c>false</c>.</returns>
		public static bool BaseObjectEquals(Angelegenheit x, Angelegenheit y) {
			return BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// Gibt einen Wert zurück, der anzeigt, ob die angegebenen Objekte identisch sind.
		/// </summary>
		/// <param name="x">Ein Objekt auf Gleichheit enthalten in y.</param>
		/// <param name="y">Ein Objekt auf Gleichheit enthalten in x.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual"><c>true</c>, wenn <c>null</c> und <c>new byte[0]</c> als gleich
		/// erkannt werden soll, andernfalls <c>false</c>.</param>
		/// <param name="ignoreProperty">Ein Prädikat, das <c>true</c> zurück gibt, wenn die übergebene Property für die 
		/// Beurteilung der Gleichheit ignoriert werden soll, andernfalls wird
		/// <c>false</c> zurück gegeben.</param>
		/// <returns><c>true</c>, wenn beide angegebenen Objekte identisch sind,
		/// andernfalls <c>false</c>.</returns>
		public static bool BaseObjectEquals(Angelegenheit x, Angelegenheit y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if (Object.ReferenceEquals(x, y)) {
				return true;
			}
			if (x == null ||
				y == null) {
				return false;
			}
			// Only Archivkennung and Bezeichnung are compared, so two records with different Id or
			// company ownership can still count as equal.
			if (((ignoreProperty != null && ignoreProperty("Archivkennung")) ||
				x.Archivkennung == y.Archivkennung) &&
				((ignoreProperty != null && ignoreProperty("Bezeichnung")) ||
				x.Bezeichnung == y.Bezeichnung)) {
				return true;
			}
			return false;
		}

		#endregion
		#endregion		

		#region IFirmenbezogen Member		
		/// <summary>
		/// Gibt einen Wert zurück, der anzeigt, ob der Datensatz fehlerhaft ist
		/// </summary>
		/// <value>
		/// System.Boolean
		/// </value>
		public bool HasErrors {
			get {
				// An empty string counts as an error just like null, which matches the column
				// error below.
				if (string.IsNullOrEmpty(this.Bezeichnung))
					return true;

				return false;
			}
		}

		/// <summary>
		/// Gibt einen Wert zurück, der anzeigt, ob der Datensatz global gültig ist, also nicht von einer Firma erstellt wurde.
		/// </summary>
		/// <value>
		/// System.Boolean
		/// </value>
		public bool IsGlobal {
			// A record counts as global only when no company Id is set; an ErstelltVonFirmaId of 0
			// means no company created it.
			get { return ErstelltVonFirmaId == 0 ; }
		}
		#endregion

		protected override string GetColumnError(string columnName) {
			// Only Bezeichnung gets its own message here; every other column falls back to the
			// base validation.
			if (columnName == "Bezeichnung" && string.IsNullOrEmpty(Bezeichnung)) {
				return "Die Bezeichnung muss angegeben werden.";
			}

			return base.GetColumnError(columnName);
		}

		#region IAngelegenheit-Member
		/// <summary>
		/// The number shown through the interface is the database Id as text, so it stays 0 until
		/// the record has been given an Id.
		/// </summary>
		string IAngelegenheit.Nummer => Id.ToString();
		#endregion
	}
}
