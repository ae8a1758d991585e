namespace DrariRia {
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using Vallalia.Fachlich;
	using Vallalia.ComponentModel;
	using Vallalia.Utils;
	using Vallalia.Common.OsTools.Annotations;
	using Vallalia;

	/// <summary>
	/// Klasse für die Speicherung der Kenntnisnahme vom Sachbearbeiter.
	/// </summary>
	[Serializable]
	public class SbKenntnisnahme : BaseObject  {
		private SbBase _sachbearbeiter;
		private KenntnisnahmeArt _habeKenntnisVon;
		private DateTime _habeKenntnisSeit;
		private string _habeKenntnisVonVersion;

		public SbKenntnisnahme() {
		}
		/// <summary>
		/// Beziehung zu Sachbearbeiter
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual SbBase Sachbearbeiter {
			get { return _sachbearbeiter; }
			set {
				if (_sachbearbeiter != value) {
					_sachbearbeiter = value;
					Changed = true;
					// Assigning the field first keeps the SachbearbeiterId setter from discarding
					// the new object. Null gives id 0.
					SachbearbeiterId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Sachbearbeiter)));
				}
			}
		}

		[Required(true)]
		public virtual KenntnisnahmeArt HabeKenntnisVon {
			get { return _habeKenntnisVon; }
			set {
				if (_habeKenntnisVon != value) {
					_habeKenntnisVon = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(HabeKenntnisVon)));
				}
			}
		}

		[Required(true)]
		public virtual DateTime HabeKenntnisSeit {
			get { return _habeKenntnisSeit; }
			set {
				if (_habeKenntnisSeit != value) {
					_habeKenntnisSeit = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(HabeKenntnisSeit)));
				}
			}
		}

		[DisplayName("Kennzeichen der Belehrung")]
		[Description("Kennzeichen der Belehrung")]
		[Required(true)]
		public virtual string HabeKenntnisVonVersion {
			get { return _habeKenntnisVonVersion; }
			set {
				if (_habeKenntnisVonVersion != value) {
					_habeKenntnisVonVersion = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(HabeKenntnisVonVersion)));
				}
			}
		}


		private bool _sachbearbeiterLoaded;
		/// <summary>
		/// Die Eigenschaft gibt an, ob die Beziehungen zu "Sachbearbeiter" geladen ist oder nicht.
		/// <para>true: Beziehung "Sachbearbeiter" ist schon geladen oder ist NULL</para>
		/// <para>false: Beziehung "Sachbearbeiter" kann nachgeladen werden, falls noch nicht geschehen.</para>
		/// </summary>
		[Browsable(false)]
		public bool SachbearbeiterLoaded {
			get { return _sachbearbeiterLoaded; }
			set { _sachbearbeiterLoaded = value; }
		}

		private long _sachbearbeiterId;
		/// <summary>
		/// ID des mit ihr in Beziehung stehenden Objektes
		/// <para>Achtung: Hat nur dann einen Wert, wenn das entsprechende referenzierte Objekt nicht geladen wurde.</para>
		/// </summary>
		public virtual long SachbearbeiterId {
			get { return (null != Sachbearbeiter) ? Sachbearbeiter.Id : _sachbearbeiterId; }
			set {
				if (_sachbearbeiterId != value) {
					_sachbearbeiterId = value;
					OnPropertyChanged("SachbearbeiterId");
					Changed = true;

					// A loaded clerk with a different Id is dropped. The nested setter sets
					// _sachbearbeiterId to 0, so the value is restored. Example: clerk 2 loaded,
					// SachbearbeiterId set to 6: id ends at 6, Sachbearbeiter is null,
					// SachbearbeiterLoaded is false.
					bool loadbar = (null != _sachbearbeiter) && (_sachbearbeiter.Id != value);
					if (loadbar) {
						Sachbearbeiter = null;
						_sachbearbeiterLoaded = false;
						_sachbearbeiterId = value;
						OnPropertyChanged("SachbearbeiterId");
					}
				}
			}
		}
		/// <summary>
		/// Setzt die Beziehung auf das übergebene Objekt ohne die Beziehung als geändert anzusehen
		/// </summary>
		/// <param name="value">das neue Objekt</param>
		protected internal void SetSachbearbeiter(SbBase value, bool raisePropertyChanged) {
			// Loader path: does not set Changed or SachbearbeiterLoaded, and raises only the
			// Sachbearbeiter event.
			_sachbearbeiter = value;
			if (value == null)
				_sachbearbeiterId = 0;
			else
				_sachbearbeiterId = value.Id;

			if (raisePropertyChanged)
				OnPropertyChanged("Sachbearbeiter");
		}


		public static bool BaseObjectEquals(SbKenntnisnahme x, SbKenntnisnahme y) {
			return SbKenntnisnahme.BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Überprüft, ob die Eigenschaften von 2 Objekten den gleichen Inhalt haben
		/// </summary>
		/// <param name="x">Erstes Objekt</param>
		/// <param name="y">Zweites Objekt</param>
		/// <param name="ignoreProperty">Eigenschaften dieser Methode werden zum Vergleich nicht herangezogen</param>
		/// <returns></returns>
		public static bool BaseObjectEquals(SbKenntnisnahme x, SbKenntnisnahme y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			// The clerk compares by id. HabeKenntnisSeit uses DateTime ==, which compares ticks
			// and ignores Kind. The same instant stored as UTC and as local time therefore
			// differs.
			if (Object.ReferenceEquals(x, y))
				return true;
			else if ((x == null) || (y == null))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("SachbearbeiterId")) || (x.SachbearbeiterId == y.SachbearbeiterId)))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("HabeKenntnisVon")) || (x.HabeKenntnisVon == y.HabeKenntnisVon)))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("HabeKenntnisSeit")) || (x.HabeKenntnisSeit == y.HabeKenntnisSeit)))
				return false;

			// String == is ordinal and case-sensitive, so identifiers that differ only in case are
			// treated as different.
			if (!((ignoreProperty != null && ignoreProperty("HabeKenntnisVonVersion")) || (x.HabeKenntnisVonVersion == y.HabeKenntnisVonVersion)))
				return false;


			return true;
		}

	}

}
