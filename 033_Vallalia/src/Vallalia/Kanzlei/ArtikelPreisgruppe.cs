/*
 * Holds a price group that has only a name, with the same change tracking as the other records,
 * and uses that name as its text.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	[Serializable]
	public class ArtikelPreisgruppe : BaseObject
	{
		#region Fields
		private string _name;
		#endregion

		#region Constructors
		public ArtikelPreisgruppe()
		{ }
		#endregion

		#region Public Properties

		public virtual string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
				}
			}
		}
		#endregion

		#region Framework Methods
		#endregion

		public override string ToString()
		{
			// Concatenation makes a null Name come out as an empty string rather than null.
			return ("" +
				  Name
				);
		}
		public static bool BaseObjectEquals(ArtikelPreisgruppe x, ArtikelPreisgruppe y)
		{
			return BaseObjectEquals(x, y, true);
		}
		public static bool BaseObjectEquals(ArtikelPreisgruppe x, ArtikelPreisgruppe y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;
			if (((x == null) || (y == null))) return false;
			// The trailing true only closes the chain, so equality here rests on Name alone.
			return (
				((ignoreProperty != null && ignoreProperty("Name")) || (x.Name == y.Name)) &&
				true);
		}
	}
}
