/*
 * Holds a named article list structure whose two string values use the same change tracking as the
 * other records: a setter given a new value stores it, sets Changed and raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	[Serializable]
	public class ArtikelListeStruktur : BaseObject
	{
		#region Fields
		private string _name;
		private string _struktur;
		#endregion

		#region Constructors
		public ArtikelListeStruktur()
		{ }
		#endregion

		#region Public Properties

		[Required(true)]
		public virtual string Name
		{
			get { return _name; }
			set
			{
				// String inequality compares contents, so assigning an equal string raises no
				// event.
				if (_name != value)
				{
					_name = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
				}
			}
		}

		[Required(true)]
		public virtual string Struktur
		{
			get { return _struktur; }
			set
			{
				if (_struktur != value)
				{
					_struktur = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Struktur"));
				}
			}
		}
		#endregion

		#region Framework Methods
		#endregion

		public static bool BaseObjectEquals(ArtikelListeStruktur x, ArtikelListeStruktur y)
		{
			return BaseObjectEquals(x, y, true);
		}
		public static bool BaseObjectEquals(ArtikelListeStruktur x, ArtikelListeStruktur y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;
			if (((x == null) || (y == null))) return false;
			// Returns true for the same instance or both null and false if only one is null.
			// Otherwise it compares Name and Struktur unless ignoreProperty excludes them.
			return (
				((ignoreProperty != null && ignoreProperty("Name")) || (x.Name == y.Name)) &&
				((ignoreProperty != null && ignoreProperty("Struktur")) || (x.Struktur == y.Struktur)) &&
				true);
		}
	}
}
