/*
 * Holds an article list with a name, a description, an Artikel string and a structure. It tracks
 * changes the same way as the other records: a setter acts only on a new value, sets Changed and
 * raises PropertyChanged. The structure is held as the Struktur object and as the StrukturId key,
 * kept in step by their setters, while SetStruktur fills both without marking the list changed.
 * BaseObjectEquals compares the four values, taking the structure by its key.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	[Serializable]
	public class ArtikelListe : BaseObject
	{
		#region Fields
		private string _name;
		private string _beschreibung;
		private ArtikelListeStruktur _struktur;
		private string _artikel;
		private bool _strukturLoaded;
		private long _strukturId;
		#endregion

		#region Constructors
		public ArtikelListe()
		{ }
		#endregion

		#region Public Properties

		[Required(true)]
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

		public virtual string Beschreibung
		{
			get { return _beschreibung; }
			set
			{
				if (_beschreibung != value)
				{
					_beschreibung = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual  ArtikelListeStruktur Struktur
		{
			get { return _struktur; }
			set
			{
				// Reference comparison: a distinct instance with an equal Id still counts as a
				// change.
				if (ReferenceEquals(_struktur, value) == false)
				{
					_struktur = value;
					Changed = true;
					StrukturId = (value == null ? 0 : value.Id);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Struktur"));
				}
			}
		}

		public virtual string Artikel
		{
			get { return _artikel; }
			set
			{
				if (_artikel != value)
				{
					_artikel = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Artikel"));
				}
			}
		}

		[Browsable(false)]
		public bool StrukturLoaded
		{
			get { return _strukturLoaded; }
			set { _strukturLoaded = value; }
		}

		public virtual long StrukturId
		{
			// The key is read through the object whenever one is loaded, so _strukturId only
			// matters while Struktur is null.
			get { return Struktur == null ? _strukturId : Struktur.Id; }
			set
			{
				if (_strukturId != value)
				{
					_strukturId = value;
					OnPropertyChanged("StrukturId");
					Changed = true;

					// Only a key that disagrees with the loaded structure detaches it. Struktur =
					// null re-enters its setter, which resets the key to 0 and raises Struktur,
					// hence the rewrite of the key and the second event below.
					if ((_struktur != null) && (_struktur.Id != value))
					{
						Struktur = null;
						_strukturLoaded = false;

						_strukturId = value;

						OnPropertyChanged("StrukturId");
					}
				}
			}
		}
		#endregion

		#region Framework Methods
		/// <summary>
		/// Both fields are set together and Changed stays untouched; a null value stores key 0.
		/// StrukturLoaded is not changed here.
		/// </summary>
		protected internal void SetStruktur(ArtikelListeStruktur value, bool raisePropertyChanged) {
			_struktur = value;
			if (value == null) {
				_strukturId = 0;
			} else {
				_strukturId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Struktur");
			}
		}
		#endregion

		public static bool BaseObjectEquals(ArtikelListe x, ArtikelListe y)
		{
			return BaseObjectEquals(x, y, true);
		}
		public static bool BaseObjectEquals(ArtikelListe x, ArtikelListe y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;
			if (((x == null) || (y == null))) return false;
			// Strings compare by value with ==, so two null Beschreibung values count as equal.
			return (
				((ignoreProperty != null && ignoreProperty("Name")) || (x.Name == y.Name)) &&
				((ignoreProperty != null && ignoreProperty("Beschreibung")) || (x.Beschreibung == y.Beschreibung)) &&
				((ignoreProperty != null && ignoreProperty("StrukturId")) || (x.StrukturId == y.StrukturId)) &&
				((ignoreProperty != null && ignoreProperty("Artikel")) || (x.Artikel == y.Artikel)) &&
				true);
		}
	}
}
