/*
 * Holds a record with two Guid keys, a numeric group id and a name, and compares two such records
 * field by field. Each setter stores a new value only when it differs from the old one. It then
 * sets Changed and raises PropertyChanged with the property's name, so assigning an equal value
 * leaves the object unmodified and silent. BaseObjectEquals lets callers skip any property by name
 * through the ignoreProperty predicate.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Data;
using DrariRia;

#pragma warning disable 612

namespace Vallalia.Kanzlei {
	[Serializable()]
	public partial class KorVorlage : BaseObject {
		public KorVorlage() {
		}

		#region --- ConstructorTail ---
		#endregion

		#region --- BasicProperties ---

		[Required(true)]
		public virtual System.Guid KorVorlagenGuid {
			get { return _korVorlagenGuid; }
			set {
				if (_korVorlagenGuid != value) {
					_korVorlagenGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("KorVorlagenGuid"));
				}
			}
		}
		private System.Guid _korVorlagenGuid;
		[Required(true)]
		public virtual System.Guid DokumentGuid {
			get { return _dokumentGuid; }
			set {
				if (_dokumentGuid != value) {
					_dokumentGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DokumentGuid"));
				}
			}
		}
		private System.Guid _dokumentGuid;
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual long GroupId {
			get { return _groupId; }
			set {
				if (_groupId != value) {
					_groupId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GroupId"));
				}
			}
		}
		private long _groupId;
		[Required(true)]
		public virtual string Name {
			get { return _name; }
			set {
				// String != compares content case-sensitively, and null and an empty string count
				// as different, so switching between them marks the object changed.
				if (_name != value) {
					_name = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}
		private string _name;
		#endregion

		#region --- BaseObjectEquals ---
		public static bool BaseObjectEquals(KorVorlage x, KorVorlage y) {
			return BaseObjectEquals(x, y, true);
		}
		public static bool BaseObjectEquals(KorVorlage x, KorVorlage y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			// The same reference, including two nulls, is equal; if exactly one side is null, the
			// result is false.
			if ((object)x == y)
				return true;
			if (x == null || y == null)
				return false;
		// A property is checked unless ignoreProperty returns true for its name; with no
		// predicate, the ?? false keeps every property in the comparison.
		if (!(ignoreProperty?.Invoke("KorVorlagenGuid") ?? false)		
 && !(x.KorVorlagenGuid == y.KorVorlagenGuid)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("DokumentGuid") ?? false)		
 && !(x.DokumentGuid == y.DokumentGuid)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("GroupId") ?? false)		
 && !(x.GroupId == y.GroupId)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("Name") ?? false)		
 && !(x.Name == y.Name)) {
				return false;
			}
			return true;
		}
		#endregion
	}
}
