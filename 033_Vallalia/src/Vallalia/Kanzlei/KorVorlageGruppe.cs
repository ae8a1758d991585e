/*
 * Holds a group record with a name and a parent group id. A setter marks the record changed and
 * raises PropertyChanged only when it receives a different value, and BaseObjectEquals compares
 * two groups by these two fields.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Data;
using DrariRia;

#pragma warning disable 612

namespace Vallalia.Kanzlei {
	[Serializable()]
	public partial class KorVorlageGruppe : BaseObject {
		public KorVorlageGruppe() {
		}

		#region --- ConstructorTail ---
		#endregion

		#region --- BasicProperties ---

		[Required(true)]
		public virtual string Name {
			get { return _name; }
			set {
				if (_name != value) {
					_name = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}
		private string _name;
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual long ParentGroupId {
			get { return _parentGroupId; }
			set {
				if (_parentGroupId != value) {
					_parentGroupId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ParentGroupId"));
				}
			}
		}
		private long _parentGroupId;
		#endregion

		#region --- BaseObjectEquals ---
		public static bool BaseObjectEquals(KorVorlageGruppe x, KorVorlageGruppe y) {
			return BaseObjectEquals(x, y, true);
		}
		public static bool BaseObjectEquals(KorVorlageGruppe x, KorVorlageGruppe y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			// Returns true for the same reference or two nulls and false if only one is null.
			// Otherwise it requires equal Name and ParentGroupId unless ignoreProperty excludes
			// one; ignoring "ParentGroupId" makes two groups with the same name under different
			// parents equal.
			if ((object)x == y)
				return true;
			if (x == null || y == null)
				return false;
		if (!(ignoreProperty?.Invoke("Name") ?? false)		
 && !(x.Name == y.Name)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("ParentGroupId") ?? false)		
 && !(x.ParentGroupId == y.ParentGroupId)) {
				return false;
			}
			return true;
		}
		#endregion
	}
}
