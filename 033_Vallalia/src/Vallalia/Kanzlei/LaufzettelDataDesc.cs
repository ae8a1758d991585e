/*
 * Holds a named record with a Guid key, two enum settings and two flags, with no references to
 * other objects. Each setter acts only on a different value, setting Changed and raising
 * PropertyChanged with the property's name. ToString returns Bezeichnung. BaseObjectEquals
 * compares all six properties unless ignoreProperty excludes some by name.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Data;
using DrariRia;

#pragma warning disable 612

namespace Vallalia.Kanzlei {
	[Serializable()]
	public partial class LaufzettelDataDesc : BaseObject {
		public LaufzettelDataDesc() {
		}

		#region --- ConstructorTail ---
		#endregion

		#region --- BasicProperties ---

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
		private string _bezeichnung;
		/// <summary>
		/// Guids compare by value, so reassigning an equal Guid leaves Changed untouched.
		/// </summary>
		[Required(true)]
		public virtual System.Guid DescId {
			get { return _descId; }
			set {
				if (_descId != value) {
					_descId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DescId"));
				}
			}
		}
		private System.Guid _descId;
		public virtual LaufzettelFunction Funktion {
			get { return _funktion; }
			set {
				if (_funktion != value) {
					_funktion = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Funktion"));
				}
			}
		}
		private LaufzettelFunction _funktion;
		public virtual LaufzettelDataType Datentyp {
			get { return _datentyp; }
			set {
				if (_datentyp != value) {
					_datentyp = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Datentyp"));
				}
			}
		}
		private LaufzettelDataType _datentyp;
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Pflichtfeld {
			get { return _pflichtfeld; }
			set {
				if (_pflichtfeld != value) {
					_pflichtfeld = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Pflichtfeld"));
				}
			}
		}
		private bool _pflichtfeld;
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool NoPermissionCheck {
			get { return _noPermissionCheck; }
			set {
				if (_noPermissionCheck != value) {
					_noPermissionCheck = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("NoPermissionCheck"));
				}
			}
		}
		private bool _noPermissionCheck;
		#endregion

		#region --- Associations ---
		#endregion

		#region --- BaseObjectEquals ---
		/// <summary>
		/// string.Concat with one string returns it unchanged, or an empty string when Bezeichnung
		/// is null, so this never returns null.
		/// </summary>
		public override string ToString() {
			return string.Concat(Bezeichnung);
		}
		public static bool BaseObjectEquals(LaufzettelDataDesc x, LaufzettelDataDesc y) {
			return BaseObjectEquals(x, y, true);
		}
		public static bool BaseObjectEquals(LaufzettelDataDesc x, LaufzettelDataDesc y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			// The same reference or two nulls are equal; a single null is not.
			if ((object)x == y)
				return true;
			if (x == null || y == null)
				return false;
		// Bezeichnung is compared case-sensitively, with null and empty treated as different;
		// excluding it through ignoreProperty lets records that differ only in that text match.
		if (!(ignoreProperty?.Invoke("Bezeichnung") ?? false)		
 && !(x.Bezeichnung == y.Bezeichnung)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("DescId") ?? false)		
 && !(x.DescId == y.DescId)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("Funktion") ?? false)		
 && !(x.Funktion == y.Funktion)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("Datentyp") ?? false)		
 && !(x.Datentyp == y.Datentyp)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("Pflichtfeld") ?? false)		
 && !(x.Pflichtfeld == y.Pflichtfeld)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("NoPermissionCheck") ?? false)		
 && !(x.NoPermissionCheck == y.NoPermissionCheck)) {
				return false;
			}
			// Reached only when every checked property matches.
			return true;
		}
		#endregion
	}
}
