// Aus dem Aufrufer (VorgangMessageBroadcaster) geschrieben.
using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Mit dieser Nachricht wird mitgeteilt, dass ein Vorgang angelegt oder geändert wurde.
	/// </summary>
	[Serializable]
	public class VorgangMessage : Vallalia.Messaging.BroadcastMessage
	{
		public VorgangMessage(long vorgangId, bool created, string propertyName, object userState)
		{
			VorgangId = vorgangId;
			Created = created;
			PropertyName = propertyName;
			UserState = userState;
		}

		/// <summary>Der Vorgang (notizbase.id).</summary>
		public long VorgangId { get; private set; }

		/// <summary>True, wenn der Vorgang neu angelegt wurde; sonst wurde er geändert.</summary>
		public bool Created { get; private set; }

		/// <summary>Die geänderte Eigenschaft; leer, wenn der ganze Vorgang gespeichert wurde.</summary>
		public string PropertyName { get; private set; }

		/// <summary>Das benutzerdefinierte (serialisierbare) Objekt des Speichernden.</summary>
		public object UserState { get; private set; }
	}
}
