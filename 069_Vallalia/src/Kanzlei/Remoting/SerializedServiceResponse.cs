using System;
using System.Runtime.Serialization;

namespace Vallalia.Kanzlei.Remoting {
	/// <summary>
	/// Base of the objects the indexing service sends back serialized (ISerializable): subclasses write their values in
	/// GetObjectData and read them back in their deserialization constructor with GetValue and TryGetValue.
	/// </summary>
	[Serializable]
	public abstract class SerializedServiceResponse : ISerializable {
		protected SerializedServiceResponse() {
		}

		protected SerializedServiceResponse(SerializationInfo info, StreamingContext context) {
			if (info == null) {
				throw new ArgumentNullException(nameof(info));
			}
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
			if (info == null) {
				throw new ArgumentNullException(nameof(info));
			}
		}

		/// <summary>The value stored under the name, as T (null or default when it was stored as null).</summary>
		protected static T GetValue<T>(SerializationInfo info, string name) {
			object value = info.GetValue(name, typeof(T));
			return value == null ? default(T) : (T)value;
		}

		/// <summary>false, and value default, when the stream holds no entry of that name.</summary>
		protected static bool TryGetValue<T>(SerializationInfo info, string name, out T value) {
			foreach (SerializationEntry entry in info) {
				if (entry.Name == name) {
					value = GetValue<T>(info, name);
					return true;
				}
			}
			value = default(T);
			return false;
		}
	}
}
