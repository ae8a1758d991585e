namespace DrariRia {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using Vallalia.Fachlich;
	using Vallalia.ComponentModel;
	using Vallalia.Utils;
	using Vallalia.Common.OsTools.Annotations;
	using Vallalia;

	/// <summary>
	/// Klasse für Spezialisierung in Kontaktgruppe
	/// </summary>
	[Serializable]
	[PurgeHook("DrariRia.KontaktgruppePurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
	public class Kontaktgruppe : BaseObject  {
		private string _bezeichnung;
		private Kontaktgruppe _parent;
		private bool _ausVorprogramm;

		public Kontaktgruppe() {
		}

		[Required(true)]
		public virtual string Bezeichnung {
			get { return _bezeichnung; }
			set {
				if (_bezeichnung != value) {
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Bezeichnung)));
				}
			}
		}

		/// <summary>
		/// Beziehung zu Kontaktgruppe
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Kontaktgruppe Parent {
			get { return _parent; }
			set {
				if (_parent != value) {
					_parent = value;
					Changed = true;
					// Going through ParentId keeps the stored id at the new parent's Id, or 0 when
					// cleared. _parent is already assigned here, so the ParentId setter sees no
					// mismatch and keeps it.
					ParentId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Parent)));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool AusVorprogramm {
			get { return _ausVorprogramm; }
			set {
				if (_ausVorprogramm != value) {
					_ausVorprogramm = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(AusVorprogramm)));
				}
			}
		}


		private bool _parentLoaded;
		/// <summary>
		/// Die Eigenschaft gibt an, ob die Beziehungen zu "Parent" geladen ist oder nicht.
		/// <para>true: Beziehung "Parent" ist schon geladen oder ist NULL</para>
		/// <para>false: Beziehung "Parent" kann nachgeladen werden, falls noch nicht geschehen.</para>
		/// </summary>
		[Browsable(false)]
		public bool ParentLoaded {
			get { return _parentLoaded; }
			set { _parentLoaded = value; }
		}

		private long _parentId;
		/// <summary>
		/// ID des mit ihr in Beziehung stehenden Objektes
		/// <para>Achtung: Hat nur dann einen Wert, wenn das entsprechende referenzierte Objekt nicht geladen wurde.</para>
		/// </summary>
		public virtual long ParentId {
			get { return (null != Parent) ? Parent.Id : _parentId; }
			set {
				if (_parentId != value) {
					_parentId = value;
					OnPropertyChanged("ParentId");
					Changed = true;

					// Only a loaded parent with a different Id is dropped. Clearing Parent runs
					// its setter, which writes 0 into _parentId, so the id is written back.
					// Example: parent 5 loaded, ParentId set to 7: _parentId goes 7, 0, 7 and
					// ParentLoaded turns false so group 7 can be loaded.
					bool loadbar = (null != _parent) && (_parent.Id != value);
					if (loadbar) {
						Parent = null;
						_parentLoaded = false;
						_parentId = value;
						OnPropertyChanged("ParentId");
					}
				}
			}
		}
		/// <summary>
		/// Setzt die Beziehung auf das übergebene Objekt ohne die Beziehung als geändert anzusehen
		/// </summary>
		/// <param name="value">das neue Objekt</param>
		protected internal void SetParent(Kontaktgruppe value, bool raisePropertyChanged) {
			// For loading: Changed and ParentLoaded stay untouched, and only the Parent event is
			// raised, never ParentId.
			_parent = value;
			if (value == null)
				_parentId = 0;
			else
				_parentId = value.Id;

			if (raisePropertyChanged)
				OnPropertyChanged("Parent");
		}


		public static bool BaseObjectEquals(Kontaktgruppe x, Kontaktgruppe y) {
			return Kontaktgruppe.BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Überprüft, ob die Eigenschaften von 2 Objekten den gleichen Inhalt haben
		/// </summary>
		/// <param name="x">Erstes Objekt</param>
		/// <param name="y">Zweites Objekt</param>
		/// <param name="ignoreProperty">Eigenschaften dieser Methode werden zum Vergleich nicht herangezogen</param>
		/// <returns></returns>
		public static bool BaseObjectEquals(Kontaktgruppe x, Kontaktgruppe y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if (Object.ReferenceEquals(x, y))
				return true;
			else if ((x == null) || (y == null))
				return false;

			// Relations compare by id, so copies holding different instances of the same parent
			// are equal, and two root groups match on 0.
			if (!((ignoreProperty != null && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung)))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("ParentId")) || (x.ParentId == y.ParentId)))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("AusVorprogramm")) || (x.AusVorprogramm == y.AusVorprogramm)))
				return false;


			return true;
		}

		private List<Kontaktgruppe> childrean;
		/// <summary>
		/// Created on first access. The Parent setter never adds or removes entries here, so
		/// callers keep this list in step with Parent.
		/// </summary>
		public List<Kontaktgruppe> Childrean {
			get {
				if (childrean == null)
					childrean = new List<Kontaktgruppe>();
				return childrean;
			}
		}
	}

}
