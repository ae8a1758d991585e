/*
 * Holds one article group as a change-tracked record: each setter stores a new value only when it
 * differs, then sets Changed and raises PropertyChanged under the property's name. The parent
 * group is kept both as the Hauptgruppe object and as the HauptgruppeId key, and the setters of
 * the two keep them in step. SetHauptgruppe fills both without setting Changed, and
 * BaseObjectEquals compares values, using the parent's key instead of the parent object.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	[Serializable]
	public class ArtikelGruppe : BaseObject
	{
		#region Fields
		/// <summary>
		/// Loaded parent group; null either when there is none or when only _hauptgruppeId holds
		/// the parent's key.
		/// </summary>
		private ArtikelGruppe _hauptgruppe;
		private string _bezeichnung;
		private int _hauptlizenz;
		private string _nummer;
		private bool _hauptgruppeLoaded;
		private long _hauptgruppeId;
		#endregion

		#region Constructors
		public ArtikelGruppe()
		{ }
		#endregion

		#region Public Properties

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual  ArtikelGruppe Hauptgruppe
		{
			get { return _hauptgruppe; }
			set
			{
				// Compares references, so a different instance with the same Id still replaces the
				// current one and raises the events.
				if (ReferenceEquals(_hauptgruppe, value) == false)
				{
					_hauptgruppe = value;
					Changed = true;
					// Syncs the key: with _hauptgruppe already set to value, the id setter finds
					// value.Id equal and keeps the object; null gives key 0.
					HauptgruppeId = (value == null ? 0 : value.Id);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Hauptgruppe"));
				}
			}
		}

		[Required(true)]
		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		[Required(true)]
		[DisplayFormat("0.")]	 
		public virtual int Hauptlizenz
		{
			get { return _hauptlizenz; }
			set
			{
				if (_hauptlizenz != value)
				{
					_hauptlizenz = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Hauptlizenz"));
				}
			}
		}

		[Required(true)]
		public virtual string Nummer
		{
			get { return _nummer; }
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		[Browsable(false)]
		public bool HauptgruppeLoaded
		{
			get { return _hauptgruppeLoaded; }
			set { _hauptgruppeLoaded = value; }
		}

		public virtual long HauptgruppeId
		{
			// A loaded parent wins over the stored field, so a change to the parent's Id is seen
			// here without the field being updated.
			get { return Hauptgruppe == null ? _hauptgruppeId : Hauptgruppe.Id; }
			set
			{
				if (_hauptgruppeId != value)
				{
					_hauptgruppeId = value;
					OnPropertyChanged("HauptgruppeId");
					Changed = true;

					// Example: a parent with Id 5 is loaded and the key is set to 7. Hauptgruppe =
					// null re-enters its setter, which writes key 0, so 7 has to be written back
					// below and the key's event raised again.
					if ((_hauptgruppe != null) && (_hauptgruppe.Id != value))
					{
						Hauptgruppe = null;
						_hauptgruppeLoaded = false;

						_hauptgruppeId = value;

						OnPropertyChanged("HauptgruppeId");
					}
				}
			}
		}
		#endregion

		#region Framework Methods
		/// <summary>
		/// Sets object and key directly, skipping Changed and the id setter's mismatch handling;
		/// HauptgruppeLoaded is left as it is.
		/// </summary>
		protected internal void SetHauptgruppe(ArtikelGruppe value, bool raisePropertyChanged) {
			_hauptgruppe = value;
			if (value == null) {
				_hauptgruppeId = 0;
			} else {
				_hauptgruppeId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Hauptgruppe");
			}
		}
		#endregion

		public override string ToString()
		{
			// Concatenation makes a null Bezeichnung come out as an empty string rather than null.
			return ("" +
				  Bezeichnung
				);
		}
		public static bool BaseObjectEquals(ArtikelGruppe x, ArtikelGruppe y)
		{
			return BaseObjectEquals(x, y, true);
		}
		public static bool BaseObjectEquals(ArtikelGruppe x, ArtikelGruppe y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;
			if (((x == null) || (y == null))) return false;
			// Both null gives true through ReferenceEquals. Each field is skipped when
			// ignoreProperty returns true for its name, and the record's own Id is not compared.
			return (
				((ignoreProperty != null && ignoreProperty("HauptgruppeId")) || (x.HauptgruppeId == y.HauptgruppeId)) &&
				((ignoreProperty != null && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung)) &&
				((ignoreProperty != null && ignoreProperty("Hauptlizenz")) || (x.Hauptlizenz == y.Hauptlizenz)) &&
				((ignoreProperty != null && ignoreProperty("Nummer")) || (x.Nummer == y.Nummer)) &&
				true);
		}
	}
}
